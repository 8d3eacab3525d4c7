// AccountView data types.
// Reference: https://ecommerce.accountview.com/AccountViewRemoteObjectsPub/AccountViewRemoteObjectsService.asmx?op=GetFileDesc

using Draritix.Basics;
using System;

namespace Draritix.Data.Providers.AccountView {
    /// <summary>
    /// Data types which are known in AccountView.
    /// </summary>
    public static class AccountViewDataTypes {
        /// <summary>
        /// One-letter AccountView type codes. The switches below mix these constants with literals
        /// such as "D", "I" and "T". Changing a constant's value would not update the literal
        /// cases, so both must be edited together.
        /// </summary>
        public const string Amount = "B";
        public const string String = "C";
        public const string Date = "D";
        public const string Float = "F";
        public const string Integer = "I";
        public const string Boolean = "L";
        public const string Memo = "M";
        public const string Numeric = "N";
        public const string DateTime = "T";
        public const string Currency = "Y";

        /// <summary>
        /// Converts the AccountView-specific data type to a .NET data type.
        /// </summary>
        /// <param name="owner">GlobalState.</param>
        /// <param name="executionOptions">Statement execution options.</param>
        /// <param name="accountViewDataType">AccountView data type.</param>
        /// <param name="tableName">Table to which the record set belongs.</param>
        /// <param name="fieldName">Field to which the record set belongs.</param>
        /// <returns>Corresponding .NET data type.</returns>
        public static string AccountViewDataTypeToDotnetDataType(GlobalState owner, ExecutionOptions executionOptions, string accountViewDataType, string tableName, string fieldName) {
            // Returns lowercase .NET type names. A null or unknown code falls to the default
            // branch, which logs a warning and maps to "string"; no exception is thrown.
            string? cSharpType;

            switch (accountViewDataType) {
                case Amount: cSharpType = "decimal"; break;
                case String: cSharpType = "string"; break;
                case "D": cSharpType = "datetime"; break;
                case "F": cSharpType = "decimal"; break;
                case "I": cSharpType = "int32"; break;
                case "L": cSharpType = "boolean"; break;
                case Memo: cSharpType = "string"; break;
                case Numeric: cSharpType = "decimal"; break;
                case "T": cSharpType = "datetime"; break;
                case "Y": cSharpType = "decimal"; break;
                
                default:
                    DraritixTrace.WriteLine(owner, executionOptions, $"Can't find database data type for AccountView data type '{accountViewDataType}', table name '{tableName}', field name '{fieldName}'.", "itgenave001", LoggingLevel.Warning); cSharpType = "string";
                    break;
            }

            return cSharpType;
        }

        /// <summary>
        /// Converts AccountView-specific data properties to .NET ones.
        /// </summary>
        /// <param name="owner">GlobalState.</param>
        /// <param name="executionOptions">Statement execution options.</param>
        /// <param name="accountViewDataType">AccountView data type.</param>
        /// <param name="maxDataLength">Maximum length of the values.</param>
        /// <param name="decimals">Number of digits behing the decimal point.</param>
        /// <returns>Corresponding .NET data properties.</returns>
        public static (int?, short?, short?) GetDataTypeProperties(GlobalState owner, ExecutionOptions executionOptions, string accountViewDataType, int? maxDataLength, short? decimals) {
            // Returns (length, precision, scale). Numeric types get no length, text types get no
            // precision or scale, and every other type gets all three null.
            int? length;
            short? precision;
            short? scale;

            // For an unknown code, IsNumericDataType and then IsTextDataType each log a warning,
            // so one bad code produces two warnings and (null, null, null).
            if (IsNumericDataType(owner, executionOptions, accountViewDataType)) {
                switch (accountViewDataType) {
                    case Amount:
                    case Currency:
                        length = null;
                        // Amount and Currency are fixed at precision 19, scale 4, whatever the
                        // passed length and decimals.
                        precision = 19;
                        scale = 4;
                        break;

                    case "I":
                        length = null;
                        precision = 10;
                        scale = 0;
                        break;

                    case Numeric:
                    case "F":
                        length = null;
                        // The cast from int to short is unchecked by default, so a maxDataLength
                        // above 32767 wraps instead of throwing.
                        precision = (short?)maxDataLength;
                        scale = decimals;
                        break;

                    // Reached only if IsNumericDataType accepts a code not listed above.
                    default:
                        length = null;
                        precision = (short?)maxDataLength;
                        scale = decimals;
                        break;
                }

                // Example: Numeric with maxDataLength 12 and decimals null gives (null, 12, 0). If
                // maxDataLength is null, precision stays null and scale keeps whatever decimals
                // was, so (null, null, 2) can be returned.
                if (precision is not null && scale is null) {
                    // Empty values for a precision-aware allocation will otherwise be null, which is impossible because the scale must be set. Null doesn't fit anywhere.
                    scale = 0;
                }
            }
            else if (IsTextDataType(owner, executionOptions, accountViewDataType)) {
                // The length is passed through as given and may be null.
                length = maxDataLength; precision = null; scale = null;
            }
            else {
                length = null; precision = null; scale = null;
            }

            return (length, precision, scale);
        }

        /// <summary>
        /// Converts the AccountView-specific data type to a ODBC data type.
        /// </summary>
        /// <param name="owner">GlobalState.</param>
        /// <param name="executionOptions">Statement execution options.</param>
        /// <param name="accountViewDataType">AccountView data type.</param>
        /// <param name="fieldName">Field name to which the record set belongs.</param>
        /// <param name="tableName">Table name to which the record set belongs.</param>
        /// <returns>Corresponding ODBC data type.</returns>
        public static string AccountViewDataTypeToDatabaseDataType(GlobalState owner, ExecutionOptions executionOptions, string accountViewDataType, string fieldName, string tableName) {
            // Note the parameter order here is fieldName then tableName, the reverse of
            // AccountViewDataTypeToDotnetDataType. "I" maps to numeric, not an integer type. A
            // null or unknown code logs a warning and maps to "varchar2".
            string? cSharpType;

            switch (accountViewDataType) {
                case Amount: cSharpType = "numeric"; break;
                case String: cSharpType = "varchar2"; break;
                case "D": cSharpType = "datetime"; break;
                case "F": cSharpType = "numeric"; break;
                case "I": cSharpType = "numeric"; break;
                case Boolean: cSharpType = "bit"; break;
                case Memo: cSharpType = "varchar2"; break;
                case Numeric: cSharpType = "numeric"; break;
                case "T": cSharpType = "datetime"; break;
                case "Y": cSharpType = "numeric"; break;

                default:
                    DraritixTrace.WriteLine(owner, executionOptions, $"Can't find database data type for AccountView data type '{accountViewDataType}', table name '{tableName}', field name '{fieldName}'.", "itgenave002", LoggingLevel.Warning); cSharpType = "varchar2";
                    break;
            }

            return cSharpType;
        }

        /// <summary>
        /// Determines if the provide AccountView-specific data type is a numeric data type.
        /// </summary>
        /// <param name="owner">GlobalState.</param>
        /// <param name="executionOptions">Statement execution options.</param>
        /// <param name="accountViewDataType">AccountView data type.</param>
        /// <returns>True if a numeric data type.</returns>
        public static bool IsNumericDataType(GlobalState owner, ExecutionOptions executionOptions, string accountViewDataType) {
            // Every known code is listed in exactly one branch. A new code must be added here and
            // in IsTextDataType, or each call logs a warning and returns false.
            switch (accountViewDataType) {
                case Amount:
                case "F":
                case "I":
                case Numeric:
                case "Y":
                    return true;

                case String:
                case "D":
                case Boolean:
                case Memo:
                case "T":
                    return false;

                default:
                    DraritixTrace.WriteLine(owner, executionOptions, $"Can't find database data type for AccountView data type '{accountViewDataType}'.", "itgenave003", LoggingLevel.Warning); return false;
            }
        }

        /// <summary>
        /// Determines if the provided AccountView-specific data type is a textual data type.
        /// </summary>
        /// <param name="owner">GlobalState.</param>
        /// <param name="executionOptions">Statement execution options.</param>
        /// <param name="accountViewDataType">AccountView data type.</param>
        /// <returns>True if a textual data type.</returns>
        public static bool IsTextDataType(GlobalState owner, ExecutionOptions executionOptions, string accountViewDataType) {
            // Boolean, dates and numbers return false, so only String and Memo count as text.
            switch (accountViewDataType) {
                case Amount:
                case "D":
                case "F":
                case "I":
                case Boolean:
                case Numeric:
                case "T":
                case "Y":
                    return false;

                case String:
                case Memo:
                    return true;

                default:
                    DraritixTrace.WriteLine(owner, executionOptions, $"Can't find database data type for AccountView data type '{accountViewDataType}'.", "itgenave004", LoggingLevel.Warning); return false;
            }
        }
    }
}
