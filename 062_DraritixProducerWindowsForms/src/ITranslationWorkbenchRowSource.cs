/*
 * Contract the translation workbench uses to read and write its data. Rows are read a page at a
 * time with a filter and a sort. Counts come separately, and one call fills dictionaries with
 * every source and target text. Further calls give a resource's version history, the glossary for
 * an application and target language, and the lists of applications and their languages. All
 * members take the owner and options pair.
 */
namespace Draritix.Producer.Windows.Forms
{
  public interface ITranslationWorkbenchRowSource
  {
    /// <summary>
    /// offset and count give one page of rows, after the filter and sort are applied. For example,
    /// offset 100 with count 50 asks for the third page of 50.
    /// </summary>
    System.Collections.Generic.IReadOnlyList<TranslationWorkbenchRow> FetchRows(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, TranslationWorkbenchFilter filter, TranslationWorkbenchSortColumn sortColumn, bool sortAscending, int offset, int count);
    /// <summary>
    /// applyFilters chooses whether the filter narrows the counts, so totals can be taken over
    /// filtered or unfiltered rows.
    /// </summary>
    TranslationWorkbenchCounts FetchCounts(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, TranslationWorkbenchFilter filter, bool applyFilters);
    /// <summary>
    /// Saves one row against the current filter and returns a string result for the caller.
    /// </summary>
    string SaveRow(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, TranslationWorkbenchFilter filter, TranslationWorkbenchRow row);
    /// <summary>
    /// Returns nothing. The results go into the two dictionaries the caller supplies, keyed by
    /// string.
    /// </summary>
    void FetchAllTexts(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, TranslationWorkbenchFilter filter, System.Collections.Generic.IDictionary<string, string> sourceTexts, System.Collections.Generic.IDictionary<string, string> targetTexts);
    /// <summary>
    /// A version is chosen by application, language and resource codes, all three together.
    /// </summary>
    System.Collections.Generic.IReadOnlyList<TranslationVersion> FetchVersions(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string applicationCode, string languageCode, string resourceCode);
    System.Collections.Generic.IReadOnlyList<Draritix.Basics.GlossaryTerm> FetchGlossary(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string applicationCode, string targetLanguageCode);
    /// <summary>
    /// Each application is returned as a key and value pair of strings.
    /// </summary>
    System.Collections.Generic.IReadOnlyList<System.Collections.Generic.KeyValuePair<string, string>> FetchApplications(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions);
    /// <summary>
    /// The languages come as key and value string pairs, limited to the given application code.
    /// </summary>
    System.Collections.Generic.IReadOnlyList<System.Collections.Generic.KeyValuePair<string, string>> FetchLanguages(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string applicationCode);
  }
}
