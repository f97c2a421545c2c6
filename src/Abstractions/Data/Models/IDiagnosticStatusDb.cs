/*
 * Diagnostic status record in which Status alone has a setter, so it is the only member that can
 * be changed through this interface.
 */
using System;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Data.Models
{
    public interface IDiagnosticStatusDb
    {
        public int Id { get; }
        public DateTime StatusTime { get; }
        public string UId { get; }
        public int Status { get; set; }
    }
}
