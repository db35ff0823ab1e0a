namespace EasyDrive.Modbus {
    /// <summary>
    /// The saved serial connection settings. Enums are kept as their integer values.
    /// </summary>
    [global::System.Configuration.SettingsProviderAttribute(typeof(global::System.Configuration.LocalFileSettingsProvider))]
    internal sealed class ModbusSettings : global::System.Configuration.ApplicationSettingsBase {
        /// <summary>
        /// SettingsBase.Synchronized marks this same instance as synchronized and hands it back.
        /// That is why the cast holds, and every read and write of a setting then runs under a
        /// lock.
        /// </summary>
        private static ModbusSettings defaultInstance = ((ModbusSettings)(global::System.Configuration.SettingsBase.Synchronized(new ModbusSettings())));
        
        public static ModbusSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// User-scoped values are stored per user and last past the session only after Save. Until
        /// a value is saved, the default string below is converted to the property type.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("254")]
        public ushort Address {
            get {
                // This cast is an unbox, so the stored value has to be a boxed ushort. A boxed int
                // would throw InvalidCastException.
                return ((ushort)(this["Address"]));
            }
            set {
                this["Address"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("19200")]
        public int BaudRate {
            get {
                return ((int)(this["BaudRate"]));
            }
            set {
                this["BaudRate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ByteOrder {
            get {
                return ((int)(this["ByteOrder"]));
            }
            set {
                this["ByteOrder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public int Parity {
            get {
                return ((int)(this["Parity"]));
            }
            set {
                this["Parity"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SerialPort {
            get {
                return ((string)(this["SerialPort"]));
            }
            set {
                this["SerialPort"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int StopBits {
            get {
                return ((int)(this["StopBits"]));
            }
            set {
                this["StopBits"] = value;
            }
        }
    }
}
