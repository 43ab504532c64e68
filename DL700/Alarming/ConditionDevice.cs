/*
 * Identifies the device an alarm condition watches: a Device object plus a serial number and an ID
 * string. It is built either from an existing device, taking its serial and ID, or from a model,
 * for which a virtual device is created and given the serial when one is supplied. Equals matches
 * on model and serial, and when compared with a Device a blank serial acts as a wildcard for any
 * device of that model. ToString and SimpleName build display text from the serial, the ID and the
 * device name.
 */
using VelleNix;
using System;

namespace LORRIRIA.Alarming
{
    public class ConditionDevice : MTCommon.NotifyPropertyChangedBase
    {
        #region Variables
        private Device device;
        private string serialNum = string.Empty;
        private string id = string.Empty;
        #endregion

        #region Constructors
        /// <summary>
        /// Keeps a reference to the given device and copies its serial number and ID.
        /// </summary>
        internal ConditionDevice(Device dev)
        {
            this.device = dev;
            serialNum = dev.SerialNumber;
            id = dev.ID;
        }

        /// <summary>
        /// Chains to the model constructor so the virtual device exists before its serial is set. A
        /// blank serial leaves the virtual device's own serial untouched, and the ID stays empty.
        /// </summary>
        internal ConditionDevice(Device.DeviceModel model, string serial)
            : this(model)
        {
            serialNum = serial;
            if (!string.IsNullOrWhiteSpace(serialNum))
            {
                device.SerialNumber = serialNum;
            }
        }

        internal ConditionDevice(Device.DeviceModel model)
        {
            ChangeDevice(model);
        }
        #endregion

        #region Properties
        /// <summary>
        /// The actual device of the configuration
        /// </summary>
        public Device Device
        {
            get { return device; }
        }

        /// <summary>
        /// User configured serial number of the device.
        /// </summary>
        public string Serial
        {
            get { return serialNum; }
        }

        /// <summary>
        /// User configured id of the device.
        /// </summary>
        public string ID
        {
            get { return id; }
        }

        /// <summary>
        /// A simplified name of the condition.
        /// </summary>
        public string SimpleName
        {
            get
            {
                // The short form is used only when both serial and ID are present; otherwise the
                // text from ToString is returned.
                if (!string.IsNullOrWhiteSpace(serialNum) && !string.IsNullOrWhiteSpace(id))
                {
                    return string.Format("{0} : ID - {1}", serialNum, id);
                }
                return ToString();
            }
        }
        #endregion

        /// <summary>
        /// Swaps in a new virtual device of the given model; the stored serial and ID are not
        /// changed.
        /// </summary>
        internal void ChangeDevice(Device.DeviceModel model)
        {
            device = Device.CreateVirtualDevice(model);
            OnPropertyChanged("Device");
        }

        /// <summary>
        /// Two ConditionDevices match when they have the same model and the same serial. A Device
        /// matches when it has the same model and either this serial is blank or it equals the
        /// device's serial number.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ConditionDevice)
            {
                ConditionDevice item = obj as ConditionDevice;
                return device.ModelInformation.Model == item.device.ModelInformation.Model ? item.Serial.Equals(Serial) : false;
            }
            else if (obj is Device)
            {
                Device dev = obj as Device;
                return dev.ModelInformation.Model == device.ModelInformation.Model ? string.IsNullOrWhiteSpace(Serial) ? true : dev.SerialNumber.Equals(Serial) : false;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Example: serial "A1" with no ID gives "A1 - name"; with neither serial nor ID, the
        /// any-device format shows only the device name.
        /// </summary>
        public override string ToString()
        {
            if (device != null)
            {
                bool useSerial = !string.IsNullOrWhiteSpace(serialNum);
                bool useID = !string.IsNullOrWhiteSpace(id);
                if (useSerial && useID)
                {
                    return string.Format("{0} - {1} : ID - {2}", serialNum, device.Name, id);
                }
                if (useID)
                {
                    return string.Format("{0} : ID - {1}", device.Name, id);
                }
                if (useSerial)
                {
                    return string.Format("{0} - {1}", serialNum, device.Name);
                }
                return string.Format(Properties.AlarmRuleRes.AnyDeviceAlarmConditionFormat, device.Name);
            }
            return Properties.Resources.UnknownDevice;
        }
    }
}
