// Stand-in for the maker's platform SNMP client libraries (Braroro.Elvovia.TC.Libs.Abstractions.SnmpClient,
// its Lextm flavour and the SnmpClientLextm base class), which are not to be had here: the members
// the adapter calls, doing the SNMP work through the Lextm.SharpSnmpLib stand-in beside them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using global::Lextm.SharpSnmpLib;
using global::Lextm.SharpSnmpLib.Messaging;
using Braroro.Elvovia.TC.Libs.Abstractions.Lextm.SharpSnmpLib.SnmpClient;
using Braroro.Elvovia.TC.Libs.Abstractions.SnmpClient;

namespace Braroro.Elvovia.TC.Libs.Abstractions.SnmpClient
{
    public enum SnmpVersion
    {
        Version1,
        Version2c
    }

    public enum PduType
    {
        Get,
        GetNext,
        Set
    }

    /// <summary>Where and how to reach one station.</summary>
    public interface ISnmpClientConfiguration
    {
        string Host { get; }
        int Port { get; }
        string Community { get; }
        SnmpVersion Version { get; }
    }

    public class SnmpClientConfiguration : ISnmpClientConfiguration
    {
        public string Host { get; set; }
        public int Port { get; set; }
        public string Community { get; set; }
        public SnmpVersion Version { get; set; }
    }

    /// <summary>
    /// Builds one request (CreateRequest, CreatePdu, AddVariable) against the station of the last
    /// SetConfig, and sends it. Get returns the values keyed by OID, or null when the request failed.
    /// </summary>
    public interface ISnmpClient
    {
        void SetConfig(ISnmpClientConfiguration config);
        void CreateRequest();
        void CreatePdu(PduType pduType);
        void AddVariable(string oid);
        void AddVariable(string oid, object value);
        void ClearVariable();
        Dictionary<string, object> Get();
        Dictionary<string, object> GetNext();
        bool? Set();
    }
}

namespace Braroro.Elvovia.TC.Libs.Abstractions.Lextm.SharpSnmpLib.SnmpClient
{
    public enum VersionCode
    {
        V1 = 0,
        V2 = 1
    }

    public enum PduTypesLextm
    {
        Get,
        GetNext,
        Set
    }

    /// <summary>Where and how to reach a station, with the transport settings (Timeout in milliseconds).</summary>
    public interface ISnmpClientLextmConfiguration
    {
        string Host { get; }
        int Port { get; }
        string Community { get; }
        VersionCode Version { get; }
        int Retry { get; }
        int Timeout { get; }
        int MaxRepetitions { get; }
    }

    public class SnmpClientLextmConfiguration : ISnmpClientLextmConfiguration
    {
        public string Host { get; set; }
        public int Port { get; set; }
        public string Community { get; set; }
        public VersionCode Version { get; set; }
        public int Retry { get; set; }
        public int Timeout { get; set; }
        public int MaxRepetitions { get; set; }
    }

    public interface ISnmpClientLextm
    {
        string GetHost();
        int GetPort();
        string GetCommunity();
        int GetTimeout();
        ISnmpClientLextm CreateRequest();
        ISnmpClientLextm CreatePdu(PduTypesLextm pduType);
        void AddVariable(string oid, string value);
        void ClearVariable();
        bool? Set();
    }
}

namespace Braroro.Elvovia.TC.SnmpClient.Lextm.SharpSnmpNet
{
    /// <summary>
    /// An SNMP client over the Lextm.SharpSnmpLib stand-in. Each Get, GetNext or Set sends the
    /// variables added since CreateRequest in one message, retried Retry times on a transport
    /// failure; a failed Get or GetNext returns null and a failed Set returns null.
    /// </summary>
    public class SnmpClientLextm : ISnmpClient
    {
        private readonly ISnmpClientLextmConfiguration transport;
        private readonly List<Variable> variables = new List<Variable>();
        private ISnmpClientConfiguration station;

        public SnmpClientLextm(ISnmpClientLextmConfiguration config)
        {
            transport = config ?? throw new ArgumentNullException(nameof(config));
        }

        public void SetConfig(ISnmpClientConfiguration config) => station = config;

        public void CreateRequest() => variables.Clear();

        public void CreatePdu(PduType pduType)
        {
        }

        public void AddVariable(string oid) => variables.Add(new Variable(new ObjectIdentifier(oid), new Null()));

        public void AddVariable(string oid, object value) => variables.Add(new Variable(new ObjectIdentifier(oid), ToData(value)));

        public void ClearVariable() => variables.Clear();

        public virtual Dictionary<string, object> Get() => ToDictionary(Send(Messenger.Get, variables.Select(v => new Variable(v.Id, new Null())).ToList()));

        public virtual Dictionary<string, object> GetNext() => ToDictionary(Send(Messenger.GetNext, variables.Select(v => new Variable(v.Id, new Null())).ToList()));

        public virtual bool? Set()
        {
            try
            {
                return SendOrThrow(Messenger.Set, variables) != null;
            }
            catch (ErrorException)
            {
                return false;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private IList<Variable> Send(Func<VersionCode, IPEndPoint, OctetString, IList<Variable>, int, IList<Variable>> request, IList<Variable> list)
        {
            try
            {
                return SendOrThrow(request, list);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private IList<Variable> SendOrThrow(Func<VersionCode, IPEndPoint, OctetString, IList<Variable>, int, IList<Variable>> request, IList<Variable> list)
        {
            var host = station?.Host ?? transport.Host;
            var endpoint = new IPEndPoint(Dns.GetHostAddresses(host).First(), station?.Port ?? transport.Port);
            var community = new OctetString(station?.Community ?? transport.Community);
            var version = station == null ? transport.Version : station.Version == SnmpVersion.Version1 ? VersionCode.V1 : VersionCode.V2;
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    return request(version, endpoint, community, list, transport.Timeout);
                }
                catch (TimeoutException) when (attempt < transport.Retry)
                {
                }
            }
        }

        private static Dictionary<string, object> ToDictionary(IList<Variable> response) =>
            response?.ToDictionary(v => v.Id.ToString(), v => (object)v.Data);

        private static ISnmpData ToData(object value) => value switch
        {
            ISnmpData data => data,
            int number => new Integer32(number),
            uint number => new Gauge32(number),
            byte[] raw => new OctetString(raw),
            _ => new OctetString(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture))
        };
    }
}
