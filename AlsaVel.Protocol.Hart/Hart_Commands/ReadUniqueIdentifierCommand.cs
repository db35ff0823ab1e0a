using AlsaVel.Protocol.Hart;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    /// <summary>
    /// Command 0 tells the device to return its devices identifier and will not work with any other address and so
    /// uniqueAddressOnly will be set to false.
    /// </summary>
    internal class ReadUniqueIdentifierCommand : HartBaseCommand<ReadUniqueIdentifierRequest, ReadUniqueIdentifierResponse>
    {
        /// <summary>
        /// Passes false because this command must also work before the unique address is known.
        /// </summary>
        public ReadUniqueIdentifierCommand()
            : base(Command.ReadUniqueIdentifier, false)
        {
        }
    }
}
