using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LORRIRIA
{
	/// <summary>Shows a logger's memory (model information, then configuration) as hex, 16 bytes a line, as the device parser reads it back.</summary>
	public class DataViewer : Window
	{
		public DataViewer(byte[] memory)
		{
			Title = "Memory dump";
			Width = 560;
			Height = 500;
			// The line count rounds up. For example, 40 bytes gives (40+15)/16 = 3 lines, with 8
			// bytes on the last. Each byte is shown as two uppercase hex digits.
			var lines = Enumerable.Range(0, (memory.Length + 15) / 16).Select(i => string.Join(" ", memory.Skip(i * 16).Take(16).Select(b => b.ToString("X2"))));
			// The monospaced font keeps the byte columns aligned. The read-only text can still be
			// selected and copied.
			Content = new TextBox
			{
				Text = string.Join(System.Environment.NewLine, lines),
				IsReadOnly = true,
				FontFamily = new FontFamily("Consolas"),
				VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
				HorizontalScrollBarVisibility = ScrollBarVisibility.Auto
			};
		}
	}
}
