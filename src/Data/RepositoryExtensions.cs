using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Logic;
using Braroro.Elvovia.TC.Libs.DataModels;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data
{
    internal static class RepositoryExtensions
    {
        public static Task Create(this IRepository<AssetDb> repository, List<Asset> values)
        {
            // Reads all stored assets once, so the loop compares against memory instead of
            // querying per asset.
            var assetsStored = repository.GetAll().ToList();

            var update = new List<AssetDb>();

            foreach (var asset in values)
            {
                // An asset counts as stored only if both Code and Description match. A changed
                // description adds a new row instead of replacing the old one.
                if (!assetsStored.Any(a => a.Code == asset.Code && a.Description == asset.Description))
                {
                   update.Add(new AssetDb(asset.Code, asset.Description));
                }
            }

            return repository.Create(update);
        }
    }
}
