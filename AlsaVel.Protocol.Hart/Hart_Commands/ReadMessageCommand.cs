using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    /// <summary>
    /// Command 12 tells the device to return its user defined message, the message will be part of the standard response structure
    /// </summary>
    internal class ReadMessageCommand : HartBaseCommand<ReadMessageRequest, ReadMessageResponse>
    {
        /// <summary>
        /// Uses the default that requires the unique address.
        /// </summary>
        public ReadMessageCommand()
            : base(Command.ReadMessage)
        {
        }
    }
}
