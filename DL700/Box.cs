using System.Diagnostics;

namespace LORRIRIA
{
    /// <summary>
    /// Simple boxed class to wrap value types so they can be bound in a control using computed properties.
    /// </summary>
    [DebuggerDisplay("DBox: {Value}")]
    public class Box<T> : NoisyNotifyPropertyChangedBase where T : struct
    {
        public T _value;
        public T Value 
        { 
            get { return _value; }
            set
            {
                // Skipping equal values keeps bindings from getting change notifications when
                // nothing changed.
                if (_value.Equals(value))
                    return;
                _value = value;
                OnPropertyChanged("Value");
            }
        }
    }
}
