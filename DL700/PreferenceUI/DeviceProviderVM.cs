/*
 * Wraps device providers in view models for the preference UI. The factory picks a MiWi-specific
 * model when the provider is a MiWiManager and a plain wrapper otherwise. The plain wrapper reads
 * each value from the provider on every get, so it holds no copies. The MiWi model adds a firmware
 * upgrade command. That command runs from a confirmation box and a file picker, loads and checks
 * the image on the calling thread, and then sends it on a background worker behind a progress
 * dialog. Background device searching and COM search are halted before the send and restarted
 * after the progress dialog returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MTCommon;
using VelleNix.Communications;

namespace LORRIRIA.PreferenceUI
{
    /// <summary>
    /// Read-only view over one provider; every property reads the provider afresh, and none of them
    /// raises a change notification in this class.
    /// </summary>
    public class DeviceProviderVM : NotifyPropertyChangedBase
    {
        DeviceProviderBase _provider;

        internal DeviceProviderVM(DeviceProviderBase provider)
        {
            Provider = provider;
        }

        internal DeviceProviderBase Provider
        {
            get { return _provider; }
            private set { _provider = value; }
        }

        public string HardwareName
        {
            get { return Provider.HardwareName; }
        }

        public string Name
        {
            get { return Provider.Name; }
        }

        /// <summary>
        /// Exposes the provider's AttachedDevices count under a different name.
        /// </summary>
        public int ConnectedDevices
        {
            get { return Provider.AttachedDevices; }
        }

        public bool Enabled
        {
            get { return Provider.Enabled; }
        }
    }

    public static class DeviceProviderVMFactory
    {
        /// <summary>
        /// Chooses the wrapper by runtime type: a MiWiManager gets MiWiManagerVM with its firmware
        /// command, while any other provider, including null since the type test fails for it, gets
        /// the plain DeviceProviderVM.
        /// </summary>
        internal static DeviceProviderVM GetVM(DeviceProviderBase provider)
        {
            if (provider is MiWiManager)
            {
                return new MiWiManagerVM(provider as MiWiManager);
            }
            else
            {
                return new DeviceProviderVM(provider);
            }
        }
    }

    public class MiWiManagerVM : DeviceProviderVM
    {
        /// <summary>
        /// Kept as the concrete type so the MiWi-only members used below (address, revision,
        /// stream, reset) need no cast from Provider.
        /// </summary>
        MiWiManager _manager;

        internal MiWiManagerVM(MiWiManager manager)
            : base(manager)
        {
            _manager = manager;

            FirmwareUpdateCommand = new ObdaLio.Helpers.RelayCommand(DoFirmwareUpgrade);
        }

        public string MACAddress
        {
            get { return _manager.MyAddress.ToLongString(); }
        }

        System.Windows.Input.ICommand _fwupdatecommand;
        public System.Windows.Input.ICommand FirmwareUpdateCommand
        {
            get { return _fwupdatecommand; }
            private set { _fwupdatecommand = value; }
        }

        public VelleNix.ModelRevision Revision
        {
            get { return _manager.MyRevision; }
        }

        /// <summary>
        /// Command handler: it asks for confirmation first, then lets the user pick an image, with
        /// .dog files always offered and .hex only in advanced mode. Exceptions from the extension
        /// check or from FirmwareUpgrade are caught here and shown in an error box, so none leaves
        /// the command.
        /// </summary>
        private void DoFirmwareUpgrade(object p)
        {
            if (System.Windows.MessageBox.Show(Properties.Resources.FirmwareUpgradeMessage, Properties.Resources.FirmwareUpgrade, System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Warning) == System.Windows.MessageBoxResult.Cancel)
                return;
            var dlg = new Microsoft.Win32.OpenFileDialog()
            {
                Title = Properties.Resources.ChooseAFirmwareUpgradeFile,
                DereferenceLinks = true,
                Filter = Properties.Resources.FirmwareFilesFileFilter + "|*.dog"
            };
            
            // Filter entries are joined with '|', so this appends a second description and pattern
            // pair after the .dog one.
            if (Helpers.IsAdvancedModeEnabled)
                dlg.Filter += "|" + Properties.Resources.HEXFilesFileFilter + "|*.hex";

            if (dlg.ShowDialog().GetValueOrDefault())
            {
                Exception error = null;
                try
                {
                    // Outside advanced mode, a chosen name ending in .hex in any letter case is
                    // rejected with a file-format error before anything touches the device.
                    if (!Helpers.IsAdvancedModeEnabled && dlg.FileName.EndsWith(".hex", StringComparison.CurrentCultureIgnoreCase))
                        throw new System.IO.FileFormatException(Properties.ExceptionsRes.UnsupportedFileFormatHEX);
                    FirmwareUpgrade(_manager, dlg.FileName);
                }
                catch (Exception ex)
                {
                    error = ex;
                    System.Windows.MessageBox.Show(string.Format(Properties.Resources.FirmwareErrorFormat, error.Message),
                        Properties.Resources.FirmwareUpgradeFailed, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// The image is loaded and checked against the RFC1000 model and the manager's revision
        /// before any device state changes, so a bad file throws to the caller while searching is
        /// still running.
        /// </summary>
        private void FirmwareUpgrade(MiWiManager m, string fileName)
        {
            var commStream = m.Stream;

            VelleNix.Bootloader bootloader = new VelleNix.BootloaderRFC1000(commStream);
            bootloader.LoadHEX(fileName);
            bootloader.CheckImageCompatibility(VelleNix.Device.DeviceModel.RFC1000, VelleNix.ModelInformation.DeviceProtocols.All, m.MyRevision);
            
            //Suspend searching for non-COM ports in the background so that 
            //it doesn't conflict with the MiWi update process.
            m.Enabled = false;
            VelleNix.Communications.CommManager.StopCOMSearch();

            //Cycle the power so that WakeOnAir doesn't bother us during the firmware update.
            m.ResetRFC101A();
            VelleNix.Communications.CommManager.Reset();

            var bar = new ObdaLio.ProgressDialog(Properties.Resources.UpdatingFirmwareEllipsis, true);
            // Runs bkwrk_DoWork on a worker, passing the bootloader and stream packed in an object
            // array in that order, which bkwrk_DoWork unpacks by index; the outcome is read from
            // bar.Error afterwards.
            bar.RunWorkerThreadShowDialog(bkwrk_DoWork, new object[] { bootloader, commStream });

            if (bar.Error == null)
            {
                string label = PrivateLabel.PrivateLabel.LabelingInformation.GetInterfaceLabel("MiWi");
                // SupportedModel may be null, in which case the generic success text without a
                // revision is shown.
                if (bootloader.SupportedModel != null)
                    System.Windows.MessageBox.Show(string.Format(Properties.Resources.FirmwareUpgradeSuccessDetailFormat, label, bootloader.SupportedModel.Revision), Properties.Resources.FirmwareUpgradeSuccessTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                else
                    System.Windows.MessageBox.Show(Properties.Resources.FirmwareUpgradeSuccess, Properties.Resources.FirmwareUpgradeSuccessTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
            }
            else
            {
                System.Windows.MessageBox.Show(string.Format(Properties.Resources.FirmwareErrorFormat, bar.Error.Message),
                        Properties.Resources.FirmwareUpgradeFailed, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            //Re-enable other device searching
            m.Enabled = true;
            VelleNix.Communications.CommManager.StartCOMSearch();
        }

        private void bkwrk_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Stored so that b_ProgressChanged, raised while SendHEX runs, can report through this
            // worker; it is cleared in the finally block, so progress events arriving later are
            // dropped.
            currentWorker = sender as System.ComponentModel.BackgroundWorker;
            var bootloader = (e.Argument as object[])[0] as VelleNix.Bootloader;
            var r = (e.Argument as object[])[1] as VelleNix.Communications.RFC1000Stream;
            try
            {
                bootloader.ProgressChanged += b_ProgressChanged;

                r.Open();
                //To prevent MiWi from responding to the RFC
                //when a long data transfer is taking place.
                r.BlockMiWiSending = true;
                System.Threading.Thread.Sleep(250);

                bootloader.SendHEX();

                // The bootloader becomes the worker's result when the send completes without
                // throwing.
                e.Result = bootloader;
            }
            finally
            {
                if (r != null)
                {
                    r.Close();
                    r.Dispose();
                }
                currentWorker = null;
                bootloader.ProgressChanged -= b_ProgressChanged;
            }
        }

        System.ComponentModel.BackgroundWorker currentWorker = null;

        private void b_ProgressChanged(int min, int max, int progress)
        {
            var currentWorker = this.currentWorker;
            if (currentWorker != null)
            {
                // Scales progress to a percentage of the min to max span, truncated by the int
                // cast: min 0, max 200 and progress 50 give 50 / 200 * 100 = 25.
                double dur = (max - min);
                double perc = (progress / dur) * 100;

                currentWorker.ReportProgress((int)perc);
            }
        }
    }
}
