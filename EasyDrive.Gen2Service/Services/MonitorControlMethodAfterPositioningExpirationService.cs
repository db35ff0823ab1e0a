/*
 * A PeriodicService, built with a period of 1000, that raises ExpiredPositioningLicenseNotInUse
 * when a Gen2 valve is connected, the positioning license has expired, and the valve's control
 * method read from the device is not Positioning.
 */
using EasyDrive.Gen2Service.Licensing.Services;
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Utils;
using EasyDrive.Gen2Service.ViewModels;
using System;

namespace EasyDrive.Gen2Service.Services
{
    public class MonitorControlMethodAfterPositioningExpirationService:PeriodicService
    {
        public event Action ExpiredPositioningLicenseNotInUse;
        private readonly LicensingService _licensingService;
        private readonly OperationFactory _operationFactory;
        static int _period = 1000;
        
        public MonitorControlMethodAfterPositioningExpirationService(
            DataInvalidator dataInvalidator,
            ServicePauser pauser,
            LicensingService licensingService,
            OperationFactory operationFactory
            ) : base(dataInvalidator, pauser, _period)
        {
            _licensingService = licensingService;
            _operationFactory = operationFactory;
        }

        /// <summary>
        /// The checks run from cheapest to costliest, so the device is queried only when every
        /// local condition holds.
        /// </summary>
        protected override void DoWork()
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot make the call fail.
            var handler = ExpiredPositioningLicenseNotInUse;

            //check event is subscribed to
            if (handler == null)
                return;

            //check connected valve generation
            if (!(_operationFactory.ConnectedValveGen == Gen.Gen2))
                return;

            //check expiration
            if (!_licensingService.PositioningExpired)
                return;

            //check if control method is Positioning
            ControlMethod controlMethod;
            var controlMethodRead = _operationFactory.GetOperation<ValveControlMethodOperation, ControlMethod>();
            // A read that fails or takes longer than 1000 ms raises nothing this cycle; the check
            // is repeated on the next period.
            if (!controlMethodRead.ExecuteRead(out controlMethod, 1000))
                return;

            if (!controlMethod.IsPositioning())
                handler();
        }
    }
}
