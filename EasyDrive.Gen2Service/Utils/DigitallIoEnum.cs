namespace EasyDrive.Gen2Service.Utils
{
    /// <summary>
    /// The digital IO setting as one choice: the selection together with the setup that applies
    /// to it. DigitallIoEnumExtensions converts to and from the three registers.
    /// </summary>
    public enum DigitallIoEnum
    {
        Input_Override,
        Input_ReferenceOnly,
        Output_FullyClosed,
        Output_FullyOpen,
        Output_InPosition,
        Output_RemoteControl
    }
}
