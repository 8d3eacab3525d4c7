using Draritix.Producer.Data;
using Infragistics.Shared;
using Draritix.Data.Querying;
using Infragistics.Win.UltraWinDataSource;
using Draritix.Data;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Draritix.Basics;
using System.Windows.Forms;
using System.Linq;
using System;
using Draritix.Data.ObjectBinding;
using Draritix.Producer.Base.ObjectBinding;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using Draritix.Producer.InternalClasses;

namespace Draritix.Producer.Windows.Forms
{
/// <summary>
/// Generic base class for listing standard IEditableObject entities in a grid with standard editing and extension functionality.
 /// </summary>
public abstract partial class ListBase<T0, T1, T2, EF, R, EI> : AdvancedControl, IDataSourceCollection<T0, T1, T2, EF, R>, IGenericUIComponent, IEventHandlerHelper, IDocument, IListBase, IChangeFunctionSource
 where T0 : EntityCollectionBase<T1>, new()
 where T1 : EntityBase
 where T2 : Draritix.Data.FactoryBase<T1, T0, EF, R>, new()
 where EF : EntityFieldCollection
 where R : RelationCollection
 where EI : EntityInformation<T1>, new() {

        /// <summary>
        /// Invoked periodically to continue reading rows ahead in the background.
        /// </summary>
        private void OnReadAheadTimerTick(object sender, EventArgs e) {
            try {
                // The timer stops itself once the control is gone or the full count is known, so
                // no further ticks touch a disposed grid or a finished collection.
                if (IsDisposed || Collection == null || Collection.IsCountKnown) {
                    readAheadTimer?.Stop();
                    return;
                }

                // A completed background read is merged first, so the grid row count and the
                // display reflect the new rows before HasMoreRows is checked.
                if (Collection.TryTakeOverReadAhead()) {
                    ultraDataSource.Rows.SetCount(Collection.Count);
                    RefreshTitleOptionalRateLimited();
                }

                if (!Collection.HasMoreRows) {
                    readAheadTimer?.Stop();
                    return;
                }

                // Read ahead only once the position stored in readAheadRowIndex is within 200 rows of the loaded
                // count, and then request 200 more. For example, with 1000 rows loaded, reading
                // starts once readAheadRowIndex reaches 800.
                if (readAheadRowIndex >= Collection.Count - 200L) {
                    Collection.BeginReadAhead(ownerClass, executionOptionsClass, 200L);
                }
            }
            catch (Exception ex) {
                // The timer is stopped before the error is reported, so a failing read is not
                // retried and reported again on every tick.
                readAheadTimer?.Stop();
                ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, false);
            }
        }

        private void CreateControls() {
            UltraGrid = new UltraGrid();

            UltraGrid.SuspendLayout();

            try {
                // Use standard layout code.
                StandardGridLayout.Apply(UltraGrid);

                UltraGrid.InitializeTemplateAddRow += new InitializeTemplateAddRowEventHandler(UltraGrid_InitializeTemplateAddRow);
                UltraGrid.BeforeRowsDeleted += new BeforeRowsDeletedEventHandler(UltraGrid_BeforeRowsDeleted);
                UltraGrid.Error += new ErrorEventHandler(UltraGrid_Error);

                UltraGrid.BeforeCellListDropDown += new CancelableCellEventHandler(OnBeforeCellListDropDown);
                UltraGrid.AfterCellListCloseUp += new CellEventHandler(UltraGrid_CellListSelect);

                UltraGrid.KeyDown += new KeyEventHandler(OnKeyDown);

                UltraGrid.InitializeRow += new InitializeRowEventHandler(OnInitializeRow);

                UltraGrid.Dock = DockStyle.Fill;
                UltraGrid.CreationFilter = new GridCreationFilter();

                Controls.Add(UltraGrid);

                UltraGrid.DataSource = ultraDataSource;
                ultraDataSource.Band.Columns.Clear();

                UltraGrid.BeginUpdate();

                VisualizeGridOnUltraGridCore(UltraGrid, ColumnDefinitions, (EntityFieldCollection)Factory.EntityFields, GetType().ToString());

                UltraGrid.MouseEnterElement += new UIElementEventHandler(UltraGrid_MouseMove);
                UltraGrid.MouseLeaveElement += new UIElementEventHandler(UltraGrid_MouseLeave);

                UltraGrid.InitializeLayout += new InitializeLayoutEventHandler(UltraGrid_InitializeLayout);

                UltraGrid.MouseDown += new MouseEventHandler(UltraGrid_MouseDown);
                UltraGrid.DoubleClickRow += UltraGrid_DoubleClickRow;

                UltraGrid.AfterRowActivate += new EventHandler(this.AfterRowActivate);

                UltraGrid.EndUpdate();
            }
            finally {
                UltraGrid.ResumeLayout(true);
            }
        }

		/// <summary>
		/// Opens an item.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="executionOptions"></param>
		protected void OpenItem(GlobalState owner, ExecutionOptions executionOptions) {
			try {
                if (SelectedRows is null || SelectedRows.Count <= 0)
                    return;

                // One detail form is opened for each selected row. If no form is defined, nothing
                // at all is opened, and the rest of the selection is skipped.
                for (long li = 0; li < SelectedRows.Count; li++) {
                    ISummaryBaseForm newForm = CreateSummaryForm(owner, executionOptions);

                    if (newForm == null) {
						DraritixTrace.WriteLine(owner, executionOptions, $"There is no summary form defined for the list with function code '{FunctionCode}'.", "itgenlbe020", null, null, null, null, LoggingLevel.Info);

                        return;
                    }
                    else if (SelectedRows[li] != null && newForm != null) {
                        // A form that already has a DataItem receives the entity through the
                        // second argument instead of the first.
                        if (newForm.DataItem != null) {
                            newForm.SetDataSource(null, SelectedRows[li]);
                        }
                        else {
                            newForm.SetDataSource(SelectedRows[li], null);
                        }

                        if (newForm is Form f)
						{
                            IEntity currentEntity = SelectedRows[li];

							f.FormClosed +=
                                (s1, _) => {
								try {
									// new items did not have a primary key.
									if (currentEntity != null 
                                        && currentEntity.GetPrimaryKeyValueNullable(owner, executionOptions) == null) {
											RefreshContent(owner, executionOptions);
									}
								}
								catch(Exception ex) {
									AddUsefulInformation(owner, executionOptions, ex);
									ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false, null, true);
								}
							};
							f.Show();
						}
					}
				}
			}
			catch (Exception ex) {
				AddUsefulInformation(owner, executionOptions, ex);

				throw;
			}
		}

        private void AddUsefulInformation(GlobalState owner, ExecutionOptions executionOptions, Exception ex) {
            // All values are added with AddOrKeepUntyped, so context attached closer to the
            // failure is kept, and a null table name or row count is still recorded.
            string s2 = ((DataItem as EntityBase)?.Factory?.EntityFields?.FullQualifiedName);

            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-listbase-table-name", s2);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-listbase-selected-row-count", SelectedRows?.Count);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-listbase-title", Title);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-listbase-row-count", RowCount);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-listbase-name", Name);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-gui-module", FunctionCode);
        }

        #region Special events
        /// <summary>
        /// Invoked when a row is initialized.
        /// 
        /// Use to add more custom columns.
        /// </summary>
        /// <param name="row"></param>
        /// <param name="entity"></param>
        protected virtual void OnInitializeRow(UltraGridRow row, T1 entity) {
        }

        /// <summary>
        /// Invoked when a row is initialized.
        /// </summary>
        private void OnInitializeRow(object sender, InitializeRowEventArgs e) {
            try {
                if (e == null || e.Row == null) {
                    return;
                }

                if (!(e.Row.ListObject is UltraDataRow dataRow)) {
                    return;
                }

                // Changed by code review as the index may differ in database
                long li = dataRow.Index;

                if (Collection == null) {
                    return;
                }

                // The grid row count is set from Collection.Count and can run ahead of it or lag
                // behind it, so indexes outside the collection are skipped instead of failing.
                if (li < 0 || li >= Collection.Count) {
                    return;
                }

                // A UltraDataRow also has an index.
                T1 entity = GetEntityAt(ownerClass, executionOptionsClass, li, true);

                if (entity == null) {
                    return;
                }

                OnInitializeRowInternal(e.Row, entity);
                OnInitializeRow(e.Row, entity);
            }
            catch (Exception ex) {
                // Errors raised while rows initialize are throttled. They are reported at most
                // once per 10 seconds, and the flag passed on is true at most once per 60 seconds.
                // Anything in between is dropped silently, because this event fires for every
                // visible row.
                bool expectedExceptionOccurred = (lastErrorReportUtc == null || lastErrorReportUtc.Value < DateTime.UtcNow.AddSeconds(-10));
                bool expectedExceptionOccurred30 = (lastErrorPopupUtc == null || lastErrorPopupUtc.Value < DateTime.UtcNow.AddSeconds(-60));

                if (expectedExceptionOccurred30 || expectedExceptionOccurred) {
                    if(expectedExceptionOccurred30) {
                        lastErrorPopupUtc = DateTime.UtcNow;
                    }

                    lastErrorReportUtc = DateTime.UtcNow;

                    ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

                    ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, expectedExceptionOccurred30);
                }
            }
        }

        private void OnInitializeRowInternal(UltraGridRow row, T1 entity) {
            try {
                bool hasImageField = false;

                foreach (DisplayColumnDefinition displayColumnDefinition in ColumnDefinitions.Values) {
                    // Dynamic or static.
                    if (displayColumnDefinition.ImageEntityField != null) {
                        UltraGridCell cell = row.Cells[displayColumnDefinition.Key];

                        // Hidden or disposed cells get no image, and they do not count toward the
                        // taller row height.
                        if (cell == null || cell.Column.Hidden || cell.Disposed) {
                            continue;
                        }

                        hasImageField = true;

                        // The height is set as soon as a visible image cell is found and set again
                        // after the loop, so the final height is 32 for rows with images and 16
                        // for all others.
                        row.Height = 32;

                        string mimeType;
                        Image image = WindowsUIHelper.GetImageForField(ownerClass, executionOptionsClass, displayColumnDefinition.ImageEntityField, displayColumnDefinition.DatabaseColumn, entity, displayColumnDefinition.EmptyImage, null, out mimeType);

                        if (image == null) {
                            cell.Appearance.Image = null;
                        }
                        else {
                            // We need to resize since GIF animation may be very large.
                            cell.Appearance.Image = ImageUtility.GetResizedImage(ownerClass, executionOptionsClass, DataContext.Current.GetConnectionManager(ownerClass, executionOptionsClass), image, WindowsUIHelper.PictureBoxSize, true, true, true, true, mimeType);
                        }
                    }
                }

                if (hasImageField) {
                    row.Height = 32;
                }
                else {
                    row.Height = 16;
                }

                OperationAbort.NoticeStepCompleted();
            }
            catch (ObjectDisposedException) {
                DraritixTrace.WriteLine(ownerClass, executionOptionsClass, $"Hiding object disposed exception on setting cell image on UltraGrid for '{GetType().Name}'.", "itgenlbe021", null, null, null, null, LoggingLevel.Info);
                // ignore
            }
            catch (Exception ex) {
                ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true);
            }
        }

        /// <summary>
        /// Invoked when a key is pressed while the user is in a grid.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e) {
            try {
                // The privilege check runs on every key press, so a privilege change takes effect
                // without rebuilding the control.
                bool enableEdit2 = UtilityBase.Current.IsUserPrivilegedForChanges(ownerClass, executionOptionsClass, FunctionCode);

                switch (e.KeyCode) {
                    // Adding a new row by tabbing out of the last row?
                    // If the Tab key is pressed when the active cell is the last cell in the grid, and AddRowIndicatorVisible, and AllowAddNew are true,
                    // and the band allows addnew, an empty add row will be created and activated.
                    case System.Windows.Forms.Keys.Enter:
                    case System.Windows.Forms.Keys.Down:
                        if (EnableEdit && enableEdit2) {
                            // Leaving edit mode first commits the typed value, so the entity that
                            // is saved afterwards includes it.
                            UltraGrid.PerformAction(UltraGridAction.ExitEditMode);

                            // Changed by code review.
                            if (UltraGrid.ActiveRow != null && UltraGrid.ActiveRow.ListObject != null && UltraGrid.ActiveRow.ListObject is UltraDataRow ultraDataRow) {

                                // A UltraDataRow also has an index.
                                if (ultraDataRow.Index >= 0 && ultraDataRow.Index < Collection.Count) {
                                    // Only rows inside the loaded collection are saved here. The
                                    // add row and rows not yet read have no matching entity.
                                    if (DisableAutoSave != true) {
                                        T1 item = Collection[ultraDataRow.Index];

                                        SavePrimary(ownerClass, executionOptionsClass, item);
                                    }
                                }
                            }

                            // The cursor moves to the next row only when there is more than one
                            // row. Otherwise the key press reaches the grid as usual.
                            if (UltraGrid.Rows.Count > 1) {
                                UltraGrid.PerformAction(UltraGridAction.NextRowByBand, true, false);
                                UltraGrid.PerformAction(UltraGridAction.EnterEditModeWithText);
                                e.SuppressKeyPress = true;
                            }
                        }

                        break;
                    // Otherwise the cell stays in edit mode (and you won't see a result for the selection).
                    case System.Windows.Forms.Keys.Up:
                        if (EnableEdit && enableEdit2) {
                            UltraGrid.PerformAction(UltraGridAction.ExitEditMode);
                            UltraGrid.PerformAction(UltraGridAction.PrevRowByBand, true, false);
                            UltraGrid.PerformAction(UltraGridAction.EnterEditModeWithText);
                            e.SuppressKeyPress = true;
                        }

                        break;

                    // Addrow support.
                    // http://www.infragistics.com/staticpages/upgradeinfo/winform/AddRowUpgradePath2008Vol2_winforms.html
                    case System.Windows.Forms.Keys.Tab:
                        // Shift+Tab and other modified Tab presses keep their normal navigation.
                        // Only a plain Tab may start a new row.
                        if ((e.Modifiers == Keys.None && EnableAdd) && enableEdit2) {
                            if (TryInitiateRowAddition()) {
                                e.Handled = true;
                                e.SuppressKeyPress = true;
                            }
                        }

                        break;
                    case System.Windows.Forms.Keys.V: // Paste.

                        if (e.Control && !e.Alt && !e.Shift) {
                            PasteTextFromClipboard(e, null);
                        }

                        break;
                    case System.Windows.Forms.Keys.Insert: // Insert.

                        if (e.Shift && !e.Control && !e.Alt) {
                            PasteTextFromClipboard(e, null);
                        }

                        break;
                }
            }
            catch (Exception ex) {
                ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true);
            }
        }

        /// <summary>
        /// Tries to add a new row. This will fail if the active entity is not valid.
        /// </summary>
        /// <returns>True when the add row was initialized, false otherwise.</returns>
        private bool TryInitiateRowAddition() {
            UltraGrid grid = UltraGrid;
            UltraGridCell initialActiveCell = grid?.ActiveCell;

            if (grid == null || initialActiveCell == null) {
                return false;
            }

            // We can only add if all next columns are not editable.
            for (UltraGridColumn calculatedColumn = initialActiveCell.Column.GetRelatedVisibleColumn(VisibleRelation.Next); calculatedColumn != null; calculatedColumn = calculatedColumn.GetRelatedVisibleColumn(VisibleRelation.Next)) {
                if (IsColumnGettingFocus(calculatedColumn)) {
                    return false;
                }
            }

            UltraGridRow initialActiveRow = initialActiveCell.Row;
            UltraGridRow[] actualRows = grid.Rows.GetFilteredInNonGroupByRows();

            // We can only add row when the current row is the last actual one.
            // Skip this for add rows.
            // http://www.infragistics.com/support/forums/p/73883/298571.aspx#298571
            if (!initialActiveRow.IsAddRow && (actualRows.Length == 0 || actualRows[actualRows.Length - 1] != initialActiveRow)) {
                return false;
            }

            if (initialActiveCell.IsInEditMode) {
                grid.PerformAction(UltraGridAction.ExitEditMode);

                // ExitEditMode can be refused, for example when validation fails. In that case no
                // row is added, so the invalid value is not left behind.
                if (initialActiveCell.IsInEditMode) {
                    return false;
                }
            }

            // Do not add empty row by using TAB.
            if (!initialActiveRow.Cells.Cast<UltraGridCell>().Any(l => IsColumnGettingFocus(l.Column) && !String.IsNullOrWhiteSpace(l.Text))) {
                return false;
            }

            // Pending cell edits are written to the data source before AddNew, so they are not
            // lost when the active row changes.
            grid.UpdateData();

            // Code from discussion https://community.infragistics.com/forums/post/8916542.aspx
            UltraGridBand rootBand = grid.DisplayLayout.Bands[0];
            UltraGridRow rowAdded = rootBand.AddNew();
            UltraGridColumn focusColumn = rootBand.GetFirstVisibleCol(grid.ActiveColScrollRegion, true);

            for (; focusColumn != null; focusColumn = focusColumn.GetRelatedVisibleColumn(VisibleRelation.Next)) {
                // https://community.infragistics.com/forums/posts/8916755
                // this check is to ensure that the column is not activated on hidden columns.
                if (IsColumnGettingFocus(focusColumn)) {
                    break;
                }
            }

            // Both a failed AddNew and a band with no focusable column end here without moving the
            // active cell.
            if (rowAdded == null || focusColumn == null) {
                return false;
            }

            grid.ActiveCell = rowAdded.Cells[focusColumn];

            grid.PerformAction(UltraGridAction.EnterEditModeWithText);

            return true;
        }

        /// <summary>
        /// Gets whether a column is focusable.
        /// </summary>
        /// <param name="ultraGridColumn">The column definition as in the selected layout.</param>
        /// <returns>False if the column is hidden, not tabbable or not a activate to edit.</returns>
        private static bool IsColumnGettingFocus(UltraGridColumn ultraGridColumn) {
            return !ultraGridColumn.Hidden && ultraGridColumn.TabStop && ultraGridColumn.CellActivation == Activation.AllowEdit;
        }

        /// <summary>
        /// Saves without interaction with the user.
        /// </summary>
        public virtual bool Save() {
            try {
                bool enableEdit2 = UtilityBase.Current.IsUserPrivilegedForChanges(ownerClass, executionOptionsClass, FunctionCode);

                if (enableEdit2) {
                    // Only rows already fetched are saved, since rows that were never read cannot
                    // have changed. Without the privilege, this still returns true.
                    foreach (T1 item in rowCollection.FetchedRows) {
                        SavePrimary(ownerClass, executionOptionsClass, item);
                    }
                }

                return true;
            }
            catch (Exception ex) {
                ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true);
            }

            return false;
        }

        #region Item methods

        /// <summary>
        ///     Saves a single entity. This implementation does not interact with the user.
        /// </summary>
        private void SavePrimary(GlobalState owner, ExecutionOptions executionOptions, T1 item) {
            if(item is null)
                return;

            // An entity without a primary key but with a natural key is saved, and the list is
            // then reloaded, so it shows the stored version of that item. Any failure
            // carries the natural key and is rethrown to the caller.
            if (item.GetPrimaryKeyValueNullable(owner, executionOptions) == null && item.GetNaturalKeyValue(owner, executionOptions) != null) {
                try {
                    // The result may be a specific changed item, for example when a key field has changed.
                    item.Save(owner, executionOptions);
					RefreshContent(owner, executionOptions);
				}
				catch (Exception ex) {
                                            ValidationException.SetNaturalKey(owner, executionOptions, ex, item?.GetNaturalKeyValue(owner, executionOptions), true);
																AddUsefulInformation(owner, executionOptions, ex);
																throw;
																}

                return;
            }

            // Is it dirty?
            if (!item.IsDirty && !item.IsNew) {
                return;
            }

            if (ItemSaving != null) {
                ItemSavingEventArgs<T1> eventArgs = new ItemSavingEventArgs<T1>(item);

                ItemSaving(this, eventArgs);

                // When a handler cancels the save, the row goes back into edit mode and stays
                // marked as modified by the user, so the grid keeps the pending add row instead of
                // discarding it.
                if (eventArgs.Cancel) {
                    try {
                        UltraGrid.PerformAction(UltraGridAction.EnterEditModeWithText);
                        UltraGrid.Rows.AddRowModifiedByUser = true;
                    }
                    catch (Exception ex) {
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-gui-module", FunctionCode);
                        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false, null, false);
                    }

                    return;
                }
            }

            if (item.Save(owner, executionOptions)) {
                if (UltraGrid.ActiveRow != null) {
                    UltraDataRow activeDataRow = UltraGrid.ActiveRow.ListObject as UltraDataRow;

                    if (activeDataRow != null) {
                        // Cached values are reset first, so the refresh below shows values the
                        // save may have changed, such as generated keys.
                        activeDataRow.ResetCachedValues();
                    }

                    UltraGrid.ActiveRow.Refresh(RefreshRow.FireInitializeRow);
                    // All rows are refreshed as well, because saving one item can change what
                    // other rows display.
                    UltraGrid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }

                if (ItemSaved != null) {
                    ItemSavedEventArgs<T1> eventArgsPost = new ItemSavedEventArgs<T1>(item);

                    ItemSaved(this, eventArgsPost);
                }
			}
		}

        /// <summary>
        /// If a choice list is opened for a row, that row is selected.
        /// This to make sure the selected value will be made explicit.
        /// </summary>
        private void OnBeforeCellListDropDown(object sender, CancelableCellEventArgs e) {
            // Is it a drop down?
            try {
                UltraDropDown ud = e.Cell.ValueListResolved as UltraDropDown;

                if (ud != null) {
                    foreach (UltraGridColumn ugc in ud.DisplayLayout.Bands[0].Columns) {
                        if (!ugc.Hidden) {
                            // Use 4 for margin
                            if (ud.Rows.Count > ud.MaxDropDownItems) {
                                // Dropdown columns are narrowed to fit the cell width minus a
                                // margin of 4. When the list has more rows than MaxDropDownItems,
                                // 16 more are taken off to leave room for the scrollbar. For
                                // example, a cell 200 wide gives 196 columns, or 180 with a
                                // scrollbar.
                                ugc.Width = e.Cell.Column.CellSizeResolved.Width - 16 - 4;
                            }
                            else {
                                ugc.Width = e.Cell.Column.CellSizeResolved.Width - 4;
                            }
                        }
                    }
                    LoadPickListImages(e);
                }
            }
            catch (Exception ex) {
                ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true);
            }
        }
        #endregion Item methods
        #endregion Special events
    }
}
