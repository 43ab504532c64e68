/*
 * Runs a single wizard page that steps through every CalibrationModel in the wizard's
 * CalWizardInfo, with CurrentIndex choosing which channel is shown. Entering the page binds the
 * current model. Next and Back are intercepted, and while more models remain in that direction the
 * move is cancelled, so the index changes and the same page rebinds. Before moving forward, the
 * chosen unit and ambient temperature are copied to matching settings and thermocouple scale
 * values are range-checked. Validation events switch the Back and Next buttons on and off.
 */
namespace LORRIRIA.Wizards
{
    using ActiproSoftware.Windows.Controls.Wizard;
    using VelleNix;
    using VelleNix.Channels;
    using VelleNix.Units;
    using VelleNix.Configuration;
    using LORRIRIA.Properties;
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;

    /// <summary>
    /// Interaction logic for CalibrationInputPage.xaml
    /// </summary>
    public partial class CalibrationInputPage : WizardPage
    {
        public CalibrationInputPage()
        {
            InitializeComponent();
        }

        private void InitializePage()
        {
            CalWizardInfo wizardInfo = Wizard.Tag as CalWizardInfo;
            CalibrationModel currentModel = wizardInfo.CalibrationSettings[wizardInfo.CurrentIndex];
            // The model is detached before the unit list is replaced and attached again only at
            // the end, so the bindings pick up the new model after its unit choices are in place.
            DataContext = null;

            // Choices come from the reference channel's sensor unit when Helpers.IsNetworkInternal
            // is true, and otherwise from the unit already on the calibration setting.
            comboUnit.ItemsSource = Helpers.IsNetworkInternal ? currentModel.ReferenceChannel.SensorUnit.AllConversions : currentModel.Setting.Unit.AllConversions;

            // Hidden rather than Collapsed, so the combo keeps its layout space when there is only
            // one unit to choose.
            comboUnit.Visibility = comboUnit.Items.Count > 1 ? Visibility.Visible : Visibility.Hidden;

            // A blank or whitespace-only channel name falls back to the channel description.
            Caption = string.Format(WizardRes.DefineCalibrationForChannelFormat, currentModel.ChannelNumber, string.IsNullOrWhiteSpace(currentModel.ReferenceChannel.Name) ? currentModel.ReferenceChannel.Description : currentModel.ReferenceChannel.Name);
            DataContext = currentModel;
        }

        protected override void OnSelecting(WizardSelectedPageChangeEventArgs e)
        {
            base.OnSelecting(e);
            InitializePage();
        }

        protected override void OnUnselecting(WizardSelectedPageChangeEventArgs e)
        {
            base.OnUnselecting(e);

            if (!e.Handled)
            {
                bool goBack = (e.SelectionFlags & WizardPageSelectionFlags.Backwards) == WizardPageSelectionFlags.Backwards;
                bool goNext = (e.SelectionFlags & WizardPageSelectionFlags.Forwards) == WizardPageSelectionFlags.Forwards;

                CalWizardInfo wizardInfo = (CalWizardInfo)Wizard.Tag;

                if (goNext)
                {
                    CalibrationModel model = wizardInfo.CalibrationSettings[wizardInfo.CurrentIndex];
                    var hasTC = model.ReferenceChannel.HasThermocouple;

                    // Only the first model of a unit type pushes its choices. The Where filter
                    // applies them to every setting, this one included, whose unit type and
                    // thermocouple presence match.
                    if (model.IsFirstOfUnitType)
                    {
                        //User has finished setting up the input. make sure it is valid first.
                        var unit = comboUnit.SelectedItem as Unit;
                        var tempUnit = comboTempUnits.SelectedItem as Temperature;

                        // An empty ambient box yields 0.
                        var ambientTemp = txtAmbient.Value ?? default(double);

                        foreach (CalibrationModel setting in wizardInfo.CalibrationSettings.Where(a => a.Setting.Unit.Type == unit.Type && a.ReferenceChannel.HasThermocouple == hasTC))
                        {
                            setting.Setting.Unit = unit;
                            setting.Setting.AmbientTemperature = ambientTemp;
                            setting.Setting.AmbientTemperatureUnit = tempUnit;
                        }
                    }

                    // The range check runs only for thermocouple channels that are not in
                    // gain/offset mode, on a device whose thermocouple type counts as a
                    // temperature.
                    if (hasTC && !model.IsGainOffset && wizardInfo.Device.ThermocoupleType.IsTemperature())
                    {
                        // Check to make sure the values that are changed are within the range
                        ThermocoupleChannel tcChan = model.ReferenceChannel as ThermocoupleChannel;

                        // TC Channels allow for custom ranges based on the Ambient. Gotta convert it to volts and then compare it to the tempRange
                        if (!IsInRange(tcChan, model.Setting.ActualScale.High, model.Setting.Unit, model.Setting.AmbientTemperature, model.Setting.AmbientTemperatureUnit)
                            || !IsInRange(tcChan, model.Setting.ActualScale.Low, model.Setting.Unit, model.Setting.AmbientTemperature, model.Setting.AmbientTemperatureUnit)
                            || !IsInRange(tcChan, model.Setting.ExpectedScale.High, model.Setting.Unit, model.Setting.AmbientTemperature, model.Setting.AmbientTemperatureUnit)
                            || !IsInRange(tcChan, model.Setting.ExpectedScale.Low, model.Setting.Unit, model.Setting.AmbientTemperature, model.Setting.AmbientTemperatureUnit))
                        {
                            e.Handled = true;
                            e.Cancel = true;
                            MessageBox.Show(WizardRes.ValuesOutOfRangeLongDesc, LORRIRIA.Properties.Resources.ValuesOutOfRange, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }
                    }
                }

                // && binds tighter than ||, so this reads as (Next and not last) or (Back and not
                // first). With three models, Next at index 0 or 1 stays on this page and advances
                // the index, while Next at index 2 is left alone so the wizard leaves the page.
                if (goNext && wizardInfo.CurrentIndex < wizardInfo.CalibrationSettings.Count - 1 || goBack && wizardInfo.CurrentIndex > 0)
                {
                    e.Handled = true;
                    e.Cancel = true;
                    wizardInfo.CurrentIndex += goNext ? 1 : -1;
                    InitializePage();
                }
            }
        }

        /// <summary>
        /// Converts the value into the channel's display unit using inverse cold-junction
        /// compensation with the given ambient, then tests it against TemperatureRange with both
        /// bounds inclusive.
        /// </summary>
        private bool IsInRange(ThermocoupleChannel channel, double value, Unit valUnit, double ambient, Unit ambientUnit)
        {
            double volts = valUnit.Convert(value, channel.DisplayUnit, TemperatureConversionMethod.InverseCJC, channel.ThermocoupleType, ambient, ambientUnit);
            if (!(volts >= channel.TemperatureRange.Minimum && volts <= channel.TemperatureRange.Maximum))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Expected low and high are revalidated without pushing values to the source. Back and
        /// Next are then enabled only when none of the four scale boxes has an error.
        /// </summary>
        private void Input_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            txtExpectedLow.BindingGroup.ValidateWithoutUpdate();
            txtExpectedHigh.BindingGroup.ValidateWithoutUpdate();
            bool noErrors = !Validation.GetHasError(this.txtExpectedLow)
                                && !Validation.GetHasError(this.txtExpectedHigh)
                                && !Validation.GetHasError(this.txtActualLow)
                                && !Validation.GetHasError(this.txtActualHigh);
            this.BackButtonEnabled = this.NextButtonEnabled = noErrors;
        }

        /// <summary>
        /// Any validation error disables both buttons, and they come back on the next source update
        /// that finds no errors.
        /// </summary>
        private void Input_Error(object sender, ValidationErrorEventArgs e)
        {
            this.NextButtonEnabled = this.BackButtonEnabled = false;
        }
    }
}
