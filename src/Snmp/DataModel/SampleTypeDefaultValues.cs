/*
 * Named default values for numeric weather and surface readings, all declared as double constants.
 * Readings of a kind share a value: temperature fields use 1001, most counts, depths and speeds
 * 65535, direction fields 361, and several situation and time fields -1.
 */
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp.DataModel
{
    public static class SampleTypeDefaultValues
    {
        #region Essential data
        /// <summary>
        /// Being const, each value is copied into calling assemblies at compile time, so a change
        /// here reaches them only after they are rebuilt.
        /// </summary>
        public const double AirTemperature = 1001;
        public const double AtmosphericPressure = 65535;
        public const double DewPointTemperature = 1001;
        public const double MinimumTemperaturePastTwentyFourHours = 1001;
        public const double MaximumTemperaturePastTwentyFourHours = 1001;
        public const double RainfallOrWaterEquivalentOfSnow = 65535;
        public const double RelativeHumidity = 101;
        public const double SolarRadiation = 2049;
        public const double Visibility = 1000001;
        public const double WetbulbTemperature = 1001;
        public const double SurfaceFreezingPoint = 1001;
        public const double SurfaceIceOrWaterDepth = 65535;
        public const double SurfaceSalinity = 65535;
        public const double SurfaceTemperature = 1001;
        public const double AmountOfWater = 255;
        public const double WindSpeed = 65535;
        /// <summary>
        /// Every value here is a whole number that a double holds exactly, so equality tests of a
        /// double reading against these constants compare exactly.
        /// </summary>
        public const double WindDirection = 361;
        public const double WindSpotSpeed = 65535;
        public const double WindSpotDirection = 361;
        public const double WindGustSpeed = 65535;
        public const double WindGustDirection = 361;
        public const double WindSensorSpotDirection = 361;
        #endregion

        #region General data - Additional
        /// <summary>
        /// -1 lies below the 1-based numbering of the situation enums, so casting it to
        /// EssVisibilitySituation or EssWindSituation gives a value that names no member.
        /// </summary>
        public const double CloudCoverSituation = -1;
        /// <summary>
        /// Unlike the -1 fields nearby, this default is the positive value 3.
        /// </summary>
        public const double PrecipitationIndicator = 3;

        public const double SnowfallAccumulationRate = 65535;

        public const double TotalPrecipitationPastOneHour = 65535;
        public const double TotalPrecipitationPastThreeHours = -1;
        public const double TotalPrecipitationPastSixHours = -1;
        public const double TotalPrecipitationPastTwelveHours = -1;
        public const double TotalPrecipitationPastTwentyFourHours = -1;

        public const double TerrestrialRadiation = 2049;

        public const double SolarRadiationPastTwentyFourHours = 65535;

        public const double TotalRadiation = 2049;
        public const double TotalSunPastTwentyFourHours = 1441;

        public const double WindSituation = -1;

        public const double AdjacentSnowDepth = 3001;
        public const double WaterDepth = 65535;
        public const double AmountOfSnow = 3001;
        public const double RoadwaySnowPackDepth = 3001;

        public const double PrecipitationSituation = -1;

        public const double AmountOfIce = 65535;

        public const double PrecipitationStartTime = -1;
        public const double PrecipitationEndTime = -1;

        public const double VisibilitySituation = -1;

        public const double PavementElevation = 1001;
        public const double PavementExposure = 101;
        public const double RoadSurfaceState = 65535;
        public const double PavementTemperature = 1001;
        public const double SurfaceConductivity = 65535;

        /// <summary>
        /// -1 is also outside EssSurfaceBlackIceSignal, whose members run from 1 to 4.
        /// </summary>
        public const double SurfaceBlackIceSignal = -1;

        public const double CoLevel = 255;
        public const double Co2Level = 65535;
        public const double NoLevel = 255;
        public const double No2Level = 255;
        public const double So2Level = 65535;
        public const double OzoneLevel = 255;
        public const double Pm10Level = 65535;

        public const double EssSurfaceConductivityV2 = 65535;
        /// <summary>
        /// Sensor-level wind fields repeat the values of the essential wind fields above: 361 for
        /// directions and 65535 for speeds.
        /// </summary>
        public const double WindSensorAvgDirection = 361;
        public const double WindSensorAvgSpeed = 65535;
        public const double WindSensorSpotSpeed = 65535;
        public const double WindSensorGustSpeed = 65535;
        public const double WindSensorGustDirection = 361;
        #endregion
    }
}
