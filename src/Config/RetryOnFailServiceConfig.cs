/*
 * Settings object for the RetryOnFailService section; the four integers have no initializers, so
 * any key missing from the section leaves that value at 0.
 */
using Braroro.Elvovia.TC.Libs.Abstractions.Config;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Config;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Config
{
    [ConfigSection("RetryOnFailService")]
    public class RetryOnFailServiceConfig : IRetryOnFailServiceConfig
    {
        public int GetIntervalAmongAttempts { get; set; }
        public int GetAttemptsNumber { get; set; }
        public int SetIntervalAmongAttempts { get; set; }
        public int SetAttemptsNumber { get; set; }
    }
}
