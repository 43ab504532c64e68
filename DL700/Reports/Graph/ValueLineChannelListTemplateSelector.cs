/*
 * Picks the channel-list template for a value line: single-channel calculated lines get
 * ChannelValueLineTemplate, multi-channel ones get MultiChannelCalculatedValueLineTemplate, and
 * any other line gets an empty DataTemplate.
 */
using System.Windows;

namespace LORRIRIA.Reports.Graph
{
    public sealed class ValueLineChannelListTemplateSelector : ValueLineDataTemplateSelector
    {
        protected override DataTemplate GetTemplate(FrameworkElement element, ValueLine line)
        {
            if (line is SingleChannelCalculatedValueLine)
            {
                return element.FindResource("ChannelValueLineTemplate") as DataTemplate;
            }

            if (line is MultiChannelCalculatedValueLine)
            {
                return element.FindResource("MultiChannelCalculatedValueLineTemplate") as DataTemplate;
            }

            return new DataTemplate();
        }
    }
}
