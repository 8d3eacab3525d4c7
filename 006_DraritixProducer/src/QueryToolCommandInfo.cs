using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Draritix.Producer;

/// <summary>
/// Metadata of a Query Tool command: the <see cref="QueryToolCommand"/> function that runs non-GUI, the
/// access function (if any) used for the display rights filter, whether a connection is needed, and the
/// intended GUI counterpart (menu item, toolbar button and automation identifier).
/// </summary>
/// <param name="Command">The <see cref="QueryToolCommand"/> function.</param>
/// <param name="FunctionRight">The database function (access function) used to filter the display rights, or null.</param>
/// <param name="NeedsConnection">Whether execution requires an active connection.</param>
/// <param name="ChangesEditorText">Whether execution changes the text of the SQL editor.</param>
/// <param name="AutomationId">The WPF automation identifier the GUI element will get; null while not yet in the GUI.</param>
/// <param name="Description">A short English description of the function.</param>
#pragma warning disable CS1734 // XML comment has a param tag, but there is no parameter by that name
public sealed record QueryToolCommandInfo(
	QueryToolCommand Command,
	string FunctionRight,
	bool NeedsConnection,
	bool ChangesEditorText,
	string AutomationId,
	string Description)
#pragma warning restore CS1734
;

/// <summary>
/// The complete list of Query Tool commands, in display order.
/// </summary>
/// <remarks>
/// Single source of truth for the command list.
/// </remarks>
public static class QueryToolCommandManifest
{
	/// <summary>
	/// All Query Tool commands, in display order.
	/// </summary>
	public static IReadOnlyList<QueryToolCommandInfo> Commands { get; } = new[]
	{
		new QueryToolCommandInfo(QueryToolCommand.About, "fenladex_about", false, false, null, "Show the About window."),
		new QueryToolCommandInfo(QueryToolCommand.Close, null, false, false, null, "Close the window (asks to save unsaved queries)."),
		new QueryToolCommandInfo(QueryToolCommand.Diagnostics, null, false, false, null, "Show diagnostics of the installation."),
		new QueryToolCommandInfo(QueryToolCommand.Disconnect, "fenladex_disconnect", true, false, null, "Disconnect from the database."),
		new QueryToolCommandInfo(QueryToolCommand.HelpSplitButton, null, false, false, "HelpButton", "Open the Help menu."),
		new QueryToolCommandInfo(QueryToolCommand.Help, "fenladex_help", false, false, null, "Open the online help."),
		new QueryToolCommandInfo(QueryToolCommand.Keychain, null, false, false, null, "Open the Keychain."),
		new QueryToolCommandInfo(QueryToolCommand.License, "fenladex_license", false, false, null, "Show the license window."),
		new QueryToolCommandInfo(QueryToolCommand.LogOnSplitButton, null, false, false, "LogOnButton", "Open the Log in window or the connection menu."),
		new QueryToolCommandInfo(QueryToolCommand.LogOn, "fenladex_connect", false, false, "LogOnButton", "Connect to a database."),
		new QueryToolCommandInfo(QueryToolCommand.New, null, false, false, null, "Open a new query tab."),
		new QueryToolCommandInfo(QueryToolCommand.OnlineAssistance, null, false, false, null, "Open online assistance."),
		new QueryToolCommandInfo(QueryToolCommand.VisitForums, null, false, false, "ProductForumsButton", "Open the product forums."),
		new QueryToolCommandInfo(QueryToolCommand.Open, null, false, false, null, "Open a script file."),
		new QueryToolCommandInfo(QueryToolCommand.Partitions, null, true, false, "PartitionsButton", "Choose the partitions of the connection."),
		new QueryToolCommandInfo(QueryToolCommand.Preferences, "fenladex_preferences", false, false, "PreferencesButton", "Open the preferences."),
		new QueryToolCommandInfo(QueryToolCommand.ReleaseNotes, "fenladex_release_notes", false, false, null, "Open the release notes."),
		new QueryToolCommandInfo(QueryToolCommand.Run, "fenladex_querytool_execute", true, false, "ExecuteButton", "Execute the statement at the cursor."),
		new QueryToolCommandInfo(QueryToolCommand.RunAll, "fenladex_querytool_execute", true, false, "ExecuteAllButton", "Execute all statements of the query tab."),
		new QueryToolCommandInfo(QueryToolCommand.DataCache, null, true, false, "DataCacheButton", "Open the data cache window."),
		new QueryToolCommandInfo(QueryToolCommand.DataLoader, "fenladex_data_loader", false, false, "DataLoaderButton", "Start Draritix Data Loader."),
		new QueryToolCommandInfo(QueryToolCommand.CreateDataHubScript, "fenladex_querytool_create_data_hub_script", false, false, "CreateDataHubScriptButton", "Create a Data Hub batch script from the query tab."),
		new QueryToolCommandInfo(QueryToolCommand.SaveAs, null, false, false, null, "Save the query tab under another name."),
		new QueryToolCommandInfo(QueryToolCommand.Save, null, false, false, "QuickAccessSaveButton", "Save the query tab."),
		new QueryToolCommandInfo(QueryToolCommand.Print, null, false, false, null, "Print the query tab."),
		new QueryToolCommandInfo(QueryToolCommand.Undo, null, false, false, null, "Undo the last edit."),
		new QueryToolCommandInfo(QueryToolCommand.Redo, null, false, false, null, "Redo the last undone edit."),
		new QueryToolCommandInfo(QueryToolCommand.Cut, null, false, false, null, "Cut the selection."),
		new QueryToolCommandInfo(QueryToolCommand.Copy, null, false, false, null, "Copy the selection."),
		new QueryToolCommandInfo(QueryToolCommand.Paste, null, false, false, null, "Paste the clipboard."),
		new QueryToolCommandInfo(QueryToolCommand.Find, null, false, false, null, "Find text in the editor."),
		new QueryToolCommandInfo(QueryToolCommand.Replace, null, false, true, null, "Replace text in the editor."),
		new QueryToolCommandInfo(QueryToolCommand.SelectAll, null, false, false, null, "Select all text."),
		new QueryToolCommandInfo(QueryToolCommand.UpperCase, null, false, true, null, "Convert the selection to upper case."),
		new QueryToolCommandInfo(QueryToolCommand.LowerCase, null, false, true, null, "Convert the selection to lower case."),
		new QueryToolCommandInfo(QueryToolCommand.InitialCase, null, false, true, null, "Convert the selection to initial case."),
		new QueryToolCommandInfo(QueryToolCommand.Goto, null, false, false, null, "Go to a line."),
		new QueryToolCommandInfo(QueryToolCommand.Describe, null, true, false, "DescribeButton", "Describe the object under the cursor."),
		new QueryToolCommandInfo(QueryToolCommand.InsertFromSql, null, true, true, null, "Insert the result of a statement into the editor."),
		new QueryToolCommandInfo(QueryToolCommand.RemoveTrailingSpaces, null, false, true, null, "Remove trailing spaces from the lines."),
		new QueryToolCommandInfo(QueryToolCommand.EditorWrapCharMode, null, false, false, null, "Wrap lines at characters."),
		new QueryToolCommandInfo(QueryToolCommand.EditorWrapWordMode, null, false, false, null, "Wrap lines at words."),
		new QueryToolCommandInfo(QueryToolCommand.EditorWrapNoneMode, null, false, false, null, "Do not wrap lines."),
		new QueryToolCommandInfo(QueryToolCommand.LexerItemList, null, false, false, null, "Choose the language of the editor."),
		new QueryToolCommandInfo(QueryToolCommand.SendFeedback, "fenladex_feedback", false, false, null, "Send feedback to Draritix."),
		new QueryToolCommandInfo(QueryToolCommand.Settings, "fenladex_configuration", false, false, null, "Open the settings files."),
		new QueryToolCommandInfo(QueryToolCommand.Website, "fenladex_open_web_site", false, false, null, "Open www.vendor-site.example.")
	};

	/// <summary>
	/// Serializes the manifest to an indented JSON string.
	/// </summary>
	/// <remarks>
	/// The document is the machine-readable Query Tool control contract: per command its id, access function,
	/// whether a connection is needed, whether it changes the editor text, the intended GUI automation identifier and
	/// a short description.
	/// </remarks>
	/// <returns>The JSON document.</returns>
	public static string ToJson()
	{
		// Projects each manifest entry onto the JSON shape, so the output keeps manifest order.
		// The command is written by its enum name, not its number, so renaming an enum member
		// changes the contract while reordering the enum does not. For example,
		// QueryToolCommand.Run becomes "Run". Null access functions and null automation
		// identifiers are passed through unchanged.
		var document = Commands.Select(a => new QueryToolCommandJson
		{
			Id = a.Command.ToString(),
			FunctionRight = a.FunctionRight,
			NeedsConnection = a.NeedsConnection,
			ChangesEditorText = a.ChangesEditorText,
			AutomationId = a.AutomationId,
			Description = a.Description
		});

		// A fresh options instance is built on every call, with indentation only. Property names
		// and null handling therefore follow the serializer defaults for QueryToolCommandJson. The
		// result holds one JSON object per manifest entry, in display order, and the call is cheap
		// enough for occasional use.
		return JsonSerializer.Serialize(document, new JsonSerializerOptions
		{
			WriteIndented = true
		});
	}
}
