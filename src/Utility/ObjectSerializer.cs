using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Utility
{
    public static class ObjectSerializer
    {
        public static byte[] Serialize(object ToSerialize)
        {
            if (ToSerialize == null)
                return null;

            BinaryFormatter _formatter = new BinaryFormatter();
            using (MemoryStream _stream = new MemoryStream())
            {
                _formatter.Serialize(_stream, ToSerialize);
                return _stream.ToArray();
            }
        }

        public static object Deserialize(byte[] ToDeserialize)
        {
            BinaryFormatter _formatter = new BinaryFormatter();
            using (MemoryStream _stream = new MemoryStream(ToDeserialize))
                return _formatter.Deserialize(_stream);
        }
    }
}
