/*
 * Connects the host's supplier interfaces to CiivaPartSource searches and stores Ciiva settings in
 * the host's preferences. CiivaSupplier owns one CiivaSupplierPreferences object, loads it in its
 * constructor, reloads it in SetState_OptionsImpl, and passes it to each
 * CiivaSupplierSearchHandler it creates. Each search builds a request with the handler's fixed
 * option list and creates a new CiivaPartSource over the current Preference object. It reads only
 * the first result, turns part/supplier pairs into CiivaSourceRelationship records, and reports
 * them on the caller's handle. Settings travel as a string: InternalPreferenceRepository gives a
 * string to CiivaPreferenceManager for loading and writes saved settings back under the "Settings"
 * property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Altium.Ciiva;
using DXP;
using PartSource.Ciiva;
using PartSource.Interface.Data;
using PartSource.Interface.Preference;
using SCH;
using SupplierPreferences;

namespace SupplierCiiva.Ciiva
{
    #region Source

    /// <summary>
    /// Flattens one part and one of its supplier entries into a single relationship record for the
    /// host. Both arguments are dereferenced without checks, so neither may be null.
    /// </summary>
    public class CiivaSourceRelationship : SupplierSourceRelationship, ISupplierSourceRelationship2
    {
        #region Constants
        public const string SupplierNumberDevider = "/";
        #endregion

        #region Properties
        /// <summary>
        /// Copied from the supplier entry at construction and read back by GetState_LastUpdated.
        /// </summary>
        public string LastUpdated { get; set; }
        #endregion

        #region Class Methods
        /// <summary>
        /// Collections are appended to, not replaced, and each collection on the source items that
        /// is null is skipped, so the matching list is simply left as the base class created it.
        /// </summary>
        public CiivaSourceRelationship(PartItem partItem, SupplierItem supplierItem, string supplierPartNumberAlias = null)
        {
            ProviderName = CiivaPartSource.CiivaPartSourceName;
            ProviderGUID = CiivaPartSource.CiivaPartSourceGuid;
            PartId = partItem.PartId;

            // supplier info
            SupplierName = supplierItem.SupplierName;
            ManufacturerName = partItem.ManufacturerName;
            ManufacturerPartNumber = partItem.Mpn;

            Description = partItem.Description;
            ProductPhotoURL = partItem.ProductPhotoUrl;

            SupplierPartNumber = supplierItem.Sku;
            LastUpdated = supplierItem.LastUpdated;
            // The alias is kept only when it is non-empty and differs from the SKU ignoring case.
            // For example, alias "abc-1" with SKU "ABC-1" leaves SupplierPartNumberAlias unset,
            // while alias "ABC1" with SKU "ABC-1" sets it.
            if (!string.IsNullOrEmpty(supplierPartNumberAlias) &&
                !supplierPartNumberAlias.Equals(SupplierPartNumber, StringComparison.OrdinalIgnoreCase))
            {
                SupplierPartNumberAlias = supplierPartNumberAlias;
            }

            if (partItem.DocumentItems != null)
            {
                SupportingDocuments.AddRange(partItem.DocumentItems);
            }

            if (partItem.ParameterItems != null)
            {
                Parameters.AddRange(partItem.ParameterItems.Select(p => new KeyValuePair<string, string>(p.Name, p.Value)));
            }

            // Currency is set only when price breaks exist. Prices are written with up to four
            // decimals and the invariant culture: 2 becomes "2", 1.23450 becomes "1.2345", and
            // 0.123456 is rounded to "0.1235".
            if (supplierItem.PriceItems != null)
            {
                Currency = supplierItem.Currency;
                Pricing.AddRange(supplierItem.PriceItems.Select(p => new KeyValuePair<int, string>(p.BreakQuantity, p.Price.ToString("0.####", CultureInfo.InvariantCulture))));
            }

            if (supplierItem.StockItems != null)
            {
                // One entry per stock location. Convert.ToInt32 throws when a quantity does not
                // fit in an int, and the checked Sum throws when the total overflows; otherwise
                // locations with 100 and 250 give QuantityOnHand 350.
                Availability.AddRange(supplierItem.StockItems.Select(i => new KeyValuePair<string, int>(i.LocationName, Convert.ToInt32(i.Quantity))));
                QuantityOnHand = Availability.Select(a => a.Value).Sum();
            }
        }
        #endregion

        #region DataMember

        /// <summary>
        ///     Gets information about the source of the data. This information may be a
        ///     provider name, database name, table name, etc.
        /// </summary>
        /// <value>String</value>
        public override string SupplierSource
        {
            get
            {
                return "Ciiva";
            }
        }

        /// <summary>
        ///     Get the state of the LastUpdated property.
        /// </summary>
        /// <returns>Last Updated</returns>
        [DispId(514748)]
        public string GetState_LastUpdated()
        {
            return LastUpdated;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Adds "SupplierSourceRelationship2" to the services the base reports, which matches the
        /// extra ISupplierSourceRelationship2 interface this class implements.
        /// </summary>
        protected override bool SupportsServiceImpl(string argServiceName)
        {
            return base.SupportsServiceImpl(argServiceName) || argServiceName == "SupplierSourceRelationship2";
        }
        #endregion
    }

    #endregion

    #region Supplier
    /// <summary>
    /// Holds the loaded CiivaPreference for one supplier and moves it to and from the host's
    /// preference storage through CiivaPreferenceManager.
    /// </summary>
    public class CiivaSupplierPreferences : SupplierPreferences.SupplierPreferences
    {
        readonly IClient client;

        internal const string SettingsName = "Settings";

        /// <summary>
        /// Static, so every instance shares the same lock: loads and saves are serialized across
        /// all CiivaSupplierPreferences objects, not just within one.
        /// </summary>
        static readonly object LockObj = new object();

        public CiivaSupplierPreferences(IClient client)
            : base(client)
        {
            this.client = client;
        }

        public override string GetSupplierName()
        {
            return "Ciiva";
        }

        /// <summary>
        /// Replaced as a whole on every Load or LoadFromString; search handlers read it again on
        /// each search, so a reload applies to the next search.
        /// </summary>
        public CiivaPreference Preference { get; set; }

        /// <summary>
        /// A null path is passed straight through to GetProperty. The value is read from the
        /// "Settings" property under the supplier name "Ciiva", with an empty string as the default
        /// when nothing is stored.
        /// </summary>
        public override void Load(string path = null)
        {
            string localSettings;

            lock (LockObj)
            {
                localSettings = GetProperty(path, GetSupplierName(), SettingsName, String.Empty);
                Preference = LoadPreferenceFromJson(localSettings);
            }
        }

        public override void LoadFromString(string data)
        {
            lock (LockObj)
            {
                Preference = LoadPreferenceFromJson(data);
            }
        }

        /// <summary>
        /// The repository is given an empty string to load from because only saving happens here.
        /// Anything the manager writes goes through InternalPreferenceRepository.SaveSettings into
        /// the "Settings" property.
        /// </summary>
        public override void Save()
        {
            lock (LockObj)
            {
                var internalPreferenceManager = CreateInternalCiivaPreferenceManager(String.Empty);
                internalPreferenceManager.SavePreference(Preference);
            }
        }



        #region Helpers
        /// <summary>
        /// The manager parses the given string. Its result is cast to CiivaPreference, and the cast
        /// throws if the manager returns another PartSourcePreference type.
        /// </summary>
        private CiivaPreference LoadPreferenceFromJson(string localSettings)
        {
            var internalPreferenceManager = CreateInternalCiivaPreferenceManager(localSettings);
            return (CiivaPreference) internalPreferenceManager.GetPreferences();
        }
        private CiivaPreferenceManager CreateInternalCiivaPreferenceManager(string localSettings)
        {
            var internalPreferenceRepository = new InternalPreferenceRepository(this, localSettings);
            return new CiivaPreferenceManager(internalPreferenceRepository);
        }
        #endregion
    }

// Internal preference repository
    internal class InternalPreferenceRepository : IPreferenceRepository
    {
        /// <summary>
        /// Adapts the preference store to the interface that CiivaPreferenceManager expects. Reads
        /// return the fixed string captured at construction, and writes go to SetProperty on the
        /// owning SupplierPreferences.
        /// </summary>
        private readonly SupplierPreferences.SupplierPreferences supplierPreferences;
        private readonly string localSettings;

        public InternalPreferenceRepository(SupplierPreferences.SupplierPreferences supplierPreferences, string localSettings)
        {
            this.supplierPreferences = supplierPreferences;
            this.localSettings = localSettings;
        }

        public string LoadSettings()
        {
            return localSettings;
        }

        public void SaveSettings(string settings)
        {
            // Written without a path argument, unlike Load, which can read from an explicit path.
            supplierPreferences.SetProperty(CiivaSupplierPreferences.SettingsName, settings);
        }
    }

    #endregion

    #region Aggregator
    /// <summary>
    /// The supplier object the host works with. It creates search handlers and the options page,
    /// and exposes the list of sub-suppliers chosen in the preferences.
    /// </summary>
    public class CiivaSupplier : SCH.Supplier, ISupplierAggregator
    {
        readonly CiivaSupplierPreferences supplierPreferences;
        readonly IClient client;

        public CiivaSupplier(string sourceName, IClient client)
            : base(sourceName)
        {
            this.client = client;

            // create/init our settings object
            supplierPreferences = new CiivaSupplierPreferences(client);
            // Loads from the default location (null path), so Preference is set before any handler
            // or options page can read it.
            supplierPreferences.Load();
        }

        /// <summary>
        ///     Implemented by derived classes as a search handler factory method.
        /// </summary>
        /// <returns>SupplierSearchHandler</returns>        
        /// <remarks>Reference to returned object MUST be freed (i.e., expect no finalization)</remarks>
        protected override SupplierSearchHandler CreateSupplierSearchHandler()
        {
            return new CiivaSupplierSearchHandler(SourceName(), supplierPreferences);
        }

        /// <summary>
        /// Performs a full supplier part number search just to read the "Ciiva Url" parameter, and
        /// returns an empty string when the search yields no result or no such parameter.
        /// </summary>
        protected override string DoGetSearchUrl(string partNumber)
        {
            // The search also reports its result and completion on handle 0, with no skip options.
            var handler = new CiivaSupplierSearchHandler(SourceName(), supplierPreferences);
            var src = handler.SearchBySupplierPartNumber(partNumber, null, 0);
            var parameter = src == null ? null : src.GetState_ParameterByName("Ciiva Url");
            if (parameter != null)
            {
                return parameter.GetState_Value();
            }
            return string.Empty;
        }

        /// <summary>
        ///     Gets the options page of the supplier.
        /// </summary>
        /// <returns>An IOptionsPage of the supplier.</returns>
        protected override IOptionsPage GetOptionsPageImpl()
        {
            return new OptionsPage(new CiivaOptionsForm(supplierPreferences, client));
        }

        /// <summary>
        /// Sets the options of the supplier using the specified string.
        /// </summary>
        /// <param name="argValue">
        /// The string specifying the supplier options.
        /// </param>
        protected override void SetState_OptionsImpl(string argValue)
        {
            // Enterprise options take precedence when non-empty; otherwise settings are reloaded
            // from local storage. The argValue string passed in is not read.
            var enterpriseOption = supplierPreferences.GetEnterpriseOptions();
            if (!String.IsNullOrEmpty(enterpriseOption))
            {
                supplierPreferences.LoadFromString(enterpriseOption);
            }
            else
            {
                supplierPreferences.Load();
            }
        }

        [DispId(513665)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Internal_GetSubSupplierNameList()
        {
            // One name per selected supplier, in preference order, with duplicates kept as they
            // are.
            var subSuppliers = new ADStrings();
            foreach (var supplier in supplierPreferences.Preference.SelectedSuppliers)
            {
                subSuppliers.Add(supplier.SupName);
            }
            return subSuppliers;
        }

        [DispId(514883)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetActiveNativeSuppliers(object argSupplierNames)
        {
            // An argument that is not an IStrings leaves NativeSuppliers unchanged. Otherwise the
            // list is replaced by upper-cased copies, so "Digikey" is stored as "DIGIKEY". The
            // change stays in memory because Save is not called.
            var supplierNames = argSupplierNames as IStrings;
            if (supplierNames != null)
            {
                supplierPreferences.Preference.NativeSuppliers.Clear();
                for (var i = 0; i < supplierNames.GetCount(); i++)
                {
                    supplierPreferences.Preference.NativeSuppliers.Add(supplierNames.GetItem(i).ToUpper());
                }
            }
        }

        protected override bool SupportsServiceImpl(string argServiceName)
        {
            // Adds "SupplierAggregator" to the base services, matching the ISupplierAggregator
            // interface.
            return base.SupportsServiceImpl(argServiceName) || argServiceName == "SupplierAggregator";
        }


    }

    #endregion

    #region Search Handler
    /// <summary>
    /// Runs the three host search types against CiivaPartSource and reports each found
    /// relationship, error and completion on the caller's handle.
    /// </summary>
    public class CiivaSupplierSearchHandler : SupplierSearchHandler
    {
        /// <summary>
        /// The full option list is sent with every request; the skip-options argument of the
        /// supplier part number search is not consulted.
        /// </summary>
        readonly List<string> options;
        readonly CiivaSupplierPreferences supplierPreferences;

        /// <summary>
        /// Hands CiivaPartSource the preference object that is already loaded. SavePreference is
        /// empty, so nothing a search does to preferences is persisted.
        /// </summary>
        class InternalSupplierPreferenceManager : IPartSourcePreferenceManager
        {
            private readonly CiivaPreference preference;

            public InternalSupplierPreferenceManager(CiivaPreference preference)
            {
                this.preference = preference;
            }

            public PartSourcePreference GetPreferences()
            {
                return preference;
            }

            public void SavePreference(PartSourcePreference preference)
            {
            }
        }

        public CiivaSupplierSearchHandler(string argSupplierName, CiivaSupplierPreferences supplierPreferences)
            : base(argSupplierName)
        {
            this.supplierPreferences = supplierPreferences;
            options = new List<string>
			          {
			              Constatnts.OptionIncludeManufacturDocuments,
			              Constatnts.OptionIncludeManufacturParameters,
			              Constatnts.OptionIncludeSupplierParts,
			              Constatnts.OptionIncludeSupplierParameters,
			              Constatnts.OptionIncludeSupplierPrices,
			              Constatnts.OptionIncludeSupplierStocks
			          };
        }

        /// <summary>
        /// The input must de-escape into exactly two pieces, a supplier name and a part number; any
        /// other input completes the search and returns null. PageSize is int.MaxValue so all
        /// matches come back in one page.
        /// </summary>
        public override ISupplierSourceRelationship SearchBySupplierPartNumber(string argSupplierPartNumber, ITransportSet argSkipOptions, uint argHandle)
        {
            try
            {
                string supplierName;

                string parsedMpn;
                if (!TryParsePartNumber(argSupplierPartNumber, out supplierName, out parsedMpn))
                {
                    ReportSearchCompleted(argHandle, true);
                    return null;
                }

                var request = new SupplierSearchRequest
                              {
                                  SearchValue = parsedMpn,
                                  SupplierName = supplierName,
                                  Options = options,
                                  PageSize = int.MaxValue
                              };

                // A new part source is built on each call, so it always sees the current
                // Preference object.
                var partSource = new CiivaPartSource(new InternalSupplierPreferenceManager(supplierPreferences.Preference), CiivaPartSource.CiivaPartSourceGuid);

                var result = partSource.SearchBySupplierPartNumber(request).FirstOrDefault();
                if (result == null)
                {
                    ReportSearchCompleted(argHandle, true);
                    return null;
                }

                // The error is reported before completion on this path.
                if (!result.IsSuccess)
                {
                    ReportSearchError(result.ErrorMessage, argHandle);
                    ReportSearchCompleted(argHandle, true);
                    return null;
                }

                // The first part whose supplier list has an entry named like the requested
                // supplier (ignoring case) wins. If none matches, the first supplier of the first
                // part is used, which needs at least one part with one supplier; otherwise First
                // throws and the catch block reports it.
                if (result.TotalNumber > 0)
                {
                    PartItem partItem = null;
                    SupplierItem selectedSupplierItem = null;

                    foreach (var p in result.PartItems)
                    {
                        var supplierItem = p.SupplierItems.FirstOrDefault(item => string.Equals(item.SupplierName, supplierName, StringComparison.OrdinalIgnoreCase));

                        if (supplierItem != null)
                        {
                            partItem = p;
                            selectedSupplierItem = supplierItem;
                            break;
                        }
                    }

                    if (partItem == null)
                    {
                        partItem = result.PartItems.First();
                        selectedSupplierItem = partItem.SupplierItems.First();
                    }

                    // The parsed part number becomes the alias, which the constructor keeps only
                    // when it differs from the supplier's SKU.
                    var newSourceRelationship = new CiivaSourceRelationship(partItem, selectedSupplierItem, parsedMpn);
                    ReportSearchResult(newSourceRelationship, argHandle);

                    ReportSearchCompleted(argHandle, true);
                    return newSourceRelationship;
                }

                ReportSearchCompleted(argHandle, true);
                return null;
            }
            catch (Exception ex)
            {
                // Here completion is reported before the error message.
                ReportSearchCompleted(argHandle, true);
                ReportSearchError(ex.Message, argHandle);
                return null;
            }
        }

        /// <summary>
        ///     Search for data by Manufacturer Part Number.
        /// </summary>
        /// <param name="argManufacturerPartNumber">Manufacturer Part Number</param>
        /// <param name="argHandle">handle to search</param>
        public override ISupplierSearchResults SearchByManufacturerPartNumber(string argManufacturerPartNumber, uint argHandle)
        {
            try
            {
                string manufacturerName;
                string parsedMpn;

                // If the input does not de-escape into exactly two pieces, the whole string is
                // searched as the part number and the manufacturer name stays empty.
                if (!TryParsePartNumber(argManufacturerPartNumber, out manufacturerName, out parsedMpn))
                {
                    parsedMpn = argManufacturerPartNumber;
                }

                var request = new ManufacturerSearchRequest
                              {
                                  SearchValue = parsedMpn,
                                  ManufacturerName = manufacturerName,
                                  Options = options
                              };

                var partSource = new CiivaPartSource(new InternalSupplierPreferenceManager(supplierPreferences.Preference), CiivaPartSource.CiivaPartSourceGuid);

                var result = partSource.SearchByManufacturerPartNumber(request).FirstOrDefault();
                if (result == null)
                {
                    ReportSearchCompleted(argHandle, true);
                    return null;
                }

                if (!result.IsSuccess)
                {
                    ReportSearchError(result.ErrorMessage, argHandle);
                    return null;
                }

                var returnResults = new SupplierSearchResults();
                // Every part and supplier pair becomes one result, and parts with a null supplier
                // list contribute nothing. For example, two parts with 3 and 2 suppliers give 5
                // results.
                foreach (var p in result.PartItems)
                {
                    if (p.SupplierItems != null)
                    {
                        foreach (var s in p.SupplierItems)
                        {
                            var newSourceRelationship = new CiivaSourceRelationship(p, s);
                            ReportSearchResult(newSourceRelationship, argHandle);
                            returnResults.Add(newSourceRelationship);
                        }
                    }
                }

                ReportSearchCompleted(argHandle, true);

                return returnResults;
            }
            catch (Exception ex)
            {
                ReportSearchError(ex.Message, argHandle);
                return null;
            }
        }

        /// <summary>
        ///     Search for data by keyword.
        /// </summary>
        /// <param name="argKeywords">search keywords</param>
        /// <param name="argRecordCount">maximum record count</param>
        /// <param name="argStartRecord">search start record</param>
        /// <param name="argSearchFilters">search filter</param>
        /// <param name="argCategory">the isupplier category specify the search range</param>
        /// <param name="argParametricFilters">parametric filters </param>
        /// <param name="argHandle">performance handle</param>
        public override ISupplierSearchResults SearchByKeyword(string argKeywords,
                                                               int argRecordCount,
                                                               int argStartRecord,
                                                               ITransportSet argSearchFilters,
                                                               object argCategory,
                                                               object argParametricFilters,
                                                               uint argHandle)
        {
            try
            {
                // Passed later, cast to uint, as the start time of the search statistics.
                var startTime = Environment.TickCount;
                // The transport set is read as a set of PartItemFilter values; only InStock
                // changes the request, and every other filter is ignored.
                var searchFilters = SetHelper<PartItemFilter>.GetEnumSet(argSearchFilters, 3);

                var filter = PartItemFilter.None;

                if (searchFilters.Contains(PartItemFilter.InStock))
                {
                    filter = PartItemFilter.InStock;
                }

                // The caller's record count and start record go straight into the page size and
                // offset, and the filter is either None or InStock.
                var request = new PartSearchRequest
                              {
                                  SearchValue = argKeywords,
                                  PageSize = argRecordCount,
                                  Offset = argStartRecord,
                                  Filter = filter,
                                  Options = options
                              };

                var partSource = new CiivaPartSource(new InternalSupplierPreferenceManager(supplierPreferences.Preference), CiivaPartSource.CiivaPartSourceGuid);

                var result = partSource.SearchByKeyWord(request).FirstOrDefault();

                if (result == null)
                {
                    ReportSearchCompleted(argHandle, true);
                    return null;
                }

                if (!result.IsSuccess)
                {
                    ReportSearchError(result.ErrorMessage, argHandle);
                    return null;
                }

                // Built the same way as in the manufacturer search: one relationship per part and
                // supplier pair.
                var returnResults = new SupplierSearchResults();
                foreach (var p in result.PartItems)
                {
                    if (p.SupplierItems != null)
                    {
                        foreach (var s in p.SupplierItems)
                        {
                            var newSourceRelationship = new CiivaSourceRelationship(p, s);
                            ReportSearchResult(newSourceRelationship, argHandle);
                            returnResults.Add(newSourceRelationship);
                        }
                    }
                }

                // SearchResultCount counts the relationships built, while RecordCount is the
                // service's TotalNumber, so the two can differ. For example, 10 parts with 2
                // suppliers each give 20 results against whatever TotalNumber the service reports.
                var stat = new SupplierSearchStatistics(SupplierName);
                stat.SetState_SearchResultCount(Convert.ToInt32(returnResults.GetCount()));
                stat.SetState_RecordCount(Convert.ToInt32(result.TotalNumber));
                ReportSearchStatistics(stat, (uint)startTime, argHandle);

                // The keyword search ends with ReportEndSearchByKeyWord instead of
                // ReportSearchCompleted.
                ReportEndSearchByKeyWord(argHandle);

                return returnResults;
            }
            catch (Exception ex)
            {
                ReportSearchError(ex.Message, argHandle);
                return null;
            }
        }

        /// <summary>
        /// Category parameters are not provided; this always returns null.
        /// </summary>
        public override ISupplierCategoryParameters GetCategoryParameters(ISupplierCategory argCategory, uint argHandle)
        {
            return null;
        }

        /// <summary>
        /// Both outputs start empty, so on failure callers get empty strings, not null. Success
        /// requires the de-escaped input to yield exactly two pieces: name first, then part number.
        /// </summary>
        private bool TryParsePartNumber(string sourceNumber, out string parsedName, out string parsedPartNumber)
        {
            parsedName = string.Empty;
            parsedPartNumber = string.Empty;
            var num = PartSource.Interface.Utils.DeEscapingStrings(sourceNumber).ToList();
            if (num.Count == 2)
            {
                parsedName = num[0];
                parsedPartNumber = num[1];
                return true;
            }
            return false;
        }
    }
    #endregion
}
