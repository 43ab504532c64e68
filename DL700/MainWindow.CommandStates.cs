/*
 * Decides which ribbon and menu commands the main window enables, and registers tooltip and image
 * providers for the built-in application commands. Each CanExecute handler sets e.CanExecute from
 * some mix of the current report's state, the current user's permissions, the trial-expiry flag
 * and the devices selected in lstDevices. StartCommand_CanExecute calls the custom and realtime
 * start checks on the same event args and combines their results. BatchStartCommand_CanExecute
 * builds on the custom start check. The only Executed handlers here select matching dataset views
 * and open the math channel dialog.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Threading;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using VelleNix;
using static LORRIRIA.Common;
using Microsoft.Win32;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports;
using LORRIRIA.Security;
using LORRIRIA.Wireless;
using PsychroLib;

namespace LORRIRIA
{
    public partial class MainWindow : RibbonWindow
    {
        #region Ui Command Handlers

        /// <summary>
        /// Builds one RibbonCommandUIProvider for each built-in ApplicationCommand, binding
        /// localized resource keys to its image and tooltip properties, then registers each
        /// provider with RibbonCommandUIManager. Most providers get their tooltip keys through the
        /// constructor. The help provider is built empty and gets its tooltip title through a
        /// binding instead.
        /// </summary>
        private void RegisterNonUICommands()
        {
            // Register custom UI providers for built-in commands.
            RibbonCommandUIProvider openUIProvider = new RibbonCommandUIProvider(String.Empty,
                "Command_Open_Tooltip_Title", "Command_Open_Tooltip_Body");
            LocalizationHelpers.BindLocalizedStringToObject(openUIProvider, "Command_Open_Image", "ElementSmallImageSource");

            RibbonCommandUIProvider saveUIProvider = new RibbonCommandUIProvider(String.Empty,
                "Command_Save_Tooltip_Title", "Command_Save_Tooltip_Body");
            LocalizationHelpers.BindLocalizedStringToObject(saveUIProvider, "Command_Save_Image", "ElementSmallImageSource");
            LocalizationHelpers.BindLocalizedStringToObject(saveUIProvider, "Command_Save_MenuImage", "ElementMenuItemImageSource");

            RibbonCommandUIProvider saveAsUIProvider = new RibbonCommandUIProvider(String.Empty,
            "Command_SaveAs_Tooltip_Title", "Command_SaveAs_Tooltip_Body");
            LocalizationHelpers.BindLocalizedStringToObject(saveAsUIProvider, "Command_SaveAs_Image", "ElementSmallImageSource");
            LocalizationHelpers.BindLocalizedStringToObject(saveAsUIProvider, "Command_SaveAs_MenuImage", "ElementMenuItemImageSource");

            RibbonCommandUIProvider printUIProvider = new RibbonCommandUIProvider(String.Empty,
                "Command_Print_Tooltip_Title", "Command_Print_Tooltip_Body");
            LocalizationHelpers.BindLocalizedStringToObject(printUIProvider, "Command_Print_Image", "ElementSmallImageSource");
            LocalizationHelpers.BindLocalizedStringToObject(printUIProvider, "Command_Print_MenuImage", "ElementMenuItemImageSource");

            RibbonCommandUIProvider printPreviewUIProvider = new RibbonCommandUIProvider(String.Empty,
                "Command_PrintPreview_Tooltip_Title", "Command_PrintPreview_Tooltip_Body");
            LocalizationHelpers.BindLocalizedStringToObject(printPreviewUIProvider, "Command_PrintPreview_Image", "ElementSmallImageSource");
            LocalizationHelpers.BindLocalizedStringToObject(printPreviewUIProvider, "Command_PrintPreview_MenuImage", "ElementMenuItemImageSource");

            RibbonCommandUIProvider closeUIProvider = new RibbonCommandUIProvider(String.Empty,
                "Command_Close_Tooltip_Title", "Command_Close_Tooltip_Body");
            LocalizationHelpers.BindLocalizedStringToObject(closeUIProvider, "Command_Close_Image", "ElementSmallImageSource");
            LocalizationHelpers.BindLocalizedStringToObject(closeUIProvider, "Command_Close_MenuImage", "ElementMenuItemImageSource");

            RibbonCommandUIProvider helpUIProvider = new RibbonCommandUIProvider();
            LocalizationHelpers.BindLocalizedStringToObject(helpUIProvider, "Ribbon_Icon_Help", "ElementSmallImageSource");
            LocalizationHelpers.BindLocalizedStringToObject(helpUIProvider, "Command_Help_Tooltip", "ElementTooltipTitle");

            // Register old UI providers with central UI manager.
            RibbonCommandUIManager.Register(ApplicationCommands.Open, openUIProvider);
            RibbonCommandUIManager.Register(ApplicationCommands.Save, saveUIProvider);
            RibbonCommandUIManager.Register(ApplicationCommands.SaveAs, saveAsUIProvider);
            RibbonCommandUIManager.Register(ApplicationCommands.Print, printUIProvider);
            RibbonCommandUIManager.Register(ApplicationCommands.PrintPreview, printPreviewUIProvider);
            RibbonCommandUIManager.Register(ApplicationCommands.Close, closeUIProvider);
            RibbonCommandUIManager.Register(ApplicationCommands.Help, helpUIProvider);

        }

        #region Report Related Commands

        #region General Canexecute Generic

        private void Generic_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Depends only on the trial state, so any command wired here stays enabled until the
            // trial expires.
            e.CanExecute = !Secure.IsTrialExpired;
        }

        #endregion

        #region SelectLikeChannels

        private void SelectLikeChannelsCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The && chain short-circuits, so Children is only read once CurrentReport is known to
            // be non-null. The selection must be a DatasetViewState because the Executed handler
            // pattern-matches it to get the channel to compare.
            e.CanExecute = CurrentReport != null &&
                           CurrentReport.Children.Count > 0 &&
                           CurrentReport.Children.SelectedItem != null &&
                           CurrentReport.Children.SelectedItem is DatasetViewState && !Secure.IsTrialExpired;

        }

        private void SelectLikeChannelsCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // A view matches when both its channel name and its view base unit type equal the
            // selected view's; the selected view matches itself. Nothing is deselected first, so
            // views that were already selected stay selected.
            if (CurrentReport.Children.SelectedItem is DatasetViewState selectedDatasetViewState)
                foreach (DatasetViewState dsvs in CurrentReport.Children.OfType<DatasetViewState>().Where(x =>
                    x.Channel.Name == selectedDatasetViewState.Channel.Name &&
                    x.ViewBaseUnit.Type == selectedDatasetViewState.ViewBaseUnit.Type))
                {
                    dsvs.IsSelected = true;
                }
        }
        #endregion

        private void ManageMathChannelsCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Math channels can only be managed on a report with at least one child view that is
            // neither locked nor read-only.
            e.CanExecute = CurrentReport != null &&
                           CurrentReport.Children.Count > 0 &&
                           !CurrentReport.IsLocked && !CurrentReport.IsReadOnly && !Secure.IsTrialExpired;
        }

        private void ManageMathChannelsCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The dialog receives the current report and is shown modally with this window as its
            // owner, so this handler does not return until the dialog closes.
            MathChannelProperties manageMathChannels = new MathChannelProperties(CurrentReport);
            manageMathChannels.Owner = this;
            manageMathChannels.ShowDialog();
        }

        private void SaveCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Save needs unsaved changes (Modified) and the SavePrintDatasets permission. Unlike
            // SaveAs, it does not check IsReadOnly.
            e.CanExecute = CurrentReport != null &&
                           Secure.CurrentUserHasPermission(UserPermissions.SavePrintDatasets) &&
                           CurrentReport.Modified &&
                           !CurrentReport.Children.Any(v => v is RSSIViewState); // prevent saving RSSI view states, too many points
        }

        private void SaveAs_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // SaveAs does not require Modified, so an unchanged report can still be written to a
            // new file as long as it is not read-only.
            e.CanExecute = CurrentReport != null &&
                           !CurrentReport.IsReadOnly &&
                           Secure.CurrentUserHasPermission(UserPermissions.SavePrintDatasets) &&
                           !CurrentReport.Children.Any(v => v is RSSIViewState); // prevent saving RSSI view states, too many points
        }

        private void GenericReportCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled whenever any report is open and the trial has not expired.
            e.CanExecute = CurrentReport != null && !Secure.IsTrialExpired;
        }

        #endregion

        #region Print CanExecute/Executed

        private void PrintCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Printing needs an open, non-read-only report, the SavePrintDatasets permission and
            // an unexpired trial.
            e.CanExecute = CurrentReport != null &&
                           Secure.CurrentUserHasPermission(UserPermissions.SavePrintDatasets) &&
                           !CurrentReport.IsReadOnly &&
                           !Secure.IsTrialExpired;
        }

        #endregion

        #region Instrument Commands

        #region Start
        private void StartCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Both sub-handlers write to the same e.CanExecute, so each result must be captured
            // before the next call overwrites it. For example, if the user lacks StartStopDevice
            // but has Realtime, e1 is false and e2 is true, so Start stays enabled.
            CustomStartCommand_CanExecute(sender, e);
            var e1 = e.CanExecute;

            RealtimeStartCommand_CanExecute(sender, e);
            var e2 = e.CanExecute;

            e.CanExecute = (e1 || e2) && !Secure.IsTrialExpired;
            // The sub-handlers already set Handled; it is set again after the combined result is
            // written.
            e.Handled = true;
        }

        private void CustomStartCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The selection is copied into a list so the counts below all use the same snapshot.
            // An empty selection fails the first test.
            var selected = lstDevices.SelectedItems.Cast<Device>().ToList();

            // The selection must be either all stream devices or none of them. With three devices
            // selected and one of them a stream device, the count is 1, which is neither 0 nor 3,
            // so the command is disabled. Every device must also support Start arming and must not
            // be running or armed.
            e.CanExecute = selected.Count() > 0 &&
                           Secure.CurrentUserHasPermission(UserPermissions.StartStopDevice) &&
                           !Secure.IsTrialExpired &&
                           (selected.Count(d => d.Stream != null && d.Stream.HardwareName.Equals(Device.STREAM_NAME)) == 0 ||
                            selected.Count(d => d.Stream != null && d.Stream.HardwareName.Equals(Device.STREAM_NAME)) == selected.Count) &&
                           selected.All(d => d.Features.ArmingTypes.HasFlag(Device.DeviceArmingType.Start) && !Device.IsRunningOrArmed(d));

            e.Handled = true;
        }

        private void BatchStartCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            CustomStartCommand_CanExecute(sender, e);

            // Keeps the custom start result and also disables the command if any selected device
            // is a MiWiDevice. Handled was already set by the custom check.
            e.CanExecute &= lstDevices.SelectedItems.Cast<Device>().All(d => !(d is MiWiDevice)) && !Secure.IsTrialExpired;
        }

        private void RealtimeStartCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var selected = lstDevices.SelectedItems.Cast<Device>().ToList();
            // Uses the same rules as the custom start check, except that it requires the Realtime
            // permission instead of StartStopDevice.
            e.CanExecute = selected.Count() > 0 &&
                           Secure.CurrentUserHasPermission(UserPermissions.Realtime) &&
                           !Secure.IsTrialExpired &&
                           (selected.Count(d => d.Stream != null && d.Stream.HardwareName.Equals(Device.STREAM_NAME)) == 0 ||
                            selected.Count(d => d.Stream != null && d.Stream.HardwareName.Equals(Device.STREAM_NAME)) == selected.Count) &&
                           selected.All(d => d.Features.ArmingTypes.HasFlag(Device.DeviceArmingType.Start) && !Device.IsRunningOrArmed(d));

            e.Handled = true;
        }

        #endregion

        #region Stop

        private void StopCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var selected = lstDevices.SelectedItems.Cast<Device>();

            // Uses Any, so one stoppable device is enough. Because && binds tighter than ||, a
            // device qualifies when it is connected over COM, is owned by this user (IsMine), and
            // is either running or armed while not busy, or is reading in realtime. The trial
            // state is not checked here.
            e.CanExecute = selected.Count() > 0 &&
                           Secure.CurrentUserHasPermission(UserPermissions.StartStopDevice) &&
                           selected.Any(x => x.COMConnected && x.IsMine() && ((x.IsRunning || x.IsArmed) && !x.IsBusy || x.IsRealtimeReading));
            e.Handled = true;
        }
        #endregion

        #region Download
        private void DownloadCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var selected = lstDevices.SelectedItems.Cast<Device>();
            
            // Enabled if at least one selected device is ready, has data, is not reading in
            // realtime, has ReadingRate.Seconds above 0 and is owned by this user. A device that
            // is idle qualifies on those terms alone. A running or armed device also needs a
            // non-RealTime pushbutton type, no stop-on-download requirement, ReadingRate.Seconds
            // of at least 2 and wrap disabled. For example, a running device with a Seconds value
            // of 1 is blocked, while an idle one with 1 is allowed.
            e.CanExecute = selected.Count() > 0 &&
                           Secure.CurrentUserHasPermission(UserPermissions.DownloadData) &&
                           !Secure.IsTrialExpired &&
                           selected.Any(d => d.IsReady && d.HasData &&
                           !d.IsRealtimeReading &&
                           d.ReadingRate.Seconds > 0 &&
                           d.IsMine() &&
                           (!(d.IsRunning || d.IsArmed) || (d.Features.PushbuttonType != Device.DevicePushbuttonType.RealTime && !d.Features.RequiresStopOnDownload && d.ReadingRate.Seconds >= 2 && !d.IsWrapEnabled)));
            e.Handled = true;
        }
        #endregion

        #region Reset
        private void ResetCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var selected = lstDevices.SelectedItems.Cast<Device>();
            
            // Unlike Stop and Download, Reset uses All: every selected device must be ready, not
            // reading in realtime, and owned by this user.
            e.CanExecute = selected.Count() > 0 &&
                           Secure.CurrentUserHasPermission(UserPermissions.Resetdevice) &&
                           !Secure.IsTrialExpired &&
                           selected.All(d => d.IsReady && !d.IsRealtimeReading && d.IsMine());
            e.Handled = true;
        }

        #endregion

        #region Properties CanExecute/Executed

        private void PropertiesCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var selected = lstDevices.SelectedItems.Cast<Device>().ToList();

            // Needs no user permission and does not check the Start arming flag. It does use the
            // same all-or-none stream rule as Start, and no selected device may be running or
            // armed.
            e.CanExecute = selected.Count() > 0 &&
                           !Secure.IsTrialExpired &&
                           (selected.Count(d => d.Stream != null && d.Stream.HardwareName.Equals(Device.STREAM_NAME)) == 0 ||
                            selected.Count(d => d.Stream != null && d.Stream.HardwareName.Equals(Device.STREAM_NAME)) == selected.Count) &&
                           selected.All(d => !Device.IsRunningOrArmed(d));

            e.Handled = true;
        }

        #endregion

        #endregion

        #endregion
    }
}
