using System.Windows.Controls;

namespace ObdaLio
{
    /// <summary>
    /// A slider that shows a range (the alarm limits in the device properties) as its selection.
    /// </summary>
    public class RangeSlider : Slider
    {
        /// <summary>
        /// IsSelectionRangeEnabled is set here so every instance draws its selection without extra
        /// markup.
        /// </summary>
        public RangeSlider()
        {
            // Without this the Slider never draws its selection, so the range would stay
            // invisible.
            IsSelectionRangeEnabled = true;
        }
    }
}
