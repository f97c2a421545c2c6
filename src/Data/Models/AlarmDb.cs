namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// AlarmDb.
    /// </summary>
    public class AlarmDb : Abstractions.Data.IPersistenceEntity
    {
        /// <summary>
        /// Id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Uid.
        /// </summary>
        public string Uid { get; set; }

        /// <summary>
        /// AssociatedAsset.
        /// </summary>
        public string AssociatedAsset { get; set; }

        /// <summary>
        /// Code.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// StartTime.
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Parameters.
        /// </summary>
        public ICollection<AlarmParameterDb> AlarmParameters { get; set; }
    }
}
