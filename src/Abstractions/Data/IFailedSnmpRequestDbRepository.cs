/*
 * Repository for failed SNMP request records that adds an upsert, a solve step addressed by asset
 * and OID name, and a post-send update.
 */
using System.Threading.Tasks;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Data
{
    public interface IFailedSnmpRequestDbRepository : IRepository<FailedSnmpRequestDb>
    {
        public Task CreateOrUpdate(FailedSnmpRequestDb failedSnmpRequest);
        public Task SetAsSolved(string associatedAsset, string oidName);
        public Task UpdateAfterSending();
    }
}
