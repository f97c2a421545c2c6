/*
 * Black ice signal states numbered 1 to 4; 0 has no name.
 */
#pragma warning disable 1591
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp.SNMPEnum
{
    public enum EssSurfaceBlackIceSignalEnum
    {
        other = 1,
        noIce = 2,
        blackIce = 3,
        detectorError = 4
    }
}
