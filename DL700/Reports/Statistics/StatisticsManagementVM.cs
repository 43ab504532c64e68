/*
 * Manages a report's statistics for an editing dialog and keeps the item list in step with the
 * statistics grid. Statistic columns come after two fixed leading columns, and the user sees them
 * in display order. Populating the list therefore reorders items to match that order, and moving
 * an item moves a grid column rather than changing Report.Statistics. Adding and removing edit
 * Report.Statistics and write audit-trail entries.
 */
using LORRIRIA.Helper_Classes;
using VelleNix.Units;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Statistics;
using LORRIRIA.Reports.Statistics.StatTypes;
using ObdaLio.ViewModels;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using LORRIRIA.Security;
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA.Reports.Statistics
{
  public class StatisticsManagementVM : ReportItemManagementVM<Statistic, MTStatisticsView>
  {
    public StatisticsManagementVM(MTStatisticsView report) : base(report, "Item.Name") { }

    public override string DialogTitle
    {
      get { return string.Format(LORRIRIA.Properties.StatisticsRes.StatsWindowTitleFormat, Report.Title); }
    }

    public override string ItemListHeaderText
    {
      get { return LORRIRIA.Properties.StatisticsRes.CurrentStatistics; }
    }

    public override string PropertiesHeaderText
    {
      get { return LORRIRIA.Properties.Resources.Options; }
    }

    public override string SelectionDialogTitle
    {
      get { return LORRIRIA.Properties.Resources.AddStatistic; }
    }

    public override string NoneAddedText
    {
      get { return LORRIRIA.Properties.StatisticsRes.NoStatisticsAdded; }
    }

    public override string NoneSelectedText
    {
      get { return LORRIRIA.Properties.StatisticsRes.NoStatisticSelected; }
    }

    /// <summary>
    /// Holds the distinct units of the report's visible datasets, rebuilt on each populate and used
    /// to choose a default unit for new statistics.
    /// </summary>
    private ObservableCollection<Unit> units;
    public ObservableCollection<Unit> Units
    {
      get { return units; }
      private set { units = value; }
    }

    /// <summary>
    /// Column i after the two fixed columns is taken to belong to Report.Statistics[i]; the map
    /// pairs each statistic index with that column's position among the statistic columns only.
    /// </summary>
    protected override void PopulateItemsOverride()
    {
      var columns = (Report.Content as LORRIRIA.Reports.Grid.StatisticsWindow).StatGrid.Columns.ToList();
      List<Tuple<int, int>> map = new List<Tuple<int, int>>();
      int[] indicesToRemove = new int[] { columns[0].DisplayIndex, columns[1].DisplayIndex };
      // remove immovable columns
      columns = columns.Skip(2).ToList();
      for (int i = 0; i < Report.Statistics.Count; i++)
      {
        // Subtracting the fixed columns shown before it turns a display index into a statistic
        // position: with fixed columns at 0 and 1, display index 4 becomes 2.
        map.Add(new Tuple<int, int>(i, columns[i].DisplayIndex - indicesToRemove.Count(a => a < columns[i].DisplayIndex)));
      }
      bool unchanged;
      // Each move shifts the items after it, so passes repeat until one completes with no move;
      // map.Single needs exactly one entry for each item's statistic index.
      do
      {
        unchanged = true;
        for (int i = 0; i < Items.Count; i++)
        {
          int index = Report.Statistics.IndexOf(Items[i].Item);
          var pair = map.Single(a => a.Item1 == index);

          if (i != pair.Item2)
          {
            Items.Move(i, pair.Item2);
            unchanged = false;
          }
        }
      } while (!unchanged);

      // Units is set only here, so CreateNewItem relies on this having run first.
      PopulatePotentialUnits();
    }

    protected virtual void PopulatePotentialUnits()
    {
      // Hidden datasets add no units, and Distinct keeps a single entry per unit.
      IEnumerable<Unit> summarizedUnits = Report.Children.OfType<DatasetViewState>().Where(a => a.Visible).Select(a => a.Unit);
      List<Unit> units = new List<Unit>(summarizedUnits.Distinct());

      Units = new ObservableCollection<Unit>(units);
    }

    protected override IEnumerable<Statistic> GetCurrentReportItems()
    {
      return Report.Statistics;
    }

    protected override void ProcessAddItem(Statistic item)
    {
      Report.Statistics.Add(item);

      Security.Secure.WriteToAuditTrail(string.Format(LORRIRIA.Properties.AuditTrailRes.AddedStatisticToReportFormat, item.Name, Report.Title));
    }

    protected override void ProcessRemoveItem(Statistic item)
    {
      // The audit entry is written whether or not Remove found the item.
      bool r = Report.Statistics.Remove(item);

      Security.Secure.WriteToAuditTrail(string.Format(LORRIRIA.Properties.AuditTrailRes.RemovedStatisticFromReportFormat, item.Name, Report.Title));
    }

    /// <summary>
    /// Reordering happens only in the grid: the column of the statistic at oldIndex takes the
    /// display index of the column at newIndex, while Report.Statistics keeps its order.
    /// </summary>
    protected override void ProcessMove(int oldIndex, int newIndex)
    {
      var columns = (Report.Content as LORRIRIA.Reports.Grid.StatisticsWindow).StatGrid.Columns.ToList();
      int[] indicesToRemove = new int[] { columns[0].DisplayIndex, columns[1].DisplayIndex };
      // remove immovable columns
      columns = columns.Skip(2).ToList();

      // The order of Items can differ from Report.Statistics, so each item is mapped back to its
      // report index to locate its column.
      int oldRepIndex = Report.Statistics.IndexOf(Items[oldIndex].Item);
      int newRepIndex = Report.Statistics.IndexOf(Items[newIndex].Item);

      var oldDisplayIndex = columns[oldRepIndex].DisplayIndex;
      var newDisplayIndex = columns[newRepIndex].DisplayIndex;

      var movedColumn = columns.FirstOrDefault(a => a.DisplayIndex == oldDisplayIndex);
      if(movedColumn != default(DataGridColumn))
        movedColumn.DisplayIndex = newDisplayIndex;
    }

    protected override Statistic CreateNewItem(Statistic selectedItem)
    {
      Statistic newItem = selectedItem.Clone() as Statistic;

      if (newItem is LORRIRIA.Reports.Statistics.StatTypes.ISetUnitDefault)
      {
        // Prefers the first unit of a visible dataset; if there is none, it falls back to the
        // first child's unit, visible or not, and with no children it passes the default value.
        Unit unit = Units.FirstOrDefault();
        if (unit == default(Unit) && Report.Children.Any())
          unit = Report.Children.First().Unit;

        (newItem as ISetUnitDefault).SetUnitDefault(unit);
      }
      return newItem;
    }

    #region StatisticsManagementVM.StatisticVM Class

    protected override ViewModelBase<Statistic> GetItemVM(Statistic item)
    {
      return (new StatisticVM(item));
    }

    #endregion

  }
}
