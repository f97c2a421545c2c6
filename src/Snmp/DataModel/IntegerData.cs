using Lextm.SharpSnmpLib;
using System;
using System.Globalization;
using System.IO;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp.DataModel
{
    /// <summary>
    /// Represents a 32-bit signed integer in SNMP.
    /// </summary>
    public class IntegerData : ISnmpData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IntegerData" /> class.
        /// </summary>
        /// <param name="value">The 32-bit signed integer value.</param>
        public IntegerData(int value)
        {
            _value = value;
        }

        /// <summary>
        /// Indicates the type code of SNMP data.
        /// </summary>
        /// <value>Type code.</value>
        public SnmpType TypeCode
        {
            get { return SnmpType.Integer32; }
        }

        /// <summary>
        /// Appends bytes to given stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public void AppendBytesTo(Stream stream)
        {
            // Written as a BER INTEGER: type, length and the value's two's-complement bytes.
            new Integer32(_value).AppendBytesTo(stream);
        }

        /// <summary>
        /// Override ToString()
        /// </summary>
        /// <returns>Returns string representation of the value.</returns>
        public override string ToString()
        {
            // Invariant culture keeps the text the same on every host locale, for example -5 is
            // always "-5".
            return _value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Set only by the constructor and never changed afterwards.
        /// </summary>
        private int _value;
    }
}
