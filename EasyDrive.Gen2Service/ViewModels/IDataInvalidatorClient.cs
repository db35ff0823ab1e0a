namespace EasyDrive.Gen2Service.ViewModels
{
    /// <summary>
    /// A screen or service that DataInvalidator tells when valve data goes stale or may be refreshed.
    /// </summary>
    public interface IDataInvalidatorClient
    {
        void InvalidateData();

        void RefreshData();
    }
}
