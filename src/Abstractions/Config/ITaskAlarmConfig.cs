/*
 * Read-only alarm task settings: an on/off switch, the outgoing queue name and two timer
 * intervals.
 */
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Config
{
    public interface ITaskAlarmConfig
    {
        bool Enabled { get; }
        string OutcomingQueue { get; }
        int SendTimerInterval { get; }
        int StoreTimerInterval { get; }
    }
}
