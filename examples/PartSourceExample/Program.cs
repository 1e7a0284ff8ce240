using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PartSource.Ciiva;
using PartSource.Interface.Data;
using PartSource.Interface.Preference;

namespace PartSourceExample
{
    /// <summary>
    /// Keeps the preference string in a file, PARTSOURCE_PREFERENCES or preferences.json in the
    /// current folder.
    /// </summary>
    class FilePreferenceRepository : IPreferenceRepository
    {
        readonly string path = Environment.GetEnvironmentVariable("PARTSOURCE_PREFERENCES") ?? "preferences.json";

        public string LoadSettings()
        {
            return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
        }

        public void SaveSettings(string settings)
        {
            File.WriteAllText(path, settings);
        }
    }

    /// <summary>
    /// Does a caller's part for CiivaPartSource:
    ///   keyword TEXT [OFFSET] [PAGESIZE] [instock]
    ///   mpn MPN [MANUFACTURER]
    ///   spn SUPPLIER SKU
    ///   ids ID|MPN/MANUFACTURER ...
    /// </summary>
    static class Program
    {
        static readonly List<string> Options = new List<string>
        {
            Constatnts.OptionIncludeManufacturDocuments, Constatnts.OptionIncludeManufacturParameters,
            Constatnts.OptionIncludeSupplierParts, Constatnts.OptionIncludeSupplierPrices, Constatnts.OptionIncludeSupplierStocks
        };

        static int Main(string[] args)
        {
            var source = new CiivaPartSource(new CiivaPreferenceManager(new FilePreferenceRepository()), CiivaPartSource.CiivaPartSourceGuid);
            switch (args.Length > 1 ? args[0] : string.Empty)
            {
                case "keyword":
                    Print(source.SearchByKeyWord(new PartSearchRequest
                    {
                        SearchValue = args[1],
                        Offset = args.Length > 2 ? int.Parse(args[2]) : 0,
                        PageSize = args.Length > 3 ? int.Parse(args[3]) : 10,
                        Filter = args.Contains("instock") ? PartItemFilter.InStock : PartItemFilter.None,
                        Options = Options
                    }));
                    return 0;
                case "mpn":
                    Print(source.SearchByManufacturerPartNumber(new ManufacturerSearchRequest { SearchValue = args[1], ManufacturerName = args.ElementAtOrDefault(2), Options = Options }));
                    return 0;
                case "spn":
                    Print(source.SearchBySupplierPartNumber(new SupplierSearchRequest { SupplierName = args[1], SearchValue = args.ElementAtOrDefault(2), Options = Options }));
                    return 0;
                case "ids":
                    var identifiers = args.Skip(1).Select(a => a.Split('/')).Select(a => a.Length == 1
                        ? new PartChoiceIdentifier { PartId = a[0] }
                        : new PartChoiceIdentifier { Mpn = a[0], ManufacturerName = a[1] });
                    foreach (var result in source.GetPartItemsByIdentifiers(identifiers.ToList(), Options))
                    {
                        Console.WriteLine("{0}: {1}", result.Identifier.PartId ?? result.Identifier.Mpn + "/" + result.Identifier.ManufacturerName, result.IsSuccess ? "found" : result.ErrorMessage);
                        Print(result.Result);
                    }
                    return 0;
            }
            Console.Error.WriteLine("usage: keyword TEXT [OFFSET] [PAGESIZE] [instock] | mpn MPN [MANUFACTURER] | spn SUPPLIER SKU | ids ID|MPN/MANUFACTURER ...");
            return 2;
        }

        static void Print(IEnumerable<PartSearchResult> results)
        {
            foreach (var result in results)
            {
                Console.WriteLine(result.IsSuccess ? "success" : "error: " + result.ErrorMessage);
                Console.WriteLine("total {0}, offset {1}", result.TotalNumber, result.Offset);
                foreach (var part in result.PartItems ?? Enumerable.Empty<PartItem>())
                {
                    Print(part);
                }
            }
        }

        static void Print(PartItem part)
        {
            Console.WriteLine("  part {0}: {1} {2} - {3}", part.PartId, part.ManufacturerName, part.Mpn, part.Description);
            foreach (var supplier in part.SupplierItems ?? Enumerable.Empty<SupplierItem>())
            {
                Console.WriteLine("    {0} {1} {2} prices [{3}] stock [{4}] {5}", supplier.SupplierName, supplier.Sku, supplier.Currency,
                    string.Join(", ", (supplier.PriceItems ?? Enumerable.Empty<PriceItem>()).Select(p => p.BreakQuantity + ": " + p.Price)),
                    string.Join(", ", (supplier.StockItems ?? Enumerable.Empty<StockItem>()).Select(s => s.LocationName + ": " + s.Quantity)),
                    supplier.LastUpdated);
            }
        }
    }
}
