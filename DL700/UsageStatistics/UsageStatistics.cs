using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Serialization;
using System.Windows;
using VelleNix;
using Microsoft.VisualBasic.Devices;
using LORRIRIA.Reports;
using System.Net.NetworkInformation;

namespace LORRIRIA.UsageStatistics
{
    /// <summary>
    /// One collection period of usage counters plus a snapshot of the machine. It is saved as XML
    /// through MTDB and sent through HTTPErrorReporter. Most values are attributes; arrays and
    /// lists become child elements.
    /// </summary>
    public class UsageStatistics
    {
        //These fields are stored
        [XmlAttribute("RunTimeSeconds")]
        public int RunTimeSeconds { get; set; } //Time that the software has run

        [XmlAttribute("ScreenSizeX")]
        public double ScreenSizeX { get; set; } //Screen size

        [XmlAttribute("ScreenSizeY")]
        public double ScreenSizeY { get; set; } //Screen size

        [XmlAttribute("RAMCount")]
        public double RAMCount { get; set; } //How much RAM is allocated to the app

        [XmlAttribute("Internal")]
        public bool Internal { get; set; } //Is this a corporate connection, or a user

        [XmlAttribute("OSPlatform")]
        public string OSPlatform { get; set; } //The computer OS Platform

        [XmlAttribute("OSVersion")]
        public string OSVersionString { get; set; } //The computer OS Version

        [XmlAttribute("OSServicePack")]
        public string OSServicePack { get; set; } //The computer OS service pack

        [XmlAttribute("OSArchitecture")]
        public int OSArchitecture { get; set; } //The computer OS architecture (64 or 32 bit)

        [XmlAttribute("LORRIRIAVersion")]
        public string LORRIRIAVersionString { get; set; } //The version of the software

        [XmlAttribute("DLLVersion")]
        public string DLLVersionString { get; set; } //The version of the DLL

        [XmlAttribute("DDDVersion")]
        public string DDDVersionString { get; set; } //The version of DynamicDataDisplay

        [XmlAttribute("ReportVersion")]
        public int ReportVersion { get; set; } //The version of the report

        [XmlAttribute("Runs")]
        public int Runs { get; set; } //How many times the program was opened and closed

        [XmlAttribute("TotalBootTime")]
        public double TotalBootTime { get; set; } //The total time it has taken to startup

        [XmlAttribute("StartOfCollection")]
        public DateTime StartOfCollection { get; set; } //The time this statistics collection started

        [XmlAttribute("EndOfCollection")]
        public DateTime EndOfCollection { get; set; } //The time this statistics collection stopped

        [XmlAttribute("TotalRunTimeSeconds")]
        public int TotalRunTimeSeconds { get; set; } //Total seconds the program was run for this pc

        [XmlAttribute("ProcessorCount")]
        public int ProcessorCount { get; set; } //Number of cores the computer has

        [XmlAttribute("TotalSystemRAM")]
        public UInt64 TotalSystemRAM { get; set; } //Total RAM on the computer (Bytes)

        [XmlAttribute("TotalRAMCount")]
        public double TotalRAMCount { get; set; } //Total RAM used to run the software

        [XmlAttribute("CLRVersionString")]
        public string CLRVersionString { get; set; } //The .NET version the software is running on.

        [XmlAttribute("CurrentCulture")]
        public string CurrentCulture { get; set; } //System Culture

        [XmlAttribute("CurrentUICulture")]
        public string CurrentUICulture { get; set; } //System UI Culture

        [XmlAttribute("InstalledUICulture")]
        public string InstalledUICulture { get; set; } //System Culture

        [XmlAttribute("WindowsUICulture")]
        public string WindowsUICulture { get; set; } //The Culture language of the Windows UI

        [XmlAttribute("USBVersion")]
        public string USBVersion { get; set; } //The current USB To Serial Driver version

        [XmlAttribute("USBAPIVersion")]
        public string USBAPIVersion { get; set; } //The current USB To Serial API version

        [XmlAttribute("USBHIDVersion")]
        public string USBHIDVersion { get; set; } //The current USB HID Driver version

        [XmlAttribute("USBHIDAPIVersion")]
        public string USBHIDAPIVersion { get; set; } //The current USB HID API version

        [XmlAttribute("ScreenCount")]
        public int ScreenCount { get; set; } //Number of screens attached to the computer

        [XmlAttribute("PrimaryScreenSizeX")]
        public double PrimaryScreenSizeX { get; set; } //Width of the primary screen on the computer

        [XmlAttribute("PrimaryScreenSizeY")]
        public double PrimaryScreenSizeY { get; set; } //Height of the primary screen on the computer

        [XmlAttribute("TotalScreenSizeX")]
        public double TotalScreenSizeX { get; set; } //Sum width of all the screens on the computer

        [XmlAttribute("TotalScreenSizeY")]
        public double TotalScreenSizeY { get; set; } //Sum height of all the screens on the computer

        public ScreenBounds[] ScreenSizes { get; set; } //Full descriptions of all the attached screen sizes

        /// <summary>
        /// Because this is XmlIgnore, Save never writes these hashes. A reloaded instance starts
        /// with whatever list the constructor creates, so UniqueSerials covers only serials seen
        /// since then.
        /// </summary>
        [XmlIgnore()]
        public List<string> SerialHashes { get; set; }

        public List<LoggerInfoUsageStatistic> LoggerInfos { get; set; } //Collection of the different Logger Info/History from the DML

        public ItemVoter StatisticUsages { get; set; } //The different statistics available and how often have they been used

        [XmlAttribute("TotalStartedDevices")]
        public int TotalStartedDevices { get; set; } //How many devices have been started

        [XmlAttribute("TotalDatasets")]
        public int TotalDatasets { get; set; } //How many datasets the user currently has

        [XmlAttribute("DatasetFolders")]
        public int DatasetFolders { get; set; } //How many custom dataset folders exist

        [XmlAttribute("ReportFolders")]
        public int ReportFolders { get; set; } //How many report folders exist (doesn't count custom ones)

        [XmlAttribute("TotalReports")]
        public int TotalReports { get; set; } //How many reports exist (doesn't count custom ones)

        [XmlAttribute("UniqueSerials")]
        public int UniqueSerials { get; set; } //How many unique serials were seen

        [XmlAttribute("DeviceSearchCount")]
        public int DeviceSearchCount { get; set; } //How many times the user has searched for devices

        [XmlAttribute("DatasetSearchCount")]
        public int DatasetSearchCount { get; set; } //How many times the user has searches for datasets

        [XmlAttribute("ReportSearchCount")]
        public int ReportSearchCount { get; set; } //How many times the user has searched for reports

        [XmlAttribute("NewGraphsCreated")]
        public int NewGraphsCreated { get; set; } //How many new graphs have been created

        [XmlAttribute("NewDataTablesCreated")]
        public int NewDataTablesCreated { get; set; } //How many new datatables have been created

        [XmlAttribute("NewStatisticsCreated")]
        public int NewStatisticsCreated { get; set; } //How many new statistics tables have been created

        [XmlAttribute("LinkedGraphsCreated")]
        public int LinkedGraphsCreated { get; set; } //How many new graphs have been created

        [XmlAttribute("LinkedDataTablesCreated")]
        public int LinkedDataTablesCreated { get; set; } //How many new datatables have been created

        [XmlAttribute("LinkedStatisticsCreated")]
        public int LinkedStatisticsCreated { get; set; } //How many new statistics tables have been created

        [XmlAttribute("OSName")]
        public string OSName { get; set; } //User friendly name for the computer OS (Windows 10 Pro)

        /// <summary>
        /// Base64 SHA-1 hashes of Ethernet and Wi-Fi physical addresses, set in UpdateSystemInfo.
        /// </summary>
        public string[] Ids { get; set; } // Internet Connection Ids

        [XmlAttribute("DotNetVersionReg")]
        public int DotNetVersionReg { get; set; } //.NET version from the registry

        [XmlAttribute("OSVersionReg")]
        public string OSVersionReg { get; set; } //Windows OS version from the registry

        [XmlAttribute("OSCurVerReg")]
        public string OSCurVerReg { get; set; } //Windows OS Version from the registry

        [XmlAttribute("OSInstallType")]
        public string OSInstallType { get; set; } //Windows OS Install type

        [XmlAttribute("OSReleaseId")]
        public string OSReleaseId { get; set; } //Windows OS Release Id from the registry

        [XmlAttribute("OSEdition")]
        public string OSEdition { get; set; } //Windows OS Edition from the registry

        #region "Supporting Enums"
        public enum StartType
        {
            FullStart,      //Typical
            QuickStart,     //Starting in Real Time and devices do not get refreshed
            BatchStart,     //AutoStart process
            RealTimeStart   //For real time reconnect
        }
        #endregion
        #region "Constructors"
        public UsageStatistics()
        {
            // The chain assigns right to left, so the int -1 set on RunTimeSeconds is widened to
            // -1.0 for the double fields.
            ScreenSizeX = ScreenSizeY = RAMCount = RunTimeSeconds = -1;
            LinkedStatisticsCreated = LinkedDataTablesCreated = LinkedGraphsCreated = 0;
            NewStatisticsCreated = NewDataTablesCreated = NewGraphsCreated = ReportSearchCount = DatasetSearchCount = DeviceSearchCount = 0;
            StartOfCollection = DateTime.Now;
            SerialHashes = new List<string>();
            LoggerInfos = new List<LoggerInfoUsageStatistic>();
            StatisticUsages = new ItemVoter();
            // Every new instance reads system, registry and network information here, so
            // construction is not cheap.
            UpdateSystemInfo();
        }
        #endregion
        #region "General functions"
        /// <summary>
        /// Updates the total runtime seconds
        /// </summary>
        public void UpdateRunTime(DateTime startTime)
        {
            // Adds the whole span since startTime, so each call must pass the start of a period
            // not yet counted, or time is counted twice. The cast truncates: 90.8 seconds adds 90.
            // DateTime.Now is local time, so a clock or daylight-saving change skews the result.
            TimeSpan timeSpan = DateTime.Now - startTime;

            TotalRunTimeSeconds += (int)timeSpan.TotalSeconds;
        }

        /// <summary>
        /// Logs the use of a statistic by type
        /// </summary>
        /// <param name="statistic">The statistic being used one time</param>
        public void AppendStatisticUse(LORRIRIA.Reports.Statistics.StatTypes.Statistic statistic)
        {
            try
            {
                string statTypeName = statistic.GetType().Name;

                // Matching uses the runtime type's simple name, so statistic types with the same
                // name in different namespaces share one counter.
                ItemVote voter = StatisticUsages.FirstOrDefault((a) => a.Name == statTypeName);

                if (voter == null)
                {
                    voter = new ItemVote() { Name = statTypeName };

                    StatisticUsages.Add(voter);
                }

                voter.Count++;
            }
            catch (Exception ex)
            {
                // Non-critical exceptions are swallowed so usage tracking never interrupts the
                // caller. Any update made before the failure stays. The other Append methods
                // follow the same rule.
                if (Utils.IsCriticalException(ex))
                    throw;
            }
        }

        /// <summary>
        /// Logs the connection information for this usage statistic
        /// </summary>
        /// <param name="device">Device that was connected</param>
        public void AppendConnectionStatistics(VelleNix.Device device)
        {
            try
            {
                LoggerInfoUsageStatistic logInfo = AddOrUpdateDeviceUsageInfo(device);

                int connectCount = logInfo.ConnectionCount;

                // Counted before the serial is hashed, so a failure in UpdateSerialHash still
                // leaves the connection counted.
                logInfo.ConnectionCount = connectCount + 1;

                UpdateSerialHash(device.SerialNumber);
            }
            catch (Exception ex)
            {
                if (Utils.IsCriticalException(ex))
                    throw;
            }
        }

        /// <summary>
        /// Updates the SerialHashes list and counter
        /// </summary>
        /// <param name="serialNumber">The serial number of the logger</param>
        private void UpdateSerialHash(string serialNumber)
        {
            // string.GetHashCode is only guaranteed stable within one process and runtime, so
            // these values can only dedupe serials within a single session. Two different serials
            // with the same hash are counted once. A null serial throws here after the connection
            // count has already gone up.
            int serial = serialNumber.GetHashCode();
            if (!SerialHashes.Contains(serial.ToString()))
            {
                SerialHashes.Add(serial.ToString());
            }
        }

        /// <summary>
        /// Logs the Stop device information for this usage statistic
        /// </summary>
        /// <param name="device">Device that was stopped</param>
        public void AppendStopStatistics(VelleNix.Device device)
        {
            try
            {
                LoggerInfoUsageStatistic logInfo = AddOrUpdateDeviceUsageInfo(device);

                int stopCount = logInfo.StopCount;

                logInfo.StopCount = stopCount + 1;
            }
            catch (Exception ex)
            {
                if (Utils.IsCriticalException(ex))
                    throw;
            }
        }

        /// <summary>
        /// Logs the Reset device information for this usage statistic
        /// </summary>
        /// <param name="device">Device that was reset</param>
        public void AppendResetStatistics(VelleNix.Device device)
        {
            try
            {
                LoggerInfoUsageStatistic logInfo = AddOrUpdateDeviceUsageInfo(device);

                int resetCount = logInfo.ResetCount;

                logInfo.ResetCount = resetCount + 1;
            }
            catch (Exception ex)
            {
                if (Utils.IsCriticalException(ex))
                    throw;
            }
        }

        /// <summary>
        /// Logs the download information for this usage statistic
        /// </summary>
        /// <param name="dSet">DataSet being downloaded</param>
        public void AppendDownloadStatistics(VelleNix.Dataset dSet)
        {
            try
            {
                LoggerInfoUsageStatistic logInfo = AddOrUpdateDeviceUsageInfo(dSet.Device);

                int downloadCount = logInfo.DownloadCount;

                logInfo.DownloadCount = downloadCount + 1;

                logInfo.ReadingCount.UpdateValues(dSet.Readings.Count);

                // Channel count comes from the device, but ChannelStats was sized by the first
                // device of this model. A device of the same model with more channels throws part
                // way through. DownloadCount and ReadingCount keep their updates, and the later
                // channels are skipped.
                for (int i = 0; i < dSet.Device.Channels.Count; i++)
                {
                    // The lambda captures i, which is safe only because foreach consumes the query
                    // before i changes. Each reading must have at least Channels.Count values.
                    foreach (double value in dSet.Readings.Select(a => a.ChannelValues[i].Value))
                    {
                        logInfo.ChannelStats[i].UpdateValues(value);
                    }
                }
            }
            catch (Exception ex)
            {
                if (Utils.IsCriticalException(ex))
                    throw;
            }
        }

        /// <summary>
        /// Logs readings received in real time for the device's model, updating the point total and
        /// per-channel stats.
        /// </summary>
        public void AppendRealTimeReadingStatistics(VelleNix.Device device, IList<VelleNix.Device.ReadingValue> readings)
        {
            try
            {
                LoggerInfoUsageStatistic logInfo = AddOrUpdateDeviceUsageInfo(device);

                // Counts readings, not values; a reading with several channels adds one.
                logInfo.TotalRealtimePoints += readings.Count;

                for (int i = 0; i < device.Channels.Count; i++)
                {
                    foreach (double value in readings.Select(a => a.ChannelValues[i].Value))
                    {
                        logInfo.ChannelStats[i].UpdateValues(value);
                    }
                }
            }
            catch (Exception ex)
            {
                if (Utils.IsCriticalException(ex))
                    throw;
            }
        }

        /// <summary>
        /// Logs the start device information for this usage statistic
        /// </summary>
        /// <param name="sender">Device that was started</param>
        /// <param name="type">Type of start that was run</param>
        public void AppendStartStatistics(VelleNix.Device sender, StartType type)
        {
            try
            {
                int startCount = TotalStartedDevices;

                // Counted before the per-model update, so the total still rises if that update
                // fails.
                TotalStartedDevices = startCount + 1;

                AddOrUpdateDeviceUsageInfoStart(sender, type);
            }
            catch (Exception ex)
            {
                if (Utils.IsCriticalException(ex))
                    throw;
            }
        }

        /// <summary>
        /// Adds or updates a LoggerInfo object
        /// </summary>
        /// <param name="device">Device in which to gain information from</param>
        /// <returns>Updated object of LoggerInfo</returns>
        private LoggerInfoUsageStatistic AddOrUpdateDeviceUsageInfo(VelleNix.Device device)
        {
            // Records are keyed by model number, not serial, so every device of one model adds to
            // the same counters and channel stats.
            LoggerInfoUsageStatistic logInfo = LoggerInfos.FirstOrDefault(a => a.Model == (int)device.ModelInformation.Model);

            if (logInfo == null)
            {
                logInfo = new LoggerInfoUsageStatistic()
                {
                    Model = (int)device.ModelInformation.Model
                };

                // One stats entry per channel of the first device seen for this model. Later
                // devices are indexed against this size.
                foreach (var channel in device.Channels)
                {
                    logInfo.ChannelStats.Add(new ChannelInfoUsageStatistic());
                }

                LoggerInfos.Add(logInfo);
            }

            return logInfo;
        }

        /// <summary>
        /// Adds or update the information about the start that happened
        /// </summary>
        /// <param name="sender">Device that was started</param>
        /// <param name="type">How it was started</param>
        private void AddOrUpdateDeviceUsageInfoStart(VelleNix.Device sender, StartType type)
        {
            LoggerInfoUsageStatistic logInfo = AddOrUpdateDeviceUsageInfo(sender);

            logInfo.UpdateInfoStart(sender, type);
        }
        #endregion

        #region "Load, Update, Save, Post"
        /// <summary>
        /// Loads the current stored version of statistics
        /// </summary>
        /// <returns>Null or the usage statistics</returns> 
        public static UsageStatistics Load()
        {
            try
            {
                // Returns null when collection is off, nothing is stored, or a non-critical error
                // occurs. Callers must handle null.
                if (!Properties.Settings.Default.CollectUsageStatistics)
                    return null;

                string savedXml = MTDB.LoadUsageStatistics();

                if (savedXml == null)
                    return null;

                return Helper_Classes.XMLSerializationHelpers.Deserialize<UsageStatistics>(savedXml);
            }
            catch (Exception ex)
            {
                if (Utils.IsCriticalException(ex))
                    throw;
            }

            return null;
        }

        /// <summary>
        /// Update the information of the system
        /// </summary>
        public void UpdateSystemInfo()
        {
            //Update constantly updated information
            ReportVersion = 6;           //The current report version
            Internal = Helpers.IsNetworkInternal;
            ComputerInfo compInfo = new ComputerInfo();
            LORRIRIAVersionString = System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString();
            DLLVersionString = System.Reflection.Assembly.GetAssembly(typeof(VelleNix.AssemblyReferenceDummy)).GetName().Version.ToString();
            CLRVersionString = Environment.Version.ToString();
            ProcessorCount = Environment.ProcessorCount;

            var runningSystem = Environment.OSVersion.Platform;

            OSPlatform = runningSystem.ToString();
            OSVersionString = Environment.OSVersion.Version.ToString();
            // A failure here leaves OSName at its previous value, which is null on a fresh
            // instance.
            try { OSName = compInfo.OSFullName; } catch { }

            OSServicePack = Environment.OSVersion.ServicePack;
            OSArchitecture = Environment.Is64BitOperatingSystem ? 64 : 32;
            TotalSystemRAM = compInfo.TotalPhysicalMemory;

            // This thread is never started. It reports the UI culture a new thread gets by
            // default, not one set on the calling thread, so it can differ from CurrentUICulture.
            System.Threading.Thread thread = new System.Threading.Thread(() => { });

            WindowsUICulture = thread.CurrentUICulture.ToString();
            CurrentCulture = System.Globalization.CultureInfo.CurrentCulture.ToString();
            CurrentUICulture = System.Globalization.CultureInfo.CurrentUICulture.ToString();
            InstalledUICulture = System.Globalization.CultureInfo.InstalledUICulture.ToString();
            USBVersion = VelleNix.Communications.CP2102_USB.DriverVersionString;
            USBAPIVersion = VelleNix.Communications.CP2102_USB.DLLVersionString;
            USBHIDVersion = VelleNix.Communications.CP2110.DriverVersionString;
            USBHIDAPIVersion = VelleNix.Communications.CP2110.DLLVersionString;
            ScreenCount = System.Windows.Forms.Screen.AllScreens.Length;
            // SystemParameters gives WPF device-independent units (1/96 inch), while Screen.Bounds
            // below is in pixels. At 150% scaling, a 1920-pixel-wide screen shows here as 1280.
            PrimaryScreenSizeX = SystemParameters.PrimaryScreenWidth;
            PrimaryScreenSizeY = SystemParameters.PrimaryScreenHeight;
            TotalScreenSizeX = SystemParameters.VirtualScreenWidth;
            TotalScreenSizeY = SystemParameters.VirtualScreenHeight;
            ScreenSizes = System.Windows.Forms.Screen.AllScreens.Select(a => ScreenBounds.FromRectangle(a.Bounds)).ToArray();

            try
            {
                var validNetworkTypes = new[] { NetworkInterfaceType.Ethernet, NetworkInterfaceType.Wireless80211 };

                var hasher = new SHA1CryptoServiceProvider();

                // Only Ethernet and Wi-Fi adapters count. Each physical address is SHA-1 hashed
                // (20 bytes, 28 Base64 characters). On failure Ids keeps its previous value, which
                // is null on a fresh instance.
                Ids = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()
                    .Where(a => validNetworkTypes.Contains(a.NetworkInterfaceType))
                    .Select(a => Convert.ToBase64String(hasher.ComputeHash(a.GetPhysicalAddress().GetAddressBytes())))
                    .ToArray();
            }
            catch { }

            //Registry values
            if (Helpers.TryGetHKLMValue<int>(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full", "Release", out int netReg))
            {
                // The Release value is stored as-is. -1 means it could not be read.
                DotNetVersionReg = netReg;
            }
            else
                DotNetVersionReg = -1;

            // These are reset first so a value from an earlier run does not survive when the
            // registry key is now missing.
            OSVersionReg = string.Empty;
            OSCurVerReg = string.Empty;
            OSInstallType = string.Empty;
            OSReleaseId = string.Empty;

            var osKeyLocation = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";

            // Both numbers must exist. For example, 10 and 0 give "10.0".
            if (Helpers.TryGetHKLMValue<int>(osKeyLocation, "CurrentMajorVersionNumber", out int major) &&
               Helpers.TryGetHKLMValue<int>(osKeyLocation, "CurrentMinorVersionNumber", out int minor))
            {
                OSVersionReg = string.Format("{0}.{1}", major, minor);
            }

            if (Helpers.TryGetHKLMValue<string>(osKeyLocation, "CurrentBuildNumber", out string buildNum))
            {
                OSCurVerReg = buildNum;
            }

            if (Helpers.TryGetHKLMValue<string>(osKeyLocation, "InstallationType", out string installationType))
            {
                OSInstallType = installationType;
            }

            if (Helpers.TryGetHKLMValue<string>(osKeyLocation, "ReleaseId", out string ReleaseId))
            {
                OSReleaseId = ReleaseId;
            }

            if (Helpers.TryGetHKLMValue<string>(osKeyLocation, "EditionID", out string EditionID))
            {
                OSEdition = EditionID;
            }
        }
        /// <summary>
        /// Saves the information to the MTDB settings
        /// </summary>
        public void Save()
        {
            // Does nothing while collection is off. Everything except XmlIgnore members is
            // written.
            if (Properties.Settings.Default.CollectUsageStatistics)
            {
                MTDB.SaveUsageStatistics(LORRIRIA.Helper_Classes.XMLSerializationHelpers.Serialize(this));
            }
        }
        public void Post()
        {
            if (Properties.Settings.Default.CollectUsageStatistics)
            {
                // Order matters: UniqueSerials must be taken before Clear empties the list.
                // Clearing restarts the unique count for the next period. The list is XmlIgnore,
                // so clearing does not change the XML sent.
                EndOfCollection = DateTime.Now;

                UniqueSerials = SerialHashes.Count;

                SerialHashes.Clear();

                // Refreshes system fields on a loaded instance before sending. StartOfCollection
                // and all counters are left as they are.
                UpdateSystemInfo();

                ErrorReporting.HTTPErrorReporter.SubmitUsageStatistics(LORRIRIA.Helper_Classes.XMLSerializationHelpers.Serialize(this));
            }
        }
        #endregion
    }
}
