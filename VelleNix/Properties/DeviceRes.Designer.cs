namespace VelleNix.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>Strongly typed access to the DeviceRes.resx strings.</summary>
    public class DeviceRes
    {
        private static ResourceManager resourceMan;

        public static ResourceManager ResourceManager => resourceMan ??= new ResourceManager("VelleNix.Properties.DeviceRes", typeof(DeviceRes).Assembly);

        public static CultureInfo Culture { get; set; }

        public static string TempDesc => ResourceManager.GetString("TempDesc", Culture);
        public static string RHTempDesc => ResourceManager.GetString("RHTempDesc", Culture);
    }
}
