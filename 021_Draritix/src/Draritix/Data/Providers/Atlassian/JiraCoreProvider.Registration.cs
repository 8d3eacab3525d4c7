/*
 * Builds the catalog of Jira containers that queries can address. It first runs the inherited
 * registrations, then adds one named container per REST resource under "/rest/api/3", and attaches
 * a set of columns to each container right after creating it. A "table" container reads a fixed
 * path. A "tablefunction" container takes values from a TableFunctionParameterList whose parameter
 * names match the braced placeholders in its path. Nested JSON arrays become their own containers
 * through an items path, and the columns of each enclosing object are added again with an
 * "::ancestor" source, so every child row also carries its parents' values. Custom fields are
 * registered last, after every built-in container exists.
 */
using Draritix.Data.Providers.OData;
using Newtonsoft.Json.Linq;


namespace Draritix.Data.Providers.Atlassian;

/// <summary>
/// .Net Core client to access Jira 8.0-.
/// https://docs.atlassian.com/software/jira/docs/api/REST/8.15.1/.
/// </summary>
public partial class JiraCoreProvider : AtlassianBaseProvider
{
    /// <summary>
    /// Threads the same owner, executionOptions, sqlExecutionStep and dataContainerMetadata into
    /// every helper, and passes connection only to the base call. The code keeps one ordering rule
    /// throughout: AddODataEntity creates a container before any column helper names it. If you
    /// move a column call above its AddODataEntity, that call will name a container that has not
    /// yet been added to dataContainerMetadata.
    /// </summary>
    protected override void RegisterDataContainerMetadata(
        Basics.GlobalState owner,
        Basics.ExecutionOptions executionOptions,
        Basics.SqlExecutionStep sqlExecutionStep,
        IConnection connection,
        DataContainerMetadata dataContainerMetadata)
    {
        // The inherited registrations run before any Jira container is added, so whatever the base
        // puts into dataContainerMetadata is already present when the calls below run.
        base.RegisterDataContainerMetadata(
            owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

        // Every container below is registered under the catalog from MainCatalog and the schema in
        // schemaName. To put a single container elsewhere, you must pass different values at that
        // one call, because these locals are shared by all of them.
        var databaseName = MainCatalog;
        // This is a single required string parameter with no default. The same list instance is
        // passed unchanged to every per-issue function below: the issue itself, its change log,
        // transitions, comments, remote links, votes, watchers and worklogs. Editing this list
        // therefore changes all of them at once. Its name must stay equal to the "{issueIdOrKey}"
        // placeholder written into those paths.
        var parametersIssueIdOrKey = new TableFunctionParameterList();
        parametersIssueIdOrKey.Add(
            owner,
            executionOptions,
            "issueIdOrKey",
            "string",
            isRequired: true,
            dflt: null,
            description: "The ID or key to be retrieved.",
            dataFormat: null,
            referencesDataContainerName: null,
            referencesParameterName: null);

        // Every path below is built by interpolating this prefix. For example,
        // $"{jiraApi}/issue/{{issueIdOrKey}}" evaluates to "/rest/api/3/issue/{issueIdOrKey}",
        // because doubled braces in a C# interpolated string produce literal braces. That keeps
        // the placeholder intact for the parameter list to fill. Changing the prefix moves every
        // endpoint at once.
        const string jiraApi = "/rest/api/3";
        // This schema name, together with databaseName, is passed to every AddODataEntity call and
        // every column helper in this method.
        const string schemaName = "Core";

        var parametersIdOrKey = new TableFunctionParameterList();
        parametersIdOrKey.Add(
            owner,
            executionOptions,
            "idOrKey",
            "string",
            isRequired: true,
            dflt: null,
            description: null,
            dataFormat: null,
            referencesDataContainerName: null,
            referencesParameterName: null);

        // Used by AttachmentMetadataById and IssueLinkById, whose paths end in "{id}". The
        // parameter name and the placeholder must match exactly for those two functions.
        var parametersId = new TableFunctionParameterList();
        parametersId.Add(
            owner,
            executionOptions,
            "id",
            "string",
            isRequired: true,
            dflt: null,
            description: null,
            dataFormat: null,
            referencesDataContainerName: null,
            referencesParameterName: null);

        // Shared by the project-level functions for statuses, role details, components and
        // versions. Each of their paths contains "{projectIdOrKey}", so renaming the parameter
        // means editing all four paths.
        var parametersProjectIdOrKey = new TableFunctionParameterList();
        parametersProjectIdOrKey.Add(
            owner,
            executionOptions,
            "projectIdOrKey",
            "string",
            isRequired: true,
            dflt: null,
            description: null,
            dataFormat: null,
            referencesDataContainerName: null,
            referencesParameterName: null);

        // Used only by ProjectIssueTypeHierarchiesById. Its path placeholder is "{projectId}", not
        // "{projectIdOrKey}", so this list cannot be swapped for parametersProjectIdOrKey.
        var parametersProjectId = new TableFunctionParameterList();
        parametersProjectId.Add(
            owner,
            executionOptions,
            "projectId",
            "string",
            isRequired: true,
            dflt: null,
            description: null,
            dataFormat: null,
            referencesDataContainerName: null,
            referencesParameterName: null);

        // Used by UserByAccountId. There the placeholder sits in the query string rather than the
        // path segments: "/rest/api/3/user?accountId={accountId}".
        var parametersAccountId = new TableFunctionParameterList();
        parametersAccountId.Add(
            owner,
            executionOptions,
            "accountId",
            "string",
            isRequired: true,
            dflt: null,
            description: null,
            dataFormat: null,
            referencesDataContainerName: null,
            referencesParameterName: null);

        // Required by IssuesByProjectKey. That container's path is plain "/rest/api/3/search" with
        // no "{projectCode}" placeholder, so this value is not placed into the URL by brace
        // substitution in this file.
        var parametersProjectCode = new TableFunctionParameterList();
        parametersProjectCode.Add(
            owner,
            executionOptions,
            "projectCode",
            "string",
            isRequired: true,
            dflt: null,
            description: null,
            dataFormat: null,
            referencesDataContainerName: null,
            referencesParameterName: null);

        // The name comes from KEYWORD_JQL instead of a literal. This is the only parameter list
        // here marked isRequired: false, so IssuesByJql is the one table function that can be
        // referenced without supplying its parameter.
        var parametersJql = new TableFunctionParameterList();
        parametersJql.Add(
            owner,
            executionOptions,
            KEYWORD_JQL,
            "string",
            isRequired: false,
            dflt: null,
            description: null,
            dataFormat: null,
            referencesDataContainerName: null,
            referencesParameterName: null);

        // No items path is given, so the response as a whole is the row source. The expand list
        // asks for description, lead, url and permissions on each project. ProjectKeys and
        // ProjectIssueTypes later use the same base path with one extra expand term each.
        const string containerNameProjects = "Projects";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameProjects,
            "table",
            "{res:fenladex_jira_projects}",
            $"{jiraApi}/project/?expand=description,lead,url,permissions");

        // Called without a source prefix, so the project columns are read from each project row
        // itself. The same helper is reused below with "::ancestor" prefixes for child containers,
        // so any change to its column set also changes ProjectKeys, ProjectIssueTypes and both
        // createmeta containers.
        RegisterProjectFields(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameProjects);

        // Both this container and the two application-role child containers declare "key" as the
        // primary key column, and all three read "/applicationrole".
        const string containerNameApplicationRoles = "ApplicationRoles";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameApplicationRoles,
            "table",
            "{res:fenladex_jira_application_roles}",
            $"{jiraApi}/applicationrole",
            columnPrimaryKey: "key");

        // The trailing null, null mean the role columns come from the row item itself. The same
        // helper is used later with "::ancestor" and "application_role" so that group rows inherit
        // their role's columns.
        AddApplicationRoleColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameApplicationRoles, null, null);

        // The items path "records[*]" makes each element of the records array one row. The two
        // audit child containers use the same path and change only the items path.
        const string containerNameAuditRecords = "AuditRecords";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameAuditRecords,
            "table",
            "{res:fenladex_jira_audit_records}",
            $"{jiraApi}/auditing/record",
            objectNameItems: "records[*]");

        AddAuditRecordColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameAuditRecords, null, null);

        // This container shares the endpoint with AuditRecords but goes one level deeper. Under
        // wildcard semantics, a response with two records holding three and one changed values
        // gives 3 + 1 = 4 rows. A record with an empty changedValues array contributes no rows.
        const string containerNameAuditRecordChangedValues = "AuditRecordChangedValues";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameAuditRecordChangedValues,
            "table",
            "{res:fenladex_jira_audit_record_changed_values}",
            $"{jiraApi}/auditing/record",
            objectNameItems: "records[*].changedValues[*]");

        // Adds the columns of the changed value itself, read from the innermost element matched by
        // the items path.
        AddChangedValueColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameAuditRecordChangedValues, null, null);

        // Adds the audit record's columns again, read one level up with "::ancestor" and tagged
        // "record". Each changed-value row therefore repeats the fields of the record it sits in.
        // One "::ancestor" step matches the single enumerated level above changedValues[*].
        AddAuditRecordColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameAuditRecordChangedValues,
            "::ancestor",
            "record");

        // This follows the same pattern as AuditRecordChangedValues, using the associatedItems
        // array: the item's own columns first, then the enclosing record's columns through
        // "::ancestor" with the tag "record".
        const string containerNameAuditRecordAssociatedItems = "AuditRecordAssociatedItems";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameAuditRecordAssociatedItems,
            "table",
            "{res:fenladex_jira_audit_record_associated_items}",
            $"{jiraApi}/auditing/record",
            objectNameItems: "records[*].associatedItems[*]");

        AddAssociatedItemColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameAuditRecordAssociatedItems, null, null);

        AddAuditRecordColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameAuditRecordAssociatedItems,
            "::ancestor",
            "record");

        // Dashboards come wrapped in a "dashboards" property, so the items path "dashboards[*]"
        // picks the rows out of that wrapper. DashboardSharePermissions further down reads the
        // same path.
        const string containerNameDashboards = "Dashboards";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameDashboards,
            "table",
            "{res:fenladex_jira_dashboards}",
            $"{jiraApi}/dashboard",
            objectNameItems: "dashboards[*]");

        AddDashboardColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameDashboards, null, null);

        // The search endpoint returns rows under "values", hence "values[*]". The expand list here
        // is the base list that every filter container in this file repeats. The share-permission
        // and subscription variants append one more term to it.
        const string containerNameFilters = "Filters";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameFilters,
            "table",
            "{res:fenladex_jira_filters}",
            $"{jiraApi}/filter/search?expand=description,favourite,favouritedCount,jql,owner,searchUrl,viewUrl",
            objectNameItems: "values[*]");

        AddFilterColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameFilters, null, null);

        // The URL differs from Filters only by the trailing "sharePermissions" expand term. The
        // items path "values[*].sharePermissions[*]" emits one row per permission of each filter,
        // and the filter's own columns are attached afterwards through "::ancestor".
        const string containerNameFilterSharePermissions = "FilterSharePermissions";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameFilterSharePermissions,
            "table",
            "{res:fenladex_jira_filter_share_permissions}",
            $"{jiraApi}/filter/search?expand=description,favourite,favouritedCount,jql,owner,searchUrl,viewUrl,sharePermissions",
            objectNameItems: "values[*].sharePermissions[*]");

        // The permission's own columns are added first. The next call adds the owning filter's
        // columns one level up, under the tag "filter".
        AddSharePermissionColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameFilterSharePermissions, null, null);

        AddFilterColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameFilterSharePermissions,
            "::ancestor",
            "filter");

        // The search URL gains a "subscriptions" expand term, and "values[*].subscriptions[*]"
        // emits one row per subscription across all filters returned.
        const string containerNameFilterSubscriptions = "FilterSubscriptions";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameFilterSubscriptions,
            "table",
            "{res:fenladex_jira_filter_subscriptions}",
            $"{jiraApi}/filter/search?expand=description,favourite,favouritedCount,jql,owner,searchUrl,viewUrl,subscriptions",
            objectNameItems: "values[*].subscriptions[*]");

        AddSharePermissionColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameFilterSubscriptions, null, null);

        AddFilterColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameFilterSubscriptions,
            "::ancestor",
            "filter");

        // "/filter/my" is registered with no items path, unlike the search endpoint. The rows are
        // taken from the response as a whole. The expand list matches Filters, which is why
        // AddFilterColumns serves both.
        const string containerNameMyFilters = "MyFilters";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameMyFilters,
            "table",
            "{res:fenladex_jira_my_filters}",
            $"{jiraApi}/filter/my?expand=description,favourite,favouritedCount,jql,owner,searchUrl,viewUrl");

        AddFilterColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameMyFilters, null, null);

        // The items path starts at "sharePermissions[*]" with no "values[*]" step in front,
        // matching MyFilters, which also has no wrapper step. The "::ancestor" call below then
        // reaches the filter that owns each permission.
        const string containerNameMyFilterSharePermissions = "MyFilterSharePermissions";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameMyFilterSharePermissions,
            "table",
            "{res:fenladex_jira_my_filter_share_permissions}",
            $"{jiraApi}/filter/my?expand=description,favourite,favouritedCount,jql,owner,searchUrl,viewUrl,sharePermissions",
            objectNameItems: "sharePermissions[*]");

        AddSharePermissionColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameMyFilterSharePermissions, null, null);

        AddFilterColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameMyFilterSharePermissions,
            "::ancestor",
            "filter");

        // This mirrors MyFilterSharePermissions for the subscriptions array: it uses the same
        // "/filter/my" base with a "subscriptions" expand term, and the filter columns are
        // inherited one level up under "filter".
        const string containerNameMyFilterSubscriptions = "MyFilterSubscriptions";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameMyFilterSubscriptions,
            "table",
            "{res:fenladex_jira_my_filter_subscriptions}",
            $"{jiraApi}/filter/my?expand=description,favourite,favouritedCount,jql,owner,searchUrl,viewUrl,subscriptions",
            objectNameItems: "subscriptions[*]");

        AddSharePermissionColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameMyFilterSubscriptions, null, null);

        AddFilterColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameMyFilterSubscriptions,
            "::ancestor",
            "filter");

        // The favourite-filter containers repeat the three-container My* pattern against
        // "/filter/favourite": a plain list with no items path, then share permissions, then
        // subscriptions. Each child reaches its filter through one "::ancestor" step.
        const string containerNameFavouriteFilters = "FavouriteFilters";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameFavouriteFilters,
            "table",
            "{res:fenladex_jira_favourite_filters}",
            $"{jiraApi}/filter/favourite?expand=description,favourite,favouritedCount,jql,owner,searchUrl,viewUrl");

        AddFilterColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameFavouriteFilters, null, null);

        const string containerNameFavouriteFilterSharePermissions = "FavouriteFilterSharePermissions";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameFavouriteFilterSharePermissions,
            "table",
            "{res:fenladex_jira_favourite_filter_share_permissions}",
            $"{jiraApi}/filter/favourite?expand=description,favourite,favouritedCount,jql,owner,searchUrl,viewUrl,sharePermissions",
            objectNameItems: "sharePermissions[*]");

        AddSharePermissionColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameFavouriteFilterSharePermissions, null, null);

        AddFilterColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameFavouriteFilterSharePermissions,
            "::ancestor",
            "filter");

        const string containerNameFavouriteFilterSubscriptions = "FavouriteFilterSubscriptions";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameFavouriteFilterSubscriptions,
            "table",
            "{res:fenladex_jira_favourite_filter_subscriptions}",
            $"{jiraApi}/filter/favourite?expand=description,favourite,favouritedCount,jql,owner,searchUrl,viewUrl,subscriptions",
            objectNameItems: "subscriptions[*]");

        AddSharePermissionColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameFavouriteFilterSubscriptions, null, null);

        AddFilterColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameFavouriteFilterSubscriptions,
            "::ancestor",
            "filter");

        // This uses the same "/dashboard" path as Dashboards with no extra expand term. The items
        // path "dashboards[*].sharePermissions[*]" gives one row per permission, and the owning
        // dashboard's columns are added under the tag "dashboard".
        const string containerNameDashboardSharePermissions = "DashboardSharePermissions";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameDashboardSharePermissions,
            "table",
            "{res:fenladex_jira_dashboard_share_permissions}",
            $"{jiraApi}/dashboard",
            objectNameItems: "dashboards[*].sharePermissions[*]");

        AddSharePermissionColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameDashboardSharePermissions, null, null);

        AddDashboardColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameDashboardSharePermissions,
            "::ancestor",
            "dashboard");

        // One row is emitted per entry in each role's "groups" array. The following calls add the
        // group's own columns, then the enclosing role's columns through "::ancestor" tagged
        // "application_role".
        const string containerNameApplicationRoleGroups = "ApplicationRoleGroups";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameApplicationRoleGroups,
            "table",
            "{res:fenladex_jira_application_role_groups}",
            $"{jiraApi}/applicationrole",
            columnPrimaryKey: "key",
            objectNameItems: "groups[*]");

        AddRoleGroupColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameApplicationRoleGroups, null, null);

        AddApplicationRoleColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameApplicationRoleGroups,
            "::ancestor",
            "application_role");

        // The picker response holds its matches under "groups", so each element of that array
        // becomes a row, with "key" declared as the primary key column.
        const string containerNameGroups = "Groups";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameGroups,
            "table",
            "{res:fenladex_jira_groups}",
            $"{jiraApi}/groups/picker",
            columnPrimaryKey: "key",
            objectNameItems: "groups[*]");

        AddFoundGroupColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameGroups, null, null);

        // Labels sit two levels down, so "groups[*].labels[*]" yields one row per label of each
        // found group. The group's columns are then inherited one level up with the tag "group".
        const string containerNameGroupLabels = "GroupLabels";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameGroupLabels,
            "table",
            "{res:fenladex_jira_group_labels}",
            $"{jiraApi}/groups/picker",
            columnPrimaryKey: "key",
            objectNameItems: "groups[*].labels[*]");

        AddGroupLabelColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameGroupLabels, null, null);

        AddFoundGroupColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameGroupLabels,
            "::ancestor",
            "group");

        // This is the only call in the method that passes columnPrimaryKey and objectNameItems as
        // explicit nulls and supplies a literal objectDescription. Every other container relies on
        // whatever AddODataEntity does when those arguments are left out.
        const string containerNameDefaultShareScope = "DefaultShareScope";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameDefaultShareScope,
            "table",
            "{res:fenladex_jira_default_share_scope}",
            $"{jiraApi}/filter/defaultShareScope",
            columnPrimaryKey: null,
            objectNameItems: null,
            objectDescription:
            "Default sharing settings for new filters and dashboards for a user.");

        AddDefaultSharingColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameDefaultShareScope, null, null);

        // This has the same shape as ApplicationRoleGroups, but over the "defaultGroups" array.
        // Each default-group row inherits the columns of its application role through "::ancestor"
        // under "application_role".
        const string containerNameApplicationRoleDefaultGroups = "ApplicationRoleDefaultGroups";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameApplicationRoleDefaultGroups,
            "table",
            "{res:fenladex_jira_application_role_default_groups}",
            $"{jiraApi}/applicationrole",
            columnPrimaryKey: "key",
            objectNameItems: "defaultGroups[*]");

        AddDefaultGroupColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameApplicationRoleDefaultGroups, null, null);

        AddApplicationRoleColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameApplicationRoleDefaultGroups,
            "::ancestor",
            "application_role");

        // The expand list adds "projectKeys" to the Projects list, and "projectKeys[*]" emits one
        // row per key. RegisterProjectFields is then called with "::ancestor" and the named field
        // "project", so each key row carries its project's columns.
        const string containerNameProjectKeys = "ProjectKeys";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameProjectKeys,
            "table",
            "{res:fenladex_jira_project_keys}",
            $"{jiraApi}/project/?expand=description,lead,url,projectKeys,permissions",
            objectNameItems: "projectKeys[*]");

        AddProjectKeyColumn(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameProjectKeys, null, null);

        RegisterProjectFields(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameProjectKeys,
            "::ancestor",
            field: "project");

        // The expand list adds "issueTypes", and each issue type of each project becomes a row.
        // The issue type's own columns come first, then the project's columns one level up.
        const string containerNameProjectIssueTypes = "ProjectIssueTypes";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameProjectIssueTypes,
            "table",
            "{res:fenladex_jira_project_issue_types}",
            $"{jiraApi}/project/?expand=description,lead,url,issueTypes,permissions",
            objectNameItems: "issueTypes[*]");

        AddIssueTypeColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameProjectIssueTypes, null, null);

        RegisterProjectFields(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameProjectIssueTypes,
            "::ancestor",
            field: "project");

        // The createmeta response nests fields as an object keyed by field id, so the final ".*"
        // enumerates that object's values rather than an array. The path has three enumerated
        // levels: project, issue type and field. A field row reaches its issue type with one
        // "::ancestor" and its project with two. The ".fields" step is a plain property hop and
        // adds no ancestor step.
        const string containerNameProjectIssueTypeFields = "ProjectIssueTypeFields";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameProjectIssueTypeFields,
            "table",
            "{res:fenladex_jira_project_issue_type_fields}",
            $"{jiraApi}/issue/createmeta?expand=projects.issuetypes.fields",
            columnPrimaryKey: "id",
            objectNameItems: "projects[*].issuetypes[*].fields.*");

        // This is the same helper used by the Fields container, so a field row here exposes the
        // same core column set as a row of the global field list.
        AddFieldColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameProjectIssueTypeFields, null, null);

        AddIssueTypeColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameProjectIssueTypeFields,
            "::ancestor",
            "issue_type");

        // Two "::ancestor" steps skip past the issue type level to reach the project.
        RegisterProjectFields(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameProjectIssueTypeFields,
            "::ancestor.::ancestor",
            field: "project");

        // Adding "allowedValues[*]" makes a fourth enumerated level. The field is then one step
        // up, the issue type two and the project three. For example, one project with 2 issue
        // types, each having 5 fields with 3 allowed values, yields 2 × 5 × 3 = 30 rows, and each
        // of them carries its field, issue type and project columns.
        const string containerNameProjectIssueTypeFieldDefaultValues = "ProjectIssueTypeFieldDefaultValues";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameProjectIssueTypeFieldDefaultValues,
            "table",
            "{res:fenladex_jira_project_issue_type_field_default_values}",
            $"{jiraApi}/issue/createmeta?expand=projects.issuetypes.fields",
            columnPrimaryKey: "id",
            objectNameItems: "projects[*].issuetypes[*].fields.*.allowedValues[*]");

        // Registers the columns of the allowed value itself, read from the innermost element
        // before the ancestor sets are layered on.
        RegisterProjectIssueTypeFieldDefaultValueFields(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameProjectIssueTypeFieldDefaultValues);

        AddFieldColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameProjectIssueTypeFieldDefaultValues,
            "::ancestor",
            "field");

        AddIssueTypeColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameProjectIssueTypeFieldDefaultValues,
            "::ancestor.::ancestor",
            "issue_type");

        RegisterProjectFields(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameProjectIssueTypeFieldDefaultValues,
            "::ancestor.::ancestor.::ancestor",
            field: "project");

        // The items path "fields" names a single object rather than an array, so the row is the
        // issue's fields object. RegisterIssueFields therefore describes properties under
        // "fields". The two search containers end their paths on the same kind of object with
        // "issues[*].fields", which is why all three share this helper.
        const string containerNameIssueByIdOrKey = "IssueByIdOrKey";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameIssueByIdOrKey,
            "tablefunction",
            "{res:fenladex_jira_issue_by_id_or_key}",
            $"{jiraApi}/issue/{{issueIdOrKey}}",
            objectNameItems: "fields",
            tableFunctionParameters: parametersIssueIdOrKey);

        RegisterIssueFields(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameIssueByIdOrKey);

        // "values[*].items[*]" emits one row per item of each change history entry.
        // AddChangeItemColumns is called twice: first for the item itself, then through
        // "::ancestor" tagged "change" for the entry that holds it.
        const string containerNameIssueChangeLogItemsByIdOrKey = "IssueChangeLogItemsByIdOrKey";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameIssueChangeLogItemsByIdOrKey,
            "tablefunction",
            "{res:fenladex_jira_issue_change_log_items_by_id_or_key}",
            $"{jiraApi}/issue/{{issueIdOrKey}}/changelog",
            objectNameItems: "values[*].items[*]",
            tableFunctionParameters: parametersIssueIdOrKey);

        AddChangeItemColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameIssueChangeLogItemsByIdOrKey, null, null);

        AddChangeItemColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameIssueChangeLogItemsByIdOrKey,
            "::ancestor",
            "change");

        // The response's "transitions" array is enumerated, one row per transition available on
        // the issue named by the issueIdOrKey parameter.
        const string containerNameIssueTransitionsByIdOrKey = "IssueTransitionsByIdOrKey";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameIssueTransitionsByIdOrKey,
            "tablefunction",
            "{res:fenladex_jira_issue_transitions_by_id_or_key}",
            $"{jiraApi}/issue/{{issueIdOrKey}}/transitions",
            objectNameItems: "transitions[*]",
            tableFunctionParameters: parametersIssueIdOrKey);

        AddTransitionColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameIssueTransitionsByIdOrKey, null, null);

        // This is a fixed table with no items path or primary key. The "/attachment/meta" response
        // is read as the row source as it stands.
        const string containerNameAttachmentSettings = "AttachmentSettings";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameAttachmentSettings,
            "table",
            "{res:fenladex_jira_attachments_settings}",
            $"{jiraApi}/attachment/meta");

        AddAttachmentSettingsColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameAttachmentSettings, null, null);

        // No items path is set, so the object returned for the attachment named by "{id}" is the
        // row itself. The id comes from parametersId.
        const string containerNameAttachmentMetadataById = "AttachmentMetadataById";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameAttachmentMetadataById,
            "tablefunction",
            "{res:fenladex_jira_attachment_metadata_by_id}",
            $"{jiraApi}/attachment/{{id}}",
            tableFunctionParameters: parametersId);

        AddAttachmentColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameAttachmentMetadataById, null, null);

        // The "?expand=renderedBody" term is part of the path, and "comments[*]" picks the comment
        // array out of the response.
        const string containerNameIssueCommentsByIdOrKey = "IssueCommentsByIdOrKey";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameIssueCommentsByIdOrKey,
            "tablefunction",
            "{res:fenladex_jira_issue_change_log_items_by_id_or_key}",
            $"{jiraApi}/issue/{{issueIdOrKey}}/comment?expand=renderedBody",
            objectNameItems: "comments[*]",
            tableFunctionParameters: parametersIssueIdOrKey);

        AddCommentColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameIssueCommentsByIdOrKey, null, null);

        // The "/field" response is read with no items path. FieldClauses below reuses the same
        // path and descends into each field's clauseNames.
        const string containerNameFields = "Fields";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameFields,
            "table",
            "{res:fenladex_jira_fields}",
            $"{jiraApi}/field");

        AddFieldColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameFields, null, null);

        // Each field's "clauseNames" array holds plain strings, so each string becomes a row.
        // Because those strings have no properties, this container has no column helper, and its
        // four columns are registered directly below.
        const string containerNameFieldClauses = "FieldClauses";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameFieldClauses,
            "table",
            "{res:fenladex_jira_field_clauses}",
            $"{jiraApi}/field",
            columnPrimaryKey: "id",
            objectNameItems: "clauseNames[*]");
        // "::ancestor.id" steps from the clause string up to the owning field and reads its id.
        // For a field with id "f1" and clauseNames ["a", "b"], both rows get field_id "f1".
        RegisterColumn(
            owner, executionOptions, sqlExecutionStep, dataContainerMetadata, databaseName, schemaName,
            containerNameFieldClauses, columnName: "field_id", dataType: "string", isIdentifier: true,
            referencesDataContainerName: null, description: "The ID of the field.", sourcePath: "::ancestor.id");
        // This reads the owning field's key through the same one-step ancestor path as field_id.
        RegisterColumn(
            owner, executionOptions, sqlExecutionStep, dataContainerMetadata, databaseName, schemaName,
            containerNameFieldClauses, columnName: "field_key", dataType: "string", isIdentifier: true,
            referencesDataContainerName: null, description: "The key of the field.", sourcePath: "::ancestor.key");
        // This reads the owning field's name from the same parent object.
        RegisterColumn(
            owner, executionOptions, sqlExecutionStep, dataContainerMetadata, databaseName, schemaName,
            containerNameFieldClauses, columnName: "field_name", dataType: "string", isIdentifier: true,
            referencesDataContainerName: null, description: "The name of the field.", sourcePath: "::ancestor.name");
        // "::self" reads the row item itself, the clause string. In the example above, the two
        // rows get clauseName "a" and "b". All four columns are flagged isIdentifier.
        RegisterColumn(
            owner, executionOptions, sqlExecutionStep, dataContainerMetadata, databaseName, schemaName,
            containerNameFieldClauses, columnName: "clauseName", dataType: "string", isIdentifier: true,
            referencesDataContainerName: null, description: "The name of the field clause.", sourcePath: "::self");

        // The link named by "{id}" is read as a single row with no items path, and its columns
        // come from AddIssueLinkColumns.
        const string containerNameIssueLinkById = "IssueLinkById";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameIssueLinkById,
            "tablefunction",
            "{res:fenladex_jira_issue_link_by_id}",
            $"{jiraApi}/issueLink/{{id}}",
            tableFunctionParameters: parametersId);

        AddIssueLinkColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameIssueLinkById, null, null);

        const string containerNameIssueLinkTypes = "IssueLinkTypes";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameIssueLinkTypes,
            "table",
            "{res:fenladex_jira_issue_link_types}",
            $"{jiraApi}/issueLinkType");

        // "/settings/columns" is read as a whole and described with the issue navigator column
        // set.
        const string containerNameFieldSettings = "FieldSettings";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameFieldSettings,
            "table",
            "{res:fenladex_jira_field_settings}",
            $"{jiraApi}/settings/columns");

        AddIssueNavigatorColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameFieldSettings, null, null);

        // Notification schemes are read from the paged "values" array without an expand term. The
        // two child containers below add "?expand=all" to the same path.
        const string containerNameNotificationSchemes = "NotificationSchemes";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameNotificationSchemes,
            "table",
            "{res:fenladex_jira_notification_schemes}",
            $"{jiraApi}/notificationscheme",
            objectNameItems: "values[*]");

        AddNotificationSchemeColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameNotificationSchemes, null, null);

        // "?expand=all" is part of the path, and each event of each scheme becomes a row. The
        // event reference columns come first, then the scheme's columns one level up under
        // "scheme".
        const string containerNameNotificationSchemeEvents = "NotificationSchemeEvents";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameNotificationSchemeEvents,
            "table",
            "{res:fenladex_jira_notification_scheme_events}",
            $"{jiraApi}/notificationscheme?expand=all",
            objectNameItems: "values[*].notificationSchemeEvents[*]");

        AddEventReference(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameNotificationSchemeEvents, null, null);

        AddNotificationSchemeColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameNotificationSchemeEvents,
            "::ancestor",
            "scheme");

        // There are three enumerated levels here: scheme, event and notification. The event is one
        // "::ancestor" up and the scheme two. For one scheme whose two events hold 3 and 0
        // notifications, the result is 3 rows, and the event with no notifications contributes
        // nothing.
        const string containerNameNotificationSchemeEventNotifications = "NotificationSchemeEventNotifications";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameNotificationSchemeEventNotifications,
            "table",
            "{res:fenladex_jira_notification_scheme_event_notifications}",
            $"{jiraApi}/notificationscheme?expand=all",
            objectNameItems: "values[*].notificationSchemeEvents[*].notifications[*]");

        AddNotificationColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameNotificationSchemeEventNotifications, null, null);

        AddEventReference(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameNotificationSchemeEventNotifications,
            "::ancestor",
            "event");

        AddNotificationSchemeColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameNotificationSchemeEventNotifications,
            "::ancestor.::ancestor",
            "scheme");

        // Priorities and Resolutions below both read whole list responses with no items path or
        // primary key, each with its own column helper.
        const string containerNamePriorities = "Priorities";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNamePriorities,
            "table",
            "{res:fenladex_jira_priorities}",
            $"{jiraApi}/priority");

        AddPriorityColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNamePriorities, null, null);

        const string containerNameResolutions = "Resolutions";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameResolutions,
            "table",
            "{res:fenladex_jira_resolutions}",
            $"{jiraApi}/resolution");

        AddResolutionColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameResolutions, null, null);

        // No items path is given, so the remote-link response for the issue in "{issueIdOrKey}" is
        // the row source as returned.
        const string containerNameIssueRemoteLinksByIdOrKey = "IssueRemoteLinksByIdOrKey";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameIssueRemoteLinksByIdOrKey,
            "tablefunction",
            "{res:fenladex_jira_issue_remote_links_by_id_or_key}",
            $"{jiraApi}/issue/{{issueIdOrKey}}/remotelink",
            tableFunctionParameters: parametersIssueIdOrKey);

        AddRemoteLinkColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameIssueRemoteLinksByIdOrKey, null, null);

        // This shares "/search" and "issues[*].fields" with IssuesByJql. The two containers differ
        // only in their parameter list: this one requires projectCode, while IssuesByJql takes an
        // optional JQL value.
        const string containerNameIssuesByProjectKey = "IssuesByProjectKey";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameIssuesByProjectKey,
            "tablefunction",
            "{res:fenladex_jira_issues_by_project_key}",
            $"{jiraApi}/search",
            objectNameItems: "issues[*].fields",
            tableFunctionParameters: parametersProjectCode);

        RegisterIssueFields(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameIssuesByProjectKey);

        // The path and items path are identical to IssuesByProjectKey. Its only parameter is not
        // required, so the container can be used with or without a JQL value.
        const string containerNameIssuesByJql = "IssuesByJql";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameIssuesByJql,
            "tablefunction",
            "{res:fenladex_jira_issues_by_jql}",
            $"{jiraApi}/search",
            objectNameItems: "issues[*].fields",
            tableFunctionParameters: parametersJql);

        RegisterIssueFields(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameIssuesByJql);

        // The global issue type list uses AddIssueTypeColumns, the same helper that
        // ProjectIssueTypes, both createmeta containers and ProjectStatusesByIdOrKey use. A column
        // change there shows up in all of them.
        const string containerNameIssueTypes = "IssueTypes";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameIssueTypes,
            "table",
            "{res:fenladex_jira_issue_types}",
            $"{jiraApi}/issuetype");

        AddIssueTypeColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameIssueTypes, null, null);

        // Each entry of "voters" becomes a row described by RegisterUserFields. That helper is
        // shared with the watchers, MySelf, Users and UserByAccountId containers, so its column
        // set is the same in each.
        const string containerNameIssueVotesByIdOrKey = "IssueVotesByIdOrKey";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameIssueVotesByIdOrKey,
            "tablefunction",
            "{res:fenladex_jira_issue_votes_by_id_or_key}",
            $"{jiraApi}/issue/{{issueIdOrKey}}/votes",
            objectNameItems: "voters[*]",
            tableFunctionParameters: parametersIssueIdOrKey);

        RegisterUserFields(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameIssueVotesByIdOrKey);

        // Each element of the "watchers" array becomes a row, and the user columns come from the
        // shared user helper.
        const string containerNameIssueWatchersByIdOrKey = "IssueWatchersByIdOrKey";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameIssueWatchersByIdOrKey,
            "tablefunction",
            "{res:fenladex_jira_issue_watchers_by_id_or_key}",
            $"{jiraApi}/issue/{{issueIdOrKey}}/watchers",
            objectNameItems: "watchers[*]",
            tableFunctionParameters: parametersIssueIdOrKey);

        RegisterUserFields(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameIssueWatchersByIdOrKey);

        // "worklogs[*]" gives one row per worklog entry of the issue named by issueIdOrKey.
        const string containerNameIssueWorklogsByIdOrKey = "IssueWorklogsByIdOrKey";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameIssueWorklogsByIdOrKey,
            "tablefunction",
            "{res:fenladex_jira_issue_worklogs_by_id_or_key}",
            $"{jiraApi}/issue/{{issueIdOrKey}}/worklog",
            objectNameItems: "worklogs[*]",
            tableFunctionParameters: parametersIssueIdOrKey);

        RegisterIssueWorklogFields(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameIssueWorklogsByIdOrKey);

        // The container name comes from the ApplicationPropertiesKey member rather than a local
        // literal. Changing that member also renames this container.
        var containerNameApplicationProperties = ApplicationPropertiesKey;
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameApplicationProperties,
            "table",
            "{res:fenladex_jira_application_properties}",
            $"{jiraApi}/application-properties",
            columnPrimaryKey: "key");

        AddApplicationPropertyColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameApplicationProperties, null, null);

        // The registered name is the literal "ApplicationAdvancedSettings", which is worded
        // differently from the local constant's name. Queries use the literal. The container
        // shares AddApplicationPropertyColumns with ApplicationProperties.
        const string containerNameAdvancedApplicationSettings = "ApplicationAdvancedSettings";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameAdvancedApplicationSettings,
            "table",
            "{res:fenladex_jira_application_advanced_settings}",
            $"{jiraApi}/application-properties/advanced-settings",
            columnPrimaryKey: "key");

        AddApplicationPropertyColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameAdvancedApplicationSettings, null, null);

        // "/configuration" is read with "key" declared as the primary key column and described by
        // AddConfigurationColumns.
        const string containerNameGlobalSettings = "GlobalSettings";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameGlobalSettings,
            "table",
            "{res:fenladex_jira_global_settings}",
            $"{jiraApi}/configuration",
            columnPrimaryKey: "key");

        AddConfigurationColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameGlobalSettings, null, null);

        // The locale response for the calling user is read as a single row with no items path.
        const string containerNameMyLocale = "MyLocale";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameMyLocale,
            "table",
            "{res:fenladex_jira_my_locale}",
            $"{jiraApi}/mypreferences/locale");

        AddLocaleColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameMyLocale, null, null);

        // The registered name is "MySelf" with a capital S, although the local is
        // containerNameMyself. The row is the calling user, described with the shared user helper.
        const string containerNameMyself = "MySelf";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameMyself,
            "table",
            "{res:fenladex_jira_my_self}",
            $"{jiraApi}/myself");

        RegisterUserFields(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameMyself);

        // "permissions" is an object keyed by permission, so "permissions.*" turns each property
        // value into a row instead of walking an array.
        const string containerNamePermissions = "Permissions";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNamePermissions,
            "table",
            "{res:fenladex_jira_permissions}",
            $"{jiraApi}/permissions",
            objectNameItems: "permissions.*");

        RegisterPermissionsFields(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNamePermissions);

        // Schemes are read from the "permissionSchemes" array. The grants container below reuses
        // this path and adds one more level.
        const string containerNamePermissionSchemes = "PermissionSchemes";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNamePermissionSchemes,
            "table",
            "{res:fenladex_jira_permission_schemes}",
            $"{jiraApi}/permissionscheme",
            objectNameItems: "permissionSchemes[*]");

        RegisterPermissionSchemeFields(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNamePermissionSchemes);

        // Each grant in each scheme's "permissions" array becomes a row. RegisterPermissionFields
        // adds the grant columns, then RegisterPermissionSchemeFields adds the scheme's columns
        // one level up under "scheme".
        const string containerNamePermissionSchemeGrants = "PermissionSchemeGrants";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNamePermissionSchemeGrants,
            "table",
            "{res:fenladex_jira_permission_scheme_grants}",
            $"{jiraApi}/permissionscheme",
            objectNameItems: "permissionSchemes[*].permissions[*]");

        RegisterPermissionFields(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNamePermissionSchemeGrants);

        RegisterPermissionSchemeFields(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNamePermissionSchemeGrants,
            "::ancestor",
            field: "scheme");

        // The three JQL containers all read "/jql/autocompletedata", and each picks a different
        // array from it. Their names come from the JqlVisibleFieldNamesKey,
        // JqlVisibleFunctionNamesKey and JqlReservedWordsKey members, so renaming one of those
        // members renames the matching container.
        var containerNameJqlVisibleFieldNames = JqlVisibleFieldNamesKey;
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameJqlVisibleFieldNames,
            "table",
            "{res:fenladex_jira_jql_visible_field_names}",
            $"{jiraApi}/jql/autocompletedata",
            columnPrimaryKey: "key",
            objectNameItems: "visibleFieldNames[*]");

        AddAutoCompleteFieldColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameJqlVisibleFieldNames, null, null);

        // This follows the same endpoint as the previous container, but enumerates
        // "visibleFunctionNames" and uses the function column set.
        var containerNameJqlVisibleFunctionNames = JqlVisibleFunctionNamesKey;
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameJqlVisibleFunctionNames,
            "table",
            "{res:fenladex_jira_jql_visible_function_names}",
            $"{jiraApi}/jql/autocompletedata",
            columnPrimaryKey: "key",
            objectNameItems: "visibleFunctionNames[*]");

        AddAutoCompleteFunctionColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameJqlVisibleFunctionNames, null, null);

        // This enumerates "jqlReservedWords" from the same endpoint. AddJqlReservedWordColumn adds
        // the column set for these rows.
        var containerNameJqlReservedWords = JqlReservedWordsKey;
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameJqlReservedWords,
            "table",
            "{res:fenladex_jira_jql_reserved_words}",
            $"{jiraApi}/jql/autocompletedata",
            columnPrimaryKey: "key",
            objectNameItems: "jqlReservedWords[*]");

        AddJqlReservedWordColumn(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameJqlReservedWords, null, null);

        // Labels come back under the paged "values" array, and AddLabelColumn supplies their
        // column set.
        const string containerNameLabels = "Labels";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameLabels,
            "table",
            "{res:fenladex_jira_labels}",
            $"{jiraApi}/label",
            objectNameItems: "values[*]");

        AddLabelColumn(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameLabels, null, null);

        // "/role" is read whole. The same AddProjectRoleColumns helper also describes
        // ProjectRolesByIdOrKey further down.
        const string containerNameRoles = "Roles";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameRoles,
            "table",
            "{res:fenladex_jira_roles}",
            $"{jiraApi}/role");

        AddProjectRoleColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameRoles, null, null);

        // The project is chosen through "{projectIdOrKey}", and the rows are registered with the
        // issue type column set shared with IssueTypes.
        const string containerNameProjectStatusesByIdOrKey = "ProjectStatusesByIdOrKey";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameProjectStatusesByIdOrKey,
            "tablefunction",
            "{res:fenladex_jira_project_statuses_by_id_or_key}",
            $"{jiraApi}/project/{{projectIdOrKey}}/statuses",
            tableFunctionParameters: parametersProjectIdOrKey);

        AddIssueTypeColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameProjectStatusesByIdOrKey, null, null);

        // This uses the same parameter list and role column set as Roles, but reads "/roledetails"
        // for a single project.
        const string containerNameProjectRolesByIdOrKey = "ProjectRolesByIdOrKey";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameProjectRolesByIdOrKey,
            "tablefunction",
            "{res:fenladex_jira_project_roles_by_id_or_key}",
            $"{jiraApi}/project/{{projectIdOrKey}}/roledetails",
            tableFunctionParameters: parametersProjectIdOrKey);

        AddProjectRoleColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameProjectRolesByIdOrKey, null, null);

        // "/projectCategory" is read whole, with no items path, and described by
        // AddProjectCategoryColumns.
        const string containerNameProjectCategories = "ProjectCategories";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameProjectCategories,
            "table",
            "{res:fenladex_jira_project_categories}",
            $"{jiraApi}/projectCategory");

        AddProjectCategoryColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameProjectCategories, null, null);

        // Components of the project named by "{projectIdOrKey}" are read from the response as
        // returned.
        const string containerNameProjectComponentsByIdOrKey = "ProjectComponentsByIdOrKey";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameProjectComponentsByIdOrKey,
            "tablefunction",
            "{res:fenladex_jira_project_components_by_id_or_key}",
            $"{jiraApi}/project/{{projectIdOrKey}}/components",
            tableFunctionParameters: parametersProjectIdOrKey);

        AddComponentColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameProjectComponentsByIdOrKey, null, null);

        // This uses the same parameter list as components and reads "/version" for that project,
        // with AddVersionColumns supplying the columns.
        const string containerNameProjectVersionsByIdOrKey = "ProjectVersionsByIdOrKey";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameProjectVersionsByIdOrKey,
            "tablefunction",
            "{res:fenladex_jira_project_components_by_id_or_key}",
            $"{jiraApi}/project/{{projectIdOrKey}}/version",
            tableFunctionParameters: parametersProjectIdOrKey);

        AddVersionColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameProjectVersionsByIdOrKey, null, null);

        // "/project/type" is read whole and described by AddProjectTypeColumns.
        const string containerNameProjectTypes = "ProjectTypes";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameProjectTypes,
            "table",
            "{res:fenladex_jira_project_types}",
            $"{jiraApi}/project/type");

        AddProjectTypeColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameProjectTypes, null, null);

        // This is the only container that takes parametersProjectId. Rows come from the response's
        // "hierarchy" array.
        const string containerNameProjectIssueTypeHierarchiesById = "ProjectIssueTypeHierarchiesById";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameProjectIssueTypeHierarchiesById,
            "tablefunction",
            "{res:fenladex_jira_project_issue_type_hierarchies_by_id_or_key}",
            $"{jiraApi}/project/{{projectId}}/hierarchy",
            objectNameItems: "hierarchy[*]",
            tableFunctionParameters: parametersProjectId);

        AddProjectHierarchyColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameProjectIssueTypeHierarchiesById, null, null);

        // "/users" is read whole and given the shared user column set.
        const string containerNameUsers = "Users";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameUsers,
            "table",
            "{res:fenladex_jira_users}",
            $"{jiraApi}/users");

        RegisterUserFields(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameUsers);

        // "/webhook" is read with no items path and described by AddWebhookColumns.
        const string containerNameAppWebhooks = "AppWebhooks";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameAppWebhooks,
            "table",
            "{res:fenladex_jira_app_webhooks}",
            $"{jiraApi}/webhook");

        AddWebhookColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameAppWebhooks, null, null);

        // Workflows, screens, workflow schemes and screen schemes all read a paged "values" array,
        // each with its own column helper.
        const string containerNameWorkflows = "Workflows";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameWorkflows,
            "table",
            "{res:fenladex_jira_workflows}",
            $"{jiraApi}/workflow/search",
            objectNameItems: "values[*]");

        AddWorkflowColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameWorkflows, null, null);

        // "/status" is read whole. RegisterWorkflowStatusFields supplies the column set for each
        // status row.
        const string containerNameWorkflowStatuses = "WorkflowStatuses";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameWorkflowStatuses,
            "table",
            "{res:fenladex_jira_workflow_statuses}",
            $"{jiraApi}/status");

        RegisterWorkflowStatusFields(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameWorkflowStatuses);

        // Status categories are described with AddColorColumns rather than a category-specific
        // helper.
        const string containerNameWorkflowStatusCategories = "WorkflowStatusCategories";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameWorkflowStatusCategories,
            "table",
            "{res:fenladex_jira_workflow_status_categories}",
            $"{jiraApi}/statuscategory");

        AddColorColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameWorkflowStatusCategories, null, null);

        // The three time-tracking containers all declare "key" as their primary key column and
        // read sibling paths under "/configuration/timetracking". The selected provider and the
        // provider list share AddTimeTrackingProviderColumns.
        const string containerNameTimeTrackingProviderSelected = "TimeTrackingProviderSelected";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameTimeTrackingProviderSelected,
            "table",
            "{res:fenladex_jira_selected_time_tracking_provider}",
            $"{jiraApi}/configuration/timetracking",
            columnPrimaryKey: "key");

        AddTimeTrackingProviderColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameTimeTrackingProviderSelected, null, null);

        // "/list" under the same base path returns the available providers, described with the
        // same provider columns as the selected one.
        const string containerNameTimeTrackingProviders = "TimeTrackingProviders";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameTimeTrackingProviders,
            "table",
            "{res:fenladex_jira_time_tracking_providers}",
            $"{jiraApi}/configuration/timetracking/list",
            columnPrimaryKey: "key");

        AddTimeTrackingProviderColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameTimeTrackingProviders, null, null);

        // "/options" under the time-tracking base path is described by its own settings helper.
        const string containerNameTimeTrackingSettings = "TimeTrackingSettings";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameTimeTrackingSettings,
            "table",
            "{res:fenladex_jira_time_tracking_settings}",
            $"{jiraApi}/configuration/timetracking/options",
            columnPrimaryKey: "key");

        AddTimeTrackingSettingsColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameTimeTrackingSettings, null, null);

        // Screens come from the paged "values" array.
        const string containerNameScreens = "Screens";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameScreens,
            "table",
            "{res:fenladex_jira_screens}",
            $"{jiraApi}/screens",
            objectNameItems: "values[*]");

        AddScreenColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameScreens, null, null);

        // Workflow schemes come from the paged "values" array.
        const string containerNameWorkflowSchemes = "WorkflowSchemes";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameWorkflowSchemes,
            "table",
            "{res:fenladex_jira_workflow_schemes}",
            $"{jiraApi}/workflowscheme",
            objectNameItems: "values[*]");

        AddWorkflowSchemeColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameWorkflowSchemes, null, null);

        // Screen schemes come from the paged "values" array.
        const string containerNameScreenSchemes = "ScreenSchemes";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameScreenSchemes,
            "table",
            "{res:fenladex_jira_screen_schemes}",
            $"{jiraApi}/screenscheme",
            objectNameItems: "values[*]");

        AddScreenSchemeColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameScreenSchemes, null, null);

        // "/serverInfo" is read as a single object, with "key" declared as the primary key column.
        const string containerNameServerInformation = "ServerInformation";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameServerInformation,
            "table",
            "{res:fenladex_jira_server_info}",
            $"{jiraApi}/serverInfo",
            columnPrimaryKey: "key");

        AddServerInfoColumns(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameServerInformation, null, null);

        // The braced accountId in the query string is filled from parametersAccountId. The single
        // user object returned is read as the row with the shared user columns.
        const string containerNameUserByAccountId = "UserByAccountId";
        AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameUserByAccountId,
            "tablefunction",
            "{res:fenladex_jira_user_by_account_id}",
            $"{jiraApi}/user?accountId={{accountId}}",
            tableFunctionParameters: parametersAccountId);

        RegisterUserFields(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            databaseName,
            schemaName,
            containerNameUserByAccountId);

        // This runs after all the built-in containers are registered and reuses the "/field" path
        // that the Fields container reads. The target containers come from the
        // TablesToAddCustomFieldsTo member, and this call is the only place it is used in this
        // method. Moving the call earlier would change which containers already exist in
        // dataContainerMetadata when it runs.
        RegisterCustomFields(
            owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
            apiPathForCustomFields: $"{jiraApi}/field",
            TablesToAddCustomFieldsTo, databaseName, schemaName);
    }
}
