// Stand-in for the System.Linq.Dynamic package (not served): the string OrderBy/Where that the
// Dao repositories call, handed on to System.Linq.Dynamic.Core, which takes the same syntax.
using DynamicCore = System.Linq.Dynamic.Core.DynamicQueryableExtensions;

namespace System.Linq.Dynamic
{
    public static class DynamicQueryable
    {
        public static IQueryable<T> OrderBy<T>(this IQueryable<T> source, string ordering, params object[] values)
        {
            return DynamicCore.OrderBy(source, ordering, values);
        }

        public static IQueryable<T> Where<T>(this IQueryable<T> source, string predicate, params object[] values)
        {
            return DynamicCore.Where(source, predicate, values);
        }
    }
}
