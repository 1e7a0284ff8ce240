/*
 * Matches Ciiva location strings against location entries loaded once from an embedded JSON
 * resource, then orders the strings by the user's location settings. An entry matches either by
 * case-insensitive equality or, when IsRegex is set, by using CiivaLocation as a regular
 * expression. LocationId links an entry to LocationOrder.Id, whose Enabled and Order decide which
 * strings are kept and in what sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using PartSource.Ciiva.Properties;
using PartSource.Interface.Extensions;

namespace PartSource.Ciiva.Settings
{
    public class CiivaSupplierLocation
    {
        public static IEnumerable<CiivaSupplierLocation> CiivaSupplierLocations
        {
            // Loaded on first read and cached in the static field; later reads reuse the parsed
            // list.
            get { return ciivaSupplierLocations ?? (ciivaSupplierLocations = GetCiivaSupplierLocations()); }
        }

        public int SupId { get; set; }

        public int LocationId { get; set; }

        public string CiivaLocation { get; set; }

        public bool IsRegex { get; set; }



        private static IEnumerable<CiivaSupplierLocation> ciivaSupplierLocations;

        /// <summary>
        /// Pairs each string with every entry it matches, joins on LocationId, keeps enabled
        /// orders, sorts by Order and returns each string once. Strings with no match, or only
        /// disabled matches, are dropped. Example: "A" matching location 1 with Order 2 and "B"
        /// matching location 2 with Order 1 gives ["B", "A"].
        /// </summary>
        public static IEnumerable<string> OrderCiivaSupplierByUserOrder(IEnumerable<string> ciivaLocations, IEnumerable<LocationOrder> userLocationOrders)
        {
            var list = new List<Tuple<string, CiivaSupplierLocation>>();
            foreach (var ciivaLocation in ciivaLocations)
            {
                // Regex.IsMatch with default options is case-sensitive and matches anywhere in the
                // string unless the pattern is anchored.
                var matchingList = CiivaSupplierLocations.Where(cl =>
                    (!cl.IsRegex && string.Equals(cl.CiivaLocation, ciivaLocation, StringComparison.OrdinalIgnoreCase)) || 
                    (cl.IsRegex && Regex.IsMatch(ciivaLocation, cl.CiivaLocation))).ToList();
                if (matchingList.Any())
                {
                    list.AddRange(matchingList.Select(l => new Tuple<string, CiivaSupplierLocation>(ciivaLocation, l))); 
                }
            }

            var ordered = list
                .Join(userLocationOrders, sl => sl.Item2.LocationId, ul => ul.Id, (sl, ul) => new {sl, ul})
                .Where(a => a.ul.Enabled)
                .Select(a => new {Item1 = a.sl.Item1, Order = a.ul.Order});
            return ordered.OrderBy(l => l.Order).Select(l => l.Item1).Distinct().ToList();
        }

        private static IEnumerable<CiivaSupplierLocation> GetCiivaSupplierLocations()
        {
            var json = Utils.ConvertToJsonString(Resources.CiivaSupplierLocations);
            return JsonConvert.DeserializeObject<List<CiivaSupplierLocation>>(json);
        }
    }
}
