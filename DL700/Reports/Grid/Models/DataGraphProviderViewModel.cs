/*
 * Keeps one line color and one line thickness for whichever graph providers have a selected view,
 * and pushes edits back to every selected provider. The constructor watches the report's Children
 * collection and registers observers on each child view's IsSelected and on its matching
 * provider's LineColor and LineThickness. Any of those changes runs UpdateAndNotify, which
 * refreshes both values through the two comparers. The setters write to the selected providers
 * with IsUpdating raised, so the change notifications they cause do not trigger a recalculation.
 * Dispose detaches the collection handler and every observer.
 */
using ObdaLio;
using ObdaLio.Helpers;
using LORRIRIA.Reports.Graph;
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Helper_Classes;
using MTCommon;
using System.Collections.Generic;

namespace LORRIRIA.Reports.Grid.Models
{
    public class DataGraphProviderViewModel : NotifyPropertyChangedBase
    {
        #region Fields
        private Graph.MTGraph _report;
        /// <summary>
        /// Raised only while a setter is writing to the selected providers, so that UpdateAndNotify
        /// ignores the notifications those writes produce.
        /// </summary>
        private bool IsUpdating;

        private Color _LineColor;
        private double? _LineThickness;

        private List<DataGraphProvider> _cachedProviders;
        /// <summary>
        /// Only views that had a matching provider when they were added get an entry here, whereas
        /// _viewObserver gets an entry for every view.
        /// </summary>
        private readonly Dictionary<DataGraphProvider, PropertyObserver<DataGraphProvider>> _observer;
        private readonly Dictionary<ViewStateBase, PropertyObserver<ViewStateBase>> _viewObserver;

        private LORRIRIA.Helper_Classes.Comparer<Color> _colorComparer;
        private LORRIRIA.Helper_Classes.Comparer<double> _doubleComparer;
        #endregion

        #region Constructor
        public DataGraphProviderViewModel(Graph.MTGraph report)
        {
            _report = report;
            _observer = new Dictionary<DataGraphProvider, PropertyObserver<DataGraphProvider>>();
            _viewObserver = new Dictionary<ViewStateBase, PropertyObserver<ViewStateBase>>();
            _colorComparer = new LORRIRIA.Helper_Classes.Comparer<Color>();
            _doubleComparer = new LORRIRIA.Helper_Classes.Comparer<double>();
            // The handler is attached before the existing children are registered, so later
            // additions and removals are tracked as well.
            _report.Children.CollectionChanged += _providers_CollectionChanged;
            AddProviders(_report.Children);
        }

        public void Dispose()
        {
            _report.Children.CollectionChanged -= _providers_CollectionChanged;
            // The keys are copied with ToList because RemoveProviders removes entries from
            // _viewObserver, and changing a dictionary while enumerating its Keys throws.
            RemoveProviders(_viewObserver.Keys.ToList());
        }
        #endregion

        #region Commands
        private ICommand _moarColors;
        public ICommand MoarColorsCommand
        {
            get
            {
                // The command is created on first access, and it can run only while at least one
                // provider is selected.
                return _moarColors = _moarColors ?? new RelayCommand(GetMoarColors, val => Selected.Count() > 0);
            }
        }
        private void GetMoarColors(object nullObj)
        {
            // The dialog opens on the current shared color, and assigning the result goes through
            // the LineColor setter, which applies it to the selection.
            var picker = new ColorPickerDialog(LineColor);
            picker.Owner = Application.Current.MainWindow;
            if(picker.ShowDialog() == true)
            {
                LineColor = picker.SelectedColor;
            }
        }
        #endregion

        #region Events
        private void AddProviders(IEnumerable<ViewStateBase> children)
        {
            foreach(var view in children)
            {
                // A view with no provider still gets its selection observed, so selecting it
                // refreshes the summary values.
                var provider = _report.Providers.FirstOrDefault(d => d.View == view);
                if(provider != null)
                {
                    // Dictionary.Add throws if this provider or view is already registered.
                    _observer.Add(provider, new PropertyObserver<DataGraphProvider>(provider)
                        .RegisterHandler(d => d.LineColor, nullObj => UpdateAndNotify())
                        .RegisterHandler(d => d.LineThickness, nullObj => UpdateAndNotify())
                        );
                }
                _viewObserver.Add(view, new PropertyObserver<ViewStateBase>(view)
                        .RegisterHandler(v => v.IsSelected, v => UpdateAndNotify()));
            }

            // The summary is recalculated once for the whole batch rather than once per view.
            UpdateAndNotify();
        }
        private void RemoveProviders(IEnumerable<ViewStateBase> children)
        {
            foreach(var view in children)
            {
                // The provider is looked up among the observed keys, not in _report.Providers, so
                // it is still found after the report has dropped it.
                var provider = _observer.Keys.FirstOrDefault(d => d.View == view);
                if(provider != null)
                {
                    _observer[provider].UnregisterHandler(p => p.LineThickness);
                    _observer[provider].UnregisterHandler(p => p.LineColor);
                    _observer.Remove(provider);
                }
                // The indexer throws KeyNotFoundException for a view that was never added.
                _viewObserver[view].UnregisterHandler(v => v.IsSelected);
                _viewObserver.Remove(view);
            }
            UpdateAndNotify();
        }
        private void _providers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if(e.NewItems != null)
            {
                AddProviders(e.NewItems.OfType<ViewStateBase>());
            }
            if(e.OldItems != null)
            {
                RemoveProviders(e.OldItems.OfType<ViewStateBase>());
            }
        }
        #endregion

        #region Properties
        public IEnumerable<DataGraphProvider> Selected
        {
            get
            {
                // The query is evaluated again on each enumeration, so it always reflects the
                // current selection.
                return _report.Providers.Where(a => a.View.IsSelected);
            }
        }
        #endregion

        #region Functions
        private void UpdateAndNotify()
        {
            // Notifications caused by the setters' own writes are skipped here.
            if(!IsUpdating)
            {
                if(_colorComparer.Recalculate(Selected.Select(a => a.LineColor)))
                {
                    // When the comparer has no value, the color is shown as Transparent, and the
                    // setter treats Transparent as a color it does not apply.
                    LineColor = _colorComparer.Value == null ? Colors.Transparent : _colorComparer.Value.Value;
                }
                if(_doubleComparer.Recalculate(Selected.Select(a=>a.LineThickness)))
                {
                    LineThickness = _doubleComparer.Value;
                }
            }
        }
        #endregion

        #region Rules
        public Color LineColor
        {
            set
            {
                // Returning early on an unchanged value stops redundant writes and notifications.
                if(value == _LineColor)
                {
                    return;
                }
                _LineColor = value;
                // Transparent is stored and announced, but it is never written to the providers.
                if(LineColor != Colors.Transparent)
                {
                    // try/finally clears the flag even if a provider's setter throws, so later
                    // updates are not suppressed.
                    IsUpdating = true;
                    try
                    {
                        foreach(var item in Selected)
                        {
                            item.LineColor = value;
                        }
                    }
                    finally
                    {
                        IsUpdating = false;
                    }
                }
                OnPropertyChanged(nameof(LineColor));
            }
            get
            {
                return _LineColor;
            }
        }
        public double? LineThickness
        {
            set
            {
                if(Nullable.Equals(value, _LineThickness))
                {
                    return;
                }
                _LineThickness = value;
                // A null thickness is stored and announced without changing any provider.
                if(LineThickness != null)
                {
                    IsUpdating = true;
                    try
                    {
                        foreach(var item in Selected)
                        {
                            item.LineThickness = value.Value;
                        }
                    }
                    finally
                    {
                        IsUpdating = false;
                    }
                }
                OnPropertyChanged(nameof(LineThickness));
            }
            get
            {
                return _LineThickness;
            }
        }
        #endregion

    }
}
