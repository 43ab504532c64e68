/*
 * Binds a device to a folder string. Both are fixed at construction, and SerialNumber reads the
 * device's serial on each access.
 */
namespace LORRIRIA {
    using VelleNix;

    public class RealTimeDeviceSaveFolderPair {
        private readonly Device _device;
        private readonly string _saveFolder;

        public RealTimeDeviceSaveFolderPair(Device device, string folder) {
            _device = device;
            _saveFolder = folder;
        }

        public Device Device { get { return this._device; } }
        public string SaveFolder { get { return this._saveFolder; } }
        public string SerialNumber { get { return this._device.SerialNumber; } }
    }
}
