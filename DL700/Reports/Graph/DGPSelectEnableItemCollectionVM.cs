/*
 * Wraps each DataGraphProvider of an observable collection in a view model that can be both
 * selected and enabled, by overriding the item container factory of SelectedItemCollectionVM2.
 */
using ObdaLio.ViewModels;

namespace LORRIRIA.Reports.Graph
{
    public class DGPSelectEnableItemCollectionVM : SelectedItemCollectionVM2<DataGraphProvider>
    {
        public DGPSelectEnableItemCollectionVM(System.Collections.ObjectModel.ObservableCollection<DataGraphProvider> source) : base(source) { }

        #region Member Functions

        /// <summary>Creates the view model for the specified item</summary>
        /// <param name="item">The item.</param>
        protected override SelectedItemVM2<DataGraphProvider> GetItemContainer(DataGraphProvider item)
        {
            // Takes the constructor defaults, so each new item starts unselected and enabled.
            return new DGPSelectEnableItemVM(item);
        }
        #endregion Member Functions
    }
}
