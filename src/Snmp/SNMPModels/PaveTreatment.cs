/*
 * Stationary pavement treatment configuration: its treatment entries, signal duration and
 * monitoring detector string, read back as one object.
 */
using System.Collections.Generic;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp.SNMPModels
{
    public class PaveTreatment
    {
        
        public List<PavementTreatmentEntry> TreatmentConfigurationEntries { get; set; }
        public int PtsSignalDuration { get; set; }
        public string PtsMonitoringDetectors { get; set; }

    }
}
