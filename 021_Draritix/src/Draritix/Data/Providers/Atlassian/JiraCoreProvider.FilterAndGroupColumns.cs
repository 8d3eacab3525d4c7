/*
 * Supplies the column definitions for a set of Jira record shapes as private methods of the
 * partial JiraCoreProvider: filters, groups, share permissions, field schemas, application
 * properties, global configuration and JQL autocomplete entries. Each method takes the same nine
 * parameters and passes the first seven unchanged to a series of helper calls, one per field, each
 * also given a field name, a type name, the flag true, basePath, a description text, a trailing
 * value and columnNamePrefix. Nested shapes are handled by handing a path and prefix built from a
 * child key to another column method with the same argument shape, so one method can pull
 * another's fields in beneath it. The methods return nothing and write no state directly; all work
 * happens through those calls, in source order.
 */
using System.Data.Common;
using System.Dynamic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;

using Draritix.Data.Core;

using HttpClient = System.Net.Http.HttpClient;

using Draritix.Basics;

using System.Diagnostics.CodeAnalysis;

namespace Draritix.Data.Providers.Atlassian;

public partial class JiraCoreProvider
  : AtlassianBaseProvider
{
#region Column definitions

  /// <summary>
  /// Holds a single field, scope, so a caller needing the default sharing scope gets one entry with
  /// the same nine-argument pattern as every other method here.
  /// </summary>
  private void AddDefaultShareScopeColumns(GlobalState globalState,
                  ExecutionOptions executionOptions,
                  SqlExecutionStep sqlExecutionStep,
                  DataContainerMetadata dataContainerMetadata,
                  string catalogName,
                  string schemaName,
                  string tableName,
                  string basePath,
                  string columnNamePrefix)
  {
    // The allowed scope names appear only inside the description text; nothing in this call
    // restricts the value to them, and the type passed is plain "string".
    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "scope",
             "string",
             true,
             basePath,
             "The scope of the default sharing for new filters and dashboards: AUTHENTICATED: Shared with all logged-in users, GLOBAL: Shared with all logged-in users. This shows as AUTHENTICATED in the response, PRIVATE: Not shared with any users.",
             default(string),
             columnNamePrefix);
  }

  /// <summary>
  /// Lays out a filter record as eight scalar fields in a fixed order followed by the owner
  /// sub-object. The scalars use "string" except favourite ("boolean") and favouritedCount
  /// ("int64"). These three are the only type names used anywhere in this file, so a new field here
  /// would normally reuse one of them to stay consistent with the rest.
  /// </summary>
  private void AddFilterColumns(GlobalState globalState,
                  ExecutionOptions executionOptions,
                  SqlExecutionStep sqlExecutionStep,
                  DataContainerMetadata dataContainerMetadata,
                  string catalogName,
                  string schemaName,
                  string tableName,
                  string basePath,
                  string columnNamePrefix)
  {
    // Each call in this method passes the first seven parameters through unchanged, then the field
    // name, its type name, true, basePath, description, default(string) and columnNamePrefix, in
    // that order; only the name, type and description vary between calls.
    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "id",
             "string",
             true,
             basePath,
             "The unique identifier for the filter.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "name",
             "string",
             true,
             basePath,
             "The name of the filter. Must be unique.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "description",
             "string",
             true,
             basePath,
             "A description of the filter.",
             default(string),
             columnNamePrefix);

    // The column name comes from the KEYWORD_JQL constant rather than a literal, so changing that
    // constant's value also changes the name passed here.
    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             KEYWORD_JQL,
             "string",
             true,
             basePath,
             "The JQL query for the filter.",
             default(string),
             columnNamePrefix);

    // viewUrl and searchUrl are both plain string fields; according to their descriptions one is
    // keyed on the filter ID and the other on the filter's JQL, and neither URL is built or
    // checked in this code.
    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "viewUrl",
             "string",
             true,
             basePath,
             "A URL to view the filter results in Jira, using the ID of the filter.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "searchUrl",
             "string",
             true,
             basePath,
             "A URL to view the filter results in Jira, using the Search for issues using JQL operation with the filter's JQL string to return the filter results",
             default(string),
             columnNamePrefix);

    // The two favourite fields differ in scope according to their descriptions: the count includes
    // the owner, while this flag counts only other users.
    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "favourite",
             "boolean",
             true,
             basePath,
             "Indicates whether the filter is selected as a favorite by any users, not including the filter owner.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "favouritedCount",
             "int64",
             true,
             basePath,
             "The count of how many users have selected this filter as a favorite, including the filter owner.",
             default(string),
             columnNamePrefix);

    // The owner is not flattened into scalar fields here; a helper instead receives a child path
    // built from basePath and "owner" and a prefix built from null and "owner". Because null is
    // passed in place of columnNamePrefix, the caller's prefix does not reach this nested call,
    // unlike the timeTrackingConfiguration call in AddConfigurationColumns, which passes
    // columnNamePrefix on.
    c(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             A(basePath,"owner"),
             a(null,"owner"));
  }

  /// <summary>
  /// Describes an associated record by five string fields: its own id, name and type name, then its
  /// parent's id and name. AddAssociatedItemColumns passes the same five names, types and
  /// descriptions in the same order, so a change to one list is not mirrored in the other unless it
  /// is made in both.
  /// </summary>
  private void AddObjectItemColumns(GlobalState globalState,
                  ExecutionOptions executionOptions,
                  SqlExecutionStep sqlExecutionStep,
                  DataContainerMetadata dataContainerMetadata,
                  string catalogName,
                  string schemaName,
                  string tableName,
                  string basePath,
                  string columnNamePrefix)
  {
    // id, name and typeName identify the record itself; the two parent fields that follow point
    // one level up and are declared the same way.
    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "id",
             "string",
             true,
             basePath,
             "The ID of the associated record.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "name",
             "string",
             true,
             basePath,
             "The name of the associated record.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "typeName",
             "string",
             true,
             basePath,
             "The type of the associated record.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "parentId",
             "string",
             true,
             basePath,
             "The ID of the associated parent record.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "parentName",
             "string",
             true,
             basePath,
             "The name of the associated parent record.",
             default(string),
             columnNamePrefix);
  }

  /// <summary>
  /// Has one field, value, and is one of only two methods in the file, with AddRoleGroupColumns,
  /// that pass "::self" instead of default(string) as the trailing argument.
  /// </summary>
  private void AddDefaultGroupColumns(GlobalState globalState,
                  ExecutionOptions executionOptions,
                  SqlExecutionStep sqlExecutionStep,
                  DataContainerMetadata dataContainerMetadata,
                  string catalogName,
                  string schemaName,
                  string tableName,
                  string basePath,
                  string columnNamePrefix)
  {
    // The trailing argument is the literal "::self", not default(string) as elsewhere;
    // AddRoleGroupColumns uses the same field name and marker, so both application-role group
    // shapes are declared alike.
    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "value",
             "string",
             true,
             basePath,
             "Group that is granted default access for this application role.",
             "::self",
             columnNamePrefix);
  }

  /// <summary>
  /// Matches AddDefaultGroupColumns in every argument except the description, so both
  /// application-role group lists are declared with the same single value field and the same
  /// "::self" marker.
  /// </summary>
  private void AddRoleGroupColumns(GlobalState globalState,
                  ExecutionOptions executionOptions,
                  SqlExecutionStep sqlExecutionStep,
                  DataContainerMetadata dataContainerMetadata,
                  string catalogName,
                  string schemaName,
                  string tableName,
                  string basePath,
                  string columnNamePrefix)
  {
    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "value",
             "string",
             true,
             basePath,
             "Group associated with the application role.",
             "::self",
             columnNamePrefix);
  }

  /// <summary>
  /// Describes a group returned by a search with three string fields, each passing default(string).
  /// No nested call is made, so a found group carries only these three fields.
  /// </summary>
  private void AddFoundGroupColumns(GlobalState globalState,
                  ExecutionOptions executionOptions,
                  SqlExecutionStep sqlExecutionStep,
                  DataContainerMetadata dataContainerMetadata,
                  string catalogName,
                  string schemaName,
                  string tableName,
                  string basePath,
                  string columnNamePrefix)
  {
    // According to their descriptions, name and html carry the same group name, with html adding
    // bold markup around the matched query text. Both are typed "string".
    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "name",
             "string",
             true,
             basePath,
             "The name of the group.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "html",
             "string",
             true,
             basePath,
             "The group name with the matched query string highlighted with the HTML bold tag.",
             default(string),
             columnNamePrefix);

    // groupId is described as present only when available, yet its call uses the same true flag
    // and default(string) as every other field in this method.
    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "groupId",
             "string",
             true,
             basePath,
             "The ID of the group, if available, which uniquely identifies the group across all Atlassian products.",
             default(string),
             columnNamePrefix);
  }

  /// <summary>
  /// Three string fields, text, title and type, describe a label attached to a group; no nested
  /// shapes are pulled in.
  /// </summary>
  private void AddGroupLabelColumns(GlobalState globalState,
                  ExecutionOptions executionOptions,
                  SqlExecutionStep sqlExecutionStep,
                  DataContainerMetadata dataContainerMetadata,
                  string catalogName,
                  string schemaName,
                  string tableName,
                  string basePath,
                  string columnNamePrefix)
  {
    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "text",
             "string",
             true,
             basePath,
             "The group label name.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "title",
             "string",
             true,
             basePath,
             "The title of the group label.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "type",
             "string",
             true,
             basePath,
             "The type of the group label.",
             default(string),
             columnNamePrefix);
  }

  /// <summary>
  /// Captures a single field change as three strings: the field's name and its values before and
  /// after. Both values are declared "string" regardless of the changed field's own type, so
  /// numeric or date changes share this one text type.
  /// </summary>
  private void AddChangedValueColumns(GlobalState globalState,
                  ExecutionOptions executionOptions,
                  SqlExecutionStep sqlExecutionStep,
                  DataContainerMetadata dataContainerMetadata,
                  string catalogName,
                  string schemaName,
                  string tableName,
                  string basePath,
                  string columnNamePrefix)
  {
    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "fieldName",
             "string",
             true,
             basePath,
             "The name of the field changed.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "changedFrom",
             "string",
             true,
             basePath,
             "The value of the field before the change.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "changedTo",
             "string",
             true,
             basePath,
             "The value of the field after the change.",
             default(string),
             columnNamePrefix);
  }

  /// <summary>
  /// Declares the same five fields as AddObjectItemColumns, in the same order with the same
  /// descriptions; the two methods are separate entry points that produce identical calls.
  /// </summary>
  private void AddAssociatedItemColumns(GlobalState globalState,
                  ExecutionOptions executionOptions,
                  SqlExecutionStep sqlExecutionStep,
                  DataContainerMetadata dataContainerMetadata,
                  string catalogName,
                  string schemaName,
                  string tableName,
                  string basePath,
                  string columnNamePrefix)
  {
    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "id",
             "string",
             true,
             basePath,
             "The ID of the associated record.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "name",
             "string",
             true,
             basePath,
             "The name of the associated record.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "typeName",
             "string",
             true,
             basePath,
             "The type of the associated record.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "parentId",
             "string",
             true,
             basePath,
             "The ID of the associated parent record.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "parentName",
             "string",
             true,
             basePath,
             "The name of the associated parent record.",
             default(string),
             columnNamePrefix);
  }

  /// <summary>
  /// Declares only the scope type; in this file a scope is reduced to this one string field, with
  /// no nested project or other detail.
  /// </summary>
  private void AddScopeColumns(GlobalState globalState,
                  ExecutionOptions executionOptions,
                  SqlExecutionStep sqlExecutionStep,
                  DataContainerMetadata dataContainerMetadata,
                  string catalogName,
                  string schemaName,
                  string tableName,
                  string basePath,
                  string columnNamePrefix)
  {
    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "type",
             "string",
             true,
             basePath,
             "The type of scope.",
             default(string),
             columnNamePrefix);
  }

  /// <summary>
  /// Builds a share permission from two scalar fields and three nested shapes: project, role and
  /// group. Each nested call receives a child path built from basePath plus its key and a prefix
  /// built from null plus the same key, so, as with the filter owner, columnNamePrefix is not
  /// passed to any of them. The nested calls run after id and type, in the order project, role,
  /// group.
  /// </summary>
  private void AddSharePermissionColumns(GlobalState globalState,
                  ExecutionOptions executionOptions,
                  SqlExecutionStep sqlExecutionStep,
                  DataContainerMetadata dataContainerMetadata,
                  string catalogName,
                  string schemaName,
                  string tableName,
                  string basePath,
                  string columnNamePrefix)
  {
    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "id",
             "string",
             true,
             basePath,
             "The unique identifier of the share permission.",
             default(string),
             columnNamePrefix);

    // The type description lists the share kinds and which companion property goes with each. The
    // code does not check that the matching project, role or group data is present; it declares
    // all three nested shapes whatever the type value is.
    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "type",
             "string",
             true,
             basePath,
             "The type of share permission: group: Shared with a group.If set in a request, then specify sharePermission.group as well, project: Shared with a project.If set in a request, then specify sharePermissionproject as well, projectRole: share with a project role in a project.This value is not returned in responses.It is used in requests, where it needs to be specify with projectId and projectRoleId, global: Shared globally.If set in a request, no other sharePermission properties need to be specified, loggedin: Shared with all logged -in users.Note: This value is set in a request by specifying authenticated as the type, project-unknown: Shared with a project that the user does not have access to.Cannot be set in a request.",
             default(string),
             columnNamePrefix);

    // The project shape is handed to a helper called with the same nine-argument pattern as the
    // Add methods, under the "project" key.
    d(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             A(basePath,"project") ,
             a(null,"project"));

    // Project roles go through AddProjectRoleColumns, called with the same argument shape as the
    // methods in this file, under the "role" key.
    AddProjectRoleColumns(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             A(basePath,"role") ,
             a(null,"role"));

    // The group key reuses AddSharePermissionGroupColumns below, which adds only a name field,
    // rather than AddFoundGroupColumns or the application-role group methods.
    AddSharePermissionGroupColumns(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             A(basePath,"group") ,
             a(null,"group"));
  }

  /// <summary>
  /// Used by AddSharePermissionColumns for the nested group; a shared group is reduced to its name
  /// as a single string field, with no id.
  /// </summary>
  private void AddSharePermissionGroupColumns(GlobalState globalState,
                  ExecutionOptions executionOptions,
                  SqlExecutionStep sqlExecutionStep,
                  DataContainerMetadata dataContainerMetadata,
                  string catalogName,
                  string schemaName,
                  string tableName,
                  string basePath,
                  string columnNamePrefix)
  {
    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "name",
             "string",
             true,
             basePath,
             "The name of group.",
             default(string),
             columnNamePrefix);
  }

  /// <summary>
  /// Describes a field's schema with six fields, all "string" except customId, which is "int64".
  /// The descriptions tie system to system fields, and custom, customId and configuration to custom
  /// fields, but all six are declared whatever kind of field the schema belongs to.
  /// </summary>
  private void AddFieldSchemaColumns(GlobalState globalState,
                  ExecutionOptions executionOptions,
                  SqlExecutionStep sqlExecutionStep,
                  DataContainerMetadata dataContainerMetadata,
                  string catalogName,
                  string schemaName,
                  string tableName,
                  string basePath,
                  string columnNamePrefix)
  {
    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "type",
             "string",
             true,
             basePath,
             "The data type of the field.",
             default(string),
             columnNamePrefix);

    // items is a single string naming the element type, not a list; no nested call follows, so
    // array contents are not expanded into further columns by this method.
    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "items",
             "string",
             true,
             basePath,
             "When the data type is an array, the name of the field items within the array.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "system",
             "string",
             true,
             basePath,
             "If the field is a system field, the name of the field.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "custom",
             "string",
             true,
             basePath,
             "If the field is a custom field, the URI of the field.",
             default(string),
             columnNamePrefix);

    // customId is the only "int64" field in this schema shape, so it is declared as numeric while
    // the related custom URI stays a string.
    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "customId",
             "int64",
             true,
             basePath,
             "If the field is a custom field, the custom ID of the field.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "configuration",
             "string",
             true,
             basePath,
             "If the field is a custom field, the configuration of the field.",
             default(string),
             columnNamePrefix);
  }

  /// <summary>
  /// Lists eight string fields for an application property, from id through allowedValues.
  /// According to the description the id and key are the same, so no separate key field is
  /// declared. Every value, including defaultValue, example and allowedValues, is typed "string"
  /// even though the type field names a data type, so the declared type does not follow that field.
  /// </summary>
  private void AddApplicationPropertyColumns(GlobalState globalState,
                  ExecutionOptions executionOptions,
                  SqlExecutionStep sqlExecutionStep,
                  DataContainerMetadata dataContainerMetadata,
                  string catalogName,
                  string schemaName,
                  string tableName,
                  string basePath,
                  string columnNamePrefix)
  {
    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "id",
             "string",
             true,
             basePath,
             "The ID of the application property. The ID and key are the same.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "value",
             "string",
             true,
             basePath,
             "The new value.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "name",
             "string",
             true,
             basePath,
             "The name of the application property.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "desc",
             "string",
             true,
             basePath,
             "The description of the application property.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "type",
             "string",
             true,
             basePath,
             "The data type of the application property.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "defaultValue",
             "string",
             true,
             basePath,
             "The default value of the application property.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "example",
             "string",
             true,
             basePath,
             "Example",
             default(string),
             columnNamePrefix);

    // allowedValues is one string field rather than a nested list, so multiple allowed values are
    // not split into separate entries by this method.
    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "allowedValues",
             "string",
             true,
             basePath,
             "The allowed values, if applicable.",
             default(string),
             columnNamePrefix);
  }

  /// <summary>
  /// Declares seven "boolean" switches for global configuration, then the nested time tracking
  /// configuration. This is the only method in the file whose nested call builds the child prefix
  /// from columnNamePrefix, so the caller's prefix reaches the nested call here, while the filter
  /// owner and the share permission children get null in that position.
  /// </summary>
  private void AddConfigurationColumns(GlobalState globalState,
                  ExecutionOptions executionOptions,
                  SqlExecutionStep sqlExecutionStep,
                  DataContainerMetadata dataContainerMetadata,
                  string catalogName,
                  string schemaName,
                  string tableName,
                  string basePath,
                  string columnNamePrefix)
  {
    // All seven flags use "boolean", the only run of that type in the file; the only other
    // "boolean" field is favourite in the filter shape.
    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "votingEnabled",
             "boolean",
             true,
             basePath,
             "Whether the ability for users to vote on issues is enabled.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "watchingEnabled",
             "boolean",
             true,
             basePath,
             "Whether the ability for users to watch issues is enabled.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "unassignedIssuesAllowed",
             "boolean",
             true,
             basePath,
             "Whether the ability to create unassigned issues is enabled.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "subTasksEnabled",
             "boolean",
             true,
             basePath,
             "Whether the ability to create subtasks for issues is enabled.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "issueLinkingEnabled",
             "boolean",
             true,
             basePath,
             "Whether the ability to link issues is enabled.",
             default(string),
             columnNamePrefix);

    // timeTrackingEnabled is still declared even though its description calls it deprecated; the
    // separate timeTrackingConfiguration shape follows at the end.
    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "timeTrackingEnabled",
             "boolean",
             true,
             basePath,
             "Whether the ability to track time is enabled. This property is deprecated.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "attachmentsEnabled",
             "boolean",
             true,
             basePath,
             "Whether the ability to add attachments to issues is enabled.",
             default(string),
             columnNamePrefix);

    // Runs last, after all seven flags, with the child path and the prefix both built from the
    // "timeTrackingConfiguration" key; the prefix starts from columnNamePrefix rather than null.
    z(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             A(basePath,"timeTrackingConfiguration"),
             a(columnNamePrefix,"timeTrackingConfiguration"));
  }

  /// <summary>
  /// Describes a field offered for JQL autocomplete with eight string fields. orderable, searchable
  /// and auto hold true or false according to their descriptions, yet they are passed as "string",
  /// unlike the "boolean" flags in AddConfigurationColumns. operators and types are also single
  /// strings, so lists are not split out here.
  /// </summary>
  private void AddAutoCompleteFieldColumns(GlobalState globalState,
                  ExecutionOptions executionOptions,
                  SqlExecutionStep sqlExecutionStep,
                  DataContainerMetadata dataContainerMetadata,
                  string catalogName,
                  string schemaName,
                  string tableName,
                  string basePath,
                  string columnNamePrefix)
  {
    // value is the field identifier and displayName its label; the same two names open
    // AddAutoCompleteFunctionColumns, where they stand for the function identifier and its display
    // name.
    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "value",
             "string",
             true,
             basePath,
             "The field identifier.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "displayName",
             "string",
             true,
             basePath,
             "The display name of the field.",
             default(string),
             columnNamePrefix);

    // Declared as "string" although the description limits it to true or false; searchable and
    // auto below follow the same pattern.
    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "orderable",
             "string",
             true,
             basePath,
             "Indicates whether the field can be used in a query's ORDER BY clause. Valid values: true, false.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "searchable",
             "string",
             true,
             basePath,
             "Indicates whether the content of this field can be searched. Valid values: true, false.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "auto",
             "string",
             true,
             basePath,
             "Indicates whether the field provide auto-complete suggestions. Valid values: true, false.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "cfid",
             "string",
             true,
             basePath,
             "If the item is a custom field, the ID of the custom field.",
             default(string),
             columnNamePrefix);

    // The operators are passed as one string field, not expanded into a nested shape, so however
    // many operators a field has, this method declares a single field for them.
    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "operators",
             "string",
             true,
             basePath,
             "The valid search operators for the field.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "types",
             "string",
             true,
             basePath,
             "The data types of items in the field.",
             default(string),
             columnNamePrefix);
  }

  /// <summary>
  /// The function counterpart of AddAutoCompleteFieldColumns. It shares value, displayName and
  /// types, leaves out the field-only entries, and adds isList. Like orderable and searchable,
  /// isList holds true or false according to its description but is declared "string".
  /// </summary>
  private void AddAutoCompleteFunctionColumns(GlobalState globalState,
                  ExecutionOptions executionOptions,
                  SqlExecutionStep sqlExecutionStep,
                  DataContainerMetadata dataContainerMetadata,
                  string catalogName,
                  string schemaName,
                  string tableName,
                  string basePath,
                  string columnNamePrefix)
  {
    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "value",
             "string",
             true,
             basePath,
             "The function identifier.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "displayName",
             "string",
             true,
             basePath,
             "The display name of the function.",
             default(string),
             columnNamePrefix);

    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "isList",
             "string",
             true,
             basePath,
             "Indicates whether the function can take a list of arguments. Valid values: true, false.",
             default(string),
             columnNamePrefix);

    // types ends the function list, as it ends the field list, so both autocomplete shapes finish
    // with the same field name and type.
    A(globalState,
             executionOptions,
             sqlExecutionStep,
             dataContainerMetadata,
             catalogName,
             schemaName,
             tableName,
             "types",
             "string",
             true,
             basePath,
             "The data types returned by the function.",
             default(string),
             columnNamePrefix);
  }
#endregion
}
