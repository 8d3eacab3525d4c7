/*
 * Folds one table partition version's figures into the running statistics kept on its table
 * partition, then writes those statistics to the table partitions table as a single-row update.
 * The method first describes the target columns and a filter on the partition id. It then reads
 * each figure from the version and combines it with the values already held on the partition
 * object to get first, last, minimum, maximum and total, storing the results back onto that same
 * object. Those stored values are bound as named parameters, two helpers get the same column and
 * parameter collections, and the update runs through the backing database provider. The call
 * throws unless the provider reports success and exactly one row changed; only then is a usage
 * counter raised.
 */
using System;
using System.Collections.Concurrent;
using System.Data.Common;
using System.Linq;
using Draritix.Basics;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Net.Http;
using Microsoft.CSharp.RuntimeBinder;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider : GenericServiceDataProvider
{
  #region protected action execution methods

  /// <summary>
  /// Updates the table partition with the statistics of the version (if relevant) and the state of the table partition.
  /// </summary>
  /// <param name="globalState_"></param>
  /// <param name="executionOptions_"></param>
  /// <param name="sqlExecutionStep_"></param>
  /// <param name="dataCacheTablePartition_"></param>
  /// <param name="dataCacheTablePartitionVersion_"></param>
  private void ExecuteStatement(GlobalState globalState_, ExecutionOptions executionOptions_, SqlExecutionStep sqlExecutionStep_, DcTablePartition dataCacheTablePartition_, DcTablePartitionVersion dataCacheTablePartitionVersion_)
  {
    // Do the real action.
    //

    AnsiSqlProviderBase tableProvider = LookupBackingDatabaseProvider(globalState_, executionOptions_, sqlExecutionStep_);
    // Builds the column description for the table partitions table. The parameters further down
    // take their names from the DatabaseColumn objects that Add returns here, so a column and its
    // parameter always share one name; renaming a column here renames its parameter too.
    EntityFieldCollection tableFields = CreateEntityFieldCollection(globalState_, executionOptions_, sqlExecutionStep_, GetTablePartitionsTableName());

    DatabaseColumn tableFieldIdentifier = tableFields.Add(globalState_, executionOptions_, CreateIdColumn(globalState_, executionOptions_));  // Key is added as first column for updates, hence passed as argument.
    // The table and partition id columns are registered, but no variable keeps their
    // DatabaseColumn and no parameter in this method carries a value for them; they only appear in
    // the field collection handed to the provider.
    tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "tbe_id", "decimal", null, null));
    tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "ptn_id", "decimal", null, null));
    // Each statistic column is kept in its own variable so that its Name can be reused when the
    // matching parameter is added. Every measure has five columns in the same first, last, min,
    // max, total order.
    DatabaseColumn tableFieldDateRowCountLastChange = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "date_row_cnt_last_change", "datetime", null, null));
    DatabaseColumn tableFieldCountRowsFirst = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "count_rows_first", "decimal", null, null));
    DatabaseColumn tableFieldCountRowsLast = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "count_rows_last", "decimal", null, null));
    DatabaseColumn tableFieldCountRowsMin = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "count_rows_min", "decimal", null, null));
    DatabaseColumn tableFieldCountRowsMax = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "count_rows_max", "decimal", null, null));
    DatabaseColumn tableFieldCountRowsTotal = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "count_rows_total", "decimal", null, null));
    // The updated columns receive the version's number of updated rows, not its net change in row
    // count; the net change goes to the delta columns registered further down.
    DatabaseColumn tableFieldCountRowsUpdatedFirst = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "count_rows_updated_first", "decimal", null, null));
    DatabaseColumn tableFieldCountRowsUpdatedLast = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "count_rows_updated_last", "decimal", null, null));
    DatabaseColumn tableFieldCountRowsUpdatedMin = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "count_rows_updated_min", "decimal", null, null));
    DatabaseColumn tableFieldCountRowsUpdatedMax = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "count_rows_updated_max", "decimal", null, null));
    DatabaseColumn tableFieldCountRowsUpdatedTotal = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "count_rows_updated_total", "decimal", null, null));
    DatabaseColumn tableFieldCountRowsInsertedFirst = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "count_rows_inserted_first", "decimal", null, null));
    DatabaseColumn tableFieldCountRowsInsertedLast = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "count_rows_inserted_last", "decimal", null, null));
    DatabaseColumn tableFieldCountRowsInsertedMin = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "count_rows_inserted_min", "decimal", null, null));
    DatabaseColumn tableFieldCountRowsInsertedMax = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "count_rows_inserted_max", "decimal", null, null));
    DatabaseColumn tableFieldCountRowsInsertedTotal = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "count_rows_inserted_total", "decimal", null, null));
    DatabaseColumn tableFieldCountRowsDeletedFirst = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "count_rows_deleted_first", "decimal", null, null));
    DatabaseColumn tableFieldCountRowsDeletedLast = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "count_rows_deleted_last", "decimal", null, null));
    DatabaseColumn tableFieldCountRowsDeletedMin = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "count_rows_deleted_min", "decimal", null, null));
    DatabaseColumn tableFieldCountRowsDeletedMax = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "count_rows_deleted_max", "decimal", null, null));
    DatabaseColumn tableFieldCountRowsDeletedTotal = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "count_rows_deleted_total", "decimal", null, null));
    // Delta columns are filled from ChangeInRowCountFromPreviousVersion, a signed change, so
    // unlike the other groups their stored values, including the maximum, can be negative.
    DatabaseColumn tableFieldCountRowsDeltaFirst = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "count_rows_delta_first", "decimal", null, null));
    DatabaseColumn tableFieldCountRowsDeltaLast = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "count_rows_delta_last", "decimal", null, null));
    DatabaseColumn tableFieldCountRowsDeltaMin = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "count_rows_delta_min", "decimal", null, null));
    DatabaseColumn tableFieldCountRowsDeltaMax = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "count_rows_delta_max", "decimal", null, null));
    DatabaseColumn tableFieldCountRowsDeltaTotal = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "count_rows_delta_total", "decimal", null, null));
    // Previous columns are filled from the version's NumberOfRowsFromPreviousVersion, the row
    // count of the prior version.
    DatabaseColumn tableFieldCountRowsPreviousFirst = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "count_rows_previous_first", "decimal", null, null));
    DatabaseColumn tableFieldCountRowsPreviousLast = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "count_rows_previous_last", "decimal", null, null));
    DatabaseColumn tableFieldCountRowsPreviousMin = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "count_rows_previous_min", "decimal", null, null));
    DatabaseColumn tableFieldCountRowsPreviousMax = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "count_rows_previous_max", "decimal", null, null));
    DatabaseColumn tableFieldCountRowsPreviousTotal = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "count_rows_previous_total", "decimal", null, null));
    DatabaseColumn tableFieldSeedingTimeSecFirst = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "seeding_time_sec_first", "decimal", null, null));
    DatabaseColumn tableFieldSeedingTimeSecLast = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "seeding_time_sec_last", "decimal", null, null));
    DatabaseColumn tableFieldSeedingTimeSecMin = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "seeding_time_sec_min", "decimal", null, null));
    DatabaseColumn tableFieldSeedingTimeSecMax = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "seeding_time_sec_max", "decimal", null, null));
    DatabaseColumn tableFieldSeedingTimeSecTotal = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "seeding_time_sec_total", "decimal", null, null));
    DatabaseColumn tableFieldEstimatedSizeCharsFirst = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "estimated_size_chars_first", "decimal", null, null));
    DatabaseColumn tableFieldEstimatedSizeCharsLast = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "estimated_size_chars_last", "decimal", null, null));
    DatabaseColumn tableFieldEstimatedSizeCharsMin = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "estimated_size_chars_min", "decimal", null, null));
    DatabaseColumn tableFieldEstimatedSizeCharsMax = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "estimated_size_chars_max", "decimal", null, null));
    DatabaseColumn tableFieldEstimatedSizeCharsTotal = tableFields.Add(globalState_, executionOptions_, new DatabaseColumn(globalState_, executionOptions_, "estimated_size_chars_total", "decimal", null, null));

    QueryObject queryObject = new QueryObject();

    // Restricts the update to rows whose id column equals the partition's Id; the row count check
    // at the end relies on this filter matching exactly one row.
    queryObject.AddFilter(globalState_, executionOptions_, tableFieldIdentifier, CompareOperator.Equals, dataCacheTablePartition_.Id, null);

    //
    // Determine the updated statistics of the table partition.
    //

    decimal currentNumberOfRows = dataCacheTablePartitionVersion_.NumberOfRows ?? 0;
    // All four row count aggregates are computed from the stored values before any of them is
    // overwritten further down. Example: stored first null, max 10, total 30, and a version with 7
    // rows gives first 7, max 10 and total 37; a version whose NumberOfRows is null counts as 0
    // for first, max and total.
    decimal historicalCountRowsFirst = dataCacheTablePartition_.CountRowsFirst ?? currentNumberOfRows;
    // min is given the raw nullable row count rather than the zero-defaulted one, so how a missing
    // count is treated is decided inside min and not by the ?? 0 above.
    decimal? historicalCountRowsMin = min(dataCacheTablePartition_.CountRowsMin, dataCacheTablePartitionVersion_.NumberOfRows);
    // The maximum starts from 0 when nothing is stored yet, so for non-negative row counts the
    // first version's count becomes the maximum, e.g. null and 7 give 7.
    decimal historicalCountRowsMax = Math.Max(dataCacheTablePartition_.CountRowsMax ?? 0, currentNumberOfRows);
    decimal historicalCountRowsTotal = (dataCacheTablePartition_.CountRowsTotal ?? 0) + currentNumberOfRows;

    // This comparison must run before CountRowsLast is overwritten, or it would always see equal
    // values. CountRowsLast is nullable, so a partition with no stored last count compares as
    // different and its first update always sets the date. Example: stored 100 and current 100
    // keep the old date; current 120 takes the version's DateLastGotActiveUtc.
    if (dataCacheTablePartition_.CountRowsLast != currentNumberOfRows)
    {
      dataCacheTablePartition_.DateRowCountLastChangedUtc = dataCacheTablePartitionVersion_.DateLastGotActiveUtc;
    }
    // From here on the partition object holds the new statistics. It is changed in memory before
    // the database update runs, so if the update throws, the object already carries the new
    // values.
    dataCacheTablePartition_.CountRowsLast = currentNumberOfRows;

    // Writes back the aggregates computed above; the order of these four assignments does not
    // matter because each value was taken from the stored fields beforehand.
    dataCacheTablePartition_.CountRowsFirst = historicalCountRowsFirst;
    dataCacheTablePartition_.CountRowsMin = historicalCountRowsMin;
    dataCacheTablePartition_.CountRowsMax = historicalCountRowsMax;
    dataCacheTablePartition_.CountRowsTotal = historicalCountRowsTotal;

    // Each group below follows the same pattern: last is the current value, first is kept once
    // set, minimum uses the nullable source, maximum is floored at zero (except for the net change),
    // and total is a running sum. A missing source value is stored as zero in last, first, maximum and total.
    decimal currentCountRowsPreviousVersion = dataCacheTablePartitionVersion_.NumberOfRowsFromPreviousVersion ?? 0;
    // Last is replaced on every call. First keeps any stored value and takes the current one only
    // when nothing is stored yet; it reads its own stored field, so assigning Last first does not
    // affect it.
    dataCacheTablePartition_.CountRowsPreviousLast = currentCountRowsPreviousVersion;
    dataCacheTablePartition_.CountRowsPreviousFirst = dataCacheTablePartition_.CountRowsPreviousFirst ?? currentCountRowsPreviousVersion;
    dataCacheTablePartition_.CountRowsPreviousMin = min(dataCacheTablePartition_.CountRowsPreviousMin, dataCacheTablePartitionVersion_.NumberOfRowsFromPreviousVersion);
    dataCacheTablePartition_.CountRowsPreviousMax = Math.Max(dataCacheTablePartition_.CountRowsPreviousMax ?? 0, currentCountRowsPreviousVersion);
    // Example: a stored total of 40 and a previous-version count of 12 give 52; a missing count
    // adds 0 and leaves the total unchanged.
    dataCacheTablePartition_.CountRowsPreviousTotal = (dataCacheTablePartition_.CountRowsPreviousTotal ?? 0) + currentCountRowsPreviousVersion;

    // Despite the "updated" in its name, this variable holds the net change in row count, which
    // may be negative. Its maximum starts from the first recorded value, so a run of shrinking
    // versions gives a negative maximum.
    decimal currentCountRowsUpdatedFromPreviousVersion = dataCacheTablePartitionVersion_.ChangeInRowCountFromPreviousVersion ?? 0;
    dataCacheTablePartition_.ChangeInRowCountFromPreviousVersionLast = currentCountRowsUpdatedFromPreviousVersion;
    dataCacheTablePartition_.ChangeInRowCountFromPreviousVersionFirst = dataCacheTablePartition_.ChangeInRowCountFromPreviousVersionFirst ?? currentCountRowsUpdatedFromPreviousVersion;
    dataCacheTablePartition_.ChangeInRowCountFromPreviousVersionMin = min(dataCacheTablePartition_.ChangeInRowCountFromPreviousVersionMin, dataCacheTablePartitionVersion_.ChangeInRowCountFromPreviousVersion);
    // Worked sequence of net changes -3, -5, +2 on a fresh partition: the maximum goes -3, -3, 2,
    // the total goes -3, -8, -6, and first stays -3.
    dataCacheTablePartition_.ChangeInRowCountFromPreviousVersionMax = Math.Max(dataCacheTablePartition_.ChangeInRowCountFromPreviousVersionMax ?? currentCountRowsUpdatedFromPreviousVersion, currentCountRowsUpdatedFromPreviousVersion);
    dataCacheTablePartition_.ChangeInRowCountFromPreviousVersionTotal = (dataCacheTablePartition_.ChangeInRowCountFromPreviousVersionTotal ?? 0) + currentCountRowsUpdatedFromPreviousVersion;

    // Deleted rows follow the general pattern. Example: stored first 2 and max 4 with 9 deleted
    // rows in this version leave first at 2, raise max to 9 and set last to 9.
    decimal currentCountRowsDeletedFromPreviousVersion = dataCacheTablePartitionVersion_.NumberOfRowsDeletedFromPreviousVersion ?? 0;
    dataCacheTablePartition_.CountRowsDeletedLast = currentCountRowsDeletedFromPreviousVersion;
    dataCacheTablePartition_.CountRowsDeletedFirst = dataCacheTablePartition_.CountRowsDeletedFirst ?? currentCountRowsDeletedFromPreviousVersion;
    dataCacheTablePartition_.CountRowsDeletedMin = min(dataCacheTablePartition_.CountRowsDeletedMin, dataCacheTablePartitionVersion_.NumberOfRowsDeletedFromPreviousVersion);
    dataCacheTablePartition_.CountRowsDeletedMax = Math.Max(dataCacheTablePartition_.CountRowsDeletedMax ?? 0, currentCountRowsDeletedFromPreviousVersion);
    dataCacheTablePartition_.CountRowsDeletedTotal = (dataCacheTablePartition_.CountRowsDeletedTotal ?? 0) + currentCountRowsDeletedFromPreviousVersion;

    // Inserted rows are aggregated the same way as deleted rows, each call adding the version's
    // count to the running total.
    decimal currentCountRowsInsertedFromPreviousVersion = dataCacheTablePartitionVersion_.NumberOfRowsInsertedFromPreviousVersion ?? 0;
    dataCacheTablePartition_.CountRowsInsertedLast = currentCountRowsInsertedFromPreviousVersion;
    dataCacheTablePartition_.CountRowsInsertedFirst = dataCacheTablePartition_.CountRowsInsertedFirst ?? currentCountRowsInsertedFromPreviousVersion;
    dataCacheTablePartition_.CountRowsInsertedMin = min(dataCacheTablePartition_.CountRowsInsertedMin, dataCacheTablePartitionVersion_.NumberOfRowsInsertedFromPreviousVersion);
    dataCacheTablePartition_.CountRowsInsertedMax = Math.Max(dataCacheTablePartition_.CountRowsInsertedMax ?? 0, currentCountRowsInsertedFromPreviousVersion);
    dataCacheTablePartition_.CountRowsInsertedTotal = (dataCacheTablePartition_.CountRowsInsertedTotal ?? 0) + currentCountRowsInsertedFromPreviousVersion;

    // This second variable holds the number of updated rows, kept apart from the net change held
    // in currentCountRowsUpdatedFromPreviousVersion above; mixing the two up would write the net
    // change into the updated columns.
    decimal currentCountRowsUpdatedFromPreviousVersion2 = dataCacheTablePartitionVersion_.NumberOfRowsUpdatedFromPreviousVersion ?? 0;
    dataCacheTablePartition_.CountRowsUpdatedLast = currentCountRowsUpdatedFromPreviousVersion2;
    dataCacheTablePartition_.CountRowsUpdatedFirst = dataCacheTablePartition_.CountRowsUpdatedFirst ?? currentCountRowsUpdatedFromPreviousVersion2;
    dataCacheTablePartition_.CountRowsUpdatedMin = min(dataCacheTablePartition_.CountRowsUpdatedMin, dataCacheTablePartitionVersion_.NumberOfRowsUpdatedFromPreviousVersion);
    dataCacheTablePartition_.CountRowsUpdatedMax = Math.Max(dataCacheTablePartition_.CountRowsUpdatedMax ?? 0, currentCountRowsUpdatedFromPreviousVersion2);
    dataCacheTablePartition_.CountRowsUpdatedTotal = (dataCacheTablePartition_.CountRowsUpdatedTotal ?? 0) + currentCountRowsUpdatedFromPreviousVersion2;

    // Seeding time is aggregated the same way; a version without a seeding time adds 0 to the
    // total and does not lower the maximum.
    decimal seedingTimeSec = dataCacheTablePartitionVersion_.SeedingTimeSec ?? 0;
    dataCacheTablePartition_.SeedingTimeSecLast = seedingTimeSec;
    dataCacheTablePartition_.SeedingTimeSecFirst = dataCacheTablePartition_.SeedingTimeSecFirst ?? seedingTimeSec;
    dataCacheTablePartition_.SeedingTimeSecMin = min(dataCacheTablePartition_.SeedingTimeSecMin, dataCacheTablePartitionVersion_.SeedingTimeSec);
    dataCacheTablePartition_.SeedingTimeSecMax = Math.Max(dataCacheTablePartition_.SeedingTimeSecMax ?? 0, seedingTimeSec);
    dataCacheTablePartition_.SeedingTimeSecTotal = (dataCacheTablePartition_.SeedingTimeSecTotal ?? 0) + seedingTimeSec;

    // Estimated size is aggregated the same way; with no stored values and a version size of 500,
    // first, last, max and total all become 500.
    decimal estimatedSizeChars = dataCacheTablePartitionVersion_.EstimatedSizeCharacters ?? 0;
    dataCacheTablePartition_.EstimatedSizeCharsLast = estimatedSizeChars;
    dataCacheTablePartition_.EstimatedSizeCharsFirst = dataCacheTablePartition_.EstimatedSizeCharsFirst ?? estimatedSizeChars;
    dataCacheTablePartition_.EstimatedSizeCharsMin = min(dataCacheTablePartition_.EstimatedSizeCharsMin, dataCacheTablePartitionVersion_.EstimatedSizeCharacters);
    dataCacheTablePartition_.EstimatedSizeCharsMax = Math.Max(dataCacheTablePartition_.EstimatedSizeCharsMax ?? 0, estimatedSizeChars);
    dataCacheTablePartition_.EstimatedSizeCharsTotal = (dataCacheTablePartition_.EstimatedSizeCharsTotal ?? 0) + estimatedSizeChars;

    // Each parameter is named after its DatabaseColumn and carries the value just stored on the
    // partition object, so the row receives what the object now holds. The nullable min values are
    // bound as they are, and may be null.
    ParameterList parameterList = new ParameterList();

    // The date is always sent; when the row count did not change it carries the stored date back
    // unchanged.
    parameterList.Add(globalState_, executionOptions_, tableFieldDateRowCountLastChange.Name, "datetime", dataCacheTablePartition_.DateRowCountLastChangedUtc, null, false, false);

    // The row count parameters are bound from the partition fields assigned above rather than from
    // the local historical variables, which hold the same values at this point.
    parameterList.Add(globalState_, executionOptions_, tableFieldCountRowsFirst.Name, "decimal", dataCacheTablePartition_.CountRowsFirst, null, false, false);
    parameterList.Add(globalState_, executionOptions_, tableFieldCountRowsLast.Name, "decimal", dataCacheTablePartition_.CountRowsLast, null, false, false);
    parameterList.Add(globalState_, executionOptions_, tableFieldCountRowsMin.Name, "decimal", dataCacheTablePartition_.CountRowsMin, null, false, false);
    parameterList.Add(globalState_, executionOptions_, tableFieldCountRowsMax.Name, "decimal", dataCacheTablePartition_.CountRowsMax, null, false, false);
    parameterList.Add(globalState_, executionOptions_, tableFieldCountRowsTotal.Name, "decimal", dataCacheTablePartition_.CountRowsTotal, null, false, false);

    parameterList.Add(globalState_, executionOptions_, tableFieldCountRowsPreviousFirst.Name, "decimal", dataCacheTablePartition_.CountRowsPreviousFirst, null, false, false);
    parameterList.Add(globalState_, executionOptions_, tableFieldCountRowsPreviousLast.Name, "decimal", dataCacheTablePartition_.CountRowsPreviousLast, null, false, false);
    parameterList.Add(globalState_, executionOptions_, tableFieldCountRowsPreviousMin.Name, "decimal", dataCacheTablePartition_.CountRowsPreviousMin, null, false, false);
    parameterList.Add(globalState_, executionOptions_, tableFieldCountRowsPreviousMax.Name, "decimal", dataCacheTablePartition_.CountRowsPreviousMax, null, false, false);
    parameterList.Add(globalState_, executionOptions_, tableFieldCountRowsPreviousTotal.Name, "decimal", dataCacheTablePartition_.CountRowsPreviousTotal, null, false, false);

    // The delta columns are bound to the ChangeInRowCount properties rather than to a CountRows
    // property, matching the column registration above.
    parameterList.Add(globalState_, executionOptions_, tableFieldCountRowsDeltaFirst.Name, "decimal", dataCacheTablePartition_.ChangeInRowCountFromPreviousVersionFirst, null, false, false);
    parameterList.Add(globalState_, executionOptions_, tableFieldCountRowsDeltaLast.Name, "decimal", dataCacheTablePartition_.ChangeInRowCountFromPreviousVersionLast, null, false, false);
    parameterList.Add(globalState_, executionOptions_, tableFieldCountRowsDeltaMin.Name, "decimal", dataCacheTablePartition_.ChangeInRowCountFromPreviousVersionMin, null, false, false);
    parameterList.Add(globalState_, executionOptions_, tableFieldCountRowsDeltaMax.Name, "decimal", dataCacheTablePartition_.ChangeInRowCountFromPreviousVersionMax, null, false, false);
    parameterList.Add(globalState_, executionOptions_, tableFieldCountRowsDeltaTotal.Name, "decimal", dataCacheTablePartition_.ChangeInRowCountFromPreviousVersionTotal, null, false, false);

    parameterList.Add(globalState_, executionOptions_, tableFieldCountRowsDeletedFirst.Name, "decimal", dataCacheTablePartition_.CountRowsDeletedFirst, null, false, false);
    parameterList.Add(globalState_, executionOptions_, tableFieldCountRowsDeletedLast.Name, "decimal", dataCacheTablePartition_.CountRowsDeletedLast, null, false, false);
    parameterList.Add(globalState_, executionOptions_, tableFieldCountRowsDeletedMin.Name, "decimal", dataCacheTablePartition_.CountRowsDeletedMin, null, false, false);
    parameterList.Add(globalState_, executionOptions_, tableFieldCountRowsDeletedMax.Name, "decimal", dataCacheTablePartition_.CountRowsDeletedMax, null, false, false);
    parameterList.Add(globalState_, executionOptions_, tableFieldCountRowsDeletedTotal.Name, "decimal", dataCacheTablePartition_.CountRowsDeletedTotal, null, false, false);

    parameterList.Add(globalState_, executionOptions_, tableFieldCountRowsInsertedFirst.Name, "decimal", dataCacheTablePartition_.CountRowsInsertedFirst, null, false, false);
    parameterList.Add(globalState_, executionOptions_, tableFieldCountRowsInsertedLast.Name, "decimal", dataCacheTablePartition_.CountRowsInsertedLast, null, false, false);
    parameterList.Add(globalState_, executionOptions_, tableFieldCountRowsInsertedMin.Name, "decimal", dataCacheTablePartition_.CountRowsInsertedMin, null, false, false);
    parameterList.Add(globalState_, executionOptions_, tableFieldCountRowsInsertedMax.Name, "decimal", dataCacheTablePartition_.CountRowsInsertedMax, null, false, false);
    parameterList.Add(globalState_, executionOptions_, tableFieldCountRowsInsertedTotal.Name, "decimal", dataCacheTablePartition_.CountRowsInsertedTotal, null, false, false);

    // The updated columns are bound to the CountRowsUpdated values, which came from
    // NumberOfRowsUpdatedFromPreviousVersion.
    parameterList.Add(globalState_, executionOptions_, tableFieldCountRowsUpdatedFirst.Name, "decimal", dataCacheTablePartition_.CountRowsUpdatedFirst, null, false, false);
    parameterList.Add(globalState_, executionOptions_, tableFieldCountRowsUpdatedLast.Name, "decimal", dataCacheTablePartition_.CountRowsUpdatedLast, null, false, false);
    parameterList.Add(globalState_, executionOptions_, tableFieldCountRowsUpdatedMin.Name, "decimal", dataCacheTablePartition_.CountRowsUpdatedMin, null, false, false);
    parameterList.Add(globalState_, executionOptions_, tableFieldCountRowsUpdatedMax.Name, "decimal", dataCacheTablePartition_.CountRowsUpdatedMax, null, false, false);
    parameterList.Add(globalState_, executionOptions_, tableFieldCountRowsUpdatedTotal.Name, "decimal", dataCacheTablePartition_.CountRowsUpdatedTotal, null, false, false);

    parameterList.Add(globalState_, executionOptions_, tableFieldSeedingTimeSecFirst.Name, "decimal", dataCacheTablePartition_.SeedingTimeSecFirst, null, false, false);
    parameterList.Add(globalState_, executionOptions_, tableFieldSeedingTimeSecLast.Name, "decimal", dataCacheTablePartition_.SeedingTimeSecLast, null, false, false);
    parameterList.Add(globalState_, executionOptions_, tableFieldSeedingTimeSecMin.Name, "decimal", dataCacheTablePartition_.SeedingTimeSecMin, null, false, false);
    parameterList.Add(globalState_, executionOptions_, tableFieldSeedingTimeSecMax.Name, "decimal", dataCacheTablePartition_.SeedingTimeSecMax, null, false, false);
    parameterList.Add(globalState_, executionOptions_, tableFieldSeedingTimeSecTotal.Name, "decimal", dataCacheTablePartition_.SeedingTimeSecTotal, null, false, false);

    parameterList.Add(globalState_, executionOptions_, tableFieldEstimatedSizeCharsFirst.Name, "decimal", dataCacheTablePartition_.EstimatedSizeCharsFirst, null, false, false);
    parameterList.Add(globalState_, executionOptions_, tableFieldEstimatedSizeCharsLast.Name, "decimal", dataCacheTablePartition_.EstimatedSizeCharsLast, null, false, false);
    parameterList.Add(globalState_, executionOptions_, tableFieldEstimatedSizeCharsMin.Name, "decimal", dataCacheTablePartition_.EstimatedSizeCharsMin, null, false, false);
    parameterList.Add(globalState_, executionOptions_, tableFieldEstimatedSizeCharsMax.Name, "decimal", dataCacheTablePartition_.EstimatedSizeCharsMax, null, false, false);
    parameterList.Add(globalState_, executionOptions_, tableFieldEstimatedSizeCharsTotal.Name, "decimal", dataCacheTablePartition_.EstimatedSizeCharsTotal, null, false, false);

    // Both helpers receive the provider, the field collection and the parameter list after all
    // statistic parameters are in place, so whatever they add joins the same update; they have to
    // run before Update for that to happen.
    EnsureColumnsAndAddStringParameter(globalState_, executionOptions_, sqlExecutionStep_, tableProvider, tableFields, parameterList, "itgendch778");

    EnsureColumnsAndAddBoolParameter(globalState_, executionOptions_, sqlExecutionStep_, tableProvider, tableFields, parameterList, true);

    // A null result set is passed as the last argument; the code uses only the status and the
    // affected row count returned by Update.
    ResultSet suppressReturning = null;

    // Runs the update through the backing provider looked up at the start, with the id filter
    // choosing the row and the parameter list supplying the values.
    var (updateResultStatus, rowsUpdated) = tableProvider.Update(
      globalState_,
      executionOptions_,
      sqlExecutionStep_,
      tableFields,
      queryObject,
      parameterList,
      suppressReturning);

    // A status that is not a success state is thrown as a system exception carrying the status in
    // its message, before the row count is examined.
    if (!updateResultStatus.IsSuccessState())
    {
      throw new DraritixSystemException(
        globalState_,
        executionOptions_,
        "itgendch449",
        $"Invalid result status '{updateResultStatus}'.");
    }

    // Given the filter on the id, zero rows means no stored row has this partition's id and more
    // than one means the id is shared; both cases throw with the actual count in the message.
    if (rowsUpdated != 1)
    {
      throw new DraritixSystemException(globalState_, executionOptions_, "itgendch719",
        $"Exactly one row should have updated been instead instead of {rowsUpdated:N0}.");
    }

    // The counter is raised by one only after the status and row count checks pass, so failed or
    // mismatched updates are not counted.
    IncreaseStatistic(globalState_, executionOptions_, sqlExecutionStep_, "count-metadata-table-partition-update-statistics", 1L);
  }

  #endregion
}
