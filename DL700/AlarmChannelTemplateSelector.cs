/*
 * Picks the data template that shows a channel's alarm settings. Enabled channels whose alarm
 * settings parameter is a BoardWAlarmSettingsParameter get BoardWTemplate. Other enabled channels
 * with any alarm settings get StandardTemplate. Everything else, including disabled channels and
 * non-Channel items, gets a shared empty template.
 */
using VelleNix;
using VelleNix.Channels;
using VelleNix.Configuration;
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA
{
    public class AlarmChannelTemplateSelector : DataTemplateSelector
    {
        private DataTemplate _boardWTemplate;

        public DataTemplate BoardWTemplate
        {
            get { return _boardWTemplate; }
            set { _boardWTemplate = value; }
        }
        
        private DataTemplate _standardTemplate;

        public DataTemplate StandardTemplate
        {
            get { return _standardTemplate; }
            set { _standardTemplate = value; }
        }

        private static DataTemplate sTemplate;
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            Channel c = item as Channel;
            if (c != null && c.Enabled)
            {
                if (c.AlarmSettingsConfigParameter is BoardWAlarmSettingsParameter)
                {
                    return BoardWTemplate;
                }
                else if (c.AlarmSettingsConfigParameter != null)
                {
                    return StandardTemplate;
                }
            }
            // The empty template is created once, on first need, and the static field shares it
            // across all selector instances, so unmatched items never receive a null template.
            if (sTemplate == null)
            {
                sTemplate = new DataTemplate();
            }
            return sTemplate;
        }
    }
}
