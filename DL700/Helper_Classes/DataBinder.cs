using System.Windows;
using System.Windows.Data;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// Provides a binding capability at runtime.
    /// </summary>
    public static class DataBinder
    {
        /// <summary>
        /// Used only as a binding target. Registering it against DependencyObject lets it be set on
        /// any DependencyObject.
        /// </summary>
        private static readonly DependencyProperty DummyProperty = DependencyProperty.RegisterAttached("Dummy", typeof(object), typeof(DependencyObject), new UIPropertyMetadata(null));

        /// <summary>
        /// Provides databinding for non-dependency-objects and other scenarios not covered by the default WPF binding mechanism.
        /// This method mimics {Binding} expression syntax.
        /// </summary>
        public static object Eval(object container, string expression, IValueConverter converter = null, object converterParameter = null)
        {
            // The expression is a property path that is resolved against container.
            var binding = new Binding(expression);
            binding.Source = container;
            binding.Converter = converter;
            binding.ConverterParameter = converterParameter;

            return Eval(binding);
        }

        /// <summary>
        /// Provides databinding for non-dependency-objects and other scenarios not covered by the default WPF binding mechanism.
        /// </summary>
        public static object Eval(this Binding binding, DependencyObject dependencyObject = null)
        {
            // A fresh object has no DataContext, so the binding must supply its own Source.
            dependencyObject = dependencyObject ?? new DependencyObject();
            BindingOperations.SetBinding(dependencyObject, DummyProperty, binding);
            // SetBinding evaluates the binding at once, so this returns the converted source
            // value.
            return dependencyObject.GetValue(DummyProperty);
        }
    }
}
