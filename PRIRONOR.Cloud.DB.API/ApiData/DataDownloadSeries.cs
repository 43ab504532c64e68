using System;
using System.Collections.Generic;

namespace PRIRONOR.Cloud.DB.API.ApiData
{
	public class DataDownloadSeriesReading
	{
		public DateTime		Timestamp;

		//	The raw data
		public	byte[]		Data;

		//	Statuses.  Contains StatusWord_t[NumberOfChannels]
		public	byte[]		Statuses;
	}

	public class DataDownloadSeries
	{
		public	string		SerialNum;

		public	byte[]		ModelBytes;

		//	Channel configuration as transmitted from the device.
		public	byte[]		ConfigBytes;

		//	List of readings
		public	List<DataDownloadSeriesReading> Readings;

		public DataDownloadSeries()
		{
			// Created here so readings can be added at once; the byte arrays stay null until
			// assigned.
			Readings = new List<DataDownloadSeriesReading>();
		}
	}

}
