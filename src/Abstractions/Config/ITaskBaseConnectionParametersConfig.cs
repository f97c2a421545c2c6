/*
 * Read-only default SNMP connection settings: address, port and community, all three held as
 * strings.
 */
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Config
{
    public interface ITaskBaseConnectionParametersConfig
    {
        string Address { get; }
        string Port { get; }
        string Community { get; }
    }
}
