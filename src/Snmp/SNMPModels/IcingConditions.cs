/*
 * Groups one pavement sensor reading with the treatment entries that
 * RetrieveIcingConditionsPassive returns.
 */
using System.Collections.Generic;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp.SNMPModels
{
    public class IcingConditions
    {
        public PavementSensorEntry PavementSensorEntry { get; set; }
        public List<PavementTreatmentEntry> PavementTreatmentEntries { get; set; }
    }
}
