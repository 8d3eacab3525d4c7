/*
 * A grid control lists changed-field records. For each row it shows the field's name, precision
 * and scale, looked up from the model's field list, plus the old and new values. A static
 * constructor builds the column definitions once, and three of them carry conversion callbacks
 * that read a static id-to-field dictionary. SetDataSource fills that dictionary, binds the rows,
 * and configures the grid with those columns and the document toolbar. Initialize, Activate and
 * Deactivate let a document manager host the control: Initialize creates the toolbar, and the
 * other two add it to or remove it from the manager's panel.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Control;
using Draritix.Producer.Control.Properties;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Controls providing fields editing functionality.
    /// </summary>
	public class ChangedFieldList 
        : 
        AdvancedControl
        ,
        IDocument
    {
        /// <summary>
        /// Column definitions shared by every instance. They are built once by the static
        /// constructor and handed to the grid's Configure call in SetDataSource.
        /// </summary>
        private static readonly DisplayColumnDefinitionCollection ItgGridDefaultColumns = new DisplayColumnDefinitionCollection();
        static ChangedFieldList()
        {
            // The owner and execution options created here are reused by all five column
            // definitions.
            var ownerContextColumn = GlobalState.ForConstructor("ChangedFieldList");
            var execOptionsContextColumn = ProducerExecutionOptions.GetExecutionOptions(ownerContextColumn, null, null, false, ".cctor");

            // The fid_id column shows the field name. In the EditorToOwner direction the row's
            // fid_id is looked up in fields_by_id and its fid_name is returned, while
            // EditorToDisplay passes the value through unchanged.
            ItgGridDefaultColumns.Add(ownerContextColumn, execOptionsContextColumn, null, "fid_id", "{res:fenladex_field}", null, 200, customDataFilter: (sender, args) =>
            {
                try
                {
                    // If Context is not a grid cell, the as-cast yields null and the Row access
                    // throws, which lands in the catch below.
                    iea_changed_fields_v entity = (args.Context as UltraGridCell).Row.ListObject as iea_changed_fields_v;

                    if (entity != null)
                    {
                        switch (args.Direction)
                        {
                            case ConversionDirection.EditorToDisplay:
                                // The display direction returns the stored value unchanged, marked
                                // as handled.
                                args.Handled = true;
                                return args.Value;

                            case ConversionDirection.EditorToOwner:
                                args.Handled = true;
                                // A missing key, or a dictionary not yet created by SetDataSource,
                                // throws here. The catch reports it and the callback falls through
                                // to the unhandled null result.
                                return fields_by_id[entity.fid_id].fid_name;
                        }
                    }
                }
                catch (Exception exception2)
                {
                    ApplicationErrorHelper.HandleUnexpectedException(args.Owner, args.ExecutionOptions, null, exception2);
                }

                // Reached for any other direction, for rows that are not iea_changed_fields_v, and
                // after a reported exception. The value is then marked as not converted.
                args.Handled = false;
                return null;
            });
            
            // This column is bound to cfd_id but shows the precision of the row's field, found
            // through fid_id rather than cfd_id. For example, a row with fid_id 7 shows
            // fields_by_id[7].fid_precision as text.
            ItgGridDefaultColumns.Add(ownerContextColumn, execOptionsContextColumn, null, "cfd_id", "{res:fenladex_precision}", null, 100,
                                      customDataFilter: (sender, args) =>
                                    {
                                        try
                                        {
                                            iea_changed_fields_v entity = (args.Context as UltraGridCell).Row.ListObject as iea_changed_fields_v;
                                            if (entity != null)
                                            {
                                                switch (args.Direction)
                                                {
                                                    case ConversionDirection.EditorToDisplay:
                                                        args.Handled = true;
                                                        return args.Value;

                                                    case ConversionDirection.EditorToOwner:
                                                        args.Handled = true;
                                                        return Convert.ToString(fields_by_id[entity.fid_id].fid_precision);
                                                }
                                            }
                                        }
                                        catch (Exception exception3)
                                        {
                                            ApplicationErrorHelper.HandleUnexpectedException(args.Owner, args.ExecutionOptions, null, exception3);
                                        }

                                        args.Handled = false;
                                        return null;
                                    });

            // Likewise bound to pce_id, but it shows the scale of the field found by the row's
            // fid_id, converted to a string.
            ItgGridDefaultColumns.Add(ownerContextColumn, execOptionsContextColumn, null, "pce_id", "{res:fenladex_scale}", null, 100,
                                      customDataFilter: (sender, args) =>
                                      {
                                          try
                                          {
                                              iea_changed_fields_v entity = (args.Context as UltraGridCell).Row.ListObject as iea_changed_fields_v;
                                              if (entity != null)
                                              {
                                                  switch (args.Direction)
                                                  {
                                                      case ConversionDirection.EditorToDisplay:
                                                          args.Handled = true;
                                                          return args.Value;

                                                      case ConversionDirection.EditorToOwner:
                                                          args.Handled = true;
                                                          return Convert.ToString(fields_by_id[entity.fid_id].fid_scale);
                                                  }
                                              }
                                          }
                                          catch (Exception exception3)
                                          {
                                              ApplicationErrorHelper.HandleUnexpectedException(args.Owner, args.ExecutionOptions, null, exception3);
                                          }

                                          args.Handled = false;
                                          return null;
                                      });

            // The old and new value columns have no conversion callback, so they show the bound
            // values as they are.
            ItgGridDefaultColumns.Add(ownerContextColumn, execOptionsContextColumn, null, "cfd_old_value", "{res:fenladex_old_value}", null, 300);
            ItgGridDefaultColumns.Add(ownerContextColumn, execOptionsContextColumn, null, "cfd_new_value", "{res:fenladex_new_value}", null, 300);
        }

        /// <summary>
        /// Exceptions from building the designer layout are reported rather than propagating out of
        /// the constructor.
        /// </summary>
        public ChangedFieldList()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception exception1)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception1);
            }
        }

        /// <summary>
        /// This is static, so all instances share it. Each SetDataSource call replaces it, and the
        /// column callbacks of every grid then read the most recent one.
        /// </summary>
        private static Dictionary<Int64, iea_fields_v> fields_by_id;

        #region Provisioning control and linked data

        /// <summary>
        /// Stores the database settings and changed rows before delegating, because the private
        /// overload reads both from fields.
        /// </summary>
        public void SetDataSource(GlobalState owner, ExecutionOptions executionOptions, iea_database_v settings, List<iea_changed_fields_v> changedFields)
        {
            try
            {
                this.settings = settings;
                this.changedFields = changedFields;

                SetDataSource(owner, executionOptions);
            }
            catch (Exception exception1)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception1);
            }
        }

        /// <summary>
        /// Loads the fields of the model and binds the changed fields to the grid.
        /// </summary>
        /// <param name="owner">The parent owner for tracing and timing.</param>
        /// <param name="executionOptions">The execution options instance for the executing statement.</param>
        private void SetDataSource(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                // A fresh dictionary on each call drops the fields of any previously loaded model.
                fields_by_id = new Dictionary<Int64, iea_fields_v>();
                foreach (var field in ModelRepository.GetFields(owner, executionOptions, settings))
                {
                    // Keys are field ids, matching what the column callbacks index with each row's
                    // fid_id.
                    fields_by_id.AddSafe(owner, executionOptions, field.fid_id, field);
                }

                // A null list is replaced by an empty one, so the grid still binds to the right
                // row type and simply shows no rows.
                if (changedFields != null)
                {
                    ItgGridBindingSource.DataSource = changedFields;
                }
                else
                {
                    ItgGridBindingSource.DataSource = new List<iea_changed_fields_v>();
                }

                // toolStrip is assigned only in Initialize, so Initialize must run before this
                // call for the grid to receive the toolbar.
                ultraGrid1.Configure(owner, executionOptions, this, ItgGridDefaultColumns, toolStrip, false, true);
            }
            catch (Exception exception1)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception1);
            }
        }

        #endregion

        #region IDocument Members

        /// <summary>
        /// Set by Initialize. Activate and Deactivate do nothing until both it and toolStrip are
        /// present.
        /// </summary>
        IDocumentManager manager;
        private ToolStrip toolStrip;

        public void Activate()
        {
            try
            {
                if (this.manager != null && this.toolStrip != null)
                {
                    // Places this document's toolbar in the manager's shared panel while the
                    // document is active.
                    manager.DefaultToolStripPanel.Controls.Add(toolStrip);
                }
            }
            catch (Exception exception1)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception1);
            }
        }

        /// <summary>
        /// Returns true after removing the toolbar, or when there is nothing to remove. It returns
        /// false only if an exception was reported.
        /// </summary>
        public bool Deactivate()
        {
            try
            {
                if (this.manager != null && this.toolStrip != null)
                {
                    this.manager.DefaultToolStripPanel.Controls.Remove(this.toolStrip);
                }
                return true;
            }
            catch (Exception exception1)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception1);
            }
            return false;
        }

        public void Initialize(IDocumentManager documentManager)
        {
            try
            {
                this.manager = documentManager;
                // Each call builds a new toolbar that holds only a translated caption label.
                toolStrip = new ToolStrip();
                toolStrip.Items.Add(new ToolStripLabel(DataContext.Current.Translations.fenladex_changed_fields));
            }
            catch (Exception exception1)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception1);
            }
        }

        #endregion

        /// <summary>
        /// Assigned by the public SetDataSource and read by the private overload when loading
        /// fields and binding rows.
        /// </summary>
        iea_database_v settings;
        List<iea_changed_fields_v> changedFields;

        #region Windows Form Designer generated code

        /// <summary>
        /// The column visible positions put fid_id first, then cfd_id, pce_id, the old value and
        /// the new value. This is the same order in which the static constructor adds its column
        /// definitions.
        /// </summary>
        private void InitializeComponent()
        {
            UltraGridBand band0 = new UltraGridBand("iea_changed_fields_v", -1);
            UltraGridColumn cfd_id = new UltraGridColumn("cfd_id");
            UltraGridColumn fid_id = new UltraGridColumn("fid_id");
            UltraGridColumn pce_id = new UltraGridColumn("pce_id");
            UltraGridColumn cfd_old_value = new UltraGridColumn("cfd_old_value");
            UltraGridColumn cfd_new_value = new UltraGridColumn("cfd_new_value");
            this.ultraGrid1 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ItgGridBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ItgGridBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraGrid1
            // 
            this.ultraGrid1.DataSource = this.ItgGridBindingSource;

            cfd_id.Header.VisiblePosition = 1;
            fid_id.Header.VisiblePosition = 0;
            pce_id.Header.VisiblePosition = 2;
            cfd_old_value.Header.VisiblePosition = 3;
            cfd_new_value.Header.VisiblePosition = 4;

            band0.Columns.AddRange(new object[] {
            cfd_id,
            fid_id,
            pce_id,
            cfd_old_value,
            cfd_new_value});
            this.ultraGrid1.DisplayLayout.BandsSerializer.Add(band0);
            this.ultraGrid1.DisplayLayout.Override.AllowRowFiltering = DefaultableBoolean.True;
            this.ultraGrid1.DisplayLayout.Override.AllowRowSummaries = AllowRowSummaries.True;
            this.ultraGrid1.DisplayLayout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.ColumnChooserButton;
            this.ultraGrid1.DisplayLayout.Override.RowSelectors = DefaultableBoolean.True;
            this.ultraGrid1.DisplayLayout.UseFixedHeaders = true;
            this.ultraGrid1.Dock = DockStyle.Fill;
            this.ultraGrid1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraGrid1.Location = new System.Drawing.Point(0, 0);
            this.ultraGrid1.Name = "ultraGrid1";
            this.ultraGrid1.Size = new System.Drawing.Size(700, 650);
            this.ultraGrid1.TabIndex = 0;
            this.ultraGrid1.Text = "ultraGrid1";
            // 
            // ItgGridBindingSource
            // 
            this.ItgGridBindingSource.DataSource = typeof(iea_changed_fields_v);
            // 
            // ChangedFieldList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.ultraGrid1);
            this.Name = "ChangedFieldList";
            this.Size = new System.Drawing.Size(700, 650);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ItgGridBindingSource)).EndInit();
            this.ResumeLayout(false);
        }

        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid1;
        /// <summary>
        /// Its design-time DataSource is the row type; SetDataSource replaces it with the actual
        /// list.
        /// </summary>
        private System.Windows.Forms.BindingSource ItgGridBindingSource;

        #endregion
    }
}
