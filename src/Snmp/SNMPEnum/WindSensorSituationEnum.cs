/*
 * Wind sensor situations 1 to 12, identical in names and numbers to EssWindSituationEnum; 0 has no
 * name.
 */
#pragma warning disable 1591
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp.SNMPEnum
{
    public enum WindSensorSituationEnum
    {
        
        other = 1,
        unknown = 2,
        calm = 3,
        lightBreeze = 4,
        moderateBreeze = 5,
        strongBreeze = 6,
        gale = 7,
        moderateGale = 8,
        strongGale = 9,
        stormWinds = 10,
        hurricaneForceWinds = 11,
        gustyWinds = 12
    }
}
