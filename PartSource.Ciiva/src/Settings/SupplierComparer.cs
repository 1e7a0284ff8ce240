using System.Collections.Generic;
using Altium.Ciiva.Dto;

namespace PartSource.Ciiva.Settings
{
    /// <summary>
    /// Treats suppliers as equal when their SupId matches; two nulls are not equal.
    /// </summary>
    public class SupplierComparer : IEqualityComparer<Supplier>
    {
        public bool Equals(Supplier x, Supplier y)
        {
            if (x == null || y == null)
            {
                return false;
            }

            return x.SupId == y.SupId;
        }

        public int GetHashCode(Supplier obj)
        {
            if (obj == null)
            {
                return 0;
            }

            return obj.SupId.GetHashCode();
        }
    }
}
