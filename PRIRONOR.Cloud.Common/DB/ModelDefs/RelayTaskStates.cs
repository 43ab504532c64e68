namespace PRIRONOR.Cloud.Common.DB.ModelDefs {
	/// <summary>
	/// All possible states a task can be in
	/// </summary>
	public enum RelayTaskStates {
		/// <summary>
		/// Unknown is 0. Appending new states keeps existing numeric values.
		/// </summary>
		Unknown,
		Completed,
		Pending,
		ProcessCommandSent,
		Processed,
		Failed,
    }
}
