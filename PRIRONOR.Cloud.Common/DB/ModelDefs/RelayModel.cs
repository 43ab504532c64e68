namespace PRIRONOR.Cloud.Common.DB.ModelDefs {
	/// <summary>
	/// AllAccess relay models
	/// </summary>
	public enum RelayModel {
		/// <summary>
		/// Unknown is 0, the value of an uninitialized field.
		/// </summary>
		Unknown,
		PiKit,
	}
}
