/*
 * Declares the columns that nested objects in Jira JSON responses add to a table's metadata. Each
 * helper takes the same nine arguments: the execution context, the metadata container, the
 * catalog, schema and table, and a JSON path and column prefix that locate one object in a
 * response. A helper registers the object's scalar properties through NewColumn. For each nested
 * object it extends the path and prefix with the property name through AddPath and
 * AddColumnPrefix, then calls the matching helper. A table's column set therefore comes from a
 * tree of these calls, and NewColumn plus the helpers they reach are their only effects.
 */
using System.Text.Json;

using Draritix.Basics;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Draritix.Data.Providers.Atlassian
{
    public partial class JiraCoreProvider
        : AtlassianBaseProvider
    {
        /// <summary>
        /// Describes one comment object at jsonPath. Seven scalar columns come first, then two full
        /// sets of user columns: one for the author and one for the user who last updated the
        /// comment. Both sets come from AddUserColumns for the same table. Only the different
        /// segment passed to AddColumnPrefix, "author" versus "updateAuthor", keeps their derived
        /// names apart. If both used one segment, the two sets would get identically derived names.
        /// </summary>
        private void AddCommentColumns
        (
            GlobalState                                                                owner,
            ExecutionOptions                                                           executionOptions,
            SqlExecutionStep                                                           step,
            DataContainerMetadata                                                      dataContainerMetadata,
            string                                                                     catalog,
            string                                                                     schema,
            string                                                                     tableName,
            string                                                                     jsonPath,
            string                                                                     columnPrefix
        )
        {
            // Each NewColumn call here passes the context, table coordinates, jsonPath and
            // columnPrefix unchanged. Only the property name, the type keyword and the description
            // vary, plus the null in the slot that the single-value helpers further down fill with
            // "::self".
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "self",
                "string",
                true,
                jsonPath,
                "The URL of the comment.",
                null,
                columnPrefix
            );

            // The comment id uses the "string" keyword, while the notification, event, remote link
            // and attachment ids below use "int64". Each helper sets its own id type, so a change
            // here does not carry over to the others.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "id",
                "string",
                true,
                jsonPath,
                "The ID of the comment.",
                null,
                columnPrefix
            );

            // The Atlassian Document Format body is declared as one plain string column, so this
            // helper does not expand its structure into nested columns.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "body",
                "string",
                true,
                jsonPath,
                "The comment text in Atlassian Document Format.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "renderedBody",
                "string",
                true,
                jsonPath,
                "The rendered version of the comment.",
                null,
                columnPrefix
            );

            // created and updated use the "datetime" keyword, unlike the string columns before
            // them, so consumers get a date value instead of text.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "created",
                "datetime",
                true,
                jsonPath,
                "Creation date.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "updated",
                "datetime",
                true,
                jsonPath,
                "Update date.",
                null,
                columnPrefix
            );

            // jsdPublic is this helper's only boolean column, and its long text goes through
            // unchanged as the description argument.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "jsdPublic",
                "boolean",
                true,
                jsonPath,
                "Indicates whether the comment is visible in Jira Service Desk. Defaults to true when comments are created in the Jira Cloud Platform. This includes when the site doesn't use Jira Service Desk or the project isn't a Jira Service Desk project and, therefore, there is no Jira Service Desk for the issue to be visible on",
                null,
                columnPrefix
            );

            // AddUserColumns builds the author's columns one level below the comment, with
            // jsonPath and columnPrefix each extended by "author". The comment's own scalar
            // columns above stay at the comment's level.
            AddUserColumns
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                AddPath(jsonPath, "author"),
                AddColumnPrefix(columnPrefix, "author")
            );

            // Uses the same nesting as the author block but with "updateAuthor", so a comment
            // table ends up with two parallel groups of user columns.
            AddUserColumns
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                AddPath(jsonPath, "updateAuthor"),
                AddColumnPrefix(columnPrefix, "updateAuthor")
            );
        }

        /// <summary>
        /// Describes a field object with seven scalar columns, three strings and four booleans,
        /// then passes the field's schema to AddFieldSchemaColumns one level down under "schema".
        /// AddNotificationColumns reaches this helper with the segment "field". A field nested in a
        /// notification therefore gets its schema columns two segments below the notification's own
        /// path and prefix.
        /// </summary>
        private void AddFieldColumns
        (
            GlobalState                                                                owner,
            ExecutionOptions                                                           executionOptions,
            SqlExecutionStep                                                           step,
            DataContainerMetadata                                                      dataContainerMetadata,
            string                                                                     catalog,
            string                                                                     schema,
            string                                                                     tableName,
            string                                                                     jsonPath,
            string                                                                     columnPrefix
        )
        {
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "id",
                "string",
                true,
                jsonPath,
                "The ID of the field.",
                null,
                columnPrefix
            );

            // key is a separate string column next to id, and both are read from the field object
            // at jsonPath.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "key",
                "string",
                true,
                jsonPath,
                "The key of the field.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "name",
                "string",
                true,
                jsonPath,
                "The name of the field.",
                null,
                columnPrefix
            );

            // The four flags custom, orderable, navigable and searchable are each declared
            // "boolean", and nothing here links one to another.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "custom",
                "boolean",
                true,
                jsonPath,
                "Indicates whether the field is a custom field.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "orderable",
                "boolean",
                true,
                jsonPath,
                "Indicates whether the content of the field can be used to order lists.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "navigable",
                "boolean",
                true,
                jsonPath,
                "Indicates whether the field can be used as a column on the issue navigator.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "searchable",
                "boolean",
                true,
                jsonPath,
                "Indicates whether the content of the field can be searched.",
                null,
                columnPrefix
            );

            // AddFieldSchemaColumns describes the schema object, with jsonPath and columnPrefix
            // each extended by "schema". Because this is the last call, its NewColumn calls run
            // after the field's own.
            AddFieldSchemaColumns
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                AddPath(jsonPath, "schema"),
                AddColumnPrefix(columnPrefix, "schema")
            );
        }

        /// <summary>
        /// Describes an issue link: its id and self, then its link type, then the two issues it
        /// connects. Both linked issues go through AddIssueReferenceColumns, which calls
        /// AddLinkedIssueFields. Each side of the link therefore adds summary, status, priority,
        /// assignee and issue type columns. The "inwardIssue" and "outwardIssue" segments keep
        /// those two identical column trees apart within one table.
        /// </summary>
        private void AddIssueLinkColumns
        (
            GlobalState                                                                owner,
            ExecutionOptions                                                           executionOptions,
            SqlExecutionStep                                                           step,
            DataContainerMetadata                                                      dataContainerMetadata,
            string                                                                     catalog,
            string                                                                     schema,
            string                                                                     tableName,
            string                                                                     jsonPath,
            string                                                                     columnPrefix
        )
        {
            // The link's own id is a string column at the link's level. It does not clash with the
            // type's id, which AddIssueLinkTypeColumns registers one segment deeper.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "id",
                "string",
                true,
                jsonPath,
                "The ID of the issue link.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "self",
                "string",
                true,
                jsonPath,
                "The URL of the issue link.",
                null,
                columnPrefix
            );

            // AddIssueLinkTypeColumns describes the link type under the "type" segment, adding id,
            // name, inward, outward and self columns one level below the link.
            AddIssueLinkTypeColumns
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                AddPath(jsonPath, "type"),
                AddColumnPrefix(columnPrefix, "type")
            );

            // The inward issue goes through AddIssueReferenceColumns, then AddLinkedIssueFields
            // under "fields", then the status, priority, user and issue type helpers. Status
            // columns, for example, sit under the link path plus "inwardIssue", "fields" and
            // "status", three segments deep.
            AddIssueReferenceColumns
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                AddPath(jsonPath, "inwardIssue"),
                AddColumnPrefix(columnPrefix, "inwardIssue")
            );

            // Mirrors the inward call with "outwardIssue". Any change to what
            // AddIssueReferenceColumns emits changes both sides of every link at once.
            AddIssueReferenceColumns
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                AddPath(jsonPath, "outwardIssue"),
                AddColumnPrefix(columnPrefix, "outwardIssue")
            );
        }

        /// <summary>
        /// Describes an issue navigator column entry as two string columns, value and label. It
        /// adds nothing below jsonPath and calls no other helper.
        /// </summary>
        private void AddIssueNavigatorColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep step, DataContainerMetadata dataContainerMetadata, string catalog, string schema, string tableName, string jsonPath, string columnPrefix)
        {
            // value and label are both read from the object at jsonPath itself, with the prefix
            // applied unchanged.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "value",
                "string",
                true,
                jsonPath,
                "The issue navigator column value.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "label",
                "string",
                true,
                jsonPath,
                "The issue navigator column label.",
                null,
                columnPrefix
            );
        }

        /// <summary>
        /// Describes a notification scheme as three flat columns: an int64 id, a name and a
        /// description. It calls no other helper, so it adds no column for any nested object of the
        /// scheme.
        /// </summary>
        private void AddNotificationSchemeColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep step, DataContainerMetadata dataContainerMetadata, string catalog, string schema, string tableName, string jsonPath, string columnPrefix)
        {
            // The scheme id is int64, like the notification and event ids here, not like the
            // string ids used for fields and issue types.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "id",
                "int64",
                true,
                jsonPath,
                "The ID of the notification scheme.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "name",
                "string",
                true,
                jsonPath,
                "The name of the notification scheme.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "description",
                "string",
                true,
                jsonPath,
                "The description of the notification scheme.",
                null,
                columnPrefix
            );
        }

        /// <summary>
        /// Adds no columns itself. It steps one level into the "event" property and hands off to
        /// AddEventColumns. Use it from an object that contains an event. A caller already
        /// positioned on the event object would call AddEventColumns directly with its own path and
        /// prefix.
        /// </summary>
        private void AddEventReference
        (
            GlobalState                                                                owner,
            ExecutionOptions                                                           executionOptions,
            SqlExecutionStep                                                           step,
            DataContainerMetadata                                                      dataContainerMetadata,
            string                                                                     catalog,
            string                                                                     schema,
            string                                                                     tableName,
            string                                                                     jsonPath,
            string                                                                     columnPrefix
        )
        {
            // The path and prefix each gain the "event" segment here, so AddEventColumns sees the
            // event object as its root.
            AddEventColumns
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                AddPath(jsonPath, "event"),
                AddColumnPrefix(columnPrefix, "event")
            );
        }

        /// <summary>
        /// Describes an event with an int64 id, a name and a description, all read at jsonPath with
        /// no further nesting. When reached through AddEventReference, the path and prefix already
        /// include "event".
        /// </summary>
        private void AddEventColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep step, DataContainerMetadata dataContainerMetadata, string catalog, string schema, string tableName, string jsonPath, string columnPrefix)
        {
            // Per its description, the id can name either a system event or a custom event, and
            // both kinds share this one int64 column.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "id",
                "int64",
                true,
                jsonPath,
                "The ID of the event. The event can be a Jira system event or a custom event.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "name",
                "string",
                true,
                jsonPath,
                "The name of the event.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "description",
                "string",
                true,
                jsonPath,
                "The description of the event.",
                null,
                columnPrefix
            );
        }

        /// <summary>
        /// Describes a notification: four scalar columns, then four nested objects for group,
        /// field, projectRole and user. notificationType says which kind of recipient applies. Even
        /// so, all four nested groups are registered for every notification, each under its own
        /// segment. The field branch runs through AddFieldColumns, which adds its own "schema"
        /// level, so that branch reaches two segments below the notification.
        /// </summary>
        private void AddNotificationColumns
        (
            GlobalState                                                                owner,
            ExecutionOptions                                                           executionOptions,
            SqlExecutionStep                                                           step,
            DataContainerMetadata                                                      dataContainerMetadata,
            string                                                                     catalog,
            string                                                                     schema,
            string                                                                     tableName,
            string                                                                     jsonPath,
            string                                                                     columnPrefix
        )
        {
            // The notification id is an int64 column, unlike the string ids of fields and issue
            // link types.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "id",
                "int64",
                true,
                jsonPath,
                "The ID of the notification.",
                null,
                columnPrefix
            );

            // notificationType is a plain string column. The list of valid values exists only in
            // its description text, and nothing here checks a value against that list.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "notificationType",
                "string",
                true,
                jsonPath,
                "Identifies the recipients of the notification. Valid values: CurrentAssignee, Reporter, CurrentUser, ProjectLead, ComponentLead, User, Group, ProjectRole, EmailAddress, AllWatchers, UserCustomField, GroupCustomField.",
                null,
                columnPrefix
            );

            // parameter holds a different kind of identifier depending on notificationType, as its
            // description lists. It is still registered as one string column for every case.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "parameter",
                "string",
                true,
                jsonPath,
                "The value of the type: User: the parameter is the user account ID, Group: the parameter is the group name, ProjectRole: the parameter is the project role ID, UserCustomField: the parameter is the ID of the custom field, GroupCustomField: the parameter is the ID of the custom field.",
                null,
                columnPrefix
            );

            // emailAddress is the last flat column, so all of the notification's scalar columns
            // are registered before the nested groups that follow.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "emailAddress",
                "string",
                true,
                jsonPath,
                "The email address.",
                null,
                columnPrefix
            );

            // Group, field, projectRole and user each get a full column set under their own
            // segment. The order of these four calls sets the order in which their NewColumn calls
            // run.
            AddGroupColumns
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                AddPath(jsonPath, "group"),
                AddColumnPrefix(columnPrefix, "group")
            );

            // AddFieldColumns supplies the field columns and then descends into "schema". A field
            // schema property therefore lands under the notification path plus "field" plus
            // "schema".
            AddFieldColumns
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                AddPath(jsonPath, "field"),
                AddColumnPrefix(columnPrefix, "field")
            );

            // AddProjectRoleColumns receives the "projectRole" segment, which is spelled the same
            // way as the property name in both the path and the prefix.
            AddProjectRoleColumns
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                AddPath(jsonPath, "projectRole"),
                AddColumnPrefix(columnPrefix, "projectRole")
            );

            // The user block uses AddUserColumns, the same helper that describes comment and
            // attachment authors and linked-issue assignees.
            AddUserColumns
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                AddPath(jsonPath, "user"),
                AddColumnPrefix(columnPrefix, "user")
            );
        }

        /// <summary>
        /// Describes an issue link type with five string columns and no nesting.
        /// AddIssueLinkColumns reaches it with the "type" segment, so its id and self sit one level
        /// below the link's own id and self and do not collide with them.
        /// </summary>
        private void AddIssueLinkTypeColumns
        (
            GlobalState                                                                owner,
            ExecutionOptions                                                           executionOptions,
            SqlExecutionStep                                                           step,
            DataContainerMetadata                                                      dataContainerMetadata,
            string                                                                     catalog,
            string                                                                     schema,
            string                                                                     tableName,
            string                                                                     jsonPath,
            string                                                                     columnPrefix
        )
        {
            // The id description states create-time requirements for link types, but here it is
            // only description text. The column itself is an ordinary string.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "id",
                "string",
                true,
                jsonPath,
                "The ID of the issue link type and is used as follows: in the issueLink resource it is the type of issue link.Required on create when name isn't provided. Otherwise, read only. In the issueLinkType resource it is read only.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "name",
                "string",
                true,
                jsonPath,
                "The name of the issue link type.",
                null,
                columnPrefix
            );

            // inward and outward are the link type's text for each direction. They are separate
            // from the inwardIssue and outwardIssue objects that AddIssueLinkColumns describes.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "inward",
                "string",
                true,
                jsonPath,
                "The description of the issue link type inward link.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "outward",
                "string",
                true,
                jsonPath,
                "The description of the issue link type outward link.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "self",
                "string",
                true,
                jsonPath,
                "The URL of the issue link type.",
                null,
                columnPrefix
            );
        }

        /// <summary>
        /// Describes the fields object of an issue seen through a link: a summary column, then
        /// status, priority, assignee and issue type as nested groups. AddIssueReferenceColumns
        /// calls it here with the "fields" segment. Summary therefore sits two segments below the
        /// link, and the nested groups three segments below.
        /// </summary>
        private void AddLinkedIssueFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep step, DataContainerMetadata dataContainerMetadata, string catalog, string schema, string tableName, string jsonPath, string columnPrefix)
        {
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "summary",
                "string",
                true,
                jsonPath,
                "The summary description of the linked issue.",
                null,
                columnPrefix
            );

            // AddStatusColumns builds the status columns under "status". AddTransitionColumns uses
            // the same helper with "to", so both share one column layout.
            AddStatusColumns
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                AddPath(jsonPath, "status"),
                AddColumnPrefix(columnPrefix, "status")
            );

            // Priority goes through AddPriorityColumns, which adds six string columns under
            // "priority".
            AddPriorityColumns
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                AddPath(jsonPath, "priority"),
                AddColumnPrefix(columnPrefix, "priority")
            );

            // The assignee is a user object, so it goes through AddUserColumns with the "assignee"
            // segment.
            AddUserColumns
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                AddPath(jsonPath, "assignee"),
                AddColumnPrefix(columnPrefix, "assignee")
            );

            // The issue type goes through AddIssueTypeReferenceColumns, not AddIssueTypeColumns
            // below, under the all-lowercase segment "issuetype". That spelling goes unchanged
            // into both AddPath and AddColumnPrefix.
            AddIssueTypeReferenceColumns
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                AddPath(jsonPath, "issuetype"),
                AddColumnPrefix(columnPrefix, "issuetype")
            );
        }

        /// <summary>
        /// Describes an issue priority with six columns and no nesting. All of them are plain
        /// strings, including statusColor and iconUrl.
        /// </summary>
        private void AddPriorityColumns
        (
            GlobalState                                                                owner,
            ExecutionOptions                                                           executionOptions,
            SqlExecutionStep                                                           step,
            DataContainerMetadata                                                      dataContainerMetadata,
            string                                                                     catalog,
            string                                                                     schema,
            string                                                                     tableName,
            string                                                                     jsonPath,
            string                                                                     columnPrefix
        )
        {
            // name comes before id here, the reverse of most helpers. Each call registers one
            // column, so the order of calls is the order in which NewColumn receives them.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "name",
                "string",
                true,
                jsonPath,
                "The name of the issue priority.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "id",
                "string",
                true,
                jsonPath,
                "The ID of the issue priority.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "statusColor",
                "string",
                true,
                jsonPath,
                "The color used to indicate the issue priority.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "description",
                "string",
                true,
                jsonPath,
                "The description of the issue priority.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "iconUrl",
                "string",
                true,
                jsonPath,
                "The URL of the icon for the issue priority.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "self",
                "string",
                true,
                jsonPath,
                "The URL of the issue priority.",
                null,
                columnPrefix
            );
        }

        /// <summary>
        /// Describes an issue resolution with four string columns, id, name, description and self.
        /// It nests nothing and reads all four from the object at jsonPath.
        /// </summary>
        private void AddResolutionColumns
        (
            GlobalState                                                                owner,
            ExecutionOptions                                                           executionOptions,
            SqlExecutionStep                                                           step,
            DataContainerMetadata                                                      dataContainerMetadata,
            string                                                                     catalog,
            string                                                                     schema,
            string                                                                     tableName,
            string                                                                     jsonPath,
            string                                                                     columnPrefix
        )
        {
            // Every resolution column uses the "string" keyword, including id.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "id",
                "string",
                true,
                jsonPath,
                "The ID of the issue resolution.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "name",
                "string",
                true,
                jsonPath,
                "The name of the issue resolution.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "description",
                "string",
                true,
                jsonPath,
                "The description of the issue resolution.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "self",
                "string",
                true,
                jsonPath,
                "The URL of the issue resolution.",
                null,
                columnPrefix
            );
        }

        /// <summary>
        /// Describes the object of a remote link with two string columns, url and title.
        /// AddRemoteLinkColumns reaches it with the "object" segment.
        /// </summary>
        private void AddRemoteObjectColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep step, DataContainerMetadata dataContainerMetadata, string catalog, string schema, string tableName, string jsonPath, string columnPrefix)
        {
            // url and title are read directly at jsonPath. The link's own self URL is a separate
            // column one level up, in AddRemoteLinkColumns.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "url",
                "string",
                true,
                jsonPath,
                "The URL.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "title",
                "string",
                true,
                jsonPath,
                "Title.",
                null,
                columnPrefix
            );
        }

        /// <summary>
        /// Describes the application behind a remote link with two strings, type and name.
        /// AddRemoteLinkColumns reaches it under "application".
        /// </summary>
        private void AddApplicationColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep step, DataContainerMetadata dataContainerMetadata, string catalog, string schema, string tableName, string jsonPath, string columnPrefix)
        {
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "type",
                "string",
                true,
                jsonPath,
                "The name-spaced type of the application, used by registered rendering apps.",
                null,
                columnPrefix
            );

            // The tooltip rules in this description concern how a link is displayed. The column
            // itself only carries the application name as a string.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "name",
                "string",
                true,
                jsonPath,
                "The name of the application. Used in conjunction with the (remote) object icon title to display a tooltip for the link's icon. The tooltip takes the format \"[application name] icon title\". Blank items are excluded from the tooltip title. If both items are blank, the icon tooltop displays as \"Web Link\". Grouping and sorting of links may place links without an application name last.",
                null,
                columnPrefix
            );
        }

        /// <summary>
        /// Describes a remote issue link: four scalar columns, then the application and object
        /// sub-objects one level down. The id is int64, while globalId, described as the item's ID
        /// on the remote system, is a string. The two are separate columns of different types.
        /// </summary>
        private void AddRemoteLinkColumns
        (
            GlobalState                                                                owner,
            ExecutionOptions                                                           executionOptions,
            SqlExecutionStep                                                           step,
            DataContainerMetadata                                                      dataContainerMetadata,
            string                                                                     catalog,
            string                                                                     schema,
            string                                                                     tableName,
            string                                                                     jsonPath,
            string                                                                     columnPrefix
        )
        {
            // The remote link id is int64, the same numeric keyword used for attachment and
            // notification ids.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "id",
                "int64",
                true,
                jsonPath,
                "The ID of the link.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "self",
                "string",
                true,
                jsonPath,
                "The URL of the link.",
                null,
                columnPrefix
            );

            // globalId is a string column next to the numeric id, so consumers keying on the
            // remote system's identifier compare text, not numbers.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "globalId",
                "string",
                true,
                jsonPath,
                "The global ID of the link, such as the ID of the item on the remote system.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "relationship",
                "string",
                true,
                jsonPath,
                "Description of the relationship between the issue and the linked item.",
                null,
                columnPrefix
            );

            // Application columns are added first, then object columns. Each takes the link's path
            // and prefix extended by its own property name.
            AddApplicationColumns
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                AddPath(jsonPath, "application"),
                AddColumnPrefix(columnPrefix, "application")
            );

            AddRemoteObjectColumns
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                AddPath(jsonPath, "object"),
                AddColumnPrefix(columnPrefix, "object")
            );
        }

        /// <summary>
        /// Describes a reference to another issue: id, key and self, then the referenced issue's
        /// fields object. AddIssueLinkColumns calls it twice, once for each direction. Each call
        /// descends into "fields", so each linked issue adds the full set from
        /// AddLinkedIssueFields.
        /// </summary>
        private void AddIssueReferenceColumns
        (
            GlobalState                                                                owner,
            ExecutionOptions                                                           executionOptions,
            SqlExecutionStep                                                           step,
            DataContainerMetadata                                                      dataContainerMetadata,
            string                                                                     catalog,
            string                                                                     schema,
            string                                                                     tableName,
            string                                                                     jsonPath,
            string                                                                     columnPrefix
        )
        {
            // id, key and self are flat string columns at the reference's own level, above the
            // nested fields object.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "id",
                "string",
                true,
                jsonPath,
                "The ID of an issue.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "key",
                "string",
                true,
                jsonPath,
                "The key of an issue.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "self",
                "string",
                true,
                jsonPath,
                "The URL of the issue.",
                null,
                columnPrefix
            );

            // The referenced issue's fields sit one level below the reference, under "fields".
            // This is where summary, status, priority, assignee and issue type enter the table.
            AddLinkedIssueFields
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                AddPath(jsonPath, "fields"),
                AddColumnPrefix(columnPrefix, "fields")
            );
        }

        /// <summary>
        /// Describes attachment settings as two flat columns: an enabled flag and an int64
        /// uploadLimit, whose description gives the unit as bytes.
        /// </summary>
        private void AddAttachmentSettingsColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep step, DataContainerMetadata dataContainerMetadata, string catalog, string schema, string tableName, string jsonPath, string columnPrefix)
        {
            // enabled is a boolean read directly at jsonPath, with no nested object involved.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "enabled",
                "boolean",
                true,
                jsonPath,
                "Whether the ability to add attachments is enabled.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "uploadLimit",
                "int64",
                true,
                jsonPath,
                "The maximum size of attachments permitted, in bytes.",
                null,
                columnPrefix
            );
        }

        /// <summary>
        /// Describes one attachment: eight scalar columns, then the author's user columns under
        /// "author". id and size are int64 and created is a datetime. The URL-valued self, content
        /// and thumbnail are plain strings.
        /// </summary>
        private void AddAttachmentColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep step, DataContainerMetadata dataContainerMetadata, string catalog, string schema, string tableName, string jsonPath, string columnPrefix)
        {
            // The attachment id is int64, so anything joining attachments by id gets a numeric
            // column, not text.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "id",
                "int64",
                true,
                jsonPath,
                "The ID of the attachment.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "self",
                "string",
                true,
                jsonPath,
                "The URL of the attachment metadata details.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "filename",
                "string",
                true,
                jsonPath,
                "The name of the attachment file.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "created",
                "datetime",
                true,
                jsonPath,
                "The datetime the attachment was created.",
                null,
                columnPrefix
            );

            // size is int64. Unlike uploadLimit above, its description names no unit.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "size",
                "int64",
                true,
                jsonPath,
                "The size of the attachment.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "mimeType",
                "string",
                true,
                jsonPath,
                "The MIME type of the attachment.",
                null,
                columnPrefix
            );

            // Per its description, content holds the attachment's URL. It is declared as a string,
            // like self and thumbnail.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "content",
                "string",
                true,
                jsonPath,
                "The URL of the attachment.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "thumbnail",
                "string",
                true,
                jsonPath,
                "The URL of a thumbnail representing the attachment.",
                null,
                columnPrefix
            );

            // The author block is the same AddUserColumns set used for comment authors, placed
            // under "author" relative to the attachment.
            AddUserColumns
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                AddPath(jsonPath, "author"),
                AddColumnPrefix(columnPrefix, "author")
            );
        }

        /// <summary>
        /// Describes a workflow transition: id and name strings, four boolean flags, then the
        /// target status under "to" via AddStatusColumns. The scalar columns are registered before
        /// the status group.
        /// </summary>
        private void AddTransitionColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep step, DataContainerMetadata dataContainerMetadata, string catalog, string schema, string tableName, string jsonPath, string columnPrefix)
        {
            // The transition id is a string. Its description says it is required when choosing a
            // transition to perform, but this column only exposes the value.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "id",
                "string",
                true,
                jsonPath,
                "The ID of the issue transition. Required when specifying a transition to undertake.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "name",
                "string",
                true,
                jsonPath,
                "The name of the issue transition.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "hasScreen",
                "boolean",
                true,
                jsonPath,
                "Whether there is a screen associated with the issue transition.",
                null,
                columnPrefix
            );

            // hasScreen, isGlobal, isInitial and isConditional are separate boolean columns, and
            // nothing here links them to each other.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "isGlobal",
                "boolean",
                true,
                jsonPath,
                "Whether the issue transition is global, that is, the transition is applied to issues regardless of their status.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "isInitial",
                "boolean",
                true,
                jsonPath,
                "Whether this is the initial issue transition for the workflow.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "isConditional",
                "boolean",
                true,
                jsonPath,
                "Whether the issue has to meet criteria before the issue transition is applied.",
                null,
                columnPrefix
            );

            // The destination status reuses AddStatusColumns, the same helper that describes a
            // linked issue's status. Both share one column layout under different segments.
            AddStatusColumns
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                AddPath(jsonPath, "to"),
                AddColumnPrefix(columnPrefix, "to")
            );
        }

        /// <summary>
        /// Describes one item of an issue's change history as seven string columns with no nesting.
        /// Per the descriptions, from and to hold the raw values, while fromString and toString
        /// hold their text forms. All four are declared as strings, so the raw values get no
        /// narrower type here.
        /// </summary>
        private void AddChangeItemColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep step, DataContainerMetadata dataContainerMetadata, string catalog, string schema, string tableName, string jsonPath, string columnPrefix)
        {
            // field, fieldtype and fieldId name the changed field in three ways, and each is its
            // own string column.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "field",
                "string",
                true,
                jsonPath,
                "The name of the field changed.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "fieldtype",
                "string",
                true,
                jsonPath,
                "The type of the field changed.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "fieldId",
                "string",
                true,
                jsonPath,
                "The ID of the field changed.",
                null,
                columnPrefix
            );

            // from is a string even when the original value is a number or an ID, so consumers
            // receive it as text. The same holds for to below.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "from",
                "string",
                true,
                jsonPath,
                "The details of the original value.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "fromString",
                "string",
                true,
                jsonPath,
                "The details of the original value as a string.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "to",
                "string",
                true,
                jsonPath,
                "The details of the new value.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "toString",
                "string",
                true,
                jsonPath,
                "The details of the new value as a string.",
                null,
                columnPrefix
            );
        }

        /// <summary>
        /// Describes a color entry with four string columns: id, key, colorName and name. colorName
        /// and name are separate properties with separate columns.
        /// </summary>
        private void AddColorColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep step, DataContainerMetadata dataContainerMetadata, string catalog, string schema, string tableName, string jsonPath, string columnPrefix)
        {
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "id",
                "string",
                true,
                jsonPath,
                "ID.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "key",
                "string",
                true,
                jsonPath,
                "Key.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "colorName",
                "string",
                true,
                jsonPath,
                "Name of color.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "name",
                "string",
                true,
                jsonPath,
                "Name.",
                null,
                columnPrefix
            );
        }

        /// <summary>
        /// Describes a single string column named value for a project key. It is one of three
        /// helpers here that pass "::self" in the slot where every other NewColumn call passes
        /// null. Each of the three defines a lone column called value.
        /// </summary>
        private void AddProjectKeyColumn(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep step, DataContainerMetadata dataContainerMetadata, string catalog, string schema, string tableName, string jsonPath, string columnPrefix)
        {
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "value",
                "string",
                true,
                jsonPath,
                "Project key.",
                "::self",
                columnPrefix
            );
        }

        /// <summary>
        /// Has the same shape as AddProjectKeyColumn: one string column named value, with "::self"
        /// in the slot others leave null, here for a JQL reserved word.
        /// </summary>
        private void AddJqlReservedWordColumn(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep step, DataContainerMetadata dataContainerMetadata, string catalog, string schema, string tableName, string jsonPath, string columnPrefix)
        {
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "value",
                "string",
                true,
                jsonPath,
                "JQL query reserved word.",
                "::self",
                columnPrefix
            );
        }

        /// <summary>
        /// Adds the same single value column with "::self" as the two helpers above, here for a
        /// label.
        /// </summary>
        private void AddLabelColumn(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep step, DataContainerMetadata dataContainerMetadata, string catalog, string schema, string tableName, string jsonPath, string columnPrefix)
        {
            // Written on one line, but it takes the same fourteen arguments in the same order as
            // the multi-line calls above.
            NewColumn(owner, executionOptions, step, dataContainerMetadata, catalog, schema, tableName, "value", "string", true, jsonPath, "Label.", "::self", columnPrefix);
        }

        /// <summary>
        /// Describes an issue type with five flat columns. statuses is declared as one string
        /// column even though its description calls it a list. The status details are therefore not
        /// broken into nested columns the way AddStatusColumns breaks out a single status.
        /// </summary>
        private void AddIssueTypeColumns(
            GlobalState             owner,
            ExecutionOptions        executionOptions,
            SqlExecutionStep        step,
            DataContainerMetadata   dataContainerMetadata,
            string                  catalog,
            string                  schema,
            string                  tableName,
            string                  jsonPath,
            string                  columnPrefix
        )
        {
            // id and name identify the issue type, and both are strings read at jsonPath.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "id",
                "string",
                true,
                jsonPath,
                "The ID of the issue type.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "name",
                "string",
                true,
                jsonPath,
                "The name of the issue type.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "subtask",
                "boolean",
                true,
                jsonPath,
                "Indicates whether this issue type represents subtasks.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "self",
                "string",
                true,
                jsonPath,
                "The URL of the issue type's status details.",
                null,
                columnPrefix
            );

            // statuses stays a single string column, so whatever list the response holds under it
            // is not expanded here.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "statuses",
                "string",
                true,
                jsonPath,
                "List of status details for the issue type.",
                null,
                columnPrefix
            );
        }

        /// <summary>
        /// Describes a project's issue type hierarchy with two flat columns: an int64 projectId and
        /// a hierarchy column. Like statuses in AddIssueTypeColumns, hierarchy is kept as one
        /// string instead of nested columns.
        /// </summary>
        private void AddProjectHierarchyColumns
        (
            GlobalState             owner,
            ExecutionOptions        executionOptions,
            SqlExecutionStep        step,
            DataContainerMetadata   dataContainerMetadata,
            string                  catalog,
            string                  schema,
            string                  tableName,
            string                  jsonPath,
            string                  columnPrefix
        )
        {
            // projectId uses the numeric int64 keyword, while the hierarchy details beside it are
            // held in one string column.
            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "projectId",
                "int64",
                true,
                jsonPath,
                "The ID of the project.",
                null,
                columnPrefix
            );

            NewColumn
            (
                owner,
                executionOptions,
                step,
                dataContainerMetadata,
                catalog,
                schema,
                tableName,
                "hierarchy",
                "string",
                true,
                jsonPath,
                "Details of an issue type hierarchy level.",
                null,
                columnPrefix
            );
        }
    }
}
