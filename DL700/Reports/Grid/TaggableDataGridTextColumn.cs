/*
 * Extends the grid text column with an integer Index and an object Tag, both plain stored values
 * with no other behaviour.
 */
using System.Windows.Controls;

namespace LORRIRIA.Reports.Grid
{
	public class TaggableDataGridTextColumn : DataGridTextColumn
	{
		private int _index;
		private object _tag;

		public int Index
		{
			get { return _index; }
			set { _index = value; }
		}

		public object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}
	}
}
