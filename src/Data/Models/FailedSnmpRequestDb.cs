namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models
{
    using System;

    /// <summary>
    /// FailedSnmpRequestDb.
    /// </summary>
    public class FailedSnmpRequestDb : Abstractions.Data.IPersistenceEntity
    {
        /// <summary>
        /// Id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// AssociatedAsset.
        /// </summary>
        public string AssociatedAsset { get; set; }

        /// <summary>
        /// Description.
        /// </summary>
        public string? Description { get; set; }

        /// <summary>
        /// OidName.
        /// </summary>
        public string OidName { get; set; }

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
    }
}
