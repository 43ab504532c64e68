/*
 * Holds string constants only, grouped as nested static classes under DeviceType.Viewer, one per
 * model, so callers reach a value by a path such as
 * DeviceType.Viewer.CTL2000.Data.PrefixWithDisplay. Every model class has a DefaultNamePrefix, and
 * some add a nested Data class with either fixed prefixes or composite format strings whose {0}
 * and {1} slots string.Format fills at the call site. There is no logic, state or call order here.
 * The values are const, so other assemblies compile them in and must be rebuilt after a change
 * here to see the new text.
 */
namespace VelleNix
{
    // The naming table: each model's default name prefix and the name formats the private labels fill in.
    // Names are the model names with "-" for "_"; DisplaySuffix marks a model with a display.
    public static class DeviceType
    {
        /// <summary>
        /// Viewer nests every model class, and its own Data class holds the pieces not tied to one
        /// model. Inside a model class, that model's own nested Data class hides this one by name,
        /// so code written there must say Viewer.Data to reach the shared values.
        /// </summary>
        public static class Viewer
        {
            public static class Data
            {
                /// <summary>
                /// Appending this to a prefix gives the display spellings written out further down,
                /// for example "CTL2000" + DisplaySuffix is "CTL2000-D". Those spellings are
                /// separate literals, though, so changing this value does not change them.
                /// </summary>
                public const string DisplaySuffix = "-D";
                /// <summary>
                /// One slot after a hyphen: string.Format(DisplayFormatEnd, "LCD") gives "-LCD", a
                /// tail that still has to be joined to a name.
                /// </summary>
                public const string DisplayFormatEnd = "-{0}";
                /// <summary>
                /// Two slots joined by a hyphen: string.Format(RangeNameFormat, "PX30", "100")
                /// gives "PX30-100". Passing only one argument throws FormatException, because
                /// nothing fills slot {1}.
                /// </summary>
                public const string RangeNameFormat = "{0}-{1}";
            }
            /// <summary>
            /// Models with no nested Data class carry only a default prefix; this table gives them
            /// no format for variant text.
            /// </summary>
            public static class ABSLevel2 { public const string DefaultNamePrefix = "ABSLevel2"; }
            public static class CFM_A { public const string DefaultNamePrefix = "CFM-A"; }

            /// <summary>
            /// CTL2000 has three spellings: the plain default prefix and two fixed prefixes in
            /// Data, none of them with a format slot.
            /// </summary>
            public static class CTL2000
            {
                public const string DefaultNamePrefix = "CTL2000";

                public static class Data
                {
                    /// <summary>
                    /// This and PrefixWithDisplay both begin with DefaultNamePrefix, so a test that
                    /// a name starts with "CTL2000" matches all three spellings; only the full
                    /// prefix tells them apart.
                    /// </summary>
                    public const string PrefixLegacy = "CTL2000-L";
                    public const string PrefixWithDisplay = "CTL2000-D";
                }
            }

            /// <summary>
            /// Unlike CTL2000, this model has a display prefix but no legacy one.
            /// </summary>
            public static class CTL2500
            {
                public const string DefaultNamePrefix = "CTL2500";

                public static class Data
                {
                    public const string PrefixWithDisplay = "CTL2500-D";
                }
            }
            public static class CTLD { public const string DefaultNamePrefix = "CTLD"; }
            public static class CTLLegacy { public const string DefaultNamePrefix = "CTLLegacy"; }
            public static class Convertible_ULog { public const string DefaultNamePrefix = "Convertible-ULog"; }
            public static class DE { public const string DefaultNamePrefix = "DE"; }
            public static class DLG { public const string DefaultNamePrefix = "DLG"; }

            /// <summary>
            /// Format is the default prefix, a hyphen and one slot: string.Format(Format, "5")
            /// gives "DP26-SHA-5".
            /// </summary>
            public static class DP26_SHA
            {
                public const string DefaultNamePrefix = "DP26-SHA";

                public static class Data
                {
                    public const string Format = "DP26-SHA-{0}";
                }
            }

            /// <summary>
            /// Same shape as DP26_SHA: string.Format(Format, "5") gives "DP8-SHA-PRESS-5".
            /// </summary>
            public static class DP8_SHA_PRESS
            {
                public const string DefaultNamePrefix = "DP8-SHA-PRESS";

                public static class Data
                {
                    public const string Format = "DP8-SHA-PRESS-{0}";
                }
            }
            public static class DPO { public const string DefaultNamePrefix = "DPO"; }

            /// <summary>
            /// One slot after a hyphen: string.Format(Format, "2") gives "DPtemp-2".
            /// </summary>
            public static class DPtemp
            {
                public const string DefaultNamePrefix = "DPtemp";

                public static class Data
                {
                    public const string Format = "DPtemp-{0}";
                }
            }
            public static class DVS { public const string DefaultNamePrefix = "DVS"; }
            public static class Data_Logger { public const string DefaultNamePrefix = "Data-Logger"; }
            public static class DeviceTest { public const string DefaultNamePrefix = "DeviceTest"; }
            public static class DirectReadWithMemorySetting { public const string DefaultNamePrefix = "DirectReadWithMemorySetting"; }

            /// <summary>
            /// Unlike the hyphenated formats above, the EasyLog formats put the slot right after
            /// the prefix with no separator: string.Format(Format, "2") gives "EasyLogCM2".
            /// </summary>
            public static class EasyLogCM
            {
                public const string DefaultNamePrefix = "EasyLogCM";

                public static class Data
                {
                    public const string Format = "EasyLogCM{0}";
                }
            }

            public static class EasyLogCV
            {
                public const string DefaultNamePrefix = "EasyLogCV";

                public static class Data
                {
                    public const string Format = "EasyLogCV{0}";
                }
            }

            public static class EasyLogUSB
            {
                public const string DefaultNamePrefix = "EasyLogUSB";

                public static class Data
                {
                    public const string Format = "EasyLogUSB{0}";
                }
            }

            /// <summary>
            /// This prefix begins with "EasyLogUSB", so a test that a name starts with EasyLogUSB's
            /// prefix also matches every EasyLogUSBT name; testing the longer prefix first keeps
            /// the two apart.
            /// </summary>
            public static class EasyLogUSBT
            {
                public const string DefaultNamePrefix = "EasyLogUSBT";

                public static class Data
                {
                    public const string Format = "EasyLogUSBT{0}";
                }
            }
            public static class EndPress { public const string DefaultNamePrefix = "EndPress"; }
            public static class Event { public const string DefaultNamePrefix = "Event"; }
            public static class Express_PF_Logger { public const string DefaultNamePrefix = "Express-PF-Logger"; }
            public static class FBX { public const string DefaultNamePrefix = "FBX"; }
            public static class FBY { public const string DefaultNamePrefix = "FBY"; }
            public static class FBZ { public const string DefaultNamePrefix = "FBZ"; }
            public static class FCX { public const string DefaultNamePrefix = "FCX"; }
            public static class FCY { public const string DefaultNamePrefix = "FCY"; }
            public static class FCY_X4 { public const string DefaultNamePrefix = "FCY-X4"; }
            public static class G_PRO { public const string DefaultNamePrefix = "G-PRO"; }
            public static class GeneralPurpose { public const string DefaultNamePrefix = "GeneralPurpose"; }
            public static class H08 { public const string DefaultNamePrefix = "H08"; }
            public static class H08R { public const string DefaultNamePrefix = "H08R"; }
            public static class H21002H { public const string DefaultNamePrefix = "H21002H"; }
            public static class H21002HC { public const string DefaultNamePrefix = "H21002HC"; }
            public static class H21_USB { public const string DefaultNamePrefix = "H21-USB"; }
            public static class H21_USB2 { public const string DefaultNamePrefix = "H21-USB2"; }
            public static class H22_001 { public const string DefaultNamePrefix = "H22-001"; }
            public static class H23_001 { public const string DefaultNamePrefix = "H23-001"; }

            /// <summary>
            /// The slot follows the prefix directly, so string.Format(Format, "2") gives "HUMIW2".
            /// </summary>
            public static class HUMIW
            {
                public const string DefaultNamePrefix = "HUMIW";

                public static class Data
                {
                    public const string Format = "HUMIW{0}";
                }
            }
            public static class HW_Ulog { public const string DefaultNamePrefix = "HW-Ulog"; }
            public static class H_EVENT { public const string DefaultNamePrefix = "H-EVENT"; }

            /// <summary>
            /// No separator before the slot: string.Format(Format, "3") gives "HandheldUSB3".
            /// </summary>
            public static class HandheldUSB
            {
                public const string DefaultNamePrefix = "HandheldUSB";

                public static class Data
                {
                    public const string Format = "HandheldUSB{0}";
                }
            }
            public static class LCR { public const string DefaultNamePrefix = "LCR"; }
            public static class MULTI_D_LAB_CTI_8 { public const string DefaultNamePrefix = "MULTI-D-LAB-CTI-8"; }

            /// <summary>
            /// This Format has no slot, so string.Format returns it unchanged and ignores any
            /// argument passed. The result is the same text as DefaultNamePrefix.
            /// </summary>
            public static class MULTI_D_LAB_SCANNER
            {
                public const string DefaultNamePrefix = "MULTI-D-LAB-SCANNER";

                public static class Data
                {
                    public const string Format = "MULTI-D-LAB-SCANNER";
                }
            }
            public static class Marine { public const string DefaultNamePrefix = "Marine"; }
            public static class Model228 { public const string DefaultNamePrefix = "Model228"; }
            public static class Model282 { public const string DefaultNamePrefix = "Model282"; }
            public static class Model283 { public const string DefaultNamePrefix = "Model283"; }
            public static class Model290 { public const string DefaultNamePrefix = "Model290"; }
            public static class Model291 { public const string DefaultNamePrefix = "Model291"; }
            public static class Model292 { public const string DefaultNamePrefix = "Model292"; }
            public static class Model293 { public const string DefaultNamePrefix = "Model293"; }
            public static class Model297 { public const string DefaultNamePrefix = "Model297"; }
            public static class Model299 { public const string DefaultNamePrefix = "Model299"; }
            public static class Model301 { public const string DefaultNamePrefix = "Model301"; }
            public static class Model303 { public const string DefaultNamePrefix = "Model303"; }
            public static class Model304 { public const string DefaultNamePrefix = "Model304"; }
            public static class Model305 { public const string DefaultNamePrefix = "Model305"; }
            public static class Model306 { public const string DefaultNamePrefix = "Model306"; }
            public static class Model308 { public const string DefaultNamePrefix = "Model308"; }
            public static class Model320 { public const string DefaultNamePrefix = "Model320"; }
            public static class Model321 { public const string DefaultNamePrefix = "Model321"; }
            public static class Model322 { public const string DefaultNamePrefix = "Model322"; }
            public static class Model323 { public const string DefaultNamePrefix = "Model323"; }
            public static class Model328 { public const string DefaultNamePrefix = "Model328"; }
            public static class Model337 { public const string DefaultNamePrefix = "Model337"; }
            public static class Model338 { public const string DefaultNamePrefix = "Model338"; }
            public static class Model340 { public const string DefaultNamePrefix = "Model340"; }
            public static class Model341 { public const string DefaultNamePrefix = "Model341"; }
            public static class Model368 { public const string DefaultNamePrefix = "Model368"; }
            public static class Model369 { public const string DefaultNamePrefix = "Model369"; }
            public static class Model371 { public const string DefaultNamePrefix = "Model371"; }
            public static class Model372 { public const string DefaultNamePrefix = "Model372"; }
            public static class Model373 { public const string DefaultNamePrefix = "Model373"; }
            public static class Model374 { public const string DefaultNamePrefix = "Model374"; }
            public static class Model375 { public const string DefaultNamePrefix = "Model375"; }
            public static class Model376 { public const string DefaultNamePrefix = "Model376"; }
            public static class Model377 { public const string DefaultNamePrefix = "Model377"; }
            public static class Model378 { public const string DefaultNamePrefix = "Model378"; }
            public static class Model381 { public const string DefaultNamePrefix = "Model381"; }
            public static class Model391 { public const string DefaultNamePrefix = "Model391"; }
            public static class Model392 { public const string DefaultNamePrefix = "Model392"; }
            public static class Model393 { public const string DefaultNamePrefix = "Model393"; }
            public static class Model394 { public const string DefaultNamePrefix = "Model394"; }
            public static class Model395 { public const string DefaultNamePrefix = "Model395"; }
            public static class Model407 { public const string DefaultNamePrefix = "Model407"; }

            /// <summary>
            /// Like MULTI_D_LAB_SCANNER, this Format has no slot and equals DefaultNamePrefix, so
            /// filling it with any argument still yields "Model409".
            /// </summary>
            public static class Model409
            {
                public const string DefaultNamePrefix = "Model409";

                public static class Data
                {
                    public const string Format = "Model409";
                }
            }

            /// <summary>
            /// Also slot-free: string.Format(Format, anything) yields "Model410".
            /// </summary>
            public static class Model410
            {
                public const string DefaultNamePrefix = "Model410";

                public static class Data
                {
                    public const string Format = "Model410";
                }
            }
            public static class MonoDAQ { public const string DefaultNamePrefix = "MonoDAQ"; }
            public static class MonoDAQ_T { public const string DefaultNamePrefix = "MonoDAQ-T"; }
            public static class OnsetLogger { public const string DefaultNamePrefix = "OnsetLogger"; }
            public static class OnsetLogger2 { public const string DefaultNamePrefix = "OnsetLogger2"; }
            /// <summary>
            /// These prefixes nest: "PENDANT-MX-2501" begins "PENDANT-MX-2501-TH-LCD" and the V2
            /// names, and "PENDANT-MX-2501-V2" begins its TH and LCD forms. Any prefix match must
            /// therefore test the longer names first.
            /// </summary>
            public static class PENDANT_DO_MX_2300 { public const string DefaultNamePrefix = "PENDANT-DO-MX-2300"; }
            public static class PENDANT_MX1001 { public const string DefaultNamePrefix = "PENDANT-MX1001"; }
            public static class PENDANT_MX1101 { public const string DefaultNamePrefix = "PENDANT-MX1101"; }
            public static class PENDANT_MX_2501 { public const string DefaultNamePrefix = "PENDANT-MX-2501"; }
            public static class PENDANT_MX_2501_LCD { public const string DefaultNamePrefix = "PENDANT-MX-2501-LCD"; }
            public static class PENDANT_MX_2501_TH { public const string DefaultNamePrefix = "PENDANT-MX-2501-TH"; }
            public static class PENDANT_MX_2501_TH_LCD { public const string DefaultNamePrefix = "PENDANT-MX-2501-TH-LCD"; }
            public static class PENDANT_MX_2501_V2 { public const string DefaultNamePrefix = "PENDANT-MX-2501-V2"; }
            public static class PENDANT_MX_2501_V2_LCD { public const string DefaultNamePrefix = "PENDANT-MX-2501-V2-LCD"; }
            public static class PENDANT_MX_2501_V2_TH { public const string DefaultNamePrefix = "PENDANT-MX-2501-V2-TH"; }
            public static class PENDANT_MX_2501_V2_TH_LCD { public const string DefaultNamePrefix = "PENDANT-MX-2501-V2-TH-LCD"; }
            public static class PF_Money_Tracker_USB { public const string DefaultNamePrefix = "PF-Money-Tracker-USB"; }
            public static class PX100 { public const string DefaultNamePrefix = "PX100"; }

            /// <summary>
            /// No separator before the slot: string.Format(Format, "5") gives "PX265".
            /// </summary>
            public static class PX26
            {
                public const string DefaultNamePrefix = "PX26";

                public static class Data
                {
                    public const string Format = "PX26{0}";
                }
            }

            /// <summary>
            /// Two slots written back to back after the hyphen: string.Format(Format, "1", "A")
            /// gives "PX30-1A". With only one argument it throws FormatException.
            /// </summary>
            public static class PX30
            {
                public const string DefaultNamePrefix = "PX30";

                public static class Data
                {
                    public const string Format = "PX30-{0}{1}";
                }
            }

            /// <summary>
            /// One slot after a hyphen: string.Format(Format, "4") gives "PX31-4".
            /// </summary>
            public static class PX31
            {
                public const string DefaultNamePrefix = "PX31";

                public static class Data
                {
                    public const string Format = "PX31-{0}";
                }
            }

            /// <summary>
            /// Same shape as PX31: string.Format(Format, "4") gives "PX70-4". PX71 has no format at
            /// all.
            /// </summary>
            public static class PX70
            {
                public const string DefaultNamePrefix = "PX70";

                public static class Data
                {
                    public const string Format = "PX70-{0}";
                }
            }
            public static class PX71 { public const string DefaultNamePrefix = "PX71"; }

            /// <summary>
            /// One slot after a hyphen: string.Format(Format, "4") gives "PX74-4".
            /// </summary>
            public static class PX74
            {
                public const string DefaultNamePrefix = "PX74";

                public static class Data
                {
                    public const string Format = "PX74-{0}";
                }
            }
            public static class P_G { public const string DefaultNamePrefix = "P-G"; }
            public static class SURE { public const string DefaultNamePrefix = "SURE"; }

            /// <summary>
            /// Format has no slot and equals DefaultNamePrefix. "SURE16" also begins with SURE's
            /// prefix "SURE", so a name test on the shorter prefix matches SURE16 names as well.
            /// </summary>
            public static class SURE16
            {
                public const string DefaultNamePrefix = "SURE16";

                public static class Data
                {
                    public const string Format = "SURE16";
                }
            }

            /// <summary>
            /// No separator before the slot: string.Format(Format, "B") gives "TIC17B".
            /// </summary>
            public static class TIC17
            {
                public const string DefaultNamePrefix = "TIC17";

                public static class Data
                {
                    public const string Format = "TIC17{0}";
                }
            }
            public static class TMC20_HC { public const string DefaultNamePrefix = "TMC20-HC"; }

            /// <summary>
            /// PrefixWithDisplay is DefaultNamePrefix followed by the text of
            /// Viewer.Data.DisplaySuffix, written as one literal.
            /// </summary>
            public static class TempLogger
            {
                public const string DefaultNamePrefix = "TempLogger";

                public static class Data
                {
                    public const string PrefixWithDisplay = "TempLogger-D";
                }
            }
            public static class Thermo_38 { public const string DefaultNamePrefix = "Thermo-38"; }
            public static class USB4711 { public const string DefaultNamePrefix = "USB4711"; }

            /// <summary>
            /// The USB47xx prefixes nest: "USB4716" begins "USB4716V" and "USB4718" begins
            /// "USB4718V". Each format puts a hyphen before its slot, e.g. string.Format(Format,
            /// "1") gives "USB4716-1".
            /// </summary>
            public static class USB4716
            {
                public const string DefaultNamePrefix = "USB4716";

                public static class Data
                {
                    public const string Format = "USB4716-{0}";
                }
            }

            public static class USB4716V
            {
                public const string DefaultNamePrefix = "USB4716V";

                public static class Data
                {
                    public const string Format = "USB4716V-{0}";
                }
            }

            /// <summary>
            /// Same shape as USB4716: string.Format(Format, "1") gives "USB4718-1", and "USB4718V"
            /// names also start with this prefix.
            /// </summary>
            public static class USB4718
            {
                public const string DefaultNamePrefix = "USB4718";

                public static class Data
                {
                    public const string Format = "USB4718-{0}";
                }
            }

            public static class USB4718V
            {
                public const string DefaultNamePrefix = "USB4718V";

                public static class Data
                {
                    public const string Format = "USB4718V-{0}";
                }
            }

            /// <summary>
            /// The FORCE and PRESS strain formats differ only in their last word.
            /// string.Format(Format, "2") gives "USB-4-STRAIN-FORCE-2".
            /// </summary>
            public static class USB_4_STRAIN_FORCE
            {
                public const string DefaultNamePrefix = "USB-4-STRAIN-FORCE";

                public static class Data
                {
                    public const string Format = "USB-4-STRAIN-FORCE-{0}";
                }
            }

            public static class USB_4_STRAIN_PRESS
            {
                public const string DefaultNamePrefix = "USB-4-STRAIN-PRESS";

                public static class Data
                {
                    public const string Format = "USB-4-STRAIN-PRESS-{0}";
                }
            }

            /// <summary>
            /// Format has two slots with no separator between them. TempCelsius and TempFahrenheit
            /// are one-letter strings, so string.Format(Format, "X", TempCelsius) gives
            /// "USB-RTD-PT100A-CHINA-XC"; one argument alone throws FormatException.
            /// </summary>
            public static class USB_RTD_PT100A_CHINA
            {
                public const string DefaultNamePrefix = "USB-RTD-PT100A-CHINA";

                public static class Data
                {
                    public const string Format = "USB-RTD-PT100A-CHINA-{0}{1}";
                    public const string TempCelsius = "C";
                    public const string TempFahrenheit = "F";
                }
            }

            /// <summary>
            /// PrefixLogging equals DefaultNamePrefix, and PrefixRealTime begins with it. A test
            /// that a name starts with PrefixLogging therefore also matches realtime names; only
            /// the longer "-RT" prefix separates them.
            /// </summary>
            public static class USB_TC_08
            {
                public const string DefaultNamePrefix = "USB-TC-08";

                public static class Data
                {
                    public const string PrefixLogging = "USB-TC-08";
                    public const string PrefixRealTime = "USB-TC-08-RT";
                }
            }
            public static class WatchLogger { public const string DefaultNamePrefix = "WatchLogger"; }
            public static class WaterLog { public const string DefaultNamePrefix = "WaterLog"; }
            /// <summary>
            /// XLGMax and XLGMin share the leading "XLGM", but neither prefix begins the other, so
            /// a test that a name starts with one never matches the other's names.
            /// </summary>
            public static class XLGMax { public const string DefaultNamePrefix = "XLGMax"; }
            public static class XLGMin { public const string DefaultNamePrefix = "XLGMin"; }
        }
    }
}
