namespace PRIRONOR.Cloud.DB.API
{
	public enum ConnectionStates
	{
		//	Hasn't tried
		NeverConnected,
	
		FailedToConnect,

		//	The device is now connected and ready for commands or log transfers.
		Connected,

		//	Device has disconnected and isn't available for use.
		Disconnected,

		//	Login to the server under way
		Connecting
	}
			
	/// <summary>
	/// Return true to abort. It is polled about every 10 ms while a request waits.
	/// </summary>
	public delegate bool LoginAbortDelegate();
}
