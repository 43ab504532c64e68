/*
 * Chooses which property sections to print for a device and returns them in a fixed order:
 * General, Calibration, Alarm, Trigger, Engineering Unit, Wireless. General is always included,
 * and each later section depends on the device's feature flags or concrete type. For example, a
 * board device with alarms but no trigger, calibration or engineering units gets General, the
 * board alarm section and Wireless.
 */
using VelleNix;
using VelleNix.Channels;
using VelleNix.Definitions;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using LORRIRIA.Properties;
using System.Printing;
using System.Collections;

namespace LORRIRIA.Printing.DeviceProperties
{
    public class DevicePropertiesDocumentGenerator : GridListDocumentGenerator<Device>
    {
        protected override IEnumerable<IGridListSection<Device>> GetSections(Device source)
        {
            var sections = new List<IGridListSection<Device>>();
            sections.Add(new GeneralDeviceGridListSection());

            if (source.Features.RequiresCalibration)
            {
                sections.Add(new CalibrationDeviceGridListSection());
            }

            if (source.Features.AlarmFeatures.HasAlarm)
            {
                // Board devices, online or offline, and VFC2000 use the board alarm layout. Every
                // other device with alarms uses the standard one.
                if (source is BoardWMiWiDevice || source is BoardWMiWiDeviceOffline || source is VFC2000)
                {
                    sections.Add(new BoardWAlarmDeviceGridListSection());
                }
                else
                {
                    sections.Add(new StandardAlarmDeviceGridListSection());
                }
            }

            if (source.Features.TriggerFeatures.HasTrigger)
            {
                // Shock trigger types get their own section layout. All other trigger types use
                // the standard trigger section.
                if (source.Features.TriggerFeatures.TriggerType.IsShock())
                {
                    sections.Add(new TSRTriggerDeviceGridListSection());
                }
                else
                {
                    sections.Add(new StandardTriggerDeviceGridListSection());
                }
            }

            if (source.Features.HasEngineeringUnits)
            {
                sections.Add(new EngineeringUnitDeviceGridListSection());
            }

            // Wireless is limited to the two board device types; VFC2000 does not get it even
            // though it shares the board alarm layout.
            if (source is BoardWMiWiDevice || source is BoardWMiWiDeviceOffline)
            {
                sections.Add(new WirelessDeviceGridListSection());
            }

            return sections;
        }
    }
}
