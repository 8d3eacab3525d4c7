/*
 * Defines the database column layouts for the bank statement tables of a Swift MT940 provider
 * variant. The single override, GetObjectDefinitionFields, switches on the object definition's
 * table name. For the bank statements table and the bank statement lines table it builds a column
 * collection in a fixed order. For any other table it hands the call to the base provider
 * unchanged. Every column takes its ID from the caller's counter, passed by reference, which is
 * advanced once per column, so the caller sees how many IDs were used. A null object definition
 * raises an exception before any column is built.
 */
using System.Diagnostics.CodeAnalysis;
using Draritix.Basics;

namespace Draritix.Data.Providers.Swift;

/// <summary>
/// Swift MT940 provider for Rabo.
/// </summary>
public class SwiftMt940RaboProvider : SwiftMt940Provider
{
    /// <summary>
    /// Returns a collection of database column definitions for an object definition.
    ///
    /// For example: 'table BankStatements'.
    /// </summary>
    /// <param name="owner">Owning global state if any.</param>
    /// <param name="executionOptions">Execution options if any.</param>
    /// <param name="sqlExecutionStep">Optional execution step.</param>
    /// <param name="objectDefinition">Object context.</param>
    /// <param name="idCounter">ID counter for immutable columns.</param>
    /// <param name="result">Database column definitions.</param>
    /// <returns>True if handled here; else the outcome of the base provider.</returns>
    protected override bool GetObjectDefinitionFields(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        ObjectDefinition objectDefinition, 
        ref int idCounter, 
        [NotNullWhen(true)] out DatabaseColumnDefinitionCollection result)
    {
        // The null check has to come before the TableName read below, which would otherwise fail
        // with a null reference instead of this provider's own exception. When it throws,
        // idCounter is left unchanged and no result is assigned.
        if (objectDefinition == null)
        {
            // The exception carries the owning state and execution options together with a fixed
            // code and message, so the failure is reported through the program's own exception
            // type.
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgensmo001",
                "The object definition is missing for the system table metadata retrieval.");
        }

        // The table name alone selects the layout; the other members of the object definition are
        // not read here.
        var tableName = objectDefinition.TableName;

        // A C# switch on a string compares with ordinal, case-sensitive equality, so a name that
        // differs from a constant only in letter case falls through to the default branch.
        switch (tableName)
        {
            // Twenty columns are added here. If idCounter is 1 on entry, they receive IDs 1
            // through 20 and the caller's counter ends at 21.
            case TABLE_BANK_STATEMENTS:
                result = new DatabaseColumnDefinitionCollection(19);
                // The post-increment gives this column the counter's current value and then bumps
                // it. Columns are numbered and stored in the order of these Add calls, so
                // inserting a column in the middle renumbers every column after it. FileName is
                // explicitly marked mutable; columns without the isImmutable argument get the
                // constructor's default.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "FileName", "string", "varchar2", isImmutable: false));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "AccountIdentification", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "AccountCurrency", "string", "varchar2"));
                // StatementNumber and SequenceNumber use the int32 type on both sides of the
                // mapping. The lines table repeats them with a Statement prefix.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementNumber", "int32", "int32"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "SequenceNumber", "int32", "int32"));
                // This is the only column in this table explicitly marked immutable. The reference
                // number on the next line is explicitly mutable.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "TransactionReferenceNumberEntryDate", "datetime", "datetime", isImmutable: true));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "TransactionReferenceNumber", "string", "varchar2", isImmutable: false));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CurrencyCode", "string", "varchar2"));
                // The balances come in four groups: opening, closing, closing available and
                // forward value. Each group has an entry date, a debit/credit indicator string and
                // a decimal amount mapped to number. The same name pattern is repeated in the
                // lines table with a Statement prefix.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "OpeningBalanceEntryDate", "datetime", "datetime"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "OpeningBalanceDebitCredit", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "OpeningBalanceAmount", "decimal", "number"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ClosingBalanceEntryDate", "datetime", "datetime"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ClosingBalanceDebitCredit", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ClosingBalanceAmount", "decimal", "number"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ClosingAvailableBalanceEntryDate", "datetime", "datetime"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ClosingAvailableBalanceDebitCredit", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ClosingAvailableBalanceAmount", "decimal", "number"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ForwardValueBalanceEntryDate", "datetime", "datetime"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ForwardValueBalanceDebitCredit", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ForwardValueBalanceAmount", "decimal", "number"));

                return true;

            // Sixty-seven columns are added here, matching the number given to the constructor. If
            // the same counter is passed on after the statements call left it at 21, these columns
            // take IDs 21 through 87 and leave it at 88.
            case TABLE_BANK_STATEMENT_LINES:
                result = new DatabaseColumnDefinitionCollection(67);
                // The first twenty columns mirror the statements layout. FileName keeps its plain
                // name, and the rest carry a Statement prefix, so the header values sit beside
                // each line's own fields. The immutable and mutable flags also mirror the
                // statements table.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "FileName", "string", "varchar2", isImmutable: false));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementAccountIdentification", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementAccountCurrency", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementStatementNumber", "int32", "int32"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementSequenceNumber", "int32", "int32"));
                // In this table, most statement entry-date columns map to date as the second type
                // string, while the statements table uses datetime for them.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementTransactionReferenceNumberEntryDate", "datetime", "date", isImmutable: true));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementTransactionReferenceNumber", "string", "varchar2", isImmutable: false));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementCurrencyCode", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementOpeningBalanceEntryDate", "datetime", "date"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementOpeningBalanceDebitCredit", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementOpeningBalanceAmount", "decimal", "number"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementClosingBalanceEntryDate", "datetime", "date"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementClosingBalanceDebitCredit", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementClosingBalanceAmount", "decimal", "number"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementClosingAvailableBalanceEntryDate", "datetime", "date"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementClosingAvailableBalanceDebitCredit", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementClosingAvailableBalanceAmount", "decimal", "number"));
                // The forward value entry date keeps datetime here, unlike the other statement
                // entry dates in this table.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementForwardValueBalanceEntryDate", "datetime", "datetime"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementForwardValueBalanceDebitCredit", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementForwardValueBalanceAmount", "decimal", "number"));
                // The line-level columns start here, beginning with the position of the line in
                // the file and its number within the statement.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "FileLineNumber", "int32", "int32"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementLineNumber", "int32", "int32"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "BatchReference", "string", "varchar2"));
                // ValueDate maps to date. The entry date on the next line is held as int32 rather
                // than as a date type.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ValueDate", "datetime", "date"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "EntryDateMmDd", "int32", "int32"));
                // The column name is used exactly as spelled. Any change to it changes the column
                // name that this layout exposes.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "AccountNumberCounterPary", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "TransactionType", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "DebitCredit", "string", "varchar2"));
                // Amount is the only line-level amount stored as decimal/number. The debit/credit
                // indicator just above is a separate string column rather than a sign on the
                // amount.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "Amount", "decimal", "number"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "AccountServicingInstitutionsReference", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CapitalCode", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CreditorId", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "EndToEndReference", "string", "varchar2"));
                // InterbankSettlementDate is declared as a string/varchar2 column, not as a date
                // type.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "InterbankSettlementDate", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "MandateReference", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "PurposeCode", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ReferenceAccountOwner", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "RemittanceInformation", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ReturnCode", "string", "varchar2"));
                // ReverseDebitCredit is the only boolean column in either table, and it maps to
                // char.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ReverseDebitCredit", "boolean", "char"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "SupplementaryDetails", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CounterPartyBeneficiaryAddress", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CounterPartyBeneficiaryId", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CounterPartyBeneficiaryName", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CounterPartyOriginatorAddress", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CounterPartyOriginatorId", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CounterPartyOriginatorName", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "UltimateCounterpartyDebtorId", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "UltimateCounterpartyDebtorName", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "UltimateCounterpartyOnBehalfId", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "UltimateCounterpartyOnBehalfName", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "IntermediaryBank", "string", "varchar2"));
                // OriginalAmount, CompensationAmount, Charges and ExchangeRate are all
                // string/varchar2 columns, unlike the decimal Amount column.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "OriginalAmount", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CompensationAmount", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "Charges", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ExchangeRate", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "DebtorId", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "MandateId", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ClientOrderedRef", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CounterPartyIdAccountNumber", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CounterPartyIdBicCode", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CounterPartyIdName", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CounterPartyIdCity", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "UltimateCounterpartyCreditorName", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "UltimateCounterpartyCreditorId", "string", "varchar2"));
                // Unparseable is a plain string/varchar2 column like its neighbours.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "Unparseable", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "InformationToAccountOwner", "string", "varchar2"));

                // As in the statements branch, returning true together with a non-null result
                // meets the NotNullWhen(true) contract on the out parameter.
                return true;

            default:
                // Every other table name goes to the base provider with the same arguments,
                // including sqlExecutionStep, which the two tables above do not use. The same
                // idCounter reference is passed on, so any IDs the base assigns continue from the
                // current value. Both the return value and the result come entirely from the base
                // call.
                return base.GetObjectDefinitionFields(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    objectDefinition,
                    ref idCounter,
                    out result);
        }
    }
}
