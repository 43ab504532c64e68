/*
 * A dialog and a generic view model for editing a list of items of one base type. The view model
 * finds every concrete type in TItem's assembly that is TItem or derives from it. It makes one
 * sorted instance of each type to offer as choices. When the user adds, fresh instances of the
 * chosen types are created, passed to ProcessAddItem, wrapped by GetItemVM and appended to Items.
 * Remove and move commands keep a cached index in step with SelectedItem. Subclasses supply the
 * texts, the wrapper and optional hooks. The window can run the add command on load, and it
 * disposes the view model when closed.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using MTCommon;
using ObdaLio.ViewModels;
using System.Collections.ObjectModel;
using LORRIRIA;
using System.Collections.Generic;
using ObdaLio.Helpers;

namespace LORRIRIA.Reports
{
	/// <summary>
	/// Interaction logic for ItemManagementDialog.xaml
	/// </summary>
	public partial class ItemManagementDialog
	{
		public ItemManagementDialog()
		{
			InitializeComponent();
		}

		#region Event Handlers

		private void window_Loaded(object sender, RoutedEventArgs e)
		{
			// The window itself is passed as the command parameter; DoAdd uses it as the owner of
			// the selection dialog.
			var vm = DataContext as IAddRemove;

			if (vm != null && vm.AddOnLoad)
			{
				vm.AddCommand.Execute(this);
			}

			if (lst.HasItems)
			{
				// ContainerFromIndex can return null if the container has not been generated yet,
				// hence the type check before focusing.
				var container = lst.ItemContainerGenerator.ContainerFromIndex(0);
				var lbItem = container as ListBoxItem;

				if (lbItem != null)
				{
					lbItem.Focus();
				}
			}
		}

		private void btnClose_Click(object sender, RoutedEventArgs e)
		{
			// Disposing the view model disposes each item view model that implements IDisposable.
			var disp = DataContext as IDisposable;
			if (disp != null)
			{
				disp.Dispose();
			}
			Close();
		}

		#endregion
	}

	/// <summary>
	/// TItem must be IComparable because the list of available choices is sorted.
	/// </summary>
	public abstract class ItemManagementVM<TItem> : NotifyPropertyChangedBase, ISelectedItem<ViewModelBase<TItem>>, 
		ISelectedVM<TItem>, IDisposable, IAddRemove where TItem : class, IComparable
	{
		/// <summary>
		/// Prototype instances used only as choices in DoAdd; CreateNewItem makes the instances
		/// that are actually added.
		/// </summary>
		private readonly IEnumerable<TItem> _allAvailableItems;
		private readonly string _displayMemberPath;
		private readonly bool _canRearrange;

		private readonly RelayCommand _addCommand;
		private readonly RelayCommand _removeCommand;
		private readonly RelayCommand _moveUpCommand;
		private readonly RelayCommand _moveDownCommand;
		
		private ViewModelBase<TItem> _selectedItem;
		/// <summary>
		/// Cached position of SelectedItem, read by the move commands and updated by the
		/// SelectedItem setter and Move.
		/// </summary>
		private int _selectedIndex;

		protected abstract ViewModelBase<TItem> GetItemVM(TItem item);

		public abstract string DialogTitle { get; }
		public abstract string ItemListHeaderText { get; }
		public abstract string PropertiesHeaderText { get; }
		public abstract string SelectionDialogTitle { get; }
		public abstract string NoneAddedText { get; }
		public abstract string NoneSelectedText { get; }
	
		private readonly ObservableCollection<ViewModelBase<TItem>> _items =
			new ObservableCollection<ViewModelBase<TItem>>();
		
		protected ItemManagementVM(string displayMemberPath, bool canRearrange = false)
		{
			//Initialize available items
			var availableItems = from t in Assembly.GetAssembly(typeof(TItem)).GetTypes()
				where (t == typeof(TItem) || t.IsSubclassOf(typeof(TItem))) && t.IsAbstract == false
			    select Activator.CreateInstance(t, System.Reflection.BindingFlags.Public | BindingFlags.Instance, 
					null, null, System.Threading.Thread.CurrentThread.CurrentCulture) as TItem;

			// Each discovered type needs a public parameterless constructor, since CreateInstance
			// is called with no arguments; the sort uses TItem's CompareTo.
			var availableItemsList = new List<TItem>(availableItems);
			availableItemsList.Sort();
			_allAvailableItems = availableItemsList;

			//Initalize everything else
			_displayMemberPath = displayMemberPath;
			_canRearrange = canRearrange;
			_addCommand = new RelayCommand(DoAdd, CanAdd);
			_removeCommand = new RelayCommand(DoRemove, CanRemove);
			_moveUpCommand = new RelayCommand(DoMoveUp, CanMoveUp);
			_moveDownCommand = new RelayCommand(DoMoveDown, CanMoveDown);
		}

		#region Public Properties

		private bool _addOnLoad;
		/// <summary>
		/// Read by the window's Loaded handler to run the add command at once.
		/// </summary>
		public bool AddOnLoad { get { return _addOnLoad; } set { _addOnLoad = value; } }

		public RelayCommand AddCommand { get { return _addCommand;  } }
		public RelayCommand RemoveCommand { get { return _removeCommand; } }
		public RelayCommand MoveUpCommand { get { return _moveUpCommand; } }
		public RelayCommand MoveDownCommand { get { return _moveDownCommand; } }

		public ViewModelBase<TItem> SelectedItem
		{
			get
			{
				return _selectedItem;
			}
			set
			{
				if (_selectedItem == value)
					return;

				_selectedItem = value;
				// IndexOf gives -1 when the value is null or not in Items.
				_selectedIndex = Items.IndexOf(_selectedItem);
				OnPropertyChanged(ch.A(274387307));
			}
		}

		public ObservableCollection<ViewModelBase<TItem>> Items
		{
			get { return _items; }
		}
		
		public string DisplayMemberPath
		{
			get { return _displayMemberPath; }
		}

		public bool CanRearrange { get { return _canRearrange; } }

		#region Add

		protected virtual bool CanAdd(object obj) { return true; }

		private void DoAdd(object obj)
		{
			var selectedItems = new List<TItem>();
			// With one available type there is no dialog; with none, a new TItem made by its
			// parameterless constructor is used.
			if (_allAvailableItems.Count() > 1)
			{
				var owner = obj as Window;
				var dialog = new LORRIRIA.Controls.ListSelectionDialog(_allAvailableItems, SelectionDialogTitle);
				dialog.Owner = owner;
				// Cancelling leaves selectedItems empty, so nothing is added and the last existing
				// item is selected.
				if (dialog.ShowDialog() == true)
				{
					foreach (TItem item in dialog.SelectedItems)
					{
						selectedItems.Add(item);
					}
				}
			}
			else
			{
				selectedItems.Add(_allAvailableItems.FirstOrDefault() ?? Activator.CreateInstance(typeof(TItem)) as TItem);
			}

			foreach (var selection in selectedItems)
			{
				// Order per item: create, run the subclass hook on the model, wrap it, then add
				// the wrapper.
				var newItem = CreateNewItem(selection);
				ProcessAddItem(newItem);
				var vm = GetItemVM(newItem);
				Items.Add(vm);
			}

			SelectedItem = Items.LastOrDefault();
		}

		//Common pattern of the child inheriting from TItem is enough for most extenders
		protected virtual TItem CreateNewItem(TItem selectedItem)
		{
			// Uses the runtime type of the chosen prototype, so a derived choice produces a
			// derived instance and the prototype is never added itself.
			return Activator.CreateInstance(selectedItem.GetType()) as TItem;
		}

		#endregion

		#region Remove

		protected virtual bool CanRemove(object obj)
		{
			return SelectedItem != null;
		}

		private void DoRemove(object obj)
		{
			var toRemove = SelectedItem;
			var currIndex = Items.IndexOf(SelectedItem);

			// The hook receives the model item before it leaves the collection; the wrapper is
			// disposed only after removal.
			ProcessRemoveItem(toRemove.Item);
			Items.Remove(toRemove);

			if(toRemove is IDisposable)
			{
				((toRemove as IDisposable)).Dispose();
			}

			// Example: removing C from A,B,C at index 2 selects B, the new last item; removing A
			// at index 0 selects Items[0], which is B.
			if (currIndex > Items.Count - 1 || Items.Count == 0)
			{
				SelectedItem = Items.LastOrDefault();
			}
			else
			{
				SelectedItem = Items[currIndex];
			}
		}

		#endregion

		#region Move Up

		private bool CanMoveUp(object obj)
		{
			if(SelectedItem != null)
			{
				// Relies on the cached _selectedIndex rather than searching Items.
				return _selectedIndex > 0;
			}
			return false;
		}

		private void DoMoveUp(object obj)
		{
			Move(-1);
		}

		#endregion

		#region Move Down

		private bool CanMoveDown(object obj)
		{
			if (SelectedItem != null)
			{
				return _selectedIndex < Items.Count - 1;
			}
			return false;
		}

		private void DoMoveDown(object obj)
		{
			Move(1);
		}

		#endregion

		private void Move(int modifier)
		{
			// The index is updated before the collection moves, and the hook sees old and new
			// positions first. SelectedItem keeps the same reference, so it stays selected.
			// Example: index 2 moving up gives ProcessMove(2, 1).
			var origIndex = _selectedIndex;
			_selectedIndex += modifier;
			ProcessMove(origIndex, _selectedIndex);
			Items.Move(origIndex, _selectedIndex);
		}

		#endregion

		#region Virtual Processing Functions

		protected virtual void ProcessAddItem(TItem item) { }
		protected virtual void ProcessRemoveItem(TItem item) { }
		protected virtual void ProcessMove(int oldIndex, int newIndex) { }

		#endregion

		#region Dispose Pattern

		public void Dispose()
		{
			// Only disposes the item view models; Items itself is left unchanged.
			foreach (var p in Items)
			{
				if (p is IDisposable) (p as IDisposable).Dispose();
			}
		}

		#endregion
	}
}
