/*
 * End-to-end tests of the adapter host that Program builds, run in a temporary workspace folder
 * against the SNMP station on the loopback ports that Station holds. Workspace makes the folder
 * current and writes the assets file, then BuildHost points the host at that folder. Each test
 * then either starts the host for real, or leaves its hosted tasks stopped and drives their
 * private timer callbacks one at a time with Tick. Results are read back from the JSON message
 * files in the queue folders and from the SQLite database.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Tasks;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// A folder of the test's own, with an assets file of two stations (the stand-in, and a
        /// port where nothing answers), made the current folder for the database file.
        /// </summary>
        internal static string Workspace(string description = "Main road km 12")
        {
            // Each call makes a fresh folder, so the queue files and database of one test never
            // meet those of another. Reading Station.Port below runs Station's static constructor,
            // which starts the station the first time it is used.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), $"ntcip-run-{Guid.NewGuid():N}")).FullName;
            File.WriteAllText(Path.Combine(folder, "assets.json"), $@"[
  {{ ""Uid"": ""ess-1"", ""Code"": ""ESS-01"", ""Description"": ""{description}"", ""Type"": ""EnvironmentSensor"", ""DeviceType"": ""NTCIP 1204"",
     ""Parameters"": [ {{ ""Key"": ""IP_ADDRESS"", ""Value"": ""127.0.0.1"" }}, {{ ""Key"": ""SNMP"", ""Value"": ""{Station.Port}"" }} ] }},
  {{ ""Uid"": ""ess-2"", ""Code"": ""ESS-02"", ""Description"": ""Bridge"", ""Type"": ""EnvironmentSensor"", ""DeviceType"": ""NTCIP 1204"",
     ""Parameters"": [ {{ ""Key"": ""IP_ADDRESS"", ""Value"": ""127.0.0.1"" }}, {{ ""Key"": ""SNMP"", ""Value"": ""{Station.SilentPort}"" }} ] }}
]");
            // The broker returns false from every Send while this root folder is missing, so tests
            // that want the broker down delete it again.
            Directory.CreateDirectory(Path.Combine(folder, "queues"));
            // This setting is process-wide; the assembly turns off test parallelism, so one test
            // cannot change the folder under another.
            Environment.CurrentDirectory = folder;
            // Pooled connections still point at the database file of an earlier folder.
            SqliteConnection.ClearAllPools();
            return folder;
        }

        /// <summary>Waits for the first message file of a queue folder.</summary>
        internal static JObject WaitForMessage(string folder, int seconds = 30)
        {
            // Polls every 100 ms, so there are seconds * 10 looks: the default 30 gives 300 looks,
            // and 1 gives 10, about one second.
            for (var waited = 0; waited < seconds * 10; waited++)
            {
                // Only .json files count, so a message still being written as .tmp is never read
                // half done. Names start with the UTC send time, so sorting picks the oldest. The
                // file is left in place, so later calls return the same message until the folder
                // is emptied.
                var file = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.json").OrderBy(f => f).FirstOrDefault() : null;
                if (file != null)
                {
                    return JObject.Parse(File.ReadAllText(file));
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException($"No message in {folder}.");
        }

        /// <summary>The hosted task of the given type, as Program wires it, not started.</summary>
        internal static T HostedTask<T>(IHost host) => host.Services.GetServices<IHostedService>().OfType<T>().Single();

        /// <summary>Runs one of a task's timer callbacks (a pass, a store or a send).</summary>
        internal static void Tick(object task, string callback) =>
            task.GetType().GetMethod(callback, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(task, new object[] { null });

        /// <summary>
        /// Both paths are relative and so depend on the current folder; call Workspace before this.
        /// </summary>
        internal static IHost BuildHost(string incomingQueue = "commands") =>
            Program.CreateHostBuilder(new[] { "--MessageBroker:RootFolder=queues", "--StatusMap:AssetsFile=assets.json", $"--TaskControl:IncomingQueue={incomingQueue}" }).Build();

        [Fact]
        public void TheHostSendsTheDiagnosticStatusOfEachStation()
        {
            var folder = Workspace();
            using var host = BuildHost();
            host.Start();

            // Started for real, the host's own timers produce this message; the wait allows up to
            // 30 seconds.
            var message = WaitForMessage(Path.Combine(folder, "queues", "diagnostics"));
            host.StopAsync().Wait();

            Assert.Equal("DiagnosticStatusCollection", (string)message["Type"]);
            var statuses = message["Message"]["Items"].ToDictionary(i => (string)i["AssociatedAsset"], i => (int)i["Parameters"][0]["Value"]);
            Assert.Equal(1, statuses["ess-1"]);
            // ess-2 points at the silent port, so its status differs from that of the answering
            // ess-1.
            Assert.Equal(2, statuses["ess-2"]);
            Assert.True(File.Exists(Path.Combine(folder, "ntcip1204adapter.db")));
        }

        [Fact]
        public void DiagnosticStatusesTheBrokerRefusesAreStoredAndSentLater()
        {
            var folder = Workspace();
            // With the root gone, sends are refused, so the statuses are expected to stay in the
            // database.
            Directory.Delete(Path.Combine(folder, "queues"));
            using var host = BuildHost();
            // The host is built but never started, so nothing runs except the callbacks ticked
            // here.
            var task = HostedTask<TaskDiagnostic>(host);

            Tick(task, "OnTimerElapsed");
            Tick(task, "StoreDiagnosticStatus");
            using (var context = new Ntcip1204AdapterDbContext())
            {
                Assert.Equal(new[] { ("ess-1", 1), ("ess-2", 2) }, context.DiagnosticStatusesDb.AsEnumerable().Select(d => (d.UId, d.Status)).OrderBy(d => d.UId));
            }

            Directory.CreateDirectory(Path.Combine(folder, "queues"));
            Tick(task, "TryToSend");

            // One second is enough, since TryToSend has already run.
            var message = WaitForMessage(Path.Combine(folder, "queues", "diagnostics"), 1);
            Assert.Equal(new[] { "ess-1", "ess-2" }, message["Message"]["Items"].Select(i => (string)i["AssociatedAsset"]).OrderBy(a => a));
            using (var context = new Ntcip1204AdapterDbContext())
            {
                // Once sent, the stored statuses are expected to be removed.
                Assert.Empty(context.DiagnosticStatusesDb);
            }
        }
    }
}
