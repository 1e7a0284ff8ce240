/*
 * Answers part searches and identifier lookups against the Ciiva service and turns the returned
 * manufacturer components into part items. Each search builds a service request and calls one
 * client shared across all instances. Components are paired with supplier components, mostly
 * through CiivaSupplierManager, and each pairing is wrapped in a CiivaSupplierItem. Every search
 * returns a single PartSearchResult, and exceptions inside the request step become IsSuccess false
 * with the message. Preferences are read once, on first use, and reused by every later call on the
 * instance. Identifier lookups split identifiers into numeric part ids and manufacturer/MPN pairs,
 * fetch both groups in parallel, then match results back to each identifier.
 */
using Altium.Ciiva;
using Altium.Ciiva.Dto;
using Altium.Ciiva.System;
using PartSource.Ciiva.Extensions;
using PartSource.Interface;
using PartSource.Interface.Data;
using PartSource.Interface.Preference;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PartSource.Ciiva
{
    public class CiivaPartSource : ICiivaPartSource, IPartSource
    {
        public const string CiivaPartSourceName = "Ciiva";
        public const string CiivaPartSourceGuid = "7A819525-F41E-4ADC-9CD0-9D9FA8B5FCE8";
        private readonly string partSourceGuid;
        private readonly IPartSourcePreferenceManager preferenceManager;
        /// <summary>
        /// Loaded on first access to Value, so constructing the part source does not touch
        /// preference storage; once loaded, later preference changes are not seen by this instance.
        /// </summary>
        private readonly Lazy<CiivaPreference> preference;

        /// <summary>
        /// Created on the first call to CreateCiivaClient and then shared by every instance; Lazy's
        /// default thread-safety mode lets only one thread run the factory even if several ask at
        /// once.
        /// </summary>
        static readonly Lazy<ICiivaClient> CiivaClientFactory = new Lazy<ICiivaClient>(()=>new CiivaClient(new Uri(CiivaConnectionParameters.CUrl),"YOUR_APP_ID", "YOUR_API_KEY"));
        public CiivaPartSource(IPartSourcePreferenceManager preferenceManager, string partSourceGuid)
        {            
            this.partSourceGuid = partSourceGuid;            
            this.preferenceManager = preferenceManager;
            // The cast throws InvalidCastException on the first Value access if the manager
            // returns a different preference type.
            preference = new Lazy<CiivaPreference>(() => (CiivaPreference) this.preferenceManager.GetPreferences());   //just for lazy load   
        }
                
        public int PartSourceType
        {
            get { return (int)Interface.Data.PartSourceType.Ciiva; }
        }
        
        public string PartSourceGuid
        {
            get { return partSourceGuid; }
        }
                
        public string PartSourceName
        {
            get { return CiivaPartSourceName; }
        }
                
        public IEnumerable<PartSearchResult> SearchByKeyWord(PartSearchRequest request)
        {
            var result = new PartSearchResult 
            {
                PartSourceName = CiivaPartSourceName,
                PartSourceGuid = partSourceGuid,
            };
                        
            // With no suppliers selected the service is not called: the result is an empty success
            // whose Offset stays at the request's offset, so paging does not advance. This read of
            // preference.Value is outside the try below, so a preference load failure reaches the
            // caller as an exception.
            if (!preference.Value.SelectedSuppliers.Any())
            {
                result.IsSuccess = true; result.PartItems = new List<PartItem>();
                result.TotalNumber = 0; result.Offset = request.Offset;
                return new List<PartSearchResult>{ result };
            }

            var client = CreateCiivaClient();                        
            // PageSize and Offset map straight to the service's Limit and Start, techs and
            // datasheets are always requested, and hits are restricted to specific suppliers.
            var manufacturerRequest = new RequestManufacturerComponentsForAltiumEx
            {   
                Limit = request.PageSize,
                Start = request.Offset,
                Description = request.SearchValue,
                Include = new List<string> {"techs", "datasheets"},
                AltiumFilterMode = AltiumFilterMode.OnlySpecificSuppliers
            };            
            
            try
            {
                ResponseManufacturerComponentsForAltiumEx response = client.GetManufacturerComponentsByDescriptiveSearchForAltiumEx(manufacturerRequest);
                // True only when every bit of FilterExceptStock is set in Filter; it is passed to
                // BuildModelRelationships as its in-stock-only argument.
                var suppliedItemInStockOnly = (request.Filter & FilterOptions.FilterExceptStock) == FilterOptions.FilterExceptStock;

                CiivaSupplierManager ciivaSupplierManager = new CiivaSupplierManager(preference.Value);

                IEnumerable<CiivaModelRelationship> ciivaModelRelationships= 
                    ciivaSupplierManager.BuildModelRelationships(
                    response.ManufacturerComponents.Select(m => new PartIdentifierWithManufacturerComponentDetail{ Details = m }),
                    request.Options,
                    suppliedItemInStockOnly);
                
                // Each relationship becomes exactly one CiivaSupplierItem.
                List<PartItem> parts = ciivaModelRelationships.Select(relationshipModel => 
                    new CiivaSupplierItem(relationshipModel, preference.Value))
                    .Cast<PartItem>().ToList();

                result.IsSuccess = true;
                result.PartItems = parts;                
                // TotalNumber is the service's total across all pages, not the count on this page.
                result.TotalNumber = response.Total;
                // Offset becomes the start of the next page: with Start 20 and 10 components
                // returned it is 30. It counts components returned, not part items built.
                result.Offset = manufacturerRequest.Start + response.ManufacturerComponents.Count;                
            }
            catch (Exception ex)
            {
                result.IsSuccess = false;
                result.ErrorMessage = ex.Message;
            }
            return new List<PartSearchResult> { result };            
        }                
        
        public IEnumerable<PartSearchResult> SearchBySupplierPartNumber(SupplierSearchRequest request)
        {
            var result = new PartSearchResult
            {
                PartSourceName = CiivaPartSourceName,
                PartSourceGuid = partSourceGuid,
            };

            try
            {
                var includes = new List<string>();
                // Each requested option adds one include token, so data the caller did not ask for
                // is not fetched; a null Options list throws here and is reported as a failed
                // result.
                if (request.Options.Contains(Constatnts.OptionIncludeManufacturDocuments))
                {
                    includes.Add("datasheets");
                }
                if (request.Options.Contains(Constatnts.OptionIncludeSupplierPrices))
                {
                    includes.Add("prices");
                }
                if (request.Options.Contains(Constatnts.OptionIncludeSupplierStocks))
                {
                    includes.Add("stocks");
                }
                var ciivaClient = CreateCiivaClient();
                // Exact match on the supplier part number, capped at 99 pairs in one call with no
                // paging.
                var searchRequest = new RequestSupplierComponentsByPartNumberForAltium
                {
                    SupplierPartNumber = request.SearchValue,
                    SupplierName = request.SupplierName,
                    Limit = 99,
                    Include = includes,
                    ExactMatch = true
                };
                List<ComponentManufactureSupplierPair> pairs = ciivaClient.GetSupplierComponentsByPartNumberForAltiumRequest(searchRequest);

                // When no pairs come back, the result is returned without IsSuccess, PartItems or
                // TotalNumber being set here.
                if (pairs.Any())
                {
                    // Each pair becomes its own relationship holding exactly one supplier
                    // component, built directly rather than through CiivaSupplierManager.
                    List<CiivaModelRelationship> ciivaModelRelationships = pairs.Select(pair => new CiivaModelRelationship(request.Options, new List<AltiumSupplierComponent> { pair.SupplierComponent }, new PartIdentifierWithManufacturerComponentDetail { Details = pair.ManufactureComponent })).ToList();

                    List<PartItem> parts = ciivaModelRelationships.Select(ciivaModelRelationship => new CiivaSupplierItem(ciivaModelRelationship, preference.Value)).Cast<PartItem>().ToList();
                    result.IsSuccess = true;
                    result.PartItems = parts;
                    result.TotalNumber = pairs.Count;
                    // Offset equals the pair count because the whole answer arrives in one call: 3
                    // pairs give TotalNumber 3 and Offset 3.
                    result.Offset = pairs.Count;
                }
            }            
            catch (Exception ex)
            {
                result.IsSuccess = false;
                result.ErrorMessage = ex.Message;
            }
            return new List<PartSearchResult> { result };            
        }

        public IEnumerable<PartSearchResult> SearchByManufacturerPartNumber(ManufacturerSearchRequest request)
        {
            var result = new PartSearchResult
            {
                PartSourceName = CiivaPartSourceName,
                PartSourceGuid = partSourceGuid,
            };

            try
            {
                var ciivaClient = CreateCiivaClient();
                // Exact match on manufacturer part number and name with extra info, capped at 99
                // in one unpaged call.
                var searchRequest = new RequestManufacturerComponentsByPartNumber
                {
                    ExactMatch = true,
                    ManufacturerPartNumber = request.SearchValue,
                    ManufacturerName = request.ManufacturerName,
                    ExtraInfo = true,
                    Limit = 99
                };
                List<ManufacturerComponentDetail> ciivaManufactureComponents = ciivaClient.GetManufacturerComponentsByPartNumber(searchRequest);

                CiivaSupplierManager ciivaSupplierManager = new CiivaSupplierManager(preference.Value);
                // The in-stock-only argument is always false here, so this search never filters by
                // stock.
                var ciivaModelRelationships = ciivaSupplierManager.BuildModelRelationships(ciivaManufactureComponents.Select(m=>new PartIdentifierWithManufacturerComponentDetail {Details=m}), request.Options, false);
                var parts = ciivaModelRelationships.Select(relationshipModel => new CiivaSupplierItem(relationshipModel, preference.Value)).Cast<PartItem>().ToList();                

                result.IsSuccess = true;
                result.PartItems = parts;
                // TotalNumber and Offset count the components the service returned, not the part
                // items built from them.
                result.TotalNumber = ciivaManufactureComponents.Count;
                result.Offset = ciivaManufactureComponents.Count;
            }            
            catch (Exception ex)
            {
                result.IsSuccess = false;
                result.ErrorMessage = ex.Message;
            }
            return new List<PartSearchResult> { result };            
        }

        public int GetTypeOfPartChoice()
        {
            return (int)PartChoiceType.Ciiva;
        }
                        
        public IEnumerable<PartItemResult> GetPartItemsByIdentifiers(IEnumerable<PartChoiceIdentifier> listOfIdentifier, List<string> options)   
        {
            var listOfPartItemResult = new List<PartItemResult>();
            // Materialized once because the identifiers are enumerated twice, once for fetching
            // and once for matching.
            var partIdentifiers = listOfIdentifier as IList<PartChoiceIdentifier> ?? listOfIdentifier.ToList();
            var detail = GetSupplierItemsByMultiplePartIdentifier(partIdentifiers, options).ToList();
            // Identifiers with no match are left out of the results instead of being marked as
            // failed.
            foreach (var identifier in partIdentifiers)
            {
                PartItemWithPartIdentifier part = null;
                // PartId takes precedence: an identifier with both a PartId and an MPN is matched
                // only by PartId, using an ordinal, case-sensitive compare against the id string
                // built from the component's numeric id.
                if (!string.IsNullOrEmpty(identifier.PartId))
                {
                    part = detail.FirstOrDefault(p => string.Equals(p.Identifier.PartId, identifier.PartId));
                }
                else if (!string.IsNullOrEmpty(identifier.Mpn)
                         && !string.IsNullOrEmpty(identifier.ManufacturerName))
                {
                    // MPN and manufacturer name are compared ignoring case, and FirstOrDefault
                    // takes the first match, so duplicate identifiers all receive the same item.
                    // An identifier with neither a PartId nor both MPN and manufacturer name never
                    // matches.
                    part = detail.FirstOrDefault(p => string.Equals(p.Identifier.Mpn, identifier.Mpn, StringComparison.OrdinalIgnoreCase)
                                                      && string.Equals(p.Identifier.ManufacturerName, identifier.ManufacturerName, StringComparison.OrdinalIgnoreCase));
                }
                if (part != null)
                {
                    listOfPartItemResult.Add(new PartItemResult { IsSuccess = true, Identifier= identifier, Result = part.Item});
                }
            }
            
            return listOfPartItemResult;
        }

        public List<Supplier> GetAllSuppliers()
        {
            return CiivaSettings.AllSuppliers;
        }

        internal static ICiivaClient CreateCiivaClient()
        {
            return CiivaClientFactory.Value;
        }
                        
        private IEnumerable<PartItemWithPartIdentifier> GetSupplierItemsByMultiplePartIdentifier(IEnumerable<PartChoiceIdentifier> listOfIdentifier, List<string> options)
        {            
            var listOfPartItem = new List<PartItemWithPartIdentifier>();
            var partIdentifiers = listOfIdentifier as IList<PartChoiceIdentifier> ?? listOfIdentifier.ToList();
            var listOfManufacturerComponentId = new List<long>();
            var listOfMpn = new List<PartChoiceIdentifier>();
            // Identifiers are split the same way GetPartItemsByIdentifiers matches them: a
            // non-empty PartId that parses as a long goes to the id lookup, one that does not
            // parse is dropped, and otherwise both MPN and manufacturer name are needed.
            foreach(var identifier in partIdentifiers)
            {
                if (!string.IsNullOrEmpty(identifier.PartId))
                {
                    long partId;
                    if (long.TryParse(identifier.PartId, out partId))
                    {
                        listOfManufacturerComponentId.Add(partId);
                    }
                }
                else if (!string.IsNullOrEmpty(identifier.Mpn) && !string.IsNullOrEmpty(identifier.ManufacturerName))
                {
                    listOfMpn.Add(identifier);
                }
            }

            // Tasks are created cold, so neither lookup starts before both are queued; an empty
            // group adds no task, and with both groups empty nothing is fetched and an empty list
            // is returned.
            var listOfAsyncTasks = new List<Task<IEnumerable<PartItemWithPartIdentifier>>>();
            if (listOfManufacturerComponentId.Any())
            {
                listOfAsyncTasks.Add(new Task<IEnumerable<PartItemWithPartIdentifier>>(() => GetPartItemByCiivaId(listOfManufacturerComponentId, options)));
            }
            if (listOfMpn.Any())
            {
                listOfAsyncTasks.Add(new Task<IEnumerable<PartItemWithPartIdentifier>>(() => GetPartItemByMpn(listOfMpn, options)));
            }
            
            try
            {
                // Started together on the default scheduler so the id lookup and the MPN lookup
                // run in parallel; WaitAll blocks until both finish.
                listOfAsyncTasks.ForEach(t => t.Start());
                Task.WaitAll(listOfAsyncTasks.ToArray());
                foreach (Task<IEnumerable<PartItemWithPartIdentifier>> t in listOfAsyncTasks)
                {
                    // Results are appended id lookups first, then MPN lookups. The id path returns
                    // a deferred sequence, so its CiivaSupplierItem objects are built here on the
                    // calling thread as they are appended.
                    listOfPartItem.AddRange(t.Result);
                }
            }
            catch (AggregateException ex)
            {
                // WaitAll wraps failures in AggregateException; only the first inner exception is
                // rethrown, so callers see the underlying exception type, and when both tasks fail
                // the second failure is not reported.
                throw ex.InnerException;
            }  
            return listOfPartItem;            
        }

        private IEnumerable<PartItemWithPartIdentifier> GetPartItemByCiivaId(IList<long> listOfComponentId, List<string> options)
        {
            // PartId is rebuilt from each returned component's numeric id so the ordinal PartId
            // comparison in GetPartItemsByIdentifiers can find it; id 12345 gives "12345".
            IEnumerable<ManufacturerComponentDetail> ciivaManufacturerComponents = CiivaSupplierManager.GetManufacturerComponentsById(listOfComponentId);
            var manufactureComponents = ciivaManufacturerComponents.Select(i => new PartIdentifierWithManufacturerComponentDetail
            {
                Details = i,
                Identifier = new PartIdentifier
                {
                    PartId = i.ManufacturerComponentId.ToString()
                }
            });
            return PartItemByManufacturerComponents(manufactureComponents, options);
        }        

        private IEnumerable<PartItemWithPartIdentifier> GetPartItemByMpn(List<PartChoiceIdentifier> listOfIdentifier, List<string> options)        
        {
            var listOfPartItem = new List<PartItemWithPartIdentifier>();
            ICiivaClient ciivaClient = CreateCiivaClient();
            // Identifiers go to the service in the groups produced by ChunkBy(25), one request per
            // group, and items from every group are appended in order.
            var identifierChunks = listOfIdentifier.ChunkBy(25);
            foreach (var identifierList in identifierChunks)
            {
                // Up to 5 candidates per query item are requested, but only the first of each is
                // used below.
                var searchRequest = new RequestMultipleManufacturerComponentsByPartNumber
                                        {
                                            ExactMatch = true,
                                            ExtraInfo = false,
                                            Limit = 5,
                                            HasModel = false,
                                            QueryItems =
                                                identifierList.Select(i =>
                                                                      new
                                                                          ManufacturerComponentByPartNumberQueryItem
                                                                          {
                                                                              ManufacturerName = i.ManufacturerName,
                                                                              ManufacturerPartNumber = i.Mpn
                                                                          }).ToList()
                                        };
                var result = ciivaClient.GetMultipleManufacturerComponentsByPartNumber(searchRequest);
                // Answers are matched to queries by position, so result[i] must belong to
                // identifierList[i]; a count mismatch throws and fails the whole lookup rather
                // than pairing answers with the wrong identifiers.
                if (identifierList.Count != result.Count)
                {
                    throw new Exception("Ciiva resuls not equal to request.");
                }
                var manufacturerComponents = new List<PartIdentifierWithManufacturerComponentDetail>();
                for(int i = 0; i < identifierList.Count; i++)
                {
                    // A null or empty answer means that identifier found nothing, and it is
                    // skipped.
                    if (result[i] != null && result[i].Any())
                    {
                        var component = result[i].First();
                        var query = identifierList[i];
                        // The identifier keeps the caller's manufacturer name and MPN, not the
                        // component's own, so the case-insensitive match in
                        // GetPartItemsByIdentifiers compares against the text that was asked for.
                        manufacturerComponents.Add(new PartIdentifierWithManufacturerComponentDetail
                                                       {
                                                           Details = component,
                                                           Identifier = new PartIdentifier
                                                                            {
                                                                                ManufacturerName = query.ManufacturerName,
                                                                                Mpn = query.Mpn
                                                                            }
                                                       });
                    }
                }
                // AddRange enumerates the deferred sequence at once, so these part items are built
                // inside the task.
                listOfPartItem.AddRange(PartItemByManufacturerComponents(manufacturerComponents, options));
            }
            return listOfPartItem;
        }
        
        private IEnumerable<PartItemWithPartIdentifier> PartItemByManufacturerComponents(IEnumerable<PartIdentifierWithManufacturerComponentDetail> manufacturerComponents, List<string> options)
        {
            // A new supplier manager is made on each call from the cached preferences.
            var ciivaSupplierManager = new CiivaSupplierManager(preference.Value);
            var ciivaModelRelationships = ciivaSupplierManager.BuildModelRelationships(manufacturerComponents, options, false);
            // The Select is deferred: CiivaSupplierItem objects are built only when the sequence
            // is enumerated, and each carries the identifier attached to its manufacturer
            // component.
            return ciivaModelRelationships
                .Select(relationshipModel => new PartItemWithPartIdentifier { Item = new CiivaSupplierItem(relationshipModel, preference.Value), Identifier = relationshipModel.ManufacturerComponent.Identifier});
        }        
    }
}
