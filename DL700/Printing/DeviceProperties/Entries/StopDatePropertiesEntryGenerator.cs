/*
 * Builds the stop-date row by formatting the given DateTime with MTDateToValueConverter under the
 * last-set-stop-date label.
 */
using System;
using System.Text;
using LORRIRIA.Properties;
using System.Globalization;

namespace LORRIRIA.Printing.DeviceProperties.Entries
{
    public class StopDateDeviceEntryGenerator : GridListEntryGenerator<DateTime>
    {
        public GridListEntry GenerateEntry(DateTime value)
        {
            GridListEntry gle = new GridListEntry() { Name = Resources.LastSetStopDate };
            gle.Value = (string)MTDateToValueConverter.Instance.Convert(value, typeof(string), null, CultureInfo.CurrentCulture);
            return gle;
        }
    }
}
