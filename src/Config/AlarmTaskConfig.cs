using Braroro.Elvovia.TC.Libs.Abstractions.Config;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Config
{
    /// <summary>
    /// Interface for store and send alarms task configuration.
    /// </summary>
    public interface IAlarmTaskConfig
    {
        /// <summary>
        /// Flag for indicating if alarms store and send is enabled.
        /// </summary>
        bool Enabled { get; }

        /// <summary>
        /// Outcoming queue name.
        /// </summary>
        string OutcomingQueue { get; }

        /// <summary>
        /// Send timer interval.
        /// </summary>
        int SendTimerInterval { get; }

        /// <summary>
        /// Store timer interval.
        /// </summary>
        int StoreTimerInterval { get; }
    }

    /// <summary>
    /// Store and send alarms task configuration implementation.
    /// </summary>
    [ConfigSection("TaskAlarm")]
    public class AlarmTaskConfig : IAlarmTaskConfig
    {
        /// <inheritdoc />
        public bool Enabled { get; set; }

        /// <inheritdoc />
        public string OutcomingQueue { get; set; }

        /// <inheritdoc />
        public int SendTimerInterval { get; set; }

        /// <inheritdoc />
        public int StoreTimerInterval { get; set; }
    }
}
