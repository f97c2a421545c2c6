namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models
{
    using System;

    /// <summary>
    /// RecoveryAlarmParameterDb.
    /// </summary>
    public class RecoveryAlarmParameterDb : Abstractions.Data.IPersistenceEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RecoveryAlarmParameterDb"/> class.
        /// </summary>
        public RecoveryAlarmParameterDb()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecoveryAlarmParameterDb"/> class.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="value">Value.</param>
        public RecoveryAlarmParameterDb(string key, string value)
        {
            // Null is rejected here. The parameterless constructor used by Entity Framework leaves
            // both unset.
            Key = key ?? throw new ArgumentNullException(nameof(key));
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
        public string Value { get; set; }

        /// <summary>
        /// RecoveryAlarmFk.
        /// </summary>
        public int RecoveryAlarmFk { get; set; }

        /// <summary>
        /// RecoveryAlarm.
        /// </summary>
        public RecoveryAlarmDb? RecoveryAlarm { get; set; }

        /// <inheritdoc/>
        public override string ToString()
        {
            // Joins the two parts as "key=value" with no escaping, so a key or value that contains
            // '=' cannot be split back apart reliably.
            return Key + "=" + Value;
        }
    }
}
