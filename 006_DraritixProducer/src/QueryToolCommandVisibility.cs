using Draritix.Basics;
using System;
using System.Collections.Generic;

namespace Draritix.Producer
{
	/// <summary>
	/// The display visibility of each <see cref="QueryToolCommand"/>, keyed on the command.
	/// </summary>
	/// <remarks>
	/// Visibility-only: execution of a command is not blocked by this. Commands without an explicit right are
	/// always visible.
	/// </remarks>
	public static class QueryToolCommandVisibility
	{
		/// <summary>
		/// Computes the visibility of all non-GUI commands, based on the access functions.
		/// </summary>
		/// <param name="owner">Database state.</param>
		/// <param name="executionOptions">Execution options.</param>
		/// <param name="utility">Utility implementation.</param>
		/// <returns>Function rights keyed on <see cref="QueryToolCommand"/> enumerations.</returns>
		public static IReadOnlyDictionary<QueryToolCommand, bool> Get(GlobalState owner, ExecutionOptions executionOptions, UtilityBaseCore utility)
		{
			// Each entry here should match the access function in QueryToolCommandManifest; Run
			// and RunAll share "fenladex_querytool_execute". Diagnostics, OnlineAssistance and
			// VisitForums have no access function in the manifest, yet they go through their own
			// privilege checks here. A command left out of this dictionary has no key at all, so a
			// lookup with the indexer throws instead of defaulting to visible. Every privilege
			// check runs on each call, even when the caller only needs one command.
			return new Dictionary<QueryToolCommand, bool>()
			{
				{ QueryToolCommand.About, utility.IsUserPrivileged(owner, executionOptions, "fenladex_about") },
				{ QueryToolCommand.Close, true },
				{ QueryToolCommand.Diagnostics, utility.IsUserPrivilegedDiagnostics(owner, executionOptions) },
				{ QueryToolCommand.Disconnect, utility.IsUserPrivileged(owner, executionOptions, "fenladex_disconnect") },
				{ QueryToolCommand.HelpSplitButton, true },
				{ QueryToolCommand.Help, utility.IsUserPrivileged(owner, executionOptions, "fenladex_help") },
				{ QueryToolCommand.Keychain, true },
				{ QueryToolCommand.License, utility.IsUserPrivileged(owner, executionOptions, "fenladex_license") },
				{ QueryToolCommand.LogOnSplitButton, true },
				{ QueryToolCommand.LogOn, utility.IsUserPrivileged(owner, executionOptions, "fenladex_connect") },
				{ QueryToolCommand.New, true },
				{ QueryToolCommand.OnlineAssistance, utility.IsUserPrivilegedOnlineAssistance(owner, executionOptions) },
				{ QueryToolCommand.VisitForums, utility.IsUserPrivilegedVisitForums(owner, executionOptions) },
				{ QueryToolCommand.Open, true },
				{ QueryToolCommand.Partitions, true },
				{ QueryToolCommand.Preferences, utility.IsUserPrivileged(owner, executionOptions, "fenladex_preferences") },
				{ QueryToolCommand.ReleaseNotes, utility.IsUserPrivileged(owner, executionOptions, "fenladex_release_notes") },
				{ QueryToolCommand.Run, utility.IsUserPrivileged(owner, executionOptions, "fenladex_querytool_execute") },
				{ QueryToolCommand.RunAll, utility.IsUserPrivileged(owner, executionOptions, "fenladex_querytool_execute") },
				{ QueryToolCommand.DataCache, true },
				{ QueryToolCommand.DataLoader, utility.IsUserPrivileged(owner, executionOptions, "fenladex_data_loader") },
				{ QueryToolCommand.CreateDataHubScript, utility.IsUserPrivileged(owner, executionOptions, "fenladex_querytool_create_data_hub_script") },
				{ QueryToolCommand.SaveAs, true },
				{ QueryToolCommand.Save, true },
				{ QueryToolCommand.Print, true },
				{ QueryToolCommand.Undo, true },
				{ QueryToolCommand.Redo, true },
				{ QueryToolCommand.Cut, true },
				{ QueryToolCommand.Copy, true },
				{ QueryToolCommand.Paste, true },
				{ QueryToolCommand.Find, true },
				{ QueryToolCommand.Replace, true },
				{ QueryToolCommand.SelectAll, true },
				{ QueryToolCommand.UpperCase, true },
				{ QueryToolCommand.LowerCase, true },
				{ QueryToolCommand.InitialCase, true },
				{ QueryToolCommand.Goto, true },
				{ QueryToolCommand.Describe, true },
				{ QueryToolCommand.InsertFromSql, true },
				{ QueryToolCommand.RemoveTrailingSpaces, true },
				{ QueryToolCommand.EditorWrapCharMode, true },
				{ QueryToolCommand.EditorWrapWordMode, true },
				{ QueryToolCommand.EditorWrapNoneMode, true },
				{ QueryToolCommand.LexerItemList, true },
				{ QueryToolCommand.SendFeedback, utility.IsUserPrivileged(owner, executionOptions, "fenladex_feedback") },
				{ QueryToolCommand.Settings, utility.IsUserPrivileged(owner, executionOptions, "fenladex_configuration") },
				{ QueryToolCommand.Website, utility.IsUserPrivileged(owner, executionOptions, "fenladex_open_web_site") }
			};
		}
	}
}
