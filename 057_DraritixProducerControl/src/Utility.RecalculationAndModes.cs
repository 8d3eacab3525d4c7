/*
 * Collects and records how synchronized expression fields in an Excel workbook change while a mode
 * is active, and also offers full recalculation and an XPath query over the model settings. For
 * each block, CollectAllCurrentValuesFromOpenFilesThroughExcel walks the block's inner cube. It
 * steps along one vector from record to record and along another from field to field, and pairs
 * each synchronized cell's current value with its record's identifier metadata. EndMode, for
 * change monitoring, recalculates the workbook, loads the existing pending changes and changed
 * fields into a nested ChangeSet and two concurrent dictionaries, and re-reads every monitored
 * cell. It passes each difference to RegisterUpdate, then deletes change rows left empty and
 * writes both dictionaries back into the model cache settings. GetValueFromRange serves cell
 * values from a per-call cache of bulk-read block arrays that the calling method creates and
 * passes in.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Xsl;
using Excel = Microsoft.Office.Interop.Excel;
using Draritix.Data;
using Draritix.Data.Providers;
using Draritix.Producer.ExternalInterfaces;
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using Draritix.Producer;
using Draritix.Data.Windows.Forms;
using Draritix.Producer.ExternalInterfaces.Office;
using Draritix.Data.Quality;
using Draritix.Producer.Office.Excel;
using Draritix.Producer.Data;
using Draritix.Data.Administration;
using Draritix.Basics;
using Draritix.Producer.Control.Integration;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// A set of helper methods.
    /// </summary>
    public partial class Utility : Draritix.Producer.Windows.Forms.UtilityBase
    {
        /// <summary>
        /// Collect the current values of all synchronized expression fields in the workbook.
        /// </summary>
        private List<ExpressionChange> CollectAllCurrentValuesFromOpenFilesThroughExcel(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Microsoft.Office.Interop.Excel.Workbook workbook,
            ModelCache modelCache)
        {
            // Declared outside the try so that, if the error handler returns, the entries built
            // before the failure can still be returned.
            List<ExpressionChange> result = new List<ExpressionChange>();

            try
            {
                // Created once per call and passed to every GetValueFromRange call below, so
                // arrays already read for a block can be reused by later lookups; it does not
                // outlive this method.
                Dictionary<string, KeyValuePair<object[,], Point3d>> valuesPerBlockCache = new Dictionary<string, KeyValuePair<object[,], Point3d>>();

                // All fields are loaded once and then filtered per block in memory, so the
                // repository is queried for fields only once.
                List<iea_fields_v> fields = ModelRepository.GetFields(owner, executionOptions, modelCache.Settings);

                // Blocks are processed one after another, and every block resets its own pointers,
                // vectors and identifier map.
                foreach (iea_blocks_v block in ModelRepository.GetBlocks(owner, executionOptions, modelCache.Settings))
                {
                    // The order matters: the field loop below moves one field vector per field, so
                    // fid_sorting_order decides which physical column, row or sheet each field is
                    // read from.
                    IEnumerable<iea_fields_v> blockFields =
                        fields.Where(f => f.blk_id == block.blk_id).OrderBy(
                            f => f.fid_sorting_order);

                    // For each block, calculate the vectors.
                    Cube innerBlockCube = GetInnerBorderFromBlock(owner, executionOptions, block);

                    // Number of records in the block: the inclusive extent of the inner cube along
                    // the record axis.
                    long nbrOfItems;

                    // Unit step from one record to the next; it is applied with Add, which moves a
                    // point in place.
                    Point3d vectorPerItem;

                    // Picks the record axis. Example: with repeat rows along rows and an inner
                    // cube whose Y runs from 4 to 9, the vector is (0,1,0) and nbrOfItems is 9 - 4
                    // + 1 = 6.
                    switch (block.blk_repeat_rows_along)
                    {
                        case iea_blocks_vBlk_repeat_rows_along.columns:
                            vectorPerItem = new Point3d(1, 0, 0);

                            // Example: X from 2 to 6 gives 5 records laid out side by side as
                            // columns.
                            nbrOfItems = innerBlockCube.MaxPoint.X - innerBlockCube.MinPoint.X + 1;

                            break;

                        case iea_blocks_vBlk_repeat_rows_along.rows:
                            vectorPerItem = new Point3d(0, 1, 0);

                            nbrOfItems = innerBlockCube.MaxPoint.Y - innerBlockCube.MinPoint.Y + 1;

                            break;

                        case iea_blocks_vBlk_repeat_rows_along.sheets:
                            vectorPerItem = new Point3d(0, 0, 1);

                            // When records repeat along sheets, each record sits on its own sheet,
                            // so the count comes from the Z extent.
                            nbrOfItems = innerBlockCube.MaxPoint.Z - innerBlockCube.MinPoint.Z + 1;

                            break;

                        // Any other value stops the whole collection with itgenuty047, which the
                        // catch below then receives.
                        default:
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenuty047",
                                StringifyFormat.FormatSafe(
                                    "Repeat rows along '{0}' is not a valid value.",
                                    block.blk_repeat_rows_along));
                    }

                    // Unit step from one field to the next within the same record.
                    Point3d vectorPerFieldInRecord;
                    // Cell where the walk over record identifiers starts; it depends on the field
                    // direction.
                    Point3d firstFieldOnSameRecord;

                    // Picks the field axis and, together with blk_repeat_columns_direction, the
                    // corner of that axis where a record's identifier is read: left_to_right
                    // starts at the minimum of that axis, and any other direction starts at its
                    // maximum. The other two coordinates stay at the cube minimum.
                    switch (block.blk_repeat_columns_along)
                    {
                        case iea_blocks_vBlk_repeat_columns_along.columns:
                            vectorPerFieldInRecord = new Point3d(1, 0, 0);

                            // Example: fields along columns with X from 2 to 6; left_to_right
                            // starts at X 2, any other direction at X 6.
                            if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.left_to_right)
                            {
                                firstFieldOnSameRecord = new Point3d(innerBlockCube.MinPoint.X, innerBlockCube.MinPoint.Y, innerBlockCube.MinPoint.Z);
                            }
                            else
                            {
                                firstFieldOnSameRecord = new Point3d(innerBlockCube.MaxPoint.X, innerBlockCube.MinPoint.Y, innerBlockCube.MinPoint.Z);
                            }

                            break;

                        case iea_blocks_vBlk_repeat_columns_along.rows:
                            vectorPerFieldInRecord = new Point3d(0, 1, 0);

                            if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.left_to_right)
                            {
                                firstFieldOnSameRecord = new Point3d(innerBlockCube.MinPoint.X, innerBlockCube.MinPoint.Y, innerBlockCube.MinPoint.Z);
                            }
                            else
                            {
                                firstFieldOnSameRecord = new Point3d(innerBlockCube.MinPoint.X, innerBlockCube.MaxPoint.Y, innerBlockCube.MinPoint.Z);
                            }

                            break;

                        case iea_blocks_vBlk_repeat_columns_along.sheets:
                            vectorPerFieldInRecord = new Point3d(0, 0, 1);

                            if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.left_to_right)
                            {
                                firstFieldOnSameRecord = new Point3d(innerBlockCube.MinPoint.X, innerBlockCube.MinPoint.Y, innerBlockCube.MinPoint.Z);
                            }
                            else
                            {
                                firstFieldOnSameRecord = new Point3d(innerBlockCube.MinPoint.X, innerBlockCube.MinPoint.Y, innerBlockCube.MaxPoint.Z);
                            }

                            break;

                        // Any other value stops the collection with itgenuty048.
                        default:
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenuty048",
                                StringifyFormat.FormatSafe(
                                    "Repeat rows along '{0}' is not a valid value.",
                                    block.blk_repeat_rows_along));
                    }

                    // Start with the first record.
                    Point3d firstRecordFirstFieldPoint = innerBlockCube.MinPoint.Clone();
                    // Cloned because Add changes the point in place; without the clone, walking
                    // the records would also move firstFieldOnSameRecord.
                    Point3d currentRecordFirstFieldPoint = firstFieldOnSameRecord.Clone();

                    // Maps the zero-based record index along the block to that record's identifier
                    // data; a record whose metadata cannot be read gets no entry.
                    Dictionary<long, ExpressionChange> idPerRow = new Dictionary<long, ExpressionChange>();

                    // Determine the ID's for the rows.
                    for (long i = 0; i < nbrOfItems; i++)
                    {
                        // Only the row identifier of this block.
                        string commentRangeAddress = ConvertPointToExcelRange(owner, executionOptions, modelCache, workbook, currentRecordFirstFieldPoint, false);

                        // The address is built from the identifier cell of the current record and
                        // then resolved to an Excel range.
                        var commentRange = GetExcelRange(owner, executionOptions, commentRangeAddress);

                        string id;
                        string rowLastUpdated;
                        decimal? changeRowId;
                        iea_fields_v field;
                        // TryGetRowMetadata reads the record's id, last-updated value, change row
                        // id and field from the identifier range. It can also replace
                        // commentRangeAddress through its out parameter, and the replaced address
                        // is the one stored below.
                        if (TryGetRowMetadata(owner, executionOptions, workbook, modelCache, block, commentRange, out id, out rowLastUpdated, out changeRowId, out field, out commentRangeAddress))
                        {
                            // A template entry that carries only the record's identity, with a
                            // null value; the field loop copies its Id, TransactionLastUpdated and
                            // CommentRange into every field entry of the record.
                            ExpressionChange newChangeRow = new ExpressionChange(
                                owner, executionOptions,
                                id, rowLastUpdated, currentRecordFirstFieldPoint.Clone(),
                                commentRangeAddress,
                                null,
                                block,
                                field);

                            // Keyed by the loop index, so each index maps to the physical record
                            // position even when earlier records had no metadata.
                            idPerRow.AddSafe(
                                owner, executionOptions,
                                i, newChangeRow);
                        }

                        // Advances to the next record whether or not metadata was found, which
                        // keeps the index i aligned with the record position.
                        currentRecordFirstFieldPoint.Add(vectorPerItem);
                    }

                    // Fields that are not both expression and sync-back are skipped, but they
                    // still take up a position, because the field step after this if runs for
                    // every field.
                    foreach (iea_fields_v blockField in blockFields)
                    {
                        // Skip not necessary work.
                        if (blockField.fid_expression_flag && blockField.fid_sync_back_flag)
                        {
                            // Each synchronized field starts at its own first cell and walks all
                            // records along the record vector.
                            Point3d currentFieldRecord = firstRecordFirstFieldPoint.Clone();

                            for (long i = 0; i < nbrOfItems; i++)
                            {
                                // Get the row identifier of this row in this block.
                                ExpressionChange tempChangeRow;
                                // Every record of a block that has at least one synchronized
                                // expression field must have readable row metadata; one gap stops
                                // the whole collection with itgenuty049.
                                if (!idPerRow.TryGetValue((int)i, out tempChangeRow))
                                {
                                    throw new DraritixSystemException(
                                        owner, executionOptions,
                                        "itgenuty049",
                                        StringifyFormat.FormatSafe(
                                            "Cannot find the information for row {0:N0} in block '{1}'.",
                                            i,
                                            block));
                                }

                                // Reads the current cell value through the shared cache; the
                                // result depends on the point and the block only.
                                object value = GetValueFromRange(
                                                    owner, executionOptions,
                                                    modelCache, workbook,
                                                    valuesPerBlockCache,
                                                    block,
                                                    currentFieldRecord);

                                // One entry per record per synchronized field. It carries the
                                // record's id, last-updated value and identifier range, plus the
                                // field's own cell point (cloned, because the point moves on) and
                                // the value just read.
                                result.Add(new ExpressionChange(
                                                owner, executionOptions,
                                                tempChangeRow.Id,
                                                tempChangeRow.TransactionLastUpdated,
                                                currentFieldRecord.Clone(),
                                                tempChangeRow.CommentRange,
                                                value,
                                                block,
                                                blockField));

                                // Moves to the same field in the next record.
                                currentFieldRecord.Add(vectorPerItem);
                            }
                        }

                        // On second column in the same row.
                        firstRecordFirstFieldPoint.Add(vectorPerFieldInRecord);
                    } // columns
                } // blocks
                // Entries come out grouped by block, then by field in sort order, then by record
                // index.
                return result;
            }
            catch (Exception e)
            {
                // If the handler returns instead of throwing, control falls through and returns
                // the partial list.
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner, executionOptions,
                    null,
                    e);
            }
            return result;
        }

        /// <summary>
        /// Forces a full calculation with a dependency rebuild through the Excel application;
        /// Excel's CalculateFullRebuild applies to all open workbooks. A null workbook makes the
        /// call do nothing. Cell edit mode raises a ValidationException before the try, so that
        /// exception reaches the caller directly instead of going to the error handler. When Excel
        /// is already calculating, the rebuild is skipped unless evenWhenExcelCalculates is true.
        /// </summary>
        public void RecalculateAllFormulas(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Microsoft.Office.Interop.Excel.Workbook workbook,
            bool evenWhenExcelCalculates = false)
        {
            if (workbook == null)
            {
                return;
            }

            // Excel cannot recalculate while a cell is being edited, so the user is asked to
            // finish the edit first.
            if (Current.IsExcelInCellEditingMode)
            {
                throw new ValidationException(
                    owner, executionOptions,
                    "itgenarn019",
                    DataContext.Current.Translations.fenladex_control_continue_exit_cell_edit_message,
                    DataContext.Current.Translations.fenladex_finish_your_edits_try_again);
            }

            try
            {
                // The connection manager is used only to send a status report event before the
                // rebuild starts.
                var cm = ((DataContextBase)Draritix.Producer.Data.DataContext.Current).GetConnectionManager(owner, executionOptions);

                // The state is read once and used both for the decision and for the trace
                // messages.
                Excel.XlCalculationState calculationState = Globals.ThisAddIn.Application.CalculationState;
                // The rebuild runs when Excel is in any state other than xlCalculating, or
                // whenever the caller forces it; xlCalculating without forcing takes the skip
                // branch.
                if ((calculationState != XlCalculationState.xlCalculating) | evenWhenExcelCalculates)
                {
                    // Posts the calculating status message so the user sees progress while the
                    // rebuild blocks.
                    cm.FireEvent(owner, executionOptions, "itgenuty638", EventType.StatusReport, null,
                                 DataContext.Current.Translations.fenladex_control_calculating_sentence);

                    DraritixTrace.WriteLine(
                        owner, executionOptions,
                        string.Format("Recalculate all formulas in calculation state {0}.", calculationState),
                        "itgenuct252",
                        naturalKey: calculationState.ToString());

                    // UTC start time, used only to measure how long the rebuild takes.
                    var start = DateTime.UtcNow;

                    // The rebuild runs inside a system working context for this workbook, and the
                    // using block disposes that context even when the rebuild throws.
                    using (Current.CreateSystemWorkingContext(owner, executionOptions, workbook))
                    {
                        // https://msdn.microsoft.com/en-us/library/office/microsoft.office.interop.excel._application.calculatefullrebuild.aspx
                        Globals.ThisAddIn.Application.CalculateFullRebuild();
                    }

                    // The duration is truncated to whole milliseconds and stored as an int for the
                    // trace.
                    int totalMilliseconds = (int)(DateTime.UtcNow - start).TotalMilliseconds;

                    DraritixTrace.WriteLine(
                        owner, executionOptions,
                        string.Format("Finished recalculation of all formulas. It took {0:N0} ms.", totalMilliseconds),
                        "itgenuct253",
                        durationMs: totalMilliseconds);
                }
                else
                {
                    // Only traced; no status event is posted and no recalculation is requested in
                    // this branch.
                    DraritixTrace.WriteLine(
                        owner, executionOptions,
                        "Skip calculating since Excel already is.",
                        "itgenuct254");
                }
            }
            catch (Exception e)
            {
                // Failures of the rebuild or the tracing go to the shared handler instead of
                // propagating from here.
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner, executionOptions,
                    null,
                    e);
            }
        }

        /// <summary>
        /// End a mode, performing necessary actions.
        /// </summary>
        /// <param name="owner">Working context.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="mode">The mode to end.</param>
        /// <param name="workbook">The current workbook.</param>
        public void EndMode(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ExternalFeatureMode mode,
            Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            // Everything, including the null workbook check, runs inside the try, so every failure
            // goes to HandleUnexpectedException.
            try
            {
                if (workbook == null)
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenuty050",
                        "Workbook cannot be null.");
                }

                // When the workbook has no model cache, ending a mode does nothing and does not
                // raise an error.
                var modelCache = GetModelCache(owner, executionOptions, workbook, null, true, true);

                if (modelCache == null)
                {
                    return;
                }

                // Administer does nothing and does not unset the mode here. Change monitoring
                // unsets the mode first, to obtain the monitored fields. Secure protects the
                // workbook first and then unsets the mode.
                switch (mode)
                {
                    case ExternalFeatureMode.Administer:
                        break;

                    case ExternalFeatureMode.ChangeMonitoring:
                        // The using disposes the systemWorkingContext field when the case ends;
                        // the same context is passed to RegisterUpdate as c, which rejects a null
                        // context.
                        using (SystemWorkingContext c = systemWorkingContext)
                        {
                            // UnsetMode returns an untyped result; for change monitoring it must
                            // be a List of ExpressionChange, otherwise itgenuty051 is raised.
                            List<ExpressionChange> expressionChanges
                            = modelCache.UnsetMode(owner, executionOptions, mode) as List<ExpressionChange>;

                            if (expressionChanges == null)
                            {
                                throw new DraritixSystemException(
                                    owner, executionOptions,
                                    "itgenuty051",
                                    "Cannot convert changes from @Risk mode.");
                            }

                            if (expressionChanges != null)
                            {
                                // The workbook is recalculated before any cell is re-read, so the
                                // values compared below reflect the current formulas; with the
                                // default argument, the rebuild is skipped if Excel is already
                                // calculating.
                                RecalculateAllFormulas(owner, executionOptions, workbook);

                                // A fresh cache is created after the recalculation, so no array
                                // read before the rebuild is reused.
                                Dictionary<string, KeyValuePair<object[,], Point3d>> valuesPerBlockCache = new Dictionary<string, KeyValuePair<object[,], Point3d>>();

                                // A three-level structure: block code to ChangeSetBlock, record
                                // primary key value to ChangeSetRow, and field id to changed
                                // field; RegisterUpdate looks things up and adds to it with the
                                // same keys.
                                ChangeSet changePerRow = new ChangeSet();

                                // Get sequence-based identifiers
                                List<iea_blocks_v> blocks = ModelRepository.GetBlocks(owner, executionOptions, modelCache.Settings);
                                // The stored pending changes and changed fields come from the
                                // model settings and are the starting point that the new changes
                                // are merged into.
                                List<iea_pending_changes_v> existingPendingChanges = ModelRepository.GetPendingChanges(owner, executionOptions, modelCache.Settings);
                                List<iea_changed_fields_v> existingChangedFields = ModelRepository.GetChangedFields(owner, executionOptions, modelCache.Settings);

                                // These dictionaries will be the thread-safe approach to determine the last available identifiers and retain all stuff.
                                ConcurrentDictionary<long, iea_pending_changes_v> pendingChangeDictionary =
                                    new ConcurrentDictionary<long, iea_pending_changes_v>();

                                // Both dictionaries are keyed by the row id and the field change
                                // id. TryAdd keeps the first entry when an id appears twice in the
                                // loaded lists.
                                ConcurrentDictionary<long, iea_changed_fields_v> changedFieldDictionary =
                                    new ConcurrentDictionary<long, iea_changed_fields_v>();

                                foreach (iea_pending_changes_v existingPendingChange in existingPendingChanges)
                                {
                                    pendingChangeDictionary.TryAdd(existingPendingChange.pce_id, existingPendingChange);
                                }

                                foreach (iea_changed_fields_v existingChangedField in existingChangedFields)
                                {
                                    changedFieldDictionary.TryAdd(existingChangedField.cfd_id, existingChangedField);
                                }

                                // Prepare work.
                                Dictionary<long, iea_blocks_v> blockDictionary = new Dictionary<long, iea_blocks_v>(blocks.Count);

                                // Lookup from block id to block, used to attach the stored pending
                                // changes to the blocks this workbook defines.
                                foreach (var block in blocks)
                                {
                                    blockDictionary.AddSafe(owner, executionOptions, block.blk_id, block);
                                }

                                // Lookup from pending change id to its ChangeSetRow, so stored
                                // changed fields can be attached to their rows in the next loop.
                                Dictionary<long, ChangeSetRow> changeRowPerChangeRowId = new Dictionary<long, ChangeSetRow>();

                                foreach (var existingPendingChange in existingPendingChanges)
                                {
                                    iea_blocks_v blockId;

                                    // A pending change whose block is unknown to the workbook
                                    // stays in pendingChangeDictionary and is written back
                                    // unchanged. It is never added to changePerRow, so it is
                                    // neither updated nor removed by the cleanup below.
                                    if (blockDictionary.TryGetValue(existingPendingChange.blk_id, out blockId))
                                    {
                                        // This block exists in the workbook.
                                        ChangeSetBlock changesPerBlock;

                                        // The first pending change of a block creates that block's
                                        // entry in the change set.
                                        if (!changePerRow.TryGetValue(blockId.blk_code, out changesPerBlock))
                                        {
                                            changesPerBlock = new ChangeSetBlock(blockId);

                                            changePerRow.AddSafe(
                                                owner, executionOptions,
                                                blockId.blk_code, changesPerBlock);
                                        }

                                        ChangeSetRow currentChangeRow = new ChangeSetRow(existingPendingChange);

                                        // Rows are keyed by pce_pk_value, the record's primary key
                                        // value, which is the same key RegisterUpdate uses with
                                        // ExpressionChange.Id, so new edits to that record reuse
                                        // this row.
                                        changesPerBlock.AddSafe(
                                            owner, executionOptions,
                                            existingPendingChange.pce_pk_value, currentChangeRow);

                                        changeRowPerChangeRowId.AddSafe(
                                            owner, executionOptions,
                                            existingPendingChange.pce_id, currentChangeRow);
                                    }
                                    // else: block in pending change does not exist in current workbook.
                                }

                                foreach (var existingChangedField in existingChangedFields)
                                {
                                    ChangeSetRow changesPerRow;

                                    // A changed field whose row was not attached above stays in
                                    // changedFieldDictionary but is not linked to any row in the
                                    // change set.
                                    if (changeRowPerChangeRowId.TryGetValue(existingChangedField.pce_id, out changesPerRow))
                                    {
                                        changesPerRow.AddSafe(
                                            owner, executionOptions,
                                            existingChangedField.fid_id, existingChangedField);
                                    }
                                    // else: field in change row exists for block in pending change does not exist in current workbook.
                                }

                                // To start at the end of each table.
                                long maxPendingChangeSequenceId;
                                long maxChangedFieldSequenceId;

                                // The next free id is the highest existing id plus one, or 1 when
                                // the table is empty. Example: stored pce_id values 3 and 7 give
                                // 8.
                                if (existingPendingChanges.Count > 0)
                                {
                                    maxPendingChangeSequenceId = existingPendingChanges.Max(i => i.pce_id) + 1;
                                }
                                else
                                {
                                    maxPendingChangeSequenceId = 1;
                                }

                                if (existingChangedFields.Count > 0)
                                {
                                    maxChangedFieldSequenceId = existingChangedFields.Max(i => i.cfd_id) + 1;
                                }
                                else
                                {
                                    maxChangedFieldSequenceId = 1;
                                }

                                // Each monitored field is compared between its stored old value
                                // and the cell value after recalculation; only real differences
                                // are registered.
                                foreach (var expressionChange in expressionChanges)
                                {
                                    object newValue;
                                    object newFormattedText;
                                    // DetermineValueChanged decides whether the values differ for
                                    // this field and also returns a normalized value and a
                                    // formatted text; the formatted text is what gets stored as
                                    // the new value.
                                    if (DetermineValueChanged(
                                            owner, executionOptions,
                                            expressionChange.OldValue,
                                            GetValueFromRange(owner, executionOptions, modelCache, workbook, valuesPerBlockCache, expressionChange.Block,
                                                                  expressionChange.Point),
                                            expressionChange.Field,
                                            out newValue,
                                            out newFormattedText))
                                    {
                                        // The counters are passed by value; RegisterUpdate uses
                                        // them only when it creates a new row or a new changed
                                        // field.
                                        RegisterUpdate(
                                            owner, executionOptions,
                                            c, workbook,
                                            changePerRow,
                                            maxPendingChangeSequenceId,
                                            maxChangedFieldSequenceId,
                                            changedFieldDictionary,
                                            pendingChangeDictionary,
                                            expressionChange,
                                            newFormattedText);

                                        // Both counters advance after every registered change,
                                        // even when RegisterUpdate reused an existing row or
                                        // field, so ids stay unique but can have gaps. Example:
                                        // starting at 8 and 5, two changes in one new record
                                        // create row 8 with fields 5 and 6, and row id 9 is never
                                        // used.
                                        maxPendingChangeSequenceId++;
                                        maxChangedFieldSequenceId++;
                                    }
                                }

                                // Clean up for insert/update.
                                foreach (var blockId in changePerRow.Values)
                                {
                                    // A row with no changed fields left, for example after every
                                    // field returned to its old value or after loading a stored
                                    // row without fields, is deleted from the repository and
                                    // removed from the dictionary so it is not written back.
                                    foreach (var cachedChangePerKey in blockId.Values)
                                    {
                                        if (cachedChangePerKey.Values.Count == 0)
                                        {
                                            ModelRepository.DeletePendingChange(owner, executionOptions, modelCache.Settings, existingPendingChanges, cachedChangePerKey.PendingChange);

                                            iea_pending_changes_v removedPendingChange;
                                            // The removed entry is not needed; TryRemove just
                                            // ensures that MergeBackPendingChanges no longer sees
                                            // this row.
                                            pendingChangeDictionary.TryRemove(cachedChangePerKey.PendingChange.pce_id, out removedPendingChange);
                                        }
                                    }
                                }

                                // The settings lists are replaced with the current dictionary
                                // contents; the order follows the dictionary's enumeration, not
                                // the ids.
                                modelCache.Settings.pending_changes = MergeBackPendingChanges(pendingChangeDictionary);
                                modelCache.Settings.changed_fields = MergeBackChangedFields(changedFieldDictionary);
                            }
                        }

                        break;

                    case ExternalFeatureMode.Secure:
                        // The protection runs in a working context created around
                        // systemWorkingContext, and the mode is unset only after that context has
                        // been disposed.
                        using (SystemWorkingContext s = Current.CreateSystemWorkingContext(owner, executionOptions, workbook, systemWorkingContext))
                        {
                            ProtectWorkbook(owner, executionOptions, workbook, modelCache, s);
                        }

                        modelCache.UnsetMode(owner, executionOptions, mode);
                        break;

                    // Any other mode raises itgenuty527, which the catch below receives.
                    default:
                        throw new DraritixSystemException(
                                    owner, executionOptions,
                                    "itgenuty527",
                                    string.Format("The mode '{0}' is not supported in end mode.", mode));
                }
            }
            catch (Exception e)
            {
                // Errors from any mode, including the explicit system exceptions above, end up
                // here instead of reaching the caller.
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner, executionOptions,
                    null,
                    e);
            }
        }

        /// <summary>
        /// Register a change in a field to the database output cached in memory.
        /// </summary>
        /// <param name="owner">Context to use.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="context">System context.</param>
        /// <param name="workbook">Workbook in use.</param>
        /// <param name="registeredPendingChanges">Hash table registering all pending changes.</param>
        /// <param name="changeRowId">Next available change row identifier.</param>
        /// <param name="changeFieldId">Next available change field identifier.</param>
        /// <param name="changedFields">All changed fields.</param>
        /// <param name="pendingChanges">All pending changes</param>
        /// <param name="expressionChange">Change information per field.</param>
        /// <param name="newValue">New value to write to the changed fields cache.</param>
        public void RegisterUpdate(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SystemWorkingContext context,
            Microsoft.Office.Interop.Excel.Workbook workbook,
            ChangeSet registeredPendingChanges,
            long changeRowId,
            long changeFieldId,
            ConcurrentDictionary<long, iea_changed_fields_v> changedFields,
            ConcurrentDictionary<long, iea_pending_changes_v> pendingChanges,
            ExpressionChange expressionChange,
            object newValue)
        {
            // The context is required because a new change row writes its metadata back into the
            // workbook through it.
            if (context == null)
            {
                throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgenuty508", "Context cannot be null.");
            }

            // For a block that does not allow updates, the whole call does nothing, although the
            // caller still advances its counters.
            if (expressionChange.Block.blk_allow_update_flag)
            {
                ChangeSetBlock registeredChangePerBlockCode;

                // Locks are taken from the outside in (change set, then block, then row), and each
                // one covers only the lookup or insert at its own level, so callers that share
                // these objects serialize per level and always in the same order.
                lock (registeredPendingChanges)
                {
                    if (!registeredPendingChanges.TryGetValue(expressionChange.Block.blk_code, out registeredChangePerBlockCode))
                    {
                        // The first change in a block without stored pending changes creates the
                        // block's entry.
                        registeredChangePerBlockCode = new ChangeSetBlock(expressionChange.Block);

                        registeredPendingChanges.AddSafe(
                            owner, executionOptions,
                            expressionChange.Block.blk_code, registeredChangePerBlockCode);
                    }
                } // lock

                // Row has changes?
                ChangeSetRow registeredChangesPerFieldId;

                lock (registeredChangePerBlockCode)
                {
                    // Rows are keyed by the record's primary key value, so a record gets at most
                    // one pending change row no matter how many of its fields change.
                    if (!registeredChangePerBlockCode.TryGetValue(expressionChange.Id, out registeredChangesPerFieldId))
                    {
                        // New change row.
                        var newChangeRow = new iea_pending_changes_v();

                        registeredChangesPerFieldId
                            = new ChangeSetRow(
                                newChangeRow);

                        // A new row takes the caller's next row id, and its sequence number is set
                        // equal to that id.
                        newChangeRow.pce_id = changeRowId;
                        newChangeRow.pce_seq = newChangeRow.pce_id;
                        newChangeRow.blk_id = expressionChange.Block.blk_id;
                        newChangeRow.pce_pk_value = expressionChange.Id;
                        newChangeRow.pce_transaction_last_updated = expressionChange.TransactionLastUpdated;
                        // Rows created here always carry the update action.
                        newChangeRow.pce_action = iea_pending_changes_vPce_action.update;
                        // On creation, the first and last change stamps get the same user, host
                        // and UTC time.
                        newChangeRow.pce_first_changed_by = ApplicationHelper.UserLogonCodeWithDomain;
                        newChangeRow.pce_first_changed_on = ApplicationHelper.FullHostName;
                        newChangeRow.pce_first_date_of_change = DateTime.UtcNow;
                        newChangeRow.pce_last_changed_by = ApplicationHelper.UserLogonCodeWithDomain;
                        newChangeRow.pce_last_changed_on = ApplicationHelper.FullHostName;
                        newChangeRow.pce_last_date_of_change = DateTime.UtcNow;

                        // GetOrAdd keeps any entry already stored under this id instead of
                        // replacing it.
                        pendingChanges.GetOrAdd(newChangeRow.pce_id, newChangeRow);

                        // The new row is stored in the change set before the workbook is updated,
                        // so later calls for the same record find it.
                        registeredChangePerBlockCode.AddSafe(
                            owner, executionOptions,
                            expressionChange.Id, registeredChangesPerFieldId);

                        // Report it in the row identifier.
                        SetDatabaseRowMetadata(owner, executionOptions, context, workbook, expressionChange.Id,
                                                    expressionChange.TransactionLastUpdated,
                                                    (decimal?)newChangeRow.pce_id,
                                                    expressionChange.CommentRange);
                    }
                } // lock

                lock (registeredChangesPerFieldId)
                {
                    // Field has changes?
                    iea_changed_fields_v registeredChangePerField;

                    // The first change of a field records the stored old value and the new value
                    // under the caller's next field id.
                    if (!registeredChangesPerFieldId.TryGetValue(expressionChange.Field.fid_id, out registeredChangePerField))
                    {
                        registeredChangePerField = new iea_changed_fields_v();

                        registeredChangePerField.cfd_id = changeFieldId;
                        registeredChangePerField.fid_id = expressionChange.Field.fid_id;
                        registeredChangePerField.pce_id = registeredChangesPerFieldId.PendingChange.pce_id;
                        registeredChangePerField.cfd_old_value = expressionChange.OldValue;
                        registeredChangePerField.cfd_new_value = newValue;

                        // GetOrAdd keeps an existing entry if the field id is already present in
                        // the dictionary.
                        changedFields.GetOrAdd(changeFieldId, registeredChangePerField);

                        registeredChangesPerFieldId.AddSafe(
                            owner, executionOptions,
                            registeredChangePerField.fid_id, registeredChangePerField);
                    }
                    else
                    {
                        // Determine difference with the old value, so that returning to the original value drops the change.
                        object newValueValue, formattedNewValue;
                        // Later changes are compared with the original old value, not the previous
                        // new value. Example: old 10 edited to 12 is stored; a later edit back to
                        // 10 finds no difference and removes the field.
                        var valueChanged
                                    = DetermineValueChanged(
                                        owner, executionOptions,
                                        registeredChangePerField.cfd_old_value,
                                        newValue,
                                        expressionChange.Field,
                                        out newValueValue,
                                        out formattedNewValue);

                        if (valueChanged)
                        {
                            // Only the formatted text from the comparison is stored, replacing the
                            // earlier new value.
                            registeredChangePerField.cfd_new_value = formattedNewValue;
                        }
                        else
                        {
                            // No real change left; remove the changed field.
                            registeredChangesPerFieldId.Remove(expressionChange.Field.fid_id);
                            // This can leave the row without fields; EndMode's cleanup then
                            // deletes that row.
                            changedFields.TryRemove(
                                registeredChangePerField.cfd_id, out registeredChangePerField);
                        }

                        // The last change stamps are refreshed whenever an already changed field
                        // is touched again, whether the change was kept or dropped.
                        registeredChangesPerFieldId.PendingChange.pce_last_changed_by = ApplicationHelper.UserLogonCodeWithDomain;
                        registeredChangesPerFieldId.PendingChange.pce_last_changed_on = Environment.MachineName;
                        registeredChangesPerFieldId.PendingChange.pce_last_date_of_change = DateTime.UtcNow;
                    }
                } // lock
            } // if allowed
        }

        /// <summary>
        /// Execute an XPath query on the current model cache.
        /// </summary>
        /// <param name="owner">Working context.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="query">Query to execute in XPath notation.</param>
        /// <returns>The result of the query by converting it to a string value.</returns>
        public string ExecuteXPathQuery(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string query)
        {
            // Every failure, including an invalid query, goes to the catch and makes the method
            // return null.
            try
            {
                // Null signals that there is no model to query, which callers can tell apart from
                // an empty string result.
                if (Globals.Ribbons.ActionsRibbon.ModelCache == null)
                {
                    // Control not in model.
                    return null;
                }

                if (Globals.Ribbons.ActionsRibbon.ModelCache.Settings == null)
                {
                    // Control not in model.
                    return null;
                }

                // The whole settings object is serialized to XML and used as the transform input.
                string xml = Globals.Ribbons.ActionsRibbon.ModelCache.Settings.Serialize();

                string transformStylesheet = StringifyFormat.FormatSafe(
                                                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + Environment.NewLine +
                                                "<xsl:stylesheet version=\"2.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\" xmlns:fn=\"http://www.w3.org/2005/xpath-functions\">" + Environment.NewLine +
                                                "<xsl:output method=\"text\" omit-xml-declaration=\"yes\" />" + Environment.NewLine +
                                                "<xsl:template match=\"/\">" + Environment.NewLine +
                                                "<xsl:value-of select=\"{0}\" />" + Environment.NewLine +
                                                "</xsl:template>" +
                                                "</xsl:stylesheet>",
                                                query);

                // The stylesheet is built and compiled again on every call; nothing is cached
                // between queries.
                XslCompiledTransform xslTransform = new System.Xml.Xsl.XslCompiledTransform();

                StringReader xsltReader = new StringReader(transformStylesheet);

                XmlTextReader xmlReader = new XmlTextReader(xsltReader);

                // Compilation happens during Load, so a malformed query already fails here and
                // ends in the catch.
                xslTransform.Load(xmlReader);

                // No parameters are passed to the transform; the argument list stays empty.
                XsltArgumentList xslArg = new XsltArgumentList();

                string foundValue = null;

                StringReader settingsReader = new StringReader(xml);

                // The serialized settings are loaded into a read-only XPath document as the
                // transform source.
                System.Xml.XPath.XPathDocument settingsDocument = new System.Xml.XPath.XPathDocument(settingsReader);

                using (StringWriter stringWriter = new StringWriter())
                {
                    // With the text output method there is no declaration or markup, so the
                    // written text is the complete value.
                    xslTransform.Transform(settingsDocument, xslArg, stringWriter);

                    foundValue = stringWriter.ToString();
                }

                return foundValue;
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner, executionOptions,
                    null,
                    e);
            }
            // Reached only after the handler has dealt with an exception.
            return null;
        }

        /// <summary>
        /// Get the value from the range.
        ///
        /// Possible value types include decimal, int64 and text.
        /// </summary>
        /// <param name="owner">Context to use.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="modelCache">Model cache.</param>
        /// <param name="workbook">Workbook in use.</param>
        /// <param name="valuesPerBlockCache">Dictionary of 2d arrays for each block's values.</param>
        /// <param name="block">The block.</param>
        /// <param name="cellPoint">Coordinates of the cell in 3d.</param>
        /// <returns>Calculated value.</returns>
        public object GetValueFromRange(
                        GlobalState owner,
                        ExecutionOptions executionOptions,
                        ModelCache modelCache,
                        Microsoft.Office.Interop.Excel.Workbook workbook,
                        Dictionary<string, KeyValuePair<object[,], Point3d>> valuesPerBlockCache,
                        iea_blocks_v block,
                        Point3d cellPoint)
        {
            // GetRangeAsObjectset returns the block's bulk-read values together with the cube
            // point that index 0 of that array corresponds to, and it may serve both from
            // valuesPerBlockCache.
            KeyValuePair<object[,], Point3d> curveWithValues
                = this.GetRangeAsObjectset(owner, executionOptions, modelCache, workbook, valuesPerBlockCache, block, cellPoint);

            object[,] points = curveWithValues.Key;  // The points which are read in bulk.

            Point3d outerBlockCubeMinimum = curveWithValues.Value;

            // Converts the absolute cell point into an offset within the array. Example: cell
            // (5,10,1) with origin (2,3,1) gives offset (3,7,0).
            Point3d pointInInnerBlockCube = cellPoint - outerBlockCubeMinimum;

            // Looks up the value at that offset in the bulk array; Excel is not asked for this
            // single cell.
            object cellValue = GetValue(points, pointInInnerBlockCube);

            return cellValue;
        }

        /// <summary>
        /// Copies the dictionary's values into a new list for storing in the settings; the order is
        /// the dictionary's enumeration order, not cfd_id.
        /// </summary>
        public List<iea_changed_fields_v> MergeBackChangedFields(ConcurrentDictionary<long, iea_changed_fields_v> changedFieldDictionary)
        {
            var result = new List<iea_changed_fields_v>();

            foreach (var iea_changed_fields_v in changedFieldDictionary.Values)
            {
                result.Add(iea_changed_fields_v);
            }

            return result;
        }

        /// <summary>
        /// Copies the dictionary's values into a new list for storing in the settings; the order is
        /// the dictionary's enumeration order, not pce_id.
        /// </summary>
        public List<iea_pending_changes_v> MergeBackPendingChanges(ConcurrentDictionary<long, iea_pending_changes_v> pendingChangeDictionary)
        {
            var result = new List<iea_pending_changes_v>();

            foreach (var iea_pending_changes_v in pendingChangeDictionary.Values)
            {
                result.Add(iea_pending_changes_v);
            }

            return result;
        }
    }
}
