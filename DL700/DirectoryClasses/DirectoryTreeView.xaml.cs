/*
 * A WPF control that wraps a TreeView of directory view models and copies its selection into the
 * SelectedItem dependency property. A left-button press records the pointer position, arms
 * dragging and raises the bubbling Activated event. Once the pointer moves far enough, the
 * selected item is dragged as a Move. A press with any other button selects the tree item under
 * the pointer. When something is dragged over or dropped on a tree item, a dragged folder view
 * model is checked for first; otherwise the handlers fall back to datasets, reports or Explorer
 * files. Folder drops go to the target's CopyFolderHere and dataset or report drops to its
 * CopyObjectsHere, while Explorer CSV files and folders are passed on through ExplorerDragImport
 * with the target directory ID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using LORRIRIA.Database;
using System.ComponentModel;
using MTCommon.Extensions;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Security;

namespace LORRIRIA.DirectoryClasses
{
    /// <summary>
    /// Interaction logic for DirectoryTreeView.xaml
    /// </summary>
    public partial class DirectoryTreeView : UserControl
    {
        /// <summary>
        /// Pointer position of the last left-button press, relative to this control;
        /// ViewTree_MouseMove measures drag distance from here.
        /// </summary>
        Vector _mouseDownPoint;
        /// <summary>
        /// Set only by a left press inside the tree and cleared on mouse enter and mouse up, so a
        /// drag can only begin from a press made in the tree.
        /// </summary>
        bool _canDrag = false;

        public DirectoryTreeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Bubbling event raised from the tunnelling PreviewMouseDown on each left press, so it
        /// fires before the tree items handle the click.
        /// </summary>
        public static readonly RoutedEvent ActivatedEvent = EventManager.RegisterRoutedEvent("Activated", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DirectoryTreeView));

        public event RoutedEventHandler Activated
        {
            add { AddHandler(ActivatedEvent, value); }
            remove { RemoveHandler(ActivatedEvent, value); }
        }

        /// <summary>
        /// Direct routing: only handlers attached to this control itself receive it.
        /// </summary>
        public static readonly RoutedEvent ExplorerDragImportEvent = EventManager.RegisterRoutedEvent("ExplorerDragImport", RoutingStrategy.Direct, typeof(ExplorerDragImportEventHandler), typeof(DirectoryTreeView));

        public event ExplorerDragImportEventHandler ExplorerDragImport
        {
            add { AddHandler(ExplorerDragImportEvent, value); }
            remove { RemoveHandler(ExplorerDragImportEvent, value); }
        }

        protected void RaiseExplorerDragImportEvent(IEnumerable<string> files, IEnumerable<string> folders, long id)
        {
            ExplorerDragImportEventArgs args = new ExplorerDragImportEventArgs(ExplorerDragImportEvent, files, folders, id);
            RaiseEvent(args);
        }

        public TreeView Tree
        {
            get
            {
                return ViewTree;
            }
        }

        public object SelectedItem
        {
            get { return (object)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }
        /// <summary>
        /// Kept equal to ViewTree.SelectedItem by ViewTree_SelectedItemChanged; ViewTree_MouseMove
        /// puts this object into the DataObject when a drag starts.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem",
            typeof(object), typeof(DirectoryTreeView));

        private void DirectoryTreeView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        #region Drag and Drop Stuff

        /// <summary>
        /// Sets the drag effect for three payload kinds in turn: datasets, reports, then Explorer
        /// files. For datasets and reports, Move needs a different target folder of the same base
        /// type, a trial that has not expired and the matching move/delete permission.
        /// </summary>
        protected void OnDragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(DatasetPreviewViewModel)))
            {
                var datasets = ((object[])e.Data.GetData(typeof(DatasetPreviewViewModel))).OfType<DatasetPreviewViewModel>();
                // Only the first dataset's folder is compared with the target, so the whole
                // selection is treated as coming from that one folder.
                DSDirectory sourceFolder = datasets.First().Dataset.Directory;
                LORRIRIA.Database.Directory newFolder = (sender as TreeViewItem).Header as DBDirectoryViewModel == null ? null :
                    ((sender as TreeViewItem).Header as DBDirectoryViewModel).Directory;

                // A dataset is also blocked while any entry in RealtimeAlarming.RealtimeDatasets
                // has a DatabaseKey equal to its DatasetID.
                if (sourceFolder.DirectoryID != newFolder.DirectoryID && sourceFolder.GetBaseType() == newFolder.GetBaseType() &&
                    datasets.All(a => !RealtimeAlarming.RealtimeDatasets.Any(b => b.Dataset.DatabaseKey == a.Dataset.DatasetID)) &&
                    !Secure.IsTrialExpired && Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteDatasets))
                    e.Effects = DragDropEffects.Move;
                else
                    e.Effects = DragDropEffects.None;

                //if the sender is a viewItem and the item is being dragged over the viewitem because we already handle the mouse
                //over event above, we want to handle this event so it doesn't bubble up to any parents.
                if ((sender is TreeViewItem))
                    e.Handled = true;
            }
            else if (e.Data.GetDataPresent(typeof(ReportDBPreviewViewModel)))
            {
                object[] rpts = (object[])e.Data.GetData(typeof(ReportDBPreviewViewModel));
                RPTDirectory sourceFolder = ((ReportDBPreviewViewModel)rpts[0]).Report.Directory;
                LORRIRIA.Database.Directory newFolder = (sender as TreeViewItem).Header as DBDirectoryViewModel == null ? null :
                    ((sender as TreeViewItem).Header as DBDirectoryViewModel).Directory;

                if (sourceFolder.DirectoryID != newFolder.DirectoryID && sourceFolder.GetBaseType() == newFolder.GetBaseType()
                    && !Secure.IsTrialExpired && Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteReports))
                    e.Effects = DragDropEffects.Move;
                else
                    e.Effects = DragDropEffects.None;

                //if the sender is a viewItem and the item is being dragged over the viewitem because we already handle the mouse
                //over event above, we want to handle this event so it doesn't bubble up to any parents.
                if ((sender is TreeViewItem))
                    e.Handled = true;
            }
            else if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // Explorer drops are refused outright onto the dataset recycle directory and in
                // every case once the trial has expired.
                if (((sender as TreeViewItem)?.Header as DBDirectoryViewModel)?.Directory == MTDB.RecycleDSDirectory || Secure.IsTrialExpired)
                {
                    e.Effects = DragDropEffects.None;
                    e.Handled = true;
                    return;
                }

                //assume no csvs or directories
                bool foundCSVOrFolder = false;
                string extension = string.Empty;
                // Stops at the first path that either has no extension and exists as a folder, or
                // ends in .csv in any letter case. For example, "a.txt" then "b.CSV" gives Copy; a
                // path with no extension that is not an existing folder adds nothing.
                foreach (string fileName in e.Data.GetData(DataFormats.FileDrop) as string[])
                {
                    if ((extension = Path.GetExtension(fileName)) == string.Empty)//assume directory
                        foundCSVOrFolder |= System.IO.Directory.Exists(fileName);//definately at least one directory
                    else
                        foundCSVOrFolder |= extension.ToLower().CompareTo(".csv") == 0;
                    if (foundCSVOrFolder)
                        break;
                }
                if (!foundCSVOrFolder)
                    e.Effects = DragDropEffects.None;
                else
                    e.Effects = DragDropEffects.Copy;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Reached from TreeViewItem_Drop when no dragged folder type was found; performs the drop
        /// that OnDragOver allowed for the same payload kinds.
        /// </summary>
        protected void OnDrop(object sender, DragEventArgs e)
        {
            TreeViewItem dest = sender as TreeViewItem;
            if (e.Data.GetDataPresent(typeof(DatasetPreviewViewModel)))
            {
                //We need to cast to the generic one (instead of just 'DatsetPreviewViewModel[]') so we can apply the "Cast" extension method
                var datasets = ((object[])e.Data.GetData(typeof(DatasetPreviewViewModel))).Cast<DatasetPreviewViewModel>();
                (dest.Header as DSDirectoryViewModel).CopyObjectsHere(datasets);
                e.Handled = true;
            }
            else if (e.Data.GetDataPresent(typeof(ReportDBPreviewViewModel)))
            {
                var reports = ((object[])e.Data.GetData(typeof(ReportDBPreviewViewModel))).Cast<ReportDBPreviewViewModel>();
                (dest.Header as RPTDirectoryViewModel).CopyObjectsHere(reports);
                e.Handled = true;
            }
            else if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];

                // Uses the same case-insensitive .csv test as OnDragOver; other files in the drop
                // are silently left out.
                IEnumerable<string> csvs = files.Where(a =>
                {
                    if (Path.HasExtension(a))
                        return Path.GetExtension(a).ToLower() == ".csv";
                    return false;

                });
                // Only extensionless paths count as folders here, so a folder whose name contains
                // a dot, such as "data.old", has an extension and is not passed on.
                IEnumerable<string> directories = files.Where(a =>
                {
                    if (!Path.HasExtension(a))
                        return System.IO.Directory.Exists(a);
                    return false;
                });
                // Files are not read here; importing is left to ExplorerDragImport handlers, which
                // get the CSV and folder lists plus the ID of the target tree item's directory.
                long folderId = ((sender as TreeViewItem).Header as DBDirectoryViewModel).Directory.DirectoryID;
                RaiseExplorerDragImportEvent(csvs, directories, folderId);
                e.Handled = true;
            }
        }

        /// <summary>
        /// The highlight and adorner are cleared before anything else, so they vanish whether or
        /// not the drop is accepted. Every data format is scanned; the first one naming a
        /// DirectoryViewModel type decides a folder move, and if CanCopyHere refuses it the method
        /// returns without falling back to OnDrop.
        /// </summary>
        private void TreeViewItem_Drop(object sender, DragEventArgs e)
        {
            TreeItemVisual.SetIsDragOver(sender as TreeViewItem, false);
            DragAdornerManager.DestroyAdorner();

            foreach (string format in e.Data.GetFormats())
            {
                // Type.GetType yields null for format names that are not type names, such as
                // FileDrop, so those formats are skipped.
                Type t = Type.GetType(format);
                if (t != null)
                    if (t.IsClassOrSubclassOf(typeof(DirectoryViewModel)))
                    {
                        DBDirectoryViewModel folder = (DBDirectoryViewModel)e.Data.GetData(t);
                        DBDirectoryViewModel newParent = (sender as TreeViewItem).Header as DBDirectoryViewModel;

                        if (!newParent.CanCopyHere(folder))
                            return;

                        newParent.CopyFolderHere(folder);
                        e.Handled = true;
                        return;
                    }
            }
            OnDrop(sender, e);
        }

        /// <summary>
        /// Unlike the drop handler, only the first data format is checked here. If it is a
        /// DBDirectoryViewModel type, Move depends on CanCopyHere; otherwise the effect is reset to
        /// None and OnDragOver may overwrite it.
        /// </summary>
        private void TreeViewItem_DragOver(object sender, DragEventArgs e)
        {
            TreeItemVisual.SetIsDragOver(sender as TreeViewItem, true);
            Type type = Type.GetType(e.Data.GetFormats()[0]);
            if (type != null && type.IsClassOrSubclassOf(typeof(DBDirectoryViewModel)))
            {
                DBDirectoryViewModel folder = (DBDirectoryViewModel)e.Data.GetData(type);
                DirectoryViewModel newParent = (DirectoryViewModel)((sender as TreeViewItem).Header as DirectoryViewModel);
                e.Effects = newParent.CanCopyHere(folder) ? DragDropEffects.Move : DragDropEffects.None;
                e.Handled = true;
            }
            else
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;

                //if no applicable types found, lets run onDragOver to handle this
                OnDragOver(sender, e);
            }
            // The preview adorner moves only when the first format resolved to a type and some
            // effect is allowed; the target header is passed as IAcceptDragPreviews and is null if
            // the header does not implement it.
            if (type != null && e.Effects != DragDropEffects.None)
            {
                object previewItem = e.Data.GetData(type);
                DragAdornerManager.Update(e.GetPosition(DragAdornerManager.ViewLayer), previewItem, (sender as TreeViewItem).Header as IAcceptDragPreviews);
            }
        }

        private void TreeViewItem_DragLeave(object sender, DragEventArgs e)
        {
            TreeItemVisual.SetIsDragOver(sender as TreeViewItem, false);
            DragAdornerManager.DestroyAdorner();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Clears the drag flag so that entering with the button already held down, from a press
        /// made elsewhere, cannot start a drag.
        /// </summary>
        private void ViewTree_MouseEnter(object sender, MouseEventArgs e) { _canDrag = false; }

        private void ViewTree_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && _canDrag && !Secure.IsTrialExpired)
            {
                Vector dragPoint = (Vector)e.GetPosition(this);
                Vector draggingVelocity = dragPoint - _mouseDownPoint; //velocity of this drag = direction   
                // The Euclidean distance must exceed the sum of both system minimums; with both at
                // 4, a move of (6, 6), length about 8.49, starts a drag, while (5, 5), about 7.07,
                // does not.
                if (draggingVelocity.Length > (SystemParameters.MinimumHorizontalDragDistance + SystemParameters.MinimumVerticalDragDistance))
                {
                    if (SelectedItem != null)
                    {
                        DataObject dataObject = new DataObject(SelectedItem);
                        // DoDragDrop blocks until the drop finishes. DataObject(object) uses the
                        // object's full type name as its format, which TreeViewItem_DragOver and
                        // TreeViewItem_Drop turn back into a type with Type.GetType.
                        DragDrop.DoDragDrop(this, dataObject, DragDropEffects.Move);
                    }
                }
                // Marked handled on every move with the left button down and dragging armed, even
                // below the threshold.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Walks visual parents, starting above the source, and returns the nearest TreeViewItem;
        /// the source itself is never returned, and the result is null when no ancestor is a
        /// TreeViewItem.
        /// </summary>
        private TreeViewItem GetItemFromSource(FrameworkElement source)
        {
            TreeViewItem val = null;
            FrameworkElement current = source;
            if (current != null)
            {
                while (VisualTreeHelper.GetParent(current) != null)
                {
                    FrameworkElement parent = VisualTreeHelper.GetParent(current) as FrameworkElement;
                    current = parent;

                    val = current as TreeViewItem;
                    if (val != null)
                        return val;
                }
            }
            return null;
        }

        /// <summary>
        /// Ends drag eligibility and gives keyboard focus to the element actually clicked.
        /// </summary>
        private void ViewTree_MouseUp(object sender, MouseButtonEventArgs e)
        {
            _canDrag = false;
            FrameworkElement focusable = e.OriginalSource as FrameworkElement;
            focusable.Focus();
        }

        /// <summary>
        /// Non-left presses select the item under the pointer and return. Left presses store the
        /// position, arm dragging and raise Activated; they do not select anything here.
        /// </summary>
        private void ViewTree_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton.Left)
            {
                HitTestResult hitTest = VisualTreeHelper.HitTest(this, e.GetPosition(this));
                if (hitTest != null)
                {
                    TreeViewItem val = GetItemFromSource(hitTest.VisualHit as FrameworkElement);
                    if (val != null)
                    {
                        val.IsSelected = true;
                        return;
                    }
                }
            }
            else
            {
                _mouseDownPoint = (Vector)e.GetPosition(this);
                _canDrag = true;
                RaiseEvent(new RoutedEventArgs(ActivatedEvent));
            }

        }

        /// <summary>
        /// Hit-tests the pointer position and selects the enclosing tree item, if any, for
        /// right-button presses.
        /// </summary>
        private void ViewTree_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            HitTestResult hitTest = VisualTreeHelper.HitTest(this, e.GetPosition(this));
            TreeViewItem item = GetItemFromSource(hitTest.VisualHit as FrameworkElement);
            if (item != null)
                item.IsSelected = true;
        }

        /// <summary>
        /// A single left click on the text of the already selected item switches it to edit mode;
        /// marking the event handled keeps the tree from processing that click further.
        /// </summary>
        private void EditableText_MouseDown(object sender, MouseButtonEventArgs e)
        {
            EditableText edit = sender as EditableText;
            if (Tree.SelectedItem == edit.DataContext)
            {
                if (e.ClickCount == 1 && edit.IsEditable && e.ChangedButton == MouseButton.Left)
                {
                    edit.IsInEditMode = true;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Clears the drag highlight of the item losing selection and stops the bubbling Unselected
        /// event, so ancestor items do not clear their own highlight because of a child's event.
        /// </summary>
        private void TreeViewItem_Unselected(object sender, RoutedEventArgs e)
        {
            TreeViewItem item = sender as TreeViewItem;
            if (item != null)
            {
                TreeItemVisual.SetIsDragOver(item, false);
                e.Handled = true;
            }
        }

        #endregion

        /// <summary>
        /// Refuses drags over tree areas whose DragOver no item handler has already marked handled.
        /// </summary>
        private void ViewTree_DragOver(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.None;
        }

        private void ViewTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            SelectedItem = ViewTree.SelectedItem;
        }
    }
}
