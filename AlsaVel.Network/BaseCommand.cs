using System;

namespace AlsaVel.Network
{
    /// <summary>
    /// Base of a command that sends a TR request and answers with a TS response; the data of both
    /// are their [DataField] fields.
    /// </summary>
    public abstract class BaseCommand<TR, TS>
        where TR : BaseRequest
        where TS : BaseResponse
    {
        protected static byte[] Serialize(TR request)
        {
            return FieldSerializer.Serialize(request);
        }

        /// <summary>
        /// A new response filled from count bytes of data at index.
        /// </summary>
        protected static TS Deserialize(byte[] data, int index, int count)
        {
            var response = (TS) Activator.CreateInstance(typeof (TS));
            FieldSerializer.Deserialize(response, data, index, count);
            return response;
        }
    }
}
