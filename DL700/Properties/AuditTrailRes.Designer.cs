namespace LORRIRIA.Properties {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class AuditTrailRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new ObdaLio.CustomResourceManager("LORRIRIA.Resources.AuditTrailRes", typeof(AuditTrailRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ActivatedUserFormat {
            get {
                return ResourceManager.GetString("ActivatedUserFormat", resourceCulture);
            }
        }
        
        internal static string AddedMathChannelToReport {
            get {
                return ResourceManager.GetString("AddedMathChannelToReport", resourceCulture);
            }
        }
        
        internal static string AddedStatisticToReportFormat {
            get {
                return ResourceManager.GetString("AddedStatisticToReportFormat", resourceCulture);
            }
        }
        
        internal static string AddedTimeMarkerCollectionToReportFormat {
            get {
                return ResourceManager.GetString("AddedTimeMarkerCollectionToReportFormat", resourceCulture);
            }
        }
        
        internal static string AddedTimeMarkerToCollectionFormat {
            get {
                return ResourceManager.GetString("AddedTimeMarkerToCollectionFormat", resourceCulture);
            }
        }
        
        internal static string AddedValueLineToReportFormat {
            get {
                return ResourceManager.GetString("AddedValueLineToReportFormat", resourceCulture);
            }
        }
        
        internal static string AlarmRuleAcknowledgedFormat {
            get {
                return ResourceManager.GetString("AlarmRuleAcknowledgedFormat", resourceCulture);
            }
        }
        
        internal static string AlarmRuleCreatedFormat {
            get {
                return ResourceManager.GetString("AlarmRuleCreatedFormat", resourceCulture);
            }
        }
        
        internal static string AlarmRuleDeletedFormat {
            get {
                return ResourceManager.GetString("AlarmRuleDeletedFormat", resourceCulture);
            }
        }
        
        internal static string AlarmRuleDisabledFormat {
            get {
                return ResourceManager.GetString("AlarmRuleDisabledFormat", resourceCulture);
            }
        }
        
        internal static string AlarmRuleDismissedFormat {
            get {
                return ResourceManager.GetString("AlarmRuleDismissedFormat", resourceCulture);
            }
        }
        
        internal static string AlarmRuleEnabledFormat {
            get {
                return ResourceManager.GetString("AlarmRuleEnabledFormat", resourceCulture);
            }
        }
        
        internal static string AlarmRuleModifiedFormat {
            get {
                return ResourceManager.GetString("AlarmRuleModifiedFormat", resourceCulture);
            }
        }
        
        internal static string AlarmRuleTriggeredFormat {
            get {
                return ResourceManager.GetString("AlarmRuleTriggeredFormat", resourceCulture);
            }
        }
        
        internal static string AutoStoppedRealTimeFormat {
            get {
                return ResourceManager.GetString("AutoStoppedRealTimeFormat", resourceCulture);
            }
        }
        
        internal static string CalibratedDeviceFormat {
            get {
                return ResourceManager.GetString("CalibratedDeviceFormat", resourceCulture);
            }
        }
        
        internal static string ChangedBackgroundColorOfGraphFormat {
            get {
                return ResourceManager.GetString("ChangedBackgroundColorOfGraphFormat", resourceCulture);
            }
        }
        
        internal static string ChangedDeviceIDFormat {
            get {
                return ResourceManager.GetString("ChangedDeviceIDFormat", resourceCulture);
            }
        }
        
        internal static string ChangedLineColorOfGraphChannelFormat {
            get {
                return ResourceManager.GetString("ChangedLineColorOfGraphChannelFormat", resourceCulture);
            }
        }
        
        internal static string ChangedPasswordFormat {
            get {
                return ResourceManager.GetString("ChangedPasswordFormat", resourceCulture);
            }
        }
        
        internal static string ChangedPasswordOfDeviceFormat {
            get {
                return ResourceManager.GetString("ChangedPasswordOfDeviceFormat", resourceCulture);
            }
        }
        
        internal static string ChangedReportCommentFormat {
            get {
                return ResourceManager.GetString("ChangedReportCommentFormat", resourceCulture);
            }
        }
        
        internal static string ChangedReportTitleFormat {
            get {
                return ResourceManager.GetString("ChangedReportTitleFormat", resourceCulture);
            }
        }
        
        internal static string ClaimedDeviceFormat {
            get {
                return ResourceManager.GetString("ClaimedDeviceFormat", resourceCulture);
            }
        }
        
        internal static string ClearedPasswordOfDeviceFormat {
            get {
                return ResourceManager.GetString("ClearedPasswordOfDeviceFormat", resourceCulture);
            }
        }
        
        internal static string CopiedDataToExcelFormat {
            get {
                return ResourceManager.GetString("CopiedDataToExcelFormat", resourceCulture);
            }
        }
        
        internal static string CreatedGroupFormat {
            get {
                return ResourceManager.GetString("CreatedGroupFormat", resourceCulture);
            }
        }
        
        internal static string CreatedUserFormat {
            get {
                return ResourceManager.GetString("CreatedUserFormat", resourceCulture);
            }
        }
        
        internal static string DeactivatedUserFormat {
            get {
                return ResourceManager.GetString("DeactivatedUserFormat", resourceCulture);
            }
        }
        
        internal static string DefaultStatisticAddedFormat {
            get {
                return ResourceManager.GetString("DefaultStatisticAddedFormat", resourceCulture);
            }
        }
        
        internal static string DefaultStatisticRemovedFormat {
            get {
                return ResourceManager.GetString("DefaultStatisticRemovedFormat", resourceCulture);
            }
        }
        
        internal static string DeletedDatasetFormat {
            get {
                return ResourceManager.GetString("DeletedDatasetFormat", resourceCulture);
            }
        }
        
        internal static string DeletedGroupFormat {
            get {
                return ResourceManager.GetString("DeletedGroupFormat", resourceCulture);
            }
        }
        
        internal static string DeletedReportFormat {
            get {
                return ResourceManager.GetString("DeletedReportFormat", resourceCulture);
            }
        }
        
        internal static string DeviceAlarmSilencedFormat {
            get {
                return ResourceManager.GetString("DeviceAlarmSilencedFormat", resourceCulture);
            }
        }
        
        internal static string DeviceHadActiveAlarmSettingsOnDownloadFormat {
            get {
                return ResourceManager.GetString("DeviceHadActiveAlarmSettingsOnDownloadFormat", resourceCulture);
            }
        }
        
        internal static string DisabledCloudForDeviceFormat {
            get {
                return ResourceManager.GetString("DisabledCloudForDeviceFormat", resourceCulture);
            }
        }
        
        internal static string DisabledCoolingFlagsForReportFormat {
            get {
                return ResourceManager.GetString("DisabledCoolingFlagsForReportFormat", resourceCulture);
            }
        }
        
        internal static string DownloadedDataFromDeviceFormat {
            get {
                return ResourceManager.GetString("DownloadedDataFromDeviceFormat", resourceCulture);
            }
        }
        
        internal static string DownloadingDataFromDeviceFormat {
            get {
                return ResourceManager.GetString("DownloadingDataFromDeviceFormat", resourceCulture);
            }
        }
        
        internal static string EditedCoolingFlagsForReportFormat {
            get {
                return ResourceManager.GetString("EditedCoolingFlagsForReportFormat", resourceCulture);
            }
        }
        
        internal static string EnabledCloudForDeviceFormat {
            get {
                return ResourceManager.GetString("EnabledCloudForDeviceFormat", resourceCulture);
            }
        }
        
        internal static string EnabledCoolingFlagsForReportFormat {
            get {
                return ResourceManager.GetString("EnabledCoolingFlagsForReportFormat", resourceCulture);
            }
        }
        
        internal static string GeneratedNewDataTable {
            get {
                return ResourceManager.GetString("GeneratedNewDataTable", resourceCulture);
            }
        }
        
        internal static string GeneratedNewDataTableFromReportFormat {
            get {
                return ResourceManager.GetString("GeneratedNewDataTableFromReportFormat", resourceCulture);
            }
        }
        
        internal static string GeneratedNewGraph {
            get {
                return ResourceManager.GetString("GeneratedNewGraph", resourceCulture);
            }
        }
        
        internal static string GeneratedNewGraphFromReportFormat {
            get {
                return ResourceManager.GetString("GeneratedNewGraphFromReportFormat", resourceCulture);
            }
        }
        
        internal static string GeneratedNewStatisticsView {
            get {
                return ResourceManager.GetString("GeneratedNewStatisticsView", resourceCulture);
            }
        }
        
        internal static string GeneratedNewStatisticsViewFromReportFormat {
            get {
                return ResourceManager.GetString("GeneratedNewStatisticsViewFromReportFormat", resourceCulture);
            }
        }
        
        internal static string HidChannelInReportFormat {
            get {
                return ResourceManager.GetString("HidChannelInReportFormat", resourceCulture);
            }
        }
        
        internal static string ImportedDataForDeviceFormat {
            get {
                return ResourceManager.GetString("ImportedDataForDeviceFormat", resourceCulture);
            }
        }
        
        internal static string InitializedStartForDeviceFormat {
            get {
                return ResourceManager.GetString("InitializedStartForDeviceFormat", resourceCulture);
            }
        }
        
        internal static string InitializedStopForDeviceFormat {
            get {
                return ResourceManager.GetString("InitializedStopForDeviceFormat", resourceCulture);
            }
        }
        
        internal static string LockedOut {
            get {
                return ResourceManager.GetString("LockedOut", resourceCulture);
            }
        }
        
        internal static string LockedReportFormat {
            get {
                return ResourceManager.GetString("LockedReportFormat", resourceCulture);
            }
        }
        
        internal static string LoggedIn {
            get {
                return ResourceManager.GetString("LoggedIn", resourceCulture);
            }
        }
        
        internal static string LoggedIntoCloudFormat {
            get {
                return ResourceManager.GetString("LoggedIntoCloudFormat", resourceCulture);
            }
        }
        
        internal static string LoggedOut {
            get {
                return ResourceManager.GetString("LoggedOut", resourceCulture);
            }
        }
        
        internal static string LoggedOutOfCloudFormat {
            get {
                return ResourceManager.GetString("LoggedOutOfCloudFormat", resourceCulture);
            }
        }
        
        internal static string LostContactWithDeviceDuringRealTimeFormat {
            get {
                return ResourceManager.GetString("LostContactWithDeviceDuringRealTimeFormat", resourceCulture);
            }
        }
        
        internal static string ManuallyStoppedRealTimeForDeviceFormat {
            get {
                return ResourceManager.GetString("ManuallyStoppedRealTimeForDeviceFormat", resourceCulture);
            }
        }
        
        internal static string ModifiedSettingsOnDeviceFormat {
            get {
                return ResourceManager.GetString("ModifiedSettingsOnDeviceFormat", resourceCulture);
            }
        }
        
        internal static string MovedDatasetToTrashFormat {
            get {
                return ResourceManager.GetString("MovedDatasetToTrashFormat", resourceCulture);
            }
        }
        
        internal static string MovedReportToTrashFormat {
            get {
                return ResourceManager.GetString("MovedReportToTrashFormat", resourceCulture);
            }
        }
        
        internal static string OpenedReportFromPathFormat {
            get {
                return ResourceManager.GetString("OpenedReportFromPathFormat", resourceCulture);
            }
        }
        
        internal static string PrintedReportFormat {
            get {
                return ResourceManager.GetString("PrintedReportFormat", resourceCulture);
            }
        }
        
        internal static string ReleasedDeviceFormat {
            get {
                return ResourceManager.GetString("ReleasedDeviceFormat", resourceCulture);
            }
        }
        
        internal static string RemovedChannelFromReportFormat {
            get {
                return ResourceManager.GetString("RemovedChannelFromReportFormat", resourceCulture);
            }
        }
        
        internal static string RemovedMathChannelFromReportFormat {
            get {
                return ResourceManager.GetString("RemovedMathChannelFromReportFormat", resourceCulture);
            }
        }
        
        internal static string RemovedStatisticFromReportFormat {
            get {
                return ResourceManager.GetString("RemovedStatisticFromReportFormat", resourceCulture);
            }
        }
        
        internal static string RemovedTimeMarkerCollectionFromReportFormat {
            get {
                return ResourceManager.GetString("RemovedTimeMarkerCollectionFromReportFormat", resourceCulture);
            }
        }
        
        internal static string RemovedTimeMarkerFromCollectionFormat {
            get {
                return ResourceManager.GetString("RemovedTimeMarkerFromCollectionFormat", resourceCulture);
            }
        }
        
        internal static string RemovedValueLineFromReportFormat {
            get {
                return ResourceManager.GetString("RemovedValueLineFromReportFormat", resourceCulture);
            }
        }
        
        internal static string ResetDeviceFormat {
            get {
                return ResourceManager.GetString("ResetDeviceFormat", resourceCulture);
            }
        }
        
        internal static string ResetLockoutFormat {
            get {
                return ResourceManager.GetString("ResetLockoutFormat", resourceCulture);
            }
        }
        
        internal static string ResetPasswordForUserFormat {
            get {
                return ResourceManager.GetString("ResetPasswordForUserFormat", resourceCulture);
            }
        }
        
        internal static string ReSignedReportFormat {
            get {
                return ResourceManager.GetString("ReSignedReportFormat", resourceCulture);
            }
        }
        
        internal static string RestoredDatasetFormat {
            get {
                return ResourceManager.GetString("RestoredDatasetFormat", resourceCulture);
            }
        }
        
        internal static string RestoredReportFormat {
            get {
                return ResourceManager.GetString("RestoredReportFormat", resourceCulture);
            }
        }
        
        internal static string SavedReportToDBFormat {
            get {
                return ResourceManager.GetString("SavedReportToDBFormat", resourceCulture);
            }
        }
        
        internal static string SavedReportToFileFormat {
            get {
                return ResourceManager.GetString("SavedReportToFileFormat", resourceCulture);
            }
        }
        
        internal static string SetPasswordForDeviceFormat {
            get {
                return ResourceManager.GetString("SetPasswordForDeviceFormat", resourceCulture);
            }
        }
        
        internal static string SignedReportFormat {
            get {
                return ResourceManager.GetString("SignedReportFormat", resourceCulture);
            }
        }
        
        internal static string StartedDeviceFormat {
            get {
                return ResourceManager.GetString("StartedDeviceFormat", resourceCulture);
            }
        }
        
        internal static string StartedDeviceInRealTimeFormat {
            get {
                return ResourceManager.GetString("StartedDeviceInRealTimeFormat", resourceCulture);
            }
        }
        
        internal static string StoppedDeviceFormat {
            get {
                return ResourceManager.GetString("StoppedDeviceFormat", resourceCulture);
            }
        }
        
        internal static string UnhidChannelInReportFormat {
            get {
                return ResourceManager.GetString("UnhidChannelInReportFormat", resourceCulture);
            }
        }
        
        internal static string UnlockedReportFormat {
            get {
                return ResourceManager.GetString("UnlockedReportFormat", resourceCulture);
            }
        }
        
        internal static string UpdatedGroupFormat {
            get {
                return ResourceManager.GetString("UpdatedGroupFormat", resourceCulture);
            }
        }
        
        internal static string UpdatedUserFormat {
            get {
                return ResourceManager.GetString("UpdatedUserFormat", resourceCulture);
            }
        }
        
        internal static string WorkflowAutomaticallyStartedFormat {
            get {
                return ResourceManager.GetString("WorkflowAutomaticallyStartedFormat", resourceCulture);
            }
        }
        
        internal static string WorkflowCreatedFormat {
            get {
                return ResourceManager.GetString("WorkflowCreatedFormat", resourceCulture);
            }
        }
        
        internal static string WorkflowDeletedFormat {
            get {
                return ResourceManager.GetString("WorkflowDeletedFormat", resourceCulture);
            }
        }
        
        internal static string WorkflowDisabledFormat {
            get {
                return ResourceManager.GetString("WorkflowDisabledFormat", resourceCulture);
            }
        }
        
        internal static string WorkflowEnabledFormat {
            get {
                return ResourceManager.GetString("WorkflowEnabledFormat", resourceCulture);
            }
        }
        
        internal static string WorkflowManuallyStartedFormat {
            get {
                return ResourceManager.GetString("WorkflowManuallyStartedFormat", resourceCulture);
            }
        }
        
        internal static string WorkflowModifiedFormat {
            get {
                return ResourceManager.GetString("WorkflowModifiedFormat", resourceCulture);
            }
        }
        
        internal static string WorkflowPerformedActionFormat {
            get {
                return ResourceManager.GetString("WorkflowPerformedActionFormat", resourceCulture);
            }
        }
        
        internal static string WroteCalibrationDateToDeviceFormat {
            get {
                return ResourceManager.GetString("WroteCalibrationDateToDeviceFormat", resourceCulture);
            }
        }
    }
}
