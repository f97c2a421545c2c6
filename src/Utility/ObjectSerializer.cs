/*
 * Turns objects into bytes with BinaryFormatter and back. Deserialize routes every type named in
 * the stream through the nested binder, so only primitives, strings, decimals, dates and arrays of
 * them can be rebuilt.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Utility
{
    public static class ObjectSerializer
    {
        public static byte[] Serialize(object ToSerialize)
        {
            // A null object yields null rather than an empty array.
            if (ToSerialize == null)
                return null;

            BinaryFormatter _formatter = new BinaryFormatter();
            using (MemoryStream _stream = new MemoryStream())
            {
                _formatter.Serialize(_stream, ToSerialize);
                // ToArray copies only the bytes written so far, and it runs before the stream is
                // disposed.
                return _stream.ToArray();
            }
        }

        public static object Deserialize(byte[] ToDeserialize)
        {
            BinaryFormatter _formatter = new BinaryFormatter { Binder = new StoredValueBinder() };
            // A null array makes the MemoryStream constructor throw, unlike Serialize, which
            // accepts null.
            using (MemoryStream _stream = new MemoryStream(ToDeserialize))
                return _formatter.Deserialize(_stream);
        }

        /// <summary>
        /// Lets only the types of stored readings be read back: primitives, strings, decimals and
        /// dates, and arrays of them. Any other type throws.
        /// </summary>
        internal sealed class StoredValueBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType($"{typeName}, {assemblyName}");
                // For a name such as System.Int32[], the element type Int32 is the one checked.
                // Type.GetType returns null for a name it cannot resolve, and that null also leads
                // to the throw.
                Type element = type != null && type.IsArray ? type.GetElementType() : type;
                if (element == null || !(element.IsPrimitive || element == typeof(string) || element == typeof(decimal) || element == typeof(DateTime)))
                    throw new SerializationException($"Type {typeName} may not be read from a stored value.");
                return type;
            }
        }
    }
}
