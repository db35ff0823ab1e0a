namespace EasyDrive.Gen2Service {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ToolTips {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        internal ToolTips() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("EasyDrive.Gen2Service.ToolTips", typeof(ToolTips).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        public static string _420_Cal_Questionable {
            get {
                return ResourceManager.GetString("_420_Cal_Questionable", resourceCulture);
            }
        }
        public static string _420SignalReadOnly {
            get {
                return ResourceManager.GetString("_420SignalReadOnly", resourceCulture);
            }
        }
        public static string AboutView {
            get {
                return ResourceManager.GetString("AboutView", resourceCulture);
            }
        }
        public static string ActualPositionReadOnly {
            get {
                return ResourceManager.GetString("ActualPositionReadOnly", resourceCulture);
            }
        }
        public static string AddressEdit {
            get {
                return ResourceManager.GetString("AddressEdit", resourceCulture);
            }
        }
        public static string AnalogCalibrationView {
            get {
                return ResourceManager.GetString("AnalogCalibrationView", resourceCulture);
            }
        }
        public static string BaudRateEdit {
            get {
                return ResourceManager.GetString("BaudRateEdit", resourceCulture);
            }
        }
        public static string ByteOrderEdit {
            get {
                return ResourceManager.GetString("ByteOrderEdit", resourceCulture);
            }
        }
        public static string CalibrationNavButton {
            get {
                return ResourceManager.GetString("CalibrationNavButton", resourceCulture);
            }
        }
        public static string CloseDirection {
            get {
                return ResourceManager.GetString("CloseDirection", resourceCulture);
            }
        }
        public static string ClosePositionEdit {
            get {
                return ResourceManager.GetString("ClosePositionEdit", resourceCulture);
            }
        }
        public static string CloseValueCalView {
            get {
                return ResourceManager.GetString("CloseValueCalView", resourceCulture);
            }
        }
        public static string ConfirmationCalView {
            get {
                return ResourceManager.GetString("ConfirmationCalView", resourceCulture);
            }
        }
        public static string ConnectionNavButton {
            get {
                return ResourceManager.GetString("ConnectionNavButton", resourceCulture);
            }
        }
        public static string ConnectionSettingsEdit {
            get {
                return ResourceManager.GetString("ConnectionSettingsEdit", resourceCulture);
            }
        }
        public static string ConnectionStatus {
            get {
                return ResourceManager.GetString("ConnectionStatus", resourceCulture);
            }
        }
        public static string ConnectionType {
            get {
                return ResourceManager.GetString("ConnectionType", resourceCulture);
            }
        }
        public static string ContactStatusReadOnly {
            get {
                return ResourceManager.GetString("ContactStatusReadOnly", resourceCulture);
            }
        }
        public static string ControlMethodEditable {
            get {
                return ResourceManager.GetString("ControlMethodEditable", resourceCulture);
            }
        }
        public static string ControlNavButton {
            get {
                return ResourceManager.GetString("ControlNavButton", resourceCulture);
            }
        }
        public static string DeadbandEdit {
            get {
                return ResourceManager.GetString("DeadbandEdit", resourceCulture);
            }
        }
        public static string DeviceSNView {
            get {
                return ResourceManager.GetString("DeviceSNView", resourceCulture);
            }
        }
        public static string DigitalIoSelectionEdit {
            get {
                return ResourceManager.GetString("DigitalIoSelectionEdit", resourceCulture);
            }
        }
        public static string DigitalIoStatus {
            get {
                return ResourceManager.GetString("DigitalIoStatus", resourceCulture);
            }
        }
        public static string DualContactTimeoutEdit {
            get {
                return ResourceManager.GetString("DualContactTimeoutEdit", resourceCulture);
            }
        }
        public static string FactoryDefaultsView {
            get {
                return ResourceManager.GetString("FactoryDefaultsView", resourceCulture);
            }
        }
        public static string FirmwareView {
            get {
                return ResourceManager.GetString("FirmwareView", resourceCulture);
            }
        }
        public static string Licenses {
            get {
                return ResourceManager.GetString("Licenses", resourceCulture);
            }
        }
        public static string LossDetectEdit {
            get {
                return ResourceManager.GetString("LossDetectEdit", resourceCulture);
            }
        }
        public static string LossOfSignalPositionEdit {
            get {
                return ResourceManager.GetString("LossOfSignalPositionEdit", resourceCulture);
            }
        }
        public static string LowTravelCutoffEdit {
            get {
                return ResourceManager.GetString("LowTravelCutoffEdit", resourceCulture);
            }
        }
        public static string ModbusCommandEdit {
            get {
                return ResourceManager.GetString("ModbusCommandEdit", resourceCulture);
            }
        }
        public static string ModbusTimeoutEdit {
            get {
                return ResourceManager.GetString("ModbusTimeoutEdit", resourceCulture);
            }
        }
        public static string NotificationsCountArea {
            get {
                return ResourceManager.GetString("NotificationsCountArea", resourceCulture);
            }
        }
        public static string NotificationsView {
            get {
                return ResourceManager.GetString("NotificationsView", resourceCulture);
            }
        }
        public static string OpenCloseSliderEdit {
            get {
                return ResourceManager.GetString("OpenCloseSliderEdit", resourceCulture);
            }
        }
        public static string OpenPositionEdit {
            get {
                return ResourceManager.GetString("OpenPositionEdit", resourceCulture);
            }
        }
        public static string OpenValueCalView {
            get {
                return ResourceManager.GetString("OpenValueCalView", resourceCulture);
            }
        }
        public static string ParityEdit {
            get {
                return ResourceManager.GetString("ParityEdit", resourceCulture);
            }
        }
        public static string PcConnectionSettingsEdit {
            get {
                return ResourceManager.GetString("PcConnectionSettingsEdit", resourceCulture);
            }
        }
        public static string PendingChanges {
            get {
                return ResourceManager.GetString("PendingChanges", resourceCulture);
            }
        }
        public static string PreferencesPopup {
            get {
                return ResourceManager.GetString("PreferencesPopup", resourceCulture);
            }
        }
        public static string ResetFactoryDefaultsPopup {
            get {
                return ResourceManager.GetString("ResetFactoryDefaultsPopup", resourceCulture);
            }
        }
        public static string ResetStatsPopup {
            get {
                return ResourceManager.GetString("ResetStatsPopup", resourceCulture);
            }
        }
        public static string RetriesEdit {
            get {
                return ResourceManager.GetString("RetriesEdit", resourceCulture);
            }
        }
        public static string RpuAboutView {
            get {
                return ResourceManager.GetString("RpuAboutView", resourceCulture);
            }
        }
        public static string RpuNotificationsCountArea {
            get {
                return ResourceManager.GetString("RpuNotificationsCountArea", resourceCulture);
            }
        }
        public static string RpuNotificationsView {
            get {
                return ResourceManager.GetString("RpuNotificationsView", resourceCulture);
            }
        }
        public static string RpuResetStatsPopup {
            get {
                return ResourceManager.GetString("RpuResetStatsPopup", resourceCulture);
            }
        }
        public static string RpuStatus {
            get {
                return ResourceManager.GetString("RpuStatus", resourceCulture);
            }
        }
        public static string SerialPortEdit {
            get {
                return ResourceManager.GetString("SerialPortEdit", resourceCulture);
            }
        }
        public static string SpanCalibrationView {
            get {
                return ResourceManager.GetString("SpanCalibrationView", resourceCulture);
            }
        }
        public static string StatisticsView {
            get {
                return ResourceManager.GetString("StatisticsView", resourceCulture);
            }
        }
        public static string StopBitsEdit {
            get {
                return ResourceManager.GetString("StopBitsEdit", resourceCulture);
            }
        }
        public static string ValveTypeEdit {
            get {
                return ResourceManager.GetString("ValveTypeEdit", resourceCulture);
            }
        }
    }
}
