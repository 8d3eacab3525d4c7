using System;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

using App.Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Smartsheet;

public partial class SmartsheetProvider : JsonProviderFromHttpBase {
    #region Static methods

    /// <summary>Extracts the lower bound of a date filter on the given field.</summary>
    internal static DateTime? GetDateFilterValue(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject, string fieldName) {
        // Only a pure AND filter can yield a bound. Under OR, a lower limit from one branch would
        // not restrict the whole result, so any OR, or no filter at all, gives null.
        if (queryObject == null || !queryObject.HasAnyFilter || !queryObject.AreAllFiltersAnd) {
            return null;
        }

        // The first matching filter wins. Greater-than and greater-or-equal return the same value,
        // and filters on other fields or with other operators are passed over.
        foreach (SimpleFilter filter in queryObject.GetAllFilters()) {
            if ((filter.CompareOperator == CompareOperator.MoreThanOrEqual ||
                 filter.CompareOperator == CompareOperator.MoreThan) &&
                string.Equals(filter.Field?.Name,
                              fieldName,
                              StringComparison.OrdinalIgnoreCase)) {
                object value = filter.Value;

                if (value is DateTime dateTimeValue) {
                    // Local times are moved to UTC; Utc and Unspecified values are returned
                    // unchanged.
                    return dateTimeValue.Kind == DateTimeKind.Local ? dateTimeValue.ToUniversalTime() : dateTimeValue;
                }

                // Non-DateTime values go through their string form. The string is parsed with
                // invariant culture, text without a zone counts as UTC, and the result is shifted
                // to UTC: a value of 10:00 at offset +02:00 becomes 08:00 UTC. If parsing fails,
                // the loop goes on with the next filter.
                if (DateTime.TryParse(DataBasicUtility.ConvertToString(owner,
                                                                       executionOptions,
                                                                       filter.Value),
                                      CultureInfo.InvariantCulture,
                                      DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal,
                                      out DateTime dateTimeFromString)) {
                    return dateTimeFromString;
                }
            }
        }

        return null;
    }

    #endregion Static methods

    #region Row conversion functions

    /// <summary>Converts a Smartsheet sheet resource to a row.</summary>
    internal static JsonObject MapSheet(JsonNode? sheet) => new JsonObject {
        ["sheet_id"]     = JsonHelpers2.GetPropertyLong(sheet, "id"),
        ["name"]         = JsonHelpers2.GetPropertyString(sheet, "name"),
        ["access_level"] = JsonHelpers2.GetPropertyString(sheet, "accessLevel"),
        ["permalink"]    = JsonHelpers2.GetPropertyString(sheet, "permalink"),
        ["created_at"]   = JsonHelpers2.GetPropertyUtcDate(sheet, "createdAt"),
        ["modified_at"]  = JsonHelpers2.GetPropertyUtcDate(sheet, "modifiedAt")
    };

    /// <summary>Converts a Smartsheet column to a row.</summary>
    internal static JsonObject MapColumn(string sheetId, JsonNode? column) {
        // Options come out as one text separated by line feeds, and an empty list becomes null
        // rather than an empty string. The Column insert splits the text back on the same
        // separator.
        JsonArray options = JsonHelpers2.GetPropertyArray(column, "options");

        // The sheet id arrives as text and must be a plain integer; other text makes long.Parse
        // throw.
        return new JsonObject {
            ["sheet_id"]           = long.Parse(sheetId, CultureInfo.InvariantCulture),
            ["column_id"]          = JsonHelpers2.GetPropertyLong(column, "id"),
            ["index"]              = JsonHelpers2.GetPropertyLong(column, "index"),
            ["title"]              = JsonHelpers2.GetPropertyString(column, "title"),
            ["type"]               = JsonHelpers2.GetPropertyString(column, "type"),
            ["primary"]            = JsonHelpers2.GetPropertyBool(column, "primary") ?? false,
            ["system_column_type"] = JsonHelpers2.GetPropertyString(column, "systemColumnType"),
            ["formula"]            = JsonHelpers2.GetPropertyString(column, "formula"),
            ["options"]            = options.Count == 0 ? null : string.Join("\n", options.Select(option => JsonHelpers2.GetValueText(option))),
            ["symbol"]             = JsonHelpers2.GetPropertyString(column, "symbol"),
            ["description"]        = JsonHelpers2.GetPropertyString(column, "description"),
            ["width"]              = JsonHelpers2.GetPropertyLong(column, "width"),
            ["hidden"]             = JsonHelpers2.GetPropertyBool(column, "hidden"),
            ["locked"]             = JsonHelpers2.GetPropertyBool(column, "locked"),
            ["validation"]         = JsonHelpers2.GetPropertyBool(column, "validation"),
            ["version"]            = JsonHelpers2.GetPropertyLong(column, "version")
        };
    }

    /// <summary>Converts a Smartsheet row without cells to a row.</summary>
    internal static JsonObject MapRow(long sheetId, JsonNode? row) => new JsonObject {
        ["sheet_id"]        = sheetId,
        ["row_id"]          = JsonHelpers2.GetPropertyLong(row, "id"),
        ["row_number"]      = JsonHelpers2.GetPropertyLong(row, "rowNumber"),
        ["parent_row_id"]   = JsonHelpers2.GetPropertyLong(row, "parentId"),
        ["sibling_row_id"]  = JsonHelpers2.GetPropertyLong(row, "siblingId"),
        ["expanded"]        = JsonHelpers2.GetPropertyBool(row, "expanded"),
        ["locked"]          = JsonHelpers2.GetPropertyBool(row, "locked"),
        ["filtered_out"]    = JsonHelpers2.GetPropertyBool(row, "filteredOut"),
        ["in_critical_path"] = JsonHelpers2.GetPropertyBool(row, "inCriticalPath"),
        ["permalink"]       = JsonHelpers2.GetPropertyString(row, "permaLink") ?? JsonHelpers2.GetPropertyString(row, "permalink"),
        ["created_at"]      = JsonHelpers2.GetPropertyUtcDate(row, "createdAt"),
        ["modified_at"]     = JsonHelpers2.GetPropertyUtcDate(row, "modifiedAt")
    };

    /// <summary>Converts a Smartsheet cell plus its column context to a row.</summary>
    public static JsonObject CellRow(long sheetId,
                                     long? rowId,
                                     long? rowNumber,
                                     long? columnId,
                                     string? columnTitle,
                                     string? columnType,
                                     JsonNode? cell) {
        string? rawValue = JsonHelpers2.GetPropertyString(cell, "value");
        decimal? numberValue = null;
        string? dateValue = null;
        bool? boolValue = null;

        // When the cell has no value, all three typed columns stay null whatever the column type.
        if (rawValue != null) {
            switch (columnType) {
                // value_date is filled only by an exact yyyy-MM-dd match. Any other text leaves it
                // null, while value still carries the raw string.
                case "DATE": {
                    // Smartsheet answers date values as yyyy-MM-dd strings; touch them up into the
                    // normalized DATE format.
                    if (DateTime.TryParseExact(rawValue,
                                               "yyyy-MM-dd",
                                               CultureInfo.InvariantCulture,
                                               DateTimeStyles.None,
                                               out DateTime dateParsed)) {
                        dateValue = dateParsed.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                    }

                    break;
                }

                case "CHECKBOX":
                    // A checkbox is read back from the node as a boolean, not taken from the
                    // string form.
                    boolValue = JsonHelpers2.GetPropertyBool(cell, "value");

                    break;

                // Column types other than DATE and CHECKBOX only get value_number when the JSON
                // token really is a number. JsonElement.GetDecimal throws for a number that does
                // not fit in a decimal.
                default: {
                    // Strictly JSON numbers only: "1" as a string is a TEXT_NUMBER value and not 1.
                    if (cell?["value"] is JsonValue jsonValue
                     && jsonValue.TryGetValue<System.Text.Json.JsonElement>(out System.Text.Json.JsonElement jsonElement)
                     && jsonElement.ValueKind == System.Text.Json.JsonValueKind.Number) {
                        numberValue = jsonElement.GetDecimal();
                    }

                    break;
                }
            }
        }

        // display_value falls back to the raw value, so it is null only when both are missing.
        return new JsonObject {
            ["sheet_id"]      = sheetId,
            ["row_id"]        = rowId,
            ["column_id"]     = columnId,
            ["row_number"]    = rowNumber,
            ["column_title"]  = columnTitle,
            ["column_type"]   = columnType,
            ["value"]         = rawValue,
            ["display_value"] = JsonHelpers2.GetPropertyString(cell, "displayValue") ?? rawValue,
            ["value_number"]  = numberValue,
            ["value_date"]    = dateValue,
            ["value_boolean"] = boolValue,
            ["formula"]       = JsonHelpers2.GetPropertyString(cell, "formula"),
            ["hyperlink_url"] = JsonHelpers2.GetNestedPropertyString(cell, "hyperlink", "url")
        };
    }

    /// <summary>Converts a Smartsheet workspace to a row.</summary>
    internal static JsonObject MapWorkspace(JsonNode? workspace) => new JsonObject {
        ["workspace_id"] = JsonHelpers2.GetPropertyLong(workspace, "id"),
        ["name"]         = JsonHelpers2.GetPropertyString(workspace, "name"),
        ["access_level"] = JsonHelpers2.GetPropertyString(workspace, "accessLevel"),
        ["permalink"]    = JsonHelpers2.GetPropertyString(workspace, "permalink")
    };

    /// <summary>Converts a named Smartsheet element (with the given object-id column name) to a row.</summary>
    internal static JsonObject MapNamedElement(JsonNode? element, string idColumnName) => new JsonObject {
        [idColumnName]   = JsonHelpers2.GetPropertyLong(element, "id"),
        ["name"]         = JsonHelpers2.GetPropertyString(element, "name"),
        ["access_level"] = JsonHelpers2.GetPropertyString(element, "accessLevel"),
        ["permalink"]    = JsonHelpers2.GetPropertyString(element, "permalink"),
        ["created_at"]   = JsonHelpers2.GetPropertyUtcDate(element, "createdAt"),
        ["modified_at"]  = JsonHelpers2.GetPropertyUtcDate(element, "modifiedAt")
    };

    /// <summary>Converts a Smartsheet user to a row.</summary>
    internal static JsonObject MapUser(JsonNode? user) => new JsonObject {
        ["user_id"]               = JsonHelpers2.GetPropertyLong(user, "id"),
        ["email"]                 = JsonHelpers2.GetPropertyString(user, "email"),
        ["name"]                  = JsonHelpers2.GetPropertyString(user, "name") ?? GetUserDisplayName(user),
        ["first_name"]            = JsonHelpers2.GetPropertyString(user, "firstName"),
        ["last_name"]             = JsonHelpers2.GetPropertyString(user, "lastName"),
        ["admin"]                 = JsonHelpers2.GetPropertyBool(user, "admin"),
        ["group_admin"]           = JsonHelpers2.GetPropertyBool(user, "groupAdmin"),
        ["licensed_sheet_creator"] = JsonHelpers2.GetPropertyBool(user, "licensedSheetCreator"),
        ["resource_viewer"]       = JsonHelpers2.GetPropertyBool(user, "resourceViewer"),
        ["last_login"]            = JsonHelpers2.GetPropertyUtcDate(user, "lastLogin"),
        ["status"]                = JsonHelpers2.GetPropertyString(user, "status"),
        ["seat_type"]             = JsonHelpers2.GetPropertyString(user, "seatType")
    };

    private static string? GetUserDisplayName(JsonNode? user) {
        // A missing part concatenates as an empty string, and Trim removes the leftover space, so
        // a first name alone comes out without padding. If both parts are missing, the result is
        // null instead of an empty name.
        string displayName = (JsonHelpers2.GetPropertyString(user, "firstName") + " " + JsonHelpers2.GetPropertyString(user, "lastName")).Trim();

        return displayName.Length == 0 ? null : displayName;
    }

    /// <summary>Converts a Smartsheet group to a row.</summary>
    internal static JsonObject MapGroup(JsonNode? group) => new JsonObject {
        ["group_id"]       = JsonHelpers2.GetPropertyLong(group, "id"),
        ["name"]           = JsonHelpers2.GetPropertyString(group, "name"),
        ["description"]    = JsonHelpers2.GetPropertyString(group, "description"),
        ["owner_email"]    = JsonHelpers2.GetPropertyString(group, "owner"),
        ["owner_user_id"]  = JsonHelpers2.GetPropertyLong(group, "ownerId"),
        ["created_at"]     = JsonHelpers2.GetPropertyUtcDate(group, "createdAt"),
        ["modified_at"]    = JsonHelpers2.GetPropertyUtcDate(group, "modifiedAt")
    };

    /// <summary>Converts a Smartsheet contact to a row.</summary>
    internal static JsonObject MapContact(JsonNode? contact) => new JsonObject {
        ["contact_id"] = JsonHelpers2.GetPropertyString(contact, "id"),
        ["name"]       = JsonHelpers2.GetPropertyString(contact, "name"),
        ["email"]      = JsonHelpers2.GetPropertyString(contact, "email")
    };

    /// <summary>Converts a Smartsheet webhook to a row.</summary>
    internal static JsonObject MapWebhook(JsonNode? webhook) {
        // Events are joined with commas; an empty list gives null.
        JsonArray events = JsonHelpers2.GetPropertyArray(webhook, "events");

        return new JsonObject {
            ["webhook_id"]       = JsonHelpers2.GetPropertyLong(webhook, "id"),
            ["name"]             = JsonHelpers2.GetPropertyString(webhook, "name"),
            ["scope"]            = JsonHelpers2.GetPropertyString(webhook, "scope"),
            ["scope_object_id"]  = JsonHelpers2.GetPropertyLong(webhook, "scopeObjectId"),
            ["callback_url"]     = JsonHelpers2.GetPropertyString(webhook, "callbackUrl"),
            ["events"]           = events.Count == 0 ? null : string.Join(",", events.Select(webhookEvent => JsonHelpers2.GetValueText(webhookEvent))),
            ["enabled"]          = JsonHelpers2.GetPropertyBool(webhook, "enabled"),
            ["status"]           = JsonHelpers2.GetPropertyString(webhook, "status"),
            ["disabled_details"] = JsonHelpers2.GetPropertyString(webhook, "disabledDetails"),
            ["version"]          = JsonHelpers2.GetPropertyLong(webhook, "version"),
            ["created_at"]       = JsonHelpers2.GetPropertyUtcDate(webhook, "createdAt"),
            ["modified_at"]      = JsonHelpers2.GetPropertyUtcDate(webhook, "modifiedAt")
        };
    }

    /// <summary>Converts a Smartsheet favorite to a row.</summary>
    internal static JsonObject MapFavorite(JsonNode? favorite) => new JsonObject {
        ["type"]      = JsonHelpers2.GetPropertyString(favorite, "type"),
        ["object_id"] = JsonHelpers2.GetPropertyLong(favorite, "objectId")
    };

    /// <summary>Converts a Smartsheet template to a row.</summary>
    internal static JsonObject MapTemplate(JsonNode? template) => new JsonObject {
        ["template_id"]  = JsonHelpers2.GetPropertyLong(template, "id"),
        ["name"]         = JsonHelpers2.GetPropertyString(template, "name"),
        ["type"]         = JsonHelpers2.GetPropertyString(template, "type"),
        ["description"]  = JsonHelpers2.GetPropertyString(template, "description"),
        ["access_level"] = JsonHelpers2.GetPropertyString(template, "accessLevel"),
        ["locale"]       = JsonHelpers2.GetPropertyString(template, "locale")
    };

    #endregion Row conversion functions

    #region Insert helper functions

    private SheetRequestContext CreateRequestContext(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters) {
        string fq                         = entityFields.GetFullQualifiedName(owner, executionOptions);
        DataContainerMetadata dc          = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);
        ObjectDefinition objectDefinition = dc.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fq);

        // Objects whose definition carries no ObjectKind tag return null, and
        // InsertReturningMessage then hands them to the base implementation.
        if (objectDefinition?.Tag is not ObjectKind dataContainerKind) {
            return null;
        }

        return new SheetRequestContext(this, owner, executionOptions, sqlExecutionStep, dataContainerKind, objectDefinition, queryObject, parameters);
    }

    /// <summary>Retrieves the id of the object created by Smartsheet, or raises an error when no id is present.</summary>
    private static long GetCreatedRowId(SheetRequestContext context, JsonNode? answer) {
        // Column and row creation post an array and receive an array in result, so the first
        // element is taken. Sheet, workspace and folder creation read result as a single object.
        JsonNode? rowOrColumn = answer?["result"];

        if (rowOrColumn is JsonArray resultArray && resultArray.Count > 0) {
            rowOrColumn = resultArray[0];
        }

        long? id = JsonHelpers2.GetPropertyLong(rowOrColumn, "id");

        // A missing id is raised as an error rather than reported as a successful insert without a
        // key. The answer is cut to 512 characters in the message.
        if (id == null) {
            throw new DraritixSystemException(context.Owner, context.ExecutionOptions, "itgensmk316", "Smartsheet created a row of '" + context.ObjectDefinition.CallSafeName + "' but answered no id: " + answer?.ToJsonString()
                                                                                                                                                                 .CutOutWithEllipsis(512),
                                               null,
                                               null,
                                               null,
                                               null, false, default, false, null, null, null, null, null, null, null, null, null);
        }

        return id ?? 0;
    }

    /// <summary>Converts a value to the Smartsheet JSON value node of the appropriate type.</summary>
    private static JsonNode? GetCellValueNode(SheetRequestContext context) {
        // The order of precedence is number, boolean, date, then text. A caller supplying both
        // value_number and value holds only the number, and with nothing given the cell is set to
        // an empty string.
        if (context.GetDecimal("value_number") is decimal valueNumber) {
            return valueNumber;
        }

        if (context.GetBoolean("value_boolean") is bool valueBoolean) {
            return valueBoolean;
        }

        string? valueDate = context.GetString("value_date");

        if (valueDate != null) {
            // A parseable date is sent as yyyy-MM-dd with its time dropped; text that does not
            // parse is sent unchanged.
            return DateTime.TryParse(valueDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime parsedDate)
                ? parsedDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
                : valueDate;
        }

        return context.GetString("value") ?? string.Empty;
    }

    /// <summary>Changes the value of a single cell of a sheet.</summary>
    private static void UpdateCellValue(SheetRequestContext context, string sheetId, long rowId, long columnId, JsonNode? value) {
        // The body is an array holding one row, with one cell for the given column.
        context.SendJson("PUT", "/sheets/" + UrlEncode(sheetId) + "/rows", new JsonArray(new JsonObject {
            ["id"]    = rowId,
            ["cells"] = new JsonArray(new JsonObject {
                ["columnId"] = columnId,
                ["value"]    = value
            })
        }));
    }

    #endregion Insert helper functions

    protected override (ActionResultStatus, InsertResponse) InsertReturningMessage(GlobalState owner,
                                                                                                                   ExecutionOptions executionOptions,
                                                                                                                   SqlExecutionStep sqlExecutionStep,
                                                                                                                   EntityFieldCollection entityFields,
                                                                                                                   bool allowRetryOnConnectionLoss,
                                                                                                                   ParameterList parameters,
                                                                                                                   object? identifiedBy,
                                                                                                                   object? attachTo) {
        SheetRequestContext context = CreateRequestContext(owner, executionOptions, sqlExecutionStep, entityFields, null, parameters);

        // Objects without an ObjectKind tag take the generic insert path of the base class.
        if (context == null) {
            return base.InsertReturningMessage(owner, executionOptions, sqlExecutionStep, entityFields, allowRetryOnConnectionLoss, parameters, identifiedBy, attachTo);
        }

        JsonNode? answer;
        object rowId;

        switch (context.Kind) {
            case ObjectKind.Sheet: {
                // Creation of a new sheet.
                answer = context.SendJson("POST",
                                              GetLocationPath(context, "sheets"),
                                              new JsonObject {
                                                  ["name"] = context.GetRequiredString("name"),
                                                  ["columns"] = new JsonArray(new JsonObject {
                                                      ["title"]   = context.GetString("primary_column_title") ?? "Name",
                                                      ["type"]    = "TEXT_NUMBER",
                                                      ["primary"] = true
                                                  })
                                              });
                rowId = GetCreatedRowId(context, answer);

                break;
            }

            case ObjectKind.Column: {
                // Adding a column to an existing sheet.
                string sheetId = context.GetRequiredString("sheet_id");
                JsonObject options = new JsonObject {
                    ["title"] = context.GetRequiredString("title"),
                    ["type"]  = context.GetString("type") ?? "TEXT_NUMBER",
                    ["index"] = context.GetLong("index") ?? CountSheetColumns(context, sheetId)
                };

                if (context.GetString("options") is string optionText) {
                    // This splits on line feeds, the inverse of the join in MapColumn. A trailing
                    // carriage return is trimmed so CRLF text gives the same options: "a\r\nb"
                    // becomes "a" and "b".
                    options["options"] = new JsonArray(optionText.Split('\n')
                                                                 .Select(option => (JsonNode)option.TrimEnd('\r'))
                                                                 .ToArray());
                }

                if (context.GetString("description") is string description) {
                    options["description"] = description;
                }

                answer = context.SendJson("POST", "/sheets/" + UrlEncode(sheetId) + "/columns", new JsonArray(options));
                rowId  = GetCreatedRowId(context, answer);

                break;
            }

            case ObjectKind.Row2: {
                // Addition of a new row to an existing sheet.
                string sheetId = context.GetRequiredString("sheet_id");
                // The row goes to the top only when to_top is exactly true; null or false puts it
                // at the bottom. The row is created without cells.
                JsonObject options = context.GetBoolean("to_top") == true
                    ? new JsonObject { ["toTop"]    = true }
                    : new JsonObject { ["toBottom"] = true };

                answer = context.SendJson("POST", "/sheets/" + UrlEncode(sheetId) + "/rows", new JsonArray(options));
                rowId  = GetCreatedRowId(context, answer);

                break;
            }

            case ObjectKind.Cell: {
                // Changing the value of a cell of an existing row.
                string sheetId = context.GetRequiredString("sheet_id");
                long cellRowId = context.GetLong("row_id") ?? throw context.CreateException("fenladex_smk_column_required_par1", "row_id");
                long columnId  = context.GetLong("column_id") ?? throw context.CreateException("fenladex_smk_column_required_par1", "column_id");

                UpdateCellValue(context, sheetId, cellRowId, columnId, GetCellValueNode(context));

                // A cell insert only changes an existing cell. No new key and no answer body are
                // returned, though the response still counts one affected row.
                answer = null;
                rowId  = null;

                break;
            }

            case ObjectKind.Workspace: {
                // Creation of a new workspace.
                answer = context.SendJson("POST", "/workspaces", new JsonObject { ["name"] = context.GetRequiredString("name") });
                rowId  = GetCreatedRowId(context, answer);

                break;
            }

            case ObjectKind.Folder: {
                // Creation of a sub folder in a workspace or folder.
                string placeUrl = context.GetLong("parent_folder_id") is long folderId
                    ? "/folders/" + folderId.ToString(CultureInfo.InvariantCulture) + "/folders"
                    : "/workspaces/" + (context.GetLong("workspace_id")
                                          ?? throw context.CreateException("fenladex_smk_location_required")).ToString(CultureInfo.InvariantCulture) +
                      "/folders";

                answer = context.SendJson("POST", placeUrl, new JsonObject { ["name"] = context.GetRequiredString("name") });
                rowId  = GetCreatedRowId(context, answer);

                break;
            }

            // Known kinds without a create path here, such as users or webhooks, end in an error
            // naming the object.
            default: {
                throw context.CreateException("fenladex_smk_insert_not_supported_par1", context.ObjectDefinition.CallSafeName);
            }
        }

        // The affected count is always 1, since each branch sends a single create or update.
        return (
                   ActionResultStatus.Successful,
                   new InsertResponse(rowId,
                                      1,
                                      answer?.ToJsonString())
               );
    }

    /// <summary>Determines the Smartsheet URL of the target of an insert: a workspace or a folder.</summary>
    private static string GetLocationPath(SheetRequestContext context, string path) {
        // folder_id wins over workspace_id when both are given; with neither, the insert fails
        // before any request is sent.
        if (context.GetLong("folder_id") is long folderId) {
            return "/folders/" + folderId.ToString(CultureInfo.InvariantCulture) + "/" + path;
        }

        if (context.GetLong("workspace_id") is long workspaceId) {
            return "/workspaces/" + workspaceId.ToString(CultureInfo.InvariantCulture) + "/" + path;
        }

        throw context.CreateException("fenladex_smk_location_required");
    }

    /// <summary>Determines the index of a new column: at the end of the columns of the sheet.</summary>
    private long CountSheetColumns(SheetRequestContext context, string sheetId) =>
        JsonHelpers2.GetPropertyArray(SendJsonRequest(context.Owner,
                                                      context.ExecutionOptions,
                                                      context.SqlExecutionStep,
                                                      "GET",
                                                      "/sheets/" + UrlEncode(sheetId) + "/columns?includeAll=true",
                                                      null,
                                                      false,
                                                      true,
                                                      GetDefaultCacheSettings(context.Owner, context.ExecutionOptions),
                                                      context.ObjectDefinition,
                                                      null,
                                                      null,
                                                      null),
                                      "data").Count;
}
