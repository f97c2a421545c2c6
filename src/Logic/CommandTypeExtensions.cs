/*
 * Maps each supported CommandType to a descriptor holding a name, an SNMP OID, the name of a
 * sensor index object or null, an optional response type and a request name. GetRequest is a plain
 * switch with no shared state, so it returns the same tuple on every call for a given value.
 * Entries whose OID ends in ".0" address scalar instances and carry a null index. Entries without
 * that suffix are table columns and name the index object through one of the class constants.
 */
using System;

using Braroro.Elvovia.TC.Libs.DataModels;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Logic
{
    internal static class CommandTypeExtensions
    {
        /// <summary>
        /// The four constants are returned as the index element of the tuple and are not appended
        /// to the OID here. They are passed on verbatim, so any code matching them must use this
        /// exact text.
        /// </summary>
        private const string PavementSensor = "essPavementSensorIndex";
        /// <summary>
        /// Index name returned for every entry in the wind sensor table.
        /// </summary>
        private const string WindSensor = "windSensorIndex";
        /// <summary>
        /// Index name returned only for the water level sensor reading.
        /// </summary>
        private const string WaterLevelSensor = "waterLevelSensorIndex";
        /// <summary>
        /// Index name returned only for ESS_AIR_TEMPERATURE.
        /// </summary>
        private const string TemperatureSensor = "essTemperatureSesorIndex";

        /// <summary>
        /// Every path either returns a fully populated tuple or throws, so callers never receive a
        /// default tuple. The element names let callers write result.oid or result.index instead of
        /// Item2 or Item3.
        /// </summary>
        public static (string name, string oid, string index, Type response, string request) GetRequest(this CommandType commandType)
        {
            // Each case returns directly, so the order of the cases does not affect the result.
            switch (commandType)
            {
                // This is a scalar entry: the OID ends in ".0", and both index and response are
                // null, which is the pattern most entries follow.
                case CommandType.ESS_ADJACENT_SNOW_DEPTH: return (name: "EssAdjacentSnowDepth", oid: "1.3.6.1.4.1.1206.4.2.5.2.6.2.0", index: null, response: null, request: "EssGetAdjacentSnowDepth");
                // This is a table column: the OID has no ".0" suffix and the index is
                // TemperatureSensor, so a row instance has to be supplied from outside this
                // method.
                case CommandType.ESS_AIR_TEMPERATURE: return (name: "EssAirTemperature", oid: "1.3.6.1.4.1.1206.4.2.5.2.5.2.1.3", index: TemperatureSensor, response: null, request: "EssGetAirTemperature");
                case CommandType.ESS_ATMOSPHERIC_PRESSURE: return (name: "EssAtmosphericPressure", oid: "1.3.6.1.4.1.1206.4.2.5.1.7.4.0", index: null, response: null, request: "EssGetAtmosphericPressure");
                case CommandType.ESS_AVG_WIND_DIRECTION: return (name: "EssAvgWindDirection", oid: "1.3.6.1.4.1.1206.4.2.5.1.11.1.0", index: null, response: null, request: "EssGetAvgWindDirection");
                case CommandType.ESS_AVG_WIND_SPEED: return (name: "EssAvgWindSpeed", oid: "1.3.6.1.4.1.1206.4.2.5.1.11.2.0", index: null, response: null, request: "EssGetAvgWindSpeed");
                // A non-null response type marks the entries whose value is read through a
                // dedicated type. Here that type is EssCloudSituation, and the same holds for the
                // other "Situation" entries and ESS_PRECIP_YES_NO.
                case CommandType.ESS_CLOUD_SITUATION: return (name: "EssCloudSituation", oid: "1.3.6.1.4.1.1206.4.2.5.2.7.1.0", index: null, response: typeof(Snmp.DataModel.EssCloudSituation), request: "EssGetCloudSituation");
                // The gas readings ESS_CO, ESS_CO2, ESS_NO, ESS_NO2, ESS_O3, ESS_SO2 and ESS_PM10
                // share one OID prefix and differ only in the next-to-last arc. All of them are
                // scalar.
                case CommandType.ESS_CO: return (name: "EssCO", oid: "1.3.6.1.4.1.1206.4.2.5.2.12.1.0", index: null, response: null, request: "EssGetCo");
                case CommandType.ESS_CO2: return (name: "EssCO2", oid: "1.3.6.1.4.1.1206.4.2.5.2.12.2.0", index: null, response: null, request: "EssGetCo2");
                case CommandType.ESS_DEWPOINT_TEMP: return (name: "EssDewpointTemp", oid: "1.3.6.1.4.1.1206.4.2.5.2.5.4.0", index: null, response: null, request: "EssGetDewpointTemp");
                case CommandType.ESS_ICE_THICKNESS: return (name: "EssIceThickness", oid: "1.3.6.1.4.1.1206.4.2.5.2.6.7.0", index: null, response: null, request: "EssGetIceThickness");
                case CommandType.ESS_INSTANTANEOUS_SOLAR_RADIATION: return (name: "EssInstantaneousSolarRadiation", oid: "1.3.6.1.4.1.1206.4.2.5.1.14.18.0", index: null, response: null, request: "EssGetInstantaneousSolarRadiation");
                case CommandType.ESS_INSTANTANEOUS_TERRESTRIAL_RADIATION: return (name: "EssInstantaneousTerrestrialRadiation", oid: "1.3.6.1.4.1.1206.4.2.5.1.14.17.0", index: null, response: null, request: "EssGetInstantaneousTerrestrialRadiation");
                // The min, max, dewpoint and wetbulb temperatures are scalars. Only air
                // temperature goes through a sensor index.
                case CommandType.ESS_MAX_TEMP: return (name: "EssMaxTemp", oid: "1.3.6.1.4.1.1206.4.2.5.2.5.5.0", index: null, response: null, request: "EssGetMaxTemp");
                case CommandType.ESS_MAX_WIND_GUST_DIR: return (name: "EssMaxWindGustDir", oid: "1.3.6.1.4.1.1206.4.2.5.1.11.43.0", index: null, response: null, request: "EssGetMaxWindGustDir");
                case CommandType.ESS_MAX_WIND_GUST_SPEED: return (name: "EssMaxWindGustSpeed", oid: "1.3.6.1.4.1.1206.4.2.5.1.11.41.0", index: null, response: null, request: "EssGetMaxWindGustSpeed");
                case CommandType.ESS_MIN_TEMP: return (name: "EssMinTemp", oid: "1.3.6.1.4.1.1206.4.2.5.2.5.6.0", index: null, response: null, request: "EssGetMinTemp");
                case CommandType.ESS_NO: return (name: "EssNO", oid: "1.3.6.1.4.1.1206.4.2.5.2.12.3.0", index: null, response: null, request: "EssGetNo");
                case CommandType.ESS_NO2: return (name: "EssNO2", oid: "1.3.6.1.4.1.1206.4.2.5.2.12.4.0", index: null, response: null, request: "EssGetNo2");
                case CommandType.ESS_O3: return (name: "EssO3", oid: "1.3.6.1.4.1.1206.4.2.5.2.12.6.0", index: null, response: null, request: "EssGetO3");
                // The pavement table entries share one column prefix, differ only in the last arc,
                // and all return PavementSensor as the index.
                case CommandType.ESS_PAVEMENT_ELEVATION: return (name: "EssPavementElevation", oid: "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.4", index: PavementSensor, response: null, request: "EssGetPavementElevation");
                case CommandType.ESS_PAVEMENT_EXPOSURE: return (name: "EssPavementExposure", oid: "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.5", index: PavementSensor, response: null, request: "EssGetPavementExposure");
                case CommandType.ESS_PAVEMENT_TEMPERATURE: return (name: "EssPavementTemperature", oid: "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.9", index: PavementSensor, response: null, request: "EssGetPavementTemperature");
                case CommandType.ESS_PM10: return (name: "EssPM10", oid: "1.3.6.1.4.1.1206.4.2.5.2.12.7.0", index: null, response: null, request: "EssGetPm10");
                // The precipitation totals for one, three, six, twelve and 24 hours use
                // consecutive last arcs under one scalar prefix.
                case CommandType.ESS_PRECIPITATION_24_HOURS: return (name: "EssPrecipitation24Hours", oid: "1.3.6.1.4.1.1206.4.2.5.1.13.23.0", index: null, response: null, request: "EssGetPrecipitation24Hours");
                case CommandType.ESS_PRECIPITATION_END_TIME: return (name: "EssPrecipitationEndTime", oid: "1.3.6.1.4.1.1206.4.2.5.2.6.9.0", index: null, response: null, request: "EssGetPrecipitationEndTime");
                case CommandType.ESS_PRECIPITATION_ONE_HOUR: return (name: "EssPrecipitationOneHour", oid: "1.3.6.1.4.1.1206.4.2.5.1.13.19.0", index: null, response: null, request: "EssGetPrecipitationOneHour");
                case CommandType.ESS_PRECIPITATION_SIXHOURS: return (name: "EssPrecipitationSixHours", oid: "1.3.6.1.4.1.1206.4.2.5.1.13.21.0", index: null, response: null, request: "EssGetPrecipitationSixHours");
                // The precipitation start and end times are scalar entries with no response type.
                case CommandType.ESS_PRECIPITATION_START_TIME: return (name: "EssPrecipitationStartTime", oid: "1.3.6.1.4.1.1206.4.2.5.2.6.8.0", index: null, response: null, request: "EssGetPrecipitationStartTime");
                case CommandType.ESS_PRECIPITATION_THREE_HOURS: return (name: "EssPrecipitationThreeHours", oid: "1.3.6.1.4.1.1206.4.2.5.1.13.20.0", index: null, response: null, request: "EssGetPrecipitationThreeHours");
                case CommandType.ESS_PRECIPITATION_TWELVE_HOURS: return (name: "EssPrecipitationTwelveHours", oid: "1.3.6.1.4.1.1206.4.2.5.1.13.22.0", index: null, response: null, request: "EssGetPrecipitationTwelveHours");
                case CommandType.ESS_PRECIP_RATE: return (name: "EssPrecipRate", oid: "1.3.6.1.4.1.1206.4.2.5.1.13.14.0", index: null, response: null, request: "EssGetPrecipRate");
                // This entry and ESS_PRECIP_YES_NO are scalar but carry a response type, so their
                // values are interpreted through the named types.
                case CommandType.ESS_PRECIP_SITUATION: return (name: "EssPrecipSituation", oid: "1.3.6.1.4.1.1206.4.2.5.2.6.6.0", index: null, response: typeof(Snmp.DataModel.EssPrecipSituation), request: "EssGetPrecipSituation");
                case CommandType.ESS_PRECIP_YES_NO: return (name: "EssPrecipYesNo", oid: "1.3.6.1.4.1.1206.4.2.5.2.6.5.0", index: null, response: typeof(Snmp.DataModel.EssPrecipYesNo), request: "EssGetPrecipYesNo");
                case CommandType.ESS_RELATIVE_HUMIDITY: return (name: "EssRelativeHumidity", oid: "1.3.6.1.4.1.1206.4.2.5.1.13.3.0", index: null, response: null, request: "EssGetRelativeHumidity");
                case CommandType.ESS_ROADWAY_SNOW_DEPTH: return (name: "EssRoadwaySnowDepth", oid: "1.3.6.1.4.1.1206.4.2.5.2.6.3.0", index: null, response: null, request: "EssGetRoadwaySnowDepth");
                case CommandType.ESS_ROADWAY_SNOW_PACK_DEPTH: return (name: "EssRoadwaySnowPackDepth", oid: "1.3.6.1.4.1.1206.4.2.5.2.6.4.0", index: null, response: null, request: "EssGetRoadwaySnowPackDepth");
                case CommandType.ESS_SNOWFALL_ACCUM_RATE: return (name: "EssSnowfallAccumRate", oid: "1.3.6.1.4.1.1206.4.2.5.1.13.15.0", index: null, response: null, request: "EssGetSnowfallAccumRate");
                case CommandType.ESS_SO2: return (name: "EssSO2", oid: "1.3.6.1.4.1.1206.4.2.5.2.12.5.0", index: null, response: null, request: "EssGetSo2");
                case CommandType.ESS_SOLAR_RADIATION: return (name: "EssSolarRadiation", oid: "1.3.6.1.4.1.1206.4.2.5.1.14.24.0", index: null, response: null, request: "EssGetSolarRadiation");
                case CommandType.ESS_SPOT_WIND_DIRECTION: return (name: "EssSpotWindDirection", oid: "1.3.6.1.4.1.1206.4.2.5.2.4.1.0", index: null, response: null, request: "EssGetSpotWindDirection");
                case CommandType.ESS_SPOT_WIND_SPEED: return (name: "EssSpotWindSpeed", oid: "1.3.6.1.4.1.1206.4.2.5.2.4.2.0", index: null, response: null, request: "EssGetSpotWindSpeed");
                // This is the only response type taken from the Snmp.SNMPEnum namespace. The other
                // response types come from Snmp.DataModel.
                case CommandType.ESS_SURFACE_BLACK_ICE_SIGNAL: return (name: "EssSurfaceBlackIceSignal", oid: "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.14", index: PavementSensor, response: typeof(Snmp.SNMPEnum.EssSurfaceBlackIceSignal), request: "EssGetSurfaceBlackIceSignal");
                case CommandType.ESS_SURFACE_CONDUCTIVITY: return (name: "EssSurfaceConductivity", oid: "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.12", index: PavementSensor, response: null, request: "EssGetSurfaceConductivity");
                // This has its own column, distinct from ESS_SURFACE_CONDUCTIVITY, so the two
                // commands read different objects.
                case CommandType.ESS_SURFACE_CONDUCTIVITY_V2: return (name: "EssSurfaceConductivityV2", oid: "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.17", index: PavementSensor, response: null, request: "EssGetSurfaceConductivityV2");
                case CommandType.ESS_SURFACE_FREEZE_POINT: return (name: "EssSurfaceFreezePoint", oid: "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.13", index: PavementSensor, response: null, request: "EssGetSurfaceFreezePoint");
                case CommandType.ESS_SURFACE_ICE_OR_WATER_DEPTH: return (name: "EssSurfaceIceOrWaterDepth", oid: "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.16", index: PavementSensor, response: null, request: "EssGetSurfaceIceOrWaterDepth");
                case CommandType.ESS_SURFACE_SALINITY: return (name: "EssSurfaceSalinity", oid: "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.11", index: PavementSensor, response: null, request: "EssGetSurfaceSalinity");
                // This is the only pavement table entry with a response type, EssSurfaceStatus.
                case CommandType.ESS_SURFACE_STATUS: return (name: "EssSurfaceStatus", oid: "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.7", index: PavementSensor, response: typeof(Snmp.DataModel.EssSurfaceStatus), request: "EssGetSurfaceStatus");
                case CommandType.ESS_SURFACE_TEMPERATURE: return (name: "EssSurfaceTemperature", oid: "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.8", index: PavementSensor, response: null, request: "EssGetSurfaceTemperature");
                case CommandType.ESS_SURFACE_WATER_DEPTH: return (name: "EssSurfaceWaterDepth", oid: "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.10", index: PavementSensor, response: null, request: "EssGetSurfaceWaterDepth");
                case CommandType.ESS_TOTAL_RADIATION: return (name: "EssTotalRadiation", oid: "1.3.6.1.4.1.1206.4.2.5.1.14.25.0", index: null, response: null, request: "EssGetTotalRadiation");
                case CommandType.ESS_TOTAL_SUN: return (name: "EssTotalSun", oid: "1.3.6.1.4.1.1206.4.2.5.1.14.31.0", index: null, response: null, request: "EssGetTotalSun");
                case CommandType.ESS_VISIBILITY: return (name: "EssVisibility", oid: "1.3.6.1.4.1.1206.4.2.5.2.8.1.0", index: null, response: null, request: "EssGetVisibility");
                // Both visibility entries are scalar. Only the situation entry has a response
                // type.
                case CommandType.ESS_VISIBILITY_SITUATION: return (name: "EssVisibilitySituation", oid: "1.3.6.1.4.1.1206.4.2.5.2.8.3.0", index: null, response: typeof(Snmp.DataModel.EssVisibilitySituation), request: "EssGetVisibilitySituation");
                case CommandType.ESS_WATER_DEPTH: return (name: "EssWaterDepth", oid: "1.3.6.1.4.1.1206.4.2.5.2.6.1.0", index: null, response: null, request: "EssGetWaterDepth");
                // This name has no "Ess" prefix, like the wind sensor table names below, and it is
                // the only entry that uses WaterLevelSensor.
                case CommandType.ESS_WATER_LEVEL_SENSOR_READING: return (name: "WaterLevelSensorReading", oid: "1.3.6.1.4.1.1206.4.2.5.2.6.12.1.2", index: WaterLevelSensor, response: null, request: "EssGetWaterLevelSensorReading");
                case CommandType.ESS_WETBULB_TEMP: return (name: "EssWetbulbTemp", oid: "1.3.6.1.4.1.1206.4.2.5.2.5.3.0", index: null, response: null, request: "EssGetWetbulbTemp");
                // The wind sensor table entries all use WindSensor as their index and share a
                // column prefix that differs from the scalar wind entries at
                // ESS_SPOT_WIND_DIRECTION and ESS_SPOT_WIND_SPEED.
                case CommandType.ESS_WIND_SENSOR_AVG_DIRECTION: return (name: "WindSensorAvgDirection", oid: "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.5", index: WindSensor, response: null, request: "EssGetWindSensorAvgDirection");
                case CommandType.ESS_WIND_SENSOR_AVG_SPEED: return (name: "WindSensorAvgSpeed", oid: "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.4", index: WindSensor, response: null, request: "EssGetWindSensorAvgSpeed");
                // The request strings here and in the next two cases do not follow the "EssGet..."
                // form. They are returned exactly as written, so lookups by request name must
                // match this text.
                case CommandType.ESS_WIND_SENSOR_GUST_DIRECTION: return (name: "WindSensorGustDirection", oid: "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.9", index: WindSensor, response: null, request: "GetWindSensorGustDirectionEss");
                case CommandType.ESS_WIND_SENSOR_GUST_SPEED: return (name: "WindSensorGustSpeed", oid: "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.8", index: WindSensor, response: null, request: "GetGustSpeedEss");
                // This is the only wind sensor table entry with a response type,
                // WindSensorSituation.
                case CommandType.ESS_WIND_SENSOR_SITUATION: return (name: "WindSensorSituation", oid: "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.10", index: WindSensor, response: typeof(Snmp.DataModel.WindSensorSituation), request: "GetWindSensorSituation");
                case CommandType.ESS_WIND_SENSOR_SPOT_DIRECTION: return (name: "WindSensorSpotDirection", oid: "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.7", index: WindSensor, response: null, request: "EssGetWindSensorSpotDirection");
                case CommandType.ESS_WIND_SENSOR_SPOT_SPEED: return (name: "WindSensorSpotSpeed", oid: "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.6", index: WindSensor, response: null, request: "EssGetWindSensorSpotSpeed");
                // This is the scalar wind situation, distinct from the per-sensor
                // WindSensorSituation in the table above.
                case CommandType.ESS_WIND_SITUATION: return (name: "EssWindSituation", oid: "1.3.6.1.4.1.1206.4.2.5.2.4.3.0", index: null, response: typeof(Snmp.DataModel.EssWindSituation), request: "EssGetWindSituation");

                // These five named values share the default branch. They throw ArgumentException
                // with the value in the message, just as any enum value not listed above does,
                // including integers cast to CommandType.
                case CommandType.ESS_MIB_OBJECT:
                case CommandType.ESS_SENSOR_READING:
                case CommandType.ESS_STAND_FOR_ZERO_REQUEST:
                case CommandType.ESS_STATION:
                case CommandType.ESS_STATUS:
                default: throw new ArgumentException($"Invalid value {commandType}", nameof(commandType));
            }
        }
    }
}
