namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Config
{
    using Braroro.Elvovia.TC.Libs.Abstractions.Config;
    using Braroro.Elvovia.TC.Libs.Abstractions.Util;

    /// <summary>
    /// Diagnostic task configuration properties interface.
    /// </summary>
    public interface IDiagnosticTaskConfig
    {
        /// <summary>
        /// Gets Enabled.
        /// </summary>
        bool Enabled { get; }

        /// <summary>
        /// Gets Timer options.
        /// </summary>
        TimerOptions Timer { get; }

        /// <summary>
        /// Gets the name of the queue where alarms are sent to the engine.
        /// </summary>
        string OutcomingQueue { get; }

        /// <summary>
        /// Gets the name of the queue where diagnostic status are sent to the engine.
        /// </summary>
        string AlarmsOutcomingQueue { get; }

        /// <summary>
        /// Gets the interval for the request to recover data.
        /// </summary>
        int RecoveryTimerInterval { get; }
    }

    /// <summary>
    /// Diagnostic task configuration properties.
    /// </summary>
    [ConfigSection("TaskDiagnostic")]
    public class DiagnosticTaskConfig : IDiagnosticTaskConfig
    {
        /// <inheritdoc/>
        public bool Enabled { get; set; }

        /// <inheritdoc/>
        public TimerOptions Timer { get; set; }

        /// <inheritdoc/>
        public string OutcomingQueue { get; set; }

        /// <inheritdoc/>
        public string AlarmsOutcomingQueue { get; set; }

        /// <inheritdoc/>
        public int RecoveryTimerInterval { get; set; }
    }
}
