/*
 * One pavement treatment row: its index, product type, product form and percent product mix, all
 * raw integers.
 */
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp.SNMPModels
{
    public class PavementTreatmentEntry
    {
        public int EssPavementTreatmentIndex { get; set; }
        public int EssPaveTreatProductType { get; set; }
        public int EssPaveTreatProductForm { get; set; }
        public int EssPercentProductMix { get; set; }
    }
}
