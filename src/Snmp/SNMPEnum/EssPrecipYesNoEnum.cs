/*
 * Precipitation presence as 1, 2 or 3; 0 has no name.
 */
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp.SNMPEnum
{
    public enum EssPrecipYesNoEnum
    {
        precip = 1,
        noPrecip = 2,
        error = 3
    }
}
