/*
 * Registers the schema columns that flatten nested API objects, such as issues, comments, links,
 * attachments and notifications, into one table. Each method adds the scalar properties of one
 * kind of object through StoreSchemaMetaColumn, then descends into child objects by calling a
 * sibling generator with a longer property path and column prefix. All methods take the same nine
 * arguments. The state, options, execution step, metadata container and table identity pass
 * through unchanged, so every nested column lands in the same table. Only basePath and
 * columnNamePrefix change with depth; ConcatenatePropertyPath and MakeColumnName extend them with
 * the property name.
 */
#region Using

using Draritix.Basics;
using Draritix.Data.Attributes;
using Draritix.Data.Exceptions.Providers;
using Draritix.Data.Providers.Atlassian.Model;
using Draritix.Data.Strings;
using Draritix.Data.Types;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System.Collections.Concurrent;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Unicode;

#endregion

namespace Draritix.Data.Providers.Atlassian;

public partial class JiraCoreProvider
    : AtlassianBaseProvider
{
    /// <summary>
    /// Describes a status-like object. It first registers four string columns (description,
    /// iconUrl, name, id) under the caller's path and prefix. It then adds the nested
    /// statusCategory object through GenerateColorNameDetailsSchemaColumns, which registers four
    /// more strings (id, key, colorName, name). One call therefore yields eight registrations. The
    /// issue fields reach it under "status" and issue transitions reach it under "to", so a change
    /// here alters the columns of both.
    /// </summary>
    private void GenerateStatusCategoryDetailsSchemaColumns(
        GlobalState                                  globalState,
        ExecutionOptions                             executionOptions,
        SqlExecutionStep                             sqlExecutionStep,
        DataContainerMetadata                        dataContainerMetadata,
        string                                       tableCatalog,
        string                                       tableSchema,
        string                                       tableName,
        string                                       basePath,
        string                                       columnNamePrefix)
    {
        // Every StoreSchemaMetaColumn call in this file passes true and null in the same two
        // argument slots. A new column should keep that pattern unless StoreSchemaMetaColumn's
        // handling of those slots has been checked first.
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "description", "string", true, basePath, "Description.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "iconUrl", "string", true, basePath, "Icon URL.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "name", "string", true, basePath, "Name.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "id", "string", true, basePath, "ID.", null, columnNamePrefix);
        // The child path and prefix are built from this level's basePath and columnNamePrefix plus
        // "statusCategory". Traced from an issue link, the property names appended level by level
        // are inwardIssue, fields, status and then statusCategory, each added by the generator one
        // level up.
        GenerateColorNameDetailsSchemaColumns(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, ConcatenatePropertyPath(basePath, "statusCategory"), MakeColumnName(columnNamePrefix, "statusCategory"));
    }

    /// <summary>
    /// Registers a changelog entry's id as a string and its created timestamp as a datetime. It
    /// then adds the author's user columns under the "author" property. The method inspects no
    /// data, so the same columns are registered whether or not a changelog actually carries an
    /// author.
    /// </summary>
    private void GenerateChangelogDetailsSchemaColumns(
        GlobalState                                  globalState,
        ExecutionOptions                             executionOptions,
        SqlExecutionStep                             sqlExecutionStep,
        DataContainerMetadata                        dataContainerMetadata,
        string                                       tableCatalog,
        string                                       tableSchema,
        string                                       tableName,
        string                                       basePath,
        string                                       columnNamePrefix)
    {
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "id", "string", true, basePath, "ID of the changelog.", null, columnNamePrefix);
        // The type name passed here is "datetime", not "string", so the metadata records this
        // column with a date type; the comment and attachment timestamps use the same type name.
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "created", "datetime", true, basePath, "Creation date.", null, columnNamePrefix);
        // The author's columns come entirely from GenerateUserDetailsSchemaColumns, called with a
        // path and prefix extended by "author". How many columns the changelog contributes beyond
        // its own two therefore depends on that method, not on this one.
        GenerateUserDetailsSchemaColumns(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, ConcatenatePropertyPath(basePath, "author"), MakeColumnName(columnNamePrefix, "author"));
    }

    /// <summary>
    /// Registers seven scalar columns for a comment. self, id, body and renderedBody are strings,
    /// created and updated are datetimes, and jsdPublic is a boolean. It then adds two full user
    /// column sets, one for the author and one for the last updater.
    /// </summary>
    private void GenerateCommentDetailsSchemaColumns(
        GlobalState                                  globalState,
        ExecutionOptions                             executionOptions,
        SqlExecutionStep                             sqlExecutionStep,
        DataContainerMetadata                        dataContainerMetadata,
        string                                       tableCatalog,
        string                                       tableSchema,
        string                                       tableName,
        string                                       basePath,
        string                                       columnNamePrefix)
    {
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "self", "string", true, basePath, "The URL of the comment.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "id", "string", true, basePath, "The ID of the comment.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "body", "string", true, basePath, "The comment text in Atlassian Document Format.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "renderedBody", "string", true, basePath, "The rendered version of the comment.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "created", "datetime", true, basePath, "Creation date.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "updated", "datetime", true, basePath, "Update date.", null, columnNamePrefix);
        // The long description is passed through verbatim as the column's description argument, so
        // its text is what appears wherever the metadata shows descriptions. Shortening or editing
        // it changes only that text, not the column name or its boolean type.
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "jsdPublic", "boolean", true, basePath, "Indicates whether the comment is visible in Jira Service Desk. Defaults to true when comments are created in the Jira Cloud Platform. This includes when the site doesn't use Jira Service Desk or the project isn't a Jira Service Desk project and, therefore, there is no Jira Service Desk for the issue to be visible on", null, columnNamePrefix);
        // The user generator runs twice in a row. The two calls differ only in the property name
        // given to ConcatenatePropertyPath and MakeColumnName, and that name alone keeps the
        // author and updateAuthor column sets apart. Passing the same name to both calls would
        // register identical paths and names twice.
        GenerateUserDetailsSchemaColumns(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, ConcatenatePropertyPath(basePath, "author"), MakeColumnName(columnNamePrefix, "author"));
        GenerateUserDetailsSchemaColumns(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, ConcatenatePropertyPath(basePath, "updateAuthor"), MakeColumnName(columnNamePrefix, "updateAuthor"));
    }

    /// <summary>
    /// Describes a field. It registers id, key and name as strings, then four boolean flags
    /// (custom, orderable, navigable, searchable), then the field's schema object under "schema".
    /// Besides any direct caller, GenerateNotificationDetailsSchemaColumns uses it for a
    /// notification's "field" property, so column changes here show up there too.
    /// </summary>
    private void GenerateFieldDetailsSchemaColumns(
        GlobalState                                  globalState,
        ExecutionOptions                             executionOptions,
        SqlExecutionStep                             sqlExecutionStep,
        DataContainerMetadata                        dataContainerMetadata,
        string                                       tableCatalog,
        string                                       tableSchema,
        string                                       tableName,
        string                                       basePath,
        string                                       columnNamePrefix)
    {
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "id", "string", true, basePath, "The ID of the field.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "key", "string", true, basePath, "The key of the field.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "name", "string", true, basePath, "The name of the field.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "custom", "boolean", true, basePath, "Indicates whether the field is a custom field.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "orderable", "boolean", true, basePath, "Indicates whether the content of the field can be used to order lists.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "navigable", "boolean", true, basePath, "Indicates whether the field can be used as a column on the issue navigator.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "searchable", "boolean", true, basePath, "Indicates whether the content of the field can be searched.", null, columnNamePrefix);
        // The schema child adds six columns: type, items, system, custom and configuration as
        // strings, and customId as int64. Together with the seven registered above, one field
        // description comes to thirteen registrations in all.
        GenerateJsonTypeDetailsSchemaColumns(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, ConcatenatePropertyPath(basePath, "schema"), MakeColumnName(columnNamePrefix, "schema"));
    }

    /// <summary>
    /// Describes an issue link. It registers the link's own id and self as strings, then three
    /// nested objects: the link type under "type" and two linked issues under "inwardIssue" and
    /// "outwardIssue". Both directions go through the same generator, so any column added to
    /// GenerateLinkedIssueDetailsSchemaColumns appears twice per link, once under each prefix.
    /// </summary>
    private void GenerateIssueLinkDetailsSchemaColumns(
        GlobalState                                  globalState,
        ExecutionOptions                             executionOptions,
        SqlExecutionStep                             sqlExecutionStep,
        DataContainerMetadata                        dataContainerMetadata,
        string                                       tableCatalog,
        string                                       tableSchema,
        string                                       tableName,
        string                                       basePath,
        string                                       columnNamePrefix)
    {
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "id", "string", true, basePath, "The ID of the issue link.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "self", "string", true, basePath, "The URL of the issue link.", null, columnNamePrefix);
        // The link type is a leaf that adds five string columns: id, name, inward, outward and
        // self.
        GenerateIssueLinkTypeDetailsSchemaColumns(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, ConcatenatePropertyPath(basePath, "type"), MakeColumnName(columnNamePrefix, "type"));
        // Each linked issue adds its own id, key and self, then the whole fields subtree with
        // summary, status, priority, assignee and issue type. Counting only the parts written in
        // this file, one direction registers eighteen columns, and the outward call below doubles
        // that to thirty-six.
        GenerateLinkedIssueDetailsSchemaColumns(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, ConcatenatePropertyPath(basePath, "inwardIssue"), MakeColumnName(columnNamePrefix, "inwardIssue"));
        GenerateLinkedIssueDetailsSchemaColumns(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, ConcatenatePropertyPath(basePath, "outwardIssue"), MakeColumnName(columnNamePrefix, "outwardIssue"));
    }

    /// <summary>
    /// Registers only two string columns, value and label, and calls no other generator. It is a
    /// leaf: its output depends only on the path and prefix it receives.
    /// </summary>
    private void GenerateIssueNavigatorColumnDetailsSchemaColumns(
        GlobalState                                  globalState,
        ExecutionOptions                             executionOptions,
        SqlExecutionStep                             sqlExecutionStep,
        DataContainerMetadata                        dataContainerMetadata,
        string                                       tableCatalog,
        string                                       tableSchema,
        string                                       tableName,
        string                                       basePath,
        string                                       columnNamePrefix)
    {
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "value", "string", true, basePath, "The issue navigator column value.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "label", "string", true, basePath, "The issue navigator column label.", null, columnNamePrefix);
    }

    /// <summary>
    /// Registers a notification scheme's id, name and description. The id is typed int64 here,
    /// while many ids in this file are typed string. The type name is chosen separately at each
    /// call, so a call copied from another method needs its type string checked against the object
    /// it now describes.
    /// </summary>
    private void GenerateNotificationSchemeDetailsSchemaColumns(
        GlobalState                                  globalState,
        ExecutionOptions                             executionOptions,
        SqlExecutionStep                             sqlExecutionStep,
        DataContainerMetadata                        dataContainerMetadata,
        string                                       tableCatalog,
        string                                       tableSchema,
        string                                       tableName,
        string                                       basePath,
        string                                       columnNamePrefix)
    {
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "id", "int64", true, basePath, "The ID of the notification scheme.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "name", "string", true, basePath, "The name of the notification scheme.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "description", "string", true, basePath, "The description of the notification scheme.", null, columnNamePrefix);
    }

    /// <summary>
    /// Adds no columns of its own. It only forwards to GenerateEventDetailsSchemaColumns with
    /// "event" appended to the path and prefix, so every column of a notification event sits one
    /// level deeper, under the event prefix, rather than directly under this method's prefix.
    /// </summary>
    private void GenerateNotificationEventDetailsSchemaColumns(
        GlobalState                                  globalState,
        ExecutionOptions                             executionOptions,
        SqlExecutionStep                             sqlExecutionStep,
        DataContainerMetadata                        dataContainerMetadata,
        string                                       tableCatalog,
        string                                       tableSchema,
        string                                       tableName,
        string                                       basePath,
        string                                       columnNamePrefix)
    {
        // The trailing arguments are the only ones that change between levels. The four state and
        // context arguments and the three table-identity strings are forwarded exactly as
        // received, which keeps the event's columns in the caller's table.
        GenerateEventDetailsSchemaColumns(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, ConcatenatePropertyPath(basePath, "event"), MakeColumnName(columnNamePrefix, "event"));
    }

    /// <summary>
    /// Registers an event's id as int64 and its name and description as strings. No nested objects
    /// follow. Here it is reached through the notification event wrapper, so its column names carry
    /// the extra "event" segment added there.
    /// </summary>
    private void GenerateEventDetailsSchemaColumns(
        GlobalState                                  globalState,
        ExecutionOptions                             executionOptions,
        SqlExecutionStep                             sqlExecutionStep,
        DataContainerMetadata                        dataContainerMetadata,
        string                                       tableCatalog,
        string                                       tableSchema,
        string                                       tableName,
        string                                       basePath,
        string                                       columnNamePrefix)
    {
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "id", "int64", true, basePath, "The ID of the event. The event can be a Jira system event or a custom event.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "name", "string", true, basePath, "The name of the event.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "description", "string", true, basePath, "The description of the event.", null, columnNamePrefix);
    }

    /// <summary>
    /// Registers four scalar columns for a notification: id as int64, and notificationType,
    /// parameter and emailAddress as strings. It then adds four nested objects: group, field,
    /// projectRole and user. No value is inspected at this stage, so all four subtrees are
    /// registered for every notification, whatever its notificationType turns out to be in the
    /// data.
    /// </summary>
    private void GenerateNotificationDetailsSchemaColumns(
        GlobalState                                  globalState,
        ExecutionOptions                             executionOptions,
        SqlExecutionStep                             sqlExecutionStep,
        DataContainerMetadata                        dataContainerMetadata,
        string                                       tableCatalog,
        string                                       tableSchema,
        string                                       tableName,
        string                                       basePath,
        string                                       columnNamePrefix)
    {
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "id", "int64", true, basePath, "The ID of the notification.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "notificationType", "string", true, basePath, "Identifies the recipients of the notification. Valid values: CurrentAssignee, Reporter, CurrentUser, ProjectLead, ComponentLead, User, Group, ProjectRole, EmailAddress, AllWatchers, UserCustomField, GroupCustomField.", null, columnNamePrefix);
        // parameter is one string column whose meaning depends on notificationType, as its
        // description spells out. The schema does not split it into separate columns per recipient
        // type, so readers of the column must interpret it together with notificationType.
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "parameter", "string", true, basePath, "The value of the type: User: the parameter is the user account ID, Group: the parameter is the group name, ProjectRole: the parameter is the project role ID, UserCustomField: the parameter is the ID of the custom field, GroupCustomField: the parameter is the ID of the custom field.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "emailAddress", "string", true, basePath, "The email address.", null, columnNamePrefix);
        GenerateGroupNameDetailsSchemaColumns(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, ConcatenatePropertyPath(basePath, "group"), MakeColumnName(columnNamePrefix, "group"));
        // The field subtree contributes thirteen columns under the "field" prefix: seven from
        // GenerateFieldDetailsSchemaColumns itself and six from its nested schema object.
        GenerateFieldDetailsSchemaColumns(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, ConcatenatePropertyPath(basePath, "field"), MakeColumnName(columnNamePrefix, "field"));
        GenerateProjectRoleDetailsSchemaColumns(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, ConcatenatePropertyPath(basePath, "projectRole"), MakeColumnName(columnNamePrefix, "projectRole"));
        GenerateUserDetailsSchemaColumns(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, ConcatenatePropertyPath(basePath, "user"), MakeColumnName(columnNamePrefix, "user"));
    }

    /// <summary>
    /// Registers five string columns for an issue link type: id, name, inward, outward and self. It
    /// is a leaf, reached from GenerateIssueLinkDetailsSchemaColumns under the "type" property.
    /// </summary>
    private void GenerateIssueLinkTypeDetailsSchemaColumns(
        GlobalState                                  globalState,
        ExecutionOptions                             executionOptions,
        SqlExecutionStep                             sqlExecutionStep,
        DataContainerMetadata                        dataContainerMetadata,
        string                                       tableCatalog,
        string                                       tableSchema,
        string                                       tableName,
        string                                       basePath,
        string                                       columnNamePrefix)
    {
        // Only the description text distinguishes this id from the others. Its column name is the
        // same plain "id", so uniqueness in the table relies entirely on the prefix built by the
        // caller.
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "id", "string", true, basePath, "The ID of the issue link type and is used as follows: in the issueLink resource it is the type of issue link.Required on create when name isn't provided. Otherwise, read only. In the issueLinkType resource it is read only.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "name", "string", true, basePath, "The name of the issue link type.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "inward", "string", true, basePath, "The description of the issue link type inward link.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "outward", "string", true, basePath, "The description of the issue link type outward link.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "self", "string", true, basePath, "The URL of the issue link type.", null, columnNamePrefix);
    }

    /// <summary>
    /// Describes the fields block of a linked issue. It registers summary, then four nested
    /// objects. status goes through the status-category generator (eight columns), priority through
    /// the priority generator (six), and assignee and issuetype through their own generators. The
    /// parts written in this file therefore add fifteen columns per call before the assignee and
    /// issue-type columns are counted.
    /// </summary>
    private void GenerateIssueFieldsDetailsSchemaColumns(
        GlobalState                                  globalState,
        ExecutionOptions                             executionOptions,
        SqlExecutionStep                             sqlExecutionStep,
        DataContainerMetadata                        dataContainerMetadata,
        string                                       tableCatalog,
        string                                       tableSchema,
        string                                       tableName,
        string                                       basePath,
        string                                       columnNamePrefix)
    {
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "summary", "string", true, basePath, "The summary description of the linked issue.", null, columnNamePrefix);
        GenerateStatusCategoryDetailsSchemaColumns(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, ConcatenatePropertyPath(basePath, "status"), MakeColumnName(columnNamePrefix, "status"));
        GenerateIssuePriorityDetailsSchemaColumns(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, ConcatenatePropertyPath(basePath, "priority"), MakeColumnName(columnNamePrefix, "priority"));
        GenerateUserDetailsSchemaColumns(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, ConcatenatePropertyPath(basePath, "assignee"), MakeColumnName(columnNamePrefix, "assignee"));
        // The property name passed here is "issuetype", all lower case, and it becomes part of
        // both the property path and the column prefix. Renaming it changes both the JSON path
        // followed and the resulting column names.
        GenerateIssueTypeDetailsSchemaColumns(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, ConcatenatePropertyPath(basePath, "issuetype"), MakeColumnName(columnNamePrefix, "issuetype"));
    }

    /// <summary>
    /// Describes an issue referenced from a link. It registers id, key and self as strings, then
    /// the fields subtree under "fields". For one issue link this method runs twice, so the shown
    /// parts alone give 2 × (3 + 15) = 36 registrations, not counting assignee and issue-type
    /// columns.
    /// </summary>
    private void GenerateLinkedIssueDetailsSchemaColumns(
        GlobalState                                  globalState,
        ExecutionOptions                             executionOptions,
        SqlExecutionStep                             sqlExecutionStep,
        DataContainerMetadata                        dataContainerMetadata,
        string                                       tableCatalog,
        string                                       tableSchema,
        string                                       tableName,
        string                                       basePath,
        string                                       columnNamePrefix)
    {
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "id", "string", true, basePath, "The ID of an issue.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "key", "string", true, basePath, "The key of an issue.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "self", "string", true, basePath, "The URL of the issue.", null, columnNamePrefix);
        GenerateIssueFieldsDetailsSchemaColumns(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, ConcatenatePropertyPath(basePath, "fields"), MakeColumnName(columnNamePrefix, "fields"));
    }

    /// <summary>
    /// Describes a field's data type as six leaf columns: type, items, system, custom and
    /// configuration as strings, and customId as int64. It calls no other generator, so its column
    /// count is fixed at six for every caller.
    /// </summary>
    private void GenerateJsonTypeDetailsSchemaColumns(
        GlobalState                                  globalState,
        ExecutionOptions                             executionOptions,
        SqlExecutionStep                             sqlExecutionStep,
        DataContainerMetadata                        dataContainerMetadata,
        string                                       tableCatalog,
        string                                       tableSchema,
        string                                       tableName,
        string                                       basePath,
        string                                       columnNamePrefix)
    {
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "type", "string", true, basePath, "The data type of the field.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "items", "string", true, basePath, "When the data type is an array, the name of the field items within the array.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "system", "string", true, basePath, "If the field is a system field, the name of the field.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "custom", "string", true, basePath, "If the field is a custom field, the URI of the field.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "customId", "int64", true, basePath, "If the field is a custom field, the custom ID of the field.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "configuration", "string", true, basePath, "If the field is a custom field, the configuration of the field.", null, columnNamePrefix);
    }

    /// <summary>
    /// Registers two leaf columns: enabled as a boolean and uploadLimit as int64. uploadLimit is
    /// described as a size in bytes, so consumers should treat its values as byte counts rather
    /// than kilobytes or megabytes.
    /// </summary>
    private void GenerateApplicationPropertiesDetailsSchemaColumns(
        GlobalState                                  globalState,
        ExecutionOptions                             executionOptions,
        SqlExecutionStep                             sqlExecutionStep,
        DataContainerMetadata                        dataContainerMetadata,
        string                                       tableCatalog,
        string                                       tableSchema,
        string                                       tableName,
        string                                       basePath,
        string                                       columnNamePrefix)
    {
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "enabled", "boolean", true, basePath, "Whether the ability to add attachments is enabled.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "uploadLimit", "int64", true, basePath, "The maximum size of attachments permitted, in bytes.", null, columnNamePrefix);
    }

    /// <summary>
    /// Describes an attachment with eight scalar columns, then the author's user columns. id and
    /// size are int64 and created is a datetime. self, filename, mimeType, content and thumbnail
    /// are strings, with content and thumbnail described as URLs rather than file data.
    /// </summary>
    private void GenerateAttachmentDetailsSchemaColumns(
        GlobalState                                  globalState,
        ExecutionOptions                             executionOptions,
        SqlExecutionStep                             sqlExecutionStep,
        DataContainerMetadata                        dataContainerMetadata,
        string                                       tableCatalog,
        string                                       tableSchema,
        string                                       tableName,
        string                                       basePath,
        string                                       columnNamePrefix)
    {
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "id", "int64", true, basePath, "The ID of the attachment.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "self", "string", true, basePath, "The URL of the attachment metadata details.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "filename", "string", true, basePath, "The name of the attachment file.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "created", "datetime", true, basePath, "The datetime the attachment was created.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "size", "int64", true, basePath, "The size of the attachment.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "mimeType", "string", true, basePath, "The MIME type of the attachment.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "content", "string", true, basePath, "The URL of the attachment.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "thumbnail", "string", true, basePath, "The URL of a thumbnail representing the attachment.", null, columnNamePrefix);
        GenerateUserDetailsSchemaColumns(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, ConcatenatePropertyPath(basePath, "author"), MakeColumnName(columnNamePrefix, "author"));
    }

    /// <summary>
    /// Describes an issue transition. It registers id and name as strings and four boolean flags:
    /// hasScreen, isGlobal, isInitial and isConditional. It then adds the target status under "to"
    /// using the status-category generator, which contributes eight more columns, so one call
    /// registers fourteen in all.
    /// </summary>
    private void GenerateIssueTransitionDetailsSchemaColumns(
        GlobalState                                  globalState,
        ExecutionOptions                             executionOptions,
        SqlExecutionStep                             sqlExecutionStep,
        DataContainerMetadata                        dataContainerMetadata,
        string                                       tableCatalog,
        string                                       tableSchema,
        string                                       tableName,
        string                                       basePath,
        string                                       columnNamePrefix)
    {
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "id", "string", true, basePath, "The ID of the issue transition. Required when specifying a transition to undertake.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "name", "string", true, basePath, "The name of the issue transition.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "hasScreen", "boolean", true, basePath, "Whether there is a screen associated with the issue transition.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "isGlobal", "boolean", true, basePath, "Whether the issue transition is global, that is, the transition is applied to issues regardless of their status.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "isInitial", "boolean", true, basePath, "Whether this is the initial issue transition for the workflow.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "isConditional", "boolean", true, basePath, "Whether the issue has to meet criteria before the issue transition is applied.", null, columnNamePrefix);
        // The "to" object is described with the same generator used for an issue's status. Its
        // columns therefore mirror the status columns exactly, differing only in the "to" segment
        // of the path and prefix.
        GenerateStatusCategoryDetailsSchemaColumns(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, ConcatenatePropertyPath(basePath, "to"), MakeColumnName(columnNamePrefix, "to"));
    }

    /// <summary>
    /// Describes one changed value in a change history as seven string leaf columns: field,
    /// fieldtype, fieldId, from, fromString, to and toString. from and to are typed string like
    /// their String counterparts, so whatever value they hold is registered as text; the schema
    /// does not try to type them per field.
    /// </summary>
    private void GenerateChangedValueDetailsSchemaColumns(
        GlobalState                                  globalState,
        ExecutionOptions                             executionOptions,
        SqlExecutionStep                             sqlExecutionStep,
        DataContainerMetadata                        dataContainerMetadata,
        string                                       tableCatalog,
        string                                       tableSchema,
        string                                       tableName,
        string                                       basePath,
        string                                       columnNamePrefix)
    {
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "field", "string", true, basePath, "The name of the field changed.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "fieldtype", "string", true, basePath, "The type of the field changed.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "fieldId", "string", true, basePath, "The ID of the field changed.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "from", "string", true, basePath, "The details of the original value.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "fromString", "string", true, basePath, "The details of the original value as a string.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "to", "string", true, basePath, "The details of the new value.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "toString", "string", true, basePath, "The details of the new value as a string.", null, columnNamePrefix);
    }

    /// <summary>
    /// Registers four string leaf columns: id, key, colorName and name. In this file it is reached
    /// only through the statusCategory property of the status generator, so its columns always sit
    /// below a status or transition-target prefix.
    /// </summary>
    private void GenerateColorNameDetailsSchemaColumns(
        GlobalState                                  globalState,
        ExecutionOptions                             executionOptions,
        SqlExecutionStep                             sqlExecutionStep,
        DataContainerMetadata                        dataContainerMetadata,
        string                                       tableCatalog,
        string                                       tableSchema,
        string                                       tableName,
        string                                       basePath,
        string                                       columnNamePrefix)
    {
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "id", "string", true, basePath, "ID.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "key", "string", true, basePath, "Key.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "colorName", "string", true, basePath, "Name of color.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "name", "string", true, basePath, "Name.", null, columnNamePrefix);
    }

    /// <summary>
    /// Registers four string leaf columns for an issue resolution: id, name, description and self.
    /// It calls no other generator, so its output depends only on the path and prefix passed in.
    /// </summary>
    private void GenerateIssueResolutionDetailsSchemaColumns(
        GlobalState                                  globalState,
        ExecutionOptions                             executionOptions,
        SqlExecutionStep                             sqlExecutionStep,
        DataContainerMetadata                        dataContainerMetadata,
        string                                       tableCatalog,
        string                                       tableSchema,
        string                                       tableName,
        string                                       basePath,
        string                                       columnNamePrefix)
    {
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "id", "string", true, basePath, "The ID of the issue resolution.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "name", "string", true, basePath, "The name of the issue resolution.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "description", "string", true, basePath, "The description of the issue resolution.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "self", "string", true, basePath, "The URL of the issue resolution.", null, columnNamePrefix);
    }

    /// <summary>
    /// Registers six string leaf columns for an issue priority: name, id, statusColor, description,
    /// iconUrl and self. GenerateIssueFieldsDetailsSchemaColumns uses it for the "priority"
    /// property, so each linked issue carries these six under its priority prefix.
    /// </summary>
    private void GenerateIssuePriorityDetailsSchemaColumns(
        GlobalState                                  globalState,
        ExecutionOptions                             executionOptions,
        SqlExecutionStep                             sqlExecutionStep,
        DataContainerMetadata                        dataContainerMetadata,
        string                                       tableCatalog,
        string                                       tableSchema,
        string                                       tableName,
        string                                       basePath,
        string                                       columnNamePrefix)
    {
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "name", "string", true, basePath, "The name of the issue priority.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "id", "string", true, basePath, "The ID of the issue priority.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "statusColor", "string", true, basePath, "The color used to indicate the issue priority.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "description", "string", true, basePath, "The description of the issue priority.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "iconUrl", "string", true, basePath, "The URL of the icon for the issue priority.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "self", "string", true, basePath, "The URL of the issue priority.", null, columnNamePrefix);
    }

    /// <summary>
    /// Registers two string leaf columns, url and title. GenerateRemoteObjectDetailsSchemaColumns
    /// applies it to the "object" property, so those two columns appear under the object prefix of
    /// a remote link.
    /// </summary>
    private void GenerateRemoteObjectIconDetailsSchemaColumns(
        GlobalState                                  globalState,
        ExecutionOptions                             executionOptions,
        SqlExecutionStep                             sqlExecutionStep,
        DataContainerMetadata                        dataContainerMetadata,
        string                                       tableCatalog,
        string                                       tableSchema,
        string                                       tableName,
        string                                       basePath,
        string                                       columnNamePrefix)
    {
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "url", "string", true, basePath, "The URL.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "title", "string", true, basePath, "Title.", null, columnNamePrefix);
    }

    /// <summary>
    /// Registers two string leaf columns for the application behind a remote link: type and name.
    /// The long description of name is passed verbatim, escaped quotes included, as the column
    /// description.
    /// </summary>
    private void GenerateRemoteObjectApplicationDetailsSchemaColumns(
        GlobalState                                  globalState,
        ExecutionOptions                             executionOptions,
        SqlExecutionStep                             sqlExecutionStep,
        DataContainerMetadata                        dataContainerMetadata,
        string                                       tableCatalog,
        string                                       tableSchema,
        string                                       tableName,
        string                                       basePath,
        string                                       columnNamePrefix)
    {
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "type", "string", true, basePath, "The name-spaced type of the application, used by registered rendering apps.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "name", "string", true, basePath, "The name of the application. Used in conjunction with the (remote) object icon title to display a tooltip for the link's icon. The tooltip takes the format \"[application name] icon title\". Blank items are excluded from the tooltip title. If both items are blank, the icon tooltop displays as \"Web Link\". Grouping and sorting of links may place links without an application name last.", null, columnNamePrefix);
    }

    /// <summary>
    /// Describes a remote link. It registers id as int64, and self, globalId and relationship as
    /// strings. It then adds the application (type, name) and the object (url, title), two columns
    /// each, so one call registers eight columns in total.
    /// </summary>
    private void GenerateRemoteObjectDetailsSchemaColumns(
        GlobalState                                  globalState,
        ExecutionOptions                             executionOptions,
        SqlExecutionStep                             sqlExecutionStep,
        DataContainerMetadata                        dataContainerMetadata,
        string                                       tableCatalog,
        string                                       tableSchema,
        string                                       tableName,
        string                                       basePath,
        string                                       columnNamePrefix)
    {
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "id", "int64", true, basePath, "The ID of the link.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "self", "string", true, basePath, "The URL of the link.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "globalId", "string", true, basePath, "The global ID of the link, such as the ID of the item on the remote system.", null, columnNamePrefix);
        StoreSchemaMetaColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, "relationship", "string", true, basePath, "Description of the relationship between the issue and the linked item.", null, columnNamePrefix);
        GenerateRemoteObjectApplicationDetailsSchemaColumns(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, ConcatenatePropertyPath(basePath, "application"), MakeColumnName(columnNamePrefix, "application"));
        // The "object" property is described with the icon column set. It therefore contributes
        // only url and title under the object prefix; any other property of that object gets no
        // column unless it is added to GenerateRemoteObjectIconDetailsSchemaColumns.
        GenerateRemoteObjectIconDetailsSchemaColumns(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableCatalog, tableSchema, tableName, ConcatenatePropertyPath(basePath, "object"), MakeColumnName(columnNamePrefix, "object"));
    }
}
