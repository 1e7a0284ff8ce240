/*
 * Supplier variant of the search request, which copies the common fields from a base request and
 * adds a supplier name.
 */
namespace PartSource.Interface.Data
{
    public class SupplierSearchRequest : PartSearchRequest
    {
        public SupplierSearchRequest() { }

        public SupplierSearchRequest(PartSearchRequest request)
        {
            SearchValue = request.SearchValue;
            PageSize = request.PageSize;
            Offset = request.Offset;
            Filter = request.Filter;
            // The Options list is shared with the source request, not copied.
            Options = request.Options;
        }

        public string SupplierName { get; set; }
    }
}
