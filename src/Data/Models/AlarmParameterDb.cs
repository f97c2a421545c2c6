namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models
{
    using System;

    /// <summary>
    /// AlarmParameterDb.
    /// </summary>
    public class AlarmParameterDb : Abstractions.Data.IPersistenceEntity
    {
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
        /// StartTime.
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// EndTime.
        /// </summary>
        public DateTime? EndTime { get; set; }

        /// <summary>
        /// RequestError.
        /// </summary>
        public RequestError RequestError { get; set; }

        /// <summary>
        /// AlarmId.
        /// </summary>
        public int AlarmFk { get; set; }

        /// <summary>
        /// Alarm.
        /// </summary>
        public AlarmDb? Alarm { get; set; }
    }
}
