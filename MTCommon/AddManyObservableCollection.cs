using System.Collections.ObjectModel;

namespace MTCommon
{
    // The type of MainWindowViewModel.ReportVMs; nothing calls more than the ObservableCollection members.
    public class AddManyObservableCollection<T> : ObservableCollection<T>
    {
    }
}
