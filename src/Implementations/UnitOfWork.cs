using System.Data.Entity;
using System.Threading.Tasks;
using AlvoFen.Interfaces;

namespace AlvoFen.Implementations
{
    /// <summary>
    /// یک زمینه داده برای همه مخزن ها؛ بدون بارگذاری تنبل: فراخوان ها هر رابطه ای را که می خوانند نام می برند
    /// </summary>
    public class UnitOfWork<TContext> : IUnitOfWork where TContext : DbContext, new()
    {
        private readonly TContext _context;

        public UnitOfWork()
        {
            _context = new TContext();
            _context.Configuration.LazyLoadingEnabled = false;
            _context.Configuration.ProxyCreationEnabled = false;
        }

        public IRepository<T> GetRepository<T>() where T : class
        {
            return new Repository<T>(_context);
        }

        public void Save()
        {
            _context.SaveChanges();
        }

        public Task<int> SaveAsync()
        {
            return _context.SaveChangesAsync();
        }

        public void Dispose()
        {
            _context.Dispose();
        }
    }
}
