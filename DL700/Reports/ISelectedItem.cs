/*
 * Contract pairing an observable item collection with a settable selected item.
 */
using System.Collections.ObjectModel;
namespace LORRIRIA.Reports
{
    public interface ISelectedItem<T> where T : class
    {
        T SelectedItem { get; set; }

        ObservableCollection<T> Items { get; }
    }
}
