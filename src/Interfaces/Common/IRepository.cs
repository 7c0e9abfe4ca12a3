/*
 * Declares a generic data-access contract for any reference-type entity, where most operations
 * come as a Task-returning method paired with a blocking ...Sync twin taking similar parameters.
 * Queries accept an optional LINQ expression filter. Write operations take an integer for the
 * acting user and report their outcome as a tuple.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace AlvoFen.Interfaces
{
    public interface IRepository<TEntity> where TEntity : class
    {
        /// <summary>
        /// Here orderBy is a delegate that receives the query and returns it ordered, unlike the
        /// string orderBy used by the methods below; includeProperties defaults to the empty
        /// string.
        /// </summary>
        System.Threading.Tasks.Task<IEnumerable<TEntity>> Get(Expression<System.Func<TEntity, bool>> filter = null, System.Func<System.Linq.IQueryable<TEntity>, System.Linq.IOrderedQueryable<TEntity>> orderBy = null, string includeProperties = "");
        IEnumerable<TEntity> GetSync(Expression<System.Func<TEntity, bool>> filter = null, System.Func<System.Linq.IQueryable<TEntity>, System.Linq.IOrderedQueryable<TEntity>> orderBy = null, string includeProperties = "");

        /// <summary>
        /// GetSingle and GetFirst take ordering as a string rather than a delegate, so its format
        /// is left to the implementation.
        /// </summary>
        System.Threading.Tasks.Task<TEntity> GetSingle(Expression<System.Func<TEntity, bool>> filter = null, string orderBy = "", string includeProperties = "");
        TEntity GetSingleSync(Expression<System.Func<TEntity, bool>> filter = null, string orderBy = "", string includeProperties = "");
        System.Threading.Tasks.Task<TEntity> GetFirst(Expression<System.Func<TEntity, bool>> filter = null, string orderBy = "", string includeProperties = "");
        TEntity GetFirstSync(Expression<System.Func<TEntity, bool>> filter = null, string orderBy = "", string includeProperties = "");
        System.Threading.Tasks.Task<bool> Any(Expression<System.Func<TEntity, bool>> filter = null);
        bool AnySync(Expression<System.Func<TEntity, bool>> filter = null);
        /// <summary>
        /// Paging defaults to the first ten rows (take 10, skip 0); besides the entities, the
        /// result tuple carries two integers.
        /// </summary>
        System.Threading.Tasks.Task<System.Tuple<IEnumerable<TEntity>, int, int>> GetOrdered(Expression<System.Func<TEntity, bool>> filter = null, string orderBy = "", string includeProperties = "", int take = 10, int skip = 0);
        /// <summary>
        /// The parameters are named predicate, order and include here, so callers using named
        /// arguments must use these names rather than GetOrdered's.
        /// </summary>
        System.Tuple<IEnumerable<TEntity>, int, int> GetOrderedSync(Expression<System.Func<TEntity, bool>> predicate = null, string order = "", string include = "", int take = 10, int skip = 0);
        /// <summary>
        /// This variant has no asynchronous counterpart.
        /// </summary>
        System.Tuple<IEnumerable<TEntity>, int, int> GetOrderedSyncNoTracking(Expression<System.Func<TEntity, bool>> filter = null, string orderBy = "", string includeProperties = "", int take = 10, int skip = 0);
        /// <summary>
        /// Count takes only a filter, returns two integers and has no async twin.
        /// </summary>
        System.Tuple<int, int> Count(Expression<System.Func<TEntity, bool>> filter = null);
        System.Threading.Tasks.Task<System.Tuple<bool, string>> Insert(TEntity entity, int user);
        /// <summary>
        /// Only InsertSync has the optional log flag, which defaults to false.
        /// </summary>
        System.Tuple<bool, string> InsertSync(TEntity entity, int user, bool log = false);
        /// <summary>
        /// The range methods return a ValueTuple, while single-entity writes return a reference
        /// Tuple.
        /// </summary>
        System.Threading.Tasks.Task<System.ValueTuple<bool, string>> InsertRange(List<TEntity> entities, int user);
        System.ValueTuple<bool, string> InsertRangeSync(List<TEntity> entities, int performedBy);
        System.Threading.Tasks.Task<System.Tuple<bool, string>> Delete(object id, int user);
        System.Tuple<bool, string> DeleteSync(object id, int user);
        /// <summary>
        /// A soft delete receives both the entity and its id.
        /// </summary>
        System.Threading.Tasks.Task<System.Tuple<bool, string>> DeleteSoft(TEntity entity, object id, int user);
        System.Tuple<bool, string> DeleteSoftSync(TEntity entity, object id, int performedBy);
        /// <summary>
        /// Targets are selected by a filter that is required here, and the result carries an
        /// integer between the success flag and the message.
        /// </summary>
        System.Threading.Tasks.Task<System.ValueTuple<bool, int, string>> DeleteRange(Expression<System.Func<TEntity, bool>> filter, int user);
        System.ValueTuple<bool, int, string> DeleteRangeSync(Expression<System.Func<TEntity, bool>> filter, int user);
        System.Threading.Tasks.Task<System.Tuple<bool, string>> Update(TEntity entity, int user);
        System.Tuple<bool, string> UpdateSync(TEntity entity, int user);
    }
}
