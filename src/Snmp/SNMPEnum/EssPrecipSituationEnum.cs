/*
 * Precipitation situations: after other, unknown and none, each kind takes three consecutive
 * values for slight, moderate and heavy, so rain is 10 to 12.
 */
#pragma warning disable 1591
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp.SNMPEnum
{
    public enum EssPrecipSituationEnum
    {
        other = 1,
        unknown = 2,
        noPrecipitation = 3,
        unidentifiedSlight = 4,
        unidentifiedModerate = 5,
        unidentifiedHeavy = 6,
        snowSlight = 7,
        snowModerate = 8,
        snowHeavy = 9,
        rainSlight = 10,
        rainModerate = 11,
        rainHeavy = 12,
        frozenPrecipitationSlight = 13,
        frozenPrecipitationModerate = 14,
        frozenPrecipitationHeavy = 15
    }
}
