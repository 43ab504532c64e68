namespace LORRIRIA.Properties {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class AlarmRuleRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new ObdaLio.CustomResourceManager("LORRIRIA.Properties.AlarmRuleRes", typeof(AlarmRuleRes).Assembly);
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
        
        internal static string AlarmLogHeaderFormat {
            get {
                return ResourceManager.GetString("AlarmLogHeaderFormat", resourceCulture);
            }
        }
        
        internal static string AlarmLogViewWarning {
            get {
                return ResourceManager.GetString("AlarmLogViewWarning", resourceCulture);
            }
        }
        
        internal static string AlarmRuleAcknowledgedByUserFormat {
            get {
                return ResourceManager.GetString("AlarmRuleAcknowledgedByUserFormat", resourceCulture);
            }
        }
        
        internal static string Alarms {
            get {
                return ResourceManager.GetString("Alarms", resourceCulture);
            }
        }
        
        internal static string AnyDeviceAlarmConditionFormat {
            get {
                return ResourceManager.GetString("AnyDeviceAlarmConditionFormat", resourceCulture);
            }
        }
        
        internal static string ChangesByTriggerDescFormat {
            get {
                return ResourceManager.GetString("ChangesByTriggerDescFormat", resourceCulture);
            }
        }
        
        internal static string NoReadingsTriggerFormat {
            get {
                return ResourceManager.GetString("NoReadingsTriggerFormat", resourceCulture);
            }
        }
        
        internal static string NoReadingsTriggerTimeFormat {
            get {
                return ResourceManager.GetString("NoReadingsTriggerTimeFormat", resourceCulture);
            }
        }
        
        internal static string ThresholdTriggerDescFormat {
            get {
                return ResourceManager.GetString("ThresholdTriggerDescFormat", resourceCulture);
            }
        }
        
        internal static string ThresholdTriggerLastTimeFormat {
            get {
                return ResourceManager.GetString("ThresholdTriggerLastTimeFormat", resourceCulture);
            }
        }
    }
}
