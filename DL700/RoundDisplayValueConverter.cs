using System;
using System.Windows.Data;
using System.Globalization;

namespace LORRIRIA
{
    /// <summary>
    /// Defines an converter between a value and a range converter for rounding values
    /// that need to be rounded for display but not to impact the original value.
    /// </summary>
    public sealed class RoundDisplayValueConverter : IMultiValueConverter
    {
        #region Fields (1) 

        private static readonly RoundDisplayValueConverter instance = new RoundDisplayValueConverter();

        #endregion Fields 

        #region Properties (1) 

        /// <summary>
        /// Gets the instance of the converter.
        /// </summary>
        /// <value>The instance.</value>
        public static RoundDisplayValueConverter Instance
        {
            get { return instance; }
        }

        #endregion Properties 

        #region Methods (2) 

        // Public Methods (2) 

        /// <summary>
        /// Converts a value to a destination value.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double first;
            double second;

            // The inputs are the value, the rounding step and a format string, in that order.
            // TryParse without a provider parses with the current thread culture, not the culture
            // argument.
            if (double.TryParse(values[0].ToString(), out first) &&
                double.TryParse(values[1].ToString(), out second))
            {
                // This rounds to the nearest multiple of the step. For example, 7.3 with step 0.5
                // gives 14.6, then 15, then 7.5. Math.Round rounds halves to even, so 5 with step
                // 2 gives 2.5, then 2, then 4.
                return string.Format(values[2].ToString(), Math.Round(first / second) * second);
            }

            // Non-numeric input is passed through unformatted.
            return values[0];
        }

        /// <summary>
        /// Converts back from the converted value to the input value.
        /// </summary>
        /// <returns>The original value.</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Display only; binding back throws.
            throw new NotImplementedException();
        }

        #endregion Methods 
    }

    internal sealed class RoundValueConverter : IValueConverter
    {
        #region Fields (1)

        private static readonly RoundValueConverter instance = new RoundValueConverter();
        #endregion

        #region Properties (1)

        /// <summary>
        /// Gets the instance of the converter.
        /// </summary>
        /// <value>The instance.</value>
        public static RoundValueConverter Instance
        {
            get { return instance; }
        }

        #endregion

       

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double ret = 0;
            if (!double.TryParse(value.ToString(), out ret))
            {
                return value;
            }

            double param = 0;
            if (!double.TryParse(parameter.ToString(), out param))
            {
                return value;
            }
            
            // This uses the same rounding as the multi-value converter but returns a double rather
            // than formatted text.
            return (Math.Round(ret / param)) * param;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
