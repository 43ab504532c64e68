/*
 * Maps each dataset view's values into a shared 0-to-1 scale, with one gain and offset per base
 * unit so views whose units share a base are scaled together. _cachedUnits records which unit each
 * registered view was last seen with, and gainOffsetDict holds the coefficients for every base
 * unit still in use. Registration, range changes and deregistration all go through
 * UpdateGainOffset. It rebuilds the coefficients from the combined range and finest resolution of
 * the matching views, then raises Changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MTCommon;
using VelleNix.Units;
using VelleNix;

namespace LORRIRIA.Reports.Graph
{
    public partial class GraphDatasetNormaliser
    {
        /// <summary>
        /// Key is the view, value is the unit it had when last registered. Comparing this against
        /// the view's current unit reveals a unit change.
        /// </summary>
        private Dictionary<DatasetNormalisedView, Unit> _cachedUnits = new Dictionary<DatasetNormalisedView, Unit>();
        private Dictionary<UnitBase, GainOffset> gainOffsetDict = new Dictionary<UnitBase, GainOffset>();
        public event EventHandler<GraphRangeChangedEventArgs> Changed;
        private MTGraph _parent;


        public partial class GainOffset
        {
            public GainOffset(double gain, double offset)
            {
                _Gain = gain;
                _Offset = offset;
            }

            public double Offset
            {
                get { return _Offset; }
                private set { _Offset = value; }
            }
            public double Gain
            {
                get { return _Gain; }
                private set { _Gain = value; }
            }
            public double Resolution
            {
                get;
                private set;
            }
            /// <summary>
            /// Example: Minimum 10, ValRange 40 gives Gain 0.025 and Offset -10, so Normalise(30) =
            /// (30 - 10) * 0.025 = 0.5.
            /// </summary>
            public void CalculateNormalisationCoeffs(Range range, double minResolution)
            {
                //Offset ensures that the bottom of the range is at zero
                this.Resolution = minResolution;

                // A zero-width range would divide by zero. Instead the gain stays 1 and values are
                // only shifted so the minimum lands at 0.
                if(range.ValRange == 0)
                {
                    this.Gain = GAINMAX;
                    Offset = 0 - range.Minimum;
                }
                else
                {
                    Gain = 1 / range.ValRange * GAINMAX;
                    Offset = 0 - (range.Minimum * GAINMAX);
                }
            }

            double _Offset = 0;
            double _Gain = 0;
            const double GAINMAX = 1;

            /// <summary>
            /// Denormalise the input value to return the Y-value.
            /// </summary>
            public double Denormalise(double inVal)
            {
                // Inverse of Normalise: with the example coefficients, 0.5 / 0.025 - (-10) = 30.
                return (inVal / Gain) - Offset;
            }

            /// <summary>
            /// Normalise the input value with the pre-calculated gain and offset
            /// </summary>
            public double Normalise(double inVal)
            {
                return (inVal + _Offset) * _Gain;
            }
        }

        /// <summary>
        /// Create a normaliser instance
        /// </summary>
        public GraphDatasetNormaliser(MTGraph parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// Return the gain offset for a specified base unit
        /// </summary>
        public GainOffset this[UnitBase unitKey]
        {
            // Dictionary indexer, so a base unit that was never registered, or was already
            // removed, throws KeyNotFoundException.
            get { return gainOffsetDict[unitKey]; }
        }

        /// <summary>
        /// Return true if this data provider set contains the specified unit
        /// </summary>
        public bool ContainsUnit(Unit key)
        {
            return gainOffsetDict.ContainsKey(key.Base);
        }

        /// <summary>
        /// Return true if this data provider set contains the specified unit
        /// </summary>
        public bool TryGetUnit(Unit key, out GainOffset gainOffset)
        {
            return gainOffsetDict.TryGetValue(key.Base, out gainOffset);
        }

        /// <summary>
        /// Registers a view or refreshes it after its unit changed, and hands the view the shared
        /// coefficients for its current base unit.
        /// </summary>
        public void GetGainOffset(DatasetNormalisedView provider)
        {
            if (!gainOffsetDict.ContainsKey(provider.UnitView.Unit.Base))
            {
                gainOffsetDict.Add(provider.UnitView.Unit.Base, new GainOffset(1, 0));
            }

            if (!_cachedUnits.ContainsKey(provider))
            {
                _cachedUnits.Add(provider, provider.UnitView.Unit);
            }

            // Passing the provider makes UpdateGainOffset assign the recalculated coefficients to
            // this view.
            UpdateGainOffset(provider.UnitView.Unit, provider);

            // Always true after the add above. On first registration the cached and current units
            // are the same, so the else branch recalculates that unit a second time.
            if (_cachedUnits.ContainsKey(provider))
            {
                Unit oldUnit = _cachedUnits[provider];
                _cachedUnits[provider] = provider.UnitView.Unit;

                // The old base is dropped only when no cached unit still shares it. Otherwise the
                // remaining views get coefficients recomputed from their own ranges.
                if (!_cachedUnits.Any(a => a.Value.Base == oldUnit.Base))
                {
                    gainOffsetDict.Remove(oldUnit.Base);
                }
                else
                {
                    UpdateGainOffset(oldUnit, null);
                }
            }
            
        }

        private void OnChanged(Unit unit)
        {
            if (Changed != null)
            {
                Changed(this, new GraphRangeChangedEventArgs(unit));
            }
        }

        /// <summary>
        /// A view that was never registered leaves unit null, and nothing else happens.
        /// </summary>
        public void DeRegisterDataGraph(DatasetNormalisedView provider)
        {
            Unit unit;
            _cachedUnits.TryGetValue(provider, out unit);
            _cachedUnits.Remove(provider);

            if (unit != null && !_cachedUnits.Any(a => a.Value.Base == unit.Base))
            {
                gainOffsetDict.Remove(unit.Base);
            }
            else if (unit != null)
            {
                UpdateGainOffset(unit, null);
            }
        }

        /// <summary>
        /// Does nothing unless the base unit has an entry and at least one registered view
        /// currently uses it. That check also keeps the Min and Max calls below from running on an
        /// empty sequence.
        /// </summary>
        private void UpdateGainOffset(Unit unit, DatasetNormalisedView provider)
        {
            Console.WriteLine("Update GainOffset: " + unit);
            GainOffset gainOffset;
            gainOffsetDict.TryGetValue(unit.Base, out gainOffset);
            if (gainOffset != null)
            {
                if (_cachedUnits.Keys.Any(a => a.UnitView.Unit.Base == unit.Base))
                {
                    gainOffsetDict[unit.Base].CalculateNormalisationCoeffs(GetChildRanges(unit), GetChildMinResolution(unit));

                    if (provider != null)
                    {
                        provider.GainOffset = gainOffsetDict[unit.Base];
                    }

                    OnChanged(unit);
                }
            }
        }

        /// <summary>
        /// Recalculate the gain and offset for a data provider that has had its range changed.
        /// </summary>
        public void GraphRangeChanged(DatasetNormalisedView sender)
        {
            VelleNix.DebugOut.WriteLine("GraphRangeChanged()", "Update GainOffset: " + sender.UnitView.Unit);

            UpdateGainOffset(sender.UnitView.Unit, null);
        }

        /// <summary>
        /// Smallest resolution among views whose current unit shares the given base.
        /// </summary>
        private double GetChildMinResolution(Unit unit)
        {
            return _cachedUnits.Keys.Where(a => a.UnitView.Unit.Base == unit.Base).Min(a => a.UnitView.Resolution);
        }

        /// <summary>
        /// Resolution expressed in normalised units (Gain times Resolution). A view without
        /// coefficients counts as 0, so one such view makes the result 0. No views also returns 0.
        /// </summary>
        public double GetMinResolution()
        {
            if (_cachedUnits.Keys.Count > 0)
            {
                return _cachedUnits.Keys.Min(this.GetMin);
            }
            else
            {
                return 0;
            }
        }

        private double GetMin(DatasetNormalisedView view)
        {
            if (view.GainOffset != null)
            {
                return view.GainOffset.Gain * view.GainOffset.Resolution;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Union of the matching views' ranges. For example, views spanning 0–10 and 5–20 give
        /// 0–20.
        /// </summary>
        private Range GetChildRanges(Unit unit)
        {
            IEnumerable<DatasetNormalisedView> childrenInSet = _cachedUnits.Keys.Where(a => a.UnitView.Unit.Base == unit.Base);

            var min = childrenInSet.Min(a => a.UnitView.Range.Minimum);
            var max = childrenInSet.Max(a => a.UnitView.Range.Maximum);

            return new Range(min, max);
        }
    }
}
