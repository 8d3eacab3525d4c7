/*
 * Registers the Exact Online REST provider's table and view metadata on top of the OData base
 * registration, then checks that the result is complete enough to use. The generated column
 * registrations for the functional areas run concurrently, all writing into the same
 * DataContainerMetadata with the same catalog and options. Only after they finish are the object
 * and column counts checked against minimum floors. Partition division names, navigation, manual
 * objects, dependants, actions and complex types are then layered on in that fixed order. Last,
 * computed columns are added to the transaction line and account tables, and their values are
 * looked up per row when read.
 */
using Draritix.Basics;
using Draritix.Data.Providers.ExactOnline.Metadata.Columns;
using Draritix.Data.Providers.OData;
using Microsoft.OData.Edm;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NamedArray = Draritix.Data.NamedArray;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
///   REST API provider for Exact Online.
/// </summary>
public partial class ExactOnlineRestProvider : ODataV2WithOAuthProviderBase, IDocumentManagement
{

  #region Overrides of ODataV2WithOAuthProviderBase

  /// <summary>
  ///   Returns data container metadata.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Options with impact on query execution.</param>
  /// <param name="sqlExecutionStep">Step in SQL execution (relative).</param>
  /// <param name="connection">Open connection.</param>
  /// <param name="dataContainerMetadata">Metadata for table and view names.</param>
  protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
  {
    // Read into a local once so the base call and all of the parallel registration delegates use
    // the same catalog value, rather than each reading the property on its own.
    var defaultCatalog = MainCatalog;

    // The base registration runs first and completes before any Exact Online specific area is
    // registered, so those areas add to whatever the base has already put into
    // dataContainerMetadata.
    base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

    // Read once before the parallel block so every delegate that takes the flag sees the same
    // value. Only ten of the thirty-eight area registrations take it (CRM, CustomFields, Cashflow,
    // Documents, Financial, FinancialTransaction, Logistics, Project, SalesInvoice and
    // SalesOrder). Parallel.Invoke blocks until all delegates have finished and rethrows any
    // failures together as an AggregateException, so nothing after it runs on partial metadata.
    bool mandatoryFilteringEnabled = CheckMandatoryFilters;

    // In theory, all metadata this is thread-safe.
    Parallel.Invoke(
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedAccountancy(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedActivities(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedAssets(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedBankGateway(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedBudget(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedCRM(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog, mandatoryFilteringEnabled),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedCustomFields(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog, mandatoryFilteringEnabled),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedCashflow(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog, mandatoryFilteringEnabled),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedContinuousMonitoring(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedDocuments(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog, mandatoryFilteringEnabled),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedFinancial(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog, mandatoryFilteringEnabled),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedFinancialTransaction(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog, mandatoryFilteringEnabled),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedGeneral(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedGeneralJournalEntry(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedHRM(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedInventory(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedLicence(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedLogistics(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog, mandatoryFilteringEnabled),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedMailbox(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedManufacturing(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedOfficeApp(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedOpeningBalance(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedPayroll(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedProject(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog, mandatoryFilteringEnabled),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedPurchase(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedPurchaseEntry(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedPurchaseOrder(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedSales(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedSalesEntry(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedSalesInvoice(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog, mandatoryFilteringEnabled),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedSalesOrder(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog, mandatoryFilteringEnabled),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedSubscription(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedSystem(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedUsers(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedVAT(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedWebhooks(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedWorkflow(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog),
      () => ExactOnlineRestMetadataColumns.RegisterDataContainerMetadataColumnsGeneratedSync(owner, executionOptions, sqlExecutionStep, this, dataContainerMetadata, defaultCatalog)
    );

    // Taken after Parallel.Invoke has returned, so it counts the objects from the base call and
    // from all thirty-eight area registrations.
    int objectCount = dataContainerMetadata.ObjectCount;

    // Sanity floor on the number of registered objects. For example, if only 59 objects were
    // registered, the check fails and the exception reports "Expected at least 60 objects, but
    // only 59 have been defined."
    if (objectCount<60)
    {
      // Thrown instead of continuing, so the later steps below never run on an incomplete object
      // set; the N0 format prints the numbers with culture-specific group separators.
      throw new DraritixSystemException(
        owner, executionOptions, "itgeneor551",
        "Not all Exact Online REST objects have been loaded.",
        $"Expected at least {60:N0} objects, but only {objectCount:N0} have been defined.");
    }

    // Sums the field count of every object definition. For example, three objects with 10, 20 and
    // 5 fields give 35. This happens before the additional GL account and classification columns
    // are added further down, so those columns never count toward the floor.
    int columnCount =
      dataContainerMetadata
        .ObjectDefinitions.Select(x => x.GetFields(owner, executionOptions, sqlExecutionStep).Count).Sum();

    // 13 Nov 2025, with new Teradata source: Expected at least 12.500 columns, but only 12.359 have been defined.
    if (columnCount<11500)
    {
      // Same pattern as the object check, with its own error code, so a shortfall in columns can
      // be told apart from a shortfall in objects; for 11,400 columns the details read "Expected
      // at least 11,500 columns, but only 11,400 have been defined."
      throw new DraritixSystemException(
        owner, executionOptions, "itgeneor552",
        "Not all Exact Online REST columns have been loaded.",
        $"Expected at least {11500:N0} columns, but only {columnCount:N0} have been defined.");
    }

    // Runs only after both count checks have passed, so division names are added only to a
    // metadata set that is known to be reasonably complete.
    AddDivisionNameToPartitionSpecificTables(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      defaultCatalog);

    // Navigation properties are lazy evaluated, so they do not need a close friendship.
    HandleNavigation(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog);

    // Add helper methods (for now).
    AddManualObjects(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog);

    // Dependants, actions and complex types are handled after the manual objects have been added,
    // so these steps also see the helper objects added just above.
    HandleDependants(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog);
    // Called with the same catalog and metadata as the other steps; the order of these three calls
    // is kept as it stands.
    HandleActions(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog);
    // This is the last structural step; the additional fields below are added to the object
    // definitions that exist once it has finished.
    HandleComplexTypes(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog);

    #region Additional fields

    // Dynamic adding fields may not be ideal (it would be much better if the API would include it), but it is
    // functional and improves the user experience.

    {
      // Exact, case-sensitive table names using the default string comparer; both the regular and
      // the bulk variant of transaction lines receive the same set of GL account columns.
      HashSet<string> tableNamesToExtendGl = new HashSet<string>
      {
        "TransactionLines",
        "TransactionLinesBulk",
      };
      // Enumerates every registered object and keeps those whose TableName is in the set. If more
      // than one object shares one of these table names, each of them is extended on its own.
      foreach (ObjectDefinition objectDefinition in dataContainerMetadata
        .Select(x => x.Value)
        .Where(x => tableNamesToExtendGl.Contains(x.TableName)))
      {
        // Fetched once per object; each HasColumnName check below uses it to skip a column that
        // already exists, so a column already supplied by the generated metadata is never added a
        // second time.
        DatabaseColumnDefinitionCollection columns =
          objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

        // No viewcolumns as it requires for the data type definition to be complete, that is when all columns are
        // retrieved.
        if (!columns.HasColumnName(owner, executionOptions, "DisplayDocumentsUrl"))
        {
          // Adds a string column whose value is computed per row by the lambda rather than read
          // from the API response; the lambda passes the row value and additional information
          // straight to GetDisplayDocumentsUrl together with the object definition.
          AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,
            "DisplayDocumentsUrl", "string", true, null, null, null, null, null, "{res:fenladex_display_documents_url}",
            null, (ownerIn, executionOptionsIn, sqlExecutionStepIn, objectDefinitionIn, value, _, additionalInformation, _, _, _) =>
            {
              // The result of the call is returned as the column value with no further conversion.
              return exactOnlineProvider.GetDisplayDocumentsUrl(ownerIn, executionOptionsIn, sqlExecutionStepIn, value, additionalInformation, objectDefinitionIn);
            }, false, null,
            "URL to display documents attached to this transaction using Get My Report.");
        }

        // Each GL account column below follows the same pattern: check whether the column exists,
        // then add it with a lambda that looks up the account from the row's GLAccount field and
        // returns one property of it.
        if (!columns.HasColumnName(owner, executionOptions, "GLAccountType"))
        {
          // Declared as int32. The value comes from the account's Type and is null when the lookup
          // finds no account.
          AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,
            "GLAccountType", "int32", false, null, null, null, null, null, "{res:fenladex_eol_gl_account_type}",
            null, (ownerIn, executionOptionsIn, sqlExecutionStepIn, objectDefinitionIn, value, _, additionalInformation, _, _, _) =>
            {
              // The field name "GLAccount" tells the lookup which value in the row identifies the
              // account. Every GL account column makes its own call, so a row that reads several
              // of these columns performs one lookup per column.
              ExactOnlineDivisionGlAccount? glAccount = exactOnlineProvider.GetRequiredGlAccountInformation(ownerIn, executionOptionsIn, "GLAccount", value, additionalInformation, objectDefinitionIn, sqlExecutionStepIn);
              // The null-conditional operator returns null instead of throwing when no account
              // information is returned.
              return glAccount?.Type;
            }, false, null,
            "Type of GL account. See view GLAccountTypes.");
        }

        // String column taken from the account's BalanceSide. Its trailing numeric argument before
        // the description is 1, the same as the balance type column.
        if (!columns.HasColumnName(owner, executionOptions, "GLAccountBalanceSide"))
        {
          AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,
            "GLAccountBalanceSide", "string", false, null, null, null, null, null, "{res:fenladex_eol_gl_account_balance_side}",
            null, (ownerIn, executionOptionsIn, sqlExecutionStepIn, objectDefinitionIn, value, _, additionalInformation, _, _, _) =>
            {
              ExactOnlineDivisionGlAccount? glAccount = exactOnlineProvider.GetRequiredGlAccountInformation(ownerIn, executionOptionsIn, "GLAccount", value, additionalInformation, objectDefinitionIn, sqlExecutionStepIn);
              // A null account gives a null column value here as well.
              return glAccount?.BalanceSide;
            }, false, 1,
            "Balance side of transactions on this GL account.");
        }

        // Values are described as 'B' for Balance or 'W' for Profit and Loss; the code passes
        // through whatever BalanceType the lookup returns.
        if (!columns.HasColumnName(owner, executionOptions, "GLAccountBalanceType"))
        {
          AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,
            "GLAccountBalanceType", "string", false, null, null, null, null, null, "{res:fenladex_eol_gl_account_balance_type}",
            null, (ownerIn, executionOptionsIn, sqlExecutionStepIn, objectDefinitionIn, value, _, additionalInformation, _, _, _) =>
            {
              ExactOnlineDivisionGlAccount? glAccount = exactOnlineProvider.GetRequiredGlAccountInformation(ownerIn, executionOptionsIn, "GLAccount", value, additionalInformation, objectDefinitionIn, sqlExecutionStepIn);
              return glAccount?.BalanceType;
            }, false, 1,
            "Balance type of transactions on this GL account, being either 'B' for Balance or 'W' for Profit and Loss.");
        }

        // Boolean column taken from RevalueCurrency; like the other GL columns it is null when no
        // account is found.
        if (!columns.HasColumnName(owner, executionOptions, "GLAccountRevalueCurrency"))
        {
          AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,
            "GLAccountRevalueCurrency", "boolean", false, null, null, null, null, null, "{res:fenladex_eol_gl_account_revalue_currency}",
            null, (ownerIn, executionOptionsIn, sqlExecutionStepIn, objectDefinitionIn, value, _, additionalInformation, _, _, _) =>
            {
              ExactOnlineDivisionGlAccount? glAccount = exactOnlineProvider.GetRequiredGlAccountInformation(ownerIn, executionOptionsIn, "GLAccount", value, additionalInformation, objectDefinitionIn, sqlExecutionStepIn);
              return glAccount?.RevalueCurrency;
            }, false, null,
            "Whether to revalue amounts posted on this GL account.");
        }

        // String column taken from SearchCode. Its third argument is true, as it is for
        // DisplayDocumentsUrl and GLAccountVatCode, while most of the other GL columns pass false
        // there.
        if (!columns.HasColumnName(owner, executionOptions, "GLAccountSearchCode"))
        {
          AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,
            "GLAccountSearchCode", "string", true, null, null, null, null, null, "{res:fenladex_eol_gl_account_search_code}",
            null, (ownerIn, executionOptionsIn, sqlExecutionStepIn, objectDefinitionIn, value, _, additionalInformation, _, _, _) =>
            {
              ExactOnlineDivisionGlAccount? glAccount = exactOnlineProvider.GetRequiredGlAccountInformation(ownerIn, executionOptionsIn, "GLAccount", value, additionalInformation, objectDefinitionIn, sqlExecutionStepIn);
              return glAccount?.SearchCode;
            }, false, 9,
            "User-friendly search code for the GL account.");
        }

        // Gives the description that goes with the numeric type added by GLAccountType above,
        // using the same lookup.
        if (!columns.HasColumnName(owner, executionOptions, "GLAccountTypeDescription"))
        {
          AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,
            "GLAccountTypeDescription", "string", false, null, null, null, null, null, "{res:fenladex_eol_gl_account_type_description}",
            null, (ownerIn, executionOptionsIn, sqlExecutionStepIn, objectDefinitionIn, value, _, additionalInformation, _, _, _) =>
            {
              ExactOnlineDivisionGlAccount? glAccount = exactOnlineProvider.GetRequiredGlAccountInformation(ownerIn, executionOptionsIn, "GLAccount", value, additionalInformation, objectDefinitionIn, sqlExecutionStepIn);
              return glAccount?.TypeDescription;
            }, false, null,
            "Description of the GL account type.");
        }

        // Boolean taken from UseCostcenter; the column name uses "CostCenter" while the source
        // property is spelled UseCostcenter.
        if (!columns.HasColumnName(owner, executionOptions, "GLAccountUseCostCenter"))
        {
          AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,
            "GLAccountUseCostCenter", "boolean", false, null, null, null, null, null, "{res:fenladex_eol_gl_account_use_cost_center}",
            null, (ownerIn, executionOptionsIn, sqlExecutionStepIn, objectDefinitionIn, value, _, additionalInformation, _, _, _) =>
            {
              ExactOnlineDivisionGlAccount? glAccount = exactOnlineProvider.GetRequiredGlAccountInformation(ownerIn, executionOptionsIn, "GLAccount", value, additionalInformation, objectDefinitionIn, sqlExecutionStepIn);
              return glAccount?.UseCostcenter;
            }, false, null,
            "Indicator whether to use cost centers for transaction lines on the GL account.");
        }

        // Boolean taken from UseCostunit, built the same way as the cost center column above.
        if (!columns.HasColumnName(owner, executionOptions, "GLAccountUseCostUnit"))
        {
          AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,
            "GLAccountUseCostUnit", "boolean", false, null, null, null, null, null, "{res:fenladex_eol_gl_account_use_cost_unit}",
            null, (ownerIn, executionOptionsIn, sqlExecutionStepIn, objectDefinitionIn, value, _, additionalInformation, _, _, _) =>
            {
              ExactOnlineDivisionGlAccount? glAccount = exactOnlineProvider.GetRequiredGlAccountInformation(ownerIn, executionOptionsIn, "GLAccount", value, additionalInformation, objectDefinitionIn, sqlExecutionStepIn);
              return glAccount?.UseCostunit;
            }, false, null,
            "Indicator whether to use cost units for transaction lines on the GL account.");
        }

        // String column taken from VATCode. This is the last GL account column, so each of the two
        // transaction line tables ends up with at most ten added columns: the documents URL plus
        // nine GL account columns.
        if (!columns.HasColumnName(owner, executionOptions, "GLAccountVatCode"))
        {
          AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,
            "GLAccountVatCode", "string", true, null, null, null, null, null, "{res:fenladex_eol_gl_account_vat_code}",
            null, (ownerIn, executionOptionsIn, sqlExecutionStepIn, objectDefinitionIn, value, _, additionalInformation, _, _, _) =>
            {
              ExactOnlineDivisionGlAccount? glAccount = exactOnlineProvider.GetRequiredGlAccountInformation(ownerIn, executionOptionsIn, "GLAccount", value, additionalInformation, objectDefinitionIn, sqlExecutionStepIn);
              return glAccount?.VATCode;
            }, false, 3,
            "Associated VAT code of the GL account.");
        }
      }
    }

    {
      // Exact, case-sensitive table names; the regular and the bulk accounts tables both receive
      // the classification columns.
      HashSet<string> tableNamesToExtendClassifications = new HashSet<string>
      {
        "Accounts",
        "AccountsBulk",
      };
      // Each matching object gets its classification columns added independently of the
      // transaction line objects handled above.
      foreach (ObjectDefinition objectDefinition in dataContainerMetadata
        .Select(x => x.Value)
        .Where(x => tableNamesToExtendClassifications.Contains(x.TableName)))
      {
        // Runs for classifications 1 through 8 inclusive, eight passes in total. Each pass can add
        // a code and a description column, so an account table can gain up to sixteen columns.
        for (int classification = 1; classification <= 8; classification++)
        {
          // For classification 3 this gives "Classification3Code".
          string columnNameCode = $"Classification{classification}Code";

          // Fetched again on every pass, so each pass checks against the object's columns as they
          // stand at that point.
          DatabaseColumnDefinitionCollection columns =
            objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

          // No viewcolumns as it requires for the data type definition to be complete, that is when all columns are
          // retrieved.
          if (!columns.HasColumnName(owner, executionOptions, columnNameCode))
          {
            // The doubled braces produce literal braces. For classification 3 this gives
            // "{res:fenladex_eol_classification_3_code}", the same caption key form as the
            // hand-written GL account columns.
            string columnCaptionKey = $"{{res:fenladex_eol_classification_{classification}_code}}";
            // Description text for the column; for classification 3 this reads "Code of
            // classification 3. See view Classifications."
            string columnCaptionDescription = $"Code of classification {classification}. See view Classifications.";
            // Built outside the lambda on purpose. A C# for loop shares one variable across all
            // passes, so a lambda that captured classification directly would see 9 once the loop
            // had ended. Each pass's own string is captured instead.
            string jsonFieldName = $"Classification{classification}";
            
            // Same AddField shape as the GL columns, with the column name, caption key and
            // description coming from the per-pass strings built just above.
            AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,
              columnNameCode, "string", true, null, null, null, null, null, columnCaptionKey,
              null, (ownerIn, executionOptionsIn, sqlExecutionStepIn, objectDefinitionIn, value, _, additionalInformation, _, _, _) =>
              {
                // Looks up the classification from the row field named by jsonFieldName, for
                // example "Classification3", so each of the eight columns reads its own field.
                ExactOnlineDivisionAccountClassification? classificationInformation = exactOnlineProvider.GetRequiredClassificationInformation(ownerIn, executionOptionsIn, jsonFieldName,
                  value, additionalInformation, objectDefinitionIn, sqlExecutionStepIn);
                // The code column returns only Code, and returns null when no classification
                // information is found.
                return classificationInformation?.Code;
              }, false, null, columnCaptionDescription);
          }

          // For classification 3 this gives "Classification3Description". It is checked against
          // the same columns collection that was fetched for this pass.
          string columnNameDescription = $"Classification{classification}Description";

          // Independent of the code column check, so a table that already has one of the two
          // columns still gets the other.
          if (!columns.HasColumnName(owner, executionOptions, columnNameDescription))
          {
            // The doubled braces produce literal braces, e.g.
            // "{res:fenladex_eol_classification_3_description}" for classification 3.
            string columnCaptionKey = $"{{res:fenladex_eol_classification_{classification}_description}}";
            // For classification 3 this reads "Description of classification 3. See view
            // Classifications."
            string columnCaptionDescription = $"Description of classification {classification}. See view Classifications.";
            // The same field name as the code column uses. Both columns resolve the same
            // classification and differ only in the property they return.
            string jsonFieldName = $"Classification{classification}";
            
            // The only differences from the code column are the column name, the caption key, the
            // description text and the property selected in the lambda.
            AddField(owner, executionOptions, sqlExecutionStep, objectDefinition,
              columnNameDescription, "string", true, null, null, null, null, null, columnCaptionKey,
              null, (ownerIn, executionOptionsIn, sqlExecutionStepIn, objectDefinitionIn, value, _, additionalInformation, _, _, _) =>
              {
                // A separate lookup from the code column, so reading both the code and the
                // description of one classification performs two lookups for each row.
                ExactOnlineDivisionAccountClassification? classificationInformation = exactOnlineProvider.GetRequiredClassificationInformation(ownerIn, executionOptionsIn, jsonFieldName,
                  value, additionalInformation, objectDefinitionIn, sqlExecutionStepIn);
                // Returns only Description, which is null when no classification information comes
                // back.
                return classificationInformation?.Description;
              }, false, null, columnCaptionDescription);
          }
        }
      }
    }

    #endregion Additional fields
  }

  #endregion // Overrides of ODataV2WithOAuthProviderBase
}
