namespace LORRIRIA.Properties {
    using System;
    
    
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resources {
        
        private static System.Resources.ResourceManager resourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new ObdaLio.CustomResourceManager(ch.A(274461052), typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string About {
            get {
                return ResourceManager.GetString(ch.A(274461021), resourceCulture);
            }
        }

        internal static string AboveLowercase {
            get {
                return ResourceManager.GetString(ch.A(274460969), resourceCulture);
            }
        }

        internal static string Absolute {
            get {
                return ResourceManager.GetString(ch.A(274460988), resourceCulture);
            }
        }

        internal static string AccessDenied {
            get {
                return ResourceManager.GetString(ch.A(274460941), resourceCulture);
            }
        }

        internal static string Active {
            get {
                return ResourceManager.GetString(ch.A(274460958), resourceCulture);
            }
        }

        internal static string Add {
            get {
                return ResourceManager.GetString(ch.A(274388729), resourceCulture);
            }
        }

        internal static string AddContact {
            get {
                return ResourceManager.GetString(ch.A(274460909), resourceCulture);
            }
        }

        internal static string AddContactEllipsis {
            get {
                return ResourceManager.GetString(ch.A(274460924), resourceCulture);
            }
        }

        internal static string AddContacts {
            get {
                return ResourceManager.GetString(ch.A(274460871), resourceCulture);
            }
        }

        internal static string AddGraphAnnotationContextLabel {
            get {
                return ResourceManager.GetString(ch.A(274460841), resourceCulture);
            }
        }

        internal static string AddMathChannel {
            get {
                return ResourceManager.GetString(ch.A(274460812), resourceCulture);
            }
        }

        internal static string AddNewStatistic {
            get {
                return ResourceManager.GetString(ch.A(274460819), resourceCulture);
            }
        }

        internal static string AddPointAnnotationContextLabel {
            get {
                return ResourceManager.GetString(ch.A(274460793), resourceCulture);
            }
        }

        internal static string Address {
            get {
                return ResourceManager.GetString(ch.A(274460764), resourceCulture);
            }
        }

        internal static string AddStatistic {
            get {
                return ResourceManager.GetString(ch.A(274460714), resourceCulture);
            }
        }

        internal static string AddTimeMarkers {
            get {
                return ResourceManager.GetString(ch.A(274460735), resourceCulture);
            }
        }

        internal static string AddToCollectionPreviewTextFormat {
            get {
                return ResourceManager.GetString(ch.A(274460674), resourceCulture);
            }
        }

        internal static string AddToCurrentReport {
            get {
                return ResourceManager.GetString(ch.A(274462715), resourceCulture);
            }
        }

        internal static string AddToNewReport {
            get {
                return ResourceManager.GetString(ch.A(274462658), resourceCulture);
            }
        }

        internal static string AddToReportPreviewTextFormat {
            get {
                return ResourceManager.GetString(ch.A(274462633), resourceCulture);
            }
        }

        internal static string AddValueLine {
            get {
                return ResourceManager.GetString(ch.A(274462602), resourceCulture);
            }
        }

        internal static string ADeviceAttachedToTheSystemWasNotRecognized {
            get {
                return ResourceManager.GetString(ch.A(274462623), resourceCulture);
            }
        }

        internal static string Alarm {
            get {
                return ResourceManager.GetString(ch.A(274462542), resourceCulture);
            }
        }

        internal static string AlarmIgnoreWarning {
            get {
                return ResourceManager.GetString(ch.A(274462554), resourceCulture);
            }
        }

        internal static string AlarmLowercase {
            get {
                return ResourceManager.GetString(ch.A(274462501), resourceCulture);
            }
        }

        internal static string AlarmRules {
            get {
                return ResourceManager.GetString(ch.A(274383025), resourceCulture);
            }
        }

        internal static string AlarmWarningLowercase {
            get {
                return ResourceManager.GetString(ch.A(274462472), resourceCulture);
            }
        }

        internal static string AllDevicesDisconnected {
            get {
                return ResourceManager.GetString(ch.A(274462484), resourceCulture);
            }
        }

        internal static string AllTimeIntervalsMustBePositive {
            get {
                return ResourceManager.GetString(ch.A(274462451), resourceCulture);
            }
        }

        internal static string AmbientTempColon {
            get {
                return ResourceManager.GetString(ch.A(274462422), resourceCulture);
            }
        }

        internal static string AppEncounteredProblem {
            get {
                return ResourceManager.GetString(ch.A(274462399), resourceCulture);
            }
        }

        internal static string ApplicationError {
            get {
                return ResourceManager.GetString(ch.A(274462363), resourceCulture);
            }
        }

        internal static string Apply {
            get {
                return ResourceManager.GetString(ch.A(274462304), resourceCulture);
            }
        }

        internal static string ApplyScale {
            get {
                return ResourceManager.GetString(ch.A(274462332), resourceCulture);
            }
        }

        internal static string AreYouSure {
            get {
                return ResourceManager.GetString(ch.A(274462287), resourceCulture);
            }
        }

        internal static string Autohide {
            get {
                return ResourceManager.GetString(ch.A(274462302), resourceCulture);
            }
        }

        internal static string Automatic {
            get {
                return ResourceManager.GetString(ch.A(274462255), resourceCulture);
            }
        }

        internal static string AxisPositionsTitle {
            get {
                return ResourceManager.GetString(ch.A(274462271), resourceCulture);
            }
        }

        internal static string Back {
            get {
                return ResourceManager.GetString(ch.A(274462214), resourceCulture);
            }
        }

        internal static string Background {
            get {
                return ResourceManager.GetString(ch.A(274462227), resourceCulture);
            }
        }

        internal static string BatchStartLog {
            get {
                return ResourceManager.GetString(ch.A(274462178), resourceCulture);
            }
        }

        internal static string BatteryLevel {
            get {
                return ResourceManager.GetString(ch.A(274462198), resourceCulture);
            }
        }

        internal static string BatteryLevelColon {
            get {
                return ResourceManager.GetString(ch.A(274462171), resourceCulture);
            }
        }

        internal static string Beacons {
            get {
                return ResourceManager.GetString(ch.A(274462115), resourceCulture);
            }
        }

        internal static string BelowLowercase {
            get {
                return ResourceManager.GetString(ch.A(274462129), resourceCulture);
            }
        }

        internal static string BothReferenceOrEngineeringUnitValuesCannotBeTheSame {
            get {
                return ResourceManager.GetString(ch.A(274462084), resourceCulture);
            }
        }

        internal static string Bottom {
            get {
                return ResourceManager.GetString(ch.A(274448866), resourceCulture);
            }
        }

        internal static string BoxZoomContextLabel {
            get {
                return ResourceManager.GetString(ch.A(274462030), resourceCulture);
            }
        }

        internal static string Browse {
            get {
                return ResourceManager.GetString(ch.A(274461992), resourceCulture);
            }
        }

        internal static string Calibrate {
            get {
                return ResourceManager.GetString(ch.A(274461991), resourceCulture);
            }
        }

        internal static string CalibrateADevice {
            get {
                return ResourceManager.GetString(ch.A(274462007), resourceCulture);
            }
        }

        internal static string Calibration {
            get {
                return ResourceManager.GetString(ch.A(274461980), resourceCulture);
            }
        }

        internal static string CalibrationDate {
            get {
                return ResourceManager.GetString(ch.A(274461934), resourceCulture);
            }
        }

        internal static string CalibrationIntervalColon {
            get {
                return ResourceManager.GetString(ch.A(274461940), resourceCulture);
            }
        }

        internal static string CalibrationIsDueOnDateFormat {
            get {
                return ResourceManager.GetString(ch.A(274461909), resourceCulture);
            }
        }

        internal static string CalibrationNotRequired {
            get {
                return ResourceManager.GetString(ch.A(274461878), resourceCulture);
            }
        }

        internal static string CalibrationWasDueOnDateFormat {
            get {
                return ResourceManager.GetString(ch.A(274461845), resourceCulture);
            }
        }

        internal static string Cancel {
            get {
                return ResourceManager.GetString(ch.A(274461769), resourceCulture);
            }
        }

        internal static string Cancelled {
            get {
                return ResourceManager.GetString(ch.A(274461764), resourceCulture);
            }
        }

        internal static string CannotChangeProperties {
            get {
                return ResourceManager.GetString(ch.A(274461780), resourceCulture);
            }
        }

        internal static string CannotDeleteSelectedDatasets {
            get {
                return ResourceManager.GetString(ch.A(274461747), resourceCulture);
            }
        }

        internal static string CannotDownloadFromDevicesListFormat {
            get {
                return ResourceManager.GetString(ch.A(274461716), resourceCulture);
            }
        }

        internal static string CannotExportToTheSelectedFolder {
            get {
                return ResourceManager.GetString(ch.A(274463694), resourceCulture);
            }
        }

        internal static string CannotImportSelectedFolders {
            get {
                return ResourceManager.GetString(ch.A(274463652), resourceCulture);
            }
        }

        internal static string CannotPerformOperationsOnUnclaimedDevicesFormat {
            get {
                return ResourceManager.GetString(ch.A(274463622), resourceCulture);
            }
        }

        internal static string CannotRemoveChannel {
            get {
                return ResourceManager.GetString(ch.A(274463564), resourceCulture);
            }
        }

        internal static string CannotSelectFolder {
            get {
                return ResourceManager.GetString(ch.A(274463574), resourceCulture);
            }
        }

        internal static string CannotStartRealTime {
            get {
                return ResourceManager.GetString(ch.A(274463537), resourceCulture);
            }
        }

        internal static string Centimeters {
            get {
                return ResourceManager.GetString(ch.A(274463515), resourceCulture);
            }
        }

        internal static string Change {
            get {
                return ResourceManager.GetString(ch.A(274463469), resourceCulture);
            }
        }

        internal static string ChangeAll {
            get {
                return ResourceManager.GetString(ch.A(274463480), resourceCulture);
            }
        }

        internal static string ChangesAccepted {
            get {
                return ResourceManager.GetString(ch.A(274463432), resourceCulture);
            }
        }

        internal static string ChangesByLowercase {
            get {
                return ResourceManager.GetString(ch.A(274463454), resourceCulture);
            }
        }

        internal static string ChangesRejected {
            get {
                return ResourceManager.GetString(ch.A(274463417), resourceCulture);
            }
        }

        internal static string Channel {
            get {
                return ResourceManager.GetString(ch.A(274395626), resourceCulture);
            }
        }

        internal static string ChannelColon {
            get {
                return ResourceManager.GetString(ch.A(274463375), resourceCulture);
            }
        }

        internal static string ChannelHeaderCSV {
            get {
                return ResourceManager.GetString(ch.A(274463376), resourceCulture);
            }
        }

        internal static string AnnotationDescription {
            get {
                return ResourceManager.GetString("AnnotationDescription", resourceCulture);
            }
        }

        internal static string NotApplicableShort {
            get {
                return ResourceManager.GetString("NotApplicableShort", resourceCulture);
            }
        }

        internal static string Graph_AddAnnotationGraphCommmandLabel {
            get {
                return ResourceManager.GetString("Graph_AddAnnotationGraphCommmandLabel", resourceCulture);
            }
        }

        internal static string Graph_AddAnnotationPointCommandLabel {
            get {
                return ResourceManager.GetString("Graph_AddAnnotationPointCommandLabel", resourceCulture);
            }
        }

        internal static string Graph_ClickBoxZoomCommandLabel {
            get {
                return ResourceManager.GetString("Graph_ClickBoxZoomCommandLabel", resourceCulture);
            }
        }

        internal static string Graph_ClickHorZoomCommandLabel {
            get {
                return ResourceManager.GetString("Graph_ClickHorZoomCommandLabel", resourceCulture);
            }
        }

        internal static string Graph_ClickSelectCommandLabel {
            get {
                return ResourceManager.GetString("Graph_ClickSelectCommandLabel", resourceCulture);
            }
        }

        internal static string Graph_ClickVertZoomCommandLabel {
            get {
                return ResourceManager.GetString("Graph_ClickVertZoomCommandLabel", resourceCulture);
            }
        }

        internal static string Graph_HorizontalScrollCommandLabel {
            get {
                return ResourceManager.GetString("Graph_HorizontalScrollCommandLabel", resourceCulture);
            }
        }

        internal static string Graph_LockVerticalCommandLabel {
            get {
                return ResourceManager.GetString("Graph_LockVerticalCommandLabel", resourceCulture);
            }
        }

        internal static string Graph_ManageLines {
            get {
                return ResourceManager.GetString("Graph_ManageLines", resourceCulture);
            }
        }

        internal static string Graph_NewLine {
            get {
                return ResourceManager.GetString("Graph_NewLine", resourceCulture);
            }
        }

        internal static string Graph_Parent_ManageTimeMarkerCollections {
            get {
                return ResourceManager.GetString("Graph_Parent_ManageTimeMarkerCollections", resourceCulture);
            }
        }

        internal static string Graph_Parent_NewTimeMarkerCollection {
            get {
                return ResourceManager.GetString("Graph_Parent_NewTimeMarkerCollection", resourceCulture);
            }
        }

        internal static string Graph_Parent_TimeMarkerCollections {
            get {
                return ResourceManager.GetString("Graph_Parent_TimeMarkerCollections", resourceCulture);
            }
        }

        internal static string Graph_ValueLines {
            get {
                return ResourceManager.GetString("Graph_ValueLines", resourceCulture);
            }
        }

        internal static string Graph_ZoomAllCommandLabel {
            get {
                return ResourceManager.GetString("Graph_ZoomAllCommandLabel", resourceCulture);
            }
        }

        internal static string Lock16 {
            get {
                return ResourceManager.GetString("Lock16", resourceCulture);
            }
        }

        internal static string Report_Common_SetScaleCommandLabel {
            get {
                return ResourceManager.GetString("Report_Common_SetScaleCommandLabel", resourceCulture);
            }
        }

        internal static string Select16 {
            get {
                return ResourceManager.GetString("Select16", resourceCulture);
            }
        }

        internal static string SetScale16 {
            get {
                return ResourceManager.GetString("SetScale16", resourceCulture);
            }
        }

        internal static string Ticker {
            get {
                return ResourceManager.GetString("Ticker", resourceCulture);
            }
        }

        internal static string Zoom16 {
            get {
                return ResourceManager.GetString("Zoom16", resourceCulture);
            }
        }

        internal static string ZoomAll16 {
            get {
                return ResourceManager.GetString("ZoomAll16", resourceCulture);
            }
        }

        internal static string ZoomHor16 {
            get {
                return ResourceManager.GetString("ZoomHor16", resourceCulture);
            }
        }

        internal static string ZoomVert16 {
            get {
                return ResourceManager.GetString("ZoomVert16", resourceCulture);
            }
        }

        internal static string ChannelHeaderMath {
            get {
                return ResourceManager.GetString(ch.A(274463353), resourceCulture);
            }
        }

        internal static string ChannelName {
            get {
                return ResourceManager.GetString(ch.A(274463297), resourceCulture);
            }
        }

        internal static string Channels {
            get {
                return ResourceManager.GetString(ch.A(274395148), resourceCulture);
            }
        }

        internal static string ChannelsColon {
            get {
                return ResourceManager.GetString(ch.A(274463315), resourceCulture);
            }
        }

        internal static string ChannelTitleFormat {
            get {
                return ResourceManager.GetString(ch.A(274463271), resourceCulture);
            }
        }

        internal static string ChannelWithNumFormat {
            get {
                return ResourceManager.GetString(ch.A(274463246), resourceCulture);
            }
        }

        internal static string CheckingForASolutionEllipsis {
            get {
                return ResourceManager.GetString(ch.A(274463211), resourceCulture);
            }
        }

        internal static string ChooseAFirmwareUpgradeFile {
            get {
                return ResourceManager.GetString(ch.A(274463180), resourceCulture);
            }
        }

        internal static string ChooseAReportTitle {
            get {
                return ResourceManager.GetString(ch.A(274463151), resourceCulture);
            }
        }

        internal static string ChooseDeviceModel {
            get {
                return ResourceManager.GetString(ch.A(274463158), resourceCulture);
            }
        }

        internal static string Clear {
            get {
                return ResourceManager.GetString(ch.A(274463134), resourceCulture);
            }
        }

        internal static string ClearAll {
            get {
                return ResourceManager.GetString(ch.A(274463082), resourceCulture);
            }
        }

        internal static string ClearingPasswordEllipsis {
            get {
                return ResourceManager.GetString(ch.A(274463099), resourceCulture);
            }
        }

        internal static string Close {
            get {
                return ResourceManager.GetString(ch.A(274463064), resourceCulture);
            }
        }

        internal static string Cloud {
            get {
                return ResourceManager.GetString(ch.A(274381944), resourceCulture);
            }
        }

        internal static string Color {
            get {
                return ResourceManager.GetString(ch.A(274463060), resourceCulture);
            }
        }

        internal static string ColorColon {
            get {
                return ResourceManager.GetString(ch.A(274463008), resourceCulture);
            }
        }

        internal static string Columns {
            get {
                return ResourceManager.GetString(ch.A(274396649), resourceCulture);
            }
        }

        internal static string CommandTimesliceSelectTimeScaleDesc {
            get {
                return ResourceManager.GetString(ch.A(274463027), resourceCulture);
            }
        }

        internal static string CommandTimesliceSelectTimeScaleKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274462957), resourceCulture);
            }
        }

        internal static string CommandTimesliceSelectTimeScaleLabel {
            get {
                return ResourceManager.GetString(ch.A(274462937), resourceCulture);
            }
        }

        internal static string CommandZoomSliceToExtentsDesc {
            get {
                return ResourceManager.GetString(ch.A(274462898), resourceCulture);
            }
        }

        internal static string CommandZoomSliceToExtentsKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274462870), resourceCulture);
            }
        }

        internal static string CommandZoomSliceToExtentsLabel {
            get {
                return ResourceManager.GetString(ch.A(274462796), resourceCulture);
            }
        }

        internal static string Comment {
            get {
                return ResourceManager.GetString(ch.A(274387379), resourceCulture);
            }
        }

        internal static string Communication {
            get {
                return ResourceManager.GetString(ch.A(274462755), resourceCulture);
            }
        }

        internal static string ConfirmChangeDefault {
            get {
                return ResourceManager.GetString(ch.A(274462775), resourceCulture);
            }
        }

        internal static string ConfirmClaimFromSomeoneElse {
            get {
                return ResourceManager.GetString(ch.A(274462736), resourceCulture);
            }
        }

        internal static string ConfirmClearPasswordMessage {
            get {
                return ResourceManager.GetString(ch.A(274464754), resourceCulture);
            }
        }

        internal static string ConfirmClearPasswordTitle {
            get {
                return ResourceManager.GetString(ch.A(274464724), resourceCulture);
            }
        }

        internal static string ConfirmCloseDuringDownload {
            get {
                return ResourceManager.GetString(ch.A(274464692), resourceCulture);
            }
        }

        internal static string ConfirmCloseDuringRealTimeMessage {
            get {
                return ResourceManager.GetString(ch.A(274464663), resourceCulture);
            }
        }

        internal static string ConfirmCloseDuringRealTimeTitle {
            get {
                return ResourceManager.GetString(ch.A(274464591), resourceCulture);
            }
        }

        internal static string ConfirmDeleteAnnotation {
            get {
                return ResourceManager.GetString(ch.A(274464549), resourceCulture);
            }
        }

        internal static string ConfirmDeleteSelectedUnitMessage {
            get {
                return ResourceManager.GetString(ch.A(274464515), resourceCulture);
            }
        }

        internal static string ConfirmDisplayChartMessage {
            get {
                return ResourceManager.GetString(ch.A(274464504), resourceCulture);
            }
        }

        internal static string ConfirmDisplayChartTitle {
            get {
                return ResourceManager.GetString(ch.A(274464475), resourceCulture);
            }
        }

        internal static string ConfirmNewPasswordColon {
            get {
                return ResourceManager.GetString(ch.A(274464440), resourceCulture);
            }
        }

        internal static string ConfirmPasswordColon {
            get {
                return ResourceManager.GetString(ch.A(274464390), resourceCulture);
            }
        }

        internal static string ConfirmPermDeleteDatasets {
            get {
                return ResourceManager.GetString(ch.A(274464355), resourceCulture);
            }
        }

        internal static string ConfirmPermDeleteReports {
            get {
                return ResourceManager.GetString(ch.A(274464323), resourceCulture);
            }
        }

        internal static string ConfirmReloadingOpenReport {
            get {
                return ResourceManager.GetString(ch.A(274464288), resourceCulture);
            }
        }

        internal static string ConfirmRemoveDatasetFromReportsFormat {
            get {
                return ResourceManager.GetString(ch.A(274464259), resourceCulture);
            }
        }

        internal static string ConfirmResetDevice {
            get {
                return ResourceManager.GetString(ch.A(274464255), resourceCulture);
            }
        }

        internal static string ConfirmResetDevicesApplyChanges {
            get {
                return ResourceManager.GetString(ch.A(274464198), resourceCulture);
            }
        }

        internal static string ConfirmResetDeviceTitle {
            get {
                return ResourceManager.GetString(ch.A(274464188), resourceCulture);
            }
        }

        internal static string ConfirmResetDeviceWritingCalibrationDate {
            get {
                return ResourceManager.GetString(ch.A(274464154), resourceCulture);
            }
        }

        internal static string ConfirmResetSelectedDevicesTitle {
            get {
                return ResourceManager.GetString(ch.A(274464075), resourceCulture);
            }
        }

        internal static string ConfirmSave {
            get {
                return ResourceManager.GetString(ch.A(274464032), resourceCulture);
            }
        }

        internal static string ConfirmSaveChangesTitle {
            get {
                return ResourceManager.GetString(ch.A(274464050), resourceCulture);
            }
        }

        internal static string ConfirmSaveChangesUnitMessage {
            get {
                return ResourceManager.GetString(ch.A(274464016), resourceCulture);
            }
        }

        internal static string ConfirmStopBeforeDownload {
            get {
                return ResourceManager.GetString(ch.A(274463988), resourceCulture);
            }
        }

        internal static string ConfirmStopBeforeDownloadingTitle {
            get {
                return ResourceManager.GetString(ch.A(274463956), resourceCulture);
            }
        }

        internal static string ConnectedDevices {
            get {
                return ResourceManager.GetString(ch.A(274463884), resourceCulture);
            }
        }

        internal static string CoolingFlags {
            get {
                return ResourceManager.GetString(ch.A(274463893), resourceCulture);
            }
        }

        internal static string CoolingFlagsEllipsis {
            get {
                return ResourceManager.GetString(ch.A(274463846), resourceCulture);
            }
        }

        internal static string Copy {
            get {
                return ResourceManager.GetString(ch.A(274463811), resourceCulture);
            }
        }

        internal static string CopyMessageToClipboard {
            get {
                return ResourceManager.GetString(ch.A(274463836), resourceCulture);
            }
        }

        internal static string Created {
            get {
                return ResourceManager.GetString(ch.A(274397003), resourceCulture);
            }
        }

        internal static string CreatedBy {
            get {
                return ResourceManager.GetString(ch.A(274463803), resourceCulture);
            }
        }

        internal static string CreatedByColon {
            get {
                return ResourceManager.GetString(ch.A(274463755), resourceCulture);
            }
        }

        internal static string CreatedDateColon {
            get {
                return ResourceManager.GetString(ch.A(274463774), resourceCulture);
            }
        }

        internal static string CursorSelectContextLabel {
            get {
                return ResourceManager.GetString(ch.A(274457575), resourceCulture);
            }
        }

        internal static string CustomParentheses {
            get {
                return ResourceManager.GetString(ch.A(274457540), resourceCulture);
            }
        }

        internal static string Cut {
            get {
                return ResourceManager.GetString(ch.A(274457516), resourceCulture);
            }
        }

        internal static string DataAlreadyImported {
            get {
                return ResourceManager.GetString(ch.A(274457510), resourceCulture);
            }
        }

        internal static string DataAlreadyImportedDevicesListFormat {
            get {
                return ResourceManager.GetString(ch.A(274457472), resourceCulture);
            }
        }

        internal static string DatapointsColon {
            get {
                return ResourceManager.GetString(ch.A(274457469), resourceCulture);
            }
        }

        internal static string DatasetsColon {
            get {
                return ResourceManager.GetString(ch.A(274457411), resourceCulture);
            }
        }

        internal static string DatasetsInUseFormat {
            get {
                return ResourceManager.GetString(ch.A(274457431), resourceCulture);
            }
        }

        internal static string DataTable {
            get {
                return ResourceManager.GetString(ch.A(274457393), resourceCulture);
            }
        }

        internal static string Date {
            get {
                return ResourceManager.GetString(ch.A(274457345), resourceCulture);
            }
        }

        internal static string DateAndTime {
            get {
                return ResourceManager.GetString(ch.A(274457370), resourceCulture);
            }
        }

        internal static string DateMustBeSelected {
            get {
                return ResourceManager.GetString(ch.A(274457324), resourceCulture);
            }
        }

        internal static string DateNotSelected {
            get {
                return ResourceManager.GetString(ch.A(274457335), resourceCulture);
            }
        }

        internal static string DateOutOfRange {
            get {
                return ResourceManager.GetString(ch.A(274457309), resourceCulture);
            }
        }

        internal static string DateOutOfRangeDesc {
            get {
                return ResourceManager.GetString(ch.A(274457248), resourceCulture);
            }
        }

        internal static string Day {
            get {
                return ResourceManager.GetString(ch.A(274457227), resourceCulture);
            }
        }

        internal static string DayLowercase {
            get {
                return ResourceManager.GetString(ch.A(274457221), resourceCulture);
            }
        }

        internal static string DaysFormat {
            get {
                return ResourceManager.GetString(ch.A(274457238), resourceCulture);
            }
        }

        internal static string DaysLowercase {
            get {
                return ResourceManager.GetString(ch.A(274457209), resourceCulture);
            }
        }

        internal static string DayTextFormat {
            get {
                return ResourceManager.GetString(ch.A(274457165), resourceCulture);
            }
        }

        internal static string Default {
            get {
                return ResourceManager.GetString(ch.A(274457169), resourceCulture);
            }
        }

        internal static string DefaultBrackets {
            get {
                return ResourceManager.GetString(ch.A(274457135), resourceCulture);
            }
        }

        internal static string Delay {
            get {
                return ResourceManager.GetString(ch.A(274457141), resourceCulture);
            }
        }

        internal static string DelayColon {
            get {
                return ResourceManager.GetString(ch.A(274457089), resourceCulture);
            }
        }

        internal static string Delete {
            get {
                return ResourceManager.GetString(ch.A(274457104), resourceCulture);
            }
        }

        internal static string DeleteAllButtonText {
            get {
                return ResourceManager.GetString(ch.A(274457071), resourceCulture);
            }
        }

        internal static string DeleteAnnotation {
            get {
                return ResourceManager.GetString(ch.A(274457033), resourceCulture);
            }
        }

        internal static string DeleteButtonText {
            get {
                return ResourceManager.GetString(ch.A(274457054), resourceCulture);
            }
        }

        internal static string DeletedItemsFoldersCannotBeSelected {
            get {
                return ResourceManager.GetString(ch.A(274456999), resourceCulture);
            }
        }

        internal static string DeleteFolder {
            get {
                return ResourceManager.GetString(ch.A(274456977), resourceCulture);
            }
        }

        internal static string DeletePreviewText {
            get {
                return ResourceManager.GetString(ch.A(274456930), resourceCulture);
            }
        }

        internal static string Delta {
            get {
                return ResourceManager.GetString(ch.A(274456906), resourceCulture);
            }
        }

        internal static string Description {
            get {
                return ResourceManager.GetString(ch.A(274456902), resourceCulture);
            }
        }

        internal static string DescriptionColon {
            get {
                return ResourceManager.GetString(ch.A(274456872), resourceCulture);
            }
        }

        internal static string DestinationUnitColon {
            get {
                return ResourceManager.GetString(ch.A(274456881), resourceCulture);
            }
        }

        internal static string DetailsFoundInFile {
            get {
                return ResourceManager.GetString(ch.A(274456858), resourceCulture);
            }
        }

        internal static string Device {
            get {
                return ResourceManager.GetString(ch.A(274388744), resourceCulture);
            }
        }

        internal static string DeviceAlarmRuleFormat {
            get {
                return ResourceManager.GetString(ch.A(274456805), resourceCulture);
            }
        }

        internal static string DeviceDescriptionColon {
            get {
                return ResourceManager.GetString(ch.A(274456769), resourceCulture);
            }
        }

        internal static string DeviceDisconnected {
            get {
                return ResourceManager.GetString(ch.A(274456748), resourceCulture);
            }
        }

        internal static string DeviceDoesNotContainDataFormat {
            get {
                return ResourceManager.GetString(ch.A(274456759), resourceCulture);
            }
        }

        internal static string DeviceEncounteredAProblemFormat {
            get {
                return ResourceManager.GetString(ch.A(274456682), resourceCulture);
            }
        }

        internal static string DeviceFirmwareUpgradeFailed {
            get {
                return ResourceManager.GetString(ch.A(274456640), resourceCulture);
            }
        }

        internal static string DeviceHasNeverBeenCalibrated {
            get {
                return ResourceManager.GetString(ch.A(274456610), resourceCulture);
            }
        }

        internal static string DeviceID {
            get {
                return ResourceManager.GetString(ch.A(274387048), resourceCulture);
            }
        }

        internal static string DeviceIDColon {
            get {
                return ResourceManager.GetString(ch.A(274456583), resourceCulture);
            }
        }

        internal static string DeviceIsDueForCalibrationFormat {
            get {
                return ResourceManager.GetString(ch.A(274458603), resourceCulture);
            }
        }

        internal static string DeviceLostPowerRunning {
            get {
                return ResourceManager.GetString(ch.A(274458561), resourceCulture);
            }
        }

        internal static string DeviceLostPowerWaitingToStart {
            get {
                return ResourceManager.GetString(ch.A(274458540), resourceCulture);
            }
        }

        internal static string DeviceModelMustBeSelected {
            get {
                return ResourceManager.GetString(ch.A(274458496), resourceCulture);
            }
        }

        internal static string DeviceName {
            get {
                return ResourceManager.GetString(ch.A(274458464), resourceCulture);
            }
        }

        internal static string DeviceNameColon {
            get {
                return ResourceManager.GetString(ch.A(274458483), resourceCulture);
            }
        }

        internal static string DeviceNameLowercase {
            get {
                return ResourceManager.GetString(ch.A(274458457), resourceCulture);
            }
        }

        internal static string DeviceNotFound {
            get {
                return ResourceManager.GetString(ch.A(274458403), resourceCulture);
            }
        }

        internal static string DeviceNotFoundMaybeDisconnected {
            get {
                return ResourceManager.GetString(ch.A(274458422), resourceCulture);
            }
        }

        internal static string DeviceNotSupported {
            get {
                return ResourceManager.GetString(ch.A(274458348), resourceCulture);
            }
        }

        internal static string DeviceReading {
            get {
                return ResourceManager.GetString(ch.A(274458359), resourceCulture);
            }
        }

        internal static string DeviceRecognizedButIsNotSupportedByThisVersionOfSoftwareFormat {
            get {
                return ResourceManager.GetString(ch.A(274458331), resourceCulture);
            }
        }

        internal static string DevicesAlreadyClaimed {
            get {
                return ResourceManager.GetString(ch.A(274458270), resourceCulture);
            }
        }

        internal static string DevicesApproachingCalibrationDates {
            get {
                return ResourceManager.GetString(ch.A(274458234), resourceCulture);
            }
        }

        internal static string DevicesApproachingCalibrationDatesListHeader {
            get {
                return ResourceManager.GetString(ch.A(274458197), resourceCulture);
            }
        }

        internal static string DevicesColon {
            get {
                return ResourceManager.GetString(ch.A(274458118), resourceCulture);
            }
        }

        internal static string DeviceWentOfflineFormat {
            get {
                return ResourceManager.GetString(ch.A(274458091), resourceCulture);
            }
        }

        internal static string Diagnostics {
            get {
                return ResourceManager.GetString(ch.A(274458057), resourceCulture);
            }
        }

        internal static string DirectCommunication {
            get {
                return ResourceManager.GetString(ch.A(274458075), resourceCulture);
            }
        }

        internal static string Disable {
            get {
                return ResourceManager.GetString(ch.A(274458021), resourceCulture);
            }
        }

        internal static string DisconnectedDevices {
            get {
                return ResourceManager.GetString(ch.A(274458035), resourceCulture);
            }
        }

        internal static string Display {
            get {
                return ResourceManager.GetString(ch.A(274458013), resourceCulture);
            }
        }

        internal static string DisplayNameColon {
            get {
                return ResourceManager.GetString(ch.A(274457963), resourceCulture);
            }
        }

        internal static string DLLVersionColon {
            get {
                return ResourceManager.GetString(ch.A(274457968), resourceCulture);
            }
        }

        internal static string DoNotSave {
            get {
                return ResourceManager.GetString(ch.A(274457926), resourceCulture);
            }
        }

        internal static string DonTReSignTheReport {
            get {
                return ResourceManager.GetString(ch.A(274457942), resourceCulture);
            }
        }

        internal static string DownloadInProgress {
            get {
                return ResourceManager.GetString(ch.A(274457904), resourceCulture);
            }
        }

        internal static string DownloadTime {
            get {
                return ResourceManager.GetString(ch.A(274395717), resourceCulture);
            }
        }

        internal static string DueOrOverdue {
            get {
                return ResourceManager.GetString(ch.A(274457883), resourceCulture);
            }
        }

        internal static string Duplicate {
            get {
                return ResourceManager.GetString(ch.A(274457836), resourceCulture);
            }
        }

        internal static string DurationColon {
            get {
                return ResourceManager.GetString(ch.A(274457852), resourceCulture);
            }
        }

        internal static string Edit {
            get {
                return ResourceManager.GetString(ch.A(274457792), resourceCulture);
            }
        }

        internal static string EditButtonText {
            get {
                return ResourceManager.GetString(ch.A(274457821), resourceCulture);
            }
        }

        internal static string EditContactTitle {
            get {
                return ResourceManager.GetString(ch.A(274457760), resourceCulture);
            }
        }

        internal static string ElectronicSignatureAcceptedText {
            get {
                return ResourceManager.GetString(ch.A(274457737), resourceCulture);
            }
        }

        internal static string EsigCapMeaning {
            get {
                return ResourceManager.GetString("EsigCapMeaning", resourceCulture);
            }
        }

        internal static string ElectronicSignatureMeaningFormat {
            get {
                return ResourceManager.GetString(ch.A(274457711), resourceCulture);
            }
        }

        internal static string ElectronicSignatureRejectedText {
            get {
                return ResourceManager.GetString(ch.A(274457668), resourceCulture);
            }
        }

        internal static string EmailColon {
            get {
                return ResourceManager.GetString(ch.A(274457658), resourceCulture);
            }
        }

        internal static string EmailLowercase {
            get {
                return ResourceManager.GetString(ch.A(274457613), resourceCulture);
            }
        }

        internal static string EmailMustBeInAValidFormat {
            get {
                return ResourceManager.GetString(ch.A(274457616), resourceCulture);
            }
        }

        internal static string EmailSenderInfoMissing {
            get {
                return ResourceManager.GetString(ch.A(274459632), resourceCulture);
            }
        }

        internal static string EmailSettings {
            get {
                return ResourceManager.GetString(ch.A(274459615), resourceCulture);
            }
        }

        internal static string EmailSettingsMustBeConfigured {
            get {
                return ResourceManager.GetString(ch.A(274459555), resourceCulture);
            }
        }

        internal static string EmailSettingsNotConfigured {
            get {
                return ResourceManager.GetString(ch.A(274459527), resourceCulture);
            }
        }

        internal static string EmailTextAddressColon {
            get {
                return ResourceManager.GetString(ch.A(274459494), resourceCulture);
            }
        }

        internal static string EmptyDeletedItems {
            get {
                return ResourceManager.GetString(ch.A(274459458), resourceCulture);
            }
        }

        internal static string EmptyPassword {
            get {
                return ResourceManager.GetString(ch.A(274459434), resourceCulture);
            }
        }

        internal static string EmptyReportName {
            get {
                return ResourceManager.GetString(ch.A(274459454), resourceCulture);
            }
        }

        internal static string Enable {
            get {
                return ResourceManager.GetString(ch.A(274459396), resourceCulture);
            }
        }

        internal static string Enabled {
            get {
                return ResourceManager.GetString(ch.A(274388916), resourceCulture);
            }
        }

        internal static string EnabledColon {
            get {
                return ResourceManager.GetString(ch.A(274459411), resourceCulture);
            }
        }

        internal static string EnableEngineeringUnit {
            get {
                return ResourceManager.GetString(ch.A(274459364), resourceCulture);
            }
        }

        internal static string EnableHighTrigger {
            get {
                return ResourceManager.GetString(ch.A(274459328), resourceCulture);
            }
        }

        internal static string EnableHighTriggerColon {
            get {
                return ResourceManager.GetString(ch.A(274459304), resourceCulture);
            }
        }

        internal static string EnableHorizontalScrollContextLabel {
            get {
                return ResourceManager.GetString(ch.A(274459319), resourceCulture);
            }
        }

        internal static string EnableLowTrigger {
            get {
                return ResourceManager.GetString(ch.A(274459246), resourceCulture);
            }
        }

        internal static string EnableLowTriggerColon {
            get {
                return ResourceManager.GetString(ch.A(274459255), resourceCulture);
            }
        }

        internal static string EnableRecording {
            get {
                return ResourceManager.GetString(ch.A(274459219), resourceCulture);
            }
        }

        internal static string EnableXAxisTrigger {
            get {
                return ResourceManager.GetString(ch.A(274459193), resourceCulture);
            }
        }

        internal static string EnableXAxisTriggerColon {
            get {
                return ResourceManager.GetString(ch.A(274459136), resourceCulture);
            }
        }

        internal static string EnableYAxisTrigger {
            get {
                return ResourceManager.GetString(ch.A(274459118), resourceCulture);
            }
        }

        internal static string EnableYAxisTriggerColon {
            get {
                return ResourceManager.GetString(ch.A(274459081), resourceCulture);
            }
        }

        internal static string EnableZAxisTrigger {
            get {
                return ResourceManager.GetString(ch.A(274459095), resourceCulture);
            }
        }

        internal static string EnableZAxisTriggerColon {
            get {
                return ResourceManager.GetString(ch.A(274459070), resourceCulture);
            }
        }

        internal static string EndOfMessage {
            get {
                return ResourceManager.GetString(ch.A(274459036), resourceCulture);
            }
        }

        internal static string EndTimeColon {
            get {
                return ResourceManager.GetString(ch.A(274458977), resourceCulture);
            }
        }

        internal static string EngineeringUnit {
            get {
                return ResourceManager.GetString(ch.A(274458994), resourceCulture);
            }
        }

        internal static string EngineeringUnitMustBeSelectedMessage {
            get {
                return ResourceManager.GetString(ch.A(274458968), resourceCulture);
            }
        }

        internal static string EngineeringUnitMustBeSelectedTitle {
            get {
                return ResourceManager.GetString(ch.A(274458933), resourceCulture);
            }
        }

        internal static string EngineeringUnits {
            get {
                return ResourceManager.GetString(ch.A(274384365), resourceCulture);
            }
        }

        internal static string EnterCalDateColon {
            get {
                return ResourceManager.GetString(ch.A(274458860), resourceCulture);
            }
        }

        internal static string EnterNewReportName {
            get {
                return ResourceManager.GetString(ch.A(274458868), resourceCulture);
            }
        }

        internal static string EnterNewReportNameColon {
            get {
                return ResourceManager.GetString(ch.A(274458847), resourceCulture);
            }
        }

        internal static string EnterPassword {
            get {
                return ResourceManager.GetString(ch.A(274458813), resourceCulture);
            }
        }

        internal static string EnterPasswordColon {
            get {
                return ResourceManager.GetString(ch.A(274458753), resourceCulture);
            }
        }

        internal static string EnterSerialNumber {
            get {
                return ResourceManager.GetString(ch.A(274458728), resourceCulture);
            }
        }

        internal static string EnterSerialNumberColon {
            get {
                return ResourceManager.GetString(ch.A(274458736), resourceCulture);
            }
        }

        internal static string Error {
            get {
                return ResourceManager.GetString(ch.A(274458719), resourceCulture);
            }
        }

        internal static string ErrorDownloadingDataset {
            get {
                return ResourceManager.GetString(ch.A(274458667), resourceCulture);
            }
        }

        internal static string ErrorImportingDatasetFormat {
            get {
                return ResourceManager.GetString(ch.A(274458633), resourceCulture);
            }
        }

        internal static string ErrorOccurredWhileSavingFormat {
            get {
                return ResourceManager.GetString(ch.A(274460651), resourceCulture);
            }
        }

        internal static string ErrorOpeningFileFormat {
            get {
                return ResourceManager.GetString(ch.A(274460622), resourceCulture);
            }
        }

        internal static string ErrorRefreshingFormat {
            get {
                return ResourceManager.GetString(ch.A(274460589), resourceCulture);
            }
        }

        internal static string ErrorReportSentThankYouForYourFeedback {
            get {
                return ResourceManager.GetString(ch.A(274460553), resourceCulture);
            }
        }

        internal static string ErrorResettingFormat {
            get {
                return ResourceManager.GetString(ch.A(274460516), resourceCulture);
            }
        }

        internal static string ErrorRestartingRealTimeFormat {
            get {
                return ResourceManager.GetString(ch.A(274460481), resourceCulture);
            }
        }

        internal static string ErrorSendingEmail {
            get {
                return ResourceManager.GetString(ch.A(274460453), resourceCulture);
            }
        }

        internal static string ErrorStartingFormat {
            get {
                return ResourceManager.GetString(ch.A(274460429), resourceCulture);
            }
        }

        internal static string ErrorStoppingFormat {
            get {
                return ResourceManager.GetString(ch.A(274460439), resourceCulture);
            }
        }

        internal static string ExcelColumnLimitExceededTitle {
            get {
                return ResourceManager.GetString(ch.A(274460401), resourceCulture);
            }
        }

        internal static string ExcelFiles {
            get {
                return ResourceManager.GetString(ch.A(274460373), resourceCulture);
            }
        }

        internal static string ExcelNotInstalledMessage {
            get {
                return ResourceManager.GetString(ch.A(274460324), resourceCulture);
            }
        }

        internal static string ExcelNotInstalledTitle {
            get {
                return ResourceManager.GetString(ch.A(274460293), resourceCulture);
            }
        }

        internal static string ExecutablesAndShortcuts {
            get {
                return ResourceManager.GetString(ch.A(274460256), resourceCulture);
            }
        }

        internal static string ExitAccessText {
            get {
                return ResourceManager.GetString(ch.A(274460238), resourceCulture);
            }
        }

        internal static string Expired {
            get {
                return ResourceManager.GetString(ch.A(274460245), resourceCulture);
            }
        }

        internal static string Export {
            get {
                return ResourceManager.GetString(ch.A(274390357), resourceCulture);
            }
        }

        internal static string ExportingEllipsis {
            get {
                return ResourceManager.GetString(ch.A(274460195), resourceCulture);
            }
        }

        internal static string ExternalPowerColon {
            get {
                return ResourceManager.GetString(ch.A(274460171), resourceCulture);
            }
        }

        internal static string FaxColon {
            get {
                return ResourceManager.GetString(ch.A(274460178), resourceCulture);
            }
        }

        internal static string File {
            get {
                return ResourceManager.GetString(ch.A(274460131), resourceCulture);
            }
        }

        internal static string FileCouldNotBeFound {
            get {
                return ResourceManager.GetString(ch.A(274460156), resourceCulture);
            }
        }

        internal static string FileDatabase {
            get {
                return ResourceManager.GetString(ch.A(274460102), resourceCulture);
            }
        }

        internal static string FileDoesNotExist {
            get {
                return ResourceManager.GetString(ch.A(274460075), resourceCulture);
            }
        }

        internal static string FileFormatDisplayOrder {
            get {
                return ResourceManager.GetString(ch.A(274460080), resourceCulture);
            }
        }

        internal static string FileHasAlreadyBeenImported {
            get {
                return ResourceManager.GetString(ch.A(274460063), resourceCulture);
            }
        }

        internal static string FileImport {
            get {
                return ResourceManager.GetString(ch.A(274460030), resourceCulture);
            }
        }

        internal static string FileIsMissingData {
            get {
                return ResourceManager.GetString(ch.A(274459969), resourceCulture);
            }
        }

        internal static string FileMissingFormat {
            get {
                return ResourceManager.GetString(ch.A(274459945), resourceCulture);
            }
        }

        internal static string FileReportCollections {
            get {
                return ResourceManager.GetString(ch.A(274459953), resourceCulture);
            }
        }

        internal static string Files {
            get {
                return ResourceManager.GetString(ch.A(274459933), resourceCulture);
            }
        }

        internal static string FileValidationFailed {
            get {
                return ResourceManager.GetString(ch.A(274459881), resourceCulture);
            }
        }

        internal static string FillMemoryOnFirstTriggerColon {
            get {
                return ResourceManager.GetString(ch.A(274459890), resourceCulture);
            }
        }

        internal static string FillOnFirstTrigger {
            get {
                return ResourceManager.GetString(ch.A(274459862), resourceCulture);
            }
        }

        internal static string FirmwareErrorFormat {
            get {
                return ResourceManager.GetString(ch.A(274459825), resourceCulture);
            }
        }

        internal static string FirmwareFilesFileFilter {
            get {
                return ResourceManager.GetString(ch.A(274459803), resourceCulture);
            }
        }

        internal static string FirmwareUpgrade {
            get {
                return ResourceManager.GetString(ch.A(274459769), resourceCulture);
            }
        }

        internal static string FirmwareUpgradeFailed {
            get {
                return ResourceManager.GetString(ch.A(274459727), resourceCulture);
            }
        }

        internal static string FirmwareUpgradeMessage {
            get {
                return ResourceManager.GetString(ch.A(274459691), resourceCulture);
            }
        }

        internal static string FirmwareUpgradeSuccess {
            get {
                return ResourceManager.GetString(ch.A(274459702), resourceCulture);
            }
        }

        internal static string FirmwareUpgradeSuccessDetailFormat {
            get {
                return ResourceManager.GetString(ch.A(274459669), resourceCulture);
            }
        }

        internal static string FirmwareUpgradeSuccessTitle {
            get {
                return ResourceManager.GetString(ch.A(274437068), resourceCulture);
            }
        }

        internal static string FirstNameColon {
            get {
                return ResourceManager.GetString(ch.A(274437038), resourceCulture);
            }
        }

        internal static string FirstNameLowercase {
            get {
                return ResourceManager.GetString(ch.A(274437045), resourceCulture);
            }
        }

        internal static string FlowDirection {
            get {
                return ResourceManager.GetString(ch.A(274437020), resourceCulture);
            }
        }

        internal static string Folder {
            get {
                return ResourceManager.GetString(ch.A(274436960), resourceCulture);
            }
        }

        internal static string FolderImport {
            get {
                return ResourceManager.GetString(ch.A(274436991), resourceCulture);
            }
        }

        internal static string GainCannotBeZero {
            get {
                return ResourceManager.GetString(ch.A(274436928), resourceCulture);
            }
        }

        internal static string GainColon {
            get {
                return ResourceManager.GetString(ch.A(274436905), resourceCulture);
            }
        }

        internal static string General {
            get {
                return ResourceManager.GetString(ch.A(274436921), resourceCulture);
            }
        }

        internal static string Graph {
            get {
                return ResourceManager.GetString(ch.A(274436919), resourceCulture);
            }
        }

        internal static string GroupLowercase {
            get {
                return ResourceManager.GetString(ch.A(274436867), resourceCulture);
            }
        }

        internal static string HelpButtonText {
            get {
                return ResourceManager.GetString(ch.A(274436886), resourceCulture);
            }
        }

        internal static string HelpMissingMsg {
            get {
                return ResourceManager.GetString(ch.A(274436861), resourceCulture);
            }
        }

        internal static string HelpMissingTitle {
            get {
                return ResourceManager.GetString(ch.A(274436800), resourceCulture);
            }
        }

        internal static string HEXFilesFileFilter {
            get {
                return ResourceManager.GetString(ch.A(274436777), resourceCulture);
            }
        }

        internal static string HideDetails {
            get {
                return ResourceManager.GetString(ch.A(274436784), resourceCulture);
            }
        }

        internal static string High {
            get {
                return ResourceManager.GetString(ch.A(274436738), resourceCulture);
            }
        }

        internal static string HighAlarmLowercase {
            get {
                return ResourceManager.GetString(ch.A(274436767), resourceCulture);
            }
        }

        internal static string HighColon {
            get {
                return ResourceManager.GetString(ch.A(274436710), resourceCulture);
            }
        }

        internal static string HighScalePointColon {
            get {
                return ResourceManager.GetString(ch.A(274436726), resourceCulture);
            }
        }

        internal static string HighSetpointColon {
            get {
                return ResourceManager.GetString(ch.A(274436688), resourceCulture);
            }
        }

        internal static string HorizontalZoomContextLabel {
            get {
                return ResourceManager.GetString(ch.A(274436664), resourceCulture);
            }
        }

        internal static string Hour {
            get {
                return ResourceManager.GetString(ch.A(274436635), resourceCulture);
            }
        }

        internal static string HourAbbreviation {
            get {
                return ResourceManager.GetString(ch.A(274436628), resourceCulture);
            }
        }

        internal static string HourLowercase {
            get {
                return ResourceManager.GetString(ch.A(274436605), resourceCulture);
            }
        }

        internal static string HourMinuteTextFormat {
            get {
                return ResourceManager.GetString(ch.A(274436545), resourceCulture);
            }
        }

        internal static string HoursLowercase {
            get {
                return ResourceManager.GetString(ch.A(274436522), resourceCulture);
            }
        }

        internal static string IgnoreFurtherAlarmRules {
            get {
                return ResourceManager.GetString(ch.A(274436529), resourceCulture);
            }
        }

        internal static string ImageFilesFileFormatDesc {
            get {
                return ResourceManager.GetString(ch.A(274436511), resourceCulture);
            }
        }

        internal static string ImportEllipsis {
            get {
                return ResourceManager.GetString(ch.A(274436476), resourceCulture);
            }
        }

        internal static string Inches {
            get {
                return ResourceManager.GetString(ch.A(274436419), resourceCulture);
            }
        }

        internal static string IncorrectPassword {
            get {
                return ResourceManager.GetString(ch.A(274436446), resourceCulture);
            }
        }

        internal static string Index {
            get {
                return ResourceManager.GetString(ch.A(274395463), resourceCulture);
            }
        }

        internal static string InterfaceMonitor {
            get {
                return ResourceManager.GetString(ch.A(274436390), resourceCulture);
            }
        }

        internal static string IntervalColon {
            get {
                return ResourceManager.GetString(ch.A(274436367), resourceCulture);
            }
        }

        internal static string InvalidEmailFormat {
            get {
                return ResourceManager.GetString(ch.A(274436371), resourceCulture);
            }
        }

        internal static string InvalidExchangeURL {
            get {
                return ResourceManager.GetString(ch.A(274436346), resourceCulture);
            }
        }

        internal static string InvalidSerialNumber {
            get {
                return ResourceManager.GetString(ch.A(274436293), resourceCulture);
            }
        }

        internal static string InvalidTimeRange {
            get {
                return ResourceManager.GetString(ch.A(274436271), resourceCulture);
            }
        }

        internal static string InvalidTimeRangeMessage {
            get {
                return ResourceManager.GetString(ch.A(274436276), resourceCulture);
            }
        }

        internal static string InvalidValueRange {
            get {
                return ResourceManager.GetString(ch.A(274436242), resourceCulture);
            }
        }

        internal static string InvalidValueRangeMessageFormat {
            get {
                return ResourceManager.GetString(ch.A(274436218), resourceCulture);
            }
        }

        internal static string Label {
            get {
                return ResourceManager.GetString(ch.A(274389330), resourceCulture);
            }
        }

        internal static string LabelColon {
            get {
                return ResourceManager.GetString(ch.A(274436177), resourceCulture);
            }
        }

        internal static string LastCalibration {
            get {
                return ResourceManager.GetString(ch.A(274436128), resourceCulture);
            }
        }

        internal static string LastCalibrationColon {
            get {
                return ResourceManager.GetString(ch.A(274436150), resourceCulture);
            }
        }

        internal static string LastModifiedBy {
            get {
                return ResourceManager.GetString(ch.A(274436115), resourceCulture);
            }
        }

        internal static string LastModifiedByColon {
            get {
                return ResourceManager.GetString(ch.A(274438118), resourceCulture);
            }
        }

        internal static string LastNameColon {
            get {
                return ResourceManager.GetString(ch.A(274438080), resourceCulture);
            }
        }

        internal static string LastNameLowercase {
            get {
                return ResourceManager.GetString(ch.A(274438100), resourceCulture);
            }
        }

        internal static string LastSetStopDate {
            get {
                return ResourceManager.GetString(ch.A(274438076), resourceCulture);
            }
        }

        internal static string Layout {
            get {
                return ResourceManager.GetString(ch.A(274438018), resourceCulture);
            }
        }

        internal static string LeastSquares {
            get {
                return ResourceManager.GetString(ch.A(274438033), resourceCulture);
            }
        }

        internal static string LeaveIt {
            get {
                return ResourceManager.GetString(ch.A(274437986), resourceCulture);
            }
        }

        internal static string Left {
            get {
                return ResourceManager.GetString(ch.A(274449502), resourceCulture);
            }
        }

        internal static string LegalNotice {
            get {
                return ResourceManager.GetString(ch.A(274438000), resourceCulture);
            }
        }

        internal static string LegalNoticeGeneric {
            get {
                return ResourceManager.GetString(ch.A(274437954), resourceCulture);
            }
        }

        internal static string DevicePulseDesc {
            get {
                return ResourceManager.GetString("DevicePulseDesc", resourceCulture);
            }
        }

        internal static string LegalNoticeVelleNix {
            get {
                return ResourceManager.GetString(ch.A(274437933), resourceCulture);
            }
        }

        internal static string Legend {
            get {
                return ResourceManager.GetString(ch.A(274437942), resourceCulture);
            }
        }

        internal static string LineThicknessKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274437893), resourceCulture);
            }
        }

        internal static string LineThicknessLabel {
            get {
                return ResourceManager.GetString(ch.A(274437871), resourceCulture);
            }
        }

        internal static string LoadAndDisplayDatasetFormat {
            get {
                return ResourceManager.GetString(ch.A(274437878), resourceCulture);
            }
        }

        internal static string LoadAndDisplayFileFormat {
            get {
                return ResourceManager.GetString(ch.A(274437800), resourceCulture);
            }
        }

        internal static string LoadAndDisplayReportFormat {
            get {
                return ResourceManager.GetString(ch.A(274437769), resourceCulture);
            }
        }

        internal static string LoadingEllipsis {
            get {
                return ResourceManager.GetString(ch.A(274437736), resourceCulture);
            }
        }

        internal static string LoadingFileFormat {
            get {
                return ResourceManager.GetString(ch.A(274437758), resourceCulture);
            }
        }

        internal static string Locked {
            get {
                return ResourceManager.GetString(ch.A(274437702), resourceCulture);
            }
        }

        internal static string LockVerticalContextLabel {
            get {
                return ResourceManager.GetString(ch.A(274437717), resourceCulture);
            }
        }

        internal static string LoggingColon {
            get {
                return ResourceManager.GetString(ch.A(274437682), resourceCulture);
            }
        }

        internal static string LostContactWithDevice {
            get {
                return ResourceManager.GetString(ch.A(274437639), resourceCulture);
            }
        }

        internal static string LostContactWithDeviceDuringRealTime {
            get {
                return ResourceManager.GetString(ch.A(274437603), resourceCulture);
            }
        }

        internal static string Low {
            get {
                return ResourceManager.GetString(ch.A(274437597), resourceCulture);
            }
        }

        internal static string LowAlarmLowercase {
            get {
                return ResourceManager.GetString(ch.A(274437591), resourceCulture);
            }
        }

        internal static string LowColon {
            get {
                return ResourceManager.GetString(ch.A(274437567), resourceCulture);
            }
        }

        internal static string LowerThreshold {
            get {
                return ResourceManager.GetString(ch.A(274437516), resourceCulture);
            }
        }

        internal static string LowScalePointColon {
            get {
                return ResourceManager.GetString(ch.A(274437523), resourceCulture);
            }
        }

        internal static string LowSetpointColon {
            get {
                return ResourceManager.GetString(ch.A(274437498), resourceCulture);
            }
        }

        internal static string ManageEngineeringUnits {
            get {
                return ResourceManager.GetString(ch.A(274437443), resourceCulture);
            }
        }

        internal static string ManageTimeMarkers {
            get {
                return ResourceManager.GetString(ch.A(274378947), resourceCulture);
            }
        }

        internal static string ManageValueLines {
            get {
                return ResourceManager.GetString(ch.A(274379210), resourceCulture);
            }
        }

        internal static string Manual {
            get {
                return ResourceManager.GetString(ch.A(274437422), resourceCulture);
            }
        }

        internal static string Max {
            get {
                return ResourceManager.GetString(ch.A(274437437), resourceCulture);
            }
        }

        internal static string MaximumValueColon {
            get {
                return ResourceManager.GetString(ch.A(274437431), resourceCulture);
            }
        }

        internal static string Message {
            get {
                return ResourceManager.GetString(ch.A(274373244), resourceCulture);
            }
        }

        internal static string MessageColon {
            get {
                return ResourceManager.GetString(ch.A(274437407), resourceCulture);
            }
        }

        internal static string Millimeters {
            get {
                return ResourceManager.GetString(ch.A(274437344), resourceCulture);
            }
        }

        internal static string MillisecondLowercase {
            get {
                return ResourceManager.GetString(ch.A(274437362), resourceCulture);
            }
        }

        internal static string MillisecondsLowercase {
            get {
                return ResourceManager.GetString(ch.A(274437343), resourceCulture);
            }
        }

        internal static string Min {
            get {
                return ResourceManager.GetString(ch.A(274437307), resourceCulture);
            }
        }

        internal static string MinimumValueColon {
            get {
                return ResourceManager.GetString(ch.A(274437301), resourceCulture);
            }
        }

        internal static string Minute {
            get {
                return ResourceManager.GetString(ch.A(274437277), resourceCulture);
            }
        }

        internal static string MinuteAbbreviation {
            get {
                return ResourceManager.GetString(ch.A(274437224), resourceCulture);
            }
        }

        internal static string MinuteLowercase {
            get {
                return ResourceManager.GetString(ch.A(274437235), resourceCulture);
            }
        }

        internal static string MinutesLowercase {
            get {
                return ResourceManager.GetString(ch.A(274437209), resourceCulture);
            }
        }

        internal static string MinuteTextFormat {
            get {
                return ResourceManager.GetString(ch.A(274437166), resourceCulture);
            }
        }

        internal static string MissingEmailSettings {
            get {
                return ResourceManager.GetString(ch.A(274437175), resourceCulture);
            }
        }

        internal static string MissingFile {
            get {
                return ResourceManager.GetString(ch.A(274437136), resourceCulture);
            }
        }

        internal static string Model {
            get {
                return ResourceManager.GetString(ch.A(274439138), resourceCulture);
            }
        }

        internal static string ModelColon {
            get {
                return ResourceManager.GetString(ch.A(274439166), resourceCulture);
            }
        }

        internal static string ModifiedDateColon {
            get {
                return ResourceManager.GetString(ch.A(274439105), resourceCulture);
            }
        }

        internal static string Month {
            get {
                return ResourceManager.GetString(ch.A(274439081), resourceCulture);
            }
        }

        internal static string MonthsAffix {
            get {
                return ResourceManager.GetString(ch.A(274439077), resourceCulture);
            }
        }

        internal static string MoreColorsKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274439095), resourceCulture);
            }
        }

        internal static string MoveDownButtonText {
            get {
                return ResourceManager.GetString(ch.A(274439068), resourceCulture);
            }
        }

        internal static string MoveItems {
            get {
                return ResourceManager.GetString(ch.A(274439015), resourceCulture);
            }
        }

        internal static string MoveLeft {
            get {
                return ResourceManager.GetString(ch.A(274439031), resourceCulture);
            }
        }

        internal static string MoveRight {
            get {
                return ResourceManager.GetString(ch.A(274438980), resourceCulture);
            }
        }

        internal static string MoveSelectedToFolderColon {
            get {
                return ResourceManager.GetString(ch.A(274438996), resourceCulture);
            }
        }

        internal static string MoveToFolder {
            get {
                return ResourceManager.GetString(ch.A(274438964), resourceCulture);
            }
        }

        internal static string MoveToFolderPreviewTextFormat {
            get {
                return ResourceManager.GetString(ch.A(274438937), resourceCulture);
            }
        }

        internal static string MoveUpButtonText {
            get {
                return ResourceManager.GetString(ch.A(274438909), resourceCulture);
            }
        }

        internal static string Multiple {
            get {
                return ResourceManager.GetString(ch.A(274438850), resourceCulture);
            }
        }

        internal static string MultipleDevicesDisconnectedFormta {
            get {
                return ResourceManager.GetString(ch.A(274438867), resourceCulture);
            }
        }

        internal static string Name {
            get {
                return ResourceManager.GetString(ch.A(274387329), resourceCulture);
            }
        }

        internal static string NameColon {
            get {
                return ResourceManager.GetString(ch.A(274438795), resourceCulture);
            }
        }

        internal static string Never {
            get {
                return ResourceManager.GetString(ch.A(274438811), resourceCulture);
            }
        }

        internal static string NeverCalibrated {
            get {
                return ResourceManager.GetString(ch.A(274438807), resourceCulture);
            }
        }

        internal static string NewAlarmTemplate {
            get {
                return ResourceManager.GetString(ch.A(274438781), resourceCulture);
            }
        }

        internal static string NewButtonText {
            get {
                return ResourceManager.GetString(ch.A(274438722), resourceCulture);
            }
        }

        internal static string NewCollection {
            get {
                return ResourceManager.GetString(ch.A(274438742), resourceCulture);
            }
        }

        internal static string NewFolder {
            get {
                return ResourceManager.GetString(ch.A(274438714), resourceCulture);
            }
        }

        internal static string NewPasswordColon {
            get {
                return ResourceManager.GetString(ch.A(274438666), resourceCulture);
            }
        }

        internal static string NewTemplate {
            get {
                return ResourceManager.GetString(ch.A(274438675), resourceCulture);
            }
        }

        internal static string Next {
            get {
                return ResourceManager.GetString(ch.A(274438629), resourceCulture);
            }
        }

        internal static string NextButtonText {
            get {
                return ResourceManager.GetString(ch.A(274438654), resourceCulture);
            }
        }

        internal static string NextCalibrationDue {
            get {
                return ResourceManager.GetString(ch.A(274438597), resourceCulture);
            }
        }

        internal static string NextCalibrationDueColon {
            get {
                return ResourceManager.GetString(ch.A(274438572), resourceCulture);
            }
        }

        internal static string No {
            get {
                return ResourceManager.GetString(ch.A(274388065), resourceCulture);
            }
        }

        internal static string NoChannelsEnabled {
            get {
                return ResourceManager.GetString(ch.A(274438538), resourceCulture);
            }
        }

        internal static string NoDataSelectedMessage {
            get {
                return ResourceManager.GetString(ch.A(274438546), resourceCulture);
            }
        }

        internal static string NoDataSelectedTitle {
            get {
                return ResourceManager.GetString(ch.A(274438526), resourceCulture);
            }
        }

        internal static string NoDatasetsInDir {
            get {
                return ResourceManager.GetString(ch.A(274438488), resourceCulture);
            }
        }

        internal static string NoDataToDownload {
            get {
                return ResourceManager.GetString(ch.A(274438446), resourceCulture);
            }
        }

        internal static string NoDataToDownloadDevicesListFormat {
            get {
                return ResourceManager.GetString(ch.A(274438455), resourceCulture);
            }
        }

        internal static string NoDevicesAreSelected {
            get {
                return ResourceManager.GetString(ch.A(274438383), resourceCulture);
            }
        }

        internal static string NoDevicesAvailableForRealTime {
            get {
                return ResourceManager.GetString(ch.A(274438344), resourceCulture);
            }
        }

        internal static string NoDevicesCanBeStartedInRealTimeOrNoneSelected {
            get {
                return ResourceManager.GetString(ch.A(274438316), resourceCulture);
            }
        }

        internal static string NoDevicesConnected {
            get {
                return ResourceManager.GetString(ch.A(274438288), resourceCulture);
            }
        }

        internal static string NoDevicesSelected {
            get {
                return ResourceManager.GetString(ch.A(274438267), resourceCulture);
            }
        }

        internal static string NoEmailSent {
            get {
                return ResourceManager.GetString(ch.A(274438211), resourceCulture);
            }
        }

        internal static string NoFilesFound {
            get {
                return ResourceManager.GetString(ch.A(274438229), resourceCulture);
            }
        }

        internal static string NoFilesToImport {
            get {
                return ResourceManager.GetString(ch.A(274438182), resourceCulture);
            }
        }

        internal static string None {
            get {
                return ResourceManager.GetString(ch.A(274438156), resourceCulture);
            }
        }

        internal static string NoOpenReports {
            get {
                return ResourceManager.GetString(ch.A(274438169), resourceCulture);
            }
        }

        internal static string NoPreference {
            get {
                return ResourceManager.GetString(ch.A(274440173), resourceCulture);
            }
        }

        internal static string NoReadings {
            get {
                return ResourceManager.GetString(ch.A(274440190), resourceCulture);
            }
        }

        internal static string NoReadingsReceivedFormat {
            get {
                return ResourceManager.GetString(ch.A(274440129), resourceCulture);
            }
        }

        internal static string NoReportsInDir {
            get {
                return ResourceManager.GetString(ch.A(274440110), resourceCulture);
            }
        }

        internal static string NotFound {
            get {
                return ResourceManager.GetString(ch.A(274440117), resourceCulture);
            }
        }

        internal static string Notification {
            get {
                return ResourceManager.GetString(ch.A(274440066), resourceCulture);
            }
        }

        internal static string Notifications {
            get {
                return ResourceManager.GetString(ch.A(274381696), resourceCulture);
            }
        }

        internal static string Notpresent {
            get {
                return ResourceManager.GetString(ch.A(274440087), resourceCulture);
            }
        }

        internal static string Notset {
            get {
                return ResourceManager.GetString(ch.A(274440038), resourceCulture);
            }
        }

        internal static string NotSigned {
            get {
                return ResourceManager.GetString(ch.A(274440053), resourceCulture);
            }
        }

        internal static string NoUnitSelected {
            get {
                return ResourceManager.GetString(ch.A(274440005), resourceCulture);
            }
        }

        internal static string Now {
            get {
                return ResourceManager.GetString(ch.A(274380287), resourceCulture);
            }
        }

        internal static string NoWirelessInterfacesConnected {
            get {
                return ResourceManager.GetString(ch.A(274439976), resourceCulture);
            }
        }

        internal static string Number {
            get {
                return ResourceManager.GetString(ch.A(274396103), resourceCulture);
            }
        }

        internal static string Off {
            get {
                return ResourceManager.GetString(ch.A(274439948), resourceCulture);
            }
        }

        internal static string OffsetColon {
            get {
                return ResourceManager.GetString(ch.A(274439942), resourceCulture);
            }
        }

        internal static string OK {
            get {
                return ResourceManager.GetString(ch.A(274439912), resourceCulture);
            }
        }

        internal static string OldPasswordColon {
            get {
                return ResourceManager.GetString(ch.A(274439907), resourceCulture);
            }
        }

        internal static string On {
            get {
                return ResourceManager.GetString(ch.A(274439880), resourceCulture);
            }
        }

        internal static string OneChannelMustBeEnabled {
            get {
                return ResourceManager.GetString(ch.A(274439875), resourceCulture);
            }
        }

        internal static string OneDay {
            get {
                return ResourceManager.GetString(ch.A(274439841), resourceCulture);
            }
        }

        internal static string OneOrMoreDevicesDisconnectedChangesNotApplied {
            get {
                return ResourceManager.GetString(ch.A(274439868), resourceCulture);
            }
        }

        internal static string OneOrMoreDevicesDisconnectedStartAnywayConfirm {
            get {
                return ResourceManager.GetString(ch.A(274439776), resourceCulture);
            }
        }

        internal static string OneOrMoreRunningCannotChangeProperties {
            get {
                return ResourceManager.GetString(ch.A(274439767), resourceCulture);
            }
        }

        internal static string OnlyOneRFCCanBeConnectedFormat {
            get {
                return ResourceManager.GetString(ch.A(274439682), resourceCulture);
            }
        }

        internal static string OnlyShowClaimed {
            get {
                return ResourceManager.GetString(ch.A(274439673), resourceCulture);
            }
        }

        internal static string Open {
            get {
                return ResourceManager.GetString(ch.A(274439631), resourceCulture);
            }
        }

        internal static string OpenReport {
            get {
                return ResourceManager.GetString(ch.A(274439640), resourceCulture);
            }
        }

        internal static string OperatingRangeColon {
            get {
                return ResourceManager.GetString(ch.A(274439595), resourceCulture);
            }
        }

        internal static string Options {
            get {
                return ResourceManager.GetString(ch.A(274385912), resourceCulture);
            }
        }

        internal static string Owner {
            get {
                return ResourceManager.GetString(ch.A(274439605), resourceCulture);
            }
        }

        internal static string Parameters {
            get {
                return ResourceManager.GetString(ch.A(274439553), resourceCulture);
            }
        }

        internal static string Password {
            get {
                return ResourceManager.GetString(ch.A(274439568), resourceCulture);
            }
        }

        internal static string PasswordCannotBeEmpty {
            get {
                return ResourceManager.GetString(ch.A(274439521), resourceCulture);
            }
        }

        internal static string PasswordCannotHaveSpaces {
            get {
                return ResourceManager.GetString(ch.A(274439501), resourceCulture);
            }
        }

        internal static string PasswordCleared {
            get {
                return ResourceManager.GetString(ch.A(274439466), resourceCulture);
            }
        }

        internal static string PasswordColon {
            get {
                return ResourceManager.GetString(ch.A(274439472), resourceCulture);
            }
        }

        internal static string PasswordConfirmationDoesNotMatch {
            get {
                return ResourceManager.GetString(ch.A(274439428), resourceCulture);
            }
        }

        internal static string PasswordMismatch {
            get {
                return ResourceManager.GetString(ch.A(274439421), resourceCulture);
            }
        }

        internal static string PasswordRequired {
            get {
                return ResourceManager.GetString(ch.A(274439362), resourceCulture);
            }
        }

        internal static string PasswordRequiredToUnlock {
            get {
                return ResourceManager.GetString(ch.A(274439339), resourceCulture);
            }
        }

        internal static string PasswordSuccessfullyWritten {
            get {
                return ResourceManager.GetString(ch.A(274439304), resourceCulture);
            }
        }

        internal static string Paste {
            get {
                return ResourceManager.GetString(ch.A(274439274), resourceCulture);
            }
        }

        internal static string PathDoesNotExist {
            get {
                return ResourceManager.GetString(ch.A(274439270), resourceCulture);
            }
        }

        internal static string PermDeleteConfirmation {
            get {
                return ResourceManager.GetString(ch.A(274439247), resourceCulture);
            }
        }

        internal static string PhoneColon {
            get {
                return ResourceManager.GetString(ch.A(274439210), resourceCulture);
            }
        }

        internal static string PleaseEnterAValidFileName {
            get {
                return ResourceManager.GetString(ch.A(274439229), resourceCulture);
            }
        }

        internal static string Port {
            get {
                return ResourceManager.GetString(ch.A(274439197), resourceCulture);
            }
        }

        internal static string Power {
            get {
                return ResourceManager.GetString(ch.A(274439190), resourceCulture);
            }
        }

        internal static string Preferences {
            get {
                return ResourceManager.GetString(ch.A(274432994), resourceCulture);
            }
        }

        internal static string PreferredUnit {
            get {
                return ResourceManager.GetString(ch.A(274433012), resourceCulture);
            }
        }

        internal static string PrefPathDoesNotExistFormat {
            get {
                return ResourceManager.GetString(ch.A(274432984), resourceCulture);
            }
        }

        internal static string Present {
            get {
                return ResourceManager.GetString(ch.A(274432955), resourceCulture);
            }
        }

        internal static string PrintDots {
            get {
                return ResourceManager.GetString(ch.A(274432905), resourceCulture);
            }
        }

        internal static string PrintedByColon {
            get {
                return ResourceManager.GetString(ch.A(274432921), resourceCulture);
            }
        }

        internal static string PrintedDateColon {
            get {
                return ResourceManager.GetString(ch.A(274432876), resourceCulture);
            }
        }

        internal static string Printing {
            get {
                return ResourceManager.GetString(ch.A(274432885), resourceCulture);
            }
        }

        internal static string ProblemOccurredWithInterfaceFormat {
            get {
                return ResourceManager.GetString(ch.A(274432834), resourceCulture);
            }
        }

        internal static string Processing {
            get {
                return ResourceManager.GetString(ch.A(274432829), resourceCulture);
            }
        }

        internal static string Progress {
            get {
                return ResourceManager.GetString(ch.A(274432780), resourceCulture);
            }
        }

        internal static string Prompt {
            get {
                return ResourceManager.GetString(ch.A(274432797), resourceCulture);
            }
        }

        internal static string PromptSaveReportFormat {
            get {
                return ResourceManager.GetString(ch.A(274432744), resourceCulture);
            }
        }

        internal static string Properties {
            get {
                return ResourceManager.GetString(ch.A(274397141), resourceCulture);
            }
        }

        internal static string PropertiesTitleFormatMultiple {
            get {
                return ResourceManager.GetString(ch.A(274432759), resourceCulture);
            }
        }

        internal static string PropertiesTitleFormatSingle {
            get {
                return ResourceManager.GetString(ch.A(274432683), resourceCulture);
            }
        }

        internal static string PulseIntervalColon {
            get {
                return ResourceManager.GetString(ch.A(274432653), resourceCulture);
            }
        }

        internal static string PushbuttonEnabled {
            get {
                return ResourceManager.GetString(ch.A(274432660), resourceCulture);
            }
        }

        internal static string Queued {
            get {
                return ResourceManager.GetString(ch.A(274432636), resourceCulture);
            }
        }

        internal static string RangeColon {
            get {
                return ResourceManager.GetString(ch.A(274432587), resourceCulture);
            }
        }

        internal static string RateUseWizardDesc {
            get {
                return ResourceManager.GetString(ch.A(274432602), resourceCulture);
            }
        }

        internal static string Reading {
            get {
                return ResourceManager.GetString(ch.A(274386944), resourceCulture);
            }
        }

        internal static string ReadingInterval {
            get {
                return ResourceManager.GetString(ch.A(274432546), resourceCulture);
            }
        }

        internal static string ReadingIntervalColon {
            get {
                return ResourceManager.GetString(ch.A(274432520), resourceCulture);
            }
        }

        internal static string Readings {
            get {
                return ResourceManager.GetString(ch.A(274385329), resourceCulture);
            }
        }

        internal static string ReadingsColon {
            get {
                return ResourceManager.GetString(ch.A(274432533), resourceCulture);
            }
        }

        internal static string ReadingsFormat {
            get {
                return ResourceManager.GetString(ch.A(274432505), resourceCulture);
            }
        }

        internal static string ReadingsLowercase {
            get {
                return ResourceManager.GetString(ch.A(274432460), resourceCulture);
            }
        }

        internal static string RealTime {
            get {
                return ResourceManager.GetString(ch.A(274432468), resourceCulture);
            }
        }

        internal static string RealTimeAlarmTitle {
            get {
                return ResourceManager.GetString(ch.A(274432421), resourceCulture);
            }
        }

        internal static string RealTimeSetup {
            get {
                return ResourceManager.GetString(ch.A(274432396), resourceCulture);
            }
        }

        internal static string Recent {
            get {
                return ResourceManager.GetString(ch.A(274432400), resourceCulture);
            }
        }

        internal static string Reference {
            get {
                return ResourceManager.GetString(ch.A(274432367), resourceCulture);
            }
        }

        internal static string ReferenceUnitColon {
            get {
                return ResourceManager.GetString(ch.A(274432383), resourceCulture);
            }
        }

        internal static string ReferenceValue {
            get {
                return ResourceManager.GetString(ch.A(274432326), resourceCulture);
            }
        }

        internal static string Refresh {
            get {
                return ResourceManager.GetString(ch.A(274432301), resourceCulture);
            }
        }

        internal static string RegisteredUserColon {
            get {
                return ResourceManager.GetString(ch.A(274432315), resourceCulture);
            }
        }

        internal static string Remove {
            get {
                return ResourceManager.GetString(ch.A(274388723), resourceCulture);
            }
        }

        internal static string RemoveAnnotation {
            get {
                return ResourceManager.GetString(ch.A(274432261), resourceCulture);
            }
        }

        internal static string Rename {
            get {
                return ResourceManager.GetString(ch.A(274432234), resourceCulture);
            }
        }

        internal static string RenameFolder {
            get {
                return ResourceManager.GetString(ch.A(274432249), resourceCulture);
            }
        }

        internal static string RenameReport {
            get {
                return ResourceManager.GetString(ch.A(274432202), resourceCulture);
            }
        }

        internal static string ReportAlreadyOpen {
            get {
                return ResourceManager.GetString(ch.A(274432223), resourceCulture);
            }
        }

        internal static string ReportAlreadySigned {
            get {
                return ResourceManager.GetString(ch.A(274432167), resourceCulture);
            }
        }

        internal static string ReportCannotBeDeletedWhileOpenFormat {
            get {
                return ResourceManager.GetString(ch.A(274432129), resourceCulture);
            }
        }

        internal static string ReportCannotBeRenamedWhileOpenFormat {
            get {
                return ResourceManager.GetString(ch.A(274432122), resourceCulture);
            }
        }

        internal static string ReportFilesFileType {
            get {
                return ResourceManager.GetString(ch.A(274432087), resourceCulture);
            }
        }

        internal static string Reporting {
            get {
                return ResourceManager.GetString(ch.A(274432049), resourceCulture);
            }
        }

        internal static string ReportMustContainAtLeastOneChannel {
            get {
                return ResourceManager.GetString(ch.A(274432001), resourceCulture);
            }
        }

        internal static string ReportNameCannotBeEmpty {
            get {
                return ResourceManager.GetString(ch.A(274434040), resourceCulture);
            }
        }

        internal static string ReportNotSigned {
            get {
                return ResourceManager.GetString(ch.A(274433990), resourceCulture);
            }
        }

        internal static string ReportProperties {
            get {
                return ResourceManager.GetString(ch.A(274433964), resourceCulture);
            }
        }

        internal static string ReportPropertiesTitleFormat {
            get {
                return ResourceManager.GetString(ch.A(274433973), resourceCulture);
            }
        }

        internal static string Reports {
            get {
                return ResourceManager.GetString(ch.A(274395180), resourceCulture);
            }
        }

        internal static string Required {
            get {
                return ResourceManager.GetString(ch.A(274433943), resourceCulture);
            }
        }

        internal static string ResetWhileDesc {
            get {
                return ResourceManager.GetString(ch.A(274433892), resourceCulture);
            }
        }

        internal static string ReSign {
            get {
                return ResourceManager.GetString(ch.A(274433867), resourceCulture);
            }
        }

        internal static string ReSignTheReport {
            get {
                return ResourceManager.GetString(ch.A(274433862), resourceCulture);
            }
        }

        internal static string ResolutionColon {
            get {
                return ResourceManager.GetString(ch.A(274433836), resourceCulture);
            }
        }

        internal static string Restore {
            get {
                return ResourceManager.GetString(ch.A(274433842), resourceCulture);
            }
        }

        internal static string RestoreDeletedItems {
            get {
                return ResourceManager.GetString(ch.A(274433792), resourceCulture);
            }
        }

        internal static string Retry {
            get {
                return ResourceManager.GetString(ch.A(274433770), resourceCulture);
            }
        }

        internal static string Revision {
            get {
                return ResourceManager.GetString(ch.A(274433766), resourceCulture);
            }
        }

        internal static string RevisionColon {
            get {
                return ResourceManager.GetString(ch.A(274433783), resourceCulture);
            }
        }

        internal static string RibbonAlarmsGroupLabel {
            get {
                return ResourceManager.GetString(ch.A(274433755), resourceCulture);
            }
        }

        internal static string RibbonChannelGroupingIDKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274433702), resourceCulture);
            }
        }

        internal static string RibbonChannelGroupingNameKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274433690), resourceCulture);
            }
        }

        internal static string RibbonChannelGroupingSerialKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274433648), resourceCulture);
            }
        }

        internal static string RibbonCommandAddAnnotationLabel {
            get {
                return ResourceManager.GetString(ch.A(274433576), resourceCulture);
            }
        }

        internal static string RibbonCommandAddGraphAnnotationDesc {
            get {
                return ResourceManager.GetString(ch.A(274433550), resourceCulture);
            }
        }

        internal static string RibbonCommandAddGraphAnnotationKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274433528), resourceCulture);
            }
        }

        internal static string RibbonCommandAddGraphAnnotationLabel {
            get {
                return ResourceManager.GetString(ch.A(274433492), resourceCulture);
            }
        }

        internal static string RibbonCommandAddPointAnnotationDesc {
            get {
                return ResourceManager.GetString(ch.A(274433409), resourceCulture);
            }
        }

        internal static string RibbonCommandAddPointAnnotationKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274433403), resourceCulture);
            }
        }

        internal static string RibbonCommandAddPointAnnotationLabel {
            get {
                return ResourceManager.GetString(ch.A(274433367), resourceCulture);
            }
        }

        internal static string RibbonCommandAlarmLogDesc {
            get {
                return ResourceManager.GetString(ch.A(274433280), resourceCulture);
            }
        }

        internal static string RibbonCommandAlarmLogKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274433248), resourceCulture);
            }
        }

        internal static string RibbonCommandAlarmLogLabel {
            get {
                return ResourceManager.GetString(ch.A(274433218), resourceCulture);
            }
        }

        internal static string RibbonCommandAlarmRulesDesc {
            get {
                return ResourceManager.GetString(ch.A(274433189), resourceCulture);
            }
        }

        internal static string RibbonCommandAlarmRulesHeader {
            get {
                return ResourceManager.GetString(ch.A(274433159), resourceCulture);
            }
        }

        internal static string RibbonCommandAlarmRulesKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274433147), resourceCulture);
            }
        }

        internal static string RibbonCommandAlarmRulesLabel {
            get {
                return ResourceManager.GetString(ch.A(274433119), resourceCulture);
            }
        }

        internal static string RibbonCommandApplyChannelGroupingDesc {
            get {
                return ResourceManager.GetString(ch.A(274433072), resourceCulture);
            }
        }

        internal static string RibbonCommandApplyChannelGroupingKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274435052), resourceCulture);
            }
        }

        internal static string RibbonCommandApplyChannelGroupingLabel {
            get {
                return ResourceManager.GetString(ch.A(274435034), resourceCulture);
            }
        }

        internal static string RibbonCommandApplyDefaultBackgroundColorDesc {
            get {
                return ResourceManager.GetString(ch.A(274434953), resourceCulture);
            }
        }

        internal static string RibbonCommandApplyDefaultBackgroundColorKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274434938), resourceCulture);
            }
        }

        internal static string RibbonCommandApplyDefaultBackgroundColorLabel {
            get {
                return ResourceManager.GetString(ch.A(274434849), resourceCulture);
            }
        }

        internal static string RibbonCommandApplyDefaultLineColorDesc {
            get {
                return ResourceManager.GetString(ch.A(274434837), resourceCulture);
            }
        }

        internal static string RibbonCommandApplyDefaultLineColorKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274434752), resourceCulture);
            }
        }

        internal static string RibbonCommandApplyDefaultLineColorLabel {
            get {
                return ResourceManager.GetString(ch.A(274434737), resourceCulture);
            }
        }

        internal static string RibbonCommandApplyEngineeringUnitDesc {
            get {
                return ResourceManager.GetString(ch.A(274434671), resourceCulture);
            }
        }

        internal static string RibbonCommandApplyEngineeringUnitLabel {
            get {
                return ResourceManager.GetString(ch.A(274434651), resourceCulture);
            }
        }

        internal static string RibbonCommandApplyUnitDesc {
            get {
                return ResourceManager.GetString(ch.A(274434614), resourceCulture);
            }
        }

        internal static string RibbonCommandApplyUnitKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274434537), resourceCulture);
            }
        }

        internal static string RibbonCommandApplyUnitLabel {
            get {
                return ResourceManager.GetString(ch.A(274434506), resourceCulture);
            }
        }

        internal static string RibbonCommandBatchStartDesc {
            get {
                return ResourceManager.GetString(ch.A(274434476), resourceCulture);
            }
        }

        internal static string RibbonCommandBatchStartKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274434446), resourceCulture);
            }
        }

        internal static string RibbonCommandBatchStartLabel {
            get {
                return ResourceManager.GetString(ch.A(274434402), resourceCulture);
            }
        }

        internal static string RibbonCommandBoxZoomDesc {
            get {
                return ResourceManager.GetString(ch.A(274434375), resourceCulture);
            }
        }

        internal static string RibbonCommandBoxZoomKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274434340), resourceCulture);
            }
        }

        internal static string RibbonCommandBoxZoomLabel {
            get {
                return ResourceManager.GetString(ch.A(274434311), resourceCulture);
            }
        }

        internal static string RibbonCommandChangePasswordDesc {
            get {
                return ResourceManager.GetString(ch.A(274434279), resourceCulture);
            }
        }

        internal static string RibbonCommandChangePasswordKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274434269), resourceCulture);
            }
        }

        internal static string RibbonCommandChangePasswordLabel {
            get {
                return ResourceManager.GetString(ch.A(274434229), resourceCulture);
            }
        }

        internal static string RibbonCommandClaimWirelessDesc {
            get {
                return ResourceManager.GetString(ch.A(274434154), resourceCulture);
            }
        }

        internal static string RibbonCommandClaimWirelessKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274434113), resourceCulture);
            }
        }

        internal static string RibbonCommandClaimWirelessLabel {
            get {
                return ResourceManager.GetString(ch.A(274434086), resourceCulture);
            }
        }

        internal static string RibbonCommandCloseDesc {
            get {
                return ResourceManager.GetString(ch.A(274434076), resourceCulture);
            }
        }

        internal static string RibbonCommandCloseKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274436091), resourceCulture);
            }
        }

        internal static string RibbonCommandCloseLabel {
            get {
                return ResourceManager.GetString(ch.A(274436056), resourceCulture);
            }
        }

        internal static string RibbonCommandCloudAddDeviceDesc {
            get {
                return ResourceManager.GetString(ch.A(274436006), resourceCulture);
            }
        }

        internal static string RibbonCommandCloudAddDeviceKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274435996), resourceCulture);
            }
        }

        internal static string RibbonCommandCloudAddDeviceLabel {
            get {
                return ResourceManager.GetString(ch.A(274435956), resourceCulture);
            }
        }

        internal static string RibbonCommandCloudDownloadDataDesc {
            get {
                return ResourceManager.GetString(ch.A(274435885), resourceCulture);
            }
        }

        internal static string RibbonCommandCloudDownloadDataKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274435844), resourceCulture);
            }
        }

        internal static string RibbonCommandCloudDownloadDataLabel {
            get {
                return ResourceManager.GetString(ch.A(274435825), resourceCulture);
            }
        }

        internal static string RibbonCommandCloudRemoveDeviceDesc {
            get {
                return ResourceManager.GetString(ch.A(274435755), resourceCulture);
            }
        }

        internal static string RibbonCommandCloudRemoveDeviceKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274435714), resourceCulture);
            }
        }

        internal static string RibbonCommandCloudRemoveDeviceLabel {
            get {
                return ResourceManager.GetString(ch.A(274435711), resourceCulture);
            }
        }

        internal static string RibbonCommandCloudViewDataDesc {
            get {
                return ResourceManager.GetString(ch.A(274435625), resourceCulture);
            }
        }

        internal static string RibbonCommandCloudViewDataKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274435596), resourceCulture);
            }
        }

        internal static string RibbonCommandCloudViewDataLabel {
            get {
                return ResourceManager.GetString(ch.A(274435557), resourceCulture);
            }
        }

        internal static string RibbonCommandCursorSelectDesc {
            get {
                return ResourceManager.GetString(ch.A(274435547), resourceCulture);
            }
        }

        internal static string RibbonCommandCursorSelectKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274435519), resourceCulture);
            }
        }

        internal static string RibbonCommandCursorSelectLabel {
            get {
                return ResourceManager.GetString(ch.A(274435477), resourceCulture);
            }
        }

        internal static string RibbonCommandCustomStartDesc {
            get {
                return ResourceManager.GetString(ch.A(274435400), resourceCulture);
            }
        }

        internal static string RibbonCommandCustomStartKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274435373), resourceCulture);
            }
        }

        internal static string RibbonCommandCustomStartLabel {
            get {
                return ResourceManager.GetString(ch.A(274435328), resourceCulture);
            }
        }

        internal static string RibbonCommandDefaultStartLabel {
            get {
                return ResourceManager.GetString(ch.A(274435300), resourceCulture);
            }
        }

        internal static string RibbonCommandDownloadDesc {
            get {
                return ResourceManager.GetString(ch.A(274435291), resourceCulture);
            }
        }

        internal static string RibbonCommandDownloadKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274435259), resourceCulture);
            }
        }

        internal static string RibbonCommandDownloadLabel {
            get {
                return ResourceManager.GetString(ch.A(274435229), resourceCulture);
            }
        }

        internal static string RibbonCommandEnableHorizontalScrollDesc {
            get {
                return ResourceManager.GetString(ch.A(274435196), resourceCulture);
            }
        }

        internal static string RibbonCommandEnableHorizontalScrollKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274435114), resourceCulture);
            }
        }

        internal static string RibbonCommandEnableHorizontalScrollLabel {
            get {
                return ResourceManager.GetString(ch.A(274435098), resourceCulture);
            }
        }

        internal static string RibbonCommandEngineeringUnitsDesc {
            get {
                return ResourceManager.GetString(ch.A(274445259), resourceCulture);
            }
        }

        internal static string RibbonCommandEngineeringUnitsKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274445219), resourceCulture);
            }
        }

        internal static string RibbonCommandEngineeringUnitsLabel {
            get {
                return ResourceManager.GetString(ch.A(274445213), resourceCulture);
            }
        }

        internal static string RibbonCommandExitKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274445172), resourceCulture);
            }
        }

        internal static string RibbonCommandExitLabel {
            get {
                return ResourceManager.GetString(ch.A(274445138), resourceCulture);
            }
        }

        internal static string RibbonCommandExportAllToExcelLabel {
            get {
                return ResourceManager.GetString(ch.A(274445105), resourceCulture);
            }
        }

        internal static string RibbonCommandExportDesc {
            get {
                return ResourceManager.GetString(ch.A(274445032), resourceCulture);
            }
        }

        internal static string RibbonCommandExportKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274445046), resourceCulture);
            }
        }

        internal static string RibbonCommandExportLabel {
            get {
                return ResourceManager.GetString(ch.A(274445014), resourceCulture);
            }
        }

        internal static string RibbonCommandExportSelectedToExcelDesc {
            get {
                return ResourceManager.GetString(ch.A(274444983), resourceCulture);
            }
        }

        internal static string RibbonCommandExportSelectedToExcelKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274444898), resourceCulture);
            }
        }

        internal static string RibbonCommandExportSelectedToExcelLabel {
            get {
                return ResourceManager.GetString(ch.A(274444883), resourceCulture);
            }
        }

        internal static string RibbonCommandExportToCSVDesc {
            get {
                return ResourceManager.GetString(ch.A(274444801), resourceCulture);
            }
        }

        internal static string RibbonCommandExportToCSVKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274444770), resourceCulture);
            }
        }

        internal static string RibbonCommandExportToCSVLabel {
            get {
                return ResourceManager.GetString(ch.A(274444761), resourceCulture);
            }
        }

        internal static string RibbonCommandExportToExcelDesc {
            get {
                return ResourceManager.GetString(ch.A(274444733), resourceCulture);
            }
        }

        internal static string RibbonCommandExportToExcelKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274444688), resourceCulture);
            }
        }

        internal static string RibbonCommandExportToExcelLabel {
            get {
                return ResourceManager.GetString(ch.A(274444617), resourceCulture);
            }
        }

        internal static string RibbonCommandExportToPDFDesc {
            get {
                return ResourceManager.GetString(ch.A(274444591), resourceCulture);
            }
        }

        internal static string RibbonCommandExportToPDFKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274444544), resourceCulture);
            }
        }

        internal static string RibbonCommandExportToPDFLabel {
            get {
                return ResourceManager.GetString(ch.A(274444519), resourceCulture);
            }
        }

        internal static string RibbonCommandFullscreenDesc {
            get {
                return ResourceManager.GetString(ch.A(274444507), resourceCulture);
            }
        }

        internal static string RibbonCommandFullscreenLabel {
            get {
                return ResourceManager.GetString(ch.A(274444477), resourceCulture);
            }
        }

        internal static string RibbonCommandGenerateGraphDesc {
            get {
                return ResourceManager.GetString(ch.A(274444446), resourceCulture);
            }
        }

        internal static string RibbonCommandGenerateGraphHeader {
            get {
                return ResourceManager.GetString(ch.A(274444405), resourceCulture);
            }
        }

        internal static string RibbonCommandGenerateGraphKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274444330), resourceCulture);
            }
        }

        internal static string RibbonCommandGenerateGridDesc {
            get {
                return ResourceManager.GetString(ch.A(274444291), resourceCulture);
            }
        }

        internal static string RibbonCommandGenerateGridHeader {
            get {
                return ResourceManager.GetString(ch.A(274446311), resourceCulture);
            }
        }

        internal static string RibbonCommandGenerateGridKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274446301), resourceCulture);
            }
        }

        internal static string RibbonCommandGenerateReportGenericLabel {
            get {
                return ResourceManager.GetString(ch.A(274446259), resourceCulture);
            }
        }

        internal static string RibbonCommandGenerateStatisticsDesc {
            get {
                return ResourceManager.GetString(ch.A(274446177), resourceCulture);
            }
        }

        internal static string RibbonCommandGenerateStatisticsHeader {
            get {
                return ResourceManager.GetString(ch.A(274446171), resourceCulture);
            }
        }

        internal static string RibbonCommandGenerateStatisticsKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274446135), resourceCulture);
            }
        }

        internal static string RibbonCommandHelpDesc {
            get {
                return ResourceManager.GetString(ch.A(274446051), resourceCulture);
            }
        }

        internal static string RibbonCommandHelpLabel {
            get {
                return ResourceManager.GetString(ch.A(274446031), resourceCulture);
            }
        }

        internal static string RibbonCommandHorizontalZoomDesc {
            get {
                return ResourceManager.GetString(ch.A(274445994), resourceCulture);
            }
        }

        internal static string RibbonCommandHorizontalZoomKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274445952), resourceCulture);
            }
        }

        internal static string RibbonCommandHorizontalZoomLabel {
            get {
                return ResourceManager.GetString(ch.A(274445944), resourceCulture);
            }
        }

        internal static string RibbonCommandImportFilesDesc {
            get {
                return ResourceManager.GetString(ch.A(274445905), resourceCulture);
            }
        }

        internal static string RibbonCommandImportFilesKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274445874), resourceCulture);
            }
        }

        internal static string RibbonCommandImportFilesLabel {
            get {
                return ResourceManager.GetString(ch.A(274445801), resourceCulture);
            }
        }

        internal static string RibbonCommandImportFoldersDesc {
            get {
                return ResourceManager.GetString(ch.A(274445773), resourceCulture);
            }
        }

        internal static string RibbonCommandImportFoldersKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274445728), resourceCulture);
            }
        }

        internal static string RibbonCommandImportFoldersLabel {
            get {
                return ResourceManager.GetString(ch.A(274445721), resourceCulture);
            }
        }

        internal static string RibbonCommandLCDScreenshotDesc {
            get {
                return ResourceManager.GetString(ch.A(274445695), resourceCulture);
            }
        }

        internal static string RibbonCommandLCDScreenshotLabel {
            get {
                return ResourceManager.GetString(ch.A(274445650), resourceCulture);
            }
        }

        internal static string RibbonCommandLocateWirelessDesc {
            get {
                return ResourceManager.GetString(ch.A(274445576), resourceCulture);
            }
        }

        internal static string RibbonCommandLocateWirelessKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274445550), resourceCulture);
            }
        }

        internal static string RibbonCommandLocateWirelessLabel {
            get {
                return ResourceManager.GetString(ch.A(274445510), resourceCulture);
            }
        }

        internal static string RibbonCommandLockDesc {
            get {
                return ResourceManager.GetString(ch.A(274445503), resourceCulture);
            }
        }

        internal static string RibbonCommandLockKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274445467), resourceCulture);
            }
        }

        internal static string RibbonCommandLockLabel {
            get {
                return ResourceManager.GetString(ch.A(274445433), resourceCulture);
            }
        }

        internal static string RibbonCommandLockVerticalDesc {
            get {
                return ResourceManager.GetString(ch.A(274445380), resourceCulture);
            }
        }

        internal static string RibbonCommandLockVerticalKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274445368), resourceCulture);
            }
        }

        internal static string RibbonCommandLockVerticalLabel {
            get {
                return ResourceManager.GetString(ch.A(274445342), resourceCulture);
            }
        }

        internal static string RibbonCommandLogOutDesc {
            get {
                return ResourceManager.GetString(ch.A(274447349), resourceCulture);
            }
        }

        internal static string RibbonCommandLogOutKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274447315), resourceCulture);
            }
        }

        internal static string RibbonCommandLogOutLabel {
            get {
                return ResourceManager.GetString(ch.A(274447283), resourceCulture);
            }
        }

        internal static string RibbonCommandManageAxesDesc {
            get {
                return ResourceManager.GetString(ch.A(274447248), resourceCulture);
            }
        }

        internal static string RibbonCommandManageAxesKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274447218), resourceCulture);
            }
        }

        internal static string RibbonCommandManageAxesLabel {
            get {
                return ResourceManager.GetString(ch.A(274447190), resourceCulture);
            }
        }

        internal static string RibbonCommandManageMathChannelsDesc {
            get {
                return ResourceManager.GetString(ch.A(274447115), resourceCulture);
            }
        }

        internal static string RibbonCommandManageMathChannelsKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274447077), resourceCulture);
            }
        }

        internal static string RibbonCommandManageMathChannelsLabel {
            get {
                return ResourceManager.GetString(ch.A(274447057), resourceCulture);
            }
        }

        internal static string RibbonCommandManageStatisticsDesc {
            get {
                return ResourceManager.GetString(ch.A(274446986), resourceCulture);
            }
        }

        internal static string RibbonCommandManageStatisticsHeader {
            get {
                return ResourceManager.GetString(ch.A(274446946), resourceCulture);
            }
        }

        internal static string RibbonCommandManageStatisticsKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274446940), resourceCulture);
            }
        }

        internal static string RibbonCommandManageStatisticsLabel {
            get {
                return ResourceManager.GetString(ch.A(274446902), resourceCulture);
            }
        }

        internal static string RibbonCommandManageTimeMarkersDesc {
            get {
                return ResourceManager.GetString(ch.A(274446817), resourceCulture);
            }
        }

        internal static string RibbonCommandManageTimeMarkersKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274446808), resourceCulture);
            }
        }

        internal static string RibbonCommandManageTimeMarkersLabel {
            get {
                return ResourceManager.GetString(ch.A(274446773), resourceCulture);
            }
        }

        internal static string RibbonCommandManageValueLinesDesc {
            get {
                return ResourceManager.GetString(ch.A(274446703), resourceCulture);
            }
        }

        internal static string RibbonCommandManageValueLinesKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274446663), resourceCulture);
            }
        }

        internal static string RibbonCommandManageValueLinesLabel {
            get {
                return ResourceManager.GetString(ch.A(274446641), resourceCulture);
            }
        }

        internal static string RibbonCommandNewGraphDesc {
            get {
                return ResourceManager.GetString(ch.A(274446568), resourceCulture);
            }
        }

        internal static string RibbonCommandNewGraphHeader {
            get {
                return ResourceManager.GetString(ch.A(274446536), resourceCulture);
            }
        }

        internal static string RibbonCommandNewGraphKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274446506), resourceCulture);
            }
        }

        internal static string RibbonCommandNewGraphLabel {
            get {
                return ResourceManager.GetString(ch.A(274446476), resourceCulture);
            }
        }

        internal static string RibbonCommandNewGridDesc {
            get {
                return ResourceManager.GetString(ch.A(274446447), resourceCulture);
            }
        }

        internal static string RibbonCommandNewGridHeader {
            get {
                return ResourceManager.GetString(ch.A(274446412), resourceCulture);
            }
        }

        internal static string RibbonCommandNewGridKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274446383), resourceCulture);
            }
        }

        internal static string RibbonCommandNewGridLabel {
            get {
                return ResourceManager.GetString(ch.A(274446350), resourceCulture);
            }
        }

        internal static string RibbonCommandNewKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274448366), resourceCulture);
            }
        }

        internal static string RibbonCommandNewLabel {
            get {
                return ResourceManager.GetString(ch.A(274448333), resourceCulture);
            }
        }

        internal static string RibbonCommandNewStatisticsDesc {
            get {
                return ResourceManager.GetString(ch.A(274448297), resourceCulture);
            }
        }

        internal static string RibbonCommandNewStatisticsHeader {
            get {
                return ResourceManager.GetString(ch.A(274448268), resourceCulture);
            }
        }

        internal static string RibbonCommandNewStatisticsKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274448229), resourceCulture);
            }
        }

        internal static string RibbonCommandNewStatisticsLabel {
            get {
                return ResourceManager.GetString(ch.A(274448218), resourceCulture);
            }
        }

        internal static string RibbonCommandOpenKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274448176), resourceCulture);
            }
        }

        internal static string RibbonCommandOpenLabel {
            get {
                return ResourceManager.GetString(ch.A(274448158), resourceCulture);
            }
        }

        internal static string RibbonCommandOptionsKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274448125), resourceCulture);
            }
        }

        internal static string RibbonCommandOptionsLabel {
            get {
                return ResourceManager.GetString(ch.A(274448092), resourceCulture);
            }
        }

        internal static string RibbonCommandPrintDesc {
            get {
                return ResourceManager.GetString(ch.A(274448060), resourceCulture);
            }
        }

        internal static string RibbonCommandPrintKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274448027), resourceCulture);
            }
        }

        internal static string RibbonCommandPrintLabel {
            get {
                return ResourceManager.GetString(ch.A(274447992), resourceCulture);
            }
        }

        internal static string RibbonCommandPrintPreviewDesc {
            get {
                return ResourceManager.GetString(ch.A(274447942), resourceCulture);
            }
        }

        internal static string RibbonCommandPrintPreviewKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274447930), resourceCulture);
            }
        }

        internal static string RibbonCommandPrintPreviewLabel {
            get {
                return ResourceManager.GetString(ch.A(274447888), resourceCulture);
            }
        }

        internal static string RibbonCommandProgramSerialDesc {
            get {
                return ResourceManager.GetString(ch.A(274447863), resourceCulture);
            }
        }

        internal static string RibbonCommandProgramSerialLabel {
            get {
                return ResourceManager.GetString(ch.A(274447786), resourceCulture);
            }
        }

        internal static string RibbonCommandPropertiesDesc {
            get {
                return ResourceManager.GetString(ch.A(274447744), resourceCulture);
            }
        }

        internal static string RibbonCommandPropertiesKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274447714), resourceCulture);
            }
        }

        internal static string RibbonCommandPropertiesLabel {
            get {
                return ResourceManager.GetString(ch.A(274447686), resourceCulture);
            }
        }

        internal static string RibbonCommandQuickPrintDesc {
            get {
                return ResourceManager.GetString(ch.A(274447675), resourceCulture);
            }
        }

        internal static string RibbonCommandQuickPrintKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274447645), resourceCulture);
            }
        }

        internal static string RibbonCommandQuickPrintLabel {
            get {
                return ResourceManager.GetString(ch.A(274447601), resourceCulture);
            }
        }

        internal static string RibbonCommandQuickStartDesc {
            get {
                return ResourceManager.GetString(ch.A(274447570), resourceCulture);
            }
        }

        internal static string RibbonCommandQuickStartKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274447540), resourceCulture);
            }
        }

        internal static string RibbonCommandQuickStartLabel {
            get {
                return ResourceManager.GetString(ch.A(274447464), resourceCulture);
            }
        }

        internal static string RibbonCommandRealtimeStartDesc {
            get {
                return ResourceManager.GetString(ch.A(274447437), resourceCulture);
            }
        }

        internal static string RibbonCommandRealtimeStartKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274447392), resourceCulture);
            }
        }

        internal static string RibbonCommandRealtimeStartLabel {
            get {
                return ResourceManager.GetString(ch.A(274447385), resourceCulture);
            }
        }

        internal static string RibbonCommandReleaseWirelessDesc {
            get {
                return ResourceManager.GetString(ch.A(274441215), resourceCulture);
            }
        }

        internal static string RibbonCommandReleaseWirelessKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274441172), resourceCulture);
            }
        }

        internal static string RibbonCommandReleaseWirelessLabel {
            get {
                return ResourceManager.GetString(ch.A(274441103), resourceCulture);
            }
        }

        internal static string RibbonCommandRemoveChannelDesc {
            get {
                return ResourceManager.GetString(ch.A(274441063), resourceCulture);
            }
        }

        internal static string RibbonCommandRemoveChannelKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274441050), resourceCulture);
            }
        }

        internal static string RibbonCommandRemoveChannelLabel {
            get {
                return ResourceManager.GetString(ch.A(274441011), resourceCulture);
            }
        }

        internal static string RibbonCommandReportDevicePropertiesDesc {
            get {
                return ResourceManager.GetString(ch.A(274440937), resourceCulture);
            }
        }

        internal static string RibbonCommandReportDevicePropertiesKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274440903), resourceCulture);
            }
        }

        internal static string RibbonCommandReportDevicePropertiesLabel {
            get {
                return ResourceManager.GetString(ch.A(274440887), resourceCulture);
            }
        }

        internal static string RibbonCommandReportPropertiesDesc {
            get {
                return ResourceManager.GetString(ch.A(274440804), resourceCulture);
            }
        }

        internal static string RibbonCommandReportPropertiesKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274440796), resourceCulture);
            }
        }

        internal static string RibbonCommandReportPropertiesLabel {
            get {
                return ResourceManager.GetString(ch.A(274440758), resourceCulture);
            }
        }

        internal static string RibbonCommandResetDesc {
            get {
                return ResourceManager.GetString(ch.A(274440673), resourceCulture);
            }
        }

        internal static string RibbonCommandResetKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274440652), resourceCulture);
            }
        }

        internal static string RibbonCommandResetLabel {
            get {
                return ResourceManager.GetString(ch.A(274440621), resourceCulture);
            }
        }

        internal static string RibbonCommandSaveAsDesc {
            get {
                return ResourceManager.GetString(ch.A(274440587), resourceCulture);
            }
        }

        internal static string RibbonCommandSaveAsKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274440553), resourceCulture);
            }
        }

        internal static string RibbonCommandSaveAsLabel {
            get {
                return ResourceManager.GetString(ch.A(274440521), resourceCulture);
            }
        }

        internal static string RibbonCommandSaveDesc {
            get {
                return ResourceManager.GetString(ch.A(274440534), resourceCulture);
            }
        }

        internal static string RibbonCommandSaveKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274440498), resourceCulture);
            }
        }

        internal static string RibbonCommandSaveLabel {
            get {
                return ResourceManager.GetString(ch.A(274440464), resourceCulture);
            }
        }

        internal static string RibbonCommandSaveToDBDesc {
            get {
                return ResourceManager.GetString(ch.A(274440447), resourceCulture);
            }
        }

        internal static string RibbonCommandSaveToDBKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274440415), resourceCulture);
            }
        }

        internal static string RibbonCommandSaveToDBLabel {
            get {
                return ResourceManager.GetString(ch.A(274440369), resourceCulture);
            }
        }

        internal static string RibbonCommandSaveToFileDesc {
            get {
                return ResourceManager.GetString(ch.A(274440336), resourceCulture);
            }
        }

        internal static string RibbonCommandSaveToFileKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274440306), resourceCulture);
            }
        }

        internal static string RibbonCommandSaveToFileLabel {
            get {
                return ResourceManager.GetString(ch.A(274440278), resourceCulture);
            }
        }

        internal static string RibbonCommandSecuritySettingsDesc {
            get {
                return ResourceManager.GetString(ch.A(274440203), resourceCulture);
            }
        }

        internal static string RibbonCommandSecuritySettingsKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274442211), resourceCulture);
            }
        }

        internal static string RibbonCommandSecuritySettingsLabel {
            get {
                return ResourceManager.GetString(ch.A(274442205), resourceCulture);
            }
        }

        internal static string RibbonCommandSelectLikeChannelsDesc {
            get {
                return ResourceManager.GetString(ch.A(274442164), resourceCulture);
            }
        }

        internal static string RibbonCommandSelectLikeChannelsKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274442094), resourceCulture);
            }
        }

        internal static string RibbonCommandSelectLikeChannelsLabel {
            get {
                return ResourceManager.GetString(ch.A(274442074), resourceCulture);
            }
        }

        internal static string RibbonCommandSetCoolingFlagsDesc {
            get {
                return ResourceManager.GetString(ch.A(274442039), resourceCulture);
            }
        }

        internal static string RibbonCommandSetCoolingFlagsKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274441964), resourceCulture);
            }
        }

        internal static string RibbonCommandSetCoolingFlagsLabel {
            get {
                return ResourceManager.GetString(ch.A(274441927), resourceCulture);
            }
        }

        internal static string RibbonCommandSetScaleDesc {
            get {
                return ResourceManager.GetString(ch.A(274441919), resourceCulture);
            }
        }

        internal static string RibbonCommandSetScaleKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274441887), resourceCulture);
            }
        }

        internal static string RibbonCommandSetScaleLabel {
            get {
                return ResourceManager.GetString(ch.A(274441841), resourceCulture);
            }
        }

        internal static string RibbonCommandShowCommunicationsMonitorDesc {
            get {
                return ResourceManager.GetString(ch.A(274441808), resourceCulture);
            }
        }

        internal static string RibbonCommandShowCommunicationsMonitorLabel {
            get {
                return ResourceManager.GetString(ch.A(274441731), resourceCulture);
            }
        }

        internal static string RibbonCommandSignDesc {
            get {
                return ResourceManager.GetString(ch.A(274441717), resourceCulture);
            }
        }

        internal static string RibbonCommandSignKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274441681), resourceCulture);
            }
        }

        internal static string RibbonCommandSignLabel {
            get {
                return ResourceManager.GetString(ch.A(274441663), resourceCulture);
            }
        }

        internal static string RibbonCommandStopDesc {
            get {
                return ResourceManager.GetString(ch.A(274441626), resourceCulture);
            }
        }

        internal static string RibbonCommandStopKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274441574), resourceCulture);
            }
        }

        internal static string RibbonCommandStopLabel {
            get {
                return ResourceManager.GetString(ch.A(274441540), resourceCulture);
            }
        }

        internal static string RibbonCommandTimesliceDesc {
            get {
                return ResourceManager.GetString(ch.A(274441507), resourceCulture);
            }
        }

        internal static string RibbonCommandTimesliceKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274441474), resourceCulture);
            }
        }

        internal static string RibbonCommandTimesliceLabel {
            get {
                return ResourceManager.GetString(ch.A(274441447), resourceCulture);
            }
        }

        internal static string RibbonCommandToggleChannelVisibilityDesc {
            get {
                return ResourceManager.GetString(ch.A(274441433), resourceCulture);
            }
        }

        internal static string RibbonCommandToggleChannelVisibilityKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274441398), resourceCulture);
            }
        }

        internal static string RibbonCommandToggleChannelVisibilityLabel {
            get {
                return ResourceManager.GetString(ch.A(274441337), resourceCulture);
            }
        }

        internal static string RibbonCommandUnlockDesc {
            get {
                return ResourceManager.GetString(ch.A(274441257), resourceCulture);
            }
        }

        internal static string RibbonCommandUnlockKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274441271), resourceCulture);
            }
        }

        internal static string RibbonCommandUnlockLabel {
            get {
                return ResourceManager.GetString(ch.A(274441239), resourceCulture);
            }
        }

        internal static string RibbonCommandUpdateFirmwareDesc {
            get {
                return ResourceManager.GetString(ch.A(274443252), resourceCulture);
            }
        }

        internal static string RibbonCommandUpdateFirmwareLabel {
            get {
                return ResourceManager.GetString(ch.A(274443178), resourceCulture);
            }
        }

        internal static string RibbonCommandVerticalZoomDesc {
            get {
                return ResourceManager.GetString(ch.A(274443139), resourceCulture);
            }
        }

        internal static string RibbonCommandVerticalZoomKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274443111), resourceCulture);
            }
        }

        internal static string RibbonCommandVerticalZoomLabel {
            get {
                return ResourceManager.GetString(ch.A(274443101), resourceCulture);
            }
        }

        internal static string RibbonCommandWorkflowsDesc {
            get {
                return ResourceManager.GetString(ch.A(274443056), resourceCulture);
            }
        }

        internal static string RibbonCommandWorkflowsHeader {
            get {
                return ResourceManager.GetString(ch.A(274443027), resourceCulture);
            }
        }

        internal static string RibbonCommandWorkflowsKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274442996), resourceCulture);
            }
        }

        internal static string RibbonCommandWorkflowsLabel {
            get {
                return ResourceManager.GetString(ch.A(274442921), resourceCulture);
            }
        }

        internal static string RibbonCommandZoomAllDesc {
            get {
                return ResourceManager.GetString(ch.A(274442891), resourceCulture);
            }
        }

        internal static string RibbonCommandZoomAllKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274442856), resourceCulture);
            }
        }

        internal static string RibbonCommandZoomAllLabel {
            get {
                return ResourceManager.GetString(ch.A(274442827), resourceCulture);
            }
        }

        internal static string RibbonControlGroupLabel {
            get {
                return ResourceManager.GetString(ch.A(274442795), resourceCulture);
            }
        }

        internal static string RibbonDeviceTabKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274442761), resourceCulture);
            }
        }

        internal static string RibbonDeviceTabLabel {
            get {
                return ResourceManager.GetString(ch.A(274442773), resourceCulture);
            }
        }

        internal static string RibbonExportSeparatorLabel {
            get {
                return ResourceManager.GetString(ch.A(274442750), resourceCulture);
            }
        }

        internal static string RibbonGraphTabLabel {
            get {
                return ResourceManager.GetString(ch.A(274442705), resourceCulture);
            }
        }

        internal static string RibbonGridGroupLabel {
            get {
                return ResourceManager.GetString(ch.A(274442683), resourceCulture);
            }
        }

        internal static string RibbonInformationGroupLabel {
            get {
                return ResourceManager.GetString(ch.A(274442628), resourceCulture);
            }
        }

        internal static string RibbonMoreColorsLabel {
            get {
                return ResourceManager.GetString(ch.A(274442598), resourceCulture);
            }
        }

        internal static string RibbonNewSeparatorLabel {
            get {
                return ResourceManager.GetString(ch.A(274442562), resourceCulture);
            }
        }

        internal static string RibbonPrintSeparatorLabel {
            get {
                return ResourceManager.GetString(ch.A(274442528), resourceCulture);
            }
        }

        internal static string RibbonReadingGroupLabel {
            get {
                return ResourceManager.GetString(ch.A(274442496), resourceCulture);
            }
        }

        internal static string RibbonReportOptionsGroupLabel {
            get {
                return ResourceManager.GetString(ch.A(274442478), resourceCulture);
            }
        }

        internal static string RibbonReportTabKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274442434), resourceCulture);
            }
        }

        internal static string RibbonReportTabLabel {
            get {
                return ResourceManager.GetString(ch.A(274442414), resourceCulture);
            }
        }

        internal static string RibbonSaveAsSeparatorLabel {
            get {
                return ResourceManager.GetString(ch.A(274442379), resourceCulture);
            }
        }

        internal static string RibbonSecurityGroupLabel {
            get {
                return ResourceManager.GetString(ch.A(274442346), resourceCulture);
            }
        }

        internal static string RibbonStatsGroupLabel {
            get {
                return ResourceManager.GetString(ch.A(274442315), resourceCulture);
            }
        }

        internal static string RibbonWirelessGroupLabel {
            get {
                return ResourceManager.GetString(ch.A(274442327), resourceCulture);
            }
        }

        internal static string Right {
            get {
                return ResourceManager.GetString(ch.A(274451688), resourceCulture);
            }
        }

        internal static string RuleOrder {
            get {
                return ResourceManager.GetString(ch.A(274442292), resourceCulture);
            }
        }

        internal static string Run {
            get {
                return ResourceManager.GetString(ch.A(274442244), resourceCulture);
            }
        }

        internal static string RunProgram {
            get {
                return ResourceManager.GetString(ch.A(274442270), resourceCulture);
            }
        }

        internal static string Save {
            get {
                return ResourceManager.GetString(ch.A(274444257), resourceCulture);
            }
        }

        internal static string SavedReportSignedFormat {
            get {
                return ResourceManager.GetString(ch.A(274444282), resourceCulture);
            }
        }

        internal static string SavedReportUnsignedFormat {
            get {
                return ResourceManager.GetString(ch.A(274444248), resourceCulture);
            }
        }

        internal static string SaveToDatabase {
            get {
                return ResourceManager.GetString(ch.A(274444216), resourceCulture);
            }
        }

        internal static string SaveToFile {
            get {
                return ResourceManager.GetString(ch.A(274444175), resourceCulture);
            }
        }

        internal static string SavingFormat {
            get {
                return ResourceManager.GetString(ch.A(274444190), resourceCulture);
            }
        }

        internal static string ScaleHighLowCannotBeEqual {
            get {
                return ResourceManager.GetString(ch.A(274444131), resourceCulture);
            }
        }

        internal static string Search {
            get {
                return ResourceManager.GetString(ch.A(274444099), resourceCulture);
            }
        }

        internal static string SearchByColon {
            get {
                return ResourceManager.GetString(ch.A(274444126), resourceCulture);
            }
        }

        internal static string SearchingForFilesEllipsis {
            get {
                return ResourceManager.GetString(ch.A(274444066), resourceCulture);
            }
        }

        internal static string SearchResults {
            get {
                return ResourceManager.GetString(ch.A(274444034), resourceCulture);
            }
        }

        internal static string Second {
            get {
                return ResourceManager.GetString(ch.A(274444054), resourceCulture);
            }
        }

        internal static string SecondAbbreviation {
            get {
                return ResourceManager.GetString(ch.A(274444005), resourceCulture);
            }
        }

        internal static string SecondLowercase {
            get {
                return ResourceManager.GetString(ch.A(274443980), resourceCulture);
            }
        }

        internal static string SecondsLowercase {
            get {
                return ResourceManager.GetString(ch.A(274443986), resourceCulture);
            }
        }

        internal static string SecureReportFilesFileType {
            get {
                return ResourceManager.GetString(ch.A(274443963), resourceCulture);
            }
        }

        internal static string SelectAll {
            get {
                return ResourceManager.GetString(ch.A(274443931), resourceCulture);
            }
        }

        internal static string SelectAnInterfaceColon {
            get {
                return ResourceManager.GetString(ch.A(274443883), resourceCulture);
            }
        }

        internal static string SelectApplication {
            get {
                return ResourceManager.GetString(ch.A(274443894), resourceCulture);
            }
        }

        internal static string SelectCalibrationDate {
            get {
                return ResourceManager.GetString(ch.A(274443870), resourceCulture);
            }
        }

        internal static string SelectDevice {
            get {
                return ResourceManager.GetString(ch.A(274443834), resourceCulture);
            }
        }

        internal static string SelectDeviceModel {
            get {
                return ResourceManager.GetString(ch.A(274443791), resourceCulture);
            }
        }

        internal static string SelectFiles {
            get {
                return ResourceManager.GetString(ch.A(274443799), resourceCulture);
            }
        }

        internal static string SelectFolder {
            get {
                return ResourceManager.GetString(ch.A(274443769), resourceCulture);
            }
        }

        internal static string SelectModel {
            get {
                return ResourceManager.GetString(ch.A(274443722), resourceCulture);
            }
        }

        internal static string SelectStatistic {
            get {
                return ResourceManager.GetString(ch.A(274443740), resourceCulture);
            }
        }

        internal static string SelectVerticalScaleUnit {
            get {
                return ResourceManager.GetString(ch.A(274443682), resourceCulture);
            }
        }

        internal static string Send {
            get {
                return ResourceManager.GetString(ch.A(274443648), resourceCulture);
            }
        }

        internal static string SendEmailText {
            get {
                return ResourceManager.GetString(ch.A(274443677), resourceCulture);
            }
        }

        internal static string SendEmailToColon {
            get {
                return ResourceManager.GetString(ch.A(274443617), resourceCulture);
            }
        }

        internal static string SendErrorReport {
            get {
                return ResourceManager.GetString(ch.A(274443638), resourceCulture);
            }
        }

        internal static string SerialColon {
            get {
                return ResourceManager.GetString(ch.A(274443612), resourceCulture);
            }
        }

        internal static string SerialIncorrectFormat {
            get {
                return ResourceManager.GetString(ch.A(274443566), resourceCulture);
            }
        }

        internal static string SerialNo {
            get {
                return ResourceManager.GetString(ch.A(274443530), resourceCulture);
            }
        }

        internal static string SerialNumber {
            get {
                return ResourceManager.GetString(ch.A(274443547), resourceCulture);
            }
        }

        internal static string SerialNumberColon {
            get {
                return ResourceManager.GetString(ch.A(274443500), resourceCulture);
            }
        }

        internal static string SerialNumberLowercase {
            get {
                return ResourceManager.GetString(ch.A(274443508), resourceCulture);
            }
        }

        internal static string Set {
            get {
                return ResourceManager.GetString(ch.A(274443472), resourceCulture);
            }
        }

        internal static string SetAsDefault {
            get {
                return ResourceManager.GetString(ch.A(274443434), resourceCulture);
            }
        }

        internal static string SetAsDefaultCaps {
            get {
                return ResourceManager.GetString(ch.A(274443455), resourceCulture);
            }
        }

        internal static string SetGraphScale {
            get {
                return ResourceManager.GetString(ch.A(274443396), resourceCulture);
            }
        }

        internal static string SetPassword {
            get {
                return ResourceManager.GetString(ch.A(274443368), resourceCulture);
            }
        }

        internal static string SetReportPassword {
            get {
                return ResourceManager.GetString(ch.A(274443386), resourceCulture);
            }
        }

        internal static string SetScaleContextLabel {
            get {
                return ResourceManager.GetString(ch.A(274443330), resourceCulture);
            }
        }

        internal static string ShockRecordingModeColon {
            get {
                return ResourceManager.GetString(ch.A(274443311), resourceCulture);
            }
        }

        internal static string ShowDetails {
            get {
                return ResourceManager.GetString(ch.A(274443277), resourceCulture);
            }
        }

        internal static string ShowOnScreenNotification {
            get {
                return ResourceManager.GetString(ch.A(274443295), resourceCulture);
            }
        }

        internal static string SignalStrength {
            get {
                return ResourceManager.GetString(ch.A(274420732), resourceCulture);
            }
        }

        internal static string SignatureColon {
            get {
                return ResourceManager.GetString(ch.A(274420675), resourceCulture);
            }
        }

        internal static string Signed {
            get {
                return ResourceManager.GetString(ch.A(274420694), resourceCulture);
            }
        }

        internal static string SpecifyANameForYourTemplateColon {
            get {
                return ResourceManager.GetString(ch.A(274420645), resourceCulture);
            }
        }

        internal static string SpecifySerial {
            get {
                return ResourceManager.GetString(ch.A(274420634), resourceCulture);
            }
        }

        internal static string StandardColors {
            get {
                return ResourceManager.GetString(ch.A(274420590), resourceCulture);
            }
        }

        internal static string Start {
            get {
                return ResourceManager.GetString(ch.A(274381645), resourceCulture);
            }
        }

        internal static string StartDateColon {
            get {
                return ResourceManager.GetString(ch.A(274420597), resourceCulture);
            }
        }

        internal static string StartDateIsTooEarly {
            get {
                return ResourceManager.GetString(ch.A(274420568), resourceCulture);
            }
        }

        internal static string StartHighSetpointColon {
            get {
                return ResourceManager.GetString(ch.A(274420514), resourceCulture);
            }
        }

        internal static string StartLowSetpointColon {
            get {
                return ResourceManager.GetString(ch.A(274420481), resourceCulture);
            }
        }

        internal static string StartMethod {
            get {
                return ResourceManager.GetString(ch.A(274420461), resourceCulture);
            }
        }

        internal static string StartTime {
            get {
                return ResourceManager.GetString(ch.A(274385236), resourceCulture);
            }
        }

        internal static string StartTimeColon {
            get {
                return ResourceManager.GetString(ch.A(274420479), resourceCulture);
            }
        }

        internal static string Statistics {
            get {
                return ResourceManager.GetString(ch.A(274420418), resourceCulture);
            }
        }

        internal static string StatisticsView {
            get {
                return ResourceManager.GetString(ch.A(274420437), resourceCulture);
            }
        }

        internal static string Status {
            get {
                return ResourceManager.GetString(ch.A(274385268), resourceCulture);
            }
        }

        internal static string StatusColon {
            get {
                return ResourceManager.GetString(ch.A(274420408), resourceCulture);
            }
        }

        internal static string Stop {
            get {
                return ResourceManager.GetString(ch.A(274398334), resourceCulture);
            }
        }

        internal static string StopAndClose {
            get {
                return ResourceManager.GetString(ch.A(274420362), resourceCulture);
            }
        }

        internal static string StopDateMustBeAfterStartDate {
            get {
                return ResourceManager.GetString(ch.A(274420383), resourceCulture);
            }
        }

        internal static string StopDateTooEarly {
            get {
                return ResourceManager.GetString(ch.A(274420336), resourceCulture);
            }
        }

        internal static string StopHighSetpointColon {
            get {
                return ResourceManager.GetString(ch.A(274420313), resourceCulture);
            }
        }

        internal static string StopLowSetpointColon {
            get {
                return ResourceManager.GetString(ch.A(274420261), resourceCulture);
            }
        }

        internal static string StopMethod {
            get {
                return ResourceManager.GetString(ch.A(274420238), resourceCulture);
            }
        }

        internal static string StoppedColon {
            get {
                return ResourceManager.GetString(ch.A(274420241), resourceCulture);
            }
        }

        internal static string Succeeded {
            get {
                return ResourceManager.GetString(ch.A(274420194), resourceCulture);
            }
        }

        internal static string Success {
            get {
                return ResourceManager.GetString(ch.A(274420210), resourceCulture);
            }
        }

        internal static string SuccessfullyLoadedFilesFormat {
            get {
                return ResourceManager.GetString(ch.A(274420160), resourceCulture);
            }
        }

        internal static string SuccessfullyLoadedReportFormat {
            get {
                return ResourceManager.GetString(ch.A(274420132), resourceCulture);
            }
        }

        internal static string SuccessfullySavedFormat {
            get {
                return ResourceManager.GetString(ch.A(274420123), resourceCulture);
            }
        }

        internal static string Summary {
            get {
                return ResourceManager.GetString(ch.A(274420089), resourceCulture);
            }
        }

        internal static string TemplateName {
            get {
                return ResourceManager.GetString(ch.A(274420087), resourceCulture);
            }
        }

        internal static string ThemeColors {
            get {
                return ResourceManager.GetString(ch.A(274420056), resourceCulture);
            }
        }

        internal static string ThermocoupleType {
            get {
                return ResourceManager.GetString(ch.A(274420010), resourceCulture);
            }
        }

        internal static string ThermocoupleTypeColon {
            get {
                return ResourceManager.GetString(ch.A(274420019), resourceCulture);
            }
        }

        internal static string TheSelectedDeviceDoesNotHaveADisplay {
            get {
                return ResourceManager.GetString(ch.A(274419999), resourceCulture);
            }
        }

        internal static string ThicknessColon {
            get {
                return ResourceManager.GetString(ch.A(274419912), resourceCulture);
            }
        }

        internal static string Threshold {
            get {
                return ResourceManager.GetString(ch.A(274386992), resourceCulture);
            }
        }

        internal static string Time {
            get {
                return ResourceManager.GetString(ch.A(274419935), resourceCulture);
            }
        }

        internal static string TimeIntervalMustBeSelected {
            get {
                return ResourceManager.GetString(ch.A(274419880), resourceCulture);
            }
        }

        internal static string TimeMarkers {
            get {
                return ResourceManager.GetString(ch.A(274453489), resourceCulture);
            }
        }

        internal static string TimeScale {
            get {
                return ResourceManager.GetString(ch.A(274419851), resourceCulture);
            }
        }

        internal static string TimesliceEndLabel {
            get {
                return ResourceManager.GetString(ch.A(274419867), resourceCulture);
            }
        }

        internal static string TimesliceStartLabel {
            get {
                return ResourceManager.GetString(ch.A(274419811), resourceCulture);
            }
        }

        internal static string Timestamp {
            get {
                return ResourceManager.GetString(ch.A(274419789), resourceCulture);
            }
        }

        internal static string TimeZone {
            get {
                return ResourceManager.GetString(ch.A(274395903), resourceCulture);
            }
        }

        internal static string TimeZoneLastStarted {
            get {
                return ResourceManager.GetString(ch.A(274419805), resourceCulture);
            }
        }

        internal static string TimeZoneLastStartedColon {
            get {
                return ResourceManager.GetString(ch.A(274419751), resourceCulture);
            }
        }

        internal static string Title {
            get {
                return ResourceManager.GetString(ch.A(274395431), resourceCulture);
            }
        }

        internal static string TitleColon {
            get {
                return ResourceManager.GetString(ch.A(274419716), resourceCulture);
            }
        }

        internal static string ToggleTimesliceKeyTip {
            get {
                return ResourceManager.GetString(ch.A(274419735), resourceCulture);
            }
        }

        internal static string ToggleTimesliceLabel {
            get {
                return ResourceManager.GetString(ch.A(274421747), resourceCulture);
            }
        }

        internal static string TollFreeColon {
            get {
                return ResourceManager.GetString(ch.A(274421724), resourceCulture);
            }
        }

        internal static string Top {
            get {
                return ResourceManager.GetString(ch.A(274451566), resourceCulture);
            }
        }

        internal static string TrialParentheses {
            get {
                return ResourceManager.GetString(ch.A(274421664), resourceCulture);
            }
        }

        internal static string TrialVersionTitleFormat {
            get {
                return ResourceManager.GetString(ch.A(274421641), resourceCulture);
            }
        }

        internal static string Trigger {
            get {
                return ResourceManager.GetString(ch.A(274421655), resourceCulture);
            }
        }

        internal static string TriggerEdgeColon {
            get {
                return ResourceManager.GetString(ch.A(274421605), resourceCulture);
            }
        }

        internal static string TriggerMode {
            get {
                return ResourceManager.GetString(ch.A(274421578), resourceCulture);
            }
        }

        internal static string TriggerModeColon {
            get {
                return ResourceManager.GetString(ch.A(274421596), resourceCulture);
            }
        }

        internal static string TriggerNumFormat {
            get {
                return ResourceManager.GetString(ch.A(274421541), resourceCulture);
            }
        }

        internal static string Triggers {
            get {
                return ResourceManager.GetString(ch.A(274395747), resourceCulture);
            }
        }

        internal static string TriggerSampleCountColon {
            get {
                return ResourceManager.GetString(ch.A(274421514), resourceCulture);
            }
        }

        internal static string TriggersColon {
            get {
                return ResourceManager.GetString(ch.A(274421480), resourceCulture);
            }
        }

        internal static string TriggersNumFormat {
            get {
                return ResourceManager.GetString(ch.A(274421500), resourceCulture);
            }
        }

        internal static string TwoPoint {
            get {
                return ResourceManager.GetString(ch.A(274421444), resourceCulture);
            }
        }

        internal static string Type {
            get {
                return ResourceManager.GetString(ch.A(274396938), resourceCulture);
            }
        }

        internal static string UnableToClearPassword {
            get {
                return ResourceManager.GetString(ch.A(274421461), resourceCulture);
            }
        }

        internal static string UnableToClearPasswordColonFormat {
            get {
                return ResourceManager.GetString(ch.A(274421425), resourceCulture);
            }
        }

        internal static string UnableToExport {
            get {
                return ResourceManager.GetString(ch.A(274421398), resourceCulture);
            }
        }

        internal static string UnableToExportToExcelFormat {
            get {
                return ResourceManager.GetString(ch.A(274421373), resourceCulture);
            }
        }

        internal static string UnableToExportToExcelTooManyColumns {
            get {
                return ResourceManager.GetString(ch.A(274421343), resourceCulture);
            }
        }

        internal static string UnableToGenerateDisplay {
            get {
                return ResourceManager.GetString(ch.A(274421257), resourceCulture);
            }
        }

        internal static string UnableToGetPropertiesFromDevice {
            get {
                return ResourceManager.GetString(ch.A(274421271), resourceCulture);
            }
        }

        internal static string UnableToGetPropertiesFromMultipleDevicesFormat {
            get {
                return ResourceManager.GetString(ch.A(274421197), resourceCulture);
            }
        }

        internal static string UnableToLoad {
            get {
                return ResourceManager.GetString(ch.A(274421168), resourceCulture);
            }
        }

        internal static string UnableToLoadDataset {
            get {
                return ResourceManager.GetString(ch.A(274421125), resourceCulture);
            }
        }

        internal static string UnableToLoadReport {
            get {
                return ResourceManager.GetString(ch.A(274421103), resourceCulture);
            }
        }

        internal static string UnableToLockReportFormat {
            get {
                return ResourceManager.GetString(ch.A(274421110), resourceCulture);
            }
        }

        internal static string UnableToLockReportTitle {
            get {
                return ResourceManager.GetString(ch.A(274421079), resourceCulture);
            }
        }

        internal static string UnableToOpenFile {
            get {
                return ResourceManager.GetString(ch.A(274421045), resourceCulture);
            }
        }

        internal static string UnableToPrint {
            get {
                return ResourceManager.GetString(ch.A(274421018), resourceCulture);
            }
        }

        internal static string UnableToResetLayoutFormat {
            get {
                return ResourceManager.GetString(ch.A(274420974), resourceCulture);
            }
        }

        internal static string UnableToSave {
            get {
                return ResourceManager.GetString(ch.A(274420942), resourceCulture);
            }
        }

        internal static string UnableToSaveToFolderFormat {
            get {
                return ResourceManager.GetString(ch.A(274420947), resourceCulture);
            }
        }

        internal static string UnableToSaveUnitMessageFormat {
            get {
                return ResourceManager.GetString(ch.A(274420914), resourceCulture);
            }
        }

        internal static string UnableToSendEmailFormat {
            get {
                return ResourceManager.GetString(ch.A(274420886), resourceCulture);
            }
        }

        internal static string UnableToStartRealTimeMode {
            get {
                return ResourceManager.GetString(ch.A(274420852), resourceCulture);
            }
        }

        internal static string UnableToUnlockSoftware {
            get {
                return ResourceManager.GetString(ch.A(274420820), resourceCulture);
            }
        }

        internal static string UnableToUnlockSoftwareExtended {
            get {
                return ResourceManager.GetString(ch.A(274420787), resourceCulture);
            }
        }

        internal static string UnableToWriteCalibrationDate {
            get {
                return ResourceManager.GetString(ch.A(274420758), resourceCulture);
            }
        }

        internal static string UnableToWriteCalibrationDateColonFormat {
            get {
                return ResourceManager.GetString(ch.A(274422731), resourceCulture);
            }
        }

        internal static string UnableToWritePassword {
            get {
                return ResourceManager.GetString(ch.A(274422713), resourceCulture);
            }
        }

        internal static string UnableToWritePasswordFormat {
            get {
                return ResourceManager.GetString(ch.A(274422661), resourceCulture);
            }
        }

        internal static string UnableToWriteSerialNumber {
            get {
                return ResourceManager.GetString(ch.A(274422631), resourceCulture);
            }
        }

        internal static string UnableToWriteSerialNumberFormat {
            get {
                return ResourceManager.GetString(ch.A(274422599), resourceCulture);
            }
        }

        internal static string UnableToWriteSettings {
            get {
                return ResourceManager.GetString(ch.A(274422589), resourceCulture);
            }
        }

        internal static string UnableToWriteSettingsColonFormat {
            get {
                return ResourceManager.GetString(ch.A(274422553), resourceCulture);
            }
        }

        internal static string UnclaimedDevices {
            get {
                return ResourceManager.GetString(ch.A(274422526), resourceCulture);
            }
        }

        internal static string Unit {
            get {
                return ResourceManager.GetString(ch.A(274387030), resourceCulture);
            }
        }

        internal static string UnitColon {
            get {
                return ResourceManager.GetString(ch.A(274422471), resourceCulture);
            }
        }

        internal static string UnitIntervalColon {
            get {
                return ResourceManager.GetString(ch.A(274422487), resourceCulture);
            }
        }

        internal static string UnitLabelFormat {
            get {
                return ResourceManager.GetString(ch.A(274422463), resourceCulture);
            }
        }

        internal static string UnitRangeFormat {
            get {
                return ResourceManager.GetString(ch.A(274422405), resourceCulture);
            }
        }

        internal static string Units {
            get {
                return ResourceManager.GetString(ch.A(274422379), resourceCulture);
            }
        }

        internal static string UnitType {
            get {
                return ResourceManager.GetString(ch.A(274422375), resourceCulture);
            }
        }

        internal static string Unknown {
            get {
                return ResourceManager.GetString(ch.A(274422388), resourceCulture);
            }
        }

        internal static string UnknownDevice {
            get {
                return ResourceManager.GetString(ch.A(274422338), resourceCulture);
            }
        }

        internal static string Unlock {
            get {
                return ResourceManager.GetString(ch.A(274422358), resourceCulture);
            }
        }

        internal static string UnsavedChanges {
            get {
                return ResourceManager.GetString(ch.A(274422309), resourceCulture);
            }
        }

        internal static string UnselectAll {
            get {
                return ResourceManager.GetString(ch.A(274422280), resourceCulture);
            }
        }

        internal static string UnsupportedExcelVersionMessage {
            get {
                return ResourceManager.GetString(ch.A(274422298), resourceCulture);
            }
        }

        internal static string UnsupportedExcelVersionTitle {
            get {
                return ResourceManager.GetString(ch.A(274422257), resourceCulture);
            }
        }

        internal static string UntitledGraph {
            get {
                return ResourceManager.GetString(ch.A(274422226), resourceCulture);
            }
        }

        internal static string UntitledGrid {
            get {
                return ResourceManager.GetString(ch.A(274422182), resourceCulture);
            }
        }

        internal static string UntitledReport {
            get {
                return ResourceManager.GetString(ch.A(274422155), resourceCulture);
            }
        }

        internal static string UntitledStatistics {
            get {
                return ResourceManager.GetString(ch.A(274422174), resourceCulture);
            }
        }

        internal static string UNVERIFIED {
            get {
                return ResourceManager.GetString(ch.A(274422137), resourceCulture);
            }
        }

        internal static string Update {
            get {
                return ResourceManager.GetString(ch.A(274422088), resourceCulture);
            }
        }

        internal static string Updated {
            get {
                return ResourceManager.GetString(ch.A(274422087), resourceCulture);
            }
        }

        internal static string UpdatingFirmwareEllipsis {
            get {
                return ResourceManager.GetString(ch.A(274422101), resourceCulture);
            }
        }

        internal static string UpperThreshold {
            get {
                return ResourceManager.GetString(ch.A(274422066), resourceCulture);
            }
        }

        internal static string USBDriverVersionColon {
            get {
                return ResourceManager.GetString(ch.A(274422041), resourceCulture);
            }
        }

        internal static string USBFileVersionColon {
            get {
                return ResourceManager.GetString(ch.A(274421989), resourceCulture);
            }
        }

        internal static string UseCustomName {
            get {
                return ResourceManager.GetString(ch.A(274421967), resourceCulture);
            }
        }

        internal static string UseDefaultColor {
            get {
                return ResourceManager.GetString(ch.A(274421971), resourceCulture);
            }
        }

        internal static string UseIntervalForAll {
            get {
                return ResourceManager.GetString(ch.A(274421945), resourceCulture);
            }
        }

        internal static string UseIntervalWrapForAll {
            get {
                return ResourceManager.GetString(ch.A(274421889), resourceCulture);
            }
        }

        internal static string UsernameRequired {
            get {
                return ResourceManager.GetString(ch.A(274421869), resourceCulture);
            }
        }

        internal static string Value {
            get {
                return ResourceManager.GetString(ch.A(274385595), resourceCulture);
            }
        }

        internal static string ValueColon {
            get {
                return ResourceManager.GetString(ch.A(274421874), resourceCulture);
            }
        }

        internal static string ValueLines {
            get {
                return ResourceManager.GetString(ch.A(274421829), resourceCulture);
            }
        }

        internal static string ValueMustBeGreaterThanFormat {
            get {
                return ResourceManager.GetString(ch.A(274421844), resourceCulture);
            }
        }

        internal static string ValueMustBeLessThanFormat {
            get {
                return ResourceManager.GetString(ch.A(274421769), resourceCulture);
            }
        }

        internal static string ValuesOutOfRange {
            get {
                return ResourceManager.GetString(ch.A(274423785), resourceCulture);
            }
        }

        internal static string VERIFIED {
            get {
                return ResourceManager.GetString(ch.A(274423806), resourceCulture);
            }
        }

        internal static string VersionColon {
            get {
                return ResourceManager.GetString(ch.A(274423759), resourceCulture);
            }
        }

        internal static string VerticalScale {
            get {
                return ResourceManager.GetString(ch.A(274423760), resourceCulture);
            }
        }

        internal static string VerticalZoomContextLabel {
            get {
                return ResourceManager.GetString(ch.A(274423716), resourceCulture);
            }
        }

        internal static string ViewLegalNotice {
            get {
                return ResourceManager.GetString(ch.A(274423685), resourceCulture);
            }
        }

        internal static string ViewProperties {
            get {
                return ResourceManager.GetString(ch.A(274423659), resourceCulture);
            }
        }

        internal static string WaitingToStartColon {
            get {
                return ResourceManager.GetString(ch.A(274423678), resourceCulture);
            }
        }

        internal static string Warning {
            get {
                return ResourceManager.GetString(ch.A(274423640), resourceCulture);
            }
        }

        internal static string WebColon {
            get {
                return ResourceManager.GetString(ch.A(274423638), resourceCulture);
            }
        }

        internal static string Week {
            get {
                return ResourceManager.GetString(ch.A(274423591), resourceCulture);
            }
        }

        internal static string WhyDevicesNotAppearing {
            get {
                return ResourceManager.GetString(ch.A(274423600), resourceCulture);
            }
        }

        internal static string Window {
            get {
                return ResourceManager.GetString(ch.A(274423583), resourceCulture);
            }
        }

        internal static string Wireless {
            get {
                return ResourceManager.GetString(ch.A(274423530), resourceCulture);
            }
        }

        internal static string WirelessChannelColon {
            get {
                return ResourceManager.GetString(ch.A(274423547), resourceCulture);
            }
        }

        internal static string WirelessChannelWarningFormat {
            get {
                return ResourceManager.GetString(ch.A(274423492), resourceCulture);
            }
        }

        internal static string WirelessDiagnostics {
            get {
                return ResourceManager.GetString(ch.A(274354417), resourceCulture);
            }
        }

        internal static string Wizard {
            get {
                return ResourceManager.GetString(ch.A(274423481), resourceCulture);
            }
        }

        internal static string WraparoundColon {
            get {
                return ResourceManager.GetString(ch.A(274423476), resourceCulture);
            }
        }

        internal static string WrapEnabled {
            get {
                return ResourceManager.GetString(ch.A(274423450), resourceCulture);
            }
        }

        internal static string WrapSingle {
            get {
                return ResourceManager.GetString(ch.A(274423404), resourceCulture);
            }
        }

        internal static string WrapsMultiFormat {
            get {
                return ResourceManager.GetString(ch.A(274423423), resourceCulture);
            }
        }

        internal static string Write {
            get {
                return ResourceManager.GetString(ch.A(274423364), resourceCulture);
            }
        }

        internal static string WritingCalibrationDateEllipsis {
            get {
                return ResourceManager.GetString(ch.A(274423376), resourceCulture);
            }
        }

        internal static string WritingCalibrationSettings {
            get {
                return ResourceManager.GetString(ch.A(274423351), resourceCulture);
            }
        }

        internal static string WritingPasswordEllipsis {
            get {
                return ResourceManager.GetString(ch.A(274423318), resourceCulture);
            }
        }

        internal static string WritingSettingsEllipsis {
            get {
                return ResourceManager.GetString(ch.A(274423284), resourceCulture);
            }
        }

        internal static string XAxis {
            get {
                return ResourceManager.GetString(ch.A(274423250), resourceCulture);
            }
        }

        internal static string XAxisSetpointColon {
            get {
                return ResourceManager.GetString(ch.A(274423214), resourceCulture);
            }
        }

        internal static string XPSDocumentsFileFormatDesc {
            get {
                return ResourceManager.GetString(ch.A(274423177), resourceCulture);
            }
        }

        internal static string YAxis {
            get {
                return ResourceManager.GetString(ch.A(274423144), resourceCulture);
            }
        }

        internal static string YAxisSetpointColon {
            get {
                return ResourceManager.GetString(ch.A(274423140), resourceCulture);
            }
        }

        internal static string Year {
            get {
                return ResourceManager.GetString(ch.A(274423119), resourceCulture);
            }
        }

        internal static string Yes {
            get {
                return ResourceManager.GetString(ch.A(274388088), resourceCulture);
            }
        }

        internal static string ZAxis {
            get {
                return ResourceManager.GetString(ch.A(274423128), resourceCulture);
            }
        }

        internal static string ZAxisSetpointColon {
            get {
                return ResourceManager.GetString(ch.A(274423124), resourceCulture);
            }
        }

        internal static string ZoomAllContextLabel {
            get {
                return ResourceManager.GetString(ch.A(274423103), resourceCulture);
            }
        }
        internal static string MasterDataSetFolder {
            get {
                return ResourceManager.GetString("MasterDataSetFolder", resourceCulture);
            }
        }

        internal static string RecycleDataBinName {
            get {
                return ResourceManager.GetString("RecycleDataBinName", resourceCulture);
            }
        }

        internal static string MasterReportFolder {
            get {
                return ResourceManager.GetString("MasterReportFolder", resourceCulture);
            }
        }

        internal static string RecycleReportBinName {
            get {
                return ResourceManager.GetString("RecycleReportBinName", resourceCulture);
            }
        }

        internal static string VacuumString {
            get {
                return ResourceManager.GetString("VacuumString", resourceCulture);
            }
        }

        internal static string SecureAdminKey {
            get {
                return ResourceManager.GetString("SecureAdminKey", resourceCulture);
            }
        }

        internal static string _Mail_ {
            get {
                return ResourceManager.GetString("_Mail_", resourceCulture);
            }
        }

        internal static string TrialExpiredMessage {
            get {
                return ResourceManager.GetString("TrialExpiredMessage", resourceCulture);
            }
        }
    

        internal static string UnlockReason {
            get {
                return ResourceManager.GetString("UnlockReason", resourceCulture);
            }
        }
    

        internal static string Unlock_IncorrectPassword {
            get {
                return ResourceManager.GetString("Unlock_IncorrectPassword", resourceCulture);
            }
        }
    

        internal static string Unlock_IncorrectPassword_Title {
            get {
                return ResourceManager.GetString("Unlock_IncorrectPassword_Title", resourceCulture);
            }
        }
    

        internal static string LegacyReport {
            get {
                return ResourceManager.GetString("LegacyReport", resourceCulture);
            }
        }
    

        internal static string LegacyMemory {
            get {
                return ResourceManager.GetString("LegacyMemory", resourceCulture);
            }
        }
    

        internal static string DevicesNotDownloadedFormat {
            get {
                return ResourceManager.GetString("DevicesNotDownloadedFormat", resourceCulture);
            }
        }
    

        internal static string DuplicateReadings {
            get {
                return ResourceManager.GetString("DuplicateReadings", resourceCulture);
            }
        }
    

        internal static string NotClaimed {
            get {
                return ResourceManager.GetString("NotClaimed", resourceCulture);
            }
        }
    

        internal static string ContainsNoLoggedData {
            get {
                return ResourceManager.GetString("ContainsNoLoggedData", resourceCulture);
            }
        }
    

        internal static string BusyOrLoggingTooFast {
            get {
                return ResourceManager.GetString("BusyOrLoggingTooFast", resourceCulture);
            }
        }
    

        internal static string DevicesNotDownloaded {
            get {
                return ResourceManager.GetString("DevicesNotDownloaded", resourceCulture);
            }
        }
    

        internal static string VelleNixRcMDevColon {
            get {
                return ResourceManager.GetString("VelleNixRcMDevColon", resourceCulture);
            }
        }
    

        internal static string XMLFilesFileFilter {
            get {
                return ResourceManager.GetString("XMLFilesFileFilter", resourceCulture);
            }
        }
    

        internal static string AlarmsH {
            get {
                return ResourceManager.GetString("AlarmsH", resourceCulture);
            }
        }
    

        internal static string Extensions_DeviceDescriptionFormat {
            get {
                return ResourceManager.GetString("Extensions_DeviceDescriptionFormat", resourceCulture);
            }
        }
    

        internal static string UnableToWriteDeviceIdentificationFormat {
            get {
                return ResourceManager.GetString("UnableToWriteDeviceIdentificationFormat", resourceCulture);
            }
        }
    

        internal static string UnableToWrite {
            get {
                return ResourceManager.GetString("UnableToWrite", resourceCulture);
            }
        }
    

        internal static string AppName {
            get {
                return ResourceManager.GetString("AppName", resourceCulture);
            }
        }
    

        internal static string UnableToImport {
            get {
                return ResourceManager.GetString("UnableToImport", resourceCulture);
            }
        }
    

        internal static string UnableToImportCsv {
            get {
                return ResourceManager.GetString("UnableToImportCsv", resourceCulture);
            }
        }
    

        internal static string XmlCorrupted {
            get {
                return ResourceManager.GetString("XmlCorrupted", resourceCulture);
            }
        }
    

        internal static string AnErrorOccurred {
            get {
                return ResourceManager.GetString("AnErrorOccurred", resourceCulture);
            }
        }
    

        internal static string ErrorCommFormat {
            get {
                return ResourceManager.GetString("ErrorCommFormat", resourceCulture);
            }
        }
    

        internal static string DeviceRestartRequiredFormat {
            get {
                return ResourceManager.GetString("DeviceRestartRequiredFormat", resourceCulture);
            }
        }
    }
}
