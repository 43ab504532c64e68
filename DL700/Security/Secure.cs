using System;
using System.Collections.Generic;
using System.Data.EntityClient;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using LORRIRIA.Properties;

namespace LORRIRIA.Security
{
    /// <summary>What a user's group allows (Group.Permissions holds these flags).</summary>
    [Flags]
    public enum UserPermissions : long
    {
        StartStopDevice = 1, DownloadData = 2, Resetdevice = 4, Realtime = 8, SavePrintDatasets = 16,
        MoveDeleteDatasets = 32, MoveDeleteReports = 64, LockUnlockReports = 128, SignReports = 256,
        CopyDataToExcel = 512, AcknowledgeAlarms = 1024, DismissAlarms = 2048, ManageWorkflows = 4096,
        RunWorkflows = 8192, ToggleWorkflows = 16384, ManageCloudOptions = 32768
    }

    /// <summary>
    /// Users, groups and permissions (SecureEntities, file "mtsecure"), the audit trail (the AuditTrailModel's
    /// table, file "mtaudit") and the trial (a property of "mtsecure"), all kept in the preferences folder; the trial's start
    /// also in the default preferences folder, which no setting moves.
    /// </summary>
    public static class Secure
    {
        internal static readonly TimeSpan TrialPeriod = TimeSpan.FromDays(30);
        private const string TrialStartProperty = "TrialStart";
        private const string TrialLastSeenProperty = "TrialLastSeen";
        private const string SettingsProperty = "SecuritySettings";

        private const string SecureSchema =
            "CREATE TABLE IF NOT EXISTS Groups (GroupID INTEGER PRIMARY KEY AUTOINCREMENT, GroupName TEXT NOT NULL, Permissions INTEGER NOT NULL);" +
            "CREATE TABLE IF NOT EXISTS Users (UserID INTEGER PRIMARY KEY AUTOINCREMENT, GroupID INTEGER NOT NULL REFERENCES Groups(GroupID), Username TEXT NOT NULL, " +
            "PasswordHash TEXT NOT NULL, PasswordSalt TEXT NOT NULL, FirstName TEXT NOT NULL, LastName TEXT NOT NULL, Email TEXT NOT NULL, " +
            "PasswordLastChanged INTEGER NOT NULL, LastLockoutDate INTEGER NOT NULL, IsActive BIT NOT NULL, LoginAttempts INTEGER NOT NULL);" +
            "CREATE TABLE IF NOT EXISTS Properties (PropertyID INTEGER PRIMARY KEY AUTOINCREMENT, PropertyName TEXT NOT NULL, PropertyValue TEXT NOT NULL);";
        private const string AuditSchema =
            "CREATE TABLE IF NOT EXISTS AuditTrailEntries (EntryID INTEGER PRIMARY KEY AUTOINCREMENT, Timestamp INTEGER NOT NULL, Description TEXT NOT NULL, Username TEXT NOT NULL);" +
            "CREATE TABLE IF NOT EXISTS Properties (PropertyID INTEGER PRIMARY KEY AUTOINCREMENT, PropertyName TEXT NOT NULL, PropertyValue TEXT NOT NULL);";

        private static SecureEntities _db;
        private static readonly object _auditLock = new object();
        private static DateTime? _trialStart;
        private static DateTime? _trialLastSeen;

        static Secure()
        {
            Settings = new SecuritySettings();
            TestUSB = "";
            TestUSBPath = "";
        }

        /// <summary>True in the secured edition (built with SECURE): users log in and need permissions.</summary>
        public static bool IsEnabled
        {
            get
            {
#if SECURE
                return true;
#else
                return false;
#endif
            }
        }

        public static SecuritySettings Settings { get; internal set; }

        public static User CurrentUser { get; private set; }

        public static string CurrentUserName
        {
            get { return CurrentUser != null ? CurrentUser.Username : Environment.UserName; }
        }

        public static IEnumerable<User> Users
        {
            get { return Db.Users.ToList(); }
        }

        /// <summary>Device test hooks: a test option and folder handed to the next attached device.</summary>
        public static string TestUSB { get; set; }
        public static string TestUSBPath { get; set; }

        #region Database

        /// <summary>The preferences folder (the setting Preferences fills on first use).</summary>
        private static string DataFolder
        {
            get
            {
                string folder = LORRIRIA.Properties.Settings.Default.PrefDir;
                return string.IsNullOrWhiteSpace(folder) ? Preferences.PrefDir : folder;
            }
        }

        /// <summary>Opens a database file of the preferences folder, creating its tables on first use.</summary>
        private static SQLiteConnection Open(string fileName, string schema, string folder = null)
        {
            folder = folder ?? DataFolder;
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);
            var connection = new SQLiteConnection("Data Source=" + Path.Combine(folder, fileName) + ";Version=3");
            connection.Open();
            using (var command = new SQLiteCommand(schema, connection))
                command.ExecuteNonQuery();
            return connection;
        }

        private static SecureEntities Db
        {
            get
            {
                if (_db == null)
                {
                    Open("mtsecure", SecureSchema).Dispose();
                    var builder = new EntityConnectionStringBuilder
                    {
                        Provider = "System.Data.SQLite",
                        ProviderConnectionString = "Data Source=" + Path.Combine(DataFolder, "mtsecure") + ";Version=3",
                        Metadata = "res://*/SecureModel.csdl|res://*/SecureModel.ssdl|res://*/SecureModel.msl"
                    };
                    _db = new SecureEntities(new EntityConnection(builder.ToString()));
                    Property saved = _db.Properties.FirstOrDefault(p => p.PropertyName == SettingsProperty);
                    if (saved != null)
                        using (var stream = new MemoryStream(Convert.FromBase64String(saved.PropertyValue)))
                            Settings = (SecuritySettings)new BinaryFormatter { Binder = new SettingsBinder() }.Deserialize(stream);
                }
                return _db;
            }
        }

        /// <summary>Reads back only the settings' own types: the database file is the user's to write.</summary>
        private sealed class SettingsBinder : System.Runtime.Serialization.SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(SecuritySettings).FullName)
                    return typeof(SecuritySettings);
                throw new System.Runtime.Serialization.SerializationException(typeName);
            }
        }

        #endregion

        #region Hashes

        public static byte[] GetBasicHash(string text)
        {
            using (var sha = SHA256.Create())
                return sha.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty));
        }

        public static string GetBasicHashAsString(string text)
        {
            return Convert.ToBase64String(GetBasicHash(text));
        }

        internal static bool IsPassword(User user, string password)
        {
            return user.PasswordHash == GetBasicHashAsString(user.PasswordSalt + password);
        }

        internal static void SetPassword(User user, string password)
        {
            byte[] salt = new byte[16];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(salt);
            user.PasswordSalt = Convert.ToBase64String(salt);
            user.PasswordHash = GetBasicHashAsString(user.PasswordSalt + password);
            user.PasswordLastChanged = DateTime.UtcNow.Ticks;
        }

        /// <summary>The password policy of Settings (length, capital letter, number, special character).</summary>
        internal static bool MeetsPasswordRequirements(string password)
        {
            return password.Length >= Settings.MinimumPasswordLength
                && (!Settings.PasswordMustIncludeCapitalLetter || password.Any(char.IsUpper))
                && (!Settings.PasswordMustIncludeNumber || password.Any(char.IsDigit))
                && (!Settings.PasswordMustIncludeSpecialChar || password.Any(c => !char.IsLetterOrDigit(c)));
        }

        #endregion

        #region Users and groups

        internal static Group CreateGroup(string name, UserPermissions permissions)
        {
            var group = new Group { GroupName = name, Permissions = (long)permissions };
            Db.Groups.AddObject(group);
            Db.SaveChanges();
            WriteToAuditTrail(AuditTrailRes.CreatedGroupFormat + ": " + name);
            return group;
        }

        /// <summary>Creates an active user (the first-run admin setup and the user management use it).</summary>
        internal static User CreateUser(string username, string password, string firstName, string lastName, string email, Group group)
        {
            if (Db.Users.Any(u => u.Username.ToLower() == username.ToLower()))
                throw new ArgumentException(SecurityRes.UsernameAlreadyExists);
            if (!MeetsPasswordRequirements(password))
                throw new ArgumentException(SecurityRes.PasswordRequirementsNotMet);
            var user = new User { Username = username, FirstName = firstName, LastName = lastName, Email = email, IsActive = true, Group = group };
            SetPassword(user, password);
            Db.Users.AddObject(user);
            Db.SaveChanges();
            WriteToAuditTrail(AuditTrailRes.CreatedUserFormat + ": " + username);
            return user;
        }

        /// <summary>The secured edition's first start: the account made in the new-account dialog (this computer's user name), allowed everything.</summary>
        internal static User CreateFirstUser(string password, string firstName, string lastName, string email)
        {
            return CreateUser(CurrentUserName, password, firstName, lastName, email, CreateGroup("Administrators", (UserPermissions)~0L));
        }

        public static void UpdateUser(User user)
        {
            Db.SaveChanges();
        }

        /// <summary>Logs a user in; too many wrong passwords lock the account for Settings.LockoutTime.</summary>
        internal static LoginValidationResult Login(string username, string password)
        {
            User user = Db.Users.Include("Group").ToList().FirstOrDefault(u => u.Username.Equals(username, StringComparison.InvariantCultureIgnoreCase));
            long lockedBefore = user != null ? user.LastLockoutDate : 0;
            LoginValidationResult result = CheckLogin(user, password);
            if (user != null && user.IsActive)
                Db.SaveChanges();
            if (user != null && user.LastLockoutDate != lockedBefore)
                WriteToAuditTrail(AuditTrailRes.LockedOut + ": " + user.Username);
            if (result == LoginValidationResult.Valid)
            {
                CurrentUser = user;
                WriteToAuditTrail(AuditTrailRes.LoggedIn);
            }
            return result;
        }

        /// <summary>The login rule on the user's record: counts wrong passwords and starts the lockout.</summary>
        internal static LoginValidationResult CheckLogin(User user, string password)
        {
            if (user == null)
                return LoginValidationResult.InvalidUsername;
            if (!user.IsActive)
                return LoginValidationResult.Deactivated;
            if (new DateTime(user.LastLockoutDate, DateTimeKind.Utc) + Settings.LockoutTime > DateTime.UtcNow)
                return LoginValidationResult.InvalidPassword;
            if (!IsPassword(user, password))
            {
                if (++user.LoginAttempts >= Settings.LoginAttempts)
                {
                    user.LoginAttempts = 0;
                    user.LastLockoutDate = DateTime.UtcNow.Ticks;
                }
                return LoginValidationResult.InvalidPassword;
            }
            user.LoginAttempts = 0;
            return LoginValidationResult.Valid;
        }

        /// <summary>How long the user's password stays valid (Settings' expiration; null when passwords do not expire).</summary>
        internal static TimeSpan? PasswordTimeLeft(User user)
        {
            return Settings.IsPasswordExpirationEnabled ? new DateTime(user.PasswordLastChanged, DateTimeKind.Utc) + Settings.PasswordExpiration - DateTime.UtcNow : (TimeSpan?)null;
        }

        public static void LogoutCurrentUser()
        {
            if (CurrentUser == null)
                return;
            WriteToAuditTrail(AuditTrailRes.LoggedOut);
            CurrentUser = null;
        }

        public static bool AuthenticateCurrentUser(string password)
        {
            return CurrentUser != null && IsPassword(CurrentUser, password);
        }

        public static void ChangePassword(string oldPassword, string newPassword)
        {
            if (!AuthenticateCurrentUser(oldPassword))
                throw new ArgumentException(SecurityRes.IncorrectPasswordNoPunctuation);
            if (!MeetsPasswordRequirements(newPassword))
                throw new ArgumentException(SecurityRes.PasswordRequirementsNotMet);
            SetPassword(CurrentUser, newPassword);
            Db.SaveChanges();
            WriteToAuditTrail(AuditTrailRes.ChangedPasswordFormat);
        }

        /// <summary>With nobody logged in only the unsecured edition allows everything; otherwise the user's group decides.</summary>
        public static bool CurrentUserHasPermission(UserPermissions permission)
        {
            return CurrentUser == null ? !IsEnabled : HasPermission(CurrentUser, permission);
        }

        internal static bool HasPermission(User user, UserPermissions permission)
        {
            return user.Group != null && (user.Group.Permissions & (long)permission) == (long)permission;
        }

        /// <summary>Keeps the settings (and any change to the users) in the security database.</summary>
        public static void SaveSettings()
        {
            Property saved = Db.Properties.FirstOrDefault(p => p.PropertyName == SettingsProperty);
            if (saved == null)
                Db.Properties.AddObject(saved = new Property { PropertyName = SettingsProperty });
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, Settings);
                saved.PropertyValue = Convert.ToBase64String(stream.ToArray());
            }
            Db.SaveChanges();
        }

        #endregion

        #region Audit trail

        // The audit trail is written from every job (downloads, workflows, alarms): a plain command on the
        // AuditTrailEntries table of the AuditTrailModel, one connection per entry.
        public static void WriteToAuditTrail(string description)
        {
            lock (_auditLock)
            {
                using (SQLiteConnection connection = Open("mtaudit", AuditSchema))
                using (var command = new SQLiteCommand("INSERT INTO AuditTrailEntries (Timestamp, Description, Username) VALUES (@time, @description, @user)", connection))
                {
                    command.Parameters.AddWithValue("@time", DateTime.UtcNow.Ticks);
                    command.Parameters.AddWithValue("@description", description);
                    command.Parameters.AddWithValue("@user", CurrentUserName);
                    command.ExecuteNonQuery();
                }
            }
        }

        #endregion

        #region Trial

        /// <summary>
        /// The folder no setting moves (the default preferences folder): the trial's start is kept there as well as in the
        /// preferences folder, and the earliest start recorded counts, so neither a new preferences folder nor one deleted file
        /// gives a fresh trial.
        /// </summary>
        private static string TrialFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), PrivateLabel.PrivateLabel.LabelingInformation.DirectoryRelativePath ?? string.Empty); }
        }

        /// <summary>Days left of the trial, counted from its start (recorded on first use); a clock set before the latest time
        /// the program saw (recorded beside the start) counts as expired.</summary>
        public static int TrialDaysLeft
        {
            get
            {
                if (_trialStart == null)
                {
                    // read with a plain command: every command's CanExecute asks for it
                    long? start = null, seen = null;
                    foreach (string folder in new[] { TrialFolder, DataFolder })
                        using (SQLiteConnection connection = Open("mtsecure", SecureSchema, folder))
                        {
                            var select = new SQLiteCommand("SELECT PropertyValue FROM Properties WHERE PropertyName = @name", connection);
                            select.Parameters.AddWithValue("@name", TrialStartProperty);
                            string recorded = select.ExecuteScalar() as string;
                            if (recorded != null && (start == null || long.Parse(recorded) < start))
                                start = long.Parse(recorded);
                            select.Parameters["@name"].Value = TrialLastSeenProperty;
                            recorded = select.ExecuteScalar() as string;
                            if (recorded != null && (seen == null || long.Parse(recorded) > seen))
                                seen = long.Parse(recorded);
                        }
                    start = start ?? DateTime.UtcNow.Ticks;
                    seen = Math.Max(seen ?? 0, DateTime.UtcNow.Ticks);
                    foreach (string folder in new[] { TrialFolder, DataFolder })
                        using (SQLiteConnection connection = Open("mtsecure", SecureSchema, folder))
                        {
                            var write = new SQLiteCommand("DELETE FROM Properties WHERE PropertyName = @name; INSERT INTO Properties (PropertyName, PropertyValue) VALUES (@name, @value)", connection);
                            write.Parameters.AddWithValue("@name", TrialStartProperty);
                            write.Parameters.AddWithValue("@value", start.Value.ToString());
                            write.ExecuteNonQuery();
                            write.Parameters["@name"].Value = TrialLastSeenProperty;
                            write.Parameters["@value"].Value = seen.Value.ToString();
                            write.ExecuteNonQuery();
                        }
                    _trialStart = new DateTime(start.Value, DateTimeKind.Utc);
                    _trialLastSeen = new DateTime(seen.Value, DateTimeKind.Utc);
                }
                return DateTime.UtcNow < _trialLastSeen ? 0 : TrialDaysLeftAt(_trialStart.Value, DateTime.UtcNow);
            }
        }

        /// <summary>Whole days of the trial left at <paramref name="now"/> (0 or less: expired; a clock set back before the start too).</summary>
        internal static int TrialDaysLeftAt(DateTime start, DateTime now)
        {
            return now < start ? 0 : (int)Math.Ceiling((TrialPeriod - (now - start)).TotalDays);
        }

        /// <summary>The trial stays in force: no key lifts it.</summary>
        public static bool IsTrialExpired
        {
            get { return TrialDaysLeft <= 0; }
        }

        /// <summary>The trial's start is kept in the database, so the check is ready for each subscriber at once.</summary>
        public static event EventHandler TrialCheckInitialized
        {
            add { value(null, EventArgs.Empty); }
            remove { }
        }

        #endregion
    }
}
