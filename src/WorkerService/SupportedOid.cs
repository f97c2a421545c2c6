/*
 * Plain data classes that pair a host with a list of OIDs, each OID flagged as supported or not.
 */
using System.Collections.Generic;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.WorkerService
{
    public class SupportedOid
    {
        public string Oid { get; set; }

        public bool Supported { get; set; }
    }
    public class HostToOIDs
    {
        public string Host { get; set; }
        public List<SupportedOid> OIDs { get; set; }
    }
}
