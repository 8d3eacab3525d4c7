/*
 * Uploads the pending changes recorded in the model repository to the database, inside one
 * transaction, while the sync form's background worker runs. First it loads the pending changes,
 * their changed fields, the field and parameter definitions and the active blocks, and turns them
 * into lookup maps. Then it walks the blocks in upload order and replays each change as an insert,
 * update or delete, either directly or through the block's instead-of trigger. Updates and deletes
 * filter on the primary key and a transaction column, and when no single row matches, the user
 * decides whether to drop, keep or cancel. At the end it removes the handled pending changes from
 * the repository, runs the after-upload trigger, and commits or rolls back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Draritix;
using static Draritix.Producer.ApplicationHelper;
using Draritix.Producer.Control.Delete;
using Draritix.Producer.Data;
using Draritix.Producer.Data.SQL;
using Draritix.Producer.Data.SQL.Execution;
using Draritix.Producer.Data.SQL.Execution.Plan;
using Draritix.Producer.ExceptionServices;
using Draritix.Producer.Hosting;
using Draritix.Producer.Update;
using Draritix.Producer.Update.UI;
using Draritix.Producer.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win.UltraWinDataSource;
using Microsoft.VisualStudio.Tools.Applications.Runtime;

namespace Draritix.Producer.Control
{
    public partial class SyncToDatabaseForm : AdvancedForm
    {
        /// <summary>
        /// Runs the synchronization routine to upload the pending changes.
        /// </summary>
        private void SyncUpload(GlobalState                          owner,
                                ExecutionOptions                     executionOptions,
                                DoWorkEventArgs                      e)
        {
            // Runs on the background worker: progress and cancellation go through
            // _syncBackgroundWorker, and setting e.Cancel marks the run as cancelled. The whole upload
            // runs in one database transaction that is committed only when every block succeeds.
            DraritixTrace.WriteLine(owner, executionOptions, "Upload facts.", "itgensdf091");

            // Starts as Rollback and becomes Commit only as the last step of the try block. An
            // early return, a cancellation or any exception therefore leaves it at Rollback, and
            // the outer finally ends the transaction that way.
            var transactionCompletion = TransactionCompletion.Rollback;

            try
            {
                // The call sits inside the try, so the finally block's EndTransaction still runs
                // when beginning the transaction fails.
                DataContext.Current.ActionProcedures.BeginTransaction(owner, executionOptions);

                // Taken once, after the transaction has begun. It is used both for the total
                // elapsed time trace and for the model's last-uploaded timestamp.
                var startTime = DateTime.UtcNow;

                // Every repository read below takes _modelCache.Settings, so a missing cache or
                // settings object stops the run at once. The exception goes to the outer catch,
                // which marks the run cancelled and leaves the transaction to be rolled back.
                if (_modelCache == null)
                {
                    throw new DraritixSystemException(
                              owner,
                              executionOptions,
                              "itgensdf002",
                              "The model cache cannot be null.",
                              null,
                              null,
                              null,
                              null);
                }

                if (_modelCache.Settings == null)
                {
                    throw new DraritixSystemException(
                              owner,
                              executionOptions,
                              "itgensdf003",
                              "The model settings cache cannot be null.",
                              null,
                              null,
                              null,
                              null);
                }

                // The pending changes are the unit of work. Each has an id (pce_id), a block id,
                // an action, a primary key value held as a string and the transaction value last
                // seen for the row.
                var pendingChangeList =
                    ModelRepository.GetPendingChanges(owner,
                                                      executionOptions,
                                                      _modelCache.Settings);

                if (pendingChangeList == null)
                {
                    throw new DraritixSystemException(
                              owner,
                              executionOptions,
                              "itgensdf004",
                              "The pending changes list cannot be null.",
                              null,
                              null,
                              null,
                              null);
                }

                // Held as a long so the progress arithmetic below (90 * completeCount /
                // totalCount) is done in long and cannot overflow int for large change counts.
                long totalCount = pendingChangeList.Count;

                DraritixTrace.WriteLine(owner,
                                         executionOptions,
                                         String.Format("There are {0:N0} pending changes to upload.", totalCount),
                                         "itgensdf092",
                                         quantity: totalCount);

                // Returning here still runs the outer finally, so the after-upload trigger fires
                // and the transaction ends with Rollback, because nothing was written. The
                // before-upload trigger is never reached in this case.
                if (totalCount == 0)
                    return;

                // Counts pending changes in blocks that allow at least one action, across all
                // blocks. It drives the progress percentage and the "(n/total)" counter.
                long completeCount = 0;

                // Ensure deterministic upload order.
                var blockList = ModelRepository.GetBlocks(owner,
                                                          executionOptions,
                                                          _modelCache.Settings);

                if (blockList == null)
                {
                    throw new DraritixSystemException(
                              owner,
                              executionOptions,
                              "itgensdf005",
                              "The block list cannot be null.",
                              null,
                              null,
                              null,
                              null);
                }

                // The privilege check comes after the pending changes are loaded, so a user
                // without the block privilege reaches it only when there is something to upload.
                // The licence exception is handled by the outer catch like any other failure.
                if (!Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_model_blocks"))
                {
                    throw new DraritixLicenceException(owner,
                                                        executionOptions,
                                                        "itgenlic666",
                                                        DataContext
                                                           .Current
                                                           .Translations
                                                           .fenladex_lic666_user_message,
                                                        DataContext
                                                           .Current
                                                           .Translations
                                                           .fenladex_lic666_hint);
                }

                // Inactive blocks are skipped entirely, and so are their pending changes, since
                // changes are later selected per block. Those changes are still in
                // pendingChangeList when the repository cleanup runs at the end.
                var enumerable    = blockList.Where(d => d.blk_active_flag)
                                             .ToArray();

                // Orders by blk_upload_order as a string and breaks ties by blk_code, so the order
                // does not depend on repository order. Because the comparison is textual, orders
                // "10" and "2" sort with "10" first. Comparer<string>.Default places null values
                // before any text.
                Array.Sort(enumerable, (d, x) => {
                    int cmp = Comparer<string>.Default.Compare(d.blk_upload_order, x.blk_upload_order);

                    if (cmp == 0)
                    {
                        return Comparer<string>.Default.Compare(d.blk_code, x.blk_code);
                    }

                    return cmp;
                });

                // Each changed field row carries the pce_id of its pending change, the field id
                // (fid_id) and the old and new values (cfd_old_value, cfd_new_value).
                var changedFieldList = ModelRepository.GetChangedFields(owner, executionOptions, _modelCache.Settings);

                if (changedFieldList == null)
                {
                    throw new DraritixSystemException(
                              owner,
                              executionOptions,
                              "itgensdf006",
                              "The changes field list cannot be null.",
                              null,
                              null,
                              null,
                              null);
                }

                DraritixTrace.WriteLine(owner, executionOptions, "Prepare mapping for fields.", "itgensdf093");

                // Prepare mapping of fields for performance.
                var fieldList = ModelRepository.GetFields(owner, executionOptions, _modelCache.Settings);

                if (fieldList == null)
                {
                    throw new DraritixSystemException(
                              owner,
                              executionOptions,
                              "itgensdf006",
                              "The field list cannot be null.",
                              null,
                              null,
                              null,
                              null);
                }

                // Keyed by fid_id so each changed field can find its definition in constant time.
                // The indexer lookup later throws KeyNotFoundException when a changed field names
                // an id that has no entry here.
                var fieldMap = new Dictionary<long, iea_fields_v>(fieldList.Count);

                for (int fieldIdx = 0; fieldIdx < fieldList.Count; fieldIdx++)
                {
                    iea_fields_v field = fieldList[fieldIdx];

                    fieldMap.AddSafe(owner, executionOptions, field.fid_id, field);
                }

                // Holds the pending changes the user chose to keep (answer No) after an update or
                // delete found the row changed in the database. The cleanup at the end deletes
                // from the repository only those changes whose id is not in this map.
                var pendingChangeMap = new Dictionary<long, iea_pending_changes_v>();

                DraritixTrace.WriteLine(owner, executionOptions, "Prepare mapping for parameters.", "itgensdf094");

                // Prepare mapping of parameters for performance.
                var parameterList = ModelRepository.GetParameters(owner, executionOptions, _modelCache.Settings);

                if (parameterList == null)
                {
                    throw new DraritixSystemException(
                              owner,
                              executionOptions,
                              "itgensdf008",
                              "The parameter list cannot be null.",
                              null,
                              null,
                              null,
                              null);
                }

                // Keyed by prr_code, the name used inside a $P{...} default value placeholder, so
                // insert defaults can be resolved without scanning the list.
                var parameterMap = new Dictionary<string, iea_parameters_v>(parameterList.Count);

                foreach (iea_parameters_v parameter in parameterList)
                {
                    parameterMap.AddSafe(owner, executionOptions, parameter.prr_code, parameter);
                }

                // The array length is taken once, after sorting, and bounds the block loop.
                int                   blkCount        = enumerable.Length;
                // Maps each pending change id to the list of its changed fields. It is built once
                // for all blocks, so the per-change loop below reads its fields without filtering
                // changedFieldList again.
                var                   volatileFieldMap = new Dictionary<long, List<iea_changed_fields_v>>();

                if (pendingChangeList != null && pendingChangeList.Count > 0)
                {
                    // Create map of pending changes, i.e. changed fields.
                    for (int pendingChangeIdx = 0; pendingChangeIdx < pendingChangeList.Count; pendingChangeIdx++)
                    {
                        var pendingChange = pendingChangeList[pendingChangeIdx];

                        // Every pending change gets a list, empty at first. The later lookup by
                        // pce_id therefore finds a list even for a change with no changed fields,
                        // such as a delete.
                        volatileFieldMap.AddSafe(owner, executionOptions, pendingChange.pce_id, new List<iea_changed_fields_v>());
                    }

                    for (int pendingChangeDetailIdx = 0; pendingChangeDetailIdx < changedFieldList.Count; pendingChangeDetailIdx++)
                    {
                        var changedField = changedFieldList[pendingChangeDetailIdx];

                        // Changed fields whose pce_id matches no loaded pending change find no
                        // list and are ignored.
                        if (volatileFieldMap.TryGetValue(changedField.pce_id, out var list))
                        {
                            list.Add(changedField);
                        }
                    }
                }

                // Runs once per upload, before any block is processed, with no block and no change
                // parameters. It only runs when there is at least one pending change.
                DoTrigger(owner,
                                      executionOptions,
                                      "fenladex_control_model_triggers",
                                      TriggerType.BeforeUpload,
                                      DataContext.Current.Translations.fenladex_on_before_upload,
                                      null,
                                      null,
                                      ModelRepository.GetParameters(owner, executionOptions, _modelCache.Settings),
                                      _controlModel.mdl_on_before_upload);

                // DateTime.MinValue makes the first elapsed-time check exceed 500 ms, so progress
                // is reported for the first block straight away.
                var lastProgressUpdateTime = DateTime.MinValue;

                // Each iteration processes one block's pending changes. Its finally block records
                // timing statistics even when a change throws or the run is cancelled.
                for (int blockIndex = 0; blockIndex < blkCount; blockIndex++)
                {
                    var block = enumerable[blockIndex];

                    if (block == null)
                    {
                        throw new DraritixSystemException(
                                  owner,
                                  executionOptions,
                                  "itgensdf009",
                                  "Block cannot be null.",
                                  null,
                                  null,
                                  null,
                                  null);
                    }

                    // The first-sync date is set only once per block. The last-sync date and the
                    // upload count are updated on every run, before any change is tried, so they
                    // also change for attempts that later fail.
                    if (block.blk_stat_date_first_sync == null)
                    {
                        block.blk_stat_date_first_sync = DateTime.UtcNow;
                    }

                    block.blk_stat_date_last_sync = DateTime.UtcNow;
                    // Counts attempts. Successful uploads are counted separately in the finally
                    // block, only when uploadMinus has been set.
                    block.blk_stat_uploads_total++;

                    // rowsAdded counts this block's changes handled by an insert, update or delete
                    // branch and is added to the block statistics. uploadMinus becomes true only
                    // when every change of the block went through without an exception or
                    // cancellation.
                    long rowsAdded   = 0;
                    bool uploadMinus = false;

                    var blockStartTime = DateTime.UtcNow;

                    try
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Process upload for block with code '{0}'.", block.blk_code), "itgensdf095", naturalKey: block.blk_code);

                        // Progress is reported at most about every 500 ms. The percentage maps
                        // completed changes onto 5–95: with 3 of 10 done it is 5 + 270 / 10 = 32.
                        // totalCount is at least 1 here because of the early return, so the
                        // division is defined.
                        if ((DateTime.UtcNow - lastProgressUpdateTime).TotalMilliseconds > 500)
                        {
                            _syncBackgroundWorker.ReportProgress((int)(5 + 90 * completeCount / totalCount),
                                                            StringifyFormat.FormatSafe("{0}{1} {2}", DataContext.Current.Translations.fenladex_uploading_block, DataContext.Current.Translations.fenladex_colon_as_separator, GetBlockTitle(block)));
                            lastProgressUpdateTime = DateTime.UtcNow;
                        }

                        // Cancellation is checked before each block and again before each change.
                        // Returning with e.Cancel set skips the commit, so every change already
                        // written in this run is rolled back.
                        if (_syncBackgroundWorker.CancellationPending)
                        {
                            e.Cancel = true;
                            return;
                        }

                        // These are the block's fields with a non-empty default value, ordered by
                        // fid_id. They are used only for inserts, to fill columns the pending
                        // change did not set.
                        var fields = fieldList.Where(d => d.blk_id == block.blk_id && !String.IsNullOrEmpty(d.fid_default_value)).ToArray();

                        Array.Sort(fields, (d, other) => Comparer<long>.Default.Compare(d.fid_id, other.fid_id));

                        // The block's pending changes keep their order from the repository list.
                        var pendingChanges = pendingChangeList.Where(d => d.blk_id == block.blk_id).ToArray();
                        var pendingChangesCount = pendingChanges.Length;

                        DraritixTrace.WriteLine(owner,
                                                 executionOptions,
                                                 StringifyFormat.FormatSafe("There are {0:N0} pending changes in block '{1}'.", pendingChangesCount, block.blk_code),
                                                 "itgensdf096",
                                                 quantity: pendingChangesCount,
                                                 naturalKey: block.blk_code);

                        // Each pending change becomes at most one database statement or one
                        // instead-of trigger call. It may also be reported instead, when the block
                        // does not allow the action.
                        for (int pendingChangeIndex = 0; pendingChangeIndex < pendingChangesCount; pendingChangeIndex++)
                        {
                            var pendingChange = pendingChanges[pendingChangeIndex];

                            if ((DateTime.UtcNow - lastProgressUpdateTime).TotalMilliseconds > 500)
                            {
                                // Shows the change about to be processed as completeCount + 1.
                                // With 3 changes done out of 10 the text ends in "(4/10)".
                                _syncBackgroundWorker.ReportProgress((int)(5 + 90 * completeCount / totalCount),
                                                                StringifyFormat.FormatSafe("{0}{1} {2} ({3:N0}/{4:N0})", DataContext.Current.Translations.fenladex_uploading_block, DataContext.Current.Translations.fenladex_colon_as_separator, GetBlockTitle(block), completeCount + 1, totalCount));
                                lastProgressUpdateTime = DateTime.UtcNow;
                            }

                            if (_syncBackgroundWorker.CancellationPending)
                            {
                                e.Cancel = true;
                                return;
                            }

                            // A block that allows none of the three actions cannot take any
                            // change. Its changes go to the else branch at the end of this loop
                            // and are not counted in completeCount.
                            if (block.blk_allow_delete_flag ||
                                block.blk_allow_insert_flag ||
                                block.blk_allow_update_flag)
                            {
                                // Function access is checked for each action the block allows, not
                                // only for the action of the current change, and the checks repeat
                                // for every change.
                                if (block.blk_allow_delete_flag)
                                {
                                    Utility.Current.CheckBasicFunctionAccess(
                                            owner,
                                            executionOptions,
                                            "fenladex_control_remove_row",
                                            false);
                                }

                                if (block.blk_allow_insert_flag)
                                {
                                    Utility.Current.CheckBasicFunctionAccess(
                                            owner,
                                            executionOptions,
                                            "fenladex_control_add_row",
                                            false);
                                }

                                if (block.blk_allow_update_flag)
                                {
                                    Utility.Current.CheckBasicFunctionAccess(
                                            owner,
                                            executionOptions,
                                            "fenladex_control_add_row",
                                            false);
                                }

                                // Collects the database columns that take part in this change's
                                // statement, for the block's business object and primary key.
                                // Columns are added in this order: changed fields, then the
                                // primary key and transaction columns, then insert defaults.
                                var fieldsToUpload =
                                    new DynamicEntityFieldCollection(owner, executionOptions,
                                            block.blk_select_business_object, null,
                                            block.blk_primary_key_expression_real_name);

                                // The indexer cannot miss here, because an entry was created above
                                // for every pending change id.
                                var currentPendingChange = volatileFieldMap[pendingChange.pce_id];
                                int currentPendingChangesCount = currentPendingChange.Count;

                                // The three lists are filled side by side. For a field "price"
                                // changed from 10 to 12 they get price = 12, old_price = 10 and
                                // new_price = 12. parametersChanged feeds the direct insert and
                                // update. The old_ and new_ lists are passed only to the
                                // instead-of triggers.
                                var parametersChanged         = new ParameterList(currentPendingChangesCount);
                                ResultSet updateResultSet     = null;
                                var parametersOld             = new ParameterList(currentPendingChangesCount);
                                var parametersNew             = new ParameterList(currentPendingChangesCount);

                                for (int currentPendingChangeIndex = 0;
                                     currentPendingChangeIndex < currentPendingChangesCount;
                                     currentPendingChangeIndex++)
                                {
                                    var changedField =
                                        currentPendingChange[
                                            currentPendingChangeIndex];

                                    // This is the changed field's definition. It decides whether
                                    // the value goes to the field's own column or to a sync-back
                                    // column.
                                    var primaryField = fieldMap[changedField.fid_id];

                                    // An expression field marked for sync back writes into the
                                    // column named by fid_expression_sync_back_field instead of
                                    // its own name, using the field's own data type.
                                    if (primaryField.fid_expression_flag &&
                                        primaryField.fid_sync_back_flag)
                                    {
                                        // Each column may be set only once per change. If a
                                        // regular field and an expression field both target the
                                        // same column, the whole upload stops with a validation
                                        // error and the transaction is rolled back.
                                        if (fieldsToUpload.ContainsField(
                                                owner,
                                                executionOptions,
                                                primaryField
                                                    .fid_expression_sync_back_field))
                                        {
                                            throw new ValidationException(
                                                    owner,
                                                    executionOptions,
                                                    "itgensdf032",
                                                    DataContext.Current.Translations
                                                            .fenladex_control_planned_field_check_regular_included_par1
                                                            .FormatSafe(
                                                                    primaryField.fid_expression_sync_back_field)
                                                            .FormatSafe());
                                        }

                                        fieldsToUpload.Add(
                                                owner,
                                                executionOptions,
                                                new DatabaseColumn(
                                                        owner,
                                                        executionOptions,
                                                        primaryField
                                                            .fid_expression_sync_back_field,
                                                        primaryField
                                                            .fid_dotnet_datatype));

                                        parametersChanged.Add(
                                                owner,
                                                executionOptions,
                                                primaryField
                                                    .fid_expression_sync_back_field,
                                                primaryField
                                                    .fid_dotnet_datatype,
                                                changedField
                                                    .cfd_new_value);

                                        parametersOld.Add(
                                                owner,
                                                executionOptions,
                                                "old_"
                                                + primaryField
                                                    .fid_expression_sync_back_field,
                                                primaryField
                                                    .fid_dotnet_datatype,
                                                changedField
                                                    .cfd_old_value);

                                        parametersNew.Add(
                                                owner,
                                                executionOptions,
                                                "new_"
                                                + primaryField
                                                    .fid_expression_sync_back_field,
                                                primaryField
                                                    .fid_dotnet_datatype,
                                                changedField
                                                    .cfd_new_value);
                                    }
                                    else
                                    {
                                        // The same one-value-per-column rule applies to regular
                                        // fields, which use fid_name as the column name.
                                        if (fieldsToUpload.ContainsField(
                                                owner,
                                                executionOptions,
                                                primaryField
                                                    .fid_name))
                                        {
                                            throw new ValidationException(
                                                    owner,
                                                    executionOptions,
                                                    "itgensdf033",
                                                    DataContext.Current.Translations
                                                            .fenladex_control_planned_field_check_regular_included_par1
                                                            .FormatSafe(
                                                                    primaryField.fid_name));
                                        }

                                        fieldsToUpload.Add(
                                                owner,
                                                executionOptions,
                                                new DatabaseColumn(
                                                        owner,
                                                        executionOptions,
                                                        primaryField.fid_name,
                                                        primaryField
                                                            .fid_dotnet_datatype));

                                        parametersChanged.Add(
                                                owner,
                                                executionOptions,
                                                primaryField.fid_name,
                                                primaryField
                                                    .fid_dotnet_datatype,
                                                changedField
                                                    .cfd_new_value);

                                        parametersOld.Add(
                                                owner,
                                                executionOptions,
                                                "old_" + primaryField.fid_name,
                                                primaryField
                                                    .fid_dotnet_datatype,
                                                changedField
                                                    .cfd_old_value);

                                        parametersNew.Add(
                                                owner,
                                                executionOptions,
                                                "new_" + primaryField.fid_name,
                                                primaryField
                                                    .fid_dotnet_datatype,
                                                changedField
                                                    .cfd_new_value);
                                    }
                                }

                                // The primary key is added as a string for the triggers: an update
                                // gets old_ and new_ entries with the same value, a delete gets
                                // only old_, and an insert gets none. The key is never changed by
                                // an update here.
                                switch (pendingChange.pce_action)
                                {
                                    case iea_pending_changes_vPce_action.INSERT:
                                        break;
                                    case iea_pending_changes_vPce_action.UPDATE:
                                        parametersOld.Add(
                                                owner,
                                                executionOptions,
                                                "old_"
                                                + block.blk_primary_key_expression_real_name,
                                                "string",
                                                pendingChange.pce_pk_value);
                                        parametersNew.Add(
                                                owner,
                                                executionOptions,
                                                "new_"
                                                + block.blk_primary_key_expression_real_name,
                                                "string",
                                                pendingChange.pce_pk_value);
                                        break;

                                    case iea_pending_changes_vPce_action.DELETE:
                                        parametersOld.Add(
                                                owner,
                                                executionOptions,
                                                "old_"
                                                + block.blk_primary_key_expression_real_name,
                                                "string",
                                                pendingChange.pce_pk_value);
                                        break;
                                }

                                // A block without a primary key name cannot build its filters.
                                // This stops the whole upload, even for an insert, which does not
                                // use the filter.
                                if (String.IsNullOrEmpty(
                                        block
                                            .blk_primary_key_expression_real_name))
                                {
                                    throw new ValidationException(
                                            owner,
                                            executionOptions,
                                            "itgensdm001",
                                            DataContext.Current.Translations
                                                       .fenladex_control_blk_pk_missing
                                                       .FormatSafe(block.blk_code));
                                }

                                // When no changed field already supplies the primary key column,
                                // it is added with the block's primary key data type, so the
                                // filters below always have a key column to refer to.
                                if (
                                    !fieldsToUpload.TryGetField(
                                            owner,
                                            executionOptions,
                                            block
                                                .blk_primary_key_expression_real_name,
                                            out DatabaseColumn
                                                dbPrimaryKeyColumn))
                                {
                                    dbPrimaryKeyColumn =
                                        new DatabaseColumn(
                                                owner,
                                                executionOptions,
                                                block
                                                    .blk_primary_key_expression_real_name,
                                                block
                                                    .blk_primary_key_expression_dotnet_datatype);

                                    fieldsToUpload.Add(
                                            owner,
                                            executionOptions,
                                            dbPrimaryKeyColumn);
                                }

                                // The transaction column is required for every block. It is the
                                // second condition of the update and delete filter, so a row
                                // changed in the database since the change was recorded no longer
                                // matches.
                                if (
                                    String.IsNullOrEmpty(
                                            block.blk_transaction_expression))
                                {
                                    throw new ValidationException(
                                            owner,
                                            executionOptions,
                                            "itgensdm002",
                                            DataContext.Current.Translations
                                                       .fenladex_control_blk_txn_missing
                                                       .FormatSafe(
                                                               block.blk_code),
                                            DataContext.Current.Translations
                                                       .fenladex_control_blk_txn_missing_action);
                                }

                                // This reuses the column object if a changed field already set the
                                // transaction column. Otherwise a column is added with the block's
                                // transaction data type.
                                if (
                                    !fieldsToUpload.TryGetField(
                                            owner,
                                            executionOptions,
                                            block
                                                .blk_transaction_expression,
                                            out DatabaseColumn
                                                dbTransactionColumn))
                                {
                                    dbTransactionColumn =
                                        new DatabaseColumn(
                                                owner,
                                                executionOptions,
                                                block
                                                    .blk_transaction_expression,
                                                block
                                                    .blk_transaction_expression_dotnet_datatype);

                                    fieldsToUpload.Add(
                                            owner,
                                            executionOptions,
                                            dbTransactionColumn);
                                }

                                // Used for the direct update and delete. It matches on the primary
                                // key and, when the two columns differ, also on the transaction
                                // column.
                                var dbFilterClauseForUpdate = new QueryObject();

                                // pce_pk_value is converted to the key column's .NET type, so the
                                // filter compares typed values. A value that does not convert
                                // makes the call fail, and the upload ends through the outer
                                // catch.
                                object dbPrimaryKeyValue =
                                    DataUtility.ConvertTo(owner, executionOptions,
                                                          dbPrimaryKeyColumn.DotnetDataTypeChecked,
                                                          pendingChange.pce_pk_value);

                                dbFilterClauseForUpdate.AddFilter(
                                        owner,
                                        executionOptions,
                                        dbPrimaryKeyColumn,
                                        CompareOperator.Equals,
                                        dbPrimaryKeyValue);

                                // When the primary key also serves as the transaction column, a
                                // second condition on the same column would be redundant. Example:
                                // key 42 with last-seen transaction value 7 filters on key = 42
                                // and transaction = 7. If the database now holds 8, no row
                                // matches.
                                if (dbPrimaryKeyColumn.Name != dbTransactionColumn.Name)
                                {
                                    object dbTransactionValue =
                                        DataUtility.ConvertTo(owner, executionOptions,
                                                              dbTransactionColumn.DotnetDataTypeChecked,
                                                              pendingChange.pce_transaction_last_updated);

                                    dbFilterClauseForUpdate.AddFilter(
                                            owner,
                                            executionOptions,
                                            dbTransactionColumn,
                                            CompareOperator.Equals,
                                            dbTransactionValue);
                                }

                                // Filters on the primary key alone. It is used only by the
                                // follow-up fetches, to tell a row that was changed in the
                                // database apart from a row that no longer exists.
                                var dbFilterClauseForInsertAndDelete =
                                    new QueryObject();

                                object dbPrimaryKeyValueForInsertAndDelete =
                                    DataUtility.ConvertTo(owner, executionOptions,
                                                          dbPrimaryKeyColumn.DotnetDataTypeChecked,
                                                          pendingChange.pce_pk_value);

                                dbFilterClauseForInsertAndDelete.AddFilter(
                                        owner,
                                        executionOptions,
                                        dbPrimaryKeyColumn,
                                        CompareOperator.Equals,
                                        dbPrimaryKeyValueForInsertAndDelete);

                                // The action decides the statement. Inserts also get default
                                // values, and updates and deletes check the affected row count.
                                switch (pendingChange.pce_action)
                                {
                                    case iea_pending_changes_vPce_action.INSERT:
                                        // Allowed inserts fill in defaults, then either run the
                                        // instead-of-insert trigger or a direct insert with the
                                        // collected columns and values.
                                        if (block.blk_allow_insert_flag)
                                        {
                                            foreach (var fieldForInsert in fields)
                                            {
                                                // A default applies only to a column this change did
                                                // not already set. The discard out var just tests
                                                // whether the field is present.
                                                if (!fieldsToUpload.TryGetField(owner, executionOptions, fieldForInsert.fid_name, out var _))
                                                {
                                                    var value = fieldForInsert.fid_default_value;

                                                    var numberOfParametersProcessed = 0;

                                                    // $P{name} takes the value of the repository
                                                    // parameter whose code is name. The lazy (.*?) stops
                                                    // at the first closing brace. The parameter value
                                                    // replaces the whole default, so text around the
                                                    // placeholder is not written.
                                                    foreach (Match match in new Regex("\\$P\\{(.*?)\\}").Matches(value))
                                                    {
                                                        var parameterName = match.Groups[1].Value;

                                                        // A default may hold only one placeholder. A second
                                                        // $P, or a $P followed by an $E, throws, which ends
                                                        // the upload with a rollback.
                                                        if (numberOfParametersProcessed > 0)
                                                        {
                                                            throw new ValidationException(owner, executionOptions, "itgensdm003", DataContext.Current.Translations.fenladex_only_one_parameter_as_default_value.FormatSafe(this.GetBlockTitle(block)));
                                                        }

                                                        // An unknown parameter code is a validation error
                                                        // naming the parameter and the block.
                                                        if (!parameterMap.TryGetValue(parameterName, out var parameterRecord))
                                                        {
                                                            throw new ValidationException(owner, executionOptions, "itgensdm004", DataContext.Current.Translations.fenladex_cannot_find_parameter.FormatSafe(parameterName, this.GetBlockTitle(block)));
                                                        }

                                                        // Parameter values are always bound as strings,
                                                        // whatever the field's declared type.
                                                        var parameterValueString = Utility.Current.ParameterValue(parameterRecord);
                                                        var parameterDatatype = "string";

                                                        fieldsToUpload.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fieldForInsert.fid_name, parameterDatatype));
                                                        parametersChanged.Add(owner, executionOptions, fieldForInsert.fid_name, parameterDatatype, parameterValueString);
                                                        numberOfParametersProcessed++;
                                                    }

                                                    // $E{formula} is evaluated as an Excel formula. The
                                                    // count shared with the $P loop keeps one
                                                    // placeholder in total per default.
                                                    foreach (Match match in new Regex("\\$E\\{(.*?)\\}").Matches(value))
                                                    {
                                                        var formula = match.Groups[1].Value;

                                                        if (numberOfParametersProcessed > 0)
                                                        {
                                                            throw new ValidationException(owner, executionOptions, "itgensdm005", DataContext.Current.Translations.fenladex_only_one_parameter_as_default_value.FormatSafe(this.GetBlockTitle(block)));
                                                        }

                                                        try
                                                        {
                                                            // Any failure from here to the parameter add is
                                                            // caught below and reported as a formula evaluation
                                                            // error for this block.
                                                            var evaluatedValue = Utility.Current.EvaluateExcelFormula(owner, executionOptions, formula);

                                                            Type parameterDotnetDataType;

                                                            // With a declared .NET type, the formula result is
                                                            // converted to it. Without one, the raw result is
                                                            // bound with the field's empty type string.
                                                            if (!String.IsNullOrEmpty(fieldForInsert.fid_dotnet_datatype))
                                                            {
                                                                parameterDotnetDataType = DotnetDataType.GetType(owner, executionOptions, fieldForInsert.fid_dotnet_datatype, true);
                                                            }
                                                            else
                                                            {
                                                                parameterDotnetDataType = null;
                                                            }

                                                            Object parameterValue;

                                                            if (parameterDotnetDataType != null)
                                                            {
                                                                parameterValue = DataUtility.ConvertTo(owner, executionOptions, parameterDotnetDataType, evaluatedValue);
                                                            }
                                                            else
                                                            {
                                                                parameterValue = evaluatedValue;
                                                            }

                                                            fieldsToUpload.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fieldForInsert.fid_name, fieldForInsert.fid_dotnet_datatype));
                                                            parametersChanged.Add(owner, executionOptions, fieldForInsert.fid_name, fieldForInsert.fid_dotnet_datatype, parameterValue);
                                                            numberOfParametersProcessed++;
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            // The ValidationException keeps the original
                                                            // exception as its inner exception, so the cause
                                                            // stays available to the error handler.
                                                            throw new ValidationException(owner, executionOptions, "itgensdm006", DataContext.Current.Translations.fenladex_cannot_evaluate_formula.FormatSafe(formula, this.GetBlockTitle(block)), null, null, null, ex);
                                                        }
                                                    }

                                                    // With no placeholder matched, the default text is
                                                    // written literally as a string. For example, a
                                                    // default of "open" is inserted as "open".
                                                    if (numberOfParametersProcessed == 0)
                                                    {
                                                        fieldsToUpload.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fieldForInsert.fid_name, "string"));
                                                        parametersChanged.Add(owner, executionOptions, fieldForInsert.fid_name, "string", fieldForInsert.fid_default_value);
                                                    }
                                                }
                                            }

                                            // An insert must bind at least one value. When neither
                                            // changes nor defaults supplied one, the primary key
                                            // column is bound to null.
                                            if (parametersChanged.Count == 0)
                                            {
                                                parametersChanged.Add(owner,
                                                                      executionOptions,
                                                                      block.blk_primary_key_expression_real_name,
                                                                      "string",
                                                                      null);
                                            }

                                            // When the block names an instead-of-insert trigger,
                                            // the trigger gets the collected values and no direct
                                            // insert runs.
                                            if (!String.IsNullOrEmpty(block.blk_instead_of_insert))
                                            {
                                                DoTrigger(owner,
                                                                      executionOptions,
                                                                      "fenladex_control_block_triggers",
                                                                      TriggerType.InsteadOfInsert,
                                                                      DataContext
                                                                         .Current
                                                                         .Translations
                                                                         .fenladex_instead_of_insert,
                                                                      block,
                                                                      parametersChanged,
                                                                      ModelRepository.GetParameters(owner, executionOptions, _modelCache?.Settings),
                                                                      block.blk_instead_of_insert);
                                            }
                                            else
                                            {
                                                DataContext.Current.ActionProcedures.PassthroughInsert(
                                                        owner,
                                                        executionOptions,
                                                        fieldsToUpload,
                                                        parametersChanged);
                                            }

                                            // Counted whether the trigger or the direct insert
                                            // handled the row.
                                            rowsAdded++;
                                        }
                                        else
                                        {
                                            // The change is reported through
                                            // ApplicationErrorHelper instead of being thrown here,
                                            // so this path does not roll back the upload, and the
                                            // change still counts towards completeCount.
                                            var exception = new ValidationException(owner, executionOptions, "itgensdf049", DataContext.Current.Translations.fenladex_sdf049_message.FormatSafe(block.blk_label_singular), DataContext.Current.Translations.fenladex_sdf049_hint);

                                            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception, false);
                                        }

                                        break;

                                    case iea_pending_changes_vPce_action.UPDATE:
                                        if (block.blk_allow_update_flag)
                                        {
                                            // An update with no changed fields writes nothing and
                                            // only logs a warning. rowsAdded is not increased.
                                            if (
                                                parametersChanged.Count
                                                == 0)
                                            {
                                                DraritixTrace
                                                    .WriteLine(
                                                            owner,
                                                            executionOptions,
                                                            StringifyFormat
                                                                        .FormatSafe(
                                                                                "No changed fields for block '{0}' with id '{1:N0}'.",
                                                                                this
                                                                                        .GetBlockTitle(
                                                                                                block),
                                                                                pendingChange
                                                                                        .pce_pk_value),
                                                            "itgensdf097",
                                                            null,
                                                            pendingChange
                                                                .pce_pk_value,
                                                            null,
                                                            null,
                                                            LoggingLevel.Warning);
                                            }
                                            else
                                            {
                                                // The instead-of-update trigger gets the old_ values
                                                // followed by the new_ values in one list, including
                                                // the old_ and new_ primary key entries added above.
                                                if (!string.IsNullOrEmpty(block.blk_instead_of_update))
                                                {
                                                    var triggerParameters = new ParameterList();

                                                    triggerParameters.AddRange(owner, executionOptions, parametersOld);
                                                    triggerParameters.AddRange(owner, executionOptions, parametersNew);

                                                    DoTrigger(owner,
                                                                          executionOptions,
                                                                          "fenladex_control_block_triggers",
                                                                          TriggerType.InsteadOfUpdate,
                                                                          DataContext
                                                                              .Current
                                                                              .Translations
                                                                              .fenladex_instead_of_update,
                                                                          block,
                                                                          triggerParameters,
                                                                          ModelRepository
                                                                              .GetParameters(owner, executionOptions,
                                                                                             _modelCache?.Settings),
                                                                          block.blk_instead_of_update);
                                                }
                                                else
                                                {
                                                    // The direct update filters on the primary key and
                                                    // transaction values. Exactly one affected row means
                                                    // the database row was unchanged since the change
                                                    // was recorded.
                                                    long? numberOfRows =
                                                        DataContext
                                                            .Current
                                                            .ActionProcedures
                                                            .PassthroughUpdate(
                                                                       owner,
                                                                       executionOptions,
                                                                       fieldsToUpload,
                                                                       dbFilterClauseForUpdate,
                                                                       parametersChanged,
                                                                       updateResultSet);

                                                    // Any other row count (0, or null when none is
                                                    // reported) leads to a fetch by primary key alone.
                                                    // The fetch tells whether the row still exists but
                                                    // was changed, or is gone.
                                                    if (numberOfRows != 1)
                                                    {
                                                        ResultSet rs = null;

                                                        rs = DataContext.Current.ActionProcedures.PassthroughFetch(
                                                                owner,
                                                                executionOptions,
                                                                fieldsToUpload,
                                                                dbFilterClauseForInsertAndDelete,
                                                                null);

                                                        // A fetch without a data collection is treated as a
                                                        // system error and ends the upload.
                                                        if (rs.Data == null)
                                                        {
                                                            throw new DraritixSystemException(
                                                                owner,
                                                                executionOptions,
                                                                "itgensdf010",
                                                                "The result data cannot be null during an update.",
                                                                null,
                                                                null,
                                                                null,
                                                                null);
                                                        }

                                                        numberOfRows =
                                                            rs.Data.Count;

                                                        // The row exists but its transaction value differs,
                                                        // so it changed in the database after the local
                                                        // edit, and the user decides what to do.
                                                        if (numberOfRows == 1)
                                                        {
                                                            var question = DataContext.Current.Translations
                                                                                      .fenladex_cannot_update_pending_change_due_to_database_change.FormatSafe
                                                                   (block.blk_label_singular, pendingChange.pce_pk_value);

                                                            // This code runs on the background worker, so the
                                                            // question is shown on the host UI thread and the
                                                            // worker waits for the answer.
                                                            var answer = Draritix.Producer.Office.OfficeUtility.InvokeOnHostUIThread(
                                                                owner,
                                                                executionOptions,
                                                                () => GenericUIHelper.AskQuestionYesNoCancel(
                                                                    owner,
                                                                    executionOptions,
                                                                    null,
                                                                    question,
                                                                    null,
                                                                    null,
                                                                    MessageType.Question,
                                                                    QuestionResult.No,
                                                                    "itgensdf041"),
                                                                "SyncToDatabaseForm_SyncUpload");

                                                            // Yes continues, and the change is deleted from the
                                                            // repository at the end. No records the change in
                                                            // pendingChangeMap so cleanup keeps it for a later
                                                            // upload. Cancel throws, the outer catch cancels the
                                                            // run, and the transaction is rolled back.
                                                            switch (
                                                                answer)
                                                            {
                                                                case QuestionResult.Yes:
                                                                    break;
                                                                case QuestionResult.No:
                                                                    pendingChangeMap
                                                                        .AddSafe(
                                                                             owner,
                                                                             executionOptions,
                                                                             pendingChange
                                                                                 .pce_id,
                                                                             pendingChange);
                                                                    break;
                                                                case QuestionResult.Cancel:
                                                                    throw new ValidationException
                                                                    (
                                                                        owner,
                                                                        executionOptions,
                                                                        "itgensdm008",
                                                                        DataContext
                                                                            .Current
                                                                            .Translations
                                                                            .fenladex_synchronization_cancelled);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // No row, or more than one, with this primary key
                                                            // means the update cannot be matched to a row, and
                                                            // the upload stops with a rollback.
                                                            throw new ValidationException(
                                                                owner,
                                                                executionOptions,
                                                                "itgensdm009",
                                                                DataContext.Current.Translations.fenladex_cannot_update_pending_change.FormatSafe(this.GetBlockTitle(block), pendingChange.pce_pk_value));
                                                        }
                                                    }
                                                }

                                                // Reached for every update with changed fields,
                                                // including those the user chose to keep or drop.
                                                rowsAdded++;
                                            }
                                        }
                                        else
                                        {
                                            // The update is reported rather than thrown, so the
                                            // loop goes on and the change counts towards
                                            // completeCount.
                                            var exception = new ValidationException(owner, executionOptions, "itgensdf050", DataContext.Current.Translations.fenladex_control_blk_ro_with_updates_par1.FormatSafe(block.blk_label_singular));

                                            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception, false);
                                        }

                                        break;

                                    case iea_pending_changes_vPce_action.DELETE:
                                        if (block.blk_allow_delete_flag)
                                        {
                                            // When the block names an instead-of-delete trigger,
                                            // it gets only the old_ values, including old_ plus
                                            // the primary key name.
                                            if (!string.IsNullOrEmpty(block.blk_instead_of_delete))
                                            {
                                                DoTrigger(owner,
                                                                      executionOptions,
                                                                      "fenladex_control_block_triggers",
                                                                      TriggerType.InsteadOfDelete,
                                                                      DataContext.Current.Translations.fenladex_instead_of_delete,
                                                                      block,
                                                                      parametersOld,
                                                                      ModelRepository.GetParameters(owner, executionOptions, _modelCache?.Settings),
                                                                      block.blk_instead_of_delete);
                                            }
                                            else
                                            {
                                                // The direct delete uses the same key and
                                                // transaction filter as updates. Exactly one deleted
                                                // row is the expected case.
                                                long? numberOfRows = DataContext.Current.ActionProcedures.PassthroughDelete(owner, executionOptions, fieldsToUpload, dbFilterClauseForUpdate);

                                                // Unlike updates, when the fetch finds no row (or
                                                // several) no error is raised. A row already gone in
                                                // the database leaves the delete counted as done.
                                                if (numberOfRows != 1)
                                                {
                                                    ResultSet rs = DataContext.Current.ActionProcedures.PassthroughFetch(owner, executionOptions, fieldsToUpload, dbFilterClauseForInsertAndDelete, null);

                                                    if (rs.Data == null)
                                                    {
                                                        throw new DraritixSystemException(owner, executionOptions, "itgensdf011", "The result data cannot be null during delete.", null, null, null, null);
                                                    }

                                                    numberOfRows = rs.Data.Count;

                                                    // The row still exists with a different transaction
                                                    // value, so it was changed in the database after the
                                                    // local delete was recorded.
                                                    if (numberOfRows == 1)
                                                    {
                                                        var question = DataContext.Current.Translations.fenladex_cannot_delete_pending_change_due_to_database_change.FormatSafe(block.blk_label_singular, pendingChange.pce_pk_value);

                                                        // The same choice as for updates: Yes drops the
                                                        // change, No keeps it pending, Cancel rolls
                                                        // everything back. The question is asked on the UI
                                                        // thread because this code runs on the background
                                                        // worker.
                                                        var answer = Draritix.Producer.Office.OfficeUtility.InvokeOnHostUIThread(
                                                            owner,
                                                            executionOptions,
                                                            () => GenericUIHelper.AskQuestionYesNoCancel(
                                                                owner,
                                                                executionOptions,
                                                                null,
                                                                question,
                                                                null,
                                                                null,
                                                                MessageType.Question,
                                                                QuestionResult.No,
                                                                "itgensdf042"),
                                                            "SyncToDatabaseForm_SyncUpload");

                                                        switch (answer)
                                                        {
                                                            case QuestionResult.Yes:
                                                                break;
                                                            case QuestionResult.No:
                                                                pendingChangeMap.AddSafe(owner, executionOptions, pendingChange.pce_id, pendingChange);
                                                                break;
                                                            case QuestionResult.Cancel:
                                                                throw new ValidationException(owner, executionOptions, "itgensdm010", DataContext.Current.Translations.fenladex_synchronization_cancelled);
                                                        }
                                                    }
                                                }
                                            }

                                            // Counted for every allowed delete, whatever the row
                                            // count or the user's answer.
                                            rowsAdded++;
                                        }
                                        else
                                        {
                                            // Reported without throwing, like a disallowed insert
                                            // or update, so processing continues with the next
                                            // change.
                                            var exception = new ValidationException(owner, executionOptions, "itgensdf051", DataContext.Current.Translations.fenladex_control_blk_ro_with_deletes_par1.FormatSafe(block.blk_label_singular));

                                            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception, false);
                                        }

                                        break;

                                    // An action outside insert, update and delete stops the upload
                                    // and rolls back the transaction.
                                    default:
                                        throw new DraritixSystemException(owner, executionOptions, "itgensdf012", StringifyFormat.FormatSafe("Pending change action '{0}' is not a valid value.", pendingChange.pce_action), null, null, null, null);
                                }

                                // Counted once per change in a block that allows any action,
                                // including disallowed or unchanged ones, so progress keeps
                                // moving.
                                completeCount++;
                            }
                            else
                            {
                                // The block allows no action at all. Each of its changes is
                                // reported and skipped without increasing completeCount.
                                var exception = new ValidationException(owner, executionOptions, "itgensdf052", DataContext.Current.Translations.fenladex_sdf052_message_par1.FormatSafe(block.blk_label_singular), DataContext.Current.Translations.fenladex_sdf052_hint);

                                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception, false);
                            }
                        }

                        // Reached only when the change loop ended normally. A cancellation return
                        // or an exception leaves it false, so the success statistics below are not
                        // updated.
                        uploadMinus = true;
                    }
                    finally
                    {
                        // Block time is measured in whole milliseconds and cast to int, and it is
                        // used for both the trace and the statistics.
                        var blockElapsedMs = (int) (DateTime.UtcNow - blockStartTime).TotalMilliseconds;

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            String.Format("Downloading block '{0}' took {1:N0} ms.",
                                          block.blk_code,
                                          blockElapsedMs),
                            "itgensdf098",
                            null,
                            block.blk_code,
                            blockElapsedMs);

                        // Rows and total time are added on every exit from the block, including
                        // failures and cancellation.
                        block.blk_stat_rows_uploaded+= rowsAdded;
                        block.blk_stat_time_ms_uploads_total += blockElapsedMs;

                        // Success statistics count only blocks whose changes all went through.
                        if (uploadMinus)
                        {
                            block.blk_stat_time_ms_uploads_success_total += blockElapsedMs;
                            block.blk_stat_uploads_success++;

                            // A minimum of 0 means not yet set. With a stored minimum of 0 and a
                            // run of 120 ms it becomes 120, and a later 80 ms run lowers it to 80.
                            block.blk_stat_time_ms_uploads_min = block.blk_stat_time_ms_uploads_min > 0 ? Math.Min(block.blk_stat_time_ms_uploads_min, blockElapsedMs) : blockElapsedMs;
                            block.blk_stat_time_ms_uploads_max = Math.Max(block.blk_stat_time_ms_uploads_max, blockElapsedMs);

                            block.blk_stat_time_ms_uploads_last = blockElapsedMs;
                        }
                    }
                }

                DraritixTrace.WriteLine(owner, executionOptions, "Delete the uploaded pending changes from the repository.", "itgensdf099");

                // The loop walks a copy, so it does not depend on whether DeletePendingChange,
                // which is handed the list itself, changes that list.
                var pendingChangesToDelete = pendingChangeList.ToArray();

                for (int pendingChangeIdx = 0; pendingChangeIdx < pendingChangesToDelete.Length; pendingChangeIdx++)
                {
                    // Every loaded pending change is removed unless the user chose to keep it.
                    // This includes changes of inactive blocks and changes that were only
                    // reported.
                    if (!pendingChangeMap.ContainsKey(pendingChangesToDelete[pendingChangeIdx].pce_id))
                    {
                        ModelRepository.DeletePendingChange(owner, executionOptions, _modelCache.Settings, pendingChangeList, pendingChangesToDelete[pendingChangeIdx]);
                    }
                }

                // Records the time the run started, taken after the transaction began, not when it
                // finished.
                _controlModel.mdl_date_last_uploaded = startTime;

                var elapsedMs = (int)(DateTime.UtcNow - startTime).TotalMilliseconds;

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    StringifyFormat.FormatSafe("Uploading data took {0:N0} ms.", elapsedMs),
                    "itgensdf100",
                    null,
                    null,
                    elapsedMs);

                DraritixTrace.WriteLine(owner, executionOptions, "End transaction by committing transactions.", "itgensdf101");

                // This is the only place that chooses Commit. It is reached only after every block
                // and the repository cleanup succeeded.
                transactionCompletion = TransactionCompletion.Commit;
            }
            catch (Exception exception)
            {
                // Any failure marks the worker run cancelled and hands the exception to the form's
                // handler. transactionCompletion is still Rollback, so the finally block undoes
                // the database work.
                e.Cancel = true;

                HandleGuiCallbackException(owner, executionOptions, exception);
            }
            finally
            {
                // The after-upload trigger runs on every exit: success, early return with nothing
                // to upload, cancellation or failure. The nested finally ends the transaction even
                // when the trigger throws, and an exception from the trigger then leaves this
                // method.
                try
                {
                    // This uses _modelCache.Settings without the null check made above. If
                    // _modelCache is null, this call throws.
                    DoTrigger(owner,
                                                     executionOptions,
                                                     "fenladex_control_model_triggers",
                                                     TriggerType.AfterUpload,
                                                     DataContext.Current.Translations
                                                                .fenladex_on_after_upload,
                                                     null,
                                                     null,
                                                     ModelRepository.GetParameters(owner, executionOptions, _modelCache.Settings),
                                                     _controlModel.mdl_on_after_upload);
                }
                finally
                {
                    DraritixTrace.WriteLine(owner, executionOptions, String.Format("End transaction by {0}.", transactionCompletion), "itgensdf102");

                    // Commits or rolls back everything this run wrote, including the direct
                    // statements and any trigger work done through the same action procedures.
                    DataContext.Current.ActionProcedures
                               .EndTransaction(owner, executionOptions, transactionCompletion);
                }
            }
        }
    }
}
