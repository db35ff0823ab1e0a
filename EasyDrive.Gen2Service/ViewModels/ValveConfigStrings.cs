namespace EasyDrive.Gen2Service.ViewModels
{
    #region Using Directives

    using System.Collections.Generic;
    using EasyDrive.Gen2Service.Operations;
    using EasyDrive.Gen2Service.Properties;
    using EasyDrive.Gen2Service.Utils;

    #endregion

    /// <summary>
    ///   This class holds static dictionaries for string lookup.
    ///   Each dictionary is used as source for combo-boxes and as asset for binding display strings.
    /// </summary>
    public class ValveConfigStrings
    {
        /// <summary>
        /// All lookups in this class are static fields, so an instance holds no state and every
        /// screen shares the same dictionaries. Adding or removing an entry changes every combo-box
        /// and label bound to it. Each lookup covers only the keys written in it, so indexing with
        /// any other key throws KeyNotFoundException. For example, 2 in OnOffDict or _4_20mA_Level
        /// in Gen1OverallValveControlTypeDict would throw.
        /// </summary>
        public ValveConfigStrings()
        {
        }

        /// <summary>
        ///   This dictionary holds supported overall valve control method (Using SSW) (phrase) text to be displayed on the Valve Config.
        ///   Each of them is a possible choice for the control method.
        /// </summary>
        public static Dictionary<ControlMethod, string> OverallValveControlTypeDict = new Dictionary<ControlMethod, string>
            {
                { ControlMethod.Dual_Contact_On_Off, Gen2ServiceResources.ValveConfigStrings_OverallValveControlTypeDict_Dual_Contact_On_Off },
                { ControlMethod.Single_Contact_On_Off, Gen2ServiceResources.ValveConfigStrings_OverallValveControlTypeDict_Single_Contact_On_Off },
                { ControlMethod.Modbus_On_Off, Gen2ServiceResources.ValveConfigStrings_OverallValveControlTypeDict_Modbus_On_Off },
                { ControlMethod.Modbus_Positioning, Gen2ServiceResources.ValveConfigStrings_OverallValveControlTypeDict_Modbus_Positioning },
                { ControlMethod._4_20mA_Positioning, Gen2ServiceResources.ValveConfigStrings_OverallValveControlTypeDict__4_20mA_Positioning },
                { ControlMethod._4_20mA_Level, Gen2ServiceResources.ValveConfigStrings_OverallValveControlTypeDict__4_20mA_Level }
            };

        /// <summary>
        ///   This dictionary holds supported overall valve control method (Using SSW) (phrase) text to be displayed on the Valve Config.
        ///   Each of them is a possible choice for the control method.
        /// </summary>
        public static Dictionary<ControlMethod, string> OverallValveControlTypeDictNoPositioning = new Dictionary<ControlMethod, string>
            {
                { ControlMethod.Dual_Contact_On_Off, Gen2ServiceResources.ValveConfigStrings_OverallValveControlTypeDict_Dual_Contact_On_Off },
                { ControlMethod.Single_Contact_On_Off, Gen2ServiceResources.ValveConfigStrings_OverallValveControlTypeDict_Single_Contact_On_Off },
                { ControlMethod.Modbus_On_Off, Gen2ServiceResources.ValveConfigStrings_OverallValveControlTypeDict_Modbus_On_Off },
            };

        /// <summary>
        ///   This dictionary holds supported overall valve control method (Using SSW) (phrase) text to be displayed on the Valve Config Gen1 page.
        ///   Each of them is a possible choice for the control method.
        /// </summary>
        public static Dictionary<ControlMethod, string> Gen1OverallValveControlTypeDict = new Dictionary<ControlMethod, string>
            {
                { ControlMethod.Dual_Contact_On_Off, Gen2ServiceResources.ValveConfigStrings_OverallValveControlTypeDict_Dual_Contact_On_Off },
                { ControlMethod.Single_Contact_On_Off, Gen2ServiceResources.ValveConfigStrings_OverallValveControlTypeDict_Single_Contact_On_Off },
                { ControlMethod.Modbus_On_Off, Gen2ServiceResources.ValveConfigStrings_OverallValveControlTypeDict_Modbus_On_Off },
                { ControlMethod.Modbus_Positioning, Gen2ServiceResources.ValveConfigStrings_OverallValveControlTypeDict_Modbus_Positioning },
                { ControlMethod._4_20mA_Positioning, Gen2ServiceResources.ValveConfigStrings_OverallValveControlTypeDict__4_20mA_Positioning },
                { ControlMethod._4_20mA_Positioning_R, Gen2ServiceResources.ValveConfigStrings_Gen1OverallValveControlTypeDict__4_20mA_Positioning_with_Resistor }
            };

        /// <summary>
        ///   This dictionary holds supported overall valve control direction (phrase) text to be displayed on the Valve Config.
        ///   Each of them is a possible choice for the control action direction. This should be referred to valve-focused access level.
        /// </summary>
        public static Dictionary<CloseDirection, string> CloseDirectionDict = new Dictionary<CloseDirection, string>
            {
                { CloseDirection.CW, Gen2ServiceResources.ValveConfigStrings_CloseDirectionDict_CW },
                { CloseDirection.CCW, Gen2ServiceResources.ValveConfigStrings_CloseDirectionDict_CCW }
            };
        
        /// <summary>
        ///   This dictionary holds supported digital IO (phrase) text to be displayed on the Digital IO Status page.
        ///   Each of them is a possible choice for the digital IO config.
        /// </summary>
        public static Dictionary<DigitallIoEnum, ConcisableString> ConcisableOverallDigitalIoDict = new Dictionary<DigitallIoEnum, ConcisableString>
            {
                { DigitallIoEnum.Input_Override,	            new ConcisableString(Gen2ServiceResources.ValveConfigStrings_ConcisableOverallDigitalIoDict_Input__Override_TwoLines,
                                                                                     Gen2ServiceResources.ValveConfigStrings_ConcisableOverallDigitalIoDict_Input__Override) },
                { DigitallIoEnum.Input_ReferenceOnly,	        new ConcisableString(Gen2ServiceResources.ValveConfigStrings_ConcisableOverallDigitalIoDict_Input__Reference_Only_TwoLines,
                                                                                     Gen2ServiceResources.ValveConfigStrings_ConcisableOverallDigitalIoDict_Input__Reference_Only) },
                { DigitallIoEnum.Output_FullyClosed,	        new ConcisableString(Gen2ServiceResources.ValveConfigStrings_ConcisableOverallDigitalIoDict_Output__Fully_Closed_TwoLines,
                                                                                    Gen2ServiceResources.ValveConfigStrings_ConcisableOverallDigitalIoDict_Output__Fully_Closed) },
                { DigitallIoEnum.Output_FullyOpen,	            new ConcisableString(Gen2ServiceResources.ValveConfigStrings_ConcisableOverallDigitalIoDict_Output__Fully_Open_TwoLines,
                                                                                     Gen2ServiceResources.ValveConfigStrings_ConcisableOverallDigitalIoDict_Output__Fully_Open) },
                { DigitallIoEnum.Output_InPosition,		        new ConcisableString(Gen2ServiceResources.ValveConfigStrings_ConcisableOverallDigitalIoDict_Output__In_Position_TwoLines,
                                                                                     Gen2ServiceResources.ValveConfigStrings_ConcisableOverallDigitalIoDict_Output__In_Position) },
                { DigitallIoEnum.Output_RemoteControl,	        new ConcisableString(Gen2ServiceResources.ValveConfigStrings_ConcisableOverallDigitalIoDict_Output__Modbus_Control_TwoLines,
                                                                                     Gen2ServiceResources.ValveConfigStrings_ConcisableOverallDigitalIoDict_Output__Modbus_Control) }
            };

        /// <summary>
        ///   This dictionary holds supported digital IO (phrase) text to be displayed on the Digital IO Status page.
        ///   Each of them is a possible choice for the digital IO config.
        /// </summary>
        public static Dictionary<DigitallIoEnum, string> OverallDigitalIoDict = new Dictionary<DigitallIoEnum, string>
            {
                { DigitallIoEnum.Input_Override,	        Gen2ServiceResources.ValveConfigStrings_ConcisableOverallDigitalIoDict_Input__Override },
                { DigitallIoEnum.Input_ReferenceOnly,	    Gen2ServiceResources.ValveConfigStrings_ConcisableOverallDigitalIoDict_Input__Reference_Only },
                { DigitallIoEnum.Output_FullyClosed,	    Gen2ServiceResources.ValveConfigStrings_ConcisableOverallDigitalIoDict_Output__Fully_Closed },
                { DigitallIoEnum.Output_FullyOpen,	        Gen2ServiceResources.ValveConfigStrings_ConcisableOverallDigitalIoDict_Output__Fully_Open },
                { DigitallIoEnum.Output_InPosition,		    Gen2ServiceResources.ValveConfigStrings_ConcisableOverallDigitalIoDict_Output__In_Position },
                { DigitallIoEnum.Output_RemoteControl,	    Gen2ServiceResources.ValveConfigStrings_OverallDigitalIoDict_Output__Modbus_Controlled }
            };

        /// <summary>
        ///   This dictionary holds supported digital IO direction (phrase) text to be displayed on the Digital IO Status page.
        ///   Each of them is a possible choice for the digital IO direction, not individual digital IO.
        /// </summary>
        public static Dictionary<DigitalIoSelectionEnum, string> DigitalIoSelectionDict = new Dictionary<DigitalIoSelectionEnum, string>
            {
                {DigitalIoSelectionEnum.Input, Gen2ServiceResources.ValveConfigStrings_DigitalIoSelectionDict_Input},
                {DigitalIoSelectionEnum.Output, Gen2ServiceResources.ValveConfigStrings_DigitalIoSelectionDict_Output}
            };

        /// <summary>
        ///   This dictionary holds possible digital Input setup settings (phrase) to be displayed on the Digital IO Status page.
        /// </summary>
        public static Dictionary<DigitalInputSetupEnum, string> InputSetupDict = new Dictionary<DigitalInputSetupEnum, string>
            {
                { DigitalInputSetupEnum.ReferenceOnly,  Gen2ServiceResources.ValveConfigStrings_InputSetupDict_Reference_Only },
                { DigitalInputSetupEnum.Override,       Gen2ServiceResources.ValveConfigStrings_InputSetupDict_Override }
            };

        /// <summary>
        ///   This dictionary holds possible digital Output setup settings to be displayed on the Digital IO Status page.
        /// </summary>
        public static Dictionary<DigitalOutputSetupEnum, string> OutputSetupDict = new Dictionary<DigitalOutputSetupEnum, string>
            {
                { DigitalOutputSetupEnum.FullyClosed,		Gen2ServiceResources.ValveConfigStrings_OutputSetupDict_Fully_Closed },
                { DigitalOutputSetupEnum.FullyOpen,			Gen2ServiceResources.ValveConfigStrings_OutputSetupDict_Fully_Open },
                { DigitalOutputSetupEnum.InPosition,		Gen2ServiceResources.ValveConfigStrings_OutputSetupDict_In_Position },
                { DigitalOutputSetupEnum.RemoteControlled,	Gen2ServiceResources.ValveConfigStrings_OutputSetupDict_Remote_Controlled }
            };

        /// <summary>
        ///   This dictionary holds possible On/Off settings to be displayed on the IO Details page.
        /// </summary>
        public static Dictionary<int, string> OnOffDict = new Dictionary<int, string>
            {
                { 0, Gen2ServiceResources.ValveConfigStrings_OnOffDict_Off },
                { 1, Gen2ServiceResources.ValveConfigStrings_OnOffDict_On }
            };
    }

    /// <summary>
    ///   This object is for two strings - concise string for short displaying and the full string.
    /// </summary>
    public class ConcisableString
    {
        /// <summary>
        /// Backing field for Concise. Nothing checks the value, so null or an empty string is kept
        /// as given.
        /// </summary>
        private string concise;
        /// <summary>
        /// Backing field for Full. Like concise, it keeps null or empty text unchanged.
        /// </summary>
        private string full;

        /// <summary>
        /// Short form for places with little room. In ConcisableOverallDigitalIoDict this is the
        /// two-line text.
        /// </summary>
        public string Concise
        {
            get { return concise; }
            // The setter is public, so code holding an entry from a shared static dictionary can
            // change the text that every screen reads for that entry. No change notice is raised,
            // so a label already bound keeps showing the old text until it reads the value again.
            set { concise = value; }
        }

        /// <summary>
        /// Complete form of the text. For Output_RemoteControl it comes from a different resource
        /// than the one OverallDigitalIoDict uses for the same key, so the two lookups need not
        /// give the same text.
        /// </summary>
        public string Full
        {
            get { return full; }
            // Like Concise, this can be set after construction, with the same effect on every
            // reader of the shared entry and no change notice.
            set { full = value; }
        }

        /// <summary>
        /// Both arguments are strings, so swapping them at a call site still compiles. In
        /// ConcisableOverallDigitalIoDict the "_TwoLines" resource is passed first and becomes
        /// Concise, and the single-line resource becomes Full.
        /// </summary>
        public ConcisableString(string concise, string full)
        {
            // Assigned through the properties. The setters only store the value, so this has the
            // same effect as writing the fields directly.
            Concise = concise;
            Full = full;
        }
    }
}
