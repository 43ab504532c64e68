/*
 * Defines an attached property through which markup can hand a CommandBindingCollection to a
 * UIElement. When the property changes, the callback copies those bindings into the element's own
 * CommandBindings.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace LORRIRIA.Helper_Classes
{
    public class AttachedProperties
    {
        public static DependencyProperty RegisterCommandBindingsProperty = DependencyProperty.RegisterAttached("RegisterCommandBindings",
            typeof(CommandBindingCollection), typeof(AttachedProperties), new PropertyMetadata(null, OnRegisterCommandBindingChanged));

        public static void SetRegisterCommandBindings(UIElement element, CommandBindingCollection value)
        {
            if (element != null)
                element.SetValue(RegisterCommandBindingsProperty, value);
        }

        public static CommandBindingCollection GetRegisterCommandBindings(UIElement element)
        {
            if (element == null)
                return null;
            return (CommandBindingCollection)element.GetValue(RegisterCommandBindingsProperty);
        }

        /// <summary>
        /// Ignores targets that are not UIElements and values that are null or not a collection.
        /// Bindings are only ever added, so replacing or clearing the value leaves bindings copied
        /// from earlier values in place.
        /// </summary>
        private static void OnRegisterCommandBindingChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            UIElement elementTargetBindingList = sender as UIElement;
            if (elementTargetBindingList == null)
                return;

            CommandBindingCollection bindings = e.NewValue as CommandBindingCollection;
            if (bindings == null)
                return;

            elementTargetBindingList.CommandBindings.AddRange(bindings);
        }
    }
}
