/*
 * This dialog lets the user edit the saved engineering units, shown in a list box that is filled
 * from Preferences.EngineeringUnits.DeepCopy(). The user can add, delete and save units, and can
 * import them from a wizard or from device channels. Changes reach storage only through
 * Preferences.UpdateAndSaveEngineeringUnits, called on save, delete, import, or when the user
 * confirms the prompt while switching units or closing. A selected unit that
 * Preferences.EngineeringUnits does not contain is treated as having unsaved edits. The
 * destination-unit combo is rebuilt whenever the reference unit or the list selection changes.
 * Helper classes pick device templates and check the low/high scale values in binding groups.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Collections;
using MTCommon.Extensions;
using VelleNix.Units;
using Ribbon = ActiproSoftware.Windows.Controls.Ribbon;
using VelleNix;
using LORRIRIA.Properties;
using LORRIRIA.Wizards;
using ObdaLio;

namespace LORRIRIA
{       
    /// <summary>
    /// Interaction logic for EngineeringUnitsDialog.xaml
    /// </summary>
    public partial class EngineeringUnitsDialog : IconlessWindow
    {
        /// <summary>
        /// Devices passed to the public constructor; they are scanned for channel units and handed
        /// on to the wizard.
        /// </summary>
        private ObservableCollection<VelleNix.Device> engineeringDevices;

        /// <summary>
        /// Collection shown by lstEngineeringUnits; it is replaced as a whole when edits are
        /// discarded, so it is always reassigned together with ItemsSource.
        /// </summary>
        private ObservableCollection<EngineeringUnit> engineeringUnits = new ObservableCollection<EngineeringUnit>();

        #region Init
        /// <summary>
        /// Chooses which wizard constructor btnWizard_Click uses: the one that takes the device
        /// list, or the parameterless one.
        /// </summary>
        private bool allowDeviceSelectionInWizard;
        private EngineeringUnitsDialog(bool allowDeviceSelection)
        {
            InitializeComponent();

            this.allowDeviceSelectionInWizard = allowDeviceSelection;

            // The reference-unit combo lists non-CA pressure units, then CA pressure units, then
            // Pulse, State and PSIA, in that order.
            var referenceUnits = new List<Unit>();
            referenceUnits.AddRange(Unit.GetUnitsByType(UnitType.NonCAPressure));
            referenceUnits.AddRange(Unit.GetUnitsByType(UnitType.CAPressure));
            referenceUnits.Add(VelleNix.Units.Pulse.Instance);
            referenceUnits.Add(VelleNix.Units.State.Instance);
            referenceUnits.Add(PSIA.Instance);

            comboReferenceUnit.ItemsSource = referenceUnits;

            lstEngineeringUnits.ItemsSource = engineeringUnits = Preferences.EngineeringUnits.DeepCopy();
        }

        public EngineeringUnitsDialog(ObservableCollection<VelleNix.Device> devices)
            : this(true)
        {
            this.engineeringDevices = devices;

            // Channel units are imported only when the AutoImportDeviceUnits setting is on; after
            // the scan the list is saved once, even if nothing was added.
            if (LORRIRIA.Properties.Settings.Default.AutoImportDeviceUnits)
            {
                foreach (var device in this.engineeringDevices)
                {
                    foreach (var c in device.Channels.Where(a => a.HasEngineeringUnits))
                    {
                        var channel = c;
                        var unitSettings = channel.EngineeringUnit;
                        // A channel unit is skipped when it has no settings, has an empty
                        // description, or is IsSimilar to a unit whose reference unit is null or
                        // has the channel's display-unit type. For example, if two devices have
                        // similar settings, only the first is added, named after that device's
                        // serial number.
                        if (unitSettings != null && unitSettings.Description != string.Empty && !engineeringUnits.Any(a => (a.ReferenceUnit == null || a.ReferenceUnit.Type == channel.DisplayUnit.Type) && a.IsSimilar(unitSettings)))
                        {
                            // The new unit's reference unit is the base of the channel's display
                            // unit, and its Name is the device serial number.
                            engineeringUnits.Add(new EngineeringUnit(channel.DisplayUnit.Base)
                                                    { 
                                                        Name = device.SerialNumber, 
                                                        Description = unitSettings.Description, 
                                                        Label = unitSettings.Label, 
                                                        Gain = unitSettings.Gain, 
                                                        Offset = unitSettings.Offset 
                                                    });
                        }
                    }
                }

                Preferences.UpdateAndSaveEngineeringUnits(engineeringUnits);
            }
        }
        #endregion

        #region Button Handlers
        private void btnWizard_Click(object sender, RoutedEventArgs e)
        {
            EngineeringUnitsWizard unitWizard;

            if (allowDeviceSelectionInWizard)
            {
                unitWizard = new EngineeringUnitsWizard(this.engineeringDevices);
            }
            else
            {
                unitWizard = new EngineeringUnitsWizard();
            }

            unitWizard.Owner = this;
            unitWizard.ShowDialog();

            // Nothing is imported unless the wizard closed with a true DialogResult.
            if (unitWizard.DialogResult.Value)
            {
                IEnumerable<EngineeringUnit> selectedValue = null;

                // The wizard's Tag decides what is imported: every model from a UnitsWizard, or
                // the single unit of an EngineeringUnitModel. Any other Tag leaves selectedValue
                // null and nothing is saved.
                if (unitWizard.wizard.Tag is UnitsWizard)
                {
                    selectedValue = (unitWizard.wizard.Tag as UnitsWizard).GetModels().Select(a => a.Unit);
                }
                else if (unitWizard.wizard.Tag is EngineeringUnitModel)
                {
                    selectedValue = new List<EngineeringUnit>(new EngineeringUnit[] { (unitWizard.wizard.Tag as EngineeringUnitModel).Unit });
                }

                if (selectedValue != null)
                {
                    foreach (var unit in selectedValue)
                    {
                        // Each unit is checked against the list as it grows, so similar units
                        // within the same import are also added only once.
                        if (!engineeringUnits.Any(a => a.IsSimilar(unit)))
                        {
                            engineeringUnits.Add(unit);
                        }
                    }

                    Preferences.UpdateAndSaveEngineeringUnits(engineeringUnits);
                }
            }
        }
        #endregion
        #region Book-Keeping
        private void SaveUnit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsUnitValid(this.lstEngineeringUnits.SelectedValue as EngineeringUnit);
        }

        /// <summary>
        /// A unit is valid only when the reference scale High is strictly above Low, the
        /// engineering scale ends differ, and neither DisplayGain nor Gain is zero. For example, a
        /// reference of 0..10 with an engineering scale of 100..0 passes, because the engineering
        /// scale may run downward, but a reference of 5..5 fails.
        /// </summary>
        private bool IsUnitValid(EngineeringUnit unit)
        {
            if( unit == null 
                || !(unit.ReferenceUnitScale.High > unit.ReferenceUnitScale.Low)
                || unit.EngineeringUnitScale.High == unit.EngineeringUnitScale.Low
                || unit.DisplayGain == 0
                || unit.Gain == 0)
            {
                return false;
            }

            return true;
        }

        private void DisplayBadDataMessage(EngineeringUnit unit)
        {
            var result = MessageBox.Show(string.Format(LORRIRIA.Properties.Resources.UnableToSaveUnitMessageFormat, unit), LORRIRIA.Properties.Resources.UnableToSave);
        }

        private void AddUnit_Click(object sender, RoutedEventArgs e)
        {
            // A new unit starts with Volts as its reference and placeholder text. It is not saved
            // here; because Preferences does not contain it, leaving it triggers the save prompt.
            var newUnit = new EngineeringUnit(VelleNix.Units.Volts.Instance, false) { Description="*New Engineering Unit", Label="*EUs"};
            this.engineeringUnits.Add(newUnit);
            this.lstEngineeringUnits.SelectedValue = newUnit;
            // The list selection was just set to the new unit, so this rebuilds the destination
            // choices for it.
            RepopulateDestinationUnits();
        }

        private void DeleteUnit_Click(object sender, RoutedEventArgs e)
        {
            var result = MessageBox.Show(LORRIRIA.Properties.Resources.ConfirmDeleteSelectedUnitMessage, LORRIRIA.Properties.Resources.AreYouSure, 
                                            MessageBoxButton.YesNo);
            if(result == MessageBoxResult.Yes)
            {
                // A deletion is saved at once; the selection then moves to the last remaining
                // unit, or to null if the list is empty.
                this.engineeringUnits.Remove(this.lstEngineeringUnits.SelectedValue as EngineeringUnit);
                Preferences.UpdateAndSaveEngineeringUnits(this.engineeringUnits);
                this.lstEngineeringUnits.SelectedValue = engineeringUnits.LastOrDefault();
            }
        }

        /// <summary>
        /// This runs on the preview pass, before the list box changes its selection, so setting
        /// e.Handled keeps the current unit selected.
        /// </summary>
        private void lstEngineeringUnits_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Walks up from the clicked element to its ListBoxItem; clicks outside any item leave
            // selectedUnit null, and no prompt appears.
            ListBoxItem item = ((FrameworkElement)e.OriginalSource).GetParent<ListBoxItem>();
            EngineeringUnit selectedUnit = null;
            if (item != null)
            {
                selectedUnit = item.Content as EngineeringUnit;
            }

            EngineeringUnit coreUnit = this.lstEngineeringUnits.SelectedValue as EngineeringUnit;
            if (selectedUnit != null
                // Needed just in case.
                && coreUnit != null
                // Check whether we are switching active units
                && selectedUnit != coreUnit
                // Check whether the current unit is a unit in the preferences meaning we don't need to save it and just switch selection.
                && !Preferences.EngineeringUnits.Contains(coreUnit))
            {
                var result = MessageBox.Show(LORRIRIA.Properties.Resources.ConfirmSaveChangesUnitMessage, LORRIRIA.Properties.Resources.ConfirmSaveChangesTitle, MessageBoxButton.YesNoCancel);
                switch (result)
                {
                    // Yes saves the whole list and moves to the clicked unit only if the current
                    // unit passes IsUnitValid; otherwise it shows the error and the click is
                    // swallowed.
                    case MessageBoxResult.Yes:
                        if (IsUnitValid(coreUnit))
                        {
                            Preferences.UpdateAndSaveEngineeringUnits(engineeringUnits);

                            this.lstEngineeringUnits.SelectedValue = selectedUnit;
                        }
                        else
                        {
                            DisplayBadDataMessage(coreUnit);
                            e.Handled = true;
                        }
                        break;
                    case MessageBoxResult.No:
                        // No throws away edits by rebinding the list to a fresh DeepCopy of the
                        // saved preferences before selecting the clicked unit.
                        this.lstEngineeringUnits.ItemsSource = engineeringUnits = Preferences.EngineeringUnits.DeepCopy();
                        this.lstEngineeringUnits.SelectedValue = selectedUnit;
                        break;
                    case MessageBoxResult.Cancel:
                        e.Handled = true;
                        break;
                }
            }
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            Preferences.UpdateAndSaveEngineeringUnits(this.engineeringUnits);
            // Refreshes the item views so that edited text shows in the list after saving.
            this.lstEngineeringUnits.Items.Refresh();
        }

        /// <summary>
        /// Uses the same unsaved-changes test as the mouse handler. No closes without saving,
        /// Cancel keeps the window open, and Yes with an invalid unit shows the error and also
        /// keeps it open.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            var coreUnit = this.lstEngineeringUnits.SelectedValue as EngineeringUnit;
            if (coreUnit != null && !Preferences.EngineeringUnits.Contains(coreUnit))
            {
                var result = MessageBox.Show(LORRIRIA.Properties.Resources.ConfirmSaveChangesUnitMessage, LORRIRIA.Properties.Resources.ConfirmSaveChangesTitle, MessageBoxButton.YesNoCancel);
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        if (IsUnitValid(coreUnit))
                        {
                            Preferences.UpdateAndSaveEngineeringUnits(engineeringUnits);
                        }
                        else
                        {
                            DisplayBadDataMessage(coreUnit);
                            e.Cancel = true;
                            return;
                        }
                        break;
                    case MessageBoxResult.Cancel:
                        e.Cancel = true;
                        break;
                }
                
            }
        }

        private void comboReferenceUnit_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skips changes raised while the destination combo is still bound to a different
            // object than the selected unit, such as while the list selection is switching.
            if (this.comboDestUnit.DataContext != this.lstEngineeringUnits.SelectedValue)
            {
                return;
            }

            RepopulateDestinationUnits();
        }

        private void lstEngineeringUnits_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RepopulateDestinationUnits();
        }

        /// <summary>
        /// Fills the destination combo with the custom-entry resource string first, followed by the
        /// units returned by GetCompatibleUnits for the reference unit's type. Nothing happens
        /// until a reference unit is selected.
        /// </summary>
        private void RepopulateDestinationUnits()
        {
            Unit unit = this.comboReferenceUnit.SelectedItem as Unit;

            if (unit == null)
            {
                return;
            }
                        
            List<object> list = new List<object>();
            list.Add(LORRIRIA.Properties.Resources.CustomParentheses);
                      
            var customUnits = VelleNix.Units.EngineeringUnit.GetCompatibleUnits(unit.Type);
            list.AddRange(customUnits.Cast<object>());

            this.comboDestUnit.ItemsSource = list;

            // Replacing ItemsSource can drop the selection, so if the current unit still shows the
            // custom entry, index 0 (where that entry always sits) is selected again.
            if (this.comboDestUnit.DataContext != null)
            {
                if (this.comboDestUnit.DataContext == this.lstEngineeringUnits.SelectedValue
                    && this.comboDestUnit.SelectedItem != null 
                    && this.comboDestUnit.SelectedItem.Equals(LORRIRIA.Properties.Resources.CustomParentheses))
                {
                    this.comboDestUnit.SelectedIndex = 0;
                }
            }
        }
        #endregion

        #region DataBinding
        /// <summary>
        /// After either reference text box pushes its value, the group's rules run again without
        /// updating the sources, so the low/high comparison error shows on both boxes together.
        /// </summary>
        private void Input_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            this.txtRefUnitLow.BindingGroup.ValidateWithoutUpdate();
            this.txtRefUnitHigh.BindingGroup.ValidateWithoutUpdate();
        }

        /// <summary>
        /// This does the same for the engineering scale boxes, whose rule rejects equal low and
        /// high values.
        /// </summary>
        private void UnitScaleInput_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            this.txtEngUnitLow.BindingGroup.ValidateWithoutUpdate();
            this.txtEngUnitHigh.BindingGroup.ValidateWithoutUpdate();
        }
        #endregion
    }

    /// <summary>
    /// This class will switch which data template is used 
    /// based on the engineering unit features of the bound device.
    /// </summary>
    public class EngineeringUnitTemplateSelector : DataTemplateSelector
    {
        private DataTemplate _singleChannelTemplate;
        public DataTemplate SingleChannelTemplate
        {
            get { return _singleChannelTemplate; }
            set { _singleChannelTemplate = value; }
        }

        private DataTemplate _multiChannelTemplate;
        public DataTemplate MultiChannelTemplate
        {
            get { return _multiChannelTemplate; }
            set { _multiChannelTemplate = value; }
        }

        /// <summary>
        /// Returns an empty template for anything that is not a device and for devices without
        /// engineering units. Devices with per-channel units get MultiChannelTemplate; the others
        /// get SingleChannelTemplate.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            VelleNix.Device device = item as VelleNix.Device;
            if (device == null)
            {
                return new System.Windows.DataTemplate();
            }

            if (!device.Features.HasEngineeringUnits)
            {
                return new System.Windows.DataTemplate();
            }

            if (device.Features.HasChannelIndependentEngineeringUnits)
            {
                return MultiChannelTemplate;
            }
            else
            {
                return SingleChannelTemplate;
            }
        }
    }

    public class EngUnitModelValueComparisonValidationRule : ValidationRule
    {
        /// <summary>
        /// The value is the BindingGroup being validated. An empty group, or one without an
        /// EngineeringUnitModel item, passes. Otherwise the first model fails when its reference
        /// Low is at or above High, so 4..4 and 6..4 are both rejected.
        /// </summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            BindingGroup bindingGroup = value as BindingGroup;
            if(bindingGroup.Items.Count == 0)
            {
                return new ValidationResult(true, null);
            }
            var model = (from EngineeringUnitModel a
                         in bindingGroup.Items.OfType<EngineeringUnitModel>()
                         select a).FirstOrDefault();
            if(model == null)
            {
                return new ValidationResult(true, null);
            }
            if(model.Unit.ReferenceUnitScale.Low >= model.Unit.ReferenceUnitScale.High)
            {
                return new ValidationResult(false, LORRIRIA.Properties.ExceptionsRes.HighMustBeGreaterThanLow);
            }
            return new ValidationResult(true, null);
        }
    }

    public class EngUnitScaleComparisonValidationRule : ValidationRule
    {
        /// <summary>
        /// Checks the first EngineeringUnit in the group: its engineering scale fails only when Low
        /// equals High, so an inverted scale such as 100..0 passes.
        /// </summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            BindingGroup bindingGroup = value as BindingGroup;
            if(bindingGroup.Items.Count == 0)
            {
                return new ValidationResult(true, null);
            }
            var model = (from EngineeringUnit a
                         in bindingGroup.Items.OfType<EngineeringUnit>()
                         select a).FirstOrDefault();
            if(model.EngineeringUnitScale.Low == model.EngineeringUnitScale.High)
            {
                return new ValidationResult(false, LORRIRIA.Properties.Resources.ScaleHighLowCannotBeEqual);
            }
            return new ValidationResult(true, null);
        }
    }
}
