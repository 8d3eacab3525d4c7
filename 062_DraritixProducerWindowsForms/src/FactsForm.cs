/*
 * Shows the rows of a SQL query in an Infragistics grid and reads them from the back-end in
 * batches rather than all at once. SetDataSource with a query opens a pull enumerator over the
 * yielded result, reads a first batch into FactResults and binds the grid. The grid's data source
 * then asks for each cell through CellDataRequested, which reads further batches when a row past
 * the end of what was read is requested. The fields more, fetching and resultRowEnumerator are
 * shared by these paths. Sorting, filtering and the result-set callback handed to the grid read
 * every remaining row first, and column helpers report or set which grid columns are shown or
 * sorted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Windows.Forms.Properties;
using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Draritix.Producer.Data;
using System.Diagnostics;

namespace Draritix.Producer.Windows.Forms
    {
    /// <summary>
    /// Allows the user to view query results, possibly exporting them to different file formats.
    /// Rows are retrieved incrementally as the user scrolls.
    /// </summary>
    public class
        FactsForm:
            AdvancedForm
        {
        /// <summary>
        /// Object name to indicate in exports.
        /// </summary>
        public string ObjectName { get; private set; }

        /// <summary>
        /// Follows the WinForms ShouldSerialize naming pattern, so returning false keeps ObjectName
        /// out of designer-generated code.
        /// </summary>
        public bool
            ShouldSerializeObjectName()
            {
            return false;
            }

        /// <summary>
        /// Maximum number of rows to retrieve, such as for scripted retrieval.
        /// </summary>
        public long MaximumRowsToRetrieve { get; private set; }

        /// <summary>
        /// Same pattern as for ObjectName: MaximumRowsToRetrieve is never written into
        /// designer-generated code.
        /// </summary>
        public bool
            ShouldSerializeMaximumRowsToRetrieve()
            {
            return false;
            }

        /// <summary>
        /// Column name to index.
        /// </summary>
        private Dictionary<string, int>
            columnNumberByName =
                new Dictionary<string, int>();

        /// <summary>
        /// Not read in this class; SetDataSource() declares a local of the same name and passes
        /// null to Configure instead.
        /// </summary>
        private DisplayColumnDefinitionCollection
            columns =
                new DisplayColumnDefinitionCollection();

        /// <summary>
        /// The results of the query.
        /// Not persisted.
        /// </summary>
        public ResultSet
            FactResults;

        /// <summary>
        /// Set to false in the constructor and tested in SetDataSource() to decide whether the grid
        /// is configured through Configure.
        /// </summary>
        private bool columnsInitialized;

        /// <summary>
        /// Minimum number of rows to retrieve when the first batch is read. Additional rows are read as the grid scrolls.
        /// </summary>
        private const long
            InitialRowCount =
                100L;

        /// <summary>When the user scrolls to within this many rows of the end of the data read so far, more rows are read.</summary>
        private const long
            ScrollFetchThreshold =
                500L;

        /// <summary>Number of rows that are fetched at a time as the user scrolls or requests more rows.</summary>
        private const long
            MaximumRowsPerRead =
                100L;

        /// <summary>Number of additional rows to display past the rows read so far while more may follow.</summary>
        private const long
            VirtualRowSlack =
                50L;

        /// <summary>Pull enumerator over the parallel row supplier of the result set; null when the result set was not fetched via the query path or everything has been read.</summary>
        private IEnumerator<ISparseArray>
            resultRowEnumerator;

        /// <summary>True while the back-end is able to deliver further rows.</summary>
        private bool
            more;

        /// <summary>Re-entrancy guard for the paging code.</summary>
        private bool
            fetching;

        /// <summary>
        /// Builds the controls. A three-column table (20, 10 and 70 percent) holds the label and
        /// number box in its top row, and the grid spans all three columns in the bottom row. The
        /// grid is bound to factsDataSource, which supplies cell values on demand through
        /// CellDataRequested, so the grid holds no copy of the rows. The menu texts set here are
        /// placeholders that the constructor replaces with translations. Sizes and positions are
        /// the designer's defaults and are changed again by the constructor and by docking.
        /// </summary>
        private void
            InitializeComponent()
            {
            this.components =
                new System.ComponentModel.Container();
            this.toolStripContainer =
                new ToolStripContainer();
            this.statusStrip =
                new System.Windows.Forms.StatusStrip();
            this.tableLayoutPanel =
                new System.Windows.Forms.TableLayoutPanel();
            this.maxRowsLabel =
                new AdvancedLabel();
            this.maxRowsNumericUpDown =
                new System.Windows.Forms.NumericUpDown();
            this.factsGrid =
                new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.factsDataSource =
                new Infragistics.Win.UltraWinDataSource.UltraDataSource(
                    this.components);
            this.menuStrip =
                new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem =
                new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem =
                new System.Windows.Forms.ToolStripMenuItem();
            this.okToolStripMenuItem =
                new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip =
                new System.Windows.Forms.ToolStrip();
            this.toolStripContainer.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this
                    .maxRowsNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.factsGrid)).
            BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.factsDataSource))
            .BeginInit();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            //
            // toolStripContainer.BottomToolStripPanel
            //
            this.toolStripContainer.BottomToolStripPanel.Controls.
            Add(this.statusStrip);
            //
            // toolStripContainer.ContentPanel
            //
            this.toolStripContainer.ContentPanel.Controls.
            Add(this.tableLayoutPanel);
            this.toolStripContainer.ContentPanel.Size =
                new System.Drawing.Size(784, 252);
            this.toolStripContainer.Dock =
                System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer.Location =
                new System.Drawing.Point(0, 0);
            this.toolStripContainer.Name =
                "toolStripContainer";
            this.toolStripContainer.Size =
                new System.Drawing.Size(784, 323);
            this.toolStripContainer.TabIndex =
                0;
            this.toolStripContainer.Text =
                "toolStripContainer";
            //
            // toolStripContainer.TopToolStripPanel
            //
            this.toolStripContainer.TopToolStripPanel.Controls.
            Add(this.menuStrip);
            this.toolStripContainer.TopToolStripPanel.
            Controls.Add(this.toolStrip);
            //
            // statusStrip
            //
            this.statusStrip.Dock =
                System.Windows.Forms.DockStyle.None;
            this.statusStrip.Location =
                new System.Drawing.Point(0, 0);
            this.statusStrip.Name =
                "statusStrip";
            this.statusStrip.Size =
                new System.Drawing.Size(784, 22);
            this.statusStrip.TabIndex =
                0;
            //
            // tableLayoutPanel
            //
            this.tableLayoutPanel.AutoScroll =
                true;
            this.tableLayoutPanel.ColumnCount =
                3;
            this.tableLayoutPanel.ColumnStyles.
            Add(new System.Windows.Forms.
                ColumnStyle(System.Windows.Forms.SizeType.Percent,
                20F));
            this.tableLayoutPanel.ColumnStyles.
            Add(new System.Windows.Forms.
                ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel.ColumnStyles.
            Add(new System.Windows.Forms.
                ColumnStyle(System.Windows.Forms.SizeType.Percent,
                70F));
            this.tableLayoutPanel.Controls.Add(this.maxRowsLabel, 0, 0);
            this.tableLayoutPanel.Controls.
            Add(this.maxRowsNumericUpDown, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.factsGrid, 0, 1);
            this.tableLayoutPanel.Dock =
                System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location =
                new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Name =
                "tableLayoutPanel";
            this.tableLayoutPanel.RowCount =
                2;
            this.tableLayoutPanel.RowStyles.
            Add(new System.Windows.Forms.
                RowStyle(System.Windows.Forms.SizeType.Percent, 5F));
            this.tableLayoutPanel.RowStyles.
            Add(new System.Windows.Forms.
                RowStyle(System.Windows.Forms.SizeType.Percent, 90F));
            this.tableLayoutPanel.Size =
                new System.Drawing.Size(784, 252);
            this.tableLayoutPanel.TabIndex = 0;
            //
            // maxRowsLabel
            //
            this.maxRowsLabel.Location =
                new System.Drawing.Point(3, 0);
            this.maxRowsLabel.Name =
                "maxRowsLabel";
            this.maxRowsLabel.Size =
                new System.Drawing.Size(100, 13);
            this.maxRowsLabel.TabIndex =
                0;
            //
            // maxRowsNumericUpDown
            //
            this.maxRowsNumericUpDown.Location =
                new System.Drawing.Point(159, 3);
            this.maxRowsNumericUpDown.Name =
                "maxRowsNumericUpDown";
            this.maxRowsNumericUpDown.Size =
                new System.Drawing.Size(72, 20);
            this.maxRowsNumericUpDown.TabIndex =
                1;
            this.maxRowsNumericUpDown.ValueChanged +=
                new System.
                        EventHandler(this.maxRowsNumericUpDown_ValueChanged);
            this.maxRowsNumericUpDown.KeyPress +=
                new System.
                        Windows.
                        Forms.
                        KeyPressEventHandler(this.maxRowsNumericUpDown_KeyPress
                    );
            //
            // factsGrid
            //
            this.tableLayoutPanel.SetColumnSpan(this.factsGrid, 3);
            this.factsGrid.DataMember =
                "Band 0";
            this.factsGrid.DataSource =
                this.factsDataSource;
            this.factsGrid.DisplayLayout.CaptionVisible =
                DefaultableBoolean.False;
            this.factsGrid.DisplayLayout.Override.AllowAddNew =
                AllowAddNew.Yes;
            this.factsGrid.DisplayLayout.Override.AllowColSizing =
                AllowColSizing.Free;
            this.factsGrid.DisplayLayout.Override.AllowDelete =
                DefaultableBoolean.False;
            this.factsGrid.DisplayLayout.Override.AllowRowFiltering =
                DefaultableBoolean.True;
            this.factsGrid.DisplayLayout.Override.AllowRowSummaries =
                AllowRowSummaries.False;
            this.factsGrid.DisplayLayout.Override.AllowUpdate =
                DefaultableBoolean.False;
            this.factsGrid.DisplayLayout.Override.CellClickAction =
                CellClickAction.RowSelect;
            this.factsGrid.DisplayLayout.Override.CellMultiLine =
                DefaultableBoolean.True;
            this.factsGrid.DisplayLayout.Override.HeaderClickAction =
                HeaderClickAction.SortMulti;
            this.factsGrid.DisplayLayout.Override.
            RowSelectorHeaderStyle =
                RowSelectorHeaderStyle.ColumnChooserButton;
            this.factsGrid.DisplayLayout.Override.RowSelectors =
                DefaultableBoolean.True;
            this.factsGrid.DisplayLayout.Override.SelectTypeCell =
                SelectType.Extended;
            this.factsGrid.DisplayLayout.Override.SelectTypeCol =
                SelectType.Extended;
            this.factsGrid.DisplayLayout.Override.SelectTypeRow =
                SelectType.Extended;
            this.factsGrid.DisplayLayout.UseFixedHeaders =
                true;
            this.factsGrid.DisplayLayout.ViewStyle =
                ViewStyle.SingleBand;
            this.factsGrid.DisplayLayout.ViewStyleBand =
                ViewStyleBand.OutlookGroupBy;
            this.factsGrid.Dock =
                System.Windows.Forms.DockStyle.Fill;
            this.factsGrid.Location =
                new System.Drawing.Point(3, 16);
            this.factsGrid.Name =
                "factsGrid";
            this.factsGrid.Size =
                new System.Drawing.Size(778, 233);
            this.factsGrid.TabIndex =
                5;
            this.factsGrid.Text =
                "factsGrid";
            //
            // factsDataSource
            //
            this.factsDataSource.AllowAdd =
                false;
            this.factsDataSource.AllowDelete =
                false;
            this.factsDataSource.CellDataRequested +=
                new Infragistics.
                        Win.UltraWinDataSource.CellDataRequestedEventHandler
                    (this.factsDataSource_CellDataRequested);
            //
            // menuStrip
            //
            this.menuStrip.Dock =
                System.Windows.Forms.DockStyle.None;
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
                {
                this.fileToolStripMenuItem
                    , this.okToolStripMenuItem});
            this.menuStrip.Location =
                new System.Drawing.Point(0, 0);
            this.menuStrip.Name =
                "menuStrip";
            this.menuStrip.Size =
                new System.Drawing.Size(784, 24);
            this.menuStrip.TabIndex =
                1;
            this.menuStrip.Text =
                "menuStrip";
            //
            // fileToolStripMenuItem
            //
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.
                    Windows.Forms.ToolStripItem[]
                    {
                this.exitToolStripMenuItem
                    });
            this.fileToolStripMenuItem.Name =
                "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size =
                new System.Drawing.Size(67, 20);
            this.fileToolStripMenuItem.Text =
                "<<file>>";
            //
            // exitToolStripMenuItem
            //
            this.exitToolStripMenuItem.Name =
                "exitToolStripMenuItem";
            this.exitToolStripMenuItem.ShortcutKeys = ((System.
                                Windows.
                                Forms.
                                Keys)((System.Windows.Forms.Keys.Alt | System.
                                     Windows.
                                     Forms.
                                     Keys.
                                     F4)));
            this.exitToolStripMenuItem.Size =
                new System.Drawing.Size(166, 22);
            this.exitToolStripMenuItem.Text =
                "<<exit>>";
            this.exitToolStripMenuItem.Click +=
                (this.OnExitClick);
            //
            // okToolStripMenuItem
            //
            this.okToolStripMenuItem.Alignment =
                System.Windows.Forms.ToolStripItemAlignment.Right;
            this.okToolStripMenuItem.Image =
                Resources.save_16;
            this.okToolStripMenuItem.Name =
                "okToolStripMenuItem";
            this.okToolStripMenuItem.Size =
                new System.Drawing.Size(106, 20);
            this.okToolStripMenuItem.Text =
                "{res:fenladex_ok}";
            this.okToolStripMenuItem.TextAlign =
                System.Drawing.ContentAlignment.BottomLeft;
            this.okToolStripMenuItem.Click +=
                (this.OnOkClick);
            //
            // toolStrip
            //
            this.toolStrip.Dock =
                System.Windows.Forms.DockStyle.None;
            this.toolStrip.Location =
                new System.Drawing.Point(3, 24);
            this.toolStrip.Name =
                "toolStrip";
            this.toolStrip.Size =
                new System.Drawing.Size(111, 25);
            this.toolStrip.TabIndex =
                0;
            //
            // FactsForm
            //
            this.AutoScaleDimensions =
                new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode =
                System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize =
                new System.Drawing.Size(784, 323);
            this.Controls.Add(this.toolStripContainer);
            this.MainMenuStrip =
                this.menuStrip;
            this.Name =
                "FactsForm";
            this.toolStripContainer.BottomToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.BottomToolStripPanel.
            PerformLayout();
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.PerformLayout();
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            this.tableLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.
                    maxRowsNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.factsGrid)).
            EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.factsDataSource))
            .EndInit();
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="FactsForm"/> class.
        /// </summary>
        /// <param name="parentOwner">The owner context.</param>
        /// <param name="executionOptions">The execution options to use.</param>
        public
            FactsForm(GlobalState parentOwner, ExecutionOptions executionOptions, bool showOkButton = false): base(
                parentOwner,
                executionOptions)
            {
            // Any failure is reported through the application error handler and not rethrown, so a
            // form can still be returned even if only part of this setup ran.
            try
                {
                // Must run first, because every later line here sets properties on controls that
                // it creates.
                InitializeComponent();

                Icon =
                    WindowsUIHelper.
                    GetApplicationVariantIcon(owner, executionOptions);
                // The window title combines the owner and execution options with the translated
                // form name.
                Text =
                    GenericUIHelper.
                    FormatWindowTitle
                        (owner, executionOptions,
                        DataContext.Current.Translations.fenladex_facts_form);
                fileToolStripMenuItem.Text =
                    DataContext.Current.Translations.fenladex_file;
                exitToolStripMenuItem.Text =
                    DataContext.Current.Translations.fenladex_exit;
                okToolStripMenuItem.Text =
                    DataContext.Current.Translations.fenladex_ok;
                // The OK menu item is hidden unless the caller asks for it. Only that item sets
                // DialogResult.OK, so callers that never show it cannot get that result from this
                // form.
                okToolStripMenuItem.Visible =
                    showOkButton;
                maxRowsLabel.Text =
                    DataContext.Current.Translations.fenladex_maximum_number_rows;
                maxRowsLabel.Width =
                    200;
                maxRowsNumericUpDown.Width =
                    200;
                // Before the grid sorts or filters, these handlers read every remaining row, so
                // the operation covers the whole result rather than only the rows fetched so far.
                factsGrid.BeforeSortChange +=
                    this.
                            factsGrid_BeforeSortChange;
                factsGrid.BeforeRowFilterChanged +=
                    this.
                            factsGrid_BeforeRowFilterChanged;

                // Fixed minimum size of 700 by 700 pixels, larger than the designer's 784 by 323
                // client height, so the grid area cannot shrink below a usable height.
                MinimumSize =
                    new Size(700, 700);
                AutoScroll =
                    true;
                this.AutoScrollMinSize =
                    new Size(2, 2);

                columnsInitialized =
                    false;
                }
            catch (Exception ex)
                {
                // Reports the error instead of throwing, so a failing constructor shows an error
                // but does not abort the caller.
                ApplicationErrorHelper.
                HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    ex);
                }
            }

        /// <summary>
        /// Sets the data source.
        /// </summary>
        /// <param name="owner">The owner context.</param>
        /// <param name="executionOptions">The execution options to use.</param>
        /// <param name="sqlQuery">The SQL query to execute.</param>
        /// <param name="parameters">Positional parameters to be used with the query.</param>
        /// <param name="objectName">Object/BB name to indicate in exports (only use ASCI7 characters).</param>
        public void
            SetDataSource(
                GlobalState owner,
                ExecutionOptions executionOptions,
                string sqlQuery,
                ParameterList parameters,
                string objectName)
            {
            // Times the query start and the first batch read for the trace message that follows.
            Stopwatch
                stopwatch =
                        Stopwatch.
                        StartNew();

            // Releases any enumerator from an earlier query on this form before a new one replaces
            // it. Without this, loading a second query would leave the first back-end reader open.
            CloseFactEnumerator();

            ConnectionManager
                connectionManager =
                        DataContext.
                        Current.
                        GetConnectionManager(owner, executionOptions);

            // Logs only the query length and parameter count, not the SQL text or the parameter
            // values.
            DraritixTrace.
                WriteLine(
                    owner,
                    executionOptions,
                    $"Show facts: start query of {sqlQuery?.Length ?? 0:N0} characters with {parameters?.Count ?? 0:N0} parameters on object '{objectName}'.",
                    "itgenffm006");

            // Runs the query in yielding mode. No rows are read here; they are pulled later
            // through the enumerator built below.
            YieldedResultSet
                vanilla =
                    connectionManager.
                    PassthroughSqlActionTableYield(owner, executionOptions,
                                                   sqlQuery,
                                                   parameters,
                                                   null, null);

            // A null yielded result is passed on as a null result set. The overload for a ready
            // result set turns that into the "action table cannot be null" error and reports it,
            // so the grid is not rebound.
            if (vanilla == null)
                {
                SetDataSource(owner, executionOptions, null, objectName);

                // Returns so that no enumerator or ResultSet is built for a query that produced
                // nothing.
                return;
                }

            // Pull rows lazily through the parallel row supplier instead of letting the adapter
            // fill an in-memory list; the first batch is read now and the rest
            // as the user scrolls (and updates the row count accordingly).
            resultRowEnumerator =
                vanilla.
                    SelectManyParallel(owner, executionOptions, null,
                                       YieldedResultSet.
                                       Shuffle,
                                       "SetDataSource",
                                       (int)MaximumRowsPerRead,
                                       (int)ScrollFetchThreshold).
                    GetEnumerator();

            // The ResultSet starts with an empty row list that has room for one batch of 100 rows.
            // It keeps the fields and audit information of the yielded result, and FetchMoreRows
            // appends rows to its Data list as they are read.
            ResultSet
                fullResultSet =
                    new
                        ResultSet(owner, executionOptions, connectionManager,
                                  "itgenffm007",
                                  QueryTreeType.Select,
                                  vanilla.Fields,
                                  new
                                      List<ISparseArray>(
                                          (int)MaximumRowsPerRead),
                                  vanilla
                                      .AuditInformation);

            // Must be set before FetchMoreRows, which stops and returns false while FactResults is
            // null.
            FactResults =
                fullResultSet;

            // Reads up to 100 rows. With 40 rows in the result, the enumerator ends early and is
            // closed, so more is false. With 100 or more rows, all 100 iterations succeed and more
            // is true, even when exactly 100 exist; the next fetch then finds the end.
            more =
                FetchMoreRows(InitialRowCount);

            DraritixTrace.
                WriteLine(
                    owner,
                    executionOptions,
                    more
                        ? $"Show facts: read the first {fullResultSet.Data.Count:N0} rows in {stopwatch.ElapsedMilliseconds:N0} ms; more may follow as the grid scrolls."
                        : $"Show facts: read all {fullResultSet.Data.Count:N0} rows in {stopwatch.ElapsedMilliseconds:N0} ms; nothing more to fetch.",
                    "itgenffm008",
                    quantity:
                    fullResultSet.Data.Count,
                    durationMs:
                    (int)stopwatch.ElapsedMilliseconds);

            // Binds the grid through the ready-result-set overload, which also stores ObjectName
            // and sizes the grid's row count from the rows read and the more flag.
            SetDataSource(owner, executionOptions, fullResultSet, objectName);
            }

        /// <summary>
        /// Reads up to <paramref name="minimumRows"/> more rows from the back-end into the result set.
        /// </summary>
        /// <param name="minimumRows">Minimum number of rows to read now.</param>
        private bool
            FetchMoreRows(long minimumRows)
            {
            // A nested call while a read is under way reads nothing and returns the current more
            // flag. The outer loop is still adding rows and will set more when it finishes.
            if (fetching)
                {
                // Re-entrant request from the grid while reading; the active read will satisfy it.
                return more;
                }

            fetching =
                true;

            try
                {
                // Each iteration moves the enumerator one step and stores one row. The loop ends
                // after minimumRows rows, or earlier when the enumerator ends. With 0 nothing is
                // read and true is returned; with long.MaxValue it runs until the enumerator ends.
                for (long retrievedRows =
                         0L;
                     retrievedRows < minimumRows;
                     retrievedRows++)
                    {
                    // The field is read again on every iteration, so a close that clears it during
                    // the loop stops the read at the next step.
                    IEnumerator<ISparseArray>
                        rowEnumerator =
                            resultRowEnumerator;

                    if(rowEnumerator == null || FactResults == null)
                        {
                        return false;
                        }

                    // Reaching the end disposes the enumerator and clears the field, so later
                    // calls return false at once instead of stepping a finished enumerator.
                    if(!rowEnumerator.MoveNext())
                        {
                        // Nothing (more) to fetch.
                        CloseFactEnumerator();

                        return false;
                        }

                    FactResults.
                        Data.
                        Add(rowEnumerator.Current);

                    }
                }
            finally
                {
                // Cleared in finally so that an exception from MoveNext or Add does not block
                // every later fetch.
                fetching =
                    false;
                }

            // True only when all requested rows were read without reaching the end, so it means
            // that more rows may follow, not that they do.
            return true;
            }

        /// <summary>Reads up to <paramref name="minimumRows"/> more rows into the result set if there are rows to fetch.</summary>
        /// <param name="minimumRows">Minimum number of rows to read now.</param>
        /// <param name="toEnd">True to read to the end regardless of <paramref name="minimumRows"/> (used for exports).</param>
        private void
            FetchMoreRows(long minimumRows,
                          bool toEnd)
            {
            // Nothing is read once the end has been reached or when no result set is loaded.
            if(!more || FactResults == null)
                {
                return;
                }

            Stopwatch
                stopwatch =
                    Stopwatch.
                    StartNew();

            long
                currentRows =
                    FactResults.
                        Data.
                        Count;

            // Rounds the requested row plus 500 up to a whole number of 100-row reads. For
            // minimumRows 100, (100 + 500 + 99) / 100 = 6, so batchSize is 600. With 100 rows
            // already read, 500 more are read.
            long
                batchSize =
                    (minimumRows + ScrollFetchThreshold + MaximumRowsPerRead - 1) / MaximumRowsPerRead *
                    MaximumRowsPerRead;

            // Do not read to the end unless asked; the grid requests further rows as it scrolls.
            long
                rowsToRead =
                    toEnd
                        ? long.MaxValue
                        : Math.Max(1L, batchSize - currentRows);

            // A toEnd request passes long.MaxValue, so the loop runs until the enumerator ends and
            // more becomes false. Otherwise Math.Max makes at least one row be read, even when
            // batchSize does not exceed the rows already held.
            more =
                FetchMoreRows(rowsToRead);

            DraritixTrace.
                WriteLine(
                    owner,
                    executionOptions,
                    $"Show facts: {(toEnd ? "read all rows" : "read further rows")}, now {FactResults.Data.Count:N0} rows in {stopwatch.ElapsedMilliseconds:N0} ms, {(more ? "more may follow" : "nothing more to fetch")}.",
                    "itgenffm009",
                    quantity:
                    FactResults.Data.Count,
                    durationMs:
                    (int)stopwatch.ElapsedMilliseconds);

            // Resizes the grid's row count after every read, so the scroll range follows the rows
            // now held and the new more flag.
            ScaleRowsSource();
            }

        /// <summary>Sets the number of rows the grid displays: the rows read plus <see cref="VirtualRowSlack" /> while more may follow.</summary>
        private void
            ScaleRowsSource()
            {
            // Zero when no result set is loaded, so the count becomes 0 plus any slack.
            long
                currentRows =
                    FactResults?.Data.Count ?? 0;

            // With 600 rows read and more true, the grid shows 650 rows, and scrolling into the
            // last 50 triggers the next read. Once more is false, the extra 50 disappear and the
            // count equals the rows read.
            long
                virtualRows =
                    more
                        ? currentRows + VirtualRowSlack
                        : currentRows;

            // Clamped because SetCount takes an int while the row count here is a long.
            factsDataSource.Rows.
                SetCount(virtualRows > int.MaxValue ? int.MaxValue : (int)virtualRows);
            }

        /// <summary>Closes the pull enumerator over the back-end (if any).</summary>
        private void
            CloseFactEnumerator()
            {
            // The field is cleared before Dispose, so even if Dispose throws, the field no longer
            // refers to the disposed enumerator.
            IEnumerator<ISparseArray>
                rowEnumerator =
                    resultRowEnumerator;

            resultRowEnumerator =
                null;

            if (rowEnumerator == null)
                {
                return;
                }

            rowEnumerator.
            Dispose();
            }

        /// <summary>Reads all remaining rows into the result set and returns it; used before export.</summary>
        private ResultSet
            ReadAllRemainingAndGetResultSet()
            {
            // Passing true reads until the end. A minimumRows of 0 only matters for the batch
            // size, which toEnd ignores.
            FetchMoreRows(0L, true);

            return FactResults;
            }

        /// <summary>
        /// Closes the pull enumerator over the back-end.
        /// </summary>
        /// <param name="e">A <see cref="FormClosedEventArgs"/> that contains the event data. </param>
        protected override void
            OnFormClosed(FormClosedEventArgs e)
            {
            // Releases the back-end reader when the window closes, because rows not yet read would
            // otherwise keep it open.
            CloseFactEnumerator();

            base.OnFormClosed(e);
            }

        /// <summary>
        /// Sets the data source to the given result set.
        /// </summary>
        /// <param name="owner">The owner context.</param>
        /// <param name="executionOptions">The execution options to use.</param>
        /// <param name="resultSet">Result set.</param>
        /// <param name="objectName">Object/BB name to indicate in exports (only use ASCI7 characters).</param>
        public void
            SetDataSource(
                GlobalState owner,
                ExecutionOptions executionOptions,
                ResultSet resultSet,
                string objectName)
            {
            try
                {
                // A null result set is turned into an exception inside the try, so it reaches the
                // error handler like any other failure instead of the caller.
                if (resultSet != null)
                    {
                    FactResults =
                        resultSet;

                    ObjectName =
                        objectName;

                    // Binds the grid using the FactResults and ObjectName just stored.
                    SetDataSource();
                    }
                else
                    {
                    throw
                        new
                            DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenffm003",
                            "The action table cannot be null.");
                    }
                }
            catch (Exception ex)
                {
                ApplicationErrorHelper.
                HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    ex);
                }
            }

        /// <summary>
        /// Sets the data source to show the result set.
        /// </summary>
        private void
            SetDataSource()
            {
            // Paired with EndUpdate in finally, so the grid repaints once even when binding fails.
            factsGrid.BeginUpdate();

            try
                {
                // Columns and rows are cleared first, so columns from an earlier result set cannot
                // remain when the new one has different fields.
                factsDataSource.Band.Columns.
                Clear();

                factsDataSource.Rows.
                    SetCount(0);

                if(FactResults != null)
                    {
                    // Adds one data-source column per field and outputs columnNumberByName.
                    // CellDataRequested uses that map to turn a grid column key into a position in
                    // each row.
                    UltraGridExtensionMethods.
                        AddColumnsToDataGrid(owner, executionOptions,
                                             factsDataSource.
                                             Band.
                                             Columns,
                                             FactResults,
                                             out
                                             columnNumberByName);

                    // Only configure columns/widths/events on initial (non-refresh) load so the
                    // user doesn't lose sort/group/filter state when refreshes arrive.
                    if(!columnsInitialized)
                        {
                        DisplayColumnDefinitionCollection
                            columns =
                                null;

                        // Passes GetResultSet as a callback, so anything Configure sets up that
                        // calls it gets the complete result, with every remaining row read first.
                        // ObjectName is handed on for those uses.
                        factsGrid.
                            Configure(owner, executionOptions,
                                      this,
                                      columns,
                                      toolStrip, false, true, null,
                                      GetResultSet,
                                      ObjectName);
                        }
                    }

                // Row count is the rows read as so far, plus some slack while more may follow so the grid's scroll bar reflects
                // that additional rows can be retrieved; the count is corrected when more rows are requested.
                factsDataSource.
                    Rows.
                    SetCount(0);

                // Sets the row count to the rows read, plus 50 while more may follow.
                ScaleRowsSource();

                factsGrid.
                    DataBind();

                // Resizes columns after DataBind, once the new columns exist.
                factsGrid.
                    DisplayLayout.
                    PerformAutoResizeColumns(false,
                                             PerformAutoSizeType.None);

                }
            catch (Exception ex)
                {
                // Binding errors are reported rather than thrown, so callers such as the
                // constructor path are not interrupted.
                ApplicationErrorHelper.
                HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    ex);
                }
            finally
                {
                factsGrid.
                    EndUpdate();
                }
            }

        /// <summary>
        /// Returns the currently selected columns in grid index order.
        /// </summary>
        /// <returns>Columns.</returns>
        public IEnumerable<FieldSelection>
            GetSelectedColumns()
            {
            // Returns null when the grid or its layout is missing, which callers must handle
            // separately from an empty sequence.
            if (factsGrid != null &&
                factsGrid.DisplayLayout != null)
                {
                // The return inside the loop means only the first band is inspected. With no
                // bands, the method falls through to null.
                foreach (UltraGridBand
                    band
                    in
                    factsGrid.
                        DisplayLayout.
                        Bands)
                    {
                    List<UltraGridColumn>
                        shownColumns =
                            new List<UltraGridColumn>();

                    foreach (UltraGridColumn
                        column
                        in
                        band.Columns)
                        {
                        if (column.Hidden == false)
                            {
                            shownColumns.
                            Add(column);
                            }
                        }

                    // Hidden columns are skipped, and the rest are ordered by their on-screen
                    // position, not their data-source order. Each FieldSelection carries that
                    // position, the column key and no sort direction. The database column comes
                    // from a DisplayColumnDefinition held in the column Tag, or is null when the
                    // Tag holds something else.
                    return
                        (from column in
                             shownColumns.
                             OrderBy(f => f.Header.VisiblePosition)
                         select
                             new
                                 FieldSelection(
                                 column.Header.VisiblePosition,
                                 column.Key,
                                 sorting : null,
                                 databaseColumn : (column.Tag as DisplayColumnDefinition)?.DatabaseColumn
                             ));
                    }
                }

            return null;
            }

        /// <summary>
        /// Returns the sorted columns of the first band, or null when the grid, its layout or its
        /// bands are missing.
        /// </summary>
        public IEnumerable<FieldSelection>
            GetOrderByColumns()
            {
            if (factsGrid != null &&
                factsGrid.DisplayLayout != null)
                {
                foreach (UltraGridBand
                    band
                    in
                    factsGrid.
                        DisplayLayout.
                        Bands)
                    {
                    List<UltraGridColumn>
                        shownColumns =
                            new List<UltraGridColumn>();

                    foreach (UltraGridColumn
                        column
                        in
                        band.Columns)
                        {
                        // Only columns showing an ascending or descending indicator are kept;
                        // unsorted columns are left out.
                        if (column.SortIndicator ==
                            SortIndicator.Ascending ||
                            column.SortIndicator ==
                            SortIndicator.Descending)
                            {
                            shownColumns.
                            Add(column);
                            }
                        }

                    // Ordered by on-screen position, not by the order in which the sorts were
                    // applied. Each entry's direction is converted from its sort indicator. The
                    // column Tag is cast directly to DatabaseColumn here, so it is null when the
                    // Tag holds any other type.
                    return
                        (from column in
                             shownColumns.
                             OrderBy(f => f.Header.VisiblePosition)
                         select
                             new
                                 FieldSelection(
                                 column.Header.VisiblePosition,
                                 column.Key,
                                 UtilityBase.Current.ConvertSortIndicatorToSortDirection(column.SortIndicator),
                                 column.Tag as DatabaseColumn
                             ));
                    }
                }

            return null;
            }

        /// <summary>
        /// Determines which columns to show as visible.
        /// </summary>
        /// <param name="visibleColumns">Collection of columns which should be shown as visible.</param>
        public void
            DetermineColumnVisibility(
                string[] visibleColumns)
            {
            // A null or empty list, or a missing grid layout, falls to the else branch and throws.
            // The caller therefore has to catch that case.
            if (factsGrid != null &&
                factsGrid.DisplayLayout != null &&
                visibleColumns != null &&
                visibleColumns.Length > 0)
                {
                int
                    visibleCount =
                        0;

                // An entry of exactly "*" makes every column visible and ignores any other names
                // in the list.
                bool
                    allVisible =
                        visibleColumns.
                        Any(
                            f
                                => f
                                   == "*");

                foreach (UltraGridBand
                    band
                    in
                    factsGrid.
                        DisplayLayout.
                        Bands)
                    {
                    foreach (UltraGridColumn
                        column
                        in
                        band.Columns)
                        {
                        if (allVisible)
                            {
                            column.Hidden =
                                false;

                            visibleCount++;
                            }
                        else
                            {
                            // Names are matched case-insensitively with the invariant culture. For
                            // ["name", "Amount"] and columns Name, Amount and Id, Name and Amount
                            // are shown, Id is hidden and visibleCount ends at 2.
                            bool
                                visible =
                                    visibleColumns.
                                    Any(
                                        f
                                            => f.
                                               Equals(
                                                   column.
                                                       Key,
                                                   StringComparison.
                                                   InvariantCultureIgnoreCase
                                               ));

                            column.Hidden =
                                !visible;

                            if (visible)
                                {
                                visibleCount++;
                                }
                            }
                        }
                    }

                // When no name matched, every column is now hidden. The error is reported at Error
                // level and not thrown, so the hidden columns stay as set and the user can pick
                // columns by hand.
                if (visibleCount == 0)
                    {
                    DraritixSystemException
                        exception =
                            new
                                DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenffm004",
                                "Cannot determine which columns to include for the current building block.",
                                "Please manually select the columns you want to include.");

                    ApplicationErrorHelper.
                    HandleUnexpectedException(
                        owner,
                        executionOptions,
                        null,
                        exception,
                        false, null, true, null, LoggingLevel.Error);
                    }
                }
            else
                {
                // This path throws instead of reporting, unlike the zero-match case above.
                throw
                    new
                        DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenffm005",
                        "There are no columns to choose from.",
                        "Please use another building block.");
                }
            }

        /// <summary>
        /// Data cell data request.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">
        /// Event arguments.
        /// </param>
        private void
            factsDataSource_CellDataRequested(object sender,
                                              CellDataRequestedEventArgs e)
            {
            // Null row or column throws before the try, so these errors reach the grid's caller
            // rather than the local handler.
            if (e.Row == null)
                {
                throw
                    new
                        DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenffm001",
                        "Row of the cell requested must be specified.");
                }

            if (e.Column == null)
                {
                throw
                    new
                        DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenffm002",
                        "Column of the cell requested must be specified.");
                }

            int
                rowIndex =
                    e.
                    Row.
                    Index;

            string
                columnName =
                    e.
                    Column.
                    Key;

            try
                {
                // An unknown key throws KeyNotFoundException, which the outer catch reports
                // together with the column name and row index.
                int
                    columnIndex =
                        columnNumberByName[
                            columnName];

                // When more rows may follow, read them so the requested row exists.
                if (more &&
                        rowIndex >=
                        FactResults.
                            Data.
                            Count)
                    {
                    // Only rows at or past the end of what was read trigger a fetch. For row 640
                    // with 600 rows held, the batch size is (640 + 500 + 99) / 100 * 100 = 1200,
                    // so up to 600 more rows are read.
                    FetchMoreRows(rowIndex, false);
                    }

                // Checked again after fetching, because the result may have ended first. With only
                // 20 more rows after the 600, row 640 stays out of range and gets no value, and
                // the grid shrinks to 620 rows.
                if (rowIndex >=
                        (FactResults?.Data.Count ?? 0))
                    {
                    // We have nothing to display for the row index. Nothing we can do against it.
                    e.
                    Data =
                        null;

                    return;
                    }

                try
                    {
                    // Tread carefully and defensively. Never assume the result set is conform our expectations.
                    object
                        dataObject =
                            FactResults.
                            Data[rowIndex][
                                columnIndex];

                    // Hands the raw value to the shared helper that fills the event arguments for
                    // the grid.
                    UltraGridExtensionMethods.
                    AssignCellData(owner, executionOptions, e, dataObject);
                    }
                catch (IndexOutOfRangeException
                    ex)
                    {
                    // A row shorter than the column map is reported with 1-based row and column
                    // numbers, and the cell is shown empty. Display continues for the other cells.
                    ApplicationErrorHelper.
                    HandleUnexpectedException(
                        owner,
                        executionOptions,
                        null,
                        ex,
                        false,
                        StringifyFormat.
                        FormatSafe(
                            "The row with number {0:N0} does not include a column for '{1}' on position {2:N0}.",
                            rowIndex + 1,
                            columnName,
                            columnIndex + 1));

                    e.
                    Data =
                        null;
                    }
                }
            catch (Exception ex)
                {
                // Adds the column name and row index to the exception data before reporting, so
                // the error points to the failing cell.
                ex.
                Data.
                AddOrKeepUntyped(owner, executionOptions,
                                 "draritix-producer-grid-cell-field-name",
                                 columnName);

                ex.
                Data.
                AddOrKeepUntyped(owner, executionOptions,
                                 "draritix-producer-grid-cell-row-index",
                                 rowIndex);

                ApplicationErrorHelper.
                HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    ex);
                }
            }

        /// <summary>
        /// Closes the dialog window.
        /// </summary>
        /// <param name="sender">The sender; not used.</param>
        /// <param name="e">Event arguments; not used.</param>
        private void
            OnExitClick(object sender,
                        EventArgs e)
            {
            try
                {
                Close();
                }
            catch (Exception ex)
                {
                ApplicationErrorHelper.
                HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    ex);
                }
            }

        /// <summary>
        /// Closes the dialog window.
        /// </summary>
        /// <param name="sender">The sender; not used.</param>
        /// <param name="e">Event arguments; not used.</param>
        private void
            OnOkClick(object sender,
                      EventArgs e)
            {
            try
                {
                // Close runs before DialogResult is set to OK. OK tells a modal caller the choice
                // from the exit item, which only closes.
                Close();

                DialogResult =
                    DialogResult.OK;
                }
            catch (Exception ex)
                {
                ApplicationErrorHelper.
                HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    ex);
                }
            }

        /// <summary>
        /// Set maximum number of rows to retrieve for relevant types like scripted building blocks.
        /// </summary>
        /// <param name="sender">The sender; a <see cref="NumericUpDown"/>.</param>
        /// <param name="e">Event arguments; not used.</param>
        private void
            maxRowsNumericUpDown_ValueChanged(object sender, EventArgs e)
            {
            NumericUpDown
                upDown =
                    sender as NumericUpDown;

            // The decimal value is turned into an int through its string form and stored in the
            // long property.
            MaximumRowsToRetrieve =
                int.Parse(upDown.Value.ToString());
            }

        /// <summary>Prohibits typing of something else than digits on the numeric up/down.</summary>
        private void
            maxRowsNumericUpDown_KeyPress(object sender, KeyPressEventArgs e)
            {
            // Marks every key character outside '0' to '9' as handled, so it never reaches the
            // box. That includes Backspace, which already falls outside the range before its own
            // test.
            if (e.KeyChar < '0' || e.KeyChar > '9' ||
                (e.KeyChar == (char)08) /* Backspace */)
                {
                e.
                Handled =
                    true;
                }
            }

        /// <summary>
        /// Releases the components of the form.
        /// </summary>
        /// <param name="disposing">True when managed resources should be released.</param>
        protected override void
            Dispose(bool disposing)
            {
            // Disposing the container covers factsDataSource, which was constructed with it; the
            // other controls are released through the form's control tree by the base class.
            if (disposing && components != null)
                {
                components.
                Dispose();
                }

            base.Dispose(disposing);
            }

        private System.ComponentModel.IContainer components = null;
        private ToolStripContainer toolStripContainer;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private UltraGrid factsGrid;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStrip toolStrip;
        private UltraDataSource factsDataSource;

        private void
            factsGrid_BeforeSortChange(object sender,
                                       BeforeSortChangeEventArgs e)
            {
            // Reads every remaining row so the sort covers the full result, which can take a long
            // time for a large query.
            FetchMoreRows(0L, true);
            }

        private void
            factsGrid_BeforeRowFilterChanged(object sender,
                                             BeforeRowFilterChangedEventArgs
                                                 e)
            {
            // Same full read before a filter changes, so filtering covers every row of the result.
            FetchMoreRows(0L, true);
            }

        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem okToolStripMenuItem;
        private AdvancedLabel maxRowsLabel;
        private System.Windows.Forms.NumericUpDown maxRowsNumericUpDown;

        private ResultSet
        GetResultSet()
            {
            // Passed to the grid's Configure as the way to obtain the result set. Every call reads
            // all remaining rows first.
            return ReadAllRemainingAndGetResultSet();
            }
        }
    }
