using System.Collections.Generic;
using System.Linq;

namespace PartSource.Ciiva.Extensions
{
    public static class ListExtensions
    {
        /// <summary>
        /// Splits the list into consecutive lists of at most chunkSize items, so 25 items in
        /// chunks of 10 give 10, 10 and 5.
        /// </summary>
        public static List<List<T>> ChunkBy<T>(this List<T> source, int chunkSize)
        {
            return source
                .Select((item, index) => new { item, index })
                .GroupBy(x => x.index / chunkSize)
                .Select(g => g.Select(x => x.item).ToList())
                .ToList();
        }
    }
}
