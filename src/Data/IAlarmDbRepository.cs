using System.Collections.Generic;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data
{
    /// <summary>
    /// Interface IAlarmDb repository.
    /// </summary>
    public interface IAlarmDbRepository : IRepository<AlarmDb>
    {
        /// <summary>
        /// Updates after sending.
        /// </summary>
        /// <param name="uidToUpdate">uidToUpdate.</param>
        void UpdateAfterSending(Dictionary<string, string> uidToUpdate);

        /// <summary>
        /// Update alarms.
        /// </summary>
        /// <param name="alarms">Alarms to update.</param>
        void Update(List<AlarmDb> alarms);
    }
}
