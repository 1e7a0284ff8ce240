using PartSource.Interface.Data;

namespace PartSource.Ciiva
{
    /// <summary>
    /// Filter masks that the part source tests the request filter against.
    /// </summary>
    public static class FilterOptions
    {
        /// <summary>
        /// Asks for offers that are in stock only.
        /// </summary>
        public const PartItemFilter FilterExceptStock = PartItemFilter.InStock;
    }
}
