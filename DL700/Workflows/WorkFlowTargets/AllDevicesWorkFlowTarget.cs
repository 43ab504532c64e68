using System;

namespace LORRIRIA.Workflows.WorkFlowTargets
{
    /// <summary>
    /// Represents all of the devices supported by the program.
    /// </summary>
    [Serializable]
    public class AllDevicesWorkFlowTarget : WorkFlowTarget, IEquatable<AllDevicesWorkFlowTarget>
    {
        #region Constructors

        /// <summary>
        /// Creates the target of every device.
        /// </summary>
        public AllDevicesWorkFlowTarget()
        {
        }

        /// <summary>
        /// Constructor to handle deserializing.
        /// </summary>
        protected AllDevicesWorkFlowTarget(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
        #endregion //Constructors

        #region Properties

        /// <summary>
        /// The name to be displayed in the UI when an instance of this class is used.
        /// </summary>
        public override string Name
        {
            // Read from resources on each access, so it follows the current UI language.
            get { return Properties.WorkflowsRes.AllTargetName; }
        }
        #endregion //Properties

        #region Methods
        /// <summary>
        /// Returns if the given device matches the WorkflowTarget.
        /// </summary>
        /// <param name="d">The device being checked for a match.</param>
        /// <returns>True if the given device matches the WorkflowTarget.</returns>
        public override bool IncludeInRule(VelleNix.Device d)
        {
            //Always include every device
            return true;
        }

        /// <summary>
        /// Returns a description of the WorkflowTarget.
        /// </summary>
        /// <returns>A description of the WorkflowTarget.</returns>
        public override string GetDescription()
        {
            // This target has no settings to describe, so its name serves as the description.
            return this.Name;
        }

        /// <summary>
        /// Returns a copy of the WorkflowTarget.
        /// </summary>
        /// <returns>A copy of the WorkflowTarget.</returns>
        public override WorkFlowTarget Clone()
        {
            //Static value, so no real worry with duplicates
            return this;
        }

        /// <summary>
        /// Determines if the WorkFlowTarget is similar to another WorkFlowTarget.
        /// </summary>
        /// <param name="target">WorkFlowTarget to compare to.</param>
        /// <returns>True if the WorkFlowTarget is similar to the passed in WorkFlowTarget.</returns>
        public override bool IsSimilar(WorkFlowTarget target)
        {
            // Any target counts as similar, whatever its type.
            return true;
        }

        /// <summary>
        /// Determines if the WorkFlowTarget is equal to an object.
        /// </summary>
        /// <param name="obj">Object to compare to.</param>
        /// <returns>True if the WorkFlowTarget is equal to the passed in object.</returns>
        public override bool Equals(object obj)
        {
            // Any other AllDevicesWorkFlowTarget is equal; null and other types are not.
            return this.Equals(obj as AllDevicesWorkFlowTarget);
        }

        /// <summary>
        /// Gets the hash code for this instance.
        /// </summary>
        /// <returns>Hash code for this instance.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Determines if another AllDevicesWorkFlowTarget is equal to this instance.
        /// </summary>
        /// <param name="other">The other object to compare to this instance.</param>
        /// <returns>Whether the other object is equal to this instance.</returns>
        public bool Equals(AllDevicesWorkFlowTarget other)
        {
            // The is check is false for null, so Equals(null) returns false.
            return other is AllDevicesWorkFlowTarget;
        }
        #endregion //Methods
    }
}
