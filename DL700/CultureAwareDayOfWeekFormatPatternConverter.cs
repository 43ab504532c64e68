namespace LORRIRIA
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using ActiproSoftware.Windows.Data;
    using WPFLocalizeExtension.Engine;

    /// <summary>
    /// Defines a value converter that returns the current <see cref="CultureInfo"/>'s <see cref="DayOfWeek"/>
    /// based on a format pattern string
    /// </summary>
    public sealed partial class CultureAwareDayOfWeekFormatPatternConverter : IValueConverter
    {
        // Keep track of a singleton instance
        private static readonly CultureAwareDayOfWeekFormatPatternConverter instance = new CultureAwareDayOfWeekFormatPatternConverter();

        /// <summary>
        /// Gets a singleton instance of the <see cref="CultureAwareDayOfWeekFormatPatternConverter"/> class.
        /// </summary>
        /// <value>A <see cref="CultureAwareDayOfWeekFormatPatternConverter"/> object representing a singleton instance of the object.</value>
        public static CultureAwareDayOfWeekFormatPatternConverter Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Converts the source value to a <see cref="String"/>.
        /// </summary>
        /// <param name="value">The source value.</param>
        /// <param name="targetType">The target type.</param>
        /// <param name="parameter">A converter parameter.</param>
        /// <param name="culture">The <see cref="CultureInfo"/> to use.</param>
        /// <returns>The source value converted to a target value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding's culture argument is not used. LocalizeDictionary's culture is passed
            // instead, so the day name follows the language selected in the application rather
            // than the element's Language. A new DayOfWeekFormatPatternConverter is created on
            // every call.
            return new DayOfWeekFormatPatternConverter().Convert(value, targetType, parameter, LocalizeDictionary.Instance.Culture);
        }

        /// <summary>
        /// The converter is one-way only, so converting back always throws NotSupportedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
