/*
 * Declares the window's routed menu and toolbar commands as shared static RoutedUICommand
 * instances, along with string constants that repeat each command's Name. Each command is built
 * once, when the class is first used, from a display Text, a Name and the owner type Window1. WPF
 * matches a CommandBinding to a command by object, not by name, so the same instance must be used
 * both where the command is raised and where it is bound. The string constants let handling code
 * tell commands apart by Name, so each constant must stay equal to the Name argument of its field.
 */
using System.Windows.Input;


namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Because the class is static it cannot be instantiated, and every element that refers to
    /// CustomCommands.X gets the same command object for the life of the process.
    /// </summary>
    public static class CustomCommands
    {
        /// <summary>
        /// These Cut, Copy and Paste commands are separate objects from WPF's built-in
        /// ApplicationCommands.Cut, Copy and Paste, so a binding for one set does not respond to
        /// the other. Their Text has no ampersand, unlike most commands below.
        /// </summary>
        public static readonly RoutedUICommand CutCommand =
            new RoutedUICommand(
                "Cut",
                "Cut",
                typeof(Window1));

        public static readonly RoutedUICommand CopyCommand =
            new RoutedUICommand(
                "Copy",
                "Copy",
                typeof(Window1));

        public static readonly RoutedUICommand PasteCommand =
            new RoutedUICommand(
                "Paste",
                "Paste",
                typeof(Window1));

        /// <summary>
        /// The first argument is the Text shown for the command and keeps its ampersand as written.
        /// The second is the Name, which has no ampersand and matches ConnectCommand_Name. The
        /// third, typeof(Window1), is the owner type, as it is for every command in this class.
        /// </summary>
        public static readonly RoutedUICommand ConnectCommand =
            new RoutedUICommand(
                "Conn&ect",
                "Connect",
                typeof(Window1));

        public static readonly RoutedUICommand SettingsCommand =
            new RoutedUICommand(
                "Sett&ings",
                "Settings",
                typeof(Window1));

        public static readonly RoutedUICommand DisconnectCommand =
            new RoutedUICommand(
                "&Disconnect",
                "Disconnect",
                typeof(Window1));

        public static readonly RoutedUICommand PreferencesCommand =
            new RoutedUICommand(
                "P&references",
                "Preferences",
                typeof(Window1));

        public static readonly RoutedUICommand HelpCommand =
            new RoutedUICommand(
                "&Help",
                "Help",
                typeof(Window1));

        /// <summary>
        /// No *_Name constant is declared below for OpenWebSite, Diagnostics, Feedback, License or
        /// About, so these five can be recognized only by their instance or by literal Name strings
        /// such as "OpenWebSite".
        /// </summary>
        public static readonly RoutedUICommand OpenWebSiteCommand =
            new RoutedUICommand(
                "Open Webs&ite",
                "OpenWebSite",
                typeof(Window1));

        public static readonly RoutedUICommand DiagnosticsCommand =
            new RoutedUICommand(
                "&Diagnostics",
                "Diagnostics",
                typeof(Window1));

        /// <summary>
        /// Text and Name differ here by more than the ampersand: the Text reads "Support
        /// &amp;Feedback" while the Name is just "Feedback".
        /// </summary>
        public static readonly RoutedUICommand FeedbackCommand =
            new RoutedUICommand(
                "Support &Feedback",
                "Feedback",
                typeof(Window1));

        public static readonly RoutedUICommand LicenseCommand =
            new RoutedUICommand(
                "&License",
                "License",
                typeof(Window1));

        /// <summary>
        /// The trailing "..." belongs only to the displayed Text; the Name is plain "About".
        /// </summary>
        public static readonly RoutedUICommand AboutCommand =
            new RoutedUICommand(
                "&About...",
                "About",
                typeof(Window1));

        public static readonly RoutedUICommand GotoDefinitionCommand =
            new RoutedUICommand(
                "Go to Defi&nition",
                "GotoDefinition",
                typeof(Window1));

        public static readonly RoutedUICommand OpenInNewCommand =
            new RoutedUICommand(
                "Open &in New",
                "OpenInNew",
                typeof(Window1));

        public static readonly RoutedUICommand OutputCommand =
            new RoutedUICommand(
                "O&utput...",
                "Output",
                typeof(Window1));

        public static readonly RoutedUICommand SearchCommand =
            new RoutedUICommand(
                "Search",
                "Search",
                typeof(Window1));

        /// <summary>
        /// From here on each Name starts with "Application", then a group word (Distribute,
        /// Publish, Develop or VersionControl) for most of them, then the action. The Text holds
        /// only the short label, e.g. Name "ApplicationSave" with Text "&amp;Save".
        /// </summary>
        public static readonly RoutedUICommand ApplicationAddCommand =
            new RoutedUICommand(
                "&Add",
                "ApplicationAdd",
                typeof(Window1));

        public static readonly RoutedUICommand ApplicationDeleteCommand =
            new RoutedUICommand(
                "&Delete",
                "ApplicationDelete",
                typeof(Window1));

        public static readonly RoutedUICommand ApplicationSaveCommand =
            new RoutedUICommand(
                "&Save",
                "ApplicationSave",
                typeof(Window1));

        public static readonly RoutedUICommand ApplicationRevertCommand =
            new RoutedUICommand(
                "R&evert",
                "ApplicationRevert",
                typeof(Window1));

        /// <summary>
        /// The Distribute commands have Text with no ampersand, and each Text is its Name with
        /// "Application" removed and spaces added. For example,
        /// "ApplicationDistributeSQLLoaderSeed" becomes "Distribute SQL Loader Seed".
        /// </summary>
        public static readonly RoutedUICommand ApplicationDistributeExcelCommand =
            new RoutedUICommand(
                "Distribute Excel",
                "ApplicationDistributeExcel",
                typeof(Window1));

        public static readonly RoutedUICommand ApplicationDistributeSQLLoaderCommand =
            new RoutedUICommand(
                "Distribute SQL Loader",
                "ApplicationDistributeSQLLoader",
                typeof(Window1));

        public static readonly RoutedUICommand ApplicationDistributeSQLLoaderMetadataCommand =
            new RoutedUICommand(
                "Distribute SQL Loader Metadata",
                "ApplicationDistributeSQLLoaderMetadata",
                typeof(Window1));

        public static readonly RoutedUICommand ApplicationDistributeSQLLoaderSeedCommand =
            new RoutedUICommand(
                "Distribute SQL Loader Seed",
                "ApplicationDistributeSQLLoaderSeed",
                typeof(Window1));

        public static readonly RoutedUICommand ApplicationDistributeSQLLoaderTranslationsCommand =
            new RoutedUICommand(
                "Distribute SQL Loader Translations",
                "ApplicationDistributeSQLLoaderTranslations",
                typeof(Window1));

        /// <summary>
        /// "All" is a command with its own Name; nothing in this class ties it to the Metadata,
        /// Seed and Translations commands above, so what it runs is left to its handler.
        /// </summary>
        public static readonly RoutedUICommand ApplicationDistributeSQLLoaderAllCommand =
            new RoutedUICommand(
                "Distribute SQL Loader All",
                "ApplicationDistributeSQLLoaderAll",
                typeof(Window1));

        public static readonly RoutedUICommand ApplicationDistributeXmlCommand =
            new RoutedUICommand(
                "Distribute XML",
                "ApplicationDistributeXml",
                typeof(Window1));

        public static readonly RoutedUICommand ApplicationPublishDatamodelCommand =
            new RoutedUICommand(
                "Publish Datamodel",
                "ApplicationPublishDatamodel",
                typeof(Window1));

        public static readonly RoutedUICommand ApplicationPublishERDCommand =
            new RoutedUICommand(
                "Publish ERD",
                "ApplicationPublishERD",
                typeof(Window1));
        
        /// <summary>
        /// The Text "Build Autocomplete" does not follow the Name "ApplicationDevelopAutocomplete",
        /// so searching the code for the visible label will not find the Name.
        /// </summary>
        public static readonly RoutedUICommand ApplicationDevelopAutocompleteCommand =
            new RoutedUICommand(
                "Build Autocomplete",
                "ApplicationDevelopAutocomplete",
                typeof(Window1));

        /// <summary>
        /// "ApplicationDevelopBuild" is a prefix of "ApplicationDevelopBuildAll", so code that
        /// tells these two apart by Name must compare whole strings, not prefixes.
        /// </summary>
        public static readonly RoutedUICommand ApplicationDevelopBuildCommand =
            new RoutedUICommand(
                "Build",
                "ApplicationDevelopBuild",
                typeof(Window1));

        public static readonly RoutedUICommand ApplicationDevelopBuildAllCommand =
            new RoutedUICommand(
                "Build All",
                "ApplicationDevelopBuildAll",
                typeof(Window1));

        public static readonly RoutedUICommand ApplicationDevelopWizardsCommand =
            new RoutedUICommand(
                "Wizards",
                "ApplicationDevelopWizards",
                typeof(Window1));

        public static readonly RoutedUICommand ApplicationDevelopQuerytoolCommand =
            new RoutedUICommand(
                "Querytool",
                "ApplicationDevelopQuerytool",
                typeof(Window1));

        /// <summary>
        /// The VersionControl group follows the same scheme, e.g. Name
        /// "ApplicationVersionControlLoadPatch" with Text "Load Patch".
        /// </summary>
        public static readonly RoutedUICommand ApplicationVersionControlCompareContentsCommand =
            new RoutedUICommand(
                "Compare Contents",
                "ApplicationVersionControlCompareContents",
                typeof(Window1));

        public static readonly RoutedUICommand ApplicationVersionControlCompareApplicationsCommand =
            new RoutedUICommand(
                "Compare Applications",
                "ApplicationVersionControlCompareApplications",
                typeof(Window1));

        public static readonly RoutedUICommand ApplicationVersionControlLoadPatchCommand =
            new RoutedUICommand(
                "Load Patch",
                "ApplicationVersionControlLoadPatch",
                typeof(Window1));

        public static readonly RoutedUICommand ApplicationVersionControlMergeCommand =
            new RoutedUICommand(
                "Merge",
                "ApplicationVersionControlMerge",
                typeof(Window1));

        // The names of the commands (the second argument of each constructor above), which the main window's handler
        // dispatches on.
        public const string CutCommand_Name = "Cut";
        /// <summary>
        /// Each constant repeats by hand the Name passed to the field with the same prefix. If a
        /// command's Name changes and its constant here does not, code that compares against the
        /// constant stops recognizing that command.
        /// </summary>
        public const string CopyCommand_Name = "Copy";
        public const string PasteCommand_Name = "Paste";
        public const string ConnectCommand_Name = "Connect";
        public const string SettingsCommand_Name = "Settings";
        public const string DisconnectCommand_Name = "Disconnect";
        public const string PreferencesCommand_Name = "Preferences";
        public const string HelpCommand_Name = "Help";
        public const string GotoDefinitionCommand_Name = "GotoDefinition";
        public const string OpenInNewCommand_Name = "OpenInNew";
        public const string OutputCommand_Name = "Output";
        public const string SearchCommand_Name = "Search";
        /// <summary>
        /// Because these are const, their values are compiled into every assembly that uses them,
        /// so a changed value reaches another assembly only after that assembly is rebuilt.
        /// </summary>
        public const string ApplicationAddCommand_Name = "ApplicationAdd";
        public const string ApplicationDeleteCommand_Name = "ApplicationDelete";
        public const string ApplicationSaveCommand_Name = "ApplicationSave";
        public const string ApplicationRevertCommand_Name = "ApplicationRevert";
        public const string ApplicationDistributeExcelCommand_Name = "ApplicationDistributeExcel";
        public const string ApplicationDistributeSQLLoaderCommand_Name = "ApplicationDistributeSQLLoader";
        public const string ApplicationDistributeSQLLoaderMetadataCommand_Name = "ApplicationDistributeSQLLoaderMetadata";
        public const string ApplicationDistributeSQLLoaderSeedCommand_Name = "ApplicationDistributeSQLLoaderSeed";
        public const string ApplicationDistributeSQLLoaderTranslationsCommand_Name = "ApplicationDistributeSQLLoaderTranslations";
        public const string ApplicationDistributeSQLLoaderAllCommand_Name = "ApplicationDistributeSQLLoaderAll";
        public const string ApplicationDistributeXmlCommand_Name = "ApplicationDistributeXml";
        public const string ApplicationPublishDatamodelCommand_Name = "ApplicationPublishDatamodel";
        public const string ApplicationPublishERDCommand_Name = "ApplicationPublishERD";
        public const string ApplicationDevelopAutocompleteCommand_Name = "ApplicationDevelopAutocomplete";
        public const string ApplicationDevelopBuildCommand_Name = "ApplicationDevelopBuild";
        public const string ApplicationDevelopBuildAllCommand_Name = "ApplicationDevelopBuildAll";
        public const string ApplicationDevelopWizardsCommand_Name = "ApplicationDevelopWizards";
        public const string ApplicationDevelopQuerytoolCommand_Name = "ApplicationDevelopQuerytool";
        public const string ApplicationVersionControlCompareContentsCommand_Name = "ApplicationVersionControlCompareContents";
        public const string ApplicationVersionControlCompareApplicationsCommand_Name = "ApplicationVersionControlCompareApplications";
        public const string ApplicationVersionControlLoadPatchCommand_Name = "ApplicationVersionControlLoadPatch";
        public const string ApplicationVersionControlMergeCommand_Name = "ApplicationVersionControlMerge";
    }
}
