using VelleNix;
using LORRIRIA.PrivateLabel;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LORRIRIA.Workflows.WorkFlowTargets
{
    /// <summary>
    /// Specifies a datalogger DeviceModel.
    /// </summary>
    [Serializable]
    public class DeviceTypeWorkFlowTarget : WorkFlowTarget, IEquatable<DeviceTypeWorkFlowTarget>
    {
        #region Constructor

        /// <summary>
        /// Runs once, before the type is first used. Devices holds whatever the private-label
        /// information listed at that moment.
        /// </summary>
        static DeviceTypeWorkFlowTarget()
        {
            DeviceTypeWorkFlowTarget.Devices = LORRIRIA.PrivateLabel.PrivateLabel.LabelingInformation.GetSupportedDevicesList();
        }

        /// <summary>
        /// Creates a target for every datalogger of the given model.
        /// </summary>
        public DeviceTypeWorkFlowTarget(Device.DeviceModel model)
        {
            // Set through the property so that _modelName is filled.
            this.DeviceModel = model;
        }

        /// <summary>
        /// Protected constructor to handle deserializing.
        /// </summary>
        /// <param name="info">The SerializationInfo to populate with data.</param>
        /// <param name="context">The destination (see StreamingContext) for this serialization.</param>
        protected DeviceTypeWorkFlowTarget(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Entries are matched by name. Anything other than the model is ignored.
            foreach (SerializationEntry e in info)
            {
                switch (e.Name)
                {
                    case DeviceModelPropertyString:
                        this.DeviceModel = (Device.DeviceModel)info.GetValue(e.Name, typeof(Device.DeviceModel));
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion //Constructor

        #region Fields

        /// <summary>
        /// Supported device models and their names.
        /// </summary>
        public static Dictionary<Device.DeviceModel, string> Devices { get; private set; }

        /// <summary>
        /// The same key is used in serialized data and as the property-changed name.
        /// </summary>
        private const string DeviceModelPropertyString = "DeviceModel";

        /// <summary>
        /// This is the cached display name for the model, read by Name, ModelString and the
        /// connect-trigger description.
        /// </summary>
        private string _modelName;
        private Device.DeviceModel _DeviceModel;
        #endregion //Fields

        #region Properties

        /// <summary>
        /// The name to be displayed in the UI when an instance of this class is used.
        /// </summary>
        public override string Name
        {
            get { return string.Format(LORRIRIA.Properties.WorkflowsRes.TypeTargetNameFormat, _modelName); }
        }

        /// <summary>
        /// Specifies the datalogger model.
        /// </summary>
        public string ModelString
        {
            get { return this._modelName; }
        }

        /// <summary>
        /// Specifies the datalogger model.
        /// </summary>
        public Device.DeviceModel DeviceModel
        {
            get { return this._DeviceModel; }
            set
            {
                // An unchanged value returns early, so no notifications are raised and the lookup
                // is not repeated.
                if (value == this._DeviceModel)
                    return;

                this._DeviceModel = value;

                // Name is built from this name, so "Name" is raised too.
                this._modelName = LORRIRIA.PrivateLabel.PrivateLabel.LabelingInformation.GetDefaultDeviceName(value);

                this.OnPropertyChanged(DeviceModelPropertyString);
                this.OnPropertyChanged("Name");
            }
        }
        #endregion //Properties

        #region Methods
        /// <summary>
        /// Returns if the given device matches the WorkflowTarget.
        /// </summary>
        /// <param name="d">The device being checked for a match.</param>
        /// <returns>True if the given device matches the WorkflowTarget.</returns>
        public override bool IncludeInRule(Device d)
        {
            // Matches every device of the model, whatever its serial or ID.
            return d.ModelInformation.Model == this.DeviceModel;
        }

        /// <summary>
        /// Returns a description of the WorkflowTarget.
        /// </summary>
        /// <returns>A description of the WorkflowTarget.</returns>
        public override string GetDescription()
        {
            return this.Name;
        }

        /// <summary>
        /// Returns a copy of the WorkflowTarget.
        /// </summary>
        /// <returns>A copy of the WorkflowTarget.</returns>
        public override WorkFlowTarget Clone()
        {
            return new DeviceTypeWorkFlowTarget(this.DeviceModel);
        }

        /// <summary>
        /// Determines if the WorkFlowTarget is similar to another WorkFlowTarget.
        /// </summary>
        /// <param name="target">WorkFlowTarget to compare to.</param>
        /// <returns>True if the WorkFlowTarget is similar to the passed in WorkFlowTarget.</returns>
        public override bool IsSimilar(WorkFlowTarget target)
        {
            // Overlaps an all-devices target, a type target of the same model, or a
            // device-and-serial target of this model.
            if (target is AllDevicesWorkFlowTarget)
            {
                return true;
            }
            else if (target is DeviceTypeWorkFlowTarget && (target as DeviceTypeWorkFlowTarget).DeviceModel == this.DeviceModel)
            {
                return true;
            }
            else if (target is DeviceAndSerialWorkFlowTarget && (target as DeviceAndSerialWorkFlowTarget).Model == this.DeviceModel)
            {
                return true;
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
            // Only the model is stored. The display name is looked up again when the target is
            // read back.
            info.AddValue(DeviceModelPropertyString, this.DeviceModel);
        }

        /// <summary>
        /// Determines if the WorkFlowTarget is equal to an object.
        /// </summary>
        /// <param name="obj">Object to compare to.</param>
        /// <returns>True if the WorkFlowTarget is equal to the passed in object.</returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as DeviceTypeWorkFlowTarget);
        }

        /// <summary>
        /// Determines if another DeviceTypeWorkFlowTarget is equal to this instance.
        /// </summary>
        /// <param name="other">The other object to compare to this instance.</param>
        /// <returns>Whether the other object is equal to this instance.</returns>
        public bool Equals(DeviceTypeWorkFlowTarget other)
        {
            if (other == null)
                return false;

            // Equality depends on the model alone.
            return this.DeviceModel == other.DeviceModel;
        }

        #endregion //Methods
    }
}
