/*
 * Read-only retry settings: an interval and an attempt count for get requests, and another such
 * pair for set requests.
 */
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Config
{
    public interface IRetryOnFailServiceConfig
    {
        int GetIntervalAmongAttempts { get; }
        int GetAttemptsNumber { get; }
        int SetIntervalAmongAttempts { get; }
        int SetAttemptsNumber { get; }
    }
}
