/*
 * Wraps a database Directory as a tree node, exposing its name, children, read-only state and
 * folder commands to the UI. Child nodes are built only when Children is first read: that read may
 * refresh the directory from the database, wraps each child through the abstract
 * CreateViewModelChild, and subscribes to the directory's child and property events. Later child
 * additions and removals are then applied on the UI dispatcher. Creating, renaming and moving
 * folders go through MTDB.
 */
using LORRIRIA.Database;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using LORRIRIA.Helper_Classes;
using ObdaLio.Helpers;

namespace LORRIRIA.DirectoryClasses
{
    public abstract class DBDirectoryViewModel : DirectoryViewModel, IDragPreviewImage
    {
        //#region Constructors
        public DBDirectoryViewModel(Directory directory, DirectoryViewModel parent)
            : base(parent)
        {
            _directory = directory;
        }


        //#region Directory Specific Commands
        private CommandViewModel _AddFolderCommand;

        public CommandViewModel AddFolderCommand
        {
            get => _AddFolderCommand;
            set
            {
                if (value == _AddFolderCommand) return;
                _AddFolderCommand = value;
                OnPropertyChanged("AddFolderCommand");
            }
        }

        protected override void InitializeCommandsInternal()
        {
            base.InitializeCommandsInternal();

            // The command creates a folder named with the NewFolder resource inside this
            // directory, then clears this node's selection; RelayCommand's can-execute reads
            // CanAddFolder each time.
            AddFolderCommand = new CommandViewModel(
                new RelayCommand(p =>
                {
                    MTDB.CreateFolder(_directory, Properties.Resources.NewFolder);
                    IsSelected = false;
                }, nullObj => CanAddFolder),
                Properties.Resources.NewFolder);
            LocalizationHelpers.BindLocalizedStringToObject(AddFolderCommand, "CommandName", "Name");
            // Inserted after the base call at index 0, so it sits ahead of every item the base
            // class added.
            _menuItems.Insert(0, AddFolderCommand);
        }
        //#endregion


        //#region Data
        protected ObservableCollection<DirectoryViewModel> _children;
        protected Directory _directory;

        public Directory Directory => _directory;

        // Directory Name
        public override string Name
        {
            get => _directory.Name;

            // Only the in-memory model changes here; the database rename happens in
            // CompleteNameEdit.
            set
            {
                if (_directory.Name != value)
                {
                    _directory.Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }


        private void _directory_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // This handler is attached only once Children has been read, so model name changes
            // before that are not forwarded.
            if (e.PropertyName == "Name")
                OnPropertyChanged("Name");
        }

        // Children
        private void Children_AssociationChanged(object sender, CollectionChangeEventArgs e)
        {
            // Captured before BeginInvoke because the lambda always runs on the UI thread. A true
            // value means the change came from a thread that has a Dispatcher, and only then is
            // the new child selected.
            bool originatedFromUiThread = Dispatcher.FromThread(System.Threading.Thread.CurrentThread) != null;

            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                switch (e.Action)
                {
                    case CollectionChangeAction.Add:
                        var task = CreateViewModelChild(e.Element as Directory);
                        _children.Add(task);
                        IsExpanded = true;
                        if (originatedFromUiThread)
                            task.IsSelected = true;
                        break;
                    case CollectionChangeAction.Remove:
                        // The match is by Directory reference. First throws if no child wraps the
                        // removed element.
                        var matching = _children.OfType<DBDirectoryViewModel>().First(a => a._directory == e.Element);
                        _children.Remove(matching);
                        break;
                    case CollectionChangeAction.Refresh:
                        // Refresh is deliberately ignored, so the existing child list stays as it
                        // is.
                        break;
                }
            }));
        }

        // Need to define a way for a derived view model class to create a specific child view model
        protected abstract DBDirectoryViewModel CreateViewModelChild(Directory child);

        public override ReadOnlyObservableCollection<DirectoryViewModel> Children
        {
            get
            {
                // A null _children marks the children as not yet loaded, so the refresh and the
                // event subscriptions happen once per instance. Each later read returns a new
                // read-only wrapper over the same collection.
                if (_children == null)
                {
                    if (_directory.CanLoadChildren())
                        MTDB.RefreshDir(_directory);
                    _children = new ObservableCollection<DirectoryViewModel>((from val in _directory.Children select CreateViewModelChild(val)).ToList());
                    _directory.Children.AssociationChanged += Children_AssociationChanged;
                    _directory.PropertyChanged += _directory_PropertyChanged;
                }
                return new ReadOnlyObservableCollection<DirectoryViewModel>(_children);
            }
        }



        protected override void CompleteNameEdit()
        {
            // Persists the Name that the edit has already written to the model.
            MTDB.RenameFolder(_directory, this.Name);
        }


        public virtual bool IsRecycleBin => false;

        public virtual bool IsRoot => false;

        public virtual bool CanAddFolder => !Security.Secure.IsTrialExpired;

        public virtual bool CanDeleteFolder => !_directory.IsReadOnly && !Security.Secure.IsTrialExpired;

        /// <summary>
        /// Static, so one icon is shared by every instance and loaded at 256 pixels on first
        /// access.
        /// </summary>
        private static ImageSource _previewImage = null;
        public ImageSource PreviewImage
        {
            get
            {
                if (_previewImage == null)
                {
                    _previewImage = Helpers.GetAutoSizeIcon(new Uri("Resources/folder_blue.ico", UriKind.Relative), 256);
                }
                return _previewImage;
            }
        }


        public string PreviewName => this.Name;

        //#region Helpers For Handling Copy/Paste Requests (which may be in Config or Items)


        // If we are invoked during Drag&Drop (usually for preview image) we won't be able to get a ref to the view here
        public MainWindow MainWindowRef => Application.Current.MainWindow as MainWindow;

        //#endregion


        public override bool IsReadOnly
        {
            get
            {
                // A missing directory counts as read-only.
                if (_directory == null)
                    return true;
                return _directory.IsReadOnly;
            }
        }


        // Drag and drop behavior overrides - directory-specific
        public override void CopyFoldersHere(IEnumerable<DirectoryViewModel> folders)
        {
            // Each folder must be a DBDirectoryViewModel, or the cast throws. Its Directory is
            // moved under this one, and the view updates through the AssociationChanged events.
            foreach (var folder in folders)
                MTDB.MoveFolder(((DBDirectoryViewModel)folder).Directory, _directory);
        }
    }
}
