/*
 * Cloud cover levels numbered 1 to 5, from overcast to clear; 0 has no name.
 */
#pragma warning disable 1591
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp.SNMPEnum
{
    public enum EssCloudSituationEnum
    {
        overcast = 1,
        cloudy = 2,
        partlyCloudy = 3,
        mostlyClear = 4,
        clear = 5
    }
}
