/*
 * Defines Write Tag, Descriptor, Date as request and response classes with identical field layouts
 * (tag, descriptor and three date bytes), plus an internal command class that binds them to
 * Command.WriteTagDescriptorDate.
 */
using System.CodeDom.Compiler;
using AlsaVel.Network;
using AlsaVel.Protocol.Hart;
using AlsaVel.Protocol.Hart.Hart_Tables;


namespace AlsaVel.Protocol.Hart.Hart_Commands
{
    #region Command 18: Write Tag, Descriptor, Date -------------------------

    // Generated Request Class
    public class WriteTagDescriptorDateRequest : BaseRequest
    {
        /// <summary>
        /// Tag and Descriptor are PackedString fields with declared Sizes of 6 and 12, and
        /// DataField positions 1 to 5 fix the order of all fields in the data.
        /// </summary>
        [DataField(1, Size = 6)]
        public PackedString Tag;
        [DataField(2, Size = 12)]
        public PackedString Descriptor;
        [DataField(3)]
        public byte DateCodeDay;
        [DataField(4)]
        public byte DateCodeMonth;
        [DataField(5)]
        public byte DateCodeYear;
    }

    // Generated Response Class
    public class WriteTagDescriptorDateResponse : BaseHartResponse
    {
        /// <summary>
        /// Uses the same positions and sizes as the request, so the response is decoded in the same
        /// layout.
        /// </summary>
        [DataField(1, Size = 6)]
        public PackedString Tag;
        [DataField(2, Size = 12)]
        public PackedString Descriptor;
        [DataField(3)]
        public byte DateCodeDay;
        [DataField(4)]
        public byte DateCodeMonth;
        [DataField(5)]
        public byte DateCodeYear;
    }

    // Generated Command Class
    internal class WriteTagDescriptorDateCommand : 
        HartBaseCommand<WriteTagDescriptorDateRequest, WriteTagDescriptorDateResponse>
    {
        #region Constructors

        public WriteTagDescriptorDateCommand()
            : base(Command.WriteTagDescriptorDate, true)
        { }

        #endregion
    }

    #endregion
}
