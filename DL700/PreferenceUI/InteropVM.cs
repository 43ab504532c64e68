/*
 * Edits the interop service settings. Each property raises a change notification only when its
 * value differs. ServiceName, HTTPPort and UseHTTPS also rebuild the derived HTTP and named-pipe
 * addresses shown to the user. LoadSettings copies values from the application settings through
 * these same setters, so the addresses are rebuilt as values arrive. SaveChanges writes the values
 * back, storing the key in encrypted form. The two address properties are display values and are
 * not saved.
 */
using System;
using System.Security.Cryptography;

namespace LORRIRIA.PreferenceUI
{
    public class InteropVM : PrefsVM
    {
        string _ServiceName;

        public string ServiceName
        {
            get { return _ServiceName; }
            set 
            { 
                if (value == _ServiceName)
                    return;
                _ServiceName = value; 
                OnPropertyChanged("ServiceName");
                // A service name change affects both addresses, while port and scheme affect only
                // the HTTP one.
                UpdateNamedPipeAddress();
                UpdateHTTPAddress();
            }
        }

        string _UserName;

        public string UserName
        {
            get { return _UserName; }
            set 
            { 
                if (value == _UserName)
                    return;
                _UserName = value; 
                OnPropertyChanged("UserName");
            }
        }

        int _HTTPPort;

        public int HTTPPort
        {
            get { return _HTTPPort; }
            set 
            { 
                if (value == _HTTPPort)
                    return;
                _HTTPPort = value; 
                OnPropertyChanged("HTTPPort");
                UpdateHTTPAddress();
            }
        }

        bool _UseHTTPS;

        public bool UseHTTPS
        {
            get { return _UseHTTPS; }
            set 
            { 
                if (value == _UseHTTPS)
                    return;
                _UseHTTPS = value; 
                OnPropertyChanged("UseHTTPS");
                UpdateHTTPAddress();
            }
        }

        bool _EnableHTTP;

        public bool EnableHTTP
        {
            get { return _EnableHTTP; }
            set 
            { 
                if (value == _EnableHTTP)
                    return;
                _EnableHTTP = value; 
                OnPropertyChanged("EnableHTTP");
            }
        }

        bool _EnableNamedPipes;

        public bool EnableNamedPipes
        {
            get { return _EnableNamedPipes; }
            set 
            { 
                if (value == _EnableNamedPipes)
                    return;
                _EnableNamedPipes = value; 
                OnPropertyChanged("EnableNamedPipes");
            }
        }

        bool _EnableMaster;

        public bool EnableMaster
        {
            get { return _EnableMaster; }
            set 
            { 
                if (value == _EnableMaster)
                    return;
                _EnableMaster = value; 
                OnPropertyChanged("EnableMaster");
            }
        }

        string _Key;

        public string Key
        {
            get { return _Key; }
            set 
            {
                if (value == _Key)
                    return;
                _Key = value; 
                OnPropertyChanged("Key");
            }
        }

        void UpdateHTTPAddress()
        {
            string url = @"http{0}://127.0.0.1:{1}/{2}/";
            string s;
            if (UseHTTPS)
                s = "s";
            else
                s = string.Empty;

            // Uses the current values of all three inputs, so during LoadSettings the address is
            // rebuilt after each input is set and is complete once all three are loaded.
            HTTPAddress = string.Format(url, s, HTTPPort, ServiceName);
        }

        void UpdateNamedPipeAddress()
        {
            string url = @"net.pipe://localhost/{0}/";
            NamedPipeAddress = string.Format(url, ServiceName);
        }

        string _HTTPAddress;

        public string HTTPAddress
        {
            get { return _HTTPAddress; }
            set 
            { 
                if (value == _HTTPAddress)
                    return;
                _HTTPAddress = value; 
                OnPropertyChanged("HTTPAddress");
            }
        }

        string _NamedPipeAddress;

        public string NamedPipeAddress
        {
            get { return _NamedPipeAddress; }
            set 
            { 
                if (value == _NamedPipeAddress)
                    return;
                _NamedPipeAddress = value; 
                OnPropertyChanged("NamedPipeAddress");
            }
        }

        public override void SaveChanges()
        {
            // Only assigns into the settings object; nothing in this method calls Save on it.
            var settings = LORRIRIA.Properties.Settings.Default;
            settings.InteropServiceName = ServiceName;
            settings.InteropUserName = UserName;
            settings.InteropHTTPPort = HTTPPort;
            settings.InteropUseHTTPS = UseHTTPS;
            settings.InteropEnableHTTP = EnableHTTP;
            settings.InteropEnableNamedPipes = EnableNamedPipes;
            settings.InteropEnableMaster = EnableMaster;
            // Key goes through Extensions.Encrypt before storage, and LoadSettings reverses this
            // with Decrypt.
            settings.InteropPassword = Extensions.Encrypt(Key);
        }

        public override void LoadSettings()
        {
            var settings = LORRIRIA.Properties.Settings.Default;
            ServiceName = settings.InteropServiceName;
            UserName = settings.InteropUserName;
            HTTPPort = settings.InteropHTTPPort;
            UseHTTPS = settings.InteropUseHTTPS;
            EnableHTTP = settings.InteropEnableHTTP;
            EnableNamedPipes = settings.InteropEnableNamedPipes;
            EnableMaster = settings.InteropEnableMaster;
            // A stored value that fails to decrypt loads as an empty key instead of stopping the
            // load. Exceptions flagged by VelleNix.Utils.IsCriticalException are rethrown instead.
            // The other settings are assigned before this point, so they are loaded in either
            // case.
            try
            {
                Key = Extensions.Decrypt(settings.InteropPassword);
            }
            catch (Exception ex)
            {
                if (VelleNix.Utils.IsCriticalException(ex))
                    throw;
                Key = string.Empty;
            }
        }
    }
}
