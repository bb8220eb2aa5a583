using System;
using System.Collections.Generic;
using System.Linq;

namespace TelneTra.Helpers
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Keeps the first item for each key, in the source order.
        /// </summary>
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            return source.GroupBy(keySelector).Select(g => g.First());
        }
    }
}
