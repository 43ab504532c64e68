using System;
using System.Runtime.Serialization;
using System.Text;

namespace LORRIRIA.Workflows.WorkFlowTargets
{
    /// <summary>
    /// Specifies a datalogger DeviceID.
    /// </summary>
    [Serializable]
    public class DeviceIDWorkFlowTarget : WorkFlowTarget, IEquatable<DeviceIDWorkFlowTarget>
    {
        #region Constructor

        /// <summary>
        /// Creates a target without a device ID.
        /// </summary>
        public DeviceIDWorkFlowTarget()
        {
        }

        /// <summary>
        /// Constructor to handle deserializing.
        /// </summary>
        /// <param name="info">The SerializationInfo to populate with data.</param>
        /// <param name="context">The destination (see StreamingContext) for this serialization.</param>
        public DeviceIDWorkFlowTarget(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Only the DeviceID entry is read. Any other entry in the data is ignored.
            foreach (SerializationEntry e in info)
            {
                switch (e.Name)
                {
                    case DeviceIDPropertyString:
                        // Assigning through the property raises a change notification during
                        // deserialization as well.
                        this.DeviceID = info.GetString(e.Name);
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion //Constructor

        #region Fields

        /// <summary>
        /// String to use in the serialized data.
        /// </summary>
        public const string DeviceIDPropertyString = "DeviceID";

        private string _DeviceID;
        #endregion //Fields

        #region Properties

        /// <summary>
        /// String representing the DeviceID of the device.
        /// </summary>
        public string DeviceID
        {
            get { return this._DeviceID; }
            set
            {
                // An unchanged value returns early, so no notification is raised.
                if (value == this._DeviceID)
                    return;

                this._DeviceID = value;

                this.OnPropertyChanged(DeviceIDPropertyString);
            }
        }

        /// <summary>
        /// The name to be displayed in the UI when an instance of this class is used.
        /// </summary>
        public override string Name
        {
            // Every instance has the same resource text as its Name. GetDescription returns the ID
            // itself, and ShortName falls back to this Name.
            get { return LORRIRIA.Properties.WorkflowsRes.IDTargetName; }
        }
        #endregion //Properties

        #region Methods

        /// <summary>
        /// Returns a description of the WorkflowTarget.
        /// </summary>
        /// <returns>A description of the WorkflowTarget.</returns>
        public override string GetDescription()
        {
            // Null until an ID has been assigned.
            return this.DeviceID;
        }

        /// <summary>
        /// Returns if the WorkflowTarget has a valid configuration.
        /// </summary>
        /// <returns>Returns true if the WorkflowTarget has a valid configuration;otherwise, false.</returns>
        public override bool IsValid()
        {
            // A null, empty or whitespace ID makes the target unusable.
            return !string.IsNullOrWhiteSpace(this.DeviceID);
        }

        /// <summary>
        /// Returns if the given device matches the WorkflowTarget.
        /// </summary>
        /// <param name="d">The device being checked for a match.</param>
        /// <returns>True if the given device matches the WorkflowTarget.</returns>
        public override bool IncludeInRule(VelleNix.Device d)
        {
            // Ordinal, case-sensitive match against the device's ID.
            return this.DeviceID.Equals(d.ID);
        }

        /// <summary>
        /// Returns a copy of the WorkflowTarget.
        /// </summary>
        /// <returns>A copy of the WorkflowTarget.</returns>
        public override WorkFlowTarget Clone()
        {
            // The copy starts from the parameterless constructor and takes the ID through the
            // property.
            DeviceIDWorkFlowTarget d = new DeviceIDWorkFlowTarget();
            d.DeviceID = this.DeviceID;

            return d;
        }

        /// <summary>
        /// Determines if the WorkFlowTarget is similar to another WorkFlowTarget.
        /// </summary>
        /// <param name="target">WorkFlowTarget to compare to.</param>
        /// <returns>True if the WorkFlowTarget is similar to the passed in WorkFlowTarget.</returns>
        public override bool IsSimilar(WorkFlowTarget target)
        {
            if (target is AllDevicesWorkFlowTarget)
            {
                return true;
            }
            // "as" gives null for any other type, so the "is" test below also acts as a null
            // check. IDs are then compared ignoring case.
            var t = target as DeviceIDWorkFlowTarget;
            if (t is DeviceIDWorkFlowTarget)
                if (t.DeviceID.Equals(DeviceID, StringComparison.OrdinalIgnoreCase))
                    return true;
            return false;
        }

        /// <summary>
        /// Returns serialized data.
        /// </summary>
        /// <param name="info">SerializationInfo to populate with data.</param>
        /// <param name="context">Serialization destination.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base method is empty. Calling it means any entries it adds are also kept in this
            // target's data.
            base.GetObjectData(info, context);
            info.AddValue(DeviceIDPropertyString, this.DeviceID);
        }

        /// <summary>
        /// Determines if the WorkFlowTarget is equal to an object.
        /// </summary>
        /// <param name="obj">Object to compare to.</param>
        /// <returns>True if the WorkFlowTarget is equal to the passed in object.</returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as DeviceIDWorkFlowTarget);
        }

        /// <summary>
        /// Determines if another DeviceIDWorkFlowTarget is equal to this DeviceIDWorkFlowTarget.
        /// </summary>
        /// <param name="other">The other object to compare to this DeviceIDWorkFlowTarget.</param>
        /// <returns>Whether the other object is equal to this instance.</returns>
        public bool Equals(DeviceIDWorkFlowTarget other)
        {
            if (other == null)
                return false;

            // string.Equals treats two null IDs as equal and ignores case, so "ab" equals "AB".
            return string.Equals(this.DeviceID, other.DeviceID, StringComparison.OrdinalIgnoreCase);
        }

        #endregion //Methods
    }
}
