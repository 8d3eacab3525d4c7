/*
 * Shows a read-only grid of Windows processes, one row per WindowsProcess, with columns for
 * identity, memory, CPU time and I/O counters. On load the control takes a process list once and
 * builds grid columns from a fixed name-and-type list via a ResultSet. It applies titles, widths
 * and formatting from lazily built column definitions. The grid's data source is only given a row
 * count, and each cell value is supplied on request by reading the column's property off the
 * matching list entry through reflection. Byte and millisecond columns are turned into readable
 * text by two display filters, and cell errors are reported with a ten-second throttle on messages
 * shown to the user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Draritix.Basics;
using Draritix.Data;

using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// The TaskManager displays Windows processes.
	/// </summary>
    public class TaskManager : AdvancedControl
	{
		/// <summary>
		/// Built on first read of ColumnDefinitions, so the translations are looked up only when
		/// the grid is configured, not at construction.
		/// </summary>
		private Lazy<DisplayColumnDefinitionCollection> _lazyColumnDefinitions;
		/// <summary>
		/// UTC time of the last cell error shown to the user; null until the first one. It
		/// throttles how often such errors become visible.
		/// </summary>
		private DateTime? _timeOldestRequestException;
		/// <summary>
		/// Created in the constructor rather than in InitializeComponent; the grid gets its values
		/// from the CellDataRequested handler attached to it.
		/// </summary>
		private UltraDataSource ultraDataSource;
		/// <summary>
		/// Snapshot taken in OnLoad; a grid row's index is used directly as an index into this
		/// list.
		/// </summary>
		private List<WindowsProcess> _processes;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Empty top row of the layout; it is auto-sized, so it takes no height unless controls are
		/// added to it.
		/// </summary>
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private UltraGrid ultraGrid;

		/// <summary>
		/// Constructs a new TaskManager.
		/// </summary>
		public TaskManager()
		{
			// Must run first so ultraGrid exists before OnLoad assigns its data source and
			// configures it.
			InitializeComponent();

			_lazyColumnDefinitions = new Lazy<DisplayColumnDefinitionCollection>(GetColumnDefinitions);
			ultraDataSource = new UltraDataSource();
			// Without this handler the rows created in OnLoad would have no cell values.
			ultraDataSource.CellDataRequested += UltraDataSource_CellDataRequested;
		}

		/// <summary>
		/// Returns the column definitions of this instance.
		/// </summary>
		public DisplayColumnDefinitionCollection ColumnDefinitions => _lazyColumnDefinitions.Value;

		/// <summary>
		/// Returns a new column definition collection.
		/// </summary>
		protected DisplayColumnDefinitionCollection GetColumnDefinitions()
		{
			var displayColumnDefinitions = new DisplayColumnDefinitionCollection();

			// Each nameField is the key CellDataRequested looks up by grid column key, and it must
			// also name a public property of the row object. Otherwise the cell request throws
			// "does not exist on the actual data source object".
			displayColumnDefinitions.Add(owner, executionOptions,
				nameField: "Name",
				title: Draritix.Producer.Data.DataContext.Current.Translations.fenladex_name,
				width: 150
			);

			displayColumnDefinitions.Add(owner, executionOptions,
				nameField: "ProcessId",
				title: Draritix.Producer.Data.DataContext.Current.Translations.fenladex_id,
				width: 100
			);

			displayColumnDefinitions.Add(owner, executionOptions,
				nameField: "ParentProcessId",
				title: Draritix.Producer.Data.DataContext.Current.Translations.fenladex_parent_id,
				width: 100
			);

			displayColumnDefinitions.Add(owner, executionOptions,
				nameField: "SessionId",
				title: Draritix.Producer.Data.DataContext.Current.Translations.fenladex_session_id,
				width: 100
			);

			displayColumnDefinitions.Add(owner, executionOptions,
				nameField: "OwnerName",
				title: Draritix.Producer.Data.DataContext.Current.Translations.fenladex_user_name,
				width: 100
			);

			displayColumnDefinitions.Add(owner, executionOptions,
				nameField: "CreationDate",
				title: Draritix.Producer.Data.DataContext.Current.Translations.fenladex_start_time,
				width: 150
			);

			// Size columns go through FormatBytesCustomFilter, which shows the raw number as byte
			// text while keeping the stored value numeric for sorting and filtering.
			displayColumnDefinitions.Add(owner, executionOptions,
				nameField: "WorkingSetSize",
				title: Draritix.Producer.Data.DataContext.Current.Translations.fenladex_working_set,
				width: 100,
				customDataFilter: FormatBytesCustomFilter
			);

			displayColumnDefinitions.Add(owner, executionOptions,
				nameField: "VirtualSize",
				title: Draritix.Producer.Data.DataContext.Current.Translations.fenladex_virtual_memory,
				width: 100,
				customDataFilter: FormatBytesCustomFilter
			);

			// CPU time columns hold milliseconds and are shown through
			// FormatMilliSecondsCustomFilter as readable time text.
			displayColumnDefinitions.Add(owner, executionOptions,
				nameField: "KernelModeTimeMs",
				title: Draritix.Producer.Data.DataContext.Current.Translations.fenladex_kernel_time,
				width: 100,
				customDataFilter: FormatMilliSecondsCustomFilter
			);

			displayColumnDefinitions.Add(owner, executionOptions,
				nameField: "UserModeTimeMs",
				title: Draritix.Producer.Data.DataContext.Current.Translations.fenladex_user_mode_time,
				width: 100,
				customDataFilter: FormatMilliSecondsCustomFilter
			);

			displayColumnDefinitions.Add(owner, executionOptions,
				nameField: "Priority",
				title: Draritix.Producer.Data.DataContext.Current.Translations.fenladex_priority,
				width: 100
			);

			displayColumnDefinitions.Add(owner, executionOptions,
				nameField: "ThreadCount",
				title: Draritix.Producer.Data.DataContext.Current.Translations.fenladex_threads,
				width: 100
			);

			// Path and command line get the widest columns because their values are long free
			// text.
			displayColumnDefinitions.Add(owner, executionOptions,
				nameField: "ExecutablePath",
				title: Draritix.Producer.Data.DataContext.Current.Translations.fenladex_executable,
				width: 350
			);

			displayColumnDefinitions.Add(owner, executionOptions,
				nameField: "CommandLine",
				title: Draritix.Producer.Data.DataContext.Current.Translations.fenladex_command_line,
				width: 500
			);

			displayColumnDefinitions.Add(owner, executionOptions,
				nameField: "PageFaults",
				title: Draritix.Producer.Data.DataContext.Current.Translations.fenladex_page_faults,
				width: 100
			);

			displayColumnDefinitions.Add(owner, executionOptions,
				nameField: "Handle",
				title: Draritix.Producer.Data.DataContext.Current.Translations.fenladex_handle,
				width: 100
			);

			displayColumnDefinitions.Add(owner, executionOptions,
				nameField: "HandleCount",
				title: Draritix.Producer.Data.DataContext.Current.Translations.fenladex_entries,
				width: 100
			);

			displayColumnDefinitions.Add(owner, executionOptions,
				nameField: "PageFileUsage",
				title: Draritix.Producer.Data.DataContext.Current.Translations.fenladex_page_file_usage,
				width: 100,
				customDataFilter: FormatBytesCustomFilter
			);

			displayColumnDefinitions.Add(owner, executionOptions,
				nameField: "PrivatePageCount",
				title: Draritix.Producer.Data.DataContext.Current.Translations.fenladex_private_pages,
				width: 100
			);

			displayColumnDefinitions.Add(owner, executionOptions,
				nameField: "ReadTransferCount",
				title: Draritix.Producer.Data.DataContext.Current.Translations.fenladex_io_reads_volume,
				width: 100,
				customDataFilter: FormatBytesCustomFilter
			);

			displayColumnDefinitions.Add(owner, executionOptions,
				nameField: "WriteTransferCount",
				title: Draritix.Producer.Data.DataContext.Current.Translations.fenladex_io_writes_volume,
				width: 100,
				customDataFilter: FormatBytesCustomFilter
			);

			displayColumnDefinitions.Add(owner, executionOptions,
				nameField: "TotalTransferCount",
				title: Draritix.Producer.Data.DataContext.Current.Translations.fenladex_io_total_volume,
				width: 100,
				customDataFilter: FormatBytesCustomFilter
			);

			displayColumnDefinitions.Add(owner, executionOptions,
				nameField: "OtherTransferCount",
				title: Draritix.Producer.Data.DataContext.Current.Translations.fenladex_io_other_volume,
				width: 100,
				customDataFilter: FormatBytesCustomFilter
			);

			displayColumnDefinitions.Add(owner, executionOptions,
				nameField: "ReadOperationCount",
				title: Draritix.Producer.Data.DataContext.Current.Translations.fenladex_io_reads,
				width: 100
			);

			displayColumnDefinitions.Add(owner, executionOptions,
				nameField: "WriteOperationCount",
				title: Draritix.Producer.Data.DataContext.Current.Translations.fenladex_io_writes,
				width: 100
			);

			displayColumnDefinitions.Add(owner, executionOptions,
				nameField: "TotalOperationCount",
				title: Draritix.Producer.Data.DataContext.Current.Translations.fenladex_io_total,
				width: 100
			);

			displayColumnDefinitions.Add(owner, executionOptions,
				nameField: "OtherOperationCount",
				title: Draritix.Producer.Data.DataContext.Current.Translations.fenladex_io_other,
				width: 100
			);

			displayColumnDefinitions.Add(owner, executionOptions,
				nameField: "PeakPageFileUsage",
				title: Draritix.Producer.Data.DataContext.Current.Translations.fenladex_peak_page_file_usage,
				width: 100,
				customDataFilter: FormatBytesCustomFilter
			);

			displayColumnDefinitions.Add(owner, executionOptions,
				nameField: "PeakVirtualSize",
				title: Draritix.Producer.Data.DataContext.Current.Translations.fenladex_peak_virtual_memory,
				width: 100,
				customDataFilter: FormatBytesCustomFilter
			);

			displayColumnDefinitions.Add(owner, executionOptions,
				nameField: "PeakWorkingSetSize",
				title: Draritix.Producer.Data.DataContext.Current.Translations.fenladex_peak_working_set,
				width: 100,
				customDataFilter: FormatBytesCustomFilter
			);

			displayColumnDefinitions.Add(owner, executionOptions,
				nameField: "MinimumWorkingSetSize",
				title: Draritix.Producer.Data.DataContext.Current.Translations.fenladex_min_working_set,
				width: 100
			);

			displayColumnDefinitions.Add(owner, executionOptions,
				nameField: "MaximumWorkingSetSize",
				title: Draritix.Producer.Data.DataContext.Current.Translations.fenladex_max_working_set,
				width: 100
			);

			// The same collection is then cached by the Lazy field, so every later
			// ColumnDefinitions read returns this instance.
			return displayColumnDefinitions;
		}

		/// <summary>
		/// Loads the processes and shows them in the grid.
		/// </summary>
		/// <param name="e">The event information used when raising the event.</param>
		protected override void OnLoad(EventArgs e)
		{
			try
			{
				// Raises the Load event before the grid is filled, so Load handlers run against an
				// empty grid.
				base.OnLoad(e);

				// The process list is read once here; nothing in this control reloads it
				// afterwards.
				var wp = new WindowsProcesses(owner, executionOptions);

				if (wp != null)
				{
					_processes = wp?.GetWindowsProcesses();

					// The source is attached before it has columns; the second try block adds the
					// columns and the rows.
					ultraGrid.DataSource = ultraDataSource;
				}
				else
				{
					_processes = null;

					ultraGrid.DataSource = null;
				}
			}
			catch (Exception ex)
			{
				ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
			}

			// A separate try block, so a failure while reading processes is reported on its own
			// and column setup is still attempted.
			try
			{
				// Names here must equal the display nameFields. The grid columns created from them
				// are what CellDataRequested looks up in ColumnDefinitions, and an unmatched name
				// only produces a trace message. The type strings describe each column's value
				// type to the ResultSet.
				DatabaseColumnDefinitionCollection databaseColumnDefinitions = new DatabaseColumnDefinitionCollection();

				databaseColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, "Name", "string"));
				databaseColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, "ProcessId", "uint32"));
				databaseColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, "ParentProcessId", "uint32"));
				databaseColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, "SessionId", "uint32"));
				databaseColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, "OwnerName", "string"));
				databaseColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, "CreationDate", "datetime"));
				databaseColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, "WorkingSetSize", "uint64"));
				databaseColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, "VirtualSize", "uint64"));
				databaseColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, "KernelModeTimeMs", "uint64"));
				databaseColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, "UserModeTimeMs", "uint64"));
				databaseColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, "Priority", "uint64"));
				databaseColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, "ThreadCount", "uint64"));
				databaseColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, "ExecutablePath", "string"));
				databaseColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, "CommandLine", "string"));
				databaseColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, "PageFaults", "uint64"));
				databaseColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, "Handle", "string"));
				databaseColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, "HandleCount", "uint64"));
				databaseColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, "PageFileUsage", "uint64"));
				databaseColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, "PrivatePageCount", "uint64"));
				databaseColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, "ReadTransferCount", "uint64"));
				databaseColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, "WriteTransferCount", "uint64"));
				databaseColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, "TotalTransferCount", "uint64"));
				databaseColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, "OtherTransferCount", "uint64"));
				databaseColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, "ReadOperationCount", "uint64"));
				databaseColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, "WriteOperationCount", "uint64"));
				databaseColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, "TotalOperationCount", "uint64"));
				databaseColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, "OtherOperationCount", "uint64"));
				databaseColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, "PeakPageFileUsage", "uint64"));
				databaseColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, "PeakVirtualSize", "uint64"));
				databaseColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, "PeakWorkingSetSize", "uint64"));
				databaseColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, "MaximumWorkingSetSize", "uint64"));
				databaseColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, "MinimumWorkingSetSize", "uint64"));

				List<SparseArray> sparseArrays = null;

				// Given no sparse arrays; in this method it only carries the column list into
				// AddColumnsToDataGrid.
				var rs = new ResultSet(
					owner, executionOptions,
					Draritix.Producer.Data.DataContext.Current.ConnectionManager,
					"itgentmr008",
					QueryTreeType.FunctionInformation,
					databaseColumnDefinitions,
					sparseArrays
				);

				// Adds one column per database column to the data source band; nameFieldToOrdinal
				// is not used afterwards.
				UltraGridExtensionMethods.AddColumnsToDataGrid(
					owner,
					executionOptions,
					ultraDataSource.Band.Columns,
					rs,
					out var nameFieldToOrdinal
				);

				// Reading ColumnDefinitions here builds the lazy collection if it has not been
				// built yet, then applies titles, widths and filters to the grid.
				ultraGrid.Configure(
					owner,
					executionOptions,
					this,
					ColumnDefinitions
				);

				// Clearing first discards any existing rows, so the next call creates fresh rows
				// whose cells are requested again. For example, a second load with 120 processes
				// goes 0 → 120 rather than keeping old rows.
				ultraDataSource.Rows.SetCount(0);
				ultraDataSource.Rows.SetCount(_processes.Count);
			}
			catch (Exception ex)
			{
				ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
			}
		}

		/// <summary>
		/// Displays the requested data.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event information.</param>
		private void UltraDataSource_CellDataRequested(object sender, Infragistics.Win.UltraWinDataSource.CellDataRequestedEventArgs e)
		{
			// These checks sit outside the try block, so their exceptions go straight back to the
			// grid instead of through the throttled reporter.
			if (e.Row == null)
			{
				throw new DraritixSystemException(owner, executionOptions, "itgentmr001", "Row of the cell requested must be specified.");
			}

			if (e.Column == null)
			{
				throw new DraritixSystemException(owner, executionOptions, "itgentmr002", "Row of the cell requested must be specified.");
			}

			// Rows were created with SetCount(_processes.Count), so Row.Index lines up with the
			// list position.
			long rowIndex = e.Row.Index;
			var fieldName = e.Column.Key;

			try
			{
				// Rows beyond the list get null; for example, with 120 processes, index 120 yields
				// an empty cell.
				if (_processes != null && rowIndex < _processes.LongCount())
				{
					var row = _processes[(int)rowIndex];

					if (row == null)
					{
						e.Data = null;
					}
					else if (ColumnDefinitions.TryGetValue(fieldName, out var columnDefinition) && columnDefinition != null)
					{
						// When the definition carries a DatabaseColumn whose Name differs from the
						// grid key, the property is read under that name instead. For example, key
						// "X" with DatabaseColumn.Name "Y" reads property Y.
						if (columnDefinition.DatabaseColumn != null && fieldName != ColumnDefinitions[fieldName].DatabaseColumn.Name)
						{
							fieldName = ColumnDefinitions[fieldName].DatabaseColumn.Name;
						}

						// Looks up a public instance property by exact name on the row's runtime
						// type.
						PropertyInfo propertyInfo = row.GetType().GetProperty(fieldName);

						if (propertyInfo == null)
						{
							throw new DraritixSystemException(owner, executionOptions, "itgentmr001", "The field " + fieldName + " does not exist on the actual data source object.", "Please check spelling of the field.");
						}
						else
						{
							object value = propertyInfo.GetValue(row);

							try
							{
								// Wrapped so that a failing assignment leaves the value's type
								// name on the exception before it reaches the outer handler.
								e.Data = value;
							}
							catch (Exception exceptionSetValue)
							{
								exceptionSetValue.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-grid-cell-type", value.GetType().Name);

								throw;
							}
						}
					}
					else
					{
						// An unknown column is only traced; e.Data is left unset and no error is
						// shown.
						var error = StringifyFormat.FormatSafe("Column '{0}' can't be found.", fieldName);

						DraritixTrace.WriteLine(owner, executionOptions, error, "itgentmr004");
					}
				}
				else
				{
					e.Data = null;
				}
			}
			catch (Exception ex)
			{
				// Field name and row index are attached to the exception so the reported error
				// identifies the failing cell.
				ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-grid-cell-field-name", fieldName);
				ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-grid-cell-row-index", rowIndex);

				e.Data = null;

				// At most one error is shown to the user per ten seconds; the rest are still
				// handled but hidden. For example, errors at 0s, 4s and 11s show at 0s (stamp 0),
				// stay quiet at 4s, and show at 11s, which resets the stamp.
				if (_timeOldestRequestException == null || _timeOldestRequestException < DateTime.UtcNow.AddSeconds(-10))
				{
					ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);

					_timeOldestRequestException = DateTime.UtcNow;
				}
				else
				{
					ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, showErrorToUser: false);
				}
			}
		}

		/// <summary>
		/// Display filter for byte-count columns; only the editor-to-display direction changes the
		/// value, into text from DataUtility.GetByteText.
		/// </summary>
		private object FormatBytesCustomFilter(object sender, CustomDataFilterEventArgs e)
		{
			try
			{
				if (e != null)
				{
					// Values going back to the owner pass through unchanged, so the underlying
					// data stays the raw number.
					if (e.Direction == ConversionDirection.EditorToOwner)
					{
						e.Handled = true;

						return e.Value;
					}
					else if (e.Direction == ConversionDirection.EditorToDisplay)
					{
						// For example, the raw value is converted to ulong first, so any numeric
						// or convertible input is accepted before formatting.
						e.Handled = true;

						return DataUtility.GetByteText(owner, executionOptions, DataUtility.ConvertToULong(owner, executionOptions, e.Value));
					}
					else
					{
						// Other directions are left to the editor's own conversion by reporting
						// them as not handled.
						e.Handled = false;

						return null;
					}
				}
			}
			catch (Exception ex)
			{
				ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
			}

			// Reached after a reported conversion error, so the cell falls back to the editor's
			// default conversion.
			e.Handled = false;

			return null;
		}

		/// <summary>
		/// Same structure as FormatBytesCustomFilter, but the display text comes from
		/// DataUtility.GetMilliSecondsText for time values in milliseconds.
		/// </summary>
		private object FormatMilliSecondsCustomFilter(object sender, CustomDataFilterEventArgs e)
		{
			try
			{
				if (e != null)
				{
					if (e.Direction == ConversionDirection.EditorToOwner)
					{
						e.Handled = true;

						return e.Value;
					}
					else if (e.Direction == ConversionDirection.EditorToDisplay)
					{
						e.Handled = true;

						// The value is converted to ulong before formatting, matching the uint64
						// type declared for the time columns.
						return DataUtility.GetMilliSecondsText(owner, executionOptions, DataUtility.ConvertToULong(owner, executionOptions, e.Value));
					}
					else
					{
						e.Handled = false;

						return null;
					}
				}
			}
			catch (Exception ex)
			{
				ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
			}

			e.Handled = false;

			return null;
		}

		/// <inheritdoc />
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer container and what it holds; the grid and panels are released
			// through the base class with the control tree.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out a one-column table: an auto-sized top row holding the flow panel and a bottom
		/// row taking all remaining height for the grid. The grid is configured read-only (no add,
		/// delete or update), with row filtering, multi-column sort on header click, a column
		/// chooser in the row selector header and a single band with a group-by area. Layout is
		/// suspended during setup and resumed at the end so sizes are computed once.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			ultraGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
			flowLayoutPanel1.SuspendLayout();
			tableLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)ultraGrid).BeginInit();
			SuspendLayout();
			//
			// flowLayoutPanel1
			// 
			flowLayoutPanel1.AutoSize = true;
			flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			flowLayoutPanel1.Location = new System.Drawing.Point(3, 3);
			flowLayoutPanel1.Name = "flowLayoutPanel1";
			flowLayoutPanel1.Size = new System.Drawing.Size(633, 27);
			flowLayoutPanel1.TabIndex = 1;
			//
			// tableLayoutPanel1
			// 
			tableLayoutPanel1.AutoScroll = true;
			tableLayoutPanel1.ColumnCount = 1;
			tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			tableLayoutPanel1.Controls.Add(flowLayoutPanel1, 0, 0);
			tableLayoutPanel1.Controls.Add(ultraGrid, 0, 1);
			tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			tableLayoutPanel1.RowCount = 2;
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			tableLayoutPanel1.Size = new System.Drawing.Size(639, 335);
			tableLayoutPanel1.TabIndex = 0;
			//
			// ultraGrid
			//
			ultraGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			ultraGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
			ultraGrid.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Free;
			ultraGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			ultraGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
			ultraGrid.DisplayLayout.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.False;
			ultraGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
			ultraGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
			ultraGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			ultraGrid.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.ColumnChooserButton;
			ultraGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
			ultraGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			ultraGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			ultraGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			ultraGrid.DisplayLayout.UseFixedHeaders = true;
			ultraGrid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
			ultraGrid.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
			ultraGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			ultraGrid.Location = new System.Drawing.Point(3, 36);
			ultraGrid.Name = "ultraGrid";
			ultraGrid.Size = new System.Drawing.Size(633, 296);
			ultraGrid.TabIndex = 2;
			ultraGrid.Text = "ultraGrid1";
			//
			// TaskManager
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			Controls.Add(tableLayoutPanel1);
			Name = "TaskManager";
			Size = new System.Drawing.Size(639, 335);
			flowLayoutPanel1.ResumeLayout(false);
			flowLayoutPanel1.PerformLayout();
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)ultraGrid).EndInit();
			ResumeLayout(false);
		}
	}
}
