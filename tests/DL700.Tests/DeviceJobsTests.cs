using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using VelleNix;
using VelleNix.Communications;
using VelleNix.Simulation;
using VelleNix.Units;
using LORRIRIA;
using LORRIRIA.Wizards;
using Xunit;

namespace DL700.Tests
{
    /// <summary>
    /// The device jobs on a simulated logger (with a display: engineering units, timed push button), driven the way the
    /// program's dialogs and wizards drive them: start settings on a clone (the start dialog's template), calibration and
    /// engineering units through the wizards' models, the password as the password dialog writes it.
    /// </summary>
    public class DeviceJobsTests : IDisposable
    {
        private readonly SimulatedLogger logger;
        private readonly Device device;

        public DeviceJobsTests()
        {
            var serial = "J" + Guid.NewGuid().ToString("N").Substring(0, 8);
            logger = UsbDriver.Attach(Device.DeviceModel.TempLogger, serial, 2, DeviceFactory.DisplaySubtypeFlag);
            var attached = new List<Device>();
            InterfaceEventHandler onInterface = p => p.LoggerAttached += d => attached.Add(d);
            CommManager.InterfaceAttached += onInterface;
            CommManager.Search();
            CommManager.InterfaceAttached -= onInterface;
            device = attached.Single(d => d.SerialNumber == serial);
        }

        public void Dispose() => UsbDriver.Detach(logger);

        [Fact]
        public void PushButtonStartWaitsForTheButtonAndItsDelay()
        {
            var template = device.Clone();
            template.ReadingRate = new Device.ReadingRateInfo(0.05);
            template.IsPushbuttonEnabled = true; // the start dialog's manual start
            template.SetStartDelay(1);
            device.Start(false, template);
            Thread.Sleep(300);
            device.Refresh();
            Assert.True(device.IsArmed);
            Assert.False(device.HasData);

            logger.PressStartButton();
            Thread.Sleep(100);
            device.Refresh();
            Assert.False(device.IsRunning); // still in its delay
            Thread.Sleep(1200);
            device.Refresh();
            Assert.True(device.IsRunning);
            Assert.NotEmpty(device.Download().Readings);
        }

        [Fact]
        public void StartDelayedArmsTheLoggerAndStartNowStopsAfterTheReadingsAsked()
        {
            var template = device.Clone();
            template.ReadingRate = new Device.ReadingRateInfo(0.05);
            template.StartDate = DateTime.Now.AddHours(1);
            device.Start(true, template);
            Assert.True(device.IsArmed);
            Assert.False(device.HasData);

            template.StopReading = 4;
            device.Start(false, template);
            Thread.Sleep(600);
            device.Refresh();

            Assert.False(device.IsRunning);
            Assert.Equal(4, device.Download().Readings.Count);
        }

        [Fact]
        public void TwoPointCalibrationIsWrittenAndReadBack()
        {
            var setting = new CalibrationSetting { Unit = device.Channels[0].SensorUnit };
            setting.ExpectedScale.Low = 0;
            setting.ExpectedScale.High = 100;
            setting.ActualScale.Low = 2;
            setting.ActualScale.High = 104;
            Assert.Equal(1.02, setting.Gain, 9);
            Assert.Equal(2, setting.Offset, 9);

            var channel = device.Channels[0];
            channel.Calibration[0] = setting.Offset;
            channel.Calibration[1] = setting.Gain;
            device.WriteCalibration(new DateTime(2026, 3, 4), false);
            channel.Calibration[0] = 0;
            device.Refresh();

            Assert.Equal(new[] { 2, 1.02 }, device.Channels[0].Calibration.Take(2).Select(v => Math.Round(v, 9)));
            Assert.Equal(new DateTime(2026, 3, 4), device.CalibrationDate.Date);
        }

        [Fact]
        public void CalibrationPointsConvertedToTheSensorUnitKeepTheirGainAndOffset()
        {
            var setting = new CalibrationSetting { Unit = TemperatureF.Instance };
            setting.ExpectedScale.Low = 32;
            setting.ExpectedScale.High = 212;
            setting.ActualScale.Low = 33.8;
            setting.ActualScale.High = 213.8;

            setting.ConvertScaleUnit(TemperatureC.Instance);

            Assert.Equal(0, setting.ExpectedScale.Low, 9);
            Assert.Equal(101, setting.ActualScale.High, 9);
            Assert.Equal(1, setting.Gain, 9);
            Assert.Equal(1, setting.Offset, 9);
        }

        [Fact]
        public void EngineeringUnitAppliedAsTheWizardDoesMapsTheChannel()
        {
            var channel = device.Channels[0];
            var model = new EngineeringUnitModel { ChannelNumber = 1, ReferenceChannel = channel, Unit = new EngineeringUnit(channel.DisplayUnit, false) };
            model.Unit.Description = "Tank level";
            model.Unit.Label = "%";
            model.Unit.ReferenceUnitScale = new Scale(0, 100);
            model.Unit.EngineeringUnitScale = new Scale(10, 60);

            var clone = device.Clone();
            clone.EngineeringUnitStatus.SoftwareMapped = false;
            model.Unit.ConvertReferenceUnit(model.ReferenceChannel.DisplayUnit);
            clone.Channels[0].EngineeringUnit = model.Unit;
            device.WriteEngineeringUnits(clone);
            device.Refresh();

            Assert.True(device.Channels[0].HasEngineeringUnits);
            Assert.Equal("%", device.Channels[0].EngineeringUnit.Label);
            Assert.Equal(30, device.Channels[0].EngineeringUnit.FromReferenceUnit(40), 9);
        }

        [Fact]
        public void OnlyARateUnitShowsTheCountPerSecondOfTheReadingInterval()
        {
            var rate = new EngineeringUnitModel { IsRate = true, Unit = new EngineeringUnit(Pulse.Instance, false) };
            var count = new EngineeringUnitModel { Unit = new EngineeringUnit(Pulse.Instance, false) };

            rate.ApplyRateConversion();
            count.ApplyRateConversion();

            var rateUnit = Assert.IsType<RateUnit>(rate.Unit.ApplicationUnit);
            Assert.Equal(2, Pulse.Instance.Convert(10, rateUnit, 5.0), 9);
            Assert.Null(count.Unit.ApplicationUnit);
        }

        [Fact]
        public void PasswordWrittenByThePasswordDialogIsCheckedAndCanBeCleared()
        {
            device.SetPassword("4711");
            device.Refresh();
            Assert.True(device.IsPasswordSet);
            Assert.True(device.ValidatePassword("4711"));
            Assert.False(device.ValidatePassword("4712"));

            device.SetPassword(string.Empty);
            Assert.False(device.IsPasswordSet);
        }

        [Fact]
        public void DeviceTemplateKeepsNameAndSettingsThroughSaving()
        {
            device.ReadingRate = new Device.ReadingRateInfo(30);
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, new DevTemplate { Name = "Cold room", Device = device });
                stream.Position = 0;
                var template = (DevTemplate)formatter.Deserialize(stream);

                Assert.Equal("Cold room", template.ToString());
                Assert.Equal(30, template.Device.ReadingRate.Seconds);
                Assert.Equal(device.ModelInfo, template.Device.ModelInfo);
            }
        }
    }
}
