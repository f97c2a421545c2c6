/*
 * Settings object for the TaskAssetsAlignment section; it has the same members as the diagnostic
 * and measurement settings, but each of those is read from its own section name.
 */
using Braroro.Elvovia.TC.Libs.Abstractions.Config;
using Braroro.Elvovia.TC.Libs.Abstractions.Util;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Config;
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Config
{
    [ConfigSection("TaskAssetsAlignment")]
    public class TaskAssetsAlignmentConfig : ITaskAssetsAlignmentConfig
    {
        public bool Enabled { get; set; }
        public TimerOptions Timer { get; set; }
        public string OutcomingQueue { get; set; }
        public int RecoveryTimerInterval { get; set; }
        public int StoreTimerInterval { get; set; }
    }
}
