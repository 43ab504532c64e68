using System.Collections.Generic;
using LORRIRIA.Properties;
using System.Collections;
using VelleNix;
using static VelleNix.Device;

namespace LORRIRIA.PrivateLabel
{
    /// <summary>
    /// Provides access to the brand information of this private label.
    /// </summary>
    public sealed class CyviVikPrivateLabelInfo : PrivateLabelInfo
    {
        /// <summary>
        /// Holds the shared instance, built once by the static constructor below.
        /// </summary>
        private static readonly CyviVikPrivateLabelInfo instance;

        /// <summary>
        /// Runs once, before Instance is first read, so Instance never returns null.
        /// </summary>
        static CyviVikPrivateLabelInfo()
        {
            CyviVikPrivateLabelInfo.instance = new CyviVikPrivateLabelInfo();
        }

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        /// <value>
        /// The singleton instance.
        /// </value>
        public static CyviVikPrivateLabelInfo Instance
        {
            get { return CyviVikPrivateLabelInfo.instance; }
        }

        /// <summary>
        /// Gets or sets the name of the executable.
        /// </summary>
        /// <value>
        /// The name of the executable.
        /// </value>
        public override string ExeName
        {
            get { return "PulseSetup.exe"; }
        }

        /// <summary>
        /// Gets the company code to use to send to cloud when registering application.
        /// </summary>
        /// <value>
        /// The company code.
        /// </value>
        public override string CompanyCode
        {
            get { return @"2ba826aa"; }
        }

        /// <summary>
        /// Populates the labels for interfaces.
        /// </summary>
        /// <param name="labels">The dictionary to hold label information.</param>
        protected override void PopulateInterfaceLabels(IDictionary labels)
        {
            // IDictionary.Add throws ArgumentException when the key is already present, so each
            // interface key may appear only once here.
            labels.Add("UBS001USA", "Pulse USB");
        }

        /// <summary>
        /// Populates the device labeling information.
        /// </summary>
        /// <param name="labels">The dictionary to hold label information.</param>
        protected override void PopulateDeviceLabeling(IDictionary labels)
        {
            // Both models get the same name and the same description, and the lambda always
            // returns true.
            labels.Add(DeviceModel.MicroDaqProUsb, new DeviceLabelingInfo(
                Resources.DevicePulseDesc,
                device =>
                    {
                        device.SetName(Resources.DevicePulseDesc);

                        device.SetDescription(LORRIRIA.Properties.PrivateLabelRes.PulseDescCyviVik);
                        return true;
                    }));

            labels.Add(DeviceModel.ZL7140xPB, new DeviceLabelingInfo(
                 Resources.DevicePulseDesc,
                 device =>
                 {
                     device.SetName(Resources.DevicePulseDesc);

                     device.SetDescription(LORRIRIA.Properties.PrivateLabelRes.PulseDescCyviVik);
                     return true;
                 }));
        }
    }
}
