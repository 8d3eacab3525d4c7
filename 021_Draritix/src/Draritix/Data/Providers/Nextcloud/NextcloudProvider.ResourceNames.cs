/*
 * Defines the Nextcloud provider's fixed names: resource and catalog identifiers, OCS endpoint
 * paths, query parameter names and a lazily built set of predefined SQL views. GetGlossary hands
 * back a fixed glossary, and MainCatalog supplies the catalog under which the views are
 * registered. GetViews starts from the inherited view definitions and adds views that join
 * Nextcloud and Spreed table functions. It caches the result in a per-instance field under a lock
 * and returns that same object on every later call. The constants give one definition for each
 * string and number used to address resources and endpoints.
 */
using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Swagger;
using Draritix.Data.Providers.Swagger.Http;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Data.Providers.Nextcloud
{
    /// <summary>
    /// Data provider for a Nextcloud instance that is reachable over the internet.
    /// </summary>
    public partial class NextcloudProvider
        : SwaggerHttpProvider,
          IFileManagementProvider,
          IFileManagementWebAddressProvider
    {
        /// <summary>
        /// Cache for GetViews; it stays null until the first call has built the full view set,
        /// after which every call on this instance returns the same object.
        /// </summary>
        private PredefinedQueryDefinitions predefinedQueries;
        private static Dictionary<string, string> aliasTable;

        /// <summary>
        /// MainCatalog returns this value, so the views added in GetViews are registered under the
        /// catalog "Nextcloud".
        /// </summary>
        private const string ProviderName                           = "Nextcloud";
        private const string ViewsResource                          = "Views";
        private const string ProviderKey                            = "Nextcloud";
        private const string GroupfoldersResource                   = "Groupfolders";
        private const string TablesResource                         = "Tables";
        private const string NotesResource                          = "Notes";
        private const string DeckResource                           = "Deck";
        private const string SpreedResource                         = "Spreed";
        private const string CapabilitiesResource                   = "Capabilities";
        private const string UsersResource                          = "Users";
        private const string UserGroupsResource                     = "UserGroups";
        private const string UserSubAdminGroupsResource             = "UserSubAdminGroups";
        private const string UserAdditionalEmailAddressesResource   = "UserAdditionalEmailAddresses";
        private const string GroupsResource                         = "Groups";
        private const string GroupMembersByGroupIdResource          = "GroupMembersByGroupId";
        private const string NotificationsResource                  = "Notifications";
        private const string SharesResource                         = "Shares";
        private const string ActivitiesResource                     = "Activities";
        private const string ActivitiesByFilterResource             = "ActivitiesByFilter";
        private const string ActivityFiltersResource                = "ActivityFilters";
        private const string ServerInfosResource                    = "ServerInfos";
        private const string ShareeUsersResource                    = "ShareeUsers";
        private const string ShareeGroupsResource                   = "ShareeGroups";
        private const string ShareeEmailsResource                   = "ShareeEmails";
        private const string ShareeRemotesResource                  = "ShareeRemotes";
        private const string ShareeRemoteGroupsResource             = "ShareeRemoteGroups";
        private const string ShareeCirclesResource                  = "ShareeCircles";
        private const string ShareeRoomsResource                    = "ShareeRooms";
        private const string RecommendedShareeUsersResource         = "RecommendedShareeUsers";
        private const string RecommendedShareeGroupsResource        = "RecommendedShareeGroups";
        private const string RecommendedShareeEmailsResource        = "RecommendedShareeEmails";
        private const string RecommendedShareeRemotesResource       = "RecommendedShareeRemotes";
        private const string RecommendedShareeRemoteGroupsResource  = "RecommendedShareeRemoteGroups";

        private const string FilesByPathResource          = "FilesByPath";
        private const string FileContentsResource         = "FileContents";
        private const string GroupFolderItems             = "GroupFolders";
        private const string TableRowValuesResource       = "TableRowValues";
        private const string NotesAppName                 = "Notes";
        private const string NotesByIdResource            = "NotesById";
        private const string BoardsResource               = "Boards";
        private const string BoardsByIdResource           = "BoardsById";
        private const string StacksResource               = "Stacks";
        private const string CardsResource                = "Cards";
        private const string LabelsResource               = "Labels";
        private const string AssignmentsResource          = "Assignments";
        private const string ReactionsResource            = "Reactions";
        private const string SharedObjectsResource        = "SharedObjects";
        private const string CertificateExpirationsResource = "CertificateExpirations";
        private const string BridgeOfRoomsByTokenResource = "BridgeOfRoomsByToken";
        private const string BridgeProcessStatesByTokenResource = "BridgeProcessStatesByToken";
        private const string RemindersByTokenResource = "RemindersByToken";
        private const string RoomAvatarsByTokenResource = "RoomAvatarsByToken";
        private const string UserProxyAvatarsByTokenResource = "UserProxyAvatarsByToken";
        private const string UserProxyAvatarsWithoutRoomResource = "UserProxyAvatarsWithoutRoom";

        /// <summary>
        /// The spec URI prefix and the documentation namespace prefix both carry the same version
        /// segment that ApiVersion holds as a number, so a change to one should be matched in the
        /// others.
        /// </summary>
        private const string SpecUriPrefix          = "nextcloud-spec://v33/";
        private const string DocNamespacePrefix     = ".Nextcloud.Doc.v33.";
        /// <summary>
        /// Dotted path to the payload in an OCS JSON response, which nests its result under ocs and
        /// then data.
        /// </summary>
        private const string OcsDataKey             = "ocs.data";
        internal const int ApiVersion               = 33;
        private const int DefaultPageSize           = 100;
        
        private const string ServerKey              = "server";
        private string webAddress;
        private string connectionUrl;

        /// <summary>
        /// Name of the request header that Nextcloud's OCS endpoints expect on API calls.
        /// </summary>
        internal const string OcsApiRequestHeader          = "OCS-APIRequest";

        /// <summary>
        /// The full paths end in format=json so the OCS endpoints answer in JSON. The matching
        /// BasePath constants leave that query string off.
        /// </summary>
        internal const string CapabilitiesUrlPath          = "/ocs/v2.php/cloud/capabilities?format=json";
        internal const string AppConfigUrlPath             = "/ocs/v2.php/apps/provisioning_api/api/v1/config/apps?format=json";
        internal const string UsersUrlPath                 = "/ocs/v2.php/cloud/users?format=json";
        internal const string UsersUrlBasePath             = "/ocs/v2.php/cloud/users";
        internal const string GroupsUrlPath                = "/ocs/v2.php/cloud/groups?format=json";
        internal const string GroupsUrlBasePath            = "/ocs/v2.php/cloud/groups";
        internal const string NotificationsUrlPath         = "/ocs/v2.php/apps/notifications/api/v2/notifications?format=json";
        internal const string NotificationsUrlBasePath     = "/ocs/v2.php/apps/notifications/api/v2/notifications";
        internal const string SharesUrlPath                = "/ocs/v2.php/apps/files_sharing/api/v1/shares?format=json";
        internal const string SharesFormattedUrlPath       = "/ocs/v2.php/apps/files_sharing/api/v1/shares?format=json";
        internal const string SharesUrlBasePath            = "/ocs/v2.php/apps/files_sharing/api/v1/shares";
        internal const string ActivityFiltersUrlPath       = "/ocs/v2.php/apps/activity/api/v2/activity/filters?format=json";
        internal const string ServerInfoUrlPath            = "/ocs/v2.php/apps/serverinfo/api/v1/info?format=json";

        /// <summary>
        /// Query parameter names for text search, offset and limit paging, and the enabled filter.
        /// </summary>
        private const string SearchParameter  = "search";
        private const string OffsetParameter  = "offset";
        private const string LimitParameter   = "limit";
        private const string EnabledParameter = "enabled";

        private FileManagementTree fileManagementTree = null;

        /// <summary>
        /// Returns the language entry for this provider.
        /// </summary>
        /// <returns>Language entry for this provider.</returns>
        public override ProviderGlossary GetGlossary(GlobalState          owner,
                                                     ExecutionOptions     executionOptions)
        {
            // The owner and executionOptions arguments are ignored; every call returns the same
            // Glossary value.
            return Glossary;
        }

        /// <summary>
        /// Returns the catalog used for the domain.
        /// </summary>
        protected override string MainCatalog => ProviderName;

        /// <summary>
        /// Indicates whether this Nextcloud connection supports OAuth-based authentication.
        /// </summary>
        public override bool SupportsOAuthAuthentication   => false;

        /// <summary>
        /// Provides views for this connection instance.
        /// </summary>
        /// <returns>View definitions on this connection.</returns>
        public override PredefinedQueryDefinitions GetViews(GlobalState       owner,
                                                            ExecutionOptions  executionOptions,
                                                            SqlExecutionStep  sqlExecutionStep)
        {
            // Fast path: once the cache is filled, callers return it without taking the lock.
            if (predefinedQueries == null)
            {
                // Only one thread at a time may build the views, so the base views and the added
                // views are not assembled twice in parallel.
                lock (syncLock)
                {
                    // Checked again inside the lock because another thread may have filled the
                    // cache while this one waited; without it the views would be rebuilt and Add
                    // would run again.
                    if (predefinedQueries == null)
                    {
                        // Every view below is registered in this catalog under the Views resource,
                        // so in this instance they all go into catalog "Nextcloud".
                        var catalog = MainCatalog;

                        // The inherited views come first and the Nextcloud-specific ones are
                        // appended to the same collection. The base method is reached only while
                        // the cache is empty, so it runs once per instance unless a build throws.
                        var views =   // inherit.
                            base.GetViews(owner, 
                                          executionOptions, 
                                          sqlExecutionStep);
                        
                        // Groups Manager

                        views.Add(owner,
                                  executionOptions,
                                  sqlExecutionStep,
                                  catalog,
                                  ViewsResource,
                                  "GroupMembers",
                                  false, 
                                  string.Format(@"select p.group_id, d.*
from Nextcloud.Nextcloud.Groups() p
join Nextcloud.Nextcloud.GroupMembersByGroupId(p.group_id) d"), 
                                  "{res:fenladex_nextcloud_group_members_view}"); 

                        // Lists Spreed rooms through Spreed.Spreed.Rooms with fixed literal
                        // arguments. RoomParticipants and ChatMessages call Rooms with the same
                        // arguments, so they cover the same set of rooms.
                        views.Add(owner,
                                  executionOptions,
                                  sqlExecutionStep,
                                  catalog,
                                  ViewsResource,
                                  "Rooms",
                                  false, 
                                  string.Format(@"select *
from Spreed.Spreed.Rooms('v4', 0, false, 0, true)"),
                                  "{res:fenladex_nextcloud_rooms_view}"); 

                        // Runs ParticipantsByToken once per room returned by Rooms and puts the
                        // room token in front of each participant row. Its cost grows with the
                        // number of rooms.
                        views.Add(owner,
                                  executionOptions,
                                  sqlExecutionStep,
                                  catalog,
                                  ViewsResource,
                                  "RoomParticipants",
                                  false, 
                                  string.Format(@"select r.token, p.*
from Spreed.Spreed.Rooms('v4', 0, false, 0, true) r
join Spreed.Spreed.ParticipantsByToken('v4', r.token, false, '') p"),
                                  "{res:fenladex_nextcloud_room_participants_view}"); 

                        // Like RoomParticipants, but fetches chat messages per room token with
                        // ChatMessagesByToken. The arguments are fixed literals, so each room's
                        // result is bounded by the same values for every caller.
                        views.Add(owner,
                                  executionOptions,
                                  sqlExecutionStep,
                                  catalog,
                                  ViewsResource,
                                  "ChatMessages",
                                  false, 
                                  string.Format(
@"select r.token, c.*
from Spreed.Spreed.Rooms('v4', 0, false, 0, true) r
join Spreed.Spreed.ChatMessagesByToken('v1', r.token, 0, 200, 0, 0, 0, 0, 0, 0, 0, 0) c"),
                                  "{res:fenladex_nextcloud_chat_messages_view}"); 

                        // File Management

                        views.Add(owner,
                                  executionOptions,
                                  sqlExecutionStep,
                                  catalog,
                                  ViewsResource,
                                  "Files",
                                  false, 
                                  string.Format(@"select *
from Nextcloud.Nextcloud.FilesByPath('/')"),
                                  "{res:fenladex_nextcloud_files_view}"); 


                        // The field is assigned only after every Add has succeeded. If a build
                        // throws, the cache stays null and the next call starts the build again.
                        predefinedQueries = views;
                    }
                }
            }

            // Callers receive the shared cached collection itself rather than a copy, so changes
            // they make to it affect later calls on this instance.
            return predefinedQueries;
        }
    }
}
