/*
 * Prints the engineering-unit section of a device as two subsections. The first holds the
 * device-wide enabled flag. The second describes the unit of the first channel that has
 * engineering units: the unit plus its description, gain and offset when the unit is fully
 * defined, otherwise only a default placeholder.
 */
using VelleNix;
using VelleNix.Channels;
using VelleNix.Units;
using System.Collections.Generic;
using System.Linq;
using LORRIRIA.Properties;

namespace LORRIRIA.Printing.DeviceProperties
{
    public class EngineeringUnitDeviceGridListSection : IGridListSection<Device>
    {
        #region IGridListSection<Device> Members

        public string Heading
        {
            get { return Resources.EngineeringUnit; }
        }

        public IEnumerable<GridListSubsection> GetSubsections(Device source)
        {
            var subsections = new List<GridListSubsection>();

            // First throws InvalidOperationException if no channel has HasEngineeringUnits set.
            // Only the first such channel's unit is printed, even if others differ.
            EngineeringUnit postScalingEngineeringUnit = source.Channels.First(a => a.HasEngineeringUnits).EngineeringUnit;

            GridListEntry enabledEntry = new BooleanGridListEntryGenerator().GenerateEntry(LORRIRIA.Properties.Resources.EnabledColon, source.EngineeringUnitStatus.Enabled);

            subsections.Add(new GridListSubsection() { Entries = new GridListEntry[] { enabledEntry } });

            var postScalingSection = new GridListSubsection();
            List<GridListEntry> postScalingEntries = new List<GridListEntry>();

            GridListEntry unitEntry = new GridListEntry();
            unitEntry.Name = LORRIRIA.Properties.Resources.UnitColon;

            // A missing unit, or one with a blank short description or label, prints as a single
            // placeholder row. For example, a unit with a label but an empty short description
            // shows only the placeholder and no gain or offset.
            if (postScalingEngineeringUnit == null || string.IsNullOrWhiteSpace(postScalingEngineeringUnit.ShortDescription) ||
                string.IsNullOrWhiteSpace(postScalingEngineeringUnit.Label))
            {
                unitEntry.Value = Resources.DefaultBrackets;
                postScalingEntries.Add(unitEntry);
            }
            else
            {
                unitEntry.Value = postScalingEngineeringUnit.ToString();
                postScalingEntries.Add(unitEntry);
                postScalingEntries.Add(new GridListEntry(LORRIRIA.Properties.Resources.DescriptionColon, postScalingEngineeringUnit.Description));
                // DisplayGain and Offset are formatted with plain ToString, which uses the current
                // culture.
                postScalingEntries.Add(new GridListEntry(LORRIRIA.Properties.Resources.GainColon, postScalingEngineeringUnit.DisplayGain.ToString()));
                postScalingEntries.Add(new GridListEntry(LORRIRIA.Properties.Resources.OffsetColon, postScalingEngineeringUnit.Offset.ToString()));
            }

            postScalingSection.Entries = postScalingEntries;
            subsections.Add(postScalingSection);

            return subsections;
        }

        #endregion
    }
}
