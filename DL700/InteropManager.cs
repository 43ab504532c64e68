/*
 * Runs a local WCF service through which other programs list the attached loggers and fetch a
 * logger's latest realtime channel values, after giving the interop user name and password from
 * the settings. UpdateServices stops any running host, then, if interop is enabled, opens a new
 * host with an HTTP endpoint, a named-pipe endpoint or both. Dispose stops the host. The single
 * service object reads the device list through the delegate given at construction on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using VelleNix;
using LORRIRIA.Properties;

namespace LORRIRIA
{
	/// <summary>What other programs may ask the interop service, giving the interop user name and password (options, interop page).</summary>
	[ServiceContract]
	public interface IInteropService
	{
		/// <summary>The serial numbers of the attached loggers.</summary>
		[OperationContract]
		string[] GetDevices(string userName, string password);

		/// <summary>The channel values of the logger's latest realtime reading.</summary>
		[OperationContract]
		double[] GetLatestReading(string userName, string password, string serialNumber);
	}

	/// <summary>Hosts the interop service (WCF) at the HTTP and named-pipe addresses the interop options give, while interop is enabled.</summary>
	public sealed class InteropManager : IDisposable
	{
		private readonly Func<IEnumerable<Device>> devices;
		/// <summary>
		/// Null whenever no service is running; it is set only after a host has opened.
		/// </summary>
		private ServiceHost host;

		public InteropManager(Func<IEnumerable<Device>> devices)
		{
			this.devices = devices;
		}

		/// <summary>Restarts the service with the current interop settings (stops it when interop is off).</summary>
		public void UpdateServices()
		{
			// The old host is stopped first so its addresses are free for the new one; if any
			// later step returns or throws, the service stays stopped.
			Dispose();
			Settings settings = Settings.Default;
			if (!settings.InteropEnableMaster || !(settings.InteropEnableHTTP || settings.InteropEnableNamedPipes))
				return;
			// The name forms part of both endpoint addresses.
			if (string.IsNullOrWhiteSpace(settings.InteropServiceName))
				throw new InvalidOperationException(WCFRes.SettingsInvalid);
			var newHost = new ServiceHost(new InteropService(devices));
			if (settings.InteropEnableHTTP)
				newHost.AddServiceEndpoint(typeof(IInteropService), new BasicHttpBinding(settings.InteropUseHTTPS ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None),
					string.Format("http{0}://127.0.0.1:{1}/{2}/", settings.InteropUseHTTPS ? "s" : string.Empty, settings.InteropHTTPPort, settings.InteropServiceName));
			if (settings.InteropEnableNamedPipes)
				newHost.AddServiceEndpoint(typeof(IInteropService), new NetNamedPipeBinding(), string.Format("net.pipe://localhost/{0}/", settings.InteropServiceName));
			try
			{
				newHost.Open();
			}
			catch (Exception ex)
			{
				// Abort releases a host that failed to open; host stays null, and the cause is
				// kept as the inner exception.
				newHost.Abort();
				throw new InvalidOperationException(WCFRes.ProblemStarting, ex);
			}
			host = newHost;
		}

		/// <summary>Stops the service.</summary>
		public void Dispose()
		{
			if (host == null)
				return;
			try
			{
				host.Close();
			}
			catch (CommunicationException)
			{
				host.Abort();
			}
			host = null;
		}

		/// <summary>
		/// A single instance handles all calls and may run several of them at once; its only state
		/// is the read-only delegate.
		/// </summary>
		[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
		private sealed class InteropService : IInteropService
		{
			private readonly Func<IEnumerable<Device>> devices;

			public InteropService(Func<IEnumerable<Device>> devices)
			{
				this.devices = devices;
			}

			public string[] GetDevices(string userName, string password)
			{
				Authenticate(userName, password);
				return devices().Select(d => d.SerialNumber).ToArray();
			}

			public double[] GetLatestReading(string userName, string password, string serialNumber)
			{
				Authenticate(userName, password);
				Device device = devices().FirstOrDefault(d => d.SerialNumber == serialNumber);
				if (device == null)
					throw new FaultException(string.Format(WCFRes.NotConnectedFormat, serialNumber));
				// The checks run in order: unknown serial, offline logger, then no realtime
				// reading. Each failure reaches the caller as a FaultException naming the serial.
				if (!device.COMConnected)
					throw new FaultException(string.Format(WCFRes.OfflineFormat, serialNumber));
				RealtimeDataset dataset = RealtimeAlarming.RealtimeDatasets.FirstOrDefault(r => r.DatasetSerial == serialNumber);
				Device.ReadingValue last = dataset?.Dataset.Readings.LastOrDefault();
				if (last == null)
					throw new FaultException(string.Format(WCFRes.NoRealTimeDataFormat, serialNumber));
				return last.ChannelValues.Select(v => v.Value).ToArray();
			}

			private static void Authenticate(string userName, string password)
			{
				Settings settings = Settings.Default;
				// The stored password is decrypted for each comparison, and a mismatch ends the
				// call with a fault before any device is read.
				if (userName != settings.InteropUserName || password != Extensions.Decrypt(settings.InteropPassword))
					throw new FaultException(WCFRes.WrongCredentials);
			}
		}
	}
}
