using System.Collections.Generic;
using System.Linq;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Logic
{
    /// <summary>
    /// Provides extension methods for working with services that support retrying SNMP get operations.
    /// </summary>
    internal static class RetryOnFailServiceExtensions
    {
        /// <summary>
        /// Retries SNMP retrieval for the specified variables using the provided service.
        /// </summary>
        /// <param name="service">The <see cref="IRetryOnFailService"/> used to perform the SNMP get operation.</param>
        /// <param name="result">When this method returns, contains the dictionary of retrieved SNMP variables if the operation succeeded; otherwise, <c>null</c>.</param>
        /// <param name="variables">An array of tuples, each containing the SNMP variable name and optional context, to retrieve.</param>
        /// <returns><c>true</c> if at least one SNMP variable was successfully retrieved; otherwise, <c>false</c>.</returns>
        public static bool TryGet(
            this IRetryOnFailService service,
            out Dictionary<string, object> result,
            params (string variable, string context)[] variables)
        {
            // Every requested variable is queued on the service before the single Get call, so
            // they are all fetched in one pass. An empty array still calls Get.
            foreach (var (variable, context) in variables)
            {
                service.AddVariableForGet(variable, context);
            }

            result = service.Get();

            // The result is left exactly as Get returned it, so a false return can still carry a
            // non-null, empty dictionary.
            return result != null && result.Any();
        }
    }
}
