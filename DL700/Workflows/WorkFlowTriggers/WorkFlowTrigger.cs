/*
 * Abstract base for workflow triggers. It holds a target that decides which devices the trigger
 * applies to, an enabled flag, and a description that subclasses rebuild, and it raises change
 * notifications for each. The base serialization stores just the target under one key, and the
 * copy constructor clones that target. Triggers sort by Name.
 */
using System;
using System.Runtime.Serialization;
using System.Windows;
using VelleNix;
using LORRIRIA.Workflows.WorkFlowTargets;
using MTCommon;
using System;
using System.Runtime.Serialization;
using System.Windows;

using VelleNix;
using MTCommon;

namespace LORRIRIA.Workflows.WorkFlowTriggers
{
    /// <summary>
    /// Base class for all triggers. Provides basic data structure.
    /// </summary>
    public abstract class WorkFlowTrigger : NotifyPropertyChangedBase, IComparable, ISerializable
    {
        /// <summary>
        /// Serialization, deserialization, change notification and the null-target exception all
        /// use this one key, so they stay in step.
        /// </summary>
        private const string TargetPropertyString = "Target";

        #region Fields

        private string _Description;

        private WorkFlowTarget _Target;

        private bool _isEnabled;

        #endregion

        /// <summary>
        /// The title for the trigger type.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Produces an identical copy of this object.
        /// </summary>
        /// <returns></returns>
        public abstract WorkFlowTrigger Clone();

        protected WorkFlowTrigger()
        {
        }

        protected WorkFlowTrigger(WorkFlowTrigger trigger)
        {
            // Cloning keeps the two triggers from sharing one target object; a null target stays
            // null.
            this.Target = trigger.Target?.Clone();
        }

        protected WorkFlowTrigger(SerializationInfo info, StreamingContext context)
        {
            // Walks every stored entry and restores only the one named Target. If the stream lacks
            // that key, Target stays null.
            SerializationInfoEnumerator infoEnum = info.GetEnumerator();
            while (infoEnum.MoveNext())
            {
                SerializationEntry entry = infoEnum.Current;
                if (entry.Name == TargetPropertyString)
                {
                    this.Target = (WorkFlowTarget)info.GetValue(entry.Name, typeof(WorkFlowTarget));
                }
            }
        }

        #region Accessors

        public string Description
        {
            get
            {
                // Description is recomputed on every read, because subclasses set it from their
                // current state in UpdateDescription.
                UpdateDescription();
                return _Description;
            }
            protected set
            {
                if (value == _Description) return;
                _Description = value;

                base.OnPropertyChanged("Description");
            }
        }

        public WorkFlowTarget Target
        {
            get { return _Target; }
            set
            {
                // Casting both sides to object forces a reference comparison, so only a different
                // instance counts as a change.
                if ((Object)value == (Object)_Target) return;
                _Target = value;
                // The description is rebuilt before the change notification is raised.
                UpdateDescription();

                base.OnPropertyChanged(TargetPropertyString);
            }
        }

        /// <summary>
        /// Whether the trigger is active or not.
        /// </summary>
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (_isEnabled.Equals(value)) return;
                _isEnabled = value;

                base.OnPropertyChanged("IsEnabled");
            }
        }

        #endregion

        #region IComparable 

        public int CompareTo(object obj)
        {
            // A null argument ranks below this trigger. An argument that isn't a trigger throws
            // InvalidCastException on the cast.
            if (obj == null) return 1;

            var other = (WorkFlowTrigger)obj;
            // Ordering uses Name alone, with a culture-sensitive comparison.
            return String.Compare(this.Name, other.Name);
        }

        #endregion

        /// <summary>
        /// Whether the trigger is valid. The base implementation always returns true.
        /// </summary>
        /// <returns></returns>
        public virtual bool IsValid()
        {
            return true;
        }


        #region Target Testing

        /// <summary>
        /// Tests whether the device is targeted by this Workflow's target profile.
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public bool TestTarget(Device d)
        {
            // A trigger without a target can't test devices, so this throws, naming Target as the
            // parameter.
            if (this.Target == null)
                throw new ArgumentNullException(TargetPropertyString);

            return this.Target.IncludeInRule(d);
        }

        #endregion

        /// <summary>
        /// Subclasses override this hook to set Description; the base leaves Description unchanged.
        /// </summary>
        protected virtual void UpdateDescription() { }

        #region ISerializable Members

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Only the target is written here, so an override that adds data should call this base
            // to keep the target stored.
            info.AddValue(TargetPropertyString, this.Target);
        }

        #endregion

    }
}
