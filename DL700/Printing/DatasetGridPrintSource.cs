/*
 * Provides the rows and columns for printing the dataset grid of a statistics report. The
 * constructor reads the report's grid, filters its default collection view down to visible dataset
 * rows and copies them into a list. It also defines two column sets: device serial number and ID
 * go into ReoccurringProperties, and model, times, duration, interval, reading count and
 * calibration dates go into Properties. Everything is computed once at construction, so the
 * properties return that snapshot.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LORRIRIA.Reports;
using System.Windows;
using System.Windows.Data;
using LORRIRIA.Reports.Statistics;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Properties;
using System.Windows.Controls;

namespace LORRIRIA.Printing
{
    public class DatasetGridPrintSource : IGridPrintSource<DatasetSummaryVM>
    {
        MTStatisticsView _source;
        IList<DatasetSummaryVM> _dataObject;
        ReadOnlyCollection<PropertyDescription> _properties;
        ReadOnlyCollection<PropertyDescription> _reProperties;

        public DatasetGridPrintSource(MTStatisticsView report)
        {
            _source = report;

            // Requires the report's Content to be a StatisticsWindow whose DatasetGrid is an
            // ItemsControl. The default view is the one the grid itself displays, so the filter
            // set next stays on that view after printing.
            var view = CollectionViewSource.GetDefaultView(((ItemsControl)(_source.Content as StatisticsWindow).DatasetGrid).ItemsSource);
            view.Filter = (o) => (o as DatasetSummaryVM).Visibility == Visibility.Visible;
            // Refresh applies the new filter before the view is enumerated.
            view.Refresh();
            // The list is a snapshot; later changes to row visibility do not reach the printout.
            _dataObject = view.OfType<DatasetSummaryVM>().ToList();

            // Columns returned by ReoccurringProperties rather than Properties.
            var reProperties = new List<PropertyDescription>();
            reProperties.Add(new PropertyDescription("Dataset.Device.SerialNumber", Resources.SerialNo, (d) => (d as DatasetSummaryVM).Dataset.Device.SerialNumber));
            reProperties.Add(new PropertyDescription("Dataset.Device.ID", Resources.DeviceID, (d) => (d as DatasetSummaryVM).Dataset.Device.ID));

            var properties = new List<PropertyDescription>();
            properties.Add(new PropertyDescription("Dataset.Device.Name", Resources.Model, (d) => (d as DatasetSummaryVM).Dataset.Device.Name));
            // Start and end times share the date-time format from Helpers and the same converter.
            properties.Add(new PropertyDescription("StartTime", StatisticsRes.StartTimeName, (d) => (d as DatasetSummaryVM).StartTime, Helpers.GetDateTimeFormat(), DateTimeToStringConverter.Instance));
            properties.Add(new PropertyDescription("EndTime", StatisticsRes.EndTimeName, (d) => (d as DatasetSummaryVM).EndTime, Helpers.GetDateTimeFormat(), DateTimeToStringConverter.Instance));
            properties.Add(new PropertyDescription("Duration", StatisticsRes.DurationName, (d) => (d as DatasetSummaryVM).Duration));
            properties.Add(new PropertyDescription("Dataset.ReadingRate", Resources.ReadingInterval, (d) => (d as DatasetSummaryVM).Dataset.ReadingRate));
            properties.Add(new PropertyDescription("Readings", Resources.Readings, (d) => (d as DatasetSummaryVM).Readings));
            // Both calibration columns read the same CalibrationDate with format "d" and the same
            // key string. Only the converter separates the last-calibration column from the
            // next-due column.
            properties.Add(new PropertyDescription("Dataset.Device.CalibrationDate", Resources.LastCalibration, (d) => (d as DatasetSummaryVM).Dataset.Device.CalibrationDate, "d", DeviceToCalDateStringConverter.Instance));
            properties.Add(new PropertyDescription("Dataset.Device.CalibrationDate", Resources.NextCalibrationDue, (d) => (d as DatasetSummaryVM).Dataset.Device.CalibrationDate, "d", DeviceToNextCalDueDateStringConverter.Instance));

            // Wrapped as read-only so callers cannot change the column lists.
            _properties = new ReadOnlyCollection<PropertyDescription>(properties);
            _reProperties = new ReadOnlyCollection<PropertyDescription>(reProperties);
        }

        #region IGridPrintSource<DatasetSummaryVM> Members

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

        public IList<DatasetSummaryVM> DataObject
        {
            get
            {
                return _dataObject;
            }
        }

        #endregion
    }
}
