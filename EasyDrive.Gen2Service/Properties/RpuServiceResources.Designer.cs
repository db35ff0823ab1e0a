namespace EasyDrive.Gen2Service.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class RpuServiceResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal RpuServiceResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("EasyDrive.Gen2Service.Properties.RpuServiceResources", typeof(RpuServiceResources).Assembly);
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
        
        internal static string Alert_RpuCharging_Charging_RPU {
            get {
                return ResourceManager.GetString("Alert_RpuCharging_Charging_RPU", resourceCulture);
            }
        }
        
        internal static string Alert_RpuDisabled_RPU_Disabled {
            get {
                return ResourceManager.GetString("Alert_RpuDisabled_RPU_Disabled", resourceCulture);
            }
        }
        
        internal static string Alert_RpuNonFunctional_RPU_Non_functional {
            get {
                return ResourceManager.GetString("Alert_RpuNonFunctional_RPU_Non_functional", resourceCulture);
            }
        }
        
        internal static string Alert_RpuNonRecoverableMemoryFault_Non_recoverable_Memory_Fault {
            get {
                return ResourceManager.GetString("Alert_RpuNonRecoverableMemoryFault_Non_recoverable_Memory_Fault", resourceCulture);
            }
        }
        
        internal static string Alert_RpuOperatingNormally_Monitoring_For_Power_Loss {
            get {
                return ResourceManager.GetString("Alert_RpuOperatingNormally_Monitoring_For_Power_Loss", resourceCulture);
            }
        }
        
        internal static string Alert_RpuOverCurrentProtectionActive_Over_Current_Detected {
            get {
                return ResourceManager.GetString("Alert_RpuOverCurrentProtectionActive_Over_Current_Detected", resourceCulture);
            }
        }
        
        internal static string Alert_RpuProvidingPower_Providing_Backup_Power {
            get {
                return ResourceManager.GetString("Alert_RpuProvidingPower_Providing_Backup_Power", resourceCulture);
            }
        }
        
        internal static string Alert_RpuReplacementWarning_Replace_RPU {
            get {
                return ResourceManager.GetString("Alert_RpuReplacementWarning_Replace_RPU", resourceCulture);
            }
        }
        
        internal static string RpuAlertsService__alertsWithUserMessages__Rpu_Over_Current_Protection_Active__Over_current_detected_and_ouput_disabled_ {
            get {
                return ResourceManager.GetString("RpuAlertsService__alertsWithUserMessages__Rpu_Over_Current_Protection_Active__Over_current_detected_and_ouput_disabled_", resourceCulture);
            }
        }
        
        internal static string RpuConfigViewModel_RpuConfigViewModel_LossDetect {
            get {
                return ResourceManager.GetString("RpuConfigViewModel_RpuConfigViewModel_LossDetect", resourceCulture);
            }
        }
        
        internal static string RpuConfigViewModel_RpuConfigViewModel_RPU {
            get {
                return ResourceManager.GetString("RpuConfigViewModel_RpuConfigViewModel_RPU", resourceCulture);
            }
        }
        
        internal static string RpuConfigViewModel_RpuConfigViewModel__s {
            get {
                return ResourceManager.GetString("RpuConfigViewModel_RpuConfigViewModel__s", resourceCulture);
            }
        }
        
        internal static string RpuConnectService_ConfirmKnownDevice_Cannot_connect_to_incompatible_Modbus_device__This_application_only_supports_Fisher_easy_Drive_Electric_Actuators_ {
            get {
                return ResourceManager.GetString("RpuConnectService_ConfirmKnownDevice_Cannot_connect_to_incompatible_Modbus_device__This_application_only_supports_Fisher_easy_Drive_Electric_Actuators_", resourceCulture);
            }
        }
        
        internal static string RpuDataInvalidator_Invalidate_Lost_connection_to_the_RPU__Please_reconnect_ {
            get {
                return ResourceManager.GetString("RpuDataInvalidator_Invalidate_Lost_connection_to_the_RPU__Please_reconnect_", resourceCulture);
            }
        }
        
        internal static string RpuDeviceTagViewModel__propertyDisplayNamesDictionary_Device_Name {
            get {
                return ResourceManager.GetString("RpuDeviceTagViewModel__propertyDisplayNamesDictionary_Device_Name", resourceCulture);
            }
        }
        
        internal static string RpuUpdateFirmwareViewModel_EnterBoot_Could_not_enter_boot_ {
            get {
                return ResourceManager.GetString("RpuUpdateFirmwareViewModel_EnterBoot_Could_not_enter_boot_", resourceCulture);
            }
        }
        
        internal static string RpuUpdateFirmwareViewModel_EraseFlash_Could_not_erase_application_flash_ {
            get {
                return ResourceManager.GetString("RpuUpdateFirmwareViewModel_EraseFlash_Could_not_erase_application_flash_", resourceCulture);
            }
        }
        
        internal static string RpuUpdateFirmwareViewModel_ExitBoot_Valve_did_not_load_new_firmware_ {
            get {
                return ResourceManager.GetString("RpuUpdateFirmwareViewModel_ExitBoot_Valve_did_not_load_new_firmware_", resourceCulture);
            }
        }
        
        internal static string RpuUpdateFirmwareViewModel_FailureMessage_Firmware_update_failed__Firmware_version___0___Failure___1_ {
            get {
                return ResourceManager.GetString("RpuUpdateFirmwareViewModel_FailureMessage_Firmware_update_failed__Firmware_version___0___Failure___1_", resourceCulture);
            }
        }
        
        internal static string RpuUpdateFirmwareViewModel_SendImage_Firmware_image_was_not_valid_ {
            get {
                return ResourceManager.GetString("RpuUpdateFirmwareViewModel_SendImage_Firmware_image_was_not_valid_", resourceCulture);
            }
        }
        
        internal static string RpuUpdateFirmwareViewModel_SendImage_Update_failed_at_line__0__ {
            get {
                return ResourceManager.GetString("RpuUpdateFirmwareViewModel_SendImage_Update_failed_at_line__0__", resourceCulture);
            }
        }
        
        internal static string ValveConnectService_ConnectWithActiveSettings_Connected_to_RPU_Only {
            get {
                return ResourceManager.GetString("ValveConnectService_ConnectWithActiveSettings_Connected_to_RPU_Only", resourceCulture);
            }
        }
    }
}
