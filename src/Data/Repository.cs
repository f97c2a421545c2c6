/*
 * Generic data access over an Entity Framework Core context. Each write method stages adds or
 * removes on the context's set for the entity type, then calls SaveChangesAsync once, so every
 * call commits on its own. GetAll hands out the set itself as a deferred query. The context can be
 * shared with other holders, so a save here also writes any other pending changes that context is
 * tracking.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;
using System.Linq.Expressions;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data
{
    /// <summary>
    /// Repository.
    /// </summary>
    /// <typeparam name="TEntity">TypeEntity.</typeparam>
    public class Repository<TEntity> : IRepository<TEntity>
        where TEntity : class
    {
        /// <summary>
        /// Context.
        /// </summary>
        protected readonly Ntcip1204AdapterDbContext context;

        /// <summary>
        /// Initializes a new instance of the <see cref="Repository{TEntity}"/> class.
        /// </summary>
        /// <param name="context">context.</param>
        public Repository(Ntcip1204AdapterDbContext context)
        {
            this.context = context;
            // EnsureCreated runs on every construction and builds the schema only when the
            // database is missing; it does not apply migrations.
            context.Database.EnsureCreated();
        }

        /// <inheritdoc/>
        public async Task Create(TEntity entity)
        {
            await context.Set<TEntity>().AddAsync(entity);
            await context.SaveChangesAsync();
        }

        /// <inheritdoc/>
        public async Task Clear()
        {
            // Every row is loaded into memory first, then all are removed in a single save.
            var list = context.Set<TEntity>().ToList();
            context.Set<TEntity>().RemoveRange(list);
            await context.SaveChangesAsync();
        }

        /// <inheritdoc/>
        public async Task Create(IEnumerable<TEntity> entities)
        {
            foreach (var item in entities)
            {
                await context.Set<TEntity>().AddAsync(item);
            }

            // One save covers the whole batch, and it still runs when the sequence is empty.
            await context.SaveChangesAsync();
        }

        /// <inheritdoc/>
        public async Task Delete(TEntity entity)
        {
            context.Set<TEntity>().Remove(entity);
            await context.SaveChangesAsync();
        }

        /// <inheritdoc/>
        public async Task Delete(IEnumerable<TEntity> entities)
        {
            foreach (var item in entities)
            {
                context.Set<TEntity>().Remove(item);
            }

            await context.SaveChangesAsync();
        }

        /// <inheritdoc/>
        public IQueryable<TEntity> GetAll()
        {
            return context.Set<TEntity>();
        }

    }
}
