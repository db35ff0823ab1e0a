namespace EasyDrive.Gen2Service.ViewModels
{
    /// <summary>
    /// A screen or service that RpuDataInvalidator tells when RPU data goes stale or may be refreshed.
    /// </summary>
    public interface IRpuDataInvalidatorClient
    {
        void InvalidateRpuData();

        void RefreshRpuData();
    }
}
