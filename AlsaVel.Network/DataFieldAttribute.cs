using System;

namespace AlsaVel.Network
{
    /// <summary>
    /// Marks a field of a request or response as data: fields go on the wire in ascending order.
    /// Size gives the number of bytes of a string, PackedString or byte list field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class DataFieldAttribute : Attribute
    {
        public DataFieldAttribute(int order)
        {
            Order = order;
        }

        public int Order { get; private set; }

        public int Size { get; set; }
    }
}
