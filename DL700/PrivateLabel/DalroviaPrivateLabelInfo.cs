/*
 * Supplies one shared private-label profile that fixes the executable name and company code and
 * fills a labels dictionary that maps device models to naming rules. PopulateDeviceLabeling first
 * builds four local delegates that derive a display name from a device's channel ranges. It then
 * registers one DeviceLabelingInfo per model, pairing a label string with a callback that names
 * the device and returns whether a name was applied. Models whose naming logic matches share a
 * delegate and differ only in the format string passed to it.
 */
using VelleNix;
using System;
using System.Collections.Generic;

namespace LORRIRIA.PrivateLabel
{
    public sealed class DalroviaPrivateLabelInfo : PrivateLabelInfo
    {
        /// <summary>
        /// Holds the single profile object. The null initializer is replaced by the static
        /// constructor before any code can read Instance.
        /// </summary>
        static readonly DalroviaPrivateLabelInfo instance = null;

        /// <summary>
        /// The runtime runs a static constructor once, before the first access to the type, so
        /// every caller of Instance receives the same object.
        /// </summary>
        static DalroviaPrivateLabelInfo()
        { instance = new DalroviaPrivateLabelInfo(); }

        public static DalroviaPrivateLabelInfo Instance
        { get { return instance; } }

        public override string ExeName
        {
            get { return "DataLogger"; }
        }

        public override string CompanyCode
        { get { return "COMPANY_CODE"; } }

        /// <summary>
        /// Each DeviceModel may be added only once. Standard IDictionary implementations throw
        /// ArgumentException from Add on a duplicate key, so calling this twice on the same
        /// dictionary, or repeating a model below, fails.
        /// </summary>
        protected override void PopulateDeviceLabeling(System.Collections.IDictionary labels)
        {
            // Names pressure models by the maximum of the second channel, index 1, so the device
            // needs at least two channels. For example, a Maximum of 100.0 with the format
            // "Pressure ({0})" yields "Pressure (-40 to 100C)". An unlisted maximum returns false
            // and leaves the name unchanged.
            Func<VelleNix.Device, string, bool> namePrTempDevice = (a, b) =>
            {
                bool isSpecific = false;
                string model = string.Empty;

                // The cast to int truncates, so a maximum such as 30.9 still matches case 30,
                // while 29.99 matches nothing.
                switch ((int)a.Channels[1].SensorRange.Maximum)
                {
                    case 30:
                        model = "-10 to 30C";
                        isSpecific = true;
                        break;
                    case 100:
                        model = "-40 to 100C";
                        isSpecific = true;
                        break;
                    case 300:
                        model = "-40 to 300C";
                        isSpecific = true;
                        break;
                    case 500:
                        model = "-40 to 500C";
                        isSpecific = true;
                        break;
                    case 1000:
                        model = "-40 to 1000C";
                        isSpecific = true;
                        break;
                    default:
                        break;
                }

                // Names are set only when a known range matched, so callers can tell from the
                // false result that the device kept its prior name.
                if (isSpecific)
                {
                    var deviceName = string.Format(b, model);
                    a.SetName(deviceName);
                    a.SetFullName(deviceName);
                }

                return isSpecific;
            };

            // Unlike the other helpers, this one accepts any range and always returns true. The
            // maximum is truncated and then formatted with "n0" in the current culture, so 1000.0
            // becomes "1,000" under en-US, giving "BTB-009M-1,000g".
            Func<VelleNix.Device, string, bool> nameShockDevice = (a, b) =>
            {
                var rangeMax = ((int)a.Channels[0].SensorRange.Maximum).ToString("n0");
                var deviceName = string.Format(b, rangeMax);
                a.SetName(deviceName);
                a.SetFullName(deviceName);
                return true;
            };

            // Handles older multichannel voltage models. The low nibble of Subtype selects the
            // source value: below 9 it uses the first channel's ReferenceRange, otherwise
            // SensorRange.Maximum. For example, Subtype 0x13 has low nibble 3, so ReferenceRange
            // is used.
            Func<VelleNix.Device, bool> nameLegacyMultichannelVoltDevice = a =>
            {
                bool isSpecific = false;
                string model = string.Empty;

                double factor = 1000d;
                // Scaling by 1000 before truncating compares whole millivolts: 2.5 becomes 2500,
                // which matches "±2.5V". A stored 2.4999 becomes 2499 and matches nothing.
                switch ((int)(factor * ((a.ModelInformation.Subtype & 0xf) < 9 ? a.Channels[0].ReferenceRange : a.Channels[0].SensorRange.Maximum)))
                {
                    case 2500:
                        model = "±2.5V";
                        isSpecific = true;
                        break;
                    case 15000:
                        model = "±15V";
                        isSpecific = true;
                        break;
                    case 30000:
                        model = "±30V";
                        isSpecific = true;
                        break;
                    default:
                        break;
                }

                if (isSpecific)
                {
                    // The channel count comes from the device, so four channels at ±15V gives
                    // "4-Channel Voltage (±15V)".
                    var name = string.Format("{0}-Channel Voltage ({1})", a.Channels.Count, model);
                    a.SetName(name);
                    a.SetFullName(name);
                }

                return isSpecific;
            };

            // Single-channel variant that reads the first channel's SensorRange.Maximum. For
            // example, 32.0 becomes 32000 and produces "Voltage (0-32V)".
            Func<VelleNix.Device, bool> nameVoltDevice = a =>
            {
                bool isSpecific = false;
                string model = string.Empty;

                double factor = 1000d;
                switch ((int)(factor * a.Channels[0].SensorRange.Maximum))
                {
                    case 2500:
                        model = "±2.5V";
                        isSpecific = true;
                        break;
                    case 32000:
                        model = "0-32V";
                        isSpecific = true;
                        break;
                    default:
                        break;
                }

                if (isSpecific)
                {
                    var name = string.Format("Voltage ({0})", model);
                    a.SetName(name);
                    a.SetFullName(name);
                }

                return isSpecific;
            };

            // Matches the same ranges as nameVoltDevice but prefixes the channel count, in the
            // same way as the legacy helper, without the Subtype switch.
            Func<VelleNix.Device, bool> nameMultichannelVoltDevice = a =>
            {
                bool isSpecific = false;
                string model = string.Empty;

                double factor = 1000d;
                switch ((int)(factor * a.Channels[0].SensorRange.Maximum))
                {
                    case 2500:
                        model = "±2.5V";
                        isSpecific = true;
                        break;
                    case 32000:
                        model = "0-32V";
                        isSpecific = true;
                        break;
                    default:
                        break;
                }

                if (isSpecific)
                {
                    var name = string.Format("{0}-Channel Voltage ({1})", a.Channels.Count, model);
                    a.SetName(name);
                    a.SetFullName(name);
                }

                return isSpecific;
            };


            // Fixed-name entries call only SetName, not SetFullName as the range helpers do, and
            // always report success.
            labels.Add(VelleNix.Device.DeviceModel.UX120_003M, new DeviceLabelingInfo("UX120-003M", a => { a.SetName("UX120-003M"); return true; }));
            labels.Add(VelleNix.Device.DeviceModel.UX120_014M, new DeviceLabelingInfo("UX120-014M", a => { a.SetName("UX120-014M"); return true; }));
            labels.Add(VelleNix.Device.DeviceModel.UX120_006M, new DeviceLabelingInfo("UX120-006M", a => { a.SetName("UX120-006M"); return true; }));
            labels.Add(VelleNix.Device.DeviceModel.MicroDaqLCD_16, new DeviceLabelingInfo("MicroDAQLCD", a => { a.SetName("MicroDAQLCD"); return true; }));
            labels.Add(VelleNix.Device.DeviceModel.MicroDaqLCDPro_16, new DeviceLabelingInfo("MicroDAQLCDPro", a => { a.SetName("MicroDAQLCDPro"); return true; }));
            labels.Add(VelleNix.Device.DeviceModel.Term_005M_LiCl, new DeviceLabelingInfo("TERM-005M-LiCl", a => { a.SetName("TERM-005M-LiCl"); return true; }));
            labels.Add(VelleNix.Device.DeviceModel.TERM_002M_IOP, new DeviceLabelingInfo("TERM-002M-IOP", a => { a.SetName("TERM-002M-IOP"); return true; }));
            labels.Add(VelleNix.Device.DeviceModel.TERM_TC_003, new DeviceLabelingInfo("TERM-TC-003", a => { a.SetName("TERM-TC-003"); return true; }));
            labels.Add(VelleNix.Device.DeviceModel.TERM_002M_High, new DeviceLabelingInfo("TERM-002M-High", a => { a.SetName("TERM-002M-High"); return true; }));
            labels.Add(VelleNix.Device.DeviceModel.TERM_002M_Low, new DeviceLabelingInfo("TERM-002M-Low", a => { a.SetName("TERM-002M-Low"); return true; }));
            labels.Add(VelleNix.Device.DeviceModel.TERM_MT, new DeviceLabelingInfo("TERM-MT", a => { a.SetName("TERM-MT"); return true; }));
            labels.Add(VelleNix.Device.DeviceModel.TERM_002M, new DeviceLabelingInfo("TERM-002M", a =>
                {
                    // Hardware revisions with major version 4, 6 or 8 keep the base name. Any
                    // other major, for example 5, is named "TERM-002MP".
                    var name = a.ModelInformation.Revision.Major == 4 || a.ModelInformation.Revision.Major == 6 || a.ModelInformation.Revision.Major == 8 ? "TERM-002M" : "TERM-002MP";
                    a.SetName(name);
                    return true;
                }));
            labels.Add(VelleNix.Device.DeviceModel.UX120_003M_Pi10, new DeviceLabelingInfo("UX120-003M-PI10", a => { a.SetName("UX120-003M-PI10"); return true; }));
            labels.Add(VelleNix.Device.DeviceModel.UX120_003M_Pi50, new DeviceLabelingInfo("UX120-003M-PI50", a => { a.SetName("UX120-003M-PI50"); return true; }));
            labels.Add(VelleNix.Device.DeviceModel.UX120_003M_X, new DeviceLabelingInfo("UX120-003M-Xi", a => { a.SetName("UX120-003M-Xi"); return true; }));
            labels.Add(VelleNix.Device.DeviceModel.UX120_003M_CL, new DeviceLabelingInfo("UX120-003M-CL", a => { a.SetName("UX120-003M-CL"); return true; }));
            labels.Add(VelleNix.Device.DeviceModel.UX120_003M_LiCl, new DeviceLabelingInfo("UX120-003M-LiCl", a => { a.SetName("UX120-003M-LiCl"); return true; }));
            labels.Add(VelleNix.Device.DeviceModel.UX120_003M_IOP, new DeviceLabelingInfo("UX120-003M-IOP", a => { a.SetName("UX120-003M-IOP"); return true; }));
            labels.Add(VelleNix.Device.DeviceModel.UX120_014M_X, new DeviceLabelingInfo("UX120-014M-Xi", a => { a.SetName("UX120-014M-Xi"); return true; }));
            labels.Add(VelleNix.Device.DeviceModel.UX120_014M_CL, new DeviceLabelingInfo("UX120-014M-CL", a => { a.SetName("UX120-014M-CL"); return true; }));
            labels.Add(VelleNix.Device.DeviceModel.UX120_014M_LiCl, new DeviceLabelingInfo("UX120-014M-LiCl", a => { a.SetName("UX120-014M-LiCl"); return true; }));
            // Both pressure models share the same helper and format, so they get identical names
            // for equal ranges.
            labels.Add(VelleNix.Device.DeviceModel.DL_PR_1_2M, new DeviceLabelingInfo("Pressure", a => namePrTempDevice(a, "Pressure ({0})")));
            labels.Add(VelleNix.Device.DeviceModel.DL_PR_2M, new DeviceLabelingInfo("Pressure", a => namePrTempDevice(a, "Pressure ({0})")));
            labels.Add(VelleNix.Device.DeviceModel.BTB_005M, new DeviceLabelingInfo("BTB-005M", a => { a.SetName("BTB-005M"); return true; }));
            // The shock helper is reused with different formats: a maximum of 100 gives "Shock
            // 100g" here, and the three BTB_009M variants below give "BTB-009M-100g".
            labels.Add(VelleNix.Device.DeviceModel.Shock_100, new DeviceLabelingInfo("Shock", a => nameShockDevice(a, "Shock {0}g")));
            labels.Add(VelleNix.Device.DeviceModel.BTB_009M, new DeviceLabelingInfo("BTB-009M", a => nameShockDevice(a, "BTB-009M-{0}g")));
            labels.Add(VelleNix.Device.DeviceModel.BTB_009M_3, new DeviceLabelingInfo("BTB-009M", a => nameShockDevice(a, "BTB-009M-{0}g")));
            labels.Add(VelleNix.Device.DeviceModel.BTB_009M_4, new DeviceLabelingInfo("BTB-009M", a => nameShockDevice(a, "BTB-009M-{0}g")));
            // These two models go through the Subtype-dependent legacy helper. An unmatched range
            // makes the callback return false.
            labels.Add(VelleNix.Device.DeviceModel.UX120_003M_Iepe_25, new DeviceLabelingInfo("Voltage", a => nameLegacyMultichannelVoltDevice(a)));
            labels.Add(VelleNix.Device.DeviceModel.UX120_014M_Iepe, new DeviceLabelingInfo("Voltage", a => nameLegacyMultichannelVoltDevice(a)));
            // This model uses the single-channel name format, which has no channel count.
            labels.Add(VelleNix.Device.DeviceModel.UX120_003M_Iepe_150, new DeviceLabelingInfo("Voltage", a => nameVoltDevice(a)));
            // These models reuse the multichannel helper, so their names include the device's
            // channel count.
            labels.Add(VelleNix.Device.DeviceModel.UX120_014M_Iepe_150, new DeviceLabelingInfo("Voltage", a => nameMultichannelVoltDevice(a)));
            labels.Add(VelleNix.Device.DeviceModel.UX120_014M_Iepe_320, new DeviceLabelingInfo("Voltage", a => nameMultichannelVoltDevice(a)));
            labels.Add(VelleNix.Device.DeviceModel.Mag_Pi10, new DeviceLabelingInfo("Mag-PI10", a => { a.SetName("Mag-PI10"); return true; }));
            labels.Add(VelleNix.Device.DeviceModel.Mag_Pi50, new DeviceLabelingInfo("Mag-PI50", a => { a.SetName("Mag-PI50"); return true; }));
        }
    }
}
