/*
 * Turns JSON responses fetched through the provider's HTTP helpers into flat JsonObject rows for
 * locales, sheet shares, sheet rows or cells, and sheet summary fields. Each method is an
 * iterator, so no request is sent and no sheet id is parsed until the caller starts enumerating.
 * Locale rows come from one server info response and summary rows from one summary response.
 * Shares come through GetCursorItems. Sheet rows and cells come from numbered pages, and a column
 * lookup built from the first page is shared with every later page.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;
using App.Discretion;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Smartsheet
{
    public partial class SmartsheetProvider : JsonProviderFromHttpBase
    {
        /// <summary>
        /// Yields one "locale" row per entry of supportedLocales, with code and value both set to
        /// the entry text. It then yields one row per element of every array-valued property under
        /// "formats", with that property's name as the kind.
        /// </summary>
        private IEnumerable<JsonObject> GetLocales(SheetQueryContext context)
        {
            JsonNode serverInfo = GetJsonResponse(context, "/serverinfo");
            foreach (JsonNode locale in SmartsheetJsonHelpers.GetPropertyArray(serverInfo, "supportedLocales"))
            {
                string code = SmartsheetJsonHelpers.GetValueText(locale);
                yield return new JsonObject
                {
                    ["kind"] = "locale",
                    ["code"] = code,
                    ["value"] = code
                };
            }
            // A missing server info response or a "formats" value that is not an object yields no
            // format rows, and format entries that are not arrays are skipped.
            JsonObject formats = serverInfo?["formats"] as JsonObject;
            if (formats != null)
                foreach (KeyValuePair<string, JsonNode> formatEntry in formats)
                    if (formatEntry.Value is JsonArray formatValues)
                        for (int valueIndex = 0; valueIndex < formatValues.Count; valueIndex++)
                        {
                            JsonNode formatValue = formatValues[valueIndex];
                            // The code is the element's zero-based index. Scalars go through
                            // GetValueText, while objects and arrays are kept as JSON text. For
                            // example, "fontSize": ["8","10"] yields (fontSize, "0", "8") and
                            // (fontSize, "1", "10").
                            yield return new JsonObject
                            {
                                ["kind"] = formatEntry.Key,
                                ["code"] = valueIndex.ToString(CultureInfo.InvariantCulture),
                                ["value"] = formatValue is JsonValue ? SmartsheetJsonHelpers.GetValueText(formatValue) : formatValue?.ToJsonString()
                            };
                        }
        }

        private IEnumerable<JsonObject> GetSheetShares(SheetQueryContext context, string sheetId)
        {
            // A non-numeric id throws FormatException on the first MoveNext. The raw string,
            // URL-encoded, is still what the request uses.
            long numericSheetId = long.Parse(sheetId, CultureInfo.InvariantCulture);
            // Each share item becomes one row tagged with the numeric sheet id. Missing properties
            // come through as whatever the helpers return for absence.
            foreach (JsonNode share in GetCursorItems(context, "/shares?assetType=sheet&assetId=" + UrlEncode(sheetId)))
                yield return new JsonObject
                {
                    ["sheet_id"] = numericSheetId,
                    ["share_id"] = SmartsheetJsonHelpers.GetPropertyString(share, "id"),
                    ["type"] = SmartsheetJsonHelpers.GetPropertyString(share, "type"),
                    ["user_id"] = SmartsheetJsonHelpers.GetPropertyLong(share, "userId"),
                    ["group_id"] = SmartsheetJsonHelpers.GetPropertyLong(share, "groupId"),
                    ["email"] = SmartsheetJsonHelpers.GetPropertyString(share, "email"),
                    ["name"] = SmartsheetJsonHelpers.GetPropertyString(share, "name"),
                    ["access_level"] = SmartsheetJsonHelpers.GetPropertyString(share, "accessLevel"),
                    ["scope"] = SmartsheetJsonHelpers.GetPropertyString(share, "scope")
                };
        }

        /// <summary>
        /// In a Cell session, yields one row per cell that has a value or formula. Otherwise it
        /// yields one MapRow result per sheet row.
        /// </summary>
        private IEnumerable<JsonObject> EncodeSheetId(SheetQueryContext context, string sheetId)
        {
            bool cellMode = context.Session == ObjectKind.Cell;
            long numericSheetId = long.Parse(sheetId, CultureInfo.InvariantCulture);
            // Filled only from the first page's "columns" and then reused for every later page,
            // which assumes all pages share the same column set.
            Dictionary<long, (string Name, string Type)> columnMap = null;
            string rowsQuery = BuildRowsQueryString(context, cellMode);
            int page = 1;
            while (true)
            {
                JsonNode sheetJson = GetJsonResponse(context, $"/sheets/{UrlEncode(sheetId)}?page={page.ToString(CultureInfo.InvariantCulture)}&pageSize={MAX_ROWS_PER_REQUEST.ToString(CultureInfo.InvariantCulture)}{rowsQuery}");
                if (columnMap == null)
                {
                    columnMap = new Dictionary<long, (string Name, string Type)>();
                    foreach (JsonNode column in SmartsheetJsonHelpers.GetPropertyArray(sheetJson, "columns"))
                    {
                        long? columnIdValue = SmartsheetJsonHelpers.GetPropertyLong(column, "id");
                        if (columnIdValue.HasValue)
                        {
                            long key = columnIdValue.GetValueOrDefault();
                            // Columns without an id are skipped. A duplicate id keeps the last
                            // column seen.
                            columnMap[key] = (Name: SmartsheetJsonHelpers.GetPropertyString(column, "title"), Type: SmartsheetJsonHelpers.GetPropertyString(column, "type"));
                        }
                    }
                }

                JsonArray rowsArray = SmartsheetJsonHelpers.GetPropertyArray(sheetJson, "rows");
                foreach (JsonNode row in rowsArray)
                {
                    if (!cellMode)
                    {
                        yield return MapRow(numericSheetId, row);
                        continue;
                    }

                    long? rowId = SmartsheetJsonHelpers.GetPropertyLong(row, "id");
                    long? rowNumber = SmartsheetJsonHelpers.GetPropertyLong(row, "rowNumber");
                    foreach (JsonNode cell in SmartsheetJsonHelpers.GetPropertyArray(row, "cells"))
                    {
                        string cellValue = SmartsheetJsonHelpers.GetPropertyString(cell, "value");
                        string cellFormula = SmartsheetJsonHelpers.GetPropertyString(cell, "formula");
                        // Cells where both value and formula read as null produce no row.
                        if (cellValue != null || cellFormula != null)
                        {
                            long? columnId = SmartsheetJsonHelpers.GetPropertyLong(cell, "columnId");
                            string Name;
                            string Type;
                            (Name, Type) = ((columnId.HasValue && columnMap.TryGetValue(columnId.GetValueOrDefault(), out var value)) ? value : ((string Name, string Type))default);
                            yield return CellRow(numericSheetId, rowId, rowNumber, columnId, Name, Type, cell);
                        }
                    }
                }

                // A missing totalRowCount counts as 0, which satisfies the page check below and so
                // ends paging after the first page.
                long totalRowCount = (SmartsheetJsonHelpers.GetPropertyLong(sheetJson, "totalRowCount") ?? 0);
                // Stops on a short page or when pages of 500 cover the total. With a total of
                // 1200, page 1 (500) and page 2 (1000) continue, and page 3 (1500 >= 1200) stops.
                if (rowsArray.Count < MAX_ROWS_PER_REQUEST || page * 500L >= totalRowCount)
                    break;
                page++;
            }
        }

        /// <summary>
        /// Yields one row per summary field of the sheet, tagged with the numeric sheet id.
        /// </summary>
        private IEnumerable<JsonObject> GetSheetSummary(SheetQueryContext context, string sheetId)
        {
            long numericSheetId = long.Parse(sheetId, CultureInfo.InvariantCulture);
            JsonNode summary = GetJsonResponse(context, string.Concat("/sheets/", UrlEncode(sheetId), "/summary"));
            // For each field, value prefers objectValue.value and falls back to objectValue read
            // as a string, so both nested and scalar object values are filled.
            foreach (JsonNode field in SmartsheetJsonHelpers.GetPropertyArray(summary, "fields"))
                yield return new JsonObject
                {
                    ["sheet_id"] = numericSheetId,
                    ["summary_field_id"] = SmartsheetJsonHelpers.GetPropertyLong(field, "id"),
                    ["index"] = SmartsheetJsonHelpers.GetPropertyLong(field, "index"),
                    ["title"] = SmartsheetJsonHelpers.GetPropertyString(field, "title"),
                    ["type"] = SmartsheetJsonHelpers.GetPropertyString(field, "type"),
                    ["value"] = SmartsheetJsonHelpers.GetNestedPropertyString(field, "objectValue", "value") ?? SmartsheetJsonHelpers.GetPropertyString(field, "objectValue"),
                    ["display_value"] = SmartsheetJsonHelpers.GetPropertyString(field, "displayValue"),
                    ["formula"] = SmartsheetJsonHelpers.GetPropertyString(field, "formula"),
                    ["locked"] = SmartsheetJsonHelpers.GetPropertyBool(field, "locked"),
                    ["created_at"] = SmartsheetJsonHelpers.GetPropertyUtcDate(field, "createdAt"),
                    ["modified_at"] = SmartsheetJsonHelpers.GetPropertyUtcDate(field, "modifiedAt")
                };
        }
    }
}
