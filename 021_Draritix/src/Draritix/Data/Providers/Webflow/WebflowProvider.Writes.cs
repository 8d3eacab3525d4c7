/*
 * Sends the inserts, updates and deletes for Webflow objects to the Webflow REST endpoints, and
 * supplies the record count and filter split for those objects. An object belongs to this path
 * when its definition's Tag is an EndpointKind or a RequestOptions; every other object falls back
 * to the base provider. Each write first calls CreateRequestContext, whose RequestContext carries
 * that Tag as State and answers all value, key and site lookups. Collection items (State is
 * RequestOptions) go through ResolveCollectionId, then BuildFieldData and ApplyStatusFlags, before
 * a single JSON request. Other endpoint kinds build their request body inline, one switch case
 * each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

using ArgumentAccess;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Webflow;

public partial class WebflowProvider
    : JsonProviderFromHttpWithOAuthBase
{
    /// <summary>
    /// Retrieves the number of records during execution.
    /// The count prescribed by the server (pagination.total) is used.
    /// </summary>
    /// <param name="owner">Session object.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="answer">The answer to inspect.</param>
    /// <returns>The count prescribed by the server; null when absent.</returns>
    protected override long? GetCountFromAnswer(GlobalState owner, ExecutionOptions executionOptions, string answer)
    {
        // The null-conditional index means an answer that parses to null gives a null pagination,
        // and GetInt64 then receives null.
        JsonNode? pagination = JsonHelper.Parse(answer)?["pagination"];
        long? total = JsonHelper.GetInt64(pagination, "total");

        // Only non-negative totals count: a total of 0 is returned as 0, while -1 or a missing
        // total both become null.
        return total is >= 0L
            ? total
            : (long?)null;
    }

    /// <summary>
    /// Gets the server side filters. For the objects handled by this provider the filters are
    /// collected on a single service URL. Other objects use the standard filter handling.
    /// </summary>
    /// <param name="owner">Session object.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">The current SQL execution step.</param>
    /// <param name="dataObject">Data object.</param>
    /// <param name="requestedObject">The requested object.</param>
    /// <param name="objectDefinition">Object definition to determine filtering capabilities.</param>
    /// <param name="fields">Column names selected.</param>
    /// <param name="queryObject">WHERE filter groups.</param>
    /// <param name="parameters">SQL parameters.</param>
    /// <param name="baseServiceUrl">Base OData service URL.</param>
    /// <param name="clientSideFilters">Out: what should be executed client side.</param>
    /// <param name="serviceUrls">Out: array of service URLs.</param>
    protected override void GetServerSideFilters(GlobalState                            owner,
                                                 ExecutionOptions                       executionOptions,
                                                 SqlExecutionStep?                      sqlExecutionStep,
                                                 string                                 dataObject,
                                                 string                                 requestedObject,
                                                 ODataObjectDefinition                  objectDefinition,
                                                 JsonDatabaseColumnDefinitionCollection fields,
                                                 QueryObject                            queryObject,
                                                 ParameterList?                         parameters,
                                                 string                                 baseServiceUrl,
                                                 out Dictionary<string, List<SimpleFilter>>? clientSideFilters,
                                                 out string[] serviceUrls)
    {
        // Webflow objects keep all their filters on one URL; any other Tag is handled by the base
        // implementation in the else branch.
        if (objectDefinition.Tag is EndpointKind or RequestOptions)
        {
            // Both checks are needed: FilterGroups must be non-null before the foreach below, and
            // HasAnyFilter decides whether a dictionary is created at all.
            if (queryObject is { FilterGroups: not null } and { HasAnyFilter: true })
            {
                // FilterCount only presizes the dictionary; it does not limit how many entries the
                // recursive walk may add.
                clientSideFilters = new Dictionary<string, List<SimpleFilter>>(queryObject.FilterCount);

                // Groups are walked only when every filter is ANDed; with any OR the dictionary is
                // returned empty.
                if (queryObject is { AreAllFiltersAnd: true })
                {
                    foreach (FilterGroup filterGroup in queryObject.FilterGroups)
                    {
                        GetServerSideFiltersRecursive(owner, executionOptions, filterGroup, fields, dataObject, clientSideFilters);
                    }
                }
            }
            else
            {
                // No filters at all gives a null dictionary rather than an empty one.
                clientSideFilters = null;
            }

            // Filters never split the request into several URLs here, so the base URL is the only
            // entry.
            serviceUrls = [baseServiceUrl];
        }
        else
        {
            base.GetServerSideFilters(owner, executionOptions, sqlExecutionStep, dataObject, requestedObject, objectDefinition, fields, queryObject, parameters, baseServiceUrl, out clientSideFilters, out serviceUrls);
        }
    }

    /// <summary>
    /// The literal of the filter with the given comparison operator on the given column; null when not filtered.
    /// </summary>
    internal static string? FindFilterValue(GlobalState owner, ExecutionOptions executionOptions, QueryObject? queryObject, string columnName, CompareOperator compareOperator)
    {
        // A query with no filters, or with any OR, yields null, because a single literal cannot
        // stand for an OR condition.
        if (queryObject is not { HasAnyFilter: true } or { AreAllFiltersAnd: false })
        {
            return null;
        }

        // The first filter that matches both the operator and the column wins; later duplicates,
        // such as a second "id = ..." filter, are ignored.
        foreach (SimpleFilter simpleFilter in queryObject.GetAllFilters())
        {
            if (simpleFilter.CompareOperator == compareOperator)
            {
                // Column names compare case-insensitively, so "Site_Id" matches "site_id"; a
                // filter with no Field never matches.
                if (string.Equals(simpleFilter.Field?.Name, columnName, StringComparison.OrdinalIgnoreCase))
                {
                    return DataBasicUtility.ConvertToString(owner, executionOptions, simpleFilter.Value);
                }
            }
        }

        return null;
    }

    private RequestContext? CreateRequestContext(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, EntityFieldCollection entityFields, QueryObject? queryObject, ParameterList? parameters, string? partitionCodeOverride)
    {
        // The fully qualified name is the key used to look the object up in the container metadata
        // on the next lines.
        string requestedName       = entityFields.GetFullQualifiedName(owner, executionOptions);
        DataContainerMetadata metadataContainer = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);
        ObjectDefinition? objectDefinition = metadataContainer.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, requestedName);

        // A missing definition, or a Tag of any other type, returns null; each write method treats
        // null as the signal to defer to the base provider.
        if (objectDefinition?.Tag is not (EndpointKind or RequestOptions))
        {
            return null;
        }

        // The Tag is passed as the context's State, which the write methods later pattern-match to
        // choose their endpoint.
        return new RequestContext(this, owner, executionOptions, sqlExecutionStep, objectDefinition.Tag, objectDefinition, queryObject, parameters, partitionCodeOverride);
    }

    /// <summary>
    /// The id of the collection on the site of the request.
    /// </summary>
    private static string ResolveCollectionId(RequestContext mutation, RequestOptions collection)
    {
        // The collection's Headers map a site id to that collection's id on the site, so the same
        // collection definition can serve several sites.
        string siteId = mutation.GetSiteId();

        if (!collection.Headers.TryGetValue(siteId, out string? collectionId))
        {
            // A collection that has no entry for the request's site raises a validation error
            // naming both the collection and the site.
            throw mutation.CreateValidationException("fenladex_wfl_collection_not_on_site_par2", collection.Name, siteId);
        }

        return collectionId;
    }

    /// <summary>
    /// The item field data of the supplied columns mapped to the Webflow field slugs of the
    /// collection. A column set to NULL clears the field.
    /// </summary>
    private static JsonObject BuildFieldData(RequestContext mutation, RequestOptions collection)
    {
        JsonObject fieldData = new();

        // Walks the collection's fields rather than the supplied values, so each slug is written
        // at most once.
        foreach (CollectionField field in collection.Items)
        {
            bool hasColumn        = mutation.HasValue(field.ColumnName);
            // Image and File fields also accept a companion "<column>_alt" value, so supplying
            // only the alt text still produces an entry for the field.
            bool hasAltTextColumn = (field.FieldType == "Image" || field.FieldType == "File") && mutation.HasValue(field.ColumnName + "_alt");

            // Fields the statement does not mention are left out of fieldData, which lets the
            // server keep their current values.
            if (!hasColumn && !hasAltTextColumn)
            {
                continue;
            }

            // The editability check runs only for fields that were actually supplied, so read-only
            // fields do no harm while untouched.
            if (!field.IsEditable)
            {
                throw mutation.CreateValidationException("fenladex_wfl_column_not_changeable_par1", field.ColumnName);
            }

            // A SQL NULL arrives as a null literal and is written as JSON null in the typed cases
            // below, which clears the field.
            string? literal = mutation.GetString(field.ColumnName);

            switch (field.FieldType)
            {
                case "Number":
                    if (literal is null)
                    {
                        fieldData[field.Slug] = null;
                        break;
                    }

                    // Parsing uses the invariant culture with Float style, so "1.5" and "1e3"
                    // parse but "1,5" is rejected.
                    if (!decimal.TryParse(literal, global::System.Globalization.NumberStyles.Float, global::System.Globalization.CultureInfo.InvariantCulture, out decimal number))
                    {
                        throw mutation.CreateValidationException("fenladex_wfl_column_not_a_number_par1", field.ColumnName);
                    }

                    // Whole-number fields reject any fraction: "3.0" passes because Truncate(3.0)
                    // equals 3.0, while "3.5" fails.
                    if (field.IsInteger && number != decimal.Truncate(number))
                    {
                        throw mutation.CreateValidationException("fenladex_wfl_column_whole_numbers_only_par2", field.ColumnName, literal);
                    }

                    // With Decimals = 1, "12.5" passes, but "12.55" fails because decimal.Round
                    // (round-half-to-even) gives 12.6, which differs from 12.55.
                    if (field.Decimals is { } decimals && number != decimal.Round(number, decimals))
                    {
                        throw mutation.CreateValidationException("fenladex_wfl_column_too_many_decimals_par3", field.ColumnName, literal, decimals.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
                    }

                    // Negatives are checked last, so a value such as "-1.5" on a non-negative
                    // integer field reports the whole-number error first.
                    if (!field.AllowNegative && number < 0)
                    {
                        throw mutation.CreateValidationException("fenladex_wfl_column_negative_not_allowed_par2", field.ColumnName, literal);
                    }

                    fieldData[field.Slug] = number;
                    break;
                case "Switch":
                    // A null literal clears the switch; a value that converts to no boolean
                    // becomes false through GetValueOrDefault.
                    fieldData[field.Slug] = literal is null
                        ? null
                        : JsonValue.Create(DataUtility.ConvertToBoolean(mutation.GlobalData, mutation.ExecutionOptions, mutation.GetValue(field.ColumnName)).GetValueOrDefault());
                    break;
                case "DateTime":
                {
                    DateTime? value = DataUtility.ConvertToDateTime(mutation.GlobalData, mutation.ExecutionOptions, mutation.GetValue(field.ColumnName));

                    // Local times are shifted to UTC, while Unspecified and Utc values keep their
                    // clock time and are only relabelled as UTC.
                    fieldData[field.Slug] = value is null
                        ? null
                        : JsonHelper.FormatDateTime(value.Value.Kind == DateTimeKind.Local ? value.Value.ToUniversalTime() : DateTime.SpecifyKind(value.Value, DateTimeKind.Utc));
                    break;
                }
                case "Image":
                case "File":
                {
                    // The field becomes an object with url and alt, where either may be null; JSON
                    // null is written only when neither the url nor the alt column was given.
                    fieldData[field.Slug] = literal is not null || hasAltTextColumn
                        ? new JsonObject
                          {
                              ["url"] = literal,
                              ["alt"] = mutation.GetString(field.ColumnName + "_alt")
                          }
                        : null;
                    break;
                }
                case "MultiReference":
                    // This case always writes a JSON array, built from the items that SplitList
                    // returns for the literal, and never JSON null.
                    fieldData[field.Slug] = new JsonArray([.. JsonHelper.SplitList(literal)
                                                                     .Select(item => JsonValue.Create(item))]);
                    break;
                case "MultiImage":
                case "ExtFileRef":
                    // The literal must be JSON text that is written as-is; text that parses to
                    // null raises a not-JSON validation error.
                    fieldData[field.Slug] = literal is null
                        ? null
                        : JsonHelper.Parse(literal) ?? throw mutation.CreateValidationException("fenladex_wfl_column_not_json_par1", field.ColumnName);
                    break;
                default:
                    // Every other field type is sent as the plain string literal, or as JSON null.
                    fieldData[field.Slug] = literal;
                    break;
            }
        }

        // derived columns can not be changed
        foreach (Parameter parameter in mutation.Values ?? Enumerable.Empty<Parameter>())
        {
            // This check runs after all fields are built, so a field error is reported before a
            // rejected "_label" or "_file_id" column.
            if (parameter.Name.EndsWith("_label", StringComparison.OrdinalIgnoreCase)
             || parameter.Name.EndsWith("_file_id", StringComparison.OrdinalIgnoreCase))
            {
                throw mutation.CreateValidationException("fenladex_wfl_column_not_changeable_par1", parameter.Name);
            }
        }

        return fieldData;
    }

    /// <summary>
    /// The draft and archived switches of an item. A column set to NULL leaves the switch as it is.
    /// </summary>
    private static void ApplyStatusFlags(RequestContext mutation, JsonObject body)
    {
        // Each column maps to its JSON property; a column supplied with NULL is skipped, so the
        // server keeps that flag unchanged.
        foreach ((string columnName, string jsonName) in new[] { ("is_draft", "isDraft"), ("is_archived", "isArchived") })
        {
            if (mutation.HasValue(columnName) && mutation.GetValue(columnName) is not null)
            {
                // A non-null value that cannot be converted is sent as false.
                body[jsonName] = DataUtility.ConvertToBoolean(mutation.GlobalData, mutation.ExecutionOptions, mutation.GetValue(columnName)).GetValueOrDefault();
            }
        }
    }

    /// <summary>
    /// Insert returning message.
    /// Issues a POST to the write endpoint and returns the id the answer assigned to the new object.
    /// </summary>
    /// <param name="owner">Session object.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">The current SQL execution step.</param>
    /// <param name="entityFields">Column names supplied.</param>
    /// <param name="allowRetryOnConnectionLoss">Indicates if before failure all information is available for a retry.</param>
    /// <param name="parameters">The parameters.</param>
    /// <param name="identifiedBy">Used to support POSTing arrays where each array item should get a separate INSERT.</param>
    /// <param name="attachTo">For association the parameters to attach.</param>
    protected override (ActionResultStatus, InsertResponse?) InsertReturningMessage(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, bool allowRetryOnConnectionLoss, ParameterList? parameters, object? identifiedBy, object? attachTo)
    {
        // An insert has no WHERE clause or partition, so both are passed as null.
        RequestContext? mutation = CreateRequestContext(owner, executionOptions, sqlExecutionStep, entityFields, null, parameters, null);

        if (mutation == null)
        {
            return base.InsertReturningMessage(owner, executionOptions, sqlExecutionStep, entityFields, allowRetryOnConnectionLoss, parameters, identifiedBy, attachTo);
        }

        // the created object is the resource addressed by the answer's id
        JsonNode? answer;
        object?   id;

        // Collection items are the only insert with an explicit check that the answer carried an
        // id.
        if (mutation.State is RequestOptions collection)
        {
            string collectionId = ResolveCollectionId(mutation, collection);
            JsonObject body = new()
            {
                ["fieldData"] = BuildFieldData(mutation, collection)
            };

            ApplyStatusFlags(mutation, body);

            if (collection.Authenticated)
            {
                // Authenticated collections post a single item to the live endpoint, with a single
                // cmsLocaleId.
                string? localeId = mutation.GetString("cms_locale_id");

                if (localeId != null)
                {
                    body["cmsLocaleId"] = localeId;
                }

                answer = mutation.SendJsonRequest("POST", "/collections/" + EscapeSegment(collectionId) + "/items/live", body);
                id     = JsonHelper.Get(answer, "id");
            }
            else
            {
                // Other collections go through the bulk insert endpoint, which takes an items
                // array and a list of locale ids.
                string? localeId = mutation.GetString("cms_locale_id");

                if (localeId != null)
                {
                    body["cmsLocaleIds"] = new JsonArray([localeId]);
                }

                answer = mutation.SendJsonRequest("POST", "/collections/" + EscapeSegment(collectionId) + "/items/insert", new JsonObject
                {
                    ["items"] = new JsonArray([body])
                });

                // The id is taken from the first element of the answer's items array, and from a
                // top-level id when that array yields none.
                id = JsonHelper.Get(JsonHelper.GetArray(answer, "items").FirstOrDefault(), "id")
                  ?? JsonHelper.Get(answer, "id");
            }

            if (id == null)
            {
                // The answer is included in the message, cut to 512 characters, because the item
                // already exists on the server even though its id is unknown.
                throw new DraritixSystemException(owner, executionOptions, "itgenwfl323", "Webflow created the item but answered no id: " + JsonHelper.GetAsString(answer)?.CutOutWithEllipsis(512), null, null, null, null, false, null, false, null, null, null, null, null, null, null, null, null);
            }
        }
        else
        {
            // Asset and Form_Submission have no case here and so fall to the default error.
            switch ((EndpointKind)mutation.State)
            {
                case EndpointKind.Collection:
                {
                    // display_name and singular_name are mandatory; slug is sent only when
                    // supplied, otherwise the property is omitted.
                    JsonObject body = new()
                    {
                        ["displayName"] = mutation.GetRequiredString("display_name"),
                        ["singularName"] = mutation.GetRequiredString("singular_name")
                    };

                    if (mutation.GetString("slug") is { } slug)
                    {
                        body["slug"] = slug;
                    }

                    answer = mutation.SendJsonRequest("POST", "/sites/" + EscapeSegment(mutation.GetSiteId()) + "/collections", body);
                    id = JsonHelper.Get(answer, "id");
                    break;
                }
                case EndpointKind.Collection_Field:
                {
                    JsonObject body = new()
                    {
                        ["type"] = mutation.GetRequiredString("type"),
                        ["displayName"] = mutation.GetRequiredString("display_name")
                    };

                    if (mutation.GetString("slug") is { } slug)
                    {
                        body["slug"] = slug;
                    }

                    if (mutation.GetString("help_text") is { } helpText)
                    {
                        body["helpText"] = helpText;
                    }

                    if (mutation.HasValue("is_required") && mutation.GetValue("is_required") is not null)
                    {
                        body["isRequired"] = DataUtility.ConvertToBoolean(owner, executionOptions, mutation.GetValue("is_required")).GetValueOrDefault();
                    }

                    // Field metadata is put together from the optional validations JSON and the
                    // referenced collection id.
                    JsonObject metadata = new();

                    if (mutation.GetString("validations_json") is { } validationsJson)
                    {
                        // validations_json must be a JSON object; an array or other value also
                        // raises the not-JSON error.
                        JsonObject validations = JsonHelper.Parse(validationsJson) as JsonObject
                                              ?? throw mutation.CreateValidationException("fenladex_wfl_column_not_json_par1", "validations_json");

                        // The keys are copied with ToList first, because the loop removes entries
                        // from the object it reads.
                        foreach (string key in validations.Select(k => k.Key).ToList())
                        {
                            JsonNode? value = validations[key];
                            // Each node is detached before it is re-added, because a
                            // System.Text.Json node can belong to only one parent.
                            validations.Remove(key);
                            metadata[key] = value;
                        }
                    }

                    if (mutation.GetString("referenced_collection_id") is { } referencedCollectionId)
                    {
                        // Assigned after the validations are merged, so this value replaces any
                        // collectionId key that came from validations_json.
                        metadata["collectionId"] = referencedCollectionId;
                    }

                    // Metadata is sent only when it has at least one key; a field with neither
                    // input gets no metadata property.
                    if (metadata.Count > 0)
                    {
                        body["metadata"] = metadata;
                    }

                    // The target collection comes from the required collection_id column, not from
                    // the site.
                    answer = mutation.SendJsonRequest("POST", "/collections/" + EscapeSegment(mutation.GetRequiredString("collection_id")) + "/fields", body);
                    id = JsonHelper.Get(answer, "id");
                    break;
                }
                case EndpointKind.Site_Webhook:
                {
                    JsonObject body = new()
                    {
                        ["triggerType"] = mutation.GetRequiredString("trigger_type"),
                        ["url"] = mutation.GetRequiredString("url")
                    };

                    if (mutation.GetString("filter_name") is { } filterName)
                    {
                        // The optional filter is wrapped as an object with a single name property.
                        body["filter"] = new JsonObject
                        {
                            ["name"] = filterName
                        };
                    }

                    answer = mutation.SendJsonRequest("POST", "/sites/" + EscapeSegment(mutation.GetSiteId()) + "/webhooks", body);
                    id = JsonHelper.Get(answer, "id");
                    break;
                }
                case EndpointKind.AssetFolder:
                {
                    JsonObject body = new()
                    {
                        ["displayName"] = mutation.GetRequiredString("display_name")
                    };

                    if (mutation.GetString("parent_folder") is { } parentFolder)
                    {
                        body["parentFolder"] = parentFolder;
                    }

                    // A folder is created under the request's site; parentFolder is added only
                    // when a parent is given.
                    answer = mutation.SendJsonRequest("POST", "/sites/" + EscapeSegment(mutation.GetSiteId()) + "/asset_folders", body);
                    id = JsonHelper.Get(answer, "id");
                    break;
                }
                default:
                    throw mutation.CreateValidationException("fenladex_wfl_insert_not_supported_par1", mutation.ObjectDefinition.CallSafeName);
            }
        }

        // An insert always reports one affected row, along with the new id and the raw answer
        // text.
        return (ActionResultStatus.Successful, new InsertResponse(id, 1L, JsonHelper.GetAsString(answer)));
    }

    /// <summary>
    /// Update returning message.
    /// Issues a PATCH to the &lt;id&gt; to the write endpoint.
    /// </summary>
    /// <param name="owner">Session object.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="entityFields">Columns to update.</param>
    /// <param name="queryObject">Execution context.</param>
    /// <param name="parameters">Placeholder values.</param>
    /// <param name="sqlExecutionStep">The current SQL execution step.</param>
    /// <param name="partition">If any, the prefix of one of the objects in objectNames which is to be instantiated.</param>
    protected override (ActionResultStatus, long) UpdateReturningMessage(GlobalState owner, ExecutionOptions executionOptions, EntityFieldCollection entityFields, QueryObject? queryObject, ParameterList? parameters, SqlExecutionStep? sqlExecutionStep, string? partition)
    {
        // Updates pass the WHERE clause and partition into the context, which is where the key
        // values are read from.
        RequestContext? mutation = CreateRequestContext(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, partition);

        if (mutation == null)
        {
            return base.UpdateReturningMessage(owner, executionOptions, entityFields, queryObject, parameters, sqlExecutionStep, partition);
        }

        if (mutation.State is RequestOptions collection)
        {
            string collectionId = ResolveCollectionId(mutation, collection);

            // key and audit columns can not be changed
            if (mutation.HasValue("id")         || mutation.HasValue("cms_locale_id")
             || mutation.HasValue("site_id")    || mutation.HasValue("collection_id")
             || mutation.HasValue("created_on") || mutation.HasValue("last_updated")
             || mutation.HasValue("last_published"))
            {
                // First(mutation.HasValue) reports the first offending column in the listed order;
                // for example, setting both site_id and id reports id.
                throw mutation.CreateValidationException("fenladex_wfl_column_not_changeable_par1", new[] { "id", "cms_locale_id", "site_id", "collection_id", "created_on", "last_updated", "last_published" }.First(mutation.HasValue));
            }

            // The item is identified by the id key value, which is required, and not by a SET
            // column.
            JsonObject body = new()
            {
                ["id"] = mutation.GetRequiredKeyValue("id")
            };

            string? localeId = mutation.GetKeyValue("cms_locale_id");

            if (localeId != null)
            {
                body["cmsLocaleId"] = localeId;
            }

            // A statement that only changes is_draft or is_archived yields an empty fieldData,
            // which is then left out of the body.
            JsonObject fieldData = BuildFieldData(mutation, collection);

            if (fieldData.Count > 0)
            {
                body["fieldData"] = fieldData;
            }

            ApplyStatusFlags(mutation, body);

            // Concatenating null adds nothing, so authenticated collections target
            // ".../items/live" and all others ".../items".
            mutation.SendJsonRequest("PATCH", "/collections/" + EscapeSegment(collectionId) + "/items" + (collection.Authenticated ? "/live" : null), new JsonObject
            {
                ["items"] = new JsonArray([body])
            });
        }
        else if ((EndpointKind)mutation.State == EndpointKind.Asset)
        {
            // Only these three asset columns may be set in an update.
            mutation.EnsureChangeable("display_name", "alt_text", "folder_id");

            JsonObject body = new();

            if (mutation.HasValue("display_name"))
            {
                // GetRequiredString is used here, while alt_text below uses GetString, which
                // allows a null value.
                body["displayName"] = mutation.GetRequiredString("display_name");
            }

            if (mutation.HasValue("alt_text"))
            {
                body["altText"] = mutation.GetString("alt_text");
            }

            // a 'folder_id' of NULL moves the asset to the root
            if (mutation.HasValue("folder_id"))
            {
                body["parentFolder"] = mutation.GetString("folder_id");
            }

            mutation.SendJsonRequest("PATCH", "/assets/" + EscapeSegment(mutation.GetRequiredKeyValue("id")), body);
        }
        else
        {
            // Only collection items and assets support updates; every other endpoint kind raises
            // this error.
            throw mutation.CreateValidationException("fenladex_wfl_update_not_supported_par1", mutation.ObjectDefinition.CallSafeName);
        }

        // An update always reports one affected row; the answer to the request is not inspected.
        return (ActionResultStatus.Successful, 1L);
    }

    /// <summary>
    /// Delete returning message.
    /// Issues a DELETE to the &lt;id&gt; to the write endpoint.
    /// </summary>
    /// <param name="owner">Session object.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">The current SQL execution step.</param>
    /// <param name="entityFields">Columns supplied.</param>
    /// <param name="queryObject">Execution context.</param>
    /// <param name="allowRetryOnConnectionLoss">See Insert.</param>
    /// <param name="partitionCode">See Insert.</param>
    protected override (ActionResultStatus, long) DeleteReturningMessage(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject? queryObject, bool allowRetryOnConnectionLoss, string? partitionCode)
    {
        // Deletes have no SQL parameters, so null is passed for them.
        RequestContext? mutation = CreateRequestContext(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, null, partitionCode);

        if (mutation == null)
        {
            return base.DeleteReturningMessage(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, allowRetryOnConnectionLoss, partitionCode);
        }

        if (mutation.State is RequestOptions collection)
        {
            string collectionId = ResolveCollectionId(mutation, collection);

            // The item to delete is named by its id key value, inside an items array, in the same
            // shape as the update.
            JsonObject body = new()
            {
                ["id"] = mutation.GetRequiredKeyValue("id")
            };

            // the optional locale scope of the deletion
            string? localeId = mutation.GetKeyValue("cms_locale_id");

            if (localeId != null)
            {
                // A locale id limits the deletion to that locale; without one the body carries
                // only the id.
                body["cmsLocaleIds"] = new JsonArray([localeId]);
            }

            mutation.SendJsonRequest("DELETE", "/collections/" + EscapeSegment(collectionId) + "/items" + (collection.Authenticated ? "/live" : null), new JsonObject
            {
                ["items"] = new JsonArray([body])
            });
        }
        else
        {
            switch ((EndpointKind)mutation.State)
            {
                case EndpointKind.Collection:
                    mutation.SendJsonRequest("DELETE", "/collections/" + EscapeSegment(mutation.GetRequiredKeyValue("id")), null);
                    break;
                case EndpointKind.Collection_Field:
                    // A field is addressed within its collection, so both the collection_id and
                    // field_id keys are required.
                    mutation.SendJsonRequest("DELETE", "/collections/" + EscapeSegment(mutation.GetRequiredKeyValue("collection_id")) + "/fields/" + EscapeSegment(mutation.GetRequiredKeyValue("field_id")), null);
                    break;
                case EndpointKind.Site_Webhook:
                    mutation.SendJsonRequest("DELETE", "/webhooks/" + EscapeSegment(mutation.GetRequiredKeyValue("id")), null);
                    break;
                case EndpointKind.Asset:
                    mutation.SendJsonRequest("DELETE", "/assets/" + EscapeSegment(mutation.GetRequiredKeyValue("id")), null);
                    break;
                case EndpointKind.Form_Submission:
                    // Form submissions are addressed under the request's site, so a site id is
                    // needed as well as the submission id.
                    mutation.SendJsonRequest("DELETE", "/sites/" + EscapeSegment(mutation.GetSiteId()) + "/form_submissions/" + EscapeSegment(mutation.GetRequiredKeyValue("id")), null);
                    break;
                default:
                    throw mutation.CreateValidationException("fenladex_wfl_delete_not_supported_par1", mutation.ObjectDefinition.CallSafeName);
            }
        }

        // A delete always reports one affected row once the request has been sent.
        return (ActionResultStatus.Successful, 1L);
    }
}
