/*
 * Downloads Twinfield browse data through the compressed Process XML call and yields each
 * still-compressed response as a byte array. It first reads the browse column metadata and groups
 * the SQL filters by column, but only when every filter is AND-combined. For transaction tables
 * that can be split by year period, it loads period summaries and narrows them with the SQL
 * filters on period, year-period or year. It then splits them into year-period ranges, and each
 * range becomes one request. Each request lists every browse column with its visibility and any
 * filters that can be forwarded, is zlib-compressed and Base64-wrapped, and its SOAP response is
 * unpacked to raw bytes. Because the method is an iterator, none of this runs until the caller
 * starts enumerating, and each next range is fetched only when the caller advances.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Soap;
using Draritix.Data.Providers.Twinfield.ProcessXml.Browse;
using Draritix.Data.Telemetry.DistributedTracing;
using Ionic.Zlib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml;

namespace Draritix.Data.Providers.Twinfield;

/// <summary>
/// Data Provider for Twinfield Finance using the Twinfield Process XML API.
/// </summary>
public partial class TwinfieldProvider : SoapWithOAuthProvider
{
  /// <summary>
  /// Download the browse data as compressed Process XML responses, one per range of year periods.
  /// </summary>
  private IEnumerable<byte[]> GetRowsL8BrowseDownloadFbcu(GlobalState gs, ExecutionOptions eo, DataContainer dataContainer, IDatabaseTableXmlDefinition td, TwinfieldSource source, Filter? filter, DistributedTelemetrySpan? parentDistributedTelemetrySpan, Draritix.Data.SqlParameterCollection? sqlParameterCollection)
  {
    // Full qualified name of the table. It is used in trace messages, in exception data and as the
    // key into FieldsAreaMayBeDownloaded.
    var entireProcess = td.GetFullQualifiedName(gs, eo, dataContainer);
    var partitionCode = source.PartitionCode;
    // False when there is no filter at all, so the per-column forwarding of SQL filters further
    // down is skipped.
    var allFiltersAnd = filter?.AreAllFiltersAnd ?? false;

    // These are declared outside the try so they stay readable after it, while the catch can still
    // attach context to any setup failure.
    browseColumnsColumn[]? columns;
    Dictionary<string, SimpleFilter[]> fbcuFilters;
    Dictionary<string, DatabaseColumn> providerFields;
    bool isPartitionableByYearPeriod;
    (string? From, string? To)[] partitionInfos;
    long? financialPeriodTotalCount;
    long? trsHeadTotalCount;
    long? trsLineTotalCount;

    try
    {
      // Browse metadata describes every column Twinfield offers for the topic, including whether
      // it accepts a filter and what its default filter is.
      var processXmlDisplayBrowseResponse = GetBrowse(gs, eo, dataContainer, source, td, filter, parentDistributedTelemetrySpan);

      columns = processXmlDisplayBrowseResponse?.columns?.Column;

      // Without column metadata no request body can be built, so the download fails here rather
      // than sending an empty column list.
      if (columns == null)
      {
        throw new DraritixSystemException(gs, eo, "itgentfr041", $"Could not retrieve browse metadata for '{entireProcess}'.");
      }

      // Filters are grouped only when they are all AND-combined, because only then does each
      // filter narrow the result on its own. Filters without a field are dropped, and the keys are
      // SQL column names compared with the column-name comparer.
      if (filter != null && filter.AreAllFiltersAnd)
      {
        fbcuFilters = filter.GetAllFilters().
          Where(x => x.Field != null).
          GroupBy(x => x.Field!.Name, SqlUtility.ColumnNameComparer).
          ToDictionarySafe(gs, eo, x => x.Key, x => x.ToArray(), SqlUtility.ColumnNameComparer);
      }
      else
      {
        // With OR-combined or no filters, the dictionary stays empty, so no SQL filter is
        // forwarded and no period range is derived from filters.
        fbcuFilters = new Dictionary<string, SimpleFilter[]>();
      }

      // Whether a year-period filter may be injected per request. This is checked again for each
      // column further down.
      isPartitionableByYearPeriod = ObjectNamesPartitionableByYearPeriod.Contains(td.TableName);

      var twinfieldFbcuCompatibleFields = td.GetFields(gs, eo, dataContainer);

      // Only XML column definitions are kept. They are later handed to the filter builders so the
      // generated filter XML can use the provider's column definition.
      providerFields = twinfieldFbcuCompatibleFields.
        Where(x => x is XmlDatabaseColumnDefinition).
        ToDictionarySafe(gs, eo, x => x.Name, x => x);

      // Partitioning needs all four conditions: a table other than the one excluded by name, a
      // partitionable table, a yearperiod browse column, and a matching fin_trs_head_yearperiod
      // column in the table definition. Otherwise a single unbounded request is made.
      if (td.TableName != ObjectNameNotPartitionedByYearPeriod &&
          isPartitionableByYearPeriod &&
          columns.Any(x => x.FieldName == "fin.trs.head.yearperiod") &&
          twinfieldFbcuCompatibleFields.GetDatabaseColumnDefinitionByColumnNameUnsafe(gs, eo, "fin_trs_head_yearperiod", true) != null)
      {
        // One summary per financial period of the partition, with header and line counts. These
        // are used both for the totals and as the candidates for splitting.
        var financialPeriods = GetFinancialPeriodSummaries(gs, eo, dataContainer, sqlParameterCollection, partitionCode);

        trsHeadTotalCount = financialPeriods.Sum(x => x.HeaderCount);
        trsLineTotalCount = financialPeriods.Sum(x => x.LineCount);
        // Counts distinct year-period values, so duplicate summaries for the same period are
        // counted once.
        financialPeriodTotalCount = financialPeriods.Select(x => x.YearPeriod).Distinct().Count();

        DraritixTrace.WriteLine(
          gs, eo,
          $"Partition '{partitionCode}' has {trsHeadTotalCount:N0} headers and {trsLineTotalCount:N0} lines in total.",
          "itgentfr263",
          metric1: trsLineTotalCount,
          partitionCode: partitionCode);

        // Lower and upper bounds on the full year-period text. The first variable holds the lower
        // bound and the second the upper bound; both are compared ordinally with each summary's
        // YearPeriod.
        string? providerFilterFinancialCode = null;
        string? providerFilterValueFinancialYearPeriod = null;
        string? fromFinancialPeriod;
        string? toFinancialPeriod;

        // Determine the financial periods to be used per partition.

        if (fbcuFilters.TryGetValue("fin_trs_head_period", out var fbcuFilterFinancialPeriod))
        {
          if (fbcuFilterFinancialPeriod != null && fbcuFilterFinancialPeriod.Length == 1)
          {
            var fbcuFieldFilter = fbcuFilterFinancialPeriod[0];

            switch (fbcuFieldFilter.CompareOperator)
            {
              // Equal uses the single value as both bounds. For example, 3 gives "3" for both,
              // which is padded to "03" below.
              case CompareOperator.Equal:
                {
                  var financialPeriodAsString = DataUtility.ConvertToString(gs, eo, fbcuFieldFilter.Value);

                  fromFinancialPeriod = financialPeriodAsString;
                  toFinancialPeriod = financialPeriodAsString;

                  break;
                }

              case CompareOperator.InList:
                {
                  // A value that cannot be enumerated gives no usable list, so the default range
                  // is used.
                  if (fbcuFieldFilter.Value is not IEnumerable fbcuFilterListValues)
                  {
                    fromFinancialPeriod = FinancialPeriodDefaultFrom;
                    toFinancialPeriod = FinancialPeriodDefaultTo;
                  }
                  else
                  {
                    // Non-numeric entries are dropped and the bounds are taken numerically. For
                    // example, the list 11, 2 gives from "2" and to "11", not the ordinal order of
                    // the texts.
                    var financialPeriodValues =
                      fbcuFilterListValues.
                        Cast<object>().
                        Select(x => x.ParseInt32OrDefault()).
                        WhereNotNull().
                        ToArray();

                    if (financialPeriodValues.Length > 0)
                    {
                      fromFinancialPeriod = $"{financialPeriodValues.Min()}";
                      toFinancialPeriod = $"{financialPeriodValues.Max()}";
                    }
                    else
                    {
                      fromFinancialPeriod = FinancialPeriodDefaultFrom;
                      toFinancialPeriod = FinancialPeriodDefaultTo;
                    }
                  }

                  break;
                }

              case CompareOperator.Between:
                {
                  // Between maps directly onto both bounds, with Value as from and Value2 as to.
                  fromFinancialPeriod = DataUtility.ConvertToString(gs, eo, fbcuFieldFilter.Value);
                  toFinancialPeriod = DataUtility.ConvertToString(gs, eo, fbcuFieldFilter.Value2);

                  break;
                }

              case CompareOperator.GreaterThan:
                {
                  // The bounds are inclusive, so a strict lower bound is shifted by one. For
                  // example, > 3 gives from "4", later padded to "04". A non-numeric value falls
                  // back to the default range.
                  if (int.TryParse(DataUtility.ConvertToString(gs, eo, fbcuFieldFilter.Value), out var fbcuFilterValueInt32))
                  {
                    fromFinancialPeriod = $"{fbcuFilterValueInt32 + 1}";
                    toFinancialPeriod = FinancialPeriodDefaultTo;
                  }
                  else
                  {
                    fromFinancialPeriod = FinancialPeriodDefaultFrom;
                    toFinancialPeriod = FinancialPeriodDefaultTo;
                  }

                  break;
                }

              case CompareOperator.GreaterThanEqual:
                {
                  // An inclusive lower bound is used as is, with the default upper bound.
                  fromFinancialPeriod = DataUtility.ConvertToString(gs, eo, fbcuFieldFilter.Value);
                  toFinancialPeriod = FinancialPeriodDefaultTo;

                  break;
                }

              case CompareOperator.LessThanEqual:
                {
                  fromFinancialPeriod = FinancialPeriodDefaultFrom;
                  // An inclusive upper bound is used as is, with the default lower bound.
                  toFinancialPeriod = DataUtility.ConvertToString(gs, eo, fbcuFieldFilter.Value);

                  break;
                }

              case CompareOperator.LessThan:
                {
                  // A strict upper bound is shifted down by one. For example, < 10 gives to "9",
                  // later padded to "09".
                  if (int.TryParse(DataUtility.ConvertToString(gs, eo, fbcuFieldFilter.Value), out var fbcuFilterValueInt32))
                  {
                    fromFinancialPeriod = FinancialPeriodDefaultFrom;
                    toFinancialPeriod = $"{fbcuFilterValueInt32 - 1}";
                  }
                  else
                  {
                    fromFinancialPeriod = FinancialPeriodDefaultFrom;
                    toFinancialPeriod = FinancialPeriodDefaultTo;
                  }

                  break;
                }

              default:
                {
                  // Operators without a mapping leave the period unrestricted by using the default
                  // range.
                  fromFinancialPeriod = FinancialPeriodDefaultFrom;
                  toFinancialPeriod = FinancialPeriodDefaultTo;

                  break;
                }
            }

            // The padding makes one-digit periods comparable ordinally with two-digit ones.
            // Without it, "9" would sort after "10".
            fromFinancialPeriod = fromFinancialPeriod?.PadLeft(2, '0');
            toFinancialPeriod = toFinancialPeriod?.PadLeft(2, '0');
          }
          else
          {
            fromFinancialPeriod = FinancialPeriodDefaultFrom;
            toFinancialPeriod = FinancialPeriodDefaultTo;
          }
        }
        else
        {
          // With no period filter both stay null, so the selection below either uses the
          // year-period bounds or takes every period.
          fromFinancialPeriod = null;
          toFinancialPeriod = null;
        }

        // A year-period filter takes precedence over a year filter. In this branch the period
        // bounds computed above are not merged into the result.
        if (fbcuFilters.TryGetValue("fin_trs_head_yearperiod", out var fbcuFilterFinancialYearPeriod))
        {
          providerFilterFinancialCode = null;
          providerFilterValueFinancialYearPeriod = null;

          foreach (var fbcuFilter in fbcuFilterFinancialYearPeriod)
          {
            // Interpolation turns a null Value or Value2 into an empty string, so the
            // IsNullOrEmpty checks below also reject null values.
            var fbcuFilterEqualValueString = $"{fbcuFilter.Value}";
            var fbcuFilterOtherValueString = $"{fbcuFilter.Value2}";

            switch (fbcuFilter.CompareOperator)
            {
              case CompareOperator.Equal:
                if (!string.IsNullOrEmpty(fbcuFilterEqualValueString))
                {
                  providerFilterValueFinancialYearPeriod = fbcuFilterEqualValueString;
                  providerFilterFinancialCode = fbcuFilterEqualValueString;
                }

                break;

              case CompareOperator.InList:
                {
                  if (fbcuFilter.Value is IEnumerable fbcuFilterListValues)
                  {
                    var fbcuFilterListValueStrings =
                      fbcuFilterListValues.
                        Cast<object>().
                        Select(x => $"{x}").
                        WhereNotNullOrEmpty().
                        ToArray();

                    // The minimum and maximum are taken ordinally on the texts. For example,
                    // "2023/03" and "2022/11" give lower "2022/11" and upper "2023/03".
                    providerFilterValueFinancialYearPeriod = fbcuFilterListValueStrings.Min();
                    providerFilterFinancialCode = fbcuFilterListValueStrings.Max();
                  }

                  break;
                }

              case CompareOperator.Between:
                if (!string.IsNullOrEmpty(fbcuFilterEqualValueString))
                {
                  providerFilterValueFinancialYearPeriod = fbcuFilterEqualValueString;
                  providerFilterFinancialCode = fbcuFilterOtherValueString;
                }

                break;

              case CompareOperator.GreaterThanEqual:
                if (!string.IsNullOrEmpty(fbcuFilterEqualValueString))
                {
                  providerFilterValueFinancialYearPeriod = fbcuFilterEqualValueString;
                  // An open upper end is closed with the same "9999/56" text that is used as the
                  // upper default when the per-column filter is built.
                  providerFilterFinancialCode = "9999/56";
                }

                break;

              case CompareOperator.GreaterThan:
                if (!string.IsNullOrEmpty(fbcuFilterEqualValueString) && !string.IsNullOrEmpty(fbcuFilterEqualValueString))
                {
                  providerFilterValueFinancialYearPeriod = fbcuFilterEqualValueString;
                  providerFilterFinancialCode = "9999/56";
                }

                break;

              case CompareOperator.LessThanEqual:
                if (!string.IsNullOrEmpty(fbcuFilterEqualValueString))
                {
                  // An open lower end is closed with "1900/00", the same lower default used for
                  // the per-column filter.
                  providerFilterValueFinancialYearPeriod = "1900/00";
                  providerFilterFinancialCode = fbcuFilterEqualValueString;
                }

                break;

              case CompareOperator.LessThan:
                if (!string.IsNullOrEmpty(fbcuFilterEqualValueString) && !string.IsNullOrEmpty(fbcuFilterEqualValueString))
                {
                  providerFilterValueFinancialYearPeriod = "1900/00";
                  providerFilterFinancialCode = fbcuFilterEqualValueString;
                }

                break;

              default:
                // An unsupported operator clears both bounds, so this filter does not narrow the
                // periods.
                providerFilterFinancialCode = null;
                providerFilterValueFinancialYearPeriod = null;

                break;
            }

            // The loop stops at the first filter that produced a lower bound, so any further
            // filters on this column do not affect the range.
            if (!string.IsNullOrEmpty(providerFilterValueFinancialYearPeriod))
            {
              break;
            }
          }
        }
        else if (fbcuFilters.TryGetValue("fin_trs_head_year", out var fbcuFilterFinancialYear))
        {
          providerFilterFinancialCode = null;
          providerFilterValueFinancialYearPeriod = null;

          // A year filter alone still needs period parts, so missing period bounds are filled with
          // the defaults to cover the whole year.
          if (string.IsNullOrEmpty(fromFinancialPeriod))
          {
            fromFinancialPeriod = FinancialPeriodDefaultFrom;
          }

          if (string.IsNullOrEmpty(toFinancialPeriod))
          {
            toFinancialPeriod = FinancialPeriodDefaultTo;
          }

          foreach (var fbcuFilter in fbcuFilterFinancialYear)
          {
            var fbcuFilterEqualValueString = $"{fbcuFilter.Value}";
            var fbcuFilterOtherValueString = $"{fbcuFilter.Value2}";

            switch (fbcuFilter.CompareOperator)
            {
              case CompareOperator.Equal:
                if (!string.IsNullOrEmpty(fbcuFilterEqualValueString))
                {
                  // This combines the year with the period bounds. For example, year = 2023 and
                  // period Between 1 and 3 give "2023/01" to "2023/03".
                  providerFilterValueFinancialYearPeriod = $"{fbcuFilterEqualValueString}/{fromFinancialPeriod}";
                  providerFilterFinancialCode = $"{fbcuFilterEqualValueString}/{toFinancialPeriod}";
                }

                break;

              case CompareOperator.InList:
                {
                  if (fbcuFilter.Value is IEnumerable fbcuFilterListValues)
                  {
                    var fbcuFilterListValueIntegers =
                      fbcuFilterListValues.
                        Cast<object>().
                        Select(x => x.ParseInt32OrDefault()).
                        ToArray();

                    // Years are compared numerically here, and the smallest and largest year are
                    // combined with the period bounds.
                    providerFilterValueFinancialYearPeriod = $"{fbcuFilterListValueIntegers.Min()}/{fromFinancialPeriod}";
                    providerFilterFinancialCode = $"{fbcuFilterListValueIntegers.Max()}/{toFinancialPeriod}";
                  }

                  break;
                }

              case CompareOperator.Between:
                if (!string.IsNullOrEmpty(fbcuFilterEqualValueString))
                {
                  providerFilterValueFinancialYearPeriod = $"{fbcuFilterEqualValueString}/{fromFinancialPeriod}";
                  providerFilterFinancialCode = $"{fbcuFilterOtherValueString}/{toFinancialPeriod}";
                }

                break;

              case CompareOperator.GreaterThanEqual:
                if (!string.IsNullOrEmpty(fbcuFilterEqualValueString))
                {
                  providerFilterValueFinancialYearPeriod = $"{fbcuFilterEqualValueString}/{fromFinancialPeriod}";
                  providerFilterFinancialCode = $"9999/{toFinancialPeriod}";
                }

                break;

              case CompareOperator.GreaterThan:
                if (!string.IsNullOrEmpty(fbcuFilterEqualValueString) && int.TryParse(fbcuFilterEqualValueString, out var fbcuFilterYearInt32))
                {
                  // A strict year bound moves to the next year. For example, > 2022 starts at
                  // "2023/" followed by the from period.
                  providerFilterValueFinancialYearPeriod = $"{fbcuFilterYearInt32 + 1}/{fromFinancialPeriod}";
                  providerFilterFinancialCode = $"9999/{toFinancialPeriod}";
                }

                break;

              case CompareOperator.LessThanEqual:
                if (!string.IsNullOrEmpty(fbcuFilterEqualValueString))
                {
                  providerFilterValueFinancialYearPeriod = $"1900/{fromFinancialPeriod}";
                  providerFilterFinancialCode = $"{fbcuFilterEqualValueString}/{toFinancialPeriod}";
                }

                break;

              case CompareOperator.LessThan:
                if (!string.IsNullOrEmpty(fbcuFilterEqualValueString) && int.TryParse(fbcuFilterEqualValueString, out var fbcuFilterYearForLessThanInt32))
                {
                  providerFilterValueFinancialYearPeriod = $"1900/{fromFinancialPeriod}";
                  // For example, < 2024 ends at "2023/" followed by the to period. A non-numeric
                  // year leaves the bounds unset.
                  providerFilterFinancialCode = $"{fbcuFilterYearForLessThanInt32 - 1}/{toFinancialPeriod}";
                }

                break;

              default:
                providerFilterFinancialCode = null;
                providerFilterValueFinancialYearPeriod = null;

                break;
            }

            if (!string.IsNullOrEmpty(providerFilterValueFinancialYearPeriod))
            {
              break;
            }
          }
        }
        else
        {
          providerFilterFinancialCode = null;
          providerFilterValueFinancialYearPeriod = null;
        }

        IEnumerable<FinancialPeriodSummary> financialPeriodsToExtract;

        // Year-period bounds win when both are set. Otherwise the period-only bounds are applied
        // across all years, and without either, every period is extracted.
        if (!string.IsNullOrEmpty(providerFilterValueFinancialYearPeriod) && !string.IsNullOrEmpty(providerFilterFinancialCode))
        {
          financialPeriodsToExtract =
            financialPeriods.Where(x =>
              string.Compare(providerFilterValueFinancialYearPeriod, x.YearPeriod, StringComparison.Ordinal) <= 0 &&
              string.Compare(providerFilterFinancialCode, x.YearPeriod, StringComparison.Ordinal) >= 0);
        }
        else if (!string.IsNullOrEmpty(fromFinancialPeriod) &&
          !string.IsNullOrEmpty(toFinancialPeriod))
        {
          financialPeriodsToExtract =
            financialPeriods.Where(x =>
              string.Compare(fromFinancialPeriod, x.Period, StringComparison.Ordinal) <= 0 &&
              string.Compare(toFinancialPeriod, x.Period, StringComparison.Ordinal) >= 0);
        }
        else
        {
          financialPeriodsToExtract = financialPeriods;
        }

        // Each resulting range becomes one API call in the loop below, so the number of ranges is
        // the number of requests.
        partitionInfos = GetYearPeriodRanges(gs, eo, partitionCode, financialPeriodsToExtract).Select(x => (x.Item1, x.Item2)).ToArray();
      }
      else
      {
        // A single (null, null) entry still produces exactly one request, covering everything.
        partitionInfos = new (string?, string?)[] { (null, null) };
        trsHeadTotalCount = null;
        trsLineTotalCount = null;
        financialPeriodTotalCount = null;
      }
    }
    catch (Exception e)
    {
      // Context is attached to the exception's Data, and the bare throw keeps the original stack
      // trace.
      e.Data.AddOrKeepUntyped(gs, eo, "draritix-twinfield-get-rows-process-object-name", entireProcess);
      e.Data.AddOrKeepUntyped(gs, eo, "draritix-twinfield-get-rows-process-service-url", source?.ServiceUrl);
      throw;
    }

    // In the non-partitioned case the three counts are null and appear empty in this message.
    DraritixTrace.WriteLine(
      gs, eo,
      $"Retrieve {entireProcess} rows using {partitionInfos.Length:N0} API calls for {financialPeriodTotalCount:N0} financial periods, {trsLineTotalCount:N0} lines and {trsHeadTotalCount:N0} headers.",
      "itgentfr265",
      metric1: partitionInfos.Length,
      objectName: entireProcess,
      partitionCode: partitionCode,
      arg1: financialPeriodTotalCount,
      arg2: trsHeadTotalCount,
      arg3: trsLineTotalCount);

    // Each pass builds, sends and yields one request. Because of the yield, the next range is
    // requested only when the consumer moves on.
    foreach (var (fromYearPeriod, toYearPeriod) in partitionInfos)
    {
      string? firstRequestMessage = null;
      string? secondRequestBody = null;
      string? xmlResponseData = null;

      var xmlResponseDataLength = 0;
      var xmlZipPackLength = 0;
      byte[]? compressedResponse;
      var xmlZipBase64Length = 0;

      try
      {
        // Keys of SQL filters whose column accepts filtering, and keys for which a filter was
        // actually sent. The difference between them is reported after the column loop.
        var expectedFields = new HashSet<string>(SqlUtility.ColumnNameComparer);
        var actualFields = new HashSet<string>(SqlUtility.ColumnNameComparer);

        var performanceHints = new StringBuilder(1024);

        var fieldDefinitions = new StringBuilder(1024);

        var filterParameterList = new StringBuilder(1024);

        // The topic is escaped because it goes into an XML attribute. The parameter list keeps the
        // raw text, since it only describes the request.
        var topicElementTextEscaped = SecurityElement.Escape(td.Topic);

        filterParameterList.AppendSeparated($"Topic={td.Topic}", ", ");

        fieldDefinitions.AppendLine($"    <columns {xmlElementNamespace} code=\"{topicElementTextEscaped}\">");

        // Every browse column is written in metadata order, so the request always lists the full
        // column set regardless of filters.
        foreach (var column in columns)
        {
          var fieldNameTextEscaped = SecurityElement.Escape(column.FieldName);

          fieldDefinitions.AppendLine("      <column>");
          fieldDefinitions.Append("        <field>");
          fieldDefinitions.Append(fieldNameTextEscaped);
          fieldDefinitions.Append("</field>");
          fieldDefinitions.AppendLine();

          fieldDefinitions.Append("        <visible>");
          // A column is requested as visible if its field is listed for this process in
          // FieldsAreaMayBeDownloaded or if the metadata marks it as displayed.
          fieldDefinitions.Append(
            FieldsAreaMayBeDownloaded.TryGetValue(entireProcess, out var set) && !string.IsNullOrEmpty(column.FieldName) && set.Contains(column.FieldName)
            || column.IsDisplayed
            ? "true"
            : "false");
          fieldDefinitions.Append("</visible>");
          fieldDefinitions.AppendLine();

          XmlDatabaseColumnDefinition? providerColumn;

          // The matching provider column is null when the browse column has no field name or no
          // XML definition has that name.
          if (!string.IsNullOrEmpty(column.FieldName))
          {
            providerFields.TryGetValue(column.FieldName!, out var c);
            providerColumn = c as XmlDatabaseColumnDefinition;
          }
          else
          {
            providerColumn = null;
          }

          string? balanceRegime = null;

          // The balance regime follows from the table name alone. Tables outside these twelve get
          // no regime filter.
          switch (td.TableName)
          {
            case ObjectNameFinTransactionHeaderInternationalGeneric:
            case ObjectNameFinTransactionHeaderInternationalGenericWithLines:
            case ObjectNameFinTransactionHeaderInternationalGenericWithVat:
              balanceRegime = "Generic";
              break;

            case ObjectNameFinTransactionHeaderFiscal:
            case ObjectNameFinTransactionHeaderFiscalWithLines:
            case ObjectNameFinTransactionHeaderFiscalWithVat:
              balanceRegime = "Fiscal";
              break;

            case ObjectNameFinTransactionHeaderEconomic:
            case ObjectNameFinTransactionHeaderEconomicWithLines:
            case ObjectNameFinTransactionHeaderEconomicWithVat:
              balanceRegime = "Economic";
              break;

            case ObjectNameFinTransactionHeaderCommercial:
            case ObjectNameFinTransactionHeaderCommercialWithLines:
            case ObjectNameFinTransactionHeaderCommercialWithVat:
              balanceRegime = "Commercial";
              break;
          }

          // The regime is forced as the "from" value of the regime prompt column, using the
          // operator the browse metadata gives for that column.
          if (balanceRegime != null && column.FieldName == "fin.trs.head.balanceregimeprompt")
          {
            var balanceRegimeFilter = new StringBuilder(128);
            balanceRegimeFilter.Append("<operator>");
            balanceRegimeFilter.Append(column.FilterOperator);
            balanceRegimeFilter.AppendLine("</operator>");
            balanceRegimeFilter.Append("<from>");
            balanceRegimeFilter.Append(balanceRegime);
            balanceRegimeFilter.AppendLine("</from>");

            DraritixTrace.WriteLine(
              gs, eo,
              $"Filter for Generic regime on {column.FieldName}.",
              "itgentfr204",
              objectName: td.TableName,
              partitionCode: partitionCode);

            fieldDefinitions.Append(balanceRegimeFilter.ToString());
          }

          bool filterNotYetForwarded;

          // The injected filter is used for the year-period column of a partitionable table. A
          // missing bound is replaced by the "1900/00" or "9999/56" default.
          if (isPartitionableByYearPeriod &&
              column.FieldName == "fin.trs.head.yearperiod" &&
              (!string.IsNullOrEmpty(fromYearPeriod) || string.IsNullOrEmpty(toYearPeriod)))
          {
            // When the year-period filter was appended, SQL filters on this column are not
            // processed and its key is not added to expectedFields. Such filters are then reported
            // below as not forwardable.
            filterNotYetForwarded = !TryAppendYearPeriodFilter(
              gs, eo,
              dataContainer, td, partitionCode, column, providerColumn,
              !string.IsNullOrEmpty(fromYearPeriod) ? fromYearPeriod : "1900/00",
              !string.IsNullOrEmpty(toYearPeriod) ? toYearPeriod : "9999/56",
              fieldDefinitions, filterParameterList);
          }
          else
          {
            filterNotYetForwarded = true;
          }

          if (filterNotYetForwarded)
          {
            // Ask columns accept filters supplied at request time. Here SQL filters are mapped
            // onto them, but only when all filters are AND-combined.
            if (column.Ask)
            {
              if (allFiltersAnd && column.FilterOperator != "none")
              {
                // Browse field names use dots and SQL columns use underscores. For example,
                // fin.trs.head.period matches the filter key fin_trs_head_period.
                var sqlColumnName = column.FieldName?.Replace(".", "_");

                if (!string.IsNullOrEmpty(sqlColumnName) && fbcuFilters.TryGetValue(sqlColumnName, out var columnFilters))
                {
                  DraritixTrace.WriteLine(
                    gs, eo,
                    $"The Twinfield column '{sqlColumnName}' is used in {columnFilters.Length:N0} filters from SQL.",
                    "itgentfr136",
                    objectName: entireProcess,
                    partitionCode: source.PartitionCode);

                  expectedFields.Add(sqlColumnName);

                  foreach (var columnFilter in columnFilters)
                  {
                    var forwarded = false;

                    // FilterToEntireProcessXml returns false when it cannot express the operator
                    // or value for this column. In that case nothing is appended.
                    if (columnFilter.Field != null &&
                        FilterToEntireProcessXml(
                          gs, eo,
                          dataContainer, td, partitionCode, column, providerColumn,
                          columnFilter.CompareOperator, columnFilter.Value, columnFilter.Value2,
                          out var filterStringColumn))
                    {
                      forwarded = true;
                      actualFields.Add(sqlColumnName);
                      // Once any filter is forwarded, the source is marked as not client-side
                      // cacheable.
                      source.ClientSideCacheable = false;
                      fieldDefinitions.Append(filterStringColumn);

                      string? filterValueText;

                      // A value set is shown as "(a, b, c)" in the filter description. Single
                      // values are converted to text.
                      if (columnFilter.Value is HashSet<object> filterValueSet)
                      {
                        filterValueText = "(" + StringifyFormat.JoinNull(", ", filterValueSet) + ")";
                      }
                      else
                      {
                        filterValueText = DataUtility.ConvertToString(gs, eo, columnFilter.Value);
                      }

                      filterParameterList.AppendSeparated($"{columnFilter.Field.Name} {columnFilter.CompareOperator} {filterValueText}", ", ");

                      if (columnFilter.Value2 != null)
                      {
                        filterParameterList.Append($" - {columnFilter.Value2}");
                      }

                      // The loop ends at the first forwarded filter, so at most one filter per
                      // column is sent. Later filters on the same column are not tried.
                      break;
                    }

                    if (forwarded)
                    {
                      DraritixTrace.WriteLine(
                        gs, eo,
                        $"Filter on '{sqlColumnName}' is forwarded: {columnFilter}",
                        "itgentfr137",
                        objectName: entireProcess,
                        partitionCode: source.PartitionCode);
                    }
                    else
                    {
                      // Each filter that could not be converted is logged and turned into a
                      // performance hint, which is traced once the request is built.
                      DraritixTrace.WriteLine(
                        gs, eo,
                        $"Filter on '{sqlColumnName}' is NOT forwarded: {columnFilter}",
                        "itgentfr138",
                        objectName: entireProcess,
                        partitionCode: source.PartitionCode);

                      performanceHints.AppendLine($"To improve performance, the Twinfield column {column.FieldName} could also be filtered using the SQL column '{sqlColumnName}' and filter '{columnFilter}'.");
                    }
                  }
                }
              }
            }
            else if (column.FilterOperator != "none")
            {
              // Columns that are not Ask columns get the default filter from the browse metadata,
              // if it has one.
              switch (column.FilterOperator)
              {
                case "equal":
                  // An equal default is forwarded only when ValueFrom is non-empty. Otherwise the
                  // column is written without a filter.
                  var forwardedValueFrom = !string.IsNullOrEmpty(column.ValueFrom) && FilterToEntireProcessXml(
                       gs, eo,
                       dataContainer, td, partitionCode, column, providerColumn,
                       CompareOperator.Equal, column.ValueFrom, null,
                       out var filterStringFrom);
                  if (forwardedValueFrom)
                  {
                    fieldDefinitions.Append("        ");
                    fieldDefinitions.AppendLine(filterStringFrom);

                    filterParameterList.AppendSeparated($"{column.FieldName} {column.FilterOperator} {column.ValueFrom}", ", ");
                  }

                  break;

                case "between":
                  // A between default needs both ValueFrom and ValueTo to be forwarded.
                  var forwardedValueBetween =
                    !string.IsNullOrEmpty(column.ValueFrom) &&
                    !string.IsNullOrEmpty(column.ValueTo) &&
                    FilterToEntireProcessXml(
                       gs, eo,
                       dataContainer, td, partitionCode, column, providerColumn,
                       CompareOperator.Between, column.ValueFrom, column.ValueTo,
                       out var filterStringBetween);
                  if (forwardedValueBetween)
                  {
                    fieldDefinitions.Append("        ");
                    fieldDefinitions.AppendLine(filterStringBetween);

                    filterParameterList.AppendSeparated($"{column.FieldName} {column.FilterOperator} {column.ValueFrom} - {column.ValueTo}", ", ");
                  }

                  break;

                default:
                  // Any other default operator stops the download. "lessthan" gets its own error
                  // code, and every other operator shares itgentfr054.
                  if (column.FilterOperator == "lessthan")
                  {
                    throw new DraritixSystemException(gs, eo, "itgentfr198", $"Unsupported filter operator for defaults: {column.FilterOperator} ({column.ValueFrom}/{column.ValueTo}).");
                  }
                  else
                  {
                    throw new DraritixSystemException(gs, eo, "itgentfr054", $"Unsupported filter operator for defaults: {column.FilterOperator} ({column.ValueFrom}/{column.ValueTo}).");
                  }
              }
            }
          }

          fieldDefinitions.AppendLine("      </column>");
        }

        // Filters on columns that never became expected are logged as not forwardable. This covers
        // non-Ask columns, columns without a filter operator and SQL columns with no browse
        // column.
        foreach (var fbcuFieldPair in fbcuFilters.Where(x => !expectedFields.Contains(x.Key)))
        {
          var fbcuFilterTexts = StringifyFormat.JoinNull(", ", fbcuFieldPair.Value);

          DraritixTrace.WriteLine(
            gs, eo,
            $"{fbcuFieldPair.Value.Length:N0} filters on {fbcuFieldPair.Key} not forwardable to Twinfield since the column does not allow filtering on Twinfield: {fbcuFilterTexts}",
            "itgentfr139",
            objectName: entireProcess,
            partitionCode: source.PartitionCode);
        }

        // Columns that accept filters but for which none of the SQL filters could be converted.
        var nonForwardedFilters = fbcuFilters.Where(x => expectedFields.Contains(x.Key)).Where(x => !actualFields.Contains(x.Key));

        foreach (var fbcuFieldPair in nonForwardedFilters)
        {
          var fbcuFilterTexts = StringifyFormat.JoinNull(", ", fbcuFieldPair.Value);

          DraritixTrace.WriteLine(
            gs, eo,
            $"{fbcuFieldPair.Value.Length:N0} filters on {fbcuFieldPair.Key} not forwarded to Twinfield despite filtering could be possible: {fbcuFilterTexts}",
            "itgentfr140",
            objectName: entireProcess,
            partitionCode: source.PartitionCode);
        }

        // The performance hints are traced on their own and also become the first part of the
        // request description.
        string requestBodyFirst = performanceHints.ToString();

        DraritixTrace.WriteLine(
          gs, eo,
          requestBodyFirst,
          "itgentfr141",
          objectName: entireProcess,
          partitionCode: source.PartitionCode);

        fieldDefinitions.AppendLine("    </columns>");

        // Kept outside the inner scope so that a failure can attach the uncompressed column XML to
        // the exception.
        secondRequestBody = fieldDefinitions.ToString();

        // Readable description of the request, covering the filter options and the uncompressed
        // XML, passed to GetRows with the compressed message.
        var requestBody =
          $"Filter options:\n{requestBodyFirst}\nXML included compressed:\n{secondRequestBody}";

        var requestBodyAsBytes = Encoding.UTF8.GetBytes(secondRequestBody);
        byte[] compressedRequest;

        // The zlib stream must be disposed before ToArray so that its final block is written into
        // the memory stream. ToArray still works after the memory stream is closed.
        using (var compressStream = new MemoryStream(requestBodyAsBytes.Length))
        {
          using (var zipStream = new ZlibStream(compressStream, CompressionMode.Compress))
          {
            zipStream.Write(requestBodyAsBytes, 0, requestBodyAsBytes.Length);
          }

          compressedRequest = compressStream.ToArray();
        }

        DraritixTrace.WriteLine(
          gs, eo,
          $"Compressed request text into {compressedRequest.Length:N0} bytes:\n{secondRequestBody}",
          "itgentfr142",
          objectName: entireProcess,
          partitionCode: source.PartitionCode);

        var processXmlCompressedRequest = new StringBuilder(1024);

        // The compressed column XML travels Base64-encoded inside the ProcessXmlCompressed
        // element.
        processXmlCompressedRequest.AppendLine("<ProcessXmlCompressed xmlns=\"http://www.twinfield.com/\">");
        processXmlCompressedRequest.Append("  <xmlRequest>");
        processXmlCompressedRequest.Append(Convert.ToBase64String(compressedRequest));
        processXmlCompressedRequest.AppendLine("</xmlRequest>");
        processXmlCompressedRequest.AppendLine("</ProcessXmlCompressed>");

        var requestMessage = processXmlCompressedRequest.ToString();

        var filterDescription = string.Join(", ", filterParameterList.ToString());

        // Start time used for the elapsed milliseconds in the failure trace.
        var dataStart = DateTime.UtcNow;

        try
        {
          // Sends the compressed request for the current range and returns the raw SOAP response
          // text, which may be null or empty.
          xmlResponseData = GetRows(
            gs, eo, dataContainer,
            source.ServiceUrl, td.Topic, requestMessage, td,
            filter, sqlParameterCollection,
            null, null,
            true, false,
            source.PartitionCode, null,
            parentDistributedTelemetrySpan,
            filterDescription, requestBody);
        }
        catch (Exception ex)
        {
          gs.ToString();

          // The failure is logged with the partition and elapsed time and then rethrown unchanged.
          DraritixTrace.WriteLine(
            gs, eo,
            $"Could not download partition '{source.PartitionCode}': {ex}",
            "itgentfr103",
            elapsedTimeMilliseconds: (long)(DateTime.UtcNow - dataStart).TotalMilliseconds,
            objectName: entireProcess,
            partitionCode: source.PartitionCode);

          throw;
        }

        // Only a non-empty response is parsed. An empty one ends in the itgentfr250 exception
        // below.
        if (!string.IsNullOrEmpty(xmlResponseData))
        {
          xmlResponseDataLength = xmlResponseData!.Length;

          var doc = new XmlDocument();

          // The XML is passed to DebugXmlString before parsing, so it has already been handed over
          // even if LoadXml fails.
          DebugXmlString(gs, eo, xmlResponseData, true);
          doc.LoadXml(xmlResponseData);

          // The prefixes map to the SOAP 1.2 envelope namespace and the Twinfield namespace used
          // in the XPath below.
          var nsmgr = new XmlNamespaceManager(doc.NameTable);
          nsmgr.AddNamespace("soap", "http://www.w3.org/2003/05/soap-envelope");
          nsmgr.AddNamespace("xsd", "http://www.w3.org/2001/XMLSchema");
          nsmgr.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");
          nsmgr.AddNamespace("tf", "http://www.twinfield.com/");

          // The element's text is the Base64 form of the compressed response.
          var packedBase64EncodedZippedResponseData = doc.SelectSingleNode("/soap:Envelope/soap:Body/tf:ProcessXmlCompressedResponse", nsmgr)?.InnerText;

          if (packedBase64EncodedZippedResponseData == null)
          {
            throw new DraritixSystemException(gs, eo, "itgentfr040", "Missing packed compressed XML payload at '/soap:Envelope/soap:Body/tf:ProcessXmlCompressedResponse'.");
          }

          // Length of the Base64 text, recorded for diagnostics in the catch below.
          xmlZipPackLength = packedBase64EncodedZippedResponseData.Length;

          // Decoding yields the still-compressed bytes. These are yielded as they are, without
          // being decompressed here.
          compressedResponse = Convert.FromBase64String(packedBase64EncodedZippedResponseData);

          // Length of the decoded byte array, also recorded for diagnostics.
          xmlZipBase64Length = compressedResponse.Length;
        }
        else
        {
          xmlResponseDataLength = 0;
          compressedResponse = null;
        }

        // An empty response reaches this point with no payload and is treated as an error, so no
        // null is ever yielded.
        if (compressedResponse == null)
        {
          throw new DraritixSystemException(gs, eo, "itgentfr250", $"Could not retrieve browse metadata for '{entireProcess}'.");
        }
      }
      catch (Exception e)
      {
        // Each failure in a pass gets the request and response details attached. Values still
        // unset at the point of failure are recorded as their defaults.
        e.Data.AddOrKeepUntyped(gs, eo, "draritix-twinfield-get-rows-process-object-name", td?.GetFullQualifiedName(gs, eo, dataContainer));
        e.Data.AddOrKeepUntyped(gs, eo, "draritix-twinfield-get-rows-process-service-url", source?.ServiceUrl);
        e.Data.AddOrKeepUntyped(gs, eo, "draritix-twinfield-get-rows-process-first-request-message", firstRequestMessage);
        e.Data.AddOrKeepUntyped(gs, eo, "draritix-twinfield-get-rows-process-second-request-body", secondRequestBody);
        e.Data.AddOrKeepUntyped(gs, eo, "draritix-twinfield-get-rows-process-xml-zip-pack-length", xmlZipPackLength);
        e.Data.AddOrKeepUntyped(gs, eo, "draritix-twinfield-get-rows-process-xml-zip-base64-length", xmlZipBase64Length);
        e.Data.AddOrKeepUntyped(gs, eo, "draritix-twinfield-get-rows-process-xml-response-data-length", xmlResponseDataLength);

        if (!string.IsNullOrEmpty(xmlResponseData))
        {
          // The response text is added only when present and is cut to 512 characters to keep the
          // exception data small.
          e.Data.AddOrKeepUntyped(gs, eo, "draritix-twinfield-get-rows-process-data-response-xml", xmlResponseData!.CutOutWithEllipsis(512));
        }

        throw;
      }

      // Yields one compressed response per range. The caller decides whether to continue, which
      // triggers the next request.
      yield return compressedResponse!;
    }
  }
}
