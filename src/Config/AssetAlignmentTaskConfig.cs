namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Config
{
    using Braroro.Elvovia.TC.Libs.Abstractions.Config;
    using Braroro.Elvovia.TC.Libs.Abstractions.Util;

    /// <summary>
    /// Assets configuration properties interface.
    /// </summary>
    public interface IAssetAlignmentTaskConfig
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
        /// Gets the name of the queue used to tell the engine that some assets were retrieved.
        /// </summary>
        string OutcomingQueue { get; }

        /// <summary>
        /// Gets the interval for the request to recover data.
        /// </summary>
        int RecoveryTimerInterval { get; }
    }

    /// <summary>
    /// Assets configuration properties.
    /// </summary>
    [ConfigSection("TaskAssetsAlignment")]
    public class AssetAlignmentTaskConfig : IAssetAlignmentTaskConfig
    {
        /// <inheritdoc/>
        public bool Enabled { get; set; }

        /// <inheritdoc/>
        public TimerOptions Timer { get; set; }

        /// <inheritdoc/>
        public string OutcomingQueue { get; set; }

        /// <inheritdoc/>
        public int RecoveryTimerInterval { get; set; }
    }
}
