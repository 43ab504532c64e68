/*
 * Sets up a download dialog for a device, hides one of its two buttons depending on the device's
 * channels, then binds a CloudDownloadVM and sets the owner window.
 */
using VelleNix;
using System.Windows;
using ObdaLio;

namespace LORRIRIA.Cloud
{
    public partial class CloudDownloadDialog : IconlessWindow
    {
        #region Constructors
        public CloudDownloadDialog(Device device, string email, Window parent)
        {
            InitializeComponent();
            // When IsDL6 is true, Cancel is hidden; otherwise OK is hidden.
            if (device.Channels.IsDL6() == false)
            {
                btnOK.Visibility = Visibility.Hidden;
            }
            else
            {
                btnCancel.Visibility = Visibility.Hidden;
            }

            DataContext = new CloudDownloadVM(new Helper_Classes.ViewService(this));
            Owner = parent;
        }
        #endregion Constructors
    }
}
