/*
 * Answers whether a host and a measure OID appear in a host-to-OID-list map, which is read from
 * supportedMeasures.json on first use and then kept.
 */
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Logic
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Braroro.Elvovia.Libs.Serialization;

    public sealed class SupportedMeasures : ISupportedMeasures
    {
        private readonly IJsonSerializer serializer;

        private Dictionary<string, List<string>> hostsSupportedOids;

        private Dictionary<string, List<string>> HostsSupportedOids => this.hostsSupportedOids ??= this.serializer.DeserializeFile<Dictionary<string, List<string>>>("supportedMeasures.json");

        public SupportedMeasures(IJsonSerializer serializer)
        {
            this.serializer = serializer ?? throw new ArgumentNullException(nameof(serializer));
        }

        public bool IsMeasureSupported(string host, string oid)
        {
            return host != null
                   && this.HostsSupportedOids.TryGetValue(host, out List<string> supportedMeasures)
                   && supportedMeasures.Any(measure => measure.StartsWith(oid));
        }

        public bool IsHostSupported(string host)
        {
            return host != null && this.HostsSupportedOids.ContainsKey(host);
        }
    }
}
