using System.Collections.Generic;
using VelleNix.Configuration;

namespace LORRIRIA
{
    /// <summary>
    /// Class that provides ChannelSize values to EnumComboBox.
    /// </summary>
    public class ChannelSizeEnumDataProvider : IEnumDataProvider<ChannelSize>
    {
        ///<inheritdoc />
        public IEnumerable<ChannelSize> GetValues()
        {
            // This order is the order the values appear in the combo box, and only these three
            // sizes are offered.
            return new[] { ChannelSize.Eight, ChannelSize.Four, ChannelSize.Two };
        }
    }
}
