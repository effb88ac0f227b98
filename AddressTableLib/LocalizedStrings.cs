namespace AddressTableLib {
    using Resources = System.Resources; // to avoid ambiguities
    
    
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class LocalizedStrings {
        
        private static Resources.ResourceManager resourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;
			
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocalizedStrings() {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    Resources.ResourceManager temp = new Resources.ResourceManager("AddressTableLib.LocalizedStrings", typeof(LocalizedStrings).Assembly);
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

        internal static string Address {
            get {
                return ResourceManager.GetString("Address", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon connected {
            get {
                object obj = ResourceManager.GetObject("connected", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string InstanceName {
            get {
                return ResourceManager.GetString("InstanceName", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon invalide_value {
            get {
                object obj = ResourceManager.GetObject("invalide_value", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon no_connection {
            get {
                object obj = ResourceManager.GetObject("no_connection", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon no_value {
            get {
                object obj = ResourceManager.GetObject("no_value", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string out_of_range {
            get {
                return ResourceManager.GetString("out_of_range", resourceCulture);
            }
        }
        
        internal static string UpdatingTable {
            get {
                return ResourceManager.GetString("UpdatingTable", resourceCulture);
            }
        }
        
        internal static string Value {
            get {
                return ResourceManager.GetString("Value", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon value_changed {
            get {
                object obj = ResourceManager.GetObject("value_changed", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string Vendor {
            get {
                return ResourceManager.GetString("Vendor", resourceCulture);
            }
        }
    }
}
