/*
 * Builds the start-date row by passing the whole device to StartDateToStringConverter and
 * labelling the result with the start-date resource.
 */
using VelleNix;
using System;
using System.Text;
using LORRIRIA.Properties;
using System.Globalization;

namespace LORRIRIA.Printing.DeviceProperties.Entries
{
    public class StartDateDeviceEntryGenerator : GridListEntryGenerator<Device>
    {
        public GridListEntry GenerateEntry(Device value)
        {
            GridListEntry gle = new GridListEntry() { Name = Resources.StartDateColon };
            gle.Value = (string)StartDateToStringConverter.Instance.Convert(value, typeof(string), null, CultureInfo.CurrentCulture);
            return gle;
        }
    }
}
