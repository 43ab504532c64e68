using PRIRONOR.Cloud.Common;
using PRIRONOR.Cloud.Common.DB;
using PRIRONOR.Cloud.DB.API;

namespace LORRIRIA.Cloud
{
    /// <summary>
    /// Holds the program's one cloud account connection, talking to the server the cloud preferences name.
    /// </summary>
    public static class CloudManager
    {
        /// <summary>
        /// Created once, on first use of the class, with the server the preferences name at that
        /// moment. UpdateServerConfig replaces the server later. The client version sent is this
        /// assembly's version.
        /// </summary>
        public static MT4Api Manager { get; } = new MT4Api(CreateServer(), typeof(CloudManager).Assembly.GetName().Version);

        /// <summary>
        /// Points the manager at the server of the current cloud preferences (custom server and port, or the brand's cloud service).
        /// </summary>
        public static void UpdateServerConfig()
        {
            // Setting Server logs out first, so the user must log in again after a change of
            // server.
            Manager.Server = CreateServer();
        }

        /// <summary>
        /// Forgets the cloud key, so the next login needs the user's password.
        /// </summary>
        public static void ClearConfiguration(bool save)
        {
            var config = Preferences.CloudConfiguration;
            // The change is stored only by writing the configuration back. With save false it is
            // not written back here.
            config.Key = string.Empty;
            if (save)
                Preferences.CloudConfiguration = config;
        }

        private static ServerInterface CreateServer()
        {
            var config = Preferences.CloudConfiguration;
            // Order of choice: a custom server when enabled and not blank, then the private
            // label's cloud URL, then production. Only the label URL's scheme, host and port are
            // kept. A malformed label URL makes new Uri throw.
            if (config.UseCustomServer && !string.IsNullOrWhiteSpace(config.CustomServerAndPort))
                return new ServerInterface(DbAuth.Clients.MT4, config.CustomServerAndPort);
            var cloudUrl = PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.CloudUrl;
            if (!string.IsNullOrWhiteSpace(cloudUrl))
                return new ServerInterface(DbAuth.Clients.MT4, new System.Uri(cloudUrl).GetLeftPart(System.UriPartial.Authority));
            return new ServerInterface(DbAuth.Clients.MT4, Servers.Environment.Production);
        }
    }
}
