/*
 * Maps the names of graph ribbon commands to resource keys, a label key and a description key for
 * each command. The texts are looked up by these keys at run time, so a wrong key shows no text
 * but causes no build error. Screen tip parts that the localized texts are bound to come next.
 * Being constants, these values are copied into the code that uses them, so changing one means
 * rebuilding that code as well.
 */
namespace ObdaLio.Common
{
    /// <summary>The resource keys (in LORRIRIA.Properties.Resources) of the graph ribbon commands' texts (see <see cref="LORRIRIA.LocalizationHelpers"/>).</summary>
    public static class ResourceString
    {
        /// <summary>
        /// Its key is AddGraphAnnotation, not the AddAnnotation key that CommandGraphAnnotation
        /// uses.
        /// </summary>
        public const string CommandAddGraphAnnotation = "RibbonCommandAddGraphAnnotationLabel";
        public const string CommandAddGraphAnnotationDescription = "RibbonCommandAddGraphAnnotationDesc";
        /// <summary>
        /// The alarm event chart mark command takes its texts from the value line management keys.
        /// </summary>
        public const string CommandAlarmEventChart_Mark = "RibbonCommandManageValueLinesLabel";
        public const string CommandAlarmEventChart_MarkDescription = "RibbonCommandManageValueLinesDesc";
        public const string CommandBackgroundColorDefault = "RibbonCommandApplyDefaultBackgroundColorLabel";
        public const string CommandBackgroundColorDefaultDescription = "RibbonCommandApplyDefaultBackgroundColorDesc";
        public const string CommandBoxZoom = "RibbonCommandBoxZoomLabel";
        public const string CommandCursorSelect = "RibbonCommandCursorSelectLabel";
        public const string CommandDescriptionBoxZoom = "RibbonCommandBoxZoomDesc";
        public const string CommandDescriptionCursorSelect = "RibbonCommandCursorSelectDesc";
        public const string CommandDescriptionHorizontalZoom = "RibbonCommandHorizontalZoomDesc";
        /// <summary>
        /// The select command's texts come from the apply unit keys, here and in CommandSelect.
        /// </summary>
        public const string CommandDescriptionSelect = "RibbonCommandApplyUnitDesc";
        public const string CommandDescriptionVerticalZoom = "RibbonCommandVerticalZoomDesc";
        public const string CommandDescriptionZoomAll = "RibbonCommandZoomAllDesc";
        public const string CommandGraphAnnotation = "RibbonCommandAddAnnotationLabel";
        public const string CommandGraphChannelGrouping = "RibbonCommandApplyChannelGroupingLabel";
        public const string CommandGraphChannelGroupingDescription = "RibbonCommandApplyChannelGroupingDesc";
        public const string CommandGraphHorizScroll = "RibbonCommandEnableHorizontalScrollLabel";
        public const string CommandGraphHorizScrollDescription = "RibbonCommandEnableHorizontalScrollDesc";
        public const string CommandGraphLockVertical = "RibbonCommandLockVerticalLabel";
        public const string CommandGraphLockVerticalDescription = "RibbonCommandLockVerticalDesc";
        public const string CommandGraphSetScale = "RibbonCommandSetScaleLabel";
        public const string CommandGraphSetScaleDescription = "RibbonCommandSetScaleDesc";
        public const string CommandGraphTimesliceMode = "RibbonCommandTimesliceLabel";
        public const string CommandGraphTimesliceModeDescription = "RibbonCommandTimesliceDesc";
        /// <summary>
        /// Same keys as the timeslice mode pair above, so both commands show the same label and
        /// description.
        /// </summary>
        public const string CommandGraphTimesliceSelectTimeScale = "RibbonCommandTimesliceLabel";
        public const string CommandGraphTimesliceSelectTimeScaleDescription = "RibbonCommandTimesliceDesc";
        public const string CommandHorizontalZoom = "RibbonCommandHorizontalZoomLabel";
        public const string CommandLineColorDefault = "RibbonCommandApplyDefaultLineColorLabel";
        public const string CommandLineColorDefaultDescription = "RibbonCommandApplyDefaultLineColorDesc";
        public const string CommandManageAxes = "RibbonCommandManageAxesLabel";
        public const string CommandManageAxesDescription = "RibbonCommandManageAxesDesc";
        public const string CommandSelect = "RibbonCommandApplyUnitLabel";
        public const string CommandVerticalZoom = "RibbonCommandVerticalZoomLabel";
        public const string CommandZoomAll = "RibbonCommandZoomAllLabel";
    }
}

namespace ObdaLio.Services
{
    /// <summary>The screen tip parts a localized text can be bound to.</summary>
    public static class LocalizationService
    {
        /// <summary>
        /// Aliases of Actipro's ribbon screen tip header and description properties, so setting one
        /// of these sets the ribbon command's screen tip directly.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ToolTipTitleProperty = ActiproSoftware.Windows.Controls.Ribbon.Input.RibbonCommandUIProvider.ScreenTipHeaderProperty;
        public static readonly System.Windows.DependencyProperty ToolTipDescriptionProperty = ActiproSoftware.Windows.Controls.Ribbon.Input.RibbonCommandUIProvider.ScreenTipDescriptionProperty;
    }
}
