namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp
{
    using System.Collections.Generic;

    /// <summary>
    /// Interface IRetryOnFailService services.
    /// </summary>
    internal interface IRetryOnFailService
    {
        /// <summary>
        /// Set value to be saved.
        /// </summary>
        /// <param name="oidName">OID variable to be saved.</param>
        /// <param name="oidValue">OID variable to be saved.</param>
        void AddVariableForGet(string oidName, string oidValue);

        /// <summary>
        /// Set value to be saved.
        /// </summary>
        /// <param name="oidValue">OID variable to be saved.</param>
        /// <param name="value">OID value to be saved.</param>
        void AddVariableForSet(string oidValue, object value);

        /// <summary>
        /// Get method.
        /// </summary>
        /// <returns>OidName and value pairs.</returns>
        Dictionary<string, object> Get();

        /// <summary>
        /// Set method.
        /// </summary>
        /// <returns>(succeeded).</returns>
        bool? Set();
    }
}
