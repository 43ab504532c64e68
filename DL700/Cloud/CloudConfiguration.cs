using System;

namespace LORRIRIA.Cloud
{
    /// <summary>
    /// Model class for holding the config file data for the cloud data.
    /// </summary>
    [Serializable]
    public sealed class CloudConfiguration
    {
        /// <summary>
        /// A new configuration has empty, non-null credentials and unlimited upload retries, so it
        /// starts out disabled.
        /// </summary>
        private bool _useCustomServer = false;
        private string _username = string.Empty;
        private string _key = string.Empty;
        private string _customServerAndPort = string.Empty;   // this is a string of the host name and port number.
        private bool _unlimitedUploadRetries = true;
        /// <summary>
        /// Initializes a new instance of the <see cref="CloudConfiguration"/> class.
        /// </summary>
        public CloudConfiguration()
        {
        }

        #region Properties

        /// <summary>
        /// Returns true if a key is specified
        /// </summary>
        public bool IsEnabled
        {
            // Only the key decides this. A username alone, or a key that is null or all spaces,
            // leaves the configuration disabled.
            get { return !String.IsNullOrWhiteSpace(Key); }
        }

        public string Username
        {
            get { return _username; }
            set { _username = value; }
        }

        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        public bool UseCustomServer
        {
            get { return _useCustomServer; }
            set { _useCustomServer = value; }
        }

        public string CustomServerAndPort
        {
            // Host and port are kept together in one unparsed string. The setter does not validate
            // it.
            get { return _customServerAndPort; }
            set { _customServerAndPort = value; }
        }

        public bool UnlimitedUploadRetries
        {
            get { return _unlimitedUploadRetries; }
            set { _unlimitedUploadRetries = value; }
        }
        #endregion Properties
    }
}
