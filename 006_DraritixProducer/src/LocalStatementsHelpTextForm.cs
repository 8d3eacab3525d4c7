/*
 * Shows a two-entry help menu: one entry lists the local statement templates, optionally narrowed
 * by a filter text, and the other prints the SQL grammar help text.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer;

/// <summary>
/// Menu: manuals.
/// </summary>
public class LocalStatementsHelpTextForm : ConsoleMenuForm
{
  public LocalStatementsHelpTextForm(GlobalState owner, ExecutionOptions executionOptions)
    : base(owner, executionOptions, DataContext.Current.Translations.fenladex_local_statements_help, null, null, null)
  {
  }

  private void OnShowSqlGrammar(GlobalState owner, ExecutionOptions executionOptions)
  {
    ConsoleUtility.Print(owner, executionOptions, DataContext.Current.Translations.fenladex_data_hub_help_sql_grammar,
      consoleColor: ConsoleColor.Gray);
  }

  /// <summary>
  /// Asks for a filter, prints a legend of the syntax notation, and then prints each matching
  /// template with its translated description. When nothing matches, a message naming the filter is
  /// printed.
  /// </summary>
  private void OnShowLocalStatements(GlobalState owner, ExecutionOptions executionOptions)
  {
    string? filter = null;

    GenericUIHelper.AskQuestionString(
      owner,
      executionOptions,
      null,
      ref filter,
      DataContext.Current.Translations.fenladex_filter,
      width: 600, height: 100,
      messageCode: "itgenlsm001");

    ConsoleUtility.Print(owner, executionOptions);

    ConsoleUtility.Print(owner, executionOptions,DataContext.Current.Translations.fenladex_syntax,
      consoleColor: ConsoleUtility.GetConsoleColorPrompt(owner, executionOptions));
    ConsoleUtility.Print(owner, executionOptions, "[A]: " + DataContext.Current.Translations.fenladex_a_optional_dot,
      consoleColor: ConsoleUtility.GetConsoleColorPrompt(owner, executionOptions));
    ConsoleUtility.Print(owner, executionOptions, "(A|B): " + DataContext.Current.Translations.fenladex_either_a_b_dot,
      consoleColor: ConsoleUtility.GetConsoleColorPrompt(owner, executionOptions));
    ConsoleUtility.Print(owner, executionOptions, "<NAME>: " + DataContext.Current.Translations.fenladex_placeholder_name_dot,
      consoleColor: ConsoleUtility.GetConsoleColorPrompt(owner, executionOptions));

    ConsoleUtility.Print(owner, executionOptions);

    var hits = 0;
    foreach (var statement in LocalQueryProcessor.LOCAL_TEMPLATES)
    {
      // An empty filter shows every template. Otherwise a template is kept when its key or
      // untranslated value contains the filter, using ordinal, case-sensitive matching.
      if (!string.IsNullOrEmpty(filter) && !statement.Key.Contains(filter) &&
          !(statement.Value?.Contains(filter) ?? false))
      {
        continue;
      }

      ConsoleUtility.Print(owner, executionOptions, statement.Key.TrimEndAllWhitespaces(),
        consoleColor: ConsoleColor.Gray);
      // The value is translated only for display, so a filter matches the raw value rather than
      // the printed text.
      ConsoleUtility.Print(owner, executionOptions, ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, statement.Value),
        consoleColor: ConsoleUtility.GetConsoleColorPrompt(owner, executionOptions));
      ConsoleUtility.Print(owner, executionOptions);

      hits++;
    }

    // The hit counter is zero only when the filter excluded every template, or when there are no
    // templates at all.
    if (hits == 0)
    {
      ConsoleUtility.Print(owner, executionOptions,
        StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_console_there_are_no_local_statements_par1, filter),
        consoleColor: ConsoleColor.DarkYellow);

      ConsoleUtility.Print(owner, executionOptions,
        DataContext.Current.Translations.fenladex_console_please_try_again_with_another_text,
        consoleColor: ConsoleColor.Gray);
    }
  }

  /// <summary>
  /// Checks access to the form before building the two entries and handing control to the base
  /// menu.
  /// </summary>
  public override bool Show(GlobalState owner, ExecutionOptions executionOptions)
  {
    UtilityBaseCore.Current.CheckFormFunctionAccess(owner, executionOptions, "fenladex_local_statements_help", false);

    var menu = new List<ConsoleMenuItem>(5);

    menu.Add(new ConsoleMenuItem(owner, executionOptions, "1",
      DataContext.Current.Translations.fenladex_available_local_statements,
      OnShowLocalStatements));

    menu.Add(new ConsoleMenuItem(owner, executionOptions, "2",
      DataContext.Current.Translations.fenladex_help_draritix_sql,
      OnShowSqlGrammar));

    MenuItems = menu;

    return base.Show(owner, executionOptions);
  }
}
