/*
 * Integer-backed enums for weather and surface situations, each numbered explicitly from 1, so the
 * underlying numbers stay fixed whatever the member order.
 */
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp.DataModel
{
    #region Essential Datatype
    /// <summary>
    /// Members start at 1, so default(EssVisibilitySituation) is 0, which names no member; casting
    /// an out-of-range int also gives an unnamed value rather than an error.
    /// </summary>
    public enum EssVisibilitySituation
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
    public enum EssWindSituation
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
    public enum EssSurfaceStatus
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
    /// <summary>
    /// Same names and numbers as EssWindSituation, but a separate type, so converting between the
    /// two needs a cast through int.
    /// </summary>
    public enum WindSensorSituation
    {
		other = 1,
		unknown = 2,
		calm = 3,
		lightBreeze = 4,
		moderateBreeze = 5,
		strongBreeze =6,
        gale = 7,
        moderateGale = 8,
        strongGale = 9,
        stormWinds	 = 10	,
		hurricaneForceWinds = 11,
		gustyWinds = 12,
	} 

    #endregion

}
