/*
 * Translates the single-letter AccountView field type codes into a C# type name, a SQL column
 * type, and yes-or-no answers for whether a code is numeric or textual. Each method is a separate
 * switch over the same constants, so none depends on another and they can be called in any order.
 * An unknown code, including null, goes to the default branch, where it is written to
 * DraritixTrace and a fallback answer is returned instead of throwing.
 */
using System;

using Draritix.Basics;

namespace Draritix.Data.Windows.Providers.AccountView
{
    /// <summary>
    /// AccountView data type conversion.
    /// </summary>
    public static class
        AccountViewDataTypes
    {
        /// <summary>
        /// Type codes are single uppercase letters, and the switches compare them exactly and
        /// case-sensitively, so a lowercase "b" counts as unknown.
        /// </summary>
        public const string Amount   = "B";
        public const string String   = "C";
        public const string Date     = "D";
        public const string Float    = "F";
        public const string Integer  = "I";
        public const string Boolean  = "L";
        public const string Memo     = "M";
        public const string Numeric  = "N";
        public const string DateTime = "T";
        public const string Currency = "Y";

        public static string
            AccountViewDataTypeToDotnetDataType(GlobalState owner, ExecutionOptions executionOptions,
                string accountViewDataType, string tableName, string fieldName)
        {
            // Currency, Numeric, Amount and Float all map to decimal, so Float gives decimal
            // rather than double.
            switch (accountViewDataType)
            {
                case Integer:
                    return "int";
                case DateTime:
                    return "DateTime";
                case Date:
                    return "DateTime";
                case Memo:
                    return "string";
                case Boolean:
                    return "bool";
                case Currency:
                    return "decimal";
                case Numeric:
                    return "decimal";
                case Amount:
                    return "decimal";
                case Float:
                    return "decimal";
                case String:
                    return "string";
                default:
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Accountview data type {accountViewDataType} for {tableName}.{fieldName} is unknown");

                    // An unknown code falls back to "string", and the trace names the code's table
                    // and field as table.field.
                    return "string";
            }
        }

        /// <summary>
        /// fieldName comes before tableName here, the reverse of the .NET mapping. Both are
        /// optional, and a null one appears empty in the trace, as in "for .".
        /// </summary>
        public static string
            AccountViewDataTypeToDatabaseDataType(GlobalState owner, ExecutionOptions executionOptions,
                string accountViewDataType, string fieldName = null, string tableName = null)
        {
            // Decimal(15,3) keeps 15 digits with 3 after the point, so at most 12 before it.
            // Integer and Boolean codes also get this type, so an Integer 42 is stored as 42.000.
            switch (accountViewDataType)
            {
                case Integer:
                    return "Decimal(15,3)";
                case DateTime:
                    return "DateTime";
                case Date:
                    return "DateTime";
                case Memo:
                    return "nvarchar(max)";
                case Boolean:
                    return "Decimal(15,3)";
                case Currency:
                    return "Decimal(15,3)";
                case Numeric:
                    return "Decimal(15,3)";
                case Amount:
                    return "Decimal(15,3)";
                case Float:
                    return "Decimal(15,3)";
                case String:
                    return "nvarchar(max)";
                default:
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Accountview data type {accountViewDataType} for {tableName}.{fieldName} is unknown");

                    // Unknown codes fall back to Decimal(15,3) here, whereas the .NET mapping
                    // falls back to "string".
                    return "Decimal(15,3)";
            }
        }

        /// <summary>
        /// Indicates whether the AccountViewDataType is numeric.
        ///
        /// The values are available in constants such as <see cref="Draritix.Data.Windows.Providers.AccountView.AccountViewDataTypes.Numeric"/>.
        /// </summary>
        /// <param name="owner">(#NODOC) Adapter to the engine.</param>
        /// <param name="executionOptions">(#NODOC) Execution options for the engine.</param>
        public static bool
            IsNumericDataType(GlobalState owner, ExecutionOptions executionOptions, string accountViewDataType)
        {
            // Boolean counts as non-numeric here even though its database type is Decimal(15,3).
            // Only Integer, Currency, Amount, Float and Numeric return true.
            switch (accountViewDataType)
            {
                case Integer:
                    return true;
                case DateTime:
                    return false;
                case Date:
                    return false;
                case Memo:
                    return false;
                case Boolean:
                    return false;
                case Currency:
                    return true;
                case Amount:
                    return true;
                case Float:
                    return true;
                case Numeric:
                    return true;
                case String:
                    return false;
                default:
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Accountview data type {accountViewDataType} is unknown");

                    // This trace, unlike the conversion methods, has no table or field to name.
                    return false;
            }
        }

        /// <summary>
        /// Indicates whether the AccountViewDataType is textual.
        ///
        /// The values are available in constants such as <see cref="Draritix.Data.Windows.Providers.AccountView.AccountViewDataTypes.String"/>.
        /// </summary>
        /// <param name="owner">(#NODOC) Adapter to the engine.</param>
        /// <param name="executionOptions">(#NODOC) Execution options for the engine.</param>
        public static bool
            IsTextDataType(GlobalState owner, ExecutionOptions executionOptions, string accountViewDataType)
        {
            // Only Memo and String are textual, so Date, DateTime and Boolean codes are neither
            // numeric nor textual.
            switch (accountViewDataType)
            {
                case Memo:
                    return true;
                case Boolean:
                    return false;
                case Currency:
                    return false;
                case Amount:
                    return false;
                case Float:
                    return false;
                case Numeric:
                    return false;
                case Integer:
                    return false;
                case DateTime:
                    return false;
                case Date:
                    return false;
                case String:
                    return true;
                default:
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Accountview data type {accountViewDataType} is unknown");

                    // An unknown code returns false here and also from IsNumericDataType, so it
                    // counts as neither numeric nor textual.
                    return false;
            }
        }
    }
}
