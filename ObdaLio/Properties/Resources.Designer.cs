namespace ObdaLio.Properties
{
    using System.Globalization;
    using System.Resources;

    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("ObdaLio.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string Darker
        {
            get { return ResourceManager.GetString("Darker", Culture); }
        }

        internal static string Lighter
        {
            get { return ResourceManager.GetString("Lighter", Culture); }
        }

        internal static string InputCannotBeEmpty
        {
            get { return ResourceManager.GetString("InputCannotBeEmpty", Culture); }
        }

        internal static string AllLicenseInfoRequired
        {
            get { return ResourceManager.GetString("AllLicenseInfoRequired", Culture); }
        }

        internal static string MissingLicenseInformation
        {
            get { return ResourceManager.GetString("MissingLicenseInformation", Culture); }
        }

        internal static string Stop
        {
            get { return ResourceManager.GetString("Stop", Culture); }
        }

        internal static string StoppingEllipsis
        {
            get { return ResourceManager.GetString("StoppingEllipsis", Culture); }
        }

        internal static string Folders
        {
            get { return ResourceManager.GetString("Folders", Culture); }
        }

        internal static string SelectFolder
        {
            get { return ResourceManager.GetString("SelectFolder", Culture); }
        }
    }
}
