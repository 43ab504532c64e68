/*
 * Keeps the application's user preferences as lazily loaded static properties, each backed by its
 * own file in a preferences folder. The static constructor works out that folder and the alarm log
 * folder from application settings, writing defaults back when they are blank. It also builds a
 * template list of unit rows and loads the workflows up front. Most getters read their file once
 * through LoadFile and cache the result, and most setters replace the cache and write it straight
 * back through SaveFile; the three grid layouts are written only by SaveGridColumnInfo. Unit rows
 * combine cloned templates, the user's engineering units and saved choices, so engineering unit
 * changes go through UpdateAndSaveEngineeringUnits to keep row indexes valid.
 */
using VelleNix.Units;
using MTCommon.Extensions;
using LORRIRIA.Alarming;
using LORRIRIA.Cloud;
using LORRIRIA.Email;
using LORRIRIA.Helper_Classes;
using LORRIRIA.PrivateLabel;
using LORRIRIA.Printing;
using LORRIRIA.Realtime;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Statistics.StatTypes;
using LORRIRIA.Workflows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;

// Helpers for saving user preferences

namespace LORRIRIA
{
    public static class Preferences
    {
        #region Fields

        /// <summary>
        /// Folder holding every preference file. File names are joined to it by plain string
        /// concatenation, not Path.Combine.
        /// </summary>
        public static readonly string PrefDir;
        public const string DBName = "FileStore";

        /// <summary>
        /// Subfolder of PrefDir that becomes the alarm log folder whenever the AlarmLogDir setting
        /// is blank.
        /// </summary>
        private const string logSubfolderName = "AlarmLog";
        /// <summary>
        /// Only stored and exposed through SaveLayoutOnExit; it starts as true on each run.
        /// </summary>
        private static bool saveLayoutOnExit = true;
        //Files
        private const string coolingFlagsFile = "cflags.mpref";
        private const string unitsFile = "units.mpref";
        private const string contactsFile = "contacts.mpref";
        private const string alarmRulesFile = "alarms.mpref";
        private const string engUnitsFile = "engUnits.mpref";
        private const string deviceGridLayoutFile = "devgrid.mt";
        private const string dsGridLayoutFile = "dsgrid.mt";
        private const string reportGridLayoutFile = "rptgrid.mt";
        private const string defaultStatsFile = "stats.mpref";
        private const string workflowsfile = "workflows.mpref";
        private const string alarmCommentTemplatesFile = "alarmacktemp.mpref";
        private const string cloudConfigFile = "cloud.mpref";
        private const string defaultWorkflowSettingsFile = "workflowsettings.mpref";
        private const string printSettingFile = "printsettings.mpref";
        private const string emailTestSettingsFile = "emailtestsettings.mpref";
        private const string emailTestTimesFile = "emailtesttimes.mt";
        private const string alarmLogCacheFile = "alarmlog.tmp";

        static Preferences()
        {
            // A non-blank saved setting is used as is, and its directory is not created here;
            // LoadFile creates it on first use.
            PrefDir = Properties.Settings.Default.PrefDir;
            if (string.IsNullOrWhiteSpace(PrefDir))
            {
                // The default is built from the per-user local application data folder and the
                // label's relative path, then saved so later runs reuse the same value.
                Properties.Settings.Default.PrefDir = PrefDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\" + PrivateLabel.PrivateLabel.LabelingInformation.DirectoryRelativePath;
                Properties.Settings.Default.Save();
                if (!Directory.Exists(PrefDir))
                {
                    Directory.CreateDirectory(PrefDir);
                }
            }
            // The alarm log default depends on PrefDir, so it must be resolved after the block
            // above.
            if (string.IsNullOrWhiteSpace(Properties.Settings.Default.AlarmLogDir))
            {
                Properties.Settings.Default.AlarmLogDir = Path.Combine(PrefDir, logSubfolderName);
                Properties.Settings.Default.Save();
            }

            // Builds one template row per available unit group, ordered by the group key's integer
            // value so rows appear in a stable order.
            defaultUnits = new List<UnitItem>();
            foreach (var pair in Unit.GetAvailableUnits().OrderBy(a => (int)a.Key))
            {
                UnitItem item = new UnitItem(pair.Key);
                // Slot 0 of every row is the "no preference" text, and the group's units follow
                // it. A PrefIndex of 0 therefore means no unit was chosen.
                item.Subitems = new List<object> { Properties.Resources.NoPreference };
                item.Subitems.AddRange(pair.Value.ToArray());
                // The row colour comes from the group's first unit, so each group needs at least
                // one unit. Channel-name groups get a fixed colour instead. The result is turned
                // into a fully opaque WPF brush.
                System.Drawing.Color c = (pair.Value[0].Type == UnitType.ChannelNames) ? System.Drawing.Color.FromArgb(215, 99, 99) : pair.Value[0].Color;
                item.Color = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, c.R, c.G, c.B));
                item.PrefIndex = 0;
                defaultUnits.Add(item);
            }
            // Workflows are loaded eagerly here rather than on first access like the other
            // properties.
            workflows = LoadFile<ObservableCollection<WorkFlow>>(workflowsfile);
        }

        internal static bool SaveLayoutOnExit { get { return saveLayoutOnExit; } set { saveLayoutOnExit = value; } }

        #endregion

        #region Properties

        public static CoolingFlagCollection CoolingFlags
        {
            get
            {
                if (coolingFlags == null)
                {
                    coolingFlags = LoadFile<CoolingFlagCollection>(coolingFlagsFile);
                }
                return coolingFlags;
            }
            set
            {
                // Unlike the other setters, assigning the instance already cached does nothing and
                // writes no file.
                if (coolingFlags == value)
                {
                    return;
                }
                coolingFlags = value;
                SaveFile(coolingFlagsFile, coolingFlags);
            }
        }
        private static CoolingFlagCollection coolingFlags = null;

        public static ObservableCollection<UnitItem> Units
        {
            get
            {
                if (units == null)
                {
                    ReloadUnits();
                }
                return units;
            }
            // Saves the given rows and clears ResetCO2Color so saved colours apply again. It then
            // rebuilds the cache, so Units afterwards returns new row objects, not the instance
            // that was assigned.
            set
            {
                units = value;
                SaveFile(unitsFile, units);
                Properties.Settings.Default.ResetCO2Color = false;
                ReloadUnits();
            }
        }
        private static ObservableCollection<UnitItem> units = null;
        /// <summary>
        /// Template rows built once in the static constructor. ReloadUnits only clones them, so the
        /// templates themselves are never changed by user choices.
        /// </summary>
        private static List<UnitItem> defaultUnits = null;

        public static ObservableCollection<Contact> Contacts
        {
            get
            {
                if (contacts == null)
                {
                    contacts = LoadFile<ObservableCollection<Contact>>(contactsFile);
                }
                return contacts;
            }
            set
            {
                contacts = value;
                SaveFile(contactsFile, contacts);
            }
        }
        private static ObservableCollection<Contact> contacts = null;

        public static ObservableCollection<AlarmRule> AlarmRules
        {
            get
            {
                if (alarmRules == null)
                {
                    alarmRules = LoadFile<ObservableCollection<AlarmRule>>(alarmRulesFile);
                }
                return alarmRules;
            }
            set
            {
                alarmRules = value;
                SaveFile(alarmRulesFile, alarmRules);
            }
        }
        private static ObservableCollection<AlarmRule> alarmRules = null;

        /// <summary>
        /// Non-null, user-configurable unit instances
        /// </summary>
        internal static ObservableCollection<EngineeringUnit> EngineeringUnits
        {
            get
            {
                if (engUnits == null)
                {
                    // LoadFile returns an empty collection when no file exists, so the repair
                    // below simply finds nothing.
                    engUnits = LoadFile<ObservableCollection<EngineeringUnit>>(engUnitsFile);
                    //Fixing for engineering units in v4.0.0 we accidentally left percent as (EngineeringUnit.Instance)
                    var brokenUnits = engUnits.Where(a => (a.ReferenceUnit.Base == UnitBase.Unknown && (a.Type == UnitType.ChannelNames || a.Type == UnitType.SingleDefinitionType || a.Type == UnitType.Percent)));
                    // Finds units whose reference base is Unknown while their type is channel
                    // names, single definition or percent. Those units are rewritten to the
                    // temperature base and type, and the whole set is saved once.
                    if (brokenUnits.Any())
                    {
                        foreach (var unknownUnit in brokenUnits)
                        {
                            // Label and description are read first and written back after Base and
                            // Type change, so the unit keeps its own text whatever those
                            // assignments do.
                            Unit unit = unknownUnit;
                            string description = unit.Description;
                            string label = unit.Label;
                            unit.Base = UnitBase.Temperature;
                            unit.Type = UnitType.Temperature;
                            unit.Label = label;
                            unit.Description = description;
                        }
                        SaveEngineeringUnits();
                    }
                }
                return engUnits;
            }
        }
        private static ObservableCollection<EngineeringUnit> engUnits = null;

        public static ObservableCollection<Statistic> DefaultStatistics
        {
            get
            {
                if (defaultStats == null)
                {
                    // With no file, six default statistics are built in memory. Nothing is written
                    // until the setter is used.
                    if (File.Exists(Path.Combine(PrefDir, defaultStatsFile)))
                    {
                        // The statistics file is read and written with the serializeUnits flag
                        // set, unlike most other preference files.
                        defaultStats = LoadFile<ObservableCollection<Statistic>>(defaultStatsFile, true);
                    }
                    else
                    {
                        defaultStats = new ObservableCollection<Statistic>(new Statistic[] { new CountStatistic(), new MaxStatistic(), new MinStatistic(), new AvgStatistic(), new DurationStatistic(), new StdDevStatistic() });
                    }
                }
                return defaultStats;
            }
            set
            {
                defaultStats = value;
                SaveFile(defaultStatsFile, defaultStats, true);
            }
        }
        private static ObservableCollection<Statistic> defaultStats = null;

        public static ObservableCollection<WorkFlow> Workflows
        {
            get
            {
                // The static constructor already filled this field, so this branch runs only after
                // null has been assigned.
                if (workflows == null)
                {
                    workflows = LoadFile<ObservableCollection<WorkFlow>>(workflowsfile);
                }
                return workflows;
            }
            set
            {
                workflows = value;
                SaveFile(workflowsfile, workflows);
            }
        }
        private static ObservableCollection<WorkFlow> workflows = null;

        public static ObservableCollection<AlarmAcknowledgementCommentTemplate> AlarmCommentTemplates
        {
            get
            {
                if (alarmCommentTemplates == null)
                {
                    alarmCommentTemplates = LoadFile<ObservableCollection<AlarmAcknowledgementCommentTemplate>>(alarmCommentTemplatesFile);
                }
                return alarmCommentTemplates;
            }
            set
            {
                alarmCommentTemplates = value;
                SaveFile(alarmCommentTemplatesFile, alarmCommentTemplates);
            }
        }
        private static ObservableCollection<AlarmAcknowledgementCommentTemplate> alarmCommentTemplates = null;

        public static CloudConfiguration CloudConfiguration
        {
            get
            {
                if (cloudConfiguration == null)
                {
                    cloudConfiguration = LoadFile<CloudConfiguration>(cloudConfigFile);
                }
                return cloudConfiguration;
            }
            set
            {
                cloudConfiguration = value;
                SaveFile(cloudConfigFile, cloudConfiguration);
            }
        }
        private static CloudConfiguration cloudConfiguration = null;

        public static ReportPrintOptions PrintSettings
        {
            get
            {
                if (printSettings == null)
                {
                    printSettings = LoadFile<ReportPrintOptions>(printSettingFile);
                }
                return printSettings;
            }
            set
            {
                printSettings = value;
                SaveFile(printSettingFile, printSettings);
            }
        }
        private static ReportPrintOptions printSettings = null;

        public static EmailTestNotificationSettings EmailTestSettings
        {
            get
            {
                if (emailTestSettings == null)
                {
                    emailTestSettings = LoadFile<EmailTestNotificationSettings>(emailTestSettingsFile);
                }
                return emailTestSettings;
            }
            set
            {
                emailTestSettings = value;
                SaveFile(emailTestSettingsFile, emailTestSettings);
            }
        }
        private static EmailTestNotificationSettings emailTestSettings = null;

        public static EmailTestInformation EmailTestTimes
        {
            get
            {
                if (emailTestTimes == null)
                {
                    emailTestTimes = LoadFile<EmailTestInformation>(emailTestTimesFile);
                }
                return emailTestTimes;
            }
            set
            {
                emailTestTimes = value;
                SaveFile(emailTestTimesFile, emailTestTimes);
            }
        }
        private static EmailTestInformation emailTestTimes = null;

        /// <summary>
        /// Device alarm cache for catching up on port down alarms when starting the AlarmForm.
        /// </summary>
        internal static List<AlarmLogDialogEntry> AlarmLogCacheEntries
        {
            get
            {
                if (alarmLogCacheEntries == null)
                {
                    // The cache file uses the serializeUnits flag, matching the setter's save.
                    alarmLogCacheEntries = LoadFile<List<AlarmLogDialogEntry>>(alarmLogCacheFile, true);
                }
                return alarmLogCacheEntries;
            }
            set
            {
                alarmLogCacheEntries = value;
                SaveFile(alarmLogCacheFile, alarmLogCacheEntries, true);
            }
        }

        private static List<AlarmLogDialogEntry> alarmLogCacheEntries = null;

        /// <summary>
        /// Default workflow settings for application startup.
        /// </summary>
        internal static WorkflowSettings DefaultWorkflowSettings
        {
            get
            {
                if (defaultWorkflowSettings == null)
                {
                    defaultWorkflowSettings = LoadFile<WorkflowSettings>(defaultWorkflowSettingsFile);
                }
                return defaultWorkflowSettings;
            }
            set
            {
                defaultWorkflowSettings = value;
                SaveFile(defaultWorkflowSettingsFile, defaultWorkflowSettings);
            }
        }
        private static WorkflowSettings defaultWorkflowSettings = null;

        /// <summary>
        /// Writes the field as it is. If the getter has never run, the field is null and SaveFile
        /// deletes the stored file instead.
        /// </summary>
        public static void SaveEngineeringUnits()
        {
            SaveFile(engUnitsFile, engUnits);
        }

        /// <summary>
        /// Rewrites slot 0 of each row from the current resource value. Slot 0 is always the
        /// no-preference entry.
        /// </summary>
        public static void UpdateNoPrefText()
        {
            foreach (UnitItem unitItem in Units)
            {
                unitItem.Subitems[0] = Properties.Resources.NoPreference;
            }
        }

        /// <summary>
        /// Syncs the cached collection in place rather than replacing it, so holders of
        /// EngineeringUnits see the change. Membership uses Contains, so equality decides what is
        /// kept. Rows are then repopulated so each row's preferred unit keeps pointing at the same
        /// object.
        /// </summary>
        internal static void UpdateAndSaveEngineeringUnits(IEnumerable<EngineeringUnit> newUnits)
        {
            foreach (EngineeringUnit eu in newUnits)
            {
                if (!EngineeringUnits.Contains(eu))
                {
                    EngineeringUnits.Add(eu);
                }
            }
            // A snapshot is iterated because items are removed from the collection being walked.
            foreach (var eu in EngineeringUnits.ToArray())
            {
                if (!newUnits.Contains(eu))
                {
                    EngineeringUnits.Remove(eu);
                }
            }
            SaveEngineeringUnits();
            RepopulateEngineeringUnitsPreferences();
        }

        internal static ObservableCollection<ColumnInfo> DeviceGridColumnInfo
        {
            get
            {
                if (deviceGridColumnInfo == null)
                {
                    deviceGridColumnInfo = LoadFile<ObservableCollection<ColumnInfo>>(deviceGridLayoutFile);
                }
                return deviceGridColumnInfo;
            }
            // Only replaces the cache. The file is written later by SaveGridColumnInfo.
            set
            {
                deviceGridColumnInfo = value;
            }
        }
        private static ObservableCollection<ColumnInfo> deviceGridColumnInfo = null;

        internal static ObservableCollection<ColumnInfo> DatasetGridColumnInfo
        {
            get
            {
                if (datasetGridColumnInfo == null)
                {
                    datasetGridColumnInfo = LoadFile<ObservableCollection<ColumnInfo>>(dsGridLayoutFile);
                }
                return datasetGridColumnInfo;
            }
            set
            {
                datasetGridColumnInfo = value;
            }
        }
        private static ObservableCollection<ColumnInfo> datasetGridColumnInfo = null;

        internal static ObservableCollection<ColumnInfo> ReportGridColumnInfo
        {
            get
            {
                if (reportGridColumnInfo == null)
                {
                    reportGridColumnInfo = LoadFile<ObservableCollection<ColumnInfo>>(reportGridLayoutFile);
                }
                return reportGridColumnInfo;
            }
            set
            {
                reportGridColumnInfo = value;
            }
        }
        private static ObservableCollection<ColumnInfo> reportGridColumnInfo = null;

        /// <summary>
        /// Saves only layouts that were loaded or assigned during this run. A layout never touched
        /// keeps its existing file.
        /// </summary>
        internal static void SaveGridColumnInfo()
        {
            if (deviceGridColumnInfo != null)
            {
                SaveFile(deviceGridLayoutFile, deviceGridColumnInfo);
            }
            if (datasetGridColumnInfo != null)
            {
                SaveFile(dsGridLayoutFile, datasetGridColumnInfo);
            }
            if (reportGridColumnInfo != null)
            {
                SaveFile(reportGridLayoutFile, reportGridColumnInfo);
            }
        }
        #endregion
        #region File Maintenance

        //We use a special local ObservableCollection and combine them with engineering units - the engineering units have to be the same instances
        //That are in the HardwareManager.Devices list and those don't get serialized
        private static void ReloadUnits()
        {
            // Cloning keeps the templates unchanged, so each reload starts from the same built-in
            // subitems.
            units = new ObservableCollection<UnitItem>();
            foreach (UnitItem item in defaultUnits)
            {
                units.Add(item.Clone());
            }

            foreach (UnitItem item in units)
            {
                // Engineering units are appended after the built-in units. A row receives those
                // whose reference unit type description equals the row name.
                item.Subitems.AddRange(EngineeringUnits.Where(a => a.ReferenceUnit.Type.GetDescription() == item.Name));
            }

            // A missing file yields an empty collection, and the defaults then stand unchanged.
            ObservableCollection<UnitItem> loadedUnits = LoadFile<ObservableCollection<UnitItem>>(unitsFile);

            //If units was previously non-null (saved), then we compare items and modify the default list as necessary
            if (loadedUnits.Count > 0)
            {
                for (int i = 0; i < units.Count; ++i)
                {
                    //Go through saved list and try to find a unit with the same name
                    UnitItem item = loadedUnits.FirstOrDefault(a => a.Name.Equals(units[i].Name));
                    // Rows are matched to saved rows by name. Saved rows with no matching name are
                    // ignored, and new rows keep their defaults.
                    if (item != null)
                    {
                        //PrefIndex values exceed the range of our UnitItem's subitems collection
                        if (item.PrefIndex < 0 || item.PrefIndex > units[i].Subitems.Count - 1)
                        {
                            units[i].PrefIndex = 0;
                        }
                        //Subitems are in range
                        else
                        {
                            units[i].PrefIndex = item.PrefIndex;
                        }
                        // Scale and limits are copied without checks. Only PrefIndex is
                        // range-checked: with 4 subitems, a saved PrefIndex of 5 or -1 becomes 0,
                        // while 2 is kept.
                        units[i].ApplyScale = item.ApplyScale;
                        units[i].Min = item.Min;
                        units[i].Max = item.Max;
                        // When ResetCO2Color is set, saved colours are dropped except on the
                        // percent row, which keeps a saved colour unless it is black.
                        if (!Properties.Settings.Default.ResetCO2Color ||
                            ((units[i].Name.Equals(Percent.Instance.Type.GetDescription()) && item.Color.Color != Colors.Black)))
                        {
                            units[i].Color = item.Color;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The chosen unit is captured by reference before subitems change, then found again by
        /// IndexOf. For example, with [none, A, B, EU1, EU2] and PrefIndex 4, removing EU1 gives
        /// [none, A, B, EU2], and PrefIndex becomes 3.
        /// </summary>
        private static void RepopulateEngineeringUnitsPreferences()
        {
            foreach (UnitItem item in Units)
            {
                object pref = null;
                // Index 0 (no preference) or an out-of-range index leaves pref null, and PrefIndex
                // is left as it was.
                if (item.PrefIndex > 0 && item.PrefIndex < item.Subitems.Count)
                {
                    pref = item.Subitems[item.PrefIndex];
                }
                else
                {
                    pref = null;
                }

                //Clear out the old engineering units
                item.Subitems.RemoveAll(a => a is EngineeringUnit);

                //Add in all our new engineering units
                item.Subitems.AddRange(EngineeringUnits.Where(a => a.ReferenceUnit.Type.GetDescription() == item.Name));

                //Attempt to set the previously saved unit as the index again
                if (pref != null)
                {
                    // Built-in units sit before every engineering unit, so a built-in choice keeps
                    // its index. Only a removed engineering unit falls back to 0.
                    int newIndex = item.Subitems.IndexOf(pref);
                    //It no longer exits
                    if (newIndex < 0)
                    {
                        item.PrefIndex = 0;
                    }
                    else
                    {
                        item.PrefIndex = newIndex;
                    }
                }
            }
        }

        /// <summary>
        /// Loads one preference file by name and never returns null. With no file or a null result,
        /// it returns a new instance, which needs T to have a public parameterless constructor.
        /// </summary>
        private static T LoadFile<T>(string file, bool serializeUnits = false)
        {
            if (!Directory.Exists(PrefDir))
            {
                Directory.CreateDirectory(PrefDir);
            }
            //Move files left over from an older location into the preferences folder
            if (File.Exists(file) && !File.Exists(PrefDir + file))
            {
                File.Move(file, PrefDir + file);
            }
            // File permissions are reset before reading.
            if (File.Exists(PrefDir + file))
            {
                Helpers.ResetFilePermissions(PrefDir + file);
            }

            // The cast throws if the file holds an object of another type.
            T t = (T)SerializerHelper.DeserializePreferencesFile(PrefDir + file, serializeUnits);
            if (t == null)
            {
                t = Activator.CreateInstance<T>();
            }
            return t;
        }

        private static void SaveFile<T>(string file, T prefSettings, bool serializeUnits = false)
        {
            string saveFile = PrefDir + file;
            // Null means "forget this preference". The file is deleted, so the next load from disk
            // yields a fresh default instance.
            if (prefSettings == null)
            {
                if (File.Exists(saveFile))
                {
                    File.Delete(saveFile);
                }
                return;
            }
            SerializerHelper.SerializePreferencesFile(saveFile, prefSettings, serializeUnits);
        }
        #endregion
    }
}
