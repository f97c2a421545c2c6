namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Config
{
    /// <summary>
    /// Alarm Group Measures Configuration properties interface.
    /// </summary>
    public interface IAlarmGroupMeasuresConfig
    {
        /// <summary>
        /// MeasureName.
        /// </summary>
        string MeasureName { get; }

        /// <summary>
        /// MeasureOIDValue.
        /// </summary>
        string MeasureOIDValue { get; }

        /// <summary>
        /// MeasureUnit.
        /// </summary>
        string MeasureUnit { get; }
    }
    
    /// <summary>
    /// Alarm Group Measures Configuration properties.
    /// </summary>
    public class AlarmGroupMeasuresConfig : IAlarmGroupMeasuresConfig
    {
        /// <summary>
        /// Group Name (Group Key).
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// Measure Name.
        /// </summary>
        public string MeasureName { get; set; }
        
        /// <summary>
        /// Measure OID Value.
        /// </summary>
        public string MeasureOIDValue { get; set; }

        /// <summary>
        /// Measure Unit.
        /// </summary>
        public string MeasureUnit { get; set; }
    }
}
