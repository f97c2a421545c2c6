namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Config
{
    using System.Collections.Generic;
    using Braroro.Elvovia.TC.Libs.Abstractions.Config;

    /// <summary>
    /// Alarm Group Configuration properties interface.
    /// </summary>
    public interface IAlarmGroupConfig
    {
        /// <summary>
        /// AlarmGroupMeasures.
        /// </summary>
        List<AlarmGroupMeasuresConfig> AlarmGroupMeasures { get; }
    }

    /// <summary>
    /// Alarm Group Configuration properties.
    /// </summary>
    [ConfigSection("AlarmGroups")]
    public class AlarmGroupConfig : IAlarmGroupConfig
    {
        /// <summary>
        /// AlarmGroupMeasures.
        /// </summary>
        public List<AlarmGroupMeasuresConfig> AlarmGroupMeasures { get; set; }
    }
}
