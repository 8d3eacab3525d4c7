/*
 * Builds, once per provider instance, the set of predefined SQL views published under the "Views"
 * schema of the main catalog. It then hands that set out from PredefinedQueryCache on every later
 * call. Most views take each row of a list table and feed its keys into a table function that
 * returns detail rows for that one record. Some views filter declarations by document code, and a
 * few aggregate or reshape other tables. After all views are added, the relations in the static
 * foreignKeys table are attached to them. Row fetching from the web service is forwarded unchanged
 * to a core method and exposed as an asynchronous sequence.
 */
using System.Collections.Generic;

using Draritix.Data.Providers.Soap;
using Draritix.Basics;

namespace Draritix.Data.Providers.Twinfield;

/// <summary>
/// Implements a provider for Twinfield.
/// </summary>
public partial class TwinfieldProvider
  : SoapWithOAuthProvider
{
  /// <summary>
  /// Returns a predefined table.
  /// </summary>
  public override PredefinedQueryDefinitions GetViews( GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    // The first check skips the lock on the common path once the cache has been filled, so later
    // calls only read the field.
    if (PredefinedQueryCache is null)
    {
      // viewsLock serialises the first build, so concurrent first callers cannot each build and
      // assign a separate definition set.
      lock (viewsLock)
      {
        // A second check is needed because another thread may have finished the build while this
        // one was waiting for the lock; without it the views would be built and assigned again.
        if (PredefinedQueryCache is null)
        {
          // The base provider's definitions are extended, not replaced; if the base returns null,
          // the build starts from an empty set so the Add calls below always have a target.
          var pdf = base.GetViews( owner, executionOptions, sqlExecutionStep) ?? new PredefinedQueryDefinitions();

          // Every Add call below has the same shape: catalog, the "Views" schema, the view name, a
          // false flag, the SQL text and a {res:...} description token. Here PeriodYears(null)
          // yields company and year pairs, and each pair drives one PeriodsByYear call. The except
          // clause drops the function's own company_code, so the column appears once, taken from
          // pyr.
          pdf.Add( owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "Periods", false,
            """

            select pyr.company_code
            ,      pyr.year
            ,      prd.* except (prd.company_code)
            from   PeriodYears(null) pyr
            join   PeriodsByYear(pyr.company_code, pyr.year) prd

            """,
                      "{res:fenladex_twinfield_financial_periods}"
          );

          // The join has no on clause because the right side is a table function whose arguments
          // come from the current left row. One settings lookup is made per payment type. A
          // company with 4 payment types yields 4 PaymentTypeSettingsByCode evaluations.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "PaymentTypeSettings", false,
                  """

                  select pts.*
                  from   PaymentTypes pty
                  join   PaymentTypeSettingsByCode(pty.company_code, pty.code) pts

                  """,
                  "{res:fenladex_twinfield_payment_type_settings}"
                  );

          // Both arguments of OfficeSettingsByCode are taken from ofc.code, so each office row is
          // looked up by its own code. Only the function's columns are selected; no column from
          // Offices itself is returned.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "OfficeSettings", false,
            """

            select ofs.*
            from   Offices ofc
            join   OfficeSettingsByCode(ofc.code, ofc.code) ofs

            """,
                            "{res:fenladex_twinfield_company_settings}"
          );

          // Returns only the settings columns. The foreign key on company_code and code therefore
          // relies on the function output carrying those two columns itself.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "ProjectRateSettings", false,
            """

            select prs.*
            from   TimeProjectRates tpr
            join   ProjectRateSettingsByCode(tpr.company_code, tpr.code) prs

            """,
                                  "{res:fenladex_twinfield_project_rate_settings}"
          );

          // tpr.code is renamed rate_code so it cannot clash with a code column returned by the
          // function. The foreign key entry for ProjectRateChanges also refers to it as rate_code.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "ProjectRateChanges", false,
            """

            select tpr.company_code
            ,      tpr.code rate_code
            ,      prc.*
            from   TimeProjectRates tpr
            join   ProjectRateChangesByCode(tpr.company_code, tpr.code) prc

            """,
                      "{res:fenladex_twinfield_project_rate_changes}"
          );

          // Each item row drives one ArticleSettingsByCode evaluation. Only the function's columns
          // reach the view, as in the other settings views.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "ArticleSettings", false,
            """

            select ats.*
            from   Items itm
            join   ArticleSettingsByCode(itm.company_code, itm.code) ats

            """,
                      "{res:fenladex_twinfield_item_settings}"
          );

          // itm.code is exposed as article_code, which is the column name the ArticleLines foreign
          // key to Items uses.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "ArticleLines", false,
            """

            select itm.company_code
            ,      itm.code article_code
            ,      atl.*
            from   Items itm
            join   ArticleLinesByCode(itm.company_code, itm.code) atl

            """,
                      "{res:fenladex_twinfield_item_lines}"
          );

          // Same per-row settings pattern as above, driven by the VATCodes table.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "VatCodeSettings", false,
            """

            select vcs.*
            from   VATCodes vat
            join   VatCodeSettingsByCode(vat.company_code, vat.code) vcs

            """,
                      "{res:fenladex_twinfield_vat_code_settings}"
          );

          // vat.code is exposed as vat_code to keep it apart from the function's columns. This is
          // the name the VatCodePercentages foreign key refers to.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "VatCodePercentages", false,
            """

            select vat.company_code
            ,      vat.code vat_code
            ,      vcp.*
            from   VATCodes vat
            join   VatCodePercentagesByCode(vat.company_code, vat.code) vcp

            """,
                      "{res:fenladex_twinfield_vat_code_percentages}"
          );

          // UserSettingsByUserCode receives the company code and the user code from each Users
          // row.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "UserSettings", false,
            """

            select usg.*
            from   Users usr
            join   UserSettingsByUserCode(usr.company_code, usr.code) usg

            """,
                      "{res:fenladex_twinfield_user_settings}"
          );

          // The declaration columns other than company code and name are renamed with a
          // DECLARATION_ prefix, so the declaration's documentid appears as
          // DECLARATION_documentid. All declaration foreign keys below point at that column. The
          // where clause limits which declarations trigger a payment reference lookup, here two
          // document codes.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "VatReturnPaymentReferences", false,
            """

            select m.company_code
            ,      m.company_name
            ,      m.* except (m.company_code, m.company_name) prefix with 'DECLARATION_'
            ,      d.paymentreference
            from   Declarations m
            join   VatReturnPaymentReferenceByDocumentId(m.company_code, m.Id) d
            where  m.DocumentCode in ('VATTURNOVER', 'YEARLYSUPPLETION')

            """,
                      "{res:fenladex_twinfield_vat_return_payment_references}"
          );

          // Same shape as the previous view but returns the xbrl column. It accepts three document
          // codes, one more than the payment reference view.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "VatReturnsAsXbrl", false,
            """

            select m.company_code
            ,      m.company_name
            ,      m.* except (m.company_code, m.company_name) prefix with 'DECLARATION_'
            ,      d.xbrl
            from   Declarations m
            join   VatReturnAsXbrlByDocumentId(m.company_code, m.Id) d
            where  m.DocumentCode in ('VATICT', 'VATTURNOVER', 'YEARLYSUPPLETION')

            """,
                      "{res:fenladex_twinfield_vat_returns_as_xbrl}"
          );

          // Returns the xml column and accepts a single document code. A declaration whose code is
          // not listed produces no row in this view even if it appears in the xbrl view.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "VatReturnsAsXml", false,
            """

            select m.company_code
            ,      m.company_name
            ,      m.* except (m.company_code, m.company_name) prefix with 'DECLARATION_'
            ,      d.xml
            from   Declarations m
            join   VatReturnAsXmlByDocumentId(m.company_code, m.Id) d
            where  m.DocumentCode = 'VATTURNOVER'

            """,
                      "{res:fenladex_twinfield_vat_returns_as_xml}"
          );

          // Tax group variant of the payment reference view. Only declarations with the TAXGROUP
          // code are passed to the function.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "TaxGroupVatReturnPaymentReferences", false,
            """

            select m.company_code
            ,      m.company_name
            ,      m.* except (m.company_code, m.company_name) prefix with 'DECLARATION_'
            ,      d.paymentreference
            from   Declarations m
            join   TaxGroupVatReturnPaymentReferenceByDocumentId(m.company_code, m.Id) d
            where  m.DocumentCode = 'TAXGROUP'

            """,
                      "{res:fenladex_twinfield_tax_group_vat_payment_references}"
          );

          // Tax group xml variant; filtered to the same single document code as the tax group
          // payment reference view.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "TaxGroupVatReturnsAsXml", false,
            """

            select m.company_code
            ,      m.company_name
            ,      m.* except (m.company_code, m.company_name) prefix with 'DECLARATION_'
            ,      d.xml
            from   Declarations m
            join   TaxGroupVatReturnAsXmlByDocumentId(m.company_code, m.Id) d
            where  m.DocumentCode = 'TAXGROUP'

            """,
                      "{res:fenladex_twinfield_tax_group_vat_returns_as_xml}"
          );

          // Tax group xbrl variant. Unlike the tax group xml view, its filter accepts three
          // document codes.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "TaxGroupVatReturnsAsXbrl", false,
            """

            select m.company_code
            ,      m.company_name
            ,      m.* except (m.company_code, m.company_name) prefix with 'DECLARATION_'
            ,      d.xbrl
            from   Declarations m
            join   TaxGroupVatReturnAsXbrlByDocumentId(m.company_code, m.Id) d
            where  m.DocumentCode in ('VATICT', 'TAXGROUP', 'TXGRPYRSP')

            """,
                      "{res:fenladex_twinfield_tax_group_vat_returns_as_xbrl}"
          );

          // Each declaration with the VATICT code drives one IctReturnAsXbrlByDocumentId call with
          // its company code and Id.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "IctReturnsAsXbrl", false,
            """

            select m.company_code
            ,      m.company_name
            ,      m.* except (m.company_code, m.company_name) prefix with 'DECLARATION_'
            ,      d.xbrl
            from   Declarations m
            join   IctReturnAsXbrlByDocumentId(m.company_code, m.Id) d
            where  m.DocumentCode = 'VATICT'

            """,
                      "{res:fenladex_twinfield_ict_returns_as_xbrl}"
          );

          // Xml counterpart of the previous view, with the same single-code filter.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "IctReturnsAsXml", false,
            """

            select m.company_code
            ,      m.company_name
            ,      m.* except (m.company_code, m.company_name) prefix with 'DECLARATION_'
            ,      d.xml
            from   Declarations m
            join   IctReturnAsXmlByDocumentId(m.company_code, m.Id) d
            where  m.DocumentCode = 'VATICT'

            """,
                      "{res:fenladex_twinfield_ict_returns_as_xml}"
          );

          // All hierarchy columns are renamed with a hierarchy_ prefix, giving hierarchy_id for
          // the foreign key to Hierarchies. Their labels get the resource text plus a space in
          // front. The mapping function takes only the hierarchy code, with no company code.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "GeneralLedgerAccountMappings", false,
            """

            select hry.* prefix with 'hierarchy_' label prefix with '{res:fenladex_hierarchy} '
            ,      glg.*
            from   Hierarchies hry
            join   GeneralLedgerAccountMappingByHierarchyCode(hry.code) glg

            """,
                      "{res:fenladex_twinfield_general_ledger_account_mappings}"
          );

          // The company code comes from the selected partitions, not from a row of Hierarchies.
          // One function call is made for each selected partition and hierarchy pair: 2 selected
          // partitions and 3 hierarchies give 6 calls. It is exposed as COMPANY_CODE next to the
          // prefixed hierarchy columns.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "GeneralLedgerAccountMappingAccounts", false,
            """

            select hry.* prefix with 'hierarchy_' label prefix with '{res:fenladex_hierarchy} '
            ,      spn.code  COMPANY_CODE
            ,      glg.*
            from   Hierarchies hry
            join   table(dcr_metadata.get_partitions()) spn
            on     spn.is_selected = true
            --
            -- Limit to the current provider instance to avoid
            -- erors when multiple data containers with partitions are in
            -- one database.
            --
            join   GeneralLedgerAccountMappingAccountsByHierarchyCode(spn.code, hry.code) glg

            """,
                      "{res:fenladex_twinfield_general_ledger_account_mapping_accounts}"
          );

          // The eight dimension value views below all read DimensionsModifiedSince with null as
          // the first argument. Only the second argument, a dimension type code, differs between
          // them, so each view returns one type's values.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "ActivityDimensionValues", false,
            """

            select act.*
            from   DimensionsModifiedSince(null, 'ACT') act

            """,
                      "{res:fenladex_twinfield_activity_dimension_values}"
          );

          // Same call as above with a different type code.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "FixedAssetDimensionValues", false,
            """

            select ast.*
            from   DimensionsModifiedSince(null, 'AST') ast

            """,
                      "{res:fenladex_twinfield_fixed_asset_dimension_values}"
          );

          // Same call as above with a different type code.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "BalanceSheetDimensionValues", false,
            """

            select bas.*
            from   DimensionsModifiedSince(null, 'BAS') bas

            """,
                      "{res:fenladex_twinfield_balance_sheet_dimension_values}"
          );

          // Same call as above with a different type code.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "CreditorDimensionValues", false,
            """

            select crd.*
            from   DimensionsModifiedSince(null, 'CRD') crd

            """,
                      "{res:fenladex_twinfield_creditor_dimension_values}"
          );

          // Same call as above with a different type code.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "DebtorDimensionValues", false,
            """

            select deb.*
            from   DimensionsModifiedSince(null, 'DEB') deb

            """,
                      "{res:fenladex_twinfield_debtor_dimension_values}"
          );

          // Same call as above with a different type code.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "CostCenterDimensionValues", false,
            """

            select kpl.*
            from   DimensionsModifiedSince(null, 'KPL') kpl

            """,
                      "{res:fenladex_twinfield_cost_center_dimension_values}"
          );

          // Same call as above with a different type code.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "ProfitAndLossDimensionValues", false,
            """

            select pnl.*
            from   DimensionsModifiedSince(null, 'PNL') pnl

            """,
                      "{res:fenladex_twinfield_profit_and_loss_dimension_values}"
          );

          // Last of the eight dimension value views; only the type code differs.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "ProjectDimensionValues", false,
            """

            select prj.*
            from   DimensionsModifiedSince(null, 'PRJ') prj

            """,
                      "{res:fenladex_twinfield_project_dimension_values}"
          );

          // The year is parsed from each period title as the text before the first slash. For a
          // title 1234/07, instr returns 5, substr takes characters 1 to 4, and to_number gives
          // 1234. Grouping then keeps one row per company, company name and year, however many
          // periods share that year. The budget views below join to this view by company code.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "FinancialYears", false,
            """

            select t.company_code
            ,      t.company_name
            ,      t.Year
            from   ( select prd.company_code
                     ,      prd.company_name
                     ,      to_number(substr(prd.title, 1, instr(prd.title, '/') - 1)) Year
                     from   Twinfield.Twinfield.Periods prd
                   ) t
            group
            by     t.company_code
            ,      t.company_name
            ,      t.Year

            """,
                      "{res:fenladex_twinfield_financial_years}"
          );

          // Adds the parent item's code and name beside every sub item, each under its own
          // resource label. One SubItemsByArticle call is made per item row.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "SubItems", false,
            """

            select sim.*
            ,      itm.Code ItemCode label '{res:fenladex_item_code}'
            ,      itm.Name ItemName label '{res:fenladex_item_name}'
            from   Items itm 
            join   SubItemsByArticle(itm.company_code, itm.code) sim

            """,
                      "{res:fenladex_twinfield_sub_items}"
          );

          // Every budget is paired with every financial year of its own company, and each pair
          // drives one BudgetByProfitAndLoss call. A company with 2 budgets and 3 years yields 6
          // calls. Named arguments bind the company, budget code and year; the period bounds are
          // the fixed values 00 and 56.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "ProfitAndLossBudgets", false,
  """

  select bgt.company_code
  ,      bgt.company_name
  ,      bgt.code budget_code
  ,      fyr.year
  ,      bps.Period
  ,      bgt.name BudgetName
  ,      bps.Dim1
  ,      bps.Dim2
  ,      bps.Dim3
  ,      bps.Group1
  ,      bps.Group2
  ,      bps.Group3
  ,      bps.ActualCredit
  ,      bps.ActualDebit
  ,      bps.ActualTotal
  ,      bps.BudgetCredit
  ,      bps.BudgetDebit
  ,      bps.BudgetTotal
  from   Twinfield.Twinfield.Budgets bgt
  join   Twinfield.Views.FinancialYears fyr
  on     fyr.company_code = bgt.company_code
  join   Twinfield.Twinfield.BudgetByProfitAndLoss
         ( Company_Code => bgt.company_code
         , Code => bgt.code
         , Year => fyr.year
         , PeriodFrom => 00
         , PeriodTo => 56
         )
         bps

  """,
                      "{res:fenladex_twinfield_profit_and_loss_budgets}"
          );

          // Same query as the profit and loss budget view, with only the budget function changed
          // to the cost center variant. A change to the column list should be applied to all three
          // budget views together.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "CostCenterBudgets", false,
  """

  select bgt.company_code
  ,      bgt.company_name
  ,      bgt.code budget_code
  ,      fyr.year
  ,      bps.Period
  ,      bgt.name BudgetName
  ,      bps.Dim1
  ,      bps.Dim2
  ,      bps.Dim3
  ,      bps.Group1
  ,      bps.Group2
  ,      bps.Group3
  ,      bps.ActualCredit
  ,      bps.ActualDebit
  ,      bps.ActualTotal
  ,      bps.BudgetCredit
  ,      bps.BudgetDebit
  ,      bps.BudgetTotal
  from   Twinfield.Twinfield.Budgets bgt
  join   Twinfield.Views.FinancialYears fyr
  on     fyr.company_code = bgt.company_code
  join   Twinfield.Twinfield.BudgetByCostCenter
         ( Company_Code => bgt.company_code
         , Code => bgt.code
         , Year => fyr.year
         , PeriodFrom => 00
         , PeriodTo => 56
         )
         bps

  """,
                      "{res:fenladex_twinfield_cost_center_budgets}"
          );

          // Project variant of the two budget views above; the columns, joins and period bounds
          // are identical.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "ProjectBudgets", false,
  """

  select bgt.company_code
  ,      bgt.company_name
  ,      bgt.code budget_code
  ,      fyr.year
  ,      bps.Period
  ,      bgt.name BudgetName
  ,      bps.Dim1
  ,      bps.Dim2
  ,      bps.Dim3
  ,      bps.Group1
  ,      bps.Group2
  ,      bps.Group3
  ,      bps.ActualCredit
  ,      bps.ActualDebit
  ,      bps.ActualTotal
  ,      bps.BudgetCredit
  ,      bps.BudgetDebit
  ,      bps.BudgetTotal
  from   Twinfield.Twinfield.Budgets bgt
  join   Twinfield.Views.FinancialYears fyr
  on     fyr.company_code = bgt.company_code
  join   Twinfield.Twinfield.BudgetByProject
         ( Company_Code => bgt.company_code
         , Code => bgt.code
         , Year => fyr.year
         , PeriodFrom => 00
         , PeriodTo => 56
         )
         bps

  """,
                      "{res:fenladex_twinfield_project_budgets}"
          );

          // Sums the transaction head counts per company and year period. Several summary rows for
          // one period collapse into a single row: counts 3 and 4 give 7.
          pdf.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "PeriodsWithTransactions", false,
            """

            select tsy.company_code
            ,      tsy.fin_trs_head_yearperiod fin_trs_head_yearperiod
            ,      sum(tsy.fin_trs_head_count) fin_trs_head_count
            from   Twinfield.Twinfield.TransactionSummary tsy
            group
            by     tsy.company_code
            ,      tsy.fin_trs_head_yearperiod

            """,
                      "{res:fenladex_twinfield_periods_with_transactions}"
          );

          // Foreign keys are set only after every view has been added, so each entry in
          // foreignKeys can name a view defined anywhere above. Their column names must match the
          // columns the view SQL produces.
          pdf.SetForeignKeys(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", foreignKeys);

          // The cache is assigned last, after all views and foreign keys have been added, so this
          // method never publishes a set still being filled.
          PredefinedQueryCache = pdf;
        }
      }
    }

    // Every call, including the first, returns the same cached set, so callers share one instance.
    return PredefinedQueryCache;
  }

  /// <inheritdoc />
  protected override IAsyncEnumerable<ISparseArray> GetRowsDataFromWebService
  (
    GlobalState                         owner,
    ExecutionOptions                    executionOptions,
    SqlExecutionStep                    sqlExecutionStep,
    SparseArrayPool                     sparseArrayPool,
    ServiceRequest                      serviceRequest,
    string                              topic,
    XmlObjectDefinition                 objectDefinition,
    XmlDatabaseColumnDefinitionCollection allFields,
    QueryObject                         queryObject,
    ParameterList                       parameters,
    SharedResultSetObjects              sharedObjects
  )
  {
    // All arguments are passed through unchanged. ToAsyncEnumerable adapts the core method's
    // result to the IAsyncEnumerable this override must return.
    return GetRowsDataFromWebServiceCore(
        owner,
        executionOptions,
        sqlExecutionStep,
        sparseArrayPool,
        serviceRequest,
        topic,
        objectDefinition,
        allFields,
        queryObject,
        parameters,
        sharedObjects)
      .ToAsyncEnumerable();
  }

  /// <summary>
  /// Static relation table passed to SetForeignKeys, shared by all provider instances. Each entry
  /// begins with the view name and its key columns and ends with the key kind and a description
  /// token. The two column lists pair by position: ["company_code", "rate_code"] maps to
  /// ["company_code", "code"]. A view may appear in several entries, as OfficeSettings does with
  /// one key to Companies and one to Offices.
  /// </summary>
  private static readonly (
    string,
    IReadOnlyList<string>,
    string,
    string,
    IReadOnlyList<string>,
    ForeignKeyKind,
    string ) [] foreignKeys =
  [
    ( "PaymentTypeSettings",
      ["company_code", "code"],
      "PaymentTypes",
      "Views",
      ["company_code", "code"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_payment_type_settings_payment_type}"
    ),

    ("FinancialYears",
      ["company_code"],
      "Views",
      "Companies",
      ["code"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_financial_years_company}"
    ),

    ("PeriodsWithTransactions",
      ["company_code"],
      "Views",
      "Companies",
      ["code"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_periods_with_transactions_company}"
    ),

    ("OfficeSettings",
      ["company_code"],
      "Views",
      "Companies",
      ["code"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_office_settings_company}"
    ),

    ("OfficeSettings",
      ["company_code"],
      "Views",
      "Offices",
      ["code"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_offices_settings_office}"
    ),

      ("ProjectRateSettings",
          new[] { "company_code", "code" },
          "TimeProjectRates", "Twinfield", new[] { "company_code", "code" },
          ForeignKeyKind.Key,
          "{res:fenladex_twinfield_fk_project_rate_settings_project_rate}"
      ),

      ("ProjectRateChanges",
          new[] { "company_code", "rate_code" },
          "TimeProjectRates", "Twinfield", new[] { "company_code", "code" },
          ForeignKeyKind.Key,
          "{res:fenladex_twinfield_fk_project_rate_changes_project_rate}"
      ),

      ("ArticleSettings",
          new[] { "company_code", "code" },
          "Items", "Twinfield", new[] { "company_code", "code" },
          ForeignKeyKind.Key,
          "{res:fenladex_twinfield_fk_article_settings_item}"
      ),

      ("ArticleLines",
          new[] { "company_code", "article_code" },
          "Items", "Twinfield", new[] { "company_code", "code" },
          ForeignKeyKind.Key,
          "{res:fenladex_twinfield_fk_article_lines_item}"
      ),

      ("PaymentTypeSettings",
        ["company_code"],
        "Views", "Companies", ["code"],
        ForeignKeyKind.Key,
        "{res:fenladex_twinfield_fk_payment_type_settings_company}"
      ),

      ("VatCodeSettings",
      ["company_code", "code"],
      "VATCodes", "Twinfield", ["company_code", "code"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_vat_code_settings}"
      ),

      ("VatCodePercentages",
      ["company_code", "vat_code"],
      "VATCodes", "Twinfield", ["company_code", "code"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_vat_code_percentage}"
      ),

      ("PaymentTypeSettings",
      ["company_code"],
      "Views", "Companies", ["code"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_codes_and_settings_company}"
      ),

      ("VatCodeSettings",
      ["company_code"],
      "Views", "Companies", ["code"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_vat_code_settings_company}"
      ),

      ("VatCodePercentages",
      ["company_code"],
      "Views", "Companies", ["code"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_vat_code_percentages_company}"
      ),

      ("UserSettings",
      ["company_code", "code"],
      "Users", "Twinfield", ["company_code", "code"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_user_settings_user}"
      ),

      ("VatReturnPaymentReferences",
      ["DECLARATION_documentid"],
      "Declarations", "Twinfield", ["documentid"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_vat_return_payment_reference_declaration}"
      ),

      ("VatReturnsAsXml",
      ["DECLARATION_documentid"],
      "Declarations", "Twinfield", ["documentid"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_vat_returns_as_xml_declaration}"
      ),

      ("VatReturnsAsXbrl",
      ["DECLARATION_documentid"],
      "Declarations", "Twinfield", ["documentid"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_vat_returns_as_xbrl_declaration}"
      ),

      ("TaxGroupVatReturnPaymentReferences",
      ["DECLARATION_documentid"],
      "Declarations", "Twinfield", ["documentid"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_tax_group_vat_return_payment_reference_declaration}"
      ),

      ("TaxGroupVatReturnsAsXml",
      ["DECLARATION_documentid"],
      "Declarations", "Twinfield", ["documentid"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_tax_group_vat_return_payment_reference_declaration}"
      ),

      ("TaxGroupVatReturnsAsXbrl",
      ["DECLARATION_documentid"],
      "Declarations", "Twinfield", ["documentid"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_tax_group_vat_return_payment_reference_declaration}"
      ),

      ("IctReturnsAsXbrl",
      ["DECLARATION_documentid"],
      "Declarations", "Twinfield", ["documentid"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_ict_returns_as_xbrl_declaration}"
      ),

      ("IctReturnsAsXml",
      ["DECLARATION_documentid"],
      "Declarations", "Twinfield", ["documentid"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_ict_returns_as_xml_declaration}"
      ),

      ("Periods",
      ["company_code"],
      "Views", "Companies", ["code"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_periods_company}"
      ),

      ("GeneralLedgerAccountMappings",
      ["hierarchy_id"],
      "Views", "Hierarchies", ["id"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_general_ledger_account_mapping_hierarchy}"
      ),

      ("GeneralLedgerAccountMappingAccounts",
      ["hierarchy_id"],
      "Views", "Hierarchies", ["id"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_general_ledger_account_mapping_hierarchy}"
      ),

      ("ActivityDimensionValues",
      ["company_code"],
      "Views", "Companies", ["code"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_activity_dimension_values_company}"
      ),

      ("FixedAssetDimensionValues",
      ["company_code"],
      "Views", "Companies", ["code"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_fixed_asset_dimension_values_company}"
      ),

      ("BalanceSheetDimensionValues",
      ["company_code"],
      "Views", "Companies", ["code"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_balance_sheet_dimension_values_company}"
      ),

      ("CreditorDimensionValues",
      ["company_code"],
      "Views", "Companies", ["code"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_creditor_dimension_values_company}"
      ),

      ("DebtorDimensionValues",
      ["company_code"],
      "Views", "Companies", ["code"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_debtor_dimension_values_company}"
      ),

      ("CostCenterDimensionValues",
      ["company_code"],
      "Views", "Companies", ["code"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_cost_center_dimension_values_company}"
      ),

      ("ProfitAndLossDimensionValues",
      ["company_code"],
      "Views", "Companies", ["code"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_profit_and_loss_dimension_values_company}"
      ),

      ("ProjectDimensionValues",
      ["company_code"],
      "Views", "Companies", ["code"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_project_dimension_values_company}"
      ),

      ("SubItems",
      ["company_code"],
      "Views", "Companies", ["code"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_sub_items_company}"
      ),

      ("SubItems",
      new string[] { "company_code", "item_code" },
      "Items", "Twinfield", new string[] { "company_code", "code" },
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_cost_center_dimension_values_item}"
      ),

      ("ProfitAndLossBudgets",
      ["company_code"],
      "Views", "Companies", ["code"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_profit_and_loss_budgets_company}"
      ),

      ("CostCenterBudgets",
      ["company_code"],
      "Views", "Companies", ["code"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_cost_center_budgets_company}"
      ),

      ("ProjectBudgets",
      ["company_code"],
      "Views", "Companies", ["code"],
      ForeignKeyKind.Key,
      "{res:fenladex_twinfield_fk_project_budgets_company}"
      )
  ];
}
