/*
 * Repository contract for recovery alarm rows, adding nothing beyond IRepository.
 */
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Data
{
    public interface IRecoveryAlarmDbRepository : IRepository<RecoveryAlarmDb>
    {
    }
}
