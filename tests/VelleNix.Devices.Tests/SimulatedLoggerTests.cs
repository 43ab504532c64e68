/*
 * Each test gets a fresh simulated temperature logger. The constructor attaches it to the
 * simulated USB bus, runs a search and picks out the Device with its random serial number; Dispose
 * detaches it. The tests drive that Device through logging, delayed start, realtime readings,
 * password, calibration and unplugging, and check what the simulated hardware returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VelleNix;
using VelleNix.Communications;
using VelleNix.Simulation;
using Xunit;

// The test classes share the one simulated USB bus and search: one class's search would take another's new logger.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VelleNix.Devices.Tests
{
    /// <summary>Loggers attached through the search, driven against the simulated hardware.</summary>
    public class SimulatedLoggerTests : IDisposable
    {
        private readonly SimulatedLogger logger;
        private readonly Device device;

        public SimulatedLoggerTests()
        {
            var serial = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
            logger = UsbDriver.Attach(Device.DeviceModel.TempLogger, serial, 2);
            var attached = new List<Device>();
            InterfaceEventHandler onInterface = p => p.LoggerAttached += d => attached.Add(d);
            CommManager.InterfaceAttached += onInterface;
            CommManager.Search();
            // The handler is removed right after the search, so later searches in the tests do not
            // add to this list.
            CommManager.InterfaceAttached -= onInterface;
            // Single makes the constructor fail unless the search found this logger exactly once.
            device = attached.Single(d => d.SerialNumber == serial);
        }

        public void Dispose() => UsbDriver.Detach(logger);

        [Fact]
        public void StartedLoggerDownloadsTheReadingsOfItsRunAtItsRate()
        {
            // The rate is the time between readings in seconds, 0.1 here, so one second of running
            // gives about ten readings.
            device.ReadingRate = new Device.ReadingRateInfo(0.1);
            var before = DateTime.Now;
            device.Start();
            Thread.Sleep(1000);
            device.Stop();
            var after = DateTime.Now;
            var readings = device.Download().Readings;
            Thread.Sleep(300);

            // Expects at least 10 readings for the second slept, and at most one per 0.1 s of the
            // measured time plus one. For example, 1.05 s measured allows up to 11.5.
            Assert.InRange(readings.Count, 10, 1 + (after - before).TotalSeconds / 0.1);
            Assert.InRange(readings[0].TimeStamp, before, before.AddSeconds(0.2));
            Assert.Equal(2, readings[0].ChannelValues.Count);
            // Consecutive time stamps must be 0.1 s apart to three decimal places.
            Assert.All(readings.Zip(readings.Skip(1), (a, b) => (b.TimeStamp - a.TimeStamp).TotalSeconds), s => Assert.Equal(0.1, s, 3));
            // A second download returns the same count, so downloading does not clear the logger's
            // memory.
            Assert.Equal(readings.Count, device.Download().Readings.Count);
            Assert.False(device.IsRunning);
        }

        [Fact]
        public void DelayedStartRecordsNothingBeforeItsTime()
        {
            device.ReadingRate = new Device.ReadingRateInfo(0.1);
            var template = device.Clone();
            // The start time is an hour ahead, so the logger is armed but must record nothing in
            // the 300 ms waited.
            template.StartDate = DateTime.Now.AddHours(1);
            device.Start(true, template);
            Thread.Sleep(300);

            Assert.True(device.IsArmed);
            Assert.False(device.HasData);
            // With no data, Download returns null rather than an empty set.
            Assert.Null(device.Download());
        }

        [Fact]
        public void RealtimeReadingsArrive()
        {
            var received = new List<Device.ReadingValue>();
            device.RealtimeReadingRetrieved += (s, e) => { lock (received) received.AddRange(e.Readings); };
            device.StartRealtime(new Device.ReadingRateInfo(0.05));
            Thread.Sleep(500);
            device.StopRealtime();

            // At 0.05 s for 500 ms about ten readings could arrive; requiring at least three
            // leaves room for timing delays.
            Assert.True(received.Count >= 3);
            Assert.False(device.IsRealtimeReading);
        }

        [Fact]
        public void WrongPasswordIsRefusedAfterItIsWrittenToTheLogger()
        {
            device.SetPassword("secret");
            // Refresh reads the logger again, so IsPasswordSet shows what the simulated logger
            // stored, not only the local call.
            device.Refresh();

            Assert.True(device.IsPasswordSet);
            Assert.False(device.ValidatePassword("wrong"));
            Assert.True(device.ValidatePassword("secret"));
        }

        [Fact]
        public void CalibrationWrittenIsKeptByTheLoggerAndAppliedToReadings()
        {
            device.ReadingRate = new Device.ReadingRateInfo(0.1);
            device.Start();
            Thread.Sleep(300);
            device.Stop();
            var before = device.Download().Readings[0].ChannelValues[0].Value;
            device.Channels[0].Calibration[0] = 1.5;
            device.WriteCalibration(new DateTime(2026, 1, 2), false);
            // Clearing the local value before Refresh shows that the 1.5 comes back from the
            // logger.
            device.Channels[0].Calibration[0] = 0;
            device.Refresh();

            Assert.Equal(1.5, device.Channels[0].Calibration[0]);
            Assert.Equal(new DateTime(2026, 1, 2), device.CalibrationDate.Date);
            // The first reading, downloaded again, is raised by the 1.5 offset to within six
            // decimals, so the written calibration is applied to the downloaded readings.
            Assert.Equal(before + 1.5, device.Download().Readings[0].ChannelValues[0].Value, 6);
        }

        [Fact]
        public void UnpluggedLoggerIsRemovedAndRefusesCommands()
        {
            var removed = new List<Device>();
            foreach (var p in CommProviders.Providers.Where(p => p.Devices.Contains(device)).ToList())
            {
                p.LoggerRemoved += d => removed.Add(d);
            }

            // Marking the simulated logger disconnected and searching again is how an unplug is
            // detected.
            logger.IsConnected = false;
            CommManager.Search();

            Assert.Contains(device, removed);
            Assert.DoesNotContain(device, DeviceFactory.Devices);
            // The removed Device refuses commands, and any exception type is accepted.
            Assert.ThrowsAny<Exception>(() => device.Start());
        }
    }
}
