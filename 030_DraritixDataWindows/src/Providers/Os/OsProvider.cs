/*
 * Describes a Windows operating-system data provider to its host framework, mostly through
 * property overrides that return constants or readonly fields captured from resource classes.
 * Identity strings, the main catalog, icons, credential labels and capability flags are all fixed
 * per instance. The logon code and password are read-only, and no user information is supplied.
 * After a connection opens, the base open handling runs first, then the data container ID is
 * derived from the current user's logon code and traced. A private guard raises a validation error
 * when licensing refuses OS access.
 */
namespace Draritix.Data.Windows.Providers.Os
{
    using Draritix.Basics;
    using Draritix.Data.Providers;
    using Draritix.Data.Providers.Os;
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using static Draritix.Data.Resources.OsProviderResources;

    using Draritix.Data.Providers.Common.Types;

    /// <summary>
    /// ADO.NET Provider for OS resources, e.g. Directory and File.
    /// </summary>
    public partial class OsProvider : GenericServiceDataProvider
    {
        /// <summary>
        /// Read by MainCatalog, which makes FileSystem the provider's main catalog.
        /// </summary>
        private const string FileSystemCatalogName = "FileSystem";
        private const string FilesTableName = "files";
        private const string FileActionsTableName = "file_actions";
        private const string FileCopyActions = "file_copy_actions";
        private const string FileDeleteActions = "file_delete_actions";
        private const string FileRenameActions = "file_rename_actions";
        private const string FileMoveActions = "file_move_actions";
        private const string ReadFileText = "read_file_text";
        private const string ReadFileName = "read_file";
        private const string WriteFile = "write_file";
        private const string CsvSplitRowName = "csv_split_row";
        private const string FileInfoName = "file_info";
        private const string DirectoriesName = "directories";
        private const string RegexpSplitRowName = "regexp_split_row";
        private const int DefaultLimit = 50;
        private const string OAuthMethod = "OAuth";
        private const string AllDirectoriesName = "all_directories";
        private const string CsvFormat = "csv";
        private const string EncodingName = "encoding";
        private const string IgnoreCaseName = "ignore_case";
        private const string IgnoreErrorsName = "ignore_errors";
        private const string IgnoreUnauthorizedExceptionName = "ignore_unauthorized_exception";
        private const string MaxEntriesPerRowName = "max_entries_per_row";
        private const string PathName = "path";
        private const string RecordSeparatorName = "record_separator";
        private const string RegexName = "regex";
        private const string RowName = "row";
        private const string SearchPatternName = "search_pattern";
        private const string SeparateOnRecordName = "separate_on_record";
        private const string FilePathName = "file_path";
        private const string ActionName = "action";
        private const string StartTimeName = "start_time";
        private const string DurationMsName = "duration_ms";
        private const string HasExceptionName = "has_exception";
        private const string ExceptionCodeName = "exception_code";
        private const string ExceptionMessageName = "exception_message";
        private const string FilePathSourceName = "file_path_source";
        private const string FilePathTargetName = "file_path_target";
        private const string OverwriteExisting = "overwrite_existing";
        private const string IgnoreError = "ignore_error";
        private const string CreateDirectory = "create_directory";
        private const string FileContents = "file_contents";
        private const string CreationDateTimeUtc = "creation_date_time_utc";
        private const string ModifiedDateTimeUtc = "modified_date_time_utc";
        private const int DefaultPageLimit = 50;

        /// <summary>
        /// Display and credential texts are read once from the resource classes when the instance
        /// is built, so the overrides below return those stored strings each time.
        /// </summary>
        private readonly string documentationText = None.Documentation;
        private readonly string platformTechnicalDocumentationUrl = None.TechnicalDocumentationURL;
        private readonly string defaultUserLogonCodeValue = None.DefaultUserLogonCode;
        private readonly string defaultPasswordValue = None.DefaultPassword;
        private readonly string userLogOnCodeLabelText = Draritix.Data.Resources.OsProviderResources.UserLogonCodeField;
        private readonly string passwordLabelText = Draritix.Data.Resources.OsProviderResources.PasswordField;
        private readonly string passwordHintText = None.HintPassword;
        private readonly string iconResourceName16Value = Draritix.Data.Routines.Resources.OsResources.OS16Image;
        private readonly string iconResourceName32Value = Draritix.Data.Routines.Resources.OsResources.OS32Image;
        private readonly string userLogonCodeHintText = Draritix.Data.Resources.ErrorInformation.HintUserLogonCodeNoAuthentication;
        /// <summary>
        /// Fixed addresses returned by DocumentationURL and DownloadImplementationURL; unlike the
        /// fields above, they are literals rather than resource lookups.
        /// </summary>
        private readonly string documentationUrlValue = "https://connect.example/connectors/oer/os-file-provider";
        private readonly string downloadImplementationUrlValue = "https://developers.example/index.php/OS_File_Provider";

        #region Overrides of DataProvider

        /// <summary>
        /// DisplayName and Description return brace-wrapped res: keys rather than literal text.
        /// </summary>
        public override string DisplayName => "{res:fenladex_ms_windows}";

        public override string Description => "{res:fenladex_os_provider_description_text}";

        /// <summary>
        /// Ties the provider's main catalog to the FileSystem constant.
        /// </summary>
        protected override string MainCatalog => FileSystemCatalogName;

        public override string MainCategory => "File";

        public override string Name => "Os";

        public override string ShortName => "os";

        public override string Abbreviation => "os";

        public override string Documentation =>
            documentationText;

        public override string PlatformTechnicalDocumentationURL =>
            platformTechnicalDocumentationUrl;

        public override string DefaultUserLogonCode =>
            defaultUserLogonCodeValue;

        public override string DefaultPassword =>
            defaultPasswordValue;

        #endregion // Overrides of DataProvider

        /// <summary>
        /// Both credential fields are marked read-only and exposed through UserLogonCodeMode and
        /// PasswordMode.
        /// </summary>
        private readonly Editability userLogonCodeEditability = Editability.ReadOnly;
        private readonly Editability passwordEditability = Editability.ReadOnly;
        /// <summary>
        /// A constant GUID, so every instance reports the same default connection ID.
        /// </summary>
        private readonly Guid defaultConnectionIdValue = new Guid("3AE3FA83-9AEA-47EA-924D-E5BA29CB268F");

        public override Editability UserLogonCodeMode => userLogonCodeEditability;
        public override Editability PasswordMode => passwordEditability;

        public override Guid DefaultConnectionId => defaultConnectionIdValue;

        public override string UserLogOnCodeLabel =>
            userLogOnCodeLabelText;

        public override string PasswordLabel =>
            passwordLabelText;

        public override string PasswordHint =>
            passwordHintText;

        /// <summary>
        /// Platform specific image.
        /// </summary>
        public override string IconResourceName16 =>
            iconResourceName16Value;
        public override string IconResourceName32 =>
            iconResourceName32Value;

        public override string UserLogonCodeHint =>
            userLogonCodeHintText;

        public override string DocumentationURL =>
            documentationUrlValue;

        public override string DownloadImplementationURL =>
            downloadImplementationUrlValue;

        /// <summary>
        /// Capability flags: production use is allowed, while the public data source, community
        /// edition and join-maximum flags are all reported false.
        /// </summary>
        public override bool IsProductionUseAllowed => true;

        public override bool IsPublicDataSource => false;
        public override bool IsCommunityEdition => false;
        public override bool IsInfluencerMaximumNumberOfJoins => false;

        public override UserInformation GetUserInformation(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // Supplies no user information; every caller of GetUserInformation receives null from
            // this provider.
            return null;
        }

        /// <summary>
        /// Each provider instance creates its own OsFileActions object when it is constructed.
        /// </summary>
        private OsFileActions FileActions = new OsFileActions();

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>

        public OsProvider(
            GlobalState owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep sqlExecutionStep)
            : base(owner, executionOptions, sqlExecutionStep)
        {
        }

        /// <summary>
        /// Asks LicenseUtility whether OS properties may be accessed for this owner and these
        /// options; if not, it throws a ValidationException with code itgenopr028, and otherwise it
        /// returns without side effects.
        /// </summary>
        private void EnsureOsAccessAllowed(
            GlobalState owner
            , ExecutionOptions executionOptions)
        {
            if (!LicenseUtility.AllowAccessToOsProperties(owner, executionOptions))
            {
                throw new ValidationException(
                    owner
                    , executionOptions
                    , "itgenopr028"
                    , "Access to files not possible in this environment.");
            }
        }

        #endregion // Constructors

        #region Overrides of ServiceDataProvider

        /// <summary>
        /// Action after open internal.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="sqlExecutionStep">The SQL execution step.</param>
        /// <param name="context">The context.</param>

        protected override void OnAfterOpenInternal(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep, 
            string context)
        {
            // Runs the base open handling before any provider-specific step, so the tracing and
            // container ID below follow the inherited behaviour.
            base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Retrieve post login info on OS provider.", 
                "itgenopr023",
                logLevel: LoggingLevel.Info);

            // The ID is passed as a delegate rather than a ready value: the delegate fetches the
            // user logon code, with the domain when accessible, and completes it with an
            // operating-system-specific value. That lookup runs only when SetDataContainerId
            // invokes the delegate.
            SetDataContainerId(
                owner,
                executionOptions,
                () => ErrorConstants.CompleteWithOperatingSystemSpecificValue(
                    owner, 
                    executionOptions, 
                    DeviceInfoUtility.GetUserLogonCodeWithDomainWhenAccessible(owner, executionOptions)));

            // This trace must follow SetDataContainerId, because it reads DataContainerId to log
            // the value that was just set.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Data container ID is '" + DataContainerId + "'.",
                "itgenopr024",
                logLevel: LoggingLevel.Info);
        }

        #endregion // Overrides of ServiceDataProvider
    }
}
