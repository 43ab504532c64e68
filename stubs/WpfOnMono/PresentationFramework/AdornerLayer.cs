// Stand-in for WPF's AdornerLayer under Mono (test runs only): an element has a layer to add adorners to (as a window's
// content has), which draws nothing.
namespace System.Windows.Documents
{
    public partial class AdornerLayer
    {
        public static AdornerLayer GetAdornerLayer(Media.Visual visual) => new AdornerLayer();
    }
}
