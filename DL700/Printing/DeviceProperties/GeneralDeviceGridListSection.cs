/*
 * Prints the General section of a device as one unheaded subsection of name and value rows. Fixed
 * rows for identity, start date, time zone, log state, reading interval and status always appear.
 * Rows for stop date, battery level, wraparound, thermocouple type, trigger edge and password
 * appear only when the device's features or settings call for them. The rows print in the order
 * they are added, with status always last.
 */
using VelleNix;
using System;
using System.Collections.Generic;
using LORRIRIA.Properties;
using LORRIRIA.Printing.DeviceProperties.Entries;
using VelleNix.Definitions;
using MTCommon.Extensions;
using System.Printing;

namespace LORRIRIA.Printing.DeviceProperties
{
    public class GeneralDeviceGridListSection : IGridListSection<Device>
    {
        #region IGridListSection<Device> Members

        public string Heading
        {
            get { return Resources.General; }
        }

        public IEnumerable<GridListSubsection> GetSubsections(Device source)
        {
            GridListSubsection generalPage = new GridListSubsection();
            List<GridListEntry> generalEntries = new List<GridListEntry>();

            generalEntries.Add(new GridListEntry(Resources.NameColon, source.FullName));
            generalEntries.Add(new GridListEntry(Resources.DescriptionColon, source.Description));
            generalEntries.Add(new GridListEntry(Resources.SerialColon, source.SerialNumber));
            generalEntries.Add(new GridListEntry(Resources.RevisionColon, source.ModelRevision.ToString()));
            generalEntries.Add(new GridListEntry(Resources.DeviceIDColon, source.ID));
            // The start date is derived from the whole device, not from a single date value.
            generalEntries.Add(new StartDateDeviceEntryGenerator().GenerateEntry(source));

            // Stop date is added only for devices that support one; it comes right after the start
            // date.
            if (source.Features.HasStopDate)
            {
                generalEntries.Add(new StopDateDeviceEntryGenerator().GenerateEntry(source.StopDate));
            }

            generalEntries.Add(new GridListEntry(Resources.TimeZoneLastStartedColon, source.TimeZone));
            generalEntries.Add(new HasLogStartedGenerator().GenerateEntry(source));

            if (source.Features.HasPowerStatus)
            {
                // Battery life is shown as a whole percentage string, for example 85 becomes
                // "85%".
                generalEntries.Add(new GridListEntry(Resources.BatteryLevelColon, string.Format("{0}%", source.PowerStatus.BatteryLife)));
            }

            generalEntries.Add(new GridListEntry(Resources.ReadingIntervalColon, source.ReadingRate.ToString()));

            if (source.Features.HasWraparound)
            {
                generalEntries.Add(new DeviceWrapAroundGLEGenerator().GenerateEntry(source));
            }

            // Skipped when no thermocouple type is set; otherwise the enum's description text is
            // shown through GetDescription.
            if (source.ThermocoupleType != VelleNix.Configuration.ThermocoupleTypes.None)
            {
                generalEntries.Add(new GridListEntry(Resources.ThermocoupleTypeColon, source.ThermocoupleType.GetDescription()));
            }

            if(source.Features.HasTriggerEdge)
            {
                generalEntries.Add(new GridListEntry(Resources.TriggerEdgeColon, source.StatusFlags.TriggerEdge.GetDescription()));
            }

            if (source.Features.HasPassword)
            {
                generalEntries.Add(new DevicePasswordGLEGenerator().GenerateEntry(source));
            }

            // Status is the final row whatever optional rows appear before it.
            generalEntries.Add(new GridListEntry(Resources.StatusColon, source.Status.ToString()));

            generalPage.Entries = generalEntries;

            // This section always returns exactly one subsection.
            return new GridListSubsection[] { generalPage };
        }

        #endregion
    }
}
