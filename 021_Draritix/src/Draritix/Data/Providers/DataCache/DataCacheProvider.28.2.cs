/*
 * Writes accumulated statistics and state back into existing rows of data cache metadata tables
 * through a generic ANSI SQL provider. createTableRowCountRecord folds one partition version's
 * measurements into running first, last, minimum, maximum and total values kept on the partition
 * object, then updates that partition's row in the row-count table. createTableRecord writes a
 * table's logical view creation date and overall view MD5 into the table's row. Both follow one
 * sequence: obtain the provider, build a field collection, filter on the row id, fill a parameter
 * list, prepare the update and where clauses, run the update, require a success status and exactly
 * one affected row, then emit an audit statement.
 */
using System;
using System.Collections.Concurrent;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.DataCache
{
    public partial class DataCacheProvider :
        GenericServiceDataProvider
    {
        /// <inheridoc />
        public override String Name      => "dcs";

        /// <summary>
        /// Merges one partition version's measurements into the running statistics stored on the
        /// partition, then persists them. Each measure keeps five aggregates: first (set only while
        /// still null), last (overwritten on every call), min, max, and total (a running sum). The
        /// partition object is changed in place before the database call, so it already holds the
        /// new values if the update throws. Calling this twice for the same version adds that
        /// version twice to every total.
        /// </summary>
        private void createTableRowCountRecord(GlobalState bs, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DcTablePartition currentTablePartition, DcTablePartitionVersion currentTablePartitionVersion)
        {
            // The same provider instance goes to both statement-preparing helpers and then runs
            // the update, so all three steps act on one provider.
            var ansiSqlProvider = getAnsiSqlGenericProvider(bs, executionOptions, sqlExecutionStep);

            // The collection is scoped to the row-count table, and the field objects returned
            // below supply the names used as parameter keys later.
            var fields =
                getCommonEntityFieldCollection(
                    bs, executionOptions, sqlExecutionStep, SqlDataCacheProvider.DataCacheTableRowCount
                );

            // The id field is kept in a variable because it is the filter column that picks the
            // row to update.
            var fieldId       = fields.Add(bs, executionOptions, DataCacheCommon.ColumnId);

            // The table and partition identifier columns join the collection, but the parameter
            // list below supplies values only for the date and statistics columns.
            fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "tbe_id", "decimal"));
            fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "ptn_id", "decimal"));

            // Receives DateRowCountLastChangedUtc, which is reassigned only when the row count
            // differs from the last recorded one.
            var fieldDateRowCountLastChangedUtc  = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "date_row_cnt_last_change", "datetime"));
            // Every measure uses the same five column suffixes (first, last, min, max, total), all
            // declared as decimal.
            var fieldCountRowsFirst                  = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "count_rows_first", "decimal"));
            var fieldCountRowsLast                   = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "count_rows_last", "decimal"));
            var fieldCountRowsMin                   = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "count_rows_min", "decimal"));
            var fieldCountRowsMax                   = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "count_rows_max", "decimal"));
            var fieldCountRowsTotal                 = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "count_rows_total", "decimal"));

            // Updated, inserted and deleted counts each accumulate independently; none is derived
            // from another or from the change in row count.
            var fieldCountRowsUpdatedFirst          = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "count_rows_updated_first", "decimal"));
            var fieldCountRowsUpdatedLast           = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "count_rows_updated_last", "decimal"));
            var fieldCountRowsUpdatedMin            = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "count_rows_updated_min", "decimal"));
            var fieldCountRowsUpdatedMax            = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "count_rows_updated_max", "decimal"));
            var fieldCountRowsUpdatedTotal          = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "count_rows_updated_total", "decimal"));

            var fieldCountRowsInsertedFirst         = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "count_rows_inserted_first", "decimal"));
            var fieldCountRowsInsertedLast          = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "count_rows_inserted_last", "decimal"));
            var fieldCountRowsInsertedMin           = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "count_rows_inserted_min", "decimal"));
            var fieldCountRowsInsertedMax           = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "count_rows_inserted_max", "decimal"));
            var fieldCountRowsInsertedTotal         = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "count_rows_inserted_total", "decimal"));

            var fieldCountRowsDeletedFirst          = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "count_rows_deleted_first", "decimal"));
            var fieldCountRowsDeletedLast           = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "count_rows_deleted_last", "decimal"));
            var fieldCountRowsDeletedMin            = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "count_rows_deleted_min", "decimal"));
            var fieldCountRowsDeletedMax            = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "count_rows_deleted_max", "decimal"));
            var fieldCountRowsDeletedTotal          = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "count_rows_deleted_total", "decimal"));

            // The delta group is filled from the ChangeInRowCountFromPreviousVersion properties
            // rather than from properties named after delta.
            var fieldCountRowsDeltaFirst            = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "count_rows_delta_first", "decimal"));
            var fieldCountRowsDeltaLast             = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "count_rows_delta_last", "decimal"));
            var fieldCountRowsDeltaMin              = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "count_rows_delta_min", "decimal"));
            var fieldCountRowsDeltaMax              = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "count_rows_delta_max", "decimal"));
            var fieldCountRowsDeltaTotal            = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "count_rows_delta_total", "decimal"));

            // Filled from the version's NumberOfRowsFromPreviousVersion.
            var fieldCountRowsPreviousFirst          = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "count_rows_previous_first", "decimal"));
            var fieldCountRowsPreviousLast           = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "count_rows_previous_last", "decimal"));
            var fieldCountRowsPreviousMin            = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "count_rows_previous_min", "decimal"));
            var fieldCountRowsPreviousMax            = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "count_rows_previous_max", "decimal"));
            var fieldCountRowsPreviousTotal          = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "count_rows_previous_total", "decimal"));

            // Filled from the version's SeedingTimeSec.
            var fieldSeedingTimeSecFirst            = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "seeding_time_sec_first", "decimal"));
            var fieldSeedingTimeSecLast             = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "seeding_time_sec_last", "decimal"));
            var fieldSeedingTimeSecMin              = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "seeding_time_sec_min", "decimal"));
            var fieldSeedingTimeSecMax              = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "seeding_time_sec_max", "decimal"));
            var fieldSeedingTimeSecTotal            = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "seeding_time_sec_total", "decimal"));

            // Filled from the version's EstimatedSizeCharacters.
            var fieldEstimatedSizeCharsFirst         = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "estimated_size_chars_first", "decimal"));
            var fieldEstimatedSizeCharsLast          = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "estimated_size_chars_last", "decimal"));
            var fieldEstimatedSizeCharsMin           = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "estimated_size_chars_min", "decimal"));
            var fieldEstimatedSizeCharsMax           = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "estimated_size_chars_max", "decimal"));
            var fieldEstimatedSizeCharsTotal         = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "estimated_size_chars_total", "decimal"));

            //
            // Query definition object to identify the row to change.
            //
            var updateQueryObject = new QueryObject();
            // After the update runs, the affected-row count is checked to make sure this Id
            // matched exactly one row.
            updateQueryObject.AddFilter(bs, executionOptions, fieldId, CompareOperator.Equals, currentTablePartition.Id);

            // A missing row count counts as 0 for last, max and total. For example, if
            // NumberOfRows is null, previousCountRows is 0, the total grows by 0, and last becomes
            // 0.
            var               previousCountRows = currentTablePartitionVersion.NumberOfRows ?? 0;
            // First is set only while it is still null, so it keeps the count from the first call.
            // For example, a first call with 120 stores 120, and later calls with 150 leave it at
            // 120.
            var               newCountRowsFirst = currentTablePartition.CountRowsFirst     ?? previousCountRows;
            // min receives the raw nullable count, not the value defaulted to 0, so min itself
            // decides how a missing count affects the minimum.
            var               newCountRowsMin   = min(currentTablePartition.CountRowsMin, currentTablePartitionVersion.NumberOfRows);
            // A missing maximum starts from 0, so this maximum is never below 0. For example, with
            // no earlier maximum and 120 rows it becomes 120; a later count of 150 raises it to
            // 150.
            var               newCountRowsMax   = Math.Max(currentTablePartition.CountRowsMax ?? 0, previousCountRows);
            // A running sum over every call. For example, 120 and then 150 give 270.
            var               newCountRowsTotal = (currentTablePartition.CountRowsTotal ?? 0) + previousCountRows;

            // This comparison must run before CountRowsLast is overwritten below; after that
            // assignment it could only be false. A null CountRowsLast is unequal to every count,
            // so a partition with no recorded last count always gets the date stamped. For
            // example, a last count of 120 followed by 150 stamps the date, but 150 followed by
            // 150 does not.
            if (currentTablePartition.CountRowsLast != previousCountRows)
            {
                //
                // The new count is different from the previous count; register when the row count last changed.
                // 
                currentTablePartition.DateRowCountLastChangedUtc = currentTablePartitionVersion.DateLastGotActiveUtc;
            }
                
            // Storing the aggregates on the partition makes them the starting point for the next
            // call and the source of the parameter values below.
            currentTablePartition.CountRowsLast                     = previousCountRows;
            currentTablePartition.CountRowsFirst                    = newCountRowsFirst;
            currentTablePartition.CountRowsMin                      = newCountRowsMin;
            currentTablePartition.CountRowsMax                      = newCountRowsMax;
            currentTablePartition.CountRowsTotal                    = newCountRowsTotal;
                                                                    
            // The remaining groups repeat one pattern: default the version value to 0, store it as
            // last, keep first if already set, and fold the value into min, max and total.
            var newCountRowsPreviousLast                            = currentTablePartitionVersion.NumberOfRowsFromPreviousVersion ?? 0;
            currentTablePartition.CountRowsPreviousLast             = newCountRowsPreviousLast;
            currentTablePartition.CountRowsPreviousFirst            = currentTablePartition.CountRowsPreviousFirst ?? newCountRowsPreviousLast;
            // As with the row count, min gets the raw nullable value rather than the one defaulted
            // to 0.
            currentTablePartition.CountRowsPreviousMin              = min(currentTablePartition.CountRowsPreviousMin, currentTablePartitionVersion.NumberOfRowsFromPreviousVersion);
            // For example, previous counts of 0 and then 40 give a maximum of 40; a missing
            // previous count on the first call stores 0.
            currentTablePartition.CountRowsPreviousMax              = Math.Max(currentTablePartition.CountRowsPreviousMax ?? 0, newCountRowsPreviousLast);
            // For example, previous counts of 100 and then 120 give a total of 220.
            currentTablePartition.CountRowsPreviousTotal            = (currentTablePartition.CountRowsPreviousTotal ?? 0) + newCountRowsPreviousLast;
                                                                    
            // A missing change defaults to 0, so it still adds to the totals and can become first.
            var newChangeInRowCountFromPreviousVersionLast          = currentTablePartitionVersion.ChangeInRowCountFromPreviousVersion ?? 0;
            currentTablePartition.ChangeInRowCountFromPreviousVersionLast   = newChangeInRowCountFromPreviousVersionLast;
            currentTablePartition.ChangeInRowCountFromPreviousVersionFirst  = currentTablePartition.ChangeInRowCountFromPreviousVersionFirst ?? newChangeInRowCountFromPreviousVersionLast;
            // The minimum again receives the raw nullable change.
            currentTablePartition.ChangeInRowCountFromPreviousVersionMin    = min(currentTablePartition.ChangeInRowCountFromPreviousVersionMin, currentTablePartitionVersion.ChangeInRowCountFromPreviousVersion);
            // A missing maximum starts from the current change. Example: no earlier maximum and a
            // change of -5 stores -5.
            currentTablePartition.ChangeInRowCountFromPreviousVersionMax    = Math.Max(currentTablePartition.ChangeInRowCountFromPreviousVersionMax ?? newChangeInRowCountFromPreviousVersionLast, newChangeInRowCountFromPreviousVersionLast);
            // Totals add the changes with their signs, so growth and shrinkage can cancel. For
            // example, -5 followed by +8 gives a total of 3.
            currentTablePartition.ChangeInRowCountFromPreviousVersionTotal  = (currentTablePartition.ChangeInRowCountFromPreviousVersionTotal ?? 0) + newChangeInRowCountFromPreviousVersionLast;
                                                                            
            // A missing deleted count is stored as 0 and adds nothing to the total.
            var newCountRowsDeletedLast                             = currentTablePartitionVersion.NumberOfRowsDeletedFromPreviousVersion ?? 0;
            currentTablePartition.CountRowsDeletedLast              = newCountRowsDeletedLast;
            currentTablePartition.CountRowsDeletedFirst             = currentTablePartition.CountRowsDeletedFirst ?? newCountRowsDeletedLast;
            currentTablePartition.CountRowsDeletedMin               = min(currentTablePartition.CountRowsDeletedMin, currentTablePartitionVersion.NumberOfRowsDeletedFromPreviousVersion);
            // For example, deleted counts of 3 and then 0 keep the maximum at 3 while last becomes
            // 0.
            currentTablePartition.CountRowsDeletedMax               = Math.Max(currentTablePartition.CountRowsDeletedMax ?? 0, newCountRowsDeletedLast);
            currentTablePartition.CountRowsDeletedTotal             = (currentTablePartition.CountRowsDeletedTotal ?? 0) + newCountRowsDeletedLast;
                                                                    
            var newCountRowsInsertedLast                            = currentTablePartitionVersion.NumberOfRowsInsertedFromPreviousVersion ?? 0;
            currentTablePartition.CountRowsInsertedLast             = newCountRowsInsertedLast;
            currentTablePartition.CountRowsInsertedFirst            = currentTablePartition.CountRowsInsertedFirst ?? newCountRowsInsertedLast;
            // As in every group, min gets the raw nullable inserted count.
            currentTablePartition.CountRowsInsertedMin              = min(currentTablePartition.CountRowsInsertedMin, currentTablePartitionVersion.NumberOfRowsInsertedFromPreviousVersion);
            currentTablePartition.CountRowsInsertedMax              = Math.Max(currentTablePartition.CountRowsInsertedMax ?? 0, newCountRowsInsertedLast);
            currentTablePartition.CountRowsInsertedTotal            = (currentTablePartition.CountRowsInsertedTotal ?? 0) + newCountRowsInsertedLast;
                                                                    
            var newCountRowsUpdatedLast                             = currentTablePartitionVersion.NumberOfRowsUpdatedFromPreviousVersion ?? 0;
            currentTablePartition.CountRowsUpdatedLast              = newCountRowsUpdatedLast;
            currentTablePartition.CountRowsUpdatedFirst             = currentTablePartition.CountRowsUpdatedFirst ?? newCountRowsUpdatedLast;
            // The same pattern applies to updated rows: first is kept, last is replaced, and the
            // total accumulates.
            currentTablePartition.CountRowsUpdatedMin               = min(currentTablePartition.CountRowsUpdatedMin, currentTablePartitionVersion.NumberOfRowsUpdatedFromPreviousVersion);
            currentTablePartition.CountRowsUpdatedMax               = Math.Max(currentTablePartition.CountRowsUpdatedMax ?? 0, newCountRowsUpdatedLast);
            currentTablePartition.CountRowsUpdatedTotal             = (currentTablePartition.CountRowsUpdatedTotal ?? 0) + newCountRowsUpdatedLast;
                                                                    
            // Seeding-time totals add up the seconds of every version folded in; no call count is
            // stored alongside them.
            var newSeedingTimeSecLast                               = currentTablePartitionVersion.SeedingTimeSec ?? 0;
            currentTablePartition.SeedingTimeSecLast                = newSeedingTimeSecLast;
            currentTablePartition.SeedingTimeSecFirst               = currentTablePartition.SeedingTimeSecFirst ?? newSeedingTimeSecLast;
            currentTablePartition.SeedingTimeSecMin                 = min(currentTablePartition.SeedingTimeSecMin, currentTablePartitionVersion.SeedingTimeSec);
            currentTablePartition.SeedingTimeSecMax                 = Math.Max(currentTablePartition.SeedingTimeSecMax ?? 0, newSeedingTimeSecLast);
            // For example, seeding times of 12 and then 8 seconds give first 12, last 8, max 12
            // and total 20.
            currentTablePartition.SeedingTimeSecTotal               = (currentTablePartition.SeedingTimeSecTotal ?? 0) + newSeedingTimeSecLast;
                                                                    
            // For example, sizes of 1000, 400 and 900 over three calls give first 1000, last 900,
            // max 1000 and total 2300.
            var newEstimatedSizeCharsLast                           = currentTablePartitionVersion.EstimatedSizeCharacters ?? 0;
            currentTablePartition.EstimatedSizeCharsLast            = newEstimatedSizeCharsLast;
            currentTablePartition.EstimatedSizeCharsFirst           = currentTablePartition.EstimatedSizeCharsFirst ?? newEstimatedSizeCharsLast;
            currentTablePartition.EstimatedSizeCharsMin             = min(currentTablePartition.EstimatedSizeCharsMin, currentTablePartitionVersion.EstimatedSizeCharacters);
            currentTablePartition.EstimatedSizeCharsMax             = Math.Max(currentTablePartition.EstimatedSizeCharsMax ?? 0, newEstimatedSizeCharsLast);
            currentTablePartition.EstimatedSizeCharsTotal           = (currentTablePartition.EstimatedSizeCharsTotal ?? 0) + newEstimatedSizeCharsLast;

            // Each parameter takes its name from the matching field object above, pairing a column
            // with the partition property that supplies its value.
            var insertParameters = new ParameterList();

            // The date is sent even when this call did not change it, so a value set on an earlier
            // call is carried forward.
            insertParameters.Add(bs, executionOptions, fieldDateRowCountLastChangedUtc.Name ,   "datetime" ,    currentTablePartition.DateRowCountLastChangedUtc);

            // These values come from the partition object after the merge above, not from the
            // version object.
            insertParameters.Add(bs, executionOptions, fieldCountRowsFirst.Name           ,   "decimal"  ,    currentTablePartition.CountRowsFirst);
            insertParameters.Add(bs, executionOptions, fieldCountRowsLast.Name            ,   "decimal"  ,    currentTablePartition.CountRowsLast);
            insertParameters.Add(bs, executionOptions, fieldCountRowsMin.Name             ,   "decimal"  ,    currentTablePartition.CountRowsMin);
            insertParameters.Add(bs, executionOptions, fieldCountRowsMax.Name             ,   "decimal"  ,    currentTablePartition.CountRowsMax);
            insertParameters.Add(bs, executionOptions, fieldCountRowsTotal.Name           ,   "decimal"  ,    currentTablePartition.CountRowsTotal);

            insertParameters.Add(bs, executionOptions, fieldCountRowsPreviousFirst.Name            ,   "decimal"  ,    currentTablePartition.CountRowsPreviousFirst);
            insertParameters.Add(bs, executionOptions, fieldCountRowsPreviousLast.Name             ,   "decimal"  ,    currentTablePartition.CountRowsPreviousLast);
            insertParameters.Add(bs, executionOptions, fieldCountRowsPreviousMin.Name              ,   "decimal"  ,    currentTablePartition.CountRowsPreviousMin);
            insertParameters.Add(bs, executionOptions, fieldCountRowsPreviousMax.Name              ,   "decimal"  ,    currentTablePartition.CountRowsPreviousMax);
            insertParameters.Add(bs, executionOptions, fieldCountRowsPreviousTotal.Name            ,   "decimal"  ,    currentTablePartition.CountRowsPreviousTotal);

            // The delta columns take the ChangeInRowCountFromPreviousVersion aggregates.
            insertParameters.Add(bs, executionOptions, fieldCountRowsDeltaFirst.Name              ,   "decimal"  ,    currentTablePartition.ChangeInRowCountFromPreviousVersionFirst);
            insertParameters.Add(bs, executionOptions, fieldCountRowsDeltaLast.Name               ,   "decimal"  ,    currentTablePartition.ChangeInRowCountFromPreviousVersionLast);
            insertParameters.Add(bs, executionOptions, fieldCountRowsDeltaMin.Name                ,   "decimal"  ,    currentTablePartition.ChangeInRowCountFromPreviousVersionMin);
            insertParameters.Add(bs, executionOptions, fieldCountRowsDeltaMax.Name                ,   "decimal"  ,    currentTablePartition.ChangeInRowCountFromPreviousVersionMax);
            insertParameters.Add(bs, executionOptions, fieldCountRowsDeltaTotal.Name              ,   "decimal"  ,    currentTablePartition.ChangeInRowCountFromPreviousVersionTotal);

            // Deleted, inserted and updated groups are passed in that order, each with its five
            // aggregates.
            insertParameters.Add(bs, executionOptions, fieldCountRowsDeletedFirst.Name            ,   "decimal"  ,    currentTablePartition.CountRowsDeletedFirst);
            insertParameters.Add(bs, executionOptions, fieldCountRowsDeletedLast.Name             ,   "decimal"  ,    currentTablePartition.CountRowsDeletedLast);
            insertParameters.Add(bs, executionOptions, fieldCountRowsDeletedMin.Name              ,   "decimal"  ,    currentTablePartition.CountRowsDeletedMin);
            insertParameters.Add(bs, executionOptions, fieldCountRowsDeletedMax.Name              ,   "decimal"  ,    currentTablePartition.CountRowsDeletedMax);
            insertParameters.Add(bs, executionOptions, fieldCountRowsDeletedTotal.Name            ,   "decimal"  ,    currentTablePartition.CountRowsDeletedTotal);

            insertParameters.Add(bs, executionOptions, fieldCountRowsInsertedFirst.Name           ,   "decimal"  ,    currentTablePartition.CountRowsInsertedFirst);
            insertParameters.Add(bs, executionOptions, fieldCountRowsInsertedLast.Name            ,   "decimal"  ,    currentTablePartition.CountRowsInsertedLast);
            insertParameters.Add(bs, executionOptions, fieldCountRowsInsertedMin.Name             ,   "decimal"  ,    currentTablePartition.CountRowsInsertedMin);
            insertParameters.Add(bs, executionOptions, fieldCountRowsInsertedMax.Name             ,   "decimal"  ,    currentTablePartition.CountRowsInsertedMax);
            insertParameters.Add(bs, executionOptions, fieldCountRowsInsertedTotal.Name           ,   "decimal"  ,    currentTablePartition.CountRowsInsertedTotal);

            insertParameters.Add(bs, executionOptions, fieldCountRowsUpdatedFirst.Name            ,   "decimal"  ,    currentTablePartition.CountRowsUpdatedFirst);
            insertParameters.Add(bs, executionOptions, fieldCountRowsUpdatedLast.Name             ,   "decimal"  ,    currentTablePartition.CountRowsUpdatedLast);
            insertParameters.Add(bs, executionOptions, fieldCountRowsUpdatedMin.Name              ,   "decimal"  ,    currentTablePartition.CountRowsUpdatedMin);
            insertParameters.Add(bs, executionOptions, fieldCountRowsUpdatedMax.Name              ,   "decimal"  ,    currentTablePartition.CountRowsUpdatedMax);
            insertParameters.Add(bs, executionOptions, fieldCountRowsUpdatedTotal.Name            ,   "decimal"  ,    currentTablePartition.CountRowsUpdatedTotal);

            // Seeding-time parameters use the same decimal type as the counts.
            insertParameters.Add(bs, executionOptions, fieldSeedingTimeSecFirst.Name              ,   "decimal"  ,    currentTablePartition.SeedingTimeSecFirst);
            insertParameters.Add(bs, executionOptions, fieldSeedingTimeSecLast.Name               ,   "decimal"  ,    currentTablePartition.SeedingTimeSecLast);
            insertParameters.Add(bs, executionOptions, fieldSeedingTimeSecMin.Name                ,   "decimal"  ,    currentTablePartition.SeedingTimeSecMin);
            insertParameters.Add(bs, executionOptions, fieldSeedingTimeSecMax.Name                ,   "decimal"  ,    currentTablePartition.SeedingTimeSecMax);
            insertParameters.Add(bs, executionOptions, fieldSeedingTimeSecTotal.Name              ,   "decimal"  ,    currentTablePartition.SeedingTimeSecTotal);

            insertParameters.Add(bs, executionOptions, fieldEstimatedSizeCharsFirst.Name          ,   "decimal"  ,    currentTablePartition.EstimatedSizeCharsFirst);
            insertParameters.Add(bs, executionOptions, fieldEstimatedSizeCharsLast.Name           ,   "decimal"  ,    currentTablePartition.EstimatedSizeCharsLast);
            insertParameters.Add(bs, executionOptions, fieldEstimatedSizeCharsMin.Name            ,   "decimal"  ,    currentTablePartition.EstimatedSizeCharsMin);
            insertParameters.Add(bs, executionOptions, fieldEstimatedSizeCharsMax.Name            ,   "decimal"  ,    currentTablePartition.EstimatedSizeCharsMax);
            insertParameters.Add(bs, executionOptions, fieldEstimatedSizeCharsTotal.Name          ,   "decimal"  ,    currentTablePartition.EstimatedSizeCharsTotal);

            // The update statement is prepared before the where clause, and both helpers receive
            // the same provider, field collection and parameter list.
            createUpdateStatementAndClearAnsiSqlProviderParameters(bs, executionOptions, sqlExecutionStep, ansiSqlProvider, fields, insertParameters, "itgendch778");
            // The where clause is built from the same parameter list as the update statement,
            // before the update runs.
            createWhereClauseAndAssignFilterAnsiSqlProviderParameters(bs, executionOptions, sqlExecutionStep, ansiSqlProvider, fields, insertParameters, true);
            
            // Update receives the id filter as its query object and returns a pair: the result
            // status and the number of affected rows.
            var updateState =
                ansiSqlProvider.Update(
                    bs
                    , executionOptions
                    , sqlExecutionStep

                    , fields
                    , updateQueryObject
                    , insertParameters
                    , null
                );

            // Item1 holds the status and Item2 the affected-row count.
            var status        = updateState.Item1;
            var count         = updateState.Item2;

            // The status is checked before the count, so a failed statement reports its status
            // instead of a row-count mismatch.
            if (!status.IsSuccessState())
            {
                throw new DraritixSystemException(bs, executionOptions, "itgendch449", $"Invalid result status '{status}'.");
            }

            // Zero rows means no row has this partition Id; more than one means the Id matched
            // several rows. Either case throws after the partition object has already been changed
            // in memory.
            if (count != 1)
            {
                // The count is formatted with N0, so large counts appear with group separators.
                throw new DraritixSystemException(bs, executionOptions, "itgendch719", $"Exactly one row should have updated been instead instead of {count:N0}.");
            }
            
            // The audit entry is written only after both checks pass, tagged as a partition
            // statistics update and given the row count, which is 1 at this point.
            outputAuditStatementAndClearParameters(bs, executionOptions, sqlExecutionStep, "count-metadata-table-partition-update-statistics", count);
        }
        
        /// <summary>
        /// Updates, and does not insert, the existing row whose id equals the table's Id, writing
        /// only its logical view creation date and overall view MD5. It follows the same sequence
        /// as the partition statistics update: provider, fields, id filter, parameters, statement
        /// preparation, update, checks and audit.
        /// </summary>
        private void createTableRecord(GlobalState bs, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, String originProvider, DcTable currentTable)
        {
            // A null table is rejected before any provider is obtained, since its Id is needed for
            // the filter and its properties for the values.
            if (currentTable == null)
            {
                throw new DraritixSystemException(bs, executionOptions, "itgendch257", "Table missing.");
            }

            var ansiSqlProvider = getAnsiSqlGenericProvider(bs, executionOptions, sqlExecutionStep);

            // Scoped to the table metadata table rather than the row-count table used above.
            var fields =
                getCommonEntityFieldCollection
                (
                    bs, executionOptions, sqlExecutionStep,
                    SqlDataCacheProvider.DataCacheTable
                );

            // Id is used only as the filter column and gets no entry in the parameter list.
            var fieldId    = fields.Add(bs, executionOptions, DataCacheCommon.ColumnId);

            // Only this column and the MD5 column below receive parameter values in this method.
            var fieldDateLvLastGotCreatedUtc    = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "date_lv_last_got_created", "datetime"));
            // Declared as a string column, so the MD5 is passed in whatever form
            // LogicalOverallViewMd5 holds.
            var fieldOverallViewMd5             = fields.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "lv_overall_view_md5", "string"));

            //
            // Query definition object to identify the row to change.
            //
            var updateQueryObject                       = new QueryObject();
            // The count check below requires this Id to match exactly one row.
            updateQueryObject.AddFilter(bs, executionOptions, fieldId, CompareOperator.Equals, currentTable.Id);

            var insertParameters = new ParameterList();

            // The date is passed as it is, including when the table's property is null.
            insertParameters.Add(bs, executionOptions, fieldDateLvLastGotCreatedUtc.Name                      ,   "datetime" ,    currentTable.DateLogicalViewLastGotCreatedUtc);
            insertParameters.Add(bs, executionOptions, fieldOverallViewMd5.Name                               ,   "string"   ,    currentTable.LogicalOverallViewMd5);

            // Same preparation order as for partition statistics: the update statement first, then
            // the where clause.
            createUpdateStatementAndClearAnsiSqlProviderParameters(bs, executionOptions, sqlExecutionStep, ansiSqlProvider, fields, insertParameters, "itgendch779");
            createWhereClauseAndAssignFilterAnsiSqlProviderParameters(bs, executionOptions, sqlExecutionStep, ansiSqlProvider, fields, insertParameters, true);
            
            // Returns the status and the affected-row count as a pair, read below from Item1 and
            // Item2.
            var updateState =
                ansiSqlProvider.Update(
                    bs
                    , executionOptions
                    , sqlExecutionStep

                    , fields
                    , updateQueryObject
                    , insertParameters
                    , null
                );

            var status        = updateState.Item1;
            var count         = updateState.Item2;

            // A failed status throws before the count is examined.
            if (!status.IsSuccessState())
            {
                throw new DraritixSystemException(bs, executionOptions, "itgendch258", $"Invalid result status '{status}'.");
            }

            // Any count other than 1 throws, including 0 when no table row has this Id.
            if (count != 1)
            {
                throw new DraritixSystemException(bs, executionOptions, "itgendch720", $"Exactly one row should have updated been instead instead of {count:N0}.");
            }
            
            // Audited under its own tag, separate from the partition statistics update, and only
            // after both checks pass.
            outputAuditStatementAndClearParameters(bs, executionOptions, sqlExecutionStep, "count-metadata-tables-update-state", count);
        }
    }
}
