/*
 * Turns row inserts, updates and deletes into Moneybird REST requests, and falls back to the base
 * provider when FindWriteContext returns null. Tables whose Relation.Context is NumberKind.Value5
 * go through SendNestedWrite, which uses either the table's own command through SendWrite or an
 * update of the parent carrying a "<label>_attributes" array. Every other table uses its own
 * command tuple directly. The ListingMode passed along selects the operation: Unpaged for insert,
 * Paged for update and Streamed for delete. The idCache field is shared by two small helpers that
 * map a Moneybird id to an id column value.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;

using Discretion;
using Draritix.Basics;

namespace Draritix.Data.Providers.Moneybird;

/// <summary>
/// Moneybird DML.
/// </summary>
public partial class MoneybirdProvider
{
    protected override (ActionResultStatus, InsertResponse) InsertReturningMessage(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, EntityFieldCollection entityFields, bool allowRetryOnConnectionLoss, ParameterList? parameters, object? identifiedBy, object? attachTo)
    {
        var context = FindWriteContext(owner, executionOptions, sqlExecutionStep, entityFields, null, parameters, null);

        if (context == null)
        {
            return base.InsertReturningMessage(owner, executionOptions, sqlExecutionStep, entityFields, allowRetryOnConnectionLoss, parameters, identifiedBy, attachTo);
        }

        // Nested tables go through SendNestedWrite with Unpaged, which marks the write as an
        // insert.
        if (context.Relation.Context == NumberKind.Value5)
        {
            var singletonNode = SendNestedWrite(context, ListingMode.Unpaged);

            // A key is read from the response only when the table has its own InsertCommand;
            // otherwise the response comes from the parent's update request, so no key is taken
            // from it.
            return (ActionResultStatus.Successful, new InsertResponse(
                primaryKey: context.Relation.InsertCommand.HasValue ? GetIdFromNode(singletonNode) : null,
                rowsInserted: 1L,
                nativeAnswer: singletonNode == null ? null : JsonNodeHelpers.ToJsonText(singletonNode)));
        }

        // The command tuple is deconstructed into HTTP method, path template and the JSON property
        // that wraps the record; a table without an insert command gets a validation error.
        if (context.Relation.InsertCommand is not (string method, string path, string rootProperty))
        {
            throw context.CreateValidationError(
                "fenladex_mbd_insert_not_supported_par1",
                "Moneybird does not allow to insert into {0}.",
                context.Relation.TableName);
        }

        var createBody = new JsonObject();
        // The envelope object is passed to the builder as well, so the builder can add properties
        // beside the root property. For example, a root property "contact" yields {"contact":
        // {...}}.
        createBody[rootProperty] = BuildRecordBodyWithEnvelope(context, createBody);

        var created = context.SendRequest(method, context.BuildPath(path), createBody);

        return (ActionResultStatus.Successful, new InsertResponse(
            primaryKey: GetIdFromNode(created),
            rowsInserted: 1L,
            nativeAnswer: created == null ? null : JsonNodeHelpers.ToJsonText(created)));
    }

    protected override (ActionResultStatus, long) UpdateReturningMessage(GlobalState owner, ExecutionOptions executionOptions, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, SqlExecutionStep? sqlExecutionStep, string partition)
    {
        var context = FindWriteContext(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, partition);

        if (context == null)
        {
            return base.UpdateReturningMessage(owner, executionOptions, entityFields, queryObject, parameters, sqlExecutionStep, partition);
        }

        // Paged marks the nested write as an update; one row is always reported.
        if (context.Relation.Context == NumberKind.Value5)
        {
            SendNestedWrite(context, ListingMode.Paged);

            return (ActionResultStatus.Successful, 1L);
        }

        if (context.Relation.UpdateCommand is not (string method, string path, string rootProperty))
        {
            throw context.CreateValidationError(
                "fenladex_mbd_update_not_supported_par1",
                "Moneybird does not allow to update {0}.",
                context.Relation.TableName);
        }

        var updateBody = new JsonObject();

        var changedColumns = BuildRecordBodyWithEnvelope(context, updateBody);

        // When no column changed and the builder added nothing to the envelope, no request is
        // sent, yet one updated row is still reported.
        if (changedColumns.Count == 0 && updateBody.Count == 0)
        {
            return (ActionResultStatus.Successful, 1L);
        }

        updateBody[rootProperty] = changedColumns;

        // The "id" placeholder in the path template is filled from the row's id column before the
        // path is completed.
        context.SendRequest(method, context.BuildPath(context.ReplaceIdPlaceholder(path, "id")), updateBody);

        return (ActionResultStatus.Successful, 1L);
    }

    protected override (ActionResultStatus, long) DeleteReturningMessage(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, bool allowRetryOnConnectionLoss, string partitionCode)
    {
        var context = FindWriteContext(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, null, partitionCode);

        if (context == null)
        {
            return base.DeleteReturningMessage(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, allowRetryOnConnectionLoss, partitionCode);
        }

        if (context.Relation.Context == NumberKind.Value5)
        {
            SendNestedWrite(context, ListingMode.Streamed);

            return (ActionResultStatus.Successful, 1L);
        }

        // Delete commands carry only a method and a path, because no body is sent.
        if (context.Relation.DeleteCommand is not (string method, string path))
        {
            throw context.CreateValidationError(
                "fenladex_mbd_delete_not_supported_par1",
                "Moneybird does not allow to delete from {0}.",
                context.Relation.TableName);
        }

        var id = context.BuildPath(context.ReplaceIdPlaceholder(path, "id"));

        // Called directly, not through context.SendRequest, so the response headers come back in
        // executionStatistics for the x-kept-as check below. Response caching is turned off for
        // this call.
        SendJsonRequestWithStatistics(
            owner,
            executionOptions,
            sqlExecutionStep,
            method,
            id,
            null,
            true,
            false,
            GetDisabledCacheSettings(owner, executionOptions),
            context.ObjectDefinition,
            queryObject,
            null,
            context.ResolveAdministrationId(),
            out var executionStatistics,
            null);

        // The header may be absent, in which case nothing is traced.
        var keptAs = FindHeaderValue(executionStatistics?.Headers, "x-kept-as");

        // Moneybird keeps resources that are in use, even though the
        // DELETE call reports success.
        if (!string.IsNullOrEmpty(keptAs))
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                StringifyFormat.FormatSafe(
                    Translate(owner, executionOptions, "fenladex_mbd_delete_kept_par3", "Moneybird kept {0} {1} as {2} instead of deleting it, since it is in use."),
                    context.Relation.TableName,
                    context.ResolveValue("id"),
                    keptAs),
                "itgenmbd025",
                LoggingLevel.Info);
        }

        // One deleted row is reported even when Moneybird kept the resource.
        return (ActionResultStatus.Successful, 1L);
    }

    /// <summary>
    /// Writes a row, either through the table's own commands or through the attributes of its parent.
    /// </summary>
    private JsonNode? SendNestedWrite(RequestContext context, ListingMode mode)
    {
        var table = context.Relation;

        // A nested table that has any command of its own is written through SendWrite with the
        // same mode, skipping the parent route.
        var selected = table.InsertCommand.HasValue
            || table.UpdateCommand.HasValue
            || table.DeleteCommand.HasValue;

        if (selected)
        {
            return SendWrite(context, mode);
        }

        // The parent route needs an update command on the parent, a plural label, a title text and
        // a label accepted by IsNestedWriteTable; if any is missing the write is refused.
        if (table.ParentTable?.UpdateCommand is not (string method, string path, string rootProperty)
            || table.PluralLabel == null
            || table.TitleText == null
            || !IsNestedWriteTable(table))
        {
            throw context.CreateValidationError(
                "fenladex_mbd_child_write_not_supported_par1",
                "Moneybird does not allow to write {0}.",
                table.TableName);
        }

        var childResource = BuildRecordBody(context);

        // A delete of a custom field sends an empty value instead of a destroy flag.
        if (table.PluralLabel == "custom_fields")
        {
            // Custom fields use their own body format and cannot be deleted, only blanked.
            childResource = new JsonObject
            {
                ["id"] = context.ResolveValue("id"),
                ["value"] = mode == ListingMode.Streamed ? string.Empty : context.ResolveValue("value")
            };
        }
        else if (mode != ListingMode.Unpaged)
        {
            var childId = context.ResolveValue("id");

            if (string.IsNullOrEmpty(childId))
            {
                throw context.CreateValidationError(
                    "fenladex_mbd_column_required_par1",
                    "The column {0} is required to write this row.",
                    "id");
            }

            childResource["id"] = childId;

            if (mode == ListingMode.Streamed)
            {
                // Marks the child for removal inside the parent's update.
                childResource["_destroy"] = true;
            }
        }

        // The parent's id for the path comes from GetWriteKey and is escaped so it stays one path
        // segment.
        var requestPath = path.Replace("{id}", Uri.EscapeDataString(context.GetWriteKey()));

        // With root "sales_invoice" and label "details", the body is
        // {"sales_invoice":{"details_attributes":[child]}}.
        var body = new JsonObject
        {
            [rootProperty] = new JsonObject
            {
                [table.PluralLabel + "_attributes"] = new JsonArray(childResource)
            }
        };

        return context.SendRequest(method, context.BuildPath(requestPath), body);
    }

    /// <summary>
    /// Sends the Moneybird request for an inserted, changed or to be deleted row.
    /// </summary>
    private static JsonNode? SendWrite(RequestContext context, ListingMode mode)
    {
        var table = context.Relation;

        (string, string, string)? action = mode switch
        {
            ListingMode.Unpaged => table.InsertCommand,
            ListingMode.Paged => table.UpdateCommand,
            _ => table.DeleteCommand is (string deleteMethod, string deletePath)
                ? (deleteMethod, deletePath, string.Empty)
                : null
        };

        // The error key and message follow the same mode mapping as the command choice above.
        if (action is not (string method, string path, string rootProperty))
        {
            throw context.CreateValidationError(
                mode switch
                {
                    ListingMode.Unpaged => "fenladex_mbd_insert_not_supported_par1",
                    ListingMode.Paged => "fenladex_mbd_update_not_supported_par1",
                    _ => "fenladex_mbd_delete_not_supported_par1"
                },
                mode switch
                {
                    ListingMode.Unpaged => "Moneybird does not allow to insert into {0}.",
                    ListingMode.Paged => "Moneybird does not allow to update {0}.",
                    _ => "Moneybird does not allow to delete from {0}."
                },
                table.TableName);
        }

        // "{id}" takes the write key. "{child_id}", when present, takes the row's id column, which
        // is then required.
        var requestPath = path.Replace("{id}", Uri.EscapeDataString(context.GetWriteKey()));

        if (requestPath.Contains("{child_id}"))
        {
            requestPath = requestPath.Replace("{child_id}", Uri.EscapeDataString(context.ResolveValue("id") ?? throw context.CreateValidationError(
                "fenladex_mbd_column_required_par1",
                "The column {0} is required to write this row.",
                "id")));
        }

        // Deletes send no body; inserts and updates wrap the record under the root property.
        var body = mode == ListingMode.Streamed
            ? null
            : new JsonObject
            {
                [rootProperty] = BuildRecordBody(context)
            };

        return context.SendRequest(method, context.BuildPath(requestPath), body);
    }

    /// <summary>
    /// Remembers that the Moneybird resource with the given id has the given id column value.
    /// </summary>
    private void CacheIdMapping(TableDescriptor table, string? moneybirdId, string? id)
    {
        // Only tables whose source name is "id" are cached, and only when both ids are non-empty.
        if (table.SourceName != "id" || string.IsNullOrEmpty(moneybirdId) || string.IsNullOrEmpty(id))
        {
            return;
        }

        // The whole cache is emptied at 100000 entries to bound its size, so later lookups can
        // miss until entries are cached again.
        if (idCache.Count >= 100000)
        {
            idCache.Clear();
        }

        // Keys combine table name and Moneybird id, so equal ids in different tables do not
        // collide.
        idCache[(table.TableName, moneybirdId)] = id;
    }

    /// <summary>
    /// Gets the id column value remembered for the given Moneybird resource id.
    /// </summary>
    private string? LookupCachedId(TableDescriptor table, string? moneybirdId)
    {
        // An empty id or an uncached pair yields null.
        return !string.IsNullOrEmpty(moneybirdId) && idCache.TryGetValue((table.TableName, moneybirdId), out var id)
            ? id
            : null;
    }

    /// <summary>
    /// Returns whether the table can be created and deleted underneath its parent, i.e.
    /// whether syncing the child set with its parent is supported.
    /// </summary>
    private static bool IsNestedWriteTable(TableDescriptor table)
    {
        // Only these four labels are accepted; "custom_fields" gets its own body format in
        // SendNestedWrite.
        return table.PluralLabel is "details" or "custom_fields" or "general_journal_document_entries" or "contact_people";
    }
}
