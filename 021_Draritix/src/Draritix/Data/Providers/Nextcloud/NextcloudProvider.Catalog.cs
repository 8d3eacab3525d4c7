/*
 * Builds the static catalog of the Nextcloud provider and exposes the user's files as a browsable
 * tree. The glossary explains server concepts, and lookup tables map operation ids to table names,
 * mark listing operations and map schemas to application ids. Catalog turns the embedded OpenAPI
 * resources into specifications, which Specifications builds lazily and
 * GetSwaggerSpecificationOverride supplies only when no specification file is configured.
 * GetBasePath points row extraction at the data array inside an OCS envelope. NextcloudFileTree
 * reads and writes through the Nextcloud.FilesByPath and Nextcloud.FileContents tables and keeps
 * folder ETags between calls, so GetChangedFolders can walk only the folders whose ETag moved.
 */
using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.Swagger.Http;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Draritix.Data.Providers.Nextcloud;

/// <summary>
/// Nextcloud accessed using its API over HTTPS.
/// </summary>
public partial class NextcloudProvider: SwaggerHttpProvider, IFileManagementProvider
{
    #region Driver quality

    /// <summary>
    /// Built once when the type initializes. Each term holds a name, a one-line definition and a
    /// longer explanation that names the tables and views showing it, so renaming a table also
    /// means updating the names in this text.
    /// </summary>
    private static readonly ProviderGlossary Glossary = new ProviderGlossary(new[] {
        new ProviderGlossaryTerm(
            "Server",
            "One Nextcloud installation at its own address, holding the users, their files " +
            "and the data of the apps installed on it.",
            "Nextcloud is installed and run by an organisation itself or by a hosting party, " +
            "so every server is configured differently: its version, its apps and its " +
            "settings decide what it offers. All users, groups, files, shares and app data " +
            "live on one server, and a connection reads one server as one account on it. " +
            "The server reports its version and the capabilities of its apps, and with the " +
            "server information app also statistics on storage, users and shares (tables " +
            "Nextcloud.Capabilities and Nextcloud.ServerInfos)."),
        new ProviderGlossaryTerm(
            "App",
            "An extension installed on the server, such as Talk, Deck, Notes, Tables or " +
            "Group folders, that adds features and data of its own.",
            "Much of what Nextcloud does comes from apps. Some are shipped with the server " +
            "and enabled by default, others are installed by an administrator. Each app has " +
            "its own interface and may have its own version, independent of the server. " +
            "Whether a table of an app answers data therefore depends on the server: when " +
            "the app is not installed, its tables are empty rather than in error. The " +
            "capabilities of the server list which apps report themselves (table " +
            "Nextcloud.Capabilities)."),
        new ProviderGlossaryTerm(
            "App Password",
            "A separate password, generated per device or program in the security settings " +
            "of a user, used instead of the account password.",
            "Programs and devices log on to Nextcloud with an app password rather than " +
            "with the password of the account. It is created under the security settings " +
            "of the user, can be revoked on its own without changing the account password, " +
            "and keeps working when the account is protected by two-factor authentication. " +
            "Whatever a connection reads or changes follows the rights of that user."),
        new ProviderGlossaryTerm(
            "User",
            "An account on the server, with a login name, a display name, e-mail addresses, " +
            "a storage quota and group memberships.",
            "Each person working with Nextcloud has a user account. Accounts may be kept by " +
            "Nextcloud itself or come from an outside directory such as LDAP, which then " +
            "decides whether the name or password can be changed in Nextcloud. An account " +
            "can be disabled, so that it cannot log on while its data stays. Only an " +
            "administrator, or a sub-administrator for their groups, sees all users; an " +
            "ordinary user sees only their own account (tables Nextcloud.Users and " +
            "Nextcloud.UserAdditionalEmailAddresses)."),
        new ProviderGlossaryTerm(
            "Group",
            "A named set of users, used to share files and folders with many people at once " +
            "and to delegate user management.",
            "Groups make sharing and administration manageable: a folder shared with a " +
            "group reaches all its members, also those who join later. A user can be a " +
            "member of several groups. Group folders give a group a shared folder of its " +
            "own (tables Nextcloud.Groups, Nextcloud.GroupMembersByGroupId and " +
            "Nextcloud.UserGroups)."),
        new ProviderGlossaryTerm(
            "Sub-administrator",
            "A user who may manage the accounts of specific groups, such as creating users " +
            "and setting quotas, without being a full administrator.",
            "Large servers spread the work of managing accounts: a department or customer " +
            "can get its own group with a sub-administrator, who manages the users in that " +
            "group but has no rights over the rest of the server. A user can be " +
            "sub-administrator of several groups (table Nextcloud.UserSubAdminGroups)."),
        new ProviderGlossaryTerm(
            "Quota",
            "The amount of storage a user may use for their files, set per user or " +
            "overridden through a group, or unlimited.",
            "Every user has a quota, which the server enforces when files are added. " +
            "Nextcloud reports both the quota as configured and the effective total, " +
            "together with the bytes in use, the bytes still free and the percentage " +
            "used; a negative number stands for unlimited or unknown. (columns quota and " +
            "quota_used_bytes of Nextcloud.Users)."),
        new ProviderGlossaryTerm(
            "File and Folder",
            "The documents of a user, organised in folders below the root of the account " +
            "and reached through WebDAV.",
            "Each user has a tree of folders and files, which also contains the folders " +
            "shared with them and the group folders they can use. Files are listed one " +
            "folder level at a time and read and written by their path. Every file carries " +
            "an ETag, a marker of its version that changes whenever the content changes, so " +
            "a copy known under one ETag can be kept as is. Older versions of a file are " +
            "kept by the versions app. Permissions per entry show what the account may do " +
            "with it (tables Nextcloud.FilesByPath and Nextcloud.FileContents, and view " +
            "Views.Files)."),
        new ProviderGlossaryTerm(
            "Share",
            "Access to a file or folder given by its owner to another user, a group, an " +
            "e-mail address, a public link, another server or a Talk conversation.",
            "Sharing is how Nextcloud lets people work on the same files. A share links one " +
            "path of the owner to a recipient, with a share type deciding what kind of " +
            "recipient: a user, a group, a public link, an e-mail address, a user on " +
            "another server, a team or a Talk conversation. Each share carries permissions " +
            "and may have an expiry date, a password and a note. The recipient sees the " +
            "shared item in their own file tree (table Nextcloud.Shares)."),
        new ProviderGlossaryTerm(
            "Share Permissions",
            "The rights a share grants, as a sum of numbers: 1 read, 2 update, 4 create, " +
            "8 delete and 16 share again, 31 being all.",
            "Permissions are stored as one number in which each right is a bit. Reading " +
            "allows opening the item; updating allows changing files, creating allows " +
            "adding files to a shared folder, deleting allows removing them, and sharing " +
            "allows the recipient to pass the item on. A share to a user or group gets all " +
            "rights by default, a public link only read (column permissions of " +
            "Nextcloud.Shares)."),
        new ProviderGlossaryTerm(
            "Public Link",
            "A share without a named recipient: a web address anyone who has it can open, " +
            "optionally with a password and an expiry date.",
            "Public links reach people without an account on the server. The owner can " +
            "protect the link with a password, let it expire on a date, allow uploads into " +
            "a shared folder, or hide the download button in the web page, which does not " +
            "prevent downloading as such. A public link is a share with type 3 (table " +
            "Nextcloud.Shares)."),
        new ProviderGlossaryTerm(
            "Federated Sharing",
            "Sharing between users of different Nextcloud servers, addressed by a Federated " +
            "Cloud ID of user name and server.",
            "Nextcloud servers can share with each other. A user shares with someone on " +
            "another server by their Federated Cloud ID, and the recipient receives a " +
            "pending share which they accept or decline; once accepted it appears in their " +
            "files like any other share. Searching for recipients also covers users and " +
            "groups of other servers (tables Nextcloud.ShareeRemotes and " +
            "Nextcloud.ShareeRemoteGroups)."),
        new ProviderGlossaryTerm(
            "Sharee",
            "A possible recipient of a share, found by searching the users, groups, " +
            "contacts, teams, conversations and remote users known to the server.",
            "Before sharing, Nextcloud helps to find the recipient: a search term matches " +
            "users, groups, e-mail addresses of contacts, users and groups on other " +
            "servers, teams and Talk conversations, each a different kind of sharee. " +
            "Without a search term, Nextcloud offers its own suggestions (tables " +
            "Nextcloud.ShareeUsers, Nextcloud.ShareeGroups and " +
            "Nextcloud.RecommendedShareeUsers)."),
        new ProviderGlossaryTerm(
            "Activity",
            "An entry in the activity stream of a user, recording what happened to their " +
            "files, shares and other app data, and by whom.",
            "The activity app records events such as a file created, changed, shared or " +
            "deleted, for the user whose data it concerns. The stream lists the most recent " +
            "first and can be narrowed to one app through a filter, which makes it a kind " +
            "of audit trail per user (tables Nextcloud.Activities, " +
            "Nextcloud.ActivitiesByFilter and Nextcloud.ActivityFilters)."),
        new ProviderGlossaryTerm(
            "Notification",
            "A message from the server or an app to a user about something that needs " +
            "attention, such as a new share, a mention or an update.",
            "Notifications are generated by Nextcloud and its apps, not written by users, " +
            "and are shown to the user they are meant for. Each has the app it came from, a " +
            "subject, an optional message and link, the object it concerns and the time it " +
            "was made. Once read or handled, a notification can be dismissed (table " +
            "Nextcloud.Notifications)."),
        new ProviderGlossaryTerm(
            "Group Folder",
            "A folder owned by the server rather than a user, made available to one or more " +
            "groups, with its own quota and optional access rules.",
            "With the Group folders app an administrator creates folders for teams. Such a " +
            "folder appears in the file list of every member under its mount point, but " +
            "belongs to none of them, so it stays when people leave. It has its own quota " +
            "and size, and can use access control lists that set rights per file and folder " +
            "for users and groups, including whether members without an explicit rule have " +
            "access at all (table Groupfolders.GroupFolders)."),
        new ProviderGlossaryTerm(
            "Talk Conversation",
            "A chat room of Nextcloud Talk, one-to-one, with a group, public by link, or a " +
            "note to oneself, identified by a token.",
            "Talk is the chat and video calling app of Nextcloud. Each conversation is " +
            "identified by a token and has a type: one-to-one between two users, a group " +
            "conversation with invited participants, a public conversation that guests can " +
            "join through a link, the changelog of the server, or a note to self. A " +
            "conversation can be read-only, can have a lobby that keeps non-moderators " +
            "waiting, and can be listed so that other users find and join it (tables " +
            "Spreed.Rooms and Spreed.ListedRooms, and view Views.Rooms)."),
        new ProviderGlossaryTerm(
            "Participant",
            "A user, guest or group taking part in a Talk conversation, with a role such " +
            "as owner, moderator, user or guest.",
            "The participants of a conversation decide who may read and write in it. An " +
            "owner and moderators manage the conversation: its name, its participants, its " +
            "lobby and its settings. Users and guests take part, where a guest is someone " +
            "without an account who joined through a public link. (view " +
            "Views.RoomParticipants)."),
        new ProviderGlossaryTerm(
            "Chat Message",
            "A message posted in a Talk conversation by a participant, a bot or the system, " +
            "possibly with reactions, a shared file or a reply.",
            "Messages form the history of a conversation in order of posting. Next to text " +
            "written by participants, Talk posts system messages, for instance when someone " +
            "joins or a call starts, and messages that carry a shared file, a poll, a " +
            "location or another object. Participants can reply to a message, react to it " +
            "with an emoji and set a reminder on it (view Views.ChatMessages and tables " +
            "Spreed.Reactions and Spreed.SharedObjects)."),
        new ProviderGlossaryTerm(
            "Deck Board",
            "A kanban board of the Deck app, holding stacks of cards for a project or team, " +
            "shared with users or groups.",
            "Deck organises work visually. A board belongs to its owner, has a title and can " +
            "be shared with other users and groups. Within a board, stacks are the columns, " +
            "such as to do, doing and done, and cards are the tasks that move between them. " +
            "Labels defined on the board classify the cards (tables Deck.Boards, " +
            "Deck.Stacks and Deck.Labels)."),
        new ProviderGlossaryTerm(
            "Deck Card",
            "A task on a Deck board, placed in a stack, with a title, a Markdown " +
            "description, a due date, labels and assigned users.",
            "A card represents one piece of work. It sits in one stack at a position, and " +
            "moving it to another stack shows its progress. A card has an owner, can be " +
            "assigned to one or more users, gets labels from its board, and counts its " +
            "comments and attachments. It can be marked done, archived when no longer " +
            "relevant, or deleted (tables Deck.Cards and Deck.Assignments)."),
        new ProviderGlossaryTerm(
            "Nextcloud Table",
            "A structured list of the Tables app, with typed columns and rows, that users " +
            "can filter in views and share with others.",
            "The Tables app offers spreadsheet-like lists inside Nextcloud, such as an " +
            "inventory or a contact list. A table defines its columns, each with a type, " +
            "and holds rows with a value per column. Views show a filtered and sorted part " +
            "of a table, and both tables and views can be shared with users and groups " +
            "(tables Tables.Tables, Tables.TableColumnsByTableId, " +
            "Tables.TableRowsByTableId, Tables.TableRowValues and " +
            "Tables.ViewsByTableId)."),
        new ProviderGlossaryTerm(
            "Note",
            "A text in Markdown of the Notes app, with a title, an optional category and a " +
            "favourite marker.",
            "The Notes app keeps short texts for a user, written in Markdown. A note has a " +
            "title, content, an optional category to group notes, a favourite marker and " +
            "the time it was last changed. A note shared with read-only access cannot be " +
            "edited by the recipient (tables Notes.Notes and Notes.NotesById).") });
    #endregion Driver quality

    /// <summary>
    /// Immutable holder that pairs a route name and path with optional filter, sort, alias and
    /// description and three flags. Every value is set only in the constructor; omitted arguments
    /// stay null or false.
    /// </summary>
    internal sealed class ItemRouteTag
    {
        /// <summary>
        /// Backing fields for the read-only properties below; nothing assigns them after
        /// construction.
        /// </summary>
        private readonly string alias;
        private readonly string description;
        private readonly bool isRequired;
        private readonly bool isCacheable;
        private readonly bool isFixed;
        private readonly string filter;
        private readonly string sort;
        private readonly string name;
        private readonly string path;

        /// <summary>
        /// No argument is checked: a null name or path is stored and returned as is.
        /// </summary>
        public ItemRouteTag(
            string name,
            string path,
            string filter      = null,
            string sort        = null,
            bool   isFixed     = false,
            bool   isCacheable = false,
            bool   isRequired  = false,
            string alias       = null,
            string description = null)
        {
            this.name = name;
            this.path = path;
            this.filter = filter;
            this.sort = sort;
            this.isFixed = isFixed;
            this.isCacheable = isCacheable;
            this.isRequired = isRequired;
            this.alias = alias;
            this.description = description;
        }

        public string Alias => this.alias;
        public string Description => this.description;
        public bool IsRequired => this.isRequired;
        public bool IsCacheable => this.isCacheable;
        public bool IsFixed => this.isFixed;
        public string Filter => this.filter;
        public string Sort => this.sort;
        public string Name => this.name;
        public string Path => this.path;
    }

    /// <summary>
    /// Kinds of the objects whose reads, inserts, updates and deletes take their own path (avatars, table row values,
    /// query actions, column sets, request and connection scopes, response buffers, tables of the Tables app): the tag
    /// of the object definition says which. No definition of the provider is tagged with them yet.
    /// </summary>
    internal sealed class TokenScope;
    internal sealed class ValueCache;
    internal sealed class QueryActionTag;
    internal sealed class ColumnDescriptorSet;
    internal sealed class RequestBuffer;
    internal sealed class ConnectionScope;
    internal sealed class ResponseBuffer;
    internal sealed class NextcloudTableTag;

    /// <summary>
    /// Application ids matched case-insensitively by ResolveApp, which returns the entry's own
    /// lower-case spelling, so "Spreed" resolves to "spreed". The ids are distinct, so at most one
    /// entry can match and their order does not change the result.
    /// </summary>
    private static readonly string[] KnownAppIds = new[]
    {
        "core",
        "provisioning_api",
        "files_sharing",
        "files",
        "dav",
        "user_status",
        "notifications",
        "systemtags",
        "comments",
        "files_trashbin",
        "files_versions",
        "files_reminders",
        "files_external",
        "sharebymail",
        "federatedfilesharing",
        "federation",
        "cloud_federation_api",
        "dashboard",
        "recommendations",
        "theming",
        "settings",
        "updatenotification",
        "password_policy",
        "oauth2",
        "user_ldap",
        "weather_status",
        "webhook_listeners",
        "groupfolders",
        "tables",
        "spreed"
    };

    /// <summary>
    /// Schema names whose application is reached through a folder name; ResolveApp checks this map
    /// before KnownAppIds. Keys compare case-insensitively, so "DECK" gives "deck". A duplicate key
    /// in this initializer would throw during type initialization.
    /// </summary>
    private static readonly Dictionary<string, string> AppFolderNames =
        new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "Notes", "notes" },
            { "Deck", "deck" }
        };

    /// <summary>
    /// Built by Catalog on first use. In the PublicationOnly mode of .NET, threads that race on the
    /// first use may each run Catalog and only one result is kept, so Catalog must not rely on
    /// running exactly once.
    /// </summary>
    /// <summary>
    /// The application of a schema: its folder name (Notes, Deck), else the schema as a known application id; null for
    /// the others.
    /// </summary>
    private static string ResolveApp(GlobalState owner, ExecutionOptions executionOptions, string schemaName)
    {
        // Rejects null and empty first, because a dictionary lookup with a null key throws
        // ArgumentNullException.
        if (string.IsNullOrEmpty(schemaName))
        {
            return null;
        }

        // Folder names win over application ids. For example, "Notes" gives "notes", "Tables"
        // misses the folder map and matches "tables" in KnownAppIds, and "Other" matches neither
        // and gives null.
        return AppFolderNames.TryGetValue(schemaName, out string folderName)
            ? folderName
            : KnownAppIds.FirstOrDefault(id => string.Equals(id, schemaName, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// The specifications of the server API embedded in the assembly (resources of Nextcloud ending in .json), each under
    /// its name after SpecUriPrefix.
    /// </summary>
    private static SwaggerSpecification[] Catalog(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Only resources of the assembly that holds NextcloudProvider are searched.
        var assembly = typeof(NextcloudProvider).Assembly;
        var specifications = new List<SwaggerSpecification>();

        // Takes resources whose name contains ".Nextcloud." with exact case and ends in ".json" in
        // any case. For example, "X.Nextcloud.core.JSON" qualifies while "X.nextcloud.core.json"
        // does not.
        foreach (string resourceName in assembly.GetManifestResourceNames().Where(n => n.Contains(".Nextcloud.", StringComparison.Ordinal) && n.EndsWith(".json", StringComparison.OrdinalIgnoreCase)))
        {
            // The stream is read whole as text. The name comes from the same assembly's resource
            // list, so the stream is expected to exist.
            using var reader = new System.IO.StreamReader(assembly.GetManifestResourceStream(resourceName)!);
            string specification = reader.ReadToEnd();
            // Only the parsed document, the first item of the returned tuple, is kept; the raw
            // text is stored next to it below.
            var document = App.Discretion.SwaggerSchemaImporter.LoadDocumentWithVersion(owner, executionOptions, null, null, specification).Item1;

            // Each specification is keyed by SpecUriPrefix followed by the full resource name, so
            // two resources can never share a key.
            specifications.Add(new SwaggerSpecification(SpecUriPrefix + resourceName, null, specification, document, null));
        }

        // An empty set is an error rather than an empty array. The message points to the
        // swagger-specification-file setting as the way to supply a specification when none is
        // embedded.
        return specifications.Count > 0
            ? specifications.ToArray()
            : throw new DraritixSystemException(owner, executionOptions, "itgenncl060", "The specifications of the Nextcloud API are not in the build: give one through the setting swagger-specification-file.");
    }

    /// <summary>
    /// The file of the setting swagger-specification-file comes first; the embedded specifications are read without it.
    /// </summary>
    protected override SwaggerSpecification[] GetSwaggerSpecificationOverride(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ConnectionStringAttributes connectionAttributes)
        => base.GetSwaggerSpecificationOverride(owner, executionOptions, sqlExecutionStep, connectionAttributes)
           ?? Specifications.GetValue(owner, executionOptions);

    /// <summary>
    /// The rows of an OCS answer are the elements of the data array of its envelope (OcsDataKey); other answers as the
    /// base reads them.
    /// </summary>
    protected override string GetBasePath(GlobalState owner, ExecutionOptions executionOptions, Swagger.SwaggerSpecificationBase swaggerSpecification, NSwag.OpenApiOperationDescription selectOperation, NSwag.OpenApiResponse successResponse, NJsonSchema.JsonSchema responseSchema)
    {
        // Looks up the "ocs" property of the resolved response schema. Each step of the chain
        // yields null when the schema, its properties or the key is missing, so responses without
        // an envelope fall through to the base.
        var ocs = responseSchema?.ActualSchema is { } schema ? Swagger.SwaggerExtensionMethods.GetActualPropertiesSafe(schema)?.FirstOrDefault(p => p.Key == "ocs").Value?.ActualSchema : null;
        // Within the envelope, looks up the "data" property in the same null-safe way.
        var data = ocs != null ? Swagger.SwaggerExtensionMethods.GetActualPropertiesSafe(ocs)?.FirstOrDefault(p => p.Key == "data").Value?.ActualSchema : null;

        // Only an array under data makes each element a row. For example, an answer of the form
        // ocs → data → [user A, user B] gives two rows. A data object, or a schema without ocs,
        // uses the base path.
        return data?.IsArray == true
            ? $"{OcsDataKey}[*]"
            : base.GetBasePath(owner, executionOptions, swaggerSpecification, selectOperation, successResponse, responseSchema);
    }

    /// <summary>
    /// Catalog runs only when GetSwaggerSpecificationOverride finds no specification through the
    /// base, so the embedded resources are parsed only if no specification file is set.
    /// </summary>
    private static readonly LazyEx<SwaggerSpecification[]> Specifications =
        new LazyEx<SwaggerSpecification[]>(
            new Func<GlobalState, ExecutionOptions, SwaggerSpecification[]>(Catalog),
            LazyThreadSafetyMode.PublicationOnly);

    /// <summary>
    /// Maps operation ids to explicit table names; keys compare case-insensitively. For example,
    /// "groups-get-group" becomes the table GroupMemberIdsByGroupId. Adding a key that is already
    /// present makes the initializer throw during type initialization.
    /// </summary>
    private static readonly Dictionary<string, string> OperationTableNames =
        new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "users-get-users", "UserIds" },
            { "users-get-user", "UsersById" },
            { "users-get-current-user", "CurrentUsers" },
            { "users-get-disabled-users-details", "DisabledUsers" },
            { "users-get-last-logged-in-users", "RecentlyLoggedOnUsers" },
            { "users-get-users-groups", "UserGroupIdsByUserId" },
            { "users-get-users-groups-details", "UserGroupsByUserId" },
            { "users-get-user-sub-admin-groups", "UserSubAdminGroupIdsByUserId" },
            { "users-get-user-sub-admin-groups-details", "UserSubAdminGroupsByUserId" },
            { "users-get-editable-fields", "EditableUserFields" },
            { "users-get-editable-fields-for-user", "EditableUserFieldsByUserId" },
            { "users-get-enabled-apps", "EnabledAppsOfCurrentUser" },
            { "groups-get-groups", "GroupIds" },
            { "groups-get-group", "GroupMemberIdsByGroupId" },
            { "groups-get-group-users", "GroupUserIdsByGroupId" },
            { "groups-get-sub-admins-of-group", "GroupSubAdminsByGroupId" },
            { "apps-get-apps", "Apps" },
            { "apps-get-app-info", "AppsById" },
            { "app_config-get-apps", "ConfigurableApps" },
            { "app_config-get-keys", "AppConfigurationKeysByApp" },
            { "app_config-get-value", "AppConfigurationValuesByAppAndKey" },
            { "shareapi-get-shares", "Shares" },
            { "shareapi-get-share", "SharesById" },
            { "shareapi-get-inherited-shares", "InheritedSharesByPath" },
            { "shareapi-pending-shares", "PendingShares" },
            { "deleted_shareapi-index", "DeletedShares" },
            { "remote-get-shares", "RemoteShares" },
            { "remote-get-open-shares", "PendingRemoteShares" },
            { "remote-get-share", "RemoteSharesById" },
            { "statuses-find-all", "UserStatuses" },
            { "statuses-find", "UserStatusesByUserId" },
            { "predefined_status-find-all", "PredefinedUserStatuses" },
            { "user_status-get-status", "CurrentUserStatuses" },
            { "endpoint-get-notification", "NotificationsById" },
            { "folder-get-folder", "GroupFoldersById" },
            { "chat-receive-messages", "ChatMessagesByToken" },
            { "api1-index", "Tables" },
            { "api1-get-table", "TablesById" },
            { "poll-get-all-draft-polls", "PollDraftsByToken" }
        };

    /// <summary>
    /// Set of operation ids tested by membership, case-insensitively. A duplicate entry is silently
    /// dropped here, unlike in the dictionaries above.
    /// </summary>
    private static readonly HashSet<string> ListingOperationIds =
        new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "users-get-users-details",
            "groups-get-groups-details",
            "groups-get-group-users-details",
            "endpoint-list-notifications",
            "shareapi-get-shares",
            "shareapi-generate-token",
            "public_preview-direct-link",
            "public_preview-get-preview",
            "shareesapi-search",
            "shareesapi-find-recommended",
            "folder-get-folders",
            "api1-index-table-rows-simple",
            "reaction-get-reactions",
            "chat-get-objects-shared-in-room",
            "certificate-get-certificate-expiration",
            "matterbridge-get-bridge-of-room",
            "matterbridge-get-bridge-process-state",
            "chat-get-reminder",
            "avatar-get-avatar",
            "avatar-get-avatar-dark",
            "avatar-get-user-proxy-avatar",
            "avatar-get-user-proxy-avatar-dark",
            "avatar-get-user-proxy-avatar-without-room",
            "avatar-get-user-proxy-avatar-dark-without-room"
        };

    /// <summary>
    /// Lower-case verbs of the kind found in operation ids, such as "get" in "users-get-users".
    /// </summary>
    private static readonly string[] IgnoredNameWords = new[]
    {
        "get",
        "find",
        "show",
        "index",
        "list",
        "search",
        "fetch"
    };

    /// <summary>
    /// Singular to plural forms; the lookup ignores case but returns the stored spelling, so
    /// "status" gives "Statuses".
    /// </summary>
    private static readonly Dictionary<string, string> IrregularPlurals =
        new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["Category"] = "Categories",
            ["Status"] = "Statuses",
            ["Company"] = "Companies",
            ["Property"] = "Properties"
        };

    private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2026, 8, 27);
    private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2026, 8, 27);
    private static readonly DateTime DRIVER_LAST_DISCRETION_REVIEW_ON = new DateTime(2026, 12, 5);

    /// <summary>
    /// UTF-8 bytes without a byte order mark, so the body starts directly with the XML declaration.
    /// It asks PROPFIND for ten properties per entry: five from the DAV namespace (last modified,
    /// length, content type, ETag, resource type) and file id, permissions, favourite, owner id and
    /// preview flag. The array is shared by every request, so writing into it would change all
    /// later requests.
    /// </summary>
    internal static readonly byte[] PropFindRequestBody = EncodingUtility.Utf8NoBom.GetBytes(
        "<?xml version=\"1.0\"?>" +
        "<d:propfind xmlns:d=\"DAV:\" xmlns:oc=\"http://owncloud.org/ns\" xmlns:nc=\"http://nextcloud.org/ns\">" +
        "<d:prop>" +
        "<d:getlastmodified/><d:getcontentlength/><d:getcontenttype/><d:getetag/><d:resourcetype/>" +
        "<oc:fileid/><oc:permissions/><oc:favorite/><oc:owner-id/><nc:has-preview/>" +
        "</d:prop>" +
        "</d:propfind>");

    /// <summary>
    /// Ordered list of column names.
    /// </summary>
    private static readonly string[] IdColumnNames = new[]
    {
        "user_id",
        "id",
        "display_name",
        "email",
        "group_id"
    };

    /// <summary>
    /// The getter and setter pairs below share one signature shape for settings. They ignore owner,
    /// options and step and pass straight to NumberOfRowsPerPage, FailOnInsufficientRights and the
    /// server name.
    /// </summary>
    private int GetRowsPerPage(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep)
        => NumberOfRowsPerPage;

    private void SetRowsPerPage(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        int value)
        => NumberOfRowsPerPage = value;

    private bool GetFailOnInsufficientRights(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep)
        => FailOnInsufficientRights;

    private void SetFailOnInsufficientRights(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        bool value)
        => FailOnInsufficientRights = value;

    /// <summary>
    /// The server name setting goes through GetServerName and SetServerName rather than a plain
    /// property, so any handling inside those calls applies to this setting too.
    /// </summary>
    private string GetServerNameSetting(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep)
        => GetServerName(owner, executionOptions);

    private void SetServerNameSetting(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string value)
        => SetServerName(owner, executionOptions, value);

    /// <summary>
    /// Worker configuration that turns off default reads from both the memory cache and the disk
    /// cache, so each request goes to the server.
    /// </summary>
    internal class NoCacheHttpWorkerConfig : HttpWorkerConfig
    {
        public NoCacheHttpWorkerConfig()
        { 
            // Set in the constructor so every instance starts out tolerating HTTP 401 and 403
            // answers instead of treating them as errors.
            IgnoreHttp401Errors = true;
            IgnoreHttp403Errors = true;
        }

        public override bool HttpMemoryCacheDefaultRead => false;

        public override bool GetHttpDiskCacheDefaultRead(
            GlobalState               owner,
            ExecutionOptions          executionOptions)
            => false;
    }

    /// <summary>
    /// Folders and files of Nextcloud, listed through Nextcloud.FilesByPath and read, created,
    /// written, moved and deleted through Nextcloud.FileContents.
    /// </summary>
    private sealed partial class NextcloudFileTree : FileTreeSource
    {
        /// <summary>
        /// Text values of the type column that separate folders from files.
        /// </summary>
        private const string FolderType = "Folder";
        private const string FileType = "File";

        /// <summary>
        /// Names of the tables that every read and write of the tree goes through.
        /// </summary>
        private const string FilesByPathTable = "Nextcloud.FilesByPath";
        private const string FileContentsTable = "Nextcloud.FileContents";

        /// <summary>
        /// Positions in each row returned by FetchFilesByPath; they must follow the column order of
        /// that fetch, or paths, ETags and times get mixed up.
        /// </summary>
        private const int PathColumn = 0;
        private const int TypeColumn = 1;
        private const int ModifiedColumn = 2;
        private const int SizeColumn = 3;
        private const int ETagColumn = 4;
        private const int MimeColumn = 5;
        private const int PermissionsColumn = 6;
        private const int OwnerColumn = 7;
        private const int PreviewColumn = 8;
        private const int FavoriteColumn = 9;

        /// <summary>
        /// Kept for GetWebAddress, which needs the base address of the server.
        /// </summary>
        private readonly NextcloudProvider provider;

        /// <summary>
        /// The e-tags of the listed folders, to detect which folders changed.
        /// </summary>
        private readonly Dictionary<string, string> folderEtags =
            new Dictionary<string, string>(StringComparer.Ordinal);

        /// <summary>
        /// The ETag map lives as long as this instance; the root folder is stored under the empty
        /// path.
        /// </summary>
        public NextcloudFileTree(NextcloudProvider provider)
            : base(provider, "Nextcloud")
        {
            this.provider = provider;
        }

        /// <summary>
        /// Not read-only, so folders and files can be created, written, moved and deleted through
        /// this tree.
        /// </summary>
        public override bool IsReadOnly => false;

        public override string ChangeableDescription =>
            "folders and files of Nextcloud can only be created, changed, moved or deleted within " +
            "an existing folder.";

        /// <summary>
        /// Changes are looked for at most once a minute.
        /// </summary>
        public override TimeSpan ChangeInterval => TimeSpan.FromMinutes(1);

        public override IEnumerable<FileTreeItem> ListChildren(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode folder)
        {
            // A null folder stands for the root, whose path is the empty string.
            string folderPath = folder?.Id ?? string.Empty;
            List<FileTreeItem> result = new List<FileTreeItem>();

            foreach (object[] row in FetchFilesByPath(owner, executionOptions, folderPath))
            {
                // Rows without a path are skipped rather than turned into nameless items.
                string path = ToText(row[PathColumn]);

                if (path == null)
                {
                    continue;
                }

                // The listing of a folder also holds a row for the folder itself. That row only
                // refreshes the stored ETag and is not returned as a child, so listing "Docs"
                // never yields "Docs" again.
                if (PathMatches(path, folderPath))
                {
                    // The remembered e-tag speeds up the next cache check.
                    folderEtags[folderPath] = ToText(row[ETagColumn]);

                    continue;
                }

                // Every other row becomes a child item under its own path.
                result.Add(CreateTreeItem(row, path));
            }

            return result;
        }

        public override byte[] ReadContent(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode file)
        {
            // Asks only for the file_contents column of the one row whose path equals the node id.
            object[] row = Fetch(
                owner, executionOptions, FileContentsTable, new[] { "file_contents" }, null,
                new[] { ("path", (object)file.Id) },
                null, true, null).FirstOrDefault();

            // No row gives null, meaning there is no file; a row whose value is not a byte array
            // gives an empty array, so callers can tell a missing file from an empty one.
            return row == null ? null : row[0] as byte[] ?? Array.Empty<byte>();
        }

        public override FileTreeItem CreateFolder(
            GlobalState owner, ExecutionOptions executionOptions,
            FileTreeNode parent, string name, string path)
        {
            // The new path comes from the parent and the given name.
            string folderPath = CombinePath(parent, name);

            // A folder is created by inserting a row with is_folder set and no content.
            Insert(
                owner, executionOptions, FileContentsTable, null,
                new[] { ("path", (object)folderPath), ("is_folder", (object)true) });

            // Reads the new entry back by path, so the returned item carries the values the server
            // reports rather than values assumed here.
            return FindItemByPath(owner, executionOptions, folderPath, path);
        }

        public override FileTreeItem WriteFile(
            GlobalState owner, ExecutionOptions executionOptions,
            FileTreeNode parent, string name, FileTreeNode existing, byte[] content, string path)
        {
            // An existing file keeps its own path, so an overwrite lands on the same file even
            // when the name differs; only new files get a path from parent and name.
            string filePath = existing?.Id ?? CombinePath(parent, name);

            // The same insert serves both new files and overwrites.
            Insert(
                owner, executionOptions, FileContentsTable, null,
                new[] { ("path", (object)filePath), ("file_contents", (object)content) });

            return FindItemByPath(owner, executionOptions, filePath, path);
        }

        public override void Delete(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode node)
        {
            // Deletes by exact path, the same way for folders and files.
            Delete(
                owner, executionOptions, FileContentsTable, null,
                new[] { ("path", CompareOperator.Equals, (object)node.Id) });
        }

        public override FileTreeItem Move(
            GlobalState owner, ExecutionOptions executionOptions,
            FileTreeNode node, FileTreeNode targetParent, string targetName, string targetPath)
        {
            // The target path is built from the target parent and name.
            string newPath = CombinePath(targetParent, targetName);

            // A move is an update of the path column on the row whose path is the old one,
            // followed by reading the item back under its new path.
            Update(
                owner, executionOptions, FileContentsTable, null,
                new[] { ("path", CompareOperator.Equals, (object)node.Id) },
                new[] { ("path", (object)newPath) });

            return FindItemByPath(owner, executionOptions, newPath, targetPath);
        }

        public override (IReadOnlyCollection<string> Paths, DateTime AskedUtc)? GetChangedFolders(
            GlobalState owner,
            ExecutionOptions executionOptions,
            DateTime sinceUtc,
            IReadOnlyList<FileTreeNode> listedFolders)
        {
            // Without a listing of the virtual root there is no known e-tag to compare with,
            // so no cheap check is possible.
            if (!folderEtags.ContainsKey(string.Empty))
            {
                return null;
            }

            // Maps each Nextcloud path to the path of the tree; the root maps empty to empty, so
            // the walk below can always start there.
            Dictionary<string, string> pathById = new Dictionary<string, string>(StringComparer.Ordinal)
            {
                [string.Empty] = string.Empty
            };

            // Only folders that have an id can be matched against paths.
            foreach (FileTreeNode folder in listedFolders.Where(
                (FileTreeNode node) => node.IsFolder && node.Id != null))
            {
                pathById[folder.Id ?? string.Empty] = folder.Path;
            }

            // Read fresh, bypassing cached responses.
            ForgetCachedResponses(owner, executionOptions);

            // Breadth-first walk that starts at the root and reaches only folders that were listed
            // before.
            List<string> changedFolders = new List<string>();
            DateTime latestUtc = sinceUtc;
            Queue<string> queue = new Queue<string>();

            queue.Enqueue(string.Empty);

            while (queue.Count > 0)
            {
                string folderPath = queue.Dequeue();

                // Each visited folder is listed afresh, because the cached responses were dropped
                // above.
                List<object[]> rows = FetchFilesByPath(owner, executionOptions, folderPath);
                // The folder's own row gives its ETag and time; when there is no such row, the
                // ETag counts as null.
                object[] itself = rows.FirstOrDefault(
                    (object[] row) => PathMatches(ToText(row[PathColumn]), folderPath));

                string etag = itself == null ? null : ToText(itself[ETagColumn]);

                // An unchanged ETag ends the walk at this folder, and nothing below it is visited.
                // Changes deeper down are found only when they also changed this folder's ETag.
                if (folderEtags.TryGetValue(folderPath, out string knownEtag) &&
                    string.Equals(etag, knownEtag, StringComparison.Ordinal))
                {
                    continue;
                }

                // The new ETag, including null, is stored so that the next call compares with it.
                folderEtags[folderPath] = etag;
                // The lookup always succeeds: the root is in pathById, and children are queued
                // only when they are in it.
                changedFolders.Add(pathById[folderPath]);

                // The folder time is that of the folder itself.
                DateTime folderLastModified = itself == null
                    ? DateTime.MinValue
                    : ToUtc(itself[ModifiedColumn]);

                // The latest time is the maximum of sinceUtc and the times of the changed folders.
                // For example, since 10:00 with one folder at 10:05 gives 10:05. A missing own row
                // gives MinValue, which never raises it.
                if (folderLastModified > latestUtc)
                {
                    latestUtc = folderLastModified;
                }

                foreach (object[] row in rows)
                {
                    string childPath = ToText(row[PathColumn]);

                    // Only folder rows that were listed before are followed; files and folders
                    // never shown are ignored.
                    if (childPath == null || !IsFolderRow(row) || !pathById.ContainsKey(childPath))
                    {
                        continue;
                    }

                    // A child is queued when its ETag is unknown or differs from the stored one.
                    // When dequeued it is listed again and compared with its own row, so it is not
                    // counted twice.
                    if (!folderEtags.TryGetValue(childPath, out string childKnownEtag) ||
                        !string.Equals(ToText(row[ETagColumn]), childKnownEtag, StringComparison.Ordinal))
                    {
                        queue.Enqueue(childPath);
                    }
                }
            }

            // If the root's ETag is unchanged, the list is empty and the time stays sinceUtc.
            return (changedFolders, latestUtc);
        }

        public override string GetWebAddress(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode node)
        {
            // Without a base address there is no web link, and the result is null.
            string baseUrl = provider.GetApiBaseUrlTrimSlash(owner, executionOptions, null);

            if (baseUrl == null)
            {
                return null;
            }

            if (node.IsFolder)
            {
                // Folders open in the Files app with the path escaped whole, slashes included. For
                // example, id "Docs/A b" gives dir=%2FDocs%2FA%20b.
                return baseUrl + "/index.php/apps/files/?dir=" + Uri.EscapeDataString("/" + node.Id);
            }

            // The item's tag is expected to hold the file id as text; any other tag gives no link.
            string fileId = node.Item.Tag as string;

            // Files link by file id rather than by path, so the link does not depend on where the
            // file is stored.
            return fileId == null ? null : baseUrl + "/index.php/f/" + fileId;
        }
    }
}
