/*
 * Value types for a part's parameters, price breaks, stock and supplier offers, each of which can
 * make a deep copy through Clone. SupplierItem.Clone rebuilds its price, stock and parameter lists
 * by cloning each element, so the copy shares no list or element object with the source. String
 * fields are copied by reference, which is harmless because strings cannot change. A null list
 * stays null in the copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PartSource.Interface.Data
{
    public class ParameterItem : ICloneable
    {
        public string Name { get; set; }

        public string Value { get; set; }

        public string ValueUnit { get; set; }

        /// <summary>
        /// Copies the three strings into a new instance, since the type holds no other state.
        /// </summary>
        public object Clone()
        {
            return new ParameterItem()
            {
                Name = Name,
                Value = Value,
                ValueUnit = ValueUnit
            };
        }
    }

    public class PriceItem : ICloneable
    {
        public int BreakQuantity { get; set; }

        public decimal Price { get; set; }

        public object Clone()
        {
            return new PriceItem()
            {
                BreakQuantity = BreakQuantity,
                Price = Price,
            };
        }
    }

    public class StockItem : ICloneable
    {
        public string LocationName { get; set; }

        public decimal Quantity { get; set; }

        public object Clone()
        {
            return new StockItem()
            {
                LocationName = LocationName,
                Quantity = Quantity,
            };
        }
    }

    public class SupplierItem : ICloneable
    {
        public string SupplierName { get; set; }

        public string Sku { get; set; }

        public string SupplierUrl { get; set; }

        public string Currency { get; set; }

        public string LastUpdated { get; set; }

        public IEnumerable<PriceItem> PriceItems { get; set; }

        public IEnumerable<StockItem> StockItems { get; set; }

        public IEnumerable<ParameterItem> ParameterItems { get; set; }

        /// <summary>
        /// Because each Select is consumed by the List constructor, every element is cloned once,
        /// right here. Without the list, the clones would be made again on each later enumeration,
        /// and the copies would not stay the same objects.
        /// </summary>
        public object Clone()
        {
            return new SupplierItem()
            {
                SupplierName = SupplierName,
                Sku = Sku,
                SupplierUrl = SupplierUrl,
                Currency = Currency,
                LastUpdated = LastUpdated,
                PriceItems = PriceItems == null ? null : new List<PriceItem>(PriceItems.Select(p => (PriceItem)p.Clone())),
                StockItems = StockItems == null ? null : new List<StockItem>(StockItems.Select(p => (StockItem)p.Clone())),
                ParameterItems = ParameterItems == null ? null : new List<ParameterItem>(ParameterItems.Select(p => (ParameterItem)p.Clone()))
            };
        }
    }
}
