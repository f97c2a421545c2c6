/*
 * Settings object for the TaskControl section, the only task settings shown with an incoming
 * queue; unset intervals default to 0 and Enabled to false.
 */
using Braroro.Elvovia.TC.Libs.Abstractions.Config;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Config;
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Config
{
    [ConfigSection("TaskControl")]
    public class TaskControlConfig : ITaskControlConfig
    {
        public bool Enabled { get; set; }
        public string IncomingQueue { get; set; }
        public string OutcomingQueue { get; set; }
        public int RecoveryTimerInterval { get; set; }
        public int StoreTimerInterval { get; set; }
    }
}
