namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Config
{
    using Braroro.Elvovia.TC.Libs.Abstractions.Config;
    using Braroro.Elvovia.TC.Libs.Abstractions.Util;

    /// <summary>
    /// Measurement task configuration properties interface.
    /// </summary>
    public interface IMeasurementTaskConfig
    {
        /// <summary>
        /// Gets Enabled.
        /// </summary>
        bool Enabled { get; }

        /// <summary>
        /// Gets the OIDs testing measures, e.g. 1.3.6.1.4.1.1206.4.2.13.8.1.1.2 for AdjacentSnowDepth measure.
        /// </summary>
        int[] TestAssetID { get; }

        /// <summary>
        /// Gets Timer options.
        /// </summary>
        TimerOptions Timer { get; } 

        /// <summary>
        /// Gets a value indicating whether the OID filtering measures is enabled.
        /// </summary>
        bool EnabledOIDFilter { get; }

        /// <summary>
        /// Gets a value indicating whether the measure samples printing in the logger is enabled.
        /// </summary>
        bool LogTpoicSample { get; }

        /// <summary>
        /// Gets the name of the queue used to send measurements to the engine.
        /// </summary>
        string OutcomingQueue { get; }

        /// <summary>
        /// Gets the name of the queue used to send group measurements to the engine.
        /// </summary>
        string AlarmsOutcomingQueue { get; }

        /// <summary>
        /// Gets the interval for the request to recover data.
        /// </summary>
        int RecoveryTimerInterval { get; }
    }

    /// <summary>
    /// Measurement task configuration properties.
    /// </summary>
    [ConfigSection("TaskMeasurement")]
    public class MeasurementTaskConfig : IMeasurementTaskConfig
    {
        /// <inheritdoc/>
        public bool Enabled { get; set; }

        /// <inheritdoc/>
        public int[] TestAssetID { get; set; }

        /// <inheritdoc/>
        public TimerOptions Timer { get; set; }

        /// <inheritdoc/>
        public bool EnabledOIDFilter { get; set; }

        /// <inheritdoc/>
        public bool LogTpoicSample { get; set; }

        /// <inheritdoc/>
        public string OutcomingQueue { get; set; }

        /// <inheritdoc/>
        public string AlarmsOutcomingQueue { get; set; }

        /// <inheritdoc/>
        public int RecoveryTimerInterval { get; set; }
    }
}
