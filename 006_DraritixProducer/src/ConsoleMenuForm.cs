/*
 * A blocking console menu that redraws itself on every pass until the user leaves it. Each pass
 * checks for an interactive console and prints the title in green. It then runs the pre-handler,
 * prints each item, the fixed E and C options and the post-handler, and reads one answer. E
 * returns true to the caller, C hands over to the hard exit with code 0, and an empty or unknown
 * answer prints a hint. A matching key runs that item's action, after which the menu is drawn
 * again.
 */
namespace Draritix.Producer;

using Draritix.Basics;
using Draritix.Producer.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using DataContext = Draritix.Producer.Data.DataContext;

/// <summary>
/// Represents a menu in a console program.
/// </summary>
public class ConsoleMenuForm : ConsoleForm
{
    /// <summary>
    /// Title of the menu.
    /// </summary>
    public string Title { get; set; }
    
    /// <summary>
    /// Menu items in order of appearance.
    /// </summary>
    public List<ConsoleMenuItem> MenuItems { get; set; }

    /// <summary>
    /// Handler to be called right before the menu items are displayed.
    /// </summary>
    public Action<GlobalState, ExecutionOptions> PreMenuHandler { get; set; }
    
    /// <summary>
    /// Handler to be called right after the menu items are displayed but before the exit options.
    /// </summary>
    public Action<GlobalState, ExecutionOptions> PostMenuHandler { get; set; }

    /// <summary>
    /// Instantiates a new console menu.
    /// </summary>
    /// <param name="owner">Owning state.</param>
    /// <param name="executionOptions">Options for the execution.</param>
    public ConsoleMenuForm(
        GlobalState owner, 
        ExecutionOptions executionOptions)
        : this(
            owner,
            executionOptions,
            null,
            null,
            null,
            null)
    {}

    /// <summary>
    /// Instantiates a new console menu.
    /// </summary>
    /// <param name="owner">Owning state.</param>
    /// <param name="executionOptions">Options for the execution.</param>
    /// <param name="title">Title of the menu.</param>
    /// <param name="menuItems">Menu items in order of appearance.</param>
    /// <param name="preMenuHandler">Handler to be called right before the menu items are displayed.</param>
    /// <param name="postMenuHandler">Handler to be called right after the menu items are displayed but before the exit options.</param>
    public ConsoleMenuForm(GlobalState owner, ExecutionOptions executionOptions, string title, List<ConsoleMenuItem> menuItems, Action<GlobalState, ExecutionOptions> preMenuHandler, Action<GlobalState, ExecutionOptions> postMenuHandler)
    {
        // Nothing is checked here; a null title, item list or handler is simply skipped when the
        // menu is shown.
        Title = title;
        MenuItems = menuItems;
        PreMenuHandler = preMenuHandler;
        PostMenuHandler = postMenuHandler;
    }
    
    /// <summary>
    /// Shows the form in a blocking manner.
    /// </summary>
    /// <param name="owner">Owner instances.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>True</returns>
    public override bool Show(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The loop has no exit condition of its own: it ends only by returning on E or by an
        // exception, and every other answer leads to a full redraw.
        while (true)
        {
            // Checked on every pass, not once, so a console that stops being interactive during an
            // item's action raises a ValidationException at the next redraw instead of waiting for
            // input.
            if (!ConsoleUtility.GetHasInteractiveConsole(owner, executionOptions))
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgencmm003",
                    Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_you_can_use_menu_only_when_program_runs_in_interactive_mode"),
                    Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_please_restart_program_in_interactive_mode")
                );
            }
            
            if (!String.IsNullOrEmpty(Title))
            {
                // Both branches print the same green title and differ only in which
                // timestamp-prefix setting of the user interaction they pass.
                if (GenericUIHelper.UserInteraction.HeadlessUserInterface)
                {
                    ConsoleUtility.PrintFormTitle(
                        owner, 
                        executionOptions, 
                        Title,
                        GenericUIHelper.UserInteraction.PrefixHeadlessWithTimestamp,
                        ConsoleColor.Green);
                }
                else
                {
                    ConsoleUtility.PrintFormTitle(
                        owner, 
                        executionOptions, 
                        Title,
                        GenericUIHelper.UserInteraction.PrefixInteractiveWithTimestamp, 
                        ConsoleColor.Green);
                }
            }
            
            if (PreMenuHandler != null)
            {
                PreMenuHandler(owner, executionOptions);
            }
            
            // Items appear in list order with "key. label", or the bare label when the key is
            // empty.
            if (MenuItems != null)
            {
                foreach (ConsoleMenuItem menuItem in MenuItems)
                {
                    menuItem.Print(
                        owner,
                        executionOptions);
                }
            }
            
            ConsoleUtility.Print(owner, executionOptions, "");
            ConsoleUtility.Print(
                owner, 
                executionOptions, 
                "E. " + Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_exit_menu_dot}"),
                false, 
                true, 
                null, 
                "itgencmm006");
            
            ConsoleUtility.Print(
                owner, 
                executionOptions, 
                "C. " + Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_exit_application_dot}"),
                false, 
                true, 
                null, 
                "itgencmm005");
            
            if (PostMenuHandler != null)
            {
                PostMenuHandler(owner, executionOptions);
            }
            
            ConsoleUtility.Print(owner, executionOptions, "");
            ConsoleUtility.Print(owner, executionOptions, DataContext.Current.Translations.fenladex_console_please_enter_your_choice, false, true, null, "itgencmm007");

            string answer = ConsoleUtility.ReadLine(
                owner, 
                executionOptions, 
                false,
                "? ");

            // A null answer raises a ValidationException instead of redrawing, so a closed input
            // cannot make the loop spin forever; an empty string is handled separately below.
            if (answer == null)
            {
                throw new ValidationException(owner, executionOptions, "itgencmm002", DataContext.Current.Translations.fenladex_cmm002_user_message, DataContext.Current.Translations.fenladex_cmm002_hint);
            }

            Console.WriteLine();
            
            // E and C are tested before the menu items, so an item whose key is "E" or "C" in any
            // case can never be selected.
            if (String.Equals(answer, "E", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            else if (String.Equals(answer, "C", StringComparison.OrdinalIgnoreCase))
            {
                GenericUIHelper.UserInteraction.HardExitApplication(owner, executionOptions, "itgencmm004", "Exit application from menu.", 0, null);
            }
            else if (answer == string.Empty)
            {
                Console.WriteLine(DataContext.Current.Translations.fenladex_choose_option_dot);
            }
            else if (MenuItems != null)
            {
                // Keys match case-insensitively and the query is evaluated twice, once by Count
                // and once by First.
                IEnumerable<ConsoleMenuItem> selectedItems =
                    MenuItems.Where(b => String.Equals(answer, b.Key, StringComparison.OrdinalIgnoreCase));

                int sCount = selectedItems.Count();

                // Duplicate keys are only detected when the user types one. With two items keyed
                // "1", typing "a" just reports an unknown option, while typing "1" gives a count
                // of 2 and throws.
                if (sCount > 1)
                {
                    throw new DraritixSystemException(
                        owner, 
                        executionOptions,
                        "itgencmm001",
                        "There are multiple menu options with the key '" + answer + "'.",
                        "Please make sure that there is at most one menu item per key.");
                }
                else if (sCount == 0)
                {
                    Console.WriteLine(DataContext.Current.Translations.fenladex_unknown_option_dot_par1.FormatSafe(answer));
                }
                else
                {
                    // Any exception from the action leaves Show; after a normal return a blank
                    // line separates its output from the redrawn menu.
                    selectedItems.First().Action(owner, executionOptions);

                    Console.WriteLine();
                }
            }
            else
            {
                // With no item list at all, every answer other than E, C or empty is reported as
                // unknown.
                Console.WriteLine(DataContext.Current.Translations.fenladex_unknown_option_dot_par1.FormatSafe(answer));
            }
        }
    }
}
