/*
 * Read-only shape of a failed SNMP request: asset, OID name, description, request error and start
 * time, with a nullable EndTime so a record may lack one.
 */
using System;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Data.Models
{
    public interface IFailedSnmpRequestDb
    {
        public int Id { get; }
        public string AssociatedAsset { get; }
        public string Description { get; }
        public string OidName { get; }
        public DateTime StartTime { get; }
        public DateTime? EndTime { get; }
        public RequestError RequestError { get; }
    }
}
