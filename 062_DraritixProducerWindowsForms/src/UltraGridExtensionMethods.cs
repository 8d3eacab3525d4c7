/*
 * Sets up Infragistics UltraGrid controls for read-only browsing, adds an export and print
 * drop-down to a tool strip, and applies theme colours. The static constructor runs Initialize,
 * which creates one Word writer, one Excel exporter, one document exporter and one print document
 * that every grid shares. Initialize also subscribes to data-context status changes, so that a
 * language change renames the print document. SetAllowedKeys styles columns by data type and uses
 * a column definition collection to show, hide, caption and restrict them. It sets grid-wide
 * behaviour once per grid, using the grid's Tag as a marker, and ends by calling
 * AddExportMenuForGrid. The print-based menu items reset paper size and orientation on the shared
 * print document each time they run.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

using Infragistics.Documents.Excel;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.DocumentExport;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinGrid.WordWriter;

using Draritix.Data;
using Draritix.Diagnostics;
using Draritix.Producer.Data;
using Draritix.Producer.ExternalFormat;
using Draritix.UserInterface;

using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Methods for supporting clean reports and grids from within Draritix Producer.
  /// </summary>
  public static partial class UltraGridExtensionMethods
    {
        #region Initialization

        /// <summary>
        /// Static constructor;
        /// </summary>
        static UltraGridExtensionMethods()
        {
            // Calling Initialize here creates the shared exporters before any method of the class
            // first uses them; Initialize is internal and can be called again, but does nothing
            // once isInitialized is true.
            Initialize();
        }

        /// <summary>
        /// Shared by the Word export item of every grid; the click handler asserts this is
        /// non-null, which catches the case where Initialize threw before creating it.
        /// </summary>
        private static UltraGridWordWriter   ultraGridWordWriter1 = null;
        /// <summary>
        /// Shared Excel exporter; each click handler passes the grid that owns its menu, so one
        /// instance serves every grid.
        /// </summary>
        private static UltraGridExcelExporter ultraGridExcelExporter1;
        /// <summary>
        /// Shared document exporter, which Initialize sets to landscape A4; the XPS item uses it.
        /// </summary>
        private static UltraGridDocumentExporter ultraGridDocumentExporter1;
        /// <summary>
        /// Printing support for communication grids.
        /// </summary>
        private static UltraGridPrintDocument ultraGridPrintDocument1;

        /// <summary>
        /// Becomes true only after every exporter is created and the status handler is subscribed;
        /// if any step throws, it stays false and a later call starts again by creating new
        /// exporters.
        /// </summary>
        private static bool isInitialized = false;
        
        internal static void Initialize()
        {
          // This guard keeps a repeated call from creating a second set of exporters or
          // subscribing the status handler twice.
          if (!isInitialized) {
            try
            {
              ultraGridWordWriter1 = new UltraGridWordWriter();
              ultraGridExcelExporter1 = new UltraGridExcelExporter();
              ultraGridDocumentExporter1 = new UltraGridDocumentExporter();
              ultraGridPrintDocument1 = new UltraGridPrintDocument();
              // Page settings are applied once here; the print and PDF items set their own paper
              // size again on each click.
              ultraGridDocumentExporter1.TargetPaperOrientation = Infragistics.Documents.Reports.Report.PageOrientation.Landscape;
              ultraGridDocumentExporter1.TargetPaperSize = Infragistics.Documents.Reports.Report.PageSizes.A4;
              ultraGridPrintDocument1.DefaultPageSettings.Landscape = true;

              // Subscribing makes SetTranslations run whenever the data context reports a language
              // change, for as long as the application runs.
              Draritix.Data.DataContextProvider.Current.StatusChange += new StatusChangeEventHandler(ConnectionManager_StatusChange);
              isInitialized = true;
            }
            catch (Exception ex)
            {
              // The exception goes to the application's handler instead of escaping; an exception
              // escaping a static constructor would leave the whole class unusable behind a
              // TypeInitializationException.
              UtilityBase.Current.HandleUnexpectedException(ex);
            }
          }
        }
        
        /// <summary>
        /// Called when the status of database operations (indicated by the litmus test command) has changed.
        /// </summary>
        private static bool ConnectionManager_StatusChange(object sender, StatusChangeEventArgs e)
        {
          // Only LanguageChanged is acted on; every other event type falls straight through to the
          // return.
          if (e.EventType == EventType.LanguageChanged)
          {
            SetTranslations();
          }

          // True is returned for every event, whether or not it was a language change.
          return true;
        }

        #endregion Initialization

        #region Grids

        /// <summary>
        /// Sets the allowed keys for an <code>UltraGrid</code>.
        /// </summary>
        /// <param name="ultraGrid">The grid.</param>
        /// <param name="allowedKeys">The allowed keys.</param>
        /// <param name="toolStrip">The strip to add the exports; no export if <code>null</code>.</param>
        /// <param name="allowMultiBand">The allow muliti band.</param>
        /// <param name="allowGrouping">The allow grouping.</param>
        public static void SetAllowedKeys(this UltraGrid ultraGrid, 
                                          ColumnDefinitionCollection allowedKeys,
                                          ToolStrip toolStrip,
                                          bool        allowMultiBand = false, 
                                          bool        allowGrouping  = true
                                         )
        {
            // Layout, row synchronization and painting are suspended while every column is styled,
            // then resumed in reverse order at the end, so the grid redraws once rather than after
            // each property change.
            try
            {
                ultraGrid.SuspendLayout();
                ultraGrid.SuspendRowSynchronization();
                ultraGrid.BeginUpdate();

                // Every band is walked, not only the root band, so child-band columns in a
                // multi-band layout get the same type styling and key filtering.
                foreach (var band in ultraGrid.DisplayLayout.Bands)
                {
                    foreach (var column in band.Columns)
                    {
                        // Declared per column; it stays null unless the column's definition has a
                        // grouped-value separator.
                        BeforeRowFilterDropDownEventHandler beforeRowFilterDropDownEventHandler = null;
                        ColumnDefinition columnDefinition;

                        // Styling is chosen only from the nullable data type, so a column typed as
                        // plain bool, decimal or DateTime matches none of these branches and keeps
                        // the grid defaults, as do all other types.
                        if (column.DataType == typeof(bool?))
                           {
                              column.Style                   = Infragistics.Win.UltraWinGrid.ColumnStyle.CheckBox;
                              column.GroupByEvaluator        = new BooleanGroupByEvaluator();
                           }
                        else if (column.DataType == typeof(decimal?))
                           {
                              // Decimal columns are right-aligned, and if the column has no
                              // format, "#,##0" groups thousands and drops decimals, e.g.
                              // 1234567.89 shows as "1,234,568"; a format already on the column is
                              // kept.
                              column.Style                   = Infragistics.Win.UltraWinGrid.ColumnStyle.Integer;
                              column.CellAppearance.TextHAlign = HAlign.Right;
                              if (string.IsNullOrEmpty(column.Format))
                                 {
                                   column.Format                  = "#,##0";
                                 }

                              int length = 0;
                              int scale = 0;
                              // The mask input is set only for a format that starts with a
                              // lowercase "n", so a column left with the default "#,##0" above
                              // never reaches it.
                              if (column.Format.StartsWith("n"))
                                 { // Sample obtained from http://msdn.microsoft.com/en-us/library/vstudio/ybs77ex4.aspx
                                   if (Int32.TryParse(column.Format.Replace("n", ""), out scale))
                                   {

                                   column.MaskInput = string.Concat("nnnnnnnnn.", length - scale, "", scale, "");
                                   }
                                 }
                           }
                        else if (column.DataType == typeof(DateTime?))
                           {
                              // Date columns edit through a drop-down calendar, group through the
                              // date evaluator and are centred; the default "d" is the current
                              // culture's short date pattern, which shows the date without the
                              // time.
                              column.Style                   = Infragistics.Win.UltraWinGrid.ColumnStyle.DateWithDropDownCalendar;
                              column.GroupByEvaluator        = new DateTimeGroupByEvaluator();
                              column.CellAppearance.TextHAlign = HAlign.Center;
                              if (string.IsNullOrEmpty(column.Format))
                                 {
                                   column.Format                  = "d";
                                 }
                           }

                        // A null collection keeps every column visible, with its own width and
                        // caption, but turns off its filtering and grouping; no column is hidden
                        // in this case.
                        if (allowedKeys == null) {
                            column.AllowRowFiltering       = DefaultableBoolean.False;
                            column.AllowGroupBy            = DefaultableBoolean.False;
                        }
                        else if (!allowedKeys.TryGetValue(column.Key, out columnDefinition))
                        {
                            column.Hidden = true;
                        }
                        else
                        {
                            column.Width = columnDefinition.Width;

                            // An empty or null label gives a blank header instead of the column
                            // key; any other label is treated as a translation key and looked up
                            // in the current language.
                            if (string.IsNullOrEmpty(columnDefinition.Label))
                            {
                                column.Header.Caption = string.Empty;
                            }
                            else
                            {
                                column.Header.Caption = DataContext.Current.GetTranslation(columnDefinition.Label);
                            }

                            // These flags only switch features off; the grid-wide overrides below
                            // switch filtering and summaries on, so a definition with ShowFilter
                            // true simply leaves the grid default in force.
                            if (!columnDefinition.ShowFilter)
                            {
                                column.AllowRowFiltering = DefaultableBoolean.False;
                            }
                            if (!columnDefinition.ShowGroupBy)
                            {
                                column.AllowGroupBy = DefaultableBoolean.False;
                            }
                            if (!columnDefinition.ShowSummary)
                            {
                                column.AllowRowSummaries = AllowRowSummaries.False;
                            }

                            // A custom data filter replaces whatever editor the type styling chose
                            // with a new EditorWithText, and values pass through a
                            // CustomDataFilter built from the definition.
                            if (columnDefinition.CustomDataFilter != null)
                            {
                                var customDataFilter = new CustomDataFilter(columnDefinition.CustomDataFilter, null);
                                column.Editor     = new EditorWithText();
                                column.Editor.DataFilter = customDataFilter;
                            }

                            if (!string.IsNullOrEmpty(columnDefinition.GroupedValueSortSeperator))
                            {
                                // The closure captures this column's definition, so its separator
                                // is read each time a filter drop-down opens, not when the handler
                                // is attached.
                                beforeRowFilterDropDownEventHandler = delegate(object sender, BeforeRowFilterDropDownEventArgs e)
                                {
                                    foreach (ValueListItem item in e.ValueList.ValueListItems)
                                    {
                                        string displayText = item.DisplayText;

                                        if (displayText != null && displayText.Contains(columnDefinition.GroupedValueSortSeperator))
                                        {
                                            // Entries containing the separator show the text
                                            // between its first and second occurrence, e.g. with
                                            // "|" the entry "01|January" becomes "January" and
                                            // "a|b|c" becomes "b"; entries without the separator
                                            // are left as they are.
                                            item.DisplayText = displayText.Split(new string[] { columnDefinition.GroupedValueSortSeperator }, StringSplitOptions.None)[1];
                                        }
                                    }

                                };
                                // The handler goes on the grid's BeforeRowFilterDropDown event, so
                                // it runs whenever a filter drop-down list is about to open.
                                ultraGrid.BeforeRowFilterDropDown += beforeRowFilterDropDownEventHandler;
                            }
                        }
                    }
                }

                // Tag serves as a marker: any value other than a boxed true, including null or
                // some other object, counts as not yet configured, and the block below overwrites
                // Tag with true.
                bool? hasInitializationHandlers = ultraGrid.Tag as bool?;

                // Setting configurations for grid
                if (!(hasInitializationHandlers.HasValue && hasInitializationHandlers.Value))
                {
                    // Because the block is skipped once the marker is set, a later call with
                    // different allowMultiBand or allowGrouping values keeps the view style and
                    // grouping chosen by the first call.
                    ultraGrid.Tag = true;

                    // These three handlers are static and keep no per-grid state, so every
                    // configured grid can share them.
                    ultraGrid.MouseDown += ultraGrid_MouseDown;
                    ultraGrid.InitializeLayout                                                       += ultraGrid_InitializeLayout;
                    ultraGrid.BeforeCustomRowFilterDialog += ultraGrid_BeforeCustomRowFilterDialog;
                    // ResizeAllColumns fits all columns to the width of the grid, and the caption
                    // bar is hidden.
                    ultraGrid.DisplayLayout.AutoFitStyle                                             = AutoFitStyle.ResizeAllColumns;
                    ultraGrid.DisplayLayout.CaptionVisible                                           = DefaultableBoolean.False;
                    // Adding, deleting and updating rows are all switched off, which makes the
                    // grid read-only, while column widths can still be dragged freely.
                    ultraGrid.DisplayLayout.Override.AllowAddNew                                     = AllowAddNew.No;
                    ultraGrid.DisplayLayout.Override.AllowColSizing                                  = AllowColSizing.Free;
                    ultraGrid.DisplayLayout.Override.AllowDelete                                     = DefaultableBoolean.False;
                    ultraGrid.DisplayLayout.Override.AllowRowFiltering                               = DefaultableBoolean.True;
                    ultraGrid.DisplayLayout.Override.AllowRowSummaries                               = AllowRowSummaries.True;
                    ultraGrid.DisplayLayout.Override.AllowUpdate                                     = DefaultableBoolean.False;
                    // Clicking a cell selects its whole row, clicking headers sorts on several
                    // columns, and cells, columns and rows all allow extended selection.
                    ultraGrid.DisplayLayout.Override.CellClickAction                                 = CellClickAction.RowSelect;
                    ultraGrid.DisplayLayout.Override.HeaderClickAction                               = HeaderClickAction.SortMulti;
                    ultraGrid.DisplayLayout.Override.SelectTypeCell                                  = SelectType.Extended;
                    ultraGrid.DisplayLayout.Override.SelectTypeCol                                   = SelectType.Extended;
                    ultraGrid.DisplayLayout.Override.SelectTypeRow                                   = SelectType.Extended;
                    ultraGrid.DisplayLayout.UseFixedHeaders                                          = true;

                    // MultiBand shows child bands under their parent rows; SingleBand shows only
                    // the root band.
                    if (allowMultiBand)
                    {
                        ultraGrid.DisplayLayout.ViewStyle = ViewStyle.MultiBand;
                    }
                    else
                    {
                        ultraGrid.DisplayLayout.ViewStyle = ViewStyle.SingleBand;
                    }

                    if (allowGrouping)
                    {
                        // OutlookGroupBy shows the group-by box into which columns can be dragged;
                        // Vertical hides it, and grouping is switched off grid-wide.
                        ultraGrid.DisplayLayout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
                        ultraGrid.DisplayLayout.Override.AllowGroupBy = DefaultableBoolean.True;
                    }
                    else
                    {
                        ultraGrid.DisplayLayout.ViewStyleBand = ViewStyleBand.Vertical;
                        ultraGrid.DisplayLayout.Override.AllowGroupBy = DefaultableBoolean.False;
                    }

                    ultraGrid.DisplayLayout.Override.TipStyleCell                                    = TipStyle.ShowAlways;

                    // One ToolTip is created per grid, together with the handlers, and is disposed
                    // when the grid's Disposed event fires, so it lives exactly as long as the
                    // grid.
                    System.Windows.Forms.ToolTip toolTip1 = new System.Windows.Forms.ToolTip();
                    ultraGrid.Disposed += delegate(object disposedSender, EventArgs disposedArgs) { toolTip1.Dispose(); };
                    // On any key press while a cell is active, the balloon tip shows that cell's
                    // value as text, or an empty string for a null value; a key pressed with no
                    // active cell changes nothing.
                    ultraGrid.KeyDown += delegate(object sender, KeyEventArgs e)
                    {
                        if (ultraGrid.ActiveCell != null)
                        {
                            string cellText = ultraGrid.ActiveCell.Value != null ? ultraGrid.ActiveCell.Value.ToString() : string.Empty;

                            toolTip1.SetToolTip(ultraGrid, cellText);
                            toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
                            toolTip1.ToolTipTitle = @"Cell Value";
                            toolTip1.IsBalloon = true;
                            toolTip1.ShowAlways = true;
                            toolTip1.SetToolTip(ultraGrid, cellText);
                        }
                    };
                }

                // Set on every call, outside the marker block, so calling again after a language
                // change refreshes the group-by prompt.
                ultraGrid.DisplayLayout.GroupByBox.Prompt = DataContext.Current.Translations.fenladex_ug_drag_a_column_here_to_group_by_that_column;

                // The export menu is added after configuration; with a null tool strip this adds
                // nothing.
                AddExportMenuForGrid(ultraGrid, toolStrip);

                ultraGrid.EndUpdate();
                ultraGrid.ResumeRowSynchronization();
                ultraGrid.ResumeLayout();
            }
            catch (Exception ex)
            {
                // Any exception, including one raised while columns are configured, goes to the
                // application's handler and not to the caller.
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// To apply the same icon to grid filter dialogs.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        static void ultraGrid_BeforeCustomRowFilterDialog(object sender, BeforeCustomRowFilterDialogEventArgs e)
        {
            // Every custom filter dialog opened from a configured grid shows the application icon
            // instead of a default one.
            e.CustomRowFiltersDialog.Icon = UtilityBase.Current.ApplicationIcon;
        }

        /// <summary>
        /// To stop the error dialog:<br/>
        /// Results may have changed and the previous border information may no longer be valid. Please call AesultAutoResizeColumns again.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        static void ultraGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Each time the layout is initialized, for instance when a data source is bound, every
            // column is resized to fit the contents of all rows in its band.
            e.Layout.PerformAutoResizeColumns(true, PerformAutoSizeType.AllRowsInBand);
        }
        
        /// <summary>
        /// To move the current focus on the selected cell if that cell is not the active (current) cell.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        static void ultraGrid_MouseDown(object sender, MouseEventArgs e)
        {
          // SetAllowedKeys attaches this handler to an UltraGrid, so the sender is cast directly.
          UltraGrid ultraGrid = (UltraGrid)sender;

          if (e.Button == MouseButtons.Left)
          {
            // A hit test finds the UI element under the pointer and searches its context for a
            // row; clicks on headers, the group-by box or empty space find no row and change
            // nothing.
            UIElement current = ultraGrid.DisplayLayout.UIElement.ElementFromPoint(e.Location);
            UltraGridRow foundRow = current.GetContext(typeof(UltraGridRow)) as UltraGridRow;

            if (foundRow != null)
            {
              // Group-by rows and other non-data rows are not made active, so clicking a group
              // header keeps the previous active row.
              if (foundRow.IsDataRow)
              {
                ultraGrid.ActiveRow = foundRow;
              }
            }
          }
        }
        #endregion Grids

        #region vanilla export

        /// <summary>
        /// Adds the export menu for the grid to the tool strip, in the call form of the newer screens (with the state,
        /// the hosting control and the source of the rows to export): the menu exports the grid as
        /// AddExportMenuForGrid does.
        /// </summary>
        public static void AddExportMenu(this UltraGrid ultraGrid, Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Control host, ToolStrip toolStrip, Func<ResultSet> getResultSet = null, string objectName = null)
        {
            AddExportMenuForGrid(ultraGrid, toolStrip);
        }

        /// <summary>
        /// Adds the export menu for the specified <code>UltraGrid</code>.
        /// </summary>
        /// <param name="ultraGrid">The grid.</param>
        /// <param name="toolStrip">The strip to add the exports; no export if <code>null</code>.</param>
        public static void AddExportMenuForGrid(this UltraGrid   ultraGrid,
                                                ToolStrip   toolStrip)
        {
          // Each item below is added only when the user holds its privilege key; if none is held,
          // the drop-down button is still added but has no items.
          if (toolStrip != null)
          {
            ToolStripDropDownButton toolStripMenuExport = new ToolStripDropDownButton(DataContext.Current.Translations.fenladex_export,
                                                                                      (Image)Resources.saveHS
                                                                                      );

            if (UtilityBase.Current.IsUserPrivileged("Draritix.Excel.#"))
            {
              toolStripMenuExport.DropDownItems.Add(String.Format("{0} {1}",
                                                                  DataContext.Current.Translations.fenladex_export_to,
                                                                  DataContext.Current.Translations.fenladex_microsoft_excel),
                                                    Resources.mime_application_excel,
                                                    delegate (Object sender, EventArgs e) {
                                                        try
                                                        {
                                                          // Enforcing western because English is the base for .NET.
                                                          Draritix.Data.Formatting.FormatFactory.PushCultureInfo(System.Globalization.CultureInfo.GetCultureInfo("en-US"));

                                                          // The save dialog starts in the application
                                                          // directory and uses the xlsx extension; on a null
                                                          // path nothing is exported or announced.
                                                          var appDirectory = UtilityBase.Current.GetApplicationDirectory();
                                                          var dir = SaveFileHelper.SaveFile(LibraryUserInterface.GetTranslation("GenericFileExportNaming"), 
                                                                                            "xlsx",
                                                                                            LibraryUserInterface.GetTranslation("GenericFileExportDescription"),
                                                                                            appDirectory, 
                                                                                            true
                                                                                           );

                                                          if (dir != null)
                                                          {
                                                              // The grid's Text becomes the file name without its
                                                              // folder or extension, e.g. a path ending in
                                                              // "Orders.xlsx" gives "Orders"; this is set before
                                                              // the export is written.
                                                              ultraGrid.Text = Path.GetFileNameWithoutExtension(dir);
                                                              ultraGridExcelExporter1.Export(ultraGrid, dir);
                                                              // The notification comes only after Export returns;
                                                              // if Export throws, it is skipped and the exception
                                                              // is handled below.
                                                              LibraryUserInterface.NotifyExternalFormatCreated(dir);
                                                          }

                                                        }
                                                        catch (Exception ex)
                                                        {
                                                          UtilityBase.Current.HandleUnexpectedException(ex);
                                                        }
                                                        finally
                                                        {
                                                          // Popping in finally keeps the culture stack
                                                          // balanced whether the export succeeds, throws or is
                                                          // skipped for a null path.
                                                          Draritix.Data.Formatting.FormatFactory.PopCultureInfo();
                                                        }
                                                    }
                                                    );
            }
            if (UtilityBase.Current.IsUserPrivileged("Draritix.Excel.Document.#"))
            {
              toolStripMenuExport.DropDownItems.Add(String.Format("{0} {1}",
                                                                  DataContext.Current.Translations.fenladex_export_to,
                                                                  DataContext.Current.Translations.fenladex_adobe_pdf),
                                                    Resources.mime_application_pdf,
                                                    delegate (Object sender, EventArgs e) {
                                                        try
                                                        {
                                                          // The shared print document is given paper size and
                                                          // orientation again on every click; PaperSize takes
                                                          // hundredths of an inch, so 831 by 1175 means 8.31
                                                          // by 11.75 inches, which is then turned to
                                                          // landscape.
                                                          ultraGridPrintDocument1.DefaultPageSettings.PaperSize = new System.Drawing.Printing.PaperSize("A4", 831, 1175);
                                                          ultraGridPrintDocument1.DefaultPageSettings.Landscape = true;

                                                          // This opens a print preview of the clicked grid
                                                          // using the shared print document; no file path is
                                                          // asked for here.
                                                          ultraGrid.PrintPreview(ultraGridPrintDocument1, "", true);
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                          UtilityBase.Current.HandleUnexpectedException(ex);
                                                        }
                                                    }
                                                    );
            }
            if (UtilityBase.Current.IsUserPrivileged("Draritix.Excel.Word.#"))
            {
              toolStripMenuExport.DropDownItems.Add(String.Format("{0} {1}",
                                                                  DataContext.Current.Translations.fenladex_export_to,
                                                                  DataContext.Current.Translations.fenladex_microsoft_word),
                                                    Resources.mime_application_msword,
                                                    delegate (Object sender, EventArgs e) {
                                                        try
                                                        {
                                                          // Unlike the Excel item, the dialog gets no starting
                                                          // directory, and the grid's Text is left unchanged
                                                          // before the Word export.
                                                          var  dir = SaveFileHelper.SaveFile(LibraryUserInterface.GetTranslation("GenericFileExportNaming"), "docx", "MS Word File", null, true);

                                                          if (dir != null)
                                                          {
                                                              UtilityBase.Current.AssertNotNull(ultraGridWordWriter1, "ultraGridWordWriter1");

                                                              ultraGridWordWriter1.Export(ultraGrid, dir);

                                                              LibraryUserInterface.NotifyExternalFormatCreated(dir);
                                                          }
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                          UtilityBase.Current.HandleUnexpectedException(ex);
                                                        }
                                                    }
                                                    );
            }
            if (UtilityBase.Current.IsUserPrivileged("Draritix.Excel.Xps.#"))
            {
              toolStripMenuExport.DropDownItems.Add(String.Format("{0} {1}",
                                                                  DataContext.Current.Translations.fenladex_export_to,
                                                                  DataContext.Current.Translations.fenladex_microsoft_xps),
                                                    Resources.mime_application_vnd_ms_xpsdocument,
                                                    delegate (Object sender, EventArgs e) {
                                                        try
                                                        {
                                                          // XPS output goes through the shared document
                                                          // exporter, which Initialize set to landscape A4;
                                                          // the grid's Text is set to the file name first, as
                                                          // in the Excel item.
                                                          var  dir = SaveFileHelper.SaveFile(LibraryUserInterface.GetTranslation("GenericFileExportNaming"), "xps", "Microsoft XPS Document", null, true);

                                                          if (dir != null)
                                                          {
                                                              ultraGrid.Text = Path.GetFileNameWithoutExtension(dir);
                                                              ultraGridDocumentExporter1.Export(ultraGrid, dir, GridExportFileFormat.XPS);

                                                              LibraryUserInterface.NotifyExternalFormatCreated(dir);
                                                          }
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                          UtilityBase.Current.HandleUnexpectedException(ex);
                                                        }
                                                    }
                                                    );
            }
            if (UtilityBase.Current.IsUserPrivileged("Draritix.Print.#"))
            {
              toolStripMenuExport.DropDownItems.Add(DataContext.Current.Translations.fenladex_print,
                                                    Resources.PrintHS,
                                                    delegate (Object sender, EventArgs e) {
                                                        try
                                                        {
                                                          // The page settings are set again here as well,
                                                          // because the PDF item and other grids use the same
                                                          // print document.
                                                          ultraGridPrintDocument1.DefaultPageSettings.PaperSize                = new System.Drawing.Printing.PaperSize("A4", 831, 1175);
                                                          ultraGridPrintDocument1.DefaultPageSettings.Landscape                = true;

                                                          // Since the print document is shared, it is pointed
                                                          // at the clicked grid on every print before Print is
                                                          // called.
                                                          ultraGridPrintDocument1.Grid                                         = ultraGrid;
                                                          ultraGridPrintDocument1.Print();
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                          UtilityBase.Current.HandleUnexpectedException(ex);
                                                        }
                                                    }
                                                    );
            }

            // The drop-down button is appended after the strip's existing items.
            toolStrip.Items.Add(toolStripMenuExport);
          }
        }       
        #endregion vanilla export

        /// <summary>
        /// Gives the shared print document its name (the print job's title) in the current language.
        /// </summary>
        private static void SetTranslations()
        {
            // Only the print document's name changes with the language; export menus already built
            // keep the texts they were created with.
            ultraGridPrintDocument1.DocumentName = DataContext.Current.Translations.fenladex_print;
        }

        /// <summary>
        /// Gives the grid the colours of the application theme: its background, headers, row selectors, rows and the
        /// active and selected rows.
        /// </summary>
        public static void ApplyTheme(UltraGrid grid)
        {
            // ApplyTheme is not an extension method, so it is called as
            // UltraGridExtensionMethods.ApplyTheme(grid); these two lines colour the grid's
            // background and its general text.
            grid.DisplayLayout.Appearance.BackColor = AppTheme.WindowBackground;
            grid.DisplayLayout.Appearance.ForeColor = AppTheme.WindowText;

            UltraGridOverride gridOverride = grid.DisplayLayout.Override;

            // Headers and row selectors take the control colours, while ordinary rows take the
            // window colours, the same as the grid background.
            gridOverride.HeaderAppearance.BackColor = AppTheme.ControlBackground;
            gridOverride.HeaderAppearance.ForeColor = AppTheme.ControlText;
            gridOverride.RowSelectorAppearance.BackColor = AppTheme.ControlBackground;
            gridOverride.RowSelectorAppearance.ForeColor = AppTheme.ControlText;
            gridOverride.RowAppearance.BackColor = AppTheme.WindowBackground;
            gridOverride.RowAppearance.ForeColor = AppTheme.WindowText;
            // The active row and selected rows get the same highlight colours, so colour alone
            // does not tell the active row apart from a selected one.
            gridOverride.ActiveRowAppearance.BackColor = AppTheme.Highlight;
            gridOverride.ActiveRowAppearance.ForeColor = AppTheme.HighlightText;
            gridOverride.SelectedRowAppearance.BackColor = AppTheme.Highlight;
            gridOverride.SelectedRowAppearance.ForeColor = AppTheme.HighlightText;
        }
    }
}
