/*
 * Sets up the history tool pane: the base gets the translated history title and a true flag,
 * settings use the "History" key, and History holds a QueryToolHistory control.
 */
using Draritix.Basics;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  public class QueryToolHistoryViewModel : QueryToolToolPaneViewModel
  {
    private QueryToolHistory history;

    public QueryToolHistoryViewModel(GlobalState owner, ExecutionOptions executionOptions)
      : base(
        owner
      , executionOptions
      , DataContext.Current.Translations.fenladex_history
      , true
      )
    {
      this.SettingsKey = "History";
    }

    internal QueryToolHistory History
    {
      get { return history; }
      set { history = value; }
    }
  }
}
