namespace Draritix.Producer;

using Draritix.Basics;
using System;

/// <summary>
/// Represents a single menu option within a console menu.
/// </summary>
public class ConsoleMenuItem
{
    /// <summary>
    /// The key to be pressed to activate this menu option.
    /// </summary>
    public string Key { get; private set; }
    
    /// <summary>
    /// The label to identify this menu option.
    /// </summary>
    public string Label { get; private set; }
    
    /// <summary>
    /// The delegate to call when this menu option is requested.
    /// </summary>
    public ConsoleMenuItemDelegate Action { get; private set; }

    /// <summary>
    /// Handler of a console menu action.
    /// </summary>
    public delegate void ConsoleMenuItemDelegate(GlobalState owner, ExecutionOptions executionOptions);
    
    /// <summary>
    /// Instantiates a new console menu item.
    /// </summary>
    /// <param name="owner">Owning state.</param>
    /// <param name="executionOptions">Options for the execution.</param>
    /// <param name="key">The key to be pressed to trigger the action.</param>
    /// <param name="label">The text that describes the menu option.</param>
    /// <param name="action">The handler to call when invoked.</param>
    public ConsoleMenuItem(GlobalState owner, ExecutionOptions executionOptions, string key, string label,
        ConsoleMenuItemDelegate action)
    {
        Key = key;
        Label = label;
        Action = action;
    }
        
    /// <summary>
    /// Prints the menu item to the console with the key first.
    /// </summary>
    public void Print(GlobalState owner, ExecutionOptions executionOptions)
    {
        // An item with neither key nor label prints a blank line, so such items serve as
        // separators.
        if (String.IsNullOrEmpty(Key) && String.IsNullOrEmpty(Label))
        {
            ConsoleUtility.Print(owner, executionOptions, null);
        }
        else if(String.IsNullOrEmpty(Key))
        {
            // A label without a key prints as plain text that cannot be chosen.
            ConsoleUtility.Print(owner, executionOptions, Label);
        }
        else
        {
            ConsoleUtility.Print(owner, executionOptions, Key + ". " + Label);
        }
    }
}
