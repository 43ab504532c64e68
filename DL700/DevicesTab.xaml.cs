/*
 * Maps one bit of an integer, chosen by the converter parameter, to a bool and back. ConvertBack
 * sets or clears that bit in the value the last Convert stored, so it needs a Convert first.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace LORRIRIA
{
    sealed class FlagTestToBoolConverter : System.Windows.Data.IValueConverter
    {
        private int valueToConvert;
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // parameter is the bit to test for
            int p = System.Convert.ToInt32(parameter);
            valueToConvert = System.Convert.ToInt32(value);

            // value has the bit set or not
            return ((valueToConvert & p) != 0);
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int p = System.Convert.ToInt32(parameter);
            // Example: with 5 stored and parameter 4, true keeps 5, while false gives 5 & ~4 = 1.
            if (true.Equals(value))
                valueToConvert |= p;
            else
                valueToConvert &= ~p;
            return valueToConvert; // set or clear bit
        }
    }
}
