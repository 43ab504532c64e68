/*
 * Keeps the shared realtime state: the dataset list, the log path, the devices whose no-readings
 * checks are paused and the lazily made alarm board. A thread-pool timer runs only while the
 * dataset list is non-empty and checks every enabled alarm rule once a second against a snapshot
 * of the datasets. A rule that triggers is written to the audit trail and the daily log file, then
 * its popup, e-mail or program actions run. The popup work is passed to the UI task factory
 * because it creates and shows a window. UpdateReadingAlarms works on its own: callers pass new
 * readings and it marks the values that reached a logger's setpoints.
 */
namespace LORRIRIA
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using VelleNix;
    using LORRIRIA.Alarming;
    using LORRIRIA.Helper_Classes;
    using LORRIRIA.Properties;
    using LORRIRIA.Realtime;
    using LORRIRIA.Reports;
    using LORRIRIA.Security;

    /// <summary>
    /// The registry of the realtime datasets and the alarming on their readings: marks the readings that reach a logger's
    /// alarm setpoints, checks the user's alarm rules every second, runs their actions, keeps the triggered alarms board
    /// and writes the alarm log.
    /// </summary>
    public static class RealtimeAlarming
    {
        /// <summary>
        /// Used both as the timer's first due time and as its period.
        /// </summary>
        private const int CheckIntervalMilliseconds = 1000;

        /// <summary>
        /// Guards logPath and every log file write, so entries from the timer thread and from other
        /// callers never interleave inside a file.
        /// </summary>
        private static readonly object logLock = new object();
        /// <summary>
        /// Locked on itself: CheckCondition reads it on the timer thread while dismissals change it
        /// from elsewhere.
        /// </summary>
        private static readonly List<Device> noReadingsIgnoreDevices = new List<Device>();
        private static readonly AlarmLogDataFormatter logFormatter = new AlarmLogDataFormatter();
        /// <summary>
        /// Made with no due time, so it does not fire until the collection handler calls Change.
        /// </summary>
        private static readonly Timer checkTimer = new Timer(OnCheckTimer);
        /// <summary>
        /// May be empty; WriteLogEntry then falls back to a folder under the preferences directory.
        /// </summary>
        private static string logPath = Settings.Default.AlarmLogDir;
        private static RealTimeLogAlarmRuleViewModel ruleVM;
        private static RealtimeAlarmLogWindow logWindow;

        static RealtimeAlarming()
        {
            // Every change restarts the countdown at one second while datasets remain, and an
            // empty list stops the timer, so no checks run without realtime datasets.
            RealtimeDatasets.CollectionChanged += (s, e) => checkTimer.Change(RealtimeDatasets.Count > 0 ? CheckIntervalMilliseconds : Timeout.Infinite, CheckIntervalMilliseconds);
        }

        /// <summary>The datasets of the loggers reading in realtime.</summary>
        public static ObservableCollection<RealtimeDataset> RealtimeDatasets { get; } = new ObservableCollection<RealtimeDataset>();

        /// <summary>Database folders the next realtime datasets of these loggers are saved to (set by workflows).</summary>
        public static ObservableCollection<RealTimeDeviceSaveFolderPair> InitialSaveLocations { get; } = new ObservableCollection<RealTimeDeviceSaveFolderPair>();

        /// <summary>The triggered alarms board, shown in the alarm log window; made on first use with the alarms saved last time.</summary>
        public static RealTimeLogAlarmRuleViewModel RuleVM
        {
            get
            {
                // The window and its view model are made once, together, and the alarms cached in
                // the preferences are put back on the board.
                if (ruleVM == null)
                {
                    logWindow = new RealtimeAlarmLogWindow();
                    ruleVM = new RealTimeLogAlarmRuleViewModel(new ViewService(logWindow));
                    foreach (var entry in Preferences.AlarmLogCacheEntries)
                        ruleVM.TriggeredAlarms.Add(new AlarmTriggeredViewModel(entry.AlarmRule, entry.TriggerTime, entry.Conditions, ruleVM.ViewService));
                    logWindow.DataContext = ruleVM;
                }
                return ruleVM;
            }
        }

        public static void ShowLog()
        {
            // Reading the property makes sure logWindow exists before it is shown.
            _ = RuleVM;
            logWindow.Show();
            logWindow.Activate();
        }

        /// <summary>Keeps the triggered alarms for the next start.</summary>
        public static void SaveAlarmLog()
        {
            // Turns each board entry back into a cache entry, so the whole board is stored every
            // time.
            Preferences.AlarmLogCacheEntries = RuleVM.TriggeredAlarms.Select(a => new AlarmLogDialogEntry(a.Rule, a.TriggerTime, a.Conditions)).ToList();
        }

        public static void UpdateLogPath(string path)
        {
            // The lock keeps a path change from taking effect while a line is being written.
            lock (logLock)
                logPath = path;
        }

        /// <summary>Appends a line to today's alarm log file, with the logged-in user when <paramref name="includeUser"/>.</summary>
        public static void WriteLogEntry(string entry, bool includeUser)
        {
            // The user column stays empty unless it was asked for, security is enabled and someone
            // is logged in.
            string user = includeUser && Secure.IsEnabled && Secure.CurrentUser != null ? Secure.CurrentUser.Username : string.Empty;
            // Line breaks and tabs become spaces, so one entry stays one line: "a" + NewLine + "b"
            // is written as "a b".
            string line = logFormatter.FormatLine(DateTime.Now.ToString(Helpers.GetDateTimeFormat()), user, entry.Replace(Environment.NewLine, " ").Replace('\n', ' ').Replace('\t', ' '));
            lock (logLock)
            {
                // The fallback is stored in logPath, so later calls use it without checking again.
                if (string.IsNullOrWhiteSpace(logPath))
                    logPath = Path.Combine(Preferences.PrefDir, "AlarmLog");
                Directory.CreateDirectory(logPath);
                // One file per local calendar day: the formatter's prefix, the date as
                // year-month-day, a dot, then its extension.
                string file = Path.Combine(logPath, logFormatter.FileNamePrefix + DateTime.Now.ToString("yyyy-MM-dd") + "." + logFormatter.FileExtension);
                // The header is written only when the day's file is created, so each file has it
                // once.
                if (!File.Exists(file))
                    File.WriteAllText(file, logFormatter.Header);
                File.AppendAllText(file, line + Environment.NewLine);
            }
        }

        /// <summary>Logs a triggered rule with the conditions that were met.</summary>
        public static void WriteLogEntry(AlarmRule rule, IEnumerable<AlarmConditionParametersPair> metConditions)
        {
            // Rule name, a colon, then the met conditions joined by spaces; the user is never
            // included for rule entries.
            WriteLogEntry(rule.Name + ": " + string.Join(" ", metConditions.Select(a => a.ToString().Trim())), false);
        }

        /// <summary>No-readings conditions ignore this logger until it sends readings again (dismissed alarm).</summary>
        public static void AddNoReadingsIgnoreDevice(Device device)
        {
            lock (noReadingsIgnoreDevices)
                if (!noReadingsIgnoreDevices.Contains(device))
                    noReadingsIgnoreDevices.Add(device);
        }

        public static void RemoveNoReadingsIgnoreDevice(Device device)
        {
            lock (noReadingsIgnoreDevices)
                noReadingsIgnoreDevices.Remove(device);
        }

        /// <summary>
        /// Marks the new readings' channel values that reached the logger's enabled alarm setpoints for the alarm delay
        /// (counted from the first reading of the run, earlier readings of the dataset included).
        /// </summary>
        public static void UpdateReadingAlarms(Dataset dataset, IList<Device.ReadingValue> newReadings)
        {
            // Old and new readings are joined so a run of reached values can begin before the new
            // readings; newReadings must not be in dataset.Readings yet.
            var all = dataset.Readings.Concat(newReadings).ToList();
            foreach (var condition in dataset.Device.GetEnabledAlarmConditions())
            {
                int channel = condition.ConditionIndex;
                // Every threshold other than Above is marked as a low limit.
                var type = condition.Threshold == AlarmRuleThreshold.Above ? Device.ReadingAlarmThresholdType.HighLimit : Device.ReadingAlarmThresholdType.LowLimit;
                DateTime? runStart = null;
                for (int i = 0; i < all.Count; i++)
                {
                    var data = all[i].ChannelValues[channel];
                    bool reached = data != null && DatasetConversionHelper.ConvertSingleReading(all[i], dataset, channel, condition.Unit).HasReachedAlarmThreshold(condition);
                    // runStart holds the time of the first reached reading in the current run and
                    // returns to null on any miss or missing value. With readings at 0, 60 and 120
                    // s all reaching and a 120 s delay, only the 120 s reading is marked.
                    runStart = reached ? runStart ?? all[i].TimeStamp : (DateTime?)null;
                    // Only the new readings are marked, so values marked on an earlier call are
                    // not marked twice.
                    if (reached && i >= dataset.Readings.Count && (all[i].TimeStamp - runStart.Value).TotalSeconds >= condition.GetTimeThresholdInSeconds())
                        data.MetAlarmThresholds = data.MetAlarmThresholds.Concat(new[] { new Device.ReadingAlarmThreshold(type, condition.Reading, condition.Unit) }).ToArray();
                }
            }
        }

        private static void OnCheckTimer(object state)
        {
            try
            {
                // The datasets are copied to an array so the check works on a fixed list while the
                // collection can change.
                CheckAlarmRules(Preferences.AlarmRules, RealtimeDatasets.Select(a => a.Dataset).ToArray(), DateTime.Now);
            }
            catch (Exception ex) when (!Utils.IsCriticalException(ex))
            {
                System.Diagnostics.Debug.WriteLine(ex.Message, nameof(RealtimeAlarming));
            }
        }

        /// <summary>
        /// Checks the enabled rules against the datasets at <paramref name="now"/>, in order: a met rule triggers when it was
        /// not met before, or again after its custom interval; a rule no longer met clears. Returns the rules that triggered.
        /// </summary>
        internal static IList<AlarmRule> CheckAlarmRules(IEnumerable<AlarmRule> rules, IList<Dataset> datasets, DateTime now)
        {
            var triggered = new List<AlarmRule>();
            // Enabled rules are checked in their stored order, which decides which rules
            // IgnoreFurtherRules cuts off.
            foreach (var rule in rules.Where(a => a.Enabled).ToArray())
            {
                // Every condition is checked, even after the outcome is settled, because
                // RunActions needs all the results.
                var pairs = rule.AlarmConditions.Select(a => CheckCondition(a, datasets, now)).ToList();
                // A rule with no conditions counts as met when AllConditions is set (All of
                // nothing is true) and as not met otherwise.
                bool met = rule.AllConditions ? pairs.All(a => a.DeviceResults.Count > 0) : pairs.Any(a => a.DeviceResults.Count > 0);
                if (!met)
                {
                    // Clearing the flag lets the rule trigger at once the next time it is met.
                    rule.HasTriggered = false;
                    continue;
                }
                // An already triggered rule is skipped unless its frequency is Custom and the
                // interval has passed. If the interval works out to 300 s, a rule triggered at T
                // is skipped at T+299 and triggers again at T+300.
                if (rule.HasTriggered && (rule.ActionFrequency != AlarmActionFrequency.Custom
                    || (now - rule.LastTrigger).TotalSeconds < ToSeconds(rule.CustomAlarmActionTime, rule.CustomAlarmActionInterval)))
                    continue;

                rule.HasTriggered = true;
                rule.LastTrigger = now;
                triggered.Add(rule);
                RunActions(rule, pairs);
                // Later rules are not checked in this tick, and their HasTriggered flags keep
                // their values.
                if (rule.Actions.Any(a => a.Action == AlarmRuleAction.IgnoreFurtherRules))
                    break;
            }
            return triggered;
        }

        /// <summary>The condition with the results it has on the datasets of its logger (none: not met).</summary>
        private static AlarmConditionParametersPair CheckCondition(AlarmCondition condition, IList<Dataset> datasets, DateTime now)
        {
            var pair = new AlarmConditionParametersPair(condition);
            // Only datasets of the condition's logger are checked, and a condition with no logger
            // matches none of them.
            foreach (var dataset in datasets.Where(a => condition.ConditionDevice != null && condition.ConditionDevice.Equals(a.Device)))
            {
                int last = dataset.Readings.Count - 1;
                int channel = condition.ConditionIndex;
                if (condition.IsNoReadingsCheck)
                {
                    // A dataset without readings counts its silence from the dataset's start time.
                    DateTime lastTime = last < 0 ? dataset.StartTime : dataset.Readings[last].TimeStamp;
                    // For a count of readings, the timeout is that count times the reading rate: 3
                    // readings at 60 s gives 180 s of silence.
                    double timeout = condition.Interval == AlarmRuleThresholdInterval.Readings ? condition.Amount * dataset.ReadingRate.Seconds : condition.GetTimeThresholdInSeconds();
                    bool ignored;
                    lock (noReadingsIgnoreDevices)
                        ignored = noReadingsIgnoreDevices.Contains(dataset.Device);
                    // A dismissed logger is skipped until RemoveNoReadingsIgnoreDevice is called
                    // for it.
                    if (!ignored && (now - lastTime).TotalSeconds >= timeout)
                        pair.DeviceResults.Add(new NoReadingsMetAlarmCondition(dataset, last));
                    continue;
                }
                // A value check needs a latest reading with a value on a valid channel; otherwise
                // this dataset adds no result.
                if (last < 0 || channel < 0 || channel >= dataset.Device.Channels.Count || dataset.Readings[last].ChannelValues[channel] == null)
                    continue;

                // Without a unit of its own, the condition is compared in the channel's display
                // unit.
                var unit = condition.Unit ?? dataset.Device.Channels[channel].DisplayUnit;
                Func<int, double> value = i => DatasetConversionHelper.ConvertSingleReading(i, dataset, channel, unit);
                if (condition.Threshold == AlarmRuleThreshold.ChangesBy)
                {
                    // Only the last two readings are compared, and a drop counts as much as a
                    // rise: with a setting of 2, values 20.0 then 22.5 give 2.5 and meet it.
                    if (last > 0 && dataset.Readings[last - 1].ChannelValues[channel] != null && Math.Abs(value(last) - value(last - 1)) >= condition.Reading)
                        pair.DeviceResults.Add(new ChangesByMetAlarmCondition(dataset, last, channel, unit));
                    continue;
                }

                // Walks back from the latest reading while the values reach the threshold. If
                // readings 7 to 9 reach it and 6 does not, first stops at 6 and becomes 7. If the
                // latest reading does not reach it, first ends at last + 1 and the dataset is
                // skipped.
                int first = last;
                while (first >= 0 && dataset.Readings[first].ChannelValues[channel] != null && value(first).HasReachedAlarmThreshold(condition))
                    first--;
                if (++first > last)
                    continue;
                // For readings, the run's length is compared with Amount: readings 7 to 9 count as
                // 3. For time, the run is measured from its first reading to now, not to the
                // latest reading.
                bool lasted = condition.Interval == AlarmRuleThresholdInterval.Readings
                    ? last - first + 1 >= condition.Amount
                    : (now - dataset.Readings[first].TimeStamp).TotalSeconds >= condition.GetTimeThresholdInSeconds();
                if (lasted)
                    pair.DeviceResults.Add(new ThresholdMetAlarmCondition(dataset, last, channel, unit, first));
            }
            return pair;
        }

        private static double ToSeconds(int amount, AlarmRuleThresholdInterval interval)
        {
            // A temporary condition is built only to reuse its conversion of an amount and
            // interval into seconds.
            return new AlarmCondition { Amount = amount, Interval = interval }.GetTimeThresholdInSeconds();
        }

        /// <summary>Logs the triggered rule and runs its actions: board, e-mail or text, program.</summary>
        private static void RunActions(AlarmRule rule, IList<AlarmConditionParametersPair> pairs)
        {
            // The log and the e-mail get only the met conditions, while the board entry gets all
            // of them.
            var met = pairs.Where(a => a.DeviceResults.Count > 0).ToList();
            // One audit trail entry for each distinct logger that met a condition.
            foreach (var device in met.SelectMany(a => a.DeviceResults).Select(a => a.Dataset.Device).Distinct())
                Secure.WriteToAuditTrail(string.Format(AuditTrailRes.AlarmRuleTriggeredFormat, rule.Name, device.SerialNumber, device.ID));
            WriteLogEntry(rule, met);

            foreach (var action in rule.Actions)
            {
                try
                {
                    switch (action.Action)
                    {
                        case AlarmRuleAction.Popup:
                            // Adding to the board, showing the window and saving the board are
                            // passed to the UI task factory, since this code runs on the timer
                            // thread.
                            UITaskFactoryHelper.UIFactory.StartNew(() =>
                            {
                                RuleVM.TriggeredAlarms.Add(new AlarmTriggeredViewModel(rule, pairs, RuleVM.ViewService));
                                ShowLog();
                                SaveAlarmLog();
                            });
                            break;
                        case AlarmRuleAction.EmailText:
                            if (action.Contact != null)
                                EmailHelper.SendAsync(action.Contact.Email, rule.Name, string.Join(Environment.NewLine, met.Select(a => a.ToString())));
                            break;
                        case AlarmRuleAction.Execute:
                            if (!string.IsNullOrWhiteSpace(action.ExecutablePath))
                                System.Diagnostics.Process.Start(action.ExecutablePath);
                            break;
                    }
                }
                catch (Exception ex) when (!Utils.IsCriticalException(ex))
                {
                    System.Diagnostics.Debug.WriteLine(ex.Message, nameof(RealtimeAlarming));
                }
            }
        }
    }
}
