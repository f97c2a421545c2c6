/*
 * Precipitation presence reading and sensor model information, both held as raw integers.
 */
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp.SNMPModels
{
    public class NtcipPrecipitation
    {
        public int EssPrecipYesNo { get; set; }
        public int PrecipitationSensorModelInformation { get; set; }
    }
}
