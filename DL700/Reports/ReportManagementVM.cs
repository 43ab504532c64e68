using System;
using System.Collections.Generic;
using System.Linq;
using ObdaLio.ViewModels;

namespace LORRIRIA.Reports
{
	/// <summary>
	/// A ViewModel to create an collection of items that are edited on an MTReport 
	/// </summary>
	public abstract class ReportItemManagementVM<TItem, TReport> : ItemManagementVM<TItem>
		where TItem : class, IComparable
		where TReport : MTReport
	{
		private readonly TReport _report;

		public TReport Report { get { return _report; } }

		protected abstract IEnumerable<TItem> GetCurrentReportItems();

		protected ReportItemManagementVM(TReport report, string displayMemberPath, bool canRearrange=false)
			: base(displayMemberPath, canRearrange)
		{
			// Set before PopulateItems, because overrides of GetCurrentReportItems may read
			// Report.
			_report = report;
			// Runs before any derived constructor body, so overrides must not rely on derived
			// fields.
			PopulateItems();
		}

		private	void PopulateItems()
		{
			// We want the FIRST item to be selected by default, which will only happen if we add the existing ones first
			foreach (TItem item in GetCurrentReportItems() ?? new TItem[0])
			{
				ViewModelBase<TItem> itemVM = GetItemVM(item);
				Items.Add(itemVM);
			}

			// The items that are NOT in the report can be at the end
			PopulateItemsOverride();
			// Null when no items were added.
			SelectedItem = Items.FirstOrDefault();
		}

		/// <summary>
		/// Appends items not in the report, after the existing ones.
		/// </summary>
		protected virtual void PopulateItemsOverride()
		{
			
		}
	}
}
