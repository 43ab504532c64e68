/*
 * Defines the report ribbon's commands as lazily created singletons that other code reaches
 * through static properties. Each getter builds its RibbonCommand on first access. It passes a
 * command name, the Ribbon type as owner, empty text and a pair of icon paths whose file names
 * mark 32 and 16 pixel sizes. It then adds keyboard gestures where the command has any, and hands
 * localization keys to LocalizationHelpers for the tooltip and large-label texts. Later reads
 * return the cached instance, so every control and handler using a property shares one command
 * object. The commands in the obsolete region follow the same pattern and also pass a "label"
 * target.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using System;
using System.Linq;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using System.Windows;
using LORRIRIA.Helper_Classes;

namespace LORRIRIA {
    /// <summary>
    /// Provides custom commands
    /// </summary>
    public static class ReportCommands {

        #region Commands

        /// <summary>
        /// Backing field for NewGraph. It stays null until the getter first runs, and each getter
        /// in this class owns exactly one such field, which it alone assigns.
        /// </summary>
        static RibbonCommand newGraph;
        /// <summary>
        /// Creates a new graph
        /// </summary>
        public static RibbonCommand NewGraph {
            get {
                // Creation happens only while the field is null, so the command and its gestures
                // are set up once. The check-then-assign has no lock, so the one-instance rule
                // holds only when first reads of a property are not made from several threads at
                // once.
                if (newGraph == null) {
                    // Arguments in order are the command name, the owning type, empty text, then
                    // the large and small icon paths. Because the text argument is empty, the
                    // visible texts come only from the localization calls that follow.
                    newGraph = new RibbonCommand("NewGraphCommand", typeof(Ribbon), String.Empty, "Icons/append-graph-layout-32.png", "Icons/append-graph-layout-16.png" );
                    // Adds a gesture of Control with the key sequence N then G. It sits inside the
                    // null check so that repeated reads of the property don't append duplicate
                    // gestures to InputGestures. NewGrid (N, D) and NewStatistics (N, S) share the
                    // N prefix, so the second key tells the three apart.
                    newGraph.InputGestures.Add(new MultiKeyGesture(new[] { Key.N, Key.G }, ModifierKeys.Control));
                    // The helper receives a target in one of two forms: a plain string name, here
                    // "tooltip", or a Ribbon dependency property, here the large button's primary
                    // text. Every command in this class is given its tooltip this way.
                    LocalizationHelpers.BindLocalizedStringToObject(newGraph, "HannoverMessePress2017", "tooltip");
                    LocalizationHelpers.BindLocalizedStringToObject(newGraph, "CompanyMark_Fel", Ribbon.LargeLabelPrimaryTextProperty);

                }
                return newGraph;
            }
        }

        static RibbonCommand newGrid;
        /// <summary>
        /// Creates a new grid of the report
        /// </summary>
        public static RibbonCommand NewGrid
        {
            get
            {
                if (newGrid == null)
                {
                    // Built the same way as NewGraph but with the grid icon pair. Only the command
                    // name, icons, gesture and localization keys differ.
                    newGrid = new RibbonCommand("NewGridCommand", typeof(Ribbon), String.Empty, "Icons/append-grid-layout-32.png", "Icons/append-grid-layout-16.png");
                    newGrid.InputGestures.Add(new MultiKeyGesture(new[] { Key.N, Key.D }, ModifierKeys.Control));
                    LocalizationHelpers.BindLocalizedStringToObject(newGrid, "CompanyMark_Frl1", "tooltip");
                    LocalizationHelpers.BindLocalizedStringToObject(newGrid, "CompanyMark_Fel1", Ribbon.LargeLabelPrimaryTextProperty);
                }
                return newGrid;
            }
        }

        static RibbonCommand newStatistics;
        /// <summary>
        /// Creates new statistics of the report
        /// </summary>
        public static RibbonCommand NewStatistics 
        {
            get 
            {
                if (newStatistics == null) 
                {
                    // The command name string is singular while the property name is plural. Any
                    // lookup of commands by name must use "NewStatisticCommand" exactly as written
                    // here.
                    newStatistics = new RibbonCommand("NewStatisticCommand", typeof(Ribbon), String.Empty, "Icons/stat-bar-chart-32.png", "Icons/stat-bar-chart-16.png");
                    newStatistics.InputGestures.Add(new MultiKeyGesture(new[] { Key.N, Key.S }, ModifierKeys.Control));
                    LocalizationHelpers.BindLocalizedStringToObject(newStatistics, "CompanyMark_Su", "tooltip");
                    LocalizationHelpers.BindLocalizedStringToObject(newStatistics, "CompanyMark_Fel2", Ribbon.LargeLabelPrimaryTextProperty);
                }
                return newStatistics;
            }
        }

        static RibbonCommand reportProperties;
        /// <summary>
        /// Displays the properties of the report
        /// </summary>
        public static RibbonCommand ReportProperties {
            get {
                if (reportProperties == null) {
                    // No input gesture is registered for this command, so unlike the New commands
                    // it carries no keyboard sequence of its own.
                    reportProperties = new RibbonCommand("DisplayReportProperties", typeof(Ribbon), String.Empty, "Icons/properties1-32.png", "Icons/properties1-16.png");
                    LocalizationHelpers.BindLocalizedStringToObject(reportProperties, "CompanyMark_Rs", "tooltip");
                    // Besides the tooltip and primary label, it also sets
                    // LargeLabelSecondaryTextProperty. It uses the "Item_value" key, which many
                    // commands in this class share for their secondary text.
                    LocalizationHelpers.BindLocalizedStringToObject(reportProperties, "Item_value", Ribbon.LargeLabelSecondaryTextProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(reportProperties, "files_properties", Ribbon.LargeLabelPrimaryTextProperty);
                }
                return reportProperties;
            }
        }

        static RibbonCommand exportToExcel;
        /// <summary>
        /// Exports the Graph's raw data table to Excel
        /// </summary>
        public static RibbonCommand ExportToExcel {
            get {
                if (exportToExcel == null) {
                    exportToExcel = new RibbonCommand("ExportReportData_Excel", typeof(Ribbon), String.Empty, "Icons/export-document-excel-32.png", "Icons/export-document-excel-16.png");
                    // Control with E pressed twice. The sequence repeats the same key, so a single
                    // Control+E does not complete it.
                    exportToExcel.InputGestures.Add(new MultiKeyGesture(new[] {Key.E, Key.E}, ModifierKeys.Control));
                    LocalizationHelpers.BindLocalizedStringToObject(exportToExcel, "Messretour1", "tooltip");
                    LocalizationHelpers.BindLocalizedStringToObject(exportToExcel, "Item_value", Ribbon.LargeLabelSecondaryTextProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(exportToExcel, "HannoverMessePress2017_35", Ribbon.LargeLabelPrimaryTextProperty);
                }
                return exportToExcel;
            }
        }

        static RibbonCommand exportSelectedToExcel;
        /// <summary>
        /// Exports only the selected data series to Excel
        /// </summary>
        public static RibbonCommand ExportSelectedToExcel {
            get {
                if (exportSelectedToExcel == null) {
                    // Both icon paths are empty strings, so this command gets no icon path.
                    // SelectLikeChannels and ToggleChannelVisibility are built the same way.
                    exportSelectedToExcel = new RibbonCommand("ExportSelectedToExcel",
                        typeof(Ribbon),
                        String.Empty,
                        String.Empty,
                        String.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(exportSelectedToExcel, "Schichtplanung2", "tooltip");
                    LocalizationHelpers.BindLocalizedStringToObject(exportSelectedToExcel, "Item_value", Ribbon.LargeLabelSecondaryTextProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(exportSelectedToExcel, "HannoverMessePress2017_36", Ribbon.LargeLabelPrimaryTextProperty);
                }
                return exportSelectedToExcel;
            }
        }

        static RibbonCommand selectLikeChannels;
        /// <summary>
        /// This command selects all channels similar to the selected channels
        /// and also toggles their visibility
        /// </summary>
        public static RibbonCommand SelectLikeChannels {
            get {
                if (selectLikeChannels == null) {
                    // No gesture and no icon paths. The tooltip key "CompanyMark_Fel" is the same
                    // key NewGraph passes for its primary label, so both texts resolve from one
                    // entry.
                    selectLikeChannels = new RibbonCommand("SelectLikeChannelsCommand",
                        typeof(Ribbon), 
                        String.Empty, 
                        String.Empty,
                        String.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(selectLikeChannels, "CompanyMark_Fel", "tooltip");
                    LocalizationHelpers.BindLocalizedStringToObject(selectLikeChannels, "Item_value", Ribbon.LargeLabelSecondaryTextProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(selectLikeChannels, "RadlaufbereichBearbeiten2", Ribbon.LargeLabelPrimaryTextProperty);
                }
                return selectLikeChannels;
            }
        }

        static RibbonCommand toggleChannelVisibility;
        /// <summary>
        /// This command just toggles the visibility of the selected channels
        /// </summary>
        public static RibbonCommand ToggleChannelVisibility {
            get {
                if (toggleChannelVisibility == null) {
                    // Created like SelectLikeChannels, with a separate command name and separate
                    // keys. Handlers can therefore tell the two channel actions apart even though
                    // neither has an icon or gesture.
                    toggleChannelVisibility = new RibbonCommand("ToggleChannelVisibilityCommand",
                        typeof(Ribbon),
                        String.Empty,
                        String.Empty,
                        String.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(toggleChannelVisibility, "Context11", "tooltip");
                    LocalizationHelpers.BindLocalizedStringToObject(toggleChannelVisibility, "Item_value", Ribbon.LargeLabelSecondaryTextProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(toggleChannelVisibility, "RadlaufbereichBearbeiten", Ribbon.LargeLabelPrimaryTextProperty);
                }
                return toggleChannelVisibility;
            }
        }

        static RibbonCommand manageMathChannels;
        /// <summary>
        /// This command displays the dialog box to add or modify a math channel
        /// used in the current report
        /// </summary>
        public static RibbonCommand ManageMathChannels {
            get {
                if (manageMathChannels == null) {
                    // The command name string differs from the property name. Lookups by command
                    // name must use "ManageMathChannelDefinitionsCommnad" exactly as written.
                    manageMathChannels = new RibbonCommand("ManageMathChannelDefinitionsCommnad",
                        typeof(Ribbon),
                        String.Empty,
                        "Icons/math-range-over-32.png",
                        "Icons/math-range-over-16.png");
                    LocalizationHelpers.BindLocalizedStringToObject(manageMathChannels, "wartungsplan", "tooltip");
                    // Its secondary text uses "Messretour1", the key ExportToExcel passes for its
                    // tooltip, rather than the shared "Item_value".
                    LocalizationHelpers.BindLocalizedStringToObject(manageMathChannels, "Messretour1", Ribbon.LargeLabelSecondaryTextProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(manageMathChannels, "channelmath_maintqain", Ribbon.LargeLabelPrimaryTextProperty);
                }
                return manageMathChannels;
            }
        }

        static RibbonCommand reportDeviceProperties;
        /// <summary>
        /// This command displays the Report Device Properties window where all setting of 
        /// a report device can be changed
        /// </summary>
        public static RibbonCommand ReportDeviceProperties {
            get {
                if (reportDeviceProperties == null) {
                    // Uses the board-monitor icon pair and no gesture. The secondary text again
                    // comes from the shared "Item_value" key.
                    reportDeviceProperties = new RibbonCommand("ReportDevicePropertiesCommand",
                        typeof(Ribbon),
                        String.Empty,
                        "Icons/board-monitor-properties-32.png",
                        "Icons/board-monitor-properties-16.png");
                    LocalizationHelpers.BindLocalizedStringToObject(reportDeviceProperties, "TPM_Still12", "tooltip");
                    LocalizationHelpers.BindLocalizedStringToObject(reportDeviceProperties, "Item_value", Ribbon.LargeLabelSecondaryTextProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(reportDeviceProperties, "Prfplan1", Ribbon.LargeLabelPrimaryTextProperty);
                }
                return reportDeviceProperties;
            }
        }

        static RibbonCommand removeChannel;
        /// <summary>
        /// This command removes selected channels from a Report
        /// </summary>
        public static RibbonCommand RemoveChannel {
            get {
                if (removeChannel == null) {
                    // Has no gesture, so removing channels is not tied to any key sequence defined
                    // in this class.
                    removeChannel = new RibbonCommand("RemoveChannelCommand",
                        typeof(Ribbon),
                        String.Empty,
                        "Icons/task-delete-32.png",
                        "Icons/task-delete-16.png");
                    LocalizationHelpers.BindLocalizedStringToObject(removeChannel, "Lsungsbeschreibung2", "tooltip");
                    LocalizationHelpers.BindLocalizedStringToObject(removeChannel, "Item_value", Ribbon.LargeLabelSecondaryTextProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(removeChannel, "loeschen", Ribbon.LargeLabelPrimaryTextProperty);
                }
                return removeChannel;
            }
        }



        #endregion

        #region Obsolete Commands

        /// <summary>
        /// Fields in this region follow the same one-field-per-getter rule as above. Their getters
        /// are still public, so the commands are still created on first read.
        /// </summary>
        static RibbonCommand addPointAnnotation;
        /// <summary>
        /// This command adds a point annotation
        /// </summary>
        public static RibbonCommand AddPointAnnotation {
            get {
                if (addPointAnnotation == null) {
                    // The command name "AddVerticalLineCommand" differs from the property name.
                    // Name-based lookups must use that string as written.
                    addPointAnnotation = new RibbonCommand( "AddVerticalLineCommand",
                        typeof(Ribbon),
                        String.Empty,
                        "Icons/mark-error-32.png",
                        "Icons/mark-error-16.png");
                    LocalizationHelpers.BindLocalizedStringToObject( addPointAnnotation, "setextraflag", "tooltip" );
                    LocalizationHelpers.BindLocalizedStringToObject( addPointAnnotation, "Item_value", Ribbon.LargeLabelSecondaryTextProperty );
                    // "set_extra_flag" is also the primary-text key of SetCoolingFlags, so both
                    // commands show the same primary label.
                    LocalizationHelpers.BindLocalizedStringToObject( addPointAnnotation, "set_extra_flag", Ribbon.LargeLabelPrimaryTextProperty );
                }
                return addPointAnnotation;
            }
        }

        static RibbonCommand generateGraph;
        /// <summary>
        /// Generates complete new graph on the Report
        /// </summary>
        public static RibbonCommand GenerateGraph {
            get {
                if( generateGraph == null ) {
                    // Uses the same icon pair as NewGraph but is a separate RibbonCommand instance
                    // with its own name. A WPF CommandBinding made for one of them therefore does
                    // not match the other.
                    generateGraph = new RibbonCommand( "GenerateGraphCommand", typeof(Ribbon), String.Empty, "Icons/append-graph-layout-32.png", "Icons/append-graph-layout-16.png" );
                    LocalizationHelpers.BindLocalizedStringToObject( generateGraph, "cls_mt", "tooltip" );
                    // The obsolete commands add a third target form, "label", alongside "tooltip"
                    // and the Ribbon label properties. Each of them is therefore given four texts
                    // instead of three.
                    LocalizationHelpers.BindLocalizedStringToObject( generateGraph, "GenerateGraph_Label", "label" );
                    LocalizationHelpers.BindLocalizedStringToObject( generateGraph, "Item_var", Ribbon.LargeLabelSecondaryTextProperty );
                    LocalizationHelpers.BindLocalizedStringToObject( generateGraph, "Item_num", Ribbon.LargeLabelPrimaryTextProperty );
                }
                return generateGraph;
            }
        }

        static RibbonCommand generatedGrid;
        /// <summary>
        /// Generates complete new grid on the Report
        /// </summary>
        public static RibbonCommand GenerateGrid {
            get {
                if (generatedGrid == null) {
                    // Its backing field is named generatedGrid rather than following the property
                    // name. Code inside this class must use that field name.
                    generatedGrid = new RibbonCommand("GenerateGridCommand",
                        typeof(Ribbon),
                        String.Empty,
                        "Icons/append-grid-layout-32.png",
                        "Icons/append-grid-layout-16.png");
                    // "cls_mt" is the tooltip key shared by GenerateGraph, GenerateGrid and
                    // GenerateStatistics, so all three show the same tooltip text.
                    LocalizationHelpers.BindLocalizedStringToObject(generatedGrid, "cls_mt", "tooltip");
                    LocalizationHelpers.BindLocalizedStringToObject(generatedGrid, "GenerateGrid_Label", "label");
                    LocalizationHelpers.BindLocalizedStringToObject(generatedGrid, "CompanyMark1", Ribbon.LargeLabelSecondaryTextProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(generatedGrid, "CompanyMark2", Ribbon.LargeLabelPrimaryTextProperty);
                }
                return generatedGrid;
            }
        }

        static RibbonCommand generateStatistics;
        /// <summary>
        /// Generates complete new statistics on the Report
        /// </summary>
        public static RibbonCommand GenerateStatistics {
            get {
                if (generateStatistics == null) {
                    // Uses the stat-bar-chart icon pair, the same pair as NewStatistics and
                    // ManageStatistics. It is still its own instance with its own command name.
                    generateStatistics = new RibbonCommand( "GenerateStatisticCommand", typeof(Ribbon), String.Empty, "Icons/stat-bar-chart-32.png", "Icons/stat-bar-chart-16.png" );
                    LocalizationHelpers.BindLocalizedStringToObject( generateStatistics, "cls_mt", "tooltip" );
                    LocalizationHelpers.BindLocalizedStringToObject( generateStatistics, "GenerateStatistics_Label", "label" );
                    LocalizationHelpers.BindLocalizedStringToObject( generateStatistics, "CompanyMark_Mar", Ribbon.LargeLabelSecondaryTextProperty );
                    // "Item_num" is the primary-text key shared with GenerateGraph and
                    // ManageStatistics.
                    LocalizationHelpers.BindLocalizedStringToObject( generateStatistics, "Item_num", Ribbon.LargeLabelPrimaryTextProperty );
                }
                return generateStatistics;
            }
        }

        static RibbonCommand manageStatistics;
        /// <summary>
        /// This command manages the statistics used in the current report
        /// </summary>
        public static RibbonCommand ManageStatistics {
            get {
                if (manageStatistics == null) {
                    // The command name "ManageStatistics" carries no "Command" suffix, unlike most
                    // names here. Lookups must use it as written.
                    manageStatistics = new RibbonCommand("ManageStatistics",
                        typeof(Ribbon),
                        String.Empty,
                        "Icons/stat-bar-chart-32.png",
                        "Icons/stat-bar-chart-16.png");
                    LocalizationHelpers.BindLocalizedStringToObject(manageStatistics, "ADD_Badge", "tooltip");
                    LocalizationHelpers.BindLocalizedStringToObject(manageStatistics, "ManageStatistics_Label", "label");
                    LocalizationHelpers.BindLocalizedStringToObject(manageStatistics, "CompanyMark_Mar", Ribbon.LargeLabelSecondaryTextProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(manageStatistics, "Item_num", Ribbon.LargeLabelPrimaryTextProperty);
                }
                return manageStatistics;
            }
        }

        static RibbonCommand setCoolingFlags;
        /// <summary>
        /// This command sets the cooling flags
        /// </summary>
        public static RibbonCommand SetCoolingFlags {
            get {
                if (setCoolingFlags == null) {
                    // The command name "SetExtraFlags" differs from the property name, and the
                    // icon is the cool_payoff pair. As with the other commands, any name-based
                    // lookup must match the string exactly.
                    setCoolingFlags = new RibbonCommand("SetExtraFlags",
                        typeof(Ribbon),
                        String.Empty,
                        "Icons/cool_payoff-32.png",
                        "Icons/cool_payoff-16.png");
                    // The tooltip key "Item_deco" appears only here. The secondary and primary
                    // keys are shared with other commands in this class.
                    LocalizationHelpers.BindLocalizedStringToObject(setCoolingFlags, "Item_deco", "tooltip");
                    LocalizationHelpers.BindLocalizedStringToObject(setCoolingFlags, "Item_value", Ribbon.LargeLabelSecondaryTextProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(setCoolingFlags, "set_extra_flag", Ribbon.LargeLabelPrimaryTextProperty);
                }
                return setCoolingFlags;
            }
        }

        #endregion Obsolete Commands

    } // Class

} // Namespace
