/*
 * Applies a grid of values (records by fields, read from an ICellValueProvider) to data records as
 * one undoable step, for clipboard paste, cut and clear-contents operations and for undo/redo. The
 * constructor snapshots each record's data item so that OnRecordsUndeleted can swap in the records
 * recreated by a later undelete. Perform validates the grid through
 * ClipboardOperationInfo.ConvertToCellValue and captures the current values into a second
 * MultipleCellValuesAction that serves as its inverse. It then writes each cell through
 * SetCellValue and commits records through UpdateRecord as the presenter's UpdateMode requires,
 * routing failures through clipboard error actions. On a Revert error it rolls back what it
 * changed and returns null; otherwise it selects the changed cells, records or fields and returns
 * the inverse, paired with a DeleteRecordsAction when add-record templates became real records.
 */
namespace Infragistics.Windows.DataPresenter
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    using Infragistics.Windows.Helpers.ActionHistory;

    /// <summary>
    /// Sets the cell values of all cells from the record manager and field lists. For Undo/Redo support.
    /// </summary>
    internal class MultipleCellValuesAction : DataPresenterAction
    {
        #region Member Variables

        /// <summary>
        /// Supplies the records, the fields and a CellValueHolder for each record/field pair;
        /// Perform reads it, and OnRecordsUndeleted replaces records in it by index.
        /// </summary>
        private ICellValueProvider _values;
        /// <summary>
        /// Passed to record.SetCellValue on the first write of each cell; the null-value fallback
        /// in Perform always uses the converter.
        /// </summary>
        private bool _useConverter;

        /// <summary>
        /// Perform honours Records or Fields from this value only when every value was applied and
        /// no field indexes changed; it also stores the resolved target on the inverse action.
        /// </summary>
        private SelectionTarget _preferSelectionTarget;
        /// <summary>
        /// Index-aligned with the records of _values: entry i holds the data item of record i,
        /// captured at construction and refreshed after each remap. It is passed to
        /// ConvertToCellValue and drives the matching in OnRecordsUndeleted.
        /// </summary>
        private List<object> _originalDataItems;

        /// <summary>
        /// Because this is a constant false, the inverse action is built from values read without
        /// the converter and written back without it, and the Revert path in Perform restores cells
        /// the same way.
        /// </summary>
        internal const bool UseConverterForUndo = false;
        #endregion //Member Variables

        #region Constructor

        /// <summary>
        /// The base DataPresenter comes from valueProvider.FieldLayout, so a null provider throws
        /// here before anything is stored.
        /// </summary>
        internal MultipleCellValuesAction(ICellValueProvider valueProvider, bool useConverter, SelectionTarget preferSelectionTarget)
            : base(valueProvider.FieldLayout.DataPresenter)
        {
            _values = valueProvider;
            _useConverter = useConverter;

            _preferSelectionTarget = preferSelectionTarget;
            // The snapshot must be taken at construction, before any value is written, so that its
            // indexes line up with the records of _values.
            this.StoreOriginalDataItems();
        }

        #endregion //Constructor

        #region AddUndeleteDescendantInfo

        /// <summary>
        /// Provides the action with an opportunity to add information regarding record's whose descendants also need to be remapped after a record has been undeleted.
        /// </summary>
        /// <param name="descendantInfo">Object that will provide the descendants</param>
        protected internal override void AddUndeleteDescendantInfo(DescendantRecordInfo descendantInfo)
        {
            // Every record in the provider is registered, so descendants of any of them can be
            // remapped after an undelete.
            for (int i = 0, count = _values.RecordCount; i < count; i++)
            {
                Record record = _values.GetRecord(i);
                descendantInfo.AddRecord(record);
            }
        }
        #endregion //AddUndeleteDescendantInfo

        #region CanPerform

        /// <summary>
        /// Returns true if the values may be set.
        /// </summary>
        /// <param name="context"></param>
        protected internal override bool CanPerform(object context)
        {
            // Needs at least one record that has not been deleted and at least one valid field;
            // each loop stops at its first hit. For example, if every record has been deleted, the
            // result is false however many fields are valid.
            bool canSetValue = false;

            for (int i = 0, count = _values.RecordCount; i < count; i++)
            {
                DataRecord record = _values.GetRecord(i);

                if (!ClipboardOperationInfo.IsDeleted(record))
                {
                    canSetValue = true;
                    break;
                }
            }

            bool canAffect = false;

            for (int i = 0, count = _values.FieldCount; i < count; i++)
            {
                Field field = _values.GetField(i);

                if (IsValid(field))
                {
                    canAffect = true;
                    break;
                }
            }

            return canSetValue && canAffect;
        }
        #endregion //CanPerform

        #region OnCustomizationsChanged

        internal override DataPresenterAction OnCustomizationsChanged(FieldLayout fieldLayout, CustomizationType customizationType)
        {
            // if the edited record is a filter record and is for the field layout then
            // skip the customization changed notification since it will be posted differently 
            // after any data records have been updated so that we don't end up regenerating
            // records twice
            FilterRecord filterRecord = _values.GetRecord(0) as FilterRecord;

            // Only the first record is inspected. A filter record of this layout whose filter
            // scope resolves to AllRecords yields null; every other case defers to the base class.
            if (filterRecord != null && filterRecord.FieldLayout == fieldLayout &&
                filterRecord.Filters.GetRecordFilterScopeResolved(fieldLayout) == RecordFilterScope.AllRecords)
            {
                return null;
            }
            return base.OnCustomizationsChanged(fieldLayout, customizationType);
        }

        #endregion //OnCustomizationsChanged

        #region OnRecordsUndeleted

        /// <summary>
        /// The loop runs over the stored data items, one per record captured at construction.
        /// Indexes whose item is null are skipped. For the others, ProcessRecordUndeleted decides
        /// whether the record was recreated, and if so may replace current and keyValue.
        /// </summary>
        protected internal override void OnRecordsUndeleted(Dictionary<object, DataRecord> oldDataTimeToRecords)
        {
            int count = _originalDataItems.Count;
            for (int i = 0; i < count; i++)
            {
                object keyValue = _originalDataItems[i];

                if (keyValue != null)
                {
                    Record current = _values.GetRecord(i);

                    if (ProcessRecordUndeleted(oldDataTimeToRecords, ref keyValue, ref current))
                    {
                        // The replacement is written back into the provider, and the stored data
                        // item is refreshed from it so that a later undelete can match again.
                        _values.ReplaceRecord(i, (DataRecord)current);

                        // update the key value
                        _originalDataItems[i] = GetRecordDataItem(current);
                    }
                }
            }
        }
        #endregion //OnRecordsUndeleted

        #region Perform

        /// <summary>
        /// Method invoked to perform the action.
        /// </summary>
        /// <param name="context"></param>
        protected internal override ActionBase Perform(object context)
        {
            // CanPerform is checked again because records may have been deleted or fields removed
            // since the action was recorded.
            if (!CanPerform(context))
                return null;

            DataPresenterBase dp = DataPresenter;

            if (dp == null)
                return null;

            int recordCount = _values.RecordCount;
            if (recordCount < 1)
                return null;

            // generate a new action for the current state so that something will initialize
            // the range even when the operation is a paste operation
            const bool useConverter = MultipleCellValuesAction.UseConverterForUndo;
            // Values are read before anything is written, so the inverse action holds the
            // pre-change state; the inverse also snapshots its own data items in its constructor.
            ICellValueProvider originalValues = _values.GetCurrentCellValues(useConverter);
            MultipleCellValuesAction undoAction = new MultipleCellValuesAction(originalValues, useConverter, _preferSelectionTarget);

            // In an undo/redo context, !isUndoRedoContext passes false to ConvertToCellValue, and
            // the first changed cell may be activated even when there is no paste operation.
            bool isUndoRedoContext = UndoManager.IsUndoRedoContext(context);

            // regularValues collects cells set on ordinary records and add-records; it drives the
            // revert, the ignore state of the inverse action and the selection.
            // addRecordTemplateValues only adds template cells to the selection.
            List<CellKey> regularValues = new List<CellKey>();
            List<CellKey> addRecordTemplateValues = new List<CellKey>();

            int fieldCount = _values.FieldCount;

            // Null when the context is not a clipboard operation; SetCellValue and UpdateRecord
            // then raise data errors directly and stop instead of raising clipboard errors.
            ClipboardOperation? clipOp = ClipboardOperationInfo.GetClipboardOperation(context);

            // the action's conversion routine checks all records and fields for validity
            RowColumnIndex startIndex;
            // With throwException true, ConvertToCellValue may report startIndex as the cell where
            // writing must stop, which the field loop checks. fieldIndexesChanged later forces a
            // Cells selection.
            bool throwException = true;
            // The first record's manager supplies the bulk-operation flag and the current
            // add-record used for null rows.
            RecordManager recordManager = _values.GetRecord(0).RecordManager;
            bool fieldIndexesChanged;
            bool converted = ClipboardOperationInfo.ConvertToCellValue(_values, _originalDataItems, !isUndoRedoContext, throwException, out startIndex, clipOp, recordManager, out fieldIndexesChanged);

            if (!converted)
                return null;

            // These flags span both loops: stopOperation ends the record loop, errorAction keeps
            // the most recent error action (inspected after the loops for Revert), and
            // operationInterrupted notes that some cell did not apply cleanly.
            bool stopOperation = false;
            ClipboardOperationInfo clipInfo = dp.ClipboardOperationInfo;
            ClipboardErrorAction? errorAction = null;
            bool operationInterrupted = false;

            #region UpdateMode

            // For example, OnCellChange commits the record after each successful cell write, while
            // OnRecordChange commits once after all the fields of a record are processed; any
            // other mode leaves both flags false.
            bool updateRecordOnCellEdit = false;
            bool updateRecordOnNewRecord = false;

            switch (dp.UpdateMode)
            {
                case UpdateMode.OnRecordChange:
                case UpdateMode.OnRecordChangeOrLostFocus:
                    {
                        updateRecordOnNewRecord = true;
                        break;
                    }
                case UpdateMode.OnCellChange:
                case UpdateMode.OnCellChangeOrLostFocus:
                    {
                        updateRecordOnCellEdit = true;
                        break;
                    }
                default:
                    {
                        // don't need to update on a change
                        break;
                    }
            }

            #endregion //UpdateMode

            bool needsToActivateFirstCell = false;

            // The first changed cell is activated only for a paste or undo/redo, and only when the
            // active cell is not itself receiving a value.
            if ((clipOp == ClipboardOperation.Paste || isUndoRedoContext) && ShouldActivateFirstCell(_values, dp.ActiveCell))
                needsToActivateFirstCell = true;

            List<DataRecord> addRecordTemplatesWithData = new List<DataRecord>();
            // With exactly one record, that record's filtering is suspended here and resumed by
            // SingleCellValueAction.ResumeRecordFiltering in the outer finally.
            DataRecord execute1Record = recordCount == 1 ? _values.GetRecord(0) : null;

            if (null != execute1Record)
            {
                execute1Record.SuspendFiltering();
            }

            // The previous flag is restored in the outer finally, so an early return or an
            // exception still resets the manager.
            bool originalBulkOp = recordManager.IsInBulkOperation;
            try
            {
                recordManager.IsInBulkOperation = true;

                for (int i = 0; i < recordCount; i++)
                {
                    DataRecord record = _values.GetRecord(i);
                    // This count is taken before the record's fields are processed; comparing it
                    // afterwards tells whether this record received any value.
                    int currentPropCount = regularValues.Count;

                    if (record == null && recordManager != null)
                    {
                        // If the user copies from some cells and then pastes into 
                        // an add-record, we may want to apply the values to the other
                        // add-record relative to the top one so we need to check for
                        // the add-record here.
                        record = recordManager.CurrentAddRecord;

                        // Only an add-record template is used in place of a null row. An existing
                        // add-record causes the row to be skipped, and a null result stays null so
                        // the row's cells are passed over.
                        if (record != null && !record.IsAddRecordTemplate)
                            continue;
                    }

                    bool isAddRecord = record != null && record.IsAddRecord;
                    bool isAddRecordTemplate = record != null && record.IsAddRecordTemplate;

                    // Clearing the contents of an add-record template is skipped entirely; every
                    // other combination is processed.
                    if (!isAddRecordTemplate || clipOp != ClipboardOperation.ClearContents)
                    {
                        // Initialize-record notifications are suspended while the record changes;
                        // the finally block resumes them and fires one notification if values were
                        // set.
                        bool suspendInit = dp.SuspendInitializeRecordFor(record);
                        bool fireInit = false;
                        bool sortOrGroupByProps = false;

                        try
                        {
                            for (int j = 0; j < fieldCount; j++)
                            {
                                // Reaching the position reported by ConvertToCellValue ends this
                                // field loop, and stopOperation then ends the record loop.
                                if (startIndex != null && startIndex.Equals(i, j))
                                {
                                    operationInterrupted = true;
                                    stopOperation = true;
                                    break;
                                }

                                if (record != null)
                                {
                                    CellValueHolder holder = _values.GetValue(i, j);

                                    if (holder != null)
                                    {
                                        Field field = _values.GetFieldForRecord(j, i);

                                        if (!holder.Ignore)
                                        {
                                            // Holds whether the record is still a template before
                                            // the write; if SetCellValue turns it into an
                                            // add-record, it is added to
                                            // addRecordTemplatesWithData.
                                            bool isActiveRecord = record.IsAddRecordTemplate;
                                            // The offset counts templates already turned into
                                            // records, plus one when this row is a template and
                                            // ordinary cells have been set. For example, two
                                            // converted templates and a non-empty regularValues
                                            // give 3.
                                            int recordOnTopOffset = addRecordTemplatesWithData.Count;

                                            // the count will have been incremented above but only if
                                            // it affects another add-record template
                                            //
                                            if (isAddRecordTemplate && regularValues.Count > 0)
                                            {
                                                recordOnTopOffset++;
                                            }

                                            bool valueSet = SetCellValue(record, field, holder.Value, _useConverter, recordOnTopOffset, clipOp, clipInfo, out errorAction);

                                            if (valueSet && isActiveRecord && !record.IsAddRecordTemplate)
                                            {
                                                addRecordTemplatesWithData.Add(record);
                                            }

                                            // On ClearCellAndContinue, except for clear-contents
                                            // and cut, the record's coerced null value is written
                                            // with the converter. ClearCellAndContinue is then
                                            // downgraded to Continue, so it never reaches the stop
                                            // checks below.
                                            if (!valueSet && errorAction == ClipboardErrorAction.ClearCellAndContinue)
                                            {
                                                // if the value could not be set, but the 
                                                // error action indicates that the value
                                                // should be set to null, then try it
                                                if (clipOp != ClipboardOperation.ClearContents &&
                                                    clipOp != ClipboardOperation.Cut)
                                                {
                                                    object defaultValue = null;
                                                    record.CoerceNullEditValue(field, ref defaultValue);

                                                    valueSet = SetCellValue(record, field, defaultValue, true, 0, clipOp, clipInfo, out errorAction);
                                                }

                                                if (errorAction == ClipboardErrorAction.ClearCellAndContinue)
                                                    errorAction = ClipboardErrorAction.Continue;
                                            }

                                            // Any error action, even Continue, marks the operation
                                            // interrupted, which keeps the selection target at
                                            // Cells.
                                            if (errorAction != null)
                                                operationInterrupted = true;

                                            if (valueSet)
                                            {
                                                // Tracks whether a sort or group-by field changed,
                                                // so that FireInitializeRecord is told to re-sort or
                                                // regroup.
                                                sortOrGroupByProps |= field.IsSortOrGroupBy;

                                                CellKey cellKey = new CellKey(record, field);
                                                if (isAddRecordTemplate == false)
                                                    regularValues.Add(cellKey);
                                                else
                                                    addRecordTemplateValues.Add(cellKey);

                                                if (needsToActivateFirstCell)
                                                {
                                                    needsToActivateFirstCell = false;
                                                    record.Cells[field].IsActive = true;
                                                }

                                                if (updateRecordOnCellEdit && !isAddRecord)
                                                {
                                                    // Call the wrapper routine and pass along
                                                    // the clipboard operation
                                                    UpdateRecord(record, clipOp, clipInfo, out errorAction);
                                                }
                                            }
                                            else if (errorAction == ClipboardErrorAction.Continue)
                                            {
                                                // Marking the holder ignored makes a later Perform
                                                // of this same action skip the cell.
                                                holder.Ignore = true;
                                            }

                                            // Stop or Revert ends this field loop, and the record
                                            // loop ends after the finally block runs.
                                            if (errorAction == ClipboardErrorAction.Stop ||
                                                errorAction == ClipboardErrorAction.Revert)
                                            {
                                                stopOperation = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            // Only initialize record if one or more values were set
                            fireInit = regularValues.Count > currentPropCount;

                            // the add-record template became an add-record with data
                            if (!fireInit && isAddRecordTemplate && !record.IsAddRecordTemplate)
                            {
                                fireInit = true;
                            }

                            // The record is committed here for OnRecordChange modes or for
                            // add-records, unless a Revert is pending; a Stop or Revert from the
                            // commit ends the record loop.
                            if (fireInit && (updateRecordOnNewRecord || isAddRecord) && errorAction != ClipboardErrorAction.Revert)
                            {
                                // only update here when the record is not active or
                                // more than one record is affected
                                if (!record.IsActive || recordCount > 1)
                                {
                                    UpdateRecord(record, clipOp, clipInfo, out errorAction);

                                    if (errorAction == ClipboardErrorAction.Stop || errorAction == ClipboardErrorAction.Revert)
                                    {
                                        stopOperation = true;
                                    }
                                }
                            }
                        }
                        finally
                        {
                            if (suspendInit)
                            {
                                dp.ResumeInitializeRecordFor(record);

                                if (fireInit)
                                {
                                    // This fires only when this call suspended initialization; a
                                    // record whose cells changed is reinitialized once rather than
                                    // once per cell.
                                    record.FireInitializeRecord(true, sortOrGroupByProps);
                                }
                            }
                        }

                        if (stopOperation)
                            break;
                    }
                }

                // don't create an action unless a cell value was changed
                if (regularValues.Count == 0 && addRecordTemplatesWithData.Count == 0)
                    return null;

                // Revert path: add-records created in this run are cancelled, templates that are
                // no longer add-records are deleted without a prompt, each changed regular cell is
                // written back from originalValues, and null is returned, so nothing is recorded
                // for undo.
                if (errorAction == ClipboardErrorAction.Revert)
                {
                    // The loop runs backwards so that RemoveAt does not shift entries not yet
                    // visited.
                    for (int i = addRecordTemplatesWithData.Count - 1; i >= 0; i--)
                    {
                        DataRecord record = addRecordTemplatesWithData[i];

                        if (record.IsAddRecord)
                        {
                            record.CancelEdit();
                            addRecordTemplatesWithData.RemoveAt(i);
                        }
                    }

                    if (addRecordTemplatesWithData.Count > 0)
                    {
                        UndeleteRecordsAction undeleteAction;
                        int deletedRecordsCount;
                        // The undelete action and the count are discarded, because a reverted
                        // change must not be undoable.
                        clipInfo.DataPresenter.DeleteRecords(addRecordTemplatesWithData.ToArray(), false, false, out undeleteAction, out deletedRecordsCount);
                    }

                    // go through our original values and reset them (since we just error'ed in the middle)
                    foreach (CellKey ck in regularValues)
                    {
                        CellValueHolder holder = originalValues.GetValue(ck);
                        ck.Record.SetCellValue(ck.Field, holder.Value, useConverter, false, true, DataRecord.UndoValueMissing, false);
                    }

                    return null;
                }

                // All holders of the inverse action are ignored first, then only the cells
                // actually changed are re-enabled. For example, in a 3x2 paste where one cell
                // failed with Continue, undo restores the other 5 cells.
                ClipboardOperationInfo.InitializeIgnoreState(originalValues, true);
                for (int i = 0, count = regularValues.Count; i < count;i++)
                {
                    CellValueHolder holder = originalValues.GetValue(regularValues[i]);

                    if (holder != null)
                        holder.Ignore = false;
                }

                // Cells is the fallback whenever the operation was interrupted or the field
                // indexes changed.
                SelectionTarget preferSelectionTarget = SelectionTarget.Cells;

                if (!operationInterrupted && !fieldIndexesChanged)
                {
                    // only prefer another selection target when all the values were applied
                    if (addRecordTemplatesWithData.Count > 0)
                    {
                        preferSelectionTarget = SelectionTarget.Records;
                    }
                    else if (_preferSelectionTarget == SelectionTarget.Records)
                    {
                        preferSelectionTarget = SelectionTarget.Records;
                    }
                    else if (_preferSelectionTarget == SelectionTarget.Fields)
                    {
                        preferSelectionTarget = SelectionTarget.Fields;
                    }
                }

                // Storing the target on the inverse lets undo reselect the cells in the same way.
                undoAction._preferSelectionTarget = preferSelectionTarget;
                if (clipOp == ClipboardOperation.Paste || isUndoRedoContext)
                {
                    List<CellKey> allModifiedCells = new List<CellKey>(regularValues);
                    allModifiedCells.AddRange(addRecordTemplateValues);

                    if (preferSelectionTarget == SelectionTarget.Records)
                    {
                        SelectRecords(dp, allModifiedCells, true, true);
                    }
                    else if (preferSelectionTarget == SelectionTarget.Fields)
                    {
                        SelectFields(dp, allModifiedCells, _values, true, true);
                    }
                    else
                    {
                        // The last argument is true only when exactly one regular cell changed.
                        SelectCells(dp, allModifiedCells, true, regularValues.Count == 1);
                    }
                }
            }
            finally
            {
                // Runs after early returns and exceptions as well, so the bulk flag and filtering
                // are always restored.
                recordManager.IsInBulkOperation = originalBulkOp;

                if (null != execute1Record)
                {
                    SingleCellValueAction.ResumeRecordFiltering(execute1Record);
                }
            }

            // When undo is disabled, the values have still been applied; only the inverse action
            // is dropped.
            if (!dp.IsUndoEnabled)
                return NoUndoAction.Instance;

            // Undoing must also delete the add-records this paste created, so the inverse is
            // paired with a DeleteRecordsAction that shows no prompt.
            if (addRecordTemplatesWithData.Count > 0)
            {
                return new DataPresenterCompositeAction(new DataPresenterAction[] 
                    {
                        undoAction,
                        new DeleteRecordsAction(dp, addRecordTemplatesWithData.ToArray(), false)
                    });
            }
            else
                return undoAction;
        }
        #endregion //Perform

        #region SelectionTarget

        /// <summary>
        /// Chooses how Perform selects the modified cells after a paste or undo/redo: the cells
        /// themselves, their records or their fields.
        /// </summary>
        internal enum SelectionTarget
        {
            Cells,
            Records,
            Fields,
        }
        #endregion //SelectionTarget

        #region ToString

        /// <summary>
        /// Returns a string representation of the object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // For example, 3 fields and 2 records give "MultipleCellValuesAction - 3x2".
            return string.Format("MultipleCellValuesAction - {0}x{1}", _values.FieldCount, _values.RecordCount);
        }

        #endregion //ToString

        #region SetCellValue

        // Added static helper to encapsulate the logic used to try to set a cell's value
        private static bool SetCellValue
        (
            DataRecord record,
            Field field,
            object value,
            bool useConverter,
            int recordOnTopOffset,
            ClipboardOperation? operation,
            ClipboardOperationInfo clipInfo,
            out ClipboardErrorAction? errorAction
        )
        {
            // Returns true when the write succeeds, and also when record.SetCellValue reports no
            // change without an error. A template that refuses the edit in OnEditValueChanged
            // yields InsertRecordError with Stop as the default. Any other error or exception
            // raises SetCellValueError with Continue as the default, or, without a clipboard
            // operation, raises the data error and returns Stop.
            DataErrorInfo error = null;
            Exception exception = null;

            errorAction = null;

            try
            {
                bool valueSet = record.SetCellValue(field, value, useConverter, out error);
                if (valueSet == false && error == null)
                    return true;

                // At this point error is null only if the value was set, so the template check
                // follows a successful write.
                if (error == null && record.IsAddRecordTemplate &&
                    !record.OnEditValueChanged(false, recordOnTopOffset, false))
                {
                    if (operation != null)
                        errorAction = clipInfo.RaiseClipboardError(operation.Value, ClipboardError.InsertRecordError, ClipboardErrorAction.Stop, false, null, false, record, null);
                    else
                        errorAction = ClipboardErrorAction.Stop;

                    return false;
                }
                    

                if (valueSet && error == null)
                    return true;
            }
            catch (Exception e)
            {
                // Exceptions from the write are caught and reported; when a DataErrorInfo also
                // exists, its Exception replaces the caught one.
                exception = e;
            }

            if (error != null)
                exception = error.Exception;

            if (operation != null)
            {
                errorAction = clipInfo.RaiseClipboardError(operation.Value, 
                                                           ClipboardError.SetCellValueError, 
                                                           ClipboardErrorAction.Continue, 
                                                           true, 
                                                           exception, 
                                                           true, 
                                                           record, 
                                                           field);
            }
            else
            {
                if (error != null)
                    clipInfo.DataPresenter.RaiseDataError(error);

                errorAction = ClipboardErrorAction.Stop;
            }

            return false;
        }
        #endregion //SetCellValue

        #region ShouldActivateFirstCell

        /// <summary>
        /// Returns false only when the active cell's field and record both belong to the provider
        /// and its holder exists and is not ignored, meaning the active cell will receive a value.
        /// Otherwise the first changed cell should become active.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2233:OperationsShouldNotOverflow", MessageId = "i+1",
            Justification = "Verified, value cannot overflow in this context.")]
        private static bool ShouldActivateFirstCell(ICellValueProvider values, Cell activeCell)
        {
            // if there is no active cell set then go ahead an activate the first cell
            if (activeCell == null)
                return true;

            int fieldCount = values.FieldCount;
            int fieldIndex = -1;
            Field activeField = activeCell.Field;

            // see if our collection contains the field of the active cell
            for (int i = 0; i < fieldCount; i++)
            {
                if (values.GetField(i) == activeField)
                {
                    fieldIndex = i;
                    break;
                }
            }

            // if not then we need to activate the first cell
            if (fieldIndex < 0)
                return true;

            int count = values.RecordCount;
            int recordIndex = -1;
            DataRecord activeRecord = activeCell.Record;

            // see if our collection contains the record of the active cell
            for (int i = 0; i < count; i++)
            {
                if (values.GetRecord(i) == activeRecord)
                {
                    recordIndex = i;
                    break;
                }
            }

            // if not then we need to activate the first cell
            if (recordIndex < 0)
                return true;

            // if the values for the active cell is not being ignored then we 
            // don't need to activate the first cell here otherwise we do
            CellValueHolder cellValueHolder = values.GetValue(recordIndex, fieldIndex);

            if (cellValueHolder == null || cellValueHolder.Ignore)
                return true;

            return false;
        }
        #endregion //ShouldActivateFirstCell   
     
        #region StoreOriginalDataItems

        /// <summary>
        /// Builds one entry per record index, so entry i always corresponds to
        /// _values.GetRecord(i).
        /// </summary>
        private void StoreOriginalDataItems()
        {
            this._originalDataItems = new List<object>();
            int count = this._values.RecordCount;
            for (int i = 0; i < count; i++)
            {
                DataRecord record = this._values.GetRecord(i);
                
                object value = GetRecordDataItem(record);

                this._originalDataItems.Add(value);
            }
        }

        #endregion // StoreOriginalDataItems
        #region UpdateRecord

        /// <summary>
        /// Commits the record. With no DataErrorInfo, errorAction stays null even when Update
        /// returns false. With an error, a clipboard operation raises UpdateRecordError with
        /// Continue as the default, and otherwise the data error is raised and Stop is returned.
        /// Callers in this class ignore the returned flag.
        /// </summary>
        private static bool UpdateRecord(DataRecord record, ClipboardOperation? operation, ClipboardOperationInfo clipInfo, out ClipboardErrorAction? errorAction)
        {
            errorAction = null;
            DataErrorInfo dataError;
            bool updateSuccessful = record.Update(out dataError);
            if (dataError != null)
            {
                if (operation != null)
                {
                    errorAction = clipInfo.RaiseClipboardError(operation.Value, ClipboardError.UpdateRecordError, ClipboardErrorAction.Continue, true, dataError.Exception, true, record, null);
                }
                else
                {
                    clipInfo.DataPresenter.RaiseDataError(dataError);
                    errorAction = ClipboardErrorAction.Stop;
                }
            }
            return updateSuccessful;
        }
        #endregion // UpdateRecord
    }
}
