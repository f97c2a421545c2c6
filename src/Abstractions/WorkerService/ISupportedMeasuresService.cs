/*
 * Stores supported measures from an Asset and answers whether a station GUID and OID pair is
 * supported.
 */
using Braroro.Elvovia.TC.Libs.DataModels;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.WorkerService
{
    public interface ISupportedMeasuresService
    {
        public bool IsMeasureSupported(string essGuid, string oid);

        public void SetSupportedMeasures(Asset essAsset);
    }
}
