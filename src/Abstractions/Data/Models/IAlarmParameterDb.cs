/*
 * Read-only shape of one alarm parameter: a key/value pair tied to its alarm by AlarmFk and Alarm,
 * with its own start time, an optional end time and a request error.
 */
using System;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Data.Models
{
    public interface IAlarmParameterDb
    {
        public int Id { get; }
        public string Key { get; }
        public string Value { get; }
        public int AlarmFk { get; }
        public DateTime StartTime { get; }
        public DateTime? EndTime { get; }
        public RequestError RequestError { get; }
        public AlarmDb Alarm { get; }
    }
}
