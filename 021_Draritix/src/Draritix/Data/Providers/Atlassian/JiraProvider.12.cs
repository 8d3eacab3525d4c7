/*
 * Reads Jira data for the "GetMyPermissions" and "GetIssues" tables by building a JQL query,
 * posting it as JSON and paging through the responses; every other table is passed to the base
 * provider. The JQL comes from a table-specific parameter, combined with any equality filters on
 * status, comment or text. Rows are yielded page by page, and paging continues while the posting
 * helper returns a non-empty next URL and any requested row limit has not been reached. Partitions
 * are reported as unsupported, and the partition list is produced locally without calling the
 * service.
 */
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Atlassian
{
  /// <summary>
  /// Implements the provider using the Jira API.
  ///
  /// See https://developer.atlassian.com/cloud/jira/platform/rest/v3/.
  /// </summary>
  public class JiraProvider : AtlassianBaseProvider
  {
    /// <inheritdoc />
    public override string Name => "Jira";

    /// <inheritdoc />
    public override string DisplayName => "Atlassian Jira";

    /// <inheritdoc />
    public override string ShortName => "Jira";

    /// <inheritdoc />
    public override string Abbreviation => "JIRA";

    /// <inheritdoc />
    public override string Description => "Atlassian Jira OData API Provider";

    /// <inheritdoc />
    public override string TechnicalDocumentationURL => "https://developer.atlassian.com/cloud/jira/platform/rest/v3/";

    /// <inheritdoc />
    public override System.Guid DefaultConnectionId => new System.Guid("a95b5ec1-a613-4d8f-a966-6f3641bc2ed3");

    /// <inheritdoc />
    public override System.Guid ApiTokenAuthConnectionId => new System.Guid("aa5ba85f-94c7-4b91-8999-ad5c8de6bef1");

    /// <inheritdoc />
    public override string IconResourceName16 => "Draritix.Data.Providers.Atlassian.Jira.ico.16.png";

    /// <inheritdoc />
    public override string IconResourceName32 => "Draritix.Data.Providers.Atlassian.Jira.ico.32.png";

    /// <inheritdoc />
    public override string GetApiBaseUrlTrimSlash(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition)
    {
      var result = base.GetApiBaseUrlTrimSlash(owner, executionOptions, objectDefinition);
      // Appends the REST API v3 path to whatever base URL the parent class returns, so every
      // request for this provider targets that API version.
      return result + "/rest/api/3";
    }

    /// <inheritdoc />
    protected override string AllScopes => "read:jira-work manage:jira-project manage:jira-configuration read:jira-user " +
                                           "write:jira-work manage:jira-webhook manage:jira-data-provider write:servicedesk-request " +
                                           "manage:servicedesk-customer";

    /// <inheritdoc />
    protected override IEnumerable<NamedArray> FetchDataOnePartition(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string serviceUrl, string partitionCode, string basePath,
      List<JsonWalkInfo> allFieldTypes,
      ODataObjectDefinition objectDefinition,
      JsonDatabaseColumnDefinitionCollection fields,
      QueryObject queryObject,
      ParameterList parameters, string callSafeNameOverrule,
      HashSet<string> selectFields
    )
    {
      // Only these two tables get the JQL search handling; any other table skips this block and is
      // handled by the base implementation at the end of the method.
      if (objectDefinition.TableName == "GetMyPermissions" || objectDefinition.TableName == "GetIssues")
      {
        // Partition use is validated before any query text or request is built.
        var partition =
          ValidatePartitionUse(owner, executionOptions, partitionCode, objectDefinition, queryObject, parameters, true);

        // When a placeholder is defined, the partition code is substituted into the service URL;
        // otherwise the URL is used unchanged.
        var serviceUrlEffective = !string.IsNullOrEmpty(ServiceUrlPartitionPlaceHolder)
          ? serviceUrl.Replace(ServiceUrlPartitionPlaceHolder, partitionCode)
          : serviceUrl;

        var additionalResultInformation = new AdditionalResultInformation();

        // These counters are passed by ref to each page request, so they accumulate across pages;
        // processedCounter is later compared with the requested row count.
        var processedCounter = 0;
        var processedCounterTotal = 0;
        long nrOfRecords = 0;

        string projectFilteredJql;

        if (objectDefinition.TableName == "GetIssues")
        {
          var filterStarred = parameters.GetValueOrDefault<string>(owner, executionOptions, "filter_starred");

          // For example, a filter_starred value of 10000 gives "filter = 10000 ", which is
          // inserted into the JQL without quoting.
          projectFilteredJql = "filter = " + filterStarred + " ";
        }
        else if (objectDefinition.TableName == "GetMyPermissions")
        {
          // The JQL is taken as given from the "jql" parameter and may be empty, in which case
          // only the translated filters are used.
          projectFilteredJql = parameters.GetValueOrDefault<string>(owner, executionOptions, "jql");
        }
        else
        {
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "jira001",
            "Unsupported table '" + objectDefinition.TableName + "'."
          );
        }

        var builderFilters = new System.Text.StringBuilder(256);
        string jqlStatusFiltered;
        string jqlFilters;
        string jqlEscaped;
        byte[] postDataUtf8;

        // Filters are translated only when all of them are combined with AND; for other
        // combinations no clauses are added and only the parameter-based JQL is sent. Fields or
        // operators other than those below are skipped here.
        if (queryObject.AreAllFiltersAnd)
        {
          foreach (var filter in queryObject.GetAllFilters())
          {
            if (filter.Field.Name == "status" &&
                filter.CompareOperator == CompareOperator.Eq)
            {
              builderFilters.Append("status = ");
              // The value is appended as a quoted JQL string, so spaces and operators stay part of
              // the value.
              builderFilters.Append(QuoteJqlValue(filter.Value));
              builderFilters.Append(" and ");

              continue;
            }
            if (filter.Field.Name == "comment" &&
                filter.CompareOperator == CompareOperator.Eq)
            {
              builderFilters.Append("comment = ");
              builderFilters.Append(QuoteJqlValue(filter.Value));
              builderFilters.Append(" and ");

              continue;
            }
            if (filter.Field.Name == "text" &&
                filter.CompareOperator == CompareOperator.Eq)
            {
              builderFilters.Append("text = ");
              builderFilters.Append(QuoteJqlValue(filter.Value));
              builderFilters.Append(" and ");

              continue;
            }
          }
        }

        // Each clause ends in " and ", so the trailing separator is removed from a non-empty result.
        if (builderFilters.Length > 0)
        {
          // For example, "status = \"Done\" and " loses its last five characters and becomes
          // "status = \"Done\"".
          builderFilters.Length -= " and ".Length;
        }
        jqlFilters = builderFilters.ToString();

        // With both parts present, "filter = 10000 " and "status = \"Done\"" give "(filter = 10000
        // ) AND (status = \"Done\")"; if only one is non-empty it is used alone, and if both are
        // empty the JQL is empty.
        if (!string.IsNullOrEmpty(projectFilteredJql) && !string.IsNullOrEmpty(jqlFilters))
        {
          jqlStatusFiltered =
            "("
            + projectFilteredJql
            + ") AND ("
            + jqlFilters
            + ")";
        }
        else
        {
          if (!string.IsNullOrEmpty(projectFilteredJql))
          {
            jqlStatusFiltered = projectFilteredJql;
          }
          else
          {
            jqlStatusFiltered = jqlFilters;
          }
        }

        // The JQL becomes a quoted JSON string literal with escaping, so the quotes and
        // backslashes added by QuoteJqlValue remain valid inside the request body.
        jqlEscaped = Newtonsoft.Json.JsonConvert.ToString(jqlStatusFiltered);

        // Doubled braces are literal braces in string.Format, so the body is {"jql": ...,
        // "maxResults": 500}, with the page size fixed at 500.
        var postData = string.Format("{{\"jql\": {0}, \"maxResults\": {1}}}", jqlEscaped, 500);

        // The unescaped JQL is recorded with the result information, not the JSON-escaped form.
        additionalResultInformation.AddSafe(owner, executionOptions, "jql", jqlStatusFiltered);

        Dictionary<string, string> additionalHttpRequestHeaders = null;

        postDataUtf8 = System.Text.Encoding.UTF8.GetBytes(postData);

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "Request: " + postData
        );

        while (!string.IsNullOrEmpty(serviceUrlEffective))
        {
          var lstFieldTypes = new List<NamedArray>();

          // The return value becomes the next URL to request. The body is passed by ref, so
          // whatever the call leaves in it is what the next iteration sends.
          serviceUrlEffective = PostAndReadDataFromServiceResponse(
            owner, executionOptions, lstFieldTypes, basePath, allFieldTypes, serviceUrlEffective,
            additionalHttpRequestHeaders, ref postDataUtf8, null, partitionCode, objectDefinition, fields,
            queryObject, parameters, ref processedCounterTotal, ref processedCounter, ref nrOfRecords,
            additionalResultInformation, callSafeNameOverrule, true, selectFields, "application/json", false
          );

          foreach (var namedArray in lstFieldTypes)
          {
            yield return namedArray;
          }

          // A NumberOfRows of zero or less means no limit; clearing the URL ends the while loop
          // after the current page has been yielded.
          if (queryObject != null && queryObject.NumberOfRows > 0 && processedCounter >= queryObject.NumberOfRows)
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              string.Format("Stop retrieving since {0} rows were requested and {1} rows have been processed.", queryObject.NumberOfRows, processedCounter)
            );

            serviceUrlEffective = null;
          }
        }

        // Ends the iterator here so the base fallback below never runs for the two handled tables.
        yield break;
      }

      // Fallback for unknown endpoint.
      foreach (var namedArray in base.FetchDataOnePartition(
                 owner, executionOptions, serviceUrl, partitionCode, basePath, allFieldTypes,
                 objectDefinition, fields, queryObject, parameters, callSafeNameOverrule, selectFields
               ))
      {
        yield return namedArray;
      }
    }

    /// <summary>
    /// Wraps a value in double quotes for JQL. A null value becomes an empty string, and
    /// backslashes are doubled before quotes are escaped so the escapes added for quotes are not
    /// doubled again; for example, a"b\c becomes "a\"b\\c".
    /// </summary>
    private static string QuoteJqlValue(object value)
    {
      var text = System.Convert.ToString(value) ?? string.Empty;
      return "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
    }

    /// <inheritdoc />
    public override bool SupportsPartitions => false;

    /// <inheritdoc />
    public override bool SupportsNoSelectedPartitions => false;

    /// <inheritdoc />
    public override bool SupportsMultipleSelectedPartitions => false;

    /// <inheritdoc />
#pragma warning disable CS1591
    protected override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(GlobalState owner, ExecutionOptions executionOptions, bool failWhenPartitionListNotAvailable)
    {
      // Because partitions are not supported, this reports success without querying the service.
      return (ActionResultStatus.Success, new PartitionInfo(owner, executionOptions, Manager, this, null));
    }
  }
}
