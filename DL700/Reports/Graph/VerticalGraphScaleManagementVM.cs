/*
 * Builds the entries for the graph's vertical scale dialog, one for each axis whose plotter is
 * visible and which has at least one provider. Each entry holds the axis, its display unit, the
 * units the user may switch to, and the current visible Y range converted out of normalised
 * plotter coordinates. The first entry starts selected, and IsEnabled is fixed at construction.
 */
using Microsoft.Research.DynamicDataDisplay;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System;
using MTCommon;
using VelleNix;
using VelleNix.Units;
using VelleNix.Configuration;
using LORRIRIA.Reports.DSViewStates;

namespace LORRIRIA.Reports.Graph
{
    public sealed class VerticalGraphScaleManagementVM : NotifyPropertyChangedBase, ISelectedItem<VerticalScaleInfoVM>
    {
        private readonly MTGraph _graph;
        private readonly bool _isEnabled;
        private VerticalScaleInfoVM _selectedItem;

        private readonly ObservableCollection<VerticalScaleInfoVM> _items = new ObservableCollection<VerticalScaleInfoVM>();

        public VerticalGraphScaleManagementVM(MTGraph graph, bool enabled)
        {
            _graph = graph;
            _isEnabled = enabled;
            
            foreach (var axis in graph.Axes.Where(a => a.Plotter.Visibility == System.Windows.Visibility.Visible))
            {
                // Only the presence of a provider is checked; the provider itself is not used
                // further.
                var provider = axis.Providers.ListFirstOrDefault();
                if (provider == null)
                    continue;

                var baseUnit = axis.BaseUnit;
                var displayUnit = axis.DisplayUnit;

                IEnumerable<Unit> units;
                // For temperature axes, every temperature unit is offered only when no dataset
                // view on the axis has a device whose thermocouple type reports IsTemperature;
                // this also holds when there are no dataset views at all. Otherwise only the base
                // unit's EU conversions are offered.
                if (baseUnit.Type == UnitType.Temperature)
                {
                    if (axis.Providers.Select(a => a.View).OfType<DatasetViewState>().All(a => !a.Dataset.Device.ThermocoupleType.IsTemperature()))
                    {
                        units = Unit.GetUnitsByType(baseUnit.Type);
                    }
                    else
                    {
                        units = baseUnit.AllConversionsEU();
                    }
                }
                else
                {
                    units = baseUnit.AllConversionsEU();
                }

                DependentPlotter plotter = axis.Plotter;
                // Both ends of the range are converted with the normaliser keyed by the display
                // unit's base.
                double min = graph.Normaliser[displayUnit.Base].Denormalise(plotter.Visible.YMin);
                double max = graph.Normaliser[displayUnit.Base].Denormalise(plotter.Visible.YMax);

                VerticalScaleInfo scaleInfo = new VerticalScaleInfo(displayUnit, min, max);
                _items.Add(new VerticalScaleInfoVM(scaleInfo, axis, units));
            }

            // SelectedItem stays null when no axis qualified.
            SelectedItem = _items.FirstOrDefault();
        }
        
        /// <summary>
        /// Gets a flag indicating if this dialog is enabled and can be used
        /// </summary>
        public bool IsEnabled
        {
            get { return _isEnabled; }
        }

        /// <summary>
        /// Gets or sets the selected item in <see cref="Items"/>
        /// </summary>
        public VerticalScaleInfoVM SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (_selectedItem == value)
                    return;

                _selectedItem = value;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        /// <summary>
        /// Gets a <see cref="ObservableCollection{T}"/> of <see cref="VerticalScaleInfoVM"/> for all of the
        /// vertical scale info items to display
        /// </summary>
        public ObservableCollection<VerticalScaleInfoVM> Items
        {
            get { return _items; }
        }
    }
}
