/*
 * Extends the Pipedrive provider with a SQL-callable package named 'pipedrive' for operations that
 * are not rows of a table: converting leads and deals, merging, duplicating, archiving projects,
 * uploading and downloading files, product images and call log recordings. GetPsqlPackages builds
 * this package once, under SyncLock, from the base packages plus the functions that
 * BuildPackageFunctions registers. Each function is a static delegate that gets an argument
 * dictionary and the provider it was called on. It checks that provider with AsPipedriveProvider,
 * reads its arguments through the Get...Argument helpers and sends one HTTP request through
 * SendJsonRequest, SendMultipartRequest or DownloadFileBytes. Most functions answer the id found
 * under 'data' in the JSON response, as a string; the other members are fixed settings for
 * discovery, paging, rate limits and connection details.
 */
namespace Draritix.Data.Providers.Pipedrive;

using Draritix.Basics;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;

using App.Discretion;
using Draritix.Data;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;


/// <summary>
///   A data provider specifically for <a href="https://www.pipedrive.com">the Pipedrive sales platform</a> using
///   HTTP API JSON.
/// </summary>
public partial class PipedriveProvider
    :
    JsonProviderFromHttpWithOAuthBase,
    IFileManagementProvider
{
    /// <summary>
    ///   Group used for discovery.
    /// </summary>
    public override Guid DiscoveryGroupId { get; } = SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

    /// <summary>
    ///   Group name used for discovery.
    /// </summary>
    public override string? DiscoveryGroupName { get; } = "{res:fenladex_business_apps}";

    /// <summary>
    ///   Sorting order within group of this provider.
    /// </summary>
    public override int DiscoveryGroupSortingOrder => 3000;

    /// <summary>
    ///   Icon specifying the group.
    /// </summary>
    public override string? DiscoveryGroupIconResourceName16 { get; } = "business_apps_16.png";

    /// <summary>
    ///   Icon specifying the group in 32x32 pixels.
    /// </summary>
    public override string? DiscoveryGroupIconResourceName32 { get; } = "business_apps_32.png";

    /// <summary>
    ///   Sorting order within group of this provider.
    /// </summary>
    public override int DiscoveryDatabaseSortingOrder { get; } = 2212;

    /// <summary>
    ///   Use the new YAML schema for $select, $filter and $expand instead of the now deprecated form based on JSON paths.
    /// </summary>
    protected override bool UseNewJsonPathSyntax
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    ///   Use Json.NET for reading or use System.Text.Json for reading.
    /// </summary>
    public override bool UseSystemTextJson
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    ///   Page size for reads.
    /// </summary>
    public override int PageSize { get; } = 500;

    /// <summary>
    ///   Length in milliseconds of the sleeping window for the slot-based rate limiters
    ///   used when accessing the provider API.
    /// </summary>
    public override long DefaultSlotbasedRateLimitLengthMs { get; } = 2000;

    /// <summary>
    ///   Length in milliseconds of the sleeping window for the slot-based rate limiters
    ///   which have been defined in the API specification.
    /// </summary>
    public override long DefaultSlotbasedRateLimitLengthSpecificationMs { get; } = 2000;

    /// <summary>
    ///   Number of slots for the slot-based rate limiter for the size of the sleeping window; basically, the maximum
    ///   rate. A value of <c>null</c> will not apply the sleeping window.
    /// </summary>
    public override int? DefaultSlotbasedRateLimitSlots { get; } = 19;

    /// <summary>
    ///   Number of slots for the slot-based rate limiter for the size of the sleeping window; basically, the maximum
    ///   rate. A value of <c>null</c> will not apply the sleeping window.
    /// </summary>
    public override int? DefaultSlotbasedRateLimitSlotsSpecification { get; } = 20;

    private readonly Dictionary<string, Dictionary<string, string>> customFieldOptionLabels = new(StringComparer.Ordinal);

    /// <summary>
    ///   Packages with user-defined functions within SQL queries depending on the build type.
    /// </summary>
    /// <returns>PSQL packages.</returns>
    public override PredefinedPackages GetPsqlPackages(
        GlobalState                               owner,
        ExecutionOptions                          executionOptions,
        Basics.SqlExecutionStep sqlExecutionStep)
    {
        // The first check lets every call after the first return the cached packages without
        // taking the lock. The cache ignores its arguments, so the owner, options and step of the
        // first caller are the only ones used to build it; later callers get the same instance
        // whatever they pass.
        if (ReferenceEquals(predefinedPackages, null))
        {
            lock (SyncLock)
            {
                // This second check is needed because another thread may have built and stored the
                // packages while this one waited for SyncLock; without it the set would be built
                // twice and the first result replaced.
                if (ReferenceEquals(predefinedPackages, null))
                {
                    // The set is filled in a local variable and stored in predefinedPackages only
                    // once the 'pipedrive' package is in it. A thread taking the unlocked path
                    // above therefore never sees a set that lacks the package.
                    var psqlPackagesLocal = base.GetPsqlPackages(
                        owner,
                        executionOptions,
                        sqlExecutionStep);

                    // The package is added under the name 'pipedrive', the same name passed to the
                    // package itself, so SQL reaches these functions with that prefix next to the
                    // packages inherited from the base.
                    psqlPackagesLocal.AddSafe(
                        owner,
                        executionOptions,
                        "pipedrive",
                        new PredefinedPackage(
                                owner,
                                executionOptions,
                                "pipedrive",
                                "Operations of Pipedrive which are not a row of a table: converting, merging, duplicating, archiving and moving files.",
                                null,
                                BuildPackageFunctions(
                                    owner,
                                    executionOptions))
                        );

                    // Storing the reference is the last step inside the lock, which keeps the rule
                    // that predefinedPackages is either null or complete.
                    predefinedPackages = psqlPackagesLocal;
                }
            }
        }

        // After the first successful build this is always the cached set; if building throws, the
        // field stays null and the next call tries again.
        return predefinedPackages;
    }

    /* ---------------------------------------------------------------------
     * Operations of Pipedrive which no table row of the REST API states.
     * ------------------------------------------------------------------ */

    private static TableFunctionParameter CreateParameter(
        GlobalState      globalState,
        ExecutionOptions executionOptions,
        string           name,
        string           dataType,
        string           nativeDataType,
        bool             mandatory,
        string           comment)
    {
        // Every package parameter differs only in name, declared type, native type, mandatory flag
        // and comment; all other constructor arguments are fixed to null or false, so each
        // parameter here is built the same way.
        return new TableFunctionParameter(
            globalState,
            executionOptions,
            name,
            dataType,
            nativeDataType,
            mandatory,
            null,
            comment,
            null,
            null,
            null,
            false);
    }

    private static DatabaseColumn CreateColumn(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        int         sequence,
        string      name,
        string      comment)
    {
        return new DatabaseColumn(
            globalState,
            executionOptions,
            sequence,
            name,
            "string",
            "varchar2",
            null,
            true,
            comment);
    }

    /// <summary>
    ///   Checks that the data provider to run the function on is a Pipedrive provider.
    /// </summary>
    /// <param name="globalState">State with global scope of a ADO.NET instance.</param>
    /// <param name="executionOptions">Configuration of the process.</param>
    /// <param name="dataProvider">The provider the function was called on.</param>
    private static PipedriveProvider AsPipedriveProvider(
        GlobalState      globalState,
        ExecutionOptions executionOptions,
        IDataProvider?   dataProvider)
    {
        // The 'as' cast gives null for a null provider and for a provider of any other type; the
        // check below turns both cases into an exception, so callers can rely on a non-null
        // Pipedrive provider.
        PipedriveProvider? result = dataProvider as PipedriveProvider;

        if (dataProvider is not PipedriveProvider)
        {
            // Raised when a package function runs on a connection of another provider type, or
            // with no provider at all, before any request is built.
            throw new DraritixSystemException(globalState, executionOptions, "itgenppd020", $"A Pipedrive package function was called on something other than a Pipedrive connection.");
        }

        return result;
    }

    private static string? GetOptionalArgument(
        GlobalState    globalState,
        ExecutionOptions executionOptions,
        Dictionary<string, object?>? arguments,
        string         name)
    {
        // The argument is present only when the dictionary exists and holds the key. Its value,
        // whatever its type, is turned into text with the invariant culture, so a number such as
        // 12345 becomes "12345" without group separators.
        string? result = arguments != null && arguments.TryGetValue(name, out object? value)
            ? DataBasicUtility.ConvertToString(globalState, executionOptions, value, CultureInfo.InvariantCulture)
            : null;

        // An empty string counts as absent. For example, { "stage_id": "" } and a dictionary
        // without "stage_id" both give null, so callers never need to handle empty text as well as
        // null.
        return !string.IsNullOrEmpty(result)
            ? result
            : null;
    }

    private static string GetRequiredArgument(
        GlobalState    globalState,
        ExecutionOptions executionOptions,
        Dictionary<string, object?>? arguments,
        string         name)
    {
        // Uses the optional reader, so a missing key, a null dictionary and an empty value are all
        // rejected in the same way.
        string? result = GetOptionalArgument(
            globalState,
            executionOptions,
            arguments,
            name);

        if (result is null)
        {
            // The message is a translated text with two placeholders, filled with the parameter
            // name and the package name "pipedrive".
            throw new ValidationException(globalState, executionOptions, "itgenppd021", StringifyFormat.FormatSafe(TranslateKey(globalState, executionOptions, "fenladex_ppd_parameter_required_par2"), name, "pipedrive"));
        }

        return result;
    }

    private static byte[] GetRequiredBytes(
        GlobalState    globalState,
        ExecutionOptions executionOptions,
        Dictionary<string, object?>? arguments,
        string         name)
    {
        // Only a real byte array is accepted. A string, a number or any other value under the key
        // is rejected in the same way as a missing key; nothing is converted.
        if ((arguments?.TryGetValue(name, out object? value) ?? false) && value is byte[] result)
        {
            // An empty array is rejected too, so the upload functions never send a file with no
            // content.
            if (result.Length > 0)
            {
                return result;
            }
        }

        // Uses the same translated message as a missing text argument, with its own error code so
        // the two cases can be told apart.
        throw new ValidationException(globalState, executionOptions, "itgenppd022", StringifyFormat.FormatSafe(TranslateKey(globalState, executionOptions, "fenladex_ppd_parameter_required_par2"), name, "pipedrive"));
    }

    /// <summary>
    ///   Sends a JSON request and answers the response.
    /// </summary>
    private JsonNode? SendJsonRequest(
        GlobalState      globalState,
        ExecutionOptions executionOptions,
        Basics.SqlExecutionStep sqlExecutionStep,
        string?          operation,
        string           method,
        string           path,
        JsonNode?        body)
    {
        // A null body is replaced by an empty JSON object, so endpoints that take no parameters
        // still get "{}" as their body. Caching is disabled here so every mutation reaches the
        // server instead of being answered from a stored response. The operation name is prefixed
        // with "pipedrive." to label the request.
        return ExecuteJsonRequest(
                globalState,
                executionOptions,
                sqlExecutionStep,
                method,
                path,
                body is not null ? body : new JsonObject(),
                true,
                false,
                GetDisabledCacheSettings(globalState, executionOptions),
                null,
                null,
                null,
                "pipedrive." + operation);
    }

    /// <summary>
    ///   Sends a multipart POST with the file contents and some text fields and answers the response.
    /// </summary>
    private JsonNode? SendMultipartRequest(
        GlobalState      globalState,
        ExecutionOptions executionOptions,
        Basics.SqlExecutionStep sqlExecutionStep,
        string?          operation,
        string           path,
        string           fileFieldName,
        string           fileName,
        byte[]           fileContents,
        IEnumerable<(string Name, string? Value)> fields)
    {
        // The file part comes first, under the form field name the endpoint expects ("file" or
        // "data"), with a content type guessed from the file name's extension.
        List<MultipartFormDataPart> parts =
        [
            MultipartFormDataPart.File(fileFieldName, fileName, GetMimeType(fileName), fileContents)
        ];

        // Text fields follow the file part in the order the caller gives them.
        foreach ((string name, string? value) in fields)
        {
            // Empty fields are left out.
            if (!string.IsNullOrEmpty(value))
            {
                parts.Add(MultipartFormDataPart.Text(name, value));
            }
        }

        // Build also returns the content type that matches the encoded body, and that content type
        // has to be sent with the request for the form parts to be read correctly.
        byte[] content = MultipartFormData.Build(
            parts,
            out string contentType);

        // Unlike SendJsonRequest, this goes through the raw HTTP call with the encoded bytes and
        // parses the answer as JSON afterwards; caching is disabled for the same reason as for
        // JSON mutations.
        return JsonHelper.ParseJson(
            ExecuteHttpRequest(
                globalState,
                executionOptions,
                sqlExecutionStep,
                "POST",
                path,
                content,
                contentType,
                true,
                false,
                GetDisabledCacheSettings(globalState, executionOptions),
                null,
                null,
                null,
                out _,
                "pipedrive." + operation));
    }

    private static string GetMimeType(string fileName)
    {
        // The extension is lowered so the match ignores case. "Call.MP3" gives ".mp3", and a name
        // without an extension gives an empty string, which falls to the default case.
        string extension = System.IO.Path.GetExtension(fileName).ToLowerInvariant();

        // Only the listed image, audio, PDF and text extensions get a specific type; anything
        // else, such as ".docx", is sent as application/octet-stream.
        string result = extension switch
        {
            ".png" => "image/png",
            ".jpg" => "image/jpeg",
            ".jpeg" => "image/jpeg",
            ".gif" => "image/gif",
            ".webp" => "image/webp",
            ".mp3" => "audio/mpeg",
            ".wav" => "audio/wav",
            ".ogg" => "audio/ogg",
            ".m4a" => "audio/mp4",
            ".pdf" => "application/pdf",
            ".txt" => "text/plain",
            _ => "application/octet-stream"
        };

        return result;
    }

    /// <summary>The identifier which a mutation of Pipedrive mentions in its data.</summary>
    private static string? GetDataId(JsonNode? node, string propertyName = "id")
    {
        // Reads the property under the response's "data" object and returns it as text. For {
        // "data": { "id": 42 } } the result is "42", and with propertyName "conversion_id" it
        // reads data.conversion_id instead. Returning text matches the varchar2 return type
        // declared for these functions.
        return JsonHelper.ToPlainString(JsonHelper.GetNodeAtPath(node, "data." + propertyName));
    }

    private static PredefinedPackageFunctions BuildPackageFunctions(
        GlobalState      globalState,
        ExecutionOptions executionOptions)
    {
        // Each AddFunction call gives, in order: the SQL name, a one-line summary, a longer
        // description, the delegate that runs it, its parameters and the return type. Every
        // function here except file_contents returns varchar2.
        PredefinedPackageFunctions result = new();

        /* --- conversions -------------------------------------------------- */

        result.AddFunction(
            globalState,
            executionOptions,
            "convert_lead_to_deal",
            "Converts a lead into a deal and answers the id of the conversion.",
            "Starts the conversion at Pipedrive, which runs in the background; LeadConversionStatusesByLeadId tells when it is done and which deal it made. Costs 40 tokens.",
            ConvertLeadToDeal,
            [
                CreateParameter(globalState, executionOptions, "lead_id", "string", "varchar2", true,
                    "The lead to convert."),
                CreateParameter(globalState, executionOptions, "stage_id", "int64", "int64", false,
                    "The stage of the new deal; the first stage of the default pipeline when absent."),
                CreateParameter(globalState, executionOptions, "pipeline_id", "int64", "int64", false,
                    "The pipeline of the new deal.")
            ],
            "varchar2");

        // Takes only the deal id and sends no body, so SendJsonRequest posts an empty JSON object.
        result.AddFunction(
            globalState,
            executionOptions,
            "convert_deal_to_lead",
            "Converts a deal into a lead and answers the id of the conversion.",
            "Starts the conversion at Pipedrive, which runs in the background; DealConversionStatusesByDealId tells when it is done and which lead it made. Costs 40 tokens.",
            ConvertDealToLead,
            [
                CreateParameter(globalState, executionOptions, "deal_id", "int64", "int64", true,
                    "The deal to convert.")
            ],
            "varchar2");

        /* --- mutations of a row ------------------------------------------- */

        foreach ((string querySourceName, string pluralName, PSqlFunctionProjection projection) in new (string QuerySourceName, string PluralName, PSqlFunctionProjection Projection)[]
        {
            ("deal", "deals", MergeDeals),
            ("person", "persons", MergePersons),
            ("organization", "organizations", MergeOrganizations)
        })
        {
            // One loop registers merge_deals, merge_persons and merge_organizations. The plural
            // name is used both in the function name and, through MergeEntities, in the URL path,
            // so a new entry must use the plural form the endpoint expects as well as a matching
            // delegate.
            result.AddFunction(
                globalState,
                executionOptions,
                $"merge_{pluralName}",
                $"Merges one {querySourceName} into another and answers the id of the {querySourceName} that remains.",
                $"The {querySourceName} given by id is merged into the {querySourceName} given by merge_with_id, which remains with the data of both.",
                projection,
                [
                    CreateParameter(globalState, executionOptions, "id", "int64", "int64", true,
                        $"The {querySourceName} that is merged away."),
                    CreateParameter(globalState, executionOptions, "merge_with_id", "int64", "int64", true,
                        $"The {querySourceName} that remains.")
                ],
                "varchar2");
        }

        // Returns the id of the new deal, read from the response; the original keeps its id.
        result.AddFunction(
            globalState,
            executionOptions,
            "duplicate_deal",
            "Duplicates a deal and answers the id of the copy.",
            "The copy has the fields, products and participants of the original.",
            DuplicateDeal,
            [
                CreateParameter(globalState, executionOptions, "id", "int64", "int64", true,
                    "The deal to duplicate.")
            ],
            "varchar2");

        // Unlike duplicate_deal, this is sent to a v2 path.
        result.AddFunction(
            globalState,
            executionOptions,
            "duplicate_product",
            "Duplicates a product and answers the id of the copy.",
            "The copy has the fields and prices of the original.",
            DuplicateProduct,
            [
                CreateParameter(globalState, executionOptions, "id", "int64", "int64", true,
                    "The product to duplicate.")
            ],
            "varchar2");

        // Returns the id read from the response, not the argument passed in.
        result.AddFunction(
            globalState,
            executionOptions,
            "archive_project",
            "Archives a project and answers its id.",
            "An archived project moves from Projects to ArchivedProjects. Needs the Projects part of the subscription.",
            ArchiveProject,
            [
                CreateParameter(globalState, executionOptions, "id", "int64", "int64", true,
                    "The project to archive.")
            ],
            "varchar2");

        /* --- files: a visible object and the bytes of a file -------------- */

        result.AddFunction(
            globalState,
            executionOptions,
            "upload_file",
            "Uploads a file and answers its id.",
            "Attaches the file to one or more of a deal, person, organization, product, activity, lead or project; it is then a row of Files.",
            UploadFile,
            [
                CreateParameter(globalState, executionOptions, "file_contents", "byte[]", "blob", true,
                    "The contents of the file."),
                CreateParameter(globalState, executionOptions, "file_name", "string", "varchar2", true,
                    "The name of the file."),
                CreateParameter(globalState, executionOptions, "deal_id", "int64", "int64", false,
                    "The deal to attach the file to."),
                CreateParameter(globalState, executionOptions, "person_id", "int64", "int64", false,
                    "The person to attach the file to."),
                CreateParameter(globalState, executionOptions, "org_id", "int64", "int64", false,
                    "The organization to attach the file to."),
                CreateParameter(globalState, executionOptions, "product_id", "int64", "int64", false,
                    "The product to attach the file to."),
                CreateParameter(globalState, executionOptions, "activity_id", "int64", "int64", false,
                    "The activity to attach the file to."),
                CreateParameter(globalState, executionOptions, "lead_id", "string", "varchar2", false,
                    "The lead to attach the file to."),
                CreateParameter(globalState, executionOptions, "project_id", "int64", "int64", false,
                    "The project to attach the file to.")
            ],
            "varchar2");

        // The only function here that returns bytes (blob) rather than an id.
        result.AddFunction(
            globalState,
            executionOptions,
            "file_contents",
            "The contents of a file.",
            "Downloads a file of Files by its id.",
            DownloadFile,
            [
                CreateParameter(globalState, executionOptions, "id", "int64", "int64", true,
                    "The file to download.")
            ],
            "blob");

        /* --- products and call logs: their own endpoint, different places for files --- */

        result.AddFunction(
            globalState,
            executionOptions,
            "upload_product_image",
            "Uploads the image of a product and answers its id.",
            "Replaces any earlier image of the product.",
            UploadProductImage,
            [
                CreateParameter(globalState, executionOptions, "product_id", "int64", "int64", true,
                    "The product."),
                CreateParameter(globalState, executionOptions, "file_contents", "byte[]", "blob", true,
                    "The image, such as PNG or JPEG."),
                CreateParameter(globalState, executionOptions, "file_name", "string", "varchar2", true,
                    "The name of the image file.")
            ],
            "varchar2");

        // Returns the call log id that was passed in, not a value read from the response.
        result.AddFunction(
            globalState,
            executionOptions,
            "add_call_log_recording",
            "Adds the audio recording of a call log and answers the id of the call log.",
            "The recording is attached to the call log given.",
            AddCallLogRecording,
            [
                CreateParameter(globalState, executionOptions, "call_log_id", "string", "varchar2", true,
                    "The call log."),
                CreateParameter(globalState, executionOptions, "file_contents", "byte[]", "blob", true,
                    "The audio recording."),
                CreateParameter(globalState, executionOptions, "file_name", "string", "varchar2", true,
                    "The name of the audio file.")
            ],
            "varchar2");

        return result;
    }

    /* --- business logic ------------------------------------------------ */

    private static object? ConvertLeadToDeal(
        GlobalState            globalState,
        ExecutionOptions       executionOptions,
        Basics.SqlExecutionStep? sqlExecutionStep,
        SparseArrayPool?       sparseArrayPool,
        IQueryStatePerExecution? queryStatePerExecution,
        Dictionary<string, object?>? arguments,
        IDataProvider?         dataProvider,
        object?                tag)
    {
        // The provider is checked before any argument is read, so a call on the wrong connection
        // fails before argument errors are reported.
        PipedriveProvider provider = AsPipedriveProvider(globalState, executionOptions, dataProvider);
        // Lead ids are taken as text and escaped into the path, unlike the numeric ids of deals.
        string leadId = GetRequiredArgument(globalState, executionOptions, arguments, "lead_id");

        JsonObject body = new();
        // Only the options that were given go into the body, so with neither set the body stays {}
        // and the server picks its own stage and pipeline.
        foreach (string parameterName in new[] { "stage_id", "pipeline_id" })
        {
            string? value = GetOptionalArgument(globalState, executionOptions, arguments, parameterName);
            if (value is not null)
            {
                // Both ids are sent as JSON numbers, not strings; a value that is not a whole
                // number throws a FormatException from long.Parse here, before anything is sent.
                body[parameterName] = long.Parse(value, CultureInfo.InvariantCulture);
            }
        }

        // The lead id is escaped with Uri.EscapeDataString, so characters such as '/' or '?' in it
        // cannot change the path or add a query.
        JsonNode? response = provider.SendJsonRequest(
            globalState,
            executionOptions,
            sqlExecutionStep,
            "convert_lead_to_deal",
            "POST",
            $"/api/v2/leads/{Uri.EscapeDataString(leadId)}/convert/deal",
            body);

        // The conversion runs in the background, 'conversion_id' tells which run.
        return GetDataId(response, "conversion_id");
    }

    private static object? ConvertDealToLead(
        GlobalState            globalState,
        ExecutionOptions       executionOptions,
        Basics.SqlExecutionStep? sqlExecutionStep,
        SparseArrayPool?       sparseArrayPool,
        IQueryStatePerExecution? queryStatePerExecution,
        Dictionary<string, object?>? arguments,
        IDataProvider?         dataProvider,
        object?                tag)
    {
        // The deal id is required as text and not parsed, so a non-numeric id is only rejected by
        // the server.
        PipedriveProvider provider = AsPipedriveProvider(globalState, executionOptions, dataProvider);
        string dealId = GetRequiredArgument(globalState, executionOptions, arguments, "deal_id");

        // A null body makes SendJsonRequest post an empty JSON object.
        JsonNode? response = provider.SendJsonRequest(
            globalState,
            executionOptions,
            sqlExecutionStep,
            "convert_deal_to_lead",
            "POST",
            $"/api/v2/deals/{Uri.EscapeDataString(dealId)}/convert/lead",
            null);

        // As with leads, the answer is the id of the background conversion, not the id of the new
        // lead.
        return GetDataId(response, "conversion_id");
    }

    private static object? MergeDeals(
        GlobalState            globalState,
        ExecutionOptions       executionOptions,
        Basics.SqlExecutionStep? sqlExecutionStep,
        SparseArrayPool?       sparseArrayPool,
        IQueryStatePerExecution? queryStatePerExecution,
        Dictionary<string, object?>? arguments,
        IDataProvider?         dataProvider,
        object?                tag)
    {
        // Thin wrapper that fixes the path segment for deals; the merge itself is done in
        // MergeEntities.
        return MergeEntities(globalState, executionOptions, sqlExecutionStep, arguments, dataProvider, "deals");
    }

    private static object? MergePersons(
        GlobalState            globalState,
        ExecutionOptions       executionOptions,
        Basics.SqlExecutionStep? sqlExecutionStep,
        SparseArrayPool?       sparseArrayPool,
        IQueryStatePerExecution? queryStatePerExecution,
        Dictionary<string, object?>? arguments,
        IDataProvider?         dataProvider,
        object?                tag)
    {
        // Thin wrapper that fixes the path segment for persons.
        return MergeEntities(globalState, executionOptions, sqlExecutionStep, arguments, dataProvider, "persons");
    }

    private static object? MergeOrganizations(
        GlobalState            globalState,
        ExecutionOptions       executionOptions,
        Basics.SqlExecutionStep? sqlExecutionStep,
        SparseArrayPool?       sparseArrayPool,
        IQueryStatePerExecution? queryStatePerExecution,
        Dictionary<string, object?>? arguments,
        IDataProvider?         dataProvider,
        object?                tag)
    {
        // Thin wrapper that fixes the path segment for organizations.
        return MergeEntities(globalState, executionOptions, sqlExecutionStep, arguments, dataProvider, "organizations");
    }

    private static object? MergeEntities(
        GlobalState            globalState,
        ExecutionOptions       executionOptions,
        Basics.SqlExecutionStep? sqlExecutionStep,
        Dictionary<string, object?>? arguments,
        IDataProvider?         dataProvider,
        string                 pluralName)
    {
        // Shared by the three merge functions; pluralName selects both the URL path and the
        // operation label.
        PipedriveProvider provider = AsPipedriveProvider(globalState, executionOptions, dataProvider);

        // The id that is merged away only goes into the path, so it stays text and is escaped.
        string id = GetRequiredArgument(globalState, executionOptions, arguments, "id");
        // merge_with_id goes into the JSON body as a number, so it is parsed here; non-numeric
        // text throws a FormatException before the request.
        long mergeWithId = long.Parse(GetRequiredArgument(globalState, executionOptions, arguments, "merge_with_id"), CultureInfo.InvariantCulture);

        // Merges use PUT on a v1 path, while conversions and archiving use POST.
        JsonNode? response = provider.SendJsonRequest(
            globalState,
            executionOptions,
            sqlExecutionStep,
            $"merge_{pluralName}",
            "PUT",
            $"/v1/{pluralName}/{Uri.EscapeDataString(id)}/merge",
            new JsonObject { ["merge_with_id"] = mergeWithId });

        // Answers data.id from the response, the record that remains after the merge.
        return GetDataId(response);
    }

    private static object? DuplicateDeal(
        GlobalState            globalState,
        ExecutionOptions       executionOptions,
        Basics.SqlExecutionStep? sqlExecutionStep,
        SparseArrayPool?       sparseArrayPool,
        IQueryStatePerExecution? queryStatePerExecution,
        Dictionary<string, object?>? arguments,
        IDataProvider?         dataProvider,
        object?                tag)
    {
        // The id is passed as text and escaped into the path.
        PipedriveProvider provider = AsPipedriveProvider(globalState, executionOptions, dataProvider);
        string id = GetRequiredArgument(globalState, executionOptions, arguments, "id");

        // Posts an empty JSON object, since duplication takes no parameters.
        JsonNode? response = provider.SendJsonRequest(
            globalState,
            executionOptions,
            sqlExecutionStep,
            "duplicate_deal",
            "POST",
            $"/v1/deals/{Uri.EscapeDataString(id)}/duplicate",
            null);

        // data.id here is the id of the copy.
        return GetDataId(response);
    }

    private static object? DuplicateProduct(
        GlobalState            globalState,
        ExecutionOptions       executionOptions,
        Basics.SqlExecutionStep? sqlExecutionStep,
        SparseArrayPool?       sparseArrayPool,
        IQueryStatePerExecution? queryStatePerExecution,
        Dictionary<string, object?>? arguments,
        IDataProvider?         dataProvider,
        object?                tag)
    {
        // Same steps as DuplicateDeal, but against the v2 products path.
        PipedriveProvider provider = AsPipedriveProvider(globalState, executionOptions, dataProvider);
        string id = GetRequiredArgument(globalState, executionOptions, arguments, "id");

        JsonNode? response = provider.SendJsonRequest(
            globalState,
            executionOptions,
            sqlExecutionStep,
            "duplicate_product",
            "POST",
            $"/api/v2/products/{Uri.EscapeDataString(id)}/duplicate",
            null);

        // data.id here is the id of the duplicated product.
        return GetDataId(response);
    }

    private static object? ArchiveProject(
        GlobalState            globalState,
        ExecutionOptions       executionOptions,
        Basics.SqlExecutionStep? sqlExecutionStep,
        SparseArrayPool?       sparseArrayPool,
        IQueryStatePerExecution? queryStatePerExecution,
        Dictionary<string, object?>? arguments,
        IDataProvider?         dataProvider,
        object?                tag)
    {
        // The id is escaped into the path; the project is identified only by it.
        PipedriveProvider provider = AsPipedriveProvider(globalState, executionOptions, dataProvider);
        string id = GetRequiredArgument(globalState, executionOptions, arguments, "id");

        JsonNode? response = provider.SendJsonRequest(
            globalState,
            executionOptions,
            sqlExecutionStep,
            "archive_project",
            "POST",
            $"/api/v2/projects/{Uri.EscapeDataString(id)}/archive",
            null);

        // Answers data.id read from the response.
        return GetDataId(response);
    }

    private static object? UploadFile(
        GlobalState            globalState,
        ExecutionOptions       executionOptions,
        Basics.SqlExecutionStep? sqlExecutionStep,
        SparseArrayPool?       sparseArrayPool,
        IQueryStatePerExecution? queryStatePerExecution,
        Dictionary<string, object?>? arguments,
        IDataProvider?         dataProvider,
        object?                tag)
    {
        // The provider is checked first, then the file bytes, then the file name; a call missing
        // several arguments reports the first in this order.
        PipedriveProvider provider = AsPipedriveProvider(globalState, executionOptions, dataProvider);

        byte[] fileContents = GetRequiredBytes(globalState, executionOptions, arguments, "file_contents");
        string fileName = GetRequiredArgument(globalState, executionOptions, arguments, "file_name");

        // The file is attached by uploading it together with the ids of the objects.
        List<(string Name, string? Value)> attachments = new();
        // All seven ids are added, even those left empty; SendMultipartRequest drops null or empty
        // values, so only the ids given end up as form fields. lead_id is text while the others
        // are declared as int64, but all are sent as text fields.
        foreach (string parameterName in new[]
        {
            "deal_id",
            "person_id",
            "org_id",
            "product_id",
            "activity_id",
            "lead_id",
            "project_id",
        })
        {
            attachments.Add((parameterName, GetOptionalArgument(globalState, executionOptions, arguments, parameterName)));
        }

        // The file name is used both as the uploaded file's name and to pick its content type in
        // GetMimeType.
        return provider.UploadFileContents(
            globalState,
            executionOptions,
            sqlExecutionStep,
            fileName,
            fileContents,
            attachments);
    }

    /// <summary>
    ///   Uploads a file to Files and answers its id.
    /// </summary>
    private string? UploadFileContents(
        GlobalState      globalState,
        ExecutionOptions executionOptions,
        Basics.SqlExecutionStep? sqlExecutionStep,
        string           fileName,
        byte[]           fileContents,
        IEnumerable<(string Name, string? Value)> fields)
    {
        // Files always go to the v1 files path under the form field "file", and the answer is
        // data.id of the new file.
        return GetDataId(
            SendMultipartRequest(
                globalState,
                executionOptions,
                sqlExecutionStep,
                "upload_file",
                "/v1/files",
                "file",
                fileName,
                fileContents,
                fields));
    }

    private static object? DownloadFile(
        GlobalState            globalState,
        ExecutionOptions       executionOptions,
        Basics.SqlExecutionStep? sqlExecutionStep,
        SparseArrayPool?       sparseArrayPool,
        IQueryStatePerExecution? queryStatePerExecution,
        Dictionary<string, object?>? arguments,
        IDataProvider?         dataProvider,
        object?                tag)
    {
        // The id is required as text and escaped into the download path by DownloadFileBytes.
        PipedriveProvider provider = AsPipedriveProvider(globalState, executionOptions, dataProvider);
        string id = GetRequiredArgument(globalState, executionOptions, arguments, "id");

        // Returns the raw bytes, matching the blob return type registered for file_contents.
        return provider.DownloadFileBytes(
            globalState,
            executionOptions,
            sqlExecutionStep,
            id);
    }

    /// <summary>
    ///   Downloads the bytes of a file of Files.
    /// </summary>
    private byte[]? DownloadFileBytes(
        GlobalState      globalState,
        ExecutionOptions executionOptions,
        Basics.SqlExecutionStep? sqlExecutionStep,
        string           id)
    {
        // Unlike the mutations, this uses the cache settings configured for the connection, so a
        // repeated download may be served from the cache. It accepts any content type, because
        // file contents are returned as they are.
        return HttpWorker.GetBytesInternal(
            globalState,
            executionOptions,
            sqlExecutionStep,
            this,
            $"/v1/files/{Uri.EscapeDataString(id)}/download",
            "*/*",
            null,
            null,
            "DEFAULT",
            GetConfiguredCacheSettings(globalState, executionOptions),
            "pipedrive.file_contents",
            true,
            false,
            false,
            null,
            true,
            null,
            out _,
            null);
    }

    private static object? UploadProductImage(
        GlobalState            globalState,
        ExecutionOptions       executionOptions,
        Basics.SqlExecutionStep? sqlExecutionStep,
        SparseArrayPool?       sparseArrayPool,
        IQueryStatePerExecution? queryStatePerExecution,
        Dictionary<string, object?>? arguments,
        IDataProvider?         dataProvider,
        object?                tag)
    {
        // The product id only goes into the path, so it stays text and is escaped.
        PipedriveProvider provider = AsPipedriveProvider(globalState, executionOptions, dataProvider);

        string productId = GetRequiredArgument(globalState, executionOptions, arguments, "product_id");
        byte[] fileContents = GetRequiredBytes(globalState, executionOptions, arguments, "file_contents");
        string fileName = GetRequiredArgument(globalState, executionOptions, arguments, "file_name");

        // The image goes in the 'data' field of the multipart.
        JsonNode? picture = provider.SendMultipartRequest(
            globalState,
            executionOptions,
            sqlExecutionStep,
            "upload_product_image",
            $"/api/v2/products/{Uri.EscapeDataString(productId)}/images",
            "data",
            fileName,
            fileContents,
            Array.Empty<(string, string?)>());

        // Answers data.id of the image record from the response, not the product id.
        return GetDataId(picture);
    }

    private static object? AddCallLogRecording(
        GlobalState            globalState,
        ExecutionOptions       executionOptions,
        Basics.SqlExecutionStep? sqlExecutionStep,
        SparseArrayPool?       sparseArrayPool,
        IQueryStatePerExecution? queryStatePerExecution,
        Dictionary<string, object?>? arguments,
        IDataProvider?         dataProvider,
        object?                tag)
    {
        // Same argument order as the other uploads: call log id, then bytes, then file name.
        PipedriveProvider provider = AsPipedriveProvider(globalState, executionOptions, dataProvider);

        string callLogId = GetRequiredArgument(globalState, executionOptions, arguments, "call_log_id");
        byte[] fileContents = GetRequiredBytes(globalState, executionOptions, arguments, "file_contents");
        string fileName = GetRequiredArgument(globalState, executionOptions, arguments, "file_name");

        // The response is not read; only a failing request, which raises an exception, changes
        // what the caller sees.
        provider.SendMultipartRequest(
            globalState,
            executionOptions,
            sqlExecutionStep,
            "add_call_log_recording",
            $"/v1/callLogs/{Uri.EscapeDataString(callLogId)}/recordings",
            "file",
            fileName,
            fileContents,
            Array.Empty<(string, string?)>());

        // Returning the id that was passed in lets the function answer an id as the other uploads
        // do, even though nothing is read from the response.
        return callLogId;
    }

    /// <summary>
    ///   Creates a connection to Pipedrive.
    /// </summary>
    /// <param name="owner">State with global scope of a ADO.NET instance.</param>
    /// <param name="executionOptions">Configuration of the process.</param>
    /// <param name="sqlExecutionStep">Processing step within SQL statement execution.</param>
    public PipedriveProvider(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        Basics.SqlExecutionStep? sqlExecutionStep)
        : base(
            owner,
            executionOptions,
            sqlExecutionStep
        )
    {
    }

    /// <summary>
    ///   Name of the API.
    /// </summary>
    public override string? Name => "PipeDrive";

    /// <summary>
    ///   Name of the API to present to the user.
    /// </summary>
    public override string? DisplayName => "Pipedrive";

    /// <summary>
    ///   Shortened name of the API.
    /// </summary>
    public override string ShortName => "pipedrive";

    /// <summary>
    ///   Shortened name of the API.
    /// </summary>
    public override string Abbreviation => "ppd";

    /// <summary>
    ///   Description of the API.
    /// </summary>
    public override string? Description => "{res:fenladex_ppd_provider_description}";

    /// <summary>
    ///   Documentation of the REST API.
    /// </summary>
    public override string? Documentation => "https://developers.pipedrive.com/docs/api/v1";

    /// <summary>
    ///   URL to the platform technical documentation.
    /// </summary>
    public override string? PlatformTechnicalDocumentationURL => "https://developers.pipedrive.com/docs/api/v2/openapi.json";

    /// <summary>
    ///   Email address for the platform technical support.
    /// </summary>
    public override string? PlatformTechnicalSupportEmailAddress => null;

    /// <summary>
    ///   URL to the platform technical support.
    /// </summary>
    public override string? PlatformTechnicalSupportUrl => "https://devcommunity.pipedrive.com";

    /// <summary>
    ///   Phone number for the platform technical support.
    /// </summary>
    public override string? PlatformTechnicalSupportPhoneNumber => null;

    /// <summary>
    ///   Community for the platform technical support.
    /// </summary>
    public override string? PlatformTechnicalSupportDiscordCommunity => null;

    /// <summary>
    /// URL to the platform functional documentation.
    /// </summary>
    public override string? PlatformFunctionalDocumentationURL => "https://support.pipedrive.com";

    /// <summary>
    /// Email address for the platform functional support.
    /// </summary>
    public override string? PlatformFunctionalSupportEmailAddress => null;

    /// <summary>
    ///   URL to the platform functional support.
    /// </summary>
    public override string? PlatformFunctionalSupportUrl => "https://support.pipedrive.com";

    /// <summary>
    ///   Phone number for the platform functional support.
    /// </summary>
    public override string? PlatformFunctionalSupportPhoneNumber => null;

    /// <summary>
    ///   Community for the platform functional support.
    /// </summary>
    public override string? PlatformFunctionalSupportDiscordCommunity => null;

    /// <summary>
    ///   URL to the platform marketplace.
    /// </summary>
    public override string? PlatformMarketplaceUrl => "https://www.pipedrive.com/en/marketplace";

    /// <summary>
    ///   Standard user logon code.
    /// </summary>
    public override string? DefaultUserLogonCode => null;

    /// <summary>
    ///   Standard password.
    /// </summary>
    public override string? DefaultPassword => null;

    /// <summary>
    ///   Configurability of UserLogonCode.
    /// </summary>
    public override Editability UserLogonCodeMode => Editability.Never;

    /// <summary>
    ///   Configurability of Password.
    /// </summary>
    public override Editability PasswordMode => Editability.Auto;

    /// <summary>
    /// Initial value of the <cref>ConnectionId</cref> property if the provider is instantiated without one.
    /// </summary>
    public override Guid DefaultConnectionId => new Guid("8B1C5E2D-3F4A-4C6B-9D7E-1A2B3C4D5E6F");

    /// <summary>
    /// Label to show for specifying the UserLogonCode field, if any. Overrides the default label of 'Username'.
    /// </summary>
    public override string? UserLogOnCodeLabel => null;

    /// <summary>
    /// Label to show for specifying the Password field, if any. Overrides the default label of 'Password'.
    /// </summary>
    public override string? PasswordLabel => "{res:fenladex_ppd_api_token}";

    /// <summary>
    /// Hint to show for specifying the Password field, if any.
    /// </summary>
    public override string? PasswordHint => "{res:fenladex_ppd_api_token_hint}";

    /// <summary>
    /// Icon to display in multidatabase manager.
    /// </summary>
    public override string? IconResourceName16 => "pipedrive_16.png";

    /// <summary>
    /// Icon to display in multidatabase manager.
    /// </summary>
    public override string? IconResourceName32 => "pipedrive_32.png";

    /// <summary>
    /// Hint text for the UserLogonCode or Password fields to temporary replace the default text.
    /// </summary>
    public override string? UserLogonCodeHint => null;

    /// <summary>
    ///   URL to the documentation.
    /// </summary>
    public override string? DocumentationURL => null;

    /// <summary>
    /// Source Code to download.
    /// </summary>
    public override string? DownloadImplementationURL => null;

    /// <summary>
    ///   Can the existing solution be used in production without restrictions?
    /// </summary>
    public override bool IsProductionUseAllowed => true;

    /// <summary>
    ///   Identifies public available data sources, i.e. without the need of a user logon.
    /// </summary>
    public override bool IsPublicDataSource => false;

    /// <summary>
    /// Overriden discretion types per assessment type.
    /// </summary>
    public override IReadOnlyDictionary<string, DiscretionType> AssessedDiscretionTypes => DiscretionTypeMap4.ColumnDiscretionTypes;

    /// <summary>
    ///   Is the community edition code available.
    /// </summary>
    public override bool IsCommunityEdition => true;
}
