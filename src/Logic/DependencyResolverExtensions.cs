using System;
using Braroro.Elvovia.Libs.DependencyInjection;
using Braroro.Elvovia.TC.Libs.Abstractions.Lextm.SharpSnmpLib.SnmpClient;
using Braroro.Elvovia.TC.Libs.Abstractions.SnmpClient;
using Braroro.Elvovia.TC.Libs.DataModels;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Config;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Logic
{
    /// <summary>
    /// Provides dependency resolver extension methods for creating Ntcip1204 SNMP client services.
    /// </summary>
    internal static class DependencyResolverExtensions
    {
        /// <summary>
        /// Creates a retry service for device 
        /// </summary>
        /// <param name="dependencyResolver">The dependency resolver used to resolve services and configuration.</param>
        /// <param name="asset">The asset containing device connection information.</param>
        /// <returns>A service implementing <see cref="IRetryOnFailService"/> to manage SNMP operations for the specified device.</returns>
        public static IRetryOnFailService ResolveClient(this IDependencyResolver dependencyResolver, Asset asset)
        {
            // The shared connection settings are resolved before the host and port checks, so a
            // missing IConnectionConfig fails first, even for an asset with bad connection data.
            var config = dependencyResolver.Resolve<IConnectionConfig>();
            var connectionInfo = asset.GetConnectionValue();
            var host = connectionInfo.host;
            var port = connectionInfo.port;
            // Host and port are the only per-device values, so they are checked here. A bad asset
            // throws ArgumentException rather than yielding a client with no target.
            if (string.IsNullOrEmpty(host))
            {
                throw new ArgumentException("Host cannot be null or empty.", nameof(host));
            }
            if (port <= 0)
            {
                throw new ArgumentException("Port must be greater than zero.", nameof(port));
            }

            // Community, version, repetitions, retry and timeout come from the shared config, so
            // every device gets the same SNMP settings and differs only by host and port.
            var configuration = new SnmpClientLextmConfiguration
            {
                Host = host,
                Port = port,
                Community = config.Community,
                Version = config.Version,
                MaxRepetitions = config.MaxRepetitions,
                Retry = config.Retry,
                Timeout = config.Timeout
            };

            // The resolver is given two overrides keyed by parameter type: the asset Uid for the
            // string parameter, and a client built from this device's configuration for the
            // ISnmpClient parameter.
            return dependencyResolver.Resolve<IRetryOnFailService>(
                (typeof(string), null, asset.Uid),
                (typeof(ISnmpClient), null, dependencyResolver.ResolveSnmpClientNtcip(configuration)));
        }
    }
}
