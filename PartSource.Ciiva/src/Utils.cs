/*
 * Decodes UTF-8 JSON bytes into a string without a leading byte-order mark, and copies currency
 * and location order lists element by element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PartSource.Ciiva.Settings;

namespace PartSource.Ciiva
{
    public static class Utils
    {
        /// <summary>
        /// The UTF-8 preamble as text, so the mark can be found after decoding.
        /// </summary>
        private static readonly string ByteOrderMarkUtf8 = Encoding.UTF8.GetString(Encoding.UTF8.GetPreamble());

        public static string ConvertToJsonString(byte[] json)
        {
            var s = Encoding.UTF8.GetString(json);

            // Ordinal comparison matches the mark exactly, and only one leading mark is removed.
            if (s.StartsWith(ByteOrderMarkUtf8, StringComparison.Ordinal))
            {
                s = s.Remove(0, ByteOrderMarkUtf8.Length);
            }

            return s;
        }

        /// <summary>
        /// A null list gives a new empty list, and each element is replaced by its Clone() result.
        /// </summary>
        public static List<CurrencyOrder> Clone(this List<CurrencyOrder> list)
        {
            if (list == null)
            {
                return new List<CurrencyOrder>();
            }
            
            return list.Select(c => (CurrencyOrder)c.Clone()).ToList();
        }
        
        
        /// <summary>
        /// Same null handling and per-element cloning as the currency overload.
        /// </summary>
        public static List<LocationOrder> Clone(this List<LocationOrder> list)
        {
            if (list == null)
                return new List<LocationOrder>();

            return list.Select(c => (LocationOrder)c.Clone()).ToList();
        }
    }
}
