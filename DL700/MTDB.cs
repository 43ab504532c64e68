/*
 * Data access for a password-protected SQLite database that holds two folder trees, one for
 * datasets and one for reports, through Entity Framework object contexts. The static constructor
 * builds the connection string, runs the upgrade check, creates the file from an embedded schema
 * if it is absent, and loads both trees with their hidden roots and recycle bins into static
 * properties. Each operation then opens a fresh context from GetNewDBEntity, re-attaches the
 * detached entities the caller holds, changes them and calls SaveChanges. Most writes serialize on
 * privatedbLock, and IsNavigating tells RefreshDir to stand aside during bulk work. Sending items
 * to a recycle bin records their old path in OldDirectory so that the restore methods can rebuild
 * it. Realtime readings are buffered as RealTimePoint rows and later folded into the dataset's
 * serialized blob.
 */
using VelleNix;
using MTCommon.Extensions;
using LORRIRIA.DirectoryClasses;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Alarms;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Security;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.EntityClient;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Input;

namespace LORRIRIA
{
    /// <summary>
    /// Every member is static. The static constructor runs on first access, so the first call to
    /// any member opens the database and loads both folder trees before that call proceeds.
    /// </summary>
    internal static class MTDB
    {
        #region Enums

        public enum SpecialFolderType
        {
            None,
            HiddenRoot,
            RecycleBin,
            Root,
            LastSearch
        };

        #endregion

        #region Variables

        /// <summary>
        /// A single shared ADO.NET connection built in the static constructor. Only Clean opens it
        /// and Dispose closes it; every entity context opens its own connection.
        /// </summary>
        private static SQLiteConnection privateconnection;
        private static object privateconnectionLock;
        /// <summary>
        /// Password bytes. They are turned into a string with GetString whenever a connection or
        /// connection string needs the password, and are passed as raw bytes to the upgrade check.
        /// </summary>
        private static readonly byte[] privatePassword;
        /// <summary>
        /// Full path of the database file in the preferences folder; the file name has no
        /// extension.
        /// </summary>
        private static string privatedatabaseName;
        /// <summary>
        /// FailIfMissing=True makes opening fail when the file does not exist, so CreateDatabase
        /// must run before any context is opened. The password is not in this string;
        /// GetNewDBEntity adds it.
        /// </summary>
        private static string privateconnectionString;
        /// <summary>
        /// While true, RefreshDir returns the folder it was given without touching the database.
        /// </summary>
        private static bool privateisNavigating;
        /// <summary>
        /// Lock taken by most folder, report and dataset operations so their contexts and
        /// SaveChanges calls do not interleave. C# lock is reentrant, so a recursive call on the
        /// same thread does not block itself.
        /// </summary>
        private static readonly object privatedbLock;
        /// <summary>
        /// Import counters. Their setters are private, and within this class only Reset writes
        /// them, setting both to zero.
        /// </summary>
        private static int privatetoImport;
        private static int privateimported;

        #endregion

        #region Constructor

        /// <summary>
        /// Order matters here. The path and connection string must be set before the connection is
        /// built, and the upgrade check and CreateDatabase must both run before InitDBStuff, which
        /// opens an entity context that would fail on a missing file.
        /// </summary>
        static MTDB()
        {
            MTDB.privateconnectionLock = new object();
            MTDB.privatePassword = new byte[]
            {
                (byte) 112,
                (byte) 108,
                (byte) 97,
                (byte) 99,
                (byte) 101,
                (byte) 104,
                (byte) 111,
                (byte) 108,
                (byte) 100,
                (byte) 101,
                (byte) 114
            };
            // For example, a PrefDir of C:\Prefs gives C:\Prefs\mtsql.
            MTDB.privatedatabaseName = Preferences.PrefDir + (object) "\\mtsql";
            MTDB.privateconnectionString = "Data Source=" + MTDB.privatedatabaseName + ";Version=3;FailIfMissing=True;DateTimeFormat=Ticks;Compress=True";
            MTDB.privateisNavigating = false;
            MTDB.privatedbLock = new object();
            // The connection is only constructed here and is not opened.
            MTDB.privateconnection = new SQLiteConnection(MTDB.privateconnectionString);
            // The password is applied to the still-closed connection, so it takes effect whenever
            // Clean opens it.
            MTDB.privateconnection.SetPassword(MTDB.privatePassword.GetString());
            // Receives the file name with a leading backslash, the folder of the entry assembly
            // with a trailing backslash, and the password bytes.
            DBHelper.CheckForUpgrade("\\mtsql", Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\", MTDB.privatePassword);
            MTDB.CreateDatabase();
            MTDB.InitDBStuff();
        }

        /// <summary>First start without a shipped database: create it with the schema DBModels.DBModel.sql.</summary>
        private static void CreateDatabase()
        {
            // An existing file is left untouched, so this step only does work on a first start.
            if (File.Exists(MTDB.privatedatabaseName))
                return;
            string schema;
            // The schema text is read from the embedded resource DBModels.DBModel.sql before the
            // file is created.
            using (StreamReader reader = new StreamReader(typeof(MTDB).Assembly.GetManifestResourceStream("DBModels.DBModel.sql")))
                schema = reader.ReadToEnd();
            // CreateFile writes an empty database file, so this connection string does not need
            // FailIfMissing.
            SQLiteConnection.CreateFile(MTDB.privatedatabaseName);
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + MTDB.privatedatabaseName + ";Version=3"))
            {
                // The password is set before Open, so the new database is created with that
                // password from its first write.
                connection.SetPassword(MTDB.privatePassword.GetString());
                connection.Open();
                // The whole script runs as one command; SQLite executes each statement in the text
                // in turn.
                using (SQLiteCommand command = new SQLiteCommand(schema, connection))
                    command.ExecuteNonQuery();
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Count of items to import in a bulk activity; readable from outside, and reset to zero by
        /// Reset.
        /// </summary>
        internal static int ToImport
        {
            get
            {
                return MTDB.privatetoImport;
            }
            private set
            {
                MTDB.privatetoImport = value;
            }
        }

        /// <summary>
        /// Count of items already imported in a bulk activity; reset to zero together with
        /// ToImport.
        /// </summary>
        internal static int Imported
        {
            get
            {
                return MTDB.privateimported;
            }
            private set
            {
                MTDB.privateimported = value;
            }
        }

        /// <summary>
        /// Set by PopulateFolder, the restore methods, EmptyDeletedDatasets, RefreshObjects and
        /// StartActivity, and it has a public setter. RefreshDir checks it and skips its reload
        /// while it is true.
        /// </summary>
        internal static bool IsNavigating
        {
            get
            {
                return MTDB.privateisNavigating;
            }
            set
            {
                MTDB.privateisNavigating = value;
            }
        }

        /// <summary>
        /// Copies the delegate to a local so that a handler removed between the null check and the
        /// call cannot cause a null invocation. The sender is null because the class is static.
        /// </summary>
        private static void OnProgressChanged(ProgressChangedEventArgs args)
        {
            ProgressChangedEventHandler changedEventHandler = MTDB.ProgressChanged;
            if (changedEventHandler == null)
                return;
            changedEventHandler((object) null, args);
        }

        internal static event ProgressChangedEventHandler ProgressChanged;

        #endregion

        #region Functions

        /// <summary>
        /// Builds an entity connection string in three steps. It parses the base SQLite string,
        /// adds the password, then wraps the result with the System.Data.SQLite provider and the
        /// CSDL/SSDL/MSL metadata resources. Every call returns a new context that the caller must
        /// dispose. Entities outlive their context as detached objects, which is why the other
        /// methods Attach them again.
        /// </summary>
        private static LORRIRIA.Database.MTDBEntities GetNewDBEntity()
        {
            SQLiteConnectionStringBuilder connectionStringBuilder = new SQLiteConnectionStringBuilder(MTDB.privateconnectionString);
            EntityConnectionStringBuilder connectionStringBuilder1 = new EntityConnectionStringBuilder();
            connectionStringBuilder.Password = MTDB.privatePassword.GetString();
            connectionStringBuilder1.ProviderConnectionString = connectionStringBuilder.ToString();
            connectionStringBuilder1.Provider = "System.Data.SQLite";
            connectionStringBuilder1.Metadata = "res://*/DBModels.DBModel.csdl|res://*/DBModels.DBModel.ssdl|res://*/DBModels.DBModel.msl";
            return new LORRIRIA.Database.MTDBEntities(connectionStringBuilder1.ToString());
        }

        private static void InitDBStuff()
        {
            MTDB.InitDirectoryStructure();
        }

        /// <summary>
        /// Closes only the shared connection, and only when it is not already closed. Entity
        /// contexts are disposed by their own using blocks.
        /// </summary>
        internal static void Dispose()
        {
            if (MTDB.privateconnection.State == ConnectionState.Closed)
                return;
            MTDB.privateconnection.Close();
        }

        /// <summary>
        /// Set once by InitDirectoryStructure. These detached roots are the starting point of every
        /// folder path that CreateDirectory resolves.
        /// </summary>
        public static LORRIRIA.Database.DSHiddenRoot DSRoot { get; private set; }

        /// <summary>
        /// Set once at start-up. MoveDatasetsInternal compares destinations against this exact
        /// object, and its DirectoryID is used to exclude recycled datasets from queries.
        /// </summary>
        public static LORRIRIA.Database.DSRecycleDirectory RecycleDSDirectory { get; private set; }

        /// <summary>
        /// Root of the report tree, set once at start-up; ImportReport falls back to it when no
        /// folder is given.
        /// </summary>
        public static LORRIRIA.Database.RPTHiddenRoot RPTRoot { get; private set; }

        /// <summary>
        /// Unlike the other three tree properties, this one has a public setter.
        /// </summary>
        public static LORRIRIA.Database.RPTRecycleDirectory RecycleRPTDirectory { get; set; }

        /// <summary>
        /// Runs the same steps for each tree. It loads the hidden root if one exists, or creates it
        /// with a recycle bin child. It then loads the entire subtree and fetches the recycle bin.
        /// First throws InvalidOperationException if the database holds no recycle folder of the
        /// required type.
        /// </summary>
        private static void InitDirectoryStructure()
        {
            using (LORRIRIA.Database.MTDBEntities entities = MTDB.GetNewDBEntity())
            {
                // Include("Children") eager-loads the first level. OfType selects the entity
                // subtype, so the dataset root and the report root are told apart in the shared
                // Directories set.
                MTDB.DSRoot = entities.Directories.Include("Children").OfType<LORRIRIA.Database.DSHiddenRoot>().FirstOrDefault<LORRIRIA.Database.DSHiddenRoot>();
                if (MTDB.DSRoot == null)
                {
                    // A ParentID of -1 marks a top-level folder, and IsReadOnly protects the root
                    // from IsWriteProtected-based edits.
                    MTDB.DSRoot = new LORRIRIA.Database.DSHiddenRoot()
                    {
                        Name = Resources.MasterDataSetFolder,
                        ParentID = -1L,
                        IsReadOnly = true
                    };
                    // Added as a child so that one SaveChanges inserts both rows and sets the
                    // recycle bin's parent key.
                    MTDB.DSRoot.Children.Add((LORRIRIA.Database.Directory)new LORRIRIA.Database.DSRecycleDirectory()
                    {
                        Name = Resources.RecycleDataBinName,
                        IsReadOnly = true
                    });
                    entities.Directories.AddObject((LORRIRIA.Database.Directory)MTDB.DSRoot);
                    entities.SaveChanges();
                }
                // Runs while the context is still open, because loading needs the root attached.
                // After the using block ends, the whole tree stays in memory as detached entities.
                MTDB.LoadChildren((LORRIRIA.Database.Directory)MTDB.DSRoot);
                // A separate query, so the returned object is a different instance from the one
                // inside the loaded tree.
                MTDB.RecycleDSDirectory = entities.Directories.OfType<LORRIRIA.Database.DSRecycleDirectory>().First<LORRIRIA.Database.DSRecycleDirectory>();
                MTDB.RPTRoot = entities.Directories.Include("Children").OfType<LORRIRIA.Database.RPTHiddenRoot>().FirstOrDefault<LORRIRIA.Database.RPTHiddenRoot>();
                if (MTDB.RPTRoot == null)
                {
                    MTDB.RPTRoot = new LORRIRIA.Database.RPTHiddenRoot()
                    {
                        Name = Resources.MasterReportFolder,
                        ParentID = -1L,
                        IsReadOnly = true
                    };
                    MTDB.RPTRoot.Children.Add((LORRIRIA.Database.Directory)new LORRIRIA.Database.RPTRecycleDirectory()
                    {
                        Name = Resources.RecycleReportBinName,
                        IsReadOnly = true
                    });
                    entities.Directories.AddObject((LORRIRIA.Database.Directory)MTDB.RPTRoot);
                    entities.SaveChanges();
                }
                MTDB.LoadChildren((LORRIRIA.Database.Directory)MTDB.RPTRoot);
                MTDB.RecycleRPTDirectory = entities.Directories.OfType<LORRIRIA.Database.RPTRecycleDirectory>().First<LORRIRIA.Database.RPTRecycleDirectory>();
            }
        }

        /// <summary>
        /// Loads one folder's direct subfolders and its items, datasets or reports depending on the
        /// subtype. IsNavigating is raised for the duration so that RefreshDir calls made while the
        /// UI reacts to the load return early.
        /// </summary>
        internal static void PopulateFolder(LORRIRIA.Database.Directory dir)
        {
            MTDB.IsNavigating = true;
            lock (MTDB.privatedbLock)
            {
                using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
                {
                    // Attach requires that the folder is not tracked by another live context;
                    // because earlier contexts are disposed, it is detached at this point.
                    mtdbEntities.Directories.Attach(dir);
                    dir.Children.Load();
                    if (dir is LORRIRIA.Database.DSDirectory)
                        (dir as LORRIRIA.Database.DSDirectory).Datasets.Load();
                    else if (dir is LORRIRIA.Database.RPTDirectory)
                        (dir as LORRIRIA.Database.RPTDirectory).Reports.Load();
                }
            }
            MTDB.IsNavigating = false;
        }

        /// <summary>
        /// Resolves a backslash-separated path below DSRoot, creating any folder that does not
        /// exist. For example, "Plant\Line1" returns DSRoot → Plant → Line1, and a null or empty
        /// path returns DSRoot itself.
        /// </summary>
        internal static LORRIRIA.Database.DSDirectory GetDatasetFolder(string folderString)
        {
            LORRIRIA.Database.DSDirectory databaseFolder = (LORRIRIA.Database.DSDirectory)null;
            lock (MTDB.privatedbLock)
                databaseFolder = MTDB.GetDatabaseFolder<LORRIRIA.Database.DSDirectory>(folderString, MTDB.DSRoot);
            return databaseFolder;
        }

        /// <summary>
        /// The report-tree counterpart of GetDatasetFolder, resolving the path below RPTRoot.
        /// </summary>
        internal static LORRIRIA.Database.RPTDirectory GetReportFolder(string folderString)
        {
            LORRIRIA.Database.RPTDirectory databaseFolder = (LORRIRIA.Database.RPTDirectory)null;
            lock (MTDB.privatedbLock)
                databaseFolder = MTDB.GetDatabaseFolder<LORRIRIA.Database.RPTDirectory>(folderString, MTDB.RPTRoot);
            return databaseFolder;
        }

        /// <summary>
        /// Depth-first recursive load that costs one query per folder. The directory must be
        /// attached to an open context, which is why it runs only inside InitDirectoryStructure's
        /// using block.
        /// </summary>
        private static void LoadChildren(LORRIRIA.Database.Directory directory)
        {
            directory.Children.Load();
            foreach (LORRIRIA.Database.Directory directory1 in directory.Children)
                MTDB.LoadChildren(directory1);
        }

        /// <summary>
        /// Attaches the starting folder, normally a tree root, to a fresh context so that
        /// CreateDirectory can add new children under it and save them.
        /// </summary>
        private static T GetDatabaseFolder<T>(string directoryString, T start) where T : LORRIRIA.Database.Directory, new()
        {
            T obj = start;
            using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
            {
                mtdbEntities.Attach((IEntityWithKey)start);
                T directory = MTDB.CreateDirectory<T>(directoryString, start, mtdbEntities);
                obj = directory;
            }
            return obj;
        }

        /// <summary>
        /// The type of the new folder follows the parent: a dataset parent always gets a
        /// DSDirectory and ignores isCollection. Otherwise isCollection chooses between
        /// RPTCollectionDirectory and RPTDirectory. Names are not checked for duplicates.
        /// </summary>
        public static void CreateFolder(LORRIRIA.Database.Directory parent, string folderName, bool isCollection = false)
        {
            lock (MTDB.privatedbLock)
            {
                using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
                {
                    mtdbEntities.Directories.Attach(parent);
                    if (parent is LORRIRIA.Database.DSDirectory)
                        parent.Children.Add((LORRIRIA.Database.Directory)new LORRIRIA.Database.DSDirectory()
                        {
                            Name = folderName
                        });
                    else if (isCollection)
                        parent.Children.Add((LORRIRIA.Database.Directory)new LORRIRIA.Database.RPTCollectionDirectory()
                        {
                            Name = folderName
                        });
                    else
                        parent.Children.Add((LORRIRIA.Database.Directory)new LORRIRIA.Database.RPTDirectory()
                        {
                            Name = folderName
                        });
                    mtdbEntities.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Moves a folder's whole subtree to the recycle bin. Every dataset inside it is moved flat
        /// into the recycle bin, and the folder rows are deleted. The wait cursor is restored in
        /// finally even if the move throws.
        /// </summary>
        public static void MoveDSFolderToRecycle(LORRIRIA.Database.DSDirectory directoryToDelete)
        {
            Cursor overrideCursor = Mouse.OverrideCursor;
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                lock (MTDB.privatedbLock)
                {
                    using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
                    {
                        mtdbEntities.Directories.Attach((LORRIRIA.Database.Directory)directoryToDelete);
                        // The recycle bin is attached to the same context, so the datasets'
                        // Directory reference can point at it during the move.
                        mtdbEntities.Directories.Attach((LORRIRIA.Database.Directory)MTDB.RecycleDSDirectory);
                        MTDB.DeleteDatasetFolderInternal(directoryToDelete, mtdbEntities);
                        mtdbEntities.SaveChanges();
                    }
                }
            }
            finally
            {
                Mouse.OverrideCursor = overrideCursor;
            }
        }

        /// <summary>
        /// The report counterpart of MoveDSFolderToRecycle: reports go flat into the report recycle
        /// bin and the folder rows are deleted.
        /// </summary>
        public static void MoveReportFolderToRecycleBin(LORRIRIA.Database.RPTDirectory directory)
        {
            Cursor overrideCursor = Mouse.OverrideCursor;
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                lock (MTDB.privatedbLock)
                {
                    using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
                    {
                        mtdbEntities.Directories.Attach((LORRIRIA.Database.Directory)directory);
                        mtdbEntities.Directories.Attach((LORRIRIA.Database.Directory)MTDB.RecycleRPTDirectory);
                        MTDB.DeleteReportFolderInternal(directory, mtdbEntities);
                        mtdbEntities.SaveChanges();
                    }
                }
            }
            finally
            {
                Mouse.OverrideCursor = overrideCursor;
            }
        }

        /// <summary>
        /// Changes a folder's parent and saves. If the two folders have different base types,
        /// ArgumentException is thrown before anything is saved, so a dataset folder cannot end up
        /// under a report folder.
        /// </summary>
        public static void MoveFolder(LORRIRIA.Database.Directory dirToMove, LORRIRIA.Database.Directory dest)
        {
            lock (MTDB.privatedbLock)
            {
                using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
                {
                    mtdbEntities.Directories.Attach(dirToMove);
                    mtdbEntities.Directories.Attach(dest);
                    if (dirToMove.GetBaseType() != dest.GetBaseType())
                        throw new ArgumentException(ExceptionsRes.CannotMixDirectoryTypes);
                    dirToMove.Parent = dest;
                    mtdbEntities.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Wraps the single dataset in a one-element array and delegates to MoveDatasets.
        /// </summary>
        public static void MoveDataset(LORRIRIA.Database.Dataset toMove, LORRIRIA.Database.DSDirectory dest)
        {
            MTDB.MoveDatasets(new LORRIRIA.Database.Dataset[1]
      {
        toMove
      }, dest);
        }

        /// <summary>
        /// Attaches only the destination. MoveDatasetsInternal looks each dataset up again by ID in
        /// this context, so the caller's detached copies are never attached here.
        /// </summary>
        public static void MoveDatasets(IEnumerable<LORRIRIA.Database.Dataset> toMove, LORRIRIA.Database.DSDirectory dest)
        {
            using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
            {
                mtdbEntities.Directories.Attach((LORRIRIA.Database.Directory)dest);
                MTDB.MoveDatasetsInternal(toMove, dest, mtdbEntities);
                mtdbEntities.SaveChanges();
            }
        }

        /// <summary>
        /// Depth-first delete. Subfolders are handled first, then this folder's datasets go to the
        /// recycle bin, and finally the folder row is deleted. Collections are loaded only if they
        /// are not loaded yet.
        /// </summary>
        private static void DeleteDatasetFolderInternal(LORRIRIA.Database.DSDirectory dirToDelete, LORRIRIA.Database.MTDBEntities db)
        {
            if (!dirToDelete.Children.IsLoaded)
                dirToDelete.Children.Load();
            if (!dirToDelete.Datasets.IsLoaded)
                dirToDelete.Datasets.Load();
            // ToArray takes a snapshot because the recursive calls delete children while the loop
            // is running. Every child is cast to DSDirectory.
            foreach (LORRIRIA.Database.Directory directory in dirToDelete.Children.ToArray<LORRIRIA.Database.Directory>())
                MTDB.DeleteDatasetFolderInternal((LORRIRIA.Database.DSDirectory)directory, db);
            // The datasets are moved before the folder is deleted, so GetWholeDirectoryString can
            // still walk their old parent chain to fill OldDirectory.
            MTDB.MoveDatasetsInternal((IEnumerable<LORRIRIA.Database.Dataset>)dirToDelete.Datasets.ToArray<LORRIRIA.Database.Dataset>(), MTDB.RecycleDSDirectory, db);
            db.Directories.DeleteObject((LORRIRIA.Database.Directory)dirToDelete);
        }

        /// <summary>
        /// For each dataset it loads the context's own copy by ID, records the old path, and sets
        /// the new folder; IDs not found in the database are skipped. Audit entries are written
        /// only when a dataset comes out of the recycle bin or goes into it. Ordinary moves between
        /// folders write none.
        /// </summary>
        private static void MoveDatasetsInternal(IEnumerable<LORRIRIA.Database.Dataset> toMove, LORRIRIA.Database.DSDirectory dest, LORRIRIA.Database.MTDBEntities db)
        {
            foreach (LORRIRIA.Database.Dataset dataset in toMove)
            {
                LORRIRIA.Database.Dataset dataset2 = db.Datasets.FirstOrDefault<LORRIRIA.Database.Dataset>((Expression<Func<LORRIRIA.Database.Dataset, bool>>)(a => a.DatasetID == dataset.DatasetID));
                if (dataset2 != null)
                {
                    LORRIRIA.Database.DSDirectory directory = dataset2.Directory;
                    // For example, a dataset in DSRoot → Plant → Line1 gets "Plant\Line1\";
                    // CreateDirectory later splits that text to rebuild the path on restore.
                    dataset2.OldDirectory = MTDB.GetWholeDirectoryString((LORRIRIA.Database.Directory)directory);
                    dataset2.Directory = dest;
                    // The source folder is compared by ID. The destination is compared by
                    // reference, so only the RecycleDSDirectory object itself counts as the
                    // recycle bin.
                    if (directory != null && directory.DirectoryID == MTDB.RecycleDSDirectory.DirectoryID && dest != MTDB.RecycleDSDirectory)
                    {
                        Secure.WriteToAuditTrail(string.Format(AuditTrailRes.RestoredDatasetFormat, (object)dataset.GetFullString()));
                        // A restore skips the trash branch below.
                        continue;
                    }
                    if (dest == MTDB.RecycleDSDirectory)
                    {
                        Secure.WriteToAuditTrail(string.Format(AuditTrailRes.MovedDatasetToTrashFormat, (object)dataset.GetFullString()));
                        // A realtime dataset moved to the trash is also removed from the in-memory
                        // realtime alarm list, so alarms stop following it.
                        if (dataset.IsRealtime)
                        {
                            RealtimeDataset realtimeDataset = Enumerable.FirstOrDefault<RealtimeDataset>((IEnumerable<RealtimeDataset>)RealtimeAlarming.RealtimeDatasets, (Func<RealtimeDataset, bool>)(a => ((IHaveDatabaseKey)a.Dataset).DatabaseKey == dataset.DatasetID));
                            if (realtimeDataset != null)
                                RealtimeAlarming.RealtimeDatasets.Remove(realtimeDataset);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the single report in a one-element array and delegates to MoveReports.
        /// </summary>
        public static void MoveReport(LORRIRIA.Database.Report toMove, LORRIRIA.Database.RPTDirectory dest)
        {
            MTDB.MoveReports(new LORRIRIA.Database.Report[1]
      {
        toMove
      }, dest);
        }

        /// <summary>
        /// Same flow as MoveDatasets, but holding privatedbLock for the whole move.
        /// </summary>
        public static void MoveReports(IEnumerable<LORRIRIA.Database.Report> toMove, LORRIRIA.Database.RPTDirectory dest)
        {
            lock (MTDB.privatedbLock)
            {
                using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
                {
                    mtdbEntities.Directories.Attach((LORRIRIA.Database.Directory)dest);
                    MTDB.MoveReportsInternal(toMove, dest, mtdbEntities);
                    mtdbEntities.SaveChanges();
                }
            }
        }

        /// <summary>
        /// The report counterpart of DeleteDatasetFolderInternal: subfolders first, then the
        /// folder's reports go to the recycle bin, then the folder row is deleted.
        /// </summary>
        private static void DeleteReportFolderInternal(LORRIRIA.Database.RPTDirectory dirToDelete, LORRIRIA.Database.MTDBEntities db)
        {
            if (!dirToDelete.Children.IsLoaded)
                dirToDelete.Children.Load();
            if (!dirToDelete.Reports.IsLoaded)
                dirToDelete.Reports.Load();
            foreach (LORRIRIA.Database.Directory directory in dirToDelete.Children.ToArray<LORRIRIA.Database.Directory>())
                MTDB.DeleteReportFolderInternal((LORRIRIA.Database.RPTDirectory)directory, db);
            MTDB.MoveReportsInternal((IEnumerable<LORRIRIA.Database.Report>)dirToDelete.Reports.ToArray<LORRIRIA.Database.Report>(), MTDB.RecycleRPTDirectory, db);
            db.Directories.DeleteObject((LORRIRIA.Database.Directory)dirToDelete);
        }

        /// <summary>
        /// Unlike the dataset version, this writes the restore entry whenever a report leaves the
        /// recycle bin, whatever the destination. It writes the trash entry only otherwise.
        /// </summary>
        private static void MoveReportsInternal(IEnumerable<LORRIRIA.Database.Report> toMove, LORRIRIA.Database.RPTDirectory dest, LORRIRIA.Database.MTDBEntities db)
        {
            foreach (LORRIRIA.Database.Report report in toMove)
            {
                LORRIRIA.Database.Report report2 = db.Reports.FirstOrDefault<LORRIRIA.Database.Report>((Expression<Func<LORRIRIA.Database.Report, bool>>)(a => a.ReportID == report.ReportID));
                if (report2 != null)
                {
                    LORRIRIA.Database.RPTDirectory directory = report2.Directory;
                    report2.OldDirectory = MTDB.GetWholeDirectoryString((LORRIRIA.Database.Directory)directory);
                    report2.Directory = dest;
                    if (directory != null && directory.DirectoryID == MTDB.RecycleRPTDirectory.DirectoryID)
                        Secure.WriteToAuditTrail(string.Format(AuditTrailRes.RestoredReportFormat, (object)report.Title));
                    else if (dest == MTDB.RecycleRPTDirectory)
                        Secure.WriteToAuditTrail(string.Format(AuditTrailRes.MovedReportToTrashFormat, (object)report.Title));
                }
            }
        }

        /// <summary>
        /// Attaches the folder and saves the new name. The name is not checked for duplicates or
        /// for characters such as the backslash that CreateDirectory treats as a separator.
        /// </summary>
        public static void RenameFolder(LORRIRIA.Database.Directory dir, string newName)
        {
            lock (MTDB.privatedbLock)
            {
                using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
                {
                    mtdbEntities.Directories.Attach(dir);
                    dir.Name = newName;
                    mtdbEntities.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Builds a folder's path recursively, from the top down. Hidden roots contribute nothing,
        /// and each other folder adds its name followed by a backslash. Root → "Plant" → "Line1"
        /// therefore gives "Plant\Line1\".
        /// </summary>
        private static string GetWholeDirectoryString(LORRIRIA.Database.Directory dir)
        {
            string path1 = string.Empty;
            if (dir is LORRIRIA.Database.RPTHiddenRoot || dir is LORRIRIA.Database.DSHiddenRoot)
                return path1;
            if (dir.Parent != null)
                path1 = MTDB.GetWholeDirectoryString(dir.Parent);
            return path1 + dir.Name + "\\";
        }

        /// <summary>
        /// Returns true if the folder or any folder below it is read-only. It walks Children as
        /// they are currently loaded and stops at the first hit.
        /// </summary>
        private static bool IsWriteProtected(LORRIRIA.Database.Directory dir)
        {
            if (dir.IsReadOnly)
                return true;
            foreach (LORRIRIA.Database.Directory dir1 in dir.Children)
            {
                if (MTDB.IsWriteProtected(dir1))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Splits the path on backslashes and walks or creates one folder per non-blank segment,
        /// then saves. "Plant\Line1\" splits into "Plant", "Line1" and an empty string; the empty
        /// one is skipped, so trailing or doubled separators do no harm. A null path returns start.
        /// </summary>
        private static T CreateDirectory<T>(string path, T start, LORRIRIA.Database.MTDBEntities db) where T : LORRIRIA.Database.Directory, new()
        {
            T obj1 = default(T);
            if (path == null)
                path = string.Empty;
            string[] strArray = path.Split('\\');
            obj1 = start;
            foreach (string directoryName in strArray)
            {
                if (!string.IsNullOrWhiteSpace(directoryName))
                    obj1 = MTDB.CheckCreateDirectory<T>(obj1, directoryName);
            }
            db.SaveChanges();
            return obj1;
        }

        /// <summary>
        /// Matches by exact, case-sensitive name among the loaded children of type T. If there is
        /// no match, a new T is created with its Parent set. Adding the result to curDir.Children
        /// connects a new folder to the context through its attached parent.
        /// </summary>
        private static T CheckCreateDirectory<T>(T curDir, string directoryName) where T : LORRIRIA.Database.Directory, new()
        {
            T obj = curDir.Children.OfType<T>().FirstOrDefault<T>((Func<T, bool>)(a => a.Name == directoryName));
            if ((object)obj == null)
            {
                obj = new T();
                obj.Name = directoryName;
                obj.Parent = (LORRIRIA.Database.Directory)curDir;
            }
            curDir.Children.Add((LORRIRIA.Database.Directory)obj);
            return obj;
        }

        /// <summary>
        /// Attaches DSRoot so that each dataset's OldDirectory can be rebuilt against the in-memory
        /// tree, creating folders as needed, and each dataset is then placed there. An empty
        /// OldDirectory restores to the root. CreateDirectory saves once per dataset, and one more
        /// save follows the loop. IsNavigating and the cursor are reset in finally.
        /// </summary>
        public static void RestoreDeletedDatasets(IEnumerable<LORRIRIA.Database.Dataset> toRestore)
        {
            Cursor overrideCursor = Mouse.OverrideCursor;
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                MTDB.IsNavigating = true;
                lock (MTDB.privatedbLock)
                {
                    using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
                    {
                        mtdbEntities.Directories.Attach((LORRIRIA.Database.Directory)MTDB.DSRoot);
                        foreach (LORRIRIA.Database.Dataset toRestore1 in toRestore)
                        {
                            mtdbEntities.Datasets.Attach(toRestore1);
                            LORRIRIA.Database.DSDirectory directory = MTDB.CreateDirectory<LORRIRIA.Database.DSDirectory>(toRestore1.OldDirectory, MTDB.DSRoot, mtdbEntities);
                            toRestore1.Directory = directory;
                            Secure.WriteToAuditTrail(string.Format(AuditTrailRes.RestoredDatasetFormat, (object)toRestore1.GetFullString()));
                        }
                        mtdbEntities.SaveChanges();
                    }
                }
            }
            finally
            {
                MTDB.IsNavigating = false;
                Mouse.OverrideCursor = overrideCursor;
            }
        }

        /// <summary>
        /// Restores whatever RecycleDSDirectory.Datasets currently holds in memory. It takes a
        /// snapshot of that loaded collection and does not query the database.
        /// </summary>
        public static void RestoreDeletedDatasets()
        {
            MTDB.RestoreDeletedDatasets((IEnumerable<LORRIRIA.Database.Dataset>)MTDB.RecycleDSDirectory.Datasets.ToArray<LORRIRIA.Database.Dataset>());
        }

        /// <summary>
        /// The report counterpart of the dataset restore: it rebuilds each report's OldDirectory
        /// below RPTRoot and writes one audit entry per report.
        /// </summary>
        public static void RestoreDeletedReports(IEnumerable<LORRIRIA.Database.Report> toRestore)
        {
            Cursor overrideCursor = Mouse.OverrideCursor;
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                MTDB.IsNavigating = true;
                lock (MTDB.privatedbLock)
                {
                    using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
                    {
                        mtdbEntities.Directories.Attach((LORRIRIA.Database.Directory)MTDB.RPTRoot);
                        foreach (LORRIRIA.Database.Report toRestore1 in toRestore)
                        {
                            mtdbEntities.Reports.Attach(toRestore1);
                            LORRIRIA.Database.RPTDirectory directory = MTDB.CreateDirectory<LORRIRIA.Database.RPTDirectory>(toRestore1.OldDirectory, MTDB.RPTRoot, mtdbEntities);
                            toRestore1.Directory = directory;
                            Secure.WriteToAuditTrail(string.Format(AuditTrailRes.RestoredReportFormat, (object)toRestore1.Title));
                        }
                        mtdbEntities.SaveChanges();
                    }
                }
            }
            finally
            {
                MTDB.IsNavigating = false;
                Mouse.OverrideCursor = overrideCursor;
            }
        }

        /// <summary>
        /// Restores the reports currently loaded in the recycle bin's Reports collection.
        /// </summary>
        public static void RestoreDeletedReports()
        {
            MTDB.RestoreDeletedReports((IEnumerable<LORRIRIA.Database.Report>)MTDB.RecycleRPTDirectory.Reports.ToArray<LORRIRIA.Database.Report>());
        }

        /// <summary>
        /// Permanently deletes every dataset loaded in the recycle bin's collection, along with its
        /// dependent rows. OptimisticConcurrencyException is caught: the method breaks into an
        /// attached debugger and otherwise returns without saving. IsNavigating is raised before
        /// the try and lowered in finally.
        /// </summary>
        public static void EmptyDeletedDatasets()
        {
            MTDB.IsNavigating = true;
            Cursor overrideCursor = Mouse.OverrideCursor;
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                lock (MTDB.privatedbLock)
                {
                    using (LORRIRIA.Database.MTDBEntities db = MTDB.GetNewDBEntity())
                    {
                        db.Directories.Attach((LORRIRIA.Database.Directory)MTDB.RecycleDSDirectory);
                        MTDB.PermDeleteDatasets((IEnumerable<LORRIRIA.Database.Dataset>)MTDB.RecycleDSDirectory.Datasets.ToArray<LORRIRIA.Database.Dataset>(), db);
                        db.SaveChanges();
                    }
                }
            }
            catch (OptimisticConcurrencyException)
            {
                if (!Debugger.IsAttached)
                    return;
                Debugger.Break();
            }
            finally
            {
                Mouse.OverrideCursor = overrideCursor;
                MTDB.IsNavigating = false;
            }
        }

        /// <summary>
        /// Permanent, recursive deletion of a dataset folder with all its subfolders and datasets,
        /// bypassing the recycle bin.
        /// </summary>
        public static void DeleteDatasetFolder(LORRIRIA.Database.DSDirectory dir)
        {
            Cursor overrideCursor = Mouse.OverrideCursor;
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                lock (MTDB.privatedbLock)
                {
                    using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
                    {
                        mtdbEntities.Directories.Attach((LORRIRIA.Database.Directory)dir);
                        MTDB.PermDeleteDSFolder(dir, mtdbEntities);
                        mtdbEntities.SaveChanges();
                    }
                }
            }
            finally
            {
                Mouse.OverrideCursor = overrideCursor;
            }
        }

        /// <summary>
        /// Deletes children first, then the datasets, then the folder itself, so that no folder is
        /// deleted while rows that point to it still exist.
        /// </summary>
        private static void PermDeleteDSFolder(LORRIRIA.Database.DSDirectory dirToDelete, LORRIRIA.Database.MTDBEntities db)
        {
            if (!dirToDelete.Children.IsLoaded)
                dirToDelete.Children.Load();
            if (!dirToDelete.Datasets.IsLoaded)
                dirToDelete.Datasets.Load();
            foreach (LORRIRIA.Database.Directory directory in dirToDelete.Children.ToArray<LORRIRIA.Database.Directory>())
                MTDB.PermDeleteDSFolder((LORRIRIA.Database.DSDirectory)directory, db);
            MTDB.PermDeleteDatasets((IEnumerable<LORRIRIA.Database.Dataset>)dirToDelete.Datasets, db);
            db.DeleteObject((object)dirToDelete);
        }

        /// <summary>
        /// ToArray takes a snapshot because deleting a dataset removes it from the collection being
        /// walked.
        /// </summary>
        private static void PermDeleteDatasets(IEnumerable<LORRIRIA.Database.Dataset> toDelete, LORRIRIA.Database.MTDBEntities db)
        {
            foreach (LORRIRIA.Database.Dataset set in (IEnumerable<LORRIRIA.Database.Dataset>)toDelete.ToArray<LORRIRIA.Database.Dataset>())
                MTDB.DBDeleteDataset(set, db);
        }

        /// <summary>
        /// The report counterpart of DeleteDatasetFolder: permanent recursive deletion without the
        /// recycle bin.
        /// </summary>
        public static void DeleteReportFolder(LORRIRIA.Database.RPTDirectory dir)
        {
            Cursor overrideCursor = Mouse.OverrideCursor;
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                lock (MTDB.privatedbLock)
                {
                    using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
                    {
                        mtdbEntities.Directories.Attach((LORRIRIA.Database.Directory)dir);
                        MTDB.PermanentDeleteRptFolder(dir, mtdbEntities);
                        mtdbEntities.SaveChanges();
                    }
                }
            }
            finally
            {
                Mouse.OverrideCursor = overrideCursor;
            }
        }

        /// <summary>
        /// Deletes the reports that sit directly in the report recycle bin. It then deletes any
        /// subfolders found there, together with their contents.
        /// </summary>
        public static void EmptyDeletedReports()
        {
            Cursor overrideCursor = Mouse.OverrideCursor;
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                lock (MTDB.privatedbLock)
                {
                    using (LORRIRIA.Database.MTDBEntities db = MTDB.GetNewDBEntity())
                    {
                        db.Directories.Attach((LORRIRIA.Database.Directory)MTDB.RecycleRPTDirectory);
                        LORRIRIA.Database.Report[] reportArray = MTDB.RecycleRPTDirectory.Reports.ToArray<LORRIRIA.Database.Report>();
                        // Goes through PermanentDeleteReports, which finds the bin's reports by
                        // querying on the folder ID.
                        MTDB.PermanentDeleteReports(MTDB.RecycleRPTDirectory, db);
                        foreach (LORRIRIA.Database.Directory dir in MTDB.RecycleRPTDirectory.Children.ToArray<LORRIRIA.Database.Directory>())
                            MTDB.PermanentDeleteRptFolder((LORRIRIA.Database.RPTDirectory)dir, db);
                        db.SaveChanges();
                    }
                }
            }
            finally
            {
                Mouse.OverrideCursor = overrideCursor;
            }
        }

        /// <summary>
        /// Same order as PermDeleteDSFolder: subfolders, then reports, then the folder row.
        /// </summary>
        private static void PermanentDeleteRptFolder(LORRIRIA.Database.RPTDirectory dirToDelete, LORRIRIA.Database.MTDBEntities db)
        {
            if (!dirToDelete.Children.IsLoaded)
                dirToDelete.Children.Load();
            if (!dirToDelete.Reports.IsLoaded)
                dirToDelete.Reports.Load();
            foreach (LORRIRIA.Database.Directory directory in dirToDelete.Children.ToArray<LORRIRIA.Database.Directory>())
                MTDB.PermanentDeleteRptFolder((LORRIRIA.Database.RPTDirectory)directory, db);
            MTDB.PermanentDeleteReports(dirToDelete, db);
            db.DeleteObject((object)dirToDelete);
        }

        /// <summary>
        /// Finds reports by a database query on DirectoryID rather than the loaded Reports
        /// collection, so reports never loaded in memory are deleted too.
        /// </summary>
        private static void PermanentDeleteReports(LORRIRIA.Database.RPTDirectory dir, LORRIRIA.Database.MTDBEntities db)
        {
            foreach (LORRIRIA.Database.Report report in db.Reports.Where<LORRIRIA.Database.Report>((Expression<Func<LORRIRIA.Database.Report, bool>>)(a => a.Directory.DirectoryID == dir.DirectoryID)).ToArray<LORRIRIA.Database.Report>())
                MTDB.DBDeleteReport(report, db);
        }

        /// <summary>
        /// Zeroes both import counters; StartActivity calls it when a bulk activity begins.
        /// </summary>
        internal static void Reset()
        {
            MTDB.Imported = 0;
            MTDB.ToImport = 0;
        }

        /// <summary>
        /// Opens the shared connection, runs the command text stored in resources, and closes the
        /// connection again.
        /// </summary>
        internal static void Clean()
        {
            MTDB.privateconnection.Open();
            SQLiteCommand sqLiteCommand = (SQLiteCommand)MTDB.privateconnection.CreateCommand();
            sqLiteCommand.CommandText = Resources.VacuumString;
            sqLiteCommand.ExecuteNonQuery();
            MTDB.privateconnection.Close();
        }

        /// <summary>
        /// Finds realtime rows with the device's serial number and loads each full dataset through
        /// GetDatasetByID, which also folds in buffered points and skips recycled datasets. It
        /// returns the first one whose Device equals dev; for a MiWiDevice the start dates must
        /// also match. Returns null when nothing qualifies.
        /// </summary>
        internal static Dataset GetRealtimeDataset(Device dev)
        {
            Dataset dataset1 = (Dataset)null;
            IEnumerable<LORRIRIA.Database.Dataset> datasets;
            using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
                datasets = mtdbEntities.Datasets.Where<LORRIRIA.Database.Dataset>((Expression<Func<LORRIRIA.Database.Dataset, bool>>)(a => a.IsRealtime && a.Serial.Equals(dev.SerialNumber))).ToArray<LORRIRIA.Database.Dataset>();
            foreach (LORRIRIA.Database.Dataset dataset2 in datasets)
            {
                dataset1 = MTDB.GetDatasetByID(dataset2.DatasetID);
                if (dataset1 != null && dataset1.Device.Equals(dev) && (!(dev is MiWiDevice) || dataset1.Device.StartDate == dev.StartDate))
                {
                    ((IHaveDatabaseKey)dataset1).DatabaseKey = dataset2.DatasetID;
                    return dataset1;
                }
            }
            return (Dataset)null;
        }

        /// <summary>
        /// Buffers realtime readings. While the dataset has fewer than 100 pending RealTimePoint
        /// rows, each reading is stored as a row and the dataset row's counters are updated. From
        /// 100 on, d is written through DBImportDataset and every pending row is deleted; in that
        /// branch the new readings are stored only through d. For example, 98 pending plus a batch
        /// of 5 stays buffered at 103, and the next call flushes.
        /// </summary>
        internal static void ImportRealTimeReadings(IList<Device.ReadingValue> readings, Dataset d)
        {
            using (LORRIRIA.Database.MTDBEntities db = MTDB.GetNewDBEntity())
            {
                long lDBKey = ((IHaveDatabaseKey)d).DatabaseKey;
                LORRIRIA.Database.RealTimePoint[] realTimePointArray = db.RealTimePoints.Where<LORRIRIA.Database.RealTimePoint>((Expression<Func<LORRIRIA.Database.RealTimePoint, bool>>)(r => r.DatasetID == lDBKey)).ToArray<LORRIRIA.Database.RealTimePoint>();
                int length = realTimePointArray.Length;
                string msg;
                string format;
                if (length < 100)
                {
                    foreach (Device.ReadingValue reading in (IEnumerable<Device.ReadingValue>)readings)
                    {
                        // Each reading is serialized on its own and keyed by its timestamp
                        // converted to a UTC binary value.
                        byte[] numArray = SerializerHelper.SerializeToDB((object)reading);
                        LORRIRIA.Database.RealTimePoint realTimePoint = new LORRIRIA.Database.RealTimePoint()
                        {
                            Data = numArray,
                            PointID = reading.TimeStamp.ToUTCBinary(),
                            DatasetID = lDBKey
                        };
                        db.RealTimePoints.AddObject(realTimePoint);
                    }
                    db.SaveChanges();
                    LORRIRIA.Database.Dataset dataset = db.Datasets.FirstOrDefault<LORRIRIA.Database.Dataset>((Expression<Func<LORRIRIA.Database.Dataset, bool>>)(a => a.DatasetID == lDBKey));
                    // If the dataset row is gone, the points just saved remain, but the counters
                    // are not updated.
                    if (dataset == null)
                        return;
                    // Readings grows by the batch size, and StartTime and DownloadTime are copied
                    // from d.
                    dataset.Readings += readings.Count;
                    dataset.StartTime = d.StartTime.ToUTCBinary();
                    dataset.DownloadTime = new long?(d.DownloadTime.ToUTCBinary());
                    db.SaveChanges();
                }
                else
                {
                    // The elapsed time of the flush is only written to debug output.
                    DateTime now = DateTime.Now;
                    // With d's key positive, DBImportDataset updates the existing row's readings;
                    // the null folder is used only if it has to insert.
                    MTDB.DBImportDataset(d, db, (LORRIRIA.Database.DSDirectory)null);
                    foreach (LORRIRIA.Database.RealTimePoint realTimePoint in realTimePointArray)
                        db.DeleteObject((object)realTimePoint);
                    db.SaveChanges();
                    msg = "Added--{0}ms";
                    format = "0.00";
                    TimeSpan timeSpan = DateTime.Now - now;
                    DebugOut.WriteLine(msg, (object)string.Format(format, (object)timeSpan.TotalMilliseconds));
                }
            }
        }

        /// <summary>
        /// Single-reading version of ImportRealTimeReadings with the same 100-point threshold. It
        /// increments Readings by one and does not touch StartTime.
        /// </summary>
        internal static void ImportRealTimeReading(Device.ReadingValue reading, Dataset d)
        {
            using (LORRIRIA.Database.MTDBEntities db = MTDB.GetNewDBEntity())
            {
                long lDBKey = ((IHaveDatabaseKey)d).DatabaseKey;
                LORRIRIA.Database.RealTimePoint[] realTimePointArray = db.RealTimePoints.Where<LORRIRIA.Database.RealTimePoint>((Expression<Func<LORRIRIA.Database.RealTimePoint, bool>>)(r => r.DatasetID == lDBKey)).ToArray<LORRIRIA.Database.RealTimePoint>();
                int length = realTimePointArray.Length;
                if (length < 100)
                {
                    byte[] definition = SerializerHelper.SerializeToDB((object)reading);
                    db.RealTimePoints.AddObject(new LORRIRIA.Database.RealTimePoint()
                    {
                        Data = definition,
                        PointID = reading.TimeStamp.ToUTCBinary(),
                        DatasetID = lDBKey
                    });
                    db.SaveChanges();
                    LORRIRIA.Database.Dataset dataset = db.Datasets.FirstOrDefault<LORRIRIA.Database.Dataset>((Expression<Func<LORRIRIA.Database.Dataset, bool>>)(a => a.DatasetID == lDBKey));
                    if (dataset == null)
                        return;
                    ++dataset.Readings;
                    dataset.DownloadTime = new long?(d.DownloadTime.ToUTCBinary());
                    db.SaveChanges();
                }
                else
                {
                    DateTime now = DateTime.Now;
                    MTDB.DBImportDataset(d, db, (LORRIRIA.Database.DSDirectory)null);
                    foreach (LORRIRIA.Database.RealTimePoint realTimePoint in realTimePointArray)
                        db.DeleteObject((object)realTimePoint);
                    db.SaveChanges();
                    string msg = "Added--{0}ms";
                    string format = "0.00";
                    TimeSpan timeSpan = DateTime.Now - now;
                    DebugOut.WriteLine(msg, (object)string.Format(format, (object)timeSpan.TotalMilliseconds));
                }
            }
        }

        /// <summary>
        /// Imports into the report root.
        /// </summary>
        internal static long ImportReport(LORRIRIA.Reports.MTReport report)
        {
            return MTDB.ImportReport(report, (LORRIRIA.Database.RPTDirectory)MTDB.RPTRoot);
        }

        /// <summary>
        /// Serializes the report once, then either updates the row matching report.DatabaseKey
        /// (when it is positive) or inserts a new row in dir, falling back to RPTRoot when dir is
        /// null. Returns the report's key after saving.
        /// </summary>
        internal static long ImportReport(LORRIRIA.Reports.MTReport report, LORRIRIA.Database.RPTDirectory dir)
        {
            if (dir == null)
                dir = MTDB.RPTRoot;
            byte[] definition = SerializerHelper.SerializeToDB((object)report);
            lock (MTDB.privatedbLock)
            {
                using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
                {
                    mtdbEntities.Directories.Attach((LORRIRIA.Database.Directory)dir);
                    if (report.DatabaseKey > 0L)
                    {
                        LORRIRIA.Database.Report report1 = mtdbEntities.Reports.FirstOrDefault<LORRIRIA.Database.Report>((Expression<Func<LORRIRIA.Database.Report, bool>>)(a => a.ReportID == report.DatabaseKey));
                        // Links the stored collection when the report has children. First throws
                        // if the collection key is not in the database.
                        if (report.Children != null)
                        {
                            long collectionKey = ((IHaveDatabaseKey)report.Children).DatabaseKey;
                            LORRIRIA.Database.Collection collection = mtdbEntities.Collections.First<LORRIRIA.Database.Collection>((Expression<Func<LORRIRIA.Database.Collection, bool>>)(r => r.CollectionID == collectionKey));
                            report1.Collection = collection;
                        }
                        // Comment and title changes are audited; modification time, user and
                        // signatures are copied only when they differ.
                        if (report1.Comment != report.Comment)
                        {
                            report1.Comment = report.Comment;
                            Secure.WriteToAuditTrail(string.Format(AuditTrailRes.ChangedReportCommentFormat, (object)report.Title));
                        }
                        if (report1.Title != report.Title)
                        {
                            // Audited before the assignment so the message can show both the old
                            // title and the new one.
                            Secure.WriteToAuditTrail(string.Format(AuditTrailRes.ChangedReportTitleFormat, (object)report1.Title, (object)report.Title));
                            report1.Title = report.Title;
                        }
                        if (report1.Modified != report.ModifiedDate.ToUTCBinary())
                            report1.Modified = report.ModifiedDate.ToUTCBinary();
                        if (report1.ModifiedUser != report.LastModifiedUser)
                            report1.ModifiedUser = report.LastModifiedUser;
                        if (report1.Signatures != Signature.Serialize(report.SignedUser))
                            report1.Signatures = Signature.Serialize(report.SignedUser);
                        // Every update attaches a new Report_Data object holding the freshly
                        // serialized definition.
                        report1.Data = new LORRIRIA.Database.Report_Data() { Data = definition };
                        mtdbEntities.SaveChanges();
                    }
                    else
                    {
                        LORRIRIA.Database.Report report1 = new LORRIRIA.Database.Report()
                        {
                            Comment = report.Comment,
                            Created = report.CreatedDate.ToUTCBinary(),
                            Modified = report.ModifiedDate.ToUTCBinary(),
                            CreateUser = report.CreationUser,
                            ModifiedUser = report.LastModifiedUser,
                            Title = report.Title,
                            Type = (int)report.Type,
                            Directory = dir,
                            Data = new LORRIRIA.Database.Report_Data() { Data = definition },
                            Signatures = Signature.Serialize(report.SignedUser)
                        };
                        if (report.Children != null)
                        {
                            long collectionKey = ((IHaveDatabaseKey)report.Children).DatabaseKey;
                            LORRIRIA.Database.Collection collection = mtdbEntities.Collections.First<LORRIRIA.Database.Collection>((Expression<Func<LORRIRIA.Database.Collection, bool>>)(r => r.CollectionID == collectionKey));
                            report1.Collection = collection;
                            mtdbEntities.Reports.AddObject(report1);
                        }
                        mtdbEntities.SaveChanges();
                        // The store generates ReportID during SaveChanges, and it is copied back
                        // so that later imports of the same object take the update path.
                        report.DatabaseKey = report1.ReportID;
                    }
                }
            }
            return report.DatabaseKey;
        }

        /// <summary>
        /// Loads the row with its collection and data and deserializes the stored definition. The
        /// DatabaseKey is taken from the requested ID rather than from the blob. Returns null when
        /// no row matches.
        /// </summary>
        internal static LORRIRIA.Reports.MTReport GetReport(long id)
        {
            using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
            {
                LORRIRIA.Database.Report report = mtdbEntities.Reports.Include("Collection").Include("Data").FirstOrDefault<LORRIRIA.Database.Report>((Expression<Func<LORRIRIA.Database.Report, bool>>)(a => a.ReportID == id));
                if (report == null)
                    return (LORRIRIA.Reports.MTReport)null;
                LORRIRIA.Reports.MTReport mtReport = (LORRIRIA.Reports.MTReport)SerializerHelper.DeserializeFromDB(report.Data.Data);
                mtReport.DatabaseKey = id;
                return mtReport;
            }
        }

        /// <summary>
        /// Attaching dir supplies its ID for the query. ToArray materializes the results inside the
        /// context, with Collection and Data included, so the returned reports can be read after it
        /// is disposed.
        /// </summary>
        internal static IEnumerable<LORRIRIA.Database.Report> GetReportsFromDirectory(LORRIRIA.Database.RPTDirectory dir)
        {
            IEnumerable<LORRIRIA.Database.Report> reports = (IEnumerable<LORRIRIA.Database.Report>)null;
            lock (MTDB.privatedbLock)
            {
                using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
                {
                    mtdbEntities.Directories.Attach((LORRIRIA.Database.Directory)dir);
                    long lDBKey = dir.DirectoryID;
                    reports = mtdbEntities.Reports.Include("Collection").Include("Data").Where<LORRIRIA.Database.Report>((Expression<Func<LORRIRIA.Database.Report, bool>>)(a => a.DirectoryID == lDBKey)).ToArray<LORRIRIA.Database.Report>();
                }
            }
            return reports;
        }

        /// <summary>
        /// Attaches the report and reloads its collection's view states with OverwriteChanges, then
        /// refreshes them with StoreWins so the in-memory values match the database. The report's
        /// Collection must already be loaded.
        /// </summary>
        internal static void LoadDatasetViewStates(LORRIRIA.Database.Report report)
        {
            lock (MTDB.privatedbLock)
            {
                using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
                {
                    mtdbEntities.Reports.Attach(report);
                    report.Collection.DatasetViewStates.Load(MergeOption.OverwriteChanges);
                    mtdbEntities.Refresh(RefreshMode.StoreWins, (IEnumerable)report.Collection.DatasetViewStates);
                }
            }
        }

        /// <summary>
        /// Returns preview models for dir's reports and, if requested, recursively for every
        /// subfolder found by ParentID. Each recursive call takes privatedbLock again, which the
        /// reentrant lock permits on the same thread. Every subfolder is cast to RPTDirectory.
        /// </summary>
        internal static IEnumerable<ReportDBPreviewViewModel> GetReportModelsFromDirectory(LORRIRIA.Database.RPTDirectory dir, bool bIncludeSubFolders = false)
        {
            List<ReportDBPreviewViewModel> reportDbPreviewViewModelList = new List<ReportDBPreviewViewModel>();
            lock (MTDB.privatedbLock)
            {
                using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
                {
                    mtdbEntities.Directories.Attach((LORRIRIA.Database.Directory)dir);
                    long id = dir.DirectoryID;
                    if (!dir.Reports.IsLoaded)
                        dir.Reports.Load();
                    reportDbPreviewViewModelList.AddRange(dir.Reports.Select(a => new ReportDBPreviewViewModel(a, null)));
                    if (bIncludeSubFolders)
                    {
                        foreach (LORRIRIA.Database.RPTDirectory current in mtdbEntities.Directories.Where<LORRIRIA.Database.Directory>((Expression<Func<LORRIRIA.Database.Directory, bool>>)(a => a.ParentID == id)))
                        {
                            mtdbEntities.Detach((object)current); // the call below attaches it to its own context
                            reportDbPreviewViewModelList.AddRange(MTDB.GetReportModelsFromDirectory(current, bIncludeSubFolders));
                        }
                    }
                }
            }
            return (IEnumerable<ReportDBPreviewViewModel>)reportDbPreviewViewModelList;
        }

        /// <summary>
        /// Attaches the report and deletes it together with any collection and view states that
        /// only it used.
        /// </summary>
        public static void DeleteReport(LORRIRIA.Database.Report report)
        {
            lock (MTDB.privatedbLock)
            {
                using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
                {
                    mtdbEntities.Reports.Attach(report);
                    MTDB.DBDeleteReport(report, mtdbEntities);
                    mtdbEntities.SaveChanges();
                }
            }
        }

        /// <summary>
        /// If no other report uses this report's collection, the collection is deleted. So are its
        /// view states that belong to no other collection. For example, with collection C shared by
        /// R1 and R2, deleting R1 keeps C; a later deletion of R2 removes C and the view states
        /// only C held. The report, its data row and an audit entry follow.
        /// </summary>
        private static void DBDeleteReport(LORRIRIA.Database.Report report, LORRIRIA.Database.MTDBEntities db)
        {
            LORRIRIA.Database.Collection collection = report.Collection;
            if (collection != null)
            {
                if (!collection.Reports.Any<LORRIRIA.Database.Report>((Func<LORRIRIA.Database.Report, bool>)(r => r.ReportID != report.ReportID)))
                {
                    foreach (LORRIRIA.Database.DatasetViewState datasetViewState in collection.DatasetViewStates.ToArray<LORRIRIA.Database.DatasetViewState>().Where<LORRIRIA.Database.DatasetViewState>((Func<LORRIRIA.Database.DatasetViewState, bool>)(dt => !dt.Collections.Any<LORRIRIA.Database.Collection>((Func<LORRIRIA.Database.Collection, bool>)(m => m.CollectionID != collection.CollectionID)))))
                        db.DatasetViewStates.DeleteObject(datasetViewState);
                    db.Collections.DeleteObject(collection);
                }
            }
            db.Reports.DeleteObject(report);
            if (report.Data != null)
                db.Report_Data.DeleteObject(report.Data);
            Secure.WriteToAuditTrail(string.Format(AuditTrailRes.DeletedReportFormat, (object)report.Title));
        }

        /// <summary>
        /// Keeps the Title column and the title inside the serialized definition in step by
        /// changing both before saving. It does nothing when the report is not found or already has
        /// that title. The audit entry names the old title and the new one.
        /// </summary>
        internal static void ChangeReportTitle(long id, string newName)
        {
            using (LORRIRIA.Database.MTDBEntities db = MTDB.GetNewDBEntity())
            {
                LORRIRIA.Database.Report report = db.Reports.Include("Collection").Include("Data").FirstOrDefault<LORRIRIA.Database.Report>((Expression<Func<LORRIRIA.Database.Report, bool>>)(a => a.ReportID == id));
                if (report == null || !(report.Title != newName))
                    return;
                string title = report.Title;
                report.Title = newName;
                LORRIRIA.Reports.MTReport mtReport = (LORRIRIA.Reports.MTReport)SerializerHelper.DeserializeFromDB(report.Data.Data);
                if (mtReport != null)
                    mtReport.Title = newName;
                report.Data.Data = SerializerHelper.SerializeToDB((object)mtReport);
                db.SaveChanges();
                Secure.WriteToAuditTrail(string.Format(AuditTrailRes.ChangedReportTitleFormat, (object)title, (object)newName));
            }
        }

        /// <summary>
        /// Starts from the collection's deserialized blob, or from an empty collection when there
        /// is none. It then adds the view states whose dataset is not in the recycle bin; view
        /// states without a dataset are kept. Each is fetched by ID through
        /// DBTables.DataView.Fetch. First throws if the collection ID does not exist.
        /// </summary>
        internal static DataViewChildrenCollection GetDataViewChildrenCollection(long id)
        {
            DataViewChildrenCollection viewChildrenCollection = new DataViewChildrenCollection();
            using (LORRIRIA.Database.MTDBEntities db = MTDB.GetNewDBEntity())
            {
                LORRIRIA.Database.Collection collection = db.Collections.Include("DatasetViewStates").First<LORRIRIA.Database.Collection>((Expression<Func<LORRIRIA.Database.Collection, bool>>)(a => a.CollectionID == id));
                if (collection.Data != null)
                    viewChildrenCollection = (DataViewChildrenCollection)SerializerHelper.DeserializeFromDB(collection.Data);
                List<ViewStateBase> list = collection.DatasetViewStates.Where<LORRIRIA.Database.DatasetViewState>((Func<LORRIRIA.Database.DatasetViewState, bool>)(o =>
                {
                    if (o.Dataset != null)
                        return o.Dataset.DirectoryID != MTDB.RecycleDSDirectory.DirectoryID;
                    return true;
                })).Select<LORRIRIA.Database.DatasetViewState, long>((Func<LORRIRIA.Database.DatasetViewState, long>)(u => u.DatasetViewID)).Select<long, ViewStateBase>((Func<long, ViewStateBase>)(x => DBTables.DataView.Fetch(x))).ToList<ViewStateBase>();
                viewChildrenCollection.AddMany((IEnumerable<ViewStateBase>)list);
                viewChildrenCollection.DatabaseKey = id;
            }
            return viewChildrenCollection;
        }

        /// <summary>
        /// Saves every child view state first and collects their IDs. A new collection links all of
        /// them. An existing one is diffed: with stored {1,2,3} and current {2,3,4}, view state 1
        /// is unlinked and deleted outright, and 4 is linked. The blob is rewritten in both cases.
        /// </summary>
        internal static long ImportDataViewChildrenCollection(DataViewChildrenCollection viewCtrlChildrenCollection)
        {
            using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
            {
                byte[] dailCollectionData = SerializerHelper.SerializeToDB((object)viewCtrlChildrenCollection);
                // ToList runs every ImportViewState call here, before either branch, so each child
                // has a key when it is linked.
                List<long> idStorage = viewCtrlChildrenCollection.Select<ViewStateBase, long>((Func<ViewStateBase, long>)(a => MTDB.ImportViewState(a, mtdbEntities))).ToList<long>();
                if (viewCtrlChildrenCollection.DatabaseKey == 0L)
                {
                    LORRIRIA.Database.Collection collection = new LORRIRIA.Database.Collection();
                    collection.Data = dailCollectionData;
                    foreach (long num in idStorage)
                    {
                        long temp = num;
                        collection.DatasetViewStates.Add(mtdbEntities.DatasetViewStates.First<LORRIRIA.Database.DatasetViewState>((Expression<Func<LORRIRIA.Database.DatasetViewState, bool>>)(a => a.DatasetViewID == temp)));
                    }
                    mtdbEntities.Collections.AddObject(collection);
                    mtdbEntities.SaveChanges();
                    viewCtrlChildrenCollection.DatabaseKey = collection.CollectionID;
                }
                else
                {
                    LORRIRIA.Database.Collection collection = mtdbEntities.Collections.Include("DatasetViewStates").First<LORRIRIA.Database.Collection>((Expression<Func<LORRIRIA.Database.Collection, bool>>)(a => a.CollectionID == viewCtrlChildrenCollection.DatabaseKey));
                    IEnumerable<long> source = collection.DatasetViewStates.Select<LORRIRIA.Database.DatasetViewState, long>((Func<LORRIRIA.Database.DatasetViewState, long>)(dt => dt.DatasetViewID));
                    // Both differences are materialized with ToArray before the loops change
                    // DatasetViewStates, because source is a lazy projection of that collection.
                    long[] toAdd = idStorage.Except<long>(source).ToArray<long>();
                    long[] toRemove = source.Except<long>((IEnumerable<long>)idStorage).ToArray<long>();
                    foreach (long key in toRemove)
                    {
                        long temp = key;
                        LORRIRIA.Database.DatasetViewState datasetViewState = collection.DatasetViewStates.First<LORRIRIA.Database.DatasetViewState>((Func<LORRIRIA.Database.DatasetViewState, bool>)(a => a.DatasetViewID == temp));
                        collection.DatasetViewStates.Remove(datasetViewState);
                        mtdbEntities.DeleteObject((object)datasetViewState);
                    }
                    foreach (long key in toAdd)
                    {
                        long temp = key;
                        collection.DatasetViewStates.Add(mtdbEntities.DatasetViewStates.First<LORRIRIA.Database.DatasetViewState>((Expression<Func<LORRIRIA.Database.DatasetViewState, bool>>)(a => a.DatasetViewID == temp)));
                    }
                    collection.Data = dailCollectionData;
                    mtdbEntities.SaveChanges();
                }
            }
            return viewCtrlChildrenCollection.DatabaseKey;
        }

        /// <summary>
        /// Excludes view states whose dataset is in the recycle bin and returns null when none
        /// match. Annotation rows are merged into the deserialized view by index; where the blob
        /// already has an entry at an index, that entry is kept.
        /// </summary>
        internal static ViewStateBase GetDatasetViewState(long id)
        {
            ViewStateBase viewStateBase = (ViewStateBase)null;
            using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
            {
                LORRIRIA.Database.DatasetViewState datasetViewState = mtdbEntities.DatasetViewStates.Include("Annotations").Where<LORRIRIA.Database.DatasetViewState>((Expression<Func<LORRIRIA.Database.DatasetViewState, bool>>)(o => o.Dataset == null || o.Dataset.DirectoryID != MTDB.RecycleDSDirectory.DirectoryID)).FirstOrDefault<LORRIRIA.Database.DatasetViewState>((Expression<Func<LORRIRIA.Database.DatasetViewState, bool>>)(a => a.DatasetViewID == id));
                if (datasetViewState == null)
                    return (ViewStateBase)null;
                viewStateBase = (ViewStateBase)SerializerHelper.DeserializeFromDB(datasetViewState.Data);
                foreach (LORRIRIA.Database.Annotation annotation in datasetViewState.Annotations)
                {
                    if (!viewStateBase.Annotations.ContainsKey((int)annotation.DS_Index))
                        viewStateBase.Annotations.Add((int)annotation.DS_Index, new VSAnnotation((int)annotation.DS_Index, annotation.AnnotationText));
                }
                viewStateBase.DatabaseKey = id;
            }
            return viewStateBase;
        }

        /// <summary>
        /// Runs the private import in its own context and returns the resulting key.
        /// </summary>
        internal static long ImportViewState(ViewStateBase view)
        {
            long key = -1L;
            using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
                key = MTDB.ImportViewState(view, mtdbEntities);
            return key;
        }

        /// <summary>
        /// Updates the existing row when view.DatabaseKey is positive, or inserts one, and returns
        /// the key. On update the title, data and annotations are changed first. If the stored
        /// DatasetID no longer matches the view's dataset, ArgumentException is thrown before
        /// SaveChanges. Views that are not DatasetViewState carry a null dataset key.
        /// </summary>
        private static long ImportViewState(ViewStateBase view, LORRIRIA.Database.MTDBEntities db)
        {
            byte[] definition = SerializerHelper.SerializeToDB((object)view);
            // Only a DatasetViewState has a dataset; any other view gets a null key, and a null
            // matches a stored null in the comparison below.
            long? datasetKey = view is DatasetViewState ? new long?(((IHaveDatabaseKey)((DatasetViewState)view).Dataset).DatabaseKey) : new long?();
            if (view.DatabaseKey > 0L)
            {
                LORRIRIA.Database.DatasetViewState datasetViewState = db.DatasetViewStates.Include("Annotations").First<LORRIRIA.Database.DatasetViewState>((Expression<Func<LORRIRIA.Database.DatasetViewState, bool>>)(r => r.DatasetViewID == view.DatabaseKey));
                datasetViewState.Title = view.Title;
                datasetViewState.Data = definition;
                MTDB.UpdateAnnotations(datasetViewState, view);
                if (datasetViewState.DatasetID != datasetKey)
                    throw new ArgumentException(ExceptionsRes.DatasetHasChangedForDatasetViewState);
                db.SaveChanges();
                return view.DatabaseKey;
            }
            LORRIRIA.Database.DatasetViewState datasetViewState1 = new LORRIRIA.Database.DatasetViewState()
            {
                Data = definition,
                Title = view.Title,
                DatasetID = datasetKey
            };
            foreach (VSAnnotation annotation in (IEnumerable<VSAnnotation>)view.Annotations.Values)
                datasetViewState1.Annotations.Add(new LORRIRIA.Database.Annotation()
                {
                    DatasetViewState = datasetViewState1,
                    AnnotationText = annotation.AnnotationText,
                    DS_Index = annotation.Index
                });
            db.DatasetViewStates.AddObject(datasetViewState1);
            db.SaveChanges();
            // The generated DatasetViewID is copied into the view, so the next import updates this
            // row.
            view.DatabaseKey = datasetViewState1.DatasetViewID;
            return view.DatabaseKey;
        }

        /// <summary>
        /// Writes each dataset's stored data blob to a file named from its user device ID, two
        /// underscores, the current file time and ".dvf" in the folder given by path.
        /// </summary>
        public static void MassExport(string path)
        {
            using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
            {
                foreach (LORRIRIA.Database.Dataset current in (IEnumerable<LORRIRIA.Database.Dataset>)mtdbEntities.Datasets)
                    System.IO.File.WriteAllBytes(path + "\\" + (object)current.User_DeviceID + "__" + (object)DateTime.Now.ToFileTime() + ".dvf", current.Data.Data);
            }
        }

        /// <summary>
        /// Takes the type, serial number, start date, reading count and triggered flag from the
        /// device, treating it as non-realtime.
        /// </summary>
        public static bool CheckForDuplicateDataset(Device dev)
        {
            return MTDB.CheckForDuplicateDataset(dev.Name, dev.SerialNumber, dev.StartDate, dev.Readings, dev.Features.TriggerFeatures.TriggeredData, false);
        }

        /// <summary>
        /// Filters by serial number and device type in SQL, then compares start times in memory,
        /// reading the stored UTC binary value against stamp converted to local time. With matching
        /// times, it is a duplicate when isTriggered is set, or when the stored row has at least as
        /// many readings and the same realtime flag. Stored 500 against new 400 counts as a
        /// duplicate; against 600 it does not.
        /// </summary>
        public static bool CheckForDuplicateDataset(string type, string serial, DateTime stamp, int readings, bool isTriggered, bool bRealTime = false)
        {
            using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
                return mtdbEntities.Datasets.Where<LORRIRIA.Database.Dataset>((Expression<Func<LORRIRIA.Database.Dataset, bool>>)(a => a.Serial.Equals(serial) && a.DeviceType.Equals(type))).AsEnumerable<LORRIRIA.Database.Dataset>().Any<LORRIRIA.Database.Dataset>((Func<LORRIRIA.Database.Dataset, bool>)(a =>
                {
                    if (MTCommon.Extensions.DateTimeExtensions.FromUTCBinary(a.StartTime).Ticks == stamp.ToLocalTime().Ticks)
                        return isTriggered || a.Readings >= readings && a.IsRealtime == bRealTime;
                    return false;
                }));
        }

        /// <summary>
        /// Collects matching IDs inside the context. The returned sequence is lazy: each
        /// enumeration calls GetDatasetByID per ID, each with its own context, and yields null for
        /// datasets now in the recycle bin. A datasetIdToExclude below zero turns off the
        /// exclusion.
        /// </summary>
        public static IEnumerable<Dataset> GetDatasets(string serial, DateTime earliest, long datasetIdToExclude)
        {
            IEnumerable<long> source = (IEnumerable<long>)null;
            long earliestTimestampBinary = earliest.ToUTCBinary();
            using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
            {
                IQueryable<LORRIRIA.Database.Dataset> queryable1 = mtdbEntities.Datasets.Include("Data").Where<LORRIRIA.Database.Dataset>((Expression<Func<LORRIRIA.Database.Dataset, bool>>)(a => a.Serial.Equals(serial) && a.StartTime >= earliestTimestampBinary));
                if (datasetIdToExclude > -1L)
                    queryable1 = queryable1.Where<LORRIRIA.Database.Dataset>((Expression<Func<LORRIRIA.Database.Dataset, bool>>)(a => a.DatasetID != datasetIdToExclude));
                IQueryable<LORRIRIA.Database.Dataset> queryable2 = queryable1;
                source = (IEnumerable<long>)queryable2.Select<LORRIRIA.Database.Dataset, long>((Expression<Func<LORRIRIA.Database.Dataset, long>>)(m => m.DatasetID)).ToArray<long>();
            }
            return source.Select<long, Dataset>((Func<long, Dataset>)(s => MTDB.GetDatasetByID(s)));
        }

        /// <summary>
        /// A positive key updates the stored readings and returns the key. Otherwise the dataset is
        /// converted to an entity and every stored blob is compared byte for byte with it. On an
        /// identical blob the existing ID is returned and nothing is inserted, and d's key is left
        /// as it was. Otherwise the new row is inserted into dir, or into DSRoot, and its ID is
        /// written back into d.
        /// </summary>
        private static long DBImportDataset(Dataset d, LORRIRIA.Database.MTDBEntities db, LORRIRIA.Database.DSDirectory dir = null)
        {
            long lDBKey = ((IHaveDatabaseKey)d).DatabaseKey;
            if (lDBKey > 0L)
            {
                LORRIRIA.Database.Dataset dataset = db.Datasets.Include("Data").First<LORRIRIA.Database.Dataset>((Expression<Func<LORRIRIA.Database.Dataset, bool>>)(r => r.DatasetID == lDBKey));
                dataset.UpdateReadings(d);
                db.SaveChanges();
                return lDBKey;
            }
            if (dir == null)
                dir = MTDB.DSRoot;
            LORRIRIA.Database.Dataset dataset1 = d.ToDatasetEntity();
            ((IEntityWithChangeTracker)dir).SetChangeTracker((IEntityChangeTracker)null);
            db.Attach((IEntityWithKey)dir);
            long DBKey = -1;
            // Loads every dataset's data row, so the cost grows with the number of stored
            // datasets.
            foreach (LORRIRIA.Database.Dataset dataset2 in (IEnumerable<LORRIRIA.Database.Dataset>)db.Datasets.Include("Data"))
            {
                if (dataset2.Data.Data.ByteArraySequenceEqual(dataset1.Data.Data))
                {
                    DBKey = dataset2.DatasetID;
                    break;
                }
            }
            if (DBKey > 0L)
                return DBKey;
            dataset1.Directory = dir;
            db.Datasets.AddObject(dataset1);
            db.SaveChanges();
            ((IHaveDatabaseKey)d).DatabaseKey = dataset1.DatasetID;
            // StoreWins reloads store-generated values into the new entity.
            db.Refresh(RefreshMode.StoreWins, (object)dataset1);
            return dataset1.DatasetID;
        }

        /// <summary>
        /// Folds the buffered RealTimePoint rows into the dataset's blob. It returns without
        /// changes when d has no key, when the row is missing or in the recycle bin, or when no
        /// points are pending. Otherwise it deletes the points and writes d's serialized readings,
        /// count and end time, then goes through DBImportDataset's update path.
        /// </summary>
        public static void UpdateRealtimeDatasetPoints(Dataset d)
        {
            long lDBKey1 = ((IHaveDatabaseKey)d).DatabaseKey;
            if (lDBKey1 == 0L)
                return;
            using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
            {
                IQueryable<LORRIRIA.Database.Dataset> queryable = mtdbEntities.Datasets.Include("RealTimePoints").Include("Data").Where<LORRIRIA.Database.Dataset>((Expression<Func<LORRIRIA.Database.Dataset, bool>>)(r => r.DirectoryID != MTDB.RecycleDSDirectory.DirectoryID));
                LORRIRIA.Database.Dataset dataset1 = queryable.FirstOrDefault<LORRIRIA.Database.Dataset>((Expression<Func<LORRIRIA.Database.Dataset, bool>>)(r => r.DatasetID == lDBKey1));
                if (dataset1 == null)
                    return;
                LORRIRIA.Database.RealTimePoint[] realTimePointArray = dataset1.RealTimePoints.ToArray<LORRIRIA.Database.RealTimePoint>();
                if (realTimePointArray.Length == 0)
                    return;
                foreach (LORRIRIA.Database.RealTimePoint realTimePoint in realTimePointArray)
                    mtdbEntities.DeleteObject((object)realTimePoint);
                dataset1.Readings = d.Readings.Count;
                dataset1.Data.Data = SerializerHelper.SerializeToDB((object)d);
                dataset1.EndTime = d.EndTime.ToUTCBinary();
                ((IHaveDatabaseKey)d).DatabaseKey = dataset1.DatasetID;
                MTDB.DBImportDataset(d, mtdbEntities, (LORRIRIA.Database.DSDirectory)null);
                mtdbEntities.SaveChanges();
            }
        }

        /// <summary>
        /// Picks among datasets with the device's serial number whose start lies within five
        /// minutes of the device's start date in either direction. With a device start of 10:00, a
        /// stored start of 10:03 qualifies and 10:06 does not. The latest DownloadTime wins, and
        /// null download times sort last. Recycled datasets are not excluded. Returns null if
        /// nothing matches.
        /// </summary>
        public static Dataset GetDownloadedDataFromDevice(Device dev)
        {
            LORRIRIA.Database.Dataset dataset = (LORRIRIA.Database.Dataset)null;
            using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
                dataset = mtdbEntities.Datasets.Include("RealTimePoints").Include("Data").Where<LORRIRIA.Database.Dataset>((Expression<Func<LORRIRIA.Database.Dataset, bool>>)(a => a.Serial.Equals(dev.SerialNumber))).AsEnumerable<LORRIRIA.Database.Dataset>().Where<LORRIRIA.Database.Dataset>((Func<LORRIRIA.Database.Dataset, bool>)(a => Math.Abs((MTCommon.Extensions.DateTimeExtensions.FromUTCBinary(a.StartTime) - dev.StartDate).TotalMinutes) < 5.0)).OrderByDescending<LORRIRIA.Database.Dataset, long?>((Func<LORRIRIA.Database.Dataset, long?>)(m => m.DownloadTime)).FirstOrDefault<LORRIRIA.Database.Dataset>();
            Dataset dataset1 = (Dataset)null;
            if (dataset != null)
            {
                dataset1 = ((DatasetAlarmsStore)SerializerHelper.DeserializeFromDB(dataset.Data.Data)).GetPopulatedDataset();
                ((IHaveDatabaseKey)dataset1).DatabaseKey = dataset.DatasetID;
            }
            return dataset1;
        }

        /// <summary>
        /// Updates the stored readings from d and stamps DownloadTime with the current UTC time.
        /// First throws if d's key has no row.
        /// </summary>
        public static void UpdateRealtimeDataset(Dataset d)
        {
            using (LORRIRIA.Database.MTDBEntities db = MTDB.GetNewDBEntity())
            {
                LORRIRIA.Database.Dataset dataset = db.Datasets.First<LORRIRIA.Database.Dataset>((Expression<Func<LORRIRIA.Database.Dataset, bool>>)(r => r.DatasetID == ((IHaveDatabaseKey)d).DatabaseKey));
                dataset.UpdateReadings(d);
                dataset.DownloadTime = new long?(DateTime.UtcNow.ToUTCBinary());
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Runs DBImportDataset under the lock and returns its key, which is the existing ID when
        /// an identical blob is already stored.
        /// </summary>
        public static long ImportDataset(Dataset d, LORRIRIA.Database.DSDirectory dir = null)
        {
            long key = -1;
            lock (MTDB.privatedbLock)
            {
                using (LORRIRIA.Database.MTDBEntities db = MTDB.GetNewDBEntity())
                {
                    key = MTDB.DBImportDataset(d, db, dir);
                    db.SaveChanges();
                }
            }
            return key;
        }

        /// <summary>
        /// Resolves the target folder, DSRoot when dir is blank, creating folders as needed. It
        /// then builds a Dataset from the CSV's device, reading rate, readings and realtime flag
        /// and converts it to an entity. The entity is linked to the attached folder through its
        /// Directory reference before the context is saved.
        /// </summary>
        internal static void ImportCSV(CSV csv, string dir)
        {
            lock (MTDB.privatedbLock)
            {
                using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
                {
                    mtdbEntities.Directories.Attach((LORRIRIA.Database.Directory)MTDB.DSRoot);
                    LORRIRIA.Database.DSDirectory curDir = MTDB.DSRoot;
                    if (!string.IsNullOrWhiteSpace(dir))
                        curDir = MTDB.CreateDirectory<LORRIRIA.Database.DSDirectory>(dir, MTDB.DSRoot, mtdbEntities);
                    List<Device.ReadingValue> readings = new List<Device.ReadingValue>();
                    foreach (Device.ReadingValue reading in csv.Readings)
                        readings.Add((Device.ReadingValue)reading);
                    LORRIRIA.Database.Dataset dataset = new Dataset(csv.Device, csv.Device.ReadingRate, (IList<Device.ReadingValue>)readings, csv.IsRealTime).ToDatasetEntity();
                    dataset.Directory = curDir;
                    mtdbEntities.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Returns null if the ID is missing or the dataset is in the recycle bin. Otherwise it
        /// deserializes the stored blob, appends any buffered realtime readings in the order they
        /// come back, and then compacts. That means deleting those points, rewriting blob, count
        /// and end time, and saving. Reading a realtime dataset therefore also folds its buffer.
        /// </summary>
        internal static Dataset GetDatasetByID(long id)
        {
            using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
            {
                IQueryable<LORRIRIA.Database.Dataset> queryable = mtdbEntities.Datasets.Include("RealTimePoints").Include("Data").Where<LORRIRIA.Database.Dataset>((Expression<Func<LORRIRIA.Database.Dataset, bool>>)(r => r.DirectoryID != MTDB.RecycleDSDirectory.DirectoryID));
                LORRIRIA.Database.Dataset dataset1 = queryable.FirstOrDefault<LORRIRIA.Database.Dataset>((Expression<Func<LORRIRIA.Database.Dataset, bool>>)(r => r.DatasetID == id));
                if (dataset1 == null)
                    return (Dataset)null;
                Dataset dataset2 = ((DatasetAlarmsStore)SerializerHelper.DeserializeFromDB(dataset1.Data.Data)).GetPopulatedDataset();
                LORRIRIA.Database.RealTimePoint[] realTimePointArray = dataset1.RealTimePoints.ToArray<LORRIRIA.Database.RealTimePoint>();
                if (realTimePointArray.Length != 0)
                {
                    foreach (LORRIRIA.Database.RealTimePoint realTimePoint in realTimePointArray)
                    {
                        Device.ReadingValue reading = (Device.ReadingValue)SerializerHelper.DeserializeFromDB(realTimePoint.Data);
                        dataset2.AddReading(reading);
                    }
                    foreach (LORRIRIA.Database.RealTimePoint realTimePoint in realTimePointArray)
                        mtdbEntities.DeleteObject((object)realTimePoint);
                    dataset1.Readings = dataset2.Readings.Count;
                    dataset1.Data.Data = SerializerHelper.SerializeToDB((object)dataset2);
                    dataset1.EndTime = dataset2.EndTime.ToUTCBinary();
                    ((IHaveDatabaseKey)dataset2).DatabaseKey = dataset1.DatasetID;
                    MTDB.DBImportDataset(dataset2, mtdbEntities, (LORRIRIA.Database.DSDirectory)null);
                    mtdbEntities.SaveChanges();
                }
                ((IHaveDatabaseKey)dataset2).DatabaseKey = id;
                return dataset2;
            }
        }

        /// <summary>
        /// Returns reports whose collection holds a view state for this dataset, ignoring view
        /// states whose dataset sits in the recycle bin. The filter is translated to SQL and
        /// materialized before the context closes.
        /// </summary>
        public static IEnumerable<LORRIRIA.Database.Report> GetReferencedReports(LORRIRIA.Database.Dataset dataset)
        {
            IEnumerable<LORRIRIA.Database.Report> reports = (IEnumerable<LORRIRIA.Database.Report>)null;
            lock (MTDB.privatedbLock)
            {
                using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
                {
                    mtdbEntities.Datasets.Attach(dataset);
                    long id = dataset.DatasetID;
                    reports = mtdbEntities.Reports.Where<LORRIRIA.Database.Report>((Expression<Func<LORRIRIA.Database.Report, bool>>)(r => r.Collection.DatasetViewStates.Where<LORRIRIA.Database.DatasetViewState>(a => a.Dataset.DirectoryID != MTDB.RecycleDSDirectory.DirectoryID).Select<LORRIRIA.Database.DatasetViewState, long>(m => m.Dataset.DatasetID).Contains<long>(id))).ToArray<LORRIRIA.Database.Report>();
                }
            }
            return reports;
        }

        /// <summary>
        /// Removes the dataset from the realtime alarm list. It then deletes its channels, view
        /// states and buffered points before the dataset row and its data row, so dependent rows go
        /// first. An audit entry is written last.
        /// </summary>
        private static void DBDeleteDataset(LORRIRIA.Database.Dataset set, LORRIRIA.Database.MTDBEntities db)
        {
            RealtimeDataset realtimeDataset = RealtimeAlarming.RealtimeDatasets.FirstOrDefault<RealtimeDataset>((Func<RealtimeDataset, bool>)(a => ((IHaveDatabaseKey)a.Dataset).DatabaseKey == set.DatasetID));
            if (realtimeDataset != null)
                RealtimeAlarming.RealtimeDatasets.Remove(realtimeDataset);
            foreach (LORRIRIA.Database.Channel channel in set.Channels.ToArray<LORRIRIA.Database.Channel>())
                db.Channels.DeleteObject(channel);
            foreach (LORRIRIA.Database.DatasetViewState datasetViewState in set.DatasetViewStates.ToArray<LORRIRIA.Database.DatasetViewState>())
                db.DatasetViewStates.DeleteObject(datasetViewState);
            IQueryable<LORRIRIA.Database.RealTimePoint> queryable = db.RealTimePoints.Where<LORRIRIA.Database.RealTimePoint>((Expression<Func<LORRIRIA.Database.RealTimePoint, bool>>)(r => r.DatasetID == set.DatasetID));
            if (queryable != null && queryable.Count<LORRIRIA.Database.RealTimePoint>() > 0)
            {
                foreach (LORRIRIA.Database.RealTimePoint realTimePoint in queryable)
                    db.DeleteObject((object)realTimePoint);
            }
            db.Datasets.DeleteObject(set);
            if (set.Data != null)
                db.Dataset_Data.DeleteObject(set.Data);
            Secure.WriteToAuditTrail(string.Format(AuditTrailRes.DeletedDatasetFormat, (object)set.GetFullString()));
        }

        /// <summary>
        /// Attaches the dataset to a fresh context and deletes it together with all its dependent
        /// rows under the lock.
        /// </summary>
        public static void DeleteDataset(LORRIRIA.Database.Dataset set)
        {
            lock (MTDB.privatedbLock)
            {
                using (LORRIRIA.Database.MTDBEntities db = MTDB.GetNewDBEntity())
                {
                    db.Attach((IEntityWithKey)set);
                    MTDB.DBDeleteDataset(set, db);
                    db.SaveChanges();
                }
            }
        }

        /// <summary>
        /// The caller's expression must be translatable by LINQ to Entities. Data and Directory are
        /// included and the results are materialized, so they stay readable after the context is
        /// disposed.
        /// </summary>
        public static IEnumerable<LORRIRIA.Database.Dataset> DSSearchWhere(Expression<Func<LORRIRIA.Database.Dataset, bool>> searchExpression)
        {
            IEnumerable<LORRIRIA.Database.Dataset> datasets = (IEnumerable<LORRIRIA.Database.Dataset>)null;
            using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
                datasets = (IEnumerable<LORRIRIA.Database.Dataset>)mtdbEntities.Datasets.Include("Data").Include("Directory").Where<LORRIRIA.Database.Dataset>(searchExpression).ToArray<LORRIRIA.Database.Dataset>();
            return datasets;
        }

        /// <summary>
        /// Report counterpart of DSSearchWhere, with the same translation requirement and the same
        /// eager loading.
        /// </summary>
        public static IEnumerable<LORRIRIA.Database.Report> RPTSearchWhere(Expression<Func<LORRIRIA.Database.Report, bool>> searchExpression)
        {
            IEnumerable<LORRIRIA.Database.Report> reports = (IEnumerable<LORRIRIA.Database.Report>)null;
            using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
                reports = (IEnumerable<LORRIRIA.Database.Report>)mtdbEntities.Reports.Include("Data").Include("Directory").Where<LORRIRIA.Database.Report>(searchExpression).ToArray<LORRIRIA.Database.Report>();
            return reports;
        }

        /// <summary>
        /// Deep-copies an object graph by serializing it with BinaryFormatter and deserializing it
        /// again; every object in the graph must be serializable.
        /// </summary>
        private static object Detach(object listToDetach)
        {
            object obj = (object)null;
            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize((Stream)memoryStream, listToDetach);
                memoryStream.Position = 0L;
                object graph = binaryFormatter.Deserialize((Stream)memoryStream);
                obj = graph;
            }
            return obj;
        }

        /// <summary>
        /// Wraps the single entity in an array and refreshes it.
        /// </summary>
        internal static void RefreshObjects(IEntityWithKey entity)
        {
            MTDB.RefreshObjects(new IEntityWithKey[] { entity });
        }

        /// <summary>Brackets a bulk activity (an import): folders are not refreshed until it ends; the import counters start from zero.</summary>
        internal static void StartActivity(bool start)
        {
            // Only the start of an activity clears the counters; the end leaves them so they can
            // still be read.
            if (start)
                MTDB.Reset();
            MTDB.IsNavigating = start;
        }

        /// <summary>
        /// Raises IsNavigating, clears each entity's change tracker so it can attach to a new
        /// context, and overwrites in-memory values from the store with StoreWins. Any exception is
        /// swallowed and leaves the objects as they were. IsNavigating is lowered after the catch
        /// either way.
        /// </summary>
        internal static void RefreshObjects(IEnumerable<IEntityWithKey> objects)
        {
            MTDB.IsNavigating = true;
            try
            {
                lock (MTDB.privatedbLock)
                {
                    using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
                    {
                        foreach (IEntityWithKey entityWithKey in objects)
                        {
                            (entityWithKey as IEntityWithChangeTracker).SetChangeTracker((IEntityChangeTracker)null);
                            mtdbEntities.Attach(entityWithKey);
                        }
                        mtdbEntities.Refresh(RefreshMode.StoreWins, (IEnumerable)objects);
                    }
                }
            }
            catch
            {
            }
            MTDB.IsNavigating = false;
        }

        /// <summary>
        /// Returns dir at once while IsNavigating is set. Otherwise it reloads the folder's
        /// subfolders and its datasets or reports, and refreshes those items from the store.
        /// Exceptions are swallowed. The same object is always returned.
        /// </summary>
        internal static LORRIRIA.Database.Directory RefreshDir(LORRIRIA.Database.Directory dir)
        {
            if (MTDB.IsNavigating)
                return dir;
            try
            {
                lock (MTDB.privatedbLock)
                {
                    using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
                    {
                        mtdbEntities.Directories.Attach(dir);
                        dir.Children.Load();
                        if (dir is LORRIRIA.Database.DSDirectory)
                        {
                            LORRIRIA.Database.DSDirectory dsDirectory = dir as LORRIRIA.Database.DSDirectory;
                            dsDirectory.Datasets.Load();
                            foreach (LORRIRIA.Database.Dataset entity in dsDirectory.Datasets)
                                mtdbEntities.Attach((IEntityWithKey)entity);
                            mtdbEntities.Refresh(RefreshMode.StoreWins, (IEnumerable)dsDirectory.Datasets);
                        }
                        else if (dir is LORRIRIA.Database.RPTDirectory)
                        {
                            LORRIRIA.Database.RPTDirectory rptDirectory = dir as LORRIRIA.Database.RPTDirectory;
                            rptDirectory.Reports.Load();
                            foreach (LORRIRIA.Database.Report entity in rptDirectory.Reports)
                                mtdbEntities.Attach((IEntityWithKey)entity);
                            mtdbEntities.Refresh(RefreshMode.StoreWins, (IEnumerable)rptDirectory.Reports);
                        }
                    }
                }
            }
            catch
            {
            }
            return dir;
        }

        /// <summary>
        /// Reads the annotation at the given index of a stored view state and returns it as a
        /// VSAnnotation.
        /// </summary>
        internal static VSAnnotation GetAnnotation(ViewStateBase state, int index)
        {
            VSAnnotation vsAnnotation = (VSAnnotation)null;
            using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
            {
                LORRIRIA.Database.Annotation annotation = mtdbEntities.Annotations.FirstOrDefault<LORRIRIA.Database.Annotation>((Expression<Func<LORRIRIA.Database.Annotation, bool>>)(a => a.DSVS_ID == state.DatabaseKey && a.DS_Index == (long)index));
                vsAnnotation = new VSAnnotation((int)annotation.DS_Index, annotation.AnnotationText);
            }
            return vsAnnotation;
        }

        /// <summary>
        /// Inserts a new annotation row for the view's key without checking whether one already
        /// exists at that index.
        /// </summary>
        internal static void ImportAnnotation(VSAnnotation a, ViewStateBase view)
        {
            using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
            {
                LORRIRIA.Database.Annotation entity = new LORRIRIA.Database.Annotation()
                {
                    AnnotationText = a.AnnotationText,
                    DS_Index = a.Index,
                    DSVS_ID = view.DatabaseKey
                };
                mtdbEntities.Annotations.AddObject(entity);
                mtdbEntities.SaveChanges();
            }
        }

        /// <summary>
        /// Makes the stored annotations match the view's. Each view annotation is added, or has its
        /// text updated, by index, and stored annotations with indexes absent from the view are
        /// removed. Stored {1:"a",2:"b"} with view {2:"c",3:"d"} gives 2→"c", 3 added, 1 removed.
        /// </summary>
        private static void UpdateAnnotations(LORRIRIA.Database.DatasetViewState state, ViewStateBase view)
        {
            foreach (VSAnnotation vsAnnotation in (IEnumerable<VSAnnotation>)view.Annotations.Values)
            {
                VSAnnotation a = vsAnnotation;
                LORRIRIA.Database.Annotation entity = state.Annotations.FirstOrDefault<LORRIRIA.Database.Annotation>((Func<LORRIRIA.Database.Annotation, bool>)(n => n.DS_Index == (long)a.Index));
                if (entity == null)
                {
                    state.Annotations.Add(new LORRIRIA.Database.Annotation()
                    {
                        DatasetViewState = state,
                        AnnotationText = a.AnnotationText,
                        DS_Index = a.Index
                    });
                }
                else if (entity.AnnotationText != a.AnnotationText)
                    entity.AnnotationText = a.AnnotationText;
            }
            // Removals are collected first, because removing from an entity collection while
            // enumerating it throws.
            List<LORRIRIA.Database.Annotation> annotationList = new List<LORRIRIA.Database.Annotation>();
            foreach (LORRIRIA.Database.Annotation annotation in state.Annotations)
            {
                if (!view.Annotations.ContainsKey((int)annotation.DS_Index))
                    annotationList.Add(annotation);
            }
            foreach (LORRIRIA.Database.Annotation annotation in annotationList)
                state.Annotations.Remove(annotation);
        }

        /// <summary>
        /// Loads every property row and matches in memory, comparing the name without case and the
        /// hash exactly. It adds a row only when no row has both; the same name with a different
        /// hash therefore gets a second row.
        /// </summary>
        internal static void AddSecureAdminPass(string adminUsername, string hashedPassword)
        {
            using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
            {
                if (!mtdbEntities.Properties.ToArray<LORRIRIA.Database.Property>().Any<LORRIRIA.Database.Property>((Func<LORRIRIA.Database.Property, bool>)(a =>
                {
                    if (a.PropertyName.Equals(Resources.SecureAdminKey + adminUsername, StringComparison.InvariantCultureIgnoreCase))
                        return a.PropertyValue.Equals(hashedPassword);
                    return false;
                })))
                {
                    mtdbEntities.Properties.AddObject(new LORRIRIA.Database.Property()
                    {
                        PropertyName = Resources.SecureAdminKey + adminUsername,
                        PropertyValue = hashedPassword
                    });
                    mtdbEntities.SaveChanges();
                }
            }
        }

        /// <summary>
        /// True when any property name contains the admin key text.
        /// </summary>
        internal static bool CheckIfAdminCredentialsExist()
        {
            bool exists = false;
            using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
                exists = mtdbEntities.Properties.ToArray<LORRIRIA.Database.Property>().Any<LORRIRIA.Database.Property>((Func<LORRIRIA.Database.Property, bool>)(a => a.PropertyName.Contains(Resources.SecureAdminKey)));
            return exists;
        }

        /// <summary>
        /// Matches the exact, case-sensitive name built from the key and the username, then the
        /// stored value.
        /// </summary>
        internal static bool CheckIfSecureCredentialsExist(string username, string password)
        {
            bool exists = false;
            using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
                exists = mtdbEntities.Properties.ToArray<LORRIRIA.Database.Property>().Any<LORRIRIA.Database.Property>((Func<LORRIRIA.Database.Property, bool>)(a =>
                {
                    if (a.PropertyName.Equals(Resources.SecureAdminKey + username))
                        return a.PropertyValue.Equals(password);
                    return false;
                }));
            return exists;
        }

        /// <summary>
        /// Matches on the value alone, across every property row whatever its name.
        /// </summary>
        internal static bool VerifySecurePass(string hashPassword)
        {
            bool exists = false;
            using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
                exists = mtdbEntities.Properties.ToArray<LORRIRIA.Database.Property>().Any<LORRIRIA.Database.Property>((Func<LORRIRIA.Database.Property, bool>)(a => a.PropertyValue.Equals(hashPassword)));
            return exists;
        }

        /// <summary>
        /// Changes the value only when the name and the old value both match; otherwise it returns
        /// without saving.
        /// </summary>
        internal static void UpdateSecureAdminPass(string superadmin, string oldPass, string newHash)
        {
            using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
            {
                LORRIRIA.Database.Property property = mtdbEntities.Properties.ToArray<LORRIRIA.Database.Property>().FirstOrDefault<LORRIRIA.Database.Property>((Func<LORRIRIA.Database.Property, bool>)(a =>
                {
                    if (a.PropertyName.Equals(Resources.SecureAdminKey + superadmin))
                        return a.PropertyValue.Equals(oldPass);
                    return false;
                }));
                if (property == null)
                    return;
                property.PropertyValue = newHash;
                mtdbEntities.SaveChanges();
            }
        }

        /// <summary>
        /// Deletes the row only when the name and the value both match; otherwise it does nothing.
        /// </summary>
        internal static void DeleteSecureAdminPass(string username, string pass)
        {
            using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
            {
                LORRIRIA.Database.Property entity = mtdbEntities.Properties.ToArray<LORRIRIA.Database.Property>().FirstOrDefault<LORRIRIA.Database.Property>((Func<LORRIRIA.Database.Property, bool>)(a =>
                {
                    if (a.PropertyName.Equals(Resources.SecureAdminKey + username))
                        return a.PropertyValue.Equals(pass);
                    return false;
                }));
                if (entity == null)
                    return;
                mtdbEntities.DeleteObject((object)entity);
                mtdbEntities.SaveChanges();
            }
        }

        /// <summary>
        /// Creates the Health-Check property row on first use, then overwrites its value with the
        /// given JSON.
        /// </summary>
        public static void SaveUsageStatistics(string statJson)
        {
            using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
            {
                LORRIRIA.Database.Property property = mtdbEntities.Properties.FirstOrDefault<LORRIRIA.Database.Property>((Expression<Func<LORRIRIA.Database.Property, bool>>)(a => a.PropertyName == "Health-Check"));
                if (property == null)
                {
                    property = new LORRIRIA.Database.Property()
                    {
                        PropertyName = "Health-Check"
                    };
                    mtdbEntities.Properties.AddObject(property);
                }
                property.PropertyValue = statJson;
                mtdbEntities.SaveChanges();
            }
        }

        /// <summary>
        /// Returns the Health-Check value, or null if it was never saved.
        /// </summary>
        public static string LoadUsageStatistics()
        {
            using (LORRIRIA.Database.MTDBEntities mtdbEntities = MTDB.GetNewDBEntity())
            {
                LORRIRIA.Database.Property property = mtdbEntities.Properties.FirstOrDefault<LORRIRIA.Database.Property>((Expression<Func<LORRIRIA.Database.Property, bool>>)(a => a.PropertyName == "Health-Check"));
                if (property == null)
                    return (string)null;
                return property.PropertyValue;
            }
        }

        #endregion
    }
}
