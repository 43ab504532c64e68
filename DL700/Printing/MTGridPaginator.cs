/*
 * Paginates an MTGrid through the generic grid paginator, using a GridPrintSource over the grid
 * and print info that records whether the alarms column is visible.
 */
using LORRIRIA.Reports.Grid;
using LORRIRIA.Reports.PrintTemplates;
using System.Windows;

namespace LORRIRIA.Printing
{
	public class MTGridPaginator : GridPaginator<MTGridRow>
	{
		readonly GridPrintInfo _dataContext;

		public MTGridPaginator(MTGrid grid, Size pageSize, Thickness padding)
			: base(grid, pageSize, padding, new GridPrintSource(grid))
		{
			_dataContext = new GridPrintInfo() { IsAlarmsColumnVisible = grid.ColVisibleAlarms };
		}

		protected override object DataContext { get { return _dataContext; } }

		/// <summary>
		/// Rows can be bold only if the alarms column was visible when this paginator was built.
		/// </summary>
		protected override bool CanBeBold { get { return _dataContext.IsAlarmsColumnVisible; } }
	}
}
