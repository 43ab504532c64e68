/*
 * Shows an exception to the user and turns it into a text report. The constructor fills the
 * message and trace boxes from the exception chain, and loading writes the report to the temp
 * directory and shows its path. The report is uploaded on demand, or while closing when automatic
 * sending is on and no manual send happened, behind a cancellable progress dialog.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using LORRIRIA.ErrorReporting;
using LORRIRIA.Properties;
using ObdaLio;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for ErrorHandler.xaml
    /// </summary>
    public partial class ErrorHandler : Window
    {
        private Exception _WindowException;
        /// <summary>
        /// Set by a manual send, so that closing does not upload the same report a second time.
        /// </summary>
        private bool HasSentException;

        public ErrorHandler(Exception e)
        {
            _WindowException = e;
            InitializeComponent();

            txtMessage.Text = e.GetBaseException().Message;
            tbStackTrace.Text = e.Message + Environment.NewLine + e.StackTrace;
            Exception ie = e.InnerException;
            while (ie != null)
            {
                tbStackTrace.Text += Environment.NewLine + ie.Message + Environment.NewLine + ie.StackTrace;
                ie = ie.InnerException;
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (Settings.Default.AutomaticErrorSend && (!HasSentException))
            {
                ProgressDialog diag = new ProgressDialog(Properties.Resources.CheckingForASolutionEllipsis, true)
                {
                    SupportsCancellation = true,
                    CancelText = Properties.Resources.Cancel,
                    Title = string.Empty,
                    IsIndeterminate = true
                };
                diag.RunWorkerThreadShowDialog(BGErrorSend);
            }
        }


        private void Button_Click(Object sender, RoutedEventArgs e)
        {
            this.Close();
        }


        private void BGErrorSend(Object o, DoWorkEventArgs e)
        {
            // The pause gives the user two seconds to cancel in the progress dialog before
            // anything is uploaded; cancellation is checked only once, after the pause.
            Thread.Sleep(2000);
            if (((BackgroundWorker)o).CancellationPending) return;
            HTTPErrorReporter.SubmitErrorReport(SerializeException(_WindowException));
        }

        private void Window_Loaded(Object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Arrow;

            try
            {
                // If writing fails, the path panel stays hidden and the window remains usable.
                txtPath.Text = SerializeException(_WindowException, Path.GetTempPath());
                pnlDir.Visibility = Visibility.Visible;
            }
            catch { /*Nothing*/ }
        }

        /// <summary>
        /// Writes the report to the temp directory and reports only whether that threw; a missing
        /// directory writes nothing yet still returns true.
        /// </summary>
        public static bool TrySerializeException(Exception e)
        {
            try
            {
                SerializeException(e, Path.GetTempPath());
            }
            catch
            {
                return false;
            }

            return true;
        }

        public static string SerializeException(Exception e)
        {
            ExceptionXElement exceptionXElement = new ExceptionXElement(e);
            // The report has three parts, one after another on separate lines: a header with the
            // build string, the exception as XML, and the diagnostics text.
            return "DL700 " + Helpers.BuildString + Environment.NewLine + exceptionXElement + Environment.NewLine +
                LORRIRIADiagnostics.GetDiagnosticsString();
        }

        public static string SerializeException(Exception e, string directoryName)
        {
            DirectoryInfo info = new DirectoryInfo(directoryName);
            if (info.Exists)
            {
                // The directory text is joined to the name without adding a separator, which suits
                // Path.GetTempPath because that path ends with one; the file time puts a timestamp
                // in the name.
                string fileName = info + Environment.UserName + "_" + DateTime.Now.ToFileTime() + ".txt";

                File.WriteAllText(fileName, SerializeException(e));
                return fileName;
            }
            return string.Empty;
        }

        private void SendErrorReport_Click(object sender, RoutedEventArgs e)
        {
            HTTPErrorReporter.SubmitErrorReport(SerializeException(_WindowException));
            HasSentException = true;
            MessageBox.Show(Properties.Resources.ErrorReportSentThankYouForYourFeedback);
        }
    }
}
