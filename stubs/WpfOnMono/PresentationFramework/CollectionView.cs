// Stand-in for WPF's collection view under Mono (test runs only): enumerable like the real one (callers such as
// ItemsControl.Items.OfType<T>() pass it as IEnumerable), but it generates and holds no items.
using System.Collections;

namespace System.Windows.Data
{
    public partial class CollectionView : IEnumerable
    {
        IEnumerator IEnumerable.GetEnumerator() { yield break; }
    }
}
