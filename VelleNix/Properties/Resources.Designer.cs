namespace VelleNix.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>Strongly typed access to the Resources.resx strings.</summary>
    public class Resources
    {
        private static ResourceManager resourceMan;

        public static ResourceManager ResourceManager => resourceMan ??= new ResourceManager("VelleNix.Properties.Resources", typeof(Resources).Assembly);

        public static CultureInfo Culture { get; set; }

        public static string Me => ResourceManager.GetString("Me", Culture);
        public static string NotMe => ResourceManager.GetString("NotMe", Culture);
        public static string Nobody => ResourceManager.GetString("Nobody", Culture);
        public static string DownloadingNumFormat => ResourceManager.GetString("DownloadingNumFormat", Culture);
    }
}
