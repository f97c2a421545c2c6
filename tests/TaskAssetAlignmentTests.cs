/*
 * Checks how TaskAssetAlignment reports an asset whose station description differs from the
 * workspace's. The timer pass sends such an asset as an AssetCollection message to queues/assets.
 * If the queues folder is missing, StoreAssets keeps the asset as a database row, and a later pass
 * updates that row instead of adding one. TryToSend then sends the row and deletes it. The tasks
 * are driven by method name through the ProgramTests helpers, in the order each test needs.
 */
using System.IO;
using System.Linq;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Tasks;
using Xunit;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Tests
{
    public class TaskAssetAlignmentTests
    {
        [Fact]
        public void AStationThatMatchesNoAssetIsSent()
        {
            // With the default workspace the pass finds nothing to report, so no assets queue
            // folder is ever created.
            var known = ProgramTests.Workspace();
            using (var host = ProgramTests.BuildHost())
            {
                ProgramTests.Tick(ProgramTests.HostedTask<TaskAssetAlignment>(host), "OnTimerElapsed");
            }
            Assert.False(Directory.Exists(Path.Combine(known, "queues", "assets")));

            // The workspace asset says km 11 while the station reports km 12, so this pass must
            // report the station's version.
            var folder = ProgramTests.Workspace(description: "Main road km 11");
            using (var host = ProgramTests.BuildHost())
            {
                ProgramTests.Tick(ProgramTests.HostedTask<TaskAssetAlignment>(host), "OnTimerElapsed");
            }

            var message = ProgramTests.WaitForMessage(Path.Combine(folder, "queues", "assets"), 1);
            Assert.Equal("AssetCollection", (string)message["Type"]);
            var asset = Assert.Single(message["Message"]["Items"]);
            // The item carries the station's description, not the km 11 held in the workspace.
            Assert.Equal(("ESS-01", "Main road km 12"), ((string)asset["Code"], (string)asset["Description"]));
        }

        [Fact]
        public void NewAssetsTheBrokerRefusesAreStoredAndSentLater()
        {
            var folder = ProgramTests.Workspace(description: "Main road km 11");
            // Without the queues folder the send fails, so the asset has to go through StoreAssets
            // into the database.
            Directory.Delete(Path.Combine(folder, "queues"));
            using var host = ProgramTests.BuildHost();
            var task = ProgramTests.HostedTask<TaskAssetAlignment>(host);

            ProgramTests.Tick(task, "OnTimerElapsed");
            ProgramTests.Tick(task, "StoreAssets");
            using (var context = new Ntcip1204AdapterDbContext())
            {
                Assert.Equal("ESS-01", context.AssetsDb.Single().Code);
            }

            // The station's description changes before the stored asset is sent: the row takes it.
            const string SiteDescription = "1.3.6.1.4.1.1206.4.2.5.2.1.2.0";
            // The finally block puts back the km 12 description so that later tests see the
            // default station.
            try
            {
                Station.SetHex(SiteDescription, "4D61696E20726F6164206B6D203133"); // "Main road km 13"
                ProgramTests.Tick(task, "OnTimerElapsed");
            }
            finally
            {
                Station.SetHex(SiteDescription, "4D61696E20726F6164206B6D203132"); // "Main road km 12"
            }
            // A second store must update the existing row: Single would fail if a second row had
            // been added.
            ProgramTests.Tick(task, "StoreAssets");
            using (var context = new Ntcip1204AdapterDbContext())
            {
                Assert.Equal(("ESS-01", "Main road km 13"), context.AssetsDb.AsEnumerable().Select(a => (a.Code, a.Description)).Single());
            }

            // Once the folder exists again, TryToSend sends the stored row with its updated
            // description and removes it from AssetsDb.
            Directory.CreateDirectory(Path.Combine(folder, "queues"));
            ProgramTests.Tick(task, "TryToSend");

            var message = ProgramTests.WaitForMessage(Path.Combine(folder, "queues", "assets"), 1);
            Assert.Equal("Main road km 13", (string)message["Message"]["Items"].Single()["Description"]);
            using (var context = new Ntcip1204AdapterDbContext())
            {
                Assert.Empty(context.AssetsDb);
            }
        }
    }
}
