/*
 * Tests realtime alarm checks, alarm marks on readings, acknowledgement, mail by SMTP and
 * Exchange, the test-mail timer, workflows, and realtime reading across an unplug and replug. Both
 * classes write mail fields of Settings.Default in their constructors and read mail from a local
 * server whose port goes into those settings, so they share one xUnit collection and do not run in
 * parallel. Alarm readings are stamped as minute offsets from a fixed start and checked at a given
 * time, so they do not follow the clock. The workflow tests use the current minute, because their
 * time triggers fire against now.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using LORRIRIA;
using LORRIRIA.Alarming;
using LORRIRIA.Email;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Workflows;
using LORRIRIA.Workflows.WorkFlowActions;
using LORRIRIA.Workflows.WorkFlowTargets;
using LORRIRIA.Workflows.WorkFlowTriggers;
using SmtpServer;
using VelleNix;
using VelleNix.Communications;
using VelleNix.Configuration;
using VelleNix.Simulation;
using Xunit;

namespace DL700.Tests
{
    /// <summary>Realtime alarms, workflows and e-mail, with the simulated loggers and the SMTP stand-in.</summary>
    [Collection("a5 mail settings")]
    public class RealtimeAlarmsWorkflowsEmailTests : IDisposable
    {
        /// <summary>
        /// Fixed start for every reading's time. The minutes passed to Check and Add are offsets
        /// from it, so alarm durations are counted against it and not against the clock.
        /// </summary>
        private static readonly DateTime T0 = new DateTime(2026, 3, 1, 8, 0, 0, DateTimeKind.Local);
        /// <summary>
        /// Created with port 0, and the constructor copies its Port into the settings, so mail goes
        /// wherever it listens. xUnit makes a new instance per test, so each test has its own
        /// server and an empty message list.
        /// </summary>
        private readonly SmtpStandIn smtp = new SmtpStandIn(0);

        /// <summary>
        /// Points the program's mail at the local server with no security and no user name. The
        /// fixed sender set here is what the e-mail test expects as From, and the alarm log goes to
        /// a temp folder.
        /// </summary>
        public RealtimeAlarmsWorkflowsEmailTests()
        {
            var settings = Settings.Default;
            settings.EmailConfigType = (int)EmailConfigType.SMTP;
            settings.SMTPName = "127.0.0.1";
            settings.SMTPPort = smtp.Port;
            settings.SMTPSecurity = false;
            settings.SMTPUsername = string.Empty;
            settings.PassE = false;
            settings.MailFrom = "logger@example.com";
            RealtimeAlarming.UpdateLogPath(Path.Combine(Path.GetTempPath(), "a5-alarmlog"));
        }

        public void Dispose() => smtp.Dispose();

        /// <summary>
        /// Builds a one-channel dataset from a virtual logger with value i stamped at T0 plus i
        /// minutes, e.g. Readings(25, 31, 32) gives readings at minutes 0, 1 and 2.
        /// </summary>
        private static Dataset Readings(params double[] values)
        {
            var device = Device.CreateVirtualDevice(Device.DeviceModel.TempLogger);
            // A fresh serial per dataset keeps tests apart wherever the serial identifies the
            // logger, such as in mail bodies.
            device.SerialNumber = "RT" + Guid.NewGuid().ToString("N").Substring(0, 6);
            var readings = values.Select((v, i) => new Device.ReadingValue(new[] { new Device.ReadingData(v, Device.ReadingStatus.OK) }, T0.AddMinutes(i)));
            return new Dataset(device, new Device.ReadingRateInfo(60), readings.ToList(), true);
        }

        /// <summary>
        /// Makes a rule with a single condition: channel number channel compared against reading,
        /// with amount counted in minutes. The given actions run when the rule triggers.
        /// </summary>
        private static AlarmRule Rule(Dataset dataset, AlarmRuleThreshold threshold, double reading, int amount, int channel = 0, params AlarmAction[] actions)
        {
            var condition = new AlarmCondition { ConditionDevice = new ConditionDevice(dataset.Device), ConditionIndex = channel, Threshold = threshold, Reading = reading, Amount = amount, Interval = AlarmRuleThresholdInterval.Minutes };
            // The unit always comes from channel 0, even when channel points elsewhere, as in the
            // no-readings test.
            condition.Unit = dataset.Device.Channels[0].SensorUnit;
            return new AlarmRule { Name = "Rule", AlarmConditions = new ObservableCollection<AlarmCondition> { condition }, Actions = new ObservableCollection<AlarmAction>(actions) };
        }

        /// <summary>
        /// True only when CheckAlarmRules, evaluated at T0 plus minutes, returns this rule. A rule
        /// that has already triggered is not returned again, as the first test shows.
        /// </summary>
        private static bool Check(AlarmRule rule, Dataset dataset, int minutes) => RealtimeAlarming.CheckAlarmRules(new[] { rule }, new[] { dataset }, T0.AddMinutes(minutes)).Contains(rule);

        /// <summary>
        /// Stamps the new reading at T0 plus the current reading count in minutes, right after the
        /// last one: with three readings it lands at minute 3.
        /// </summary>
        private static void Add(Dataset dataset, double value) => dataset.AddReading(new Device.ReadingValue(new[] { new Device.ReadingData(value, Device.ReadingStatus.OK) }, T0.AddMinutes(dataset.Readings.Count)));

        [Fact]
        public void ThresholdTriggersAfterItsDurationOnceAndClearsWhenTheReadingReturns()
        {
            // At minute 2 the reading has been above 30 only since minute 1, one minute of the two
            // required, so there is no trigger yet.
            var dataset = Readings(25, 31, 32);
            var rule = Rule(dataset, AlarmRuleThreshold.Above, 30, 2);

            Assert.False(Check(rule, dataset, 2));
            // Minute 3 makes two minutes above 30, so the rule triggers. Checked again at the same
            // time, it is not reported twice but stays triggered.
            Add(dataset, 33);
            Assert.True(Check(rule, dataset, 3));
            Assert.False(Check(rule, dataset, 3));
            Assert.True(rule.HasTriggered);
            // A reading of 20 ends the excursion, and the next check clears HasTriggered so the
            // rule can trigger again.
            Add(dataset, 20);
            Assert.False(Check(rule, dataset, 4));
            Assert.False(rule.HasTriggered);
        }

        [Fact]
        public void ChangesByComparesTheLastTwoReadingsAndBelowCountsReadingsAtTheThreshold()
        {
            // The last two readings, 20.5 and 25, differ by 4.5, so a change of 3 triggers and a
            // change of 5 does not.
            var dataset = Readings(20, 20.5, 25);
            Assert.True(Check(Rule(dataset, AlarmRuleThreshold.ChangesBy, 3, 0), dataset, 2));
            Assert.False(Check(Rule(dataset, AlarmRuleThreshold.ChangesBy, 5, 0), dataset, 2));
            // Below counts a reading equal to the threshold: the 2s at minutes 1 and 2 make one
            // minute at minute 2, which meets amount 1.
            var low = Readings(10, 2, 2);
            var rule = Rule(low, AlarmRuleThreshold.Below, 2, 1);
            Assert.True(Check(rule, low, 2));
        }

        [Fact]
        public void NoReadingsConditionMeetsAfterItsTimeoutUnlessTheLoggerIsIgnored()
        {
            var dataset = Readings(20, 21);
            // A channel index one past the last channel selects the no-readings condition, and
            // amount 5 means five minutes without a new reading.
            var rule = Rule(dataset, AlarmRuleThreshold.Above, 0, 5, channel: dataset.Device.Channels.Count);

            // The last reading is at minute 1, so at minute 5 only four minutes have passed. At
            // minute 7 six have passed, which meets the timeout unless the device is ignored.
            Assert.False(Check(rule, dataset, 5));
            RealtimeAlarming.AddNoReadingsIgnoreDevice(dataset.Device);
            Assert.False(Check(rule, dataset, 7));
            // Once the device is off the ignore list, the same check at minute 7 triggers.
            RealtimeAlarming.RemoveNoReadingsIgnoreDevice(dataset.Device);
            Assert.True(Check(rule, dataset, 7));
        }

        [Fact]
        public void ReadingsThatReachTheLoggersSetpointForItsDelayAreMarked()
        {
            var dataset = Readings(20);
            var channel = dataset.Device.Channels[0];
            var parameter = new AlarmSettingsConfigParameter();
            parameter.Settings.Status.IsHighAlarmEnabled = true;
            parameter.Settings.AlarmSetpoint.High = 30;
            parameter.Settings.Delay = TimeSpan.FromMinutes(1);
            channel.AlarmSettingsConfigParameter = parameter;
            // Three more readings at minutes 1 to 3, checked against a high setpoint of 30 with a
            // one-minute delay.
            var next = new[] { 31.0, 32, 25 }.Select((v, i) => new Device.ReadingValue(new[] { new Device.ReadingData(v, Device.ReadingStatus.OK) }, T0.AddMinutes(i + 1))).ToList();

            RealtimeAlarming.UpdateReadingAlarms(dataset, next);

            // 31 at minute 1 has only just crossed 30, while 32 at minute 2 has been above it for
            // the whole delay and is marked. 25 is below the setpoint.
            Assert.Equal(new[] { 0, 1, 0 }, next.Select(a => a.ChannelValues[0].MetAlarmThresholds.Count()));
            Assert.Equal(Device.ReadingAlarmThresholdType.HighLimit, next[1].ChannelValues[0].MetAlarmThresholds.Single().Type);
        }

        [Fact]
        public void AcknowledgementCommentsAnnotateTheAlarmedReadingAndTemplatesKeepASelection()
        {
            var dataset = Readings(35);
            var condition = Rule(dataset, AlarmRuleThreshold.Above, 30, 0).AlarmConditions.Single();
            // Wraps the condition as met on this dataset. The comment is expected on its first and
            // only reading.
            var met = new AlarmConditionViewModel(condition, true, new List<MetAlarmCondition> { new ThresholdMetAlarmCondition(dataset, 0, 0, condition.Unit, 0) });
            dataset.Readings[0].ChannelValues[0].Annotation = "Door open";

            met.AnnotateDataset("Acknowledged: product moved");

            // The comment is appended on a new line after the existing annotation, not written in
            // its place.
            Assert.Equal("Door open" + Environment.NewLine + "Acknowledged: product moved", dataset.Readings[0].ChannelValues[0].Annotation);

            var templates = new AlarmAcknowledgementCommentTemplateVM();
            // After two Adds, the item selected after the second one is kept to compare against.
            templates.AddCommand.Execute(null);
            templates.AddCommand.Execute(null);
            var second = templates.SelectedItem;
            // Selects the item before the last and removes it. The selection is expected to go
            // back to the item kept above.
            templates.SelectedItem = templates.Items[templates.Items.Count - 2];
            templates.RemoveCommand.Execute(null);
            Assert.Same(second, templates.SelectedItem);
        }

        [Fact]
        public void TriggeredRuleEmailsItsContact_AlsoAfterAnActionThatFails()
        {
            // The Execute action comes first and points at a program that is absent, and the
            // e-mail action after it must still run.
            var dataset = Readings(35);
            var rule = Rule(dataset, AlarmRuleThreshold.Above, 30, 0, 0,
                new AlarmAction { Action = AlarmRuleAction.Execute, ExecutablePath = Path.Combine(Path.GetTempPath(), "removed-program.exe") }, // no longer there
                new AlarmAction { Action = AlarmRuleAction.EmailText, Contact = new Contact { Email = "ops@example.com" } });
            rule.Name = "Freezer warm";

            // With amount 0, a reading of 35 above 30 triggers at minute 0, and the rule's actions
            // run from the check.
            Assert.True(Check(rule, dataset, 0));

            // Waits up to ten seconds for the message instead of looking right away.
            Assert.True(smtp.WaitForMessages(1, TimeSpan.FromSeconds(10)));
            var mail = smtp.Messages.Single();
            Assert.Equal(new[] { "ops@example.com" }, mail.Recipients);
            // The subject is the rule's name, and the body names the logger by its serial.
            Assert.Equal("Freezer warm", mail.Subject);
            Assert.Contains(dataset.Device.SerialNumber, mail.Body);
        }

        [Fact]
        public void RealtimeReadingsDropTheOverlapAndReachTheSavedDataset()
        {
            var saved = Readings(20, 21);
            var realtime = new RealtimeDataset(saved, DateTime.MinValue);
            var added = new List<Device.ReadingValue>();
            saved.DataPointsAdded += (s, e) => added.AddRange(e.Readings);
            // Resent readings at minutes 1 to 3, which overlap the saved reading at minute 1.
            var resent = new[] { 21.0, 22, 23 }.Select((v, i) => new Device.ReadingValue(new[] { new Device.ReadingData(v, Device.ReadingStatus.OK) }, T0.AddMinutes(i + 1))).ToArray();

            realtime.AddReadings(resent);

            // Only readings after the saved dataset's last time are kept: 21 at minute 1 is
            // dropped, 22 and 23 are appended, and DataPointsAdded reports just those two.
            Assert.Equal(new[] { 20.0, 21, 22, 23 }, saved.Readings.Select(a => a.ChannelValues[0].Value));
            Assert.Equal(new[] { 22.0, 23 }, added.Select(a => a.ChannelValues[0].Value));
        }

        // The user starts realtime on the selected logger, unplugs it and plugs it in again: its readings go on into the same
        // dataset, and the database holds them all
        [Fact]
        public void RealtimeGoesOnIntoTheSameDatasetAfterTheLoggerIsUnpluggedAndPluggedInAgain_AndIsStored()
        {
            // Runs the program start and expects the two strings that ReadInRealtimeAndReconnect
            // returns. The last argument turns ShowDataOnRealTime off.
            StartAndSharedTests.InProgramDomain<StartAndSharedTests.ProgramStart>(start => Assert.Equal(new[] { "readings before and after: 2+, more", "stored: all" },
                start.OpenMainWindow(Settings.Default.PrefDir, ReadInRealtimeAndReconnect, () => Settings.Default.ShowDataOnRealTime = false))); // no graph window
        }

        // the realtime start as the user runs it: the logger selected, the command's handler (named in the main window's XAML),
        // its dialog answered (a reading every second, or as given)
        internal static void StartRealtime(MainWindow window, Device device, string seconds = "1")
        {
            // Selects the device in the main window's list, then runs the RealtimeStart handler.
            DeviceJobsTests.Selecting(device, window.lstDevices);
            // WithUser takes the reply to the dialog and the action that opens it. Only a
            // RealtimeDialog gets an answer: the interval, then OK.
            TestRun.WithUser(dialog =>
            {
                if (dialog is RealtimeDialog realtime)
                {
                    realtime.txtInterval.Text = seconds;
                    TestRun.Call(realtime, "OK_Click", realtime, null);
                }
            }, () => TestRun.Call(window, DeviceJobsTests.Handler("RealtimeStart"), window, null));
        }

        // the main window (see StartAndSharedTests.ProgramStart) reading a logger in realtime, unplugged and plugged in again
        private static string[] ReadInRealtimeAndReconnect(MainWindow window)
        {
            // Makes the window the application's MainWindow, where the program reaches it.
            new App { MainWindow = window }; // as App's start shows it
            // Attaches a simulated DLHum logger with a fixed serial, and the reattach below
            // repeats it so the same logger comes back.
            var logger = UsbDriver.Attach(Device.DeviceModel.DLHum, "SIMRT0001", 2);
            // Lets the main window list the attached logger, so Devices holds exactly one entry
            // for StartRealtime.
            StartAndSharedTests.ProgramStart.Loggers(window);
            // A reading every 0.1 s, so the pumps below see new readings quickly.
            StartRealtime(window, window.Devices.Single(), "0.1");
            // The single realtime dataset. The test later checks that the reconnect keeps this
            // same object.
            var dataset = RealtimeAlarming.RealtimeDatasets.Single().Dataset;
            // Pumps until two readings arrive, and otherwise reports the count so the final
            // assertion shows it.
            string before = TestRun.PumpUntil(() => dataset.Readings.Count >= 2) ? "2+" : dataset.Readings.Count.ToString();

            UsbDriver.Detach(logger); // the logger's realtime poll fails before the search timer notices the logger is gone
            // Waits until both the device list and the communication providers are empty, then
            // records the count at the unplug.
            TestRun.PumpUntil(() => window.Devices.Count == 0 && CommProviders.Providers.Count == 0);
            int count = dataset.Readings.Count;

            UsbDriver.Attach(Device.DeviceModel.DLHum, "SIMRT0001", 2); // found by the program's search timer (a search on this thread waits
            // for the timer's, which waits for this thread to take the main window's Invoke)
            string after = TestRun.PumpUntil(() => dataset.Readings.Count > count + 1) && RealtimeAlarming.RealtimeDatasets.Single().Dataset == dataset ? "more" : "no more";
            window.Devices.Single().StopRealtime(); // as the user stops it before closing
            Func<Dataset, string> values = d => string.Join(" ", d.Readings.Select(a => a.ChannelValues[0].Value));
            // Reopens the dataset from the database by its key and compares its values with the
            // in-memory ones as space-joined strings, pumping until they match or PumpUntil gives
            // up.
            string stored = TestRun.PumpUntil(() => values(LORRIRIA.MTDB.GetDatasetByID(dataset.DatabaseKey)) == values(dataset), 5) ? "all" : "not all"; // reopened from the database
            return new[] { "readings before and after: " + before + ", " + after, "stored: " + stored };
        }

        [Fact]
        public void EmailArrivesAtTheSmtpServerWithItsRecipientsSubjectAndBody()
        {
            // Two addresses in one string, separated by a semicolon and a space, are expected to
            // arrive as two recipients.
            EmailHelper.Send("a@example.com; b@example.com", "Test mail", "Readings are fine.", false);

            Assert.True(smtp.WaitForMessages(1, TimeSpan.FromSeconds(10)));
            var mail = smtp.Messages.Single();
            // From comes from the MailFrom value set in the constructor.
            Assert.Equal("logger@example.com", mail.From);
            Assert.Equal(new[] { "a@example.com", "b@example.com" }, mail.Recipients);
            Assert.Equal("Test mail", mail.Subject);
            Assert.Contains("Readings are fine.", mail.Body);
        }

        [Fact]
        public void ExchangeSettingSendsThroughExchangeInstead()
        {
            // Switches to Exchange for this one send. The finally block sets SMTP back so later
            // tests in the collection still mail through the local server.
            Settings.Default.EmailConfigType = (int)EmailConfigType.Exchange;
            Settings.Default.ExchangeURL = "https://mail.example.com/EWS/Exchange.asmx";
            var outbox = Path.Combine(Path.GetTempPath(), "ExchangeOutbox");
            // Counts the existing outbox files first, since the temp folder can outlast earlier
            // runs.
            var before = Directory.Exists(outbox) ? Directory.GetFiles(outbox).Length : 0;
            try
            {
                EmailHelper.Send("a@example.com", "Exchange mail", "Body text", false);
            }
            finally
            {
                Settings.Default.EmailConfigType = (int)EmailConfigType.SMTP;
            }

            // Nothing reaches the SMTP server. Instead exactly one more outbox file is expected,
            // and the last file by name is taken as the one just written.
            Assert.Empty(smtp.Messages);
            var sent = File.ReadAllText(Directory.GetFiles(outbox).OrderBy(a => a).Last());
            Assert.Equal(before + 1, Directory.GetFiles(outbox).Length);
            Assert.Contains("Subject: Exchange mail", sent);
            Assert.Contains("To: a@example.com", sent);
        }

        [Fact]
        public void TestMailTimerSendsWhenDueAndNotBefore()
        {
            // Automatic test mail every two seconds to one recipient. The start is noted in UTC to
            // check when the success was recorded.
            Preferences.EmailTestSettings = new EmailTestNotificationSettings { IsAutoTestEnabled = true, TestInterval = TimeSpan.FromSeconds(2), Recipients = new[] { new Contact { Email = "heartbeat@example.com" } } };
            var before = DateTime.UtcNow;

            EmailSettingsTestTimer.Start();
            try
            {
                // No mail arrives in the first second, because the interval is two seconds, but
                // one arrives within ten.
                Assert.False(smtp.WaitForMessages(1, TimeSpan.FromSeconds(1)));
                Assert.True(smtp.WaitForMessages(1, TimeSpan.FromSeconds(10)));
            }
            finally
            {
                // Runs in finally, so the test mail is turned off even when an assertion above
                // fails and it cannot reach later tests.
                var options = new LORRIRIA.PreferenceUI.EmailTestNotificationSettingsVM(new ViewService(new System.Windows.Window()));
                options.LoadSettings();
                options.IsAutoTestEnabled = false;
                options.SaveChanges(); // the options turn the test mail off: its timer stops and, running, no longer sets itself again
            }

            Assert.Equal(new[] { "heartbeat@example.com" }, smtp.Messages.First().Recipients);
            // The recorded success must be at least 1.9 s after the start, which shows it came
            // from the send at the two-second mark. SpinUntil waits up to five seconds for it.
            Assert.True(System.Threading.SpinWait.SpinUntil(() => Preferences.EmailTestTimes.LastSuccessfulTestUtc >= before.AddSeconds(1.9), 5000));
        }

        [Fact]
        public void EmailTokensAreReplacedByTheDevicesAndTriggersOfTheRun()
        {
            // A dataset without readings is enough, since only its device is used.
            var dataset = Readings();
            dataset.Device.ID = "Freezer 2";
            var trigger = new DeviceConnectedWorkFlowTrigger { Target = new SerialWorkFlowTarget { Serial = dataset.Device.SerialNumber } };
            // One trigger result lists the device, which supplies [ID] and [Serial]. [Trigger] and
            // [TriggerDescription] come from the trigger itself.
            var results = new[] { new TriggerExecutionResult(trigger, new[] { dataset.Device }) };

            string text = new SendEmailWorkFlowAction().PerformSubstitutions("[ID] ([Serial]) by [Trigger]: [TriggerDescription]", results);

            Assert.Equal(string.Format("Freezer 2 ({0}) by {1}: {2}", dataset.Device.SerialNumber, trigger.Name, trigger.Description), text);
            // With the last argument true, the ampersand must come out escaped, so the paragraph
            // parses and its text reads back unescaped.
            dataset.Device.ID = "Fridge & Freezer"; // into the e-mail's XAML
            Assert.Equal("Fridge & Freezer", System.Xml.Linq.XElement.Parse("<Paragraph>" + new SendEmailWorkFlowAction().PerformSubstitutions("[ID]", results, true) + "</Paragraph>").Value);
        }
    }

    /// <summary>Workflows on simulated loggers attached through the search.</summary>
    [Collection("a5 mail settings")]
    public class WorkflowTests : IDisposable
    {
        private readonly SmtpStandIn smtp = new SmtpStandIn(0);
        private readonly SimulatedLogger logger;
        private readonly Device device;

        /// <summary>
        /// Each test gets a new simulated logger with a random serial, found by a search. Dispose
        /// detaches it so a later search does not list it.
        /// </summary>
        public WorkflowTests()
        {
            Settings.Default.SMTPName = "127.0.0.1";
            Settings.Default.SMTPPort = smtp.Port;
            Settings.Default.MailFrom = "logger@example.com";
            Settings.Default.EmailConfigType = (int)EmailConfigType.SMTP;
            var serial = "W" + Guid.NewGuid().ToString("N").Substring(0, 8);
            logger = UsbDriver.Attach(Device.DeviceModel.TempLogger, serial, 1);
            CommManager.Search();
            device = DeviceFactory.Devices.Single(d => d.SerialNumber == serial);
        }

        public void Dispose()
        {
            UsbDriver.Detach(logger);
            smtp.Dispose();
        }

        private WorkFlow Workflow(WorkFlowAction action, WorkflowSettings settings)
        {
            var workflow = new WorkFlow { Name = "Morning start", Settings = settings };
            var now = DateTime.Now;
            // The start time is the current minute with the seconds cut off, so the trigger is due
            // when CheckExecute runs right after.
            workflow.Triggers.Add(new TimeWorkFlowTrigger { StartTime = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0), Target = new SerialWorkFlowTarget { Serial = device.SerialNumber } });
            workflow.Actions.Add(action);
            // Enabled only after the triggers and actions are in place, and the tests that use
            // this helper disable the workflow again after their run.
            workflow.Enabled = true;
            return workflow;
        }

        [Fact]
        public void TimeTriggerQuickStartsItsTargetAndStopEndsIt()
        {
            var workflow = Workflow(new QuickStartDeviceWorkFlowAction(), new WorkflowSettings());

            // Runs the workflow once now, then disables it so it does not run again by itself.
            workflow.CheckExecute();
            workflow.Enabled = false;

            Assert.Equal(Resources.Success, workflow.LastRunResult);
            Assert.True(device.IsRunning);
            var stop = Workflow(new StopDeviceWorkFlowAction(), new WorkflowSettings());
            stop.CheckExecute();
            stop.Enabled = false;
            Assert.False(device.IsRunning);
        }

        [Fact]
        public void FailingActionIsMailedToTheFailureRecipients()
        {
            // A stop date in the past makes the quick start fail, and LastRunResult then mentions
            // the stop date.
            device.StopDate = DateTime.Now.AddDays(-1);
            // Failure mail is turned on with one recipient, who must receive it.
            var settings = new WorkflowSettings { IsFailureEmailEnabled = true, EmailRecipients = new[] { new Contact { Email = "admin@example.com" } } };
            var workflow = Workflow(new QuickStartDeviceWorkFlowAction(), settings);

            workflow.CheckExecute();
            workflow.Enabled = false;

            Assert.False(device.IsRunning);
            Assert.Contains("stop date", workflow.LastRunResult);
            Assert.True(smtp.WaitForMessages(1, TimeSpan.FromSeconds(10)));
            var mail = smtp.Messages.Single();
            Assert.Equal(new[] { "admin@example.com" }, mail.Recipients);
            // The subject is ActionFailedErrorFormat filled with the workflow's name and the quick
            // start action's name.
            Assert.Equal(string.Format(WorkflowsRes.ActionFailedErrorFormat, "Morning start", WorkflowsRes.QuickStartActionName), mail.Subject);
            Assert.Contains(device.SerialNumber, mail.Body);
        }

        [Fact]
        public void WorkflowMadeInTheManagementDialogIsKeptInThePreferences()
        {
            // The view service on a new window is how Add opens the edit dialog that WithUser
            // fills in.
            var management = new LORRIRIA.Workflows.VMs.WorkflowManagementVM(new ViewService(new System.Windows.Window()));
            // the user in the edit dialog that Add opens: name, a time trigger, all triggers, a stop, Save
            TestRun.WithUser(window =>
            {
                var edit = (LORRIRIA.Workflows.VMs.EditWorkFlowVM)window.DataContext;
                edit.Name = "Evening stop";
                var trigger = edit.Triggers.Single();
                trigger.SelectedTrigger = trigger.AvailableTriggers.OfType<TimeWorkFlowTrigger>().Single();
                ((TimeWorkFlowTrigger)trigger.SelectedTrigger).StartTime = DateTime.Today.AddHours(18);
                // AnyTrigger false is expected to be saved as TriggerMode.And.
                edit.AnyTrigger = false;
                edit.AddActionCommand.Execute(edit.AvailableActions.OfType<StopDeviceWorkFlowAction>().Single());
                edit.SaveCommand.Execute(null);
            }, () => management.AddCommand.Execute(null));

            // Clears the cached static workflow list by reflection, so Workflows loads again from
            // the stored preferences.
            typeof(Preferences).GetField("workflows", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null); // as at the next start
            var loaded = Preferences.Workflows.Single(a => a.Name == "Evening stop");
            Assert.Equal(WorkFlowTriggerMode.And, loaded.TriggerMode);
            Assert.Equal(DateTime.Today.AddHours(18), ((TimeWorkFlowTrigger)loaded.Triggers.Single()).StartTime);
            // No target was chosen in the dialog, and the saved trigger is expected to target all
            // devices.
            Assert.IsType<AllDevicesWorkFlowTarget>(loaded.Triggers.Single().Target);
            Assert.IsType<StopDeviceWorkFlowAction>(loaded.Actions.Single());
            loaded.Enabled = false;
        }

        [Fact]
        public void TimeTriggerFiresInTheMinuteOfEachOccurrenceOnly()
        {
            var now = DateTime.Now;
            // The current time cut to the minute, since triggers fire within the minute of an
            // occurrence.
            var minute = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0);
            // Daily from three days ago at the next minute: today's occurrence at minute plus one
            // is still ahead, so it is the next trigger time.
            var daily = new TimeWorkFlowTrigger { StartTime = minute.AddDays(-3).AddMinutes(1), Recurrence = TimeTriggerRecurrence.Daily };
            var once = new TimeWorkFlowTrigger { StartTime = minute.AddDays(-3), Recurrence = TimeTriggerRecurrence.OneTime };

            Assert.Equal(minute.AddMinutes(1), daily.GetNextTriggerTime());
            // A one-time start three days ago has passed, so there is no next time and
            // default(DateTime) comes back.
            Assert.Equal(default(DateTime), once.GetNextTriggerTime());
            // Weekly from the same start repeats every seven days, and 3 days back plus 7 gives 4
            // days ahead at this minute.
            once.Recurrence = TimeTriggerRecurrence.Weekly;
            Assert.Equal(minute.AddDays(4), once.GetNextTriggerTime());
        }
    }
}
