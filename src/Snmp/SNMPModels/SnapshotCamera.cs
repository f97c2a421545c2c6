/*
 * Snapshot file name and image payload, the payload typed only as object.
 */
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp.SNMPModels
{
    public class SnapshotCamera
    {
        public string Filename { get; set; }
        public object Image { get; set; }
    }
}
