/*
 * Manages add-ins loaded from the back office and a Design mode for Excel workbooks, working
 * through the Current instance for data access, workbook handling and error handling. LoadAddIns
 * fetches add-in records flagged global and writes each library that is not already initialized
 * into the extension directory. It then loads those libraries through Current, activates them and
 * rebuilds the add-in cache from what was loaded. StartMode and EndMode bracket the Design mode:
 * StartMode stores a snapshot of expression cell values per row in the model cache, and EndMode
 * recalculates the workbook, compares the cells against that snapshot and folds the differences
 * into the pending-change and changed-field lists of the model cache settings. LoadAddIns,
 * StartMode and EndMode each catch any exception and hand it to Current.HandleUnexpectedException.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Integration;
using Excel = Microsoft.Office.Interop.Excel;

namespace Draritix.Producer.Control
{
    public partial class Utility  : UtilityBase
    {
        /// <summary>
        /// Loads the predefined Add-Ins for the current folder.
        /// </summary>
        public void LoadAddIns()
        {
            // The whole load sits in one try, so a failure in any record, file write or load stops
            // the remaining work and skips the cache rebuild and save.
            try
            {
                // Provide: unique key and path to dll to be loaded.
                var addInParameters = new Dictionary<string, string>();

                var filterObject = new FilterObject();

                DataUtility.Append(
                    filterObject.SelectFields,
                    new EntityField[]
                        {
                            FenladexControlExtensionsRFields.Current.id,
                            FenladexControlExtensionsRFields.Current.dct_file_monikers,
                            FenladexControlExtensionsRFields.Current.dct_file_checksum,
                            FenladexControlExtensionsRFields.Current.dct_file_name
                        });

                // Only records whose dct_global_flag equals true are fetched.
                filterObject.Add(
                    FenladexControlExtensionsRFields.Current.dct_global_flag,
                    CompareOperator.Equal,
                    true,
                    null,
                    LogicalOperator.And,
                    EquationOperation.None
                );

                // Records arrive sorted by dct_load_order, so files are written in that order.
                filterObject.AddSort(FenladexControlExtensionsRFields.Current.dct_load_order);

                // Back-office will retrieve the library.
                foreach (var currentAddIn in
                    DataContext.Current.FenladexControlExtensionsRFactory.FetchMulti(
                        filterObject, true, true /* parallel */))
                {
                    // The record id as a string keys both the cache lookup and addInParameters;
                    // two records with the same id would make addInParameters.Add throw and end
                    // the load in the catch.
                    var key = currentAddIn.id.ToString();
                    
                    // A null item is treated below as "not cached".
                    var cacheItem = Current.AddInCache[key];
                    // Cached bytes are reused only when a cache item exists and its Checksum
                    // equals the record's dct_file_checksum under ordinal comparison; otherwise
                    // the record's dct_file_content is written.
                    var bytes = 
                        cacheItem != null && string.Equals(cacheItem.Checksum, currentAddIn.dct_file_checksum)
                            ? cacheItem.Bytes
                            : currentAddIn.dct_file_content;

                    // An add-in whose cache item is already initialized is neither written to disk
                    // nor passed to Current.LoadAddIns in this run.
                    if (cacheItem == null || !cacheItem.IsInitialized)
                    {
                        // Path.Combine returns dct_file_name unchanged when it is rooted, so the
                        // check that follows covers absolute names as well as names with ".."
                        // segments.
                        var path = Path.Combine(Current.ExtensionDirectory, currentAddIn.dct_file_name);
                        if (!IsPathWithinDirectory(Current.ExtensionDirectory, path))
                        {
                            // A record whose file would land outside ExtensionDirectory is skipped
                            // silently: no file is written and no entry goes to the loader.
                            continue;
                        }
                        // WriteAllBytes replaces any existing file of that name.
                        File.WriteAllBytes(
                            path,
                            bytes);
                        addInParameters.Add(key, path);
                    }
                }
                
                // Only the id and path pairs collected above reach the loader, together with
                // HookMediator.Current; the values of the returned dictionary drive the cache
                // rebuild.
                var results = Current.LoadAddIns(
                    addInParameters,
                    HookMediator.Current);

                // The cache is emptied and refilled from the load results alone, so any entry not
                // among the results is dropped before SaveAddInCache persists the cache.
                Current.AddInCache.Clear();

                foreach (var result in results.Values)
                {
                    Current.AddInCache.Add(result);

                    // Each result is cached before its add-in is activated; an exception from
                    // Activate leaves later results uncached and skips SaveAddInCache.
                    result.AddIn.Activate();
                }

                Current.SaveAddInCache();
            }
            catch (Exception ex)
            {
                // The returned flag is not used, so the exception never leaves LoadAddIns.
                var doRethrow = Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Returns true when path, once resolved to a full path, lies under directory.
        /// </summary>
        private static bool IsPathWithinDirectory(string directory, string path)
        {
            // The base becomes absolute (a null or empty directory resolves against "."), loses
            // trailing separators and gets exactly one back, so "C:\Ext" and "C:\Ext\" both become
            // "C:\Ext\" and "C:\Ext2\a.dll" does not match as a prefix.
            var baseFull = Path.GetFullPath(string.IsNullOrEmpty(directory) ? "." : directory)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // GetFullPath resolves ".." segments, so "C:\Ext\..\x.dll" becomes "C:\x.dll" and
            // fails the prefix test.
            var full = Path.GetFullPath(path);
            // Case is ignored, so "c:\ext\a.dll" counts as inside "C:\Ext".
            return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Starts the <see cref="ExternalFeatureMode"/>.
        /// </summary>
        public void StartMode(
            ExternalFeatureMode mode,
            Excel.Workbook workbook)
        {
            try
            {
                // A null workbook, or one for which Current.GetModelCache gives null, makes
                // StartMode do nothing.
                if (workbook != null)
                {
                    var modelCache = Current.GetModelCache(workbook);

                    if (modelCache != null)
                    {
                        // Only ExternalFeatureMode.Design has a case; any other mode leaves the
                        // workbook and the model cache untouched.
                        switch (mode)
                        {
                            case ExternalFeatureMode.Design:
                                {
                                    // The workbook is unprotected before anything is read, and
                                    // SystemCurrentlyWorking is set to true; EndMode sets it back
                                    // to false.
                                    Current.UnprotectWorkbook(workbook);

                                    Current.SystemCurrentlyWorking = true;

                                    // The snapshot is handed to modelCache.SetMode; EndMode gets
                                    // the stored values back from UnsetMode and uses them only if
                                    // they are a List<ExpressionChange>.
                                    var expressionChanges = Current.CollectExpressionChanges(workbook, modelCache);

                                    // Cache the previous values and cells.
                                    modelCache.SetMode(mode, expressionChanges);
                                }

                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // As in LoadAddIns, the exception is handed off and not rethrown.
                var doRethrow = Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Walks each block's grid of cells and returns one ExpressionChange for every pairing of a
        /// row that carries row metadata with a field flagged both as expression and as sync-back,
        /// holding that cell's current value, id, comment range and field.
        /// </summary>
        private List<ExpressionChange> CollectExpressionChanges(Excel.Workbook workbook, ModelCache modelCache)
        {
            // The list exists before the try, so a failure partway still returns the changes
            // gathered until then.
            var result = new List<ExpressionChange>();

            try
            {
                // fetchedValues is created once per call and passed to every GetValueFromRange
                // call in it.
                var fetchedValues = new Dictionary<string, KeyValuePair<object[,], Point3d>>();

                // Use back-office to retrieve design.
                List<iea_fields_v> fieldMetadataCollection = Current.GetFields(modelCache.Settings);
                
                foreach (var iea_blocks_v in Current.GetBlocks(modelCache.Settings))
                {
                    // A field's place in this sorted sequence decides which cells it is read from:
                    // the k-th field starts k column steps away from the block's MinPoint, so
                    // GetFieldSortingIndex has to agree with the sheet layout.
                    var fieldCollection =
                        from field in fieldMetadataCollection
                        where field.fid_blk_id == iea_blocks_v.blk_id
                        orderby GetFieldSortingIndex(field)
                        select field;
                    
                    var block = Current.GetInnerBorderFromBlock(iea_blocks_v);

                    Point3d steppingPoint;
                    long stepDimension;
                    
                    // The row axis gives a unit step and stepDimension, the inclusive extent along
                    // that axis; for example MinPoint.X 2 and MaxPoint.X 6 give steppingPoint
                    // (1,0,0) and 5 rows.
                    switch (iea_blocks_v.blk_repeat_rows_along)
                    {
                        case iea_blocks_vBlk_repeat_rows_along.Dimension_array_axis_x:
                            {
                                steppingPoint = new Point3d(1, 0, 0);

                                stepDimension = block.MaxPoint.X - block.MinPoint.X + 1;
                            }
                            break;
                        case iea_blocks_vBlk_repeat_rows_along.Dimension_array_axis_y:
                            {
                                steppingPoint = new Point3d(0, 1, 0);

                                stepDimension = block.MaxPoint.Y - block.MinPoint.Y + 1;
                            }
                            break;
                        case iea_blocks_vBlk_repeat_rows_along.Dimension_array_axis_z:
                            {
                                steppingPoint = new Point3d(0, 0, 1);

                                stepDimension = block.MaxPoint.Z - block.MinPoint.Z + 1;
                            }
                            break;
                        default:                            
                            // An unrecognised row axis ends the whole method at once, returning
                            // only the changes gathered from earlier blocks.
                            return result;
                    }                    
                    
                    Point3d columnStepPoint;
                    Point3d columnStartPoint;

                    // The column axis gives columnStepPoint and the start of the metadata walk:
                    // "along x" steps in Y, "along y" steps in Z and "along z" steps in X. A
                    // forward direction starts at MinPoint, any other direction takes the named
                    // axis coordinate from MaxPoint.
                    switch (iea_blocks_v.blk_repeat_columns_along)
                    {
                        case iea_blocks_vBlk_repeat_columns_along.Dimension_array_axis_x:
                            {
                                columnStepPoint = new Point3d(0, 1, 0);
                                
                                if (iea_blocks_v.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Dimension_array_direction_forward)
                                {
                                    columnStartPoint = new Point3d(
                                        block.MinPoint.X,
                                        block.MinPoint.Y,
                                        block.MinPoint.Z);
                                }
                                else
                                {
                                    columnStartPoint = new Point3d(
                                        block.MaxPoint.X,
                                        block.MinPoint.Y,
                                        block.MinPoint.Z);
                                }
                            }
                            break;
                        case iea_blocks_vBlk_repeat_columns_along.Dimension_array_axis_y:
                            {
                                columnStepPoint = new Point3d(0, 0, 1);

                                if (iea_blocks_v.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Dimension_array_direction_forward)
                                {
                                    columnStartPoint = new Point3d(
                                        block.MinPoint.X,
                                        block.MinPoint.Y,
                                        block.MinPoint.Z);
                                }
                                else
                                {
                                    columnStartPoint = new Point3d(
                                        block.MinPoint.X,
                                        block.MaxPoint.Y,
                                        block.MinPoint.Z);
                                }
                            }
                            break;
                        case iea_blocks_vBlk_repeat_columns_along.Dimension_array_axis_z:
                            {
                                columnStepPoint = new Point3d(1, 0, 0);

                                if (iea_blocks_v.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Dimension_array_direction_forward)
                                {
                                    columnStartPoint = new Point3d(
                                        block.MinPoint.X,
                                        block.MinPoint.Y,
                                        block.MinPoint.Z);
                                }
                                else
                                {
                                    columnStartPoint = new Point3d(
                                        block.MinPoint.X,
                                        block.MinPoint.Y,
                                        block.MaxPoint.Z);
                                }
                            }
                            break;
                        default:
                            // As with the row axis, an unrecognised column axis returns the
                            // partial result and skips the remaining blocks.
                            return result;
                    }

                    // Move over rows
                    var rowStepIterator = block.MinPoint.Clone();
                    // rowStepIterator starts at MinPoint and moves one column step per field,
                    // while columnStepIterator starts at columnStartPoint and runs along the row
                    // axis to read each row's metadata; both are clones because Add advances them
                    // in place.
                    var columnStepIterator = columnStartPoint.Clone();

                    // Get metadata cell values in stepped row to relate to field metadata.
                    var valuedRows = new Dictionary<int, ExpressionChange>();

                    // valuedRows maps a row index from 0 to stepDimension - 1 to that row's id,
                    // transactionLastUpdated, comment range and metadata field, with no value yet;
                    // a row where TryGetRowMetadata fails gets no entry and is skipped for every
                    // field.
                    for (var i = 0; i < stepDimension; i += 1)
                    {
                        var excelRange = Current.ConvertPointToExcelRange(modelCache, workbook, columnStepIterator, true);
                        var excelRangeWithValue = Current.GetExcelRange(excelRange);

                        iea_fields_v iea_fields_v;
                        string id;
                        decimal? transactionLastUpdated;
                        decimal? rowChecksum;
                        string commentRange;
                        if (Current.TryGetRowMetadata(workbook, modelCache, iea_blocks_v, excelRangeWithValue, out id, out transactionLastUpdated, out rowChecksum, out iea_fields_v, out commentRange))
                        {
                            // The stored point is a clone of the metadata cell position, because
                            // the iterator advances right after.
                            var newExpressionTuple = new ExpressionChange(
                                id,
                                transactionLastUpdated,
                                columnStepIterator.Clone(),
                                commentRange,
                                null /* new */,
                                iea_blocks_v,
                                iea_fields_v);

                            valuedRows.Add(i, newExpressionTuple);
                        }

                        columnStepIterator.Add(steppingPoint);
                    }

                    // Move over columns
                    foreach (var iea_fields_v in fieldCollection)
                    {
                        // A field lacking either flag produces no change but still takes one
                        // column step at the bottom of the loop.
                        if (iea_fields_v.fid_expression_flag)
                        {
                            if (iea_fields_v.fid_sync_back_flag)
                            {
                                var rowIterator = rowStepIterator.Clone();

                                // The walk follows the same steppingPoint and count as the
                                // metadata walk, so index i here refers to the same row as in
                                // valuedRows.
                                for (var i = 0; i < stepDimension; i += 1)
                                {
                                    ExpressionChange existingTuple;
                                    
                                    if (valuedRows.TryGetValue(i, out existingTuple))
                                    {
                                        // The value is read from this field's cell in row i.
                                        var cellValue = Current.GetValueFromRange(
                                            modelCache,
                                            workbook,
                                            fetchedValues,
                                            iea_blocks_v,
                                            rowIterator);

                                        result.Add(new ExpressionChange(
                                            existingTuple.Id,
                                            existingTuple.TransactionLastUpdated,
                                            rowIterator.Clone(),
                                            existingTuple.CommentRange,
                                            cellValue,
                                            iea_blocks_v,
                                            iea_fields_v));
                                    }

                                    rowIterator.Add(steppingPoint);
                                }
                            }
                        }

                        // Every field advances the column cursor, flagged or not; for example with
                        // MinPoint (2,5,0) and columnStepPoint (0,1,0) the third field starts at
                        // (2,7,0).
                        rowStepIterator.Add(columnStepPoint);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure mid-walk is handed off and the partial list is returned.
                var doRethrow = Current.HandleUnexpectedException(ex);
            }
            
            return result;
        }

        /// <summary>
        /// Ends the <see cref="ExternalFeatureMode"/>.
        /// </summary>
        public void EndMode(
            ExternalFeatureMode mode,
            Excel.Workbook workbook)
        {
            try
            {
                // As in StartMode, a null workbook or a missing model cache makes EndMode do
                // nothing, and only the Design mode has a case.
                if (workbook != null)
                {
                    var modelCache = Current.GetModelCache(workbook);

                    if (modelCache != null)
                    {
                        switch (mode)
                        {
                            case ExternalFeatureMode.Design:
                                {
                                    // When UnsetMode gives back anything other than a
                                    // List<ExpressionChange>, only the flag reset and unprotect at
                                    // the end of this case run.
                                    var previousValues = modelCache.UnsetMode(mode);

                                    var previous = previousValues as List<ExpressionChange>;

                                    if (previous != null)
                                    {
                                        // Let Excel determine the server side calculations as well.
                                        workbook.Application.Calculate();

                                        // fetchedValues starts empty here rather than reusing the
                                        // dictionary from StartMode.
                                        var fetchedValues = new Dictionary<string, KeyValuePair<object[,], Point3d>>();

                                        var changeSet = new ChangeSet();

                                        // All three lists come from the same modelCache.Settings
                                        // whose pending_changes and changed_fields are replaced at
                                        // the end of this case.
                                        var blockCollection = Current.GetBlocks(modelCache.Settings);
                                        var pendingChangeCollection = Current.GetPendingChanges(modelCache.Settings);
                                        var changedFieldCollection = Current.GetChangedFields(modelCache.Settings);

                                        // These dictionaries, keyed by pce_id and cfd_id, are the
                                        // working copies passed to RegisterChange and merged back
                                        // into the settings; TryAdd keeps the first entry for a
                                        // repeated id and ignores the rest.
                                        ConcurrentDictionary<long, iea_pending_changes_v> pendingChangeDictionary
                                            = new ConcurrentDictionary<long, iea_pending_changes_v>();
                                        
                                        ConcurrentDictionary<long, iea_changed_fields_v> changedFieldDictionary
                                            = new ConcurrentDictionary<long, iea_changed_fields_v>();

                                        foreach (var pendingChange in pendingChangeCollection)
                                        {
                                            var b1 = pendingChangeDictionary.TryAdd(pendingChange.pce_id, pendingChange);
                                        }
                                        
                                        foreach (var changedField in changedFieldCollection)
                                        {
                                            var b1 = changedFieldDictionary.TryAdd(changedField.cfd_id, changedField);
                                        }

                                        var blocks = new Dictionary<long, iea_blocks_v>();

                                        foreach (var iea_blocks_v in blockCollection)
                                        {
                                            // A repeated blk_id makes Add throw, ending EndMode in
                                            // the catch.
                                            blocks.Add(iea_blocks_v.blk_id, iea_blocks_v);
                                        }

                                        var pendingChangeRows = new Dictionary<long, ChangeSetRow>();

                                        // Pending changes are grouped into the ChangeSet by their
                                        // block's blk_code and keyed within a block by
                                        // pce_pk_value; one whose blk_id has no block stays out of
                                        // the ChangeSet but remains in pendingChangeDictionary.
                                        foreach (var pendingChange in pendingChangeCollection)
                                        {
                                            iea_blocks_v iea_blocks_v;

                                            if (blocks.TryGetValue(pendingChange.blk_id, out iea_blocks_v))
                                            {
                                                ChangeSetBlock changeSetBlock;
                                                
                                                if (!changeSet.TryGetValue(iea_blocks_v.blk_code, out changeSetBlock))
                                                {
                                                    changeSetBlock = new ChangeSetBlock(iea_blocks_v);

                                                    changeSet.Add(iea_blocks_v.blk_code, changeSetBlock);
                                                }

                                                var changeSetRow = new ChangeSetRow(pendingChange);
                                                
                                                changeSetBlock.Add(pendingChange.pce_pk_value, changeSetRow );

                                                // pendingChangeRows lets changed fields find their
                                                // row by pce_id; a repeated pce_id makes Add throw.
                                                pendingChangeRows.Add(pendingChange.pce_id, changeSetRow);
                                            }
                                        }

                                        // Each changed field joins its row under fid_id; one whose
                                        // pce_id has no row stays out of the ChangeSet but remains
                                        // in changedFieldDictionary.
                                        foreach (var changedField in changedFieldCollection)
                                        {
                                            ChangeSetRow changeSetRow;
                                            
                                            if (pendingChangeRows.TryGetValue(changedField.pce_id, out changeSetRow))
                                            {
                                                changeSetRow.Add(changedField.fid_id, changedField);
                                            }
                                        }

                                        // The next free id is one past the current maximum, or 1
                                        // for an empty list; for example pce_id values 3 and 7
                                        // give 8.
                                        var availablePceId = pendingChangeCollection.Count > 0
                                                                 ? pendingChangeCollection.Max(g => g.pce_id) + 1
                                                                 : 1;

                                        var availableCfdId = changedFieldCollection.Count > 0
                                                                 ? changedFieldCollection.Max(g => g.cfd_id) + 1
                                                                 : 1;

                                        // Each snapshot entry is re-read at its stored point after
                                        // recalculation, and DetermineValueChanged compares it
                                        // with OldValue for that field, deciding whether it
                                        // changed and supplying newValue.
                                        foreach (var previousValue in previous)
                                        {
                                            object oldValue;
                                            object newValue;
                                            
                                            if (Current.DetermineValueChanged(
                                                    previousValue.OldValue,
                                                    Current.GetValueFromRange(
                                                        modelCache,
                                                        workbook,
                                                        fetchedValues,
                                                        previousValue.Block,
                                                        previousValue.Point),
                                                    previousValue.Field,
                                                    out oldValue,
                                                    out newValue))
                                            {
                                                Current.RegisterChange(
                                                    changeSet,
                                                    availablePceId,
                                                    availableCfdId,
                                                    changedFieldDictionary,
                                                    pendingChangeDictionary,
                                                    previousValue,
                                                    newValue);

                                                // Both counters move on after every registered
                                                // change, whether or not RegisterChange used both
                                                // ids, so no id passed to it repeats within this run
                                                // and gaps may appear.
                                                availablePceId += 1;
                                                availableCfdId += 1;
                                            }
                                        }

                                        // Find rows to delete;
                                        foreach (var changeSetBlock in changeSet.Values)
                                        {
                                            // Every ChangeSet row with no field entries at this
                                            // point is deleted through DeletePendingChange and
                                            // removed from pendingChangeDictionary, so it is
                                            // absent from the merged settings.
                                            foreach (var changeSetRow in changeSetBlock.Values)
                                            {
                                                if (changeSetRow.Values.Count == 0)
                                                {
                                                    Current.DeletePendingChange(modelCache.Settings, pendingChangeCollection, changeSetRow.PendingChange);

                                                    iea_pending_changes_v removedPendingChange;
                                                    pendingChangeDictionary.TryRemove(changeSetRow.PendingChange.pce_id, out removedPendingChange);
                                                }
                                            }
                                        }

                                        // The settings lists are replaced by merges of the
                                        // dictionaries, so whatever RegisterChange put into them
                                        // and the deletions above take effect there.
                                        modelCache.Settings.pending_changes = Current.MergeBackPendingChanges(pendingChangeDictionary);
                                        modelCache.Settings.changed_fields = Current.MergeBackChangedFields(changedFieldDictionary);
                                    }

                                    // These steps run for every Design end that has a model cache,
                                    // even when no snapshot list came back; an exception earlier
                                    // in the case skips them, leaving SystemCurrentlyWorking true.
                                    Current.SystemCurrentlyWorking = false;

                                    Current.UnprotectWorkbook(workbook);
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is handed off and not rethrown.
                var doRethrow = Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Offers no menus: callers receive null for every function.
        /// </summary>
        public override Tree<string, ReportingMenuItem> GetMenusByFunction(string function)
        {
            return null;
        }

        /// <summary>
        /// Does nothing for any menu item or entity.
        /// </summary>
        public override void OpenReport(ReportingMenuItem reportingMenuItem, IEntity entity)
        {
        }

        /// <summary>
        /// Does nothing with the given url.
        /// </summary>
        public override void OpenWebUrl(string url)
        {
        }

    }
}
