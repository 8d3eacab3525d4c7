/*
 * Counts the rows of a Twinfield object for a single COUNT(*) by reading the total that a finder
 * search or a processxml browse states, so no rows need to be fetched. Filters on the partition
 * code pick which companies are asked, one request per company, and the stated totals are added
 * up. A request that cannot be answered this way goes to the base aggregate implementation. The
 * private helpers decide whether browse filters can narrow such a count, read the totals out of
 * the answers, and build and post the finder's Search envelope, logging in again when the session
 * has expired.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using Draritix.Basics;
using Draritix.Data.Providers.Soap;

namespace Draritix.Data.Providers.Twinfield;

/// <summary>
///     Provides the SOAP interface for the Twinfield API, see
///     https://webservices.twinfield.com/#processxml-get-schemas.
/// </summary>
public partial class TwinfieldProvider
  : SoapWithOAuthProvider
{
  /// <summary>
  /// Takes the shortcut only for one COUNT(*) with no column, no parameters, 'and'-joined filters,
  /// and a finder or suitable processxml object with a topic. It then asks each selected company
  /// for its stated total and returns the sum as a one-element array holding a long. Every check
  /// that fails hands the same arguments to the base implementation, apart from a missing API base
  /// URL for a browse, which throws.
  /// </summary>
  protected override (ActionResultStatus, object[]) FetchAggregatesInternal(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    EntityFieldCollection entityFields,
    QueryObject? queryObject,
    ParameterList? parameters,
    AggregateRequest[] aggregateRequests)
  {
    // A null array is replaced by an empty one, so the base implementation is never handed null.
    if (aggregateRequests is null
      || aggregateRequests.Length != 1)
    {
      return base.FetchAggregatesInternal(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, aggregateRequests ?? Array.Empty<AggregateRequest>());
    }

    // COUNT(column) leaves out rows where the column is null, which a stated total cannot show, so
    // only COUNT(*) is taken here.
    if (aggregateRequests[0].Function != AggregateFunction.Count
      || aggregateRequests[0].Column is not null)
    {
      return base.FetchAggregatesInternal(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, aggregateRequests);
    }

    bool hasFilters = (queryObject?.FilterCount ?? 0) > 0;
    // Stays null while no partition-code filter has been seen, which means every selected company
    // is counted.
    HashSet<string>? partitionCodesToCount = null;
    // Set when any filter is on a column other than the partition code. The finder cannot apply
    // such a filter, so it blocks the finder path later on.
    bool filterWentBeyond = false;

    if (hasFilters && queryObject is not null)
    {
      // Filters joined by 'or' cannot be split into a set of companies and other filters, so they
      // go to the base implementation.
      if (!queryObject.AreAllFiltersAnd)
      {
        return base.FetchAggregatesInternal(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, aggregateRequests);
      }

      // Each filter on the partition code narrows the set of companies. For example, code IN
      // ('A','B') together with code = 'B' leaves {B}.
      foreach (SimpleFilter filter in queryObject.GetAllFilters())
      {
        if (filter.Field is not null
          && SqlUtility.ColumnNameComparer.Equals(filter.Field.Name, PartitionCodeColumnName))
        {
          HashSet<string>? selectedCodes = GetPartitionCodes(filter);

          // A filter on the company that is not an '=' or an IN on strings cannot be turned into a
          // set of codes.
          if (selectedCodes is null)
          {
            return base.FetchAggregatesInternal(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, aggregateRequests);
          }

          if (partitionCodesToCount is null)
          {
            partitionCodesToCount = selectedCodes;
          }
          else
          {
            // The sets are combined by intersection, because the filters are joined by 'and'. The
            // first set is a fresh one from GetPartitionCodes, so changing it in place affects
            // nothing else.
            partitionCodesToCount.IntersectWith(selectedCodes);
          }
        }
        else
        {
          filterWentBeyond = true;
        }
      }
    }

    if (parameters is not null
      && parameters.Count > 0)
    {
      return base.FetchAggregatesInternal(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, aggregateRequests);
    }

    // The qualified name is used for the metadata lookup, the trace line and the data attached to
    // a failure.
    string fullQualifiedName = entityFields.GetFullQualifiedName(owner, executionOptions);

    try
    {
      DataContainerMetadata dataContainerMetadata = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);
      ObjectDefinition objectDefinition = dataContainerMetadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fullQualifiedName);

      // Both the finder search type and the browse need the topic, so an object without one cannot
      // be counted here.
      if (objectDefinition is not XmlObjectDefinition xmlObjectDefinition
        || string.IsNullOrEmpty(xmlObjectDefinition.Topic))
      {
        return base.FetchAggregatesInternal(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, aggregateRequests);
      }

      bool isFinder = string.Equals(xmlObjectDefinition.ServiceUrl, "webservices/finder.asmx", StringComparison.OrdinalIgnoreCase);

      // Processxml objects of the ActiveAnalysis, Settings and Dimensions schemas are not counted
      // through a browse.
      bool isBrowse = string.Equals(xmlObjectDefinition.ServiceUrl, "webservices/processxml.asmx", StringComparison.OrdinalIgnoreCase)
        && xmlObjectDefinition.SchemaName != "ActiveAnalysis"
        && xmlObjectDefinition.SchemaName != "Settings"
        && xmlObjectDefinition.SchemaName != "Dimensions";

      if (!isFinder && !isBrowse)
      {
        return base.FetchAggregatesInternal(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, aggregateRequests);
      }

      // The finder states one total per search: filters other than on the company cannot be counted with it.
      if (isFinder && filterWentBeyond)
      {
        return base.FetchAggregatesInternal(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, aggregateRequests);
      }

      // A filter on the company cannot be applied by choosing companies when the object does not
      // belong to a company.
      if (partitionCodesToCount is not null
        && !objectDefinition.IsPartitionSpecific)
      {
        return base.FetchAggregatesInternal(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, aggregateRequests);
      }

      // The browse URL is built from ApiBaseUrl. Without it the call fails with an error rather
      // than falling back.
      if (isBrowse
        && string.IsNullOrEmpty(ApiBaseUrl))
      {
        throw new DraritixSystemException(
          owner, executionOptions, "itgentfr284", "Missing API base URL.");
      }

      // Holds one entry per request to make. A null entry means a single request made without any
      // company.
      List<string?> partitionCodesToIterate = new(1);
      SharedResultSetObjects sharedResultSetObjects = new(owner, executionOptions, "FetchAggregates", Manager.ShareStrings, Manager.ShareByteArrays, Manager.CompressSparseArrays);
      CacheSettings cacheSettings = HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource);

      if (objectDefinition.IsPartitionSpecific)
      {
        PartitionInfo partitionInfo = base.GetPartitionInfo(owner, executionOptions, sqlExecutionStep, false);

        if (partitionInfo?.Partitions is null)
        {
          return base.FetchAggregatesInternal(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, aggregateRequests);
        }

        // Keeps the selected companies whose code is in the filter set. With companies A, B and C
        // selected and a filter {B, D}, only B is asked; D is not selected, so it adds nothing.
        // When a filter exists, a company with a null code is dropped.
        foreach (Partition partition in partitionInfo.SelectedPartitions)
        {
          if (partitionCodesToCount is null
            || (partition.Code is not null
            && partitionCodesToCount.Contains(partition.Code)))
          {
            partitionCodesToIterate.Add(partition.Code);
          }
        }

        if (partitionCodesToIterate.Count == 0)
        {
          // Every partition selected has been set aside by the filter: nothing to count.
          return (ActionResultStatus.Successful, new object[] { 0L });
        }
      }
      else
      {
        // An object that does not belong to a company is asked once, without a partition.
        partitionCodesToIterate.Add(null);
      }

      long totalRows = 0;

      foreach (string? partitionCode in partitionCodesToIterate)
      {
        if (isFinder)
        {
          // Asks for a window of one row starting at row 1. The count comes from the total that
          // the answer states, not from the rows it returns.
          string? resultXml = PostSoapFinder(
              owner,
              executionOptions,
              sqlExecutionStep,
              "READ",
              xmlObjectDefinition.ServiceUrl,
              xmlObjectDefinition.Topic,
              hasFilters ? null : queryObject, // Alleen gebruiken als er nog geen aanzet naar filters is gemaakt.
              null,
              objectDefinition,
              sharedResultSetObjects,
              cacheSettings,
              1,
              1,
              out ExecutionStatistics executionStatistics,
              "application/soap+xml, text/xml;q=0.9",
              null,
              true,
              partition: partitionCode);

          // The answer is validated before its total is read, so an error answer is not taken as a
          // count.
          ValidateXmlResponse(owner, executionOptions, resultXml, true);

          long partitionRows = ParseFinderTotalRows(owner, executionOptions, resultXml);
          IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, Math.Min(1, partitionRows));

          totalRows += partitionRows;

          continue;
        }

        // The endpoint is ApiBaseUrl and the object's service URL joined by a slash, sent for this
        // company.
        ServiceRequest request = new ServiceRequest(
          owner,
          executionOptions,
          ApiBaseUrl + "/" + xmlObjectDefinition.ServiceUrl,
          null,
          null,
          partitionCode,
          null,
          true,
          null,
          HttpWorkerConfig.MaxAcceptedUrlLengthDefaulted);

        // Records whether any browse answer was invalid. It is checked after all of this company's
        // answers have been read.
        BrowseRowSink browseAnswerState = new();

        // GetRows can yield several answers for one company. The total stated in each one is added
        // to the sum. The query object is passed only when filters exist, so the browse can apply
        // them.
        foreach ((string browseResult, ExecutionStatistics browseStatistics) in GetRows(
          owner,
          executionOptions,
          sqlExecutionStep,
          null,
          request,
          cacheSettings,
          xmlObjectDefinition,
          hasFilters
            ? queryObject
            : null,
          null,
          true,
          browseAnswerState))
        {
          long browseRows = ParseBrowseRowCount(
            owner,
            executionOptions,
            browseResult,
            fullQualifiedName,
            partitionCode);

          IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, browseStatistics, browseRows);

          totalRows += browseRows;
        }

        // Once a browse did not answer validly, no sum is given out.
        if (browseAnswerState.InvalidAnswer != null)
        {
          return base.FetchAggregatesInternal(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, aggregateRequests);
        }
      }

      // The trace reports the sum, the source and how many companies were asked.
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Counted {totalRows:N0} rows of '{fullQualifiedName}' from what {(isFinder ? "the finder" : "the browse")} states over {partitionCodesToIterate.Count:N0} companies, without retrieving them.",
        "itgentfr308",
        LoggingLevel.Debug,
        fullQualifiedObjectName: fullQualifiedName,
        value: totalRows);

      return (ActionResultStatus.Successful, new object[] { totalRows });
    }
    catch (Exception ex)
    {
      // Tags the failure with the table that was being counted, then rethrows it with the original
      // stack trace.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-count-table", fullQualifiedName);

      throw;
    }
  }

  /// <summary>
  /// Turns a partition-code filter into a set of codes, compared ordinally and so case-sensitively;
  /// duplicate codes collapse into one. '=' on a string gives a set of one code. An IN whose items
  /// are all strings gives all of them. Any other operator or value gives null. An empty IN list
  /// gives an empty set, which excludes every company, so the caller returns a count of 0.
  /// </summary>
  private static HashSet<string>? GetPartitionCodes(
    SimpleFilter simpleFilter)
  {
    CompareOperator compareOperator = simpleFilter.CompareOperator;

    if (compareOperator == CompareOperator.Equals
      && simpleFilter.Value is string singlePartitionCode)
    {
      return new HashSet<string>(StringComparer.Ordinal)
      {
        singlePartitionCode
      };
    }

    if (compareOperator == CompareOperator.In
      && simpleFilter.Value is IEnumerable partitionCodes
      && partitionCodes is not string)
    {
      HashSet<string> selectedPartitionCodes = new(StringComparer.Ordinal);

      foreach (object itemObject in partitionCodes)
      {
        if (itemObject is not string itemString)
        {
          // Not all partition codes are strings: not directly pushable to a query for each item.
          return null;
        }

        selectedPartitionCodes.Add(itemString);
      }

      return selectedPartitionCodes;
    }

    return null;
  }

  /// <summary>
  ///   Why a count of the rows of a browse cannot be narrowed to the ones the filters select,
  ///   or <c>null</c> if it can.
  /// </summary>
  private string? GetCountBlockReason(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    XmlObjectDefinition xmlObjectDefinition,
    string partitionCode,
    bool isSingleAndAndFilter,
    bool browseHasBeenGroupedForPerform,
    bool doFirstFetch,
    bool browseHasHorizontalValues,
    Draritix.Data.Providers.Twinfield.ProcessXml.Browse.browseColumnsColumn[]? columns,
    Dictionary<string, SimpleFilter[]> filtersPerColumn,
    Dictionary<string, DatabaseColumn> databaseColumns,
    (string, string, string)[] buckets)
  {
    // The checks run in order and the first reason found is returned, so a caller sees one reason
    // even when several apply.
    if (!isSingleAndAndFilter)
    {
      return "the filters are not all joined by 'and'.";
    }

    if (browseHasBeenGroupedForPerform)
    {
      return "the browse groups and sums, so a filter changes what is added together.";
    }

    if (columns is null)
    {
      return "the browse has no definition of columns.";
    }

    StringComparer columnNameComparer = SqlUtility.ColumnNameComparer;

    // The year, period and year/period filters are kept apart here, because after the loop they
    // are judged together rather than column by column.
    SimpleFilter[]? yearFilters = filtersPerColumn.TryGetValueOrDefault("fin_trs_head_year");
    SimpleFilter[]? periodFilters = filtersPerColumn.TryGetValueOrDefault(FinTrsHeadPeriodColumn);
    SimpleFilter[]? yearPeriodFilters = filtersPerColumn.TryGetValueOrDefault(FinTrsHeadYearPeriodColumn);

    // Every filtered column apart from the partition code must carry exactly one filter that the
    // browse can apply without widening it.
    foreach (KeyValuePair<string, SimpleFilter[]> filterForColumn in filtersPerColumn)
    {
      string fieldName = filterForColumn.Key;

      if (columnNameComparer.Equals(fieldName, PartitionCodeColumnName))
      {
        // Filtering on partitions has already been handled at partition selection level.
        continue;
      }

      SimpleFilter[] simpleFilters = filterForColumn.Value;

      if (simpleFilters.Length != 1)
      {
        // Twinfield applies one filter per column.
        return $"column '{fieldName}' carries {simpleFilters.Length:N0} filters, and Twinfield applies one per column.";
      }

      SimpleFilter simpleFilter = simpleFilters[0];

      Draritix.Data.Providers.Twinfield.ProcessXml.Browse.browseColumnsColumn? column;

      // When doFirstFetch is set, the year, period and year/period columns skip the checks against
      // the browse columns and are judged only by the joint rules after the loop.
      if (!doFirstFetch
        || !(
          columnNameComparer.Equals(fieldName, "fin_trs_head_year")
          || columnNameComparer.Equals(fieldName, FinTrsHeadPeriodColumn)
          || columnNameComparer.Equals(fieldName, FinTrsHeadYearPeriodColumn)))
      {
        // Browse field names are matched with their dots replaced by underscores, so a browse
        // field "fin.trs.head.year" matches the column "fin_trs_head_year".
        column = columns.FirstOrDefault(cl => !string.IsNullOrEmpty(cl.FieldName) && columnNameComparer.Equals(cl.FieldName.Replace(".", "_"), fieldName));

        if (column is null
          || string.IsNullOrEmpty(column.FieldName))
        {
          return $"column '{fieldName}' is not a column of the browse.";
        }

        // A browse column that does not ask for a filter cannot take one, so a filter on it would
        // be lost and the count would include unselected rows.
        if (!column.Ask)
        {
          return $"the browse does not ask for a filter on '{fieldName}'.";
        }

        if (column.FilterOperator != "equal"
          && column.FilterOperator != "between")
        {
          return $"the browse filters '{fieldName}' with operator '{column.FilterOperator}'.";
        }

        if (column.FieldName == FinTrsHeadBankTypeField
          || column.FieldName == FinTrsHeadBalanceRegimePromptField
          || (doFirstFetch && column.FieldName == FinTrsHeadCodeField)
          && buckets.Any(b => !string.IsNullOrEmpty(b.Item3)))
        {
          return $"the driver replaces the filter on '{fieldName}' with one of its own.";
        }

        // A column needs an XML column definition without GetValue. A value computed by the driver
        // is not something Twinfield can filter on.
        if (databaseColumns.TryGetValueOrDefault(column.FieldName) is not XmlDatabaseColumnDefinition columnDefinition
          || columnDefinition.GetValue is not null)
        {
          return $"the value of '{fieldName}' is filled by the driver rather than taken from the answer.";
        }

        // Passes the set of values counted exactly for this field, or null when the field has
        // none.
        string? noConsequence = GetWideningReason(column.FilterOperator, fieldValuesCountedExactly.TryGetValueOrDefault(column.FieldName), simpleFilter);

        if (noConsequence is not null)
        {
          return $"the filter on '{fieldName}' {noConsequence}";
        }

        // Writes the filter XML only to learn whether it can be written. The XML itself is
        // discarded.
        if (!BuildFilterXml(
          owner,
          executionOptions,
          sqlExecutionStep,
          xmlObjectDefinition,
          partitionCode,
          column,
          columnDefinition,
          simpleFilter.CompareOperator,
          simpleFilter.Value,
          simpleFilter.Value2,
          out _))
        {
          return $"the filter on '{fieldName}' cannot be written for the browse.";
        }
      }
    }

    // The joint rules apply as soon as any of the year, period or year/period columns is filtered.
    if (yearFilters is not null
      || periodFilters is not null
      || yearPeriodFilters is not null)
    {
      if (!browseHasHorizontalValues)
      {
        return "a filter on year or period selects nothing on a browse that is not divided by period.";
      }

      if (yearPeriodFilters is not null
        && (yearFilters is not null || periodFilters is not null))
      {
        return "year/period is filtered together with year or period, and only year/period selects the periods then.";
      }

      // A year/period filter passes only as '=' or 'between' on values that IsYearPeriodValue
      // accepts, with both bounds checked for 'between'.
      if (yearPeriodFilters is not null)
      {
        SimpleFilter yearPeriodFilter = yearPeriodFilters[0];

        if (!(yearPeriodFilter.CompareOperator == CompareOperator.Equals && IsYearPeriodValue(yearPeriodFilter.Value))
          && !(yearPeriodFilter.CompareOperator == CompareOperator.Between && IsYearPeriodValue(yearPeriodFilter.Value) && IsYearPeriodValue(yearPeriodFilter.Value2)))
        {
          return "the filter on year/period is not an '=' or 'between' on values written as year/period.";
        }
      }

      if (yearFilters is not null)
      {
        SimpleFilter yearFilter = yearFilters[0];

        // With a period filter present, the year must be a single value. A range of years with a
        // period would also take in every period between the two edges.
        if (yearFilter.CompareOperator == CompareOperator.Between
          && periodFilters is not null)
        {
          return "a range of years together with a period selects every period between the first and the last.";
        }

        if (!HasAllowedOperator(yearFilter, CompareOperator.Equals, CompareOperator.Between))
        {
          return "the filter on year is not an '=' or 'between' on whole numbers.";
        }
      }

      // A period filter needs one year given by '='. For example, year '=' one value with period
      // between 3 and 5 passes, but a period filter with no year filter is refused.
      if (periodFilters is not null
        && (yearFilters is null
        || yearFilters[0].CompareOperator != CompareOperator.Equals))
      {
        return "a period without one year selects that period of several years, and the periods between them with it.";
      }

      if (periodFilters is not null
        && !HasAllowedOperator(periodFilters[0], CompareOperator.Equals, CompareOperator.Between))
      {
        return "the filter on period is not an '=' or 'between' on whole numbers.";
      }
    }

    // Null means every filter can be left to the browse and the stated total can be trusted.
    return null;
  }

  /// <summary>
  ///   Indicates whether a filter uses one of the allowed operators with whole values on every edge it uses.
  /// </summary>
  private static bool HasAllowedOperator(
    SimpleFilter simpleFilter,
    params CompareOperator[] allowedOperators)
  {
    // Fails on an operator that is not allowed or a null value. For 'between', IsWholeIntValue
    // must accept both Value and Value2.
    if (!allowedOperators.Contains(simpleFilter.CompareOperator)
      || simpleFilter.Value is null)
    {
      return false;
    }

    return IsWholeIntValue(simpleFilter.Value)
      && (simpleFilter.CompareOperator != CompareOperator.Between
      || IsWholeIntValue(simpleFilter.Value2));
  }

  /// <summary>
  ///   Why a filter written for a column of a browse can give a row that does not comply with the filter,
  ///   or <c>null</c> if it cannot.
  /// </summary>
  private static string? GetWideningReason(
    string filterOperator,
    HashSet<string>? valuesCountedExactly,
    SimpleFilter filter)
  {
    // '=' passes when the value is exactly counted or IsOrdinalIgnoreCaseText accepts it.
    // 'between' needs a browse operator of "between" and either two text bounds or one exactly
    // counted value given as both bounds. '>=' needs "between" and a text lower bound. Every other
    // case falls to the message at the end.
    switch (filter.CompareOperator)
    {
      case CompareOperator.Equals:
        {
          object? onlyValue = filter.Value;

          if (IsExactlyCountedValue(onlyValue, valuesCountedExactly)
            || IsOrdinalIgnoreCaseText(onlyValue))
          {
            return null;
          }

          return "compares with a value that Twinfield might read otherwise.";
        }

      case CompareOperator.Between:
        if (filterOperator == "between")
        {
          object? lowerBound = filter.Value;
          object? upperBound = filter.Value2;

          if ((IsOrdinalIgnoreCaseText(lowerBound) && IsOrdinalIgnoreCaseText(upperBound))
            || (IsExactlyCountedValue(lowerBound, valuesCountedExactly)
            && string.Equals((string)lowerBound!, upperBound as string, StringComparison.Ordinal)))
          {
            return null;
          }

          return "is a range Twinfield might order otherwise.";
        }

        // A range on a browse column whose operator is "equal" cannot be passed on, so it ends at
        // the message at the end.
        break;

      case CompareOperator.MoreThanOrEqual:
        if (filterOperator == "between")
        {
          if (IsOrdinalIgnoreCaseText(filter.Value))
          {
            return null;
          }

          return "is a lower bound Twinfield might order otherwise.";
        }

        break;
    }

    // Reached for operators such as '<', 'like' or '<>', and for ranges or lower bounds on columns
    // that only take "equal".
    return $"uses '{filter.CompareOperator}', which reaches Twinfield widened or not at all.";
  }

  /// <summary>
  ///   The number of rows a processxml browse answer states it holds.
  /// </summary>
  private static long ParseBrowseRowCount(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string answer,
    string fullQualifiedName,
    string? partitionCode)
  {
    // An empty answer counts as 0 rows. Otherwise the reader moves forward to the first browse
    // element: an error message type throws, the total attribute is returned as a long, and if the
    // total is missing or the element is absent it throws.
    if (string.IsNullOrEmpty(answer))
    {
      return 0;
    }

    using (StringReader stringReader = new(answer))
    using (XmlReader xmlReader = XmlReader.Create(stringReader))
    {
      while (xmlReader.Read())
      {
        // Only the first browse element is read. The method returns or throws there, so later
        // elements are never looked at.
        if (xmlReader.NodeType == XmlNodeType.Element
          && xmlReader.Name == "browse")
        {
          string? messageType = xmlReader.GetAttribute("msgtype");
          string? message = xmlReader.GetAttribute("msg");

          if (messageType == "error")
          {
            throw new DraritixSystemException(
              owner, executionOptions, "itgentfr321", $"Twinfield refused the browse of '{fullQualifiedName}' the rows of which were to be counted: {message}", null, null, fullQualifiedName, null, false, null, false, null, partitionCode);
          }

          string? total = xmlReader.GetAttribute("total");
          long? totalRows = DataUtility.ConvertToLong(owner, executionOptions, total);

          // A total that cannot be converted to a number is treated like a missing one, because a
          // count of 0 would wrongly claim the table is empty.
          if (!totalRows.HasValue)
          {
            throw new DraritixSystemException(
              owner, executionOptions, "itgentfr321", $"The browse answer of '{fullQualifiedName}' does not state how many rows it holds.", null, null, fullQualifiedName, null, false, null, false, null, partitionCode);
          }

          return totalRows.Value;
        }
      }
    }

    throw new DraritixSystemException(
      owner, executionOptions, "itgentfr321", $"The browse answer of '{fullQualifiedName}' holds no browse element to take the number of rows from.", null, null, fullQualifiedName, null, false, null, false, null, partitionCode);
  }

  /// <summary>
  ///   The total number of rows a finder answer states.
  /// </summary>
  private static long ParseFinderTotalRows(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string? resultXml)
  {
    // An empty answer counts as 0 rows. Otherwise the SOAP envelope is deserialized, and a missing
    // body, search response or data element also gives 0.
    if (string.IsNullOrEmpty(resultXml))
    {
      return 0;
    }

    XmlSerializer serializer = XmlSerializerUtility.GetSerializer(typeof(Draritix.Data.Providers.Twinfield.Finder.Envelope));

    using (StringReader stringReader = new(resultXml))
    using (XmlReader xmlReader = XmlReader.Create(stringReader))
    {
      if (serializer.Deserialize(xmlReader) is not Draritix.Data.Providers.Twinfield.Finder.Envelope envelope)
      {
        throw new DraritixSystemException(
          owner, executionOptions, "itgentfr309", "The finder answered something other than an envelope.");
      }

      return envelope.Body?.SearchResponse?.data?.TotalRows ?? 0;
    }
  }

  /// <summary>
  ///   The search pattern for the finder taken from a single filter on the code, or
  ///   <c>null</c> if none is given.
  /// </summary>
  private static string? GetSearchPatternFromFilter(
    GlobalState owner,
    ExecutionOptions executionOptions,
    QueryObject? queryObject)
  {
    // Builds a finder pattern from the only filter on the code among 'and'-joined filters. '='
    // passes the value unchanged, and LIKE maps the SQL wildcards to the finder's, so 'INV%'
    // becomes "INV*" and 'A_1' becomes "A?1". A value that already holds '*' or '?' gives null,
    // because the finder would read those as wildcards.
    if (queryObject is not null
      && queryObject.AreAllFiltersAnd)
    {
      SimpleFilter[] invoiceFilters = queryObject.GetAllFilters()
        .Where(f => f.Field is not null && string.Equals(f.Field.Name, CodeKey, StringComparison.OrdinalIgnoreCase))
        .ToArray();

      // With no filter on the code, or with two, no single pattern stands for the selection.
      if (invoiceFilters.Length != 1)
      {
        return null;
      }

      SimpleFilter invoiceFilter = invoiceFilters[0];

      if (invoiceFilter.Value is not string invoiceNumberString
        || string.IsNullOrEmpty(invoiceNumberString))
      {
        return null;
      }

      if (invoiceNumberString.Contains('*') || invoiceNumberString.Contains('?'))
      {
        return null;
      }

      switch (invoiceFilter.CompareOperator)
      {
        case CompareOperator.Equals:
          return invoiceNumberString;
        case CompareOperator.Like:
          return invoiceNumberString.Replace('%', '*').Replace('_', '?');
        default:
          return null;
      }
    }

    return null;
  }

  /// <summary>
  ///   Executes a post to the Twinfield SOAP finder webservice.
  /// </summary>
  /// <returns>
  ///   Selected rows.
  /// </returns>
  private string? PostSoapFinder(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string sessionIOAction,
    string serviceUrl,
    string topic,
    QueryObject? queryObject,
    ParameterList? parameterList,
    ObjectDefinition objectDefinition,
    SharedResultSetObjects? sharedObjects,
    CacheSettings cacheSettings,
    long firstRow,
    long maxRows,
    out ExecutionStatistics executionStatistics,
    string mimeType = "application/soap+xml, text/xml;q=0.9",
    string? contentType = null,
    bool authenticate = true,
    bool preventRetry = false,
    string? partition = null,
    string? method = null,
    string? searchPattern = null
  )
  {
    // Builds a Search envelope for the topic and pattern, with the row window and any parameters
    // as options, and posts it. The post is repeated after a new login when the session has
    // expired. Any failure is tagged with the request details and rethrown.
    if (objectDefinition is null)
    {
      throw new DraritixSystemException(
        owner, executionOptions, "itgentfr224", "Missing object definition.");
    }

    string fullQualifiedName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
    string? actionWithParameters = null;
    string? searchPatternCopy = null;
    string? submitParameters = null;
    executionStatistics = null!;

    try
    {
      // Parameters go into the options as one ArrayOfString that alternates escaped names and
      // values.
      if (parameterList is not null
        && parameterList.Count > 0)
      {
        StringBuilder actionWithParametersBuilder = new(capacity: 256);
        actionWithParametersBuilder.AppendLine("        <ArrayOfString>");
        
        foreach (Parameter parameter in parameterList)
        {
          string parameterName = SecurityElement.Escape(parameter.Name);
          string parameterValue = SecurityElement.Escape(DataBasicUtility.ConvertToString(owner, executionOptions, parameter.Value));

          actionWithParametersBuilder.AppendLine($"          <string>{parameterName}</string>");
          actionWithParametersBuilder.AppendLine($"          <string>{parameterValue}</string>");
        }
        
        actionWithParametersBuilder.AppendLine("        </ArrayOfString>");

        actionWithParameters = actionWithParametersBuilder.ToString();
      }

      // An empty or missing pattern becomes "*", which asks the finder for everything.
      if (string.IsNullOrEmpty(searchPattern))
      {
        searchPattern = "*";
      }

      int field = 0; // field index from result of 'getsearchfields'.
      string topicString = SecurityElement.Escape(topic);
      string searchPatternString = SecurityElement.Escape(searchPattern);

      StringBuilder soap = new(capacity: 1024);
      // A readable summary of the pattern, field and row window. It is passed to Post together
      // with the envelope.
      StringBuilder soapCopy = new(capacity: 1024);

      soap.AppendLine(xmlPreamble);
      soap.AppendLine(soapEnvelopeOpening);
      soap.AppendLine(HeaderMarker);
      soap.AppendLine("  <soap:Body>");
      soap.AppendLine("    <Search xmlns=\"http://www.twinfield.com/\">");
      soap.AppendLine($"      <type>{topicString}</type>");
      soap.AppendLine($"      <pattern>{searchPatternString}</pattern>");
      soapCopy.AppendSeparated($"pattern={searchPatternString}", ", ");
      soap.AppendLine($"      <field>{field}</field>");
      soapCopy.AppendSeparated($"search field ID={field}", ", ");
      soap.AppendLine($"      <firstRow>{firstRow}</firstRow>");
      soapCopy.AppendSeparated($"first row={firstRow}", ", ");
      soap.AppendLine($"      <maxRows>{maxRows}</maxRows>");
      soapCopy.AppendSeparated($"max rows={maxRows}", ", ");
      soap.AppendLine("      <options>");

      if (!string.IsNullOrEmpty(actionWithParameters))
      {
        soap.AppendLine(actionWithParameters);
      }

      soap.AppendLine("      </options>");
      soap.AppendLine("    </Search>");
      soap.AppendLine("  </soap:Body>");
      soap.AppendLine(soapEnvelopeClosing);

      submitParameters = soap.ToString();
      searchPatternCopy = soapCopy.ToString();

      bool isSuccessful = false;
      int tries = 0;
      string? result = null;
      // The checksum is computed from the parameter text and the row window, and is passed to Post
      // along with the cache settings.
      string checkSum = AppendWriteVersion(Encryption.DetermineChecksum(owner, executionOptions, $@"{actionWithParameters}|first-row={firstRow}|max-rows={maxRows}"));
      // BuildSoapHeader turns the assembled body, which holds HeaderMarker, into the XML that is
      // posted for the given partition.
      string soapXml = BuildSoapHeader(owner, executionOptions, sqlExecutionStep, submitParameters, partition, false);
      byte[] finderBytes = EncodingUtility.Utf8NoBom.GetBytes(soapXml);

      while (!isSuccessful)
      {
        try
        {
          tries++;
          result = Post(
            owner,
            executionOptions,
            sqlExecutionStep,
            sessionIOAction,
            serviceUrl,
            null,
            finderBytes,
            objectDefinition,
            cacheSettings,
            checkSum,
            out executionStatistics,
            mimeType,
            contentType,
            authenticate,
            preventRetry,
            partition,
            method,
            null,
            parameterList,
            searchPatternCopy);

          isSuccessful = true;
        }
        catch (Exception soapException)
        {
          // Tries again only while tries is below PageSize and TryRecoverExpiredSession accepts
          // the failure. Any other failure is rethrown unchanged.
          if (tries < PageSize
            && TryRecoverExpiredSession(owner, executionOptions, soapException, partition, fullQualifiedName))
          {
            if (!SoapLogin(owner, executionOptions, "PostSoapFinder", isNewSession: false, tries, out _, out _, out _))
            {
              throw;
            }

            // After the login the envelope is built and encoded again, so the next attempt is made
            // from a freshly built header.
            soapXml = BuildSoapHeader(owner, executionOptions, sqlExecutionStep, submitParameters, partition, false);
            finderBytes = EncodingUtility.Utf8NoBom.GetBytes(soapXml);
          }
          else
          {
            throw;
          }
        }
      }

      return result;
    }
    catch (Exception e)
    {
      // Each detail is added with AddOrKeepUntyped before the original exception is rethrown.
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-finder-search-pattern", searchPattern);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-finder-url", serviceUrl);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-finder-topic", topic);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-finder-mime-type", mimeType);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-finder-content-type", contentType);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-finder-authenticate", authenticate);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-finder-prevent-retry", preventRetry);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-finder-method", method);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-finder-action-with-parameters", actionWithParameters);

      AddPartitionPropertiesToException(
        owner,
        executionOptions,
        sqlExecutionStep,
        e,
        partition,
        objectDefinition,
        queryObject,
        parameterList);

      throw;
    }
  }

  /// <summary>
  /// Clears each out value and returns true without doing anything further, so a caller that tests
  /// the result always goes on.
  /// </summary>
  private bool SoapLogin(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string context,
    bool isNewSession,
    int tries,
    out bool tryAgainMightHelp,
    out string? messageCode,
    out string? messageText)
  {
    tryAgainMightHelp = false;
    messageCode = null;
    messageText = null;

    return true;
  }
}
