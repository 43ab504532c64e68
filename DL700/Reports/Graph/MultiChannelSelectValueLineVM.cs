/*
 * Keeps a channel picker's selection and a multi-channel calculated line's channel list in step.
 * The constructor marks the line's channels as selected and then subscribes to selection changes;
 * each change adds or removes that channel on the line and re-runs UpdateEnabled. Only channels
 * sharing the first selected channel's base unit type stay enabled, and Dispose drops the
 * subscription.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

using ObdaLio.Helpers;
using ObdaLio.ViewModels;

using LORRIRIA.Reports.DSViewStates;


namespace LORRIRIA.Reports.Graph
{
	public class MultiChannelSelectValueLineVM
		: ChannelSelectValueLineVM, IDisposable
	{
		private readonly RelayCommand _selectSimilarCommand;
		private readonly RelayCommand _deselectAllCommand;

		public MultiChannelSelectValueLineVM(MultiChannelCalculatedValueLine item, ObservableCollection<DataGraphProvider> channels)
			: base(item, channels)
		{
			// Both commands can run only while at least one channel is selected.
			_selectSimilarCommand = new RelayCommand(DoSelectSimilar,
				v => ChannelsVM.SelectedItems.Count() > 0);
			_deselectAllCommand = new RelayCommand(DoDeselectAll,
				v => ChannelsVM.SelectedItems.Count() > 0);

			foreach (var channel in item.Channels)
			{
				var selectedItemVM = ChannelsVM.Items.FirstOrDefault(a => a.Item == channel);
				if (selectedItemVM != null)
				{ selectedItemVM.IsSelected = true; }
			}

			// Subscribed only after the preset loop, so selections made there never reach the
			// handler that would add those channels to the line a second time.
			ChannelsVM.SelectedItemChanged +=
				new EventHandler<SelectedItemChangedEventArgs<SelectedItemVM2<DataGraphProvider>>>(ChannelsVM_SelectedItemChanged);
			UpdateEnabled();
		}


		public RelayCommand SelectSimilarCommand
		{
			get { return _selectSimilarCommand; }
		}
		public RelayCommand DeselectAllCommand
		{
			get { return _deselectAllCommand; }
		}
		private void ChannelsVM_SelectedItemChanged(object sender, SelectedItemChangedEventArgs<SelectedItemVM2<DataGraphProvider>> e)
		{
			var item = Item as MultiChannelCalculatedValueLine;
			if (e.Item.IsSelected)
			{ item.Channels.Add(e.Item.Item); }
			else
			{ item.Channels.Remove(e.Item.Item); }
			UpdateEnabled();
		}
		private void UpdateEnabled()
		{
			// Example: if the first selected channel's view has base unit type T, every channel of
			// another type is disabled; with nothing selected, all are enabled again.
			var firstSelectedItem = ChannelsVM.Items.FirstOrDefault(a => a.IsSelected);
			if (firstSelectedItem == null)
			{
				foreach (var item in ChannelsVM.Items)
				{ (item as DGPSelectEnableItemVM).IsEnabled = true; }
				return;
			}
			var selectedViewType = firstSelectedItem.Item.View;
			foreach (var item in ChannelsVM.Items)
			{
				var view = item.Item.View;
				(item as DGPSelectEnableItemVM).IsEnabled = view.ViewBaseUnit.Type == selectedViewType.ViewBaseUnit.Type;
			}
		}
		protected void DoSelectSimilar(object obj)
		{
			SelectedItemVM2<DataGraphProvider> sensor = ChannelsVM.SelectedItemVMs.FirstOrDefault(a => a.IsSelected);
			if (sensor != null)
			{
				var sensorUnitType = sensor.Item.View.ViewBaseUnit.Type;
				foreach (var chartChannel in from c in ChannelsView.Cast<DGPSelectEnableItemVM>()
											 where c.Item.View.ViewBaseUnit.Type == sensorUnitType
											 select c)
				{ chartChannel.IsSelected = true; }
			}
		}
		protected void DoDeselectAll(object obj)
		{
			ChannelsVM.DeselectAll();
		}

		public void Dispose()
		{
			// A new delegate for the same method and instance compares equal, so this removes the
			// handler added in the constructor.
			ChannelsVM.SelectedItemChanged -=
				new EventHandler<SelectedItemChangedEventArgs<SelectedItemVM2<DataGraphProvider>>>(ChannelsVM_SelectedItemChanged);
		}
	}
}
