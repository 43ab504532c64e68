/*
 * Summarizes a sterilization run across the report's visible temperature channels as three
 * duration strings: equilibration, holding and plateau. The constructor seeds the strings,
 * subscribes to changes in the child collection and in the statistic, and computes once. Every
 * later change of either source reruns RecalculateData, which scans each channel's clipped date
 * range against the statistic's Tref and Tmin. Dispose drops both subscriptions, which otherwise
 * keep this instance attached to the shared collection and statistic.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

using MTCommon;
using LORRIRIA.Reports.DSViewStates;

namespace LORRIRIA.Reports
{
    public sealed class SterilizationData : NotifyPropertyChangedBase
    {
        private readonly DataViewChildrenCollection _children;
        private readonly Statistics.StatTypes.SterilizationStatistic _statistic;

        /// <summary>The sterilization summary of the report's temperature channels for the statistic's Tref and Tmin.</summary>
        public SterilizationData(DataViewChildrenCollection children, Statistics.StatTypes.SterilizationStatistic statistic)
        {
            _children = children;
            _statistic = statistic;
            // The fields are set to empty strings before RecalculateData runs because each setter
            // calls Equals on the current field value, which needs a non-null field.
            _equilibrationTime = _holdingTime = _plateauPeriod = string.Empty;
            _children.CollectionChanged += children_CollectionChanged;
            _statistic.CalculationChanged += statistic_CalculationChanged;
            RecalculateData();
        }

        public void Dispose()
        {
            _children.CollectionChanged -= children_CollectionChanged;
            _statistic.CalculationChanged -= statistic_CalculationChanged;
        }

        private string _equilibrationTime;
        public string EquilibrationTime
        {
            get { return _equilibrationTime; }
            set
            {
                // An equal value returns early, so a recalculation that yields the same text
                // raises no PropertyChanged.
                if(_equilibrationTime.Equals(value)) { return; }
                _equilibrationTime = value;
                OnPropertyChanged(nameof(EquilibrationTime));
            }
        }

        private string _holdingTime;
        public string HoldingTime
        {
            get { return _holdingTime; }
            set
            {
                if(_holdingTime.Equals(value)) { return; }
                _holdingTime = value;
                OnPropertyChanged(nameof(HoldingTime));
            }
        }

        private string _plateauPeriod;
        public string PlateauPeriod
        {
            get { return _plateauPeriod; }
            set
            {
                if(_plateauPeriod.Equals(value)) { return; }
                _plateauPeriod = value;
                OnPropertyChanged(nameof(PlateauPeriod));
            }
        }

        public Statistics.StatTypes.SterilizationStatistic Statistic
        {
            get { return _statistic; }
        }

        private void statistic_CalculationChanged(object sender, EventArgs e)
        {
            RecalculateData();
        }

        private void children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RecalculateData();
        }

        private void RecalculateData()
        {
            // Only visible dataset channels with a temperature unit count. Each is wrapped in a
            // ClippedDatasetVM bound to the children's date range, which supplies the StartIndex
            // and EndIndex scanned below.
            var vms = _children.Where(a => a is DatasetViewState && a.Unit.Type == VelleNix.Units.UnitType.Temperature && a.Visible).Select(c => new Statistics.ClippedDatasetVM(c, _children.DateRangeVM)).ToList();
            // With no matching channel, all three values show the not-applicable text.
            if(!vms.Any())
            {
                string empty;
                PlateauPeriod = empty = LORRIRIA.Properties.Resources.NotApplicableShort;
                HoldingTime = empty;
                EquilibrationTime = empty;
                return;
            }
            var tref = _statistic.Tref;
            var tmin = _statistic.Tmin;
            var startTimes = new List<DateTime>();
            // endTime starts at DateTime.MaxValue so that the first drop found replaces it, and
            // later channels can only move it earlier.
            var endTime = DateTime.MaxValue;
            var vmCount = vms.Count();
            foreach(var vm in vms)
            {
                var trefFound = false;
                // In each channel, the first sample at or above Tref gives its start time and the
                // first later sample below Tmin gives its end. Samples are compared in Celsius
                // after conversion from the channel's unit, and times in UTC so that all channels
                // share one time scale.
                for(var i = vm.StartIndex; i < vm.EndIndex; ++i)
                {
                    var time = vm.ViewState.Time[i].ToUniversalTime();
                    var tempC = vm.ViewState.Unit.Convert(vm.ViewState.Values[i].Value, VelleNix.Units.TemperatureC.Instance);
                    if(trefFound && tempC < tmin)
                    {
                        // A drop at or after the current earliest end leaves endTime unchanged, so
                        // endTime ends up as the earliest drop across all channels.
                        if(time >= endTime) { break; }
                        endTime = time;
                        break;
                    }
                    if(!trefFound && tempC >= tref)
                    {
                        startTimes.Add(time);
                        trefFound = true;
                    }
                }
                vm.Dispose();
            }
            // Starts count as found only when every channel reached Tref. An end counts only when
            // the starts were found and at least one channel later fell below Tmin.
            var areStartsFound = startTimes.Count == vmCount;
            var isEndFound = areStartsFound && endTime != DateTime.MaxValue;
            var startWindow = TimeSpan.Zero;
            var endWindow = TimeSpan.Zero;
            if(areStartsFound)
            {
                // For example, starts at 10:00, 10:03 and 10:05 with the earliest drop at 10:45
                // give equilibration 00:05:00 (last start minus first start), holding 00:40:00
                // (earliest drop minus last start) and plateau 00:45:00, which is their sum.
                var maxStart = startTimes.Max();
                startWindow = maxStart - startTimes.Min();
                if(isEndFound)
                {
                    endWindow = endTime - maxStart;
                }
            }
            EquilibrationTime = areStartsFound ? startWindow.ToString() : LORRIRIA.Properties.Resources.NotApplicableShort;
            HoldingTime = isEndFound ? endWindow.ToString() : LORRIRIA.Properties.Resources.NotApplicableShort;
            PlateauPeriod = areStartsFound && isEndFound ? (startWindow + endWindow).ToString() : LORRIRIA.Properties.Resources.NotApplicableShort;
        }
    }
}
