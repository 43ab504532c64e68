/*
 * Builds the ribbon commands for the device views and the view model that backs a device list.
 * DeviceCommands creates each RibbonCommand lazily on first read of its property and caches it in
 * a static field, so every later read returns the same instance. On creation a command can get key
 * gestures, localized text bindings and, for the cloud commands, icon URIs taken from the private
 * label settings at that moment. DeviceEqualityComparer lets Device sets and LINQ filters match
 * devices through Device.Equals and a hash of serial number and name. DeviceListVM holds the
 * device list, the selection and a command list, and raises change notifications when any of them
 * is replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using ActiproSoftware.Windows.Controls.Ribbon;
using LORRIRIA.Helper_Classes;
using System.Collections.ObjectModel;
using VelleNix;
using MTCommon;
using System.Collections.Specialized;

namespace LORRIRIA
{
    /// <summary>
    /// Contains the commands that can be called from the Device Ribbon
    /// </summary>
    public static class DeviceCommands
    {
        #region Member Variables

        /// <summary>
        /// Backing field for DefaultStart. Like every field in this region, it stays null until its
        /// property is first read and then holds the one shared instance.
        /// </summary>
        private static RibbonCommand defaultStart;
        private static RibbonCommand customStart;
        private static RibbonCommand quickStart;
        private static RibbonCommand realtimeStart;
        private static RibbonCommand batchStart;
        private static RibbonCommand stop;
        private static RibbonCommand download;
        private static RibbonCommand reset;
        private static RibbonCommand properties;
        private static RibbonCommand applyEngineeringUnit;
        private static RibbonCommand lcdScreenshot;
        private static RibbonCommand programSerial;
        private static RibbonCommand updateFirmwareManual;
        private static RibbonCommand writePressureCoefficients;
        private static RibbonCommand zeroAir;
        private static RibbonCommand zeroCO2;
        private static RibbonCommand performBatteryPassivationTest;
        private static RibbonCommand claim;
        private static RibbonCommand release;
        private static RibbonCommand locate;
        private static RibbonCommand cloudAddDevice;
        private static RibbonCommand cloudRemoveDevice;
        private static RibbonCommand cloudViewData;
        private static RibbonCommand cloudDownloadData;

        #endregion

        #region Properties

        public static RibbonCommand DefaultStart
        {
            get
            {
                // The null check makes creation happen once. Later reads skip the whole block, so
                // gestures and bindings are never added twice.
                if (defaultStart == null)
                {
                    // The first argument is the resource key of the command text. The fourth and
                    // fifth are resource names; CustomStart reuses the same pair.
                    defaultStart = new RibbonCommand("Command_DefaultStartText", typeof(Ribbon), string.Empty, "DefaultStart_Description", "LoggingIconPath", string.Empty);
                    // Binds the localized string under the given key to the property named by the
                    // third argument. Here only the tooltip title is bound, and no key gesture is
                    // added.
                    LocalizationHelpers.BindLocalizedStringToObject(defaultStart, "Command_DefaultStartText", "ToolTipTitle");
                }

                return defaultStart;
            }
        }

        public static RibbonCommand CustomStart
        {
            get
            {
                if (customStart == null)
                {
                    customStart = new RibbonCommand("Command_CustomStartText", typeof(Ribbon), string.Empty, "DefaultStart_Description", "LoggingIconPath", string.Empty);
                    // Each logging command shares Control with D as the first key and differs only
                    // by the second key: S here, then Q, R, B and P for QuickStart, RealtimeStart,
                    // BatchStart and Stop. A new logging shortcut must pick an unused second key,
                    // or it clashes with one of these.
                    customStart.InputGestures.Add(new MultiKeyGesture(new List<System.Windows.Input.Key> { Key.D, Key.S }, ModifierKeys.Control));
                    LocalizationHelpers.BindLocalizedStringToObject(customStart, "Command_CustomStartText", "ToolTipTitle");
                    // All the logging commands bind the same shortcut resource key to
                    // InputGestureText, so the shortcut text shown is shared and not per-command.
                    LocalizationHelpers.BindLocalizedStringToObject(customStart, "Command_KeyboardShortcut_Logging", "InputGestureText");
                    // The Text binding uses the mini menu key. This differs from the tooltip key
                    // bound just above.
                    LocalizationHelpers.BindLocalizedStringToObject(customStart, "Minimenu_CustomStart", "Text");
                }

                return customStart;
            }
        }

        public static RibbonCommand QuickStart
        {
            get
            {
                if (quickStart == null)
                {
                    // The constructor key QuickStart_Text differs from the Command_QuickStartText
                    // key bound to the tooltip. The two strings can therefore show different
                    // wording.
                    quickStart = new RibbonCommand("QuickStart_Text", typeof(Ribbon), string.Empty, "QuickStart_Description", "LoggingIconPath", string.Empty);
                    quickStart.InputGestures.Add(new MultiKeyGesture(new List<System.Windows.Input.Key> { Key.D, Key.Q }, ModifierKeys.Control));
                    LocalizationHelpers.BindLocalizedStringToObject(quickStart, "Command_QuickStartText", "ToolTipTitle");
                    LocalizationHelpers.BindLocalizedStringToObject(quickStart, "Command_KeyboardShortcut_Logging", "InputGestureText");
                    LocalizationHelpers.BindLocalizedStringToObject(quickStart, "Minimenu_QuickStart", "Text");
                }

                return quickStart;
            }
        }

        public static RibbonCommand RealtimeStart
        {
            get
            {
                if (realtimeStart == null)
                {
                    // RealtimeIconPath appears in both the fourth and fifth arguments, so both
                    // slots name the same resource.
                    realtimeStart = new RibbonCommand("RealTimeStart_Text", typeof(Ribbon), string.Empty, "RealtimeIconPath", "RealtimeIconPath", string.Empty);
                    realtimeStart.InputGestures.Add(new MultiKeyGesture(new List<System.Windows.Input.Key> { Key.D, Key.R }, ModifierKeys.Control));
                    LocalizationHelpers.BindLocalizedStringToObject(realtimeStart, "Command_RealtimeText", "ToolTipTitle");
                    LocalizationHelpers.BindLocalizedStringToObject(realtimeStart, "Command_KeyboardShortcut_Logging", "InputGestureText");
                    LocalizationHelpers.BindLocalizedStringToObject(realtimeStart, "Minimenu_RealtimeStart", "Text");
                }

                return realtimeStart;
            }
        }

        public static RibbonCommand BatchStart
        {
            get
            {
                if (batchStart == null)
                {
                    // BatchStart has its own description and icon resource names instead of
                    // reusing the logging ones.
                    batchStart = new RibbonCommand("BatchStart_Text", typeof(Ribbon), string.Empty, "BatchStart_Description", "BatchStart_IconPath", string.Empty);
                    batchStart.InputGestures.Add(new MultiKeyGesture(new List<System.Windows.Input.Key> { Key.D, Key.B }, ModifierKeys.Control));
                    LocalizationHelpers.BindLocalizedStringToObject(batchStart, "Command_BatchStartText", "ToolTipTitle");
                    LocalizationHelpers.BindLocalizedStringToObject(batchStart, "Command_KeyboardShortcut_Logging", "InputGestureText");
                    LocalizationHelpers.BindLocalizedStringToObject(batchStart, "Minimenu_BatchStart", "Text");
                }

                return batchStart;
            }
        }


        public static RibbonCommand Stop
        {
            get
            {
                if (stop == null)
                {
                    // Stop shares the Control+D prefix with the start commands and uses P as its
                    // second key.
                    stop = new RibbonCommand("Stop_Text", typeof(Ribbon), string.Empty, "Stop_Description", "StopIconPath", string.Empty);
                    stop.InputGestures.Add(new MultiKeyGesture(new List<System.Windows.Input.Key> { Key.D, Key.P }, ModifierKeys.Control));
                    LocalizationHelpers.BindLocalizedStringToObject(stop, "Command_StopText", "ToolTipTitle");
                    LocalizationHelpers.BindLocalizedStringToObject(stop, "Command_KeyboardShortcut_Logging", "InputGestureText");
                    LocalizationHelpers.BindLocalizedStringToObject(stop, "Minimenu_Stop", "Text");
                }

                return stop;
            }
        }

        public static RibbonCommand Download
        {
            get
            {
                if (download == null)
                {
                    download = new RibbonCommand("Minimenu_Download", typeof(Ribbon), string.Empty, "DownloadDataIconPath", "DownloadDataIconPath", string.Empty);
                    // Download uses a plain single-chord KeyGesture (Control+R) rather than the
                    // two-key MultiKeyGesture the start and stop commands use.
                    download.InputGestures.Add(new System.Windows.Input.KeyGesture(Key.R, ModifierKeys.Control));
                    LocalizationHelpers.BindLocalizedStringToObject(download, "Command_DownloadText", "ToolTipTitle");
                    LocalizationHelpers.BindLocalizedStringToObject(download, "Command_KeyboardShortcut_Logging", "InputGestureText");
                    LocalizationHelpers.BindLocalizedStringToObject(download, "Minimenu_Download", "Text");
                }

                return download;
            }
        }

        public static RibbonCommand Reset
        {
            get
            {
                if (reset == null)
                {
                    // Reset gets no key gesture, yet it still binds the shared shortcut text
                    // resource to InputGestureText.
                    reset = new RibbonCommand("Minimenu_Reset", typeof(Ribbon), string.Empty, "Reset_Description", "ResetIconPath", string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(reset, "Command_ResetText", "ToolTipTitle");
                    LocalizationHelpers.BindLocalizedStringToObject(reset, "Command_KeyboardShortcut_Logging", "InputGestureText");
                    LocalizationHelpers.BindLocalizedStringToObject(reset, "Minimenu_Reset", "Text");
                }

                return reset;
            }
        }

        public static RibbonCommand Properties
        {
            get
            {
                if (properties == null)
                {
                    properties = new RibbonCommand("Minimenu_Properties", typeof(Ribbon), string.Empty, "PropertiesIconPath", "PropertiesIconPath", string.Empty);
                    properties.InputGestures.Add(new System.Windows.Input.KeyGesture(Key.I, ModifierKeys.Control));
                    LocalizationHelpers.BindLocalizedStringToObject(properties, "Command_PropertiesText", "ToolTipTitle");
                    LocalizationHelpers.BindLocalizedStringToObject(properties, "Command_KeyboardShortcut_Logging", "InputGestureText");
                    LocalizationHelpers.BindLocalizedStringToObject(properties, "Minimenu_Properties", "Text");
                }

                return properties;
            }
        }

        public static RibbonCommand ApplyEngineeringUnit
        {
            get
            {
                if (applyEngineeringUnit == null)
                {
                    // Here the key Minimenu_ApplyEU is also bound to InputGestureText below, in
                    // place of the shared shortcut text resource.
                    applyEngineeringUnit = new RibbonCommand("Minimenu_ApplyEU", typeof(Ribbon), string.Empty, "ApplyEUPath_Small", "ApplyEUPath_Large", string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(applyEngineeringUnit, "Command_ApplyEngineeringUnitText", "ToolTipTitle");
                    LocalizationHelpers.BindLocalizedStringToObject(applyEngineeringUnit, "Minimenu_ApplyEU", "InputGestureText");
                }

                return applyEngineeringUnit;
            }
        }

        public static RibbonCommand LCDScreenshot
        {
            get
            {
                if (lcdScreenshot == null)
                {
                    // All four string arguments after the owner type are empty, so this command
                    // gets no label or icon resources through the constructor.
                    lcdScreenshot = new RibbonCommand("Minimenu_LCDScreenshot", typeof(Ribbon), string.Empty, string.Empty, string.Empty, string.Empty);
                    // The binding reads the LCDScreenshot property instead of the field. This
                    // works only because the field was assigned on the line above: the re-entrant
                    // getter finds it non-null and returns it. Moving the assignment after these
                    // calls would recurse without end.
                    LocalizationHelpers.BindLocalizedStringToObject(LCDScreenshot, "Minimenu_LCDScreenshot", "ToolTipTitle");
                    LocalizationHelpers.BindLocalizedStringToObject(LCDScreenshot, "Minimenu_LCDScreenshot", "InputGestureText");
                }

                return lcdScreenshot;
            }
        }

        public static RibbonCommand ProgramSerial
        {
            get
            {
                if (programSerial == null)
                {
                    // Like LCDScreenshot, this command has no icons. The same key feeds its
                    // tooltip title and InputGestureText.
                    programSerial = new RibbonCommand("Minimenu_ProgramSerial", typeof(Ribbon), string.Empty, string.Empty, string.Empty, string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(programSerial, "Minimenu_ProgramSerial", "ToolTipTitle");
                    LocalizationHelpers.BindLocalizedStringToObject(programSerial, "Minimenu_ProgramSerial", "InputGestureText");
                }

                return programSerial;
            }
        }

        public static RibbonCommand UpdateFirmwareManual
        {
            get
            {
                if (updateFirmwareManual == null)
                {
                    // The manual firmware command uses one key for its tooltip title and its
                    // InputGestureText, and has no icons.
                    updateFirmwareManual = new RibbonCommand("Minimenu_ManualFirmwareUp", typeof(Ribbon), string.Empty, string.Empty, string.Empty, string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(updateFirmwareManual, "Minimenu_ManualFirmwareUp", "ToolTipTitle");
                    LocalizationHelpers.BindLocalizedStringToObject(updateFirmwareManual, "Minimenu_ManualFirmwareUp", "InputGestureText");
                }

                return updateFirmwareManual;
            }
        }

        public static RibbonCommand WritePressureCoefficients
        {
            get
            {
                if (writePressureCoefficients == null)
                {
                    // The four device menu commands below pass their text key as the third
                    // constructor argument and bind no localized strings afterward. Their
                    // displayed text depends only on what the constructor does with these keys.
                    writePressureCoefficients = new RibbonCommand("MT_DL2000_Menu_WritePressureCoefficients", typeof(Ribbon), "MT_DL2000_Menu_WritePressureCoefficients_Label", string.Empty, string.Empty, string.Empty);
                }

                return writePressureCoefficients;
            }
        }

        public static RibbonCommand ZeroAir
        {
            get
            {
                if (zeroAir == null)
                {
                    // The constructor key names both air and CO2, while the third argument names
                    // air only.
                    zeroAir = new RibbonCommand("MT_DL2000_Menu_ZeroAirCo2", typeof(Ribbon), "MT_DL2000_Menu_ZeroAir", string.Empty, string.Empty, string.Empty);
                }

                return zeroAir;
            }
        }

        public static RibbonCommand ZeroCO2
        {
            get
            {
                if (zeroCO2 == null)
                {
                    // The same key is passed as both the first and the third argument.
                    zeroCO2 = new RibbonCommand("MT_DL2000_Menu_ZeroCo2", typeof(Ribbon), "MT_DL2000_Menu_ZeroCo2", string.Empty, string.Empty, string.Empty);
                }

                return zeroCO2;
            }
        }

        public static RibbonCommand PerformBatteryPassivationTest
        {
            get
            {
                if (performBatteryPassivationTest == null)
                {
                    // Like WritePressureCoefficients, this uses a separate _Label key in the third
                    // argument and no icons.
                    performBatteryPassivationTest = new RibbonCommand("MT_DL2000_Menu_BatteryPassivationTest", typeof(Ribbon), "MT_DL2000_Menu_BatteryPassivationTest_Label", string.Empty, string.Empty, string.Empty);
                }

                return performBatteryPassivationTest;
            }
        }

        public static RibbonCommand Claim
        {
            get
            {
                if (claim == null)
                {
                    // Claim, Release and Locate take their icon resource names in ExtraSmall/Large
                    // pairs and bind tooltip, shortcut text and mini menu text the same way the
                    // logging commands do.
                    claim = new RibbonCommand("Minimenu_Claim", typeof(Ribbon), string.Empty, "Command_Icon_Claim_ExtraSmall", "Command_Icon_Claim_Large", string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(claim, "Command_ClaimText", "ToolTipTitle");
                    LocalizationHelpers.BindLocalizedStringToObject(claim, "Command_KeyboardShortcut_Logging", "InputGestureText");
                    LocalizationHelpers.BindLocalizedStringToObject(claim, "Minimenu_Claim", "Text");
                }

                return claim;
            }
        }

        public static RibbonCommand Release
        {
            get
            {
                if (release == null)
                {
                    // Release follows the same construction and binding pattern as Claim.
                    release = new RibbonCommand("Minimenu_Release", typeof(Ribbon), string.Empty, "Command_Icon_Release_ExtraSmall", "Command_Icon_Release_Large", string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(release, "Command_ReleaseText", "ToolTipTitle");
                    LocalizationHelpers.BindLocalizedStringToObject(release, "Command_KeyboardShortcut_Logging", "InputGestureText");
                    LocalizationHelpers.BindLocalizedStringToObject(release, "Minimenu_Release", "Text");
                }

                return release;
            }
        }

        public static RibbonCommand Locate
        {
            get
            {
                if (locate == null)
                {
                    // Locate follows the same pattern, with its own icon and text keys.
                    locate = new RibbonCommand("Minimenu_Locate", typeof(Ribbon), string.Empty, "Command_Icon_Locate_ExtraSmall", "Command_Icon_Locate_Large", string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(locate, "Command_LocateText", "ToolTipTitle");
                    LocalizationHelpers.BindLocalizedStringToObject(locate, "Command_KeyboardShortcut_Logging", "InputGestureText");
                    LocalizationHelpers.BindLocalizedStringToObject(locate, "Minimenu_Locate", "Text");
                }

                return locate;
            }
        }

        public static RibbonCommand CloudAddDevice
        {
            get
            {
                if (cloudAddDevice == null)
                {
                    // Both paths stay empty unless the private label settings report a cloud
                    // service. The command is then built with no icon.
                    string smallImagePath = string.Empty;
                    string largeImagePath = string.Empty;

                    // The settings are read only once, on first access. Changing them later does
                    // not update the cached command.
                    if (PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.HasCloudService)
                    {
                        string imageLocation = @"pack://application:,,,";
                        smallImagePath = imageLocation + PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.AddDeviceIconPathSmall;
                        largeImagePath = imageLocation + PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.AddDeviceIconPathLarge;
                    }

                    // The large path is passed in the fourth position and the small path in the
                    // fifth. The three other cloud commands keep this same order.
                    cloudAddDevice = new RibbonCommand("Minimenu_Add", typeof(Ribbon), string.Empty, largeImagePath, smallImagePath, string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(cloudAddDevice, "Command_AddCloudText", "ToolTipTitle");
                    LocalizationHelpers.BindLocalizedStringToObject(cloudAddDevice, "Command_KeyboardShortcut_Logging", "InputGestureText");
                    LocalizationHelpers.BindLocalizedStringToObject(cloudAddDevice, "Minimenu_Add", "Text");
                }

                return cloudAddDevice;
            }
        }

        public static RibbonCommand CloudRemoveDevice
        {
            get
            {
                if (cloudRemoveDevice == null)
                {
                    // The remove command follows the same pattern as CloudAddDevice: empty icon
                    // paths unless a cloud service is configured.
                    string smallImagePath = string.Empty;
                    string largeImagePath = string.Empty;

                    if (PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.HasCloudService)
                    {
                        string imageLocation = @"pack://application:,,,";
                        // The remove icons come from the RemoveDevice paths in the cloud settings
                        // and get the same pack prefix.
                        smallImagePath = imageLocation + PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.RemoveDeviceIconPathSmall;
                        largeImagePath = imageLocation + PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.RemoveDeviceIconPathLarge;
                    }
                    cloudRemoveDevice = new RibbonCommand("Minimenu_Remove", typeof(Ribbon), string.Empty, largeImagePath, smallImagePath, string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(cloudRemoveDevice, "Command_RemoveCloudText", "ToolTipTitle");
                    LocalizationHelpers.BindLocalizedStringToObject(cloudRemoveDevice, "Command_KeyboardShortcut_Logging", "InputGestureText");
                    LocalizationHelpers.BindLocalizedStringToObject(cloudRemoveDevice, "Minimenu_Remove", "Text");
                }

                return cloudRemoveDevice;
            }
        }

        public static RibbonCommand CloudViewData
        {
            get
            {
                if (cloudViewData == null)
                {
                    // Same icon rule as the other cloud commands, using the view icons from the
                    // cloud settings.
                    string smallImagePath = string.Empty;
                    string largeImagePath = string.Empty;

                    if (PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.HasCloudService)
                    {
                        string imageLocation = @"pack://application:,,,";
                        smallImagePath = imageLocation + PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.ViewCloudIconPathSmall;
                        largeImagePath = imageLocation + PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.ViewCloudIconPathLarge;
                    }
                    // The Text binding below uses Minimenu_View, while the constructor key is
                    // Command_Cloud_ViewCurrentContents.
                    cloudViewData = new RibbonCommand("Command_Cloud_ViewCurrentContents", typeof(Ribbon), string.Empty, largeImagePath, smallImagePath, string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(cloudViewData, "Command_CloudContentsText", "ToolTipTitle");
                    LocalizationHelpers.BindLocalizedStringToObject(cloudViewData, "Command_KeyboardShortcut_Logging", "InputGestureText");
                    LocalizationHelpers.BindLocalizedStringToObject(cloudViewData, "Minimenu_View", "Text");
                }

                return cloudViewData;
            }
        }

        public static RibbonCommand CloudDownloadData
        {
            get
            {
                if (cloudDownloadData == null)
                {
                    // Same icon rule as the other cloud commands, using the cloud download icons.
                    string smallImagePath = string.Empty;
                    string largeImagePath = string.Empty;

                    if (PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.HasCloudService)
                    {
                        string imageLocation = @"pack://application:,,,";
                        smallImagePath = imageLocation + PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.CloudDownloadIconPathSmall;
                        largeImagePath = imageLocation + PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.CloudDownloadIconPathLarge;
                    }
                    cloudDownloadData = new RibbonCommand("Command_Cloud_Download", typeof(Ribbon), string.Empty, largeImagePath, smallImagePath, string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(cloudDownloadData, "Command_DownloadCloudText", "ToolTipTitle");
                    LocalizationHelpers.BindLocalizedStringToObject(cloudDownloadData, "Command_KeyboardShortcut_Logging", "InputGestureText");
                    // This reuses the Minimenu_Download key that the local Download command binds
                    // to Text, so both show the same mini menu wording.
                    LocalizationHelpers.BindLocalizedStringToObject(cloudDownloadData, "Minimenu_Download", "Text");
                }

                return cloudDownloadData;
            }
        }
        #endregion
    }

    /// <summary>
    /// Comparison interface for filtering
    /// </summary>
    public sealed class DeviceEqualityComparer : IEqualityComparer<Device>
    {
        /// <summary>
        /// Equality is handed to Device.Equals, so the comparer matches devices exactly as Device
        /// defines it. A null x throws a NullReferenceException instead of returning false.
        /// </summary>
        public bool Equals(Device x, Device y)
        {
            return x.Equals(y);
        }

        /// <summary>
        /// Hash-based users such as HashSet or Distinct need devices that compare equal to also
        /// share SerialNumber and Name. Otherwise equal devices land in different buckets and are
        /// treated as different.
        /// </summary>
        public int GetHashCode(Device obj)
        {
            // Combines the two field hashes with XOR. For example, hashes 6 and 3 give 6 ^ 3 = 5.
            // XOR is order-insensitive, and two equal hashes cancel to 0. A null SerialNumber or
            // Name throws here.
            return obj.SerialNumber.GetHashCode() ^ obj.Name.GetHashCode();
        }
    }

    /// <summary>
    /// ViewModel for the device list
    /// </summary>
    public class DeviceListVM : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Takes the initial device list. The Commands list is left null until it is assigned.
        /// </summary>
        public DeviceListVM(ObservableCollection<Device> devices)
        {
            // The ObservableCollection constructor copies the items into a new collection. Later
            // adds or removes on the caller's collection are not seen here, and the reverse holds
            // too.
            _Devices = new ObservableCollection<Device>(devices);
            // The selection always starts empty, whatever the devices passed in.
            _SelectedDevices = new ObservableCollection<Device>();
            // The handler is attached only to this first selection collection. A collection
            // assigned later through SelectedDevices does not get it.
            _SelectedDevices.CollectionChanged += _SelectedDevices_CollectionChanged;
        }

        /// <summary>
        /// Runs on every add, remove, replace, move or reset of the initial selection collection.
        /// </summary>
        private void _SelectedDevices_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
        }

        private ObservableCollection<Device> _Devices;
        public ObservableCollection<Device> Devices
        {
            get
            {
                return _Devices;
            }
            set
            {
                // Only a different reference raises the notification. Assigning the same
                // collection again does nothing, and changes to the items inside are reported by
                // the collection itself, not by this property.
                if (value == _Devices) return;
                _Devices = value;
                // The string passed must match the property name exactly, or bindings to Devices
                // will not refresh.
                OnPropertyChanged("Devices");
            }
        }

        private ObservableCollection<Device> _SelectedDevices;
        public ObservableCollection<Device> SelectedDevices
        {
            get
            {
                return _SelectedDevices;
            }
            set
            {
                // Same reference check as Devices. Replacing the collection drops the
                // constructor's CollectionChanged subscription, because the new collection was
                // never given one.
                if (value == _SelectedDevices) return;
                _SelectedDevices = value;
                // The name must stay in step with the property name for bindings to refresh.
                OnPropertyChanged("SelectedDevices");
            }
        }

        private ObservableCollection<CommandViewModel> _Commands;
        public ObservableCollection<CommandViewModel> Commands
        {
            get
            {
                // Returns null until a command list has been assigned, because the constructor
                // never sets it.
                return _Commands;
            }
            set
            {
                // Same reference check and notification rule as the other two properties.
                if (value == _Commands) return;
                _Commands = value;
                OnPropertyChanged("Commands");
            }
        }
    }
}
