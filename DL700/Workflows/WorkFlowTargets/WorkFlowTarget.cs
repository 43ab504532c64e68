/*
 * Serves as the abstract base for workflow targets, which decide which devices a rule applies to.
 * Subclasses supply IncludeInRule, and GetTargets combines it with ownership and connection checks
 * over DeviceFactory.Devices. Targets sort by Name.
 */
using VelleNix;
using MTCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace LORRIRIA.Workflows.WorkFlowTargets
{
    public abstract class WorkFlowTarget : NotifyPropertyChangedBase, IComparable, ISerializable
    {
        protected WorkFlowTarget()
        {
        }

        protected WorkFlowTarget(SerializationInfo info, StreamingContext context)
        {
        }

        public abstract string Name { get; }

        public virtual string ShortName => Name;

        /// <summary>
        /// A null argument sorts this target after it. An argument that is not a WorkFlowTarget
        /// makes the cast throw InvalidCastException. Names are compared culture-sensitively.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
                return 1;

            var otherTarget = (WorkFlowTarget)obj;

            return String.Compare(this.Name, otherTarget.Name);
        }

        /// <summary>
        /// The filter is lazy, so each enumeration rereads the current device list. A device passes
        /// only if it is mine, COM-connected and accepted by the subclass rule.
        /// </summary>
        public IEnumerable<Device> GetTargets() => DeviceFactory.Devices.Where(val =>
        {
            if (Extensions.IsMine(val) && val.COMConnected && IncludeInRule(val))
                return true;
            return false;
        });

        public abstract bool IncludeInRule(Device d);

        public virtual bool IsValid() => true;

        public abstract WorkFlowTarget Clone();

        public abstract string GetDescription();

        public abstract bool IsSimilar(WorkFlowTarget target);

        /// <summary>
        /// Writes nothing by default; subclasses add their own entries.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context) { }
    }
}
