// Stand-in for the maker's platform library Braroro.Elvovia.TC.Libs.DataModels, which is not to be
// had here: the messages and assets the adapter exchanges with the platform, with the members it
// uses.
using System;
using System.Collections.Generic;
using System.Linq;
using Braroro.Elvovia.TC.Libs.Messaging;

namespace Braroro.Elvovia.TC.Libs.DataModels
{
    [Serializable]
    public class Parameter
    {
        public Parameter()
        {
        }

        public Parameter(string key, object value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; set; }

        public object Value { get; set; }
    }

    public static class AssetType
    {
        public const string EnvironmentSensor = "EnvironmentSensor";
        public const string DETECTOR = "DETECTOR";
    }

    public enum AssetCategoryType
    {
        TRAFFIC
    }

    public class AssetParameter : Parameter
    {
        public AssetParameter()
        {
        }

        public AssetParameter(string key, object value) : base(key, value)
        {
        }
    }

    public class Asset
    {
        public int Id { get; set; }
        public string Uid { get; set; }
        public string SystemUid { get; set; }
        public string ExternalId { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public string Type { get; set; }
        public AssetCategoryType Category { get; set; }
        public string DeviceType { get; set; }
        public int DeviceTypeId { get; set; }
        public DateTime LastUpdate { get; set; }
        public List<AssetParameter> Parameters { get; set; } = new List<AssetParameter>();

        public object GetParameter(string key) => Parameters?.FirstOrDefault(p => p.Key == key)?.Value;

        public T GetParameterValue<T>(string key)
        {
            var value = GetParameter(key);
            return value == null ? default : (T)Convert.ChangeType(value, typeof(T));
        }

        public bool TryFindParameterValue(string key, object value, bool ignoreCase) =>
            Parameters?.Any(p => p.Key == key && string.Equals(p.Value?.ToString(), value?.ToString(),
                ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal)) == true;
    }

    public class AssetCollection : IMessage
    {
        public List<Asset> Items { get; set; }
    }

    public class Alarm
    {
        public string Uid { get; set; }
        public string ExternalId { get; set; }
        public string AssociatedAsset { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime? EndTime { get; set; }
        public List<Parameter> Parameters { get; set; }
    }

    public class AlarmCollection : IMessage
    {
        public AlarmCollection()
        {
        }

        public AlarmCollection(List<Alarm> items)
        {
            Items = items;
        }

        public List<Alarm> Items { get; set; }
    }

    public enum WellKnownEnvironmentSensorStatusType
    {
        Undef = 0,
        Ok = 1,
        NotResponding = 2
    }

    public class DiagnosticStatus
    {
        public string AssociatedAsset { get; set; }
        public DateTime StatusTime { get; set; }
        public DateTime LastUpdateTime { get; set; }
        public int Status { get; set; }
        public List<Parameter> Parameters { get; set; }
    }

    public class DiagnosticStatusCollection : IMessage
    {
        public List<DiagnosticStatus> Items { get; set; }
    }

    public enum MeasurementType
    {
        Undef = 0
    }

    public enum SampleType
    {
        Undef = 0,
        AirTemp,
        DewPoint,
        HtsHumidity,
        HtsTemp,
        MaximumAirTemp,
        MaximumSurfaceTemp,
        MinimumAirTemp,
        MinimumSurfaceTemp,
        SubSurfaceTemp,
        SurfaceInfraRedTemp,
        SurfaceTemp,
        AtmosphericPressure,
        WindDirection,
        WindSpeed,
        WindGustSpeed,
        WindGustDirection,
        WindSpotDirection,
        WindSpotSpeed,
        WindSituation,
        RelativeHumidity,
        RainfallOrWaterEquivalentOfSnow,
        SnowfallAccumulationRate,
        TotalPrecipitationPastOneHour,
        TotalPrecipitationPastThreeHours,
        TotalPrecipitationPastSixHours,
        TotalPrecipitationPastTwelveHours,
        TotalPrecipitationPastTwentyFourHours,
        TerrestrialRadiation,
        SolarRadiation,
        SolarRadiationPastTwentyFourHours,
        TotalRadiation,
        TotalSunPastTwentyFourHours,
        WindSensorAvgSpeed,
        WindSensorAvgDirection,
        WindSensorSpotSpeed,
        WindSensorSpotDirection,
        WindSensorGustSpeed,
        WindSensorGustDirection,
        WindSensorSituation,
        WetbulbTemperature,
        WaterDepth,
        AdjacentSnowDepth,
        AmountOfSnow,
        RoadwaySnowPackDepth,
        PrecipitationIndicator,
        PrecipitationSituation,
        AmountOfIce,
        PrecipitationStartTime,
        PrecipitationEndTime,
        WaterLevelSensorReading,
        CloudCoverSituation,
        Visibility,
        VisibilitySituation,
        CoLevel,
        Co2Level,
        NoLevel,
        No2Level,
        So2Level,
        OzoneLevel,
        Pm10Level,
        PavementElevation,
        PavementExposure,
        RoadSurfaceState,
        PavementTemperature,
        AmountOfWater,
        SurfaceSalinity,
        SurfaceConductivity,
        SurfaceFreezingPoint,
        SurfaceBlackIceSignal,
        SurfaceIceOrWaterDepth,
        EssSurfaceConductivityV2,
        SubSurfaceMoisture
    }

    public enum SampleUnitType
    {
        Undef = 0,
        TenthsOfMillibar,
        Degrees,
        TenthsOfMeterPerSecond,
        Percent,
        TenthsOfGramPerSquareMeterPerSecond,
        TenThousandthsOfMeterPerHour,
        TenthsOfKilogramPerSquareMeter,
        WattPerSquareMeter,
        JoulePerSquareMeter,
        Minutes,
        DegreesCelsius,
        TenthsOfDegreeCelsius,
        Centimeters,
        Millimeters,
        Seconds,
        TenthsOfMeter,
        PartsPerMillion,
        PartsPerBillion,
        MicrogramsPerCubicMeter,
        PartsPerHundredThousand,
        Mhos,
        TenthsOfMillimeter
    }

    [Serializable]
    public class SampleTypeInfo
    {
        public SampleTypeInfo()
        {
        }

        public SampleTypeInfo(SampleType type, SampleUnitType unit)
        {
            Type = type;
            Unit = unit;
        }

        public SampleType Type { get; set; }

        public SampleUnitType Unit { get; set; }
    }

    public class Sample
    {
        public SampleTypeInfo Type { get; set; }
        public int? Accuracy { get; set; }
        public int Period { get; set; }
        public DateTime SampleTime { get; set; }
        public object Value { get; set; }
    }

    public class Measurement
    {
        public string AssociatedAsset { get; set; }
        public DateTime MeasurementTime { get; set; }
        public MeasurementType Type { get; set; }
        public List<Sample> Samples { get; set; }
    }

    public class MeasurementCollection : IMessage
    {
        public List<Measurement> Items { get; set; }
    }

    public enum CommandType
    {
        Undef = 0,
        EssGetAdjacentSnowDepth,
        EssGetAirQualityBlock,
        EssGetAirTemperature,
        EssGetAtmosphericPressure,
        EssGetAvgWindDirection,
        EssGetAvgWindSpeed,
        EssGetCloudSituation,
        EssGetCo,
        EssGetCo2,
        EssGetDewpointTemp,
        EssGetIceThickness,
        EssGetInstantaneousSolarRadiation,
        EssGetInstantaneousTerrestrialRadiation,
        EssGetMaxTemp,
        EssGetMaxWindGustDir,
        EssGetMaxWindGustSpeed,
        EssGetMinTemp,
        EssGetNo,
        EssGetNo2,
        EssGetO3,
        EssGetPavementElevation,
        EssGetPavementExposure,
        EssGetPavementTemperature,
        EssGetPm10,
        EssGetPrecipRate,
        EssGetPrecipSituation,
        EssGetPrecipYesNo,
        EssGetPrecipitation24Hours,
        EssGetPrecipitationEndTime,
        EssGetPrecipitationOneHour,
        EssGetPrecipitationSixHours,
        EssGetPrecipitationStartTime,
        EssGetPrecipitationThreeHours,
        EssGetPrecipitationTwelveHours,
        EssGetRelativeHumidity,
        EssGetRoadwaySnowDepth,
        EssGetRoadwaySnowPackDepth,
        EssGetSnowfallAccumRate,
        EssGetSo2,
        EssGetSolarRadiation,
        EssGetSpotWindDirection,
        EssGetSpotWindSpeed,
        EssGetSurfaceBlackIceSignal,
        EssGetSurfaceConductivity,
        EssGetSurfaceConductivityV2,
        EssGetSurfaceFreezePoint,
        EssGetSurfaceIceOrWaterDepth,
        EssGetSurfaceSalinity,
        EssGetSurfaceStatus,
        EssGetSurfaceTemperature,
        EssGetSurfaceWaterDepth,
        EssGetTotalRadiation,
        EssGetTotalSun,
        EssGetVisibility,
        EssGetVisibilitySituation,
        EssGetWaterDepth,
        EssGetWaterLevelSensorReading,
        EssGetWetbulbTemp,
        EssGetWindSensorAvgDirection,
        EssGetWindSensorAvgSpeed,
        EssGetWindSensorSpotDirection,
        EssGetWindSensorSpotSpeed,
        EssGetWindSituation,
        GetGustSpeedEss,
        GetWindSensorGustDirectionEss,
        GetWindSensorSituation
    }

    public class Command
    {
        public string AssociatedAsset { get; set; }
        public CommandType Type { get; set; }
        public List<Parameter> Parameters { get; set; }
    }

    public class CommandCollection : IMessage
    {
        public List<Command> Items { get; set; }
    }

    public enum ResponseStatusType
    {
        OK = 0,
        ERROR = 1
    }

    public class CommandResponse
    {
        public CommandResponse()
        {
        }

        public CommandResponse(string uid, string message, ResponseStatusType status, List<Parameter> parameters)
        {
            UId = uid;
            Message = message;
            Status = status;
            Parameters = parameters;
        }

        public string UId { get; set; }
        public string Message { get; set; }
        public ResponseStatusType Status { get; set; }
        public List<Parameter> Parameters { get; set; }
    }

    public class CommandResponseCollection : IMessage
    {
        public List<CommandResponse> Items { get; set; }
    }
}
