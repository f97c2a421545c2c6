/*
 * Read-only shape of a stored command response: Uid, message, a status from the shared data
 * models, and parameter rows whose values are raw bytes.
 */
using System.Collections.Generic;
using Braroro.Elvovia.TC.Libs.DataModels;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Data.Models
{
    public interface ICommandResponseDb
    {
        public int Id { get; }
        public string Uid { get; }
        public string Message { get; }
        public ResponseStatusType ResponseStatusType { get; }
        public ICollection<CommandResponseParameterDb> CommandResponseParameters { get; }
    }
}
