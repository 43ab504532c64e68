/*
 * Computes a derived channel from dry-bulb, wet-bulb and pressure inputs by getting a humidity
 * ratio from PsychroLib, then leaves its conversion to subclasses through
 * ConvertFromHumidityRatio. Inputs live in three dataset slots (0, 1, 2), with a parallel
 * channelIndices list naming the channel in each. AssignDataset moves the DataPointsAdded
 * subscription onto the new dataset and triggers Recalculate. PressureSource chooses whether
 * pressure comes from slot 2 or from the fixed PressureValue in PressureUnit, and setters
 * recalculate only when the change matters. GetObjectData writes the sources, the pressure value
 * and the unit base; the deserialization constructor reads them back by key, recalculates and
 * clears Modified.
 */
using VelleNix;
using VelleNix.Units;
using MTCommon.Extensions;
using PsychroLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace LORRIRIA.Reports.DSViewStates
{
    [Serializable]
    public abstract class HumidityRatioMathChannel : DSViewStateMultiMathChannel
    {
        #region Constructors
        /// <summary>
        /// These keys must match the literal strings used in GetObjectData and in the
        /// deserialization switch; respelling one, including the lowercase "v", stops older
        /// serialized state from restoring that value.
        /// </summary>
        private const string PressureValueSerializationName = "Pressurevalue";
        private const string PressureUnitSerializationName = "PressureUnit";
        private const string TemperatureSourceSerializationName = "TemperatureSource";
        private const string PressureSourceSerializationName = "PressureSource";

        /// <summary>
        /// Marks an empty slot in channelIndices; used by the constructor and ClearDataset.
        /// </summary>
        private const int DefaultChannelIndex = -1;

        public HumidityRatioMathChannel()
        {
            TemperatureSource = TemperatureSource.Channels;
            PressureSource = PressureSource.Value;
            PressureUnit = PascalsA.Instance;
            // The default pressure is 1 atmosphere, expressed in absolute pascals (about 101325).
            PressureValue = AtmospheresA.Instance.Convert(1, PressureUnit);
            // Pre-fills three null slots and three -1 indices so that the slot constants always
            // index in range.
            _Datasets.AddMany(Enumerable.Repeat<Dataset>(null, 3));
            channelIndices.AddRange(Enumerable.Repeat(DefaultChannelIndex, 3));
        }

        protected HumidityRatioMathChannel(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Walks the stored entries instead of asking for each key, so a missing key is skipped
            // rather than throwing. The matching field then keeps its type default, for example a
            // null unit.
            var enumerator = info.GetEnumerator();

            while (enumerator.MoveNext())
            {
                var currentEntry = enumerator.Current;
                switch (currentEntry.Name)
                {
                    case "TemperatureSource":
                        _temperatureSource = (TemperatureSource)info.GetValue(currentEntry.Name, typeof(TemperatureSource));
                        break;
                    case "PressureSource":
                        _pressureSource = (PressureSource)info.GetValue(currentEntry.Name, typeof(PressureSource));
                        break;
                    case "Pressurevalue":
                        _pressureValue = info.GetDouble(currentEntry.Name);
                        break;
                    case "PressureUnit":
                        // The unit was stored as its UnitBase and is mapped back to a Unit
                        // instance here.
                        _pressureUnit = VelleNix.Units.Unit.GetUnitFromBase(
                            (VelleNix.Units.UnitBase)info.GetValue(currentEntry.Name, typeof(VelleNix.Units.UnitBase)));
                        break;
                }
            }
            // Modified is reset after recalculating, so a freshly loaded state is not reported as
            // edited.
            Recalculate();
            Modified = false;
        }
        #endregion
        /// <summary>
        /// Uses SI, so PsychroLib expects °C and Pa; DoCalculation converts pressure to Pa before
        /// each call.
        /// </summary>
        protected Psychrometrics _calc = new Psychrometrics(UnitSystem.SI);
        #region Defaults
        /// <summary>
        /// Dry-bulb readings are clamped into this range before the PsychroLib call.
        /// </summary>
        private const double MinDryBulbTemperatureCelsius = -100; // psychrolib apparently has range [-100, 200]
        private const double MaxDryBulbTemperatureCelsius = 200;
        #endregion

        #region Grid Properties
        private System.Collections.ObjectModel.ReadOnlyCollection<int> _readOnlyChannelIndices;
        public const int DryBulbIndex = 0;
        public const int WetBulbIndex = 1;
        public const int PressureIndex = 2;

        private double _pressureValue;
        public double PressureValue
        {
            get { return _pressureValue; }
            set
            {
                // Value and unit only affect the result in Value mode; in Channel mode a change
                // just notifies and sets Modified.
                if (_pressureValue == value) return;
                _pressureValue = value;
                OnPropertyChanged("PressureValue");
                if (PressureSource == PressureSource.Value)
                {
                    Recalculate();
                }
                Modified = true;
            }
        }

        private Unit _pressureUnit;
        public Unit PressureUnit
        {
            get { return _pressureUnit; }
            set
            {
                if (_pressureUnit == value) return;
                _pressureUnit = value;
                OnPropertyChanged("PressureUnit");
                if (PressureSource == PressureSource.Value)
                {
                    Recalculate();
                }
                Modified = true;
            }
        }

        private TemperatureSource _temperatureSource;
        public TemperatureSource TemperatureSource
        {
            get { return _temperatureSource; }
            set
            {
                if (_temperatureSource == value) return;
                _temperatureSource = value;
                OnPropertyChanged("TemperatureSource");
                // Source changes alter which inputs are read, so they always recalculate.
                Recalculate();
                Modified = true;
            }
        }

        private PressureSource _pressureSource;
        public PressureSource PressureSource
        {
            get { return _pressureSource; }
            set
            {
                if (_pressureSource == value) return;
                _pressureSource = value;
                OnPropertyChanged("PressureSource");
                Recalculate();
                Modified = true;
            }
        }
        #endregion

        #region Channel Assignment
        internal System.Collections.ObjectModel.ReadOnlyCollection<int> ChannelIndices
        {
            // Built once and wraps channelIndices rather than copying it, so later slot
            // assignments show through.
            get { return _readOnlyChannelIndices ?? (_readOnlyChannelIndices = new System.Collections.ObjectModel.ReadOnlyCollection<int>(channelIndices)); }
        }

        public bool HasDataset(Dataset dataset, int channelIndex, int dataIndex)
        {
            // Returns false for an index past the slots; otherwise needs both the same dataset
            // instance and the same channel.
            if (dataIndex >= _Datasets.Count) return false;
            if (_Datasets[dataIndex] != dataset) return false;
            return channelIndices[dataIndex] == channelIndex;
        }

        public void AssignDataset(Dataset dataset, int channelIndex, int dataIndex)
        {
            if (dataIndex >= _Datasets.Count) return;
            var existing = _Datasets[dataIndex];
            var existingChannel = channelIndices[dataIndex];
            // Reassigning the identical pair is a no-op, which avoids a redundant recalculation.
            if ((existing == dataset) && (existingChannel == channelIndex)) return;

            // Moves the DataPointsAdded handler so that only datasets currently assigned drive
            // updates.
            if (existing != null)
            {
                existing.DataPointsAdded -= set_DataPointAdded;
            }
            if (dataset != null)
            {
                dataset.DataPointsAdded += set_DataPointAdded;
            }

            _Datasets[dataIndex] = dataset;
            channelIndices[dataIndex] = channelIndex;
            // A new pressure dataset changes the output only when pressure is read from a channel.
            if ((dataIndex != PressureIndex) || PressureSource == PressureSource.Channel)
            {
                Recalculate();
            }
        }

        public void ClearDataset(int dataIndex)
        {
            // Assigning null with -1 unsubscribes the old dataset and empties the slot.
            AssignDataset(null, DefaultChannelIndex, dataIndex);
        }
        #endregion

        #region DSViewStateMultiMathChannel
        protected override Unit GetUnit(int index)
        {
            switch (index)
            {
                case DryBulbIndex:
                case WetBulbIndex:
                    return TemperatureC.Instance;
                case PressureIndex:
                    // In Channel mode this uses the display unit of the assigned device channel,
                    // falling back to absolute pascals when the slot is empty; in Value mode it is
                    // always absolute pascals.
                    return PressureSource == PressureSource.Channel ? Datasets[PressureIndex]?.Device.Channels[channelIndices[PressureIndex]].DisplayUnit ?? PascalsA.Instance : PascalsA.Instance;
                default:
                    return Unit;
            }
        }

        protected override int GetSetLength()
        {
            // A length of 0 means no points are produced while a required input is unassigned, for
            // example an empty pressure slot in Channel mode.
            if (Datasets[DryBulbIndex] == null || Datasets[WetBulbIndex] == null) return 0;
            if ((PressureSource == PressureSource.Channel) && Datasets[PressureIndex] == null) return 0;

            return base.GetSetLength();
        }

        protected override bool CanAddChannel(Dataset d, int channel)
        {
            return true;
        }

        protected override double DoCalculation(IList<double> values)
        {
            double dBTemp = values[DryBulbIndex];
            double wBTemp = values[WetBulbIndex];
            double airPressure = values[PressureIndex];

            // A missing temperature reading makes the output point NaN rather than a guessed
            // value.
            if (double.IsNaN(dBTemp) || double.IsNaN(wBTemp))
                return double.NaN;

            dBTemp = Math.Min(dBTemp, MaxDryBulbTemperatureCelsius);
            dBTemp = Math.Max(dBTemp, MinDryBulbTemperatureCelsius);
            // Caps wet bulb at dry bulb; for example dry 250 and wet 260 become 200 and 200.
            wBTemp = Math.Min(wBTemp, dBTemp);

            // A NaN pressure reading falls back to the fixed value in Pa, even in Channel mode.
            if (double.IsNaN(airPressure))
            {
                airPressure = PressureUnit.Convert(PressureValue, PascalsA.Instance);
            }
            else if (PressureSource == PressureSource.Channel)
            {
                Unit unit = GetUnit(PressureIndex);
                // Gauge readings get 1 atm added to become absolute; for example 10000 Pa gauge
                // becomes 10000 + 101325 = 111325 Pa.
                if (unit.Type == UnitType.Gauge)
                {
                    airPressure = unit.Convert(airPressure, PascalsG.Instance) + AtmospheresG.Instance.Convert(1, PascalsG.Instance);
                }
                else
                {
                    airPressure = unit.Convert(airPressure, PascalsA.Instance);
                }
            }

            // The humidity ratio, dry bulb, wet bulb and pressure passed to the subclass are the
            // clamped, absolute-Pa values.
            double humRatio = _calc.GetHumRatioFromTWetBulb(dBTemp, wBTemp, airPressure);
            return ConvertFromHumidityRatio(humRatio, dBTemp, wBTemp, airPressure);
        }

        /// <summary>
        /// Subclasses turn the ratio into their output quantity; temperatures are in °C and
        /// pressure is in absolute Pa.
        /// </summary>
        protected abstract double ConvertFromHumidityRatio(double humidityRatio, double dryBulbTemperatureCelsius, double wetBulbTemperatureCelsius, double pressurePascals);
        #endregion

        #region ISerializable
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("TemperatureSource", TemperatureSource);
            info.AddValue("PressureSource", PressureSource);
            info.AddValue("Pressurevalue", PressureValue);
            // The unit is written only when set, so loading such data leaves PressureUnit null.
            if (PressureUnit != null)
            {
                info.AddValue("PressureUnit", PressureUnit.Base);
            }
        }
        #endregion
    }
}
