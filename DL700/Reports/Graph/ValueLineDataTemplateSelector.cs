/*
 * Serves as the base selector for lists of value-line view models. SelectTemplate unwraps a
 * ValueLineVM to its ValueLine and hands it, with the container element, to the subclass's
 * GetTemplate. For any other item or a non-FrameworkElement container, it returns an empty
 * DataTemplate.
 */
using System.Windows.Controls;

namespace LORRIRIA.Reports.Graph
{
    public abstract class ValueLineDataTemplateSelector : DataTemplateSelector
    {
        protected abstract System.Windows.DataTemplate GetTemplate(System.Windows.FrameworkElement element, ValueLine line);

        public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
        {
            System.Windows.FrameworkElement element = container as System.Windows.FrameworkElement;
            if ((element != null) && item != null && item is ValueLineVM)
            {
                return GetTemplate(element, (item as ValueLineVM).Item);
            }
            return new System.Windows.DataTemplate();
        }
    }
}
