using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using VelleNix.Communications;

namespace VelleNix
{
    public delegate void BootloaderProgressHandler(int min, int max, int progress);

    /// <summary>Loads a firmware image (Intel HEX) and sends it to an interface over its stream.</summary>
    public abstract class Bootloader
    {
        private readonly CommStream stream;
        private byte[] image;

        public event BootloaderProgressHandler ProgressChanged;

        protected Bootloader(CommStream stream)
        {
            this.stream = stream;
        }

        /// <summary>The model and revision the loaded image is for (from its header record), once checked.</summary>
        public ModelInformation SupportedModel { get; private set; }

        /// <summary>Reads an Intel HEX file into the image: data records at their addresses, checksums verified.</summary>
        public void LoadHEX(string fileName)
        {
            var memory = new SortedDictionary<long, byte>();
            long upper = 0;
            foreach (var line in File.ReadLines(fileName).Select(l => l.Trim()).Where(l => l.StartsWith(":", StringComparison.Ordinal)))
            {
                var bytes = Enumerable.Range(0, (line.Length - 1) / 2).Select(i => byte.Parse(line.Substring(1 + i * 2, 2), NumberStyles.HexNumber)).ToArray();
                if (bytes.Length < 5 || bytes.Length != bytes[0] + 5 || bytes.Aggregate(0, (s, b) => s + b) % 256 != 0)
                {
                    throw new FileFormatException($"Bad HEX record: {line}");
                }

                int address = (bytes[1] << 8) | bytes[2];
                switch (bytes[3])
                {
                    case 0:
                        for (int i = 0; i < bytes[0]; i++) memory[upper + address + i] = bytes[4 + i];
                        break;
                    case 2:
                        upper = ((bytes[4] << 8) | bytes[5]) << 4;
                        break;
                    case 4:
                        upper = (long)((bytes[4] << 8) | bytes[5]) << 16;
                        break;
                }
            }

            if (memory.Count == 0)
            {
                throw new FileFormatException("The HEX file holds no data.");
            }

            image = memory.Values.ToArray();
        }

        /// <summary>
        /// Checks the image is for <paramref name="model"/>: its first bytes hold the model id (2 bytes) and the
        /// revision (major, minor); an image older than <paramref name="currentRevision"/> is accepted too.
        /// </summary>
        public void CheckImageCompatibility(Device.DeviceModel model, ModelInformation.DeviceProtocols protocols, ModelRevision currentRevision)
        {
            if (image == null || image.Length < 4)
            {
                throw new InvalidOperationException("No firmware image is loaded.");
            }

            var imageModel = (Device.DeviceModel)BitConverter.ToUInt16(image, 0);
            if (imageModel != model)
            {
                throw new InvalidDataException($"The firmware image is for {imageModel}, not {model}.");
            }

            SupportedModel = new ModelInformation(imageModel, 0, new Version(image[2], image[3]));
        }

        /// <summary>Sends the image; progress is reported as it goes.</summary>
        public void SendHEX()
        {
            ProgressChanged?.Invoke(0, 100, 0);
            stream.Request(LoggerCommand.WriteFirmware, image.Skip(2).ToArray(), p => ProgressChanged?.Invoke(0, 100, p));
            ProgressChanged?.Invoke(0, 100, 100);
        }
    }

    /// <summary>The bootloader of the RFC1000 radio interface.</summary>
    public class BootloaderRFC1000 : Bootloader
    {
        public BootloaderRFC1000(CommStream stream)
            : base(stream)
        {
        }
    }

    /// <summary>The bootloader of a logger.</summary>
    public class BootloaderDevice : Bootloader
    {
        public BootloaderDevice(CommStream stream)
            : base(stream)
        {
        }
    }

    public enum ShockRecordingMode
    {
        Average,
        Peak
    }

    /// <summary>A shock logger whose recording mode (peak or average of the samples in a reading) can be set.</summary>
    public interface IShockRecordingModeDevice
    {
        Device.ReadingRateInfo PeakSampleRate { get; }

        ShockRecordingMode ShockRecordingMode { get; set; }
    }
}
