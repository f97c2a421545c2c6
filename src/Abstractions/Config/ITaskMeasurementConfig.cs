/*
 * Read-only measurement task settings, with the same five members as the diagnostic and assets
 * alignment task settings.
 */
using Braroro.Elvovia.TC.Libs.Abstractions.Util;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Config
{
    public interface ITaskMeasurementConfig
    {
        bool Enabled { get; }
        TimerOptions Timer { get; }
        string OutcomingQueue { get; }
        int RecoveryTimerInterval { get; }
        int StoreTimerInterval { get; }
    }
}
