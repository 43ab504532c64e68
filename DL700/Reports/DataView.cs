/*
 * Keeps a collection of view-state children and passes their events on to subclasses. Assigning
 * Children unhooks the previous collection and its items, then hooks the new one. Any items the
 * new collection already holds are replayed as a single Add, so they get the same handlers and
 * ViewStateAdded call as later additions. Item PropertyChanged events go to OnViewPropertyChanged,
 * and collection-level property changes go to OnChildrenPropertyChanged. When a DatasetViewState
 * is removed, every math-channel child that references its dataset and channel drops it. Dispose
 * clears Children to undo all of this wiring.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using MTCommon;
using LORRIRIA.Reports.DSViewStates;
namespace LORRIRIA.Reports
{
    /// <summary>
    /// Base class for containers of child components.
    /// </summary>
    public abstract class ObservableChildrenBase : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Null until a subclass assigns Children; all event wiring follows this reference.
        /// </summary>
        private DataViewChildrenCollection _children;
        /// <summary>
        /// Receives PropertyChanged events raised by the Children collection object itself, not by
        /// its items.
        /// </summary>
        protected abstract void OnChildrenPropertyChanged(object sender, PropertyChangedEventArgs e);
        /// <summary>
        /// A collection of SeriesViewState objects
        /// </summary>
        public DataViewChildrenCollection Children
        {
            get { return _children; }
            protected set
            {
                // Assigning the same instance returns early, so handlers are never attached twice
                // and no change notification is raised.
                if (_children == value)
                    return;
                if (_children != null)
                {
                    _children.CollectionChanged -= Children_CollectionChanged;
                    ((INotifyPropertyChanged)_children).PropertyChanged -= Children_pPropertyChanged;
                    // Detaches the per-item handler from each old child so it stops reporting to
                    // this object.
                    foreach (var item in _children.OfType<ViewStateBase>())
                        item.PropertyChanged -= View_PropertyChanged;
                }
                _children = value;
                if (_children != null)
                {
                    _children.CollectionChanged += Children_CollectionChanged;
                    ((INotifyPropertyChanged)_children).PropertyChanged += Children_pPropertyChanged;
                    // Existing items are replayed as one Add; e.g. assigning a collection holding
                    // three views hooks all three and calls ViewStateAdded once with that list of
                    // three.
                    if (_children.Count > 0)
                        Children_CollectionChanged(_children, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, _children.ToList()));
                }
                OnPropertyChanged("Children");
            }
        }

        /// <summary>Unhooks the children.</summary>
        public virtual void Dispose()
        {
            Children = null;
        }
        private void Children_pPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnChildrenPropertyChanged(sender, e);
        }

        #region Children property change handling
        /// <summary>
        /// Handles changes to the Children collection
        /// </summary>
        /// <remarks>
        /// This handler lets us monitor when SeriesViews are added 
        /// or removed so that MathChannels don't generate 
        /// errors or default colors
        /// </remarks>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // NewItems is handled before OldItems, so on a Replace the added hook runs before the
            // removed one.
            if (e.NewItems != null)
            {
                // Every added item must be a ViewStateBase; Cast throws InvalidCastException
                // otherwise.
                var added = e.NewItems.Cast<ViewStateBase>().ToList();
                foreach (var item in added)
                    item.PropertyChanged += View_PropertyChanged;
                if (added.Count > 0)
                    OnViewStateAdded(added);
            }
            if (e.OldItems != null)
            {
                var removed = e.OldItems.Cast<ViewStateBase>().ToList();
                foreach (var item in removed)
                    item.PropertyChanged -= View_PropertyChanged;
                if (removed.Count > 0)
                    OnViewStateRemoved(removed);
            }
        }

        #region View added/Removed handling
        /// <summary>
        /// Handles default colors being set for the added dataset
        /// </summary>
        /// <param name="addedViews"></param>
        private void OnViewStateAdded(IList<ViewStateBase> addedViews)
        {
            ViewStateAdded(addedViews);
        }
        /// <summary>
        /// Handles invalidating of math channels not using the removed datset
        /// </summary>
        /// <param name="removedViews"></param>
        private void OnViewStateRemoved(IList<ViewStateBase> removedViews)
        {
            // The subclass hook runs first, before math channels are stripped of the removed
            // datasets.
            this.ViewStateRemoved(removedViews);

            foreach (DatasetViewState view in removedViews.OfType<DatasetViewState>())
            {
                // Each removed DatasetViewState is checked against every ViewStateMathChannel in
                // Children, matching on dataset and channel index together.
                foreach (var math in Children.OfType<ViewStateMathChannel>())
                {
                    if (math.HasDataset(view.Dataset, view.ChannelIndex))
                        math.RemoveDataset(view.Dataset, view.ChannelIndex);
                }
            }
        }
        protected virtual void ViewStateAdded(IList<ViewStateBase> addedViews) { }
        protected virtual void ViewStateRemoved(IList<ViewStateBase> removedViews) { }
        #endregion
        void View_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The cast holds because this handler is attached only to ViewStateBase items.
            ViewStateBase viewState = (ViewStateBase)sender;
            OnViewPropertyChanged(viewState, e);
        }
        protected virtual void OnViewPropertyChanged(ViewStateBase view, PropertyChangedEventArgs args)
        {

        }
        #endregion
        #region IUndoableObject Members

        /// <summary>
        /// Gets the state object. Not used for this class.
        /// </summary>
        public object GetUndoRoot()
        {
            // Returns this instance itself as the undo root.
            return this;
        }
        #endregion
    }
}
