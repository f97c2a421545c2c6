/*
 * Black-ice signal states numbered 1 to 4, so zero names no member.
 */
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp.SNMPEnum
{
    //Essential Datatype
    public enum EssSurfaceBlackIceSignal
    {
        other = 1,
        noIce = 2,
        blackIce = 3,
        detectorError = 4
    }
}
