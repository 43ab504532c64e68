using System.Linq;
using System.Text;
using System.Windows;
using VelleNix;

namespace LORRIRIA
{
	/// <summary>Tech-support checks run from the ribbon.</summary>
	internal static class Testing
	{
		/// <summary>Lists the channels of every attached BoardW wireless logger (number, name, unit, enabled, alarm settings) as the program decoded them.</summary>
		internal static void TestBoardWChannels()
		{
			var text = new StringBuilder();
			// Only BoardW wireless loggers are listed, and other attached devices are skipped.
			foreach (BoardWMiWiDevice device in DeviceFactory.Devices.OfType<BoardWMiWiDevice>())
			{
				text.AppendLine(device.SerialNumber);
				foreach (var channel in device.Channels)
					text.AppendLine(string.Format("  {0} {1} [{2}] enabled={3} alarms={4}", channel.Number, channel.Name, channel.DisplayUnit, channel.Enabled, channel.AlarmSettings != null && channel.AlarmSettings.Status.IsEnabled));
			}
			DebugOut.WriteLine(nameof(Testing), text.ToString());
			// The same text also goes to the debug output. If no device was listed, the text is
			// empty and the fallback message is shown instead.
			MessageBox.Show(Application.Current.MainWindow, text.Length > 0 ? text.ToString() : "No BoardW devices attached.", nameof(TestBoardWChannels));
		}
	}
}
