/*
 * Names cloud-cover codes 1 to 5; the default value 0 matches no member.
 */
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp.DataModel
{
    public enum EssCloudSituation
    {
        overcast = 1,
        cloudy = 2,
        partlyCloudy = 3,
        mostlyClear = 4,
        clear = 5
    }
}
