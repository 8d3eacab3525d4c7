/*
 * Shows the texts of one application in a virtual grid with an editing pane, filter toolbars and a
 * status line, and saves a row's edited translation through the row source when the user leaves
 * that row. Open prepares the choices, counts, first window of rows, the session's texts,
 * similarity index and glossary on a background task, and hands them to the user interface thread
 * through BeginInvoke. Later windows of rows are read ahead as the grid asks for cells, and a
 * generation counter drops reads that belong to a superseded load. The session filter object is
 * written by the toolbars and selectors and read by every fetch, so each path that reloads calls
 * LeaveActiveRow first and stops when the row cannot be saved. Showing a row fills the three text
 * boxes, runs the quality checks, lists similar translations and versions, and colours glossary
 * terms, while _suppressEditorChange and _suppressGridRefresh keep writes made from code from
 * being taken as user edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.Automation;
using Infragistics.Win.UltraWinGrid;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// The Translation Workbench: the texts of one application in a virtual grid, with the source, the translation
  /// under edit, the machine proposal and two reference translations next to each other. A translation is saved
  /// when the user leaves its row.
  /// </summary>
  public class TranslationWorkbenchControl : AdvancedControl
  {
    /// <summary>
    /// Raised on the user interface thread when opening has finished, successfully or not.
    /// </summary>
    public event EventHandler? Prepared;

    /// <summary>
    /// True while <see cref="Open"/> is preparing the control on a background thread.
    /// </summary>
    public bool IsPreparing => _isPreparing;

    /// <summary>
    /// The translations object of the data context; its properties supply every caption, tooltip
    /// and accessible name used by this control.
    /// </summary>
    private static Draritix.Producer.Data.Translations Repository => DataContext.Current.Translations;

    /// <summary>
    /// Reads rows, counts, texts, versions and the glossary, and saves rows; called on the user
    /// interface thread and, during Open and read ahead, from background tasks.
    /// </summary>
    private readonly ITranslationWorkbenchRowSource _source;
    /// <summary>
    /// The session's filter, changed in place by the toolbars and selectors and passed to every
    /// fetch and save, so a change takes effect on the next reload.
    /// </summary>
    private readonly TranslationWorkbenchFilter _filter;
    /// <summary>
    /// When true, the editor, the editor buttons and the editing menu items stay disabled, and
    /// LeaveActiveRow and LeaveRow report success without saving anything.
    /// </summary>
    private readonly bool _workbenchReadOnly;

    /// <summary>
    /// The glossary of the session's target language; AcceptSessionTexts, ReplaceGlossaryTerm and
    /// AddSelectionToGlossary each assign a new catalogue rather than changing the current one.
    /// </summary>
    private GlossaryCatalogue? _glossary;
    /// <summary>
    /// Highlights glossary terms in the grid's cells; each of the three methods that assign
    /// _glossary hands the new catalogue to it as well.
    /// </summary>
    private GlossaryHighlightDrawFilter? _glossaryDrawFilter;

    /// <summary>
    /// The similarity index over the source texts of the session; null until it has been built.
    /// </summary>
    private SimilarTextIndex? _similarTextIndex;

    /// <summary>
    /// The target text per resource code in the target language of the session.
    /// </summary>
    private readonly Dictionary<string, string> _translationByResourceCode =
      new Dictionary<string, string>(StringComparer.Ordinal);

    /// <summary>
    /// The source text per resource code, as indexed in <see cref="_similarTextIndex"/>.
    /// </summary>
    private readonly Dictionary<string, string> _sourceByResourceCode =
      new Dictionary<string, string>(StringComparer.Ordinal);

    /// <summary>
    /// The target language the texts of the session were loaded for.
    /// </summary>
    private string? _indexedLanguageCode;

    /// <summary>
    /// Caption above the versions list; arrangeColumns renames it when the target language changes.
    /// </summary>
    private Label _versionsCaption;

    /// <summary>
    /// An exact match with a stored translation of the row shown, offered for an empty editor.
    /// </summary>
    private SimilarTranslationEntry? _perfectMatch;

    /// <summary>
    /// Each item's Tag holds its SimilarTranslationEntry, which the context menu, the double click
    /// and the perfect match click all read back.
    /// </summary>
    private ListView _similarTranslationsList;
    private ListView _versionList;
    /// <summary>
    /// Rows above, detail pane below; its splitter is placed once by PaneDistancesLayout.
    /// </summary>
    private SplitContainer _panes;
    /// <summary>
    /// The three text boxes above, the similar translations and versions below.
    /// </summary>
    private SplitContainer _textEditors;
    /// <summary>
    /// Similar translations on the left, versions on the right.
    /// </summary>
    private SplitContainer _resourceSimilarContainer;

    /// <summary>
    /// The row shown in the pane below the grid, which LeaveActiveRow saves and the menus act on;
    /// assigned only by ShowRowInPane.
    /// </summary>
    private TranslationWorkbenchRow? _activeRow;
    /// <summary>
    /// True while code writes the editor text, so EditorTextChanged does not take the write as an
    /// edit of the row.
    /// </summary>
    private bool _suppressEditorChange;

    /// <summary>
    /// The buttons below the editor by action, filled in BuildPanes; while it is empty
    /// UpEditorButtons returns at once.
    /// </summary>
    private readonly Dictionary<EditorAction, Button> _editorButtons = new Dictionary<EditorAction, Button>();
    /// <summary>
    /// Each editor button's tooltip without its shortcut, kept so upEditorButton can rebuild the
    /// tooltip and accessible description whenever the enabled state changes.
    /// </summary>
    private readonly Dictionary<EditorAction, string> _editorButtonTips = new Dictionary<EditorAction, string>();

    /// <summary>
    /// True while the grid row is written from code, so its cell updates are not taken as edits.
    /// </summary>
    private bool _suppressGridRefresh;

    /// <summary>
    /// True while a read ahead of rows runs on a background thread.
    /// </summary>
    private bool _loadInFlight;

    /// <summary>
    /// The number of rows the grid has asked to be loaded.
    /// </summary>
    private int _rowsTargetCount;

    /// <summary>
    /// True while selector items or indexes are set from code, so FilterSelectionChanged does not
    /// reload.
    /// </summary>
    private bool _suppressSelectorChange;

    /// <summary>
    /// Language codes in the order of the target selector's items; the reference selectors list the
    /// same codes one position later, after their none item.
    /// </summary>
    private readonly List<string> _targetLanguageCodes = new List<string>();
    /// <summary>
    /// Application codes in the order of the machine selector's items, which also sit one position
    /// later, after the none item.
    /// </summary>
    private readonly List<string> _machineApplicationCodes = new List<string>();

    /// <summary>
    /// Bumped by each load, so a read ahead of an earlier load does not fill in the next one.
    /// </summary>
    private int _loadGeneration;

    /// <summary>
    /// The layout of the grid as delivered, taken back when a saved layout lacks columns or the user resets it.
    /// </summary>
    private UltraGridLayout? _findLayout;

    /// <summary>
    /// Where the last right click hit a text box, in its client coordinates; the term menu actions
    /// use it because they run after the pointer has moved onto the menu.
    /// </summary>
    private Point _textMenuLocation;
    /// <summary>
    /// Rows saved in this session; the loaded rows label mentions it once it is above zero.
    /// </summary>
    private int _savedCount;
    /// <summary>
    /// Set once the splitters have been placed, so later layouts keep the distances the user drags.
    /// </summary>
    private bool _paneDistanceSet;

    /// <summary>
    /// The description resource code per language code.
    /// </summary>
    private readonly Dictionary<string, string> _languageDescriptionResourceCodes =
      new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Holds only a row count; each cell value is supplied on request by GridCellDataRequested from
    /// _rows.
    /// </summary>
    private Infragistics.Win.UltraWinDataSource.UltraDataSource _dataSource;
    private UltraGrid _grid;

    private ToolStrip _applicationStrip;
    private ToolStrip _filterStrip;
    private ToolStrip _textFilterStrip;
    private Panel _statusPanel;
    /// <summary>
    /// Fills the status panel; its right padding is set by OnTrendTimer to keep the text clear of
    /// the items placed by hand on the right.
    /// </summary>
    private Label _countsLabel;
    /// <summary>
    /// Shows how many rows are read of the filtered total, and the saved count.
    /// </summary>
    private Label _loadedLabel;
    private ProgressBar _progressBar;
    private Label _percentageLabel;
    private Label _throughputLabel;
    private ThroughputSparkline _sparkline;
    /// <summary>
    /// Refreshes the throughput caption and sparkline every five seconds, so they move on even when
    /// nothing is saved.
    /// </summary>
    private System.Windows.Forms.Timer _trendTimer;
    /// <summary>
    /// Counts the translations added and updated in the session and the rows still to do; fed by
    /// LeaveRow and TakeOverEditedTranslation.
    /// </summary>
    private TranslationThroughput _throughput;

    private RichTextBox _sourceBox;
    /// <summary>
    /// Carries the perfect match as its Suggestion, set by UpPerfectMatch.
    /// </summary>
    private TranslationTextBox _editorBox;
    private RichTextBox _machineBox;
    private Label _checkLabel;
    private Label _originLabel;
    private Label _machineKeyLabel;
    /// <summary>
    /// Rewritten by ShowFindingsSeverity with the error or warning count of the shown row.
    /// </summary>
    private Label _targetCaption;

    /// <summary>
    /// Filled by PopulateSelectors once preparing has finished; until then it has no items.
    /// </summary>
    private ToolStripComboBox _targetLanguageSelector;
    private ToolStripComboBox _reference1Selector;
    private ToolStripComboBox _reference2Selector;
    private ToolStripComboBox _machineSelector;
    private ToolStripComboBox _showMode;
    private ToolStripTextBox _resourceCodeFilter;
    private ToolStripTextBox _textFilter;
    private ToolStripComboBox _textColumnSelector;
    private ToolStripTextBox _minimumLength;
    private ToolStripTextBox _maximumLength;
    /// <summary>
    /// Empty means no changed since filter.
    /// </summary>
    private NullableDateTimePicker _changedSince;
    private ToolStripButton _hideIndependent;

    /// <summary>
    /// The sort the rows were last read in; ApplyNewSort compares it with the grid's headers to
    /// decide whether to reload.
    /// </summary>
    private TranslationWorkbenchSortColumn _sortColumn;

    private bool _sortAscending = true;

    /// <summary>
    /// The total of rows matching the filter, at the last load.
    /// </summary>
    private int _totalRowCount;

    /// <summary>
    /// Floats centred over the grid while preparing, and keeps the failure text when preparing
    /// fails.
    /// </summary>
    private Label _preparationLabel;
    private bool _isPreparing;

    /// <summary>
    /// A filter or sort changed while preparing; applied when preparing is done.
    /// </summary>
    private bool _reapplyPending;

    /// <summary>
    /// Longest glossary term taken from a selection; a longer selection is cut to its first 240
    /// characters.
    /// </summary>
    private const int MaximumTermLength = 240;

    /// <summary>
    /// When the grid asks for a cell within this many rows of the end of _rows, the next rows are
    /// read ahead.
    /// </summary>
    private const int ReadAheadMargin = 100;

    /// <summary>
    /// Width of the outline around the editor, and the inset of a disabled button's repainted
    /// caption.
    /// </summary>
    private const int BorderPixels = 2;

    /// <summary>
    /// The table holding the text boxes; the editor outline is painted on it because the outline
    /// lies just outside the editor's bounds.
    /// </summary>
    private TableLayoutPanel _checkPanel;
    /// <summary>
    /// Colour of the editor outline, or null for none; changed only by ShowFindingsSeverity.
    /// </summary>
    private Color? _issueBorderColor;

    /// <summary>
    /// Factor by which the text boxes and the preparation label enlarge the control's font: 10
    /// points become 14.4.
    /// </summary>
    private const float TextFontScale = 1.44f;

    /// <summary>
    /// The grid layout categories read, written and restored; the same value is used by LoadLayout,
    /// SaveLayout and ResetLayout so all three cover the same settings.
    /// </summary>
    private const PropertyCategories LayoutCategories = (PropertyCategories)485;

    /// <summary>
    /// File name of the grid layout in the user's layout directory.
    /// </summary>
    private const string LayoutFileName = "Draritix-Studio-Translation-Workbench.xml";

    /// <summary>
    /// Rows are read from the repository per window of this many rows.
    /// </summary>
    private const int RowBatchSize = 200;

    /// <summary>
    /// The rows read so far, in sort order; a grid row's index is its index here, and rows at or
    /// beyond Count have not been read yet.
    /// </summary>
    private readonly List<TranslationWorkbenchRow> _rows = new List<TranslationWorkbenchRow>();

    /// <summary>
    /// One tooltip shared by the glossary cards of the text boxes, the editor buttons and the
    /// changed since picker.
    /// </summary>
    private readonly ToolTip _cardTip = new ToolTip();

    /// <summary>
    /// Trailing line breaks are trimmed off typed text with these, so a text ending in line breaks
    /// is saved without them.
    /// </summary>
    private static readonly char[] NewLineCharacters = { '\r', '\n' };

    /// <summary>
    /// Relative weight of each preparation step, one per PreparationStep value in order; their
    /// total of 245 makes up the whole progress bar.
    /// </summary>
    private static readonly int[] _progressStepWeights = { 10, 50, 60, 100, 5, 20 };

    /// <summary>
    /// Colour of glossary terms that are not language independent in the text boxes.
    /// </summary>
    private static readonly Color TranslatableTermColor = Color.FromArgb(86, 156, 214);

    /// <summary>
    /// Colour of language independent glossary terms in the text boxes.
    /// </summary>
    private static readonly Color LanguageIndependentTermColor = Color.FromArgb(206, 145, 120);

    public TranslationWorkbenchControl(
      ITranslationWorkbenchRowSource source,
      TranslationWorkbenchFilter filter,
      bool isReadOnly = false)
    {
      _source = source;
      _filter = filter;
      _workbenchReadOnly = isReadOnly;

      NameGuiAction("fenladex_translation_workbench");

      // The language descriptions are read before the toolbars are built, because the source
      // language box shows languageDescription of the source code; on any failure the map is
      // emptied and bare codes are shown instead.
      try
      {
        foreach (KeyValuePair<string, string> language in source.FetchLanguages(ownerClass, executionOptionsClass, filter.ApplicationCode))
        {
          _languageDescriptionResourceCodes[language.Key] = language.Value;
        }
      }
      catch (Exception)
      {
        _languageDescriptionResourceCodes.Clear();
      }

      // InitializeGrid comes after this, as it needs the grid and data source created here.
      InitializeComponent();

      InitializeGrid();
    }

    /// <summary>
    /// Lays the control out: three toolbars and the status line above the rows, and below the rows the texts of the
    /// active row, the similar translations and the versions.
    /// </summary>
    private void InitializeComponent()
    {
      Dock = DockStyle.Fill;
      BackColor = System.Drawing.SystemColors.Window;

      _panes = new SplitContainer
      {
        Dock = DockStyle.Fill,
        Orientation = Orientation.Horizontal,
        AccessibleName = Repository.fenladex_tlw_rows_and_detail
      };
      Layout += PaneDistancesLayout;

      _grid = new UltraGrid
      {
        Dock = DockStyle.Fill,
        AccessibleName = Repository.fenladex_translations
      };
      _dataSource = new Infragistics.Win.UltraWinDataSource.UltraDataSource(components);
      _grid.DataSource = _dataSource;

      _loadedLabel = new Label
      {
        Dock = DockStyle.Bottom,
        Height = 20,
        TextAlign = System.Drawing.ContentAlignment.MiddleLeft,
        BackColor = System.Drawing.Color.FromArgb(255, 251, 214),
        Padding = new Padding(8, 0, 0, 0),
        AccessibleName = Repository.fenladex_tlw_loaded_rows
      };

      _preparationLabel = new Label
      {
        AutoSize = true,
        Padding = new Padding(16, 10, 16, 10),
        Visible = false,
        AccessibleName = Repository.fenladex_tlw_preparation_step
      };

      _panes.Panel1.Controls.Add(_grid);
      _panes.Panel1.Controls.Add(_loadedLabel);
      _panes.Panel1.Controls.Add(_preparationLabel);
      _preparationLabel.BringToFront();
      _panes.Panel1.Resize += PreparationLabelMoved;
      _preparationLabel.SizeChanged += PreparationLabelMoved;
      _panes.Panel2.Controls.Add(BuildPanes());

      _statusPanel = new Panel
      {
        Dock = DockStyle.Top,
        Height = 22
      };
      _countsLabel = new Label
      {
        Dock = DockStyle.Fill,
        TextAlign = System.Drawing.ContentAlignment.MiddleLeft,
        ForeColor = System.Drawing.Color.FromArgb(109, 109, 109),
        Padding = new Padding(8, 0, 0, 0),
        AutoEllipsis = true,
        AccessibleName = Repository.fenladex_tlw_key_counts
      };

      _progressBar = new ProgressBar
      {
        Width = 90,
        Height = 10,
        Minimum = 0,
        Maximum = 100,
        Value = 100,
        AccessibleName = Repository.fenladex_tlw_preparation
      };

      _throughput = new TranslationThroughput(DateTime.UtcNow);

      _throughputLabel = new Label
      {
        Height = 16,
        AutoSize = true,
        TextAlign = System.Drawing.ContentAlignment.MiddleRight,
        ForeColor = System.Drawing.Color.FromArgb(109, 109, 109),
        AccessibleName = Repository.fenladex_tlw_session,
        Text = _throughput.Describe(DateTime.UtcNow)
      };
      _sparkline = new ThroughputSparkline
      {
        Width = 76,
        Height = 14,
        Throughput = _throughput,
        AccessibleDescription = string.Join(
          " ",
          Repository.fenladex_tlw_sparkline_minutes,
          Repository.fenladex_tlw_sparkline_press)
      };
      _sparkline.Click += SparklineClick;
      _percentageLabel = new Label
      {
        Width = 46,
        Height = 16,
        Text = "100 %",
        TextAlign = System.Drawing.ContentAlignment.MiddleRight,
        AccessibleName = Repository.fenladex_tlw_prepared_percent
      };
      _statusPanel.Controls.Add(_countsLabel);
      _statusPanel.Controls.Add(_progressBar);
      _statusPanel.Controls.Add(_percentageLabel);
      _statusPanel.Controls.Add(_throughputLabel);
      _statusPanel.Controls.Add(_sparkline);
      _progressBar.BringToFront();
      _percentageLabel.BringToFront();
      _throughputLabel.BringToFront();
      _sparkline.BringToFront();

      _trendTimer = new System.Windows.Forms.Timer { Interval = 5000 };
      _trendTimer.Tick += TrendTimerTick;
      _trendTimer.Start();

      _statusPanel.Resize += StatusPanelResize;

      _applicationStrip = CreateApplicationStrip();

      _filterStrip = CreateFilterStrip();

      _textFilterStrip = CreateTextFilterStrip();

      Controls.Add(_panes);
      Controls.Add(_statusPanel);
      Controls.Add(_textFilterStrip);
      Controls.Add(_filterStrip);
      Controls.Add(_applicationStrip);
    }

    /// <summary>
    /// Sets the splitters once, the first time the control is high enough.
    /// </summary>
    private void PaneDistancesLayout(object? sender, LayoutEventArgs e)
    {
      // Waits for a height of at least 400 pixels and sets the distances only once. Example: a
      // height of 800 puts the main splitter at 400, a text area 300 high splits at 200, and a
      // lower area 1000 wide at 600.
      if (_paneDistanceSet || _panes == null || _panes.Height < 400)
      {
        return;
      }

      _panes.SplitterDistance = _panes.Height / 2;

      if (_textEditors != null && _textEditors.Height > 260)
      {
        _textEditors.SplitterDistance = _textEditors.Height * 2 / 3;
      }

      if (_resourceSimilarContainer != null && _resourceSimilarContainer.Width > 600)
      {
        _resourceSimilarContainer.SplitterDistance = _resourceSimilarContainer.Width * 3 / 5;
      }

      _paneDistanceSet = true;
    }

    private void TrendTimerTick(object? sender, EventArgs e)
    {
      UpThroughput();
    }

    private void StatusPanelResize(object? sender, EventArgs e)
    {
      // The right-hand items of the status line are placed by hand, not docked, so every resize
      // lays them out again.
      OnTrendTimer();
    }

    /// <summary>
    /// Places the progress, the session caption and the sparkline on the right of the status line, leaving out
    /// what does not fit.
    /// </summary>
    private void OnTrendTimer()
    {
      // Items go right to left from 12 pixels in from the edge. Example at a width of 1300: the
      // percentage starts at 1242 and the progress bar at 1144, with the caption and sparkline
      // further left, 16 pixels apart.
      int cardinal = _statusPanel.ClientSize.Width - 12;

      // The progress bar shows above 700 pixels, the throughput caption above 1000 and the
      // sparkline above 1200; each is still positioned while hidden.
      bool progressVisible = _statusPanel.ClientSize.Width > 700;

      _progressBar.Visible = progressVisible;
      _percentageLabel.Left = cardinal - _percentageLabel.Width;
      _percentageLabel.Top = 3;
      _progressBar.Left = _percentageLabel.Left - _progressBar.Width - 8;
      _progressBar.Top = 6;

      // The throughput caption goes left of the progress bar, or of the percentage when the bar is
      // hidden.
      int after = progressVisible ? _progressBar.Left : _percentageLabel.Left;

      _throughputLabel.Visible = _statusPanel.ClientSize.Width > 1000;
      _throughputLabel.Left = after - _throughputLabel.Width - 16;
      _throughputLabel.Top = 3;

      _sparkline.Visible = _statusPanel.ClientSize.Width > 1200;
      _sparkline.Left = _throughputLabel.Left - _sparkline.Width - 16;
      _sparkline.Top = 4;

      // The counts label fills the panel, so its right padding reserves the space up to the
      // leftmost item; at a width of 800 only the bar shows, at 644, and the padding becomes 800 -
      // 644 + 8 = 164.
      int after2 = _sparkline.Visible ? _sparkline.Left : _throughputLabel.Visible ? _throughputLabel.Left : _progressBar.Left;
      _countsLabel.Padding = new Padding(8, 0, _statusPanel.ClientSize.Width - after2 + 8, 0);
    }

    /// <summary>
    /// The toolbar with the application, the languages and the actions on the whole workbench.
    /// </summary>
    private ToolStrip CreateApplicationStrip()
    {
      ToolStrip strip = new ToolStrip
      {
        Dock = DockStyle.Top,
        GripStyle = ToolStripGripStyle.Hidden,
        AccessibleName = Repository.fenladex_languages
      };
      strip.Renderer = new OutlinedToolStripRenderer();

      string applicationCaption = Repository.fenladex_tlw_application;
      string sourceCaption = Repository.fenladex_tlw_source_language;
      string targetCaption = Repository.fenladex_tlw_target_language;
      string machineCaption = Repository.fenladex_tlw_machine_translations;
      string reference1Caption = Repository.fenladex_tlw_reference_1;
      string reference2Caption = Repository.fenladex_tlw_reference_2;

      strip.Items.Add(new ToolStripLabel(applicationCaption));
      // The application is shown, not chosen: a read-only box with the filter's application code.
      strip.Items.Add(new ToolStripTextBox { AutoSize = false, Text = _filter.ApplicationCode, ReadOnly = true, Width = 260, AccessibleName = applicationCaption });
      strip.Items.Add(new ToolStripLabel(sourceCaption));
      // The source language is also fixed for the session and shown with its description.
      strip.Items.Add(new ToolStripTextBox { Text = languageDescription(_filter.SourceLanguageCode), ReadOnly = true, Width = 150, ToolTipText = Repository.fenladex_tlw_source_language_tip, AccessibleName = sourceCaption });
      strip.Items.Add(new ToolStripLabel(targetCaption));
      // Drop-down lists, so only their items can be picked; the items come from PopulateSelectors.
      _targetLanguageSelector = new ToolStripComboBox { AutoSize = false, Width = 156, DropDownStyle = ComboBoxStyle.DropDownList, AccessibleName = targetCaption };
      strip.Items.Add(_targetLanguageSelector);
      strip.Items.Add(new ToolStripLabel(machineCaption));
      _machineSelector = new ToolStripComboBox { AutoSize = false, Width = 208, DropDownStyle = ComboBoxStyle.DropDownList, AccessibleName = machineCaption };
      strip.Items.Add(_machineSelector);
      strip.Items.Add(new ToolStripLabel(reference1Caption));
      _reference1Selector = new ToolStripComboBox { AutoSize = false, Width = 143, DropDownStyle = ComboBoxStyle.DropDownList, AccessibleName = reference1Caption };
      strip.Items.Add(_reference1Selector);
      strip.Items.Add(new ToolStripLabel(reference2Caption));
      _reference2Selector = new ToolStripComboBox { AutoSize = false, Width = 143, DropDownStyle = ComboBoxStyle.DropDownList, AccessibleName = reference2Caption };
      strip.Items.Add(_reference2Selector);

      // All four selectors share one handler, which reads all of them back into the filter
      // together.
      foreach (ToolStripComboBox selector in new[] { _targetLanguageSelector, _machineSelector, _reference1Selector, _reference2Selector })
      {
        selector.SelectedIndexChanged += FilterSelectionChanged;
      }

      strip.Items.Add(new ToolStripSeparator());

      ToolStripButton checkQualityButton = new ToolStripButton(Repository.fenladex_tlw_check_quality)
      {
        AccessibleName = Repository.fenladex_tlw_check_quality,
        ToolTipText = Repository.fenladex_tlw_check_quality_all_tip + "  (Ctrl+Shift+Q)"
      };
      // Checks every stored translation of the target language, not only the rows read into the
      // grid.
      checkQualityButton.Click += (sender, e) => CheckQualityOfAll();
      strip.Items.Add(checkQualityButton);

      ToolStripButton refreshButton = new ToolStripButton(Repository.fenladex_refresh)
      {
        AccessibleName = Repository.fenladex_refresh,
        ToolTipText = Repository.fenladex_tlw_refresh_tip
      };
      // Refresh applies the filter fields as they stand, so fields typed but not yet applied take
      // effect too.
      refreshButton.Click += (sender, e) => ApplyFilter();
      strip.Items.Add(refreshButton);

      ToolStripButton resetLayoutButton = new ToolStripButton(Repository.fenladex_tlw_reset_layout)
      {
        AccessibleName = Repository.fenladex_tlw_reset_layout,
        ToolTipText = Repository.fenladex_tlw_reset_layout_tip
      };
      resetLayoutButton.Click += ResetClick;
      strip.Items.Add(resetLayoutButton);

      strip.Items.Add(new ToolStripButton(Repository.fenladex_help) { AccessibleName = Repository.fenladex_help });

      return strip;
    }

    /// <summary>
    /// The toolbar with the filters on the keys: what to show, the resource code, changed since and language
    /// independence.
    /// </summary>
    private ToolStrip CreateFilterStrip()
    {
      ToolStrip strip = new ToolStrip
      {
        Dock = DockStyle.Top,
        GripStyle = ToolStripGripStyle.Hidden,
        AccessibleName = Repository.fenladex_tlw_key_filters
      };
      strip.Renderer = new OutlinedToolStripRenderer();

      string showCaption = Repository.fenladex_tlw_show;
      string resourceCodeCaption = Repository.fenladex_tlw_resource_code;
      string changedSinceCaption = Repository.fenladex_tlw_changed_since;
      string hideIndependentCaption = Repository.fenladex_tlw_hide_language_independent;

      strip.Items.Add(new ToolStripLabel(showCaption));
      _showMode = new ToolStripComboBox { AutoSize = false, Width = 428, AccessibleName = showCaption };
      _showMode.Items.AddRange(new object[]
      {
        Repository.fenladex_tlw_show_all,
        Repository.fenladex_tlw_show_translated,
        Repository.fenladex_tlw_show_untranslated,
        Repository.fenladex_tlw_show_untranslated_with_proposal,
        Repository.fenladex_tlw_show_untranslated_without_proposal
      });
      // The items follow the order of TranslationWorkbenchShowMode, since mode and index are cast
      // into each other here and in ApplyFilter.
      _showMode.SelectedIndex = (int)_filter.ShowMode;
      strip.Items.Add(_showMode);

      strip.Items.Add(new ToolStripLabel(resourceCodeCaption));
      _resourceCodeFilter = new ToolStripTextBox { AutoSize = false, Width = 169, Text = _filter.ResourceCodePattern ?? string.Empty, AccessibleName = resourceCodeCaption };
      strip.Items.Add(_resourceCodeFilter);

      // A nullable picker, so it can hold no date at all, which ApplyFilter turns into no changed
      // since filter.
      _changedSince = AuditForm.CreateDateTimeControl();
      // Shows date and time with a fixed UTC suffix, matching ApplyFilter, which takes the picked
      // value as UTC.
      _changedSince.CustomFormat = "dd'-'MM'-'yyyy' 'HH':'mm':'ss' UTC'";
      ResetChangedSince();
      // Once the picker has a window handle, an empty picker is reset again after the current
      // message has been handled.
      _changedSince.HandleCreated += ChangedSinceHandleCreated;
      _cardTip.SetToolTip(_changedSince, Repository.fenladex_tlw_changed_since_tip);

      strip.Items.Add(new ToolStripLabel(changedSinceCaption) { ToolTipText = Repository.fenladex_tlw_changed_since_tip });
      strip.Items.Add(new ToolStripControlHost(_changedSince)
      {
        AutoSize = false,
        Width = 190,
        AccessibleName = changedSinceCaption,
        AccessibleDescription = Repository.fenladex_tlw_changed_since_tip
      });

      _hideIndependent = new ToolStripButton(hideIndependentCaption)
      {
        CheckOnClick = true,
        Checked = _filter.HideLanguageIndependent,
        AccessibleName = hideIndependentCaption,
        ToolTipText = Repository.fenladex_tlw_hide_independent_tip
      };
      strip.Items.Add(_hideIndependent);

      // Enter in the resource code field or the picker applies the filter; show mode and hide
      // independent take effect on the next apply.
      _resourceCodeFilter.KeyDown += FilterKeyDown;
      _changedSince.KeyDown += FilterKeyDown;

      return strip;
    }

    /// <summary>
    /// The toolbar with the filters on the texts: a text in a column and the length range.
    /// </summary>
    private ToolStrip CreateTextFilterStrip()
    {
      ToolStrip strip = new ToolStrip
      {
        Dock = DockStyle.Top,
        GripStyle = ToolStripGripStyle.Hidden,
        AccessibleName = Repository.fenladex_tlw_text_filters
      };
      strip.Renderer = new OutlinedToolStripRenderer();

      string textCaption = Repository.fenladex_text;

      strip.Items.Add(new ToolStripLabel(textCaption));
      _textFilter = new ToolStripTextBox { AutoSize = false, Width = 195, AccessibleName = textCaption };
      strip.Items.Add(_textFilter);

      strip.Items.Add(new ToolStripLabel(Repository.fenladex_tlw_in_column));
      _textColumnSelector = new ToolStripComboBox { AutoSize = false, Width = 143, AccessibleName = Repository.fenladex_tlw_text_column };
      // The item order must match TranslationWorkbenchTextColumn, as ApplyFilter casts the
      // selected index into it.
      _textColumnSelector.Items.AddRange(new object[]
      {
        Repository.fenladex_tlw_source_language,
        Repository.fenladex_tlw_target_language,
        Repository.fenladex_tlw_column_machine,
        Repository.fenladex_tlw_reference_1,
        Repository.fenladex_tlw_reference_2
      });
      // The text filter searches the source column by default.
      _textColumnSelector.SelectedIndex = 0;
      strip.Items.Add(_textColumnSelector);

      strip.Items.Add(new ToolStripLabel(Repository.fenladex_tlw_length) { ToolTipText = Repository.fenladex_tlw_length_tip });
      _minimumLength = CreateLengthBox(((ITranslator)Helpers.Translations).GetTranslationOfKey(ownerClass, executionOptionsClass, "fenladex_minimum_length"));
      strip.Items.Add(_minimumLength);
      strip.Items.Add(new ToolStripLabel(Repository.fenladex_tlw_length_through) { ToolTipText = Repository.fenladex_tlw_length_tip });
      _maximumLength = CreateLengthBox(Repository.fenladex_maximum_length);
      strip.Items.Add(_maximumLength);

      // Enter in any of the three boxes applies the filter.
      foreach (ToolStripTextBox box in new[] { _textFilter, _minimumLength, _maximumLength })
      {
        box.KeyDown += FilterKeyDown;
      }

      ToolStripButton applyButton = new ToolStripButton(Repository.fenladex_tlw_apply) { AccessibleName = Repository.fenladex_tlw_apply };
      applyButton.Click += (sender, e) => ApplyFilter();
      strip.Items.Add(applyButton);

      ToolStripButton resetButton = new ToolStripButton(Repository.fenladex_tlw_reset) { AccessibleName = Repository.fenladex_tlw_reset };
      resetButton.Click += ClearFilterClick;
      strip.Items.Add(resetButton);

      return strip;
    }

    /// <summary>
    /// A short text box that accepts digits only.
    /// </summary>
    private static ToolStripTextBox CreateLengthBox(string accessibleName)
    {
      // Five digits at most, so a length reaches 99999 and always fits an int.
      ToolStripTextBox box = new ToolStripTextBox
      {
        AutoSize = false,
        Width = 52,
        MaxLength = 5,
        TextBoxTextAlign = HorizontalAlignment.Right,
        ToolTipText = Repository.fenladex_tlw_length_tip,
        AccessibleName = accessibleName
      };

      box.KeyPress += (sender, e) =>
      {
        // Control characters pass, so Backspace and clipboard shortcuts still work; any other key
        // that is not a digit is swallowed.
        e.Handled = !char.IsControl(e.KeyChar) && (e.KeyChar < '0' || e.KeyChar > '9');
      };

      // Pasted text keeps its digits only.
      box.TextChanged += (sender, e) =>
      {
        // Example: pasting '12a3' leaves '123'; writing the box raises TextChanged once more,
        // which then finds nothing to remove and stops.
        string digits = new string(box.Text.Where(c => c >= '0' && c <= '9').ToArray());

        if (!string.Equals(digits, box.Text, StringComparison.Ordinal))
        {
          box.Text = digits;
        }
      };

      return box;
    }

    private static int? ParseLength(ToolStripTextBox? box)
    {
      // NumberStyles.None accepts digits only, without sign or spaces. Example: '0042' gives 42,
      // while a blank or absent box gives null, meaning no bound.
      if (!int.TryParse(NullIfBlank(box?.Text), NumberStyles.None, CultureInfo.InvariantCulture, out int length))
      {
        return null;
      }

      return length;
    }

    /// <summary>
    /// Enter in a filter field applies the filter.
    /// </summary>
    private void FilterKeyDown(object? sender, KeyEventArgs e)
    {
      // Only a plain Enter applies; Shift+Enter and every other key pass through.
      if (e.KeyData != Keys.Enter)
      {
        return;
      }

      e.Handled = true;
      // SuppressKeyPress keeps the Enter from reaching the box as a character.
      e.SuppressKeyPress = true;
      ApplyFilter();
    }

    /// <summary>
    /// Empties the changed since picker, with its calendar set to today.
    /// </summary>
    private void ResetChangedSince()
    {
      // Does nothing while the picker does not exist yet.
      if (_changedSince == null)
      {
        return;
      }

      // The value goes to today's UTC date and then to null, so the emptied picker opens its
      // calendar on today.
      _changedSince.Value = DateTime.UtcNow.Date;
      _changedSince.Value = null;
    }

    private void ChangedSinceHandleCreated(object? sender, EventArgs e)
    {
      // Deferred through BeginInvoke so the reset runs after handle creation has finished.
      _changedSince.BeginInvoke((Action)ResetEmptyChangedSince);
    }

    private void ResetEmptyChangedSince()
    {
      // A date already picked is kept; only an empty picker is reset.
      if (!_changedSince.Value.HasValue)
      {
        ResetChangedSince();
      }
    }

    /// <summary>
    /// The text boxes use an enlarged version of the control's font.
    /// </summary>
    private void ApplyTextBoxFonts()
    {
      // A new Font is built for each box from the control's current font; the FontChanged handler
      // calls this again so the boxes follow later font changes.
      foreach (RichTextBox box in new RichTextBox[] { _sourceBox, _editorBox, _machineBox })
      {
        box.Font = new Font(Font.FontFamily, Font.Size * TextFontScale, Font.Style, Font.Unit);
      }
    }

    /// <summary>
    /// The lower pane: the source, the translation under edit and the machine proposal with the checks and the
    /// editor buttons, and below them the similar translations and the versions.
    /// </summary>
    private Control BuildPanes()
    {
      Panel host = new Panel { Dock = DockStyle.Fill, Padding = new Padding(8) };

      _originLabel = new Label
      {
        Dock = DockStyle.Fill,
        TextAlign = System.Drawing.ContentAlignment.MiddleRight,
        AutoSize = false,
        Margin = Padding.Empty,
        ForeColor = System.Drawing.Color.FromArgb(109, 109, 109),
        AccessibleName = Repository.fenladex_origin
      };

      // Four rows: captions, the three texts, the check line and the button row; the check line
      // and the buttons sit under the editor in the middle column only.
      TableLayoutPanel boxes = new TableLayoutPanel
      {
        Dock = DockStyle.Fill,
        ColumnCount = 3,
        RowCount = 4,
        MinimumSize = new Size(0, 150)
      };
      // Kept so InvalidateEditorBorder can repaint the outline on this table.
      _checkPanel = boxes;
      // The outline lies two pixels outside the editor, on the table's surface, so the table draws
      // it.
      boxes.Paint += (sender, e) => PaintEditorBorder(e);
      // A resize moves the editor, so the whole table is repainted to drop the old outline.
      boxes.SizeChanged += (sender, e) => boxes.Invalidate();
      boxes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 34f));
      boxes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 33f));
      boxes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 33f));
      boxes.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
      boxes.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
      boxes.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
      boxes.RowStyles.Add(new RowStyle(SizeType.Absolute, 40f));

      // Captions use the filter's codes at build time; the target caption is rewritten by
      // ShowFindingsSeverity, and the machine caption shows the none text when no machine
      // application is set.
      string sourceCaption = StringifyFormat.FormatSafe(Repository.fenladex_tlw_pane_source_par1, _filter.SourceLanguageCode);
      string targetCaption = StringifyFormat.FormatSafe(Repository.fenladex_tlw_pane_target_par1, _filter.TargetLanguageCode);
      string machineCaption = StringifyFormat.FormatSafe(Repository.fenladex_tlw_machine_caption_par1, _filter.MachineApplicationCode ?? Repository.fenladex_tlw_versions_none);

      boxes.Controls.Add(new Label { Text = sourceCaption, Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleLeft }, 0, 0);

      TableLayoutPanel targetHeader = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 1, Margin = Padding.Empty };
      targetHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.AutoSize));
      targetHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 100f));
      _targetCaption = new Label
      {
        Text = targetCaption,
        AutoSize = true,
        Anchor = AnchorStyles.Left,
        TextAlign = System.Drawing.ContentAlignment.MiddleLeft,
        Margin = Padding.Empty
      };
      targetHeader.Controls.Add(_targetCaption, 0, 0);
      targetHeader.Controls.Add(_originLabel, 1, 0);
      boxes.Controls.Add(targetHeader, 1, 0);

      TableLayoutPanel machineHeader = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 1, Margin = Padding.Empty };
      machineHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.AutoSize));
      machineHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 100f));
      machineHeader.Controls.Add(new Label
      {
        Text = machineCaption,
        AutoSize = true,
        Anchor = AnchorStyles.Left,
        TextAlign = System.Drawing.ContentAlignment.MiddleLeft,
        Margin = Padding.Empty
      }, 0, 0);
      _machineKeyLabel = new Label
      {
        Dock = DockStyle.Fill,
        TextAlign = System.Drawing.ContentAlignment.MiddleRight,
        AutoSize = false,
        AutoEllipsis = true,
        Margin = Padding.Empty,
        ForeColor = System.Drawing.Color.FromArgb(109, 109, 109),
        AccessibleName = Repository.fenladex_tlw_machine_key
      };
      machineHeader.Controls.Add(_machineKeyLabel, 1, 0);
      boxes.Controls.Add(machineHeader, 2, 0);

      _sourceBox = new RichTextBox
      {
        ReadOnly = true,
        Dock = DockStyle.Fill,
        BorderStyle = BorderStyle.FixedSingle,
        BackColor = System.Drawing.SystemColors.Control,
        AccessibleName = sourceCaption,
        AccessibleDescription = Repository.fenladex_read_only
      };
      // Read-only for a read-only workbench; its accessible description later also carries the
      // perfect match suggestion.
      _editorBox = new TranslationTextBox
      {
        Dock = DockStyle.Fill,
        BorderStyle = BorderStyle.FixedSingle,
        ReadOnly = _workbenchReadOnly,
        AccessibleName = targetCaption,
        AccessibleDescription = targetExplanations
      };
      _machineBox = new RichTextBox
      {
        ReadOnly = true,
        Dock = DockStyle.Fill,
        BorderStyle = BorderStyle.FixedSingle,
        BackColor = System.Drawing.SystemColors.Control,
        AccessibleName = machineCaption,
        AccessibleDescription = Repository.fenladex_read_only
      };

      ApplyTextBoxFonts();
      FontChanged += (sender, e) => ApplyTextBoxFonts();
      // Any change of the editor text, typed or set by an editor action, reaches EditorTextChanged
      // unless _suppressEditorChange is set.
      _editorBox.TextChanged += (sender, e) => EditorTextChanged();
      // A selection in the editor or the source decides whether the add term button is enabled.
      _editorBox.SelectionChanged += (sender, e) => UpEditorButtons();
      _sourceBox.SelectionChanged += (sender, e) => UpEditorButtons();

      foreach (RichTextBox box in new RichTextBox[] { _sourceBox, _editorBox, _machineBox })
      {
        // Hovering shows the glossary card of the term under the pointer.
        box.MouseMove += (sender, e) => ShowCandidateAt(box, e.Location);

        ContextMenuStrip menu = new ContextMenuStrip();
        ToolStripItem openTerm = menu.Items.Add(Repository.fenladex_tlw_open_term, null, (sender, e) => ShowCandidatesAtClickPosition(box));
        ToolStripItem editTerm = menu.Items.Add(Repository.fenladex_tlw_edit_term, null, (sender, e) => EditCandidateAtClickPosition(box));
        ToolStripItem addTerm = menu.Items.Add(Repository.fenladex_tlw_add_to_glossary, null, (sender, e) => AddSelectionToGlossary());

        // The items are decided on opening, from the term under the current pointer position and
        // the box's selection; adding to the glossary needs a selection and no term already under
        // the pointer.
        menu.Opening += (sender, e) =>
        {
          GlossaryTerm? term = CandidateAtPosition(box, box.PointToClient(System.Windows.Forms.Cursor.Position));
          string selection = box.SelectedText.Trim();

          openTerm.Enabled = term != null;
          openTerm.Text = term == null ? Repository.fenladex_tlw_open_term : StringifyFormat.FormatSafe(Repository.fenladex_tlw_open_term_par1, term.Term);
          openTerm.ToolTipText = term == null ? noTermHereText : string.Empty;
          editTerm.Enabled = term != null;
          editTerm.Text = term == null ? Repository.fenladex_tlw_edit_term : StringifyFormat.FormatSafe(Repository.fenladex_tlw_edit_term_par1, term.Term);
          editTerm.ToolTipText = term == null ? noTermHereText : string.Empty;
          addTerm.Enabled = term == null && selection.Length > 0;
          addTerm.ToolTipText = term != null
            ? StringifyFormat.FormatSafe(Repository.fenladex_tlw_term_exists_par1, term.Term)
            : selection.Length == 0 ? Repository.fenladex_tlw_select_term_first : string.Empty;
        };

        box.ContextMenuStrip = menu;
        // The right click location is kept for the menu actions, which run after the pointer has
        // moved onto the menu.
        box.MouseDown += (sender, e) =>
        {
          if (e.Button == MouseButtons.Right)
          {
            _textMenuLocation = e.Location;
          }
        };
      }

      boxes.Controls.Add(_sourceBox, 0, 1);
      boxes.Controls.Add(_editorBox, 1, 1);
      boxes.Controls.Add(_machineBox, 2, 1);

      TableLayoutPanel buttonRow = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 1, Margin = Padding.Empty };
      buttonRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.AutoSize));
      buttonRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 100f));
      buttonRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.AutoSize));

      FlowLayoutPanel middleButtons = new FlowLayoutPanel
      {
        Anchor = AnchorStyles.None,
        AutoSize = true,
        AutoSizeMode = AutoSizeMode.GrowAndShrink,
        FlowDirection = FlowDirection.LeftToRight,
        WrapContents = false,
        Margin = new Padding(14, 0, 14, 0)
      };

      (EditorAction Action, string Caption, string Shortcut, string Tip)[] actions =
      {
        (EditorAction.CopySource, Repository.fenladex_tlw_copy_source, "Ctrl+Shift+C", Repository.fenladex_tlw_copy_source_tip),
        (EditorAction.Clear, Repository.fenladex_tlw_clear, "Ctrl+Delete", string.Join(" ", Repository.fenladex_tlw_clear_empties_target, Repository.fenladex_tlw_clear_asks_on_leave, Repository.fenladex_tlw_clear_proposal_back)),
        (EditorAction.Revert, Repository.fenladex_tlw_revert, "Esc", string.Join(" ", Repository.fenladex_tlw_revert_restores, Repository.fenladex_tlw_revert_writes_nothing)),
        (EditorAction.AddTerm, Repository.fenladex_tlw_add_to_glossary, "Ctrl+Shift+G", string.Join(" ", Repository.fenladex_tlw_add_term_tip, Repository.fenladex_tlw_term_highlighted)),
        (EditorAction.UseProposal, Repository.fenladex_tlw_accept_proposal, "Ctrl+Enter", Repository.fenladex_tlw_accept_proposal_tip)
      };

      // Each action gets one button; its tooltip adds the shortcut, or, on a read-only workbench,
      // leads with the reason it cannot be used.
      foreach ((EditorAction action, string caption, string shortcut, string tip) in actions)
      {
        // Copying the source and accepting the proposal sit at the edges; the others in the middle.
        bool atEdge = action == EditorAction.CopySource || action == EditorAction.UseProposal;

        Button button = new Button
        {
          Text = caption,
          AutoSize = true,
          AutoSizeMode = AutoSizeMode.GrowAndShrink,
          MinimumSize = new Size(atEdge ? 0 : 84, 26),
          Margin = new Padding(atEdge ? 0 : 4, 3, atEdge ? 0 : 4, 3),
          AccessibleName = caption,
          Enabled = !_workbenchReadOnly,
          AccessibleDescription = _workbenchReadOnly ? noChangeRightText : tip
        };
        _cardTip.SetToolTip(button, _workbenchReadOnly ? noChangeRightText + " " + tip : tip + "  (" + shortcut + ")");
        button.Click += (sender, e) => PerformEditorAction(action);
        // A disabled button's caption is repainted by hand in its ForeColor, which upEditorButton
        // sets.
        button.Paint += (sender, e) => PaintDisabledAccessibilityText(button, e);

        // Registered by action so UpEditorButtons and upEditorButton find them later.
        _editorButtons[action] = button;
        _editorButtonTips[action] = tip;

        if (atEdge)
        {
          // Copy source anchors left in column 0 and accept proposal right in column 2; the middle
          // column stretches between them.
          button.Anchor = action == EditorAction.CopySource ? AnchorStyles.Left : AnchorStyles.Right;
          buttonRow.Controls.Add(button, action == EditorAction.CopySource ? 0 : 2, 0);
        }
        else
        {
          middleButtons.Controls.Add(button);
        }
      }

      buttonRow.Controls.Add(middleButtons, 1, 0);

      _checkLabel = new Label
      {
        Dock = DockStyle.Fill,
        TextAlign = System.Drawing.ContentAlignment.MiddleLeft,
        AutoEllipsis = true,
        Margin = Padding.Empty,
        AccessibleName = ((ITranslator)Helpers.Translations).GetTranslationOfKey(ownerClass, executionOptionsClass, "fenladex_checks")
      };
      boxes.Controls.Add(_checkLabel, 1, 2);
      boxes.Controls.Add(buttonRow, 1, 3);

      string similarTitle = Repository.fenladex_tlw_similar_title;
      // Columns: match percentage, resource code and translation.
      _similarTranslationsList = CreateListView(similarTitle, new[]
      {
        (Repository.fenladex_tlw_similar_match, 110),
        (Repository.fenladex_tlw_resource_code, 300),
        (Repository.fenladex_tlw_target_language, 620)
      });
      // A double click takes the selected translation over into the editor.
      _similarTranslationsList.DoubleClick += (sender, e) => HandleSimilarTranslationsDoubleClick();

      // A click on the perfect match takes it over into an empty editor.
      _similarTranslationsList.MouseDown += (sender, e) =>
      {
        // The perfect match is read once, as the list may be refilled before the deferred call
        // runs.
        SimilarTranslationEntry? match = _perfectMatch;

        // Only a left click, with a perfect match present and an empty editor.
        if (e.Button == MouseButtons.Left && match != null && _editorBox.TextLength == 0)
        {
          // The click must hit the item whose Tag is the very same perfect match entry.
          if (ReferenceEquals(_similarTranslationsList.GetItemAt(e.X, e.Y)?.Tag, match))
          {
            // Deferred through BeginInvoke so the list finishes handling the click before the
            // editor takes the focus.
            BeginInvoke((Action)(() => UseSimilarTranslation(match)));
          }
        }
      };

      ContextMenuStrip similarMenu = new ContextMenuStrip();
      ToolStripItem useSimilar = similarMenu.Items.Add(Repository.fenladex_tlw_similar_use, null, (sender, e) => HandleSimilarTranslationsDoubleClick());
      ToolStripItem editSimilar = similarMenu.Items.Add(Repository.fenladex_edit, null, (sender, e) => EditSelectedSimilarTranslation());
      similarMenu.Opening += (sender, e) =>
      {
        // Decided on opening from the first selected item: using needs a translation and a
        // writable workbench, editing needs any entry, and the edit item reads translate when
        // there is no translation yet.
        SimilarTranslationEntry? entry = _similarTranslationsList.SelectedItems.Count == 0
          ? null
          : _similarTranslationsList.SelectedItems[0].Tag as SimilarTranslationEntry;
        bool hasTranslation = !string.IsNullOrEmpty(entry?.Translation);

        useSimilar.Enabled = hasTranslation && !_workbenchReadOnly;
        useSimilar.ToolTipText = hasTranslation ? string.Empty : Repository.fenladex_tlw_similar_no_use;
        editSimilar.Enabled = entry != null;
        editSimilar.Text = hasTranslation ? Repository.fenladex_edit : Repository.fenladex_translate;
      };
      _similarTranslationsList.ContextMenuStrip = similarMenu;

      // The versions pane is named after the target language; arrangeColumns renames it when the
      // language changes.
      string versionsTitle = StringifyFormat.FormatSafe(Repository.fenladex_tlw_versions_title_par1, _filter.TargetLanguageCode);
      _versionList = CreateListView(versionsTitle, new[]
      {
        (Repository.fenladex_tlw_versions_from, 140),
        (Repository.fenladex_text, 500),
        (Repository.fenladex_tlw_column_updated_by, 80)
      });

      SplitContainer similarAndVersions = new SplitContainer
      {
        Dock = DockStyle.Fill,
        Orientation = Orientation.Vertical,
        AccessibleName = Repository.fenladex_tlw_similar_and_versions
      };
      // Kept for PaneDistancesLayout, which gives the similar translations three fifths of its
      // width.
      _resourceSimilarContainer = similarAndVersions;
      similarAndVersions.Panel1.Controls.Add(_similarTranslationsList);
      // The caption is added after the list, so as the top-docked control it is laid out first and
      // the list fills the space below it.
      similarAndVersions.Panel1.Controls.Add(new Label { Dock = DockStyle.Top, Height = 18, Text = similarTitle, AccessibleName = similarTitle });
      similarAndVersions.Panel2.Controls.Add(_versionList);
      _versionsCaption = new Label { Dock = DockStyle.Top, Height = 18, Text = versionsTitle, AccessibleName = versionsTitle };
      similarAndVersions.Panel2.Controls.Add(_versionsCaption);

      SplitContainer texts = new SplitContainer
      {
        Dock = DockStyle.Fill,
        Orientation = Orientation.Horizontal,
        AccessibleName = Repository.fenladex_tlw_texts_and_panels
      };
      texts.Panel1.Controls.Add(boxes);
      texts.Panel2.Controls.Add(similarAndVersions);
      // Kept for PaneDistancesLayout, which gives the text boxes two thirds of its height.
      _textEditors = texts;

      host.Controls.Add(texts);

      return host;
    }

    private static ListView CreateListView(string accessibleName, (string Caption, int Width)[] columns)
    {
      ListView listView = new ListView
      {
        Dock = DockStyle.Fill,
        View = View.Details,
        FullRowSelect = true,
        HideSelection = false,
        OwnerDraw = true,
        AccessibleName = accessibleName
      };

      foreach ((string caption, int width) in columns)
      {
        listView.Columns.Add(caption, width);
      }

      ListViewPainter.Prepare(listView);
      // DrawColumnHeader tells whether the painter drew the header; when it did not, DrawDefault
      // lets the list draw it itself.
      listView.DrawColumnHeader += (sender, e) => e.DrawDefault = !ListViewPainter.DrawColumnHeader(e);
      ListViewPainter.AttachItemDrawing(listView);

      return listView;
    }

    /// <summary>
    /// The columns of the virtual data source, the glossary highlight of the grid, its context menu and events.
    /// </summary>
    private void InitializeGrid()
    {
      // These column keys are the ones GridCellDataRequested, RefreshGridRow, SortColumnOfKey and
      // GridInitializeLayout switch on; renaming one means changing all of them.
      Infragistics.Win.UltraWinDataSource.UltraDataBand band = _dataSource.Band;
      band.Columns.Add("RowNumber", typeof(int));
      band.Columns.Add("ResourceCode", typeof(string));
      band.Columns.Add("Source", typeof(string));
      band.Columns.Add("Target", typeof(string));
      band.Columns.Add("Machine", typeof(string));
      band.Columns.Add("Reference", typeof(string));
      band.Columns.Add("Reference2", typeof(string));
      band.Columns.Add("Status", typeof(string));
      band.Columns.Add("Updated", typeof(string));
      band.Columns.Add("UpdatedBy", typeof(string));

      // Source cells are highlighted on glossary terms, target and machine cells on the terms'
      // translations, as in the text boxes below.
      _glossaryDrawFilter = new GlossaryHighlightDrawFilter(ownerClass, executionOptionsClass, new[] { "Source" }, new[] { "Target", "Machine" }, _grid.Font);
      _grid.DrawFilter = _glossaryDrawFilter;
      _grid.InitializeLayout += GridInitializeLayout;

      ContextMenuStrip gridMenu = new ContextMenuStrip();
      ToolStripItem useSource = gridMenu.Items.Add(Repository.fenladex_tlw_copy_source, null, (sender, e) => PerformEditorAction(EditorAction.CopySource));
      ToolStripItem useMachine = gridMenu.Items.Add(Repository.fenladex_tlw_accept_proposal, null, (sender, e) => PerformEditorAction(EditorAction.UseProposal));
      gridMenu.Items.Add(new ToolStripSeparator());
      ToolStripItem openSource = gridMenu.Items.Add(Repository.fenladex_tlw_open_source_text, null, (sender, e) => OpenText(OpenedText.Source));
      ToolStripItem openTarget = gridMenu.Items.Add(Repository.fenladex_tlw_open_target_text, null, (sender, e) => OpenText(OpenedText.Target));
      ToolStripItem openMachine = gridMenu.Items.Add(Repository.fenladex_tlw_open_machine_text, null, (sender, e) => OpenText(OpenedText.Machine));

      // Items are judged from _activeRow, which a right click has just set through GridMouseDown;
      // the machine items also need the filter's machine store.
      gridMenu.Opening += (sender, e) =>
      {
        TranslationWorkbenchRow? row = _activeRow;
        bool hasMachine = !string.IsNullOrWhiteSpace(row?.MachineText) && _filter.HasMachineStore;
        bool hasTarget = row != null && row.TargetTranslationId.HasValue;

        useSource.Enabled = row != null && !_workbenchReadOnly;
        useSource.ToolTipText = _workbenchReadOnly ? noChangeRightText : string.Empty;
        useMachine.Enabled = hasMachine && !_workbenchReadOnly;
        useMachine.ToolTipText = _workbenchReadOnly ? noChangeRightText : hasMachine ? string.Empty : noMachineText;
        openSource.Enabled = row != null;
        openTarget.Enabled = hasTarget;
        openTarget.ToolTipText = hasTarget ? string.Empty : Repository.fenladex_tlw_no_target_text;
        openMachine.Enabled = hasMachine;
        openMachine.ToolTipText = hasMachine ? string.Empty : noMachineText;
      };

      _grid.ContextMenuStrip = gridMenu;
      _grid.MouseDown += GridMouseDown;
      // Both activation and selection changes show the active row in the pane.
      _grid.AfterRowActivate += (sender, e) => ShowActiveGridRow();
      _grid.AfterCellUpdate += GridAfterCellUpdate;
      // Leaving a row saves it, and a failed save cancels the move.
      _grid.BeforeRowDeactivate += BeforeActiveRowChange;
      _grid.AfterSelectChange += (sender, e) => ShowActiveGridRow();
      // Before the sort changes the active row is saved; after it the rows are read again in the
      // new order.
      _grid.BeforeSortChange += GridSortingChanged;
      _grid.AfterSortChange += GridSortingChanged;
      // Cells are supplied on request; nothing is bound to the data source.
      _dataSource.CellDataRequested += GridCellDataRequested;
    }

    /// <summary>
    /// A right click activates the row under the pointer, so the context menu applies to it.
    /// </summary>
    private void GridMouseDown(object? sender, MouseEventArgs e)
    {
      if (e.Button != MouseButtons.Right)
      {
        return;
      }

      // Finds the row under the pointer through the grid's element tree; a click on a header or
      // empty space finds no row and changes nothing.
      Infragistics.Win.UIElement? element = _grid.DisplayLayout.UIElement.ElementFromPoint(e.Location);
      UltraGridRow? row = element?.GetContext(typeof(UltraGridRow)) as UltraGridRow;

      if (row != null)
      {
        // Activating the row goes through BeforeRowDeactivate, so the row being left is saved
        // before the new one is shown.
        _grid.ActiveRow = row;
      }
    }

    private void GridInitializeLayout(object? sender, InitializeLayoutEventArgs e)
    {
      // The captions of the text columns start empty here and are filled in by arrangeColumns with
      // the session's languages.
      UltraGridBand band = e.Layout.Bands[0];

      void AddColumn(string key, string caption, int width, bool editable = false)
      {
        UltraGridColumn column = band.Columns[key];
        column.Header.Caption = caption;
        column.Width = width;
        // Only the target column can be edited, and only on a writable workbench; the other
        // columns can be activated but not edited.
        column.CellActivation = editable && !_workbenchReadOnly ? Activation.AllowEdit : Activation.ActivateOnly;
        column.CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
      }

      AddColumn("RowNumber", "#", 44);
      band.Columns["RowNumber"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
      band.Columns["RowNumber"].Header.Appearance.TextHAlign = Infragistics.Win.HAlign.Center;

      AddColumn("ResourceCode", Repository.fenladex_tlw_resource_code, 290);

      AddColumn("Source", string.Empty, 330);

      // The translation can be edited in place.
      AddColumn("Target", string.Empty, 330, true);

      AddColumn("Machine", Repository.fenladex_tlw_machine_translation, 300);

      AddColumn("Reference", string.Empty, 200);

      AddColumn("Reference2", string.Empty, 200);

      AddColumn("Status", Repository.fenladex_status, 150);

      AddColumn("Updated", Repository.fenladex_tlw_column_updated_utc, 130);

      AddColumn("UpdatedBy", Repository.fenladex_tlw_column_updated_by, 91);

      arrangeColumns(e.Layout);

      // Filtering is done by the toolbars over all rows, so the grid's own row filters are off.
      e.Layout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;

      // Several rows can be selected at once.
      e.Layout.Override.SelectTypeRow = SelectType.Extended;

      ApplySortBehaviour(e.Layout);
    }

    /// <summary>
    /// Sorting is done by the repository over all rows, not by the grid; the row number cannot be sorted.
    /// </summary>
    private static void ApplySortBehaviour(UltraGridLayout layout)
    {
      // A header click sets the sort indicator of one column only; the row order comes from the
      // repository read started by ApplyNewSort.
      layout.Override.HeaderClickAction = HeaderClickAction.ExternalSortSingle;

      // The row number is only the position in the current order, so its header offers no sort.
      if (layout.Bands.Count > 0 && layout.Bands[0].Columns.Exists("RowNumber"))
      {
        layout.Bands[0].Columns["RowNumber"].SortIndicator = SortIndicator.Disabled;
      }
    }

    /// <summary>
    /// The sort column and direction as the grid's headers show them; by resource code ascending when none.
    /// </summary>
    private (TranslationWorkbenchSortColumn Column, bool Ascending) CurrentSortColumn()
    {
      UltraGridLayout layout = _grid.DisplayLayout;

      if (layout.Bands.Count > 0)
      {
        // The first sorted column with a known key and a direction wins; the row number and
        // unknown columns are skipped, and with none left the default is resource code ascending.
        foreach (UltraGridColumn column in layout.Bands[0].SortedColumns)
        {
          TranslationWorkbenchSortColumn? sortColumn = SortColumnOfKey(column.Key);

          if (sortColumn.HasValue
            && (column.SortIndicator == SortIndicator.Ascending || column.SortIndicator == SortIndicator.Descending))
          {
            return (sortColumn.Value, column.SortIndicator == SortIndicator.Ascending);
          }
        }
      }

      return (TranslationWorkbenchSortColumn.ResourceCode, true);
    }

    private static TranslationWorkbenchSortColumn? SortColumnOfKey(string key)
    {
      // Maps grid column keys to repository sort columns; the grid's Reference column is reference
      // 1, and the row number and unknown keys give null.
      switch (key)
      {
        case "ResourceCode":
          return TranslationWorkbenchSortColumn.ResourceCode;
        case "Source":
          return TranslationWorkbenchSortColumn.Source;
        case "Target":
          return TranslationWorkbenchSortColumn.Target;
        case "Machine":
          return TranslationWorkbenchSortColumn.Machine;
        case "Reference":
          return TranslationWorkbenchSortColumn.Reference1;
        case "Reference2":
          return TranslationWorkbenchSortColumn.Reference2;
        case "Status":
          return TranslationWorkbenchSortColumn.Status;
        case "Updated":
          return TranslationWorkbenchSortColumn.Updated;
        case "UpdatedBy":
          return TranslationWorkbenchSortColumn.UpdatedBy;
        default:
          return null;
      }
    }

    private void GridSortingChanged(object? sender, BeforeSortChangeEventArgs e)
    {
      try
      {
        // The active row is saved before the sort changes, so typed text is not lost when the rows
        // are read again; a failed save cancels the header click.
        if (!LeaveActiveRow())
        {
          e.Cancel = true;
        }
      }
      catch (Exception exc)
      {
        // An exception also cancels the change, keeping the current order.
        e.Cancel = true;
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exc);
      }
    }

    private void GridSortingChanged(object? sender, Infragistics.Win.UltraWinGrid.BandEventArgs e)
    {
      try
      {
        // The headers already show the new sort here, which ApplyNewSort reads back.
        ApplyNewSort();
      }
      catch (Exception exc)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exc);
      }
    }

    /// <summary>
    /// Reloads the rows in the sort the grid's headers show, when it changed.
    /// </summary>
    private void ApplyNewSort()
    {
      (TranslationWorkbenchSortColumn column, bool ascending) = CurrentSortColumn();

      // A header click that leaves column and direction as they were changes nothing.
      if (column == _sortColumn && ascending == _sortAscending)
      {
        return;
      }

      // While Open is preparing, the sort is only recorded; FinishPreparation then calls
      // ApplyFilter, which reads the rows again in it.
      if (_isPreparing)
      {
        _sortColumn = column;
        _sortAscending = ascending;
        _reapplyPending = true;
        return;
      }

      // ResetLayout also reaches this path, so the row is saved here before the reload.
      if (!LeaveActiveRow())
      {
        return;
      }

      _sortColumn = column;
      _sortAscending = ascending;
      ReloadRows();
    }

    /// <summary>
    /// Names the text columns and the versions pane after the languages of the session, and hides a reference
    /// column without a language.
    /// </summary>
    private void arrangeColumns(UltraGridLayout? layout = null)
    {
      // The versions caption, the list's accessible name and the column headers all follow the
      // filter's languages.
      if (_versionsCaption != null)
      {
        string versionsTitle = StringifyFormat.FormatSafe(Repository.fenladex_tlw_versions_title_par1, _filter.TargetLanguageCode);
        _versionsCaption.Text = versionsTitle;
        _versionsCaption.AccessibleName = versionsTitle;
        _versionList.AccessibleName = versionsTitle;
      }

      // GridInitializeLayout passes the layout being built; other callers use the grid's current
      // one.
      UltraGridLayout? effective = layout ?? _grid.DisplayLayout;

      UltraGridBand? band = effective != null && effective.Bands.Count > 0 ? effective.Bands[0] : null;

      // Without a band there are no columns to name.
      if (band == null)
      {
        return;
      }

      band.Columns["Source"].Header.Caption =
        StringifyFormat.FormatSafe(Repository.fenladex_tlw_column_source_par1, _filter.SourceLanguageCode);

      band.Columns["Target"].Header.Caption =
        StringifyFormat.FormatSafe(Repository.fenladex_tlw_column_target_par1, _filter.TargetLanguageCode);

      // Example: reference 1 set to 'fr' shows its column with the reference caption and ' (fr)';
      // a reference without a language hides its column.
      showReferenceColumn(band, "Reference", Repository.fenladex_tlw_reference_1, _filter.Reference1LanguageCode);
      showReferenceColumn(band, "Reference2", Repository.fenladex_tlw_reference_2, _filter.Reference2LanguageCode);
    }

    private static void showReferenceColumn(UltraGridBand band, string key, string caption, string? languageCode)
    {
      // A layout without the column leaves nothing to do.
      if (!band.Columns.Exists(key))
      {
        return;
      }

      UltraGridColumn column = band.Columns[key];
      bool hasLanguage = !string.IsNullOrEmpty(languageCode);

      column.Header.Caption = hasLanguage ? caption + " (" + languageCode + ")" : caption;
      column.Hidden = !hasLanguage;
    }

    /// <summary>
    /// Opens the repository's translation of the active row: the source, the target or the machine translation.
    /// </summary>
    private void OpenText(OpenedText kind)
    {
      try
      {
        // Works on the active row as the grid menu left it.
        TranslationWorkbenchRow? row = _activeRow;

        if (row == null)
        {
          return;
        }

        // Source and target are the application's texts; a machine text is stored under the
        // machine application.
        string applicationCode = kind == OpenedText.Machine
          ? _filter.MachineApplicationCode ?? string.Empty
          : _filter.ApplicationCode;
        // The source opens in the source language, target and machine texts in the target
        // language.
        string languageCode = kind == OpenedText.Source ? _filter.SourceLanguageCode : _filter.TargetLanguageCode;
        // A machine text's resource code is computed from the machine prefix and the row's source
        // text, not taken from the row.
        string resourceCode = kind == OpenedText.Machine
          ? TranslationWorkbenchQuery.ComputeMachineResourceCode(_filter.MachinePrefix ?? string.Empty, row.SourceText)
          : row.ResourceCode;

        // Without a machine application there is nothing to open for a machine text.
        if (string.IsNullOrEmpty(applicationCode))
        {
          return;
        }

        FenladexTranslationsVEntity translation = TranslationOpener.Fetch(ownerClass, executionOptionsClass, applicationCode, languageCode, resourceCode);
        TranslationOpener.Open(ownerClass, executionOptionsClass, FindForm(), translation, false);
      }
      catch (Exception exc)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exc);
      }
    }

    /// <summary>
    /// Whether the grid carries every column of the delivered layout.
    /// </summary>
    private bool LayoutHasDeliveredColumns()
    {
      // Without a band on either side there is nothing to compare, which counts as complete.
      if (_grid.DisplayLayout.Bands.Count == 0 || _findLayout == null || _findLayout.Bands.Count == 0)
      {
        return true;
      }

      UltraGridBand band = _grid.DisplayLayout.Bands[0];

      // Any column key of the delivered layout missing from the grid makes it incomplete; extra
      // columns in the grid do not matter.
      foreach (UltraGridColumn column in _findLayout.Bands[0].Columns)
      {
        if (!band.Columns.Exists(column.Key))
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Opens the glossary term at the right-click position in its summary form.
    /// </summary>
    private void ShowCandidatesAtClickPosition(RichTextBox box)
    {
      try
      {
        // Uses the position of the right click, not where the pointer is now.
        GlossaryTerm? candidate = CandidateAtPosition(box, _textMenuLocation);

        if (candidate == null)
        {
          return;
        }

        // A term not found, or a failed read, opens nothing.
        FenladexGlossaryTermsVEntity? entity = FetchGlossaryTerm(candidate.Term);

        if (entity == null)
        {
          return;
        }

        ISummaryBaseForm form = new FenladexGlossaryTermsVEntityInformation()
          .CreateSummaryForm(ownerClass, executionOptionsClass);

        if (form == null)
        {
          return;
        }

        // The summary form is modeless and owned by this control's form.
        form.SetDataSource(entity, null);
        (form as Form)?.Show(FindForm());
      }
      catch (Exception exc)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exc);
      }
    }

    /// <summary>
    /// Opens the glossary term at the right-click position for editing and takes over the result; cancelling the
    /// form changes nothing.
    /// </summary>
    private void EditCandidateAtClickPosition(RichTextBox box)
    {
      try
      {
        GlossaryTerm? candidate = CandidateAtPosition(box, _textMenuLocation);

        if (candidate == null)
        {
          return;
        }

        FenladexGlossaryTermsVEntity? entity = FetchGlossaryTerm(candidate.Term);

        if (entity == null)
        {
          return;
        }

        using GlossaryTermEditForm form = new GlossaryTermEditForm();

        form.SetDataSource(entity, null);

        // Only OK takes the edit over; the dialog is disposed of when the method ends either way.
        if (form.ShowDialog(FindForm()) != DialogResult.OK)
        {
          return;
        }

        ReplaceGlossaryTerm(candidate, entity);
      }
      catch (Exception exc)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exc);
      }
    }

    /// <summary>
    /// The glossary term covering a position in a box, or null; the source box is matched on terms, the other
    /// boxes on their translations.
    /// </summary>
    private GlossaryTerm? CandidateAtPosition(RichTextBox box, Point location)
    {
      if (_glossary == null)
      {
        return null;
      }

      int index = box.GetCharIndexFromPosition(location);

      // The source box is matched on terms, the editor and machine boxes on the terms'
      // translations, as HighlightGlossary colours them.
      foreach (GlossaryMatch match in ReferenceEquals(box, _sourceBox) ? _glossary.Match(ownerClass, executionOptionsClass, box.Text) : _glossary.MatchTranslations(ownerClass, executionOptionsClass, box.Text))
      {
        // A match covers Start up to but not including Start + Length: with Start 4 and Length 5,
        // characters 4 to 8.
        if (index >= match.Start && index < (match.Start + match.Length))
        {
          return match.Term;
        }
      }

      // Only the first covering match counts; no match gives null.
      return null;
    }

    /// <summary>
    /// The glossary term of the application, or null when there is none or the lookup failed.
    /// </summary>
    private FenladexGlossaryTermsVEntity? FetchGlossaryTerm(string term)
    {
      try
      {
        // Filters on the session's application and the exact term text.
        QueryObject query = new QueryObject();
        query.AddFilter(ownerClass, executionOptionsClass, new SimpleFilter(ownerClass, executionOptionsClass, FenladexGlossaryTermsVFields.Current.apn_code, CompareOperator.Equals, _filter.ApplicationCode));
        query.AddFilter(ownerClass, executionOptionsClass, new SimpleFilter(ownerClass, executionOptionsClass, FenladexGlossaryTermsVFields.Current.gtm_term, CompareOperator.Equals, term));

        return DataContext.Current.FenladexGlossaryTermsVFactory.FetchSingle(ownerClass, executionOptionsClass, query);
      }
      catch (Exception exc)
      {
        // A failure is shown to the user and then treated like no term.
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exc);
        return null;
      }
    }

    /// <summary>
    /// Replaces the term in the in memory glossary by the edited one, keeping its translation, and shows the
    /// active row again.
    /// </summary>
    private void ReplaceGlossaryTerm(GlossaryTerm was, FenladexGlossaryTermsVEntity now)
    {
      // A copy of the terms is built, since the catalogue is rebuilt rather than changed.
      List<GlossaryTerm> terms = new List<GlossaryTerm>(_glossary?.Terms ?? Array.Empty<GlossaryTerm>());

      // Every term with the old text goes, compared case-sensitively.
      terms.RemoveAll(t => string.Equals(t.Term, was.Term, StringComparison.Ordinal));

      // A term whose text was emptied in the form is not added back, which drops it from the
      // in-memory glossary.
      if (!string.IsNullOrEmpty(now.gtm_term))
      {
        // The new term takes the edited text, glossary, definition and independence, but keeps the
        // translation of the term it replaces; a null independence flag counts as false.
        terms.Add(new GlossaryTerm(now.gtm_term, now.gsy_code, now.gtm_definition, now.gtm_language_independent_flag.GetValueOrDefault(), was.Translation));
      }

      // A new catalogue is built so its matching covers the changed terms.
      _glossary = new GlossaryCatalogue(ownerClass, executionOptionsClass, terms);

      if (_glossaryDrawFilter != null)
      {
        _glossaryDrawFilter.Glossary = _glossary;
      }

      // Showing the active row again recolours its boxes and rechecks it against the new glossary.
      if (_activeRow != null)
      {
        ShowRowInPane(_activeRow);
      }
    }

    private void UpThroughput()
    {
      try
      {
        // Called from the timer, saves and loads; describes the throughput as of now.
        _throughputLabel.Text = _throughput.Describe(DateTime.UtcNow);
        _sparkline.Invalidate();
        // The caption's width may change with its text, so the status line is laid out again.
        OnTrendTimer();
      }
      catch (Exception)
      {
        // The status line may already be disposed of.
      }
    }

    /// <summary>
    /// Opens the throughput form of the session.
    /// </summary>
    private void SparklineClick(object? sender, EventArgs args)
    {
      try
      {
        // The form shows the session's live throughput object and is owned by this control's form.
        new ThroughputForm(ownerClass, executionOptionsClass, _throughput).Show(FindForm());
      }
      catch (Exception exc)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exc);
      }
    }

    /// <summary>
    /// Fills the target language, reference language and machine translation selectors.
    /// </summary>
    private void PopulateSelectors(
      IReadOnlyList<KeyValuePair<string, string>> languages,
      IReadOnlyList<KeyValuePair<string, string>> applications)
    {
      try
      {
        // Set for the whole fill, since clearing items and setting indexes raise
        // SelectedIndexChanged.
        _suppressSelectorChange = true;

        // Codes and items are rebuilt together, so item positions and code positions stay paired.
        _targetLanguageCodes.Clear();
        _targetLanguageSelector.Items.Clear();
        _reference1Selector.Items.Clear();
        _reference2Selector.Items.Clear();

        // Each reference selector starts with a none item, shifting its languages one position.
        _reference1Selector.Items.Add(Repository.fenladex_tlw_none);
        _reference2Selector.Items.Add(Repository.fenladex_tlw_none);

        foreach (KeyValuePair<string, string> language in languages)
        {
          // The description map is refreshed from the same list, so languageDescription finds a
          // description for every listed language.
          _languageDescriptionResourceCodes[language.Key] = language.Value;

          _targetLanguageCodes.Add(language.Key);

          // Example: 'de' with a description resource that translates to 'German' shows as 'de -
          // German'.
          string entry = languageDescription(language.Key);

          _targetLanguageSelector.Items.Add(entry);
          _reference1Selector.Items.Add(entry);
          _reference2Selector.Items.Add(entry);
        }

        _machineApplicationCodes.Clear();
        _machineSelector.Items.Clear();
        _machineSelector.Items.Add(Repository.fenladex_tlw_none);

        foreach (KeyValuePair<string, string> application in applications)
        {
          _machineApplicationCodes.Add(application.Key);
          // Example: application 'X' with description 'Y' shows 'X - Y'; an empty description
          // shows the code alone.
          _machineSelector.Items.Add(
            string.IsNullOrEmpty(application.Value) ? application.Key : application.Key + " - " + application.Value);
        }

        SyncLanguageSelectors();
      }
      catch (Exception exc)
      {
        // A failure leaves the selectors partly filled; the finally block restores their change
        // handling either way.
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exc);
      }
      finally
      {
        _suppressSelectorChange = false;
      }
    }

    /// <summary>
    /// The selectors show the session's choices.
    /// </summary>
    private void SyncLanguageSelectors()
    {
      // The earlier value is restored afterwards, so a call from PopulateSelectors does not end
      // its suppression early.
      bool was = _suppressSelectorChange;
      _suppressSelectorChange = true;

      try
      {
        // FindIndex picks the first language when the filter's code is not listed.
        _targetLanguageSelector.SelectedIndex = FindIndex(_targetLanguageCodes, _filter.TargetLanguageCode);
        _reference1Selector.SelectedIndex = ReferenceSelectorIndex(_filter.Reference1LanguageCode);
        _reference2Selector.SelectedIndex = ReferenceSelectorIndex(_filter.Reference2LanguageCode);

        // The machine application is found case-insensitively; not found selects the none item at
        // 0, found at position n selects n + 1.
        int machineIndex = _machineApplicationCodes.FindIndex(IsMachineApplication);
        _machineSelector.SelectedIndex = machineIndex < 0 ? 0 : machineIndex + 1;
      }
      finally
      {
        _suppressSelectorChange = was;
      }
    }

    internal static int FindIndex(List<string> languageCodes, string languageCode)
    {
      // Examples with codes en, de, fr: 'DE' gives 1, 'es' gives 0, the first entry, and an empty
      // list gives -1, which clears the selection.
      return languageCodes.Count == 0
        ? -1
        : Math.Max(0, languageCodes.FindIndex(t => string.Equals(t, languageCode, StringComparison.OrdinalIgnoreCase)));
    }

    /// <summary>
    /// The combo box entry of a reference language, item zero being none.
    /// </summary>
    private int ReferenceSelectorIndex(string? languageCode)
    {
      // Examples with codes en, de, fr: 'fr' gives 3, while null or an unlisted code gives 0, the
      // none item.
      int found = string.IsNullOrEmpty(languageCode)
        ? -1
        : _targetLanguageCodes.FindIndex(t => string.Equals(t, languageCode, StringComparison.OrdinalIgnoreCase));

      return found < 0 ? 0 : found + 1;
    }

    /// <summary>
    /// Moves the session to the languages and machine translation application the selectors show.
    /// </summary>
    private void FilterSelectionChanged(object? sender, EventArgs args)
    {
      // Selections made from code, or while Open is still preparing, do not reload.
      if (_suppressSelectorChange || _isPreparing)
      {
        return;
      }

      try
      {
        // When the active row cannot be saved, the selectors go back to the session's current
        // choices, undoing the user's pick.
        if (!LeaveActiveRow())
        {
          SyncLanguageSelectors();
          return;
        }

        int index = _targetLanguageSelector.SelectedIndex;
        // An index out of range keeps the current target language.
        if (index >= 0 && index < _targetLanguageCodes.Count)
        {
          _filter.TargetLanguageCode = _targetLanguageCodes[index];
        }

        // Reference index 0 is none and gives null.
        _filter.Reference1LanguageCode = ReferenceLanguageCodeAt(_reference1Selector.SelectedIndex);
        _filter.Reference2LanguageCode = ReferenceLanguageCodeAt(_reference2Selector.SelectedIndex);

        int machineIndex = _machineSelector.SelectedIndex;
        // Index 0 is none and clears the machine application; index n picks the code at n - 1.
        _filter.MachineApplicationCode = machineIndex <= 0 || machineIndex > _machineApplicationCodes.Count
          ? null
          : _machineApplicationCodes[machineIndex - 1];

        // The column headings name the languages the session shows.
        arrangeColumns(null);
        ApplyFilter();
      }
      catch (Exception exc)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exc);
      }
    }

    /// <summary>
    /// The language code of a reference selector entry, or null for none.
    /// </summary>
    private string? ReferenceLanguageCodeAt(int selectorIndex)
    {
      // Example with codes en, de, fr: index 2 gives 'de'; 0 or anything above 3 gives null.
      return selectorIndex > 0 && selectorIndex <= _targetLanguageCodes.Count
        ? _targetLanguageCodes[selectorIndex - 1]
        : null;
    }

    private void ResetClick(object? sender, EventArgs args)
    {
      ResetLayout();
    }

    /// <summary>
    /// Takes the delivered layout of the grid back.
    /// </summary>
    private void ResetLayout()
    {
      try
      {
        // Without the layout cloned by LoadLayout there is nothing to return to.
        if (_findLayout != null)
        {
          // The row is saved first, as a change of sort would read the rows again.
          if (!LeaveActiveRow())
          {
            return;
          }

          // Copies the same categories the layout file holds.
          _grid.DisplayLayout.CopyFrom(_findLayout, LayoutCategories);
          // The copied layout gets the external sort behaviour again.
          ApplySortBehaviour(_grid.DisplayLayout);
          arrangeColumns(null);
          // Reloads only when the restored sort differs from the current one.
          ApplyNewSort();
        }
      }
      catch (Exception exc)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exc);
      }
    }

    /// <summary>
    /// Loads the layout of the grid saved by the user, falling back to the delivered layout when the saved one
    /// lacks columns.
    /// </summary>
    private void LoadLayout()
    {
      try
      {
        // The grid's layout before the file is read is cloned, for the column check below and for
        // ResetLayout.
        _findLayout = _grid.DisplayLayout.Clone();

        string filePath = DopLayoutFilePath;

        // Without a saved file the grid keeps its current layout.
        if (FileBasicUtility.CheckFileExists(ownerClass, executionOptionsClass, filePath, false))
        {
          _grid.DisplayLayout.LoadFromXml(filePath, LayoutCategories);

          // A saved layout lacking any current column is replaced by the clone, and this is traced
          // at info level.
          if (_findLayout != null && !LayoutHasDeliveredColumns())
          {
            DraritixTrace.WriteLine(
              ownerClass,
              executionOptionsClass,
              "The layout of the Translation Workbench was written by an older window and does not carry every column; the delivered layout is used.",
              "itgentlw001",
              null,
              null,
              null,
              null,
              LoggingLevel.Info);

            _grid.DisplayLayout.CopyFrom(_findLayout, LayoutCategories);
          }

          // A saved layout may carry another header click action, so the external sort is set
          // again.
          ApplySortBehaviour(_grid.DisplayLayout);
        }

        // Captions follow the session's languages whatever the file held, and the sort read from
        // the headers becomes the sort the first rows are read in.
        arrangeColumns(null);

        (_sortColumn, _sortAscending) = CurrentSortColumn();
      }
      catch (Exception exc)
      {
        // Any failure leaves the grid as it stood and only writes a warning trace.
        DraritixTrace.WriteLine(
          ownerClass,
          executionOptionsClass,
          $"Reading the layout of the Translation Workbench failed with: {exc}. The window opens as delivered.",
          "itgentlw001",
          null,
          null,
          null,
          null,
          LoggingLevel.Warning);
      }
    }

    /// <summary>
    /// Writes the layout of the grid: its columns, their sequence and sizes and the sorting.
    /// </summary>
    public void SaveLayout()
    {
      try
      {
        // Only a grid with columns is written, so an empty layout never replaces a saved one.
        if (_grid.DisplayLayout.Bands.Count > 0
          && _grid.DisplayLayout.Bands[0].Columns.Count > 0)
        {
          _grid.DisplayLayout.SaveAsXml(DopLayoutFilePath, LayoutCategories);
        }
      }
      catch (Exception exc)
      {
        // The window is closing; the next load falls back to the delivered layout.
        DraritixTrace.WriteLine(
          ownerClass,
          executionOptionsClass,
          $"Writing the layout of the Translation Workbench failed with: {exc}. The next opening uses the delivered layout.",
          "itgentlw001",
          null,
          null,
          null,
          null,
          LoggingLevel.Warning);
      }
    }

    /// <summary>
    /// The file of the grid's layout in the user's layout directory.
    /// </summary>
    private string DopLayoutFilePath
    {
      get
      {
        string layoutDirectory = FileBasicUtility.GetUserLayoutDirectory(ownerClass, executionOptionsClass);
        return Path.Combine(layoutDirectory, LayoutFileName);
      }
    }

    /// <summary>
    /// The value of a cell of the virtual grid, from the loaded rows; reads ahead when the grid comes near the end
    /// of what is loaded.
    /// </summary>
    private void GridCellDataRequested(object? sender, Infragistics.Win.UltraWinDataSource.CellDataRequestedEventArgs e)
    {
      // The grid asks per cell, so this runs many times per row and must stay cheap.
      int index = e.Row.Index;

      // Example: with 200 rows read, a request for row 120 is within 100 of the end, so a read up
      // to row 320 is asked for; StartFetchingAhead only raises the target while a read runs.
      if (index + ReadAheadMargin >= _rows.Count)
      {
        StartFetchingAhead(index + RowBatchSize);
      }

      // A row not read yet gets no value now; AcceptFetchedRows invalidates the grid when the rows
      // arrive, which makes it ask again.
      if (index >= _rows.Count)
      {
        return;
      }

      TranslationWorkbenchRow row = _rows[index];

      // The row number is the one-based position; the update columns show the target's date and
      // author, or the source's when the target has none.
      e.Data = e.Column.Key switch
      {
        "RowNumber" => (object)(index + 1),
        "ResourceCode" => row.ResourceCode,
        "Source" => row.SourceText,
        "Target" => row.EditorText,
        "Machine" => row.MachineText,
        "Reference" => row.Reference1Text,
        "Reference2" => row.Reference2Text,
        "Status" => StateCaption(row.State),
        "Updated" => (row.TargetDateLastUpdated ?? row.SourceDateLastUpdated)?.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
        "UpdatedBy" => row.TargetUpdatedBy ?? row.SourceUpdatedBy,
        _ => null
      };
    }

    /// <summary>
    /// Takes the filter fields over into the session and reloads the rows.
    /// </summary>
    private void ApplyFilter()
    {
      // While Open is preparing, the fields are read later, when FinishPreparation calls this
      // again.
      if (_isPreparing)
      {
        _reapplyPending = true;
        return;
      }

      try
      {
        // The active row is saved before the filter changes, since the reload clears _rows.
        if (!LeaveActiveRow())
        {
          return;
        }

        // The show mode index is cast to the mode; an empty selection keeps the previous mode.
        if (_showMode.SelectedIndex >= 0)
        {
          _filter.ShowMode = (TranslationWorkbenchShowMode)_showMode.SelectedIndex;
        }

        // Blank fields become null, meaning no filter on them; other text is trimmed.
        _filter.ResourceCodePattern = NullIfBlank(_resourceCodeFilter?.Text);

        _filter.Text = NullIfBlank(_textFilter?.Text);

        // The column index is cast to TranslationWorkbenchTextColumn, defaulting to the source
        // column at 0.
        _filter.TextColumn = (TranslationWorkbenchTextColumn)(_textColumnSelector != null && _textColumnSelector.SelectedIndex >= 0
          ? _textColumnSelector.SelectedIndex
          : 0);

        // Empty boxes give no bound.
        _filter.MinimumLength = ParseLength(_minimumLength);
        _filter.MaximumLength = ParseLength(_maximumLength);

        DateTime? changedSince = _changedSince?.Value;
        // The picked value is marked as UTC without conversion, as the picker's format shows UTC.
        _filter.ChangedSince = changedSince.HasValue
          ? DateTime.SpecifyKind(changedSince.Value, DateTimeKind.Utc)
          : (DateTime?)null;

        if (_hideIndependent != null)
        {
          _filter.HideLanguageIndependent = _hideIndependent.Checked;
        }

        ReloadRows();
      }
      catch (Exception exc)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exc);
      }
    }

    /// <summary>
    /// Resets the filter fields to showing the untranslated rows and applies them.
    /// </summary>
    private void ClearFilterClick(object? sender, EventArgs args)
    {
      try
      {
        // A failed save stops the reset before any field changes.
        if (!LeaveActiveRow())
        {
          return;
        }

        // Index 2 is the third show item, the untranslated rows.
        _showMode.SelectedIndex = 2;

        if (_resourceCodeFilter != null)
        {
          _resourceCodeFilter.Text = string.Empty;
        }

        if (_textFilter != null)
        {
          _textFilter.Text = string.Empty;
        }

        if (_minimumLength != null)
        {
          _minimumLength.Text = string.Empty;
        }

        if (_maximumLength != null)
        {
          _maximumLength.Text = string.Empty;
        }

        ResetChangedSince();

        if (_textColumnSelector != null)
        {
          _textColumnSelector.SelectedIndex = 0;
        }

        ApplyFilter();
      }
      catch (Exception exc)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exc);
      }
    }

    /// <summary>
    /// Counts and loads the rows of the session anew, starting with the first window; the texts of the session are
    /// loaded again when the target language changed.
    /// </summary>
    private void ReloadRows()
    {
      // A change of target language, compared case-insensitively, reloads translations and
      // glossary before counting; an index already built is kept.
      if (!string.Equals(_indexedLanguageCode, _filter.TargetLanguageCode, StringComparison.OrdinalIgnoreCase))
      {
        ReloadSessionTexts();
      }

      // The first count is shown as the application's, the second as the filter's; both are read
      // on the user interface thread.
      TranslationWorkbenchCounts applicationCounts = _source.FetchCounts(ownerClass, executionOptionsClass, _filter, false);
      TranslationWorkbenchCounts filterCounts = _source.FetchCounts(ownerClass, executionOptionsClass, _filter, true);

      // Bumping the generation makes any read ahead still running drop its rows when it returns.
      _loadGeneration++;
      // Nothing beyond the first window is wanted until the grid asks.
      _rowsTargetCount = 0;
      _totalRowCount = filterCounts.Total;
      _rows.Clear();
      // The grid is emptied before the first window is read and given the new total only
      // afterwards, so no row is asked for before _rows holds data.
      _dataSource.Rows.SetCount(0);
      FetchRows(RowBatchSize);
      _dataSource.Rows.SetCount(_totalRowCount);
      // Example: 500 rows matching with 20 added and 5 updated so far gives 525 to do in the
      // session.
      _throughput.ToDo = filterCounts.Total + _throughput.Added + _throughput.Updated;
      ShowCounts(applicationCounts, filterCounts);
      UpCountsLabel();
      UpThroughput();
      // A failed preparation leaves its label visible; a successful reload hides it.
      _preparationLabel.Visible = false;

      // The first row is shown in the pane, though the grid has not activated it.
      if (_rows.Count > 0)
      {
        ShowRowInPane(_rows[0]);
      }
    }

    private static string? NullIfBlank(string? text)
    {
      // Example: '  abc ' gives 'abc'; blank, empty or null gives null.
      return string.IsNullOrWhiteSpace(text) ? null : text!.Trim();
    }

    /// <summary>
    /// Takes a translation edited in place in the grid over into the row and the editor.
    /// </summary>
    private void GridAfterCellUpdate(object? sender, CellEventArgs e)
    {
      try
      {
        // Only edits of the target column count; writes from RefreshGridRow run with
        // _suppressGridRefresh set and are skipped.
        if (_suppressGridRefresh || !string.Equals(e.Cell.Column.Key, "Target", StringComparison.Ordinal))
        {
          return;
        }

        int index = e.Cell.Row.Index;
        // Rows not read yet are ignored.
        if (index < 0 || index >= _rows.Count)
        {
          return;
        }

        TranslationWorkbenchRow row = _rows[index];

        // Example: 'Hello' followed by a line break becomes the pending text 'Hello'; a new edit
        // clears the last save failure.
        row.PendingText = (e.Cell.Text ?? string.Empty).TrimEnd(NewLineCharacters);
        row.NotSavedReason = null;

        // The editor follows only for the shown row, written with suppression so the write does
        // not come back as an editor edit.
        if (ReferenceEquals(row, _activeRow))
        {
          _suppressEditorChange = true;
          try
          {
            _editorBox.Text = row.PendingText;
          }
          finally
          {
            _suppressEditorChange = false;
          }

          // The checks run here, because the suppressed editor change does not run them.
          CheckRow(row);
        }
      }
      catch (Exception exc)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exc);
      }
    }

    /// <summary>
    /// The row is saved when it is left; a failed save keeps the user on it.
    /// </summary>
    private void BeforeActiveRowChange(object? sender, CancelEventArgs e)
    {
      try
      {
        // The row being left is the grid's active row, looked up in _rows by index; a row not read
        // yet is not saved.
        int index = _grid.ActiveRow?.Index ?? -1;

        if (index < 0 || index >= _rows.Count)
        {
          return;
        }

        // Cancelling keeps the user on the row whose save failed, with the reason in the check
        // line.
        e.Cancel = !LeaveRow(_rows[index]);
      }
      catch (Exception exc)
      {
        // An exception also keeps the user on the row.
        e.Cancel = true;
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exc);
      }
    }

    private void PerformEditorAction(EditorAction action)
    {
      try
      {
        // Nothing happens without a shown row or on a read-only workbench.
        if (_activeRow == null || _workbenchReadOnly)
        {
          return;
        }

        switch (action)
        {
          case EditorAction.UseProposal:
            // Written without suppression, so EditorTextChanged makes the trimmed proposal the
            // row's pending text, as typing would.
            _editorBox.Text = TrimmedText(_activeRow.MachineText);
            break;
          case EditorAction.CopySource:
            _editorBox.Text = TrimmedText(_activeRow.SourceText);
            break;
          case EditorAction.Clear:
            // Clearing only empties the editor; LeaveRow asks before an emptied stored translation
            // is written.
            _editorBox.Text = string.Empty;
            break;
          case EditorAction.Revert:
            // The pending text and failure go first; setting the editor to the stored text then
            // runs the change handler, which takes that text as pending.
            _activeRow.PendingText = null;
            _activeRow.NotSavedReason = null;
            _editorBox.Text = _activeRow.TargetText ?? string.Empty;
            break;
          case EditorAction.AddTerm:
            AddSelectionToGlossary();
            break;
          default:
            return;
        }

        // Button states follow the new text, and the focus returns to the editor from the button
        // or menu.
        UpEditorButtons();
        _editorBox.Focus();
      }
      catch (Exception exc)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exc);
      }
    }

    /// <summary>
    /// The resource code of the machine translation of the row, when machine translations are configured.
    /// </summary>
    private string MachineKeyText(TranslationWorkbenchRow row)
    {
      // Without a machine application or machine prefix no key is shown.
      if (string.IsNullOrEmpty(_filter.MachineApplicationCode) || string.IsNullOrEmpty(_filter.MachinePrefix))
      {
        return string.Empty;
      }

      string resourceCode = TranslationWorkbenchQuery.ComputeMachineResourceCode(_filter.MachinePrefix, row.SourceText);
      return "MD5: " + resourceCode;
    }

    private static string TrimmedText(string? text)
    {
      // Null or empty gives an empty string; otherwise surrounding white space goes.
      return string.IsNullOrEmpty(text) ? string.Empty : text!.Trim();
    }

    private void EditorTextChanged()
    {
      // Nothing is recorded without a shown row, or while code writes the editor.
      if (_activeRow == null || _suppressEditorChange)
      {
        return;
      }

      // The editor text becomes the pending text and clears the last save failure; the check line,
      // grid cells and buttons then follow.
      _activeRow.PendingText = _editorBox.Text;
      _activeRow.NotSavedReason = null;
      CheckRow(_activeRow);
      RefreshGridRow(_activeRow);
      UpEditorButtons();
    }

    /// <summary>
    /// Remembers the saved target text of the row for the similar translations.
    /// </summary>
    private void RememberTargetText(TranslationWorkbenchRow row)
    {
      // An emptied translation leaves the map, so the key no longer ranks as translated among
      // similar texts.
      if (string.IsNullOrEmpty(row.TargetText))
      {
        _translationByResourceCode.Remove(row.ResourceCode);
      }
      else
      {
        _translationByResourceCode[row.ResourceCode] = row.TargetText;
      }

      // The similar list of the shown row is rebuilt, as its translations and ranks may have
      // changed.
      if (_activeRow != null)
      {
        UpSimilarTranslations(_activeRow);
      }
    }

    /// <summary>
    /// Writes the translation, status and last change of a row into its grid row.
    /// </summary>
    private void RefreshGridRow(TranslationWorkbenchRow row)
    {
      // Linear search for the row's position; a row not in _rows or beyond the grid's count is
      // left alone.
      int index = _rows.IndexOf(row);

      if (index < 0 || index >= _dataSource.Rows.Count)
      {
        return;
      }

      // Set so the AfterCellUpdate these writes can raise is not taken as a user edit.
      _suppressGridRefresh = true;

      try
      {
        Infragistics.Win.UltraWinDataSource.UltraDataRow dataRow = _dataSource.Rows[index];
        // Only the columns a save or edit can change are written: target, status and the last
        // change.
        dataRow.SetCellValue("Target", row.EditorText ?? string.Empty);
        dataRow.SetCellValue("Status", StateCaption(row.State));
        dataRow.SetCellValue("Updated", (row.TargetDateLastUpdated ?? row.SourceDateLastUpdated)?.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
        dataRow.SetCellValue("UpdatedBy", row.TargetUpdatedBy ?? row.SourceUpdatedBy);
      }
      catch (Exception)
      {
        // The grid row is refreshed on its next request.
      }
      finally
      {
        _suppressGridRefresh = false;
      }
    }

    /// <summary>
    /// Ends an edit in the grid and saves the active row; false when the user must stay on it.
    /// </summary>
    private bool LeaveActiveRow()
    {
      // A read-only workbench has nothing to save, so leaving always succeeds.
      if (_workbenchReadOnly)
      {
        return true;
      }

      // An edit in the target cell is committed first, so AfterCellUpdate moves it into the row
      // before the save.
      if (_grid.ActiveCell?.IsInEditMode ?? false)
      {
        _grid.PerformAction(UltraGridAction.ExitEditMode);

        // A cell still in edit mode means the commit was refused, and the user stays.
        if (_grid.ActiveCell?.IsInEditMode ?? false)
        {
          return false;
        }
      }

      // With no shown row there is nothing to save.
      return _activeRow == null || LeaveRow(_activeRow);
    }

    /// <summary>
    /// Whether the window may close: the active row is saved first. When the close cannot be refused, the text
    /// that could not be saved is logged and dropped.
    /// </summary>
    internal bool CanClose(CloseReason reason)
    {
      // A Windows shutdown or a close from the task manager cannot be refused; any other close is
      // refused when the row cannot be saved.
      bool canRefuse = reason != CloseReason.WindowsShutDown && reason != CloseReason.TaskManagerClosing;
      string? notSavedReason;

      try
      {
        if (LeaveActiveRow())
        {
          return true;
        }

        // The row's save failure is kept for the trace.
        notSavedReason = _activeRow?.NotSavedReason;
      }
      catch (Exception exc)
      {
        // An exception is shown only when the close can still be refused.
        if (canRefuse)
        {
          ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exc);
        }

        notSavedReason = exc.Message;
      }

      if (canRefuse)
      {
        return false;
      }

      // On a forced close the unsaved text is traced with its resource code, language and reason,
      // and then dropped.
      DraritixTrace.WriteLine(
        ownerClass,
        executionOptionsClass,
        string.Format(
          "The Translation Workbench closes for {0} and drops the text typed for '{1}' in '{2}', which could not be written ({3}): '{4}'.",
          reason,
          _activeRow?.ResourceCode,
          _filter.TargetLanguageCode,
          notSavedReason,
          _activeRow?.PendingText),
        "itgentlw012",
        null,
        null,
        null,
        null,
        LoggingLevel.Warning);

      return true;
    }

    /// <summary>
    /// Saves a changed row; emptying a stored translation is asked first. False when the save failed.
    /// </summary>
    private bool LeaveRow(TranslationWorkbenchRow row)
    {
      // Trailing line breaks are trimmed before the dirty check and the save.
      row.PendingText = row.PendingText?.TrimEnd(NewLineCharacters);

      // A read-only workbench or an unchanged row needs no save.
      if (_workbenchReadOnly || !row.IsDirty)
      {
        return true;
      }

      // An empty text for a row with a stored translation would remove it, so the user is asked,
      // with no as the default answer.
      if (string.IsNullOrEmpty(row.PendingText) && row.TargetTranslationId.HasValue)
      {
        QuestionResult? answer = GenericUIHelper.AskQuestionYesNo(
          ownerClass,
          executionOptionsClass,
          null,
          StringifyFormat.FormatSafe(Repository.fenladex_tlw_clear_question_par1, row.ResourceCode),
          null,
          null,
          MessageType.Question,
          QuestionResult.No,
          "itgentlw009");

        // Any answer but yes drops the pending text and restores the stored text in the editor,
        // and the row may be left.
        if (answer != QuestionResult.Yes)
        {
          row.PendingText = null;
          _editorBox.Text = row.TargetText ?? string.Empty;
          return true;
        }
      }

      // Whether the save adds or updates is decided before the save, from the absence of a stored
      // translation id.
      bool isNew = !row.TargetTranslationId.HasValue;
      // Null means success; otherwise the text gives the reason it was not written.
      string? failure = _source.SaveRow(ownerClass, executionOptionsClass, _filter, row);

      if (failure != null)
      {
        // The reason is shown in the check line and the grid's status, and announced to screen
        // readers as an aborted action.
        row.NotSavedReason = failure;
        CheckRow(row);
        RefreshGridRow(row);
        _checkLabel.AccessibilityObject.RaiseAutomationNotification(
          AutomationNotificationKind.ActionAborted,
          AutomationNotificationProcessing.ImportantMostRecent,
          _checkLabel.Text);
        // False keeps the user on the row.
        return false;
      }

      // A successful save is counted, recorded in the throughput and remembered for similar
      // translations before the grid row is refreshed.
      _savedCount++;
      _throughput.Record(isNew, DateTime.UtcNow);
      UpThroughput();
      RememberTargetText(row);
      UpCountsLabel();
      RefreshGridRow(row);
      return true;
    }

    /// <summary>
    /// Adds the selected text of the editor, or else of the source, to the glossary through the term form.
    /// </summary>
    private void AddSelectionToGlossary()
    {
      // The editor's selection wins; without one the source's selection is taken, and a blank
      // selection does nothing.
      string term = (_editorBox.SelectionLength > 0 ? _editorBox.SelectedText : _sourceBox.SelectedText).Trim();

      if (term.Length == 0)
      {
        return;
      }

      FenladexGlossaryTermsVEntity entity = DataContext.Current.FenladexGlossaryTermsVFactory.CreateEntity(ownerClass, executionOptionsClass);
      entity.apn_code = _filter.ApplicationCode;
      // Example: a selection of 300 characters is stored as its first 240.
      entity.gtm_term = term.Length > MaximumTermLength ? term.Substring(0, MaximumTermLength) : term;
      entity.gtm_language_independent_flag = false;

      // The new term goes into the glossary of the first existing term that has a glossary code;
      // with none, the entity keeps what CreateEntity gave it.
      string? glossaryCode = _glossary?.Terms
        .Select(t => t.GlossaryCode)
        .FirstOrDefault(t => !string.IsNullOrEmpty(t));

      if (!string.IsNullOrEmpty(glossaryCode))
      {
        entity.gsy_code = glossaryCode;
      }

      using GlossaryTermEditForm form = new GlossaryTermEditForm();

      form.SetDataSource(entity, null);

      // Cancelling the form adds nothing.
      if (form.ShowDialog(FindForm()) != DialogResult.OK)
      {
        return;
      }

      // The term joins the in-memory glossary with the values the form left in the entity and no
      // translation; if the form emptied the term text, the selection is used.
      List<GlossaryTerm> terms = new List<GlossaryTerm>(_glossary?.Terms ?? Array.Empty<GlossaryTerm>())
      {
        new GlossaryTerm(entity.gtm_term ?? term, entity.gsy_code, entity.gtm_definition, entity.gtm_language_independent_flag.GetValueOrDefault(), null)
      };

      _glossary = new GlossaryCatalogue(ownerClass, executionOptionsClass, terms);

      if (_glossaryDrawFilter != null)
      {
        _glossaryDrawFilter.Glossary = _glossary;
      }

      // Showing the row again colours the new term.
      if (_activeRow != null)
      {
        ShowRowInPane(_activeRow);
      }
    }

    private void ShowActiveGridRow()
    {
      try
      {
        // A row not read yet is not shown; the pane keeps the previous row.
        int index = _grid.ActiveRow?.Index ?? -1;

        if (index < 0 || index >= _rows.Count)
        {
          return;
        }

        ShowRowInPane(_rows[index]);
      }
      catch (Exception exc)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exc);
      }
    }

    /// <summary>
    /// Lists the texts similar to the row's source with their translations; rows with a translation come first.
    /// </summary>
    private void UpSimilarTranslations(TranslationWorkbenchRow row)
    {
      // List and perfect match are rebuilt from scratch for each shown row.
      _similarTranslationsList.Items.Clear();
      _perfectMatch = null;

      // Until the index is built a single placeholder item says so, and any earlier suggestion is
      // withdrawn from the editor.
      if (_similarTextIndex == null)
      {
        _similarTranslationsList.Items.Add(new ListViewItem(Repository.fenladex_tlw_similar_building));

        UpPerfectMatch(row);

        return;
      }

      // Matches come from the index for the row's resource code and source text.
      IReadOnlyList<SimilarText> matches = _similarTextIndex.Find(ownerClass, executionOptionsClass, row.ResourceCode, row.SourceText, 60);

      // Translated keys come first, then lower tiers, then higher scores, and the ordered matches
      // are grouped on their target texts.
      IEnumerable<SimilarTranslationEntry> groups = SimilarTranslationGrouping.Group(
        matches
          .OrderBy(TargetTranslationRank)
          .ThenBy(t => t.Tier)
          .ThenByDescending(t => t.Score),
        TargetTextOf,
        20);

      foreach (SimilarTranslationEntry group in groups)
      {
        // Example: a score of 0.874 shows as '87 %'.
        ListViewItem item = new ListViewItem((group.Score * 100d).ToString("0", CultureInfo.InvariantCulture) + " %");

        // A group standing for more keys shows its resource code and the count of the further
        // keys.
        item.SubItems.Add(group.FurtherKeyCount == 0
          ? group.ResourceCode
          : group.ResourceCode + " " + StringifyFormat.FormatSafe(Repository.fenladex_tlw_similar_further_par1, group.FurtherKeyCount.ToString("N0", CultureInfo.InvariantCulture)));

        // An untranslated group shows the untranslated caption.
        item.SubItems.Add(group.Translation ?? Repository.fenladex_tlw_similar_untranslated);
        item.Tag = group;

        // Exact means the indexed source of the group's code equals the row's source,
        // case-sensitively.
        bool exactlyTheLookedFor = _sourceByResourceCode.TryGetValue(group.ResourceCode, out string? wasText) && string.Equals(wasText, row.SourceText, StringComparison.Ordinal);

        item.ForeColor = similarTranslationColor(exactlyTheLookedFor, group.Score);

        // The first exact source match with a translation is the perfect match.
        if (exactlyTheLookedFor && _perfectMatch == null && !string.IsNullOrEmpty(group.Translation))
        {
          _perfectMatch = group;
        }

        _similarTranslationsList.Items.Add(item);
      }

      // The editor's suggestion is updated in every case.
      UpPerfectMatch(row);
    }

    /// <summary>
    /// Offers the perfect match as a suggestion in an empty editor.
    /// </summary>
    private void UpPerfectMatch(TranslationWorkbenchRow row)
    {
      // A suggestion is offered only on a writable workbench and for a row without a stored
      // translation.
      string? description = _perfectMatch != null && !_workbenchReadOnly && string.IsNullOrEmpty(row.TargetText)
        ? StringifyFormat.FormatSafe(Repository.fenladex_tlw_similar_perfect_match_par1, _perfectMatch.Translation)
        : null;

      // A null suggestion withdraws an earlier one.
      _editorBox.Suggestion = description;
      // The suggestion also leads the editor's accessible description, so screen readers hear it.
      _editorBox.AccessibleDescription = description == null
        ? targetExplanations
        : description + " " + targetExplanations;
    }

    private static Color similarTranslationColor(bool exactlyTheLookedFor, double score)
    {
      // Exact source matches keep the normal text colour.
      if (exactlyTheLookedFor)
      {
        return AppTheme.ControlText;
      }

      // A score of 0.75 or more takes the channel-wise mean of the normal and disabled colours, so
      // channels 0 and 160 give 80; lower scores are drawn disabled.
      if (score >= 0.75)
      {
        return Color.FromArgb((AppTheme.ControlText.R + AppTheme.DisabledText.R) / 2, (AppTheme.ControlText.G + AppTheme.DisabledText.G) / 2, (AppTheme.ControlText.B + AppTheme.DisabledText.B) / 2);
      }

      return AppTheme.DisabledText;
    }

    /// <summary>
    /// Takes the selected similar translation over into the editor.
    /// </summary>
    public void UseSelectedSimilarTranslation()
    {
      // Public entry to the same path as a double click on the list.
      HandleSimilarTranslationsDoubleClick();
    }

    private void HandleSimilarTranslationsDoubleClick()
    {
      try
      {
        // Only the first selected item counts, and only when its Tag is an entry; the placeholder
        // item has none.
        if (_similarTranslationsList.SelectedItems.Count > 0
              && _similarTranslationsList.SelectedItems[0].Tag is SimilarTranslationEntry entry)
        {
          UseSimilarTranslation(entry);
        }
      }
      catch (Exception exc)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exc);
      }
    }

    private void UseSimilarTranslation(SimilarTranslationEntry entry)
    {
      try
      {
        // A text taken over is saved on leaving the row, like any other entered text.
        if (_workbenchReadOnly || string.IsNullOrEmpty(entry.Translation))
        {
          return;
        }

        // Trimmed and written without suppression, so it becomes the pending text through
        // EditorTextChanged.
        _editorBox.Text = TrimmedText(entry.Translation);
        _editorBox.Focus();
      }
      catch (Exception exc)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exc);
      }
    }

    /// <summary>
    /// Opens the translation of the selected similar text in the target language for editing.
    /// </summary>
    private void EditSelectedSimilarTranslation()
    {
      try
      {
        if (_similarTranslationsList.SelectedItems.Count == 0)
        {
          return;
        }

        // An item without an entry gives an empty code, which editTranslation ignores.
        string selectedResourceCode = _similarTranslationsList.SelectedItems[0].Tag is SimilarTranslationEntry tag ? tag.ResourceCode : string.Empty;

        editTranslation(selectedResourceCode);
      }
      catch (Exception exc)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exc);
      }
    }

    /// <summary>
    /// Opens the translation form for a resource code in the target language, a new translation when there is none
    /// yet, and takes the result over.
    /// </summary>
    private void editTranslation(string? resourceCode)
    {
      if (string.IsNullOrEmpty(resourceCode))
      {
        return;
      }

      // An existing translation in the target language is edited; otherwise a new entity is set up
      // for the application, target language and code.
      FenladexTranslationsVEntity? existing = FetchTranslation(resourceCode!);

      if (existing == null)
      {
        existing = DataContext.Current.FenladexTranslationsVFactory.CreateEntity(ownerClass, executionOptionsClass);
        existing.apn_code = _filter.ApplicationCode;
        existing.lge_code = _filter.TargetLanguageCode;
        existing.tln_resource_code = resourceCode;
      }

      using TranslationEditForm form = new TranslationEditForm();

      form.SetDataSource(existing, null);

      // Cancelling changes nothing.
      if (form.ShowDialog(FindForm()) != DialogResult.OK)
      {
        return;
      }

      // The translation is read back after the form closes; when it cannot be found, the entity
      // the form worked on supplies the text.
      FenladexTranslationsVEntity? now = FetchTranslation(resourceCode!);

      // The text parts are joined into one text before being taken over.
      TakeOverEditedTranslation(
        resourceCode!,
        now == null
          ? TranslationTextParts.Join(existing.tln_text, existing.tln_text_2, existing.tln_text_3, existing.tln_text_4)
          : TranslationTextParts.Join(now.tln_text, now.tln_text_2, now.tln_text_3, now.tln_text_4));
    }

    /// <summary>
    /// The translation of the repository for the application, the target language and a resource code, or null
    /// where there is none.
    /// </summary>
    private FenladexTranslationsVEntity? FetchTranslation(string resourceCode)
    {
      try
      {
        QueryObject query = new QueryObject();
        // Filters on application, target language and resource code together.
        query.AddFilter(ownerClass, executionOptionsClass, new SimpleFilter(ownerClass, executionOptionsClass, FenladexTranslationsVFields.Current.apn_code, CompareOperator.Equals, _filter.ApplicationCode));
        query.AddFilter(ownerClass, executionOptionsClass, new SimpleFilter(ownerClass, executionOptionsClass, FenladexTranslationsVFields.Current.lge_code, CompareOperator.Equals, _filter.TargetLanguageCode));
        query.AddFilter(ownerClass, executionOptionsClass, new SimpleFilter(ownerClass, executionOptionsClass, FenladexTranslationsVFields.Current.tln_resource_code, CompareOperator.Equals, resourceCode));

        return DataContext.Current.FenladexTranslationsVFactory.FetchSingle(ownerClass, executionOptionsClass, query);
      }
      catch (Exception exc)
      {
        // A failure is shown and counts as no translation, so editTranslation then starts a new
        // one.
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exc);
        return null;
      }
    }

    /// <summary>
    /// Takes over a translation saved elsewhere for a resource code: counts it in the throughput, remembers it and
    /// updates a loaded row with that resource code.
    /// </summary>
    public void TakeOverEditedTranslation(string resourceCode, string text)
    {
      // Counted as added when the session knew no translation for the code, otherwise as updated.
      _throughput.Record(!_translationByResourceCode.ContainsKey(resourceCode), DateTime.UtcNow);
      UpThroughput();

      // An empty text removes the remembered translation.
      if (string.IsNullOrEmpty(text))
      {
        _translationByResourceCode.Remove(resourceCode);
      }
      else
      {
        _translationByResourceCode[resourceCode] = text;
      }

      // Only a row already read, found by its exact code, is updated.
      int index = _rows.FindIndex(t => string.Equals(t.ResourceCode, resourceCode, StringComparison.Ordinal));

      if (index >= 0)
      {
        TranslationWorkbenchRow row = _rows[index];

        // The row takes the text as saved, keeping its id, transaction stamp and author and taking
        // now as the change time.
        row.AcceptSave(row.TargetTranslationId, text, row.TargetTransactionUpdated, DateTime.UtcNow, row.TargetUpdatedBy);
        RefreshGridRow(row);
      }

      // The pane is shown again, so similar translations pick up the text.
      if (_activeRow != null)
      {
        ShowRowInPane(_activeRow);
      }
    }

    /// <summary>
    /// Activates the row of a resource code; when it is not loaded, the filter is set to that resource code.
    /// </summary>
    public void GoToResourceCode(string resourceCode)
    {
      try
      {
        // An empty code does nothing.
        if (string.IsNullOrEmpty(resourceCode))
        {
          return;
        }

        // A loaded row with the exact code is activated, which saves the row left, then scrolled
        // into view, and the editor takes the focus.
        int index = _rows.FindIndex(t => string.Equals(t.ResourceCode, resourceCode, StringComparison.Ordinal));

        if (index >= 0 && index < _grid.Rows.Count)
        {
          _grid.Rows[index].Activate();
          _grid.ActiveRowScrollRegion.ScrollRowIntoView(_grid.Rows[index]);
          _editorBox.Focus();
          return;
        }

        // Otherwise the row is saved, the filter narrowed to the code and the rows reloaded.
        if (!LeaveActiveRow())
        {
          return;
        }

        if (_resourceCodeFilter != null)
        {
          _resourceCodeFilter.Text = resourceCode;
        }

        // Index 0 shows all rows, so the code is found whatever its state.
        _showMode.SelectedIndex = 0;
        ApplyFilter();
      }
      catch (Exception exc)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exc);
      }
    }

    /// <summary>
    /// Lists the versions of the row's translation; a translation without versions shows as one.
    /// </summary>
    private void UpVersionList(TranslationWorkbenchRow row)
    {
      _versionList.Items.Clear();

      // A row without a stored translation has no versions.
      if (!row.TargetTranslationId.HasValue)
      {
        return;
      }

      IReadOnlyList<TranslationVersion> versions;

      try
      {
        versions = _source.FetchVersions(ownerClass, executionOptionsClass, _filter.ApplicationCode, _filter.TargetLanguageCode, row.ResourceCode);
      }
      catch (Exception)
      {
        // A failed read shows as no versions rather than as an error.
        versions = Array.Empty<TranslationVersion>();
      }

      // With no versions the stored translation is listed as one insert, with its last change
      // date, text and author.
      if (versions.Count == 0)
      {
        versions = new[]
        {
          new TranslationVersion(
            row.TargetDateLastUpdated,
            null,
            TranslationVersionEvent.Insert,
            true,
            row.TargetText,
            row.TargetUpdatedBy),
        };
      }

      foreach (TranslationVersion version in versions)
      {
        // Missing dates, texts and authors show empty.
        ListViewItem item = new ListViewItem(version.StartsUtc?.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) ?? string.Empty);
        item.SubItems.Add(version.Text ?? string.Empty);
        item.SubItems.Add(version.UpdatedBy ?? string.Empty);

        _versionList.Items.Add(item);
      }
    }

    /// <summary>
    /// The language code followed by its translated description, when there is one.
    /// </summary>
    private string languageDescription(string languageCode)
    {
      // An empty code shows the none caption.
      if (string.IsNullOrEmpty(languageCode))
      {
        return Repository.fenladex_tlw_none;
      }

      // A language without a description resource code shows its bare code.
      if (!_languageDescriptionResourceCodes.TryGetValue(languageCode, out string? descriptionResourceCode) || string.IsNullOrEmpty(descriptionResourceCode))
      {
        return languageCode;
      }

      string description = ((ITranslator)Helpers.Translations).GetTranslation(ownerClass, executionOptionsClass, descriptionResourceCode);

      // A blank translation, or one still containing '{res:', shows the bare code; otherwise code
      // and description joined by ' - '.
      return string.IsNullOrWhiteSpace(description) || description.Contains("{res:") ? languageCode : languageCode + " - " + description;
    }

    private static string StateCaption(TranslationWorkbenchRowState state)
    {
      // Any other state shows nothing.
      return state switch
      {
        TranslationWorkbenchRowState.Reviewed => Repository.fenladex_tlw_status_reviewed,
        TranslationWorkbenchRowState.MachineProposal => Repository.fenladex_tlw_status_machine,
        TranslationWorkbenchRowState.EnglishOnly => Repository.fenladex_tlw_state_english_only,
        TranslationWorkbenchRowState.LanguageIndependent => Repository.fenladex_language_independent_flag,
        TranslationWorkbenchRowState.Editing => Repository.fenladex_tlw_status_editing,
        TranslationWorkbenchRowState.Saved => Repository.fenladex_tlw_state_saved,
        TranslationWorkbenchRowState.NotSaved => Repository.fenladex_tlw_state_not_saved,
        TranslationWorkbenchRowState.ChangedElsewhere => Repository.fenladex_tlw_state_elsewhere,
        _ => string.Empty
      };
    }

    /// <summary>
    /// Reads rows up to a row number on a background thread, one read at a time.
    /// </summary>
    private void StartFetchingAhead(int upToRow)
    {
      // The target can only rise here and never passes the filtered total: with 1000 rows and a
      // request up to 1200, it becomes 1000.
      _rowsTargetCount = Math.Max(_rowsTargetCount, Math.Min(upToRow, _totalRowCount));

      // One read at a time; a request while one runs only raises the target, which
      // AcceptFetchedRows follows up.
      if (_loadInFlight || _rows.Count >= _rowsTargetCount)
      {
        return;
      }

      _loadInFlight = true;

      // Generation, offset, count and sort are captured now, so the background read uses the
      // values of the load that started it.
      int generation = _loadGeneration;
      int offset = _rows.Count;
      // Example: a target of 320 with 200 read asks for 200 rows from offset 200; a target of 900
      // with 200 read asks for 700.
      int count = Math.Max(RowBatchSize, _rowsTargetCount - offset);
      TranslationWorkbenchSortColumn sortColumn = _sortColumn;
      bool sortAscending = _sortAscending;
      // The background read gets its own copy of the execution options.
      ExecutionOptions options = executionOptionsClass.Clone(ownerClass, executionOptionsClass, nameof(StartFetchingAhead));

      Task.Run(() =>
      {
        IReadOnlyList<TranslationWorkbenchRow>? fetched = null;
        Exception? failure = null;

        try
        {
          fetched = _source.FetchRows(ownerClass, options, _filter, sortColumn, sortAscending, offset, count);
        }
        catch (Exception exc)
        {
          failure = exc;
        }

        // Success and failure both go to AcceptFetchedRows, which moves to the user interface
        // thread.
        AcceptFetchedRows(generation, offset, fetched, failure);
      });
    }

    /// <summary>
    /// Adds rows read ahead on the user interface thread, unless a later load started meanwhile.
    /// </summary>
    private void AcceptFetchedRows(int generation, int offset, IReadOnlyList<TranslationWorkbenchRow>? fetched, Exception? failure)
    {
      try
      {
        // A control without a handle, or disposed of, drops the rows.
        if (!IsHandleCreated || IsDisposed)
        {
          return;
        }

        BeginInvoke((Action)(() =>
        {
          // Cleared first, whatever the outcome, so later requests can start a read.
          _loadInFlight = false;

          // Rows read for an earlier load are discarded after a reload.
          if (generation != _loadGeneration)
          {
            return;
          }

          if (failure != null)
          {
            DraritixTrace.WriteLine(
              ownerClass,
              executionOptionsClass,
              $"Reading ahead from row {offset} failed with: {failure}. The rows are read again when the grid asks for them.",
              "itgentlw002",
              null,
              null,
              null,
              null,
              LoggingLevel.Warning);

            // The target drops to what is read, so the next cell request starts a new attempt
            // instead of retrying at once.
            _rowsTargetCount = _rows.Count;
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, failure);
            return;
          }

          // An empty read, or rows that no longer continue _rows at its end, ends the read ahead.
          if (fetched == null || fetched.Count == 0 || offset != _rows.Count)
          {
            _rowsTargetCount = _rows.Count;
            return;
          }

          // The rows are appended and the grid repainted, so cells asked for before now get their
          // values.
          _rows.AddRange(fetched);
          UpCountsLabel();
          _grid.Invalidate();

          // When the target has grown meanwhile, the next read starts right away.
          if (_rows.Count < _rowsTargetCount)
          {
            StartFetchingAhead(_rowsTargetCount);
          }
        }));
      }
      catch (Exception)
      {
        // BeginInvoke can fail when the handle has just gone; the flag is then cleared here.
        _loadInFlight = false;
      }
    }

    /// <summary>
    /// Reads rows up to a row number on the calling thread.
    /// </summary>
    private void FetchRows(int upToRow)
    {
      // Relies on _totalRowCount being set first; windows of 200 are read until the limit or the
      // total is reached, and an empty window ends early.
      while (_rows.Count < upToRow && _rows.Count < _totalRowCount)
      {
        IReadOnlyList<TranslationWorkbenchRow> window = _source.FetchRows(
          ownerClass,
          executionOptionsClass,
          _filter,
          _sortColumn,
          _sortAscending,
          _rows.Count,
          RowBatchSize);

        if (window.Count == 0)
        {
          break;
        }

        _rows.AddRange(window);
      }

      // The loaded label reflects the new count.
      UpCountsLabel();
    }

    /// <summary>
    /// Opens the control: loads the layout and prepares the choices, counts, first rows and texts on a background
    /// thread while the progress is shown.
    /// </summary>
    public void Open()
    {
      // The layout is loaded first, on this thread, so the sort read from its headers is the one
      // the first rows are fetched in.
      LoadLayout();

      // While preparing, filter, sort and selector changes are deferred or ignored; see
      // ApplyFilter, ApplyNewSort and FilterSelectionChanged.
      _isPreparing = true;
      Cursor = Cursors.AppStarting;
      // The preparation label uses the enlarged font of the text boxes.
      _preparationLabel.Font = new Font(Font.FontFamily, Font.Size * TextFontScale, Font.Style, Font.Unit);
      _preparationLabel.Visible = true;
      // Choices is the first step and shows 0 %.
      ShowPreparationStep(PreparationStep.Choices);

      // The background task gets its own copy of the execution options and the sort as it is now.
      ExecutionOptions options = executionOptionsClass.Clone(ownerClass, executionOptionsClass, nameof(Open));
      TranslationWorkbenchSortColumn sortColumn = _sortColumn;
      bool sortAscending = _sortAscending;

      Task.Run(() =>
      {
        Preparation? prepared = null;
        Exception? failure = null;

        try
        {
          prepared = Prepare(options, sortColumn, sortAscending);
        }
        catch (Exception exc)
        {
          failure = exc;
        }

        // Result or failure goes to the user interface thread; a control without a handle or
        // disposed of drops it, and Prepared is then not raised.
        InvokeOnUiThread(() => FinishPreparation(prepared, failure));
      });
    }

    /// <summary>
    /// Runs on a background thread.
    /// </summary>
    private Preparation Prepare(ExecutionOptions options, TranslationWorkbenchSortColumn sortColumn, bool sortAscending)
    {
      Preparation preparation = new Preparation();

      // A failure reading the choices is kept and shown later, while counts and rows are still
      // prepared.
      try
      {
        preparation.Languages = _source.FetchLanguages(ownerClass, options, _filter.ApplicationCode);
        preparation.Applications = _source.FetchApplications(ownerClass, options);
      }
      catch (Exception exc)
      {
        preparation.ChoicesFailure = exc;
      }

      // Each step is reported through BeginInvoke, so the progress updates while this thread goes
      // on.
      ReportPreparationStep(PreparationStep.Counts);
      // A failure in the counts, rows or texts ends preparation; Open's task catches it.
      preparation.ApplicationCounts = _source.FetchCounts(ownerClass, options, _filter, false);
      preparation.FilterCounts = _source.FetchCounts(ownerClass, options, _filter, true);

      ReportPreparationStep(PreparationStep.FirstPage);

      // Windows of 200 are read until 200 rows or the filtered total are reached; an empty window
      // stops.
      while (preparation.FirstRows.Count < RowBatchSize && preparation.FirstRows.Count < preparation.FilterCounts.Total)
      {
        IReadOnlyList<TranslationWorkbenchRow> window = _source.FetchRows(ownerClass, options, _filter, sortColumn, sortAscending, preparation.FirstRows.Count, RowBatchSize);

        if (window.Count == 0)
        {
          break;
        }

        preparation.FirstRows.AddRange(window);
      }

      // During Open the index is always built, reporting the texts, index and glossary steps.
      preparation.Texts = LoadSessionTexts(options, true, ReportPreparationStep);

      return preparation;
    }

    /// <summary>
    /// Shows the prepared control, or reports that preparing failed; raises <see cref="Prepared"/> in any case.
    /// </summary>
    private void FinishPreparation(Preparation? prepared, Exception? failure)
    {
      try
      {
        // Cleared first, so step reports still queued do nothing, and ApplyFilter and ApplyNewSort
        // act directly again.
        _isPreparing = false;
        Cursor = Cursors.Default;

        // Without a preparation the failure text stays in the centred label, the progress goes to
        // 0 % and any error is shown.
        if (prepared == null)
        {
          _preparationLabel.Text = Repository.fenladex_tlw_preparation_failed;
          SetProgress(0, _preparationLabel.Text);

          if (failure != null)
          {
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, failure);
          }

          return;
        }

        _preparationLabel.Visible = false;

        // The selectors are filled even when reading the choices failed, in which case the lists
        // are empty.
        PopulateSelectors(prepared.Languages, prepared.Applications);

        if (prepared.ChoicesFailure != null)
        {
          ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, prepared.ChoicesFailure);
        }

        // Bumps the generation like ReloadRows, but starts from the prepared first rows instead of
        // reading them here.
        _loadGeneration++;
        _rowsTargetCount = 0;
        _totalRowCount = prepared.FilterCounts.Total;
        _rows.Clear();
        _rows.AddRange(prepared.FirstRows);
        // Prepare fills the texts last, so they are present whenever a preparation was returned.
        AcceptSessionTexts(prepared.Texts!);
        // The grid gets its row count only after the first rows and texts are in place.
        _dataSource.Rows.SetCount(_totalRowCount);
        _throughput.ToDo = prepared.FilterCounts.Total + _throughput.Added + _throughput.Updated;
        ShowCounts(prepared.ApplicationCounts, prepared.FilterCounts);
        UpCountsLabel();
        UpThroughput();

        if (_rows.Count > 0)
        {
          ShowRowInPane(_rows[0]);
        }

        // A filter or sort change made while preparing is applied now, which reads the rows again.
        if (_reapplyPending)
        {
          _reapplyPending = false;
          ApplyFilter();
        }
      }
      catch (Exception exc)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exc);
      }
      finally
      {
        // Prepared is raised whenever this method runs, also after an exception.
        Prepared?.Invoke(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Shows the preparation step and the progress weighted over the steps before it.
    /// </summary>
    private void ShowPreparationStep(PreparationStep step)
    {
      // Reports arriving after preparing has ended are ignored.
      if (!_isPreparing)
      {
        return;
      }

      string caption;

      switch (step)
      {
        case PreparationStep.Choices:
          caption = Repository.fenladex_tlw_preparing_choices;
          break;
        case PreparationStep.Counts:
          caption = Repository.fenladex_tlw_preparing_counts;
          break;
        case PreparationStep.FirstPage:
          caption = Repository.fenladex_tlw_preparing_first_page;
          break;
        case PreparationStep.Texts:
          caption = Repository.fenladex_tlw_preparing_texts;
          break;
        case PreparationStep.Index:
          caption = Repository.fenladex_tlw_preparing_index;
          break;
        default:
          caption = Repository.fenladex_tlw_preparing_glossary;
          break;
      }

      // The weights of the earlier steps make the progress: before the texts step, 10 + 50 + 60 =
      // 120 of 245, which gives 100 * 120 / 245 = 48 % by integer division.
      int done = _progressStepWeights.Take((int)step).Sum();

      _preparationLabel.Text = caption;
      SetProgress(100 * done / _progressStepWeights.Sum(), caption);
    }

    private void PreparationLabelMoved(object? sender, EventArgs e)
    {
      CenterPreparationLabel();
    }

    private void CenterPreparationLabel()
    {
      // A label without a parent has nowhere to be centred.
      Control parent = _preparationLabel.Parent;

      if (parent == null)
      {
        return;
      }

      // Centred in the parent, and kept at zero rather than negative when larger than it.
      _preparationLabel.Location = new Point(
        Math.Max(0, (parent.ClientSize.Width - _preparationLabel.Width) / 2),
        Math.Max(0, (parent.ClientSize.Height - _preparationLabel.Height) / 2));
    }

    private void InvokeOnUiThread(Action action)
    {
      try
      {
        // Without a handle, or once disposed of, the action is dropped.
        if (IsHandleCreated && !IsDisposed)
        {
          // Queued rather than run at once, so the background task does not wait for the user
          // interface.
          BeginInvoke(action);
        }
      }
      catch (Exception)
      {
        // The control is being disposed of.
      }
    }

    private void ReportPreparationStep(PreparationStep step)
    {
      // Called from the background thread; the step is shown on the user interface thread.
      InvokeOnUiThread(() => ShowPreparationStep(step));
    }

    /// <summary>
    /// Loads the texts and glossary of the session for the current target language; the similarity index is only
    /// built when there is none yet.
    /// </summary>
    private void ReloadSessionTexts()
    {
      // Runs on the user interface thread without progress reports; an index already built is
      // kept.
      AcceptSessionTexts(LoadSessionTexts(executionOptionsClass, _similarTextIndex == null, null));
    }

    private SessionTexts LoadSessionTexts(ExecutionOptions options, bool buildIndex, Action<PreparationStep>? report)
    {
      // The target language is captured into the result, so AcceptSessionTexts records which
      // language these texts belong to.
      SessionTexts texts = new SessionTexts { LanguageCode = _filter.TargetLanguageCode };

      report?.Invoke(PreparationStep.Texts);
      _source.FetchAllTexts(ownerClass, options, _filter, texts.SourceTexts, texts.TargetTexts);

      // Without buildIndex the index stays null, and AcceptSessionTexts keeps the current index
      // and source texts.
      if (buildIndex)
      {
        report?.Invoke(PreparationStep.Index);
        texts.Index = new SimilarTextIndex(ownerClass, options, texts.SourceTexts, null);
      }

      report?.Invoke(PreparationStep.Glossary);
      // The glossary is read for the application and the captured target language.
      texts.Glossary = new GlossaryCatalogue(ownerClass, options, _source.FetchGlossary(ownerClass, options, _filter.ApplicationCode, texts.LanguageCode));

      return texts;
    }

    private void AcceptSessionTexts(SessionTexts texts)
    {
      // The translations are replaced as a whole by those of the loaded language.
      _translationByResourceCode.Clear();

      foreach (KeyValuePair<string, string> target in texts.TargetTexts)
      {
        _translationByResourceCode[target.Key] = target.Value;
      }

      // Source texts are replaced only with a new index, so _sourceByResourceCode always holds the
      // texts the current index was built from.
      if (texts.Index != null)
      {
        _sourceByResourceCode.Clear();

        foreach (KeyValuePair<string, string> source in texts.SourceTexts)
        {
          _sourceByResourceCode[source.Key] = source.Value;
        }

        _similarTextIndex = texts.Index;
      }

      _glossary = texts.Glossary;

      if (_glossaryDrawFilter != null)
      {
        _glossaryDrawFilter.Glossary = _glossary;
      }

      // The language is recorded last, so ReloadRows sees it as loaded.
      _indexedLanguageCode = texts.LanguageCode;
    }

    /// <summary>
    /// Shows the counts of the application and of the filter in the status line.
    /// </summary>
    private void ShowCounts(TranslationWorkbenchCounts application, TranslationWorkbenchCounts filtered)
    {
      // Example: 1,500 reviewed of 2,000 gives 75.0 %; an application without texts shows 0.0 %
      // instead of dividing by zero.
      double reviewedPercentage = application.Total == 0 ? 0d : 100d * application.Reviewed / application.Total;

      string applicationCounts = StringifyFormat.FormatSafe(
        Repository.fenladex_tlw_counts_application_par5,
        new object[]
        {
          application.Total.ToString("N0", CultureInfo.InvariantCulture),
          application.Reviewed.ToString("N0", CultureInfo.InvariantCulture),
          reviewedPercentage.ToString("N1", CultureInfo.InvariantCulture) + " %",
          application.Machine.ToString("N0", CultureInfo.InvariantCulture),
          application.English.ToString("N0", CultureInfo.InvariantCulture)
        });

      // Source and target codes come first, then the application counts, the filter total and,
      // with a non-empty glossary, its term count, joined by dots.
      _countsLabel.Text = _filter.SourceLanguageCode + " → " + _filter.TargetLanguageCode
        + " · " + applicationCounts
        + " · " + StringifyFormat.FormatSafe(Repository.fenladex_tlw_counts_filter_par1, filtered.Total.ToString("N0", CultureInfo.InvariantCulture))
        + (_glossary == null || _glossary.Count == 0
          ? string.Empty
          : " · " + StringifyFormat.FormatSafe(Repository.fenladex_tlw_glossary_terms_par1, _glossary.Count.ToString("N0", CultureInfo.InvariantCulture)));

      // The counts appear when loading is done, so the progress shows ready at 100 %.
      SetProgress(100, Repository.fenladex_tlw_progress_ready);
      // The status line is laid out again after its text changed.
      OnTrendTimer();
    }

    /// <summary>
    /// Checks the quality of all translations of the target language and shows the findings.
    /// </summary>
    private void CheckQualityOfAll()
    {
      try
      {
        // Does nothing until the session's texts and index have been prepared.
        if (_similarTextIndex == null)
        {
          return;
        }

        Cursor previousCursor = Cursor;
        // The checks run on the user interface thread, so the wait cursor shows until they end;
        // the previous cursor comes back in any case.
        Cursor = Cursors.WaitCursor;

        try
        {
          Stopwatch stopwatch = Stopwatch.StartNew();

          // The context holds the glossary's terms and, per normalised source, the translations
          // known for it.
          TranslationQualityContext context = CreateQualityContext();
          AddKnownTranslations(context);

          List<TranslationQualityFinding> findings = new List<TranslationQualityFinding>();
          Dictionary<string, string> sourceTexts = new Dictionary<string, string>(StringComparer.Ordinal);
          Dictionary<string, string> targetTexts = new Dictionary<string, string>(StringComparer.Ordinal);

          // All texts of the session are read afresh, not only the rows read into the grid.
          _source.FetchAllTexts(ownerClass, executionOptionsClass, _filter, sourceTexts, targetTexts);

          foreach (KeyValuePair<string, string> source in sourceTexts)
          {
            targetTexts.TryGetValue(source.Key, out string? target);

            // Only keys with a target text are checked.
            if (target != null)
            {
              findings.AddRange(TranslationQualityChecks.Run(ownerClass, executionOptionsClass, source.Key, source.Value, target, context, null, false));
            }
          }

          stopwatch.Stop();

          // The modeless findings form also gets the number of translations read and the time
          // taken; a correction it requests goes to GoToResourceCode.
          QualityFindingsForm form = new QualityFindingsForm(ownerClass, executionOptionsClass, _filter.ApplicationCode, _filter.TargetLanguageCode, findings, targetTexts.Count, stopwatch.Elapsed);
          form.CorrectionRequested += QualityCorrectionRequested;
          form.Show(FindForm());
        }
        finally
        {
          Cursor = previousCursor;
        }
      }
      catch (Exception exc)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exc);
      }
    }

    private void QualityCorrectionRequested(object? sender, EventArgs e)
    {
      // The form's requested resource code is gone to; an empty one does nothing.
      GoToResourceCode((sender as QualityFindingsForm)?.RequestedResourceCode);
    }

    /// <summary>
    /// Adds the known translations per normalised source text to the quality context.
    /// </summary>
    private void AddKnownTranslations(TranslationQualityContext context)
    {
      Dictionary<string, string> sourceTexts = new Dictionary<string, string>(StringComparer.Ordinal);
      Dictionary<string, string> targetTexts = new Dictionary<string, string>(StringComparer.Ordinal);

      _source.FetchAllTexts(ownerClass, executionOptionsClass, _filter, sourceTexts, targetTexts);

      // Each translation is filed under its key's normalised source text.
      foreach (KeyValuePair<string, string> target in targetTexts)
      {
        // A translation whose key has no source text is skipped.
        if (sourceTexts.TryGetValue(target.Key, out string? source) && source != null)
        {
          string normalised = TextSimilarity.Normalise(ownerClass, executionOptionsClass, source);

          if (!context.TranslationsByNormalisedSource.TryGetValue(normalised, out ICollection<string>? translations))
          {
            translations = new List<string>();
            context.TranslationsByNormalisedSource.Add(normalised, translations);
          }

          // Example: two keys with the same normalised source translated 'A' and 'B' give that
          // source the list A, B; a third key translated 'A' adds nothing.
          if (!translations.Contains(target.Value))
          {
            translations.Add(target.Value);
          }
        }
      }
    }

    /// <summary>
    /// The quality context of the target language with the glossary's language independent terms and
    /// translations.
    /// </summary>
    private TranslationQualityContext CreateQualityContext()
    {
      TranslationQualityContext context = new TranslationQualityContext(_filter.TargetLanguageCode);

      // Without a glossary the context carries only the target language.
      if (_glossary == null)
      {
        return context;
      }

      foreach (GlossaryTerm term in _glossary.Terms)
      {
        // Language independent terms are collected as such; for the others a term with a
        // translation is recorded, the first term with a given text winning.
        if (term.IsLanguageIndependent)
        {
          context.LanguageIndependentTerms.Add(term.Term);
        }
        else if (!string.IsNullOrEmpty(term.Translation) && !context.GlossaryTranslations.ContainsKey(term.Term))
        {
          context.GlossaryTranslations.Add(term.Term, term.Translation);
        }
      }

      return context;
    }

    /// <summary>
    /// Shows the glossary card of the term under the pointer as a tooltip; the same terms are matched as are
    /// highlighted in the box.
    /// </summary>
    private void ShowCandidateAt(RichTextBox box, Point location)
    {
      if (_glossary == null)
      {
        return;
      }

      // The same hit test as CandidateAtPosition, at the pointer's current position.
      int index = box.GetCharIndexFromPosition(location);

      foreach (GlossaryMatch match in ReferenceEquals(box, _sourceBox) ? _glossary.Match(ownerClass, executionOptionsClass, box.Text) : _glossary.MatchTranslations(ownerClass, executionOptionsClass, box.Text))
      {
        if (index >= match.Start && index < (match.Start + match.Length))
        {
          string tip = match.Term.Term
            + (string.IsNullOrEmpty(match.Term.GlossaryCode) ? string.Empty : " · " + match.Term.GlossaryCode)
            + (match.Term.IsLanguageIndependent ? " · " + Repository.fenladex_tlw_card_independent : string.Empty)
            + (string.IsNullOrEmpty(match.Term.Definition) ? string.Empty : Environment.NewLine + match.Term.Definition)
            + (string.IsNullOrEmpty(match.Term.Translation) ? string.Empty : Environment.NewLine + StringifyFormat.FormatSafe(Repository.fenladex_tlw_card_translate_par1, match.Term.Translation));

          // Set only when its text changes, as this runs on every mouse move.
          if (!string.Equals(_cardTip.GetToolTip(box), tip, StringComparison.Ordinal))
          {
            _cardTip.SetToolTip(box, tip);
          }

          return;
        }
      }

      // Off any term an existing tip is cleared.
      if (_cardTip.GetToolTip(box).Length > 0)
      {
        _cardTip.SetToolTip(box, string.Empty);
      }
    }

    /// <summary>
    /// Colours the glossary terms in a box: on their terms, or on their translations.
    /// </summary>
    private void HighlightGlossary(RichTextBox box, bool translations)
    {
      // Nothing to colour without a glossary or without text.
      if (_glossary == null || box.TextLength == 0)
      {
        return;
      }

      // The user's selection is saved, because colouring works by selecting each match.
      int selectionStart = box.SelectionStart;
      int selectionLength = box.SelectionLength;

      IReadOnlyList<GlossaryMatch> matches = translations ? _glossary.MatchTranslations(ownerClass, executionOptionsClass, box.Text) : _glossary.Match(ownerClass, executionOptionsClass, box.Text);

      try
      {
        foreach (GlossaryMatch match in matches)
        {
          // Each match is selected and coloured by whether its term is language independent.
          box.Select(match.Start, match.Length);
          box.SelectionColor = match.Term.IsLanguageIndependent ? LanguageIndependentTermColor : TranslatableTermColor;
        }
      }
      finally
      {
        // The selection is restored and its colour reset, so text typed at the caret does not take
        // a term's colour.
        box.Select(selectionStart, selectionLength);
        box.SelectionColor = box.ForeColor;
      }
    }

    /// <summary>
    /// The glossary terms found in a text; empty where there is no glossary.
    /// </summary>
    public IReadOnlyList<GlossaryMatch> MatchGlossary(string text)
    {
      // Matches on terms, as for the source box.
      return _glossary == null
        ? Array.Empty<GlossaryMatch>()
        : _glossary.Match(ownerClass, executionOptionsClass, text);
    }

    /// <summary>
    /// Checks the text under edit and shows the findings, or the checks passed and the length.
    /// </summary>
    private void CheckRow(TranslationWorkbenchRow row)
    {
      // The context is rebuilt for each check from the current glossary.
      TranslationQualityContext context = CreateQualityContext();
      IReadOnlyList<TranslationQualityFinding> findings = TranslationQualityChecks.Run(ownerClass, executionOptionsClass, row.ResourceCode, row.SourceText, row.EditorText, context, null, false);

      // Each finding becomes its check code followed by its detail.
      List<string> lines = findings.Select(t => t.Check.Code + " " + t.Detail).ToList();

      // A save failure leads the list.
      if (row.NotSavedReason != null)
      {
        lines.Insert(0, StringifyFormat.FormatSafe(Repository.fenladex_tlw_not_saved_par1, row.NotSavedReason));
      }

      // Example: two findings read 'code detail · code detail'; with none, the pass captions and
      // the text's length against 2,000 are shown.
      _checkLabel.Text = lines.Count != 0
        ? string.Join(" · ", lines)
        : string.Join(
          " · ",
          Repository.fenladex_tlw_check_q01,
          Repository.fenladex_tlw_placeholders_same_set,
          StringifyFormat.FormatSafe(
            Repository.fenladex_tlw_length_par2,
            (row.EditorText?.Length ?? 0).ToString("N0", CultureInfo.InvariantCulture),
            2000.ToString("N0", CultureInfo.InvariantCulture)));
      _checkLabel.AccessibleDescription = _checkLabel.Text;

      // A save failure counts as one more error in the colouring.
      ShowFindingsSeverity(findings, row.NotSavedReason != null);
    }

    /// <summary>
    /// Colours the check line, the editor outline and the target caption by the worst finding.
    /// </summary>
    private void ShowFindingsSeverity(IReadOnlyList<TranslationQualityFinding> findings, bool notSaved)
    {
      // A save failure adds one error to those found by the checks.
      int errors = findings.Count(t => t.Check.Severity == TranslationQualityCheckSeverity.Error) + (notSaved ? 1 : 0);
      int warnings = findings.Count(t => t.Check.Severity == TranslationQualityCheckSeverity.Warning);

      // Errors win over warnings; with neither the control's own text colour is used.
      _checkLabel.ForeColor = errors > 0 ? ErrorColour : warnings > 0 ? WarningColour : ForeColor;

      Color? borderColor = errors > 0 ? ErrorColour : warnings > 0 ? WarningColour : (Color?)null;

      // The outline is repainted only when its colour changes.
      if (borderColor != _issueBorderColor)
      {
        _issueBorderColor = borderColor;
        InvalidateEditorBorder();
      }

      string caption = StringifyFormat.FormatSafe(Repository.fenladex_tlw_pane_target_par1, _filter.TargetLanguageCode);
      // The editor's accessible name stays the plain caption, without the counts.
      _editorBox.AccessibleName = caption;

      if (errors > 0)
      {
        // Example: three errors append '✖' and the errors caption with 3; a single error uses its
        // own caption.
        _targetCaption.Text = caption + "   ✖ " + (errors == 1 ? Repository.fenladex_tlw_one_error : StringifyFormat.FormatSafe(Repository.fenladex_tlw_errors_par1, errors.ToString("N0", CultureInfo.InvariantCulture)));
        _targetCaption.ForeColor = ErrorColour;
      }
      else if (warnings > 0)
      {
        _targetCaption.Text = caption + "   ⚠ " + (warnings == 1 ? Repository.fenladex_tlw_one_warning : StringifyFormat.FormatSafe(Repository.fenladex_tlw_warnings_par1, warnings.ToString("N0", CultureInfo.InvariantCulture)));
        _targetCaption.ForeColor = WarningColour;
      }
      else
      {
        _targetCaption.Text = caption;
        _targetCaption.ForeColor = ForeColor;
      }

      // The caption's accessible description repeats the check line.
      _targetCaption.AccessibleDescription = _checkLabel.Text;
    }

    /// <summary>
    /// Sets the progress bar, its percentage and the step it stands for.
    /// </summary>
    public void SetProgress(int percentage, string step)
    {
      // The bar is clamped to 0 through 100, while the label shows the given figure as it is.
      _progressBar.Value = Math.Max(0, Math.Min(100, percentage));
      _percentageLabel.Text = percentage.ToString(CultureInfo.InvariantCulture) + " %";
      // The step's text becomes the bar's accessible description.
      _progressBar.AccessibleDescription = step;
    }

    private void UpCountsLabel()
    {
      // Example: 400 of 1,250 read with 3 saved shows the loaded caption followed by the saved
      // caption with 3.
      string loadStatus = StringifyFormat.FormatSafe(
        Repository.fenladex_tlw_loaded_par2,
        _rows.Count.ToString("N0", CultureInfo.InvariantCulture),
        _totalRowCount.ToString("N0", CultureInfo.InvariantCulture));

      _loadedLabel.Text = _savedCount > 0
        ? loadStatus + " · " + StringifyFormat.FormatSafe(Repository.fenladex_tlw_saved_count_par1, _savedCount.ToString("N0", CultureInfo.InvariantCulture))
        : loadStatus;
    }

    private void UpEditorButtons()
    {
      // Before BuildPanes has registered the buttons there is nothing to update.
      if (_editorButtons.Count == 0)
      {
        return;
      }

      // Copy source is left as built; the others depend on machine text, editor text, an unsaved
      // change or failure, and a selection.
      bool hasMachineText = !string.IsNullOrWhiteSpace(_activeRow?.MachineText);
      bool hasTranslation = _editorBox.TextLength > 0;
      bool canRevert = _activeRow != null && (_activeRow.IsDirty || _activeRow.NotSavedReason != null);
      bool hasSelection = _editorBox.SelectionLength > 0 || _sourceBox.SelectionLength > 0;

      upEditorButton(EditorAction.UseProposal, hasMachineText, noMachineText);
      upEditorButton(EditorAction.Clear, hasTranslation, Repository.fenladex_tlw_target_empty);
      upEditorButton(EditorAction.Revert, canRevert, Repository.fenladex_tlw_nothing_to_revert);
      upEditorButton(EditorAction.AddTerm, hasSelection, Repository.fenladex_tlw_select_term_first);
    }

    private void upEditorButton(EditorAction action, bool condition, string unmetCondition)
    {
      if (!_editorButtons.TryGetValue(action, out Button? button))
      {
        return;
      }

      // Every condition also needs a writable workbench and a shown row.
      bool enabled = condition && !_workbenchReadOnly && _activeRow != null;

      button.Enabled = enabled;
      // The disabled colour is what PaintDisabledAccessibilityText draws the caption in.
      button.ForeColor = enabled ? AppTheme.ControlText : AppTheme.DisabledText;

      string tip = _editorButtonTips.TryGetValue(action, out string? knownTip) ? knownTip : string.Empty;
      // The first reason that applies is given: no right to change, then no shown row, then the
      // button's own condition.
      string reason = _workbenchReadOnly
        ? noChangeRightText
        : _activeRow == null
        ? Repository.fenladex_tlw_no_active_row
        : unmetCondition;

      // The reason a button is disabled is told both to screen readers and in the tooltip.
      button.AccessibleDescription = enabled ? tip : reason;
      _cardTip.SetToolTip(button, enabled ? tip : reason + "  " + tip);
    }

    /// <summary>
    /// Repaints the outline around the editor.
    /// </summary>
    private void InvalidateEditorBorder()
    {
      // The editor's bounds grown by the outline's width; the table may not exist yet.
      _checkPanel?.Invalidate(Rectangle.Inflate(_editorBox.Bounds, BorderPixels, BorderPixels));
    }

    /// <summary>
    /// Outlines the editor in the colour of its worst finding.
    /// </summary>
    private void PaintEditorBorder(PaintEventArgs e)
    {
      // No colour, no outline.
      if (!(_issueBorderColor is Color color))
      {
        return;
      }

      Rectangle rectangle = Rectangle.Inflate(
        _editorBox.Bounds,
        BorderPixels,
        BorderPixels);

      using Pen pen = new Pen(color, BorderPixels) { Alignment = PenAlignment.Inset };
      // An inset pen in a rectangle one pixel narrower and lower keeps the line within the
      // invalidated area.
      e.Graphics.DrawRectangle(pen, rectangle.X, rectangle.Y, rectangle.Width - 1, rectangle.Height - 1);
    }

    /// <summary>
    /// Paints the caption of a disabled button in its own fore colour, so it stays readable.
    /// </summary>
    private static void PaintDisabledAccessibilityText(Button theButton, PaintEventArgs args)
    {
      // Enabled buttons paint as usual.
      if (theButton.Enabled)
      {
        return;
      }

      // The interior within two pixels of the edge is filled with the background, covering the
      // system's caption, and the caption is drawn again centred on one line.
      Rectangle space = Rectangle.Inflate(theButton.ClientRectangle, -BorderPixels, -BorderPixels);

      using (SolidBrush backgroundBrush = new SolidBrush(theButton.BackColor))
      {
        args.Graphics.FillRectangle(backgroundBrush, space);
      }

      TextRenderer.DrawText(
        args.Graphics,
        theButton.Text,
        theButton.Font,
        space,
        theButton.ForeColor,
        TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
    }

    /// <summary>
    /// Shows a row in the pane below the grid: its texts, checks, similar translations, versions and origin.
    /// </summary>
    public void ShowRowInPane(TranslationWorkbenchRow row)
    {
      // The row becomes the shown row before anything else, as the handlers below refer to
      // _activeRow.
      _activeRow = row;

      // The boxes are written with the editor change suppressed, so showing a row does not mark it
      // edited.
      _suppressEditorChange = true;
      try
      {
        _sourceBox.Text = row.SourceText ?? string.Empty;
        _editorBox.Text = row.EditorText ?? string.Empty;
        _machineBox.Text = row.MachineText ?? string.Empty;
      }
      finally
      {
        _suppressEditorChange = false;
      }

      // The source is coloured on terms, the machine and editor texts on translations.
      HighlightGlossary(_sourceBox, false);
      HighlightGlossary(_machineBox, true);
      HighlightGlossary(_editorBox, true);

      CheckRow(row);

      UpSimilarTranslations(row);

      UpVersionList(row);

      string stateCaption = StringifyFormat.FormatSafe(Repository.fenladex_tlw_origin_par1, StateCaption(row.State));
      // A row with a target change date shows the state followed by that date to the minute and
      // its author; otherwise the state alone.
      _originLabel.Text = row.TargetDateLastUpdated.HasValue
        ? stateCaption + " · " + StringifyFormat.FormatSafe(Repository.fenladex_tlw_origin_updated_par2, row.TargetDateLastUpdated.Value.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture), row.TargetUpdatedBy)
        : stateCaption;

      _machineKeyLabel.Text = MachineKeyText(row);

      UpEditorButtons();
    }

    private static string noTermHereText => Repository.fenladex_tlw_no_term_here;

    private static string noMachineText => Repository.fenladex_tlw_no_machine_text;

    private static string noChangeRightText => Repository.fenladex_tlw_no_change_right;

    private string targetExplanations
    {
      get
      {
        // A read-only workbench explains the missing right; otherwise the two explanations of
        // saving on leave and moving to the next row are joined.
        return _workbenchReadOnly
          ? noChangeRightText
          : string.Join(
          " ",
          Repository.fenladex_tlw_target_saved_on_leave,
          Repository.fenladex_tlw_enter_next_row);
      }
    }

    private static Color ErrorColour => QualityFindingsForm.ErrorColour;

    private static Color WarningColour => QualityFindingsForm.WarningColour;

    private bool IsMachineApplication(string applicationCode)
    {
      // Case-insensitive, so the selector finds the application whatever the filter's casing.
      return string.Equals(applicationCode, _filter.MachineApplicationCode, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Similar texts with a translation in the target language rank first.
    /// </summary>
    private int TargetTranslationRank(SimilarText similar)
    {
      return _translationByResourceCode.ContainsKey(similar.Key) ? 0 : 1;
    }

    private string? TargetTextOf(string resourceCode)
    {
      // Gives the grouping each key's translation, or null when untranslated.
      return _translationByResourceCode.TryGetValue(resourceCode, out string? text) ? text : null;
    }

    /// <summary>
    /// What is prepared on a background thread when the control opens.
    /// </summary>
    private sealed class Preparation
    {
      /// <summary>
      /// Set when reading languages or applications failed; preparation went on without them.
      /// </summary>
      public Exception? ChoicesFailure;
      public TranslationWorkbenchCounts ApplicationCounts;
      public TranslationWorkbenchCounts FilterCounts;
      public SessionTexts? Texts;
      /// <summary>
      /// Empty lists by default, so PopulateSelectors still runs after a choices failure.
      /// </summary>
      public IReadOnlyList<KeyValuePair<string, string>> Languages = Array.Empty<KeyValuePair<string, string>>();
      public IReadOnlyList<KeyValuePair<string, string>> Applications = Array.Empty<KeyValuePair<string, string>>();
      /// <summary>
      /// At most 200 rows, read in the sort Open captured.
      /// </summary>
      public readonly List<TranslationWorkbenchRow> FirstRows = new List<TranslationWorkbenchRow>();
    }

    /// <summary>
    /// The texts, similarity index and glossary of the session for one target language.
    /// </summary>
    private sealed class SessionTexts
    {
      /// <summary>
      /// Null when the index was not asked for.
      /// </summary>
      public SimilarTextIndex? Index;
      public GlossaryCatalogue? Glossary;
      /// <summary>
      /// The target language the texts were read for.
      /// </summary>
      public string LanguageCode = string.Empty;
      public readonly Dictionary<string, string> SourceTexts = new Dictionary<string, string>(StringComparer.Ordinal);
      public readonly Dictionary<string, string> TargetTexts = new Dictionary<string, string>(StringComparer.Ordinal);
    }

    private enum OpenedText
    {
      Source = 0,
      Target = 1,
      Machine = 2,
    }

    private enum PreparationStep
    {
      /// <summary>
      /// The values index _progressStepWeights, so their order and count must match that array.
      /// </summary>
      Choices = 0,
      Counts = 1,
      FirstPage = 2,
      Texts = 3,
      Index = 4,
      Glossary = 5,
    }

    private enum EditorAction
    {
      /// <summary>
      /// Keys of _editorButtons and the cases of PerformEditorAction.
      /// </summary>
      CopySource = 0,
      Clear = 1,
      Revert = 2,
      AddTerm = 3,
      UseProposal = 4,
    }
  }
}
