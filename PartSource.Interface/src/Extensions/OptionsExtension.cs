/*
 * Option checks on an option list. The Include helpers ask whether a named option from Constatnts
 * is present, and GetOptionValue reads the text that follows a name prefix. All matching is
 * ordinal and ignores case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PartSource.Interface.Data;

namespace PartSource.Interface.Extensions
{
    public static class OptionsExtension
    {
        /// <summary>
        /// A null option throws and a null Options list gives false. An empty option string is
        /// accepted here, unlike in the sequence overload.
        /// </summary>
        public static bool AnyOption(this PartSearchRequest request, string option)
        {
            if (option == null) throw new ArgumentNullException("option");
            if (request.Options == null) return false;

            return request.Options.Any(o => option.Equals(o, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The Include helpers call the sequence overload, so a null options sequence gives false
        /// instead of throwing.
        /// </summary>
        public static bool IncludeManufacturDocuments(this IEnumerable<string> options)
        {
            return options.AnyOption(Constatnts.OptionIncludeManufacturDocuments);
        }

        public static bool IncludeManufacturParameters(this IEnumerable<string> options)
        {
            return options.AnyOption(Constatnts.OptionIncludeManufacturParameters);
        }

        public static bool IncludeSupplierParts(this IEnumerable<string> options)
        {
            return options.AnyOption(Constatnts.OptionIncludeSupplierParts);
        }

        public static bool IncludeSupplierParameters(this IEnumerable<string> options)
        {
            return options.AnyOption(Constatnts.OptionIncludeSupplierParameters);
        }

        public static bool IncludeSupplierStocks(this IEnumerable<string> options)
        {
            return options.AnyOption(Constatnts.OptionIncludeSupplierStocks);
        }

        public static bool IncludeSupplierPrices(this IEnumerable<string> options)
        {
            return options.AnyOption(Constatnts.OptionIncludeSupplierPrices);
        }

        /// <summary>
        /// The null options check runs before the option check, so a null sequence with an empty
        /// option returns false instead of throwing.
        /// </summary>
        public static bool AnyOption(this IEnumerable<string> options, string option)
        {
            if (options == null) return false;
            if (string.IsNullOrEmpty(option)) throw new ArgumentNullException("option");

            // Matches the whole entry only. "includesupplierparts" matches IncludeSupplierParts,
            // but "IncludeSupplierParts=true" does not.
            return options.Any(o => option.Equals(o, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Returns the text after the option name, taken from the first non-empty entry that
        /// starts with the name, ignoring case. For example, option "Key=" with the entry "Key=42"
        /// returns "42". A null sequence or no hit returns null, and a null option throws.
        /// </summary>
        public static string GetOptionValue(this IEnumerable<string> options, string option)
        {
            if (option == null) throw new ArgumentNullException("option");
            if (options == null) return null;

            // Empty entries are skipped, and the first entry with the prefix wins, even when later
            // entries also match.
            var result = options.FirstOrDefault(o => !string.IsNullOrEmpty(o) && o.StartsWith(option, StringComparison.OrdinalIgnoreCase));
            if (string.IsNullOrEmpty(result)) return null;

            // An entry equal to the option name gives an empty string, not null. For example,
            // option "Key=" with the entry "Key=" returns "".
            return result.Substring(option.Length, result.Length - option.Length);
        }
    }
}
