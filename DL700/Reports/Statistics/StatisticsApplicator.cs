/*
 * Wraps one Statistic and one ClippedDatasetVM and exposes the statistic's result to bindings in
 * two forms: Result for display and Value, which becomes a double when the text parses. The
 * constructor hooks the statistic's CalculationChanged event, the dataset's ValuesUpdateEvent and
 * observers on the view's Unit and the statistic's Name. Each of these raises a Result
 * property-changed notification; a rename also raises one for Value. Both getters recompute
 * through GetResult on every read.
 */
using VelleNix.Units;
using MTCommon;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Statistics.StatTypes;
using System;
using System.Linq;

namespace LORRIRIA.Reports.Statistics
{
    public class StatisticsApplicator : NotifyPropertyChangedBase
    {
        #region Private Data Members

        /// <summary>
        /// Property name passed to OnPropertyChanged so bindings on Result re-read the getter.
        /// </summary>
        private const string RESULT = "Result";
        
        private const string VALUE = "Value";

        private Statistic _CurrentStatistic;

        private ClippedDatasetVM _DatasetVM;
        #endregion

        #region Construction and Disp0osal
        public StatisticsApplicator(Statistic s, ClippedDatasetVM cdvm)
        {
            _CurrentStatistic = s;
            _CurrentStatistic.CalculationChanged += _CurrentStatistic_CalculationChanged;
            
            DatasetVM = cdvm;
            cdvm.ValuesUpdateEvent += cdvm_ValuesUpdateEvent;

            // When the view unit changes and the statistic is a SingleUnitDoubleStatistic whose
            // unit belongs to the view base unit's conversions, the statistic adopts the new view
            // unit. Otherwise only Result is refreshed.
            _viewObserver = new PropertyObserver<ViewStateBase>(cdvm.ViewState)
                .RegisterHandler(obj => obj.Unit, view =>
                    {
                        SingleUnitDoubleStatistic singleUnitDoubleStat = s as SingleUnitDoubleStatistic;
                        if (singleUnitDoubleStat != null)
                        {
                            //If we changed systems, change the statistic originating unit as well
                            if (cdvm.ViewState.ViewBaseUnit.AllConversionsEU().Contains(singleUnitDoubleStat.Unit))
                            {
                                // No Result notification is raised here directly; this branch only
                                // moves the statistic to the new unit.
                                singleUnitDoubleStat.Unit = cdvm.ViewState.Unit;
                            }
                            else
                            {
                                OnPropertyChanged(RESULT);
                            }
                        }
                        else
                        {
                            OnPropertyChanged(RESULT);
                        }
                    }
                 );

            _statisticObserver = new PropertyObserver<Statistic>(_CurrentStatistic)
                .RegisterHandler(stat => stat.Name, stat =>
                {
                    OnPropertyChanged(RESULT);
                    // Uses a literal equal to the VALUE constant.
                    OnPropertyChanged("Value");
                });
        }
        #endregion

        #region Public Properties
        public Statistic CurrentStatistic
        {
            get { return _CurrentStatistic; }
            set
            {
                // Reference comparison, so reassigning the same instance raises no notification.
                if (value == _CurrentStatistic)
                    return;

                _CurrentStatistic = value;
                OnPropertyChanged("CurrentStatistic");
            }
        }

        public ClippedDatasetVM DatasetVM
        {
            get { return _DatasetVM; }
            set
            {
                if (value == _DatasetVM)
                    return;

                _DatasetVM = value;
                OnPropertyChanged("DatasetVM");
            }
        }


        private void _CurrentStatistic_CalculationChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(RESULT);
        }

        private void cdvm_ValuesUpdateEvent(object sender, EventArgs e)
        {
            OnPropertyChanged(RESULT);
        }

        /// <summary>
        /// GetResult is called with true here and with false in Value. A DateTime is turned into a
        /// string with the application's date-time format; any other result is passed through
        /// unchanged.
        /// </summary>
        public object Result
        {
            get 
            {
                object result = _CurrentStatistic.GetResult(DatasetVM, true);

                if (result is DateTime)
                    return ((DateTime)result).ToString(Helpers.GetDateTimeFormat());
                return result;
            }
        }

        public object Value
        {
            get
            {
                double doubleResult = 0.0;

                // The result is reduced to its string form first, and the branches below decide
                // whether that string is returned as-is or converted.
                string result = _CurrentStatistic.GetResult(DatasetVM, false).ToString();

                // These statistic types always return their result text unparsed, even when it
                // would parse as a number.
                if (_CurrentStatistic is MKTStatistic || _CurrentStatistic is TimeAboveThreshold|| _CurrentStatistic is TimeBelowThreshold || _CurrentStatistic is F0Statistic || _CurrentStatistic is PasteurizationStatistic
                    || _CurrentStatistic is StartTimeStatistic || _CurrentStatistic is EndTimeStatistic)
                {
                    return result;
                }

                // Double.TryParse uses the current culture; for example "12.5" gives 12.5 where
                // '.' is the decimal separator.
                if (Double.TryParse(result, out doubleResult))
                {
                    return doubleResult;
                }

                // The "N/Ad" text maps to NaN so the value stays numeric.
                if (result == "N/Ad")
                    return Double.NaN;

                return result;
            }
        }

        #endregion

        /// <summary>
        /// Observers are held in fields so they stay referenced while this applicator exists.
        /// </summary>
        private PropertyObserver<ViewStateBase> _viewObserver;
        private PropertyObserver<Statistic> _statisticObserver;
    }
}
