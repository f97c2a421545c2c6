/*
 * Keeps an in-memory map from asset Uid to a list of OIDs and their supported flags.
 * SetSupportedMeasures fills an asset's list from supportedMeasures.json, matching entries by the
 * host found in the asset's parameters. IsMeasureSupported answers only from that map, so it
 * returns false for any asset that has not been set first.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Braroro.Elvovia.Libs.Serialization;
using Braroro.Elvovia.TC.Libs.DataModels;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Config;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.WorkerService;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.WorkerService
{
    public class SupportedMeasuresService : ISupportedMeasuresService
    {
        private readonly ITaskBaseConnectionParametersConfig taskBaseConnectionParameters;
        private readonly IJsonSerializer jsonSerializer;
        /// <summary>
        /// Each tuple pairs an OID string from the file with its Supported flag.
        /// </summary>
        private readonly Dictionary<string, List<Tuple<string, bool>>> supportedOids = new Dictionary<string, List<Tuple<string, bool>>>();

        public SupportedMeasuresService(ITaskBaseConnectionParametersConfig taskBaseConnectionParametersConfig, IJsonSerializer jsonSerializer)
        {
            this.taskBaseConnectionParameters = taskBaseConnectionParametersConfig ?? throw new ArgumentNullException(nameof(taskBaseConnectionParametersConfig));
            this.jsonSerializer = jsonSerializer ?? throw new ArgumentNullException(nameof(jsonSerializer));
        }

        public bool IsMeasureSupported(string essGuid, string oid)
        {
            if (!this.supportedOids.ContainsKey(essGuid))
            {
                return false;
            }

            // A stored OID counts when it begins with the queried oid and is flagged supported.
            // For example, a query for 1.3.6 matches a stored 1.3.6.1.4, while a listed OID
            // flagged false never matches.
            return this.supportedOids[essGuid].Any(measure => measure.Item1.StartsWith(oid) && measure.Item2);
        }

        public void SetSupportedMeasures(Asset essAsset)
        {
            // Replacing the list means repeated calls do not duplicate entries. The asset keeps an
            // empty entry even when no host matches.
            this.supportedOids[essAsset.Uid] = new List<Tuple<string, bool>>();

            string address = this.taskBaseConnectionParameters.Address;
            // An asset without the address parameter has no host, and so no supported measures.
            string host = essAsset.Parameters.FirstOrDefault(p => p.Key == address && p.Value != null)?.Value.ToString();

            // The file is read again on every call.
            List<HostToOIDs> hostsToOIDs = this.jsonSerializer.DeserializeFile<List<HostToOIDs>>("supportedMeasures.json");
            foreach(HostToOIDs hostToOIDs in hostsToOIDs)
            {
                // Both sides are trimmed before comparing. A null host never equals a file entry,
                // and OIDs from every matching entry are appended.
                if (hostToOIDs.Host.Trim() == host?.Trim())
                {
                    hostToOIDs.OIDs.ForEach(oid => this.supportedOids[essAsset.Uid].Add(new Tuple<string, bool>(oid.Oid, oid.Supported)));
                }
            }
        }
    }
}
