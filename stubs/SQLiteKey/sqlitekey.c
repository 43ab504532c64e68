/* Stand-in for SQLite's encryption, for the test runs under Mono only: the Linux build of System.Data.SQLite's
   SQLite.Interop has no sqlite3_key/sqlite3_rekey, so the program's local database (which MTDB opens with a password)
   could not open. These accept the key and leave the file unencrypted. The test build compiles this file into
   libsqlitekey.so and maps the two entry points to it (System.Data.SQLite.dll.config); the program is unchanged. */
int sqlite3_key(void *db, const void *key, int length) { return 0; }
int sqlite3_rekey(void *db, const void *key, int length) { return 0; }
