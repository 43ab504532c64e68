namespace PRIRONOR.Cloud.Common.DB.ModelDefs {
	/// <summary>
	/// Values follow declaration order, so inserting a stage renumbers every member after it.
	/// </summary>
	public enum AcctMigrationStatus : byte {
		None,

		// MT4 has migrated so that the settings will contain the new AES-256 DES-EDE3-CBC key
		TwxToSql_MT4Migrated,

		// The client DLL has performed the password reset
		TwxToSql_ResettingPassword,

		// The username and password have been imported from TWX
		TwxToSql_MigrationComplete,

		/// <summary>
		/// Unknown takes 255, the byte maximum. New stages numbered after MigrationComplete must
		/// stay below it.
		/// </summary>
		Unknown = 255
	}
}
