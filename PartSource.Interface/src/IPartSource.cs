using System.Collections.Generic;
using PartSource.Interface.Data;

namespace PartSource.Interface
{
    /// <summary>
    /// Contract for a catalogue that parts can be searched in and resolved from by identifier.
    /// </summary>
    public interface IPartSource
    {
        /// <summary>
        /// Gets the type of the part source.
        /// </summary>
        /// <value>
        /// The type of the part source.
        /// </value>
        int PartSourceType { get; }

        /// <summary>
        /// Gets the part source GUID.
        /// </summary>
        /// <value>
        /// The part source GUID.
        /// </value>
        string PartSourceGuid { get; }

        /// <summary>
        /// Gets the name of the part source.
        /// </summary>
        /// <value>
        /// The name of the part source.
        /// </value>
        string PartSourceName { get; }

        /// <summary>
        /// Searches for parts using the specified key word.
        /// </summary>
        /// <param name="request">The request.</param>
        IEnumerable<PartSearchResult> SearchByKeyWord(PartSearchRequest request);

        /// <summary>
        /// Searches for parts using the specified supplier part number.
        /// </summary>
        /// <param name="request">The request.</param>
        IEnumerable<PartSearchResult> SearchBySupplierPartNumber(SupplierSearchRequest request);

        /// <summary>
        /// Searches for parts using the specified manufacturer part number.
        /// </summary>
        /// <param name="request">The request.</param>
        IEnumerable<PartSearchResult> SearchByManufacturerPartNumber(ManufacturerSearchRequest request);

        /// <summary>
        /// Gets the right type for its refered part source when creating a part choice.
        /// </summary>
        int GetTypeOfPartChoice();

        /// <summary>
        /// Gets the part items.
        /// </summary>
        IEnumerable<PartItemResult> GetPartItemsByIdentifiers(IEnumerable<PartChoiceIdentifier> listOfIdentifier, List<string> options);
    }
}
