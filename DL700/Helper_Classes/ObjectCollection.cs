using System.Collections.ObjectModel;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>A list of mixed items (commands, separators) a menu or ribbon group shows.</summary>
    public class ObjectCollection : ObservableCollection<object>
    {
    }
}
