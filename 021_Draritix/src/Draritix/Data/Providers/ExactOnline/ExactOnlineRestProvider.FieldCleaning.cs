/*
 * Adds invoice sending, custom-field updates, field-value cleaning, column descriptions scraped
 * from web documentation and document access to the OData-over-OAuth REST provider. PrintInvoice
 * and UpdateCustomField take an argument dictionary. PrintInvoice copies its arguments into an
 * InvoiceSendContext and lets that context produce the result. UpdateCustomField renames arguments
 * into a JSON body and posts it to a partition-specific URL. CanCleanFieldValueProviderSpecific
 * and CleanFieldValueProviderSpecific switch on the object's full qualified name, and the cleaning
 * step turns empty GUIDs in chosen columns into null. GetActionDescriptions fetches an HTML help
 * page, using UrlCache as a shared store across calls, and parses its reference table as XML into
 * a column-to-description map.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net.Mime;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using ArgumentAccess;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Provider for Exact Online using the OData REST API.
/// </summary>
public partial class ExactOnlineRestProvider:
  ODataV2WithOAuthProviderBase, IDocumentManagement, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
{
  /// <summary>
  /// Mapping of actions to another URL when no documentation is available.
  /// </summary>
  private static Dictionary<string, string> ApiNameOverrides = new()
  { };

  /// <summary>
  /// Sends an invoice using the layout and delivery options given in the arguments.
  /// </summary>
  private static object PrintInvoice(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryState, Dictionary<string, object?> arguments, IDataProvider callingProvider, object payload)
  {
    // Gathers every argument into one InvoiceSendContext, together with the provider, execution
    // step and sparse array pool, so the context holds all it needs to build the rows that are
    // returned.
    var context = new InvoiceSendContext();
    context.callingProvider = callingProvider;
    context.owner = owner;
    context.executionOptions = executionOptions;
    context.sqlExecutionStep = sqlExecutionStep;
    context.sparseArrayPool = sparseArrayPool;
    // Only the division code and the invoice ID are read as required values. Every other argument
    // is read as optional.
    context.divisionCode = ArgumentHelpers.GetRequiredValue<int>(owner, executionOptions, arguments, DivisionColumnName);
    context.document = ArgumentHelpers.GetOptionalValue<Guid>(owner, executionOptions, arguments, "Document");
    context.documentLayout = ArgumentHelpers.GetOptionalValue<Guid>(owner, executionOptions, arguments, "DocumentLayout");
    context.emailLayout = ArgumentHelpers.GetOptionalValue<Guid>(owner, executionOptions, arguments, "EmailLayout");
    context.extraText = ArgumentHelpers.GetOptionalReference<string>(owner, executionOptions, arguments, "ExtraText");
    context.invoiceDate = ArgumentHelpers.GetOptionalValue<DateTime>(owner, executionOptions, arguments, "InvoiceDate");
    context.invoiceID = ArgumentHelpers.GetRequiredValue<Guid>(owner, executionOptions, arguments, "InvoiceID");
    context.postboxSender = ArgumentHelpers.GetOptionalValue<Guid>(owner, executionOptions, arguments, "PostboxSender");
    context.reportingPeriod = ArgumentHelpers.GetOptionalValue<int>(owner, executionOptions, arguments, "ReportingPeriod");
    context.reportingYear = ArgumentHelpers.GetOptionalValue<int>(owner, executionOptions, arguments, "ReportingYear");
    // The four send flags each fall back to false when the argument is absent or null, so no
    // delivery channel is switched on unless the caller asks for it.
    context.sendEmailToCustomer = ArgumentHelpers.GetOptionalValue<bool>(owner, executionOptions, arguments, "SendEmailToCustomer") ?? false;
    context.sendInvoiceToCustomerPostbox = ArgumentHelpers.GetOptionalValue<bool>(owner, executionOptions, arguments, "SendInvoiceToCustomerPostbox") ?? false;
    context.sendInvoiceViaPeppol = ArgumentHelpers.GetOptionalValue<bool>(owner, executionOptions, arguments, "SendInvoiceViaPeppol") ?? false;
    context.sendOutputBasedOnAccount = ArgumentHelpers.GetOptionalValue<bool>(owner, executionOptions, arguments, "SendOutputBasedOnAccount") ?? false;
    context.senderEmailAddress = ArgumentHelpers.GetOptionalReference<string>(owner, executionOptions, arguments, "SenderEmailAddress");
    // Unlike the send flags, this flag falls back to true when the argument is not given.
    context.mapApiErrorToMessage = ArgumentHelpers.GetOptionalValue<bool>(owner, executionOptions, arguments, "MapApiErrorToMessage") ?? true;

    // The method returns whatever the context's enumeration yields.
    return context.EnumerateSparseArrays();
  }

  /// <summary>
  /// Special JSON call to update a custom field.
  /// </summary>
  private static void UpdateCustomField(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryState, Dictionary<string, object?> arguments, IDataProvider callingProvider, object payload)
  {
    // A null dictionary is rejected first, because the code below reads the partition code from it
    // and iterates over it.
    if (arguments == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgeneop037", "Missing arguments.");
    }

    // The calling provider may be this REST provider itself or an ExactOnlineProvider that wraps
    // one. In the second case its RestProvider is used. Any other provider type is rejected.
    var exactOnlineRestProvider = callingProvider as ExactOnlineRestProvider;
    if (exactOnlineRestProvider == null)
    {
      var provider = callingProvider as ExactOnlineProvider;
      if (provider == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgeneop039", "Invalid provider.");
      }

      exactOnlineRestProvider = provider.RestProvider;
    }

    // The partition code is the argument named by the resolved provider's PartitionCodeColumnName.
    // It is converted to a string and becomes part of the request path, so null or empty is
    // refused.
    var partitionCode = DataBasicUtility.ConvertToString(owner, executionOptions, ArgumentHelpers.GetArgument(owner, executionOptions, arguments, exactOnlineRestProvider.PartitionCodeColumnName, true));

    if (string.IsNullOrEmpty(partitionCode))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgeneop038", "Missing partition code.");
    }

    var parameters = new Dictionary<string, object?>();

    // Every argument except the partition code goes into the JSON body. Two keys are renamed and
    // all others keep their name. For example, arguments {partition: "123", LinkId: x,
    // BusinessComponentName: "Account", Value: "abc"} give the body {linkId: x, bcName: "Account",
    // Value: "abc"}, posted to /api/v1/123/customfield/UpdateCustomField.
    foreach (var argument in arguments.Where(a => a.Key != exactOnlineRestProvider.PartitionCodeColumnName))
    {
      switch (argument.Key)
      {
        case "LinkId":
          parameters.AddSafe(owner, executionOptions, "linkId", argument.Value);
          break;
        case "BusinessComponentName":
          parameters.AddSafe(owner, executionOptions, "bcName", argument.Value);
          break;
        default:
          parameters.AddSafe(owner, executionOptions, argument.Key, argument.Value);
          break;
      }
    }

    // Builds temporary cache settings from the predefined all-user-disabled settings, merged with
    // whether the provider is a public data source.
    CacheSettings cacheSettings = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, exactOnlineRestProvider.IsPublicDataSource);
    // Posts the body as application/json under the "WRITE" label, passing the partition code and
    // the call name "UpdateCustomField". The statistics and error-processing outputs are not used
    // afterwards.
    exactOnlineRestProvider.PostJson(owner, executionOptions, sqlExecutionStep, "WRITE", $"/api/v1/{partitionCode}/customfield/UpdateCustomField", parameters, cacheSettings,  null, null, true, null, out var statistics, out var errorProcessingInstructions, "application/json", true,false, partitionCode, null, "UpdateCustomField", null, null);
  }

  /// <summary>
  /// Are properties with a .__deferred. in the JSON path to be ignored?
  /// </summary>
  /// <returns>
  /// true if the property path should not result in a regular attribute column.
  /// </returns>
  protected override bool IsJsonPathIgnoredForFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, ObjectDefinition? objectDefinition, string? callSafeNameOverrule, string jsonPath)
  {
    // In OData v2 JSON, a navigation property that is not expanded appears as an object holding
    // "__deferred" with a uri. A path such as "Account.__deferred.uri" therefore matches and
    // yields no attribute column. A path that starts with "__deferred." has no leading dot and
    // does not match.
    return jsonPath.Contains(".__deferred.");
  }

  /// <summary>
  /// Define values of certain columns to be cleaned.
  /// </summary>
  protected override bool CanCleanFieldValueProviderSpecific(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, ObjectDefinition? objectDefinition,
    string? fullQualifiedNameOverrule)
  {
    // Answers true only for the object names listed below. A null definition, or any other name,
    // gives false. C# string switches compare ordinally, so the case of a name must match exactly.
    if (objectDefinition is not null)
    {
      try
      {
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
          case "ExactOnlineREST.Financial.ReportingBalanceByClassificationList":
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
            return true;
        }
      }
      catch (Exception ex)
      {
        // Records the object name in the exception's Data before rethrowing. The bare throw keeps
        // the original stack trace.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-clean-object-name", objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
        throw;
      }
    }

    return false;
  }

  /// <summary>
  /// Clean the value of a column.
  /// </summary>
  [return: NotNullIfNotNull("value")]
  protected override object? CleanFieldValueProviderSpecific(
    GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    JsonWalkInfo fieldType,
    object? value,
    ObjectDefinition? objectDefinition,
    string? fullQualifiedNameOverrule)
  {
    // For each listed object, a Guid.Empty value in the named column is replaced by null. Any
    // other value, column or object is returned unchanged. For example, DeliverToAddress =
    // Guid.Empty on SalesInvoices becomes null, while the same column on PurchaseOrders is kept. A
    // null definition or a null field type skips all checks.
    if (objectDefinition is not null && fieldType is not null)
    {
      try
      {
        var fullQualifiedName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
        switch (fullQualifiedName)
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
          case "ExactOnlineREST.Financial.ReceivablesList":
          case "ExactOnlineREST.Financial.ReceivablesListByAccountAndAgeGroup":
          case "ExactOnlineREST.Financial.ReceivablesListByAccountAndAgeGroupOverdue":
          case "ExactOnlineREST.Financial.ReceivablesListByAccountOverdue":
          case "ExactOnlineREST.Financial.ReceivablesListByAgeGroup":
            // For the payables and receivables lists, only the Id column is cleaned.
            switch (fieldType.Name)
            {
              case "Id":
                if (value is not null && value is Guid guidValue && guidValue == Guid.Empty)
                {
                  value = null;
                }
              break;
            }
          break;
          case "ExactOnlineREST.Workflow.CustomerCooperations":
            switch (fieldType.Name)
            {
              case "Created":
                if (value is not null && value is Guid guidValue && guidValue == Guid.Empty)
                {
                  value = null;
                }
              break;
            }
          break;
          case "ExactOnlineREST.SalesOrder.PlannedSalesReturnLines":
            switch (fieldType.Name)
            {
              case "GoodDeliveryLineID":
              case "ReturnReasonCodeID":
                if (value is not null && value is Guid guidValue && guidValue == Guid.Empty)
                {
                  value = null;
                }
              break;
            }
            break;
          case "ExactOnlineREST.System.Me":
            switch (fieldType.Name)
            {
              case "EmployeeID":
                if (value is not null && value is Guid guidValue && guidValue == Guid.Empty)
                {
                  value = null;
                }
              break;
            }
            break;
          case "ExactOnlineREST.Project.InvoiceTerms":
            switch (fieldType.Name)
            {
              case "WBS":
                if (value is not null && value is Guid guidValue && guidValue == Guid.Empty)
                {
                  value = null;
                }
              break;
            }
            break;
          case "ExactOnlineREST.Financial.ReportingBalanceByClassificationList":
            switch (fieldType.Name)
            {
              case "GLScheme":
                if (value is Guid guidValue && guidValue == Guid.Empty)
                {
                  value = null;
                }
              break;
            }
            break;
          case "ExactOnlineREST.Financial.RevenueByDebtorList":
            switch (fieldType.Name)
            {
              case "Account":
                if (value is not null && value is Guid guidValue && guidValue == Guid.Empty)
                {
                  value = null;
                }
              break;
            }
            break;
          // These five objects share one rule: an empty DeliveryContact becomes null.
          case "ExactOnlineREST.Incremental.PurchaseOrderLinesIncremental":
          case "ExactOnlineREST.PurchaseOrder.PurchaseOrders":
          case "ExactOnlineREST.Sync.SyncPurchaseOrders":
          case "ExactOnlineREST.SalesOrder.GoodsDeliveries":
          case "ExactOnlineREST.SalesOrder.GoodsDeliveriesBulk":
            switch (fieldType.Name)
            {
              case "DeliveryContact":
                if (value is not null && value is Guid guidValue && guidValue == Guid.Empty)
                {
                  value = null;
                }
              break;
            }
          break;
          case "ExactOnlineREST.SalesInvoice.SalesInvoices":
          case "ExactOnlineREST.SalesInvoice.SalesInvoicesBulk":
          case "ExactOnlineREST.Incremental.SalesInvoiceLinesIncremental":
            switch (fieldType.Name)
            {
              case "DeliverToAddress":
                if (value is not null && value is Guid guidValue && guidValue == Guid.Empty)
                {
                  value = null;
                }
              break;
            }
          break;
          case "ExactOnlineREST.PurchaseOrder.PurchaseReturnLines":
            switch (fieldType.Name)
            {
              case "ReturnReasonCodeID":
                if (value is not null && value is Guid guidValue && guidValue == Guid.Empty)
                {
                  value = null;
                }
              break;
            }
            break;
        }
      }
      catch (Exception ex)
      {
        // Attaches the object name, the column name and the value as it stood when the failure
        // happened, then rethrows unchanged, so callers can see which field failed.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-clean-object-name", objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-clean-column-name", fieldType.Name);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-clean-column-value", value);
        throw;
      }
    }

    return value;
  }

  internal Dictionary<string, string?>? GetActionDescriptions(GlobalState owner, ExecutionOptions executionOptions, string schemaName, string tableName)
  {
    // Returns a map from column name to description for one entity, or null when the page is
    // missing, is not recognised or cannot be parsed. The lookup name joins schema and table with
    // no separator, so "CRM" and "Accounts" give "CRMAccounts". An entry in ApiNameOverrides
    // replaces that name.
    var actionUrlLocal = schemaName + tableName;
    if (ApiNameOverrides.ContainsKey(actionUrlLocal))
    {
      actionUrlLocal = ApiNameOverrides[actionUrlLocal];
    }

    // The page address is the API base URL for the fixed argument "nl", followed by the
    // documentation path, with the lookup name as the name query parameter.
    var actionUrl = EolLicenseConstraints.GetApiUrl(owner, executionOptions, "nl") + $"/docs/HlpRestAPIResourcesDetails.aspx?name={actionUrlLocal}";

    // Use direct access, since standard cache ignores case unfortunately.
    string? responseText = null;
    var entry = UrlCache.Current.LookupEntry(actionUrl);
    var isFromCache = false;
    // Text is taken from the cache only when the entry and its value both exist. Otherwise the
    // page is fetched over HTTP as HTML.
    if (entry is not null)
    {
      var value = entry.Value;
      if (value is not null)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Using documentation URL '{actionUrl}' from cache.", "itgeneor586", LoggingLevel.Debug);
        responseText = value.Content;
        isFromCache = true;
      }
    }

    if (!isFromCache)
    {
      responseText = HttpHelper.Get(owner, executionOptions, Manager, actionUrl, null, out var _, MediaTypeNames.Text.Html, userAgent: null, timeoutMs: null, headers: null);
    }

    // Non-empty text is stored under the page URL with an estimated byte size, so later calls for
    // the same entity can skip the request.
    if (!string.IsNullOrEmpty(responseText))
    {
      var estimateSizeBytes = SizeUtility.GetEstimateSizeBytes(owner, executionOptions, responseText);
      var storageEntry = new StorageEntry<UrlCacheEntryValue>(new UrlCacheEntryValue(actionUrl, responseText), null, estimateSizeBytes);
      UrlCache.Current.Store(owner, executionOptions, actionUrl, storageEntry);
    }

    if (string.IsNullOrEmpty(responseText))
    {
      return null;
    }

    // A page reporting an invalid name is answered with null and no trace, as when the entity has
    // no documentation.
    if (responseText.Contains("Exact Online REST API - Invalid name"))
    {
      return null;
    }

    // The page must contain a table and the referencetable marker before parsing is tried. Each
    // missing marker gives a debug trace and null.
    if (!responseText.Contains("<table "))
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"Could not determine documentation for schema '{schemaName}' and entity '{tableName}' on URL '{actionUrl}' since HTML does not contain table tag.", "itgeneor587", LoggingLevel.Debug);
      return null;
    }

    if (!responseText.Contains("referencetable"))
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"Could not determine documentation for schema '{schemaName}' and entity '{tableName}' on URL '{actionUrl}' since HTML does not contain html ID referencetable.", "itgeneor588", LoggingLevel.Debug);
      return null;
    }

    Dictionary<string, string?>? result = null;

    // Get important part.
    responseText = responseText.Substring(responseText.IndexOf("<table "));
    // Cuts the text down to the span from the first "<table " up to the end of the last
    // "</table>", so any nested tables stay inside that span.
    responseText = responseText.Substring(0, responseText.LastIndexOf("</table>") + "</table>".Length);

    // Remove things which collide with '/' or '&'.
    responseText = Regex.Replace(responseText, @"\<img [^>]*\>", "");
    responseText = Regex.Replace(responseText, @"\<input [^>]*\>", "", RegexOptions.Multiline);
    responseText = Regex.Replace(responseText, @"\<a [^>]*\>", "", RegexOptions.Multiline);
    responseText = Regex.Replace(responseText, @"\</img[^>]*\>", "", RegexOptions.Multiline);
    responseText = Regex.Replace(responseText, @"\</input[^>]*\>", "", RegexOptions.Multiline);
    responseText = Regex.Replace(responseText, @"\</a[^>]*\>", "", RegexOptions.Multiline);
    // Only these bare ampersand patterns are escaped. Any other unescaped ampersand will still
    // make LoadXml fail below.
    responseText = responseText.Replace(" & ", " &amp; ");
    responseText = responseText.Replace("<b>&Download=1</b>", "<b>&amp;Download=1</b>");
    responseText = responseText.Replace(" P&L ", " P&amp;L ");
    // Each form of br becomes a newline character, so the unclosed HTML form cannot break XML
    // parsing and the line break is kept in the text.
    responseText = responseText.Replace("<br>", "\n");
    responseText = responseText.Replace("<br/>", "\n");
    responseText = responseText.Replace("</br>", "\n");

    var xmlDocument = new System.Xml.XmlDocument();
    try
    {
      // The HTML is parsed as XML. Any markup that is still not well-formed raises XmlException,
      // which is logged at debug level and answered with null.
      xmlDocument.LoadXml(responseText);
    }
    catch (System.Xml.XmlException ex)
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"Could not parse HTML of documentation on '{actionUrl}'. Please report to Exact Online: " + ex, "itgeneor589", LoggingLevel.Debug);
      return null;
    }

    // The XPath requires the root element to be the table with id referencetable, with tr elements
    // as direct children. If the cut-out root table is another table, no rows match and the result
    // stays null.
    var nodes = xmlDocument.SelectNodes("/table[@id=\"referencetable\"]/tr");
    if (nodes is not null)
    {
      foreach (System.Xml.XmlNode subNode in nodes)
      {
        string? columnName = null;
        string? columnDescription = null;
        var tdIndex = 0; // Column zero is empty, but contains a td already.

        // tdIndex counts td children only, so other child nodes do not shift the column positions.
        // Cell 1 holds the column name. The description is the first non-empty cell among cells 4
        // to 6. For example, the cells ["", "Account", a, b, "", "Customer"] give "Account" →
        // "Customer.", because the empty cell 4 leaves the description empty and cell 5 fills it.
        foreach (System.Xml.XmlNode columnNode in subNode.ChildNodes)
        {
          if (columnNode.Name == "td")
          {
            var content = DataUtility.CleanRetrievedString(owner, executionOptions, columnNode.InnerText);

            switch (tdIndex)
            {
              case 1:
                columnName = content;
                break;

              case 4:
              case 5:
              case 6:
                if (string.IsNullOrEmpty(columnDescription))
                {
                  columnDescription = content;

                  if (string.IsNullOrEmpty(columnName))
                  {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Could not parse documentation of '{actionUrl}'. Column name is empty.", "itgeneor590", LoggingLevel.Debug);
                  }
                  else if (!string.IsNullOrEmpty(columnDescription))
                  {
                    // Descriptions are normalised to end with a full stop. For example, "Customer"
                    // becomes "Customer.", while "Customer." stays as it is.
                    if (!columnDescription.EndsWith("."))
                    {
                      columnDescription = columnDescription + ".";
                    }

                    // The dictionary is created only when the first description is found, so a
                    // page that yields no descriptions returns null rather than an empty map.
                    result ??= new Dictionary<string, string?>(1);

                    result.AddOrKeepUntyped(owner, executionOptions, columnName, columnDescription);
                  }
                }

                break;
            }
            tdIndex++;
          }
        }
      }
    }

    // Reaching here with no entries means the page passed every marker check but no row gave a
    // name and a description. That case is logged at warning level instead of debug.
    if (result is null)
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"Could not determine documentation for schema '{schemaName}' and entity '{tableName}' on URL '{actionUrl}' although HTML resembles documentation.", "itgeneor591", LoggingLevel.Warning);
    }

    return result;
  }

  protected override void AddProviderPropertiesToException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, ExecutionStatistics? executionStatistics, Exception ex)
  {
    base.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, executionStatistics, ex);
  }

  /// <summary>
  /// Can this provider open documents?
  /// </summary>
  /// <returns>true if document open is supported and licensed; false otherwise.</returns>
  public bool CanOpenDocuments(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Opening documents depends only on the AllowDmsOpenFile license module. CanOpenTemplates
    // checks the same module.
    return LicenseUtility.IsModuleLicensed(owner, executionOptions, "AllowDmsOpenFile");
  }

  /// <summary>
  /// Can this provider save documents?
  /// </summary>
  /// <returns>true if document save is supported and licensed; false otherwise.</returns>
  public bool CanSaveDocuments(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Saving is gated by its own module, AllowDmsSaveFile, separate from opening.
    return LicenseUtility.IsModuleLicensed(owner, executionOptions, "AllowDmsSaveFile");
  }

  /// <summary>
  /// Gets all basic information of containers for documents: the folders.
  /// </summary>
  /// <returns>The folder information which can be considered basic, so not containing open information etcetera.</returns>
  public IEnumerable<IDmsDocument> GetDocuments(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    // Runs a passthrough SQL query through the manager over the EolDmsDocuments table, with no
    // parameters, and maps each row onto EolDmsDocument.
    return Manager.PassthroughSqlActionTable(owner, executionOptions, sqlExecutionStep, "select * from EolDmsDocuments", new ParameterList(), dataContainerAlias: null, callSafeNameOverrule: null)
      .MapTo<EolDmsDocument>(owner, executionOptions, sqlExecutionStep);
  }

  /// <summary>
  /// Get the document itself.
  /// </summary>
  /// <param name="owner">The owner of the execution.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">Secondary source for fields et all.</param>
  /// <param name="id">The system-wide identification of the document.</param>
  /// <returns>Contents in bytes, null if not found.</returns>
  public byte[] GetDocumentContents(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Guid id)
  {
    var parameters = new ParameterList();
    // The document ID is passed as a guid-typed bind parameter named id, which matches the :id
    // placeholder in the query.
    parameters.Add(owner, executionOptions, "id", "guid", id);

    // SQL coalesce returns AttachmentFromUrl when it is not null and falls back to Attachment
    // otherwise. The scalar result is cast directly to a byte array.
    return (byte[])Manager.PassthroughSqlActionScalar(owner, executionOptions, sqlExecutionStep, "select coalesce(AttachmentFromUrl, Attachment) from DocumentAttachmentFiles where ID = :id", parameters, dataContainerAlias: null, callSafeNameOverrule: null);
  }

  /// <summary>
  /// Can this provider open templates?
  /// </summary>
  /// <returns>Returns true if possible to open templates; false otherwise.</returns>
  public bool CanOpenTemplates(GlobalState owner, ExecutionOptions executionOptions)
  {
    return LicenseUtility.IsModuleLicensed(owner, executionOptions, "AllowDmsOpenFile");
  }

  /// <summary>
  /// Gets all basic information of containers for templates: the folders.
  /// </summary>
  /// <returns>The folder information which can be considered basic, so not containing open information etcetera.</returns>
  public IEnumerable<IDmsTemplate> GetTemplates(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    // Runs the same passthrough query and mapping as GetDocuments, and returns the EolDmsDocument
    // rows as templates.
    return Manager.PassthroughSqlActionTable(owner, executionOptions, sqlExecutionStep, "select * from EolDmsDocuments", new ParameterList(), dataContainerAlias: null, callSafeNameOverrule: null)
      .MapTo<EolDmsDocument>(owner, executionOptions, sqlExecutionStep);
  }
}
