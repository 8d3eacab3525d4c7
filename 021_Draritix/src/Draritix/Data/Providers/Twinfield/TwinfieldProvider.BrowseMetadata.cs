/*
 * Loads Twinfield metadata and summary data through the provider's SOAP ProcessXml machinery, and
 * turns Twinfield error responses into provider errors. Partition codes come from the cached
 * partition list, and one is used to scope each request. GetFinancialPeriodSummaries resolves the
 * transaction summary table, finds four columns by name, runs the generic XML row pipeline and
 * maps every row into a FinancialPeriodSummary, throwing on the first missing or malformed value.
 * RequestBrowseMetadata builds a "browse" read request, posts it, validates and deserializes the
 * SOAP envelope, and turns a reported error message into an SQL exception. The remaining helpers
 * find a code filter that can be pushed down, detect access-denied faults before deferring to the
 * base error handling, and get a service name from its URL.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Soap;

namespace Draritix.Data.Providers.Twinfield
{
  /// <summary>
  /// Twinfield provider for SQL access.
  /// </summary>
  public partial class TwinfieldProvider : SoapWithOAuthProvider
  {
    /// <summary>
    /// Returns the code of the first partition in the cached list's own order, not the smallest
    /// code as GetMinimumPartitionCode does; First() also throws when the partition list is empty.
    /// </summary>
    private string GetFirstPartitionCode(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      // Only the second element of the cached tuple, the partition information, is used here.
      var partitionInfo = GetPartitionsCached(owner, executionOptions, sqlExecutionStep, true, true).Item2;

      if (partitionInfo == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgentfr233", "Missing partition information.");
      }

      // Twinfield is a SaaS application with limited parallelity per user
      return
        partitionInfo
          .Partitions
          .First()
          .Code;
    }

    /// <summary>
    /// Required length of a financial period value; the year part is its first 4 characters and the
    /// period part its last 2, so the character at index 4 is dropped.
    /// </summary>
    private const int FinancialPeriodLength = 7;

    /// <summary>
    /// Retrieves all transactions headers for the specified partition.
    /// </summary>
    /// <param name="owner">User interface</param>
    /// <param name="executionOptions"></param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="sparseArrayPool"></param>
    /// <param name="cacheSettings"></param>
    /// <param name="partitionCode"></param>
    /// <returns></returns>
    private FinancialPeriodSummary[] GetFinancialPeriodSummaries(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      SparseArrayPool sparseArrayPool,
      CacheSettings cacheSettings,
      string partitionCode
    )
    {
      // The summary table must be XML-based, because both the service URL and the XML schema used
      // below come from its XmlObjectDefinition.
      ObjectDefinition tableDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, TransactionSummary);

      XmlObjectDefinition? xmlTableDefinition = tableDefinition as XmlObjectDefinition;

      if (xmlTableDefinition == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgentfr251",
          $"Table '{TransactionSummary}' is not of the expected type.",
          partitionCode: partitionCode
        );
      }

      if (string.IsNullOrEmpty(ApiBaseUrl))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgentfr284",
          "Missing API base URL."
        );
      }

      // Plain concatenation with one slash; neither part is trimmed, so a base URL that ends in
      // "/" gives a double slash.
      var url = ApiBaseUrl + "/" + xmlTableDefinition.ServiceUrl;

      var serviceRequest = new ServiceRequest(
        owner,
        executionOptions,
        url,
        null,
        null,
        partitionCode,
        null,
        true,
        null,
        HttpWorkerConfig.MaxAcceptedUrlLengthDefaulted
      );

      ParameterList parameterList
        = GetParametersAsActionParameters(
           owner, executionOptions, tableDefinition, null);

      // No query object is passed, so the row pipeline gets no filter and fetches every summary
      // row for the partition.
      QueryObject? queryObject = null;

      var providerSharedObjectInstances
        = GetProviderSharedInstanceObjects(owner, executionOptions);

      var schema = GetXmlSchema(owner, executionOptions, sqlExecutionStep, xmlTableDefinition);

      var fields = GetFieldsForCollectionType(owner, executionOptions, sqlExecutionStep, schema, xmlTableDefinition);

      // The column positions are resolved once before the rows are read; each position is an index
      // into every row array, and a missing column stops the call with its own error code.
      if (!fields.FieldsByName.TryGetValue(FinTrsHeadYearPeriodColumn, out XmlDatabaseColumnDefinition? databaseColumnDefinitionYearPeriod))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgentfr252",
          $"Can't determine position of column '{FinTrsHeadYearPeriodColumn}'.",
          partitionCode: partitionCode
        );
      }

      int indexOfFinancialPeriodColumn = databaseColumnDefinitionYearPeriod.Position;

      if (!fields.FieldsByName.TryGetValue(FinTrsHeadCodeColumn, out XmlDatabaseColumnDefinition? databaseColumnDefinitionJournalCode))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgentfr253",
          $"Can't determine position of column '{FinTrsHeadCodeColumn}'.",
          partitionCode: partitionCode
        );
      }

      int indexOfJournalCodeColumn = databaseColumnDefinitionJournalCode.Position;

      if (!fields.FieldsByName.TryGetValue("fin_trs_head_count", out XmlDatabaseColumnDefinition? databaseColumnDefinitionHeaderCount))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgentfr254",
          $"Can't determine position of column 'fin_trs_head_count'.",
          partitionCode: partitionCode
        );
      }

      int indexOfHeaderCountColumn = databaseColumnDefinitionHeaderCount.Position;

      if (!fields.FieldsByName.TryGetValue("fin_trs_line_count", out XmlDatabaseColumnDefinition? databaseColumnDefinitionLineCount))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgentfr255",
          $"Can't determine position of column 'fin_trs_line_count'.",
          partitionCode: partitionCode
        );
      }

      int indexOfLineCountColumn = databaseColumnDefinitionLineCount.Position;

      // Rows are produced by the shared XML pipeline with the partition code as scope; the Select
      // below is lazy, so its checks run only when ToArray is called.
      var rows = this.GetRowsProcessXml(
        owner,
        executionOptions,
        sqlExecutionStep,
        sparseArrayPool,
        serviceRequest,
        xmlTableDefinition,
        partitionCode,
        fields,
        queryObject,
        parameterList,
        providerSharedObjectInstances,
        cacheSettings
      );

      var result =
        rows
          .Select(
            row =>
            {
              // Every row must carry a journal code; an empty or null value aborts the whole
              // result, not just this row.
              var journalCode = (DataBasicUtility.ConvertToString(owner, executionOptions, row[indexOfJournalCodeColumn]));

              if (string.IsNullOrEmpty(journalCode))
              {
                throw new DraritixSystemException(owner, executionOptions, "itgentfr256",
                  $"Journal code missing.",
                  partitionCode: partitionCode
                );
              }

              var financialPeriod = (DataBasicUtility.ConvertToString(owner, executionOptions, row[indexOfFinancialPeriodColumn]));

              if (string.IsNullOrEmpty(financialPeriod))
              {
                throw new DraritixSystemException(owner, executionOptions, "itgentfr257",
                  $"Financial period missing for journal '{journalCode}'.",
                  partitionCode: partitionCode
                );
              }

              // This check guarantees that the Substring calls in the constructor below cannot go
              // out of range.
              if (financialPeriod.Length != FinancialPeriodLength)
              {
                throw new DraritixSystemException(owner, executionOptions, "itgentfr266",
                  $"Financial period length must be {FinancialPeriodLength} for '{financialPeriod}'.",
                  partitionCode: partitionCode
                );
              }

              // ConvertToLong yields null for a missing value, and that is rejected rather than
              // treated as zero.
              var headerCount = 
                DataUtility.ConvertToLong(owner, executionOptions, row[indexOfHeaderCountColumn]);

              if (headerCount == null)
              {
                throw new DraritixSystemException(owner, executionOptions, "itgentfr258",
                  $"Header count missing for financial period '{financialPeriod}' and journal '{journalCode}'.",
                  partitionCode: partitionCode
                );
              }

              var lineCount = 
                DataUtility.ConvertToLong(owner, executionOptions, row[indexOfLineCountColumn]);

              if (lineCount == null)
              {
                throw new DraritixSystemException(owner, executionOptions, "itgentfr259",
                  $"Line count missing for financial period '{financialPeriod}' and journal '{journalCode}'.",
                  partitionCode: partitionCode
                );
              }

              // Passes the full period, then characters 0 to 3 as the year and the characters from
              // index 5 as the period; a value "2024-03" would give "2024" and "03".
              return
                new FinancialPeriodSummary(
                  financialPeriod,
                  financialPeriod.Substring(0, FinancialPeriodLength - 3),
                  financialPeriod.Substring(FinancialPeriodLength - 2),
                  journalCode,
                  headerCount.Value,
                  lineCount.Value
                );
            }
          );

      // Forces evaluation, so the first invalid row throws and no partial array is returned.
      return result.ToArray();
    }

    /// <summary>
    /// Retrieves the lowest partition code.
    /// </summary>
    /// <param name="owner">User interface</param>
    /// <param name="executionOptions"></param>
    /// <param name="sqlExecutionStep"></param>
    /// <returns></returns>
    private string? GetMinimumPartitionCode(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep
    )
    {
      // Returns null when no partition information exists; Min on string codes uses the default
      // string comparer and returns null for an empty list.
      var partitionInfo = GetPartitionsCached(owner, executionOptions, sqlExecutionStep, true, true).Item2;

      if (partitionInfo == null)
      {
        return null;
      }

      return
        partitionInfo
          .Partitions
          .Min(p => p.Code);
    }

    /// <summary>
    /// Fills computed columns into an already populated row: only post-process fields with a
    /// GetValue delegate are evaluated, each writes to its own Position, and all get the same data
    /// array, so a later field can read values written earlier in this loop.
    /// </summary>
    private void ApplyPostProcessFields(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      ServiceRequest serviceRequest,
      XmlObjectDefinition objectDefinition,
      XmlDatabaseColumnDefinitionCollection fields,
      ISparseArray data
    )
    {
      // Generated from other fields.
      foreach (
        var postProcessField
          in
        fields
          .PostProcessFields
          .Where(ppf => ppf.GetValue != null)
      )
      {
        // The delegate is called without an XML source node or field name; its inputs are the row
        // data, the field collections and the request's additional info.
        string? fieldName = null;
        XmlNode? row = null;

        try
        {
          var responseHelper = serviceRequest.AdditionalInfo;

          data[postProcessField.Position]
            = postProcessField.GetValue!(
              owner, executionOptions, sqlExecutionStep, row, objectDefinition,
              fieldName, responseHelper,
              data, fields, postProcessField
            );
        }
        catch (Exception ex)
        {
          // Attaches the field name to the exception under a fixed key, and the bare throw
          // rethrows with the original stack trace.
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-rows-process-getvalue-name", fieldName, logFindingAsError: false);

          throw;
        }
      }
    }

    /// <summary>
    /// Posts a ProcessXml read request of type "browse" for the definition's Topic, scoped to the
    /// request's partition as the office, and returns the deserialized browse element.
    /// </summary>
    private ProcessXml.Browse.browse RequestBrowseMetadata(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      ServiceRequest serviceRequest,
      XmlObjectDefinition objectDefinition,
      QueryObject? queryObject,
      ParameterList parameterList
    )
    {
      if (objectDefinition == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgentfr221",
          "Missing object definition.");
      }

      var dataContainerName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

      // The Topic is escaped with SecurityElement.Escape because it is placed inside element
      // content; the unescaped value is used for the title and the post call.
      var process
        = System.Security.SecurityElement.Escape(objectDefinition.Topic);

      // type : browse
      var sb = new StringBuilder(512);
      // Builds a readable title such as "type=browse, office=X, code=Y" with unescaped values,
      // alongside the XML body.
      var sbe = new StringBuilder(256);

      sb.Append("<ProcessXmlDocument xmlns=\"");
      sb.Append("http://www.twinfield.com/");
      sb.AppendLine("\">");

      sb.AppendLine("<xmlRequest>");

      sb.Append("<read ");
      // readAttributes is inserted verbatim into the opening read tag.
      sb.Append(readAttributes);
      sb.AppendLine(">");

      sb.AppendLine("<type>browse</type>");
      sbe.Append("type=browse");

      // The office element is written only when a partition code is set; otherwise the request
      // carries no office.
      if (!string.IsNullOrEmpty(serviceRequest.PartitionCode))
      {
        var escapedOffic = System.Security.SecurityElement.Escape(serviceRequest.PartitionCode);

        sb.Append("<office>");
        sb.Append(escapedOffic);
        sb.AppendLine("</office>");

        sbe.Append(", office=");
        sbe.Append(serviceRequest.PartitionCode);
      }

      sb.Append("<code>");
      sb.Append(process);
      sb.AppendLine("</code>");
      sbe.Append(", code=");
      sbe.Append(objectDefinition.Topic);

      sb.AppendLine("</read>");

      sb.AppendLine("</xmlRequest>");

      sb.AppendLine("</ProcessXmlDocument>");

      // Despite its name, this variable holds the request XML that is posted below.
      var receivedStream =
        sb.ToString();

      var title = sbe.ToString();

      // Cache settings come from the execution options and IsPublicDataSource and are passed to
      // the post call.
      var cacheTime = HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource);

      ExecutionStatistics executionStatistics;

      // Sent as a "READ" action with authentication; the Accept value prefers application/soap+xml
      // over text/xml (q=0.9), and the execution statistics returned are not used here.
      var responseText =
        PostSoapProcessXml(
          owner, executionOptions, sqlExecutionStep,
          "READ", serviceRequest.ServiceUrl, objectDefinition.Topic,
          receivedStream, objectDefinition, queryObject,
          cacheTime, out executionStatistics, "application/soap+xml, text/xml;q=0.9",
          contentType: null, authenticate: true, false, partitionCode: serviceRequest.PartitionCode,
          method: null,
          parameterList,
          title,
          "browse"
        );

      // An empty response body fails here with code itgentfr167; a response that parses without a
      // browse element fails below with itgentfr168.
      if (string.IsNullOrEmpty(responseText))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgentfr167",
          "Could not retrieve browse metadata.");
      }

      // Validation runs outside the try block, so its failures do not get the response text
      // attached.
      ValidateXmlResponse(owner, executionOptions, responseText, false);

      try
      {
        // The null-conditional chain turns any missing envelope level into a null result.
        var envelope = responseText.FromXml<ProcessXml.Browse.Envelope>(owner, executionOptions, true);
        var result = envelope?.Body?.ProcessXmlDocumentResponse?.ProcessXmlDocumentResult?.browse;

        if (result == null)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgentfr168",
            "Could not retrieve browse metadata.");
        }

        DraritixTrace.WriteLine(owner, executionOptions,
          $"Retrieved metadata on entity '{result.Name}' with short name '{result.ShortName}' to process request on partition '{serviceRequest.PartitionCode}'.",
          "itgentfr105",
          LoggingLevel.Debug,
          dataContainerName: dataContainerName,
          partition: serviceRequest.PartitionCode
        );

        // Only an "error" message type with a non-empty message is thrown, and as an SQL
        // exception; an error type without text returns the result unchanged.
        if (result.msgtype == "error" && !string.IsNullOrEmpty(result.msg))
        {
          throw new DraritixSqlException(owner, executionOptions, "itgentfr175", result.msg
          );
        }

        return result;
      }
      catch (Exception ex)
      {
        // Runs for every failure in the try block, including the exceptions thrown above, and
        // attaches the raw response XML for diagnosis before rethrowing.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-get-browse-metadata-response-xml", responseText, logFindingAsError: false);

        throw;
      }
    }

    /// <summary>
    /// Finds a single code value that can be pushed down to the service. Filters must exist and all
    /// be combined with AND, so an equality on the code column restricts every row. The code column
    /// is the field whose SourcePath matches DimensionCodePath exactly. The first plain equality
    /// filter on it, with no subquery and no equation operation, gives the value. An empty value
    /// gives null, and any further equality filters on the same field are ignored.
    /// </summary>
    private static string? GetCodeFilterValue(GlobalState owner, ExecutionOptions executionOptions, QueryObject? queryObject, XmlDatabaseColumnDefinitionCollection xmlDatabaseColumnDefinitions)
    {
      if (queryObject == null
        || !queryObject.HasAnyFilter
        || !queryObject.AreAllFiltersAnd)
      {
        return null;
      }

      var dimCodeField =
        xmlDatabaseColumnDefinitions
          .Fields
          .FirstOrDefault(f => string.Equals(f.SourcePath, DimensionCodePath, StringComparison.Ordinal));

      if (dimCodeField == null)
      {
        return
          null;
      }

      foreach (var queryObjectFilter in queryObject.GetAllFilters())
      {
        if (queryObjectFilter.CompareOperator == CompareOperator.Equals
          && queryObjectFilter.SubQueryObject == null
          && queryObjectFilter.EquationOperation == EquationOperation.None
        )
        {
          // Field names are compared case-insensitively here, while the SourcePath match above is
          // ordinal.
          if (string.Equals(queryObjectFilter.Field?.Name, dimCodeField.Name, StringComparison.OrdinalIgnoreCase))
          {
            var filterCode = DataBasicUtility.ConvertToString(owner, executionOptions, queryObjectFilter.Value);

            return
              string.IsNullOrEmpty(filterCode)
                ? null
                : filterCode;
          }
        }
      }

      return
        null;
    }

    /// <summary>
    /// Access-denied responses become an "Access denied." OData3Error with code itgentfr316 and
    /// fixed processing flags; every other response is handled by the base implementation.
    /// </summary>
    public override ODataErrorProcessingInstructions GetErrorFromResponseContent(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      string responseText,
      ObjectDefinition? objectDefinition,
      QueryObject? queryObject,
      string? partitionCode,
      HttpWebResponsePayload? httpWebResponse,
      ParameterList parameters,
      string url,
      DateTime occurredUtc)
    {
      if (IsAccessDeniedResponse(responseText))
      {
        var dataContainerName
          = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

        // Logged as a warning with the qualified table name, which is null when no object
        // definition is given.
        DraritixTrace.WriteLine(owner, executionOptions,
          $"Twinfield refuses this connection access to '{dataContainerName}'.",
          "itgentfr316",
          LoggingLevel.Warning,
          dataContainerName: dataContainerName,
          partition: partitionCode
        );

        return
          new ODataErrorProcessingInstructions(
            new OData3Error(owner, executionOptions, "itgentfr316", "Access denied.", null, null, null, occurredUtc, Name, dataContainerName, partitionCode),
            false,
            false,
            true
          );
      }

      return
        base.GetErrorFromResponseContent(owner, executionOptions, sqlExecutionStep, responseText, objectDefinition, queryObject, partitionCode, httpWebResponse, parameters, url, occurredUtc);
    }

    /// <summary>
    /// Uses plain substring checks instead of XML parsing: the text must contain SecurityFaultCode
    /// and the literal AccessDenied code element. Null or empty text gives false.
    /// </summary>
    private static bool IsAccessDeniedResponse(string? responseText)
    {
      if (string.IsNullOrEmpty(responseText))
      {
        return
          false;
      }

      return
        responseText.Contains(SecurityFaultCode)
        && responseText.Contains(@"<Code>AccessDenied</Code>");
    }

    /// <summary>
    /// Returns the last path segment without its ".svc" suffix, so "a/b/Foo.svc" gives "Foo". The
    /// suffix check ignores case. A null URL, a trailing slash or a segment that does not end in
    /// ".svc" throws, so the method never returns null.
    /// </summary>
    private static string? GetServiceNameFromUrl(GlobalState owner, ExecutionOptions executionOptions, string? serviceUrl)
    {
      var lastPartOfUrl = serviceUrl?.Split('/').LastOrDefault();

      if (string.IsNullOrEmpty(lastPartOfUrl) || !lastPartOfUrl.EndsWith(".svc", StringComparison.OrdinalIgnoreCase))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgentfr300",
          $"The URL '{serviceUrl}' is not that of a command-and-query service.");
      }

      // Range slicing removes exactly the four suffix characters, whatever their case.
      return
        lastPartOfUrl[..(lastPartOfUrl.Length - ".svc".Length)];
    }
  }
}
