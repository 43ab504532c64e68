/*
 * Supplies one private-label branding: a fixed executable name and company code, a table from
 * interface keys to display labels, and a table from each device model to a default name prefix
 * plus a callback that names a device of that model. The two Populate overrides only add entries
 * to the dictionary they are given, so that dictionary must not already hold those keys. Each
 * stored callback, when invoked with a device, writes the device's name and sometimes its full
 * name and description, and returns whether it produced a label. Three local helper lambdas hold
 * the range-based naming shared by the voltage and current models.
 */
using VelleNix;
using MTCommon;
using MTCommon.Extensions;
using LORRIRIA.Properties;
using System;
using System.Collections;
using DeviceModel = VelleNix.Device.DeviceModel;

namespace LORRIRIA.PrivateLabel
{
    /// <summary>
    /// Omega specific private labeling implementation.
    /// </summary>
    public sealed class OmegaPrivateLabelInfo : PrivateLabelInfo
    {
        /// <summary>
        /// Created once during type initialization and handed out by Instance, so every caller that
        /// goes through the property works with this same object.
        /// </summary>
        private static readonly OmegaPrivateLabelInfo instance = new OmegaPrivateLabelInfo();
        /// <summary>
        /// Returns the same object on every read; no new branding object is built here.
        /// </summary>
        public static OmegaPrivateLabelInfo Instance { get { return instance; } }

        /// <summary>
        /// Gets the executable name.
        /// </summary>
        public override string ExeName
        {
            get
            {
                // Constant value that does not depend on any connected device or setting.
                return "Omega DataLogger";
            }
        }

        /// <summary>
        /// Gets the company code.
        /// </summary>
        public override string CompanyCode
        {
            get
            {
                // Constant code for this branding; like ExeName, it does not vary with devices.
                return "OMEGA";
            }
        }

        /// <summary>
        /// Populates the interface labels.
        /// </summary>
        /// <param name="labels">The labels.</param>
        protected override void PopulateInterfaceLabels(IDictionary labels)
        {
            // Under the IDictionary contract, Add throws an ArgumentException when the key is
            // already present. Each interface key may therefore appear only once in this method,
            // and the method cannot run twice against the same dictionary unless that dictionary
            // is cleared first. Values may repeat, and several keys below share one label.
            labels.Add("LCR", "Live Connection Recorder");
            labels.Add("PF Money Tracker USB", "VelleNix Money Tracker");
            labels.Add("Coretemp", "VelleNix DataLogger");
            labels.Add("Technodata", "VelleNix Weigh Logger");
            // This key and "USB-TC-08" are distinct keys that map to the same label text, as do
            // "USB-TC-4" and "USBTC" further down.
            labels.Add("USB-RTD-PT100A-CHINA", "VelleNix Temperature Recorder");
            labels.Add("USB-TC-4", "VelleNix Thermocouple Recorder");
            labels.Add("USB-RHTemp", "VelleNix Temperature/Humidity Recorder");
            labels.Add("USB-TC-08", "VelleNix Temperature Recorder");
            labels.Add("USB-DLT-HC", "VelleNix High Capacity Temperature Recorder");
            labels.Add("USBTC", "VelleNix Thermocouple Recorder");
            // These last two keys get generic numbered labels rather than product-style names.
            labels.Add("Interface11", "DataLogger Interface 11");
            labels.Add("Interface12", "DataLogger Interface 12");
        }

        /// <summary>
        /// Populates the device labeling.
        /// </summary>
        /// <param name="labels">The labels.</param>
        protected override void PopulateDeviceLabeling(IDictionary labels)
        {
            // Names a voltage-style device from its full scale. b is not used as a format string
            // here: it is passed as the first argument of the shared range-name format, and the
            // unit text is the second. The low four bits of the model subtype choose the source of
            // the full scale. Values below 8 read channel 0's reference range, and values of 8 or
            // more read channel 0's sensor maximum. For example, subtype 0x23 has low bits 3, so
            // the reference range is used. Subtype 0x1A has low bits 10, so the sensor maximum is
            // used.
            Func<Device, string, bool> nameLegacyVoltDevice =
                (a, b) =>
                {
                    // looking for full-scale
                    double range = ((a.ModelInformation.Subtype & 15u) < 8u) ? a.Channels[0].ReferenceRange : a.Channels[0].SensorRange.Maximum;

                    // get the unit-of-measure
                    string unit;
                    // A full scale below 1 is shown as a whole number of the smaller unit,
                    // truncated. So 0.25 becomes 250, giving "250Pa", while 0.0004 becomes "0Pa".
                    // A full scale of 1 or more keeps the double's default text, so 2.5 gives
                    // "2.5kPa" and 10 gives "10kPa". That text uses the current culture's decimal
                    // separator.
                    if (range < 1)
                        unit = ((int)(range * 1000)) + "Pa";
                    else
                        unit = range + "kPa";

                    // The same string goes to both name and full name, and the helper returns true
                    // for every range, including zero.
                    string name = string.Format(DeviceType.Viewer.Data.RangeNameFormat, b, unit);
                    a.SetName(name);
                    a.SetFullName(name);
                    return true;
                };

            // Names a voltage device by filling b's {0} placeholder with channel 0's full scale,
            // truncated to an int, followed by its upper-cased unit label. With a unit label of v,
            // a maximum of 10.0 yields "10V", and 0.5 yields "0V" because the cast drops the
            // fraction. Unlike the legacy helper, b itself is the format here.
            Func<Device, string, bool> nameVoltDevice =
                (a, b) =>
                {
                    int range = (int)a.Channels[0].SensorRange.Maximum;
                    string unit = a.Channels[0].SensorUnit.Label.ToUpper();

                    // The inner Format joins number and unit with no space before the result is
                    // substituted into b. A b that references placeholders beyond {0} would raise
                    // a FormatException, because only one argument is supplied.
                    string name = string.Format(b, string.Format("{0}{1}", range, unit));
                    a.SetName(name);
                    a.SetFullName(name);
                    return true;
                };

            // Names a current device the same way as the voltage helper, with b as the format.
            // Ampere-based ranges are first rescaled to milliamperes, so a full scale such as 0.5
            // A does not truncate to 0.
            Func<Device, string, bool> nameCurrentDevice =
                (a, b) =>
                {
                    var c = a.Channels[0];
                    int range = (int)c.SensorRange.Maximum;
                    string unit = c.SensorUnit.Label.ToUpper();

                    // The test compares unit bases, not unit instances, so any unit whose base
                    // equals the ampere base takes this branch. Units with another base keep their
                    // own truncated maximum and label.
                    if (c.SensorUnit.Base == VelleNix.Units.Amperes.Instance.Base)
                    {
                        // Multiplying before the cast means truncation happens only after scaling:
                        // a maximum of 0.5 becomes 500, then the milliampere label, upper-cased,
                        // replaces the unit.
                        range = (int)(c.SensorRange.Maximum * 1000);
                        unit = VelleNix.Units.Milliamperes.Instance.Label.ToUpper();
                    }

                    string name = string.Format(b, string.Format("{0}{1}", range, unit));
                    a.SetName(name);
                    a.SetFullName(name);
                    return true;
                };

            // Each entry keys a device model to a DeviceLabelingInfo holding the model's default
            // name prefix and a callback that takes the device. Many entries, like this one, only
            // set the name to that same prefix and return true, leaving the full name untouched. A
            // repeated model key would make Add throw, so each model may appear only once in this
            // method.
            labels.Add(DeviceModel.H08, new DeviceLabelingInfo(DeviceType.Viewer.H08.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.H08.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.H08R, new DeviceLabelingInfo(DeviceType.Viewer.H08R.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.H08R.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.H21002H, new DeviceLabelingInfo(DeviceType.Viewer.H21002H.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.H21002H.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.H21002HC, new DeviceLabelingInfo(DeviceType.Viewer.H21002HC.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.H21002HC.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.H23_001, new DeviceLabelingInfo(DeviceType.Viewer.H23_001.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.H23_001.DefaultNamePrefix); return true; }));
            // This entry also sets the full name, so name and full name match. Entries that call
            // only SetName keep whatever full name the device already had.
            labels.Add(DeviceModel.H_EVENT, new DeviceLabelingInfo(DeviceType.Viewer.H_EVENT.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.H_EVENT.DefaultNamePrefix); a.SetFullName(DeviceType.Viewer.H_EVENT.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.LCR, new DeviceLabelingInfo(DeviceType.Viewer.LCR.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.LCR.DefaultNamePrefix); return true; }));
            // Passes the model's prefix as b to the legacy voltage helper, so the name combines
            // that prefix with the pressure-style full-scale text built there.
            labels.Add(DeviceModel.MonoDAQ, new DeviceLabelingInfo(DeviceType.Viewer.MonoDAQ.DefaultNamePrefix, (a) => nameLegacyVoltDevice(a, DeviceType.Viewer.MonoDAQ.DefaultNamePrefix)));
            // Reads no channel data, so this callback depends only on the prefix and always
            // succeeds.
            labels.Add(DeviceModel.MonoDAQ_T, new DeviceLabelingInfo(DeviceType.Viewer.MonoDAQ_T.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.MonoDAQ_T.DefaultNamePrefix); a.SetFullName(DeviceType.Viewer.MonoDAQ_T.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Data_Logger, new DeviceLabelingInfo(DeviceType.Viewer.Data_Logger.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Data_Logger.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.PF_Money_Tracker_USB, new DeviceLabelingInfo(DeviceType.Viewer.PF_Money_Tracker_USB.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.PF_Money_Tracker_USB.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Express_PF_Logger, new DeviceLabelingInfo(DeviceType.Viewer.Express_PF_Logger.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Express_PF_Logger.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Thermo_38, new DeviceLabelingInfo(DeviceType.Viewer.Thermo_38.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Thermo_38.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.TMC20_HC, new DeviceLabelingInfo(DeviceType.Viewer.TMC20_HC.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.TMC20_HC.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.WaterLog, new DeviceLabelingInfo(DeviceType.Viewer.WaterLog.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.WaterLog.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.WatchLogger, new DeviceLabelingInfo(DeviceType.Viewer.WatchLogger.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.WatchLogger.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.OnsetLogger, new DeviceLabelingInfo(DeviceType.Viewer.OnsetLogger.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.OnsetLogger.DefaultNamePrefix); a.SetFullName(DeviceType.Viewer.OnsetLogger.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.OnsetLogger2, new DeviceLabelingInfo(DeviceType.Viewer.OnsetLogger2.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.OnsetLogger2.DefaultNamePrefix); a.SetFullName(DeviceType.Viewer.OnsetLogger2.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.DE, new DeviceLabelingInfo(DeviceType.Viewer.DE.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.DE.DefaultNamePrefix); a.SetFullName(DeviceType.Viewer.DE.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.H21_USB, new DeviceLabelingInfo(DeviceType.Viewer.H21_USB.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.H21_USB.DefaultNamePrefix); return true; }));

            // Reads the third channel (index 2), so a device of this model needs at least three
            // channels. The maximum is truncated to an int. The temperature text is the Fahrenheit
            // label when that channel's unit shares the Fahrenheit base, and the Celsius label for
            // every other unit.
            labels.Add(DeviceModel.USB_RTD_PT100A_CHINA, new DeviceLabelingInfo(DeviceType.Viewer.USB_RTD_PT100A_CHINA.DefaultNamePrefix, (a) =>
            {
                // looking for full-scale
                int range = (int)(a.Channels[2].SensorRange.Maximum);
                string tempUnit = (a.Channels[2].SensorUnit.Base == VelleNix.Units.Fahrenheits.Instance.Base) ? DeviceType.Viewer.USB_RTD_PT100A_CHINA.Data.TempFahrenheit : DeviceType.Viewer.USB_RTD_PT100A_CHINA.Data.TempCelsius;

                // Only the six listed full scales produce a label. A maximum of 300.7 truncates to
                // 300 and is accepted. A maximum of 250 falls through, and the callback returns
                // false without touching the name, full name or description.
                switch (range)
                {
                    case 30:
                    case 100:
                    case 300:
                    case 500:
                    case 1000:
                    case 5000:
                        // Name and full name use the same format with range and temperature text.
                        // The description uses a separate shared resource format with the same two
                        // arguments.
                        a.SetName(string.Format(DeviceType.Viewer.USB_RTD_PT100A_CHINA.Data.Format, range, tempUnit));
                        a.SetFullName(string.Format(DeviceType.Viewer.USB_RTD_PT100A_CHINA.Data.Format, range, tempUnit));
                        a.SetDescription(string.Format(PrivateLabelRes.TCTempPressRecorderRangeFormat, range, tempUnit));
                        return true;
                }

                return false;
            }));

            // The maximum is multiplied by 1000 before truncation. So 0.1 gives 100 and 1 gives
            // 1000, both accepted. A maximum of 0.5 gives 500, which is not listed, so the
            // callback returns false and leaves the device unnamed.
            labels.Add(DeviceModel.USB_4_STRAIN_FORCE, new DeviceLabelingInfo(DeviceType.Viewer.USB_4_STRAIN_FORCE.DefaultNamePrefix, (a) =>
            {
                // looking for full-scale
                int range = (int)(1000 * a.Channels[0].SensorRange.Maximum);

                switch (range)
                {
                    case 10:
                    case 25:
                    case 100:
                    case 1000:
                        // Only the scaled integer is passed, so these name formats receive no unit
                        // argument.
                        a.SetName(string.Format(DeviceType.Viewer.USB_4_STRAIN_FORCE.Data.Format, range));
                        a.SetFullName(string.Format(DeviceType.Viewer.USB_4_STRAIN_FORCE.Data.Format, range));
                        // The pressure strain entry below shares this description format and
                        // applies the identical accepted-range check.
                        a.SetDescription(string.Format(PrivateLabelRes.StrainGaugeRangeFormat, range));
                        return true;
                }

                return false;
            }));

            // Same legacy voltage naming as MonoDAQ, keyed to this model's own prefix.
            labels.Add(DeviceModel.H22_001, new DeviceLabelingInfo(DeviceType.Viewer.H22_001.DefaultNamePrefix, (a) => nameLegacyVoltDevice(a, DeviceType.Viewer.H22_001.DefaultNamePrefix)));
            // Here the prefix is handed to the current helper as b, where it serves as the format
            // string itself. The range-and-unit text therefore lands in the prefix's {0}
            // placeholder, if it has one.
            labels.Add(DeviceModel.Convertible_ULog, new DeviceLabelingInfo(DeviceType.Viewer.Convertible_ULog.DefaultNamePrefix, (a) => nameCurrentDevice(a, DeviceType.Viewer.Convertible_ULog.DefaultNamePrefix)));

            // Mirrors the force strain entry: the same 1000× scaling, the same four accepted
            // values and the same description format. Only the name format differs.
            labels.Add(DeviceModel.USB_4_STRAIN_PRESS, new DeviceLabelingInfo(DeviceType.Viewer.USB_4_STRAIN_PRESS.DefaultNamePrefix, (a) =>
            {
                // looking for full-scale
                int range = (int)(1000 * a.Channels[0].SensorRange.Maximum);

                switch (range)
                {
                    case 10:
                    case 25:
                    case 100:
                    case 1000:
                        a.SetName(string.Format(DeviceType.Viewer.USB_4_STRAIN_PRESS.Data.Format, range));
                        a.SetFullName(string.Format(DeviceType.Viewer.USB_4_STRAIN_PRESS.Data.Format, range));
                        a.SetDescription(string.Format(PrivateLabelRes.StrainGaugeRangeFormat, range));
                        return true;
                }

                return false;
            }));

            // Fixed-name entries follow. Marine and CFM_A below also write the full name.
            labels.Add(DeviceModel.DeviceTest, new DeviceLabelingInfo(DeviceType.Viewer.DeviceTest.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.DeviceTest.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.GeneralPurpose, new DeviceLabelingInfo(DeviceType.Viewer.GeneralPurpose.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.GeneralPurpose.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.DirectReadWithMemorySetting, new DeviceLabelingInfo(DeviceType.Viewer.DirectReadWithMemorySetting.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.DirectReadWithMemorySetting.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.DLG, new DeviceLabelingInfo(DeviceType.Viewer.DLG.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.DLG.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.DPO, new DeviceLabelingInfo(DeviceType.Viewer.DPO.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.DPO.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.DVS, new DeviceLabelingInfo(DeviceType.Viewer.DVS.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.DVS.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.EndPress, new DeviceLabelingInfo(DeviceType.Viewer.EndPress.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.EndPress.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.FBX, new DeviceLabelingInfo(DeviceType.Viewer.FBX.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.FBX.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.FBY, new DeviceLabelingInfo(DeviceType.Viewer.FBY.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.FBY.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.FBZ, new DeviceLabelingInfo(DeviceType.Viewer.FBZ.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.FBZ.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.FCX, new DeviceLabelingInfo(DeviceType.Viewer.FCX.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.FCX.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.FCY, new DeviceLabelingInfo(DeviceType.Viewer.FCY.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.FCY.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.H21_USB2, new DeviceLabelingInfo(DeviceType.Viewer.H21_USB2.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.H21_USB2.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Marine, new DeviceLabelingInfo(DeviceType.Viewer.Marine.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Marine.DefaultNamePrefix); a.SetFullName(DeviceType.Viewer.Marine.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.CFM_A, new DeviceLabelingInfo(DeviceType.Viewer.CFM_A.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.CFM_A.DefaultNamePrefix); a.SetFullName(DeviceType.Viewer.CFM_A.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.PENDANT_MX_2501, new DeviceLabelingInfo(DeviceType.Viewer.PENDANT_MX_2501.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.PENDANT_MX_2501.DefaultNamePrefix); return true; }));

            // Chooses between two fixed names by calling BitTest on the model subtype at position
            // 0. When it reports true, the real-time prefix is applied; otherwise the logging
            // prefix is. Both branches return true and leave the full name untouched.
            labels.Add(DeviceModel.USB_TC_08, new DeviceLabelingInfo(DeviceType.Viewer.USB_TC_08.DefaultNamePrefix, (a) =>
                {
                    if (BinaryExtensions.BitTest(a.ModelInformation.Subtype, 0))
                    {
                        a.SetName(DeviceType.Viewer.USB_TC_08.Data.PrefixRealTime);
                    }
                    else
                    {
                        a.SetName(DeviceType.Viewer.USB_TC_08.Data.PrefixLogging);
                    }
                    return true;
                }));

            labels.Add(DeviceModel.XLGMin, new DeviceLabelingInfo(DeviceType.Viewer.XLGMin.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.XLGMin.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.XLGMax, new DeviceLabelingInfo(DeviceType.Viewer.XLGMax.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.XLGMax.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.PENDANT_MX_2501_LCD, new DeviceLabelingInfo(DeviceType.Viewer.PENDANT_MX_2501_LCD.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.PENDANT_MX_2501_LCD.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.PENDANT_MX_2501_V2, new DeviceLabelingInfo(DeviceType.Viewer.PENDANT_MX_2501_V2.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.PENDANT_MX_2501_V2.DefaultNamePrefix); return true; }));

            // These two entries use the legacy voltage helper and the next two use the current
            // helper. That choice decides whether the prefix becomes a format argument or the
            // format itself.
            labels.Add(DeviceModel.HW_Ulog, new DeviceLabelingInfo(DeviceType.Viewer.HW_Ulog.DefaultNamePrefix, (a) => nameLegacyVoltDevice(a, DeviceType.Viewer.HW_Ulog.DefaultNamePrefix)));
            labels.Add(DeviceModel.PENDANT_DO_MX_2300, new DeviceLabelingInfo(DeviceType.Viewer.PENDANT_DO_MX_2300.DefaultNamePrefix, (a) => nameLegacyVoltDevice(a, DeviceType.Viewer.PENDANT_DO_MX_2300.DefaultNamePrefix)));
            labels.Add(DeviceModel.PX100, new DeviceLabelingInfo(DeviceType.Viewer.PX100.DefaultNamePrefix, (a) => nameCurrentDevice(a, DeviceType.Viewer.PX100.DefaultNamePrefix)));
            labels.Add(DeviceModel.SURE, new DeviceLabelingInfo(DeviceType.Viewer.SURE.DefaultNamePrefix, (a) => nameCurrentDevice(a, DeviceType.Viewer.SURE.DefaultNamePrefix)));

            labels.Add(DeviceModel.PENDANT_MX_2501_V2_LCD, new DeviceLabelingInfo(DeviceType.Viewer.PENDANT_MX_2501_V2_LCD.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.PENDANT_MX_2501_V2_LCD.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.PENDANT_MX_2501_TH, new DeviceLabelingInfo(DeviceType.Viewer.PENDANT_MX_2501_TH.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.PENDANT_MX_2501_TH.DefaultNamePrefix); return true; }));

            // Unlike the RTD and strain entries, this one checks no list of accepted ranges. Any
            // maximum is truncated and used, so 150.9 yields 150 and even a zero maximum produces
            // a name. The callback always returns true.
            labels.Add(DeviceModel.DP8_SHA_PRESS, new DeviceLabelingInfo(DeviceType.Viewer.DP8_SHA_PRESS.DefaultNamePrefix, (a) =>
                {
                    // looking for full-scale
                    int range = (int)(a.Channels[0].SensorRange.Maximum);

                    a.SetName(string.Format(DeviceType.Viewer.DP8_SHA_PRESS.Data.Format, range));
                    a.SetFullName(string.Format(DeviceType.Viewer.DP8_SHA_PRESS.Data.Format, range));
                    return true;
                }));

            // Same unchecked pattern as the previous entry, also reading channel 0.
            labels.Add(DeviceModel.DP26_SHA, new DeviceLabelingInfo(DeviceType.Viewer.DP26_SHA.DefaultNamePrefix, (a) =>
            {
                // looking for full-scale
                int range = (int)(a.Channels[0].SensorRange.Maximum);

                a.SetName(string.Format(DeviceType.Viewer.DP26_SHA.Data.Format, range));
                a.SetFullName(string.Format(DeviceType.Viewer.DP26_SHA.Data.Format, range));
                return true;
            }));

            // Reads the fourth channel (index 3) rather than channel 0, so devices of this model
            // need at least four channels for the full scale to be found.
            labels.Add(DeviceModel.PX31, new DeviceLabelingInfo(DeviceType.Viewer.PX31.DefaultNamePrefix, (a) =>
            {
                // looking for full-scale
                int range = (int)(a.Channels[3].SensorRange.Maximum);

                a.SetName(string.Format(DeviceType.Viewer.PX31.Data.Format, range));
                a.SetFullName(string.Format(DeviceType.Viewer.PX31.Data.Format, range));
                return true;
            }));

            // Same index-3 lookup and unchecked formatting as PX31.
            labels.Add(DeviceModel.DPtemp, new DeviceLabelingInfo(DeviceType.Viewer.DPtemp.DefaultNamePrefix, (a) =>
            {
                // looking for full-scale
                int range = (int)(a.Channels[3].SensorRange.Maximum);

                a.SetName(string.Format(DeviceType.Viewer.DPtemp.Data.Format, range));
                a.SetFullName(string.Format(DeviceType.Viewer.DPtemp.Data.Format, range));
                return true;
            }));

            // Fixed names again; Event below also sets the full name.
            labels.Add(DeviceModel.PENDANT_MX_2501_V2_TH, new DeviceLabelingInfo(DeviceType.Viewer.PENDANT_MX_2501_V2_TH.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.PENDANT_MX_2501_V2_TH.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.PENDANT_MX_2501_TH_LCD, new DeviceLabelingInfo(DeviceType.Viewer.PENDANT_MX_2501_TH_LCD.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.PENDANT_MX_2501_TH_LCD.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.PENDANT_MX_2501_V2_TH_LCD, new DeviceLabelingInfo(DeviceType.Viewer.PENDANT_MX_2501_V2_TH_LCD.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.PENDANT_MX_2501_V2_TH_LCD.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Event, new DeviceLabelingInfo(DeviceType.Viewer.Event.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Event.DefaultNamePrefix); a.SetFullName(DeviceType.Viewer.Event.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.G_PRO, new DeviceLabelingInfo(DeviceType.Viewer.G_PRO.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.G_PRO.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.PENDANT_MX1001, new DeviceLabelingInfo(DeviceType.Viewer.PENDANT_MX1001.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.PENDANT_MX1001.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.PENDANT_MX1101, new DeviceLabelingInfo(DeviceType.Viewer.PENDANT_MX1101.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.PENDANT_MX1101.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.P_G, new DeviceLabelingInfo(DeviceType.Viewer.P_G.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.P_G.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.ABSLevel2, new DeviceLabelingInfo(DeviceType.Viewer.ABSLevel2.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.ABSLevel2.DefaultNamePrefix); return true; }));

            // Accepts the same full scales as the RTD entry and borrows that entry's Fahrenheit
            // and Celsius text, but reads channel 0 and sets no description. A successful label
            // here leaves the description as it was.
            labels.Add(DeviceModel.PX30, new DeviceLabelingInfo(DeviceType.Viewer.PX30.DefaultNamePrefix, (a) =>
            {
                // looking for full-scale
                int range = (int)(a.Channels[0].SensorRange.Maximum);
                string unit = a.Channels[0].SensorUnit.Base == VelleNix.Units.Fahrenheits.Instance.Base ? DeviceType.Viewer.USB_RTD_PT100A_CHINA.Data.TempFahrenheit : DeviceType.Viewer.USB_RTD_PT100A_CHINA.Data.TempCelsius;

                // A range outside the six listed values returns false without writing any name.
                switch (range)
                {
                    case 30:
                    case 100:
                    case 300:
                    case 500:
                    case 1000:
                    case 5000:
                        a.SetName(string.Format(DeviceType.Viewer.PX30.Data.Format, range, unit));
                        a.SetFullName(string.Format(DeviceType.Viewer.PX30.Data.Format, range, unit));
                        return true;
                }

                return false;
            }));

            // Fixed text written to both name and full name.
            labels.Add(DeviceModel.CTLD, new DeviceLabelingInfo(DeviceType.Viewer.CTLD.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.CTLD.DefaultNamePrefix); a.SetFullName(DeviceType.Viewer.CTLD.DefaultNamePrefix); return true; }));

            // Unchecked full-scale naming from channel 0, as for the pressure entries above;
            // always returns true.
            labels.Add(DeviceModel.PX70, new DeviceLabelingInfo(DeviceType.Viewer.PX70.DefaultNamePrefix, (a) =>
            {
                // looking for full-scale
                int range = (int)(a.Channels[0].SensorRange.Maximum);

                a.SetName(string.Format(DeviceType.Viewer.PX70.Data.Format, range));
                a.SetFullName(string.Format(DeviceType.Viewer.PX70.Data.Format, range));
                return true;
            }));

            // Same as PX70, using this model's own format.
            labels.Add(DeviceModel.PX74, new DeviceLabelingInfo(DeviceType.Viewer.PX74.DefaultNamePrefix, (a) =>
            {
                // looking for full-scale
                int range = (int)(a.Channels[0].SensorRange.Maximum);

                a.SetName(string.Format(DeviceType.Viewer.PX74.Data.Format, range));
                a.SetFullName(string.Format(DeviceType.Viewer.PX74.Data.Format, range));
                return true;
            }));

            labels.Add(DeviceModel.FCY_X4, new DeviceLabelingInfo(DeviceType.Viewer.FCY_X4.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.FCY_X4.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.CTLLegacy, new DeviceLabelingInfo(DeviceType.Viewer.CTLLegacy.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.CTLLegacy.DefaultNamePrefix); return true; }));

            // The display feature flag selects the prefix. A device that reports a display gets
            // the with-display prefix; any other device gets the same default prefix passed to the
            // constructor.
            labels.Add(DeviceModel.TempLogger, new DeviceLabelingInfo(DeviceType.Viewer.TempLogger.DefaultNamePrefix, (a) =>
            {
                if (a.Features.HasDisplay)
                {
                    a.SetName(DeviceType.Viewer.TempLogger.Data.PrefixWithDisplay);
                }
                else
                {
                    a.SetName(DeviceType.Viewer.TempLogger.DefaultNamePrefix);
                }
                return true;
            }));

            // The checks run in order, and the runtime type check comes first. A device object of
            // type CTL2000 gets the legacy prefix even if it reports a display. Only other device
            // objects registered under this model are split by HasDisplay. Moving the display test
            // ahead would change the names of CTL2000 objects that have displays.
            labels.Add(DeviceModel.CTL2000, new DeviceLabelingInfo(DeviceType.Viewer.CTL2000.DefaultNamePrefix, (a) =>
            {
                if (a is CTL2000)
                {
                    a.SetName(DeviceType.Viewer.CTL2000.Data.PrefixLegacy);
                }
                else if (a.Features.HasDisplay)
                {
                    a.SetName(DeviceType.Viewer.CTL2000.Data.PrefixWithDisplay);
                }
                else
                {
                    a.SetName(DeviceType.Viewer.CTL2000.DefaultNamePrefix);
                }
                return true;
            }));

            labels.Add(DeviceModel.Model292, new DeviceLabelingInfo(DeviceType.Viewer.Model292.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model292.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model293, new DeviceLabelingInfo(DeviceType.Viewer.Model293.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model293.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model291, new DeviceLabelingInfo(DeviceType.Viewer.Model291.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model291.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model290, new DeviceLabelingInfo(DeviceType.Viewer.Model290.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model290.DefaultNamePrefix); return true; }));

            // voltage-only
            labels.Add(DeviceModel.USB4718V, new DeviceLabelingInfo(DeviceType.Viewer.USB4718V.DefaultNamePrefix, (a) => nameVoltDevice(a, DeviceType.Viewer.USB4718V.Data.Format)));

            // Fixed names. The voltage-only USB4718V entry above instead passes its Data.Format to
            // the voltage helper as b.
            labels.Add(DeviceModel.Model304, new DeviceLabelingInfo(DeviceType.Viewer.Model304.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model304.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model305, new DeviceLabelingInfo(DeviceType.Viewer.Model305.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model305.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model306, new DeviceLabelingInfo(DeviceType.Viewer.Model306.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model306.DefaultNamePrefix); return true; }));

            // Display is inferred from the major revision rather than the feature flag. Majors 4,
            // 6 and 8 get the with-display prefix, so revision 6.x does, while 5.x or 10.x get the
            // default prefix.
            labels.Add(DeviceModel.CTL2500, new DeviceLabelingInfo(DeviceType.Viewer.CTL2500.DefaultNamePrefix, (a) =>
                {
                    a.SetName((a.ModelInformation.Revision.Major == 4 || a.ModelInformation.Revision.Major == 6 || a.ModelInformation.Revision.Major == 8)
                        ? DeviceType.Viewer.CTL2500.Data.PrefixWithDisplay
                        : DeviceType.Viewer.CTL2500.DefaultNamePrefix);
                    return true;
                }));

            // current-only
            labels.Add(DeviceModel.USB4718, new DeviceLabelingInfo(DeviceType.Viewer.USB4718.DefaultNamePrefix, (a) => nameCurrentDevice(a, DeviceType.Viewer.USB4718.Data.Format)));

            // Fixed names. The current-only USB4718 entry just above passes its Data.Format to the
            // current helper as b.
            labels.Add(DeviceModel.Model282, new DeviceLabelingInfo(DeviceType.Viewer.Model282.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model282.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model283, new DeviceLabelingInfo(DeviceType.Viewer.Model283.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model283.DefaultNamePrefix); return true; }));
            // Model297 and the next entry write the full name as well as the name.
            labels.Add(DeviceModel.Model297, new DeviceLabelingInfo(DeviceType.Viewer.Model297.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model297.DefaultNamePrefix); a.SetFullName(DeviceType.Viewer.Model297.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model308, new DeviceLabelingInfo(DeviceType.Viewer.Model308.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model308.DefaultNamePrefix); a.SetFullName(DeviceType.Viewer.Model308.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model299, new DeviceLabelingInfo(DeviceType.Viewer.Model299.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model299.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model321, new DeviceLabelingInfo(DeviceType.Viewer.Model321.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model321.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model322, new DeviceLabelingInfo(DeviceType.Viewer.Model322.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model322.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model323, new DeviceLabelingInfo(DeviceType.Viewer.Model323.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model323.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model320, new DeviceLabelingInfo(DeviceType.Viewer.Model320.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model320.DefaultNamePrefix); return true; }));

            // voltage-only
            labels.Add(DeviceModel.USB4716V, new DeviceLabelingInfo(DeviceType.Viewer.USB4716V.DefaultNamePrefix, (a) => nameVoltDevice(a, DeviceType.Viewer.USB4716V.Data.Format)));

            labels.Add(DeviceModel.Model328, new DeviceLabelingInfo(DeviceType.Viewer.Model328.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model328.DefaultNamePrefix); return true; }));

            // current-only
            labels.Add(DeviceModel.USB4716, new DeviceLabelingInfo(DeviceType.Viewer.USB4716.DefaultNamePrefix, (a) => nameCurrentDevice(a, DeviceType.Viewer.USB4716.Data.Format)));

            // Writes both name and full name; the entries after it set the name only.
            labels.Add(DeviceModel.Model337, new DeviceLabelingInfo(DeviceType.Viewer.Model337.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model337.DefaultNamePrefix); a.SetFullName(DeviceType.Viewer.Model337.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model228, new DeviceLabelingInfo(DeviceType.Viewer.Model228.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model228.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model338, new DeviceLabelingInfo(DeviceType.Viewer.Model338.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model338.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model368, new DeviceLabelingInfo(DeviceType.Viewer.Model368.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model368.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model369, new DeviceLabelingInfo(DeviceType.Viewer.Model369.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model369.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model374, new DeviceLabelingInfo(DeviceType.Viewer.Model374.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model374.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model373, new DeviceLabelingInfo(DeviceType.Viewer.Model373.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model373.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model372, new DeviceLabelingInfo(DeviceType.Viewer.Model372.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model372.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model371, new DeviceLabelingInfo(DeviceType.Viewer.Model371.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model371.DefaultNamePrefix); return true; }));
            // Model302 uses the DLG model's prefix both as its default prefix and as its name, so
            // the two models show the same name. Model300 below does the same with DVS's prefix.
            labels.Add(DeviceModel.Model302, new DeviceLabelingInfo(DeviceType.Viewer.DLG.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.DLG.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model303, new DeviceLabelingInfo(DeviceType.Viewer.Model303.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model303.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model300, new DeviceLabelingInfo(DeviceType.Viewer.DVS.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.DVS.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model301, new DeviceLabelingInfo(DeviceType.Viewer.Model301.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model301.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model340, new DeviceLabelingInfo(DeviceType.Viewer.Model340.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model340.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model341, new DeviceLabelingInfo(DeviceType.Viewer.Model341.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model341.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model375, new DeviceLabelingInfo(DeviceType.Viewer.Model375.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model375.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model378, new DeviceLabelingInfo(DeviceType.Viewer.Model378.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model378.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model395, new DeviceLabelingInfo(DeviceType.Viewer.Model395.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model395.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model381, new DeviceLabelingInfo(DeviceType.Viewer.Model381.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model381.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model394, new DeviceLabelingInfo(DeviceType.Viewer.Model394.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model394.DefaultNamePrefix); return true; }));

            // current-only, with optional display
            labels.Add(DeviceModel.USB4711, new DeviceLabelingInfo(DeviceType.Viewer.USB4711.DefaultNamePrefix, (a) => nameCurrentDevice(a, DeviceType.Viewer.PX100.DefaultNamePrefix + (a.Features.HasDisplay ? DeviceType.Viewer.Data.DisplaySuffix : string.Empty) + DeviceType.Viewer.Data.DisplayFormatEnd)));
            // The format passed to the current helper is built by concatenation. It starts with
            // the SURE prefix, adds the display suffix only when the device reports a display
            // (otherwise an empty string), and ends with the shared closing text. The helper then
            // fills that combined format's {0} with the range and unit. A device with a display
            // and one without therefore get different names from the same full scale. The USB4711
            // entry above follows the same pattern with the PX100 prefix.
            labels.Add(DeviceModel.MULTI_D_LAB_CTI_8, new DeviceLabelingInfo(DeviceType.Viewer.MULTI_D_LAB_CTI_8.DefaultNamePrefix, (a) => nameCurrentDevice(a, DeviceType.Viewer.SURE.DefaultNamePrefix + (a.Features.HasDisplay ? DeviceType.Viewer.Data.DisplaySuffix : string.Empty) + DeviceType.Viewer.Data.DisplayFormatEnd)));
            // Same concatenation, but starting from the model's own Data.Format instead of another
            // model's prefix.
            labels.Add(DeviceModel.SURE16, new DeviceLabelingInfo(DeviceType.Viewer.SURE16.DefaultNamePrefix, (a) => nameCurrentDevice(a, DeviceType.Viewer.SURE16.Data.Format + (a.Features.HasDisplay ? DeviceType.Viewer.Data.DisplaySuffix : string.Empty) + DeviceType.Viewer.Data.DisplayFormatEnd)));
            labels.Add(DeviceModel.MULTI_D_LAB_SCANNER, new DeviceLabelingInfo(DeviceType.Viewer.MULTI_D_LAB_SCANNER.DefaultNamePrefix, (a) => nameCurrentDevice(a, DeviceType.Viewer.MULTI_D_LAB_SCANNER.Data.Format + (a.Features.HasDisplay ? DeviceType.Viewer.Data.DisplaySuffix : string.Empty) + DeviceType.Viewer.Data.DisplayFormatEnd)));

            // Here the display suffix, or an empty string, is the argument filled into the model's
            // format rather than text appended to it. Only the name is set, and the callback
            // always returns true.
            labels.Add(DeviceModel.EasyLogUSB, new DeviceLabelingInfo(DeviceType.Viewer.EasyLogUSB.DefaultNamePrefix, (a) =>
                {
                    a.SetName(string.Format(DeviceType.Viewer.EasyLogUSB.Data.Format, a.Features.HasDisplay ? DeviceType.Viewer.Data.DisplaySuffix : string.Empty));
                    return true;
                }));
            labels.Add(DeviceModel.EasyLogUSBT, new DeviceLabelingInfo(DeviceType.Viewer.EasyLogUSBT.DefaultNamePrefix, (a) =>
            {
                a.SetName(string.Format(DeviceType.Viewer.EasyLogUSBT.Data.Format, a.Features.HasDisplay ? DeviceType.Viewer.Data.DisplaySuffix : string.Empty));
                return true;
            }));
            // Same display-suffix argument pattern as EasyLogUSB, with this model's format.
            labels.Add(DeviceModel.HandheldUSB, new DeviceLabelingInfo(DeviceType.Viewer.HandheldUSB.DefaultNamePrefix, (a) =>
            {
                a.SetName(string.Format(DeviceType.Viewer.HandheldUSB.Data.Format, a.Features.HasDisplay ? DeviceType.Viewer.Data.DisplaySuffix : string.Empty));
                return true;
            }));
            labels.Add(DeviceModel.HUMIW, new DeviceLabelingInfo(DeviceType.Viewer.HUMIW.DefaultNamePrefix, (a) =>
            {
                a.SetName(string.Format(DeviceType.Viewer.HUMIW.Data.Format, a.Features.HasDisplay ? DeviceType.Viewer.Data.DisplaySuffix : string.Empty));
                return true;
            }));
            labels.Add(DeviceModel.EasyLogCM, new DeviceLabelingInfo(DeviceType.Viewer.EasyLogCM.DefaultNamePrefix, (a) =>
            {
                a.SetName(string.Format(DeviceType.Viewer.EasyLogCM.Data.Format, a.Features.HasDisplay ? DeviceType.Viewer.Data.DisplaySuffix : string.Empty));
                return true;
            }));
            labels.Add(DeviceModel.EasyLogCV, new DeviceLabelingInfo(DeviceType.Viewer.EasyLogCV.DefaultNamePrefix, (a) =>
            {
                a.SetName(string.Format(DeviceType.Viewer.EasyLogCV.Data.Format, a.Features.HasDisplay ? DeviceType.Viewer.Data.DisplaySuffix : string.Empty));
                return true;
            }));
            // Same pattern again. No channel data is read, so the name depends only on the display
            // flag.
            labels.Add(DeviceModel.TIC17, new DeviceLabelingInfo(DeviceType.Viewer.TIC17.DefaultNamePrefix, (a) =>
                {
                    a.SetName(string.Format(DeviceType.Viewer.TIC17.Data.Format, a.Features.HasDisplay ? DeviceType.Viewer.Data.DisplaySuffix : string.Empty));
                    return true;
                }));
            labels.Add(DeviceModel.PX26, new DeviceLabelingInfo(DeviceType.Viewer.PX26.DefaultNamePrefix, (a) =>
            {
                a.SetName(string.Format(DeviceType.Viewer.PX26.Data.Format, a.Features.HasDisplay ? DeviceType.Viewer.Data.DisplaySuffix : string.Empty));
                return true;
            }));

            // voltage, with optional display
            labels.Add(DeviceModel.PX71, new DeviceLabelingInfo(DeviceType.Viewer.PX71.DefaultNamePrefix, (a) => nameLegacyVoltDevice(a, DeviceType.Viewer.HW_Ulog.DefaultNamePrefix + (a.Features.HasDisplay ? DeviceType.Viewer.Data.DisplaySuffix : string.Empty) + DeviceType.Viewer.Data.DisplayFormatEnd)));
            // Unlike the current-device entries, the concatenated prefix, suffix and closing text
            // goes to the legacy voltage helper. There it becomes an argument of the shared
            // range-name format rather than the format itself. The subtype-dependent choice of
            // full-scale source in that helper still applies. PX71 above is built the same way
            // from the HW_Ulog prefix.
            labels.Add(DeviceModel.Model407, new DeviceLabelingInfo(DeviceType.Viewer.Model407.DefaultNamePrefix, (a) => nameLegacyVoltDevice(a, DeviceType.Viewer.PENDANT_DO_MX_2300.DefaultNamePrefix + (a.Features.HasDisplay ? DeviceType.Viewer.Data.DisplaySuffix : string.Empty) + DeviceType.Viewer.Data.DisplayFormatEnd)));
            // Built from the model's own Data.Format, yet still passed as an argument and not used
            // as a format, because the legacy helper always formats with its shared pattern.
            labels.Add(DeviceModel.Model409, new DeviceLabelingInfo(DeviceType.Viewer.Model409.DefaultNamePrefix, (a) => nameLegacyVoltDevice(a, DeviceType.Viewer.Model409.Data.Format + (a.Features.HasDisplay ? DeviceType.Viewer.Data.DisplaySuffix : string.Empty) + DeviceType.Viewer.Data.DisplayFormatEnd)));
            labels.Add(DeviceModel.Model410, new DeviceLabelingInfo(DeviceType.Viewer.Model410.DefaultNamePrefix, (a) => nameLegacyVoltDevice(a, DeviceType.Viewer.Model410.Data.Format + (a.Features.HasDisplay ? DeviceType.Viewer.Data.DisplaySuffix : string.Empty) + DeviceType.Viewer.Data.DisplayFormatEnd)));

            // The remaining entries set fixed names only and leave the full name as it was.
            labels.Add(DeviceModel.Model376, new DeviceLabelingInfo(DeviceType.Viewer.Model376.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model376.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model377, new DeviceLabelingInfo(DeviceType.Viewer.Model377.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model377.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model391, new DeviceLabelingInfo(DeviceType.Viewer.Model391.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model391.DefaultNamePrefix); return true; }));
            labels.Add(DeviceModel.Model392, new DeviceLabelingInfo(DeviceType.Viewer.Model392.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model392.DefaultNamePrefix); return true; }));
            // Last entry. Because Add throws on a repeated model, any model added to this method
            // must use a key that does not already appear above.
            labels.Add(DeviceModel.Model393, new DeviceLabelingInfo(DeviceType.Viewer.Model393.DefaultNamePrefix, (a) => { a.SetName(DeviceType.Viewer.Model393.DefaultNamePrefix); return true; }));
        }
    }
}
