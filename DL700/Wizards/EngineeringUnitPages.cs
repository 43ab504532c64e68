using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ActiproSoftware.Windows.Controls.Wizard;
using VelleNix.Units;
using LORRIRIA.Properties;

namespace LORRIRIA.Wizards
{
    /// <summary>
    /// A page of the <see cref="EngineeringUnitsWizard"/> that edits the unit being built (the wizard's current <see cref="EngineeringUnitModel"/>).
    /// </summary>
    public abstract class EngineeringUnitPageBase : WizardPage
    {
        /// <summary>
        /// One panel is reused. It is cleared and refilled each time the page is selected.
        /// </summary>
        private readonly StackPanel fields = new StackPanel { Margin = new Thickness(4) };

        protected EngineeringUnitPageBase()
        {
            Content = fields;
        }

        protected EngineeringUnitModel CurrentModel
        {
            get
            {
                var units = Wizard?.Tag as UnitsWizard;
                // With a UnitsWizard in the tag, this is the model at CurrentIndex. Otherwise it
                // is the tag as a single model, or null.
                return units != null ? units.MultipleUnits[units.CurrentIndex] : Wizard?.Tag as EngineeringUnitModel;
            }
        }

        /// <summary>Lays out the page's fields for the current unit; each field is bound to a path of the <see cref="EngineeringUnitModel"/>.</summary>
        protected abstract void AddFields();

        protected void AddField(string label, string path)
        {
            fields.Children.Add(new TextBlock { Text = label, Margin = new Thickness(0, 6, 0, 2) });
            var box = new TextBox();
            // The source updates on every keystroke. An exception thrown by a setter appears as a
            // validation error on the box.
            box.SetBinding(TextBox.TextProperty, new Binding(path) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, ValidatesOnExceptions = true });
            fields.Children.Add(box);
        }

        /// <summary>Next goes <paramref name="skip"/> pages further than the page after this one.</summary>
        protected void SkipPages(int skip)
        {
            // Zero clears NextPage, so the wizard's default next page applies. For the page at
            // item 3, a skip of 1 goes to item 5.
            NextPage = skip == 0 ? null : Wizard.Items[Wizard.Items.IndexOf(this) + 1 + skip];
        }

        protected override void OnSelecting(WizardSelectedPageChangeEventArgs e)
        {
            base.OnSelecting(e);
            // The order matters: fields are cleared, the DataContext is set, and then the bindings
            // are added against it. Because this runs on every selection, the fields follow
            // CurrentIndex changes.
            fields.Children.Clear();
            DataContext = CurrentModel;
            AddFields();
        }
    }

    /// <summary>Description and label of the unit; a pulse unit goes on to its pulse count, the others to the input method.</summary>
    public class EngineeringUnitDescLabelPage : EngineeringUnitPageBase
    {
        public EngineeringUnitDescLabelPage()
        {
            Caption = WizardRes.DefineUnit;
        }

        protected override void AddFields()
        {
            AddField(UnitResources.EngineeringUnitDescriptionHeader, "Unit.Description");
            AddField(UnitResources.Label, "Unit.Label");
            // A pulse unit goes to the page right after this one (the pulse count page). Every
            // other unit skips that page.
            SkipPages(CurrentModel.Unit.ReferenceUnit.Type == UnitType.Pulse ? 0 : 1);
        }
    }

    /// <summary>How many counted pulses make how many units (both scales start at 0); goes on to the confirmation.</summary>
    public class EngineeringUnitDescLabelPulsePage : EngineeringUnitPageBase
    {
        public EngineeringUnitDescLabelPulsePage()
        {
            Caption = WizardRes.DefineUnitScale;
        }

        protected override void AddFields()
        {
            AddField(UnitResources.ReferenceUnitHighLimit, "Unit.ReferenceUnitScale.High");
            AddField(UnitResources.EngineeringUnitHighLimit, "Unit.EngineeringUnitScale.High");
            // Both scales' low points were already set to 0 when the rate option was taken, so
            // only the high points are asked for here.
            SkipPages(2);
        }
    }

    /// <summary>The unit's scale, as two reference points (high/low) or as gain and offset, as chosen on the input method page.</summary>
    public class EngineeringUnitCreationPage : EngineeringUnitPageBase
    {
        public EngineeringUnitCreationPage()
        {
            Caption = WizardRes.DefineUnitScale;
        }

        protected override void AddFields()
        {
            // IsGainOffset is read when the page is selected, so the input method must be chosen
            // before this page.
            if (CurrentModel.IsGainOffset)
            {
                AddField(LORRIRIA.Properties.Resources.GainColon, "Unit.Gain");
                AddField(LORRIRIA.Properties.Resources.OffsetColon, "Unit.Offset");
            }
            else
            {
                AddField(UnitResources.ReferenceUnitLowLimit, "Unit.ReferenceUnitScale.Low");
                AddField(UnitResources.EngineeringUnitLowLimit, "Unit.EngineeringUnitScale.Low");
                AddField(UnitResources.ReferenceUnitHighLimit, "Unit.ReferenceUnitScale.High");
                AddField(UnitResources.EngineeringUnitHighLimit, "Unit.EngineeringUnitScale.High");
            }
        }
    }
}
