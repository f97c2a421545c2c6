/*
 * Read-only shape of a recovery alarm; it has the same identifying fields as IAlarmDb, adds a
 * nullable EndTime, and holds RecoveryAlarmParameterDb rows, which carry no times of their own.
 */
using System;
using System.Collections.Generic;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Data.Models
{
    public interface IRecoveryAlarmDb
    {
        public int Id { get; }
        public string Uid { get; }
        public string AssociatedAsset { get; }
        public string Code { get; }
        public string Description { get; }
        public DateTime StartTime { get; }
        public DateTime? EndTime { get; }
        public ICollection<RecoveryAlarmParameterDb> RecoveryAlarmParameters { get; }
    }
}
