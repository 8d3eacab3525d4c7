/*
 * Builds a search or filter text box on a tool strip and turns typing, keys and button clicks into
 * calls to a handler supplied by the caller. The two static factories pick the mode. Filter mode
 * adds a clear button and wraps a plain predicate; find mode adds show-only-matches, next and
 * previous buttons. Typing restarts a Windows Forms timer whose tick runs the search, so the
 * handler fires after a pause, while emptying the box searches at once. Every path that searches
 * goes through Search, which passes the effective text, the step and the show-only-matches state
 * to the handler and colors the text by the result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;


namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// A text box in a tool strip for finding text.
/// </summary>
public sealed class SearchToolStripBox
{
  /// <summary>
  /// SearchDelay compares this with itemCount, so it acts as an item-count threshold, not as a time
  /// span.
  /// </summary>
  private const int searchDebounceInterval = 5000;
  private const int searchDebounceThreshold = 3;
  /// <summary>
  /// Set only through ItemCount and read only when a delay is chosen, so a new count affects the
  /// next keystroke, not a timer already running.
  /// </summary>
  private int itemCount;
  /// <summary>
  /// Minimum trimmed length for EffectiveText; shorter text reaches the handler as an empty string.
  /// </summary>
  private const int searchStartLength = 2;
  /// <summary>
  /// Used only as the pixel width of the box.
  /// </summary>
  private const int maxTextLength = 180;

  private readonly GlobalState owner;
  private readonly ExecutionOptions executionOptions;
  private readonly SearchRequestHandler findNextRequestMethod;
  private readonly ToolStripTextBox searchInputTextBox;
  private readonly Timer searchTimer;
  private readonly bool mayUseWraparoundSearch;
  private readonly ToolStripButton? onlyMatches;
  private readonly ToolStripButton? nextMatch;
  private readonly ToolStripButton? previousMatch;

  /// <summary>
  /// Returns the timer interval in milliseconds. With itemCount 6000 and "abc" (length 3) this
  /// gives 2000; with "abcd" it gives 1000. With itemCount 100, every length gives 1000.
  /// </summary>
  private int SearchDelay(int searchLength)
  {
    return itemCount > searchDebounceInterval && searchLength <= searchDebounceThreshold
      ? 2*1000
      : 1*1000;
  }

  /// <summary>
  /// Current item count.
  /// 
  /// Used to calculate the response delay.
  /// </summary>
  public int ItemCount
  {
    get => itemCount;
    set => itemCount = value;
  }

  private SearchToolStripBox(
    GlobalState owner,
    ExecutionOptions executionOptions,
    Control pane,
    ToolStrip toolStrip,
    string name, 
    string toolTipText,
    bool mayUseWraparoundSearch,
    SearchRequestHandler findNextRequestMethod)
  { 
    this.owner = owner;
    this.executionOptions = executionOptions;
    this.findNextRequestMethod = findNextRequestMethod;
    this.mayUseWraparoundSearch = mayUseWraparoundSearch;

    searchTimer = new Timer();
    // itemCount is still 0 here, so this is 1000; SearchInputTextTextChanged sets the interval
    // again before each start.
    searchTimer.Interval = SearchDelay(0);
    // StartSearchExecute stops the timer on its first tick, so each start yields at most one
    // search.
    searchTimer.Tick += StartSearchExecute;

    // Ties the timer's lifetime to the pane that hosts the box.
    pane.Disposed += PaneDisposed;

    //
    // Search box
    //
    searchInputTextBox = new ToolStripTextBox("searchToolStripTextBox")
    {
      Alignment = ToolStripItemAlignment.Right,
      AutoSize = false,
      Size = new Size(maxTextLength, 23),
      BorderStyle = BorderStyle.FixedSingle,
      ToolTipText = toolTipText,
    };
    searchInputTextBox.TextChanged += SearchInputTextTextChanged;
    searchInputTextBox.KeyDown += SearchInputTextKeyDown;
    // Keeps the box on the strip itself instead of moving it into the overflow menu.
    searchInputTextBox.Overflow = ToolStripItemOverflow.Never;
    AutomationNaming.SetName(searchInputTextBox, name);
    // Names both the tool strip item and the TextBox control inside it, so each has the same
    // accessible name.
    AutomationNaming.SetName(searchInputTextBox.TextBox, name, AccessibleRole.Default);

    //
    // Search glass
    //
    ToolStripLabel searchGlassLabel = new ToolStripLabel(
      null,
      mayUseWraparoundSearch
        ? Resources.search_16
        : Resources.filter_16)
    {
      Alignment = ToolStripItemAlignment.Right,
      Overflow = ToolStripItemOverflow.Never,
      ToolTipText = toolTipText
    };

    //
    // The next buttons.
    //
    if (mayUseWraparoundSearch)
    {
      //
      // Find next
      //
      nextMatch = new ToolStripButton(
        null,
        Resources.GoToNextMessage,
        FindNextExecute)
      {
        Alignment = ToolStripItemAlignment.Right,
        DisplayStyle = ToolStripItemDisplayStyle.Image
      };
      nextMatch.ToolTipText =
        WindowsUIHelper.AddTipTextWithFunction(
          owner,
          executionOptions,
          DataContext.Current.Translations.fenladex_find_next_supertip,
          DataContext.Current.Translations.fenladex_access_is_not_secured,
          nextMatch);

      AutomationNaming.SetName(nextMatch, DataContext.Current.Translations.fenladex_find_next);

      //
      // Find previous
      //
      previousMatch = new ToolStripButton(
        null,
        Resources.GoToPreviousMessage,
        FindPreviousExecute)
      {
        Alignment = ToolStripItemAlignment.Right,
        DisplayStyle = ToolStripItemDisplayStyle.Image
      };
      previousMatch.ToolTipText =
        WindowsUIHelper.AddTipTextWithFunction(
          owner,
          executionOptions,
          DataContext.Current.Translations.fenladex_find_previous_supertip,
          DataContext.Current.Translations.fenladex_access_is_not_secured,
          previousMatch);

      AutomationNaming.SetName(previousMatch, DataContext.Current.Translations.fenladex_find_previous);

      //
      // Only matches - Applying a Filter.
      //
      onlyMatches = new ToolStripButton(
        null,
        Resources.filter_16,
        ApplyFilterExecute)
      {
        Alignment = ToolStripItemAlignment.Right,
        DisplayStyle = ToolStripItemDisplayStyle.Image,
        CheckOnClick = true
      };
      onlyMatches.ToolTipText =
        WindowsUIHelper.AddTipTextWithFunction(
          owner,
          executionOptions,
          DataContext.Current.Translations.fenladex_show_only_matches_supertip,
          DataContext.Current.Translations.fenladex_access_is_not_secured,
          onlyMatches);
      AutomationNaming.SetName(onlyMatches, DataContext.Current.Translations.fenladex_show_only_matches);

      toolStrip.Items.Add(onlyMatches);
      toolStrip.Items.Add(nextMatch);
      toolStrip.Items.Add(previousMatch);
    }
    else
    {
      //
      // Clear
      //
      ToolStripButton clearButton = new ToolStripButton(
        null,
        Resources.delete_16,
        ClearClickExecute)
      {
        Alignment = ToolStripItemAlignment.Right,
        DisplayStyle = ToolStripItemDisplayStyle.Image
      };
      clearButton.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
        owner,
        executionOptions,
        DataContext.Current.Translations.fenladex_search_clear_supertip,
        DataContext.Current.Translations.fenladex_access_is_not_secured,
        clearButton);

      AutomationNaming.SetName(clearButton, DataContext.Current.Translations.fenladex_clear);

      toolStrip.Items.Add(clearButton);
    }

    toolStrip.Items.Add(searchInputTextBox);
    toolStrip.Items.Add(searchGlassLabel);
  }

  /// <summary>
  /// A simple filtering box where only items matching the filter will be shown.
  /// 
  /// Predictable response.
  /// </summary>
  public static SearchToolStripBox AddFilter(
    GlobalState owner,
    ExecutionOptions executionOptions,
    Control pane,
    ToolStrip toolStrip,
    string name, 
    string toolTipText,
    Func<string, bool> applyFilter)
  {
    SearchToolStripBox searchToolStripBox = new SearchToolStripBox(
      owner,
      executionOptions,
      pane,
      toolStrip,
      name, 
      toolTipText,
      false,
      (text, _, _) => applyFilter(text));

    return searchToolStripBox;
  }

  /// <summary>
  /// Finding occurrences box where a next/previous buttons are shown.
  /// </summary>
  public static SearchToolStripBox AddFind(
    GlobalState owner,
    ExecutionOptions executionOptions,
    Control pane,
    ToolStrip toolStrip,
    string name, 
    string toolTipText,
    SearchRequestHandler findOccurrence)
  {
    SearchToolStripBox searchToolStripBox = new SearchToolStripBox(
      owner,
      executionOptions,
      pane,
      toolStrip,
      name, 
      toolTipText,
      true,
      findOccurrence);

    return searchToolStripBox;
  }

  /// <summary>
  /// Leading and trailing spaces are ignored, and a null text box value reads as empty.
  /// </summary>
  public string Text => searchInputTextBox.Text?.Trim() ?? string.Empty;

  /// <summary>
  /// " a " gives "", while " ab " gives "ab".
  /// </summary>
  public string EffectiveText => Text.Length >= searchStartLength ? Text : string.Empty;

  public bool ShowOnlyMatches => onlyMatches?.Checked ?? false;

  /// <summary>
  /// Perform a search from the current start to find the first matching item.
  /// </summary>
  public void Reapply()
  {
    Search(SearchStep.First);
  }

  private void SearchInputTextTextChanged(object sender, EventArgs e)
  {
    try
    {
      searchTimer.Stop();

      // An empty box searches at once with no delay, which is how clearing the text restores
      // results immediately.
      if (Text.Length == 0)
      {
        Search(SearchStep.First);
        return;
      }

      // The interval depends on the current length, so a short text in a large list waits longer
      // than a longer text.
      searchTimer.Interval = SearchDelay(Text.Length);

      searchTimer.Start();
    }
    catch (Exception ex)
    {
      ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
    }
  }

  private void StartSearchExecute(object sender, EventArgs e)
  {
    try
    {
      // Stopping first makes the tick one-shot even if Search throws.
      searchTimer.Stop();

      Search(SearchStep.First);
    }
    catch (Exception ex)
    {
      ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
    }
  }

  private void SearchInputTextKeyDown(object sender, KeyEventArgs e)
  {
    try
    {
      switch (e.KeyCode)
      {
        // Enter cancels any pending timed search and searches now; Shift selects Previous in find
        // mode, and filter mode always searches from First.
        case Keys.Enter:
          e.Handled = true;
          // SuppressKeyPress keeps the key from also reaching the text box as a character.
          e.SuppressKeyPress = true;

          searchTimer.Stop();

          Search(
            mayUseWraparoundSearch
              ? e.Shift
                  ? SearchStep.Previous
                  : SearchStep.Next
              : SearchStep.First);

          break;

        case Keys.F3:
          e.Handled = true;
          e.SuppressKeyPress = true;

          // F3 leaves the timer running, so a pending timed search can still fire afterwards.
          Search(e.Shift
            ? SearchStep.Previous
            : SearchStep.Next);

          break;

        case Keys.Escape:
          e.Handled = true;
          e.SuppressKeyPress = true;

          // Setting the text raises TextChanged, which takes the empty-text path and searches at
          // once.
          searchInputTextBox.Text = string.Empty;
          break;
      }
    }
    catch (Exception ex)
    {
      ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
    }
  }

  private void FindNextExecute(object sender, EventArgs e)
  {
    try
    {
      Search(SearchStep.Next);
    }
    catch (Exception ex)
    {
      ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
    }
  }

  private void FindPreviousExecute(object sender, EventArgs e)
  {
    try
    {
      Search(SearchStep.Previous);
    }
    catch (Exception ex)
    {
      ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
    }
  }

  private void ApplyFilterExecute(object sender, EventArgs e)
  {
    try
    {
      Search(SearchStep.First);
    }
    catch (Exception ex)
    {
      ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
    }
  }

  private void ClearClickExecute(object sender, EventArgs e)
  {
    try
    {
      // Like Escape, this relies on TextChanged to run the search for the empty text.
      searchInputTextBox.Text = string.Empty;
    }
    catch (Exception ex)
    {
      ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
    }
  }

  private void Search(SearchStep step)
  {
    // Reads EffectiveText, so one-character input is sent to the handler as an empty string.
    var text = EffectiveText;
    var showOnlyMatches = onlyMatches?.Checked ?? false;

    // The handler reports whether the text matched. Only a non-empty text with a false result
    // turns the text red, so an empty search is never shown as an error.
    bool applicationOfFilterSucceeded = findNextRequestMethod(text, step, showOnlyMatches);
    searchInputTextBox.ForeColor =
      text.Length > 0 && !applicationOfFilterSucceeded
        ? AppTheme.ErrorText
        : AppTheme.WindowText;

    // Both buttons are null in filter mode, so the checks skip them there.
    if (nextMatch != null)
    {
      // While only matches are shown, stepping buttons are disabled; they are re-enabled on the
      // next search after the toggle is cleared.
      nextMatch.Enabled = !showOnlyMatches;
    }
      
    if (previousMatch != null)
    {
      previousMatch.Enabled = !showOnlyMatches;
    }
  }

  private void PaneDisposed(object sender, EventArgs e)
  {
    // The timer is disposed with the pane.
    searchTimer.Dispose();
  }
}
