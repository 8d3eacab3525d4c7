using System;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Format;
using Draritix.Data.Trace;

namespace Draritix.Data.Providers.AccountView
{
    /// <summary>
    /// Database column for AccountView extensions.
    /// </summary>
    public class AccountViewDatabaseColumn : DatabaseColumn
    {
        /// <summary>
        /// Holds the per-row value callback for this column. It is assigned once in the constructor
        /// and is null when no getValue argument is given, because the parameter defaults to null.
        /// Columns built without a callback still carry their full metadata; only row value
        /// retrieval depends on this field.
        /// </summary>
        private readonly AccountViewGetValueDelegate _getValue;

        /// <summary>
        /// Initialises a new instance of the database column for AccountView.
        /// </summary>
        /// <param name="owner">Owner of this instance for .NET CORE purposes.</param>
        /// <param name="executionOptions">Options for mutation in the execution of this request.</param>
        /// <param name="position">Position of the data item, for instance the column index.</param>
        /// <param name="columnName">Name of the data column.</param>
        /// <param name="dotnetDataType">Type of the data column in .NET format.</param>
        /// <param name="databaseDataType">Type of the database column using the typically used database storage format.</param>
        /// <param name="maximumLengthCharacters">Maximum number of characters, for text values only.</param>
        /// <param name="fetchByDefault">Indication of the column should be fetched by default.</param>
        /// <param name="documentation">Documentation for this data item.</param>
        /// <param name="example">Example value for this data item.</param>
        /// <param name="displayControl">Default control in presentations.</param>
        /// <param name="precision">Maximum precision.</param>
        /// <param name="scale">Numeric scale.</param>
        /// <param name="labelSingular">Displayed label in singular. Example: Customer.</param>
        /// <param name="labelPlural">Displayed label in plural. Example: Customers.</param>
        /// <param name="labelSingularPrefix">Displayed prefix for the singular label. Example: A singular customer would be 'The Enterprise rocket'.</param>
        /// <param name="labelSingularPostfix">Displayed postfix for the singular label.</param>
        /// <param name="labelPluralPrefix">Displayed prefix for the plural label.</param>
        /// <param name="labelPluralPostfix">Displayed postfix for the plural label. Example: Plural customers would be 'Rocket Inc' and 'Enterprise NL'.</param>
        /// <param name="nullable">Indication the data item may have NULL as the value.</param>
        /// <param name="derivedValue">Indication it's a derived value, f.e. through a formula.</param>
        /// <param name="influencesInsert">Indication it's influencing an insert operation.</param>
        /// <param name="userChangeable">Indication the value can be changed by the end user.</param>
        /// <param name="labelHeading">Label showing in the column header normally.</param>
        /// <param name="displayOrder">The order of displaying in pages.</param>
        /// <param name="displayLengthAverage">The average length of display in pages.</param>
        /// <param name="displayLengthSD">The standard deviation of the display length in pages.</param>
        /// <param name="displayInFilter">Indication it should be displayed in the filter pages.</param>
        /// <param name="displayInLOV">Indication it should be displayed in List of Values pages.</param>
        /// <param name="displayInRecord">Indication it should be displayed in record pages.</param>
        /// <param name="displayInResults">Indication it should be displayed in result pages.</param>
        /// <param name="checkSpelling">Indication it should be checked for by a spelling checker. False for data, true for text.</param>
        /// <param name="canFilterServerSide">Indication it's supported to server-side filtering in the local database.</param>
        /// <param name="minimumLengthCharacters">Minimum number of characters, for text values only. Example: Fill first 12 positions with zeroes for employee numbers minimum.</param>
        /// <param name="minimumLengthPadding">Position of filling characters in minimum-length compliance.</param>
        /// <param name="sourcePath">Path to the source information of the column.</param>
        /// <param name="origin">Origin of the information.</param>
        /// <param name="getValue">Callback function to get the value for a row.</param>
        public AccountViewDatabaseColumn(GlobalState owner, ExecutionOptions executionOptions, int position, string columnName, string dotnetDataType, string databaseDataType,
            int? maximumLengthCharacters = null, bool fetchByDefault = false, string documentation = null, string example = null, string displayControl = null, short? precision = null, short? scale = null, 
            string labelSingular = null, string labelPlural = null, string labelSingularPrefix = null, string labelSingularPostfix = null, string labelPluralPrefix = null, string labelPluralPostfix = null,
            bool? nullable = null, bool derivedValue = false, bool influencesInsert = false, bool userChangeable = false,
            string labelHeading = null, int? displayOrder = null, int? displayLengthAverage = null, int? displayLengthSD = null, bool displayInFilter = false, bool displayInLOV = false,
            bool displayInRecord = false, bool displayInResults = false,
            bool checkSpelling =false, bool canFilterServerSide = false,
            int minimumLengthCharacters = 0, TextPadding minimumLengthPadding = TextPadding.Left, string sourcePath = null, string origin = null, AccountViewGetValueDelegate getValue = null)
        : base (owner, executionOptions, position, columnName, dotnetDataType, databaseDataType, maximumLengthCharacters, fetchByDefault,
            documentation, example, displayControl, precision, scale, labelSingular, labelPlural, labelSingularPrefix, labelSingularPostfix, labelPluralPrefix, labelPluralPostfix,
            nullable, derivedValue, influencesInsert, userChangeable, labelHeading, displayOrder, displayLengthAverage, displayLengthSD,
            displayInFilter, displayInLOV, displayInRecord, displayInResults, checkSpelling, canFilterServerSide,
            minimumLengthCharacters, minimumLengthPadding, sourcePath, origin)
        {
            // Set only after the base constructor has run, so nothing in DatabaseColumn's
            // initialisation can see the callback. Every other argument goes to the base in the
            // same order as declared here, so adding a parameter means keeping both lists aligned.
            _getValue = getValue;
        }

        /// <summary>
        /// Read-only after construction: the callback cannot be swapped per query or per row. It is
        /// null whenever the caller passed no getValue, so every caller must check for null before
        /// invoking it rather than assume each column can produce a value.
        /// </summary>
        public AccountViewGetValueDelegate GetValue => _getValue;
    }
}
