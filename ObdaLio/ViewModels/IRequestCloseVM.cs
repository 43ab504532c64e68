using System;

namespace ObdaLio.ViewModels
{
    /// <summary>
    /// A view model that asks the window showing it to close (see ApplicationWindowBase).
    /// </summary>
    public interface IRequestCloseVM
    {
        /// <summary>
        /// The window listening to this event is expected to close when it is raised.
        /// </summary>
        event EventHandler RequestClose;
    }
}
