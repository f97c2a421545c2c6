using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Braroro.Elvovia.TC.Libs.Abstractions.Lextm.SharpSnmpLib.SnmpClient;
using Braroro.Elvovia.TC.Libs.Abstractions.Logging;
using Braroro.Elvovia.TC.Libs.DataModels;
using Braroro.Elvovia.TC.Libs.StatusMap;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Config;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Logic
{
    /// <summary>
    /// Provides extension methods for querying NTCIP 1204-compatible environment sensor assets from an <see cref="IStatusMap"/>.
    /// </summary>
    internal static class StatusMapExtensions
    {
        /// <summary>
        /// This is compared with ordinary string equality, so the device type must match exactly,
        /// including case and the space.
        /// </summary>
        private const string NtcipDeviceType = "NTCIP 1204";

        /// <summary>
        /// Retrieves all environment sensor assets with device type "NTCIP 1204" from the specified status map.
        /// </summary>
        /// <param name="statusMap">The <see cref="IStatusMap"/> instance containing asset information.</param>
        /// <param name="assets">When this method returns <c>true</c>, contains the list of matching <see cref="Asset"/> objects; otherwise, <c>null</c>.</param>
        /// <param name="message">When this method returns <c>false</c>, contains a diagnostic message describing why assets could not be retrieved or found; otherwise, <c>null</c>.</param>
        /// <returns><c>true</c> if at least one matching asset is found; otherwise, <c>false</c>.</returns>
        public static bool GetNtcip1204Assets(this IStatusMap statusMap, out List<Asset> assets, out string message)
        {
            // Assigned first so that every false return leaves assets null.
            assets = null;

            // This covers both a null status map and a map without an asset collection, before
            // GetAll is called.
            if (statusMap?.Asset is null)
            {
                message = "StatusMap or its Asset collection is null.";
                return false;
            }

            // The timing covers the fetch and both filters, and it is only reported on the success
            // path.
            var stopwatch = Stopwatch.StartNew();
            var entries = statusMap.Asset.GetAll(AssetType.EnvironmentSensor)
                .Where(sensor => sensor is not null)
                .ToList();

            // An empty sensor list is reported separately from "sensors present but none of this
            // type", so the message shows which step came up empty.
            if (!entries.Any())
            {
                message = "No environment sensors found on StatusMap.";
                return false;
            }

            var devices = entries
                .Where(x => x.DeviceType == NtcipDeviceType)
                .ToList();

            if (!devices.Any())
            {
                // The total sensor count is included so that a type mismatch can be told apart
                // from an empty map.
                message = $"No environment sensors with device type '{NtcipDeviceType}' found on StatusMap for {entries.Count} sensors.";
                return false;
            }

            stopwatch.Stop();
            // Unlike GetNtcip1204Asset, a successful call here also returns a non-null message,
            // carrying the count and elapsed time.
            message = $"Retrieved {devices.Count} Ntcip environment sensors from StatusMap in {stopwatch.ElapsedMilliseconds} ms.";
            assets = devices;
            return true;
        }

        /// <summary>
        /// Retrieves a specific NTCIP 1204 environment sensor asset by UID from the specified status map.
        /// </summary>
        /// <param name="statusMap">The <see cref="IStatusMap"/> instance containing asset information.</param>
        /// <param name="uid">The UID of the asset to retrieve.</param>
        /// <param name="asset">When this method returns <c>true</c>, contains the matching <see cref="Asset"/>; otherwise, <c>null</c>.</param>
        /// <param name="message">When this method returns <c>false</c>, contains a diagnostic message describing why the asset could not be retrieved; otherwise, <c>null</c>.</param>
        /// <returns><c>true</c> if the asset is found and matches the required type and device type; otherwise, <c>false</c>.</returns>
        public static bool GetNtcip1204Asset(this IStatusMap statusMap, string uid, out Asset asset, out string message)
        {
            // The null-conditionals make a null status map or asset collection report the same
            // result as an unknown uid.
            asset = statusMap?.Asset?.Get(uid);

            if (asset == null)
            {
                message = "Asset not found on StatusMap.";
                return false;
            }

            // The type is checked before the device type, so a non-sensor asset is reported by its
            // AssetType even if its device type matches.
            if (asset.Type != AssetType.EnvironmentSensor)
            {
                message = $"Asset is not an environment sensor: {nameof(AssetType)}={asset.Type}";
                return false;
            }

            if (asset.DeviceType != NtcipDeviceType)
            {
                message = $"Asset is not an NTCIP environment sensor: DeviceType={asset.DeviceType}";
                return false;
            }

            // Success always clears the message, so a non-null message means failure.
            message = null;
            return true;
        }

        /// <summary>
        /// Retrieves all valid NTCIP 1204 environment sensors from the specified status map, each paired with its SNMP connection configuration.
        /// </summary>
        /// <param name="statusMap">The <see cref="IStatusMap"/> instance containing asset definitions.</param>
        /// <param name="config">The <see cref="IConnectionConfig"/> used to build SNMP client configurations for each sensor.</param>
        /// <returns>An array of tuples, each containing an <see cref="Asset"/> and its corresponding <see cref="ISnmpClientLextmConfiguration"/>.
        /// Returns an empty array if the status map or configuration is invalid.</returns>
        public static (Asset asset, ISnmpClientLextmConfiguration config)[] GetNtcip1204EnvironmentSensors(this IStatusMap statusMap, IConnectionConfig config)
        {
            // Invalid input is logged and returns an empty array, never null, so callers can
            // enumerate the result without a check.
            if (statusMap?.Asset is null || config is null)
            {
                Logger.Error("StatusMap or ConnectionConfig is null in GetNtcip1204EnvironmentSensors.");

                return Array.Empty<(Asset asset, ISnmpClientLextmConfiguration config)>();
            }

            var result = statusMap.Asset.GetAll(AssetType.EnvironmentSensor)
                .Where(unit => unit is not null && unit.DeviceType == NtcipDeviceType)
                .Select(unit =>
                {
                    // Each asset is handled on its own, so one bad connection setting is logged
                    // and dropped instead of aborting the whole list.
                    try
                    {
                        var connectionConfig = unit.GetAssetConnection(config);
                        return (unit, connectionConfig);
                    } 
                    catch (Exception ex)
                    {
                        Logger.Error($"Error getting connection for asset {unit?.Uid}: {ex.Message}", ex);
                        // The (null, null) pair marks a failed asset and is removed by the filter
                        // that follows.
                        return (null, null);
                    }
                })
                .Where(result => result.unit is not null && result.connectionConfig is not null)
                .ToArray();

            return result;
        }
    }
}
