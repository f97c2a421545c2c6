/*
 * Settings object for the TaskMeasurement section, with the same members as the diagnostic and
 * assets alignment settings; unset intervals default to 0 and Enabled to false.
 */
using Braroro.Elvovia.TC.Libs.Abstractions.Config;
using Braroro.Elvovia.TC.Libs.Abstractions.Util;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Config;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Config
{
    [ConfigSection("TaskMeasurement")]
    public class TaskMeasurementConfig : ITaskMeasurementConfig
    {
        public bool Enabled { get; set; }
        public TimerOptions Timer { get; set; }
        public string OutcomingQueue { get; set; }
        public int RecoveryTimerInterval { get; set; }
        public int StoreTimerInterval { get; set; }
    }
}
