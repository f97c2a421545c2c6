/*
 * Configuration of one snapshot camera row: its index, description, file name and storage path.
 */
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp.SNMPModels
{
    public class SnapshotCameraEntry
    {
        public int EssSnapshotCameraIndex { get; set; }
        public string EssSnapshotCameraDescription { get; set; }
        public string EssSnapshotCameraFilename { get; set; }
        public string EssSnapshotCameraStoragePath { get; set; }
    }
}
