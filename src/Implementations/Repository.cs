/*
 * Wraps one DbSet of a DbContext that other code passes in. It offers filtered, included and
 * sorted reads, paged reads that also return counts, and writes that save at once. Reads start
 * from Query, which chooses tracking and adds Include paths; single-row and paged reads then go
 * through Sort, so an order exists even when the caller gives none. Every write ends in Save or
 * SaveAsync. These turn an exception from saving into a false flag with the innermost message
 * instead of throwing it. A failed insert also detaches the entities it added.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading.Tasks;
using AlvoFen.Interfaces;

namespace AlvoFen.Implementations
{
    /// <summary>
    /// دسترسی به یک جدول؛ هر نوشتن فوراً ذخیره می شود و نتیجه و پیام خطا را برمی گرداند
    /// </summary>
    public class Repository<TEntity> : IRepository<TEntity> where TEntity : class
    {
        /// <summary>
        /// The caller owns this context and this class never disposes it. Each save commits every
        /// pending change in the context, including changes made through other repositories that
        /// share it.
        /// </summary>
        private readonly DbContext _context;
        private readonly DbSet<TEntity> _set;

        public Repository(DbContext context)
        {
            _context = context;
            _set = context.Set<TEntity>();
        }

        /// <summary>
        /// includeProperties is a comma list whose entries are trimmed, with empty entries dropped.
        /// For example, "TblRoom, TblBedStatu," adds two Include calls, while null or "" adds none.
        /// A null filter returns every row.
        /// </summary>
        private IQueryable<TEntity> Query(Expression<Func<TEntity, bool>> filter, string includeProperties, bool tracking = true)
        {
            // Untracked entities are not attached to the context, so edits to them are saved only
            // if they are later passed to Update.
            IQueryable<TEntity> query = tracking ? _set : _set.AsNoTracking();
            foreach (var path in (includeProperties ?? "").Split(',').Select(a => a.Trim()).Where(a => a.Length > 0))
                query = query.Include(path);
            return filter == null ? query : query.Where(filter);
        }

        // بدون ترتیب خواسته شده، بر اساس کلید جدول؛ EF6 صفحه بندی (Skip) بدون ترتیب را نمی پذیرد
        private IQueryable<TEntity> Sort(IQueryable<TEntity> query, string orderBy)
        {
            // Uses the Dynamic LINQ string form, so orderBy is text such as "Title desc, Id". A
            // blank value orders by the entity's key names joined with commas, for example "Id",
            // or "A,B" for a two-part key.
            return query.OrderBy(string.IsNullOrWhiteSpace(orderBy)
                ? string.Join(",", ((IObjectContextAdapter)_context).ObjectContext.CreateObjectSet<TEntity>().EntitySet.ElementType.KeyMembers.Select(a => a.Name))
                : orderBy);
        }

        /// <summary>
        /// Walks to the innermost exception, because Entity Framework wraps database errors in
        /// update exceptions; the text returned is the deepest cause's message.
        /// </summary>
        private static string ErrorText(Exception e)
        {
            while (e.InnerException != null) e = e.InnerException;
            return e.Message;
        }

        /// <summary>
        /// On failure, the entities passed in are detached so the context stops holding them as
        /// Added. Delete and update callers pass an empty array, so their Deleted or Modified
        /// entries stay in the context after a failed save.
        /// </summary>
        private Tuple<bool, string> Save(IEnumerable<TEntity> entities)
        {
            try
            {
                _context.SaveChanges();
                return Tuple.Create(true, "");
            }
            catch (Exception e)
            {
                foreach (var entity in entities) _context.Entry(entity).State = EntityState.Detached;
                return Tuple.Create(false, ErrorText(e));
            }
        }

        /// <summary>
        /// Works like Save, including detaching on failure; an exception from the awaited save is
        /// caught here, so the returned task does not fault.
        /// </summary>
        private async Task<Tuple<bool, string>> SaveAsync(IEnumerable<TEntity> entities)
        {
            try
            {
                await _context.SaveChangesAsync();
                return Tuple.Create(true, "");
            }
            catch (Exception e)
            {
                foreach (var entity in entities) _context.Entry(entity).State = EntityState.Detached;
                return Tuple.Create(false, ErrorText(e));
            }
        }

        /// <summary>
        /// orderBy here is a delegate such as q =&gt; q.OrderBy(x =&gt; x.Title); when it is null,
        /// rows come back in whatever order the database returns.
        /// </summary>
        public async Task<IEnumerable<TEntity>> Get(Expression<Func<TEntity, bool>> filter = null, Func<IQueryable<TEntity>, IOrderedQueryable<TEntity>> orderBy = null, string includeProperties = "")
        {
            var query = Query(filter, includeProperties);
            return await (orderBy == null ? query : orderBy(query)).ToListAsync();
        }

        public IEnumerable<TEntity> GetSync(Expression<Func<TEntity, bool>> filter = null, Func<IQueryable<TEntity>, IOrderedQueryable<TEntity>> orderBy = null, string includeProperties = "")
        {
            var query = Query(filter, includeProperties);
            return (orderBy == null ? query : orderBy(query)).ToList();
        }

        /// <summary>
        /// Like SingleOrDefault, this gives null when no row matches and an
        /// InvalidOperationException, raised when the task is awaited, when more than one row
        /// matches.
        /// </summary>
        public Task<TEntity> GetSingle(Expression<Func<TEntity, bool>> filter = null, string orderBy = "", string includeProperties = "")
        {
            return Sort(Query(filter, includeProperties), orderBy).SingleOrDefaultAsync();
        }

        public TEntity GetSingleSync(Expression<Func<TEntity, bool>> filter = null, string orderBy = "", string includeProperties = "")
        {
            return Sort(Query(filter, includeProperties), orderBy).SingleOrDefault();
        }

        /// <summary>
        /// Returns the first row in Sort's order, so with a blank orderBy this is the row with the
        /// lowest key; it returns null when nothing matches.
        /// </summary>
        public Task<TEntity> GetFirst(Expression<Func<TEntity, bool>> filter = null, string orderBy = "", string includeProperties = "")
        {
            return Sort(Query(filter, includeProperties), orderBy).FirstOrDefaultAsync();
        }

        public TEntity GetFirstSync(Expression<Func<TEntity, bool>> filter = null, string orderBy = "", string includeProperties = "")
        {
            return Sort(Query(filter, includeProperties), orderBy).FirstOrDefault();
        }

        /// <summary>
        /// Queries the set directly, so it ignores includes and tracking; a null filter asks only
        /// whether the table has any row.
        /// </summary>
        public Task<bool> Any(Expression<Func<TEntity, bool>> filter = null)
        {
            return filter == null ? _set.AnyAsync() : _set.AnyAsync(filter);
        }

        public bool AnySync(Expression<Func<TEntity, bool>> filter = null)
        {
            return filter == null ? _set.Any() : _set.Any(filter);
        }

        /// <summary>
        /// Returns the page, the number of rows matching the filter and the number of rows in the
        /// whole table. For example, with 100 rows of which 25 match, take 10 and skip 20 give 5
        /// rows, 25 and 100. Both counts run as separate queries after the page is loaded.
        /// </summary>
        public async Task<Tuple<IEnumerable<TEntity>, int, int>> GetOrdered(Expression<Func<TEntity, bool>> filter = null, string orderBy = "", string includeProperties = "", int take = 10, int skip = 0)
        {
            var query = Query(filter, includeProperties);
            var rows = await Sort(query, orderBy).Skip(skip).Take(take).ToListAsync();
            return Tuple.Create<IEnumerable<TEntity>, int, int>(rows, await query.CountAsync(), await _set.CountAsync());
        }

        /// <summary>
        /// Tracked form: the returned entities stay attached to the context.
        /// </summary>
        public Tuple<IEnumerable<TEntity>, int, int> GetOrderedSync(Expression<Func<TEntity, bool>> predicate = null, string order = "", string include = "", int take = 10, int skip = 0)
        {
            return Ordered(Query(predicate, include), order, take, skip);
        }

        public Tuple<IEnumerable<TEntity>, int, int> GetOrderedSyncNoTracking(Expression<Func<TEntity, bool>> filter = null, string orderBy = "", string includeProperties = "", int take = 10, int skip = 0)
        {
            return Ordered(Query(filter, includeProperties, false), orderBy, take, skip);
        }

        /// <summary>
        /// Shared by both synchronous paged reads; it returns the same three-part result as
        /// GetOrdered.
        /// </summary>
        private Tuple<IEnumerable<TEntity>, int, int> Ordered(IQueryable<TEntity> query, string orderBy, int take, int skip)
        {
            var rows = Sort(query, orderBy).Skip(skip).Take(take).ToList();
            return Tuple.Create<IEnumerable<TEntity>, int, int>(rows, query.Count(), _set.Count());
        }

        /// <summary>
        /// Item1 is the filtered count and Item2 the table total; with no filter, both equal the
        /// table total.
        /// </summary>
        public Tuple<int, int> Count(Expression<Func<TEntity, bool>> filter = null)
        {
            return Tuple.Create(filter == null ? _set.Count() : _set.Count(filter), _set.Count());
        }

        public Task<Tuple<bool, string>> Insert(TEntity entity, int user)
        {
            _set.Add(entity);
            return SaveAsync(new[] { entity });
        }

        /// <summary>
        /// When log is true, an entry is written whether the save succeeded or not. The entry
        /// carries the Persian word for adding plus the entity type name, the save message (empty
        /// on success) and the success flag.
        /// </summary>
        public Tuple<bool, string> InsertSync(TEntity entity, int user, bool log = false)
        {
            _set.Add(entity);
            var result = Save(new[] { entity });
            if (log)
                Logs.InsertLog("افزودن " + typeof(TEntity).Name, result.Item2, typeof(TEntity).Name, result.Item1, user);
            return result;
        }

        /// <summary>
        /// Deconstructs the Tuple returned by SaveAsync into a value tuple; if the save fails,
        /// every entity in the list is detached.
        /// </summary>
        public async Task<ValueTuple<bool, string>> InsertRange(List<TEntity> entities, int user)
        {
            _set.AddRange(entities);
            var (result, message) = await SaveAsync(entities);
            return (result, message);
        }

        public ValueTuple<bool, string> InsertRangeSync(List<TEntity> entities, int performedBy)
        {
            _set.AddRange(entities);
            var (result, message) = Save(entities);
            return (result, message);
        }

        /// <summary>
        /// Find checks entities the context already tracks before it queries the database. A
        /// missing key returns false with a Persian not-found message, and nothing is saved.
        /// </summary>
        public Task<Tuple<bool, string>> Delete(object id, int user)
        {
            var entity = _set.Find(id);
            if (entity == null) return Task.FromResult(Tuple.Create(false, "یافت نشد"));
            _set.Remove(entity);
            return SaveAsync(new TEntity[0]);
        }

        public Tuple<bool, string> DeleteSync(object id, int user)
        {
            var entity = _set.Find(id);
            if (entity == null) return Tuple.Create(false, "یافت نشد");
            _set.Remove(entity);
            return Save(new TEntity[0]);
        }

        /// <summary>
        /// Saves the entity as a full update, so whatever soft-delete flag the caller set on it is
        /// written together with all of its other columns.
        /// </summary>
        public Task<Tuple<bool, string>> DeleteSoft(TEntity entity, object id, int user)
        {
            return Update(entity, user);
        }

        public Tuple<bool, string> DeleteSoftSync(TEntity entity, object id, int performedBy)
        {
            return UpdateSync(entity, performedBy);
        }

        /// <summary>
        /// Loads every matching row before removing it, so the save sends one delete per row. The
        /// count returned is the number loaded even when the save fails; for example, 3 matches and
        /// a failed save give (false, 3, message).
        /// </summary>
        public async Task<ValueTuple<bool, int, string>> DeleteRange(Expression<Func<TEntity, bool>> filter, int user)
        {
            var items = await _set.Where(filter).ToListAsync();
            _set.RemoveRange(items);
            var (result, message) = await SaveAsync(new TEntity[0]);
            return (result, items.Count, message);
        }

        public ValueTuple<bool, int, string> DeleteRangeSync(Expression<Func<TEntity, bool>> filter, int user)
        {
            var items = _set.Where(filter).ToList();
            _set.RemoveRange(items);
            var (result, message) = Save(new TEntity[0]);
            return (result, items.Count, message);
        }

        /// <summary>
        /// Marks every scalar property as modified, so all columns are written from entity. If
        /// another instance with the same key is already tracked, setting the state throws before
        /// Save's try block is reached.
        /// </summary>
        public Task<Tuple<bool, string>> Update(TEntity entity, int user)
        {
            _context.Entry(entity).State = EntityState.Modified;
            return SaveAsync(new TEntity[0]);
        }

        public Tuple<bool, string> UpdateSync(TEntity entity, int user)
        {
            _context.Entry(entity).State = EntityState.Modified;
            return Save(new TEntity[0]);
        }
    }
}
