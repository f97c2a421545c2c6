/*
 * Converts between the adapter's in-memory models and their database records for command
 * responses, measurements, recovery alarms and diagnostic statuses, in both directions, and turns
 * asset records into assets. It also builds new alarm records from failed SNMP requests. Each
 * converter projects its input element by element and materializes the result as a list. A nested
 * collection (parameters, samples) is mapped only when it is present, so a null nested collection
 * stays null instead of becoming empty. Object-typed values go through ObjectSerializer when
 * written to the database and come back through it when read. CreateNewAlarm groups failures by
 * asset and description and uses Vervose to phrase each failed OID name.
 */
using Braroro.Elvovia.TC.Libs.DataModels;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Logic
{
    internal static class DataModelExtensions
    {
        /// <summary>
        /// Returns the host from the asset's IP_ADDRESS parameter as a string and the port from its
        /// SNMP parameter as an int, so callers get both connection values from one call.
        /// </summary>
        public static (string ipAddreass, int port) GetConnectionValue(this Asset asset)
        {
            return (asset.GetParameterValue<string>("IP_ADDRESS"), asset.GetParameterValue<int>("SNMP"));
        }
        /// <summary>
        /// Only Code and Description come from the record; Uid, SystemUid and ExternalId are set to
        /// empty strings, so an asset rebuilt here carries no identifier beyond its code.
        /// </summary>
        public static List<Asset> ToAssets(this IEnumerable<AssetDb> values)
        {
            return values.Select(a => new Asset
            {
                Code = a.Code,
                Description = a.Description,
                Uid = string.Empty,
                SystemUid = string.Empty,
                ExternalId = string.Empty
            }).ToList();
        }
        /// <summary>
        /// Writes each response's UId, message and status into a database record. Each parameter
        /// value is serialized to text with ObjectSerializer under its key, and ToResponses
        /// reverses that step.
        /// </summary>
        public static List<CommandResponseDb> ToCommandResponseDb(this IEnumerable<CommandResponse> values)
        {
            return values.Select(c => new CommandResponseDb
            {
                Uid = c.UId,
                Message = c.Message,
                ResponseStatusType = c.Status,
                CommandResponseParameters = c.Parameters?.Select(p => new CommandResponseParameterDb(p.Key, ObjectSerializer.Serialize(p.Value))).ToList()
            }).ToList();
        }
        /// <summary>
        /// Flattens each sample's SampleTypeInfo into separate type and unit columns and serializes
        /// its value. ToMeasurements rebuilds both from these columns.
        /// </summary>
        public static List<MeasurementDb> ToMeasurementDb(this IEnumerable<Measurement> values)
        {
            return values.Select(m => new MeasurementDb
            {
                AssociatedAsset = m.AssociatedAsset,
                MeasurementTime = m.MeasurementTime,
                MeasurementType = m.Type,
                Samples = m.Samples?.Select(s => new SampleDb
                {
                    SampleTime = s.SampleTime,
                    Accuracy = s.Accuracy ?? default,
                    Value = ObjectSerializer.Serialize(s.Value),
                    SampleType = s.Type.Type,
                    SampleUnitType = s.Type.Unit,
                    Period = s.Period
                }).ToList()
            }).ToList();
        }
        /// <summary>
        /// Rebuilds alarms from recovery records. ExternalId is set to an empty string, and each
        /// stored key/value pair becomes a Parameter.
        /// </summary>
        public static List<Alarm> ToAlarms(this IEnumerable<RecoveryAlarmDb> values)
        {
            return values.Select(a => new Alarm
            {
                Uid = a.Uid,
                ExternalId = string.Empty,
                AssociatedAsset = a.AssociatedAsset,
                Code = a.Code,
                Description = a.Description,
                StartTime = a.StartTime,
                EndTime = a.EndTime,
                Parameters = a.RecoveryAlarmParameters?.Select(p => new Parameter(p.Key, p.Value)).ToList()
            }).ToList();
        }
        /// <summary>
        /// Inverse of ToAlarms. Unlike command responses, parameter values are not serialized here.
        /// </summary>
        public static List<RecoveryAlarmDb> ToRecoveryAlarmsDb(this List<Alarm> values)
        {
            return values.Select(a => new RecoveryAlarmDb
            {
                Uid = a.Uid,
                AssociatedAsset = a.AssociatedAsset,
                Code = a.Code,
                Description = a.Description,
                StartTime = a.StartTime,
                EndTime = a.EndTime,
                RecoveryAlarmParameters = a.Parameters?.Select(p => new RecoveryAlarmParameterDb(p.Key, p.Value as string)).ToList()
            }).ToList();
        }
        /// <summary>
        /// The record's UId column holds the asset, so it is copied into AssociatedAsset together
        /// with the status and its time.
        /// </summary>
        public static List<DiagnosticStatus> ToDiagnostics(this IEnumerable<DiagnosticStatusDb> values)
        {
            return values.Select(d => new DiagnosticStatus
            {
                Status = d.Status,
                AssociatedAsset = d.UId,
                StatusTime = d.StatusTime
            }).ToList();
        }
        public static List<DiagnosticStatusDb> ToDiagnosticsDb(this IEnumerable<DiagnosticStatus> values)
        {
            // The constructor takes the asset, status and time in that order, which mirrors the
            // fields ToDiagnostics reads back.
            return values.Select(d => new DiagnosticStatusDb(d.AssociatedAsset, d.Status, d.StatusTime)).ToList();
        }
        /// <summary>
        /// Mirror of ToCommandResponseDb: each stored parameter text is turned back into an object
        /// with ObjectSerializer.Deserialize.
        /// </summary>
        public static List<CommandResponse> ToResponses(this IEnumerable<CommandResponseDb> values)
        {
            return values.Select(c => new CommandResponse(c.Uid, c.Message, c.ResponseStatusType,
                c.CommandResponseParameters?.Select(p => new Parameter(p.Key, ObjectSerializer.Deserialize(p.Value))).ToList())).ToList();
        }

        /// <summary>
        /// Restores SampleTypeInfo from the type and unit columns and deserializes each sample
        /// value, reversing ToMeasurementDb.
        /// </summary>
        public static List<Measurement> ToMeasurements(this IEnumerable<MeasurementDb> values)
        {
            return values.Select(m => new Measurement
            {
                AssociatedAsset = m.AssociatedAsset,
                MeasurementTime = m.MeasurementTime,
                Type = m.MeasurementType,
                Samples = m.Samples?.Select(s => new Sample
                {
                    Accuracy = s.Accuracy,
                    SampleTime = s.SampleTime,
                    Type = new SampleTypeInfo(s.SampleType, s.SampleUnitType),
                    Value = ObjectSerializer.Deserialize(s.Value),
                    Period = s.Period
                }).ToList(),
            }).ToList();
        }
        /// <summary>
        /// Builds one alarm per distinct pair of asset and description, with one parameter per
        /// failed request in that group. For example, failures (A, "x", t1), (A, "x", t2), (A, "y",
        /// t3) and (B, "x", t4) yield three alarms: A/x with two parameters and start time max(t1,
        /// t2), then A/y and B/x with one parameter each.
        /// </summary>
        public static List<AlarmDb> CreateNewAlarm(this List<FailedSnmpRequestDb> failedRequests)
        {
            var alarms = new List<AlarmDb>();
            // With no failures the loops would produce nothing anyway; this return only skips
            // them.
            if (failedRequests.Count == 0)
                return alarms;
            var associatedAssets = failedRequests.Select(a => a.AssociatedAsset).Distinct().ToList();
            foreach (var asset in associatedAssets)
            {
                // Descriptions are taken only from this asset's failures, so each pair found here
                // has at least one matching request below.
                var descriptions = failedRequests.Where(a => a.AssociatedAsset == asset).Select(a => a.Description).Distinct().ToList();
                foreach (var description in descriptions)
                {
                    // This group is never empty because its description came from this asset's
                    // records, so the Max call on the start times cannot fail on an empty
                    // sequence.
                    var alarmRequests = failedRequests.Where(a => a.AssociatedAsset == asset && a.Description == description).ToList();
                    // Each call creates a fresh Guid, so running the method twice over the same
                    // failures gives alarms with different Uids. The alarm starts at the latest
                    // failure time in its group and carries the fixed code "ESS Alarm".
                    var alarm = new AlarmDb
                    {
                        Uid = Guid.NewGuid().ToString(),
                        AssociatedAsset = asset,
                        Code = "ESS Alarm",
                        Description = description,
                        StartTime = alarmRequests.Select(a => a.StartTime).ToList().Max(),
                        AlarmParameters = alarmRequests.Select(a => new AlarmParameterDb
                        {
                            Key = a.OidName,
                            Value = "Error in getting the " + a.Vervose() + ", or the value is missing.",
                            StartTime = a.StartTime,
                            EndTime = null,
                            RequestError = RequestError.New
                        }).ToList()
                    };
                    alarms.Add(alarm);
                }

            }
            return alarms;
        }
        /// <summary>
        /// Maps a failed request's OID name to a readable phrase for alarm messages. The switch
        /// compares the exact, case-sensitive string, and a null name falls to the default branch.
        /// </summary>
        public static string Vervose(this FailedSnmpRequestDb failedRequests)
        {
            // Some different OID names share a phrase; for example, EssAvgWindSpeed and
            // WindSensorAvgSpeed both give "wind speed average".
            switch (failedRequests.OidName)
            {
                case "EssAtmosphericPressure":
                    return "atmospheric pressure";
                case "EssAvgWindDirection":
                    return "wind direction average";
                case "EssAvgWindSpeed":
                    return "wind speed average";
                case "EssMaxWindGustSpeed":
                    return "maximum wind gust speed";
                case "EssMaxWindGustDir":
                    return "maximum wind gust direction";
                case "EssSpotWindDirection":
                    return "wind direction";
                case "EssSpotWindSpeed":
                    return "wind speed";
                case "EssWindSituation":
                    return "wind situation";
                case "EssRelativeHumidity":
                    return "relaitive humidity";
                case "EssPrecipRate":
                    return "precipitation rate";
                case "EssSnowfallAccumRate":
                    return "snowfall accumulation rate";
                case "EssPrecipitationOneHour":
                    return "water precipitation over one hour";
                case "EssPrecipitationThreeHours":
                    return "water precipitation over three hours";
                case "EssPrecipitationSixHours":
                    return "water precipitation over six hours";
                case "EssPrecipitationTwelveHours":
                    return "water precipitation over twelve hours";
                case "EssPrecipitation24Hours":
                    return "water precipitation over 24 hours";
                case "EssInstantaneousTerrestrialRadiation":
                    return "istantaneous terrestrial radiation";
                case "EssInstantaneousSolarRadiation":
                    return "istantaneous solar radiation";
                case "EssSolarRadiation":
                    return "solar radiation";
                case "EssTotalRadiation":
                    return "average total radiation";
                case "EssTotalSun":
                    return "total amount of sunshine";
                // The WindSensor names repeat the phrases of the matching Ess wind names above, so
                // messages do not show which table the failed value came from.
                case "WindSensorAvgSpeed":
                    return "wind speed average";
                case "WindSensorAvgDirection":
                    return "wind direction average";
                case "WindSensorSpotSpeed":
                    return "wind speed";
                case "WindSensorSpotDirection":
                    return "direction from which thw wind is blowing";
                case "WindSensorGustSpeed":
                    return "maximum wind gust speed";
                case "WindSensorGustDirection":
                    return "maximum wind gust direction";
                case "WindSensorSituation":
                    return "wheather and travel situation on terms of wind";
                case "EssAirTemperature":
                    return "air temeperature";
                case "EssWetbulbTemp":
                    return "wet-bulb temeperature";
                case "EssDewpointTemp":
                    return "dewpoint temeperature";
                case "EssMaxTemp":
                    return "maximum temeperature";
                case "EssMinTemp":
                    return "minimum temeperature";
                case "EssWaterDepth":
                    return "water depth";
                case "EssAdjacentSnowDepth":
                    return "snow depth";
                case "EssRoadwaySnowDepth":
                    return "current snow depth on the diving surface";
                case "EssRoadwaySnowPackDepth":
                    return "current packed snow depth on the diving surface";
                case "EssPrecipYesNo":
                    return "humidity detection";
                case "EssPrecipSituation":
                    return "wheather situation in terms of precipitation";
                case "EssIceThickness":
                    return "ice thickness";
                case "EssPrecipitationStartTime":
                    return "start time of the most recent precipitation";
                case "EssPrecipitationEndTime":
                    return "end time of the most recent precipitation";
                case "WaterLevelSensorReading":
                    return "depth of the water";
                case "EssCloudSituation":
                    return "amount cloud cover";
                case "EssVisibility":
                    return "surface visibility";
                case "EssVisibilitySituation":
                    return "travel evironment in terms of visibility";
                case "EssCO":
                    return "concentration of carbon monoxide in the air";
                case "EssCO2":
                    return "concentration of carbon dioxide in the air";
                case "EssNO":
                    return "concentration of nitrous oxide in the air";
                case "EssNO2":
                    return "concentration of nitrogen dioxide in the air";
                case "EssSO2":
                    return "concentration of sulfur dioxide in the air";
                case "EssO3":
                    return "concentration of ozone in the air";
                case "EssPM10":
                    return "concentration of small particulate";
                case "EssPavementElevation":
                    return "street surface elevation";
                case "EssPavementExposure":
                    return "solar energy which directly hit the sensor";
                case "EssSurfaceStatus":
                    return "pavement surface status";
                case "EssSurfaceTemperature":
                    return "current pavement surface temeperature";
                case "EssPavementTemperature":
                    return "current pavement temeperature";
                case "EssSurfaceWaterDepth":
                    return "current water depth on the surface";
                case "EssSurfaceSalinity":
                    return "pavement salinity";
                case "EssSurfaceConductivity":
                    return "conductance of the ice/liquid mixture on the pavement";
                case "EssSurfaceFreezePoint":
                    return "temperature which the existing solution on the roadway will freeze";
                case "EssSurfaceBlackIceSignal":
                    return "black ice signal detection";
                case "EssSurfaceIceOrWaterDepth":
                    return "thickness of ice or water depth on the roadway surface";
                case "EssSurfaceConductivityV2":
                    return "conductivity of the ice/liquid mixture on the pavement";
                case "EssSubSurfaceTemperature":
                    return "current subsurface temperature";
                case "EssSubSurfaceMoisture":
                    return "subsurface moisture";
                // Table entry-count OIDs are phrased as the number of entries in their sensor
                // table.
                case "EssNumTemperatureSensors":
                    return "number of entries in the temperature sensor table";
                case "WindSensorTableNumSensors":
                    return "number of entries in the wind sensor table";
                case "WaterLevelSensorTableNumSensors":
                    return "number of entries in the water level sensor table";
                case "NumEssPavementSensors":
                    return "number of entries in the pavement sensor table";
                case "NumEssSubSurfaceSensors":
                    return "number of entries in the subsurface sensor table";
                case "EssAirQualityBlock":
                    return "air quality block";
                // sysName is the only name here without an Ess, WindSensor or WaterLevel prefix.
                case "sysName":
                    return "system name";
                case "EssNtcipSiteDescription":
                    return "textual description of the station's location";
                case "EssNtcipCategory":
                    return "category of station";
                // Any name not listed, including null, yields "unknown", so the alarm message
                // reads "Error in getting the unknown, or the value is missing."
                default:
                    return "unknown";
            }
        }
    }
}
