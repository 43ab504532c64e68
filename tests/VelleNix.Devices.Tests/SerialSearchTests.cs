/*
 * Checks that a simulated logger reached only through a serial port is found by CommManager.Search
 * only when the Serial interface is enabled. The logger is recognised by a random serial number,
 * so loggers attached by other tests are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelleNix.Communications;
using VelleNix.Simulation;
using Xunit;

namespace VelleNix.Devices.Tests
{
    public class SerialSearchTests
    {
        [Fact]
        public void LoggerOnASerialPortIsFoundOnlyWhenSerialSearchIsOn()
        {
            var serial = "S" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var found = new List<Device>();
            // Each interface that attaches gets a LoggerAttached handler, so the logger is caught
            // whichever provider finds it.
            InterfaceEventHandler onInterface = p => p.LoggerAttached += d => { if (d.SerialNumber == serial) found.Add(d); };
            CommManager.InterfaceAttached += onInterface;
            CommManager.EnabledInterfaces = SearchInterfaces.USB;
            var logger = UsbDriver.Attach(Device.DeviceModel.TempLogger, serial, 1, 0, "COM" + serial);
            try
            {
                CommManager.Search();
                Assert.Empty(found);

                CommManager.EnabledInterfaces = SearchInterfaces.USB | SearchInterfaces.Serial;
                CommManager.Search();
                Assert.Equal("COM" + serial, found.Single().Stream.PortName);
            }
            finally
            {
                CommManager.InterfaceAttached -= onInterface;
                // Restores both interfaces, detaches the logger and searches again, so the next
                // test starts without this logger.
                CommManager.EnabledInterfaces = SearchInterfaces.USB | SearchInterfaces.Serial;
                UsbDriver.Detach(logger);
                CommManager.Search();
            }
        }
    }
}
