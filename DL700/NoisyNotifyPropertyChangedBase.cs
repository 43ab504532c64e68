/*
 * Base class that raises PropertyChanged for derived types, keeping subscribers in a public
 * delegate field behind explicit event accessors.
 */
using System;
using System.ComponentModel;
using LORRIRIA.Security;

namespace LORRIRIA
{
    [Serializable]
    public class NoisyNotifyPropertyChangedBase: INotifyPropertyChanged
    {
        public PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }

        protected void OnPropertyChanged( string propertyName )
        {
            // Copying the delegate to a local first means that a handler removed on another thread
            // between the null check and the call cannot cause a null invocation.
            var propertyChanged = _propertyChanged;
            if( propertyChanged != null )
                propertyChanged( this, new PropertyChangedEventArgs( propertyName ) );
        }
    }
}
