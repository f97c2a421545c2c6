/*
 * SNMP get and set contract keyed by asset Uid. Set and Get take only the asset Uid and a client
 * configuration, with no variable list, so variables reach them only through the AddVariableFor
 * methods.
 */
using System.Collections.Generic;
using Braroro.Elvovia.TC.Libs.Abstractions.SnmpClient;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.WorkerService
{
    public interface IRetryOnFailService
    {
        void AddVariableForGet(string oidName, string oidValue);
        void AddVariableForGet(string essGuid, string oidName, string oidValue, string actualOidValueToCheck = null);

        void AddVariableForSet(string oidValue, object value);

        bool? Set(string assetUid, ISnmpClientConfiguration snmpConfig);

        Dictionary<string, dynamic> Get(string assetUid, ISnmpClientConfiguration snmpConfig);
    }
}
