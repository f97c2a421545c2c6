/*
 * Read-only shape of one sample in a measurement: accuracy, period, time, a raw byte value, and
 * sample type and unit from the shared data models, linked back by MeasurementFk.
 */
using System;
using Braroro.Elvovia.TC.Libs.DataModels;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Data.Models
{
    public interface ISampleDb
    {
        public int Id { get; }
        public int Accuracy { get; }
        public int Period { get; }
        public DateTime SampleTime { get; }
        public byte[] Value { get; }
        public int MeasurementFk { get; }
        public SampleType SampleType { get; }
        public SampleUnitType SampleUnitType { get; }
        public MeasurementDb Measurement { get; }
    }
}
