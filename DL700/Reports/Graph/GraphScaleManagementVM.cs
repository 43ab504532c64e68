/*
 * View model for the graph scale dialog. It seeds a horizontal time-range view model and a
 * vertical per-axis view model from the graph's current state. The horizontal range comes from the
 * chart's visible X, read as tick counts and turned into local DateTime values. The save command
 * checks every range first and applies changes only if all of them are valid, then closes the
 * dialog with DialogResult true. An invalid range shows a message box and leaves the dialog open.
 * The second constructor argument is the negated vertical-lock or autoscroll flag of the graph.
 */
using System;
using System.Windows;

using Microsoft.Research.DynamicDataDisplay;

using MTCommon;
using MTCommon.Extensions;
using ObdaLio.Helpers;

namespace LORRIRIA.Reports.Graph
{
    public sealed class GraphScaleManagementVM : NotifyPropertyChangedBase
    {
        private readonly MTGraph _graph;
        private readonly HorizontalScaleInfoVM _horizontalScaleVM;
        private readonly VerticalGraphScaleManagementVM _verticalVM;
        private readonly RelayCommand _saveCommand;

        public GraphScaleManagementVM(MTGraph graph)
        {
            _graph = graph;

            _verticalVM = new VerticalGraphScaleManagementVM(graph, !_graph.IsVerticalLocked);

            // Chart X values are doubles in ticks, and new DateTime throws outside its tick range,
            // so both ends are clamped first. For example, XMin = -5 becomes 0, which is
            // DateTime.MinValue.
            long MinDate = DateTime.MinValue.Ticks;
            long MaxDate = DateTime.MaxValue.Ticks;

            long start = Math.Min((long)(graph.Chart.Visible.XMin).Clamp(MinDate, MaxDate), MaxDate);
            long end = Math.Min((long)(graph.Chart.Visible.XMax).Clamp(MinDate, MaxDate), MaxDate);

            // new DateTime(ticks) has Unspecified kind, and ToLocalTime treats that as UTC, so
            // chart ticks are read as UTC.
            DateTime startTemp = new DateTime(start).ToLocalTime();
            DateTime endTemp = new DateTime(end).ToLocalTime();

            HorizontalScaleInfo info = new HorizontalScaleInfo(startTemp, endTemp);
            _horizontalScaleVM = new HorizontalScaleInfoVM(info, !_graph.IsHorizontalAutoscrolling);

            _saveCommand = new RelayCommand(ValidateAndClose);
        }

        public RelayCommand SaveCommand
        {
            get { return _saveCommand; }
        }

        public HorizontalScaleInfoVM HorizontalScale
        {
            get { return _horizontalScaleVM; }
        }

        public VerticalGraphScaleManagementVM VerticalScale
        {
            get { return _verticalVM; }
        }

        /// <summary>
        /// Every range is validated before anything is applied, so the graph is never left
        /// half-updated. A range where End equals Start counts as invalid. The command parameter is
        /// expected to be the dialog window. If it is not a Window, messages appear without an
        /// owner and DialogResult is not set.
        /// </summary>
        private void ValidateAndClose(object parameter)
        {
            Window window = parameter as Window;
            if (_horizontalScaleVM.End <= _horizontalScaleVM.Start)
            {
                MessageBox.Show(window,
                                LORRIRIA.Properties.Resources.InvalidTimeRangeMessage,
                                LORRIRIA.Properties.Resources.InvalidTimeRange);
                return;
            }

            foreach (VerticalScaleInfoVM unitInfo in _verticalVM.Items)
            {
                if (unitInfo.Max <= unitInfo.Min)
                {
                    MessageBox.Show(window,
                                    String.Format(LORRIRIA.Properties.Resources.InvalidValueRangeMessageFormat, unitInfo.UnitType.GetDescription()),
                                    LORRIRIA.Properties.Resources.InvalidValueRange);
                    return;
                }
            }

            // The horizontal scale is applied first, then each vertical axis with its chosen item
            // and min/max.
            _graph.ChangeHorizontalScale(_horizontalScaleVM.Start, _horizontalScaleVM.End);

            foreach (var unitInfo in _verticalVM.Items)
            {
                _graph.ChangeVerticalScale(unitInfo.Axis, unitInfo.SelectedItem, unitInfo.Min, unitInfo.Max);
            }

            if (window != null)
                window.DialogResult = true;
        }
    }
}
