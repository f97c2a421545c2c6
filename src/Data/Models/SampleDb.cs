using Braroro.Elvovia.TC.Libs.DataModels;
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models
{
    using System;


    /// <summary>
    /// SampleDb.
    /// </summary>
    public class SampleDb : Abstractions.Data.IPersistenceEntity
    {
        /// <summary>
        /// Id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the accuracy.
        /// </summary>
        public int Accuracy { get; set; }

        /// <summary>
        /// Gets or sets the period.
        /// </summary>
        public int Period { get; set; }

        /// <summary>
        /// SampleTime.
        /// </summary>
        public DateTime SampleTime { get; set; }

        /// <summary>
        /// Raw Value.
        /// </summary>
        public byte[] Value { get; set; }

        /// <summary>
        /// Data Type.
        /// </summary>
        public SampleType SampleType { get; set; }

        /// <summary>
        /// SampleUnitType.
        /// </summary>
        public SampleUnitType SampleUnitType { get; set; }

        /// <summary>
        /// MeasurementFk.
        /// </summary>
        public int MeasurementFk { get; set; }

        /// <summary>
        /// Measurement.
        /// </summary>
        public MeasurementDb? Measurement { get; set; }
    }
}
