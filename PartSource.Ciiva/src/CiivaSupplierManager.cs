/*
 * Fetches Ciiva catalogue data and builds CiivaModelRelationship objects, each pairing one
 * manufacturer component with its supplier components. The two BuildModelRelationships overloads
 * start from opposite ends. One starts from supplier components, looks up their manufacturer
 * components and, if asked, their prices and stock, then groups the suppliers under each
 * manufacturer. The other starts from manufacturer components and, when options ask for supplier
 * parts, fetches supplier components for the suppliers selected in preferences. ID lists are sent
 * in chunks, one request per chunk, and the results are joined before grouping. Each fetch creates
 * its own client through CiivaPartSource.CreateCiivaClient.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Altium.Ciiva;
using Altium.Ciiva.System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using PartSource.Ciiva.Extensions;
using PartSource.Ciiva.Properties;
using PartSource.Ciiva.Settings;
using PartSource.Interface;
using PartSource.Interface.Data;
using PartSource.Interface.Extensions;

namespace PartSource.Ciiva
{
    public class CiivaSupplierManager
    {
        /// <summary>
        /// Used only to pick which suppliers to query when fetching supplier components by
        /// manufacturer; the static lookup by ID does not touch it.
        /// </summary>
        private readonly CiivaPreference preferences;

        public CiivaSupplierManager(CiivaPreference preferences)
        {
            this.preferences = preferences;
        }

        /// <summary>
        /// With no IDs it returns an empty list without creating a client or sending a request.
        /// Otherwise it sends all IDs in a single unchunked request, passing duplicates on
        /// unchanged, and returns the client's result as is.
        /// </summary>
        public static IEnumerable<Altium.Ciiva.Dto.ManufacturerComponentDetail> GetManufacturerComponentsById(IList<long> listOfManufacturerComponentId)
        {
            if (listOfManufacturerComponentId.Any())
            {
                var request = new Altium.Ciiva.Dto.RequestComponentsByIdForAltium
                {
                    ManufacturerComponentIds = listOfManufacturerComponentId.ToList()
                };

                var client = CiivaPartSource.CreateCiivaClient();
                return client.GetManufacturerComponentsByIdForAltiumRequest(request);
            }

            return new List<Altium.Ciiva.Dto.ManufacturerComponentDetail>();
        }


        /// <summary>
        /// Prices and stock are fetched for all supplier component IDs only when the options
        /// include them. Otherwise those lists stay null and PriceBreaks and StockItems are never
        /// assigned. One relationship is built per manufacturer component the service returns, so
        /// supplier components whose manufacturer is not returned are dropped.
        /// </summary>
        public IEnumerable<CiivaModelRelationship> BuildModelRelationships(IList<Altium.Ciiva.Dto.SupplierComponent> supplierComponents, List<string> options)
        {
            var ret = new List<CiivaModelRelationship>();
            var listOfSupplierComponentId = supplierComponents.Select(sc => sc.SupplierComponentId).ToList();
            var listOfPrice = options.IncludeSupplierPrices() ? this.GetPrices(listOfSupplierComponentId) : null;
            var listOfStock = options.IncludeSupplierStocks() ? this.GetStock(listOfSupplierComponentId) : null;
            // Manufacturer IDs are taken one per supplier component, so a manufacturer shared by
            // three supplier components appears three times in the request.
            var listOfManufacturerComponents = this.GetManufacturerComponentByListOfSupplierComponentId(supplierComponents).ToList();
            foreach (var manufacturerComponent in listOfManufacturerComponents)
            {
                var mappedSupplierComponent = new List<Altium.Ciiva.Dto.AltiumSupplierComponent>();
                // Linear scan per manufacturer: with M manufacturers and S supplier components,
                // grouping costs M times S comparisons.
                var listOfSupplierComponent = supplierComponents
                  .Where(s => manufacturerComponent.ManufacturerComponentId.Equals(s.ManufacturerComponentId))
                  .ToList();
                foreach (var supplierItem in listOfSupplierComponent)
                {
                    var mappedComponent = new Altium.Ciiva.Dto.AltiumSupplierComponent
                    {
                        DatasheetUrl = supplierItem.DatasheetUrl,
                        Description = supplierItem.Description,
                        DetailUrl = supplierItem.DetailUrl,
                        IsAuthorised = supplierItem.IsAuthorised,
                        ManufacturerComponentId = supplierItem.ManufacturerComponentId,
                        SupplierComponentId = supplierItem.SupplierComponentId,
                        SupplierName = supplierItem.SupplierName,
                        SupplierPartNumber = supplierItem.SupplierPartNumber,
                        LastUpdated = supplierItem.LastUpdated,
                    };

                    // When prices are included but a supplier component has no price entry,
                    // PriceBreaks is set to null; if several entries share an ID, the first one
                    // wins.
                    if (listOfPrice != null)
                    {
                        var price = listOfPrice.FirstOrDefault(p => p.SupplierComponentId.Equals(supplierItem.SupplierComponentId));
                        mappedComponent.PriceBreaks = price == null ? null : price.PriceBreaks;
                    }

                    // Same rule as for prices: the first matching stock entry wins, and no match
                    // gives null StockItems.
                    if (listOfStock != null)
                    {
                        var stock = listOfStock.FirstOrDefault(p => p.SupplierComponentId.Equals(supplierItem.SupplierComponentId));
                        mappedComponent.StockItems = stock == null ? null : stock.StockItems;
                    }

                    mappedSupplierComponent.Add(mappedComponent);
                }

                ret.Add(new CiivaModelRelationship(options, mappedSupplierComponent, new PartIdentifierWithManufacturerComponentDetail { Details = manufacturerComponent }));
            }

            return ret;
        }


        /// <summary>
        /// Builds one relationship per input manufacturer component, in input order. Without
        /// supplier parts in the options, each relationship gets a null supplier list. With them,
        /// supplier components are fetched once for all inputs and filtered by
        /// ManufacturerComponentId, so a component with no supplier offers gets an empty list
        /// rather than null.
        /// </summary>
        public IEnumerable<CiivaModelRelationship> BuildModelRelationships(IEnumerable<PartIdentifierWithManufacturerComponentDetail> manufacturerComponents, List<string> options, bool inStock)
        {
            var ret = new List<CiivaModelRelationship>();
            if (!options.IncludeSupplierParts())
            {
                ret.AddRange(
                    manufacturerComponents.Select(
                        manufacturerComponentDetail =>
                            new CiivaModelRelationship(options, null, manufacturerComponentDetail)));
            }
            else
            {
                //Call to Ciiva is made for each 10 components
                var listOfSupplierComponents = this.GetSupplierComponentsByManufacturerComponents(
                    manufacturerComponents.Select(m => m.Details), inStock);
                // Copied to a list before the loop below filters it once per manufacturer
                // component.
                var listOfResultCiivaComponentsList = listOfSupplierComponents.ToList();
                foreach (var manufacturerComponent in manufacturerComponents)
                {
                    var mappedSupplierComponents = listOfResultCiivaComponentsList
                        .Where(s => manufacturerComponent.Details.ManufacturerComponentId.Equals(s.ManufacturerComponentId))
                        .ToList();

                    ret.Add(new CiivaModelRelationship(options, mappedSupplierComponents, manufacturerComponent));
                }
            }

            return ret;
        }


        /// <summary>
        /// Sends one request per chunk of manufacturer IDs from ChunkBy(10). Every request carries
        /// the same supplier IDs and inStock flag, and the results are appended in chunk order.
        /// </summary>
        private IEnumerable<Altium.Ciiva.Dto.AltiumSupplierComponent> GetSupplierComponentsByManufacturerComponents(IEnumerable<Altium.Ciiva.Dto.ManufacturerComponentDetail> manufacturerComponents,
                                                                                                                    bool inStock)
        {
            var ret = new List<Altium.Ciiva.Dto.AltiumSupplierComponent>();
            var listOfComponentId = manufacturerComponents
                .Select(c => c.ManufacturerComponentId)
                .ToList()
                .ChunkBy(10);

            var client = CiivaPartSource.CreateCiivaClient();

            // Only suppliers from GetSelectedSuppliersWithoutNative are queried. If there are
            // none, an empty list comes back and no request is sent, though the client has already
            // been created.
            var supplierIds = this.preferences.GetSelectedSuppliersWithoutNative().Select(s => s.SupId).ToList();

            if (supplierIds.Count == 0)
            {
                return ret;
            }

            foreach (var listComponentId in listOfComponentId)
            {
                var request = new Altium.Ciiva.Dto.RequestSupplierComponentsForAltium
                {
                    ManufacturerComponentIds = listComponentId,
                    InStock = inStock,
                    SupplierIds = supplierIds
                };

                ret.AddRange(client.GetSupplierComponentsByManufacturerComponentIdsForAltium(request));
            }

            return ret;
        }

        /// <summary>
        /// Maps each supplier component to its manufacturer ID and hands the list to the static
        /// lookup, so an empty input yields an empty result without a request.
        /// </summary>
        private IEnumerable<Altium.Ciiva.Dto.ManufacturerComponentDetail> GetManufacturerComponentByListOfSupplierComponentId(IEnumerable<Altium.Ciiva.Dto.SupplierComponent> supplierComponents)
        {
            var listOfManufacturerComponentId = supplierComponents.Select(sc => sc.ManufacturerComponentId).ToList();
            return GetManufacturerComponentsById(listOfManufacturerComponentId);
        }

        /// <summary>
        /// Requests stored rather than real-time stock (UseRealTime false), one request per
        /// ChunkBy(90) chunk, and joins the results.
        /// </summary>
        private IEnumerable<Altium.Ciiva.Dto.Stock> GetStock(List<long> listOfSupplierComponentId)
        {
            const int chunkSize = 90;
            var ret = new List<Altium.Ciiva.Dto.Stock>();
            var client = CiivaPartSource.CreateCiivaClient();
            var listPartitions = listOfSupplierComponentId.ChunkBy(chunkSize);
            foreach (var listSupplierComponentId in listPartitions)
            {
                var request = new Altium.Ciiva.Dto.RequestStockForMultipleSupplierComponentsById
                {
                    UseRealTime = false,
                    SupplierComponentIds = listSupplierComponentId
                };
                ret.AddRange(client.GetStockForMultipleSupplierComponentsById(request));
            }
            return ret;
        }

        /// <summary>
        /// Works like GetStock but for pricing: chunks of 90, UseRealTime false, results joined
        /// across requests.
        /// </summary>
        private IEnumerable<Altium.Ciiva.Dto.CurrentPrice> GetPrices(List<long> listOfSupplierComponentId)
        {
            const int chunkSize = 90;
            var ret = new List<Altium.Ciiva.Dto.CurrentPrice>();
            var client = CiivaPartSource.CreateCiivaClient();
            var listPartitions = listOfSupplierComponentId.ChunkBy(chunkSize);
            foreach (var listSupplierComponentId in listPartitions)
            {
                var request = new Altium.Ciiva.Dto.RequestPricingForMultipleSupplierComponentsById
                {
                    UseRealTime = false,
                    SupplierComponentIds = listSupplierComponentId
                };
                ret.AddRange(client.GetPricingForMultipleSupplierComponentsById(request));
            }
            return ret;
        }
    }
}
