/*
 * Contract for the SNMP operations against a sensor station: snapshot camera capture and
 * retrieval, pavement treatment and ice detection setup, and readings of icing, precipitation,
 * solar radiation and pavement surface state. The configure methods return bool? and the capture
 * returns int?, so callers must handle null as an outcome distinct from true, false or a number.
 */
using System.Collections.Generic;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp.SNMPModels;
using Ntcip1204Adapter.SnmpWrapper.SnmpEntries;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Snmp
{
    public interface ISnmpClientNtcip1204
    {
        public int? CaptureSnapshotCamera(int essSnapshotCameraIndex);
        public SnapshotCamera RetrieveSnapshot(int essSnapshotCameraIndex);

        public PaveTreatment RetrieveStationaryPavementTreatmentConfiguration();
        public IcingConditions RetrieveIcingConditionsPassive(int essPavementSensorIndex);
        /// <summary>
        /// Takes a treatment list, a signal duration and a detector string, mirroring the three
        /// members that PaveTreatment carries when the configuration is read back.
        /// </summary>
        public bool? ConfigureStationaryPavementTreatmentSystem(List<PavementTreatmentEntry> treatments, int signalDuration, string monitoringDetectors);
        public bool? ConfigurePassiveIceDetectionLogic(List<PavementTreatmentEntry> treatments);

        public bool? ConfigureMobilePavementTreatmentSystem(List<PavementTreatmentEntry> values, int essPaveTreatmentAmount, int essPaveTreatmentWidth);

        public bool? ConfigureSnapshotCamera(int essSnapshotCameraIndex, string essSnapshotCameraDescription, string essSnapshotCameraFilename);

        public List<SnapshotCameraEntry> RetrieveSnapshotCameraConfiguration();

        public NtcipPrecipitation RetrievePrecipitationPresence();

        public BufrRadiation RetrieveSolarRadiation();

        public PavementSensorEntry RetrievePavementSurfaceCondition(int pavementSensorIndex);

        public PavementSensorEntry RetrieveIcingConditionsActive(int pavementSensorIndex);
    }
}
