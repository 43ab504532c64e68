using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace VelleNix.Communications
{
    public delegate void LoggerEventHandler(Device device);

    /// <summary>An interface (USB port, radio) that loggers attach to and leave.</summary>
    public abstract class DeviceProviderBase : ICOMStreamProvider, IDisposable
    {
        private bool enabled = true;

        public event LoggerEventHandler LoggerAttached;
        public event LoggerEventHandler LoggerRemoved;

        protected DeviceProviderBase(CommStream stream)
        {
            Stream = stream;
        }

        public CommStream Stream { get; }

        public string Name => Stream?.Name;

        public string HardwareName => Stream?.HardwareName;

        public ObservableCollection<Device> Devices { get; } = new ObservableCollection<Device>();

        public int AttachedDevices => Devices.Count;

        public virtual bool Enabled
        {
            get => enabled;
            set => enabled = value;
        }

        protected void Attach(Device device)
        {
            Devices.Add(device);
            DeviceFactory.Add(device);
            LoggerAttached?.Invoke(device);
        }

        protected void Detach(Device device)
        {
            device.StopRealtime(); // its stream is gone: polling it would raise errors until the logger is back
            Devices.Remove(device);
            DeviceFactory.Remove(device);
            LoggerRemoved?.Invoke(device);
        }

        public virtual void Dispose()
        {
            foreach (var d in Devices.ToList())
            {
                Detach(d);
            }

            Stream?.Close();
        }
    }

    /// <summary>A logger attached by USB: one socket per logger; it reads the logger's model and configuration and makes its device.</summary>
    public class USBSocket : DeviceProviderBase
    {
        public USBSocket(ILoggerLink link)
            : base(new CommStream(link, Device.STREAM_NAME))
        {
        }

        /// <summary>The interfaces the program shows; it adds and removes them as they attach and leave.</summary>
        public static ObservableCollection<ICOMStreamProvider> Providers { get; } = new ObservableCollection<ICOMStreamProvider>();

        /// <summary>Reads the logger and raises <see cref="DeviceProviderBase.LoggerAttached"/> with its device.</summary>
        internal void Connect()
        {
            var model = new ModelInformation(Stream.Request(LoggerCommand.ReadModel, null));
            var config = DeviceConfiguration.FromBytes(Stream.Request(LoggerCommand.ReadConfiguration, null));
            var device = DeviceFactory.Create(model, config, Stream);
            device.Initialize();
            Attach(device);
        }
    }
}
