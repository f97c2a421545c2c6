/*
 * Generic persistence contract for classes implementing IPersistenceEntity: single and batch
 * create and delete, plus GetAll returning an IQueryable so callers can compose filters before the
 * query runs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Data
{
    public interface IRepository<TEntity> where TEntity : class, IPersistenceEntity
    {
        public Task Create(TEntity entity);
        public Task Create(IEnumerable<TEntity> entities);
        public Task Delete(TEntity entity);
        public Task Delete(IEnumerable<TEntity> entities);
        public IQueryable<TEntity> GetAll();
    }
}
