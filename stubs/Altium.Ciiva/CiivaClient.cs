// Stand-in for the catalogue web service's client: no network. Each call is answered from the
// catalogue JSON file that the CIIVA_CATALOGUE environment variable names, by default the sample
// catalogue.json shipped beside this assembly. The file is read again on every call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Altium.Ciiva.Dto;
using Newtonsoft.Json;

namespace Altium.Ciiva
{
    public class CiivaClient : ICiivaClient
    {
        public const string CatalogueVariable = "CIIVA_CATALOGUE";

        public CiivaClient(Uri serviceUri, string appId, string apiKey)
        {
        }

        class CatalogueOffer : AltiumSupplierComponent
        {
            public int SupId { get; set; }
        }

        class Catalogue
        {
            public List<Supplier> Suppliers { get; set; }

            public List<AltiumManufacturerComponent> Parts { get; set; }

            public List<CatalogueOffer> Offers { get; set; }
        }

        public List<Supplier> GetAllSuppliers(RequestSuppliers request)
        {
            return Load().Suppliers.Where(s => !request.IsPreferred || s.IsPreferred).ToList();
        }

        public ResponseManufacturerComponentsForAltiumEx GetManufacturerComponentsByDescriptiveSearchForAltiumEx(RequestManufacturerComponentsForAltiumEx request)
        {
            var words = (request.Description ?? string.Empty).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            var matches = Load().Parts
                .Where(p => words.All(w => string.Join(" ", p.Description, p.ManufacturerPartNumber, p.ManufacturerName).IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0))
                .ToList();
            var page = matches.Skip(request.Start).Take(request.Limit).ToList();
            var include = request.Include ?? new List<string>();
            foreach (var part in page)
            {
                part.DatasheetURLs = include.Contains("datasheets") ? part.DatasheetURLs : null;
                part.TechnicalDetails = include.Contains("techs") ? part.TechnicalDetails : null;
            }
            return new ResponseManufacturerComponentsForAltiumEx { Total = matches.Count, ManufacturerComponents = page };
        }

        public List<ManufacturerComponentDetail> GetManufacturerComponentsByPartNumber(RequestManufacturerComponentsByPartNumber request)
        {
            return FindByPartNumber(Load(), request.ManufacturerPartNumber, request.ManufacturerName, request.ExactMatch, request.Limit, request.ExtraInfo);
        }

        public List<List<ManufacturerComponentDetail>> GetMultipleManufacturerComponentsByPartNumber(RequestMultipleManufacturerComponentsByPartNumber request)
        {
            var catalogue = Load();
            return request.QueryItems
                .Select(q => FindByPartNumber(catalogue, q.ManufacturerPartNumber, q.ManufacturerName, request.ExactMatch, request.Limit, request.ExtraInfo))
                .ToList();
        }

        public List<ManufacturerComponentDetail> GetManufacturerComponentsByIdForAltiumRequest(RequestComponentsByIdForAltium request)
        {
            return Load().Parts.Where(p => request.ManufacturerComponentIds.Contains(p.ManufacturerComponentId)).Cast<ManufacturerComponentDetail>().ToList();
        }

        public List<AltiumSupplierComponent> GetSupplierComponentsByManufacturerComponentIdsForAltium(RequestSupplierComponentsForAltium request)
        {
            return Load().Offers
                .Where(o => request.ManufacturerComponentIds.Contains(o.ManufacturerComponentId) && request.SupplierIds.Contains(o.SupId))
                .Where(o => !request.InStock || (o.StockItems != null && o.StockItems.Sum(s => s.Quantity) > 0))
                .Cast<AltiumSupplierComponent>()
                .ToList();
        }

        public List<ComponentManufactureSupplierPair> GetSupplierComponentsByPartNumberForAltiumRequest(RequestSupplierComponentsByPartNumberForAltium request)
        {
            var catalogue = Load();
            var include = request.Include ?? new List<string>();
            var supplierIds = catalogue.Suppliers
                .Where(s => new[] { s.SupName }.Concat(s.Aliases).Any(n => string.Equals(n, request.SupplierName, StringComparison.OrdinalIgnoreCase)))
                .Select(s => s.SupId)
                .ToList();
            return catalogue.Offers
                .Where(o => supplierIds.Contains(o.SupId) && Matches(o.SupplierPartNumber, request.SupplierPartNumber, request.ExactMatch))
                .Take(request.Limit)
                .Select(o =>
                {
                    o.PriceBreaks = include.Contains("prices") ? o.PriceBreaks : null;
                    o.StockItems = include.Contains("stocks") ? o.StockItems : null;
                    var part = catalogue.Parts.First(p => p.ManufacturerComponentId == o.ManufacturerComponentId);
                    part.DatasheetURLs = include.Contains("datasheets") ? part.DatasheetURLs : null;
                    return new ComponentManufactureSupplierPair { SupplierComponent = o, ManufactureComponent = part };
                })
                .ToList();
        }

        public List<CurrentPrice> GetPricingForMultipleSupplierComponentsById(RequestPricingForMultipleSupplierComponentsById request)
        {
            return Load().Offers
                .Where(o => request.SupplierComponentIds.Contains(o.SupplierComponentId))
                .Select(o => new CurrentPrice { SupplierComponentId = o.SupplierComponentId, PriceBreaks = o.PriceBreaks ?? new List<CurrentPriceBreak>() })
                .ToList();
        }

        public List<Stock> GetStockForMultipleSupplierComponentsById(RequestStockForMultipleSupplierComponentsById request)
        {
            return Load().Offers
                .Where(o => request.SupplierComponentIds.Contains(o.SupplierComponentId))
                .Select(o => new Stock { SupplierComponentId = o.SupplierComponentId, StockItems = o.StockItems ?? new List<StockItem>() })
                .ToList();
        }

        /// <summary>
        /// The catalogue path comes from CIIVA_CATALOGUE, else catalogue.json beside this assembly.
        /// Each offer's SupplierName is taken from its supplier.
        /// </summary>
        static Catalogue Load()
        {
            var path = Environment.GetEnvironmentVariable(CatalogueVariable);
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(Path.GetDirectoryName(new Uri(typeof(CiivaClient).Assembly.CodeBase).LocalPath), "catalogue.json");
            }

            var catalogue = JsonConvert.DeserializeObject<Catalogue>(File.ReadAllText(path));
            foreach (var offer in catalogue.Offers)
            {
                offer.SupplierName = catalogue.Suppliers.First(s => s.SupId == offer.SupId).SupName;
            }
            return catalogue;
        }

        static List<ManufacturerComponentDetail> FindByPartNumber(Catalogue catalogue, string partNumber, string manufacturerName, bool exactMatch, int limit, bool extraInfo)
        {
            return catalogue.Parts
                .Where(p => Matches(p.ManufacturerPartNumber, partNumber, exactMatch)
                            && (string.IsNullOrEmpty(manufacturerName) || string.Equals(p.ManufacturerName, manufacturerName, StringComparison.OrdinalIgnoreCase)))
                .Take(limit)
                .Select(p => new ManufacturerComponentDetail
                {
                    ManufacturerComponentId = p.ManufacturerComponentId,
                    ManufacturerName = p.ManufacturerName,
                    ManufacturerPartNumber = p.ManufacturerPartNumber,
                    Description = p.Description,
                    ManufacturerPartImageURL = p.ManufacturerPartImageURL,
                    TechnicalDetails = extraInfo ? p.TechnicalDetails : null
                })
                .ToList();
        }

        static bool Matches(string value, string searched, bool exactMatch)
        {
            return !string.IsNullOrEmpty(searched) && value != null &&
                   (exactMatch ? string.Equals(value, searched, StringComparison.OrdinalIgnoreCase) : value.StartsWith(searched, StringComparison.OrdinalIgnoreCase));
        }
    }
}
