using System.Collections.ObjectModel;
using VelleNix.Communications;

namespace VelleNix;

/// <summary>
/// Singleton Device Collection.
/// Use this to access all devices/stream providers in the application.
/// </summary>
internal static class DeviceCollection
{
	/// <summary>
	/// Observable collection of all devices.
	/// </summary>
	internal static ObservableCollection<Device> Devices = new ObservableCollection<Device>();

	/// <summary>
	/// Observable collection of all Stream Providers.
	/// </summary>
	internal static ObservableCollection<ICOMStreamProvider> StreamProviders = new ObservableCollection<ICOMStreamProvider>();
    /// <summary>
    /// Returns the IsMine flag of a MiWi device; any other device returns <c>true</c>.
    /// </summary>
    /// <param name="d">The device.</param>
    public static bool IsMiWiMine(Device d)
    {
        // Only MiWi devices carry the ownership flag. Every other device is treated as owned.
        if (d is MiWiDevice)
        {
            return ((MiWiDevice)d).IsMine;
        }

        return true;
    }
}
