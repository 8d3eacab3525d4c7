using System;
using System.Linq;

using Draritix.Basics;
using Draritix.Data.Providers;
using Draritix.Data.Providers.Os;

namespace Draritix.Data.Core.Providers.Os;

/// <summary>
/// Data provider for files on the operating system.
/// </summary>
public partial class OsProvider : GenericServiceDataProvider
    {
    /// <summary>
    /// Keys below name tables, actions and columns exposed by this provider; changing a value
    /// changes the name seen by callers and by stored queries.
    /// </summary>
    private const string DefaultKey = "DEFAULT";
    private const string FileSystemName = "FileSystem";
    private const string FilesKey = "files";
    private const string FileActionsKey = "file_actions";
    private const string FileCopyActions = "file_copy_actions";
    private const string FileDeleteActions = "file_delete_actions";
    private const string FileRenameActions = "file_rename_actions";
    private const string FileMoveActions = "file_move_actions";
    private const string ReadFileTextKey = "read_file_text";
    private const string ReadFileKey = "read_file";
    private const string WriteFile = "write_file";
    private const string CsvSplitRowKey = "csv_split_row";
    private const string FileInfoKey = "file_info";
    private const string DirectoriesKey = "directories";
    private const string RegexpSplitRowKey = "regexp_split_row";
    /// <summary>
    /// Upper bound on rows for the split row functions.
    /// </summary>
    private const int SplitRowLimit = 50;
    private const string OAuthMethod = "OAuth";
    private const string AllDirectoriesKey = "all_directories";
    private const string CsvFormatKey = "csv";
    private const string EncodingKey = "encoding";
    private const string IgnoreCaseKey = "ignore_case";
    private const string IgnoreErrorsKey = "ignore_errors";
    private const string IgnoreUnauthorizedExceptionKey = "ignore_unauthorized_exception";
    private const string MaxEntriesPerRow = "max_entries_per_row";
    private const string PathKey = "path";
    private const string RecordSeparatorKey = "record_separator";
    private const string RegexKey = "regex";
    private const string RowKey = "row";
    private const string SearchPatternKey = "search_pattern";
    private const string SeparateOnRecordKey = "separate_on_record";
    private const string FilePath = "file_path";
    private const string ActionKey = "action";
    private const string StartTimeKey = "start_time";
    private const string DurationMsKey = "duration_ms";
    private const string HasExceptionKey = "has_exception";
    private const string ExceptionCodeKey = "exception_code";
    private const string ExceptionMessageKey = "exception_message";
    private const string FilePathSource = "file_path_source";
    private const string FilePathTarget = "file_path_target";
    private const string OverwriteExisting = "overwrite_existing";
    private const string CreateDirectory = "create_directory";
    private const string IgnoreError = "ignore_error";
    private const string FileContents = "file_contents";
    private const string CreationDateTimeUtc = "creation_date_time_utc";
    private const string ModifiedDateTimeUtc = "modified_date_time_utc";
    /// <summary>
    /// Row limit applied when no explicit limit is given.
    /// </summary>
    private const int DefaultRowLimit = 50;
    /// <summary>
    /// Message when the target file path of a write has no directory part.
    /// </summary>
    private const string FilePathMissingTargetDirectory = "The target file path has no directory.";

    private readonly string documentationText = @"TODO";
    /// <summary>
    /// Resource placeholder resolved at display time through the translation mechanism.
    /// </summary>
    private readonly string platformDocumentationUrl = "{res:fenladex_multip_rest_doc_generic_url}";
    private readonly string defaultUserLogonCodeValue = "";
    private readonly string defaultPasswordValue = "";
    /// <summary>
    /// The logon code field is used to hold a path, so its label reads Path.
    /// </summary>
    private readonly string userLogOnCodeLabelText = "Path";
    /// <summary>
    /// The password field is used to hold a base URL, so its label reads Base URL.
    /// </summary>
    private readonly string passwordLabelText = "Base URL";
    private readonly string passwordHintText = "TODO";
    private readonly string iconResource16Name = "Draritix.Data.Core.Resources.Provider16.ico";
    private readonly string iconResource32Name = "Draritix.Data.Core.Resources.Provider32.ico";
    private readonly string userLogonCodeHintText = "TODO";
    private readonly string documentationUrlValue = "TODO";
    private readonly string downloadImplementationUrlValue = "TODO";

    /// <summary>
    /// Gets session I/O protocol used.
    /// </summary>
    /// <param name="owner">For concurrency and session state the <paramref name="owner"/> needs to be passed in.</param>
    /// <param name="executionOptions">Options to use.</param>
    /// <param name="url">URL to use.</param>
    /// <returns>The session I/O protocol used.</returns>
    public override SessionIOProtocol GetSessionIOProtocol(GlobalState owner, ExecutionOptions executionOptions, string url)
    {
        // Always local operating system I/O; the owner, options and URL do not influence the
        // protocol.
        return SessionIOProtocol.LocalOperatingSystem;
    }


    /// <summary>
    /// True when this is a production ready provider.
    /// </summary>
    public override bool IsProductionUseAllowed => true;

    /// <summary>
    /// Display name of the provider.
    /// </summary>
    public override string DisplayName => "{res:fenladex_multip_os}";

    /// <summary>
    /// Longer description of the provider.
    /// </summary>
    public override string Description => "{res:fenladex_os_provider_description_text}";

    /// <summary>
    /// Both logon code and password are fixed to their defaults and cannot be edited by the user.
    /// </summary>
    readonly Editability UserLogonCodeEditMode = Editability.ReadOnly;
    readonly Editability PasswordEditMode = Editability.ReadOnly;
    /// <summary>
    /// Fixed connection ID used when the authentication method is unknown or empty; changing it
    /// breaks the link to connections already stored under this ID.
    /// </summary>
    readonly Guid defaultConnectionIdValue = new Guid("3AE3FA83-9AEA-47EA-924D-E5BA29CB268F");

    /// <summary>
    /// One file actions instance per provider, shared by all file operations of this provider.
    /// </summary>
    private Data.Providers.Os.OsFileActions fileActions = new Data.Providers.Os.OsFileActions();

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="owner">For concurrency and session state the <paramref name="owner"/> needs to be passed in.</param>
    /// <param name="executionOptions">More fine-grained mechanism to specify how the code interacts with <paramref name="owner"/>.</param>
    /// <param name="sqlExecutionStep">When called from a SQL statement, it has details on from where the call was made.</param>
    public OsProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) : base(owner, executionOptions, sqlExecutionStep)
    {
        // The database version reported for this provider is the operating system version, read
        // once at construction, so it reflects the host the provider was created on.
        SetDatabaseVersion(owner, executionOptions, BaseSystemHelper.GetOSVersion(owner, executionOptions).ToString());
    }

    /// <summary>
    /// Checks if the license is ok to access the operating system.
    /// </summary>
    /// <param name="owner">For concurrency and session state the <paramref name="owner"/> needs to be passed in.</param>
    /// <param name="executionOptions">More fine-grained mechanism to specify how the code interacts with <paramref name="owner"/>.</param>
    private void EnsureFileAccessAllowed(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Throws rather than returning false so callers cannot continue with a file operation when
        // the licence does not permit access to operating system properties.
        if (!LicenseUtility.AllowAccessToOsProperties(owner, executionOptions))
        {
            // The translated message falls back to the English default when no translation exists
            // for the key, so the error always carries readable text.
            throw new ValidationException(owner, executionOptions, "itgencor034", TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_cor034_msg", "Access to files is not possible in this environment."));
        }
    }

    #region Metadata

    /// <summary>
    /// Returns the main catalog of the provider.
    /// </summary>
    protected override string MainCatalog => FileSystemName;

    /// <summary>
    /// Gets the main category of the provider.
    /// </summary>
    public override string MainCategory => "File";

    /// <summary>
    /// Returns the provider name, used for for instance in a JDBC connection string and to obtain a provider object.
    /// </summary>
    public override string Name => "Os";

    /// <summary>
    /// Returns the abbreviations of the provider name, used for for instance in error messages.
    /// </summary>
    public override string ShortName => "os";

    /// <summary>
    /// Returns the abbreviation of the provider.
    /// </summary>
    public override string Abbreviation => "os";
    
    /// <summary>
    /// HTML string with technical documentation over the available tables/views/functions/etc.
    /// </summary>
    public override string Documentation => documentationText;

    /// <summary>
    /// Returns the URL of the technical documentation provided by the platform.
    /// </summary>
    public override string PlatformTechnicalDocumentationURL => platformDocumentationUrl;
    
    public override string DefaultUserLogonCode => defaultUserLogonCodeValue;

    public override string DefaultPassword => defaultPasswordValue;

    /// <summary>
    /// How the user logon code is editable by the user.
    /// </summary>
    public override Editability UserLogonCodeMode => UserLogonCodeEditMode;

    /// <summary>
    /// How the password is editable by the user.
    /// </summary>
    public override Editability PasswordMode => PasswordEditMode;

    /// <summary>
    /// Returns a provider specific connection ID in case the authentication method is <code>Unknown</code> or an empty string, which causes Metaspree to use the default.
    /// </summary>
    public override Guid DefaultConnectionId => defaultConnectionIdValue;

    /// <summary>
    /// Gets a descriptive label for the user, for instance 'E-mail'.
    /// </summary>
    public override string UserLogOnCodeLabel => userLogOnCodeLabelText;

    /// <summary>
    /// Gets a descriptive label for the password, for instance 'Password'.
    /// </summary>
    public override string PasswordLabel => passwordLabelText;

    /// <summary>
    /// Gets a textual help, for instance 'Contact your information manager when you don't know what to do'.
    /// </summary>
    public override string PasswordHint => passwordHintText;

    /// <summary>
    /// Returns the resource name of the 16x16 icon, or '' if none available.
    /// </summary>
    public override string IconResourceName16 => iconResource16Name;

    /// <summary>
    /// Returns the resource name of the 32x32 icon, or '' if none available.
    /// </summary>
    public override string IconResourceName32 => iconResource32Name;

    /// <summary>
    /// Gets a textual help, for instance 'Contact your information manager when you don't know what to do'.
    ///
    /// Shown bold above the login code field.
    /// </summary>
    public override string UserLogonCodeHint => userLogonCodeHintText;
    
    /// <summary>
    /// Specifies where to read the documentation. When not available 'N/A' (default) will be used.
    /// </summary>
    public override string DocumentationURL => documentationUrlValue;

    /// <summary>
    /// Specifies where to download the implementation. When not available 'N/A' (default) will be used.
    /// </summary>
    public override string DownloadImplementationURL => downloadImplementationUrlValue;

    #endregion Metadata

    /// <summary>
    /// Specifies whether the logon process at operating system level is a public one or a company private one.
    /// </summary>
    public override Boolean IsPublicDataSource => false;

    /// <summary>
    /// Indicates whether the current dialect is just a community option, or it is part of the actual product.
    /// </summary>
    public override Boolean IsCommunityEdition => false;

    /// <summary>
    /// True if a license is needed to use the instance count influenced maximum number of joins.
    /// </summary>
    public override Boolean IsInfluencerMaximumNumberOfJoins => false;


    /// <summary>
    /// Gets login information on the current user.
    /// </summary>
    /// <param name="owner">For concurrency and session state the <paramref name="owner"/> needs to be passed in.</param>
    /// <param name="executionOptions">Options to use.</param>
    /// <returns>User information with an ID and login code/username.</returns>
    public override UserInformation GetUserInformation(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Returns no user information, so callers must handle a null result for this provider.
        return null;
    }

    protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, String context)
        {
            // The base handling runs first so the post-login state it sets up is in place before
            // the data container ID is assigned.
            base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

            DraritixTrace.WriteLine(owner, executionOptions, "Retrieve post login info on OS provider.", "itgencor028", LoggingLevel.Warning);
            
            // The data container ID is passed as a delegate, so the logon code with domain and OS
            // is only looked up when the base class asks for it.
            base.SetDataContainerId(owner, executionOptions, () => ErrorConstants.CompleteWithOperatingSystemSpecificValue(owner, executionOptions, DeviceInfoUtility.GetUserLogonCodeWithDomainWhenAccessible(owner, executionOptions)));
            // Reading DataContainerId here may evaluate the delegate set above, so this trace line
            // can trigger the logon code lookup.
            DraritixTrace.WriteLine(owner, executionOptions, "Data container ID is '" + DataContainerId + "'.", "itgencor029", LoggingLevel.Warning);
        }

    }
