namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Config
{
    using Braroro.Elvovia.TC.Libs.Abstractions.SnmpClient;

    /// <summary>
    /// SnmpClient configuration properties interface.
    /// </summary>
    public interface ISnmpClientConfig
    {
        /// <summary>
        /// Gets Community.
        /// </summary>
        string Community { get; }

        /// <summary>
        /// Gets Version.
        /// </summary>
        SnmpVersion Version { get; }
    }

    /// <summary>
    /// SnmpClient configuration properties.
    /// </summary>
    public class SnmpClientConfig : ISnmpClientConfig
    {
        /// <inheritdoc/>
        public string Community { get; set; }

        /// <inheritdoc/>
        public SnmpVersion Version { get; set; }
    }
}
