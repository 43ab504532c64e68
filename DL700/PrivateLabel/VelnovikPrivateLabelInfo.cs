/*
 * Singleton private-label profile that supplies the executable name, company code, a set of
 * interface texts and a naming rule for each device model it lists. The two Populate overrides add
 * entries to the dictionaries they receive; each device entry pairs a default label with a
 * delegate that names a connected device. Most delegates set a fixed name, while the DLX,
 * temperature-logger and MX400, MX407, MX401 and MX404 entries build the name from the device's
 * display feature or from the upper limit of a sensor range.
 */
using System.Collections;
using System.Collections.Generic;
using VelleNix;


namespace LORRIRIA.PrivateLabel
{
    public sealed class VelnovikPrivateLabelInfo : PrivateLabelInfo
    {
        private static readonly VelnovikPrivateLabelInfo instance;

        /// <summary>
        /// Runs once before the type is first used, so the readonly field holds the single shared
        /// instance that Instance returns.
        /// </summary>
        static VelnovikPrivateLabelInfo()
        {
            instance = new VelnovikPrivateLabelInfo();
        }

        public static VelnovikPrivateLabelInfo Instance
        {
            get
            {
                return instance;
            }
        }

        public override string ExeName
        {
            get
            {
                return "Velnovik-DataLogger";
            }
        }

        public override string CompanyCode
        {
            get
            {
                return "TT";
            }
        }

        /// <summary>
        /// Keys are text identifiers and values the product-specific wording; both credits texts
        /// contain the same string as ExeName, so renaming the product means changing all three.
        /// </summary>
        protected override void PopulateInterfaceLabels(IDictionary labels)
        {
            labels.Add("ADD_SENSOR_TITLE", "Add New Data Logger");
			labels.Add("CREDITS_TITLE", "About Velnovik-DataLogger");
			labels.Add("CREDITS_PRODUCT_NAME", "Velnovik-DataLogger");
        }

        /// <summary>
        /// Adds one entry per device model; non-generic IDictionary.Add rejects a key that is
        /// already present, so each model may be registered only once.
        /// </summary>
        protected override void PopulateDeviceLabeling(IDictionary labels)
        {
            // Locals captured and shared by the MX400, MX407, MX401 and MX404 delegates; each of
            // those delegates assigns both before reading them.
            string nameFormat = string.Empty;
            int range = 0;

            // Simple entries use the same text for the default label and for the name set on the
            // device.
            labels.Add(Device.DeviceModel.ADL210, new DeviceLabelingInfo("ADL 210", device => { device.SetName("ADL 210"); return true; }));
            labels.Add(Device.DeviceModel.ADL210P, new DeviceLabelingInfo("ADL 210P", device => { device.SetName("ADL 210P"); return true; }));
            labels.Add(Device.DeviceModel.ADL310, new DeviceLabelingInfo("ADL 310", device => { device.SetName("ADL 310"); return true; }));
			labels.Add(Device.DeviceModel.ADL310P, new DeviceLabelingInfo("ADL 310P", device => { device.SetName("ADL 310P"); return true; }));
			labels.Add(Device.DeviceModel.ADL310P_i, new DeviceLabelingInfo("ADL 310P-i", device => { device.SetName("ADL 310P-i"); return true; }));
			// The first argument stays the plain label, while the delegate appends "+" for units
			// with a display, e.g. a DLX with a display is named "DLX Data Logger+" and one
			// without keeps "DLX Data Logger".
			labels.Add(Device.DeviceModel.DLX, new DeviceLabelingInfo("DLX Data Logger", device =>
			{
				string model = "DLX Data Logger";
				if (device.Features.HasDisplay)
				{
					model += "+";
				}

				device.SetName(model);
				return true;
			}));
			// DLXUSB uses the same display-dependent rule as DLX.
			labels.Add(Device.DeviceModel.DLXUSB, new DeviceLabelingInfo("DLX Data Logger", device =>
			{
				string model = "DLX Data Logger";
				if (device.Features.HasDisplay)
				{
					model += "+";
				}

				device.SetName(model);
				return true;
			}));
			labels.Add(Device.DeviceModel.ADL310_i, new DeviceLabelingInfo("ADL 310-i", device => { device.SetName("ADL 310-i"); return true; }));
			labels.Add(Device.DeviceModel.ADL300, new DeviceLabelingInfo("ADL 300", device => { device.SetName("ADL 300"); return true; }));
			labels.Add(Device.DeviceModel.ADL220, new DeviceLabelingInfo("ADL 220", device => { device.SetName("ADL 220"); return true; }));
			labels.Add(Device.DeviceModel.ADL200, new DeviceLabelingInfo("ADL 200", device => { device.SetName("ADL 200"); return true; }));
			// A suffix is added either way: with a display the name becomes "Temperature Data
			// Logger w/Display", otherwise "Temperature Data Logger w/o Display".
			labels.Add(Device.DeviceModel.TemperatureLoggerData, new DeviceLabelingInfo("Temperature Data Logger", device =>
			{
				string model = "Temperature Data Logger";
				if (device.Features.HasDisplay)
				{
					model += " w/Display";
				}
				else
				{
					model += " w/o Display";
				}

				device.SetName(model);
				return true;
			}));
			// Same display rule as TemperatureLoggerData, applied to the USB model.
			labels.Add(Device.DeviceModel.TemperatureLoggerDataUSB, new DeviceLabelingInfo("Temperature Data Logger", device =>
			{
				string model = "Temperature Data Logger";
				if (device.Features.HasDisplay)
				{
					model += " w/Display";
				}
				else
				{
					model += " w/o Display";
				}

				device.SetName(model);
				return true;
			}));
			labels.Add(Device.DeviceModel.ADL200P, new DeviceLabelingInfo("ADL 200P", device => { device.SetName("ADL 200P"); return true; }));
			labels.Add(Device.DeviceModel.DIU, new DeviceLabelingInfo("DIU Data Logger", device => { device.SetName("DIU Data Logger"); return true; }));
			labels.Add(Device.DeviceModel.WTHrUSB, new DeviceLabelingInfo("WTHrUSB Data Logger", device => { device.SetName("WTHrUSB Data Logger"); return true; }));
			labels.Add(Device.DeviceModel.MPTHrUSB, new DeviceLabelingInfo("WTHR PRO Data Logger", device => { device.SetName("WTHR PRO Data Logger"); return true; }));
			// The name carries the maximum of the first channel's sensor range, so this delegate
			// needs a device with at least one channel.
			labels.Add(Device.DeviceModel.MX400, new DeviceLabelingInfo("Pressure Trans & Logger MX400", device =>
			{
				nameFormat = "Pressure Trans & Logger MX400 {0}";
				// The int cast drops any fractional part; a maximum of 100 yields "Pressure Trans
				// & Logger MX400 100".
				range = (int)device.Channels[0].SensorRange.Maximum;
				// SetName and SetFullName receive the same formatted text.
				device.SetName(string.Format(nameFormat, range));
				device.SetFullName(string.Format(nameFormat, range));
				return true;
			}));
			// Same range-based rule as MX400, using the MX407 format string.
			labels.Add(Device.DeviceModel.MX407, new DeviceLabelingInfo("Pressure Trans & Logger MX407", device =>
			{
				nameFormat = "Pressure Trans & Logger MX407 {0}";
				range = (int)device.Channels[0].SensorRange.Maximum;
				device.SetName(string.Format(nameFormat, range));
				device.SetFullName(string.Format(nameFormat, range));
				return true;
			}));
			labels.Add(Device.DeviceModel.TempHumidityPro, new DeviceLabelingInfo("TempHumidityProUSB Data Logger", device => { device.SetName("TempHumidityProUSB Data Logger"); return true; }));
            labels.Add(Device.DeviceModel.LX_3000, new DeviceLabelingInfo("LX 3000 Termistor Serie", device => { device.SetName("LX 3000 Termistor Serie"); return true; }));
            labels.Add(Device.DeviceModel.BatteryTempUSB, new DeviceLabelingInfo("BatteryTempUSB Data Logger", device => { device.SetName("BatteryTempUSB Data Logger"); return true; }));
			labels.Add(Device.DeviceModel.BatteryTempUSBPro, new DeviceLabelingInfo("Pro BatteryTempUSB Data Logger", device => { device.SetName("Pro BatteryTempUSB Data Logger"); return true; }));
			labels.Add(Device.DeviceModel.U12_006, new DeviceLabelingInfo("U12-006", device => { device.SetName("U12-006"); return true; }));
			labels.Add(Device.DeviceModel.U12_008, new DeviceLabelingInfo("U12-008", device => { device.SetName("U12-008"); return true; }));
			labels.Add(Device.DeviceModel.U12_012, new DeviceLabelingInfo("U12-012", device => { device.SetName("U12-012"); return true; }));
			labels.Add(Device.DeviceModel.U12_013, new DeviceLabelingInfo("InTemp CX 400", device => { device.SetName("InTemp CX 400"); return true; }));
			labels.Add(Device.DeviceModel.U12_014, new DeviceLabelingInfo("U12-014", device => { device.SetName("U12-014"); return true; }));
			labels.Add(Device.DeviceModel.U12_015, new DeviceLabelingInfo("U12-015", device => { device.SetName("U12-015"); return true; }));
			labels.Add(Device.DeviceModel.U12_022, new DeviceLabelingInfo("U12-022", device => { device.SetName("U12-022"); return true; }));
			labels.Add(Device.DeviceModel.U12_023, new DeviceLabelingInfo("U12-023", device => { device.SetName("U12-023"); return true; }));
			labels.Add(Device.DeviceModel.U12_202, new DeviceLabelingInfo("U12-202", device => { device.SetName("U12-202"); return true; }));
			labels.Add(Device.DeviceModel.U12_300, new DeviceLabelingInfo("U12-300", device => { device.SetName("U12-300"); return true; }));
			// Unlike MX400 and MX407, the range is read from the fourth channel (index 3), so the
			// device must expose at least four channels.
			labels.Add(Device.DeviceModel.MX401, new DeviceLabelingInfo("Temperature & Pressure Data Logger/Ttransmitter MX401", device =>
			{
				nameFormat = "Temperature & Pressure Data Logger/Ttransmitter MX401 {0}";
				// For a fourth-channel maximum of 250 the name becomes "Temperature & Pressure
				// Data Logger/Ttransmitter MX401 250".
				range = (int)device.Channels[3].SensorRange.Maximum;
				device.SetName(string.Format(nameFormat, range));
				device.SetFullName(string.Format(nameFormat, range));
				return true;
			}));
			// Also reads index 3: a maximum of 100 gives "Humidity Trans & Logger MX404 100".
			labels.Add(Device.DeviceModel.MX404, new DeviceLabelingInfo("Humidity Trans & Logger MX404", device =>
			{
				nameFormat = "Humidity Trans & Logger MX404 {0}";
				range = (int)device.Channels[3].SensorRange.Maximum;
				device.SetName(string.Format(nameFormat, range));
				device.SetFullName(string.Format(nameFormat, range));
				return true;
			}));
			// MX312 is named with a fixed string and no range value, unlike the range-based MX
			// entries above.
			labels.Add(Device.DeviceModel.MX312, new DeviceLabelingInfo("Temperature & Pressure Data Logger/Ttransmitter MX401", device => { device.SetName("Temperature & Pressure Data Logger/Ttransmitter MX401"); return true; }));
        }
	}
}
