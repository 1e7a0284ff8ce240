// Plain stand-in for the host program's SCH supplier SDK: the supplier base class, search
// handlers whose reports go to a listener that the host sets, source relationships, search
// results and statistics.
using System.Collections.Generic;
using System.Linq;
using DXP;

namespace SCH
{
    public interface ISupplierCategory
    {
    }

    public interface ISupplierCategoryParameters
    {
    }

    public interface ISupplierParameter
    {
        string GetState_Value();
    }

    public class SupplierParameter : ISupplierParameter
    {
        readonly string value;

        public SupplierParameter(string value)
        {
            this.value = value;
        }

        public string GetState_Value()
        {
            return value;
        }
    }

    public interface ISupplierSourceRelationship
    {
        ISupplierParameter GetState_ParameterByName(string name);

        bool SupportsService(string serviceName);
    }

    public interface ISupplierSourceRelationship2 : ISupplierSourceRelationship
    {
        string GetState_LastUpdated();
    }

    public class SupplierSourceRelationship : ISupplierSourceRelationship
    {
        public SupplierSourceRelationship()
        {
            SupportingDocuments = new List<string>();
            Parameters = new List<KeyValuePair<string, string>>();
            Pricing = new List<KeyValuePair<int, string>>();
            Availability = new List<KeyValuePair<string, int>>();
        }

        public string ProviderName { get; set; }

        public string ProviderGUID { get; set; }

        public string PartId { get; set; }

        public string SupplierName { get; set; }

        public string ManufacturerName { get; set; }

        public string ManufacturerPartNumber { get; set; }

        public string Description { get; set; }

        public string ProductPhotoURL { get; set; }

        public string SupplierPartNumber { get; set; }

        public string SupplierPartNumberAlias { get; set; }

        public string Currency { get; set; }

        public int QuantityOnHand { get; set; }

        public List<string> SupportingDocuments { get; private set; }

        public List<KeyValuePair<string, string>> Parameters { get; private set; }

        public List<KeyValuePair<int, string>> Pricing { get; private set; }

        public List<KeyValuePair<string, int>> Availability { get; private set; }

        public virtual string SupplierSource
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// The first parameter of that name, or null.
        /// </summary>
        public ISupplierParameter GetState_ParameterByName(string name)
        {
            var parameter = Parameters.FirstOrDefault(p => p.Key == name);
            return parameter.Key == null ? null : new SupplierParameter(parameter.Value);
        }

        public bool SupportsService(string serviceName)
        {
            return SupportsServiceImpl(serviceName);
        }

        protected virtual bool SupportsServiceImpl(string argServiceName)
        {
            return argServiceName == "SupplierSourceRelationship";
        }
    }

    public interface ISupplierSearchResults
    {
        uint GetCount();

        ISupplierSourceRelationship GetSourceRelationship(int index);
    }

    public class SupplierSearchResults : ISupplierSearchResults
    {
        readonly List<ISupplierSourceRelationship> items = new List<ISupplierSourceRelationship>();

        public void Add(ISupplierSourceRelationship item)
        {
            items.Add(item);
        }

        public uint GetCount()
        {
            return (uint)items.Count;
        }

        /// <summary>
        /// Null past the end.
        /// </summary>
        public ISupplierSourceRelationship GetSourceRelationship(int index)
        {
            return items.ElementAtOrDefault(index);
        }
    }

    public class SupplierSearchStatistics
    {
        public SupplierSearchStatistics(string supplierName)
        {
        }

        public int SearchResultCount { get; private set; }

        public int RecordCount { get; private set; }

        public void SetState_SearchResultCount(int count)
        {
            SearchResultCount = count;
        }

        public void SetState_RecordCount(int count)
        {
            RecordCount = count;
        }
    }

    /// <summary>
    /// What the host listens to while a handler searches.
    /// </summary>
    public interface ISupplierSearchListener
    {
        void SearchResult(ISupplierSourceRelationship result, uint handle);

        void SearchError(string message, uint handle);

        void SearchCompleted(uint handle, bool success);

        void SearchStatistics(SupplierSearchStatistics statistics, uint startTime, uint handle);

        void EndSearchByKeyWord(uint handle);
    }

    public abstract class SupplierSearchHandler
    {
        protected SupplierSearchHandler(string supplierName)
        {
            SupplierName = supplierName;
        }

        public string SupplierName { get; private set; }

        public ISupplierSearchListener Listener { get; set; }

        public abstract ISupplierSourceRelationship SearchBySupplierPartNumber(string argSupplierPartNumber, ITransportSet argSkipOptions, uint argHandle);

        public abstract ISupplierSearchResults SearchByManufacturerPartNumber(string argManufacturerPartNumber, uint argHandle);

        public abstract ISupplierSearchResults SearchByKeyword(string argKeywords, int argRecordCount, int argStartRecord, ITransportSet argSearchFilters,
                                                               object argCategory, object argParametricFilters, uint argHandle);

        public abstract ISupplierCategoryParameters GetCategoryParameters(ISupplierCategory argCategory, uint argHandle);

        protected void ReportSearchResult(ISupplierSourceRelationship result, uint handle)
        {
            if (Listener != null) Listener.SearchResult(result, handle);
        }

        protected void ReportSearchError(string message, uint handle)
        {
            if (Listener != null) Listener.SearchError(message, handle);
        }

        protected void ReportSearchCompleted(uint handle, bool success)
        {
            if (Listener != null) Listener.SearchCompleted(handle, success);
        }

        protected void ReportSearchStatistics(SupplierSearchStatistics statistics, uint startTime, uint handle)
        {
            if (Listener != null) Listener.SearchStatistics(statistics, startTime, handle);
        }

        protected void ReportEndSearchByKeyWord(uint handle)
        {
            if (Listener != null) Listener.EndSearchByKeyWord(handle);
        }
    }

    /// <summary>
    /// What the host calls on a supplier that aggregates several sub-suppliers.
    /// </summary>
    public interface ISupplierAggregator
    {
        object Internal_GetSubSupplierNameList();

        void SetActiveNativeSuppliers(object argSupplierNames);
    }

    /// <summary>
    /// The host calls the public methods; each runs the plug-in's override.
    /// </summary>
    public abstract class Supplier
    {
        readonly string sourceName;

        protected Supplier(string sourceName)
        {
            this.sourceName = sourceName;
        }

        public string SourceName()
        {
            return sourceName;
        }

        public SupplierSearchHandler CreateSearchHandler()
        {
            return CreateSupplierSearchHandler();
        }

        public string GetSearchUrl(string partNumber)
        {
            return DoGetSearchUrl(partNumber);
        }

        public IOptionsPage GetOptionsPage()
        {
            return GetOptionsPageImpl();
        }

        public void SetState_Options(string value)
        {
            SetState_OptionsImpl(value);
        }

        public bool SupportsService(string serviceName)
        {
            return SupportsServiceImpl(serviceName);
        }

        protected abstract SupplierSearchHandler CreateSupplierSearchHandler();

        protected abstract string DoGetSearchUrl(string partNumber);

        protected abstract IOptionsPage GetOptionsPageImpl();

        protected abstract void SetState_OptionsImpl(string argValue);

        protected virtual bool SupportsServiceImpl(string argServiceName)
        {
            return argServiceName == "Supplier";
        }
    }
}
