using ObdaLio;
using System.Windows;

namespace LORRIRIA.Cloud
{
    public partial class CloudAccountMessageBox : IconlessWindow
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CloudAccountMessageBox"/> class; the caller sets its view model.
        /// </summary>
        public CloudAccountMessageBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CloudAccountMessageBox"/> class.
        /// </summary>
        /// <param name="owner">owning window.</param>
        /// <param name="title">Title of the message box.</param>
        /// <param name="message">Message to display.</param>
        /// <param name="url">URL to display in URL box.</param>
        /// <param name="urlText">URL text to display.</param>
        public CloudAccountMessageBox(Window owner, string title, string message, string url, string urlText)
            : this()
        {
            // Set before the view model is attached, so the window is owned from the start.
            Owner = owner;
            // The view service wraps this window so the view model can close it. The url is not
            // stored here; it only goes into the view model's URL command.
            DataContext = new CloudAccountMessageVM(new Helper_Classes.ViewService(this), title, message, url, urlText);
        }
        #endregion Constructors
    }
}
