/*
 * Wraps a FixedValueLine for binding, offering as choices the distinct units of the report's
 * children plus the line's own unit. Value and Unit writes go straight to the line. Unit change
 * notifications from the line are relayed, and Dispose detaches that relay.
 */
using System;
using System.Linq;
using VelleNix.Units;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace LORRIRIA.Reports.Graph
{
    public sealed class FixedValueLineVM : ValueLineVM, IDisposable
    {
        private readonly ObservableCollection<Unit> _availableUnits = new ObservableCollection<Unit>();

        public FixedValueLineVM(FixedValueLine item)
            : base(item)
        {
            foreach (Unit unit in item.Report.Children.Select(a => a.Unit).Distinct())
            {
                _availableUnits.Add(unit);
            }

            // Adds the line's own unit if no child uses it, so the current selection is always in
            // the list.
            if (!_availableUnits.Contains(item.Unit))
            {
                _availableUnits.Add(item.Unit);
            }

            item.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
        }

        public ObservableCollection<Unit> AvailableUnits
        {
            get { return _availableUnits; }
        }

        public double Value
        {
            get { return (Item as FixedValueLine).Value; }
            set
            {
                (Item as FixedValueLine).Value = value;
                (Item as FixedValueLine).UpdateBaseValue();
                OnPropertyChanged("Value");
            }
        }

        public Unit Unit
        {
            get { return (Item as FixedValueLine).Unit; }
            set
            {
                FixedValueLine fvl = Item as FixedValueLine;

                // If the new unit is not one of the current base unit's conversions, the base unit
                // is replaced by the new unit itself before Unit is set.
                if (fvl.BaseUnit != null)
                {
                    if (!(fvl.BaseUnit.AllConversionsEU().Contains(value)))
                    {
                        fvl.BaseUnit = value;
                    }
                }
                // Notification for Unit comes back through item_PropertyChanged instead of from
                // this setter.
                fvl.Unit = value;
            }
        }

        private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Unit"))
            {
                OnPropertyChanged("Unit");
            }
        }

        public void Dispose()
        {
            // Removal matches by target and method, so a new delegate instance still detaches the
            // handler added in the constructor.
            this.Item.PropertyChanged -= new PropertyChangedEventHandler(item_PropertyChanged);
        }
    }
}
