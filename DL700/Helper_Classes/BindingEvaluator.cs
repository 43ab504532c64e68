/*
 * Reads the value at a property path on an object the same way a WPF binding would resolve it. It
 * binds a throwaway dependency object's Result property to that path once, then reads Result back.
 */
using System.Windows.Data;
using System.Windows;
using ObdaLio;

namespace LORRIRIA.Helper_Classes
{
    public class BindingEvaluator
    {
        public object GetValue(object source, string propertyPath)
        {
            var dummy = new BindingEvaluatorDummy();
            // OneTime mode reads the source a single time, with no change tracking afterwards.
            var dpropertyPath = new CultureAwareBinding(propertyPath) { Source = source, Mode = BindingMode.OneTime };
            var binding = BindingOperations.SetBinding(dummy, BindingEvaluatorDummy.ResultProperty, dpropertyPath);
            return dummy.Result;
        }

        private sealed class BindingEvaluatorDummy : DependencyObject
        {
            public static readonly DependencyProperty ResultProperty = DependencyProperty.Register("Result", typeof(object), typeof(BindingEvaluator));
            public object Result { get { return GetValue(ResultProperty); } set { SetValue(ResultProperty, value); } }
        }
    }
}
