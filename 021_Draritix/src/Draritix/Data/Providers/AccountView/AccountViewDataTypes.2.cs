using System;
using Draritix.Basics;
using Draritix.Data.Trace;

namespace Draritix.Data.Providers.AccountView
{
    /// <summary>
    /// Identifiers of AccountView data types (according to AccountView) mapped to .NET and database equivalents.
    /// Stuff seems fixed except for integer.
    /// </summary>
    public static class AccountViewDataTypes
    {
        public const string Amount = "B";
        public const string String = "C";
        public const string Date = "D";
        public const string Float = "F";
        public const string Integer = "I";
        public const string Boolean = "L";
        public const string Memo = "M";

        /// <summary>
        /// Alias for Float (A&V documentatie), Int32 (via AdHoc+) oft BigInt (A&V meta data exchange).
        /// </summary>
        public const string Numeric = "N";

        public const string DateTime = "T";
        public const string Currency = "Y";

        /// <summary>
        /// Returns the .NET data type belonging to an AccountView data type.
        /// </summary>
        /// <param name="owner">Owner of this instance for .NET CORE purposes.</param>
        /// <param name="executionOptions">Options for mutation in the execution of this request.</param>
        /// <param name="accountViewDataType">AccountView data type to find the .NET equivalent for.</param>
        /// <param name="tableName">Name of the table for diagnostics.</param>
        /// <param name="fieldName">Name of the field for diagnostics.</param>
        /// <returns>.NET data type for the specified AccountView data type.</returns>
        public static string AccountViewDataTypeToDotnetDataType(GlobalState owner, ExecutionOptions executionOptions, string accountViewDataType, string tableName, string fieldName)
        {
            switch (accountViewDataType)
            {
                case Amount:
                    return "decimal";
                case String:
                    return "string";
                case Date:
                    return "datetime";
                case Float:
                    return "decimal";
                case Integer:
                    // The .NET type is int32, while the database type for Integer is numeric, so
                    // the two mappings differ for this code.
                    return "int32";
                case Boolean:
                    return "boolean";
                case Memo:
                    return "string";
                // Mapped to decimal because Numeric may carry fractional values or integers wider
                // than 32 bits, and decimal holds both. For example, a Numeric value of 12.5 and
                // one of 5000000000 both fit without loss.
                case Numeric:
                    return "decimal";
                case DateTime:
                    return "datetime";
                case Currency:
                    return "decimal";
                default:
                    // Matching is ordinal and case-sensitive, so a lowercase "b" or a null code
                    // lands here too. The column is then read as text rather than rejected, and
                    // only the trace entry records the unknown code.
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Can't find database data type for AccountView data type '{accountViewDataType}', table name '{tableName}', field name '{fieldName}'.", "itgenave001");

                    return "string";
            }
        }

        /// <summary>
        /// Returns the database data type belonging to an AccountView data type.
        /// </summary>
        /// <param name="owner">Owner of this instance for .NET CORE purposes.</param>
        /// <param name="executionOptions">Options for mutation in the execution of this request.</param>
        /// <param name="accountViewDataType">AccountView data type to find the database equivalent for.</param>
        /// <param name="fieldName">Name of the field for diagnostics.</param>
        /// <param name="tableName">Name of the table for diagnostics.</param>
        /// <returns>Database data type for the specified AccountView data type.</returns>
        public static string AccountViewDataTypeToDatabaseDataType(GlobalState owner, ExecutionOptions executionOptions, string accountViewDataType, string fieldName=null, string tableName=null)
        {
            switch (accountViewDataType)
            {
                case Amount:
                    return "numeric";
                case String:
                    return "varchar2";
                case Date:
                    return "datetime";
                case Float:
                    return "numeric";
                case Integer:
                    return "numeric";
                case Boolean:
                    return "bit";
                case Memo:
                    return "varchar2";
                case Numeric:
                    return "numeric";
                case DateTime:
                    return "datetime";
                case Currency:
                    return "numeric";
                default:
                    // Unknown codes fall back to varchar2, matching the string fallback of the
                    // .NET mapping, so both types of a column stay textual together.
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Can't find database data type for AccountView data type '{accountViewDataType}', table name '{tableName}', field name '{fieldName}'.", "itgenave002");

                    return "varchar2";
            }
        }

        /// <summary>
        /// Returns whether the A&V data type is a numeric or a different one.
        /// </summary>
        /// <param name="owner">Owner of this instance for .NET CORE purposes.</param>
        /// <param name="executionOptions">Options for mutation in the execution of this request.</param>
        /// <param name="accountViewDataType">A&V data type to check.</param>
        /// <returns>True if numeric, false if otherwise.</returns>
        public static bool IsNumericDataType(GlobalState owner, ExecutionOptions executionOptions, string accountViewDataType)
        {
            // Boolean, Date and DateTime are neither numeric nor text, so a false result here does
            // not mean the type is text.
            switch (accountViewDataType)
            {
                case Amount:
                    return true;
                case Float:
                    return true;
                case Integer:
                    return true;
                case Numeric:
                    return true;
                case Currency:
                    return true;
                case String:
                    return false;
                case Date:
                    return false;
                case Boolean:
                    return false;
                case Memo:
                    return false;
                case DateTime:
                    return false;
                default:
                    // An unknown code returns false here and in IsTextDataType, even though both
                    // type mappings treat it as text.
                    DraritixTrace.WriteLine(owner, executionOptions,
                        "Can't find database data type for AccountView data type '" + accountViewDataType +
                        "'.", "itgenave003");

                    return false;
            }
        }

        /// <summary>
        /// Returns whether the Account/View data type is a text.
        /// </summary>
        /// <param name="owner">Owner of this instance for .NET CORE purposes.</param>
        /// <param name="executionOptions">Options for mutation in the execution of this request.</param>
        /// <param name="accountViewDataType">A&V data type to check.</param>
        /// <returns>True if text, false if otherwise.</returns>
        public static bool IsTextDataType(GlobalState owner, ExecutionOptions executionOptions, string accountViewDataType)
        {
            switch (accountViewDataType)
            {
                case Amount:
                    return false;
                case Float:
                    return false;
                case Integer:
                    return false;
                case Numeric:
                    return false;
                case String:
                    return true;
                case Date:
                    return false;
                case Boolean:
                    return false;
                case Memo:
                    return true;
                case DateTime:
                    return false;
                case Currency:
                    return false;
                default:
                    DraritixTrace.WriteLine(owner, executionOptions,
                        "Can't find database data type for AccountView data type '" + accountViewDataType +
                        "'.", "itgenave004");

                    return false;
            }
        }
    }
}
