/*
 * A Windows Forms control that shows DBMS output lines from a model's line store in a
 * DbmsOutputView, with a toolbar to switch collection on and off, clear the output and save it,
 * and a context menu for copy, select all and line wrap. Initialize binds a document and model,
 * registers the control as the model's helper and points the view at the store. Searches either
 * step through the store itself or, in show-all mode, swap the view's source to a
 * DbmsOutputLineFilter; the dbmsOutputLineFilter field records which source is active, and every
 * path that changes the source also resets or replaces it. Saving writes the file on a background
 * task while isDbmsExportInProgress and the disabled button block a second save. The click,
 * selection and toggle handlers report unexpected exceptions through ApplicationErrorHelper
 * instead of letting them escape.
 */
using Draritix.Basics;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;
using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Implements DrabeDexDbmsOutputHelper explicitly, so SetDbmsOutputEnabledUi is reachable only
/// through that interface, which Initialize hands to the model.
/// </summary>
public class QueryToolDbmsOutput : AdvancedControl, DrabeDexDbmsOutputHelper
{
    // Number of lines a filter scans per search.
    private const int dbmsOutputFilterBatchSize = 200;
    /// <summary>
    /// 1 MiB (1,048,576 bytes) buffer size for the FileStream that WriteDbmsOutputToFile opens.
    /// </summary>
    private const int dbmsOutputSaveBufferSize = 1024 * 1024;

    private ToolStripMenuItem dbmsOutputCopyMenu;
    private ToolStripMenuItem dbmsOutputSelectAllMenu;
    private ToolStripMenuItem dbmsOutputWordWrapMenu;
    private SearchToolStripBox dbmsOutputFind;
    /// <summary>
    /// Non-null only while the view shows a show-all filter instead of the store, so its null state
    /// tells the search and clear code which source the view currently has.
    /// </summary>
    private DbmsOutputLineFilter dbmsOutputLineFilter;
    /// <summary>
    /// Set on the UI thread before the background write and cleared in its finally, so a Save As
    /// click during a write returns early.
    /// </summary>
    private bool isDbmsExportInProgress;

    private ToolStripContainer dbmsOutputToolStripContainer;
    private ToolStrip dbmsOutputToolStrip;
    private DbmsOutputView dbmsOutputView;
    private ToolStripButton dbmsEnableToggleButton;
    private ToolStripButton dbmsClearButton;
    private ToolStripButton dbmsSaveAsButton;

    /// <summary>
    /// InitializeComponent must run first because the menu setup reads dbmsOutputView and the find
    /// box is added to dbmsOutputToolStrip; an exception is reported rather than thrown, which can
    /// leave the control partly built.
    /// </summary>
    public QueryToolDbmsOutput()
    {
        try
        {
            InitializeComponent();

            var contextMenuStrip = new ContextMenuStrip();

            // Text is null here; ApplyStaticTexts fills in the translated captions at the end of
            // the constructor.
            dbmsOutputCopyMenu = new ToolStripMenuItem(null,
                                                       Resources.copy_16,
                                                       copy_Click,
                                                       Keys.Control | Keys.C);

            dbmsOutputSelectAllMenu = new ToolStripMenuItem(null,
                                                            null, selectAll_Click,
                                                            Keys.Control | Keys.A);

            dbmsOutputWordWrapMenu = new ToolStripMenuItem(null,
                                                           Resources.wrap_word_16,
                                                           wordWrap_Click,
                                                           Keys.Alt | Keys.W);
            // Seeds the check mark from the view's starting wrap mode; wordWrap_Click keeps the
            // two in step afterwards.
            dbmsOutputWordWrapMenu.Checked = dbmsOutputView.WordWrap;

            contextMenuStrip.Items.AddRange(new ToolStripItem[]
                                        {
                                            dbmsOutputCopyMenu,
                                            dbmsOutputSelectAllMenu,
                                            new ToolStripSeparator(),
                                            dbmsOutputWordWrapMenu
                                        });

        
            dbmsOutputView.ContextMenuStrip = contextMenuStrip;
            dbmsOutputView.SelectionChanged += dbmsOutputView_SelectionChanged;
            // Copy requests raised by the view go through the same handler as the menu item, so
            // both apply the size limit in CopyDbmsOutputSelection.
            dbmsOutputView.CopyRequested    += copy_Click;

            // Starts disabled because nothing is selected yet; dbmsOutputView_SelectionChanged
            // enables it once a selection exists.
            dbmsOutputCopyMenu.Enabled      = false;

            // On disposal the model's DBMS output flag is set to false.
            Disposed                     += dbmsOutputTab_Disposed;

            // The find box calls DoDbmsOutputSearch with the search text, step and show-all flag
            // for each search.
            dbmsOutputFind = SearchToolStripBox.AddFind(ownerClass, executionOptionsClass, this, dbmsOutputToolStrip,
                                                        DataContext.Current.Translations.fenladex_find,
                                                        DataContext.Current.Translations.fenladex_querytool_search_dbms_output_supertip,
                                                        DoDbmsOutputSearch);

            ApplyStaticTexts();
        }
        catch (Exception x)
        {
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass,
                                                             executionOptionsClass,
                                                               null,
                                                               x,
                                                               false);
        }
    }

    /// <summary>
    /// Replaces the "{res:...}" placeholder texts set in InitializeComponent with translated
    /// captions and tooltips; all three buttons build their tips with the same function key.
    /// </summary>
    private void ApplyStaticTexts()
    {
        dbmsEnableToggleButton.Text     = DataContext.Current.Translations.fenladex_querytool_dbms_output;
        dbmsEnableToggleButton.ToolTipText =
            WindowsUIHelper.AddTipTextWithFunction(ownerClass,
                                                   executionOptionsClass,
                                                   DataContext.Current.Translations.fenladex_querytool_dbms_enable_supertip,
                                                   "fenladex_querytool_dbms_output",
                                                   dbmsEnableToggleButton);
     
        dbmsClearButton.Text               = DataContext.Current.Translations.fenladex_querytool_dbms_clear_output;
        dbmsClearButton.ToolTipText
            = WindowsUIHelper.AddTipTextWithFunction(ownerClass,
                                                     executionOptionsClass,
                                                     DataContext.Current.Translations.fenladex_querytool_dbms_clear_output_supertip,
                                                     "fenladex_querytool_dbms_output",
                                                     dbmsClearButton);
     
        // The trailing "..." marks that the button opens a file dialog before saving.
        dbmsSaveAsButton.Text               = DataContext.Current.Translations.fenladex_save_as + "...";
        dbmsSaveAsButton.ToolTipText
            = WindowsUIHelper.AddTipTextWithFunction(ownerClass,
                                                     executionOptionsClass,
                                                     DataContext.Current.Translations.fenladex_querytool_dbms_save_as_supertip,
                                                     "fenladex_querytool_dbms_output",
                                                     dbmsSaveAsButton);

        if (dbmsOutputCopyMenu != null)
            dbmsOutputCopyMenu.Text = DataContext.Current.Translations.fenladex_copy;

        if (dbmsOutputSelectAllMenu != null)
            dbmsOutputSelectAllMenu.Text = DataContext.Current.Translations.fenladex_select_all;

        if (dbmsOutputWordWrapMenu != null)
            dbmsOutputWordWrapMenu.Text = DataContext.Current.Translations.fenladex_line_wrap;

        dbmsOutputView.AccessibleName =  DataContext.Current.Translations.fenladex_querytool_dbms_output;
    }

    public QueryToolDocumentViewModel Document { get; private set; }

    /// <summary>
    /// Returns false so the Windows Forms designer never writes Document into generated code.
    /// </summary>
    public bool ShouldSerializeDocument()
    {
        return false;
    }

    /// <summary>
    /// Null until Initialize supplies a model; the handlers that need the store check it first.
    /// </summary>
    public QueryToolDbmsOutputViewModel Model { get; private set; }

    public bool ShouldSerializeModel()
    {
        return false;
    }

    /// <summary>
    /// A null model still records the document, but leaves the helper registration and the view's
    /// source as they were.
    /// </summary>
    public void Initialize(QueryToolDocumentViewModel document,
                           QueryToolDbmsOutputViewModel model)
    {   
        Document = document;
        Model   = model;

        if (model == null)
            return;

        model.SetSqlDbmsOutputHelper(this);
        // If the checked state changes, setting it raises dbmsEnableToggleButton_CheckedChanged,
        // which writes the same value back to the model that Model already points to.
        UpdateDbmsOutputButtonEnabled(model.IsDbmsOutputEnabled);

        // Any open filter was built from the replaced store, so drop it.
        dbmsOutputLineFilter = null;
        // follow: true is used whenever the store is the source and follow: false whenever a
        // filter is.
        dbmsOutputView.SetSource(model.DbmsOutputStore, follow: true);
    }

    private void dbmsOutputTab_Disposed(object sender, EventArgs e)
    {
        // Null-conditional because the control can be disposed without Initialize ever supplying a
        // model.
        Model?.SetDbmsOutputEnabled(ownerClass, executionOptionsClass, false);
    }

    private void copy_Click(object sender, EventArgs e)
    {
        try
        {
            CopyDbmsOutputSelection();
        }
        catch (Exception x)
        {
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass,
                                                             executionOptionsClass,
                                                               null,
                                                               x,
                                                               false);
        }
    }

    private void selectAll_Click(object sender, EventArgs e)
    {
        try
        {
            dbmsOutputView.SelectAll();
        }
        catch (Exception x)
        {
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass,
                                                             executionOptionsClass,
                                                               null,
                                                               x,
                                                               false);
        }
    }

    private void wordWrap_Click(object sender, EventArgs e)
    {
        try
        {
            // The view is flipped first and the check mark copied from it, so the menu always
            // shows the view's real state.
            dbmsOutputView.WordWrap = !dbmsOutputView.WordWrap;

            if (dbmsOutputWordWrapMenu != null)
                dbmsOutputWordWrapMenu.Checked = dbmsOutputView.WordWrap;
        }
        catch (Exception x)
        {
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass,
                                                             executionOptionsClass,
                                                               null,
                                                               x,
                                                               false);
        }
    }

    private void CopyDbmsOutputSelection()
    {
        // Without a selection nothing is copied and no message appears.
        if (!dbmsOutputView.HasSelection)
            return;

        // GetSelectedText materializes the selection as one string - refuse a selection big enough
        // to build a giant intermediate string rather than freezing or hitting OutOfMemoryException.
        string? selectedText = dbmsOutputView.GetSelectedText(50000000);
        // Null means the selection exceeds the limit; N0 formats the limit with the current
        // culture's group separators, e.g. 50,000,000.
        if (selectedText is null)
        {
            GenericUIHelper.ReportMessage(ownerClass,
                                          executionOptionsClass,
                                          null,
                                          StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_querytool_dbms_copy_too_large_par1,
                                                                     50000000.ToString("N0")),
                                          null,
                                          null,
                                          MessageType.Information,
                                          "itgenqtl290");
            return;
        }

        UtilityBase.Current.SetClipboardText(ownerClass,
                                             executionOptionsClass,
                                             "itgenwcb032",
                                             selectedText);
    }

    /// <summary>
    /// Returns false without a model; otherwise a show-all search goes to the filter path, and a
    /// step search restores the store if a filter was active, clears the selection for empty text
    /// and reports true, or returns what the view's Find reports.
    /// </summary>
    private bool DoDbmsOutputSearch(string searchText, SearchStep searchStep, bool showAll)
    {
        if (Model == null)
            return false;

        if (showAll)
            return DoDbmsOutputFilterSearch(searchText);

        // The store (not a filter) is the source here - if the last search was a filter,
        // put the store back first.
        bool restoredStoreSource = dbmsOutputLineFilter is not null;
        if (restoredStoreSource)
        {
            dbmsOutputLineFilter = null;
            dbmsOutputView.SetSource(Model.DbmsOutputStore, follow: true);
        }

        if (String.IsNullOrEmpty(searchText))
        {
            dbmsOutputView.ClearSelection();
            return true;
        }

        return dbmsOutputView.Find(searchText, searchStep);
    }

    /// <summary>
    /// Only called after DoDbmsOutputSearch has checked Model, so Model is not null here.
    /// </summary>
    private bool DoDbmsOutputFilterSearch(string searchText)
    {
        DbmsOutputLineStore store = Model.DbmsOutputStore;

        // Empty text ends filtering: the store goes back into the view only if a filter was
        // active, and the search reports success.
        if (String.IsNullOrEmpty(searchText))
        {
            if (dbmsOutputLineFilter is not null)
            {
                dbmsOutputLineFilter = null;
                dbmsOutputView.SetSource(store, follow: true);
            }

            return true;
        }

        // A new filter is built only when none exists, the current one reports IsStale, or its
        // Text differs ordinally, so "Abc" and "abc" count as different searches; repeating the
        // same text keeps the existing filter untouched.
        if (dbmsOutputLineFilter == null || dbmsOutputLineFilter.IsStale || !String.Equals(dbmsOutputLineFilter.Text, searchText, StringComparison.Ordinal))
        {
            dbmsOutputLineFilter = new DbmsOutputLineFilter(store, searchText);
            // Only the first batch of 200 lines is scanned before the filter is shown, so it can
            // still be incomplete.
            dbmsOutputLineFilter.Scan(dbmsOutputFilterBatchSize);
            dbmsOutputView.SetSource(dbmsOutputLineFilter, follow: false);
        }

        // Reports a hit when matches were found or the scan is unfinished, e.g. Count 0 with
        // IsComplete false returns true, while Count 0 with IsComplete true returns false.
        return dbmsOutputLineFilter.Count > 0 || !dbmsOutputLineFilter.IsComplete;
    }

    private void dbmsOutputView_SelectionChanged(object sender, EventArgs e)
    {
        try
        {
            if (dbmsOutputCopyMenu != null)
                dbmsOutputCopyMenu.Enabled = dbmsOutputView.HasSelection;
        }
        catch (Exception x)
        {
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass,
                                                             executionOptionsClass,
                                                               null,
                                                               x,
                                                               false);
        }
    }

    /// <summary>
    /// An async void handler; the try/catch also catches exceptions raised after the await, so they
    /// are reported rather than reaching the message loop.
    /// </summary>
    private async void dbmsSaveAsButton_Click(object sender, EventArgs e)
    {
        try
        {
            await SaveDbmsOutputAsync();
        }
        catch (Exception x)
        {
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass,
                                                             executionOptionsClass,
                                                               null,
                                                               x,
                                                               false);
        }
    }

    // Asks for a file name and writes all collected output to it in the background.
    private async Task SaveDbmsOutputAsync()
    {
        // Returns early without a model or while an earlier save is still writing.
        if (Model == null || isDbmsExportInProgress)
            return;

        using SaveFileDialog saveFileDialog = UtilityBase.Current.GetSaveFileDialog("dbms-output");
        // Pairs of description and pattern: the text filter comes first and is therefore the one
        // selected, then an all-files entry.
        saveFileDialog.Filter
            = DataContext.Current.Translations.fenladex_txt_with_file_pattern
            + "|*.txt|"
            + StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_all_files_file_filter_par1, "*.*")
            + "|*.*";
        saveFileDialog.DefaultExt     = "txt";
        saveFileDialog.AddExtension   = true;

        // This control sets DbmsOutputFilePath only after a successful write below, so a set value
        // repeats the last completed save from here.
        string defaultPath = Document?.DbmsOutputFilePath;

        if (!String.IsNullOrEmpty(defaultPath))
        {
            // Reuse the exact path (directory and file name) from the last save for this tab.
            string directory = Path.GetDirectoryName(defaultPath);

            if (!String.IsNullOrEmpty(directory))
                saveFileDialog.InitialDirectory = directory;
            saveFileDialog.FileName = Path.GetFileName(defaultPath);
        }
        else
        {
            // GetDirectoryName runs only when FilePath has text; an empty directory leaves the
            // dialog's own starting folder in place.
            string documentDirectory = String.IsNullOrEmpty(Document?.FilePath)
                                           ? null
                                           : Path.GetDirectoryName(Document.FilePath);

            if (!String.IsNullOrEmpty(documentDirectory))
                saveFileDialog.InitialDirectory = documentDirectory;

            // E.g. title "report.sql" proposes "report-dbms-output.txt", and a missing document or
            // title proposes "output-dbms-output.txt".
            saveFileDialog.FileName = Path.GetFileNameWithoutExtension(Document?.Title ?? "output") + "-dbms-output.txt";
        }

        if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
            return;

        string fileName = saveFileDialog.FileName;
        // The store and file name are captured on the UI thread so the background task uses
        // neither Model nor the dialog.
        DbmsOutputLineStore store = Model.DbmsOutputStore;
        DateTime startedAtUtc = DateTime.UtcNow;

        // These three settings are restored in the finally whether the write succeeds or throws.
        isDbmsExportInProgress = true;
        dbmsSaveAsButton.Enabled = false;
        UseWaitCursor = true;

        try
        {
            // WriteDbmsOutputToFile is static and gets ownerClass, executionOptionsClass and the
            // store as arguments, so the thread-pool task reads no instance state; after the
            // await, execution resumes on the UI thread, so the updates to Document and the
            // controls below happen there.
            long bytesWritten = await Task.Run(() => WriteDbmsOutputToFile(ownerClass,
                                                                           executionOptionsClass,
                                                                           store,
                                                                           fileName));

            if (Document != null)
                Document.DbmsOutputFilePath = fileName;

            // The time is measured from after the dialog closed, so it covers only the write and
            // what follows it.
            TimeSpan duration      = DateTime.UtcNow - startedAtUtc;
            double durationInMs = duration.TotalMilliseconds;

            DraritixTrace.WriteLine(ownerClass,
                                     executionOptionsClass,
                                     $"Saved {bytesWritten:N0} bytes of DBMS output of document '{Document?.Title}' to '{fileName}' in {durationInMs:N0} ms.",
                                     "itgenqtl291",
                                     durationMs: durationInMs,
                                     quantity: bytesWritten);
        }
        finally
        {
            isDbmsExportInProgress = false;
            dbmsSaveAsButton.Enabled = true;
            UseWaitCursor = false;
        }
    }

    // Streams every collected DBMS output line to the given file.
    private static long WriteDbmsOutputToFile(GlobalState ownerClass,
                                              ExecutionOptions executionOptionsClass,
                                              DbmsOutputLineStore store,
                                              string fileName)
    {
        // Both stay null unless set, so the finally reports either the byte count of a finished
        // write or the exception of a failed one.
        Exception? caught = null;
        long? numberOfBytes = null;

        try
        {
            using FileStream fileStream = new FileStream(fileName,
                                                         FileMode.Create,
                                                         FileAccess.Write,
                                                         FileShare.None,
                                                         dbmsOutputSaveBufferSize);

            // The copy is passed the application's shutdown token.
            long bytesWritten = store.CopyTo(fileStream,
                                             BaseSystemHelper.ShutdownToken);
            numberOfBytes = bytesWritten;

            return bytesWritten;
        }
        catch (Exception x)
        {
            caught = x;

            // Rethrows with the original stack trace, so the exception reaches the awaiting
            // SaveDbmsOutputAsync and is reported by the click handler.
            throw;
        }
        finally
        {
            // Register the file, also when the save failed.
            ManagedFilesUtility.RegisterFileAction(ownerClass,
                                                   executionOptionsClass,
                                                   ManagedFileStoreAction.StorageOnly,
                                                   ManagedFileTypes.TemporarySecondary,
                                                   "itgenqtl306",
                                                   fileName,
                                                   sizeBytes: numberOfBytes,
                                                   fileException: caught);
        }
    }

    /// <summary>
    /// Sends the checked state to the model, then redraws the button from Model.IsDbmsOutputEnabled
    /// instead of from the click, so the button shows the model's state even if it differs; in that
    /// case setting Checked raises this handler once more with the model's value.
    /// </summary>
    private void dbmsEnableToggleButton_CheckedChanged(object sender, EventArgs e)
    {
        try
        {
            if (Model == null)
                return;

            Model.SetDbmsOutputEnabled(ownerClass,
                                       executionOptionsClass,
                                       dbmsEnableToggleButton.Checked);

            UpdateDbmsOutputButtonEnabled(Model.IsDbmsOutputEnabled);
        }
        catch (Exception x)
        {
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass,
                                                             executionOptionsClass,
                                                               null,
                                                               x,
                                                               false);
        }
    }

    /// <summary>
    /// Called by the model through the helper registered in Initialize.
    /// </summary>
    void DrabeDexDbmsOutputHelper.SetDbmsOutputEnabledUi(bool enabled)
    {
        UpdateDbmsOutputButtonEnabled(enabled);
    }

    /// <summary>
    /// Green when enabled and red when disabled; red matches the default image set in
    /// InitializeComponent.
    /// </summary>
    private void UpdateDbmsOutputButtonEnabled(bool enabled)
    {
        dbmsEnableToggleButton.Checked = enabled;

        if (enabled)
        {
            dbmsEnableToggleButton.Image  = Resources.green_16;
        }
        else
        {
            dbmsEnableToggleButton.Image = Resources.red_16;
        }
    }

    private void dbmsClearButton_Click(object sender, EventArgs e)
    {
        try
        {
            if (Model == null)
                return;

            Model.DbmsOutputStore.Clear();

            // A filter over the cleared store would keep pointing at rows that no longer exist -
            // swap in a fresh (empty) one with the same search text.
            if (dbmsOutputLineFilter != null)
            {
                // The new filter keeps the old search text but is not scanned here, unlike in
                // DoDbmsOutputFilterSearch.
                dbmsOutputLineFilter = new DbmsOutputLineFilter(Model.DbmsOutputStore, dbmsOutputLineFilter.Text);
                dbmsOutputView.SetSource(dbmsOutputLineFilter, follow: false);
            }
        }
        catch (Exception x)
        {
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass,
                                                             executionOptionsClass,
                                                               null,
                                                               x,
                                                               false);
        }
    }

    /// <summary>
    /// A ToolStripContainer fills the control, with the toolbar in its top panel and the output
    /// view in its content panel; CheckOnClick makes the enable button toggle itself and raise
    /// CheckedChanged, and the "{res:...}" texts are overwritten by ApplyStaticTexts.
    /// </summary>
    private void InitializeComponent()
    {
        dbmsOutputToolStripContainer = new ToolStripContainer();
        dbmsOutputView = new DbmsOutputView();
        dbmsOutputToolStrip = new ToolStrip();
        dbmsEnableToggleButton = new ToolStripButton();
        dbmsClearButton = new ToolStripButton();
        dbmsSaveAsButton = new ToolStripButton();
        dbmsOutputToolStripContainer.ContentPanel.SuspendLayout();
        dbmsOutputToolStripContainer.TopToolStripPanel.SuspendLayout();
        dbmsOutputToolStripContainer.SuspendLayout();
        dbmsOutputToolStrip.SuspendLayout();
        SuspendLayout();
        //
        // dbmsOutputToolStripContainer
        //
        dbmsOutputToolStripContainer.ContentPanel.Controls.Add(dbmsOutputView);
        dbmsOutputToolStripContainer.ContentPanel.Size = new Size(725, 254);
        dbmsOutputToolStripContainer.Dock = DockStyle.Fill;
        dbmsOutputToolStripContainer.Location = new Point(0, 0);
        dbmsOutputToolStripContainer.Name = "dbmsOutputToolStripContainer";
        dbmsOutputToolStripContainer.Size = new Size(725, 279);
        dbmsOutputToolStripContainer.TabIndex = 0;
        dbmsOutputToolStripContainer.Text = "dbmsOutputToolStripContainer";
        dbmsOutputToolStripContainer.TopToolStripPanel.Controls.Add(dbmsOutputToolStrip);
        //
        // dbmsOutputView
        //
        dbmsOutputView.Dock = DockStyle.Fill;
        dbmsOutputView.Location = new Point(0, 0);
        dbmsOutputView.Name = "dbmsOutputView";
        dbmsOutputView.Size = new Size(725, 254);
        dbmsOutputView.TabIndex = 0;
        //
        // dbmsOutputToolStrip
        //
        dbmsOutputToolStrip.Dock = DockStyle.None;
        dbmsOutputToolStrip.Items.AddRange(new ToolStripItem[]
                                           {
                                               dbmsEnableToggleButton,
                                               dbmsClearButton,
                                               dbmsSaveAsButton
                                           });
        dbmsOutputToolStrip.Location = new Point(3, 0);
        dbmsOutputToolStrip.Name = "dbmsOutputToolStrip";
        dbmsOutputToolStrip.Stretch = true;
        dbmsOutputToolStrip.Size = new Size(168, 25);
        dbmsOutputToolStrip.TabIndex = 0;
        //
        // dbmsEnableToggleButton
        //
        dbmsEnableToggleButton.CheckOnClick = true;
        dbmsEnableToggleButton.Image = Resources.red_16;
        dbmsEnableToggleButton.ImageTransparentColor = Color.Magenta;
        dbmsEnableToggleButton.Name = "dbmsEnableToggleButton";
        dbmsEnableToggleButton.Size = new Size(156, 22);
        dbmsEnableToggleButton.Text = "{res:fenladex_dbms_output}";
        dbmsEnableToggleButton.CheckedChanged += dbmsEnableToggleButton_CheckedChanged;
        //
        // dbmsClearButton
        //
        dbmsClearButton.Image = Resources.new_16;
        dbmsClearButton.ImageTransparentColor = Color.Magenta;
        dbmsClearButton.Name = "dbmsClearButton";
        dbmsClearButton.Size = new Size(156, 22);
        dbmsClearButton.Text = "{res:fenladex_querytool_dbms_clear_output}";
        dbmsClearButton.Click += dbmsClearButton_Click;
        //
        // dbmsSaveAsButton
        //
        dbmsSaveAsButton.Image = Resources.save_as_16;
        dbmsSaveAsButton.ImageTransparentColor = Color.Magenta;
        dbmsSaveAsButton.Name = "dbmsSaveAsButton";
        dbmsSaveAsButton.Size = new Size(156, 22);
        dbmsSaveAsButton.Text = "{res:fenladex_save_as}";
        dbmsSaveAsButton.Click += dbmsSaveAsButton_Click;
        //
        // QueryToolDbmsOutput
        //
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(dbmsOutputToolStripContainer);
        Name = "QueryToolDbmsOutput";
        Size = new Size(725, 279);
        dbmsOutputToolStripContainer.ContentPanel.ResumeLayout(false);
        dbmsOutputToolStripContainer.TopToolStripPanel.ResumeLayout(false);
        dbmsOutputToolStripContainer.TopToolStripPanel.PerformLayout();
        dbmsOutputToolStripContainer.ResumeLayout(false);
        dbmsOutputToolStripContainer.PerformLayout();
        dbmsOutputToolStrip.ResumeLayout(false);
        dbmsOutputToolStrip.PerformLayout();
        ResumeLayout(false);
    }
}
