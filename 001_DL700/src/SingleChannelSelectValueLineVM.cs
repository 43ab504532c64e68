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
