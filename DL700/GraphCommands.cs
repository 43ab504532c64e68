/*
 * Supplies the graph view's ribbon commands as lazily built singletons, with one static property
 * and one private static backing field per command. Each getter checks its field for null. On the
 * first read it builds a RibbonCommand owned by the Ribbon type, binds localized strings to it
 * through LocalizationHelpers, and stores it. Every later read returns that same instance. Most
 * commands get three bindings: a tooltip title, a tooltip description and the command text, and in
 * all but one command the title and text use the same ResourceString key. The properties share no
 * state and need no call order, and a command does not exist until its property is first read.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using ObdaLio;
using ObdaLio.Common;
using ObdaLio.Services;


namespace LORRIRIA
{
    public static class GraphCommands
    {
        /// <summary>
        /// Backing fields for the properties below. Each stays null until its property is first
        /// read, then holds the single command that property hands out. Being private, they are
        /// written only by this class, which never sets one back to null, so the first-read setup
        /// is never repeated.
        /// </summary>
        private static RibbonCommand cursorSelect;
        private static RibbonCommand boxZoom;
        private static RibbonCommand horizontalZoom;
        private static RibbonCommand verticalZoom;
        private static RibbonCommand zoomAll;
        private static RibbonCommand applyDefaultBackgroundColor;
        private static RibbonCommand applyBackgroundColor;
        private static RibbonCommand applyDefaultLineColor;
        private static RibbonCommand applyLineColor;
        private static RibbonCommand applyUnit;
        /// <summary>
        /// Backs the Timeslice property, but the command it holds is constructed with the name
        /// "GraphTimesliceMode", not "Timeslice".
        /// </summary>
        private static RibbonCommand timeslice;
        /// <summary>
        /// Backs TimesliceSelectTimeScale, whose command is constructed with the name
        /// "GraphTimesliceSelectTimeScale".
        /// </summary>
        private static RibbonCommand timesliceSelectTimeScale;
        private static RibbonCommand setScale;
        private static RibbonCommand lockVertical;
        /// <summary>
        /// Backs the HorizontalAutoscroll property, not a property named after the field, and its
        /// command is constructed with the name "EnableHorizontalAutoscroll".
        /// </summary>
        private static RibbonCommand enableHorizontalScroll;
        private static RibbonCommand manageAxes;
        private static RibbonCommand addGraphAnnotation;
        private static RibbonCommand applyChannelGrouping;
        private static RibbonCommand manageValueLines;
        private static RibbonCommand manageTimeMarkers;

        /// <summary>
        /// Gets the command that enables cursor selection mode.
        /// </summary>
        /// <value>The cursor select command.</value>
        public static RibbonCommand CursorSelect
        {
            // The null check below is the whole caching rule: the first read builds and binds the
            // command, and every later read skips straight to the return. Callers therefore always
            // receive the same object, so anything attached to it elsewhere stays attached.
            get
            {
                if (cursorSelect == null)
                {
                    // The constructor gets the command name and typeof(Ribbon), then an empty
                    // string, a plain DL250 resource name, the matching _Large name, and a final
                    // empty string. Most of the other image-bearing commands below follow this
                    // same argument shape.
                    cursorSelect = new RibbonCommand("CursorSelect", typeof(Ribbon), string.Empty, "DL250_Graph_Select", "DL250_Graph_Select_Large",
                        string.Empty);
                    // Tooltip title and button text both use ResourceString.CommandCursorSelect,
                    // while the description uses its own CommandDescription key. The strings come
                    // from localized resources bound through LocalizationHelpers rather than from
                    // literals.
                    LocalizationHelpers.BindLocalizedStringToObject(cursorSelect, ResourceString.CommandCursorSelect, LocalizationService.ToolTipTitleProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(cursorSelect, ResourceString.CommandDescriptionCursorSelect, LocalizationService.ToolTipDescriptionProperty);
                    // All three bindings sit inside the null check, so each command is bound once.
                    // Moving them outside the check would bind again on every read of the
                    // property.
                    LocalizationHelpers.BindLocalizedStringToObject(cursorSelect, ResourceString.CommandCursorSelect, RibbonCommand.TextProperty);
                }

                // After the first read this return is the only line of the getter that runs.
                return cursorSelect;
            }
        }

        /// <summary>
        /// Gets the command that enables box zoom mode.
        /// </summary>
        /// <value>The box zoom command.</value>
        public static RibbonCommand BoxZoom
        {
            get
            {
                // Same lazy pattern as CursorSelect: build once, bind title, description and text,
                // then return the cached instance.
                if (boxZoom == null)
                {
                    // BoxZoom's resources follow the DL250_Graph_ naming with a _Large twin, and
                    // its text and title share the CommandBoxZoom key.
                    boxZoom = new RibbonCommand("BoxZoom", typeof(Ribbon), string.Empty, "DL250_Graph_Box_Zoom", "DL250_Graph_Box_Zoom_Large",
                        string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(boxZoom, ResourceString.CommandBoxZoom, LocalizationService.ToolTipTitleProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(boxZoom, ResourceString.CommandDescriptionBoxZoom, LocalizationService.ToolTipDescriptionProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(boxZoom, ResourceString.CommandBoxZoom, RibbonCommand.TextProperty);
                }

                return boxZoom;
            }
        }

        /// <summary>
        /// Gets the command that enables horizontal zoom mode.
        /// </summary>
        /// <value>The horizontal zoom command.</value>
        public static RibbonCommand HorizontalZoom
        {
            get
            {
                if (horizontalZoom == null)
                {
                    // HorizontalZoom and VerticalZoom below are built the same way, differing only
                    // in name, resource names and keys.
                    horizontalZoom = new RibbonCommand("HorizontalZoom", typeof(Ribbon), string.Empty, "DL250_Graph_Horizontal_Zoom", "DL250_Graph_Horizontal_Zoom_Large",
                        string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(horizontalZoom, ResourceString.CommandHorizontalZoom, LocalizationService.ToolTipTitleProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(horizontalZoom, ResourceString.CommandDescriptionHorizontalZoom, LocalizationService.ToolTipDescriptionProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(horizontalZoom, ResourceString.CommandHorizontalZoom, RibbonCommand.TextProperty);
                }

                return horizontalZoom;
            }
        }

        /// <summary>
        /// Gets the command that enables vertical zoom mode.
        /// </summary>
        /// <value>The vertical zoom command.</value>
        public static RibbonCommand VerticalZoom
        {
            get
            {
                if (verticalZoom == null)
                {
                    // Paired with HorizontalZoom above; both bind CommandDescription-prefixed keys
                    // for their tooltip descriptions.
                    verticalZoom = new RibbonCommand("VerticalZoom", typeof(Ribbon), string.Empty, "DL250_Graph_Vertical_Zoom", "DL250_Graph_Vertical_Zoom_Large",
                        string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(verticalZoom, ResourceString.CommandVerticalZoom, LocalizationService.ToolTipTitleProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(verticalZoom, ResourceString.CommandDescriptionVerticalZoom, LocalizationService.ToolTipDescriptionProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(verticalZoom, ResourceString.CommandVerticalZoom, RibbonCommand.TextProperty);
                }

                return verticalZoom;
            }
        }

        /// <summary>
        /// Gets the command that zooms the graph out to show all data.
        /// </summary>
        /// <value>The zoom all command.</value>
        public static RibbonCommand ZoomAll
        {
            get
            {
                if (zoomAll == null)
                {
                    // ZoomAll is created with its own name and DL250_Graph_Zoom_All resources and
                    // binds its text and title to the same CommandZoomAll key.
                    zoomAll = new RibbonCommand("ZoomAll", typeof(Ribbon), string.Empty, "DL250_Graph_Zoom_All", "DL250_Graph_Zoom_All_Large",
                        string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(zoomAll, ResourceString.CommandZoomAll, LocalizationService.ToolTipTitleProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(zoomAll, ResourceString.CommandDescriptionZoomAll, LocalizationService.ToolTipDescriptionProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(zoomAll, ResourceString.CommandZoomAll, RibbonCommand.TextProperty);
                }

                return zoomAll;
            }
        }

        /// <summary>
        /// Gets the command that applies the default background color.
        /// </summary>
        /// <value>The apply default background color command.</value>
        public static RibbonCommand ApplyDefaultBackgroundColor
        {
            get
            {
                if (applyDefaultBackgroundColor == null)
                {
                    // The description key here puts "Description" after the base name
                    // (CommandBackgroundColorDefaultDescription), unlike the zoom commands, which
                    // put it before (CommandDescriptionZoomAll). Both patterns appear in this
                    // class, so check which one a command uses when adding strings.
                    applyDefaultBackgroundColor = new RibbonCommand("ApplyDefaultBackgroundColor", typeof(Ribbon), string.Empty, "DL250_Graph_Background_Color_Default", "DL250_Graph_Background_Color_Default_Large",
                        string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(applyDefaultBackgroundColor, ResourceString.CommandBackgroundColorDefault, LocalizationService.ToolTipTitleProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(applyDefaultBackgroundColor, ResourceString.CommandBackgroundColorDefaultDescription, LocalizationService.ToolTipDescriptionProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(applyDefaultBackgroundColor, ResourceString.CommandBackgroundColorDefault, RibbonCommand.TextProperty);
                }

                return applyDefaultBackgroundColor;
            }
        }

        /// <summary>
        /// Gets the command that applies a specific background color.
        /// </summary>
        /// <value>The apply background color command.</value>
        public static RibbonCommand ApplyBackgroundColor
        {
            get
            {
                if (applyBackgroundColor == null)
                {
                    // Built with only a name and owner type: this getter passes no image names and
                    // binds no localized title, description or text, so the command carries no
                    // label of its own from here.
                    applyBackgroundColor = new RibbonCommand("ApplyBackgroundColor", typeof(Ribbon));
                }

                return applyBackgroundColor;
            }
        }

        /// <summary>
        /// Gets the command that applies the default line color.
        /// </summary>
        /// <value>The apply default line color command.</value>
        public static RibbonCommand ApplyDefaultLineColor
        {
            get
            {
                if (applyDefaultLineColor == null)
                {
                    // Mirrors ApplyDefaultBackgroundColor, with line-colour resource names and the
                    // CommandLineColorDefault keys, whose description key also ends in
                    // Description.
                    applyDefaultLineColor = new RibbonCommand("ApplyDefaultLineColor", typeof(Ribbon), string.Empty, "DL250_Graph_Line_Color_Default", "DL250_Graph_Line_Color_Default_Large",
                        string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(applyDefaultLineColor, ResourceString.CommandLineColorDefault, LocalizationService.ToolTipTitleProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(applyDefaultLineColor, ResourceString.CommandLineColorDefaultDescription, LocalizationService.ToolTipDescriptionProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(applyDefaultLineColor, ResourceString.CommandLineColorDefault, RibbonCommand.TextProperty);
                }

                return applyDefaultLineColor;
            }
        }

        /// <summary>
        /// Gets the command that applies a specific line color.
        /// </summary>
        /// <value>The apply line color command.</value>
        public static RibbonCommand ApplyLineColor
        {
            get
            {
                if (applyLineColor == null)
                {
                    // Like ApplyBackgroundColor, this command is created with just its name and
                    // typeof(Ribbon), and no localized strings are bound to it.
                    applyLineColor = new RibbonCommand("ApplyLineColor", typeof(Ribbon));
                }

                return applyLineColor;
            }
        }

        /// <summary>
        /// Gets the command that applies a unit.
        /// </summary>
        /// <value>The apply unit command.</value>
        public static RibbonCommand ApplyUnit
        {
            get
            {
                if (applyUnit == null)
                {
                    // Every string argument after typeof(Ribbon) is empty, so no image names are
                    // given. Its text and tooltip are bound to the generic CommandSelect and
                    // CommandDescriptionSelect keys, not to unit-specific ones.
                    applyUnit = new RibbonCommand("ApplyUnit", typeof(Ribbon), string.Empty, string.Empty, string.Empty,
                        string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(applyUnit, ResourceString.CommandSelect, LocalizationService.ToolTipTitleProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(applyUnit, ResourceString.CommandDescriptionSelect, LocalizationService.ToolTipDescriptionProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(applyUnit, ResourceString.CommandSelect, RibbonCommand.TextProperty);
                }

                return applyUnit;
            }
        }


        /// <summary>
        /// Gets the command used to set the timeslice mode for the graph.
        /// </summary>
        /// <value>The timeslice command.</value>
        public static RibbonCommand Timeslice
        {
            get
            {
                if (timeslice == null)
                {
                    // The command carries the name "GraphTimesliceMode" passed here, not the
                    // property name. Its strings come from the CommandGraphTimesliceMode keys,
                    // with a Description-suffixed key for the tooltip body.
                    timeslice = new RibbonCommand("GraphTimesliceMode", typeof(Ribbon), string.Empty, "DL250_Graph_Timeslice", "DL250_Graph_Timeslice_Large",
                        string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(timeslice, ResourceString.CommandGraphTimesliceMode, LocalizationService.ToolTipTitleProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(timeslice, ResourceString.CommandGraphTimesliceModeDescription, LocalizationService.ToolTipDescriptionProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(timeslice, ResourceString.CommandGraphTimesliceMode, RibbonCommand.TextProperty);

                }

                return timeslice;
            }
        }

        /// <summary>
        /// Gets the command used to select the timescale for the graph.
        /// </summary>
        /// <value>The timeslice select timescale command.</value>
        public static RibbonCommand TimesliceSelectTimeScale
        {
            get
            {
                if (timesliceSelectTimeScale == null)
                {
                    // Named "GraphTimesliceSelectTimeScale" and given the DL250_Graph_Time_Scale
                    // resources. Its three bindings use the CommandGraphTimesliceSelectTimeScale
                    // keys.
                    timesliceSelectTimeScale = new RibbonCommand("GraphTimesliceSelectTimeScale", typeof(Ribbon), string.Empty, "DL250_Graph_Time_Scale", "DL250_Graph_Time_Scale_Large",
                        string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(timesliceSelectTimeScale, ResourceString.CommandGraphTimesliceSelectTimeScale, LocalizationService.ToolTipTitleProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(timesliceSelectTimeScale, ResourceString.CommandGraphTimesliceSelectTimeScaleDescription, LocalizationService.ToolTipDescriptionProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(timesliceSelectTimeScale, ResourceString.CommandGraphTimesliceSelectTimeScale, RibbonCommand.TextProperty);
                }

                return timesliceSelectTimeScale;
            }
        }


        /// <summary>
        /// Gets the command used to set the scale of the graph.
        /// </summary>
        /// <value>The set scale command.</value>
        public static RibbonCommand SetScale
        {
            get
            {
                if (setScale == null)
                {
                    // SetScale follows the CommandGraph key family: the base key for title and
                    // text, and the Description-suffixed key for the tooltip body.
                    setScale = new RibbonCommand("SetScale", typeof(Ribbon), string.Empty, "DL250_Graph_Set_Scale", "DL250_Graph_Set_Scale_Large",
                        string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(setScale, ResourceString.CommandGraphSetScale, LocalizationService.ToolTipTitleProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(setScale, ResourceString.CommandGraphSetScaleDescription, LocalizationService.ToolTipDescriptionProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(setScale, ResourceString.CommandGraphSetScale, RibbonCommand.TextProperty);
                }

                return setScale;
            }
        }


        /// <summary>
        /// Gets the command used to lock the vertical axis of the graph.
        /// </summary>
        /// <value>The lock vertical command.</value>
        public static RibbonCommand LockVertical
        {
            get
            {
                if (lockVertical == null)
                {
                    // LockVertical is built like SetScale, with its own DL250_Graph_Lock_Vertical
                    // resource names and CommandGraphLockVertical keys.
                    lockVertical = new RibbonCommand("LockVertical", typeof(Ribbon), string.Empty, "DL250_Graph_Lock_Vertical", "DL250_Graph_Lock_Vertical_Large",
                        string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(lockVertical, ResourceString.CommandGraphLockVertical, LocalizationService.ToolTipTitleProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(lockVertical, ResourceString.CommandGraphLockVerticalDescription, LocalizationService.ToolTipDescriptionProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(lockVertical, ResourceString.CommandGraphLockVertical, RibbonCommand.TextProperty);
                }

                return lockVertical;
            }
        }


        /// <summary>
        /// Gets the command used to enable horizontal scroll mode.
        /// </summary>
        /// <value>The horizontal autoscroll command.</value>
        public static RibbonCommand HorizontalAutoscroll
        {
            get
            {
                // Checks and fills enableHorizontalScroll, the field whose name does not match
                // this property.
                if (enableHorizontalScroll == null)
                {
                    // Uses the DL250_Graph_Horiz_AutoScroll resources and CommandGraphHorizScroll
                    // keys, so the resource, key, field and property names all differ slightly for
                    // this one command.
                    enableHorizontalScroll = new RibbonCommand("EnableHorizontalAutoscroll", typeof(Ribbon), string.Empty, "DL250_Graph_Horiz_AutoScroll", "DL250_Graph_Horiz_AutoScroll_Large",
                        string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(enableHorizontalScroll, ResourceString.CommandGraphHorizScroll, LocalizationService.ToolTipTitleProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(enableHorizontalScroll, ResourceString.CommandGraphHorizScrollDescription, LocalizationService.ToolTipDescriptionProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(enableHorizontalScroll, ResourceString.CommandGraphHorizScroll, RibbonCommand.TextProperty);
                }

                return enableHorizontalScroll;
            }
        }


        /// <summary>
        /// Gets the command that manages the graph axes.
        /// </summary>
        /// <value>The manage axes command.</value>
        public static RibbonCommand ManageAxes
        {
            get
            {
                if (manageAxes == null)
                {
                    // The constructor call is split over two lines here, but the argument order is
                    // the same as in the commands above: name, owner type, empty string, plain and
                    // _Large resource names, empty string.
                    manageAxes = new RibbonCommand("ManageAxes", typeof(Ribbon), string.Empty, "DL250_Graph_Manage_Axes",
                        "DL250_Graph_Manage_Axes_Large", string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(manageAxes, ResourceString.CommandManageAxes, LocalizationService.ToolTipTitleProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(manageAxes, ResourceString.CommandManageAxesDescription,
                        LocalizationService.ToolTipDescriptionProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(manageAxes, ResourceString.CommandManageAxes, RibbonCommand.TextProperty);
                }

                return manageAxes;
            }
        }


        /// <summary>
        /// Gets the command that adds an annotation to the graph.
        /// </summary>
        /// <value>The add annotation command.</value>
        public static RibbonCommand AddGraphAnnotation
        {
            get
            {
                if (addGraphAnnotation == null)
                {
                    // Resource names start with DL250_Add_Graph_Annotation rather than the
                    // DL250_Graph_ prefix used by most commands above.
                    addGraphAnnotation = new RibbonCommand("AddGraphAnnotation", typeof(Ribbon), string.Empty, "DL250_Add_Graph_Annotation",
                        "DL250_Add_Graph_Annotation_Large", string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(addGraphAnnotation, ResourceString.CommandAddGraphAnnotation, LocalizationService.ToolTipTitleProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(addGraphAnnotation, ResourceString.CommandAddGraphAnnotationDescription,
                        LocalizationService.ToolTipDescriptionProperty);
                    // This is the one command whose text and tooltip title use different keys. The
                    // title uses CommandAddGraphAnnotation, but the text uses
                    // CommandGraphAnnotation, so changing one string does not change the other.
                    LocalizationHelpers.BindLocalizedStringToObject(addGraphAnnotation, ResourceString.CommandGraphAnnotation, RibbonCommand.TextProperty);
                }

                return addGraphAnnotation;
            }
        }


        /// <summary>
        /// Lazily built channel-grouping command. It has no image resources (all four trailing
        /// strings are empty), but it binds tooltip title, description and text from the
        /// CommandGraphChannelGrouping keys, and it is cached in applyChannelGrouping like the
        /// others.
        /// </summary>
        public static RibbonCommand ApplyChannelGrouping
        {
            get
            {
                if (applyChannelGrouping == null)
                {
                    applyChannelGrouping = new RibbonCommand("ApplyChannelGrouping", typeof(Ribbon), string.Empty,
                        string.Empty, string.Empty, string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(applyChannelGrouping, ResourceString.CommandGraphChannelGrouping, LocalizationService.ToolTipTitleProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(applyChannelGrouping, ResourceString.CommandGraphChannelGroupingDescription, LocalizationService.ToolTipDescriptionProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(applyChannelGrouping, ResourceString.CommandGraphChannelGrouping, RibbonCommand.TextProperty);
                }

                return applyChannelGrouping;
            }
        }

        /// <summary>
        /// Gets the command that manages the value lines.
        /// </summary>
        /// <value>The manage value lines command.</value>
        public static RibbonCommand ManageValueLines
        {
            get
            {
                if (manageValueLines == null)
                {
                    // The same DL250_Alarm_Event_Mark name is passed in both the plain and the
                    // _Large position, rather than a distinct _Large name.
                    manageValueLines = new RibbonCommand("ManageValueLines", typeof(Ribbon), string.Empty, "DL250_Alarm_Event_Mark",
                        "DL250_Alarm_Event_Mark", string.Empty);
                    // Binds the CommandAlarmEventChart_Mark keys, which ManageTimeMarkers below
                    // also uses. The two commands therefore show identical text and tooltips,
                    // although each has its own name and cached instance.
                    LocalizationHelpers.BindLocalizedStringToObject(manageValueLines, ResourceString.CommandAlarmEventChart_Mark, LocalizationService.ToolTipTitleProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(manageValueLines, ResourceString.CommandAlarmEventChart_MarkDescription,
                        LocalizationService.ToolTipDescriptionProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(manageValueLines, ResourceString.CommandAlarmEventChart_Mark, RibbonCommand.TextProperty);
                }

                return manageValueLines;
            }
        }

        /// <summary>
        /// Lazily built time-marker command cached in manageTimeMarkers. It uses the same resource
        /// name twice and the same CommandAlarmEventChart_Mark title, description and text keys as
        /// ManageValueLines, so only its command name, "ManageTimeMarkers", tells the two apart.
        /// </summary>
        public static RibbonCommand ManageTimeMarkers
        {
            get
            {
                if (manageTimeMarkers == null)
                {
                    manageTimeMarkers = new RibbonCommand("ManageTimeMarkers", typeof(Ribbon), string.Empty,
                        "DL250_Alarm_Event_Mark", "DL250_Alarm_Event_Mark", string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(manageTimeMarkers, ResourceString.CommandAlarmEventChart_Mark, LocalizationService.ToolTipTitleProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(manageTimeMarkers, ResourceString.CommandAlarmEventChart_MarkDescription, LocalizationService.ToolTipDescriptionProperty);
                    LocalizationHelpers.BindLocalizedStringToObject(manageTimeMarkers, ResourceString.CommandAlarmEventChart_Mark, RibbonCommand.TextProperty);
                }

                // Returns the cached command; like every getter here, repeated reads yield the
                // same instance created on the first read.
                return manageTimeMarkers;
            }
        }
    }
}
