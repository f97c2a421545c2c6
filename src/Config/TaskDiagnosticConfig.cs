/*
 * Settings object for the TaskDiagnostic section, with the same members as the measurement and
 * assets alignment settings; unset intervals default to 0 and Enabled to false.
 */
using Braroro.Elvovia.TC.Libs.Abstractions.Config;
using Braroro.Elvovia.TC.Libs.Abstractions.Util;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Config;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Config
{
    [ConfigSection("TaskDiagnostic")]
    public class TaskDiagnosticConfig : ITaskDiagnosticConfig
    {
        public bool Enabled { get; set; }
        public TimerOptions Timer { get; set; }
        public string OutcomingQueue { get; set; }
        public int RecoveryTimerInterval { get; set; }
        public int StoreTimerInterval { get; set; }
    }
}
