/*
 * Holds string constants: a few keys and a protocol value for call parameters, then a list of
 * measure names whose string values each match their identifier exactly. Because these are const
 * fields, their values are copied into every assembly that compiles against them. A changed value
 * therefore reaches callers only after those callers are rebuilt.
 */
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Logic
{
    /// <summary>
    /// Calls parameters.
    /// </summary>
    public static class ConstantsParameter
    {
        /// <summary>
        /// Address Key value.
        /// </summary>
        public const string AddressKey = "IP_ADDRESS";

        /// <summary>
        /// Port Key value.
        /// </summary>
        public const string PortKey = "SNMP";

        /// <summary>
        /// DetectionUnit Key value.
        /// </summary>
        public const string DetectionUnitKey = "DetectionUnitId";

        /// <summary>
        /// SubSystem Key value.
        /// </summary>
        public const string SubSystemKey = "SubSystemId";

        /// <summary>
        /// Protocol Key value.
        /// </summary>
        public const string ProtocolKey = "PROTOCOL_TYPE";

        /// <summary>
        /// Protocol Value value.
        /// </summary>
        public const string ProtocolValue = "NTCIP_1204";

        /// <summary>
        /// The measure names begin here. All are upper case with underscores, while some parameter
        /// keys above mix cases. C# string equality with == is case sensitive, so
        /// "adjacent_snow_depth" would not equal ADJACENT_SNOW_DEPTH.
        /// </summary>
        public const string ADJACENT_SNOW_DEPTH = "ADJACENT_SNOW_DEPTH";

        public const string AMOUNT_OF_ICE = "AMOUNT_OF_ICE";

        public const string AMOUNT_OF_SNOW = "AMOUNT_OF_SNOW";

        public const string ROADWAY_SNOW_PACK_DEPTH = "ROADWAY_SNOW_PACK_DEPTH";
        public const string SNOWFALL_ACCUMULATION_RATE = "SNOWFALL_ACCUMULATION_RATE";
        public const string WATER_DEPTH = "WATER_DEPTH";

        /// <summary>
        /// These are air and atmosphere names. MAXIMUM_TEMPERATURE_PAST_TWENTYFOUR_HOURS has a
        /// counterpart, MINIMUM_TEMPERATURE_PAST_TWENTYFOUR_HOURS, further down as a separate
        /// string.
        /// </summary>
        public const string AIR_TEMPERATURE = "AIR_TEMPERATURE";
        public const string ATMOSPHERIC_PRESSURE = "ATMOSPHERIC_PRESSURE";
        public const string CLOUD_COVER_SITUATION = "CLOUD_COVER_SITUATION";
        public const string DEW_TEMPERATURE = "DEW_TEMPERATURE";
        public const string MAXIMUM_TEMPERATURE_PAST_TWENTYFOUR_HOURS = "MAXIMUM_TEMPERATURE_PAST_TWENTYFOUR_HOURS";

        /// <summary>
        /// PRECIPITATION_ENDTIME joins its last words while PRECIPITATION_START_TIME separates
        /// them, so text built from one pattern would not match both.
        /// </summary>
        public const string PRECIPITATION_ENDTIME = "PRECIPITATION_ENDTIME";
        public const string PRECIPITATION_INDICATOR = "PRECIPITATION_INDICATOR";
        public const string PRECIPITATION_SITUATION = "PRECIPITATION_SITUATION";
        public const string PRECIPITATION_START_TIME = "PRECIPITATION_START_TIME";

        public const string RAINFALL_OR_WATER_EQUIVALENT_OF_SNOW = "RAINFALL_OR_WATER_EQUIVALENT_OF_SNOW";

        /// <summary>
        /// These radiation and sunshine names are each standalone literals; none is built from
        /// another.
        /// </summary>
        public const string SOLAR_RADIATION = "SOLAR_RADIATION";
        public const string TERRESTRIAL_RADIATION = "TERRESTRIAL_RADIATION";
        public const string TOTAL_PRECIPITATION_PAST_ONE_HOUR = "TOTAL_PRECIPITATION_PAST_ONE_HOUR";
        public const string TOTAL_RADIATION = "TOTAL_RADIATION";
        public const string TOTAL_SUN_PAST_TWENTYFOUR_HOURS = "TOTAL_SUN_PAST_TWENTYFOUR_HOURS";
        public const string VISIBILITY = "VISIBILITY";
        public const string VISIBILITY_SITUATION = "VISIBILITY_SITUATION";
        public const string WETBULB_TEMPERATURE = "WETBULB_TEMPERATURE";

        /// <summary>
        /// Wind names come in two families. WIND_SPOT_SPEED and WIND_SENSOR_SPOT_SPEED, and
        /// likewise the gust names, are different strings and never compare equal.
        /// </summary>
        public const string WIND_DIRECTION = "WIND_DIRECTION";
        public const string WIND_GUST_DIRECTION = "WIND_GUST_DIRECTION";
        public const string WIND_GUST_SPEED = "WIND_GUST_SPEED";
        public const string WIND_SITUATION = "WIND_SITUATION";
        public const string WIND_SPEED = "WIND_SPEED";
        public const string WIND_SPOT_DIRECTION = "WIND_SPOT_DIRECTION";
        public const string WIND_SPOT_SPEED = "WIND_SPOT_SPEED";
        /// <summary>
        /// Gas and particle level names follow the wind names.
        /// </summary>
        public const string CO_LEVEL = "CO_LEVEL";
        public const string CO2_LEVEL = "CO2_LEVEL";
        public const string NO_LEVEL = "NO_LEVEL";
        public const string NO2_LEVEL = "NO2_LEVEL";
        public const string OZONE = "OZONE";
        public const string PM10 = "PM10";
        public const string SO2_LEVEL = "SO2_LEVEL";
        public const string MINIMUM_TEMPERATURE_PAST_TWENTYFOUR_HOURS = "MINIMUM_TEMPERATURE_PAST_TWENTYFOUR_HOURS";
        public const string RELATIVE_HUMIDITY = "RELATIVE_HUMIDITY";
        public const string WIND_SENSOR_AVG_DIRECTION = "WIND_SENSOR_AVG_DIRECTION";
        public const string WIND_SENSOR_AVG_SPEED = "WIND_SENSOR_AVG_SPEED";
        public const string WIND_SENSOR_SPOT_SPEED = "WIND_SENSOR_SPOT_SPEED";
        public const string WIND_SENSOR_GUST_SPEED = "WIND_SENSOR_GUST_SPEED";
        public const string WIND_SENSOR_GUST_DIRECTION = "WIND_SENSOR_GUST_DIRECTION";

        /// <summary>
        /// The three, six, twelve and twenty-four hour totals extend
        /// TOTAL_PRECIPITATION_PAST_ONE_HOUR above, with each period as its own name.
        /// </summary>
        public const string SURFACE_CONDUCTIVITY = "SURFACE_CONDUCTIVITY";
        public const string TOTAL_PRECIPITATION_PAST_THREE_HOURS = "TOTAL_PRECIPITATION_PAST_THREE_HOURS";
        public const string TOTAL_PRECIPITATION_PAST_SIX_HOURS = "TOTAL_PRECIPITATION_PAST_SIX_HOURS";
        public const string TOTAL_PRECIPITATION_PAST_TWELVE_HOURS = "TOTAL_PRECIPITATION_PAST_TWELVE_HOURS";
        public const string TOTAL_PRECIPITATION_PAST_TWENTYFOUR_HOURS = "TOTAL_PRECIPITATION_PAST_TWENTYFOUR_HOURS";
        public const string PAVEMENT_ELEVATION = "PAVEMENT_ELEVATION";
        public const string PAVEMENT_EXPOSURE = "PAVEMENT_EXPOSURE";
        public const string SURFACE_TEMPERATURE = "SURFACE_TEMPERATURE";
        public const string PAVEMENT_TEMPERATURE = "PAVEMENT_TEMPERATURE";

        /// <summary>
        /// ESSSURFACE_CONDUCTIVITY_V2 differs from SURFACE_CONDUCTIVITY, so the two never compare
        /// equal.
        /// </summary>
        public const string ESSSURFACE_CONDUCTIVITY_V2 = "ESSSURFACE_CONDUCTIVITY_V2";
        public const string SURFACE_SALINITY = "SURFACE_SALINITY";
        public const string SURFACE_FREEZING_POINT = "SURFACE_FREEZING_POINT";
        public const string SURFACE_BLACK_ICE_SIGNAL = "SURFACE_BLACK_ICE_SIGNAL";

        /// <summary>
        /// This is the last measure name. A name added after it keeps the pattern only if its
        /// string equals its identifier.
        /// </summary>
        public const string SURFACE_ICE_OR_WATER_DEPTH = "SURFACE_ICE_OR_WATER_DEPTH";
    }
}
