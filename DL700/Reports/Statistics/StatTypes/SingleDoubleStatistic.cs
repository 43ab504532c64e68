/*
 * Base for statistics that take one numeric Threshold and show it in their name. Changing
 * Threshold raises a recalculation notification. That sets CalcChanged, which switches Name from
 * the base name to a formatted name with the threshold substituted in. Deserialization also sets
 * the flag, so a restored instance shows the formatted name at once.
 */
using VelleNix.Units;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Reports.DSViewStates;
using System;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;
using MTCommon.Extensions;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public abstract class SingleDoubleStatistic : Statistic
    {
        /// <summary>
        /// This class only ever sets the flag to true; once set, Name keeps using the formatted
        /// form.
        /// </summary>
        bool _CalcChanged;
        protected bool CalcChanged
        {
            get { return _CalcChanged; }
            set { _CalcChanged = value; }
        }

        double _Threshold;
        public double Threshold
        {
            get { return _Threshold; }
            set
            {
                // An equal value returns early, so re-assigning the same threshold does not rename
                // the statistic or trigger recalculation.
                if (value == _Threshold)
                {
                    return;
                }

                _Threshold = value;
                OnPropertyChanged(nameof(Threshold));
                OnCalculationChanged();
            }
        }

        protected virtual string GetFormattedName(string format)
        {
            // Fills placeholder {0} with the threshold. For example, the format "Above {0}" with a
            // threshold of 30 gives "Above 30".
            return string.Format(format, Threshold);
        }

        [OnDeserializing()]
        void OnDeserialized(StreamingContext context)
        {
            // The flag is set before the stored fields are restored, so the formatted name is in
            // use however the fields are restored.
            CalcChanged = true;
        }

        protected override void OnCalculationChanged()
        {
            CalcChanged = true;
            // Name depends on CalcChanged, so it is re-announced before the base class handles the
            // recalculation.
            OnPropertyChanged(nameof(Name));
            base.OnCalculationChanged();
        }

        public override string Name
        {
            get
            {
                if (CalcChanged)
                {
                    // FormattedNameResource is used as a resource key. If the lookup returns
                    // nothing or only blank text, the key itself is used as the format string.
                    var resource = StatisticsRes.ResourceManager.GetString(FormattedNameResource);
                    if (string.IsNullOrWhiteSpace(resource))
                    {
                        resource = FormattedNameResource;
                    }
                    return GetFormattedName(resource);
                }
                else
                {
                    return base.Name;
                }
            }
        }

        protected abstract string FormattedNameResource { get; }
    }
}
