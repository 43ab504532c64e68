using System;

namespace ObdaLio.Helpers.WeakEventListener
{
    /// <summary>
    /// Handler hooked to an event source that reaches its target only through a weak reference, so the
    /// source does not keep the target alive; once the target is collected it unhooks itself.
    /// </summary>
    internal sealed class WeakEventListener<TTarget, TArgs> where TTarget : class
    {
        private readonly WeakReference _target;
        private readonly Action<TTarget, object, TArgs> _onEvent;
        private Action<WeakEventListener<TTarget, TArgs>> _detach;

        /// <param name="onEvent">Must not capture the target (that would keep it alive).</param>
        /// <param name="detach">Unhooks <see cref="OnEvent"/> from the source.</param>
        public WeakEventListener(TTarget target, Action<TTarget, object, TArgs> onEvent, Action<WeakEventListener<TTarget, TArgs>> detach)
        {
            _target = new WeakReference(target);
            _onEvent = onEvent;
            _detach = detach;
        }

        public void OnEvent(object sender, TArgs e)
        {
            // Resolved once into a local so the target cannot be collected between the check and
            // the call.
            TTarget target = _target.Target as TTarget;
            if (target != null)
                _onEvent(target, sender, e);
            else
                Detach();
        }

        public void Detach()
        {
            if (_detach != null)
            {
                _detach(this);
                // Cleared so Detach unhooks at most once, and later calls or events do nothing. It
                // also drops the closure that references the source.
                _detach = null;
            }
        }
    }
}
