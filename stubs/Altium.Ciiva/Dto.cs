// Stand-in for the data types of the catalogue web service's client library (Altium.Ciiva.Dto):
// only the members that PartSource.Ciiva and SupplierCiiva use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Altium.Ciiva.Dto
{
    public class Supplier : ICloneable
    {
        public Supplier()
        {
            Aliases = new List<string>();
        }

        public int SupId { get; set; }

        public string SupName { get; set; }

        public bool IsPreferred { get; set; }

        public List<string> Aliases { get; set; }

        public object Clone()
        {
            return new Supplier { SupId = SupId, SupName = SupName, IsPreferred = IsPreferred, Aliases = Aliases.ToList() };
        }
    }

    public class TechnicalDetail
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }

    public class NormalisedParameter
    {
        public string ParameterName { get; set; }

        public string ParameterUnit { get; set; }

        public List<string> ParameterValue { get; set; }
    }

    public class ManufacturerComponentDetail
    {
        public long ManufacturerComponentId { get; set; }

        public string ManufacturerName { get; set; }

        public string ManufacturerPartNumber { get; set; }

        public string Description { get; set; }

        public string ManufacturerPartImageURL { get; set; }

        public List<NormalisedParameter> NormalisedParametricParameter { get; set; }

        public List<TechnicalDetail> TechnicalDetails { get; set; }
    }

    public class AltiumManufacturerComponent : ManufacturerComponentDetail
    {
        public List<string> DatasheetURLs { get; set; }
    }

    public class CurrentPriceBreak
    {
        public string LocationName { get; set; }

        public string CurrencyName { get; set; }

        public int MinQuantity { get; set; }

        public decimal UnitPrice { get; set; }
    }

    public class StockItem
    {
        public string LocationName { get; set; }

        public decimal Quantity { get; set; }
    }

    public class SupplierComponent
    {
        public long SupplierComponentId { get; set; }

        public long ManufacturerComponentId { get; set; }

        public string SupplierName { get; set; }

        public string SupplierPartNumber { get; set; }

        public string Description { get; set; }

        public string DetailUrl { get; set; }

        public string DatasheetUrl { get; set; }

        public bool IsAuthorised { get; set; }

        public DateTime? LastUpdated { get; set; }
    }

    public class AltiumSupplierComponent : SupplierComponent
    {
        public List<CurrentPriceBreak> PriceBreaks { get; set; }

        public List<StockItem> StockItems { get; set; }
    }

    public class CurrentPrice
    {
        public long SupplierComponentId { get; set; }

        public List<CurrentPriceBreak> PriceBreaks { get; set; }
    }

    public class Stock
    {
        public long SupplierComponentId { get; set; }

        public List<StockItem> StockItems { get; set; }
    }

    public class ComponentManufactureSupplierPair
    {
        public AltiumSupplierComponent SupplierComponent { get; set; }

        public ManufacturerComponentDetail ManufactureComponent { get; set; }
    }

    public class RequestSuppliers
    {
        public bool IsPreferred { get; set; }
    }

    public class RequestManufacturerComponentsForAltiumEx
    {
        public int Limit { get; set; }

        public int Start { get; set; }

        public string Description { get; set; }

        public List<string> Include { get; set; }

        public System.AltiumFilterMode AltiumFilterMode { get; set; }
    }

    public class ResponseManufacturerComponentsForAltiumEx
    {
        public long Total { get; set; }

        public List<AltiumManufacturerComponent> ManufacturerComponents { get; set; }
    }

    public class RequestManufacturerComponentsByPartNumber
    {
        public string ManufacturerPartNumber { get; set; }

        public string ManufacturerName { get; set; }

        public bool ExactMatch { get; set; }

        public bool ExtraInfo { get; set; }

        public int Limit { get; set; }
    }

    public class ManufacturerComponentByPartNumberQueryItem
    {
        public string ManufacturerPartNumber { get; set; }

        public string ManufacturerName { get; set; }
    }

    public class RequestMultipleManufacturerComponentsByPartNumber
    {
        public List<ManufacturerComponentByPartNumberQueryItem> QueryItems { get; set; }

        public bool ExactMatch { get; set; }

        public bool ExtraInfo { get; set; }

        public bool HasModel { get; set; }

        public int Limit { get; set; }
    }

    public class RequestComponentsByIdForAltium
    {
        public List<long> ManufacturerComponentIds { get; set; }
    }

    public class RequestSupplierComponentsForAltium
    {
        public List<long> ManufacturerComponentIds { get; set; }

        public List<int> SupplierIds { get; set; }

        public bool InStock { get; set; }
    }

    public class RequestSupplierComponentsByPartNumberForAltium
    {
        public string SupplierPartNumber { get; set; }

        public string SupplierName { get; set; }

        public List<string> Include { get; set; }

        public bool ExactMatch { get; set; }

        public int Limit { get; set; }
    }

    public class RequestPricingForMultipleSupplierComponentsById
    {
        public List<long> SupplierComponentIds { get; set; }

        public bool UseRealTime { get; set; }
    }

    public class RequestStockForMultipleSupplierComponentsById
    {
        public List<long> SupplierComponentIds { get; set; }

        public bool UseRealTime { get; set; }
    }
}

namespace Altium.Ciiva.System
{
    public enum AltiumFilterMode
    {
        OnlySpecificSuppliers
    }
}
