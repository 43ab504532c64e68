using System;
using System.Runtime.Serialization;
using System.Text;
using VelleNix;
using LORRIRIA.PrivateLabel;

namespace LORRIRIA.Workflows.WorkFlowTargets
{
    /// <summary>
    /// Specifies a datalogger DeviceModel and Serial Number.
    /// </summary>
    [Serializable]
    public class DeviceAndSerialWorkFlowTarget : WorkFlowTarget, IEquatable<DeviceAndSerialWorkFlowTarget>
    {
        #region Constructor
        /// <summary>
        /// Creates new instance of DeviceandSerialWorkFlowTarget given a VelleNix.Device.
        /// </summary>
        /// <param name="device">A VelleNix.Device to create the target with.</param>
        public DeviceAndSerialWorkFlowTarget(Device device)
            : this(device.ModelInformation.Model, device.SerialNumber)
        {
            // Only this constructor sets the ID, so only targets built from a live device show it
            // in Name and ShortName. It is not written by GetObjectData.
            this._id = device.ID;
        }

        /// <summary>
        /// Creates new instance of DeviceAndSerialWorkFlowTarget given a model and serial number.
        /// </summary>
        public DeviceAndSerialWorkFlowTarget(Device.DeviceModel model, string serial)
        {
            // Model is assigned through its setter, which also looks up the device name that Name,
            // GetDescription and IsValid read.
            this.Model = model;
            this.Serial = serial;
        }

        /// <summary>
        /// Protected constructor to handle deserializing.
        /// </summary>
        /// <param name="info">The SerializationInfo to populate with data.</param>
        /// <param name="context">The destination (see StreamingContext) for this serialization.</param>
        protected DeviceAndSerialWorkFlowTarget(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Entries are matched by name, so unknown entries are skipped and a missing one leaves
            // its property at the default.
            foreach (SerializationEntry e in info)
            {
                switch (e.Name)
                {
                    case SerialPropertyString:
                        this.Serial = info.GetString(e.Name);
                        break;
                    case ModelPropertyString:
                        // GetValue returns object, so the value is cast back to the enum type that
                        // GetObjectData wrote.
                        this.Model = (Device.DeviceModel)info.GetValue(e.Name, typeof(Device.DeviceModel));
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion //Constructor

        #region Fields
        /// <summary>
        /// These are the keys in serialized data and must match between GetObjectData and the
        /// deserializing constructor. Renaming one stops stored targets from reading back that
        /// value.
        /// </summary>
        private const string SerialPropertyString = "Serial";
        private const string ModelPropertyString = "Model";
        private string _id;
        private string _deviceName;
        private Device.DeviceModel _Model;
        private string _Serial;
        #endregion //Fields

        #region Properties

        /// <summary>
        /// The name to be displayed in the UI when an instance of this class is used.
        /// </summary>
        public override string Name
        {
            get
            {

                // An ID of only whitespace counts as absent. Serial "A1", device name "X" and ID
                // "7" give "SN: A1 - X (ID: 7)".
                if (!string.IsNullOrWhiteSpace(_id))
                {
                    return string.Format("SN: {0} - {1} (ID: {2})", Serial, _deviceName, _id);
                }
                else
                {
                    return string.Format("SN: {0} - {1}", Serial, _deviceName);
                }
            }
        }

        /// <summary>
        /// The shortened name to be displayed in the UI when an instance of this class is used.
        /// </summary>
        public override string ShortName
        {
            get
            {
                // With an ID, the short form drops the device name. Without one, it is the full
                // Name.
                if (!string.IsNullOrWhiteSpace(_id))
                {
                    return string.Format("SN: {0}  (ID: {1})", Serial, _id);
                }
                else
                {
                    return this.Name;
                }
            }
        }


        /// <summary>
        /// Specifies the model of the datalogger.
        /// </summary>
        public Device.DeviceModel Model
        {
            get { return this._Model; }
            set
            {
                // An unchanged value returns early, so no notifications are raised and the name
                // lookup is not repeated.
                if (value == this._Model)
                    return;

                this._Model = value;

                // Name is built from this cached device name, which is why "Name" is raised along
                // with "Model".
                this._deviceName = LORRIRIA.PrivateLabel.PrivateLabel.LabelingInformation.GetDefaultDeviceName(value);

                this.OnPropertyChanged("Model");
                this.OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Specifies the serial number of the datalogger.
        /// </summary>
        public string Serial
        {
            get { return this._Serial; }
            set
            {
                if (value == this._Serial)
                    return;

                this._Serial = value;

                this.OnPropertyChanged(SerialPropertyString);
            }
        }
        #endregion //Properties

        #region Methods
        /// <summary>
        /// Returns a description of the WorkflowTarget.
        /// </summary>
        /// <returns>A description of the WorkflowTarget.</returns>
        public override string GetDescription()
        {
            return String.Format("SN: {0} - {1}", this.Serial, this._deviceName);
        }

        /// <summary>
        /// Returns if the WorkflowTarget has a valid configuration.
        /// </summary>
        /// <returns>Returns true if the WorkflowTarget has a valid configuration;otherwise, false.</returns>
        public override bool IsValid()
        {
            // Needs both a non-blank serial and a non-blank device name from the model lookup.
            return !string.IsNullOrWhiteSpace(this.Serial) && !string.IsNullOrWhiteSpace(this._deviceName);
        }

        /// <summary>
        /// Returns a copy of the WorkflowTarget.
        /// </summary>
        /// <returns>A copy of the WorkflowTarget.</returns>
        public override WorkFlowTarget Clone()
        {
            // The copy is built from model and serial only, so it carries no ID.
            return new DeviceAndSerialWorkFlowTarget(this.Model, this.Serial);
        }

        /// <summary>
        /// Returns if the given device matches the WorkflowTarget.
        /// </summary>
        /// <param name="d">The device being checked for a match.</param>
        /// <returns>True if the given device matches the WorkflowTarget.</returns>
        public override bool IncludeInRule(Device d)
        {
            // Ordinal, case-sensitive match on the serial number alone. The model is not compared.
            return d.SerialNumber.Equals(this.Serial);
        }

        /// <summary>
        /// Determines if the WorkFlowTarget is similar to another WorkFlowTarget.
        /// </summary>
        /// <param name="target">WorkFlowTarget to compare to.</param>
        /// <returns>True if the WorkFlowTarget is similar to the passed in WorkFlowTarget.</returns>
        public override bool IsSimilar(WorkFlowTarget target)
        {
            // An all-devices target overlaps every other target.
            if (target is AllDevicesWorkFlowTarget)
            {
                return true;
            }
            else if (target is DeviceAndSerialWorkFlowTarget)
            {
                var other = target as DeviceAndSerialWorkFlowTarget;
                // Serials are compared ignoring case, and the model must also match.
                if (other.Serial.Equals(this.Serial, StringComparison.OrdinalIgnoreCase) && other.Model == this.Model)
                {
                    return true;
                }
            }
            else if (target is DeviceTypeWorkFlowTarget)
            {
                var other = target as DeviceTypeWorkFlowTarget;
                // A type target of the same model covers this device.
                if (other.DeviceModel == this.Model)
                {
                    return true;
                }
            }
            else if (target is WorkFlowTargets.SerialWorkFlowTarget)
            {
                var other = target as WorkFlowTargets.SerialWorkFlowTarget;
                // A serial-only target overlaps when the serials match ignoring case, whatever the
                // model.
                if (other.Serial.Equals(this.Serial, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns serialized data.
        /// </summary>
        /// <param name="info">SerializationInfo to populate with data.</param>
        /// <param name="context">Serialization destination.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Only serial and model are stored. The device name is looked up again from Model when
            // the target is read back.
            info.AddValue(SerialPropertyString, this.Serial);
            info.AddValue(ModelPropertyString, this.Model);
        }

        /// <summary>
        /// Determines if the WorkFlowTarget is equal to an object.
        /// </summary>
        /// <param name="obj">Object to compare to.</param>
        /// <returns>True if the WorkFlowTarget is equal to the passed in object.</returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as DeviceAndSerialWorkFlowTarget);
        }

        /// <summary>
        /// Determines if another DeviceAndSerialWorkFlowTarget is equal to this instance.
        /// </summary>
        /// <param name="other">The other object to compare to this instance.</param>
        /// <returns>Whether the other object is equal to this instance.</returns>
        public bool Equals(DeviceAndSerialWorkFlowTarget other)
        {
            if (other == null)
                return false;

            // The ID is not compared, and serial case is ignored: "a1" and "A1" of the same model
            // are equal.
            return (this.Model == other.Model && string.Equals(this.Serial, other.Serial, StringComparison.OrdinalIgnoreCase));
        }

        #endregion //Methods
    }
}
