using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Data;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinDataSource;

using Draritix.Producer.Data;
using Translations = Draritix.Producer.Data.Translations;

using System.Threading;
using System.Runtime.InteropServices;

namespace Draritix.Producer.Windows.Forms
{
    public abstract partial class ListBase<T0, T1, T2, EF, R, EI>
        : AdvancedControl, IDataSourceCollection<T0, T1, T2, EF, R>, IGenericUIComponent, IEventHandlerHelper, IDocument, IListBase, IChangeFunctionSource
        where T0 : EntityCollectionBase<T1>, new()
        where T1 : EntityBase
        where T2 : FactoryBase<T1, T0, EF, R>, new()
        where EF : EntityFieldCollection
        where R : RelationCollection
        where EI : EntityInformation<T1>, new()
    {
 
        private void Worker_DoWork(object? sender, DoWorkEventArgs l)
        {
            DraritixTrace.WriteLine(ownerClass, executionOptionsClass, StringifyFormat.FormatSafe("{0} | {1} | {2}", DateTime.UtcNow.ToString("hh:mm:ss.fff"), Name, "Start waiting..."), "itgenlbe039", level: LoggingLevel.Info);
            // Blocks the background worker thread for one second; the UI thread keeps running.
            Thread.Sleep(1000);
        }

        #region Search, Sort and Update

        private void setReadState(string text)
        {
            // The text is captured in a local for the lambda, so the marshalled call to the UI
            // thread uses the same value.
            string textSnapshot = text;

            // Controls may only be changed on the thread that created them; calls from other
            // threads are moved there with Invoke, which blocks until done.
            if (InvokeRequired)
            {
                Invoke(new Action(() => setReadState(textSnapshot)));
            }
            else
            {
                refreshSplitButton.Text = textSnapshot;
            }
        }

        private void showAddSeperatorIfNeeded(ContextMenuStrip menu, bool enableContextMenu)
        {
            // pasteMenuItem is reset first, so it stays null whenever no paste item is added and
            // EnsurePasteListMenuItemUpToDate then leaves the menu alone.
            pasteMenuItem                         = null;

            string? functionCode        = this.FunctionCode;

            // The same conditions as in isClipboardPasteAllowed, apart from the privilege check:
            // without a function code or without edit and add, no paste item is offered.
            if (!enableContextMenu || string.IsNullOrEmpty(functionCode) || (!EnableEdit && !EnableAdd))
            {
                return;
            }

            WindowsUIHelper.AddSeperatorIfNeeded(menu);

            ToolStripMenuItem menuItemTsmi1 = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_paste, Properties.Resources.paste_16);
            menuItemTsmi1.ShortcutKeyDisplayString = "Ctrl+V";

            EventHandler clickHandler = (object? o, EventArgs l) =>
                {
                    // pasteTargetCell is read when the item is clicked, not when it is created, so the paste
                    // uses the cell recorded by the last EnsurePasteListMenuItemUpToDate call.
                    PasteTextFromClipboard(null, pasteTargetCell);
                };

            // Registering the handler together with its removal allows it to be unhooked later
            // with the other registered handlers.
            RegisterEventHandler(() => menuItemTsmi1.Click += clickHandler,
                                 () => menuItemTsmi1.Click -= clickHandler
                                );

            menuItemTsmi1.ToolTipText   = WindowsUIHelper
                                            .AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_list_paste_supertip, functionCode, menuItemTsmi1);

            menu.Items.Add(menuItemTsmi1);

            pasteMenuItem                         = menuItemTsmi1;
        }


        private void EnsurePasteListMenuItemUpToDate(UltraGridCell? cellOrNullForRow)
        {
            // The cell is stored even when there is no paste item, and null means the paste is
            // anchored on the row.
            pasteTargetCell                         = cellOrNullForRow;

            if (pasteMenuItem != null)
            {
                // The item is enabled only while the clipboard holds text; a locked clipboard
                // reads as false.
                pasteMenuItem.Enabled             = doesClipboardContainText();
            }
        }

        /// <summary>
        /// Pastes clipboard content (Excel cells) into the grid, starting at the anchor cell.
        /// </summary>
        /// <param name="keyEventArgsOrNullIf">Key data if invoked by Ctrl+V; null when invoked from the context menu.</param>
        /// <param name="anchorCell">The cell which corresponds to the first Excel cell of the clipboard content.</param>
        private void PasteTextFromClipboard(KeyEventArgs? keyEventArgsOrNullIf, UltraGridCell? anchorCell)
        {
            try
            {
                // Cheap check before reading the clipboard on every Ctrl+V in the control.
                if (!isClipboardPasteAllowed())
                {
                    return;
                }

                string? clipboardText = tryReadClipboardText();

                if (string.IsNullOrEmpty(clipboardText))
                {
                    return;
                }

                // Standard behaviour: a plain (single cell) value keeps its native Ctrl+V meaning
                // while a cell is being edited. In every other situation, including Excel cells which
                // contain multiple values which are separated by a tab, Excel-cell-aware pasting
                // takes off.
                if (keyEventArgsOrNullIf != null && UltraGrid?.ActiveCell != null && UltraGrid.ActiveCell.IsInEditMode && GridClipboardText.IsSingleValue(clipboardText))
                {
                    return;
                }

                // The key event is marked handled only once this list takes over the paste, so the
                // grid does not paste the same text a second time.
                if (keyEventArgsOrNullIf != null)
                {
                    keyEventArgsOrNullIf.Handled = true;
                    keyEventArgsOrNullIf.SuppressKeyPress = true;
                }

                ListPasteOutcome outcome = PasteText(ownerClass, executionOptionsClass, clipboardText, anchorCell);

                // Partly failed pastes are reported as one warning with the count and the first
                // reason; a fully successful paste shows no message.
                if (outcome.NotPlacedCount > 0)
                {
                    GenericUIHelper.ReportMessage(ownerClass, executionOptionsClass, null
                                                     , String.Join(" ", StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_list_paste_skipped_par1, outcome.NotPlacedCount), outcome.FirstReason)
                                                     , null
                                                     , FunctionCode
                                                     , MessageType.Warning
                                                     , "itgenlbe045"
                                                     );
                }
            }
            catch (Exception e)
            {
                // Every exception is handled here, because this method runs from key and menu
                // events, where an escaping exception would reach the message loop.
                e.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e);
            }
        }

        /// <summary>
        /// Determines whether the clipboard might be pasted into this list.
        /// </summary>
        private bool isClipboardPasteAllowed()
        {
            // The working data source ultraDataSource is required as well as the grid, matching the
            // preconditions in PasteText.
            if (UltraGrid == null || ultraDataSource == null)
            {
                return false;
            }

            string? functionCode        = FunctionCode;

            if (string.IsNullOrEmpty(functionCode) || (!EnableEdit && !EnableAdd))
            {
                return false;
            }

            return UtilityBase.Current.IsUserPrivilegedForChanges(ownerClass, executionOptionsClass, functionCode);
        }

        /// <summary>
        /// Pastes clipboard text, formatted as a text table (Excel cells, tab and/or line separated)
        /// into this list.
        /// 
        /// Principle: Excel cells are placed in the grid.
        ///
        /// Behaviour:
        /// 1. The anchor cell determines the first row and the first column to place values in.
        /// 2. Rows are placed into the grid starting at the row of the anchor cell. Existing rows
        ///    are updated and new rows are added as long as adding is allowed. Without an existing
        ///    anchor row or without edit rights, rows are added at the end.
        /// 3. Columns are placed into the grid starting at the anchor column until the end of
        ///    clipboard content columns or grid columns has been reached.
        /// 4. Only editable, bound columns receive values.
        /// 5. Values which can not be placed are counted; the first reason is returned.
        /// 6. Changed rows are saved unless auto save is disabled.
        /// </summary>
        /// <param name="owner" >The owner whose resources are used.</param>
        /// <param name="executionOptions" >The information needed to execute an operation.</param>
        /// <param name="text">The text, formatted as a text table.</param>
        /// <param name="anchorCell">The anchor cell (top-left position) to place text cells in; null takes the active cell.</param>
        /// <returns>The outcome of pasting, for reporting.</returns>
        public ListPasteOutcome PasteText(Draritix.Basics.GlobalState owner, ExecutionOptions executionOptions, string text, UltraGridCell? anchorCell)
        {
            UltraGrid?                  ultraGridOrDefault         = UltraGrid;
            UltraDataSource?            ultraDataSourceWorkingOrDefault = ultraDataSource;
            T0?                         collectionOrDefault        = Collection;
            string?                     functionCode               = FunctionCode;

            // Nothing can be placed without a grid, a working data source, a collection and a
            // function code, so an empty outcome is returned and nothing is traced or saved.
            if (ultraGridOrDefault == null || ultraDataSourceWorkingOrDefault == null || collectionOrDefault == null || string.IsNullOrEmpty(functionCode))
            {
                return new ListPasteOutcome(0, 0, 0, null);
            }

            IReadOnlyList<string[]>     grid                       = GridClipboardText.Parse(text);

            // Empty parsed text yields an empty outcome before the active edit is ended, so the
            // user's edit state stays untouched.
            if (grid.Count == 0)
            {
                return new ListPasteOutcome(0, 0, 0, null);
            }

            // Rights are checked again here because PasteText is public and can be called without
            // the checks done for Ctrl+V.
            bool                        accessAllowed              = UtilityBase.Current.IsUserPrivilegedForChanges(owner, executionOptions, functionCode);
            bool                        editAllowed                = EnableEdit && accessAllowed;
            bool                        addAllowed                 = EnableAdd && accessAllowed;

            Translations                uiTranslations             = DataContext.Current.Translations;

            // Finalize edits in progress and push pending cell values to the data source so that
            // the paste result is guaranteed to be the result of the last action of the user.
            if (ultraGridOrDefault.ActiveCell != null && ultraGridOrDefault.ActiveCell.IsInEditMode)
            {
                ultraGridOrDefault.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.ExitEditMode);
            }

            ultraGridOrDefault.UpdateData();

            // The anchor: the active cell when known, else the active row.
            UltraGridCell?              anchorCellOrDefault        = anchorCell ?? ultraGridOrDefault.ActiveCell;
            UltraGridRow?               anchorRow                  = anchorCellOrDefault?.Row ?? ultraGridOrDefault.ActiveRow;

            // Columns are ordered by visible header position, not by key order, so clipboard
            // columns line up with what the user sees. Hidden columns are left out and receive no
            // values.
            List<UltraGridColumn>       columns                    = ultraGridOrDefault.DisplayLayout.Bands[0].Columns
                                                                                       .Cast<UltraGridColumn>()
                                                                                       .Where(l => !l.Hidden)
                                                                                       .OrderBy(l => l.Header.VisiblePosition)
                                                                                       .ToList();

            // Place cells starting at the anchor column. Anchor columns that are unknown (for
            // example because they are filtered out of the grid) are treated as the first column.
            int                         firstColumnIndex           = anchorCellOrDefault == null ? 0 : Math.Max(0, columns.IndexOf(anchorCellOrDefault.Column));

            UltraGridRow[]              filteredRows               = ultraGridOrDefault.Rows.GetFilteredInNonGroupByRows();

            // Template add rows and add rows are not existing entities, so an anchor on either
            // counts as "no anchor row" and pasting goes to new rows instead. The index is taken
            // among the filtered-in, non group-by rows, so rows hidden by a filter are skipped
            // when filling downwards.
            int                         rowIndex                   = anchorRow == null || anchorRow.IsTemplateAddRow || anchorRow.IsAddRow ? -1 : Array.IndexOf(filteredRows, anchorRow);

            // Without edit rights the start index is moved past every existing row. Each clipboard
            // row then needs a new entity, so existing data is never overwritten when only adding
            // is allowed.
            if (rowIndex < 0 || !editAllowed)
            {
                // Without an existing anchor row or without edit rights, rows are added at the end.
                rowIndex                = filteredRows.Length;
            }

            HashSet<T1>                 rowsChanged                = new HashSet<T1>();
            int                         valuesPasted               = 0;
            int                         valuesNotPlaced            = 0;
            string?                     firstReason                = null;

            foreach (string[] dataRow in grid)
            {
                T1?                     entity                     = null;
                bool                    newEntity                  = false;

                // Existing rows are used one by one. After the last one, clipboard rows become new
                // entities, but only when adding is allowed. For example, with 3 filtered rows, an
                // anchor on row 2 (index 1) and 4 clipboard rows, indexes 1 and 2 are updated and
                // 2 new entities are appended.
                if (rowIndex < filteredRows.Length)
                {
                    UltraDataRow?       dataRowOrDefault           = filteredRows[rowIndex].ListObject as UltraDataRow;

                    // The grid row maps to the collection through the UltraDataRow index. A row
                    // whose index lies outside the collection is still consumed (rowIndex
                    // advances), but its values are counted as not placed.
                    if (dataRowOrDefault != null && dataRowOrDefault.Index >= 0 && dataRowOrDefault.Index < collectionOrDefault.Count)
                    {
                        entity              = collectionOrDefault[dataRowOrDefault.Index];
                    }

                    rowIndex++;
                }
                else if (addAllowed)
                {
                    // The new entity is added to the collection before any field is set. If no
                    // value lands in it, it is removed again further down, so an entirely skipped
                    // new row leaves no empty entity behind.
                    entity                  = (T1?)Factory.CreateEntity(owner, executionOptions, null, null, null);

                    collectionOrDefault.Add(entity);

                    newEntity               = true;
                }

                if (entity == null)
                {
                    // Only non-blank cells count as not placed, so empty trailing cells copied
                    // from a spreadsheet do not inflate the warning count.
                    valuesNotPlaced        += dataRow.Count(l => !string.IsNullOrWhiteSpace(l));

                    // Only the first reason is kept; later failures only add to the count, so the
                    // message reports one cause for all skipped values.
                    firstReason            ??= uiTranslations.fenladex_list_paste_no_new_rows;

                    continue;
                }

                for (int cellIndex = 0; cellIndex < dataRow.Length; cellIndex++)
                {
                    string                  cellText           = dataRow[cellIndex];
                    int                     columnIndex        = firstColumnIndex + cellIndex;

                    // Cells beyond the last visible column cannot be placed. Blank ones are
                    // ignored silently.
                    if (columnIndex >= columns.Count)
                    {
                        // No further columns to place the value in.
                        if (!string.IsNullOrWhiteSpace(cellText))
                        {
                            valuesNotPlaced        += 1;
                            firstReason            ??= uiTranslations.fenladex_list_paste_no_column;
                        }

                        continue;
                    }

                    UltraGridColumn         column             = columns[columnIndex];

                    // A column qualifies only when its cells can be edited and its Tag is a
                    // DisplayColumnDefinition with a database column and without the Unbound
                    // option. Everything else, including calculated display columns, is reported
                    // as read only.
                    DisplayColumnDefinition?    displayColumnDefinitionTag  = column.CellActivation == Activation.AllowEdit ? column.Tag as DisplayColumnDefinition : null;

                    bool                    boundColumn                 = displayColumnDefinitionTag?.DatabaseColumn != null
                                                                          && (displayColumnDefinitionTag.Options & ColumnOptions.Unbound) == ColumnOptions.None;

                    if (!boundColumn)
                    {
                        // Not an editable, bound column.
                        if (!string.IsNullOrWhiteSpace(cellText))
                        {
                            valuesNotPlaced        += 1;
                            firstReason            ??= StringifyFormat.FormatSafe(uiTranslations.fenladex_list_paste_read_only_par1, column.Header.Caption);
                        }

                        continue;
                    }

                    try
                    {
                        // The target type comes from the working data source column with the same
                        // key. When no such column exists, null is passed and the conversion gets
                        // no type to work with.
                        Type?               ultraDataType          = ultraDataSourceWorkingOrDefault.Band.Columns.Exists(column.Key) ? ultraDataSourceWorkingOrDefault.Band.Columns[column.Key].DataType : null;
                        object?             value                  = GridClipboardText.ConvertCellText(owner, executionOptions, cellText, ultraDataType);

                        // The value is written to the entity field, not to the grid cell, so the
                        // grid only shows it after the cached values are reset below. Any
                        // exception from conversion or SetField is caught per cell, so one bad
                        // value does not stop the rest of the row.
                        entity.SetField(owner, executionOptions, displayColumnDefinitionTag!.DatabaseColumn.Name, value);

                        // The HashSet holds each entity only once, however many of its cells were
                        // pasted. This keeps the changed row count and the number of saves at one
                        // per row.
                        rowsChanged.Add(entity);

                        valuesPasted       += 1;
                    }
                    catch (Exception ex)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"A pasted value for column '{column.Key}' of the list with function '{FunctionCode}' was not placed: {ex}", "itgenlbe044", parameter1: FunctionCode, provider: null, level: LoggingLevel.Warning);

                        valuesNotPlaced    += 1;
                        firstReason        ??= ex.Message;
                    }
                }

                // A new entity that received no value is taken out of the collection again. An
                // existing entity is left as it is even when all of its values failed.
                if (newEntity && !rowsChanged.Contains(entity))
                {
                    // Entirely skipped new row.
                    collectionOrDefault.Remove(entity);
                }
            }

            // BeginUpdate and EndUpdate in a finally block suspend painting while rows are resized
            // and repopulated, and make sure painting resumes even when refreshing throws.
            ultraGridOrDefault.BeginUpdate();
            try
            {
                // Keep the number of rows of the data source in sync with the collection which
                // was just changed.
                ultraDataSourceWorkingOrDefault.Rows.SetCount(collectionOrDefault.Count);

                // Refresh the cached (editable) values of the rows which were created or changed.
                foreach (T1 changedRow in rowsChanged)
                {
                    // The FetchedRows position is used as the data source row index. The range
                    // check guards against an entity that no longer has a matching data source
                    // row.
                    int                 dataRowIndex            = collectionOrDefault.FetchedRows.IndexOf(changedRow);

                    if (dataRowIndex >= 0 && dataRowIndex < ultraDataSourceWorkingOrDefault.Rows.Count)
                    {
                        // The data source caches cell values. Without this reset, the grid would
                        // keep showing the values from before the paste even though the entity has
                        // changed.
                        ultraDataSourceWorkingOrDefault.Rows[dataRowIndex].ResetCachedValues();
                    }
                }

                ultraGridOrDefault.Rows.Refresh(Infragistics.Win.UltraWinGrid.RefreshRow.RepopulateCellData);
            }
            finally
            {
                ultraGridOrDefault.EndUpdate();
            }

            RefreshTitle();

            DraritixTrace.WriteLine(owner, executionOptions, $"Pasted {valuesPasted:N0} values into {rowsChanged.Count:N0} rows of the list with function '{FunctionCode}'; {valuesNotPlaced:N0} values were not placed.", "itgenlbe043", parameter1: FunctionCode, provider: null, level: LoggingLevel.Info, count: valuesPasted);

            // Saving happens after the grid is refreshed and traced, one entity at a time, so
            // every changed or new row is stored separately. With DisableAutoSave set, changes
            // stay in the collection unsaved.
            if (!DisableAutoSave)
            {
                foreach (T1 row in rowsChanged)
                {
                    SavePrimary(owner, executionOptions, row);
                }
            }

            return new ListPasteOutcome(valuesPasted, valuesNotPlaced, rowsChanged.Count, firstReason);
        }

        /// <summary>
        /// Tries to determine whether the data in the clipboard has text format.
        /// </summary>
        /// <returns>true when the clipboard contains text, false otherwise.</returns>
        private bool doesClipboardContainText()
        {
            try
            {
                // The clipboard can be held by another process, in which case ExternalException is
                // thrown; it is logged and treated as no text, so the menu item is disabled.
                return UtilityBase.Current.ClipboardContainsText(ownerClass, executionOptionsClass, "itgenwcb052");
            }
            catch (ExternalException externalException)
            {
                // The clipboard was locked by another process; a subsequent attempt may succeed.
                DraritixTrace.WriteLine(ownerClass, executionOptionsClass,
                                         $"The clipboard could not be inspected for the list with function '{FunctionCode}': {externalException}",
                                         "itgenlbe046", parameter1: FunctionCode, provider: null, level: LoggingLevel.Warning);

                return false;
            }
        }

        /// <summary>
        /// Tries to retrieve the text from the clipboard.
        /// </summary>
        /// <returns>The text in the clipboard or null when the clipboard contains no text.</returns>
        private string? tryReadClipboardText()
        {
            try
            {
                // Checking the format first gives null for non-text content instead of an
                // exception.
                if (!UtilityBase.Current.ClipboardContainsText(ownerClass, executionOptionsClass, "itgenwcb053"))
                {
                    return null;
                }

                return UtilityBase.Current.GetClipboardText(ownerClass, executionOptionsClass, "itgenwcb054");
            }
            catch (Exception caught) when (caught is ExternalException || caught is DraritixSystemException)
            {
                // ExternalException: the clipboard was locked by another process.
                // DraritixSystemException: the requested data was not found in the clipboard.
                DraritixTrace.WriteLine(ownerClass, executionOptionsClass,
                                         $"The clipboard could not be read for the list with function '{FunctionCode}': {caught}",
                                         "itgenlbe047", parameter1: FunctionCode, provider: null, level: LoggingLevel.Warning);

                return null;
            }
        }

        #endregion

        #region Initialisation


        private void RegisterRefreshOnRights()
        {
            ConnectionManager  manager  = DataContext.Current.GetConnectionManager(ownerClass, executionOptionsClass);

            // The handler is registered with its removal, so the connection manager event holds no
            // reference to this list after the handlers are removed.
            RegisterEventHandler(() => manager.BeforeChangingUserLogicalExpression += Manager_BeforeChangingUserLogicalExpression,
                                 () => manager.BeforeChangingUserLogicalExpression -= Manager_BeforeChangingUserLogicalExpression);
        }


        private void Manager_BeforeChangingUserLogicalExpression()
        {
            // Runs before the user logical expression changes, so access follows the user's
            // rights.
            UpdateAccessOnUserRight();
        }


        private void ListBase_Disposed()
        {
            #region Housekeeping: Context Menu Strip

            listToolStrip?.Dispose();

            #endregion
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Opens the details view or edit view for the current row.
        /// </summary>
        private void UltraGrid_DoubleClickRow(object sender, EventArgs e)
        {
            OpenItem(ownerClass, executionOptionsClass);
        }


        private void OnAddRowMenu(object sender, EventArgs e)
        {
            IDetailsEditBaseForm    addNewRowForm = CreateAddEditForm(ownerClass, executionOptionsClass);
            AddEditFormCustomDataSource(ownerClass, executionOptionsClass, addNewRowForm, true, null);

            if (addNewRowForm is Form form)
            {
                // The list is refreshed only when the form is closed with OK; a cancelled form
                // changes nothing. Exceptions are handled inside the handler because it runs from
                // the form's closing event.
                form.FormClosed += (object? sender1, FormClosedEventArgs _) =>
                                   {
                                       try
                                       {
                                           if (form.DialogResult == DialogResult.OK)
                                           {
                                               RefreshContent(ownerClass, executionOptionsClass);
                                           }
                                       }
                                       catch (Exception caught)
                                       {
                                           caught.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

                                           ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, caught);
                                       }
                                   };
                form.Show();
            }
        }


        private void OnAddRowWithTagMenu(object? sender1, EventArgs e)
        {
            if (sender1 is ToolStripMenuItem menuItem)
            {
                var                     tag                        = menuItem.Tag;

                IDetailsEditBaseForm    addNewRowForm              = CreateAddEditForm(ownerClass, executionOptionsClass);
                AddEditFormCustomDataSource(ownerClass, executionOptionsClass, addNewRowForm, true, tag);

                if (addNewRowForm is Form form)
                {
                    form.FormClosed += (object? sender2, FormClosedEventArgs _) =>
                        {
                            try
                            {
                                if (form.DialogResult == DialogResult.OK)
                                {
                                    RefreshContent(ownerClass, executionOptionsClass);
                                }
                            }
                            catch (Exception caught)
                            {
                                caught.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

                                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, caught);
                            }
                        };

                    form.Show();
                }
            }
        }


        private void OnEditRowMenu(object sender, EventArgs e)
        {
            if (SelectedRows != null && SelectedRows.Count>0)
            {
                // Each selected row gets its own form; many selected rows open many forms at once.
                for (long rowNr = 0;rowNr<SelectedRows.Count;rowNr++)
                {
                    IDetailsEditBaseForm    editCurrentRowForm = CreateAddEditForm(ownerClass, executionOptionsClass);
                    
                    if (SelectedRows[rowNr] != null && editCurrentRowForm != null)
                    {
                        AddEditFormCustomDataSource(ownerClass, executionOptionsClass, editCurrentRowForm, false, SelectedRows[rowNr]);

                        if (editCurrentRowForm is Form form)
                        {
                            form.FormClosed += (object? sender1, FormClosedEventArgs _) =>
                                               {
                                                   try
                                                   {
                                                       if (form.DialogResult == DialogResult.OK)
                                                       {
                                                           RefreshContent(ownerClass, executionOptionsClass);
                                                       }
                                                   }
                                                   catch (Exception caught)
                                                   {
                                                       caught.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

                                                       ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, caught);
                                                   }
                                               };

                            // This edit form is shown with the list as its owner, unlike the add
                            // and copy forms.
                            form.Show(this);
                        }
                    }
                }
            }
        }


        private void OnCopyRowMenu(object sender, EventArgs e)
        {
            if (SelectedRows != null && SelectedRows.Count>0)
            {
                for (long rowNr = 0;rowNr<SelectedRows.Count;rowNr++)
                {
                    if (SelectedRows[rowNr] != null)
                    {
                        IDetailsEditBaseForm copyCurrentRowForm = CreateAddEditForm(ownerClass, executionOptionsClass);
                        
                        if (copyCurrentRowForm != null && copyCurrentRowForm is Form form)
                        {
                            // The selected row is cloned as a new entity, so saving the copy form
                            // adds a row and leaves the original untouched.
                            T1              selectedRow         = (T1)SelectedRows[rowNr].CloneAsNew(ownerClass, executionOptionsClass);

                            AddEditFormCustomDataSource(ownerClass, executionOptionsClass, copyCurrentRowForm, false,  selectedRow);

                            form.FormClosed += (object? sender1, FormClosedEventArgs _) =>
                                               {
                                                   try
                                                   {
                                                       // The summary is shown only when the saved item has
                                                       // a primary key, that is, when the copy was actually
                                                       // stored.
                                                       if (form.DialogResult == DialogResult.OK
                                                        && sender1 is IDetailsEditBaseForm savedForm
                                                        && savedForm.Item?.GetPrimaryKeyValueNullable(ownerClass, executionOptionsClass) != null)
                                                       {
                                                           RefreshContent(ownerClass, executionOptionsClass);

                                                           ISummaryBaseForm result    = CreateSummaryForm(ownerClass, executionOptionsClass);

                                                           result.SetDataSource(savedForm.Item, null);

                                                           (result as Control)!.Show();
                                                       }
                                                   }
                                                   catch (Exception caught)
                                                   {
                                                       caught.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

                                                       ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, caught);
                                                   }
                                               };

                            form.Show();
                        }
                    }
                }
            }
        }


        private void OnHistoryMenu(object sender, EventArgs e)
        {
            HistoryListForm<T0,T1,T2,EF,R,EI> historyForm    = new HistoryListForm<T0, T1, T2, EF, R, EI>(ownerClass, executionOptionsClass);
            historyForm.SetDataSource(Collection, this);

            historyForm.Show(this);

        }


        private void OnPauseMenu(object sender, EventArgs e)
        {
            // A refresh interval of 0 pauses automatic refreshing.
            RefreshInterval         = 0;
        }


        private void OnDeleteRowMenu(object sender, EventArgs e)
        {
            try
            {
                if (SelectedRows != null && SelectedRows.Count>0)
                {
                    // A plural text with the count is used for several rows, and a singular text
                    // for one.
                    string  allText    = SelectedRows.Count > 1 ? StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_confirm_delete_rows, SelectedRows.Count) : DataContext.Current.Translations.fenladex_confirm_delete_row;

                    // The default answer is No, so confirming without thinking does not delete.
                    QuestionResult? result = GenericUIHelper.AskQuestionYesNo(ownerClass, executionOptionsClass, null, allText, null, null, MessageType.Warning, QuestionResult.No, "itgenlbe011");

                    if (result == QuestionResult.Yes)
                    {
                        foreach (T1 row in SelectedRows)
                        {
                            // New rows were never stored, so they are skipped instead of deleted;
                            // refreshing afterwards removes them from the list.
                            if (!row.IsNew)
                            {
                                row.Delete(ownerClass, executionOptionsClass);
                            }
                        }

                        RefreshContent(ownerClass, executionOptionsClass);

                        // ItemsDeleted is raised only after the deletions and the refresh.
                        ItemsDeleted?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
            catch (Exception caught)
            {
                caught.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, caught);
            }
        }

        #endregion
    }
}
