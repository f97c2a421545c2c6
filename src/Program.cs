/*
 * Builds the generic host and fills its service container, and Main then blocks in Run until the
 * host shuts down. Most registration uses reflection over this assembly's own types. Every class
 * marked with a config section is bound from the settings. Every concrete class whose name ends in
 * DbRepository is registered under its interfaces, so adding such a class needs no change here.
 * Fixed services follow, including an SNMP client built from the connection settings, and the five
 * tasks are added last as hosted services.
 */
using Braroro.Elvovia.Libs.DependencyInjection;
using Braroro.Elvovia.Libs.Serialization;
using Braroro.Elvovia.TC.Libs.Abstractions.Config;
using Braroro.Elvovia.TC.Libs.Abstractions.Lextm.SharpSnmpLib.SnmpClient;
using Braroro.Elvovia.TC.Libs.Abstractions.SnmpClient;
using Braroro.Elvovia.TC.Libs.Messaging;
using Braroro.Elvovia.TC.Libs.StatusMap;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.WorkerService;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Config;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Tasks;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.WorkerService;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using System;
using System.Linq;
using System.Reflection;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter
{
    /// <summary>
    /// Composition root: reads appsettings.json beside the binaries and runs the enabled tasks.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args) => CreateHostBuilder(args).Build().Run();

        public static IHostBuilder CreateHostBuilder(string[] args) =>
            Host.CreateDefaultBuilder(args)
                .UseContentRoot(AppContext.BaseDirectory)
                .ConfigureServices((context, services) =>
                {
                    var configuration = context.Configuration;
                    // Only types in this assembly are scanned, so config classes or repositories
                    // in a referenced assembly are never registered.
                    var types = typeof(Program).Assembly.GetTypes();

                    // Each [ConfigSection("X")] class is bound from section X and registered as its interfaces.
                    foreach (var type in types.Where(t => t.GetCustomAttribute<ConfigSectionAttribute>() != null))
                    {
                        // Get returns null when the section is missing, and a default instance is
                        // then made instead. That needs a public parameterless constructor;
                        // without one, startup throws here.
                        var config = configuration.GetSection(type.GetCustomAttribute<ConfigSectionAttribute>().Name).Get(type) ?? Activator.CreateInstance(type);
                        foreach (var contract in type.GetInterfaces())
                        {
                            // One instance is shared by all the interfaces the class implements,
                            // inherited ones included. A config class that implements no interface
                            // is bound but never registered.
                            services.AddSingleton(contract, config);
                        }
                    }

                    // A context and repositories of their own for each user, as the tasks' timers run on their own threads.
                    services.AddTransient<Ntcip1204AdapterDbContext>();
                    // Only the name suffix is checked. If two repositories share an interface,
                    // resolving that interface once gives the one registered last.
                    foreach (var type in types.Where(t => t.IsClass && !t.IsAbstract && t.Name.EndsWith("DbRepository")))
                    {
                        foreach (var contract in type.GetInterfaces())
                        {
                            services.AddTransient(contract, type);
                        }
                    }

                    services.AddSingleton<IDependencyResolver>(provider => new DependencyResolver(provider));
                    services.AddSingleton<IJsonSerializer, JsonSerializer>();
                    services.AddSingleton<ISupportedMeasuresService, SupportedMeasuresService>();
                    services.AddTransient<IRetryOnFailService, RetryOnFailService>();
                    // A new client is made on each resolution. IConnectionConfig must come from a
                    // config section class, or GetRequiredService throws when a task first asks
                    // for a client.
                    services.AddTransient<ISnmpClient>(provider =>
                    {
                        var connection = provider.GetRequiredService<IConnectionConfig>();
                        return new Snmp.SnmpClientNtcip(new SnmpClientLextmConfiguration
                        {
                            Community = connection.Community,
                            Version = connection.Version,
                            Retry = connection.Retry,
                            Timeout = connection.Timeout,
                            MaxRepetitions = connection.MaxRepetitions
                        });
                    });

                    // Stand-ins for the platform's status map and message broker (stubs/).
                    services.AddSingleton<IStatusMap>(new JsonFileStatusMap(configuration["StatusMap:AssetsFile"]));
                    // A new broker is made per resolution, and every broker points to the same
                    // folder. If the key is absent, the indexer gives null.
                    services.AddTransient<IMessageBroker>(provider => new FolderMessageBroker(configuration["MessageBroker:RootFolder"]));

                    // The host starts these services one after another in this order and stops
                    // them in reverse order.
                    services.AddHostedService<TaskMeasurement>();
                    services.AddHostedService<TaskAlarm>();
                    services.AddHostedService<TaskDiagnostic>();
                    services.AddHostedService<TaskAssetAlignment>();
                    services.AddHostedService<TaskControl>();
                });
    }
}
