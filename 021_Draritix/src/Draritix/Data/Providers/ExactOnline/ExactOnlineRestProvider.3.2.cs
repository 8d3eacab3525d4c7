/*
 * Adds value cleaning, help-page scraping and document access to the partial provider class.
 * CanCleanFieldValueProviderSpecific reports whether an object's fully qualified name is on a
 * fixed list. CleanFieldValueProviderSpecific uses a per-object column name to turn an empty Guid
 * into null. GetODataDocumentation fetches a REST help page, through UrlCache when possible, and
 * reduces its HTML to parseable XML. It then reads a column-name-to-description dictionary from
 * the reference table rows. The document management members run passthrough SQL queries through
 * Manager and return documents, templates or raw attachment bytes.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;
using Newtonsoft.Json;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

#nullable enable

namespace Draritix.Data.Providers.ExactOnline;

public partial class ExactOnlineRestProvider : ODataWithOAuthProvider, IDocumentManagement, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
{
    /// <summary>
    /// Answers true only for the object names listed below; any other name, or a null
    /// objectDefinition, gives false.
    /// </summary>
    protected override bool CanCleanFieldValueProviderSpecific(
        GlobalState                   owner,
        ExecutionOptions              executionOptions,
        SqlExecutionStep?             sqlExecutionStep,
        ObjectDefinition?             objectDefinition,
        string?                       fullQualifiedNameOverrule
    )
    {
        // Without an object definition there is no name to match, so the method falls through to
        // false.
        if (objectDefinition is not null)
        {
            try
            {
                // A string switch matches exactly and case-sensitively, so a name differing only
                // in case or prefix is not recognised. Every name that has a case in
                // CleanFieldValueProviderSpecific appears in this list. A listed name without such
                // a case, such as ExactOnlineREST.Sync.SyncSalesInvoiceLines, gets its values
                // passed through unchanged by the cleaning method.
                switch (objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep))
                {
                    case "ExactOnlineREST.Financial.PayablesList":
                    case "ExactOnlineREST.Financial.PayablesListByAccount":
                    case "ExactOnlineREST.Financial.PayablesListByAccountAndAgeGroup":
                    case "ExactOnlineREST.Financial.ReceivablesListByAgeGroupOverdue":
                    case "ExactOnlineREST.Financial.PayablesListByAccountAndAgeGroupOverdue":
                    case "ExactOnlineREST.Financial.PayablesListByAccountOverdue":
                    case "ExactOnlineREST.Financial.PayablesListByAgeGroup":
                    case "ExactOnlineREST.Financial.ReceivablesListOverdue":
                    case "ExactOnlineREST.Financial.PayablesListByAgeGroupOverdue":
                    case "ExactOnlineREST.Financial.PayablesListOverdue":
                    case "ExactOnlineREST.Financial.RevenueByDebtorList":
                    case "ExactOnlineREST.Workflow.CustomerCooperations":
                    case "ExactOnlineREST.Financial.ReceivablesList":
                    case "ExactOnlineREST.Financial.ReceivablesListByAccountAndAgeGroup":
                    case "ExactOnlineREST.Financial.ReceivablesListByAccountAndAgeGroupOverdue":
                    case "ExactOnlineREST.Financial.ReceivablesListByAccountOverdue":
                    case "ExactOnlineREST.Incremental.PurchaseOrderLinesIncremental":
                    case "ExactOnlineREST.Financial.ReceivablesListByAgeGroup":
                    case "ExactOnlineREST.Project.InvoiceTerms":
                    case "ExactOnlineREST.Incremental.SalesInvoiceLinesIncremental":
                    case "ExactOnlineREST.PurchaseOrder.PurchaseOrders":
                    case "ExactOnlineREST.PurchaseOrder.PurchaseReturnLines":
                    case "ExactOnlineREST.SalesInvoice.SalesInvoices":
                    case "ExactOnlineREST.SalesOrder.GoodsDeliveries":
                    case "ExactOnlineREST.Sync.SyncSalesInvoiceLines":
                    case "ExactOnlineREST.SalesInvoice.SalesInvoicesBulk":
                    case "ExactOnlineREST.SalesOrder.GoodsDeliveriesBulk":
                    case "ExactOnlineREST.SalesOrder.PlannedSalesReturnLines":
                    case "ExactOnlineREST.Sync.SyncPurchaseOrders":
                    case "ExactOnlineREST.System.Me":
                    {
                        // Stacking the case labels gives one shared true result for every listed
                        // name.
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Attaches the object name to the exception's Data before rethrowing, so whoever
                // catches it can tell which object was being checked.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-clean-object-name", objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

                // A bare throw keeps the original stack trace while carrying the added data.
                throw;
            }
        }

        // Reached for a null definition and for every name not in the list.
        return false;
    }

    /// <summary>
    /// Returns either the incoming value unchanged or null. Null is returned only when the object
    /// name and column name match one of the cases below and the value is a boxed Guid equal to new
    /// Guid(). For example, column Id of ExactOnlineREST.Financial.PayablesList holding Guid.Empty
    /// gives null, while any other Guid, or a string of zeros, comes back as is.
    /// </summary>
    protected override object? CleanFieldValueProviderSpecific(
        GlobalState                   owner,
        ExecutionOptions              executionOptions,
        SqlExecutionStep?             sqlExecutionStep,
        JsonWalkInfo? fieldType, 
        object? value,
        ObjectDefinition?             objectDefinition,
        string?                       fullQualifiedNameOverrule
        )
    {
        // Both the object and the field description are needed to pick a case, so a missing one
        // returns the value untouched.
        if (objectDefinition is not null && fieldType is not null)
        {
            try
            {
                // The fully qualified name is computed once and reused by the switch; the catch
                // block computes it again for the exception data.
                var path = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

                // Each case names the one or two columns whose empty Guid is replaced for that
                // object; other columns of the same object pass through.
                switch (path)
                {
                    // These fifteen payables and receivables lists share one rule on the Id
                    // column.
                    case "ExactOnlineREST.Financial.PayablesList":
                    case "ExactOnlineREST.Financial.PayablesListByAccount":
                    case "ExactOnlineREST.Financial.PayablesListByAccountAndAgeGroup":
                    case "ExactOnlineREST.Financial.ReceivablesListByAgeGroupOverdue":
                    case "ExactOnlineREST.Financial.PayablesListByAccountAndAgeGroupOverdue":
                    case "ExactOnlineREST.Financial.PayablesListByAccountOverdue":
                    case "ExactOnlineREST.Financial.PayablesListByAgeGroup":
                    case "ExactOnlineREST.Financial.ReceivablesListOverdue":
                    case "ExactOnlineREST.Financial.PayablesListByAgeGroupOverdue":
                    case "ExactOnlineREST.Financial.PayablesListOverdue":
                    case "ExactOnlineREST.Financial.ReceivablesList":
                    case "ExactOnlineREST.Financial.ReceivablesListByAccountAndAgeGroup":
                    case "ExactOnlineREST.Financial.ReceivablesListByAccountAndAgeGroupOverdue":
                    case "ExactOnlineREST.Financial.ReceivablesListByAccountOverdue":
                    case "ExactOnlineREST.Financial.ReceivablesListByAgeGroup":
                    {
                        // The Guid pattern match also binds cleanedGuid, so only values already
                        // typed as Guid are considered; strings and nulls skip the replacement.
                        if (fieldType.Name == "Id" && value is not null && value is Guid cleanedGuid)
                        {
                            // new Guid() is the same value as Guid.Empty, so the comparison
                            // matches only the all-zero Guid.
                            if (cleanedGuid == new Guid())
                            {
                                value = null;
                            }
                        }

                        break;
                    }

                    // Here the rule applies to the Created column rather than Id, and it still
                    // only fires when that value is a Guid.
                    case "ExactOnlineREST.Workflow.CustomerCooperations":
                    {
                        if (fieldType.Name == "Created" && value is not null && value is Guid cleanedGuid)
                        {
                            if (cleanedGuid == new Guid())
                            {
                                value = null;
                            }
                        }

                        break;
                    }

                    // Two columns are checked for this object, and either one holding an empty
                    // Guid becomes null independently.
                    case "ExactOnlineREST.SalesOrder.PlannedSalesReturnLines":
                    {
                        if ((fieldType.Name == "GoodDeliveryLineID" || fieldType.Name == "ReturnReasonCodeID") && value is not null && value is Guid cleanedGuid)
                        {
                            if (cleanedGuid == new Guid())
                            {
                                value = null;
                            }
                        }

                        break;
                    }

                    // For the System.Me object only EmployeeID is cleaned.
                    case "ExactOnlineREST.System.Me":
                    {
                        if (fieldType.Name == "EmployeeID" && value is not null && value is Guid cleanedGuid)
                        {
                            if (cleanedGuid == new Guid())
                            {
                                value = null;
                            }
                        }

                        break;
                    }

                    // For InvoiceTerms only the WBS column is cleaned.
                    case "ExactOnlineREST.Project.InvoiceTerms":
                    {
                        if (fieldType.Name == "WBS" && value is not null && value is Guid cleanedGuid)
                        {
                            if (cleanedGuid == new Guid())
                            {
                                value = null;
                            }
                        }

                        break;
                    }

                    // For RevenueByDebtorList only the Account column is cleaned.
                    case "ExactOnlineREST.Financial.RevenueByDebtorList":
                    {
                        if (fieldType.Name == "Account" && value is not null && value is Guid cleanedGuid)
                        {
                            if (cleanedGuid == new Guid())
                            {
                                value = null;
                            }
                        }

                        break;
                    }

                    // Purchase order and goods delivery objects share the rule on the
                    // DeliveryContact column.
                    case "ExactOnlineREST.Incremental.PurchaseOrderLinesIncremental":
                    case "ExactOnlineREST.PurchaseOrder.PurchaseOrders":
                    case "ExactOnlineREST.Sync.SyncPurchaseOrders":
                    case "ExactOnlineREST.SalesOrder.GoodsDeliveries":
                    case "ExactOnlineREST.SalesOrder.GoodsDeliveriesBulk":
                    {
                        if (fieldType.Name == "DeliveryContact" && value is not null && value is Guid cleanedGuid)
                        {
                            if (cleanedGuid == new Guid())
                            {
                                value = null;
                            }
                        }

                        break;
                    }

                    // Both sales invoice objects and the incremental sales invoice lines share the
                    // rule on DeliverToAddress.
                    case "ExactOnlineREST.SalesInvoice.SalesInvoices":
                    case "ExactOnlineREST.SalesInvoice.SalesInvoicesBulk":
                    case "ExactOnlineREST.Incremental.SalesInvoiceLinesIncremental":
                    {
                        if (fieldType.Name == "DeliverToAddress" && value is not null && value is Guid cleanedGuid)
                        {
                            if (cleanedGuid == new Guid())
                            {
                                value = null;
                            }
                        }
                        break;
                    }

                    // Purchase return lines clean only ReturnReasonCodeID, unlike the planned
                    // sales return lines, which also clean GoodDeliveryLineID.
                    case "ExactOnlineREST.PurchaseOrder.PurchaseReturnLines":
                    {
                        if (fieldType.Name == "ReturnReasonCodeID" && value is not null && value is Guid cleanedGuid)
                        {
                            if (cleanedGuid == new Guid())
                            {
                                value = null;
                            }
                        }

                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Records the object name, column name and current value under separate keys, so a
                // rethrown error shows which cell was being cleaned.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-clean-object-name", objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-clean-column-name", fieldType.Name);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-clean-column-value", value);

                // Rethrows the original exception unchanged apart from the added data entries.
                throw;
            }
        }

        // Either the original value or null after a matching replacement.
        return value;
    }
    
    /// <summary>
    /// Downloads documentation as a dictionary of columns and descriptions for a specific schema and entity.
    /// </summary>
    internal override Dictionary<string, string>? GetODataDocumentation(GlobalState owner, ExecutionOptions executionOptions, string schemaName, string entityName)
    {
        // The lookup key is the plain concatenation, so schema "Financial" and entity
        // "PayablesList" give "FinancialPayablesList". When that key is in kqq, the mapped value
        // is put into the URL instead.
        var schemaAndEntityName = schemaName + entityName;

        if (kqq.ContainsKey(schemaAndEntityName))
        {
            schemaAndEntityName = kqq[schemaAndEntityName];
        }

        // The base URL comes from EolLicenseConstraints with the argument "nl"; the help page path
        // is appended to it.
        var baseUrl = EolLicenseConstraints.GetApiUrl(owner, executionOptions, "nl");

        var fullUrl = baseUrl + "/docs/HlpRestAPIResourcesDetails.aspx?name=" + schemaAndEntityName;

        string? result = null;

        // A cache entry counts only when it has a non-null Value; otherwise the page is requested
        // again over HTTP.
        var urlCached = UrlCache.Current.LookupEntry(fullUrl);
        bool retrieved = false;

        if (urlCached != null)
        {
            var urlCacheEntryValue = urlCached.Value;

            if (urlCacheEntryValue is not null)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Using documentation URL '" + fullUrl + "' from cache.", "itgeneor586");

                result    = urlCacheEntryValue.Content;
                retrieved = true;
            }
        }

        if (!retrieved)
        {
            // The response headers are returned through the out parameter but are not read here.
            var result1 = HttpHelper.Get(owner, executionOptions, Manager, fullUrl, null, out var headers);

            result = result1;
        }

        // Runs whether the content came from the cache or from the web request, so cached content
        // is stored again under the same URL with a freshly estimated size. Empty content is never
        // cached.
        if (!string.IsNullOrEmpty(result))
        {
            var size = SizeUtility.GetEstimateSizeBytes(owner, executionOptions, result);

            var entry = new StorageEntry<UrlCacheEntryValue>(new UrlCacheEntryValue(fullUrl, result), null, size);

            UrlCache.Current.Store(owner, executionOptions, fullUrl, entry);
        }

        // Empty content, from cache or request, means no documentation.
        if (string.IsNullOrEmpty(result))
        {
            return null;
        }

        // A page carrying this invalid-name text is treated as "no such entity" and returns null
        // without a trace message.
        if (result.Contains("Exact Online REST API - Invalid name"))
        {
            return null;
        }

        // These two checks guarantee that a table tag exists before the Substring call below
        // searches for it.
        if (!result.Contains("<table "))
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Could not determine documentation for schema '{schemaName}' and entity '{entityName}' on URL '{fullUrl}' since HTML does not contain table tag.", "itgeneor587");

            return null;
        }

        if (!result.Contains("referencetable"))
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Could not determine documentation for schema '{schemaName}' and entity '{entityName}' on URL '{fullUrl}' since HTML does not contain html ID referencetable.", "itgeneor588");

            return null;
        }

        // Stays null until at least one row yields both a name and a description, so null tells
        // the caller that nothing was found.
        Dictionary<string, string>? columnDocumentation = null;

        // Keeps the text from the first opening table tag through the end of the last closing
        // table tag, dropping the surrounding page.
        result = result.Substring(result.IndexOf("<table "));
        result = result.Substring(0, result.LastIndexOf("</table>") + "</table>".Length);
        // XmlDocument needs well-formed markup. Image and input tags usually have no closing tag,
        // so they are removed outright, opening and closing forms alike. Anchor tags are removed
        // too, which keeps their link text as plain text.
        result = Regex.Replace(result, @"\<img [^>]*\>", "");
        result = Regex.Replace(result, @"\<input [^>]*\>", "", RegexOptions.Multiline);
        result = Regex.Replace(result, @"\<a [^>]*\>", "", RegexOptions.Multiline);
        result = Regex.Replace(result, @"\</img[^>]*\>", "", RegexOptions.Multiline);
        result = Regex.Replace(result, @"\</input[^>]*\>", "", RegexOptions.Multiline);
        result = Regex.Replace(result, @"\</a[^>]*\>", "", RegexOptions.Multiline);
        // A bare ampersand is illegal in XML, so the known occurrences are escaped. For example, "
        // P&L " becomes " P&amp;L ".
        result = result.Replace(" & ", " &amp; ");
        result = result.Replace("<b>&Download=1</b>", "<b>&amp;Download=1</b>");
        result = result.Replace(" P&L ", " P&amp;L ");
        // An unclosed <br> would also break XML parsing, so every line-break form becomes a
        // newline character in the cell text.
        result = result.Replace("<br>", "\n");
        result = result.Replace("<br/>", "\n");
        result = result.Replace("</br>", "\n");

        XmlDocument document = new XmlDocument();

        XmlNodeList? columnNodes;

        try
        {
            // Only XmlException is caught and turned into a traced null result; any other
            // exception propagates to the caller.
            document.LoadXml(result);
        }
        catch (XmlException ex)
        {
            DraritixTrace.WriteLine(owner, executionOptions, "Could not parse HTML of documentation on '" + fullUrl + "'. Please report to Exact Online: "+ex, "itgeneor589");

            return null;
        }

        // The path selects tr elements that are direct children of a root table whose id is
        // referencetable, so rows nested in a tbody element are not matched.
        columnNodes = document.SelectNodes(@"/table[@id=""referencetable""]/tr");

        if (columnNodes is not null)
        {
            foreach (XmlNode rowNode in columnNodes)
            {
                string? columnName        = null;
                string? columnDescription = null;

                // columnNum counts only td cells within the current row, starting at 0, so header
                // rows made of th cells produce nothing.
                int columnNum = 0;

                foreach (XmlNode childNode in rowNode.ChildNodes)
                {
                    if (childNode.Name == "td")
                    {
                        var cleanedString = DataUtility.CleanRetrievedString(owner, executionOptions, childNode.InnerText);

                        // The second td cell holds the column name. It always comes before the
                        // description cells, so it is set by the time they are read.
                        if (columnNum == 1)
                        {
                            columnName = cleanedString;
                        }
                        else
                        {
                            // The description is taken from the sixth cell, or from the seventh if
                            // the sixth is empty. A row with fewer than six td cells adds no
                            // entry.
                            if (columnNum is 5 or 6)
                            {
                                if (string.IsNullOrEmpty(columnDescription))
                                {
                                    columnDescription = cleanedString;

                                    if (string.IsNullOrEmpty(columnName))
                                    {
                                        // A description without a name cannot be keyed, so the row
                                        // is only traced.
                                        DraritixTrace.WriteLine(owner, executionOptions, $"Could not parse documentation of '{fullUrl}'. Column name is empty.", "itgeneor590");
                                    }
                                    else
                                    {
                                        // Needed again because an empty sixth cell is assigned and
                                        // still leaves the description empty.
                                        if (!string.IsNullOrEmpty(columnDescription))
                                        {
                                            // Additional trailing dot.
                                            //
                                            if (!columnDescription.EndsWith("."))
                                            {
                                                // Gives every description a closing dot. For
                                                // example, "Amount in default currency" becomes
                                                // "Amount in default currency.".
                                                columnDescription += ".";
                                            }

                                            (columnDocumentation ??= new Dictionary<string, string>(1)).AddOrKeepUntyped(owner, executionOptions, columnName, columnDescription);
                                        }
                                    }
                                }
                            }
                        }

                        columnNum++;
                    }
                }
            }
        }

        // Separates a page that looked like documentation but gave no rows from the earlier null
        // returns, which trace their own reasons.
        if (columnDocumentation is null)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Could not determine documentation for schema '{schemaName}' and entity '{entityName}' on URL '{fullUrl}' although HTML resembles documentation.", "itgeneor591");
        }

        return columnDocumentation;
    }
    
    /// <summary>
    /// Only delegates to the base class, so this provider adds no exception properties of its own.
    /// </summary>
    protected override void AddProviderPropertiesToException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, Exception ex)
    {
        base.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, ex);
    }

    #region IDocumentManagement implementation.

    /// <summary>
    /// Indication whether the provider can open DMS documents.
    /// </summary>
    public bool CanOpenDocuments => SoftLicenseValidation.AllowDmsOpenFile;

    /// <summary>
    /// Indication whether the provider can save DMS documents.
    /// </summary>
    public bool CanSaveDocuments => SoftLicenseValidation.AllowDmsSaveFile;

    /// <summary>
    /// Returns the documents in the storage system.
    /// </summary>
    /// <param name="owner">Owner requesting the information.</param>
    /// <param name="executionOptions">Various execution options, including those of the provider.</param>
    /// <param name="sqlExecutionStep">In case of a SQL request, the execution step.</param>
    /// <returns>Enumerable with DMS documents.</returns>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public IEnumerable<IDmsDocument> GetDocuments(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        // Manager runs the query against the EolDmsDocuments table and maps every returned row to
        // an EolDmsDocument.
        return Manager.PassthroughSqlActionTable<EolDmsDocument>(owner, executionOptions, sqlExecutionStep, "select * from EolDmsDocuments");
    }

    /// <summary>
    /// Returns the contents of the requested document.
    /// </summary>
    /// <param name="owner">Owner requesting the information.</param>
    /// <param name="executionOptions">Various execution options, including those of the provider.</param>
    /// <param name="sqlExecutionStep">In case of a SQL request, the execution step.</param>
    /// <param name="id">Identifier of the document as returned by <see cref="GetDocuments(GlobalState, ExecutionOptions, SqlExecutionStep)"/>.</param>
    /// <returns>Bytes with the contents of the document.</returns>
    public byte[] GetDocumentContents(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Guid id)
    {
        ParameterList parameterList = new ParameterList();

        // The parameter is named "id" with type "guid" so that it binds to the :id placeholder in
        // the query below.
        parameterList.Add(owner, executionOptions, "id", "guid", id, null, false, false);
        
        // coalesce returns AttachmentFromUrl when it is not null and falls back to the stored
        // Attachment otherwise.
        return Manager.PassthroughSqlActionScalar<byte[]>(owner, executionOptions, sqlExecutionStep, "select coalesce(AttachmentFromUrl, Attachment) from DocumentAttachmentFiles where ID = :id", parameterList);
    }

    #endregion

    /// <summary>
    /// Indication whether the provider can open templates.
    /// </summary>
    public bool CanOpenTemplates => SoftLicenseValidation.AllowDmsOpenFile;

    /// <summary>
    /// Returns the defined templates for use in DMS and possibly DPS.
    /// </summary>
    /// <param name="owner">Owner requesting the information.</param>
    /// <param name="executionOptions">Various execution options, including those of the provider.</param>
    /// <param name="sqlExecutionStep">In case of a SQL request, the execution step.</param>
    /// <returns>Enumeration with templates.</returns>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public IEnumerable<IDmsTemplate> GetTemplates(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        // Runs the same query and row type as GetDocuments. This compiles only because
        // EolDmsDocument can be used as IDmsTemplate.
        return Manager.PassthroughSqlActionTable<EolDmsDocument>(owner, executionOptions, sqlExecutionStep, "select * from EolDmsDocuments");
    }
}
