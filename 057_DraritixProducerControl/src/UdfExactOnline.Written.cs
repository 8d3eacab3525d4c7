using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;
using Excel = Microsoft.Office.Interop.Excel;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// UdfExactOnline's members that its functions call and that no file of the add-in declares, written from their
    /// callers.
    /// </summary>
    public partial class UdfExactOnline
    {
        /// <summary>
        /// The characters that make a filter text a selector (a range with '-', a pattern with '_' or '*'), as the
        /// selectors' fallback names them: a text without them is compared as it is.
        /// </summary>
        private static readonly char[] selectorCharacters = { _xmlNameSeparator, _xmlValueBlank, _xmlValueMask };

        // The members below hold the columns of the Exact Online tables that the functions filter and select
        // on (by their use: the division, the codes, the server-side parameters), the name of the division field and the
        // topic of the upload. Their values are in no file of the source, as those of the first commit's own column
        // fields (ColumnAccount...), which no file sets: reading one throws, and the function answers with its own error
        // value.
        private static DatabaseColumn CodeParameter => Absent<DatabaseColumn>(nameof(CodeParameter));

        private static DatabaseColumn DateFromParameter => Absent<DatabaseColumn>(nameof(DateFromParameter));

        private static DatabaseColumn DateToParameter => Absent<DatabaseColumn>(nameof(DateToParameter));

        private static DatabaseColumn CodeColumn => Absent<DatabaseColumn>(nameof(CodeColumn));

        private static DatabaseColumn DivisionColumn => Absent<DatabaseColumn>(nameof(DivisionColumn));

        private static DatabaseColumn EntryDateFromParameter => Absent<DatabaseColumn>(nameof(EntryDateFromParameter));

        private static DatabaseColumn EntryDateToParameter => Absent<DatabaseColumn>(nameof(EntryDateToParameter));

        private static DatabaseColumn ReportingSchemeCodeColumn => Absent<DatabaseColumn>(nameof(ReportingSchemeCodeColumn));

        private static DatabaseColumn InvoiceNumberFromParameter => Absent<DatabaseColumn>(nameof(InvoiceNumberFromParameter));

        private static DatabaseColumn InvoiceNumberToParameter => Absent<DatabaseColumn>(nameof(InvoiceNumberToParameter));

        private static DatabaseColumn JournalCodeParameter => Absent<DatabaseColumn>(nameof(JournalCodeParameter));

        private static DatabaseColumn abl => Absent<DatabaseColumn>(nameof(abl));

        private static DatabaseColumn EntryFromParameter => Absent<DatabaseColumn>(nameof(EntryFromParameter));

        private static DatabaseColumn EntryToParameter => Absent<DatabaseColumn>(nameof(EntryToParameter));

        private static DatabaseColumn ReportingPeriodFromParameter => Absent<DatabaseColumn>(nameof(ReportingPeriodFromParameter));

        private static DatabaseColumn ReportingPeriodToParameter => Absent<DatabaseColumn>(nameof(ReportingPeriodToParameter));

        private static DatabaseColumn ReferenceDateParameter => Absent<DatabaseColumn>(nameof(ReferenceDateParameter));

        private static DatabaseColumn NumberOfRemindersParameter => Absent<DatabaseColumn>(nameof(NumberOfRemindersParameter));

        private static DatabaseColumn EntryStatusParameter => Absent<DatabaseColumn>(nameof(EntryStatusParameter));

        private static DatabaseColumn cItemCode => Absent<DatabaseColumn>(nameof(cItemCode));

        private static DatabaseColumn FinancialYearFromParameter => Absent<DatabaseColumn>(nameof(FinancialYearFromParameter));

        private static DatabaseColumn FinancialYearToParameter => Absent<DatabaseColumn>(nameof(FinancialYearToParameter));

        private static string DivisionFieldName => Absent<string>(nameof(DivisionFieldName));

        private static string UploadTopic => Absent<string>(nameof(UploadTopic));

        private static T Absent<T>(string name)
        {
            throw new NotSupportedException($"The value of UdfExactOnline's member '{name}' is in no file of the source.");
        }

        /// <summary>
        /// Whether the lookups of the balance and classification functions read the whole table of a division once
        /// into the rows cache and answer from it, rather than query each call: the Control provider's setting
        /// eol-use-lookup-optimizations, on by default.
        /// </summary>
        internal static bool EOL_USE_LOOKUP_OPTIMIZATIONS = true;

        // The maximum ages in seconds in the disk cache of the general ledger's accounts, classification members and
        // account categories (GetExecutionOptionsGl...): the Control provider's settings
        // eol-http-disk-cache-max-sec-gl-..., 46,800 seconds by default.
        internal static int EOL_CACHE_MAX_AGE_SEC_GL_ACCOUNTS = 46800;

        internal static int EOL_CACHE_MAX_AGE_SEC_GL_MEMBER_ACCOUNTS = 46800;

        internal static int EOL_CACHE_MAX_AGE_SEC_GL_ACCOUNT_CATEGORIES = 46800;

        internal static int EOL_CACHE_MAX_AGE_SEC_GL_MEMBER_CLASSIFICATIONS = 46800;

        /// <summary>
        /// Dates before this moment (Excel's day zero and the unset date among them) count as no date: the day after
        /// Excel's day zero.
        /// </summary>
        private static readonly DateTime JustAfterBeginOfTheWorld = UdfUtilities.VBA_DEFAULT_DATE.AddDays(1);

        /// <summary>
        /// The general ledger account codes among the given ones that a selector (a code, a list, a range or a pattern,
        /// as <see cref="CreateValueFilter"/> reads it) picks.
        /// </summary>
        private static HashSet<string> FindMatchingGLAccountCodes(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<string> glAccountCodes, string glAccountCodeSelector)
        {
            Func<string, bool>[] selectors = CreateValueFilter(owner, executionOptions, glAccountCodeSelector).ToArray();

            return new HashSet<string>(glAccountCodes.Where(code => selectors.Any(selector => selector(code))));
        }

        /// <summary>
        /// The divisions that a division specification resolves to (the active partition when none is given), each
        /// with whether it is a valid division; the specification is replaced by the resolved one (for Condense).
        /// </summary>
        private Dictionary<string, bool> IsCorrectDivisionCode(GlobalState owner, ExecutionOptions executionOptions, ref string divisionCode)
        {
            divisionCode = GetActivePartition(owner, executionOptions, divisionCode);

            Dictionary<string, bool> result = new Dictionary<string, bool>();

            if (IsValidDivisionCode(owner, executionOptions, divisionCode))
            {
                result.Add(divisionCode, true);
            }

            return result;
        }

        /// <summary>
        /// The general ledger account codes of the divisions that a selector of account codes picks (for Condense).
        /// </summary>
        private IEnumerable<string> GetDivisionsFilter(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<string> divisions, string glAccountCodeFilter)
        {
            HashSet<string> result = new HashSet<string>();

            foreach (string division in divisions)
            {
                string divisionCode = division;
                Dictionary<string, string> glAccountBalanceTypes = GetEolXmlGlAccountBalanceTypes(owner, executionOptions, ref divisionCode);

                if (glAccountBalanceTypes != null)
                {
                    result.UnionWith(FindMatchingGLAccountCodes(owner, executionOptions, glAccountBalanceTypes.Keys, glAccountCodeFilter));
                }
            }

            return result;
        }

        /// <summary>
        /// The general ledger transaction lines to upload, one row for each cell of the common size of the ranges
        /// (row by row): each field takes the value of its range at that cell, converted as the upload converts a
        /// scalar, or its scalar when no range is given; a range of one cell serves every row.
        /// </summary>
        private static ResultSet GetData(
            GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool,
            Excel.Range divisionE, string division,
            Excel.Range financialYearE, long? financialYear,
            Excel.Range financialPeriodE, long? financialPeriod,
            Excel.Range journalCodeE, string journalCode,
            Excel.Range entryNumberE, string entryNumber,
            Excel.Range financialDateE, DateTime? financialDate,
            Excel.Range glAccountCodeE, string glAccountCode,
            Excel.Range glAccountCodeIntermediateE, string glAccountCodeIntermediate,
            Excel.Range descriptionE, string description,
            Excel.Range noteE, string note,
            Excel.Range costCentreCodeE, string costCentreCode,
            Excel.Range costUnitCodeE, string costUnitCode,
            Excel.Range assetCodeE, string assetCode,
            Excel.Range projectCodeE, string projectCode,
            Excel.Range quantityE, decimal? quantity,
            Excel.Range accountCodeE, decimal? accountCode,
            Excel.Range ourRefE, string ourRef,
            Excel.Range debitAmountE, decimal? debitAmount,
            Excel.Range creditAmountE, decimal? creditAmount,
            long arraySizeRows, int arraySizeColumns)
        {
            Func<object, object> text = value => DataBasicUtility.ConvertToString(owner, executionOptions, value);
            Func<object, object> number = value => DataUtility.ConvertTo<long?>(owner, executionOptions, value, null, false);
            Func<object, object> date = value => Utility.Current.ConvertExcelDateToDateTime(owner, executionOptions, value, true);
            Func<object, object> amount = value => DataUtility.ConvertToDecimal(owner, executionOptions, value);

            var fields = new (string Name, string DotnetDataType, Excel.Range Range, object Value, Func<object, object> Convert)[]
            {
                (_fieldNAccountAddressDivisionCode, DotnetDataType.String, divisionE, division, text),
                (_fieldNAccountAddressFinYear, DotnetDataType.Int64, financialYearE, financialYear, number),
                (_fieldNAccountAddressFinPeriod, DotnetDataType.Int64, financialPeriodE, financialPeriod, number),
                (_fieldNAccountAddressJournalCode, DotnetDataType.String, journalCodeE, journalCode, text),
                (_fieldNAccountAddressEntryNumber, DotnetDataType.String, entryNumberE, entryNumber, text),
                (_fieldNAccountAddressFinancialDate, DotnetDataType.DateTime, financialDateE, financialDate, date),
                (_fieldNAccountAddressGlAccount, DotnetDataType.String, glAccountCodeE, glAccountCode, text),
                (_fieldNAccountAddressGlAccountInternal, DotnetDataType.String, glAccountCodeIntermediateE, glAccountCodeIntermediate, text),
                (_fieldNAccountAddressDescription, DotnetDataType.String, descriptionE, description, text),
                (_fieldNAccountAddressNote, DotnetDataType.String, noteE, note, text),
                (_fieldNAccountAddressCostCenter, DotnetDataType.String, costCentreCodeE, costCentreCode, text),
                (_fieldNAccountAddressCostUnit, DotnetDataType.String, costUnitCodeE, costUnitCode, text),
                (_fieldNAccountAddressAsset, DotnetDataType.String, assetCodeE, assetCode, text),
                (_fieldNAccountAddressProject, DotnetDataType.String, projectCodeE, projectCode, text),
                (_fieldNAccountAddressQuantity, DotnetDataType.Decimal, quantityE, quantity, amount),
                (_fieldNAccountAddressAccountCode, DotnetDataType.Decimal, accountCodeE, accountCode, amount),
                (_fieldNAccountAddressOurRef, DotnetDataType.String, ourRefE, ourRef, text),
                (_fieldNAccountAddressDebitAmount, DotnetDataType.Decimal, debitAmountE, debitAmount, amount),
                (_fieldNAccountAddressCreditAmount, DotnetDataType.Decimal, creditAmountE, creditAmount, amount)
            };

            var columns = new DatabaseColumnDefinitionCollection(owner, executionOptions, fields.Select((field, position) => new DatabaseColumn(owner, executionOptions, field.Name, field.DotnetDataType, position: position)));
            var data = new List<ISparseArray>();

            for (int row = 1; row <= arraySizeRows; row++)
            {
                for (int column = 1; column <= arraySizeColumns; column++)
                {
                    data.Add(SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool,
                        fields.Select(field => field.Range == null
                            ? field.Value
                            : field.Convert(field.Range.Rows.Count == 1 && field.Range.Columns.Count == 1
                                ? field.Range.Value2
                                : ((Excel.Range)field.Range.Cells[row, column]).Value2))));
                }
            }

            return new ResultSet(owner, executionOptions, null, columns, data);
        }

        /// <summary>
        /// Whether the number of classification levels to include is valid: 0 for every depth, else the depth from
        /// which the members count (as GetDependentClassificationCodes applies it).
        /// </summary>
        private static bool IsValidClassificationLevelsIncluded(long classificationLevelsIncluded)
        {
            return classificationLevelsIncluded >= 0;
        }
    }
}
