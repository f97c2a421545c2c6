/*
 * Read-only shape of a stored alarm: identifiers, asset, code, description, start time, and its
 * AlarmParameterDb rows, which point back through AlarmFk and Alarm.
 */
using System;
using System.Collections.Generic;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Data.Models
{
    public interface IAlarmDb
    {
        public int Id { get; }
        public string Uid { get; }
        public string AssociatedAsset { get; }
        public string Code { get; }
        public string Description { get; }
        public DateTime StartTime { get; }
        public ICollection<AlarmParameterDb> AlarmParameters { get; }
    }
}
