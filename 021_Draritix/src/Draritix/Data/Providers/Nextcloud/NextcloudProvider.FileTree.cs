/*
 * Builds file-tree items for the Nextcloud provider from rows of the "Nextcloud.FilesByPath"
 * table, and holds a fixed table of throughput figures per table. FindItemByPath gets the rows for
 * a path through FetchFilesByPath and picks the one whose path column matches by PathMatches. It
 * then maps that row with CreateTreeItem, which reads columns by position in the order set by
 * FilesByPathColumns. AddExtraProperty gathers extra lines into one property entry on the item.
 * CombinePath builds the slash-joined ids that PathMatches compares. The throughput table is
 * separate static data.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Xml.Serialization;

using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Swagger.Http;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Nextcloud;

public partial class NextcloudProvider : SwaggerHttpProvider, IFileManagementProvider {
    /// <summary>
    /// File tree source for the Nextcloud provider.
    /// </summary>
    private sealed partial class NextcloudFileTree : FileTreeSource {
        /// <summary>
        /// The order here is a contract: CreateTreeItem and FindItemByPath read rows by index (0
        /// path, 1 is_folder, 2 last_modified, 3 size_bytes, 4 etag, 5 file_id, 6 content_type, 7
        /// owner_id, 8 permissions, 9 has_preview), so reordering or inserting a column silently
        /// shifts every mapped field.
        /// </summary>
        private static readonly string[] FilesByPathColumns = [
            "path",
            "is_folder",
            "last_modified",
            "size_bytes",
            "etag",
            "file_id",
            "content_type",
            "owner_id",
            "permissions",
            "has_preview"
        ];

        /// <summary>
        /// Returns the raw rows for one path, each laid out as FilesByPathColumns, with a single
        /// equality filter on the path column.
        /// </summary>
        private List<object[]> FetchFilesByPath(GlobalState state, ExecutionOptions options, string platformPath) {
            // An empty in-container path means the root, so the filter is sent as "/" instead of
            // an empty string.
            var path = platformPath.Length == 0 ? "/" : platformPath;

            (string, object)[] filter = [("path", path)];

            // The filter is the only query input set here; the other arguments are passed as fixed
            // values.
            return Fetch(
                state,
                options,
                "Nextcloud.FilesByPath",
                FilesByPathColumns,
                null,
                filter,
                null,
                true,
                null);
        }

        /// <summary>
        /// Fetches by path and returns the item for the exact matching row; notFoundSuffix is only
        /// handed to NotFoundAfterChange when no row matches.
        /// </summary>
        private FileTreeItem? FindItemByPath(
            GlobalState state,
            ExecutionOptions options,
            string platformPath,
            string notFoundSuffix) {

            // The result may hold more than one row, so the matching row is chosen below, not
            // simply taken first.
            var rows = this.FetchFilesByPath(state, options, platformPath);

            // Takes the first row whose path column matches; if none does, the exception built by
            // NotFoundAfterChange is thrown, so the method returns null only if CreateTreeItem
            // would.
            var fresh = rows
                .FirstOrDefault(r =>
                    PathMatches(ToText(r[0]), platformPath))
                ?? throw NotFoundAfterChange(state, options, notFoundSuffix);

            // The requested platformPath, not the path text from the row, becomes the item's name
            // and Id, keeping ids in the caller's form (for example without a leading slash).
            return CreateTreeItem(fresh, platformPath);
        }

        /// <summary>
        /// Maps a Nextcloud file row to a file-tree item.
        /// </summary>
        /// <param name="row">A fetched files row.</param>
        /// <param name="platformPath">The in-container path.</param>
        /// <returns>The file-tree item of the row.</returns>
        private static FileTreeItem CreateTreeItem(object[] row, string platformPath) {
            // Folder detection accepts both a boolean and parsable text, so the same rule drives
            // the name, kind label, size and the extra properties below.
            var isFolder = IsFolderRow(row);
            // The name is the text after the last '/': "docs/a.txt" gives "a.txt"; with no slash
            // LastIndexOf returns -1, so +1 gives 0 and the whole path is the name, and an empty
            // path gives an empty name.
            var item = new FileTreeItem(
                platformPath.Substring(platformPath.LastIndexOf('/') + 1),
                isFolder,
                isFolder ? "Folder" : "File") {
                // Id is the path, Tag carries file_id and Version the etag; folders always report
                // size 0 whatever size_bytes holds.
                Id = platformPath,
                Tag = ToText(row[5]),
                Size = isFolder ? 0L : ToSize(row[3]),
                ModifiedUtc = ToUtc(row[2]),
                Version = ToText(row[4])
            };

            // Only files get MIME type, owner and extra properties; folders keep just the base
            // fields.
            if (!isFolder) {
                item
                    .Set("System.MIMEType", ToText(row[6]))
                    .Set("System.FileOwner", ToText(row[7]));

                // Empty or whitespace values are dropped inside AddExtraProperty, so a file can
                // end with no extra entry at all.
                AddExtraProperty(item, "Permissions", ToText(row[8]));
                // A boolean flag becomes "yes" or "no"; any other value, such as text, is passed
                // through as text.
                AddExtraProperty(item, "Has preview", row[9] is bool preview ? (preview ? "yes" : "no") : ToText(row[9]));
            }

            return item;
        }

        /// <summary>
        /// Appends one formatted line to the single "Draritix.Drive.Extra" entry, so several calls
        /// build a newline-separated list in call order.
        /// </summary>
        private static void AddExtraProperty(FileTreeItem item, string name, string? value) {
            // Null, empty or whitespace values add nothing and leave any earlier lines untouched.
            if (!string.IsNullOrWhiteSpace(value)) {
                // When no entry exists yet, existing stays null and the first line is written
                // without a leading newline.
                item.Properties.TryGetValue("Draritix.Drive.Extra", out var existing);

                // With Permissions then Has preview both set, the entry becomes the Permissions
                // line, a "\n", then the Has preview line.
                item.Properties["Draritix.Drive.Extra"] = (existing == null ? string.Empty : existing + "\n") + DocumentProperties.ExtraLine(name, value);
            }
        }

        /// <summary>
        /// Determines whether a fetched row is a folder; the flag may be a boolean or text.
        /// </summary>
        /// <param name="row">The fetched row.</param>
        private static bool IsFolderRow(object[] row) =>
            row[1] is bool b
                ? b
                : row[1] is string s && bool.TryParse(s, out var parsed) && parsed;

        /// <summary>
        /// A null row path never matches. An empty target (the root) matches only a row path of
        /// exactly "."; otherwise both sides are compared ordinally after trimming slashes, so
        /// "/docs/a.txt/" matches "docs/a.txt" but case differences do not match.
        /// </summary>
        private static bool PathMatches(string? path, string other) =>
            path != null && (other.Length == 0 ? path == "." : string.Equals(path.Trim('/'), other.Trim('/'), StringComparison.Ordinal));

        /// <summary>
        /// Joins a folder with an item name.
        /// </summary>
        /// <param name="parent">The parent folder (or root).</param>
        /// <param name="name">The item name.</param>
        private static string CombinePath(FileTreeNode? parent, string name) =>
            string.IsNullOrEmpty(parent?.Id) ? name : parent!.Id + "/" + name;

    }

    /// <summary>
    /// Static throughput figures per table.
    /// </summary>
    private static class StaticThroughputDefaults {

        /// <summary>
        /// Each line holds a table name followed by four tab-separated fields, the same count as
        /// the values of the StaticThroughputFigures passed first; many fields are empty, and every
        /// line ends with a newline.
        /// </summary>
        internal static readonly StaticThroughputTable ThroughputTable = new(
            new StaticThroughputFigures(305, 18900, null, null),
            "Deck.Deck.Cards\t307.0\t883\t\t\n"
            + "Deck.Deck.Labels\t311.0\t871\t\t\n"
            + "Deck.Deck.Stacks\t309.0\t702\t\t\n"
            + "FilesSharing.FilesSharing.DeletedShares\t312.0\t\t\t\n"
            + "FilesSharing.FilesSharing.InheritedShares\t328.0\t\t\t\n"
            + "FilesSharing.FilesSharing.InheritedSharesByPath\t340.0\t\t\t\n"
            + "FilesSharing.FilesSharing.PendingRemoteShares\t315.0\t\t\t\n"
            + "FilesSharing.FilesSharing.PendingShares\t306.0\t\t\t\n"
            + "FilesSharing.FilesSharing.RemoteShares\t312.0\t\t\t\n"
            + "FilesSharing.FilesSharing.ShareById\t327.0\t367\t\t\n"
            + "FilesSharing.FilesSharing.SharesById\t326.0\t368\t\t\n"
            + "Nextcloud.Nextcloud.Activities\t\t16300\t\t\n"
            + "Nextcloud.Nextcloud.ActivitiesByFilter\t\t17200\t\t\n"
            + "Nextcloud.Nextcloud.ActivityFilters\t\t2480\t\t\n"
            + "Nextcloud.Nextcloud.FileContents\t355.0\t\t\t\n"
            + "Nextcloud.Nextcloud.FilesByPath\t\t3450\t\t\n"
            + "Nextcloud.Nextcloud.Groups\t315.0\t536\t\t\n"
            + "Nextcloud.Nextcloud.Notifications\t307.0\t462\t\t\n"
            + "Nextcloud.Nextcloud.RecommendedShareeEmails\t311.0\t\t\t\n"
            + "Nextcloud.Nextcloud.RecommendedShareeGroups\t313.0\t\t\t\n"
            + "Nextcloud.Nextcloud.RecommendedShareeRemoteGroups\t313.0\t\t\t\n"
            + "Nextcloud.Nextcloud.RecommendedShareeRemotes\t306.0\t\t\t\n"
            + "Nextcloud.Nextcloud.RecommendedShareeUsers\t312.0\t\t\t\n"
            + "Nextcloud.Nextcloud.ShareeCircles\t310.0\t\t\t\n"
            + "Nextcloud.Nextcloud.ShareeEmails\t312.0\t\t\t\n"
            + "Nextcloud.Nextcloud.ShareeRemoteGroups\t308.0\t\t\t\n"
            + "Nextcloud.Nextcloud.ShareeRemotes\t316.0\t\t\t\n"
            + "Nextcloud.Nextcloud.ShareeRooms\t313.0\t\t\t\n"
            + "Nextcloud.Nextcloud.Shares\t311.0\t635\t\t\n"
            + "Nextcloud.Nextcloud.UserGroups\t312.0\t535\t\t\n"
            + "Nextcloud.Nextcloud.Users\t307.0\t369\t\t\n"
            + "Notes.Notes.Notes\t342.0\t\t\t\n"
            + "ProvisioningApi.ProvisioningApi.AppById\t308.0\t348\t\t\n"
            + "ProvisioningApi.ProvisioningApi.AppConfigurationKeysByApp\t\t2170\t\t\n"
            + "ProvisioningApi.ProvisioningApi.Apps\t\t15700\t\t\n"
            + "ProvisioningApi.ProvisioningApi.AppsById\t316.0\t356\t\t\n"
            + "ProvisioningApi.ProvisioningApi.ConfigurableApps\t\t19500\t\t\n"
            + "ProvisioningApi.ProvisioningApi.CurrentUser\t314.0\t348\t\t\n"
            + "ProvisioningApi.ProvisioningApi.CurrentUsers\t318.0\t362\t\t\n"
            + "ProvisioningApi.ProvisioningApi.DisabledUsers\t309.0\t356\t\t\n"
            + "ProvisioningApi.ProvisioningApi.EditableUserFields\t\t5330\t\t\n"
            + "ProvisioningApi.ProvisioningApi.EditableUserFieldsByUserId\t\t5350\t\t\n"
            + "ProvisioningApi.ProvisioningApi.EnabledAppsOfCurrentUser\t\t18900\t\t\n"
            + "ProvisioningApi.ProvisioningApi.GroupSubAdminsByGroupId\t327.0\t367\t\t\n"
            + "ProvisioningApi.ProvisioningApi.RecentlyLoggedOnUsers\t311.0\t349\t\t\n"
            + "ProvisioningApi.ProvisioningApi.UserById\t310.0\t362\t\t\n"
            + "ProvisioningApi.ProvisioningApi.UserGroupIdsByUserId\t308.0\t344\t\t\n"
            + "ProvisioningApi.ProvisioningApi.UserGroupsByUserId\t310.0\t360\t\t\n"
            + "ProvisioningApi.ProvisioningApi.UserSubAdminGroupIdsByUserId\t312.0\t\t\t\n"
            + "ProvisioningApi.ProvisioningApi.UsersById\t317.0\t346\t\t\n"
            + "Spreed.Spreed.AdminListBots\t319.0\t\t\t\n"
            + "Spreed.Spreed.Bans\t327.0\t367\t\t\n"
            + "Spreed.Spreed.BansByToken\t329.0\t365\t\t\n"
            + "Spreed.Spreed.Bots\t313.0\t\t\t\n"
            + "Spreed.Spreed.BotsByToken\t314.0\t\t\t\n"
            + "Spreed.Spreed.BreakoutRoomParticipants\t349.0\t1030\t\t\n"
            + "Spreed.Spreed.BreakoutRoomParticipantsByToken\t336.0\t1070\t\t\n"
            + "Spreed.Spreed.BreakoutRooms\t348.0\t690\t\t\n"
            + "Spreed.Spreed.BreakoutRoomsByToken\t336.0\t714\t\t\n"
            + "Spreed.Spreed.ChatMessages\t314.0\t1370\t\t\n"
            + "Spreed.Spreed.ChatMessagesByToken\t319.0\t1380\t\t\n"
            + "Spreed.Spreed.DashboardEvents\t328.0\t\t\t\n"
            + "Spreed.Spreed.ListedRooms\t186.0\t601\t\t\n"
            + "Spreed.Spreed.Mentions\t317.0\t349\t\t\n"
            + "Spreed.Spreed.MentionsByToken\t319.0\t351\t\t\n"
            + "Spreed.Spreed.MessageContext\t\t3450\t\t\n"
            + "Spreed.Spreed.MessageContextsByToken\t\t3510\t\t\n"
            + "Spreed.Spreed.Participants\t310.0\t330\t\t\n"
            + "Spreed.Spreed.ParticipantsByToken\t316.0\t351\t\t\n"
            + "Spreed.Spreed.PeersForCallsByToken\t318.0\t\t\t\n"
            + "Spreed.Spreed.PollDrafts\t332.0\t361\t\t\n"
            + "Spreed.Spreed.PollDraftsByToken\t328.0\t366\t\t\n"
            + "Spreed.Spreed.RecentActiveThreads\t309.0\t\t\t\n"
            + "Spreed.Spreed.RecentActiveThreadsByToken\t318.0\t\t\t\n"
            + "Spreed.Spreed.RoomAvatarsByToken\t361.0\t\t\t\n"
            + "Spreed.Spreed.Rooms\t312.0\t1020\t\t\n"
            + "Spreed.Spreed.ScheduledMessages\t334.0\t359\t\t\n"
            + "Spreed.Spreed.ScheduledMessagesByToken\t337.0\t356\t\t\n"
            + "Spreed.Spreed.Shares\t316.0\t\t\t\n"
            + "Spreed.Spreed.SubscribedThreads\t318.0\t334\t\t\n"
            + "Spreed.Spreed.UpcomingReminders\t315.0\t348\t\t\n"
            + "Tables.Tables.TableById\t311.0\t357\t\t\n"
            + "Tables.Tables.TableColumns\t315.0\t1410\t\t\n"
            + "Tables.Tables.TableColumnsByTableId\t315.0\t1460\t\t\n"
            + "Tables.Tables.TableRowValues\t\t5060\t\t\n"
            + "Tables.Tables.TableRows\t\t2460\t\t\n"
            + "Tables.Tables.TableRowsByTableId\t\t2490\t\t\n"
            + "Tables.Tables.TableShares\t317.0\t359\t\t\n"
            + "Tables.Tables.TableSharesByTableId\t312.0\t366\t\t\n"
            + "Tables.Tables.Tables\t317.0\t336\t\t\n"
            + "Tables.Tables.TablesById\t315.0\t365\t\t\n"
            + "Tables.Tables.Views\t315.0\t364\t\t\n"
            + "Tables.Tables.ViewsByTableId\t319.0\t354\t\t\n"
            + "UserStatus.UserStatus.CurrentUserStatus\t309.0\t344\t\t\n"
            + "UserStatus.UserStatus.CurrentUserStatuses\t324.0\t351\t\t\n"
            + "UserStatus.UserStatus.PredefinedUserStatuses\t\t2130\t\t\n"
            + "UserStatus.UserStatus.UserStatusByUserId\t308.0\t355\t\t\n"
            + "UserStatus.UserStatus.UserStatuses\t313.0\t354\t\t\n"
            + "UserStatus.UserStatus.UserStatusesByUserId\t318.0\t352\t\t\n"
            + "WeatherStatus.WeatherStatus.Location\t311.0\t365\t\t\n"
            + "WeatherStatus.WeatherStatus.Locations\t318.0\t341\t\t\n"
            + "apps\t295.0\t\t\t\n"
            + "capabilities\t305.0\t\t\t\n");
    }
}
