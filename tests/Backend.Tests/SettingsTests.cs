/*
 * Tests cover supplier and location preferences. They save and load preferences through a
 * preference manager backed by an in-memory repository, map supplier ids to location ids and back,
 * order supplier location names by the user's location order, and build a supplier item from one
 * offer under a given preference. Two helpers build location order entries and supplier items, so
 * each test sets only the values it checks. The tests share no state; each creates its own
 * repository and preference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Altium.Ciiva.Dto;
using PartSource.Ciiva;
using PartSource.Ciiva.Settings;
using Xunit;

namespace Backend.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Builds a location order entry; the location is enabled unless stated otherwise.
        /// </summary>
        static LocationOrder Location(int id, int order, bool enabled = true)
        {
            return new LocationOrder { Id = id, Order = order, Enabled = enabled };
        }

        /// <summary>
        /// Wraps one offer in a model relationship with a placeholder part whose manufacturer
        /// component id is 1. The tests then read the single entry that this offer yields in
        /// SupplierItems under the given preference.
        /// </summary>
        static CiivaSupplierItem Item(AltiumSupplierComponent offer, CiivaPreference preference)
        {
            var part = new PartIdentifierWithManufacturerComponentDetail { Details = new ManufacturerComponentDetail { ManufacturerComponentId = 1 } };
            return new CiivaSupplierItem(new CiivaModelRelationship(PartSourceTests.AllOptions, new List<AltiumSupplierComponent> { offer }, part), preference);
        }

        [Fact]
        public void PreferenceRoundTripsAndDefaultsOnEmptySettings()
        {
            var repository = new MemoryRepository();
            var manager = new CiivaPreferenceManager(repository);

            // An empty repository yields the default preference: four suppliers in alphabetical
            // order, with every location enabled.
            var defaults = (CiivaPreference)manager.GetPreferences();
            Assert.Equal(new[] { "Digikey", "Farnell", "Mouser", "Newark" }, defaults.SelectedSuppliers.Select(s => s.SupName));
            Assert.True(defaults.OrderedLocations.All(l => l.Enabled));

            // Dropping the first supplier and disabling the first currency make the saved
            // preference differ from the defaults, so the reload shows that the changes were
            // stored rather than regenerated.
            defaults.SelectedSuppliers.RemoveAt(0);
            defaults.OrderedCurrencies = defaults.OrderedCurrencies.Clone();
            defaults.OrderedCurrencies[0].Enabled = false;
            manager.SavePreference(defaults);
            var loaded = (CiivaPreference)manager.GetPreferences();

            Assert.True(CiivaPreference.IsEqualsSuppliers(defaults.SelectedSuppliers, loaded.SelectedSuppliers));
            Assert.True(CiivaPreference.IsEqualsCurrencies(defaults.OrderedCurrencies, loaded.OrderedCurrencies));
            // Currency codes compare without regard to case, both in the list comparison and in
            // CurrencyOrder equality, since a hash set keeps only one of "usd" and "USD".
            Assert.True(CiivaPreference.IsEqualsCurrencies(new[] { new CurrencyOrder { CurrencyCode = "usd" } }, new[] { new CurrencyOrder { CurrencyCode = "USD" } }));
            Assert.Single(new HashSet<CurrencyOrder> { new CurrencyOrder { CurrencyCode = "usd" }, new CurrencyOrder { CurrencyCode = "USD" } });
            Assert.False(CiivaPreference.IsEqualsSuppliers(defaults.SelectedSuppliers, CiivaPreference.GetDefaultPreference().SelectedSuppliers));
            // The supplier with id 2 keeps its single alias after the round trip.
            Assert.Equal(new List<string> { "element14" }, loaded.SelectedSuppliers.Single(s => s.SupId == 2).Aliases);

            // Settings stored as raw JSON with a null native supplier list still load, and the one
            // selected supplier comes back unfiltered.
            repository.Settings = "{\"SelectedSuppliers\":[{\"SupId\":5,\"SupName\":\"Mouser\"}],\"NativeSuppliers\":null}";
            Assert.Equal("Mouser", ((CiivaPreference)manager.GetPreferences()).GetSelectedSuppliersWithoutNative().Single().SupName);
        }

        [Fact]
        public void SuppliersAndLocationsFollowTheMapping()
        {
            // Location 1 is disabled and location 2 is enabled, so only location 2 contributes
            // suppliers.
            var europeOnly = new[] { Location(1, 0, false), Location(2, 1) };

            Assert.Equal(new[] { 21, 2, 5 }, CiivaSettings.GetSuppliersByLocations(europeOnly).Select(s => s.SupId));
            // With no locations at all, supplier 21 is still returned, so it is not tied to a
            // location.
            Assert.Equal(new[] { 21 }, CiivaSettings.GetSuppliersByLocations(new LocationOrder[0]).Select(s => s.SupId));

            // Supplier 5 maps back to two locations, returned with orders 0 and 1 in that
            // sequence.
            var locations = CiivaSettings.GetLocationsBySuppliers(new[] { new Supplier { SupId = 5 } }).ToList();
            Assert.Equal(new[] { "Americas", "Europe" }, locations.Select(l => l.LocationName));
            Assert.Equal(new[] { 0, 1 }, locations.Select(l => l.Order));
        }

        [Fact]
        public void CiivaLocationsAreOrderedByTheUserOrder()
        {
            // Location 2 ranks first, location 1 second, and location 3 is disabled.
            var userOrder = new[] { Location(1, 1), Location(2, 0), Location(3, 2, false) };

            var ordered = CiivaSupplierLocation.OrderCiivaSupplierByUserOrder(new[] { "us", "Tokyo", "UK Leeds", "Germany" }, userOrder);

            // Names are grouped by the rank of their location. "UK Leeds" and "Germany" fall under
            // location 2 and keep their input order, "us" under location 1 comes next, and "Tokyo"
            // is dropped.
            Assert.Equal(new[] { "UK Leeds", "Germany", "us" }, ordered);
            // When the only location is disabled, nothing is returned.
            Assert.Empty(CiivaSupplierLocation.OrderCiivaSupplierByUserOrder(new[] { "US" }, new[] { Location(1, 0, false) }));
        }

        [Fact]
        public void SupplierItemTakesPricesAndStockOfThePreferredLocationOrCurrency()
        {
            var preference = CiivaPreference.GetDefaultPreference();
            // Location 2 is preferred over location 1, so the Germany price breaks and stock win
            // over the US ones, and of the two Germany currencies the item takes EUR.
            preference.OrderedLocations = new List<LocationOrder> { Location(2, 0), Location(1, 1) };
            var offer = new AltiumSupplierComponent
            {
                SupplierName = "Mouser",
                PriceBreaks = new List<CurrentPriceBreak>
                {
                    new CurrentPriceBreak { LocationName = "US", CurrencyName = "USD", MinQuantity = 1, UnitPrice = 0.5m },
                    new CurrentPriceBreak { LocationName = "Germany", CurrencyName = "EUR", MinQuantity = 1, UnitPrice = 0.47m },
                    new CurrentPriceBreak { LocationName = "Germany", CurrencyName = "GBP", MinQuantity = 1, UnitPrice = 0.41m }
                },
                StockItems = new List<StockItem> { new StockItem { LocationName = "US", Quantity = 1200 }, new StockItem { LocationName = "Germany", Quantity = 300 } }
            };

            var byLocation = Item(offer, preference).SupplierItems.Single();
            Assert.Equal("EUR", byLocation.Currency);
            Assert.Equal(0.47m, byLocation.PriceItems.Single().Price);
            Assert.Equal("Germany", byLocation.StockItems.Single().LocationName);

            // Moving the EUR break to the US and enabling only "eur" tests currency selection
            // without stock data. The lowercase code still matches, and null stock stays null.
            offer.StockItems = null;
            offer.PriceBreaks[1].LocationName = "US";
            preference.OrderedCurrencies = new List<CurrencyOrder> { new CurrencyOrder { CurrencyCode = "eur", Enabled = true } };
            var byCurrency = Item(offer, preference).SupplierItems.Single();
            Assert.Equal("EUR", byCurrency.Currency);
            Assert.Null(byCurrency.StockItems);

            // With only GBP enabled, the expected currency and price are those of the first price
            // break, USD at 0.5.
            preference.OrderedCurrencies[0].CurrencyCode = "gbp";
            var firstCurrency = Item(offer, preference).SupplierItems.Single();
            Assert.Equal("USD", firstCurrency.Currency);
            Assert.Equal(0.5m, firstCurrency.PriceItems.Single().Price);

            // Disabling the only currency leaves the item with no currency and no price items.
            preference.OrderedCurrencies[0].Enabled = false;
            var noCurrency = Item(offer, preference).SupplierItems.Single();
            Assert.Null(noCurrency.Currency);
            Assert.Null(noCurrency.PriceItems);
        }

        [Fact]
        public void LastUpdatedIsWorded()
        {
            var preference = CiivaPreference.GetDefaultPreference();
            // Each call builds an offer last updated the given number of days before now, or with
            // no date for null, and returns the wording on its single supplier item.
            Func<double?, string> worded = days => Item(new AltiumSupplierComponent { LastUpdated = days == null ? (DateTime?)null : DateTime.UtcNow.AddDays(-days.Value) }, preference).SupplierItems.Single().LastUpdated;

            // No date gives an empty string, and 0.2 days counts as today.
            Assert.Equal(string.Empty, worded(null));
            Assert.Equal("Updated today", worded(0.2));
            Assert.Equal("Updated yesterday", worded(1));
            Assert.Equal("Updated 11 days ago", worded(11));
            Assert.Equal("Updated 21 day ago", worded(21));
            // Longer spans switch to months and years: 75 days reads as 2 months, 540 days as 1
            // year, and 1100 days as 3 years.
            Assert.Equal("Updated 2 months ago", worded(75));
            Assert.Equal("Updated 1 year ago", worded(540));
            Assert.Equal("Updated 3 years ago", worded(1100));
        }
    }
}
