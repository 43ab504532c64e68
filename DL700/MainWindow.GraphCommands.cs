/*
 * Runs the main window's ribbon commands for graph reports, and in a few cases grid reports. Each
 * CanExecute handler enables its command only when the current report has the right type, is
 * unlocked, is writable where edits are involved, and the trial has not expired. Most Executed
 * handlers then act on CurrentReport cast to MTGraph. The background and line color commands share
 * a preview/commit/cancel protocol: the default-color CanExecute handlers store the current colors
 * and the Modified flag in fields, which Preview and CancelPreview restore. The management dialogs
 * are modeless and reused if already open, and committed color changes are written to the audit
 * trail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Navigation;
using LORRIRIA.Properties;
using LORRIRIA.Reports;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Graph;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Security;

namespace LORRIRIA;

public partial class MainWindow : RibbonWindow, System.Windows.Markup.IComponentConnector
{
	private void BoxZoomCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		// Whether box zoom is enabled is decided by SetCanExecuteZoom, given the mouse function
		// this command selects.
		SetCanExecuteZoom(e, eMouseFunction.BoxZoom);
	}

	/// <summary>
	/// The as cast gives null for a non-graph report, so this handler relies on the command only
	/// being enabled while a graph is current.
	/// </summary>
	private void BoxZoomCommand_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		(CurrentReport as MTGraph).MouseFunction = eMouseFunction.BoxZoom;
	}

	private void HorizonalZoomCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		SetCanExecuteZoom(e, eMouseFunction.HorizontalZoom);
	}

	private void HorizonalZoomCommand_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		(CurrentReport as MTGraph).MouseFunction = eMouseFunction.HorizontalZoom;
	}

	private void VerticalZoomCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		SetCanExecuteZoom(e, eMouseFunction.VerticalZoom);
	}

	private void VerticalZoomCommand_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		(CurrentReport as MTGraph).MouseFunction = eMouseFunction.VerticalZoom;
	}

	private void ZoomAllCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		// Unlike the editing commands below, this one does not exclude read-only reports.
		e.CanExecute = (object)CurrentReport != null && CurrentReport.Type == ReportType.Graph && !CurrentReport.IsLocked && !Secure.IsTrialExpired;
	}

	private void ZoomAllCommand_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		(CurrentReport as MTGraph).ZoomAll();
	}

	private void ApplyDefaultBackgroundColorCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		if (IsCurrentReportOfType(ReportType.Graph) && !CurrentReport.IsLocked && !CurrentReport.IsReadOnly && !Secure.IsTrialExpired)
		{
			e.CanExecute = true;
			// Because this runs on every CanExecute query, the stored brush and Modified flag
			// reflect the state at the most recent query; ApplyBackgroundColorCommand_Executed
			// restores them on cancel.
			oldBackgroundColor = (CurrentReport as MTGraph).BackgroundBrush;
			oldModified = CurrentReport.Modified;
		}
	}

	private void ApplyBackgroundColorCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		BrushValueCommandParameter obj = e.Parameter as BrushValueCommandParameter;
		if (obj == null)
		{
			return;
		}
		((ValueCommandParameter<Brush>)obj).Handled = true;
		if (IsCurrentReportOfType(ReportType.Graph) && !CurrentReport.IsLocked && !CurrentReport.IsReadOnly && !Secure.IsTrialExpired)
		{
			e.CanExecute = true;
			((ValueCommandParameter<Brush>)obj).UpdatedValue = (CurrentReport as MTGraph).BackgroundBrush;
		}
	}

	private void ApplyBackgroundColorCommand_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		BrushValueCommandParameter brushValueCommandParameter = e.Parameter as BrushValueCommandParameter;
		MTGraph mTGraph = CurrentReport as MTGraph;
		if (brushValueCommandParameter == null)
		{
			// Without a brush parameter only the stored brush is restored, and the Modified flag
			// is left untouched.
			mTGraph.BackgroundBrush = oldBackgroundColor;
		}
		else
		{
			switch (((ValueCommandParameter<Brush>)brushValueCommandParameter).Action)
			{
			case ValueCommandParameterAction.CancelPreview:
				// Cancel restores both the brush and the Modified flag that were saved before the
				// preview began.
				mTGraph.BackgroundBrush = oldBackgroundColor;
				mTGraph.Modified = oldModified;
				break;
			case ValueCommandParameterAction.Commit:
				mTGraph.BackgroundBrush = ((ValueCommandParameter<Brush>)brushValueCommandParameter).Value;
				mTGraph.Modified = true;
				Secure.WriteToAuditTrail(string.Format(AuditTrailRes.ChangedBackgroundColorOfGraphFormat, mTGraph.Title));
				break;
			case ValueCommandParameterAction.Preview:
				mTGraph.BackgroundBrush = ((ValueCommandParameter<Brush>)brushValueCommandParameter).PreviewValue;
				// Modified is reset to the stored value so that hovering over a preview color
				// alone does not mark the report as changed.
				mTGraph.Modified = oldModified;
				break;
			}
		}
		e.Handled = true;
	}

	private void ApplyUnitCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		// Any report type qualifies here, but a child item must be selected.
		e.CanExecute = (object)CurrentReport != null && CurrentReport.Children.Count > 0 && CurrentReport.Children.SelectedItem != null && !CurrentReport.IsLocked && !CurrentReport.IsReadOnly && !Secure.IsTrialExpired;
	}

	private void ApplyChannelGroupingCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		e.CanExecute = (object)CurrentReport != null && !CurrentReport.IsLocked && !CurrentReport.IsReadOnly && !Secure.IsTrialExpired;
	}

	private void ManageValueLinesCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		e.CanExecute = IsCurrentReportOfType(ReportType.Graph) && CurrentReport.Children.Count > 0 && !CurrentReport.IsLocked && !CurrentReport.IsReadOnly && !Secure.IsTrialExpired;
	}

	private void ManageValueLinesCommand_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		// Open dialogs are told apart by the type of their DataContext, so a value-line dialog and
		// a time-marker dialog can be open at the same time, but only one of each.
		ItemManagementDialog itemManagementDialog = Application.Current.Windows.OfType<ItemManagementDialog>().FirstOrDefault((Func<ItemManagementDialog, bool>)((ItemManagementDialog a) => ((FrameworkElement)a).DataContext is ValueLinePropertiesVM));
		if (itemManagementDialog != null)
		{
			((Window)itemManagementDialog).Activate();
			return;
		}
		// The dialog is modeless and owned by the main window, so the user can keep working in the
		// graph while it is open.
		ValueLinePropertiesVM valueLinePropertiesVM = new ValueLinePropertiesVM(CurrentReport as MTGraph);
		ItemManagementDialog dlg = new ItemManagementDialog()
		{
			DataContext = valueLinePropertiesVM
		};
		((Window)dlg).Owner = this;
		((Window)dlg).Show();
	}

	private void ManageTimeMarkersCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		// Time markers apply to grids as well as graphs, which is why CurrentReport is passed
		// uncast to the view model below.
		e.CanExecute = IsCurrentReportOfType(ReportType.Graph, ReportType.Grid) && CurrentReport.Children.Count > 0 && !CurrentReport.IsLocked && !CurrentReport.IsReadOnly && !Secure.IsTrialExpired;
	}

	private void ManageTimeMarkersCommand_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		ItemManagementDialog itemManagementDialog = Application.Current.Windows.OfType<ItemManagementDialog>().FirstOrDefault((Func<ItemManagementDialog, bool>)((ItemManagementDialog a) => ((FrameworkElement)a).DataContext is TimeMarkerCollectionManagementVM));
		if (itemManagementDialog != null)
		{
			((Window)itemManagementDialog).Activate();
			return;
		}
		TimeMarkerCollectionManagementVM timeMarkerCollectionManagementVM = new TimeMarkerCollectionManagementVM(CurrentReport);
		ItemManagementDialog dlg = new ItemManagementDialog()
		{
			DataContext = timeMarkerCollectionManagementVM
		};
		((Window)dlg).Owner = this;
		((Window)dlg).Show();
	}

	private void ApplyDefaultLineColorCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		if (IsCurrentReportOfType(ReportType.Graph) && !CurrentReport.IsLocked && !CurrentReport.IsReadOnly && !Secure.IsTrialExpired)
		{
			MTGraph mTGraph = CurrentReport as MTGraph;
			if (mTGraph.Children.Count > 0 && mTGraph.Children.SelectedItem != null)
			{
				e.CanExecute = true;
				// The list is cleared and refilled so that it holds exactly one color per selected
				// provider, in enumeration order; the restore loops below match colors to
				// providers by that index.
				oldLineColors.Clear();
				foreach (DataGraphProvider item in mTGraph.DGVAggregator.Selected)
				{
					oldLineColors.Add(item.LineColor);
				}
				// Saved together with the colors so that Preview and CancelPreview can put back
				// the report's dirty state.
				oldModified = CurrentReport.Modified;
			}
		}
	}

	private void ApplyLineColorCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		BrushValueCommandParameter obj = e.Parameter as BrushValueCommandParameter;
		if (obj == null)
		{
			return;
		}
		((ValueCommandParameter<Brush>)obj).Handled = true;
		if (IsCurrentReportOfType(ReportType.Graph) && !CurrentReport.IsLocked && !CurrentReport.IsReadOnly && !Secure.IsTrialExpired)
		{
			e.CanExecute = true;
			((ValueCommandParameter<Brush>)obj).UpdatedValue = new SolidColorBrush((CurrentReport as MTGraph).DGVAggregator.LineColor);
		}
	}

	private void ApplyLineColorCommand_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		BrushValueCommandParameter brushValueCommandParameter = e.Parameter as BrushValueCommandParameter;
		MTGraph mTGraph = CurrentReport as MTGraph;
		if (brushValueCommandParameter == null || mTGraph == null)
		{
			// The restore assumes Selected still yields the same providers, in the same order and
			// number, as when oldLineColors was filled.
			for (int i = 0; i < mTGraph.DGVAggregator.Selected.Count(); i++)
			{
				mTGraph.DGVAggregator.Selected.ElementAt(i).LineColor = oldLineColors[i];
			}
		}
		else
		{
			switch (((ValueCommandParameter<Brush>)brushValueCommandParameter).Action)
			{
			case ValueCommandParameterAction.CancelPreview:
			{
				for (int j = 0; j < mTGraph.DGVAggregator.Selected.Count(); j++)
				{
					mTGraph.DGVAggregator.Selected.ElementAt(j).LineColor = oldLineColors[j];
				}
				mTGraph.Modified = oldModified;
				break;
			}
			case ValueCommandParameterAction.Commit:
			{
				// Value must be a SolidColorBrush, because only its Color is applied to the
				// aggregator.
				mTGraph.DGVAggregator.LineColor = (((ValueCommandParameter<Brush>)brushValueCommandParameter).Value as SolidColorBrush).Color;
				mTGraph.Modified = true;
				// One audit entry is written per selected channel, so committing with three
				// channels selected writes three entries.
				IEnumerable<ViewStateBase> enumerable = mTGraph.Children.Where((ViewStateBase a) => a.IsSelected);
				foreach (ViewStateBase viewStateBase in enumerable)
				{
					Secure.WriteToAuditTrail(string.Format(AuditTrailRes.ChangedLineColorOfGraphChannelFormat, viewStateBase.Title, mTGraph.Title));
				}
				break;
			}
			case ValueCommandParameterAction.Preview:
			{
				mTGraph.DGVAggregator.LineColor = (((ValueCommandParameter<Brush>)brushValueCommandParameter).PreviewValue as SolidColorBrush).Color;
				// As with the background color, a preview leaves the Modified flag at its saved
				// value.
				mTGraph.Modified = oldModified;
				break;
			}
			}
		}
		e.Handled = true;
	}

	private void Timeslice_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		e.CanExecute = IsCurrentReportOfType(ReportType.Graph) && !CurrentReport.IsLocked && !CurrentReport.IsReadOnly && !Secure.IsTrialExpired;
	}

	private void Timeslice_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		DateRangeViewModel dateRangeVM = CurrentReport.Children.DateRangeVM;
		// The time slice is toggled; when it becomes visible with an empty or inverted range
		// (StartDate at or after EndDate), it is zoomed to the data extents so it has a usable
		// span.
		dateRangeVM.Visible = !dateRangeVM.Visible;
		if (dateRangeVM.Visible && dateRangeVM.StartDate >= dateRangeVM.EndDate)
		{
			dateRangeVM.ZoomSliceToExtents.Execute(null);
		}
	}

	private void TimesliceSelectTimeScale_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		// Choosing a time scale only makes sense while the time slice is shown, hence the
		// DateRangeVM.Visible check.
		e.CanExecute = IsCurrentReportOfType(ReportType.Graph) && !CurrentReport.IsLocked && !CurrentReport.IsReadOnly && CurrentReport.Children != null && CurrentReport.Children.DateRangeVM.Visible && !Secure.IsTrialExpired;
	}

	private void TimesliceSelectTimeScale_Execute(object sender, ExecutedRoutedEventArgs e)
	{
		MTGraph graph = CurrentReport as MTGraph;
		if (graph == null)
		{
			return;
		}
		DataRect visible = graph.Chart.Visible;
		// The chart's X axis holds ticks as doubles, so they are clamped to the DateTime tick
		// range before the cast; for example, an XMin of -5 becomes 0. Math.Min caps the result
		// because DateTime.MaxValue.Ticks as a double can round above the exact maximum.
		long startTicks = Math.Min((long)visible.XMin.Clamp((double)DateTime.MinValue.Ticks, (double)DateTime.MaxValue.Ticks), DateTime.MaxValue.Ticks);
		long endTicks = Math.Min((long)visible.XMax.Clamp((double)DateTime.MinValue.Ticks, (double)DateTime.MaxValue.Ticks), DateTime.MaxValue.Ticks);
		DateTime start = new DateTime(startTicks, DateTimeKind.Utc);
		DateTime end = new DateTime(endTicks, DateTimeKind.Utc);
		// Only visible, selected channels that have time data are used; when none qualify, the
		// chart's visible range from above is kept.
		ViewStateBase[] selected = (from a in graph.Children
			where a.Visible && a.IsSelected && a.Time.Count > 0
			select a).ToArray();
		if (selected.Any())
		{
			// The first and last element of each channel's Time are taken as its start and end, so
			// the range runs from the earliest start to the latest end.
			start = selected.Min((ViewStateBase a) => a.Time.First());
			end = selected.Max((ViewStateBase a) => a.Time.Last());
		}
		graph.Children.DateRangeVM.Zoom(start, end, selected);
	}

	private void SetScale_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		if (IsCurrentReportOfType(ReportType.Graph))
		{
			MTGraph mTGraph = CurrentReport as MTGraph;
			// Scaling stays enabled unless the vertical axis is locked while the horizontal axis
			// is autoscrolling.
			e.CanExecute = mTGraph.Children.Count > 0 && !mTGraph.IsLocked && !mTGraph.IsReadOnly && (!mTGraph.IsVerticalLocked || !mTGraph.IsHorizontalAutoscrolling) && !Secure.IsTrialExpired;
		}
	}

	private void SetScale_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		Window obj = new GraphScaleDialog(CurrentReport as MTGraph)
		{
			Owner = this
		};
		// The scale dialog is modal and owned by the main window, and it works directly on the
		// graph passed to it.
		bool? dialogResult = obj.ShowDialog();
	}

	private void LockVertical_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		ICheckableCommandParameter obj = e.Parameter as ICheckableCommandParameter;
		if (obj == null)
		{
			return;
		}
		// The parameter is marked handled so the ribbon toggle takes its checked state from here;
		// a disabled toggle is shown unchecked.
		obj.Handled = true;
		if (IsCurrentReportOfType(ReportType.Graph) && !CurrentReport.IsLocked && !CurrentReport.IsReadOnly && !Secure.IsTrialExpired)
		{
			e.CanExecute = true;
			obj.IsChecked = (CurrentReport as MTGraph).IsVerticalLocked;
		}
		else
		{
			obj.IsChecked = false;
		}
	}

	private void LockVertical_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		MTGraph mTGraph = CurrentReport as MTGraph;
		if (mTGraph != null)
		{
			// The lock state is toggled through the graph's own lock and unlock methods rather
			// than by setting IsVerticalLocked.
			if (mTGraph.IsVerticalLocked)
			{
				mTGraph.UnlockVerticalAxis();
			}
			else
			{
				mTGraph.LockVerticalAxis();
			}
		}
	}
}
