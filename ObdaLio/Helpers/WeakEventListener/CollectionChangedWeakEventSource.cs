using System.Collections.Specialized;

namespace ObdaLio.Helpers.WeakEventListener
{
    /// <summary>
    /// Relays the CollectionChanged event of a source collection without the source holding on to the listeners.
    /// </summary>
    public class CollectionChangedWeakEventSource
    {
        /// <summary>
        /// The single hooked listener. It reaches this relay only weakly, so the source collection
        /// does not keep the relay alive.
        /// </summary>
        private WeakEventListener<CollectionChangedWeakEventSource, NotifyCollectionChangedEventArgs> _listener;

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Listens to <paramref name="source"/> from now on (and no longer to the previous source); null stops listening.
        /// </summary>
        public void SetEventSource(INotifyCollectionChanged source)
        {
            // Unhooks the previous source first, so at most one source is ever hooked. Passing the
            // same source again hooks it once.
            if (_listener != null)
            {
                _listener.Detach();
                _listener = null;
            }

            if (source == null)
                return;

            _listener = new WeakEventListener<CollectionChangedWeakEventSource, NotifyCollectionChangedEventArgs>(this,
                (me, sender, e) => me.OnCollectionChanged(sender, e),
                l => source.CollectionChanged -= l.OnEvent);
            source.CollectionChanged += _listener.OnEvent;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Copied to a local so an unsubscribe between the null check and the call cannot null
            // it.
            NotifyCollectionChangedEventHandler handler = CollectionChanged;
            if (handler != null)
                handler(sender, e);
        }
    }
}
