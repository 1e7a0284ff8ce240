/*
 * Builds a PartItem from a Ciiva manufacturer and supplier relationship, copying manufacturer
 * details and, depending on the option strings carried in the model, datasheet links, technical
 * parameters and supplier offers. Each supplier component becomes a SupplierItem with a relative
 * "last updated" text, price breaks and stock figures. A preferred location list, ordered with the
 * stored preference, is worked out once per supplier and shared by price and stock selection so
 * both favour the same location. The preferred currency comes from joining the supplier's price
 * breaks with the user's enabled currencies, ranked by their order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PartSource.Ciiva.Settings;
using PartSource.Interface.Data;
using PartSource.Interface.Extensions;

namespace PartSource.Ciiva
{
    /// <summary>
    /// Its properties are set in the constructor; the private helpers only read the model and the
    /// stored preference.
    /// </summary>
    public class CiivaSupplierItem : PartItem
    {

        /// <summary>
        /// User preference used for two rankings: the location order for supplier stock and prices,
        /// and the currency ranking in GetPreferedCurrency.
        /// </summary>
        private readonly CiivaPreference preference;
        
        /// <summary>
        /// Each optional section is filled only when its option is present in ciivaModel.Options;
        /// otherwise the inherited property keeps whatever value PartItem gives it.
        /// </summary>
        public CiivaSupplierItem(CiivaModelRelationship ciivaModel, CiivaPreference preference)
        {
            this.preference = preference;

            ManufacturerName = ciivaModel.ManufacturerComponent.Details.ManufacturerName;
            Mpn = ciivaModel.ManufacturerComponent.Details.ManufacturerPartNumber;
            Description = ciivaModel.ManufacturerComponent.Details.Description;
            ProductPhotoUrl = ciivaModel.ManufacturerComponent.Details.ManufacturerPartImageURL;
            // Invariant culture keeps the id text independent of the machine's regional settings.
            PartId = ciivaModel.ManufacturerComponent.Details.ManufacturerComponentId.ToString(CultureInfo.InvariantCulture);
            
            // Datasheet links exist only on the AltiumManufacturerComponent subtype, so other
            // detail types get no document list even when documents are requested.
            if (ciivaModel.Options.IncludeManufacturDocuments() && 
                ciivaModel.ManufacturerComponent.Details is Altium.Ciiva.Dto.AltiumManufacturerComponent &&
                ((Altium.Ciiva.Dto.AltiumManufacturerComponent)ciivaModel.ManufacturerComponent.Details).DatasheetURLs != null)
            {
                DocumentItems =
                    new List<string>(((Altium.Ciiva.Dto.AltiumManufacturerComponent)ciivaModel.ManufacturerComponent.Details).DatasheetURLs);
            }

            if (ciivaModel.Options.IncludeManufacturParameters())
            {
                var parameters = GetTechnicalParameters(ciivaModel.ManufacturerComponent.Details);
                // A null result, meaning neither normalised nor technical parameters exist, leaves
                // ParameterItems untouched.
                if (parameters != null)
                {
                    ParameterItems = parameters;              
                }
            }

            // An empty supplier list is treated like a missing one, so SupplierItems is not
            // replaced with an empty sequence.
            if (ciivaModel.Options.IncludeSupplierParts() && ciivaModel.SupplierItems != null &&
                ciivaModel.SupplierItems.Any())
            {
                SupplierItems = ConvertSupplierItems(ciivaModel.SupplierItems, ciivaModel.Options);
            }
        }

        private IEnumerable<SupplierItem> ConvertSupplierItems(List<Altium.Ciiva.Dto.AltiumSupplierComponent> supplierComponents, List<string> options)
        {
            // ConvertAll returns a materialised List in the original supplier order, one
            // SupplierItem per component.
            return supplierComponents.ConvertAll(sc => ConvertSupplierItem(sc, options));
        }

        /// <summary>
        /// Turns a timestamp into text like "Updated 3 days ago"; null gives an empty string. The
        /// day count is rounded, so a time under half a day ago, or any future time, reads "Updated
        /// today".
        /// </summary>
        private string ConvertDate(DateTime? date)
        {
            if (date == null)
            {
                return String.Empty;
            }

            const String DAYS = " days";
            const String DAY = " day";
            const String MONTHS = " months";
            const String YEAR = " year";
            const String YEARS = " years";
            const String AGO = " ago";
            Double days = Math.Round((DateTime.UtcNow - (DateTime)date).TotalDays);

            bool isSingular;
            if (days < 1)
            {
                return "Updated today";
            }
            if (days < 2)
            {
                return "Updated yesterday";
            }
            // Day counts from 2 to 59 get a numeric text. The suffix is singular when the count
            // ends in 1 but not in 11, so 21 gives "21 day" and 11 gives "11 days". The days < 10
            // guard keeps the second-to-last index from being read on a single-digit string.
            if (days < 60)
            {
                String daysString = days.ToString();
                isSingular = (daysString[daysString.Length - 1] == '1' && (days < 10 || daysString[daysString.Length - 2] != '1'));
                return "Updated " + daysString + (isSingular ? DAY : DAYS) + AGO;
            }
            // From 60 days on, months are days / 30 rounded with Math.Round's default to-even
            // rule, e.g. 75 days gives 2.5, which rounds to 2, so "2 months"; the text is plural
            // because the smallest count reaching here is 2.
            Double months = Math.Round((days / 30));
            if (months < 12)
            {
                return "Updated " + months + MONTHS + AGO;
            }

            // Reached from about 345 days, where days / 30 rounds to 12; years use days / 365, so
            // 345 to 547 days all read "1 year", and the same last-digit rule as for days picks
            // the singular.
            Double years = Math.Round((days / 365));
            String yearsString = years.ToString();
            isSingular = (yearsString[yearsString.Length - 1] == '1' && (years < 10 || yearsString[yearsString.Length - 2] != '1'));
            return "Updated " + yearsString + (isSingular ? YEAR : YEARS) + AGO;
        }
        
        /// <summary>
        /// Prices are filled only when a preferred currency is found among the supplier's price
        /// breaks; with no match the item gets no prices even if breaks exist.
        /// </summary>
        private SupplierItem ConvertSupplierItem(
            Altium.Ciiva.Dto.AltiumSupplierComponent supplierComponent, List<string> options)
        {
            SupplierItem item = new SupplierItem();

            item.SupplierName = supplierComponent.SupplierName;
            item.Sku = supplierComponent.SupplierPartNumber;
            item.SupplierUrl = supplierComponent.DetailUrl;
            item.LastUpdated = ConvertDate(supplierComponent.LastUpdated);

            // Shared so prices and stock favour the same location; the stock branch computes it
            // when it is still null, which includes the case where the price branch did not run.
            List<string> prefLocations = null;
            if (options.IncludeSupplierPrices())
            {
                prefLocations = GetPreferedLocation(supplierComponent)?.ToList();
                string currency = GetPreferedCurrency(supplierComponent);
                if (currency != null)
                {
                    string selectedCurrency;
                    // The out value is the currency actually chosen, which on the
                    // preferred-location path can differ from the preferred currency passed in.
                    var priceItems = GetPrices(supplierComponent, currency, prefLocations, out selectedCurrency);
                    if (priceItems != null)
                    {
                        item.Currency = selectedCurrency;
                        item.PriceItems = priceItems;
                    }
                }
            }

            if (options.IncludeSupplierStocks())
            {
                if (prefLocations == null)
                {
                    prefLocations = GetPreferedLocation(supplierComponent)?.ToList();
                }
                var stockItems = GetStockItems(supplierComponent, prefLocations);
                if (stockItems != null)
                {
                    item.StockItems = stockItems;
                }
            }
             

            return item;
        }

        /// <summary>
        /// Candidate locations come only from the supplier's stock records, not its price breaks;
        /// null means no stock records, and a single record skips the preference ordering.
        /// </summary>
        private IEnumerable<string> GetPreferedLocation(Altium.Ciiva.Dto.AltiumSupplierComponent supplierComponent)
        {
            if (supplierComponent.StockItems == null || !supplierComponent.StockItems.Any())
            {
                return null;
            }

            if (supplierComponent.StockItems.Count() == 1)
            {
                return new List<string> {supplierComponent.StockItems.First().LocationName};
            }
            var availableLocations = supplierComponent.StockItems.Select(l => l.LocationName).ToList();
            return CiivaSupplierLocation.OrderCiivaSupplierByUserOrder(availableLocations, preference.OrderedLocations);
        }

        /// <summary>
        /// Returns the stock of the first preferred location that has any record, matched
        /// case-insensitively; if none matches or there are no preferences, all stock records are
        /// returned.
        /// </summary>
        private IEnumerable<StockItem> GetStockItems(Altium.Ciiva.Dto.AltiumSupplierComponent supplierComponent,
            IEnumerable<string> preferedLocations)
        {

            if (supplierComponent.StockItems == null)
            {
                return null;
            }

            if (preferedLocations != null)
            {
                foreach (var prefLocation in preferedLocations)
                {
                    var currentStocks = supplierComponent.StockItems.Where(s => String.Equals(s.LocationName, prefLocation, StringComparison.OrdinalIgnoreCase)).ToList();
                    if (currentStocks.Any())
                    {
                        return ConvertStockItems(currentStocks);
                    }
                }
            }

            return ConvertStockItems(supplierComponent.StockItems);
        }
        
        /// <summary>
        /// Returns null when the supplier has no price breaks; the out currency stays empty until a
        /// set of breaks is picked.
        /// </summary>
        private IEnumerable<PriceItem> GetPrices(Altium.Ciiva.Dto.AltiumSupplierComponent supplierComponent,
            string preferedCurrency, IEnumerable<string> preferedLocations, out string currency)
        {
            currency = String.Empty;
            IEnumerable<Altium.Ciiva.Dto.CurrentPriceBreak> priceBreaks = null;
            if (supplierComponent.PriceBreaks == null || !supplierComponent.PriceBreaks.Any())
            {
                return null;
            }

            // Try to get the prices for the preferred location
            if (preferedLocations != null)
            {
                // The first preferred location with any price breaks wins, and only its breaks in
                // its first break's currency are returned. The preferred currency is not
                // considered on this path.
                foreach (var prefLocation in preferedLocations)
                {
                    priceBreaks = supplierComponent.PriceBreaks.Where(p => p.LocationName.Equals(prefLocation, StringComparison.OrdinalIgnoreCase)).ToList();

                    if (priceBreaks.Any())
                    {
                        var locationCurrency = priceBreaks.First().CurrencyName;
                        currency = locationCurrency;
                        return ConvertCiivaPriceBreaks(priceBreaks.Where(p => String.Equals(p.CurrencyName, locationCurrency, StringComparison.OrdinalIgnoreCase)));
                    }
                }
            }

            // Gets the first 'priceLocation' available, and the currency of its first break
            var priceLocation = supplierComponent.PriceBreaks.First().LocationName;
            var priceCurrency = supplierComponent.PriceBreaks.First().CurrencyName;

            //Try get Price in preferred Currency for the first 'priceLocation'
            if (!String.IsNullOrEmpty(preferedCurrency))
            {
                // Only breaks at the first location are considered, so a preferred currency
                // offered solely at another location is not picked here.
                priceBreaks = supplierComponent.PriceBreaks.Where(p => String.Equals(p.CurrencyName, preferedCurrency, StringComparison.OrdinalIgnoreCase) && String.Equals(priceLocation, p.LocationName, StringComparison.OrdinalIgnoreCase));
            }

            //fallback default priceLocation in its first break's currency
            if (!priceBreaks.Any())
            {
                // The supplier's first break meets both of these conditions, so this fallback is
                // never empty.
                priceBreaks = supplierComponent.PriceBreaks.Where(p => String.Equals(priceLocation, p.LocationName, StringComparison.OrdinalIgnoreCase) && String.Equals(priceCurrency, p.CurrencyName, StringComparison.OrdinalIgnoreCase));
            }

            if (priceBreaks.Any())
            {
                // The reported currency is taken from the chosen breaks, so it keeps the
                // supplier's spelling rather than the preference's.
                currency = priceBreaks.First().CurrencyName;
            }

            return ConvertCiivaPriceBreaks(priceBreaks);
        }

        /// <summary>
        /// Normalised parameters take precedence over free-form technical details; null is returned
        /// when neither is present.
        /// </summary>
        private IEnumerable<ParameterItem> GetTechnicalParameters(Altium.Ciiva.Dto.ManufacturerComponentDetail component)
        {
            if (component.NormalisedParametricParameter != null)
            {
                // Multiple values are comma-joined and the unit appended with no space, e.g.
                // values "10" and "20" with unit "V" give "10,20V".
                return
                    component.NormalisedParametricParameter.Select(
                        t =>
                            new ParameterItem
                            {
                                Name = t.ParameterName,
                                ValueUnit = t.ParameterUnit,
                                Value =
                                    String.Format(
                                        "{0}{1}",
                                        String.Join(",", t.ParameterValue), t.ParameterUnit)
                            }).ToList();
            }

            if (component.TechnicalDetails == null)
            {
                return null;
            }

            // Technical details carry no unit, so ValueUnit is left unset here.
            return
                 component.TechnicalDetails.Select(
                        t =>
                            new ParameterItem
                            {
                                Name = t.Name,
                                Value = t.Value
                            }).ToList();
        }

        private IEnumerable<PriceItem> ConvertCiivaPriceBreaks(IEnumerable<Altium.Ciiva.Dto.CurrentPriceBreak> priceBreaks)
        {
            // Maps each break's minimum quantity and unit price; a null input yields null, and
            // ToList fixes the result so a deferred Where passed in is evaluated once here.
            return priceBreaks?.Select(p => new PriceItem { BreakQuantity = p.MinQuantity, Price = p.UnitPrice}).ToList();
        }

        private IEnumerable<StockItem> ConvertStockItems(IEnumerable<Altium.Ciiva.Dto.StockItem> stockItems)
        {
            // Same null-passing, materialised mapping for stock records, keeping location and
            // quantity.
            return stockItems?.Select(s => new StockItem { LocationName = s.LocationName, Quantity = s.Quantity }).ToList();
        }

        /// <summary>
        /// Joins price-break currencies to the user's currency preferences by lower-cased code,
        /// keeps enabled ones, and returns the break's own spelling of the lowest-Order match, or
        /// null. E.g. breaks in "usd" and "EUR" with EUR order 1 and USD order 2, both enabled,
        /// give "EUR".
        /// </summary>
        private string GetPreferedCurrency(Altium.Ciiva.Dto.AltiumSupplierComponent supplierComponent)
        {
            if (supplierComponent.PriceBreaks == null)
            {
                return null;
            }
           
            return supplierComponent.PriceBreaks
                .Join(preference.OrderedCurrencies,
                    ciivaPrice => ciivaPrice.CurrencyName.ToLower(),
                    prefPrice => prefPrice.CurrencyCode.ToLower(),
                    (ciivaPrice, prefPrice) => new { ciivaPrice, prefPrice })
                .Where(a => a.prefPrice.Enabled)
                .OrderBy(a => a.prefPrice.Order)
                .Select(a => a.ciivaPrice.CurrencyName)
                .FirstOrDefault();
        }
    }
}
