using System;

namespace PRIRONOR.Cloud.DB.API.ApiData
{
	/// <summary>
	/// Copies of this struct share the ModelBytes and ConfigBytes arrays, so editing their bytes
	/// affects all copies.
	/// </summary>
	public struct DownloadableDataSeries
	{
		//	The following attrbutes are properties of the series as a whole:  they're
		//	constant across all readings with the series.
		//	
		public	string		SerialNum;

		public	int			NumReadings;

		public	DateTime	NewestTimestamp;
		public	DateTime	OldestTimestamp;

		public	byte[]		ModelBytes;

		//	Channel configuration as transmitted from the device.
		public	byte[]		ConfigBytes;
	}
}
