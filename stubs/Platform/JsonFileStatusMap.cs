// Stand-in for the platform's status map (a server, not rebuilt here): the assets are read from a
// JSON file, a list of Asset objects, on each call.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Braroro.Elvovia.TC.Libs.DataModels;
using Newtonsoft.Json;

namespace Braroro.Elvovia.TC.Libs.StatusMap
{
    public sealed class JsonFileStatusMap : IStatusMap, IAssetStatusMap
    {
        private readonly string assetsFile;

        public JsonFileStatusMap(string assetsFile)
        {
            this.assetsFile = assetsFile;
        }

        public IAssetStatusMap Asset => this;

        public IEnumerable<Asset> GetAll(string type) => Read().Where(a => a.Type == type).ToList();

        public Asset Get(string uid) => Read().FirstOrDefault(a => a.Uid == uid);

        private List<Asset> Read() => JsonConvert.DeserializeObject<List<Asset>>(File.ReadAllText(assetsFile)) ?? new List<Asset>();
    }
}
