using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;
using System.Threading.Tasks;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data
{
    /// <summary>
    /// Interface IFailedSnmpRequestDb repository.
    /// </summary>
    public interface IFailedSnmpRequestDbRepository : IRepository<FailedSnmpRequestDb>
    {
        /// <summary>
        /// Creates or updates.
        /// </summary>
        /// <param name="failedSnmpRequest">The failed snmp request to cerate or update.</param>
        Task CreateOrUpdate(FailedSnmpRequestDb failedSnmpRequest);

        /// <summary>
        /// Marks the alarm as solved.
        /// </summary>
        /// <param name="associatedAsset">The alarm asset.</param>
        /// <param name="oidName">The alarm oid name.</param>
        Task SetAsSolved(string associatedAsset, string oidName);

        /// <summary>
        /// Updates after sending.
        /// </summary>
        Task UpdateAfterSending();
    }
}
