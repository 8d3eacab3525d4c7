
/*
 * Maps Jira REST endpoints to named data sources. Each endpoint gets one _connect_all_get_simple
 * call that pairs a resource name and an action word (get, list, search, bulk, picker, query) with
 * a path segment placed after apiFirstPart. Every method takes the same context arguments (gs,
 * executionOptions, dataContainerMetadata, schemaName, tableName, otherApi) and forwards them
 * unchanged to every call it makes. Three methods then hand off to a child method, passing a root
 * from _combine_path and an OData method built from null and a segment, so the child can resolve
 * short relative segments against that root. The calls in each method run in the order written.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;
using Draritix.Sql;

namespace Draritix.Data.Providers.Atlassian
{
  /// <summary>
  /// Resource providers to Jira REST.
  /// </summary>
  public partial class JiraProvider : AtlassianBaseProvider
  {
    /// <summary>
    /// Covers data-policy resources. The project policy, the policy list and the plans list sit
    /// directly under apiFirstPart, and plan sub-resources are handed to
    /// _jira_app_data_policy_plan_get after them.
    /// </summary>
    private void _jira_app_data_policy_get(GlobalState gs,
      ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata,
      string schemaName, string tableName, string otherApi, string apiFirstPart, string odataMethod)
    {
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_projects", "get", true, apiFirstPart, "datapolicy/project", null, odataMethod, null);
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_governance_datapolicies", "get", true, apiFirstPart, "datapolicy", null, odataMethod, null);
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_governance_datapolicies_plans", "list", true, apiFirstPart, "plans", null, odataMethod, null);
      // The child root is apiFirstPart combined with "plans", the same segment as the plans list
      // above, so the child's "tasks" segment resolves beneath plans. Its OData method is built
      // from null and "plans", not from this method's odataMethod argument.
      _jira_app_data_policy_plan_get(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, _combine_path(apiFirstPart, "plans"), _combine_odata_method(null, "plans"));
    }

    /// <summary>
    /// Covers project resources under apiFirstPart. Most use the get action, while components and
    /// versions use search and the plans entry uses list. The roles list is requested on its own
    /// before role sub-resources are handed to the child method.
    /// </summary>
    private void _jira_projects_get(GlobalState gs,
      ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata,
      string schemaName, string tableName, string otherApi, string apiFirstPart, string odataMethod)
    {
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "plans", "list", true, apiFirstPart, "project/plans", null, odataMethod, null);
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_groups", "get", true, apiFirstPart, "project/groups", null, odataMethod, null);
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_projects", "get", true, apiFirstPart, "project", null, odataMethod, null);
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_projects_search", "get", true, apiFirstPart, "project/search", null, odataMethod, null);
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_projects_categories", "get", true, apiFirstPart, "projectCategory", null, odataMethod, null);
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_projects_types", "get", true, apiFirstPart, "project/type", null, odataMethod, null);
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_projects_recent", "get", true, apiFirstPart, "project/recent", null, odataMethod, null);
      // Components and versions are passed the search action rather than get, and the action word
      // reaches _connect_all_get_simple exactly as written here.
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_projects_components", "search", true, apiFirstPart, "component", null, odataMethod, null);
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_projects_statuses", "get", true, apiFirstPart, "statuses", null, odataMethod, null);
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_projects_versions", "search", true, apiFirstPart, "version", null, odataMethod, null);
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_projects_roles", "get", true, apiFirstPart, "role", null, odataMethod, null);
      // Role sub-resources are rooted at apiFirstPart combined with "role", the same segment
      // used on the line above.
      _jira_project_roles_get(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, _combine_path(apiFirstPart, "role"), _combine_odata_method(null, "roles"));
    }

    /// <summary>
    /// Holds one call, which resolves "tasks" against whatever root it receives.
    /// _jira_app_data_policy_get supplies apiFirstPart plus "plans", but a caller passing a
    /// different root would place the same segment elsewhere.
    /// </summary>
    private void _jira_app_data_policy_plan_get(GlobalState gs,
      ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata,
      string schemaName, string tableName, string otherApi, string apiFirstPart, string odataMethod)
    {
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_groups", "get", true, apiFirstPart, "tasks", null, odataMethod, null);
    }

    /// <summary>
    /// Covers admin account resources. It spells out full admin/accounts/... segments under
    /// apiFirstPart, then hands privacy policy sub-resources to a child method.
    /// </summary>
    private void _jira_admin_accounts_get(GlobalState gs,
      ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata,
      string schemaName, string tableName, string otherApi, string apiFirstPart, string odataMethod)
    {
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "plans", "list", true, apiFirstPart, "admin/accounts/plans", null, odataMethod, null);
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_groups", "get", true, apiFirstPart, "admin/accounts/groups", null, odataMethod, null);
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_projects", "get", true, apiFirstPart, "admin/accounts/projects", null, odataMethod, null);
      // The child root is apiFirstPart plus "privacy/policy" and does not include admin/accounts.
      // The privacy policy segments therefore resolve outside the admin/accounts paths used by the
      // three calls above.
      _jira_admin_accounts_privacy_policy_get(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, _combine_path(apiFirstPart, "privacy/policy"), _combine_odata_method(null, "privacy/policy"));
    }

    /// <summary>
    /// Covers user resources as independent calls under apiFirstPart. It does not chain to any
    /// child method.
    /// </summary>
    private void _jira_user_get(GlobalState gs,
      ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata,
      string schemaName, string tableName, string otherApi, string apiFirstPart, string odataMethod)
    {
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_users", "get", true, apiFirstPart, "user", null, odataMethod, null);
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_users_info", "get", true, apiFirstPart, "user/info", null, odataMethod, null);
      // These three key-mapping calls share the segment "key" and differ in the ninth argument
      // (externalId, username, accountId). They are the only calls here with a non-null value in
      // that position, so the table name together with that value is what tells them apart.
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_users_keystoexternalids", "bulk", true, apiFirstPart, "key", "externalId", odataMethod, null);
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_users_keystousernames", "bulk", true, apiFirstPart, "key", "username", odataMethod, null);
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_users_keystoaccountids", "bulk", true, apiFirstPart, "key", "accountId", odataMethod, null);
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_users_ids", "get", true, apiFirstPart, "user/ids", null, odataMethod, null);
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_users_bulk", "bulk", true, apiFirstPart, "user/bulk", null, odataMethod, null);
      // Picker and assignable user searches both use the picker action. The bulk user lookup above
      // uses bulk, like the key mappings.
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_users_picker", "picker", true, apiFirstPart, "user/picker", null, odataMethod, null);
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_users_assignable", "picker", true, apiFirstPart, "user/assignable", null, odataMethod, null);
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_users_exporttime", "get", true, apiFirstPart, "user/exportTime", null, odataMethod, null);
      // The extended lookup nests two levels deeper, under user/search. The other user segments
      // sit one level below user.
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_users_extended", "get", true, apiFirstPart, "user/search/getUsersExtended", null, odataMethod, null);
    }

    /// <summary>
    /// Covers licensed SSO configuration: the configuration itself, then its groups and domains
    /// sub-paths, all under apiFirstPart.
    /// </summary>
    private void _jira_licensedssoconfig_get(GlobalState gs,
      ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata,
      string schemaName, string tableName, string otherApi, string apiFirstPart, string odataMethod)
    {
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_licensedssoconfig", "get", true, apiFirstPart, "licensedssoconfig", null, odataMethod, null);
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_groups", "get", true, apiFirstPart, "licensedssoconfig/groups", null, odataMethod, null);
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_licensedssoconfig_domains", "get", true, apiFirstPart, "licensedssoconfig/domains", null, odataMethod, null);
    }

    /// <summary>
    /// Covers service desk resources. Desks and request types use the query action; queues and
    /// organizations use get.
    /// </summary>
    private void _jira_servicedesk_get(GlobalState gs,
      ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata,
      string schemaName, string tableName, string otherApi, string apiFirstPart, string odataMethod)
    {
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_servicedesk", "query", true, apiFirstPart, "servicedesk", null, odataMethod, null);
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_request_types", "query", true, apiFirstPart, "requesttype", null, odataMethod, null);
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_servicedesk_queues", "get", true, apiFirstPart, "queue", null, odataMethod, null);
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_servicedesk_organizations", "get", true, apiFirstPart, "organization", null, odataMethod, null);
    }

    /// <summary>
    /// Every call here uses the list action with a single relative segment. apiFirstPart must
    /// therefore already carry the privacy/policy root, which _jira_admin_accounts_get supplies.
    /// </summary>
    private void _jira_admin_accounts_privacy_policy_get(GlobalState gs,
      ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata,
      string schemaName, string tableName, string otherApi, string apiFirstPart, string odataMethod)
    {
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_users_privacy_policy_get_highlights", "list", true, apiFirstPart, "highlights", null, odataMethod, null);
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_users_privacy_policy_get_translations", "list", true, apiFirstPart, "translations", null, odataMethod, null);
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_users_privacy_policy_get_versions", "list", true, apiFirstPart, "versions", null, odataMethod, null);
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_users_privacy_policy_get_sections", "list", true, apiFirstPart, "sections", null, odataMethod, null);
    }

    /// <summary>
    /// Makes a single call for JQL autocomplete data at jql/autocompletedata under apiFirstPart,
    /// with no child hand-off.
    /// </summary>
    private void _jira_autocompletedata_get(GlobalState gs,
      ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata,
      string schemaName, string tableName, string otherApi, string apiFirstPart, string odataMethod)
    {
      _connect_all_get_simple(gs, executionOptions, dataContainerMetadata, schemaName, tableName, otherApi, "atlassian_jira_autocompletedata", "get", true, apiFirstPart, "jql/autocompletedata", null, odataMethod, null);
    }
  }
}
