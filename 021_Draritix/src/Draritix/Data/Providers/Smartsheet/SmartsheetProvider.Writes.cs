/*
 * Applies inserts, updates and deletes to Smartsheet through its REST paths. InsertBulk turns each
 * input row into a SheetRequestContext via BuildParameters. Cell rows are then merged per sheet
 * and row into PUT batches. Row rows are cut into runs that share a sheet and placement, and each
 * run is sent as a POST of blank rows. Update and delete build one context from the query object
 * and choose a PUT or DELETE path from its kind, with cells written through UpdateCellValue. The
 * rowsWritten and requests counters are passed by ref, so progress made before a failure is
 * attached to the exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

using App.Discretion;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Smartsheet;

// Smartsheet
public partial class SmartsheetProvider : JsonProviderFromHttpBase
{
    /// <summary>
    /// Bulk writes are handled here only for the Cell and Row2 kinds; anything else goes to the
    /// base implementation unchanged.
    /// </summary>
    public override (ActionResultStatus, InsertResponse) InsertBulk(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, EntityFieldCollection fields, ResultSet? inputResultSet, long? maxBatchSizeRows, string partitionCode, int maxBatchRetryCount, int retryBatchIntervalMs, long retryMaxBatchAcceptableFailedRows)
    {
        // No request context is built on a connection that is not open, so the null check below
        // sends it to the base path.
        var queryObject = IsOpened ? CreateRequestContext(owner, executionOptions, sqlExecutionStep, fields, null, null) : null;

        // The base path also takes over when there is no input data or no field list, because
        // BuildParameters indexes inputResultSet.Fields by position.
        if (queryObject == null || (queryObject.Kind != ObjectKind.Cell && queryObject.Kind != ObjectKind.Row2) || inputResultSet?.Data == null || inputResultSet.Fields == null)
        {
            return base.InsertBulk(owner, executionOptions, sqlExecutionStep, fields, inputResultSet, maxBatchSizeRows, partitionCode, maxBatchRetryCount, retryBatchIntervalMs, retryMaxBatchAcceptableFailedRows);
        }

        // The licence check runs before any parameter is built or any request is sent, so an
        // unlicensed call writes nothing.
        if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlInsert"))
        {
            throw new DraritixLicenceException(owner, executionOptions, "itgenlic433", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic433_user_message"), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic433_hint"), null, null, queryObject.ObjectDefinition.CallSafeName);
        }
        
        ValidateObjectUse(owner, executionOptions, sqlExecutionStep, queryObject.ObjectDefinition, null);

        // A missing size becomes 500, anything above 500 is cut to 500, and 0 or a negative value
        // becomes 1; for example 1200 gives 500 and -3 gives 1. The cast to int cannot overflow
        // because the result is at most 500.
        var batchSize = (int) Math.Max(1, Math.Min(500, maxBatchSizeRows.GetValueOrDefault(500)));
        var start = DateTime.UtcNow;

        // Every input row becomes its own context, and ToList builds them all before the first
        // request. Unknown parameter names are still only rejected later, while batches are being
        // formed.
        var logicalBulkElements = inputResultSet
            .Data
            .Select(i => new SheetRequestContext(this, owner, executionOptions, sqlExecutionStep, queryObject.Kind, queryObject.ObjectDefinition, null, BuildParameters(owner, executionOptions, inputResultSet, i)))
            .ToList();
        
        long rowsWritten = 0;
        int requests = 0;

        // Because the helpers update the counters in place, the values recorded on failure count
        // the batches that completed before the error.
        try
        {
            if (queryObject.Kind == ObjectKind.Cell)
            {
                UpsertRowsBySheet(logicalBulkElements, batchSize, ref rowsWritten, ref requests);
            }
            else
            {
                AddRowsInPlacement(logicalBulkElements, batchSize, ref rowsWritten, ref requests);
            }
        }
        catch (Exception ex)
        {
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-smartsheet-bulk-rows-written", rowsWritten);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-smartsheet-bulk-requests-done", requests);

            // A bare throw rethrows the original exception with its stack trace and the added
            // data.
            throw;
        }

        var durationMs = (DateTime.UtcNow - start).TotalMilliseconds;
        RegisterBulkInsert(rowsWritten, requests, (long)durationMs);

        // On the Cell path the reported count is cells, not distinct rows.
        return (ActionResultStatus.Successful, new InsertResponse(null, rowsWritten, null));
    }

    /// <summary>
    /// Only positions the sparse row actually uses become parameters, each named and typed from the
    /// result-set field at the same position. Lookups by name ignore case.
    /// </summary>
    private static ParameterList BuildParameters(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ResultSet inputResultSet,
    ISparseArray batchParameterValues)
    {
        var parameters =
            new Dictionary<string, Parameter>(batchParameterValues.UsedIndexesCount, StringComparer.OrdinalIgnoreCase);

        foreach (var position in batchParameterValues.GetUsedPositions())
        {
            var databaseColumn = inputResultSet.Fields[position];

            parameters.AddSafe(
                    owner
                ,   executionOptions
                ,   databaseColumn.Name
                ,   new Parameter(
                       owner
                     , executionOptions
                     , databaseColumn.Name
                     , databaseColumn.DotnetDataType
                     , batchParameterValues[position]
                    )
            );
        }

        return new ParameterList(owner, executionOptions, parameters.Values);
    }

    /// <summary>
    /// Groups the contexts by sheet_id (ordinal) and merges their cells per row. For example, cells
    /// (row 7, col 1), (row 7, col 2) and (row 9, col 1) give rows [7, 9] and a cell count of 3.
    /// With batchSize 1 that is two PUT requests, because batches count rows, not cells.
    /// </summary>
    private static void UpsertRowsBySheet(
        List<SheetRequestContext> logicalBulkElements
    ,   int batchSize
    ,   ref long rowsWritten
    ,   ref int requests
    )
    {
        foreach (var queriesPerSheet in logicalBulkElements.GroupBy(o => o.GetString("sheet_id"), StringComparer.Ordinal))
        {
            var cellsByRow = new Dictionary<long, Dictionary<long, JsonNode?>>();
            // Keeps rows in the order they first appear, so batches follow the input order instead
            // of relying on dictionary enumeration.
            var orderedRows = new List<long>();
            long cellCount = 0;

            foreach (var query in queriesPerSheet)
            {
                query.ValidateKnownParameters(
                ["sheet_id", "row_id", "column_id", "value", "value_number", "value_date", "value_boolean"]
                );

                // A missing row or column id throws before any request for this sheet, but sheets
                // earlier in the grouping may already have been written.
                var rowId = query.GetLong("row_id") ?? throw query.CreateException("fenladex_smk_column_required_par1", "row_id");
                var columnId = query.GetLong("column_id") ?? throw query.CreateException("fenladex_smk_column_required_par1", "column_id");

                if (!cellsByRow.TryGetValue(rowId, out var cellsByColumn))
                {
                    cellsByColumn = new Dictionary<long, JsonNode?>();
                    cellsByRow.Add(rowId, cellsByColumn);
                    orderedRows.Add(rowId);
                }

                // A repeated row and column pair overwrites the earlier value, yet cellCount still
                // counts both inputs.
                cellsByColumn[columnId] = GetCellValueNode(query);
                cellCount++;
            }

            // The first context of the group sends every batch for the sheet, so its owner and
            // options apply to all of them.
            var transmitter = queriesPerSheet.First();

            for (var offset = 0; offset < orderedRows.Count; offset += batchSize)
            {
                var rows = new JsonArray(orderedRows
                    .Skip(offset)
                    .Take(batchSize)
                    .Select(rowId => (JsonNode?)new JsonObject
                    {
                        ["id"] = rowId
                    ,   ["cells"] = new JsonArray(
                       cellsByRow[rowId]
                        .Select(kvp => (JsonNode?)new JsonObject
                        {
                            ["columnId"] = kvp.Key
                        ,   ["value"] = kvp.Value
                        })
                        .ToArray()
                        )
                    })
                    .ToArray());

                transmitter.SendJson(
                    "PUT"
                    , $"/sheets/{UrlEncode(queriesPerSheet.Key)}/rows"
                    , rows                    
                );

                requests++;
            }

            // The cell count is added only after every batch of the sheet succeeds. A failure
            // partway through leaves requests counted but this sheet's cells missing from
            // rowsWritten.
            rowsWritten += cellCount;
        }
    }

    /// <summary>
    /// Splits the contexts into consecutive runs with the same sheet_id and to_top, capped at
    /// batchSize, without reordering. With a batch size of 500, sheets A, A, B, A give three POSTs
    /// of 2, 1 and 1 rows. The rows are created with only a placement flag and no cell values.
    /// </summary>
    private static void AddRowsInPlacement(
        List<SheetRequestContext> logicalBulkElements
    ,   int batchSize
    ,   ref long rowsWritten
    ,   ref int requests
    )
    {
        var offset = 0;

        while (offset < logicalBulkElements.Count)
        {
            var transmitter = logicalBulkElements[offset];
            transmitter.ValidateKnownParameters(["sheet_id", "to_top"]);

            var sheetId = transmitter.GetString("sheet_id");
            // A missing to_top counts as false, which places rows at the bottom.
            var toTop = transmitter.GetBoolean("to_top") ?? false;

            // Each run contains at least the element at offset, so offset always advances and the
            // loop ends.
            var end = offset + 1;

            while (end < logicalBulkElements.Count && end - offset < batchSize)
            {
                var query = logicalBulkElements[end];
                query.ValidateKnownParameters(["sheet_id", "to_top"]);

                // Sheet ids are compared with ordinal string equality, so ids that differ only in
                // case start a new batch.
                if (query.GetString("sheet_id") != sheetId)
                {
                    break;
                }

                if ((query.GetBoolean("to_top") ?? false) != toTop)
                {
                    break;
                }

                end++;
            }

            var batchCount = end - offset;

            // The range is used only for its count; each element becomes either a toTop or a
            // toBottom placement object.
            var rows = new JsonArray(Enumerable.Range(offset, batchCount)
                .Select(_ => toTop ? (JsonNode?)new JsonObject { ["toTop"] = true } : new JsonObject { ["toBottom"] = true })
                .ToArray());

            var response = transmitter.SendJson(
                "POST"
                , $"/sheets/{UrlEncode(sheetId)}/rows"
                , rows
            );

            var created = SmartsheetJsonHelpers.GetPropertyArray(response, "result").Count;

            // Smartsheet must return exactly one result entry per requested row. Otherwise the
            // call throws, and rows added by earlier batches stay in place.
            if (created != batchCount)
            {
                throw new DraritixSystemException(
                    transmitter.Owner
                    , transmitter.ExecutionOptions
                    , "itgensmk316"
                    , $"Smartsheet was asked to add {batchCount:N0} rows to sheet {sheetId} but answered {created:N0}."
                );
            }

            rowsWritten += created;
            requests++;

            offset = end;
        }
    }

    /// <summary>
    /// Builds a request context from the query object and sends one PUT based on its kind. Every
    /// successful path reports one affected item.
    /// </summary>
    protected override (ActionResultStatus, long) UpdateReturningMessage(GlobalState owner, ExecutionOptions executionOptions, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList? parameters, SqlExecutionStep sqlExecutionStep, string partition)
    {
        var queryObject2 = CreateRequestContext(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters);

        if (queryObject2 == null)
        {
            return base.UpdateReturningMessage(owner, executionOptions, entityFields, queryObject, parameters, sqlExecutionStep, partition);
        }

        switch (queryObject2.Kind)
        {
            case ObjectKind.Sheet:
                // Only name is accepted. If it is absent, GetString's result is sent as the name
                // as-is.
                queryObject2.ValidateKnownParameters(["name"]);
                queryObject2.SendJson(
                    "PUT"
                    , $"/sheets/{UrlEncode(queryObject2.GetRequiredString("sheet_id"))}"
                    , new JsonObject
                    {
                        ["name"] = queryObject2.GetString("name")
                    }
                );
                break;

            case ObjectKind.Column:
                queryObject2.ValidateKnownParameters(["title", "index", "description"]);
                var columnPayload = new JsonObject();

                // Title and description are sent only when supplied, so other column properties
                // stay unchanged. A null description is sent as an empty string.
                if (queryObject2.HasParameter("title"))
                {
                    columnPayload["title"] = queryObject2.GetString("title");
                }

                // Index is included only when it is present as a number.
                var index = queryObject2.GetLong("index");

                if (index != null)
                {
                    columnPayload["index"] = index.Value;
                }

                if (queryObject2.HasParameter("description"))
                {
                    columnPayload["description"] = queryObject2.GetString("description") ?? string.Empty;
                }

                queryObject2.SendJson(
                    "PUT"
                    , $"/sheets/{UrlEncode(queryObject2.GetRequiredString("sheet_id"))}/columns/{UrlEncode(queryObject2.GetRequiredString("column_id"))}"
                    , columnPayload
                );
                break;

            case ObjectKind.Cell:
                queryObject2.ValidateKnownParameters(["value", "value_number", "value_date", "value_boolean"]);
                // Row and column ids are parsed with the invariant culture; a non-numeric id
                // throws a FormatException.
                UpdateCellValue(queryObject2, queryObject2.GetRequiredString("sheet_id"), long.Parse(queryObject2.GetRequiredString("row_id"), CultureInfo.InvariantCulture), long.Parse(queryObject2.GetRequiredString("column_id"), CultureInfo.InvariantCulture), GetCellValueNode(queryObject2));
                break;

            case ObjectKind.Workspace:
                queryObject2.ValidateKnownParameters(["name"]);
                queryObject2.SendJson(
                    "PUT"
                    , $"/workspaces/{UrlEncode(queryObject2.GetRequiredString("workspace_id"))}"
                    , new JsonObject
                    {
                        ["name"] = queryObject2.GetString("name")
                    }
                );
                break;

            case ObjectKind.Folder:
                queryObject2.ValidateKnownParameters(["name"]);
                queryObject2.SendJson(
                    "PUT"
                    , $"/folders/{UrlEncode(queryObject2.GetRequiredString("folder_id"))}"
                    , new JsonObject
                    {
                        ["name"] = queryObject2.GetString("name")
                    }
                );
                break;

            // Kinds without a case, Row2 among them, cannot be updated and raise a translated
            // error that names the object.
            default:
                throw queryObject2.CreateException("fenladex_smk_update_not_supported_par1", queryObject2.ObjectDefinition.CallSafeName);
        }

        return (ActionResultStatus.Successful, 1);
    }

    /// <summary>
    /// Dispatches one DELETE by kind and reports one affected item. Failures from SendJson
    /// propagate unchanged.
    /// </summary>
    protected override (ActionResultStatus status, long affected) DeleteReturningMessage(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, bool allowRetryOnConnectionLoss, string partitionCode)
    {
        var queryObject2 = CreateRequestContext(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, null);

        if (queryObject2 == null)
        {
            // The base implementation runs only when no Smartsheet context can be built;
            // unsupported kinds throw below instead.
            return base.DeleteReturningMessage(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, allowRetryOnConnectionLoss, partitionCode);
        }

        switch (queryObject2.Kind)
        {
            case ObjectKind.Sheet:
                queryObject2.SendJson(
                    "DELETE"
                    , $"/sheets/{UrlEncode(queryObject2.GetRequiredString("sheet_id"))}"
                    , null
                );
                break;

            case ObjectKind.Column:
                queryObject2.SendJson(
                    "DELETE"
                    , $"/sheets/{UrlEncode(queryObject2.GetRequiredString("sheet_id"))}/columns/{UrlEncode(queryObject2.GetRequiredString("column_id"))}"
                    , null
                );
                break;

            case ObjectKind.Row2:
                // A single row is deleted through the ids query parameter of the sheet's rows
                // path.
                queryObject2.SendJson(
                    "DELETE"
                    , $"/sheets/{UrlEncode(queryObject2.GetRequiredString("sheet_id"))}/rows?ids={UrlEncode(queryObject2.GetRequiredString("row_id"))}"
                    , null
                );
                break;

            case ObjectKind.Cell:
                // A cell cannot be removed, so deleting it writes an empty string value into it.
                UpdateCellValue(queryObject2, queryObject2.GetRequiredString("sheet_id"), long.Parse(queryObject2.GetRequiredString("row_id"), CultureInfo.InvariantCulture), long.Parse(queryObject2.GetRequiredString("column_id"), CultureInfo.InvariantCulture), JsonValue.Create(string.Empty));
                break;

            case ObjectKind.Workspace:
                queryObject2.SendJson(
                    "DELETE"
                    , $"/workspaces/{UrlEncode(queryObject2.GetRequiredString("workspace_id"))}"
                    , null
                );
                break;

            case ObjectKind.Folder:
                queryObject2.SendJson(
                    "DELETE"
                    , $"/folders/{UrlEncode(queryObject2.GetRequiredString("folder_id"))}"
                    , null
                );
                break;

            default:
                // Kinds without a case raise a translated error that names the object.
                throw queryObject2.CreateException("fenladex_smk_delete_not_supported_par1", queryObject2.ObjectDefinition.CallSafeName);
        }

        return (ActionResultStatus.Successful, 1);
    }
}
