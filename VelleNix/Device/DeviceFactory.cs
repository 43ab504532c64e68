using System;
using System.Collections.ObjectModel;
using System.Linq;
using VelleNix.Communications;

namespace VelleNix
{
    /// <summary>Makes the device of the right kind for a logger's model, and keeps the attached devices.</summary>
    public static class DeviceFactory
    {
        private static readonly object devicesLock = new object();

        /// <summary>Subtype bit of the models that have a display.</summary>
        public const uint DisplaySubtypeFlag = 0x80;

        /// <summary>Subtype bit of the wireless board loggers (with a buzzer).</summary>
        public const uint BoardWSubtypeFlag = 0x40;

        public static ObservableCollection<Device> Devices { get; } = new ObservableCollection<Device>();

        public static Device Create(ModelInformation model, DeviceConfiguration config, CommStream stream)
        {
            var name = model.Model.ToString();
            if (name.Contains("PR140") || name.Contains("_PR_")) return new PR140(model, config, stream);
            if (name.StartsWith("OctPro", StringComparison.Ordinal)) return new Communications.OctPro.OctProAnalog(model, config, stream);
            if (name.StartsWith("CTL", StringComparison.Ordinal)) return new CTL2000(model, config, stream);
            if (model.Model == Device.DeviceModel.DL5052A) return new DL5052A(model, config, stream);
            if ((model.Subtype & DisplaySubtypeFlag) != 0) return new Device_2000Series(model, config, stream);
            return new Device_1000R(model, config, stream);
        }

        internal static void Add(Device device)
        {
            lock (devicesLock)
            {
                if (!Devices.Contains(device)) Devices.Add(device);
            }
        }

        internal static void Remove(Device device)
        {
            lock (devicesLock)
            {
                Devices.Remove(device);
            }
        }
    }
}
