/*
 * Pairs a part item with the part identifier it belongs to.
 */
using PartSource.Interface.Data;

namespace PartSource.Ciiva
{
    public class PartItemWithPartIdentifier
    {
        public PartItem Item { get; set; }
        public PartIdentifier Identifier { get; set; }
    }
}
