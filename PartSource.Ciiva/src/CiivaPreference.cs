/*
 * Holds a user's supplier, currency and location choices as a data-contract preference, and builds
 * a default one from the settings. The default selects those suppliers available for the default
 * locations that match a default supplier by id. GetLocations and GetCurrencies merge the saved
 * ordered list with every known entry, sort by Order and renumber from zero, writing the new
 * numbers into the objects themselves. Supplier filtering drops any selected supplier whose
 * upper-cased name or alias appears in NativeSuppliers. The static helpers compare two collections
 * while ignoring order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Altium.Ciiva.Dto;
using Altium.Ciiva.System;
using PartSource.Ciiva.Settings;
using PartSource.Interface.Preference;

namespace PartSource.Ciiva
{
    /// <summary>
    /// Serialized by data contract, so only members marked DataMember are written.
    /// </summary>
    [DataContract]
    public class CiivaPreference : PartSourcePreference
    {
        /// <summary>
        /// Starts both supplier lists empty, while the ordered currency and location lists stay
        /// null, which GetLocations and GetCurrencies allow for.
        /// </summary>
        public CiivaPreference()
        {
            SelectedSuppliers = new List<Supplier>();
            NativeSuppliers = new List<string>();
        }

        /// <summary>
        /// A deserializer that skips the constructor, or data with null lists, would leave the
        /// supplier lists null; they then start empty as in the constructor.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            if (SelectedSuppliers == null)
            {
                SelectedSuppliers = new List<Supplier>();
            }

            if (NativeSuppliers == null)
            {
                NativeSuppliers = new List<string>();
            }
        }

        /// <summary>
        /// True when both hold the same number of items and every item of each has a match in the
        /// other under the comparer; order is ignored.
        /// </summary>
        public static bool IsEqualsSuppliers(IEnumerable<Supplier> x, IEnumerable<Supplier> y)
        {
            return IsEqualsEntitys(x, y,  new SupplierComparer());
        }

        /// <summary>
        /// Same order-ignoring comparison as for suppliers, using the currency comparer.
        /// </summary>
        public static bool IsEqualsCurrencies(IEnumerable<CurrencyOrder> x, IEnumerable<CurrencyOrder> y)
        {
            return IsEqualsEntitys(x, y, new CurrencyOrderComparer());
        }

        public static bool IsEqualsLocations(IEnumerable<LocationOrder> x, IEnumerable<LocationOrder> y)
        {
            return IsEqualsEntitys(x, y, new LocationOrderComparer());
        }

        public static CiivaPreference GetDefaultPreference()
        {
            // The same default locations both fill OrderedLocations, as a new list via ToList, and
            // choose which suppliers are available.
            var orderedLocations = CiivaSettings.DefaultLocations;

            var pref = new CiivaPreference
            {
                OrderedLocations = orderedLocations.ToList(),
                OrderedCurrencies = CiivaSettings.DefaultCurrencies
            };

            // A supplier is added once for each default entry sharing its SupId, so two default
            // entries with the same id would add it twice.
            pref.SelectedSuppliers = new List<Supplier>();
            
            foreach (var supplier in GetAvailableSuppliers(orderedLocations))
            {
                foreach (var dSupplier in  CiivaSettings.DefaultSuppliers)
                {
                    if (supplier.SupId == dSupplier.SupId)
                    {
                        pref.SelectedSuppliers.Add(supplier);
                    }
                }
            }
           

            return pref;
        }
     

        /// <summary>
        /// Names and aliases are upper-cased before the lookup, but List.Contains compares strings
        /// exactly, so only upper-case NativeSuppliers entries exclude anything; with
        /// NativeSuppliers ["ABC"], a supplier named "abc" or aliased "Abc" is left out.
        /// </summary>
        public List<Supplier> GetSelectedSuppliersWithoutNative()
        {
            var selectedSuppliersWithoutNative = new List<Supplier>();

            foreach (var selectedSupplier in SelectedSuppliers)
            {
                bool notNative = !NativeSuppliers.Contains(selectedSupplier.SupName.ToUpper());

                if (notNative)
                {
                    bool anyInAliases = selectedSupplier.Aliases.Any(a => NativeSuppliers.Contains(a.ToUpper()));

                    if (!anyInAliases)
                    {
                        selectedSuppliersWithoutNative.Add(selectedSupplier);
                    }
                }
            }

            return selectedSuppliersWithoutNative;
        }

        

        
        [DataMember]
        public List<Supplier> SelectedSuppliers { get; set; }

        [DataMember]
        public List<string> NativeSuppliers { get; set; }

        /// <summary>
        /// May stay null after deserialization, since OnDeserialized only restores the supplier
        /// lists.
        /// </summary>
        [DataMember]
        public List<CurrencyOrder> OrderedCurrencies { get; set; }


        [DataMember]
        public List<LocationOrder> OrderedLocations { get; set; }

        /// <summary>
        /// Возвращет список всех Локаций с учетом порядка среди выбранных
        /// </summary>
        public List<LocationOrder> GetLocations()
        {
            var lcs = new List<LocationOrder>();
            
            if (OrderedLocations != null)
            {
                lcs.AddRange(OrderedLocations);
            }

            // Except uses the element type's own equality, so a known location is added only if no
            // saved entry equals it, and it keeps whatever Order it already carries.
            lcs.AddRange(CiivaSettings.AllLocations.Except(lcs));

            int ord = 0;

            // OrderBy is stable, so ties keep saved entries ahead of added ones; saved Order 5 and
            // 2 plus an added entry with Order 0 end up as 0 (added), 1 (was 2) and 2 (was 5).
            var result = lcs.OrderBy(l => l.Order).ToList();

            // Renumbering changes the shared objects in place, so entries of OrderedLocations also
            // get the new numbers.
            foreach (var l in result)
            {
                l.Order = ord;
                ord++;
            }

            return result;
        }

        /// <summary>
        /// Возвращет список всех Валюты с учетом порядка среди выбранных
        /// </summary>
        public List<CurrencyOrder> GetCurrencies()
        {
            // Same merge, stable sort and in-place renumbering as GetLocations, applied to
            // currencies.
            var lcs = new List<CurrencyOrder>();

            if (OrderedCurrencies != null)
            {
                lcs.AddRange(OrderedCurrencies);
            }

            lcs.AddRange(CiivaSettings.AllCurrencies.Except(lcs));

            int ord = 0;

            var result = lcs.OrderBy(l => l.Order).ToList();

            foreach (var l in result)
            {
                l.Order = ord;
                ord++;
            }

            return result;

        }

        
     
        /// <summary>
        /// получить список доступных поставщиков с учетом выбранных локаций
        /// </summary>
        private static IEnumerable<Supplier> GetAvailableSuppliers(IEnumerable<LocationOrder> locations)
        {
            return CiivaSettings.GetSuppliersByLocations(locations);
        }


        private static bool IsEqualsEntitys<TEntityType>(IEnumerable<TEntityType> x, IEnumerable<TEntityType> y, IEqualityComparer<TEntityType> comparer)
        {
           // Existing lists are used as they are, and other sequences are enumerated once into a
           // list; a null sequence makes ToList throw.
           var xL = x as  IList<TEntityType> ?? x.ToList();
            var yL = y as IList<TEntityType> ?? y.ToList();

            // Except drops duplicates, so the count check matters, yet [a,a,b] and [a,b,b] still
            // compare equal since both have three items and neither set difference is empty.
            if (xL.Count != yL.Count)
            {
                return false;
            }

            return !xL.Except(yL, comparer).Any() && !yL.Except(xL, comparer).Any();
        }

        
    }
}
