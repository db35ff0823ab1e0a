namespace EasyDrive.Gen2Service.Gen1Reprogramming
{
    /// <summary>
    /// Gen1ReprogrammingErrorCode values, link / mirror from Gen1 /ReprogramCCG840MB/Includes/Reprogramming.h
    /// These are NOT the same as the 0x70-marked fault codes in the Onyx Manual.
    /// </summary>
    public enum Gen1ReprogrammingErrorCode : ushort
    {
        /// <summary>
        /// (No Error!)
        /// Link / mirror of Gen1 (since these values are not otherwise defined in the headers anywhere...)
        /// </summary>
        NoError = 0,

        None = NoError,

        /// <summary>
        /// An error has occurred while reprogramming the application
        /// </summary>
        AppReprogramFailed = 1,

        /// <summary>
        /// CRC failed in either the device App or FPGA
        /// </summary>
        AppCrcFailed = 2,

        /// <summary>
        /// Length of incoming App is invalid
        /// </summary>
        AppLengthFailed = 3,

        /// <summary>
        /// An error has occurred while reprogramming the FPGA
        /// </summary>
        FpgaReprogramFlag = 4,

        /// <summary>
        ///  CRC failed in either the device App or FPGAs
        /// </summary>
        FpgaCrcFailed = 5,

        /// <summary>
        /// FPGA start address seems corrupted or can't be found
        /// </summary>
        FpgaStartAddress = 6,

        /// <summary>
        /// FPGA is missing or broken
        /// </summary>
        FpgaMissing = 7,

        /// <summary>
        /// Generic error retured from Gen1's internal 
        /// flash controller (EDE00 exception or LAI/FlashController_EraseSector)
        /// </summary>
        FlashApiError = 8,
            
        /// <summary>
        /// Reprogramming is blocked (disabled via comm)
        /// </summary>
        InvalidDevice = 9,

        /// <summary>
        /// No bootable appliation in flash
        /// (Can never get this because any invalid firmware will automatically revert back to the bootloader)
        /// </summary>
        CannotStartApplication = 10,

        /// <summary>
        /// Codes 11 to 13 carry only names here. Their numbers follow on from 10 and must keep
        /// matching the mirrored codes.
        /// </summary>
        ApplicationRamFailure = 11,

        UnknownFault = 12,

        /// <summary>
        /// Named codes run contiguously from 0 to 13, and Unknown is 0xFF (255). Any number from 14
        /// to 254 cast to this type has no named member.
        /// </summary>
        InvalidKey = 13,

        /// <summary>
        /// An error code that was run-time added here in the service tool library
        /// (should never get this since Gen1 has no such definition!)
        /// </summary>
        Unknown = 0xFF,

        UnknownResponseErrorCode = Unknown,

        /// <summary>
        /// No valid reply, so the device gave no code. Above any byte, so no device code can match it.
        /// </summary>
        Unspecified,
    }
}
