using Microsoft.EntityFrameworkCore;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models
{
    /// <summary>
    /// One asset.
    /// </summary>
    public class AssetDb : Abstractions.Data.IPersistenceEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AssetDb"/> class.
        /// </summary>
        public AssetDb()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AssetDb"/> class.
        /// </summary>
        /// <param name="code">Asset code.</param>
        /// <param name="description">Asset description.</param>
        public AssetDb(string code, string description)
        {
            // Both values are required, so a null from the caller fails here and not later at save
            // time.
            Code = code ?? throw new System.ArgumentNullException(nameof(code));
            Description = description ?? throw new System.ArgumentNullException(nameof(description));
        }

        /// <summary>
        /// Gets or sets asset id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets asset code.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Gets or sets asset description.
        /// </summary>
        public string Description { get; set; }
    }
}
