/*
 * Shows, in a grid, the column descriptions of one table fetched by table name, and lets the user
 * copy the grid or a query built from the copied text. A static constructor builds one
 * column-definition set that every instance shares, and the instance constructor applies it to the
 * grid. SetDataSource fetches rows and hands them to Bind, which puts them on the binding source
 * that feeds the grid. The grid's InitializeLayout handler then sets up per-column formatting and
 * the row selector. The two context-menu handlers share klmName, the text last read back from the
 * clipboard, so Copy Query can reuse what Copy captured.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Draritix.Data;
using Draritix.Producer.Data;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Represents the grid with information on a column.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
    public class DescribeColumn : UserControl
    {
        private ToolStrip toolStrip;
        /// <summary>
        /// Set by SetDataSource and read only by the Copy Query handler, so that menu uses the
        /// table name of the last fetch.
        /// </summary>
        private String queryTable = String.Empty;

        private FenladexColumnsRCollection fenladexColumnsRCollection;

        /// <summary>
        /// Static, so it is built once in the static constructor and shared by all instances rather
        /// than rebuilt per control.
        /// </summary>
        private static readonly ColumnDefinitionCollection columnDefinitions;

        private IContainer components;
        private BindingSource fenladexColumnsRBindingSource;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripMenuItem copyQueryToolStripMenuItem;
        private UltraGrid ultraGrid1;

        static DescribeColumn()
        {
            // The first five fields get extra arguments, including captions from
            // DataContext.Current.Translations; the rest pass only the field. Because this runs in
            // a static constructor, DataContext.Current must already be usable when the type is
            // first touched.
            columnDefinitions = new ColumnDefinitionCollection();

            columnDefinitions.Add(FenladexColumnsRFields.Current.column_id , null, DataContext.Current.Translations.fenladex_position   , null, 50   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.klm_name  , null, DataContext.Current.Translations.fenladex_column_name   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.klm_data_type  , null, DataContext.Current.Translations.fenladex_datatype   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.klm_nullable  , null, DataContext.Current.Translations.fenladex_optional   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.klm_max_length  , null, DataContext.Current.Translations.fenladex_maxlength   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.apn_code   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.klm_influences_insert_flag   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.klm_nk   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.klm_primary_key   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.klm_label_user_i18n   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.klm_definition   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.klm_example   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.klm_label_singular   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.klm_label_singular_ref   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.klm_label_plural   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.klm_label_plural_ref   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.klm_display_order   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.klm_display_control_name   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.klm_display_control_options   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.klm_conversion   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.klm_nk_flag   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.klm_precision   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.klm_scale   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.klm_sql_spec   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.klm_type_ws   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.klm_view_column_name   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.tbl_object_type   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.tbl_short   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.tbl_type   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.tbl_name  );
            columnDefinitions.Add(FenladexColumnsRFields.Current.tbl_definition   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.tbl_example   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.viw_code   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.viw_name   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.viw_label_plural   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.viw_label_plural_i18n   );
            columnDefinitions.Add(FenladexColumnsRFields.Current.viw_label_singular  );
            columnDefinitions.Add(FenladexColumnsRFields.Current.viw_label_singular_i18n  );
        }

        public DescribeColumn()
        {
            // Must come first, since ultraGrid1 is created inside InitializeComponent and is used
            // just below.
            InitializeComponent();

            // This tool strip is created only to be passed to SetAllowedKeys; it is not added to
            // this control's Controls here.
            toolStrip = new ToolStrip();
            toolStrip.Stretch = false;

            ultraGrid1.SetAllowedKeys(
                columnDefinitions,
                toolStrip,
                false,
                false
            );
        }

        public void SetDataSource(String queryTable)
        {
            try
            {
                // Stored before the fetch, so Copy Query uses this name even if the fetch below
                // throws.
                this.queryTable = queryTable;

                var fo = new FilterObject();
                // Matches the table name upper-cased, so "orders" and "ORDERS" select the same
                // rows. A null queryTable throws here, and the catch below rethrows it to the
                // caller.
                fo.Add(FenladexColumnsRFields.Current.tbl_name, CompareOperator.Equals, queryTable.ToUpper());

                    // Sorting by column_id lists columns by position, matching the first grid
                    // column.
                    fo.AddSort(FenladexColumnsRFields.Current.column_id);

                fenladexColumnsRCollection = DataContext.Current.FenladexColumnsRFactory.FetchMulti(fo,
                                                                                              false,
                                                                                              0,
                                                                                              false);

                // Bind only swaps the binding source's DataSource; the grid follows through its
                // binding to fenladexColumnsRBindingSource.
                Bind();
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        private void Bind()
        {
            try
            {
                // A null collection falls back to the collection type, as InitializeComponent
                // does, so the grid keeps its band schema but shows no rows.
                if (fenladexColumnsRCollection == null)
                {
                    fenladexColumnsRBindingSource.DataSource = typeof (FenladexColumnsRCollection);
                }
                else
                {
                    fenladexColumnsRBindingSource.DataSource = fenladexColumnsRCollection;
                }
            }
            catch (Exception ex)
            {
               // Errors are reported here and not thrown, so a failed bind leaves the previous
               // data source in place.
               UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        private void ultraGrid1_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // The column keys are looked up by name; a key missing from the band makes the indexer
            // throw and stops the rest of this setup.
            e.Layout.Bands[0].Columns["klm_influences_insert_flag"].Format = "n/a";
            e.Layout.Bands[0].Columns["klm_nk_flag"].Format = "n/a";
            e.Layout.Bands[0].Columns["tbl_object_type"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.EditButton;

            // Combines the allowed multi-cell operations: SetCellValue, Undo, RemoveRows, Fill,
            // Copy and Cut.
            e.Layout.Override.AllowMultiCellOperations =
                ((AllowMultiCellOperation) ((((((AllowMultiCellOperation.SetCellValue | AllowMultiCellOperation.Undo) |
                                              AllowMultiCellOperation.RemoveRows) | AllowMultiCellOperation.Fill) |
                                            AllowMultiCellOperation.Copy) | AllowMultiCellOperation.Cut)));
            // With CellSelect, a click selects cells, which is what CopyWithHeaders in the menu
            // handlers copies.
            e.Layout.Override.CellClickAction = CellClickAction.CellSelect;
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Alpha.UseAlphaLevel;
            e.Layout.Override.RowSelectorAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.RowSelectorAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.RowSelectorAppearance.FontData.Name = "Tahoma";
            e.Layout.Override.RowSelectorAppearance.FontData.SizeInPoints = 8F;

            // The row selector width below comes from the same RowNumberUIElement class set as the
            // creation filter, so both use one value.
            ultraGrid1.CreationFilter = new RowNumberUIElement();

            e.Layout.Override.RowSelectorWidth = RowNumberUIElement.DesiredWidth;
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // With no rows there is nothing to copy, so the clipboard and klmName stay as they
                // were.
                if (ultraGrid1.Rows.Count > 0)
                {
                    ultraGrid1.PerformAction(UltraGridAction.CopyWithHeaders);

                    // The copied text is read back and kept so Copy Query can reuse it without
                    // copying again.
                    klmName = Clipboard.GetText();
                }
            }
            catch (Exception ex)
            {
               UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Empty until a copy runs; once filled it is kept, so Copy Query skips its own copy and
        /// reuses this text until Copy overwrites it.
        /// </summary>
        private String klmName = String.Empty;

        private void copyQueryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                String copyText = String.Empty;

                if (ultraGrid1.Rows.Count > 0)
                {
                    // Only when nothing has been captured yet does Copy Query copy the selection
                    // itself.
                    if (String.IsNullOrEmpty(klmName))
                    {
                        ultraGrid1.PerformAction(UltraGridAction.CopyWithHeaders);

                        klmName = Clipboard.GetText();
                    }

                    String original = klmName;

                    // Splits on tabs and line breaks and drops empty pieces; for text
                    // "A\tB\r\n1\t2" the parts are A, B, 1, 2 and parts[0] is A. If the text
                    // yields no parts, parts[0] throws and the catch below reports it.
                    String[] parts = original.Split (new[] {'\t', '\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);

                    const string QUERY_FORMAT = "";

                    copyText = String.Format (QUERY_FORMAT,
                                              " = '",
                                              parts[0],
                                              "'\tand '' = '",
                                              queryTable);


                    // The text is lower-cased before it is put on the clipboard.
                    Clipboard.SetText(copyText.ToLower());
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
        protected override void Dispose(bool disposing)
        {
            // components owns the context menu and the binding source, both created with it in
            // InitializeComponent; the grid is a child control and is handled by base.Dispose.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// BeginInit/EndInit and SuspendLayout/ResumeLayout bracket the setup so the grid and
        /// binding source settle once at the end. The binding source starts typed to the collection
        /// so the grid can build its band before any data arrives, and InitializeLayout is wired
        /// here so ultraGrid1_InitializeLayout runs when the grid sets up its layout.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            contextMenuStrip1 = new ContextMenuStrip(components);
            copyToolStripMenuItem = new ToolStripMenuItem();
            copyQueryToolStripMenuItem = new ToolStripMenuItem();
            fenladexColumnsRBindingSource = new BindingSource(components);
            ultraGrid1 = new UltraGrid();
            contextMenuStrip1.SuspendLayout();
            ((ISupportInitialize) fenladexColumnsRBindingSource).BeginInit();
            ((ISupportInitialize) ultraGrid1).BeginInit();
            SuspendLayout();

            contextMenuStrip1.Items.AddRange(new ToolStripItem[] { copyToolStripMenuItem, copyQueryToolStripMenuItem });
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new Size(138, 48);

            copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            copyToolStripMenuItem.Size = new Size(137, 22);
            copyToolStripMenuItem.Text = "Copy";
            copyToolStripMenuItem.Click += copyToolStripMenuItem_Click;

            copyQueryToolStripMenuItem.Name = "copyQueryToolStripMenuItem";
            copyQueryToolStripMenuItem.Size = new Size(137, 22);
            copyQueryToolStripMenuItem.Text = "Copy Query";
            copyQueryToolStripMenuItem.Click += copyQueryToolStripMenuItem_Click;

            fenladexColumnsRBindingSource.DataSource = typeof (FenladexColumnsRCollection);

            ultraGrid1.ContextMenuStrip = contextMenuStrip1;
            ultraGrid1.DataSource = fenladexColumnsRBindingSource;
            ultraGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            ultraGrid1.Location = new Point(0, 0);
            ultraGrid1.Name = "ultraGrid1";
            ultraGrid1.Size = new Size(600, 400);
            ultraGrid1.TabIndex = 0;
            ultraGrid1.Text = "ultraGrid1";
            ultraGrid1.InitializeLayout += ultraGrid1_InitializeLayout;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(ultraGrid1);
            Name = "DescribeColumn";
            Size = new Size(600, 400);
            contextMenuStrip1.ResumeLayout(false);
            ((ISupportInitialize) fenladexColumnsRBindingSource).EndInit();
            ((ISupportInitialize) ultraGrid1).EndInit();
            ResumeLayout(false);
        }
    }
}
