/*
 * Follows a simulated wireless logger through the radio. It is attached on the simulated bus and
 * found by a search through a MiWiManager or a newly attached interface. It starts owned by
 * nobody, is claimed, and sends a beep whose bytes reach the radio. It goes offline when detached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelleNix;
using VelleNix.Communications;
using VelleNix.Simulation;
using Xunit;

namespace VelleNix.Devices.Tests
{
    public class WirelessLoggerTests
    {
        [Fact]
        public void WirelessLoggerAttachesThroughTheRadioIsClaimedAndLocated()
        {
            var serial = "W" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var logger = UsbDriver.AttachWireless(Device.DeviceModel.TempLogger, serial, 1, DeviceFactory.BoardWSubtypeFlag);
            var attached = new List<Device>();
            // Handlers go on the MiWiManagers already present and, through InterfaceAttached, on
            // any interface that attaches during the search.
            foreach (var p in CommProviders.Providers.OfType<MiWiManager>()) p.LoggerAttached += d => attached.Add(d);
            InterfaceEventHandler onInterface = p => p.LoggerAttached += d => attached.Add(d);
            CommManager.InterfaceAttached += onInterface;
            CommManager.Search();
            CommManager.InterfaceAttached -= onInterface;

            var device = Assert.IsType<BoardWMiWiDevice>(attached.Single(d => d.SerialNumber == serial));
            Assert.Equal(MiWiDevice.enumOwner.None, device.BelongsTo);
            device.Claim();
            device.Refresh();
            Assert.True(device.IsMine);
            device.Beep(30);
            // The last message sent on the radio is checked byte for byte: a fixed first byte,
            // then the beep's 30.
            Assert.Equal(new byte[] { 0x20, 30 }, UsbDriver.Radio.Messages.Last().Item2);

            UsbDriver.Detach(logger);
            CommManager.Search();
            Assert.Equal(enumDeviceOnlineStatus.Offline, device.OnlineStatus);
        }
    }
}
