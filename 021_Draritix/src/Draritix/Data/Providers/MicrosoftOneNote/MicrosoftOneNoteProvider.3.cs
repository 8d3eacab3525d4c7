using System;
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

using Microsoft.OData.Edm;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.MicrosoftOneNote
{
    /// <summary>
    /// Create a .NET Core class to encapsulate the MicrosoftOneNote rest API.
    /// 
    /// See also https://graph.microsoft.io/en-us/docs/api-reference/v1.0/resources/list
    /// </summary>
    public class MicrosoftOneNoteProvider : OData4WithOAuthProvider
    {
        /// <summary>
        /// Returns the major version of EDM for metadata.
        /// </summary>
        public override int? SupportedEdmVersion
        {
            get
            {
                // Metadata is read as EDM version 4, matching the OData 4 base provider.
                return 4;
            }
        }

        /// <summary>
        /// Returns the main catalog, schema for which the tables are returned.
        /// </summary>
        protected override string MainCatalog
        {
            get
            {
                // This value is the catalog name of every registered table and is also part of the
                // metadata cache key.
                return "OneNote";
            }
        }

        /// <summary>
        /// Fills and adds the metadata (the tables with their columns) for this particular provider.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions">Options for the execution, for example about diagnostics.</param>
        /// <param name="sqlExecutionStep">Execution step for error messages.</param>
        /// <param name="connection">Connection currently active.</param>
        /// <param name="databaseDefinition">Metadata to which new metadata is to be added.</param>
        protected override void RegisterDataContainerMetadata(GlobalState? owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection? connection, DataContainerMetadata? dataContainerMetadata)
        {
            // Base metadata is registered first; tables from this provider are added to the same
            // container.
            base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

            var catalog = this.MainCatalog;
            DraritixTrace.WriteLine(owner, executionOptions, "Retrieve metadata for '" + catalog + "'.", DraritixMessages.GetDefinition("itgenmoa001"));

            var numberOfTables = 0;
            var numberOfErrors = 0;

            try
            {
                var metadataUrl = this.GetApiBaseUrlTrimSlash(owner, executionOptions) + "/$metadata";

                var cacheName = catalog;

                var editedTableNames = base.GetTableNameFuncs(owner, executionOptions);
                // The cache key becomes "MetadataOneNote", so changing MainCatalog invalidates
                // previously cached metadata.
                var loadedMetaData = this.RetrieveMetadataFromUrl(owner, executionOptions, sqlExecutionStep, metadataUrl, "Metadata" + cacheName, base.GetMetadataCacheSettings(owner, executionOptions).CloneAndMerge(executionOptions), editedTableNames, 5);

                foreach (var entityMetadata in loadedMetaData)
                {
                    // Each entity has its own try block, so one failing entity is logged and
                    // skipped while the remaining tables are still registered.
                    try
                    {
                        var columns = entityMetadata.Fields;

                        // Table names are lower-cased; a null entity name gives a null table name,
                        // which then reaches Qualify unchanged.
                        var tableName = entityMetadata.Name?.ToLower();

                        var url = entityMetadata.Url;

                        var tableAliasSql = default(String);
                        var contextSchemaName = default(String);
                        var updateStrategy = default(String);
                        // The entity URL fills every URL argument of the definition; insert,
                        // update and delete capabilities and filtering follow the entity metadata.
                        var oDataObjectDefinition = new ODataObjectDefinition(
                            owner, executionOptions
                            , url
                            , url
                            , url
                            , url
                            , default(String)
                            , default(String)
                            , default(String)
                            , ODataFieldSelectionMethod.NotRequired
                            , default(string) 
                            , catalog
                            , default(String)
                            , tableName
                            , entityMetadata.ObjectType
                            , updateStrategy, tableName, default(String)
                            , tableAliasSql
                            , default(String), contextSchemaName
                            , default(DateTime?)
                            , default(DateTime?)
                            , default(Int64?)
                            , default(Int64?)
                            , true
                            , entityMetadata.CanInsert, entityMetadata.CanUpdate, entityMetadata.CanDelete
                            , default(String), default(String)
                            , true
                            , false
                            , default(String)
                            , default(Int64?)
                            , default(Int32?)
                            , default(Int32?)
                            , default(Int32?)
                            , entityMetadata.Parameters
                            , default(String)
                            , true
                            , false
                            , entityMetadata.CanFilter
                            , default(String) 
                            );

                        // Every column is forced to nullable, whatever the metadata declares, so
                        // missing values in responses do not violate column constraints.
                        foreach (var column in columns)
                        {
                            column.Nullable = true;
                        }

                        // Nullability must be adjusted before the fields are handed to the
                        // definition.
                        oDataObjectDefinition.SetFields(owner, executionOptions, columns);

                        // Names are qualified with the catalog only and no schema, for example
                        // "OneNote" plus a table name.
                        var qualifiedName = ObjectDefinition.Qualify(owner, executionOptions, sqlExecutionStep, catalog, default(String), tableName, this);
                        dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, qualifiedName, oDataObjectDefinition);
                        ++numberOfTables;
                    }
                    catch (Exception xc)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, "Retrieval of one table failed: Ignoring exception: " + xc.Message + ".", DraritixMessages.GetDefinition("itgenmoa002"));
                        ++numberOfErrors;
                    }
                }
            }
            catch (Exception ex)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Retrieval of tables failed: Ignoring exception: " + ex.Message, DraritixMessages.GetDefinition("itgenmoa003"));
                ++numberOfErrors;
            }
        }

        /// <summary>
        /// Whether the property should be used in the Draritix SQL model.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions">Options for the execution, for example about diagnostics.</param>
        /// <param name="tableName"></param>
        /// <param name="edmProperty"></param>
        /// <param name="parentEdmProperty"></param>
        /// <returns></returns>
        protected override bool ShouldUseProperty(GlobalState? owner, ExecutionOptions executionOptions, string tableName, IEdmProperty? edmProperty, IEdmProperty? parentEdmProperty)
        {
            // Properties nested under the user references on notebook objects are excluded from
            // the SQL model; all other properties are kept.
            if (parentEdmProperty?.Name == "createdByUser")
            {
                return false;
            }

            if (parentEdmProperty?.Name == "lastModifiedByUser")
            {
                return false;
            }

            return true;
        }

        public override string Name => "MicrosoftCloudOneNote";

        /// <summary>
        /// User friendly name of the provider.
        /// </summary>
        public override string DisplayName => "Microsoft OneNote";

        /// <summary>
        /// User friendly short-name of the provider.
        /// </summary>
        public override string ShortName => "onenote";

        /// <summary>
        /// Abbreviation of the provider.
        /// </summary>
        public override string Abbreviation => "one";

        /// <summary>
        /// Description of the provider.
        /// </summary>
        public override string Description => "{res:fenladex_microsoft_onenote_provider_description}";

        /// <summary>
        /// Markdown documentation of the provider.
        /// </summary>
        public override string? Documentation => null;
        
        /// <summary>
        /// Technical documentation URL of the provider.
        /// </summary>
        public override string? TechnicalDocumentationURL => "https://graph.microsoft.io/en-us/";

        /// <summary>
        /// Default user logon code of the provider.
        /// </summary>
        public override string? DefaultUserLogonCode => null;

        /// <summary>
        /// Default Password of the provider.
        /// </summary>
        public override string? DefaultPassword => null;

        /// <summary>
        /// Editability of the user logon code.
        /// </summary>
        public override Editability UserLogonCodeMode => Editability.ReadOnly;

        /// <summary>
        /// Editability of the password.
        /// </summary>
        public override Editability PasswordMode => Editability.ReadOnly;

        /// <summary>
        /// Connection ID to use for testing/demo of the provider.
        /// </summary>
        public override Guid DefaultConnectionId
        {
            get
            {
                // A fixed connection ID, so the test and demo connection is the same on every
                // installation.
                return Guid.Parse("8FE06994-DCC7-4A95-8724-EE7841237321");
            }
        }

        /// <summary>
        /// Label for the user logon code.
        /// </summary>
        public override string? UserLogOnCodeLabel => null;

        /// <summary>
        /// Label for the password.
        /// </summary>
        public override string? PasswordLabel => null;

        /// <summary>
        /// Hint for the password.
        /// </summary>
        public override string? PasswordHint => null;

        /// <summary>
        /// Name of the 16 pixels icon resource.
        /// </summary>
        public override string IconResourceName16 => "one_note_16.png";

        /// <summary>
        /// Name of the 32 pixels icon resource.
        /// </summary>
        public override string IconResourceName32 => "one_note_32.png";

        /// <summary>
        /// Hint of the user logon code.
        /// </summary>
        /// <remarks>Optionally overwritten.</remarks>
        public override string? UserLogonCodeHint => null;

        /// <summary>
        /// Documentation URL of the provider.
        /// </summary>
        /// <remarks>Optionally overwritten.</remarks>
        public override string? DocumentationURL => null;

        /// <summary>
        /// Download implementation URL of the provider.
        /// </summary>
        /// <remarks>Optionally overwritten.</remarks>
        public override string? DownloadImplementationURL => null;

        /// <summary>
        /// Indicates whether the provider is allowed to be used in production environments.
        /// 
        /// We allow all; it's the end-point where the consent must be obtained.
        /// </summary>
        /// <remarks>Optionally overwritten.</remarks>
        public override bool IsProductionUseAllowed => true;

        /// <summary>
        /// Indicates whether the connector is for public use with demo databases.
        /// </summary>
        /// <remarks>Optionally overwritten.</remarks>
        public override bool IsPublicDataSource => false;

        public override bool IsCommunityEdition => false;

        /// <summary>
        /// Maximum number of inner joins is limited.
        /// </summary>
        public override bool IsInfluencerMaximumNumberOfJoins => true;

        /// <summary>
        /// Group ID this database belongs to.
        /// </summary>
        /// <remarks>Optionally overwritten.</remarks>
        public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

        public override string? DiscoveryGroupName => "{res:fenladex_business_apps}";

        /// <summary>
        /// Returns the sorting order of the discovery group default provider.
        /// </summary>
        /// <remarks>Optionally overwritten.</remarks>
        public override int DiscoveryGroupSortingOrder
        {
            get
            {
                // Infrequently used provider. 
                return 3000;
            }
        }

        /// <summary>
        /// Name of the icon resource for the discovery group.
        /// </summary>
        /// <remarks>Optionally overwritten.</remarks>
        public override string? DiscoveryGroupIconResourceName16
            => "business_apps_16.png";

        /// <summary>
        /// Name of the icon resource for the discovery group.
        /// </summary>
        /// <remarks>Optionally overwritten.</remarks>
        public override string? DiscoveryGroupIconResourceName32
            => "business_apps_32.png";

        /// <summary>
        /// Returns the sorting order of the discovery database default provider.
        /// </summary>
        /// <remarks>Optionally overwritten.</remarks>
        public override int DiscoveryDatabaseSortingOrder
        {
            get
            {
                // Infrequently used provider. 
                return 1500 + 1;
            }
        }

        /// <summary>
        /// Constructs a new instance of the MicrosoftOneNote provider.
        /// 
        /// Only used for newly created or deserialized databases.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="sqlExecutionStep"></param>
        public MicrosoftOneNoteProvider(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep)
            : base(owner, executionOptions, sqlExecutionStep)
        {
        }

        /// <summary>
        /// Implementation.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions">Options for the execution, for example about diagnostics.</param>
        /// <param name="sqlExecutionStep">Execution step for error messages.</param>
        protected override void CheckUrls(GlobalState? owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            DraritixTrace.WriteLine(owner, executionOptions, "Configure URLs of Microsoft OneNote provider.", DraritixMessages.GetDefinition("itgenmoa004"));

            // The API base URL must be set before the base check runs, because the base check
            // works on this value.
            this.ApiBaseUrl = "https://www.onenote.com/api/v1.0/";

            base.CheckUrls(owner, executionOptions, sqlExecutionStep);
        }

        /// <summary>
        /// Create authentication end point for oAuth.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions">Options for the execution, for example about diagnostics.</param>
        /// <param name="sqlExecutionStep">Execution step for error messages.</param>
        /// <param name="apiUrl">URL of the API base.</param>
        /// <param name="connectionAttributes">Required Connection attributes.</param>
        /// <returns>End-point information for authentication.</returns>
        public override OAuthAuthEndpoint? GetOAuthAuthenticationEndpoint(GlobalState? owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string apiUrl, ConnectionStringAttributes? connectionAttributes)
        {
            // Building the endpoint requires an initialized connection manager; without it this
            // throws instead of returning null.
            if (this.Manager == null)
            {
                throw new DraritixSystemException(owner, executionOptions, DraritixMessages.GetDefinition("itgenmoe002"), "The connection manager has not yet been initialized.", "Please initialize first and then get the OAuth authentication endpoint again.");
            }

            var clientSecret = this.GetClientSecretFromConnectionString(owner, executionOptions, connectionAttributes);

            if (string.IsNullOrEmpty(clientSecret))
            {
                DraritixTrace.WriteLine(owner, executionOptions, "No overridden client secret.", DraritixMessages.GetDefinition("itgenmoa005"));
                // Can't be null due to prior check.
                clientSecret = "";
            }
            
            if (!string.IsNullOrEmpty(clientSecret))
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Non-empty client secret set.", DraritixMessages.GetDefinition("itgenmoa006"));
            }

            // Client ID and redirect URL from the connection attributes take precedence; built-in
            // defaults apply only when they are null or empty.
            var result = new OAuthAuthEndpoint();

            result.ClientId = this.GetClientIdFromConnectionString(owner, executionOptions, connectionAttributes);

            if (string.IsNullOrEmpty(result.ClientId))
            {
                DraritixTrace.WriteLine(owner, executionOptions, "No client ID specified in connection attributes. Fallback to standard client ID when available.", DraritixMessages.GetDefinition("itgenmoa007"));
                result.ClientId = "<onenote-client-id>";
            }

            result.ClientSecret = clientSecret;

            result.RedirectUrl = this.GetRedirectUrlFromConnectionString(owner, executionOptions, connectionAttributes);

            if (string.IsNullOrEmpty(result.RedirectUrl))
            {
                DraritixTrace.WriteLine(owner, executionOptions, "No redirect URL specified in connection attributes. Fallback to standard redirect URL when available.", DraritixMessages.GetDefinition("itgenmoa008"));
                result.RedirectUrl = "https://oauth-redirect.example";
            }
            
            // An empty client secret selects the implicit grant flow; any non-empty secret selects
            // the authorization code grant flow.
            result.ResponseType = string.IsNullOrEmpty(clientSecret) ? OAuthTokenResponseType.ImplicitGrantFlow : OAuthTokenResponseType.AuthorizationCodeGrantFlow;

            // Both token and authorization URLs use the "common" tenant endpoint, so accounts from
            // any tenant can sign in.
            result.TokenUrl = "https://login.microsoftonline.com/common/oauth2/token";
            
            result.AuthenticationUrl = "https://login.microsoftonline.com/common/oauth2/authorize";

            // No time-based one-time password is used for this sign-in.
            result.TotpSecret = null;

            return result;
        }

        /// <summary>
        /// Set only after a successful profile read when the connection opens; null before that.
        /// </summary>
        private Users.User? user;

        /// <summary>
        /// Determines if the object is licensed for use.
        /// 
        /// This implementation allows all objects to be used, net of the optional provider allowance mechanisms. 
        /// </summary>
        public override bool IsObjectUseLicensed(GlobalState? owner, ExecutionOptions executionOptions, ObjectDefinition? objectDefinition, QueryObject? queryObject)
        {
            return true;
        }

        protected override void OnAfterOpenInternal(GlobalState? owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
        {
            base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep);

            DraritixTrace.WriteLine(owner, executionOptions, "Retrieve post login info on Microsoft OneNote provider.", DraritixMessages.GetDefinition("itgenmoa009"));

            var parameters = null as ParameterList;
            var queryObject = default(QueryObject);
            // Caching is disabled, so every open reads the current profile instead of a cached one
            // from an earlier sign-in.
            var cacheSettings = PredefinedCacheSettings.AllDisabledSettings.ClonePredefinedAndMerge(executionOptions);

            // Get the current user.
            {
                var responseObject = this.GetAndDeserializeJson<Users.User>(owner, executionOptions, sqlExecutionStep, "/me"
                    , default(ObjectDefinition)
                    , queryObject
                    , default(String), cacheSettings, true, true, parameters, out _, "Me");

                // A missing profile response is treated as a failed sign-in and raises an
                // authentication exception.
                if (responseObject != null)
                {
                    this.user = responseObject;
                    // A null phone list stays null rather than becoming an empty string.
                    var businessPhones = user.businessPhones==null ? null: StringifyFormat.JoinNull(", ", user.businessPhones);

                    DraritixTrace.WriteLine(owner, executionOptions, $"User: logon code '{this.GetUserLogOnCode(owner, executionOptions)}', phones {businessPhones}, mobile {user.mobilePhone}, email {user.mail}.", DraritixMessages.GetDefinition("itgenmoa010"));

                    // Only the first two characters are kept: "nl-NL" becomes "nl"; null, empty or
                    // one-character values fall back to "en".
                    this.UserLanguageCode = string.IsNullOrEmpty(user.preferredLanguage) || user.preferredLanguage.Length < 2 ? "en" : user.preferredLanguage.Substring(0, 2);

                    // The user logon falls back to EmailAddress when userPrincipalName is null,
                    // and the profile id serves as company ID.
                    this.SetUserInformation(owner, executionOptions, new UserInformation(owner, executionOptions, user.displayName, (user.userPrincipalName ?? this.user.EmailAddress), this.UserLanguageCode)
                    {
                        // Make sure mail is set to allow sending mail with this provided.
                        EmailAddress = this.user.mail,
                        CompanyId = user.id
                    });

                    // The data container ID is built from the company ID, so a profile without an
                    // id fails the open.
                    if (string.IsNullOrEmpty(this.UserInformation?.CompanyId))
                    {
                        throw new DraritixSystemException(owner, executionOptions, DraritixMessages.GetDefinition("itgenmoe001"), "Can not determine data container ID due to missing company ID.");
                    }

                    this.SetDataContainerId(
                        owner, executionOptions,
                        () => this.GetApiBaseUrlTrimSlash(owner, executionOptions) + "/" + this.UserInformation?.CompanyId);

                    DraritixTrace.WriteLine(owner, executionOptions, "Data container ID is '" + this.DataContainerId + "'.", DraritixMessages.GetDefinition("itgenmoa011"));
                }
                else
                {
                    throw this.CreateAuthenticationException(owner, executionOptions, sqlExecutionStep, "itgenmoe003");
                }
            }
        }

        protected override string GetAuthenticationUrl(GlobalState? owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ConnectionStringAttributes? connectionAttributes, string state, string? redirectUri, bool forceLogOff, out OAuthAuthEndpoint? oAuthAuthEndpoint)
        {
            var authUrl = base.GetAuthenticationUrl(owner, executionOptions, sqlExecutionStep, connectionAttributes, state, redirectUri, forceLogOff, out oAuthAuthEndpoint);
            var accessUrl = authUrl + "&resource=" + "https%3A%2F%2Fonenote.com%2F";
            return accessUrl;
        }

        /// <summary>
        /// Get the ULR where to handle the redirect for logging off.
        /// </summary>
        protected override string? GetAuthenticationLogOffUrl() =>
            null;

        protected override string GetInvalidPasswordMessage() => "fenladex_microsoft_onenote_incorrect_user_pwd";

        /// <summary>
        /// Indicates whether this driver supports partitions.
        /// </summary>
        public override bool SupportsPartitions => false;

        /// <summary>
        /// Indicates whether this driver supports queries for which no partitions are selected.
        /// </summary>
        public override bool SupportsNoSelectedPartitions => false;

        /// <summary>
        /// Indicates whether this driver supports queries for multiple partitions.
        /// </summary>
        public override bool SupportsMultipleSelectedPartitions => false;

        /// <summary>
        /// Indicates whether the data model is static.
        /// </summary>
        public override bool IsDataModelStatic => true;

        /// <summary>
        /// Implementation to get partitions uncached.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions">Options for the execution, for example about diagnostics.</param>
        /// <param name="sqlExecutionStep">Execution step for error messages.</param>
        /// <param name="failWhenPartitionListNotAvailable">If <c>true</c>: execution must fail when partitioning is not supported or currently unavailable.</param>
        /// <returns>Partition info.</returns>
        protected override (ActionResultStatus actionResultStatus, PartitionInfo partitionInfo) GetPartitionsUncached(GlobalState? owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, bool failWhenPartitionListNotAvailable)
        {
            // Partitions are not supported, so an empty partition info is returned as finished.
            return (
                ActionResultStatus.Finished
                , new PartitionInfo(owner, executionOptions, this.Manager, this, default, default)
            );
        }

        public override (ActionResultStatus actionResultStatus, ResultSet? resultSet) ExecuteTable(GlobalState? owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string action, ParameterList? parameters, string? callSafeNameOverrule = null)
        {
            // The thumbnail action is served only on an opened connection; otherwise, and for any
            // other action, the base implementation handles it.
            if (this.IsOpened)
            {
                switch (action)
                {
                    case "GetCurrentUserThumbnail":
                        {
                            // The result always has three columns and exactly one row; bytes stays
                            // null and only the picture URL is filled in.
                            var columns = new DatabaseColumnDefinitionCollection(3);
                            var index = 0;
                            columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, index++, "mimeType", "string", "varchar2"));
                            columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, index++, "bytes", "byte[]", "blob"));
                            columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, index++, "pictureUrl", "string", "varchar2"));

                            var rows = new List<ISparseArray>(1);
                            {
                                var row = new SparseArray(owner, executionOptions, 2);
                                // The MIME type is a fixed value and is not derived from the
                                // picture itself.
                                row.Add("image/png");
                                row.Add(null);
                                // This is null when no user information or picture URL is set.
                                row.Add(this.UserInformation?.PictureUrl);
                                rows.Add(row);
                            }

                            return (ActionResultStatus.Finished, new ResultSet(owner, executionOptions, this.Manager, columns, rows));
                        }
                }
            }

            return base.ExecuteTable(owner, executionOptions, sqlExecutionStep, action, parameters, callSafeNameOverrule);
        }
    }
}
