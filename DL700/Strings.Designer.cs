namespace LORRIRIA {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new ObdaLio.CustomResourceManager("LORRIRIA.Strings", typeof(Strings).Assembly);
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
        
        internal static string ChangeCoeffientsTitle {
            get {
                return ResourceManager.GetString("ChangeCoeffientsTitle", resourceCulture);
            }
        }
        
        internal static string CoefficientsChangeWarning {
            get {
                return ResourceManager.GetString("CoefficientsChangeWarning", resourceCulture);
            }
        }
        
        internal static string DebugMessagesTitle {
            get {
                return ResourceManager.GetString("DebugMessagesTitle", resourceCulture);
            }
        }
        
        internal static string SetValueTitle {
            get {
                return ResourceManager.GetString("SetValueTitle", resourceCulture);
            }
        }
        
        internal static string SettingCoefficients {
            get {
                return ResourceManager.GetString("SettingCoefficients", resourceCulture);
            }
        }
    }
}
