/*
 * Defines a private-label profile that renames and describes connected data logger models, built
 * once and shared through Instance. The private constructor derives the software title and
 * preferences folder from the "Title" interface label, which PopulateInterfaceLabels sets to the
 * executable name, so the title becomes that name without ".exe". PopulateDeviceLabeling maps each
 * device model to a default name and a callback that sets the device's name, full name and
 * description, sometimes by reading its subtype, revision or sensor channels. Each callback
 * returns whether it labeled the device. Two pressure models pass their devices to helpers that
 * pick a part name from the sensor's range and unit.
 */
#pragma warning disable 1591

namespace LORRIRIA.PrivateLabel
{
    using System;
    using System.Collections;
    using VelleNix;
    using VelleNix.Units;
    using MTCommon.Extensions;
    using Properties;

    public sealed class GarnonorPrivateLabelInfo : PrivateLabelInfo
    {
        private static GarnonorPrivateLabelInfo instance;

        /// <summary>
        /// The runtime runs this once, before Instance or any other static member is first used, so
        /// Instance never returns a half-built object.
        /// </summary>
        static GarnonorPrivateLabelInfo()
        {
            GarnonorPrivateLabelInfo.instance = new GarnonorPrivateLabelInfo();
        }

        /// <summary>
        /// Being private, this constructor can only be called from within the class, and the static
        /// constructor calls it once.
        /// </summary>
        private GarnonorPrivateLabelInfo()
        {
            // the brand's title (its "Title" label without ".exe") names the window, mail, alarm log and preferences folder
            SoftwareTitle = System.IO.Path.GetFileNameWithoutExtension(GetInterfaceLabel("Title"));
            DirectoryRelativePath = SoftwareTitle + "\\"; // ending as Options ends a chosen folder: the program names its files PrefDir + name
        }

        public static GarnonorPrivateLabelInfo Instance
        {
            get { return GarnonorPrivateLabelInfo.instance; }
        }

        public override string ExeName
        {
            get { return "Garnonor DL700.exe"; }
        }

        public override string CompanyCode
        {
            get { return "DW"; }
        }

        /// <summary>
        /// IDictionary.Add throws when the key is already present, so each label key can be added
        /// only once per dictionary.
        /// </summary>
        protected override void PopulateInterfaceLabels(IDictionary labels)
        {
            labels.Add("Splash", "GarnonorSplash");
            // Kept equal to ExeName; the constructor strips the extension from this value to form
            // the title.
            labels.Add("Title", "Garnonor DL700.exe");
            labels.Add("AboutCompanyAddress", "GarnonorCompanyAddress");
            labels.Add("SupportEmail", "customerservice@logger-vendor.example");
        }

        protected override void PopulateDeviceLabeling(IDictionary labels)
        {
            // Bit 0 of the subtype picks the variant: when BitTest(0) is true the device becomes
            // the vented "WT71", otherwise the unvented "WL71".
            labels.Add(Device.DeviceModel.DLWaterLevel,
                new DeviceLabelingInfo("WL71", d =>
                    {
                        if (d.ModelInformation.Subtype.BitTest(0))
                        {
                            d.SetName("WT71");
                            d.SetDescription(PrivateLabelRes.VentedWaterLevelDataLogger);
                        }
                        else 
                        {
                            d.SetName("WL71");
                            d.SetDescription(PrivateLabelRes.UnventedWaterLevelDataLogger);
                        }
                        return true;
                    }));

            // Fixed-label entries like this one always return true, because they need nothing from
            // the device to choose a name.
            labels.Add(Device.DeviceModel.DLSubmersibleTemp,
                new DeviceLabelingInfo("B102/B104", d =>
                {
                    d.SetName("B102/B104");
                    d.SetDescription(PrivateLabelRes.SubmersibleTemperatureDataLogger);
                    return true;
                }));
            labels.Add(Device.DeviceModel.DLHighTemp,
                new DeviceLabelingInfo("C159/160", d =>
                {
                    d.SetName("C159/160");
                    d.SetDescription(PrivateLabelRes.HighTemperatureDataLogger);
                    return true;
                }));
            labels.Add(Device.DeviceModel.DLPortableTemp,
              new DeviceLabelingInfo("PT103", d =>
              {
                  d.SetName("PT103");
                  d.SetDescription(PrivateLabelRes.PortableTemperatureDataLogger);
                  return true;
              }));

            labels.Add(Device.DeviceModel.DL105, new DeviceLabelingInfo("DL105", d => { d.SetName("DL105"); d.SetDescription("Pressure Temperature Digital Data Logger"); return true; }));
            // This model is given the same name and description as the previous entry, so the two
            // are shown identically.
            labels.Add(Device.DeviceModel.DL124A, new DeviceLabelingInfo("DL105", d => { d.SetName("DL105"); d.SetDescription("Pressure Temperature Digital Data Logger"); return true; }));
            labels.Add(Device.DeviceModel.DL160, new DeviceLabelingInfo("C161-7", d => { d.SetName("C161-7"); d.SetDescription(PrivateLabelRes.RHTempDescGarnonor); return true; }));
            // The helper reads the device's second channel and can return false, leaving the
            // device unlabeled for an unlisted range.
            labels.Add(Device.DeviceModel.DLApogee, new DeviceLabelingInfo("DL390", d => this.PressureTemperatureLabeling(d)));
            labels.Add(Device.DeviceModel.DL5052A, new DeviceLabelingInfo("DL5052-02A", d => { d.SetName("DL5052-02A"); d.SetDescription("CO2 (0 to 2000 ppm)"); return true; }));
            labels.Add(Device.DeviceModel.DLCoolDev, new DeviceLabelingInfo("C181-2", d => { d.SetName("C181-2"); d.SetDescription("Temperature/Humidity Logger"); return true; }));
            labels.Add(Device.DeviceModel.DLConductivity, new DeviceLabelingInfo("CDL120", d => { d.SetName("CDL120"); d.SetDescription(PrivateLabelRes.RHTempDescGarnonor); return true; }));
            // Unlike the plain entries above, this one also copies the name into the full name.
            labels.Add(Device.DeviceModel.DLCoolDevP, new DeviceLabelingInfo("SAR8T", d => { d.SetName("SAR8T"); d.SetFullName(d.Name); d.SetDescription(PrivateLabelRes.PRHTempDescGarnonor); return true; }));
            // The helper reads the first channel instead and follows the same range and unit
            // rules.
            labels.Add(Device.DeviceModel.DLGlasNTempApogee, new DeviceLabelingInfo("DL391", d => this.PressureLabeling(d)));

            // Only revision majors 4, 6 and 8 get "C19x-4"; every other major falls back to
            // "DL190-1", so a major of 5 yields "DL190-1".
            labels.Add(Device.DeviceModel.DLHighIntensity, new DeviceLabelingInfo("C19x-4", d => 
            {
                if (d.ModelInformation.Revision.Major == 4 ||
                    d.ModelInformation.Revision.Major == 6 ||
                    d.ModelInformation.Revision.Major == 8)
                {
                    d.SetName("C19x-4");
                }
                else
                {
                    d.SetName("DL190-1");
                }

                d.SetFullName(d.Name);
                d.SetDescription(PrivateLabelRes.HighTemperatureDataLogger);
                return true;
            }));

            // Both humidity entries take their descriptions from the shared device resources
            // rather than this module's resources.
            labels.Add(Device.DeviceModel.DLHum, new DeviceLabelingInfo("C184-2", d => { d.SetName("C184-2"); d.SetFullName(d.Name); d.SetDescription(global::VelleNix.Properties.DeviceRes.TempDesc); return true; }));
            labels.Add(Device.DeviceModel.DLHumDew, new DeviceLabelingInfo("C185-2", d => { d.SetName("C185-2"); d.SetFullName(d.Name); d.SetDescription(global::VelleNix.Properties.DeviceRes.RHTempDesc); return true; }));
        }

        /// <summary>
        /// Chooses a part name from the maximum of channel index 1 (the second channel), cast to
        /// Int32 so any fraction is truncated. For example, 30.0 inHg gives "A330-3", and 30 in any
        /// other unit gives "A130-3".
        /// </summary>
        private Boolean PressureTemperatureLabeling(Device a)
        {
            Int32 range = (Int32)a.Channels[1].SensorRange.Maximum;
            UnitBase unit = a.Channels[1].SensorUnit.Base;
            // Built before the switch from the truncated range and the unit name, but it is
            // applied only when a case labels the device.
            String description = string.Format(PrivateLabelRes.PressureTemperatureDataLoggerRangeFormat, range, unit.ToString());
            // Stays false for any range other than the six cases, such as 29.9, which truncates to
            // 29, and the device's name and description are then left unchanged.
            Boolean labeled = false;
            switch (range)
            {
                case 30:
                    if (unit == UnitBase.inHg)
                        a.SetName("A330-3");
                    else
                        a.SetName("A130-3");

                    a.SetFullName(a.Name);
                    a.SetDescription(description);
                    labeled = true;
                    break;
                case 100:
                    if (unit == UnitBase.inHg)
                        a.SetName("A331-3");
                    else
                        a.SetName("A131-3");

                    a.SetFullName(a.Name);
                    a.SetDescription(description);
                    labeled = true;
                    break;
                case 300:
                    if (unit == UnitBase.inHg)
                        a.SetName("A333-3");
                    else
                        a.SetName("A133-3");

                    a.SetFullName(a.Name);
                    a.SetDescription(description);
                    labeled = true;
                    break;
                case 500:
                    if (unit == UnitBase.inHg)
                        a.SetName("A334-3");
                    else
                        a.SetName("A134-3");

                    a.SetFullName(a.Name);
                    a.SetDescription(description);
                    labeled = true;
                    break;
                // The two largest ranges exist only in inHg; in any other unit these cases leave
                // the device unlabeled.
                case 1000:
                    if (unit == UnitBase.inHg)
                    {
                        a.SetName("A335-3");
                        a.SetFullName(a.Name);
                        a.SetDescription(description);
                        labeled = true;
                    }

                    break;
                case 5000:
                    if (unit == UnitBase.inHg)
                    {
                        a.SetName("A336-3");
                        a.SetFullName(a.Name);
                        a.SetDescription(description);
                        labeled = true;
                    }

                    break;
            }

            return labeled;
        }

        /// <summary>
        /// Works like PressureTemperatureLabeling but on channel index 0. It gives inHg sensors
        /// "A23x-3" names, such as "A233-3" for 300, and other units the same "A13x-3" names as the
        /// pressure-temperature helper.
        /// </summary>
        private Boolean PressureLabeling(Device a)
        {
            Int32 range = (Int32)a.Channels[0].SensorRange.Maximum;
            UnitBase unit = a.Channels[0].SensorUnit.Base;
            String description = string.Format(PrivateLabelRes.PressureDataLoggerRangeFormat, range, unit.ToString());
            Boolean labeled = false;
            switch (range)
            {
                case 30:
                    if (unit == UnitBase.inHg)
                        a.SetName("A230-3");
                    else
                        a.SetName("A130-3");

                    a.SetFullName(a.Name);
                    a.SetDescription(description);
                    labeled = true;
                    break;
                case 100:
                    if (unit == UnitBase.inHg)
                        a.SetName("A231-3");
                    else
                        a.SetName("A131-3");

                    a.SetFullName(a.Name);
                    a.SetDescription(description);
                    labeled = true;
                    break;
                case 300:
                    if (unit == UnitBase.inHg)
                        a.SetName("A233-3");
                    else
                        a.SetName("A133-3");

                    a.SetFullName(a.Name);
                    a.SetDescription(description);
                    labeled = true;
                    break;
                case 500:
                    if (unit == UnitBase.inHg)
                        a.SetName("A234-3");
                    else
                        a.SetName("A134-3");

                    a.SetFullName(a.Name);
                    a.SetDescription(description);
                    labeled = true;
                    break;
                // At 1000 and 5000 only inHg sensors are named; for other units labeled stays
                // false.
                case 1000:
                    if (unit == UnitBase.inHg)
                    {
                        a.SetName("A235-3");
                        a.SetFullName(a.Name);
                        a.SetDescription(description);
                        labeled = true;
                    }

                    break;
                case 5000:
                    if (unit == UnitBase.inHg)
                    {
                        a.SetName("A236-3");
                        a.SetFullName(a.Name);
                        a.SetDescription(description);
                        labeled = true;
                    }

                    break;
            }

            // The result is returned as the labeling callback's own result, which tells the caller
            // whether this device was named.
            return labeled;
        }
    }
}
