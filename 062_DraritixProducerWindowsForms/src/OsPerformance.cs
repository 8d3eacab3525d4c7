/*
 * Displays one snapshot of Windows memory performance counters in a read-only Infragistics grid
 * that is fed on demand through an UltraDataSource. On load, the counter objects are read once
 * into a list. The data source band then gets typed columns from a ResultSet built on a fixed
 * column list, and the grid is configured from lazily built display definitions. Setting the row
 * count makes the grid ask for each cell through CellDataRequested, which maps the row index into
 * the list and the column key to a property read by reflection. Byte-sized columns are formatted
 * by a display filter, and cell errors go to the application error helper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinDataSource;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Shows the operating system memory performance counters in a grid.
    /// </summary>
    public class OsPerformance
        : AdvancedControl
    {
        /// <summary>
        /// Built on the first read of ColumnDefinitions rather than in the constructor. The
        /// translations from DataContext.Current are therefore only needed once the grid is
        /// configured or a cell is requested.
        /// </summary>
        private Lazy<DisplayColumnDefinitionCollection> _definitions;

        /// <summary>
        /// UTC time of the last cell error reported through the longer HandleUnexpectedException
        /// overload. It is used to space those reports at least ten seconds apart.
        /// </summary>
        private DateTime? _lastDataRead;

        // Instance members
        private UltraDataSource dataSource;

        /// <summary>
        /// Counter rows read in OnLoad; the grid row index is the index into this list. It is null
        /// until OnLoad runs, and the cell handler then answers null for every cell.
        /// </summary>
        private List<WindowsPerformanceCounter> datasource;
      
        // Private members
        private IContainer components;
        /// <summary>
        /// The grid and this panel are laid out by InitializeComponent: the panel sits in the
        /// auto-sized top row and the grid fills the remaining row of tableLayoutPanel1.
        /// </summary>
        private FlowLayoutPanel flowLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel1;
        private UltraGrid ultraGrid;

        /// <summary>
        /// Initializes a new instance of the <see cref="OsPerformance"/> UserControl. Creates all inner controls.
        /// </summary>
        public OsPerformance()
        {
            // Must run before anything touches ultraGrid, which InitializeComponent creates.
            InitializeComponent();

            // Passing the method group defers every column definition and translation lookup until
            // ColumnDefinitions is first read.
            _definitions   = new Lazy<DisplayColumnDefinitionCollection>(GetColumnDefinitions);

            // The UltraDataSource creates the bround rows with appropriate DataColumns
            // based on the DataColumns that you add to the UltraDataSource.Band.Columns collection. When the 
            // UltraDataSource is initially bound, the grid will retrieve the data for the first n rows. You can 
            // specify the number of rows to initially retrieve by setting the UltraDataSource.LoadOnInitialBindRowCount. The UltraDataSource will
            // fire CellDataRequested events when data for any cell is first requested.
            dataSource = new UltraDataSource();
            // Cell values are only ever delivered through this handler. The data source holds no
            // data of its own, only a row count and band columns.
            this.dataSource.CellDataRequested += this.HandleCellDataRequested;
        }

        /// <summary>
        /// Gets the column details.
        /// </summary>
        /// <value>
        /// The column definitions.
        /// </value>
        public DisplayColumnDefinitionCollection ColumnDefinitions
        {
            // The first read runs GetColumnDefinitions; later reads return the same collection.
            get { return _definitions.Value; }
        }

        /// <summary>
        /// Builds the grid's display columns: the key that the cell handler looks up, a translated
        /// caption and a width of 100, except CommitLimit at 150. The byte-count columns pass
        /// CustomDataFilter together with the extra options, so their raw numbers are shown as byte
        /// text. Counters such as the per-second rates, frequencies and timestamps use the shorter
        /// overload and are shown unformatted. Caption has a band column in OnLoad but no
        /// definition here, so requests for it only produce a trace line.
        /// </summary>
        protected DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            DisplayColumnDefinitionCollection columnDefinitions = new DisplayColumnDefinitionCollection();

            columnDefinitions.Add(owner, executionOptions, null, "Description", DataContext.Current.Translations.fenladex_description, null, 100);
            columnDefinitions.Add(owner, executionOptions, null, "Name", DataContext.Current.Translations.fenladex_name, null, 100);
            // Example of the byte-formatted form. Only CustomDataFilter changes the displayed
            // text; the stored cell value stays the raw number.
            columnDefinitions.Add(owner, executionOptions, null, "AvailableBytes", DataContext.Current.Translations.fenladex_available_bytes, null, 100, ColumnOptions.None, null, null, true, true, true, CustomDataFilter);
            columnDefinitions.Add(owner, executionOptions, null, "CacheBytes", DataContext.Current.Translations.fenladex_cache_bytes, null, 100, ColumnOptions.None, null, null, true, true, true, CustomDataFilter);
            columnDefinitions.Add(owner, executionOptions, null, "CacheBytesPeak", DataContext.Current.Translations.fenladex_cache_bytes_peak, null, 100, ColumnOptions.None, null, null, true, true, true, CustomDataFilter);
            columnDefinitions.Add(owner, executionOptions, null, "CacheFaultsPerSec", DataContext.Current.Translations.fenladex_cache_faults_per_second, null, 100);
            columnDefinitions.Add(owner, executionOptions, null, "CommitLimit", DataContext.Current.Translations.fenladex_commit_limit, null, 150, ColumnOptions.None, null, null, true, true, true, CustomDataFilter);
            columnDefinitions.Add(owner, executionOptions, null, "CommittedBytes", DataContext.Current.Translations.fenladex_committed_bytes, null, 100, ColumnOptions.None, null, null, true, true, true, CustomDataFilter);
            columnDefinitions.Add(owner, executionOptions, null, "DemandZeroFaultsPerSec", DataContext.Current.Translations.fenladex_demand_zero_faults_per_second, null, 100);
            columnDefinitions.Add(owner, executionOptions, null, "FreeSystemPageTableEntries", DataContext.Current.Translations.fenladex_free_system_page_table_entries, null, 100);
            columnDefinitions.Add(owner, executionOptions, null, "Frequency_Object", DataContext.Current.Translations.fenladex_frequency_object, null, 100);
            columnDefinitions.Add(owner, executionOptions, null, "Frequency_PerfTime", DataContext.Current.Translations.fenladex_frequency_performance_time, null, 100);
            columnDefinitions.Add(owner, executionOptions, null, "Frequency_Sys100NS", DataContext.Current.Translations.fenladex_frequency_system_100ns, null, 100);
            columnDefinitions.Add(owner, executionOptions, null, "PageFaultsPerSec", DataContext.Current.Translations.fenladex_page_faults_per_second, null, 100);
            columnDefinitions.Add(owner, executionOptions, null, "PageReadsPerSec", DataContext.Current.Translations.fenladex_page_reads_per_second, null, 100);
            columnDefinitions.Add(owner, executionOptions, null, "PagesInputPerSec", DataContext.Current.Translations.fenladex_pages_input_per_second, null, 100);
            columnDefinitions.Add(owner, executionOptions, null, "PagesOutputPerSec", DataContext.Current.Translations.fenladex_pages_output_per_second, null, 100);
            columnDefinitions.Add(owner, executionOptions, null, "PagesPerSec", DataContext.Current.Translations.fenladex_pages_per_second, null, 100);
            columnDefinitions.Add(owner, executionOptions, null, "PageWritesPerSec", DataContext.Current.Translations.fenladex_page_writes_per_second, null, 100);
            // The only definition with the "percentage" argument set, in the position that the
            // other definitions leave null.
            columnDefinitions.Add(owner, executionOptions, null, "PercentCommittedBytesInUse", DataContext.Current.Translations.fenladex_percent_committed_bytes_in_use, "percentage", 100);
            columnDefinitions.Add(owner, executionOptions, null, "PercentCommittedBytesInUse_Base", DataContext.Current.Translations.fenladex_percent_committed_bytes_in_use_base, null, 100, ColumnOptions.None, null, null, true, true, true, CustomDataFilter);
            columnDefinitions.Add(owner, executionOptions, null, "PoolNonpagedAllocs", DataContext.Current.Translations.fenladex_pool_nonpaged_allocations, null, 100);
            columnDefinitions.Add(owner, executionOptions, null, "PoolNonpagedBytes", DataContext.Current.Translations.fenladex_pool_nonpaged_bytes, null, 100, ColumnOptions.None, null, null, true, true, true, CustomDataFilter);
            columnDefinitions.Add(owner, executionOptions, null, "PoolPagedAllocs", DataContext.Current.Translations.fenladex_pool_paged_allocations, null, 100);
            columnDefinitions.Add(owner, executionOptions, null, "PoolPagedBytes", DataContext.Current.Translations.fenladex_pool_paged_bytes, null, 100, ColumnOptions.None, null, null, true, true, true, CustomDataFilter);
            columnDefinitions.Add(owner, executionOptions, null, "PoolPagedResidentBytes", DataContext.Current.Translations.fenladex_pool_paged_resident_bytes, null, 100, ColumnOptions.None, null, null, true, true, true, CustomDataFilter);
            columnDefinitions.Add(owner, executionOptions, null, "SystemCacheResidentBytes", DataContext.Current.Translations.fenladex_system_cache_resident_bytes, null, 100, ColumnOptions.None, null, null, true, true, true, CustomDataFilter);
            columnDefinitions.Add(owner, executionOptions, null, "SystemCodeResidentBytes", DataContext.Current.Translations.fenladex_system_code_resident_bytes, null, 100, ColumnOptions.None, null, null, true, true, true, CustomDataFilter);
            columnDefinitions.Add(owner, executionOptions, null, "SystemCodeTotalBytes", DataContext.Current.Translations.fenladex_system_code_total_bytes, null, 100, ColumnOptions.None, null, null, true, true, true, CustomDataFilter);
            columnDefinitions.Add(owner, executionOptions, null, "SystemDriverResidentBytes", DataContext.Current.Translations.fenladex_system_driver_resident_bytes, null, 100, ColumnOptions.None, null, null, true, true, true, CustomDataFilter);
            columnDefinitions.Add(owner, executionOptions, null, "SystemDriverTotalBytes", DataContext.Current.Translations.fenladex_system_driver_total_bytes, null, 100, ColumnOptions.None, null, null, true, true, true, CustomDataFilter);
            columnDefinitions.Add(owner, executionOptions, null, "Timestamp_Object", DataContext.Current.Translations.fenladex_timestamp_object, null, 100);
            columnDefinitions.Add(owner, executionOptions, null, "Timestamp_PerfTime", DataContext.Current.Translations.fenladex_timestamp_performance_time, null, 100);
            columnDefinitions.Add(owner, executionOptions, null, "Timestamp_Sys100NS", DataContext.Current.Translations.fenladex_timestamp_system_100ns, null, 100);
            columnDefinitions.Add(owner, executionOptions, null, "TransitionFaultsPerSec", DataContext.Current.Translations.fenladex_transition_faults_per_second, null, 100);
            columnDefinitions.Add(owner, executionOptions, null, "WriteCopiesPerSec", DataContext.Current.Translations.fenladex_write_copies_per_second, null, 100);

            // Order of Add calls is the order of definitions handed to ultraGrid.Configure.
            return columnDefinitions;
        }

        /// <summary>
        /// Display filter for byte columns. A value going from the editor to its owner is passed
        /// through unchanged. A value going to the display is converted to ulong and rendered by
        /// DataUtility.GetByteText. Any other direction is left unhandled so the grid applies its
        /// own conversion.
        /// </summary>
        private Object CustomDataFilter(Object content, CustomDataFilterEventArgs e)
        {
            try
            {
                if (e != null)

                {
                    // Setting Handled to true tells the caller to use the returned object instead
                    // of its own conversion.
                    switch (e.Direction)
                    {
                        case ConversionDirection.EditorToOwner:
                            e.Handled = true;
                            return e.Value;

                        case ConversionDirection.EditorToDisplay:

                            e.Handled = true;
                            // The value is converted to ulong first because GetByteText is called
                            // with that converted number, whatever type the cell holds.
                            return DataUtility.GetByteText(owner, executionOptions, DataUtility.ConvertToULong(owner, executionOptions, e.Value));

                        default:

                            // Returning null with Handled false leaves this direction to the
                            // grid's default behaviour.
                            e.Handled = false;
                            return null;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed conversion is reported without rethrowing, and the code then falls
                // through so the cell is marked unhandled.
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false);
            }

            // Reached after a caught exception; the grid then formats the value itself.
            e.Handled = false;
            return null;
        }

        private Object CustomDataFilterMs(Object content, CustomDataFilterEventArgs e)
        {
            try
            {
                if (e != null)

                {
                    switch (e.Direction)
                    {
                        case ConversionDirection.EditorToOwner:
                            e.Handled = true;
                            return e.Value;

                        case ConversionDirection.EditorToDisplay:

                            e.Handled = true;
                            return DataUtility.GetMilliSecondsText(owner, executionOptions,  DataUtility.ConvertToULong(owner, executionOptions, e.Value));

                        default:

                            e.Handled = false;
                            return null;
                    }
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false);
            }

            e.Handled = false;
            return null;
        }

        /// <summary>
        /// Runs once when the control loads. The order matters: the counters are read first, the
        /// grid is bound, the band gets its columns, the grid is configured from the display
        /// definitions, and only then is the row count set, which triggers the cell requests.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Reads all counters now; the list is not refreshed anywhere in this control, so the
            // grid shows this one snapshot.
            WindowsPerformanceCounters wpc = new WindowsPerformanceCounters(owner, executionOptions);
            datasource = wpc.GetWindowsPerformanceCounters();

            // Binding happens before the band has columns; the columns are added to the same data
            // source further down.
            this.ultraGrid.DataSource = this.dataSource;

            // Typed field list for the band: "uint64" for counters and "string" for Caption,
            // Description and Name. Keys here must match the property names on
            // WindowsPerformanceCounter, because the cell handler reads properties by column key.
            DatabaseColumnDefinitionCollection columns = new DatabaseColumnDefinitionCollection();
            columns.Add(new DatabaseColumn(owner, executionOptions, "AvailableBytes", "uint64"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "CacheBytes", "uint64"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "CacheBytesPeak", "uint64"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "CacheFaultsPerSec", "uint64"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "Caption", "string"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "CommitLimit", "uint64"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "CommittedBytes", "uint64"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "DemandZeroFaultsPerSec", "uint64"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "Description", "string"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "FreeSystemPageTableEntries", "uint64"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "Frequency_Object", "uint64"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "Frequency_PerfTime", "uint64"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "Frequency_Sys100NS", "uint64"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "Name", "string"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "PageFaultsPerSec", "uint64"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "PageReadsPerSec", "uint64"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "PagesInputPerSec", "uint64"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "PagesOutputPerSec", "uint64"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "PagesPerSec", "uint64"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "PageWritesPerSec", "uint64"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "PercentCommittedBytesInUse", "uint64"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "PoolNonpagedAllocs", "uint64"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "PoolNonpagedBytes", "uint64"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "PoolPagedAllocs", "uint64"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "PoolPagedBytes", "uint64"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "PoolPagedResidentBytes", "uint64"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "SystemCacheResidentBytes", "uint64"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "SystemCodeResidentBytes", "uint64"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "SystemCodeTotalBytes", "uint64"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "SystemDriverResidentBytes", "uint64"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "SystemDriverTotalBytes", "uint64"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "Timestamp_Object", "uint64"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "Timestamp_PerfTime", "uint64"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "Timestamp_Sys100NS", "uint64"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "TransitionFaultsPerSec", "uint64"));
            columns.Add(new DatabaseColumn(owner, executionOptions, "WriteCopiesPerSec", "uint64"));

            // The ResultSet exists only to carry the column list into AddColumnsToDataGrid; it has
            // no provider manager, and the fld2idx map it yields is not used afterwards.
            ResultSet resultSet =
                new ResultSet(
                    owner, executionOptions,
                    null, // providerManager
                    "itgenose005", // TableId and QueryId both work to appear in the query description, throw it a dice.
                    QueryTreeType.DraritixSelect,
                    columns,
                    null,
                    null
                );

            // Add the columns from the resultset to the data source band.
            // Don't know why this is necessary; the GridConfigurator uses the definitions
            // when an actual data source is present. Apparently not without.
            Dictionary<String, Int32> fld2idx;
            // Creates the band columns of the UltraDataSource from the ResultSet, so each Band
            // column key equals a DatabaseColumn name above.
            UltraGridExtensionMethods.AddColumnsToDataGrid(owner, executionOptions, this.dataSource.Band.Columns, resultSet, out fld2idx);

            // Applies the display definitions to the grid now that the band has columns to match
            // them against.
            ultraGrid.Configure(owner, executionOptions, this, ColumnDefinitions);

            // Resetting to zero first discards any rows created earlier, so the rows created by
            // the next call start empty and ask for their cells again.
            this.dataSource.Rows.SetCount(0);
            // One row per counter object. Row i later maps to datasource[i] in
            // HandleCellDataRequested.
            this.dataSource.Rows.SetCount(datasource.Count);
        }

        /// <summary>
        /// Occurs when the initial information for a cell, including its value, is requested. This is where you
        /// can "feed" the UltraDataSource",.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Parameters.</param>
        /// <exception cref="DraritixSystemException">Thrown when there's a technical error linking columns to data.</exception>
        private void HandleCellDataRequested(Object sender, CellDataRequestedEventArgs e)
        {
            // These checks sit outside the try block, so the exceptions reach the caller of the
            // event instead of the throttled reporting below.
            if (e.Row == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenose001", "Row of the cell requested must be specified.");
            }

            if (e.Column == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenose006", "Row of the cell requested must be specified.");
            }

            // Captured before the try so that the catch block can attach them to the exception
            // data.
            Int32  rowIndex    = e.Row.Index;
            String columnKey   = e.Column.Key;

            try
            {
                // Rows past the end of the list, or a list not yet loaded, get null instead of an
                // index error.
                if (
                       datasource != null
                    && rowIndex < datasource.Count
                    )
                {
                    WindowsPerformanceCounter piw = datasource[rowIndex];

                    DisplayColumnDefinition dcfColumn;

                    // A null entry in the counter list gives an empty cell.
                    if (piw == null)
                    {
                        e.Data = null;
                    }
                    else if (
                        !ColumnDefinitions.TryGetValue(columnKey, out dcfColumn) ||
                        dcfColumn == null
                        )
                    {
                        // A key with no display definition, such as Caption, is traced, and e.Data
                        // is left as the event provided it.
                        DraritixTrace.WriteLine(owner, executionOptions, "Column '{0}' can't be found.".FormatSafe(columnKey), "itgenose004");
                    }
                    else
                    {
                        // There might be custom conversions from property names to display column names.
                        if (
                               dcfColumn.DatabaseColumn != null
                            && columnKey != ColumnDefinitions[columnKey].DatabaseColumn.Name
                            )
                        {
                            // When a definition is linked to a database column with another name,
                            // that name is used as the property name. For example, a definition
                            // under key X with a DatabaseColumn named Y reads property Y.
                            columnKey = ColumnDefinitions[columnKey].DatabaseColumn.Name;
                        }

                        // Use Reflection to get the value from the property corresponding to the field name
                        PropertyInfo p = piw.GetType().GetProperty(columnKey);      // PropertyInfo type
                        // Property lookup is by exact, case-sensitive name with public instance
                        // binding. A missing property throws here and lands in the outer catch,
                        // which reports it and blanks the cell.
                        if (p == null)
                        {
                            throw new DraritixSystemException(owner, executionOptions, "itgenose003", "The field " + columnKey + " does not exist on the actual data source object. Please check spelling of the field.");
                        }

                        // Each cell read costs one reflection lookup and one property read.
                        Object value = p.GetValue(piw, null);
                        try
                        {
                            e.Data = value;
                        }
                        catch (Exception exception)
                        {
                            // Adds the value's type name so that the outer catch, after the
                            // rethrow, reports which type the grid refused.
                            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-grid-cell-type", value.GetType().Name);
                            throw;
                        }
                    }
                }
                else
                {
                     // The same null answer as for a null counter entry, used for rows outside the
                     // list.
                     e.Data = null;
                }
            }
            catch (Exception ex)
            {
                // AddOrKeepUntyped keeps keys already present, so the same data key from an
                // earlier pass is not duplicated.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-grid-cell-field-name", columnKey);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-grid-cell-row-index", rowIndex);

                // The cell shows as empty whatever the reporting below does.
                e.Data = null;

                // Do not bork on every error; this is near useless in a starting flapping Visual Studio situation.
                // Only transformations from a write event don't work.
                if (
                       !_lastDataRead.HasValue
                    || _lastDataRead < DateTime.UtcNow.AddSeconds(-10)
                    )
                {
                    // Only this branch moves the timestamp. Example: errors at 0 s, 5 s and 12 s
                    // take this branch, the other branch, and then this branch again, since 0 s is
                    // earlier than 12 − 10 = 2 s.
                    _lastDataRead = DateTime.UtcNow;

                    // Longer overload with two extra arguments (null, false), used at most once
                    // per ten seconds.
                    ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false, null, false);
                }
                else
                {
                    // Errors inside the ten-second window still get reported, through the shorter
                    // overload.
                    ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false);
                }
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by the control and optionally releases
        /// the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <strong>True</strong> to release both managed and unmanaged resources; <strong>False</strong> 
        /// to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // components holds designer-created components; it is only disposed on an explicit
            // Dispose, not during finalization.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            // The base call runs in both cases so the controls owned by the base class are
            // released too.
            base.Dispose(disposing);
        }

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.ultraGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.flowLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(633, 27);
            this.flowLayoutPanel1.TabIndex = 1;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoScroll = true;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.ultraGrid, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(639, 335);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // ultraGrid
            // 
            this.ultraGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.ultraGrid.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Free;
            this.ultraGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.ultraGrid.DisplayLayout.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.True;
            this.ultraGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.ultraGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ultraGrid.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.ColumnChooserButton;
            this.ultraGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.ultraGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.ultraGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.ultraGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.ultraGrid.DisplayLayout.UseFixedHeaders = true;
            this.ultraGrid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.ultraGrid.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.ultraGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGrid.Location = new System.Drawing.Point(3, 36);
            this.ultraGrid.Name = "ultraGrid";
            this.ultraGrid.Size = new System.Drawing.Size(633, 296);
            this.ultraGrid.TabIndex = 2;
            this.ultraGrid.Text = "ultraGrid1";
            // 
            // TaskManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "TaskManager";
            this.Size = new System.Drawing.Size(639, 335);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
