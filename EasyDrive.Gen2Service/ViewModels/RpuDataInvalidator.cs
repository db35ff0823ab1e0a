/*
 * Does the same work as the valve invalidator, but for RPU clients and with the RPU
 * connection-lost message. Registered clients are kept in a list. Each one is invalidated as it
 * registers. Refresh calls are skipped while suspended, and they resume only after
 * ResumeRefreshRequests. Invalidation always reaches every client.
 */
using System;
using System.Collections.Generic;
using EasyDrive.Gen2Service.Properties;
using EasyDrive.Gen2Service.Services;

namespace EasyDrive.Gen2Service.ViewModels
{
    public class RpuDataInvalidator
    {
        private readonly List<IRpuDataInvalidatorClient> _viewModels = new List<IRpuDataInvalidatorClient>();
        /// <summary>
        /// This is set by SuspendRefreshRequests and cleared by ResumeRefreshRequests. It has no
        /// effect on Invalidate.
        /// </summary>
        private bool _suspendRefreshes;
        private readonly UserMessageService _userMessageService;

        public RpuDataInvalidator(UserMessageService userMessageService)
        {
            _userMessageService = userMessageService;
        }

        public event Action ConnectionLost;

        private void RaiseConnectionLost()
        {
            if (ConnectionLost != null)
                ConnectionLost();
        }

        public void Register(IRpuDataInvalidatorClient dataInvalidatorClient)
        {
            // Invalidating before adding means a new client starts from the invalid state, even if
            // no Invalidate call follows.
            dataInvalidatorClient.InvalidateRpuData();
            _viewModels.Add(dataInvalidatorClient);
        }

        public void AttemptRefreshes()
        {
            if (_suspendRefreshes)
                return;

            foreach (var viewModel in _viewModels)
                viewModel.RefreshRpuData();
        }

        public void Invalidate(bool connectionLost = false)
        {
            if(connectionLost)
            {
                _userMessageService.ShowUserMessage(RpuServiceResources.RpuDataInvalidator_Invalidate_Lost_connection_to_the_RPU__Please_reconnect_);
                // Subscribers are notified before clients are invalidated, so handlers still see
                // each client's old data.
                RaiseConnectionLost();
            }
            foreach (var viewModel in _viewModels)
                viewModel.InvalidateRpuData();
        }

        public void SuspendRefreshRequests()
        {
            _suspendRefreshes = true;
        }

        public void ResumeRefreshRequests()
        {
            _suspendRefreshes = false;
        }
    }
}
