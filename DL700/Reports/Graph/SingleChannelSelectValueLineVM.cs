/*
 * Backs the picker for a single-channel calculated line: choosing an item through SelectedChannel
 * writes that item's channel onto the line and raises a change notice.
 */
using ObdaLio.Helpers;

using LORRIRIA.Reports.DSViewStates;
using ObdaLio.ViewModels;

namespace LORRIRIA.Reports.Graph
{
	public class SingleChannelSelectValueLineVM
		: ChannelSelectValueLineVM
	{
		private SelectedItemVM2<DataGraphProvider> _selectedChannel;

		public SingleChannelSelectValueLineVM(SingleChannelCalculatedValueLine item, System.Collections.ObjectModel.ObservableCollection<DataGraphProvider> channels)
			: base(item, channels)
		{
			// the line's channel; a new line takes the first channel it may show (a line without a channel can't be saved)
			_selectedChannel = System.Linq.Enumerable.FirstOrDefault(ChannelsVM.Items, a => a.Item == item.Channel);
			var first = System.Linq.Enumerable.FirstOrDefault(ChannelsVM.Items, a => FilterItem(a.Item.View));
			// Assigned through the property, not the field, so the chosen channel is also written
			// to the line.
			if (_selectedChannel == null && first != null)
				SelectedChannel = first;
		}

		public SelectedItemVM2<DataGraphProvider> SelectedChannel
		{
			get { return _selectedChannel; }
			set
			{
				if (ReferenceEquals(_selectedChannel, value))
				{ return; }

				_selectedChannel = value;
				(Item as SingleChannelCalculatedValueLine).Channel = _selectedChannel.Item;
				OnPropertyChanged("SelectedChannel");
			}
		}
	}
}
