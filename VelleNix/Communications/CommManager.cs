/*
 * Keeps the list of attached interfaces in step with the ports the driver reports. A timer runs
 * Search periodically, and each run lists the USB and serial links that EnabledInterfaces allows.
 * It drops providers whose port is gone and asks each new port for its model: an RFC1000 becomes a
 * radio manager, anything else a USBSocket that is connected. Every radio manager then searches
 * for its loggers. Searches, Reset, start and stop all share one lock, and events report
 * additions, removals and errors.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;

namespace VelleNix.Communications
{
    public delegate void InterfaceEventHandler(DeviceProviderBase provider);

    public delegate void ExceptionThrownHandler(Exception e, object provider);

    /// <summary>The interfaces in use.</summary>
    public static class CommProviders
    {
        public static ObservableCollection<DeviceProviderBase> Providers { get; } = new ObservableCollection<DeviceProviderBase>();
    }

    public static class Communication
    {
        /// <summary>
        /// ToList hands out a copy, so callers can enumerate it while a search adds or removes
        /// interfaces.
        /// </summary>
        public static IEnumerable<ICOMStreamProvider> ProviderStreams => CommProviders.Providers.ToList();
    }

    /// <summary>
    /// Searches the enabled interfaces (USB, serial ports) for loggers at a fixed interval: a logger that appears gets a
    /// <see cref="USBSocket"/> (InterfaceAttached, then its LoggerAttached); one that leaves, or whose interface is
    /// no longer searched, is removed.
    /// </summary>
    public static class CommManager
    {
        /// <summary>
        /// Timer callbacks can overlap; this lock makes a late search wait for the previous one
        /// instead of running alongside it.
        /// </summary>
        private static readonly object searchLock = new object();
        private static Timer searchTimer;

        public static event InterfaceEventHandler InterfaceAttached;
        public static event InterfaceEventHandler InterfaceRemoved;
        public static event ExceptionThrownHandler ExceptionThrown;

        /// <summary>
        /// Search reads only the USB and Serial flags.
        /// </summary>
        public static SearchInterfaces EnabledInterfaces { get; set; } = SearchInterfaces.USB | SearchInterfaces.Serial;

        /// <summary>Milliseconds between two searches.</summary>
        public static int SearchInterval { get; set; } = 1000;

        public static void StartCOMSearch()
        {
            lock (searchLock)
            {
                // A second start while the timer runs is ignored.
                if (searchTimer == null)
                {
                    // A due time of 0 runs the first search at once; the period is read only here,
                    // so a new SearchInterval applies after a stop and start.
                    searchTimer = new Timer(_ => Search(), null, 0, SearchInterval);
                }
            }
        }

        public static void StopCOMSearch()
        {
            lock (searchLock)
            {
                searchTimer?.Dispose();
                searchTimer = null;
            }
        }

        /// <summary>Closes every interface; the next search finds the loggers again.</summary>
        public static void Reset()
        {
            lock (searchLock)
            {
                // The list is copied because Remove changes the collection being enumerated.
                foreach (var provider in CommProviders.Providers.ToList())
                {
                    Remove(provider);
                }
            }
        }

        /// <summary>One search of the enabled interfaces.</summary>
        public static void Search()
        {
            lock (searchLock)
            {
                var links = EnabledInterfaces.HasFlag(SearchInterfaces.USB) ? UsbDriver.Enumerate().ToList() : new List<ILoggerLink>();
                if (EnabledInterfaces.HasFlag(SearchInterfaces.Serial))
                {
                    links.AddRange(UsbDriver.EnumerateSerial());
                }
                // Snapshot taken before removals; a removed provider's port is not among the
                // links, so the check below is unaffected.
                var providers = CommProviders.Providers.ToList();

                // Ports are matched by name, e.g. found COM3 and COM5 with providers on COM3 and
                // COM4: COM4 is removed, COM5 is opened.
                foreach (var provider in providers.Where(p => !links.Any(l => l.PortName == p.Stream.PortName)))
                {
                    Remove(provider);
                }

                foreach (var link in links.Where(l => !providers.Any(p => l.PortName == p.Stream.PortName)))
                {
                    DeviceProviderBase provider = null;
                    try
                    {
                        // the radio interface answers with its own model; any other answer is a logger on its own port
                        var model = new ModelInformation(link.Exchange(LoggerCommand.ReadModel, null, null));
                        provider = model.Model == Device.DeviceModel.RFC1000 ? (DeviceProviderBase)new MiWiManager(link) : new USBSocket(link);
                        CommProviders.Providers.Add(provider);
                        // The event is raised before Connect, so listeners know the interface
                        // before any of its loggers.
                        InterfaceAttached?.Invoke(provider);
                        (provider as USBSocket)?.Connect();
                    }
                    catch (Exception ex)
                    {
                        // With no provider yet, a new USBSocket for the link is passed only so
                        // handlers get the port; it is not listed. A provider added before the
                        // failure stays listed and its port is not retried.
                        ExceptionThrown?.Invoke(ex, provider ?? new USBSocket(link));
                    }
                }

                // Each manager's errors are reported separately, so one failure does not stop the
                // others.
                foreach (var manager in CommProviders.Providers.OfType<MiWiManager>().ToList())
                {
                    try
                    {
                        manager.Discover();
                    }
                    catch (Exception ex)
                    {
                        ExceptionThrown?.Invoke(ex, manager);
                    }
                }
            }
        }

        private static void Remove(DeviceProviderBase provider)
        {
            // Removed, closed, then announced, so handlers see it gone and disposed.
            CommProviders.Providers.Remove(provider);
            provider.Dispose();
            InterfaceRemoved?.Invoke(provider);
        }
    }
}

namespace VelleNix.Communications
{
    public static class SearchInterfacesExtensions
    {
        public static SearchInterfaces Add(this SearchInterfaces interfaces, SearchInterfaces add) => interfaces | add;

        /// <summary>
        /// Clears the given bits, e.g. (USB | Serial).Remove(USB) gives Serial.
        /// </summary>
        public static SearchInterfaces Remove(this SearchInterfaces interfaces, SearchInterfaces remove) => interfaces & ~remove;
    }
}
