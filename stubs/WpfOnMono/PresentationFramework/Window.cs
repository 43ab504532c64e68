// Stand-in for WPF's windows under Mono (test runs only): a window is in its application's Windows from its creation until
// it closes, and ShowDialog, as WPF's modal loop, runs what is queued on the thread's dispatcher (where a test puts the user's
// input, with BeginInvoke) until the dialog is answered (DialogResult, which closes it) or closed, and returns its
// DialogResult; once nothing more is queued it ends unanswered, as a dialog the user closed.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Threading;

namespace System.Windows
{
    public partial class Window
    {
        private DispatcherFrame modal;
        private bool? dialogResult;
        private bool _showingAsDialog; // WPF's own name: the program reads it (IsModal)

        public Window()
        {
            Application.Current?.Windows.Add(this);
        }

        public bool? DialogResult
        {
            get { return dialogResult; }
            set { dialogResult = value; Close(); }
        }

        public bool? ShowDialog()
        {
            var frame = modal = new DispatcherFrame();
            _showingAsDialog = true;
            Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new Action(() => frame.Continue = false));
            Dispatcher.PushFrame(frame);
            modal = null;
            _showingAsDialog = false;
            return dialogResult;
        }

        public void Close()
        {
            if (modal != null)
                modal.Continue = false;
            Application.Current?.Windows.Remove(this);
        }
    }

    public class WindowCollection : IEnumerable
    {
        private readonly List<Window> windows = new List<Window>();

        internal void Add(Window window) { lock (windows) windows.Add(window); }

        internal void Remove(Window window) { lock (windows) windows.Remove(window); }

        public IEnumerator GetEnumerator() { lock (windows) return windows.ToArray().GetEnumerator(); }
    }
}
