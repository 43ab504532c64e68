/*
 * Extension helpers for a WPF data-logging app. They cover UI-thread and visual-tree utilities,
 * menu lookup by name, time and interval conversions, string encryption, enum flag editing, device
 * helpers, and purging a report from the database cache. Most methods stand alone. The shared
 * state is the pair of static byte arrays that Encrypt and Decrypt both use, so text encrypted by
 * one can only be read back with the same key and IV. PurgeFromCache depends on the list of open
 * reports and on realtime alarm datasets to decide what may still be deleted.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Xps.Packaging;
using System.Windows.Xps.Serialization;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using VelleNix;
using VelleNix.Units;
using LORRIRIA.Email;
using LORRIRIA.Properties;
using LORRIRIA.Reports;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Workflows;
using LORRIRIA.Workflows.VMs;
using WPFLocalizeExtension.Engine;

namespace LORRIRIA
{
	internal static class Extensions
	{
		internal static void Refresh(this UIElement obj)
		{
			// Invoking an empty delegate synchronously at Render priority returns only after
			// queued work at Render or higher priority ahead of it has run, so pending layout and
			// drawing are flushed.
			obj.Dispatcher.Invoke(DispatcherPriority.Render, new Action(delegate()
			{
			}));
		}

		internal static double GetSeconds(this PulseInterval interval)
		{
			double result;
			// Unknown interval values yield 0 rather than throwing; for example, Hour gives 3600.
			switch (interval)
			{
			case PulseInterval.Second:
				result = 1.0;
				break;
			case PulseInterval.Minute:
				result = 60.0;
				break;
			case PulseInterval.Hour:
				result = 3600.0;
				break;
			case PulseInterval.Day:
				result = 86400.0;
				break;
			default:
				result = 0.0;
				break;
			}
			return result;
		}

		internal static bool CheckAccess(this Dispatcher obj)
		{
			// Instance methods win over extension methods in overload resolution, so this calls
			// Dispatcher's own CheckAccess and does not recurse.
			return obj.CheckAccess();
		}

		internal static T GetParent<T>(this Visual control) where T : Visual
		{
			Visual visual = control;
			// The search starts at the control's parent, so the control itself is never returned.
			// The match needs the exact type, so subclasses of T are skipped. It returns null if
			// no ancestor matches or a parent is not a Visual.
			while (visual != null)
			{
				Visual parent = VisualTreeHelper.GetParent(visual) as Visual;
				visual = parent;
				if (visual != null && visual.GetType() == typeof(T))
				{
					break;
				}
			}
			return visual as T;
		}

		internal static T FindChild<T>(this DependencyObject obj) where T : DependencyObject
		{
			// Depth-first, pre-order search that checks obj itself first. Unlike GetParent, `is T`
			// also accepts subclasses. Returns null when nothing matches.
			if (obj == null)
			{
				return default(T);
			}
			if (obj is T)
			{
				return obj as T;
			}
			for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
			{
				T t = Extensions.FindChild<T>(VisualTreeHelper.GetChild(obj, i));
				if (t != null)
				{
					return t;
				}
			}
			return default(T);
		}

		internal static MenuItem GetItemByName(this ContextMenu menuItem, string name)
		{
			MenuItem result = null;
			// Depth-first: each item's submenu is searched before its next sibling, and the first
			// match wins. OfType skips entries that are not MenuItems, such as separators.
			foreach (MenuItem menuItem2 in menuItem.Items.OfType<MenuItem>())
			{
				if (menuItem2.Name.Equals(name))
				{
					result = menuItem2;
					break;
				}
				if (menuItem2.Items.Count > 0)
				{
					result = menuItem2.GetSubItemByName(name);
					if (result != null)
					{
						break;
					}
				}
			}
			return result;
		}

		internal static MenuItem GetSubItemByName(this MenuItem menuItem, string name)
		{
			// Same recursion as GetItemByName, but the starting item's own name is never compared,
			// only its descendants.
			MenuItem result = null;
			foreach (MenuItem menuItem2 in menuItem.Items.OfType<MenuItem>())
			{
				if (menuItem2.Name.Equals(name))
				{
					result = menuItem2;
					break;
				}
				if (menuItem2.Items.Count > 0)
				{
					result = menuItem2.GetSubItemByName(name);
					if (result != null)
					{
						break;
					}
				}
			}
			return result;
		}

		internal static Dataset PrepareForDisplay(this Dataset dataset)
		{
			// Only thermocouple devices are changed: channels without a thermocouple are hidden.
			// The same dataset instance is returned for chaining.
			if (dataset.Device.Features.DeviceType == global::VelleNix.Device.SpecialDeviceType.Thermocouple)
			{
				foreach (global::VelleNix.Channels.Channel channel in dataset.Device.Channels.Where((global::VelleNix.Channels.Channel ch) => !ch.HasThermocouple))
				{
					channel.Visible = false;
				}
			}
			return dataset;
		}

		internal static string GetInnerMessage(this Exception exception)
		{
			// GetBaseException follows the InnerException chain to its innermost exception. An
			// exception with no inner one returns its own message.
			return exception.GetBaseException().Message;
		}

		internal static string Encrypt(this string str)
		{
			// Text is encoded as ASCII, encrypted with DES using the shared key and IV and the
			// provider's default CBC mode with PKCS7 padding, then Base64-encoded. For example, 5
			// characters pad to 8 bytes, which become 12 Base64 characters.
			byte[] bytes = new DESCryptoServiceProvider().CreateEncryptor(Extensions.desKey, Extensions.desIV).TransformFinalBlock(Encoding.ASCII.GetBytes(str), 0, Encoding.ASCII.GetBytes(str).Length);
			return Convert.ToBase64String(bytes);
		}

		internal static string Decrypt(this string str)
		{
			// Reverses Encrypt. The input must be Base64 produced with the same key and IV;
			// otherwise Base64 decoding or decryption throws.
			byte[] bytes = Convert.FromBase64String(str);
			byte[] bytes2 = new DESCryptoServiceProvider().CreateDecryptor(Extensions.desKey, Extensions.desIV).TransformFinalBlock(bytes, 0, bytes.Length);
			return Encoding.ASCII.GetString(bytes2);
		}

		internal static T GetTemplateChild<T>(this Control control, string childName) where T : DependencyObject
		{
			// Returns null when the control has no template, when no part has that name, or when
			// the part is not a T.
			ControlTemplate template = control.Template;
			if (template == null)
			{
				return default(T);
			}
			return template.FindName(childName, control) as T;
		}

		/// <summary>
		/// Restricts a <typeparamref name="T"/> number to a minimum and maximum range.
		/// </summary>
		/// <typeparam name="T">Any type of number.</typeparam>
		/// <param name="number">The number to track the minimum and maximum of.</param>
		/// <param name="minimum">The lowest number <paramref name="number"/> is allowed to reach.</param>
		/// <param name="maximum">The highest number <paramref name="number"/> is allowed to reach.</param>
		/// <returns>
		/// minimum, if <paramref name="number"/> is less than <paramref name="minimum"/>;
		/// maximum, if <paramref name="number"/> is greater than <paramref name="maximum"/>;
		/// otherwise, <paramref name="number"/>.
		/// </returns>
		internal static T Clamp<T>(this T number, T minimum, T maximum) where T : IComparable<T>
		{
			// Minimum is tested first, so if minimum exceeds maximum, any value below minimum
			// yields minimum.
			return (number.CompareTo(minimum) < 0) ? minimum : ((number.CompareTo(maximum) > 0) ? maximum : number);
		}

		internal static bool IsValidArrayIndex(this int index, int length)
		{
			// True only for 0 to length - 1; with length 0 it is always false.
			return index > -1 && index < length;
		}

		internal static T SetFlag<T>(this Enum value, T append, bool flag)
		{
			// Both values are converted to the enum's underlying integer type, so dynamic can
			// apply OR, or AND-NOT to clear. With values 1 and 2, setting gives 3, and clearing 2
			// from 3 gives 1. T is expected to be the enum type for the final cast.
			Type underlyingType = Enum.GetUnderlyingType(value.GetType());
			dynamic d = Convert.ChangeType(value, underlyingType);
			dynamic b = Convert.ChangeType(append, underlyingType);
			if (flag)
			{
				d |= b;
			}
			else
			{
				d &= ~b;
			}
			return (T)d;
		}

		internal static string GetDayOfWeekDescription(this DayOfWeek day)
		{
			// Values outside the enum fall back to their numeric text, because GetDayName throws
			// for them. Defined days use the localization engine's culture, not the thread
			// culture.
			if (!Enum.IsDefined(typeof(DayOfWeek), day))
			{
				return day.ToString();
			}
			return LocalizeDictionary.Instance.Culture.DateTimeFormat.GetDayName(day);
		}

		internal static string ToDisplayString(this global::VelleNix.Device dev)
		{
			// Serial number fills placeholder 0 and ID fills placeholder 1 of the resource format.
			return string.Format(Resources.Extensions_DeviceDescriptionFormat, dev.SerialNumber, dev.ID);
		}

		internal static void UpdateFooterTextFromPermission(this RibbonCommand command, bool allowed)
		{
			// A null footer clears any earlier "no permission" text when access is allowed.
			string screenTipFooter = null;
			if (!allowed)
			{
				screenTipFooter = LORRIRIA.Properties.SecurityRes.NoPermission;
			}
			command.ScreenTipFooter = screenTipFooter;
		}

		internal static bool IsValidEmail(this string email)
		{
			return new Regex("^[a-zA-Z0-9][\\w\\.-]*[a-zA-Z0-9]@[a-zA-Z0-9][\\w\\.-]*[a-zA-Z0-9]\\.[a-zA-Z][a-zA-Z\\.]*[a-zA-Z]$").IsMatch(email);
		}

		internal static bool IsModal(this Window window)
		{
			// Reads WPF's non-public _showingAsDialog instance field of Window by reflection.
			return (bool)typeof(Window).GetField("_showingAsDialog", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window);
		}

		internal static DateTime ToActualLocalTime(this DateTime value, TimeSpan offset)
		{
			DateTime localMin = DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Local);
			DateTime localMax = DateTime.SpecifyKind(DateTime.MaxValue, DateTimeKind.Local);
			// The value is a time at the given UTC offset; value minus offset is UTC. These guards
			// return Local-kind MinValue or MaxValue whenever that subtraction would leave
			// DateTime's range. With an offset of +2h, 10:00 becomes 08:00 UTC and then the
			// machine's local time.
			if (offset > TimeSpan.Zero)
			{
				if (value >= DateTime.MaxValue - offset)
				{
					return localMax;
				}
				if (value <= DateTime.MinValue + offset)
				{
					return localMin;
				}
			}
			else if (offset < TimeSpan.Zero)
			{
				if (value <= DateTime.MinValue - offset)
				{
					return localMin;
				}
				if (value >= DateTime.MaxValue + offset)
				{
					return localMax;
				}
			}
			return DateTime.SpecifyKind(value - offset, DateTimeKind.Utc).ToLocalTime();
		}

		internal static DateTime TruncateMilliseconds(this DateTime toTruncate)
		{
			// There are 10,000,000 ticks per second, so the remainder is the sub-second part:
			// 12:00:05.750 becomes 12:00:05.000. AddTicks keeps the Kind.
			return toTruncate.AddTicks(-(toTruncate.Ticks % 10000000L));
		}

		internal static void WaitUntilNotBusy(this global::VelleNix.Device device)
		{
			// Polls every 500 ms with no timeout and blocks whichever thread calls it. It returns
			// at once if the device is not busy.
			while (device.IsBusy)
			{
				Thread.Sleep(500);
			}
		}

		internal static bool IsMine(this global::VelleNix.Device device)
		{
			// Only MiWiDevice tracks ownership; every other device counts as owned.
			if (device is MiWiDevice)
			{
				return (device as MiWiDevice).IsMine;
			}
			return true;
		}

		internal static int GetAmbientChannelIndex(this global::VelleNix.Device device, int channelNumber)
		{
			// If any channel has an RTD, the ambient channel is the last one whatever
			// channelNumber is: 4 channels give 3. Otherwise the 1-based number becomes 0-based: 2
			// gives 1.
			if (device.Channels.Any(c => c.HasRTD))
			{
				return device.Channels.Count - 1;
			}
			return channelNumber - 1;
		}

		internal static string GetLabelOrDefault(this Unit unit)
		{
			if (unit == null)
			{
				return string.Empty;
			}
			return unit.Label;
		}

		internal static List<PropertyDescription> OrderByColumnDisplayIndex(this List<PropertyDescription> printColumns, IEnumerable<DataGridColumn> gridColumns)
		{
			// Print columns are matched to grid columns by header text and heading. Unmatched
			// print columns are dropped. OrderBy is stable, so equal display indexes keep their
			// input order.
			List<Tuple<int, PropertyDescription>> list = new List<Tuple<int, PropertyDescription>>();
			foreach (PropertyDescription printColumn in printColumns)
			{
				DataGridColumn dataGridColumn = gridColumns.FirstOrDefault((DataGridColumn gridColumn) => gridColumn.Header.ToString().Equals(printColumn.Heading));
				if (dataGridColumn != null)
				{
					list.Add(new Tuple<int, PropertyDescription>(dataGridColumn.DisplayIndex, printColumn));
				}
			}
			return list.OrderBy((Tuple<int, PropertyDescription> tuple) => tuple.Item1).Select((Tuple<int, PropertyDescription> tuple) => tuple.Item2).ToList<PropertyDescription>();
		}

		internal static void PurgeFromCache(this MTReport report)
		{
			// The report row goes first. Then everything still used by other open reports or by
			// realtime alarming is gathered, so only datasets, view states and children
			// collections left unshared are purged before disposal.
			DBTables.Report.Purge(report);
			IEnumerable<MTReport> source = from x in MainWindow.OpenReports
			where x != report
			select x;
			IEnumerable<DataViewChildrenCollection> collection = source.Select((MTReport x) => x.Children).Distinct<DataViewChildrenCollection>();
			IEnumerable<global::VelleNix.Dataset> collection2 = collection.SelectMany((DataViewChildrenCollection @do) => @do.Datasets);
			IEnumerable<RealtimeDataset> realtimeDatasets = RealtimeAlarming.RealtimeDatasets;
			IEnumerable<global::VelleNix.Dataset> datasets = collection2.Concat(realtimeDatasets.Select((RealtimeDataset ex) => ex.Dataset)).Distinct<global::VelleNix.Dataset>();
			IEnumerable<ViewStateBase> children = collection.SelectMany<DataViewChildrenCollection, ViewStateBase>((DataViewChildrenCollection x) => x).Distinct<ViewStateBase>();
			foreach (global::VelleNix.Dataset dataset in from d in report.Children.Datasets
			where !datasets.Contains(d)
			select d)
			{
				DBTables.Dataset.Purge(dataset);
			}
			foreach (ViewStateBase viewState in from v in report.Children
			where !children.Contains(v)
			select v)
			{
				DBTables.DataView.Purge(viewState);
			}
			// Children collections can be shared between reports, so this one is purged only when
			// no other open report holds the same instance.
			if (!collection.Contains(report.Children))
			{
				DBTables.ChildrenCollection.Purge(report.Children);
			}
			report.Dispose();
		}

		internal static bool IsSimilar(this EngineeringUnit engUnit, EngineeringUnit comparisonUnit, bool exact = false)
		{
			// Either unit being null gives false. Labels are compared case-insensitively. With
			// exact set, gain and offset are compared after conversion to float; otherwise they
			// are compared in their own type.
			return engUnit != null && comparisonUnit != null && (string.Equals(engUnit.Label, comparisonUnit.Label, StringComparison.InvariantCultureIgnoreCase) & (exact ? ((float)engUnit.Gain == (float)comparisonUnit.Gain && (float)engUnit.Offset == (float)comparisonUnit.Offset) : (engUnit.Gain == comparisonUnit.Gain && engUnit.Offset == comparisonUnit.Offset)));
		}

		internal static WorkflowSettings ToSettings(this WorkflowSettingsVM workflowSettingsVM)
		{
			// ToArray snapshots the recipients, so later edits to the view model's collection do
			// not change these settings.
			return new WorkflowSettings
			{
				IsActionRetryEnabled = workflowSettingsVM.IsActionRetryEnabled,
				ActionRetryCount = workflowSettingsVM.ActionRetryCount,
				EmailRecipients = workflowSettingsVM.EmailRecipients.ToArray<Contact>()
			};
		}

		/// <summary>
		/// DES key shared by Encrypt and Decrypt; DES needs exactly 8 bytes.
		/// </summary>
		private static readonly byte[] desKey = new byte[] { 0x01, 0x23, 0x45, 0x67, 0x89, 0xAB, 0xCD, 0xEF };

		/// <summary>
		/// Initialization vector paired with desKey; its 8 bytes match the DES block size.
		/// </summary>
		private static readonly byte[] desIV = new byte[] { 0x12, 0x34, 0x56, 0x78, 0x9A, 0xBC, 0xDE, 0xF0 };
	}
}
