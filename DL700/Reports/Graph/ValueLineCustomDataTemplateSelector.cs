/*
 * Picks the template for custom value lines: FixedValueLine and MeanKineticTemperatureValueLine
 * each map to their own resource, and other lines get an empty DataTemplate. FindResource searches
 * upward from the container and throws if the key is absent.
 */
using System.Windows.Controls;

namespace LORRIRIA.Reports.Graph
{
    public sealed class ValueLineCustomDataTemplateSelector : ValueLineDataTemplateSelector
    {
        protected override System.Windows.DataTemplate GetTemplate(System.Windows.FrameworkElement element, ValueLine line)
        {
            if (line is FixedValueLine)
            {
                return element.FindResource("FixedValueLineTemplate") as System.Windows.DataTemplate;
            }
            if (line is MeanKineticTemperatureValueLine)
            {
                return element.FindResource("MeanKineticTemperatureValueLineTemplate") as System.Windows.DataTemplate;
            }
            return new System.Windows.DataTemplate();
        }
    }
}
