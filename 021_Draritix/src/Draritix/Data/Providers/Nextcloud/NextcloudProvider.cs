using System.Data.Common;
using System.Xml.Serialization;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Diagnostics;
using Draritix.Data.Formatters;
using Draritix.Data.Interfaces;
using Draritix.Data.Parsers;
using Draritix.Data.Providers;
using Draritix.Data.Providers.AbstractSyntaxTree;
using Draritix.Data.Providers.Exceptions;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.Information;
using Draritix.Data.Providers.Swagger;
using Draritix.Data.Providers.Swagger.Http;
using Draritix.Data.Providers.Swagger.Http.Authentication;
using Draritix.Data.Providers.Swagger.Http.Formatters;
using Draritix.Data.Swagger.Checker;
using Draritix.Endpoint;
using Draritix.SelfService;
using Draritix.Types;
using Draritix.Url;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Draritix.Data.Providers.Nextcloud;

/// <summary>
/// Draritix Data Provider to provide access to Nextcloud.
///
/// See also Nextcloud Spec v33: https://github.com/nextcloud/server/blob/master/core/openapi.json
///
/// OCS v1: https://docs.nextcloud.com/server/15/developer_manual/client_apis/OCS/ocs-api-overview.html
/// OCS v2 https://docs.nextcloud.com/server/31/developer_manual/client_apis/OCS/ocs-api-overview.html
/// API v4: https://docs.nextcloud.com/server/31/developer_manual/client_apis/NotificationsAPI.html
///
/// OCS v1 is deprecated in favour of OCS v2 and API v4.
/// </summary>
public partial class NextcloudProvider
   : SwaggerHttpProvider
   , IFileManagementProvider
   , IFileManagementWebAddressProvider
{
   #region Constants

   /// <summary>
   ///    Name of the provider.
   /// </summary>
   private const
      string ProviderName
         = "Nextcloud";

   /// <summary>
   ///    (English) word for Views.
   /// </summary>
   private const
      string ViewsResource
         = "Views";

   /// <summary>
   ///    Category name for Nextcloud.
   /// </summary>
   private const
      string ProviderKey
         = "Nextcloud";

   /// <summary>
   ///    Name for Groupfolders.
   /// </summary>
   private const
      string GroupfoldersResource
         = "Groupfolders";

   /// <summary>
   ///    Name for Tables.
   /// </summary>
   private const
      string TablesResource
         = "Tables";

   /// <summary>
   ///    Name for Notes.
   /// </summary>
   private const
      string NotesResource
         = "Notes";

   /// <summary>
   ///    Name for Deck.
   /// </summary>
   private const
      string DeckResource
         = "Deck";

   /// <summary>
   ///    Name for Spreed.
   /// </summary>
   private const
      string SpreedResource
         = "Spreed";

   /// <summary>
   ///    Name for Capabilities.
   /// </summary>
   private const
      string CapabilitiesResource
         = "Capabilities";

   /// <summary>
   ///    Name for Users.
   /// </summary>
   private const
      string UsersResource
         = "Users";

   /// <summary>
   ///    Name for UserGroups.
   /// </summary>
   private const
      string UserGroupsResource
         = "UserGroups";

   /// <summary>
   ///    Name for UserSubAdminGroups.
   /// </summary>
   private const
      string UserSubAdminGroupsResource
         = "UserSubAdminGroups";

   /// <summary>
   ///    Name for UserAdditionalEmailAddresses.
   /// </summary>
   private const
      string UserAdditionalEmailAddressesResource
         = "UserAdditionalEmailAddresses";

   /// <summary>
   ///    Name for Groups.
   /// </summary>
   private const
      string GroupsResource
         = "Groups";

   /// <summary>
   ///    Name for GroupMembersByGroupId.
   /// </summary>
   private const
      string GroupMembersByGroupIdResource
         = "GroupMembersByGroupId";

   /// <summary>
   ///    Name for Notifications.
   /// </summary>
   private const
      string NotificationsResource
         = "Notifications";

   /// <summary>
   ///    Name for Shares. Shares available to the user: received, sent, pending.
   /// </summary>
   private const
      string SharesResource
         = "Shares";

   /// <summary>
   ///    Name for Activities.
   /// </summary>
   private const
      string ActivitiesResource
         = "Activities";

   /// <summary>
   ///    Name for ActivitiesByFilter.
   /// </summary>
   private const
      string ActivitiesByFilterResource
         = "ActivitiesByFilter";

   /// <summary>
   ///    Name for ActivityFilters.
   /// </summary>
   private const
      string ActivityFiltersResource
         = "ActivityFilters";

   /// <summary>
   ///    Name for ServerInfos.
   /// </summary>
   private const
      string ServerInfosResource
         = "ServerInfos";

   /// <summary>
   ///    Name for ShareeUsers.
   /// </summary>
   private const
      string ShareeUsersResource
         = "ShareeUsers";

   /// <summary>
   ///    Name for ShareeGroups.
   /// </summary>
   private const
      string ShareeGroupsResource
         = "ShareeGroups";

   /// <summary>
   ///    Name for ShareeEmails.
   /// </summary>
   private const
      string ShareeEmailsResource
         = "ShareeEmails";

   /// <summary>
   ///    Name for ShareeRemotes.
   /// </summary>
   private const
      string ShareeRemotesResource
         = "ShareeRemotes";

   /// <summary>
   ///    Name for ShareeRemoteGroups.
   /// </summary>
   private const
      string ShareeRemoteGroupsResource
         = "ShareeRemoteGroups";

   /// <summary>
   /// Name for circles.
   /// </summary>
   private const
      string ShareeCirclesResource
         = "ShareeCircles";

   /// <summary>
   /// Name for ShareeRooms.
   /// </summary>
   private const
      string ShareeRoomsResource
         = "ShareeRooms";

   /// <summary>
   /// Name for RecommendedShareeUsers.
   /// </summary>
   private const
      string RecommendedShareeUsersResource
         = "RecommendedShareeUsers";

   /// <summary>
   /// Name for RecommendedShareeGroups.
   /// </summary>
   private const
      string RecommendedShareeGroupsResource
         = "RecommendedShareeGroups";

   /// <summary>
   /// Name for RecommendedShareeEmails.
   /// </summary>
   private const
      string RecommendedShareeEmailsResource
         = "RecommendedShareeEmails";

   /// <summary>
   /// Name for RecommendedShareeRemotes.
   /// </summary>
   private const
      string RecommendedShareeRemotesResource
         = "RecommendedShareeRemotes";

   /// <summary>
   /// Name for RecommendedShareeRemoteGroups.
   /// </summary>
   private const
      string RecommendedShareeRemoteGroupsResource
         = "RecommendedShareeRemoteGroups";

   /// <summary>
   /// Name for FilesByPath.
   /// </summary>
   private const
      string FilesByPathResource
         = "FilesByPath";

   /// <summary>
   /// Name for FileContents.
   /// </summary>
   private const
      string FileContentsResource
         = "FileContents";

   /// <summary>
   /// Name for GroupFolders.
   /// </summary>
   private const
      string GroupFolderItems
         = "GroupFolders";

   /// <summary>
   /// Name for TableRowValues.
   /// </summary>
   private const
      string TableRowValuesResource
         = "TableRowValues";

   /// <summary>
   /// Name for Notes.
   /// </summary>
   private const
      string NotesAppName
         = "Notes";

   /// <summary>
   /// Name for NotesById.
   /// </summary>
   private const
      string NotesByIdResource
         = "NotesById";

   /// <summary>
   /// Name for Boards.
   /// </summary>
   private const
      string BoardsResource
         = "Boards";

   /// <summary>
   /// Name for BoardsById.
   /// </summary>
   private const
      string BoardsByIdResource
         = "BoardsById";

   /// <summary>
   /// Name for Stacks.
   /// </summary>
   private const
      string StacksResource
         = "Stacks";

   /// <summary>
   /// Name for Cards.
   /// </summary>
   private const
      string CardsResource
         = "Cards";

   /// <summary>
   /// Name for Labels.
   /// </summary>
   private const
      string LabelsResource
         = "Labels";

   /// <summary>
   /// Name for Assignments.
   /// </summary>
   private const
      string AssignmentsResource
         = "Assignments";

   /// <summary>
   /// Name for Reactions.
   /// </summary>
   private const
      string ReactionsResource
         = "Reactions";

   /// <summary>
   /// Name for SharedObjects.
   /// </summary>
   private const
      string SharedObjectsResource
         = "SharedObjects";

   /// <summary>
   /// Name for CertificateExpirations.
   /// </summary>
   private const
      string CertificateExpirationsResource
         = "CertificateExpirations";

   /// <summary>
   /// Name for BridgeOfRoomsByToken.
   /// </summary>
   private const
      string BridgeOfRoomsByTokenResource
         = "BridgeOfRoomsByToken";

   /// <summary>
   /// Name for BridgeProcessStatesByToken.
   /// </summary>
   private const
      string BridgeProcessStatesByTokenResource
         = "BridgeProcessStatesByToken";

   /// <summary>
   /// Name for RemindersByToken.
   /// </summary>
   private const
      string RemindersByTokenResource
         = "RemindersByToken";

   /// <summary>
   /// Name for RoomAvatarsByToken.
   /// </summary>
   private const
      string RoomAvatarsByTokenResource
         = "RoomAvatarsByToken";

   /// <summary>
   /// Name for UserProxyAvatarsByToken.
   /// </summary>
   private const
      string UserProxyAvatarsByTokenResource
         = "UserProxyAvatarsByToken";

   /// <summary>
   /// Name for UserProxyAvatarsWithoutRoom.
   /// </summary>
   private const
      string UserProxyAvatarsWithoutRoomResource
         = "UserProxyAvatarsWithoutRoom";

   /// <summary>
   /// The predefined query definitions for views and files.
   /// </summary>
   private PredefinedQueryDefinitions predefinedQueries;

   /// <summary>
   /// Aliases mapping table names in this provider to the names used by the server.
   /// </summary>
   private static Dictionary<string, string> aliasTable
      = new( StringComparer.InvariantCultureIgnoreCase )
        {
           { "my_checks", "checks" },
           { "my_documents", "documents" },
           { "my_favorites", "favorites" },
           { "my_flows", "flows" },
           { "my_folders", "folders" },
           { "my_listings", "listings" },
           { "my_notes", "notes" },
           { "my_tables", "TABLES" },
           { "recent_activity", "recent-activity" },
           { "shares", "SHARES" },
           { "storage_metrics", "storage-metrics" },
           { "storage_quotas", "storage-quotas" },
           { "trashbin", "trashbin" },

           { "caldav_calendars", "caldav-calendars" },

           { "reactions", "reactions" },
           { "reminders", "reminders" },
           { "webhooks", "webhooks" },
           { "user_status", "user-status" },

           { "webhook_listeners", "webhook-listeners" }

        };

   /// <summary>
   /// Constants relating to Nextcloud Spec v33.
   /// </summary>
   private const
      string SpecUriPrefix
         = "nextcloud-spec://v33/";

   /// <summary>
   /// Name from version 33 to import.
   /// </summary>
   private const
      string DocNamespacePrefix
         = ".Nextcloud.Doc.v33.";

   /// <summary>
   /// SQL/JSON path for the valid response data for Nextcloud.
   /// </summary>
   private const
      string OcsDataKey
         = "ocs.data";

   /// <summary>
   ///    Check and row limit when using extra row logic in SELECT.
   /// </summary>
   private const
      int DefaultPageSize
         = 100;

   /// <summary>
   ///    JSON Path for HTTP error field in HTTP 4xx and 5xx responses.
   /// </summary>
   private const
      string ServerKey
         = "server";

   /// <summary>
   /// Web address.
   /// </summary>
   private string webAddress;

   /// <summary>
   /// Connection URL.
   /// </summary>
   private string connectionUrl;

   /// <summary>
   /// Required http header.
   /// </summary>
   internal const string OcsApiRequestHeader = "OCS-APIRequest";

   /// <summary>
   /// Query path capabilities including content type.
   /// </summary>
   internal const string CapabilitiesUrlPath = $"/ocs/v2.php/cloud/capabilities?format=json";

   /// <summary>
   /// Query path app configuration including content type.
   /// </summary>
   internal const string AppConfigUrlPath = $"/ocs/v2.php/apps/provisioning_api/api/v1/config/apps?format=json";

   /// <summary>
   /// Query path users including content type.
   /// </summary>
   internal const string UsersUrlPath = $"/ocs/v2.php/cloud/users?format=json";

   /// <summary>
   /// Query path users without content type.
   /// </summary>
   internal const string UsersUrlBasePath = $"/ocs/v2.php/cloud/users";

   /// <summary>
   /// Query path groups including content type.
   /// </summary>
   internal const string GroupsUrlPath = $"/ocs/v2.php/cloud/groups?format=json";

   /// <summary>
   /// Query path groups without content type.
   /// </summary>
   internal const string GroupsUrlBasePath = $"/ocs/v2.php/cloud/groups";

   /// <summary>
   /// Query path notifications including content type.
   /// </summary>
   internal const string NotificationsUrlPath = $"/ocs/v2.php/apps/notifications/api/v2/notifications?format=json";

   /// <summary>
   /// Query path notifications without content type.
   /// </summary>
   internal const string NotificationsUrlBasePath = $"/ocs/v2.php/apps/notifications/api/v2/notifications";

   /// <summary>
   /// Query path shares including content type.
   /// </summary>
   internal const string SharesUrlPath = $"/ocs/v2.php/apps/files_sharing/api/v1/shares?format=json";

   /// <summary>
   /// Query path shares including content type.
   /// </summary>
   internal const string SharesFormattedUrlPath = $"/ocs/v2.php/apps/files_sharing/api/v1/shares?format=json";

   /// <summary>
   /// Query path shares without content type.
   /// </summary>
   internal const string SharesUrlBasePath = $"/ocs/v2.php/apps/files_sharing/api/v1/shares";

   /// <summary>
   /// Query path activities filters including content type.
   /// </summary>
   internal const string ActivityFiltersUrlPath = $"/ocs/v2.php/apps/activity/api/v2/activity/filters?format=json";

   /// <summary>
   /// Query path server infos.
   /// </summary>
   internal const string ServerInfoUrlPath = $"/ocs/v2.php/apps/serverinfo/api/v1/info?format=json";

   /// <summary>
   /// Query parameter search
   /// </summary>
   private const
      string SearchParameter = "search";

   /// <summary>
   /// Query parameter offset
   /// </summary>
   private const
      string OffsetParameter = "offset";

   /// <summary>
   /// Query parameter limit
   /// </summary>
   private const
      string LimitParameter = "limit";

   /// <summary>
   /// Query parameter enabled
   /// </summary>
   private const
      string EnabledParameter = "enabled";

   #endregion // Constants


   #region Properties

   /// <summary>
   ///    Version of this provider.
   /// </summary>
   internal const int   ApiVersion = 33;

   /// <summary>
   /// Tree builder.
   /// </summary>
   private FileManagementTree fileManagementTree;

   #endregion // Properties
}
