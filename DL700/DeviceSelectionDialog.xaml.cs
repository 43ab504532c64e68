/*
 * Lets the user pick a supported device model and optionally enter a serial number and an ID.
 * Callers read the choices through the internal properties after the dialog returns true. The
 * model list comes from the private-label information as a model-to-display-name dictionary. OK
 * validates the serial against a length rule chosen by the model's numeric range.
 */
using VelleNix;
using static VelleNix.Device;
using LORRIRIA.Properties;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for DeviceSelectionDialog.xaml
    /// </summary>
    public partial class DeviceSelectionDialog : Window
    {
        Dictionary<VelleNix.Device.DeviceModel, string> modelDict;

        public DeviceSelectionDialog()
        {
            InitializeComponent();

            // The first model is preselected. Enumerable.First throws if the supported list is
            // empty.
            modelDict = LORRIRIA.PrivateLabel.PrivateLabel.LabelingInformation.GetSupportedDevicesList();

            elModels.ItemsSource = modelDict;

            var pair = modelDict.First();
            Model = pair.Key;
        }

        internal DeviceModel Model
        {
            // Unboxing a null SelectedValue to the enum throws, which is why OK_Click checks
            // SelectedValue before reading Model.
            get { return (DeviceModel)elModels.SelectedValue; }
            set { elModels.SelectedValue = value; }
        }

        internal bool UseSerial
        {
            get { return cbUseSerial.IsChecked.GetValueOrDefault(); }
        }

        internal string Serial
        {
            get { return txtSerial.Text; }
        }

        internal bool UseID
        {
            get { return cbUseID.IsChecked.GetValueOrDefault(); }
        }

        internal string ID
        {
            get { return txtID.Text; }
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if (elModels.SelectedValue == null) 
            {
                MessageBox.Show(LORRIRIA.Properties.Resources.DeviceModelMustBeSelected,
                    LORRIRIA.Properties.Resources.SelectModel);
                return; 
            }

            // Models numbered below 0x100 accept serials of 6 to 10 digits, and others accept 8 to
            // 15. For a model below 0x100, the pattern becomes ^\d{6,10}$.
            bool isClassic = ((int)Model < 0x100);
            string format = $"^\\d{{{(isClassic ? "6,10" : "8,15")}}}$";
            Regex serialRegex = new Regex(format);

            // The serial is checked only when its checkbox is ticked. The ID is never validated
            // here.
            if (UseSerial && !serialRegex.IsMatch(Serial))
            {
                MessageBox.Show(LORRIRIA.Properties.Resources.SerialIncorrectFormat,
                    LORRIRIA.Properties.Resources.InvalidSerialNumber);
                return;
            }

            // Setting DialogResult closes the dialog and makes ShowDialog return true.
            DialogResult = true;
        }
    }

}
