using System;
using System.Windows.Data;
using System.Globalization;
using LORRIRIA.Reports;

namespace LORRIRIA {
    /// <summary>
    /// Converts a Report's IsLocked + IsReadOnly property to a boolean
    /// </summary>
    public sealed partial class ReportEditableToBoolConverter : IValueConverter {

        /// <summary>
        /// The converter keeps no state, so one shared instance serves every binding.
        /// </summary>
        private static readonly ReportEditableToBoolConverter instance = new ReportEditableToBoolConverter();

        /// <summary>
        /// The converter instance which provides a default instance of this class
        /// </summary>
        public static ReportEditableToBoolConverter Instance { get { return instance; } }

        #region IValueConverter Members

        /// <summary>
        /// Convert Value (a MTReport object) to a boolean
        /// </summary>
        /// <param name="value">A MTReport object with an IsLocked and IsReadOnly property</param>
        /// <param name="targetType">Does not apply because conversion is one way</param>
        /// <param name="parameter">Not used</param>
        /// <param name="culture">Current culture</param>
        /// <returns>true if NOT(IsLocked) and NOT(IsReadOnly), otherwise false (including null argument)</returns>
        public object Convert( object value, Type targetType, object parameter, CultureInfo culture ) {

            // Anything that is not an MTReport, null included, counts as not editable.
            MTReport report = value as MTReport;
            if( report != null ) {
                // Either flag on its own makes the report not editable.
                if( report.IsLocked || report.IsReadOnly) {
                    return false;
                } else {
                    return true;
                }
            } else
                return false;

        } // Convert Method

        /// <summary>Not supported: the conversion is one way.</summary>
        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture ) {
            // Bindings that use this converter must be one way. Writing back throws.
            throw new NotSupportedException();
        }

        #endregion IValueConverter Members
    } // Class

} // Namespace
