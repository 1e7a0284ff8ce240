/*
 * Search input shared by every search kind, plus a manufacturer variant that copies those fields
 * from a base request and adds a manufacturer name.
 */
using System.Collections.Generic;

namespace PartSource.Interface.Data
{
    public class PartSearchRequest
    {
        public PartSearchRequest()
        {
            // Options starts as an empty list, so callers can add options without a null check.
            Options = new List<string>();
        }
        public string SearchValue { get; set; }
        public int PageSize { get; set; }
        public int Offset { get; set; }
        public PartItemFilter Filter { get; set; }

        public List<string> Options { get; set; }
    }

    public class ManufacturerSearchRequest: PartSearchRequest
    {
        public ManufacturerSearchRequest() { }

        public ManufacturerSearchRequest(PartSearchRequest request)
        {
            SearchValue = request.SearchValue;
            PageSize = request.PageSize;
            Offset = request.Offset;
            Filter = request.Filter;
            // The Options list is shared, not copied, so a later change to either request's list
            // shows in both.
            Options = request.Options;
        }

        public string ManufacturerName { get; set; }
    }
}
