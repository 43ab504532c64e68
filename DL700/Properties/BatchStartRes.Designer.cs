namespace LORRIRIA.Properties {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class BatchStartRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new ObdaLio.CustomResourceManager("LORRIRIA.Resources.BatchStartRes", typeof(BatchStartRes).Assembly);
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
        
        internal static string AutomaticallyStartingAllDevicesFormat {
            get {
                return ResourceManager.GetString("AutomaticallyStartingAllDevicesFormat", resourceCulture);
            }
        }
        
        internal static string AutomaticallyWritingSettingsStartingAllDevicesFormat {
            get {
                return ResourceManager.GetString("AutomaticallyWritingSettingsStartingAllDevicesFormat", resourceCulture);
            }
        }
        
        internal static string BatchStartTimeReached {
            get {
                return ResourceManager.GetString("BatchStartTimeReached", resourceCulture);
            }
        }
        
        internal static string DeviceAlreadyRunningOrWaitingToStartFormat {
            get {
                return ResourceManager.GetString("DeviceAlreadyRunningOrWaitingToStartFormat", resourceCulture);
            }
        }
        
        internal static string StartedDeviceBatchFormat {
            get {
                return ResourceManager.GetString("StartedDeviceBatchFormat", resourceCulture);
            }
        }
        
        internal static string StartingDeviceFormat {
            get {
                return ResourceManager.GetString("StartingDeviceFormat", resourceCulture);
            }
        }
        
        internal static string UnableToStartDeviceFormat {
            get {
                return ResourceManager.GetString("UnableToStartDeviceFormat", resourceCulture);
            }
        }
        
        internal static string WaitingForCurrentStartOperationsToComplete {
            get {
                return ResourceManager.GetString("WaitingForCurrentStartOperationsToComplete", resourceCulture);
            }
        }
    }
}
