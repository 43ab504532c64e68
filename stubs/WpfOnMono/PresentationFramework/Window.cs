// Stand-in for WPF's modal dialogs under Mono (test runs only): nothing is shown. ShowDialog runs what is queued on the
// calling thread's dispatcher, as WPF's modal loop does (what the user does in the dialog: a test queues it), until the
// dialog's DialogResult is set or it is closed, or nothing is left to run, and returns its DialogResult. While it is shown
// the dialog is among its owner's OwnedWindows and WPF's _showingAsDialog is set (the program reads it).
using System.Collections;
using System.Collections.Generic;
using System.Windows.Threading;

namespace System.Windows
{
    public partial class Window
    {
        private bool _showingAsDialog;
        private DispatcherFrame modalFrame;
        private bool? dialogResult;

        public bool? DialogResult
        {
            get { return dialogResult; }
            set { dialogResult = value; if (_showingAsDialog) Close(); }
        }

        public WindowCollection OwnedWindows { get { return field ??= new WindowCollection(); } }

        public void Close()
        {
            if (modalFrame != null) modalFrame.Continue = false;
        }

        public bool? ShowDialog()
        {
            Owner?.OwnedWindows.Add(this);
            var frame = modalFrame = new DispatcherFrame();
            _showingAsDialog = true;
            try
            {
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new Action(() => frame.Continue = false));
                Dispatcher.PushFrame(frame);
            }
            finally
            {
                _showingAsDialog = false;
                modalFrame = null;
                Owner?.OwnedWindows.Remove(this);
            }
            return dialogResult;
        }
    }

    public sealed class WindowCollection : ICollection
    {
        private readonly List<Window> windows = new List<Window>();

        public int Count { get { return windows.Count; } }

        public Window this[int index] { get { return windows[index]; } }

        public bool IsSynchronized { get { return false; } }

        public object SyncRoot { get { return windows; } }

        public void CopyTo(Array array, int index) { ((ICollection)windows).CopyTo(array, index); }

        public IEnumerator GetEnumerator() { return windows.ToArray().GetEnumerator(); }

        internal void Add(Window window) { windows.Add(window); }

        internal void Remove(Window window) { windows.Remove(window); }
    }
}
