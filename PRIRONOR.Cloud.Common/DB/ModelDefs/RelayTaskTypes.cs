/*
 * Lists the kinds of task a relay can be asked to carry out, by name only.
 */
namespace PRIRONOR.Cloud.Common.DB.ModelDefs {
	/// <summary>
	/// All possible relay task types
	/// </summary>
	public enum RelayTaskTypes {
		/// <summary>
		/// Value zero, so a default-initialised task type reads as Unknown.
		/// </summary>
		Unknown,
		ClaimRelay,
		ReleaseRelay,
		RenameRelay,
		ClaimLogger,
		ReleaseLogger,
		SendUpdateAll,
		RenameLogger,
		StopLogger,
		StartLogger,
		Reboot,
		InstallUpdate,
		UpdateNextReboot,
		UploadLog,
		WriteToLog,
		ChangeTimeZone,
	}
}
