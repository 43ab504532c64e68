/*
 * Shows a modal progress window while a DoWorkEventHandler supplied by the caller runs on a
 * BackgroundWorker. The caller sets properties such as SupportsCancellation and then calls
 * RunWorkerThreadShowDialog. That method stores the handler, the argument and the UI culture, then
 * blocks in ShowDialog, and the worker starts only once the window content has rendered. Progress
 * reports update the bar and the Status and Details texts. Completion stores Error or Result and
 * sets DialogResult, which closes the window. While the worker is busy, closing is refused and,
 * where allowed, turned into a cancellation request.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using BackgroundWorker = System.ComponentModel.BackgroundWorker;
using DoWorkEventArgs = System.ComponentModel.DoWorkEventArgs;

namespace ObdaLio
{
    /// <summary>
    /// Interaction logic for ProgressDialog.xaml
    /// </summary>
    public partial class ProgressDialog : IconlessWindow
    {
        public static readonly System.Windows.DependencyProperty StatusProperty =
            System.Windows.DependencyProperty.Register("Status", typeof(string), typeof(ProgressDialog),
                new System.Windows.UIPropertyMetadata(string.Empty));

        public static readonly System.Windows.DependencyProperty DetailsProperty =
            System.Windows.DependencyProperty.Register("Details", typeof(string), typeof(ProgressDialog),
                new System.Windows.UIPropertyMetadata(string.Empty));

        public static readonly System.Windows.DependencyProperty SupportsCancellationProperty =
            System.Windows.DependencyProperty.Register("SupportsCancellation", typeof(bool), typeof(ProgressDialog),
                new System.Windows.UIPropertyMetadata(false));

        public static readonly System.Windows.DependencyProperty IsIndeterminateProperty =
            System.Windows.DependencyProperty.Register("IsIndeterminate", typeof(bool), typeof(ProgressDialog),
                new System.Windows.UIPropertyMetadata(false));

        public static readonly System.Windows.DependencyProperty CancelTextProperty =
            System.Windows.DependencyProperty.Register("CancelText", typeof(string), typeof(ProgressDialog),
                new System.Windows.UIPropertyMetadata(Properties.Resources.Stop));

        private readonly BackgroundWorker worker;
        /// <summary>
        /// uiCulture, taskArgument and workerCallback are set on the UI thread by
        /// RunWorkerThreadShowDialog before ShowDialog, and are read on the worker thread.
        /// </summary>
        private CultureInfo uiCulture;
        private object taskArgument;
        /// <summary>
        /// Set when cancellation is requested, not when the handler actually stops. The work stops
        /// only if the handler checks CancellationPending on the worker it receives as sender.
        /// </summary>
        private bool cancelled;
        private Exception error;
        private object result;
        private DoWorkEventHandler workerCallback;

        public string Status
        {
            get { return GetValue(StatusProperty).ToString(); }
            set { SetValue(StatusProperty, value); }
        }

        public string Details
        {
            get { return GetValue(DetailsProperty).ToString(); }
            set { SetValue(DetailsProperty, value); }
        }

        public bool SupportsCancellation
        {
            get { return (bool)GetValue(SupportsCancellationProperty); }
            set { SetValue(SupportsCancellationProperty, value); }
        }

        public bool Cancelled
        {
            get { return cancelled; }
        }

        public bool IsIndeterminate
        {
            get { return (bool)GetValue(IsIndeterminateProperty); }
            set { SetValue(IsIndeterminateProperty, value); }
        }

        public string CancelText
        {
            get { return GetValue(CancelTextProperty).ToString(); }
            set { SetValue(CancelTextProperty, value); }
        }

        public Exception Error
        {
            get { return error; }
        }

        public object Result
        {
            get { return result; }
        }

        public ProgressDialog(string message, bool showBar = true)
            :this()
        {
            this.txtStatus.Text = message;
            // With showBar false, the status text is taken out of the stacky panel and made the
            // window's whole content, replacing what was there before. The window becomes a fixed
            // 100 by 50 size with the text centred.
            if (!showBar)
            {
                this.SizeToContent = System.Windows.SizeToContent.Manual;
                this.Height = 50;
                this.Width = 100;
                this.txtStatus.Width = 100;
                this.stacky.Children.Remove(this.txtStatus);
                this.Content = this.txtStatus;
                this.txtStatus.TextAlignment = System.Windows.TextAlignment.Center;
                this.txtStatus.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                this.txtStatus.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                this.InvalidateMeasure();
            }
        }

        public ProgressDialog()
        {
            InitializeComponent();

            // The worker reports progress and accepts cancellation. It is disposed when the window
            // closes.
            worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += worker_DoWork;
            worker.ProgressChanged += worker_ProgressChanged;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
        }

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            // Starting here, rather than before ShowDialog, means the window is already shown when
            // the worker begins reporting.
            worker.RunWorkerAsync(taskArgument);
        }

        private void btnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Cancel();
        }

        private void Cancel()
        {
            btnCancel.IsEnabled = false;
            // Status and Details are set through the dispatcher queue. The button stays disabled,
            // so it cannot send a second request.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new SendOrPostCallback(delegate
            {
                Status = Properties.Resources.StoppingEllipsis;
                Details = string.Empty;
            }), null);
            worker.CancelAsync();
            cancelled = true;
        }

        public bool RunWorkerThreadShowDialog(DoWorkEventHandler workHandler)
        {
            return RunWorkerThreadShowDialog(workHandler, null);
        }

        public bool RunWorkerThreadShowDialog(DoWorkEventHandler workHandler, object argument)
        {
            // Without cancellation the window has no title bar, so there is no close button to
            // click.
            if (!SupportsCancellation)
                WindowStyle = System.Windows.WindowStyle.None;
            uiCulture = CultureInfo.CurrentUICulture;
            taskArgument = argument;
            workerCallback = workHandler;

            bool? ret = ShowDialog();
            // A null DialogResult counts as false, so only a run that ended without error and
            // without cancellation returns true.
            return ret.HasValue ? ret.Value : false;
        }

        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Runs on a thread-pool thread. It takes the UI culture captured on the UI thread,
                // so resource lookups in the handler use the same language.
                Thread.CurrentThread.CurrentUICulture = uiCulture;
                workerCallback(sender, e);
            }
            catch
            {
                // On an exception the cancel button is disabled through the dispatcher, because
                // this thread cannot touch controls. The exception is then rethrown, so the worker
                // passes it to worker_RunWorkerCompleted as e.Error.
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new SendOrPostCallback(delegate
                {
                    this.btnCancel.SetValue(System.Windows.UIElement.IsEnabledProperty, false);
                }), null);
                throw;
            }
        }

        private void worker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // When called off the UI thread, the call is re-sent to the dispatcher and waits until
            // it has been handled there.
            if (!Dispatcher.CheckAccess())
            {
                System.ComponentModel.ProgressChangedEventHandler method = worker_ProgressChanged;
                Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.SystemIdle, method,
                                                new object[] { sender, e });
            }
            else
            {
                // A negative percentage leaves the bar where it is, so a report can change only
                // the texts.
                if (e.ProgressPercentage >= 0)
                    progressBar.Value = e.ProgressPercentage;
                // A string array gives Status at index 0 and Details at index 1, and needs at
                // least two elements. Any other non-null state replaces only Details with its
                // ToString text, and null changes no text.
                string[] array = e.UserState as string[];
                if (array != null)
                {
                    Status = array[0];
                    Details = array[1];
                }
                else if (e.UserState != null)
                {
                    Details = e.UserState.ToString();
                }
            }
        }

        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                System.ComponentModel.RunWorkerCompletedEventHandler handler = worker_RunWorkerCompleted;
                Dispatcher.Invoke(handler, System.Windows.Threading.DispatcherPriority.SystemIdle,
                                                new object[] { sender, e });
                return;
            }

            // Result is read only when there was no error and no cancellation, because
            // RunWorkerCompletedEventArgs.Result throws in those cases.
            if (e.Error != null)
                error = e.Error;
            else if (!e.Cancelled)
                result = e.Result;
            progressBar.Value = progressBar.Maximum;
            btnCancel.IsEnabled = false;
            // Setting DialogResult closes the window through OnClosing and ends ShowDialog. It is
            // true only when error is null and e.Cancelled is false.
            DialogResult = error == null && !e.Cancelled;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // The window closes only when the worker is idle, and then the handler reference is
            // dropped and the worker is disposed. Otherwise the close is cancelled. If
            // cancellation is supported and not yet requested, a cancel is sent, and the window
            // closes later when worker_RunWorkerCompleted sets DialogResult. Without cancellation
            // support the close request is simply refused.
            if (!worker.IsBusy)
            {
                workerCallback = null;
                worker.Dispose();
                base.OnClosing(e);
            }
            else
            {
                if (!cancelled && SupportsCancellation)
                    Cancel();
                e.Cancel = true;
            }
        }
    }
}
