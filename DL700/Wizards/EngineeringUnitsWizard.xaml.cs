/*
 * A step-by-step WPF wizard that assigns an engineering unit to a data-logging device's channels,
 * either by choosing a saved unit from preferences or by building one from an application type and
 * unit. Page event handlers share their state through wizard.Tag. It holds a UnitsWizard (the
 * device plus one model per channel that has engineering units, and a current index) when a device
 * is involved, or a single EngineeringUnitModel when the user starts from a bare reference unit
 * type. Handlers on later pages read that state through GetCurrentUnit. The confirm page hands off
 * to ApplyUnits, which writes a modified clone of the device on a BackgroundWorker. The window
 * cannot close while that write is running.
 */
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls.Wizard;
using VelleNix;
using VelleNix.Channels;
using VelleNix.Units;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace LORRIRIA.Wizards
{
    /// <summary>
    /// Interaction logic for EngineeringUnitsWizard.xaml
    /// </summary>
    public partial class EngineeringUnitsWizard : AeroWizardWindow
    {
        #region Class Variables

        /// <summary>
        /// Saved units from preferences; InitializeUnitList filters them by each channel's
        /// reference unit type to fill the predefined list.
        /// </summary>
        private ObservableCollection<EngineeringUnit> existingUnits = new ObservableCollection<EngineeringUnit>();
        /// <summary>
        /// Channels of the chosen device that have engineering units, in channel order, so an index
        /// here matches the same index in UnitsWizard.MultipleUnits.
        /// </summary>
        private List<Channel> deviceChannels;

        #endregion Class Variables

        /// <summary>
        /// Shared setup for all public constructors. Predefined units always lead to the confirm
        /// page. Without device selection, the intro page skips straight to choosing a reference
        /// unit type.
        /// </summary>
        private EngineeringUnitsWizard(bool allowDeviceSelection)
        {
            InitializeComponent();
            existingUnits = Preferences.EngineeringUnits;
            predefinedUnitSelectionPage.NextPage = confirmPage;

            if (!allowDeviceSelection)
            {
                introPage.NextPage = referenceUnitTypeSelectionPage;
            }
        }

        /// <summary>
        /// Starts without a device, so the wizard works on a single EngineeringUnitModel built from
        /// the chosen reference unit type.
        /// </summary>
        public EngineeringUnitsWizard() : this(false)
        {
        }

        /// <summary>
        /// Feeds the given devices to the device selection page's list; CollectionViewSource_Filter
        /// narrows what is shown.
        /// </summary>
        public EngineeringUnitsWizard(IEnumerable<Device> devices) : this(true)
        {
            ((CollectionViewSource)deviceSelectionPage.Resources["devicesSource"]).Source = devices;
        }

        /// <summary>
        /// Skips device selection for a known device. It opens on the predefined unit page when
        /// saved units match the first channel, or otherwise on the application page, with Back
        /// disabled because no earlier page applies.
        /// </summary>
        public EngineeringUnitsWizard(Device device) : this(true)
        {
            CreateDataContext(device);

            deviceChannels = device.Channels.Where(a => a.HasEngineeringUnits).ToList();
            InitializeUnitList(0);

            if (lstPredefinedUnits.HasItems)
            {
                wizard.SelectedPage = predefinedUnitSelectionPage;
                predefinedUnitSelectionPage.BackButtonEnabled = false;
            }
            else
            {
                wizard.SelectedPage = applicationPage;
                applicationPage.BackButtonEnabled = false;
            }
        }

        /// <summary>
        /// Resolves the model the current page edits. With a device, it is the entry at
        /// CurrentIndex. Otherwise it is the standalone model, or null if Tag holds neither.
        /// </summary>
        private EngineeringUnitModel GetCurrentUnit()
        {
            if (wizard.Tag is UnitsWizard)
            {
                var temp = wizard.Tag as UnitsWizard;
                return temp.MultipleUnits[temp.CurrentIndex];
            }

            return wizard.Tag as EngineeringUnitModel;
        }

        #region Common

        /// <summary>
        /// Runs when leaving device selection. On a forward move it rejects a missing or
        /// disconnected device and keeps the user on the page; otherwise it rebuilds the shared
        /// state for the chosen device.
        /// </summary>
        private void deviceSelectionPage_Unselecting(object sender, WizardSelectedPageChangeEventArgs e)
        {
            // Don't change the device if going to the finish page
            // Don't change the device when choosing cancel, only check next
            if (deviceSelectionPage.NextPage == finishPage || e.SelectionFlags.HasFlag(WizardSelectedPageChangeSelectionFlags.NavigateBackward))
            {
                return;
            }

            var device = lstDevices.SelectedItem as Device;
            if (device == null || !device.COMConnected)
            {
                MessageBox.Show(Properties.Resources.DeviceNotFoundMaybeDisconnected);
                e.Cancel = e.Handled = true;
                return;
            }

            CreateDataContext(device);
        }

        /// <summary>
        /// Builds a fresh UnitsWizard for the device, replacing any earlier choices. Each channel
        /// with engineering units gets a model holding its display unit as a starting point. For
        /// example, if only the third channel qualifies, one model is added with ChannelNumber 3.
        /// </summary>
        private void CreateDataContext(Device device)
        {
            var units = new UnitsWizard()
            {
                Device = device,
            };
            units.MultipleUnits = new List<EngineeringUnitModel>();

            for (int i = 0; i < device.Channels.Count; i++)
            {
                if (device.Channels[i].HasEngineeringUnits)
                {
                    units.MultipleUnits.Add(new EngineeringUnitModel()
                    {
                        ChannelNumber = (i + 1),
                        Unit = new EngineeringUnit(device.Channels[i].DisplayUnit, false),
                        ReferenceChannel = device.Channels[i],
                    });
                }
            }

            // Shows the first qualifying channel's existing engineering unit only when both its
            // description and label are filled in; otherwise the current-unit display is cleared.
            EngineeringUnit unit = units.MultipleUnits[0].ReferenceChannel.EngineeringUnit;
            if (unit.Description != string.Empty && unit.Label != string.Empty)
            {
                txtCurrentUnit.DataContext = unit;
            }
            else
            {
                txtCurrentUnit.DataContext = null;
            }

            wizard.Tag = units;

        }

        #endregion Common

        #region #1 Predefined Unit

        /// <summary>
        /// Enables Next only while a device is selected. It also routes Next to the predefined unit
        /// page when saved units match that device's first qualifying channel, and to the
        /// application page when none do.
        /// </summary>
        private void lstDevices_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lstDevices.SelectedIndex < 0)
            {
                deviceSelectionPage.NextButtonEnabled = false;
                return;
            }

            deviceSelectionPage.NextButtonEnabled = true;
            var device = lstDevices.SelectedItem as Device;
            deviceChannels = device.Channels.Where(a => a.HasEngineeringUnits).ToList();

            InitializeUnitList(0);
            if (lstPredefinedUnits.HasItems)
            {
                deviceSelectionPage.NextPage = predefinedUnitSelectionPage;
            }
            else
            {
                deviceSelectionPage.NextPage = applicationPage;
            }
        }

        /// <summary>
        /// Loads the saved units whose reference unit type matches the channel at the given index.
        /// An index outside deviceChannels sends the wizard to the finish page. An empty match sets
        /// ItemsSource to null, so HasItems is false and callers can skip the page.
        /// </summary>
        private void InitializeUnitList(int index)
        {
            if (index < 0 || index > deviceChannels.Count - 1)
            {
                Console.WriteLine("Index out of range");
                wizard.SelectedPage = finishPage;
                return;
            }

            var filteredUnits = (from u in existingUnits where u.ReferenceUnit.Type == deviceChannels[index].DisplayUnit.Type select u);
            if (filteredUnits.Count() > 0)
            {
                lstPredefinedUnits.ItemsSource = filteredUnits.ToList();
            }
            else
            {
                lstPredefinedUnits.ItemsSource = null;
            }
        }

        /// <summary>
        /// Next requires a selected saved unit.
        /// </summary>
        private void lstPredefinedUnits_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            predefinedUnitSelectionPage.NextButtonEnabled = lstPredefinedUnits.SelectedItem != null;
        }

        #endregion #1 Predefined Unit

        #region #1a Select Channel

        /// <summary>
        /// Walks through the channels one at a time on this same page. Going forward stores the
        /// selected saved unit on the current channel's model; this step is skipped when the page
        /// is left through link C.
        /// </summary>
        private void predefinedUnitSelectionPage_Unselecting(object sender, WizardSelectedPageChangeEventArgs e)
        {
            bool isMovingForward = e.SelectionFlags.HasFlag(WizardSelectedPageChangeSelectionFlags.NavigateForward);
            bool isMovingBackward = e.SelectionFlags.HasFlag(WizardSelectedPageChangeSelectionFlags.NavigateBackward);

            var wizardInfo = wizard.Tag as UnitsWizard;
            if (wizardInfo == null)
            {
                return;
            }

            if (!e.SelectionFlags.HasFlag(WizardSelectedPageChangeSelectionFlags.NavigateDetailedPageLinkC))
            {
                if (isMovingForward)
                {
                    List<EngineeringUnit> selectedUnits = (from litem in lstPredefinedUnits.SelectedItems.OfType<EngineeringUnit>() select litem).ToList();
                    // With nothing selected, navigation proceeds without storing a unit or
                    // advancing the channel index.
                    if (selectedUnits.Count < 1)
                    {
                        return;
                    }
                    else
                    {
                        wizardInfo.MultipleUnits[wizardInfo.CurrentIndex].Unit = selectedUnits[0];
                    }
                }

                // Stay on this page while there are further channels, and continue with the next one
                if ((isMovingForward && wizardInfo.CurrentIndex < (wizardInfo.MultipleUnits.Count - 1)) || (isMovingBackward && wizardInfo.CurrentIndex > 0))
                {
                    e.Handled = true;
                    e.Cancel = true;
                    wizardInfo.CurrentIndex = wizardInfo.CurrentIndex + (isMovingForward ? 1 : -1);
                    InitializeUnitList(wizardInfo.CurrentIndex);
                }
            }
        }

        #endregion #1a Select Channel

        #region #1b Reference Unit

        /// <summary>
        /// Fills the list with the four reference unit types offered when no device is involved.
        /// </summary>
        private void referenceUnitTypeSelectionPage_Initialized(object sender, EventArgs e)
        {
            lstReferenceUnitTypes.Items.Add(UnitType.Volt);
            lstReferenceUnitTypes.Items.Add(UnitType.Current);
            lstReferenceUnitTypes.Items.Add(UnitType.Pulse);
            lstReferenceUnitTypes.Items.Add(UnitType.State);
        }

        /// <summary>
        /// On a forward move, replaces wizard.Tag with a new standalone model whose unit is based
        /// on the chosen reference unit. The cast is safe to reach only because Next stays disabled
        /// until an item is selected.
        /// </summary>
        private void referenceUnitTypeSelectionPage_Unselecting(object sender, WizardSelectedPageChangeEventArgs e)
        {
            if (e.SelectionFlags.HasFlag(WizardSelectedPageChangeSelectionFlags.NavigateBackward))
            {
                return;
            }

            var unit = new EngineeringUnitModel();

            switch ((UnitType)lstReferenceUnitTypes.SelectedItem)
            {
                case UnitType.Volt:
                    unit.Unit = new EngineeringUnit(Volts.Instance, false);
                    break;
                case UnitType.Current:
                    unit.Unit = new EngineeringUnit(Amperes.Instance, false);
                    break;
                case UnitType.Pulse:
                    unit.Unit = new EngineeringUnit(Pulse.Instance, false);
                    break;
                case UnitType.State:
                    unit.Unit = new EngineeringUnit(State.Instance, false);
                    break;
            }

            wizard.Tag = unit;
        }

        private void lstReferenceUnitTypes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            referenceUnitTypeSelectionPage.NextButtonEnabled = lstReferenceUnitTypes.SelectedIndex >= 0;
        }

        #endregion #1b Reference Unit

        #region #2 Write Unit to Device

        /// <summary>
        /// Offers the application types that make sense for the current model's reference unit.
        /// Volt and current inputs share one list, while pulse and state inputs each have a shorter
        /// list.
        /// </summary>
        private void applicationPage_Selecting(object sender, WizardSelectedPageChangeEventArgs e)
        {
            if (e.SelectionFlags.HasFlag(WizardSelectedPageChangeSelectionFlags.NavigateBackward))
            {
                return;
            }

            var referenceType = GetCurrentUnit().Unit.ReferenceUnit.Type;
            switch (referenceType)
            {
                case UnitType.Volt:
                case UnitType.Current:
                    lstApps.ItemsSource = new List<UnitType>() {UnitType.Pressure, UnitType.FlowMass, UnitType.FlowVolume, UnitType.Mass, UnitType.MassPerVolume,
                UnitType.PotentialDifference, UnitType.Salinity, UnitType.Viscosity, UnitType.VolumePerMass, UnitType.Acceleration, UnitType.Velocity, UnitType.Volume,
                UnitType.Temperature, UnitType.ElectricalCurrent, UnitType.Conductivity, UnitType.Humidity};
                    break;
                case UnitType.Pulse:
                    lstApps.ItemsSource = new List<UnitType>() { UnitType.Mass, UnitType.Distance, UnitType.Count, UnitType.Volume, UnitType.Energy };
                    break;
                case UnitType.State:
                    lstApps.ItemsSource = new List<UnitType>() { UnitType.Volume, UnitType.Temperature, UnitType.Mass, UnitType.Viscosity, UnitType.Salinity };
                    break;
            }

            //Only show the rate unit button for pulse devices
            btnRateUnit.Visibility = (referenceType == UnitType.Pulse) ? Visibility.Visible : Visibility.Collapsed;
        }

        private void lstApps_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            applicationPage.NextButtonEnabled = lstApps.SelectedItem != null;
        }

        /// <summary>
        /// On a forward move, applies the chosen application. The rate option (link C) starts a new
        /// unit from the reference unit, sets the low end of both scales to zero and marks the
        /// model as a rate. Any other choice looks up every unit of the selected type.
        /// </summary>
        private void applicationPage_Unselecting(object sender, WizardSelectedPageChangeEventArgs e)
        {
            if (e.SelectionFlags.HasFlag(WizardSelectedPageChangeSelectionFlags.NavigateBackward))
            {
                return;
            }

            var unit = GetCurrentUnit();

            // If the rate unit option was chosen
            if (e.SelectionFlags.HasFlag(WizardSelectedPageChangeSelectionFlags.NavigateDetailedPageLinkC))
            {
                unit.Unit = new EngineeringUnit(unit.Unit.ReferenceUnit, false);
                unit.Unit.ReferenceUnitScale.Low = unit.Unit.EngineeringUnitScale.Low = 0;
                unit.IsRate = true;
                return;
            }

            unit.IsRate = false;
            var units = Unit.GetUnitsByType((UnitType)lstApps.SelectedItem).ToList();
            // When the type has only one unit there is nothing to pick, so the unit selection page
            // is skipped. The normal move is cancelled and the input method page is selected
            // directly. The handler is detached around that jump so the programmatic page change
            // does not run this logic a second time.
            if (units.Count == 1)
            {
                unit.Unit = new EngineeringUnit(unit.Unit.ReferenceUnit, units[0]);
                e.Handled = true;
                e.Cancel = true;

                applicationPage.Unselecting -= applicationPage_Unselecting;
                wizard.SelectedPage = inputMethodPage;
                applicationPage.Unselecting += applicationPage_Unselecting;
            }
            else
            {
                // Several candidate units: they are listed on the unit selection page for the user
                // to choose from.
                lstAppUnits.ItemsSource = units;
            }
        }

        #endregion #2 Write Unit to Device

        #region #2a Select Application

        private void lstAppUnits_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            appUnitSelectionPage.NextButtonEnabled = lstAppUnits.SelectedIndex >= 0;
        }

        /// <summary>
        /// On a forward move through link B, builds the unit from the selected application unit.
        /// Through link C, it starts a custom unit from the reference unit alone. Other forward
        /// links leave the model unchanged.
        /// </summary>
        private void appUnitSelectionPage_Unselecting(object sender, WizardSelectedPageChangeEventArgs e)
        {
            //Only want to worry about moving forward 
            if (e.SelectionFlags.HasFlag(WizardSelectedPageChangeSelectionFlags.NavigateForward))
            {
                var unit = GetCurrentUnit();
                //Update the unit type that is selected by the user
                if (e.SelectionFlags.HasFlag(WizardSelectedPageChangeSelectionFlags.NavigateDetailedPageLinkB))
                {
                    var appUnit = lstAppUnits.SelectedItem as Unit;
                    unit.Unit = new EngineeringUnit(unit.Unit.ReferenceUnit, appUnit);
                    //Use the description as the name instead of the units name for the channel
                    unit.Unit.Name = unit.Unit.Description;
                }
                //If the user decides to go custom
                else if (e.SelectionFlags.HasFlag(WizardSelectedPageChangeSelectionFlags.NavigateDetailedPageLinkC))
                {
                    unit.Unit = new EngineeringUnit(unit.Unit.ReferenceUnit, false);
                }
            }
        }

        #endregion #2a Select Application

        #region #3a Input Method

        /// <summary>
        /// Records that the user will enter the scale as high/low points rather than gain and
        /// offset.
        /// </summary>
        private void HighLow_Click(object sender, RoutedEventArgs e)
        {
            GetCurrentUnit().IsGainOffset = false;
        }

        private void GainOffset_Click(object sender, RoutedEventArgs e)
        {
            GetCurrentUnit().IsGainOffset = true;
        }

        #endregion #3a Input Method

        #region #4 Confirm Page

        /// <summary>
        /// Relabels Next as the write action and lists the model to confirm. With a device only the
        /// first channel's model is shown, matching ApplyUnits, which writes only that one.
        /// </summary>
        private void confirmPage_Selecting(object sender, WizardSelectedPageChangeEventArgs e)
        {
            wizard.NextButtonText = Properties.Resources.Write;
            confirmPage.DataContext = null;

            UnitsWizard temp;

            if (wizard.Tag is UnitsWizard)
            {
                temp = wizard.Tag as UnitsWizard;
                lstChannels.ItemsSource = temp.MultipleUnits.Take(1);
                confirmPage.NextPage = applyingPage;
            }
            else
            {
                List<EngineeringUnitModel> units = new List<EngineeringUnitModel>();
                units.Add(wizard.Tag as EngineeringUnitModel);
                lstChannels.ItemsSource = units;
                applyingPage.NextPage = finishPage;
            }
        }

        /// <summary>
        /// A forward move needs a Yes in the reset warning, or the user stays on the page. Any
        /// other outcome restores the normal Next caption that was changed when the page was
        /// entered.
        /// </summary>
        private void confirmPage_Unselecting(object sender, WizardSelectedPageChangeEventArgs e)
        {
            if (e.SelectionFlags.HasFlag(WizardSelectedPageChangeSelectionFlags.NavigateForward)
                && MessageBox.Show(Properties.WizardRes.ConfirmResetDeviceEngUnit, Properties.Resources.ConfirmResetDeviceTitle, MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                e.Cancel = e.Handled = true;
            }
            else
            {
                wizard.NextButtonText = Properties.Resources.NextButtonText;
            }
        }

        #endregion #4 Confirm Page

        #region #5 Apply Units

        /// <summary>
        /// With a device, applies the rate conversion to the first channel's model before the write
        /// starts; ApplyUnits does nothing for a standalone model.
        /// </summary>
        private void applyingPage_Selecting(object sender, WizardSelectedPageChangeEventArgs e)
        {
            if (wizard.Tag is UnitsWizard)
            {
                ((UnitsWizard)wizard.Tag).MultipleUnits.ListFirstOrDefault().ApplyRateConversion();
            }

            ApplyUnits();
        }

        /// <summary>
        /// Set while a write is in progress and read by the window's Closing handler to block
        /// closing. It is cleared in the worker's completion handler.
        /// </summary>
        private volatile bool isWriting;
        /// <summary>
        /// Writes the first channel's unit to the device. A clone receives the change, converted to
        /// the reference channel's display unit and with software mapping turned off.
        /// WriteEngineeringUnits then runs on a background thread. The progress subscription made
        /// here is removed in worker_RunWorkerCompleted, so each retry adds exactly one handler.
        /// </summary>
        private void ApplyUnits()
        {
            if (wizard.Tag is UnitsWizard)
            {
                isWriting = true;
                var wizardInfo = (UnitsWizard)wizard.Tag;
                var device = wizardInfo.Device;
                device.ProgressChanged += device_ProgressChanged;

                var clone = device.Clone();
                clone.EngineeringUnitStatus.SoftwareMapped = false;
                var unit = wizardInfo.MultipleUnits.ListFirstOrDefault();

                EngineeringUnit newUnit = unit.Unit;
                Channel reference = clone.Channels.FirstOrDefault(a => a.HasEngineeringUnits);
                newUnit.ConvertReferenceUnit(unit.ReferenceChannel.DisplayUnit);
                reference.EngineeringUnit = newUnit;

                var worker = new BackgroundWorker();
                worker.DoWork += delegate(object s, DoWorkEventArgs args)
                {
                    device.WriteEngineeringUnits(clone);
                    args.Result = device;
                };
                worker.RunWorkerCompleted += worker_RunWorkerCompleted;
                worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Progress may arrive from the worker thread, so the bar is updated through its
        /// dispatcher.
        /// </summary>
        private void device_ProgressChanged(Device sender, ProgressChangedEventArgs e)
        {
            progressWrite.Dispatcher.Invoke(new Action(delegate { progressWrite.Value = e.ProgressPercentage; }));
        }

        /// <summary>
        /// Ends a write attempt. On failure it reports "device not found" when the device has
        /// disconnected, or otherwise the exception message, and enables Retry, Back and Cancel. On
        /// success it moves to the finish page. Either way closing is allowed again afterwards.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var device = ((UnitsWizard)wizard.Tag).Device;
            device.ProgressChanged -= device_ProgressChanged;

            if (e.Error != null)
            {
                string error = string.Empty;

                if (!device.COMConnected)
                {
                    error = Properties.Resources.DeviceNotFound;
                }
                else
                {
                    error = e.Error.Message;
                }

                txtWriteStatus.Text = string.Format(Properties.WizardRes.UnableToWriteEngineeringUnitFormat, error);
                btnRetry.Visibility = Visibility.Visible;
                applyingPage.BackButtonEnabled = true;
                applyingPage.CancelButtonEnabled = true;
            }
            else
            {
                wizard.SelectedPage = finishPage;
            }

            isWriting = false;
        }

        /// <summary>
        /// Closes the dialog with a positive result.
        /// </summary>
        private void wizard_Finish(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
        #endregion #5 Apply Units

        #region Controls

        /// <summary>
        /// Pages are skipped depending on the data, so each forward move records the page it came
        /// from. Back then retraces the path the user actually took.
        /// </summary>
        private void wizard_SelectedPageChanging(object sender, WizardSelectedPageChangeEventArgs e)
        {
            if (e.NewSelectedPage != null && e.OldSelectedPage != null && e.SelectionFlags.HasFlag(WizardSelectedPageChangeSelectionFlags.NavigateForward))
            {
                e.NewSelectedPage.PreviousPage = e.OldSelectedPage;
            }
        }

        #endregion Controls

        #region Events

        /// <summary>
        /// Lists only devices that support engineering units and for which IsMine returns true.
        /// Items that are not devices keep the filter's default acceptance.
        /// </summary>
        private void CollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            var device = e.Item as Device;
            if (device == null)
            {
                return;
            }

            e.Accepted = device.Features.HasEngineeringUnits && device.IsMine();
        }

        /// <summary>
        /// Resets the applying page to its writing state, with Back and Cancel disabled while the
        /// write runs, and starts the write again.
        /// </summary>
        private void btnRetry_Click(object sender, RoutedEventArgs e)
        {
            txtWriteStatus.Text = Properties.WizardRes.WritingUnitToDevice;
            btnRetry.Visibility = Visibility.Hidden;
            applyingPage.BackButtonEnabled = false;
            applyingPage.CancelButtonEnabled = false;

            ApplyUnits();
        }

        /// <summary>
        /// Keeps the window open while a write is running, so the worker's completion handler still
        /// has a live window to update.
        /// </summary>
        private void AeroWizardWindow_Closing(object sender, CancelEventArgs e)
        {
            if (isWriting)
            {
                e.Cancel = true;
            }
        }

        #endregion
    }
}
