/*
 * Base class for every concrete repository shown: it wraps one EF Core context, checks that the
 * database exists at construction, and follows each create or delete with an immediate
 * SaveChangesAsync. Saving flushes everything the context tracks, so pending changes made
 * elsewhere on the same context are written too.
 */
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Data
{
    public abstract class Repository<TEntity> : IRepository<TEntity> where TEntity : class, IPersistenceEntity
    {
        protected readonly Ntcip1204AdapterDbContext context;
        public Repository(Ntcip1204AdapterDbContext context)
        {
            this.context = context;
            // Runs each time a repository is constructed; EnsureCreated builds the schema only
            // when the database is missing and otherwise does nothing.
            context.Database.EnsureCreated();
        }

        public async Task Create(TEntity entity)
        {
            await context.Set<TEntity>().AddAsync(entity);
            await context.SaveChangesAsync();
        }

        /// <summary>
        /// Adds every entity first and then saves once, so three entities mean three AddAsync calls
        /// and one SaveChangesAsync; an empty sequence still triggers a save.
        /// </summary>
        public async Task Create(IEnumerable<TEntity> entities)
        {
            foreach (TEntity e in entities)
            {
                await context.Set<TEntity>().AddAsync(e);
            }

            await context.SaveChangesAsync();
        }

        public async Task Delete(TEntity entity)
        {
            context.Set<TEntity>().Remove(entity);
            await context.SaveChangesAsync();
        }

        public async Task Delete(IEnumerable<TEntity> entities)
        {
            foreach (TEntity e in entities)
            {
                context.Set<TEntity>().Remove(e);
            }

            await context.SaveChangesAsync();
        }
        /// <summary>
        /// Returns the DbSet itself, so no query runs until the caller enumerates it, and any Where
        /// added first becomes part of the database query.
        /// </summary>
        public IQueryable<TEntity> GetAll()
        {
            return context.Set<TEntity>();
        }
    }
}
