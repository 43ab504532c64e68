/*
 * Forms an abstract synchronous trigger holding one double threshold, stored under the key
 * "Value". Changing Value raises a notification and rebuilds the description, and the value is
 * written after the base data when serializing.
 */
using VelleNix;
using System;
using System.Runtime.Serialization;

namespace LORRIRIA.Workflows.WorkFlowTriggers
{
    [Serializable]
    public abstract class SingleDoubleWorkFlowTrigger : SyncWorkFlowTrigger
    {
        private const string ValuePropertyString = "Value";

        private double _Value;

        protected SingleDoubleWorkFlowTrigger(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // A missing "Value" entry leaves Value at 0.0, and the setter then returns early
            // without notifying.
            foreach (SerializationEntry sle in info)
            {
                switch (sle.Name)
                {
                    case ValuePropertyString:
                        Value = info.GetDouble(sle.Name);
                        break;
                }
            }
        }

        public double Value
        {
            get => _Value;

            set
            {
                // NaN never equals itself, so assigning NaN always notifies and refreshes the
                // description, even when Value is already NaN.
                if (value == _Value)
                    return;

                _Value = value;

                OnPropertyChanged(ValuePropertyString);

                UpdateDescription();
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data is written first so entries added by the base class travel alongside
            // "Value".
            base.GetObjectData(info, context);
            info.AddValue(ValuePropertyString, Value);
        }
    }
}
