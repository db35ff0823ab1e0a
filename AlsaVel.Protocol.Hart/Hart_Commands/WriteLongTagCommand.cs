/*
 * Defines Write Long Tag as a request and a response with the same single string field, plus an
 * internal command class that ties them to Command.WriteLongTag.
 */
using AlsaVel.Network;
using AlsaVel.Protocol.Hart;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    #region Command 22: Write Long Tag

    // Generated Request Class
    public class WriteLongTagRequest : BaseRequest
    {
        [DataField(1, Size = 32)]
        public string LongTag;
    }

    // Generated Response Data Class
    public class WriteLongTagResponse : BaseHartResponse
    {
        /// <summary>
        /// Same position and Size as the request field, so the response is read back in the same
        /// slot and width.
        /// </summary>
        [DataField(1, Size = 32)]
        public string LongTag;
    }

    // Generated Command Class
    internal class WriteLongTagCommand : HartBaseCommand<WriteLongTagRequest, WriteLongTagResponse>
    {
        #region Constructors

        public WriteLongTagCommand()
            : base(Command.WriteLongTag, true)
        { }

        #endregion
    }

    #endregion
}
