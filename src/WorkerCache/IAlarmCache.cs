/*
 * Contract for an alarm store: single or batch inserts, reading all current alarms, clearing, and
 * a Flush call that takes a queue name.
 */
using System.Collections.Generic;

using Braroro.Elvovia.TC.Libs.DataModels;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.WorkerCache
{
    public interface IAlarmCache
    {
        void SetAlarm(Alarm alarm);
        void SetAlarms(IEnumerable<Alarm> alarms);
        IEnumerable<Alarm> GetAllCurrentAlarms();
        void Clear();
        void Flush(string AlarmsOutcomingQueue);
    }
}
