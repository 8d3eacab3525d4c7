/*
 * Registers Jira Core REST API v3 resources as SQL-queryable tables and table functions. Each
 * block pairs an AddODataEntity call with a helper that attaches that entity's columns; the call
 * gives a name, a kind, a description key, a REST path and, where needed, a JSON path to the row
 * items. The inherited registration runs first, and every entity after it goes into MainCatalog
 * under schema Core. Several entities read the same endpoint and differ only in how deep their
 * items path reaches; those child tables take their parent's columns through '::ancestor' paths.
 * Custom fields are registered last, using the /field resource.
 */
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Atlassian
{
  public partial class JiraCoreProvider: AtlassianBaseProvider
  {
    /// <summary>
    /// The three execution arguments and dataContainerMetadata are passed unchanged to every helper
    /// call in the body, so all entities and columns go into the one metadata object passed in.
    /// Each entity name is written twice, once in AddODataEntity and again in its column helper
    /// calls. When renaming an entity, keep both spellings in step.
    /// </summary>
    protected override void RegisterDataContainerMetadata
      (Basics.GlobalState                    owner
      , Basics.ExecutionOptions              executionOptions
      , SqlExecutionStep                     sqlExecutionStep
      , IConnection                          connection
      , DataContainerMetadata                dataContainerMetadata
      )
    {
      // Runs before any Jira Core entity is added, so whatever the base class registers is already
      // in dataContainerMetadata when the entities below are added to it.
      base.RegisterDataContainerMetadata
        (owner
        , executionOptions
        , sqlExecutionStep
        , connection
        , dataContainerMetadata
        );

      // Every entity in this method uses this catalog together with the Core schema below, and no
      // call overrides either value.
      string catalog    = MainCatalog;

      // One list instance is shared by IssueByIdOrKey and the issue change log, transitions,
      // comments, remote links, votes, watchers and worklogs table functions, so a parameter added
      // here reaches all eight. Its name matches the {issueIdOrKey} placeholder in each of their
      // paths. It is the only list here that passes a description text.
      TableFunctionParameterList parametersIssueByIdOrKey = new TableFunctionParameterList();
      parametersIssueByIdOrKey.Add(owner, executionOptions, "issueIdOrKey", "string", true, null, "The ID or key to be retrieved.");

      // Prefix joined by interpolation to every REST path below. For example, the Projects entity
      // ends up with /rest/api/3/project/?expand=description,lead,url,permissions, and the custom
      // field registration at the end uses /rest/api/3/field.
      string coreApiV3Path = "/rest/api/3";
      // Schema name under which every entity of this method is listed.
      string schema        = "Core";

      // Shared by AttachmentMetadataById and IssueLinkById, whose paths end in an {id} placeholder
      // of the same name.
      TableFunctionParameterList parametersById = new TableFunctionParameterList();
      parametersById.Add(owner, executionOptions, "id", "string", true, null);

      // Shared by the project statuses, roles, components and versions table functions, each of
      // which has {projectIdOrKey} as a path segment.
      TableFunctionParameterList parametersByProjectIdOrKey = new TableFunctionParameterList();
      parametersByProjectIdOrKey.Add(owner, executionOptions, "projectIdOrKey", "string", true, null);

      // Used only by ProjectIssueTypeHierarchiesById; the parameter is named projectId to match
      // the {projectId} placeholder in that path.
      TableFunctionParameterList parametersProjectIssueTypeHierarchyById = new TableFunctionParameterList();
      parametersProjectIssueTypeHierarchyById.Add(owner, executionOptions, "projectId", "string", true, null);

      // Used by UserByAccountId, where the {accountId} placeholder sits in the query string
      // (user?accountId=...) and not in a path segment.
      TableFunctionParameterList parametersUserByAccountId = new TableFunctionParameterList();
      parametersUserByAccountId.Add(owner, executionOptions, "accountId", "string", true, null);

      // Used only by IssuesByProjectKey, which is registered against the /search path.
      TableFunctionParameterList parametersIssuesByProjectKey = new TableFunctionParameterList();
      parametersIssuesByProjectKey.Add(owner, executionOptions, "projectCode", "string", true, null);

      // Used by IssuesByJql. The parameter name comes from the KEYWORD_JQL constant rather than a
      // literal, and this is the only parameter in the method whose boolean argument is false.
      TableFunctionParameterList parametersIssuesByJql = new TableFunctionParameterList();
      parametersIssuesByJql.Add(owner, executionOptions, KEYWORD_JQL, "string", false, null);

      // A plain table with no items path. ProjectKeys and ProjectIssueTypes further down reuse
      // this project request with one more expand term each. With the $ prefix, {{res:...}} yields
      // a single-braced {res:...} resource key, the same text that ApplicationRoles writes as a
      // plain literal.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "Projects"
        , type: "table"
        , description: $"{{res:fenladex_jira_projects}}"
        , odataResourcePath: $"{coreApiV3Path}/project/?expand=description,lead,url,permissions"
        );

      // Both trailing arguments are null because these columns belong to the project rows
      // themselves. ProjectKeys, ProjectIssueTypes and the two createmeta tables call the same
      // helper with '::ancestor' paths and the name 'project', so these columns repeat on their
      // child rows.
      AddProjectFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "Projects", null, null);

      // The description here is a plain string literal, which gives the same {res:...} text that
      // the interpolated {{...}} form produces elsewhere. ApplicationRoles passes
      // navigationProperty 'key', and so do the two child tables built on /applicationrole.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "ApplicationRoles"
        , type: "table"
        , description: "{res:fenladex_jira_application_roles}"
        , odataResourcePath: $"{coreApiV3Path}/applicationrole"
        , navigationProperty: "key"
        );
      AddApplicationRoleFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "ApplicationRoles", null, null);

      // The audit response wraps its records, so itemsJsonPath records[*] selects each element of
      // the records array as one row. The two tables that follow read the same /auditing/record
      // path and go one level deeper.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "AuditRecords"
        , type: "table"
        , description: $"{{res:fenladex_jira_audit_records}}"
        , odataResourcePath: $"{coreApiV3Path}/auditing/record"
        , itemsJsonPath: "records[*]"
        );
      AddAuditRecordFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "AuditRecords", null, null);

      // Same endpoint as AuditRecords. records[*].changedValues[*] yields one row per changed
      // value across all records, so a record with three changed values gives three rows and a
      // record with none gives none.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "AuditRecordChangedValues"
        , type: "table"
        , description: $"{{res:fenladex_jira_audit_record_changed_values}}"
        , odataResourcePath: $"{coreApiV3Path}/auditing/record"
        , itemsJsonPath: "records[*].changedValues[*]"
        );
      // Changed-value columns come first. The AuditRecord column set is then read through
      // '::ancestor', meaning the record that holds the changedValues array, under the name
      // 'record', so each row also carries its record's data.
      AddAuditRecordChangedValueFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "AuditRecordChangedValues", null, null);
      AddAuditRecordFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "AuditRecordChangedValues", "::ancestor", "record");

      // Sibling of AuditRecordChangedValues over each record's associatedItems array, paired below
      // with the record columns through '::ancestor' in the same way.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "AuditRecordAssociatedItems"
        , type: "table"
        , description: $"{{res:fenladex_jira_audit_record_associated_items}}"
        , odataResourcePath: $"{coreApiV3Path}/auditing/record"
        , itemsJsonPath: "records[*].associatedItems[*]"
        );
      AddAuditRecordAssociatedItemFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "AuditRecordAssociatedItems", null, null);
      AddAuditRecordFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "AuditRecordAssociatedItems", "::ancestor", "record");

      // Dashboards sit under a dashboards array in the response. DashboardSharePermissions further
      // down reads the same /dashboard path one level deeper.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "Dashboards"
        , type: "table"
        , description: $"{{res:fenladex_jira_dashboards}}"
        , odataResourcePath: $"{coreApiV3Path}/dashboard"
        , itemsJsonPath: "dashboards[*]"
        );
      AddDashboardFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "Dashboards", null, null);

      // The filter search response lists filters under values, hence values[*]. Every filter
      // entity below repeats this expand list word for word, appending sharePermissions or
      // subscriptions when a table reads that nested array.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "Filters"
        , type: "table"
        , description: $"{{res:fenladex_jira_filters}}"
        , odataResourcePath: $"{coreApiV3Path}/filter/search?expand=description,favourite,favouritedCount,jql,owner,searchUrl,viewUrl"
        , itemsJsonPath: "values[*]"
        );
      AddFilterFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "Filters", null, null);

      // Adds sharePermissions to the expand list so that the nested array this table reads is
      // requested. values[*].sharePermissions[*] gives one row per share permission of each
      // filter.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "FilterSharePermissions"
        , type: "table"
        , description: $"{{res:fenladex_jira_filter_share_permissions}}"
        , odataResourcePath: $"{coreApiV3Path}/filter/search?expand=description,favourite,favouritedCount,jql,owner,searchUrl,viewUrl,sharePermissions"
        , itemsJsonPath: "values[*].sharePermissions[*]"
        );
      // Share permission columns come from the row itself. The filter columns come from
      // '::ancestor', the filter that contains the sharePermissions array, under the name
      // 'filter'.
      AddSharePermissionFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "FilterSharePermissions", null, null);
      AddFilterFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "FilterSharePermissions", "::ancestor", "filter");

      // Same search endpoint with subscriptions appended to the expand list;
      // values[*].subscriptions[*] gives one row per subscription of each filter.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "FilterSubscriptions"
        , type: "table"
        , description: $"{{res:fenladex_jira_filter_subscriptions}}"
        , odataResourcePath: $"{coreApiV3Path}/filter/search?expand=description,favourite,favouritedCount,jql,owner,searchUrl,viewUrl,subscriptions"
        , itemsJsonPath: "values[*].subscriptions[*]"
        );
      // The column sets paired with this table are the share permission set and, through
      // '::ancestor', the filter set. This is the same pair used for FilterSharePermissions.
      AddSharePermissionFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "FilterSubscriptions", null, null);
      AddFilterFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "FilterSubscriptions", "::ancestor", "filter");

      // The current user's filters from /filter/my. Unlike the filter search table, this one
      // declares no items path.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "MyFilters"
        , type: "table"
        , description: $"{{res:fenladex_jira_my_filters}}"
        , odataResourcePath: $"{coreApiV3Path}/filter/my?expand=description,favourite,favouritedCount,jql,owner,searchUrl,viewUrl"
        );
      AddFilterFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "MyFilters", null, null);

      // Its items path starts at sharePermissions[*] with no values[*] level, in line with
      // MyFilters, which declares no items path at all.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "MyFilterSharePermissions"
        , type: "table"
        , description: $"{{res:fenladex_jira_my_filter_share_permissions}}"
        , odataResourcePath: $"{coreApiV3Path}/filter/my?expand=description,favourite,favouritedCount,jql,owner,searchUrl,viewUrl,sharePermissions"
        , itemsJsonPath: "sharePermissions[*]"
        );
      AddSharePermissionFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "MyFilterSharePermissions", null, null);
      AddFilterFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "MyFilterSharePermissions", "::ancestor", "filter");

      // Same /filter/my request with subscriptions expanded; its items path likewise has no
      // wrapping level.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "MyFilterSubscriptions"
        , type: "table"
        , description: $"{{res:fenladex_jira_my_filter_subscriptions}}"
        , odataResourcePath: $"{coreApiV3Path}/filter/my?expand=description,favourite,favouritedCount,jql,owner,searchUrl,viewUrl,subscriptions"
        , itemsJsonPath: "subscriptions[*]"
        );
      AddSharePermissionFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "MyFilterSubscriptions", null, null);
      AddFilterFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "MyFilterSubscriptions", "::ancestor", "filter");

      // FavouriteFilters and its two child tables mirror the MyFilters trio on /filter/favourite,
      // with the same expand list, the same items paths and the same column pairing.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "FavouriteFilters"
        , type: "table"
        , description: $"{{res:fenladex_jira_favourite_filters}}"
        , odataResourcePath: $"{coreApiV3Path}/filter/favourite?expand=description,favourite,favouritedCount,jql,owner,searchUrl,viewUrl"
        );
      AddFilterFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "FavouriteFilters", null, null);

      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "FavouriteFilterSharePermissions"
        , type: "table"
        , description: $"{{res:fenladex_jira_favourite_filter_share_permissions}}"
        , odataResourcePath: $"{coreApiV3Path}/filter/favourite?expand=description,favourite,favouritedCount,jql,owner,searchUrl,viewUrl,sharePermissions"
        , itemsJsonPath: "sharePermissions[*]"
        );
      AddSharePermissionFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "FavouriteFilterSharePermissions", null, null);
      AddFilterFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "FavouriteFilterSharePermissions", "::ancestor", "filter");

      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "FavouriteFilterSubscriptions"
        , type: "table"
        , description: $"{{res:fenladex_jira_favourite_filter_subscriptions}}"
        , odataResourcePath: $"{coreApiV3Path}/filter/favourite?expand=description,favourite,favouritedCount,jql,owner,searchUrl,viewUrl,subscriptions"
        , itemsJsonPath: "subscriptions[*]"
        );
      AddSharePermissionFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "FavouriteFilterSubscriptions", null, null);
      AddFilterFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "FavouriteFilterSubscriptions", "::ancestor", "filter");

      // Reuses the /dashboard request of Dashboards. dashboards[*].sharePermissions[*] yields one
      // row per share permission, and the dashboard columns are attached through '::ancestor'
      // under the name 'dashboard'.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "DashboardSharePermissions"
        , type: "table"
        , description: $"{{res:fenladex_jira_dashboard_share_permissions}}"
        , odataResourcePath: $"{coreApiV3Path}/dashboard"
        , itemsJsonPath: "dashboards[*].sharePermissions[*]"
        );
      AddSharePermissionFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "DashboardSharePermissions", null, null);
      AddDashboardFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "DashboardSharePermissions", "::ancestor", "dashboard");

      // Reads the /applicationrole response again, taking each element of groups[*] as a row and
      // keeping navigationProperty 'key' as the parent table does.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "ApplicationRoleGroups"
        , type: "table"
        , description: $"{{res:fenladex_jira_application_role_groups}}"
        , odataResourcePath: $"{coreApiV3Path}/applicationrole"
        , itemsJsonPath: "groups[*]"
        , navigationProperty: "key"
        );
      AddApplicationRoleGroupFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "ApplicationRoleGroups", null, null);
      // The parent role's columns are attached through '::ancestor' under the name
      // 'application_role'; ApplicationRoleDefaultGroups uses the same pairing.
      AddApplicationRoleFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "ApplicationRoleGroups", "::ancestor", "application_role");

      // Groups and GroupLabels both read /groups/picker. Groups takes groups[*], and GroupLabels
      // goes one level deeper into each group's labels.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "Groups"
        , type: "table"
        , description: $"{{res:fenladex_jira_groups}}"
        , odataResourcePath: $"{coreApiV3Path}/groups/picker"
        , itemsJsonPath: "groups[*]"
        , navigationProperty: "key"
        );
      AddGroupFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "Groups", null, null);

      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "GroupLabels"
        , type: "table"
        , description: $"{{res:fenladex_jira_group_labels}}"
        , odataResourcePath: $"{coreApiV3Path}/groups/picker"
        , itemsJsonPath: "groups[*].labels[*]"
        , navigationProperty: "key"
        );
      AddGroupLabelFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "GroupLabels", null, null);
      // Label columns come first, then the owning group's columns through '::ancestor' under the
      // name 'group'.
      AddGroupFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "GroupLabels", "::ancestor", "group");

      // Unlike every other registration here, all arguments are passed by position, so their
      // meaning depends solely on the parameter order of AddODataEntity. Inserting or reordering a
      // parameter there would shift these values without a compile error wherever the types still
      // match. This is also the only call that passes ODataFieldSelectionMethod.NotRequired and an
      // English description literal alongside the resource key.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , "DefaultShareScope"
        , "table"
        , $"{{res:fenladex_jira_default_share_scope}}"
        , $"{coreApiV3Path}/filter/defaultShareScope"
        , null
        , null
        , false
        , null
        , ODataFieldSelectionMethod.NotRequired
        , null
        , null
        , null
        , null
        , null
        , "groups[*]"
        , null
        , null
        , null
        , null
        , true
        , false
        , false
        , false
        , "Default sharing settings for new filters and dashboards for a user."
        , null
        , null
        , null
        , true
        , true
        , true
        , null
        );
      // Attaches the default share scope column set to the entity registered just above, with no
      // ancestor columns.
      AddDefaultShareScopeFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "DefaultShareScope", null, null);

      // Third table on /applicationrole; defaultGroups[*] gives one row per default group of each
      // role.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "ApplicationRoleDefaultGroups"
        , type: "table"
        , description: $"{{res:fenladex_jira_application_role_default_groups}}"
        , odataResourcePath: $"{coreApiV3Path}/applicationrole"
        , itemsJsonPath: "defaultGroups[*]"
        , navigationProperty: "key"
        );
      AddApplicationRoleDefaultGroupFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "ApplicationRoleDefaultGroups", null, null);
      // As with ApplicationRoleGroups, the role's own columns follow through '::ancestor' under
      // the name 'application_role'.
      AddApplicationRoleFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "ApplicationRoleDefaultGroups", "::ancestor", "application_role");

      // Same project list as Projects, with projectKeys added to the expand list. projectKeys[*]
      // gives one row per key, so a project with two keys yields two rows, each repeating that
      // project's columns through the ancestor call below.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "ProjectKeys"
        , type: "table"
        , description: $"{{res:fenladex_jira_project_keys}}"
        , odataResourcePath: $"{coreApiV3Path}/project/?expand=description,lead,url,projectKeys,permissions"
        , itemsJsonPath: "projectKeys[*]"
        );

      // Key columns belong to the row; the project columns are read through '::ancestor' under the
      // name 'project'.
      AddProjectKeyFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "ProjectKeys", null, null);
      AddProjectFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "ProjectKeys", "::ancestor", "project");

      // Same pattern as ProjectKeys, with issueTypes expanded. The issue type column set used here
      // is also used by IssueTypes and the createmeta tables.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "ProjectIssueTypes"
        , type: "table"
        , description: $"{{res:fenladex_jira_project_issue_types}}"
        , odataResourcePath: $"{coreApiV3Path}/project/?expand=description,lead,url,issueTypes,permissions"
        , itemsJsonPath: "issueTypes[*]"
        );

      AddIssueTypeFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "ProjectIssueTypes", null, null);
      AddProjectFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "ProjectIssueTypes", "::ancestor", "project");

      // Uses issue createmeta with fields expanded. In fields.*, the .* selects each member of the
      // fields object rather than array elements, so each field of each issue type of each project
      // becomes one row.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "ProjectIssueTypeFields"
        , type: "table"
        , description: $"{{res:fenladex_jira_project_issue_type_fields}}"
        , odataResourcePath: $"{coreApiV3Path}/issue/createmeta?expand=projects.issuetypes.fields"
        , itemsJsonPath: "projects[*].issuetypes[*].fields.*"
        );
      // The ancestor depth follows the items path. One '::ancestor' step from a field reaches its
      // issue type, and two steps reach the project, matching projects[*].issuetypes[*].fields.*.
      AddIssueTypeFieldFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "ProjectIssueTypeFields", null, null);
      AddIssueTypeFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "ProjectIssueTypeFields", "::ancestor", "issue_type");
      AddProjectFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "ProjectIssueTypeFields", "::ancestor.::ancestor", "project");

      // Goes one level below ProjectIssueTypeFields into each field's allowedValues array, so a
      // field with five allowed values gives five rows.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "ProjectIssueTypeFieldDefaultValues"
        , type: "table"
        , description: $"{{res:fenladex_jira_project_issue_type_field_default_values}}"
        , odataResourcePath: $"{coreApiV3Path}/issue/createmeta?expand=projects.issuetypes.fields"
        , itemsJsonPath: "projects[*].issuetypes[*].fields.*.allowedValues[*]"
        );
      // Each extra '::ancestor' climbs one level of
      // projects[*].issuetypes[*].fields.*.allowedValues[*]: one step reaches the field, two the
      // issue type, three the project. Adding a level to the items path would need one more step
      // in every call below.
      AddAllowedValueFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "ProjectIssueTypeFieldDefaultValues", null, null);
      AddIssueTypeFieldFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "ProjectIssueTypeFieldDefaultValues", "::ancestor", "field");
      AddIssueTypeFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "ProjectIssueTypeFieldDefaultValues", "::ancestor.::ancestor", "issue_type");
      AddProjectFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "ProjectIssueTypeFieldDefaultValues", "::ancestor.::ancestor.::ancestor", "project");

      // First table function. The doubled braces in {{issueIdOrKey}} leave a literal
      // {issueIdOrKey} in the path, matching the parameter name. The items path 'fields' selects
      // the fields object of the single issue, and the issue searches further down select
      // issues[*].fields so the same issue columns apply.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "IssueByIdOrKey"
        , type: "tablefunction"
        , description: $"{{res:fenladex_jira_issue_by_id_or_key}}"
        , odataResourcePath: $"{coreApiV3Path}/issue/{{issueIdOrKey}}"
        , itemsJsonPath: "fields"
        , parameters: parametersIssueByIdOrKey
        );
      AddIssueFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "IssueByIdOrKey", null, null);

      // values[*].items[*] gives one row per changed item across all change log entries of the
      // issue.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "IssueChangeLogItemsByIdOrKey"
        , type: "tablefunction"
        , description: $"{{res:fenladex_jira_issue_change_log_items_by_id_or_key}}"
        , odataResourcePath: $"{coreApiV3Path}/issue/{{issueIdOrKey}}/changelog"
        , itemsJsonPath: "values[*].items[*]"
        , parameters: parametersIssueByIdOrKey
        );
      AddChangeLogItemFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "IssueChangeLogItemsByIdOrKey", null, null);
      // The change log entry holding each item is reached through '::ancestor' and named 'change'.
      AddChangeLogFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "IssueChangeLogItemsByIdOrKey", "::ancestor", "change");

      // One row per element of the issue's transitions array, using the shared issue parameter
      // list.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "IssueTransitionsByIdOrKey"
        , type: "tablefunction"
        , description: $"{{res:fenladex_jira_issue_transitions_by_id_or_key}}"
        , odataResourcePath: $"{coreApiV3Path}/issue/{{issueIdOrKey}}/transitions"
        , itemsJsonPath: "transitions[*]"
        , parameters: parametersIssueByIdOrKey
        );
      AddTransitionFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "IssueTransitionsByIdOrKey", null, null);

      // Read with no items path and no parameters, unlike the AttachmentMetadataById table
      // function that follows.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "AttachmentSettings"
        , type: "table"
        , description: $"{{res:fenladex_jira_attachments_settings}}"
        , odataResourcePath: $"{coreApiV3Path}/attachment/meta"
        );
      AddAttachmentSettingFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "AttachmentSettings", null, null);

      // The {id} placeholder matches the parameter in the shared parametersById list. No items
      // path is given.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "AttachmentMetadataById"
        , type: "tablefunction"
        , description: $"{{res:fenladex_jira_attachment_metadata_by_id}}"
        , odataResourcePath: $"{coreApiV3Path}/attachment/{{id}}"
        , parameters: parametersById
        );
      AddAttachmentMetadataFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "AttachmentMetadataById", null, null);

      // The expand asks for renderedBody on each comment, and comments[*] selects the comment
      // array as rows.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "IssueCommentsByIdOrKey"
        , type: "tablefunction"
        , description: $"{{res:fenladex_jira_issue_change_log_items_by_id_or_key}}"
        , odataResourcePath: $"{coreApiV3Path}/issue/{{issueIdOrKey}}/comment?expand=renderedBody"
        , itemsJsonPath: "comments[*]"
        , parameters: parametersIssueByIdOrKey
        );
      AddCommentFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "IssueCommentsByIdOrKey", null, null);

      // Fields and FieldClauses both read /field, the same resource the custom field registration
      // at the end of the method uses.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "Fields"
        , type: "table"
        , description: $"{{res:fenladex_jira_fields}}"
        , odataResourcePath: $"{coreApiV3Path}/field"
        );
      AddFieldFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "Fields", null, null);

      // No column helper is called for this table; its four columns are added one by one below.
      // Each row is one element of a field's clauseNames array, so a field with two clause names
      // gives two rows that repeat the field's id, key and name.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "FieldClauses"
        , type: "table"
        , description: $"{{res:fenladex_jira_field_clauses}}"
        , odataResourcePath: $"{coreApiV3Path}/field"
        , itemsJsonPath: "clauseNames[*]"
        );

      // '::ancestor.id' reads the id property of the field object that owns the clauseNames array.
      // The key and name columns below follow the same form.
      AddColumn
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , "FieldClauses"
        , "field_id"
        , "string"
        , true
        , null
        , "The ID of the field."
        , "::ancestor.id"
        );

      AddColumn
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , "FieldClauses"
        , "field_key"
        , "string"
        , true
        , null
        , "The key of the field."
        , "::ancestor.key"
        );

      AddColumn
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , "FieldClauses"
        , "field_name"
        , "string"
        , true
        , null
        , "The name of the field."
        , "::ancestor.name"
        );

      // '::self' takes the row item itself, which here is a single clause name and not an object,
      // so there is no property to read.
      AddColumn
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , "FieldClauses"
        , "clauseName"
        , "string"
        , true
        , null
        , "The name of the field clause."
        , "::self"
        );

      // Uses the shared parametersById list, the same one AttachmentMetadataById uses, with no
      // items path.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "IssueLinkById"
        , type: "tablefunction"
        , description: $"{{res:fenladex_jira_issue_link_by_id}}"
        , odataResourcePath: $"{coreApiV3Path}/issueLink/{{id}}"
        , parameters: parametersById
        );
      AddIssueLinkFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "IssueLinkById", null, null);

      // Link types are wrapped in an issueLinkTypes array, hence the items path.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "IssueLinkTypes"
        , type: "table"
        , description: $"{{res:fenladex_jira_issue_link_types}}"
        , odataResourcePath: $"{coreApiV3Path}/issueLinkType"
        , itemsJsonPath: "issueLinkTypes[*]"
        );
      AddIssueLinkTypeFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "IssueLinkTypes", null, null);

      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "FieldSettings"
        , type: "table"
        , description: $"{{res:fenladex_jira_field_settings}}"
        , odataResourcePath: $"{coreApiV3Path}/settings/columns"
        );
      AddFieldSettingFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "FieldSettings", null, null);

      // Schemes are listed under values. The two tables that follow use expand=all on the same
      // path to reach the nested event and notification arrays.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "NotificationSchemes"
        , type: "table"
        , description: $"{{res:fenladex_jira_notification_schemes}}"
        , odataResourcePath: $"{coreApiV3Path}/notificationscheme"
        , itemsJsonPath: "values[*]"
        );
      AddNotificationSchemeFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "NotificationSchemes", null, null);

      // values[*].notificationSchemeEvents[*] gives one row per event of each scheme; the scheme's
      // columns follow through '::ancestor' as 'scheme'.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "NotificationSchemeEvents"
        , type: "table"
        , description: $"{{res:fenladex_jira_notification_scheme_events}}"
        , odataResourcePath: $"{coreApiV3Path}/notificationscheme?expand=all"
        , itemsJsonPath: "values[*].notificationSchemeEvents[*]"
        );
      AddNotificationSchemeEventFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "NotificationSchemeEvents", null, null);
      AddNotificationSchemeFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "NotificationSchemeEvents", "::ancestor", "scheme");

      // Two levels below the schemes, giving one row per notification of each event of each
      // scheme.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "NotificationSchemeEventNotifications"
        , type: "table"
        , description: $"{{res:fenladex_jira_notification_scheme_event_notifications}}"
        , odataResourcePath: $"{coreApiV3Path}/notificationscheme?expand=all"
        , itemsJsonPath: "values[*].notificationSchemeEvents[*].notifications[*]"
        );
      AddNotificationFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "NotificationSchemeEventNotifications", null, null);
      // One '::ancestor' step from a notification reaches its event ('event'), and two steps reach
      // the scheme ('scheme'), mirroring the nesting in the items path.
      AddNotificationSchemeEventFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "NotificationSchemeEventNotifications", "::ancestor", "event");
      AddNotificationSchemeFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "NotificationSchemeEventNotifications", "::ancestor.::ancestor", "scheme");

      // Priorities, Resolutions and several tables further down are plain lookups: a path with no
      // items path, navigation property or parameters, followed by one column helper call.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "Priorities"
        , type: "table"
        , description: $"{{res:fenladex_jira_priorities}}"
        , odataResourcePath: $"{coreApiV3Path}/priority"
        );
      AddPriorityFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "Priorities", null, null);

      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "Resolutions"
        , type: "table"
        , description: $"{{res:fenladex_jira_resolutions}}"
        , odataResourcePath: $"{coreApiV3Path}/resolution"
        );
      AddResolutionFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "Resolutions", null, null);

      // Remote links of one issue, with no items path, filled from the shared issue id-or-key
      // parameter.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "IssueRemoteLinksByIdOrKey"
        , type: "tablefunction"
        , description: $"{{res:fenladex_jira_issue_remote_links_by_id_or_key}}"
        , odataResourcePath: $"{coreApiV3Path}/issue/{{issueIdOrKey}}/remotelink"
        , parameters: parametersIssueByIdOrKey
        );
      AddRemoteLinkFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "IssueRemoteLinksByIdOrKey", null, null);

      // Uses /search with issues[*].fields, so each issue's fields object becomes a row and the
      // same issue columns as IssueByIdOrKey apply.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "IssuesByProjectKey"
        , type: "tablefunction"
        , description: $"{{res:fenladex_jira_issues_by_project_key}}"
        , odataResourcePath: $"{coreApiV3Path}/search"
        , itemsJsonPath: "issues[*].fields"
        , parameters: parametersIssuesByProjectKey
        );
      AddIssueFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "IssuesByProjectKey", null, null);

      // Same path, items path and columns as IssuesByProjectKey; the two differ only in their
      // parameter list.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "IssuesByJql"
        , type: "tablefunction"
        , description: $"{{res:fenladex_jira_issues_by_jql}}"
        , odataResourcePath: $"{coreApiV3Path}/search"
        , itemsJsonPath: "issues[*].fields"
        , parameters: parametersIssuesByJql
        );
      AddIssueFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "IssuesByJql", null, null);

      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "IssueTypes"
        , type: "table"
        , description: $"{{res:fenladex_jira_issue_types}}"
        , odataResourcePath: $"{coreApiV3Path}/issuetype"
        );
      AddIssueTypeFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "IssueTypes", null, null);

      // Rows of voters[*] use the user column set, as do the watcher, MySelf, Users and
      // UserByAccountId tables.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "IssueVotesByIdOrKey"
        , type: "tablefunction"
        , description: $"{{res:fenladex_jira_issue_votes_by_id_or_key}}"
        , odataResourcePath: $"{coreApiV3Path}/issue/{{issueIdOrKey}}/votes"
        , itemsJsonPath: "voters[*]"
        , parameters: parametersIssueByIdOrKey
        );
      AddUserFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "IssueVotesByIdOrKey", null, null);

      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "IssueWatchersByIdOrKey"
        , type: "tablefunction"
        , description: $"{{res:fenladex_jira_issue_watchers_by_id_or_key}}"
        , odataResourcePath: $"{coreApiV3Path}/issue/{{issueIdOrKey}}/watchers"
        , itemsJsonPath: "watchers[*]"
        , parameters: parametersIssueByIdOrKey
        );
      AddUserFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "IssueWatchersByIdOrKey", null, null);

      // worklogs[*] gives one row per worklog entry of the issue.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "IssueWorklogsByIdOrKey"
        , type: "tablefunction"
        , description: $"{{res:fenladex_jira_issue_worklogs_by_id_or_key}}"
        , odataResourcePath: $"{coreApiV3Path}/issue/{{issueIdOrKey}}/worklog"
        , itemsJsonPath: "worklogs[*]"
        , parameters: parametersIssueByIdOrKey
        );
      AddWorklogFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "IssueWorklogsByIdOrKey", null, null);

      // The entity name comes from RESOURCE_NAME_APPLICATION_PROPERTIES, and the column call below
      // uses the same constant, so the two names cannot drift apart.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: RESOURCE_NAME_APPLICATION_PROPERTIES
        , type: "table"
        , description: $"{{res:fenladex_jira_application_properties}}"
        , odataResourcePath: $"{coreApiV3Path}/application-properties"
        , navigationProperty: "key"
        );
      AddApplicationPropertyFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, RESOURCE_NAME_APPLICATION_PROPERTIES, null, null);

      // Shares the application property column set with the table above, reading the
      // advanced-settings sub-path and keeping navigationProperty 'key'.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "ApplicationAdvancedSettings"
        , type: "table"
        , description: $"{{res:fenladex_jira_application_advanced_settings}}"
        , odataResourcePath: $"{coreApiV3Path}/application-properties/advanced-settings"
        , navigationProperty: "key"
        );
      AddApplicationPropertyFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "ApplicationAdvancedSettings", null, null);

      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "GlobalSettings"
        , type: "table"
        , description: $"{{res:fenladex_jira_global_settings}}"
        , odataResourcePath: $"{coreApiV3Path}/configuration"
        , navigationProperty: "key"
        );
      AddGlobalSettingFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "GlobalSettings", null, null);

      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "MyLocale"
        , type: "table"
        , description: $"{{res:fenladex_jira_my_locale}}"
        , odataResourcePath: $"{coreApiV3Path}/mypreferences/locale"
        );
      AddLocaleFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "MyLocale", null, null);

      // The current user's record, read with the shared user column set.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "MySelf"
        , type: "table"
        , description: $"{{res:fenladex_jira_my_self}}"
        , odataResourcePath: $"{coreApiV3Path}/myself"
        );
      AddUserFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "MySelf", null, null);

      // permissions.* selects every member of the permissions object, so each permission becomes
      // one row.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "Permissions"
        , type: "table"
        , description: $"{{res:fenladex_jira_permissions}}"
        , odataResourcePath: $"{coreApiV3Path}/permissions"
        , itemsJsonPath: "permissions.*"
        );
      AddPermissionFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "Permissions", null, null);

      // Schemes sit in a permissionSchemes array; the grant table below reuses this path one level
      // deeper.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "PermissionSchemes"
        , type: "table"
        , description: $"{{res:fenladex_jira_permission_schemes}}"
        , odataResourcePath: $"{coreApiV3Path}/permissionscheme"
        , itemsJsonPath: "permissionSchemes[*]"
        );
      AddColumns_PermissionSchemes(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "PermissionSchemes", null, null);

      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "PermissionSchemeGrants"
        , type: "table"
        , description: $"{{res:fenladex_jira_permission_scheme_grants}}"
        , odataResourcePath: $"{coreApiV3Path}/permissionscheme"
        , itemsJsonPath: "permissionSchemes[*].permissions[*]"
        );
      // Grant columns come first, then the owning scheme's columns through '::ancestor' under the
      // name 'scheme'.
      AddColumns_PermissionGrants(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "PermissionSchemeGrants", null, null);
      AddColumns_PermissionSchemes(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "PermissionSchemeGrants", "::ancestor", "scheme");

      // The three JQL tables all read /jql/autocompletedata and differ only in which array they
      // select: visibleFieldNames, visibleFunctionNames or jqlReservedWords. Each name comes from
      // a RESOURCE_NAME_ constant that its column call repeats.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: RESOURCE_NAME_JQL_VISIBLE_FIELD_NAMES
        , type: "table"
        , description: $"{{res:fenladex_jira_jql_visible_field_names}}"
        , odataResourcePath: $"{coreApiV3Path}/jql/autocompletedata"
        , itemsJsonPath: "visibleFieldNames[*]"
        , navigationProperty: "key"
        );
      AddJqlFieldNameFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, RESOURCE_NAME_JQL_VISIBLE_FIELD_NAMES, null, null);

      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: RESOURCE_NAME_JQL_VISIBLE_FUNCTION_NAMES
        , type: "table"
        , description: $"{{res:fenladex_jira_jql_visible_function_names}}"
        , odataResourcePath: $"{coreApiV3Path}/jql/autocompletedata"
        , itemsJsonPath: "visibleFunctionNames[*]"
        , navigationProperty: "key"
        );
      AddJqlFunctionNameFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, RESOURCE_NAME_JQL_VISIBLE_FUNCTION_NAMES, null, null);

      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: RESOURCE_NAME_JQL_RESERVED_WORDS
        , type: "table"
        , description: $"{{res:fenladex_jira_jql_reserved_words}}"
        , odataResourcePath: $"{coreApiV3Path}/jql/autocompletedata"
        , itemsJsonPath: "jqlReservedWords[*]"
        , navigationProperty: "key"
        );
      AddJqlReservedWordFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, RESOURCE_NAME_JQL_RESERVED_WORDS, null, null);

      // Labels are listed under values, hence values[*].
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "Labels"
        , type: "table"
        , description: $"{{res:fenladex_jira_labels}}"
        , odataResourcePath: $"{coreApiV3Path}/label"
        , itemsJsonPath: "values[*]"
        );
      AddLabelFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "Labels", null, null);

      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "Roles"
        , type: "table"
        , description: $"{{res:fenladex_jira_roles}}"
        , odataResourcePath: $"{coreApiV3Path}/role"
        );
      AddRoleFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "Roles", null, null);

      // The project statuses, roles, components and versions table functions fill {projectIdOrKey}
      // from the shared parametersByProjectIdOrKey list, and none of them declares an items path.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "ProjectStatusesByIdOrKey"
        , type: "tablefunction"
        , description: $"{{res:fenladex_jira_project_statuses_by_id_or_key}}"
        , odataResourcePath: $"{coreApiV3Path}/project/{{projectIdOrKey}}/statuses"
        , parameters: parametersByProjectIdOrKey
        );
      AddProjectStatusFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "ProjectStatusesByIdOrKey", null, null);

      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "ProjectRolesByIdOrKey"
        , type: "tablefunction"
        , description: $"{{res:fenladex_jira_project_roles_by_id_or_key}}"
        , odataResourcePath: $"{coreApiV3Path}/project/{{projectIdOrKey}}/roledetails"
        , parameters: parametersByProjectIdOrKey
        );
      AddProjectRoleFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "ProjectRolesByIdOrKey", null, null);

      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "ProjectCategories"
        , type: "table"
        , description: $"{{res:fenladex_jira_project_categories}}"
        , odataResourcePath: $"{coreApiV3Path}/projectCategory"
        );
      AddProjectCategoryFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "ProjectCategories", null, null);

      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "ProjectComponentsByIdOrKey"
        , type: "tablefunction"
        , description: $"{{res:fenladex_jira_project_components_by_id_or_key}}"
        , odataResourcePath: $"{coreApiV3Path}/project/{{projectIdOrKey}}/components"
        , parameters: parametersByProjectIdOrKey
        );
      AddProjectComponentFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "ProjectComponentsByIdOrKey", null, null);

      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "ProjectVersionsByIdOrKey"
        , type: "tablefunction"
        , description: $"{{res:fenladex_jira_project_components_by_id_or_key}}"
        , odataResourcePath: $"{coreApiV3Path}/project/{{projectIdOrKey}}/version"
        , parameters: parametersByProjectIdOrKey
        );
      AddProjectVersionFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "ProjectVersionsByIdOrKey", null, null);

      // Written on one line, but the same kind of plain table registration as the multi-line
      // calls.
      AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, entityName: "ProjectTypes", type: "table", description: $"{{res:fenladex_jira_project_types}}", odataResourcePath: $"{coreApiV3Path}/project/type");
      AddProjectTypeFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "ProjectTypes", null, null);

      // Uses the {projectId} placeholder from its own parameter list and selects each element of
      // hierarchy[*] as a row.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "ProjectIssueTypeHierarchiesById"
        , type: "tablefunction"
        , description: $"{{res:fenladex_jira_project_issue_type_hierarchies_by_id_or_key}}"
        , odataResourcePath: $"{coreApiV3Path}/project/{{projectId}}/hierarchy"
        , itemsJsonPath: "hierarchy[*]"
        , parameters: parametersProjectIssueTypeHierarchyById
        );
      AddProjectIssueTypeHierarchyFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "ProjectIssueTypeHierarchiesById", null, null);

      // Users takes the /users response with no items path and the shared user column set.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "Users"
        , type: "table"
        , description: $"{{res:fenladex_jira_users}}"
        , odataResourcePath: $"{coreApiV3Path}/users"
        );
      AddUserFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "Users", null, null);

      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "AppWebhooks"
        , type: "table"
        , description: $"{{res:fenladex_jira_app_webhooks}}"
        , odataResourcePath: $"{coreApiV3Path}/webhook"
        );
      AddWebhookFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "AppWebhooks", null, null);

      // Workflows come from the workflow search path and are listed under values.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "Workflows"
        , type: "table"
        , description: $"{{res:fenladex_jira_workflows}}"
        , odataResourcePath: $"{coreApiV3Path}/workflow/search"
        , itemsJsonPath: "values[*]"
        );
      AddWorkflowFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "Workflows", null, null);

      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "WorkflowStatuses"
        , type: "table"
        , description: $"{{res:fenladex_jira_workflow_statuses}}"
        , odataResourcePath: $"{coreApiV3Path}/status"
        );
      AddStatusFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "WorkflowStatuses", null, null);

      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "WorkflowStatusCategories"
        , type: "table"
        , description: $"{{res:fenladex_jira_workflow_status_categories}}"
        , odataResourcePath: $"{coreApiV3Path}/statuscategory"
        );
      AddStatusCategoryFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "WorkflowStatusCategories", null, null);

      // TimeTrackingProviderSelected and TimeTrackingProviders share
      // AddTimeTrackingProviderFields. One reads the selected provider and the other the provider
      // list, both with navigationProperty 'key'.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "TimeTrackingProviderSelected"
        , type: "table"
        , description: $"{{res:fenladex_jira_selected_time_tracking_provider}}"
        , odataResourcePath: $"{coreApiV3Path}/configuration/timetracking"
        , navigationProperty: "key"
        );
      AddTimeTrackingProviderFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "TimeTrackingProviderSelected", null, null);

      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "TimeTrackingProviders"
        , type: "table"
        , description: $"{{res:fenladex_jira_time_tracking_providers}}"
        , odataResourcePath: $"{coreApiV3Path}/configuration/timetracking/list"
        , navigationProperty: "key"
        );
      AddTimeTrackingProviderFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "TimeTrackingProviders", null, null);

      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "TimeTrackingSettings"
        , type: "table"
        , description: $"{{res:fenladex_jira_time_tracking_settings}}"
        , odataResourcePath: $"{coreApiV3Path}/configuration/timetracking/options"
        , navigationProperty: "key"
        );
      AddTimeTrackingSettingFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "TimeTrackingSettings", null, null);

      // Screens, WorkflowSchemes and ScreenSchemes are each read from the values array of their
      // response.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "Screens"
        , type: "table"
        , description: $"{{res:fenladex_jira_screens}}"
        , odataResourcePath: $"{coreApiV3Path}/screens"
        , itemsJsonPath: "values[*]"
        );
      AddScreenFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "Screens", null, null);

      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "WorkflowSchemes"
        , type: "table"
        , description: $"{{res:fenladex_jira_workflow_schemes}}"
        , odataResourcePath: $"{coreApiV3Path}/workflowscheme"
        , itemsJsonPath: "values[*]"
        );
      AddWorkflowSchemeFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "WorkflowSchemes", null, null);

      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "ScreenSchemes"
        , type: "table"
        , description: $"{{res:fenladex_jira_screen_schemes}}"
        , odataResourcePath: $"{coreApiV3Path}/screenscheme"
        , itemsJsonPath: "values[*]"
        );
      AddScreenSchemeFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "ScreenSchemes", null, null);

      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "ServerInformation"
        , type: "table"
        , description: $"{{res:fenladex_jira_server_info}}"
        , odataResourcePath: $"{coreApiV3Path}/serverInfo"
        , navigationProperty: "key"
        );
      AddServerInformationFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "ServerInformation", null, null);

      // The doubled braces leave user?accountId={accountId} in the path, so the placeholder sits
      // in the query string.
      AddODataEntity
        (owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , catalog
        , schema
        , entityName: "UserByAccountId"
        , type: "tablefunction"
        , description: $"{{res:fenladex_jira_user_by_account_id}}"
        , odataResourcePath: $"{coreApiV3Path}/user?accountId={{accountId}}"
        , parameters: parametersUserByAccountId
        );
      AddUserFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, schema, "UserByAccountId", null, null);

      // The same /rest/api/3/field resource that Fields reads, passed on to the custom field
      // registration.
      string resourcePath = coreApiV3Path + "/field";

      // Called after every entity above has been added to dataContainerMetadata. Any table named
      // in TablesToAddCustomFieldsTo that this method registers therefore already exists when
      // RegisterCustomFields runs.
      RegisterCustomFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, resourcePath, TablesToAddCustomFieldsTo, catalog, schema);
    }
  }
}
