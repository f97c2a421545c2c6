/*
 * Polls each weather station over SNMP for the measures listed in Measures, turns the readings
 * into Sample objects and sends them as one MeasurementCollection. RetrieveMeasurements drives
 * each pass: it first reads the row counts named in TableSizes, expands every table column into
 * one OID per row, reads everything in a second request, and passes each usable value to
 * CreateSample. CreateSample checks per-station support and calls ConvertValue, which divides some
 * types by ten. SendOrStoreMeasurements hands the collection to the message broker and, on a false
 * result or an exception, appends its items to measurementToStore under locker.
 * LoadStoredMeasurement rebuilds Measurement objects from database rows with their samples, and
 * Dispose detaches the broker handler and disposes the broker.
 */
using Braroro.Elvovia.Libs.DependencyInjection;
using Braroro.Elvovia.Libs.Serialization;
using Braroro.Elvovia.TC.Libs.Abstractions;
using Braroro.Elvovia.TC.Libs.Abstractions.Logging;
using Braroro.Elvovia.TC.Libs.DataModels;
using Braroro.Elvovia.TC.Libs.Messaging;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Config;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Data;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.WorkerService;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;
using ESSOIDHandler = Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Logic.ESSOIDHandler;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp.DataModel;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using Braroro.Elvovia.TC.Libs.Abstractions.Extensions;
using Microsoft.EntityFrameworkCore;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Tasks
{
    public partial class TaskMeasurement : TaskBase
    {
        /// <summary>
        /// The measures read on each pass, by the name their failures are stored under: the sample
        /// type, the unit of the value after ConvertValue, and the reading that means "no value".
        /// </summary>
        private static readonly Dictionary<string, (SampleType type, SampleUnitType unit, double? noValue)> Measures =
            new Dictionary<string, (SampleType type, SampleUnitType unit, double? noValue)>
        {
            { "EssAtmosphericPressure", (SampleType.AtmosphericPressure, SampleUnitType.TenthsOfMillibar, SampleTypeDefaultValues.AtmosphericPressure) },
            { "EssAvgWindDirection", (SampleType.WindDirection, SampleUnitType.Degrees, SampleTypeDefaultValues.WindDirection) },
            { "EssAvgWindSpeed", (SampleType.WindSpeed, SampleUnitType.TenthsOfMeterPerSecond, SampleTypeDefaultValues.WindSpeed) },
            { "EssMaxWindGustSpeed", (SampleType.WindGustSpeed, SampleUnitType.TenthsOfMeterPerSecond, SampleTypeDefaultValues.WindGustSpeed) },
            { "EssMaxWindGustDir", (SampleType.WindGustDirection, SampleUnitType.Degrees, SampleTypeDefaultValues.WindGustDirection) },
            { "EssSpotWindDirection", (SampleType.WindSpotDirection, SampleUnitType.Degrees, SampleTypeDefaultValues.WindSpotDirection) },
            { "EssSpotWindSpeed", (SampleType.WindSpotSpeed, SampleUnitType.TenthsOfMeterPerSecond, SampleTypeDefaultValues.WindSpotSpeed) },
            { "EssWindSituation", (SampleType.WindSituation, SampleUnitType.Undef, SampleTypeDefaultValues.WindSituation) },
            { "EssRelativeHumidity", (SampleType.RelativeHumidity, SampleUnitType.Percent, SampleTypeDefaultValues.RelativeHumidity) },
            { "EssPrecipRate", (SampleType.RainfallOrWaterEquivalentOfSnow, SampleUnitType.TenthsOfGramPerSquareMeterPerSecond, SampleTypeDefaultValues.RainfallOrWaterEquivalentOfSnow) },
            { "EssSnowfallAccumRate", (SampleType.SnowfallAccumulationRate, SampleUnitType.TenThousandthsOfMeterPerHour, SampleTypeDefaultValues.SnowfallAccumulationRate) },
            { "EssPrecipitationOneHour", (SampleType.TotalPrecipitationPastOneHour, SampleUnitType.TenthsOfKilogramPerSquareMeter, SampleTypeDefaultValues.TotalPrecipitationPastOneHour) },
            { "EssPrecipitationThreeHours", (SampleType.TotalPrecipitationPastThreeHours, SampleUnitType.TenthsOfKilogramPerSquareMeter, SampleTypeDefaultValues.TotalPrecipitationPastThreeHours) },
            { "EssPrecipitationSixHours", (SampleType.TotalPrecipitationPastSixHours, SampleUnitType.TenthsOfKilogramPerSquareMeter, SampleTypeDefaultValues.TotalPrecipitationPastSixHours) },
            { "EssPrecipitationTwelveHours", (SampleType.TotalPrecipitationPastTwelveHours, SampleUnitType.TenthsOfKilogramPerSquareMeter, SampleTypeDefaultValues.TotalPrecipitationPastTwelveHours) },
            { "EssPrecipitation24Hours", (SampleType.TotalPrecipitationPastTwentyFourHours, SampleUnitType.TenthsOfKilogramPerSquareMeter, SampleTypeDefaultValues.TotalPrecipitationPastTwentyFourHours) },
            { "EssInstantaneousTerrestrialRadiation", (SampleType.TerrestrialRadiation, SampleUnitType.WattPerSquareMeter, SampleTypeDefaultValues.TerrestrialRadiation) },
            { "EssInstantaneousSolarRadiation", (SampleType.SolarRadiation, SampleUnitType.WattPerSquareMeter, SampleTypeDefaultValues.SolarRadiation) },
            { "EssSolarRadiation", (SampleType.SolarRadiationPastTwentyFourHours, SampleUnitType.JoulePerSquareMeter, SampleTypeDefaultValues.SolarRadiationPastTwentyFourHours) },
            { "EssTotalRadiation", (SampleType.TotalRadiation, SampleUnitType.WattPerSquareMeter, SampleTypeDefaultValues.TotalRadiation) },
            { "EssTotalSun", (SampleType.TotalSunPastTwentyFourHours, SampleUnitType.Minutes, SampleTypeDefaultValues.TotalSunPastTwentyFourHours) },
            { "WindSensorAvgSpeed", (SampleType.WindSensorAvgSpeed, SampleUnitType.TenthsOfMeterPerSecond, SampleTypeDefaultValues.WindSensorAvgSpeed) },
            { "WindSensorAvgDirection", (SampleType.WindSensorAvgDirection, SampleUnitType.Degrees, SampleTypeDefaultValues.WindSensorAvgDirection) },
            { "WindSensorSpotSpeed", (SampleType.WindSensorSpotSpeed, SampleUnitType.TenthsOfMeterPerSecond, SampleTypeDefaultValues.WindSensorSpotSpeed) },
            { "WindSensorSpotDirection", (SampleType.WindSensorSpotDirection, SampleUnitType.Degrees, SampleTypeDefaultValues.WindSensorSpotDirection) },
            { "WindSensorGustSpeed", (SampleType.WindSensorGustSpeed, SampleUnitType.TenthsOfMeterPerSecond, SampleTypeDefaultValues.WindSensorGustSpeed) },
            { "WindSensorGustDirection", (SampleType.WindSensorGustDirection, SampleUnitType.Degrees, SampleTypeDefaultValues.WindSensorGustDirection) },
            { "WindSensorSituation", (SampleType.WindSensorSituation, SampleUnitType.Undef, null) },
            { "EssAirTemperature", (SampleType.AirTemp, SampleUnitType.DegreesCelsius, SampleTypeDefaultValues.AirTemperature) },
            { "EssWetbulbTemp", (SampleType.WetbulbTemperature, SampleUnitType.TenthsOfDegreeCelsius, SampleTypeDefaultValues.WetbulbTemperature) },
            { "EssDewpointTemp", (SampleType.DewPoint, SampleUnitType.DegreesCelsius, SampleTypeDefaultValues.DewPointTemperature) },
            { "EssMaxTemp", (SampleType.MaximumAirTemp, SampleUnitType.DegreesCelsius, SampleTypeDefaultValues.MaximumTemperaturePastTwentyFourHours) },
            { "EssMinTemp", (SampleType.MinimumAirTemp, SampleUnitType.DegreesCelsius, SampleTypeDefaultValues.MinimumTemperaturePastTwentyFourHours) },
            { "EssWaterDepth", (SampleType.WaterDepth, SampleUnitType.Centimeters, SampleTypeDefaultValues.WaterDepth) },
            { "EssAdjacentSnowDepth", (SampleType.AdjacentSnowDepth, SampleUnitType.Centimeters, SampleTypeDefaultValues.AdjacentSnowDepth) },
            { "EssRoadwaySnowDepth", (SampleType.AmountOfSnow, SampleUnitType.Millimeters, SampleTypeDefaultValues.AmountOfSnow) },
            { "EssRoadwaySnowPackDepth", (SampleType.RoadwaySnowPackDepth, SampleUnitType.Millimeters, SampleTypeDefaultValues.RoadwaySnowPackDepth) },
            { "EssPrecipYesNo", (SampleType.PrecipitationIndicator, SampleUnitType.Undef, SampleTypeDefaultValues.PrecipitationIndicator) },
            { "EssPrecipSituation", (SampleType.PrecipitationSituation, SampleUnitType.Undef, SampleTypeDefaultValues.PrecipitationSituation) },
            { "EssIceThickness", (SampleType.AmountOfIce, SampleUnitType.Millimeters, SampleTypeDefaultValues.AmountOfIce) },
            { "EssPrecipitationStartTime", (SampleType.PrecipitationStartTime, SampleUnitType.Seconds, SampleTypeDefaultValues.PrecipitationStartTime) },
            { "EssPrecipitationEndTime", (SampleType.PrecipitationEndTime, SampleUnitType.Seconds, SampleTypeDefaultValues.PrecipitationEndTime) },
            { "WaterLevelSensorReading", (SampleType.WaterLevelSensorReading, SampleUnitType.Centimeters, null) },
            { "EssCloudSituation", (SampleType.CloudCoverSituation, SampleUnitType.Undef, SampleTypeDefaultValues.CloudCoverSituation) },
            { "EssVisibility", (SampleType.Visibility, SampleUnitType.TenthsOfMeter, SampleTypeDefaultValues.Visibility) },
            { "EssVisibilitySituation", (SampleType.VisibilitySituation, SampleUnitType.Undef, SampleTypeDefaultValues.VisibilitySituation) },
            { "EssCO", (SampleType.CoLevel, SampleUnitType.PartsPerMillion, SampleTypeDefaultValues.CoLevel) },
            { "EssCO2", (SampleType.Co2Level, SampleUnitType.PartsPerMillion, SampleTypeDefaultValues.Co2Level) },
            { "EssNO", (SampleType.NoLevel, SampleUnitType.PartsPerBillion, SampleTypeDefaultValues.NoLevel) },
            { "EssNO2", (SampleType.No2Level, SampleUnitType.PartsPerBillion, SampleTypeDefaultValues.No2Level) },
            { "EssSO2", (SampleType.So2Level, SampleUnitType.PartsPerBillion, SampleTypeDefaultValues.So2Level) },
            { "EssO3", (SampleType.OzoneLevel, SampleUnitType.PartsPerBillion, SampleTypeDefaultValues.OzoneLevel) },
            { "EssPM10", (SampleType.Pm10Level, SampleUnitType.MicrogramsPerCubicMeter, SampleTypeDefaultValues.Pm10Level) },
            { "EssPavementElevation", (SampleType.PavementElevation, SampleUnitType.TenthsOfMeter, SampleTypeDefaultValues.PavementElevation) },
            { "EssPavementExposure", (SampleType.PavementExposure, SampleUnitType.Percent, SampleTypeDefaultValues.PavementExposure) },
            { "EssSurfaceStatus", (SampleType.RoadSurfaceState, SampleUnitType.Undef, SampleTypeDefaultValues.RoadSurfaceState) },
            { "EssSurfaceTemperature", (SampleType.SurfaceTemp, SampleUnitType.DegreesCelsius, SampleTypeDefaultValues.SurfaceTemperature) },
            { "EssPavementTemperature", (SampleType.PavementTemperature, SampleUnitType.TenthsOfDegreeCelsius, SampleTypeDefaultValues.PavementTemperature) },
            { "EssSurfaceWaterDepth", (SampleType.AmountOfWater, SampleUnitType.Millimeters, SampleTypeDefaultValues.AmountOfWater) },
            { "EssSurfaceSalinity", (SampleType.SurfaceSalinity, SampleUnitType.PartsPerHundredThousand, SampleTypeDefaultValues.SurfaceSalinity) },
            { "EssSurfaceConductivity", (SampleType.SurfaceConductivity, SampleUnitType.Mhos, SampleTypeDefaultValues.SurfaceConductivity) },
            { "EssSurfaceFreezePoint", (SampleType.SurfaceFreezingPoint, SampleUnitType.TenthsOfDegreeCelsius, SampleTypeDefaultValues.SurfaceFreezingPoint) },
            { "EssSurfaceBlackIceSignal", (SampleType.SurfaceBlackIceSignal, SampleUnitType.Undef, SampleTypeDefaultValues.SurfaceBlackIceSignal) },
            { "EssSurfaceIceOrWaterDepth", (SampleType.SurfaceIceOrWaterDepth, SampleUnitType.TenthsOfMillimeter, SampleTypeDefaultValues.SurfaceIceOrWaterDepth) },
            { "EssSurfaceConductivityV2", (SampleType.EssSurfaceConductivityV2, SampleUnitType.Mhos, SampleTypeDefaultValues.EssSurfaceConductivityV2) },
            { "EssSubSurfaceTemperature", (SampleType.SubSurfaceTemp, SampleUnitType.DegreesCelsius, null) },
            { "EssSubSurfaceMoisture", (SampleType.SubSurfaceMoisture, SampleUnitType.Percent, null) },
        };

        /// <summary>
        /// The tables read on each pass: the OID prefix of their columns and the name of their row
        /// count.
        /// </summary>
        private static readonly Dictionary<string, string> TableSizes = new Dictionary<string, string>
        {
            { "1.3.6.1.4.1.1206.4.2.5.2.5.2.1.", "EssNumTemperatureSensors" },
            { "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.", "WindSensorTableNumSensors" },
            { "1.3.6.1.4.1.1206.4.2.5.2.6.12.1.", "WaterLevelSensorTableNumSensors" },
            { "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.", "NumEssPavementSensors" },
            { "1.3.6.1.4.1.1206.4.2.5.2.9.4.1.", "NumEssSubSurfaceSensors" },
        };

        /// <summary>
        /// Reads the table sizes and then every supported measure of each station (a table column
        /// once per row), and sends one Measurement per station that gave a sample.
        /// </summary>
        private void RetrieveMeasurements(List<Asset> assets)
        {
            // One collection gathers every station's Measurement, so the whole pass is sent or
            // kept in a single call at the end; if no station yields a sample it stays empty and
            // SendOrStoreMeasurements does nothing.
            var measurementCollection = new MeasurementCollection { Items = new List<Measurement>() };

            // Each connection pairs the station key with the value handed to every Get for that
            // station. The key serves as both the asset id and the key for the support check.
            foreach (var connection in GetAssetsConnectionValue(assets))
            {
                Logger.Info($"Connecting to {connection.Key}.");
                // The resolved service collects variables through AddVariableForGet and reads them
                // with Get; this method uses it for two reads per station, the table sizes first
                // and then the measures.
                var retryOnFailService = Resolve();

                // Row counts are read first because the number of OIDs to request for each table
                // column depends on them.
                foreach (var countName in TableSizes.Values)
                {
                    retryOnFailService.AddVariableForGet(connection.Key, countName, ESSOIDHandler.GetOidValue(countName));
                }
                // The result is keyed by OID, so each count is later found through
                // ESSOIDHandler.GetOidValue of its count name rather than by the name itself.
                var sizes = retryOnFailService.Get(connection.Key, connection.Value);

                // Each request is the measure name, the OID read and the OID its support is checked on.
                var requests = new List<(string name, string oid, string supportedOid)>();
                foreach (var name in Measures.Keys)
                {
                    var oid = ESSOIDHandler.GetOidValue(name);
                    // A measure belongs to a table when its OID starts with one of the TableSizes
                    // prefixes. Those prefixes end with a dot, so a prefix matches only its own
                    // subtree. No match yields the default pair, whose Value is null.
                    var countName = TableSizes.FirstOrDefault(t => oid.StartsWith(t.Key)).Value;
                    if (countName == null)
                    {
                        // Scalar measures are read at their own OID, which is also the OID their
                        // support is checked on.
                        requests.Add((name, oid, oid));
                        continue;
                    }
                    object count = sizes.GetValueOrDefault(ESSOIDHandler.GetOidValue(countName));
                    // A count that is missing or not boxed as an int gives zero rows, and the
                    // column is not requested at all. For a table reporting 3 rows, the column OID
                    // is requested with .1, .2 and .3 appended, and each is checked for support on
                    // the bare column OID.
                    for (int row = 1; row <= (count is int rows ? rows : 0); row++)
                    {
                        requests.Add((name, oid + "." + row, oid));
                    }
                }

                // All measure requests are queued before a single Get, whose result is keyed by
                // the requested OID, row suffix included.
                requests.ForEach(r => retryOnFailService.AddVariableForGet(connection.Key, r.name, r.oid, r.supportedOid));
                var values = retryOnFailService.Get(connection.Key, connection.Value);

                var samples = new List<Sample>();
                foreach (var (name, oid, supportedOid) in requests)
                {
                    // Every request name comes from Measures.Keys, so this lookup cannot miss.
                    var (sampleType, sampleUnitType, noValue) = Measures[name];
                    object value = values.GetValueOrDefault(oid);
                    // Unanswered OIDs and readings equal to the measure's no-value marker are
                    // skipped. The comparison uses the raw reading, before any ConvertValue
                    // scaling. A null marker never matches, so those measures skip only missing
                    // values.
                    if (value == null || Convert.ToDouble(value) == noValue)
                    {
                        continue;
                    }
                    // The two precipitation time measures carry an epoch count, which
                    // GetTimeFromEpoch turns into the sample time. Every other measure passes null
                    // and is stamped with the current time in CreateSample. The sample Value still
                    // holds the raw count.
                    DateTime? time = name == "EssPrecipitationStartTime" || name == "EssPrecipitationEndTime" ? GetTimeFromEpoch(Convert.ToInt32(value)) : null;
                    // Support is checked on supportedOid, so all rows of a table column are
                    // accepted or rejected together. Rows of one column become samples with the
                    // same type and unit.
                    var sample = CreateSample(connection.Key, supportedOid, value, sampleType, sampleUnitType, dateTime: time);
                    // Null means the station has no usable value or does not support the measure;
                    // such readings are dropped without a log line.
                    if (sample != null)
                    {
                        samples.Add(sample);
                    }
                }

                // Stations that yield no sample add no Measurement, so the collection can hold
                // fewer items than there are connections.
                if (samples.Count > 0)
                {
                    // MeasurementTime is rounded with the same RoundToPeriod(300) call that
                    // CreateSample uses for samples without an explicit time.
                    measurementCollection.Items.Add(new Measurement
                    {
                        AssociatedAsset = connection.Key,
                        MeasurementTime = Clock.Now.RoundToPeriod(300),
                        Samples = samples
                    });
                }
            }

            // Called once after all stations, even when the collection is empty.
            SendOrStoreMeasurements(measurementCollection);
        }

        /// <summary>
        /// Builds one Sample, or returns null when the value is null or supportedMeasuresService
        /// reports the OID as unsupported for the station given by essGuid. Accuracy defaults to
        /// 100 and Period to 0. The value is scaled by ConvertValue and then parsed back to a
        /// double from its text. The sample time is dateTime, or the current time, rounded with
        /// RoundToPeriod(300).
        /// </summary>
        private Sample CreateSample(string essGuid, string oidValue, object value, SampleType sampleType = SampleType.Undef,
            SampleUnitType sampleUnitType = SampleUnitType.Undef, int accuracy = 100, int period = 0, DateTime? dateTime = null)
        {
            if (value !=null && supportedMeasuresService.IsMeasureSupported(essGuid, oidValue))
            {
                // Conversion happens after the support check, so unsupported readings are never
                // scaled or logged by ConvertValue.
                var converted = ConvertValue(value, sampleType);
                return new Sample()
                {
                    Type = new SampleTypeInfo { Type = sampleType, Unit = sampleUnitType },
                    Accuracy = accuracy,
                    Period = period,
                    SampleTime = dateTime == null ? Clock.Now.RoundToPeriod(300) : dateTime.Value.RoundToPeriod(300),
                    Value = Convert.ToDouble(converted.ToString())
                };
            }

            return null;
        }

        /// <summary>
        /// Converte il valore da 0,1 °C  a °C
        /// </summary>
        private object ConvertValue(object value, SampleType sampleType)
        {
            // Every conversion is logged at Info level, once per sample. The value must not be
            // null, which CreateSample checks before calling.
            Logger.Info($"Convert: {value.ToString()} - {sampleType}");
            switch (sampleType)
            {
                // Listed types arrive in tenths and are divided by ten, so a raw 215 for AirTemp
                // returns 21.5 and a raw -34 returns -3.4. HtsHumidity is in the list and is
                // divided too. For these types the Measures table gives whole-degree units, while
                // types not listed here, such as PavementTemperature and WetbulbTemperature, keep
                // their raw tenths and their TenthsOfDegreeCelsius unit.
                case SampleType.AirTemp:
                case SampleType.SurfaceTemp:
                case SampleType.MinimumSurfaceTemp:
                case SampleType.MaximumSurfaceTemp:
                case SampleType.SurfaceInfraRedTemp:
                case SampleType.DewPoint:
                case SampleType.HtsTemp:
                case SampleType.HtsHumidity:
                case SampleType.MinimumAirTemp:
                case SampleType.MaximumAirTemp:
                case SampleType.SubSurfaceTemp:
                {
                    return Convert.ToDouble(value) / 10;
                }
                // Any other type is returned unchanged, as the boxed value the device read
                // produced.
                default:
                    return value;
            }
        }

        /// <summary>
        /// Rebuilds a MeasurementCollection from every stored measurement row. The repository is
        /// only read, so the rows stay in the database after loading. An empty table gives an empty
        /// collection, never null.
        /// </summary>
        private MeasurementCollection LoadStoredMeasurement()
        {
            MeasurementCollection measurementCollection = new MeasurementCollection {Items = new List<Measurement>()};
            // Include loads each row's Samples in the same query, so measurementDb.Samples is
            // already filled when the inner loop reads it.
            var measurementsDb = measurementDbRepository.GetAll().Include(m => m.Samples).ToList();

            foreach (MeasurementDb measurementDb in measurementsDb)
            {

                // Unlike RetrieveMeasurements, this copies the stored measurement type onto the
                // Measurement.
                Measurement measurement = new Measurement()
                {
                    AssociatedAsset = measurementDb.AssociatedAsset,
                    MeasurementTime = measurementDb.MeasurementTime,
                    Type = measurementDb.MeasurementType,
                    Samples = new List<Sample>()
                };

                foreach (var sampleDb in measurementDb.Samples)
                {
                    // Stored values are serialized, so each is turned back into an object with
                    // ObjectSerializer. The sample type and unit come from two separate columns.
                    measurement.Samples.Add(new Sample
                    {
                        Accuracy = sampleDb.Accuracy,
                        SampleTime = sampleDb.SampleTime,
                        Type = new SampleTypeInfo { Type = sampleDb.SampleType, Unit = sampleDb.SampleUnitType },
                        Value = ObjectSerializer.Deserialize(sampleDb.Value),
                        Period = sampleDb.Period
                    });
                }
                measurementCollection.Items.Add(measurement);
            }

            return measurementCollection;
        }

        /// <summary>
        /// Sends the collection on config.OutcomingQueue and keeps its items in measurementToStore
        /// when the broker returns false or throws. An empty collection is neither sent nor kept.
        /// </summary>
        private  void SendOrStoreMeasurements(MeasurementCollection measurementCollection)
        {
            if (measurementCollection.Items.Count > 0)
            {
                
                Logger.Info("Sending Measurements on " + config.OutcomingQueue + " queue.");

                
                try
                {
                    // The entire collection is serialized to JSON for the log on every send, so
                    // this line grows with the number of samples.
                    Logger.Info("Sending: " + jsonSerializer.Serialize(measurementCollection));
                    // A false result and an exception lead to the same outcome: the items are
                    // appended to measurementToStore.
                    if (!messageBroker.Send(config.OutcomingQueue, measurementCollection))
                    {
                        Logger.Info("Error sending Measurements on Message Broker. Storing into DB for a future sending attempts.");
                        // The lock on locker keeps this append from overlapping with any other
                        // code that locks the same object while using measurementToStore.
                        lock (locker) measurementToStore.AddRange(measurementCollection.Items);
                    }

                }
                catch (Exception x)
                {
                    Logger.Info("Error sending Measurements on Message Broker. Storing into DB for a future sending attempts. Reason:");
                    // Only the stack trace is logged at Error level, not the exception message; an
                    // empty string is logged when the trace is null.
                    Logger.Error(x.StackTrace ?? string.Empty);
                    lock (locker) measurementToStore.AddRange(measurementCollection.Items);
                }
            }
        }


        /// <summary>
        /// Disposes the base first. Then, only for an explicit dispose and when a broker exists, it
        /// detaches MessageBrokerMessageReceived from the broker's MessageReceived event and
        /// disposes the broker.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing && (this.messageBroker != null))
            {
                // The handler is removed before disposal, so the broker keeps no delegate pointing
                // back at this task.
                this.messageBroker.MessageReceived -= this.MessageBrokerMessageReceived;
                this.messageBroker.Dispose();
            }
        }
    }
}
