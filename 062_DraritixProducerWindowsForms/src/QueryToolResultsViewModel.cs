/*
 * Represents the results tool pane of a query tool document. It passes a translated title to the
 * base pane and fixes its settings key to "Results". It keeps the document it was built for and
 * carries a results object that code in the same assembly can replace.
 */
using Draritix.Basics;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  public class QueryToolResultsViewModel : QueryToolToolPaneViewModel
  {
    private readonly QueryToolDocumentViewModel _document;

    /// <summary>
    /// Null until something calls the internal setter, so readers must allow for no results yet.
    /// </summary>
    private QueryToolResults _queryToolResults;
    public QueryToolResultsViewModel(GlobalState                owner,
                                     ExecutionOptions           executionOptions,
                                     QueryToolDocumentViewModel document)
      : base(owner,
             executionOptions,
             DataContext
               .Current
               .Translations
               .fenladex_results)
    {
      // The base class only lets subclasses set this key, so the constructor is where this pane
      // picks it.
      SettingsKey = "Results";

      _document = document;
    }

    public QueryToolDocumentViewModel Document
    {
      get
      {
        return _document;
      }
    }

    internal QueryToolResults QueryToolResults
    {
      get
      {
        return _queryToolResults;
      }
      set
      {
        _queryToolResults = value;
      }
    }
  }
}
