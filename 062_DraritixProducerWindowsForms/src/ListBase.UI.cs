using TDF = Infragistics.Win.UltraWinDataSource;
using TG = Infragistics.Win.UltraWinGrid;
using TGSM = Infragistics.Win.UltraWinGrid.SpecialRowSeparator;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Draritix.Data;
using Draritix.Windows.Forms;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Draritix.Producer.ExcelExport;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Draritix.Producer.ExcelImport;
using Draritix.Data.Customization.Grid;
using Excel = Draritix.Producer.ExcelExport;
using Framework = Infragistics.Win.Misc;
using Draritix.Data.Extensions;
using System.Linq;
using TM = Infragistics.Shared;
using System.Windows;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// A grid for viewing, editing, adding and previewing collections.
    /// </summary>
    public abstract partial class
        ListBase<C, E, F, EF, R> : AdvancedControl, IDataSourceCollection<C, E, F, EF, R>, IDocument, IListBase, IGenericUIComponent
        where C : EntityCollectionBase<E>
        where E : EntityBase
        where F : FactoryBase<E, C, EF, R>, new()
        where EF : EntityFieldCollection
        where R : RelationCollection
    {
        /// <summary>
        /// The rows in the UI that are selected.
        /// </summary>
        public C SelectedRows
        {
            get
            {
                var toReturn = Factory.CreateCollection();

                // With no grid, the result is an empty collection, and the SelectedRow fallback
                // below is not tried.
                if (ultraGrid1 == null) return toReturn;

                if (ultraGrid1.Selected != null)
                {
                    if (ultraGrid1.Selected.Rows != null)
                    {
                        if (ultraGrid1.Selected.Rows.Count > 0)
                        {
                            foreach (var row in ultraGrid1.Selected.Rows)
                            {
                                // A selected group heading stands for all its child rows, so each
                                // child record is added instead of the heading itself.
                                if (row is UltraGridGroupByRow)
                                {
                                    var rowGroupBy = (UltraGridGroupByRow) row;

                                    foreach (var rowChild in rowGroupBy.Rows)
                                    {
                                        // The row's list object is the UltraDataRow whose Index is
                                        // taken as the position of the entity in Collection; a
                                        // null list object is skipped.
                                        var dr = (Infragistics.Win.UltraWinDataSource.UltraDataRow)(rowChild.ListObject);

                                        if (dr != null)
                                            toReturn.Add(Collection[dr.Index]);
                                    }
                                }
                                else
                                {
                                    var dr = (Infragistics.Win.UltraWinDataSource.UltraDataRow) row.ListObject;

                                    if (dr != null)
                                        toReturn.Add(Collection[dr.Index]);
                                }
                            }
                        }
                    }
                }

                // When no grid rows are selected, falls back to SelectedRow, so a single active
                // record still counts as the selection.
                if (toReturn.Count == 0)
                {
                    // A new, empty record maybe.

                    var selectedRow = SelectedRow;

                    if (selectedRow != null)
                        toReturn.Add(selectedRow);
                }

                return toReturn;
            }

            // Clears the grid selection first, so a null or empty value, or an empty underlying
            // collection, leaves nothing selected.
            protected set
            {
                var newCollection = value;

                ultraGrid1.Selected.Rows.Clear();
                if (newCollection == null) return;

                if (newCollection.Count == 0) return;

                if (collection == null) return;
                if (collection.Count == 0) return;

                var entityFieldPk = collection.Factory.EntityFields.PK;

                // Mapping of requested entities to the original collection.

                var selectableEntities = new Dictionary<object, E>();

                foreach (var entityToSelect in newCollection)
                {
                    var entityToSelectPk = entityToSelect.GetField(entityFieldPk);

                    // AddSafe lets duplicate keys in the requested collection pass without
                    // failing, so only one entry per key is kept.
                    if (entityToSelectPk != null)
                        selectableEntities.AddSafe(entityToSelectPk, entityToSelect);
                }

                var selected = 0;

                // All data rows are walked, including records shown under group-by headings.
                foreach (var row in UltraGrid.Rows.GetAllNonGroupByRows())
                {
                    var dr = (Infragistics.Win.UltraWinDataSource.UltraDataRow)row.ListObject;

                    if (dr != null)
                    {
                        var rowPk = collection[dr.Index].GetField(entityFieldPk);

                        if (rowPk != null && selectableEntities.ContainsKey(rowPk))
                        {
                            row.Selected = true;

                            // The first match becomes the active row, so focus lands on a selected
                            // record.
                            if (selected == 0)
                                row.Activated = true;

                            selected++;

                            // Stops early once as many rows are selected as were requested; if
                            // duplicates or null keys were dropped, this count is never reached
                            // and the whole grid is scanned.
                            if (selected == newCollection.Count) break;

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Column definitions. Only populated as far as the grid has been filled.
        /// </summary>
        public ColumnDefinitionCollection ColumnDefinitions
        {
            get
            {
                return columnDefinitions;
            }
        }

        ///<summary>
        /// If insert query support is present, true, otherwise false.
        ///</summary>
        public virtual bool EnableAdd
        {
            get
            {
                // With no explicit setting, adding follows only whether the fields support insert.
                if (!enableAdd.HasValue)
                {
                    var factory = Factory;

                    var fields = factory.EntityFields;

                    return fields.CanInsert;
                }

                // An explicit setting can only narrow the result: true still needs insert support,
                // and false always disables adding.
                return enableAdd.HasValue && enableAdd.Value && Factory.EntityFields.CanInsert;
            }

            set
            {
                enableAdd = value;
            }
        }

        ///<summary>
        /// If update query support is present, true, otherwise false.
        ///</summary>
        public virtual bool EnableEdit
        {
            get
            {
                // With no explicit setting, editing follows only whether the fields support
                // update.
                if (!enableEdit.HasValue)
                {
                    var factory = Factory;

                    var fields = factory.EntityFields;

                    return fields.CanUpdate;
                }
                
                // An explicit setting can only narrow the result: true still needs update support,
                // and false always disables editing.
                return enableEdit.HasValue && enableEdit.Value && Factory.EntityFields.CanUpdate;
            }

            set
            {
                enableEdit = value;
            }
        }

        ///<summary>
        /// If delete query support is present, true, otherwise false.
        ///</summary>
        public virtual bool EnableDelete
        {
            get
            {
                // With no explicit setting, deleting follows only whether the fields support
                // delete.
                if (!enableDelete.HasValue)
                {
                    var factory = Factory;

                    var fields = factory.EntityFields;

                    return fields.CanDelete;
                }

                // An explicit setting can only narrow the result: true still needs delete support,
                // and false always disables deleting.
                return enableDelete.HasValue && enableDelete.Value && Factory.EntityFields.CanDelete;
            }

            set
            {
                enableDelete = value;
            }
        }

        /// <summary>
        /// Control for smaller usages when some window layout functionality must be prevented.
        /// </summary>
        [DefaultValue(false)]
        public bool DisableAutoSave { get; set; }

        /// <summary>
        /// Control for smaller usages when some window layout functionality must be prevented.
        /// </summary>
        [DefaultValue(false)]
        public bool PreventAddToolbars { get; set; }

        /// <summary>
        /// Additional controls for the toolstrips. May be used by specific implementations, like via XML.
        /// </summary>
        public ToolStripButtonCollection CustomToolStripButtons
        {
            get
            {
                return customToolStripButtons;
            }
        }

        /// <summary>
        /// Additional controls for the context menu. May be used by specific implementations, like via XML.
        /// </summary>
        public ContextMenuItemCollection CustomContextMenuButtons
        {
            get
            {
                return customContextMenuButtons;
            }
        }

        /// <summary>
        /// Performs custom initialization during load.
        /// </summary>
        protected virtual void InitializeDocument()
        {
        }
   }
}
