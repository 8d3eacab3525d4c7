using System;
using Draritix.Basics;


namespace Draritix.Data.Windows.Providers.AccountView
{
    /// <summary>
    /// A database column whose value is fetched by a delegate supplied per column, instead of only
    /// by reading the column by name.
    /// </summary>
    public class AccountViewDatabaseColumn : DatabaseColumn
    {
        /// <summary>
        /// Set once in the constructor and never changed afterwards; it may be null when no
        /// getValue is given.
        /// </summary>
        private readonly AccountViewGetValueDelegate m_getValue;

        /// <param name="owner">Governing global state container.</param>
        /// <param name="executionOptions">Where applicable, the options to provide during execution.</param>
        /// <param name="position">Relative position in an insert statement.</param>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="dotnetDataType">.Net data type.</param>
        /// <param name="databaseDataType">SQL Server data type.</param>
        /// <param name="maximumLengthCharacters">Maximum number of characters.</param>
        /// <param name="fetchByDefault">Fetch this column by default?</param>
        /// <param name="documentation">Documentation.</param>
        /// <param name="example">Example text.</param>
        /// <param name="displayControl">Suggested display control.</param>
        /// <param name="precision">Precision.</param>
        /// <param name="scale">Scale.</param>
        /// <param name="labelSingular">Label when referring to a single occurence.</param>
        /// <param name="labelPlural">Label when referring to multiple occurrences.</param>
        /// <param name="labelSingularPrefix">Label prefix when referring to a single occurence. For example: 'The rows' in 'The rows have been updated'.</param>
        /// <param name="labelSingularPostfix">Label postfix when referring to a single occurence. For example: '1' in 'The rows have been updated 1'.</param>
        /// <param name="labelPluralPrefix">Label prefix when referring to multiple occurrences. For example: 'The rows' in 'The rows have been updated'.</param>
        /// <param name="labelPluralPostfix">Label postfix when referring to multiple occurrences. For example: '{x} of the rows' in 'The rows have been updated {x} of the rows'.</param>
        /// <param name="nullable">Column may contain empty values.</param>
        /// <param name="derivedValue">Column is calculated when requested.</param>
        /// <param name="influencesInsert">Setting the column influences inserts.</param>
        /// <param name="userChangeable">User may change the value of the column.</param>
        /// <param name="labelHeading">Header name to be used in tables.</param>
        /// <param name="displayOrder">Display order.</param>
        /// <param name="displayLengthAverage">Average length to display.</param>
        /// <param name="displayLengthSD">Standard deviation of length to display.</param>
        /// <param name="displayInFilter">Display in filter window?</param>
        /// <param name="displayInLOV">Display in List of Values?</param>
        /// <param name="displayInRecord">Pay attention when presenting record formatted.</param>
        /// <param name="displayInResults">Pay attention when presenting results.</param>
        /// <param name="checkSpelling">Perform spell checking for this column?</param>
        /// <param name="canFilterServerSide">Column may improve server side filtering?</param>
        /// <param name="minimumLengthCharacters">Minimum length in characters.</param>
        /// <param name="minimumLengthPadding">Mimimum length padding direction.</param>
        /// <param name="sourcePath">Path in source to receive column.</param>
        /// <param name="origin">Object originating the column, like a table, view, ...</param>
        /// <param name="getValue">Accounting view specific function to retrieve the value.</param>
        public AccountViewDatabaseColumn(GlobalState owner
                                       , ExecutionOptions executionOptions
                                       , int position
                                       , string columnName
                                       , string dotnetDataType
                                       , string databaseDataType
                                       , int? maximumLengthCharacters = null
                                       , bool fetchByDefault = false
                                       , string documentation = null
                                       , string example = null
                                       , string displayControl = null
                                       , Int16? precision = null
                                       , Int16? scale = null
                                       , string labelSingular = null
                                       , string labelPlural = null
                                       , string labelSingularPrefix = null
                                       , string labelSingularPostfix = null
                                       , string labelPluralPrefix = null
                                       , string labelPluralPostfix = null
                                       , bool? nullable = null
                                       , bool derivedValue = false
                                       , bool influencesInsert = false
                                       , bool userChangeable = false
                                       , string labelHeading = null
                                       , int? displayOrder = null
                                       , int? displayLengthAverage = null
                                       , int? displayLengthSD = null
                                       , bool displayInFilter = false
                                       , bool displayInLOV = false
                                       , bool displayInRecord = false
                                       , bool displayInResults = false
                                       , bool checkSpelling = false
                                       , bool canFilterServerSide = false
                                       , int minimumLengthCharacters = 0
                                       , TextPadding minimumLengthPadding = TextPadding.Right
                                       , string sourcePath = null
                                       , String origin = null
                                       , AccountViewGetValueDelegate getValue = null
                                        )
        : base(owner, executionOptions, position, columnName, dotnetDataType, databaseDataType,
               maximumLengthCharacters,
               fetchByDefault,
               documentation,
               example,
               displayControl,
               precision,
               scale,
               labelSingular,
               labelPlural,
               labelSingularPrefix,
               labelSingularPostfix,
               labelPluralPrefix,
               labelPluralPostfix,
               nullable,
               derivedValue,
               influencesInsert,
               userChangeable,
               labelHeading,
               displayOrder,
               displayLengthAverage,
               displayLengthSD,
               displayInFilter,
               displayInLOV,
               displayInRecord,
               displayInResults,
               checkSpelling,
               canFilterServerSide,
               minimumLengthCharacters,
               minimumLengthPadding,
               sourcePath,
               origin,
               string.Empty
              )
        {
            // getValue defaults to null, so columns built without it expose a null delegate and
            // callers of GetValue must handle that case.
            m_getValue = getValue;
        }

        /// <summary>
        /// Returns the delegate given at construction, which may be null. All other column metadata
        /// is passed to DatabaseColumn unchanged, with an empty string as the final base argument.
        /// </summary>
        public AccountViewGetValueDelegate GetValue
        {
            get
            {
                return m_getValue;
            }
        }
    }
}
