/*
 * Exercises the host-facing supplier plugin through a handler whose listener records each callback
 * as a line. It checks keyword, manufacturer-number and supplier-number searches, the supplier's
 * search URL and its sub-supplier list. It also covers native-supplier and enterprise settings and
 * the values a source relationship exposes. Each instance points the settings folder variable at a
 * new temporary folder, and Dispose clears that variable and the enterprise one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using DXP;
using PartSource.Interface.Data;
using SCH;
using SDKSupplier;
using SupplierCiiva.Ciiva;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Backend.Tests
{
    /// <summary>
    /// Records each report as a line, as the host would receive it.
    /// </summary>
    public class RecordingListener : ISupplierSearchListener
    {
        public readonly List<string> Reports = new List<string>();

        public readonly List<SupplierSourceRelationship> Results = new List<SupplierSourceRelationship>();

        public void SearchResult(ISupplierSourceRelationship result, uint handle)
        {
            // The cast expects the plugin to pass its own relationship type, so tests can read its
            // properties.
            Results.Add((SupplierSourceRelationship)result);
            Reports.Add("result");
        }

        public void SearchError(string message, uint handle)
        {
            Reports.Add("error");
        }

        public void SearchCompleted(uint handle, bool success)
        {
            Reports.Add("completed");
        }

        public void SearchStatistics(SupplierSearchStatistics statistics, uint startTime, uint handle)
        {
            // Logs the result count and the record count in one line, so a change in either shows
            // in the assert.
            Reports.Add(string.Format("statistics {0} of {1}", statistics.SearchResultCount, statistics.RecordCount));
        }

        public void EndSearchByKeyWord(uint handle)
        {
            Reports.Add("end");
        }
    }

    public class PluginTests : IDisposable
    {
        readonly string settingsFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        readonly RecordingListener listener = new RecordingListener();

        public PluginTests()
        {
            Environment.SetEnvironmentVariable(SupplierPreferences.SupplierPreferences.SettingsFolderVariable, settingsFolder);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(SupplierPreferences.SupplierPreferences.SettingsFolderVariable, null);
            Environment.SetEnvironmentVariable(SupplierPreferences.SupplierPreferences.EnterpriseOptionsVariable, null);
            if (Directory.Exists(settingsFolder)) Directory.Delete(settingsFolder, true);
        }

        static Supplier CreateSupplier()
        {
            return (Supplier)new SupplierEntry().CreateSupplier(new Client());
        }

        SupplierSearchHandler Handler(Supplier supplier = null)
        {
            // Every handler shares the test's listener, so Reports collects lines across handlers
            // until a test clears it.
            var handler = (supplier ?? CreateSupplier()).CreateSearchHandler();
            handler.Listener = listener;
            return handler;
        }

        internal static string SubSuppliers(Supplier supplier)
        {
            // Reads the names through the host string-list interface, index by index, and joins
            // them with commas.
            var names = (IStrings)((ISupplierAggregator)supplier).Internal_GetSubSupplierNameList();
            return string.Join(",", Enumerable.Range(0, names.GetCount()).Select(names.GetItem));
        }

        [Fact]
        public void KeywordSearchReportsEachOfferAndStatistics()
        {
            var results = Handler().SearchByKeyword("timer", 10, 0, new TransportSet(), null, null, 1);

            Assert.Equal(3u, results.GetCount());
            // Three offers are reported one at a time, then statistics, then end; the statistics
            // line shows 3 results from 2 records.
            Assert.Equal(new[] { "result", "result", "result", "statistics 3 of 2", "end" }, listener.Reports);
            Assert.Equal(new[] { "296-1411-5-ND", "595-NE555P", "511-NE555N" }, listener.Results.Select(r => r.SupplierPartNumber));
        }

        [Fact]
        public void InStockFilterIsTakenFromTheHostSet()
        {
            // The filter arrives as an int flag inside the host set: InStock removes the only
            // offer, while Rohs alone keeps it.
            Assert.Equal(0u, Handler().SearchByKeyword("LM358P", 10, 0, new TransportSet((int)PartItemFilter.InStock), null, null, 1).GetCount());
            Assert.Equal(1u, Handler().SearchByKeyword("LM358P", 10, 0, new TransportSet((int)PartItemFilter.Rohs), null, null, 1).GetCount());
        }

        [Fact]
        public void ManufacturerPartNumberSearchTakesEscapedAndPlainInput()
        {
            // An escaped manufacturer and number pair narrows the search by manufacturer; a plain
            // value is taken as the number alone.
            var escaped = Handler().SearchByManufacturerPartNumber("\"Texas Instruments\".\"LM358P\"", 1);
            Assert.Equal("Farnell", ((SupplierSourceRelationship)escaped.GetSourceRelationship(0)).SupplierName);

            listener.Reports.Clear();
            var plain = Handler().SearchByManufacturerPartNumber("ne555p", 1);
            Assert.Equal(2u, plain.GetCount());
            // This search ends with completed, not with the statistics and end lines of the
            // keyword search.
            Assert.Equal(new[] { "result", "result", "completed" }, listener.Reports);

            listener.Reports.Clear();
            Assert.Equal(0u, Handler().SearchByManufacturerPartNumber("\"Murata\".\"NE555P\"", 1).GetCount());
            // A manufacturer with no match still ends the search with completed.
            Assert.Equal(new[] { "completed" }, listener.Reports);
        }

        [Fact]
        public void SupplierPartNumberSearchNeedsSupplierAndSku()
        {
            // The supplier alias is given in lower case and still resolves to the supplier's name.
            var found = (CiivaSourceRelationship)Handler().SearchBySupplierPartNumber("\"element14\".\"1234567\"", null, 1);
            Assert.Equal("Farnell", found.SupplierName);
            Assert.Equal("LM358P", found.ManufacturerPartNumber);
            Assert.Equal(new[] { "result", "completed" }, listener.Reports);

            listener.Reports.Clear();
            // A bare number without a supplier gives null, and the listener gets completed with no
            // result.
            Assert.Null(Handler().SearchBySupplierPartNumber("1234567", null, 1));
            Assert.Equal(new[] { "completed" }, listener.Reports);
        }

        [Fact]
        public void FailedSearchIsReportedAsError()
        {
            var handler = Handler();
            // The handler is built before the catalogue variable points at a missing file, so the
            // failure happens during the search; finally restores the variable so later tests read
            // the normal catalogue.
            Environment.SetEnvironmentVariable(Altium.Ciiva.CiivaClient.CatalogueVariable, Path.Combine(settingsFolder, "missing.json"));
            try
            {
                Assert.Null(handler.SearchBySupplierPartNumber("\"Mouser\".\"595-NE555P\"", null, 1));
            }
            finally
            {
                Environment.SetEnvironmentVariable(Altium.Ciiva.CiivaClient.CatalogueVariable, null);
            }
            Assert.Equal(new[] { "error", "completed" }, listener.Reports);
        }

        [Fact]
        public void SearchUrlComesFromTheCiivaUrlParameter()
        {
            var supplier = CreateSupplier();

            // Only this pair gives a URL; an offer without one, an unescaped value and an unknown
            // number all give an empty string.
            Assert.Equal("https://example.com/ciiva/ne555p", supplier.GetSearchUrl("\"Mouser\".\"595-NE555P\""));
            Assert.Equal(string.Empty, supplier.GetSearchUrl("\"Farnell\".\"1234567\""));
            Assert.Equal(string.Empty, supplier.GetSearchUrl("595-NE555P"));
            Assert.Equal(string.Empty, supplier.GetSearchUrl("\"Mouser\".\"no-such-sku\""));
        }

        [Fact]
        public void NativeSuppliersAreLeftOutOfSearches()
        {
            var supplier = CreateSupplier();
            var names = new ADStrings();
            // A lower-case alias, set through the aggregator interface, removes that supplier's
            // offer from keyword results.
            names.Add("digi-key");
            ((ISupplierAggregator)supplier).SetActiveNativeSuppliers(names);

            Handler(supplier).SearchByKeyword("NE555P", 10, 0, new TransportSet(), null, null, 1);

            Assert.Equal(new[] { "Mouser" }, listener.Results.Select(r => r.SupplierName));
        }

        [Fact]
        public void EnterpriseOptionsComeBeforeLocalSettings()
        {
            var local = new CiivaSupplierPreferences(new Client());
            // The local settings are saved with one supplier selected, and the enterprise file
            // selects a different one.
            local.Load();
            local.Preference.SelectedSuppliers.RemoveAll(s => s.SupName != "Digikey");
            local.Save();
            var enterprise = Path.Combine(settingsFolder, "enterprise.json");
            File.WriteAllText(enterprise, "{\"SelectedSuppliers\":[{\"SupId\":5,\"SupName\":\"Mouser\"}]}");
            var supplier = CreateSupplier();
            Assert.Equal("Digikey", SubSuppliers(supplier));

            Environment.SetEnvironmentVariable(SupplierPreferences.SupplierPreferences.EnterpriseOptionsVariable, enterprise);
            // SetState_Options makes the supplier load its settings again, so the current value of
            // the variable decides which settings win.
            supplier.SetState_Options(string.Empty);
            Assert.Equal("Mouser", SubSuppliers(supplier));

            Environment.SetEnvironmentVariable(SupplierPreferences.SupplierPreferences.EnterpriseOptionsVariable, null);
            supplier.SetState_Options(string.Empty);
            Assert.Equal("Digikey", SubSuppliers(supplier));
        }

        [Fact]
        public void SourceRelationshipKeepsAliasInvariantPricesAndStockOnHand()
        {
            var part = new PartItem { PartId = "1", Mpn = "M" };
            var offer = new SupplierItem
            {
                Sku = "ABC-1",
                Currency = "EUR",
                PriceItems = new List<PriceItem> { new PriceItem { BreakQuantity = 1, Price = 0.31255m }, new PriceItem { BreakQuantity = 10, Price = 2.0m } },
                StockItems = new List<StockItem> { new StockItem { LocationName = "US", Quantity = 100 }, new StockItem { LocationName = "DE", Quantity = 250 } }
            };
            var culture = Thread.CurrentThread.CurrentCulture;
            // A culture that uses a decimal comma shows whether prices are formatted independently
            // of the culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var relationship = new CiivaSourceRelationship(part, offer, "XYZ");
                Assert.Equal("XYZ", relationship.SupplierPartNumberAlias);
                // 0.31255 becomes "0.3126", four decimal places with a dot, and 2.0 becomes "2"
                // with no trailing zero; stock is summed over locations, 100 + 250 = 350.
                Assert.Equal(new[] { "0.3126", "2" }, relationship.Pricing.Select(p => p.Value));
                Assert.Equal(350, relationship.QuantityOnHand);
                // The alias is kept only when it differs from the number; "abc-1" equals "ABC-1"
                // ignoring case, so the alias is null.
                Assert.Null(new CiivaSourceRelationship(part, offer, "abc-1").SupplierPartNumberAlias);
            }
            finally
            {
                // The culture is restored even when an assert fails, because it stays set on the
                // test thread.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
