using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VelleNix.Channels;
using VelleNix.Communications;
using VelleNix.Configuration;

namespace VelleNix
{
    /// <summary>
    /// A data logger: its model, its configuration (read from and written to the logger as a
    /// <see cref="DeviceConfiguration"/> block), and the operations the program runs on it.
    /// </summary>
    public abstract partial class Device : INotifyPropertyChanged
    {
        /// <summary>Hardware name of the USB stream the loggers are attached through.</summary>
        public const string STREAM_NAME = "USB";

        public delegate void DeviceInitializedHandler(Device device);
        public delegate void StartCompletedEventHandler(Device sender, AsyncCompletedEventArgs e);
        public delegate void StopCompletedEventHandler(Device sender, AsyncCompletedEventArgs e);
        public delegate void ResetCompletedEventHandler(Device sender, AsyncCompletedEventArgs e);
        public delegate void RefreshCompletedEventHandler(Device sender, AsyncCompletedEventArgs e);
        public delegate void FirmwareUpdateCompletedEventHandler(Device sender, AsyncCompletedEventArgs e);
        public delegate void StatusChangedEventHandler(Device sender, StatusChangedEventArgs e);
        public delegate void ProgressChangedEventHandler(Device sender, ProgressChangedEventArgs e);
        public delegate void ErrorThrownHandler(Device sender, Exception exception);
        public delegate void DownloadCompletedEventHandler(Device sender, DownloadCompletedEventArgs e);

        /// <summary>Raised for every logger once its model and configuration are read; a handler may refuse it by throwing.</summary>
        public static event DeviceInitializedHandler DeviceInitialized;

        public event PropertyChangedEventHandler PropertyChanged;
        public event StartCompletedEventHandler StartCompleted;
        public event StopCompletedEventHandler StopCompleted;
        public event ResetCompletedEventHandler ResetCompleted;
        public event RefreshCompletedEventHandler RefreshCompleted;
        public event FirmwareUpdateCompletedEventHandler FirmwareUpdateCompleted;
        public event StatusChangedEventHandler StatusChanged;
        public event ProgressChangedEventHandler ProgressChanged;
        public event ErrorThrownHandler ErrorThrown;
        public event DownloadCompletedEventHandler DownloadCompleted;
        public event EventHandler IsBusyChanged;
        public event EventHandler<RealTimeReadingsRetrievedEventArgs> RealtimeReadingRetrieved;
        public event EventHandler DeviceStarted;
        public event EventHandler DeviceStopped;
        public event EventHandler RestartRequired;
        public event EventHandler<WirelessAlarmEventArgs> AlarmArmed;
        public event EventHandler<WirelessAlarmEventArgs> DeviceAlarm;
        public event EventHandler<ErrorEventArgs> ErrorEvent;

        protected DeviceConfiguration config;
        private DeviceStatus status = DeviceStatus.Ready;
        private bool isBusy;
        private Timer realtimeTimer;
        private readonly object busyLock = new object();

        protected Device(ModelInformation modelInformation, DeviceConfiguration configuration, CommStream stream)
        {
            ModelInformation = modelInformation;
            Name = modelInformation.Model.ToString(); // until the brand's labelling names it (a device read from a file keeps it)
            config = configuration;
            Stream = stream;
            Features = CreateFeatures();
            Channels = new ObservableCollection<Channel>(CreateChannels());
            ApplyChannelSettings();
        }

        #region Identity and model

        public ModelInformation ModelInformation { get; }

        /// <summary>Raw model block as read from the logger.</summary>
        public byte[] ModelInfo => ModelInformation.Bytes;

        /// <summary>Raw configuration block as read from (or to be written to) the logger.</summary>
        public byte[] Configuration { get { SyncChannelSettings(); return config.ToBytes(); } }

        public DeviceFeatures Features { get; }

        public ModelRevision ModelRevision => ModelInformation.Revision;

        /// <summary>Number of channels the logger has.</summary>
        public int ChannelCount => config.Calibration.Length;

        public CommStream Stream { get; protected set; }

        public DeviceOptions Options { get; set; }

        public string SerialNumber { get => config.SerialNumber; set => config.SerialNumber = value; }

        public string ID { get => config.ID; set { config.ID = value; OnPropertyChanged(nameof(ID)); } }

        public string Name { get; private set; }

        public string FullName { get; private set; }

        public string Description { get; private set; }

        public void SetName(string name) { Name = name; if (FullName == null) FullName = name; OnPropertyChanged(nameof(Name)); }

        public void SetFullName(string fullName) { FullName = fullName; OnPropertyChanged(nameof(FullName)); }

        public void SetDescription(string description) { Description = description; OnPropertyChanged(nameof(Description)); }

        public ObservableCollection<Channel> Channels { get; private set; }

        /// <summary>Whether the channel shows its engineering unit.</summary>
        public bool IsEngineeringUnitEnabled(int channel) => Channels[channel].IsEngineeringUnitEnabled;

        public string TimeZone => config.TimeZone;

        public Guid DatasetUID { get; set; }

        /// <summary>Whether the last command should time out quickly (set for loggers in the device list).</summary>
        public bool FastTimeoutCheck { get; set; }

        #endregion

        #region Configuration

        public ReadingRateInfo ReadingRate { get => new ReadingRateInfo(config.ReadingRateSeconds); set { config.ReadingRateSeconds = value.Seconds; OnPropertyChanged(nameof(ReadingRate)); } }

        public IEnumerable<ReadingRateInfo> SupportedReadingRates => StandardReadingRates;

        public DateTime StartDate { get => ToLocal(config.StartDate); set { config.StartDate = ToUtc(value); OnPropertyChanged(nameof(StartDate)); } }

        /// <summary>When logging stops; <see cref="DateTime.MinValue"/> (UTC) when it stops only by hand or on its stop reading.</summary>
        public DateTime StopDate { get => ToLocal(config.StopDate); set { config.StopDate = ToUtc(value); OnPropertyChanged(nameof(StopDate)); } }

        public int StopReading { get => config.StopReading; set { config.StopReading = value; OnPropertyChanged(nameof(StopReading)); } }

        public int MaxReadings => config.MaxReadings;

        public bool IsWrapEnabled { get => config.IsWrapEnabled; set { config.IsWrapEnabled = value; OnPropertyChanged(nameof(IsWrapEnabled)); } }

        public bool IsPushbuttonEnabled { get => config.IsPushbuttonEnabled; set { config.IsPushbuttonEnabled = value; OnPropertyChanged(nameof(IsPushbuttonEnabled)); } }

        /// <summary>Delay in seconds between the button press and the start, on loggers with a timed push-button.</summary>
        public void SetStartDelay(double seconds) => config.PushbuttonDelaySeconds = seconds;

        public DateTime CalibrationDate { get => config.CalibrationDate == Extensions.MTEPOCH ? Extensions.MTEPOCH : ToLocal(config.CalibrationDate); set => config.CalibrationDate = ToUtc(value); }

        public ThermocoupleTypes ThermocoupleType { get => (ThermocoupleTypes)config.ThermocoupleType; set => config.ThermocoupleType = (int)value; }

        public PowerStatus PowerStatus => new PowerStatus { BatteryLife = config.BatteryLife, WallPower = config.WallPower, ResetWhileLogging = config.ResetWhileLogging, ResetWhileDelayStart = config.ResetWhileDelayStart };

        public TriggerSettings TriggerSettings { get; set; } = new TriggerSettings();

        public EngineeringUnitStatus EngineeringUnitStatus { get; set; } = new EngineeringUnitStatus();

        /// <summary>The other configuration blocks the logger keeps, by type.</summary>
        public ConfigParameterCollection ConfigParameters { get; private set; } = new ConfigParameterCollection();

        public DeviceStatusFlags StatusFlags { get; } = new DeviceStatusFlags();

        public DeviceCloudInfo CloudInfo { get; } = new DeviceCloudInfo();

        /// <summary>Reads from the logger the cloud identifiers it keeps.</summary>
        public void CheckDeviceForCloud()
        {
            Run(() => config = DeviceConfiguration.FromBytes(Stream.Request(LoggerCommand.ReadConfiguration, null)));
            CloudInfo.LeadScreenUID = config.LeadScreenUID == Guid.Empty ? (Guid?)null : config.LeadScreenUID;
        }

        public bool IsPasswordSet => !string.IsNullOrEmpty(config.Password);

        public bool ValidatePassword(string password) => string.Equals(config.Password ?? string.Empty, password ?? string.Empty, StringComparison.Ordinal);

        #endregion

        #region State

        public DeviceStatus Status
        {
            get => status;
            protected set
            {
                if (status == value) return;
                var old = status;
                status = value;
                OnPropertyChanged(nameof(Status));
                StatusChanged?.Invoke(this, new StatusChangedEventArgs(old, value));
            }
        }

        public bool IsRunning => config.State == LoggerState.Running;

        public bool IsArmed => config.State == LoggerState.Armed;

        public static bool IsRunningOrArmed(Device device) => device.IsRunning || device.IsArmed;

        /// <summary>Number of readings the logger holds.</summary>
        public int Readings => config.ReadingCount;

        public bool HasData => config.ReadingCount > 0;

        public int Wraps => config.Wraps;

        public int TriggerCount { get => config.TriggerCount; set => config.TriggerCount = value; }

        public bool IsBusy
        {
            get => isBusy;
            private set { isBusy = value; OnPropertyChanged(nameof(IsBusy)); IsBusyChanged?.Invoke(this, EventArgs.Empty); }
        }

        public bool IsReady => !IsBusy && COMConnected && Status != DeviceStatus.Error;

        public bool IsRealtimeReading => realtimeTimer != null;

        /// <summary>Whether the logger is connected (a virtual device has no stream).</summary>
        public virtual bool COMConnected => Stream != null && Stream.IsOpen;

        #endregion

        #region Operations

        /// <summary>Reads model and configuration again from the logger.</summary>
        public void Refresh()
        {
            Run(() =>
            {
                config = DeviceConfiguration.FromBytes(Stream.Request(LoggerCommand.ReadConfiguration, null));
                ApplyChannelSettings();
                OnPropertyChanged(null);
            });
        }

        public void RefreshAsync() => RunAsync(Refresh, (e) => RefreshCompleted?.Invoke(this, e));

        /// <summary>Quick start: starts now with the settings the logger has.</summary>
        public void Start() => Start(false, null);

        /// <summary>
        /// Starts the logger with the settings of <paramref name="template"/> (or its own).
        /// When <paramref name="isDelay"/> the start date of the template is kept (delayed start);
        /// otherwise logging starts now, or on the button when push-button start is enabled.
        /// </summary>
        public void Start(bool isDelay, Device template = null)
        {
            Run(() =>
            {
                var source = template ?? this;
                source.SyncChannelSettings();
                var cfg = source.config.Clone();
                cfg.SerialNumber = config.SerialNumber;
                cfg.ID = config.ID;
                cfg.Password = config.Password;
                cfg.Calibration = config.Calibration;
                cfg.CalibrationDate = config.CalibrationDate;
                cfg.ChannelNames = config.ChannelNames;
                cfg.LeadScreenUID = config.LeadScreenUID;
                cfg.Owner = config.Owner;
                foreach (int counter in new[] { ConfigTypes.LifeTimeRuntime, ConfigTypes.LifeTimeMeasurementCount, ConfigTypes.BootCount, ConfigTypes.AwakeTime, ConfigTypes.EnhancedErrorCodeConfig })
                {
                    cfg.Blocks.Remove(counter); // each logger keeps its own lifetime counters and error code
                    if (config.Blocks.TryGetValue(counter, out var own)) cfg.Blocks[counter] = own;
                }
                cfg.TimeZone = TimeZoneInfo.Local.StandardName;
                if (!isDelay && !cfg.IsPushbuttonEnabled)
                {
                    cfg.StartDate = DateTime.UtcNow;
                }

                if (cfg.StopDate != DateTime.MinValue && cfg.StopDate <= cfg.StartDate)
                {
                    throw new InvalidOperationException("The stop date is before the start date.");
                }

                if (IsRunningOrArmed(this))
                {
                    Stream.Request(LoggerCommand.Stop, null);
                }

                Stream.Request(LoggerCommand.WriteConfiguration, cfg.ToBytes());
                config = DeviceConfiguration.FromBytes(Stream.Request(LoggerCommand.Start, null));
                OnPropertyChanged(null);
            });
            DeviceStarted?.Invoke(this, EventArgs.Empty);
            if (Channels.Any(c => c.AlarmSettings != null && c.AlarmSettings.Status.IsEnabled))
            {
                AlarmArmed?.Invoke(this, new WirelessAlarmEventArgs(false, config.StartDate));
            }
        }

        public void StartAsync() => StartAsync(false, null);

        public void StartAsync(bool isDelay, Device template = null) => RunAsync(() => Start(isDelay, template), (e) => StartCompleted?.Invoke(this, e));

        public void Stop() => Stop(true);

        /// <summary>Stops logging; the readings stay in the logger.</summary>
        public void Stop(bool raiseEvents)
        {
            Run(() =>
            {
                config = DeviceConfiguration.FromBytes(Stream.Request(LoggerCommand.Stop, null));
                OnPropertyChanged(null);
            });
            if (raiseEvents)
            {
                DeviceStopped?.Invoke(this, EventArgs.Empty);
            }
        }

        public void StopAsync() => RunAsync(Stop, (e) => StopCompleted?.Invoke(this, e));

        /// <summary>Clears the readings and returns the logger to ready.</summary>
        public void Reset()
        {
            Run(() =>
            {
                config = DeviceConfiguration.FromBytes(Stream.Request(LoggerCommand.Reset, null));
                OnPropertyChanged(null);
            });
        }

        public void ResetAsync() => RunAsync(Reset, (e) => ResetCompleted?.Invoke(this, e));

        public Dataset Download() => Download(false);

        /// <summary>
        /// Downloads the readings the logger recorded into a new <see cref="Dataset"/>, whatever <see cref="HasData"/> last said;
        /// null when the logger holds no readings.
        /// </summary>
        public Dataset Download(bool downloadAll)
        {
            Dataset dataset = null;
            Run(() =>
            {
                if (Features.RequiresStopOnDownload && IsRunningOrArmed(this))
                {
                    config = DeviceConfiguration.FromBytes(Stream.Request(LoggerCommand.Stop, null));
                }

                var data = Stream.Request(LoggerCommand.ReadData, null, (percent) => ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(percent, null)));
                config = DeviceConfiguration.FromBytes(Stream.Request(LoggerCommand.ReadConfiguration, null));
                dataset = TranslateDataToReading(data, false, null);
            });
            return dataset.Readings.Count == 0 ? null : dataset;
        }

        public void DownloadAsync(bool downloadAll = false)
        {
            Task.Factory.StartNew(() =>
            {
                Dataset result = null;
                Exception error = null;
                try { result = Download(downloadAll); }
                catch (Exception ex) { error = ex; }
                DownloadCompleted?.Invoke(this, new DownloadCompletedEventArgs(result, error, false, null));
            });
        }

        /// <summary>Turns a block of readings (as the logger sends it) into a dataset of this device.</summary>
        public virtual Dataset TranslateDataToReading(byte[] data, bool isRealtime = false, ReadingRateInfo readingRate = null)
        {
            var block = ReadingBlock.FromBytes(data);
            var readings = block.ToReadingValues(this, config);
            return new Dataset(this, readingRate ?? new ReadingRateInfo(block.RateSeconds), readings, isRealtime);
        }

        public Dataset TranslateDataToReading(byte[] data) => TranslateDataToReading(data, false, null);

        /// <summary>Turns realtime readings saved as a block back into a realtime dataset.</summary>
        public Dataset TranslateRealtimeDataToReading(byte[] data, ReadingRateInfo readingRate, DateTime startTime, DateTime downloadTime)
        {
            var dataset = TranslateDataToReading(data, true, readingRate);
            return dataset;
        }

        /// <summary>Turns the raw bytes of one realtime reading back into the reading.</summary>
        public ReadingValue TranslateRealTimeReading(byte[] data)
        {
            var reading = ReadingBlock.FromBytes(data).ToReadingValues(this, config)[0];
            reading.Data = data;
            return reading;
        }

        /// <summary>Starts realtime reading: the logger is polled at the rate and each new reading is raised.</summary>
        public void StartRealtime(ReadingRateInfo readingRate) => StartRealtime(readingRate, DateTime.Now, DateTime.MinValue);

        public void StartRealtime(double readingRateSeconds) => StartRealtime(new ReadingRateInfo(readingRateSeconds));

        public void StartRealtime(ReadingRateInfo readingRate, DateTime startDate, DateTime endDate)
        {
            StopRealtime();
            var period = TimeSpan.FromSeconds(Math.Max(0.01, readingRate.Seconds));
            var endUtc = endDate == DateTime.MinValue ? DateTime.MaxValue : endDate.ToUniversalTime();
            var delay = startDate.ToUniversalTime() - DateTime.UtcNow;
            realtimeTimer = new Timer(_ => PollRealtime(endUtc), null, delay < TimeSpan.Zero ? TimeSpan.Zero : delay, period);
            OnPropertyChanged(nameof(IsRealtimeReading));
        }

        public void StopRealtime()
        {
            realtimeTimer?.Dispose();
            realtimeTimer = null;
            OnPropertyChanged(nameof(IsRealtimeReading));
        }

        private void PollRealtime(DateTime endUtc)
        {
            if (DateTime.UtcNow > endUtc)
            {
                StopRealtime();
                return;
            }

            try
            {
                var data = Stream.Request(LoggerCommand.ReadRealtime, null);
                var readings = ReadingBlock.FromBytes(data).ToReadingValues(this, config);
                readings[0].Data = data;
                RealtimeReadingRetrieved?.Invoke(this, new RealTimeReadingsRetrievedEventArgs(readings));
                OnRealtimeReadings(readings);
            }
            catch (Exception ex)
            {
                StopRealtime();
                if (COMConnected) // a logger whose link is gone is the search's to report (its Detach)
                {
                    RaiseError(ex);
                }
            }
        }

        /// <summary>Called with each realtime reading after it is raised.</summary>
        protected virtual void OnRealtimeReadings(IList<ReadingValue> readings)
        {
        }

        /// <summary>Writes today's (or the given) calibration date; when <paramref name="resetBeforeCal"/> the logger is reset first.</summary>
        public void WriteCalibration() => WriteCalibration(DateTime.Today, false);

        public void WriteCalibration(DateTime calibrationDate, bool resetBeforeCal = false)
        {
            if (resetBeforeCal)
            {
                Reset();
            }

            Run(() =>
            {
                config.CalibrationDate = ToUtc(calibrationDate);
                WriteConfiguration();
            });
        }

        /// <summary>Writes the engineering unit settings of <paramref name="template"/> (a clone edited by the wizard).</summary>
        public void WriteEngineeringUnits(Device template)
        {
            Run(() =>
            {
                for (int i = 0; i < Channels.Count && i < template.Channels.Count; i++)
                {
                    if (template.Channels[i].HasEngineeringUnits)
                    {
                        Channels[i].EngineeringUnit = template.Channels[i].EngineeringUnit;
                        Channels[i].IsEngineeringUnitEnabled = template.Channels[i].IsEngineeringUnitEnabled;
                    }
                }

                EngineeringUnitStatus = template.EngineeringUnitStatus;
                WriteConfiguration();
            });
        }

        /// <summary>Writes what the device properties edit on <paramref name="template"/> (its clone): the ID, the alarm and engineering unit settings.</summary>
        public void WriteConfiguration(Device template)
        {
            Run(() =>
            {
                config.ID = template.ID;
                for (int i = 0; i < Channels.Count && i < template.Channels.Count; i++)
                {
                    Channels[i].AlarmSettingsConfigParameter = template.Channels[i].AlarmSettingsConfigParameter;
                    Channels[i].EngineeringUnitConfigParameter = template.Channels[i].EngineeringUnitConfigParameter;
                    Channels[i].IsEngineeringUnitEnabled = template.Channels[i].IsEngineeringUnitEnabled;
                }

                EngineeringUnitStatus = template.EngineeringUnitStatus;
                WriteConfiguration();
            });
        }

        /// <summary>Sets or clears (null or empty) the logger password.</summary>
        public void SetPassword(string password)
        {
            Run(() =>
            {
                config.Password = password ?? string.Empty;
                WriteConfiguration();
            });
            OnPropertyChanged(nameof(IsPasswordSet));
        }

        /// <summary>Programs a new serial number into the logger.</summary>
        public void WriteSerialNumber(string serialNumber)
        {
            Run(() =>
            {
                config = DeviceConfiguration.FromBytes(Stream.Request(LoggerCommand.WriteSerialNumber, System.Text.Encoding.ASCII.GetBytes(serialNumber)));
            });
            OnPropertyChanged(nameof(SerialNumber));
        }

        /// <summary>Sends a firmware image to the logger; the logger restarts with it.</summary>
        public void FirmwareUpdate(string fileName)
        {
            Run(() =>
            {
                var bootloader = new BootloaderDevice(Stream);
                bootloader.ProgressChanged += (min, max, percent) => ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(percent, null));
                bootloader.LoadHEX(fileName);
                bootloader.CheckImageCompatibility(ModelInformation.Model, ModelInformation.DeviceProtocols.All, ModelRevision);
                bootloader.SendHEX();
                ModelInformation.UpdateRevision(bootloader.SupportedModel.Revision);
            });
            RestartRequired?.Invoke(this, EventArgs.Empty);
        }

        public void FirmwareUpdateAsync(string fileName) => RunAsync(() => FirmwareUpdate(fileName), (e) => FirmwareUpdateCompleted?.Invoke(this, e));

        /// <summary>Writes the configuration this device holds to the logger.</summary>
        protected void WriteConfiguration()
        {
            SyncChannelSettings();
            config = DeviceConfiguration.FromBytes(Stream.Request(LoggerCommand.WriteConfiguration, config.ToBytes()));
            ApplyChannelSettings();
            OnPropertyChanged(null);
        }

        /// <summary>A copy of this device holding the same model and configuration, not connected; used as a template.</summary>
        public Device Clone() => CreateVirtualDevice(ModelInfo, Configuration);

        /// <summary>Makes a (not connected) device from a model block and a configuration block.</summary>
        public static Device CreateVirtualDevice(byte[] META, byte[] DATA)
        {
            var device = DeviceFactory.Create(new ModelInformation(META), DeviceConfiguration.FromBytes(DATA), null);
            return device;
        }

        public static Device CreateVirtualDevice(DeviceModel model)
        {
            return DeviceFactory.Create(new ModelInformation(model, 0, new Version(1, 0)), DeviceConfiguration.CreateDefault(1), null);
        }

        /// <summary>A device from an exported description: model id, revision ("major.minor"), subtype and the configuration memory (hex).</summary>
        public static Device CreateVirtualDevice(int id, string revision, int subtype, string memory)
        {
            var parts = revision.Split('.');
            var bytes = Enumerable.Range(0, memory.Length / 2).Select(i => Convert.ToByte(memory.Substring(i * 2, 2), 16)).ToArray();
            var config = DeviceConfiguration.FromBytes(bytes);
            var info = new ModelInformation((DeviceModel)id, (uint)subtype, new Version(int.Parse(parts[0]), parts.Length > 1 ? int.Parse(parts[1]) : 0));
            return DeviceFactory.Create(info, config, null);
        }

        /// <summary>Loggers of the first protocol revision: they keep a launch date and a start delay instead of a start date.</summary>
        public bool IsLegacy => ModelInformation.Revision.Major == 0;

        public void SetStatus(int status) => config.State = (LoggerState)status;

        public void SetPowerStatus(int batteryLife) => config.BatteryLife = batteryLife;

        /// <summary>Sets the logger's memory pointer: the readings it holds.</summary>
        public void SetAddress(long address) => config.ReadingCount = (int)address;

        public void SetWraps(int wraps) => config.Wraps = wraps;

        /// <summary>The logger's clock when it was read.</summary>
        public DateTime ClockTime { get; private set; } = DateTime.Now;

        public void SetClockTime(DateTime clock) => ClockTime = clock;

        public void SetTimeZoneByKey(string key) => config.TimeZone = key;

        #endregion

        #region Helpers

        /// <summary>Raises <see cref="DeviceInitialized"/> once the logger's model and configuration are read.</summary>
        protected internal void Initialize()
        {
            DeviceInitialized?.Invoke(this);
        }

        /// <summary>The channels of this model: temperature, then humidity, then voltage inputs.</summary>
        protected virtual IEnumerable<Channel> CreateChannels()
        {
            for (int i = 0; i < ChannelCount; i++)
            {
                yield return i == 0 ? new Channel(i + 1, "Temperature", Units.TemperatureC.Instance, new ValueRange(-40, 125), 0.01)
                    : i == 1 ? new Channel(i + 1, "Humidity", Units.HumidityRH.Instance, new ValueRange(0, 100), 0.01)
                    : new Channel(i + 1, "Voltage", Units.Volts.Instance, new ValueRange(0, 30), 0.001);
            }
        }

        /// <summary>What this kind of logger can do: a USB logger with delayed, push-button and stop-date starts, wrap, password, power status and alarms.</summary>
        protected virtual DeviceFeatures CreateFeatures() => new DeviceFeatures
        {
            PushbuttonType = DevicePushbuttonType.ConfigurableEnabledOrDisabled,
            ArmingTypes = DeviceArmingType.Start,
            HasWraparound = true,
            HasStopDate = true,
            HasPushButtonStart = true,
            HasPassword = true,
            HasPowerStatus = true,
            HasInternalClock = true,
            RequiresCalibration = true,
            CanStopOnReading = true,
            MaxStartDelayInterval = 365 * 24 * 3600,
            AlarmFeatures = new AlarmFeatures { HasAlarm = true, HasAlarmDelay = true }
        };

        /// <summary>Takes the channel settings (calibration, alarms, engineering units) and the other blocks from the configuration read.</summary>
        protected virtual void ApplyChannelSettings()
        {
            for (int i = 0; i < Channels.Count; i++)
            {
                var channel = Channels[i];
                if (i < config.Calibration.Length) channel.Calibration = config.Calibration[i].ToList();
                if (i < config.ChannelNames.Length && config.ChannelNames[i].Length > 0) channel.Name = config.ChannelNames[i];
                if (i < config.AlarmBlocks.Length && config.AlarmBlocks[i].Length > 0)
                {
                    channel.AlarmSettingsConfigParameter = channel.AlarmSettingsConfigParameter ?? new AlarmSettingsConfigParameter();
                    channel.AlarmSettingsConfigParameter.SetBytes(config.AlarmBlocks[i]);
                }

                bool hasBlock = i < config.EngineeringUnitBlocks.Length && config.EngineeringUnitBlocks[i].Length > 0;
                if (hasBlock || Features.HasEngineeringUnits)
                {
                    // a model with engineering units keeps a block per channel: a blank one until a unit is written
                    channel.EngineeringUnitConfigParameter = channel.EngineeringUnitConfigParameter ?? new EngineeringUnitConfigParameter(channel.SensorUnit);
                    if (hasBlock) channel.EngineeringUnitConfigParameter.SetBytes(config.EngineeringUnitBlocks[i]);
                    channel.IsEngineeringUnitEnabled = config.EngineeringUnitsEnabled;
                }
            }

            EngineeringUnitStatus = new EngineeringUnitStatus { Enabled = config.EngineeringUnitsEnabled, SoftwareMapped = config.EngineeringUnitsSoftwareMapped };
            ConfigParameters = new ConfigParameterCollection();
            foreach (var block in config.Blocks)
            {
                var parameter = CreateConfigParameter((ConfigTypes)block.Key);
                if (parameter != null)
                {
                    parameter.SetBytes(block.Value);
                    ConfigParameters.Add(parameter);
                }
            }
        }

        private static ConfigParameter CreateConfigParameter(ConfigTypes type)
        {
            switch (type)
            {
                case ConfigTypes.LifeTimeRuntime: return new UpTimeConfigParameter();
                case ConfigTypes.LifeTimeMeasurementCount: return new TotalMeasurementsConfigParameter();
                case ConfigTypes.BootCount: return new BootCountConfigParameter();
                case ConfigTypes.AwakeTime: return new AwakeTimeConfigParameter();
                case ConfigTypes.EnhancedErrorCodeConfig: return new PowerStatus.EnhancedErrorCodeConfigParameter();
                case ConfigTypes.WirelessStatus: return new MiWiBoardWWirelessStatusConfigParameter();
                case ConfigTypes.WirelessStatus1: return new MiWiWirelessStatusConfigParameter();
                default: return null;
            }
        }

        /// <summary>Puts the channel settings and the blocks this device holds into the configuration before it is written.</summary>
        protected virtual void SyncChannelSettings()
        {
            config.Calibration = Channels.Select(c => c.Calibration.ToArray()).ToArray();
            config.ChannelNames = Channels.Select(c => c.Name ?? string.Empty).ToArray();
            config.AlarmBlocks = Channels.Select(c => BlockOf(c.AlarmSettingsConfigParameter)).ToArray();
            config.EngineeringUnitBlocks = Channels.Select(c => BlockOf(c.EngineeringUnitConfigParameter)).ToArray();
            config.EngineeringUnitsEnabled = EngineeringUnitStatus.Enabled;
            config.EngineeringUnitsSoftwareMapped = EngineeringUnitStatus.SoftwareMapped;
            foreach (var parameter in ConfigParameters.Values)
            {
                config.Blocks[(int)parameter.Type] = BlockOf(parameter);
            }
        }

        private static byte[] BlockOf(ConfigParameter parameter)
        {
            if (parameter == null) return new byte[0];
            parameter.UpdateBytes();
            return parameter.Bytes;
        }

        /// <summary>Runs one exchange with the logger, keeping the device busy and raising errors.</summary>
        protected void Run(Action action)
        {
            if (Stream == null)
            {
                throw new InvalidOperationException("The device is not connected.");
            }

            lock (busyLock)
            {
                IsBusy = true;
                Status = DeviceStatus.Busy;
                try
                {
                    action();
                    Status = DeviceStatus.Ready;
                }
                catch (Exception ex)
                {
                    Status = DeviceStatus.Error;
                    ErrorEvent?.Invoke(this, new ErrorEventArgs(ex));
                    throw;
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        private void RunAsync(Action action, Action<AsyncCompletedEventArgs> completed)
        {
            Task.Factory.StartNew(() =>
            {
                Exception error = null;
                try { action(); }
                catch (Exception ex) { error = ex; }
                completed(new AsyncCompletedEventArgs(error, false, null));
            });
        }

        protected void RaiseError(Exception ex) => ErrorThrown?.Invoke(this, ex);

        protected void RaiseDeviceAlarm(WirelessAlarmEventArgs e) => DeviceAlarm?.Invoke(this, e);

        /// <summary>Dates are kept in UTC; the unset date (MinValue) stays MinValue either way.</summary>
        private static DateTime ToLocal(DateTime utc) => utc == DateTime.MinValue ? DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc) : utc.ToLocalTime();

        private static DateTime ToUtc(DateTime value) => value == DateTime.MinValue ? DateTime.MinValue : value.ToUniversalTime();

        protected void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        public override bool Equals(object obj) => obj is Device d && string.Equals(d.SerialNumber, SerialNumber, StringComparison.OrdinalIgnoreCase);

        public override int GetHashCode() => (SerialNumber ?? string.Empty).ToUpperInvariant().GetHashCode();

        public override string ToString() => $"{Name} {SerialNumber}";

        #endregion
    }
}
