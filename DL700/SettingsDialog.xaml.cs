/*
 * Backs the options dialog. The constructor builds the lookup tables for the combo boxes and
 * creates the view models for the tabs. LoadSettings then copies values from Settings.Default,
 * Preferences and the print settings into the controls and view models, and makes the window its
 * own binding source. On OK, the unit scales, the email-test recipients and, when its text
 * changed, the preferences folder are checked in turn; SaveSettings then writes everything back
 * and saves Settings.Default. Contacts, cleared units, cooling flags, the layout file and the
 * default statistics are written by their own handlers as soon as the user acts, not on OK.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using VelleNix.Communications;
using LORRIRIA.Email;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Printing;
using LORRIRIA.PreferenceUI;
using LORRIRIA.Properties;
using LORRIRIA.Reports.Statistics;
using LORRIRIA.Reports.Statistics.StatTypes;
using MTCommon.Extensions;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports;
using ActiproSoftware.Windows.Themes;
using System.Collections.Generic;
using ObdaLio;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for SettingsDialog.xaml
    /// </summary>
    public partial class SettingsDialog : IconlessWindow, ILogin
    {
        /// <summary>
        /// Keys are the theme names stored in Settings.Default.CurrentThemeName and values are the
        /// display text; the empty key stands for the Windows default theme.
        /// </summary>
        private Dictionary<string, string> themes;
        /// <summary>
        /// Keys and values are the same; SaveSettings applies the accent only to the Office2010 and
        /// Office2013 themes.
        /// </summary>
        private Dictionary<string, string> themeAccents;
        /// <summary>
        /// Maps each header mode to the text from its GetDescription extension, for binding since
        /// the window is its own DataContext.
        /// </summary>
        private Dictionary<ViewStateHeaderMode, string> headerModes;
        /// <summary>
        /// Maps each time format to its enum name for display.
        /// </summary>
        private Dictionary<TimeFormat, string> timeFormats;
        /// <summary>
        /// Set by txtPrefDir_TextChanged when the folder text differs from the stored PrefDir; when
        /// true, btnOK_Click validates the folder and asks to close the application.
        /// </summary>
        private bool showPrefWarning;
        /// <summary>
        /// Shared with the Units tab as its DataContext; it is assigned back to Preferences.Units
        /// on save and when units are cleared.
        /// </summary>
        private ObservableCollection<UnitItem> units;
        /// <summary>
        /// Working copy bound to lstContacts; each add, edit or remove stores a deep copy of it in
        /// Preferences.Contacts straight away.
        /// </summary>
        private ObservableCollection<Contact> contacts;

        public Dictionary<ViewStateHeaderMode, string> HeaderModes
        {
            get { return headerModes; }
        }

        public Dictionary<string, string> Themes
        {
            get { return themes; }
        }

        public Dictionary<string, string> ThemeAccents
        {
            get { return themeAccents; }
        }

        public Dictionary<TimeFormat, string> TimeFormats
        {
            get { return timeFormats; }
        }

        /// <summary>
        /// Gets the Communications Preferences ViewModel
        /// </summary>
        public CommunicationsPrefsVM CVM { get; private set; }

        /// <summary>
        /// Gets the Interop Preferences ViewModel
        /// </summary>
        public InteropVM IVM { get; private set; }

        /// <summary>
        /// Gets the Alarm Acknowledgement Comment Template ViewModel
        /// </summary>
        public AlarmAcknowledgementCommentTemplateVM AVM { get; private set; }

        /// <summary>
        /// Gets the Cloud ViewModel
        /// </summary>
        public CloudVM CloudVM { get; private set; }

        /// <summary>
        /// Gets the Email Test Notification Settings View Model
        /// </summary>
        public EmailTestNotificationSettingsVM EmailTestSettingsVM { get; private set; }

        /// <summary>
        /// Gets the print settings used for graph reports
        /// </summary>
        public PrintSettingsViewModel GraphPrintSettingsVM { get; private set; }

        /// <summary>
        /// Gets the print settings used for grid reports
        /// </summary>
        public PrintSettingsViewModel GridPrintSettingsVM { get; private set; }

        /// <summary>
        /// Gets the print settings used for statistics reports
        /// </summary>
        public PrintSettingsViewModel StatisticsPrintSettingsVM { get; private set; }

        /// <summary>
        /// Gets or sets if the summary legend should be included when printing reports
        /// </summary>
        public bool ShowLegend { get; set; }

        /// <summary>
        /// Creates the options dialog with the view models of its tabs and loads the user settings into it
        /// </summary>
        public SettingsDialog()
        {
            // A leading empty key is added before the enum names and shown as "Windows". For
            // example, for an enum holding Office2010 the result is {"" → "Windows", "Office2010"
            // → "Office2010", ...}. SaveSettings treats an empty or whitespace name as no theme.
            themes = new[] { string.Empty }.Concat(Enum.GetNames(typeof(ThemeName))).ToDictionary(a => a, a => a.Length == 0 ? "Windows" : a);
            themeAccents = new[] { "Blue", "Silver", "Black" }.ToDictionary(a => a, a => a);
            headerModes = Enum.GetValues(typeof(ViewStateHeaderMode)).Cast<ViewStateHeaderMode>().ToDictionary(a => a, a => a.GetDescription());
            timeFormats = Enum.GetValues(typeof(TimeFormat)).Cast<TimeFormat>().ToDictionary(a => a, a => a.ToString());
            // One view service is shared by the cloud and email-test view models.
            var service = new ViewService(this);
            CVM = new CommunicationsPrefsVM();
            IVM = new InteropVM();
            AVM = new AlarmAcknowledgementCommentTemplateVM();
            // The window is passed in as well; CloudVM is disposed when OK completes or Cancel is
            // clicked.
            CloudVM = new CloudVM(service, this);
            EmailTestSettingsVM = new EmailTestNotificationSettingsVM(service);
            // Must come before LoadSettings, which writes to named controls that only exist after
            // InitializeComponent.
            InitializeComponent();
            LoadSettings();
        }

        /// <summary>
        /// Loads user settings
        /// </summary>
        private void LoadSettings()
        {
            // The field and the Units tab hold the same collection object returned by
            // Preferences.Units, so edits in the tab change the field's items.
            tabUnits.DataContext = units = Preferences.Units;
            // A deep copy, so edits in the list do not change the stored contacts until a handler
            // writes them back.
            lstContacts.ItemsSource = contacts = Preferences.Contacts.DeepCopy();
            txtPrefDir.Text = Settings.Default.PrefDir;
            txtAlarmLogDir.Text = Settings.Default.AlarmLogDir;
            // SelectedValue is matched against the keys of the themes and accents dictionaries.
            comboTheme.SelectedValue = Settings.Default.CurrentThemeName;
            comboThemeAccent.SelectedValue = Settings.Default.CurrentThemeAccent;
            var password = Settings.Default.SMTPPassword;
            // PassE tells whether the stored password is encrypted. A value stored while it is
            // false is shown as is. SaveSettings always encrypts and sets PassE to true.
            if (Settings.Default.PassE)
            {
                password = password.Decrypt();
            }
            txtSMTPPassword.Password = password;
            (Settings.Default.PreserveFolderStructure ? cbiPreserveFolderStructure : cbiImportSingleFolder).IsSelected = true;
            LoadGraphSettings();
            // The label information can supply view types for the logged-out and logged-in cloud
            // areas. Each non-null type is created through Activator.CreateInstance, which needs a
            // public parameterless constructor; a null type leaves that area unchanged.
            var cloudInfo = PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo;
            if (cloudInfo.LoginDetailsView != null)
                CloudLoggedOutContent.Content = Activator.CreateInstance(cloudInfo.LoginDetailsView);
            if (cloudInfo.AccountDetailsView != null)
                CloudLoggedInContent.Content = Activator.CreateInstance(cloudInfo.AccountDetailsView);
            // The setting holds an LCID, which SaveSettings writes. The match is on the two-letter
            // language name only, so a stored de-AT selects a supported "de" culture; with no
            // match, English is used.
            var configCulture = new CultureInfo(Settings.Default.Culture);
            var culture = LocalizationHelpers.SupportedCultures.FirstOrDefault(a => a.TwoLetterISOLanguageName.Equals(configCulture.TwoLetterISOLanguageName, StringComparison.InvariantCultureIgnoreCase)) ?? new CultureInfo("en");
            comboLanguages.SelectedValue = culture;
            // Each tab's view model reads its own stored values.
            CVM.LoadSettings();
            IVM.LoadSettings();
            CloudVM.LoadSettings();
            EmailTestSettingsVM.LoadSettings();

            var printSettings = Preferences.PrintSettings;
            ShowLegend = printSettings.ShowLegend;
            // The grid and statistics view models are given the graph view model's
            // AvailablePageSizes, so all three use that one list.
            GraphPrintSettingsVM = new PrintSettingsViewModel(printSettings.GetSettings(ReportType.Graph));
            GridPrintSettingsVM = new PrintSettingsViewModel(printSettings.GetSettings(ReportType.Grid), GraphPrintSettingsVM.AvailablePageSizes);
            StatisticsPrintSettingsVM = new PrintSettingsViewModel(printSettings.GetSettings(ReportType.Statistics), GraphPrintSettingsVM.AvailablePageSizes);

            // Assigned last, so the window's bindings first read their properties after every view
            // model above has been created.
            DataContext = this;
        }

        /// <summary>
        /// Loads the graph settings that the Graph tab's controls show without a binding
        /// </summary>
        private void LoadGraphSettings()
        {
            // The stored int is a set of GraphNamingInclude bits, and each check box shows one
            // bit. For example, a value holding only Type and Serial checks just those two boxes.
            var include = (GraphNamingInclude)Settings.Default.GraphNamingInclude;
            cbTitleDeviceType.IsChecked = include.HasFlag(GraphNamingInclude.Type);
            cbTitleSerial.IsChecked = include.HasFlag(GraphNamingInclude.Serial);
            cbTitleDeviceID.IsChecked = include.HasFlag(GraphNamingInclude.ID);
            cbTitleDLDate.IsChecked = include.HasFlag(GraphNamingInclude.DownloadDate);
            // GridBG is a System.Drawing.Color. It is copied channel by channel into a WPF brush
            // for the picker; SaveSettings does the reverse.
            var gridBG = Settings.Default.GridBG;
            btnGraphBGColor.SelectedColor = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(gridBG.A, gridBG.R, gridBG.G, gridBG.B));
        }

        /// <summary>
        /// Saves user settings
        /// </summary>
        private void SaveSettings()
        {
            Settings.Default.AlarmLogDir = txtAlarmLogDir.Text;
            // Always stored encrypted, with PassE set so LoadSettings decrypts it next time.
            Settings.Default.SMTPPassword = txtSMTPPassword.Password.Encrypt();
            Settings.Default.PassE = true;
            Settings.Default.PreserveFolderStructure = cbiPreserveFolderStructure.IsSelected;
            // Rebuilds the bit set from the check boxes. A box that is unchecked or indeterminate
            // (null) fails the == true test and adds no bit.
            Settings.Default.GraphNamingInclude = (int)((cbTitleDeviceType.IsChecked == true ? GraphNamingInclude.Type : 0) | (cbTitleSerial.IsChecked == true ? GraphNamingInclude.Serial : 0)
                | (cbTitleDeviceID.IsChecked == true ? GraphNamingInclude.ID : 0) | (cbTitleDLDate.IsChecked == true ? GraphNamingInclude.DownloadDate : 0));
            var graphBG = btnGraphBGColor.SelectedColor.Color;
            Settings.Default.GridBG = System.Drawing.Color.FromArgb(graphBG.A, graphBG.R, graphBG.G, graphBG.B);
            // With no selection the name is null, which is handled by the branch below like an
            // empty name.
            var currentTheme = comboTheme.SelectedValue?.ToString();
            Settings.Default.CurrentThemeName = currentTheme;
            // The empty key means the Windows default theme: -1 is stored and the theme manager's
            // theme is cleared.
            if (string.IsNullOrWhiteSpace(currentTheme))
            {
                Settings.Default.CurrentTheme = -1;
                ThemeManager.CurrentTheme = null;
            }
            else
            {
                // Enum.Parse throws for a name that is not a ThemeName member. The themes
                // dictionary only offers enum names besides the empty key.
                ThemeName theme = (ThemeName)Enum.Parse(typeof(ThemeName), currentTheme);
                var accent = comboThemeAccent.SelectedValue?.ToString();
                Settings.Default.CurrentThemeAccent = accent;
                Settings.Default.CurrentTheme = (int)theme;

                // These two themes take the accent appended to the name, for example "Office2010"
                // + "Blue" gives "Office2010Blue". Other themes use the bare name, though the
                // accent is still stored.
                if (theme == ThemeName.Office2010 || theme == ThemeName.Office2013)
                {
                    ThemeManager.CurrentTheme = currentTheme + accent;
                }
                else
                {
                    ThemeManager.CurrentTheme = currentTheme;
                }
            }

            //Save Units
            Preferences.Units = units;
            
            //Save Culture
            var selectedCulture = comboLanguages.SelectedValue as CultureInfo;
            // When no language is selected, the stored culture is left as it was.
            if (selectedCulture != null)
            {
                Settings.Default.Culture = selectedCulture.LCID;
            }
            // Each tab's view model writes back its own values.
            CVM.SaveChanges();
            IVM.SaveChanges();
            CloudVM.SaveChanges();
            EmailTestSettingsVM.SaveChanges();

            Preferences.AlarmCommentTemplates = AVM.Items;

            // Reads the print settings, updates the legend flag and the options for each of the
            // three report types, then assigns the object back to Preferences.PrintSettings.
            var printSettings = Preferences.PrintSettings;
            printSettings.ShowLegend = ShowLegend;
            printSettings.UpdateSettings(ReportType.Graph, GraphPrintSettingsVM.GetOptions());
            printSettings.UpdateSettings(ReportType.Grid, GridPrintSettingsVM.GetOptions());
            printSettings.UpdateSettings(ReportType.Statistics, StatisticsPrintSettingsVM.GetOptions());
            Preferences.PrintSettings = printSettings;

            // Writes all of the Settings.Default values changed above to storage.
            Settings.Default.Save();

            // Points realtime alarm logging at the folder that was just saved.
            RealtimeAlarming.UpdateLogPath(Settings.Default.AlarmLogDir);
        }

        /// <summary>
        /// Save settings after OK button is clicked.
        /// </summary>
        /// <param name="sender">The object this event tied to.</param>
        /// <param name="e">Parameter of the event.</param>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // The checks run in order. The first one that fails returns, leaving the dialog open
            // with nothing saved.
            if (ValidateUnitScales() == false)
            {
                return;
            }
            // Automated email testing needs at least one recipient.
            if (EmailTestSettingsVM.IsAutoTestEnabled && !EmailTestSettingsVM.Recipients.Any())
            {
                System.Windows.MessageBox.Show("You must select at least one contact in order to enable automated testing of email notification settings.", Properties.WorkflowsRes.NoRecipientSelected, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return;
            }
            // Only reached when the folder text differs from the stored PrefDir.
            if (showPrefWarning)
            {
                //confirm the folder is valid and let the user know the system must close
                //  after the preferences folder is changed.

                string srcDir = txtPrefDir.Text;
                // Ensures the stored folder ends with a separator, e.g. D:\Data becomes D:\Data\.
                if (!srcDir.EndsWith(@"\"))
                    srcDir += @"\";

                #region Validate Preference Folder
                // GetFullPath throws on a malformed path. A SecurityException gets the permission
                // message, and any other exception gets the invalid-format message.
                try
                {
                    //throws an exception on an incorrect path
                    Path.GetFullPath(srcDir);
                }
                catch (SecurityException)
                {
                    System.Windows.MessageBox.Show(OptionsRes.NoPreferencesFolderPermission, OptionsRes.InsufficientFolderPermissions,
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                catch
                {
                    System.Windows.MessageBox.Show(OptionsRes.PreferencesFolderInvalidFormat, OptionsRes.InvalidPreferencesFolder, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // A relative path is rejected even if it is well formed.
                if (!Path.IsPathRooted(srcDir))
                {
                    System.Windows.MessageBox.Show(OptionsRes.ThePreferencesFolderMustBeAFullPath, OptionsRes.InvalidPreferencesFolder, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // The folder must already exist; it is not created here.
                if (!Directory.Exists(srcDir))
                {
                    System.Windows.MessageBox.Show(OptionsRes.PreferencesFolderDoesNotExist, OptionsRes.InvalidPreferencesFolder, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // The path must be a directory and must not carry the ReadOnly attribute.
                FileAttributes attrs = File.GetAttributes(srcDir);
                if(((attrs & FileAttributes.Directory) != FileAttributes.Directory) ||
                    ((attrs & FileAttributes.ReadOnly) == FileAttributes.ReadOnly))
                {
                    System.Windows.MessageBox.Show(OptionsRes.PreferencesFolderNotAFolderOrReadOnly, OptionsRes.InvalidPreferencesFolder, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                #endregion Validate Preference Folder

                // Yes stores the new folder, saves every setting and shuts the application down.
                // No returns and leaves the dialog open with nothing saved.
                MessageBoxResult result = System.Windows.MessageBox.Show(OptionsRes.ConfirmCloseAfterPreferencesFolderChanged, OptionsRes.PreferencesFolderChanged, MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                if (result == MessageBoxResult.Yes)
                {
                    Settings.Default.PrefDir = srcDir;
                    SaveSettings();
                    System.Windows.Application.Current.Shutdown();
                }
                else
                {
                    return;
                }
            }

            SaveSettings();
            // Settings are saved before CloudVM is disposed. Setting DialogResult to true closes
            // the modal dialog.
            CloudVM.Dispose();

            this.DialogResult = true;
        }

        /// <summary>
        /// Cancels out of the dialog box
        /// </summary>
        /// <param name="sender">The object this event tied to.</param>
        /// <param name="e">Parameter of the event.</param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Reload discards Settings.Default changes not yet saved, such as a password written
            // by the email test. Changes already written to Preferences by the handlers stay.
            Settings.Default.Reload();
            CloudVM.Dispose();
        }

        #region Communication Preferences

        /// <summary>
        /// Builds the search interface flags from the two settings and applies them to CommManager
        /// at once. For example, both true gives Serial | Usb, and both false gives 0.
        /// </summary>
        private void chkInterfaceSelection_Changed(object sender, RoutedEventArgs e)
        {
            SearchInterfaces interfaceSelection = 0;
            if (Settings.Default.AllowSerialSearch)
            {
                interfaceSelection |= SearchInterfaces.Serial;
            }
            if (Settings.Default.AllowUSBSearch)
            {
                interfaceSelection |= SearchInterfaces.Usb;
            }

            CommManager.EnabledInterfaces = interfaceSelection;
        }
        #endregion

        #region Browse Button Clicked
        /// <summary>
        /// An empty result, meaning the browser was cancelled, leaves the text alone. Setting the
        /// text raises txtPrefDir_TextChanged, which updates the warning.
        /// </summary>
        private void btnBrowsePrefDir_Click(object sender, RoutedEventArgs e)
        {
            string selectedDir = SelectFolder();

            if (!String.IsNullOrWhiteSpace(selectedDir))
            {
                this.txtPrefDir.Text = selectedDir;
            }
        }

        #endregion

        #region txtPrefDir TextChange
        private void txtPrefDir_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Trailing backslashes are trimmed and case is ignored, so "C:\Prefs" and "c:\prefs\"
            // count as the same folder and show no warning.
            if (!String.Equals(txtPrefDir.Text.TrimEnd(new char[] {'\\'} ), Settings.Default.PrefDir.TrimEnd(new char[] { '\\' } ),  StringComparison.InvariantCultureIgnoreCase))
            {
                this.showPrefWarning = true;
                this.lblPrefWarning.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                this.showPrefWarning = false;
                this.lblPrefWarning.Visibility = System.Windows.Visibility.Hidden;
            }
        }
        #endregion

        private void ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Applies the theme as soon as the selection changes, using the selected item's Tag.
            // Enum.Parse throws unless that Tag is a ThemeName name.
            ThemeManager.CurrentTheme = ((ThemeName)Enum.Parse(typeof(ThemeName), ((sender as System.Windows.Controls.ComboBox).SelectedItem as ComboBoxItem).Tag.ToString())).ToString();
        }

        private void btnSetDefaultFlags_Click(object sender, RoutedEventArgs e)
        {
            // Works on a deep copy, so closing the flags dialog without accepting leaves the
            // stored flags unchanged. An empty collection is seeded with one flag, so the dialog
            // opens with an entry.
            CoolingFlagCollection defaults = Preferences.CoolingFlags.DeepCopy();
            if (defaults.Flags.Count == 0)
            {
                defaults.Flags.Add(new CoolingFlag(CoolingFlagsRes.Flag + 1, 50));
            }
            CoolingFlagsDialog flagsDlg = new CoolingFlagsDialog(defaults);
            flagsDlg.EditingDefault = true;
            // GetValueOrDefault treats a null result as not accepted.
            if (flagsDlg.ShowDialog().GetValueOrDefault())
            {
                Preferences.CoolingFlags = defaults;
            }
        }

        private void btnClearLayout_Click(object sender, RoutedEventArgs e)
        {
            // On Yes, Layout.xml in the preferences folder is deleted and saving the layout on
            // exit is turned off, so the current layout is not written back. SaveLayoutOnExit is
            // cleared even when the delete fails.
            if (System.Windows.MessageBox.Show(OptionsRes.ConfirmResetScreenLayout, OptionsRes.ConfirmResetLayout, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                if (File.Exists(Preferences.PrefDir + "Layout.xml"))
                {
                    try
                    {
                        File.Delete(Preferences.PrefDir + "Layout.xml");
                    }
                    catch (Exception ex)
                    {
                        // The error is shown only if the folder and file still exist after the
                        // exception.
                        if (Directory.Exists(Preferences.PrefDir) && File.Exists(Preferences.PrefDir + "Layout.xml"))
                        {
                            System.Windows.MessageBox.Show(string.Format(Properties.Resources.UnableToResetLayoutFormat, ex.Message), OptionsRes.UnableToResetLayout, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }
                Preferences.SaveLayoutOnExit = false;
            }
        }

        private void DefaultStats_Click(object sender, RoutedEventArgs e)
        {
            // The management dialog's result is not checked, so the edited items are always stored
            // as a deep copy once it closes.
            var statsVM = new DefaultStatisticsManagementVM();
            new ItemManagementDialog { DataContext = statsVM, Owner = this }.ShowDialog();
            Preferences.DefaultStatistics = statsVM.Items.Select(a => a.Item).DeepCopy();
        }

        #region unit scales
        /// <summary>
        /// Ensures the minimum value is less than the maximum value for applying scales to custom units.
        /// </summary>
        /// <returns></returns>
        private bool ValidateUnitScales()
        {
            // Only units with ApplyScale set are checked. The first one whose Min is not below its
            // Max (e.g. Min 10, Max 10) shows a message and returns false; any later units are not
            // checked.
            foreach (UnitItem unit in units.Where(a => a.ApplyScale))
            {
                if (unit.Min >= unit.Max)
                {
                    System.Windows.MessageBox.Show(string.Format(Properties.Resources.InvalidValueRangeMessageFormat, unit.Name), Properties.Resources.InvalidValueRange);
                    return false;
                }
            }

            return true;
        }

        private void listUnitCategories_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Resets the selection to -1, so the category list never keeps a selected item.
            this.listUnitCategories.SelectedIndex = -1;
        }

        private void btnClearUnits_Click(object sender, RoutedEventArgs e)
        {
            if (System.Windows.MessageBox.Show(OptionsRes.ConfirmClearUnitPreferences, Properties.Resources.AreYouSure, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                // Clears the units and stores the empty collection. The DataContext is set to null
                // before it is reassigned, so the tab rebinds even if Preferences.Units returns
                // the same object.
                units.Clear();
                Preferences.Units = units;
                this.tabUnits.DataContext = null;
                this.tabUnits.DataContext = units = Preferences.Units;
            }
        }
        #endregion

        #region address book
        /// <summary>
        /// Shows a dialog for adding a contact and then adds the newly created contact to the contacts list
        /// </summary>
        private void AddContact_Click(object sender, RoutedEventArgs e)
        {
            ContactDialog dialog = new ContactDialog();
            dialog.Owner = this;
            // An accepted new contact is appended and written to Preferences at once, not on OK.
            if (dialog.ShowDialog().Value)
            {
                contacts.Add(dialog.Contact);
                Preferences.Contacts = contacts.DeepCopy();
            }
        }

        /// <summary>
        /// Removes the current selected item from the contacts list
        /// </summary>
        private void RemoveContact_Click(object sender, RoutedEventArgs e)
        {
            // The selected items are copied to an array first, because removing contacts changes
            // SelectedItems while the loop runs.
            if (lstContacts.SelectedItems.Count > 0)
            {
                int selectedIndex = lstContacts.SelectedIndex;
                Contact[] selected = new Contact[lstContacts.SelectedItems.Count];
                lstContacts.SelectedItems.CopyTo(selected, 0);
                if (System.Windows.MessageBox.Show(OptionsRes.ConfirmDeleteContacts, Properties.Resources.AreYouSure, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    foreach (var c in selected)
                    {
                        contacts.Remove(c);
                    }
                    Preferences.Contacts = contacts.DeepCopy();
                    // Keeps the selection at the same position if enough items remain. For
                    // example, removing the last of three at index 2 leaves two items, so nothing
                    // is selected.
                    if (lstContacts.Items.Count > selectedIndex)
                    {
                        lstContacts.SelectedIndex = selectedIndex;
                    }
                    lstContacts.Focus();
                }
            }
        }

        /// <summary>
        /// Handler to allow user to double click on contact to allow them to edit it.
        /// </summary>
        /// <param name="sender">The object this event tied to.</param>
        /// <param name="e">Parameter of the event.</param>
        private void ContactItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only a left-button double click opens the editor.
            if (e.ChangedButton != MouseButton.Left)
            {
                return;
            }

            EditContact();
        }

        /// <summary>
        /// Shows a dialog to edit the selected contact and then updates the contacts list if the user 
        /// saves their changes, otherwise nothing happens.
        /// </summary>
        private void EditContact_Click(object sender, RoutedEventArgs e)
        {
            EditContact();
        }

        /// <summary>
        /// The list index is used as an index into contacts, because contacts is the list's
        /// ItemsSource. On accept, that entry is replaced and stored. On cancel, the list is
        /// rebuilt from a fresh copy of Preferences.Contacts, dropping any change the dialog made
        /// to the contact object it was given, and the selection is restored.
        /// </summary>
        private void EditContact()
        {
            int selectedIndex = lstContacts.SelectedIndex;
            if (selectedIndex >= 0)
            {                
                ContactDialog dialog = new ContactDialog(contacts[selectedIndex]);
                dialog.Owner = this;
                if (dialog.ShowDialog().Value)
                {
                    contacts[selectedIndex] = dialog.Contact;
                    lstContacts.Items.Refresh();
                    Preferences.Contacts = contacts.DeepCopy();
                }
                else
                {
                    lstContacts.ItemsSource = contacts = Preferences.Contacts.DeepCopy();
                    lstContacts.SelectedIndex = selectedIndex;
                }
            }
        }

        #endregion

        #region Graph Preference Changes
        private void btnGraphReset_Click(object sender, RoutedEventArgs e)
        {
            if(System.Windows.MessageBox.Show(OptionsRes.ConfirmResetGraphSettings, Properties.Resources.AreYouSure, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                // Each graph setting is reset to the default value from its property metadata,
                // parsed from text. GridBG goes through Color.FromName, so its default must be a
                // color name. The values are saved at once, and the check boxes and color picker
                // are then reloaded.
                Settings.Default.TimeFormat = Int32.Parse(Settings.Default.Properties["TimeFormat"].DefaultValue.ToString());
                Settings.Default.TimeUTC = Boolean.Parse(Settings.Default.Properties["TimeUTC"].DefaultValue.ToString());
                Settings.Default.ShowTimeZone = Boolean.Parse(Settings.Default.Properties["ShowTimeZone"].DefaultValue.ToString());
                Settings.Default.GraphTitleNamingMethod = Int32.Parse(Settings.Default.Properties["GraphTitleNamingMethod"].DefaultValue.ToString());
                Settings.Default.GraphNamingInclude = Int32.Parse(Settings.Default.Properties["GraphNamingInclude"].DefaultValue.ToString());
                Settings.Default.GridBG = System.Drawing.Color.FromName(Settings.Default.Properties["GridBG"].DefaultValue.ToString());
                Settings.Default.LineThickness = Int32.Parse(Settings.Default.Properties["LineThickness"].DefaultValue.ToString());

                Settings.Default.Save();
                LoadGraphSettings();
            }
        }
        #endregion

        private void btnAbout_Click(object sender, RoutedEventArgs e)
        {
            // Shows the About box modally, owned by this window.
            var dialog = new AboutDialog();
            dialog.Owner = this;
            dialog.ShowDialog();
        }

        #region email
        private void btnTestEmailSettings_Click(object sender, RoutedEventArgs e)
        {
            // Writes the typed password, encrypted, into Settings.Default before the test.
            // Cancel's Reload discards it unless OK saves it.
            Settings.Default.SMTPPassword = txtSMTPPassword.Password.Encrypt();
            Settings.Default.PassE = true;

            //show the custom input dialog to allow the user to enter an email
            var overrideCursor = System.Windows.Input.Mouse.OverrideCursor;
            InputDialog dlg = new InputDialog(Properties.Resources.SendEmailToColon, OptionsRes.TestEmail);

            if (dlg.ShowDialog() == true)
            {
				try
				{
					// The text entered by the user is passed unchanged to EmailHelper.Send as the
					// recipient list.
					var toAddressList = dlg.Input;

					// The cursor that was in effect before the send is restored in the finally
					// block, whether the send succeeds or throws.
					System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
					EmailHelper.Send(toAddressList, OptionsRes.TestEmail, OptionsRes.SuccessfulEmailSettingsSetupEmailMessage, false);
				}
				catch (Exception ex)
				{
					// A failure shows the inner exception message and returns, so the success
					// message is skipped.
					System.Windows.MessageBox.Show(string.Format(OptionsRes.TestEmailCouldNotBeSentFormat, ex.GetInnerMessage()), OptionsRes.TestEmailFailed, MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}
				finally
				{
					System.Windows.Input.Mouse.OverrideCursor = overrideCursor;
				}

				System.Windows.MessageBox.Show(OptionsRes.TestEmailSentSuccessfully);
            }
        }
        #endregion

        private void btnBrowseAlarmLogDir_Click(object sender, RoutedEventArgs e)
        {
            string selectedDir = SelectFolder();
            if (!String.IsNullOrWhiteSpace(selectedDir))
            {
                txtAlarmLogDir.Text = selectedDir;
            }
        }

        /// <summary>
        /// Keeps reopening the folder browser while the chosen folder has the ReadOnly attribute.
        /// It returns the chosen path, or an empty string when the user cancels.
        /// </summary>
        private string SelectFolder()
        {
            System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
            dlg.Description = Properties.Resources.SelectFolder;
            dlg.ShowNewFolderButton = true;

            bool validChoice = true;
            string path = String.Empty;
            do
            {
                validChoice = true;
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    path = dlg.SelectedPath;
                    if ((new DirectoryInfo(path).Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        validChoice = false;
                        System.Windows.MessageBox.Show(OptionsRes.SelectedFolderIsReadOnly);
                    }
                }
                else
                {
                    path = String.Empty;
                    break;
                }
            } while (!validChoice);

            return path;
        }

        #region ILogin

        /// <summary>
        /// ILogin member; it reads the txtPassword box, not the SMTP password box.
        /// </summary>
        public string GetPassword()
        {
            return txtPassword.Password;
        }

        /// <summary>
        /// ILogin member; it empties the txtPassword box.
        /// </summary>
        public void ClearPassword()
        {
            txtPassword.Password = String.Empty;
        }
        #endregion
    }
}
