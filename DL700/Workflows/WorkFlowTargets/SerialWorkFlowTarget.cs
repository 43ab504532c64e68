/*
 * Describes a workflow target that matches devices by serial number. The serial is saved and
 * restored through ISerializable under the key "Serial", and each change raises a property-change
 * notification. The same serial drives device matching in IncludeInRule, the display text,
 * validity, cloning and the similarity and equality checks.
 */
using System;
using System.Runtime.Serialization;

namespace LORRIRIA.Workflows.WorkFlowTargets
{
    [Serializable]
    public class SerialWorkFlowTarget : WorkFlowTarget, IEquatable<SerialWorkFlowTarget>
    {
        /// <summary>
        /// Serves as the serialization key in both directions and as the property name passed to
        /// change notifications.
        /// </summary>
        private const string SerialPropertyString = "Serial";

        private string _Serial;

        public SerialWorkFlowTarget()
        {
        }

        protected SerialWorkFlowTarget(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Entries are matched by name, so any extra base entries are ignored. If no "Serial"
            // entry is present, Serial stays null and IsValid returns false.
            foreach (SerializationEntry sle in info)
            {
                switch (sle.Name)
                {
                    case SerialPropertyString:
                        Serial = info.GetString(sle.Name);
                        break;
                }
            }
        }

        public override string Name => LORRIRIA.Properties.WorkflowsRes.SerialTargetName;

        public string Serial
        {
            get => _Serial;

            set
            {
                // String == is ordinal and case-sensitive, so changing "abc" to "ABC" still stores
                // the new value and raises a notification.
                if (value == _Serial)
                    return;

                _Serial = value;

                OnPropertyChanged(SerialPropertyString);
            }
        }

        /// <summary>
        /// Case is ignored under the invariant culture, so a device reporting "ab12" is included
        /// for Serial "AB12".
        /// </summary>
        public override bool IncludeInRule(VelleNix.Device d) => d.SerialNumber.Equals(Serial, StringComparison.InvariantCultureIgnoreCase);

        public override string GetDescription() => Serial;

        public override bool IsValid() => !String.IsNullOrWhiteSpace(Serial);

        /// <summary>
        /// The clone gets only Serial, set through the property, so the new instance raises its own
        /// change notification.
        /// </summary>
        public override WorkFlowTarget Clone() => new SerialWorkFlowTarget { Serial = Serial };

        /// <summary>
        /// Any all-devices target counts as overlapping. A serial or device-and-serial target
        /// overlaps only when its serial equals this one, ignoring case.
        /// </summary>
        public override bool IsSimilar(WorkFlowTarget target)
        {
            if (target is AllDevicesWorkFlowTarget)
                return true;
            if (target is DeviceAndSerialWorkFlowTarget && (target as DeviceAndSerialWorkFlowTarget).Serial.Equals(Serial, StringComparison.OrdinalIgnoreCase))
                return true;
            if (target is SerialWorkFlowTarget && (target as SerialWorkFlowTarget).Serial.Equals(Serial, StringComparison.OrdinalIgnoreCase))
                return true;
            return false;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context) => info.AddValue(SerialPropertyString, Serial);

        public override bool Equals(object obj) => Equals(obj as SerialWorkFlowTarget);

        public bool Equals(SerialWorkFlowTarget other)
        {
            if (other == null)
                return false;
            // Two targets whose serials are both null compare equal.
            return String.Equals(Serial, other.Serial, StringComparison.OrdinalIgnoreCase);
        }
    }
}
