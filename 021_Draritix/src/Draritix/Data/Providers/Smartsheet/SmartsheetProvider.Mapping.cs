/*
 * Converts JSON resources returned by the Smartsheet API into flat rows with snake_case keys, and
 * turns insert requests into the matching REST calls. On the read side, each Map method reads one
 * resource. CellRow also splits a cell value into number, date or boolean columns, depending on
 * the column type. On the write side, InsertReturningMessage first asks CreateRequestContext for a
 * SheetRequestContext, then chooses an endpoint and a body by the ObjectKind found in the object
 * definition's Tag. It sends the body through the context and reads back the new id with
 * GetCreatedRowId. Column options and cell values use the same formats on both sides, so a row
 * read through MapColumn or CellRow can be written back with the same keys. GetDateFilterValue
 * separately pulls an inclusive lower date bound out of a query's filters.
 */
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
        // Only a filter set that is purely AND is examined. If any OR is present, one condition
        // cannot bound the result, so no value is extracted and null comes back.
        if (queryObject == null || !queryObject.HasAnyFilter || !queryObject.AreAllFiltersAnd) {
            return null;
        }

        // The first filter that matches wins, so later lower bounds on the same field are ignored
        // even when they are stricter. MoreThan and MoreThanOrEqual give the same value, so the
        // caller cannot tell a strict bound from an inclusive one. Field names match
        // case-insensitively, and a filter with no field never matches.
        foreach (SimpleFilter filter in queryObject.GetAllFilters()) {
            if ((filter.CompareOperator == CompareOperator.MoreThanOrEqual ||
                 filter.CompareOperator == CompareOperator.MoreThan) &&
                string.Equals(filter.Field?.Name,
                              fieldName,
                              StringComparison.OrdinalIgnoreCase)) {
                object value = filter.Value;

                // A Local value is shifted to UTC. Utc and Unspecified values come back unchanged,
                // so an Unspecified value is treated as if it were already UTC.
                if (value is DateTime dateTimeValue) {
                    return dateTimeValue.Kind == DateTimeKind.Local ? dateTimeValue.ToUniversalTime() : dateTimeValue;
                }

                // Any other value is turned into text and parsed with the invariant culture.
                // AssumeUniversal reads text without an offset as UTC, and AdjustToUniversal
                // converts text with an offset. For example, a time marked +02:00 comes back two
                // hours earlier, with Kind Utc.
                if (DateTime.TryParse(DataBasicUtility.ConvertToString(owner,
                                                                       executionOptions,
                                                                       filter.Value),
                                      CultureInfo.InvariantCulture,
                                      DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal,
                                      out DateTime dateTimeFromString)) {
                    // If parsing fails, the loop goes on to the next filter instead of giving up.
                    return dateTimeFromString;
                }
            }
        }

        // Reached when no filter is a lower bound on the field, or when none of their values could
        // be read as a date.
        return null;
    }

    #endregion Static methods

    #region Row conversion functions

    /// <summary>Converts a Smartsheet sheet resource to a row.</summary>
    internal static JsonObject MapSheet(JsonNode? sheet) => new JsonObject {
        ["sheet_id"]     = SmartsheetJsonHelpers.GetPropertyLong(sheet, "id"),
        ["name"]         = SmartsheetJsonHelpers.GetPropertyString(sheet, "name"),
        ["access_level"] = SmartsheetJsonHelpers.GetPropertyString(sheet, "accessLevel"),
        ["permalink"]    = SmartsheetJsonHelpers.GetPropertyString(sheet, "permalink"),
        ["created_at"]   = SmartsheetJsonHelpers.GetPropertyUtcDate(sheet, "createdAt"),
        ["modified_at"]  = SmartsheetJsonHelpers.GetPropertyUtcDate(sheet, "modifiedAt")
    };

    /// <summary>Converts a Smartsheet column to a row.</summary>
    internal static JsonObject MapColumn(string sheetId, JsonNode? column) {
        // The options array is joined with newlines into one text value. An empty array becomes
        // null, not an empty string. The column insert splits this same newline format, so options
        // survive a round trip.
        JsonArray options = SmartsheetJsonHelpers.GetPropertyArray(column, "options");

        // sheet_id comes from the string argument, not from the column JSON. long.Parse throws on
        // text that is not numeric or does not fit a long. primary falls back to false when it is
        // absent, while hidden, locked and validation stay nullable.
        return new JsonObject {
            ["sheet_id"]           = long.Parse(sheetId, CultureInfo.InvariantCulture),
            ["column_id"]          = SmartsheetJsonHelpers.GetPropertyLong(column, "id"),
            ["index"]              = SmartsheetJsonHelpers.GetPropertyLong(column, "index"),
            ["title"]              = SmartsheetJsonHelpers.GetPropertyString(column, "title"),
            ["type"]               = SmartsheetJsonHelpers.GetPropertyString(column, "type"),
            ["primary"]            = SmartsheetJsonHelpers.GetPropertyBool(column, "primary") ?? false,
            ["system_column_type"] = SmartsheetJsonHelpers.GetPropertyString(column, "systemColumnType"),
            ["formula"]            = SmartsheetJsonHelpers.GetPropertyString(column, "formula"),
            ["options"]            = options.Count == 0 ? null : string.Join("\n", options.Select(option => SmartsheetJsonHelpers.GetValueText(option))),
            ["symbol"]             = SmartsheetJsonHelpers.GetPropertyString(column, "symbol"),
            ["description"]        = SmartsheetJsonHelpers.GetPropertyString(column, "description"),
            ["width"]              = SmartsheetJsonHelpers.GetPropertyLong(column, "width"),
            ["hidden"]             = SmartsheetJsonHelpers.GetPropertyBool(column, "hidden"),
            ["locked"]             = SmartsheetJsonHelpers.GetPropertyBool(column, "locked"),
            ["validation"]         = SmartsheetJsonHelpers.GetPropertyBool(column, "validation"),
            ["version"]            = SmartsheetJsonHelpers.GetPropertyLong(column, "version")
        };
    }

    /// <summary>Converts a Smartsheet row without cells to a row.</summary>
    internal static JsonObject MapRow(long sheetId, JsonNode? row) => new JsonObject {
        ["sheet_id"]        = sheetId,
        ["row_id"]          = SmartsheetJsonHelpers.GetPropertyLong(row, "id"),
        ["row_number"]      = SmartsheetJsonHelpers.GetPropertyLong(row, "rowNumber"),
        ["parent_row_id"]   = SmartsheetJsonHelpers.GetPropertyLong(row, "parentId"),
        ["sibling_row_id"]  = SmartsheetJsonHelpers.GetPropertyLong(row, "siblingId"),
        ["expanded"]        = SmartsheetJsonHelpers.GetPropertyBool(row, "expanded"),
        ["locked"]          = SmartsheetJsonHelpers.GetPropertyBool(row, "locked"),
        ["filtered_out"]    = SmartsheetJsonHelpers.GetPropertyBool(row, "filteredOut"),
        ["in_critical_path"] = SmartsheetJsonHelpers.GetPropertyBool(row, "inCriticalPath"),
        ["permalink"]       = SmartsheetJsonHelpers.GetPropertyString(row, "permaLink") ?? SmartsheetJsonHelpers.GetPropertyString(row, "permalink"),
        ["created_at"]      = SmartsheetJsonHelpers.GetPropertyUtcDate(row, "createdAt"),
        ["modified_at"]     = SmartsheetJsonHelpers.GetPropertyUtcDate(row, "modifiedAt")
    };

    /// <summary>Converts a Smartsheet cell plus its column context to a row.</summary>
    public static JsonObject CellRow(long sheetId,
                                     long? rowId,
                                     long? rowNumber,
                                     long? columnId,
                                     string? columnTitle,
                                     string? columnType,
                                     JsonNode? cell) {
        // The typed columns below are only filled when this lookup yields a value. When it yields
        // null, value_number, value_date and value_boolean all stay null.
        string? rawValue = SmartsheetJsonHelpers.GetPropertyString(cell, "value");
        // At most one of these three typed values is set, and the column type decides which one.
        decimal? numberValue = null;
        string? dateValue = null;
        bool? boolValue = null;

        if (rawValue != null) {
            // DATE and CHECKBOX are matched exactly and case-sensitively. Every other type,
            // including a null column type, goes to the number check.
            switch (columnType) {
                case "DATE": {
                    // Smartsheet answers date values as yyyy-MM-dd strings; touch them up into the
                    // normalized DATE format.
                    if (DateTime.TryParseExact(rawValue,
                                               "yyyy-MM-dd",
                                               CultureInfo.InvariantCulture,
                                               DateTimeStyles.None,
                                               out DateTime dateParsed)) {
                        // Parsing and then formatting again checks that the date is real. A text
                        // value with a time part, or a day 31 in a 30-day month, fails ParseExact
                        // and leaves value_date null, while value still keeps the raw text.
                        dateValue = dateParsed.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                    }

                    break;
                }

                case "CHECKBOX":
                    // The boolean is read again from the cell node, not from rawValue, so the
                    // helper's own conversion applies instead of a text comparison.
                    boolValue = SmartsheetJsonHelpers.GetPropertyBool(cell, "value");

                    break;

                default: {
                    // Strictly JSON numbers only: "1" as a string is a TEXT_NUMBER value and not 1.
                    if (cell?["value"] is JsonValue jsonValue
                     && jsonValue.TryGetValue<System.Text.Json.JsonElement>(out System.Text.Json.JsonElement jsonElement)
                     && jsonElement.ValueKind == System.Text.Json.JsonValueKind.Number) {
                        // GetDecimal throws when the JSON number cannot be held in a decimal, for
                        // example one with a huge exponent. A formula column that yields a number
                        // also lands here, because the check looks at the JSON kind and not at the
                        // column type.
                        numberValue = jsonElement.GetDecimal();
                    }

                    break;
                }
            }
        }

        // display_value falls back to the raw value when the cell has no displayValue.
        // hyperlink_url is read from the url property nested inside hyperlink.
        return new JsonObject {
            ["sheet_id"]      = sheetId,
            ["row_id"]        = rowId,
            ["column_id"]     = columnId,
            ["row_number"]    = rowNumber,
            ["column_title"]  = columnTitle,
            ["column_type"]   = columnType,
            ["value"]         = rawValue,
            ["display_value"] = SmartsheetJsonHelpers.GetPropertyString(cell, "displayValue") ?? rawValue,
            ["value_number"]  = numberValue,
            ["value_date"]    = dateValue,
            ["value_boolean"] = boolValue,
            ["formula"]       = SmartsheetJsonHelpers.GetPropertyString(cell, "formula"),
            ["hyperlink_url"] = SmartsheetJsonHelpers.GetNestedPropertyString(cell, "hyperlink", "url")
        };
    }

    /// <summary>Converts a Smartsheet workspace to a row.</summary>
    internal static JsonObject MapWorkspace(JsonNode? workspace) => new JsonObject {
        ["workspace_id"] = SmartsheetJsonHelpers.GetPropertyLong(workspace, "id"),
        ["name"]         = SmartsheetJsonHelpers.GetPropertyString(workspace, "name"),
        ["access_level"] = SmartsheetJsonHelpers.GetPropertyString(workspace, "accessLevel"),
        ["permalink"]    = SmartsheetJsonHelpers.GetPropertyString(workspace, "permalink")
    };

    /// <summary>Converts a named Smartsheet element (with the given object-id column name) to a row.</summary>
    internal static JsonObject MapNamedElement(JsonNode? element, string idColumnName) => new JsonObject {
        [idColumnName]   = SmartsheetJsonHelpers.GetPropertyLong(element, "id"),
        ["name"]         = SmartsheetJsonHelpers.GetPropertyString(element, "name"),
        ["access_level"] = SmartsheetJsonHelpers.GetPropertyString(element, "accessLevel"),
        ["permalink"]    = SmartsheetJsonHelpers.GetPropertyString(element, "permalink"),
        ["created_at"]   = SmartsheetJsonHelpers.GetPropertyUtcDate(element, "createdAt"),
        ["modified_at"]  = SmartsheetJsonHelpers.GetPropertyUtcDate(element, "modifiedAt")
    };

    /// <summary>Converts a Smartsheet user to a row.</summary>
    internal static JsonObject MapUser(JsonNode? user) => new JsonObject {
        ["user_id"]               = SmartsheetJsonHelpers.GetPropertyLong(user, "id"),
        ["email"]                 = SmartsheetJsonHelpers.GetPropertyString(user, "email"),
        ["name"]                  = SmartsheetJsonHelpers.GetPropertyString(user, "name") ?? GetUserDisplayName(user),
        ["first_name"]            = SmartsheetJsonHelpers.GetPropertyString(user, "firstName"),
        ["last_name"]             = SmartsheetJsonHelpers.GetPropertyString(user, "lastName"),
        ["admin"]                 = SmartsheetJsonHelpers.GetPropertyBool(user, "admin"),
        ["group_admin"]           = SmartsheetJsonHelpers.GetPropertyBool(user, "groupAdmin"),
        ["licensed_sheet_creator"] = SmartsheetJsonHelpers.GetPropertyBool(user, "licensedSheetCreator"),
        ["resource_viewer"]       = SmartsheetJsonHelpers.GetPropertyBool(user, "resourceViewer"),
        ["last_login"]            = SmartsheetJsonHelpers.GetPropertyUtcDate(user, "lastLogin"),
        ["status"]                = SmartsheetJsonHelpers.GetPropertyString(user, "status"),
        ["seat_type"]             = SmartsheetJsonHelpers.GetPropertyString(user, "seatType")
    };

    /// <summary>
    /// Used only when the user has no name property. In C#, joining a null string gives an empty
    /// string, so a missing first name with a last name present gives " Last", which trims to
    /// "Last". When both are missing, the single space trims to empty and null is returned.
    /// </summary>
    private static string? GetUserDisplayName(JsonNode? user) {
        string displayName = (SmartsheetJsonHelpers.GetPropertyString(user, "firstName") + " " + SmartsheetJsonHelpers.GetPropertyString(user, "lastName")).Trim();

        return displayName.Length == 0 ? null : displayName;
    }

    /// <summary>Converts a Smartsheet group to a row.</summary>
    internal static JsonObject MapGroup(JsonNode? group) => new JsonObject {
        ["group_id"]       = SmartsheetJsonHelpers.GetPropertyLong(group, "id"),
        ["name"]           = SmartsheetJsonHelpers.GetPropertyString(group, "name"),
        ["description"]    = SmartsheetJsonHelpers.GetPropertyString(group, "description"),
        ["owner_email"]    = SmartsheetJsonHelpers.GetPropertyString(group, "owner"),
        ["owner_user_id"]  = SmartsheetJsonHelpers.GetPropertyLong(group, "ownerId"),
        ["created_at"]     = SmartsheetJsonHelpers.GetPropertyUtcDate(group, "createdAt"),
        ["modified_at"]    = SmartsheetJsonHelpers.GetPropertyUtcDate(group, "modifiedAt")
    };

    /// <summary>Converts a Smartsheet contact to a row.</summary>
    internal static JsonObject MapContact(JsonNode? contact) => new JsonObject {
        ["contact_id"] = SmartsheetJsonHelpers.GetPropertyString(contact, "id"),
        ["name"]       = SmartsheetJsonHelpers.GetPropertyString(contact, "name"),
        ["email"]      = SmartsheetJsonHelpers.GetPropertyString(contact, "email")
    };

    /// <summary>Converts a Smartsheet webhook to a row.</summary>
    internal static JsonObject MapWebhook(JsonNode? webhook) {
        // Webhook events are joined with commas, not with the newlines used for column options. An
        // empty array becomes null.
        JsonArray events = SmartsheetJsonHelpers.GetPropertyArray(webhook, "events");

        return new JsonObject {
            ["webhook_id"]       = SmartsheetJsonHelpers.GetPropertyLong(webhook, "id"),
            ["name"]             = SmartsheetJsonHelpers.GetPropertyString(webhook, "name"),
            ["scope"]            = SmartsheetJsonHelpers.GetPropertyString(webhook, "scope"),
            ["scope_object_id"]  = SmartsheetJsonHelpers.GetPropertyLong(webhook, "scopeObjectId"),
            ["callback_url"]     = SmartsheetJsonHelpers.GetPropertyString(webhook, "callbackUrl"),
            ["events"]           = events.Count == 0 ? null : string.Join(",", events.Select(webhookEvent => SmartsheetJsonHelpers.GetValueText(webhookEvent))),
            ["enabled"]          = SmartsheetJsonHelpers.GetPropertyBool(webhook, "enabled"),
            ["status"]           = SmartsheetJsonHelpers.GetPropertyString(webhook, "status"),
            ["disabled_details"] = SmartsheetJsonHelpers.GetPropertyString(webhook, "disabledDetails"),
            ["version"]          = SmartsheetJsonHelpers.GetPropertyLong(webhook, "version"),
            ["created_at"]       = SmartsheetJsonHelpers.GetPropertyUtcDate(webhook, "createdAt"),
            ["modified_at"]      = SmartsheetJsonHelpers.GetPropertyUtcDate(webhook, "modifiedAt")
        };
    }

    /// <summary>Converts a Smartsheet favorite to a row.</summary>
    internal static JsonObject MapFavorite(JsonNode? favorite) => new JsonObject {
        ["type"]      = SmartsheetJsonHelpers.GetPropertyString(favorite, "type"),
        ["object_id"] = SmartsheetJsonHelpers.GetPropertyLong(favorite, "objectId")
    };

    /// <summary>Converts a Smartsheet template to a row.</summary>
    internal static JsonObject MapTemplate(JsonNode? template) => new JsonObject {
        ["template_id"]  = SmartsheetJsonHelpers.GetPropertyLong(template, "id"),
        ["name"]         = SmartsheetJsonHelpers.GetPropertyString(template, "name"),
        ["type"]         = SmartsheetJsonHelpers.GetPropertyString(template, "type"),
        ["description"]  = SmartsheetJsonHelpers.GetPropertyString(template, "description"),
        ["access_level"] = SmartsheetJsonHelpers.GetPropertyString(template, "accessLevel"),
        ["locale"]       = SmartsheetJsonHelpers.GetPropertyString(template, "locale")
    };

    #endregion Row conversion functions

    #region Insert helper functions

    /// <summary>
    /// Resolves the entity's fully qualified name to an object definition in the container
    /// metadata. It returns null when no definition is found or when its Tag is not an ObjectKind.
    /// A null result tells the caller that this provider has no special handling for the object.
    /// </summary>
    private SheetRequestContext CreateRequestContext(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters) {
        string fq                         = entityFields.GetFullQualifiedName(owner, executionOptions);
        DataContainerMetadata dc          = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);
        ObjectDefinition objectDefinition = dc.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fq);

        if (objectDefinition?.Tag is not ObjectKind dataContainerKind) {
            return null;
        }

        // The context bundles the provider, the caller's state, the resolved kind and definition,
        // the query and the parameters. The helpers below read parameters and send requests
        // through it.
        return new SheetRequestContext(this, owner, executionOptions, sqlExecutionStep, dataContainerKind, objectDefinition, queryObject, parameters);
    }

    /// <summary>Retrieves the id of the object created by Smartsheet, or raises an error when no id is present.</summary>
    private static long GetCreatedRowId(SheetRequestContext context, JsonNode? answer) {
        // The result may be a single object or an array. For an array only the first element is
        // read, for example the first of the columns added. An empty array is not unwrapped and is
        // passed on as it is.
        JsonNode? rowOrColumn = answer?["result"];

        if (rowOrColumn is JsonArray resultArray && resultArray.Count > 0) {
            rowOrColumn = resultArray[0];
        }

        long? id = SmartsheetJsonHelpers.GetPropertyLong(rowOrColumn, "id");

        if (id == null) {
            // The error text includes the whole answer, cut to 512 characters with an ellipsis, so
            // that the unexpected response can be inspected.
            throw new DraritixSystemException(context.Owner, context.ExecutionOptions, "itgensmk316", "Smartsheet created a row of '" + context.ObjectDefinition.CallSafeName + "' but answered no id: " + answer?.ToJsonString()
                                                                                                                                                                 .CutOutWithEllipsis(512),
                                               null,
                                               null,
                                               null,
                                               null, false, default, false, null, null, null, null, null, null, null, null, null);
        }

        // The throw above rules out null here, so the fallback of 0 only unwraps the nullable.
        return id ?? 0;
    }

    /// <summary>Converts a value to the Smartsheet JSON value node of the appropriate type.</summary>
    private static JsonNode? GetCellValueNode(SheetRequestContext context) {
        // The priority is number, then boolean, then date, then plain text. If parameters give
        // both value_number and value, the number is written and the text is ignored.
        if (context.GetDecimal("value_number") is decimal valueNumber) {
            return valueNumber;
        }

        if (context.GetBoolean("value_boolean") is bool valueBoolean) {
            return valueBoolean;
        }

        string? valueDate = context.GetString("value_date");

        if (valueDate != null) {
            // A date is parsed loosely and sent as yyyy-MM-dd, which drops any time part. Text
            // that does not parse as a date is sent unchanged, as a string.
            return DateTime.TryParse(valueDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime parsedDate)
                ? parsedDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
                : valueDate;
        }

        // When no value parameter is given at all, an empty string is sent rather than JSON null.
        return context.GetString("value") ?? string.Empty;
    }

    /// <summary>Changes the value of a single cell of a sheet.</summary>
    private static void UpdateCellValue(SheetRequestContext context, string sheetId, long rowId, long columnId, JsonNode? value) {
        // The rows endpoint takes an array even for one row. Here that array holds a single row
        // with a single cell, identified by row id and column id. The sheet id is URL-encoded
        // before it goes into the path.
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
        // Inserts have no query, so null is passed for the query object.
        SheetRequestContext context = CreateRequestContext(owner, executionOptions, sqlExecutionStep, entityFields, null, parameters);

        if (context == null) {
            // Objects whose definition carries no ObjectKind go through the generic insert of the
            // base class.
            return base.InsertReturningMessage(owner, executionOptions, sqlExecutionStep, entityFields, allowRetryOnConnectionLoss, parameters, identifiedBy, attachTo);
        }

        // Each case below either assigns both of these variables or throws. The cell case sets
        // them to null, because it creates no new object.
        JsonNode? answer;
        object rowId;

        switch (context.Kind) {
            // The body always carries exactly one column, marked primary and of type TEXT_NUMBER.
            // Its title is taken from primary_column_title, or is "Name" when that parameter is
            // missing. GetLocationPath puts the sheet under folder_id or workspace_id.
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
                // When no index is given, it defaults to the current column count, so the new
                // column is appended at the end. For example, a sheet with five columns at indexes
                // 0 to 4 gets index 5. This default costs an extra GET of the sheet's columns.
                JsonObject options = new JsonObject {
                    ["title"] = context.GetRequiredString("title"),
                    ["type"]  = context.GetString("type") ?? "TEXT_NUMBER",
                    ["index"] = context.GetLong("index") ?? CountSheetColumns(context, sheetId)
                };

                // The newline format from MapColumn is split again here, and a trailing carriage
                // return is removed from each line. For example, "A\r\nB" becomes the two options
                // "A" and "B".
                if (context.GetString("options") is string optionText) {
                    options["options"] = new JsonArray(optionText.Split('\n')
                                                                 .Select(option => (JsonNode)option.TrimEnd('\r'))
                                                                 .ToArray());
                }

                if (context.GetString("description") is string description) {
                    options["description"] = description;
                }

                // The columns endpoint also takes an array, here holding one column, and
                // GetCreatedRowId reads the id of its first element.
                answer = context.SendJson("POST", "/sheets/" + UrlEncode(sheetId) + "/columns", new JsonArray(options));
                rowId  = GetCreatedRowId(context, answer);

                break;
            }

            case ObjectKind.Row2: {
                // Addition of a new row to an existing sheet.
                string sheetId = context.GetRequiredString("sheet_id");
                // Only a to_top value of true places the row at the top. A null or false value
                // adds it at the bottom. The new row is sent without any cells.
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
                // Both ids are required. A missing one raises an error that names the parameter.
                long cellRowId = context.GetLong("row_id") ?? throw context.CreateException("fenladex_smk_column_required_par1", "row_id");
                long columnId  = context.GetLong("column_id") ?? throw context.CreateException("fenladex_smk_column_required_par1", "column_id");

                // A cell insert overwrites the value of an existing cell instead of creating an
                // object. That is why neither an id nor an answer is returned for it.
                UpdateCellValue(context, sheetId, cellRowId, columnId, GetCellValueNode(context));

                answer = null;
                rowId  = null;

                break;
            }

            // Workspaces are created at the top level, and no location parameters are read for
            // them.
            case ObjectKind.Workspace: {
                // Creation of a new workspace.
                answer = context.SendJson("POST", "/workspaces", new JsonObject { ["name"] = context.GetRequiredString("name") });
                rowId  = GetCreatedRowId(context, answer);

                break;
            }

            // parent_folder_id takes precedence over workspace_id. If neither is given, a
            // location-required error is raised. This case reads parent_folder_id, while
            // GetLocationPath reads folder_id.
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

            default: {
                // Kinds that have mappings but no create call here, such as users, groups or
                // webhooks, are rejected with the object's name.
                throw context.CreateException("fenladex_smk_insert_not_supported_par1", context.ObjectDefinition.CallSafeName);
            }
        }

        // Every path that reaches this point reports success with a count of 1, because failures
        // leave by exception. For a cell update the id and the JSON text are null.
        return (
                   ActionResultStatus.Successful,
                   new InsertResponse(rowId,
                                      1,
                                      answer?.ToJsonString())
               );
    }

    /// <summary>Determines the Smartsheet URL of the target of an insert: a workspace or a folder.</summary>
    private static string GetLocationPath(SheetRequestContext context, string path) {
        // folder_id is checked before workspace_id, so a folder wins when both are given. For
        // example, folder_id 42 and the path "sheets" give "/folders/42/sheets".
        if (context.GetLong("folder_id") is long folderId) {
            return "/folders/" + folderId.ToString(CultureInfo.InvariantCulture) + "/" + path;
        }

        if (context.GetLong("workspace_id") is long workspaceId) {
            return "/workspaces/" + workspaceId.ToString(CultureInfo.InvariantCulture) + "/" + path;
        }

        // Raised when neither a folder nor a workspace is given, because the created object would
        // have no place to live.
        throw context.CreateException("fenladex_smk_location_required");
    }

    /// <summary>Determines the index of a new column: at the end of the columns of the sheet.</summary>
    private long CountSheetColumns(SheetRequestContext context, string sheetId) =>
        SmartsheetJsonHelpers.GetPropertyArray(SendJsonRequest(context.Owner,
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
