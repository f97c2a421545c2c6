/*
 * Pavement surface states 1 to 14, running from other and error through moisture, ice and snow
 * warnings and watches to dew and frost cases; 0 is unnamed.
 */
#pragma warning disable 1591
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp.SNMPEnum
{
    public enum EssSurfaceStatusEnum
    {
        other = 1,
        error = 2,
        dry = 3,
        traceMoisture = 4,
        wet = 5,
        chemicallyWet = 6,
        iceWarning = 7,
        iceWatch = 8,
        snowWarning = 9,
        snowWatch = 10,
        absorption = 11,
        dew = 12,
        frost = 13,
        absorptionAtDewpoint = 14
    }
 }
