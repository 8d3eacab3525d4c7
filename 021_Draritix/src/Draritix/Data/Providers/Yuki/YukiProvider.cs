/*
 * Builds the catalogue of Yuki SOAP calls that can be queried as tables. Each web-service method
 * is registered into the supplied metadata container with its service file, parameters, row XPath
 * and column mappings. One method does the work: it fixes the catalog prefix once, then calls
 * AddTableFunction once per call, grouped by the .asmx file named in each registration. Calls that
 * share a shape, such as the outstanding item lists and the archive document lists, come from
 * tuple arrays walked in loops, where flags choose parameters, XPaths and layouts. Each parameter
 * list starts from getBasicParameterList or from an empty TableFunctionParameterList and is
 * extended with Add in a fixed order before it is handed to AddTableFunction.
 */
using System;

using Draritix.Basics;
using Draritix.Data.Providers.Soap;

namespace Draritix.Data.Providers.Yuki;

/// <summary>
/// Draritix Data Provider for Yuki &lt;https://www.yuki.nl/documentatie/soap/&gt;.
/// </summary>
public partial class YukiProvider
: SoapProvider
{
#region explicit implementations

  /// <summary>
  /// Fills metadataToFill with every Yuki table and table function. globalState and
  /// executionOptions go to every helper call; sqlExecutionStep and metadataToFill go only to
  /// AddTableFunction. Keep one pairing when adding a registration: the boolean after the response
  /// name is true exactly when the parameter list comes from getBasicParameterList, and false for
  /// lists built empty or left null.
  /// </summary>
  private void buildDatabaseLayout(GlobalState   globalState
                                , ExecutionOptions executionOptions
                                , SqlExecutionStep? sqlExecutionStep
                                , DataContainerMetadata metadataToFill
								, string? defaultCatalog
                                )
  {
    // ?? replaces only null, so an empty defaultCatalog is passed on as is. The same prefix is
    // handed to every registration below, so all functions land under one catalog name.
    string sourcePrefix = defaultCatalog ?? "Yuki";

    // SOAP Accounting API

    AddTableFunction(globalState
                   , executionOptions
                   , sqlExecutionStep
                   , metadataToFill
                   , sourcePrefix
                   , "General"
                   , "Accounting.asmx"
                   , "Companies"
                   , "table"
                   , "{res:fenladex_yuki_companies}"
                   , "Companies"
                   , false
                   , null
                   , "/soap11:Envelope/soap11:Body"
                   , "/tns:CompaniesResponse/tns:CompaniesResult/Companies/Company"
                   , new ColumnMapping[]
                     {
                         CreatePvRootedHierarchy("ID",      "guid",    ":prefix/ID")
                       , CreatePv              ("Name",     "string",  ":prefix/Name")
                       , CreatePv              ("Active",   "boolean", ":prefix/Active")
                     });

    // Has the same shape as the Companies registration before it: kind "table", a null parameter
    // list and a false flag, which only these two registrations use. Every registration that
    // passes no GetSoapAction gives the literal envelope-body path followed by an XPath starting
    // at a ...Response element. Registrations that pass GetSoapAction give an XPath starting at a
    // ...Result element instead.
    AddTableFunction(globalState
                   , executionOptions
                   , sqlExecutionStep
                   , metadataToFill
                   , sourcePrefix
                   , "General"
                   , "Accounting.asmx"
                   , "SupportedLanguages"
                   , "table"
                   , "{res:fenladex_yuki_supported_languages}"
                   , "SupportedLanguages"
                   , false
                   , null
                   , "/soap11:Envelope/soap11:Body"
                   , "/tns:SupportedLanguagesResponse/tns:SupportedLanguagesResult/Languages/Language"
                   , new ColumnMapping[]
                     {
                         CreatePvRootedHierarchy("Code",   "string", ":prefix/Code")
                       , CreatePv("Description",       "string", ":prefix/Description")
                       , CreatePv("NativeDescription", "string", ":prefix/NativeDescription")
                     });
    
    (string accountingMethod, string providerAccountingMethod, string responseName, bool debtor, bool dateOutstanding, bool dates)[] unityDefinitions
      = {
          ( "OutstandingDebtorItemsByDateOutstanding"
          , "fenladex_yuki_outstanding_debtor_items_by_date_outstanding"
          , "OutstandingDebtorItemsByDateOutstanding"
          , true
          , true
          , false
          )                                                                                                                                            
        , ( "OutstandingCreditorItemsByDateOutstanding"
          , "fenladex_yuki_outstanding_creditor_items_by_date_outstanding"
          , "OutstandingCreditorItemsByDateOutstanding"
          , false
          , true
          , false
          )                                                                                                                                            
        , ( "OutstandingDebtorItemsWithLanguage"
          , "fenladex_yuki_outstanding_debtor_items_with_language"
          , "OutstandingDebtorItemsWithLanguage"
          , true
          , false
          , false
          )                                                                                                                                            
        , ( "OutstandingDebtorItemsWithPaymentReference"
          , "fenladex_yuki_outstanding_debtor_items_with_payment_reference"
          , "OutstandingDebtorWithPaymentReference"
          , true
          , false
          , true
          )                                                                                                                                            
        , ( "OutstandingCreditorItemsWithPaymentReference"
          , "fenladex_yuki_outstanding_creditor_items_with_payment_reference"
          , "OutstandingCreditorWithPaymentReference"
          , false
          , false
          , true
          )                                                                                                                                            
        };

    // Each tuple yields one Accounting.asmx table function. accountingMethod is the function name,
    // providerAccountingMethod is the key wrapped in {res:...}, and responseName builds both the
    // SOAP action and the row XPath. In the two payment-reference entries accountingMethod and
    // responseName differ, for example OutstandingDebtorItemsWithPaymentReference against
    // OutstandingDebtorWithPaymentReference. Keep them separate when editing.
    foreach((string accountingMethod, string providerAccountingMethod, string responseName, bool debtor, bool dateOutstanding, bool dates) unity
              in unityDefinitions)
    {
      // Built on every pass because the Add calls below extend it differently per tuple. Starting
      // from the basic list is what goes with the true flag passed to AddTableFunction.
      TableFunctionParameterList tfOutstandings = getBasicParameterList(globalState, executionOptions, true);

      // includeBankTransactions and sortOrder are added for every tuple, ahead of the flag-driven
      // parameters, so they hold the same positions in all five functions.
      tfOutstandings.Add(globalState, executionOptions, "includeBankTransactions", "boolean", false, null, null, null, null, null);
      // The seventh argument carries the accepted sort values only as text. Nothing in this method
      // checks a supplied value against them.
      tfOutstandings.Add(globalState
                       , executionOptions
                       , "sortOrder"
                       , "string"
                       , false
                       , null
                       , "ContactAsc or ContactDesc or AmountAsc or AmountDesc or DateAsc or DateDesc"
                       , null
                       , null
                       , null
                       );

      // Only the two ByDateOutstanding tuples set this flag. Their dateOutstanding datetime is the
      // one parameter in this loop marked true in the fifth argument.
      if (unity.dateOutstanding)
      {
        tfOutstandings.Add(globalState, executionOptions, "dateOutstanding", "datetime", true, null, null, null, null, null);
      }

      // Only the two WithPaymentReference tuples set dates, which adds a startDate and endDate
      // pair after sortOrder. OutstandingDebtorItemsWithLanguage sets neither flag, so its list
      // ends at sortOrder. Likewise, OutstandingCreditorItemsByDateOutstanding ends with
      // includeBankTransactions, sortOrder and then dateOutstanding.
      if (unity.dates)
      {
        tfOutstandings.Add(globalState, executionOptions, "startDate"      , "datetime", false, null, null, null, null, null);
        tfOutstandings.Add(globalState, executionOptions, "endDate"        , "datetime", false, null, null, null, null, null);
      }

      // The row XPath joins the response name with the debtor or creditor element, and the same
      // debtor flag picks getOutstandingsLayout's columns, so the row element and the layout
      // always agree. For OutstandingDebtorItemsWithLanguage the path is
      // /tns:OutstandingDebtorItemsWithLanguageResult/OutstandingDebtorItems/OutstandingDebtorItem.
      // The group is "Accounting", while Companies and SupportedLanguages on the same
      // Accounting.asmx sit under "General".
      AddTableFunction(globalState
                     , executionOptions
                     , sqlExecutionStep
                     , metadataToFill
                     , sourcePrefix
                     , "Accounting"
                     , "Accounting.asmx"
                     , unity.accountingMethod
                     , "tablefunction"
                     , "{res:" + unity.providerAccountingMethod + "}"
                     , unity.responseName
                     , true
                     , tfOutstandings
                     , GetSoapAction(unity.responseName)

                       // XML
                     , "/tns:" + unity.responseName + "Result/" +
                       (unity.debtor ? "OutstandingDebtorItems/OutstandingDebtorItem" : "OutstandingCreditorItems/OutstandingCreditorItem")
                     , getOutstandingsLayout(unity.debtor)
                     );
    }
    
    // SOAP AccountingInfo API
    
    AddTableFunction(globalState
                   , executionOptions
                   , sqlExecutionStep
                   , metadataToFill
                   , sourcePrefix
                   , "AccountingInfo"
                   , "AccountingInfo.asmx"
                   , "CustomPaymentMethods"
                   , "tablefunction"
                   , "{res:fenladex_yuki_custom_payment_methods}"
                     , "GetCustomPaymentMethods"
                     , true
                     , getBasicParameterList(globalState, executionOptions, true)
                     , GetSoapAction("GetCustomPaymentMethods")
                     , "/tns:GetCustomPaymentMethodsResult/tns:PaymentMethod"
                     , new ColumnMapping[]
                       {
                           CreatePv("ID",                     "int32",  ":prefix/tns:ID")
                         , CreatePv("Description",            "string", ":prefix/tns:Description")
                       }
                     );
    
    {
      // Each braced block below keeps its parameter list local, so a later block can build its own
      // list without clashing.
      TableFunctionParameterList tfFinancialYears = getBasicParameterList(globalState, executionOptions, true);
      
      // yearID, an int32 marked true, is the only parameter this function adds to the basic ones.
      tfFinancialYears.Add(globalState, executionOptions, "yearID", "int32", true, null, null, null, null, null);

      // Uses the envelope-body form: the XPath selects the GetFinancialYearModifiedDateResponse
      // element itself, and the lone Modified column reads its GetFinancialYearModifiedDateResult
      // child as a datetime.
      AddTableFunction(globalState
                     , executionOptions
                     , sqlExecutionStep
                     , metadataToFill
                     , sourcePrefix
                     , "AccountingInfo"
                     , "AccountingInfo.asmx"
                     , "FinancialYearModifiedDatesByYear"
                     , "tablefunction"
                     , "{res:fenladex_yuki_financial_year_modified_dates_by_year}"
                     , "GetFinancialYearModifiedDate"
                     , true
                     , tfFinancialYears

                     , "/soap11:Envelope/soap11:Body"
                     , "/tns:GetFinancialYearModifiedDateResponse"
                     , new ColumnMapping[]
                       {
                           CreatePv("Modified", "datetime", ":prefix/tns:GetFinancialYearModifiedDateResult")
                       }
                     );
    }
    
    {
      TableFunctionParameterList tfDefaultForContactId = getBasicParameterList(globalState, executionOptions, true);
      
      // contactID is added as a string with false in the fifth argument, unlike yearID above,
      // which passes true.
      tfDefaultForContactId.Add(globalState
                              , executionOptions
                              , "contactID"
                              , "string"
                              , false
                              , null
                              , null
                              , null
                              , null
                              , null
                              );

      // Rows are the DefaultValue entries. Columns named Input... read the InputFields subtree and
      // columns named Output... read OutputFields, so a column's prefix shows which subtree it
      // comes from. Priority is typed int32, while Amount, StartDate and EndDate are mapped as
      // strings.
      AddTableFunction(globalState
                     , executionOptions
                     , sqlExecutionStep
                     , metadataToFill
                     , sourcePrefix
                     , "AccountingInfo"
                     , "AccountingInfo.asmx"
                     , "ContactDefaultValuesByContactId"
                     , "tablefunction"
                     , "{res:fenladex_yuki_contact_default_values_by_contact_id}"
                     , "GetContactDefaultValues"
                     , true
                     , tfDefaultForContactId
                     , GetSoapAction("GetContactDefaultValues")
                     , "/tns:GetContactDefaultValuesResult/tns:ContactDefaultValues/tns:DefaultValues/tns:DefaultValue"
                     , new ColumnMapping[]
                       {
                           CreatePv("InputDocumentType", "string", ":prefix/tns:InputFields/tns:DocumentType")
                         , CreatePv("InputContactName",  "string", ":prefix/tns:InputFields/tns:ContactName")
                         , CreatePv("InputPriority",     "int32",  ":prefix/tns:InputFields/tns:Priority")
                         , CreatePv("InputAmount",       "string", ":prefix/tns:InputFields/tns:Amount")
                         , CreatePv("InputCurrency",     "string", ":prefix/tns:InputFields/tns:Currency")
                         , CreatePv("InputStartDate",    "string", ":prefix/tns:InputFields/tns:StartDate")
                         , CreatePv("InputEndDate",      "string", ":prefix/tns:InputFields/tns:EndDate")
                         , CreatePv("InputText",         "string", ":prefix/tns:InputFields/tns:Text")
                          
                         , CreatePv("OutputGlAccount",         "string", ":prefix/tns:OutputFields/tns:GLAccount")
                         , CreatePv("OutputVatCode",           "string", ":prefix/tns:OutputFields/tns:VATCode")
                         , CreatePv("OutputPaymentMethod",     "string", ":prefix/tns:OutputFields/tns:PaymentMethod")
                         , CreatePv("OutputPaymentTerm",       "string", ":prefix/tns:OutputFields/tns:PaymentTerm")
                          
                         , CreatePv("Created",                 "datetime", ":prefix/tns:Created")
                       });
    }
    
    {
      // The transaction parameters follow the basic ones in this order: glAccountCode, startDate,
      // endDate, financialMode, dataGroups.
      TableFunctionParameterList tfTransactions = getBasicParameterList(globalState, executionOptions, true);
      
      tfTransactions.Add(globalState, executionOptions, "glAccountCode", "string",   false, null, null, null, null, null);
      // startDate and endDate are the only transaction parameters marked true in the fifth
      // argument; the other three pass false.
      tfTransactions.Add(globalState, executionOptions, "startDate"    , "datetime", true , null, null, null, null, null);
      tfTransactions.Add(globalState, executionOptions, "endDate"      , "datetime", true , null, null, null, null, null);
      // The seventh argument states financialMode's values as text only: 1, named the default, for
      // fiscal and 0 for commercial. No range check on the number happens here.
      tfTransactions.Add(globalState
                       , executionOptions
                       , "financialMode"
                       , "int32"
                       , false
                       , null
                       , "1 (default) for fiscal, 0 for commercial."
                       , null
                       , null
                       , null
                       );
      tfTransactions.Add(globalState, executionOptions, "dataGroups", "string", false, null, null, null, null, null);
      
      // Most columns read nested children of each Transaction through tns:-qualified steps.
      // ContactID and DocumentID use CreatePvRootedHierarchy and read an unqualified id child, so
      // edits to those paths must keep that form. Types vary by column: Amount, ForeignAmount,
      // ForeignRate and VatCodePercentage are decimal, while the HID and folder id columns are
      // int32.
      AddTableFunction(globalState
                     , executionOptions
                     , sqlExecutionStep
                     , metadataToFill
                     , sourcePrefix
                     , "AccountingInfo"
                     , "AccountingInfo.asmx"
                     , "TransactionsByPeriod"
                     , "tablefunction"
                     , "{res:fenladex_yuki_transactions_by_period}"
                     , "GetTransactions"
                     , true
                     , tfTransactions
                     , GetSoapAction("GetTransactions")
                     , "/tns:GetTransactionsResult/tns:Transaction"

                // See also http://www.yuki.nl/Transaction-schema-v2.xml.
                     , new ColumnMapping[]
                       {
                           CreatePv("ID",                    "string",   ":prefix/tns:id")
                         , CreatePv("HID",                   "string",   ":prefix/tns:hID")
                         , CreatePv("TransactionDate",       "datetime",   ":prefix/tns:transactionDate")
                         , CreatePv("Description",           "string",   ":prefix/tns:description")
                         , CreatePv("Amount",                "decimal",   ":prefix/tns:amount")
                         , CreatePv("GLAccountCode",         "string",   ":prefix/tns:glAccountCode")
                         , CreatePvRootedHierarchy("ContactID",             "string",   ":prefix/tns:contact/id")
                         , CreatePv("ContactHID",            "int32",   ":prefix/tns:contact/tns:HID")
                         , CreatePv("ContactFullName",       "string",   ":prefix/tns:contact/tns:fullName")
                         , CreatePv("ContactZipCode",        "string",   ":prefix/tns:contact/tns:zipCode")
                         , CreatePv("ContactCountry",        "string",   ":prefix/tns:contact/tns:country")
                         , CreatePv("ContactCode",           "string",   ":prefix/tns:contact/tns:contactCode")
                         , CreatePv("ContactCoCNumber",      "string",   ":prefix/tns:contact/tns:CoCNumber")
                         , CreatePv("ContactVATNumber",      "string",   ":prefix/tns:contact/tns:VATNumber")
                         , CreatePvRootedHierarchy("DocumentID",             "string",   ":prefix/tns:document/id")
                         , CreatePv("DocumentHID",           "int32",   ":prefix/tns:document/tns:HID")
                         , CreatePv("DocumentReference",     "string",   ":prefix/tns:document/tns:reference")
                         , CreatePv("DocumentType",          "string",   ":prefix/tns:document/tns:type")
                         , CreatePv("DocumentTypeDescription",  "string",   ":prefix/tns:document/tns:typeDescription")
                         , CreatePv("DocumentFolderID",      "int32",   ":prefix/tns:document/tns:folderId")
                         , CreatePv("DocumentFolder",        "string",   ":prefix/tns:document/tns:folder")
                         , CreatePv("DocumentFolderTabID",   "int32",   ":prefix/tns:document/tns:folderTabId")
                         , CreatePv("DocumentFolderTab",     "string",   ":prefix/tns:document/tns:folderTab")
                         , CreatePv("DocumentCreated",       "datetime",   ":prefix/tns:document/tns:created")
                         , CreatePv("DocumentModified",      "datetime",   ":prefix/tns:document/tns:modified")
                         , CreatePv("DocumentUploadMethod",  "string",   ":prefix/tns:document/tns:uploadMethod")
                         , CreatePv("DocumentProcessedDate", "datetime",   ":prefix/tns:documentProcessed/tns:processedDate")
                         , CreatePv("DocumentProcessedBy",   "string",   ":prefix/tns:documentProcessed/tns:processedBy")
                         , CreatePv("DocumentMatchDate",     "datetime",   ":prefix/tns:documentMatched/tns:matchDate")
                         , CreatePv("DocumentMatchedBy",     "string",   ":prefix/tns:documentMatched/tns:matchedBy")
                         , CreatePv("ForeignAmount",         "decimal",   ":prefix/tns:foreignCurrency/tns:amountFC")
                         , CreatePv("ForeignRate",           "decimal",   ":prefix/tns:foreignCurrency/tns:rate")
                         , CreatePv("ForeignCurrency",       "string",   ":prefix/tns:foreignCurrency/tns:currency")
                         , CreatePv("VatCodeType",           "int32",   ":prefix/tns:vat/tns:codeType")
                         , CreatePv("VatCodeDescription",    "string",   ":prefix/tns:vat/tns:codeDescription")
                         , CreatePv("VatCodePercentage",     "decimal",   ":prefix/tns:vat/tns:codePercentage")
                         , CreatePv("ProjectCode",           "string",   ":prefix/tns:project/tns:code")
                         , CreatePv("ProjectDescription",    "string",   ":prefix/tns:project/tns:description")
                       });
    }
    
    // SOAP Sales API
    
    AddTableFunction(globalState
                   , executionOptions
                   , sqlExecutionStep
                   , metadataToFill
                   , sourcePrefix
                   , "Sales"
                   , "Sales.asmx"
                   , "SalesItems"
                   , "tablefunction"
                   , "{res:fenladex_yuki_sales_items}"
                   , "GetSalesItems"
                   , true
                   , getBasicParameterList(globalState, executionOptions, true)
                   , GetSoapAction("GetSalesItems")
                   , "/tns:GetSalesItemsResult/tns:SalesItem"
                   , new ColumnMapping[]
                     {
                         CreatePv              ("ID",       "string", ":prefix/tns:id")
                       , CreatePv              ("Description", "string", ":prefix/tns:description")
                     });

    // SOAP Purchase API
    
    AddTableFunction(globalState
                     , executionOptions
                     , sqlExecutionStep
                     , metadataToFill
                     , sourcePrefix
                     , "Purchase"
                     , "Purchase.asmx"
                     , "PurchaseInvoiceSchemas"
                     , "tablefunction"
                     , "{res:fenladex_yuki_purchase_invoice_schemas}"
                     , "PurchaseInvoiceSchemaPath"
                     , true
                     , getBasicParameterList(globalState, executionOptions, true)

                     , "/soap11:Envelope/soap11:Body"
                     , "/tns:PurchaseInvoiceSchemaPathResponse"
                     , new ColumnMapping[]
                       {
                           CreatePv("PurchaseInvoiceSchemaPathResult",                     "string", ":prefix/tns:PurchaseInvoiceSchemaPathResult")
                       });

    // SOAP VAT API

    {
      // Both VAT blocks declare a variable named tfVat. The enclosing braces give each its own
      // scope, which is what lets the second declaration compile.
      TableFunctionParameterList tfVat = getBasicParameterList(globalState, executionOptions, true);
      tfVat.Add(globalState, executionOptions, "year", "int32", true, null, null, null, null, null);
      // year is an int32 marked true; modifiedAfter is a datetime passed with false.
      tfVat.Add(globalState, executionOptions, "modifiedAfter", "datetime", false, null, null, null, null, null);

      // StartDate and EndDate are mapped with type date, while SendDate, AcknowledgeDate and
      // Modified use datetime. Change the types per column rather than as a group.
      AddTableFunction(globalState
                       , executionOptions
                       , sqlExecutionStep
                       , metadataToFill
                       , sourcePrefix
                       , "Vat"
                       , "Vat.asmx"
                       , "VatReturnsByYear"
                       , "tablefunction"
                       , "{res:fenladex_yuki_vat_returns_by_year}"
                       , "VATReturnList"
                       , true
                       , tfVat
                       , GetSoapAction("VATReturnList")
                       , "/tns:VATReturnListResult/tns:VATReturnInfo"
                       // see http://www.yuki.nl/schema/VATReturnInfo.xml
                       , new ColumnMapping[]
                         {
                             CreatePv("DocumentID", "string", ":prefix/tns:documentID")
                           , CreatePv("StartDate", "date", ":prefix/tns:startDate")
                           , CreatePv("EndDate", "date", ":prefix/tns:endDate")
                           , CreatePv("Status", "string", ":prefix/tns:status")
                           , CreatePv("SendDate", "datetime", ":prefix/tns:sendDate")
                           , CreatePv("AcknowledgeDate", "datetime", ":prefix/tns:acknowledgeDate")
                           , CreatePv("Modified", "datetime", ":prefix/tns:modified")
                         }
                       );
    }

    {
      // Active VAT codes take only the basic parameters. A list is still built so it can be passed
      // in the same slot as in every other basic-list registration.
      TableFunctionParameterList tfVat = getBasicParameterList(globalState, executionOptions, true);

      // Each VATCode row maps to seven columns. Type is int32 and Percentage decimal, and the two
      // dates use type date, as in VatReturnsByYear.
      AddTableFunction(globalState
                       , executionOptions
                       , sqlExecutionStep
                       , metadataToFill
                       , sourcePrefix
                       , "Vat"
                       , "Vat.asmx"
                       , "ActiveVatCodes"
                       , "tablefunction"
                       , "{res:fenladex_yuki_active_vat_codes}"
                         , "ActiveVATCodesList"
                         , true
                         , tfVat
                         , GetSoapAction("ActiveVATCodesList")
                       , "/tns:ActiveVATCodesListResult/tns:VATCode"
                       /* See http://www.yuki.nl/2010/schema/VATreportListingEntry.xml. */
                       , new ColumnMapping[]
                         {
                           CreatePv("Description", "string", ":prefix/tns:description")
                         , CreatePv("Type", "int32", ":prefix/tns:type")
                         , CreatePv("TypeDescription", "string", ":prefix/tns:typeDescription")
                         , CreatePv("Percentage", "decimal", ":prefix/tns:percentage")
                         , CreatePv("Country", "string", ":prefix/tns:country")
                         , CreatePv("StartDate", "date", ":prefix/tns:startDate")
                         , CreatePv("EndDate", "date", ":prefix/tns:endDate")
                         });
    }

    // SOAP Archive API
    
    (string tableFunction, string soapMethod, string responseName, string documentTypeParameter, bool dates)[] tfDefinitions
        = {
             ( "DocumentsByType"
             , "fenladex_yuki_documents_by_type"
             , "DocumentsByType"
             , "documentType"
             , false
             )
           , ( "ModifiedDocumentsByType"
             , "fenladex_yuki_modified_documents_by_type"
             , "ModifiedDocumentsByType"
             , "documentType"
             , true
             )
           , ( "ModifiedDocumentsByFolderId"
             , "fenladex_yuki_modified_documents_by_folder_id"
             , "ModifiedDocumentsInFolder"
             , "folderID"
             , true
             )
           };
           
    // Generates three archive document functions that share getArchiveDocumentsLayout and the row
    // XPath /tns:<responseName>Result/Documents/Document. The tuple field named soapMethod holds
    // the {res:...} key, while responseName gives the SOAP action and the XPath. For example,
    // ModifiedDocumentsByFolderId calls ModifiedDocumentsInFolder with folderID, sortOrder and
    // modifiedSince, and reads rows from /tns:ModifiedDocumentsInFolderResult/Documents/Document.
    foreach((string tableFunction, string soapMethod, string responseName, string documentTypeParameter, bool dates) in tfDefinitions)
    {
      // Starts from an empty list rather than getBasicParameterList, matching the false flag
      // passed to AddTableFunction below.
      TableFunctionParameterList tfArchive = new TableFunctionParameterList();
      // The first parameter's name comes from the tuple: documentType for the two ByType functions
      // and folderID for the folder one. In each case it is an int32 marked true.
      tfArchive.Add(globalState, executionOptions, documentTypeParameter, "int32", true, null, null, null, null, null);
      // The sort choices are listed as text only. They differ from the sort values given in the
      // outstanding-items loop.
      tfArchive.Add(globalState
                  , executionOptions
                  , "sortOrder"
                  , "string"
                  , false
                  , null
                  , "CreatedDesc or CreatedAsc or ModifiedDesc or ModifiedAsc or DocumentDateDesc or DocumentDateAsc or ContactNameAsc or ContactNameDesc"
                  , null
                  , null
                  , null
                  ); 
        
      // Here the dates flag adds modifiedSince, for the two Modified... tuples. DocumentsByType,
      // the only tuple with dates false, gets a startDate/endDate range instead. That is the
      // opposite of the outstanding-items loop, where dates adds the range.
      if (dates)
      {
        tfArchive.Add(globalState, executionOptions, "modifiedSince" , "datetime", false, null, null, null, null, null);
      }
      else
      {
        tfArchive.Add(globalState, executionOptions, "startDate"  , "datetime", false, null, null, null, null, null);
        tfArchive.Add(globalState, executionOptions, "endDate"    , "datetime", false, null, null, null, null, null);
      }
      
      // The boolean is false, consistent with the empty starting list. The {res:...} key is built
      // from the tuple's soapMethod field, not from responseName.
      AddTableFunction(globalState
                     , executionOptions
                     , sqlExecutionStep
                     , metadataToFill
                     , sourcePrefix
                     , "Archive"
                     , "Archive.asmx"
                     , tableFunction
                     , "tablefunction"
                     , "{res:" + soapMethod + "}"
                     , responseName
                     , false
                     , tfArchive
                     , GetSoapAction(responseName)

                     , "/tns:" + responseName + "Result/Documents/Document"
                       //Docs: https://www.yuki.nl/documentatie/soap#ArchiveDocuments
                     , getArchiveDocumentsLayout()
                     );
    }

    // Projects use the Archive service but take the basic parameter list, so this call passes
    // true, unlike the document loop above. ID is the column built with CreatePvRootedHierarchy.
    AddTableFunction(globalState
                     , executionOptions
                     , sqlExecutionStep
                     , metadataToFill
                     , sourcePrefix
                     , "Archive"
                     , "Archive.asmx"
                     , "ArchiveProjects"
                     , "tablefunction"
                     , "{res:fenladex_yuki_projects}"
                     , "Projects"
                     , true
                     , getBasicParameterList(globalState, executionOptions, true)
                     , GetSoapAction("Projects")
                     , "/tns:ProjectsResult/Projects/Project"
                     , new ColumnMapping[]
                       {
                           CreatePvRootedHierarchy("ID",           "string", ":prefix/ID")
                         , CreatePv              ("Description",  "string", ":prefix/Description")
                       });
    
    (string tableFunction, string soapMethod, string responseName, string resultField)[] tf2Definitions
        = {
             ( "DocumentDownloadUrlByDocumentId"
             , "fenladex_yuki_document_download_url_by_document_id"
             , "DocumentDownloadUrl"
             , "DocumentDownloadUrlResult"
             )
           , ( "DocumentXmlDataByDocumentId"
             , "fenladex_yuki_document_xml_data_by_document_id"
             , "DocumentXMLDataAsString"
             , "DocumentXMLDataAsStringResult"
             )
           };
           
    
    // Two single-value functions keyed by a document ID. Each uses the envelope-body form, selects
    // the <responseName>Response element and maps one string column, named after and read from the
    // resultField child. For example, DocumentDownloadUrl gives the XPath
    // /tns:DocumentDownloadUrlResponse and the column DocumentDownloadUrlResult, read from
    // :prefix/tns:DocumentDownloadUrlResult.
    foreach((string tableFunction, string soapMethod, string responseName, string resultField) in tf2Definitions)
    {
      // The list holds only documentID, a string marked true, with no basic parameters, matching
      // the false flag below.
      TableFunctionParameterList tf2Archive = new TableFunctionParameterList();
      tf2Archive.Add(globalState, executionOptions, "documentID", "string", true, null, null, null, null, null);
      
      AddTableFunction(globalState
                     , executionOptions
                     , sqlExecutionStep
                     , metadataToFill
                     , sourcePrefix
                     , "Archive"
                     , "Archive.asmx"
                     , tableFunction
                     , "tablefunction"
                     , "{res:" + soapMethod + "}"
                     , responseName
                     , false
                     , tf2Archive

                     , "/soap11:Envelope/soap11:Body"
                     , "/tns:" + responseName + "Response"
                     , new ColumnMapping[]
                       {
                           CreatePv(resultField,  "string", ":prefix/tns:" + resultField)
                       });
    }
  
    // SOAP Contact API
    
    {
      // The contact search starts from an empty list and adds, in order, domainId, searchOption,
      // searchValue, sortOrder, modifiedAfter, active and contactType.
      TableFunctionParameterList tfContactPersons = new TableFunctionParameterList();
      // Only domainId is marked true in this list. It is also the only Add in the method that
      // fills the last argument, with domainID, which differs from the parameter name only in
      // letter case.
      tfContactPersons.Add(globalState
                         , executionOptions
                         , "domainId"
                         , "string"
                         , true
                         , null
                         , null
                         , null
                         , null
                         , "domainID"
                         );
      // searchOption picks which field searchValue is matched against. The allowed options appear
      // only as descriptive text.
      tfContactPersons.Add(globalState
                         , executionOptions
                         , "searchOption"
                         , "string"
                         , false
                         , null
                         , "All or Name or City or Postcode or Tag or Email or Website or Phone or Code or CoCNumber or VATNumber or BankAccount or ID or ContactType or HID"
                         , null
                         , null
                         , null
                         );
      tfContactPersons.Add(globalState
                         , executionOptions
                         , "searchValue"
                         , "string"
                         , false
                         , null
                         , null
                         , null
                         , null
                         , null
                         ); 
      tfContactPersons.Add(globalState
                         , executionOptions
                         , "sortOrder"
                         , "string"
                         , false
                         , null
                         , "Name or LastName or CreatedAsc or CreatedDesc or ModifiedAsc or ModifiedDesc or HID"
                         , null
                         , null
                         , null
                         ); 
      tfContactPersons.Add(globalState
                         , executionOptions
                         , "modifiedAfter"
                         , "datetime"
                         , false
                         , null
                         , null
                         , null, null, null
                         ); 
      // active is a string with three textual choices rather than a boolean, unlike
      // includeBankTransactions in the accounting functions.
      tfContactPersons.Add(globalState
                         , executionOptions
                         , "active"
                         , "string"
                         , false
                         , null
                         , "Both or Active or Inactive"
                         , null, null, null
                         ); 
      tfContactPersons.Add(globalState
                         , executionOptions
                         , "contactType"
                         , "string"
                         , false
                         , null
                         , "Customer or Supplier or Both or None"
                         , null, null, null
                         ); 

      // getContactsLayout(false) supplies the column set. Each Contact element under the
      // unqualified Contacts node of the result is one row.
      AddTableFunction(globalState
                       , executionOptions
                       , sqlExecutionStep
                       , metadataToFill
                       , sourcePrefix
                       , "Contact"
                       , "Contact.asmx"
                       , "SuppliersAndCustomersByDomainId"
                       , "tablefunction"
                       , "{res:fenladex_yuki_suppliers_and_customers_by_domain_id}"
                       , "GetSuppliersAndCustomers"
                       , false
                       , tfContactPersons
                       , GetSoapAction("GetSuppliersAndCustomers")
                       , "/tns:GetSuppliersAndCustomersResult/Contacts/Contact"
                       , getContactsLayout(false)
                       );
    }
    
    // SOAP Domain API
  
    {
      // Domain functions take a single domain string marked true, starting from an empty list,
      // matching the false flag passed below.
      TableFunctionParameterList tfDomains = new TableFunctionParameterList();
      tfDomains.Add(globalState
                  , executionOptions
                  , "domain"
                  , "string"
                  , true
                  , null
                  , null
                  , null
                  , null
                  , null
                  ); 

      // Rows are the DomainFunctions elements. Each column name writes the element's BO prefix out
      // as BackOffice, so a column name and the element it reads differ, for example
      // BackOfficeBackup reading BOBackup.
      AddTableFunction(globalState
                       , executionOptions
                       , sqlExecutionStep
                       , metadataToFill
                       , sourcePrefix
                       , "Domains"
                       , "Domains.asmx"
                       , "DomainFunctionsByDomainId"
                       , "tablefunction"
                       , "{res:fenladex_yuki_domain_functions_by_domain_id}"
                       , "GetDomainFunctions"
                       , false
                       , tfDomains
                       , GetSoapAction("GetDomainFunctions")
                       , "/tns:GetDomainFunctionsResult/DomainFunctions"
                       , new ColumnMapping[]
                         {
                             CreatePv("BackOfficeAccountManager", "string", ":prefix/BOAccountManager")
                           , CreatePv("BackOfficeBackup", "string", ":prefix/BOBackup")
                           , CreatePv("BackOfficeController", "string", ":prefix/BOController")
                           , CreatePv("BackOfficeResponsible", "string", ":prefix/BOResponsible")
                         });
    }
  }
#endregion
}
