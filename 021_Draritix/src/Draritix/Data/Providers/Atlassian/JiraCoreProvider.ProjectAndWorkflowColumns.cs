using System;
using System.Linq;
using System.Text.Json;
using System.Web;
using Draritix.Basics;
using Newtonsoft.Json;

using JsonSerializer = Newtonsoft.Json.JsonSerializer;

namespace Draritix.Data.Providers.Atlassian;

/// <summary>
/// Provides access to Jira Core.
/// </summary>
public partial class JiraCoreProvider : AtlassianBaseProvider
{
    /// <summary>
    /// Adds the four project-category fields id, name, description and self, all typed as string,
    /// under whatever parent path and prefix the caller supplies. The category id is a string here,
    /// while the project role id further down is int64, so the two ids do not share a type name. No
    /// nested object is expanded for categories, so the method ends after its fourth AddColumn call
    /// and never changes the path or prefix it was given.
    /// </summary>
    private void AddProjectCategoryColumns(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        
        DataContainerMetadata dataContainerMetadata,
        string providerName,
        string dataContainerName,
        string apiControlTableName,
        
        string parentPropertyName,
        string parentColumnPrefix)
    {
        // id	projectCategory/id
        // name	projectCategory/name
        // description	projectCategory/description
        // self	projectCategory/self

        this.AddColumn(
            owner,
            executionOptions,
            executionStep,
            
            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "id",
            "string",
            true,
            parentPropertyName,
            "The ID of the project category.",
            null,
            parentColumnPrefix);
        
        // Second of the four category columns. Like the other three, it combines the caller's
        // parent path and prefix with a literal field name and leaves the source-path slot null,
        // so the column name doubles as the field it describes.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,
            
            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "name",
            "string",
            true,
            parentPropertyName,
            "The name of the project category.",
            null,
            parentColumnPrefix);
        
        // The argument order is name, type, flag, parent path, description, source path, prefix.
        // The name, path, description and prefix are all strings, so swapping two of them still
        // compiles but mislabels or misplaces the column. Keep this order when copying these
        // calls.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,
            
            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "description",
            "string",
            true,
            parentPropertyName,
            "The description of the project category.",
            null,
            parentColumnPrefix);
        
        // self closes the category set. It is typed string even though it holds a URL, because no
        // separate URL type name is used anywhere in this file.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,

            "self",
            "string",
            true,
            parentPropertyName,
            "The URL of the project category.",
            null,
            parentColumnPrefix);
    }
    
    /// <summary>
    /// Adds the five project-type fields key, formattedKey, descriptionI18nKey, color and icon,
    /// each as a string column. The project type has no id column here; key is the identifying
    /// field. As in every method in this file, where these columns sit is decided only by the
    /// parent path and prefix the caller passes in, and this method never rewrites either.
    /// </summary>
    private void AddProjectTypeColumns(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        
        DataContainerMetadata dataContainerMetadata,
        string providerName,
        string dataContainerName,
        string apiControlTableName,
        
        string parentPropertyName,
        string parentColumnPrefix)
    {
        // key	ProjectType/key	The key of the project type.		string
        // formattedKey	ProjectType/formattedKey	The formatted key of the project type.		string
        // descriptionI18nKey	ProjectType/descriptionI18nKey	The key of the project type's description.		string
        // color	ProjectType/color	The color of the project type.		string
        // icon	ProjectType/icon	The icon of the project type.		string

        this.AddColumn(
            owner,
            executionOptions,
            executionStep,
            
            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "key",
            "string",
            true,
            parentPropertyName,
            "The key of the project type.",
            null,
            parentColumnPrefix);
        
        // formattedKey is a column of its own beside key. Nothing here derives one from the other,
        // so each keeps whatever value its own field carries.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,

            "formattedKey",
            "string",
            true,
            parentPropertyName,
            "The formatted key of the project type.",
            null,
            parentColumnPrefix);
        
        // The mixed-case name descriptionI18nKey is passed exactly as written. This method does no
        // case folding or renaming, so the literal must match the field spelling.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,

            "descriptionI18nKey",
            "string",
            true,
            parentPropertyName,
            "The key of the project type's description.",
            null,
            parentColumnPrefix);
        
        // The colour is kept as plain text. No parsing into a colour value or validation of its
        // format happens in this method.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,

            "color",
            "string",
            true,
            parentPropertyName,
            "The color of the project type.",
            null,
            parentColumnPrefix);
        
        // icon closes the project-type set. Unlike the component, workflow scheme and dashboard
        // methods, no nested user or object expansion follows.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,

            "icon",
            "string",
            true,
            parentPropertyName,
            "The icon of the project type.",
            null,
            parentColumnPrefix);
    }

    /// <summary>
    /// Adds seven project-role fields: id as int64, admin and default as boolean, and name,
    /// description, actors and self as string. actors is described as a list of users but is
    /// declared as a single string column, not expanded through HydrateUser. The calls follow the
    /// same order as the field table above, so a column added later in the table goes later in the
    /// method.
    /// </summary>
    private void AddProjectRoleColumns(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        
        DataContainerMetadata dataContainerMetadata,
        string providerName,
        string dataContainerName,
        string apiControlTableName,
        
        string parentPropertyName,
        string parentColumnPrefix)
    {
        // id	ProjectRole/id	The ID of the project role		int64
        // name	ProjectRole/name	The name of the project role		string
        // description	ProjectRole/description	The description of the project role		string
        // actors	ProjectRole/actors	The list of users who act in this role		string
        // admin	ProjectRole/admin	Whether this role is the admin role for the project		boolean
        // default	ProjectRole/default	Whether this role is the default role for the project		boolean
        // self	ProjectRole/self	The URL the project role details		string

        this.AddColumn(
            owner,
            executionOptions,
            executionStep,
            
            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "id",
            "int64",
            true,
            parentPropertyName,
            "The ID of the project role.",
            null,
            parentColumnPrefix);
        
        // The role name is a string column. It directly follows the numeric id, the one int64
        // field in this role set.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,
            
            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "name",
            "string",
            true,
            parentPropertyName,
            "The name of the project role.",
            null,
            parentColumnPrefix);
        
        // As in every call here, the description string comes after the parent path and before the
        // null source path. Keeping that position matters because the compiler cannot tell the
        // string arguments apart.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,
            
            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,

            "description",
            "string",
            true,
            parentPropertyName,
            "The description of the project role.",
            null,
            parentColumnPrefix);
        
        // actors is one string column even though it holds a list. A per-actor breakdown would
        // need a nested expansion like the HydrateUser calls in the component method, and this
        // method makes none.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "actors",
            "string",
            true,
            parentPropertyName,
            "The list of users who act in this role.",
            null,
            parentColumnPrefix);
        
        // First of the two role flags. The type name is the literal "boolean", the same spelling
        // every boolean column in this file uses.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,
            
            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "admin",
            "boolean",
            true,
            parentPropertyName,
            "Whether this role is the admin role for the project.",
            null,
            parentColumnPrefix);
        
        // The column is named default, a C# keyword, which causes no problem here because it
        // appears only inside a string literal.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,
            
            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "default",
            "boolean",
            true,
            parentPropertyName,
            "Whether this role is the default role for the project.",
            null,
            parentColumnPrefix);
        
        // self closes the role set. As with categories and components, the URL is typed string.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,
            
            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "self",
            "string",
            true,
            parentPropertyName,
            "The URL the project role details.",
            null,
            parentColumnPrefix);
    }
    
    /// <summary>
    /// Adds the nine scalar component fields, then expands two user objects, lead and realAssignee,
    /// through HydrateUser. The component id is a string while projectId is int64, so the two
    /// identifiers use different type names. For each nested user, the path and the prefix are both
    /// combined from this method's own parent values. A component at path P with prefix X therefore
    /// hands HydrateUser the path combined from P and lead and the prefix combined from X and lead.
    /// </summary>
    private void AddComponentColumns(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        
        DataContainerMetadata dataContainerMetadata,
        string providerName,
        string dataContainerName,
        string apiControlTableName,
        
        string parentPropertyName,
        string parentColumnPrefix)
    {
        // id	Component/id	The unique identifier for the component.		string
        // name	Component/name	The unique name for the component in the project.		string
        // description	Component/description	The description for the component.		string
        // assigneeType	Component/assigneeType	The nominal user type used to determine the assignee for issues created with this component.		string
        // realAssigneeType	Component/realAssigneeType	The type of the assignee that is assigned to issues created with this component, when an assignee cannot be set from the assigneeType.		string
        // isAssigneeTypeValid	Component/isAssigneeTypeValid	Indicates whether a user is associated with assigneeType. For example, if the assigneeType is set to COMPONENT_LEAD but the component lead is not set, then false is returned.		boolean
        // project	Component/project	The key of the project the component is assigned to.		string
        // projectId	Component/projectId	The ID of the project the component is assigned to.		int64
        // self	Component/self	The URL of the component.		string

        this.AddColumn(
            owner,
            executionOptions,
            executionStep,
            
            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "id",
            "string",
            true,
            parentPropertyName,
            "The unique identifier for the component.",
            null,
            parentColumnPrefix);
        
        // The uniqueness of the name appears only in the description text. This call checks
        // nothing about uniqueness.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "name",
            "string",
            true,
            parentPropertyName,
            "The unique name for the component in the project.",
            null,
            parentColumnPrefix);
        
        // A plain text description column. Like every AddColumn call in this file, it passes true
        // right after the type name.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,

            "description",
            "string",
            true,
            parentPropertyName,
            "The description for the component.",
            null,
            parentColumnPrefix);
        
        // assigneeType and the next column, realAssigneeType, are both registered. The nominal and
        // the effective assignee types therefore sit side by side instead of one being chosen
        // here.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,

            "assigneeType",
            "string",
            true,
            parentPropertyName,
            "The nominal user type used to determine the assignee for issues created with this component.",
            null,
            parentColumnPrefix);
        
        // This is the effective assignee type. The matching user object is expanded at the end of
        // the method by the second HydrateUser call, from the realAssignee path.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "realAssigneeType",
            "string",
            true,
            parentPropertyName,
            "The type of the assignee that is assigned to issues created with this component, when an assignee cannot be set from the assigneeType.",
            null,
            parentColumnPrefix);
        
        // A boolean that relates the two assignee-type columns. Its long explanation, including
        // the example, is passed whole as one description string.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,

            "isAssigneeTypeValid",
            "boolean",
            true,
            parentPropertyName,
            "Indicates whether a user is associated with assigneeType. For example, if the assigneeType is set to COMPONENT_LEAD but the component lead is not set, then false is returned.",
            null,
            parentColumnPrefix);
        
        // project holds the project key as text, and the next call adds projectId as a number.
        // Both are registered, so a component row carries the project in two forms.
        this.AddColumn(
             owner,
             executionOptions,
             executionStep,
             
             dataContainerMetadata,
             providerName,
             dataContainerName,
             apiControlTableName,
             
             "project",
             "string",
             true,
             parentPropertyName,
             "The key of the project the component is assigned to.",
             null,
             parentColumnPrefix);
        
        // projectId is int64 here, matching the projectId column the version method declares. The
        // two resources therefore use the same type name for this field.
        this.AddColumn(
             owner,
             executionOptions,
             executionStep,
             
             dataContainerMetadata,
             providerName,
             dataContainerName,
             apiControlTableName,
             
             "projectId",
             "int64",
             true,
             parentPropertyName,
             "The ID of the project the component is assigned to.",
             null,
             parentColumnPrefix);
        
        // Last scalar component column. The two user expansions run only after all nine scalar
        // columns have been requested.
        this.AddColumn(
             owner,
             executionOptions,
             executionStep,
             
             dataContainerMetadata,
             providerName,
             dataContainerName,
             apiControlTableName,
             
             "self",
             "string",
             true,
             parentPropertyName,
             "The URL of the component.",
             null,
             parentColumnPrefix);

        // Expands the lead user. Path and prefix are both built from this method's parameters, so
        // the lead prefix depends on where the component sits. The workflow scheme and dashboard
        // methods instead build their nested user prefix from null.
        HydrateUser(
             owner,
             executionOptions,
             executionStep,
             
             dataContainerMetadata,
             providerName,
             dataContainerName,
             apiControlTableName,
             
             this.CombinePropertyPath(parentPropertyName, "lead"),
             this.CombineColumnPrefix(parentColumnPrefix, "lead"));
        
        // Second user expansion, for realAssignee. It runs after lead, so the lead user's columns
        // are requested first.
        HydrateUser(
             owner,
             executionOptions,
             executionStep,
             
             dataContainerMetadata,
             providerName,
             dataContainerName,
             apiControlTableName,
             
             this.CombinePropertyPath(parentPropertyName, "realAssignee"),
             this.CombineColumnPrefix(parentColumnPrefix, "realAssignee"));
    }

    /// <summary>
    /// Adds thirteen version fields. startDate, releaseDate, userStartDate and userReleaseDate are
    /// datetime; archived, released and overdue are boolean; projectId is int64; the rest,
    /// including id, moveUnfixedIssuesTo and self, are string. No nested object is expanded for
    /// versions, so every column sits directly under the caller's path and prefix.
    /// </summary>
    private void AddVersionColumns(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        
        DataContainerMetadata dataContainerMetadata,
        string providerName,
        string dataContainerName,
        string apiControlTableName,
        
        string parentPropertyName,
        string parentColumnPrefix)
    {
        // id	Version/id	The ID of the version.		string
        // description	Version/description	The description of the version.		string
        // name	Version/name	The unique name of the version.		string
        // archived	Version/archived	Indicates that the version is archived.		boolean
        // released	Version/released	Indicates that the version is released. If the version is released a request to release again is ignored		boolean
        // startDate	Version/startDate	The start date of the version.		datetime
        // releaseDate	Version/releaseDate	The release date of the version.		datetime
        // overdue	Version/overdue	Indicates that the version is overdue.		boolean
        // userStartDate	Version/userStartDate	The date on which work on this version is expected to start.		datetime
        // userReleaseDate	Version/userReleaseDate	The date on which work on this version is expected to finish.		datetime
        // projectId	Version/projectId	The ID of the project to which this version is attached.		int64
        // moveUnfixedIssuesTo	Version/moveUnfixedIssuesTo	The URL of the self link to the version to which all unfixed issues are moved when a version is released.		string
        // self	Version/self	The URL of the version.		string

        this.AddColumn(
            owner,
            executionOptions,
            executionStep,
            
            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "id",
            "string",
            true,
            parentPropertyName,
            "The ID of the version.",
            null,
            parentColumnPrefix);
        
        // Free-text description column. It keeps the same null source path as the other version
        // columns, so no field remapping is involved.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "description",
            "string",
            true,
            parentPropertyName,
            "The description of the version.",
            null,
            parentColumnPrefix);
        
        // The uniqueness stated in the description is not enforced by this call. Only the column
        // is declared.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "name",
            "string",
            true,
            parentPropertyName,
            "The unique name of the version.",
            null,
            parentColumnPrefix);
        
        // First of three independent boolean state flags: archived, released and overdue. No
        // combined status is computed from them here.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,
            
            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "archived",
            "boolean",
            true,
            parentPropertyName,
            "Indicates that the version is archived.",
            null,
            parentColumnPrefix);
        
        // The note about repeated release requests is description text only. Nothing in this
        // method acts on it.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "released",
            "boolean",
            true,
            parentPropertyName,
            "Indicates that the version is released. If the version is released a request to release again is ignored",
            null,
            parentColumnPrefix);
        
        // startDate is datetime, unlike the audit record's created and the workflow scheme's
        // lastModified, which are declared as string.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "startDate",
            "datetime",
            true,
            parentPropertyName,
            "The start date of the version.",
            null,
            parentColumnPrefix);
        
        // releaseDate is the second of the four datetime columns for versions. Like startDate, it
        // is a column of its own with no link between the two.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "releaseDate",
            "datetime",
            true,
            parentPropertyName,
            "The release date of the version.",
            null,
            parentColumnPrefix);
        
        // overdue is a boolean column in its own right. Nothing here computes it from releaseDate.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "overdue",
            "boolean",
            true,
            parentPropertyName,
            "Indicates that the version is overdue.",
            null,
            parentColumnPrefix);
        
        // userStartDate is a separate datetime column from startDate. Nothing here reconciles or
        // compares the two.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "userStartDate",
            "datetime",
            true,
            parentPropertyName,
            "The date on which work on this version is expected to start.",
            null,
            parentColumnPrefix);
        
        // userReleaseDate pairs with userStartDate, just as releaseDate pairs with startDate. All
        // four dates share the datetime type name.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "userReleaseDate",
            "datetime",
            true,
            parentPropertyName,
            "The date on which work on this version is expected to finish.",
            null,
            parentColumnPrefix);
        
        // The project id is int64, the one numeric column among the version fields.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "projectId",
            "int64",
            true,
            parentPropertyName,
            "The ID of the project to which this version is attached.",
            null,
            parentColumnPrefix);
        
        // Described as a link to another version, yet declared as a plain string. No reference to
        // the version table is formed here.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "moveUnfixedIssuesTo",
            "string",
            true,
            parentPropertyName,
            "The URL of the self link to the version to which all unfixed issues are moved when a version is released.",
            null,
            parentColumnPrefix);
        
        // self closes the version set and is typed string, like every URL field in this file.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "self",
            "string",
            true,
            parentPropertyName,
            "The URL of the version.",
            null,
            parentColumnPrefix);
    }
    
    /// <summary>
    /// Adds the two screen fields, id as int64 and name as string. This is a different method from
    /// AddScreenTypeColumns, which declares the edit, create, view and default screen ids found
    /// inside a screen scheme.
    /// </summary>
    private void AddScreenColumns(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        
        DataContainerMetadata dataContainerMetadata,
        string providerName,
        string dataContainerName,
        string apiControlTableName,
        
        string parentPropertyName,
        string parentColumnPrefix)
    {
        // id	screens/id	The ID of the screen.		int64
        // name	screens/name	The unique name of the screen.		string

        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "id",
            "int64",
            true,
            parentPropertyName,
            "The ID of the screen.",
            null,
            parentColumnPrefix);
        
        // The name column follows the numeric id. The uniqueness in its description is not checked
        // here.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "name",
            "string",
            true,
            parentPropertyName,
            "The unique name of the screen.",
            null,
            parentColumnPrefix);
    }

    /// <summary>
    /// Adds four webhook fields. expirationDate is declared int64, not datetime, so it is typed as
    /// a raw number rather than a date. events, a list of event names, is a single string column
    /// instead of one column per event.
    /// </summary>
    private void AddWebhookColumns(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        
        DataContainerMetadata dataContainerMetadata,
        string providerName,
        string dataContainerName,
        string apiControlTableName,
        
        string parentPropertyName,
        string parentColumnPrefix)
    {
        // id	WebHook/id	The ID of the webhook.		int64
        // jqlFilter	WebHook/jqlFilter	The JQL filter that specifies which issues the webhook is sent for.		string
        // events	WebHook/events	The Jira events that trigger the webhook. Valid values: jira:issue_created, jira: issue_updated, jira: issue_deleted, comment_created, comment_updated, comment_deleted, issue_property_set, issue_property_deleted.		string
        // expirationDate	WebHook/expirationDate	Expiration date.		int64

        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "id",
            "int64",
            true,
            parentPropertyName,
            "The ID of the webhook.",
            null,
            parentColumnPrefix);
        
        // The JQL filter is kept as text. No query is parsed or validated here.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "jqlFilter",
            "string",
            true,
            parentPropertyName,
            "The JQL filter that specifies which issues the webhook is sent for.",
            null,
            parentColumnPrefix);
        
        // The allowed event names appear only in the description. The column itself is a free
        // string and nothing restricts its values here.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "events",
            "string",
            true,
            parentPropertyName,
            "The Jira events that trigger the webhook. Valid values: jira:issue_created, jira: issue_updated, jira: issue_deleted, comment_created, comment_updated, comment_deleted, issue_property_set, issue_property_deleted.",
            null,
            parentColumnPrefix);
        
        // expirationDate is int64, the only date-named column in this file not declared as
        // datetime or string.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "expirationDate",
            "int64",
            true,
            parentPropertyName,
            "Expiration date.",
            null,
            parentColumnPrefix);
    }
    
    /// <summary>
    /// Adds description, transitions and statuses as strings, then the workflow name through
    /// AddWorkflowNameColumns. For that nested call the parent path is extended by id, but the
    /// prefix is built from null and id. The name column's prefix therefore does not depend on this
    /// method's parentColumnPrefix.
    /// </summary>
    private void AddWorkflowColumns(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        
        DataContainerMetadata dataContainerMetadata,
        string providerName,
        string dataContainerName,
        string apiControlTableName,
        
        string parentPropertyName,
        string parentColumnPrefix)
    {
        // description	Workflow/description	The description of the workflow.		string
        // transitions	Workflow/transitions	The transitions of the workflow.		string
        // statuses	Workflow/statuses	The statuses of the workflow.		string

        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "description",
            "string",
            true,
            parentPropertyName,
            "The description of the workflow.",
            null,
            parentColumnPrefix);
        
        // Transitions form one string column. Individual transitions are not expanded into
        // separate columns here.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "transitions",
            "string",
            true,
            parentPropertyName,
            "The transitions of the workflow.",
            null,
            parentColumnPrefix);
        
        // Statuses are also a single string column, matching how transitions are handled just
        // above.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "statuses",
            "string",
            true,
            parentPropertyName,
            "The statuses of the workflow.",
            null,
            parentColumnPrefix);
        
        // Runs after the three flat columns. With a parent path P, the helper receives the path
        // combined from P and id, while its prefix is combined from null and id. Two workflows
        // placed under different prefixes would therefore pass the same prefix here.
        AddWorkflowNameColumns(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            this.CombinePropertyPath(parentPropertyName, "id"),
            this.CombineColumnPrefix(null, "id"));
    }
    
    /// <summary>
    /// Adds one column, name, for the path and prefix it is given. AddWorkflowColumns calls it with
    /// the path extended by id, which places the workflow name one level below the id object rather
    /// than beside description.
    /// </summary>
    private void AddWorkflowNameColumns(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        
        DataContainerMetadata dataContainerMetadata,
        string providerName,
        string dataContainerName,
        string apiControlTableName,
        
        string parentPropertyName,
        string parentColumnPrefix)
    {
        // name	Location/id/name	The name of the workflow.		string
        
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "name",
            "string",
            true,
            parentPropertyName,
            "The name of the workflow.",
            null,
            parentColumnPrefix);
    }
    
    /// <summary>
    /// Adds eleven workflow-scheme fields, then the lastModifiedUser object. id is int64, draft and
    /// updateDraftIfNeeded are boolean, and the rest, including lastModified and both mapping
    /// fields, are string. The user expansion builds its prefix from null, unlike the component and
    /// audit record methods, which combine their nested prefix with the caller's prefix.
    /// </summary>
    private void AddWorkflowSchemeColumns(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        
        DataContainerMetadata dataContainerMetadata,
        string providerName,
        string dataContainerName,
        string apiControlTableName,
        
        string parentPropertyName,
        string parentColumnPrefix)
    {
        // id	Results/id	The ID of the workflow scheme.		int64
        // name	Results/name	The name of the workflow scheme. The name must be unique. The maximum length is 255 characters.		string
        // description	Results/description	The description of the workflow scheme.		string
        // defaultWorkflow	Results/defaultWorkflow	The name of the default workflow for the workflow scheme. The default workflow has All Unassigned Issue Types assigned to it in Jira. If defaultWorkflow is not specified when creating a workflow scheme, it is set to Jira Workflow (jira).		string
        // issueTypeMappings	Results/issueTypeMappings	The issue type to workflow mappings, where each mapping is an issue type ID and workflow name pair. Note that an issue type can only be mapped to one workflow in a workflow scheme.		string
        // originalDefaultWorkflow	Results/originalDefaultWorkflow	For draft workflow schemes, this property is the name of the default workflow for the original workflow scheme. The default workflow has All Unassigned Issue Types assigned to it in Jira.		string
        // originalIssueTypeMappings	Results/originalIssueTypeMappings	For draft workflow schemes, this property is the issue type to workflow mappings for the original workflow scheme, where each mapping is an issue type ID and workflow name pair. Note that an issue type can only be mapped to one workflow in a workflow scheme.		string
        // draft	Results/draft	Indicates whether the workflow scheme is a draft or not.		boolean
        // lastModified	Results/lastModified	The date-time that the draft workflow scheme was last modified. A modification is a change to the issue type-project mappings only. This property does not apply to non-draft workflows.		string
        // updateDraftIfNeeded	Results/updateDraftIfNeeded	ndicates whether to create or update a draft workflow scheme when updating an active workflow scheme. An active workflow scheme is a workflow scheme that is used by at least one project.		boolean
        // issueTypes	Results/issueTypes	The issue types available in Jira.		string

        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "id",
            "int64",
            true,
            parentPropertyName,
            "The ID of the workflow scheme.",
            null,
            parentColumnPrefix);
        
        // The 255-character limit appears only in the description. No length is enforced in this
        // call.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "name",
            "string",
            true,
            parentPropertyName,
            "The name of the workflow scheme. The name must be unique. The maximum length is 255 characters.",
            null,
            parentColumnPrefix);
        
        // Plain description column. Like the name above it, it is a string with a null source
        // path.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "description",
            "string",
            true,
            parentPropertyName,
            "The description of the workflow scheme.",
            null,
            parentColumnPrefix);
        
        // Holds the default workflow name as text. The fallback to a default workflow in the
        // description is behaviour of the source data, not of this code.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "defaultWorkflow",
            "string",
            true,
            parentPropertyName,
            "The name of the default workflow for the workflow scheme. The default workflow has All Unassigned Issue Types assigned to it in Jira. If defaultWorkflow is not specified when creating a workflow scheme, it is set to Jira Workflow (jira).",
            null,
            parentColumnPrefix);
        
        // The issue-type-to-workflow pairs are declared as a single string column, so the mapping
        // is not split into one column per issue type here.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "issueTypeMappings",
            "string",
            true,
            parentPropertyName,
            "The issue type to workflow mappings, where each mapping is an issue type ID and workflow name pair. Note that an issue type can only be mapped to one workflow in a workflow scheme.",
            null,
            parentColumnPrefix);
        
        // Registered alongside defaultWorkflow, so the draft value and the original value can both
        // appear for a draft scheme.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "originalDefaultWorkflow",
            "string",
            true,
            parentPropertyName,
            "For draft workflow schemes, this property is the name of the default workflow for the original workflow scheme. The default workflow has All Unassigned Issue Types assigned to it in Jira.",
            null,
            parentColumnPrefix);
        
        // Counterpart of issueTypeMappings for the original scheme. Like it, this is one string
        // column, not a per-type breakdown.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "originalIssueTypeMappings",
            "string",
            true,
            parentPropertyName,
            "For draft workflow schemes, this property is the issue type to workflow mappings for the original workflow scheme, where each mapping is an issue type ID and workflow name pair. Note that an issue type can only be mapped to one workflow in a workflow scheme.",
            null,
            parentColumnPrefix);
        
        // draft is the first of the two booleans in this set. The other is updateDraftIfNeeded,
        // further down.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "draft",
            "boolean",
            true,
            parentPropertyName,
            "Indicates whether the workflow scheme is a draft or not.",
            null,
            parentColumnPrefix);
        
        // Typed string, not datetime, even though it holds a date-time. No date type is requested
        // for this column, unlike the version dates.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "lastModified",
            "string",
            true,
            parentPropertyName,
            "The date-time that the draft workflow scheme was last modified. A modification is a change to the issue type-project mappings only. This property does not apply to non-draft workflows.",
            null,
            parentColumnPrefix);
        
        // Second boolean of the scheme, registered the same way as draft with a null source path.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "updateDraftIfNeeded",
            "boolean",
            true,
            parentPropertyName,
            "ndicates whether to create or update a draft workflow scheme when updating an active workflow scheme. An active workflow scheme is a workflow scheme that is used by at least one project.",
            null,
            parentColumnPrefix);
        
        // issueTypes is one string column, so the available issue types are not expanded into
        // separate columns.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "issueTypes",
            "string",
            true,
            parentPropertyName,
            "The issue types available in Jira.",
            null,
            parentColumnPrefix);

        // Expands the user who last modified the scheme. With parent path P, the path is combined
        // from P and lastModifiedUser, but the prefix is combined from null and lastModifiedUser.
        // The prefix is therefore the same whatever parentColumnPrefix was passed in.
        HydrateUser(
            owner,
            executionOptions,
            executionStep,
            
            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            this.CombinePropertyPath(parentPropertyName, "lastModifiedUser"),
            this.CombineColumnPrefix(null, "lastModifiedUser"));
    }
    
    /// <summary>
    /// Adds id (int64), name and description for a screen scheme, then passes the nested screens
    /// object to AddScreenTypeColumns. That call uses the path extended by screens and a prefix
    /// built from null and screens.
    /// </summary>
    private void AddScreenSchemeColumns(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        
        DataContainerMetadata dataContainerMetadata,
        string providerName,
        string dataContainerName,
        string apiControlTableName,
        
        string parentPropertyName,
        string parentColumnPrefix)
    {
        // id	screenScheme/id	The ID of the screen scheme.		int64
        // name	screenScheme/name	The name of the screen scheme.		string
        // description	screenScheme/description	The description of the screen scheme.		string

        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "id",
            "int64",
            true,
            parentPropertyName,
            "The ID of the screen scheme.",
            null,
            parentColumnPrefix);
        
        // Scheme name as a string, right after the int64 id, with the same path and prefix as
        // every other flat column here.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "name",
            "string",
            true,
            parentPropertyName,
            "The name of the screen scheme.",
            null,
            parentColumnPrefix);
        
        // Last flat column of the screen scheme. The nested screens expansion follows it.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "description",
            "string",
            true,
            parentPropertyName,
            "The description of the screen scheme.",
            null,
            parentColumnPrefix);
        
        // Delegates the four screen-type ids. The prefix comes from null rather than
        // parentColumnPrefix, so it does not vary with the caller's prefix.
        AddScreenTypeColumns(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            this.CombinePropertyPath(parentPropertyName, "screens"),
            this.CombineColumnPrefix(null, "screens"));
    }
    
    /// <summary>
    /// Adds eleven server-info fields. The versionNumbers array is flattened into three int32
    /// columns by passing an indexed source path in the slot that is null everywhere else.
    /// buildDate and serverTime are datetime, buildNumber is int32, and the other fields are
    /// string.
    /// </summary>
    private void AddServerInfoColumns(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        
        DataContainerMetadata dataContainerMetadata,
        string providerName,
        string dataContainerName,
        string apiControlTableName,
        
        string parentPropertyName,
        string parentColumnPrefix)
    {
        // baseUrl	Results/baseUrl	The base URL of the Jira instance.		string
        // version	Results/version	The version of Jira.		string
        // versionNumber1	Results/versionNumbers[0]	The major, minor, and revision version numbers of the Jira version.		int32
        // versionNumber2	Results/versionNumbers[1]	The major, minor, and revision version numbers of the Jira version.		int32
        // versionNumber3	Results/versionNumbers[2]	The major, minor, and revision version numbers of the Jira version.		int32
        // deploymentType	Results/deploymentType	The type of server deployment. This is always returned as Cloud.		string
        // buildNumber	Results/buildNumber	The build number of the Jira version.		int32
        // buildDate	Results/buildDate	The timestamp when the Jira version was built.		datetime
        // serverTime	Results/serverTime	The time in Jira when this request was responded to.		datetime
        // scmInfo	Results/scmInfo	The unique identifier of the Jira version.		string
        // serverTitle	Results/serverTitle	The name of the Jira instance.		string

        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "baseUrl",
            "string",
            true,
            parentPropertyName,
            "The base URL of the Jira instance.",
            null,
            parentColumnPrefix);
        
        // The textual version is kept alongside the three numeric parts added next, so both the
        // string form and the split numbers are declared.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "version",
            "string",
            true,
            parentPropertyName,
            "The version of Jira.",
            null,
            parentColumnPrefix);
        
        // Only the three versionNumber calls in this file pass a non-null value before the prefix,
        // because the column name differs from the source field. Index 0 becomes versionNumber1,
        // so each suffix is the index plus one.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "versionNumber1",
            "int32",
            true,
            parentPropertyName,
            "The major, minor, and revision version numbers of the Jira version.",
            "versionNumbers[0]",
            parentColumnPrefix);
            
        // Same description text as the other two parts. Only the column name and the index,
        // versionNumbers[1] for versionNumber2, tell the three apart.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "versionNumber2",
            "int32",
            true,
            parentPropertyName,
            "The major, minor, and revision version numbers of the Jira version.",
            "versionNumbers[1]",
            parentColumnPrefix);
        
        // Index 2 maps to versionNumber3 and completes the set. An element at index 3 or beyond
        // gets no column, because no call names a higher index.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "versionNumber3",
            "int32",
            true,
            parentPropertyName,
            "The major, minor, and revision version numbers of the Jira version.",
            "versionNumbers[2]",
            parentColumnPrefix);
        
        // Deployment type as a plain string. The fixed value stated in the description is not
        // assumed or checked here.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "deploymentType",
            "string",
            true,
            parentPropertyName,
            "The type of server deployment. This is always returned as Cloud.",
            null,
            parentColumnPrefix);
        
        // buildNumber is int32, the same narrower integer type as the version parts, rather than
        // the int64 used for ids elsewhere in this file.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "buildNumber",
            "int32",
            true,
            parentPropertyName,
            "The build number of the Jira version.",
            null,
            parentColumnPrefix);
        
        // buildDate is datetime, one of the two datetime columns among the server-info fields.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "buildDate",
            "datetime",
            true,
            parentPropertyName,
            "The timestamp when the Jira version was built.",
            null,
            parentColumnPrefix);
        
        // serverTime is the other datetime column, declared the same way as buildDate.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "serverTime",
            "datetime",
            true,
            parentPropertyName,
            "The time in Jira when this request was responded to.",
            null,
            parentColumnPrefix);
        
        // scmInfo is a string identifier with a null source path, like the remaining flat fields.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "scmInfo",
            "string",
            true,
            parentPropertyName,
            "The unique identifier of the Jira version.",
            null,
            parentColumnPrefix);
        
        // serverTitle closes the server-info set. No nested object is expanded for server info.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "serverTitle",
            "string",
            true,
            parentPropertyName,
            "The name of the Jira instance.",
            null,
            parentColumnPrefix);
    }

    /// <summary>
    /// Adds three string columns for a time tracking provider: key, name and url. The field table
    /// above lists only key, but the code registers all three.
    /// </summary>
    private void AddTimeTrackingProviderColumns(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        
        DataContainerMetadata dataContainerMetadata,
        string providerName,
        string dataContainerName,
        string apiControlTableName,
        
        string parentPropertyName,
        string parentColumnPrefix)
    {
        //key	timeTrackingProviderResults	The key for the time tracking provider.		string

        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "key",
            "string",
            true,
            parentPropertyName,
            "The key for the time tracking provider.",
            null,
            parentColumnPrefix);
        
        // Provider name column, registered between key and url with the same path and prefix.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "name",
            "string",
            true,
            parentPropertyName,
            "he name of the time tracking provider.",
            null,
            parentColumnPrefix);
        
        // The condition in the description about when the URL is present is text only. The column
        // is declared unconditionally.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "url",
            "string",
            true,
            parentPropertyName,
            "The URL of the configuration page for the time tracking provider app. For example, /example/config/url. This property is only returned if the adminPageKey property is set in the module descriptor of the time tracking provider app.",
            null,
            parentColumnPrefix);
    }
    
    /// <summary>
    /// Adds four time-tracking settings. workingHoursPerDay and workingDaysPerWeek are double, the
    /// only double columns in this file, so a value such as 7.5 hours fits without rounding.
    /// timeFormat and defaultUnit are strings whose listed valid values are not checked here.
    /// </summary>
    private void AddTimeTrackingSettingsColumns(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        
        DataContainerMetadata dataContainerMetadata,
        string providerName,
        string dataContainerName,
        string apiControlTableName,
        
        string parentPropertyName,
        string parentColumnPrefix)
    {
        // workingHoursPerDay	TimeTracking/workingHoursPerDay	The number of hours in a working day.		double
        // workingDaysPerWeek	TimeTracking/workingDaysPerWeek	The number of days in a working week.		double
        // timeFormat	TimeTracking/timeFormat	The format that will appear on an issue's Time Spent field. Valid values: pretty, days, hours.		string
        // defaultUnit	TimeTracking/defaultUnit	The default unit of time applied to logged time. Valid values: minute, hour, day, week.		string

        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "workingHoursPerDay",
            "double",
            true,
            parentPropertyName,
            "The number of hours in a working day.",
            null,
            parentColumnPrefix);
        
        // Days per week is double like hours per day, so a value such as 4.5 is representable.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "workingDaysPerWeek",
            "double",
            true,
            parentPropertyName,
            "The number of days in a working week.",
            null,
            parentColumnPrefix);
        
        // timeFormat is a free string. The three allowed values named in its description are not
        // enforced here.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "timeFormat",
            "string",
            true,
            parentPropertyName,
            "The format that will appear on an issue's Time Spent field. Valid values: pretty, days, hours.",
            null,
            parentColumnPrefix);
        
        // defaultUnit is likewise a free string, whatever unit the source reports.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "defaultUnit",
            "string",
            true,
            parentPropertyName,
            "The default unit of time applied to logged time. Valid values: minute, hour, day, week.",
            null,
            parentColumnPrefix);
    }

    /// <summary>
    /// Adds four int64 screen-id columns: edit, create, view and default. AddScreenSchemeColumns
    /// calls it with the path extended by screens, so these ids sit one level below the screen
    /// scheme.
    /// </summary>
    private void AddScreenTypeColumns(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        
        DataContainerMetadata dataContainerMetadata,
        string providerName,
        string dataContainerName,
        string apiControlTableName,
        
        string parentPropertyName,
        string parentColumnPrefix)
    {
        // edit	screens/edit	The ID of the edit screen.		int64
        // create	screens/create	The ID of the create screen.		int64
        // view	screens/view	The ID of the view screen.		int64
        // default	screens/default	The ID of the default screen.		int64

        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "edit",
            "int64",
            true,
            parentPropertyName,
            "The ID of the edit screen.",
            null,
            parentColumnPrefix);
        
        // create is a string literal, so the name clashes with nothing in C#. It is the second of
        // the four int64 ids.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "create",
            "int64",
            true,
            parentPropertyName,
            "The ID of the create screen.",
            null,
            parentColumnPrefix);
        
        // view is the third screen id, declared the same way as edit and create.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "view",
            "int64",
            true,
            parentPropertyName,
            "The ID of the view screen.",
            null,
            parentColumnPrefix);
        
        // default is a C# keyword but appears only as a string here. It closes the four
        // screen-type ids.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "default",
            "int64",
            true,
            parentPropertyName,
            "The ID of the default screen.",
            null,
            parentColumnPrefix);
    }
    
    /// <summary>
    /// Adds a single string column, locale, under the given path and prefix. No nested object is
    /// involved.
    /// </summary>
    private void AddLocaleColumns(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,

        DataContainerMetadata dataContainerMetadata,
        string providerName,
        string dataContainerName,
        string apiControlTableName,
        
        string parentPropertyName,
        string parentColumnPrefix)
    {
        // locale	Results/locale	Locale.		string

        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "locale",
            "string",
            true,
            parentPropertyName,
            "Locale.",
            null,
            parentColumnPrefix);
    }

    /// <summary>
    /// Adds ten application-role fields. numberOfSeats, remainingSeats and userCount are int32,
    /// hasUnlimitedSeats and platform are boolean, and the rest are string. That includes
    /// selectedByDefault, which is therefore not typed as a boolean here.
    /// </summary>
    private void AddApplicationRoleColumns(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,

        DataContainerMetadata dataContainerMetadata,
        string providerName,
        string dataContainerName,
        string apiControlTableName,
        
        string parentPropertyName,
        string parentColumnPrefix)
    {
        // key	Results/key	The key of the application role.		string
        // name	Results/name	The display name of the application role.		string
        // selectedByDefault	Results/selectedByDefault	Determines whether this application role should be selected by default on user creation.		string
        // defined	Results/defined	Deprecated		string
        // numberOfSeats	Results/numberOfSeats	The maximum count of users on your license.		int32
        // remainingSeats	Results/remainingSeats	The count of users remaining on your license.		int32
        // userCount	Results/userCount	The number of users counting against your license.		int32
        // userCountDescription	Results/userCountDescription	The type of users being counted against your license.		string
        // hasUnlimitedSeats	Results/hasUnlimitedSeats		boolean
        // platform	Results/platform	Indicates if the application role belongs to Jira platform (jira-core).		boolean

        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "key",
            "string",
            true,
            parentPropertyName,
            "The key of the application role.",
            null,
            parentColumnPrefix);
        
        // Display name column for the role, a string like key.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "name",
            "string",
            true,
            parentPropertyName,
            "The display name of the application role.",
            null,
            parentColumnPrefix);
        
        // Declared as string, so the selection flag is requested as text rather than as one of the
        // boolean columns.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "selectedByDefault",
            "string",
            true,
            parentPropertyName,
            "Determines whether this application role should be selected by default on user creation.",
            null,
            parentColumnPrefix);
        
        // Still registered even though its description marks it deprecated. Nothing here filters
        // it out.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "defined",
            "string",
            true,
            parentPropertyName,
            "Deprecated",
            null,
            parentColumnPrefix);
        
        // First of three int32 seat and user counts. The values are only declared, never computed
        // here.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "numberOfSeats",
            "int32",
            true,
            parentPropertyName,
            "The maximum count of users on your license.",
            null,
            parentColumnPrefix);
        
        // int32 like numberOfSeats. No relation between the total and the remaining seats is
        // computed or checked here.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "remainingSeats",
            "int32",
            true,
            parentPropertyName,
            "The count of users remaining on your license.",
            null,
            parentColumnPrefix);
        
        // userCount is the third int32 count. It is independent of the two seat columns above.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "userCount",
            "int32",
            true,
            parentPropertyName,
            "The number of users counting against your license.",
            null,
            parentColumnPrefix);
        
        // String companion to userCount, describing what kind of users the count covers.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "userCountDescription",
            "string",
            true,
            parentPropertyName,
            "The type of users being counted against your license.",
            null,
            parentColumnPrefix);
        
        // First of the two boolean columns in this set. It sits beside the seat counts but is not
        // derived from them.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "hasUnlimitedSeats",
            "boolean",
            true,
            parentPropertyName,
            "",
            null,
            parentColumnPrefix);
        
        // platform closes the application-role set. No nested object is expanded for roles.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "platform",
            "boolean",
            true,
            parentPropertyName,
            "Indicates if the application role belongs to Jira platform (jira-core).",
            null,
            parentColumnPrefix);
    }
    
    /// <summary>
    /// Adds a single string column, scope. The scope values listed in the description are text only
    /// and are not enforced.
    /// </summary>
    private void AddDefaultSharingColumns(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,

        DataContainerMetadata dataContainerMetadata,
        string providerName,
        string dataContainerName,
        string apiControlTableName,
        
        string parentPropertyName,
        string parentColumnPrefix)
    {
        // scope	Results/scope	The scope of the default sharing for new filters and dashboards: AUTHENTICATED: Shared with all logged-in users, GLOBAL: Shared with all logged-in users. This shows as AUTHENTICATED in the response, PRIVATE: Not shared with any users.		string

        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "scope",
            "string",
            true,
            parentPropertyName,
            "The scope of the default sharing for new filters and dashboards: AUTHENTICATED: Shared with all logged-in users, GLOBAL: Shared with all logged-in users. This shows as AUTHENTICATED in the response, PRIVATE: Not shared with any users.",
            null,
            parentColumnPrefix);
    }

    /// <summary>
    /// Adds eight audit-record fields, then expands objectItem through HydrateAuditObjectItem. id
    /// is int64, and created stays string rather than datetime. The nested object's path and prefix
    /// both build on the caller's values, as in the component method.
    /// </summary>
    private void AddAuditRecordColumns(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,

        DataContainerMetadata dataContainerMetadata,
        string providerName,
        string dataContainerName,
        string apiControlTableName,
        
        string parentPropertyName,
        string parentColumnPrefix)
    {
        //id	AuditRecure/id	The ID of the audit record.		int64
        //summary	AuditRecure/summary	The summary of the audit record.		string
        //remoteAddress	AuditRecure/remoteAddress	The URL of the computer where the creation of the audit record was initiated.		string
        //authorKey	AuditRecure/authorKey	The key of the user who created the audit record.		string
        //created	AuditRecure/created	The date and time on which the audit record was created.		string
        //category	AuditRecure/category	The category of the audit record.		string
        //eventSource	AuditRecure/eventSource	The event the audit record originated from.		string
        //description	AuditRecure/description	The description of the audit record.		string

        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "id",
            "int64",
            true,
            parentPropertyName,
            "The ID of the audit record.",
            null,
            parentColumnPrefix);
        
        // Summary text column, a string with a null source path.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "summary",
            "string",
            true,
            parentPropertyName,
            "The summary of the audit record.",
            null,
            parentColumnPrefix);
        
        // remoteAddress is kept as a string, with no parsing into an address type here.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "remoteAddress",
            "string",
            true,
            parentPropertyName,
            "The URL of the computer where the creation of the audit record was initiated.",
            null,
            parentColumnPrefix);
        
        // authorKey is stored as a plain key string. The author is not expanded through
        // HydrateUser here.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "authorKey",
            "string",
            true,
            parentPropertyName,
            "The key of the user who created the audit record.",
            null,
            parentColumnPrefix);
        
        // created is declared string, so no datetime conversion is requested for this column,
        // unlike the version and server-info dates.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "created",
            "string",
            true,
            parentPropertyName,
            "The date and time on which the audit record was created.",
            null,
            parentColumnPrefix);
        
        // Category text column. Its values are not restricted here.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "category",
            "string",
            true,
            parentPropertyName,
            "The category of the audit record.",
            null,
            parentColumnPrefix);
        
        // The event source is recorded as a string like the other descriptive audit fields.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "eventSource",
            "string",
            true,
            parentPropertyName,
            "The event the audit record originated from.",
            null,
            parentColumnPrefix);
        
        // Last scalar audit column. The nested objectItem expansion runs only after it.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "description",
            "string",
            true,
            parentPropertyName,
            "The description of the audit record.",
            null,
            parentColumnPrefix);
        
        // Expands the audited object. With parent path P and prefix X, the helper gets the path
        // combined from P and objectItem and the prefix combined from X and objectItem, so the
        // prefix follows the caller's.
        HydrateAuditObjectItem(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            this.CombinePropertyPath(parentPropertyName, "objectItem"),
            this.CombineColumnPrefix(parentColumnPrefix, "objectItem"));
    }

    /// <summary>
    /// Adds eight dashboard fields, then expands the owner user. id is string, popularity and rank
    /// are int64, isFavourite is boolean, and the rest are string. The owner prefix is built from
    /// null, so it does not vary with parentColumnPrefix.
    /// </summary>
    private void AddDashboardColumns(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,

        DataContainerMetadata dataContainerMetadata,
        string providerName,
        string dataContainerName,
        string apiControlTableName,
        
        string parentPropertyName,
        string parentColumnPrefix)
    {
        //id								string
        //description								string
        //remoteAddress								string
        //isFavourite								boolean
        //name								string
        //popularity								int64
        //rank								int64
        //view								string

        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "id",
            "string",
            true,
            parentPropertyName,
            "The ID of the dashboard.",
            null,
            parentColumnPrefix);
        
        // Description column for the dashboard, a string with a null source path.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "description",
            "string",
            true,
            parentPropertyName,
            "Description.",
            null,
            parentColumnPrefix);
        
        // Uses the same column name and description text as the audit-record method, so the two
        // tables share this column's wording.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "remoteAddress",
            "string",
            true,
            parentPropertyName,
            "The URL of the computer where the creation of the audit record was initiated.",
            null,
            parentColumnPrefix);
        
        // The one boolean among the dashboard fields, declared the same way as every other boolean
        // column.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "isFavourite",
            "boolean",
            true,
            parentPropertyName,
            "Indicates whether the dashboard is selected as a favorite by the user.",
            null,
            parentColumnPrefix);
        
        // Dashboard name as a string, registered between isFavourite and the two numeric columns.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "name",
            "string",
            true,
            parentPropertyName,
            "The name of the dashboard.",
            null,
            parentColumnPrefix);
        
        // popularity is int64, the first of the two numeric dashboard columns.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "popularity",
            "int64",
            true,
            parentPropertyName,
            "The number of users who have this dashboard as a favorite.",
            null,
            parentColumnPrefix);
        
        // rank is int64 like popularity. No ordering is applied from it here.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "rank",
            "int64",
            true,
            parentPropertyName,
            "The rank of this dashboard.",
            null,
            parentColumnPrefix);
        
        // view holds the dashboard URL as a string and is the last flat column before the owner
        // expansion.
        this.AddColumn(
            owner,
            executionOptions,
            executionStep,

            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            "view",
            "string",
            true,
            parentPropertyName,
            "The URL of the dashboard.",
            null,
            parentColumnPrefix);
        
        // Expands the owner user. With parent path P, the path is combined from P and owner, while
        // the prefix is combined from null and owner. The owner prefix is therefore fixed
        // regardless of parentColumnPrefix.
        HydrateUser(
            owner,
            executionOptions,
            executionStep,
            
            dataContainerMetadata,
            providerName,
            dataContainerName,
            apiControlTableName,
            
            this.CombinePropertyPath(parentPropertyName, "owner"),
            this.CombineColumnPrefix(null, "owner"));
    }
}
