/*
 * Settings object for the TaskAlarm section; if a key is absent, Enabled stays false and both
 * intervals stay 0, the C# defaults.
 */
using Braroro.Elvovia.TC.Libs.Abstractions.Config;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Config;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Config
{
    [ConfigSection("TaskAlarm")]
    public class TaskAlarmConfig : ITaskAlarmConfig
    {
        public bool Enabled { get; set; }
        public string OutcomingQueue { get; set; }
        public int SendTimerInterval { get; set; }
        public int StoreTimerInterval { get; set; }
    }
}
