/*
 * Tests TaskAlarm inside a host that is built but not started. A read through the host's
 * IRetryOnFailService records a failure, StoreAlarm ticks turn failures into stored alarms, and
 * TryToSend ticks put them on the alarms queue or keep them for later. Readings changed on the
 * shared station are set back in finally blocks: the station runs once for all tests, so a reading
 * left changed would reach later tests.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.WorkerService;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Tests
{
    public class TaskAlarmTests
    {
        private const string TotalSun = "1.3.6.1.4.1.1206.4.2.5.1.14.31.0";
        private const string TotalRadiation = "1.3.6.1.4.1.1206.4.2.5.1.14.25.0";
        private const string Humidity = "1.3.6.1.4.1.1206.4.2.5.1.13.3.0";

        /// <summary>Reads OIDs of ess-1 through the program's retry service, as a task does.</summary>
        private static void Read(IHost host, string name, string oid)
        {
            // This is the host's own service, so the failure it records is where the task's
            // StoreAlarm later looks for it.
            var service = host.Services.GetRequiredService<IRetryOnFailService>();
            service.AddVariableForGet(name, oid);
            // The returned values are ignored; only the recorded failure matters here.
            service.Get("ess-1", Station.Answering);
        }

        private static AlarmDb[] StoredAlarms()
        {
            // A fresh context on each call sees what the task has saved, and Include loads the
            // parameters that the assertions look at.
            using var context = new Ntcip1204AdapterDbContext();
            return context.Alarms.Include(a => a.AlarmParameters).ToArray();
        }

        /// <summary>
        /// One second of polling is enough, since TryToSend has already run when this is called.
        /// </summary>
        private static JToken[] SentAlarms(string folder) =>
            ProgramTests.WaitForMessage(Path.Combine(folder, "queues", "alarms"), 1)["Message"]["Items"].ToArray();

        [Fact]
        public void AFailedReadBecomesAnAlarm()
        {
            var folder = ProgramTests.Workspace();
            using var host = ProgramTests.BuildHost();
            var task = ProgramTests.HostedTask<TaskAlarm>(host);

            Read(host, "EssTotalSun", TotalSun);
            ProgramTests.Tick(task, "StoreAlarm");
            // A second pass over the same failure must not add a second alarm or parameter, as the
            // single checks below require.
            ProgramTests.Tick(task, "StoreAlarm");
            ProgramTests.Tick(task, "TryToSend");

            var alarm = Assert.Single(SentAlarms(folder));
            Assert.Equal(("ess-1", "ESS Alarm", "Buffer Radiation Sensor"), ((string)alarm["AssociatedAsset"], (string)alarm["Code"], (string)alarm["Description"]));
            Assert.Null((DateTime?)alarm["EndTime"]);
            var parameter = Assert.Single(alarm["Parameters"]);
            Assert.Equal("Error in getting the total amount of sunshine, or the value is missing.", (string)parameter["Value"]);
            // After sending, the stored parameter is expected to stay, marked Sent, rather than be
            // removed.
            Assert.Equal(RequestError.Sent, Assert.Single(Assert.Single(StoredAlarms()).AlarmParameters).RequestError);
        }

        [Fact]
        public void AReadThatWorksAgainClosesItsAlarm()
        {
            var folder = ProgramTests.Workspace();
            using var host = ProgramTests.BuildHost();
            var task = ProgramTests.HostedTask<TaskAlarm>(host);
            try
            {
                // This humidity value is expected to make the read fail and open an alarm; the
                // finally block sets it back to 65.
                Station.Set(Humidity, 101);
                Read(host, "EssRelativeHumidity", Humidity);
                ProgramTests.Tick(task, "StoreAlarm");
                ProgramTests.Tick(task, "TryToSend");
                Assert.Null((DateTime?)Assert.Single(SentAlarms(folder))["EndTime"]);
                // WaitForMessage never deletes files, so without this step the closing check would
                // read the opening message again. The next Send creates the folder anew, because
                // the queues root still exists.
                Directory.Delete(Path.Combine(folder, "queues", "alarms"), true);
            }
            finally
            {
                Station.Set(Humidity, 65);
            }

            Read(host, "EssRelativeHumidity", Humidity);
            ProgramTests.Tick(task, "StoreAlarm");
            ProgramTests.Tick(task, "TryToSend");

            var closed = Assert.Single(SentAlarms(folder));
            // A set end time marks the closing message, and the stored alarm is expected to be
            // gone once it is sent.
            Assert.NotNull((DateTime?)closed["EndTime"]);
            Assert.Empty(StoredAlarms());
        }

        [Fact]
        public void AlarmsTheBrokerRefusesGoOutFirstOnceItIsBack()
        {
            var folder = ProgramTests.Workspace();
            Directory.Delete(Path.Combine(folder, "queues"));
            using var host = ProgramTests.BuildHost();
            var task = ProgramTests.HostedTask<TaskAlarm>(host);

            Read(host, "EssTotalSun", TotalSun);
            ProgramTests.Tick(task, "StoreAlarm");
            // With the queues root gone, Send returns false, and the alarm is expected to land in
            // RecoveryAlarms.
            ProgramTests.Tick(task, "TryToSend");
            using (var context = new Ntcip1204AdapterDbContext())
            {
                Assert.Equal("Buffer Radiation Sensor", Assert.Single(context.RecoveryAlarms).Description);
            }

            Directory.CreateDirectory(Path.Combine(folder, "queues"));
            ProgramTests.Tick(task, "TryToSend");

            // This checks the first item of the oldest message, so the recovered alarm must lead
            // whatever else is sent.
            Assert.Equal("Buffer Radiation Sensor", (string)SentAlarms(folder).First()["Description"]);
            using (var context = new Ntcip1204AdapterDbContext())
            {
                Assert.Empty(context.RecoveryAlarms);
            }
        }

        [Fact]
        public void ASecondFailureOfTheSameSensorTypeJoinsTheOpenAlarm()
        {
            // Called only for the current folder and its fresh database; no queue is read in this
            // test.
            ProgramTests.Workspace();
            using var host = ProgramTests.BuildHost();
            var task = ProgramTests.HostedTask<TaskAlarm>(host);
            try
            {
                Read(host, "EssTotalSun", TotalSun);
                ProgramTests.Tick(task, "StoreAlarm");
                // This value is expected to make the radiation read fail as well, so a second
                // failure meets the alarm opened by the sun read.
                Station.Set(TotalRadiation, 2049);
                Read(host, "EssTotalRadiation", TotalRadiation);
                ProgramTests.Tick(task, "StoreAlarm");
            }
            finally
            {
                Station.Set(TotalRadiation, 500);
            }

            var alarm = Assert.Single(StoredAlarms());
            Assert.Equal(new[] { "EssTotalRadiation", "EssTotalSun" }, alarm.AlarmParameters.Select(p => p.Key).OrderBy(k => k));
        }

        [Fact]
        public void ASensorsErrorCodeFailsAtOnceWithoutRetries()
        {
            using var context = TestDbContext.Create();
            // Three attempts one second apart: any retry would wait at least a second, so the time
            // check below shows that none ran.
            var service = RetryOnFailServiceTests.Create(context, attempts: 3, intervalSeconds: 1);
            try
            {
                Station.Set(TotalRadiation, 2049);
                service.AddVariableForGet("EssTotalRadiation", TotalRadiation);
                var watch = Stopwatch.StartNew();

                Assert.Null(service.Get("ess-1", Station.Answering)[TotalRadiation]);
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(1), $"took {watch.Elapsed}");
            }
            finally
            {
                Station.Set(TotalRadiation, 500);
            }
            // The failure is still recorded once, even though no retry ran.
            Assert.Equal("EssTotalRadiation", Assert.Single(new FailedSnmpRequestDbRepository(context.Another()).GetAll()).OidName);
        }
    }
}
