/*
 * Builds process-wide lists of suppliers, currencies and supplier locations, each paired with a
 * default selection, and maps between suppliers and locations. Suppliers come from a remote client
 * call, locations from an embedded JSON resource, and currencies and default suppliers from fixed
 * lists. Each Lazy field builds its list on first access and then hands back that same instance,
 * so a caller that edits items read through the public properties edits shared state. The two
 * lookup methods instead return clones, and both join through the supplier-location link table
 * CiivaSupplierLocation.CiivaSupplierLocations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Altium.Ciiva.Dto;
using PartSource.Ciiva.Settings;
using Newtonsoft.Json;

namespace PartSource.Ciiva
{
    #region Public Methods

    public static class CiivaSettings
    {

        /// <summary>
        /// Built once per process. If loading fails, LoadSuppliers returns an empty list rather
        /// than throwing, and that empty list stays cached for the life of the process.
        /// </summary>
        private static readonly Lazy<List<Supplier>> AllAvailableSuppliers =
        new Lazy<List<Supplier>>(LoadSuppliers);

        private static readonly Lazy<List<Supplier>> AllDefaultSuppliers =
        new Lazy<List<Supplier>>(GetDefaultSuppliers);

        private static readonly Lazy<List<CurrencyOrder>> AllAvailableCurrencies =
        new Lazy<List<CurrencyOrder>>(GetAvailableCurrencies);

        private static readonly Lazy<List<CurrencyOrder>> AllDefaultCurrencies =
        new Lazy<List<CurrencyOrder>>(GetDefaultCurrencies);

        private static readonly Lazy<IEnumerable<LocationOrder>> AllAvailableLocations =
        new Lazy<IEnumerable<LocationOrder>>(GetAvailableLocations);

        private static readonly Lazy<IEnumerable<LocationOrder>> AllDefaultLocations =
        new Lazy<IEnumerable<LocationOrder>>(GetDefaultLocations);

        /// <summary>
        /// Reading this value first forces AllAvailableSuppliers to load, so the first call here
        /// may start the remote supplier request.
        /// </summary>
        private static readonly Lazy<IEnumerable<Supplier>> AllSupplierWithoutLocation =
        new Lazy<IEnumerable<Supplier>>(GetSupplierWithoutLocation);

        public static IEnumerable<LocationOrder> AllLocations
        {
            get { return AllAvailableLocations.Value; }
        }

        public static IEnumerable<LocationOrder> DefaultLocations
        {
            get { return AllDefaultLocations.Value; }
        }

        public static List<Supplier> AllSuppliers
        {
            get { return AllAvailableSuppliers.Value; }
        }

        public static List<Supplier> DefaultSuppliers
        {
            get { return AllDefaultSuppliers.Value; }
        }

        public static List<CurrencyOrder> AllCurrencies
        {
            get { return AllAvailableCurrencies.Value; }
        }

        public static List<CurrencyOrder> DefaultCurrencies
        {
            get { return AllDefaultCurrencies.Value; }
        }

        /// <summary>
        /// Returns the suppliers that have no location link, which are included whatever locations
        /// are passed, plus every supplier linked to a passed location whose Enabled flag is set.
        /// For example, if supplier 5 is linked to locations 1 and 2 and both are passed enabled,
        /// the join yields the same cached instance twice and Distinct keeps one before it is
        /// cloned. If location 2 is passed with Enabled false, supplier 5 still appears through
        /// location 1.
        /// </summary>
        public static IEnumerable<Supplier> GetSuppliersByLocations(IEnumerable<LocationOrder> locations)
        {
            // Clones are returned so callers can change them without altering the cached lists.
            var result = AllSupplierWithoutLocation.Value.Select(l => (Supplier)l.Clone()).ToList();
            result.AddRange(
                AllAvailableSuppliers.Value
                .Join(
                        CiivaSupplierLocation.CiivaSupplierLocations,
                        supplier => supplier.SupId,
                        ciivaSupplier => ciivaSupplier.SupId,
                        (supplier, ciivaSupplier) =>
                            new { supplier, ciivaSupplier })
                .Join(
                        locations,
                        a => a.ciivaSupplier.LocationId,
                        location => location.Id,
                        (a, location) => new { a, location })
                .Where(a => a.location.Enabled)
                            .Select(a =>  a.a.supplier)
                            .Distinct()
                            .Select(l => (Supplier)l.Clone())
                            .ToList());

            return result;
        }

        /// <summary>
        /// Collects every location linked to any of the given suppliers, whatever its Enabled flag,
        /// then clones each one and renumbers Order so the values run from 0 to n-1.
        /// </summary>
        public static IEnumerable<LocationOrder> GetLocationsBySuppliers(IEnumerable<Supplier> suppliers)
        {
            var result = AllLocations
                .Join(
                        CiivaSupplierLocation.CiivaSupplierLocations,
                        location => location.Id,
                        ciivaSupplier => ciivaSupplier.LocationId,
                        (location, ciivaSupplier) => new { location, ciivaSupplier })
                .Join(
                        suppliers,
                        a => a.ciivaSupplier.SupId,
                        supplier => supplier.SupId,
                        (a, supplier) => a.location)
                        .Distinct().Select(l => (LocationOrder)l.Clone())
                        .ToList();

            var order = 0;
            // The sorted list holds the same clone references as result, so renumbering here
            // changes the returned items. The returned list keeps join order and is not sorted.
            // For example, clones with Order 4, 9 and 2 become 1, 2 and 0, and OrderBy keeps ties
            // in join order.
            var ordered = result.OrderBy(l => l.Order).ToList();
            foreach (LocationOrder location in ordered)
            {
                location.Order = order;
                order++;
            }

            return result;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Any exception from creating the client or fetching suppliers is swallowed and yields an
        /// empty list. On success the suppliers are sorted by name.
        /// </summary>
        private static List<Supplier> LoadSuppliers()
        {
            try
            {
                var ciivaClient = CiivaPartSource.CreateCiivaClient();

                var suppliers = ciivaClient.GetAllSuppliers(new RequestSuppliers() {IsPreferred = false});

                return suppliers.OrderBy(s => s.SupName).ToList();
            }
            catch
            {
                return new List<Supplier>();
            }
        }

        /// <summary>
        /// These are new Supplier objects, separate from the instances loaded by LoadSuppliers, and
        /// they keep this fixed order rather than name order.
        /// </summary>
        private static List<Supplier> GetDefaultSuppliers()
        {
            return new List<Supplier>()
            {
                new Supplier(){SupName = "Newark", SupId = 9},
                new Supplier(){SupName = "RSComponents", SupId = 7},
                new Supplier(){SupName = "Mouser", SupId = 5},
                new Supplier(){SupName = "Arrow", SupId = 4},
                new Supplier(){SupName = "Allied Electronics", SupId = 11},
                new Supplier(){SupName = "Farnell", SupId = 2},
                new Supplier(){SupName = "Digikey", SupId = 1},
                new Supplier(){SupName = "Avnet", SupId = 3},
                new Supplier(){SupName = "Future Electronics", SupId = 13},
            };
        }

        /// <summary>
        /// Both currency lists share these thirteen codes with fixed Order values 0 to 12. Only
        /// Enabled differs: every entry is disabled in the available list and enabled in the
        /// default list.
        /// </summary>
        private static List<CurrencyOrder> GetCurrencyList(bool isEnabled)
        {
            return new List<CurrencyOrder>()
            {
                new CurrencyOrder(){CurrencyCode = "USD", Order = 0, Enabled = isEnabled},
                new CurrencyOrder(){CurrencyCode = "AUD", Order = 1, Enabled = isEnabled},
                new CurrencyOrder(){CurrencyCode = "TWD", Order = 2, Enabled = isEnabled},
                new CurrencyOrder(){CurrencyCode = "RUB", Order = 3, Enabled = isEnabled},
                new CurrencyOrder(){CurrencyCode = "SEK", Order = 4, Enabled = isEnabled},
                new CurrencyOrder(){CurrencyCode = "KRW", Order = 5, Enabled = isEnabled},
                new CurrencyOrder(){CurrencyCode = "JPY", Order = 6, Enabled = isEnabled},
                new CurrencyOrder(){CurrencyCode = "HKD", Order = 7, Enabled = isEnabled},
                new CurrencyOrder(){CurrencyCode = "GBP", Order = 8, Enabled = isEnabled},
                new CurrencyOrder(){CurrencyCode = "EUR", Order = 9, Enabled = isEnabled},
                new CurrencyOrder(){CurrencyCode = "DKK", Order = 10, Enabled = isEnabled},
                new CurrencyOrder(){CurrencyCode = "CNY", Order = 11, Enabled = isEnabled},
                new CurrencyOrder(){CurrencyCode = "CHF", Order = 12, Enabled = isEnabled},
            };
        }

        private static List<CurrencyOrder> GetAvailableCurrencies()
        {
            return GetCurrencyList(false);
        }

        private static List<CurrencyOrder> GetDefaultCurrencies()
        {
            return GetCurrencyList(true);
        }

        /// <summary>
        /// Each call deserializes the embedded resource into a fresh list, so the available and
        /// default location lists share no objects. Every entry's Enabled flag is overwritten with
        /// isEnabled.
        /// </summary>
        private static IEnumerable<LocationOrder> GetLocationList(bool isEnabled)
        {

            var jLocations = Utils.ConvertToJsonString(PartSource.Ciiva.Properties.Resources.SupplierLocatiotions);
            var locations = JsonConvert.DeserializeObject<List<LocationOrder>>(jLocations,
                new JsonSerializerSettings() { Formatting = Formatting.None });
            foreach (LocationOrder location in locations)
            {
                location.Enabled = isEnabled;
            }

            return locations;
        }

        private static IEnumerable<LocationOrder> GetAvailableLocations()
        {
            return GetLocationList(false);
        }

        private static IEnumerable<LocationOrder> GetDefaultLocations()
        {
            return GetLocationList(true);
        }

        /// <summary>
        /// Left outer join: DefaultIfEmpty yields a single null for a supplier with no link row,
        /// and only those null rows are kept. A supplier with even one link row is excluded. The
        /// clones stored here are cloned again when GetSuppliersByLocations returns them.
        /// </summary>
        private static IEnumerable<Supplier> GetSupplierWithoutLocation()
        {
            return AllAvailableSuppliers.Value
                        .GroupJoin(
                                    CiivaSupplierLocation.CiivaSupplierLocations,
                                    supplier => supplier.SupId,
                                    ciivaSupplier => ciivaSupplier.SupId,
                                    (supplier, locationSuppliers) =>
                                        new { supplier, locationSuppliers })
                        .SelectMany(
                                    supplier => supplier.locationSuppliers.DefaultIfEmpty(),
                                    ( supplier, locationSupplier) =>
                                        new {supplier, locationSupplier})
                        .Where(a => a.locationSupplier == null  )
                        .Select(a => a.supplier.supplier)
                        .Distinct()
                        .Select(s => (Supplier)s.Clone()).ToList();
        }

        #endregion Private Methods
    }
}
