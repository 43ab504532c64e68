/*
 * Formats a bound value with a bound format string and exposes the text as the Result dependency
 * property, which other bindings can read. Setting either StringFormat or Value runs DataChanged,
 * which recomputes Result, so the two inputs may arrive in any order. Result is left unchanged
 * until StringFormat is non-null.
 */
using System;
using System.Windows;

namespace LORRIRIA
{
    public class StringFormatProxy : FrameworkElement
    {
        public static readonly DependencyProperty StringFormatProperty = DependencyProperty.Register("StringFormat", typeof(string), typeof(StringFormatProxy), new PropertyMetadata(null, DataChanged));

        public string StringFormat
        {
            get { return (string)GetValue(StringFormatProperty); }
            set { SetValue(StringFormatProperty, value); }
        }

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(object), typeof(StringFormatProxy), new PropertyMetadata(null, DataChanged));

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Output only: it has no change callback, and nothing in this class reads it.
        /// </summary>
        public static readonly DependencyProperty ResultProperty = DependencyProperty.Register("Result", typeof(string), typeof(StringFormatProxy), new PropertyMetadata(null));

        /// <summary>
        /// Change callback shared by StringFormat and Value. For example, the format "{0} items"
        /// with Value 5 sets Result to "5 items", and a null Value formats as empty text.
        /// </summary>
        private static void DataChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            StringFormatProxy item = sender as StringFormatProxy;
            if (item != null)
            {
                if (item.StringFormat != null)
                {
                    item.Result = String.Format(item.StringFormat, item.Value);
                }
            }
        }

        public string Result
        {
            get { return (string)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }
    }
}
