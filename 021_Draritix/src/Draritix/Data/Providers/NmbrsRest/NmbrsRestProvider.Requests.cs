/*
 * Reads Nmbrs REST data and exposes it as tables, with the company list as selectable partitions.
 * Tables whose definition carries an EntityRequestSpec go from FetchDataOnePartition to ReadRows,
 * and FetchPages fetches their rows, either page by page or from one answer parsed by
 * GetJsonAnswer. GetErrorFromResponseContent turns a refused response into a coded error and tells
 * the caller whether to retry and how long to wait. The filter helpers reduce a query's AND
 * filters to a short list of integers or one lower-bound date. The file-management members all
 * pass through to one FileManagementTree, created on first use and kept in fileTree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
namespace Draritix.Data.Providers.NmbrsRest;
public partial class NmbrsRestProvider
: JsonProviderFromHttpWithOAuthBase,
  IFileManagementProvider
{
  /// <summary>
  /// Asks the rate limiter how long to wait and returns that delay in milliseconds, and registers
  /// this request as a slot use.
  /// </summary>
  protected override double DelayBeforeRequestWhenRequired(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string url,
    string partitionCode,
    ObjectDefinition objectDefinition
  )
  {
    SlotbasedRateLimit rateLimit = GetRateLimiter(owner, executionOptions);
    // The delay is computed before this request's slot is registered, so it depends only on uses
    // registered earlier.
    double delayMs = rateLimit.DelayWhenNecessary(owner, executionOptions, sqlExecutionStep, objectDefinition, partitionCode, true, url);
    // The use is stamped with the time of this call, not with the end of the returned delay.
    rateLimit.RegisterSlotUse(owner, executionOptions, DateTime.UtcNow);
    return delayMs;
  }

  internal CacheSettings CacheSettingsCheapestPossible(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    // Starts from the predefined settings with all user caches disabled and merges them with the
    // execution options as a temporary cache.
    return PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource);
  }

  internal CacheSettings GetCacheSettings(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource);
  }
  /// <summary>
  /// Same as GetCacheSettings, except for employee URLs once the provider is initialized.
  /// </summary>
  internal CacheSettings GetCacheSettingsForUrl(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string url
  )
  {
    CacheSettings baseSettings = GetCacheSettings(owner, executionOptions);

    // The match is ordinal and so case-sensitive: "/employees" matches but "/Employees" does not.
    // Until isInitialized is set, every URL gets the base settings unchanged.
    if (isInitialized && url.Contains("/employees", StringComparison.Ordinal))
    {
      // The first and fourth constructor arguments are forced to false, and every other value is
      // copied from the base settings.
      return new CacheSettings(
        false,
        baseSettings.StoreAnswerInHttpMemoryCache,
        baseSettings.RetrieveFromHttpMemoryCacheMaxAgeSec,
        false,
        baseSettings.StoreAnswerInDiskCache,
        baseSettings.RetrieveFromDiskCacheMaxAgeSec,
        baseSettings.StoreAnswerInDiskCacheMaxAgeSec,
        baseSettings.RequireEncryption,
        baseSettings.UserDiskCacheRootDirectory,
        baseSettings.DiskCachePrefix,
        baseSettings.Compression,
        baseSettings.IsPublicData
      );
    }

    return baseSettings;
  }

  /// <summary>
  /// The parsed JSON answer of a call. An answer without any content or with something that is no JSON is called an error.
  /// </summary>
  internal JsonNode GetJsonAnswer(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string url,
    CacheSettings cacheSettings,
    ObjectDefinition objectDefinition,
    QueryObject queryObject,
    ParameterList parameters,
    string partitionCode,
    string httpVerb = null
  )
  {
    // Requests the URL with JSON as the accepted type and returns the body as text; httpVerb stays
    // null unless the caller passes one.
    string responseContent = HttpWorker.GetInternal(owner, executionOptions, sqlExecutionStep, this, url, null,
      "application/json", objectDefinition, queryObject, partitionCode, cacheSettings, httpVerb, true, false, parameters, null, null, true,
      out ExecutionStatistics callStatistics, out ODataErrorProcessingInstructions _, null, true);

    // A blank answer, whitespace included, is rejected before parsing. Both rejections here share
    // the code itgennrs018 and are marked recoverable, so the request can be retried.
    if (string.IsNullOrWhiteSpace(responseContent))
    {
      throw new ValidationException(owner, executionOptions, "itgennrs018",
        StringifyFormat.FormatSafe(GetTranslation(owner, executionOptions, "fenladex_nrs_answer_empty_par1",
          "Nmbrs answered {0} without content, which a read never does; the answer was lost in between. Try again."), url),
        isRecoverable: true);
    }

    try
    {
      // Only a JsonException becomes the not-JSON error; any other exception from parsing goes to
      // the caller unchanged.
      return JsonDateHelpers.ParseJson(responseContent);
    }
    catch (System.Text.Json.JsonException ex)
    {
      throw new ValidationException(owner, executionOptions, "itgennrs018",
        StringifyFormat.FormatSafe(GetTranslation(owner, executionOptions, "fenladex_nrs_answer_not_json_par2",
          "Nmbrs answered {0} with something that is no JSON, probably a page of a proxy in between ({1}). Try again."),
          url, ex.Message),
        isRecoverable: true);
    }
  }

  /// <summary>
  /// Maps a refusal by Nmbrs, with the code, title, detail and invalid parameters in its body, onto an error and on whether and when the request is
  /// tried again.
  /// </summary>
  public override ODataErrorProcessingInstructions GetErrorFromResponseContent(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string responseText,
    ObjectDefinition objectDefinition,
    QueryObject queryObject,
    string partitionCode,
    HttpWebResponsePayload httpWebResponse,
    ParameterList parameters,
    string url,
    DateTime occurredUtc
  )
  {
    // Without a response the status is 0, which the check below hands to the base class.
    // ParseJsonOrNull gives null for a body that is not JSON, and the 403 branch relies on that.
    int httpStatusCode = (int)(httpWebResponse?.StatusCode ?? 0);
    JsonNode problem = JsonDateHelpers.ParseJsonOrNull(responseText);
    string nmbrsCode = JsonDateHelpers.GetPropertyText(problem, "code");

    /* No status, a server error 500 to 599 or a 401 with another code than 40105 is left to the base. */
    if (httpStatusCode == 0 || httpStatusCode >= 500 || (httpStatusCode == 401 && nmbrsCode != "40105"))
    {
      // Example: a 401 with code 40105 goes on to the 401 branch below, while a 401 with any other
      // code or with no code goes to the base.
      return base.GetErrorFromResponseContent(owner, executionOptions, sqlExecutionStep, responseText, objectDefinition, queryObject,
        partitionCode, httpWebResponse, parameters, url, occurredUtc);
    }

    string title = JsonDateHelpers.GetPropertyText(problem, "title");
    string detail = JsonDateHelpers.GetPropertyText(problem, "detail");
    // Invalid parameters are accepted under either spelling of the key.
    JsonNode invalidParams = problem?["invalidParams"] ?? problem?["invalid-params"];
    // Joins title, detail and the invalid parameters as JSON, skipping empty parts. When all three
    // are empty, the raw body cut to 512 characters is used instead, or an empty string when there
    // is no body.
    string detailText = string.Join(" ", new[] { title, detail, invalidParams?.ToJsonString() }.Where(part => !string.IsNullOrEmpty(part)));
    detailText = string.IsNullOrEmpty(detailText) ? responseText?.CutOutWithEllipsis(512) ?? string.Empty : detailText;

    Dictionary<string, string> responseHeaders = HttpHelperExtended.GetHttpHeadersDictionary(owner, executionOptions, httpWebResponse);
    // The correlation id goes into the message and the trace; "-" stands in the message when the
    // header is absent.
    string correlationId = GetCorrelationId(responseHeaders);

    bool isTemporary = false;
    bool isExplicitSelfRecoverable = false;
    bool isNeverRecoverable = false;
    double backoffMs = 0;
    string errorCode;
    string guidanceEn;

    // The branches are tried in order, so the quota code 42909 must be checked before the general
    // 429. A spent quota is never recoverable and gets no backoff.
    if (httpStatusCode == 429 && nmbrsCode == "42909")
    {
      /* Code 42909: the monthly quota of calls of the subscription key is spent. */
      errorCode = "itgennrs009";
      guidanceEn = GetTranslation(owner, executionOptions, "fenladex_nrs_quota_exceeded",
        "Nmbrs refused the request: the monthly quota of calls of the subscription key is spent. Nothing is tried again; the quota renews at the start of the next period of the subscription, or use an own subscription key with api-subscription-key.");
      isNeverRecoverable = true;
    }
    else if (httpStatusCode == 429)
    {
      /* Over the calls per minute. The header Retry-After states when the request may be tried again. */
      errorCode = "itgennrs007";
      guidanceEn = GetTranslation(owner, executionOptions, "fenladex_nrs_too_many_requests",
        "Nmbrs refused the request: the calls per minute of the subscription key are spent. The request is tried again after a wait.");
      isTemporary = true;
      isExplicitSelfRecoverable = true;
      // Retry-After is turned into milliseconds from now and capped at 65000. Example: a header of
      // 120 seconds gives 120000 ms, which is cut to 65000. A missing or unreadable header gives
      // 30000.
      if (RetryAfterUtility.GetRetryAfterMilliseconds(GetHeaderValue(responseHeaders, "Retry-After"), DateTime.UtcNow) is long retryAfterMs)
      {
        backoffMs = Math.Min(retryAfterMs, 65000.0);
      }
      else
      {
        backoffMs = 30 * 1000.0;
      }
    }
    else if (httpStatusCode == 401)
    {
      // Only a 401 with code 40105 reaches this branch, because other 401s went to the base.
      errorCode = "itgennrs012";
      guidanceEn = GetTranslation(owner, executionOptions, "fenladex_nrs_subscription_key_missing",
        "Nmbrs refused the request because the subscription key is missing or invalid. Fill in the key of your subscription on developer.payroll.nmbrs.com in api-subscription-key, or log on with the app of Draritix.");
      isNeverRecoverable = true;
    }
    else if (httpStatusCode == 403 && problem == null)
    {
      /* No JSON answer of Nmbrs: a proxy in between answered this call. */
      errorCode = "itgennrs013";
      guidanceEn = GetTranslation(owner, executionOptions, "fenladex_nrs_refused_in_between",
        "The request did not reach Nmbrs, or its answer did not come back: a proxy in between answered instead. The request is tried again.");
      isExplicitSelfRecoverable = true;
    }
    else if (httpStatusCode == 403)
    {
      errorCode = "itgennrs008";
      guidanceEn = GetTranslation(owner, executionOptions, "fenladex_nrs_forbidden",
        "Nmbrs refused the request: the consent does not cover this debtor or company, or lacks the scope of this table. Give consent again for the debtor in Nmbrs, with every scope asked for.");
    }
    else if (httpStatusCode == 404 || (httpStatusCode == 400 && IsInvalidRunError(title)))
    {
      errorCode = "itgennrs010";
      guidanceEn = GetTranslation(owner, executionOptions, "fenladex_nrs_not_found",
        "Nmbrs does not know the record, company or debtor asked for.");
    }
    else if (httpStatusCode == 400 && nmbrsCode == FirstProductCode)
    {
      errorCode = "itgennrs031";
      guidanceEn = GetTranslation(owner, executionOptions, "fenladex_nrs_cost_per_hour_unavailable",
        "Nmbrs has no estimate of the cost per hour for this company, for instance because it has no employees or its settings lack what the estimate needs. The company answers no rows.");
    }
    else if (httpStatusCode == 400 && nmbrsCode == SecondProductCode)
    {
      errorCode = "itgennrs033";
      guidanceEn = GetTranslation(owner, executionOptions, "fenladex_nrs_annual_statement_not_visible",
        "Nmbrs has not made the annual statement of this employee visible for this year. The statement answers no row.");
    }
    else if (httpStatusCode == 400 || httpStatusCode == 422)
    {
      // Catches every other 400 and every 422.
      errorCode = "itgennrs011";
      guidanceEn = GetTranslation(owner, executionOptions, "fenladex_nrs_bad_request",
        "Nmbrs refused the request as invalid. Correct the values named by Nmbrs and try again.");
    }
    else
    {
      errorCode = "itgennrs013";
      guidanceEn = GetTranslation(owner, executionOptions, "fenladex_nrs_request_refused", "Nmbrs refused the request.");
    }

    // Example: a 422 without a Nmbrs code and without the header gives "… Nmbrs: <detail> (HTTP
    // 422, X-Correlation-ID -)". When there is a code, ", code …" is added after the status.
    string message = $"{guidanceEn} Nmbrs: {detailText} (HTTP {httpStatusCode}{(nmbrsCode == null ? null : $", code {nmbrsCode}")}, X-Correlation-ID {correlationId ?? "-"})";

    OData4Error odataError = new OData4Error(owner, executionOptions, errorCode, message, null, null, null, occurredUtc: occurredUtc,
      providerName: Name, objectName: objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), partitionCode: partitionCode);

    DraritixTrace.WriteLine(owner, executionOptions, $"Mapped Nmbrs HTTP {httpStatusCode} code {nmbrsCode} to {errorCode}, X-Correlation-ID {correlationId}.", "itgennrs014");

    // Minimum and maximum backoff are set to the same value, so the wait is fixed. That value is
    // zero for every case except a plain 429.
    return new ODataErrorProcessingInstructions(odataError, isTemporary, isExplicitSelfRecoverable, false)
    {
      IsNeverRecoverable = isNeverRecoverable,
      MinimumBackoffTimeMs = backoffMs,
      MaximumBackoffTimeMs = backoffMs
    };
  }

  public override string GetPartitionsLabelSingular(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslation(owner, executionOptions, "fenladex_nrs_company", "Company");
  }

  public override string GetPartitionsLabelPlural(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslation(owner, executionOptions, "fenladex_nrs_companies", "Companies");
  }

  /// <summary>
  /// Companies are the partitions, and more than one can be selected at a time.
  /// </summary>
  public override bool SupportsPartitions => true;

  public override bool SupportsNoSelectedPartitions => false;

  public override bool SupportsMultipleSelectedPartitions => true;

  public override bool IsDataModelStatic => true;

  public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    bool failWhenPartitionListNotAvailable
  )
  {
    // Reports Error with no partition info while the provider is not open, whatever
    // failWhenPartitionListNotAvailable says.
    if (!IsOpened)
    {
      DraritixTrace.WriteLine(owner, executionOptions, "Get partitions uncached not possible since provider not open.", "itgennrs017");
      return (ActionResultStatus.Error, null);
    }

    PartitionCollection partitions = new PartitionCollection(Companies.Count);
    List<string> partitionCodes = new List<string>(Companies.Count);

    // Each entry in Companies is a debtor id, a debtor name and the company's JSON. Companies
    // without a companyId are skipped, so the partitions and the codes array stay aligned.
    foreach ((string debtorId, string debtorName, JsonObject companyData) in Companies)
    {
      string companyId = JsonDateHelpers.GetPropertyText(companyData, "companyId");
      if (companyId == null)
      {
        continue;
      }

      string companyName = JsonDateHelpers.GetPropertyText(companyData, "name") ?? companyId;
      string companyNumber = JsonDateHelpers.GetPropertyText(companyData, "number");
      // Example: debtor "Debtor A", number "12" and name "Payroll" give "Debtor A / 12 Payroll".
      // Without a number this becomes "Debtor A / Payroll". The debtor id replaces a missing
      // debtor name, and companyId replaces a missing company name.
      string displayName = (debtorName ?? debtorId) + " / " + (companyNumber == null ? null : $"{companyNumber} ") + companyName;
      DraritixTrace.WriteLine(owner, executionOptions, $"Register company '{companyId}' as a partition.", "itgennrs016");

      /* A partition is active when it is selected, or when no partitions were selected at all. */
      bool selected = SelectedPartitionCodes == null || Array.IndexOf(SelectedPartitionCodes, companyId) >= 0;

      // Every company partition allows writing and none is selected by default; selection comes
      // only from SelectedPartitionCodes.
      partitions.Add(owner, executionOptions, new Partition(
        owner: owner,
        executionOptions: executionOptions,
        code: companyId,
        shortName: null,
        name: displayName,
        description: displayName + " (" + companyId + ")",
        allowWrite: true,
        isSelected: selected,
        isSelectedByDefault: false
      ));
      partitionCodes.Add(companyId);
    }

    // The codes array holds company ids in the same order as the partitions were added.
    PartitionInfo info = new PartitionInfo(owner, executionOptions, Manager, this, partitions, partitionCodes.ToArray());
    return (ActionResultStatus.Successful, info);
  }

  /// <summary>
  /// Sample statements to be shown in the user interface of the client.
  /// </summary>
  public override IEnumerable<string> GetSampleSqlStatements(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    long? productBasedLimit
  )
  {
    // Latest salary per employee: the inner query finds each employee's most recent salary start
    // date up to today, and the joins fetch that salary row and the employee number.
    yield return
      """
      select eee.employee_basic_info_employee_number
      ,      esy.start_date
      ,      esy.value
      from   ( select sly.employee_id
               ,      max(sly.start_date) start_date
               from   NmbrsRest.Employees.EmployeeSalaries sly
               where  sly.start_date <= sysdate
               group
               by     sly.employee_id
             ) lst
      join   NmbrsRest.Employees.EmployeeSalaries esy
      on     esy.employee_id = lst.employee_id
      and    esy.start_date = lst.start_date
      join   NmbrsRest.Employees.Employees eee
      on     eee.employee_id = esy.employee_id
      """;

    // Employee count per department in each employee's latest period. Year times 100 plus period
    // gives one sortable key, so period 12 of one year ranks below period 1 of the next, as long
    // as periods stay below 100.
    yield return
      """
      select edt.description department
      ,      count(distinct edt.employee_id) employee_count
      from   ( select dpt.employee_id
               ,      max(dpt.period_year * 100 + dpt.period_period) period
               from   NmbrsRest.Employees.EmployeeDepartments dpt
               group
               by     dpt.employee_id
             ) lst
      join   NmbrsRest.Employees.EmployeeDepartments edt
      on     edt.employee_id = lst.employee_id
      and    edt.period_year * 100 + edt.period_period = lst.period
      group
      by     edt.description
      """;

    // Counts the employees of each payroll run of the current year, using the runs table with a
    // table function that takes the run id and year.
    yield return
      """
      select prn.company_id
      ,      prn.period_start
      ,      prn.description
      ,      count(*) employee_count
      from   NmbrsRest.Payroll.PayrollRuns prn
      join   NmbrsRest.Payroll.PayrollRunEmployeesByRun(prn.payroll_run_id, prn.year) pre
      where  prn.year = year(sysdate)
      group
      by     prn.company_id
      ,      prn.period_start
      ,      prn.description
      """;

    // Counts pending leave requests per company name.
    yield return
      """
      select cpy.name company_name
      ,      count(*) pending_leave_request_count
      from   NmbrsRest.Employees.EmployeeLeaveRequests elr
      join   NmbrsRest.Companies.Companies cpy
      on     cpy.company_id = elr.company_id
      where  elr.status = 'pending'
      group
      by     cpy.name
      """;
  }
  /// <summary>
  /// These file-management members pass their arguments to the shared FileManagementTree.
  /// </summary>
  public IReadOnlyList<FileManagementEntry> ListFolder(GlobalState owner, ExecutionOptions executionOptions, string folderPath) => FileManagement.ListFolder(owner, executionOptions, folderPath);

  public byte[] ReadFile(GlobalState owner, ExecutionOptions executionOptions, string filePath, string version, long offset, int length) => FileManagement.ReadFile(owner, executionOptions, filePath, version, offset, length);

  public FileManagementEntry WriteFile(GlobalState owner, ExecutionOptions executionOptions, string filePath, long offset, long size, byte[] data, bool newVersion) => FileManagement.WriteFile(owner, executionOptions, filePath, offset, size, data, newVersion);

  public FileManagementEntry CreateFolder(GlobalState owner, ExecutionOptions executionOptions, string folderPath) => FileManagement.CreateFolder(owner, executionOptions, folderPath);

  public void Delete(GlobalState owner, ExecutionOptions executionOptions, string path) => FileManagement.Delete(owner, executionOptions, path);

  public FileManagementEntry Move(GlobalState owner, ExecutionOptions executionOptions, string sourcePath, string targetPath) => FileManagement.Move(owner, executionOptions, sourcePath, targetPath);

  public FileManagementChanges GetChanges(GlobalState owner, ExecutionOptions executionOptions, string cursor) => FileManagement.GetChanges(owner, executionOptions, cursor);

  /// <summary>
  /// Reads the tree's flag; owner and execution options are not used.
  /// </summary>
  public bool IsReadOnly(GlobalState owner, ExecutionOptions executionOptions) => FileManagement.IsReadOnly;

  /// <summary>
  /// Built on first use with a source that refers back to this provider, then reused from fileTree
  /// by every later call.
  /// </summary>
  private FileManagementTree FileManagement => fileTree ??= new FileManagementTree(new NmbrsFileTreeSource(this));


  /// <summary>
  /// Sends tables whose definition is tagged with an EntityRequestSpec to ReadRows; every other
  /// table uses the base class's generic JSON fetch.
  /// </summary>
  protected override IEnumerable<NamedArray> FetchDataOnePartition(GlobalState owner, ExecutionOptions executionOptions, string serviceUrl, string partitionCode, string basePath, List<JsonWalkInfo> allFieldTypes, ObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection fields, QueryObject queryObject, ParameterList parameters, SqlExecutionStep sqlExecutionStep, string callSafeNameOverrule, HashSet<string> selectFields, NamedArrayPool namedArrayPool)
  {
    EntityRequestSpec tableDefinition = objectDefinition.Tag as EntityRequestSpec;

    if (tableDefinition == null)
    {
      return base.FetchDataOnePartition(owner, executionOptions, serviceUrl, partitionCode, basePath, allFieldTypes, objectDefinition, fields, queryObject, parameters, sqlExecutionStep, callSafeNameOverrule, selectFields, namedArrayPool);
    }

    return ReadRows(owner, executionOptions, sqlExecutionStep, tableDefinition, objectDefinition, queryObject, parameters, partitionCode, allFieldTypes, fields, serviceUrl, selectFields, namedArrayPool);
  }

  /// <summary>
  /// The integer values a filter on the field restricts it to, or a single null when the filters allow any value or too many values.
  /// </summary>
  private static List<int?> GetIntegerFilterValues(
    GlobalState owner,
    ExecutionOptions executionOptions,
    QueryObject queryObject,
    string fieldName
  )
  {
    // A list holding a single null is the "any value" answer, so the caller handles an
    // unrestricted field as one pass without a value.
    List<int?> anyValue = new List<int?> { null };

    // Filters joined by OR cannot narrow the values, so only AND-only filter sets are examined.
    if (queryObject == null || !queryObject.HasAnyFilter || !queryObject.AreAllFiltersAnd)
    {
      return anyValue;
    }

    int? lowerBound = null;
    int? upperBound = null;

    foreach (SimpleFilter filter in queryObject.GetAllFilters())
    {
      if (!string.Equals(filter.Field?.Name, fieldName, StringComparison.OrdinalIgnoreCase))
      {
        continue;
      }

      // An Equals or In filter on the field returns at once. Range filters only set the bounds,
      // and a later range filter overwrites an earlier one.
      switch (filter.CompareOperator)
      {
        case CompareOperator.Equals:
        {
          int? equalValue = ParseNullableInt(owner, executionOptions, filter.Value);
          return equalValue.HasValue ? new List<int?> { equalValue.Value } : anyValue;
        }

        case CompareOperator.In:
        {
          // A string is excluded here even though it is enumerable, because it would otherwise be
          // read character by character.
          if (filter.Value is not IEnumerable inItems || filter.Value is string)
          {
            return anyValue;
          }

          List<int?> inValues = new List<int?>();
          foreach (object inItem in inItems)
          {
            int? inValue = ParseNullableInt(owner, executionOptions, inItem);
            if (!inValue.HasValue)
            {
              return anyValue;
            }

            inValues.Add(inValue.Value);
          }

          // Any item that is not an integer gives any value, and so does an empty list or more
          // than 10 items. The count of 10 is checked before duplicates are removed.
          return inValues.Count > 0 && inValues.Count <= 10 ? inValues.Distinct().ToList() : anyValue;
        }

        case CompareOperator.Between:
          lowerBound = ParseNullableInt(owner, executionOptions, filter.Value);
          upperBound = ParseNullableInt(owner, executionOptions, filter.Value2);
          break;

        case CompareOperator.MoreThanOrEqual:
          lowerBound = ParseNullableInt(owner, executionOptions, filter.Value);
          break;

        case CompareOperator.MoreThan:
          // Strict bounds are made inclusive: more than 5 gives lower bound 6, and less than 10
          // gives upper bound 9. A null parse stays null.
          lowerBound = ParseNullableInt(owner, executionOptions, filter.Value) + 1;
          break;

        case CompareOperator.LessThanOrEqual:
          upperBound = ParseNullableInt(owner, executionOptions, filter.Value);
          break;

        case CompareOperator.LessThan:
          upperBound = ParseNullableInt(owner, executionOptions, filter.Value) - 1;
          break;
      }
    }

    // Both bounds are needed, and the range may span at most 10 values. Example: between 3 and 12
    // gives 3 to 12, while between 3 and 13 or reversed bounds give any value.
    if (lowerBound.HasValue && upperBound.HasValue && upperBound.Value >= lowerBound.Value && upperBound.Value - lowerBound.Value < 10)
    {
      return Enumerable.Range(lowerBound.Value, upperBound.Value - lowerBound.Value + 1).Select(number => (int?)number).ToList();
    }

    return anyValue;
  }

  /// <summary>
  /// The value as an integer, or null when it is no integer.
  /// </summary>
  private static int? ParseNullableInt(
    GlobalState owner,
    ExecutionOptions executionOptions,
    object value
  )
  {
    // The value is turned into invariant text and parsed with integer style, which allows
    // surrounding whitespace and a leading sign. "12.0", null and non-numeric text give null.
    if (!int.TryParse(value == null ? null : DataBasicUtility.ConvertToString(owner, executionOptions, value), NumberStyles.Integer, CultureInfo.InvariantCulture, out int result))
    {
      return null;
    }

    return result;
  }

  /// <summary>
  /// The date of the first lower bound or range filter on the field, or null when there is none.
  /// </summary>
  private static DateTime? GetDateTimeFilterValue(
    GlobalState owner,
    ExecutionOptions executionOptions,
    QueryObject queryObject,
    string fieldName
  )
  {
    // Same AND-only rule as the integer filter: with no filter, or with any OR, there is no date.
    if (queryObject == null || !queryObject.HasAnyFilter || !queryObject.AreAllFiltersAnd)
    {
      return null;
    }

    foreach (SimpleFilter filter in queryObject.GetAllFilters())
    {
      // Only lower bounds count, and a Between filter gives its lower value. The first match wins,
      // and a value that is not already a DateTime, such as date text, is passed over.
      if ((filter.CompareOperator == CompareOperator.MoreThan || filter.CompareOperator == CompareOperator.MoreThanOrEqual || filter.CompareOperator == CompareOperator.Between)
          && string.Equals(filter.Field?.Name, fieldName, StringComparison.OrdinalIgnoreCase)
          && filter.Value is DateTime dateValue)
      {
        return dateValue;
      }
    }

    return null;
  }

  /// <summary>
  /// The rows of a table: page by page when the table is paged, otherwise from a single answer.
  /// </summary>
  private IEnumerable<JsonObject> FetchPages(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityRequestSpec tableDefinition, ObjectDefinition objectDefinition, QueryObject queryObject, string partitionCode, string basePath, string query)
  {
    // Cache settings follow the base path, so the employee rule of GetCacheSettingsForUrl applies
    // to every page as well.
    CacheSettings cacheSettings = GetCacheSettingsForUrl(owner, executionOptions, basePath);

    if (tableDefinition.IsPaged)
    {
      return EnumeratePages(owner, executionOptions, sqlExecutionStep,
        basePath, objectDefinition, queryObject, partitionCode, null, query, cacheSettings);
    }

    // The query is appended after "?" only when it is not null.
    string url = query == null ? basePath : $"{basePath}?{query}";
    JsonNode jsonContent = GetJsonAnswer(owner, executionOptions, sqlExecutionStep,
      url, cacheSettings, objectDefinition, queryObject, null, partitionCode);

    // An object with "error" and no "data" is rejected as recoverable, because it is not a data
    // answer.
    if (jsonContent is JsonObject pageObject && pageObject.ContainsKey("error") && !pageObject.ContainsKey("data"))
    {
      throw new ValidationException(owner, executionOptions, "itgennrs034",
        StringifyFormat.FormatSafe(GetTranslation(owner, executionOptions, "fenladex_nrs_answer_no_page_par1",
          "Nmbrs answered {0} without the data and pagination of a page; the answer probably came from a proxy in between. Try again."), url),
        isRecoverable: true);
    }

    return JsonDateHelpers.GetDataObjects(jsonContent);
  }

  /// <summary>
  /// Builds one row from the columns of the table, taking each value from the answer, its parent or the request values.
  /// </summary>
  private static JsonObject BuildRequestBody(
    EntityRequestSpec tableDefinition,
    JsonObject jobjectAnswer,
    JsonObject jobjectParent,
    Dictionary<string, string> requestValues
  )
  {
    // Every column of the table gets a key in the row, with a JSON null when no value is found.
    JsonObject namedArray = new JsonObject();
    foreach (PathMatcher column in tableDefinition.Segments)
    {
      JsonNode valueNode;
      ColumnKind columnKind = column.Owner;
      // WriteOnly columns are always empty.
      if (columnKind == ColumnKind.WriteOnly)
      {
        valueNode = null;
      }
      else if (column.IsTrailing)
      {
        // A trailing column takes its value from the request values under its first path segment.
        // A missing or null entry leaves the value null.
        valueNode = requestValues.TryGetValue(column.PathSegments[0], out string requestValue) && requestValue != null ? JsonValue.Create(requestValue) : null;
      }
      else
      {
        // An anchored column is looked up in the parent object, and any other column in the answer
        // itself.
        valueNode = JsonDateHelpers.GetNodeByPath(column.IsAnchored ? (JsonNode)jobjectParent : jobjectAnswer, column.PathSegments);

        if (valueNode != null)
        {
          // The default arm deep-clones because a System.Text.Json node can belong to only one
          // parent, and the answer still holds this one. Json objects and arrays become their
          // JSON text, and Timestamp becomes UTC ISO text.
          valueNode = columnKind switch
          {
            ColumnKind.Json when valueNode is not JsonValue => JsonValue.Create(valueNode.ToJsonString()),

            ColumnKind.Timestamp => JsonValue.Create(JsonDateHelpers.ToUtcIsoString(JsonDateHelpers.GetNodeText(valueNode))),

            _ => valueNode.DeepClone()
          };
        }
      }

      // When two columns share a name, the later column's value replaces the earlier one.
      namedArray[column.Name] = valueNode;
    }

    return namedArray;
  }
}
