/*
 * Shows the tree nodes checked in a Studio form as a read-only, filterable grid of code, name and
 * description rows, and ties each row back to the node that produced it. SetDataSource stores the
 * form and the checked-node list, then calls Bind. Bind asks the form for each node's cached
 * object and turns each recognised entity type into a SelectedEntity row. At the same time it
 * records the nodes that produced rows in boundNodesList, in the same order as the bound list.
 * Grid clicks then select the matching node in its tree, and double-clicks uncheck it;
 * RefreshContent clears the grid and runs Bind again over the same stored list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinDataSource;
using Draritix.Windows.Forms;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// SelectedEntityList.
    /// </summary>
    public class SelectedEntityList : UserControl, IDocument
    {
        /// <summary>
        /// Shared by every instance and built once in the static constructor; handed to the grid's
        /// SetAllowedKeys in each instance constructor.
        /// </summary>
        private static readonly ColumnDefinitionCollection columnDefinitions;
        private ToolStrip toolStrip;
        private IDocumentManager documentManager;
        /// <summary>
        /// Source of the cached objects behind each tree node; set only by SetDataSource.
        /// </summary>
        private Studio studioForm;
        /// <summary>
        /// The caller's list reference is kept, not a copy, so each Bind reads whatever the list
        /// holds at that moment.
        /// </summary>
        private List<TreeNode> checkedNodesList;
        /// <summary>
        /// Runs parallel to the list bound to the grid: entry i is the node that produced row i by
        /// list index.
        /// </summary>
        private List<TreeNode> boundNodesList;
        private IContainer components;
        private BindingSource fenladexSelectedEntityBindingSource;
        private ContextMenuStrip contextMenuStrip1;
        private UltraGrid ultraGrid1;


        #region Constructors and destructors

        /// <summary>
        /// Runs once per type, before the first instance is created, so DataContext.Current and its
        /// Translations must already be available by then. The three column keys match the band
        /// columns created in InitializeComponent. Only the code column gets a custom data filter.
        /// </summary>
        static SelectedEntityList()
        {
            columnDefinitions = new ColumnDefinitionCollection();

            columnDefinitions.Add(null, "fenladex_code", DataContext.Current.Translations.fenladex_code, null, 15, ColumnOptions.All, null, null, false, false, false, entityCode_CustomDataFilter);
            columnDefinitions.Add(null, "fenladex_name", DataContext.Current.Translations.fenladex_name, null, 15, ColumnOptions.All, null, null, false, false, false, null);
            columnDefinitions.Add(null, "fenladex_description", DataContext.Current.Translations.fenladex_description, null, 30, ColumnOptions.All, null, null, false, false, false, null);
        }

        /// <summary>
        /// Initializes a new instance of the SelectedEntityList class.
        /// </summary>
        public SelectedEntityList()
        {
            // Must run first because it creates ultraGrid1, which the following lines configure.
            InitializeComponent();

            toolStrip = new ToolStrip();
            // Applies the shared column definitions to the grid, using the local tool strip.
            ultraGrid1.SetAllowedKeys(columnDefinitions, toolStrip, false, false);

            ultraGrid1.DoubleClickRow += ultraGrid1_DoubleClickRow;
            ultraGrid1.AfterSelectChange += ultraGrid1_AfterSelectChange;
            ultraGrid1.Click += new EventHandler(ultraGrid1_Click);
        }

        private void ultraGrid1_Click(object sender, EventArgs e)
        {
            // With no active row there is no list index to map to a node, so the click is ignored.
            if (ultraGrid1.ActiveRow == null)
            {
                return;
            }

            // The row's list index is used, so sorting does not affect the mapping. boundNodesList
            // holds only the nodes that produced a row, in the order of the bound list.
            TreeNode selectedNode = boundNodesList[ultraGrid1.ActiveRow.ListIndex];
            // Moves the tree's selection to the node behind the clicked row.
            selectedNode.TreeView.SelectedNode = selectedNode;
        }

        private void ultraGrid1_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
        }

        private void ultraGrid1_DoubleClickRow(object sender, DoubleClickRowEventArgs e)
        {
            // Unchecks the tree node behind the double-clicked row, found by list index in the
            // same way as a click.
            boundNodesList[e.Row.ListIndex].Checked = false;
        }

        private void ultraGrid1_CellChange(object sender, CellEventArgs e)
        {
        }

        /// <summary>
        /// Releases the resources used by this control.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release managed resources.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the context menu and binding source, which were created with it; the
            // grid is a child control and is released by the base Control dispose.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Public functions

        /// <summary>
        /// Sets the datasource of this this list.
        /// </summary>
        /// <param name="studioForm">The studio where the nodes are checked in.</param>
        /// <param name="checkedNodesList">The list with checked nodes.</param>
        public void SetDataSource(Studio studioForm, List<TreeNode> checkedNodesList)
        {
            // Any failure here or in Bind is passed to HandleUnexpectedException rather than
            // thrown to the caller.
            try
            {
                this.studioForm = studioForm;
                this.checkedNodesList = checkedNodesList;

                Bind();
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Builds a fresh row list and a fresh node list in one pass over checkedNodesList, then
        /// swaps both in. If checkedNodesList is null, because SetDataSource has not run, the
        /// foreach throws and the handler below reports it.
        /// </summary>
        private void Bind()
        {
            try
            {
                List<SelectedEntity> list = new List<SelectedEntity>();
                List<TreeNode> nodesWithRows = new List<TreeNode>();
                foreach (TreeNode treeNode in checkedNodesList)
                {
                    // Row count before this node, compared after the type checks to tell whether
                    // the node added a row.
                    int rowCount = list.Count;
                    object tagObject = studioForm.DisplayCacheTag(treeNode);

                    // The first matching type wins. Each branch reads the factory's TableShortKey
                    // plus the entity's natural key and label. A null tag or a tag of any other
                    // type matches no branch and adds no row.
                    if (tagObject is FenladexApplicationsVEntity)
                    {
                        FenladexApplicationsVEntity entity = (FenladexApplicationsVEntity)tagObject;

                        list.Add(new SelectedEntity(entity.Factory.EntityFields.TableShortKey, entity.apn_nk, entity.apn_label));
                    }
                    else if (tagObject is FenladexTablesVEntity)
                    {
                        FenladexTablesVEntity entity = (FenladexTablesVEntity)tagObject;

                        list.Add(new SelectedEntity(entity.Factory.EntityFields.TableShortKey, entity.tbe_nk, entity.tbe_label));
                    }
                    else if (tagObject is FenladexViewsVEntity)
                    {
                        FenladexViewsVEntity entity = (FenladexViewsVEntity)tagObject;

                        list.Add(new SelectedEntity(entity.Factory.EntityFields.TableShortKey, entity.viw_nk, entity.viw_label));
                    }
                    else if (tagObject is FenladexModulesVEntity)
                    {
                        FenladexModulesVEntity entity = (FenladexModulesVEntity)tagObject;

                        // Modules supply ModuleNaturalKey instead of an _nk field.
                        list.Add(new SelectedEntity(entity.Factory.EntityFields.TableShortKey, entity.ModuleNaturalKey, entity.mde_label));
                    }
                    else if (tagObject is FenladexGlossariesVEntity)
                    {
                        FenladexGlossariesVEntity entity = (FenladexGlossariesVEntity)tagObject;

                        list.Add(new SelectedEntity(entity.Factory.EntityFields.TableShortKey, entity.gsy_nk, entity.gsy_label));
                    }
                    else if (tagObject is FenladexIndexesVEntity)
                    {
                        FenladexIndexesVEntity entity = (FenladexIndexesVEntity)tagObject;

                        list.Add(new SelectedEntity(entity.Factory.EntityFields.TableShortKey, entity.idx_nk, entity.idx_label));
                    }
                    else if (tagObject is FenladexLanguagesVEntity)
                    {
                        FenladexLanguagesVEntity entity = (FenladexLanguagesVEntity)tagObject;

                        list.Add(new SelectedEntity(entity.Factory.EntityFields.TableShortKey, entity.lge_nk, entity.lge_label));
                    }
                    else if (tagObject is FenladexCodesVEntity)
                    {
                        FenladexCodesVEntity entity = (FenladexCodesVEntity)tagObject;

                        list.Add(new SelectedEntity(entity.Factory.EntityFields.TableShortKey, entity.cde_nk, entity.cde_label));
                    }
                    else if (tagObject is FenladexTableColumnsVEntity)
                    {
                        FenladexTableColumnsVEntity entity = (FenladexTableColumnsVEntity)tagObject;

                        list.Add(new SelectedEntity(entity.Factory.EntityFields.TableShortKey, entity.tcn_nk, entity.tcn_label));
                    }
                    else if (tagObject is FenladexIndexColumnsVEntity)
                    {
                        FenladexIndexColumnsVEntity entity = (FenladexIndexColumnsVEntity)tagObject;

                        list.Add(new SelectedEntity(entity.Factory.EntityFields.TableShortKey, entity.icn_nk, entity.icn_label));
                    }
                    else if (tagObject is FenladexRefConstraintsVEntity)
                    {
                        FenladexRefConstraintsVEntity entity = (FenladexRefConstraintsVEntity)tagObject;

                        list.Add(new SelectedEntity(entity.Factory.EntityFields.TableShortKey, entity.rct_nk, entity.rct_label));
                    }
                    else if (tagObject is FenladexRefConstraintsVvREntity)
                    {
                        FenladexRefConstraintsVvREntity entity = (FenladexRefConstraintsVvREntity)tagObject;

                        list.Add(new SelectedEntity(entity.Factory.EntityFields.TableShortKey, entity.rct_nk, entity.rct_label));
                    }
                    else if (tagObject is FenladexViewElementsVEntity)
                    {
                        FenladexViewElementsVEntity entity = (FenladexViewElementsVEntity)tagObject;

                        list.Add(new SelectedEntity(entity.Factory.EntityFields.TableShortKey, entity.vet_nk, entity.vet_label));
                    }
                    else if (tagObject is FenladexAttributeRulesVEntity)
                    {
                        FenladexAttributeRulesVEntity entity = (FenladexAttributeRulesVEntity)tagObject;

                        list.Add(new SelectedEntity(entity.Factory.EntityFields.TableShortKey, entity.are_nk, entity.are_label));
                    }
                    else if (tagObject is FenladexTranslationsVEntity)
                    {
                        FenladexTranslationsVEntity entity = (FenladexTranslationsVEntity)tagObject;

                        list.Add(new SelectedEntity(entity.Factory.EntityFields.TableShortKey, entity.tln_nk, entity.tln_label));
                    }
                    else if (tagObject is FenladexModuleViewUsagesVEntity)
                    {
                        FenladexModuleViewUsagesVEntity entity = (FenladexModuleViewUsagesVEntity)tagObject;

                        list.Add(new SelectedEntity(entity.Factory.EntityFields.TableShortKey, entity.mve_nk, entity.mve_label));
                    }
                    else if (tagObject is FenladexGlossaryTermsVEntity)
                    {
                        FenladexGlossaryTermsVEntity entity = (FenladexGlossaryTermsVEntity)tagObject;

                        // Glossary terms use the term itself as the label column.
                        list.Add(new SelectedEntity(entity.Factory.EntityFields.TableShortKey, entity.gtm_nk, entity.gtm_term));
                    }
                    else if (tagObject is FenladexCodeValuesVEntity)
                    {
                        FenladexCodeValuesVEntity entity = (FenladexCodeValuesVEntity)tagObject;

                        list.Add(new SelectedEntity(entity.Factory.EntityFields.TableShortKey, entity.cve_nk, entity.cve_label));
                    }
                    else if (tagObject is FenladexViewColumnsVEntity)
                    {
                        FenladexViewColumnsVEntity entity = (FenladexViewColumnsVEntity)tagObject;

                        list.Add(new SelectedEntity(entity.Factory.EntityFields.TableShortKey, entity.vcn_nk, entity.vcn_label));
                    }

                    // Example: checked nodes A, B and C, where B's tag matches no branch. The list
                    // gets two rows and nodesWithRows becomes [A, C], so row list index 1 maps to
                    // C, not B.
                    if (list.Count > rowCount)
                    {
                        nodesWithRows.Add(treeNode);
                    }
                }

                // Replaced before the grid is rebound, so the index mapping used by the click
                // handlers matches the new rows.
                boundNodesList = nodesWithRows;

                fenladexSelectedEntityBindingSource.DataSource = list;
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Refreshes the content.
        /// </summary>
        public void RefreshContent()
        {
            try
            {
                // documentManager is set only through Initialize; before that, this step is
                // skipped.
                if (documentManager != null)
                {
                    documentManager.RefreshContent();
                }

                // Setting the type as the data source leaves the grid empty but keeps the column
                // schema, before Bind supplies new rows.
                fenladexSelectedEntityBindingSource.DataSource = typeof(SelectedEntity);

                Bind();
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        #endregion Public functions


        #region Public properties

        /// <summary>
        /// Gets the number of records.
        /// </summary>
        /// <value>Integer.</value>
        public int RecordCount
        {
            get
            {
                // Counts the grid's top-level Rows collection.
                return ultraGrid1.Rows.Count;
            }
        }

        /// <summary>
        /// Gets the rows.
        /// </summary>
        /// <value>The rows of the grid.</value>
        public RowsCollection Rows
        {
            get
            {
                return ultraGrid1.Rows;
            }
        }

        /// <summary>
        /// Sets the current row.
        /// </summary>
        /// <value>Integer representing the record.</value>
        public int SetRow
        {
            // Public write path to the protected RowSelected setter.
            set { RowSelected = value; }
        }

        /// <summary>
        /// Gets the current row.
        /// </summary>
        /// <value>Integer representing the record.</value>
        public int RowSelected
        {
            get
            {
                // All three fallbacks return 0, so a result of 0 means either the first row or no
                // usable active row.
                if (ultraGrid1 == null)
                {
                    return 0;
                }
                else if (ultraGrid1.ActiveRow == null)
                {
                    return 0;
                }
                else
                {
                    UltraGridRow ultraGridRow = ultraGrid1.ActiveRow;

                    if (ultraGridRow == null || ultraGridRow.Index < 0 || ultraGridRow.Index >= RecordCount)
                    {
                        return 0;
                    }
                    else
                    {
                        return ultraGridRow.Index;
                    }
                }
            }

            protected set
            {
                int recordIndex = value;

                // The existing selection is always cleared, even when no row ends up selected.
                ultraGrid1.Selected.Rows.Clear();

                // An index of 0 or an empty grid leaves the grid with nothing selected.
                if (recordIndex == 0 || RecordCount == 0)
                {
                    return;
                }

                // Linear search by grid index. The first match becomes the active row and is
                // selected; if nothing matches, the selection stays empty.
                foreach (UltraGridRow ultraGridRow in ultraGrid1.Rows)
                {
                    object listObject = ultraGridRow.ListObject;

                    if (ultraGridRow.Index == recordIndex)
                    {
                        ultraGrid1.ActiveRow = ultraGridRow;
                        ultraGrid1.ActiveRow.Selected = true;
                        break;
                    }
                }
            }
        }

        #endregion


        #region Events

        /// <summary>
        /// Called when control is created.
        /// </summary>
        private void SelectedEntityList_HandleCreated(object sender, EventArgs e)
        {
            try
            {
                // Rebuilds the rows from the stored checked nodes through RefreshContent.
                RefreshContent();
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        #endregion Events

        private void ultraGrid1_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
        }


        /// <summary>
        /// Event handler to assist in converting data to the uniform format
        /// that is needed for data filtering in order for the data to pass the filter.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        /// <returns>Data with uniform format.</returns>
        static private object entityCode_CustomDataFilter(object sender, CustomDataFilterEventArgs e)
        {
            // Expects the context to be a grid cell whose row's ListObject is a SelectedEntity;
            // any other context makes these casts throw.
            UltraGridCell cell = (UltraGridCell)e.Context;
            UltraGridRow row = cell.Row;
            SelectedEntity selectedEntity = (SelectedEntity)row.ListObject;

            // Every branch marks the conversion handled. DisplayToEditor gives the row's
            // EntityCode, which becomes the value compared by the filter. EditorToOwner passes the
            // value through unchanged. OwnerToEditor and any other direction yield null.
            switch (e.Direction)
            {
                case ConversionDirection.EditorToOwner:
                    e.Handled = true;
                    return e.Value;

                case ConversionDirection.DisplayToEditor:
                    e.Handled = true;
                    return selectedEntity.EntityCode;

                case ConversionDirection.OwnerToEditor:
                    e.Handled = true;
                    return null;

                default:
                    e.Handled = true;
                    return null;
            }
        }


        #region IDocument members.

        /// <summary>
        /// Initializes this document.
        /// </summary>
        /// <param name="documentManager">The document manager which manages this document.</param>
        public void Initialize(IDocumentManager documentManager)
        {
            // Kept so RefreshContent can forward refresh requests to the manager.
            this.documentManager = documentManager;
        }

        /// <summary>
        /// Activates this document.
        /// </summary>
        public void Activate()
        {
        }

        /// <summary>
        /// Dectivates this document. 
        /// </summary>
        /// <returns><c>false</c> when deactivation is not allowed.</returns>
        public bool Deactivate()
        {
            // Both paths return true, so this document never blocks deactivation.
            try
            {
                return true;
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }

            return true;
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Designer code that binds the grid to the binding source with one band of three columns
        /// whose keys match columnDefinitions. It makes the grid read-only, since add, delete and
        /// update are off. It also allows row filtering, makes a cell click select the whole row
        /// and lets header clicks sort on several columns.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("SelectedEntity", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("fenladex_code");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("fenladex_name");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("fenladex_description");
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ultraGrid1 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.fenladexSelectedEntityBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fenladexSelectedEntityBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // ultraGrid1
            // 
            this.ultraGrid1.ContextMenuStrip = this.contextMenuStrip1;
            this.ultraGrid1.DataSource = this.fenladexSelectedEntityBindingSource;
            this.ultraGrid1.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Width = 100;
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn2.Width = 150;
            ultraGridColumn3.Header.VisiblePosition = 2;
            ultraGridColumn3.Width = 250;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3});
            this.ultraGrid1.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.ultraGrid1.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGrid1.DisplayLayout.MaxColScrollRegions = 1;
            this.ultraGrid1.DisplayLayout.MaxRowScrollRegions = 1;
            this.ultraGrid1.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.ultraGrid1.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGrid1.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.ultraGrid1.DisplayLayout.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.False;
            this.ultraGrid1.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGrid1.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.ultraGrid1.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ultraGrid1.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ultraGrid1.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ultraGrid1.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ultraGrid1.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ultraGrid1.DisplayLayout.UseFixedHeaders = true;
            this.ultraGrid1.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.ultraGrid1.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.ultraGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGrid1.Location = new System.Drawing.Point(0, 0);
            this.ultraGrid1.Name = "ultraGrid1";
            this.ultraGrid1.Size = new System.Drawing.Size(500, 300);
            this.ultraGrid1.TabIndex = 0;
            this.ultraGrid1.Text = "ultraGrid1";
            // 
            // fenladexSelectedEntityBindingSource
            // 
            this.fenladexSelectedEntityBindingSource.DataSource = typeof(SelectedEntity);
            // 
            // SelectedEntityList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Controls.Add(this.ultraGrid1);
            this.Name = "SelectedEntityList";
            this.Size = new System.Drawing.Size(500, 300);
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fenladexSelectedEntityBindingSource)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
