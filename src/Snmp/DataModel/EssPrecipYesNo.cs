/*
 * Names three codes: 1 precipitation, 2 none, 3 error; 0 matches no member.
 */
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp.DataModel
{
    public enum EssPrecipYesNo
    {
        precip = 1,
        noPrecip = 2,
        error = 3
    }
}
