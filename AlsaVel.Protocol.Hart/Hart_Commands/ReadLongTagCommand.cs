/*
 * Defines Read Long Tag with three classes: an empty request, a response carrying one string
 * field, and an internal command class that binds the pair to Command.ReadLongTag through the
 * HartBaseCommand constructor.
 */
using AlsaVel.Network;
using AlsaVel.Protocol.Hart;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    #region Command 20: Read Long Tag

    // Generated Request Class
    public class ReadLongTagRequest : BaseRequest
    {
        #region Constructors

        public ReadLongTagRequest() { }

        #endregion
    }

    // Generated Response Data Class
    public class ReadLongTagResponse : BaseHartResponse
    {
        /// <summary>
        /// DataField places the tag at position 1 of the response data, with a declared Size of 32.
        /// </summary>
        [DataField(1, Size = 32)]
        public string LongTag;
    }


    // Generated Command Class
    internal class ReadLongTagCommand : HartBaseCommand<ReadLongTagRequest, ReadLongTagResponse>
    {
        #region Constructors

        public ReadLongTagCommand()
            : base(Command.ReadLongTag, true)
        {
        }

        #endregion
    }

    #endregion
}
