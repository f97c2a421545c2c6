namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models
{
    using System;
    using System.Collections.Generic;
    using Braroro.Elvovia.TC.Libs.DataModels;

    /// <summary>
    /// MeasurementDb.
    /// </summary>
    public class MeasurementDb : Abstractions.Data.IPersistenceEntity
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
        /// MeasurementTime.
        /// </summary>
        public DateTime MeasurementTime { get; set; }

        /// <summary>
        /// Gets or sets the measurement type.
        /// </summary>
        public MeasurementType MeasurementType { get; set; }

        /// <summary>
        /// Samples.
        /// </summary>
        public ICollection<SampleDb> Samples { get; set; }
    }
}
