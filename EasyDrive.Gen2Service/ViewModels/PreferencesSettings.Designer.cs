namespace EasyDrive.Gen2Service.ViewModels {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9.0.0")]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.SettingsProviderAttribute(typeof(global::System.Configuration.LocalFileSettingsProvider))]
    internal sealed class PreferencesSettings : global::System.Configuration.ApplicationSettingsBase {
        private static PreferencesSettings defaultInstance = ((PreferencesSettings)(global::System.Configuration.SettingsBase.Synchronized(new PreferencesSettings())));
        
        public static PreferencesSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000")]
        public int ModbusCommandTimeoutMilliseconds {
            get {
                return ((int)(this["ModbusCommandTimeoutMilliseconds"]));
            }
            set {
                this["ModbusCommandTimeoutMilliseconds"] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool ShowToolTips {
            get {
                return ((bool)(this["ShowToolTips"]));
            }
            set {
                this["ShowToolTips"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("40")]
        public int MaxGen1Address {
            get {
                return ((int)(this["MaxGen1Address"]));
            }
            set {
                this["MaxGen1Address"] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool ScanForGen1Valves {
            get {
                return ((bool)(this["ScanForGen1Valves"]));
            }
            set {
                this["ScanForGen1Valves"] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool ScanForRpus {
            get {
                return ((bool)(this["ScanForRpus"]));
            }
            set {
                this["ScanForRpus"] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool ScanFor4800Baud {
            get {
                return ((bool)(this["ScanFor4800Baud"]));
            }
            set {
                this["ScanFor4800Baud"] = value;
            }
        }
    }
}
