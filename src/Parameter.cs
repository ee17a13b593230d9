/*
 * Holds user-scoped settings through ApplicationSettingsBase, reached through the single
 * synchronized instance Default. Each property reads or writes the base indexer under its own name
 * and casts the stored object to the declared type. The settings are a pair of integers defaulting
 * to -1, two flags defaulting to false, iEpcoType defaulting to 1, a double defaulting to 97 and a
 * string. Assigning a property only changes the in-memory value; the user configuration file is
 * written when Save is called on the instance.
 */
namespace wattsan
{
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "8.0.0.0")]
    internal sealed partial class Parameter : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Created once when the type initializes. Synchronized wraps it so that access from
        /// several threads is serialized.
        /// </summary>
        private static Parameter defaultInstance = ((Parameter)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Parameter())));
        
        /// <summary>
        /// All callers share this one instance, so a change made through Default is seen everywhere
        /// in the process.
        /// </summary>
        public static Parameter Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Defaults to -1 until a value is stored; iPosy follows the same rule.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int iPosx {
            get {
                // The cast unboxes the stored object and throws InvalidCastException if the value
                // under this key is not an int.
                return ((int)(this["iPosx"]));
            }
            set {
                this["iPosx"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int iPosy {
            get {
                return ((int)(this["iPosy"]));
            }
            set {
                this["iPosy"] = value;
            }
        }
        
        /// <summary>
        /// Both flags default to false for a user with no stored value.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool bAlwaysOnTop {
            get {
                return ((bool)(this["bAlwaysOnTop"]));
            }
            set {
                this["bAlwaysOnTop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool bTransparent {
            get {
                return ((bool)(this["bTransparent"]));
            }
            set {
                this["bTransparent"] = value;
            }
        }
        
        /// <summary>
        /// Defaults to 1. Graph2 takes a parameter of the same name.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int iEpcoType {
            get {
                return ((int)(this["iEpcoType"]));
            }
            set {
                this["iEpcoType"] = value;
            }
        }
        
        /// <summary>
        /// Stored as double; the default text "97" parses to 97.0.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("97")]
        public double ciAlertLevel1 {
            get {
                return ((double)(this["ciAlertLevel1"]));
            }
            set {
                this["ciAlertLevel1"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string sRequestUrl_User {
            get {
                return ((string)(this["sRequestUrl_User"]));
            }
            set {
                this["sRequestUrl_User"] = value;
            }
        }
    }
}
