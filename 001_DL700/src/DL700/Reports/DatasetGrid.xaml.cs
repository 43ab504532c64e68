using System.Windows.Controls;

namespace LORRIRIA
{
	/// <summary>The datasets of the selected dataset folder (the browser's content beside the folder tree).</summary>
	public partial class DatasetGrid : UserControl
	{
		public DatasetGrid()
		{
			InitializeComponent();
		}
	}
}
