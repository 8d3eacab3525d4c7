/*
 * Shows the translations of the glossary term handed in by the host, one grid line per language,
 * together with the resource keys that carry the term, and opens those translations for viewing or
 * editing. SetDataSource and SetDataSourceRelation record whether the term is language independent
 * and then call the base Fill. Fill binds the application code and the term and runs ReadRows.
 * ReadRows rebuilds _keys through CollectKeys and the grid lines through CollectTranslations, both
 * querying through the base Read, and then composes the heading from the key count. OpenLines and
 * the context menu act on the _keys left by the last ReadRows.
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
///   Lists the translation text of the selected term in every language. The output form subscribes to
///   the selection of the Gridview host: selecting a term fills the tab, selecting anything else keeps
///   the last listing.
/// </summary>
// ReSharper disable once InconsistentNaming
public class GlossaryTermTranslations: GlossaryTermTabBase,
                                       IDataSourceEntity<FenladexGlossaryTermsVCollection,
                                                         FenladexGlossaryTermsVEntity,
                                                         FenladexGlossaryTermsVFactory,
                                                         FenladexGlossaryTermsVFields,
                                                         FenladexGlossaryTermsVRelations>,
                                       IGenericUIComponent,
                                       IEventHandlerHelper
{
  /// <summary>
  /// Grid rows. This list is the grid's data source, so the Clear and Add calls in ReadRows redraw
  /// the grid without rebinding.
  /// </summary>
  private readonly BindingList<TranslationLine> _translationLines = [];

  /// <summary>
  ///   The keys actually carrying the term.
  /// </summary>
  private readonly List<string> _keys = [];

  /// <summary>
  /// Kept so that ContextMenu_Opening can enable and relabel the item each time the menu opens.
  /// </summary>
  private readonly ToolStripItem _contextOpenLine;

  private readonly ToolStripItem _contextEditLine;

  private TitleChangedEventHandler? _titleChanged;

  /// <summary>
  ///   Whether the bound term is independent of language.
  /// </summary>
  private bool _languageIndependent;

  /// <summary>
  ///   Creates a new term translation tab.
  /// </summary>
  public GlossaryTermTranslations()
  {
    AccessibleName = Title;

    Grid.AccessibleName     = DataContext.Current.Translations.fenladex_tlw_term_translations;
    // The column keys used in LayOutGrid must match the property names of TranslationLine, because
    // the grid builds its columns from this binding.
    Grid.DataSource         = _translationLines;

    var contextMenu = new ContextMenuStrip();

    _contextOpenLine = contextMenu.Items.Add(DataContext.Current.Translations.fenladex_open, null,
                                             (_, _) => OpenLines(editing: false));

    _contextEditLine = contextMenu.Items.Add(DataContext.Current.Translations.fenladex_edit, null,
                                             (_, _) => OpenLines(editing: true));

    Grid.ContextMenuStrip = contextMenu;

    Grid.DoubleClickRow += (_, _) => OpenLines(editing: true);
    // Enablement and captions depend on the active row and the key count at the moment the menu
    // opens, so they are set here on each opening.
    contextMenu.Opening += ContextMenu_Opening;
  }

  /// <summary>
  ///   Title of the tab.
  /// </summary>
  public string Title => DataContext.Current.Translations.fenladex_translations;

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
    return ["translation", "translations", "glossary", "term", "language"];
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

  /// <summary>
  /// The flag must be set before Fill, because Fill runs ReadRows, which reads it. A null entity
  /// resets the flag and, through Fill, empties the tab.
  /// </summary>
  public void SetDataSource(FenladexGlossaryTermsVEntity? entity,
                            object?                    dataItem = null)
  {
    _languageIndependent = entity?.gtm_language_independent_flag ?? false;

    Fill(entity);
  }

  /// <summary>
  /// Any entity that is not a glossary term casts to null, so the flag resets and Fill clears the
  /// binding and the grid. The relation argument is not used.
  /// </summary>
  public void SetDataSourceRelation(IEntity         entity,
                                    EntityRelation  relation,
                                    object?         dataItem = null)
  {
    var term = entity as FenladexGlossaryTermsVEntity;
    _languageIndependent = term?.gtm_language_independent_flag ?? false;

    Fill(term);
  }

  protected override void LayOutGrid(InitializeLayoutEventArgs e)
  {
    // Keys must equal TranslationLine property names, since Setup looks each column up by key in
    // band 0.
    Setup(e, key: "LanguageCode", caption: "Language", width: 90);

    Setup(e,
          key:     "Translation",
          caption: "Translated as",
          width:   560);
  }

  protected override void ReadRows()
  {
    // Both lists are cleared first so that every exit below, including the early ones, leaves no
    // rows from a previous term.
    _translationLines.Clear();
    _keys.Clear();

    // Term is empty when Fill got a null term, or a term lacking its text or application code;
    // Fill has already blanked the heading.
    if(string.IsNullOrEmpty(Term))
    {
      return;
    }

    // A language-independent term gets no grid lines, only the heading. _keys stays empty, which
    // disables both menu items.
    if(_languageIndependent)
    {
      Heading = $"{Term} · {DataContext.Current.Translations.fenladex_tlw_term_independent}";
      return;
    }

    CollectKeys();
    CollectTranslations();

    var translations = DataContext.Current.Translations;

    // Example: term "Invoice" carried by keys "a" and "b" gives "Invoice", the separator, the
    // keys_par1 text formatted with "2", then ": a, b". With no keys the count text gets "0" and
    // no list follows. N0 in the invariant culture shows 1234 as "1,234".
    Heading = Term + " · " + (_keys.Count == 1
                                ? translations.fenladex_tlw_term_one_key
                                : StringifyFormat.FormatSafe(translations.fenladex_tlw_term_keys_par1,
                                                             _keys.Count.ToString("N0",
                                                                                  System.Globalization.CultureInfo.InvariantCulture))) +
              (_keys.Count == 0
                 ? string.Empty
                 : ": " + string.Join(", ", _keys));
  }

  private void CollectKeys()
  {
    // A null result leaves _keys empty.
    ResultSet? resultSet = Read(GlossaryTermTranslationQuery.ResourcesCarryingTerm());

    if(resultSet is null)
    {
      return;
    }

    int positionTln = resultSet.Fields.GetPositionByColumnNameSafe(ownerClass,
                                                                   executionOptionsClass,
                                                                   "tln_resource_code");

    foreach(ISparseArray line in resultSet.Data)
    {
      string resourceCode = TextOf(line[positionTln]);

      // Empty codes are skipped. Duplicates are kept, so a code returned twice is listed twice in
      // the heading and opened twice.
      if(!string.IsNullOrEmpty(resourceCode))
      {
        _keys.Add(resourceCode);
      }
    }
  }

  private void CollectTranslations()
  {
    // Each returned row becomes one grid line, in query order. A null result leaves the grid
    // empty.
    ResultSet? resultSet = Read(GlossaryTermTranslationQuery.TermInEveryLanguage());

    if(resultSet is null)
    {
      return;
    }

    int positionLanguage = resultSet.Fields.GetPositionByColumnNameSafe(ownerClass,
                                                                        executionOptionsClass,
                                                                        "lge_code");
    int positionText = resultSet.Fields.GetPositionByColumnNameSafe(ownerClass,
                                                                    executionOptionsClass,
                                                                    "gtm_translation");

    foreach(ISparseArray line in resultSet.Data)
    {
      _translationLines.Add(new TranslationLine
                            {
                              LanguageCode = TextOf(line[positionLanguage]),
                              Translation  = TextOf(line[positionText])
                            });
    }
  }

  /// <summary>
  ///   Opens the translation maintenance tab of the active translation, every translation of the term in
  ///   case it is carried by several keys.
  /// </summary>
  /// <param name="editing">Whether the opened tabs are in edit mode.</param>
  private void OpenLines(bool editing)
  {
    try
    {
      // The line is captured here because ReadRows below clears _translationLines. Only its
      // LanguageCode is used, paired with each key.
      if(Grid.ActiveRow?.ListObject is not TranslationLine translationLine)
      {
        return;
      }

      // The loop runs over a copy because a successful Open triggers ReadRows, which clears and
      // refills _keys. Enumerating the live list would then throw InvalidOperationException.
      foreach(string key in _keys.ToArray())
      {
        FenladexTranslationsVEntity? translation = TranslationOpener.Fetch(ownerClass,
                                                                        executionOptionsClass,
                                                                        ApplicationCode,
                                                                        translationLine.LanguageCode,
                                                                        key);

        // A true result rereads the tab. An exception for any key stops the remaining keys and
        // goes to the handler below.
        if(TranslationOpener.Open(ownerClass, executionOptionsClass, FindForm(), translation, editing))
        {
          ReadRows();
        }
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
  ///   Labels the context menu of the translation lines with the number of keys carrying the term.
  /// </summary>
  private void ContextMenu_Opening(object? sender, CancelEventArgs e)
  {
    var translations = DataContext.Current.Translations;

    // Both items are enabled only with an active row and at least one key, because OpenLines does
    // nothing without keys.
    bool active      = Grid.ActiveRow is not null && _keys.Count > 0;
    string keyCount  = _keys.Count.ToString("N0", CultureInfo.InvariantCulture);

    _contextOpenLine.Enabled = active;
    _contextEditLine.Enabled = active;

    // With 3 keys the items show the open-all and edit-all texts formatted with "3". With one key
    // or none they show the plain open and edit captions.
    _contextOpenLine.Text = _keys.Count > 1
                              ? StringifyFormat.FormatSafe(translations.fenladex_tlw_open_all_par1, keyCount)
                              : translations.fenladex_open;
    _contextEditLine.Text = _keys.Count > 1
                              ? StringifyFormat.FormatSafe(translations.fenladex_tlw_edit_all_par1, keyCount)
                              : translations.fenladex_edit;
  }

  /// <summary>
  ///   One translation of the bound term.
  /// </summary>
  public class TranslationLine
  {
    /// <summary>Code of the language of the translation.</summary>
    public string LanguageCode { get; set; } = string.Empty;

    /// <summary>The translated text.</summary>
    public string Translation { get; set; } = string.Empty;
  }
}
