/*
 * Checks how TaskControl answers commands and what happens to answers that cannot be sent.
 * Commands are dropped as CommandCollection JSON files into an incoming folder, and the running
 * host writes its answers to queues/command-responses. Values come back as the station's raw
 * integers, and a command the station cannot answer gets an ERROR response with null parameters.
 * CreateCommandResponse is called directly through reflection to pin down which results count as
 * errors. If the queues folder is missing, answers are stored in CommandResponses, and a restarted
 * host's TryToSend sends them and clears the table.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Braroro.Elvovia.TC.Libs.DataModels;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Tests
{
    public class TaskControlTests
    {
        /// <summary>
        /// Station OID of the air-quality block. One test overwrites it and restores the default in
        /// its finally block.
        /// </summary>
        private const string AirQualityBlock = "1.3.6.1.4.1.1206.4.2.5.2.12.8.0";

        /// <summary>Drops a CommandCollection file of the given commands into a folder.</summary>
        private static void Drop(string folder, string name, string commands)
        {
            // The folder may not exist yet, as with the custom incoming folder.
            Directory.CreateDirectory(folder);
            // The commands text is placed raw inside Items, so several commands must already be
            // comma-joined, as in the second drop of the first test.
            File.WriteAllText(Path.Combine(folder, name + ".json"), $@"{{ ""Type"": ""CommandCollection"", ""Message"": {{ ""Items"": [ {commands} ] }} }}");
        }

        /// <summary>
        /// With an index the command gets a single Key/Value parameter, for example windSensorIndex
        /// 2 gives [ { "Key": "windSensorIndex", "Value": 2 } ]. Without an index, Parameters is an
        /// empty array.
        /// </summary>
        private static string Command(string type, string index = null, int value = 1) =>
            $@"{{ ""AssociatedAsset"": ""ess-1"", ""Type"": ""{type}"", ""Parameters"": [ {(index == null ? "" : $@"{{ ""Key"": ""{index}"", ""Value"": {value} }}")} ] }}";

        /// <summary>The responses of the first response file, by command name.</summary>
        private static JToken[] Responses(string folder) =>
            ProgramTests.WaitForMessage(Path.Combine(folder, "queues", "command-responses"))["Message"]["Items"].ToArray();

        /// <summary>
        /// Returns the raw CLR value of the first parameter, so JSON integers come back as long
        /// (235L) and strings as string.
        /// </summary>
        private static object Value(JToken response) => ((JValue)response["Parameters"][0]["Value"]).Value;

        [Fact]
        public void CommandsOnTheIncomingQueueAreAnswered()
        {
            var folder = ProgramTests.Workspace();
            using var host = ProgramTests.BuildHost();
            // The host is started, not ticked, so the task picks up the dropped files by itself.
            host.Start();

            Drop(Path.Combine(folder, "queues", "commands"), "1", Command("EssGetAirTemperature"));
            Drop(Path.Combine(folder, "queues", "commands"), "2", string.Join(",",
                Command("EssGetAirTemperature", "essTemperatureSesorIndex", 1),
                Command("EssGetPrecipSituation"),
                Command("EssGetWindSensorAvgSpeed", "windSensorIndex", 2),
                Command("EssGetSurfaceStatus", "essPavementSensorIndex", 2),
                Command("EssGetAirQualityBlock"),
                Command("EssGetTotalSun")));
            var responses = Responses(folder);
            host.StopAsync().Wait();

            // Six items, one for each command of the second drop, in the same order.
            Assert.Equal(6, responses.Length);
            // The raw value is 235 in tenths of a degree. Command responses do not convert it,
            // unlike measurement samples (23.5).
            Assert.Equal(235L, Value(responses[0]));
            Assert.Equal("rainSlight", Value(responses[1]));
            Assert.Equal(50L, Value(responses[2]));
            Assert.Equal("wet", Value(responses[3]));
            // With the default block every reading is flagged, so all seven values come back.
            Assert.Equal(new[] { 200, 300, 10, 11, 250, 20, 300 }, responses[4]["Parameters"][0]["Value"].ToObject<int[]>());
            // The station has no total-sun reading, so the answer is ERROR with null Parameters.
            // The UId still names the asset.
            Assert.Equal(("ess-1", "ERROR", JTokenType.Null), ((string)responses[5]["UId"], (string)responses[5]["Status"], responses[5]["Parameters"].Type));
        }

        [Fact]
        public void TheAirQualityBlockHoldsOnlyTheFlaggedReadings()
        {
            var folder = ProgramTests.Workspace();
            using var host = ProgramTests.BuildHost();
            host.Start();
            try
            {
                // Flags 1010 0000: particles (one byte) and NO2 (one byte).
                Station.SetHex(AirQualityBlock, "A0C80A");
                Drop(Path.Combine(folder, "queues", "commands"), "1", Command("EssGetAirQualityBlock"));
                var response = Assert.Single(Responses(folder));
                // Only the two flagged readings come back, in flag order.
                Assert.Equal(new[] { 200, 10 }, response["Parameters"][0]["Value"].ToObject<int[]>());
            }
            finally
            {
                host.StopAsync().Wait();
                // The host is stopped before the default block is restored, so it does not read
                // the block in between.
                Station.SetHex(AirQualityBlock, "FEC8012C0A0B00FA14012C");
            }
        }

        [Fact]
        public void CreateCommandResponseAnswersErrorForNothingOrFalse()
        {
            ProgramTests.Workspace();
            using var host = ProgramTests.BuildHost();
            var task = ProgramTests.HostedTask<TaskControl>(host);
            // CreateCommandResponse is private and takes the command name, the result and the
            // asset uid.
            var create = typeof(TaskControl).GetMethod("CreateCommandResponse", BindingFlags.NonPublic | BindingFlags.Instance);
            CommandResponse Create(object result) => (CommandResponse)create.Invoke(task, new[] { "EssGetX", result, "ess-1" });

            // Only null and false mean failure: both give ERROR and null Parameters.
            Assert.Equal((ResponseStatusType.ERROR, null), (Create(null).Status, Create(null).Parameters));
            Assert.Equal((ResponseStatusType.ERROR, null), (Create(false).Status, Create(false).Parameters));
            Assert.Equal((ResponseStatusType.OK, true), (Create(true).Status, Create(true).Parameters.Single().Value));
            // A zero reading is still OK and becomes the single parameter, so falsy numbers are
            // not treated as failures.
            Assert.Equal((ResponseStatusType.OK, 0), (Create(0).Status, Create(0).Parameters.Single().Value));
        }

        [Fact]
        public void ResponsesTheBrokerRefusesAreStoredAndSentLater()
        {
            var folder = ProgramTests.Workspace();
            Directory.Delete(Path.Combine(folder, "queues"));
            // This host reads commands from the incoming folder, because queues has been deleted
            // and no answer can be sent.
            using (var host = ProgramTests.BuildHost(Path.Combine(folder, "incoming")))
            {
                var task = ProgramTests.HostedTask<TaskControl>(host);
                host.Start();

                Drop(Path.Combine(folder, "incoming"), "1", Command("EssGetAirTemperature", "essTemperatureSesorIndex", 2));
                // Answering runs asynchronously on the started host. The loop polls for up to 100
                // × 100 ms, about 10 s, and ticks StoreCommandResponse each time until a row
                // appears.
                for (var waited = 0; waited < 100 && !StoredResponses().Any(); waited++)
                {
                    System.Threading.Thread.Sleep(100);
                    ProgramTests.Tick(task, "StoreCommandResponse");
                }
                Assert.Equal("ess-1", StoredResponses().Single().Uid);
                host.StopAsync().Wait();
            }

            Directory.CreateDirectory(Path.Combine(folder, "queues"));
            // A new host, as after a restart: its task's context tracks none of the stored rows.
            using (var restarted = ProgramTests.BuildHost())
            {
                ProgramTests.Tick(ProgramTests.HostedTask<TaskControl>(restarted), "TryToSend");
            }
            var response = Assert.Single(Responses(folder));

            // Temperature sensor 2 reads 228 in raw tenths.
            Assert.Equal(228L, Value(response));
            // After a successful send the stored rows are deleted.
            Assert.Empty(StoredResponses());
        }

        private static CommandResponseDb[] StoredResponses()
        {
            using var context = new Ntcip1204AdapterDbContext();
            // Include loads each stored response's parameters together with it.
            return context.CommandResponses.Include(c => c.CommandResponseParameters).ToArray();
        }
    }
}
