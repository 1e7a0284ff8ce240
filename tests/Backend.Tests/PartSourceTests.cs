/*
 * Runs the part source's searches and checks paging, filtering, and which parts and offers come
 * back. MemoryRepository stands in for the preference store, so each test can hand the source a
 * preference as a JSON string, or none at all. Keyword wraps the common keyword request with a
 * page size of 10 and every option. Each search returns a sequence, and its single result is the
 * one checked.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using PartSource.Ciiva;
using PartSource.Interface.Data;
using PartSource.Interface.Preference;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// Keeps the preference string in memory, as a caller's repository would keep it in a file.
    /// </summary>
    public class MemoryRepository : IPreferenceRepository
    {
        /// <summary>
        /// Starts empty; a test sets it before the source loads it, and a save replaces it whole.
        /// </summary>
        public string Settings = string.Empty;

        public string LoadSettings()
        {
            return Settings;
        }

        public void SaveSettings(string settings)
        {
            Settings = settings;
        }
    }

    public class PartSourceTests
    {
        /// <summary>
        /// Every include option, so results carry documents, parameters, supplier offers, prices
        /// and stock.
        /// </summary>
        public static readonly List<string> AllOptions = new List<string>
        {
            Constatnts.OptionIncludeManufacturDocuments, Constatnts.OptionIncludeManufacturParameters,
            Constatnts.OptionIncludeSupplierParts, Constatnts.OptionIncludeSupplierPrices, Constatnts.OptionIncludeSupplierStocks
        };

        static CiivaPartSource Source(CiivaPreference preference = null)
        {
            // When no preference is given, nothing is serialized and Settings stays empty.
            var repository = new MemoryRepository { Settings = preference == null ? string.Empty : JsonConvert.SerializeObject(preference) };
            return new CiivaPartSource(new CiivaPreferenceManager(repository), CiivaPartSource.CiivaPartSourceGuid);
        }

        static PartSearchResult Keyword(string text, PartItemFilter filter = PartItemFilter.None, CiivaPreference preference = null)
        {
            return Source(preference).SearchByKeyWord(new PartSearchRequest { SearchValue = text, PageSize = 10, Filter = filter, Options = AllOptions }).Single();
        }

        [Fact]
        public void KeywordSearchPagesAndCountsAllMatches()
        {
            // Offset 1 with page size 1 returns only the second of two matches, and the returned
            // Offset is 1 + 1 = 2, the position after this page.
            var result = Source().SearchByKeyWord(new PartSearchRequest { SearchValue = "TIMER", Offset = 1, PageSize = 1, Options = AllOptions }).Single();

            Assert.True(result.IsSuccess);
            Assert.Equal(2, result.TotalNumber);
            Assert.Equal(2, result.Offset);
            var part = Assert.Single(result.PartItems);
            Assert.Equal("NE555N", part.Mpn);
            var offer = Assert.Single(part.SupplierItems);
            Assert.Equal("EUR", offer.Currency);
            Assert.Equal(0.52m, offer.PriceItems.Single().Price);

            // A search with no match still succeeds, with an empty list and a total of zero.
            var none = Keyword("nothing-matches-this");
            Assert.True(none.IsSuccess);
            Assert.Empty(none.PartItems);
            Assert.Equal(0, none.TotalNumber);
        }

        [Fact]
        public void InStockFilterDropsOffersWithoutStock()
        {
            Assert.Equal("Farnell", Keyword("LM358P").PartItems.Single().SupplierItems.Single().SupplierName);
            // With InStock set the part is still returned, but its offers without stock are
            // removed and SupplierItems becomes null rather than an empty list.
            Assert.Null(Keyword("LM358P", PartItemFilter.InStock | PartItemFilter.Rohs).PartItems.Single().SupplierItems);
        }

        [Fact]
        public void NoSelectedSupplierGivesEmptySuccess()
        {
            var preference = CiivaPreference.GetDefaultPreference();
            preference.SelectedSuppliers.Clear();

            // With no supplier selected the search succeeds with no items, and the request's
            // Offset of 7 comes back unchanged.
            var result = Source(preference).SearchByKeyWord(new PartSearchRequest { SearchValue = "timer", Offset = 7, Options = AllOptions }).Single();

            Assert.True(result.IsSuccess);
            Assert.Empty(result.PartItems);
            Assert.Equal(7, result.Offset);
        }

        [Fact]
        public void NativeSuppliersAreLeftOutByNameOrAlias()
        {
            var preference = CiivaPreference.GetDefaultPreference();
            // The name is added in upper case and spelled differently from the supplier name, so
            // the match must use aliases and ignore case.
            preference.NativeSuppliers.Add("DIGI-KEY");

            var offers = Keyword("NE555P", preference: preference).PartItems.Single().SupplierItems;

            Assert.Equal(new[] { "Mouser" }, offers.Select(s => s.SupplierName));
        }

        [Fact]
        public void SupplierPartNumberSearchFindsOfferByAlias()
        {
            // The supplier is named by an alias; naming a supplier that has no offer with this
            // number gives a failed result with null PartItems.
            var request = new SupplierSearchRequest { SupplierName = "ELEMENT14", SearchValue = "1234567", Options = AllOptions };

            var result = Source().SearchBySupplierPartNumber(request).Single();

            Assert.True(result.IsSuccess);
            Assert.Equal(1, result.TotalNumber);
            var part = result.PartItems.Single();
            Assert.Equal("LM358P", part.Mpn);
            Assert.Equal("GBP", part.SupplierItems.Single().Currency);
            Assert.Contains(part.ParameterItems, p => p.Name == "Package");

            request.SupplierName = "Mouser";
            var unmatched = Source().SearchBySupplierPartNumber(request).Single();
            Assert.False(unmatched.IsSuccess);
            Assert.Null(unmatched.PartItems);
        }

        [Fact]
        public void ManufacturerPartNumberSearchMatchesExactlyAndByManufacturer()
        {
            // Matching ignores case but not length: "NE555" is only a prefix and finds nothing,
            // and a wrong manufacturer also empties the list.
            var result = Source().SearchByManufacturerPartNumber(new ManufacturerSearchRequest { SearchValue = "ne555p", Options = AllOptions }).Single();

            Assert.True(result.IsSuccess);
            Assert.Equal("1001", result.PartItems.Single().PartId);
            Assert.Equal(new[] { "Digikey", "Mouser" }, result.PartItems.Single().SupplierItems.Select(s => s.SupplierName));
            Assert.Empty(Source().SearchByManufacturerPartNumber(new ManufacturerSearchRequest { SearchValue = "NE555", Options = AllOptions }).Single().PartItems);
            Assert.Empty(Source().SearchByManufacturerPartNumber(new ManufacturerSearchRequest { SearchValue = "NE555P", ManufacturerName = "Murata", Options = AllOptions }).Single().PartItems);
        }

        [Fact]
        public void PartItemsByIdentifiersLeaveTheUnmatchedOut()
        {
            var identifiers = new List<PartChoiceIdentifier>
            {
                new PartChoiceIdentifier { PartId = "1003" },
                new PartChoiceIdentifier { PartId = "9999" },
                new PartChoiceIdentifier { PartId = "not-a-number" },
                new PartChoiceIdentifier { Mpn = "lm358p", ManufacturerName = "TEXAS INSTRUMENTS" },
                new PartChoiceIdentifier { Mpn = "NE555N", ManufacturerName = "Nobody" }
            };

            // Unknown ids, non-numeric ids and a wrong manufacturer are dropped rather than
            // returned as failures, so only the first and fourth identifiers come back, in input
            // order.
            var results = Source().GetPartItemsByIdentifiers(identifiers, AllOptions).ToList();

            Assert.Equal(new[] { identifiers[0], identifiers[3] }, results.Select(r => r.Identifier));
            Assert.All(results, r => Assert.True(r.IsSuccess));
            Assert.Equal("RC0603FR-0710KL", results[0].Result.Mpn);
            Assert.Equal("LM358P", results[1].Result.Mpn);
        }
    }
}
