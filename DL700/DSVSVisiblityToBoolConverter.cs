/*
 * Turns a CollectionViewGroup of view states into a three-state value for the group's "Visible"
 * property. It returns false when no item is visible, true when every item is visible, and null
 * when only some are or the value is not a group. A single shared instance is exposed for
 * bindings, and converting back is not supported.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>
    /// Used to convert a CollectionViewGroup into a view state's "Visible" property.
    /// </summary>
    sealed class DSVSVisiblityToBoolConverter : IValueConverter
    {
        private static readonly DSVSVisiblityToBoolConverter instance =
                                                     new DSVSVisiblityToBoolConverter();

        /// <summary>
        /// Get the instance of the converter.
        /// </summary>
        public static DSVSVisiblityToBoolConverter Instance
        {
            get { return instance; }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var cvg = value as CollectionViewGroup;

            if (cvg == null)
            {
                return (null);
            }

            var total = cvg.ItemCount;
            // Each item is cast to ViewStateBase and its Visible flag is counted. For example, 2
            // visible items out of 5 fall through to the null (mixed) result below.
            var visibleCount = cvg.Items.Count(s =>
                                               (s as Reports.DSViewStates.ViewStateBase).Visible);

            // An empty group also ends here, because 0 visible items returns false.
            if (visibleCount == 0)
            {
                return (false);
            }

            if (visibleCount < total)
            {
                return (null);
            }

            return (true);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
