/*
 * Merges incoming assets into the asset store by Code. Unknown codes become new rows, and known
 * ones get their description overwritten in place on the already loaded entity.
 */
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
            var assetsStored = repository.GetAll().ToList();

            var update = new List<AssetDb>();

            foreach (var asset in values)
            {
                // An asset is stored once per Code. A changed description replaces the stored one,
                // and is saved with the new rows.
                var stored = assetsStored.FirstOrDefault(a => a.Code == asset.Code);
                if (stored == null)
                {
                   // Codes repeated within values are not merged, because only stored rows are
                   // searched, so each unmatched copy adds its own row. A null code or description
                   // throws ArgumentNullException here.
                   update.Add(new AssetDb(asset.Code, asset.Description));
                }
                else
                {
                    stored.Description = asset.Description;
                }
            }

            // This runs even when nothing is new, so the save still happens.
            return repository.Create(update);
        }
    }
}
