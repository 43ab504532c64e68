/*
 * Selection collection of dataset view states that wraps each item in a SelectedEnableItemVM, so
 * every entry carries an enabled flag as well as its selection.
 */
using ObdaLio.ViewModels;

namespace LORRIRIA.Reports.DSViewStates
{
    public class SelectedEnableItemCollectionVM : SelectedItemCollectionVM<DatasetViewState>
    {
        public SelectedEnableItemCollectionVM(System.Collections.Generic.IEnumerable<DatasetViewState> items) : base(items) { }

        protected override SelectedItemVM<DatasetViewState> GetItemContainer(DatasetViewState item)
        {
            return new SelectedEnableItemVM() { Item = item };
        }
    }
}
