/*
 * Editor for a math channel built from several datasets. It shows the report's datasets as items
 * that can be selected and enabled, and keeps the channel's dataset set in step with the
 * checkboxes. Checking an item adds its dataset and channel index; unchecking removes it. A
 * MathChannelException from adding is shown, and the item is unchecked again. After each change,
 * UpdateEnabled allows only items compatible with the first selected item and caps new selections
 * at MaxAllowedChannels, while _isUpdating suppresses the handler while the code itself sets
 * checkboxes.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using VelleNix.Units;
using MTCommon;
using ObdaLio.Helpers;
using ObdaLio.ViewModels;
using LORRIRIA.Properties;

#endregion

namespace LORRIRIA.Reports.DSViewStates
{
    public class MultiChannelMathChannelVM : MathChannelVM<DSViewStateMultiMathChannel>
    {
        #region Constructor

        public MultiChannelMathChannelVM(DSViewStateMultiMathChannel mathChannel, IEnumerable<DatasetViewState> channels)
            : base(mathChannel, channels)
        {
            AvailableChannels = new SelectedEnableItemCollectionVM(new System.Collections.ObjectModel.Collection<DatasetViewState>(ReportChannels.ToList()));
            // The handler is attached before the initial selection pass, which is why that pass
            // runs with _isUpdating set.
            AvailableChannels.SelectedItemChanged += AvailableChannels_SelectedItemChanged;

            // Mirrors the channel's existing datasets onto the checkboxes without calling
            // AddDataset again.
            _isUpdating = true;
            foreach (var item in AvailableChannels.SelectableItems)
            {
                item.IsSelected = MathChannel.HasDataset(item.Item.Dataset, item.Item.ChannelIndex);
            }
            UpdateEnabled();
            _isUpdating = false;

            // Selects every item whose sensor unit type matches the first selected item, stopping
            // once MaxAllowedChannels items are selected. Example: max 4 with 1 selected and 5
            // matches stops when the count reaches 4. Each newly selected item fires the handler,
            // which adds the dataset and reruns UpdateEnabled.
            AddAllCommand = new RelayCommand((val) =>
            {
                var selected = AvailableChannels.SelectableItems.FirstOrDefault(a => a.IsSelected);
                if (selected == null)
                {
                    return;
                }
                foreach (var availableChannel in AvailableChannels.SelectableItems.Where(a => a.Item.Channel.SensorUnit.Type == selected.Item.Channel.SensorUnit.Type))
                {
                    if (AvailableChannels.SelectableItems.Count(a => a.IsSelected) >= MathChannel.MaxAllowedChannels)
                        return;
                    else
                        availableChannel.IsSelected = true;
                }

            }, (val) => AvailableChannels.SelectableItems.Count(a => a.IsSelected) > 0 && MathChannel != null && AvailableChannels.SelectableItems.Count(a => a.IsSelected) < MathChannel.MaxAllowedChannels);

            // Each cleared item fires the handler, which removes its dataset; once none is
            // selected, UpdateEnabled re-enables every item.
            RemoveAllCommand = new RelayCommand((val) =>
            {
                foreach (var availableChannel in AvailableChannels.SelectableItems)
                {
                    availableChannel.IsSelected = false;
                }

            }, (val) => AvailableChannels.SelectableItems.Any(a => a.IsSelected));
        }
        #endregion

        #region Methods
        private void AvailableChannels_SelectedItemChanged(object sender, SelectedItemChangedEventArgs<SelectedItemVM<DatasetViewState>> e)
        {
            if (_isUpdating)
            {
                return;
            }

            if (e.Item.IsSelected)
            {
                try
                {
                    // Avoids adding a dataset the channel already holds.
                    if (!MathChannel.HasDataset(e.Item.Item.Dataset, e.Item.Item.ChannelIndex))
                    {
                        MathChannel.AddDataset(e.Item.Item.Dataset, e.Item.Item.ChannelIndex);
                    }
                }
                catch (MathChannelException ex)
                {
                    MessageBox.Show(ex.Message);
                    // The flag is saved and set so that unchecking does not call RemoveDataset for
                    // a dataset that was never added.
                    var original = _isUpdating;
                    _isUpdating = true;
                    e.Item.IsSelected = false;
                    _isUpdating = original;
                }
            }
            else
            {
                // Called on every uncheck, whether or not the channel held the dataset.
                MathChannel.RemoveDataset(e.Item.Item.Dataset, e.Item.Item.ChannelIndex);
            }
            UpdateEnabled();
        }

        private void UpdateEnabled()
        {
            // The first selected item in list order is the reference that every other item is
            // compared with.
            var firstSelected = AvailableChannels.SelectableItems.FirstOrDefault(a => a.IsSelected);
            if (firstSelected == null)
            {
                // With nothing selected, every item is enabled.
                foreach (var item in AvailableChannels.SelectableItems)
                {
                    (item as SelectedEnableItemVM).IsEnabled = true;
                }
                return;
            }
            var firstItem = firstSelected.Item;
            foreach (var item in AvailableChannels.SelectableItems)
            {
                var availableChannel = item.Item;
                var sei = (item as SelectedEnableItemVM);
                // An item is compatible only if its ViewBaseUnit type equals the reference's. If
                // the item's unit is a RateUnit, any rate unit on the reference matches; otherwise
                // the units must be equal.
                if (availableChannel.ViewBaseUnit.Type == firstItem.ViewBaseUnit.Type && (availableChannel.Unit is RateUnit ? firstItem.Unit is RateUnit : availableChannel.Unit == firstItem.Unit))
                {
                    // Selected items stay enabled so they can be cleared. Unselected compatible
                    // items are enabled only while fewer than MaxAllowedChannels are selected; for
                    // example, with a maximum of 3 and 3 selected, they are disabled.
                    sei.IsEnabled = (item.IsSelected || AvailableChannels.SelectableItems.Count(a => a.IsSelected) < MathChannel.MaxAllowedChannels);
                }
                else
                {
                    sei.IsEnabled = false;
                }
            }
        }
        #endregion        


        /// <summary>
        /// True while the code itself sets IsSelected, so the change handler ignores those changes.
        /// </summary>
        private bool _isUpdating;


        private SelectedEnableItemCollectionVM _availableChannels;
        /// <summary>
        /// Gets/Sets the AvailableChannels property.
        /// </summary>		
        public SelectedEnableItemCollectionVM AvailableChannels
        {
            get { return _availableChannels; }
            set
            {
                if (value == _availableChannels)
                {
                    return;
                }
                _availableChannels = value;
                OnPropertyChanged("AvailableChannels");
            }
        }


        /// <summary>
        /// Gets/Sets the AddAllCommand property.
        /// </summary>
        public RelayCommand AddAllCommand { get; private set; }

        /// <summary>
        /// Gets/Sets the RemoveAllCommand property.
        /// </summary>
        public RelayCommand RemoveAllCommand { get; private set; }
    }
}
