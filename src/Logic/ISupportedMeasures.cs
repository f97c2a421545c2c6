namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Logic
{
    /// <summary>
    /// SupportedMeasures interface.
    /// </summary>
    public interface ISupportedMeasures
    {
        /// <summary>
        /// Verify if specific host is supported.
        /// </summary>
        /// <returns>Indicates whether the host is supported.</returns>
        bool IsHostSupported(string host);

        /// <summary>
        /// Verify if specific measure is supported.
        /// </summary>
        /// <returns>Indicates whether the measure is supported.</returns>
        bool IsMeasureSupported(string host, string oid);
    }
}
