/*
 * Serves as the base view model for editing a ValueLine. It offers two label positions for a
 * selector, TopLeft shown as Resources.Top and BottomRight as Resources.Bottom, and displays
 * itself by the line's full label.
 */
using System.Collections.Generic;
using ObdaLio.ViewModels;
using LORRIRIA.Properties;

namespace LORRIRIA.Reports.Graph
{
    public abstract class ValueLineVM : ViewModelBase<ValueLine>
    {
        private readonly Dictionary<GraphLineLabelPosition, string> _positionDisplayOptions = new Dictionary<GraphLineLabelPosition, string>()
        {
            {GraphLineLabelPosition.TopLeft, Resources.Top},
            {GraphLineLabelPosition.BottomRight, Resources.Bottom},
        };

        public ValueLineVM(ValueLine item) : base(item)
        {
        }

        public Dictionary<GraphLineLabelPosition, string> PositionDisplayOptions
        {
            get { return _positionDisplayOptions; }
        }

        public override string ToString()
        {
            return Item.FullLabel;
        }
    }
}
