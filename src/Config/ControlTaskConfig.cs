namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Config
{
    using Braroro.Elvovia.TC.Libs.Abstractions.Config;
    using Braroro.Elvovia.TC.Libs.Abstractions.Util;

    /// <summary>
    /// Control task configuration properties interface.
    /// </summary>
    public interface IControlTaskConfig
    {
        /// <summary>
        /// Gets Enabled.
        /// </summary>
        bool Enabled { get; }

        /// <summary>
        /// Gets the name of the queue waiting to receive control commands.
        /// </summary>
        string IncomingQueue { get; }

        /// <summary>
        /// Gets the name of the queue used to send the response of some control commands.
        /// </summary>
        string OutcomingQueue { get; }

        /// <summary>
        /// Gets the interval for the request to recover data.
        /// </summary>
        int RecoveryTimerInterval { get; }
    }

    /// <summary>
    /// Control task configuration properties.
    /// </summary>
    [ConfigSection("TaskControl")]
    public class ControlTaskConfig : IControlTaskConfig
    {
        /// <inheritdoc/>
        public bool Enabled { get; set; }

        /// <inheritdoc/>
        public string IncomingQueue { get; set; }

        /// <inheritdoc/>
        public string OutcomingQueue { get; set; }

        /// <inheritdoc/>
        public int RecoveryTimerInterval { get; set; }
    }
}
