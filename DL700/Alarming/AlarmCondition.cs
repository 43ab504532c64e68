/*
 * Holds one test inside an alarm rule: a device channel picked by index, a threshold comparison
 * with a reading and unit, and an amount/interval time span. Setting ConditionDevice or
 * ConditionIndex calls UpdateUnits, which rebuilds ChannelUnits from the channel's sensor unit and
 * picks the matching unit or falls back to the channel's display unit. An index equal to the
 * device's channel count means "no readings received" rather than a channel, and this changes
 * ToString and Equals. Serialization stores the device as model plus serial, and stores the unit
 * either whole or by its base; the deserializing constructor rebuilds the device first and then
 * resolves the unit again.
 */
using VelleNix;
using VelleNix.Channels;
using VelleNix.Units;
using MTCommon.Extensions;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace LORRIRIA.Alarming
{
    [Serializable]
    public class AlarmCondition : MTCommon.NotifyPropertyChangedBase, IAlarmPart, System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// _amount starts at 1, so a new condition has a one-unit time span before anything is set.
        /// </summary>
        private int _conditionIndex, _amount = 1;
        private AlarmRuleThreshold _threshold;
        private double _reading;
        private Unit _unit;
        private AlarmRuleThresholdInterval _interval;

        /// <summary>
        /// ChannelUnits is always derived from the current channel by UpdateUnits, and
        /// GetObjectData never writes it.
        /// </summary>
        [NonSerialized]
        private ObservableCollection<Unit> _channelUnits;

        private ConditionDevice _conditionDevice;

        #region Constructors
        public AlarmCondition()
        {
            // Starting with an empty collection means bindings see a non-null list before any
            // device is assigned.
            ChannelUnits = new ObservableCollection<Unit>();
        }

        /// <summary>
        /// Entries are read into locals in whatever order they arrive, because the unit can only be
        /// matched after the device has been rebuilt from its model and serial.
        /// </summary>
        private AlarmCondition(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : this()
        {
            VelleNix.Device.DeviceModel model = default(Device.DeviceModel);
            string serial = string.Empty;
            bool isEngUnit = false;
            Unit unit = null;
            UnitBase unitBase = default(UnitBase);
            foreach (System.Runtime.Serialization.SerializationEntry entry in info)
            {
                switch (entry.Name)
                {
                    case "Model":
                        model = (Device.DeviceModel)info.GetValue(entry.Name, typeof(Device.DeviceModel));
                        break;
                    case "Serial":
                        serial = info.GetString(entry.Name);
                        break;
                    case "ConditionIndex":
                        // No device exists yet at this point, so the UpdateUnits call in this
                        // setter does nothing; the index is range-checked later, when
                        // ConditionDevice is assigned.
                        ConditionIndex = info.GetInt32(entry.Name);
                        break;
                    case "isEngUnit":
                        isEngUnit = info.GetBoolean(entry.Name);
                        break;
                    case "Unit":
                        unit = (Unit)info.GetValue(entry.Name, typeof(Unit));
                        break;
                    case "unitBase":
                        unitBase = (UnitBase)info.GetValue(entry.Name, typeof(UnitBase));
                        break;
                    case "Threshold":
                        Threshold = (AlarmRuleThreshold)info.GetValue(entry.Name, typeof(AlarmRuleThreshold));
                        break;
                    case "Reading":
                        Reading = info.GetDouble(entry.Name);
                        break;
                    case "Amount":
                        Amount = info.GetInt32(entry.Name);
                        break;
                    case "Interval":
                        Interval = (AlarmRuleThresholdInterval)info.GetValue(entry.Name, typeof(AlarmRuleThresholdInterval));
                        break;
                }
            }
            // The setter calls UpdateUnits with _unit, which is still null here, so Unit becomes
            // the channel's display unit, and an index beyond the channel count is reset to 0.
            ConditionDevice = new ConditionDevice(model, serial);
            // Engineering and derived units were stored whole and are matched against the rebuilt
            // ChannelUnits; other units were stored only by base. If neither was stored, the
            // display unit chosen above stays.
            if (unit != null && isEngUnit) // engineering units need to be updated after.
            {
                UpdateUnits(unit);
            }
            else if (unitBase != default(UnitBase))
            {
                UpdateUnits(Unit.GetUnitFromBase(unitBase));
            }
        }
        #endregion

        /// <summary>
        /// The slot just past the last channel marks a no-readings check; for example, on a device
        /// with 4 channels, index 4 is that check.
        /// </summary>
        public bool IsNoReadingsCheck
        {
            get { return _conditionDevice != null && _conditionIndex == _conditionDevice.Device.Channels.Count; }
        }

        public override string ToString()
        {
            if (IsNoReadingsCheck)
            {
                string defaultErrorFormat = LORRIRIA.Properties.Resources.NoReadingsReceivedFormat;
                // Example: an amount of 5 with Minutes fills the resource format with 5 and the
                // interval value.
                return string.Format(defaultErrorFormat, _amount, _interval);
            }
            // The normal form is serial, threshold description, reading and unit; the
            // unknown-device text is used when no device is set.
            return string.Format("{0} {1} {2} {3}", _conditionDevice != null ? _conditionDevice.Serial : LORRIRIA.Properties.Resources.Unknown,
                _threshold.GetDescription(), _reading, _unit);
        }

        public ConditionDevice ConditionDevice
        {
            get { return _conditionDevice; }
            set
            {
                // A null value is ignored, so this setter cannot clear the device.
                if (value != null)
                {
                    _conditionDevice = value;
                    OnPropertyChanged("ConditionDevice");
                    // The units are refreshed for the current index against the new device before
                    // the index is validated.
                    UpdateUnits(_unit);
                    // Channels.Count itself is allowed because it is the no-readings slot; a
                    // larger or negative index is reset to 0, and that reset calls UpdateUnits
                    // again.
                    if (ConditionIndex < 0 || ConditionIndex > _conditionDevice.Device.Channels.Count)
                    {
                        ConditionIndex = 0;
                    }
                    else
                    {
                        // The index value is unchanged, but it now refers to a channel on a
                        // different device, so listeners are told again.
                        OnPropertyChanged("ConditionIndex");
                    }
                }
            }
        }

        public int ConditionIndex
        {
            get { return _conditionIndex; }
            set
            {
                // No range check here; UpdateUnits skips an out-of-range index or the no-readings
                // slot and leaves ChannelUnits and Unit unchanged.
                _conditionIndex = value;
                OnPropertyChanged("ConditionIndex");
                UpdateUnits(_unit);
            }
        }

        public AlarmRuleThreshold Threshold
        {
            get { return _threshold; }
            set
            {
                _threshold = value;
                OnPropertyChanged("Threshold");
            }
        }

        public double Reading
        {
            get { return _reading; }
            set
            {
                _reading = value;
                OnPropertyChanged("Reading");
            }
        }

        public int Amount
        {
            get { return _amount; }
            set
            {
                _amount = value;
                OnPropertyChanged("Amount");
            }
        }

        public ObservableCollection<Unit> ChannelUnits
        {
            get { return _channelUnits; }
            set
            {
                _channelUnits = value;
                OnPropertyChanged("ChannelUnits");
            }
        }

        public Unit Unit
        {
            get { return _unit; }
            set
            {
                _unit = value;
                OnPropertyChanged("Unit");
            }
        }

        public AlarmRuleThresholdInterval Interval
        {
            get { return _interval; }
            set
            {
                _interval = value;
                OnPropertyChanged("Interval");
            }
        }

        /// <summary>
        /// Acts only when a device exists and the index names a real channel. It lists every
        /// conversion of the channel's sensor unit and keeps the requested unit if an equal one is
        /// in that list.
        /// </summary>
        private void UpdateUnits(Unit unit)
        {
            if (ConditionDevice != null)
            {
                if (ConditionDevice.Device != null && this.ConditionIndex > -1 && this.ConditionIndex < ConditionDevice.Device.Channels.Count)
                {
                    Channel channel = ConditionDevice.Device.Channels[this.ConditionIndex];
                    ChannelUnits = new ObservableCollection<Unit>(UnitExtensions.AllConversionsEU(channel.SensorUnit));

                    // Need to find the index of this unit.
                    Unit findChunit = ChannelUnits.FirstOrDefault(a => a.Equals(unit));
                    if (unit != null && findChunit != null)
                    {
                        // The list's own instance is assigned rather than the argument, so Unit is
                        // an element of ChannelUnits.
                        Unit = findChunit;
                    }
                    else
                    {
                        // Used when no unit was requested or the requested unit is not a
                        // conversion of this channel's sensor unit.
                        Unit = channel.DisplayUnit;
                    }
                }
            }
        }

        /// <summary>
        /// The multiplication is done in integers and then returned as a double; for example, 5
        /// Hours gives 5 * 60 * 60 = 18000 seconds.
        /// </summary>
        public double GetTimeThresholdInSeconds()
        {
            switch (_interval)
            {
                case AlarmRuleThresholdInterval.Seconds:
                    return _amount;
                case AlarmRuleThresholdInterval.Minutes:
                    return _amount * 60;
                case AlarmRuleThresholdInterval.Hours:
                    return _amount * 60 * 60;
                default: // should never happen, but just incase.
                    return _amount;
            }
        }

        /// <summary>
        /// Conditions are equal when they agree on whether a device is present, on the device
        /// itself (model and serial) and on the index. The remaining fields that are compared
        /// depend on whether this is a no-readings check.
        /// </summary>
        public override bool Equals(object obj)
        {
            AlarmCondition item = (obj as AlarmCondition);
            if (item == null)
            {
                return false;
            }

            bool conditionDeviceIsNull = ConditionDevice == null;
            bool thisConditionDeviceIsNull = item.ConditionDevice == null;

            if (conditionDeviceIsNull != thisConditionDeviceIsNull || !conditionDeviceIsNull && ConditionDevice.Device == null != (!thisConditionDeviceIsNull && item.ConditionDevice.Device == null))
            {
                return false;
            }
            else if ((!conditionDeviceIsNull && !thisConditionDeviceIsNull && !ConditionDevice.Equals(item.ConditionDevice))
                || item.ConditionIndex != ConditionIndex)
            {
                return false;
            }
            else if ((conditionDeviceIsNull || ConditionIndex == ConditionDevice.Device.Channels.Count)) 
            {
                // If either condition, then reading and unit don't matter since there is no reading.
                return Amount == item.Amount && Interval == item.Interval;
            }
            // Amount and interval are skipped when the other condition's threshold is ChangesBy;
            // in every other case they must also match.
            return Threshold == item.Threshold && Reading == item.Reading && Unit == item.Unit 
                && (item.Threshold == AlarmRuleThreshold.ChangesBy || (Amount == item.Amount && Interval == item.Interval));
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #region Clone
        /// <summary>
        /// Copies the device identity, index, unit, threshold and interval, but not the reading or
        /// amount. A device that has an ID is wrapped again, sharing the same Device object;
        /// otherwise a new virtual device is built from the model and serial.
        /// </summary>
        public IAlarmPart GetBasicClone()
        {
            AlarmCondition clone = new AlarmCondition();
            ConditionDevice clonedev = null;
            if (this.ConditionDevice != null)
            {
                if (!string.IsNullOrWhiteSpace(this.ConditionDevice.ID))
                {
                    clonedev = new ConditionDevice(this.ConditionDevice.Device);
                }
                else
                {
                    clonedev = new ConditionDevice(this.ConditionDevice.Device.ModelInformation.Model, this.ConditionDevice.Serial);
                }
            }
            // The device is assigned before the index, so that the index setter can rebuild
            // ChannelUnits for the cloned device.
            clone.ConditionDevice = clonedev;
            // When the index names a real channel, the ConditionIndex assignment on the next line
            // replaces this copy with a freshly built list.
            clone.ChannelUnits = new ObservableCollection<Unit>(this.ChannelUnits);
            clone.ConditionIndex = this.ConditionIndex;
            // Setting Unit after the index overrides the display-unit fallback that UpdateUnits
            // may have chosen.
            clone.Unit = this.Unit;
            clone.Threshold = this.Threshold;
            clone.Interval = this.Interval;
            return clone;
        }
        #endregion

        #region Serialization
        /// <summary>
        /// The entry names must match the case labels in the deserializing constructor. The device
        /// is written only as model and serial.
        /// </summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            info.AddValue("Model", ConditionDevice.Device.ModelInformation.Model);
            info.AddValue("Serial", ConditionDevice.Serial);
            info.AddValue("ConditionIndex", ConditionIndex);
            info.AddValue("Threshold", Threshold);
            info.AddValue("Reading", Reading);
            info.AddValue("Amount", Amount);
            info.AddValue("Interval", Interval);

            // When Unit is null, no unit entry is written, and deserialization leaves the display
            // unit that UpdateUnits picked.
            if (Unit != null)
            {
                // Engineering and derived units are written whole; any other unit is written as
                // its Base, which Unit.GetUnitFromBase turns back into a unit.
                bool isEngUnit = (Unit is EngineeringUnit || Unit is DerivedUnit);
                info.AddValue("isEngUnit", isEngUnit);
                
                if (isEngUnit)
                {
                    info.AddValue("Unit", Unit);
                }
                else
                {
                    info.AddValue("unitBase", Unit.Base);
                }
            }
        }
        #endregion
    }
}
