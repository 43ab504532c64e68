using System;
using System.ComponentModel;

namespace MTCommon
{
    /// <summary>
    /// Base of the models and view models that tell bindings when a property changes.
    /// Serializable (the models are saved with the binary formatter); the listeners are not saved.
    /// </summary>
    [Serializable]
    public abstract class NotifyPropertyChangedBase : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
