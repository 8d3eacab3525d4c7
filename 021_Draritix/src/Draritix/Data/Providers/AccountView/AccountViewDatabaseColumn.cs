using System;
using System.Linq;
using Draritix.Basics;


namespace Draritix.Data.Providers.AccountView {
    /// <summary>
    /// AccountView column.
    /// </summary>
    public class AccountViewDatabaseColumn : DatabaseColumn {
        /// <summary>
        /// May be null, because the constructor's getValue defaults to null and is stored
        /// unchecked. Callers of GetValue must allow for that.
        /// </summary>
        private readonly AccountViewGetValueDelegate _getValue;

        /// <summary>
        /// Initialization of a new AccountView column.
        /// </summary>
        /// <param name="owner">GlobalState.</param>
        /// <param name="executionOptions">Statement execution options.</param>
        /// <param name="position">Column number to echo for user interface.</param>
        /// <param name="columnName">Column name to echo for user interface.</param>
        /// <param name="dotnetDataType">.NET data type to echo to user interface.</param>
        /// <param name="databaseDataType">Database data type to emulate.</param>
        /// <param name="maximumLengthCharacters">Maximum length of values of the column; null can indicate an unknown value or a large object.</param>
        /// <param name="fetchByDefault">If column is fetched by default.</param>
        /// <param name="documentation">Documentation retrieved from documentation to update to user interface.</param>
        public AccountViewDatabaseColumn(
            GlobalState owner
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
            , short? precision = null
            , short? scale = null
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
            , TextPadding minimumLengthPadding = TextPadding.None
            , string sourcePath = null
            , String origin = null
            , AccountViewGetValueDelegate getValue = null
           )


        : base(
            owner
            , executionOptions
            , position
            , columnName
            , dotnetDataType
            , databaseDataType
            , maximumLengthCharacters
            , fetchByDefault
            , documentation
            , example
            , displayControl
            , precision
            , scale
            , labelSingular
            , labelPlural
            , labelSingularPrefix
            , labelSingularPostfix
            , labelPluralPrefix
            , labelPluralPostfix
            , nullable
            , derivedValue
            , influencesInsert
            , userChangeable
            , labelHeading
            , displayOrder
            , displayLengthAverage
            , displayLengthSD
            , displayInFilter
            , displayInLOV
            , displayInRecord
            , displayInResults
            , checkSpelling
            , canFilterServerSide
            , minimumLengthCharacters
            , minimumLengthPadding
            , sourcePath
            , origin
            ) {
            // Every other parameter is passed to the base constructor by position, in declaration
            // order. Many of them share a type, such as the bools and the label strings, so a
            // parameter added or reordered here without the same change in the base call would
            // silently shift values into the wrong slots. Only getValue is kept by this class.
            _getValue = getValue;
        }

        /// <summary>
        /// AccountView behaviour: get a value for the row.
        /// </summary>
        public AccountViewGetValueDelegate GetValue { get { return _getValue; } }
    }

}
