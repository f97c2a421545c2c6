/*
 * Translates between SNMP object identifiers and readable names. A fixed table maps each OID
 * string to a name, and a second table built from it maps names back to OIDs. Lookups by OID
 * tolerate one trailing instance index, so a table column read with a row number still resolves to
 * the column's name. Both tables are built once during static initialization and are only read
 * afterwards, so calls share no changing state. Unknown keys return marker strings instead of
 * null, and callers must tell these apart from real names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Braroro.Elvovia.TC.Libs.Abstractions.Logging;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Logic
{
    /// <summary>
    /// After type initialization the class is read-only. If building either table throws, every
    /// later use of the class fails with a TypeInitializationException.
    /// </summary>
    public static class ESSOIDHandler
    {
        /// <summary>
        /// Keys are compared with the default case-sensitive, ordinal string comparer. Scalar
        /// entries are stored with their trailing ".0" instance. Table columns are stored without a
        /// row index and are matched by GetOidDescription after it strips the last segment. A
        /// repeated key in this initializer would throw ArgumentException while the class
        /// initializes.
        /// </summary>
        private static readonly Dictionary<string, string> oidToDescMap = new Dictionary<string, string>
        {
            {"1.3.6.1.4.1.1206.4.2.5.1.7.4.0", "EssAtmosphericPressure"},
            {"1.3.6.1.4.1.1206.4.2.5.2.5.2.1.3", "EssAirTemperature"},
            {"1.3.6.1.4.1.1206.4.2.5.2.5.3.0", "EssWetbulbTemp"},
            {"1.3.6.1.4.1.1206.4.2.5.2.5.4.0", "EssDewpointTemp"},
            {"1.3.6.1.4.1.1206.4.2.5.2.5.5.0", "EssMaxTemp"},
            {"1.3.6.1.4.1.1206.4.2.5.2.5.6.0", "EssMinTemp"},
            {"1.3.6.1.4.1.1206.4.2.5.2.8.1.0", "EssVisibility"},
            {"1.3.6.1.4.1.1206.4.2.5.2.6.3.0", "EssRoadwaySnowDepth"},
            {"1.3.6.1.4.1.1206.4.2.5.1.11.2.0", "EssAvgWindSpeed"},
            {"1.3.6.1.4.1.1206.4.2.5.1.11.41.0", "EssMaxWindGustSpeed"},
            {"1.3.6.1.4.1.1206.4.2.5.2.4.2.0", "EssSpotWindSpeed"},
            {"1.3.6.1.4.1.1206.4.2.5.2.4.1.0", "EssSpotWindDirection"},
            {"1.3.6.1.4.1.1206.4.2.5.1.11.1.0", "EssAvgWindDirection"},
            {"1.3.6.1.4.1.1206.4.2.5.1.11.43.0", "EssMaxWindGustDir"},
            {"1.3.6.1.4.1.1206.4.2.5.1.13.3.0", "EssRelativeHumidity"},
            {"1.3.6.1.4.1.1206.4.2.5.1.13.14.0", "EssPrecipRate"},
            {"1.3.6.1.4.1.1206.4.2.5.1.13.15.0", "EssSnowfallAccumRate"},
            {"1.3.6.1.4.1.1206.4.2.5.1.13.19.0", "EssPrecipitationOneHour"},
            {"1.3.6.1.4.1.1206.4.2.5.1.13.20.0", "EssPrecipitationThreeHours"},
            {"1.3.6.1.4.1.1206.4.2.5.1.13.21.0", "EssPrecipitationSixHours"},
            {"1.3.6.1.4.1.1206.4.2.5.1.13.22.0", "EssPrecipitationTwelveHours"},
            {"1.3.6.1.4.1.1206.4.2.5.1.13.23.0", "EssPrecipitation24Hours"},
            {"1.3.6.1.4.1.1206.4.2.5.1.14.17.0", "EssInstantaneousTerrestrialRadiation"},
            {"1.3.6.1.4.1.1206.4.2.5.1.14.18.0", "EssInstantaneousSolarRadiation"},
            {"1.3.6.1.4.1.1206.4.2.5.1.14.24.0", "EssSolarRadiation"},
            {"1.3.6.1.4.1.1206.4.2.5.1.14.25.0", "EssTotalRadiation"},
            {"1.3.6.1.4.1.1206.4.2.5.1.14.31.0", "EssTotalSun"},
            {"", "EssSnapshotCameraFilename"},
            {"1.3.6.1.4.1.1206.4.2.5.1.2.1.0", "EssTypeofStation"},
            {"1.3.6.1.4.1.1206.4.2.5.2.1.1.0", "EssNtcipCategory"},
            {"1.3.6.1.4.1.1206.4.2.5.2.1.2.0", "EssNtcipSiteDescription"},
            {"1.3.6.1.4.1.1206.4.2.5.2.2.1.0", "EssLatitude"},
            {"1.3.6.1.4.1.1206.4.2.5.2.9.1.0", "NumEssPavementSensors"},
            {"1.3.6.1.4.1.1206.4.2.5.2.9.2.1.4", "EssPavementElevation"},
            {"1.3.6.1.4.1.1206.4.2.5.2.9.2.1.7", "EssSurfaceStatus"},
            {"1.3.6.1.4.1.1206.4.2.5.2.9.2.1.5", "EssPavementExposure"},
            {"1.3.6.1.4.1.1206.4.2.5.2.9.2.1.8", "EssSurfaceTemperature"},
            {"1.3.6.1.4.1.1206.4.2.5.2.2.2.0", "EssLongitude"},
            {"1.3.6.1.4.1.1206.4.2.5.2.2.3.0", "EssVehicleSpeed"},
            {"1.3.6.1.4.1.1206.4.2.5.2.2.4.0", "EssVehicleBearing"},
            {"1.3.6.1.4.1.1206.4.2.5.2.2.5.0", "EssOdometer"},
            {"1.3.6.1.4.1.1206.4.2.5.2.3.1.0", "EssReferenceHeight"},
            {"1.3.6.1.4.1.1206.4.2.5.2.3.2.0", "EssPressureHeight"},
            {"1.3.6.1.4.1.1206.4.2.5.2.3.3.0", "EssWindSensorHeight"},
            {"1.3.6.1.4.1.1206.4.2.5.2.4.3.0", "EssWindSituation"},
            {"1.3.6.1.4.1.1206.4.2.5.2.4.7.0", "WindSensorTableNumSensors"},
            {"1.3.6.1.4.1.1206.4.2.5.2.4.8.1.1", "WindSensorIndex"},
            {"1.3.6.1.4.1.1206.4.2.5.2.4.8.1.2", "WindSensorHeight"},
            {"1.3.6.1.4.1.1206.4.2.5.2.4.8.1.3", "WindSensorLocation"},
            {"1.3.6.1.4.1.1206.4.2.5.2.4.8.1.4", "WindSensorAvgSpeed"},
            {"1.3.6.1.4.1.1206.4.2.5.2.4.8.1.5", "WindSensorAvgDirection"},
            {"1.3.6.1.4.1.1206.4.2.5.2.4.8.1.6", "WindSensorSpotSpeed"},
            {"1.3.6.1.4.1.1206.4.2.5.2.4.8.1.7", "WindSensorSpotDirection"},
            {"1.3.6.1.4.1.1206.4.2.5.2.4.8.1.8", "WindSensorGustSpeed"},
            {"1.3.6.1.4.1.1206.4.2.5.2.4.8.1.9", "WindSensorGustDirection"},
            {"1.3.6.1.4.1.1206.4.2.5.2.4.8.1.10", "WindSensorSituation"},
            {"1.3.6.1.4.1.1206.4.2.5.2.5.1.0", "EssNumTemperatureSensors"},
            {"1.3.6.1.4.1.1206.4.2.5.2.5.2", "EssTemperatureSensorTable"},
            {"1.3.6.1.4.1.1206.4.2.5.2.5.2.1", "EssTemperatureSensorEntry"},
            {"1.3.6.1.4.1.1206.4.2.5.2.5.2.1.1", "EssTemperatureSensorIndex"},
            {"1.3.6.1.4.1.1206.4.2.5.2.5.2.1.2", "EssTemperatureSensorHeight"},
            {"1.3.6.1.4.1.1206.4.2.5.2.6.1.0", "EssWaterDepth"},
            {"1.3.6.1.4.1.1206.4.2.5.2.6.2.0", "EssAdjacentSnowDepth"},
            {"1.3.6.1.4.1.1206.4.2.5.2.6.4.0", "EssRoadwaySnowPackDepth"},
            {"1.3.6.1.4.1.1206.4.2.5.2.6.5.0", "EssPrecipYesNo"},
            {"1.3.6.1.4.1.1206.4.2.5.2.6.6.0", "EssPrecipSituation"},
            {"1.3.6.1.4.1.1206.4.2.5.2.6.7.0", "EssIceThickness"},
            {"1.3.6.1.4.1.1206.4.2.5.2.6.8.0", "EssPrecipitationStartTime"},
            {"1.3.6.1.4.1.1206.4.2.5.2.6.9.0", "EssPrecipitationEndTime"},
            {"1.3.6.1.4.1.1206.4.2.5.2.6.11.0", "WaterLevelSensorTableNumSensors"},
            {"1.3.6.1.4.1.1206.4.2.5.2.6.12.1.2", "WaterLevelSensorReading"},
            {"1.3.6.1.4.1.1206.4.2.5.2.7.1.0", "EssCloudSituation"},
            {"1.3.6.1.4.1.1206.4.2.5.2.8.3.0", "EssVisibilitySituation"},
            {"1.3.6.1.4.1.1206.4.2.5.2.12.1.0", "EssCO"},
            {"1.3.6.1.4.1.1206.4.2.5.2.12.2.0", "EssCO2"},
            {"1.3.6.1.4.1.1206.4.2.5.2.12.3.0", "EssNO"},
            {"1.3.6.1.4.1.1206.4.2.5.2.12.4.0", "EssNO2"},
            {"1.3.6.1.4.1.1206.4.2.5.2.12.5.0", "EssSO2"},
            {"1.3.6.1.4.1.1206.4.2.5.2.12.6.0", "EssO3"},
            {"1.3.6.1.4.1.1206.4.2.5.2.12.7.0", "EssPM10"},
            {"1.3.6.1.4.1.1206.4.2.5.2.9.2.1.10", "EssSurfaceWaterDepth"},
            {"1.3.6.1.4.1.1206.4.2.5.2.9.2.1.9", "EssPavementTemperature"},
            {"1.3.6.1.4.1.1206.4.2.5.2.9.2.1.11", "EssSurfaceSalinity"},
            {"1.3.6.1.4.1.1206.4.2.5.2.9.2.1.12", "EssSurfaceConductivity"},
            {"1.3.6.1.4.1.1206.4.2.5.2.9.2.1.13", "EssSurfaceFreezePoint"},
            {"1.3.6.1.4.1.1206.4.2.5.2.9.2.1.14", "EssSurfaceBlackIceSignal"},
            {"1.3.6.1.4.1.1206.4.2.5.2.9.2.1.16", "EssSurfaceIceOrWaterDepth"},
            {"1.3.6.1.4.1.1206.4.2.5.2.9.2.1.17", "EssSurfaceConductivityV2"},
            {"1.3.6.1.4.1.1206.4.2.5.2.9.2.1.18", "pavementSensorModelInformation"},
            {"1.3.6.1.4.1.1206.4.2.5.2.9.2.1.19", "pavementSensorTemperatureDepth"},
            {"1.3.6.1.4.1.1206.4.2.5.2.9.3.0", "NumEssSubSurfaceSensors"},
            {"1.3.6.1.4.1.1206.4.2.5.2.9.4.1.1", "EssSubSurfaceSensorIndex"},
            {"1.3.6.1.4.1.1206.4.2.5.2.9.4.1.2", "EssSubSurfaceSensorLocation"},
            {"1.3.6.1.4.1.1206.4.2.5.2.9.4.1.3", "EssSubSurfaceType"},
            {"1.3.6.1.4.1.1206.4.2.5.2.9.4.1.4", "EssSubSurfaceSensorDepth"},
            {"1.3.6.1.4.1.1206.4.2.5.2.9.4.1.5", "EssSubSurfaceTemperature"},
            {"1.3.6.1.4.1.1206.4.2.5.2.9.4.1.7", "EssSubSurfaceMoisture"},
            {"1.3.6.1.4.1.1206.4.2.5.2.9.4.1.8", "EssSubSurfaceSensorError"},
            {"1.3.6.1.4.1.1206.4.2.5.2.9.5.0", "EssPavementBlock"},
            {"1.3.6.1.4.1.1206.4.2.5.2.9.6.0", "EssSubSurfaceBlock"},
            {"1.3.6.1.4.1.1206.4.2.5.2.9.7.0", "EssPavementV3Block"},
            {"1.3.6.1.4.1.1206.4.2.5.2.10.1.0", "EssMobileFriction"},
            {"1.3.6.1.4.1.1206.4.2.5.2.10.2.0", "EssMobileObservationGroundState"},
            {"1.3.6.1.4.1.1206.4.2.5.2.10.3.0", "EssMobileObservationPavement"},
            {"1.3.6.1.4.1.1206.4.2.5.2.11.1.0", "numEssTreatments"},
            {"1.3.6.1.4.1.1206.4.2.5.2.11.2.1.1", "EssPavementTreatmentIndex"},
            {"1.3.6.1.4.1.1206.4.2.5.2.11.2.1.2", "EssPaveTreatProductType"},
            {"1.3.6.1.4.1.1206.4.2.5.2.11.2.1.3", "EssPaveTreatProductForm"},
            {"1.3.6.1.4.1.1206.4.2.5.2.11.2.1.4", "EssPercentProductMix"},
            {"1.3.6.1.4.1.1206.4.2.5.2.11.3.0", "EssPaveTreatmentAmount"},
            {"1.3.6.1.4.1.1206.4.2.5.2.11.4.0", "EssPaveTreatmentWidth"},
            {"1.3.6.1.4.1.1206.4.2.5.2.11.5.0", "pavementTreatmentBlock"},
            {"1.3.6.1.4.1.1206.4.2.5.2.11.6.0", "PtsOperationalMode"},
            {"1.3.6.1.4.1.1206.4.2.5.2.11.7.0", "PtsCommandState"},
            {"1.3.6.1.4.1.1206.4.2.5.2.11.8.0", "PtsSprayerState"},
            {"1.3.6.1.4.1.1206.4.2.5.2.11.9.0", "PtsSignalDuration"},
            {"1.3.6.1.4.1.1206.4.2.5.2.11.10.0", "PtsSignalEventCount"},
            {"1.3.6.1.4.1.1206.4.2.5.2.11.11.0", "PtsLastSignalEvent"},
            {"1.3.6.1.4.1.1206.4.2.5.2.11.12.0", "PtsActiveEventCount"},
            {"1.3.6.1.4.1.1206.4.2.5.2.11.13.0", "PtsInactiveEventCount"},
            {"1.3.6.1.4.1.1206.4.2.5.2.11.14.0", "PtsLastActiveEvent"},
            {"1.3.6.1.4.1.1206.4.2.5.2.11.15.0", "PtsLastInactiveEvent"},
            {"1.3.6.1.4.1.1206.4.2.5.2.11.16.0", "PtsError"},
            {"1.3.6.1.4.1.1206.4.2.5.2.11.17.0", "PtsMonitoringDetectors"},
            {"1.3.6.1.4.1.1206.4.2.5.2.11.18.0", "PtsOperationalModeV3"},
            {"1.3.6.1.4.1.1206.4.2.5.2.11.19.0", "PtsCommandStateV3"},
            {"1.3.6.1.4.1.1206.4.2.5.2.12.8.0", "EssAirQualityBlock"},
            {"1.3.6.1.4.1.1206.4.2.5.2.14.1.0", "EssSnapshotNumberOfCameras"},
            {"1.3.6.1.4.1.1206.4.2.5.2.14.2", "EssSnapshotCameraTable"},
            {"1.3.6.1.4.1.1206.4.2.5.2.14.2.1", "EssSnapshotCameraEntry"},
            {"1.3.6.1.4.1.1206.4.2.5.2.14.2.1.1", "EssSnapshotCameraIndex"},
            {"1.3.6.1.4.1.1206.4.2.5.2.14.2.1.2", "EssSnapshotCameraDescription"},
            {"1.3.6.1.4.1.1206.4.2.5.2.14.2.1.3", "EssSnapshotCameraStoragePath"},
            {"1.3.6.1.4.1.1206.4.2.5.2.14.2.1.4", "EssSnapshotCameraCommand"},
            {"1.3.6.1.4.1.1206.4.2.5.2.14.2.1.5", "EssSnapshotCameraError"},
            {"1.3.6.1.4.1.1206.4.2.5.2.15", "EssNtcipInstrumentation"},
            {"1.3.6.1.4.1.1206.4.2.5.2.15.1.0", "EssDoorStatus"},
            {"1.3.6.1.4.1.1206.4.2.5.2.15.2.0", "EssBatteryStatus"},
            {"1.3.6.1.4.1.1206.4.2.5.2.15.3.0", "EssLineVolts"},
            {"1.3.6.1.4.1.1206.4.2.5.2.15.4.0", "EssStationMetaDataBlock"},
            {"1.3.6.1.4.1.1206.4.2.5.2.15.5.0", "EssWeatherBlock"},
            {"1.3.6.1.4.1.1206.4.2.5.2.15.6.0", "EssMobileBlock"},
            {"1.3.6.1.4.1.1206.4.2.5.2.15.7.0", "EssStationMetaDataV3Block"},
            {"1.3.6.1.4.1.1206.4.2.5.2.15.8.0", "EssWeatherV3Block"},
            {"1.3.6.1.4.1.1206.4.2.6.1.3", "GlobalModuleTable"},
            {"1.3.6.1.4.1.1206.4.2.6.1.3.1", "ModuleTableEntry"},
            {"1.3.6.1.4.1.1206.4.2.6.1.3.1.1", "ModuleNumber"},
            {"1.3.6.1.4.1.1206.4.2.6.1.3.1.2", "ModuleDeviceNode"},
            {"1.3.6.1.4.1.1206.4.2.6.1.3.1.3", "ModuleMake"},
            {"1.3.6.1.4.1.1206.4.2.6.1.3.1.4", "ModuleModel"},
            {"1.3.6.1.4.1.1206.4.2.6.1.3.1.5", "ModuleVersion"},
            {"1.3.6.1.4.1.1206.4.2.6.1.3.1.6", "ModuleType"},
            {"1.3.6.1.2.1.1.5.0", "sysName"}
        };

        /// <summary>
        /// This is the inverse of oidToDescMap. It is built after that map because static field
        /// initializers run in textual order, so moving this field above the table would make
        /// ToDictionary run on a null map and fail. Every description must be unique, because
        /// ToDictionary throws on a repeated key. Adding a second entry with an existing name would
        /// therefore break class initialization.
        /// </summary>
        private static readonly Dictionary<string, string> descToOidMap =
            oidToDescMap.ToDictionary(kvp => kvp.Value, kvp => kvp.Key);

        /// <summary>
        /// Retrieves the description associated with the specified OID, normalizing non-instance OIDs when possible.
        /// </summary>
        /// <param name="oid">The OID to look up.</param>
        /// <returns>The associated OID description if found; otherwise, an indication that the OID is unknown.</returns>
        public static string GetOidDescription(string oid)
        {
            // The try block turns any lookup failure into a returned message. A null oid, for
            // example, makes TryGetValue throw ArgumentNullException, which lands in the catch
            // below.
            try
            {
                // The exact match is tried first, so an OID stored with its instance, such as a
                // scalar ending in .0, resolves without any trimming.
                if (oidToDescMap.TryGetValue(oid, out var desc)) return desc;
                // LastIndexOf finds the final dot so that exactly one trailing segment, normally a
                // row index, can be cut off.
                int lastIndex = oid.LastIndexOf('.');
                // For "1.3.6.1.4.1.1206.4.2.5.2.5.2.1.3.2" (a column plus row 2), oid becomes
                // "1.3.6.1.4.1.1206.4.2.5.2.5.2.1.3". An OID with no dot keeps its value, so the
                // second lookup simply repeats the first.
                if (lastIndex != -1) oid = oid.Substring(0, lastIndex);
                // This matches table column entries that are stored without a row index, so the
                // example above returns "EssAirTemperature". A two-level index such as column.1.2
                // still fails, because only one segment is removed.
                if (oidToDescMap.TryGetValue(oid, out desc)) return desc;
                // The fallback is built from the trimmed OID, not the caller's input, so "1.2.3"
                // yields "1.2Desc". Only the suffix marks this result as unresolved.
                return $"{oid}Desc";
            }
            catch (Exception ex)
            {
                // The exception object is passed along with the message, and the exception is
                // swallowed so the method returns a string instead of propagating the failure.
                Logger.Error($"Error in GetOidDescription for OID '{oid}': {ex.Message}", ex);
                // For a null oid the interpolation renders nothing, so the message ends right
                // after "for".
                return $"Error retrieving description for {oid}";
            }
        }

        /// <summary>
        /// Retrieves the OID associated with the specified description.
        /// </summary>
        /// <param name="description">The descriptive text to look up.</param>
        /// <returns>The OID for the description if found; otherwise a default unknown marker.</returns>
        public static string GetOidValue(string description)
        {
            // The reverse lookup is exact and case-sensitive, so "essairtemperature" does not
            // match "EssAirTemperature". Unknown names return "Unknown Description" rather than
            // null. A null description throws ArgumentNullException, because unlike
            // GetOidDescription nothing here catches it.
            return descToOidMap.TryGetValue(description, out var oid) ? oid : "Unknown Description";
        }
    }
}
