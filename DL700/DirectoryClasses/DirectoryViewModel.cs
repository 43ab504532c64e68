/*
 * Serves as the abstract base for nodes in a folder tree shown by a WPF tree view. Each node keeps
 * a link to its parent plus selection, expansion, name and edit-mode state, and reports changes
 * through OnPropertyChanged. Expanding a node also expands its ancestors, and leaving edit mode
 * calls an overridable hook to finish a rename. Copy checks walk the parent chain, and single-item
 * copies are routed into the abstract batch methods. Context menu commands are built on the first
 * InitializeCommands call and exposed as a read-only view of a collection subclasses can add to.
 */
using ObdaLio.Helpers;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace LORRIRIA.DirectoryClasses
{
    /// <summary>
    /// Base class for all objects in the directory tree.
    /// </summary>
    [DebuggerDisplay("DirectoryViewModel: {Name}")]
    public abstract class DirectoryViewModel : ViewModelCBBase, IAcceptDragPreviews
    {
        #region ICON_OFFSET const

        /// <summary>
        /// Pixels added per tree level in Offset; a node two levels below a root gets 0 + 6 + 6 =
        /// 12.
        /// </summary>
        protected const int ICON_OFFSET = 6;

        #endregion

        #region Data

        /// <summary>
        /// Null for a root node; it is set only in the constructor and read by Offset, HasParent,
        /// CanCopyHere and IsExpanded.
        /// </summary>
        private DirectoryViewModel _parent;
        /// <summary>
        /// Keeps InitializeCommands from running InitializeCommandsInternal twice, which would add
        /// duplicate menu items.
        /// </summary>
        private bool _initialized;
        private bool _isSelected;
        private bool _isExpanded;
        private string _Name;
        private bool _isInEditMode;
        /// <summary>
        /// Filled on the first read of Icon and reused after that; it is never cleared here, so a
        /// later change in IconURI is not shown.
        /// </summary>
        private ImageSource _cachedIcon;

        #endregion

        #region Constructors

        public DirectoryViewModel(DirectoryViewModel parent)
        {
            _parent = parent;
        }

        /// <summary>The subfolders shown under this folder in the tree.</summary>
        public virtual ReadOnlyObservableCollection<DirectoryViewModel> Children
        {
            // Builds a new empty collection on every read, so a node that does not override this
            // has no children and each binding gets its own instance.
            get { return new ReadOnlyObservableCollection<DirectoryViewModel>(new ObservableCollection<DirectoryViewModel>()); }
        }

        public abstract void CopyFoldersHere(System.Collections.Generic.IEnumerable<DirectoryViewModel> folder);

        public abstract void CopyObjectsHere(System.Collections.Generic.IEnumerable<object> o);

        #endregion

        #region MenuItems

        protected ObservableCollection<CommandViewModel> _menuItems = new ObservableCollection<CommandViewModel>();

        public ReadOnlyObservableCollection<CommandViewModel> MenuItems
        {
            // Each read wraps the same _menuItems in a new read-only view, so items added later
            // still show through it.
            get { return new ReadOnlyObservableCollection<CommandViewModel>(_menuItems); }
        }
        #endregion

        #region IsSelected

        /// <summary>
        /// Gets/sets whether the item is selected within the tree control.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }
        #endregion

        #region IsExpanded

        /// <summary>
        /// Gets/sets if the item is expanded within the Tree.
        /// </summary>
        /// <returns>True if expanded.</returns>
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                // Check for equality, because WPF seems to set after it's already been set.
                if (value == _isExpanded)
                    return;

                _isExpanded = value;
                if (_isExpanded)
                {
                    // Setting the parent's IsExpanded recurses up the chain, so expanding a deep
                    // node opens every ancestor, and their notifications fire before this node's;
                    // collapsing does not propagate.
                    if (_parent != null) _parent.IsExpanded = true;
                }

                OnPropertyChanged("IsExpanded");
            }
        }

        #endregion

        #region Name

        /// <summary>
        /// Gets/sets the name of the item.
        /// </summary>
        public virtual string Name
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

        #endregion

        #region IsInEditMode

        /// <summary>
        /// Gets/sets whether the item is in EditMode.
        /// </summary>
        public bool IsInEditMode
        {
            get { return _isInEditMode; }
            set
            {
                if (value != _isInEditMode)
                {
                    _isInEditMode = value;
                    // CompleteNameEdit runs only on the change from true to false, and before the
                    // IsInEditMode notification.
                    if (!_isInEditMode)
                    {
                        CompleteNameEdit();
                    }
                    OnPropertyChanged("IsInEditMode");
                }
            }
        }

        protected virtual void CompleteNameEdit()
        {
        }

        #endregion

        #region Icon

        /// <summary>
        /// Gets the Icon to draw for the object
        /// </summary>
        public virtual ImageSource Icon
        {
            get
            {
                if (_cachedIcon == null)
                {
                    var uri = IconURI;
                    // The extension test is case-sensitive on the original string: .ico files go
                    // through the helper with a requested size of 16, and any other image is
                    // loaded whole by BitmapFrame.Create.
                    if (uri.OriginalString.EndsWith(".ico"))
                        _cachedIcon = Helpers.GetAutoSizeIcon(uri, 16);
                    else     
                        _cachedIcon = BitmapFrame.Create(uri);
                }
                return _cachedIcon;
            }
        }

        protected virtual Uri IconURI
        {
            get 
            {
                return new Uri("pack://application:,,,/DL700;component/Images/XCIcon.ico", UriKind.Absolute);
            }
        }

        #endregion

        #region CanRenameFolder

        public virtual bool CanRenameFolder
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region Offset

        /// <summary>
        /// Gets the Pixel Indent for the object.
        /// </summary>
        public virtual int Offset
        {
            get 
            {
                if (_parent == null)
                    return 0;
                // Sums ICON_OFFSET once per ancestor by recursing up to the root, which returns 0.
                return _parent.Offset + ICON_OFFSET;
            }
        }

        #endregion

        #region IsReadOnly

        /// <summary>
        /// Can we set this item to be InEditMode.
        /// </summary>
        /// <returns>true if we can</returns>
        public virtual bool IsReadOnly
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region CanCopyFolder

        public virtual void CopyFolderHere(DirectoryViewModel folder)
        {
            // Wraps the single folder in a one-element array so subclasses only implement the
            // batch version.
            CopyFoldersHere(new DirectoryViewModel[] { folder });
        }

        public virtual void CopyObjectHere(Object o)
        {
            CopyObjectsHere(new Object[] { o });
        }

        public virtual bool CanCopyHere(DirectoryViewModel folder)
        {
            // Refuses a read-only source, a source that is already a direct child, the node
            // itself, and any ancestor of this node, so a folder cannot be copied into its own
            // subtree.
            if (folder.IsReadOnly)
                return false;

            // no need to copy the folder if it is already under this
            if (folder._parent == this)
                return false;

            // no need...
            if (this == folder)
                return false;

            return !HasParent(folder);
        }

        public virtual bool CanCopyHere(Object o)
        {
            // Objects are refused unless a subclass overrides this.
            return false;
        }

        /// <summary>
        /// Walks this node's ancestors by reference comparison and returns false once the root is
        /// passed, so it answers whether the argument is above this node.
        /// </summary>
        protected bool HasParent(DirectoryViewModel parent)
        {
            if (_parent == null)
                return false;

            if (_parent == parent)
                return true;

            return _parent.HasParent(parent);
        }

        #endregion

        #region PreviewText

        public virtual string PreviewText
        {
            // Inserts Name into the localized format string shown while dragging.
            get { return string.Format(Resources.MoveToFolderPreviewTextFormat, Name); }
        }

        #endregion

        #region InitializeCommands

        internal virtual void InitializeCommands()
        {
            // The flag is set only after InitializeCommandsInternal returns, so an exception
            // thrown during setup lets a later call try again.
            if (!_initialized)
            {
                InitializeCommandsInternal();
                _initialized = true;
            }
        }
        #endregion

        #region InitializeCommandsInternal

        protected virtual void InitializeCommandsInternal()
        {
            // RENAME FOLDER ======================
            var renameFolder = new CommandViewModel(
                new RelayCommand(
                nullObj => //Rename
                {
                    // Entering edit mode here is the only step; the rename itself finishes in
                    // CompleteNameEdit when IsInEditMode goes back to false.
                    IsInEditMode = true;
                },
                nullObj2 => //CanRename
                {
                    // The command is disabled for read-only nodes, matching the IsReadOnly
                    // contract.
                    return !IsReadOnly;
                }
            ),
            Resources.RenameFolder);
            LocalizationHelpers.BindLocalizedStringToObject(renameFolder, "Header", "Name");
            _menuItems.Add(renameFolder);
        }

        /// <summary>
        /// Left empty, so this node type adds no command bindings of its own.
        /// </summary>
        protected override void InitializeCommandBindings()
        {
        }
        #endregion
    }
}
