namespace LORRIRIA.Properties {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class UnitResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new ObdaLio.CustomResourceManager("LORRIRIA.Properties.UnitResources", typeof(UnitResources).Assembly);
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
        
        internal static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        
        internal static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        internal static string DescriptionTooltip {
            get {
                return ResourceManager.GetString("DescriptionTooltip", resourceCulture);
            }
        }
        
        internal static string DestinationUnit {
            get {
                return ResourceManager.GetString("DestinationUnit", resourceCulture);
            }
        }
        
        internal static string DestinationUnitTooltip {
            get {
                return ResourceManager.GetString("DestinationUnitTooltip", resourceCulture);
            }
        }
        
        internal static string EngineeringUnitDescriptionHeader {
            get {
                return ResourceManager.GetString("EngineeringUnitDescriptionHeader", resourceCulture);
            }
        }
        
        internal static string EngineeringUnitHighLimit {
            get {
                return ResourceManager.GetString("EngineeringUnitHighLimit", resourceCulture);
            }
        }
        
        internal static string EngineeringUnitLowLimit {
            get {
                return ResourceManager.GetString("EngineeringUnitLowLimit", resourceCulture);
            }
        }
        
        internal static string EngineeringUnitsConversionDialog {
            get {
                return ResourceManager.GetString("EngineeringUnitsConversionDialog", resourceCulture);
            }
        }
        
        internal static string GainTooltip {
            get {
                return ResourceManager.GetString("GainTooltip", resourceCulture);
            }
        }
        
        internal static string Label {
            get {
                return ResourceManager.GetString("Label", resourceCulture);
            }
        }
        
        internal static string LabelTooltip {
            get {
                return ResourceManager.GetString("LabelTooltip", resourceCulture);
            }
        }
        
        internal static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        internal static string NameTooltip {
            get {
                return ResourceManager.GetString("NameTooltip", resourceCulture);
            }
        }
        
        internal static string Offset {
            get {
                return ResourceManager.GetString("Offset", resourceCulture);
            }
        }
        
        internal static string ReferenceUnit {
            get {
                return ResourceManager.GetString("ReferenceUnit", resourceCulture);
            }
        }
        
        internal static string ReferenceUnitHighLimit {
            get {
                return ResourceManager.GetString("ReferenceUnitHighLimit", resourceCulture);
            }
        }
        
        internal static string ReferenceUnitLowLimit {
            get {
                return ResourceManager.GetString("ReferenceUnitLowLimit", resourceCulture);
            }
        }
        
        internal static string ReferenceUnitTooltip {
            get {
                return ResourceManager.GetString("ReferenceUnitTooltip", resourceCulture);
            }
        }
        
        internal static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        internal static string Wizard {
            get {
                return ResourceManager.GetString("Wizard", resourceCulture);
            }
        }
    }
}
