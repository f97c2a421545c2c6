/*
 * Read-only SNMP target settings: host, port, community string and the protocol version from the
 * shared SNMP library.
 */
using Braroro.Elvovia.TC.Libs.Abstractions.SnmpClient;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Config
{
    public interface ISnmpClientConfig
    {
        string Host { get; }

        int Port { get; }

        string Community { get; }

        SnmpVersion Version { get; }
    }
}
