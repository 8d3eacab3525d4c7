/*
 * Turns the text of one MT940 bank statement file into two queryable tables, one row per statement
 * and one row per transaction line, on top of the SwiftMt940Provider base. The property overrides
 * fix the grouping, icons, labels and credential modes. RegisterDataContainerMetadata registers
 * the two tables, and GetObjectDefinitionFields declares their columns and passes any other table
 * name to the base. FetchDataOnePartitionSpecific walks the lines once, switching on the tag
 * between the first two colons, and builds SwiftStatement objects that hold SwiftStatementLine
 * entries. Only after the whole text is parsed does it yield rows, and their value order must
 * match the declared column order. Each :20: tag closes the current statement and opens the next;
 * :25:, :28C:, :60F:, :61:, :62F:, :64: and :65: throw when no :20: has been seen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

using Draritix.Basics;

namespace Draritix.Data.Providers.Swift;

/// <summary>
/// Draritix Data Providers for Swift Mt940 format of business apps.
/// </summary>
public class SwiftMt940RaboProvider
    : SwiftMt940Provider
{
    /// <summary>
    /// Returned as-is by TechnicalDocumentationURL; the two string literals are joined once, when
    /// the field is initialised.
    /// </summary>
    private readonly string technicalDocumentationURL
        = "https://www.rabobank.nl/media/9877" +
          "/rabobank_zakelijk_internetbankieren_transactieverslag_mt940-900-2019-v5.0.pdf";

    /// <summary>
    /// Returned as-is by DocumentationURL; like the field above, it is assembled from two literals
    /// at initialisation.
    /// </summary>
    private readonly string documentationURL
        = "http://www.sepaforcorporates.com/swift-for-corporates" +
          "/account-statement-mt940-file-format-overview/";

    /// <summary>
    /// Returned as-is by DownloadImplementationURL, which the base class exposes as the page for
    /// loading statement batches.
    /// </summary>
    private readonly string downloadImplementationURL
        = "https://www.rabo.nl/zakelijk/internetbankieren/download/indexen/Extras/Backoffice_Internetbankieren";

    /// <summary>
    /// Null, so DefaultUserLogonCode gives the connect action no preset value for the logon code.
    /// </summary>
    private readonly string defaultUserLogonCode = null;
    /// <summary>
    /// Null, so DefaultPassword gives the connect action no preset password either.
    /// </summary>
    private readonly string defaultPassword = null;
    /// <summary>
    /// A resource key in {res:...} form rather than literal text; UserLogOnCodeLabel returns it
    /// unchanged for resolution elsewhere.
    /// </summary>
    private readonly string userLogOnCodeLabel = "{res:mt940_user_logon_code_label}";

    /// <summary>
    /// Resource key returned unchanged by PasswordLabel, in the same {res:...} form as the other
    /// labels.
    /// </summary>
    private readonly string passwordLabel = "{res:mt940_password_label}";
    /// <summary>
    /// Resource key returned unchanged by PasswordHint.
    /// </summary>
    private readonly string passwordHint = "{res:mt940_password_hint}";

    /// <summary>
    /// Resource key returned unchanged by UserLogonCodeHint; paired with the label field above it.
    /// </summary>
    private readonly string userLogonCodeHint = "{res:mt940_user_logon_code_hint}";

    /// <summary>
    /// Required for both the logon code and the password; UserLogonCodeMode and PasswordMode hand
    /// these values out, overruling what a user defines.
    /// </summary>
    private readonly Editability userLogonCodeMode = Editability.Required;
    private readonly Editability passwordMode      = Editability.Required;

    /// <summary>
    /// Passes all three arguments straight to the base; the readonly fields above are already set,
    /// because C# runs instance field initialisers before the base constructor call.
    /// </summary>
    public SwiftMt940RaboProvider(GlobalState     owner,
                                 ExecutionOptions executionOptions,
                                 SqlExecutionStep sqlExecutionStep) :
        base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// The group the database should be placed in.
    /// 
    /// Defined by the provider; overruling the group definition supplied by the user.
    /// </summary>
    public override Guid DiscoveryGroupId
        => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

    /// <summary>
    /// The name of the group the database should be placed in.
    /// 
    /// Defined by the provider; overruling the group definition supplied by the user.
    /// </summary>
    public override string DiscoveryGroupName
        => "{res:fenladex_business_apps}";

    /// <summary>
    /// The group ordering of the group in which the database should be placed in.
    /// 
    /// Defined by the provider; overruling the group definition supplied by the user.
    /// </summary>
    public override int DiscoveryGroupSortingOrder => 3000;

    /// <summary>
    /// Icon of the group of the database in 16x16 pixels PNG format.
    /// 
    /// If not set, <see cref="IProvider.DiscoveryGroupIconResourceName16" /> is used.
    /// 
    /// See <see cref="IProvider.ProvidersVirtualResourceDirectoryPrefix" /> for the virtual
    /// directory in which providers are placed.
    /// </summary>
    public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";

    /// <summary>
    /// Icon of the group of the database in 32x32 pixels PNG format.
    /// 
    /// If not set, <see cref="IProvider.DiscoveryGroupIconResourceName32" /> is used.
    /// 
    /// See <see cref="IProvider.ProvidersVirtualResourceDirectoryPrefix" /> for the virtual
    /// directory in which providers are placed.
    /// </summary>
    public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

    /// <summary>
    /// The ordering of the database in a human readable structure.
    /// 
    /// Defined by the provider; overruling the group definition supplied by the user.
    /// </summary>
    public override int DiscoveryDatabaseSortingOrder => 3700;

    /// <summary>
    /// The override to set the specification version of this provider.
    /// 
    /// Implementation for inheritance override.
    /// </summary>
    protected override string SpecificationVersion => "Rabobank";

    // IProvider

    /// <summary>
    /// The name of the data source.
    /// </summary>
    public override string Name => "SwiftMt940Rabo";

    /// <summary>
    /// Human readable name of the data source.
    /// </summary>
    public override string DisplayName => "SWIFT MT940 Rabobank";

    /// <summary>
    /// URL of the packages documentation if publicly accessible. Null otherwise.
    /// </summary>
    public override string DocumentationURL => this.documentationURL;

    /// <summary>
    /// URL of the package technical documentation if publicly accessible. Null otherwise.
    /// </summary>
    public override string TechnicalDocumentationURL => this.technicalDocumentationURL;

    /// <summary>
    /// URL of statement / expense batch loader page.
    /// </summary>
    public override string DownloadImplementationURL => this.downloadImplementationURL;

    /// <summary>
    /// Connect action preset for user logon code.
    /// </summary>
    public override string DefaultUserLogonCode => this.defaultUserLogonCode;

    /// <summary>
    /// Connect action preset for password.
    /// </summary>
    public override string DefaultPassword => this.defaultPassword;

    /// <summary>
    /// The equal or more heightening mode of the user logon code.
    /// 
    /// Defined by the provider; overruling the data source definition supplied by the user.
    /// </summary>
    public override Editability UserLogonCodeMode
        => this.userLogonCodeMode;

    /// <summary>
    /// The equal or more heightening mode of the password.
    /// 
    /// Defined by the provider; overruling the data source definition supplied by the user.
    /// </summary>
    public override Editability PasswordMode
        => this.passwordMode;

    /// <summary>
    /// The well known connection identifier of the connection to the
    /// data source for use by privileged applications.
    /// 
    /// This connection is preconfigured at the system and not to be copied or changed by end users.
    /// </summary>
    public override Guid DefaultConnectionId => new("D1D61954-792A-4EBB-8CC1-D4C41FFD49BF");

    /// <summary>
    /// Label for the user logon code field.
    /// </summary>
    public override string UserLogOnCodeLabel
        => this.userLogOnCodeLabel;

    /// <summary>
    /// The label to use in the connect action for "password".
    /// </summary>
    public override string PasswordLabel => this.passwordLabel;

    /// <summary>
    /// The hint to use in the connect action for "password" field.
    /// </summary>
    public override string PasswordHint => this.passwordHint;

    /// <summary>
    /// Icon of the database in 16x16 pixels PNG format.
    /// 
    /// If not set, <see cref="IProvider.IconResourceName16" /> is used.
    /// 
    /// See <see cref="IProvider.ProvidersVirtualResourceDirectoryPrefix" /> for the virtual
    /// directory in which providers are placed.
    /// </summary>
    public override string IconResourceName16 => "swiftmt940_16.png";

    /// <summary>
    /// Icon of the database in 32x32 pixels PNG format.
    /// 
    /// If not set, <see cref="IProvider.IconResourceName32" /> is used.
    /// 
    /// See <see cref="IProvider.ProvidersVirtualResourceDirectoryPrefix" /> for the virtual
    /// directory in which providers are placed.
    /// </summary>
    public override string IconResourceName32 => "swiftmt940_32.png";

    /// <summary>
    /// The hint to use in the connect action for "user logon code" field.
    /// </summary>
    public override string UserLogonCodeHint
        => this.userLogonCodeHint;

    /// <summary>
    /// True if this provider is allowed for use with live production data.
    /// 
    /// Mainly set to False because of stability or functionality issues.
    /// </summary>
    public override bool IsProductionUseAllowed => false;

    /// <summary>
    /// True if the content of this database is publicly accesible, False otherwise.
    /// 
    /// Example: Wikipedia is public, internal ERP from one company is not.
    /// </summary>
    public override bool IsPublicDataSource => false;

    /// <summary>
    /// True if it is possible to use this provider in the Draritix Data Provider for CE.
    /// </summary>
    public override Boolean IsCommunityEdition => false;

    /// <summary>
    /// True if a maximum number of tables in a query applies to influence number of REST requests.
    /// </summary>
    public override Boolean IsInfluencerMaximumNumberOfJoins => true;

    /// <summary>
    /// The short name for this provider to be used in connection strings and for Excel formulas.
    /// </summary>
    public override string ShortName => "mt940rabo";

    /// <summary>
    /// The three-character abbreviation of this provider.
    /// </summary>
    public override string Abbreviation => "mto";

    /// <summary>
    /// determines if we should load the specified object or ignore it. 
    /// </summary>
    /// <remarks>
    /// This allows us to skip objects which require a premium level in the requesting source so the user won't
    /// experience a 401 Forbidden error if he doesn't have a premium account.
    /// </remarks>
    /// <param name="owner" />
    /// <param name="executionOptions" />
    /// <param name="objectName"></param>
    /// <returns>True if the object type should be loaded. This is always true except when the object type will be skipped.</returns>
    public override bool IsObjectUseLicensed(GlobalState     owner,
                                            ExecutionOptions executionOptions,
                                            string           objectName)
    {
        // Since the MT940 Rabobank database is free, we can use all objects publically.

        return true;
    }

    /// <summary>
    /// Runs the base registration first and then adds the two MT940 tables, so the base's own
    /// entries stay in place and these are appended after them.
    /// </summary>
    protected override void RegisterDataContainerMetadata(GlobalState     owner,
                                                       ExecutionOptions executionOptions,
                                                       SqlExecutionStep sqlExecutionStep,
                                                       IConnection      connection,
                                                       DataContainerMetadata dataContainerMetadata)
    {
        // Called before the additions below so that the metadata container already holds whatever
        // the base provider registers.
        base.RegisterDataContainerMetadata(owner,
            executionOptions,
            sqlExecutionStep,
            connection,
            dataContainerMetadata);

        // Left null and passed to both registrations below.
        string[] columnNames = null;

        // Registers the statements table under the "Swift" catalog and schema, with a resource key
        // as its display label; apart from the table name and label, the argument list is
        // identical to the call for the lines table.
        AddGenericEntity(owner, executionOptions, sqlExecutionStep,
            dataContainerMetadata,
            "Swift", "Swift",
            TABLE_BANK_STATEMENTS, "table",
            "{res:fenladex_som_bank_statements}",
            null, null, columnNames, false, false, null,
            0L, 10000, 10000, 10000, null, null,
            true, true, false, false, false,
            null, null, null, null, false);
        // Registers the statement lines table with the same settings as the statements table,
        // differing only in table name and label resource key.
        AddGenericEntity(owner, executionOptions, sqlExecutionStep,
            dataContainerMetadata,
            "Swift", "Swift",
            TABLE_BANK_STATEMENT_LINES, "table",
            "{res:fenladex_som_bank_statement_lines}",
            null, null, columnNames, false, false, null,
            0L, 10000, 10000, 10000, null, null,
            true, true, false, false, false,
            null, null, null, null, false);
    }

    /// <summary>
    /// This method returns the column metadata per object.
    /// </summary>
    /// <param name="owner" />
    /// <param name="executionOptions" />
    /// <param name="sqlExecutionStep"></param>
    /// <param name="objectDefinition"></param>
    /// <param name="idCounter"></param>
    /// <param name="result"></param>
    /// <returns></returns>
    /// <exception cref="DraritixSystemException"></exception>
    protected override bool GetObjectDefinitionFields(GlobalState     owner,
                                                     ExecutionOptions executionOptions,
                                                     SqlExecutionStep sqlExecutionStep,
                                                     ObjectDefinition objectDefinition,
                                                     ref int          idCounter,
                                                     [NotNullWhen(true)] out DatabaseColumnDefinitionCollection result)
    {
        //
        // Preparation.
        //
        if (objectDefinition == null)
        {
            // Thrown before any dispatch, because the switch below needs the table name of the
            // definition.
            throw new DraritixSystemException(owner, executionOptions,
                "itgensmo001",
                "The object definition is missing for the system table metadata retrieval.");

        }

        // The table name chooses the column set; each branch must match the value order that
        // FetchDataOnePartitionSpecific adds to its rows.
        string odtName = objectDefinition.TableName;

        // The two MT940 tables are handled here; any other name falls through to the base
        // provider's definitions.
        switch (odtName)
        {
            // Twenty columns, in exactly the order FetchDataOnePartitionSpecific adds the
            // SwiftStatement values: file, account, numbers, reference, then opening, closing,
            // closing available and forward value balances.
            case TABLE_BANK_STATEMENTS:
                // The collection is created here, so the out parameter is assigned on every path
                // that returns true.
                result = new(19);
                // Each column takes the next idCounter value, so ids keep rising across tables.
                // The long overload differs from the short ones only in its trailing boolean:
                // false here and for TransactionReferenceNumber, true for the entry-date column.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "FileName", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "AccountIdentification", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "AccountCurrency", "string", "varchar2"));
                // StatementNumber and SequenceNumber come from the two halves of :28C:, for
                // example "00012/001" yields 12 and 1.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementNumber", "int32", "int32"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "SequenceNumber", "int32", "int32"));
                // Filled only when the :20: value has the 940S-plus-six-digits form; otherwise the
                // column stays null.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "TransactionReferenceNumberEntryDate", "datetime", "datetime", null, false, null, null, null, null, null, null, null, null, null, null, null, true));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "TransactionReferenceNumber", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false));
                // CurrencyCode is read from the :60F: opening balance, while AccountCurrency below
                // comes from :25:; the two can differ.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CurrencyCode", "string", "varchar2"));
                // Every balance group is stored as entry date, the one-letter debit/credit mark
                // and the amount, in that order, for :60F:, :62F:, :64: and :65: in turn.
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

            // Each line row repeats all twenty statement values with a "Statement" prefix,
            // followed by the fields of one :61: line and its :86: details.
            case TABLE_BANK_STATEMENT_LINES:
                // Capacity 67, equal to the number of columns added in this branch.
                result = new(9 + 58);
                // FileName again uses the long overload with a false trailing flag, matching the
                // statements table.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "FileName", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementAccountIdentification", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementAccountCurrency", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementStatementNumber", "int32", "int32"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementSequenceNumber", "int32", "int32"));
                // The entry-date column uses the long overload with a true trailing flag, as in
                // the statements table.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementTransactionReferenceNumberEntryDate", "datetime", "date", null, false, null, null, null, null, null, null, null, null, null, null, null, true));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementTransactionReferenceNumber", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false));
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
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementForwardValueBalanceEntryDate", "datetime", "datetime"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementForwardValueBalanceDebitCredit", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementForwardValueBalanceAmount", "decimal", "number"));
                // From here the columns describe one transaction line; FileLineNumber is one-based
                // within the file text, and StatementLineNumber is one-based within its statement.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "FileLineNumber", "int32", "int32"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementLineNumber", "int32", "int32"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "BatchReference", "string", "varchar2"));
                // ValueDate, EntryDateMmDd, DebitCredit, Amount, TransactionType, the references
                // and CapitalCode are taken from the :61: line itself.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ValueDate", "datetime", "date"));
                // The month and day are stored as an integer, so a leading zero is lost and a
                // value starting with 0 comes out as three digits.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "EntryDateMmDd", "int32", "int32"));
                // Filled from the ACCW subfield of :86:; the column name is kept as spelled here
                // and is matched by position, not by name.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "AccountNumberCounterPary", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "TransactionType", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "DebitCredit", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "Amount", "decimal", "number"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "AccountServicingInstitutionsReference", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CapitalCode", "string", "varchar2"));
                // The columns from CreditorId onward are mostly filled from slash-delimited
                // subfields of :86:, for example EREF, MARF, PURP and REMI.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CreditorId", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "EndToEndReference", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "InterbankSettlementDate", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "MandateReference", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "PurposeCode", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ReferenceAccountOwner", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "RemittanceInformation", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ReturnCode", "string", "varchar2"));
                // The only boolean column; it is true when the debit/credit mark in :61: was
                // preceded by R.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ReverseDebitCredit", "boolean", "char"));
                // Holds the single non-tag line that may follow a :61: line.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "SupplementaryDetails", "string", "varchar2"));
                // The beneficiary and originator columns are filled from NAME, ID and ADDR
                // subfields that follow a BENM or ORDP code.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CounterPartyBeneficiaryAddress", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CounterPartyBeneficiaryId", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CounterPartyBeneficiaryName", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CounterPartyOriginatorAddress", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CounterPartyOriginatorId", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CounterPartyOriginatorName", "string", "varchar2"));
                // The ultimate-counterparty columns are filled from NAME and ID subfields that
                // follow ULTD, ULTB or ULTC.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "UltimateCounterpartyDebtorId", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "UltimateCounterpartyDebtorName", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "UltimateCounterpartyOnBehalfId", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "UltimateCounterpartyOnBehalfName", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "IntermediaryBank", "string", "varchar2"));
                // The amount, charge and rate columns are kept as raw strings from :86:; they are
                // not parsed as numbers.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "OriginalAmount", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CompensationAmount", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "Charges", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ExchangeRate", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "DebtorId", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "MandateId", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ClientOrderedRef", "string", "varchar2"));
                // The four CNTP columns come from the four consecutive subfields that follow a
                // CNTP code.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CounterPartyIdAccountNumber", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CounterPartyIdBicCode", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CounterPartyIdName", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CounterPartyIdCity", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "UltimateCounterpartyCreditorName", "string", "varchar2"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "UltimateCounterpartyCreditorId", "string", "varchar2"));
                // Collects :86: tokens that match no known code, joined with "/".
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "Unparseable", "string", "varchar2"));
                // Last column: the full :86: text, including its continuation lines, before it is
                // split into subfields.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "InformationToAccountOwner", "string", "varchar2"));

                return true;

            default:
                // Other object names get the base provider's column definitions, and idCounter is
                // passed on by reference so ids keep rising.
                return base.GetObjectDefinitionFields(owner,
                    executionOptions,
                    sqlExecutionStep,
                    objectDefinition,
                    ref idCounter,
                    out result);
        }
    }

    private readonly static Regex REGEX_PARTY_ACCOUNT_OWNER_IDENTIFICATION_CODE_ISSUER
            = new(@"\/([A-Z]+)\/([^/]*)", RegexOptions.Compiled);

    /// <summary>
    /// Tags that mark the start of a new record. The :86: parser checks this set to decide where
    /// its multi-line text ends; a following line whose tag is not in it is treated as more :86:
    /// text.
    /// </summary>
    private readonly static HashSet<string> SET_STARTERS
      = new ()
        {
            "20",
            "25",
            "28",
            "28C",
            "60F",
            "60M",
            "61",
            "62F",
            "62M",
            "64",
            "65",
            "86",
        };

    /// <summary>
    /// Sort of flyweight.
    /// </summary>
    private class SwiftStatement
    {
        /// <summary>
        /// Copied into the first column of every row produced from this statement.
        /// </summary>
        public string FileName;

        /// <summary>
        /// Account part of :25:, with the currency suffix removed when one is detected.
        /// </summary>
        public string AccountIdentification;

        /// <summary>
        /// Currency part of :25:; set to "EUR" when the field ends in three digits and has no
        /// space.
        /// </summary>
        public string AccountCurrency;

        /// <summary>
        /// Filled from :64:; like the other balances it stays null when the tag is absent.
        /// </summary>
        public decimal? ClosingAvailableBalanceAmount;

        public string ClosingAvailableBalanceDebitCredit;

        public DateTime? ClosingAvailableBalanceEntryDate;

        /// <summary>
        /// Filled from :62F:.
        /// </summary>
        public decimal? ClosingBalanceAmount;

        public string ClosingBalanceDebitCredit;

        public DateTime? ClosingBalanceEntryDate;

        /// <summary>
        /// The three-letter code at positions 7 to 9 of :60F:; the closing and forward balance
        /// fields skip those positions without storing them.
        /// </summary>
        public string CurrencyCode;

        /// <summary>
        /// Filled from :65:.
        /// </summary>
        public decimal? ForwardValueBalanceAmount;

        public string ForwardValueBalanceDebitCredit;

        public DateTime? ForwardValueBalanceEntryDate;

        /// <summary>
        /// Filled from :60F:, with the amount parsed as a decimal under the Dutch culture.
        /// </summary>
        public decimal? OpeningBalanceAmount;

        public string OpeningBalanceDebitCredit;

        public DateTime? OpeningBalanceEntryDate;

        /// <summary>
        /// Second half of :28C:; null when the field contains no slash.
        /// </summary>
        public int? SequenceNumber;

        /// <summary>
        /// First half of :28C:, or the whole field when it has no slash; a parsed 0 is stored as
        /// null.
        /// </summary>
        public int? StatementNumber;

        /// <summary>
        /// Set from the :20: value only for the 940S form; otherwise null.
        /// </summary>
        public DateTime? TransactionReferenceNumberEntryDate;

        /// <summary>
        /// The raw :20: value. Its arrival starts this statement object.
        /// </summary>
        public string TransactionReferenceNumber;

        /// <summary>
        /// :61: lines append to this list in file order, and :86: fills in the last entry added.
        /// </summary>
        public readonly List<SwiftStatementLine> DetailLines;

        /// <summary>
        /// Created when a :20: line is read; every other field is filled by later tags until the
        /// next :20: or the end of the text.
        /// </summary>
        public SwiftStatement(string fileName)
        {
            this.FileName = fileName;
            this.DetailLines = new();
        }
    }

    /// <summary>
    /// Sort of flyweight.
    /// </summary>
    private class SwiftStatementLine
    {
        /// <summary>
        /// Numbers are set when the :61: line is read; all other fields are filled while the rest
        /// of that :61: value and the following :86: are parsed.
        /// </summary>
        public SwiftStatementLine(int? fileLineNumber,
                                  int? statementLineNumber)
        {
            FileLineNumber = fileLineNumber;
            StatementLineNumber = statementLineNumber;
        }

        /// <summary>
        /// One-based position of the :61: line in the split text (loop index plus one), counting
        /// skipped header and empty lines too.
        /// </summary>
        public int? FileLineNumber;

        /// <summary>
        /// One-based position within its statement, taken from the count of DetailLines before this
        /// line is added.
        /// </summary>
        public int? StatementLineNumber;

        /// <summary>
        /// Filled from ACCW in :86:.
        /// </summary>
        public string AccountNumberCounterParty;

        /// <summary>
        /// The part of :61: from the first "//" onward, slashes included; null when there is no
        /// "//".
        /// </summary>
        public string AccountServicingInstitutionsReference;

        /// <summary>
        /// Parsed from the characters between the debit/credit mark (or capital code) and the first
        /// 'N' after it.
        /// </summary>
        public decimal? Amount;

        /// <summary>
        /// Filled from PREF in :86:.
        /// </summary>
        public string BatchReference;

        /// <summary>
        /// An optional single non-digit letter between the debit/credit mark and the amount in
        /// :61:.
        /// </summary>
        public string CapitalCode;

        /// <summary>
        /// Filled from ADDR when the most recent party code was BENM.
        /// </summary>
        public string CounterPartyBeneficiaryAddress;

        public string CounterPartyBeneficiaryId;

        public string CounterPartyBeneficiaryName;

        /// <summary>
        /// Filled from ADDR when the most recent party code was ORDP.
        /// </summary>
        public string CounterPartyOriginatorAddress;

        public string CounterPartyOriginatorId;

        public string CounterPartyOriginatorName;

        /// <summary>
        /// Filled from either CSID or CRED in :86:; when both appear, the later one wins.
        /// </summary>
        public string CreditorId;

        /// <summary>
        /// The one-letter mark of :61:, read after R when the entry is reversed.
        /// </summary>
        public string DebitCredit;

        /// <summary>
        /// Filled from EREF in :86:.
        /// </summary>
        public string EndToEndReference;

        /// <summary>
        /// Full :86: text with its continuation lines joined without separators.
        /// </summary>
        public string InformationToAccountOwner;

        /// <summary>
        /// Null when the character after the six-digit value date is not a digit, meaning the
        /// optional entry date is absent.
        /// </summary>
        public int? EntryDateMmDd;

        /// <summary>
        /// Filled from ISDT and kept as raw text, not parsed as a date.
        /// </summary>
        public string InterbankSettlementDate;

        /// <summary>
        /// Filled from MARF in :86:.
        /// </summary>
        public string MandateReference;

        /// <summary>
        /// Filled from PURP or from CD, whichever appears last.
        /// </summary>
        public string PurposeCode;

        /// <summary>
        /// The :61: text between the four-character transaction type and "//", or the rest of the
        /// field with trailing spaces trimmed when there is no "//".
        /// </summary>
        public string ReferenceAccountOwner;

        /// <summary>
        /// The REMI text after whitespace trimming, with the space after each 35-character block
        /// removed.
        /// </summary>
        public string RemittanceInformation;

        /// <summary>
        /// Filled from RTRN in :86:.
        /// </summary>
        public string ReturnCode;

        /// <summary>
        /// True when an R precedes the debit/credit mark in :61:.
        /// </summary>
        public bool ReverseDebitCredit;

        /// <summary>
        /// The next line after :61: when it does not start with ':'; that line is then consumed and
        /// not parsed as a record.
        /// </summary>
        public string SupplementaryDetails;

        /// <summary>
        /// Four characters starting at the first 'N' after the amount, so the 'N' itself is
        /// included.
        /// </summary>
        public string TransactionType;

        /// <summary>
        /// The ultimate-counterparty fields take their values from ID or NAME according to which of
        /// ULTD, ULTB or ULTC came last.
        /// </summary>
        public string UltimateCounterpartyDebtorId;

        public string UltimateCounterpartyDebtorName;

        public string UltimateCounterpartyOnBehalfId;

        public string UltimateCounterpartyOnBehalfName;

        /// <summary>
        /// Six-digit YYMMDD value date from the start of :61:, with the century fixed to 20.
        /// </summary>
        public DateTime? ValueDate;

        /// <summary>
        /// Filled from IBK in :86:.
        /// </summary>
        public string IntermediaryBank;

        /// <summary>
        /// Raw text from OCMT; it is not converted to a number.
        /// </summary>
        public string OriginalAmount;

        public string CompensationAmount;

        public string Charges;

        public string ExchangeRate;

        /// <summary>
        /// Filled from DEBT in :86:.
        /// </summary>
        public string DebtorId;

        /// <summary>
        /// Filled from MREF in :86:, while MandateReference comes from MARF.
        /// </summary>
        public string MandateId;

        /// <summary>
        /// Filled from KREF in :86:.
        /// </summary>
        public string ClientOrderedRef;

        /// <summary>
        /// The four CNTP fields are filled in order from the four subfields after CNTP: account,
        /// BIC, name, city.
        /// </summary>
        public string CounterPartyIdAccountNumber;

        public string CounterPartyIdBicCode;

        public string CounterPartyIdName;

        public string CounterPartyIdCity;

        /// <summary>
        /// Filled from NAME and ID after ULTC.
        /// </summary>
        public string UltimateCounterpartyCreditorName;

        public string UltimateCounterpartyCreditorId;

        /// <summary>
        /// Unknown :86: tokens joined with "/", in the order they appear.
        /// </summary>
        public string Unparseable;
    }

    /// <summary>
    /// Fetch data witin one partition.
    /// </summary>
    /// <param name="owner" />
    /// <param name="executionOptions" />
    /// <param name="text"></param>
    /// <param name="objectDefinition"></param>
    /// <param name="queryObject"></param>
    /// <param name="parameters"></param>
    /// <param name="fileName"></param>
    /// <returns></returns>
    protected override IEnumerable<ISparseArray> FetchDataOnePartitionSpecific(GlobalState owner,
        ExecutionOptions executionOptions, 
        string text,
        ObjectDefinition objectDefinition,
        QueryObject queryObject,
        ParameterList parameters,
        string fileName)
    {

        // An iterator method: parsing runs on the first MoveNext. Null or empty text yields no
        // rows.
        if (string.IsNullOrEmpty(text))
        {
            yield break;
        }


        string[] lines = text.Split( new string[] { "\r\n", "\n" },
            StringSplitOptions.None);

        // Dutch culture uses a decimal comma, so passing it to the amount conversions lets a value
        // such as "1234,56" be read as 1234.56.
        CultureInfo  cultureProvider = new("nl");

        // Statements are collected in full before any row is yielded, so a parse error anywhere in
        // the text throws before the first row.
        List<SwiftStatement> swiftStatements = new();

        // The statement being built; a :20: replaces it, and it is added to swiftStatements either
        // on the next :20: or after the loop.
        SwiftStatement statement = null;

        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i];
            // Context attached to any exception from this line: zero-based index formatted with
            // group separators, the raw line and the file name.
            string prefix = $"{i:N0} - {line} - {fileName}";

            // Declared outside the try so the catch can report it; it is still null when the
            // failure happens before the tag is read.
            string recordType = null;
            try
            {
                // Blank lines are skipped wherever they occur.
                if (string.IsNullOrEmpty(line))
                {
                    continue;
                }

                // A "-}" trailer is skipped only as the last line, or as the second-to-last line
                // when the last line is empty (the usual result of a final newline). Anywhere else
                // it reaches the tag check and throws.
                if (line == "-}" && (i == lines.Length - 1 || (i == lines.Length - 2 && lines[i + 1].Length == 0)))
                {
                    // end message in transmission.
                    continue;
                }

                if (i == 0 && line.StartsWith("{1:"))
                {
                    // Begin message in transmission.
                    continue;
                }

                if (i == 1 && line.StartsWith("{2:"))
                {
                    // Recieved message in transmission.
                    continue;
                }

                if (i == 2 && line.StartsWith("{4:"))
                {
                    // Reception Notification in transmission.
                    continue;
                }

                // Both the ":940:" and the ":940" first-line markers are skipped, but only on the
                // first line.
                if (i == 0 && line.Equals(":940:"))
                {
                    // File starts with ":940".
                    continue;
                }

                if (i == 0 && line.Equals(":940"))
                {
                    // File starts with ":940".
                    continue;
                }

                // A line made of the single 0x1A control character is skipped wherever it appears.
                if (line == "\x1A")
                {
                    // Full ending in section 1.
                    continue;
                }

                // Limiting the split to three parts keeps colons inside the value. For example
                // ":86:/EREF/A:B" gives "", "86" and "/EREF/A:B", so a well-formed line always has
                // arrayLength 2.
                String[] lineArray = line.Split(new char[] { ':' }, 3);
                if (lineArray.Length == 0)
                {
                    throw new DraritixSqlException(owner, executionOptions, 
                        "itgensmo002", 
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo002_user_message"));

                }

                // A line that does not start with ':' leaves text in the first part and is
                // rejected with the line quoted; this is also how an unexpected "-}" or a stray
                // text line ends up failing.
                if (!String.IsNullOrEmpty(lineArray[0]))
                {
                    throw new DraritixSqlException(owner, executionOptions, 
                        "itgensmo003", 
                        StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo003_user_message_par1"), line));

                }

                // The tag between the first two colons selects the case below; a line of just ":"
                // gives an empty tag, which falls to the default and throws.
                recordType = lineArray[1];
                // Counts the parts after the leading empty one. A line such as ":20" with no
                // closing colon gives 1, and every case rejects that.
                int arrayLength = lineArray.Length - 1;

                switch (recordType)
                {
                    // :20: always starts a new statement, even when the previous one had no other
                    // tags.
                    case "20":
                        if (arrayLength != 2)
                        {
                            throw new DraritixSqlException(owner, executionOptions, 
                                "itgensmo005",
                                StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo005_user_message_par1"), arrayLength));
                        }

                        String field20 = lineArray[2];

                        DateTime? fileCreationDate = null;
                        // Only a ten-character value made of "940S" plus six digits gives a
                        // creation date; those digits are read as YYMMDD with "20" prepended. Any
                        // other :20: value leaves the date null.
                        if (lineArray[2].StartsWith("940S") && lineArray[2].Length == 10)
                        {
                            // 940S140805
                            fileCreationDate = DataUtility.ConvertToDateTime(owner, executionOptions,
                                "20" + lineArray[2].Substring(4, 6), "yyyyMMdd").Value;
                        }

                        // Statements are added to the list only when closed, here by the next :20:
                        // or after the loop, so the final statement needs the flush after the
                        // loop.
                        if (statement != null)
                        {
                            swiftStatements.Add(statement);
                        }

                        statement = new(fileName);
                        statement.TransactionReferenceNumberEntryDate = fileCreationDate;
                        statement.TransactionReferenceNumber = field20;
                        break;
                    case "25":
                        if (arrayLength != 2)
                        {
                            throw new DraritixSqlException(owner, executionOptions, 
                                "itgensmo008",
                                StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo008_user_message_par1"), arrayLength));
                        }

                        // Splits account and currency. "ACCT123 EUR" splits at the last space;
                        // "ACCT123EUR" loses its last three characters as currency; "ACCT123456"
                        // ends in three digits, so the whole value is the account and the currency
                        // defaults to EUR.
                        String field25 = lineArray[2];
                        String accountIdentification;
                        String accountCurrency;
                        if (!field25.Contains(" "))
                        {
                            // The three-character lookback below needs more than three characters,
                            // so a value of three or fewer without a space is rejected.
                            if (field25.Length <= 3)
                            {
                                throw new DraritixSqlException(owner, executionOptions, 
                                    "itgensmo033",
                                    StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo033_user_message_par1"), field25));
                            }

                            int laatstePositie = field25.Length - 1;
                            if (Char.IsDigit(field25[laatstePositie]) && Char.IsDigit(field25[laatstePositie - 1]) && Char.IsDigit(field25[laatstePositie - 2]))
                            {
                                // No currency code present.
                                accountIdentification = field25;
                                accountCurrency = "EUR";
                            }
                            else
                            {
                                int rekeningB = field25.Length - 3;
                                accountIdentification = field25.Substring(0, rekeningB);
                                accountCurrency = field25.Substring(rekeningB);
                            }
                        }
                        else
                        {
                            int laatsteSpatie = field25.LastIndexOf(' ');
                            accountIdentification = field25.Substring(0, laatsteSpatie);
                            accountCurrency = field25.Substring(laatsteSpatie + 1);
                        }

                        // The null check comes after field validation, so a malformed :25: reports
                        // its format error even when no :20: came first.
                        if (statement == null)
                        {
                            throw new DraritixSqlException(owner, executionOptions, 
                                "itgensmo026",
                                StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo026_user_message_par1"), recordType));
                        }

                        statement.AccountIdentification = accountIdentification;
                        statement.AccountCurrency = accountCurrency;

                        break;
                    // :28: and :28C: are parsed the same way.
                    case "28":
                    case "28C":
                        if (arrayLength != 2)
                        {
                            throw new DraritixSqlException(owner, executionOptions, 
                                "itgensmo009",
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo009_user_message"),
                                StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo009_hint_par2"), 2, arrayLength));
                        }

                        String field28C = lineArray[2];

                        int? statementNumber;
                        int? sequenceNumber;

                        // Without a slash, the whole value is the statement number and there is no
                        // sequence number. With one slash, "00012/001" gives statement 12 and
                        // sequence 1; more than one slash throws.
                        if (!field28C.Contains("/"))
                        {
                            statementNumber = DataUtility.ConvertToShort(owner, executionOptions, field28C);
                            sequenceNumber = null;
                        }
                        else
                        {
                            var value28CArray = field28C.Split('/');
                            if (value28CArray.Length != 2)
                            {
                                throw new DraritixSqlException(owner, executionOptions, 
                                    "itgensmo010",
                                    StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo010_user_message_par1"), value28CArray.Length),
                                    StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo010_hint_par1"), 2));

                            }

                            statementNumber = DataUtility.ConvertToShort(owner, executionOptions, value28CArray[0]);
                            sequenceNumber = DataUtility.ConvertToShort(owner, executionOptions, value28CArray[1]);
                        }


                        // A parsed 0 is stored as null, so the column reads as absent rather than
                        // zero.
                        if (statementNumber == 0)
                        {
                            // ABN AMRO may produce 0.
                            statementNumber = null;
                        }

                        if (statement == null)
                        {
                            throw new DraritixSqlException(owner, executionOptions, 
                                "itgensmo027",
                                StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo027_user_message_par1"), recordType));

                        }

                        statement.StatementNumber = statementNumber;
                        statement.SequenceNumber = sequenceNumber;

                        break;
                    // Layout: one debit/credit letter, six-digit YYMMDD, three-letter currency,
                    // then the amount from position 10. For example "C" + YYMMDD + "EUR" +
                    // "1234,56" gives C, the date, EUR and 1234.56.
                    case "60F":
                        if (arrayLength != 2)
                        {
                            throw new DraritixSqlException(owner, executionOptions, 
                                "itgensmo011",
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo011_user_message"),
                                StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo011_hint_par2"), 2, arrayLength));

                        }

                        String field60F = lineArray[2];
                        // Eleven characters is the minimum for one letter, six date digits, three
                        // currency letters and at least one amount character.
                        if (field60F.Length < 11)
                        {
                            throw new ValidationException(owner, executionOptions, 
                                "itgensmo012",
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo012_user_message"),
                                StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo012_hint_par2"), 11, field60F.Length));

                        }

                        string openingBalanceDebitCredit = field60F.Substring(0, 1);
                        DateTime openingBalanceEntryDate = DataUtility.ConvertToDateTime(owner, executionOptions,
                                "20" + field60F.Substring(1, 6), "yyyyMMdd").Value;
                        string openingbalanceCurrencyCode = field60F.Substring(7, 3);
                        decimal openingBalanceAmount = DataUtility.ConvertToDecimal(owner, executionOptions,
                            field60F.Substring(10), cultureProvider)!.Value;

                        if (statement == null)
                        {
                            throw new DraritixSqlException(owner, executionOptions,
                                "itgensmo028",
                                StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo028_user_message_par1"), recordType));

                        }

                        statement.OpeningBalanceDebitCredit = openingBalanceDebitCredit;
                        statement.OpeningBalanceEntryDate = openingBalanceEntryDate;
                        statement.CurrencyCode = openingbalanceCurrencyCode;
                        statement.OpeningBalanceAmount = openingBalanceAmount;
                        break;
                    // :61: builds one transaction line. Trace "YYMMDD" + "MMDD" +
                    // "C1234,56NTRFREF1//BANK1": offset 6 is a digit, so the entry date is read
                    // and the offset moves to 10; 'C' is not 'R', so it becomes DebitCredit and
                    // the offset is 11; '1' is a digit, so there is no capital code; the amount
                    // runs from 11 up to 'N' at 18, giving 1234.56; the type is "NTRF"; the owner
                    // reference is "REF1"; the bank reference is "//BANK1".
                    case "61":
                        if (arrayLength != 2)
                        {
                            throw new DraritixSqlException(owner, executionOptions, 
                                "itgensmo013",
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo013_user_message"),
                                StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo013_hint_par2"), 2, arrayLength));

                        }

                        String field61 = lineArray[2];
                        // At least 13 characters are required before the fixed offsets are read.
                        if (field61.Length < 13)
                        {
                            throw new ValidationException(owner, executionOptions, 
                                "itgensmo014",
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo014_user_message"));

                        }

                        if (statement == null)
                        {
                            throw new DraritixSqlException(owner, executionOptions, 
                                "itgensmo029",
                                StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo029_user_message_par1"), recordType));

                        }

                        // Both numbers are one-based: i + 1 for the line in the text and Count + 1
                        // for the position within the statement.
                        SwiftStatementLine statementLine = new(i + 1, statement.DetailLines.Count + 1);

                        // YYMMDD
                        statementLine.ValueDate = DataUtility.ConvertToDateTime(owner, executionOptions, 
                            "20" + field61.Substring(0, 6), "yyyyMMdd")!.Value;

                        //
                        // MMDD
                        //
                        int yearMonthDayOffset = 6;

                        // The optional four-digit entry date is detected only by whether the
                        // character after the value date is a digit.
                        if (Char.IsDigit(field61[yearMonthDayOffset]))
                        {
                            statementLine.EntryDateMmDd = DataUtility.ConvertToInt32(owner, executionOptions, field61.Substring(yearMonthDayOffset, 4));
                            yearMonthDayOffset += 4;
                        }
                        else
                        {
                            statementLine.EntryDateMmDd = null;
                        }

                        // Debit/Credit
                        if (field61[yearMonthDayOffset] == 'R')
                        {
                            // Reversed entry.
                            statementLine.DebitCredit = field61.Substring(yearMonthDayOffset + 1, 1);
                            // An R prefix is consumed together with the following mark, so the
                            // offset moves two places.
                            statementLine.ReverseDebitCredit = true;
                            yearMonthDayOffset += 2;
                        }
                        else
                        {
                            // Without R, the single character at the offset is the debit/credit
                            // mark.
                            statementLine.DebitCredit = field61.Substring(yearMonthDayOffset, 1);
                            statementLine.ReverseDebitCredit = false;
                            yearMonthDayOffset += 1;
                        }

                        // A non-digit after the mark is taken as a one-letter capital code; a
                        // digit means the amount starts here.
                        if (!Char.IsDigit(field61[yearMonthDayOffset]))
                        {
                            statementLine.CapitalCode = field61.Substring(yearMonthDayOffset, 1);
                            yearMonthDayOffset += 1;
                        }

                        // Value with decimal comma.
                        int amountOffset = field61.IndexOf('N', yearMonthDayOffset);

                        // Without an 'N' after the amount there is no transaction type to read, so
                        // the line is rejected.
                        if (amountOffset == -1)
                        {
                            throw new ValidationException(owner, executionOptions, 
                                "itgensmo025",
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo025_user_message"),
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo025_hint"));

                        }

                        // The amount is the text between the current offset and the 'N', parsed
                        // with the Dutch culture so a decimal comma works.
                        statementLine.Amount = DataUtility.ConvertToDecimal(owner, executionOptions, field61.Substring(yearMonthDayOffset, amountOffset - yearMonthDayOffset), cultureProvider)!.Value;

                        // The 'N' belongs to the transaction type, so the offset moves onto it
                        // rather than past it.
                        yearMonthDayOffset = amountOffset;

                        statementLine.TransactionType = field61.Substring(yearMonthDayOffset, 4);
                        yearMonthDayOffset += 4;

                        // The first "//" after the transaction type separates the owner's
                        // reference from the bank's reference.
                        int slashesOffset = field61.IndexOf("//", yearMonthDayOffset);

                        if (slashesOffset == -1)
                        {
                            // With no "//", everything left becomes the owner reference, with
                            // trailing spaces trimmed, and the bank reference stays null.
                            statementLine.ReferenceAccountOwner = field61.Substring(yearMonthDayOffset).TrimEnd();
                            statementLine.AccountServicingInstitutionsReference = null;
                        }
                        else
                        {
                            statementLine.ReferenceAccountOwner = field61.Substring(yearMonthDayOffset, slashesOffset - yearMonthDayOffset);
                            // The bank reference keeps its leading "//", because the substring
                            // starts at the slashes.
                            statementLine.AccountServicingInstitutionsReference = field61.Substring(slashesOffset);
                        }

                        // A following line without a leading ':' becomes SupplementaryDetails, and
                        // the i++ stops the for loop from parsing it again.
                        if (i + 1 < lines.Length && !lines[i + 1].StartsWith(":"))
                        {
                            // Niet een nieuw record begin, dus vervolg van de vorige in diezelfde regel.
                            statementLine.SupplementaryDetails = lines[i + 1];

                            // Skip de volgende.
                            i++;
                        }
                        else
                        {
                            statementLine.SupplementaryDetails = null;
                        }

                        // The line is added only after all of its fields are set, so :86: finds it
                        // as the last entry.
                        statement.DetailLines.Add(statementLine);
                        break;
                    case "86":
                        if (arrayLength != 2)
                        {
                            throw new DraritixSqlException(owner, executionOptions, 
                                "itgensmo015",
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo015_user_message"),
                                StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo015_hint_par2"), 2, arrayLength));

                        }

                        // :86: details always go to the most recently added line of the current
                        // statement.
                        SwiftStatementLine lastLine = statement.DetailLines[statement.DetailLines.Count - 1];

                        // The first line of the :86: value; the loop below appends continuation
                        // lines with no separator.
                        string value861 = lineArray[2];

                        // there may be more lines belonging to :86, read those next.
                        var stop861 = false;
                        // Scans ahead until the end of the text or a line that looks like ":NN:"
                        // or ":NNX:" with a tag in SET_STARTERS. For example ":61:..." stops the
                        // scan, while ":99:x", a line without a leading colon, or an empty line is
                        // appended.
                        while (!stop861)
                        {
                            // At the end of the text the flag is set, and continue returns to the
                            // while test, which then exits.
                            if (i + 1 >= lines.Length)
                            {
                                stop861 = true;
                                continue;
                            }

                            string alinea861 = lines[i + 1];
                            if (!alinea861.StartsWith(":"))
                            {
                                stop861 = false;
                            }
                            else if (alinea861.Length < 4)
                            {
                                stop861 = false;
                            }
                            else if (!Char.IsDigit(alinea861[1]))
                            {
                                stop861 = false;
                            }
                            else
                            {
                                // Searching from index 1 finds the colon that closes the tag; a
                                // closing colon at index 3 or 4 allows tags of two or three
                                // characters such as "61" or "62F".
                                var dubbelePuntIdx = alinea861.IndexOf(":", 1);
                                if (dubbelePuntIdx == -1)
                                {
                                    stop861 = false;
                                }
                                else if (dubbelePuntIdx > 4)
                                {
                                    stop861 = false;
                                }
                                else
                                {
                                    var veldCode861 = alinea861.Substring(1, dubbelePuntIdx - 1);

                                    // A well-formed tag that is not in SET_STARTERS is still
                                    // treated as continuation text.
                                    stop861 = SET_STARTERS.Contains(veldCode861);
                                }
                            }

                            if (!stop861)
                            {
                                // Niet een nieuw record begin, dus vervolg.
                                value861 += lines[i + 1];
                                // Advancing i consumes the continuation line, so the for loop
                                // resumes after it.
                                i++;
                            }
                        }

                        // The raw joined text is stored before splitting, so
                        // InformationToAccountOwner keeps everything, including tokens that end up
                        // in Unparseable.
                        lastLine.InformationToAccountOwner = value861;

                        // Splitting on '/' turns "/EREF/ABC/REMI/text" into "", "EREF", "ABC",
                        // "REMI", "text"; the leading empty part is dropped below, so parsing
                        // starts at a code.
                        Queue<string> parts = new(value861.Split('/'));

                        if (string.IsNullOrEmpty(parts.Peek()))
                        {
                            // Starts with separator.
                            parts.Dequeue();
                        }

                        // The last party code seen (BENM, ORDP, ULTD, ULTB or ULTC); it decides
                        // where later NAME, ID and ADDR values go, and it holds until another
                        // party code replaces it.
                        string previousCode861 = null;
                        // Each recognised code takes its value from the next part, so code and
                        // value are consumed in pairs; CNTP takes four parts.
                        while (parts.Count > 0)
                        {
                            var currentCode = parts.Dequeue();
                            if (currentCode == null)
                            {
                                continue;
                            }

                            switch (currentCode)
                            {
                                case "EREF":
                                    lastLine.EndToEndReference = parts.Dequeue();
                                    break;
                                case "KREF":
                                    lastLine.ClientOrderedRef = parts.Dequeue();
                                    break;
                                case "MREF":
                                    lastLine.MandateId = parts.Dequeue();
                                    break;
                                case "MARF":
                                    lastLine.MandateReference = parts.Dequeue();
                                    break;
                                case "PREF":
                                    lastLine.BatchReference = parts.Dequeue();
                                    break;
                                case "RTRN":
                                    lastLine.ReturnCode = parts.Dequeue();
                                    break;
                                case "ACCW":
                                    lastLine.AccountNumberCounterParty = parts.Dequeue();
                                    break;
                                case "IBK":
                                    lastLine.IntermediaryBank = parts.Dequeue();
                                    break;
                                case "OCMT":
                                    lastLine.OriginalAmount = parts.Dequeue();
                                    break;
                                case "COAM":
                                    lastLine.CompensationAmount = parts.Dequeue();
                                    break;
                                case "CHGS":
                                    lastLine.Charges = parts.Dequeue();
                                    break;
                                case "EXCH":
                                    lastLine.ExchangeRate = parts.Dequeue();
                                    break;
                                // The part after BENM is consumed and discarded. In
                                // "/BENM//NAME/Foo" that part is empty, and NAME then stores "Foo"
                                // as the beneficiary name.
                                case "BENM":
                                    // Draw party later, as name/id are not per line type.
                                    parts.Dequeue();
                                    previousCode861 = currentCode;
                                    break;
                                case "ORDP":
                                    // Draw party later, as name/id are not per line type.
                                    parts.Dequeue();
                                    previousCode861 = currentCode;
                                    break;
                                // Reflows remittance text: once a block of 35 counted characters
                                // is complete, a space that immediately follows is dropped and the
                                // count restarts. Thirty-five letters, a space, then more text
                                // gives the 35 letters directly followed by the rest.
                                case "REMI":
                                    String remi = parts.Dequeue();
                                    remi = remi.TrimAllWhitespaces();
                                    int lineLength = 0;
                                    bool metVuleBlokLengte = false;
                                    StringBuilder nieuweRemi = new StringBuilder(remi.Length);
                                    for (int j = 0; j < remi.Length; j++)
                                    {
                                        char chr = remi[j];
                                        // The block flag keeps this from firing at count zero, so
                                        // a space at the very start of a block is kept.
                                        if (lineLength % 35 == 0 && metVuleBlokLengte && chr == ' ')
                                        {
                                            lineLength = 0;
                                            metVuleBlokLengte = false;
                                            continue;
                                        }

                                        nieuweRemi.Append(chr);

                                        // CR and LF are copied but not counted, so line breaks do
                                        // not shift the 35-character block boundaries.
                                        if (chr == '\n' || chr == '\r')
                                        {
                                            continue;
                                        }

                                        lineLength++;
                                        metVuleBlokLengte = true;
                                    }

                                    lastLine.RemittanceInformation = nieuweRemi.ToString();
                                    break;
                                // CSID and CRED both set the creditor id; when both occur, the
                                // later one wins.
                                case "CSID":
                                case "CRED":
                                    lastLine.CreditorId = parts.Dequeue();
                                    break;
                                case "DEBT":
                                    lastLine.DebtorId = parts.Dequeue();
                                    break;
                                // Reads four consecutive parts: account number, BIC code, name and
                                // city, in that order.
                                case "CNTP":
                                    lastLine.CounterPartyIdAccountNumber = parts.Dequeue();
                                    lastLine.CounterPartyIdBicCode = parts.Dequeue();
                                    lastLine.CounterPartyIdName = parts.Dequeue();
                                    lastLine.CounterPartyIdCity = parts.Dequeue();
                                    break;
                                case "ISDT":
                                    lastLine.InterbankSettlementDate = parts.Dequeue();
                                    break;
                                // These codes only record the party context; their own value part
                                // is consumed and discarded, as with BENM and ORDP.
                                case "ULTD":
                                case "ULTB":
                                case "ULTC":
                                    parts.Dequeue();
                                    previousCode861 = currentCode;
                                    break;
                                // PURP and CD both set the purpose code.
                                case "PURP":
                                case "CD":
                                    lastLine.PurposeCode = parts.Dequeue();
                                    break;
                                // NAME is routed by the last party code; with no earlier party
                                // code, the value is consumed and dropped.
                                case "NAME":
                                    var name86 = parts.Dequeue();
                                    if (previousCode861 == "ULTB")
                                    {
                                        lastLine.UltimateCounterpartyOnBehalfName = name86;
                                    }
                                    else if (previousCode861 == "ULTC")
                                    {
                                        lastLine.UltimateCounterpartyCreditorName = name86;
                                    }
                                    else if (previousCode861 == "ULTD")
                                    {
                                        lastLine.UltimateCounterpartyDebtorName = name86;
                                    }
                                    else if (previousCode861 == "BENM")
                                    {
                                        lastLine.CounterPartyBeneficiaryName = name86;
                                    }
                                    else if (previousCode861 == "ORDP")
                                    {
                                        lastLine.CounterPartyOriginatorName = name86;
                                    }

                                    break;
                                // ID is routed the same way as NAME; after ULTD, for example, both
                                // NAME and ID go to the debtor fields.
                                case "ID":
                                    var id86 = parts.Dequeue();
                                    if (previousCode861 == "ULTB")
                                    {
                                        lastLine.UltimateCounterpartyOnBehalfId = id86;
                                    }
                                    else if (previousCode861 == "ULTC")
                                    {
                                        lastLine.UltimateCounterpartyCreditorId = id86;
                                    }
                                    else if (previousCode861 == "ULTD")
                                    {
                                        lastLine.UltimateCounterpartyDebtorId = id86;
                                    }
                                    else if (previousCode861 == "BENM")
                                    {
                                        lastLine.CounterPartyBeneficiaryId = id86;
                                    }
                                    else if (previousCode861 == "ORDP")
                                    {
                                        lastLine.CounterPartyOriginatorId = id86;
                                    }

                                    break;
                                // ADDR is stored only for BENM and ORDP; after an ULT code, or
                                // with no party code, it is consumed and dropped.
                                case "ADDR":
                                    var address86 = parts.Dequeue();
                                    if (previousCode861 == "BENM")
                                    {
                                        lastLine.CounterPartyBeneficiaryAddress = address86;
                                    }
                                    else if (previousCode861 == "ORDP")
                                    {
                                        lastLine.CounterPartyOriginatorAddress = address86;
                                    }

                                    break;
                                // Unrecognised tokens, including values that follow an unknown
                                // code, are collected one by one. "XYZ" followed by "abc" gives
                                // "XYZ/abc". An empty trailing part sets the field to empty, and
                                // the next token then replaces it.
                                default:
                                    if (string.IsNullOrEmpty(lastLine.Unparseable))
                                    {
                                        lastLine.Unparseable = currentCode;
                                    }
                                    else
                                    {
                                        lastLine.Unparseable = lastLine.Unparseable + "/" + currentCode;
                                    }

                                    break;
                            }
                        }

                        break;
                    case "62F":
                        if (arrayLength != 2)
                        {
                            throw new DraritixSqlException(owner, executionOptions, 
                                "itgensmo017",
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo017_user_message"),
                                StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo017_hint_par2"), 2, arrayLength));

                        }

                        // Same layout as :60F:, but positions 7 to 9, the currency, are skipped
                        // without being stored.
                        String field62F = lineArray[2];

                        // 140901CREDIT142435
                        if (field62F.Length < 11)
                        {
                            throw new ValidationException(owner, executionOptions, 
                                "itgensmo034",
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo034_user_message"));

                        }

                        // The debit/credit mark is the first character, and the date is characters
                        // 1 to 6 with "20" prepended.
                        String closingBalanceDebitCredit = field62F.Substring(0, 1); // "C"
                        var closingBalanceEntryDate = DataUtility.ConvertToDateTime(owner, executionOptions, "20" + field62F.Substring(1, 6), "yyyyMMdd")!.Value;
                        // The amount starts at position 10, as in :60F:, and is parsed with the
                        // Dutch culture.
                        var closingBalanceAmount = DataUtility.ConvertToDecimal(owner, executionOptions, field62F.Substring(10), cultureProvider)!.Value;

                        if (statement == null)
                        {
                            throw new DraritixSqlException(owner, executionOptions, 
                                "itgensmo030",
                                StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo030_user_message_par1"), recordType));

                        }

                        statement.ClosingBalanceDebitCredit = closingBalanceDebitCredit;
                        statement.ClosingBalanceEntryDate = closingBalanceEntryDate;
                        statement.ClosingBalanceAmount = closingBalanceAmount;
                        break;
                    case "64":
                        if (arrayLength != 2)
                        {
                            throw new DraritixSqlException(owner, executionOptions, 
                                "itgensmo019",
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo019_user_message"),
                                StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo019_hint_par2"), 2, arrayLength));

                        }

                        // :64: uses the :62F: layout and fills the closing available balance.
                        String field64 = lineArray[2];
                        if (field64.Length < 11)
                        {
                            throw new ValidationException(owner, executionOptions, 
                                "itgensmo020",
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo020_user_message"));

                        }

                        var closingAvailableBalanceDebitCredit = field64.Substring(0, 1); // "D"
                        DateTime? closingAvailableBalanceEntryDate = DataUtility.ConvertToDateTime(owner, executionOptions, "20" + field64.Substring(1, 6), "yyyyMMdd").Value;
                        decimal? closingAvailableBalanceAmount = DataUtility.ConvertToDecimal(owner, executionOptions, field64.Substring(10), cultureProvider).Value;

                        if (statement == null)
                        {
                            throw new DraritixSqlException(owner, executionOptions, 
                                "itgensmo031",
                                StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo031_user_message_par1"), recordType));

                        }

                        statement.ClosingAvailableBalanceDebitCredit = closingAvailableBalanceDebitCredit;
                        statement.ClosingAvailableBalanceEntryDate = closingAvailableBalanceEntryDate;
                        statement.ClosingAvailableBalanceAmount = closingAvailableBalanceAmount;
                        break;
                    case "65":
                        if (arrayLength != 2)
                        {
                            throw new DraritixSqlException(owner, executionOptions, 
                                "itgensmo021",
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo021_user_message"),
                                StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo021_hint_par2"), 2, arrayLength));

                        }

                        // :65: uses the same layout and fills the forward value balance; a second
                        // :65: in a statement overwrites the first.
                        String field65 = lineArray[2];
                        if (field65.Length < 11)
                        {
                            throw new ValidationException(owner, executionOptions, 
                                "itgensmo022",
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo022_user_message"));

                        }

                        var forwardValueBalanceDebitCredit = field65.Substring(0, 1); // "D"
                        DateTime? forwardValueBalanceEntryDate = DataUtility.ConvertToDateTime(owner, executionOptions, "20" + field65.Substring(1, 6), "yyyyMMdd").Value;
                        decimal? forwardValueBalanceAmount = DataUtility.ConvertToDecimal(owner, executionOptions, field65.Substring(10), cultureProvider).Value;

                        if (statement == null)
                        {
                            throw new DraritixSqlException(owner, executionOptions, 
                                "itgensmo032",
                                StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo032_user_message_par1"), recordType));

                        }

                        statement.ForwardValueBalanceDebitCredit = forwardValueBalanceDebitCredit;
                        statement.ForwardValueBalanceEntryDate = forwardValueBalanceEntryDate;
                        statement.ForwardValueBalanceAmount = forwardValueBalanceAmount;
                        break;

                    default:
                        // Any other tag is rejected with the tag in the message; there is no
                        // silent skip for record types not listed above.
                        throw new ValidationException(owner, executionOptions, 
                            "itgensmo018",
                            StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo018_user_message_par1"), recordType));

                }
            }
            catch (Exception exc)
            {
                // Context is added to the exception's Data under fixed keys: the line prefix, the
                // record type and the file name. Callers can then locate the failing line.
                exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key",
                    prefix, false);
                exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swift-mt940-rabo-record-type",
                    recordType, false);
                exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swift-mt940-rabo-file-name",
                    fileName, false);
                // A bare throw rethrows the same exception with its stack trace intact, now
                // carrying the added context.
                throw;
            }
        }

        // Flushes the final statement, which no later :20: closed. A text with no :20: produces no
        // statements and therefore no rows.
        if (statement != null)
        {
            swiftStatements.Add(statement);
        }

        // Table names are matched here as string literals, while GetObjectDefinitionFields
        // switches on the TABLE_ constants; both must name the same tables for a declared table to
        // yield rows.
        string odtName = objectDefinition.TableName;
        switch (odtName)
        {
            case "BankStatements":
                // One row per statement. The values are added in the same order as the twenty
                // columns declared for the statements table.
                foreach (var message in swiftStatements)
                {
                    // Capacity 20 matches the twenty values added below.
                    ISparseArray row = new SparseArray(owner, executionOptions, 20);
                    row.Add(message.FileName);
                    row.Add(message.AccountIdentification);
                    row.Add(message.AccountCurrency);
                    row.Add(message.StatementNumber);
                    row.Add(message.SequenceNumber);
                    row.Add(message.TransactionReferenceNumberEntryDate);
                    row.Add(message.TransactionReferenceNumber);
                    row.Add(message.CurrencyCode);
                    row.Add(message.OpeningBalanceEntryDate);
                    row.Add(message.OpeningBalanceDebitCredit);
                    row.Add(message.OpeningBalanceAmount);
                    row.Add(message.ClosingBalanceEntryDate);
                    row.Add(message.ClosingBalanceDebitCredit);
                    row.Add(message.ClosingBalanceAmount);
                    row.Add(message.ClosingAvailableBalanceEntryDate);
                    row.Add(message.ClosingAvailableBalanceDebitCredit);
                    row.Add(message.ClosingAvailableBalanceAmount);
                    row.Add(message.ForwardValueBalanceEntryDate);
                    row.Add(message.ForwardValueBalanceDebitCredit);
                    row.Add(message.ForwardValueBalanceAmount);

                    yield return row;
                }

                break;
            case "BankStatementLines":
                // One row per :61: line. A statement with no lines produces no rows here but still
                // appears in the statements table.
                foreach (var message in swiftStatements)
                {
                    foreach (var line in message.DetailLines)
                    {
                        // Capacity 67: twenty statement values followed by forty-seven line
                        // values, in the declared column order.
                        ISparseArray row = new SparseArray(owner, executionOptions, 67);
                        row.Add(message.FileName);
                        row.Add(message.AccountIdentification);
                        row.Add(message.AccountCurrency);
                        row.Add(message.StatementNumber);
                        row.Add(message.SequenceNumber);
                        row.Add(message.TransactionReferenceNumberEntryDate);
                        row.Add(message.TransactionReferenceNumber);
                        row.Add(message.CurrencyCode);
                        row.Add(message.OpeningBalanceEntryDate);
                        row.Add(message.OpeningBalanceDebitCredit);
                        row.Add(message.OpeningBalanceAmount);
                        row.Add(message.ClosingBalanceEntryDate);
                        row.Add(message.ClosingBalanceDebitCredit);
                        row.Add(message.ClosingBalanceAmount);
                        row.Add(message.ClosingAvailableBalanceEntryDate);
                        row.Add(message.ClosingAvailableBalanceDebitCredit);
                        row.Add(message.ClosingAvailableBalanceAmount);
                        row.Add(message.ForwardValueBalanceEntryDate);
                        row.Add(message.ForwardValueBalanceDebitCredit);
                        row.Add(message.ForwardValueBalanceAmount);

                        // Line-specific values start here; their order matches the lines-table
                        // column list from FileLineNumber to InformationToAccountOwner.
                        row.Add(line.FileLineNumber);
                        row.Add(line.StatementLineNumber);
                        row.Add(line.BatchReference);
                        row.Add(line.ValueDate);
                        row.Add(line.EntryDateMmDd);
                        row.Add(line.AccountNumberCounterParty);
                        row.Add(line.TransactionType);
                        row.Add(line.DebitCredit);
                        row.Add(line.Amount);
                        row.Add(line.AccountServicingInstitutionsReference);
                        row.Add(line.CapitalCode);
                        row.Add(line.CreditorId);
                        row.Add(line.EndToEndReference);
                        row.Add(line.InterbankSettlementDate);
                        row.Add(line.MandateReference);
                        row.Add(line.PurposeCode);
                        row.Add(line.ReferenceAccountOwner);
                        row.Add(line.RemittanceInformation);
                        row.Add(line.ReturnCode);
                        row.Add(line.ReverseDebitCredit);
                        row.Add(line.SupplementaryDetails);
                        row.Add(line.CounterPartyBeneficiaryAddress);
                        row.Add(line.CounterPartyBeneficiaryId);
                        row.Add(line.CounterPartyBeneficiaryName);
                        row.Add(line.CounterPartyOriginatorAddress);
                        row.Add(line.CounterPartyOriginatorId);
                        row.Add(line.CounterPartyOriginatorName);
                        row.Add(line.UltimateCounterpartyDebtorId);
                        row.Add(line.UltimateCounterpartyDebtorName);
                        row.Add(line.UltimateCounterpartyOnBehalfId);
                        row.Add(line.UltimateCounterpartyOnBehalfName);
                        row.Add(line.IntermediaryBank);
                        row.Add(line.OriginalAmount);
                        row.Add(line.CompensationAmount);
                        row.Add(line.Charges);
                        row.Add(line.ExchangeRate);
                        row.Add(line.DebtorId);
                        row.Add(line.MandateId);
                        row.Add(line.ClientOrderedRef);
                        row.Add(line.CounterPartyIdAccountNumber);
                        row.Add(line.CounterPartyIdBicCode);
                        row.Add(line.CounterPartyIdName);
                        row.Add(line.CounterPartyIdCity);
                        row.Add(line.UltimateCounterpartyCreditorName);
                        row.Add(line.UltimateCounterpartyCreditorId);
                        row.Add(line.Unparseable);
                        row.Add(line.InformationToAccountOwner);

                        yield return row;
                    }
                }

                break;

            default:
                // Because parsing finishes first, an unknown table name throws only after the
                // whole text has been parsed.
                throw new ValidationException(owner, executionOptions, 
                    "itgensmo023",
                    StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo023_user_message_par1"), odtName));

        }
    }
}
