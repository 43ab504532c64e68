/*
 * Filters a sequence of time marker collections down to the visible ones, for use as an items
 * source. A value that is not an IEnumerable<TimeMarkerCollection> gives null.
 */
using LORRIRIA.Reports;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace LORRIRIA
{
    public sealed class TimeMarkerItemsSourceConverter : IValueConverter
    {
        private static readonly TimeMarkerItemsSourceConverter instance = new TimeMarkerItemsSourceConverter();

        public static TimeMarkerItemsSourceConverter Instance { get { return instance; } }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            IEnumerable<TimeMarkerCollection> collections = value as IEnumerable<TimeMarkerCollection>;

            if (collections != null)
            {
                // The Where result is lazy, so IsVisible is read when the target enumerates it and
                // not here. A later change to IsVisible does not re-run this conversion.
                return collections.Where(collection => collection.IsVisible);
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
