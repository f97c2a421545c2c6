// Stand-in for Lextm.SharpSnmpLib, which the NuGet registry here does not serve: the SNMP data types
// and the Messenger calls the adapter uses, doing real SNMP v1/v2c Get, GetNext and Set over UDP
// with BER encoding. Written from the adapter's calls, not from that library.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Braroro.Elvovia.TC.Libs.Abstractions.Lextm.SharpSnmpLib.SnmpClient;

namespace Lextm.SharpSnmpLib
{
    public enum SnmpType
    {
        Integer32 = 0x02,
        OctetString = 0x04,
        Null = 0x05,
        ObjectIdentifier = 0x06,
        Sequence = 0x30,
        IPAddress = 0x40,
        Counter32 = 0x41,
        Gauge32 = 0x42,
        TimeTicks = 0x43,
        NoSuchObject = 0x80,
        NoSuchInstance = 0x81,
        EndOfMibView = 0x82,
        GetRequestPdu = 0xA0,
        GetNextRequestPdu = 0xA1,
        ResponsePdu = 0xA2,
        SetRequestPdu = 0xA3
    }

    public interface ISnmpData
    {
        SnmpType TypeCode { get; }

        /// <summary>Writes the value as one BER type-length-value.</summary>
        void AppendBytesTo(Stream stream);
    }

    /// <summary>BER lengths and type-length-values.</summary>
    internal static class Ber
    {
        public static void Write(Stream stream, SnmpType type, byte[] content)
        {
            stream.WriteByte((byte)type);
            if (content.Length < 0x80)
            {
                stream.WriteByte((byte)content.Length);
            }
            else
            {
                var length = BitConverter.GetBytes(content.Length).Reverse().SkipWhile(b => b == 0).ToArray();
                stream.WriteByte((byte)(0x80 | length.Length));
                stream.Write(length, 0, length.Length);
            }
            stream.Write(content, 0, content.Length);
        }

        public static byte[] Encode(ISnmpData data)
        {
            using var stream = new MemoryStream();
            data.AppendBytesTo(stream);
            return stream.ToArray();
        }

        public static byte[] Sequence(SnmpType type, params ISnmpData[] items)
        {
            using var stream = new MemoryStream();
            Write(stream, type, items.SelectMany(Encode).ToArray());
            return stream.ToArray();
        }

        /// <summary>Reads one value at the position, and moves the position past it.</summary>
        public static (SnmpType type, byte[] content) Read(byte[] buffer, ref int position)
        {
            if (position + 2 > buffer.Length)
            {
                throw new SnmpException("Truncated BER value.");
            }
            var type = (SnmpType)buffer[position++];
            int length = buffer[position++];
            if ((length & 0x80) != 0)
            {
                int count = length & 0x7F;
                length = 0;
                for (int i = 0; i < count; i++)
                {
                    length = (length << 8) | buffer[position++];
                }
            }
            if (length < 0 || position + length > buffer.Length)
            {
                throw new SnmpException("Truncated BER value.");
            }
            var content = new byte[length];
            Array.Copy(buffer, position, content, 0, length);
            position += length;
            return (type, content);
        }

        /// <summary>
        /// An IPAddress value decodes to RawData in this stub, as does any type code not listed in
        /// SnmpType, such as Counter64. SharpSnmpLib instead gives its IP and Counter64 classes.
        /// </summary>
        public static ISnmpData Decode(SnmpType type, byte[] content) => type switch
        {
            SnmpType.Integer32 => new Integer32((int)ReadInteger(content)),
            SnmpType.OctetString => new OctetString(content),
            SnmpType.Null => new Null(),
            SnmpType.ObjectIdentifier => new ObjectIdentifier(content),
            SnmpType.Counter32 => new Counter32((uint)ReadInteger(content)),
            SnmpType.Gauge32 => new Gauge32((uint)ReadInteger(content)),
            SnmpType.TimeTicks => new TimeTicks((uint)ReadInteger(content)),
            _ => new RawData(type, content)
        };

        public static long ReadInteger(byte[] content)
        {
            long value = content.Length > 0 && (content[0] & 0x80) != 0 ? -1 : 0;
            foreach (var b in content)
            {
                value = (value << 8) | b;
            }
            return value;
        }

        /// <summary>Two's complement, shortest form.</summary>
        public static byte[] WriteInteger(long value)
        {
            var bytes = BitConverter.GetBytes(value).Reverse().ToList();
            while (bytes.Count > 1 && ((bytes[0] == 0x00 && (bytes[1] & 0x80) == 0) || (bytes[0] == 0xFF && (bytes[1] & 0x80) != 0)))
            {
                bytes.RemoveAt(0);
            }
            return bytes.ToArray();
        }
    }

    public sealed class Integer32 : ISnmpData
    {
        private readonly int value;

        public Integer32(int value)
        {
            this.value = value;
        }

        public SnmpType TypeCode => SnmpType.Integer32;

        public int ToInt32() => value;

        public void AppendBytesTo(Stream stream) => Ber.Write(stream, TypeCode, Ber.WriteInteger(value));

        public override string ToString() => value.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>An unsigned 32-bit value: Counter32, and the types that share its encoding.</summary>
    public class Counter32 : ISnmpData
    {
        private readonly uint value;

        public Counter32(uint value)
        {
            this.value = value;
        }

        public virtual SnmpType TypeCode => SnmpType.Counter32;

        public uint ToUInt32() => value;

        public void AppendBytesTo(Stream stream) => Ber.Write(stream, TypeCode, Ber.WriteInteger(value));

        public override string ToString() => value.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Gauge32 and TimeTicks derive from Counter32 in this stub, so a type test for Counter32 also
    /// matches them. In SharpSnmpLib they are separate classes.
    /// </summary>
    public sealed class Gauge32 : Counter32
    {
        public Gauge32(uint value) : base(value)
        {
        }

        public override SnmpType TypeCode => SnmpType.Gauge32;
    }

    public sealed class TimeTicks : Counter32
    {
        public TimeTicks(uint value) : base(value)
        {
        }

        public override SnmpType TypeCode => SnmpType.TimeTicks;
    }

    public sealed class OctetString : ISnmpData
    {
        private readonly byte[] raw;

        public OctetString(string text) : this(Encoding.UTF8.GetBytes(text ?? string.Empty))
        {
        }

        public OctetString(byte[] raw)
        {
            this.raw = raw ?? throw new ArgumentNullException(nameof(raw));
        }

        public SnmpType TypeCode => SnmpType.OctetString;

        public byte[] GetRaw() => raw;

        public void AppendBytesTo(Stream stream) => Ber.Write(stream, TypeCode, raw);

        public override string ToString() => Encoding.UTF8.GetString(raw);
    }

    public sealed class Null : ISnmpData
    {
        public SnmpType TypeCode => SnmpType.Null;

        public void AppendBytesTo(Stream stream) => Ber.Write(stream, TypeCode, Array.Empty<byte>());

        public override string ToString() => "Null";
    }

    /// <summary>A value of a type not decoded further, such as noSuchObject or noSuchInstance.</summary>
    public sealed class RawData : ISnmpData
    {
        private readonly byte[] content;

        public RawData(SnmpType typeCode, byte[] content)
        {
            TypeCode = typeCode;
            this.content = content;
        }

        public SnmpType TypeCode { get; }

        public void AppendBytesTo(Stream stream) => Ber.Write(stream, TypeCode, content);

        public override string ToString() => TypeCode.ToString();
    }

    public sealed class ObjectIdentifier : ISnmpData
    {
        private readonly uint[] arcs;

        public ObjectIdentifier(string text)
        {
            arcs = text.Trim().TrimStart('.').Split('.').Select(a => uint.Parse(a, CultureInfo.InvariantCulture)).ToArray();
            if (arcs.Length < 2)
            {
                throw new ArgumentException($"Invalid OID {text}.", nameof(text));
            }
        }

        internal ObjectIdentifier(byte[] content)
        {
            var list = new List<uint>();
            uint current = 0;
            foreach (var b in content)
            {
                current = (current << 7) | (uint)(b & 0x7F);
                if ((b & 0x80) == 0)
                {
                    if (list.Count == 0)
                    {
                        list.Add(Math.Min(current / 40, 2));
                        list.Add(current - list[0] * 40);
                    }
                    else
                    {
                        list.Add(current);
                    }
                    current = 0;
                }
            }
            arcs = list.ToArray();
        }

        public SnmpType TypeCode => SnmpType.ObjectIdentifier;

        public void AppendBytesTo(Stream stream)
        {
            var content = new List<byte>();
            var values = new[] { arcs[0] * 40 + arcs[1] }.Concat(arcs.Skip(2));
            foreach (var value in values)
            {
                var group = new Stack<byte>();
                var rest = value;
                group.Push((byte)(rest & 0x7F));
                while ((rest >>= 7) > 0)
                {
                    group.Push((byte)(0x80 | (rest & 0x7F)));
                }
                content.AddRange(group);
            }
            Ber.Write(stream, TypeCode, content.ToArray());
        }

        public override string ToString() => string.Join(".", arcs);
    }

    public sealed class Variable
    {
        public Variable(ObjectIdentifier id, ISnmpData data)
        {
            Id = id;
            Data = data ?? new Null();
        }

        public ObjectIdentifier Id { get; }

        public ISnmpData Data { get; }
    }

    public class SnmpException : Exception
    {
        public SnmpException(string message) : base(message)
        {
        }
    }

    /// <summary>The agent answered with an error status (noSuchName, badValue, ...).</summary>
    public sealed class ErrorException : SnmpException
    {
        public ErrorException(int errorStatus, int errorIndex)
            : base($"SNMP error status {errorStatus} at index {errorIndex}.")
        {
            ErrorStatus = errorStatus;
        }

        public int ErrorStatus { get; }
    }
}

namespace Lextm.SharpSnmpLib.Messaging
{
    public static class Messenger
    {
        private static int requestId = Environment.TickCount & 0x7FFF;

        public static IList<Variable> Get(VersionCode version, IPEndPoint endpoint, OctetString community, IList<Variable> variables, int timeout) =>
            Request(SnmpType.GetRequestPdu, version, endpoint, community, variables, timeout);

        public static IList<Variable> GetNext(VersionCode version, IPEndPoint endpoint, OctetString community, IList<Variable> variables, int timeout) =>
            Request(SnmpType.GetNextRequestPdu, version, endpoint, community, variables, timeout);

        public static IList<Variable> Set(VersionCode version, IPEndPoint endpoint, OctetString community, IList<Variable> variables, int timeout) =>
            Request(SnmpType.SetRequestPdu, version, endpoint, community, variables, timeout);

        /// <summary>
        /// Sends one request and waits up to timeout milliseconds for its response. Throws
        /// TimeoutException when none comes, SocketException when the port refuses, and
        /// ErrorException when the agent answers an error status.
        /// </summary>
        private static IList<Variable> Request(SnmpType pduType, VersionCode version, IPEndPoint endpoint, OctetString community, IList<Variable> variables, int timeout)
        {
            int id = System.Threading.Interlocked.Increment(ref requestId);
            var bindings = variables.Select(v => (ISnmpData)new BindingData(v)).ToArray();
            var pdu = new BindingData(pduType, new Integer32(id), new Integer32(0), new Integer32(0), new BindingData(SnmpType.Sequence, bindings));
            var message = Ber.Sequence(SnmpType.Sequence, new Integer32((int)version), community, pdu);

            using var socket = new Socket(endpoint.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
            socket.Connect(endpoint);
            socket.Send(message);
            var deadline = DateTime.UtcNow.AddMilliseconds(timeout);
            var buffer = new byte[65535];
            while (true)
            {
                var left = (int)(deadline - DateTime.UtcNow).TotalMilliseconds;
                if (left <= 0 || !socket.Poll(left * 1000, SelectMode.SelectRead))
                {
                    // This stub throws System.TimeoutException, not the TimeoutException of
                    // Lextm.SharpSnmpLib.Messaging that SharpSnmpLib throws, so a catch written
                    // for the library's type does not catch it.
                    throw new TimeoutException($"No SNMP response from {endpoint} within {timeout} ms.");
                }
                int received = socket.Receive(buffer);
                var response = Parse(buffer.Take(received).ToArray(), out int responseId, out int errorStatus, out int errorIndex);
                if (responseId != id)
                {
                    continue;
                }
                if (errorStatus != 0)
                {
                    throw new ErrorException(errorStatus, errorIndex);
                }
                return response;
            }
        }

        private static IList<Variable> Parse(byte[] message, out int id, out int errorStatus, out int errorIndex)
        {
            int position = 0;
            var (_, body) = Ber.Read(message, ref position);
            position = 0;
            Ber.Read(body, ref position);
            Ber.Read(body, ref position);
            var (pduType, pdu) = Ber.Read(body, ref position);
            if (pduType != SnmpType.ResponsePdu)
            {
                throw new SnmpException($"Unexpected PDU {pduType}.");
            }
            position = 0;
            id = (int)Ber.ReadInteger(Ber.Read(pdu, ref position).content);
            errorStatus = (int)Ber.ReadInteger(Ber.Read(pdu, ref position).content);
            errorIndex = (int)Ber.ReadInteger(Ber.Read(pdu, ref position).content);
            var (_, list) = Ber.Read(pdu, ref position);
            var result = new List<Variable>();
            position = 0;
            while (position < list.Length)
            {
                var (_, binding) = Ber.Read(list, ref position);
                int inner = 0;
                var (_, oid) = Ber.Read(binding, ref inner);
                var (type, value) = Ber.Read(binding, ref inner);
                result.Add(new Variable(new ObjectIdentifier(oid), Ber.Decode(type, value)));
            }
            return result;
        }

        /// <summary>A sequence, a PDU or one variable binding, written as BER.</summary>
        private sealed class BindingData : ISnmpData
        {
            private readonly ISnmpData[] items;

            public BindingData(Variable variable) : this(SnmpType.Sequence, variable.Id, variable.Data)
            {
            }

            public BindingData(SnmpType type, params ISnmpData[] items)
            {
                TypeCode = type;
                this.items = items;
            }

            public SnmpType TypeCode { get; }

            public void AppendBytesTo(Stream stream) => stream.Write(Ber.Sequence(TypeCode, items));
        }
    }
}
