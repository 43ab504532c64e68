/*
 * A one-way WPF value converter that returns true when a list of alarm actions contains any action
 * whose Action is IgnoreFurtherRules. Converting back always throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using LORRIRIA.Alarming;

namespace LORRIRIA
{
    sealed class HasIgnoreConverter : IValueConverter
    {
        private static readonly HasIgnoreConverter _instance = new HasIgnoreConverter();
        /// <summary>
        /// One shared instance lets bindings refer to the converter through this static property
        /// instead of creating new ones.
        /// </summary>
        public static HasIgnoreConverter Instance
        {
            get
            {
                return _instance;
            }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var alarmActionsList = value as IList<AlarmAction>;
            // An empty list gives false, because Any finds no match.
            return alarmActionsList.Any(o => o.Action == AlarmRuleAction.IgnoreFurtherRules);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
