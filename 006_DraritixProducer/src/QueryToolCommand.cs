namespace Draritix.Producer
{
	/// <summary>
	/// A non-GUI function of the Query Tool.
	/// </summary>
	public enum QueryToolCommand
	{
		/// <summary>
		/// Open a new/empty query tab.
		/// </summary>
		New,
		/// <summary>
		/// Save the current query toool tab.
		/// </summary>
		Save,
		/// <summary>
		/// Save the current query toool under another name.
		/// </summary>
		SaveAs,
		/// <summary>
		/// Print.
		/// </summary>
		Print,
		/// <summary>
		/// Open a script.
		/// </summary>
		Open,
		/// <summary>
		/// Close the window (ask for query tabs be saved if so needed).
		/// </summary>
		Close,
		/// <summary>
		/// Undo last edit.
		/// </summary>
		Undo,
		/// <summary>
		/// Redo last undone edit.
		/// </summary>
		Redo,
		/// <summary>
		/// Cut.
		/// </summary>
		Cut,
		/// <summary>
		/// Copy.
		/// </summary>
		Copy,
		/// <summary>
		/// Paste.
		/// </summary>
		Paste,
		/// <summary>
		/// Select all text.
		/// </summary>
		SelectAll,
		/// <summary>
		/// Open Find Text popup.
		/// </summary>
		Find,
		/// <summary>
		/// Open Replace Text popup.
		/// </summary>
		Replace,
		/// <summary>
		/// Convert to UPPER CASE.
		/// </summary>
		UpperCase,
		/// <summary>
		/// Convert to lower case.
		/// </summary>
		LowerCase,
		/// <summary>
		/// Convert To Case.
		/// </summary>
		InitialCase,
		/// <summary>
		/// Remove Trailing Spaces.
		/// </summary>
		RemoveTrailingSpaces,
		/// <summary>
		/// Editor Word Wrap Char Mode.
		/// </summary>
		EditorWrapCharMode,
		/// <summary>
		/// Editor Word Wrap Word Mode.
		/// </summary>
		EditorWrapWordMode,
		/// <summary>
		/// Editor Word Wrap None Mode.
		/// </summary>
		EditorWrapNoneMode,
		/// <summary>
		/// Choose the language of the editor.
		/// </summary>
		LexerItemList,

		/// <summary>
		/// Insert query into editor.
		/// </summary>
		InsertFromSql,
		/// <summary>
		/// Goto to a line.
		/// </summary>
		Goto,
		/// <summary>
		/// Describe object where text cursor is positioned on.
		/// </summary>
		Describe,
		/// <summary>
		/// Preferences.
		/// </summary>
		Preferences,
		/// <summary>
		/// Partitions popup.
		/// </summary>
		Partitions,
		/// <summary>
		/// Run.
		/// </summary>
		Run,
		/// <summary>
		/// Run All.
		/// </summary>
		RunAll,
		/// <summary>
		/// Data cache.
		/// </summary>
		DataCache,
		/// <summary>
		/// Data Loader.
		/// </summary>
		DataLoader,
		/// <summary>
		/// Create Data Hub script.
		/// </summary>
		CreateDataHubScript,
		/// <summary>
		/// Keychain.
		/// </summary>
		Keychain,
		/// <summary>
		/// Open configuration file for careful hands.
		/// </summary>
		Settings,
		/// <summary>
		/// Open the Log in window or the connection menu.
		/// </summary>
		LogOnSplitButton,
		/// <summary>
		/// Connect to database.
		/// </summary>
		LogOn,
		/// <summary>
		/// Disconnect from database.
		/// </summary>
		Disconnect,
		/// <summary>
		/// Send feedback:
		/// </summary>
		SendFeedback,
		/// <summary>
		/// Open product website.
		/// </summary>
		Website,
		/// <summary>
		/// Open ticketing system for assistance.
		/// </summary>
		OnlineAssistance,
		/// <summary>
		/// Open product forums.
		/// </summary>
		VisitForums,
		/// <summary>
		/// Show diagnostics.
		/// </summary>
		Diagnostics,
		/// <summary>
		/// License viewing.
		/// </summary>
		License,
		/// <summary>
		/// Show release notes
		/// </summary>
		ReleaseNotes,
		/// <summary>
		/// Open the Help menu.
		/// </summary>
		HelpSplitButton,
		/// <summary>
		/// Show next page help.
		/// </summary>
		Help,
		/// <summary>
		/// About box.
		/// </summary>
		About
	}
}
