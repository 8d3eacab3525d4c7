/*
 * Maps OData EDM primitive type names, with or without an "Edm." prefix, to lowercase type names
 * for .NET or for a database. Both public converters strip the prefix through a shared cached
 * helper, lowercase the rest, and switch over the same string constants, which act as input keys
 * and as returned names. Unknown names give null in the .NET mapping, while the database mapping
 * traces them and falls back to "varchar2".
 */
using System;
using System.Collections.Concurrent;

using Draritix.Basics;

namespace Draritix.Data.Providers.OData
{
    /// <summary>
    /// Datatypes supported in the OData version 4 protocol.
    ///
    /// Source http://docs.oasis-open.org/odata/odata/v4.0/os/part3-csdl/odata-v4.0-os-part3-csdl.html
    /// </summary>
    public class EdmDataType
    {
        /// <summary>
        /// The constants are lowercase so they match the lowercased input in both switches. They
        /// are also returned as target names, so changing one alters both what is matched and what
        /// is produced.
        /// </summary>
        public const string Byte = "byte";
        public const string ByteArray = "byte[]";
        public const string Time = "time";
        public const string Date = "date";
        public const string DateTimeOffset = "datetimeoffset";
        public const string Decimal = "decimal";
        public const string SByte = "sbyte";
        public const string Single = "single";
        public const string Boolean = "boolean";
        public const string Binary = "binary";
        public const string Guid = "guid";
        public const string String = "string";
        public const string Double = "double";
        public const string DateTime = "datetime";
        public const string Int16 = "int16";
        public const string Int32 = "int32";
        public const string Int64 = "int64";

        /// <summary>
        /// Caches the stripped name for each full prefixed input, for example "Edm.Int32" to
        /// "Int32". Being concurrent, it can be shared by callers on several threads.
        /// </summary>
        private static ConcurrentDictionary<string, string> stripEdmNamespaceMap = new ConcurrentDictionary<string, string>();

        /// <summary>Convert an ODATA EDM data type to a .NET data type.
        /// </summary>
        /// <param name="edmDataType">Type of the edm data.</param>
        /// <returns>System.String.</returns>
        public static string EdmDataTypeToDotnetDataType(string edmDataType)
        {
            // Null or empty input returns null before the prefix helper runs, because calling
            // StartsWith on null would throw.
            if (string.IsNullOrEmpty(edmDataType))
            {
                return null;
            }

            edmDataType = StripEdmNamespaceFromEdmDataType(edmDataType);

            // Matching is case-insensitive after stripping: "Edm.Int32" becomes "Int32", then
            // "int32", and "int32" is returned. Byte widens to int16, and date, time and timeofday
            // all become datetime.
            switch (edmDataType.ToLowerInvariant())
            {
                case Binary:
                    return ByteArray;
                case Boolean:
                    return Boolean;
                case Byte:
                    return Int16;
                case ByteArray:
                    return ByteArray;
                case Date:
                    return DateTime;
                case DateTime:
                    return DateTime;
                case Decimal:
                    return Decimal;
                case Double:
                    return Double;
                case Single:
                    return "float";
                case Guid:
                    return Guid;
                case Int16:
                    return Int16;
                case Int32:
                    return Int32;
                case Int64:
                    return Int64;
                case SByte:
                    return SByte;
                case String:
                    return String;
                case Time:
                    return DateTime;
                case DateTimeOffset:
                    return DateTimeOffset;
                case "timeofday":
                    return DateTime;
                case "duration":
                    return "timespan";
                case "stream":
                    // stream has no .NET type here and returns null, as does any unlisted name.
                    return null;
                default: return null;
            }
        }

        private static string StripEdmNamespaceFromEdmDataType(string edmDataType)
        {
            // The prefix check is case-sensitive, so "edm.String" keeps its prefix and reaches the
            // default branch of both converters.
            string StripEdmNamespace(string edmDataTypeWithEdmPrefix) => edmDataTypeWithEdmPrefix.Substring("Edm.".Length);

            return edmDataType.StartsWith("Edm.")
                   ? stripEdmNamespaceMap.GetOrAdd(edmDataType, StripEdmNamespace)
                   : edmDataType;
        }

        // Entry point for data type conversion to a database data type.
        public static string EdmDataTypeToDatabaseDataType(GlobalState owner, ExecutionOptions executionOptions, string edmDataType, string name, string url)
        {
            // owner, executionOptions, name and url are used only by the trace in the default
            // branch.
            if (string.IsNullOrEmpty(edmDataType))
            {
                return null;
            }

            edmDataType = StripEdmNamespaceFromEdmDataType(edmDataType);

            switch (edmDataType.ToLowerInvariant())
            {
                // binary and byte[] map to blob, boolean to char, and single and sbyte widen to
                // double and int16. timeofday, duration and stream are not listed, so they reach
                // the default.
                case Binary:
                    return "blob";
                case Boolean:
                    return "char";
                case Byte:
                    return Int16;
                case ByteArray:
                    return "blob";
                case Date:
                    return DateTime;
                case DateTime:
                    return DateTime;
                case Decimal:
                    return Decimal;
                case Double:
                    return Double;
                case Single:
                    return Double;
                case Guid:
                    return Guid;
                case Int16:
                    return Int16;
                case Int32:
                    return Int32;
                case Int64:
                    return Int64;
                case SByte:
                    return Int16;
                case String:
                    return "varchar2";
                case Time:
                    return Time;
                case DateTimeOffset:
                    return DateTimeOffset;
                default:
                    // The URL is passed through HttpHelper.AnonymizeUrl before tracing. An unknown
                    // type is then stored as varchar2 instead of failing.
                    DraritixTrace.WriteLine(owner, executionOptions, $"Can't find data type for EDM data type '{edmDataType}', name '{name}', URL '{HttpHelper.AnonymizeUrl(owner, executionOptions, url, false)}'.", "itgenede001");
                    return "varchar2";
            }
        }
    }
}
