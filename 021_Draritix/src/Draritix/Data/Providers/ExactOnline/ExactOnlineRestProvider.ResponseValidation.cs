/*
 * Turns failure signals from the Exact Online REST service into translated exceptions, and routes
 * reads of provider-specific tables to the methods that produce their rows. ValidateResponseUrl
 * inspects the URL a request ended on, and CheckTokenDataForError inspects the parsed JSON body;
 * both throw, and both attach diagnostic entries to the exception's Data. CreateResponseException
 * only builds an exception from a response's Reason header, using GetErrorMessageForReason, and
 * leaves throwing it to its caller. BuildColumnCorrections precomputes per-field converters,
 * GetFieldNamesToKeep returns the ISet<string>? that FilterColumnCorrections accepts (null means
 * keep all), and CorrectRowDataTypes applies the corrections to a row in place.
 * GetDataForAddedApplicationTables dispatches on the table's full qualified name and resolves
 * incremental tables through the static IncrementalEntityTypeIds map.
 */
namespace Draritix.Data.Providers.ExactOnline;

using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

/// <summary>
/// Provider for the Exact Online REST API, see https://developers.exactonline.com/.
/// </summary>
public partial class ExactOnlineRestProvider
:
    ODataV2WithOAuthProviderBase,
    IDocumentManagement
{
    /// <summary>
    /// Keyed by a table's full qualified name, for example
    /// "ExactOnlineREST.Incremental.ItemsIncremental", and read only in the incremental branch of
    /// GetDataForAddedApplicationTables. The first element is a table name template whose
    /// "{division}" placeholder is replaced by the partition code. The second element is the entity
    /// type id, which must be positive before any incremental read starts.
    /// </summary>
    private static readonly Dictionary<string, (string incrementalTableName, int entityTypeId)> IncrementalEntityTypeIds;

    /// <summary>
    /// Runs after a request completes, using the URL that was requested and the URL the response
    /// actually came back from. An error page in the return URL becomes an exception carrying the
    /// URLs and the payload in its Data. Any other return URL goes on to the base class checks.
    /// </summary>
    protected override void ValidateResponseUrl(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string url,
        string returnUrl,
        string payload
    )
    {
        // The test is a plain substring match anywhere in returnUrl, so the error page name is
        // found even when it is followed by a query string.
        if (returnUrl.Contains("SysError500.aspx"))
        {
            // The error is marked as likely caused by the user only when all three substrings
            // occur together in the return URL. If any one of them is missing,
            // LikelyUserErrorCaused stays false.
            bool lookslikeIntegrated =
                returnUrl.Contains("Login.aspx")
                &&
                returnUrl.Contains("Exact.Web.Api.Entity")
                &&
                returnUrl.Contains(".DataService-");

            // The SQL exception is held in a ValidationException variable, so that type has to
            // derive from ValidationException. The user-facing message comes from the translation
            // table, and the remote service's own error text is not used.
            ValidationException exceptionToThrow =
                new DraritixSqlException(
                    owner,
                    executionOptions,
                    "itgeneor342",
                    ((ITranslator)Helpers.Translations)
                        .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor342_user_message"))
                    {
                        LikelyUserErrorCaused = lookslikeIntegrated
                    };

            // AddOrKeepUntyped keeps a value that is already stored under a key. Each key here is
            // distinct, so each of these diagnostics is added once to the fresh exception.
            exceptionToThrow.Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-exactonline-rest-deviating-url",
                    url);

            exceptionToThrow.Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-exactonline-rest-deviating-return-url",
                    returnUrl);

            // With a null or empty payload only the two URLs are recorded, and no payload or chunk
            // keys are added.
            if (!String.IsNullOrEmpty(payload))
            {
                // Stores a shortened copy of the payload for a quick look. The full text is kept
                // only through the numbered chunks below.
                exceptionToThrow.Data
                    .AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-exactonline-rest-deviating-payload",
                        payload.CutOutWithEllipsis(2000));

                // The chunk counter starts at zero and is raised after each chunk. A payload that
                // SplitPer cuts into three pieces therefore gives the keys -elt-0, -elt-1 and
                // -elt-2.
                int cnt = 0;
                foreach (string payloadxElt in payload.SplitPer(1000))
                {
                    exceptionToThrow.Data
                        .AddOrKeepUntyped(
                            owner,
                            executionOptions,
                            $"draritix-exactonline-rest-deviating-payload-elt-{cnt}",
                            payloadxElt);

                    cnt++;
                }
            }

            // Throwing here means the base validation never runs for an error page.
            throw exceptionToThrow;
        }

        // Reached only when the return URL does not contain the error page name.
        base.ValidateResponseUrl(owner, executionOptions, url, returnUrl, payload);
    }

    /// <summary>
    /// Determines relevant exception from an Exact error bit contained in the header.
    /// </summary>
    private Exception CreateResponseException(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Exception originalException,
        HttpWebResponsePayload response)
    {
        // Three outcomes follow: no headers at all, headers without a Reason value, or a Reason
        // value that is mapped to a specific code, message and hint. Each outcome wraps
        // originalException as the inner exception, so the transport failure stays visible.
        if (response.ResponseHeaders != null)
        {
            // The Reason header holds a token, optionally followed by a colon and details.
            // GetErrorMessageForReason turns that token into user text.
            string exactErrorBit = response.GetResponseHeader("Reason");

            // A missing header and an empty header value are treated alike and give the same
            // generic error code.
            if (String.IsNullOrEmpty(exactErrorBit))
            {
                return
                    new ValidationException(
                        owner,
                        executionOptions,
                        "itgeneor243",
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor243_user_message"),
                        innerException: originalException);
            }
            else
            {
                (string errorCode, string messageToUser, string hintToUser) = GetErrorMessageForReason(
                    owner,
                    executionOptions,
                    exactErrorBit);

                // The hint can be null here. That happens when the reason is not one of the known
                // tokens, because the default branch of GetErrorMessageForReason returns no hint.
                return
                    new ValidationException(
                        owner,
                        executionOptions,
                        errorCode,
                        messageToUser,
                        hintToUser,
                        innerException: originalException);
            }
        }
        else
        {
            // Used when the response carries no header collection at all. It gets a separate code
            // from the case of a missing Reason header.
            return
                new ValidationException(
                    owner,
                    executionOptions,
                    "itgeneor059",
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor059_user_message"),
                    innerException: originalException);
        }
    }

    /// <summary>
    /// Determines the relevant exception details to return to the user in response to an Exact error bit.
    /// </summary>
    private (string errorCode, string messageForUser, string hintForUser) GetErrorMessageForReason(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string exactErrorBit)
    {
        // A null or empty input returns a tuple of three nulls, and no translation is looked up.
        if (string.IsNullOrEmpty(exactErrorBit))
        {
            return
                (
                    default,
                    default,
                    default
                );
        }

        // Only the text before the first colon is matched. For example, "BlockedUser:abc" becomes
        // "BlockedUser", and "ExistingUserWithInvite:x" becomes "ExistingUserWithInvite", which
        // then falls to the default branch.
        int colonPos = exactErrorBit.IndexOf(':');
        if (colonPos != -1)
        {
            // Reason: ExistingUserWithInvite:<details>
            exactErrorBit = exactErrorBit.Substring(
                0,
                colonPos);
        }

        // The match is an ordinal, case-sensitive string comparison. "blockeduser" would therefore
        // go to the default branch.
        switch (exactErrorBit)
        {
            // Each known reason maps to its own error code and to a translated message and hint,
            // looked up under keys that share that code's number.
            case "BlockedUser":
                string blockedUserErrorCode = "itgeneor236";
                string blockedUserMessage = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor236_user_message");
                string blockedUserHint = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor236_hint");

                return
                    (
                        blockedUserErrorCode,
                        blockedUserMessage,
                        blockedUserHint
                    );
            case "InactiveUser":
                string inactiveUserErrorCode = "itgeneor237";
                string inactiveUserMessage = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor237_user_message");
                string inactiveUserHint = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor237_hint");

                return
                    (
                        inactiveUserErrorCode,
                        inactiveUserMessage,
                        inactiveUserHint
                    );
            case "BlockedCustomer":
                string blockedCustomerErrorCode = "itgeneor238";
                string blockedCustomerMessage = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor238_user_message");
                string blockedCustomerHint = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor238_hint");

                return
                    (
                        blockedCustomerErrorCode,
                        blockedCustomerMessage,
                        blockedCustomerHint
                    );
            case "LicenseExpired":
                string licenseExpiredErrorCode = "itgeneor239";
                string licenseExpiredMessage = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor239_user_message");
                string licenseExpiredHint = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor239_hint");

                return
                    (
                        licenseExpiredErrorCode,
                        licenseExpiredMessage,
                        licenseExpiredHint
                    );
            case "DivisionBlocked":
                string divisionBlockedErrorCode = "itgeneor240";
                string divisionBlockedMessage = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor240_user_message");
                string divisionBlockedHint = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor240_hint");

                return
                    (
                        divisionBlockedErrorCode,
                        divisionBlockedMessage,
                        divisionBlockedHint
                    );
            case "NoDivisionAccess":
                string noDivisionAccessErrorCode = "itgeneor241";
                string noDivisionAccessMessage = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor241_user_message");
                string noDivisionAccessHint = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor241_hint");

                return
                    (
                        noDivisionAccessErrorCode,
                        noDivisionAccessMessage,
                        noDivisionAccessHint
                    );
            // The hint for this reason is looked up in the same way as for the account and
            // division cases above it.
            case "TooEarlyToRefreshTokens":
                string tooEarlyToRefreshTokensErrorCode = "itgeneor361";
                string tooEarlyToRefreshTokensMessage = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor361_user_message");
                string tooEarlyToRefreshTokensHint = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor361_hint");

                return
                    (
                        tooEarlyToRefreshTokensErrorCode,
                        tooEarlyToRefreshTokensMessage,
                        tooEarlyToRefreshTokensHint
                    );
            // Unknown reasons get a single shared code. The stripped reason token is put into the
            // translated message, so the user still sees what the service reported.
            default:
                string noKnownHintForUnknownErrorsErrorCode = "itgeneor242";
                string noKnownHintForUnknownErrorsMessage = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor242_user_message_par1");
                // FormatSafe inserts exactErrorBit into the translated template. For example, a
                // reason of "Foo:bar" shows up as "Foo", because the colon part was cut off
                // earlier.
                noKnownHintForUnknownErrorsMessage = noKnownHintForUnknownErrorsMessage.FormatSafe(exactErrorBit);

                // No hint exists for unknown reasons, so the third element is null.
                return
                    (
                        noKnownHintForUnknownErrorsErrorCode,
                        noKnownHintForUnknownErrorsMessage,
                        null
                    );
        }
    }

    /// <summary>
    /// Checks a parsed JSON response that arrived with a success status for error objects the
    /// service puts into the body. It looks at the top-level error first and then at the error of
    /// each entry in a result array. The method returns normally only when neither is found.
    /// </summary>
    private void CheckTokenDataForError(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ObjectDefinition objectDefinition,
        JsonValueRef token)
    {
        // This check sits outside the try block, so a missing token raises its exception without
        // the debug entries that the catch block adds.
        if (token == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgeneor152",
                "Missing token.");
        }

        // Every exception thrown inside this block, including ones this method throws itself, gets
        // the object definition name and the token text attached before it is rethrown.
        try
        {
            // The data envelope is read from the "d" member. Its presence rules out the top-level
            // error check.
            JsonValueRef dataJsonElement = token["d"];
            // https://support.exactonline.com/community/s/knowledge-base#All-All-DNO-Content-rest_errors
            JsonValueRef errorJsonElement =
                dataJsonElement == null
                &&
                token.IsObject
                    ? token["error"]
                    : null;

            // A top-level error is looked for only when "d" is missing and the token is a JSON
            // object.
            if (errorJsonElement != null)
            {
                // The message is read only when the error element is an object. Otherwise
                // messageJsonElement stays null, and the whole error element becomes the text.
                JsonValueRef messageJsonElement =
                    errorJsonElement.IsObject
                        ? errorJsonElement["message"]
                        : null;

                // Handles both shapes of the message: {"message":{"value":"X"}} gives "X", and
                // {"message":"X"} gives the message element's own text.
                string error =
                    messageJsonElement != null && messageJsonElement.IsObject
                        ? messageJsonElement["value"]?.ToString()
                        : messageJsonElement?.ToString();

                // A missing message falls back to the full text of the error element. The table
                // name is filled in only when an object definition was passed.
                throw
                    new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgeneor936",
                        $"Exact Online answered an error instead of data, although with a status of success: " + (error ?? errorJsonElement.ToString()),
                        tableName:
                            objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
                    );
            }

            // When "d" is a property, its "results" member is read, which may itself be null. When
            // "d" is already an array, it is used as it is.
            if (dataJsonElement != null && dataJsonElement.IsProperty)
            {
                dataJsonElement = dataJsonElement["results"];
            }

            // Anything other than an array, such as a single object under "d", skips the per-entry
            // scan.
            if (dataJsonElement != null && dataJsonElement.IsArray)
            {
                // The scan stops at the first entry that carries an "error" member. Entries after
                // it are not examined.
                foreach (
                    JsonValueRef datagChildElement in dataJsonElement.Children
                )
                {
                    JsonValueRef entryErrorJsonElement =
                        datagChildElement["error"];

                    if (entryErrorJsonElement != null)
                    {
                        // The null-conditional chain gives null when "message" or "value" is
                        // missing, so an unusual error shape falls to the generic exception below
                        // and does not fail with a null reference.
                        string error =
                            entryErrorJsonElement["message"]?["value"]?.ToString();

                        // When a message value is present, it is shown to the user unchanged,
                        // under its own error code.
                        if (!string.IsNullOrEmpty(error))
                        {
                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgeneor149",
                                error);
                        }

                        // Without a readable message value, the raw JSON of the entry's error is
                        // put into a translated template under a second error code.
                        throw new ValidationException(
                            owner,
                            executionOptions,
                            "itgeneor150",
                            ((ITranslator)Helpers.Translations)
                                .GetTranslationOfKey(owner, executionOptions, "fenladex_eol_eor150_msg_par1")
                                .FormatSafe(
                                    entryErrorJsonElement.ToString()));
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Add relevant debug information, yet don't overwrite existing data.
            e.Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-exact-check-token-data-object-definition",
                    objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

            // AddOrKeepUntyped keeps existing values, so an exception that passes through more
            // than one of these handlers holds the innermost context.
            e.Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-exact-check-token-data-token",
                    token.ToString());

            // A bare throw rethrows with the original stack trace and the enriched Data.
            throw;
        }
    }

    /// <summary>
    /// Builds one correction for each requested field name that has column metadata and a
    /// converter. Names without metadata, and fields whose converter is null, are left out. The
    /// result keeps the order of fieldNames.
    /// </summary>
    private static ColumnCorrection[] BuildColumnCorrections(GlobalState owner, ExecutionOptions executionOptions, string[] fieldNames, JsonDatabaseColumnDefinitionCollection allFields)
    {
        // Each column definition is resolved to a .NET type, using its data type name and its
        // Nullable flag (a missing flag counts as false). That type then selects a converter from
        // object to the field type. The dictionary is keyed by column name.
        IDictionary<string, (Func<object, object> converter, Type fieldType)> metaForFields = allFields.Fields
            .Select(f => (field: f
                , fieldType: DotnetDataType.GetType(
                    owner,
                    executionOptions,
                    f.DotnetDataType,
                    f.Nullable.GetValueOrDefault())))
            .Select(f => (f.field
                , f.fieldType
                , converter: TypeUtility.GetTypeConverter(
                    owner,
                    executionOptions,
                    f.field,
                    f.fieldType,
                    f.field,
                    typeof(object))))
            .ToDictionarySafe(
                owner,
                executionOptions,
                f => f.field.Name,
                f => (f.converter, f.fieldType));

        // The capacity is fieldNames.Length, which is an upper bound, because skipped names add
        // nothing.
        List<ColumnCorrection> columnCorrections = new(fieldNames.Length);

        foreach (string fieldName in fieldNames)
        {
            // A field can be in the metadata and still be skipped when no converter was found for
            // its type.
            if (metaForFields.TryGetValue(fieldName, out var converterWithOriginal) && converterWithOriginal.converter != null)
            {
                // Nullable types are unwrapped, so an int? column is compared as int.
                Type dotnetDatatypeFieldType = Nullable.GetUnderlyingType(converterWithOriginal.fieldType) ?? converterWithOriginal.fieldType;
                // Only string, Guid, short, int, long and double get an exact-type shortcut. For
                // example, an int column whose value is already a boxed int is left alone by
                // CorrectRowDataTypes. Any other type, such as decimal or DateTime, gets a null
                // ColumnType, so its converter runs on every non-null value.
                Type fieldCorrectionType = dotnetDatatypeFieldType == typeof(string)
                                      || dotnetDatatypeFieldType == typeof(Guid)
                                      || dotnetDatatypeFieldType == typeof(short)
                                      || dotnetDatatypeFieldType == typeof(int)
                                      || dotnetDatatypeFieldType == typeof(long)
                                      || dotnetDatatypeFieldType == typeof(double)
                    ? dotnetDatatypeFieldType
                    : null;

                columnCorrections.Add(new ColumnCorrection(fieldName, converterWithOriginal.converter, fieldCorrectionType));
            }
        }

        return columnCorrections.ToArray();
    }

    /// <summary>
    /// Filters the pre-calculated column corrections to only the ones requested by the caller.
    /// </summary>
    private static ColumnCorrection[] FilterColumnCorrections(ColumnCorrection[] allCorrections, ISet<string>? keepFieldNames)
    {
        // Null means no narrowing is wanted, and the same array instance is returned without being
        // copied.
        if (keepFieldNames == null)
        {
            return allCorrections;
        }

        // Keeps the corrections whose column name is in the set. Names are matched with the set's
        // own comparer, and the original order is kept.
        return allCorrections
            .Where(bb => keepFieldNames.Contains(bb.ColumnName))
            .ToArray();
    }

    /// <summary>
    /// Returns the names of the fields in use together with the given column name,
    /// or null when all columns must be kept.
    /// </summary>
    private static ISet<string>? GetFieldNamesToKeep(QueryObject? queryObject, string? incrementalImageTableName)
    {
        // The setting is read from the runtime settings each time the method is called.
        var skipUnusedColumns =
            ExactOnlineIncrementalImageReadSettings.FromRuntimeSettings().SkipUnusedColumns;

        // When skipping unused columns is turned off, the null result tells
        // FilterColumnCorrections to keep every correction.
        if (!skipUnusedColumns)
        {
            return null;
        }

        // A missing query object or an empty list of fields in use also leads to null, that is, to
        // keeping all columns.
        var usedFields = queryObject?.FieldsInUse;

        // The set compares names with SqlUtility.ColumnNameComparer and always contains
        // incrementalImageTableName as well. For example, fields A and B with the name "T" give
        // {A, B, T}.
        return
            usedFields is not { Count: > 0 }
                ? null
                : new HashSet<string>(usedFields.Select(f => f.Name), SqlUtility.ColumnNameComparer)
                  {
                      incrementalImageTableName
                  };
    }

    /// <summary>
    /// Converts row values in place, using the corrections. Absent columns and null values are
    /// skipped, and so are values that already have the exact shortcut type. The fieldNames
    /// parameter is only used for the diagnostic text when an error occurs.
    /// </summary>
    private void CorrectRowDataTypes(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string[] fieldNames,
        NamedArray row,
        ColumnCorrection[] columnCorrections)
    {
        try
        {
            foreach (
                ColumnCorrection cc in columnCorrections
            )
            {
                string columnName = cc.ColumnName;

                if (row.TryGetValue(columnName, out var value) && value != null)
                {
                    // The comparison uses the exact runtime type. For a long column, a boxed int
                    // value does not match and still goes through the converter.
                    if (cc.ColumnType != null && value.GetType() == cc.ColumnType)
                    {
                        continue;
                    }

                    // The inner catch records which column and which value failed. The outer catch
                    // then adds the row as a whole.
                    try
                    {
                        value = cc.DataConversion.Invoke(value);
                    }
                    catch (Exception e)
                    {
                        // The value attached here is the original value, because the assignment
                        // from the converter did not complete.
                        e.Data
                            .AddOrKeepUntyped(
                                owner,
                                executionOptions,
                                "draritix-exact-online-correct-row-field-name",
                                columnName);

                        e.Data
                            .AddOrKeepUntyped(
                                owner,
                                executionOptions,
                                "draritix-exact-online-correct-row-value",
                                value?.ToString());

                        throw;
                    }

                    // The converted value replaces the original in the same row slot, so later
                    // readers of the row see the corrected type.
                    row[columnName] = value;
                }
            }
        }
        catch (Exception e)
        {
            // Add relevant debug information, yet don't overwrite existing data.
            e.Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-exact-online-correct-row-datatypes-field-names",
                    StringifyFormat.JoinNull(", ", fieldNames));

            // The full row text is attached next to the joined field names, which helps when
            // comparing the expected columns with the columns actually received.
            e.Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-exact-online-correct-row-row",
                    row.ToString());

            throw;
        }
    }

    /// <summary>
    /// Adds data for application tables.
    /// </summary>
    protected override IEnumerable<NamedArray>? GetDataForAddedApplicationTables(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ObjectDefinition objectDefinition,
        JsonDatabaseColumnDefinitionCollection allFields,
        string partitionCodeToQuery,
        QueryObject queryObject,
        ParameterList parameters,
        HashSet<string> selectFields,
        NamedArrayPool namedArrayPool,
        SparseArrayPool sparseArrayPool,
        NamedArrayRowConverter rowConverter
    )
    {
        // Every table handled here is read for a specific partition, so a missing partition code
        // stops the read before any dispatch.
        if (string.IsNullOrEmpty(partitionCodeToQuery))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgeneor326",
                "Missing partition code.");
        }

        // The full qualified name is the key for every case below and for the
        // IncrementalEntityTypeIds lookup.
        var tableFullQualifiedName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

        // Ordinal string matching decides which producer runs. A name not listed falls to the
        // default branch, which tries hardcoded lists and then the base class.
        switch (tableFullQualifiedName)
        {
            case "ExactOnlineHTML.Documents.ThumbnailByUrl":
                return
                    GetDataForAddedApplicationTableThumbnailByUrl(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition,
                        queryObject,
                        allFields,
                        parameters,
                        namedArrayPool
                    );

            case "ExactOnlineHTML.Documents.ThumbnailByRow":
                return
                    GetDataForAddedApplicationTableThumbnailByRow(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition,
                        queryObject,
                        allFields,
                        parameters,
                        namedArrayPool
                    );
            case "ExactOnlineHTML.Documents.AttachmentByUrl":
                return
                    GetDataForAddedApplicationTableAttachmentByUrl(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition,
                        queryObject,
                        allFields,
                        parameters,
                        namedArrayPool
                    );
            case "ExactOnlineHTML.Documents.AttachmentByRow":
                return
                    GetDataForAddedApplicationTableAttachmentByRow(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition,
                        queryObject,
                        allFields,
                        parameters,
                        namedArrayPool
                    );
            // The backup tables also receive the partition code and the selected fields, unlike
            // the document thumbnail and attachment tables above.
            case "ExactOnlineHTML.Unsupported.Backups":
                return
                    GetDataForAddedApplicationTableBackups(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition,
                        queryObject,
                        allFields,
                        partitionCodeToQuery,
                        parameters,
                        selectFields,
                        namedArrayPool
                    );
            case "ExactOnlineHTML.Unsupported.BackupContents":
                return
                    ReadBackupDivisions(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition,
                        queryObject,
                        allFields,
                        partitionCodeToQuery,
                        parameters,
                        selectFields,
                        namedArrayPool
                    );
            case "ExactOnlineREST.Internal.CompanyNames":
                return
                    ReadCategoryRows(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition,
                        queryObject,
                        allFields,
                        partitionCodeToQuery,
                        parameters,
                        selectFields,
                        namedArrayPool
                    );

            // https://support.exactonline.com/community/s/knowledge-base#All-All-DNO-Content-GENREFRESH539

            // Incremental Webservices entities: API changes on 21 May 2021
            // As of 21 May 2021, data-hungry Webservices were renewed, offering you a better and more efficient way to retrieve the data you need. This process is called incremental webservices. 
            // Your first call is an initial image, giving out all of the information regarding data you request for a specific moment in time. The well-renewed webservices offer you the possibility to store values in a timestamp.
            // Forward call
            // The first call is an initial image. The result of the first call ends with a timestamp, which is a code you can choose to store. Requesting more information via the next call which contains this same timestamp, returns a forward call, containing new, updated and deleted records from that timestamp until now. This new batch also ends with a timestamp, which you can store again.
            // For each request you need to use this latest timestamp to be able to retrieve the collected data batch.
            // Query options
            // When performing queries, you are able to order, sort and filter the results being returned. You can also group your filters as well. This way one can request a batch in a collection of entities under along with the filter and add the $Timestamp URL parameter with the latest called timestamp. E.g.
            // https://start.exactonline.nl/api/v1/14567891/bulk/Financial/GLAccountsIncremental?$filter=Code ge '100'&$expand=GLClassification_2&$timestamp=33804568
            // For each call you need to use the latest timestamp to be able to retrieve the batch of collected data.
            case "ExactOnlineREST.Incremental.ContactsIncremental":
            // All incremental tables share one path: look up the template and the entity id, build
            // the image table name for the partition, choose the expanded field list, check the
            // entity id, then read either from a known timestamp or through the locked path.
            case "ExactOnlineREST.Incremental.AccountsIncremental":
            case "ExactOnlineREST.Incremental.EmployeesIncremental":
            case "ExactOnlineREST.Incremental.GLClassificationsIncremental":
            case "ExactOnlineREST.Incremental.BankAccountsIncremental":
            case "ExactOnlineREST.Incremental.ItemsIncremental":
            case "ExactOnlineREST.Incremental.ItemStorageLocationsIncremental":
            case "ExactOnlineREST.Incremental.ItemWarehousesIncremental":
            case "ExactOnlineREST.Incremental.PurchaseOrderLinesIncremental":
            case "ExactOnlineREST.Incremental.QuotationsV2Incremental":
            case "ExactOnlineREST.Incremental.QuotationLinesV2Incremental":
            case "ExactOnlineREST.Incremental.SalesItemPricesIncremental":
            case "ExactOnlineREST.Incremental.SalesOrdersV2Incremental":
            case "ExactOnlineREST.Incremental.SalesOrderLinesV2Incremental":
            case "ExactOnlineREST.Incremental.SalesPriceListVolumeDiscountsIncremental":
            case "ExactOnlineREST.Incremental.SerialBatchNumbersIncremental":
            case "ExactOnlineREST.Incremental.ShopOrderMaterialPlansIncremental":
            case "ExactOnlineREST.Incremental.ShopOrderRoutingStepPlansIncremental":
            case "ExactOnlineREST.Incremental.ShopOrdersIncremental":
            case "ExactOnlineREST.Incremental.StockPositionsIncremental":
            case "ExactOnlineREST.Incremental.StockSerialBatchNumbersIncremental":
            case "ExactOnlineREST.Incremental.StorageLocationStockPositionsIncremental":
            case "ExactOnlineREST.Incremental.SupplierItemsIncremental":
            case "ExactOnlineREST.Incremental.BillOfMaterialMaterialsIncremental":
            case "ExactOnlineREST.Incremental.BillOfMaterialVersionsIncremental":
            case "ExactOnlineREST.Incremental.ShopOrderPurchasePlanningIncremental":
            case "ExactOnlineREST.Incremental.ShopOrderSubOrdersIncremental":
            case "ExactOnlineREST.Incremental.PurchaseItemPricesIncremental":
            case "ExactOnlineREST.Incremental.ProjectsIncremental":
            case "ExactOnlineREST.Incremental.AddressesIncremental":
            case "ExactOnlineREST.Incremental.DocumentsIncremental":
            case "ExactOnlineREST.Incremental.DocumentAttachmentsIncremental":
            case "ExactOnlineREST.Incremental.DocumentAttachmentFilesIncremental":
            case "ExactOnlineREST.Incremental.EmploymentContractsIncremental":
            case "ExactOnlineREST.Incremental.PayrollBankAccountsIncremental":
            case "ExactOnlineREST.Incremental.EmploymentOrganizationsIncremental":
            case "ExactOnlineREST.Incremental.EmploymentsIncremental":
            case "ExactOnlineREST.Incremental.EmploymentCLAsIncremental":
            case "ExactOnlineREST.Incremental.EmploymentSalariesIncremental":
            case "ExactOnlineREST.Incremental.GoodsDeliveryLinesIncremental":
            case "ExactOnlineREST.Incremental.EmploymentTaxAuthoritiesGeneralIncremental":
            case "ExactOnlineREST.Incremental.GLAccountsIncremental":
            case "ExactOnlineREST.Incremental.ProjectWBSIncremental":
            case "ExactOnlineREST.Incremental.SalesInvoiceLinesIncremental":
            case "ExactOnlineREST.Incremental.SubscriptionLinesIncremental":
            case "ExactOnlineREST.Incremental.GoodsDeliveriesIncremental":
            case "ExactOnlineREST.Incremental.TimeCostTransactionsIncremental":
            case "ExactOnlineREST.Incremental.PaymentTermsIncremental":
            case "ExactOnlineREST.Incremental.ProjectPlanningsIncremental":
            case "ExactOnlineREST.Incremental.TransactionLinesIncremental":
            case "ExactOnlineREST.Incremental.LeaveAbsenceHoursByDayIncremental":
            case "ExactOnlineREST.Incremental.SubscriptionsIncremental":

                // A table that is listed in these cases but missing from the map gets an exception
                // that names the table.
                if (!IncrementalEntityTypeIds.TryGetValue(
                        objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                        out var incrementalTable0)) {
                    throw
                        new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgeneor621",
                            $"Unsupported incremental table '" + objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep) +
                            "'.",
                            null,
                            null,
                            objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
                }

                var incrementalImageTableName = incrementalTable0.incrementalTableName;
                var entityTypeId = incrementalTable0.entityTypeId;

                // Fills in the partition. For example, a template "Image_{division}" with the
                // partition code "12345" becomes "Image_12345". A template without the placeholder
                // is used unchanged.
                string incrementalImageSelectionCriteria0 = incrementalImageTableName.Replace("{division}", partitionCodeToQuery);

                string expandSelectedFields;
                // Only the listed tables request their fields as required expanded. Any other
                // incremental table falls back to "*".
                if (
                    objectDefinition.TableName == StorageLocationStockPositionsIncrementalTable
                    || objectDefinition.TableName == ContactsIncrementalTable
                    || objectDefinition.TableName == GLClassificationsIncrementalTable
                    || objectDefinition.TableName == ItemsIncrementalTable
                    || objectDefinition.TableName == ItemStorageLocationsIncrementalTable
                    || objectDefinition.TableName == ItemWarehousesIncrementalTable
                    || objectDefinition.TableName == PurchaseOrderLinesIncrementalTable
                    || objectDefinition.TableName == QuotationsV2IncrementalTable
                    || objectDefinition.TableName == QuotationLinesV2IncrementalTable
                    || objectDefinition.TableName == SalesItemPricesIncrementalTable
                    || objectDefinition.TableName == SalesOrdersV2IncrementalTable
                    || objectDefinition.TableName == SalesOrderLinesV2IncrementalTable
                    || objectDefinition.TableName == SalesPriceListVolumeDiscountsIncrementalTable
                    || objectDefinition.TableName == SchedulesIncrementalTable
                    || objectDefinition.TableName == ScheduleEntriesIncrementalTable
                    || objectDefinition.TableName == SerialBatchNumbersIncrementalTable
                    || objectDefinition.TableName == ShopOrderMaterialPlansIncrementalTable
                    || objectDefinition.TableName == ShopOrderRoutingStepPlansIncrementalTable
                    || objectDefinition.TableName == ShopOrdersIncrementalTable
                    || objectDefinition.TableName == StockPositionsIncrementalTable
                    || objectDefinition.TableName == StockSerialBatchNumbersIncrementalTable
                    || objectDefinition.TableName == SupplierItemsIncrementalTable
                    || objectDefinition.TableName == BillOfMaterialMaterialsIncrementalTable
                    || objectDefinition.TableName == BillOfMaterialVersionsIncrementalTable
                    || objectDefinition.TableName == ShopOrderPurchasePlanningIncrementalTable
                    || objectDefinition.TableName == ShopOrderSubOrdersIncrementalTable
                    || objectDefinition.TableName == PurchaseItemPricesIncrementalTable
                    )
                {
                    expandSelectedFields = objectDefinition.GetFieldsAsRequiredExpanded(owner, executionOptions, sqlExecutionStep);
                }
                else
                {
                    expandSelectedFields = "*";
                }

                // https://support.exactonline.com/community/s/knowledge-base#All-All-DNO-Content-GENREFRESH539 lists entity IDs in a code block.
                // Check for always present entity type IDs.
                if (entityTypeId <= 0)
                {
                    // A zero or negative id in the map stops the read here, with a hint about how
                    // to obtain the id.
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgeneor816",
                        "The table " + tableFullQualifiedName + " has no entity type ID.",
                        "Please reach out to Exact Online Support to acquire the entity type ID.",
                        tableName: tableFullQualifiedName);
                }

                // When a synchronization timestamp can be derived from the query or its
                // parameters, data is read from that timestamp onward, and the locked path that
                // builds the image is not entered.
                if (TryDetermineSynchronizationTimestamp(
                        owner,
                        executionOptions,
                        queryObject,
                        parameters,
                        tableFullQualifiedName,
                        out var currentTimestampAsLong)
                   )
                {
                    return
                        GetDataForAddedApplicationTableIncrementalWithoutBuilding(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            objectDefinition,
                            allFields,
                            partitionCodeToQuery,
                            incrementalImageSelectionCriteria0,
                            expandSelectedFields,
                            selectFields,
                            currentTimestampAsLong,
                            namedArrayPool
                        );
                }

                // Otherwise the locked path runs, with the entity type id and the pools and row
                // converter. The false and null arguments are fixed for every incremental table in
                // this dispatcher.
                return
                    GetDataForAddedApplicationTableIncrementalLocked(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition,
                        queryObject,
                        allFields,
                        partitionCodeToQuery,
                        parameters,
                        incrementalImageSelectionCriteria0,
                        expandSelectedFields,
                        entityTypeId,
                        selectFields,
                        false,
                        null,
                        namedArrayPool,
                        sparseArrayPool,
                        rowConverter
                    );
            // The metadata tables below take the partition code but not the selected fields.
            case "ExactOnlineDataDictionary.DataDictionary.IncrementalEntityTypes":
                return
                    EnumerateEntityTypes(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition,
                        queryObject,
                        allFields,
                        partitionCodeToQuery,
                        parameters,
                        namedArrayPool
                    );
            case "ExactOnlineDataDictionary.DataDictionary.IncrementalLoadStatuses":
                return
                    GetIncrementalMetadataRows(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition,
                        queryObject,
                        allFields,
                        partitionCodeToQuery,
                        parameters,
                        namedArrayPool
                    );
            case "ExactOnlineDataDictionary.DataDictionary.IncrementalLoadStatistics":
                return
                    EnumerateIncrementalStatus(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition,
                        queryObject,
                        allFields,
                        partitionCodeToQuery,
                        parameters,
                        namedArrayPool
                    );
            case "ExactOnlineDataDictionary.DataDictionary.IncrementalLoadEventLogEntries":
                return
                    GetStatusRows(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition,
                        queryObject,
                        allFields,
                        partitionCodeToQuery,
                        parameters,
                        namedArrayPool
                    );
            case "ExactOnlineDataDictionary.DataDictionary.IncrementalLoadDataFiles":
                return
                    EnumerateIncrementalDataFiles(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition,
                        queryObject,
                        allFields,
                        partitionCodeToQuery,
                        parameters,
                        namedArrayPool
                    );
            case "ExactOnlineDataDictionary.DataDictionary.RowCounts":
                return
                    GetTableRowCounts(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition,
                        queryObject,
                        allFields,
                        partitionCodeToQuery,
                        parameters,
                        namedArrayPool
                    );
            // The fallback order is hardcoded lists first, then the base provider. A null result
            // from one stage means that stage does not handle the table.
            default:
                var resultF = GetDataForAddedApplicationTableHardcodedLists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    objectDefinition,
                    allFields,
                    partitionCodeToQuery,
                    parameters,
                    namedArrayPool
                );

                if (resultF == null)
                {
                    // The base call gets no row converter, unlike the incremental locked path.
                    resultF = base.GetDataForAddedApplicationTables(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition,
                        allFields,
                        partitionCodeToQuery,
                        queryObject,
                        parameters,
                        selectFields,
                        namedArrayPool,
                        sparseArrayPool
                    );
                }

                // Reached only when neither stage recognized the table, so every name that is not
                // handled fails clearly and never returns null.
                if (resultF == null)
                {
                    throw
                        new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgeneor827",
                            "Logic is missing for the table '" + tableFullQualifiedName + "'.");
                }

                return resultF;
        }
    }
}
