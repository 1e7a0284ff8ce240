using System;
using System.Linq;
using System.Windows.Forms;
using DXP;
using SCH;
using SDKSupplier;

namespace HostExample
{
    /// <summary>
    /// Prints every report of a search, as the host would show it.
    /// </summary>
    class PrintingListener : ISupplierSearchListener
    {
        public void SearchResult(ISupplierSourceRelationship result, uint handle)
        {
            var r = result as SupplierSourceRelationship;
            if (r == null)
            {
                Console.WriteLine("result: none");
                return;
            }
            Console.WriteLine("result: {0} SKU {1} alias {2} MPN {3} by {4}, {5} prices [{6}] stock [{7}] on hand {8}, {9}",
                r.SupplierName, r.SupplierPartNumber, r.SupplierPartNumberAlias, r.ManufacturerPartNumber, r.ManufacturerName, r.Currency,
                string.Join(", ", r.Pricing.Select(p => p.Key + ": " + p.Value)),
                string.Join(", ", r.Availability.Select(a => a.Key + ": " + a.Value)),
                r.QuantityOnHand, ((ISupplierSourceRelationship2)r).GetState_LastUpdated());
        }

        public void SearchError(string message, uint handle)
        {
            Console.WriteLine("error: {0}", message);
        }

        public void SearchCompleted(uint handle, bool success)
        {
            Console.WriteLine("completed");
        }

        public void SearchStatistics(SupplierSearchStatistics statistics, uint startTime, uint handle)
        {
            Console.WriteLine("statistics: {0} results of {1} records", statistics.SearchResultCount, statistics.RecordCount);
        }

        public void EndSearchByKeyWord(uint handle)
        {
            Console.WriteLine("end of keyword search");
        }
    }

    /// <summary>
    /// Does the host's part for the plug-in:
    ///   keyword TEXT [instock] | mpn INPUT | spn INPUT | url INPUT | native NAMES TEXT | subsuppliers | reload | options
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            var supplier = (Supplier)new SupplierEntry().CreateSupplier(new Client());
            var handler = supplier.CreateSearchHandler();
            handler.Listener = new PrintingListener();
            var argument = args.ElementAtOrDefault(1);
            switch (args.FirstOrDefault())
            {
                case "keyword":
                    handler.SearchByKeyword(argument, 10, 0, args.Contains("instock") ? new TransportSet(1) : new TransportSet(), null, null, 1);
                    return 0;
                case "mpn":
                    handler.SearchByManufacturerPartNumber(argument, 1);
                    return 0;
                case "spn":
                    handler.SearchBySupplierPartNumber(argument, null, 1);
                    return 0;
                case "url":
                    Console.WriteLine("search URL: {0}", supplier.GetSearchUrl(argument));
                    return 0;
                case "native":
                    var names = new ADStrings();
                    argument.Split(',').ToList().ForEach(names.Add);
                    ((ISupplierAggregator)supplier).SetActiveNativeSuppliers(names);
                    handler.SearchByKeyword(args.ElementAtOrDefault(2), 10, 0, new TransportSet(), null, null, 1);
                    return 0;
                case "subsuppliers":
                    PrintSubSuppliers(supplier);
                    return 0;
                case "options":
                    ShowOptions(supplier);
                    return 0;
                case "reload":
                    supplier.SetState_Options(string.Empty);
                    PrintSubSuppliers(supplier);
                    return 0;
            }
            Console.Error.WriteLine("usage: keyword TEXT [instock] | mpn INPUT | spn INPUT | url INPUT | native NAMES TEXT | subsuppliers | reload | options");
            return 2;
        }

        /// <summary>
        /// The host's options dialog: the supplier's page with OK, Cancel, Defaults and Import
        /// (the newest earlier installation's settings).
        /// </summary>
        static void ShowOptions(Supplier supplier)
        {
            var page = supplier.GetOptionsPage().Form;
            page.Dock = DockStyle.Fill;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var defaults = new Button { Text = "Defaults" };
            defaults.Click += (sender, e) => page.SetDefaultState();
            var import = new Button { Text = "Import" };
            import.Click += (sender, e) =>
            {
                page.GetDataManager().LoadSettingsFromPreviousVersion(0);
                page.SetStateControls();
            };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { cancel, ok, defaults, import });
            var dialog = new Form { Text = "Preferences", Width = 1300, Height = 700, AcceptButton = ok, CancelButton = cancel };
            dialog.Controls.Add(page);
            dialog.Controls.Add(buttons);
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                page.GetStateControls();
                PrintSubSuppliers(supplier);
            }
        }

        static void PrintSubSuppliers(Supplier supplier)
        {
            var list = (IStrings)((ISupplierAggregator)supplier).Internal_GetSubSupplierNameList();
            Console.WriteLine("sub-suppliers: {0}", string.Join(", ", Enumerable.Range(0, list.GetCount()).Select(list.GetItem)));
        }
    }
}
