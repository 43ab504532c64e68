/*
 * Prints the calibration section of a device. It starts with one subsection holding the last and
 * next calibration dates. Then it adds one subsection per channel, headed by channel number from
 * 1, with a gain row when the channel has more than one calibration value and always an offset
 * row.
 */
using VelleNix;
using System.Collections.Generic;
using VelleNix.Channels;
using LORRIRIA.Properties;

namespace LORRIRIA.Printing.DeviceProperties
{
    public class CalibrationDeviceGridListSection : IGridListSection<Device>
    {
        #region IGridListSection<Device> Members

        public string Heading
        {
            get { return Resources.Calibration; }
        }

        public IEnumerable<GridListSubsection> GetSubsections(Device source)
        {
            List<GridListSubsection> pages = new List<GridListSubsection>();

            GridListSubsection generalPage = new GridListSubsection();
            var calDateGridEntry = new DeviceLastCalibrationGLEGenerator().GenerateEntry(source);
            var dueDateGridEntry = new DeviceNextCalibrationGLEGenerator().GenerateEntry(source);
            generalPage.Entries = new GridListEntry[] { calDateGridEntry, dueDateGridEntry };
            pages.Add(generalPage);

            var count = 1;
            var entryGenerator = new DeviceTimeUnitGLEGenerator();
            foreach (var channel in source.Channels)
            {
                GridListSubsection page = new GridListSubsection();
                List<GridListEntry> entries = new List<GridListEntry>();
                page.Heading = channel.ToHeadingFormat(count++);
                // Gain is the value at index 1, so it is printed only when at least two
                // calibration values exist.
                if (channel.Calibration.Count > 1)
                {
                    GridListEntry gainEntry = new GridListEntry(LORRIRIA.Properties.Resources.GainColon, channel.Calibration[1].ToString());
                    entries.Add(gainEntry);
                }
                // Offset is index 0 and is read unconditionally, so each channel must have at
                // least one calibration value. It is formatted with the channel's sensor unit.
                var offSetGE = entryGenerator.GenerateEntry(LORRIRIA.Properties.Resources.OffsetColon, channel.Calibration[0], channel.SensorUnit);
                entries.Add(offSetGE);
                page.Entries = entries;
                pages.Add(page);
            }

            return pages;
        }

        #endregion
    }
}
