/*
 * View model for a math channel that takes a single input. It lists the report channels in a
 * collection view and keeps the selected channel in step with the dataset held by the math
 * channel. The initial selection is the first report channel the math channel already holds, or
 * null if it holds none.
 */
using VelleNix;
using VelleNix.Units;

namespace LORRIRIA.Reports.DSViewStates
{
    public class SingleChannelMathChannelVM : MathChannelVM<SingleMathChannel>
    {
        private DatasetViewState _selectedChannel;

        public SingleChannelMathChannelVM(SingleMathChannel mathChannel, System.Collections.Generic.IEnumerable<DatasetViewState> channels)
            : base(mathChannel, channels)
        {
            ChannelsView = new System.Windows.Data.ListCollectionView(System.Linq.Enumerable.ToList(ReportChannels));
            _selectedChannel = System.Linq.Enumerable.FirstOrDefault(ReportChannels, a => mathChannel.HasDataset(a.Dataset, a.ChannelIndex));
        }

        #region Properties

        public System.ComponentModel.ICollectionView ChannelsView { get; }

        public DatasetViewState SelectedChannel
        {
            get
            {
                return _selectedChannel;
            }

            set
            {
                if (_selectedChannel == value)
                    return;

                // The old dataset is removed before the new one is added, so the math channel
                // keeps one input; setting null just clears it.
                if (_selectedChannel != null)
                    MathChannel.RemoveDataset(_selectedChannel.Dataset, _selectedChannel.ChannelIndex);
                // The HasDataset check avoids adding the same dataset and channel twice.
                if(value != null && !MathChannel.HasDataset(value.Dataset, value.ChannelIndex))
                    MathChannel.AddDataset(value.Dataset, value.ChannelIndex);

                _selectedChannel = value;
                OnPropertyChanged(nameof(SelectedChannel));
            }
        }

        #endregion
    }
}
