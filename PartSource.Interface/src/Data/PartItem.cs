using System;
using System.Collections.Generic;
using System.Linq;
using PartSource.Interface.Data;

namespace PartSource.Interface.Data
{
    /// <summary>
    /// Catalogue part with its documents and supplier offers.
    /// </summary>
    public class PartItem : ICloneable
    {
        public string PartId { get; set; }

        public string ManufacturerName { get; set; }

        public string Mpn { get; set; }

        public string Description { get; set; }

        public string Category { get; set; }

        public string ProductPhotoUrl { get; set; }

        public IEnumerable<string> DocumentItems { get; set; }

        public IEnumerable<ParameterItem> ParameterItems { get; set; }

        public IEnumerable<SupplierItem> SupplierItems { get; set; }

        /// <summary>
        /// DocumentItems is copied into a new list, and each ParameterItem is cloned. Each
        /// SupplierItem is cloned, so its price, stock and parameter lists are not shared with the
        /// original. A null collection stays null.
        /// </summary>
        public object Clone()
        {
            return new PartItem()
            {
                PartId = PartId,
                ManufacturerName = ManufacturerName,
                Mpn = Mpn,
                Description = Description,
                Category = Category,
                ProductPhotoUrl = ProductPhotoUrl,
                DocumentItems = DocumentItems == null ? null : new List<string>(DocumentItems),
                ParameterItems = ParameterItems == null ? null : new List<ParameterItem>(ParameterItems.Select(p => (ParameterItem)p.Clone())),
                SupplierItems = SupplierItems == null ? null : new List<SupplierItem>(SupplierItems.Select(p => (SupplierItem)p.Clone()))
            };
        }
    }
}
