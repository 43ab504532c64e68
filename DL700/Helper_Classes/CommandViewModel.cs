/*
 * Holds one menu entry: the command to run, its label, an optional parameter, visible and checked
 * flags, an optional 16x16 icon and a nested list of child entries for submenus. Each settable
 * property skips an unchanged value and otherwise calls OnPropertyChanged with its own name, so
 * bound menu items refresh only on real changes. The constructors chain down to the (command,
 * name, isVisible) one, which sets the core properties through their setters.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows;
using MTCommon;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// A view model for each command in the application's main menu.
    /// </summary>
    public partial class CommandViewModel : NotifyPropertyChangedBase
    {
        private ICommand _Command;
        private string _Name, _imageSource;
        private Image _image;
        private bool _isChecked = false;
        private object _Parameter;

        private bool _IsVisible = true;
        /// <summary>
        /// Starts as an empty collection so an entry built without children still has a list to
        /// bind to; the children constructor replaces it.
        /// </summary>
        private ObservableCollection<CommandViewModel> _ChildCommands = new ObservableCollection<CommandViewModel>();

        public CommandViewModel(ICommand command, string name, IEnumerable<CommandViewModel> children)
            : this(command, name)
        {
            // The children are copied into a new collection, so later changes to the passed
            // sequence are not seen here.
            _ChildCommands = new ObservableCollection<CommandViewModel>(children);
        }

        public CommandViewModel(ICommand command, string name)
            : this(command, name, true)
        {
        }

        /// <summary>A command run with <paramref name="parameter"/> (e.g. the open report to add to).</summary>
        public CommandViewModel(ICommand command, string name, object parameter)
            : this(command, name, true)
        {
            Parameter = parameter;
        }

        public CommandViewModel(ICommand command, string name, bool isVisible)
        {
            Command = command;
            Name = name;
            IsVisible = isVisible;
        }

        public ICommand Command
        {
            get { return _Command; }
            set
            {
                if (value == _Command)
                    return;

                _Command = value;
                OnPropertyChanged("Command");
            }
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

        public Image Image
        {
            get { return _image; }
        }

        public string ImageSource
        {
            get { return _imageSource; }
            set
            {
                // Reassigning the same path keeps the existing Image instead of building a new
                // one.
                if (value.Equals(_imageSource))
                    return;

                _imageSource = value;
                // The icon is rebuilt here and Image has no setter, so the path is the only way to
                // change it. The path must be an absolute URI, since a relative one makes the Uri
                // constructor throw. The change is announced under ImageSource only, not Image.
                _image = new Image()
                {
                    Height = 16,
                    Width = 16,
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                    Source = BitmapFrame.Create(new Uri(_imageSource, UriKind.Absolute))
                };
                OnPropertyChanged("ImageSource");
            }
        }

        public bool IsVisible
        {
            get { return _IsVisible; }
            set
            {
                if (value == _IsVisible)
                    return;

                _IsVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (value == _isChecked)
                    return;

                _isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        public virtual ObservableCollection<CommandViewModel> ChildCommands
        {
            get { return _ChildCommands; }
            set
            {
                if (value == _ChildCommands)
                    return;

                _ChildCommands = value;
                OnPropertyChanged("ChildCommands");
            }
        }

        public object Parameter
        {
            get { return _Parameter; }
            set
            {
                // This compares by reference, so a different object equal to the old one still
                // replaces it and notifies.
                if (value == _Parameter)
                    return;

                _Parameter = value;
                OnPropertyChanged("Parameter");
            }
        }
    }
}
