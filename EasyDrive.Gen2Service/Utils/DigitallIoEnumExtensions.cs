using System.ComponentModel;
using EasyDrive.Gen2Service.Operations;

namespace EasyDrive.Gen2Service.Utils
{
    /// <summary>
    /// Splits a DigitallIoEnum into the three register values and joins them back. The setup that
    /// does not apply to the selection is written as its first value.
    /// </summary>
    public static class DigitallIoEnumExtensions
    {
        /// <summary>
        /// Only the two Input_ values map to Input. Every other value maps to Output.
        /// </summary>
        public static DigitalIoSelectionEnum GetSelection(this DigitallIoEnum digitalIo)
        {
            return digitalIo == DigitallIoEnum.Input_Override || digitalIo == DigitallIoEnum.Input_ReferenceOnly ?
                    DigitalIoSelectionEnum.Input :
                    DigitalIoSelectionEnum.Output;
        }

        /// <summary>
        /// Anything but Input_Override gives ReferenceOnly, so an output value fills the unused
        /// input setup with ReferenceOnly.
        /// </summary>
        public static DigitalInputSetupEnum GetInput(this DigitallIoEnum digitalIo)
        {
            return digitalIo == DigitallIoEnum.Input_Override ? DigitalInputSetupEnum.Override : DigitalInputSetupEnum.ReferenceOnly;
        }

        /// <summary>
        /// Output_FullyClosed and every non-output value fall through to FullyClosed. For the six
        /// values named here, GetOverall undoes this split.
        /// </summary>
        public static DigitalOutputSetupEnum GetOutput(this DigitallIoEnum digitalIo)
        {
            if (digitalIo == DigitallIoEnum.Output_FullyOpen) return DigitalOutputSetupEnum.FullyOpen;
            if (digitalIo == DigitallIoEnum.Output_InPosition) return DigitalOutputSetupEnum.InPosition;
            if (digitalIo == DigitallIoEnum.Output_RemoteControl) return DigitalOutputSetupEnum.RemoteControlled;
            return DigitalOutputSetupEnum.FullyClosed;
        }

        /// <summary>
        /// Only the setup that belongs to the selection is looked at. A combination no rule matches
        /// throws.
        /// </summary>
        public static DigitallIoEnum GetOverall(this DigitalIoConfiguration configuration)
        {
            var input = configuration.DigitalInputSetup;
            var output = configuration.DigitalOutputSetup;
            // An Input selection whose input setup matches neither case falls through the Output
            // check and then throws.
            if (configuration.DigitalIoSelection == DigitalIoSelectionEnum.Input)
            {
                if (input == DigitalInputSetupEnum.Override) return DigitallIoEnum.Input_Override;
                if (input == DigitalInputSetupEnum.ReferenceOnly) return DigitallIoEnum.Input_ReferenceOnly;
            }
            if (configuration.DigitalIoSelection == DigitalIoSelectionEnum.Output)
            {
                if (output == DigitalOutputSetupEnum.FullyClosed) return DigitallIoEnum.Output_FullyClosed;
                if (output == DigitalOutputSetupEnum.FullyOpen) return DigitallIoEnum.Output_FullyOpen;
                if (output == DigitalOutputSetupEnum.InPosition) return DigitallIoEnum.Output_InPosition;
                if (output == DigitalOutputSetupEnum.RemoteControlled) return DigitallIoEnum.Output_RemoteControl;
            }
            // Also reached when DigitalIoSelection is neither Input nor Output.
            throw new InvalidEnumArgumentException("Unable to determine DigitallIoEnum");
        }
    }
}
