/*
 * Read-only key/value parameter of a recovery alarm, linked by RecoveryAlarmFk and the
 * RecoveryAlarm navigation, with no times and no request error.
 */
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Data.Models
{
    public interface IRecoveryAlarmParameterDb
    {
        public int Id { get; }
        public string Key { get; }
        public string Value { get; }
        public int RecoveryAlarmFk { get; }
        public RecoveryAlarmDb RecoveryAlarm { get; }
    }
}
