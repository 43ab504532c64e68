namespace PRIRONOR.Cloud.Common.DB.ModelDefs {
	/// <summary>
	/// Used to track the main state of the logger
	/// </summary>
	public enum LoggerStates : byte{
		/// <summary>
		/// Values are implicit and start at 0 in declaration order, so add new states at the end.
		/// </summary>
		Unknown,
		Disconnected,
		Stopped,
		Running,
		NoReadings,
		OptedOut,
		Connected,
	}
}
