// Stand-in for the string-based LINQ extensions of package System.Linq.Dynamic (not served here),
// handing on to System.Linq.Dynamic.Core.
namespace System.Linq.Dynamic
{
    public static class DynamicQueryable
    {
        // ordering: e.g. "Id desc" or "Date asc,Id desc".
        public static IQueryable<T> OrderBy<T>(this IQueryable<T> source, string ordering, params object[] values) =>
            Core.DynamicQueryableExtensions.OrderBy(source, ordering, values);
    }
}
