using System;
using System.Threading;

namespace EasyDrive.Gen2Service.Services
{
    /// <summary>
    /// Finds and connects the actuator and the RPU, and tells listeners when a connection is made.
    /// </summary>
    public interface IValveConnectService
    {
        event Action Connected;
        event Action PostConnected;
        event Action PreviewConnected;

        Gen ConnectedValveGen { get; }
        bool IsControllerConnected { get; }
        bool IsRpuConnected { get; }

        bool AutoConnect();
        bool AutoConnect(CancellationToken cancellationToken);
        bool ConnectWithActiveSettings();
    }
}
