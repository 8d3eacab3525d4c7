/*
 * Lists each resource key whose text holds the glossary term handed in by the host, in every
 * language returned, grouped by key, and opens the chosen line's translation for viewing or
 * editing. SetDataSource and SetDataSourceRelation pass the term directly to the base Fill, which
 * binds the application code and the term and runs ReadRows. ReadRows runs two queries through the
 * base Read. The first counts the keys holding the term. The second is the listing itself, whose
 * distinct resource codes are counted while its rows are added. The heading compares the two
 * counts, so it shows when fewer keys are listed than were counted.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

using Infragistics.Win.UltraWinGrid;

using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
///   Lists every information key carrying the selected term, in every language it carries it. Selecting
///   a term fills the tab, selecting anything else keeps the last listing.
/// </summary>
// ReSharper disable once InconsistentNaming
public class GlossaryTermUsages: GlossaryTermTabBase,
                                 IDataSourceEntity<FenladexGlossaryTermsVCollection,
                                                   FenladexGlossaryTermsVEntity,
                                                   FenladexGlossaryTermsVFactory,
                                                   FenladexGlossaryTermsVFields,
                                                   FenladexGlossaryTermsVRelations>,
                                 IGenericUIComponent,
                                 IEventHandlerHelper
{
  /// <summary>
  /// Grid data source, rebuilt by ReadRows with one entry per row of the listing query.
  /// </summary>
  private readonly BindingList<UsageLine> _usageLines = [];

  private readonly ToolStripItem _contextOpenLine;

  private readonly ToolStripItem _contextEditLine;

  private TitleChangedEventHandler? _titleChanged;

  /// <summary>
  ///   Creates a new term usage tab.
  /// </summary>
  public GlossaryTermUsages()
  {
    AccessibleName = Title;

    Grid.AccessibleName     = DataContext.Current.Translations.fenladex_tlw_keys_with_term;
    // The grid follows the Clear and Add calls in ReadRows through this binding. The column keys
    // in LayOutGrid must match UsageLine's property names.
    Grid.DataSource         = _usageLines;

    var contextMenu = new ContextMenuStrip();

    _contextOpenLine = contextMenu.Items.Add(DataContext.Current.Translations.fenladex_open, null,
                                             (_, _) => OpenLine(editing: false));

    _contextEditLine = contextMenu.Items.Add(DataContext.Current.Translations.fenladex_edit, null,
                                             (_, _) => OpenLine(editing: true));

    Grid.ContextMenuStrip = contextMenu;

    Grid.DoubleClickRow += (_, _) => OpenLine(editing: true);
    // Captions and enablement depend on the active row when the menu opens, so they are recomputed
    // on each opening.
    contextMenu.Opening += ContextMenu_Opening;
  }

  /// <summary>
  ///   Title of the tab.
  /// </summary>
  public string Title => DataContext.Current.Translations.fenladex_tlw_usages_tab;

  /// <summary>
  ///   Function code, possibly mapping to help.
  /// </summary>
  public string FunctionCode => "fenladex_glossary_term_details";

  /// <summary>
  ///   Defines whether this is an editing tab.
  /// </summary>
  public bool IsEditControl => false;

  /// <summary>
  ///   Signaling the title of this tab page has changed.
  /// </summary>
  public event TitleChangedEventHandler? TitleChanged
  {
    add => _titleChanged     += value;
    remove => _titleChanged  -= value;
  }

  public List<string> GetKeywords(ExecutionOptions executionOptions)
  {
    return ["usage", "usages", "used", "glossary", "term", "resource", "key", "language"];
  }

  public Image GetIconSmall(GlobalState? owner, ExecutionOptions executionOptions)
  {
    return Properties.Resources.application_language_16;
  }

  public Image GetIconMedium(GlobalState? owner, ExecutionOptions executionOptions)
  {
    return Properties.Resources.application_language_16;
  }

  public Image GetIconLarge(GlobalState? owner, ExecutionOptions executionOptions)
  {
    return Properties.Resources.application_language_16;
  }

  public void SetDataSource(FenladexGlossaryTermsVEntity? entity,
                            object?                    dataItem = null)
  {
    // A null entity makes Fill clear the binding, blank the heading and empty the grid through
    // ReadRows.
    Fill(entity);
  }

  public void SetDataSourceRelation(IEntity         entity,
                                    EntityRelation  relation,
                                    object?         dataItem = null)
  {
    // A non-glossary entity casts to null and empties the tab just as a null entity does. The
    // relation is not used.
    Fill(entity as FenladexGlossaryTermsVEntity);
  }

  protected override void LayOutGrid(InitializeLayoutEventArgs e)
  {
    // Keys must equal UsageLine property names, since Setup finds each column by key in band 0.
    Setup(e, key: "ResourceCode", caption: "Resource Code", width: 280);
    Setup(e, key: "SourceText", caption: "Source Text", width: 320);
    Setup(e, key: "LanguageCode", caption: "Language", width: 90);
    Setup(e, key: "Text", caption: "Text", width: 420);

    // The group-by sort on ResourceCode shows one ascending group per key, with that key's
    // language lines inside it.
    e.Layout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
    e.Layout.Bands[0].SortedColumns.Add("ResourceCode", descending: false, groupBy: true);
  }

  protected override void ReadRows()
  {
    // The list is cleared before the Term check, so a cleared binding also leaves an empty grid.
    _usageLines.Clear();

    if(string.IsNullOrEmpty(Term))
    {
      return;
    }

    // lineCount holds the number of distinct resource codes listed, not the number of rows. The
    // two results are only combined for the heading.
    int keyCount  = CollectUsages();
    int lineCount = CollectLines();

    var translations = DataContext.Current.Translations;

    // Example: the count query reports 250 keys and the listing covers 100 codes. The heading is
    // then the term, the stands_par1 text with "250", then ", " and first_shown_par1 with "100".
    // The suffix appears only while fewer codes are listed than counted.
    Heading = Term + " · " + (keyCount == 1
                                ? translations.fenladex_tlw_term_stands_one
                                : StringifyFormat.FormatSafe(translations.fenladex_tlw_term_stands_par1,
                                                             keyCount.ToString("N0",
                                                                               CultureInfo.InvariantCulture))) +
              (lineCount < keyCount
                 ? ", " + StringifyFormat.FormatSafe(translations.fenladex_tlw_term_first_shown_par1,
                                                     lineCount.ToString("N0", CultureInfo.InvariantCulture))
                 : string.Empty);
  }

  /// <summary>
  ///   The number of information keys carrying the bound term.
  /// </summary>
  private int CollectUsages()
  {
    // Only the first row's keys column is used. A null result, no rows or a null value all give 0.
    ResultSet? resultSet = Read(GlossaryTermTranslationQuery.CountOfKeysHoldingTerm());

    if(resultSet is null)
    {
      return 0;
    }

    int positionCount = resultSet.Fields.GetPositionByColumnNameSafe(ownerClass,
                                                                     executionOptionsClass,
                                                                     "keys");

    // The loop returns on its first pass, so it only reaches the first row, if there is one.
    foreach(ISparseArray line in resultSet.Data)
    {
      object? count = line[positionCount];
      // Convert.ToDecimal accepts whatever numeric type the row holds. The int cast drops any
      // fraction and throws OverflowException outside the int range.
      return count is null
               ? 0
               : (int)Convert.ToDecimal(count, CultureInfo.InvariantCulture);
    }

    return 0;
  }

  /// <summary>
  ///   Every information key carrying the bound term, in every language it carries it.
  /// </summary>
  private int CollectLines()
  {
    ResultSet? resultSet = Read(GlossaryTermTranslationQuery.KeysHoldingTerm());

    if(resultSet is null)
    {
      return 0;
    }

    int positionResource   = resultSet.Fields.GetPositionByColumnNameSafe(ownerClass,
                                                                          executionOptionsClass,
                                                                          "tln_resource_code");
    int positionSourceText = resultSet.Fields.GetPositionByColumnNameSafe(ownerClass,
                                                                          executionOptionsClass,
                                                                          "source_text");
    int positionLanguage   = resultSet.Fields.GetPositionByColumnNameSafe(ownerClass,
                                                                          executionOptionsClass,
                                                                          "lge_code");
    int positionText       = resultSet.Fields.GetPositionByColumnNameSafe(ownerClass,
                                                                          executionOptionsClass,
                                                                          "tln_text");

    // Ordinal comparison counts codes differing only in case as separate keys. An empty code is
    // counted too, since nothing filters it out.
    HashSet<string> keyCodes = new HashSet<string>(StringComparer.Ordinal);

    foreach(ISparseArray line in resultSet.Data)
    {
      string resourceCode = TextOf(line[positionResource]);
      keyCodes.Add(resourceCode);

      _usageLines.Add(new UsageLine
                      {
                        ResourceCode = resourceCode,
                        SourceText   = TextOf(line[positionSourceText]),
                        LanguageCode = TextOf(line[positionLanguage]),
                        Text         = TextOf(line[positionText])
                      });
    }

    // This is the distinct code count: a key listed in three languages adds three lines but counts
    // as 1 here.
    return keyCodes.Count;
  }

  /// <summary>
  ///   Opens the translation maintenance tab of the selected line, at the selected key.
  /// </summary>
  /// <param name="editing">Whether the opened tabs are in edit mode.</param>
  private void OpenLine(bool editing)
  {
    try
    {
      // Nothing happens unless the active row holds a UsageLine. The line is captured before
      // ReadRows below clears the list.
      if(Grid.ActiveRow?.ListObject is not UsageLine usageLine)
      {
        return;
      }

      // The translation is looked up by the bound application code and the line's own language and
      // resource code.
      FenladexTranslationsVEntity? translation = TranslationOpener.Fetch(ownerClass,
                                                                      executionOptionsClass,
                                                                      ApplicationCode,
                                                                      usageLine.LanguageCode,
                                                                      usageLine.ResourceCode);

      // A true result rereads the tab, and any exception goes to the standard handler.
      if(TranslationOpener.Open(ownerClass, executionOptionsClass, FindForm(), translation, editing))
      {
        ReadRows();
      }
    }
    catch(Exception ex)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass,
                                                       executionOptionsClass,
                                                       messageId: null,
                                                       exceptionRaised: ex);
    }
  }

  /// <summary>
  ///   Labels the context menu of the usage lines with the selected line.
  /// </summary>
  private void ContextMenu_Opening(object? sender, CancelEventArgs e)
  {
    UsageLine? usageLine = Grid.ActiveRow?.ListObject as UsageLine;

    // Example: an active line for resource "btn_save" in "nl" appends " btn_save (nl)" to both
    // captions. Without an active line, both items show the plain captions and are disabled.
    string lineText = usageLine is null
                        ? string.Empty
                        : $" {usageLine.ResourceCode} ({usageLine.LanguageCode})";

    _contextOpenLine.Enabled = usageLine is not null;
    _contextEditLine.Enabled = usageLine is not null;

    _contextOpenLine.Text = DataContext.Current.Translations.fenladex_open + lineText;
    _contextEditLine.Text = DataContext.Current.Translations.fenladex_edit + lineText;
  }

  /// <summary>
  ///   One information text carrying the bound term.
  /// </summary>
  public class UsageLine
  {
    /// <summary>Code of the resource carrying the term.</summary>
    public string ResourceCode { get; set; } = string.Empty;

    /// <summary>The untranslated source text of the resource.</summary>
    public string SourceText { get; set; } = string.Empty;

    /// <summary>Code of the language of the text.</summary>
    public string LanguageCode { get; set; } = string.Empty;

    /// <summary>The text itself.</summary>
    public string Text { get; set; } = string.Empty;
  }
}
