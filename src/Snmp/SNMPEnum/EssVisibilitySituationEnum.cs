/*
 * Visibility situations numbered 1 to 12: 1 and 2 are other and unknown, 3 is clear, and the rest
 * name obstructions.
 */
#pragma warning disable 1591
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp.SNMPEnum
{
    public enum EssVisibilitySituationEnum
    {
        other = 1,
        unknown = 2,
        clear = 3,
        fogNotPatchy = 4,
        patchyFog = 5,
        blowingSnow = 6,
        smoke = 7,
        seaSpray = 8,
        vehicleSpray = 9,
        blowingDustOrSand = 10,
        sunGlare = 11,
        swarmsOfInsects = 12
    }
}
