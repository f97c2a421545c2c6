/*
 * Extension helpers over Asset. They filter assets by parameter values, build an SNMP client
 * configuration from an asset's parameters plus shared connection settings, find zone detectors,
 * and create detector records or the reduced records that RemoveDetector returns. CreateDetector
 * and GetZoneDetector share the "{unit ExternalId}-{number}" external id format, so a detector
 * created with count n is found again by GetZoneDetector(unit.ExternalId, n). Detectors carry
 * their unit in a "DetectionUnitId" parameter, which is the parameter IsDetectionUnit and
 * GetDetectionUnits test.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Braroro.Elvovia.TC.Libs.Abstractions;
using Braroro.Elvovia.TC.Libs.Abstractions.Logging;
using Braroro.Elvovia.TC.Libs.DataModels;
using Braroro.Elvovia.TC.Libs.Abstractions.Lextm.SharpSnmpLib.SnmpClient;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Config;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Logic
{
    internal static class AssetExtensions
    {

        /// <summary>
        /// Walks the sequence once and keeps every asset whose "DetectionUnitId" parameter matches,
        /// through IsDetectionUnit. The result is an array, which is empty rather than null when
        /// nothing matches.
        /// </summary>
        public static Asset[] GetDetectionUnits(this IEnumerable<Asset> assets, int detectionUnitId)
        {
            return assets.Where(a => a.IsDetectionUnit(detectionUnitId)).ToArray();
        }

        /// <summary>
        /// Checks the "DetectionUnitId" parameter, which is the same key CreateDetector fills with
        /// the unit's Id and RemoveDetector fills with the given number.
        /// </summary>
        public static bool IsDetectionUnit(this Asset asset, int detectionUnitId)
        {
            return asset.TryFindParameterValue("DetectionUnitId", detectionUnitId, false);
        }

        /// <summary>
        /// Both checks must pass. Because &amp;&amp; short-circuits, the "PROTOCOL_TYPE" lookup for
        /// "NTCIP_1204" runs only when the "SubSystemId" check succeeds.
        /// </summary>
        public static bool IsNtcip1204DetectionUnit(this Asset asset, string subSystemId)
        {
            return asset.TryFindParameterValue("SubSystemId", subSystemId, true) &&
                   asset.TryFindParameterValue("PROTOCOL_TYPE", "NTCIP_1204", false);
        }

        /// <summary>
        /// Host and port come from the asset's "IP_ADDRESS" and "SNMP" parameters. Community,
        /// version, retry, timeout and max repetitions are copied from config, and a new
        /// configuration object is built on each call.
        /// </summary>
        public static ISnmpClientLextmConfiguration GetAssetConnection(this Asset asset, IConnectionConfig config)
        {
            // Both null checks log before throwing, so the failure shows up in the log as well as
            // in the ArgumentNullException.
            if (asset == null)
            {
                Logger.Error("GetAssetConnection - Asset is null.");
                throw new ArgumentNullException(nameof(asset), "Asset cannot be null.");
            }

            if (config == null)
            {
                Logger.Error("GetAssetConnection - Connection configuration is null.");
                throw new ArgumentNullException(nameof(config), "Connection configuration cannot be null.");
            }

            string host = asset.GetParameter("IP_ADDRESS")?.ToString();
            // A blank or missing host only produces a warning, and the configuration is still
            // returned with that null or whitespace Host.
            if (string.IsNullOrWhiteSpace(host))
            {
                Logger.Warn("GetAssetConnection - Host parameter is null or empty.");
            }

            var portObject = asset.GetParameter("SNMP");
            int port = 0;
            // The parameter is parsed through ToString, so numeric values and numeric strings both
            // work. For example "161" gives port 161, while a missing value or "abc" leaves port
            // at 0 with a warning.
            if (portObject != null && int.TryParse(portObject.ToString(), out int parsedPort))
            {
                port = parsedPort;
            }
            else
            {
                Logger.Warn("GetAssetConnection - Port parameter is null or invalid. Defaulting to 0.");
            }

            var connection = new SnmpClientLextmConfiguration
            {
                Host = host,
                Port = port,
                Community = config.Community,
                Version = config.Version,
                Retry = config.Retry,
                Timeout = config.Timeout,
                MaxRepetitions = config.MaxRepetitions,
            };

            return connection;
        }

        public static Asset GetZoneDetector(this IEnumerable<Asset> detectors, string externalId, int sensorZoneNumber)
        {
            // Compares with ordinal, case-sensitive string equality. For example, externalId "U7"
            // with zone 3 looks for "U7-3" and returns the first match, or null if there is none.
            return detectors.FirstOrDefault(d => d.ExternalId == string.Format("{0}-{1}", externalId, sensorZoneNumber));
        }

        /// <summary>
        /// Builds a new detector for the unit with Id 0, a fresh Uid and LastUpdate set to
        /// Clock.Now. With count 2 and unit ExternalId "U7", Code is "2" and ExternalId is "U7-2".
        /// The parameters hold the unit's Id as "DetectionUnitId" and the count as "ProgressId".
        /// </summary>
        public static Asset CreateDetector(this Asset detectionUnit, int count, string systemUid, int detectorTypeId)
        {
            return new Asset
            {
                LastUpdate = Clock.Now,
                Uid = UidGenerator.New,
                SystemUid = systemUid,
                Code = count.ToString(),
                ExternalId = detectionUnit.ExternalId + "-" + count.ToString(),
                Type = AssetType.DETECTOR,
                Category = AssetCategoryType.TRAFFIC,
                Description = string.Empty,
                DeviceTypeId = detectorTypeId,
                Parameters = new List<AssetParameter>
                {
                    new AssetParameter("DetectionUnitId", detectionUnit.Id),
                    new AssetParameter("ProgressId", count)
                },
                Id = 0
            };
        }

        /// <summary>
        /// Returns a new Asset and leaves serverDetector unchanged. It copies the identity fields
        /// ExternalId, Uid, SystemUid, Code and Id, and replaces the parameters with a single
        /// "DetectionUnitId" holding the given number. DeviceTypeId and LastUpdate are not set.
        /// </summary>
        public static Asset RemoveDetector(this Asset serverDetector, int detectionUnit)
        {
            return new Asset
            {
                ExternalId = serverDetector.ExternalId,
                Uid = serverDetector.Uid,
                SystemUid = serverDetector.SystemUid,
                Code = serverDetector.Code,
                Type = AssetType.DETECTOR,
                Category = AssetCategoryType.TRAFFIC,
                Description = string.Empty,
                Id = serverDetector.Id,
                Parameters = new List<AssetParameter>
                {
                    new AssetParameter("DetectionUnitId", detectionUnit)
                }
            };
        }
    }
}
