/*
 * Checks TaskMeasurement, which reads the station for each asset and sends a MeasurementCollection
 * to queues/measurements. A reading gives no sample if supportedMeasures.json does not list it for
 * the asset's address, if the station has no value for it, or if it equals its no-value marker.
 * Assets without an address are skipped. If the queues folder is missing, StoreMeasurementSample
 * keeps the measurements, and a restarted host's TryToSend sends them and empties the Measurements
 * and Samples tables. The last two tests cover ObjectSerializer's round trip and CreateSample's
 * unit handling, calling the private method through reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Braroro.Elvovia.TC.Libs.DataModels;
using Braroro.Elvovia.TC.Libs.StatusMap;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.WorkerService;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Tasks;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Utility;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Tests
{
    public class TaskMeasurementTests
    {
        /// <summary>
        /// Keeps only the samples whose Type.Type matches, taken from the single item, and wraps
        /// them in a JArray for counting or projection.
        /// </summary>
        private static JToken Samples(JObject message, string type) =>
            new JArray(message["Message"]["Items"].Single()["Samples"].Where(s => (string)s["Type"]["Type"] == type));

        [Fact]
        public void APassSendsTheStationsReadings()
        {
            var folder = ProgramTests.Workspace();
            using var host = ProgramTests.BuildHost();

            ProgramTests.Tick(ProgramTests.HostedTask<TaskMeasurement>(host), "OnTimerElapsed");

            var message = ProgramTests.WaitForMessage(Path.Combine(folder, "queues", "measurements"), 1);
            Assert.Equal("MeasurementCollection", (string)message["Type"]);
            Assert.Equal("ess-1", (string)message["Message"]["Items"].Single()["AssociatedAsset"]);
            // The raw readings 235 and 228 are in tenths of a degree, so the samples carry 23.5
            // and 22.8.
            Assert.Equal(new[] { 23.5, 22.8 }, Samples(message, "AirTemp").Select(s => (double)s["Value"]));
            Assert.Equal(2, Samples(message, "RoadSurfaceState").Count());
            Assert.Equal(new[] { 120.0, 95.0 }, Samples(message, "WaterLevelSensorReading").Select(s => (double)s["Value"]));
            // Not listed for 127.0.0.1 in supportedMeasures.json, though the station has it.
            Assert.Empty(Samples(message, "SnowfallAccumulationRate"));
            // Left out of the station: no sample.
            Assert.Empty(Samples(message, "TotalSunPastTwentyFourHours"));
        }

        [Fact]
        public void AnAssetWithoutAnAddressIsPassedOver()
        {
            var folder = ProgramTests.Workspace();
            var assets = Path.Combine(folder, "assets.json");
            // ess-3 has an empty Parameters list, so it has no station address. It is inserted
            // ahead of the other assets wherever the file text has '[' followed by a newline.
            File.WriteAllText(assets, File.ReadAllText(assets).Replace("[\n", @"[ { ""Uid"": ""ess-3"", ""Code"": ""ESS-03"", ""Description"": ""New"", ""Type"": ""EnvironmentSensor"", ""DeviceType"": ""NTCIP 1204"", ""Parameters"": [] },"));
            using var host = ProgramTests.BuildHost();

            ProgramTests.Tick(ProgramTests.HostedTask<TaskMeasurement>(host), "OnTimerElapsed");

            var message = ProgramTests.WaitForMessage(Path.Combine(folder, "queues", "measurements"), 1);
            // Only ess-1 shows up. The asset without an address produces no item and does not stop
            // the pass.
            Assert.Equal("ess-1", (string)message["Message"]["Items"].Single()["AssociatedAsset"]);
        }

        [Fact]
        public void AReadingEqualToItsNoValueMarkerMakesNoSample()
        {
            const string CloudSituation = "1.3.6.1.4.1.1206.4.2.5.2.7.1.0";
            var folder = ProgramTests.Workspace();
            using var host = ProgramTests.BuildHost();
            try
            {
                // -1 is used as the cloud-situation reading that the test expects to be ignored.
                // The finally block restores 3 so the default station is intact for other tests.
                Station.Set(CloudSituation, -1);
                ProgramTests.Tick(ProgramTests.HostedTask<TaskMeasurement>(host), "OnTimerElapsed");
            }
            finally
            {
                Station.Set(CloudSituation, 3);
            }

            var message = ProgramTests.WaitForMessage(Path.Combine(folder, "queues", "measurements"), 1);
            Assert.Empty(Samples(message, "CloudCoverSituation"));
            // Other readings of the same pass are still sent; only the marked one is dropped.
            Assert.NotEmpty(Samples(message, "VisibilitySituation"));
        }

        [Fact]
        public void MeasurementsTheBrokerRefusesAreStoredAndSentLater()
        {
            var folder = ProgramTests.Workspace();
            // With no queues folder the send fails, so the ticked StoreMeasurementSample has
            // something to keep.
            Directory.Delete(Path.Combine(folder, "queues"));
            using (var host = ProgramTests.BuildHost())
            {
                var task = ProgramTests.HostedTask<TaskMeasurement>(host);
                ProgramTests.Tick(task, "OnTimerElapsed");
                ProgramTests.Tick(task, "StoreMeasurementSample");
            }

            using (var context = new Ntcip1204AdapterDbContext())
            {
                // Exactly one measurement row for ess-1 is stored, holding the samples of that
                // pass, AirTemp among them.
                var stored = context.Measurements.Include(m => m.Samples).Single();
                Assert.Equal("ess-1", stored.AssociatedAsset);
                Assert.Contains(stored.Samples, s => s.SampleType == SampleType.AirTemp);
            }

            Directory.CreateDirectory(Path.Combine(folder, "queues"));
            // A new host, as after a restart: its task's context tracks none of the stored rows.
            using (var host = ProgramTests.BuildHost())
            {
                // The new host reads the stored rows from the database rather than from any
                // in-memory state of the first host.
                ProgramTests.Tick(ProgramTests.HostedTask<TaskMeasurement>(host), "TryToSend");
            }

            var message = ProgramTests.WaitForMessage(Path.Combine(folder, "queues", "measurements"), 1);
            Assert.Equal(new[] { 23.5, 22.8 }, Samples(message, "AirTemp").Select(s => (double)s["Value"]));
            using (var context = new Ntcip1204AdapterDbContext())
            {
                // After sending, both the measurement rows and their samples are deleted.
                Assert.Empty(context.Measurements);
                Assert.Empty(context.Samples);
            }
        }

        [Fact]
        public void AStoredValueIsReadBackOnlyAsAReadingType()
        {
            // A double and an int[] come back equal after the round trip.
            Assert.Equal(23.5, ObjectSerializer.Deserialize(ObjectSerializer.Serialize(23.5)));
            Assert.Equal(new[] { 200, 300 }, ObjectSerializer.Deserialize(ObjectSerializer.Serialize(new[] { 200, 300 })));
            // A List<int> is not accepted as a reading type, and the round trip throws
            // SerializationException.
            Assert.Throws<SerializationException>(() => ObjectSerializer.Deserialize(ObjectSerializer.Serialize(new List<int> { 200 })));
        }

        [Fact]
        public void CreateSampleConvertsTenthsOfTemperaturesAndSkipsWhatItCannotUse()
        {
            ProgramTests.Workspace();
            using var host = ProgramTests.BuildHost();
            var task = ProgramTests.HostedTask<TaskMeasurement>(host);
            // CreateSample checks the asset's supported measures, so they have to be loaded from
            // the status map for ess-1 first.
            host.Services.GetRequiredService<ISupportedMeasuresService>().SetSupportedMeasures(host.Services.GetRequiredService<IStatusMap>().Asset.Get("ess-1"));
            var createSample = typeof(TaskMeasurement).GetMethod("CreateSample", BindingFlags.NonPublic | BindingFlags.Instance);
            Sample Create(string oid, object value, SampleType type) =>
                (Sample)createSample.Invoke(task, new object[] { "ess-1", oid, value, type, SampleUnitType.Undef, 100, 0, null });
            const string AirTemperature = "1.3.6.1.4.1.1206.4.2.5.2.5.2.1.3";
            const string Humidity = "1.3.6.1.4.1.1206.4.2.5.1.13.3.0";

            // An air-temperature reading of 235 is divided into 23.5, while humidity 65 stays
            // 65.0.
            Assert.Equal(23.5, Create(AirTemperature, 235, SampleType.AirTemp).Value);
            Assert.Equal(65.0, Create(Humidity, 65, SampleType.RelativeHumidity).Value);
            // Snowfall accumulation is not supported for this asset, so no sample is created and
            // the result is null.
            Assert.Null(Create("1.3.6.1.4.1.1206.4.2.5.1.13.15.0", 2, SampleType.SnowfallAccumulationRate));
            // A missing value also gives null instead of a sample.
            Assert.Null(Create(AirTemperature, null, SampleType.AirTemp));
        }
    }
}
