/*
 * Upgrades an encrypted SQLite database kept in the preferences folder when the copy shipped in
 * the install folder carries a higher version. CheckForUpgrade compares the VERSION values read by
 * GetVersion and calls CheckDBSchema only when the install copy is strictly newer. CheckDBSchema
 * copies the install database to a ".backup" file and compares table and column names between the
 * two databases. When they differ, it inserts every row from the preferences database into the
 * backup and then swaps the backup into place. GetTableNames feeds both the version check and the
 * schema comparison.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using VelleNix;
using LORRIRIA;
using MTCommon.Extensions;
using System.ComponentModel;

namespace LORRIRIA
{
    static class DBHelper
    {
        /// <summary>
        /// Both connections use the same password hash, so the install and preference databases
        /// must be encrypted with one key. Here "localDb" is the ".backup" copy of the install
        /// database, which holds the newer schema. "appDb" is the user's current database, which
        /// supplies the data.
        /// </summary>
        internal static void CheckDBSchema(string dbName, string installDir, byte[] hash)
        {
            string prefFolder = Preferences.PrefDir + dbName;
            string localDbName = installDir + dbName;
            bool cont = false;

            // With either file absent there is nothing to merge, so the method leaves without
            // touching any file.
            if (!File.Exists(localDbName) || !File.Exists(prefFolder))
               return;

            Console.WriteLine("Upgrading " + dbName + " database to most recent schema...");
            
            SQLiteConnection appDb = null, localDb = null;

            try
            {
                File.Copy(localDbName, prefFolder + ".backup", true);//save a backup in the application data DB folder

                using (appDb = new SQLiteConnection("Data Source=" + prefFolder))
                {
                    appDb.SetPassword(hash);
                    using (localDb = new SQLiteConnection("Data Source=" + prefFolder + ".backup"))
                    {
                        localDb.SetPassword(hash);

                        appDb.Open();
                        localDb.Open();

                        SQLiteCommand deleteCommand = new SQLiteCommand(localDb);

                        var localTableNames = GetTableNames(localDb); //table names for the most recent schema. This will be used to copy the data from one table to the new table.

                        var appTableNames = GetTableNames(appDb);
                        // The table name sets must match exactly in both directions, so an extra
                        // table on either side forces the full copy.
                        if (localTableNames.Any(i => !appTableNames.Contains(i)) || appTableNames.Any(i => !localTableNames.Contains(i)))// either database contains a name that the other doesnt
                            cont = true; //a table is missing, we need to copy all the tables, if it is missing one of our table names

                        if (!cont)
                            foreach (var table in localTableNames)
                            {
                                if (appTableNames.Contains(table))
                                {
                                    // The restriction array filters by table name only, so each
                                    // result holds one row per column of that table.
                                    System.Data.DataTable schemaTbl = localDb.GetSchema("COLUMNS", new string[] { null, null, table });
                                    System.Data.DataTable appTbl = appDb.GetSchema("COLUMNS", new string[] { null, null, table });
                                    // Columns match when the counts are equal and every backup
                                    // column name also appears in the old table. A renamed column
                                    // with an unchanged count is still caught by the name check.
                                    if (schemaTbl.Rows.Count != appTbl.Rows.Count || schemaTbl.Rows.OfType<DataRow>().Any(
                                        r => !appTbl.Rows.OfType<DataRow>().Any(r2 => r2["COLUMN_NAME"].ToString() == r["COLUMN_NAME"].ToString()))) // or the column names differ
                                        cont = true;

                                    // These deletes act on the backup copy and run only while this
                                    // comparison loop runs, which it does only when the table
                                    // names matched.
                                    if (table == "DeviceRecords" || table == "VelleNix" || table == "Schedules" || table == "ScheduleActions")
                                    {
                                        // these entries have default data, and need to be deleted.
                                        deleteCommand.CommandText = string.Format("DELETE FROM {0}", table);
                                        deleteCommand.ExecuteNonQuery();
                                    }
                                }
                            }

                        if (cont)
                        {
                            Console.WriteLine("Updating...");

                            SQLiteCommand insertCommand = new SQLiteCommand(localDb);

                            foreach (var table in localTableNames)
                            {
                                if (!appTableNames.Contains(table))
                                    continue;
                                // With AcceptChangesDuringFill off, filled rows stay in the Added
                                // state, so the Update call later sends each of them through
                                // InsertCommand as a new row.
                                SQLiteDataAdapter tableDataAdapter = new SQLiteDataAdapter("SELECT * from " + table, appDb) { AcceptChangesDuringFill = false };
                                SQLiteDataAdapter internalAdapter = new SQLiteDataAdapter("SELECT * from " + table, localDb) { AcceptChangesDuringFill = false };

                                SQLiteCommandBuilder cb = new SQLiteCommandBuilder(internalAdapter);

                                DataTable dataTbl = new DataTable();
                                tableDataAdapter.Fill(dataTbl);

                                DataTable schemaTbl = new DataTable();
                                // The column list comes from the backup, which has the new schema,
                                // so columns added in the new version appear here and columns
                                // dropped from it do not.
                                schemaTbl = internalAdapter.FillSchema(schemaTbl, SchemaType.Mapped);

                                string pColumnNames = string.Empty;
                                string param = string.Empty;

                                int step = 0;
                                insertCommand.Parameters.Clear();
                                // Only columns present in both tables are copied; new-only columns
                                // take their defaults. For example, a new schema [Id, Name, Extra]
                                // and old data [Id, Name] give "[Id], [Name]" and "@Id, @Name".
                                foreach (DataColumn schemaCol in schemaTbl.Columns)
                                {
                                    if (dataTbl.Columns.Contains(schemaCol.ColumnName))
                                    {
                                        if (step > 0)
                                        {
                                            pColumnNames += ", ";
                                            param += ", ";
                                        }

                                        // This branch yields the same bracketed name as the else
                                        // branch.
                                        if (schemaCol.ColumnName.Equals("ElementType"))
                                            pColumnNames += schemaCol.ColumnName.Replace("ElementType", "[ElementType]");
                                        else
                                            pColumnNames += "[" + schemaCol.ColumnName + "]";

                                        param += "@" + schemaCol.ColumnName;
                                        // The DbType comes from converting the .NET type name with
                                        // the enum's converter, for example "Int64" becomes
                                        // DbType.Int64. A byte[] column maps to "Binary" because
                                        // its type name is not a DbType member. The source column
                                        // is the column name, so Update binds each row's value by
                                        // name.
                                        insertCommand.Parameters.Add(new SQLiteParameter("@" + schemaCol.ColumnName, (DbType)TypeDescriptor.GetConverter(new SQLiteParameter().DbType).ConvertFrom(schemaCol.DataType == typeof(byte[]) ? "Binary" : schemaCol.DataType.Name), schemaCol.ColumnName));
                                        ++step;
                                    }
                                }

                                insertCommand.CommandText = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", table, pColumnNames, param);
                                internalAdapter.InsertCommand = insertCommand;

                                // Removing the old "Group_0" group row and "Version" row before
                                // inserting keeps the backup's own rows for those keys. In the
                                // VelleNix table, the copied data then cannot overwrite the new
                                // version.
                                if (table == "Groups")
                                    TossRow(dataTbl, 1, "Group_0");
                                else if (table == "VelleNix")
                                    TossRow(dataTbl, 1, "Version");

                                internalAdapter.Update(dataTbl);
                            }
                            // Both connections are closed before the file copies so the database
                            // files are not held open while they are replaced.
                            localDb.Close();
                            appDb.Close();

                            // The old database is kept as ".old", the merged backup overwrites it,
                            // and then the temporary ".backup" file is removed.
                            File.Copy(prefFolder, prefFolder + ".old", true); //save a backup of the old database
                            File.Copy(prefFolder + ".backup", prefFolder, true);
                            File.Delete(prefFolder + ".backup");
                        }

                        return;
                    }
                }
            }
            catch
            {
                // Any failure is swallowed after an optional debugger break, leaving the
                // preference database as it was unless the swap had already begun.
                if (System.Diagnostics.Debugger.IsAttached)
                    System.Diagnostics.Debugger.Break();
                return;
            }
            finally
            {
                Console.WriteLine("Database upgrade successful");
            }
        }

        /// <summary>
        /// Removes at most the first row whose value in column "col" equals the given object. It
        /// does nothing when that column index is out of range or no row matches. Equals on the
        /// boxed cell compares string content, so "Version" matches a text cell holding "Version".
        /// </summary>
        static void TossRow(DataTable dataTbl, int col, object itemToToss)
        {
            if (col >= dataTbl.Columns.Count)
                return;

            DataRow rowToToss = null;
            foreach (DataRow row in dataTbl.Rows)
                if (row.ItemArray[col].Equals(itemToToss))
                {
                    rowToToss = row;
                    break;
                }

            if (rowToToss != null)
                dataTbl.Rows.Remove(rowToToss);
        }

        /// <summary>
        /// On first run the install database is copied into the preference folder and its
        /// permissions are reset. Later runs upgrade only on a strictly higher install version:
        /// preferences at 3 and install at 4 triggers CheckDBSchema, while 4 and 4 does nothing.
        /// </summary>
        internal static void CheckForUpgrade(string fileName, string installDir, byte[] hash)
        {
            string localDbName = installDir + fileName;
            if (!Directory.Exists(Preferences.PrefDir))
                Directory.CreateDirectory(Preferences.PrefDir);

            if (File.Exists(localDbName))
            {
                if (!File.Exists(Preferences.PrefDir + fileName))
                {
                    File.Copy(localDbName, Preferences.PrefDir + fileName);
                    Helpers.ResetFilePermissions(Preferences.PrefDir + fileName);
                }
                else
                {
                    int currentVersion = GetVersion(Preferences.PrefDir + fileName, hash);
                    if (GetVersion(localDbName, hash) > currentVersion)
                        CheckDBSchema(fileName, installDir, hash);
                }
            }
        }

        /// <summary>
        /// Returns 0 for a missing file or a database without a VelleNix table. Such an install
        /// copy can therefore never trigger an upgrade.
        /// </summary>
        internal static int GetVersion(string dbName, byte[] hash)
        {
            if (!File.Exists(dbName))
                return 0;

            SQLiteConnection sqliteConnection = new SQLiteConnection("Data Source=" + dbName);
            sqliteConnection.SetPassword(hash);//the database is encrypted
            sqliteConnection.Open();

            // check for VelleNix table before checking for version
            if (!GetTableNames(sqliteConnection).Contains("VelleNix"))
            {
                sqliteConnection.Close();
                return 0;
            }

            var sqliteCommand = (SQLiteCommand)sqliteConnection.CreateCommand();
            sqliteCommand.CommandText = "SELECT VERSION from VelleNix";
            // ExecuteScalar reads the first row's VERSION cell, and int.Parse requires it to hold
            // a plain integer.
            string version = sqliteCommand.ExecuteScalar().ToString();
            sqliteConnection.Close();
            return int.Parse(version);
        }

        /// <summary>
        /// The reader is loaded fully into a DataTable before returning, so the query runs once.
        /// The lazy Select only re-reads the in-memory rows on each later Contains or Any call.
        /// </summary>
        private static IEnumerable<string> GetTableNames(SQLiteConnection conn)
        {
            SQLiteCommand dbCmd = conn.CreateCommand();
            dbCmd.CommandText = "SELECT name FROM sqlite_master WHERE type='table';";
            DataTable dt = new DataTable();
            dt.Load(dbCmd.ExecuteReader());
            DataRow[] dr = dt.Select();
            return dr.Select(m => m.ItemArray[0].ToString());
        }
    }
}
