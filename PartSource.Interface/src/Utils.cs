/*
 * Helpers for packing strings into quoted, dot-joined text, unpacking two parts from such text,
 * and testing whether a string or a type is numeric.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace PartSource.Interface
{
    public static class Utils
    {
        public static string EscapingStrings(IEnumerable<string> strings)
        {
            // Wraps each item in double quotes with no escaping of inner quotes, so ["a","b"]
            // gives "a"."b".
            return string.Join(".", strings.Select(s => string.Format("\"{0}\"", s)));
        }

        public static IEnumerable<string> DeEscapingStrings(string escapedString)
        {
            // Splits text of the form "X"."Y" into X and Y. The groups are lazy, so for
            // "a"."b"."c" the first part is a and the second is b"."c. The first alternative lets
            // X itself be a quoted pair, so ""a"."b""."c"" gives "a"."b" and c.
            var match = Regex.Match(escapedString, "^\"(\".*?\".\".*?\"|.*?)\"\\.\"(.*?)\"$");
            var strings = new List<string>(match.Groups.Count - 1);

            for (var i = 1; i < match.Groups.Count; i++)
            {
                strings.Add(match.Groups[i].Value);
            }

            return strings;
        }

        public static bool IsNumeric(string value)
        {
            long longValue;
            var isNumeric = long.TryParse(value, out longValue);
            if (!isNumeric)
            {
                double doubleValue;
                // Falls back to double, so "1.5" and "1e3" count as numeric. Both parses use the
                // current culture.
                isNumeric = double.TryParse(value, out doubleValue);
            }
            return isNumeric;
        }

        public static bool IsNumericType(Type type)
        {
            if (type == null)
            {
                return false;
            }

            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                case TypeCode.Decimal:
                case TypeCode.Double:
                case TypeCode.Single:
                    return true;
                // A Nullable<T> of a numeric type, such as int?, counts as numeric.
                case TypeCode.Object:
                    return (type.IsGenericType
                            && type.GetGenericTypeDefinition() == typeof(Nullable<>)
                            && IsNumericType(Nullable.GetUnderlyingType(type)));
                default:
                    return false;
            }
        }
    }
}
