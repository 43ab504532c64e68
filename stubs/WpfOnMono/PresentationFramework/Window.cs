// Stand-in for WPF's windows and modal dialogs under Mono (test runs only): a window is in its application's Windows from
// its creation until it closes. No window is shown, so a test plays the user: the handler it sets in User gets each window
// as ShowDialog shows it and fills and clicks it as a person would (none set: the dialog closes with no result, false). As in WPF,
// setting DialogResult while the dialog shows closes it: OnClosing raises Closing, a handler that cancels keeps it open with
// no result, and ShowDialog returns the result (false for none, as WPF).
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace System.Windows
{
    public partial class Window
    {
        /// <summary>The user of a test run: gets each window that ShowDialog shows.</summary>
        public static Action<Window> User;

        private bool _showingAsDialog; // WPF's own name: the program reads it (IsModal)
        private bool? dialogResult;

        public Window()
        {
            Application.Current?.Windows.Add(this);
        }

        public bool? DialogResult
        {
            get { return dialogResult; }
            set
            {
                dialogResult = value;
                if (!_showingAsDialog)
                    return;
                var e = new CancelEventArgs();
                OnClosing(e);
                if (e.Cancel)
                    dialogResult = null;
                else
                    Close();
            }
        }

        public bool? ShowDialog()
        {
            dialogResult = null;
            _showingAsDialog = true;
            User?.Invoke(this);
            Close();
            return dialogResult ??= false;
        }

        public void Close()
        {
            _showingAsDialog = false;
            Application.Current?.Windows.Remove(this);
        }

        protected virtual void OnClosing(CancelEventArgs e)
        {
            Closing?.Invoke(this, e);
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
