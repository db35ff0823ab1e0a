/*
 * Keeps a list of registered clients and passes invalidate and refresh calls on to each of them in
 * registration order. Register invalidates a client before storing it. AttemptRefreshes calls
 * RefreshData on every client unless SuspendRefreshRequests has set the flag, and the flag stays
 * set until ResumeRefreshRequests clears it. Invalidate is never suspended.
 */
using System;
using System.Collections.Generic;
using EasyDrive.Gen2Service.Properties;
using EasyDrive.Gen2Service.Services;

namespace EasyDrive.Gen2Service.ViewModels
{
    public class DataInvalidator
    {
        private readonly List<IDataInvalidatorClient> _viewModels = new List<IDataInvalidatorClient>();
        /// <summary>
        /// Only AttemptRefreshes checks this flag; Invalidate ignores it.
        /// </summary>
        private bool _suspendRefreshes;
        private readonly UserMessageService _userMessageService;

        public DataInvalidator(UserMessageService userMessageService)
        {
            _userMessageService = userMessageService;
        }

        public event Action ConnectionLost;

        private void RaiseConnectionLost()
        {
            if (ConnectionLost != null)
                ConnectionLost();
        }

        public void Register(IDataInvalidatorClient dataInvalidatorClient)
        {
            dataInvalidatorClient.InvalidateData();
            // No duplicate check, so a client registered twice gets every refresh and invalidate
            // call twice.
            _viewModels.Add(dataInvalidatorClient);
        }

        public void AttemptRefreshes()
        {
            if (_suspendRefreshes)
                return;

            foreach (var viewModel in _viewModels)
                viewModel.RefreshData();
        }

        public void Invalidate(bool connectionLost = false)
        {
            if(connectionLost)
            {
                _userMessageService.ShowUserMessage(Gen2ServiceResources.DataInvalidator_Invalidate_Lost_connection_to_the_valve__Please_reconnect_);
                // The message is shown and handlers run before any client is invalidated.
                RaiseConnectionLost();
            }
            foreach (var viewModel in _viewModels)
                viewModel.InvalidateData();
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
