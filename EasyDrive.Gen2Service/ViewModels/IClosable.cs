namespace EasyDrive.Gen2Service.ViewModels
{
    /// <summary>
    /// Closes the application once the user has chosen to discard pending changes.
    /// </summary>
    public interface IClosable
    {
        void Close();
    }
}
