namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Config
{
    using Braroro.Elvovia.TC.Libs.Abstractions.Config;
    using Braroro.Elvovia.TC.Libs.Abstractions.Lextm.SharpSnmpLib.SnmpClient;

    /// <summary>
    /// Connection configuration properties interface.
    /// </summary>
    public interface IConnectionConfig
    {
        /// <summary>
        /// Gets interval time between get attempts for getting a variable value from a device.
        /// </summary>
        int GetIntervalAmongAttempts { get; }

        /// <summary>
        /// Gets the number of attempts for getting a variable value from a device.
        /// </summary>
        int GetAttemptsNumber { get; }
        
        /// <summary>
        /// Gets interval time between get attempts for setting a variable value to/in a device.
        /// </summary>
        int SetIntervalAmongAttempts { get; }

        /// <summary>
        /// Gets the number of attempts for setting a variable value to/in a device.
        /// </summary>
        int SetAttemptsNumber { get; }

        /// <summary>
        /// Gets Community.
        /// </summary>
        string Community { get; }

        /// <summary>
        /// Gets SNMP Subsystem Id.
        /// </summary>
        string SubSystemId { get; }

        /// <summary>
        /// Gets Protocol Version.
        /// </summary>
        VersionCode Version { get; }

        /// <summary>
        /// Gets Retries.
        /// </summary>
        int Retry { get; }

        /// <summary>
        /// Gets Timeout.
        /// </summary>
        int Timeout { get; }
        
        /// <summary>
        /// Gets MaxRepetitions.
        /// </summary>
        int MaxRepetitions { get; }
    }

    /// <summary>
    /// Connection configuration properties.
    /// </summary>
    [ConfigSection("SnmpConnection")]
    public class ConnectionConfig : IConnectionConfig
    {
        /// <inheritdoc/>
        public int GetIntervalAmongAttempts { get; set; }

        /// <inheritdoc/>
        public int GetAttemptsNumber { get; set; }
        
        /// <inheritdoc/>
        public int SetIntervalAmongAttempts { get; set; }

        /// <inheritdoc/>
        public int SetAttemptsNumber { get; set; }

        /// <inheritdoc/>
        public string Community { get; set; }

        /// <inheritdoc/>
        public string SubSystemId { get; set; }

        /// <inheritdoc/>
        public VersionCode Version { get; set; }

        /// <inheritdoc/>
        public int Retry { get; set; }

        /// <inheritdoc/>
        public int Timeout { get; set; }
        
        /// <inheritdoc/>
        public int MaxRepetitions { get; set; }
    }
}
