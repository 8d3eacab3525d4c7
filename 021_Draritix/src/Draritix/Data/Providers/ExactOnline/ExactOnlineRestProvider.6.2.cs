/*
 * Extends the metadata that the OData layer registers for the Exact Online REST API. After the
 * base registration, a set of independent steps run in parallel. Each step flattens nested objects
 * or boolean columns of certain tables into the shared dataContainerMetadata, and one adds a
 * deprecated SalesOrderLines column. The total number of objects and of fields is then checked
 * against fixed minimums, and a shortfall aborts registration with a system exception. Only after
 * that does the method add UTC timestamp and partition columns to main-catalog objects, then GL
 * account columns on transaction lines and classification columns on accounts, each only if
 * absent.
 */
using Draritix.Basics;
using Draritix.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json;
using Draritix.Data.Providers.ExactOnline.Base;
using System.Collections.Concurrent;
using Draritix.Data.Exceptions;

namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    /// SqlClient Data Provider for connections that make use of the Exact Online REST API.
    /// </summary>
    public partial class ExactOnlineRestProvider : ODataWithOAuthProvider, IDocumentManagement
    {
        /// <summary>
        /// Overrides the provider's metadata registration, and the steps keep a fixed order: base
        /// registration, the parallel nested additions, the two count checks, then partition and
        /// UTC columns, then the per-table extras. Moving an addition from after the count checks
        /// to before them would change the totals those checks measure.
        /// </summary>
        protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
        {
            // Read once into a local, so every parallel step and the later catalog filter use the
            // same catalog name. The lambdas below capture this local rather than reading
            // MainCatalog again.
            string defaultCatalog = MainCatalog;

            // The base OData registration runs first, so the objects it defines are already
            // present when the nested additions run. They are also part of the object and field
            // counts checked after the parallel block.
            base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

            bool checkMandatoryFilters = CheckMandatoryFilters;

            // Parallel.Invoke may run the lambdas at the same time on several threads and returns
            // only when all of them have finished. If any lambda throws, the exceptions are
            // gathered into one AggregateException once the rest complete. Every lambda receives
            // the same dataContainerMetadata, so the order in which their additions land is not
            // fixed from one run to the next.
            Parallel.Invoke(
                   () =>
                   {
                       #region Contracts

                       string columnNamePrefix = "Contract";

                       // Unlike most steps below, only the singular name is passed here; no plural
                       // form is added to the array for this call.
                       string[] interestRateProperties = new[] { columnNamePrefix };

                       AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, interestRateProperties);

                       #endregion Contracts
                   },
                   () =>
                   {
                       #region Accounts Balance
                       {
                           string columnNamePrefix = "Classification";
                           // The prefix and its plural form are both passed, here "Classification"
                           // and "Classifications", so the helper is given both spellings. Most
                           // later steps build their array in this same way from their own prefix.
                           string[] properties = new[] { columnNamePrefix, $"{columnNamePrefix}s" };

                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, properties);
                       }
                       #endregion Accounts Balance
                   },
                   () =>
                   {
                       #region AccountsReceivable
                       {
                           string columnNamePrefix = "Classification";
                           string[] properties = new[] { columnNamePrefix, $"{columnNamePrefix}s" };

                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, properties);
                       }

                       {
                           // The AccountsReceivable lambda makes its calls one after another on
                           // the same thread: first the Classification pair, then this InvoiceTo
                           // pair ("InvoiceTo", "InvoiceTos"), then Addresses.
                           string columnNamePrefix = "InvoiceTo";
                           string[] properties = new[] { columnNamePrefix, $"{columnNamePrefix}s" };

                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, properties);

                           // Addresses is passed alone, without a plural form, in a separate call
                           // after the InvoiceTo pair.
                           string[] addresses = new[] { "Addresses" };
                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, addresses);
                       }

                       #endregion AccountsReceivable
                   },
                   () =>
                   {
                       #region AccountStages
                       {
                           string columnNamePrefix = "Stage";
                           // With the prefix "Stage", the array is { "Stage", "Stages" }.
                           string[] properties = new[] { columnNamePrefix, $"{columnNamePrefix}s" };

                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, properties);
                       }
                       #endregion AccountsStages
                   },
                   () =>
                   {
                       #region RecurringPhoneCallsAccount
                       {
                           string columnNamePrefix = "Account";
                           // With the prefix "Account", the array is { "Account", "Accounts" }.
                           string[] properties = new[] { columnNamePrefix, $"{columnNamePrefix}s" };

                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, properties);
                       }
                       #endregion RecurringPhoneCallsAccount
                   },
                   () =>
                   {
                       #region RecurringSalesInvoiceLineDeferral
                       {
                           string columnNamePrefix = "Classification";
                           string[] properties = new[] { columnNamePrefix, $"{columnNamePrefix}s" };

                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, properties);
                       }
                       #endregion RecurringSalesInvoiceLineDeferral
                   },
                   () =>
                   {
                       #region PriceListAccount
                       {
                           string columnNamePrefix = "Classification";

                           string[] properties = new[] { columnNamePrefix, $"{columnNamePrefix}s" };

                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, properties);
                       }
                       #endregion PriceListAccount
                   },
                   () =>
                   {
                       #region ProductPlannings
                       {
                           // A single name, "ProductPlannings", is passed with no plural variant;
                           // the local's name plays no part in the call.
                           string[] onTopOfQuantIncreased = new[] { "ProductPlannings" };

                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, onTopOfQuantIncreased);
                       }
                       #endregion ProductPlannings
                   },
                   () =>
                   {
                       #region SalaryPayrolls
                       {
                           string columnNamePrefix = "Classification";
                           string [] classifications = new[] { columnNamePrefix, $"{columnNamePrefix}s" };

                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, classifications);
                       }
                       #endregion SalaryPayrolls
                   },
                   () =>
                   {
                       #region Items
                       {
                           string[] columnNames = new[] { "Stock" };
                           // This step uses the boolean-column helper instead of the
                           // classification helper and passes the single name "Stock".
                           AddNestedBooleanColumnsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, columnNames);
                       }
                       #endregion Items
                   },
                   () =>
                   {
                       #region ItemWarehouses
                       {
                           string[] columnOrObjectNames = new[] { "ItemWarehouse" };
                           // Same boolean-column helper as the Items step, here with the single
                           // name "ItemWarehouse".
                           AddNestedBooleanColumnsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, columnOrObjectNames);
                       }

                       #endregion ItemWarehouses
                   },
                   () =>
                   {
                       #region ItemFinancialPeriods
                       {
                           string columnNamePrefix = "FinancialPeriod";

                           // The array is { "FinancialPeriod", "FinancialPeriods" }. The
                           // ItemFinancialYears step below follows the same pattern with
                           // FinancialYear.
                           string[] financialPeriods = new[] { columnNamePrefix, $"{columnNamePrefix}s" };
                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, financialPeriods);
                       }

                       #endregion ItemFinancialPeriods
                   },
                   () =>
                   {
                       #region ItemFinancialYears
                       {
                           string columnNamePrefix = "FinancialYear";

                           string[] financialYears = new[] { columnNamePrefix, $"{columnNamePrefix}s" };
                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, financialYears);
                       }
                       #endregion ItemFinancialYears
                   },
                   () =>
                   {
                       #region SalesItemPrices
                       {
                           string columnNamePrefix = "Classification";

                           string[] properties = new[] { columnNamePrefix, $"{columnNamePrefix}s" };
                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, properties);
                       }
                       #endregion SalesItemPrices
                   },
                   () =>
                   {
                       #region ShopOrderLines
                       {
                           string columnNamePrefix = "Classification";

                           string[] properties = new[] { columnNamePrefix, $"{columnNamePrefix}s" };

                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, properties);
                       }
                       #endregion ShopOrderLines
                   },
                   () =>
                   {
                       #region ItemVariantTypes
                       {
                           string columnNamePrefix = "Classification";

                           string[] properties = new[] { columnNamePrefix, $"{columnNamePrefix}s" };
                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, properties);
                       }
                       #endregion ItemVariantTypes
                   },
                   () =>
                   {
                       #region PayablesList
                       {
                           string columnNamePrefix = "Classification";

                           string[] properties = new[] { columnNamePrefix, $"{columnNamePrefix}s" };

                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, properties);
                       }
                       #endregion PayablesList
                   },
                   () =>
                   {
                       #region ReportingBalance
                       {
                           string columnNamePrefix = "Classification";
                           string[] properties = new[] { columnNamePrefix, $"{columnNamePrefix}s" };

                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, properties);
                       }
                       #endregion ReportingBalance
                   },
                   () =>
                   {
                       #region PurchaseOrders
                       {
                           string columnNamePrefix = "Classification";

                           string[] properties = new[] { columnNamePrefix, $"{columnNamePrefix}s" };

                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, properties);
                       }
                       #endregion PurchaseOrders
                   },
                   () =>
                   {
                       #region PurchaseOrderLines
                       {
                           string columnNamePrefix = "Classification";
                           string [] properties = new[] { columnNamePrefix, $"{columnNamePrefix}s" };

                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, properties);
                       }
                       #endregion PurchaseOrderLines
                   },
                   () =>
                   {
                       #region ReceivablesList
                       {
                           string columnNamePrefix = "Classification";
                           string[] properties = new[] { columnNamePrefix, $"{columnNamePrefix}s" };

                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, properties);
                       }
                       #endregion ReceivablesList
                   },
                   () =>
                   {
                       #region SalesOrders
                       {
                           // The SalesOrders lambda makes four classification calls in sequence,
                           // for Project, IncentiveProvision, PaymentTermCondition and YourRef,
                           // each paired with its plural. They run in this order on one thread,
                           // while the other lambdas run beside them.
                           string columnNamePrefix = "Project";

                           string[] properties = new[] { columnNamePrefix, $"{columnNamePrefix}s" };

                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, properties);
                       }

                       #region IncentiveProvision
                       {
                           string columnNamePrefix = "IncentiveProvision";

                           string[] properties = new[] { columnNamePrefix, $"{columnNamePrefix}s" };

                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, properties);
                       }
                       #endregion IncentiveProvision

                       #region PaymentTermCondition
                       {
                           string columnNamePrefix = "PaymentTermCondition";

                           string[] properties = new[] { columnNamePrefix, $"{columnNamePrefix}s" };

                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, properties);
                       }
                       #endregion PaymentTermCondition

                       #region YourRef
                       {
                           string columnNamePrefix = "YourRef";

                           string[] properties = new[] { columnNamePrefix, $"{columnNamePrefix}s" };

                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, properties);
                       }
                       #endregion YourRef
                       #endregion SalesOrders
                   },
                   () =>
                   {
                       #region SalesOrderLines
                       {
                           string columnNamePrefix = "Project";

                           string[] properties = new[] { columnNamePrefix, $"{columnNamePrefix}s" };

                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, properties);
                       }

                       #region ShippingMethodCode
                       {
                           // The same text serves as the deprecation reason and is also appended
                           // to the column description, so editing it changes both places.
                           string deprecatedDescription = "Please use the column ShopOrderLines.ShippingMethodCode, as it may report NULL due to a bug.";
                           
                           string columnNamePrefix = "ShippingMethodCode";

                           // Interpolation gives the column name "ShippingMethodCodeDescription".
                           string fieldName = $"{columnNamePrefix}Description";

                           // The target table is given here by the name "SalesOrderLines". The
                           // transaction line and account additions further down instead pass the
                           // object definition they found in the metadata.
                           AddField(owner, executionOptions, sqlExecutionStep, "SalesOrderLines", fieldName, "string",
                               false,
                               propertySkip: new[] {"ShippingMethod",$"{columnNamePrefix}", "ShippingMethodDescription" },
                               getValueAsync: (r) =>
                               {
                                   // The value comes straight from the row's Parent member rather
                                   // than through SafelyGetValue, so it is whatever
                                   // ShippingMethodDescription the parent holds.
                                   return r.Parent.ShippingMethodDescription;
                               },
                               description: "Description of the shipment method. " + deprecatedDescription,
                               isDeprecated:true,
                               deprecationReason: deprecatedDescription);
                       }

                       #endregion ShippingMethodCode
                       #endregion SalesOrderLines
                   },
                   () =>
                   {
                       #region SalesQuotationLines
                       {
                           string columnNamePrefix = "Project";

                           string[] properties = new[] { columnNamePrefix, $"{columnNamePrefix}s" };

                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, properties);
                       }
                       #endregion SalesQuotationLines
                   },
                   () =>
                   {
                       #region SalesOpportunityOpportunityDocuments
                       {
                           // A single name, "PreselectedOpportunityDocuments", is passed with no
                           // plural variant.
                           string[] addfield = new[] { "PreselectedOpportunityDocuments" };

                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, addfield);
                       }
                       #endregion SalesOpportunityOpportunityDocuments
                   },
                   () =>
                   {
                       #region TransactionLines

                       {
                           // With this prefix, the array is { "Class_", "Class_s" }.
                           string columnNamePrefix = "Class_";
                           string[] properties = new[] { columnNamePrefix, $"{columnNamePrefix}s" };

                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, properties);

                           // JournalMaster is passed alone, in a second call made in the same
                           // lambda after the Class_ pair.
                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, new[] { "JournalMaster" });
                       }

                       #endregion TransactionLines
                   },
                   () =>
                   {
                       #region YearEndClosingDateDocument
                       {
                           string columnNamePrefix = "Document";

                           string[] properties = new[] { columnNamePrefix, $"{columnNamePrefix}s" };

                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, properties);
                       }
                       #endregion YearEndClosingDateDocument
                   },
                   () =>
                   {
                       #region IncentiveAgreements
                       {
                           string columnNamePrefix = "SalesOrder";

                           string[] properties = new[] { columnNamePrefix, $"{columnNamePrefix}s" };

                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, properties);

                           // The same SalesOrder pair is registered a second time. In this call,
                           // "IncentiveAgreementsSalesOrderLines" stands in the argument where
                           // every other call passes defaultCatalog.
                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "IncentiveAgreementsSalesOrderLines", properties);
                       }
                       #endregion IncentiveAgreements
                   },
                   () =>
                   {
                       #region IncentiveTierLevels
                       {
                           string columnNamePrefix = "IncentiveProvision";

                           string[] properties = new[] { columnNamePrefix, $"{columnNamePrefix}s" };

                           AddNestedClassificationsToProperties(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog, properties);
                       }
                       #endregion IncentiveTierLevels
                   },
                () =>
                {
                    #region GLAccount

                    // Unlike the other steps, this one calls the raw XML helper with the table
                    // name "GLAccounts" and the catalog. It passes no dataContainerMetadata.
                    var gLAccountTable = "GLAccounts";

                    string[] columnNamePrefixes = new[] { "Classification"};
                    // Only the "Classification" prefix is given; unlike the classification calls,
                    // no plural form is added.
                    AddNested1ToManyRawXmlFieldsToProperties(owner, executionOptions, sqlExecutionStep, defaultCatalog, gLAccountTable, columnNamePrefixes);
                    #endregion GLAccount
                }
                          );

            // Despite its name, this holds the number of objects, counted after the base
            // registration and every parallel step have finished.
            var columnCount = dataContainerMetadata.ObjectCount;

            // Fewer than 60 objects, for example 59, aborts registration with error itgeneor551,
            // while 60 or more passes. N0 formats the numbers with group separators according to
            // the current culture.
            if (columnCount < 60)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgeneor551", 
                    "Not all Exact Online REST objects have been loaded.",
                    $"Expected at least {60:N0} objects, but only {columnCount:N0} have been defined.");
            }
            
            // Sums the field count of every object definition by calling GetFields on each one, so
            // this walks the whole metadata once.
            var columnCount2 = dataContainerMetadata.ObjectDefinitions.Select(r => r.GetFields(owner, executionOptions, sqlExecutionStep).Count).Sum();

            // A total below 11,500 fields throws itgeneor552. The fields added later in this
            // method are not part of this count, so the minimum applies to the metadata as it
            // stands before those additions.
            if (columnCount2 < 11500)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgeneor552",
                    "Not all Exact Online REST columns have been loaded.",
                    $"Expected at least {11500:N0} columns, but only {columnCount2:N0} have been defined.");
            }

            // Adds UTC creation and modification columns, plus partition columns for
            // partition-specific objects, to every object of the main catalog.
            AddDivisionNameToPartitionSpecificTables(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog);
            
            // Runs after the previous call, which added partition columns to the
            // partition-specific objects.
            AddPartitionsToTable(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, defaultCatalog);

            #region Add repeated items to transaction lines (reverse searching)
            {
                // Both the regular and the bulk transaction line tables receive the same extra
                // columns.
                HashSet<string> transactionLineNames = new HashSet<string>(new string[] { "TransactionLines", "TransactionLinesBulk" });

                // The match is on the object's Name only, so an object with either name gets the
                // columns, whatever its catalog.
                foreach (var transactionLineDefinition in dataContainerMetadata.Select(r => r.Value).Where(r => transactionLineNames.Contains(r.Name)))
                {
                    // The field list is read once per table. Each check below tests a different
                    // name, so a column added in this loop does not change the outcome of a later
                    // check.
                    var columns = transactionLineDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

                    // Each column is added only when the table has no column of that name yet. A
                    // column already defined keeps its existing definition.
                    if (!columns.HasColumnName(owner, executionOptions, "DisplayDocumentsUrl"))
                    {
                        AddField(owner, executionOptions, sqlExecutionStep, transactionLineDefinition, "DisplayDocumentsUrl", "string",true, 
                            resourceKey:"{res:fenladex_display_documents_url}",
                            getValueAsync: (r) =>
                            {
                                // The URL combines the parent row's Division with its EntryID,
                                // with the hyphens removed from the EntryID text. For a GUID in
                                // its usual 36-character form, dropping the four hyphens leaves 32
                                // characters.
                                return "https://start.exactonline.nl/docs/MyDisplayDocs.aspx?Type=4&DivCode=" + r.Parent.Division + "&Key=" + r.Parent.EntryID.ToString().Replace("-", "");
                            },
                            description: "URL to display documents attached to this transaction using Get My Report.");
                    }
                   
                    // The GL account columns read nested values by a dotted path such as
                    // "GLAccount.Type" through SafelyGetValue. Typing them as int?, bool? or
                    // string leaves room for a null result.
                    if (!columns.HasColumnName(owner, executionOptions, "GLAccountType"))
                    {
                        AddField(owner, executionOptions, sqlExecutionStep, transactionLineDefinition, "GLAccountType", "int32", false,
                            resourceKey: "{res:fenladex_eol_gl_account_type}",
                            getValueAsync: (r) =>
                            {
                                return r.SafelyGetValue<int?>("GLAccount.Type");
                            },
                            description: "Type of GL account. See view GLAccountTypes.");
                    }

                    // GLAccountBalanceSide and GLAccountBalanceType below both pass indexPosition
                    // 1, and GLAccountSearchCode and GLAccountVatCode pass 9 and 3.
                    if (!columns.HasColumnName(owner, executionOptions, "GLAccountBalanceSide"))
                    {
                        AddField(owner, executionOptions, sqlExecutionStep, transactionLineDefinition, "GLAccountBalanceSide", "string",
                            false,
                            indexPosition: 1,
                            resourceKey: "{res:fenladex_eol_gl_account_balance_side}",
                            getValueAsync: (r) =>
                            {
                                return r.SafelyGetValue<string>("GLAccount.BalanceSide");
                            },
                            description: "Balance side of transactions on this GL account.");
                    }

                    if (!columns.HasColumnName(owner, executionOptions, "GLAccountBalanceType"))
                    {
                        AddField(owner, executionOptions, sqlExecutionStep, transactionLineDefinition, "GLAccountBalanceType", "string",
                            false,
                            indexPosition: 1,
                            resourceKey: "{res:fenladex_eol_gl_account_balance_type}",
                            getValueAsync: (r) =>
                            {
                                return r.SafelyGetValue<string>("GLAccount.BalanceType");
                            },
                            description: "Balance type of transactions on this GL account, being either 'B' for Balance or 'W' for Profit and Loss.");
                    }

                    if (!columns.HasColumnName(owner, executionOptions, "GLAccountRevalueCurrency"))
                    {
                        AddField(owner, executionOptions, sqlExecutionStep, transactionLineDefinition, "GLAccountRevalueCurrency", "boolean", false,
                           resourceKey: "{res:fenladex_eol_gl_account_revalue_currency}",
                           getValueAsync: (r) =>
                           {
                               return r.SafelyGetValue<bool?>("GLAccount.RevalueCurrency");
                           },
                           description: "Whether to revalue amounts posted on this GL account.");
                    }

                    // The search code column is one of two GL account columns here, with
                    // GLAccountVatCode, that pass true as the third argument; the others pass
                    // false.
                    if (!columns.HasColumnName(owner, executionOptions, "GLAccountSearchCode"))
                    {
                        AddField(owner, executionOptions, sqlExecutionStep, transactionLineDefinition, "GLAccountSearchCode", "string", true,
                          indexPosition: 9,
                          resourceKey: "{res:fenladex_eol_gl_account_search_code}",
                          getValueAsync: (r) =>
                          {
                              return r.SafelyGetValue<string>("GLAccount.SearchCode");
                          },
                          description: "User-friendly search code for the GL account.");
                    }

                    if (!columns.HasColumnName(owner, executionOptions, "GLAccountTypeDescription"))
                    {
                        AddField(owner, executionOptions, sqlExecutionStep, transactionLineDefinition, "GLAccountTypeDescription", "string", false,
                         resourceKey: "{res:fenladex_eol_gl_account_type_description}",
                         getValueAsync: (r) =>
                         {
                             return r.SafelyGetValue<string>("GLAccount.TypeDescription");
                         },
                         description: "Description of the GL account type.");
                    }

                    if (!columns.HasColumnName(owner, executionOptions, "GLAccountUseCostCenter"))
                    {
                        AddField(owner, executionOptions, sqlExecutionStep, transactionLineDefinition, "GLAccountUseCostCenter", "boolean", false,
                         resourceKey: "{res:fenladex_eol_gl_account_use_cost_center}",
                         getValueAsync: (r) =>
                         {
                             return r.SafelyGetValue<bool?>("GLAccount.UseCostCenter");
                         },
                         description: "Indicator whether to use cost centers for transaction lines on the GL account.");
                    }

                    if (!columns.HasColumnName(owner, executionOptions, "GLAccountUseCostUnit"))
                    {
                        AddField(owner, executionOptions, sqlExecutionStep, transactionLineDefinition, "GLAccountUseCostUnit", "boolean", false,
                         resourceKey: "{res:fenladex_eol_gl_account_use_cost_unit}",
                         getValueAsync: (r) =>
                         {
                             return r.SafelyGetValue<bool?>("GLAccount.UseCostUnit");
                         },
                         description: "Indicator whether to use cost units for transaction lines on the GL account.");
                    }

                    if (!columns.HasColumnName(owner, executionOptions, "GLAccountVatCode"))
                    {
                        AddField(owner, executionOptions, sqlExecutionStep, transactionLineDefinition, "GLAccountVatCode", "string", true,
                            indexPosition:3,
                             resourceKey: "{res:fenladex_eol_gl_account_vat_code}",
                             getValueAsync: (r) =>
                             {
                                 return r.SafelyGetValue<string>("GLAccount.VATCode");
                             },
                             description: "Associated VAT code of the GL account.");
                    }
                }
            }
            #endregion

            #region Add classification codes and descriptions to accounts
            {
                // The regular and the bulk accounts tables receive the same classification
                // columns.
                HashSet<string> accountNames = new HashSet<string>(new string[] { "Accounts", "AccountsBulk" });

                foreach (var accountDefinition in dataContainerMetadata.Select(r => r.Value).Where(r => accountNames.Contains(r.Name)))
                {
                    // Classifications 1 through 8 each yield a Code and a Description column, so
                    // up to 16 columns are added per accounts table. For i = 3, the names are
                    // Classification3Code and Classification3Description.
                    for (int i = 1; i <= 8; i++)
                    {
                        // The field list is read again at the start of every pass, so the checks
                        // in a pass see the columns added in earlier passes.
                        var columns = accountDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

                        {
                            var columnName = $"Classification{i}Code";

                            // If the table already has a column with this name, the pass adds
                            // nothing for it and moves on to the description column.
                            if (!columns.HasColumnName(owner, executionOptions, columnName))
                            {
                                // Declared inside the loop body, so each lambda captures its own
                                // copy. A C# for loop shares one i across all passes, and a lambda
                                // that captured i itself would read 9, its value after the loop,
                                // whenever the field is evaluated. The resourceKey and description
                                // use i directly because they are built at once, while i still
                                // holds this pass's value.
                                string classificationPrefix = $"Classification{i}";

                                // The doubled braces in the interpolated resource key produce
                                // literal braces, so for i = 3 the key is
                                // {res:fenladex_eol_classification_3_code}.
                                AddField(owner, executionOptions, sqlExecutionStep, accountDefinition, columnName, "string", true,
                                    resourceKey: $"{{res:fenladex_eol_classification_{i}_code}}",
                                    getValueAsync: (r) =>
                                    {
                                        // For i = 3, this reads the nested path
                                        // "Classification3.Code".
                                        return r.SafelyGetValue<string>($"{classificationPrefix}.Code");
                                    }
                                    ,description: $"Code of classification {i}. See view Classifications.");
                            }
                        }

                        {
                            var columnName = $"Classification{i}Description";

                            // Checked on its own, so a table that already has the code column can
                            // still gain the description column, and the other way round.
                            if (!columns.HasColumnName(owner, executionOptions, columnName))
                            {
                                string classificationPrefix = $"Classification{i}";

                                AddField(owner, executionOptions, sqlExecutionStep, accountDefinition, columnName, "string", true,
                                    resourceKey: $"{{res:fenladex_eol_classification_{i}_description}}",
                                   getValueAsync: (r) =>
                                   {
                                       // For i = 3, this reads "Classification3.Description".
                                       return r.SafelyGetValue<string>($"{classificationPrefix}.Description");
                                   }
                                 , description: $"Description of classification {i}. See view Classifications.");
                            }
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Walks the objects of the main catalog one by one. It adds UTC variants of Created and
        /// Modified where those columns exist, and a partition column to objects marked partition
        /// specific.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private void AddDivisionNameToPartitionSpecificTables(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string defaultCatalog)
        {
            DraritixTrace.WriteLine(owner, executionOptions,
                "Add division information to all Exact Online REST partitioned tables.", "itgenexl185");

            // Only objects whose Catalog equals the main catalog read at the start of registration
            // are processed; objects of other catalogs get none of these columns.
            var filteredObjects =
                dataContainerMetadata
                    .Select(r => r.Value)
                    .Where(r => r.Catalog == defaultCatalog);

            foreach (var objectEntry in filteredObjects)
            {
                // The field list is read once per object, before any of the additions below, and
                // both existence checks use it.
                var properties = objectEntry.GetFields(owner, executionOptions, sqlExecutionStep);

                // A non-null result means the object has a Created column, and only then is the
                // UTC variant added.
                if (properties.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "Created", true) != null)
                {
                    // The value is Created as read from the row, in session time, less the
                    // session's UTC offset, as in getValueCreatedUtc. Exact's empty date
                    // (DateTime.MinValue) gives null, as shifting it would leave the DateTime range.
                    AddField(owner, executionOptions, sqlExecutionStep, objectEntry, AddedUtcColumn, "datetime",true,
                        resourceKey: "{res:fenladex_created_utc}",
                        getValueAsync: (r) =>
                        {
                            var created = r.SafelyGetValue<DateTime?>("Created");
                            // Example: a Created of 10:00 with a session offset of 3,600 seconds
                            // gives 09:00, while an offset of -7,200 seconds gives 12:00.
                            return created == null || created == DateTime.MinValue ? null : (object) created.Value.AddSeconds(-1 * GetSessionTimeUtcOffsetSeconds(owner, executionOptions));
                        },
                        description: $"Creation date in UTC.");
                }

                // The Modified column gets its UTC variant under the same condition as Created,
                // independently of whether Created exists.
                if (properties.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "Modified", true) != null)
                {
                    AddField(owner, executionOptions, sqlExecutionStep, objectEntry, ModifiedUtcColumn, "datetime", true,
                        resourceKey: "{res:fenladex_modified_utc}",
                        getValueAsync: (r) =>
                        {
                            // Converted as Created above.
                            var modified = r.SafelyGetValue<DateTime?>("Modified");
                            // The offset is fetched through GetSessionTimeUtcOffsetSeconds each
                            // time a value is read, not once when the field is registered.
                            return modified == null || modified == DateTime.MinValue ? null : (object) modified.Value.AddSeconds(-1 * GetSessionTimeUtcOffsetSeconds(owner, executionOptions));
                        },
                        description: $"Last modified date in UTC.");
                }

                // Partition-specific objects also receive a partition column. The timestamp
                // columns above are added whether or not the object is partition specific.
                if (objectEntry.IsPartitionSpecific)
                {
                    AddPartitionColumn(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, objectEntry);
                }
            }
        }
    }
}
