using Braroro.Elvovia.TC.Libs.Abstractions.SnmpClient;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp
{
    /// <summary>
    /// SNMP client of an NTCIP 1204 station; Get and GetNext are tried again while they return null.
    /// </summary>
    public interface ISnmpLextmClientNtcip : ISnmpClient
    {
    }
}
