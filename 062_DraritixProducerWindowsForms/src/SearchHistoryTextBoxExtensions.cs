/*
 * Adds search-history suggestions to a WinForms TextBox. EnableSearchHistory loads the category's
 * history, creates a popup, and wires the popup's events together with the text box's key, text,
 * focus and disposal events. Every text change runs RefreshSuggestions, which filters the stored
 * terms into the popup. Choosing a suggestion by click or by Enter copies it into the text box,
 * moves the caret to the end, hides the popup and runs executeSearch. The history store is looked
 * up by category name on each use.
 */
using Draritix.Basics;

using System;
using System.Windows.Forms;
using System.Linq;


namespace Draritix.Producer.Windows.Forms
  {
  public static class SearchHistoryTextBoxExtensions
    {
    /// <summary>
    /// Up to this many terms are fetched before filtering, and at most visibleSuggestionCap are
    /// shown. For example, if 100 terms are fetched and 12 match, 8 are shown.
    /// </summary>
    private const int historyCapacity      = 100;
    private const int visibleSuggestionCap = 8;

    /// <summary>
    /// Each call creates its own popup and adds another set of handlers to the text box.
    /// </summary>
    public static void EnableSearchHistory(this TextBox textBox, GlobalState owner, ExecutionOptions executionOptions, string category, Action executeSearch)
      {
      SearchHistoryStore.GetOrCreate(category).LoadHistory(owner, executionOptions);

      var popup = new SearchHistoryPopup(textBox, owner, executionOptions);

      popup.ItemSelected += (_, suggestion) =>
        {
        try
          {
          // Setting Text raises TextChanged, which can reopen the popup. Hide therefore comes
          // after it, so the popup ends up closed before the search runs.
          textBox.Text                 = suggestion;
          textBox.SelectionStart       = textBox.Text.Length;
          popup.Hide();
          executeSearch();
          }
        catch (Exception ex)
          {
          ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
          }
        };

      popup.FavoriteToggled += (_, toggled) =>
        {
        try
          {
          // The favorite flag is saved right away because persist is true.
          SearchHistoryStore.GetOrCreate(category).SetFavorite(owner, executionOptions, toggled.term, toggled.favorite, persist: true);
          }
        catch (Exception ex)
          {
          ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
          }
        };

      textBox.KeyDown += (_, keyEventArgs) =>
        {
        try
          {
          // While the popup is closed, arrow keys, Enter and Escape reach the text box unchanged.
          if (!popup.IsOpen)
            {
            return;
            }

          switch (keyEventArgs.KeyCode)
            {
            // Marking the key handled stops the text box from also acting on the arrow key.
            case Keys.Down:
              popup.MoveSelection(1);
              keyEventArgs.Handled = true;
              break;

            case Keys.Up:
              popup.MoveSelection(-1);
              keyEventArgs.Handled = true;
              break;

            case Keys.Enter:
              // Enter with no selected suggestion is left unhandled, so it reaches the text box as
              // usual.
              if (popup.SelectedSuggestion is {} pick)
                {
                keyEventArgs.Handled        = true;
                keyEventArgs.SuppressKeyPress = true;

                // The same order as a click: set the text, move the caret to the end, hide the
                // popup after TextChanged has run, then search.
                textBox.Text           = pick;
                textBox.SelectionStart = textBox.Text.Length;
                popup.Hide();
                executeSearch();
                }

              break;

            case Keys.Escape:
              popup.Hide();
              keyEventArgs.Handled = true;
              break;
            }
          }
        catch (Exception ex)
          {
          ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
          }
        };

      textBox.TextChanged += (_, _) =>
        {
        try
          {
          RefreshSuggestions(textBox, popup, category);
          }
        catch (Exception ex)
          {
          ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
          }
        };

      textBox.LostFocus += (_, _) =>
        {
        // The hide is posted through the message queue instead of done inside LostFocus, so it
        // runs after the focus change finishes.
        textBox.BeginInvoke(new Action(() => popup.Hide()));
        };

      // The popup's lifetime is tied to the text box.
      textBox.Disposed += (_, _) => popup.Dispose();
      }

    private static void RefreshSuggestions(TextBox textBox, SearchHistoryPopup popup, string category)
      {
      // Empty text shows no suggestions at all.
      if (string.IsNullOrEmpty(textBox.Text))
        {
        popup.Hide();
        return;
        }

      // Terms are kept when they contain the typed text, ignoring case, but exact matches are
      // dropped. For example, typing "inv" keeps "Invoice" but drops "INV". The order from
      // GetSuggestions is preserved.
      var suggestions =
        SearchHistoryStore
          .GetOrCreate(category)
          .GetSuggestions(historyCapacity)
          .Where(s => s.Term.AsSpan().Contains(textBox.Text.AsSpan(), StringComparison.OrdinalIgnoreCase) &&
                      !string.Equals(s.Term, textBox.Text, StringComparison.OrdinalIgnoreCase))
          .Take(visibleSuggestionCap)
          .ToList();

      popup.Show(suggestions);
      }
    }
  }
