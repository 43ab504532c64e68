/*
 * Accumulates a lethality value over time from one temperature channel for sterilization
 * reporting. The settings Tmin, Z, Tref and trefSeconds each recalculate the channel and mark it
 * modified when they change. They are serialized by name and read back in the deserialization
 * constructor, which then clears Modified. The display unit is fixed to whatever GetUnit returns.
 * DoCalculation walks consecutive reading pairs and takes the lower temperature of each pair. It
 * turns that temperature into a rate and adds the rate, times the interval measured in trefSeconds
 * windows, to a running total.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using VelleNix;
using static VelleNix.Device;
using VelleNix.Units;
using LORRIRIA.Properties;

namespace LORRIRIA.Reports.DSViewStates
{
    public abstract class SterilizationSingleMathChannel : SingleMathChannel
    {
        protected SterilizationSingleMathChannel()
        {
            // Defaults are assigned through the property setters, so each one triggers Recalculate
            // and sets Modified.
            SetTitle();
            InitializeSterilizationValues();
            InitializePrecisionResolution();
        }

        protected SterilizationSingleMathChannel(SerializationInfo info, StreamingContext ctx)
            : base(info, ctx)
        {
            SetTitle();
            InitializePrecisionResolution();
            // Looping over the entries means only settings present in the stream are read; any
            // that are absent keep their field default of 0, since InitializeSterilizationValues
            // is not called on this path.
            foreach (SerializationEntry entry in info)
            {
                switch (entry.Name)
                {
                    case nameof(Tmin):
                        Tmin = info.GetDouble(entry.Name);
                        break;

                    case nameof(Z):
                        Z = info.GetDouble(entry.Name);
                        break;

                    case nameof(Tref):
                        Tref = info.GetDouble(entry.Name);
                        break;

                    case nameof(trefSeconds):
                        trefSeconds = info.GetInt32(entry.Name);
                        break;
                }
            }
            Modified = false; //reset on load
        }

        public override string Description
        {
            get { return StatisticsRes.SterilizationDescShort; }
        }

        #region SterilizationSettings

        private double _Tmin;
        public double Tmin
        {
            get { return _Tmin; }
            set
            {
                // With an exact equality check, assigning the same value neither recalculates nor
                // marks the channel modified.
                if (value == _Tmin)
                    return;

                _Tmin = value;
                OnPropertyChanged(nameof(Tmin));
                Recalculate();
                Modified = true;
            }
        }

        private double _Z;
        public double Z
        {
            get { return _Z; }
            set
            {
                if (value == _Z)
                    return;

                _Z = value;
                OnPropertyChanged(nameof(Z));
                Recalculate();
                Modified = true;
            }
        }

        private double _Tref;
        public double Tref
        {
            get { return _Tref; }
            set
            {
                if (value == _Tref)
                    return;

                _Tref = value;
                OnPropertyChanged(nameof(Tref));
                Recalculate();
                Modified = true;
            }
        }

        private int _trefSeconds;
        public int trefSeconds
        {
            get { return _trefSeconds; }
            set
            {
                if (value == _trefSeconds)
                    return;

                _trefSeconds = value;
                OnPropertyChanged(nameof(trefSeconds));
                Recalculate();
                Modified = true;
            }
        }

        #endregion SterilizationSettings

        public bool CanDisplayAdditionalData
        {
            get { return false; }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(Tmin), Tmin);
            info.AddValue(nameof(Z), Z);
            info.AddValue(nameof(Tref), Tref);
            info.AddValue(nameof(trefSeconds), trefSeconds);
        }

        protected virtual void SetTitle()
        {
            Title = StatisticsRes.Sterilization;
        }

        protected virtual void InitializeSterilizationValues()
        {
            Tmin = 100;
            Tref = 121.11111111111;
            Z = 10;
            trefSeconds = 60;
        }

        protected virtual void InitializePrecisionResolution()
        {
            Precision = 2;
            Resolution = 0.01;
        }

        protected override bool UpdateUnit(Unit baseUnit, Unit viewUnit)
        {
            // Both the view base unit and the unit become the GetUnit result regardless of the
            // arguments; the method returns true only when either of them differed.
            var newDisplayUnit = GetUnit();
            Unit modifiedViewUnit = newDisplayUnit;
            Unit modifiedBaseUnit = newDisplayUnit;
            bool updated = ViewBaseUnit != modifiedViewUnit || Unit != modifiedBaseUnit;
            if (updated)
            {
                ViewBaseUnit = modifiedBaseUnit;
                Unit = modifiedBaseUnit;
            }
            return updated;
        }

        protected virtual Unit GetUnit()
        {
            return Lethality.Instance;
        }

        /// <summary>
        /// Empty, so precision and resolution stay as InitializePrecisionResolution set them.
        /// </summary>
        protected override void UpdatePrecisionResolution() { }

        protected override void DoCalculation(int startIndex)
        {
            var ds = Dataset;
            // Each step pairs reading i with i - 1, so the count must exceed startIndex + 1. For
            // example, startIndex 0 with one reading returns at once, and with two readings it
            // computes one point.
            if (ds == null || ds.Readings.Count <= startIndex + 1)
                return;

            var trefWindow = new TimeSpan(0, 0, trefSeconds);

                var roundedResolution = Dataset.Device.Channels[ChannelIndex].Resolution;
                // The running total continues from the last stored value, so incremental calls
                // extend the curve; after a clear it starts at 0.
                var previousTotal = _values.Count > 0 ? _values.Last().Value : 0;
            TimeSpan deltaT;
            for (int i = startIndex + 1; i < ds.Readings.Count; i++)
            {
                var reading = ds.Readings[i].ChannelValues[ChannelIndex];

                // Both readings are converted to Celsius at the channel resolution and rounded to
                // 12 decimal places before being compared with Tmin.
                var oldTemp = Math.Round(DatasetConversionHelper.ConvertSingleReading(i - 1, Dataset, ChannelIndex, TemperatureC.Instance, roundedResolution), 12);
                var curTemp = Math.Round(DatasetConversionHelper.ConvertSingleReading(i, Dataset, ChannelIndex, TemperatureC.Instance, roundedResolution), 12);
                // The lower of the two readings is used for the whole interval.
                var temperature = Math.Min(oldTemp, curTemp);
                deltaT = ds.Time[i] - ds.Time[i - 1];

                // if the temperature crosses the min temp threshold, dump the previous total
                if (oldTemp <= Tmin && curTemp > Tmin)
                    previousTotal = 0;

                // Example: with Tref 121.11111111111, Z 10 and temperature 111.11111111111, the
                // rate is 10^-1 = 0.1. A 30-second step in a 60-second window then adds 0.1 × 0.5
                // = 0.05.
                previousTotal += GetLethality(temperature) *
                    (deltaT.TotalMinutes / trefWindow.TotalMinutes);

                // Only the stored point is rounded to 2 decimals; the running total keeps full
                // precision. The point takes the current reading's status and time and index i -
                // 1.
                AddPoint(Math.Round(previousTotal, 2), reading.Status, ds.Time[i], i - 1);
            }
        }

        private double GetLethality(double temperature)
        {
            // Below Tmin the rate is zero. At Tref it is exactly 1, and each Z degrees above or
            // below multiplies or divides it by 10.
            return temperature >= Tmin ? Math.Pow(10, (temperature - Tref) / Z) : 0;
        }
    }
}
