/*
 * Configures the generic Swagger HTTP provider for GitLab by adding GitLab-specific constants,
 * naming tables and discovery metadata on top of the base class, which receives the owner,
 * execution options and SQL execution step unchanged. Two static dictionaries, shared by every
 * instance, rename API content: one groups section names such as Access_requests under coarser
 * labels such as Security, and the other turns keys built from joined path parts, for example
 * ProjectsIdRepositoryCommitsSha, into table names such as CommitShasByProjectId. Both are filled
 * by collection initializers, which call Add, so a repeated key throws when the type initializes.
 * Lookups use the default ordinal, case-sensitive comparer, so Job and job would be different
 * keys. Instance fields hold the base address, token mode, predefined queries and file tree for
 * each provider object. The overrides place the provider in the business apps discovery group and
 * report every object as unlicensed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Draritix.Data.Providers.FileManagement;

#pragma warning disable CA1416
#pragma warning disable SYSLIB0014
#pragma warning disable CA1068

namespace Draritix.Data.Providers.GitLab;

/// <summary>
/// Swagger/OpenAPI provider for GitLab.
/// </summary>
public class GitLabProvider : 
    Draritix.Data.Providers.Swagger.Http.SwaggerHttpProvider
{
    private const string PROVIDER_CATEGORY = "GitLab";
    private const string FILE_MANAGEMENT_TREE = "Views";
    private const string CATEGORY_VARIOUS = "Various";

    /// <summary>
    /// Internal rather than private, so other types in the same assembly can read the setting under
    /// the same key; the value is a setting name, not a URL.
    /// </summary>
    internal const string ServerSettingKey = "server";
    private const string PARAMETER_USE_PERSONAL_ACCESS_TOKEN = "use-personal-access-token";

    private const string DEFAULT_SERVER_URL = "https://gitlab.com";
    /// <summary>
    /// Token mode starts off; because this is a const, the literal false is copied into every place
    /// that reads it.
    /// </summary>
    private const bool DEFAULT_USE_PERSONAL_ACCESS_TOKEN = false;

    /// <summary>
    /// Per-instance state, unlike the static naming tables, so each provider object can hold its
    /// own server address; as a reference field it is null until assigned.
    /// </summary>
    private string _baseAddress;
    /// <summary>
    /// Per-instance token-mode flag; a bool field starts as false, which matches
    /// DEFAULT_USE_PERSONAL_ACCESS_TOKEN before any assignment.
    /// </summary>
    private bool _usePersonalAccessToken;

    /// <summary>
    /// Applicable OAuth scopes.
    /// </summary>
    private const string OAUTH_SCOPES = "api read_api read_user create_runner manage_runner k8s_proxy read_repository write_repository read_registry write_registry read_observability write_observability ai_features sudo admin_mode read_service_ping openid profile email";

    /// <summary>
    /// Relation name used in a Link response header; GitLab marks the URL of the following page
    /// with rel="next" and leaves that entry out on the last page, so its absence ends a page walk.
    /// </summary>
    private const string LINK_NEXT = "next";
    /// <summary>
    /// Paging parameters of the GitLab REST API: per_page sets the page size and page counts from
    /// one, so per_page=100&amp;page=3 asks for items 201 to 300, since (3 - 1) * 100 + 1 = 201.
    /// </summary>
    private const string QUERY_PARAMETER_PER_PAGE = "per_page";
    private const string QUERY_PARAMETER_PAGE = "page";
    /// <summary>
    /// Ordering parameters: order_by names the field and sort takes asc or desc, so
    /// order_by=id&amp;sort=asc keeps the order fixed while pages are walked one after another.
    /// </summary>
    private const string QUERY_PARAMETER_ORDER_BY = "order_by";
    private const string QUERY_PARAMETER_SORT = "sort";

    /// <summary>
    /// Per-instance set of predefined queries; as a reference field it is null until assigned, so
    /// any reader must cope with that state.
    /// </summary>
    private PredefinedQueryDefinitions _predefinedQueryDefinitions;

    /// <summary>
    /// Date the driver was created.
    /// </summary>
    private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2017, 12, 27);

    /// <summary>
    /// Date of the last full review of the driver.
    /// </summary>
    private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2017, 12, 27);
    
    /// <summary>
    /// Response header names; HTTP header names are matched without regard to case, so the mixed
    /// casing of these three values matters only if they are compared ordinally.
    /// </summary>
    private const string HEADER_KEY_META = "x-gitlab-meta";
    /// <summary>
    /// X-Request-ID carries GitLab's identifier for a request and CF-RAY carries the Cloudflare ray
    /// identifier, which gives two ids for matching a failed call with the server's records.
    /// </summary>
    private const string HEADER_KEY_REQUEST_ID_GITLAB = "X-Request-ID";
    private const string HEADER_KEY_REQUEST_ID_CLOUDFLARE = "CF-RAY";
  
    /// <summary>
    /// View.
    /// </summary>
    [Localizable(false)]
    private static readonly Dictionary<string, string> _endpointViews = new ();

    /// <summary>
    /// Descriptions.
    /// </summary>
    [Localizable(false)]
    private static readonly Dictionary<string, string> _endpointTableDescriptions = new()
{
{"Access_requests","Security"}
,{"Admin","Security"}
,{"Alert_management","Projects"}
,{"Application","Applications"}
,{"Applications","Applications"}
,{"Avatar","Users"}
,{"Badges","Badges"}
,{"Batched_background_migrations","Migrations"}
,{"Branches","Branches"}
,{"Broadcast_messages","BroadcastMessages"}
,{"Bulk_imports","BulkImports"}
,{"Ci_lint","ContinuousIntegration"}
,{"Ci_resource_groups","ContinuousIntegration"}
,{"Ci_variables","ContinuousIntegration"}
,{"Cluster_agents","Clusters"}
,{"Clusters","Clusters"}
,{"Commits","Commits"}
,{"Composer_packages","Packages"}
,{"Conan_packages","Packages"}
,{"Container_registry","Registries"}
,{"Debian_distribution","Debian"}
,{"Debian_packages","Packages"}
,{"Deploy_keys","Deployments"}
,{"Deploy_tokens","Deployments"}
,{"Deployments","Deployments"}
,{"Environments","Environments"}
,{"Error_tracking_client_keys","ErrorTracking"}
,{"Error_tracking_project_settings","ErrorTracking"}
,{"Events","Events"}
,{"Feature_flags","Features"}
,{"Feature_flags_user_lists","Features"}
,{"Features","Features"}
,{"Freeze_periods","FreezePeriods"}
,{"Generic_packages","Packages"}
,{"Geo","Geo"}
,{"Go_proxy","Packages"}
,{"Group_access_tokens","Groups"}
,{"Group_avatar","Groups"}
,{"Group_export","Groups"}
,{"Group_packages","Packages"}
,{"Groups","Groups"}
,{"Helm_packages","Packages"}
,{"Integrations","Integrations"}
,{"Invitations","Invitations"}
,{"Issue_links","Issues"}
,{"Job","Jobs"}
,{"Jobs","Jobs"}
,{"Keys","Keys"}
,{"Maven_packages","Packages"}
,{"Members","Groups"}
,{"Merge_requests","MergeRequests"}
,{"Metadata","Metadata"}
,{"Ml_model_registry","Registries"}
,{"Namespaces","Namespaces"}
,{"Native","Native"}
,{"Npm_packages","Packages"}
,{"Nuget_packages","Packages"}
,{"Package_files","Packages"}
,{"Pages","Pages"}
,{"Pages_domains","Pages"}
,{"Personal_access_tokens","Security"}
,{"Plan_limits","Plan"}
,{"Project_access_tokens","Projects"}
,{"Project_avatar","Projects"}
,{"Project_export","Projects"}
,{"Project_hooks","Projects"}
,{"Project_import","Projects"}
,{"Project_packages","Packages"}
,{"Project_repository_storage_moves","Migrations"}
,{"Project_snippets","Projects"}
,{"Projects","Projects"}
,{"Projects_job_token_scope","Projects"}
,{"Protected_tags","Tags"}
,{"Pypi_packages","Packages"}
,{"Release_links","Releases"}
,{"Releases","Releases"}
,{"Remote_mirrors","RemoteMirrors"}
,{"Resource_milestone_events","ResourceMilestoneEvents"}
,{"Rpm_packages","Packages"}
,{"Rubygem_packages","Packages"}
,{"Runners","Runners"}
,{"Secure_files","SecureFiles"}
,{"Snippet_repository_storage_moves","Migrations"}
,{"Snippets","Snippets"}
,{"System_hooks","SystemHooks"}
,{"Tags","Tags"}
,{"Terraform_registry","Registries"}
,{"Terraform_state","TerraformStates"}
,{"Topics","Topics"}
,{"Unleash_api","Unleash"}
,{"Usage_data","Usage"}
,{"User","Users"}
,{"User_counts","Users"}
,{"Users","Users"}
,{"Web_commits","Commits"}
,{"Wikis","Wikis"}
};

/// <summary>
/// View/method combination descriptions.
/// </summary>
[Localizable(false)]
private static readonly Dictionary<string, string> _endpointMethodDescriptions = new()
{
{"TopicsId","TopicById"}
,{"AdminClustersClusterId","AdminClustersById"}
,{"AdminDatabasesDatabaseNameDictionaryTablesTableName","AdminDatabaseNameTablesByDatabaseAndTable"}
,{"AdminDatabasesDatabaseNameDictionaryTablesTableName_Feature_categories","AdminDatabaseNameTableFeatureCategoriesByDatabaseAndTable"}
,{"ApplicationAppearance","ApplicationAppearances"}
,{"BroadcastMessagesId","BroadcastMessagesById"}
,{"BulkImportsEntities","BulkImportEntities"}
,{"BulkImportsEntities_Failures","BulkImportEntityFailures"}
,{"BulkImportsImportId","BulkImportById"}
,{"BulkImportsImportIdEntities","BulkImportEntitiesById"}
,{"BulkImportsImportIdEntitiesEntityId","BulkImportEntitiesByEntityId"}
,{"BulkImportsImportIdEntitiesEntityIdFailures","BulkImportEntityFailures2ByEntityId"}
,{"BulkImportsImportIdEntitiesEntityId_Failures","BulkImportEntityFailuresByEntityId"}
,{"BulkImportsImportIdEntities_Failures","BulkImportEntityFailuresById"}
,{"GroupsIdBadges","GroupBadgesByGroupId"}
,{"GroupsIdBadgesBadgeId","GroupBadgesByGroupIdAndBadgeId"}
,{"GroupsIdBadgesRender","RenderedGroupBadgesById"}
,{"GroupsIdClusters","ClustersByGroupId"}
,{"GroupsIdClustersClusterId","ClustersByIdAndGroupId"}
,{"ProjectsIdBadges","ProjectBadgesByGroupId"}
,{"ProjectsIdBadgesBadgeId","ProjectBadgesByGroupIdAndBadgeId"}
,{"ProjectsIdBadgesRender","RenderedProjectBadgesById"}
,{"ProjectsIdClusterAgents","ClusterAgentsByProjectId"}
,{"ProjectsIdClusterAgentsAgentId","ClusterAgentsByProjectIdAndId"}
,{"ProjectsIdClusterAgentsAgentIdTokens","ClusterAgentTokensByProjectIdAndId"}
,{"ProjectsIdClusterAgentsAgentIdTokensTokenId","ClusterAgentTokensByProjectIdTokenIdAndId"}
,{"ProjectsIdClusters","ClustersByProjectId"}
,{"ProjectsIdClustersClusterId","ClustersByProjectIdAndId"}
,{"ProjectsIdRepositoryBranches","BranchesByProjectId"}
,{"ProjectsIdRepositoryBranchesBranch","BranchesByProjectIdAndBranch"}
,{"ProjectsIdRepositoryCommits","CommitsByProjectId"}
,{"ProjectsIdRepositoryCommits_Parent_ids","CommitParentsByProjectId"}
,{"ProjectsIdRepositoryCommitsSha","CommitShasByProjectId"}
,{"ProjectsIdRepositoryCommitsShaDiff","CommitShaDiffsByProjectId"}
,{"ProjectsIdRepositoryCommitsShaComments","CommitShaCommentsByProjectId"}
,{"ProjectsIdRepositoryCommitsShaMergeRequests","CommitShaMergeRequestsByProjectId"}
,{"ProjectsIdRepositoryCommitsShaRefs","CommitShaReferencesByProjectId"}
,{"ProjectsIdRepositoryCommitsShaSequence","CommitShaSequencesByProjectId"}
,{"ProjectsIdRepositoryCommitsShaSignature","CommitShaSignaturesByProjectId"}
,{"ProjectsIdWikis","WikisByProjectId"}
,{"ProjectsIdWikisSlug","WikiPageByParameters"}
,{"UserEmailsEmailId","UserEmailsByEmail"}
,{"UserKeysKeyId","UserKeysById"}
,{"UserStatus","MyStatus"}
,{"UsersId","UserById"}
,{"UsersIdGpgKeys","UserGpgKeysByUserId"}
,{"UsersId_Custom_attributes","UserCustomAttributesByUserId"}
,{"getApiV3User","Me"}
,{"getApiV3User_Custom_attributes","MyCustomAttributes"}
,{"AdminCiVariablesKey","AdminCiVariablesByKey"}
,{"GroupsIdVariables","VariablesByGroupId"}
,{"GroupsIdVariablesKey","VariablesByGroupIdAndKey"}
,{"ProjectsIdCiLint","CiLintsByProjectId"}
,{"ProjectsIdCiLint_Errors","CiLintErrorsByProjectId"}
,{"ProjectsIdCiLint_Includes","CiLintIncludesByProjectId"}
,{"ProjectsIdCiLint_Jobs","CiLintJobsByProjectId"}
,{"ProjectsIdCiLint_Warnings","CiLintWarningsByProjectId"}
,{"ProjectsIdResourceGroups","ResourceGroupByProjectId"}
,{"ProjectsIdResourceGroupsKey","ResourceGroupsByProjectIdAndKey"}
,{"ProjectsIdResourceGroupsKeyUpcomingJobs","ResourceGroupUpcomingJobsByProjectIdAndKey"}
,{"ProjectsIdVariables","VariablesByProjectId"}
,{"ProjectsIdVariablesKey","VariablesByProjectIdAndKey"}
,{"GroupsIdDebianDistributions","DebianDistributionsByParameters"}
,{"GroupsIdDebianDistributions_Architectures","DebianDistributionArchitecturesByParameters"}
,{"GroupsIdDebianDistributions_Components","DebianDistributionComponentsByParameters"}
,{"GroupsIdDebianDistributionsCodename","DebianDistributions2ByParameters"}
,{"GroupsIdDebianDistributionsCodename_Architectures","DebianDistributionArchitectures2ByParameters"}
,{"GroupsIdDebianDistributionsCodename_Components","DebianDistributionComponents2ByParameters"}
,{"GroupsIdDebianDistributionsCodenameKeyAsc","DebianDistributionCodeNamesByParameters"}
,{"GroupsIdDebianDistributionsCodenameKeyAsc_Architectures","DebianDistributionCodeNameArchitecturesByParameters"}
,{"GroupsIdDebianDistributionsCodenameKeyAsc_Components","DebianDistributionCodeNameComponentsByParameters"}
,{"DeployTokens_Scopes","DeployTokenScopes"}
,{"GroupsIdDeployTokens","DeployTokensByGroupId"}
,{"GroupsIdDeployTokens_Scopes","DeployTokenScopesByGroupId"}
,{"GroupsIdDeployTokensTokenId","DeployTokensByGroupIdAndTokenId"}
,{"GroupsIdDeployTokensTokenId_Scopes","DeployTokenScopesByGroupIdAndTokenId"}
,{"ProjectsIdDeployKeys","DeployKeysByProjectId"}
,{"ProjectsIdDeployKeysKeyId","DeployKeysByProjectIdAndKeyId"}
,{"ProjectsIdDeployTokens","DeployTokensByProjectId"}
,{"ProjectsIdDeployTokensKeyId","DeployTokensByProjectIdAndKeyId"}
,{"ProjectsIdDeployments","DeploymentsByProjectId"}
,{"ProjectsIdDeploymentsDeploymentId","DeploymentsByProjectIdAndId"}
,{"ProjectsIdDeploymentsDeploymentIdMergeRequests","DeploymentMergeRequestsByProjectIdAndId"}
,{"ProjectsIdDeployTokensTokenId","DeployTokensByProjectIdAndId"}
,{"ProjectsIdDeployTokensTokenId_Scopes","DeployTokenScopesByProjectIdAndId"}
,{"ProjectsIdDebianDistributions","DebianDistributionsByProjectId"}
,{"ProjectsIdDebianDistributions_Architectures","DebianDistributionArchitecturesByProjectId"}
,{"ProjectsIdDebianDistributions_Components","DebianDistributionComponentsByProjectId"}
,{"ProjectsIdDebianDistributionsCodename","DebianDistributionsByProjectIdAndCodeName"}
,{"ProjectsIdDebianDistributionsCodename_Architectures","DebianDistributionArchitecturesByProjectIdAndCodeName"}
,{"ProjectsIdDebianDistributionsCodename_Components","DebianDistributionComponentsByProjectIdAndCodeName"}
,{"ProjectsIdDebianDistributionsCodenameKeyAsc","DebianDistributionsByParameters"}
,{"ProjectsIdDebianDistributionsCodenameKeyAsc_Architectures","DebianDistributionArchitecturesByParameters"}
,{"ProjectsIdDebianDistributionsCodenameKeyAsc_Components","DebianDistributionComponentsByParameters"}
,{"ProjectsIdDeployTokens_Scopes","DeployTokenScopesByProjectId"}
,{"ProjectsIdEnvironments","EnvironmentsByProjectId"}
,{"ProjectsIdEnvironmentsEnvironmentId","EnvironmentsByProjectIdAndId"}
,{"ProjectsIdErrorTrackingClientKeys","ErrorTrackingClientKeysByProjectId"}
,{"ProjectsIdErrorTrackingSettings","ErrorTrackingSettingsByProjectId"}
,{"UsersIdEvents","EventsByUserId"}
,{"FeatureFlagsUnleashProjectId","UnleashFeatureFlagsByProjectId"}
,{"ProjectsIdFeatureFlags","FeatureFlagsByProjectId"}
,{"ProjectsIdFeatureFlagsFeatureFlagName","FeatureFlagsByProjectIdAndName"}
,{"ProjectsIdFeatureFlagsUserLists","FeatureFlagUsersByProjectId"}
,{"ProjectsIdFeatureFlagsUserListsIid","FeatureFlagUsersByProjectIdAndUserListId"}
,{"ProjectsIdFreezePeriods","FreezePeriodsById"}
,{"ProjectsIdFreezePeriodsFreezePeriodId","FreezePeriodsByProjectIdAndFreezeId"}
,{"FeaturesDefinitions","FeatureDefinitions"}
,{"GroupsId","GroupById"}
,{"GroupsIdAccessTokens","GroupAccessTokensByGroupId"}
,{"GroupsIdAccessTokens_Scopes","GroupAccessTokenScopesByGroupId"}
,{"GroupsIdAccessTokensTokenId","GroupAccessTokensByGroupIdAndTokenId"}
,{"GroupsIdAccessTokensTokenId_Scopes","GroupAccessTokenScopesByGroupIdAndTokenId"}
,{"GroupsIdAuditEvents","AuditEventsByGroupId"}
,{"GroupsIdAuditEventsAuditEventId","AuditEventsByGroupIdAndEventId"}
,{"GroupsIdAvatar","AvatarsByGroupId"}
,{"GroupsIdBillableMembers","BillableMembersByGroupId"}
,{"GroupsIdBillableMembers_Custom_attributes","BillableMemberCustomAttributesByGroupId"}
,{"GroupsIdBillableMembersUserIdIndirect","IndirectBillableMembersByGroupIdAndUserId"}
,{"GroupsIdBillableMembersUserIdMemberships","BillableMemberMembershipsByGroupIdAndUserId"}
,{"GroupsIdCustomAttributes","CustomAttributesByGroupId"}
,{"GroupsIdCustomAttributesKey","CustomAttributesByGroupIdAndKey"}
,{"GroupsIdDescendantGroups","DescendantGroupsByGroupId"}
,{"GroupsIdExportDownload","ExportDownloadsByGroupId"}
,{"GroupsIdExportRelationsDownload","ExportRelationDownloadsByGroupId"}
,{"GroupsIdExportRelationsStatus","ExportRelationStatusesByGroupId"}
,{"GroupsIdMembers","MembersByGroupId"}
,{"GroupsIdMembers_Custom_attributes","MemberCustomAttributesByGroupId"}
,{"GroupsIdMembersAll","MembersAllByGroupId"}
,{"GroupsIdMembersAllUserId","MembersAllByGroupIdAndUserId"}
,{"GroupsIdMembersAllUserId_Custom_attributes","MemberCustomAttributesAllByGroupIdAndUserId"}
,{"GroupsIdMembersUserId","MembersByGroupIdAndUserId"}
,{"GroupsIdMembersUserId_Custom_attributes","MemberCustomAttributesByGroupIdAndUserId"}
,{"GroupsIdPendingMembers","PendingMembersByGroupId"}
,{"GroupsIdProjects","ProjectsByGroupId"}
,{"GroupsIdProjects_Shared_with_groups","ProjectSharedWithGroupsByGroupId"}
,{"GroupsIdProjects_Tag_list","ProjectTagsByGroupId"}
,{"GroupsIdProjects_Topics","ProjectTopicsByGroupId"}
,{"GroupsIdProjectsShared","SharedProjectsByGroupId"}
,{"GroupsIdProjectsShared_Shared_with_groups","SharedProjectWithGroupsByGroupId"}
,{"GroupsIdMembersAll_Custom_attributes","MemberCustomAttributesAllByGroupId"}
,{"GroupsIdProjectsShared_Tag_list","SharedProjectTagsByGroupId"}
,{"GroupsIdProjectsShared_Topics","SharedProjectTopicsByGroupId"}
,{"GroupsIdProvisionedUsers","ProvisionedUsersByGroupId"}
,{"GroupsIdProvisionedUsers_Custom_attributes","ProvisionedUserCustomAttributesByGroupId"}
,{"GroupsIdSshCertificates","SshCertificatesByGroupId"}
,{"GroupsIdSubgroups","SubgroupsByGroupId"}
,{"GroupsIdTransferLocations","TransferLocationsByGroupId"}
,{"GroupsIdUsers","UsersByGroupId"}
,{"GroupsIdUsers_Custom_attributes","UserCustomAttributesByGroupId"}
,{"ProjectsIdMembers","MembersByProjectId"}
,{"ProjectsIdMembers_Custom_attributes","MemberCustomAttributesByProjectId"}
,{"ProjectsIdMembersAll","MembersAllByProjectId"}
,{"ProjectsIdMembersAll_Custom_attributes","MemberCustomAttributesAllByProjectId"}
,{"ProjectsIdMembersUserId","MembersByProjectIdAndUserId"}
,{"ProjectsIdMembersUserId_Custom_attributes","MemberCustomAttributesByProjectIdAndUserId"}
,{"ProjectsIdIntegrations","IntegrationsByProjectId"}
,{"ProjectsIdIntegrationsSlug","IntegrationsByProjectIdAndSlug"}
,{"ProjectsIdServices","ServicesByProjectId"}
,{"ProjectsIdServicesSlug","ServicesByProjectIdAndSlug"}
,{"GroupsIdInvitations","InvitationsByGroupId"}
,{"ProjectsIdInvitations","InvitationsByProjectId"}
,{"ProjectsIdIssuesIssueIidLinks","IssuesByProjectIdAndIid"}
,{"ProjectsIdIssuesIssueIidLinks_Labels","IssueLabelsByProjectIdAndIid"}
,{"ProjectsIdIssuesIssueIidLinksIssueLinkId","IssueLinksByParameters"}
,{"Job","Jobs"}
,{"Job_Artifacts","JobArtifacts"}
,{"Job_Tag_list","JobTags"}
,{"JobAllowedAgents_Artifacts","JobAllowedAgentArtifacts"}
,{"JobAllowedAgents_Tag_list","JobAllowedAgentTags"}
,{"JobsIdArtifacts","JobArtificatsByJobId"}
};
    /// <summary>
    /// Per-instance tree, null until assigned, while the naming tables above are static and shared
    /// by every provider object.
    /// </summary>
    private FileManagementTree _fileManagementTree;

    /// <summary>
    /// Create a new instance.
    /// </summary>
    public GitLabProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
      : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// Identifier of the discovery group.
    /// </summary>
    public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

    /// <summary>
    /// Name of the discovery group defined in the resource file.
    /// </summary>
    public override string DiscoveryGroupName => "{res:fenladex_business_apps}";

    /// <summary>
    /// Sorting order of the group (ascending) within discovery phase.
    /// </summary>
    public override int DiscoveryGroupSortingOrder => 3000;

    /// <summary>
    /// Icon for a 16x16 pixels.
    /// </summary>
    public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";

    /// <summary>
    /// Icon for a 32x32 pixels.
    /// </summary>
    public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

    /// <summary>
    /// Relative sorting order in a group for discovery phase.
    /// </summary>
    public override int DiscoveryDatabaseSortingOrder => 3112;

    /// <summary>
    /// No file gives the licence answer of this service's objects: none counts as licensed (the fetch refuses them
    /// with the licence message).
    /// </summary>
    public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject) => false;
}
