/*
 * A batch of parts found in one part source, with the source's guid and name, a total count and an
 * offset.
 */
using System.Collections.Generic;

namespace PartSource.Interface.Data
{
    public class PartSearchResult : ResultBase
    {
        public string PartSourceGuid { get; set; }

        public string PartSourceName { get; set; }

        public long TotalNumber { get; set; }

        public long Offset { get; set; }

        public IEnumerable<PartItem> PartItems { get; set; }
    }
}
