/*
 * Finds the NTCIP 1204 environment sensor assets in the status map and turns their address and
 * port parameters into SNMP client settings for derived hosted tasks. The asset list is cached and
 * reloaded when empty or when the last load was on an earlier day. The uid-based
 * GetAssetsConnectionValue looks those uids up in the cache and passes copies to the asset-based
 * overload, which builds one configuration per reachable asset.
 */
using Braroro.Elvovia.Libs.DependencyInjection;
using Braroro.Elvovia.TC.Libs.Abstractions;
using Braroro.Elvovia.TC.Libs.Abstractions.ServiceHosting;
using Braroro.Elvovia.TC.Libs.Abstractions.SnmpClient;
using Braroro.Elvovia.TC.Libs.Abstractions.Util;
using Braroro.Elvovia.TC.Libs.DataModels;
using Braroro.Elvovia.TC.Libs.StatusMap;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Config;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.WorkerService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Tasks
{
    public abstract class TaskBase : HostedServiceBase
    {
        protected readonly IStatusMap statusMap;
        protected readonly ITaskBaseConnectionParametersConfig taskBaseConnectionParameters;
        private readonly IDependencyResolver dependencyResolver;
        /// <summary>
        /// Stays at DateTime.MinValue until the first load, so the first call always reloads.
        /// </summary>
        private DateTime lastAssetDatetimeLoading;
        private List<Asset> assetsCache = new List<Asset>();

        protected ITimer timerStore;
        protected ITimer timerSend;

        public TaskBase(IStatusMap statusMap, ITaskBaseConnectionParametersConfig taskBaseConnectionParameters, IDependencyResolver dependencyResolver)
        {
            this.statusMap = statusMap ?? throw new ArgumentNullException(nameof(statusMap));
            this.taskBaseConnectionParameters = taskBaseConnectionParameters ?? throw new ArgumentNullException(nameof(taskBaseConnectionParameters));
            this.dependencyResolver = dependencyResolver ?? throw new ArgumentNullException(nameof(dependencyResolver));
        }

        /// <summary>
        /// Leaves the injected fields null; only the three-argument constructor sets them.
        /// </summary>
        public TaskBase()
        {

        }

        protected List<Asset> GetNtcip1204Assets()
        {

            // Compares calendar dates only: a load at 23:50 followed by a call at 00:05 the next
            // day reloads. An empty result reloads on every call.
            if (!assetsCache.Any() || lastAssetDatetimeLoading.Date < Clock.Now.Date)
            {
                IEnumerable<Asset> allAssets = statusMap.Asset.GetAll("EnvironmentSensor");
                assetsCache.Clear();
                // Keeps only assets whose DeviceType is exactly "NTCIP 1204".
                assetsCache.AddRange(allAssets.Where(x => x.DeviceType == "NTCIP 1204").ToList());
                lastAssetDatetimeLoading = Clock.Now;
            }

            // Returns the cached list itself, not a copy.
            return assetsCache;
        }

        protected Dictionary<string, ISnmpClientConfiguration> GetAssetsConnectionValue(IEnumerable<Asset> assets)
        {
            var snmpClients = new Dictionary<string, ISnmpClientConfiguration>();
            var addressKey = taskBaseConnectionParameters.Address;
            var portKey = taskBaseConnectionParameters.Port;
            var community = taskBaseConnectionParameters.Community;

            foreach (var asset in assets)
            {
                // An asset without the address or the port parameter cannot be reached, so it is
                // passed over.
                if (!asset.Parameters.Any(p => p.Key == addressKey && p.Value != null) || !asset.Parameters.Any(p => p.Key == portKey && p.Value != null))
                {
                    continue;
                }

                // Keyed by Uid, so a repeated uid makes Add throw. A port value that is not an
                // integer makes int.Parse throw. Host and port come from the first matching
                // parameter with a non-null value. Community and SNMP version 1 are the same for
                // every asset.
                snmpClients.Add(asset.Uid, new SnmpClientConfiguration()
                {
#pragma warning disable CS8602 
                    Host = asset.Parameters.FirstOrDefault(p => p.Key == addressKey && p.Value != null).Value.ToString(),
                    Port = int.Parse(asset.Parameters.FirstOrDefault(p => p.Key == portKey && p.Value != null).Value.ToString()),
#pragma warning restore CS8602
                    Community = community,
                    Version = SnmpVersion.Version1
                });
            }
            return snmpClients;
        }

        protected Dictionary<string, ISnmpClientConfiguration> GetAssetsConnectionValue(IEnumerable<string> associatedAssets)
        {
            var assets = new List<Asset>();
            foreach (var associatedAsset in associatedAssets)
            {
                // Each lookup goes through the cache check, and uids not in the cache are skipped.
                var asset = GetNtcip1204Assets().FirstOrDefault(x => x.Uid == associatedAsset);
                if (asset != null)
                {
                    // The copy carries only the uid and the parameters, which is all the other
                    // overload reads.
                    assets.Add(new Asset() { Uid = associatedAsset, Parameters = asset.Parameters });
                }
            }

            return GetAssetsConnectionValue(assets);
        }

        /// <summary>
        /// DateTime.Parse turns the "Z" time into local time, so 86400 gives one day after the
        /// epoch in the machine's local zone.
        /// </summary>
        protected DateTime GetTimeFromEpoch(int retrievedSeconds) => DateTime.Parse("1970-01-01T00:00:00Z").AddSeconds(retrievedSeconds);

        /// <summary>
        /// Resolved on each call instead of being held in a field.
        /// </summary>
        protected IRetryOnFailService Resolve() => this.dependencyResolver.Resolve<IRetryOnFailService>();
    }

}
