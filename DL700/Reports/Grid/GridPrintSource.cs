/*
 * Builds a print description of an MTGrid's visible rows and columns for the report printer. The
 * constructor does all the work once: it takes a snapshot of the visible rows and builds two
 * ordered lists of PropertyDescription objects. One list holds the per-data-column values and the
 * other holds the fixed columns (reading, date, time, time zone, delta, alarms). The three getters
 * only return these stored results, so later changes to the grid are not reflected.
 */
using VelleNix;
using LORRIRIA.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace LORRIRIA.Reports.Grid
{
    public class GridPrintSource : IGridPrintSource<MTGridRow>
    {
        MTGrid _sourceGrid;

        /// <summary>The backing store for <see cref="DataObject"/>.</summary>
        IList<MTGridRow> dataObject;
        
        /// <summary>The backing store for <see cref="Properties"/>.</summary>
        ReadOnlyCollection<PropertyDescription> _properties;

        ReadOnlyCollection<PropertyDescription> _reProperties;

        public GridPrintSource(MTGrid sourceGrid)
        {
            _sourceGrid = sourceGrid;

            // Rows come from the default collection view, so the view's current sorting and
            // filtering apply. Rows whose Visibility is not Visible are then dropped, and the
            // result is copied into a list.
            dataObject = ((System.Windows.Data.CollectionView)CollectionViewSource.GetDefaultView(_sourceGrid.Grid.ItemsSource)).OfType<MTGridRow>().Where(a => a.Visibility == Visibility.Visible).ToList();

            List<PropertyDescription> temp = new List<PropertyDescription>();
            // Data columns are processed in on-screen order (DisplayIndex), not in their position
            // in Columns, so the printed column order matches what the user sees.
            foreach (TaggableDataGridTextColumn col in _sourceGrid.Grid.Columns.OfType<TaggableDataGridTextColumn>().OrderBy(a => a.DisplayIndex))
            {
                // col.Index selects the matching entry in sourceGrid.Children and the matching
                // slot in each row's Values. Because childIndex is declared inside the loop, each
                // value getter captures its own index.
                int childIndex = col.Index;
                LORRIRIA.Reports.DSViewStates.ViewStateBase vsb = sourceGrid.Children[childIndex];
                if (!vsb.Visible)
                    continue;

                temp.Add(new PropertyDescription("DataColumn" + childIndex, _sourceGrid.GetColumnHeaderString(childIndex), a => {
                    // Only MTDataGridRow rows carry values; any other MTGridRow, or an empty slot,
                    // prints as null.
                    if (a is MTDataGridRow)
                        return (a as MTDataGridRow).Values[childIndex] == null ? null : (a as MTDataGridRow).Values[childIndex].Value;
                    return null;
                }, vsb.ValueStringFormat, RoundValueConverter.Instance, vsb.Resolution));
            }

            _properties = new ReadOnlyCollection<PropertyDescription>(temp);

            List<PropertyDescription> temp2 = new List<PropertyDescription>();
            // With no children, ReoccurringProperties stays empty even if fixed columns are
            // flagged visible.
            if (sourceGrid.Children.Count > 0) //order and add
            {
                List<Tuple<int, PropertyDescription>> tuple = new List<Tuple<int, PropertyDescription>>();
                if (_sourceGrid.ColVisibleNumber)
                    tuple.Add(new Tuple<int, PropertyDescription>(_sourceGrid.Grid.ColumnReading.DisplayIndex, new PropertyDescription("ColumnReading", LORRIRIA.Properties.Resources.Reading, a => a is MTDataGridRow ? (object)(a as MTDataGridRow).RowNumber : null)));

                if (_sourceGrid.ColVisibleDate)
                    tuple.Add(new Tuple<int, PropertyDescription>(_sourceGrid.Grid.ColumnDate.DisplayIndex, new PropertyDescription("ColumnDate", LORRIRIA.Properties.Resources.Date, a => a is MTDataGridRow ? (object)(a as MTDataGridRow).Time : null, Helpers.GetShortDateFormat())));

                // The time format depends on the fastest reading rate across all datasets. The
                // smallest ReadingRate.Seconds decides how fine the printed time must be. Min
                // throws if Datasets is empty.
                if (_sourceGrid.ColVisibleTime)
                    tuple.Add(new Tuple<int, PropertyDescription>(_sourceGrid.Grid.ColumnTime.DisplayIndex, new PropertyDescription("ColumnDate", LORRIRIA.Properties.Resources.Time, a => a is MTDataGridRow ? (object)(a as MTDataGridRow).Time : null, MTReport.GetTimeBaseString(sourceGrid.Children.Datasets.Min(a => a.ReadingRate.Seconds)))));

                if (_sourceGrid.ColVisibleTimeZone)
                    tuple.Add(new Tuple<int, PropertyDescription>(_sourceGrid.Grid.ColumnTimeZone.DisplayIndex, new PropertyDescription("ColumnDate", LORRIRIA.Properties.Resources.TimeZone, a => a is MTDataGridRow ? (object)(a as MTDataGridRow).Time : null, "zzz")));

                // Delta reads the same Time value as the date and time columns, but the converter
                // turns it into a difference using the column's TimeSync setting.
                if (_sourceGrid.ColVisibleDelta)
                    tuple.Add(new Tuple<int, PropertyDescription>(_sourceGrid.Grid.deltaColumn.DisplayIndex, new PropertyDescription("ColumnDate", LORRIRIA.Properties.Resources.Delta, a => a is MTDataGridRow ? (object)(a as MTDataGridRow).Time : null, null, TimeDeltaSingleValueConverter.Instance, _sourceGrid.Grid.deltaColumn.TimeSync)));

                if (_sourceGrid.ColVisibleAlarms)
                    tuple.Add(new Tuple<int, PropertyDescription>(_sourceGrid.Grid.ColumnAlarms.DisplayIndex, new PropertyDescription("ColumnAlarms", LORRIRIA.Properties.AlarmRuleRes.Alarms, a => a is MTDataGridRow ? (object)(a as MTDataGridRow).AlarmAggregator.Alarms : null, null, converter: AlarmTypesToStringConverter.Instance)));

                // Sorting by the captured DisplayIndex reproduces the on-screen order. For
                // example, with date at index 0 and reading at index 2, the date column prints
                // first.
                foreach (Tuple<int, PropertyDescription> t in tuple.OrderBy(a => a.Item1))
                    temp2.Add(t.Item2);
            }
            
            _reProperties = new ReadOnlyCollection<PropertyDescription>(temp2);
        }

        public ReadOnlyCollection<PropertyDescription> Properties
        {
            get
            {
                return _properties;
            }
        }

        public ReadOnlyCollection<PropertyDescription> ReoccurringProperties
        {
            get
            {
                return _reProperties;
            }
        }

        public IList<MTGridRow> DataObject
        {
            get
            {
                return dataObject;
            }
        }

    }
}
