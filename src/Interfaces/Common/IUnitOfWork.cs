/*
 * Unit-of-work contract that hands out repositories per entity type and exposes blocking and
 * Task-returning save operations.
 */
using System.Threading.Tasks;

namespace AlvoFen.Interfaces
{
    public interface IUnitOfWork : System.IDisposable
    {
        IRepository<T> GetRepository<T>() where T : class;
        void Save();
        Task<int> SaveAsync();
        void Dispose();
    }
}
