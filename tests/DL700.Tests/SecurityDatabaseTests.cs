using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using LORRIRIA.Security;
using LORRIRIA.Security.Audit;
using Xunit;

namespace DL700.Tests
{
    // Mono's System.Data.Entity carries none of EF's schema resources, so an ObjectContext cannot load its
    // model here: these tests run Secure's rules on the entities and the shipped schema on the real SQLite.
    public class SecurityDatabaseTests
    {
        private static User NewUser(UserPermissions permissions)
        {
            var user = new User { Username = "alice", FirstName = "A", LastName = "L", Email = "a@x.example", IsActive = true,
                Group = new Group { GroupName = "Operators", Permissions = (long)permissions } };
            Secure.SetPassword(user, "Secret#1");
            return user;
        }

        [Fact]
        public void Login_TakesTheRightPassword_AndCountsAWrongOne()
        {
            User user = NewUser(UserPermissions.DownloadData);
            Assert.Equal(LoginValidationResult.Valid, Secure.CheckLogin(user, "Secret#1"));
            Assert.Equal(LoginValidationResult.InvalidPassword, Secure.CheckLogin(user, "secret#1"));
            Assert.Equal(1, user.LoginAttempts);
            Assert.Equal(LoginValidationResult.InvalidUsername, Secure.CheckLogin(null, "Secret#1"));
        }

        [Fact]
        public void Lockout_AfterTheAllowedAttempts_RefusesEvenTheRightPasswordUntilItEnds()
        {
            User user = NewUser(UserPermissions.DownloadData);
            for (int i = 0; i < Secure.Settings.LoginAttempts; i++)
                Secure.CheckLogin(user, "wrong");
            Assert.Equal(LoginValidationResult.InvalidPassword, Secure.CheckLogin(user, "Secret#1"));

            user.LastLockoutDate = (DateTime.UtcNow - Secure.Settings.LockoutTime - TimeSpan.FromMinutes(1)).Ticks;
            Assert.Equal(LoginValidationResult.Valid, Secure.CheckLogin(user, "Secret#1"));
        }

        [Fact]
        public void Permission_IsRefusedToAGroupWithoutIt()
        {
            User user = NewUser(UserPermissions.StartStopDevice | UserPermissions.DownloadData);
            Assert.True(Secure.HasPermission(user, UserPermissions.DownloadData));
            Assert.False(Secure.HasPermission(user, UserPermissions.MoveDeleteDatasets));
            // nobody logged in: only the unsecured edition allows it
            Assert.Equal(!Secure.IsEnabled, Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteDatasets));
        }

        [Fact]
        public void PasswordPolicy_NeedsLengthCapitalNumberAndSpecialCharacter()
        {
            Assert.True(Secure.MeetsPasswordRequirements("Abcdef1#"));
            Assert.False(Secure.MeetsPasswordRequirements("Ab1#"));
            Assert.False(Secure.MeetsPasswordRequirements("abcdef1#"));
            Assert.False(Secure.MeetsPasswordRequirements("Abcdefg#"));
            Assert.False(Secure.MeetsPasswordRequirements("Abcdefg1"));
        }

        [Fact]
        public void AuditTrail_RecordsAnActionWithItsUser()
        {
            string action = "Started device " + Guid.NewGuid();
            Secure.WriteToAuditTrail(action);
            AuditTrailEntry entry = Secure.GetAuditTrail().Last();
            Assert.Equal(action, entry.Description);
            Assert.Equal(Secure.CurrentUserName, entry.Username);
        }

        [Fact]
        public void Trial_CountsDaysFromItsStart_AndExpiresAfterItsPeriod()
        {
            Assert.False(Secure.IsTrialExpired); // a new install is inside its trial

            var start = new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            Assert.Equal((int)Secure.TrialPeriod.TotalDays, Secure.TrialDaysLeftAt(start, start));
            Assert.Equal(1, Secure.TrialDaysLeftAt(start, start + Secure.TrialPeriod - TimeSpan.FromHours(12)));
            Assert.True(Secure.TrialDaysLeftAt(start, start + Secure.TrialPeriod) <= 0);
        }

        [Fact]
        public void ShippedSchema_HoldsEveryTableAndColumnOfTheStoreModel()
        {
            var program = typeof(Secure).Assembly;
            string schema = new StreamReader(program.GetManifestResourceStream("DBModels.DBModel.sql")).ReadToEnd();
            XDocument store = XDocument.Load(program.GetManifestResourceStream("DBModels.DBModel.ssdl"));
            string file = Path.Combine(Path.GetTempPath(), "a1-" + Guid.NewGuid().ToString("N") + ".db");
            try
            {
                using (var connection = new SQLiteConnection("Data Source=" + file))
                {
                    connection.Open();
                    new SQLiteCommand(schema, connection).ExecuteNonQuery();
                    foreach (XElement table in store.Root.Elements().Where(e => e.Name.LocalName == "EntityType"))
                    {
                        var columns = new List<string>();
                        using (var reader = new SQLiteCommand("PRAGMA table_info([" + (string)table.Attribute("Name") + "])", connection).ExecuteReader())
                            while (reader.Read())
                                columns.Add((string)reader["name"]);
                        foreach (XElement property in table.Elements().Where(e => e.Name.LocalName == "Property"))
                            Assert.Contains((string)property.Attribute("Name"), columns);
                    }
                }
            }
            finally
            {
                SQLiteConnection.ClearAllPools();
                File.Delete(file);
            }
        }
    }
}
