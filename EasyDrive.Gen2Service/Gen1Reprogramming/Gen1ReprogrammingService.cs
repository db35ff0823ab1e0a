/*
 * Runs the Gen1 bootloader reprogramming exchange over Modbus. Each public method gets the
 * matching operation from the shared OperationFactory, runs one read or write with the caller's
 * timeout and turns the outcome into a bool. A read that returns a Gen1ReprogrammingResponse
 * counts as successful only when both the operation and the response report success. The seed, key
 * and verify methods pass values in or out, and OpenCommunications is the only method that
 * retries. The class keeps no state apart from the factory, so the caller decides the order of the
 * steps.
 */
using EasyDrive.Gen2Service.Operations;

namespace EasyDrive.Gen2Service.Gen1Reprogramming
{
    public class Gen1ReprogrammingService : IGen1ReprogrammingService
    {
        private readonly OperationFactory _operationFactory;

        public Gen1ReprogrammingService(OperationFactory operationFactory)
        {
            _operationFactory = operationFactory;
        }

        public bool OpenCommunications(int millisecondsTimeout)
        {
            var openCommunicationsOperation = _operationFactory.GetOperation<OpenCommunicationsOperation, Gen1ReprogrammingResponse>();
            const int singleTryTime = 100;  //  Limits the response time of the network layer

            bool succeeded = false;
            var totalElapsedTime = 0;

            // Retries in 100 ms attempts until one succeeds or the summed attempt times reach the
            // budget. For example, a 1000 ms budget allows at most 10 attempts, and a budget of 0
            // or less makes no attempt and returns false.
            while (!succeeded & totalElapsedTime < millisecondsTimeout)
            {
                Gen1ReprogrammingResponse response;
                succeeded = openCommunicationsOperation.ExecuteRead(out response,singleTryTime) && response.Success;
                // Each attempt counts as the full 100 ms whatever time it actually took, so the
                // budget is really a number of tries rather than a measured duration.
                totalElapsedTime += singleTryTime;
            }

            return succeeded;
        }

        public bool GetSecuritySeed(out ushort seed, int millisecondsTimeout)
        {
            var operation = _operationFactory.GetOperation<SecuritySeedOperation, ushort>();
            return (operation.ExecuteRead(out seed, millisecondsTimeout));
        }

        public bool WriteSecurityKey(ushort seed, int millisecondsTimeout)
        {
            // The caller passes the seed read by GetSecuritySeed, and KeyGen.KeyGen16 derives the
            // key that is written from it.
            var key = KeyGen.KeyGen16(seed);
            var operation = _operationFactory.GetOperation<SecurityKeyOperation, ushort>();
            return operation.ExecuteWrite(key, millisecondsTimeout);
        }

        public bool RequestReboot(int millisecondsTimeout)
        {
            var operation = _operationFactory.GetOperation<RequestRebootOperation, Gen1ReprogrammingResponse>();
            Gen1ReprogrammingResponse response;
            return (operation.ExecuteRead(out response, millisecondsTimeout) && response.Success);
        }


        public bool ReprogramInitialise(int millisecondsTimeout)
        {
            var operation = _operationFactory.GetOperation<ReprogramInitialiseOperation, Gen1ReprogrammingResponse>();
            Gen1ReprogrammingResponse response;
            return (operation.ExecuteRead(out response, millisecondsTimeout) && response.Success);
        }

        public bool AppReprogram(int millisecondsTimeout)
        {
            var reprogramOperation = _operationFactory.GetOperation<AppReprogramOperation, Gen1ReprogrammingResponse>();
            Gen1ReprogrammingResponse response;
            return (reprogramOperation.ExecuteRead(out response, millisecondsTimeout) && response.Success);
        }

        public bool AppErase(int millisecondsTimeout)
        {
            var eraseOperation = _operationFactory.GetOperation<AppEraseOperation, Gen1ReprogrammingResponse>();
            Gen1ReprogrammingResponse response;
            return (eraseOperation.ExecuteRead(out response, millisecondsTimeout) && response.Success);
        }

        public bool AppImageSize(uint imageSize, int millisecondsTimeout)
        {
            var operation = _operationFactory.GetOperation<AppImageSizeOperation, uint>();
            return operation.ExecuteWrite(imageSize, millisecondsTimeout);
        }

        public bool AppWrite(byte[] data, int millisecondsTimeout)
        {
            var operation = _operationFactory.GetOperation<AppWriteOperation, byte[]>();
            return operation.ExecuteWrite(data, millisecondsTimeout);
        }

        public bool AppCrc(uint appCrc, int millisecondsTimeout)
        {
            var operation = _operationFactory.GetOperation<AppCrcOperation, uint>();
            return operation.ExecuteWrite(appCrc, millisecondsTimeout);
        }

        public bool TryAppVerify(out uint numberOfWords, int millisecondsTimeout)
        {
            // Set to zero first so the out value is defined when the read or the response fails.
            numberOfWords = 0;
            var operation = _operationFactory.GetOperation<AppVerifyOperation, Gen1ReprogrammingResponse>();
            Gen1ReprogrammingResponse response;
            bool succeeded = (operation.ExecuteRead(out response, millisecondsTimeout) && response.Success);
            if (!succeeded)
                return false;
            // On success, the 16-bit response payload becomes the word count. AppVerify is one of
            // the requests whose non-zero payload still counts as success.
            numberOfWords = response.Payload;
            return true;
        }

        public bool AppReprogrammingComplete(int millisecondsTimeout)
        {
            var operation = _operationFactory.GetOperation<AppReprogrammingCompleteOperation, bool>();
            bool complete;
            // True only when the read works and the device reports completion, so a successful
            // read of false also gives false.
            return operation.ExecuteRead(out complete, millisecondsTimeout) && complete;
        }

        public bool TryLastError(out ushort error, int millisecondsTimeout)
        {
            var operation = _operationFactory.GetOperation<GetLastErrorOperation, ushort>();
            return operation.ExecuteRead(out error, millisecondsTimeout);
        }

        /// <summary>
        /// Uses the last error request to see if the target is in Gen1 boot mode.
        /// </summary>
        /// <returns>True if connected to a bootloader, else false.</returns>
        public bool ConnectedToGen1InBoot()
        {
            // A short fixed timeout keeps the probe quick. Only whether a valid reply arrives
            // matters, so the error code that is read is discarded.
            const int timeout = 250;
            ushort unused;
            return TryLastError(out unused, timeout);
        }
    }
}
