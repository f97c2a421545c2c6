using System;
using System.Diagnostics;
using System.IO;
using Braroro.Elvovia.TC.Libs.Abstractions.SnmpClient;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data;
using Microsoft.EntityFrameworkCore;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Tests
{
    /// <summary>
    /// The station stand-in (stubs/ess), started once by its own script, and what the tests share
    /// to reach it: a loopback port where it answers and one where nothing does.
    /// </summary>
    public static class Station
    {
        public static readonly int Port = 16161;
        public static readonly int SilentPort = 16169;

        public static readonly string Root = FindRoot();

        static Station()
        {
            Run("bash", $"{Root}/stubs/ess/start-station.sh {Port}");
        }

        public static SnmpClientConfiguration Answering => new SnmpClientConfiguration { Host = "127.0.0.1", Port = Port, Community = "public", Version = SnmpVersion.Version1 };

        public static SnmpClientConfiguration Silent => new SnmpClientConfiguration { Host = "127.0.0.1", Port = SilentPort, Community = "public", Version = SnmpVersion.Version1 };

        /// <summary>Sets an integer reading of the station (an override -rw line).</summary>
        public static void Set(string oid, int value) => Run("snmpset", $"-v1 -c public -M /dev/null 127.0.0.1:{Port} {oid} i {value}");

        /// <summary>Sets an octet-string reading of the station, given in hex.</summary>
        public static void SetHex(string oid, string hex) => Run("snmpset", $"-v1 -c public -M /dev/null 127.0.0.1:{Port} {oid} x {hex}");

        public static void Run(string file, string arguments)
        {
            using var process = Process.Start(new ProcessStartInfo(file, arguments) { RedirectStandardOutput = true, RedirectStandardError = true });
            var error = process.StandardError.ReadToEnd();
            process.WaitForExit();
            Assert.True(process.ExitCode == 0, $"{file} {arguments}: {error}");
        }

        private static string FindRoot()
        {
            var folder = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(folder.FullName, "stubs", "ess")))
            {
                folder = folder.Parent;
            }
            return folder.FullName;
        }
    }

    /// <summary>The program's context on a SQLite file of the test's own.</summary>
    public sealed class TestDbContext : Ntcip1204AdapterDbContext
    {
        public TestDbContext(string file)
        {
            File = file;
        }

        public string File { get; }

        public static TestDbContext Create() => new TestDbContext(Path.Combine(Path.GetTempPath(), $"ntcip-test-{Guid.NewGuid():N}.db"));

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder) => optionsBuilder.UseSqlite($"Data Source={File}");

        public TestDbContext Another() => new TestDbContext(File);
    }
}
