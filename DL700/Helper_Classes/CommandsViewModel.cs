/*
 * Groups menu entries under a name; the constructor takes them in order and exposes them as
 * CommandList.
 */
using System.Collections.ObjectModel;
using MTCommon;

namespace LORRIRIA.Helper_Classes
{

    public class CommandsViewModel : NotifyPropertyChangedBase
    {
        private string _Name;
        private Collection<CommandViewModel> _CommandList;

        /// <summary>The commands in menu order; null stands for a separator.</summary>
        public CommandsViewModel(params CommandViewModel[] commands)
        {
            // Collection<T> wraps the array rather than copying it, so the list is fixed-size and
            // adding or removing entries throws NotSupportedException.
            CommandList = new Collection<CommandViewModel>(commands);
        }

        public string Name
        {
            get { return _Name; }
            set
            {
                if (value == _Name)
                    return;

                _Name = value;
                OnPropertyChanged("Name");
            }
        }
        public Collection<CommandViewModel> CommandList
        {
            get { return _CommandList; }
            private set
            {
                _CommandList = value;
            }
        }
    }
}
