namespace AlsaVel.Network
{
    /// <summary>
    /// Text sent as packed ASCII: 6 bits a character, so 3 bytes hold 4 characters. Only the
    /// characters 0x20 to 0x5F exist; lower case is sent as upper case and the text is padded with
    /// spaces, which are dropped again when it is read.
    /// </summary>
    public class PackedString
    {
        private readonly string _value;

        public PackedString(string value)
        {
            _value = value;
        }

        /// <summary>
        /// The text in size bytes; characters beyond size * 4 / 3 are left out.
        /// </summary>
        public byte[] Pack(int size)
        {
            var text = (_value ?? "").ToUpperInvariant().PadRight(size * 4 / 3).Substring(0, size * 4 / 3);
            var data = new byte[size];
            for (var i = 0; i < text.Length; i++)
            {
                var bit = i * 6;
                var code = (text[i] & 0x3F) << 2;
                data[bit / 8] |= (byte) (code >> (bit % 8));
                if (bit % 8 > 2)
                    data[bit / 8 + 1] |= (byte) (code << (8 - bit % 8));
            }
            return data;
        }

        public static PackedString Unpack(byte[] data, int index, int size)
        {
            var chars = new char[size * 4 / 3];
            for (var i = 0; i < chars.Length; i++)
            {
                var bit = i * 6;
                var code = ((data[index + bit / 8] << 8 | (bit % 8 > 2 ? data[index + bit / 8 + 1] : 0)) >> (10 - bit % 8)) & 0x3F;
                chars[i] = (char) (code < 0x20 ? code | 0x40 : code);
            }
            return new PackedString(new string(chars).TrimEnd(' '));
        }

        public override string ToString()
        {
            return _value;
        }
    }
}
