/*
 * Picks the item template for a math channel: a SterilizationSingleMathChannel gets the
 * CustomMathChannelDataTemplate resource looked up from the container, and any other item gets an
 * empty DataTemplate.
 */
using System.Windows;
using System.Windows.Controls;
using ObdaLio;

namespace LORRIRIA.Reports.DSViewStates
{
    public class MathChannelCustomDataTemplateSelector : DataTemplateSelector
    {
        #region Methods

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FrameworkElement fe = container as FrameworkElement;
            if (fe != null)
            {
                if (item != null && item is SterilizationSingleMathChannel)
                    return fe.FindResource("CustomMathChannelDataTemplate") as DataTemplate;
            }
            // Also reached when the container is not a FrameworkElement, since resources can only
            // be looked up from one.
            return new DataTemplate();
        }

        #endregion Methods
    }
}
