/*
 * A user control that finds source records matching either an application code plus table code, or
 * a name, lists them by name and type, and shows the selected one's source code in an embedded SQL
 * editor. SetDataSource runs the query, collapses panels according to the result count, calls Bind
 * to fill the list, and then attaches the editor to the strips of an enclosing ToolStripContainer.
 * Selecting a row loads its source through the editor once and caches the text in the row's Tag as
 * a DisplayCache, so later selections of that row reuse the cached text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <inheritdoc />
    public class DescribeSources : UserControl
    {
        /// <summary>
        /// Result of the last SetDataSource query, read by Bind to build the rows.
        /// </summary>
        private FenladexSourcesRCollection fenladexSourcesRCollection;
        private Color defaultBackground;
        /// <summary>
        /// Remembered so its background can be reset when the selection becomes empty.
        /// </summary>
        private ListViewItem lastSelectedListItem;

        /// <inheritdoc />
        public DescribeSources()
        {
            InitializeComponent();
            // Captured after InitializeComponent so deselection can restore the list's original
            // background.
            defaultBackground = listView1.BackColor;
            listView1.SelectedIndexChanged += new EventHandler(ListView1_SelectedIndexChanged);
        }

        private void ListView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndexChanged also fires when the selection clears, which leaves the count at
            // zero and takes the else branch.
            if (listView1.SelectedItems.Count > 0)
            {
                DisplayCache displayCache = (DisplayCache)listView1.SelectedItems[0].Tag;
                // Both cells turn light gray to mark the row as visited.
                listView1.SelectedItems[0].SubItems[0].BackColor = listView1.SelectedItems[0].SubItems[1].BackColor = Color.LightGray;

                // Already loaded: the cached text is shown without asking the editor to fetch the
                // source again.
                if (displayCache.IsLoaded)
                {
                    sqlEditor.Text = (string)displayCache.Tag;
                }
                else
                {
                    // First visit: the editor fetches the source by name and type, its SourceCode
                    // is cached in a fresh DisplayCache, and the row turns green to show it is
                    // loaded.
                    sqlEditor.SetDataSource(listView1.SelectedItems[0].SubItems[0].Text, listView1.SelectedItems[0].SubItems[1].Text);
                    displayCache = new DisplayCache(sqlEditor.SourceCode);
                    displayCache.IsLoaded = true;
                    listView1.SelectedItems[0].Tag = displayCache;
                    listView1.SelectedItems[0].SubItems[0].ForeColor = listView1.SelectedItems[0].SubItems[1].ForeColor = Color.Green;
                }
                lastSelectedListItem = listView1.SelectedItems[0];
            }
            else
            {
                if (lastSelectedListItem != null)
                {
                    lastSelectedListItem.BackColor = defaultBackground;
                }
            }
        }

        /// <inheritdoc />
        public void SetDataSource(object fullEditor, string queryTable, bool isViewOrTable, string apn_code = null)
        {
            try
            {
                // With isViewOrTable true the filter matches lowercased apn_code and tbe_code, so
                // apn_code must be passed; otherwise it matches the uppercased name.
                FilterObject filter = new FilterObject();

                if (isViewOrTable)

                {
                    filter.Add(FenladexSourcesRFields.Current.apn_code, CompareOperator.Equals, apn_code.ToLower());
                    filter.Add(FenladexSourcesRFields.Current.tbe_code, CompareOperator.Equals, queryTable.ToLower());
                }

                else

                {
                    filter.Add(FenladexSourcesRFields.Current.name, CompareOperator.Equals, queryTable.ToUpper());
                }

                fenladexSourcesRCollection = DataContext.Current.FenladexSourcesRFactory.FetchMulti(filter, true, 0, true);

                // Both panels are shown again first, because a previous call may have collapsed
                // them.
                splitContainer1.Panel1Collapsed = false;
                splitContainer1.Panel2Collapsed = false;

                // Zero records collapse both panels, one record hides only the list and shows the
                // editor, and two or more show both.
                if (fenladexSourcesRCollection.Count <= 1)
                {
                    splitContainer1.Panel1Collapsed = true;
                }

                if (fenladexSourcesRCollection.Count == 0)

                {
                    splitContainer1.Panel2Collapsed = true;
                }

                else
                {
                    Bind();

                    // These new strips are fallbacks, used when no enclosing container or matching
                    // strip is found.
                    bool hideSaveButton = true;
                    bool confirmChanges = true;
                    MenuStrip menuStrip = new MenuStrip();
                    ToolStrip toolStrip = new ToolStrip();
                    StatusStrip statusStrip = new StatusStrip();

                    ToolStripContainer toolStripContainer = UtilityBase.Current.FindParentOrSelf<ToolStripContainer>(this);

                    if (toolStripContainer != null)
                    {
                        // Every ToolStrip or MenuStrip in the top panel overwrites the earlier
                        // match, so the last one wins; a MenuStrip also derives from ToolStrip and
                        // therefore matches the first test too.
                        foreach (Control control in toolStripContainer.TopToolStripPanel.Controls)
                        {
                            Control control_ = control as Control;
                            if (control_ is ToolStrip)
                            {
                                toolStrip = control_ as ToolStrip;
                            }
                            if (control_ is MenuStrip)
                            {
                                menuStrip = control_ as MenuStrip;
                            }
                        }
                        // Only the first StatusStrip in the bottom panel is taken, then the loop
                        // stops.
                        foreach (Control control in toolStripContainer.BottomToolStripPanel.Controls)
                        {
                            Control control_ = control as Control;
                            if (control_ is StatusStrip)
                            {
                                statusStrip = control_ as StatusStrip;
                                break;
                            }
                        }
                    }

                    // The editor starts with empty source; the text arrives when a row is
                    // selected.
                    sqlEditor.SetDataSource(String.Empty, hideSaveButton, confirmChanges, toolStrip, menuStrip, statusStrip, "");
                    // fullEditor must be a DraritixScintilla, or the cast throws an
                    // InvalidCastException.
                    sqlEditor.FullEditor = (DraritixScintilla)fullEditor;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void Bind()
        {
            try
            {
                if (fenladexSourcesRCollection != null)
                {
                    int counter = 0;

                    listView1.Columns.Add("name", DataContext.Current.Translations.fenladex_name);
                    listView1.Columns.Add("type", DataContext.Current.Translations.fenladex_type);

                    // Each row gets the name, the type and an unloaded DisplayCache; counter
                    // matches the index of the item just added.
                    foreach (FenladexSourcesREntity fenladexSourcesREntity in fenladexSourcesRCollection)
                    {
                        ListViewItem item = listView1.Items.Add(fenladexSourcesREntity.name);
                        item.SubItems.Add(fenladexSourcesREntity.type);
                        DisplayCache displayCache = new DisplayCache(null);
                        displayCache.IsLoaded = false;
                        listView1.Items[counter].Tag = displayCache;
                        counter++;
                    }
                    listView1.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
                    // The list pane is sized to fit both columns plus the splitter, for example
                    // 120 + 80 + 4 = 204 pixels.
                    splitContainer1.SplitterDistance = listView1.Columns["name"].Width + listView1.Columns["type"].Width + splitContainer1.SplitterWidth;
                }
            }
            catch (Exception ex)
            {
                // Errors while binding go to the shared handler instead of propagating to
                // SetDataSource.
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }
        /// <summary>
        /// Per-row cache of the loaded source text; Tag is fixed at construction, so loading
        /// replaces the whole instance rather than updating it.
        /// </summary>
        private class DisplayCache
        {
            private object tag;
            private bool isLoaded;

            public DisplayCache(object tag)
            {
                this.tag = tag;
            }

            public object Tag
            {
                get
                {
                    return tag;
                }
            }

            public bool IsLoaded
            {
                set
                {
                    isLoaded = value;
                }
                get
                {
                    return isLoaded;
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose call, not from a
            // finalizer.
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.sqlEditor = new Draritix.Producer.Windows.Forms.SqlEditor();
            this.listView1 = new System.Windows.Forms.ListView();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.listView1);
            this.splitContainer1.Panel1.Size = new System.Drawing.Size(100, 150);
            this.splitContainer1.SplitterDistance = 100;
            this.splitContainer1.TabIndex = 1;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.sqlEditor);
            this.splitContainer1.Panel1.Size = new System.Drawing.Size(200, 150);
            this.splitContainer1.TabIndex = 3;
            // 
            // listView1
            // 
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.Location = new System.Drawing.Point(0, 0);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(100, 150);
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.FullRowSelect = true;
            // 
            // sqlEditor
            // 
            this.sqlEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sqlEditor.Location = new System.Drawing.Point(0, 0);
            this.sqlEditor.Name = "sqlEditor";
            this.sqlEditor.Size = new System.Drawing.Size(200, 150);
            this.sqlEditor.TabIndex = 22;
            // 
            // DescribeSources
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "DescribeSources";
            this.Size = new System.Drawing.Size(300, 150);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private ListView listView1;
        private System.ComponentModel.IContainer components;

        private string queryTable = string.Empty;

        private SqlEditor sqlEditor;
        private SplitContainer splitContainer1;
    }
}
