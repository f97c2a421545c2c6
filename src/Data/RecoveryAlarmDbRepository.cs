/*
 * Recovery alarm repository whose behavior all comes from Repository<RecoveryAlarmDb>;
 * constructing it forwards the context and runs the base EnsureCreated check.
 */
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Data;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data
{
    public class RecoveryAlarmDbRepository : Repository<RecoveryAlarmDb>, IRecoveryAlarmDbRepository
    {
        public RecoveryAlarmDbRepository(Ntcip1204AdapterDbContext context)
            : base(context)
        {
        }
    }
}
