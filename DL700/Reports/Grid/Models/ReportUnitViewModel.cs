/*
 * Keeps a shared unit choice for the selected views of a report grid: it lists the units those
 * views can be shown in, exposes one command per unit, and reports the unit they currently share.
 * The view model watches each view's Unit and IsSelected through property observers, and it
 * follows adds and removes on the report collection. Every such change leads to RecalculateUnits.
 * Setting Unit pushes the choice down to the selected views. The _isUpdating and _isChangingUnit
 * flags stop that push from looping back through recalculation.
 */
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Microsoft.Research.DynamicDataDisplay.Navigation;
using VelleNix.Units;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports.DSViewStates;
using ObdaLio.Helpers;
using MTCommon;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using Microsoft.Research.DynamicDataDisplay;
using VelleNix;
using VelleNix.Configuration;

namespace LORRIRIA.Reports.Grid.Models
{
    public class ReportUnitViewModel : NotifyPropertyChangedBase, System.Windows.IWeakEventListener
    {
        #region Fields

        private DataViewChildrenCollection _report;
        private bool _unitValid;
        /// <summary>
        /// Re-entrancy guard for the Unit setter: while it pushes a unit to the views, any nested
        /// assignment made by the recalculation those views trigger is dropped.
        /// </summary>
        private bool _isChangingUnit;
        private Unit _Unit;
        private static readonly string UnitAssemblyName = typeof(Unit).Assembly.GetName().Name;
        private Collection<Unit> _rPotentialUnits;
        private bool _isUpdating;
        /// <summary>
        /// One observer per watched view, so that the observer's handlers can be unregistered when
        /// the view leaves the report.
        /// </summary>
        private readonly Dictionary<ViewStateBase, PropertyObserver<ViewStateBase>> _observer;
        private ObjectCollection _PotentialUnitCommands;

        #endregion //fields

        #region Properties

        public bool UnitValid
        {
            get { return _unitValid; }
            set
            {
                if (_unitValid != value)
                {
                    _unitValid = value;
                    OnPropertyChanged("UnitValid");
                }
            }
        }

        public Unit Unit
        {
            get { return _Unit; }
            set {
                // Stops when the value is unchanged or while this setter is already running
                // further up the stack.
                if (value == _Unit || _isChangingUnit) return;
                _isChangingUnit = true;
                _Unit = value;
                if (Unit != null)
                {
                    // A unit chosen by RecalculateUnits arrives while _isUpdating is true, so it
                    // updates only this property and is not written back to the views.
                    if (!_isUpdating)
                    {
                        foreach (var v in _report.SelectedItems)
                        {
                            v.Unit = value;
                        }
                    }
                }
                OnPropertyChanged("Unit");
                _isChangingUnit = false;
                RecalculateUnits();
            }
        }

        public ReadOnlyCollection<Unit> PotentialUnits
        {
            get
            {
                // Builds a new read-only wrapper on every get, so bindings see the current
                // contents of _rPotentialUnits.
                var roc = new ReadOnlyCollection<Unit>(_rPotentialUnits);
                return roc;
            }
        }

        public ObjectCollection PotentialUnitCommands
        {
            get
            {
                return _PotentialUnitCommands;
            }
            set
            {
                if (value == _PotentialUnitCommands) return;
                _PotentialUnitCommands = value;
                OnPropertyChanged("PotentialUnitCommands");
            }
        }

        public Collection<Unit> rPotentialUnits
        {
            get
            {
                return _rPotentialUnits;
            }
            set
            {
                if (value == _rPotentialUnits) return;
                _rPotentialUnits = value;
                // Raises PotentialUnits, not rPotentialUnits, because bindings read the list
                // through the read-only wrapper.
                OnPropertyChanged("PotentialUnits");
            }
        }

        #endregion //properties

        #region Public Methods

        public ReportUnitViewModel(DataViewChildrenCollection report)
        {
            _report = report;
            _observer = new Dictionary<ViewStateBase, PropertyObserver<ViewStateBase>>();
            _rPotentialUnits = new Collection<Unit>();
            _PotentialUnitCommands = new ObjectCollection();
            // Subscribes before the first scan, so views added to the report later are observed as
            // well.
            _report.CollectionChanged += _providers_CollectionChanged;
            AddProviders(_report);
        }

        private void AddProviders(IEnumerable<ViewStateBase> children)
        {
            foreach (var view in children)
            {
                var observer = new PropertyObserver<ViewStateBase>(view)
                    .RegisterHandler(x => x.Unit, views => ViewUnitChanged(views))
                    .RegisterHandler(v => v.IsSelected,
                    views => ViewUnitChanged(views))
                    ;
                // Dictionary.Add throws if a view is already observed, so each view must come
                // through here only once until RemoveProviders drops it.
                _observer.Add(view, observer);

            }
            RecalculateUnits();
        }

        private void ViewUnitChanged(ViewStateBase view)
        {
            // Changes raised while the unit is being pushed to views are ignored; the
            // recalculation in progress covers them.
            if (_isUpdating) return;

            var result = RecalculateUnits();
        }

        private void RemoveProviders(IEnumerable<ViewStateBase> children)
        {
            foreach (var view in children)
            {
                _observer[view].UnregisterHandler(x => x.Unit);
                _observer[view].UnregisterHandler(v => v.IsSelected);
                _observer.Remove(view);
            }
            RecalculateUnits();
        }

        private void _providers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    AddProviders(e.NewItems.OfType<ViewStateBase>());
                    break;
                case NotifyCollectionChangedAction.Remove:
                    RemoveProviders(e.OldItems.OfType<ViewStateBase>());
                    break;
                // Reset, Replace and Move are not tracked item by item. All observers are dropped
                // and the whole report is observed again.
                default:
                    if (Debugger.IsAttached)
                    {
                        Debugger.Break();
                    }
                    RemoveProviders(_observer.Keys.ToList());
                    AddProviders(_report);
                    break;
            }
        }

        #endregion //public methods

        #region Private Helpers

        private IEnumerable<ViewStateBase> SelectedItems
        {
            get
            {
                return _report.Where(a => a.IsSelected);
            }
        }

        /// <summary>
        /// Returns true on every path. Re-entrant calls return at once, so the assignments to Unit
        /// and to the other properties below cannot start a second pass.
        /// </summary>
        private bool RecalculateUnits()
        {
            if (_isUpdating) return true;
            try
            {
                _isUpdating = true;
                var r_units = new List<Unit>();
                var selectedItems = SelectedItems; //cache it because we foreach three times
                var eus = new List<EngineeringUnit>();
                // Engineering units are offered only when some dataset in the report has them
                // enabled on its channel and every selected view shares one base unit type. Units
                // that Preferences already holds in similar form, with the same reference unit,
                // are skipped, and duplicates are skipped by Equals.
                var cals = _report.OfType<DatasetViewState>().Where(a => a.Dataset.Device.IsEngineeringUnitEnabled(a.ChannelIndex));
                if (cals.Any() && selectedItems.Select(a => a.ViewBaseUnit.Type).GroupBy(a => a).Count() == 1)
                {
                    foreach (var unit in cals.Select(a => a.Channel.EngineeringUnit).Where(a => !Preferences.EngineeringUnits.Any(cu => cu.ReferenceUnit == a.ReferenceUnit && cu.IsSimilar(a))))
                    {
                        if (!eus.Any(a => a.Equals(unit)))
                        {
                            eus.Add(unit);
                        }
                    }                    
                }
                if (selectedItems.Count() > 0)
                {
                    // When no selected view is converted, the first view's conversions plus each
                    // engineering unit form the list. Engineering units whose reference is not a
                    // rate also get their rate variants.
                    if (selectedItems.All(a => a.ViewBaseUnit.Base == UnitBase.BaseUnit))
                    {
                        //no conversions selected
                        var vd = selectedItems.First();
                        r_units.AddRange(vd.ViewBaseUnit.AllConversionsWithRateUnits());
                        foreach (var eu in eus)
                        {
                            r_units.Add(eu);
                            if (!(eu.ReferenceUnit is RateUnit))
                            {
                                r_units.AddRange(RateUnit.GetRateUnits(eu));
                            }
                        }
                    }
                    else
                    {
                        //set earliest conversions
                        foreach (var unit in selectedItems.SelectMany(a => a.ViewBaseUnit.AllConversionsEU()))
                        {
                            if (!r_units.Contains(unit))
                            {
                                r_units.Add(unit);
                            }
                        }
                        //return common ones
                        foreach (var type in selectedItems.Select(a => a.ViewBaseUnit.AllConversionsEU()))
                        {
                            // Keeps only the units that every selected view offers. For example,
                            // {A,B,C} and {B,C,D} give the union {A,B,C,D}, and intersecting with
                            // each view's set leaves {B,C}. Intersect also removes duplicates.
                            r_units = r_units.Intersect(type).ToList();
                        }
                        r_units.AddRange(eus);
                    }
                }
                // This case also covers an empty selection: no units, no commands, UnitValid false
                // and Unit null.
                if (r_units.Count == 0)
                {
                    rPotentialUnits = new Collection<Unit>(r_units);
                    PotentialUnitCommands.Clear();
                    UnitValid = false;
                    Unit = null;
                    Console.WriteLine("Unit Failure");
                    return true;
                }
                else if (selectedItems.OfType<DatasetViewState>().Any(a => a.ViewBaseUnit.Type == UnitType.Temperature && !a.Dataset.Device.ThermocoupleType.IsTemperature()))
                {
                    r_units = r_units.Where(a => a.Type != UnitType.Rate).ToList();
                }

                rPotentialUnits = new Collection<Unit>(r_units);

                PotentialUnitCommands.Clear();
                foreach (var unit in rPotentialUnits)
                {
                    // The copy gives each lambda its own variable, so each command sets the unit
                    // it was built for.
                    var insideUnit = unit;
                    var vm = new CommandViewModel(new RelayCommand(a => Unit = insideUnit), unit.Description);
                    PotentialUnitCommands.Add(vm);
                }
                UnitValid = true;
                var comp = new TypeComparer<Unit>();

                // Unit becomes the value that TypeComparer derives from the units of the selected
                // views.
                comp.Recalculate(SelectedItems.Select(a => a.Unit));

                Unit = comp.Value;
                Console.WriteLine("Unit Recalc: " + Unit);
                return true;
            }
            finally
            {
                _isUpdating = false;
            }
        }

        #endregion // private helpers

        #region IWeakEventListener Members

        /// <summary>
        /// Recalculating rebuilds the commands from each unit's current Description, then bindings
        /// to the list are told to refresh.
        /// </summary>
        public void RefreshLocalization()
        {
            var result = RecalculateUnits();
            OnPropertyChanged("PotentialUnits");
        }

        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            // Any weak event leads to a recalculation, and returning true marks the event as
            // handled.
            var result = RecalculateUnits();
            return true;
        }

        #endregion
    }
}
