/*
 * These xUnit tests cover the security layer (Secure: accounts, groups, logins, lockout, password
 * expiry, permissions and the trial period) and the program's SQLite databases (audit trail,
 * report and dataset folders, recycle bins, schema and upgrade). Most tests share one database and
 * keep apart by GUID-based names. Tests that need an empty security database run inside
 * InNewPreferencesFolder, which points PrefDir at a fresh temporary folder and clears Secure's
 * cached static fields through StartOver. StartOver must run after every change of PrefDir or
 * direct write to a database file and before Secure is used again, or Secure keeps what it read
 * earlier. UI behaviour is driven by reading handler names from the XAML with XamlHandler and
 * calling those handlers through TestRun.Call.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Input;
using System.Xml.Linq;
using LORRIRIA.Database;
using LORRIRIA.DirectoryClasses;
using LORRIRIA.Properties;
using LORRIRIA.Security;
using LORRIRIA.Security.Audit;
using VelleNix.Communications;
using Xunit;

namespace DL700.Tests
{
    // Secure's users and settings go through the SecureEntities model and its audit trail through the AuditTrailEntities model,
    // on plain SQLite files of the preferences folder (under Mono through the copy of System.Data.Entity with EF's schema
    // resources that the test build writes beside the tests: stubs/WpfOnMono/SystemDataEntity.cs).
    [Collection("local database folders")]
    public class SecurityDatabaseTests
    {
        /// <summary>
        /// The private static fields of Secure that StartOver clears, looked up by name through
        /// reflection; if a name no longer matches, GetField returns null and StartOver throws on
        /// its first use.
        /// </summary>
        private static readonly string[] SecureState = { "_db", "_trialStart" };

        // Secure keeps the database, settings and trial start of the preferences folder it opened first: a test in a folder
        // of its own starts it over there, as a program started with that folder would
        private static void InNewPreferencesFolder(Action test)
        {
            // The folder and the settings object in use are kept so the finally block can restore
            // both, even when the test throws.
            string prefDir = Settings.Default.PrefDir;
            SecuritySettings settings = Secure.Settings;
            try
            {
                // The "N" format gives 32 hex digits with no dashes, so each call gets a folder
                // path that no earlier run has used.
                Settings.Default.PrefDir = Path.Combine(Path.GetTempPath(), "dl700-secure-" + Guid.NewGuid().ToString("N"));
                // Clearing Secure's state after PrefDir changes makes its next use open the
                // database in the new folder instead of the one it already holds.
                StartOver();
                test();
            }
            finally
            {
                // Logging out comes before StartOver, so it runs against the database that is
                // still open, and the next test starts with nobody logged in.
                Secure.LogoutCurrentUser();
                // The second StartOver drops the temporary folder's database, so the next use of
                // Secure after PrefDir is restored opens the original folder again.
                StartOver();
                Settings.Default.PrefDir = prefDir;
                // The saved object is assigned back, which undoes any Secure.Settings assignment
                // the test made.
                Secure.Settings = settings;
            }
        }

        private static void StartOver()
        {
            // Each field is disposed if it holds an IDisposable, such as the database, and then
            // set to null. _trialStart is a nullable DateTime (see its cast further down), so it
            // is only nulled.
            foreach (string name in SecureState)
            {
                FieldInfo field = typeof(Secure).GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
                (field.GetValue(null) as IDisposable)?.Dispose();
                field.SetValue(null, null);
            }
            // Pooled SQLite connections are released so that no file stays held open; later steps
            // overwrite, reopen or delete these files.
            SQLiteConnection.ClearAllPools();
        }

        // the trial's start recorded in the folder no setting moves and in a new preferences folder; the record kept there
        // before is put back afterwards, so no run leaves an expired trial behind
        private static void WithTrialStartedAt(DateTime start, Action test, DateTime? lastSeen = null)
        {
            // TrialFolder is a private static property of Secure; the trial record is the
            // "mtsecure" file in that folder, and it is backed up byte for byte before it is
            // changed.
            string kept = Path.Combine((string)typeof(Secure).GetProperty("TrialFolder", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null), "mtsecure");
            Assert.True(Secure.TrialDaysLeft > -1000); // the folder's database and its record exist
            // Pools are cleared before the copy so that the bytes are read from a file that no
            // connection is still holding.
            SQLiteConnection.ClearAllPools();
            byte[] saved = File.ReadAllBytes(kept);
            try
            {
                InNewPreferencesFolder(() =>
                {
                    Assert.True(Secure.TrialDaysLeft > -1000); // the new folder's database
                    // The same start is written to both the kept file and the new folder's file,
                    // so whichever one Secure reads, it finds the start under test. The value is
                    // stored as text holding DateTime ticks in the Properties table.
                    foreach (string file in new[] { kept, Path.Combine(Settings.Default.PrefDir, "mtsecure") })
                        using (var connection = new SQLiteConnection("Data Source=" + file))
                        {
                            connection.Open();
                            new SQLiteCommand("UPDATE Properties SET PropertyValue = '" + start.Ticks + "' WHERE PropertyName = 'TrialStart'", connection).ExecuteNonQuery();
                            // TrialLastSeen is rewritten only when the caller passes one;
                            // otherwise the value Secure stored stays as it was.
                            if (lastSeen != null)
                                new SQLiteCommand("UPDATE Properties SET PropertyValue = '" + lastSeen.Value.Ticks + "' WHERE PropertyName = 'TrialLastSeen'", connection).ExecuteNonQuery();
                        }
                    // StartOver after the writes makes Secure drop its cached _trialStart and read
                    // the rewritten rows.
                    StartOver();
                    test();
                });
            }
            finally
            {
                // InNewPreferencesFolder has already restored PrefDir here. StartOver releases the
                // kept file before its saved bytes are written back, so the next read of Secure
                // sees the original trial record.
                StartOver();
                File.WriteAllBytes(kept, saved);
            }
        }

        // a user with these permissions logged in for the test, logged out after it
        internal static void LoggedIn(UserPermissions permissions, Action<User> test)
        {
            // NewUser's default password is the same "Secret#1" that the login below uses.
            User user = NewUser(permissions);
            // The login is asserted before the try, so a failed login throws without reaching the
            // logout.
            Assert.Equal(LoginValidationResult.Valid, Secure.Login(user.Username, "Secret#1"));
            try
            {
                test(user);
            }
            finally
            {
                Secure.LogoutCurrentUser();
            }
        }

        internal static User NewUser(UserPermissions permissions, string password = "Secret#1")
        {
            // "u" plus the first 8 hex digits of a GUID gives a 9-character username that differs
            // between tests sharing one security database.
            string name = "u" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Each call creates an "Operators" group that carries exactly the given permissions.
            // The first and last names are always "A" and "L", which the signature text check
            // further down relies on.
            return Secure.CreateUser(name, password, "A", "L", name + "@x.example", Secure.CreateGroup("Operators", permissions));
        }

        internal static List<string> AuditTrail()
        {
            var builder = new System.Data.EntityClient.EntityConnectionStringBuilder
            {
                Provider = "System.Data.SQLite",
                ProviderConnectionString = "Data Source=" + Path.Combine(Settings.Default.PrefDir, "mtaudit"),
                Metadata = "res://*/AuditTrailModel.csdl|res://*/AuditTrailModel.ssdl|res://*/AuditTrailModel.msl"
            };
            // ToList runs the ordered query before Select, so the "username: description" strings
            // are built in memory. Tests compare these strings against their expected entries.
            using (var audit = new AuditTrailEntities(new System.Data.EntityClient.EntityConnection(builder.ToString())))
                return audit.AuditTrailEntries.OrderBy(e => e.EntryID).ToList().Select(e => e.Username + ": " + e.Description).ToList();
        }

        // the handler the program's XAML names for an event of its root element (or its items'), or of the element whose Command (a
        // CommandBinding's, a button's) or Label is the one given (null if it names none): WPF joins them as it loads the XAML, the
        // stand-in WPF does not
        internal static string XamlHandler(string xaml, string handler, string element = null)
        {
            // The path goes four folders up from the test assembly's folder to the DL700 project
            // folder that holds the XAML, so it depends on the build output layout.
            XElement root = XDocument.Load(Path.Combine(Path.GetDirectoryName(typeof(Secure).Assembly.Location), "../../../../DL700", xaml)).Root;
            // SingleOrDefault throws if more than one EventSetter names the event, and it yields
            // null if none does.
            if (element == null) // the root's own, else its items' (a style's EventSetter)
                return (string)root.Attribute(handler) ?? (string)root.Descendants().SingleOrDefault(e => (string)e.Attribute("Event") == handler)?.Attribute("Handler");
            // Content is matched as well as Command and Label. For example,
            // XamlHandler("MainWindow.xaml", "Click", "New collection") finds the element labelled
            // "New collection" that has a Click attribute and returns that attribute's value.
            return (string)root.Descendants().SingleOrDefault(e => ((string)e.Attribute("Command") == element || (string)e.Attribute("Label") == element || (string)e.Attribute("Content") == element) && e.Attribute(handler) != null)?.Attribute(handler);
        }

        [Fact]
        public void FirstStart_MakesTheFirstAccount_WhichLogsInAllowedEverything()
        {
            InNewPreferencesFolder(() =>
            {
                Assert.Empty(Secure.Users); // App shows the new-account dialog
                // CreateFirstUser is given no group. The loop below shows that the account it
                // creates holds every value of UserPermissions.
                Secure.CreateFirstUser("Secret#1", "Ann", "Lee", "ann@x.example");

                // CurrentUserName already gives the new account's name before anyone logs in,
                // which is why it can serve as the login name here.
                Assert.Equal(LoginValidationResult.Valid, Secure.Login(Secure.CurrentUserName, "Secret#1"));
                Assert.Equal("Ann", Secure.CurrentUser.FirstName);
                // Enum.GetValues covers every declared permission, so adding a new one to the enum
                // extends this check without any change here.
                foreach (UserPermissions permission in Enum.GetValues(typeof(UserPermissions)))
                    Assert.True(Secure.CurrentUserHasPermission(permission));
                // The expected entry has the form "username: text", as AuditTrail builds it.
                Assert.Contains(Secure.CurrentUserName + ": " + AuditTrailRes.LoggedIn, AuditTrail());
            });
        }

        [Fact]
        public void Login_SaysWhichResultCameBack()
        {
            User user = NewUser(UserPermissions.DownloadData);
            // The second user is deactivated through UpdateUser, which stores the IsActive change.
            User gone = NewUser(UserPermissions.DownloadData);
            gone.IsActive = false;
            Secure.UpdateUser(gone);
            try
            {
                Assert.Equal(LoginValidationResult.InvalidUsername, Secure.Login("nobody-" + Guid.NewGuid(), "Secret#1"));
                // Only the case of the first letter differs, so passwords are compared
                // case-sensitively.
                Assert.Equal(LoginValidationResult.InvalidPassword, Secure.Login(user.Username, "secret#1"));
                Assert.Equal(LoginValidationResult.Deactivated, Secure.Login(gone.Username, "Secret#1"));
                // After three refused logins no user is current.
                Assert.Null(Secure.CurrentUser);
                // The upper-cased name still logs in, so usernames are matched without regard to
                // case.
                Assert.Equal(LoginValidationResult.Valid, Secure.Login(user.Username.ToUpper(), "Secret#1"));
                // Assert.Same checks that CurrentUser is the very object CreateUser returned, not
                // a copy read back from the database.
                Assert.Same(user, Secure.CurrentUser);
            }
            finally
            {
                Secure.LogoutCurrentUser();
            }
        }

        // App's start with a user's account there: the user logs in, opens User information (closes it), logs out and logs in again
        [Fact]
        public void SameUser_LogsInAgain_AfterUserInformationAndLogOut()
        {
            // The path ends in a separator because the program joins PrefDir to file names by
            // plain concatenation, as with PrefDir + name further down.
            string prefDir = Path.Combine(Path.GetTempPath(), "dl700-secure-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            // The program runs in an application domain of its own. The expected result is an
            // audit entry for the logout and the same user being current after the second login.
            StartAndSharedTests.InProgramDomain<ProgramStart>(start => Assert.Equal(new[] { "logged out", "True" }, start.LogInAgain(prefDir)));
        }

        /// <summary>App's start in a domain of its own, as StartAndSharedTests.ProgramStart runs it, on a UI thread.</summary>
        public class ProgramStart : MarshalByRefObject
        {
            /// <summary>
            /// Deriving from MarshalByRefObject lets the test call this method across the domain
            /// boundary; the string array it returns is copied back by value.
            /// </summary>
            public string[] LogInAgain(string prefDir)
            {
                StartAndSharedTests.ProgramStart.Prepare(prefDir);
                return StartAndSharedTests.ProgramStart.OnUIThread(() =>
                {
                    // This synchronization context is set on the UI thread before App is built,
                    // which App's UI task factory needs.
                    SynchronizationContext.SetSynchronizationContext(new SynchronizationContext()); // App's UI task factory needs one
                    // The user is created before App starts, so the account exists when the login
                    // dialog asks for it.
                    User user = NewUser(UserPermissions.DownloadData);
                    var app = new LORRIRIA.App();
                    // The callback is given each window that opens. Only a LoginDialog is
                    // answered, with the new user's name.
                    TestRun.WithUser(w =>
                    {
                        if (w is LoginDialog login) // User information is closed
                            StartAndSharedTests.ProgramStart.LogIn(login, user.Username);
                    }, () =>
                    {
                        // Startup is raised by calling its handler through reflection, with the
                        // app as sender and null event arguments.
                        TestRun.Call(app, "Application_Startup", app, null);
                        TestRun.Call(app.MainWindow, "miChangeUserInfo_Click", null, null);
                        TestRun.Call(app.MainWindow, "miLogout_Click", null, null); // Log out, and the login again
                    });
                    // The result has two entries: whether the logout was written to the audit
                    // trail, and whether the second login made the same user current again.
                    return new[] { AuditTrail().Contains(user.Username + ": " + AuditTrailRes.LoggedOut) ? "logged out" : "not logged out", (Secure.CurrentUser == user).ToString() };
                });
            }
        }

        [Fact]
        public void Lockout_AfterTheSettingsAttempts_RefusesEvenTheRightPasswordUntilItsTimeHasPassed()
        {
            InNewPreferencesFolder(() =>
            {
                // These values mean two failed attempts lock the account for five minutes.
                Secure.Settings = new SecuritySettings { LoginAttempts = 2, LockoutTime = TimeSpan.FromMinutes(5) };
                User user = NewUser(UserPermissions.DownloadData);
                Secure.Login(user.Username, "wrong");
                Secure.Login(user.Username, "wrong");
                // Even the right password is refused while the account is locked, and the result
                // is InvalidPassword rather than a separate result for a lockout.
                Assert.Equal(LoginValidationResult.InvalidPassword, Secure.Login(user.Username, "Secret#1"));
                // The lockout entry names the locked account after the LockedOut text.
                Assert.Contains(Secure.CurrentUserName + ": " + AuditTrailRes.LockedOut + ": " + user.Username, AuditTrail());

                // LastLockoutDate holds UTC ticks. Six minutes back is past the five-minute
                // lockout, so the login is accepted. The change is made only on the object, with
                // no UpdateUser call, because Secure works on this same instance.
                user.LastLockoutDate = (DateTime.UtcNow - TimeSpan.FromMinutes(6)).Ticks;
                Assert.Equal(LoginValidationResult.Valid, Secure.Login(user.Username, "Secret#1"));
            });
        }

        [Fact]
        public void ExpiredPassword_IsChangedAtLogin_AndASoonExpiringOneIsWarnedOf()
        {
            InNewPreferencesFolder(() =>
            {
                // Passwords expire after 30 days, with a warning in the last 3 days.
                Secure.Settings = new SecuritySettings { IsPasswordExpirationEnabled = true, PasswordExpiration = TimeSpan.FromDays(30), PasswordWarning = TimeSpan.FromDays(3) };
                User user = NewUser(UserPermissions.DownloadData);
                // A change 31 days ago against a 30-day expiry leaves minus one day. The login is
                // still Valid; only PasswordTimeLeft tells that the password has expired.
                user.PasswordLastChanged = (DateTime.UtcNow - TimeSpan.FromDays(31)).Ticks;
                Assert.Equal(LoginValidationResult.Valid, Secure.Login(user.Username, "Secret#1"));
                Assert.True(Secure.PasswordTimeLeft(Secure.CurrentUser) <= TimeSpan.Zero); // the login dialog asks for a new one

                // ChangePassword takes the old and the new password of the user who is logged in,
                // and resets the change time, which leaves about 30 days.
                Secure.ChangePassword("Secret#1", "Secret#2"); // as UserPasswordDialog does
                Assert.True(Secure.PasswordTimeLeft(user) > Secure.Settings.PasswordWarning);
                // A change 28 days ago leaves 2 days, which is within the 3-day warning.
                user.PasswordLastChanged = (DateTime.UtcNow - TimeSpan.FromDays(28)).Ticks;
                Assert.True(Secure.PasswordTimeLeft(user) <= Secure.Settings.PasswordWarning); // warned of
                // The settings object is changed in place; with expiry turned off,
                // PasswordTimeLeft returns null rather than a time span.
                Secure.Settings.IsPasswordExpirationEnabled = false;
                Assert.Null(Secure.PasswordTimeLeft(user));
            });
        }

        [Fact]
        public void Permission_IsRefusedToAGroupWithoutIt_AndToNobodyLoggedIn()
        {
            User user = NewUser(UserPermissions.StartStopDevice | UserPermissions.DownloadData);
            // HasPermission tests the user's group flags: DownloadData is one of the two flags
            // given, and MoveDeleteDatasets is not.
            Assert.True(Secure.HasPermission(user, UserPermissions.DownloadData));
            Assert.False(Secure.HasPermission(user, UserPermissions.MoveDeleteDatasets));
            Assert.Null(Secure.CurrentUser);
            // With nobody logged in, CurrentUserHasPermission refuses every permission.
            Assert.False(Secure.CurrentUserHasPermission(UserPermissions.DownloadData)); // the secured edition
        }

        [Fact]
        public void PasswordPolicy_NeedsLengthCapitalNumberAndSpecialCharacter()
        {
            // Eight characters with a capital, a digit and a "#" pass. Each case below drops one
            // of these requirements; "Ab1#" has all the kinds of character but only four
            // characters.
            Assert.True(Secure.MeetsPasswordRequirements("Abcdef1#"));
            Assert.False(Secure.MeetsPasswordRequirements("Ab1#"));
            Assert.False(Secure.MeetsPasswordRequirements("abcdef1#"));
            Assert.False(Secure.MeetsPasswordRequirements("Abcdefg#"));
            Assert.False(Secure.MeetsPasswordRequirements("Abcdefg1"));
            // CreateUser throws ArgumentException for a password that fails the policy, so the
            // user is never created.
            Assert.Throws<ArgumentException>(() => NewUser(UserPermissions.DownloadData, "short"));
        }

        // a graph saved to the database, signed (approved) by the user logged in and locked with "Lock#1"
        private static LORRIRIA.Reports.Graph.MTGraph SignedAndLockedGraph()
        {
            var graph = new LORRIRIA.Reports.Graph.MTGraph(ReportsTests.Downloaded("Room", 10, 20));
            // The graph is saved to the database before it is signed, so it has a DatabaseKey for
            // the checks that follow.
            graph.Save(LORRIRIA.Reports.SaveDestination.Database);
            // The second argument true marks the signature as an approval; Sign reports with its
            // return value whether the signature was applied.
            Assert.True(graph.Sign(new Signature(Secure.CurrentUser, true, "checked", DateTime.Now)));
            graph.Lock("Lock#1");
            return graph;
        }

        [Fact]
        public void SignedGraph_ReopensSignedAndLocked_AndKeepsBothWhenSavedAgain()
        {
            LoggedIn(UserPermissions.SignReports | UserPermissions.LockUnlockReports, user =>
            {
                var graph = SignedAndLockedGraph();

                var reopened = ReportsTests.SavedAndReopened(graph); // from a file and from the database
                // Both copies must keep the signature, the lock and the signer's username.
                Assert.All(reopened, r => Assert.True(r.IsSigned && r.IsLocked && r.SignedUser.UserName == user.Username));
                // Index 1 is the copy read from the database. Saving it again and reading it back
                // by its key checks that a second save keeps the signature and the lock.
                reopened[1].Save(LORRIRIA.Reports.SaveDestination.Database);
                var again = LORRIRIA.MTDB.GetReport(reopened[1].DatabaseKey);
                Assert.True(again.IsSigned && again.IsLocked);
            });
        }

        [Fact]
        public void ReportProperties_ShowTheSignatureOrThatTheReportIsNotSigned()
        {
            LoggedIn(UserPermissions.SignReports, user =>
            {
                var graph = new LORRIRIA.Reports.Graph.MTGraph(ReportsTests.Downloaded("Room", 10, 20));
                graph.Save(LORRIRIA.Reports.SaveDestination.Database);
                // The handler name is taken from the root element of the window's XAML, as WPF
                // would join it.
                string changed = XamlHandler("ReportPropertiesWindow.xaml", "DataContextChanged");
                // Each call builds a new window and raises the handler, because the window fills
                // its signature text when DataContext changes.
                LORRIRIA.ReportPropertiesWindow Properties() // the Report properties command's window; WPF raises DataContextChanged
                {
                    var window = new LORRIRIA.ReportPropertiesWindow { DataContext = graph };
                    TestRun.Call(window, changed, window, default(System.Windows.DependencyPropertyChangedEventArgs));
                    return window;
                }

                var unsigned = Properties();
                Assert.Equal(Resources.ReportNotSigned, unsigned.txtNoSig.Text);
                Assert.Equal(System.Windows.Visibility.Visible, unsigned.txtNoSig.Visibility);

                // The argument false marks this signature as a rejection, so the window shows the
                // rejected text.
                var sign = new Signature(Secure.CurrentUser, false, "values out of range", DateTime.Now);
                Assert.True(graph.Sign(sign));
                var signed = Properties();
                // The names "A" and "L" are the ones NewUser gives every account; the username and
                // the sign time fill the rest of the format.
                Assert.Equal(string.Format(Resources.ElectronicSignatureRejectedText, "A", "L", user.Username, sign.SignTime), signed.txtSig.Text);
                Assert.Equal(System.Windows.Visibility.Visible, signed.pnlSig.Visibility);
                Assert.Equal(System.Windows.Visibility.Collapsed, signed.txtNoSig.Visibility);
            });
        }

        [Fact]
        public void Unlock_NeedsTheReportsPassword_AndOnlyThenWritesItsEntry()
        {
            LoggedIn(UserPermissions.SignReports | UserPermissions.LockUnlockReports, user =>
            {
                var graph = SignedAndLockedGraph();
                var window = new LORRIRIA.MainWindow();
                window.CheckDisplayReport(graph); // opened in the main window: its current report
                // The expected audit text is the UnlockedReportFormat filled with the graph's
                // title.
                string entry = string.Format(AuditTrailRes.UnlockedReportFormat, graph.Title);
                // Every window shown gets DialogResult true, so any further dialog, such as one
                // asking for a reason, is accepted; the password dialog also gets the password
                // first.
                void Unlock(string password) => TestRun.WithUser(w => // the Unlock command
                {
                    if (w is LORRIRIA.SimplePasswordDialog dialog)
                        dialog.txtEnterPassword.Password = password;
                    w.DialogResult = true; // OK (and a reason, if asked)
                }, () => TestRun.Call(window, "UnlockCommand_Executed", null, null));

                // With the wrong password the report stays locked and no unlock entry is written.
                Unlock("wrong");
                Assert.True(graph.IsLocked);
                Assert.DoesNotContain(AuditTrail(), e => e.Contains(entry));
                Unlock("Lock#1");
                Assert.Contains(AuditTrail(), e => e.Contains(entry));
                // the window closed, the report saved (OK in the dialog that asks: to the database, where it is kept)
                TestRun.WithUser(save => TestRun.Call(save, "btnOK_Click", save, null), () => TestRun.Close(window));
                // The report is read from the database by its key, so this checks the unlocked
                // state that was saved, not only the object in memory.
                Assert.False(LORRIRIA.MTDB.GetReport(graph.DatabaseKey).IsLocked);
            });
        }

        // the Lock command on a signed report whose last save went to a folder that is gone: it stays unlocked and the user is told
        [Fact]
        public void Lock_ThatCannotSaveTheReport_LeavesItUnlockedAndSaysSo()
        {
            LoggedIn(UserPermissions.SignReports | UserPermissions.LockUnlockReports, user =>
            {
                var graph = new LORRIRIA.Reports.Graph.MTGraph(ReportsTests.Downloaded("Room", 10, 20));
                // The graph is signed but never saved, so Lock has to save it to the last location
                // given below.
                Assert.True(graph.Sign(new Signature(Secure.CurrentUser, true, "checked", DateTime.Now)));
                graph.LastSaveDestination = LORRIRIA.Reports.SaveDestination.File; // saved to a drive since removed
                // The GUID-named folder is never created, so saving the report there fails.
                graph.LastSaveLocation = Path.Combine(Path.GetTempPath(), "dl700-gone-" + Guid.NewGuid().ToString("N"), "room.mtff");
                var window = new LORRIRIA.MainWindow();
                window.CheckDisplayReport(graph);
                // Shown is reset so that the assertion below sees only the message of this
                // command.
                TestRun.Shown = null;
                TestRun.WithUser(w =>
                {
                    // The first window shown must be the password dialog; any other window makes
                    // this cast throw InvalidCastException.
                    var dialog = (LORRIRIA.SimplePasswordDialog)w;
                    dialog.txtPassword.Password = dialog.txtConfirmPassword.Password = "Lock#1";
                    w.DialogResult = true;
                }, () => TestRun.Call(window, "LockCommand_Executed", null, null));

                Assert.False(graph.IsLocked);
                // Split('{')[0] keeps the format's text before its first placeholder, so the check
                // does not depend on the values filled in. For example, "text {0}" gives "text ".
                Assert.StartsWith(Resources.UnableToLockReportFormat.Split('{')[0], TestRun.Shown);
                // A failed lock writes no lock entry to the audit trail.
                Assert.DoesNotContain(AuditTrail(), e => e.Contains(string.Format(AuditTrailRes.LockedReportFormat, graph.Title)));
                ReportsTests.CloseWithoutSaving(window);
            });
        }

        // the report folder's preview models (a folder's reports, with its subfolders' if asked)
        [Fact]
        public void ReportPreviewModels_OfAFolder_ListItsReports()
        {
            string key = Guid.NewGuid().ToString("N");
            var (_, _, report, weekly) = StoredInFolders("PRV", key);
            var sub = new LORRIRIA.Reports.PhantomReport("PRV sub " + key);
            sub.Save(LORRIRIA.Reports.SaveDestination.Database);
            // The second report is moved into the "Mon" subfolder, named by a backslash path under
            // the weekly folder.
            LORRIRIA.MTDB.MoveReport(LORRIRIA.MTDB.RPTSearchWhere(r => r.ReportID == sub.DatabaseKey).Single(), LORRIRIA.MTDB.GetReportFolder("Weekly " + key + "\\Mon"));

            // Without the second argument, only the folder's own report is listed.
            Assert.Equal(new[] { report.Title }, LORRIRIA.MTDB.GetReportModelsFromDirectory(weekly).Select(m => m.Title));
            // With true, the subfolder's report follows the folder's own.
            Assert.Equal(new[] { report.Title, sub.Title }, LORRIRIA.MTDB.GetReportModelsFromDirectory(LORRIRIA.MTDB.GetReportFolder("Weekly " + key), true).Select(m => m.Title));
        }

        // the Security settings dialog's OK: the policy is kept in the security database and read from it at the next start
        [Fact]
        public void SecuritySettings_SavedByTheirDialog_AreReadAtTheNextStart()
        {
            InNewPreferencesFolder(() =>
            {
                // The dialog's DataContext is the SecuritySettings object it edits; the two values
                // are set on it directly.
                var dialog = new SecuritySettingsDialog();
                ((SecuritySettings)dialog.DataContext).LoginAttempts = 7;
                ((SecuritySettings)dialog.DataContext).LockoutTime = TimeSpan.FromMinutes(12);
                // The OK button's Click handler is found by the button's Content or Label "OK".
                TestRun.Call(dialog, XamlHandler("Security/SecuritySettingsDialog.xaml", "Click", "OK"), dialog, null);
                StartOver();
                // The settings in memory are replaced with defaults, so the values checked below
                // can only have come from the database.
                Secure.Settings = new SecuritySettings();

                // Reading Users makes Secure reopen the folder's database, and the settings are
                // read from it at that point.
                Assert.Empty(Secure.Users); // the folder's database opened again (no users made there)
                Assert.Equal(7, Secure.Settings.LoginAttempts);
                Assert.Equal(TimeSpan.FromMinutes(12), Secure.Settings.LockoutTime);
            });
        }

        [Fact]
        public void Trial_IsHeldAgainstANewPreferencesFolder()
        {
            Assert.False(Secure.IsTrialExpired); // this run's trial has started
            // Reading IsTrialExpired above has filled _trialStart, so this captures the start of
            // this run's trial.
            DateTime? started = (DateTime?)typeof(Secure).GetField("_trialStart", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            InNewPreferencesFolder(() =>
            {
                Assert.False(Secure.IsTrialExpired);
                // In a new folder, StartOver has cleared _trialStart and it is read again. It
                // comes out equal, so the start is kept in the trial folder, not in the
                // preferences folder.
                Assert.Equal(started, typeof(Secure).GetField("_trialStart", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
            });
        }

        [Fact]
        public void Trial_ExpiresAfterItsPeriod_AndWithAClockSetBackBeforeItsStart()
        {
            var start = new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // At the start itself, the days left equal the whole days of TrialPeriod.
            Assert.Equal((int)Secure.TrialPeriod.TotalDays, Secure.TrialDaysLeftAt(start, start));
            // With 12 hours of the period left the result is 1, so a part of a day counts as a
            // whole day.
            Assert.Equal(1, Secure.TrialDaysLeftAt(start, start + Secure.TrialPeriod - TimeSpan.FromHours(12)));
            Assert.True(Secure.TrialDaysLeftAt(start, start + Secure.TrialPeriod) <= 0);
            // A clock reading a day before the start counts as expired.
            Assert.True(Secure.TrialDaysLeftAt(start, start - TimeSpan.FromDays(1)) <= 0);

            // A recorded start one day in the future means the clock has gone back since the
            // start, so the trial counts as expired.
            WithTrialStartedAt(DateTime.UtcNow + TimeSpan.FromDays(1), () => Assert.True(Secure.IsTrialExpired)); // the clock set back
        }

        [Fact]
        public void Trial_ExpiresWithAClockSetBackInsideItsPeriod()
        {
            DateTime now = DateTime.UtcNow; // day 20 of a trial started 40 days ago, whose day 40 the program saw
            // The current time is 20 days earlier than TrialLastSeen, so the clock went back while
            // still inside the period; this is enough for the trial to count as expired.
            WithTrialStartedAt(now - TimeSpan.FromDays(20), () => Assert.True(Secure.IsTrialExpired), now + TimeSpan.FromDays(20));
        }

        [Fact]
        public void ExpiredTrial_IsAnnouncedAtStart_AndTheGatedCommandsStayDisabled()
        {
            var graph = new LORRIRIA.Reports.Graph.MTGraph(ReportsTests.Make(new DateTime(2024, 5, 1), new double[] { 10, 20 }));
            // The graph command at index 2 is checked before and during the expired trial.
            System.Windows.Input.ICommand select = graph.GraphCommands.OfType<LORRIRIA.Helper_Classes.CommandViewModel>().ElementAt(2).Command;
            Assert.True(select.CanExecute(null));
            // A wireless board logger is attached; logger is kept so it can be detached at the
            // end.
            var wireless = (VelleNix.MiWiDevice)DeviceJobsTests.Attach(VelleNix.Device.DeviceModel.TempLogger, VelleNix.DeviceFactory.BoardWSubtypeFlag, out var logger, wireless: true);
            wireless.Claim();
            // The handler for the main window's Initialized event is read from the root of
            // MainWindow.xaml.
            string initialized = XamlHandler("MainWindow.xaml", "Initialized");
            // the main window's start (WPF raises Initialized as it loads the window's XAML) with the claimed board logger selected:
            // what the start announced, and whether the window's Release and Locate commands can run
            object[] Started()
            {
                TestRun.Shown = null;
                var window = new LORRIRIA.MainWindow();
                TestRun.Call(window, initialized, window, EventArgs.Empty);
                // The claimed logger is selected in the window's device list before the commands
                // are asked.
                DeviceJobsTests.Selecting(wireless, window.lstDevices);
                var started = new List<object> { TestRun.Shown };
                foreach (string handler in new[] { "Release_CanExecute", "Locate_CanExecute" })
                {
                    // CanExecuteRoutedEventArgs has no public constructor. GetUninitializedObject
                    // makes one without running any constructor, so CanExecute starts false until
                    // the handler sets it.
                    var e = (CanExecuteRoutedEventArgs)FormatterServices.GetUninitializedObject(typeof(CanExecuteRoutedEventArgs));
                    TestRun.Call(window, handler, window, e);
                    started.Add(e.CanExecute);
                }
                TestRun.Close(window);
                return started.ToArray();
            }

            // With the trial running, nothing is shown at start and both commands can run.
            Assert.Equal(new object[] { null, true, true }, Started());
            // A start one day more than the period ago makes the trial expired.
            WithTrialStartedAt(DateTime.UtcNow - Secure.TrialPeriod - TimeSpan.FromDays(1), () =>
            {
                Assert.Equal(new object[] { Resources.TrialExpiredMessage, false, false }, Started());
                Assert.False(select.CanExecute(null));
            });
            UsbDriver.Detach(logger);
        }

        [Fact]
        public void ShippedSchema_HoldsEveryTableAndColumnOfTheStoreModel()
        {
            var program = typeof(Secure).Assembly;
            // The SQL script and the SSDL store model are both read from the program's embedded
            // resources.
            string schema = new StreamReader(program.GetManifestResourceStream("DBModels.DBModel.sql")).ReadToEnd();
            XDocument store = XDocument.Load(program.GetManifestResourceStream("DBModels.DBModel.ssdl"));
            string file = Path.Combine(Path.GetTempPath(), "a1-" + Guid.NewGuid().ToString("N") + ".db");
            try
            {
                using (var connection = new SQLiteConnection("Data Source=" + file))
                {
                    connection.Open();
                    // One command runs the whole script; SQLite's ExecuteNonQuery runs each
                    // statement in the text in turn.
                    new SQLiteCommand(schema, connection).ExecuteNonQuery();
                    foreach (XElement table in store.Root.Elements().Where(e => e.Name.LocalName == "EntityType"))
                    {
                        var columns = new List<string>();
                        using (var reader = new SQLiteCommand("PRAGMA table_info([" + (string)table.Attribute("Name") + "])", connection).ExecuteReader())
                            while (reader.Read())
                                columns.Add((string)reader["name"]);
                        // Every store Property must be a column of that table. Columns that the
                        // model does not name are allowed.
                        foreach (XElement property in table.Elements().Where(e => e.Name.LocalName == "Property"))
                            Assert.Contains((string)property.Attribute("Name"), columns);
                    }
                }
            }
            finally
            {
                // Pools are cleared so that no connection holds the file when it is deleted.
                SQLiteConnection.ClearAllPools();
                File.Delete(file);
            }
        }

        [Fact]
        public void OpeningAFolder_ListsTheDatasetsStoredInIt_WithTheirCommands()
        {
            string name = "Cold rooms " + Guid.NewGuid().ToString("N");
            var stored = LORRIRIA.MTDB.GetDatasetFolder(name);
            foreach (string logger in new[] { "Room 1", "Room 2" })
            {
                var dataset = ReportsTests.Make(new DateTime(2024, 5, 1), new double[] { 10, 20 });
                // The device IDs become the dataset names checked below.
                dataset.Device.ID = logger;
                LORRIRIA.MTDB.ImportDataset(dataset, stored);
            }
            var browser = new DirectoriesViewModel(true, false);
            // The new folder is found by name among the children of the browser's single root.
            var folder = (DSDirectoryViewModel)browser.Directories.Single().Children.Single(d => d.Name == name); // in the folder tree

            // Assigning SelectedDirectory, as the tree's two-way binding does, is what loads the
            // folder's datasets.
            browser.SelectedDirectory = folder; // the tree's selected item, bound TwoWay

            Assert.Equal(new[] { "Room 1", "Room 2" }, folder.Datasets.Select(d => d.Device_Name));
            // Each dataset listed in the folder offers the folder's own open command.
            Assert.All(folder.Datasets, d => Assert.Contains(folder.OpenDatasetsCommand, d.CommandsVM.CommandList));
            Assert.Equal(new[] { Resources.NewFolder, Resources.RenameFolder }, folder.MenuItems.Take(2).Select(m => m.Name));
            // MenuItems can hold null entries, so these are skipped.
            Assert.Contains(folder.MenuItems, m => m != null && m.Name == Resources.DeleteFolder);
        }

        // a dataset (serial number "<prefix>-<key>") stored in the folder "Site <key>", and a report ("<prefix> <key>") in "Weekly <key>"
        static (VelleNix.Dataset, DSDirectory, LORRIRIA.Reports.PhantomReport, RPTDirectory) StoredInFolders(string prefix, string key)
        {
            var dataset = ReportsTests.Make(new DateTime(2024, 6, 1, 8, 0, 0), new double[] { 4, 5 });
            dataset.Device.SerialNumber = prefix + "-" + key;
            var site = LORRIRIA.MTDB.GetDatasetFolder("Site " + key);
            LORRIRIA.MTDB.ImportDataset(dataset, site);
            var report = new LORRIRIA.Reports.PhantomReport(prefix + " " + key);
            report.Save(LORRIRIA.Reports.SaveDestination.Database);
            var weekly = LORRIRIA.MTDB.GetReportFolder("Weekly " + key);
            // MoveReport takes the report's database record, found here by its key, and the target
            // folder.
            LORRIRIA.MTDB.MoveReport(LORRIRIA.MTDB.RPTSearchWhere(r => r.ReportID == report.DatabaseKey).Single(), weekly);
            return (dataset, site, report, weekly);
        }

        // A dataset and a report the browser's search found, dragged over its folder tree (the handlers DirectoryTreeView.xaml's
        // items name): over its own folder it may not be dropped, over another it moves; dropped there, each is listed there
        [Fact]
        public void SearchResults_DroppedOnAnotherFolder_AreListedThere()
        {
            string key = Guid.NewGuid().ToString("N");
            var (dataset, site, report, weekly) = StoredInFolders("DRAG", key);
            DSDirectory moved = LORRIRIA.MTDB.GetDatasetFolder("Moved " + key);
            RPTDirectory monthly = LORRIRIA.MTDB.GetReportFolder("Monthly " + key);
            var browser = new DirectoriesViewModel(true, true);
            var tree = new DirectoryTreeView();
            // The drag adorner draws on ViewLayer, so it has to be set before any drag handler
            // runs.
            LORRIRIA.Helper_Classes.DragAdornerManager.ViewLayer = new System.Windows.Controls.Grid(); // as the main window sets it (its content)
            string xaml = "DirectoryClasses/DirectoryTreeView.xaml";
            System.Windows.DragEventArgs Dragged<T>(IEnumerable<T> items, string handler, DirectoryViewModel folder) // over or onto a folder's tree item
            {
                // DragEventArgs has no public constructor; passing true lets Activator use a
                // non-public one.
                var e = (System.Windows.DragEventArgs)Activator.CreateInstance(typeof(System.Windows.DragEventArgs), true);
                // Data is set through reflection as a DataObject whose format is the item type,
                // holding the items as an object array.
                typeof(System.Windows.DragEventArgs).GetProperty("Data").SetValue(e, new System.Windows.DataObject(typeof(T), items.Cast<object>().ToArray())); // as the result grid's drag makes it
                // The handler is called with a tree item whose Header is the target folder's view
                // model as sender.
                TestRun.Call(tree, XamlHandler(xaml, handler), new System.Windows.Controls.TreeViewItem { Header = folder }, e);
                return e;
            }

            LoggedIn(UserPermissions.MoveDeleteDatasets | UserPermissions.MoveDeleteReports, user =>
            {
                // Search text makes the browser's selected directory a search-results view model.
                browser.SearchText = "DRAG-" + key;
                var datasets = ((DSSearchResultsViewModel)browser.SelectedDirectory).Datasets;
                // Over the folder that already holds the dataset no drop is allowed; over another
                // folder the effect is Move.
                Assert.Equal(System.Windows.DragDropEffects.None, Dragged(datasets, "DragOver", new DSDirectoryViewModel(site, null)).Effects);
                Assert.Equal(System.Windows.DragDropEffects.Move, Dragged(datasets, "DragOver", new DSDirectoryViewModel(moved, null)).Effects);
                Dragged(datasets, "Drop", new DSDirectoryViewModel(moved, null));

                // Selecting a report folder makes the next search list reports.
                browser.SelectedDirectory = browser.Directories[1]; // a report folder: the search lists reports
                browser.SearchText = "DRAG " + key;
                var reports = ((RPTSearchResultsViewModel)browser.SelectedDirectory).Reports;
                Assert.Equal(System.Windows.DragDropEffects.None, Dragged(reports, "DragOver", new RPTDirectoryViewModel(weekly, null)).Effects);
                Assert.Equal(System.Windows.DragDropEffects.Move, Dragged(reports, "DragOver", new RPTDirectoryViewModel(monthly, null)).Effects);
                Dragged(reports, "Drop", new RPTDirectoryViewModel(monthly, null));
            });

            // These checks run after logout and read the folders again, so they see the moves that
            // were stored.
            Assert.Equal(new[] { dataset.Device.SerialNumber }, new DSDirectoryViewModel(moved, null).Datasets.Select(d => d.Dataset.Serial));
            Assert.Equal(monthly.DirectoryID, LORRIRIA.MTDB.RPTSearchWhere(r => r.ReportID == report.DatabaseKey).Single().DirectoryID);
        }

        // The ribbon's New collection, then a graph stored in the database dropped from the browser's report folder on the new
        // collection: a browser opened again shows the collection listing the graph (not its header)
        [Fact]
        public void NewCollection_ShownInTheBrowser_HoldsTheReportDroppedOnIt()
        {
            // The GUID in the title lets the graph be picked out of the root folder's reports.
            var graph = new LORRIRIA.Reports.Graph.MTGraph(ReportsTests.Make(DateTime.Today, new double[] { 10 })) { Title = "Coll " + Guid.NewGuid().ToString("N") };
            graph.Save(LORRIRIA.Reports.SaveDestination.Database);
            var window = ReportsTests.ShownMainWindow();
            try
            {
                // The ribbon's New collection handler is called with execute-event arguments built
                // for the window.
                TestRun.Call(window, XamlHandler("MainWindow.xaml", "Click", "New collection"), window, new ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs(null, window));
                var root = (RPTDirectoryViewModel)new DirectoriesViewModel(false, true).Directories[0];
                // The newest collection is taken as the last one. Copying the graph's view model
                // there does what dropping it from the report folder does.
                root.Children.OfType<RPTCollectionDirectoryViewModel>().Last().CopyObjectsHere(root.Reports.Where(r => r.Title == graph.Title));

                // A new browser reads the folder tree again, so this checks what was stored.
                var reopened = new DirectoriesViewModel(false, true).Directories[0].Children.OfType<RPTCollectionDirectoryViewModel>().Last();
                Assert.Equal(new[] { graph.Title }, reopened.Reports.Select(r => r.Title));
            }
            finally
            {
                ReportsTests.CloseWithoutSaving(window);
            }
        }

        // A dataset and a report deleted from the search results (the browser's Delete: to the recycle bin), then the bins' Restore
        // deleted items: each goes back to its own folder
        [Fact]
        public void SearchResults_DeletedToTheRecycleBin_AreRestoredIntoTheirFolders()
        {
            string key = Guid.NewGuid().ToString("N");
            var (dataset, site, report, weekly) = StoredInFolders("RA", key);
            var browser = new DirectoriesViewModel(true, true);
            // The bin's items are loaded before its Restore command runs. The assignment's value
            // is the bin, so its menu is used.
            void RestoreAll(DirectoryViewModel bin, LORRIRIA.Database.Directory items)
            {
                LORRIRIA.MTDB.PopulateFolder(items); // the bin opened in the tree lists its items
                (browser.SelectedDirectory = bin).MenuItems.Single(m => m?.Name == Resources.RestoreDeletedItems).Command.Execute(null);
            }

            LoggedIn(UserPermissions.MoveDeleteDatasets | UserPermissions.MoveDeleteReports, user =>
            {
                browser.SearchText = "RA-" + key;
                var datasets = (DSSearchResultsViewModel)browser.SelectedDirectory;
                // The single search result is selected, because the delete command acts on
                // SelectedSets.
                datasets.SelectedSets.Add(datasets.Datasets.Single());
                datasets.DeleteDatasetsCommand.Command.Execute(null);
                RestoreAll(browser.Directories[0].Children.OfType<DSRecycleDirectoryViewModel>().Single(), LORRIRIA.MTDB.RecycleDSDirectory);

                browser.SelectedDirectory = browser.Directories[1]; // a report folder: the search lists reports
                browser.SearchText = "RA " + key;
                var reports = (RPTSearchResultsViewModel)browser.SelectedDirectory;
                reports.SelectedSets.Add(reports.Reports.Single());
                reports.DeleteReportsCommand.Command.Execute(null);
                RestoreAll(browser.Directories[1].Children.OfType<RPTRecycleDirectoryViewModel>().Single(), LORRIRIA.MTDB.RecycleRPTDirectory);
            });

            // Each item is found by its key and must be back in the folder StoredInFolders put it
            // in.
            Assert.Equal(site.DirectoryID, LORRIRIA.MTDB.DSSearchWhere(d => d.Serial == "RA-" + key).Single().DirectoryID);
            Assert.Equal(weekly.DirectoryID, LORRIRIA.MTDB.RPTSearchWhere(r => r.ReportID == report.DatabaseKey).Single().DirectoryID);
        }

        // a newer database shipped beside the program (a table more, version 2) upgrades the user's at start: its rows are kept
        [Fact]
        public void NewerShippedDatabaseUpgradesTheUsersAndKeepsItsRows()
        {
            string schema = new StreamReader(typeof(LORRIRIA.MTDB).Assembly.GetManifestResourceStream("DBModels.DBModel.sql")).ReadToEnd();
            string shipped = Path.Combine(Path.GetTempPath(), "dl700-shipped-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            System.IO.Directory.CreateDirectory(shipped);
            string name = "upgraded.db";
            // One key opens both files and is given to CheckForUpgrade, which must open both files
            // with it.
            byte[] key = { 1, 2, 3 };
            // The helper opens a file with the key, runs the SQL and returns the first column of
            // the first row.
            object Sql(string file, string sql)
            {
                using (var connection = new SQLiteConnection("Data Source=" + file))
                {
                    connection.SetPassword(key);
                    connection.Open();
                    return new SQLiteCommand(sql, connection).ExecuteScalar();
                }
            }
            // The shipped copy is the schema plus an extra empty table, with the version row set
            // to 2.
            Sql(shipped + name, schema + "CREATE TABLE [Extra] ([X] INTEGER); UPDATE [VelleNix] SET [Version] = 2;");
            // The old user file is removed first so that the script's CREATE TABLE statements run
            // on a new file; File.Delete does not throw if the file is not there.
            File.Delete(LORRIRIA.Preferences.PrefDir + name);
            // The user's file holds the script's version plus one blob row in Collections and one
            // in Dataset_Data.
            Sql(LORRIRIA.Preferences.PrefDir + name, schema + "INSERT INTO [Collections] ([Data]) VALUES (x'0102'); INSERT INTO [Dataset_Data] ([Data]) VALUES (x'0304');");

            // The arguments are the file name, the folder of the shipped copy and the key; the
            // user's file is in PrefDir.
            LORRIRIA.DBHelper.CheckForUpgrade(name, shipped, key);

            string user = LORRIRIA.Preferences.PrefDir + name;
            // SQLite returns INTEGER values as long, so 2L is expected.
            Assert.Equal(2L, Sql(user, "SELECT [Version] FROM [VelleNix]"));
            // COUNT(*) fails if the table is absent, so 0 shows that Extra exists and is empty.
            Assert.Equal(0L, Sql(user, "SELECT COUNT(*) FROM [Extra]"));
            // BitConverter gives "01-02", and removing the dashes gives "0102", so the joined text
            // shows that both blobs kept their bytes.
            Assert.Equal("0102 0304", string.Join(" ", new[] { "Collections", "Dataset_Data" }.Select(table => BitConverter.ToString((byte[])Sql(user, "SELECT [Data] FROM [" + table + "]")).Replace("-", ""))));
        }

        [Fact]
        public void Search_FindsADatasetByItsLoggersNameOrSerialNumber()
        {
            var dataset = ReportsTests.Make(new DateTime(2024, 5, 1), new double[] { 10, 20 });
            string name = "Freezer " + Guid.NewGuid().ToString("N"), serial = Guid.NewGuid().ToString("N");
            dataset.Device.ID = name;
            dataset.Device.SerialNumber = serial;
            // SetName gives the device the name an attached logger would have.
            dataset.Device.SetName("TempLogger"); // as an attached logger's is set
            LORRIRIA.MTDB.ImportDataset(dataset); // as a download stores it
            var browser = new DirectoriesViewModel(true, false);

            // Both search texts drop the first characters, so the search must match inside the
            // name and the serial, not only at their start.
            foreach (string text in new[] { name.Substring(3), serial.Substring(4) })
            {
                browser.SearchText = text; // the search box
                // Only the new dataset matches, and it is listed by its Device_Name, which is the
                // device ID set above.
                Assert.Equal(new[] { name }, ((DSSearchResultsViewModel)browser.SelectedDirectory).SearchSets.Select(d => d.Device_Name));
            }
        }
    }
}
