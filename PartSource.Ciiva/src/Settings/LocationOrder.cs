/*
 * Holds a per-location setting keyed by Id, which OrderCiivaSupplierByUserOrder matches to
 * LocationId, filters by Enabled and sorts by Order. Equals and GetHashCode use Id alone, so two
 * entries for one location are equal whatever their other values. LocationOrderComparer also
 * compares Order and Enabled but ignores LocationName, and returns false whenever an argument is
 * null.
 */
using System;
using System.Collections.Generic;

namespace PartSource.Ciiva.Settings
{ 
    public class LocationOrder : ICloneable
    {
        public int Id { get; set; }

        public string LocationName { get; set; }

        public bool Enabled { get; set; }

        public int Order { get; set; }

        public override bool Equals(object obj)
        {
            var loc = obj as LocationOrder;
            if (loc == null)
            {
                return false;
            }
            return loc.Id.Equals(Id);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public object Clone()
        {
            return  new LocationOrder()
                    {
                        Id = Id,
                        LocationName = LocationName, 
                        Enabled = Enabled, 
                        Order = Order
                    };
        }
    }

    public class LocationOrderComparer : IEqualityComparer<LocationOrder>
    {
        public bool Equals(LocationOrder x, LocationOrder y)
        {
            if (x == null || y == null)
            {
                return false;
            }

            return x.Id == y.Id &&
                   x.Order == y.Order &&
                   x.Enabled == y.Enabled;
        }

        public int GetHashCode(LocationOrder obj)
        {
            if (obj == null)
            {
                return 0;
            }

            // Enabled is left out of the hash, so entries that differ only in Enabled share a hash
            // but compare unequal.
            return Tuple.Create(obj.Id, obj.Order).GetHashCode();
        }
    }
}
