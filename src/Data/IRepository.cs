using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data
{
    /// <summary>
    /// Generic repository interface.
    /// </summary>
    /// <typeparam name="TEntity">TypeEntity.</typeparam>
    public interface IRepository<TEntity> where TEntity : class
    {
        /// <summary>
        /// Creates the specific entity on storage.
        /// </summary>
        /// <param name="entity">entity.</param>
        Task Create(TEntity entity);

        /// <summary>
        /// Clear db.
        /// </summary>
        Task Clear();

        /// <summary>
        /// Creates the entities on storage.
        /// </summary>
        /// <param name="entities">entities.</param>
        Task Create(IEnumerable<TEntity> entities);

        /// <summary>
        /// Deletes the specific entity from storage.
        /// </summary>
        /// <param name="entity">Entity.</param>
        Task Delete(TEntity entity);

        /// <summary>
        /// Deletes the entities from storage.
        /// </summary>
        /// <param name="entities">Entities.</param>
        Task Delete(IEnumerable<TEntity> entities);

        /// <summary>
        /// Gets all entities on storage.
        /// </summary>
        /// <returns>Entities.</returns>
        IQueryable<TEntity> GetAll();
    }
}
