/*
 * A preferences pane that edits trace settings held by a TraceSettingsModel, either passed in or
 * created on first use. The first Activate builds a three-column table of check boxes, a folder
 * text box, an open-folder button and a read-only current-file box. Every Activate then copies the
 * model's state into those controls. User edits go through ApplyTraceChange, which runs the model
 * change on a worker thread, disables the inputs meanwhile and refreshes the controls afterwards.
 * The _updatingUi flag is set while code writes to the controls, so their change events do not
 * feed back into the model.
 */
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using System.Windows.Forms;

using AvalonDock;

using Draritix.Base.Implementation;

using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

public class TracePreferencesPane : AdvancedControl, IConfigurationPane, IDocument
{
    /// <summary>
    /// Model supplied to the constructor; when null, GlobalTraceSettingsModel creates one.
    /// </summary>
    private readonly TraceSettingsModel _traceSettingsModel;
    /// <summary>
    /// Model actually used, fixed on the first access of GlobalTraceSettingsModel.
    /// </summary>
    private TraceSettingsModel _model;

    /// <summary>
    /// Becomes true once Activate has built the controls; later activations only refresh them.
    /// </summary>
    private bool _firstActivation;
    /// <summary>
    /// True while code writes to the controls, so the CheckedChanged handlers and CommitFolder
    /// ignore those writes.
    /// </summary>
    private bool _updatingUi;

    private CheckBox _traceActiveCheck;
    private CheckBox _traceToFileCheck;
    private TextBox _traceFolderTextBox;
    private Button _openTraceFolderButton;
    private TextBox _traceFileTextBox;

    private IDocumentManager _documentManager;
    /// <summary>
    /// Task of the latest model change; it starts as a completed task, so it can be awaited before
    /// any change is made.
    /// </summary>
    private Task _operationTask = Task.CompletedTask;

    /// <summary>
    /// Constructor.
    /// </summary>

    public TracePreferencesPane(TraceSettingsModel model = null)
    {
        _traceSettingsModel = model;
    }

    /// <summary>
    /// The document manager being responsible for finding this document and re-using it instead of creating a new one.
    /// </summary>
    public IDocumentManager DocumentManager
    {
        get => _documentManager;

        private set
        {
            _documentManager = value;
        }
    }

    /// <summary>
    /// Whether serialization should be used for the current form state.
    /// </summary>
    /// <returns>True is serialization required. Trivial here.</returns>
    public bool ShouldSerializeDocumentManager()
    {
        return false;
    }

    /// <summary>
    /// Title for the tabpage.
    /// </summary>
    public string Title => DataContext.Current.Translations.fenladex_trace;

    /// <summary>
    /// Small image for the tabpage.
    /// </summary>
    public Image ImageSmall => Properties.Resources.trace_16;

    /// <summary>
    /// Completes after the change has run and the controls have been refreshed, or once the refresh
    /// is skipped because the pane is disposed.
    /// </summary>
    internal Task Operation
    {
        get => _operationTask;

        private set
        {
            _operationTask = value;
        }
    }

    /// <summary>
    /// Resolves once: the constructor's model if given, otherwise a new model built from ownerClass
    /// and executionOptionsClass. Later accesses return the same instance.
    /// </summary>
    private TraceSettingsModel GlobalTraceSettingsModel => _model ??= _traceSettingsModel ?? new TraceSettingsModel(
        ownerClass,
        executionOptionsClass);

    /// <summary>
    /// Save current state for this document to the backing medium.
    /// </summary>
    /// <returns>True on success, false otherwise.</returns>
    public bool Save()
    {
        return true;
    }

    /// <summary>
    /// Discard any unsaved changes.
    /// </summary>
    public void Discard()
    {
    }

    /// <summary>
    /// Notification that the document document is being activated.
    /// </summary>
    [SupportedOSPlatform("windows10.0")]
    public void Activate()
    {
        // Any failure while building or refreshing goes to the application error handler instead
        // of being thrown to the caller.
        try
        {
            if (!_firstActivation)
            {
                var translations = DataContext.Current.Translations;

                Controls.Clear();

                // Layout.

                var traceSettingsLayout = new TableLayoutPanel();
                traceSettingsLayout.Dock = DockStyle.Fill;
                // Columns: a fixed 220-pixel label column, a value column taking the remaining
                // width, and an auto-sized column for the information buttons.
                traceSettingsLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 220F));
                traceSettingsLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
                traceSettingsLayout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize, 30F));

                // Row index, incremented after each setting so each label and control pair lands
                // on its own row.
                int line = 0;

                // Trace active.

                traceSettingsLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize, 35F));

                traceSettingsLayout.Controls.Add(CreateLabel(translations.fenladex_trs_trace_active), 0, line);

                _traceActiveCheck = new CheckBox();

                _traceActiveCheck.Name                = "TraceActiveCheckBox";
                _traceActiveCheck.AccessibleName      = translations.fenladex_trs_trace_active;
                _traceActiveCheck.AccessibleDescription = translations.fenladex_trs_trace_active_tip;

                _traceActiveCheck.AutoSize            = true;
                _traceActiveCheck.Margin              = WindowsUIHelper.Padding3Around;
                _traceActiveCheck.Anchor              = AnchorStyles.Left;
                // Subscribed before any Checked value is set. RefreshStateFromModel later raises
                // this event and relies on _updatingUi to suppress it.
                _traceActiveCheck.CheckedChanged += OnTraceActiveChanged;

                traceSettingsLayout.Controls.Add(_traceActiveCheck, 1, line);

                traceSettingsLayout.Controls.Add(CreateInformationButton(translations.fenladex_trs_trace_active_tip), 2, line);

                line++;

                // Trace to file.

                traceSettingsLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize, 35F));

                traceSettingsLayout.Controls.Add(CreateLabel(translations.fenladex_trs_trace_to_file), 0, line);

                _traceToFileCheck = new CheckBox();

                _traceToFileCheck.Name = "TraceToFileCheckBox";
                _traceToFileCheck.AccessibleName = translations.fenladex_trs_trace_to_file;
                _traceToFileCheck.AccessibleDescription = translations.fenladex_trs_trace_to_file_tip;

                _traceToFileCheck.AutoSize            = true;
                _traceToFileCheck.Margin              = WindowsUIHelper.Padding3Around;
                _traceToFileCheck.Anchor              = AnchorStyles.Left;
                _traceToFileCheck.CheckedChanged += OnTraceToFileChanged;

                traceSettingsLayout.Controls.Add(_traceToFileCheck, 1, line);

                traceSettingsLayout.Controls.Add(CreateInformationButton(translations.fenladex_trs_trace_to_file_tip), 2, line);

                line++;

                // Trace folder.

                traceSettingsLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize, 35F));

                traceSettingsLayout.Controls.Add(CreateLabel(translations.fenladex_trs_trace_folder), 0, line);

                _traceFolderTextBox = new TextBox();

                _traceFolderTextBox.Name = "TraceFolderTextBox";
                _traceFolderTextBox.AccessibleName = translations.fenladex_trs_trace_folder;
                _traceFolderTextBox.AccessibleDescription = translations.fenladex_trs_trace_folder_tip;

                _traceFolderTextBox.Margin = WindowsUIHelper.Padding3Around;
                _traceFolderTextBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
                // The folder is committed both when focus leaves the box and when Enter is
                // pressed.
                _traceFolderTextBox.Leave += OnTraceFolderLeave;
                _traceFolderTextBox.KeyDown += OnTraceFolderKeyDown;

                traceSettingsLayout.Controls.Add(_traceFolderTextBox, 1, line);

                traceSettingsLayout.Controls.Add(CreateInformationButton(translations.fenladex_trs_trace_folder_tip), 2, line);

                line++;

                // Open folder.

                traceSettingsLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize, 35F));

                _openTraceFolderButton = new Button();

                _openTraceFolderButton.Name = "OpenTraceFolderButton";
                _openTraceFolderButton.Text = translations.fenladex_trs_open_folder;
                _openTraceFolderButton.AccessibleName = translations.fenladex_trs_open_folder;

                _openTraceFolderButton.AutoSize            = true;
                _openTraceFolderButton.Margin              = WindowsUIHelper.Padding3Around;
                _openTraceFolderButton.Anchor              = AnchorStyles.Left;
                _openTraceFolderButton.Click += OnOpenTraceFolder;

                // This button has no label or information button; it sits in the value column
                // under the folder box.
                traceSettingsLayout.Controls.Add(_openTraceFolderButton, 1, line);

                line++;

                // Trace file.

                traceSettingsLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize, 35F));

                traceSettingsLayout.Controls.Add(
                    CreateLabel(translations.fenladex_trace_file), 0, line);

                _traceFileTextBox = new TextBox();

                _traceFileTextBox.Name = "TraceFileTextBox";
                _traceFileTextBox.AccessibleName = translations.fenladex_trace_file;
                // Shows the model's current file and is written only by RefreshStateFromModel.
                _traceFileTextBox.ReadOnly = true;

                _traceFileTextBox.Margin = WindowsUIHelper.Padding3Around;
                _traceFileTextBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;

                traceSettingsLayout.Controls.Add(_traceFileTextBox, 1, line);

                line++;

                // Explanation.

                traceSettingsLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize, 35F));

                var explanationLabel =
                    CreateLabel(translations.fenladex_trs_explained);

                explanationLabel.Name    = "TraceExplainedLabel";
                explanationLabel.AutoSize = true;

                traceSettingsLayout.Controls.Add(explanationLabel, 0, line);

                // Spans all three columns so the explanation can use the full width.
                traceSettingsLayout.SetColumnSpan(explanationLabel, 3);

                line++;

                // Empty panel taking the rest.

                traceSettingsLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));

                // The last row is percentage-sized, so this empty panel absorbs spare height and
                // the auto-sized rows stay packed at the top.
                traceSettingsLayout.Controls.Add(new Panel(), 0, line);

                Controls.Add(traceSettingsLayout);

                _firstActivation = true;
            }

            // Runs on every activation, so the controls pick up model changes made while the pane
            // was hidden.
            RefreshStateFromModel();
        }
        catch (Exception exception)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                ownerClass, executionOptionsClass, null, exception);
        }
    }

    private static Label CreateLabel(string text)
    {
        var label =
            new Label
            {
                Margin  = WindowsUIHelper.Padding3Around,
                Anchor  = AnchorStyles.Left | AnchorStyles.Right
            };

        label.Text = text;
        return label;
    }

    private static InformationButton CreateInformationButton(string text)
    {
        return new()
        {
            Anchor    = AnchorStyles.None,
            InfoText = text
        };
    }

    /// <summary>
    /// Does nothing until Activate has built the controls.
    /// </summary>
    private void RefreshStateFromModel()
    {
        if (_traceActiveCheck == null
            || _traceToFileCheck == null
            || _traceFolderTextBox == null
            || _traceFileTextBox == null
            || _openTraceFolderButton == null)
        {
            return;
        }

        // Set before writing Checked and Text so the change handlers return early; the finally
        // block resets it even if reading the model throws.
        _updatingUi = true;
        try
        {
            var traceSettings = GlobalTraceSettingsModel.Current;

            _traceActiveCheck.Checked     = traceSettings.Active;
            _traceToFileCheck.Checked     = traceSettings.ToFile;
            // CurrentFile may be null and is then shown as an empty box. Folder is used directly,
            // and its length decides whether the open button is enabled.
            _traceFolderTextBox.Text      = GlobalTraceSettingsModel.Folder;
            _traceFileTextBox.Text        = GlobalTraceSettingsModel.CurrentFile ?? string.Empty;
            _openTraceFolderButton.Enabled = GlobalTraceSettingsModel.Folder.Length > 0;
        }
        finally
        {
            _updatingUi = false;
        }
    }

    /// <summary>
    /// Sets Enabled to the argument, so false disables and true enables the two check boxes and the
    /// folder box. The open-folder button is not touched.
    /// </summary>
    private void SetUiReadOnly(bool readOnly)
    {
        if (_traceActiveCheck != null)
        {
            _traceActiveCheck.Enabled = readOnly;
        }

        if (_traceToFileCheck != null)
        {
            _traceToFileCheck.Enabled = readOnly;
        }

        if (_traceFolderTextBox != null)
        {
            _traceFolderTextBox.Enabled = readOnly;
        }
    }

    /// <summary>
    /// Starts the change and stores its task in Operation without awaiting it, so the event handler
    /// returns at once.
    /// </summary>
    private void ApplyTraceChange(Func<TraceSettingsModel, TraceSettings> change)
    {
        Operation = ApplyTraceChangeAsyncCore(change);
    }

    private async Task ApplyTraceChangeAsyncCore(Func<TraceSettingsModel, TraceSettings> change)
    {
        // Captured before the await, so the worker thread uses this same instance.
        var originalModel = GlobalTraceSettingsModel;

        // _updatingUi is raised around disabling, because disabling the focused folder box can
        // move focus and raise Leave, which would otherwise commit the folder again.
        _updatingUi = true;
        SetUiReadOnly(false);
        _updatingUi = false;
        try
        {
            try
            {
                // The change runs on a thread-pool thread. Failures are reported, not rethrown, so
                // Operation still completes normally.
                await Task.Run(() => change(originalModel));
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    ownerClass, executionOptionsClass, null, exception);
            }
        }
        finally
        {
            // The await resumes on the captured context, normally the UI thread here. Controls are
            // re-enabled and reloaded from the model only while the pane is not disposed, which
            // also reverts the UI to the model's state when the change failed.
            if (!IsDisposed)
            {
                SetUiReadOnly(true);
                RefreshStateFromModel();
            }
        }
    }

    private void OnTraceActiveChanged(object sender, EventArgs e)
    {
        if (_updatingUi || _traceActiveCheck == null)
        {
            return;
        }

        // Checked is read here on the UI thread and captured as a bool, because the lambda runs on
        // a worker thread.
        var on = _traceActiveCheck.Checked;
        ApplyTraceChange(model => model.SwitchTrace(on));
    }

    private void OnTraceToFileChanged(object sender, EventArgs e)
    {
        if (_updatingUi || _traceToFileCheck == null)
        {
            return;
        }

        var on = _traceToFileCheck.Checked;
        ApplyTraceChange(model => model.SwitchTraceToFile(on, null));
    }

    private void OnTraceFolderLeave(object sender, EventArgs e)
    {
        CommitFolder();
    }

    private void OnTraceFolderKeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Enter)
        {
            e.Handled = true;
            // SuppressKeyPress also stops the KeyPress event, so the Enter key does not reach the
            // text box.
            e.SuppressKeyPress = true;
            CommitFolder();
        }
    }

    private void CommitFolder()
    {
        if (_updatingUi || _traceFolderTextBox == null)
        {
            return;
        }

        var folder = _traceFolderTextBox.Text;
        // Example: the text " Logs " against the model folder "logs" counts as unchanged, so
        // nothing is applied. When they differ, the untrimmed text is passed to ChangeFolder.
        if (!string.Equals(
                folder.Trim(),
                GlobalTraceSettingsModel.Folder,
                StringComparison.OrdinalIgnoreCase))
        {
            ApplyTraceChange(model => model.ChangeFolder(folder));
        }
    }

    private void OnOpenTraceFolder(object sender, EventArgs e)
    {
        try
        {
            // Opens the folder returned by the model's GetFolderToOpen; errors go to the
            // application error handler.
            GenericUIHelper.OpenFile(ownerClass, executionOptionsClass, GlobalTraceSettingsModel.GetFolderToOpen(), null);
        }
        catch (Exception exception)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                ownerClass, executionOptionsClass, null, exception);
        }
    }

    /// <summary>
    /// Notification that the document document is being deactivated.
    /// </summary>
    /// <returns>True on success, false when the document could not be deactivated.</returns>
    public bool Deactivate()
    {
        return true;
    }

    /// <summary>
    /// Initialize the tabpage.
    /// </summary>
    /// <param name="documentManager">IDocumentManager instance being able to find and re-use this control via the DocumentManager property.</param>
    public void Initialize([MaybeNull]IDocumentManager documentManager)
    {
        DocumentManager = documentManager;
    }

    PreferencePanes IConfigurationPane.Pane => PreferencePanes.Trace;
}
