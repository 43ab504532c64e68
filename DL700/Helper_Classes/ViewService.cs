using System;
using System.Windows;
using System.Windows.Interop;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// This class acts as a window manager for a main parent window, does not require any unused constructors
    /// </summary>
    public sealed class ViewService : IViewService
    {
        #region Fields
        // The parent window for the ViewService object
        private Window _parent;

        // A reference to the parent window's handle
        private readonly IntPtr _handle;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor instance of the ViewService object
        /// </summary>
        /// <param name="parent">The parent window that handles all windows in this class</param>
        public ViewService(Window parent)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            this._parent = parent;
            // Handle is read once and kept. If the parent's window source has not been created
            // yet, for example before it is first shown, this stays IntPtr.Zero.
            _handle = new WindowInteropHelper(parent).Handle;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the reference to the parent window
        /// </summary>
        public Window Parent
        {
            get { return _parent; }
        }

        /// <summary>
        /// Gets the reference to the parent window's handle
        /// </summary>
        public IntPtr Handle
        {
            get { return _handle; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Displays a modal dialog
        /// </summary>
        /// <param name="dialog">Window to be displayed as a modal dialog</param>
        public bool? ShowDialog(Window dialog)
        {
            bool? result = null;

            // Invoke runs the delegate synchronously on the parent's UI thread, so callers on
            // other threads can use this. The dialog must belong to that same thread, or setting
            // Owner throws.
            this._parent.Dispatcher.Invoke(new Action(delegate()
            {
                dialog.Owner = this._parent;
                // ShowDialog blocks until the dialog closes, so the caller waits too. The result
                // is read only after Invoke returns.
                result = dialog.ShowDialog();
            }));

            return result;
        }

        /// <summary>
        /// Displays a non-modal dialog window
        /// </summary>
        /// <param name="dialog">Window to be displayed as non-modal</param>
        /// <param name="closeHandler">The EventHandler that handles the Closed event of the window</param>
        public void Show(Window dialog, EventHandler closeHandler)
        {
            this._parent.Dispatcher.Invoke(new Action(delegate()
            {
                dialog.Owner = this._parent;
                // The handler is attached before Show. Each call adds it again, so showing the
                // same window twice subscribes twice.
                dialog.Closed += closeHandler;
                dialog.Show();
            }));
        }

        /// <summary>
        /// Displays a messagebox 
        /// </summary>
        public MessageBoxResult ShowMessage(string text, string caption)
        {
            return this.ShowMessage(text, caption, MessageBoxButton.OK);
        }

        /// <summary>
        /// Displays a messagebox as a modal window for a parent window
        /// </summary>
        public MessageBoxResult ShowMessage(string text, string caption, MessageBoxButton button)
        {
            MessageBoxResult result = MessageBoxResult.None;
            // MessageBox.Show is given no owner window here.
            this._parent.Dispatcher.Invoke(new Action(() => result = MessageBox.Show(text, caption, button)));
            return result;
        }

        /// <summary>
        /// Close the parent window
        /// </summary>
        /// <param name="dialogResult">close the window with a dialog result</param>
        public void Close(bool dialogResult = true)
        {
            this._parent.Dispatcher.Invoke(new Action(delegate()
            {
                // Setting DialogResult on a modal window closes it and makes its ShowDialog return
                // that value. On a non-modal window it throws, so Close is used instead.
                if (this._parent.IsModal())
                {
                    this._parent.DialogResult = dialogResult;
                    return;
                }
                this._parent.Close();
                
            }));
        }
        #endregion
    }
}
