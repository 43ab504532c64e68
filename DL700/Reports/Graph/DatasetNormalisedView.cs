/*
 * Exposes a view state's values as a read-only IList<double> whose items are computed on read
 * through the current GainOffset, not stored. The constructor subscribes to the view's
 * ViewPointsChanged event and registers with the GraphDatasetNormaliser, and Dispose undoes both.
 * When points change, the normaliser may be asked to recompute the range, and listeners then get a
 * Reset notification. Every mutating or searching member throws NotSupportedException, so
 * consumers can only read Count, the indexer and the enumerator.
 */
using VelleNix.Units;
using MTCommon;
using LORRIRIA.Reports.DSViewStates;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// An IList{double} representing a set of data that has been normalised (Gain and offset has been applied) and 
    ///   changes to the data are reflected in the DatasetView
    /// </summary>
    public class DatasetNormalisedView : IList<double>, INotifyCollectionChanged, IDisposable
    {
        #region Member Variables
        /// <summary>
        /// Registered with in the constructor and deregistered in Dispose; range changes are
        /// reported to it.
        /// </summary>
        private GraphDatasetNormaliser _normaliser;
        /// <summary>
        /// Read by the indexer and the range check in UnitView_ViewPointsChanged; only the
        /// GainOffset setter changes it.
        /// </summary>
        private GraphDatasetNormaliser.GainOffset _gainOffset;

        /// <summary>
        /// Only UpdateGainOffset reads or writes this field.
        /// </summary>
        private Unit _normalisedUnit;
        #endregion

        #region Constructors
        public DatasetNormalisedView(ViewStateBase unitView, GraphDatasetNormaliser normaliser)
        {
            UnitView = unitView;
            _normaliser = normaliser;
            // Dispose removes this handler, so each instance must be disposed once it is no longer
            // plotted.
            UnitView.ViewPointsChanged += UnitView_ViewPointsChanged;

            //  Registers this DatasetNormalisedView with the GraphDatasetNormaliser, which
            //  automatically returns a GainOffset. 
            _normaliser.GetGainOffset(this);
        }
        #endregion

        #region Properties

        /// <summary>
        /// The view state that this DatasetView represents
        /// </summary>
        public ViewStateBase UnitView { get; private set; }

        /// <summary>
        /// The GainOffset that converts normalised values back to plotting values
        /// </summary>
        public GraphDatasetNormaliser.GainOffset GainOffset
        {
            get { return _gainOffset; }
            set
            {
                _gainOffset = value;
            }
        }
        /// <summary>
        ///   Update the gain offset if the unit type of this graph changes after the normalise method is called
        /// </summary>
        public void UpdateGainOffset()
        {
            // Cleared first so that, after GetGainOffset, a still-null value shows the call did
            // not set it, and the view's current unit is recorded instead.
            _normalisedUnit = null;
            _normaliser.GetGainOffset(this);
            if (_normalisedUnit == null)
            {
                _normalisedUnit = UnitView.Unit;
            }
            else
            {
                Console.WriteLine("NORMALISEDUNIT IS NOT NULL!   NORMALISEDUNIT = " + _normalisedUnit + "     dsunit = " + UnitView.Unit);
            }
        }


        #endregion


        private void UnitView_ViewPointsChanged(object sender, ViewPointsChangedEventArgs e)
        {
            // The view's minimum and maximum are passed through the current gain and offset, where
            // plotted data is expected to lie near 0 to 1. If the mapping took 0 to 100 onto 0 to
            // 1, a new maximum of 160 gives 1.6, which exceeds 1.5 and triggers GraphRangeChanged,
            // while 140 gives 1.4 and only refreshes.
            if (e.PointsAdded)
            {
                // New points added...
                if (_gainOffset.Normalise(UnitView.Range.Minimum) < -0.5 ||
                    _gainOffset.Normalise(UnitView.Range.Maximum) > 1.5)
                {
                    // This data outside of current range
                    _normaliser.GraphRangeChanged(this);
                }

                // Reset is raised whether or not the range changed, because changes to single
                // items are not tracked.
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
            else
            {
                // Points have been lost so have to reset the graph
                _normaliser.GraphRangeChanged(this);

                // When points are lost the range is recomputed unconditionally, since the old
                // extremes may be gone.
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        #region INotifyCollectionChanged Members

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // The null check stops a notification from throwing when no listener is attached.
            if (CollectionChanged != null)
                CollectionChanged(this, e);
        }

        #endregion

        public void Dispose()
        {
            UnitView.ViewPointsChanged -= UnitView_ViewPointsChanged;
            // Deregistering stops the normaliser from counting this view.
            _normaliser.DeRegisterDataGraph(this);
        }

        #region IList<double> Members

        public int IndexOf(double item)
        {
            throw new NotSupportedException();
        }

        public void Insert(int index, double item)
        {
            throw new NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        public double this[int index]
        {
            get
            {
                // Each read converts the raw value again with no caching, so reads always reflect
                // the latest gain and offset.
                return _gainOffset.Normalise(UnitView.Values[index].Value);
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        #endregion

        #region ICollection<double> Members

        public void Add(double item)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        public bool Contains(double item)
        {
            throw new NotSupportedException();
        }

        public void CopyTo(double[] array, int arrayIndex)
        {
            throw new NotSupportedException();
        }

        public int Count
        {
            // Follows the view's Values directly, so it changes as points arrive.
            get { return UnitView.Values.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public bool Remove(double item)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IEnumerable<double> Members

        public IEnumerator<double> GetEnumerator()
        {
            // Count is re-read on each step, so values added to the view during enumeration are
            // also yielded.
            for (int i = 0; i < this.Count; i++)
            {
                yield return this[i];
            }
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

    }
}
