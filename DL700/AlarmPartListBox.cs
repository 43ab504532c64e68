using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using VelleNix;
using LORRIRIA.Alarming;
using LORRIRIA.Email;

namespace LORRIRIA
{
    /// <summary>
    /// This class is a specialized listbox for displaying and enabling user editing of alarm conditions and actions.
    /// </summary>
    public partial class AlarmPartListBox : ListBox
    {
        private ObservableCollection<ConditionDevice> devices;
        private ObservableCollection<ConditionDevice> conditionDevices;
        private ObservableCollection<Contact> contacts;

        /// <summary>
        /// Create the control
        /// </summary>
        public AlarmPartListBox()
        {
            InitializeComponent();
            ConditionDevices = new ObservableCollection<ConditionDevice>();
            // A separate copy of the preference contacts. Contacts added here are written back
            // when a new contact is created.
            Contacts = new ObservableCollection<Contact>(Preferences.Contacts);

            CommandBindings.Add(new CommandBinding(Add, AddCommand_Executed));
            CommandBindings.Add(new CommandBinding(Remove, RemoveCommand_Executed, RemoveCommand_CanExecute));
        }

        #region Commands

        private RoutedCommand addCommand = new RoutedCommand("Add", typeof(ListBox));
        /// <summary>
        /// Gets the command that is executed to add additional item to list
        /// </summary>
        public RoutedCommand Add
        {
            get { return addCommand; }
        }

        private RoutedCommand removedCommand = new RoutedCommand("Remove", typeof(ListBox));
        /// <summary>
        /// Gets the command that is executed to remove an item from the list
        /// </summary>
        public RoutedCommand Remove
        {
            get { return removedCommand; }
        }

        #endregion Commands

        #region Public Properties

        private Dictionary<AlarmRuleAction, string> popup = new Dictionary<AlarmRuleAction, string> 
        {                
            { AlarmRuleAction.Popup, Properties.Resources.ShowOnScreenNotification }
        };

        /// <summary>
        /// A dictionary containing the value and display text for the on-screen notification action
        /// </summary>
        public Dictionary<AlarmRuleAction, string> Popup
        {
            get { return popup; }
        }

        /// <summary>
        /// A collection containing the View's core devices the user's logged into
        /// </summary>
        public ObservableCollection<ConditionDevice> Devices
        {
            get { return devices; }
            set { devices = value; }
        }

        /// <summary>
        /// A collection that contains the conditions' selected devices
        /// </summary>
        public ObservableCollection<ConditionDevice> ConditionDevices
        {
            get { return conditionDevices; }
            set { conditionDevices = value; }
        }

        /// <summary>
        /// A collection of default email contacts
        /// </summary>
        public ObservableCollection<Contact> Contacts
        {
            get { return contacts; }
            set { contacts = value; }
        }

        private Dictionary<AlarmRuleThreshold, string> thresholdValues = new Dictionary<AlarmRuleThreshold, string> 
        {                
            { AlarmRuleThreshold.Above, Properties.Resources.AboveLowercase },
            { AlarmRuleThreshold.Below, Properties.Resources.BelowLowercase },
            { AlarmRuleThreshold.ChangesBy, Properties.Resources.ChangesByLowercase }
        };

        /// <summary>
        /// A dictionary containing the possible values and display text for a condition's threshold value
        /// </summary>
        public Dictionary<AlarmRuleThreshold, string> ThresholdValues
        {
            get { return thresholdValues; }
        }

        private Dictionary<AlarmRuleThresholdInterval, string> thresholdIntervals = new Dictionary<AlarmRuleThresholdInterval, string> 
        {                
            { AlarmRuleThresholdInterval.Hours, Properties.Resources.HoursLowercase },
            { AlarmRuleThresholdInterval.Minutes, Properties.Resources.MinutesLowercase },
            { AlarmRuleThresholdInterval.Seconds, Properties.Resources.SecondsLowercase },
            { AlarmRuleThresholdInterval.Readings, Properties.Resources.ReadingsLowercase }
        };

        /// <summary>
        /// A dictionary containing the possible values and display text for a condition's threshold interval
        /// </summary>
        public Dictionary<AlarmRuleThresholdInterval, string> ThresholdIntervals
        {
            get { return thresholdIntervals; }
        }

        private Dictionary<AlarmRuleAction, string> actions = new Dictionary<AlarmRuleAction, string> 
        {                
            { AlarmRuleAction.EmailText, Properties.Resources.SendEmailText },
            { AlarmRuleAction.Execute, Properties.Resources.RunProgram },
            { AlarmRuleAction.IgnoreFurtherRules, Properties.Resources.IgnoreFurtherAlarmRules }
        };

        /// <summary>
        /// A dictionary containing the possible values and display text for a rule's actions
        /// </summary>
        public Dictionary<AlarmRuleAction, string> Actions
        {
            get { return actions; }
        }

        #endregion Public Properties
        
        /// <summary>
        /// Adds devices to the list for display
        /// </summary>
        /// <param name="devices">A list of the user's available devices for the view</param>
        public void SetDevices(IEnumerable<Device> devices)
        {
            Devices = new ObservableCollection<ConditionDevice>();
            // Only devices where IsMine() is true or COMConnected is false can be chosen in
            // conditions.
            foreach (var device in devices.Where(d => d.IsMine() || !d.COMConnected))
            {
                Devices.Add(new ConditionDevice(device));
            }
        }

        #region Event Handling Functions

        #region Commands

        /// <summary>
        /// Duplicates the supplied alarm part on the list
        /// </summary>
        private void AddCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // get alarm part being edited
            IAlarmPart original = (e.OriginalSource as FrameworkElement).DataContext as IAlarmPart;

            // create a basic clone (no conditions, device serial, rule name, etc.)
            IAlarmPart clone = original.GetBasicClone();
            // A copy of the on-screen notification action becomes an email action, because the
            // popup entry may not be removed (see RemoveCommand_CanExecute). Duplicating it would
            // create a second popup that could never be deleted.
            AlarmAction action = clone as AlarmAction;
            if (action != null && action.Action == AlarmRuleAction.Popup)
            {
                action.Action = AlarmRuleAction.EmailText;
            }

            // add the new alarm part after the original
            IList list = ItemsSource as IList;
            // Inserts right after the original. If the original is not found, IndexOf gives -1 and
            // the copy goes to index 0. ItemsSource must implement IList for this to work.
            list.Insert(list.IndexOf(original) + 1, clone);
        }

        /// <summary>
        /// Decides whether the current selected condition can be deleted,
        /// as long as it's not the only condition left for that rule
        /// </summary>
        private void RemoveCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Keeps at least one item in the list, so a rule never ends up with zero conditions or
            // actions.
            e.CanExecute = Items.Count > 1;

            AlarmAction action = (e.OriginalSource as FrameworkElement).DataContext as AlarmAction;
            if (action != null)
            {
                // The popup action can never be removed, even when other items remain.
                e.CanExecute &= action.Action != AlarmRuleAction.Popup;
            }
        }

        /// <summary>
        /// Removes the condition from the rule
        /// </summary>
        private void RemoveCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            object execute = (e.OriginalSource as FrameworkElement).DataContext;
            // Matches by reference and removes only the first occurrence. The index found in Items
            // is applied to ItemsSource, so both must list items in the same order.
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i] == execute)
                {
                    (ItemsSource as IList).RemoveAt(i);
                    return;
                }
            }
        }

        #endregion Commands

        /// <summary>
        /// Prevents the listbox from selecting items in it
        /// </summary>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // The base handler is not called. Every container is deselected and the index is
            // cleared, so items never show as selected.
            for (int i = 0; i < Items.Count; i++)
            {
                ListBoxItem container = ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem;
                if (container != null)
                {
                    container.IsSelected = false;
                }
            }

            SelectedIndex = -1;
            e.Handled = true;
        }

        /// <summary>
        /// Opens the new device input dialog when the new device option is selected
        /// </summary>
        private void cbDevices_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores selection changes raised by the initial binding before the control has
            // loaded.
            if (IsLoaded == false)
            {
                return;
            }

            ComboBox box = sender as ComboBox;
            if (box == null)
            {
                return;
            }

            AlarmCondition condition = box.DataContext as AlarmCondition;
            if (condition == null)
            {
                return;
            }

            // The element named ConditionDevices in the box's name scope is the entry that asks
            // for a new device. Any real device arrives as a ConditionDevice instead.
            if (box.SelectedItem == box.FindName("ConditionDevices"))
            {
                DeviceSelectionDialog newSerialDialog = new DeviceSelectionDialog();
                newSerialDialog.Owner = Window.GetWindow(this);
                // Keeps the previous device so it can be pruned from ConditionDevices once it has
                // been replaced.
                ConditionDevice oldCondDevice = null;
                if (condition.ConditionDevice != null)
                {
                    oldCondDevice = condition.ConditionDevice;
                    newSerialDialog.Model = condition.ConditionDevice.Device.ModelInformation.Model;
                }
        
                if (newSerialDialog.ShowDialog().Value == true)
                {
                    ConditionDevice newDevice;
                    if (newSerialDialog.UseSerial)
                    {
                        // Upper-cases with a fixed culture so the same typed serial gives the same
                        // text on every system locale.
                        newDevice = new ConditionDevice(newSerialDialog.Model,
                            newSerialDialog.Serial.ToUpper(new CultureInfo("en-us")));
                    }
                    else
                    {
                        newDevice = new ConditionDevice(newSerialDialog.Model);
                    }

                    if (condition.ConditionDevice == null || condition.ConditionDevice.Equals(newDevice) == false)
                    {
                        // add the new device to the list
                        if (Devices.Contains(newDevice) == false && ConditionDevices.Contains(newDevice) == false)
                        {
                            ConditionDevices.Add(newDevice);
                        }

                        // This assignment must come before the check below. Otherwise this
                        // condition would still count as using the old device, and the old device
                        // would never be pruned.
                        condition.ConditionDevice = newDevice;

                        // see if the old device was specified from a popup, and is not used anywhere else in this logger's rules
                        // if that's the case, remove it from the list
                        if (oldCondDevice != null && 
                            ConditionDevices.Contains(oldCondDevice) &&
                            (DataContext as AlarmRule).AlarmConditions.Any(a => a.ConditionDevice == oldCondDevice) == false)
                        {
                            // The old device is dropped only when it was a custom entry and no
                            // condition of this rule still refers to it by reference.
                            ConditionDevices.Remove(oldCondDevice);
                        }
                    }
                    
                    // Assigned whether or not the device changed, so the condition always holds
                    // the instance built from the dialog.
                    condition.ConditionDevice = newDevice;
                }
                else if (e.RemovedItems.Count > 0)
                {
                    // When the dialog is cancelled, the condition goes back to the device that was
                    // selected before.
                    condition.ConditionDevice = e.RemovedItems[0] as ConditionDevice;
                }
                else
                {
                    // When there was no earlier selection, the box is cleared so the new-device
                    // entry does not stay selected.
                    box.SelectedIndex = -1;
                }
            }
            else if (box.SelectedItem is ConditionDevice && condition.ConditionDevice != (box.SelectedItem as ConditionDevice))
            {
                condition.ConditionDevice = box.SelectedItem as ConditionDevice;
            }

            // Pushes the condition's device back into the box, so the shown selection matches the
            // model after a dialog or a cancel.
            BindingExpression be = box.GetBindingExpression(ComboBox.SelectedValueProperty);
            if (be != null)
            {
                be.UpdateTarget();
            }
        }

        /// <summary>
        /// Opens the browse dialog for an executable file
        /// </summary>
        private void Browse_Click(object sender, RoutedEventArgs e)
        {
            //open file dialog
            System.Windows.Forms.OpenFileDialog opf = new System.Windows.Forms.OpenFileDialog();
            opf.AutoUpgradeEnabled = true;
            // The filter string follows the "description|patterns" form, with patterns separated
            // by semicolons.
            opf.Filter = Properties.Resources.ExecutablesAndShortcuts + "|*.exe;*.lnk";
            opf.Title = Properties.Resources.SelectApplication;

            if (opf.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                (((sender as FrameworkElement).DataContext) as AlarmAction).ExecutablePath = opf.FileName;
            }
        }

        /// <summary>
        /// Handles updating the conditions' device collection with the original custom serials for the rule
        /// </summary>
        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);

            // SetDevices must have run before conditions are bound, because Devices is null until
            // then. Custom devices already stored on the conditions are added so the drop-down can
            // show them.
            if (ItemsSource is IEnumerable<AlarmCondition>)
            {
                foreach (var item in ItemsSource as IEnumerable<AlarmCondition>)
                {
                    if (Devices.Contains(item.ConditionDevice) == false && 
                        ConditionDevices.Contains(item.ConditionDevice) == false)
                    {
                        ConditionDevices.Add(item.ConditionDevice);
                    }
                }
            }
            // default contacts
            else if (ItemsSource is IEnumerable<AlarmAction>)
            {
                // Contacts stored on email actions but absent from the preferences are added, so
                // the combobox can display the rule's current contact.
                foreach (var item in (ItemsSource as IEnumerable<AlarmAction>).Where(
                    a => a.Action == AlarmRuleAction.EmailText && Contacts.Contains(a.Contact) == false))
                {
                    Contacts.Add(item.Contact);
                }
            }
        }

        /// <summary>
        /// Handles actions where the contact combobox state changes
        /// </summary>
        private void cbContacts_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox box = sender as ComboBox;
            if (!IsLoaded)
            {
                return;
            }

            // handle adding a new contact
            if (e.AddedItems.Count > 0 && e.AddedItems[0] is ComboBoxItem)
            {
                e.Handled = true;

                AlarmAction action = box.DataContext as AlarmAction;
                if (action == null)
                    return;

                // resets the combobox to the previous selection and operates within its own flow so it doesn't set values
                // this will revert the list to the original selection while the user selects their choice
                if (e.RemovedItems.Count > 0)
                    action.Contact = e.RemovedItems[0] as Contact;
                else
                    action.Contact = null;

                this.Dispatcher.Invoke((Action)(() =>
                {
                    ContactDialog contactAdd = new ContactDialog();
                    contactAdd.Owner = Window.GetWindow(this);
                    if (contactAdd.ShowDialog().Value == true)
                    {
                        Contacts.Add(contactAdd.Contact);
                        // Saves the enlarged list so the new contact appears in other rules and
                        // later sessions.
                        Preferences.Contacts = Contacts;
                        // The handler is detached while the new contact is assigned, so the
                        // selection change caused by this assignment does not run the handler
                        // again.
                        box.SelectionChanged -= new SelectionChangedEventHandler(cbContacts_SelectionChanged);
                        action.Contact = contactAdd.Contact;
                        box.SelectionChanged += new SelectionChangedEventHandler(cbContacts_SelectionChanged);
                    }
                }));
            }

            // Syncs the box with the action's contact after the revert or the assignment above.
            BindingExpression be = box.GetBindingExpression(ComboBox.SelectedItemProperty);
            if (be != null)
            {
                be.UpdateTarget();
            }
        }

        #endregion Event Handling Functions
    }
}
