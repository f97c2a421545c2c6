/*
 * Read-only shape of a stored asset: numeric Id, code and description.
 */
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Data.Models
{
    public interface IAssetDb
    {
        public int Id { get; }
        public string Code { get; }
        public string Description { get; }
    }
}
