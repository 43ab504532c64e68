/*
 * Keeps a WPF data grid's column layout (order, width, sort and visibility) as a ColumnInfo list,
 * snapshotting it and raising ColumnInfoChanged when the user reorders, resizes, sorts or toggles
 * columns, and reapplying it when ColumnInfo or the items source changes. Column visibility is
 * also driven by VisibleColumns, a semicolon-joined list of header resource keys, which the header
 * context menu edits through checkable items created as columns are added. Mouse overrides reshape
 * selection: a press and release without modifiers narrows the selection to the clicked row, and
 * rows added while the pointer moves during a press are removed again. Dragging with rows selected
 * starts a drag-and-drop of the selected items. Shift+Home/End extend the selection, and removing
 * an item moves focus to a neighbouring row.
 */
using ActiproSoftware.Windows.Controls.DataGrid;
using ObdaLio;
using VelleNix;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using static LORRIRIA.Helpers;
using System.ComponentModel;

namespace LORRIRIA
{
  public partial class CustomDataGrid : ThemedDataGrid
  {
    public static readonly DependencyProperty EmptyContentProperty = DependencyProperty.Register("EmptyContent", typeof(object), typeof(CustomDataGrid),
        new PropertyMetadata(null));

    /// <summary>
    /// Grid-relative point of the last press; OnSelectionChanged compares the pointer against it,
    /// and OnMouseMove uses it as the drag origin.
    /// </summary>
    private Point _lastGridMouseDown;
    /// <summary>
    /// Cleared once a preview press reaches the base handler and set again on preview release;
    /// while it is false, rows added with the pointer away from the press point are removed.
    /// </summary>
    private bool allowSelectionChange = true;
    /// <summary>
    /// Lets ArrangeOverride run the initial VisibleColumns pass only once, the first time the
    /// header presenter is found.
    /// </summary>
    private bool oneTime = true;
    /// <summary>
    /// True only while the last press landed on a row; OnMouseLeave clears it.
    /// </summary>
    private bool allowDrag;
    /// <summary>
    /// Marks a press on an unselected row so that the Ctrl+release for that same click does not
    /// deselect it; it is reset in OnPreviewMouseUp's finally block.
    /// </summary>
    private bool justSelected;
    /// <summary>
    /// Set by each column Width change; the next left release saves the layout once, so a
    /// drag-resize is saved at its end rather than at every step.
    /// </summary>
    private bool inWidthChange;
    /// <summary>
    /// Set when a left release hits a column header; the SortDirection handler saves only while it
    /// is set and clears it after every change.
    /// </summary>
    private bool isPossibleSortChange;

    private ObservableCollection<ColumnInfo> columnInfo;
    /// <summary>
    /// The setter compares references, so editing the current collection in place is not reapplied
    /// until a different collection is assigned; SaveColumnInfo writes the field directly so a
    /// snapshot does not reapply itself.
    /// </summary>
    internal ObservableCollection<ColumnInfo> ColumnInfo
    {
      get { return this.columnInfo; }
      set
      {
        if (this.columnInfo != value)
        {
          this.columnInfo = value;
          ApplyColumnInfo();
        }
      }
    }
    /// <summary>
    /// Raised after each snapshot, with ColumnInfo already holding the new collection.
    /// </summary>
    public event EventHandler ColumnInfoChanged;

    /// <summary>
    /// The same menu is attached to the header presenter in ArrangeOverride and receives one item
    /// per added column.
    /// </summary>
    public ContextMenu Context
    {
      get { return this.theContextMenu; }
    }

    public object EmptyContent
    {
      get { return (object)GetValue(EmptyContentProperty); }
      set { SetValue(EmptyContentProperty, value); }
    }

    public CustomDataGrid()
      : base()
    {
      this.InitializeComponent();
      this.theContextMenu = new ContextMenu();
    }

    private void OnColumnInfoChanged()
    {
      EventHandler eh = this.ColumnInfoChanged;
      if (eh != null)
        eh(this, EventArgs.Empty);
    }

    protected override void OnInitialized(EventArgs e)
    {
      // Column additions and removals keep the header context menu's items in step.
      this.Columns.CollectionChanged += Columns_CollectionChanged;
      EventHandler sortDirectionChangedHandler = (sender, x) =>
      {
        if (this.isPossibleSortChange)
          this.SaveColumnInfo();
        this.isPossibleSortChange = false;
      };
      EventHandler widthPropertyChangedHandler = (sender, x) =>
      {
        this.inWidthChange = true;
      };

      // DataGridColumn has no change events for SortDirection and Width, so property descriptors
      // watch them on each column.
      var sortDirectionPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(DataGridColumn.SortDirectionProperty, typeof(DataGridColumn));
      var widthPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(DataGridColumn.WidthProperty, typeof(DataGridColumn));

      // Watchers are attached to the columns present at Loaded and detached at Unloaded, so the
      // descriptors do not keep holding the columns and handlers after the grid is unloaded.
      this.Loaded += (a, b) =>
      {
        foreach (DataGridColumn column in this.Columns)
        {
          sortDirectionPropertyDescriptor.AddValueChanged(column, sortDirectionChangedHandler);
          widthPropertyDescriptor.AddValueChanged(column, widthPropertyChangedHandler);
        }
      };

      this.Unloaded += (a, b) =>
      {
        foreach (DataGridColumn column in this.Columns)
        {
          sortDirectionPropertyDescriptor.RemoveValueChanged(column, sortDirectionChangedHandler);
          widthPropertyDescriptor.RemoveValueChanged(column, widthPropertyChangedHandler);
        }
      };

      base.OnInitialized(e);
    }

    protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
    {
      // A null source skips reapplying; the selection is cleared in either case.
      if (newValue != null)
      {
        // when the items source changes, reapply the saved column info
        this.ApplyColumnInfo();
      }
      this.SelectedItems.Clear();
    }

    /// <summary>
    /// Create the column information to the ColumInfo property for new presentation of the datagrid
    /// </summary>
    private void SaveColumnInfo()
    {
      // Nothing is recorded until the grid is initialized and loaded, so changes made while the
      // columns are being set up are not saved.
      if (!this.IsInitialized || !this.IsLoaded)
        return;
      // One ColumnInfo per column, in Columns collection order.
      this.columnInfo = new ObservableCollection<ColumnInfo>(this.Columns.Select(a => new ColumnInfo(a)));
      this.OnColumnInfoChanged();
    }

    /// <summary>
    /// Apply saved ColumnInfo property to the columns on the datagrid
    /// </summary>
    private void ApplyColumnInfo()
    {
      // With nothing saved, the current layout is left as it is.
      if (columnInfo == null)
        return;
      // Existing sorts are cleared first so that only the saved sorts remain; each Apply gets the
      // column count and the sort collection.
      this.Items.SortDescriptions.Clear();
      foreach (ColumnInfo c in columnInfo)
      {
        // Entries are matched to columns by header resource key; entries with no matching column
        // are skipped, and columns with no entry keep their settings.
        var column = this.Columns.Where(a => c.Header.Equals(DataGridColumnHeaderResource.GetHeaderResource(a))).FirstOrDefault();
        if (column == null)
          continue;
        c.Apply(column, this.Columns.Count, this.Items.SortDescriptions);
      }
      // Rebuilds VisibleColumns from the resulting visibility; if the string changes, its callback
      // resyncs the menu and saves.
      PopulateVisibleColumns();
    }

    protected override void OnColumnHeaderDragDelta(DragDeltaEventArgs e)
    {
      Point p = Mouse.GetPosition(this);
      ScrollViewer scroll = this.FindChild<ScrollViewer>();
      // Auto-scrolls during a header drag: within 50 px of the right edge it moves 5 px right on
      // each delta event, and within 50 px of the left edge it moves 5 px left.
      if (p.X > this.RenderSize.Width - 50)
        scroll.ScrollToHorizontalOffset(scroll.HorizontalOffset + 5);
      if (p.X < 50)
        scroll.ScrollToHorizontalOffset(scroll.HorizontalOffset - 5);
      base.OnColumnHeaderDragDelta(e);
    }

    protected override void OnColumnReordered(DataGridColumnEventArgs e)
    {
      SaveColumnInfo();
      base.OnColumnReordered(e);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      // The base handler runs first, and the Home/End selection set here then overrides its
      // result.
      base.OnKeyDown(e);
      if (this.Items.Count == 0)
        return;
      if (e.Key == Key.Home)
      {
        // The modifier must be Shift alone. Example: with index 4 selected, SelectedIndex 0
        // selects only row 0, then rows 1 to 4 are added, giving rows 0 to 4.
        if (e.KeyboardDevice.Modifiers == ModifierKeys.Shift)
        {
          int currentIndex = this.SelectedIndex;
          SelectedIndex = 0;
          // Begin/End batch the added rows into one selection update.
          this.BeginUpdateSelectedItems();
          for (int i = 1; i <= currentIndex && i < this.Items.Count; i++)
          {
            this.SelectedItems.Add(this.Items[i]);
          }
          this.EndUpdateSelectedItems();
        }
        else
        {
          SelectedIndex = 0;
        }
        this.ScrollIntoView(this.Items[0]);
      }
      else if (e.Key == Key.End)
      {
        // Example: 10 items with index 6 selected; row 9 is selected, then rows 8, 7 and 6 are
        // added. If nothing was selected (index -1), the loop runs down to 0 and selects every
        // row.
        if (e.KeyboardDevice.Modifiers == ModifierKeys.Shift)
        {
          int currentIndex = this.SelectedIndex;
          SelectedIndex = this.Items.Count - 1;
          this.BeginUpdateSelectedItems();
          for (int i = this.Items.Count - 2; i >= currentIndex && i >= 0; i--)
          {
            this.SelectedItems.Add(this.Items[i]);
          }
          this.EndUpdateSelectedItems();
        }
        else
        {
          SelectedIndex = this.Items.Count - 1;
        }
        this.ScrollIntoView(this.Items[this.Items.Count - 1]);
      }
    }

    protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
    {
      this._lastGridMouseDown = e.GetPosition(this);
      // Maps the clicked element to its row container; a press outside any row disables dragging
      // and returns early.
      DataGridRow row = ItemsControl.ContainerFromElement(this, e.OriginalSource as DependencyObject) as DataGridRow;
      if (row == null)
      {
        this.allowDrag = false;
        return;
      }
      this.allowDrag = true;
      if (!row.IsSelected)
      {
        this.justSelected = true;
        // A right press on an unselected row while other rows are selected replaces the selection
        // with that row if no modifier is held; with a modifier the press is swallowed and nothing
        // changes.
        if (this.SelectedItems.Count > 0 && e.ChangedButton == MouseButton.Right)
        {
          if (Keyboard.Modifiers == ModifierKeys.None)
          {
            this.SelectedItems.Clear();
            this.SelectedIndex = this.Items.IndexOf(row.Item);
            row.IsSelected = true;
          }
          else
          {
            e.Handled = true;
            return;
          }
        }
      }
      else if (e.ClickCount == 1 && this.SelectedItems.Count > 1)
      {
        row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        e.Handled = true;
        return;
      }
      this.Focus();
      base.OnPreviewMouseDown(e);
      // Cleared after the base handler so that its own selection change stands, but later
      // additions made while the pointer moves are undone.
      allowSelectionChange = false;
    }

    protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
    {
      try
      {
        this.allowSelectionChange = true;
        // Only left releases save a resize, flag a sort or change the selection.
        if (e.ChangedButton != MouseButton.Left)
          return;
        if (this.inWidthChange)
        {
          this.SaveColumnInfo();
          this.inWidthChange = false;
        }
        HitTestResult result = VisualTreeHelper.HitTest(this, e.GetPosition(this));
        if (result == null)
          return;
        DataGridColumnHeader dch = Helpers.FindParent<DataGridColumnHeader>(result.VisualHit);
        if (dch != null)
          this.isPossibleSortChange = true;
        DataGridRow row = ItemsControl.ContainerFromElement(this, result.VisualHit) as DataGridRow;
        if (row == null)
          return;
        // With no modifier the selection becomes just this row, which is also made current.
        if (Keyboard.Modifiers == ModifierKeys.None)
        {
          this.SelectedItems.Clear();
          row.IsSelected = true;
          this.SelectedIndex = this.Items.IndexOf(row.Item);
          this.CurrentItem = this.SelectedItem;
        }
        else if (!this.justSelected && Keyboard.Modifiers == ModifierKeys.Control && row.IsSelected)
        {
          row.IsSelected = !row.IsSelected;
        }
      }
      finally
      {
        // The finally block resets the flag and calls the base handler on every early return.
        this.justSelected = false;
        base.OnPreviewMouseUp(e);
      }
    }

    protected override void OnSelectionChanged(SelectionChangedEventArgs e)
    {
      base.OnSelectionChanged(e);
      // Rows added while the press is active and the pointer has left the press point are removed;
      // a click without movement keeps its selection.
      if (this.allowSelectionChange == false && _lastGridMouseDown != Mouse.GetPosition(this))
      {
        foreach (object o in e.AddedItems)
        {
          this.SelectedItems.Remove(o);
        }
        return;
      }
    }

    protected override void OnMouseUp(MouseButtonEventArgs e)
    {
      // The mouse is captured on press and released here, so release and move events reach the
      // grid even outside its bounds.
      this.ReleaseMouseCapture();
      base.OnMouseUp(e);
    }

    protected override void OnMouseDown(MouseButtonEventArgs e)
    {
      _lastGridMouseDown = e.GetPosition(this);
      this.CaptureMouse();
      base.OnMouseDown(e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      // Moves that start on a Thumb, such as a scroll bar thumb, never start a drag, and none
      // starts while Security.Secure.IsTrialExpired is true.
      if (e.OriginalSource is Thumb || Security.Secure.IsTrialExpired)
        return;
      if (e.LeftButton == MouseButtonState.Pressed)
      {
        if (this.allowDrag)
        {
          Point currentPosition = e.GetPosition(this);
          Vector diff = _lastGridMouseDown - currentPosition;
          // A drag starts only once the pointer passes the system minimum drag distance on either
          // axis.
          if ((Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance) || (Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance))
          {
            if (this.SelectedItems.Count > 0)
            {
              object[] items = new object[this.SelectedItems.Count];
              this.SelectedItems.CopyTo(items, 0);
              if (items.ArrayAny())
              {
                // Capture is released before DoDragDrop, which blocks until the drop ends. The
                // data format is the runtime type of the first selected item, and the data is the
                // array of all selected items.
                this.ReleaseMouseCapture();
                var data = new DataObject(items[0].GetType(), items);
                DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
              }
            }
          }
        }
      }
      base.OnMouseMove(e);
    }

    protected override void OnMouseLeave(MouseEventArgs e)
    {
      // Leaving the grid cancels any pending drag.
      this.allowDrag = false;
      base.OnMouseLeave(e);
    }
    protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
    {
      base.OnItemsChanged(e);
      // After a removal, focus goes to a nearby row: the row now at the removed index, otherwise
      // the one after it, otherwise the one before. Example: removing index 3 of 6 focuses the row
      // now at index 3 if its container exists.
      if (e.Action == NotifyCollectionChangedAction.Remove && this.Items.Count > 0)
      {
        DataGridRow row = null;
        // For Remove actions NewStartingIndex is normally -1, so this branch usually does nothing.
        if (e.NewStartingIndex >= 0)
        {
          if ((row = (this.ItemContainerGenerator.ContainerFromIndex(e.NewStartingIndex) as DataGridRow)) != null)
          {
            row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Right));
          }
        }
        if (e.OldStartingIndex >= 0 && e.OldStartingIndex < this.Items.Count)
        {
          if ((row = (this.ItemContainerGenerator.ContainerFromIndex(e.OldStartingIndex) as DataGridRow)) != null)
          {
            row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Right));
            return;
          }
        }
        if (e.OldStartingIndex + 1 < this.Items.Count)
        {
          if ((row = (this.ItemContainerGenerator.ContainerFromIndex(e.OldStartingIndex + 1) as DataGridRow)) != null)
          {
            row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Right));
            return;
          }
        }
        if (e.OldStartingIndex - 1 >= 0)
        {
          if ((row = (this.ItemContainerGenerator.ContainerFromIndex(e.OldStartingIndex - 1) as DataGridRow)) != null)
          {
            row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Right));
          }
        }
      }
    }

    ContextMenu theContextMenu;
    /// <summary>
    /// Each added column's key is prepended; adding columns A then B gives "B;A;".
    /// </summary>
    private string allColumnsHeaders;
    private string AllColumnsHeaders
    {
      get { return this.allColumnsHeaders; }
      set
      {
        this.allColumnsHeaders = value;
      }
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
      // The header presenter exists only after the template is applied, so the menu is attached on
      // each arrange once the presenter is found.
      DataGridColumnHeadersPresenter p = this.FindChild<DataGridColumnHeadersPresenter>();
      if (p != null)
      {
        ContextMenuService.SetContextMenu(p, theContextMenu);
        if (this.oneTime)
        {
          this.oneTime = false;
          // An empty VisibleColumns is filled from the columns' current visibility. A preset value
          // is cleared and then restored, because the property callback fires only when the value
          // changes; this makes it apply now that the columns exist.
          if (string.IsNullOrEmpty(this.VisibleColumns))
            PopulateVisibleColumns();
          else
          {
            string c = this.VisibleColumns;
            this.VisibleColumns = null;
            this.VisibleColumns = c;
          }
        }
      }
      return base.ArrangeOverride(finalSize);
    }

    private void PopulateVisibleColumns()
    {
      // Builds a string with a leading separator: visible columns A and B give ";A;B".
      string newValue = string.Empty;
      foreach (var column in this.Columns.Where(a => a.Visibility == Visibility.Visible))
      {
        newValue = string.Format("{0};{1}", newValue, DataGridColumnHeaderResource.GetHeaderResource(column));
      }
      this.VisibleColumns = newValue;
    }

    private void MenuItem_Click(object sender, RoutedEventArgs e)
    {
      MenuItem item = sender as MenuItem;
      // The menu item is checkable, so IsChecked already holds its new state when Click fires.
      List<string> test = VisibleColumns.Split(';').ToList();
      string resource = item.Tag.ToString();
      for (int i = 0; i < test.Count; i++)
      {
        if (test[i] == string.Empty)
          test.RemoveAt(i);
      }
      if (item.IsChecked)
        test.Add(resource);
      else if (test.Contains(resource) && test.Count > 1)
        test.Remove(resource);
      string newValue = string.Empty;
      // Each key is prepended, so ["A","B"] becomes "B;A;"; order does not matter because matching
      // uses Contains.
      foreach (string t in test)
        newValue = string.Format("{0};{1}", t, newValue);
      this.VisibleColumns = newValue;
    }

    void Columns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // A removed column's menu item is found by its Tag, which holds the header key.
      if (e.Action == NotifyCollectionChangedAction.Remove)
      {
        foreach (DataGridColumn column in e.OldItems.OfType<DataGridColumn>())
        {
          string resourceToRemove = DataGridColumnHeaderResource.GetHeaderResource(column);
          MenuItem item = theContextMenu.Items.OfType<MenuItem>().FirstOrDefault(a => object.Equals(a.Tag, resourceToRemove));
          if (item == null)
            continue;
          theContextMenu.Items.Remove(item);
        }
      }
      else if (e.Action == NotifyCollectionChangedAction.Add)
      {
        // Only the first new column in the event gets a menu item. The item is tagged with its
        // header key, starts checked if the column is visible, and gets its text from the
        // "[GridHeader]" localization key.
        DataGridColumn newItem = (DataGridColumn)e.NewItems[0];
        string resource = DataGridColumnHeaderResource.GetHeaderResource(newItem);
        this.AllColumnsHeaders = string.Format("{0};{1}", DataGridColumnHeaderResource.GetHeaderResource(newItem), this.AllColumnsHeaders);
        MenuItem Menu = new MenuItem();
        Menu.IsCheckable = true;
        Menu.IsChecked = newItem.Visibility == Visibility.Visible? true : false;
        Menu.Click += new RoutedEventHandler(MenuItem_Click);
        Menu.Tag = resource;
        LocalizationHelpers.BindLocalizedStringToObject(Menu, "[GridHeader]" + resource, "GridHeader");
        theContextMenu.Items.Add(Menu);
      }
    }


    #region show/hide columns
    public string VisibleColumns
    {
      get { return (string)GetValue(VisibleColumnsProperty); }
      set { SetValue(VisibleColumnsProperty, value); }
    }

    /// <summary>
    /// Default is string.Empty.
    /// </summary>
    public static readonly DependencyProperty VisibleColumnsProperty = DependencyProperty.Register("VisibleColumns",
        typeof(string), typeof(CustomDataGrid), new PropertyMetadata(string.Empty, new PropertyChangedCallback(OnVisibleColumnsChanged)));

    private static void OnVisibleColumnsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      ((CustomDataGrid)d).VisibleColumnsChanged(e);
    }
    private void VisibleColumnsChanged(DependencyPropertyChangedEventArgs e)
    {
      // A null value does nothing; ArrangeOverride relies on this when it resets the value.
      if (e.NewValue != null)
      {
        string[] showTheseColumns = e.NewValue.ToString().Split(';').ToArray();
        // If no column's key is listed, for example with an empty string, nothing changes, so
        // every column is never collapsed at once.
        if (!this.Columns.Any(a => showTheseColumns.Contains(DataGridColumnHeaderResource.GetHeaderResource(a))))
          return;
        // Each column is shown only if its key is listed; every other column is collapsed.
        foreach (var column in this.Columns)
        {
          string match = DataGridColumnHeaderResource.GetHeaderResource(column);
          if (showTheseColumns.Contains(match))
            column.Visibility = Visibility.Visible;
          else
            column.Visibility = Visibility.Collapsed;
        }

        if ((theContextMenu != null))
        {
          // Menu checks are synced to the list before the layout is saved.
          foreach (MenuItem item in theContextMenu.Items)
          {
            string match = item.Tag.ToString();
            if (showTheseColumns.Contains(match))
              item.IsChecked = true;
            else
              item.IsChecked = false;
          }
        }
        this.SaveColumnInfo();
      }
    }
    #endregion
  }
}
