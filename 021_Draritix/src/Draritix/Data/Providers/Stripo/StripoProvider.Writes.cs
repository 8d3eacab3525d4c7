/*
 * Carries out insert, update and delete statements against the Stripo API for emails, templates,
 * their folders and SRT transformers, and turns API views of emails, templates and asynchronous
 * operations into row objects. Each write override first builds a request context from the
 * entity's object definition; when no definition is found or its tag is not a TableKind, the call
 * goes to the base provider instead. Changes to name, title and preheader go through a PATCH whose
 * answer holds an operation id, which WaitForOperation polls until it completes, fails or runs out
 * of time, after which ThrowIfRowFailed checks the single row. Changing html or css reads the
 * current resource and posts a full save body, and an SRT update is a delete followed by a new
 * post.
 */
using System.Diagnostics;
using System.Globalization;

using System.Text.Json;
using System.Text.Json.Nodes;

using App.Discretion;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Stripo
{
    /// <summary>
    /// Provider implementation for using Stripo API.
    /// </summary>
    public partial class StripoProvider : JsonProviderFromHttpBase, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider, IFileManagementWebAddressProvider
    {
        /// <summary>
        /// Maps an email or template view from the API, with camelCase property names, onto a row
        /// object with snake_case column names. isEmail chooses the id key and adds the preheader
        /// and five utm columns, which templates do not get. For example, a view with templateId 42
        /// and isEmail false gives template_id 42 and no email_id, preheader or utm keys.
        /// </summary>
        internal static JsonObject
            BuildEntityPayload(
            JsonNode
                referenceView, bool
                isEmail
            )
        {
            var result = new JsonObject
            {
                [isEmail ? "email_id" : "template_id"] = JsonHelpers.GetLongProperty(referenceView,
                                                                isEmail
                                                                    ? "emailId"
                                                                    : "templateId"),
                ["name"] = JsonHelpers.GetPropertyString(referenceView, "name"),
                ["title"] = JsonHelpers.GetPropertyString(referenceView, "title"),
                ["folder_id"] = JsonHelpers.GetLongProperty(referenceView, "folderId"),
                ["language"] = JsonHelpers.GetPropertyString(referenceView, "language"),
                ["has_amp"] = JsonHelpers.GetBoolProperty(referenceView, "hasAmp"),
                ["editor_url"] = JsonHelpers.GetPropertyString(referenceView, "editorUrl"),
                ["preview_url"] = JsonHelpers.GetPropertyString(referenceView, "previewUrl"),
                ["preview_image"] = JsonHelpers.GetPropertyString(referenceView, "previewImage"),
                ["created_time"] = JsonHelpers.GetDateProperty(referenceView, "createdTime"),
                ["updated_time"] = JsonHelpers.GetDateProperty(referenceView, "updatedTime")
            };

            // The preheader is html-decoded.
            if (isEmail)
            {
                var preheader = JsonHelpers.GetPropertyString(referenceView, "preheader");
                // A missing preheader stays null rather than becoming empty. For example,
                // "10&amp;more" is stored as "10&more".
                result["preheader"] = preheader == null ? null : System.Net.WebUtility.HtmlDecode(preheader);
                // The utm values are copied as plain text, without the html decoding applied to
                // the preheader.
                result["utm_source"] = JsonHelpers.GetPropertyString(referenceView, "utmSource");
                result["utm_medium"] = JsonHelpers.GetPropertyString(referenceView, "utmMedium");
                result["utm_campaign"] = JsonHelpers.GetPropertyString(referenceView, "utmCampaign");
                result["utm_content"] = JsonHelpers.GetPropertyString(referenceView, "utmContent");
                result["utm_term"] = JsonHelpers.GetPropertyString(referenceView, "utmTerm");
            }

            return result;
        }

        // Retrieves the number in the second-to-last segment of the supplied text, split on '.', '/', ',' and ':',
        // unless it equals the supplied number. Absent when no such number can be found.
        private static System.Nullable<long> ParseTrailingIdIfEqual(System.String? address,
                                              System.Nullable<long> designAddress)
        {
            // Null input gives null, so a missing address is handled like one without a usable
            // number.
            if (address == null)
            {
                return null;
            }

            // RemoveEmptyEntries drops the empty pieces left by doubled or trailing separators, so
            // they do not shift which segment counts as second-to-last. For example,
            // "/v1/emails/123/edit/" splits into v1, emails, 123 and edit, and 123 is parsed.
            var segments = address.Split(['.', '/', ',', ':'],
                                         System.StringSplitOptions.RemoveEmptyEntries);

            // The parse uses invariant culture and integer style, which allows surrounding
            // whitespace and a leading sign but no group separators. A null designAddress never
            // equals the parsed number, so the number is then returned whenever it parses.
            if (segments.Length >= 2
               && System.Int64.TryParse(segments[segments.Length - 2],
                                        System.Globalization.NumberStyles.Integer,
                                        CultureInfo.InvariantCulture,
                                        out var identification)
               && identification != designAddress)
            {
                return identification;
            }

            // Fewer than two segments, a non-numeric segment or a number equal to designAddress
            // all end here.
            return null;
        }

        /// <summary>
        /// Flattens an operation view into one row: its id and status text, the number of entries
        /// in the result's updated, copies, moved and failed arrays, and the error code and
        /// message. The copied_count column counts the array named copies. Result and error are
        /// fetched with null-conditional indexing, so a null operation does not throw at that step.
        /// </summary>
        internal static JsonObject
            BuildOperationStatusObject(
            JsonNode
                operation
            )
        {
            var result = operation?["result"];
            var error = operation?["error"];

            return new JsonObject
            {
                ["operation_id"] = JsonHelpers.GetPropertyString(operation, "operationId"),
                ["status"] = JsonHelpers.GetPropertyString(operation, "status"),
                ["updated_count"] = JsonHelpers.GetArrayProperty(result, "updated").Count,
                ["copied_count"] = JsonHelpers.GetArrayProperty(result, "copies").Count,
                ["moved_count"] = JsonHelpers.GetArrayProperty(result, "moved").Count,
                ["failed_count"] = JsonHelpers.GetArrayProperty(result, "failed").Count,
                ["error_code"] = JsonHelpers.GetPropertyString(error, "code"),
                ["error_message"] = JsonHelpers.GetPropertyString(error, "message")
            };
        }

        /// <summary>
        /// Looks up the object definition for the statement's fully qualified entity name in the
        /// container metadata and wraps it, with the call's state, query and parameters, in a
        /// StripoRequestContext. A null result means the entity is not a Stripo table kind, and
        /// each write override then calls its base implementation.
        /// </summary>
        private StripoRequestContext? ResolveRequestContext(GlobalState owner,
                                          ExecutionOptions executionOptions,
                                          SqlExecutionStep? sqlExecutionStep,
                                          EntityFieldCollection? entityFields,
                                          QueryObject? queryObject,
                                          ParameterList? parameters
                                          )
        {
            var fullQualifiedName = entityFields.GetFullQualifiedName(owner, executionOptions);
            var objectDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
                .GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fullQualifiedName);

            // The pattern match checks the tag's type and binds folderType, which is passed on as
            // the table kind the write methods switch on.
            if (objectDefinition?.Tag is not TableKind folderType)
            {
                return null;
            }

            return new StripoRequestContext(this,
                                            owner,
                                            executionOptions,
                                            sqlExecutionStep,
                                            folderType,
                                            objectDefinition,
                                            queryObject,
                                            parameters);
        }

        // Retrieves information on the asynchronous operation with the supplied operation id, repeatedly until
        // the status is completed or failed. Returns the operation information. A failed operation, or one still
        // running beyond the operation timeout, is reported as an invalid outcome; a response without operation id
        // as a system problem.
        internal JsonNode
            WaitForOperation(GlobalState owner,
              ExecutionOptions executionOptions,
              SqlExecutionStep sqlExecutionStep,
              System.Text.Json.Nodes.JsonNode
                  asyncResponse)
        {
            // Without an operation id there is nothing to poll, so this is raised as a system
            // error rather than a validation error, with the response text shortened at 512
            // characters for the message.
            var operationId = JsonHelpers.GetPropertyString(asyncResponse, "operationId");

            if (operationId == null)
            {
                throw new DraritixSystemException(owner,
                                                   executionOptions,
                                                   "itgenstp318",
                                                   "Stripo accepted the request but answered no operation id: " +
                                                   asyncResponse?.ToJsonString().CutOutWithEllipsis(512));
            }

            // The stopwatch measures time from the first poll, so request time as well as sleep
            // time counts against the timeout.
            var stopwatch = Stopwatch.StartNew();
            // The wait between polls starts at 250 ms and doubles after each poll up to 2000 ms:
            // 250, 500, 1000, 2000, 2000 and so on.
            var waitMilliSeconds = 250;

            while (true)
            {
                // Each poll is a GET on the operation resource with the id url-encoded, using the
                // user's cache settings.
                var operation = SendJsonRequest(owner,
                                     executionOptions,
                                     sqlExecutionStep,
                                     "GET",
                                     $@"/v1/operations/{UrlEncode(operationId)}",
                                     null,
                                     false,
                                     true,
                                     GetUserCacheSettings(owner, executionOptions),
                                     null,
                                     null,
                                     null,
                                     "operation");

                var status = JsonHelpers.GetPropertyString(operation, "status");

                // Status matching is ordinal and case-sensitive; any other value, including
                // lower-case text or a running state, keeps the loop polling.
                if (System.String.Equals(status, "COMPLETED", System.StringComparison.Ordinal))
                {
                    return operation;
                }

                if (System.String.Equals(status, "FAILED", System.StringComparison.Ordinal))
                {
                    // A failed operation is reported with its id and the error code and message,
                    // which are null when the error object is missing.
                    throw new ValidationException(owner,
                                                  executionOptions,
                                                  "itgenstp319",
                                                  StringifyFormat.FormatSafe(
                                                                       Translate(owner,
                                                                                 executionOptions,
                                                                                 "fenladex_stp_operation_failed_par3"),
                                                                       operationId,
                                                                       JsonHelpers.GetPropertyString(operation?["error"], "code"),
                                                                       JsonHelpers.GetPropertyString(operation?["error"], "message")));
                }

                // The check adds the next wait to the elapsed time, so the loop gives up before a
                // sleep that would pass the limit. For example, with a limit of 3000 ms and
                // instant polls, sleeps of 250, 500 and 1000 ms bring elapsed time to 1750, and
                // 1750 plus 2000 exceeds 3000, so a fourth poll that is still running throws.
                if (stopwatch.ElapsedMilliseconds + waitMilliSeconds > OperationTimeoutMs2)
                {
                    throw new ValidationException(owner,
                                                  executionOptions,
                                                  "itgenstp320",
                                                  StringifyFormat.FormatSafe(
                                                                       Translate(owner,
                                                                                 executionOptions,
                                                                                 "fenladex_stp_operation_timeout_par2"),
                                                                       operationId,
                                                                       OperationTimeoutMs2));
                }

                // Thread.Sleep blocks the calling thread for the whole wait, and nothing in the
                // loop can cancel it.
                System.Threading.Thread.Sleep(waitMilliSeconds);
                waitMilliSeconds = System.Math.Min(waitMilliSeconds * 2,
                                                   2000);
            }
        }

        // Gives the validation error of the supplied resource id, when the completed asynchronous operation
        // registered the request failed for that resource; otherwise, no error is given.
        internal static void
            ThrowIfRowFailed(GlobalState owner,
              ExecutionOptions executionOptions,
              JsonNode operation,
              string resourceId)
        {
            // A completed operation can still list per-resource failures; each failed entry's id
            // is compared with resourceId as text, ordinally, so "007" would not match "7".
            foreach (var failedView in JsonHelpers.GetArrayProperty(operation?["result"],
                                              "failed"))
            {
                if (System.String.Equals(JsonHelpers.GetPropertyString(failedView, "id"),
                                         resourceId,
                                         System.StringComparison.Ordinal))
                {
                    // Only the first matching entry is reported, together with its reason text.
                    throw new ValidationException(owner,
                                                  executionOptions,
                                                  "itgenstp321",
                                                  StringifyFormat.FormatSafe(
                                                                       Translate(owner,
                                                                                 executionOptions,
                                                                                 "fenladex_stp_operation_row_failed_par2"),
                                                                       resourceId,
                                                                       JsonHelpers.GetPropertyString(failedView, "reason")));
                }
            }
        }

        /// <summary>
        /// Sends a one-item PATCH for the email or template holding the id and only those of name,
        /// title and preheader that appear among the parameters, then waits for the asynchronous
        /// operation and checks that this resource is not listed as failed. A parameter present
        /// with a null value is sent as an empty string rather than left out.
        /// </summary>
        private void UpdateEntityFields(StripoRequestContext apiRequestOptions,
                       bool isEmail,
                       string resourceId)
        {
            // Int64.Parse with invariant culture throws a FormatException for a non-numeric id,
            // before any request is sent.
            var requestBody = new JsonObject
            {
                ["id"] = System.Int64.Parse(resourceId,
                                            CultureInfo.InvariantCulture)
            };

            // Each tuple pairs a column name with a request field name; HasParameter tests
            // presence, so preheader is sent for templates too whenever such a parameter is in the
            // context.
            foreach (var (columnName,
                         requestField) in new
                                          [] {
                                              ("name", "name"),
                                              ("title", "title"),
                                              ("preheader", "preheader")
                                          })
            {
                if (apiRequestOptions.HasParameter(columnName))
                {
                    requestBody[requestField] = apiRequestOptions.GetParameterText(columnName) ?? System.String.Empty;
                }
            }

            var targetObject = isEmail
                                   ? "/v1/emails"
                                   : "/v1/templates";

            // The endpoint takes a list under items, so the single row is wrapped in a one-element
            // array.
            var sentBody = new JsonObject
            {
                ["items"] = new JsonArray([requestBody])
            };

            var asyncResponse = apiRequestOptions.CallProviderEndpoint("PATCH",
                   targetObject,
                   sentBody);

            // The PATCH answer must carry an operation id; the method blocks here until the
            // operation ends before checking the row.
            var operation = WaitForOperation(apiRequestOptions.GlobalState,
                              apiRequestOptions.ExecutionOptions,
                              apiRequestOptions.SqlStep,
                              asyncResponse);

            ThrowIfRowFailed(apiRequestOptions.GlobalState,
              apiRequestOptions.ExecutionOptions,
              operation,
              resourceId);
        }

        /// <summary>
        /// Creates one email, template, email folder, template folder or SRT transformer from the
        /// insert's parameters and returns its new id together with the API answer as json text.
        /// Emails and templates are created either from MJML or from html and css. Any other table
        /// kind raises a validation error naming the object.
        /// </summary>
        protected override (ActionResultStatus, InsertResponse?) InsertReturningMessage(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            EntityFieldCollection? entityFields,
            bool allowRetryOnConnectionLoss,
            ParameterList? parameters,
            object? identifiedBy,
            object? attachTo
            )
        {
            // No query object is passed because an insert carries only parameters.
            var apiRequestOptions = ResolveRequestContext(owner,
                                      executionOptions,
                                      sqlExecutionStep,
                                      entityFields,
                                      null,
                                      parameters);

            // Entities that are not Stripo table kinds keep the base provider's insert behaviour.
            if (apiRequestOptions == null)
            {
                return base.InsertReturningMessage(owner,
                                               executionOptions,
                                               sqlExecutionStep,
                                               entityFields,
                                               allowRetryOnConnectionLoss,
                                               parameters,
                                               identifiedBy,
                                               attachTo);
            }

            // Title and preheader are set afterwards through an asynchronous update of the created email or template.
            JsonNode? apiResponse;
            object? identifier;

            switch (apiRequestOptions.Operation)
            {
                case TableKind.Emails:
                case TableKind.Templates:
                    {
                        var isEmail = apiRequestOptions.Operation == TableKind.Emails;
                        // The create body names the resource under emailName or templateName, and
                        // the answer is expected to hold the new id under emailId or templateId.
                        var folderBodyField = isEmail
                                                  ? "emailName"
                                                  : "templateName";
                        var folderIdentifierField = isEmail
                                                        ? "emailId"
                                                        : "templateId";

                        var requestBody = new JsonObject
                        {
                            [folderBodyField] = apiRequestOptions.GetRequiredText("name")
                        };

                        // folder_id is optional; when it is absent the body has no folderId.
                        var folderId = apiRequestOptions.GetParameterId("folder_id");

                        if (folderId != null)
                        {
                            requestBody["folderId"] = folderId.Value;
                        }

                        string apiCall;

                        // A non-null mjml parameter chooses the MJML import endpoint; otherwise
                        // html and css are sent to the plain create endpoint.
                        var mjml = apiRequestOptions.GetParameterText("mjml");

                        if (mjml != null)
                        {
                            // MJML excludes html and css, and since HasParameter tests presence,
                            // an html or css parameter with a null value still rejects the insert.
                            if (apiRequestOptions.HasParameter("html") || apiRequestOptions.HasParameter("css"))
                            {
                                throw apiRequestOptions.CreateValidationError("fenladex_stp_mjml_or_html");
                            }

                            // Creates the resource directly from MJML markup.
                            requestBody["mjml"] = mjml;

                            if (isEmail)
                            {
                                // Tags are only sent for emails on the MJML path; each element of
                                // the comma list becomes one json string in the tags array.
                                var sentence = apiRequestOptions.GetParameterText("tags");
                                if (sentence != null)
                                {
                                    requestBody["tags"] = new JsonArray(System.Linq.Enumerable.ToArray(
                                        System.Linq.Enumerable.Select<string, JsonNode?>(JsonHelpers.SplitCommaList(sentence),
                                                                                        tag => JsonValue.Create(tag))));
                                }
                            }

                            apiCall = isEmail
                                          ? "/v1/emails/import/mjml"
                                          : "/v1/templates/import/mjml";
                        }
                        else
                        {
                            // html is taken through GetRequiredText, while css becomes an empty
                            // string when missing or null.
                            requestBody["html"] = apiRequestOptions.GetRequiredText("html");
                            requestBody["css"] = apiRequestOptions.GetParameterText("css") ?? System.String.Empty;

                            apiCall = isEmail
                                          ? "/v1/emails"
                                          : "/v1/templates";
                        }

                        apiResponse = apiRequestOptions.CallProviderEndpoint("POST",
                                apiCall,
                                requestBody);

                        // The id is read as text so it can be handed to UpdateEntityFields and
                        // then parsed to a long for the result; a missing id is a system error
                        // because the created resource cannot be addressed.
                        var identification = JsonHelpers.GetPropertyString(apiResponse, folderIdentifierField);

                        if (identification == null)
                        {
                            throw new DraritixSystemException(owner,
                                                               executionOptions,
                                                               "itgenstp322",
                                                               $"Stripo created the {(isEmail ? "email" : "template")} but answered no id: " +
                                                               apiResponse?.ToJsonString().CutOutWithEllipsis(512));
                        }

                        var resourceId = identification;

                        // The follow-up update runs when title is given, or for emails when
                        // preheader is given. It uses a new context whose parameters are cut down
                        // to title and preheader, so name, html and the other columns are not sent
                        // again in the PATCH.
                        if (apiRequestOptions.GetParameterText("title") != null
                           || (isEmail && apiRequestOptions.GetParameterText("preheader") != null))
                        {
                            UpdateEntityFields(new StripoRequestContext(this,
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                apiRequestOptions.Operation,
                                apiRequestOptions.Definition,
                                null,
                                FilterParameters(owner,
                                  executionOptions,
                                  parameters,
                                  "title",
                                  "preheader")),
                              isEmail,
                              resourceId);
                        }

                        // The returned identifier is the id parsed as a long with invariant
                        // culture; a non-numeric id throws FormatException.
                        identifier = System.Int64.Parse(resourceId,
                                                        CultureInfo.InvariantCulture);

                        break;
                    }

                case TableKind.EmailFolders:
                case TableKind.TemplateFolders:
                    {
                        // Folders are created from a name and an optional parent, with
                        // parent_folder_id sent as parentId.
                        var isEmail = apiRequestOptions.Operation == TableKind.EmailFolders;

                        var requestBody = new JsonObject
                        {
                            ["name"] = apiRequestOptions.GetRequiredText("name")
                        };

                        var parentFolderId = apiRequestOptions.GetParameterId("parent_folder_id");

                        if (parentFolderId != null)
                        {
                            requestBody["parentId"] = parentFolderId.Value;
                        }

                        apiResponse = apiRequestOptions.CallProviderEndpoint("POST",
                                isEmail ? "/v1/emails/folders" : "/v1/templates/folders",
                                requestBody);

                        // The folder id is read as a long property, while the email and template
                        // path reads it as text.
                        identifier = JsonHelpers.GetLongProperty(apiResponse, "id");

                        break;
                    }

                case TableKind.SrtTransformers:
                    {
                        // SRT transformers are keyed by name, so the supplied name is also
                        // returned as the identifier.
                        var name = apiRequestOptions.GetRequiredText("name");

                        apiResponse = apiRequestOptions.CallProviderEndpoint("POST",
                                "/v1/srt",
                                new JsonObject
                                {
                                    ["name"] = name,
                                    ["config"] = ParseConfiguration(apiRequestOptions)
                                });

                        identifier = name;

                        break;
                    }

                default:
                    // Any table kind not listed, such as a view-only kind, is rejected with its
                    // call-safe name in the message.
                    throw apiRequestOptions.CreateValidationError("fenladex_stp_insert_not_supported_par1",
                           apiRequestOptions.Definition.CallSafeName);
            }

            // Each handled kind reports success with a count of one and the API answer serialized
            // as text, or null when there is no answer.
            return (ActionResultStatus.Successful,
                    new InsertResponse(identifier,
                                       1,
                                       apiResponse?.ToJsonString()
                                      ));
        }

        // Parses the text of the 'configuration' column as json.
        private static JsonNode
            ParseConfiguration(StripoRequestContext apiRequestOptions)
        {
            var configurationText = apiRequestOptions.GetRequiredText("configuration");

            try
            {
                // The json literal null parses to a null node and is rejected with the text
                // "null", while malformed json is rejected with the parser's message, so both
                // cases use the same validation key.
                return JsonNode.Parse(configurationText)
                       ?? throw apiRequestOptions.CreateValidationError("fenladex_stp_configuration_not_json_par1",
                              "null");
            }
            catch (System.Text.Json.JsonException ex)
            {
                throw apiRequestOptions.CreateValidationError("fenladex_stp_configuration_not_json_par1",
                       ex.Message);
            }
        }

        /// <summary>
        /// Builds a new ParameterList with only the parameters whose names match one of the
        /// columns, ignoring case, in their original order. For example, parameters Title,
        /// PREHEADER and name with columns title and preheader keep Title and PREHEADER.
        /// </summary>
        private static ParameterList
            FilterParameters(GlobalState owner,
              ExecutionOptions executionOptions,
              ParameterList parameters,
              params string[] columns)
        {
            var result = new ParameterList();

            foreach (Parameter parameter in parameters)
            {
                if (System.Linq.Enumerable.Contains(columns,
                                                     parameter.Name,
                                                     System.StringComparer.OrdinalIgnoreCase))
                {
                    result.Add(owner, executionOptions, parameter);
                }
            }

            return result;
        }

        /// <summary>
        /// Applies an update to one resource identified by its key column: changes to email or
        /// template fields, replacement of html or css, or replacement of an SRT transformer's
        /// configuration. Other table kinds raise a validation error naming the object.
        /// </summary>
        protected override (ActionResultStatus, long) UpdateReturningMessage(
                GlobalState owner,
                ExecutionOptions executionOptions,
                EntityFieldCollection? entityFields,
                QueryObject? queryObject,
                ParameterList? parameters,
                SqlExecutionStep? sqlExecutionStep,
                string? partition
                )
        {
            var apiRequestOptions = ResolveRequestContext(owner,
                                      executionOptions,
                                      sqlExecutionStep,
                                      entityFields,
                                      queryObject,
                                      parameters);

            if (apiRequestOptions == null)
            {
                // Entities that are not Stripo table kinds keep the base provider's update
                // behaviour.
                return base.UpdateReturningMessage(owner,
                                               executionOptions,
                                               entityFields,
                                               queryObject,
                                               parameters,
                                               sqlExecutionStep,
                                               partition);
            }

            switch (apiRequestOptions.Operation)
            {
                case TableKind.Emails:
                case TableKind.Templates:
                    {
                        var isEmail = apiRequestOptions.Operation == TableKind.Emails;

                        if (isEmail)
                        {
                            // The lists passed to CheckChangeableColumns differ only in preheader,
                            // which is accepted for emails alone.
                            apiRequestOptions.CheckChangeableColumns(["name",
                                                       "title",
                                                       "preheader",
                                                       "html",
                                                       "css"]);
                        }
                        else
                        {
                            apiRequestOptions.CheckChangeableColumns(["name",
                                                       "title",
                                                       "html",
                                                       "css"]);
                        }

                        // The key value is taken as text from the email_id or template_id column
                        // and used both in paths and as the PATCH id.
                        var resourceId = apiRequestOptions.GetKeyColumnValue(isEmail
                                                                    ? "email_id"
                                                                    : "template_id");

                        // html or css changes are applied first through DuplicateEntity, which
                        // posts a full save body, before the PATCH for name, title or preheader.
                        if (apiRequestOptions.HasParameter("html")
                           || apiRequestOptions.HasParameter("css"))
                        {
                            DuplicateEntity(apiRequestOptions,
                                      isEmail,
                                      resourceId);
                        }

                        if (apiRequestOptions.HasParameter("name")
                           || apiRequestOptions.HasParameter("title")
                           || apiRequestOptions.HasParameter("preheader"))
                        {
                            // A name present but null would be sent as an empty string by
                            // UpdateEntityFields, so it is rejected here as a required column.
                            if (apiRequestOptions.HasParameter("name")
                               && apiRequestOptions.GetParameterText("name") == null)
                            {
                                throw apiRequestOptions.CreateValidationError("fenladex_stp_column_required_par1",
                                       "name");
                            }

                            UpdateEntityFields(apiRequestOptions,
                                       isEmail,
                                       resourceId);
                        }

                        break;
                    }

                case TableKind.SrtTransformers:
                    {
                        apiRequestOptions.CheckChangeableColumns(["configuration"]);

                        var name = apiRequestOptions.GetKeyColumnValue("name");

                        // The configuration is parsed before the DELETE, so invalid json fails the
                        // statement while the existing transformer is still in place.
                        var configuration = ParseConfiguration(apiRequestOptions);

                        // Replacement is a delete by url-encoded name followed by a new post under
                        // the same name; neither answer is read.
                        apiRequestOptions.CallProviderEndpoint("DELETE",
                                $@"/v1/srt?name={UrlEncode(name)}",
                                null);

                        apiRequestOptions.CallProviderEndpoint("POST",
                                "/v1/srt",
                                new JsonObject
                                {
                                    ["name"] = name, ["config"] = configuration
                                });

                        break;
                    }

                default:
                    throw apiRequestOptions.CreateValidationError("fenladex_stp_update_not_supported_par1",
                           apiRequestOptions.Definition.CallSafeName);
            }

            // A handled update always reports success with a count of one.
            return (ActionResultStatus.Successful,
                    1
                   );
        }

        // Saves the resource with the supplied html and css, keeping the current values of the columns not supplied.
        private void
            DuplicateEntity(StripoRequestContext apiRequestOptions,
              bool isEmail,
              string resourceId)
        {
            // The current view is fetched first so that the name, whichever of html or css is not
            // being changed, and the folder can be filled into the save body.
            var resourceAddress = isEmail
                                      ? $@"/v1/emails/{UrlEncode(resourceId)}"
                                      : $@"/v1/templates/{UrlEncode(resourceId)}";

            var currentView = SendJsonRequest(apiRequestOptions.GlobalState,
                                  apiRequestOptions.ExecutionOptions,
                                  apiRequestOptions.SqlStep,
                                  "GET",
                                  resourceAddress,
                                  null,
                                  false,
                                  true,
                                  GetUserCacheSettings(apiRequestOptions.GlobalState,
                                                apiRequestOptions.ExecutionOptions),
                                  apiRequestOptions.Definition,
                                  apiRequestOptions.Query,
                                  null,
                                  null);

            // A non-null name parameter wins, else the current name is kept. html and css use the
            // parameter whenever present, with null becoming empty, else the current value; a
            // missing current css becomes empty while a missing current html stays null.
            var saveRequestView = new JsonObject
            {
                [isEmail ? "emailId" : "templateId"] = System.Int64.Parse(resourceId,
                                                                          CultureInfo.InvariantCulture),
                [isEmail ? "emailName" : "templateName"] = apiRequestOptions.GetParameterText("name") ?? JsonHelpers.GetPropertyString(currentView,
                                                          "name"),
                ["html"] = apiRequestOptions.HasParameter("html")
                               ? apiRequestOptions.GetParameterText("html") ?? System.String.Empty
                               : JsonHelpers.GetPropertyString(currentView, "html"),
                ["css"] = apiRequestOptions.HasParameter("css")
                              ? apiRequestOptions.GetParameterText("css") ?? System.String.Empty
                              : JsonHelpers.GetPropertyString(currentView,
                                       "css") ?? System.String.Empty
            };

            // The folder id is copied only when the current view has one, so the body omits
            // folderId otherwise.
            var folderId = JsonHelpers.GetLongProperty(currentView,
                                     "folderId");

            if (folderId != null)
            {
                saveRequestView["folderId"] = folderId.Value;
            }

            // The save body goes to the same POST endpoint used for creating from html, carrying
            // the existing id under emailId or templateId; its answer is not read.
            apiRequestOptions.CallProviderEndpoint("POST",
                    isEmail ? "/v1/emails" : "/v1/templates",
                    saveRequestView);
        }

        /// <summary>
        /// Deletes one email, template or SRT transformer addressed by its key column value,
        /// url-encoded into the path or, for transformers, into the name query parameter. Folder
        /// kinds and any others raise a validation error. No parameters are passed to the context
        /// because a delete is addressed by the query alone.
        /// </summary>
        protected override (ActionResultStatus status, long affected) DeleteReturningMessage(
                                                                                                    GlobalState owner,
                                                                                                    ExecutionOptions executionOptions,
                                                                                                    SqlExecutionStep? sqlExecutionStep,
                                                                                                    EntityFieldCollection? entityFields,
                                                                                                    QueryObject? queryObject,
                                                                                                    bool allowRetryOnConnectionLoss,
                                                                                                    string? partitionCode
                                                                                                    )
        {
            var apiRequestOptions = ResolveRequestContext(owner,
                                      executionOptions,
                                      sqlExecutionStep,
                                      entityFields,
                                      queryObject,
                                      null);

            if (apiRequestOptions == null)
            {
                // Entities that are not Stripo table kinds keep the base provider's delete
                // behaviour.
                return base.DeleteReturningMessage(owner,
                                               executionOptions,
                                               sqlExecutionStep,
                                               entityFields,
                                               queryObject,
                                               allowRetryOnConnectionLoss,
                                               partitionCode);
            }

            switch (apiRequestOptions.Operation)
            {
                case TableKind.Emails:
                    apiRequestOptions.CallProviderEndpoint("DELETE",
                                       $@"/v1/emails/{UrlEncode(apiRequestOptions.GetKeyColumnValue("email_id"))}",
                                       null);
                    break;

                case TableKind.Templates:
                    apiRequestOptions.CallProviderEndpoint("DELETE",
                                       $@"/v1/templates/{UrlEncode(apiRequestOptions.GetKeyColumnValue("template_id"))}",
                                       null);
                    break;

                case TableKind.SrtTransformers:
                    apiRequestOptions.CallProviderEndpoint("DELETE",
                            $@"/v1/srt?name={UrlEncode(apiRequestOptions.GetKeyColumnValue("name"))}",
                            null);
                    break;

                default:
                    throw apiRequestOptions.CreateValidationError("fenladex_stp_delete_not_supported_par1",
                           apiRequestOptions.Definition.CallSafeName);
            }

            // The affected count is always one after a successful call; the API answer is not
            // inspected.
            return (ActionResultStatus.Successful,
                    1
                   );
        }
    }
}
