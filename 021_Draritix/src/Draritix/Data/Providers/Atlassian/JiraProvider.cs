using System;
using Draritix.Data;
using Draritix.Data.Providers;
using Draritix.Basics;

namespace Draritix.Data.Providers.Atlassian
{
    /// <summary>
    /// Data provider for Jira by Atlassian.
    /// </summary>
    public partial class JiraProvider : AtlassianBaseProvider
    {
        private PredefinedQueryDefinitions _predefinedQueryDefinitions;
        private readonly object _instanceLock = new object();

        /// <summary>
        /// Catalog name for JIRA.
        /// </summary>
        private const string PCatalog = "JIRA";

        /// <summary>
        /// Schema for native administrator metadata tables.
        /// </summary>
        private const string SchemaCore = "Core";
        /// <summary>
        /// Schema for views per project.
        /// </summary>
        private const string SchemaProjects = "Projects";
        /// <summary>
        /// Schema for common virtual tables.
        /// </summary>
        private const string SchemaViews = "Views";
        /// <summary>
        /// Schema for labels.
        /// </summary>
        private const string SchemaLabels = "Labels";
        /// <summary>
        /// Schema for roles.
        /// </summary>
        private const string SchemaRoles = "Roles";
        /// <summary>
        /// Schema for screens.
        /// </summary>
        private const string SchemaScreens = "Screens";
        /// <summary>
        /// Schema for users.
        /// </summary>
        private const string SchemaUsers = "Users";
        /// <summary>
        /// Schema for workflows.
        /// </summary>
        private const string SchemaWorkflows = "Workflows";
        /// <summary>
        /// Schema for workflow statuses.
        /// </summary>
        private const string SchemaWorkflowStatuses = "WorkflowStatuses";
        /// <summary>
        /// Schema for workflow status categories.
        /// </summary>
        private const string SchemaWorkflowStatusCategories = "WorkflowStatusCategories";
        /// <summary>
        /// Schema for workflow schemes.
        /// </summary>
        private const string SchemaWorkflowSchemes = "WorkflowSchemes";
        /// <summary>
        /// Schema for application webhooks.
        /// </summary>
        private const string SchemaAppWebhooks = "AppWebhooks";
        /// <summary>
        /// Schema for screen schemes.
        /// </summary>
        private const string SchemaScreenSchemes = "ScreenSchemes";

        /// <summary>
        /// Schema for time tracking provider selected when TAS is installed.
        /// </summary>
        private const string SchemaTimeTrackingProviderSelected = "TimeTrackingProviderSelected";
        /// <summary>
        /// Schema for time tracking providers when TAS is installed.
        /// </summary>
        private const string SchemaTimeTrackingProviders = "TimeTrackingProviders";
        /// <summary>
        /// Schema for time tracking settings when TAS is installed.
        /// </summary>
        private const string SchemaTimeTrackingSettings = "TimeTrackingSettings";
        /// <summary>
        /// Schema for server information.
        /// </summary>
        private const string SchemaServerInformation = "ServerInformation";
        /// <summary>
        /// Schema for a user (without key since those are deprecated).
        /// </summary>
        private const string SchemaUserByAccountId = "UserByAccountId";
        /// <summary>
        /// Schema for project statuses.
        /// </summary>
        private const string SchemaProjectStatusesByIdOrKey = "ProjectStatusesByIdOrKey";

        /// <summary>
        /// Schema for project components.
        /// </summary>
        private const string SchemaProjectComponentsByIdOrKey = "ProjectComponentsByIdOrKey";

        /// <summary>
        /// Schema for project versions.
        /// </summary>
        private const string SchemaProjectVersionsByIdOrKey = "ProjectVersionsByIdOrKey";

        /// <summary>
        /// Schema for project roles.
        /// </summary>
        private const string SchemaProjectRolesByIdOrKey = "ProjectRolesByIdOrKey";

        /// <summary>
        /// Schema for project issue types.
        /// </summary>
        private const string SchemaProjectIssueTypeHierarchiesById = "ProjectIssueTypeHierarchiesById";

        /// <summary>
        /// Schema for project categories.
        /// </summary>
        private const string SchemaProjectCategories= "ProjectCategories";

        /// <summary>
        /// Schema for project types.
        /// </summary>
        private const string SchemaProjectTypes = "ProjectTypes";

        /// <summary>
        /// Schema for my locale.
        /// </summary>
        private const string SchemaMyLocale = "MyLocale";
        /// <summary>
        /// Schema for myself.
        /// </summary>
        private const string SchemaMySelf = "MySelf";


        /// <summary>
        /// Schema for permissions.
        /// </summary>
        private const string SchemaPermissions = "Permissions";
        /// <summary>
        /// Schema for permission schemes.
        /// </summary>
        private const string SchemaPermissionSchemes = "PermissionSchemes";
        /// <summary>
        /// Schema for permission scheme grants.
        /// </summary>
        private const string SchemaPermissionSchemeGrants = "PermissionSchemeGrants";

        /// <summary>
        /// Schema for project keys.
        /// </summary>
        private const string SchemaProjectKeys = "ProjectKeys";
        /// <summary>
        /// Schema for issue types.
        /// </summary>
        private const string SchemaProjectIssueTypes = "ProjectIssueTypes";
        /// <summary>
        /// Schema for project issue type fields.
        /// </summary>
        private const string SchemaProjectIssueTypeFields = "ProjectIssueTypeFields";
        /// <summary>
        /// Schema for project issue type fields.
        /// </summary>
        private const string SchemaProjectIssueTypeFieldDefaultValues = "ProjectIssueTypeFieldDefaultValues";
        /// <summary>
        /// Schema for issues.
        /// </summary>
        private const string SchemaIssueByIdOrKey = "IssueByIdOrKey";
        /// <summary>
        /// Schema for change log for an issue.
        /// </summary>
        private const string SchemaIssueChangeLogItemsByIdOrKey = "IssueChangeLogItemsByIdOrKey";
        /// <summary>
        /// Schema for transitions possible for an issue.
        /// </summary>
        private const string SchemaIssueTransitionsByIdOrKey = "IssueTransitionsByIdOrKey";
        /// <summary>
        /// Schema for dashboards.
        /// </summary>
        private const string SchemaDashboards = "Dashboards";
        /// <summary>
        /// Schema for dashboard share permissions.
        /// </summary>
        private const string SchemaDashboardSharePermissions = "DashboardSharePermissions";

        /// <summary>
        /// Schema for filters.
        /// </summary>
        private const string SchemaFilters = "Filters";
        /// <summary>
        /// Schema for filter share permissions.
        /// </summary>
        private const string SchemaFilterSharePermissions = "FilterSharePermissions";
        /// <summary>
        /// Schema for filter subscriptions.
        /// </summary>
        private const string SchemaFilterSubscriptions = "FilterSubscriptions";



        /// <summary>
        /// Schema for application roles.
        /// </summary>
        private const string SchemaApplicationRoles = "ApplicationRoles";
        /// <summary>
        /// Schema for audit records.
        /// </summary>
        private const string SchemaAuditRecords = "AuditRecords";
        /// <summary>
        /// Schema for global settings.
        /// </summary>
        private const string SchemaGlobalSettings = "GlobalSettings";
        /// <summary>
        /// Schema for advanced application settings.
        /// </summary>
        private const string SchemaApplicationAdvancedSettings = "ApplicationAdvancedSettings";
        /// <summary>
        /// Schema for application properties.
        /// </summary>
        private const string SchemaApplicationProperties = "ApplicationProperties";
        /// <summary>
        /// Schema for JQL visible field names.
        /// </summary>
        private const string SchemaJqlVisibleFieldNames = "JqlVisibleFieldNames";
        /// <summary>
        /// Schema for JQL visible function names.
        /// </summary>
        private const string SchemaJqlVisibleFunctionNames = "JqlVisibleFunctionNames";
        /// <summary>
        /// Schema for JQL reserved words.
        /// </summary>
        private const string SchemaJqlReservedWords = "JqlReservedWords";
        /// <summary>
        /// Schema for application role groups.
        /// </summary>
        private const string SchemaApplicationRoleGroups = "ApplicationRoleGroups";
        /// <summary>
        /// Schema for groups.
        /// </summary>
        private const string SchemaGroups = "Groups";
        /// <summary>
        /// Schema for group labels.
        /// </summary>
        private const string SchemaGroupLabels = "GroupLabels";

        /// <summary>
        /// Schema for default share scope.
        /// </summary>
        private const string SchemaDefaultShareScope = "DefaultShareScope";
        /// <summary>
        /// Schema for application role default groups.
        /// </summary>
        private const string SchemaApplicationRoleDefaultGroups = "ApplicationRoleDefaultGroups";
        /// <summary>
        /// Schema for attachment metadata.
        /// </summary>
        private const string SchemaAttachmentMetadataById = "AttachmentMetadataById";
        /// <summary>
        /// Schema for attachment settings.
        /// </summary>
        private const string SchemaAttachmentSettings = "AttachmentSettings";
        /// <summary>
        /// Schema for issue comments.
        /// </summary>
        private const string SchemaIssueCommentsByIdOrKey = "IssueCommentsByIdOrKey";
        /// <summary>
        /// Schema for fields.
        /// </summary>
        private const string SchemaFields = "Fields";
        /// <summary>
        /// Schema for issue links.
        /// </summary>
        private const string SchemaIssueLinkById = "IssueLinkById";
        /// <summary>
        /// Schema for issue link types.
        /// </summary>
        private const string SchemaIssueLinkTypes = "IssueLinkTypes";
        /// <summary>
        /// Schema for field settings.
        /// </summary>
        private const string SchemaFieldSettings = "FieldSettings";
        /// <summary>
        /// Schema for notification schemes.
        /// </summary>
        private const string SchemaNotificationSchemes = "NotificationSchemes";
        /// <summary>
        /// Schema for notification scheme events.
        /// </summary>
        private const string SchemaNotificationSchemeEvents = "NotificationSchemeEvents";
        /// <summary>
        /// Schema for notification scheme event notifications.
        /// </summary>
        private const string SchemaNotificationSchemeEventNotifications = "NotificationSchemeEventNotifications";
        /// <summary>
        /// Schema for priorities.
        /// </summary>
        private const string SchemaPriorities = "Priorities";
        /// <summary>
        /// Schema for resolutions.
        /// </summary>
        private const string SchemaResolutions = "Resolutions";
        /// <summary>
        /// Schema for remote links.
        /// </summary>
        private const string SchemaIssueRemoteLinksByIdOrKey = "IssueRemoteLinksByIdOrKey";
        /// <summary>
        /// Schema for searching issues.
        /// </summary>
        private const string SchemaIssuesByProjectKey = "IssuesByProjectKey";
        /// <summary>
        /// Schema for issues based on a JQL query.
        /// </summary>
        private const string SchemaIssuesByJql = "IssuesByJql";
        /// <summary>
        /// Schema for issue types.
        /// </summary>
        private const string SchemaIssueTypes = "IssueTypes";
        /// <summary>
        /// Schema for votes on an issue.
        /// </summary>
        private const string SchemaIssueVotesByIdOrKey = "IssueVotesByIdOrKey";
        /// <summary>
        /// Schema for watchers on an issue.
        /// </summary>
        private const string SchemaIssueWatchersByIdOrKey = "IssueWatchersByIdOrKey";
        /// <summary>
        /// Schema for worklogs.
        /// </summary>
        private const string SchemaIssueWorklogsByIdOrKey = "IssueWorklogsByIdOrKey";
        /// <summary>
        /// Schema for favourite filters.
        /// </summary>
        private const string SchemaFavouriteFilters = "FavouriteFilters";
        /// <summary>
        /// Schema for favourite filter share permissions.
        /// </summary>
        private const string SchemaFavouriteFilterSharePermissions = "FavouriteFilterSharePermissions";
        /// <summary>
        /// Schema for favourite filter subscriptions.
        /// </summary>
        private const string SchemaFavouriteFilterSubscriptions = "FavouriteFilterSubscriptions";
        /// <summary>
        /// Schema for my filters.
        /// </summary>
        private const string SchemaMyFilters = "MyFilters";
        /// <summary>
        /// Schema for my filter share permissions.
        /// </summary>
        private const string SchemaMyFilterSharePermissions = "MyFilterSharePermissions";
        /// <summary>
        /// Schema for my filter subscriptions.
        /// </summary>
        private const string SchemaMyFilterSubscriptions = "MyFilterSubscriptions";
        /// <summary>
        /// Schema for audit record changed values.
        /// </summary>
        private const string SchemaAuditRecordChangedValues = "AuditRecordChangedValues";
        /// <summary>
        /// Schema for audit record associated items.
        /// </summary>
        private const string SchemaAuditRecordAssociatedItems = "AuditRecordAssociatedItems";


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="owner">Owner of a possible statement execution.</param>
        /// <param name="executionOptions">Statement execution options.</param>
        public JiraProvider(GlobalState owner, ExecutionOptions executionOptions) : base(owner, executionOptions)
        {
        }

        /// <summary>
        /// Catalog to use for retrieving information about the native object hierarchy.
        /// </summary>
        protected override string MainCatalog
        {
            // The native object hierarchy is read from this fixed catalog name, not from PCatalog.
            get
            {
                return "def";
            }
        }

        /// <summary>
        /// Joins a child segment onto a field path with FieldPathSeparator. An empty segment
        /// returns the path unchanged, and an empty path returns the segment alone, so no leading
        /// or doubled separator is produced. For example, with path "a" and segment "b" the result
        /// is "a", then FieldPathSeparator, then "b".
        /// </summary>
        private string AddPath(string path, string toAdd)
        {
            if (String.IsNullOrEmpty(toAdd))
            {
                return path;
            }

            if (String.IsNullOrEmpty(path))
            {
                return toAdd;
            }

            return path + FieldPathSeparator + toAdd;
        }

        /// <summary>
        /// Same joining rule as AddPath, but uses ArraySeparator to step into the elements of an
        /// array. Array paths and field paths stay separate strings, so each must be extended with
        /// its own helper.
        /// </summary>
        private string InAddPath(string path, string toInAdd)
        {
            if (String.IsNullOrEmpty(toInAdd))
            {
                return path;
            }

            if (String.IsNullOrEmpty(path))
            {
                return toInAdd;
            }

            return path + ArraySeparator + toInAdd;
        }

        /// <summary>
        /// Registers one field and derives two paths from the same inputs. The label path always
        /// uses FieldPathSeparator below parentPath. The path passed to AddField uses
        /// ArraySeparator below either dependsOnField or parentPath. A null defaultValue falls back
        /// to path for the label only; the stored path never uses defaultValue.
        /// </summary>
        private void AddFieldX(GlobalState  owner, ExecutionOptions executionOptions,
            DataContainerMetadata result,
            string containerName,
            string columnName,
            string shortName,
            string path,
            string type,
            bool writeBackSupported,
            string parentPath,
            string description,
            string defaultValue,
            string dependsOnField,
            DataFormat? dataFormat = null
            )
        {
            // A non-null defaultValue replaces path in the label, including an empty string,
            // because only null is tested here.
            String pathToUse = defaultValue;

            if (defaultValue == null)
            {
                pathToUse = path;
            }

            String labelPath;

            // With no parent, the label is the bare path, so top-level fields carry no leading
            // separator.
            if (String.IsNullOrEmpty(parentPath))
            {
                labelPath = pathToUse;
            }
            else
            {
                // For example, parentPath "p" and path "x" give "p", FieldPathSeparator, "x" as
                // the label.
                labelPath = parentPath + FieldPathSeparator + pathToUse;
            }

            String pathToAdd;

            // When a dependsOnField is given, it takes precedence over parentPath as the prefix of
            // the stored path, and the NoInFieldPrefix check below is skipped entirely.
            if (!String.IsNullOrEmpty(dependsOnField))
            {
                pathToAdd = dependsOnField + ArraySeparator + path;
            }
            else
            {
                // A parent marked with NoInFieldPrefix cannot be stepped into with ArraySeparator,
                // so registration fails here rather than storing a path that cannot be resolved.
                // This applies only when no dependsOnField is supplied.
                if (!String.IsNullOrEmpty(parentPath) && parentPath.StartsWith(NoInFieldPrefix))
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "",
                        "",
                        null,
                        null,
                        null,
                        null,
                        false,
                        null,
                        false,
                        null);
                }

                if (String.IsNullOrEmpty(parentPath))
                {
                    pathToAdd = path;
                }
                else
                {
                    // For example, parentPath "p" and path "x" give "p", ArraySeparator, "x". This
                    // is the same parent as in the label, but with the array separator.
                    pathToAdd = parentPath + ArraySeparator + path;
                }
            }

            // All optional AddField settings are left null or false here. Only the stored path,
            // label path, data format and description vary per field.
            AddField(
                owner,
                executionOptions,
                null,
                result,
                containerName,
                columnName,
                shortName,
                pathToAdd,
                type,
                writeBackSupported,
                null,
                null,
                null,
                labelPath,
                dataFormat,
                null,
                null,
                null,
                true,
                null,
                description,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                false);
        }

        /// <summary>
        /// Registers a single field below the given parents. parentArrayPath is passed as
        /// dependsOnField, so when it is non-empty it prefixes the stored path and bypasses the
        /// NoInFieldPrefix check on parentPath.
        /// </summary>
        private void AddNestedSingleField(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata result, string containerName, string columnName, string shortName, string parentPath, string parentArrayPath)
        {
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
        }

        /// <summary>
        /// Registers four fields under the same parent pair. The parentArrayPath passes through as
        /// dependsOnField, as in AddNestedSingleField.
        /// </summary>
        private void AddNestedReferenceFields(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata result, string containerName, string columnName, string shortName, string parentPath, string parentArrayPath)
        {
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
        }

        /// <summary>
        /// Registers four fields under the same parent pair. Each call takes the same path-building
        /// branch, decided by whether parentArrayPath is empty.
        /// </summary>
        private void AddNestedIdentifiedFields(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata result, string containerName, string columnName, string shortName, string parentPath, string parentArrayPath)
        {
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
        }

        /// <summary>
        /// Registers two fields under the same parent pair. AddNestedCompositeFields reuses it for
        /// its nested group.
        /// </summary>
        private void AddNestedPairFields(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata result, string containerName, string columnName, string shortName, string parentPath, string parentArrayPath)
        {
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
        }

        /// <summary>
        /// Registers three fields and then a nested pair group. The nested group's parents are
        /// built with AddPath and InAddPath so that label and array paths grow in step.
        /// </summary>
        private void AddNestedCompositeFields(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata result, string containerName, string columnName, string shortName, string parentPath, string parentArrayPath)
        {
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);

            // AddPath and InAddPath return their first argument unchanged when the segment is
            // empty. With the segments given, the pair group therefore receives the same
            // parentPath and parentArrayPath as the caller.
            AddNestedPairFields(owner, executionOptions, result, containerName, columnName, shortName, AddPath(parentPath, ""), InAddPath(parentArrayPath, ""));
        }

        /// <summary>
        /// Registers nine fields under the same parent pair. An empty parentArrayPath together with
        /// a parentPath starting with NoInFieldPrefix makes the first call throw, so no field of
        /// the group is added.
        /// </summary>
        private void AddNestedDetailFields(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata result, string containerName, string columnName, string shortName, string parentPath, string parentArrayPath)
        {
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
        }

        /// <summary>
        /// Registers thirteen fields under the same parent pair. If one call throws, the fields
        /// added before it remain in result, because there is no rollback.
        /// </summary>
        private void AddNestedExtendedFields(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata result, string containerName, string columnName, string shortName, string parentPath, string parentArrayPath)
        {
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
            AddFieldX(owner, executionOptions, result, containerName, columnName, shortName, "", "", true, parentPath, "", null, parentArrayPath);
        }
    }
}
