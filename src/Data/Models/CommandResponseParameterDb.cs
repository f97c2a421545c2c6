namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models
{
    using System;

    /// <summary>
    /// CommandResponseParameterDb.
    /// </summary>
    public class CommandResponseParameterDb : Abstractions.Data.IPersistenceEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandResponseParameterDb"/> class.
        /// </summary>
        public CommandResponseParameterDb()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandResponseParameterDb"/> class.
        /// </summary>
        /// <param name="key">key.</param>
        /// <param name="value">value.</param>
        public CommandResponseParameterDb(string key, byte[] value)
        {
            // Null key or value is rejected at construction. The parameterless constructor exists
            // for Entity Framework materialization and skips these checks.
            Key = key ?? throw new ArgumentNullException(nameof(key));
            // Value stays raw bytes; no text conversion happens here.
            Value = value ?? throw new ArgumentNullException(nameof(value));
        }

        /// <summary>
        /// Id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Key.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Value.
        /// </summary>
        public byte[] Value { get; set; }

        /// <summary>
        /// CommandResponseId.
        /// </summary>
        public int CommandResponseFK { get; set; }

        /// <summary>
        /// CommandResponse.
        /// </summary>
        public CommandResponseDb? CommandResponse { get; set; }
    }
}
