/*
 * Represents one dataset row in a statistics grid. It builds one StatisticsApplicator per
 * statistic, keyed by UniqueName. It mirrors the view state's Visible flag into its own notifying
 * property. Dispose unregisters that observer, disposes the view model and drops the dictionary.
 */
using MTCommon;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Statistics.StatTypes;
using System;
using System.Collections.Generic;

namespace LORRIRIA.Reports.Statistics
{
    public class StatisticsGridRow : NotifyPropertyChangedBase, IDisposable
    {
        #region Construction
        public StatisticsGridRow(IEnumerable<Statistic> items, ClippedDatasetVM view) 
        {
            _parentStatistics = new Dictionary<string, StatisticsApplicator>();
            foreach (Statistic s in items)
            {
                // Dictionary.Add throws ArgumentException if two statistics share a UniqueName.
                _parentStatistics.Add(s.UniqueName, new StatisticsApplicator(s, view));
            }

            
            _view = view; 
            _viewObserver = new PropertyObserver<ViewStateBase>(_view.ViewState)
                .RegisterHandler(val => val.Visible, val => Visible = val.Visible);
            // Seeds Visible from the current state; the observer handler above covers later
            // changes.
            Visible = view.ViewState.Visible;
        }
        #endregion

        #region Public Properties
        public Dictionary<string, StatisticsApplicator> Stats
        {
            get { return _parentStatistics; }
        }

        public ClippedDatasetVM View
        {
            get { return _view; }
        }

        public string Name
        {
            // For example header "Ch1", title "Temp" and unit label "°C" give "Ch1 Temp (°C)".
            get { return String.Format("{0} {1} ({2})", View.ViewState.ChannelHeaderText, View.ViewState.Title, View.ViewState.Unit.Label); }
        }

        public bool Visible
        {
            get { return _Visible; }
            set
            {
                if(value == _Visible)
                    return;

                _Visible = value;
                OnPropertyChanged("Visible");
            }
        }

        #endregion

        #region Public Methods
        public void AddStatistic(Statistic s)
        {
            // Same duplicate-key rule as the constructor; calling this after Dispose throws
            // NullReferenceException because the dictionary is null.
            _parentStatistics.Add(s.UniqueName, new StatisticsApplicator(s, View));
        }
        #endregion

        #region Disposal
        public void Dispose()
        {
            PropertyObserver<ViewStateBase> pso = _viewObserver;
            if (pso != null)
            {
                pso.UnregisterHandler(val => val.Visible);
                _viewObserver = null;
            }

            ClippedDatasetVM csv = _view;

            if(csv != null)
            {
                // The row disposes the dataset view model it was given, so that model must not be
                // used elsewhere afterwards.
                csv.Dispose();
            }

            // After this, Stats returns null.
            _parentStatistics = null;
        }
        #endregion

        #region Private Data Members

        private PropertyObserver<ViewStateBase> _viewObserver;

        private Dictionary<string, StatisticsApplicator> _parentStatistics;

        private ClippedDatasetVM _view;

        private bool _Visible;
        #endregion
    }
}
