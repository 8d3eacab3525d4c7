namespace Draritix.Producer.Control
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Windows.Threading;

    using FileBasicUtility = Draritix.Basics.FileBasicUtility;
    using FileUtility = Draritix.Data.FileUtility;

    using global::Infragistics.Win.UltraWinDataSource;

    using global::Microsoft.Office.Interop.Excel;

    using Draritix.Basics;
    using Draritix.Data;
    using Draritix.Data.Interfaces;
    using Draritix.Data.Quality.Diagnostics;
    using Draritix.Producer;
    using Draritix.Producer.Control.Integration;
    using Draritix.Producer.Data;
    using Draritix.Producer.Data.MetadataEntities;
    using Draritix.Producer.ExceptionHandling;
    using Draritix.Producer.UserManagement;
    using Draritix.Producer.Windows.Forms;

    using Application = System.Windows.Forms.Application;
    using DialogResult = global::System.Windows.Forms.DialogResult;
    using Range = global::Microsoft.Office.Interop.Excel.Range;

    #endregion

    /// <summary>
    /// Utility functions dealing with technical stuff like saving a document on demand.
    /// </summary>
    public partial class Utility : UtilityBase
    {
        #region Public Methods

        /// <summary>
        /// Determines the set of changes in the allowed fields in the specified range.
        ///
        /// An Excel change event gives no information about the source. The .NET
        /// 3.5 ThisWorkbook has a Changed, but not the (ThisworkSheet/-Workbook)+VSTOHelper.
        ///
        /// This method analyses worksheet, determines which blocks, budgets and
        /// so cells are linked and finds those which had a formula cleared.
        /// It then creates a report on what happens after every single change
        /// in the worksheet plus a generated entry with changed cells with
        /// cleared but not allowed formulas.
        ///
        /// If the range contains 10000 or more cells, no changes are determined.
        /// </summary>
        /// <param name="owner">  Global context information.</param>
        /// <param name="executionOptions">   Options for controlling the execution.</param>
        /// <param name="context">The context of the database in which we work.</param>
        /// <param name="targetRange">The range in the worksheet of the changes.</param>
        /// <exception cref="Draritix.Basics.ValidationException">If there are changes which are not allowed and should be undone first.</exception>
        public void
            DetermineChange(
                GlobalState          owner,
                ExecutionOptions     executionOptions,
                SystemWorkingContext context,
                Range                targetRange)
        {
            // Both checks run before any workbook access, so a missing argument never leaves a
            // half-processed change.
            if (context == null)
            {
                throw new
                    DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenuty500",
                        "Context cannot be null.");
            }

            if (targetRange == null)
            {
                throw new
                    DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenuty186",
                        "Range to determine changes is not specified. Please specify this range.");
            }

            Worksheet
                workSheet =
                    targetRange.Worksheet;

            Workbook
                currentWorkbook =
                    workSheet.Parent;

            ModelCache
                mc =
                    GetModelCache(
                        owner,
                        executionOptions,
                        currentWorkbook);

            List<ChangedCellBlock>
                changedCells =
                    new List<ChangedCellBlock>();

            // The same 10000 limit is checked again further down. That check only matters when
            // allowed blocks were found, and it undoes the edit and rejects the change.
            if (GetNumberOfCellsInRange(targetRange) < 10000)
            {
                // It makes no sense to determine the changes if there are too many cells.
                // Divide and conquer the tasks.
                //

                DetermineChange(
                    owner,
                    executionOptions,
                    changedCells,
                    new HashSet<Point3d>(),
                    targetRange,
                    currentWorkbook,
                    mc);
            }

            bool
                foundAllowedChanges =
                    false;

            // A single block that allows any change is enough to start the undo-and-replay
            // sequence, so the scan stops at the first one.
            for (int i = 0; i < changedCells.Count; i++)
            {
                ChangedCellBlock
                    ccb =
                        changedCells[i];

                iea_blocks_v
                    block =
                        GetBlockFromExcelRange(
                            owner,
                            executionOptions,
                            mc,
                            ccb.range);

                if (block != null)
                {
                    if (block.GetAllowAnyChangeFlag())
                    {
                        foundAllowedChanges =
                            true;

                        break;
                    }
                }
            }

            if (foundAllowedChanges)
            {
                // Reaching this point with 10000 or more cells means changedCells was filled by an
                // earlier call, because the recursion was skipped here. The edit is undone and
                // rejected, since it is too large to replay cell by cell.
                if (GetNumberOfCellsInRange(targetRange) >= 10000)
                {
                    // Too many cells in range. Stop.
                    //

                    currentWorkbook.Application.Undo();

                    // ReSharper disable once LocalizableElement
                    throw new
                        ValidationException(
                            owner,
                            executionOptions,
                            "itgenuty273",
                            DataContext.Current.Translations.fenladex_copy_pasting_multiple_rows_columns_not_supported);
                }

                // Undo all changes in the worksheet.
                //

                currentWorkbook.Application.Undo();

                // Safe all changed cell data.
                //

                for (int i = 0; i < changedCells.Count; i++)
                {
                    // The old values must all be read before any formula is written back. Writing
                    // first could recalculate dependent cells, and their captured old values would
                    // be wrong.
                    ChangedCellBlock
                        blc =
                            changedCells[i];

                    blc.value =
                        blc.range.Value2;
                }

                // We make use of this safed information.
                //

                for (int i = 0; i < changedCells.Count; i++)
                {
                    ChangedCellBlock
                        ccb =
                            changedCells[i];

                    iea_blocks_v
                        block =
                            GetBlockFromExcelRange(
                                owner,
                                executionOptions,
                                mc,
                                ccb.range);

                    // Only cells in blocks that allow updates get the user's entry back and a
                    // pending change. Cells in other blocks keep the value that the undo restored.
                    if (block != null && block.blk_allow_update_flag)
                    {
                        try
                        {
                            // If assigning the formula fails, the same content is written as a
                            // plain value so the cell still receives what the user entered.
                            ccb.range.Formula = ccb.formula;
                        }
                        catch (Exception ex)
                        {
                            (owner, executionOptions).WriteLine(
                                $"Setting the formula of the changed cell failed with: {ex}. Fall back to setting it as a value.",
                                "itgenutz205",
                                LoggingLevel.Warning,
                                LoggingTags.ExceptionHandlingTags);

                            ccb.range.Value2 =
                                ccb.formula;
                        }

                        // The pending change is given the value from before the edit and the value
                        // Excel shows now. Reading Value2 after the write gives the result as
                        // Excel evaluated it.
                        RegisterPendingChange(
                            owner,
                            executionOptions,
                            context,
                            currentWorkbook,
                            ccb.range,
                            ccb.value,
                            ccb.range.Value2,
                            block);
                    }
                }
            }
        }

        /// <summary>
        /// Determines the set of changes in the allowed fields in the specified range.
        /// 
        /// An Excel change event gives no information about the source. The .NET
        /// 3.5 ThisWorkbook has a Changed, but not the (ThisworkSheet/-Workbook)+VSTOHelper.
        /// 
        /// This method analyses worksheet, determines which blocks, budgets and
        /// so cells are linked and finds those which had a formula cleared.
        /// It then creates a report on what happens after every single change
        /// in the worksheet plus a generated entry with changed cells with
        /// cleared but not allowed formulas.
        /// </summary>
        /// <param name="owner">  Global context information.</param>
        /// <param name="executionOptions">   Options for controlling the execution.</param>
        /// <param name="changedCells">Storage for the changed cells.</param>
        /// <param name="locations">The set of locations known already to have been determined. Avoids infinite recursion.</param>
        /// <param name="targetRange">The range in the worksheet of the changes.</param>
        /// <param name="workBook">Handle to the workbook in which we analyse.</param>
        /// <param name="mc">The model cache.</param>
        private void
            DetermineChange(
                GlobalState              owner,
                ExecutionOptions         executionOptions,
                List<ChangedCellBlock>   changedCells,
                HashSet<Point3d>         locations,
                Range                    targetRange,
                Workbook                 workBook,
                ModelCache               mc)
        {
            if (targetRange != null)
            {
                try
                {
                    // Rows and columns are 1-based in the Excel object model, so the loops run
                    // from 1 to Count inclusive.
                    for (long i = 1; i <= targetRange.Rows.Count; i++)
                    {
                        for (int j = 1; j <= targetRange.Columns.Count; j++)
                        {
                            Range
                                cell =
                                    targetRange[i, j];

                            Point3d
                                currentLocation;

                            // When a cell has no location, the whole remaining range is abandoned,
                            // not just that cell. Cells collected before this point stay in the
                            // list.
                            if (!TryGetPointFromExcelRange(owner, executionOptions, cell, out currentLocation))
                            {
                                // Special situation for instance Counting rows of a workbook.
                                //

                                return;
                            }

                            // Every location is recorded once. A cell reached again through
                            // another dependency chain goes to the else branch, where it is only
                            // logged.
                            if (!locations.Contains(currentLocation))
                            {
                                locations.Add(currentLocation);

                                ChangedCellBlock
                                    ccb =
                                        new ChangedCellBlock();

                                ccb.range =
                                    cell;

                                try
                                {
                                    // The formula is read before the caller undoes the edit, so it
                                    // holds what the user entered. If reading the formula fails,
                                    // the value is kept instead so the entry is never left without
                                    // content.
                                    ccb.formula =
                                        cell.Formula;
                                }
                                catch (Exception ex)
                                {
                                    (owner, executionOptions).WriteLine(
                                        $"Reading the formula of the changed cell failed with: {ex}. Fall back to reading its value.",
                                        "itgenutz206",
                                        LoggingLevel.Warning,
                                        LoggingTags.ExceptionHandlingTags);

                                    ccb.formula =
                                        cell.Value2;
                                }

                                changedCells.Add(ccb);

                                try
                                {
                                    // Attempt to read the direct dependent cells.
                                    //

                                    Range
                                        dependentCells =
                                            cell.DirectDependents;

                                    if (dependentCells != null)
                                    {
                                        // Every dependent found here is handled by the recursive
                                        // call before the next cell of the outer range is read.
                                        foreach (Range dependentCell in dependentCells.Cells)
                                        {
                                            Point3d
                                                precedentLocation =
                                                    GetPointFromExcelRange(owner, executionOptions, dependentCell);

                                            // A dependent that resolves to the cell itself means
                                            // the formula refers to its own cell. Recursing would
                                            // revisit that cell, so the change is rejected with a
                                            // validation error instead.
                                            if (precedentLocation == currentLocation)
                                            {
                                                throw new
                                                    ValidationException(
                                                        owner,
                                                        executionOptions,
                                                        "itgenuty274",
                                                        DataContext.Current.Translations.fenladex_circular_ref_in_column_registering_pending_change.
                                                            FormatSafe(
                                                                dependentCell.Address[Type.Missing, Type.Missing, XlReferenceStyle.xlA1]));
                                            }

                                            // The recursion follows each dependent so that cells
                                            // recalculated from the edited cell are also recorded.
                                            // The shared locations set stops a cell from being
                                            // added twice and ends cycles that run through several
                                            // cells.
                                            DetermineChange(
                                                owner,
                                                executionOptions,
                                                changedCells,
                                                locations,
                                                dependentCell,
                                                workBook,
                                                mc);
                                        }
                                    }
                                }
                                catch (COMException ex)
                                {
                                    // 0x800A03EC is the COM error that DirectDependents raises
                                    // when a cell has no dependents, so only that code is logged
                                    // and ignored; any other COM error is rethrown.
                                    if (ex.ErrorCode == unchecked((int)0x800a03ec))
                                    {
                                        // Application error. Determining the direct dependents failed.
                                        // It is not a real problem, since an exception will be thrown anyway.
                                        //

                                        (owner, executionOptions).WriteLine(
                                            $"Ignoring exception when determining dependent cells of cell {cell.Address[Type.Missing, Type.Missing, XlReferenceStyle.xlA1]} because there are no dependent cells: {ex}",
                                            "itgenuct153",
                                            LoggingLevel.Debug);
                                    }
                                    else
                                    {
                                        throw;
                                    }
                                }
                            }
                            else
                            {
                                (owner, executionOptions).WriteLine(
                                    $"Skipped checking dependencies to cell {ConvertPointToExcelRange(owner, executionOptions, mc, workBook, currentLocation)}, since we have done it before.",
                                    "itgenuct154",
                                    LoggingLevel.Debug);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Converts an Excel representation of a date to a .NET date/time.
        /// </summary>
        /// <param name="owner">  Global context information.</param>
        /// <param name="executionOptions">   Options for controlling the execution.</param>
        /// <param name="val">The value to convert.</param>
        /// <param name="failOnInvalidValue">Determines whether failing on a known invalid value (like a string).</param>
        /// <returns>The converted value.</returns>
        /// <exception cref="Draritix.Basics.ValidationException">
        /// If the type of the specified value cannot be converted.
        /// </exception>
        public DateTime?
            ConvertExcelDateToDateTime(
                GlobalState       owner,
                ExecutionOptions  executionOptions,
                object            val,
                bool              failOnInvalidValue)
        {
            // A null value stands for an empty cell and is never treated as an error, even when
            // failOnInvalidValue is set.
            if (val == null)
            {
                return
                    null;
            }

            // Is  the a disguised as a number .NET Double?
            //

            double
                dblVal;

            // A string that does not parse as a number is invalid. A numeric string passes this
            // test but is then rejected by the double check below, because it is still a string.
            if (val is string valAsString
                && !double.TryParse(valAsString, out dblVal))
            {
                if (failOnInvalidValue)
                {
                    // ReSharper disable once LocalizableElement
                    throw
                        new ValidationException(
                            owner,
                            executionOptions,
                            "itgenuty521",
                            DataContext.Current.Translations.fenladex_uty521_msg_par1.
                                FormatSafe(valAsString));
                }

                return
                    null;
            }

            // Apparently .NET Double data type?
            //

            if (!(val is double))
            {
                // No valid value? Fail on it, or return null to force readout
                // of the value using a slower method.
                //

                if (failOnInvalidValue)
                {
                    // ReSharper disable once LocalizableElement
                    throw
                        new ValidationException(
                            owner,
                            executionOptions,
                            "itgenuty522",
                            DataContext.Current.Translations.fenladex_uty522_msg_par1.
                                FormatSafe(val));
                }

                return
                    null;
            }

            // Cast the value to .NET Double.
            //

            dblVal =
                (double)val;

            // Use the .NET type registered with this date.
            //

            return DateTime.FromOADate(dblVal);
        }

        /// <summary>
        /// Synchronizes the specified source data into the dissemination database.
        /// </summary>
        /// <param name="owner">  Global context information.</param>
        /// <param name="executionOptions">   Options for controlling the execution.</param>
        /// <param name="workbook">The workbook which contains the data.</param>
        /// <param name="syncDirections">The directions to synchronize.</param>
        /// <returns>true if the synchronization was successful, false otherwise.</returns>
        public bool
            Synchronize(
                GlobalState      owner,
                ExecutionOptions executionOptions,
                Workbook         workbook,
                SyncDirections   syncDirections)
        {
            try
            {
                if (Current.IsDraritixControlModel(owner, executionOptions, workbook)
                    && CheckConnection(owner, executionOptions))
                {
                    DataContext.Current.ActionProcedures.SetActionForLogging("SYNC START");

                    // Synchronization is refused while a cell is being edited. This check runs
                    // before the rights checks, so the edit-mode error is reported first.
                    EnsureEditModeExitedForSync(owner, executionOptions);

                    // Unsupported is used here as "both directions". A user without upload rights
                    // falls back to download only. A user with upload rights keeps both, and each
                    // direction's right is then checked.
                    if (syncDirections == SyncDirections.Unsupported)
                    {
                        if (!IsUserPrivileged(owner, executionOptions, "fenladex_control_synchronize_upload"))
                        {
                            // Download only as no upload permission.
                            //

                            syncDirections =
                                SyncDirections.Download;
                        }
                    }

                    if (syncDirections == SyncDirections.Download || syncDirections == SyncDirections.Unsupported)
                    {
                        if (!IsUserPrivileged(owner, executionOptions, "fenladex_control_synchronize_download"))
                        {
                            throw new
                                // ReSharper disable once LocalizableElement
                                DraritixLicenceException(
                                    owner,
                                    executionOptions,
                                    "itgenlic327",
                                    DataContext.Current.Translations.fenladex_not_authorized_to_download_facts);
                        }
                    }

                    if (syncDirections == SyncDirections.Upload || syncDirections == SyncDirections.Unsupported)
                    {
                        if (!IsUserPrivileged(owner, executionOptions, "fenladex_control_synchronize_upload"))
                        {
                            throw new
                                // ReSharper disable once LocalizableElement
                                DraritixLicenceException(
                                    owner,
                                    executionOptions,
                                    "itgenlic328",
                                    DataContext.Current.Translations.fenladex_not_authorized_to_upload_facts);
                        }
                    }

                    bool
                        synchronizationSucceeded;

                    using
                        (
                        SyncToDatabaseForm
                            syncToDatabaseForm =
                                new SyncToDatabaseForm(owner, executionOptions)
                        )
                    {
                        syncToDatabaseForm.SetDataSource(
                            owner,
                            executionOptions,
                            workbook,
                            syncDirections);

                        synchronizationSucceeded =
                            syncToDatabaseForm.ShowDialog() == DialogResult.OK;
                    } // using

                    // The workbook is saved only after a successful sync. A cancelled or failed
                    // dialog leaves the workbook unsaved.
                    if (synchronizationSucceeded)
                    {
                        // Synchronization succeeded. Save the workbook.
                        //
                        // Not smart to do it when cancelled, since this step is part of this saving.
                        // Next, it requires an enforcement of at least saving showing file already
                        // in use. Anyway, it should just be able to save it.
                        //

                        Current.SaveWorkbook(owner, executionOptions, workbook);

                        GenericUIHelper.ReportMessage(
                            owner,
                            executionOptions,
                            null,
                            DataContext.Current.Translations.fenladex_synchronization_complete,
                            null,
                            null,
                            MessageType.Information,
                            "itgenuty332");
                    }
                    else
                    {
                        GenericUIHelper.ReportMessage(
                            owner,
                            executionOptions,
                            null,
                            DataContext.Current.Translations.fenladex_synchronization_cancelled,
                            null,
                            null,
                            MessageType.Warning,
                            "itgenuty318");
                    }

                    // Load the configuration from the workbook since it could be changed by the sync.
                    //

                    Globals.Ribbons.ActionsRibbon.LoadWorkbookSettings(owner, executionOptions, workbook);

                    return
                        synchronizationSucceeded;
                }
                else
                {
                    (owner, executionOptions).WriteLine(
                        "Connection not established. Synchronization not executed.",
                        "itgenuct155",
                        LoggingLevel.Warning);
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including rights and edit-mode errors, are reported here and then
                // turn into a false result instead of reaching the caller.
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    ex);
            }
            finally
            {
                // The "SYNC END" marker is written on every path, including failures. Its own
                // errors are handled separately so they cannot replace the original outcome.
                try
                {
                    DataContext.Current.ActionProcedures.SetActionForLogging("SYNC END");
                }
                catch (Exception ex)
                {
                    ApplicationErrorHelper.HandleUnexpectedException(
                        owner,
                        executionOptions,
                        null,
                        ex);
                }
            }

            return
                false;
        }

        /// <summary>
        /// Determines whether Excel is in cell editing mode.
        ///
        /// If <em>Application.DisplayAlerts</em> can not be
        /// changed, Excel is in cell editing mode.
        /// </summary>
        /// <returns>true if in cell editing mode, false otherwise.</returns>
        public bool
            IsExcelInCellEditingMode
        {
            get
            {
                GlobalState
                    owner =
                        GlobalState.ForAuto();

                ExecutionOptions
                    executionOptions =
                        ProducerExecutionOptions.GetExecutionOptions(owner, null);

                // Sanity check.
                //

                bool
                    original =
                        Globals.ThisAddIn.Application.DisplayAlerts;

                // Excel refuses to set DisplayAlerts while a cell is being edited, so the failed
                // assignment is what detects edit mode.
                try
                {
                    Globals.ThisAddIn.Application.DisplayAlerts = false;
                }
                catch (System.Exception ex)
                {
                    (owner, executionOptions).WriteLine(
                        $"Excel is in cell editing mode, {ex}",
                        "itgenuct156",
                        LoggingLevel.Debug);

                    return
                        true;
                }

                // The original value is written back only when it was true. If it was false, the
                // test assignment of false already left it unchanged.
                if (original)
                {
                    try
                    {
                        Globals.ThisAddIn.Application.DisplayAlerts =
                            original;
                    }
                    catch (Exception ex)
                    {
                        (owner, executionOptions).WriteLine(
                            $"Ignore exception during resetting, {ex}",
                            "itgenuct157",
                            LoggingLevel.Warning);
                    }
                }

                return
                    false;
            }
        }

        /// <summary>
        /// Temporary always need to get out of edit mode before synchronization to ensure
        /// all cell are ready for interaction (autocomplete and locking).
        ///
        /// Normally, executing <em>Cancel</em> would do, but this does not work for multiple
        /// sheets while in the midst of editing. Enter neither.
        /// </summary>
        /// <param name="owner">  Global context information.</param>
        /// <param name="executionOptions">   Options for controlling the execution.</param>
        /// <exception cref="Draritix.Basics.ValidationException">when the excel is in edit mode.</exception>
        public void
            EnsureEditModeExitedForSync(
                GlobalState      owner,
                ExecutionOptions executionOptions)
        {
            if (IsExcelInCellEditingMode)
            {
                throw new
                    ValidationException(
                        owner,
                        executionOptions,
                        "itgenuty275",
                        DataContext.Current.Translations.fenladex_cannot_synchronize_maybe_in_edit_mode);
            }
        }

        /// <summary>
        /// Determines whether a value has changed between Excel representations.
        /// </summary>
        /// <param name="owner">  Global context information.</param>
        /// <param name="executionOptions">   Options for controlling the execution.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="field">The field.</param>
        /// <param name="correctedOldValue">The corrected old value.</param>
        /// <param name="correctedNewValue">The corrected new value.</param>
        /// <returns>true if a change is identified, false otherwise.</returns>
        public bool
            DetermineValueChanged(
                GlobalState       owner,
                ExecutionOptions  executionOptions,
                object            oldValue,
                object            newValue,
                iea_fields_v      field,
                out object        correctedOldValue,
                out object        correctedNewValue)
        {
            // The order of the branches matters. If either side is a string, both are compared as
            // strings. Otherwise, DateTime against double is compared as dates. Otherwise, if
            // either side is a double, both are compared as numbers.
            if (oldValue is string || newValue is string)
            {
                // Strings always as strings.
                //

                string
                    oldStrValue =
                        oldValue is string
                            ? (string)oldValue
                            : Convert.ToString(oldValue);

                string
                    newStrValue =
                        newValue is string
                            ? (string)newValue
                            : Convert.ToString(newValue);

                correctedOldValue =
                    oldStrValue;
                correctedNewValue =
                    newStrValue;

                // Null and empty string count as the same value, so clearing an already empty cell
                // is not reported as a change.
                if ((!string.IsNullOrEmpty(oldStrValue) || !string.IsNullOrEmpty(newStrValue))
                    && !string.Equals(oldStrValue, newStrValue))
                {
                    return
                        true;
                }
            }
            else if ((oldValue is DateTime) && newValue is double)
            {
                DateTime?
                    oldDateTimeValue =
                        oldValue == null
                            ? (DateTime?)null : (oldValue is DateTime ? (DateTime)oldValue : Convert.ToDateTime(oldValue));

                // failOnInvalidValue is true, but newValue is always a double here, so the
                // conversion always succeeds.
                DateTime?
                    newDateTimeValue =
                        newValue == null
                            ? (DateTime?)null : ConvertExcelDateToDateTime(owner, executionOptions, newValue, true);

                correctedOldValue =
                    oldDateTimeValue;
                correctedNewValue =
                    newDateTimeValue;

                if (oldDateTimeValue != newDateTimeValue)
                {
                    return
                        true;
                }
            }
            else if (oldValue is double || newValue is double)
            {
                double?
                    oldDoubleValue =
                        oldValue == null
                            ? (double?)null : (oldValue is double ? (double)oldValue : Convert.ToDouble(oldValue));

                double?
                    newDoubleValue =
                        newValue == null
                            ? (double?)null
                            : (newValue is double ? (double)newValue : Convert.ToDouble(newValue));

                correctedOldValue =
                    oldDoubleValue;
                correctedNewValue =
                    newDoubleValue;

                if (oldDoubleValue == newDoubleValue)
                {
                    // Identical old and new values. No change, no problem.
                    // There is no problem since a round-to of the same series will
                    // give the same result, but this is more optimal.
                    //
                }
                else
                {
                    // Round the old and new value as they may be very similar, but not
                    // identical. Such floating point rounding differences would be
                    // reflected in a non-empty diff. Not useful and not smart as
                    // well.
                    //

                    int
                        scale =
                            Convert.ToInt32(
                                field.fid_scale ?? MAX_SCALE_NET_DOUBLE);

                    int
                        maximalScale =
                            Math.Max(
                                0,
                                Math.Min(scale, MAX_SCALE_NET_DOUBLE));

                    // A null side stays null and is not rounded to 0, so an empty cell against 0
                    // still counts as a change.
                    if (oldDoubleValue != null)
                    {
                        oldDoubleValue =
                            Math.Round(
                                oldDoubleValue ?? 0d,
                                maximalScale);
                    }

                    if (newDoubleValue != null)
                    {
                        newDoubleValue =
                            Math.Round(
                                newDoubleValue ?? 0d,
                                maximalScale);
                    }

                    correctedOldValue =
                        oldDoubleValue;
                    correctedNewValue =
                        newDoubleValue;

                    if (oldDoubleValue != newDoubleValue)
                    {
                        // Different even after rounding.
                        //

                        return
                            true;
                    }
                }
            }
            else
            {
                // Generic comparison of the same type.
                //

                correctedOldValue =
                    oldValue;
                correctedNewValue =
                    newValue;

                // This compares the values, so two separately boxed equal values of another type,
                // such as two bools, are no change.
                if (!Equals(oldValue, newValue))
                {
                    return
                        true;
                }
            }

            return
                false;
        }

        /// <summary>
        /// Determines whether all changes on the block must be tracked, which is the case when
        /// the block allows changes and has instead-of logic for insert, update or delete.
        /// </summary>
        /// <param name="block">The block.</param>
        /// <returns>true if all changes must be tracked, false otherwise.</returns>
        public bool
            IsBlockRequiringTrackAllChanges(
                iea_blocks_v block)
        {
            return
                (block.blk_allow_insert_flag || block.blk_allow_update_flag || block.blk_allow_delete_flag)
                && (!string.IsNullOrEmpty(block.blk_instead_of_insert)
                    || !string.IsNullOrEmpty(block.blk_instead_of_update)
                    || !string.IsNullOrEmpty(block.blk_instead_of_delete));
        }

        /// <summary>
        /// Deletes the pending changes in the specified settings.
        /// </summary>
        /// <param name="owner">  Global context information.</param>
        /// <param name="executionOptions">   Options for controlling the execution.</param>
        /// <param name="settings">The settings where to delete pending changes in.</param>
        public void
            DeletePendingChanges(
                GlobalState       owner,
                ExecutionOptions  executionOptions,
                iea_database_v    settings)
        {
            try
            {
                if (settings == null)
                {
                    throw new
                        DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenuty187",
                            "Settings cannot be null.");
                }

                List<iea_pending_changes_v>
                    settingsPendingChangesList =
                        ModelRepository.GetPendingChanges(owner, executionOptions, settings);

                if (settingsPendingChangesList != null)
                {
                    // The last element is always deleted. DeletePendingChange is given the list
                    // too, so the loop depends on that call removing the item from the list, or it
                    // would not end.
                    while (settingsPendingChangesList.Count > 0)
                    {
                        iea_pending_changes_v
                            pctr =
                                settingsPendingChangesList[settingsPendingChangesList.Count - 1];

                        ModelRepository.DeletePendingChange(
                            owner,
                            executionOptions,
                            settings,
                            settingsPendingChangesList,
                            pctr);
                    }
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    ex);
            }
        }

        /// <summary>
        /// Validates the hook locations. If a file does not exist, it would cause an error, so a validation is done in
        /// advance.
        /// </summary>
        /// <param name="owner">  Global context information.</param>
        /// <param name="executionOptions">   Options for controlling the execution.</param>
        /// <param name="modelCache">The model cache.</param>
        /// <returns>true if validated, false otherwise.</returns>
        public bool
            ValidateHookLocations(
                GlobalState  owner,
                ExecutionOptions     executionOptions,
                ModelCache modelCache)
        {
            // Every active hook with a non-empty location is checked, not only the first one that
            // is missing.
            foreach (iea_hooks_v hook in modelCache.Settings.hooks)
            {
                string
                fullPath =
                    EvaluateExtensionLocation(owner, executionOptions, hook.hok_location_url);

                if
                    (
                        hook.hok_active_flag
                        && !string.IsNullOrEmpty(fullPath)
                    )
                {
                    // A relative hook location is resolved against the workbook's folder.
                    string
                        hookLocationUrlResolved =
                            FileUtility.IsPathRooted(owner, executionOptions, fullPath)
                                ? fullPath
                                : Path.Combine(modelCache.Workbook.Path, fullPath);

                    if (!FileBasicUtility.CheckFileExists(owner, executionOptions, hookLocationUrlResolved))
                    {
                        // ReSharper disable once LocalizableElement
                        Exception
                            ex =
                                new ValidationException(
                                    owner,
                                    executionOptions,
                                    "itgenuty350",
                                    DataContext.Current.Translations.fenladex_cannot_find_hook_file.
                                        FormatSafe(hook.hok_code, hookLocationUrlResolved));

                        // The handler's result decides what happens next. When it returns true,
                        // validation goes on with the next hook; when it returns false, validation
                        // stops and reports failure.
                        if (!ApplicationErrorHelper.HandleUnexpectedException(
                            owner,
                            executionOptions,
                            null,
                            ex,
                            true))
                        {
                            return
                                false;
                        }
                    }
                }
            }

            return
                true;
        }

        #endregion // Public Methods

        #region Private Properties

        /// <summary>
        /// Gets name of the help product.
        /// </summary>
        /// <value>The name of the help product.</value>
        public string
            HelpProductName
        {
            get
            {
                return
                    "Draritix Control for Excel";
            }
        }

        /// <summary>
        /// Gets the file to the help on Producer.
        /// </summary>
        /// <returns>File location.</returns>
        public string
            GetHelpFileLocationProducer(
                GlobalState owner,
                ExecutionOptions executionOptions)
        {
            string
                target;

            // Only Dutch gets its own help file; every other language uses the English one.
            if (Draritix.Producer.UserSettings.LastLanguage == "nl")
            {
                target =
                    "draritix-control-for-excel-nl.chm";
            }
            else
            {
                target =
                    "draritix-control-for-excel-en.chm";
            }

            return
                SearchAdditionalFile(
                    owner,
                    executionOptions,
                    target);
        }

        /// <summary>
        /// Sets name of the .NET assembly containing VSTO logic.
        /// </summary>
        public override string VstoApplicationName
        {
            get
            {
                return "Draritix.Producer.Ribbon";
            }
        }

        /// <summary>
        /// Sets the name for registration purposes.
        /// </summary>
        public override string InternalName { get
        {
            return "producer";
        }
        }

        #endregion // Private Properties
    }
}
