using System;
using System.Collections.Generic;
using System.Data.Objects.DataClasses;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using LORRIRIA.Database;
using LORRIRIA.DirectoryClasses;
using LORRIRIA.Properties;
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

        // a dataset folder as the database leaves it once its datasets are read (Entity Framework marks them loaded)
        private static DSDirectory LoadedFolder(string name, params string[] loggers)
        {
            var folder = new DSDirectory { Name = name };
            foreach (string logger in loggers)
                folder.Datasets.Add(new Dataset { User_DeviceID = logger, Serial = "S-" + logger, DeviceType = "TempLogger" });
            typeof(RelatedEnd).GetMethod("SetIsLoaded", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(folder.Datasets, new object[] { true });
            return folder;
        }

        [Fact]
        public void OpeningAFolder_SelectsIt_AndListsItsDatasetsWithTheirCommands()
        {
            var browser = new DirectoriesViewModel(false, false);
            var folder = new DSDirectoryViewModel(LoadedFolder("Cold rooms", "Room 1", "Room 2"), null);

            browser.SelectedDirectory = folder;                 // the tree's selected item, bound TwoWay

            Assert.Same(folder, browser.SelectedDirectory);
            Assert.Equal(new[] { "Room 1", "Room 2" }, folder.Datasets.Select(d => d.Device_Name));
            Assert.All(folder.Datasets, d => Assert.Contains(folder.OpenDatasetsCommand, d.CommandsVM.CommandList));
            Assert.Equal(new[] { Resources.NewFolder, Resources.RenameFolder }, folder.MenuItems.Take(2).Select(m => m.Name));
            Assert.Contains(folder.MenuItems, m => m != null && m.Name == Resources.DeleteFolder);
        }

        [Fact]
        public void Search_FindsADatasetByNameOrSerialNumber()
        {
            var datasets = LoadedFolder("Cold rooms", "Room 1", "Freezer 2").Datasets.ToList();

            Assert.Equal(new[] { "Freezer 2" }, datasets.Where(DirectoriesViewModel.DatasetsMatching("Freezer").Compile()).Select(d => d.User_DeviceID));
            Assert.Equal(new[] { "Room 1" }, datasets.Where(DirectoriesViewModel.DatasetsMatching("S-Room").Compile()).Select(d => d.User_DeviceID));
            Assert.Empty(datasets.Where(DirectoriesViewModel.DatasetsMatching("Lab").Compile()));
        }
    }
}
