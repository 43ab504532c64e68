namespace VelleNix.ServerCommunicationLibrary
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Class file to transfer data from the client to the server.
    /// </summary>
    struct ServerMessage
    {
        /// <summary>
        /// Get and Sets the UserName.
        /// </summary>
        internal string UserName { get; set; }

        /// <summary>
        /// Gets and Sets the Password.
        /// </summary>
        internal string Password { get; set; }

        /// <summary>
        /// Gets and Sets the start time.
        /// </summary>
        internal DateTime StartTime { get; set; }

        /// <summary>
        /// Gets and Sets the stop time.
        /// </summary>
        internal DateTime StopTime { get; set; }

        /// <summary>
        /// Gets and Sets the User Comment.
        /// </summary>
        internal string UserComment { get; set; }

        /// <summary>
        /// Gets and Sets the TimeZone IANA Key.
        /// </summary>
        internal int TimeZoneIANAKey { get; set; }

        /// <summary>
        /// Gets and Sets the Daylight Savings Rule.
        /// </summary>
        internal int DaylightSavingsRule { get; set; }

        /// <summary>
        /// Gets and Sets the Battery Level.
        /// </summary>
        internal int BatteryLevel { get; set; }

        /// <summary>
        /// Gets and Sets the Reading Count.
        /// </summary>
        internal int ReadingCount { get; set; }

        /// <summary>
        /// Gets and Sets the Download Date.
        /// </summary>
        internal DateTime DownloadDate { get; set; }

        /// <summary>
        /// Gets and Sets the Upload Date.
        /// </summary>
        internal DateTime UploadDate { get; set; }

        /// <summary>
        /// Gets and Sets the readings.
        /// </summary>
        internal List<ServerReading> Readings { get; set; }
    }
}
