/*
 * Tests the selection view models. A derived SelectedItemCollectionVM must build its containers
 * through GetItemContainer and raise SelectedItemChanged on each IsSelected change.
 * SelectedItemCollectionVM2 mirrors an observable source: it must insert, remove and clear its
 * wrappers as the source changes and keep its selected items in step.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ObdaLio.ViewModels;
using Xunit;

namespace ObdaLio.Tests
{
    public class ViewModelsTests
    {
        private class TaggedVM : SelectedItemVM<string> { }

        private class TaggedCollectionVM : SelectedItemCollectionVM<string>
        {
            public TaggedCollectionVM(IEnumerable<string> items) : base(items) { }
            /// <summary>
            /// The collection calls this override for each item, which is why every container in
            /// SelectableItems is a TaggedVM.
            /// </summary>
            protected override SelectedItemVM<string> GetItemContainer(string item) { return new TaggedVM { Item = item }; }
        }

        [Fact]
        public void SelectedItemCollectionVM_UsesTheDerivedContainers_AndReportsSelectionChanges()
        {
            var vm = new TaggedCollectionVM(new[] { "a", "b" });
            var changed = new List<string>();
            vm.SelectedItemChanged += (s, e) => changed.Add(e.Item.Item + e.Item.IsSelected);

            Assert.All(vm.SelectableItems, i => Assert.IsType<TaggedVM>(i));
            vm.SelectableItems.Last().IsSelected = true;
            vm.SelectableItems.Last().IsSelected = false;

            // Both selecting and deselecting are reported, each event carrying the item with its
            // new IsSelected.
            Assert.Equal(new[] { "bTrue", "bFalse" }, changed);
        }

        [Fact]
        public void SelectedItemCollectionVM2_FollowsTheSourceAndTracksSelection()
        {
            var source = new ObservableCollection<string> { "a", "b" };
            var vm = new SelectedItemCollectionVM2<string>(source);
            var changed = new List<string>();
            vm.SelectedItemChanged += (s, e) => changed.Add(e.Item.Item);

            source.Insert(1, "c");
            Assert.Equal(new[] { "a", "c", "b" }, vm.Items.Select(i => i.Item));

            vm.Items[1].IsSelected = true;
            vm.Items[2].IsSelected = true;
            Assert.Equal(new[] { "c", "b" }, vm.SelectedItems);
            Assert.Equal(new[] { "c", "b" }, changed);

            // Removing a selected item from the source also takes it out of the selection.
            source.Remove("c");
            Assert.Equal(new[] { "b" }, vm.SelectedItems);

            vm.DeselectAll();
            Assert.Empty(vm.SelectedItemVMs);

            // Clearing the source empties the wrappers too.
            source.Clear();
            Assert.Empty(vm.Items);
        }
    }
}
