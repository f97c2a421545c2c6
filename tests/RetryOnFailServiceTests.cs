/*
 * Tests RetryOnFailService on its own, wired by hand to the answering station and to a SQLite file
 * of the test's own, and checks which reads fail and what the service records about them.
 */
using System.Linq;
using Braroro.Elvovia.TC.Libs.Abstractions.Lextm.SharpSnmpLib.SnmpClient;
using Braroro.Elvovia.Libs.Serialization;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Config;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;
using SnmpClientNtcip = Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp.SnmpClientNtcip;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.WorkerService;
using Xunit;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Tests
{
    public class RetryOnFailServiceTests
    {
        private const string Category = "1.3.6.1.4.1.1206.4.2.5.2.1.1.0";
        private const string TotalSun = "1.3.6.1.4.1.1206.4.2.5.1.14.31.0";

        /// <summary>
        /// Timeout is in milliseconds. The same attempts count is used for both gets and sets, and
        /// an interval of 0 lets the attempts follow one another.
        /// </summary>
        internal static RetryOnFailService Create(TestDbContext context, int attempts = 2, int intervalSeconds = 0) => new RetryOnFailService(
            new SnmpClientNtcip(new SnmpClientLextmConfiguration { Timeout = 500 }),
            new RetryOnFailServiceConfig { GetAttemptsNumber = attempts, SetAttemptsNumber = attempts, GetIntervalAmongAttempts = intervalSeconds },
            new SupportedMeasuresService(new TaskBaseConnectionParametersConfig { Address = "IP_ADDRESS" }, new JsonSerializer()),
            new FailedSnmpRequestDbRepository(context));

        [Fact]
        public void ReadsTheStationAndRecordsWhatItLacks()
        {
            using var context = TestDbContext.Create();
            var service = Create(context);
            service.AddVariableForGet("EssNtcipCategory", Category);
            service.AddVariableForGet("EssTotalSun", TotalSun);

            var values = service.Get("ess-1", Station.Answering);

            Assert.Equal(1, (int)values[Category]);
            // The station has no value for this OID, so it comes back null while the other read in
            // the same request still succeeds.
            Assert.Null(values[TotalSun]);
            // A second context on the same file reads what was saved, not what the first context
            // still tracks.
            var failed = Assert.Single(new FailedSnmpRequestDbRepository(context.Another()).GetAll().ToList());
            Assert.Equal(("ess-1", "EssTotalSun", "Buffer Radiation Sensor", RequestError.New), (failed.AssociatedAsset, failed.OidName, failed.Description, failed.RequestError));
        }
    }
}
