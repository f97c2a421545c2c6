/*
 * Gathers SNMP object identifiers as compile-time string constants, each followed by a Desc
 * constant that carries a text label for it. Most Desc values come from nameof and so equal the
 * constant's own identifier, while a few are hand-written literals in lowerCamelCase. Identifiers
 * ending in .0 name one scalar instance and can go straight into a GET. Those ending in a column
 * number under a table entry need a row's index appended first, and bare table, entry and group
 * nodes only mark subtrees for a walk. Nothing here holds state or depends on call order.
 */
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp
{
    /// <summary>
    /// Every member is const, so its value is copied into each calling assembly at compile time; a
    /// caller built separately keeps the old identifier after a change here until it is rebuilt.
    /// </summary>
    public static class Requests
    {
        #region ess basic data
        public const string EssAtmosphericPressure = "1.3.6.1.4.1.1206.4.2.5.1.7.4.0";
        /// <summary>
        /// nameof yields the constant's own identifier, here "EssAtmosphericPressure", so renaming
        /// the constant also changes the label and anything that matches on it.
        /// </summary>
        public const string EssAtmosphericPressureDesc = nameof(EssAtmosphericPressure);
        /// <summary>
        /// Has no trailing .0: the string equals EssTemperatureSensorEntry plus .3, making it
        /// column 3 of the temperature table, next to the index and height columns. A GET needs a
        /// row suffix, e.g. appending .1 gives 1.3.6.1.4.1.1206.4.2.5.2.5.2.1.3.1 for the row whose
        /// index is 1; sent bare it names no instance.
        /// </summary>
        public const string EssAirTemperature = "1.3.6.1.4.1.1206.4.2.5.2.5.2.1.3";
        public const string EssAirTemperatureDesc = nameof(EssAirTemperature);

        /// <summary>
        /// Wet-bulb, dewpoint, maximum and minimum temperature are scalars at arcs 3 to 6 under
        /// …5.2.5, the branch whose arc 1 is EssNumTemperatureSensors and arc 2 the temperature
        /// table.
        /// </summary>
        public const string EssWetbulbTemp = "1.3.6.1.4.1.1206.4.2.5.2.5.3.0";
        public const string EssWetbulbTempDesc = nameof(EssWetbulbTemp);
        public const string EssDewpointTemp = "1.3.6.1.4.1.1206.4.2.5.2.5.4.0";
        public const string EssDewpointTempDesc = nameof(EssDewpointTemp);
        public const string EssMaxTemp = "1.3.6.1.4.1.1206.4.2.5.2.5.5.0";
        public const string EssMaxTempDesc = nameof(EssMaxTemp);
        public const string EssMinTemp = "1.3.6.1.4.1.1206.4.2.5.2.5.6.0";
        public const string EssMinTempDesc = nameof(EssMinTemp);
        /// <summary>
        /// Shares the …5.2.8 branch with EssVisibilitySituation in the visibility region.
        /// </summary>
        public const string EssVisibility = "1.3.6.1.4.1.1206.4.2.5.2.8.1.0";
        public const string EssVisibilityDesc = nameof(EssVisibility);
        /// <summary>
        /// Although grouped with basic data, this scalar is arc 3 of the …5.2.6 branch, between
        /// EssAdjacentSnowDepth at arc 2 and EssRoadwaySnowPackDepth at arc 4 in the precipitation
        /// region.
        /// </summary>
        public const string EssRoadwaySnowDepth = "1.3.6.1.4.1.1206.4.2.5.2.6.3.0";
        public const string EssRoadwaySnowDepthDesc = nameof(EssRoadwaySnowDepth);
        /// <summary>
        /// Average and gust wind values live under …5.1.11, whereas the spot speed and direction
        /// below live under …5.2.4 beside EssWindSituation. Each is therefore a separate object,
        /// and reading one never returns another; per-sensor wind values are further columns of the
        /// wind sensor table.
        /// </summary>
        public const string EssAvgWindSpeed = "1.3.6.1.4.1.1206.4.2.5.1.11.2.0";
        public const string EssAvgWindSpeedDesc = nameof(EssAvgWindSpeed);
        public const string EssMaxWindGustSpeed = "1.3.6.1.4.1.1206.4.2.5.1.11.41.0";
        public const string EssMaxWindGustSpeedDesc = nameof(EssMaxWindGustSpeed);
        public const string EssSpotWindSpeed = "1.3.6.1.4.1.1206.4.2.5.2.4.2.0";
        public const string EssSpotWindSpeedDesc = nameof(EssSpotWindSpeed);
        public const string EssSpotWindDirection = "1.3.6.1.4.1.1206.4.2.5.2.4.1.0";
        public const string EssSpotWindDirectionDesc = nameof(EssSpotWindDirection);
        public const string EssAvgWindDirection = "1.3.6.1.4.1.1206.4.2.5.1.11.1.0";
        public const string EssAvgWindDirectionDesc = nameof(EssAvgWindDirection);
        public const string EssMaxWindGustDir = "1.3.6.1.4.1.1206.4.2.5.1.11.43.0";
        public const string EssMaxWindGustDirDesc = nameof(EssMaxWindGustDir);

        /// <summary>
        /// Humidity, precipitation rate, snowfall rate and the precipitation totals are scalars
        /// under …5.1.13; the totals for one, three, six, twelve and 24 hours take the consecutive
        /// arcs 19 to 23.
        /// </summary>
        public const string EssRelativeHumidity = "1.3.6.1.4.1.1206.4.2.5.1.13.3.0";
        public const string EssRelativeHumidityDesc = nameof(EssRelativeHumidity);
        public const string EssPrecipRate = "1.3.6.1.4.1.1206.4.2.5.1.13.14.0";
        public const string EssPrecipRateDesc = nameof(EssPrecipRate);
        public const string EssSnowfallAccumRate = "1.3.6.1.4.1.1206.4.2.5.1.13.15.0";
        public const string EssSnowfallAccumRateDesc = nameof(EssSnowfallAccumRate);
        public const string EssPrecipitationOneHour = "1.3.6.1.4.1.1206.4.2.5.1.13.19.0";
        public const string EssPrecipitationOneHourDesc = nameof(EssPrecipitationOneHour);
        public const string EssPrecipitationThreeHours = "1.3.6.1.4.1.1206.4.2.5.1.13.20.0";
        public const string EssPrecipitationThreeHoursDesc = nameof(EssPrecipitationThreeHours);
        public const string EssPrecipitationSixHours = "1.3.6.1.4.1.1206.4.2.5.1.13.21.0";
        public const string EssPrecipitationSixHoursDesc = nameof(EssPrecipitationSixHours);
        public const string EssPrecipitationTwelveHours = "1.3.6.1.4.1.1206.4.2.5.1.13.22.0";
        public const string EssPrecipitationTwelveHoursDesc = nameof(EssPrecipitationTwelveHours);
        public const string EssPrecipitation24Hours = "1.3.6.1.4.1.1206.4.2.5.1.13.23.0";
        public const string EssPrecipitation24HoursDesc = nameof(EssPrecipitation24Hours);

        /// <summary>
        /// Radiation and sunshine scalars sit under …5.1.14 at arcs 17, 18, 24, 25 and 31, apart
        /// from EssTotalRadiationPeriod, which is under …5.2.7 in the radiation region.
        /// </summary>
        public const string EssInstantaneousTerrestrialRadiation = "1.3.6.1.4.1.1206.4.2.5.1.14.17.0";
        public const string EssInstantaneousTerrestrialRadiationDesc = nameof(EssInstantaneousTerrestrialRadiation);
        public const string EssInstantaneousSolarRadiation = "1.3.6.1.4.1.1206.4.2.5.1.14.18.0";
        public const string EssInstantaneousSolarRadiationDesc = nameof(EssInstantaneousSolarRadiation);
        public const string EssSolarRadiation = "1.3.6.1.4.1.1206.4.2.5.1.14.24.0";
        public const string EssSolarRadiationDesc = nameof(EssSolarRadiation);
        public const string EssTotalRadiation = "1.3.6.1.4.1.1206.4.2.5.1.14.25.0";
        public const string EssTotalRadiationDesc = nameof(EssTotalRadiation);
        public const string EssTotalSun = "1.3.6.1.4.1.1206.4.2.5.1.14.31.0";
        public const string EssTotalSunDesc = nameof(EssTotalSun);

        public const string EssSnapshotCameraFilename = "";
        public const string EssSnapshotCameraFilenameDesc = nameof(EssSnapshotCameraFilename);

        /// <summary>
        /// The only constant under …5.1.2; like the rest of this region it is a .0 scalar.
        /// </summary>
        public const string EssTypeofStation = "1.3.6.1.4.1.1206.4.2.5.1.2.1.0";
        public const string EssTypeofStationDesc = nameof(EssTypeofStation);
        #endregion
        #region ess settings data
        /// <summary>
        /// Settings are scalars spread over three branches: …5.2.1 for category and site
        /// description, …5.2.2 for position and vehicle movement, and …5.2.3 for reference,
        /// pressure and wind sensor heights.
        /// </summary>
        public const string EssNtcipCategory = "1.3.6.1.4.1.1206.4.2.5.2.1.1.0";
        public const string EssNtcipCategoryDesc = nameof(EssNtcipCategory);
        public const string EssNtcipSiteDescription = "1.3.6.1.4.1.1206.4.2.5.2.1.2.0";
        public const string EssNtcipSiteDescriptionDesc = nameof(EssNtcipSiteDescription);
        public const string EssLatitude = "1.3.6.1.4.1.1206.4.2.5.2.2.1.0";
        public const string EssLatitudeDesc = nameof(EssLatitude);
        public const string EssLongitude = "1.3.6.1.4.1.1206.4.2.5.2.2.2.0";
        public const string EssLongitudeDesc = nameof(EssLongitude);
        public const string EssVehicleSpeed = "1.3.6.1.4.1.1206.4.2.5.2.2.3.0";
        public const string EssVehicleSpeedDesc = nameof(EssVehicleSpeed);
        public const string EssVehicleBearing = "1.3.6.1.4.1.1206.4.2.5.2.2.4.0";
        public const string EssVehicleBearingDesc = nameof(EssVehicleBearing);
        public const string EssOdometer = "1.3.6.1.4.1.1206.4.2.5.2.2.5.0";
        public const string EssOdometerDesc = nameof(EssOdometer);
        public const string EssReferenceHeight = "1.3.6.1.4.1.1206.4.2.5.2.3.1.0";
        public const string EssReferenceHeightDesc = nameof(EssReferenceHeight);
        public const string EssPressureHeight = "1.3.6.1.4.1.1206.4.2.5.2.3.2.0";
        public const string EssPressureHeightDesc = nameof(EssPressureHeight);
        /// <summary>
        /// A single scalar, distinct from the WindSensorHeight column of the wind sensor table,
        /// which has one value per row.
        /// </summary>
        public const string EssWindSensorHeight = "1.3.6.1.4.1.1206.4.2.5.2.3.3.0";
        public const string EssWindSensorHeightDesc = nameof(EssWindSensorHeight);
        #endregion
        #region wind
        /// <summary>
        /// Arcs 1 to 3 of …5.2.4 hold the spot direction and spot speed, both in the basic region,
        /// and this situation value.
        /// </summary>
        public const string EssWindSituation = "1.3.6.1.4.1.1206.4.2.5.2.4.3.0";
        public const string EssWindSituationDesc = nameof(EssWindSituation);

        /// <summary>
        /// A .0 scalar at arc 7 of the wind branch, separate from the table rows under arc 8, so it
        /// is read with a plain GET.
        /// </summary>
        public const string WindSensorTableNumSensors = "1.3.6.1.4.1.1206.4.2.5.2.4.7.0";
        public const string WindSensorTableNumSensorsDesc = nameof(WindSensorTableNumSensors);

        /// <summary>
        /// Columns 1 to 10 of the wind sensor entry …5.2.4.8.1, which has no constant of its own.
        /// Each needs a row suffix: WindSensorGustSpeed plus .2 gives
        /// 1.3.6.1.4.1.1206.4.2.5.2.4.8.1.8.2, the gust speed of the row whose index is 2.
        /// </summary>
        public const string WindSensorIndex = "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.1";
        public const string WindSensorIndexDesc = nameof(WindSensorIndex);
        public const string WindSensorHeight = "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.2";
        public const string WindSensorHeightDesc = nameof(WindSensorHeight);
        public const string WindSensorLocation = "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.3";
        public const string WindSensorLocationDesc = nameof(WindSensorLocation);
        public const string WindSensorAvgSpeed = "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.4";
        public const string WindSensorAvgSpeedDesc = nameof(WindSensorAvgSpeed);
        public const string WindSensorAvgDirection = "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.5";
        public const string WindSensorAvgDirectionDesc = nameof(WindSensorAvgDirection);
        public const string WindSensorSpotSpeed = "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.6";
        public const string WindSensorSpotSpeedDesc = nameof(WindSensorSpotSpeed);
        public const string WindSensorSpotDirection = "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.7";
        public const string WindSensorSpotDirectionDesc = nameof(WindSensorSpotDirection);
        public const string WindSensorGustSpeed = "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.8";
        public const string WindSensorGustSpeedDesc = nameof(WindSensorGustSpeed);
        public const string WindSensorGustDirection = "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.9";
        public const string WindSensorGustDirectionDesc = nameof(WindSensorGustDirection);
        /// <summary>
        /// Column 10 ends in .10, so as plain text it sorts between column 1 and column 2.
        /// Identifiers must be ordered arc by arc as numbers, not by string comparison, to match
        /// the order an agent walks them in.
        /// </summary>
        public const string WindSensorSituation = "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.10";
        public const string WindSensorSituationDesc = nameof(WindSensorSituation);
        #endregion
        #region temperature
        /// <summary>
        /// A .0 scalar at arc 1, beside the table at arc 2; the table's rows are reached through
        /// the columns of EssTemperatureSensorEntry, among them EssAirTemperature in the basic
        /// region.
        /// </summary>
        public const string EssNumTemperatureSensors = "1.3.6.1.4.1.1206.4.2.5.2.5.1.0";
        public const string EssNumTemperatureSensorsDesc = nameof(EssNumTemperatureSensors);
        /// <summary>
        /// Table and entry are non-leaf nodes with no instance, so a GET on them yields
        /// noSuchObject rather than a value. A walk from either returns the columns in turn: all
        /// rows of the index column first, then all rows of the height column, and so on.
        /// </summary>
        public const string EssTemperatureSensorTable = "1.3.6.1.4.1.1206.4.2.5.2.5.2";
        public const string EssTemperatureSensorTableDesc = nameof(EssTemperatureSensorTable);
        public const string EssTemperatureSensorEntry = "1.3.6.1.4.1.1206.4.2.5.2.5.2.1";
        public const string EssTemperatureSensorEntryDesc = nameof(EssTemperatureSensorEntry);
        public const string EssTemperatureSensorIndex = "1.3.6.1.4.1.1206.4.2.5.2.5.2.1.1";
        public const string EssTemperatureSensorIndexDesc = nameof(EssTemperatureSensorIndex);
        public const string EssTemperatureSensorHeight = "1.3.6.1.4.1.1206.4.2.5.2.5.2.1.2";
        public const string EssTemperatureSensorHeightDesc = nameof(EssTemperatureSensorHeight);
        #endregion
        #region precipitation
        /// <summary>
        /// This region's scalars take arcs 1, 2 and 4 to 12 of …5.2.6; arc 3 is EssRoadwaySnowDepth
        /// in the basic region.
        /// </summary>
        public const string EssWaterDepth = "1.3.6.1.4.1.1206.4.2.5.2.6.1.0";
        public const string EssWaterDepthDesc = nameof(EssWaterDepth);
        public const string EssAdjacentSnowDepth = "1.3.6.1.4.1.1206.4.2.5.2.6.2.0";
        public const string EssAdjacentSnowDepthDesc = nameof(EssAdjacentSnowDepth);
        public const string EssRoadwaySnowPackDepth = "1.3.6.1.4.1.1206.4.2.5.2.6.4.0";
        public const string EssRoadwaySnowPackDepthDesc = nameof(EssRoadwaySnowPackDepth);
        /// <summary>
        /// Inside this class the simple name EssPrecipYesNo binds to this string constant, not to
        /// the DataModel enum of the same name, so code here must qualify the enum to use it.
        /// </summary>
        public const string EssPrecipYesNo = "1.3.6.1.4.1.1206.4.2.5.2.6.5.0";
        public const string EssPrecipYesNoDesc = nameof(EssPrecipYesNo);
        /// <summary>
        /// Like EssPrecipYesNo, this constant shares its name with a DataModel enum and hides that
        /// enum's simple name within this class.
        /// </summary>
        public const string EssPrecipSituation = "1.3.6.1.4.1.1206.4.2.5.2.6.6.0";
        public const string EssPrecipSituationDesc = nameof(EssPrecipSituation);
        public const string EssIceThickness = "1.3.6.1.4.1.1206.4.2.5.2.6.7.0";
        public const string EssIceThicknessDesc = nameof(EssIceThickness);

        public const string EssPrecipitationStartTime = "1.3.6.1.4.1.1206.4.2.5.2.6.8.0";
        public const string EssPrecipitationStartTimeDesc = nameof(EssPrecipitationStartTime);
        public const string EssPrecipitationEndTime = "1.3.6.1.4.1.1206.4.2.5.2.6.9.0";
        public const string EssPrecipitationEndTimeDesc = nameof(EssPrecipitationEndTime);

        public const string PrecipitationSensorModelInformation = "1.3.6.1.4.1.1206.4.2.5.2.6.10.0";
        /// <summary>
        /// A hand-written label in lowerCamelCase, "precipitationSensorModelInformation"; nameof
        /// would give the PascalCase identifier instead, so this label stays fixed if the constant
        /// is renamed.
        /// </summary>
        public const string PrecipitationSensorModelInformationDesc = "precipitationSensorModelInformation";

        /// <summary>
        /// The count scalar is at arc 11, the table node at arc 12 and its entry at 12.1. The index
        /// and reading are columns 1 and 2 of that entry, and each needs a row suffix before a GET.
        /// </summary>
        public const string WaterLevelSensorTableNumSensors = "1.3.6.1.4.1.1206.4.2.5.2.6.11.0";
        public const string WaterLevelSensorTableNumSensorsDesc = nameof(WaterLevelSensorTableNumSensors);
        public const string WaterLevelSensorTable = "1.3.6.1.4.1.1206.4.2.5.2.6.12";
        public const string WaterLevelSensorTableDesc = "waterLevelSensorTable";
        public const string WaterLevelSensorEntry = "1.3.6.1.4.1.1206.4.2.5.2.6.12.1";
        public const string WaterLevelSensorEntryDesc = "waterLevelSensorEntry";
        public const string WaterLevelSensorIndex = "1.3.6.1.4.1.1206.4.2.5.2.6.12.1.1";
        public const string WaterLevelSensorIndexDesc = "waterLevelSensorIndex";
        public const string WaterLevelSensorReading = "1.3.6.1.4.1.1206.4.2.5.2.6.12.1.2";
        /// <summary>
        /// Unlike the hand-written lowerCamelCase labels of its sibling table, entry and index
        /// constants, this one comes from nameof, giving "WaterLevelSensorReading"; code matching
        /// labels from this group meets both casings.
        /// </summary>
        public const string WaterLevelSensorReadingDesc = nameof(WaterLevelSensorReading);
        #endregion
        #region radiation
        /// <summary>
        /// Also shares its name with a DataModel enum, which it hides inside this class. Arcs 1 and
        /// 2 of …5.2.7 hold this value and EssTotalRadiationPeriod.
        /// </summary>
        public const string EssCloudSituation = "1.3.6.1.4.1.1206.4.2.5.2.7.1.0";
        public const string EssCloudSituationDesc = nameof(EssCloudSituation);
        public const string EssTotalRadiationPeriod = "1.3.6.1.4.1.1206.4.2.5.2.7.2.0";
        public const string EssTotalRadiationPeriodDesc = nameof(EssTotalRadiationPeriod);
        #endregion
        #region visibility
        /// <summary>
        /// Arc 3 of …5.2.8; arc 1 is EssVisibility in the basic region.
        /// </summary>
        public const string EssVisibilitySituation = "1.3.6.1.4.1.1206.4.2.5.2.8.3.0";
        public const string EssVisibilitySituationDesc = nameof(EssVisibilitySituation);
        #endregion
        #region pavement
        /// <summary>
        /// The constant's name starts lowercase, but its label is the literal
        /// "NumEssPavementSensors", not nameof's "numEssPavementSensors", so renaming the constant
        /// leaves the label unchanged. It is the .0 scalar at arc 1, beside the pavement table at
        /// arc 2.
        /// </summary>
        public const string numEssPavementSensors = "1.3.6.1.4.1.1206.4.2.5.2.9.1.0";
        public const string numEssPavementSensorsDesc = "NumEssPavementSensors";

        /// <summary>
        /// Columns 1 to 19 of the pavement sensor entry …5.2.9.2.1, each needing a row suffix, e.g.
        /// EssSurfaceTemperature plus .1 gives 1.3.6.1.4.1.1206.4.2.5.2.9.2.1.8.1.
        /// </summary>
        public const string EssPavementSensorIndex = "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.1";
        public const string EssPavementSensorIndexDesc = nameof(EssPavementSensorIndex);
        public const string EssPavementSensorLocation = "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.2";
        public const string EssPavementSensorLocationDesc = nameof(EssPavementSensorLocation);
        public const string EssPavementType = "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.3";
        public const string EssPavementTypeDesc = nameof(EssPavementType);
        public const string EssPavementElevation = "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.4";
        public const string EssPavementElevationDesc = nameof(EssPavementElevation);
        public const string EssPavementExposure = "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.5";
        public const string EssPavementExposureDesc = nameof(EssPavementExposure);
        public const string EssPavementSensorType = "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.6";
        public const string EssPavementSensorTypeDesc = nameof(EssPavementSensorType);
        public const string EssSurfaceStatus = "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.7";
        public const string EssSurfaceStatusDesc = nameof(EssSurfaceStatus);
        public const string EssSurfaceTemperature = "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.8";
        public const string EssSurfaceTemperatureDesc = nameof(EssSurfaceTemperature);
        public const string EssPavementTemperature = "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.9";
        public const string EssPavementTemperatureDesc = nameof(EssPavementTemperature);
        public const string EssSurfaceWaterDepth = "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.10";
        public const string EssSurfaceWaterDepthDesc = nameof(EssSurfaceWaterDepth);
        public const string EssSurfaceSalinity = "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.11";
        public const string EssSurfaceSalinityDesc = nameof(EssSurfaceSalinity);
        public const string EssSurfaceConductivity = "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.12";
        public const string EssSurfaceConductivityDesc = nameof(EssSurfaceConductivity);
        public const string EssSurfaceFreezePoint = "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.13";
        public const string EssSurfaceFreezePointDesc = nameof(EssSurfaceFreezePoint);
        public const string EssSurfaceBlackIceSignal = "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.14";
        public const string EssSurfaceBlackIceSignalDesc = nameof(EssSurfaceBlackIceSignal);
        public const string EssPavementSensorError = "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.15";
        public const string EssPavementSensorErrorDesc = nameof(EssPavementSensorError);
        public const string EssSurfaceIceOrWaterDepth = "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.16";
        public const string EssSurfaceIceOrWaterDepthDesc = nameof(EssSurfaceIceOrWaterDepth);
        /// <summary>
        /// Column 17 is its own column, apart from EssSurfaceConductivity at column 12, so the two
        /// are requested independently.
        /// </summary>
        public const string EssSurfaceConductivityV2 = "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.17";
        public const string EssSurfaceConductivityV2Desc = nameof(EssSurfaceConductivityV2);
        public const string PavementSensorModelInformation = "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.18";
        /// <summary>
        /// Both trailing columns use hand-written lowerCamelCase labels instead of nameof.
        /// </summary>
        public const string PavementSensorModelInformationDesc = "pavementSensorModelInformation";
        public const string PavementSensorTemperatureDepth = "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.19";
        public const string PavementSensorTemperatureDepthDesc = "pavementSensorTemperatureDepth";

        /// <summary>
        /// A .0 scalar at arc 3 of …5.2.9; the subsurface table columns that follow sit under the
        /// entry …5.2.9.4.1.
        /// </summary>
        public const string NumEssSubSurfaceSensors = "1.3.6.1.4.1.1206.4.2.5.2.9.3.0";
        public const string NumEssSubSurfaceSensorsDesc = nameof(NumEssSubSurfaceSensors);

        /// <summary>
        /// Subsurface columns take arcs 1 to 5, 7 and 8 of the entry, and each needs a row suffix
        /// like the pavement columns.
        /// </summary>
        public const string EssSubSurfaceSensorIndex = "1.3.6.1.4.1.1206.4.2.5.2.9.4.1.1";
        public const string EssSubSurfaceSensorIndexDesc = nameof(EssSubSurfaceSensorIndex);
        public const string EssSubSurfaceSensorLocation = "1.3.6.1.4.1.1206.4.2.5.2.9.4.1.2";
        public const string EssSubSurfaceSensorLocationDesc = nameof(EssSubSurfaceSensorLocation);
        public const string EssSubSurfaceType = "1.3.6.1.4.1.1206.4.2.5.2.9.4.1.3";
        public const string EssSubSurfaceTypeDesc = nameof(EssSubSurfaceType);
        public const string EssSubSurfaceSensorDepth = "1.3.6.1.4.1.1206.4.2.5.2.9.4.1.4";
        public const string EssSubSurfaceSensorDepthDesc = nameof(EssSubSurfaceSensorDepth);
        public const string EssSubSurfaceTemperature = "1.3.6.1.4.1.1206.4.2.5.2.9.4.1.5";
        public const string EssSubSurfaceTemperatureDesc = nameof(EssSubSurfaceTemperature);
        public const string EssSubSurfaceMoisture = "1.3.6.1.4.1.1206.4.2.5.2.9.4.1.7";
        public const string EssSubSurfaceMoistureDesc = nameof(EssSubSurfaceMoisture);
        public const string EssSubSurfaceSensorError = "1.3.6.1.4.1.1206.4.2.5.2.9.4.1.8";
        public const string EssSubSurfaceSensorErrorDesc = nameof(EssSubSurfaceSensorError);

        /// <summary>
        /// Block objects are .0 scalars at arcs 5 to 7 of …5.2.9, after the two tables; the V3
        /// block has its own identifier, so requesting one never returns the other.
        /// </summary>
        public const string EssPavementBlock = "1.3.6.1.4.1.1206.4.2.5.2.9.5.0";
        public const string EssPavementBlockDesc = nameof(EssPavementBlock);
        public const string EssSubSurfaceBlock = "1.3.6.1.4.1.1206.4.2.5.2.9.6.0";
        public const string EssSubSurfaceBlockDesc = nameof(EssSubSurfaceBlock);
        public const string EssPavementV3Block = "1.3.6.1.4.1.1206.4.2.5.2.9.7.0";
        public const string EssPavementV3BlockDesc = nameof(EssPavementV3Block);
        #endregion

        #region mobile friction
        /// <summary>
        /// Mobile observation scalars take arcs 1 to 3 of …5.2.10.
        /// </summary>
        public const string EssMobileFriction = "1.3.6.1.4.1.1206.4.2.5.2.10.1.0";
        public const string EssMobileFrictionDesc = nameof(EssMobileFriction);
        public const string EssMobileObservationGroundState = "1.3.6.1.4.1.1206.4.2.5.2.10.2.0";
        public const string EssMobileObservationGroundStateDesc = nameof(EssMobileObservationGroundState);
        public const string EssMobileObservationPavement = "1.3.6.1.4.1.1206.4.2.5.2.10.3.0";
        public const string EssMobileObservationPavementDesc = nameof(EssMobileObservationPavement);
        #endregion
        #region treatment
        /// <summary>
        /// The label is the literal "numEssTreatments"; the .0 scalar sits at arc 1 of …5.2.11,
        /// beside the treatment table at arc 2.
        /// </summary>
        public const string NumEssTreatments = "1.3.6.1.4.1.1206.4.2.5.2.11.1.0";
        public const string NumEssTreatmentsDesc = "numEssTreatments";

        /// <summary>
        /// Columns 1 to 4 of the treatment entry …5.2.11.2.1, each needing a row suffix. The amount
        /// and width that follow are .0 scalars at arcs 3 and 4, outside the table, so each carries
        /// one value rather than one per row.
        /// </summary>
        public const string EssPavementTreatmentIndex = "1.3.6.1.4.1.1206.4.2.5.2.11.2.1.1";
        public const string EssPavementTreatmentIndexDesc = nameof(EssPavementTreatmentIndex);
        public const string EssPaveTreatProductType = "1.3.6.1.4.1.1206.4.2.5.2.11.2.1.2";
        public const string EssPaveTreatProductTypeDesc = nameof(EssPaveTreatProductType);
        public const string EssPaveTreatProductForm = "1.3.6.1.4.1.1206.4.2.5.2.11.2.1.3";
        public const string EssPaveTreatProductFormDesc = nameof(EssPaveTreatProductForm);
        public const string EssPercentProductMix = "1.3.6.1.4.1.1206.4.2.5.2.11.2.1.4";
        public const string EssPercentProductMixDesc = nameof(EssPercentProductMix);
        public const string EssPaveTreatmentAmount = "1.3.6.1.4.1.1206.4.2.5.2.11.3.0";
        public const string EssPaveTreatmentAmountDesc = nameof(EssPaveTreatmentAmount);
        public const string EssPaveTreatmentWidth = "1.3.6.1.4.1.1206.4.2.5.2.11.4.0";
        public const string EssPaveTreatmentWidthDesc = nameof(EssPaveTreatmentWidth);
        /// <summary>
        /// Arc 5 of …5.2.11, with a literal lowerCamelCase label.
        /// </summary>
        public const string PavementTreatmentBlock = "1.3.6.1.4.1.1206.4.2.5.2.11.5.0";
        public const string PavementTreatmentBlockDesc = "pavementTreatmentBlock";

        #region pts pavement treatment system
        /// <summary>
        /// This region is nested inside the treatment region, and its scalars take the consecutive
        /// arcs 6 to 19 of the same …5.2.11 branch.
        /// </summary>
        public const string PtsOperationalMode = "1.3.6.1.4.1.1206.4.2.5.2.11.6.0";
        public const string PtsOperationalModeDesc = nameof(PtsOperationalMode);
        public const string PtsCommandState = "1.3.6.1.4.1.1206.4.2.5.2.11.7.0";
        public const string PtsCommandStateDesc = nameof(PtsCommandState);
        public const string PtsSprayerState = "1.3.6.1.4.1.1206.4.2.5.2.11.8.0";
        public const string PtsSprayerStateDesc = nameof(PtsSprayerState);
        public const string PtsSignalDuration = "1.3.6.1.4.1.1206.4.2.5.2.11.9.0";
        public const string PtsSignalDurationDesc = nameof(PtsSignalDuration);
        public const string PtsSignalEventCount = "1.3.6.1.4.1.1206.4.2.5.2.11.10.0";
        public const string PtsSignalEventCountDesc = nameof(PtsSignalEventCount);
        public const string PtsLastSignalEvent = "1.3.6.1.4.1.1206.4.2.5.2.11.11.0";
        public const string PtsLastSignalEventDesc = nameof(PtsLastSignalEvent);
        public const string PtsActiveEventCount = "1.3.6.1.4.1.1206.4.2.5.2.11.12.0";
        public const string PtsActiveEventCountDesc = nameof(PtsActiveEventCount);
        public const string PtsInactiveEventCount = "1.3.6.1.4.1.1206.4.2.5.2.11.13.0";
        public const string PtsInactiveEventCountDesc = nameof(PtsInactiveEventCount);
        public const string PtsLastActiveEvent = "1.3.6.1.4.1.1206.4.2.5.2.11.14.0";
        public const string PtsLastActiveEventDesc = nameof(PtsLastActiveEvent);
        public const string PtsLastInactiveEvent = "1.3.6.1.4.1.1206.4.2.5.2.11.15.0";
        public const string PtsLastInactiveEventDesc = nameof(PtsLastInactiveEvent);
        public const string PtsError = "1.3.6.1.4.1.1206.4.2.5.2.11.16.0";
        public const string PtsErrorDesc = nameof(PtsError);
        public const string PtsMonitoringDetectors = "1.3.6.1.4.1.1206.4.2.5.2.11.17.0";
        public const string PtsMonitoringDetectorsDesc = nameof(PtsMonitoringDetectors);
        /// <summary>
        /// The V3 mode and command state are separate scalars at arcs 18 and 19, not aliases of
        /// arcs 6 and 7, so each is requested on its own.
        /// </summary>
        public const string PtsOperationalModeV3 = "1.3.6.1.4.1.1206.4.2.5.2.11.18.0";
        public const string PtsOperationalModeV3Desc = nameof(PtsOperationalModeV3);
        public const string PtsCommandStateV3 = "1.3.6.1.4.1.1206.4.2.5.2.11.19.0";
        public const string PtsCommandStateV3Desc = nameof(PtsCommandStateV3);
        #endregion
        #endregion
        #region air quality
        /// <summary>
        /// Air quality scalars take arcs 1 to 7 of …5.2.12, and the block at arc 8 follows them.
        /// </summary>
        public const string EssCO = "1.3.6.1.4.1.1206.4.2.5.2.12.1.0";
        public const string EssCODesc = nameof(EssCO);
        public const string EssCO2 = "1.3.6.1.4.1.1206.4.2.5.2.12.2.0";
        public const string EssCO2Desc = nameof(EssCO2);
        public const string EssNO = "1.3.6.1.4.1.1206.4.2.5.2.12.3.0";
        public const string EssNODesc = nameof(EssNO);
        public const string EssNO2 = "1.3.6.1.4.1.1206.4.2.5.2.12.4.0";
        public const string EssNO2Desc = nameof(EssNO2);
        public const string EssSO2 = "1.3.6.1.4.1.1206.4.2.5.2.12.5.0";
        public const string EssSO2Desc = nameof(EssSO2);
        public const string EssO3 = "1.3.6.1.4.1.1206.4.2.5.2.12.6.0";
        public const string EssO3Desc = nameof(EssO3);
        public const string EssPM10 = "1.3.6.1.4.1.1206.4.2.5.2.12.7.0";
        public const string EssPM10Desc = nameof(EssPM10);
        public const string EssAirQualityBlock = "1.3.6.1.4.1.1206.4.2.5.2.12.8.0";
        public const string EssAirQualityBlockDesc = nameof(EssAirQualityBlock);
        #endregion
        #region snapshot cam
        /// <summary>
        /// The count scalar is at arc 1, the table node at arc 2 and the entry at 2.1. Table and
        /// entry mark subtrees only, and the five columns below need a row suffix, e.g.
        /// EssSnapshotCameraStoragePath plus .1 for the row whose index is 1.
        /// </summary>
        public const string EssSnapshotNumberOfCameras = "1.3.6.1.4.1.1206.4.2.5.2.14.1.0";
        public const string EssSnapshotNumberOfCamerasDesc = nameof(EssSnapshotNumberOfCameras);
        public const string EssSnapshotCameraTable = "1.3.6.1.4.1.1206.4.2.5.2.14.2";
        public const string EssSnapshotCameraTableDesc = nameof(EssSnapshotCameraTable);
        public const string EssSnapshotCameraEntry = "1.3.6.1.4.1.1206.4.2.5.2.14.2.1";
        public const string EssSnapshotCameraEntryDesc = nameof(EssSnapshotCameraEntry);
        public const string EssSnapshotCameraIndex = "1.3.6.1.4.1.1206.4.2.5.2.14.2.1.1";
        public const string EssSnapshotCameraIndexDesc = nameof(EssSnapshotCameraIndex);
        public const string EssSnapshotCameraDescription = "1.3.6.1.4.1.1206.4.2.5.2.14.2.1.2";
        public const string EssSnapshotCameraDescriptionDesc = nameof(EssSnapshotCameraDescription);
        public const string EssSnapshotCameraStoragePath = "1.3.6.1.4.1.1206.4.2.5.2.14.2.1.3";
        public const string EssSnapshotCameraStoragePathDesc = nameof(EssSnapshotCameraStoragePath);
        public const string EssSnapshotCameraCommand = "1.3.6.1.4.1.1206.4.2.5.2.14.2.1.4";
        public const string EssSnapshotCameraCommandDesc = nameof(EssSnapshotCameraCommand);
        public const string EssSnapshotCameraError = "1.3.6.1.4.1.1206.4.2.5.2.14.2.1.5";
        public const string EssSnapshotCameraErrorDesc = nameof(EssSnapshotCameraError);
        #endregion
        #region instrumentation
        /// <summary>
        /// Has no .0 and is the parent of the door, battery and line-voltage scalars and of the
        /// block scalars at arcs 4 to 8. A walk from it therefore covers all of them, while a GET
        /// on it yields noSuchObject.
        /// </summary>
        public const string EssNtcipInstrumentation = "1.3.6.1.4.1.1206.4.2.5.2.15";
        public const string EssNtcipInstrumentationDesc = nameof(EssNtcipInstrumentation);
        public const string EssDoorStatus = "1.3.6.1.4.1.1206.4.2.5.2.15.1.0";
        public const string EssDoorStatusDesc = nameof(EssDoorStatus);
        public const string EssBatteryStatus = "1.3.6.1.4.1.1206.4.2.5.2.15.2.0";
        public const string EssBatteryStatusDesc = nameof(EssBatteryStatus);
        public const string EssLineVolts = "1.3.6.1.4.1.1206.4.2.5.2.15.3.0";
        public const string EssLineVoltsDesc = nameof(EssLineVolts);

        /// <summary>
        /// Block scalars at arcs 4 and 5; arc 6 is the mobile block and arcs 7 and 8 are the V3
        /// blocks, each a separate identifier.
        /// </summary>
        public const string EssStationMetaDataBlock = "1.3.6.1.4.1.1206.4.2.5.2.15.4.0";
        public const string EssStationMetaDataBlockDesc = nameof(EssStationMetaDataBlock);
        public const string EssWeatherBlock = "1.3.6.1.4.1.1206.4.2.5.2.15.5.0";
        public const string EssWeatherBlockDesc = nameof(EssWeatherBlock);
        //mobil
        public const string EssMobileBlock = "1.3.6.1.4.1.1206.4.2.5.2.15.6.0";
        public const string EssMobileBlockDesc = nameof(EssMobileBlock);

        public const string EssStationMetaDataV3Block = "1.3.6.1.4.1.1206.4.2.5.2.15.7.0";
        public const string EssStationMetaDataV3BlockDesc = nameof(EssStationMetaDataV3Block);
        public const string EssWeatherV3Block = "1.3.6.1.4.1.1206.4.2.5.2.15.8.0";
        public const string EssWeatherV3BlockDesc = nameof(EssWeatherV3Block);
        #endregion
        #region modul version
        /// <summary>
        /// This group lies under …4.2.6 rather than under …4.2.5 like the sensor constants. Table
        /// and entry are subtree nodes, and module number through type are columns 1 to 6 of the
        /// entry, so ModuleVersion plus .1 gives 1.3.6.1.4.1.1206.4.2.6.1.3.1.5.1 for the row whose
        /// index is 1.
        /// </summary>
        public const string GlobalModuleTable = "1.3.6.1.4.1.1206.4.2.6.1.3"; //utcGlobal.6.1.3
        public const string GlobalModuleTableDesc = nameof(GlobalModuleTable);
        public const string ModuleTableEntry = "1.3.6.1.4.1.1206.4.2.6.1.3.1"; //utcGlobal.6.1.3.1
        public const string ModuleTableEntryDesc = nameof(ModuleTableEntry);
        public const string ModuleNumber = "1.3.6.1.4.1.1206.4.2.6.1.3.1.1"; //utcGlobal.6.1.3.1.1
        public const string ModuleNumberDesc = nameof(ModuleNumber);
        public const string ModuleDeviceNode = "1.3.6.1.4.1.1206.4.2.6.1.3.1.2"; //utcGlobal.6.1.3.1.2
        public const string ModuleDeviceNodeDesc = nameof(ModuleDeviceNode);
        public const string ModuleMake = "1.3.6.1.4.1.1206.4.2.6.1.3.1.3"; //utcGlobal.6.1.3.1.3
        public const string ModuleMakeDesc = nameof(ModuleMake);
        public const string ModuleModel = "1.3.6.1.4.1.1206.4.2.6.1.3.1.4"; //utcGlobal.6.1.3.1.4
        public const string ModuleModelDesc = nameof(ModuleModel);
        public const string ModuleVersion = "1.3.6.1.4.1.1206.4.2.6.1.3.1.5"; //utcGlobal.6.1.3.1.5
        public const string ModuleVersionDesc = nameof(ModuleVersion);
        public const string ModuleType = "1.3.6.1.4.1.1206.4.2.6.1.3.1.6";//utcGlobal.6.1.3.1.6
        public const string ModuleTypeDesc = nameof(ModuleType);
        #endregion
        #region global request
        /// <summary>
        /// The only identifier under 1.3.6.1.2.1, the standard MIB-2 arc, instead of the
        /// private-enterprise arc 1.3.6.1.4.1 used elsewhere in this class; it ends in .0 like the
        /// other scalars.
        /// </summary>
        public const string SysName = "1.3.6.1.2.1.1.5.0";
        /// <summary>
        /// A hand-written label rather than nameof, so it reads "sysName" with a lowercase first
        /// letter.
        /// </summary>
        public const string SysNameDesc = "sysName";
        #endregion
    }
}
