using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Logic
{
    /// <summary>
    /// Provides static methods to serialize and deserialize objects using binary formatting.
    /// </summary>
    internal static class ObjectSerializer
    {
        /// <summary>
        /// Serializes the specified object into a byte array using binary formatting.
        /// </summary>
        /// <param name="ToSerialize">The object to serialize. Can be null.</param>
        /// <returns>A byte array containing the serialized representation of the object, or null if the input object is null.</returns>
        public static byte[] Serialize(object ToSerialize)
        {
            // Null is passed straight through, so Serialize(null) gives null rather than a
            // serialized null graph.
            if (ToSerialize == null)
            {
                return null;
            }

            var formatter = new BinaryFormatter();
            using (var ms = new MemoryStream())
            {
                formatter.Serialize(ms, ToSerialize);
                // ToArray copies only the bytes that were written. GetBuffer would also include
                // unused capacity at the end.
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Deserializes an object from a byte array using binary formatting. Only primitives,
        /// strings, decimals, dates and arrays of them are read; any other type throws.
        /// </summary>
        /// <param name="ToDeserialize">The byte array containing the serialized object to deserialize. Cannot be null.</param>
        /// <returns>The deserialized object represented by the byte array.</returns>
        public static object Deserialize(byte[] ToDeserialize)
        {
            // A null array makes the MemoryStream constructor throw ArgumentNullException, so the
            // null round trip from Serialize is not symmetric.
            using (var ms = new MemoryStream(ToDeserialize))
            {
                var formatter = new BinaryFormatter { Binder = new Utility.ObjectSerializer.StoredValueBinder() };
                return formatter.Deserialize(ms);
            }
        }
    }
}
