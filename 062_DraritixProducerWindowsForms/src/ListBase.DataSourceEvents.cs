/*
 * Event handlers that tie an UltraDataSource and its grid to the entity collection, with rows
 * matched to entities by row index. When the grid needs a cell value, CellDataRequested reads it
 * from the entity at that index, using columnDefinitions to map the column key to an entity field
 * and turning picture columns into images. Edits go back through CellDataUpdated (SetField),
 * RowEndEdit (save) and RowCancelEdit (UndoChanges), so Collection and the data source rows must
 * stay in the same order. InitializeLayout sets add, edit and delete rights from the Enable flags
 * and the user's privilege for the function. Header tooltips, delete confirmation and selection or
 * activation events are handled here as well.
 */
namespace Draritix.Producer.Windows.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Text.RegularExpressions;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinDataSource;
    using Infragistics.Win.UltraWinGrid;
    using Draritix.Configuration;
    using Draritix.Data;
    using Draritix.Producer.Data;
    using Draritix.Windows.Forms;

    /// <summary>
    /// Basis voor list-only forms.
    /// </summary>
    public abstract partial class ListBase<C, E, F, EF, R>
        : AdvancedControl, 
          IDataSourceCollection<C, E, F, EF, R>,
          IDocument,
          IListBase,
          IGenericUIComponent
        where C : EntityCollectionBase<E> 
        where E : EntityBase
        where F : FactoryBase<E, C, EF, R>, new()
        where EF : EntityFieldCollection 
        where R : RelationCollection
    {
        /// <summary>
        /// Saves the entity whose index matches the finished row, but only when EnableEdit is set,
        /// the user is privileged for the function and DisableAutoSave is off; otherwise the edit
        /// stays in memory.
        /// </summary>
        private void ultraDataSource1_RowEndEdit(object sender, RowEndEditEventArgs e)
        {
            try
            {
                bool hasReadPrivilege;

                bool isPrivileged = UtilityBase.Current.IsUserPrivileged(function, out hasReadPrivilege);

                if (EnableEdit)
                {
                    if (isPrivileged)
                    {
                        if (!DisableAutoSave)
                        {
                            E entity = Collection[e.Row.Index];
                            SaveInternal(entity);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // When the save fails, the grid is taken out of edit mode and AddRowModifiedByUser
                // is reset before the error is reported. A failure in that cleanup is reported on
                // its own so it does not replace the original exception.
                try
                {
                    ultraGrid1.PerformAction(UltraGridAction.EndEditMode);
                    ultraGrid1.Rows.AddRowModifiedByUser = false;
                }
                catch (Exception sex)
                {
                    UtilityBase.Current.HandleUnexpectedException(sex);
                }

                UtilityBase.Current.HandleUnexpectedException(ex);

                // Rethrows the original exception after reporting it, so the data source still
                // sees the row edit fail.
                throw;
            }
        }
        
        private void ultraDataSource1_RowCancelEdit(object sender, RowCancelEditEventArgs e)
        {
            try {
                // Reverts the entity at the cancelled row's index; unlike RowEndEdit, a failure
                // here is only reported and not rethrown.
                Collection[e.Row.Index].UndoChanges();
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        private void ultraDataSource1_CellDataUpdated(object sender, CellDataUpdatedEventArgs e)
        {
            try
            {
                // With no column definitions, or a column that has no definition or no
                // EntityField, the new value is dropped. Otherwise SetField is called with the
                // definition's field name, not the grid column key.
                if (columnDefinitions != null)
                {
                    ColumnDefinition cd;
                    if (columnDefinitions.TryGetValue(e.Column.Key, out cd))
                    {
                        if (null != cd.EntityField)
                        {
                            Collection[e.Row.Index].SetField(cd.EntityField.FieldName, e.NewValue);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        private void ultraDataSource1_CellDataRequested(object sender, CellDataRequestedEventArgs e)
        {
            try
            {
                // A null collection, or a row index at or past Collection.Count, yields DBNull
                // instead of an entity lookup.
                if (Collection != null)
                {
                    if (e.Row.Index < Collection.Count)
                    {
                        // This debug check records each row index's primary key the first time it
                        // is requested and compares it on later requests. Example: row 3 first
                        // seen with null and later with 42 is accepted and stored as 42, as a new
                        // row that has just been saved; row 3 seen with 42 and later with 57 takes
                        // the warning path.
                        if (BuildValidator.IsDebuggingSoftware)
                        {
                            decimal? newIndex
                                = Collection[e.Row.Index].GetField<decimal?>(Collection.Factory.EntityFields.PK);

                            decimal? oldIndex;

                            if (pkCheckList.TryGetValue(e.Row.Index, out oldIndex))
                            {
                                if (!Equals(oldIndex, newIndex))
                                {
                                    if (newIndex.HasValue && !oldIndex.HasValue)
                                    {
                                        pkCheckList[e.Row.Index] = newIndex;
                                    }
                                    else
                                    {
                                        // suppressPkWrongAnalysisError is three-state: null means
                                        // the user has not been warned yet, and a value means the
                                        // warning was already shown. The trace line is written
                                        // only when it holds true.
                                        if (suppressPkWrongAnalysisError.GetValueOrDefault(false))
                                        {
                                            Trace.WriteLine(
                                                false,
                                                string.Format(
                                                    "Change of primary key detected: {0} to {1}; a new row should get a null value and not existing value.",
                                                    oldIndex,
                                                    newIndex));
                                        }

                                        // Once the field holds a value, the message box is not
                                        // shown again for later mismatches.
                                        if (!suppressPkWrongAnalysisError.HasValue)
                                        {
                                            suppressPkWrongAnalysisError
                                                =
                                                MessageBox.Show(
                                                    "Primary key on response changed has changed related to the dictionary; please report product id and code location where this error popped op and sent me the full trace file (auto saved in exe directory).",
                                                    "Wrong primary key behaviour",
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Warning,
                                                    MessageBoxDefaultButton.Button1)
                                                ==
                                                DialogResult.Yes;
                                        }
                                    }

                                    // On the first mismatch the whole pkCheckList is written to
                                    // the trace; clearing writePkValues keeps that dump from
                                    // repeating.
                                    if (writePkValues)
                                    {
                                        foreach (var d in pkCheckList)
                                        {
                                            Trace.WriteLine(d.Key + "/" + @"Value" + @"/" + d.Value);
                                        }

                                        writePkValues = false;
                                    }
                                }
                            }
                            else
                            {
                                // First request for this row index: its current key becomes the
                                // reference value for later comparisons.
                                pkCheckList.AddSafe(e.Row.Index, newIndex);
                            }
                        }

                        string mappedKey = e.Column.Key;

                        ColumnDefinition colDef;
                        // A column with no definition, or with a null definition, traces a warning
                        // and returns without setting e.Data.
                        if (!columnDefinitions.TryGetValue(e.Column.Key, out colDef) || (colDef == null))
                        {
                            Trace.TraceWarning(string.Format("Uninitialized field definition for '{0}'", e.Column.Key));
                            return;
                        }

                        // The lookup key starts as the grid column key and is replaced by the
                        // EntityField name when the definition has one. For example, a column
                        // keyed "Name_Display" bound to field "Name" reads field "Name".
                        if (null != colDef.EntityField)
                        {
                         
                            if (mappedKey != columnDefinitions[e.Column.Key].EntityField.FieldName)
                            {
                                mappedKey = columnDefinitions[e.Column.Key].EntityField.FieldName;
                            }
                        }

                        IEntity entity = Collection[e.Row.Index];

                        // The field object comes from the factory's field collection by name, so
                        // mappedKey must be a field name that collection knows.
                        object value =
                            entity.GetField(Collection.Factory.EntityFields[mappedKey]);

                        // A conversion failure is reported, and value keeps whatever it held when
                        // the error occurred; it is still passed to the grid below.
                        try
                        {
                            // Stored bytes are decoded into an image; the image is copied while the
                            // stream is still open inside the using block.
                            if (colDef.DisplayControl == @"PictureBox" && value != null)
                            {
                                using (MemoryStream ms = new MemoryStream(DataUtility.ConvertToByteArr(value)))
                                using (System.Drawing.Image img = System.Drawing.Image.FromStream(ms))
                                {
                                    value = new Bitmap(img);
                                }
                            }
                            else 
                            if (colDef.DisplayControl == @"ExternalDatasetPictureBox")
                            {
                                // For this display control the field holds a URL. A non-string or
                                // empty value is passed through unchanged.
                                string url = value as string;

                                if (!String.IsNullOrEmpty(url))
                                {
                                    // When the image cannot be loaded, the column's EmptyImage is
                                    // used, and the DefaultEmptyImage when the column has none.
                                    value = UtilityBase.Current.GetImageFromUrl(url, true, null);

                                    if (value == null)
                                    {
                                        value = colDef.EmptyImage ?? UtilityBase.Current.DefaultEmptyImage;
                                    }

                                    // The match is on the literal text '%photo%' including the
                                    // single quotes in the column key. Such images get a 10 by 10
                                    // border.
                                    if (e.Column.Key.Contains("'%photo%'") && null != value)
                                    {
                                        value =
                                            UtilityBase.Current.AddBorderToImage((Image) value, new Size(10, 10));
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            UtilityBase.Current.HandleUnexpectedException(ex);
                        }

                        e.Data = value;
                    }
                    else
                    {
                        e.Data = DBNull.Value;
                    }
                }
                else
                {
                    e.Data = DBNull.Value;
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        private void ultraGrid1_Error(object sender, Infragistics.Win.UltraWinGrid.ErrorEventArgs e)
        {
            // Leaves Cancel false, so the grid's default error handling stays in place.
            e.Cancel = false;
        }

        private void ultraGrid1_InitializeTemplateAddRow(object sender, InitializeTemplateAddRowEventArgs e)
        {
        }
        
        private void ultraGrid1_BeforeRowsDeleted(object sender, BeforeRowsDeletedEventArgs e)
        {
            try
            {
                // One row, or none, uses the single-row text. For more rows the count is formatted
                // into the plural text; for example, 3 selected rows give the plural message with
                // 3 filled in.
                string confirmMsg
                    = e.Rows.Length <= 1
                          ? DataContext.Current.Translations.fenladex_confirm_delete_row
                          : string.Format(
                              DataContext.Current.Translations.fenladex_confirm_delete_rows,
                              e.Rows.Length);

                // Button2, "No", is the default button, so pressing Enter does not delete.
                // Answering No cancels the delete.
                if (DialogResult.No
                    ==
                    MessageBox.Show(
                        confirmMsg,
                        UtilityBase.Current.ApplicationName,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button2))
                {
                    e.Cancel = true;
                }

                // Turns off the grid's own delete prompt so the user is asked only once, by the
                // box above.
                e.DisplayPromptMsg = false;
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }
        
        private void ultraGrid1_MouseEnterElement(object sender, UIElementEventArgs e)
        {
            try
            {
                // Resolves the element under the mouse to a column header; other elements, such as
                // cells, leave the tooltip alone.
                var header = e.Element.GetContext(typeof (Infragistics.Win.UltraWinGrid.ColumnHeader)) as Infragistics.Win.UltraWinGrid.ColumnHeader;
                if (header != null)
                {
                    // Hides any earlier tooltip before it may be shown again with new text.
                    tipInfo.Hide();

                    // Finds the definition by position, so it relies on columnDefinitions
                    // enumerating in the same order as the grid's column indexes.
                    KeyValuePair<string, ColumnDefinition> cd = columnDefinitions.ElementAt(header.Column.Index);

                    ColumnDefinition colDef = cd.Value;

                    if (null != colDef.EntityField)
                    {
                        if (!string.IsNullOrEmpty(colDef.EntityField.Documentation))
                        {
                            tipInfo.ToolTipText
                                = string.Format(
                                    "{0}: {1}",
                                    DataContext.Current.Translations.fenladex_documentation,
                                    ((DataContextBase) DataContext.Current).GetTranslation(
                                        colDef.EntityField.Documentation));

                                    
                            // Strips the source label, its separator and the shortest text up to
                            // the next comma, then removes a fixed metadata sentence. For example,
                            // if the translations were "Source" and ": ", then "Source: api, Name
                            // of item" would become " Name of item".
                            tipInfo.ToolTipText
                                = Regex.Replace(
                                    tipInfo.ToolTipText,
                                    DataContext.Current.Translations.fenladex_source
                                    + DataContext.Current.Translations.fenladex_colon_as_separator
                                    + @"(?<target>.*?),",
                                    @"")
                                .Replace(
                                    @"This information was based on the API with the description from metadata (README.txt).",
                                    @"");

                            // Gives the tooltip a 40-unit margin on each side.
                            tipInfo.TopMargin = tipInfo.LeftMargin = tipInfo.RightMargin = tipInfo.BottomMargin = 40;
                            tipInfo.Show();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        private void ultraGrid1_MouseLeaveElement(object sender, UIElementEventArgs e)
        {
            try
            {
                // The tooltip is hidden only when it exists and is visible, so leaving elements
                // that have no tooltip does nothing.
                if (tipInfo != null)
                {
                    if (tipInfo.IsVisible)
                    {
                        tipInfo.Hide();
                    }
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        private void ultraGrid1_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            try
            {
                bool hasReadPrivilege;

                // Add and edit settings are applied only when the user is privileged and at least
                // one of EnableAdd or EnableEdit is set. Any other case turns off add, update and
                // delete on both the grid and the data source.
                bool isPrivileged = UtilityBase.Current.IsUserPrivileged(function, out hasReadPrivilege);

                if ((EnableAdd || EnableEdit) && isPrivileged)
                {
                    if (EnableAdd)
                    {
                        // Both the data source and the grid's add-new setting are changed, so that
                        // a row added in the grid can be created in the data source.
                        ultraDataSource1.AllowAdd = true;
                        ultraGrid1.DisplayLayout.Override.AllowAddNew
                            = AllowAddNew.TabRepeat;
                    }

                    if (EnableEdit)
                    {
                        // Edit mode: clicking a cell starts editing, and extended drag selection
                        // of cells is allowed.
                        ultraGrid1.DisplayLayout.Override.SelectTypeCell = SelectType.ExtendedAutoDrag;
                        ultraGrid1.DisplayLayout.Override.CellClickAction = CellClickAction.Edit;
                        ultraGrid1.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.True;
                    }
                }
                else
                {
                    ultraGrid1.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
                    ultraGrid1.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.False;
                    ultraGrid1.DisplayLayout.Override.AllowDelete = DefaultableBoolean.False;
                    ultraDataSource1.AllowAdd = false;
                    ultraDataSource1.AllowDelete = false;
                }

                // Installs the RowNumberUIElement creation filter and widens the row selectors to
                // the width that filter declares.
                ultraGrid1.CreationFilter = new RowNumberUIElement();
                ultraGrid1.DisplayLayout.Override.RowSelectorWidth = RowNumberUIElement.DesiredWidth;
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Converts a grid cell's value for display: the cell's list object must be an
        /// UltraDataRow, whose index selects the entity, and e.Tag must carry the ColumnDefinition.
        /// EditorToOwner passes the value back unhandled; EditorToDisplay loads an image from the
        /// URL stored in the entity field. Every other direction, and a missing entity, definition
        /// or field, returns DBNull as handled. An exception is reported and null is returned.
        /// </summary>
        public virtual object FieldToImageCustomDataFilter(object sender, CustomDataFilterEventArgs e)
        {
            try{
            var ugc = ((UltraGridCell)e.Context);
            var ultraDataRow = ((UltraDataRow)ugc.Row.ListObject);

            E entity = Collection[ultraDataRow.Index];

            ColumnDefinition cd = e.Tag as ColumnDefinition;

            if (null != entity)
            {
                if (null != cd)
                {
                    if (null != cd.EntityField)
                    {
                        switch (e.Direction)
                        {
                            case ConversionDirection.EditorToOwner:
                                e.Handled = false;
                                return e.Value;
                            case ConversionDirection.EditorToDisplay:
                                e.Handled = true;
                                return
                                    UtilityBase.Current.GetImageFromUrl(
                                        Convert.ToString(entity.GetField<string>(cd.EntityField)), true,
                                        null);
                            default:
                                e.Handled = true;
                                return DBNull.Value;
                        }
                    }
                }
            }

            e.Handled = true;
            return DBNull.Value;
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }

            return null;
        }

        private void ultraGrid1_DoubleClickRow(object sender, DoubleClickRowEventArgs e)
        {
            // Does nothing while no row is selected. If any selection handler is subscribed, each
            // subscribed one is raised; only when neither exists is the item opened.
            if (SelectedRow != null)
            {
                if (selectedHandler != null || untypedSelectedHandler != null)
                {
                    selectedHandler?.Invoke(
                        this,
                        new ItemSelectedEventArgs<E>(SelectedRow));
                    untypedSelectedHandler?.Invoke(this, new ItemSelectedEventArgs(SelectedRow));
                }
                else
                {
                    OpenItem();
                }
            }
        }

        private void ultraGrid1_AfterRowActivate(object sender, EventArgs e)
        {
            // The typed and untyped activation events are each raised independently, and only when
            // a row is selected.
            if (activatedHandler != null)
            {
                if (SelectedRow != null)
                {
                    activatedHandler(
                        this,
                        new ItemActivatedEventArgs<E>(SelectedRow));
                }
            }

            if (untypedActivatedHandler != null && SelectedRow != null)
            {
                untypedActivatedHandler(this, new ItemActivatedEventArgs(SelectedRow));
            }

            // After the events are raised, the grid is asked to leave edit mode.
            bool performedEndEditOperation
                = ultraGrid1.PerformAction(UltraGridAction.EndEditMode);
        }
    }
}
