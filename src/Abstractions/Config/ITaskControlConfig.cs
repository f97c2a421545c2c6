/*
 * Read-only control task settings; of the task settings shown, only these name an incoming queue
 * besides the outgoing one.
 */
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Config
{
    public interface ITaskControlConfig
    {
        bool Enabled { get; }
        string IncomingQueue { get; }
        string OutcomingQueue { get; }
        int RecoveryTimerInterval { get; }
        int StoreTimerInterval { get; }
    }
}
