using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace AlsaVel.Network
{
    /// <summary>
    /// Turns the [DataField] fields of a request or response into bytes and back, in DataField
    /// order, most significant byte first. Strings are ISO Latin-1 padded with zeros; strings,
    /// packed strings and byte lists take the DataField's Size in bytes.
    /// </summary>
    public static class FieldSerializer
    {
        private static IEnumerable<Tuple<FieldInfo, int>> DataFields(Type type)
        {
            return type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Select(f => Tuple.Create(f, f.GetCustomAttribute<DataFieldAttribute>()))
                .Where(t => t.Item2 != null)
                .OrderBy(t => t.Item2.Order)
                .Select(t => Tuple.Create(t.Item1, SizeOf(t.Item1.FieldType, t.Item2.Size)));
        }

        private static int SizeOf(Type type, int size)
        {
            if (type == typeof (byte)) return 1;
            if (type == typeof (ushort)) return 2;
            if (type == typeof (UInt24)) return 3;
            if (type == typeof (uint) || type == typeof (float)) return 4;
            return size;
        }

        public static byte[] Serialize(object value)
        {
            var fields = DataFields(value.GetType()).ToList();
            var data = new byte[fields.Sum(f => f.Item2)];
            var index = 0;
            foreach (var field in fields)
            {
                var v = field.Item1.GetValue(value);
                if (v is byte) data[index] = (byte) v;
                else if (v is ushort) data.PutUInt16(index, (ushort) v);
                else if (v is UInt24) data.PutUInt24(index, (UInt24) v);
                else if (v is uint) data.PutUInt32(index, (uint) v);
                else if (v is float) data.PutSingle(index, (float) v);
                else if (v is PackedString) Array.Copy(((PackedString) v).Pack(field.Item2), 0, data, index, field.Item2);
                else if (v is string) Encoding.Latin1.GetBytes((string) v, 0, Math.Min(((string) v).Length, field.Item2), data, index);
                else if (v is IList<byte>) ((IList<byte>) v).Take(field.Item2).ToArray().CopyTo(data, index);
                index += field.Item2;
            }
            return data;
        }

        /// <summary>
        /// Fills the fields of value from count bytes of data at index. A field the data no longer
        /// covers, and every field after it, keeps its value.
        /// </summary>
        public static void Deserialize(object value, byte[] data, int index, int count)
        {
            var end = index + count;
            foreach (var field in DataFields(value.GetType()))
            {
                var size = field.Item2;
                if (index + size > end)
                    break;
                var type = field.Item1.FieldType;
                object v;
                if (type == typeof (byte)) v = data[index];
                else if (type == typeof (ushort)) v = data.GetUInt16(index);
                else if (type == typeof (UInt24)) v = data.GetUInt24(index);
                else if (type == typeof (uint)) v = data.GetUInt32(index);
                else if (type == typeof (float)) v = data.GetSingle(index);
                else if (type == typeof (PackedString)) v = PackedString.Unpack(data, index, size);
                else if (type == typeof (string)) v = Encoding.Latin1.GetString(data, index, size).TrimEnd('\0');
                else v = data.Skip(index).Take(size).ToArray();
                field.Item1.SetValue(value, v);
                index += size;
            }
        }
    }
}
