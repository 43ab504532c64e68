/*
 * Static lookup tables for the cloud code: the unit types each unit type group covers and the unit
 * bases it offers, a hex color per unit type, label strings for unit types and unit bases, key
 * strings for user settings, and the "y"/"n" short booleans. Nothing here computes anything. All
 * members are set up once, when the class is first used, and other code reads them through the
 * static fields.
 */
using VelleNix.Units;
using PRIRONOR.Cloud.Common.DB.ModelDefs;
using System.Collections.Generic;

namespace PRIRONOR.Cloud.Common
{
    public static class Constants
    {
        /// <summary>
        /// Thirteen groups, each pairing a UnitTypeGroup with the UnitType values it covers and the
        /// UnitBase values it offers. Temperature is the only group covering more than one unit
        /// type (Temperature, Temperature2, TemperatureResistance). A group name can differ from
        /// its unit type: Shock holds Acceleration with base G. The field is readonly, but the list
        /// and the lists inside each entry are not, so a change made by any caller is seen by all.
        /// </summary>
        public static readonly List<UnitTypeGroupInfo> UnitTypeGroups = new List<UnitTypeGroupInfo>()
        {
            new UnitTypeGroupInfo( UnitTypeGroup.AbsolutePressure, new List<UnitType>(){ UnitType.AbsolutePressure }, new List<UnitBase>(){ UnitBase.PSIA, UnitBase.BarsA, UnitBase.PascalsA, UnitBase.KiloPascalsA, UnitBase.MegaPascalsA } ),
            new UnitTypeGroupInfo( UnitTypeGroup.CO2, new List<UnitType>(){ UnitType.CO2 }, new List<UnitBase>(){ UnitBase.PPM } ),
            new UnitTypeGroupInfo( UnitTypeGroup.Current, new List<UnitType>(){ UnitType.Current }, new List<UnitBase>(){ UnitBase.Amperes, UnitBase.Milliamperes } ),
            new UnitTypeGroupInfo( UnitTypeGroup.GaugePressure, new List<UnitType>(){ UnitType.GaugePressure }, new List<UnitBase>(){ UnitBase.PSIG, UnitBase.BarsG, UnitBase.PascalsG, UnitBase.KiloPascalsG, UnitBase.MegaPascalsG }),
            new UnitTypeGroupInfo( UnitTypeGroup.Humidity, new List<UnitType>(){ UnitType.Humidity }, new List<UnitBase>(){ UnitBase.PercentRH } ),
            new UnitTypeGroupInfo( UnitTypeGroup.pH, new List<UnitType>(){ UnitType.Ph }, new List<UnitBase>(){ UnitBase.PH } ),
            new UnitTypeGroupInfo( UnitTypeGroup.pHVoltage, new List<UnitType>(){ UnitType.PhVoltage }, new List<UnitBase>(){ UnitBase.PhMV } ),
            new UnitTypeGroupInfo( UnitTypeGroup.Pulses, new List<UnitType>(){ UnitType.Pulses }, new List<UnitBase>(){ UnitBase.Pulses } ),
            new UnitTypeGroupInfo( UnitTypeGroup.Shock, new List<UnitType>(){ UnitType.Acceleration }, new List<UnitBase>(){ UnitBase.G } ),
            new UnitTypeGroupInfo( UnitTypeGroup.State, new List<UnitType>(){ UnitType.State }, new List<UnitBase>(){ UnitBase.Off } ),
            new UnitTypeGroupInfo( UnitTypeGroup.Temperature, new List<UnitType>(){ UnitType.Temperature, UnitType.Temperature2, UnitType.TemperatureResistance }, new List<UnitBase>(){ UnitBase.DegreesF, UnitBase.DegreesC } ),
            new UnitTypeGroupInfo( UnitTypeGroup.WaterLevel, new List<UnitType>(){ UnitType.WaterLevel }, new List<UnitBase>(){ UnitBase.FeetSea } ),
            new UnitTypeGroupInfo( UnitTypeGroup.Voltage, new List<UnitType>(){ UnitType.Voltage }, new List<UnitBase>(){ UnitBase.Volts, UnitBase.Millivolts } )
        };

        /// <summary>
        /// One row of UnitTypeGroups: a group, the unit types it covers and the unit bases it
        /// offers.
        /// </summary>
        public class UnitTypeGroupInfo
        {
            public UnitTypeGroup UnitTypeGroup;
            public List<UnitType> UnitTypes;
            public List<UnitBase> UnitBases;

            /// <summary>
            /// Leaves all three fields null, so code that creates an entry this way must set them
            /// before the lists are read.
            /// </summary>
            public UnitTypeGroupInfo()
            {
            }

            /// <summary>
            /// Stores the given lists themselves rather than copies, so the caller and this entry
            /// share them.
            /// </summary>
            public UnitTypeGroupInfo(UnitTypeGroup utg, List<UnitType> uts, List<UnitBase> ubs)
            {
                this.UnitTypeGroup = utg;
                this.UnitTypes = uts;
                this.UnitBases = ubs;
            }
        }

        public static class Relay
        {
            /// <summary>
            /// Being const, the value 300 is copied into each assembly that uses it when that
            /// assembly compiles, so a change here reaches those assemblies only after they are
            /// rebuilt.
            /// </summary>
            public const int DisconnectedTimeout = 5 * 60; // 5 minutes

            public static string SN_MT4 = "MT4";

            public static class Update
            {
                /// <summary>
                /// Holds a file name only; no path or location is attached here.
                /// </summary>
                public static string VERSION_JSON = "version.json";
            }
        }

        /// <summary>
        /// Only nine unit types have a color. GaugePressure, Ph, PhVoltage, Acceleration, State and
        /// WaterLevel have none, so reading one of those through the indexer throws
        /// KeyNotFoundException, and callers need TryGetValue or ContainsKey. Temperature2 and
        /// TemperatureResistance share the same color.
        /// </summary>
        public static readonly Dictionary<UnitType, string> UnitTypeColor = new Dictionary<UnitType, string>(){
                { UnitType.AbsolutePressure, "#ada385" },
                { UnitType.CO2, "#3d0329" },
                { UnitType.Current, "#bfab00" },
                { UnitType.Humidity, "#1988c9" },
                { UnitType.Pulses, "#e07e27" },
                { UnitType.Temperature, "#d76363" },
                { UnitType.Temperature2, "#a83e51" },
                { UnitType.TemperatureResistance, "#a83e51" },
                { UnitType.Voltage, "#e39b3f" },
            };

        /// <summary>
        /// Label text per unit type. Several values differ from the field name: RelativeHumidity is
        /// "Humidity", AbsolutePressure is "Pressure", TCVoltage is "TC Temp" and
        /// TemperatureResistance is "RTD Temp". Matching must therefore use the value, not the
        /// field name.
        /// </summary>
        public static class MtUnitTypes
        {
            public static string Temperature = "Temperature";
            public static string RelativeHumidity = "Humidity";
            public static string AbsolutePressure = "Pressure";
            public static string CO2 = "CO2";
            public static string TCVoltage = "TC Temp";
            public static string TemperatureResistance = "RTD Temp";
            public static string Voltage = "Voltage";
            public static string Pulses = "Pulses";
            public static string Current = "Current";
        }

        /// <summary>
        /// Keys for user setting entries; each value is spelled exactly like its field name,
        /// including the lower-case ones.
        /// </summary>
        public static class UserSettingKeys
        {
            public static string loggers = "loggers";
            public static string chn = "chn";
            public static string show = "show";
            public static string includeInBulkDownload = "includeInBulkDownload";
            public static string usesn = "usesn";
            public static string prefs = "prefs";
            public static string units = "units";
            public static string formats = "formats";
            public static string time = "time";
        }

        /// <summary>
        /// One-letter forms for yes and no; any other string matches neither.
        /// </summary>
        public static class ShortBool
        {
            public static string Yes = "y";
            public static string No = "n";
        }

        /// <summary>
        /// Full name and UI symbol for fourteen unit bases, each a nested class with name and
        /// uiunit. The gauge-pressure bases, G, FeetSea, PH, PhMV and Off used in UnitTypeGroups
        /// have no entry here.
        /// </summary>
        public static class MtUnitBaseTypes
        {
            public static class DegreesC
            {
                public static string name = "Degrees Celsius";
                public static string uiunit = "°C";
            }

            public static class DegreesF
            {
                public static string name = "Degrees Fahrenheit";
                public static string uiunit = "°F";
            }

            public static class PercentRH
            {
                public static string name = "Relative Humidity";
                public static string uiunit = "%RH";
            }

            /// <summary>
            /// The absolute-pressure entries give plain symbols such as "psi" and "bar", with no
            /// marker that tells absolute from gauge pressure.
            /// </summary>
            public static class PSIA
            {
                public static string name = "PSI";
                public static string uiunit = "psi";
            }

            public static class BarsA
            {
                public static string name = "Bar";
                public static string uiunit = "bar";
            }

            public static class PascalsA
            {
                public static string name = "Pascals";
                public static string uiunit = "Pa";
            }

            public static class KiloPascalsA
            {
                public static string name = "Kilopascals";
                public static string uiunit = "kPa";
            }


            public static class MegaPascalsA
            {
                public static string name = "Megapascals";
                public static string uiunit = "MPa";
            }

            public static class Pulses
            {
                public static string name = "Pulses";
                public static string uiunit = "Pulses";
            }

            public static class Amperes
            {
                public static string name = "Amperes";
                public static string uiunit = "A";
            }

            public static class Milliamperes
            {
                public static string name = "Milliamperes";
                public static string uiunit = "mA";
            }

            public static class PPM
            {
                public static string name = "Parts per million";
                public static string uiunit = "ppm";
            }

            public static class Volts
            {
                public static string name = "Volts";
                public static string uiunit = "V";
            }

            public static class Millivolts
            {
                public static string name = "Millivolts";
                public static string uiunit = "mV";
            }
        }
    }
}
