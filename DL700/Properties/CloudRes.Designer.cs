namespace LORRIRIA.Properties {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class CloudRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new ObdaLio.CustomResourceManager("LORRIRIA.Resources.CloudRes", typeof(CloudRes).Assembly);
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
        
        internal static string AccountDeactivated {
            get {
                return ResourceManager.GetString("AccountDeactivated", resourceCulture);
            }
        }
        
        internal static string AccountDeactivatedLogin {
            get {
                return ResourceManager.GetString("AccountDeactivatedLogin", resourceCulture);
            }
        }
        
        internal static string AccountNotVerified {
            get {
                return ResourceManager.GetString("AccountNotVerified", resourceCulture);
            }
        }
        
        internal static string AllDevicesNotCompatible {
            get {
                return ResourceManager.GetString("AllDevicesNotCompatible", resourceCulture);
            }
        }
        
        internal static string CannotCloudEnableCountExceededFormat {
            get {
                return ResourceManager.GetString("CannotCloudEnableCountExceededFormat", resourceCulture);
            }
        }
        
        internal static string CannotConnect {
            get {
                return ResourceManager.GetString("CannotConnect", resourceCulture);
            }
        }
        
        internal static string CannotEnableCloudMonitoring {
            get {
                return ResourceManager.GetString("CannotEnableCloudMonitoring", resourceCulture);
            }
        }
        
        internal static string CloudConnectionLost {
            get {
                return ResourceManager.GetString("CloudConnectionLost", resourceCulture);
            }
        }
        
        internal static string CloudConnectionRegained {
            get {
                return ResourceManager.GetString("CloudConnectionRegained", resourceCulture);
            }
        }
        
        internal static string AttemptsFailFormat {
            get {
                return ResourceManager.GetString("AttemptsFailFormat", resourceCulture);
            }
        }
        
        internal static string AttemptsSuccessFormat {
            get {
                return ResourceManager.GetString("AttemptsSuccessFormat", resourceCulture);
            }
        }
        
        internal static string CloudDownloadSuccess {
            get {
                return ResourceManager.GetString("CloudDownloadSuccess", resourceCulture);
            }
        }
        
        internal static string CloudDataAlreadyExistsFormat {
            get {
                return ResourceManager.GetString("CloudDataAlreadyExistsFormat", resourceCulture);
            }
        }
        
        internal static string Connecting {
            get {
                return ResourceManager.GetString("Connecting", resourceCulture);
            }
        }
        
        internal static string CreateAccount {
            get {
                return ResourceManager.GetString("CreateAccount", resourceCulture);
            }
        }
        
        internal static string CustomServerFieldCannotBeEmpty {
            get {
                return ResourceManager.GetString("CustomServerFieldCannotBeEmpty", resourceCulture);
            }
        }
        
        internal static string CustomServerFieldRequired {
            get {
                return ResourceManager.GetString("CustomServerFieldRequired", resourceCulture);
            }
        }
        
        internal static string DeviceLimitExceeded {
            get {
                return ResourceManager.GetString("DeviceLimitExceeded", resourceCulture);
            }
        }
        
        internal static string DevicesNotCompatible {
            get {
                return ResourceManager.GetString("DevicesNotCompatible", resourceCulture);
            }
        }
        
        internal static string LearnMore {
            get {
                return ResourceManager.GetString("LearnMore", resourceCulture);
            }
        }
        
        internal static string LoggedOutDeactivated {
            get {
                return ResourceManager.GetString("LoggedOutDeactivated", resourceCulture);
            }
        }
        
        internal static string LoggerUsageFormat {
            get {
                return ResourceManager.GetString("LoggerUsageFormat", resourceCulture);
            }
        }
        
        internal static string LoginRequired {
            get {
                return ResourceManager.GetString("LoginRequired", resourceCulture);
            }
        }
        
        internal static string ManageAccount {
            get {
                return ResourceManager.GetString("ManageAccount", resourceCulture);
            }
        }
        
        internal static string MTAccessDataInstantlySecurely {
            get {
                return ResourceManager.GetString("MTAccessDataInstantlySecurely", resourceCulture);
            }
        }
        
        internal static string MTDescHeader {
            get {
                return ResourceManager.GetString("MTDescHeader", resourceCulture);
            }
        }
        
        internal static string MTQuickEasySetup {
            get {
                return ResourceManager.GetString("MTQuickEasySetup", resourceCulture);
            }
        }
        
        internal static string MTViewDataFromAnywhere {
            get {
                return ResourceManager.GetString("MTViewDataFromAnywhere", resourceCulture);
            }
        }
        
        internal static string MTWorldClassSupport {
            get {
                return ResourceManager.GetString("MTWorldClassSupport", resourceCulture);
            }
        }
        
        internal static string MustBeLoggedIn {
            get {
                return ResourceManager.GetString("MustBeLoggedIn", resourceCulture);
            }
        }
        
        internal static string PasswordResetNotConfirmed {
            get {
                return ResourceManager.GetString("PasswordResetNotConfirmed", resourceCulture);
            }
        }
        
        internal static string PasswordResetRequired {
            get {
                return ResourceManager.GetString("PasswordResetRequired", resourceCulture);
            }
        }
        
        internal static string ScanQR {
            get {
                return ResourceManager.GetString("ScanQR", resourceCulture);
            }
        }
        
        internal static string SoftwareUpdateRequiredMessage {
            get {
                return ResourceManager.GetString("SoftwareUpdateRequiredMessage", resourceCulture);
            }
        }
        
        internal static string SomeDevicesNotCompatibleFormat {
            get {
                return ResourceManager.GetString("SomeDevicesNotCompatibleFormat", resourceCulture);
            }
        }
        
        internal static string UnableToConnectMessage {
            get {
                return ResourceManager.GetString("UnableToConnectMessage", resourceCulture);
            }
        }
        
        internal static string UnableToConnectToCloud {
            get {
                return ResourceManager.GetString("UnableToConnectToCloud", resourceCulture);
            }
        }
        
        internal static string UnableToDisableCloudFormat {
            get {
                return ResourceManager.GetString("UnableToDisableCloudFormat", resourceCulture);
            }
        }
        
        internal static string UnableToDisconnectFromCloud {
            get {
                return ResourceManager.GetString("UnableToDisconnectFromCloud", resourceCulture);
            }
        }
        
        internal static string UnableToEnableCloudFormat {
            get {
                return ResourceManager.GetString("UnableToEnableCloudFormat", resourceCulture);
            }
        }
        
        internal static string UnableToUploadReadingsFormat {
            get {
                return ResourceManager.GetString("UnableToUploadReadingsFormat", resourceCulture);
            }
        }
        
        internal static string UnlimitedRetries {
            get {
                return ResourceManager.GetString("UnlimitedRetries", resourceCulture);
            }
        }
        
        internal static string UpdateRequired {
            get {
                return ResourceManager.GetString("UpdateRequired", resourceCulture);
            }
        }
        
        internal static string UpgradeAccount {
            get {
                return ResourceManager.GetString("UpgradeAccount", resourceCulture);
            }
        }
        
        internal static string UseCustomServerColon {
            get {
                return ResourceManager.GetString("UseCustomServerColon", resourceCulture);
            }
        }
        
        internal static string UsernameEmail {
            get {
                return ResourceManager.GetString("UsernameEmail", resourceCulture);
            }
        }
        
        internal static string ViewDataOnCloud {
            get {
                return ResourceManager.GetString("ViewDataOnCloud", resourceCulture);
            }
        }
    

        internal static string UnableToUpdateDeviceInCloudFormat {
            get {
                return ResourceManager.GetString("UnableToUpdateDeviceInCloudFormat", resourceCulture);
            }
        }
    

        internal static string SSLFormat {
            get {
                return ResourceManager.GetString("SSLFormat", resourceCulture);
            }
        }
    }
}
