// Stand-in for WPF's modal dialogs under Mono (test runs only): no window is shown, so a test plays the user: the handler
// it sets in User gets each window as ShowDialog shows it and fills and clicks it as a person would (none set: the dialog
// closes with no result). As in WPF, setting DialogResult while the dialog shows closes it: OnClosing raises Closing, a
// handler that cancels keeps it open with no result, and ShowDialog returns the result.
using System.ComponentModel;

namespace System.Windows
{
    public partial class Window
    {
        /// <summary>The user of a test run: gets each window that ShowDialog shows.</summary>
        public static Action<Window> User;

        private bool showingAsDialog;
        private bool? dialogResult;

        public bool? DialogResult
        {
            get { return dialogResult; }
            set
            {
                dialogResult = value;
                if (!showingAsDialog)
                    return;
                var e = new CancelEventArgs();
                OnClosing(e);
                if (e.Cancel)
                    dialogResult = null;
                else
                    showingAsDialog = false;
            }
        }

        public bool? ShowDialog()
        {
            dialogResult = null;
            showingAsDialog = true;
            User?.Invoke(this);
            showingAsDialog = false;
            return dialogResult;
        }

        protected virtual void OnClosing(CancelEventArgs e)
        {
            Closing?.Invoke(this, e);
        }
    }
}
