/*
 * Reads the 16-bit security seed with a Gen1 request that carries no data, taking the seed from
 * the reply payload.
 */
using EasyDrive.Gen2Service.Operations;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Gen1Reprogramming
{
    public class SecuritySeedOperation : OperationBase<ushort>
    {
        protected override bool ReadImplementation(IConnection connection, out ushort seed, int millisecondsTimeout)
        {
            var response = ModbusDataAccess.SendGen1RequestWithoutWords(connection, RequestId.SecuritySeed,
                millisecondsTimeout);
            // The seed is assigned even when the response failed, so the return value must be
            // checked before using it.
            seed = (ushort)response.Payload;
            return response.Success;
        }
    }
}
