/*
 * Tracks failed SNMP requests so that an asset and OID name have at most one open request, with
 * RequestError moving from New to Sent to Solved. CreateOrUpdate either refreshes an open New or
 * Sent request, or adds a new one and prunes duplicates. SetAsSolved closes the open request, and
 * UpdateAfterSending marks New requests Sent and deletes Solved ones.
 */
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data
{
    using Braroro.Elvovia.TC.Libs.Abstractions;
    using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;
    using System.Linq;
    using System.Threading.Tasks;

    public class FailedSnmpRequestDbRepository : Repository<FailedSnmpRequestDb>, IFailedSnmpRequestDbRepository, Abstractions.Data.IFailedSnmpRequestDbRepository
    {
        public FailedSnmpRequestDbRepository(Ntcip1204AdapterDbContext context) : base(context) { }

        public async Task CreateOrUpdate(FailedSnmpRequestDb failedSnmpRequest)
        {
            var existingRequest = GetAll().FirstOrDefault(f => f.OidName == failedSnmpRequest.OidName && f.AssociatedAsset == failedSnmpRequest.AssociatedAsset && f.RequestError != RequestError.Solved);

            // An open request in New or Sent only gets its StartTime refreshed. With no open
            // request, or an open one in another state, a new row is created.
            if (existingRequest != null && (existingRequest.RequestError == RequestError.New || existingRequest.RequestError == RequestError.Sent))
            {
                existingRequest.StartTime = failedSnmpRequest.StartTime;
                context.Update(existingRequest);
                await context.SaveChangesAsync();
            }
            else
            {
                await Create(failedSnmpRequest);
                // Keeps the first row of each asset, OID name and state group and deletes the
                // rest. For example, two Solved rows for the same asset and OID collapse to one.
                var solved = GetAll().ToList().
                    GroupBy(r => new
                    {
                        r.AssociatedAsset,
                        r.OidName,
                        r.RequestError
                    }).
                    Select(e => e.First()).
                    ToList();

                var toDelete = GetAll().ToList().Except(solved);
                await Delete(toDelete);
            }
        }

        public async Task SetAsSolved(string associatedAsset, string oidName)
        {
            // Only the first open match is closed, and if there is none the call does nothing.
            var existingRequest = GetAll().FirstOrDefault(f => f.OidName == oidName && f.AssociatedAsset == associatedAsset && f.RequestError != RequestError.Solved);
            if (existingRequest != null)
            {
                existingRequest.RequestError = RequestError.Solved;
                existingRequest.EndTime = Clock.Now;
                context.Update(existingRequest);
                await context.SaveChangesAsync();
            }
        }

        public async Task UpdateAfterSending()
        {
            foreach (var request in GetAll().Where(a => a.RequestError == RequestError.New).ToList())
            {
                request.RequestError = RequestError.Sent;
                context.Update(request);
            }
            await Delete(GetAll().Where(a => a.RequestError == RequestError.Solved).ToList());
        }
    }
}
