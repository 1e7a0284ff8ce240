/*
 * Checks the shared request helpers without running any search. Flag options must match a whole
 * entry, ignoring case, and quoted name pairs must split back into their parts. Numeric checks run
 * on both strings and types, and cloning a part must copy its nested lists and items. Each test
 * builds its own data, so none depends on another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PartSource.Interface;
using PartSource.Interface.Data;
using PartSource.Interface.Extensions;
using Xunit;

namespace Backend.Tests
{
    public class InterfaceTests
    {
        [Fact]
        public void OptionsMatchWholeEntryIgnoringCase()
        {
            // "Key=42" is a key=value entry, not a flag: GetOptionValue finds it by its "key="
            // prefix in any case and returns the rest, "42".
            var options = new List<string> { "includesupplierprices", "Key=42" };

            Assert.True(options.IncludeSupplierPrices());
            Assert.False(options.IncludeSupplierStocks());
            // A request with null Options and a null sequence both read as no option set and do
            // not throw; only an empty option name throws.
            Assert.False(new PartSearchRequest { Options = null }.AnyOption("x"));
            Assert.False(((IEnumerable<string>)null).IncludeSupplierParts());
            Assert.Throws<ArgumentNullException>(() => options.AnyOption(""));
            Assert.Equal("42", options.GetOptionValue("key="));
            Assert.Null(options.GetOptionValue("Other="));
        }

        [Fact]
        public void EscapedPairsRoundTrip()
        {
            var escaped = Utils.EscapingStrings(new[] { "Texas Instruments", "NE555P" });

            // Each value is wrapped in double quotes and the two are joined by a dot; splitting
            // reverses it.
            Assert.Equal("\"Texas Instruments\".\"NE555P\"", escaped);
            Assert.Equal(new[] { "Texas Instruments", "NE555P" }, Utils.DeEscapingStrings(escaped));
            // Quotes inside a field survive: the outer field "a"."b" keeps its inner
            // quote-dot-quote and is not split there.
            Assert.Equal(new[] { "\"a\".\"b\"", "c" }, Utils.DeEscapingStrings("\"\"a\".\"b\"\".\"c\""));
            Assert.True(Utils.IsNumeric("42"));
            Assert.False(Utils.IsNumeric("4x2"));
            // A nullable numeric type still counts as numeric.
            Assert.True(Utils.IsNumericType(typeof(int?)));
            Assert.False(Utils.IsNumericType(typeof(bool)));
        }

        [Fact]
        public void CloneLeavesOriginalAlone()
        {
            var part = new PartItem
            {
                DocumentItems = new List<string> { "doc" },
                ParameterItems = new List<ParameterItem> { new ParameterItem { Name = "Package", Value = "DIP-8" } },
                SupplierItems = new List<SupplierItem>
                {
                    new SupplierItem { Sku = "A", PriceItems = new List<PriceItem> { new PriceItem { Price = 1 } }, StockItems = null }
                }
            };

            // Changes go only to the copy, so the asserts on the original show that each list and
            // item was copied, not shared; a null StockItems stays null in the copy.
            var copy = (PartItem)part.Clone();
            ((List<string>)copy.DocumentItems).Add("other");
            copy.SupplierItems.First().PriceItems.First().Price = 2;
            copy.ParameterItems.First().Value = "SOIC-8";

            Assert.Single(part.DocumentItems);
            Assert.Equal(1, part.SupplierItems.First().PriceItems.First().Price);
            Assert.Equal("DIP-8", part.ParameterItems.Single().Value);
            Assert.Null(copy.SupplierItems.First().StockItems);
        }
    }
}
