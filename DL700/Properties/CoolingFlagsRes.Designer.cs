namespace LORRIRIA.Properties {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class CoolingFlagsRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new ObdaLio.CustomResourceManager("LORRIRIA.Resources.CoolingFlagsRes", typeof(CoolingFlagsRes).Assembly);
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
        
        internal static string ChangeDefaultCoolingFlagsTitle {
            get {
                return ResourceManager.GetString("ChangeDefaultCoolingFlagsTitle", resourceCulture);
            }
        }
        
        internal static string ConfirmChangeDefaultCoolingFlags {
            get {
                return ResourceManager.GetString("ConfirmChangeDefaultCoolingFlags", resourceCulture);
            }
        }
        
        internal static string DisplayFlags {
            get {
                return ResourceManager.GetString("DisplayFlags", resourceCulture);
            }
        }
        
        internal static string Flag {
            get {
                return ResourceManager.GetString("Flag", resourceCulture);
            }
        }
        
        internal static string FlagNamesEmpty {
            get {
                return ResourceManager.GetString("FlagNamesEmpty", resourceCulture);
            }
        }
        
        internal static string FlagThresholdsMustBeDescending {
            get {
                return ResourceManager.GetString("FlagThresholdsMustBeDescending", resourceCulture);
            }
        }
        
        internal static string InvalidFlags {
            get {
                return ResourceManager.GetString("InvalidFlags", resourceCulture);
            }
        }
        
        internal static string Rate {
            get {
                return ResourceManager.GetString("Rate", resourceCulture);
            }
        }
        
        internal static string TempColumnFormat {
            get {
                return ResourceManager.GetString("TempColumnFormat", resourceCulture);
            }
        }
        
        internal static string TimeElapsed {
            get {
                return ResourceManager.GetString("TimeElapsed", resourceCulture);
            }
        }
    }
}
