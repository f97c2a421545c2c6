/*
 * Alarm repository extended with UpdateAfterSending, which takes a whole string-to-string
 * dictionary in one call.
 */
using System.Collections.Generic;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Data
{
    public interface IAlarmDbRepository : IRepository<AlarmDb>
    {
        public void UpdateAfterSending(Dictionary<string, string> uidToUpdate);
    }
}
