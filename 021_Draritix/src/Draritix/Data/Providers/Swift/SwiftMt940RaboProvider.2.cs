/*
 * Reads MT940 bank statement text, the text of one file per call, and exposes it as two virtual
 * tables: one row per statement and one row per statement line. FetchDataOnePartitionSpecific
 * walks the lines in order. It opens a StatementRecord at each :20: field, fills it from the
 * account, number and balance fields, and adds a StatementLine for each :61: field, which the
 * following :86: field then enriches from its slash-separated sub-fields. Rows are emitted only
 * after the whole text has been parsed, under the column names that GetObjectDefinitionFields
 * registers for the same two table constants. The other members return fixed settings for the
 * hosting framework.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using Draritix.Basics;

namespace Draritix.Data.Providers.Swift;

/// <summary>
/// Provides access to SWIFT MT940 Rabo remittance information as specified by <see href="http://www.sepaforcorporates.com/swift-for-corporates/account-statement-mt940-file-format-overview/"/>
/// and the <see href="http://www.rabobank.nl">Rabobank customer manual</see>.
/// </summary>
/// <remarks>
/// <b>Methodology</b><br/>
/// <span>
/// This provider parses @Swift_MT940 Rabobank structured financial messages from local or remote file system locations.
/// </span>
/// </remarks>
/// <remarks>
/// <b>Remarks</b><br/>
/// <span>
/// Like most Draritix SQL.Virtual Data Cloud(tm) providers, this provider supports all queryable tables
/// as virtual relational databases.
/// </span>
/// </remarks>
public class SwiftMt940RaboProvider
   : SwiftMt940Provider
{
   private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2017, 12, 27);
   private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2017, 12, 27);
   private static readonly DateTime DRIVER_LAST_DISCRETION_REVIEW_ON = new DateTime(2026, 12, 5);

   /// <summary>
   /// Field tags that end a :86: field when one of them heads the next line. Any other line,
   /// including a colon-prefixed one such as :99:x, is appended to the :86: text instead. For
   /// example, a following :61: line stops the merge because 61 is in the set. The set is static
   /// and shared by every instance, and both 28 and 28C are listed, so either spelling stops a
   /// merge.
   /// </summary>
   private static HashSet<string> TAGS = new HashSet<string> { "20", "25", "28", "28C", "60F", "60M", "61", "62F", "62M", "64", "65", "86" };

   /// <summary>
   /// Constructor.
   /// </summary>
   public SwiftMt940RaboProvider(GlobalState             owner,
                                 ExecutionOptions        executionOptions,
                                 SqlExecutionStep sqlExecutionStep)
      : base(
            owner,
            executionOptions,
            sqlExecutionStep)
   {
   }

   /// <summary>
   /// Key of discovery group.
   /// </summary>
   public override Guid DiscoveryGroupId
   {
      get
      {
         // Uses the shared default id from SerializableDatabaseGroup rather than an id of its own,
         // so discovery places this provider in whichever group carries that id.
         return SerializableDatabaseGroup.GroupBusinessAppsDefaultId;
      }
   }

   /// <summary>
   /// Name of discovery group.
   /// </summary>
   public override string DiscoveryGroupName
   {
      get
      {
         // A {res:…} resource reference rather than literal display text, the same form used for
         // the table labels registered in RegisterDataContainerMetadata.
         return "{res:fenladex_business_apps}";
      }
   }

   /// <summary>
   /// Sorting order within discovery group.
   /// </summary>
   public override int DiscoveryGroupSortingOrder
   {
      get
      {
         // Position of this provider inside its discovery group; DiscoveryDatabaseSortingOrder
         // below is a separate value used for ordering within the discovery database.
         return 3000;
      }
   }


   /// <summary>
   /// Name of the group icon resource to display.
   /// </summary>
   public override string DiscoveryGroupIconResourceName16
   {
      get
      {
         // The 16 and 32 group icon properties differ only in the size suffix of the resource
         // name, so a renamed resource has to be changed in both.
         return @"business_apps_16.png";
      }
   }

   /// <summary>
   /// Name of the group icon resource to display.
   /// </summary>
   public override string DiscoveryGroupIconResourceName32
   {
      get
      {
         return @"business_apps_32.png";
      }
   }

   /// <summary>
   /// Sorting order within discovery database.
   /// </summary>
   public override int DiscoveryDatabaseSortingOrder
   {
      get
      {
         return 3700;
      }
   }

   /// <summary>
   /// Gets the version of the specification.
   /// </summary>
   protected override string SpecificationVersion
   {
      get
      {
         return "Rabobank";
      }
   }

   /// <summary>
   /// See documentation about Name.
   /// </summary>
   public override string Name
   {
      get
      {
         return "SwiftMt940Rabo";
      }
   }

   /// <summary>
   /// See documentation about DisplayName.
   /// </summary>
   public override string DisplayName
   {
      get
      {
         return "SWIFT MT940 Rabobank";
      }
   }

   /// See documentation about DocumentationURL.
   /// </summary>
   public override string DocumentationURL
   {
      get
      {
         return "http://www.sepaforcorporates.com/swift-for-corporates/account-statement-mt940-file-format-overview/";
      }
   }

   /// <summary>
   /// See documentation about links to other resources.
   /// </summary>
   public override string PlatformTechnicalDocumentationURL
   {
      get
      {
         return @"https://draritix.com/Products/Support/Forum/Entry/130089";
      }
   }

   /// <summary>
   /// See documentation about links to other resources.
   /// </summary>
   public override string? PlatformTechnicalSupportEmailAddress
   {
      get
      {
         // Returns null, as do the other support, documentation and marketplace properties down to
         // PlatformMarketplaceUrl; among the Platform properties only
         // PlatformTechnicalDocumentationURL carries a value.
         return null;
      }
   }

   /// <summary>
   /// See documentation about links to other resources.
   /// </summary>
   public override string? PlatformTechnicalSupportUrl
   {
      get
      {
         return null;
      }
   }

   /// <summary>
   /// See documentation about links to other resources.
   /// </summary>
   public override string? PlatformTechnicalSupportPhoneNumber
   {
      get
      {
         return null;
      }
   }

   /// <summary>
   /// See documentation about links to other resources.
   /// </summary>
   public override string? PlatformTechnicalSupportDiscordCommunity
   {
      get
      {
         return null;
      }
   }

   /// <summary>
   /// See documentation about links to other resources.
   /// </summary>
   public override string? PlatformFunctionalDocumentationURL
   {
      get
      {
         return null;
      }
   }

   /// <summary>
   /// See documentation about links to other resources.
   /// </summary>
   public override string? PlatformFunctionalSupportEmailAddress
   {
      get
      {
         return null;
      }
   }

   /// <summary>
   /// See documentation about links to other resources.
   /// </summary>
   public override string? PlatformFunctionalSupportUrl
   {
      get
      {
         return null;
      }
   }

   /// <summary>
   /// See documentation about links to other resources.
   /// </summary>
   public override string? PlatformFunctionalSupportPhoneNumber
   {
      get
      {
         return null;
      }
   }

   /// <summary>
   /// See documentation about links to other resources.
   /// </summary>
   public override string? PlatformFunctionalSupportDiscordCommunity
   {
      get
      {
         return null;
      }
   }

   /// <summary>
   /// See documentation about links to other resources.
   /// </summary>
   public override string? PlatformMarketplaceUrl
   {
      get
      {
         return null;
      }
   }

   /// See documentation about DownloadImplementationURL.
   /// </summary>
   public override string DownloadImplementationURL
   {
      get
      {
         return @"https://www.melberen.nl/drivers/swift.mt940.rabobank-3.0-release-20200528.zip";
      }
   }

   /// <summary>
   /// See documentation about DefaultUserLogonCode.
   /// </summary>
   public override string DefaultUserLogonCode
   {
      get
      {
         // Same literal as UserLogOnCodeLabel returns, so the default logon code and its label
         // only stay equal if both are edited together.
         return @"remittance_information.txt";
      }
   }

   /// <summary>
   /// See documentation about DefaultPassword.
   /// </summary>
   public override string DefaultPassword
   {
      get
      {
         // Empty, matching the empty PasswordLabel and PasswordHint; the parsing in this file
         // takes no password.
         return @"";
      }
   }

   /// See documentation about UserLogonCodeMode.
   /// </summary>
   public override Editability UserLogonCodeMode
   {
      get
      {
         return Editability.Auto;
      }
   }

   /// See documentation about PasswordMode.
   /// </summary>
   public override Editability PasswordMode
   {
      get
      {
         return Editability.Auto;
      }
   }

   /// <summary>
   /// See documentation about DefaultConnectionId.
   /// </summary>
   public override Guid DefaultConnectionId
   {
      get
      {
         // The GUID is parsed from a constant string on every access, so each call returns an
         // equal Guid value; changing the string changes the default connection identity.
         return new Guid(@"D1D61954-792A-4EBB-8CC1-D4C41FFD49BF");
      }
   }

   /// See documentation about UserLogOnCodeLabel.
   /// </summary>
   public override string UserLogOnCodeLabel
   {
      get
      {
         return @"remittance_information.txt";
      }
   }

   /// See documentation about logon.
   /// </summary>
   public override string PasswordLabel
   {
      get
      {
         return @"";
      }
   }

   /// See documentation about logon.
   /// </summary>
   public override string PasswordHint
   {
      get
      {
         return @"";
      }
   }

   /// <summary>
   /// See documentation about IconResourceName16.
   /// </summary>
   public override string IconResourceName16
   {
      get
      {
         return @"swiftmt940_16.png";
      }
   }

   /// <summary>
   /// See documentation about IconResourceName32.
   /// </summary>
   public override string IconResourceName32
   {
      get
      {
         return @"swiftmt940_32.png";
      }
   }

   /// <summary>
   /// See documentation about UserLogonCodeHint.
   /// </summary>
   public override string UserLogonCodeHint
   {
      get
      {
         return @"First non-blank line in all files that will be read, where the file name is used as a second column.";
      }
   }
   /// <summary>
   /// See documentation about IsProductionUseAllowed.
   /// </summary>
   public override bool IsProductionUseAllowed
   {
      get
      {
         return false;
      }
   }

   /// <summary>
   /// See documentation about IsPublic.
   /// </summary>
   public override bool IsPublicDataSource
   {
      get
      {
         return false;
      }
   }


   /// <summary>
   /// See documentation about AssessedDiscretionTypes.
   /// </summary>
   public override IReadOnlyDictionary<string, DiscretionType> AssessedDiscretionTypes => global::App.Discretion.DiscretionRegistry2.ColumnDiscretions;

   /// <summary>
   /// Assessment whether this is the community edition.
   /// </summary>
   /// <returns>True for community edition, False for enterprise edition.</returns>
   public override bool IsCommunityEdition
   {
      get
      {
         return false;
      }
   }

   /// <see cref="GenericProvider.IsInfluencerMaximumNumberOfJoins"/>
   public override bool IsInfluencerMaximumNumberOfJoins
   {
      get
      {
         return true;
      }
   }

   /// <summary>
   /// See documentation about Shortname.p>
   /// </summary>
   public override string ShortName
   {
      get
      {
         return "mt940rabo";
      }
   }

   /// <summary>
   /// See documentation about Abbreviation.
   /// </summary>
   public override string Abbreviation
   {
      get
      {
         return "mto";
      }
   }

   /// <summary>
   /// Assesses whether the use of a phsyical be object requires a license.
   /// </summary>
   /// <param name="owner">Global state holder.</param>
   /// <param name="executionOptions">Execution options.</param>
   /// <param name="objectDefinition">Physical object defnition.</param>
   /// <param name="queryObject">Query object.</param>
   /// <returns>Always true.</returns>
   public override bool IsObjectUseLicensed(GlobalState      owner,
                                            ExecutionOptions executionOptions,
                                            ObjectDefinition objectDefinition,
                                            QueryObject      queryObject)
   {
      // Returns true for every object and ignores all four arguments, so this check never refuses
      // an object of this provider.
      return true;
   }

   /// <summary>
   /// Register the schema and tables in <paramref name="dataContainerMetadata"/>.
   /// </summary>
   protected override void RegisterDataContainerMetadata(GlobalState      owner,
                                                         ExecutionOptions executionOptions,
                                                         SqlExecutionStep sqlExecutionStep,
                                                         IConnection      connection,
                                                         DataContainerMetadata      dataContainerMetadata)
   {
      // The base registration runs first, and the two Swift tables are then added on top of
      // whatever it registered.
      base.RegisterDataContainerMetadata(
         owner,
         executionOptions,
         sqlExecutionStep,
         connection,
         dataContainerMetadata);

      // TABLE_BANK_STATEMENTS is the same constant that GetObjectDefinitionFields and
      // FetchDataOnePartitionSpecific switch on; the three must agree for this table to receive
      // both columns and rows.
      AddGenericEntity(owner: owner, executionOptions: executionOptions, sqlExecutionStep: sqlExecutionStep,
                       dataContainerMetadata: dataContainerMetadata,
                       objectSchemaName: "Swift",
                       name: TABLE_BANK_STATEMENTS, objectType: "table",
                       label: "{res:fenladex_som_bank_statements}");
      // The statement lines table sits in the same Swift schema; its columns repeat the statement
      // header values on each line, so line rows carry their statement data without a join.
      AddGenericEntity(owner: owner, executionOptions: executionOptions, sqlExecutionStep: sqlExecutionStep,
                       dataContainerMetadata: dataContainerMetadata,
                       objectSchemaName: "Swift",
                       name: TABLE_BANK_STATEMENT_LINES, objectType: "table",
                       label: "{res:fenladex_som_bank_statement_lines}");
   }

   /// <summary>
   /// Based on <paramref name="objectDefinition"/>, retrieve the fields to register for the virtual object.
   /// </summary>
   /// <param name="owner">Holder of all global state.</param>
   /// <param name="executionOptions">Options applicable for this code execution.</param>
   /// <param name="sqlExecutionStep">Step within SQL execution.</param>
   /// <param name="objectDefinition">Object to retrieve the fields for.</param>
   /// <param name="idCounter">Reference to identifier counter. Incremented when new
   ///          cell has been registered.</param>
   protected override bool GetObjectDefinitionFields(GlobalState       owner,
                                                     ExecutionOptions  executionOptions,
                                                     SqlExecutionStep  sqlExecutionStep,
                                                     ObjectDefinition  objectDefinition,
                                                     ref int           idCounter,
                                                     [NotNullWhen(true)] out DatabaseColumnDefinitionCollection? result)
   {
      // Rejects a missing definition before the switch below reads its TableName.
      if (objectDefinition == null)
      {
         throw new DraritixSystemException(owner, executionOptions,
                                            "itgensmo001", "The object definition is missing for the system table metadata retrieval.");
      }

      // Both tables handled here set result and return true, which is what the NotNullWhen(true)
      // attribute on result promises; any other name is left to the base implementation.
      switch (objectDefinition.TableName)
      {
         case TABLE_BANK_STATEMENTS:
            // Declares twenty columns, each taking the next id from idCounter. With idCounter at
            // 10 on entry they get ids 10 to 29, and the caller sees 30 afterwards. The order of
            // the Add calls fixes the ids, so inserting a column moves the id of every later one.
            result = new DatabaseColumnDefinitionCollection(19);

            // Declared not nullable; StatementRecord receives its file name in the constructor, so
            // every emitted statement row has it set.
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "FileName", "string", "varchar2", nullable: false));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "AccountIdentification", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "AccountCurrency", "string", "varchar2"));
            // Both come from the :28 or :28C field, are read with ConvertToShort and are then
            // widened to int. A statement number of 0 is stored as null.
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementNumber", "int32", "int32"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "SequenceNumber", "int32", "int32"));

            // Nullable because :20: yields a date only for a ten-character reference starting with
            // 940S. The reference itself is set whenever a statement exists, since only :20:
            // creates one.
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "TransactionReferenceNumberEntryDate", "datetime", "datetime", nullable: true));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "TransactionReferenceNumber", "string", "varchar2", nullable: false));

            // Currency read from the opening balance field. It can differ from AccountCurrency,
            // which is taken from :25:.
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CurrencyCode", "string", "varchar2"));

            // Each balance group holds an entry date, a debit/credit mark and an amount: opening
            // from :60F or :60M, closing from :62F or :62M, closing available from :64 and forward
            // value from :65. A group whose field is absent stays null.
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

         case TABLE_BANK_STATEMENT_LINES:
            // The first twenty columns repeat the statement header with a Statement prefix, and
            // the remaining forty-seven describe the line, matching the 20 + 47 capacity. Ids
            // continue from idCounter as for the statements table.
            result = new DatabaseColumnDefinitionCollection(20 + 47);

            // FileName keeps the same name as in the statements table, without the Statement
            // prefix, so line rows can be matched to statement rows on it together with the
            // transaction reference.
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "FileName", "string", "varchar2", nullable: false));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementAccountIdentification", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementAccountCurrency", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementStatementNumber", "int32", "int32"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementSequenceNumber", "int32", "int32"));

            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementTransactionReferenceNumberEntryDate", "datetime", "date", nullable: true));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementTransactionReferenceNumber", "string", "varchar2", nullable: false));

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

            // FileLineNumber is the 1-based file line of the :61: field, and StatementLineNumber
            // is the 1-based position of the line within its statement; both are fixed when the
            // StatementLine is constructed.
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "FileLineNumber", "int32", "int32"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "StatementLineNumber", "int32", "int32"));

            // From here on the values come from the :61: line or from the sub-fields of the :86:
            // field that follows it; BatchReference, for example, holds the PREF sub-field.
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "BatchReference", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ValueDate", "datetime", "date"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "EntryDateMmDd", "int32", "int32"));
            // The column is named AccountNumberCounterPary, and FetchDataOnePartitionSpecific sets
            // a row key with exactly the same spelling; the two names must stay identical.
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "AccountNumberCounterPary", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "TransactionType", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "DebitCredit", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "Amount", "decimal", "number"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "AccountServicingInstitutionsReference", "string", "varchar2"));

            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CapitalCode", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CreditorId", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "EndToEndReference", "string", "varchar2"));
            // Raw text of the ISDT sub-field; unlike ValueDate, it is not parsed as a date.
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "InterbankSettlementDate", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "MandateReference", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "PurposeCode", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ReferenceAccountOwner", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "RemittanceInformation", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ReturnCode", "string", "varchar2"));

            // True when the debit/credit mark in :61: is preceded by R.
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
            // OriginalAmount, CompensationAmount, Charges and ExchangeRate keep the raw sub-field
            // text and are not converted to numbers.
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "OriginalAmount", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CompensationAmount", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "Charges", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ExchangeRate", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "DebtorId", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "MandateId", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ClientOrderedRef", "string", "varchar2"));
            // These four are filled together from the four elements that follow a CNTP sub-field.
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CounterPartyIdAccountNumber", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CounterPartyIdBicCode", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CounterPartyIdName", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CounterPartyIdCity", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "UltimateCounterpartyCreditorName", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "UltimateCounterpartyCreditorId", "string", "varchar2"));
            // Collects every :86: element that is neither a recognised tag nor a value consumed by
            // one, joined with a slash.
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "Unparseable", "string", "varchar2"));
            // The complete :86: text after continuation lines have been merged, before any
            // splitting.
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "InformationToAccountOwner", "string", "varchar2"));

            return true;

         default:
            // Any other table name falls back to the base provider's column definitions.
            return base.GetObjectDefinitionFields(owner: owner, executionOptions: executionOptions, sqlExecutionStep: sqlExecutionStep, objectDefinition: objectDefinition, idCounter: ref idCounter, out result);
      }
   }

   /// <summary>
   /// Parses an eight-digit yyyyMMdd string and turns a failed or empty parse into an exception
   /// that names the field. Callers build the input by putting 20 in front of a six-digit yyMMdd
   /// value, so only years 2000 to 2099 can come out.
   /// </summary>
   private static DateTime ConvertToDateResult(GlobalState owner,
                                               ExecutionOptions executionOptions,
                                               string input,
                                               string description)
   {
      var value = DataUtility.ConvertToDateTime(owner, executionOptions, input, "yyyyMMdd");

      if (!value.HasValue)
      {
         throw new DraritixSystemException(owner, executionOptions, "itgensmo035", $"Missing {description}.");
      }

      return value.GetValueOrDefault();
   }

   /// <summary>
   /// Converts an amount with the given culture and throws, naming the field, when no value
   /// results. The callers pass the nl culture, whose decimal separator is a comma, so text such as
   /// 119,83 is read as 119.83.
   /// </summary>
   private static decimal ConvertToDecimalResult(GlobalState owner,
                                                 ExecutionOptions executionOptions,
                                                 string input,
                                                 IFormatProvider formatProvider,
                                                 string description)
   {
      var value = DataUtility.ConvertToDecimal(owner, executionOptions, input, formatProvider);

      if (!value.HasValue)
      {
         throw new DraritixSystemException(owner, executionOptions, "itgensmo036", $"Missing {description}.");
      }

      return value.GetValueOrDefault();
   }

   /// <see cref="FetchDataProviderSpecific"/>
   protected override IEnumerable<NamedArray?> FetchDataOnePartitionSpecific(GlobalState owner,
                                                                             ExecutionOptions executionOptions,
                                                                             SqlExecutionStep sqlExecutionStep,
                                                                             string? text,
                                                                             string? partitionCode,
                                                                             ObjectDefinition? objectDefinition,
                                                                             QueryObject queryObject,
                                                                             ParameterList? parameters,
                                                                             string fileName,
                                                                             NamedArrayPool namedArrayPool)
   {
      // Runs as an iterator, so nothing happens until the caller enumerates. The whole text is
      // parsed before the first row is yielded, so a failure in any line surfaces on the first
      // MoveNext and no row of this file is produced. Null or empty text yields no rows and raises
      // no error.
      if (string.IsNullOrEmpty(text))
      {
         yield break;
      }

      // Split text into lines.

      var lines = text.Split(["\r\n", "\n"], StringSplitOptions.None);

      // Culture Id 'nl' instead of 'nl-NL' because of bug (but correct) code in https://github.com/mt940cSharp/mt940/blob/master/mt940/Culture.cs 
      var dutchCulture = new CultureInfo("nl");
      // Completed statements; a statement moves here when the next :20: opens a new one, and the
      // last open one is added after the loop.
      var result = new List<StatementRecord>();
      // The statement being filled. It is null until the first :20:, and every other handled field
      // type throws if it arrives while this is still null.
      StatementRecord? statement = null;

      // Declared outside the loop so both the :61: and :86: cases can use it; the :86: case
      // re-reads it from the statement's list instead of relying on a value left from an earlier
      // iteration.
      StatementLine                               swiftCustomerStatementLine;

      // The :61: and :86: cases also advance lineNumberLocal when they take in following lines, so
      // the loop increment then steps past the lines already consumed.
      for (int lineNumberLocal = 0; lineNumberLocal < lines.Length; lineNumberLocal++)
      {
         var line = lines[lineNumberLocal];

         // Identifies the failing line in exception data: the zero-based index formatted with
         // group separators, the raw line and the file name, for example 12 - :61:… - a.sta. The
         // index is the one before any continuation lines are consumed.
         var naturalKey = $"{lineNumberLocal:N0} - {line} - {fileName}";

         // Stays null until the tag is known, so an exception raised before that point is labelled
         // without a record type.
         string? recordType = null;

         // Any exception thrown while handling this line, including those from the conversion
         // helpers, passes through the catch below.
         try
         {
            // Empty lines are skipped here, so they neither end a statement nor raise an error.
            // So is the block-4 trailer "-}" on the last line, or before a final line break.
            if (string.IsNullOrEmpty(line)
               || (line == @"-}"
                   && (lineNumberLocal == lines.Length - 1
                       || (lineNumberLocal == lines.Length - 2 && lines[lineNumberLocal + 1].Length == 0))))
            {
               // A -} anywhere else is not skipped; it has no colon, so it splits into the single
               // part -} and fails the empty-first-section check below.
               continue;
            }

            if (lineNumberLocal == 0
                && line.StartsWith(@"{1:"))
            {
               continue;
            }
            else if (lineNumberLocal == 1
                     && line.StartsWith(@"{2:"))
            {
               continue;
            }
            else if (lineNumberLocal == 2
                     && line.StartsWith(@"{4:"))
            {
               continue;
            }
            else if (lineNumberLocal == 0
                     && line.Equals(@":940:"))
            {
               // A bare :940: or :940 line is skipped only when it is the first line; anywhere
               // else it is parsed with tag 940 and rejected as an unexpected record type.
               continue;
            }
            else if (lineNumberLocal == 0
                     && line.Equals(@":940"))
            {
               continue;
            }
            // A line holding only the control character U+001A is skipped at any position, not
            // only at the end.
            if (line == "\x001a")
            {
               continue;
            }

            // Limited to three parts: the empty text before the first colon, the tag, and the
            // rest. Colons inside the content therefore stay in the third part, so :86:/EREF/a:b
            // gives an empty string, 86 and /EREF/a:b.
            var columns = line.Split(new[] { ':' }, 3);

            // Assumption first column is always empty.
            if (columns.Length == 0)
            {
               throw new DraritixSqlException(owner, executionOptions,
                                               "itgensmo002", $"No colon found in message text.");
            }

            // Every field line must start with a colon. A line that does not, such as an
            // unconsumed continuation line or a -} in mid-file, is rejected here.
            if (!string.IsNullOrEmpty(columns[0]))
            {
               throw new DraritixSqlException(owner, executionOptions,
                                               "itgensmo003", $"First section of {line} is not empty.");
            }

            // Index 1 exists here. The line is non-empty and its first part is empty, which takes
            // at least one colon, so Split returned at least two parts.
            recordType = columns[1];
            // 2 when the line has a second colon and so a value part. A line such as :20 with no
            // second colon gives 1 and is rejected by each handled case.
            var columnIndex = columns.Length - 1;

            switch (recordType)
            {
               // A :20: closes the statement in progress and opens a new one, so statements keep
               // file order and a file with several :20: fields yields several statements.
               case "20":
                  // :20:940S170725175520

                  if (columnIndex != 2)
                  {
                     throw new DraritixSqlException(owner, executionOptions,
                                                     "itgensmo005", $"Expected 3 record columns but found {columnIndex}.");
                  }

                  var transactionReferenceNumber = columns[2];
                  DateTime? transactionReferenceNumberEntryDate;

                  // A date is taken only from a value of exactly ten characters starting with
                  // 940S: the six digits after the prefix are read as yyMMdd with 20 in front. The
                  // sixteen-character reference in the example above does not match and gets a
                  // null date.
                  if (columns[2].StartsWith("940S")
                      && columns[2].Length == 10)
                  {                // Cut off 940Svvmmdd.
                     transactionReferenceNumberEntryDate = ConvertToDateResult(owner, executionOptions, "20" + columns[2].Substring(4, 6), @"transaction reference number entry date");
                  }
                  else
                  {
                     transactionReferenceNumberEntryDate = null;
                  }

                  // The previous statement is stored as it is, without a completeness check, so a
                  // statement lacking balances is emitted with nulls in those columns.
                  if (statement != null)
                  {
                     result.Add(statement);
                  }

                  statement = new StatementRecord(fileName);

                  statement.TransactionReferenceNumberEntryDate = transactionReferenceNumberEntryDate;
                  statement.TransactionReferenceNumber = transactionReferenceNumber;
                  break;

               // The account field takes three forms: account and currency separated by a space,
               // account ending in three digits with no currency, or account directly followed by
               // a three-character currency.
               case "25":
                  if (columnIndex != 2)
                  {
                     throw new DraritixSqlException(owner, executionOptions,
                                                     "itgensmo008", $"Expected 3 record columns but found {columnIndex}.");
                  }

                  var accountIdentificationAndCurrencyCode = columns[2];
                  string accountIdentification;
                  string accountCurrency;

                  if (accountIdentificationAndCurrencyCode.Contains(@" "))
                  {
                     // Used by Rabobank.

                     var lastSpaceIndex = accountIdentificationAndCurrencyCode.LastIndexOf(' ');
                     // Splits at the last space, so only the final word becomes the currency: ABC
                     // 123 USD gives account ABC 123 and currency USD.
                     accountIdentification = accountIdentificationAndCurrencyCode.Substring(0, lastSpaceIndex);
                     accountCurrency = accountIdentificationAndCurrencyCode.Substring(lastSpaceIndex + 1);
                  }
                  else
                  {
                     // Without a space the value needs at least four characters, so that at least
                     // one is left for the account after a three-character code; ABC throws here.
                     if (accountIdentificationAndCurrencyCode.Length <= 3)
                     {
                        throw new DraritixSqlException(owner, executionOptions,
                                                        "itgensmo033", $"Expected at least 4 characters without a space in contents of field :25: in {accountIdentificationAndCurrencyCode}.");
                     }

                     var lastIndex = accountIdentificationAndCurrencyCode.Length - 1;

                     // Three trailing digits mean no currency code is present. The whole value
                     // becomes the account and the currency is set to EUR whatever the content, so
                     // ABC123 gives ABC123 and EUR.
                     if (char.IsDigit(accountIdentificationAndCurrencyCode[lastIndex])
                         && char.IsDigit(accountIdentificationAndCurrencyCode[lastIndex - 1])
                         && char.IsDigit(accountIdentificationAndCurrencyCode[lastIndex - 2]))
                     {
                        // Deutsche bank.
                        accountIdentification = accountIdentificationAndCurrencyCode;
                        accountCurrency = @"EUR";
                     }
                     else
                     {
                        // Assume a 3-character currency code.
                        var codeIndex = accountIdentificationAndCurrencyCode.Length - 3;
                        // Otherwise the last three characters are taken as the currency: ABC123USD
                        // gives ABC123 and USD. Only the digit test above decides this branch, so
                        // ABC12X splits into ABC and 12X.
                        accountIdentification = accountIdentificationAndCurrencyCode.Substring(0, codeIndex);
                        accountCurrency = accountIdentificationAndCurrencyCode.Substring(codeIndex);
                     }
                  }

                  // The statement check comes after parsing, so a malformed :25: before any :20:
                  // reports the format error rather than the missing statement; the other field
                  // cases follow the same order.
                  if (statement == null)
                  {
                     throw new DraritixSqlException(owner, executionOptions,
                                                     "itgensmo026", $"Missing bank statement for {recordType} statement line.");
                  }

                  statement.AccountIdentification = accountIdentification;
                  statement.AccountCurrency = accountCurrency;

                  break;

               // Both tags share one parser and write the same two fields, so a later one in the
               // same statement overwrites an earlier one.
               case "28":
               case "28C":
               {
                  // :28C:00001/001
                  // :28C:00001
                  if (columnIndex != 2)
                  {
                     throw new DraritixSqlException(owner, executionOptions,
                                                     "itgensmo009", $"Unexpected number of columns in MT940 statement.",
                                                                    $"Expected {2} columns but found {columnIndex}.");
                  }

                  var strNumbers = columns[2];
                  int? statementNumber;
                  int? sequenceNumber;

                  // Without a slash, the whole value is the statement number and the sequence
                  // number is null; 00001 gives 1.
                  if (!strNumbers.Contains(@"/"))
                  {
                     // :28C:00001
                     var number        = DataUtility.ConvertToShort(owner, executionOptions, strNumbers);
                     statementNumber = number.HasValue ? (int?)number.GetValueOrDefault() : null;
                     sequenceNumber  = null;
                  }
                  else
                  {
                     // :28C:00001/001
                     var strs        = strNumbers.Split('/');
                     // Exactly one slash is accepted: 00001/001 gives 1 and 1, while 1/2/3 splits
                     // into three parts and throws.
                     if (strs.Length != 2)
                     {
                        throw new DraritixSqlException(owner, executionOptions,
                                                        "itgensmo010", $"Found {strs.Length} numbers separated by / in MT940 statement.",
                                                                       $"Expected {2} numbers separated by /.");
                     }

                     var number1        = DataUtility.ConvertToShort(owner, executionOptions, strs[0]);
                     statementNumber = number1.HasValue ? (int?)number1.GetValueOrDefault() : null;
                     var number2        = DataUtility.ConvertToShort(owner, executionOptions, strs[1]);
                     sequenceNumber  = number2.HasValue ? (int?)number2.GetValueOrDefault() : null;
                  }

                  // blijkbaar 0 is niet echt het nummer 0.
                  if (statementNumber == 0)
                  {
                     // A zero statement number therefore reaches the StatementNumber column as
                     // null rather than 0; a zero sequence number is kept as it is.
                     statementNumber = null;
                  }

                  if (statement == null)
                  {
                     throw new DraritixSqlException(owner, executionOptions,
                                                     "itgensmo027", $"Missing bank statement for {recordType} statement line.");
                  }

                  statement.StatementNumber = statementNumber;
                  statement.SequenceNumber = sequenceNumber;

                  break;
               }

               // Opening balance layout: one debit/credit mark, six yyMMdd digits, a
               // three-character currency, and the amount from position 10 on. 60F and 60M fill
               // the same fields, so the last one read in a statement wins.
               case "60F":
               case "60M":
                  // :60F:C111208EUR199433,62
                  if (columnIndex != 2)
                  {
                     throw new DraritixSqlException(owner, executionOptions,
                                                     "itgensmo011", $"Unexpected number of columns in MT940 statement.",
                                                                    $"Expected {2} columns but found {columnIndex}.");
                  }

                  var nonOpenspaceOpeningBalance = columns[2];

                  // Mark, date and currency take ten characters, so eleven is the least that
                  // leaves an amount character; shorter values throw before any Substring could
                  // run past the end.
                  if (nonOpenspaceOpeningBalance.Length < 11)
                  {
                     throw new ValidationException(owner, executionOptions,
                                                   "itgensmo012", $"Invalid length of opening balance.",
                                                                  $"Expected at least {11} characters but found {nonOpenspaceOpeningBalance.Length}.");
                  }

                  // For a value of C, six date digits, EUR and 199433,62, this yields mark C,
                  // currency EUR and, with the comma as decimal separator, amount 199433.62.
                  var openingBalanceDebitCredit = nonOpenspaceOpeningBalance.Substring(0, 1);
                  var openingBalanceEntryDate = ConvertToDateResult(owner, executionOptions, "20" + nonOpenspaceOpeningBalance.Substring(1, 6), @"opening balance entry date");
                  var openingBalanceCurrencyCode = nonOpenspaceOpeningBalance.Substring(7, 3);
                  var openingBalanceAmount = ConvertToDecimalResult(owner,
                                                                    executionOptions,
                                                                    nonOpenspaceOpeningBalance.Substring(10),
                                                                    dutchCulture,
                                                                    "opening balance amount");

                  if (statement == null)
                  {
                     throw new DraritixSqlException(owner, executionOptions,
                                                     "itgensmo028", $"Missing bank statement for {recordType} statement line.");
                  }

                  // This is the only place that sets CurrencyCode on a statement.
                  statement.OpeningBalanceDebitCredit = openingBalanceDebitCredit;
                  statement.OpeningBalanceEntryDate = openingBalanceEntryDate;
                  statement.CurrencyCode = openingBalanceCurrencyCode;
                  statement.OpeningBalanceAmount = openingBalanceAmount;

                  break;

               // Statement line layout: six value-date digits, an optional four-digit entry date,
               // an optional R, the mark, an optional capital code, the amount up to the first N,
               // a four-character transaction type, then the owner reference and an optional //
               // reference.
               case "61":
                  // :61:1612190103DR119,83NTRFNONREF//NONREF
                  if (columnIndex != 2)
                  {
                     throw new DraritixSqlException(owner, executionOptions,
                                                     "itgensmo013", $"Unexpected number of columns in MT940 statement.",
                                                                    $"Expected {2} columns but found {columnIndex}.");
                  }

                  var applicationDetails = columns[2];

                  // Thirteen characters is the least accepted; the positional reads below assume
                  // the date, mark and amount lie within the value.
                  if (applicationDetails.Length < 13)
                  {
                     throw new ValidationException(owner, executionOptions,
                                                   "itgensmo014", $"Invalid length of transaction application details.");
                  }

                  if (statement == null)
                  {
                     throw new DraritixSqlException(owner, executionOptions,
                                                     "itgensmo029", $"Missing bank statement for {recordType} statement line.");
                  }

                  // FileLineNumber is lineNumberLocal + 1, the 1-based file line, and
                  // StatementLineNumber is the 1-based index within the current statement, so the
                  // third :61: of a statement gets 3.
                  swiftCustomerStatementLine =new StatementLine(lineNumberLocal + 1, statement.StatementLines.Count + 1);
                  // The first six characters, with 20 in front, give the value date; characters
                  // that do not form a date throw through ConvertToDateResult.
                  swiftCustomerStatementLine.ValueDate = ConvertToDateResult(owner, executionOptions, "20" + applicationDetails.Substring(0, 6), @"value date of statement line");

                  var currentPosition = 6;

                  // The entry date is optional: four digits follow the value date only when the
                  // seventh character is a digit. They are kept as an integer, so 0103 is stored
                  // as 103.
                  if (char.IsDigit(applicationDetails[currentPosition]))
                  {
                     swiftCustomerStatementLine.EntryDateMmDd = DataUtility.ConvertToInt32(owner, executionOptions, applicationDetails.Substring(currentPosition, 4));
                     currentPosition += 4;
                  }
                  else
                  {
                     swiftCustomerStatementLine.EntryDateMmDd = null;
                  }

                  // An R before the mark makes it a reversal. RD gives DebitCredit D with
                  // ReverseDebitCredit true and advances two characters, while a plain D or C
                  // advances one.
                  if (applicationDetails[currentPosition] == 'R')
                  {
                     swiftCustomerStatementLine.DebitCredit = applicationDetails.Substring(currentPosition + 1, 1);
                     swiftCustomerStatementLine.ReverseDebitCredit = true;
                     currentPosition += 2;
                  }
                  else
                  {
                     swiftCustomerStatementLine.DebitCredit = applicationDetails.Substring(currentPosition, 1);
                     swiftCustomerStatementLine.ReverseDebitCredit = false;
                     currentPosition++;
                  }

                  // A non-digit after the mark is taken as a one-character capital code. In the
                  // example DR119,83, D is the mark and the R after it becomes CapitalCode,
                  // because the reversal check only looks before the mark.
                  if (!char.IsDigit(applicationDetails[currentPosition]))
                  {
                     swiftCustomerStatementLine.CapitalCode = applicationDetails.Substring(currentPosition, 1);
                     currentPosition++;
                  }

                  // The amount runs up to the first N after the current position, which is taken
                  // as the start of the transaction type; a line with no N there is rejected.
                  var indexOfN = applicationDetails.IndexOf('N', currentPosition);

                  if (indexOfN == -1)
                  {
                     throw new ValidationException(owner, executionOptions,
                                                   "itgensmo025", $"Invalid Swift MT940 (amount format needs at least 12 digits number).",
                                                   $"Fix the generating system to at least meet the specification.");
                  }

                  // For 119,83NTRF, the substring is 119,83, converted with the comma as decimal
                  // separator to 119.83.
                  swiftCustomerStatementLine.Amount = ConvertToDecimalResult(owner, executionOptions, applicationDetails.Substring(currentPosition, indexOfN - currentPosition), dutchCulture, "amount of statement line");
                  currentPosition = indexOfN;
                  // The transaction type is the four characters starting at the N, such as NTRF;
                  // Substring throws if fewer than four remain.
                  swiftCustomerStatementLine.TransactionType = applicationDetails.Substring(currentPosition, 4);
                  currentPosition += 4;

                  // Text between the type and // is the account owner's reference, and the
                  // servicing institution's reference keeps the // prefix, so NONREF//NONREF gives
                  // NONREF and //NONREF. Without //, the rest, end-trimmed, is the owner reference
                  // and the other stays null.
                  var indexOfDoubleSlashes = applicationDetails.IndexOf("//", currentPosition);

                  if (indexOfDoubleSlashes == -1)
                  {
                     swiftCustomerStatementLine.ReferenceAccountOwner = applicationDetails.Substring(currentPosition).TrimEnd();
                     swiftCustomerStatementLine.AccountServicingInstitutionsReference = null;
                  }
                  else
                  {
                     swiftCustomerStatementLine.ReferenceAccountOwner = applicationDetails.Substring(currentPosition, indexOfDoubleSlashes - currentPosition);
                     swiftCustomerStatementLine.AccountServicingInstitutionsReference = applicationDetails.Substring(indexOfDoubleSlashes);
                  }

                  // A following line without a leading colon is taken as supplementary details and
                  // consumed. An empty next line also qualifies and is stored as an empty string.
                  // A :61: on the last line leaves the details null.
                  if (lineNumberLocal + 1 < lines.Length
                      && !lines[lineNumberLocal + 1].StartsWith(":"))
                  {
                     swiftCustomerStatementLine.SupplementaryDetails = lines[lineNumberLocal + 1];
                     lineNumberLocal++;
                  }
                  else
                  {
                     swiftCustomerStatementLine.SupplementaryDetails = null;
                  }

                  statement.StatementLines.Add(swiftCustomerStatementLine);
                  break;

               // Enriches the most recent statement line: it merges continuation lines into one
               // text, then reads that text as slash-separated tags and values.
               case "86":
                  {
                     if (columnIndex != 2)
                     {
                        throw new DraritixSqlException(owner, executionOptions,
                                                        "itgensmo015", $"Unexpected number of columns in MT940 statement.",
                                                                       $"Expected {2} columns but found {columnIndex}.");
                     }

                     if (statement == null)
                     {
                        throw new DraritixSystemException(owner, executionOptions,
                                                        "itgensmo037", $"Missing bank statement for statement line information.");
                     }

                     // Requires a :61: earlier in the same statement; with none, Count - 1 is -1
                     // and the list access throws. A second :86: after one :61: writes into the
                     // same line again.
                     swiftCustomerStatementLine = statement.StatementLines[statement.StatementLines.Count - 1];

                     var extraInformation = columns[2];

                     // Merge extra lines.
                     {
                        // Looks ahead one line at a time and appends it, stopping when the next
                        // line is a known tag or the text ends.
                        bool isNewTag = false;

                        while (!isNewTag)
                        {
                           if (lineNumberLocal + 1 >= lines.Length)
                           {
                              isNewTag = true;
                           }
                           else
                           {
                              var nextLine = lines[lineNumberLocal + 1];

                              // Lines that do not start with a colon, are shorter than four
                              // characters, or have no digit after the colon are continuation
                              // text, for example /EREF/X1 or :TRTP.
                              if (!nextLine.StartsWith(@":"))
                              {
                                 isNewTag = false;
                              }
                              else if (nextLine.Length < 4)
                              {
                                 isNewTag = false;
                              }
                              else if (!char.IsDigit(nextLine[1]))
                              {
                                 isNewTag = false;
                              }
                              else
                              {
                                 // A tag may be at most three characters long, since the second
                                 // colon must sit at index 4 or earlier: :61: and :60F: qualify,
                                 // :1234: does not.
                                 var nextColonIndex = nextLine.IndexOf(@":", 1);

                                 if (nextColonIndex == -1)
                                 {
                                    isNewTag = false;
                                 }
                                 else if (nextColonIndex > 4)
                                 {
                                    isNewTag = false;
                                 }
                                 else
                                 {
                                    // Only tags listed in TAGS end the merge; 99 from :99:x does
                                    // not, so that line is merged.
                                    var value = nextLine.Substring(1, nextColonIndex - 1);

                                    // Not: TRTP.
                                    isNewTag = TAGS.Contains(value);
                                 }
                              }
                           }

                           if (!isNewTag)
                           {
                              // Appended with no separator, so /REMI/ab followed by the line
                              // cd/EREF/X1 becomes /REMI/abcd/EREF/X1. An empty line adds nothing
                              // but is still consumed.
                              extraInformation = extraInformation + lines[lineNumberLocal + 1];
                              lineNumberLocal++;
                           }
                        }
                     }

                     // Stored before splitting, so it keeps parts that no tag case recognises.
                     swiftCustomerStatementLine.InformationToAccountOwner = extraInformation;

                     // Values are cut at every slash, so a value that itself contains a slash
                     // becomes several queue elements and shifts the pairing of later tags and
                     // values.
                     var extraInformationQueue = new Queue<string>(extraInformation.Split('/'));

                     // The leading slash produces an empty first element, which is dropped. Text
                     // without a leading slash keeps its first element, which is then read as a
                     // tag. Split returns at least one element, so Peek always has something to
                     // read.
                     if (string.IsNullOrEmpty(extraInformationQueue.Peek()))
                     {
                        extraInformationQueue.Dequeue();
                     }

                     // TRN
                     string? lastTag = null;

                     // Each pass dequeues a tag and, for a known tag, the value after it. A known
                     // tag at the very end with no value following makes Dequeue throw
                     // InvalidOperationException, which the catch labels and rethrows. lastTag
                     // starts as null for each :86: field and remembers the most recent party tag
                     // for NAME, ID and ADDR.
                     while (extraInformationQueue.Count > 0)
                     {
                        var tag = extraInformationQueue.Dequeue();

                        // Unknown elements, values included, fall to the default branch. For
                        // /TRTP/XY/EREF/R1, TRTP and XY both go to Unparseable as TRTP/XY, and R1
                        // becomes EndToEndReference.
                        switch (tag)
                        {                       /*
EREF Aanlever referentie
KREF Klant referentie
MREF Mandaat referentie
MARF Koppel Mandaat referentie
PREF Protocol referentie
RTRN Return Code
ACCW Tegenrekening Nummer
IBAN Bij gebruik van MREF wordt IBAN gebruikt i.p.v. ACCW
IBK BIC of leeg bij technische fouten
OCMT Oorspronkelijk Bedrag
COAM Compensatie bedrag
CHGS Berichtkosten
EXCH Wisselkoers
BENM: Begunstigde
ORDP: Opdrachtgever
CNTP: Rek.Houder Tegenpartij
REMI: Betalingskenmerk
CSID: ID Crediteur
CRED: ID Crediteur
DEBT: ID Debiteur
DraritixMT940CNTP Rek.Houder Tegenpartij
ISDT interbancaire afrekendatum
ULTD Eind belanghebbende
ULTB Eind belanghebbende
ULTC Eind crediteur
PURP: Code
CD: Code
                           */
                           case "EREF":
                           {
                              // Each simple tag consumes exactly the next element as its value; an
                              // empty element, as in /EREF//KREF/a, stores an empty string for
                              // EREF.
                              var tagContents = extraInformationQueue.Dequeue();
                              swiftCustomerStatementLine.EndToEndReference = tagContents;
                              break;
                           }

                           case "KREF":
                           {
                              var tagContents = extraInformationQueue.Dequeue();
                              swiftCustomerStatementLine.ClientOrderedRef = tagContents;
                              break;
                           }

                           case "MREF":
                           {
                              var tagContents = extraInformationQueue.Dequeue();
                              // MREF fills MandateId while MARF fills MandateReference, so the
                              // column names do not follow the tag names one to one.
                              swiftCustomerStatementLine.MandateId = tagContents;
                              break;
                           }

                           case "MARF":
                           {
                              var tagContents = extraInformationQueue.Dequeue();
                              swiftCustomerStatementLine.MandateReference = tagContents;
                              break;
                           }

                           case "PREF":
                           {
                              var tagContents = extraInformationQueue.Dequeue();
                              // PREF is stored in BatchReference.
                              swiftCustomerStatementLine.BatchReference = tagContents;
                              break;
                           }

                           case "RTRN":
                           {
                              var tagContents = extraInformationQueue.Dequeue();
                              swiftCustomerStatementLine.ReturnCode = tagContents;
                              break;
                           }

                           case "ACCW":
                           {
                              var tagContents = extraInformationQueue.Dequeue();
                              // ACCW fills AccountNumberCounterParty, which is emitted under the
                              // column AccountNumberCounterPary.
                              swiftCustomerStatementLine.AccountNumberCounterParty = tagContents;
                              break;
                           }

                           case "IBK":
                           {
                              var tagContents = extraInformationQueue.Dequeue();
                              swiftCustomerStatementLine.IntermediaryBank = tagContents;
                              break;
                           }

                           case "OCMT":
                           {
                              var tagContents = extraInformationQueue.Dequeue();
                              swiftCustomerStatementLine.OriginalAmount = tagContents;
                              break;
                           }

                           case "COAM":
                           {
                              var tagContents = extraInformationQueue.Dequeue();
                              swiftCustomerStatementLine.CompensationAmount = tagContents;
                              break;
                           }

                           case "CHGS":
                           {
                              var tagContents = extraInformationQueue.Dequeue();
                              swiftCustomerStatementLine.Charges = tagContents;
                              break;
                           }

                           case "EXCH":
                           {
                              var tagContents = extraInformationQueue.Dequeue();
                              swiftCustomerStatementLine.ExchangeRate = tagContents;
                              break;
                           }

                           // BENM only sets the context. It discards the next element, normally
                           // the empty one between the slashes in /BENM//NAME/…, and records BENM
                           // so that later NAME, ID and ADDR values go to the beneficiary columns.
                           case "BENM":
                           {
                              extraInformationQueue.Dequeue();
                              lastTag = tag;
                              break;
                           }

                           // ORDP works like BENM but directs NAME, ID and ADDR to the originator
                           // columns.
                           case "ORDP":
                           {
                              extraInformationQueue.Dequeue();
                              lastTag = tag;
                              break;
                           }

                           case "REMI":
                           {
                              // Only the REMI value is reshaped; it is passed through
                              // TrimAllWhitespaces before the loop below.
                              var tagContents = extraInformationQueue.Dequeue();
                              tagContents = tagContents.TrimAllWhitespaces();

                              // Artificially split remittance information per line.
                              var lineLength = 0;
                              // Set true after any counted character, not only after a space, so
                              // once the first character has been counted the drop test depends on
                              // lineLength and the current character alone.
                              var lastIsSpace = false;
                              var remittanceInformation = new StringBuilder(tagContents.Length);

                              for (var i = 0; i < tagContents.Length; i++)
                              {
                                 var character = tagContents[i];

                                 // A space is dropped when it comes right after a multiple of 35
                                 // counted characters. With 35 letters, a space and X, the space
                                 // is skipped and the counters reset, so the 35 letters are
                                 // directly followed by X. A leading space is kept because
                                 // lastIsSpace starts false.
                                 if (lineLength % 35 == 0
                                     && lastIsSpace
                                     && character == 0x20)
                                 {
                                    lineLength = 0;
                                    lastIsSpace = false;
                                 }
                                 else
                                 {
                                    remittanceInformation.Append(character);

                                    // Line feeds and carriage returns are kept in the output but
                                    // are not counted and do not change lastIsSpace.
                                    if (character != 0x0a
                                        && character != 0x0d)
                                    {
                                       lineLength++;
                                    }
                                    else
                                    {
                                       continue;
                                    }

                                    lastIsSpace = true;
                                 }
                              }

                              swiftCustomerStatementLine.RemittanceInformation =
                                 remittanceInformation.ToString();
                              break;
                           }

                           // CSID and CRED both fill CreditorId, so a later one overwrites an
                           // earlier one.
                           case "CSID":
                           case "CRED":
                           {
                              var tagContents = extraInformationQueue.Dequeue();
                              swiftCustomerStatementLine.CreditorId = tagContents;
                              break;
                           }

                           case "DEBT":
                           {
                              var tagContents = extraInformationQueue.Dequeue();
                              swiftCustomerStatementLine.DebtorId = tagContents;
                              break;
                           }

                           // CNTP consumes four elements in a fixed order: account number, BIC,
                           // name and city. /CNTP/A1/B1/N1/C1 fills all four; with fewer than four
                           // elements left, Dequeue throws.
                           case "CNTP":
                           {
                              var tagContents = extraInformationQueue.Dequeue();
                              swiftCustomerStatementLine.CounterPartyIdAccountNumber = tagContents;
                              tagContents = extraInformationQueue.Dequeue();
                              swiftCustomerStatementLine.CounterPartyIdBicCode = tagContents;
                              tagContents = extraInformationQueue.Dequeue();
                              swiftCustomerStatementLine.CounterPartyIdName = tagContents;
                              tagContents = extraInformationQueue.Dequeue();
                              swiftCustomerStatementLine.CounterPartyIdCity = tagContents;
                              break;
                           }

                           case "ISDT":
                           {
                              var tagContents = extraInformationQueue.Dequeue();
                              swiftCustomerStatementLine.InterbankSettlementDate = tagContents;
                              break;
                           }

                           // ULTD, ULTB and ULTC set the context like BENM and ORDP, routing NAME
                           // and ID to the ultimate debtor, on-behalf and creditor columns; an
                           // ADDR after them is read and discarded.
                           case @"ULTD":
                           case @"ULTB":
                           case @"ULTC":
                           {
                              extraInformationQueue.Dequeue();
                              lastTag = tag;
                              break;
                           }

                           // PURP and CD both fill PurposeCode.
                           case @"PURP":
                           case @"CD":
                           {
                              var tagContents = extraInformationQueue.Dequeue();
                              swiftCustomerStatementLine.PurposeCode = tagContents;
                              break;
                           }

                           // NAME is routed by lastTag, so after /ULTC//NAME/N1 the value N1 lands
                           // in UltimateCounterpartyCreditorName. With no party tag seen yet, the
                           // value is consumed and dropped.
                           case @"NAME":
                           {
                              var tagContents = extraInformationQueue.Dequeue();

                              if (lastTag == @"ULTB")
                              {
                                 swiftCustomerStatementLine.UltimateCounterpartyOnBehalfName = tagContents;
                              }
                              else if (lastTag == @"ULTC")
                              {
                                 swiftCustomerStatementLine.UltimateCounterpartyCreditorName = tagContents;
                              }
                              else if (lastTag == @"ULTD")
                              {
                                 swiftCustomerStatementLine.UltimateCounterpartyDebtorName = tagContents;
                              }
                              else if (lastTag == @"BENM")
                              {
                                 swiftCustomerStatementLine.CounterPartyBeneficiaryName = tagContents;
                              }
                              else if (lastTag == @"ORDP")
                              {
                                 swiftCustomerStatementLine.CounterPartyOriginatorName = tagContents;
                              }

                              break;
                           }

                           // ID follows the same routing by lastTag as NAME.
                           case @"ID":
                           {
                              var tagContents = extraInformationQueue.Dequeue();

                              if (lastTag == @"ULTB")
                              {
                                 swiftCustomerStatementLine.UltimateCounterpartyOnBehalfId = tagContents;
                              }
                              else if (lastTag == @"ULTC")
                              {
                                 swiftCustomerStatementLine.UltimateCounterpartyCreditorId = tagContents;
                              }
                              else if (lastTag == @"ULTD")
                              {
                                 swiftCustomerStatementLine.UltimateCounterpartyDebtorId = tagContents;
                              }
                              else if (lastTag == @"BENM")
                              {
                                 swiftCustomerStatementLine.CounterPartyBeneficiaryId = tagContents;
                              }
                              else if (lastTag == @"ORDP")
                              {
                                 swiftCustomerStatementLine.CounterPartyOriginatorId = tagContents;
                              }

                              break;
                           }

                           // ADDR is stored only after BENM or ORDP.
                           case @"ADDR":
                           {
                              var tagContents = extraInformationQueue.Dequeue();

                              if (lastTag == @"BENM")
                              {
                                 swiftCustomerStatementLine.CounterPartyBeneficiaryAddress = tagContents;
                              }
                              else if (lastTag == @"ORDP")
                              {
                                 swiftCustomerStatementLine.CounterPartyOriginatorAddress = tagContents;
                              }

                              break;
                           }

                           default:
                           {
                              // The first unknown element starts the text and later ones are
                              // appended after a slash, restoring the separators between them.
                              if (string.IsNullOrEmpty(swiftCustomerStatementLine.Unparseable))
                              {
                                 swiftCustomerStatementLine.Unparseable = tag;
                              }
                              else
                              {
                                 swiftCustomerStatementLine.Unparseable = swiftCustomerStatementLine.Unparseable + @"/" + tag;
                              }

                              break;
                           }
                        }
                     }

                     break;
                  }

               // Closing balance, with the same layout and length check as the opening balance;
               // 62F and 62M fill the same fields, so the last one read in a statement wins.
               case "62F":
               case "62M":
               {
                  // :62F:C111213EUR195090,35
                  if (columnIndex != 2)
                  {
                     throw new DraritixSqlException(owner, executionOptions,
                                                     "itgensmo017", $"Unexpected number of columns in MT940 statement.",
                                                                    $"Expected {2} columns but found {columnIndex}.");
                  }

                  var nonOpenspaceClosingBalance = columns[2];

                  if (nonOpenspaceClosingBalance.Length < 11)
                  {
                     throw new ValidationException(owner, executionOptions,
                                                   "itgensmo034", $"Invalid length of closing balance (5).");
                  }

                  var closingBalanceDebitCredit = nonOpenspaceClosingBalance.Substring(0, 1);
                  var closingBalanceEntryDate = ConvertToDateResult(owner, executionOptions, "20" + nonOpenspaceClosingBalance.Substring(1, 6), @"closing balance entry date");
                  var closingBalanceCurrencyCode = nonOpenspaceClosingBalance.Substring(7, 3);
                  var closingBalanceAmount = ConvertToDecimalResult(owner,
                                                                    executionOptions,
                                                                    nonOpenspaceClosingBalance.Substring(10),
                                                                    dutchCulture,
                                                                    "closing balance amount");

                  if (statement == null)
                  {
                     throw new DraritixSqlException(owner, executionOptions,
                                                     "itgensmo030", $"Missing bank statement for {recordType} statement line.");
                  }

                  statement.ClosingBalanceDebitCredit = closingBalanceDebitCredit;
                  statement.ClosingBalanceEntryDate = closingBalanceEntryDate;
                  statement.ClosingBalanceAmount = closingBalanceAmount;

                  break;
               }

               // Closing available balance, same layout; a repeated :64: in one statement
               // overwrites the earlier values.
               case "64":
                  // :64:C111213EUR195090,35
                  if (columnIndex != 2)
                  {
                     throw new DraritixSqlException(owner, executionOptions,
                                                     "itgensmo019", $"Unexpected number of columns in MT940 statement.",
                                                                    $"Expected {2} columns but found {columnIndex}.");
                  }

                  var nonOpenspaceClosingAvailableBalance = columns[2];

                  if (nonOpenspaceClosingAvailableBalance.Length < 11)
                  {
                     throw new ValidationException(owner, executionOptions,
                                                   "itgensmo020", $"Invalid length of amount (6).");
                  }

                  var closingAvailableBalanceDebitCredit = nonOpenspaceClosingAvailableBalance.Substring(0, 1);
                  var closingAvailableBalanceEntryDate = ConvertToDateResult(owner, executionOptions, "20" + nonOpenspaceClosingAvailableBalance.Substring(1, 6), @"closing available balance entry date");
                  var closingAvailableBalanceCurrencyCode = nonOpenspaceClosingAvailableBalance.Substring(7, 3);
                  var closingAvailableBalanceAmount = ConvertToDecimalResult(owner,
                                                                             executionOptions,
                                                                             nonOpenspaceClosingAvailableBalance.Substring(10),
                                                                             dutchCulture,
                                                                             "closing available balance amount");

                  if (statement == null)
                  {
                     throw new DraritixSqlException(owner, executionOptions,
                                                     "itgensmo031", $"Missing bank statement for {recordType} statement line.");
                  }

                  statement.ClosingAvailableBalanceDebitCredit = closingAvailableBalanceDebitCredit;
                  statement.ClosingAvailableBalanceEntryDate = closingAvailableBalanceEntryDate;
                  statement.ClosingAvailableBalanceAmount = closingAvailableBalanceAmount;

                  break;

               // Forward value balance, same layout; a repeated :65: in one statement overwrites
               // the earlier values.
               case "65":
                  // :65:C111214EUR195140,35
                  if (columnIndex != 2)
                  {
                     throw new DraritixSqlException(owner, executionOptions,
                                                     "itgensmo021", $"Unexpected number of columns in MT940 statement.",
                                                                    $"Expected {2} columns but found {columnIndex}.");
                  }

                  var nonOpenspaceForwardValueBalance = columns[2];

                  if (nonOpenspaceForwardValueBalance.Length < 11)
                  {
                     throw new ValidationException(owner, executionOptions,
                                                   "itgensmo022", $"Invalid length of forward value balance.");
                  }

                  var forwardValueBalanceDebitCredit = nonOpenspaceForwardValueBalance.Substring(0, 1);
                  var forwardValueBalanceEntryDate = ConvertToDateResult(owner, executionOptions, "20" + nonOpenspaceForwardValueBalance.Substring(1, 6), @"forward value balance entry date");
                  var forwardValueBalanceCurrencyCode = nonOpenspaceForwardValueBalance.Substring(7, 3);
                  var forwardValueBalanceAmount = ConvertToDecimalResult(owner,
                                                                         executionOptions,
                                                                         nonOpenspaceForwardValueBalance.Substring(10),
                                                                         dutchCulture,
                                                                         "forward value balance amount");

                  if (statement == null)
                  {
                     throw new DraritixSqlException(owner, executionOptions,
                                                     "itgensmo032", $"Missing bank statement for {recordType} statement line.");
                  }

                  statement.ForwardValueBalanceDebitCredit = forwardValueBalanceDebitCredit;
                  statement.ForwardValueBalanceEntryDate = forwardValueBalanceEntryDate;
                  statement.ForwardValueBalanceAmount = forwardValueBalanceAmount;

                  break;

               // Any tag without a case above, such as 13D, is rejected. Because no row is yielded
               // before parsing ends, one unknown field fails the whole file.
               default:
                  throw new ValidationException(owner, executionOptions,
                                                "itgensmo018", $"Unexpected record type {recordType}.");
            }
         }
         catch(Exception exception)
         {
            // Attaches the line key, the record type (null if the tag was not yet read) and the
            // file name to exception.Data under fixed keys. It then rethrows with a bare throw,
            // which keeps the original stack trace.
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key", naturalKey);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swift-mt940-rabo-record-type", recordType);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swift-mt940-rabo-file-name", fileName);

            throw;
         }
      }

      // Adds the last open statement, which no following :20: moved into the list; a text with no
      // :20: leaves result empty and yields no rows.
      if (statement != null)
      {
         result.Add(statement);
      }

      // The table is chosen only after parsing, so both tables parse the text in the same way and
      // differ only in which rows they emit.
      var currentTable = objectDefinition.TableName;
      // Counts rows across the whole call for the cancellation check.
      long rowsYielded = 0;

      switch (currentTable)
      {
         case TABLE_BANK_STATEMENTS:
            // One row per statement, in file order.
            foreach (var statementRow in result)
            {
               // Values are set by column name, so each key must match a name registered in
               // GetObjectDefinitionFields for the statements table.
               var swiftStatementArray = NamedArray.CreateWithPooling(owner, executionOptions, namedArrayPool, 20);

               swiftStatementArray[@"FileName"] = statementRow.FileName;
               swiftStatementArray[@"AccountIdentification"] = statementRow.AccountIdentification;
               swiftStatementArray[@"AccountCurrency"] = statementRow.AccountCurrency;
               swiftStatementArray[@"StatementNumber"] = statementRow.StatementNumber;
               swiftStatementArray[@"SequenceNumber"] = statementRow.SequenceNumber;

               swiftStatementArray[@"TransactionReferenceNumberEntryDate"] = statementRow.TransactionReferenceNumberEntryDate;
               swiftStatementArray[@"TransactionReferenceNumber"] = statementRow.TransactionReferenceNumber;

               swiftStatementArray[@"CurrencyCode"] = statementRow.CurrencyCode;

               swiftStatementArray[@"OpeningBalanceEntryDate"] = statementRow.OpeningBalanceEntryDate;
               swiftStatementArray[@"OpeningBalanceDebitCredit"] = statementRow.OpeningBalanceDebitCredit;
               swiftStatementArray[@"OpeningBalanceAmount"] = statementRow.OpeningBalanceAmount;

               swiftStatementArray[@"ClosingBalanceEntryDate"] = statementRow.ClosingBalanceEntryDate;
               swiftStatementArray[@"ClosingBalanceDebitCredit"] = statementRow.ClosingBalanceDebitCredit;
               swiftStatementArray[@"ClosingBalanceAmount"] = statementRow.ClosingBalanceAmount;

               swiftStatementArray[@"ClosingAvailableBalanceEntryDate"] = statementRow.ClosingAvailableBalanceEntryDate;
               swiftStatementArray[@"ClosingAvailableBalanceDebitCredit"] = statementRow.ClosingAvailableBalanceDebitCredit;
               swiftStatementArray[@"ClosingAvailableBalanceAmount"] = statementRow.ClosingAvailableBalanceAmount;

               swiftStatementArray[@"ForwardValueBalanceEntryDate"] = statementRow.ForwardValueBalanceEntryDate;
               swiftStatementArray[@"ForwardValueBalanceDebitCredit"] = statementRow.ForwardValueBalanceDebitCredit;
               swiftStatementArray[@"ForwardValueBalanceAmount"] = statementRow.ForwardValueBalanceAmount;


               // The running count is passed to CheckCancellationOnRowsRead before the row is
               // handed out, so if that check throws, enumeration stops before this row is
               // yielded.
               rowsYielded++;
               CheckCancellationOnRowsRead(owner, executionOptions, rowsYielded);

               yield return swiftStatementArray;
            }

            break;

         case TABLE_BANK_STATEMENT_LINES:
            // One row per statement line, with statements and lines in file order; a statement
            // without :61: lines contributes no row here.
            foreach (var statementRow in result)
            {
               foreach (var lineRow in statementRow.StatementLines)
               {
                  // Every line row repeats its statement's header values, so a statement with
                  // three lines produces three copies of them.
                  var swiftStatementArray = NamedArray.CreateWithPooling(owner, executionOptions, namedArrayPool, 20 + 47);

                  swiftStatementArray.AddSafe(owner, executionOptions, "FileName", (object?)statementRow.FileName);
                  swiftStatementArray.AddSafe(owner, executionOptions, "StatementAccountIdentification", (object?)statementRow.AccountIdentification);
                  swiftStatementArray.AddSafe(owner, executionOptions, "StatementAccountCurrency", (object?)statementRow.AccountCurrency);
                  swiftStatementArray.AddSafe(owner, executionOptions, "StatementStatementNumber", (object?)statementRow.StatementNumber);
                  swiftStatementArray.AddSafe(owner, executionOptions, "StatementSequenceNumber", (object?)statementRow.SequenceNumber);

                  swiftStatementArray.AddSafe(owner, executionOptions, "StatementTransactionReferenceNumberEntryDate", (object?)statementRow.TransactionReferenceNumberEntryDate);
                  swiftStatementArray.AddSafe(owner, executionOptions, "StatementTransactionReferenceNumber", (object?)statementRow.TransactionReferenceNumber);

                  swiftStatementArray.AddSafe(owner, executionOptions, "StatementCurrencyCode", (object?)statementRow.CurrencyCode);

                  swiftStatementArray.AddSafe(owner, executionOptions, "StatementOpeningBalanceEntryDate", (object?)statementRow.OpeningBalanceEntryDate);
                  swiftStatementArray.AddSafe(owner, executionOptions, "StatementOpeningBalanceDebitCredit", (object?)statementRow.OpeningBalanceDebitCredit);
                  swiftStatementArray.AddSafe(owner, executionOptions, "StatementOpeningBalanceAmount", (object?)statementRow.OpeningBalanceAmount);


                  swiftStatementArray.AddSafe(owner, executionOptions, "StatementClosingBalanceEntryDate", (object?)statementRow.ClosingBalanceEntryDate);
                  swiftStatementArray.AddSafe(owner, executionOptions, "StatementClosingBalanceDebitCredit", (object?)statementRow.ClosingBalanceDebitCredit);
                  swiftStatementArray.AddSafe(owner, executionOptions, "StatementClosingBalanceAmount", (object?)statementRow.ClosingBalanceAmount);

                  swiftStatementArray.AddSafe(owner, executionOptions, "StatementClosingAvailableBalanceEntryDate", (object?)statementRow.ClosingAvailableBalanceEntryDate);
                  swiftStatementArray.AddSafe(owner, executionOptions, "StatementClosingAvailableBalanceDebitCredit", (object?)statementRow.ClosingAvailableBalanceDebitCredit);
                  swiftStatementArray.AddSafe(owner, executionOptions, "StatementClosingAvailableBalanceAmount", (object?)statementRow.ClosingAvailableBalanceAmount);

                  swiftStatementArray.AddSafe(owner, executionOptions, "StatementForwardValueBalanceEntryDate", (object?)statementRow.ForwardValueBalanceEntryDate);
                  swiftStatementArray.AddSafe(owner, executionOptions, "StatementForwardValueBalanceDebitCredit", (object?)statementRow.ForwardValueBalanceDebitCredit);
                  swiftStatementArray.AddSafe(owner, executionOptions, "StatementForwardValueBalanceAmount", (object?)statementRow.ForwardValueBalanceAmount);


                  // Line values follow the header values, and each key must equal the name
                  // registered for the lines table.
                  swiftStatementArray.AddSafe(owner, executionOptions, "FileLineNumber", lineRow.FileLineNumber);
                  swiftStatementArray.AddSafe(owner, executionOptions, "StatementLineNumber", lineRow.StatementLineNumber);
                  swiftStatementArray.AddSafe(owner, executionOptions, "BatchReference", lineRow.BatchReference);
                  swiftStatementArray.AddSafe(owner, executionOptions, "ValueDate", lineRow.ValueDate);
                  swiftStatementArray.AddSafe(owner, executionOptions, "EntryDateMmDd", lineRow.EntryDateMmDd);
                  // The key uses the registered column spelling AccountNumberCounterPary, while
                  // the value comes from the field AccountNumberCounterParty.
                  swiftStatementArray.AddSafe(owner, executionOptions, "AccountNumberCounterPary", lineRow.AccountNumberCounterParty);
                  swiftStatementArray.AddSafe(owner, executionOptions, "TransactionType", lineRow.TransactionType);
                  swiftStatementArray.AddSafe(owner, executionOptions, "DebitCredit", lineRow.DebitCredit);
                  swiftStatementArray.AddSafe(owner, executionOptions, "Amount", lineRow.Amount);
                  swiftStatementArray.AddSafe(owner, executionOptions, "AccountServicingInstitutionsReference", lineRow.AccountServicingInstitutionsReference);

                  swiftStatementArray.AddSafe(owner, executionOptions, "CapitalCode", lineRow.CapitalCode);
                  swiftStatementArray.AddSafe(owner, executionOptions, "CreditorId", lineRow.CreditorId);
                  swiftStatementArray.AddSafe(owner, executionOptions, "EndToEndReference", lineRow.EndToEndReference);
                  swiftStatementArray.AddSafe(owner, executionOptions, "InterbankSettlementDate", lineRow.InterbankSettlementDate);
                  swiftStatementArray.AddSafe(owner, executionOptions, "MandateReference", lineRow.MandateReference);
                  swiftStatementArray.AddSafe(owner, executionOptions, "PurposeCode", lineRow.PurposeCode);
                  swiftStatementArray.AddSafe(owner, executionOptions, "ReferenceAccountOwner", lineRow.ReferenceAccountOwner);
                  swiftStatementArray.AddSafe(owner, executionOptions, "RemittanceInformation", lineRow.RemittanceInformation);
                  swiftStatementArray.AddSafe(owner, executionOptions, "ReturnCode", lineRow.ReturnCode);

                  swiftStatementArray.AddSafe(owner, executionOptions, "ReverseDebitCredit", lineRow.ReverseDebitCredit);

                  swiftStatementArray.AddSafe(owner, executionOptions, "SupplementaryDetails", lineRow.SupplementaryDetails);

                  swiftStatementArray.AddSafe(owner, executionOptions, "CounterPartyBeneficiaryAddress", lineRow.CounterPartyBeneficiaryAddress);
                  swiftStatementArray.AddSafe(owner, executionOptions, "CounterPartyBeneficiaryId", lineRow.CounterPartyBeneficiaryId);
                  swiftStatementArray.AddSafe(owner, executionOptions, "CounterPartyBeneficiaryName", lineRow.CounterPartyBeneficiaryName);
                  swiftStatementArray.AddSafe(owner, executionOptions, "CounterPartyOriginatorAddress", lineRow.CounterPartyOriginatorAddress);
                  swiftStatementArray.AddSafe(owner, executionOptions, "CounterPartyOriginatorId", lineRow.CounterPartyOriginatorId);
                  swiftStatementArray.AddSafe(owner, executionOptions, "CounterPartyOriginatorName", lineRow.CounterPartyOriginatorName);
                  swiftStatementArray.AddSafe(owner, executionOptions, "UltimateCounterpartyDebtorId", lineRow.UltimateCounterpartyDebtorId);
                  swiftStatementArray.AddSafe(owner, executionOptions, "UltimateCounterpartyDebtorName", lineRow.UltimateCounterpartyDebtorName);
                  swiftStatementArray.AddSafe(owner, executionOptions, "UltimateCounterpartyOnBehalfId", lineRow.UltimateCounterpartyOnBehalfId);
                  swiftStatementArray.AddSafe(owner, executionOptions, "UltimateCounterpartyOnBehalfName", lineRow.UltimateCounterpartyOnBehalfName);
                  swiftStatementArray.AddSafe(owner, executionOptions, "IntermediaryBank", lineRow.IntermediaryBank);
                  swiftStatementArray.AddSafe(owner, executionOptions, "OriginalAmount", lineRow.OriginalAmount);
                  swiftStatementArray.AddSafe(owner, executionOptions, "CompensationAmount", lineRow.CompensationAmount);
                  swiftStatementArray.AddSafe(owner, executionOptions, "Charges", lineRow.Charges);
                  swiftStatementArray.AddSafe(owner, executionOptions, "ExchangeRate", lineRow.ExchangeRate);
                  swiftStatementArray.AddSafe(owner, executionOptions, "DebtorId", lineRow.DebtorId);
                  swiftStatementArray.AddSafe(owner, executionOptions, "MandateId", lineRow.MandateId);
                  swiftStatementArray.AddSafe(owner, executionOptions, "ClientOrderedRef", lineRow.ClientOrderedRef);
                  swiftStatementArray.AddSafe(owner, executionOptions, "CounterPartyIdAccountNumber", lineRow.CounterPartyIdAccountNumber);
                  swiftStatementArray.AddSafe(owner, executionOptions, "CounterPartyIdBicCode", lineRow.CounterPartyIdBicCode);
                  swiftStatementArray.AddSafe(owner, executionOptions, "CounterPartyIdName", lineRow.CounterPartyIdName);
                  swiftStatementArray.AddSafe(owner, executionOptions, "CounterPartyIdCity", lineRow.CounterPartyIdCity);
                  swiftStatementArray.AddSafe(owner, executionOptions, "UltimateCounterpartyCreditorName", lineRow.UltimateCounterpartyCreditorName);
                  swiftStatementArray.AddSafe(owner, executionOptions, "UltimateCounterpartyCreditorId", lineRow.UltimateCounterpartyCreditorId);
                  swiftStatementArray.AddSafe(owner, executionOptions, "Unparseable", lineRow.Unparseable);
                  swiftStatementArray.AddSafe(owner, executionOptions, "InformationToAccountOwner", lineRow.InformationToAccountOwner);

                  rowsYielded++;
                  CheckCancellationOnRowsRead(owner, executionOptions, rowsYielded);

                  yield return swiftStatementArray;
               }
            }

            break;

         // Any table other than the two handled here is rejected, and only once the iterator is
         // enumerated.
         default:
            throw new ValidationException(owner, executionOptions,
                                          "itgensmo023", $"Unsupported object {currentTable} for SWIFT MT940.");
      }
   }

   /// <summary>
   /// A bank statement read from a file.
   /// </summary>
   private class StatementRecord
   {
      /// <summary>
      /// Fields are filled one by one as the parser meets each tag; a field whose tag never appears
      /// in the statement stays null and is emitted as null. The balance fields hold converted
      /// values, not raw field text.
      /// </summary>
      internal string FileName;
      internal string? AccountIdentification;
      internal string? AccountCurrency;
      internal decimal? ClosingAvailableBalanceAmount;
      internal string? ClosingAvailableBalanceDebitCredit;
      internal DateTime? ClosingAvailableBalanceEntryDate;
      internal decimal? ClosingBalanceAmount;
      internal string? ClosingBalanceDebitCredit;
      internal DateTime? ClosingBalanceEntryDate;
      internal string? CurrencyCode;
      internal decimal? ForwardValueBalanceAmount;
      internal string? ForwardValueBalanceDebitCredit;
      internal DateTime? ForwardValueBalanceEntryDate;
      internal decimal? OpeningBalanceAmount;
      internal string? OpeningBalanceDebitCredit;
      internal DateTime? OpeningBalanceEntryDate;
      internal int? SequenceNumber;
      internal int? StatementNumber;
      internal DateTime? TransactionReferenceNumberEntryDate;
      internal string? TransactionReferenceNumber;
      /// <summary>
      /// Lines in the order their :61: fields appear; the :86: case writes into the last element.
      /// </summary>
      internal List<StatementLine> StatementLines;

      /// <summary>
      /// Only the file name and an empty line list are set here; the :20: case sets the reference
      /// fields right after construction.
      /// </summary>
      internal StatementRecord(string fileName)
      {
         FileName = fileName;
         StatementLines = new List<StatementLine>();
      }
   }

   /// <summary>
   /// A line of a bank statement.
   /// </summary>
   private class StatementLine
   {
      /// <summary>
      /// Holds one :61: line and what its :86: field adds. Only ValueDate, EntryDateMmDd and Amount
      /// are converted values; the :86: sub-field values stay raw strings.
      /// </summary>
      internal int? FileLineNumber;
      internal int? StatementLineNumber;
      internal string? AccountNumberCounterParty;
      internal string? AccountServicingInstitutionsReference;
      internal decimal? Amount;
      internal string? BatchReference;
      internal string? CapitalCode;
      internal string? CounterPartyBeneficiaryAddress;
      internal string? CounterPartyBeneficiaryId;
      internal string? CounterPartyBeneficiaryName;
      internal string? CounterPartyOriginatorAddress;
      internal string? CounterPartyOriginatorId;
      internal string? CounterPartyOriginatorName;
      internal string? CreditorId;
      internal string? DebitCredit;
      internal string? EndToEndReference;
      internal string? InformationToAccountOwner;
      internal int? EntryDateMmDd;
      internal string? InterbankSettlementDate;
      internal string? MandateReference;
      internal string? PurposeCode;
      internal string? ReferenceAccountOwner;
      internal string? RemittanceInformation;
      internal string? ReturnCode;
      /// <summary>
      /// A plain bool, so it reads false unless the R prefix was found, and it is never null.
      /// </summary>
      internal bool ReverseDebitCredit;
      internal string? SupplementaryDetails;
      internal string? TransactionType;
      internal string? UltimateCounterpartyDebtorId;
      internal string? UltimateCounterpartyDebtorName;
      internal string? UltimateCounterpartyOnBehalfId;
      internal string? UltimateCounterpartyOnBehalfName;
      internal DateTime? ValueDate;
      internal string? IntermediaryBank;
      internal string? OriginalAmount;
      internal string? CompensationAmount;
      internal string? Charges;
      internal string? ExchangeRate;
      internal string? DebtorId;
      internal string? MandateId;
      internal string? ClientOrderedRef;
      internal string? CounterPartyIdAccountNumber;
      internal string? CounterPartyIdBicCode;
      internal string? CounterPartyIdName;
      internal string? CounterPartyIdCity;
      internal string? UltimateCounterpartyCreditorName;
      internal string? UltimateCounterpartyCreditorId;
      internal string? Unparseable;

      /// <summary>
      /// Both numbers come from the parser's counters at construction; every other field starts
      /// null, apart from ReverseDebitCredit, which starts false, and is filled by :61: and :86:
      /// parsing.
      /// </summary>
      internal StatementLine(int? fileLineNumber, int? statementLineNumber)
      {
         FileLineNumber = fileLineNumber;
         StatementLineNumber = statementLineNumber;
      }
   }
}
