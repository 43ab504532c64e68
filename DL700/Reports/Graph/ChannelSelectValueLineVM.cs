/*
 * View model for a calculated line that lets the user choose from the graph's channels. The
 * channels are wrapped in a selectable item collection, and its default view is grouped by graph
 * name and filtered.
 */
using ObdaLio.ViewModels;
using LORRIRIA.Reports.DSViewStates;
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Windows;
using System.Windows.Threading;

namespace LORRIRIA.Reports.Graph
{
    public abstract class ChannelSelectValueLineVM : ValueLineVM
    {
        #region Variables/Properties
        private readonly DGPSelectEnableItemCollectionVM _channelsVM;
        private readonly ICollectionView _channelsView;


        protected DGPSelectEnableItemCollectionVM ChannelsVM
        {
            get { return this._channelsVM; }
        }

        public ICollectionView ChannelsView
        {
            get { return this._channelsView; }
        }
        #endregion

        #region Constructors
        public ChannelSelectValueLineVM(CalculatedValueLine item, ObservableCollection<DataGraphProvider> channels)
            : base(item)
        {
            this._channelsVM = new DGPSelectEnableItemCollectionVM(channels);

            // The default view is shared with other bindings to the same Items collection, so its
            // grouping and filter apply there too.
            ICollectionView view = CollectionViewSource.GetDefaultView(this._channelsVM.Items);
            view.GroupDescriptions.Add(new PropertyGroupDescription("View.GraphName"));
            view.Filter = this.FilterView;
            this._channelsView = view;
        }
        #endregion

        private bool FilterView(Object item)
        {
            SelectedItemVM2<DataGraphProvider> i = item as SelectedItemVM2<DataGraphProvider>;

            // Items that are not selectable channel wrappers are hidden; the others are judged by
            // FilterItem on their channel view.
            return i == null ? false : this.FilterItem(i.Item.View);
        }

        protected virtual bool FilterItem(ViewStateBase channel)
        {
            // By default only DatasetViewState channels are listed; subclasses can override this
            // test.
            return channel is DatasetViewState;
        }
    }
}
