/*
 * Holds a per-currency setting: a code, an enabled flag and a position. There are two kinds of
 * equality. CurrencyOrder itself compares only the code, ignoring case, so entries for the same
 * currency count as one whatever their Enabled and Order. CurrencyOrderComparer also requires
 * Order and Enabled to match, so it tells apart entries whose settings differ. Clone copies all
 * three properties into a new instance.
 */
using System;
using System.Collections.Generic;


namespace PartSource.Ciiva.Settings
{
    public class CurrencyOrder : ICloneable
    {
        public string CurrencyCode { get; set; }

        public bool Enabled { get; set; }

        public int Order { get; set; }

        public override int GetHashCode()
        {
            if (!string.IsNullOrEmpty(this.CurrencyCode))
            {
                // The hash ignores case as Equals does, so "usd" and "USD" hash alike.
                return StringComparer.OrdinalIgnoreCase.GetHashCode(this.CurrencyCode);
            }
            return 0;
        }

        public override bool Equals(object obj)
        {
            var currency = obj as CurrencyOrder;
            if (currency == null)
            {
                return false;
            }

            // A null code and an empty code count as equal here, and both hash to 0 above.
            if (string.IsNullOrEmpty(currency.CurrencyCode) && string.IsNullOrEmpty(this.CurrencyCode))
            {
                return true;
            }
            
            return string.Equals(this.CurrencyCode, currency.CurrencyCode, StringComparison.OrdinalIgnoreCase);
        }

        public object Clone()
        {
            return  new CurrencyOrder()
                    {
                        CurrencyCode = CurrencyCode,
                        Enabled = Enabled,
                        Order = Order
                    };
        }
    }

    internal class CurrencyOrderComparer : IEqualityComparer<CurrencyOrder>
    {
        public bool Equals(CurrencyOrder x, CurrencyOrder y)
        {
            // Two nulls are unequal here. Because string.Equals treats null and empty as
            // different, a null code and an empty code are also unequal here, though
            // CurrencyOrder.Equals calls them equal.
            if (x == null || y == null)
            {
                return false;
            }

            return string.Equals(x.CurrencyCode, y.CurrencyCode, StringComparison.OrdinalIgnoreCase) &&
                   x.Order == y.Order &&
                   x.Enabled == y.Enabled;
        }

        public int GetHashCode(CurrencyOrder obj)
        {
            if (obj == null)
            {
                return 0;
            }

            // Null and empty codes all hash to 0; equal entries still hash alike because Equals
            // requires matching codes.
            if (string.IsNullOrEmpty(obj.CurrencyCode))
            {
                return 0;
            }

            // Hash covers code, ignoring case as Equals does, and order but not Enabled, which only
            // makes entries that differ by Enabled collide.
            return Tuple.Create(StringComparer.OrdinalIgnoreCase.GetHashCode(obj.CurrencyCode), obj.Order).GetHashCode();
        }
    }
}
