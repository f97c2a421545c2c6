/*
 * Read-only shape of a measurement: asset, time, a measurement type from the shared data models,
 * and its SampleDb rows, each of which links back by MeasurementFk.
 */
using System;
using System.Collections.Generic;
using Braroro.Elvovia.TC.Libs.DataModels;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Data.Models
{
    public interface IMeasurementDb
    {
        public int Id { get; }
        public string AssociatedAsset { get; }
        public DateTime MeasurementTime { get; }
        public MeasurementType MeasurementType { get; }
        public ICollection<SampleDb> Samples { get; }
    }
}
