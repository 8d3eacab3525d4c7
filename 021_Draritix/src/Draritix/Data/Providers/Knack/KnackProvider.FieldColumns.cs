/*
 * Builds the column definitions for one Knack field and adds them to an object definition.
 * AddFieldColumns rejects null metadata, a null name set or a null definition first. It then picks
 * a base column name by normalizing the suggested name, the field Name or the field Key, in that
 * order. A switch on the Knack type does one of two things: it sets the type, updatability and
 * source path for a single main column added at the end, or it adds sub-columns directly and
 * clears defineColumn. Some sub-columns carry per-row delegates that compute values from the raw
 * JSON or download a file. Exceptions raised after validation get table and field context attached
 * before they are rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Knack;
public partial class KnackProvider {
    /// <summary>
    /// Defines the columns for a Knack field.
    /// </summary>
    private void AddFieldColumns(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      CacheSettings metadataCacheSettings,
      ObjectDefinition vtd,
      Applications.Field knackFieldMetadata,
      HashSet<string> existingFieldNames,
        bool generateBinaryData = false,
        string suggestedFieldName = null)
    {
        // These checks run before the try because the catch handler reads knackFieldMetadata and
        // vtd.
        if (knackFieldMetadata == null)
        {
            // Nothing has been added to vtd yet at this point, so failing here leaves the object
            // definition exactly as the caller passed it in.
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenknk036",
                "Missing Knack field metadata."
            );
        }

        // existingFieldNames is passed to every NormalizeObjectName call below, so it must not be
        // null even when a suggested name is given.
        if (existingFieldNames == null)
        {
            // The checks run in a fixed order. A call where both the metadata and the name set are
            // null therefore reports itgenknk036, not this code.
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenknk037",
                "Missing existing field names."
            );
        }

        // vtd receives every column added below and provides TableName to the catch handler.
        if (vtd == null)
        {
            // vtd is checked last of the three. When all three arguments are null, only the
            // metadata error surfaces.
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenknk038",
                "Missing object definition."
            );
        }

        // Failures from NormalizeObjectName, AddUniqueField, ProcessFieldWithType,
        // ProcessDecimalField and the guards below all reach the catch block. This holds only for
        // code that runs while this try is active.
        try
        {
            // 20111031: Normalization added.
            string normalizedFieldName =
                !string.IsNullOrEmpty(suggestedFieldName)
                    ?
                    DataUtility.NormalizeObjectName(
                        owner,
                        executionOptions,
                        suggestedFieldName,
                        existingFieldNames,
                        "c"
                    )
                    :
                    null
            ;

            // An empty or null suggestion is never passed to NormalizeObjectName. A suggestion
            // that normalizes to null or empty also falls through to Name. For example, a null
            // suggestedFieldName with Name "Customer" makes the next call normalize "Customer".
            if (string.IsNullOrEmpty(normalizedFieldName))
            {
                // Name is normalized only when the suggestion produced nothing, so a usable
                // suggestion always takes precedence over the field's Name.
                normalizedFieldName =
                    DataUtility.NormalizeObjectName(
                        owner,
                        executionOptions,
                        knackFieldMetadata.Name,
                        existingFieldNames,
                        "c"
                    );
            }

            // Key is the last fallback. It is used only when both the suggestion and Name give
            // nothing usable.
            if (string.IsNullOrEmpty(normalizedFieldName))
            {
                // All three attempts pass the same existingFieldNames set and the same "c"
                // argument. Only the input string differs between them.
                normalizedFieldName =
                    DataUtility.NormalizeObjectName(
                        owner,
                        executionOptions,
                        knackFieldMetadata.Key,
                        existingFieldNames,
                        "c"
                    );
            }

            // Reached only when the suggestion, Name and Key all normalize to null or empty.
            if (string.IsNullOrEmpty(normalizedFieldName))
            {
                // This check sits inside the try, unlike the three argument checks. Its exception
                // therefore gets the table and field context keys from the catch below.
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenknk039",
                    "Missing field name."
                );
            }

            // Rename of default Id field in Knack to avoid unusual behavior in Draritix SQL.
            if (string.Equals(normalizedFieldName, "record_id", StringComparison.OrdinalIgnoreCase))
            {
                // The comparison ignores case, and appending the key keeps the column apart from
                // other fields. For example, Record_ID with key field_5 becomes record_id_field_5,
                // in lower case whatever the original casing was. Sub-columns of this field then
                // build on the renamed base.
                normalizedFieldName = "record_id" + "_" + knackFieldMetadata.Key;
            }

            // The switch compares this value exactly and case-sensitively. A type written
            // "Number", for instance, reaches the default branch and its warning, not the number
            // case.
            string knackDataType = knackFieldMetadata.Type;
            // getValueDelegate is passed unchanged to the main column. The main column is
            // therefore read through its source path, not computed the way the timer columns are.
            JsonGetValueDelegate getValueDelegate = null;
            // Only the final main-column call reads isNullable. Every sub-column call in the
            // branches passes its own literal true in that position instead of this variable.
            bool isNullable = true;
            // Every branch of the type switch assigns isUpdatable except the null-type case. A
            // field with no type therefore keeps this initial true.
            bool isUpdatable = true;

            // These three are declared without values on purpose. C# definite assignment then
            // forces every case, including nested switches and else branches, to set all three
            // before they are read after the switch. A new branch that forgets one fails to
            // compile instead of picking up a value from somewhere else.
            string targetType;
            // When defineColumn is true, the final block adds one column under the plain
            // normalized name. When it is false, the branch has already added every column the
            // field gets, which for some connections is none.
            bool defineColumn;
            // Only the final block reads useRawValue, and only when defineColumn is true. It is
            // irrelevant for every branch that adds its columns directly.
            bool useRawValue;

            // A null Type has its own case: a raw string column with no warning. Unknown non-null
            // types fall through to default, which also logs a warning.
            switch (knackDataType)
            {
                // A field without a type still becomes a nullable string column read from
                // field_X_raw, so it is not dropped.
                case null:
                    // isUpdatable is not assigned in this branch. The resulting string column is
                    // therefore updatable through the initial value set above the switch.
                    targetType = "string";
                    defineColumn = true;
                    useRawValue = true;

                    break;

                // short_text, paragraph_text, rich_text, user_roles and password all produce the
                // same main column: an updatable string read from field_X_raw. Only the case label
                // differs.
                case "short_text":
                    targetType = "string";
                    isUpdatable = true;
                    defineColumn = true;
                    useRawValue = true;

                    break;

                // Same settings as short_text. A long text field gets no special type or length
                // handling in this method.
                case "paragraph_text":
                    targetType = "string";

                    isUpdatable = true;
                    defineColumn = true;
                    useRawValue = true;
                    break;

                // Only the column type differs from the text cases. The main column is typed
                // boolean and still reads field_X_raw and stays updatable.
                case "boolean":
                    targetType = "boolean";

                    isUpdatable = true;
                    defineColumn = true;
                    useRawValue = true;

                    break;

                // Each path through this block assigns all three unset locals. The nested switch
                // has a default, and the Format check has an else, so definite assignment holds
                // for every outcome.
                case "multiple_choice":
                    {
                        // Without Format, multiple_choice is treated like a single-value text
                        // field read from field_X_raw.
                        if (knackFieldMetadata.Format != null)
                        {
                            // Format is known to be non-null here. A null Format.Type matches no
                            // label, reaches default and logs a warning whose interpolated type
                            // text is empty.
                            switch (knackFieldMetadata.Format.Type)
                            {
                                // A multi-select field becomes one string column under the plain
                                // normalized name. It reads the whole field_X_raw value and is
                                // tagged DataFormat.MultipleChoice. defineColumn is false so the
                                // final block does not add a second column with the same name.
                                case "multi":
                                    // targetType is null because the final block is skipped. The
                                    // column type "string" is passed directly to AddUniqueField
                                    // below, together with DataFormat.ArrayAsCommaSeparatedString
                                    // as its format argument.
                                    targetType = null;

                                    // The multi column's own call passes null in the position
                                    // where the main-column call passes isUpdatable. This local
                                    // does not influence that column.
                                    isUpdatable = false;
                                    defineColumn = false;
                                    useRawValue = false;

                                    // Underlying value 'field_962_raw' included.
                                    AddUniqueField(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        vtd,
                                        normalizedFieldName,
                                        "string",
                                        true,
                                        null,
                                        $"{knackFieldMetadata.Key}_raw",
                                        knackFieldMetadata.Key,
                                        null,
                                        DataFormat.ArrayAsCommaSeparatedString,
                                        null,
                                        null,
                                        null,
                                        null
                                    );

                                    // This break leaves only the Format.Type switch. The break at
                                    // the end of the enclosing block then leaves the type switch.
                                    break;

                                // All single-value format types map to an updatable string column
                                // read from field_X_raw.
                                case "radio":
                                // These labels share one body, and matching is exact. A
                                // differently cased value such as "Radio" goes to the default
                                // branch and its warning.
                                case "checkbox":
                                case "checkboxes":
                                case "radios":
                                case "select":
                                case "single":
                                    // A single-choice field gets the same type, updatability and
                                    // source path as short_text. Only the serialized metadata on
                                    // the main column tells the two apart.
                                    targetType = "string";

                                    isUpdatable = true;
                                    defineColumn = true;
                                    useRawValue = true;

                                    break;

                                // An unknown format type still yields an updatable raw string
                                // column, and warning itgenknk053 records the type.
                                default:
                                    // The fallback column is identical to the single-value format
                                    // column. The only difference is the trace entry written
                                    // below.
                                    targetType = "string";

                                    isUpdatable = true;
                                    defineColumn = true;
                                    useRawValue = true;

                                    // The warning is written while the column is being defined. It
                                    // appears once for each time this field is processed, not for
                                    // each row read.
                                    DraritixTrace.WriteLine(
                                        owner,
                                        executionOptions,
                                        $"The Knack field format type '{knackFieldMetadata.Format.Type}' is not supported.",
                                        "itgenknk053",
                                        LoggingLevel.Warning
                                    );
                                    break;
                            }
                        }
                        else
                        {
                            // Same column as the single-value formats above, chosen when Format is
                            // absent.
                            targetType = "string";

                            isUpdatable = true;
                            defineColumn = true;
                            useRawValue = true;
                        }
                        // This break ends the whole multiple_choice case. The breaks inside the
                        // nested switch only leave that inner switch.
                        break;
                    }

                case "date_time":
                    // The value "datetime" is never read, because defineColumn is set to false
                    // below. The iso_timestamp member of field_X_raw is the only part of the value
                    // that gets a column.
                    targetType = "datetime";

                    // The ISO timestamp column below already uses the plain normalized name.
                    // defineColumn is false so the final block does not add a second column under
                    // that name.
                    isUpdatable = false;
                    defineColumn = false;
                    useRawValue = false;

                    // Underlying value 'field_962_raw' included.
                    ProcessFieldWithType(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        vtd,
                        knackFieldMetadata,
                        normalizedFieldName,
                        true,
                        $"{knackFieldMetadata.Key}_raw.iso_timestamp",
                        knackFieldMetadata.Key,
                        null,
                        null
                    );

                    // Only one column results from a date_time field. No separate column exposes
                    // other members of the raw date object.
                    break;

                // Numbers become decimal columns read from field_X_raw and remain updatable.
                case "number":
                    // number, currency and rating are identical in effect: each is an updatable
                    // decimal main column read from field_X_raw.
                    targetType = "decimal";

                    isUpdatable = true;
                    defineColumn = true;
                    useRawValue = true;

                    break;

                // An image field expands into suffix columns. For example, base name photo gives
                // photo_s3 (boolean); photo_type, photo_filename, photo_url and photo_thumb_url
                // (string); photo_size (int32); and photo_data (binary) only when
                // generateBinaryData is set. None of them is the bare name.
                case "image":
                    // targetType is set here but never read. Every image sub-column passes its own
                    // type literal, and defineColumn is false.
                    targetType = "string";

                    isUpdatable = false;
                    defineColumn = false;
                    useRawValue = false;

                    // Underlying value 'field_962_raw.s3' included.
                    AddUniqueField(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        vtd,
                        normalizedFieldName + "_s3",
                        "boolean",
                        true,
                        null,
                        knackFieldMetadata.Key + "_raw.s3",
                        null,
                        null,
                        null,
                        false,
                        null,
                        null,
                        null
                        );

                    // Type defined.
                    AddUniqueField(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        vtd,
                        normalizedFieldName + "_type",
                        "string",
                        true,
                        null,
                        knackFieldMetadata.Key + "_raw.type",
                        null,
                        null,
                        null,
                        false,
                        null,
                        null,
                        null
                        );

                    // Filename defined.
                    AddUniqueField(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        vtd,
                        normalizedFieldName + "_filename",
                        "string",
                        true,
                        null,
                        knackFieldMetadata.Key + "_raw.filename",
                        generateBinaryData ? knackFieldMetadata.Key : null,
                        null,
                        null,
                        false,
                        generateBinaryData ? "fileupload" : null,
                        generateBinaryData ? "filename" : null,
                        null
                        );

                    // URLs defined.
                    AddUniqueField(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        vtd,
                        normalizedFieldName + "_url",
                        "string",
                        true,
                        null,
                        knackFieldMetadata.Key + "_raw.url",
                        null,
                        null,
                        null,
                        false,
                        null,
                        null,
                        null
                        );

                    // thumb_url is exposed as its own column. The _data delegate below downloads
                    // only from url, never from thumb_url.
                    AddUniqueField(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        vtd,
                        normalizedFieldName + "_thumb_url",
                        "string",
                        true,
                        null,
                        knackFieldMetadata.Key + "_raw.thumb_url",
                        null,
                        null,
                        null,
                        false,
                        null,
                        null,
                        null
                        );

                    // The size is typed int32, so a value outside the int32 range cannot be
                    // represented in this column.
                    AddUniqueField(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        vtd,
                        normalizedFieldName + "_size",
                        "int32",
                        true,
                        null,
                        knackFieldMetadata.Key + "_raw.size",
                        null,
                        null,
                        null,
                        false,
                        null,
                        null,
                        null
                        );

                    // The _data column is added only on request. It shares the "fileupload" marker
                    // with _filename and passes the Knack field type as its last argument.
                    if (generateBinaryData)
                    {
                        // Binary defined.
                        AddUniqueField(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            vtd,
                            normalizedFieldName + "_data",
                            "binary",
                            true,
                            (_owner, _executionOptions, _sqlExecutionStep, _vtd, dataRow, columnName, additionalResultInformation, namedArray, columns, _field) =>
                            {
                                // This delegate runs once for every row that reads the _data
                                // column. It returns null without any request when the row is
                                // null, when field_X_raw is not an object, or when its url is
                                // missing or empty. Otherwise it downloads the file, so enabling
                                // generateBinaryData costs one download per such row.
                                string sourceFieldName = $"{knackFieldMetadata.Key}_raw";
                                // knackFieldMetadata is a captured parameter, so Key is read from
                                // that object each time a row is processed, not copied when the
                                // column is defined.
                                JsonValueRef nestedObject = dataRow?[sourceFieldName];

                                // Any raw value for which IsObject is false ends here. Only an
                                // object that carries a url member can lead to a download.
                                if (nestedObject == null || !nestedObject.IsObject)
                                {
                                    return null;
                                }

                                // url is the same member that the _url column above reads through
                                // the path field_X_raw.url.
                                JsonValueRef jvrPath = nestedObject["url"];

                                if (jvrPath == null)
                                {
                                    return null;
                                }

                                // A null or empty result of this conversion is rejected by the
                                // check below before any request is made.
                                string url = jvrPath.ToObject<string>();

                                if (string.IsNullOrEmpty(url))
                                {
                                    return null;
                                }
                                
                                // innerQuery stays null, so the download is made for the url
                                // alone, with no query object attached.
                                QueryObject innerQuery = null;

                                // metadataCacheSettings is captured from the enclosing call, not
                                // taken from the delegate's arguments. It is therefore fixed at
                                // the moment the column is defined.
                                byte[] binaryData = GetBytes(
                                    _owner,
                                    _executionOptions,
                                    _sqlExecutionStep,
                                    url,
                                    null,
                                    innerQuery,
                                    "*/*",
                                    null,
                                    metadataCacheSettings,
                                    false,
                                    true,
                                    true,
                                    "DownloadUrl",
                                    null,
                                    true, // Caching explicitly allowed.
                                    null,
                                    out ExecutionStatistics aggregatableNestedExecutionStatistics,
                                    null
                                );

                                // One logical IO row is counted for each download that returns,
                                // and the nested statistics from GetBytes are passed along with
                                // it.
                                base.IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, aggregatableNestedExecutionStatistics, 1L);

                                // The IO count just above uses owner, executionOptions and
                                // sqlExecutionStep from the defining call. GetBytes receives the
                                // per-row _owner, _executionOptions and _sqlExecutionStep. The
                                // byte array is returned as the _data cell with no length or
                                // content check.
                                return binaryData;
                            },
                            null,
                            knackFieldMetadata.Key,
                            null,
                            null,
                            false,
                            "fileupload",
                            "data",
                            generateBinaryData ? knackFieldMetadata.Type : null
                            );
                    }

                    // An image field ends with six columns, or seven when generateBinaryData is
                    // true. With base name photo, the seventh column is photo_data.
                    break;

                // The file branch builds the same six sub-columns and the same optional _data
                // column as image. It differs only in the thirteenth argument of _filename
                // (generateBinaryData) and of _data (true), where image passes false. At the
                // main-column call, that position holds isUpdatable.
                case "file":
                    // As in the image branch, this targetType is never read, because every
                    // sub-column passes its own type and defineColumn is false.
                    targetType = "string";

                    isUpdatable = false;
                    defineColumn = false;
                    useRawValue = false;

                    // Underlying value 'field_962_raw.s3' included.
                    AddUniqueField(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        vtd,
                        normalizedFieldName + "_s3",
                        "boolean",
                        true,
                        null,
                        knackFieldMetadata.Key + "_raw.s3",
                        null,
                        null,
                        null,
                        false,
                        null,
                        null,
                        null
                        );

                    // Type defined.
                    AddUniqueField(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        vtd,
                        normalizedFieldName + "_type",
                        "string",
                        true,
                        null,
                        knackFieldMetadata.Key + "_raw.type",
                        null,
                        null,
                        null,
                        false,
                        null,
                        null,
                        null
                        );

                    // Filename defined.
                    AddUniqueField(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        vtd,
                        normalizedFieldName + "_filename",
                        "string",
                        true,
                        null,
                        knackFieldMetadata.Key + "_raw.filename",
                        generateBinaryData ? knackFieldMetadata.Key : null,
                        null,
                        null,
                        generateBinaryData,
                        generateBinaryData ? "fileupload" : null,
                        generateBinaryData ? "filename" : null,
                        null
                        );

                    // URLs defined.
                    AddUniqueField(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        vtd,
                        normalizedFieldName + "_url",
                        "string",
                        true,
                        null,
                        knackFieldMetadata.Key + "_raw.url",
                        null,
                        null,
                        null,
                        false,
                        null,
                        null,
                        null
                        );

                    AddUniqueField(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        vtd,
                        normalizedFieldName + "_thumb_url",
                        "string",
                        true,
                        null,
                        knackFieldMetadata.Key + "_raw.thumb_url",
                        null,
                        null,
                        null,
                        false,
                        null,
                        null,
                        null
                        );

                    AddUniqueField(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        vtd,
                        normalizedFieldName + "_size",
                        "int32",
                        true,
                        null,
                        knackFieldMetadata.Key + "_raw.size",
                        null,
                        null,
                        null,
                        false,
                        null,
                        null,
                        null
                        );

                    // Same condition as for images. Without generateBinaryData there is no _data
                    // column, so no download delegate exists for this field.
                    if (generateBinaryData)
                    {
                        // Binary defined.
                        AddUniqueField(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            vtd,
                            normalizedFieldName + "_data",
                            "binary",
                            true,
                            (_owner, _executionOptions, _sqlExecutionStep, _vtd, dataRow, columnName, additionalResultInformation, namedArray, columns, _field) =>
                            {
                                // This delegate has the same per-row rules as the image branch: a
                                // null row, a non-object raw value, or a missing or empty url
                                // returns null without any request.
                                string sourceFieldName = $"{knackFieldMetadata.Key}_raw";
                                // Like the image delegate, this one builds the raw key from the
                                // captured metadata each time it runs.
                                JsonValueRef nestedObject = dataRow?[sourceFieldName];

                                // A raw value that is not an object yields a null _data cell, the
                                // same as a missing raw value.
                                if (nestedObject == null || !nestedObject.IsObject)
                                {
                                    return null;
                                }

                                // The download source is the url member, the same value the _url
                                // column of this field exposes.
                                JsonValueRef jvrPath = nestedObject["url"];

                                if (jvrPath == null)
                                {
                                    return null;
                                }

                                // The converted url must be non-empty to go further. Otherwise the
                                // cell stays null and no IO row is counted.
                                string url = jvrPath.ToObject<string>();

                                if (string.IsNullOrEmpty(url))
                                {
                                    return null;
                                }

                                // No query object is sent with the file download, as in the image
                                // branch.
                                QueryObject innerQuery = null;

                                byte[] binaryData = GetBytes(
                                    _owner,
                                    _executionOptions,
                                    _sqlExecutionStep,
                                    url,
                                    null,
                                    innerQuery,
                                    "*/*",
                                    null,
                                    metadataCacheSettings,
                                    false,
                                    true,
                                    true,
                                    "DownloadUrl",
                                    null,
                                    true, // Caching explicitly allowed.
                                    null,
                                    out ExecutionStatistics aggregatableNestedExecutionStatistics,
                                    null
                                );

                                // Like the image branch, this counts one logical IO row for each
                                // download that returns.
                                base.IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, aggregatableNestedExecutionStatistics, 1L);

                                // As in the image branch, the IO count uses the captured
                                // defining-call context while GetBytes uses the per-row arguments,
                                // and the bytes become the _data cell.
                                return binaryData;
                            },
                            null,
                            knackFieldMetadata.Key,
                            null,
                            null,
                            true,
                            "fileupload",
                            "data",
                            generateBinaryData ? knackFieldMetadata.Type : null);
                    }


                    // With the same base name, a file field produces the same column names as an
                    // image field: six, or seven with generateBinaryData.
                    break;

                // Format decides everything here. Input chooses between a street address and a
                // coordinate pair. For street addresses, Format.Format then chooses the column
                // layout.
                case "address":
                    {
                        // Without Format, an address becomes one updatable string column read from
                        // the plain key field_X, not field_X_raw, because useRawValue is false.
                        if (knackFieldMetadata.Format != null)
                        {
                            // Input is matched exactly. A null Input falls to default, and its
                            // warning shows an empty input value.
                            switch (knackFieldMetadata.Format.Input)
                            {
                                // Input "address" is split by Format. US and international produce
                                // the same five string columns: _street, _street2, _city, _state
                                // and _zip. international_country adds _country. Each part reads
                                // field_X_raw.part, with field_X.part as the second path.
                                case "address":
                                    // A null Format.Format matches no label and goes to default.
                                    // The result is the plain-key string column and warning
                                    // itgenknk054 with an empty format value.
                                    switch (knackFieldMetadata.Format.Format)
                                    {
                                        // For example, base name home with key field_7 gives
                                        // home_street read from field_7_raw.street, with
                                        // field_7.street as the second path. home_street2,
                                        // home_city, home_state and home_zip follow the same
                                        // pattern.
                                        case "US":
                                            // targetType can be null here because defineColumn is
                                            // false, so the type guard after the switch never runs
                                            // for this field.
                                            targetType = null;

                                            isUpdatable = false;
                                            defineColumn = false;
                                            useRawValue = false;

                                            // The sub-columns are added in a fixed order: street,
                                            // street2, city, state, zip and, with geocoding,
                                            // latitude and longitude.
                                            AddUniqueField(
                                                owner,
                                                executionOptions,
                                                sqlExecutionStep,
                                                vtd,
                                                normalizedFieldName + "_street",
                                                "string",
                                                true,
                                                null,
                                                $"{knackFieldMetadata.Key}_raw.street",
                                                knackFieldMetadata.Key + ".street",
                                                null,
                                                null,
                                                null,
                                                null,
                                                null,
                                                null
                                            );
                                            AddUniqueField(
                                                owner,
                                                executionOptions,
                                                sqlExecutionStep,
                                                vtd,
                                                normalizedFieldName + "_street2",
                                                "string",
                                                true,
                                                null,
                                                $"{knackFieldMetadata.Key}_raw.street2",
                                                knackFieldMetadata.Key + ".street2",
                                                null,
                                                null,
                                                null,
                                                null,
                                                null,
                                                null
                                            );
                                            AddUniqueField(
                                                owner,
                                                executionOptions,
                                                sqlExecutionStep,
                                                vtd,
                                                normalizedFieldName + "_city",
                                                "string",
                                                true,
                                                null,
                                                $"{knackFieldMetadata.Key}_raw.city",
                                                knackFieldMetadata.Key + ".city",
                                                null,
                                                null,
                                                null,
                                                null,
                                                null,
                                                null
                                            );
                                            AddUniqueField(
                                                owner,
                                                executionOptions,
                                                sqlExecutionStep,
                                                vtd,
                                                normalizedFieldName + "_state",
                                                "string",
                                                true,
                                                null,
                                                $"{knackFieldMetadata.Key}_raw.state",
                                                knackFieldMetadata.Key + ".state",
                                                null,
                                                null,
                                                null,
                                                null,
                                                null,
                                                null
                                            );
                                            AddUniqueField(
                                                owner,
                                                executionOptions,
                                                sqlExecutionStep,
                                                vtd,
                                                normalizedFieldName + "_zip",
                                                "string",
                                                true,
                                                null,
                                                $"{knackFieldMetadata.Key}_raw.zip",
                                                knackFieldMetadata.Key + ".zip",
                                                null,
                                                null,
                                                null,
                                                null,
                                                null,
                                                null
                                            );

                                            // Geocoding allowed.
                                            if (knackFieldMetadata.Format.EnableGeoCoding)
                                            {
                                                // Coordinate columns exist only when EnableGeoCoding
                                                // is set. Otherwise no _latitude or _longitude
                                                // column is defined, whatever the data holds.
                                                AddUniqueField(
                                                    owner,
                                                    executionOptions,
                                                    sqlExecutionStep,
                                                    vtd,
                                                    normalizedFieldName + "_latitude",
                                                    "decimal",
                                                    true,
                                                    null,
                                                    $"{knackFieldMetadata.Key}_raw.latitude",
                                                    knackFieldMetadata.Key + ".latitude",
                                                    null,
                                                    null,
                                                    null,
                                                    null,
                                                    null,
                                                    null
                                                );
                                                AddUniqueField(
                                                    owner,
                                                    executionOptions,
                                                    sqlExecutionStep,
                                                    vtd,
                                                    normalizedFieldName + "_longitude",
                                                    "decimal",
                                                    true,
                                                    null,
                                                    $"{knackFieldMetadata.Key}_raw.longitude",
                                                    knackFieldMetadata.Key + ".longitude",
                                                    null,
                                                    null,
                                                    null,
                                                    null,
                                                    null,
                                                    null
                                                );
                                            }

                                            break;

                                        // international repeats the US calls exactly: the same
                                        // names, types and both paths. The two formats differ only
                                        // in the Format string that selects them.
                                        case "international":
                                            targetType = null;

                                            isUpdatable = false;
                                            defineColumn = false;
                                            useRawValue = false;

                                            // With geocoding off, this layout yields five columns,
                                            // the same count as the US layout.
                                            AddUniqueField(
                                                owner,
                                                executionOptions,
                                                sqlExecutionStep,
                                                vtd,
                                                normalizedFieldName + "_street",
                                                "string",
                                                true,
                                                null,
                                                $"{knackFieldMetadata.Key}_raw.street",
                                                knackFieldMetadata.Key + ".street",
                                                null,
                                                null,
                                                null,
                                                null,
                                                null,
                                                null
                                            );
                                            AddUniqueField(
                                                owner,
                                                executionOptions,
                                                sqlExecutionStep,
                                                vtd,
                                                normalizedFieldName + "_street2",
                                                "string",
                                                true,
                                                null,
                                                $"{knackFieldMetadata.Key}_raw.street2",
                                                knackFieldMetadata.Key + ".street2",
                                                null,
                                                null,
                                                null,
                                                null,
                                                null,
                                                null
                                            );
                                            AddUniqueField(
                                                owner,
                                                executionOptions,
                                                sqlExecutionStep,
                                                vtd,
                                                normalizedFieldName + "_city",
                                                "string",
                                                true,
                                                null,
                                                $"{knackFieldMetadata.Key}_raw.city",
                                                knackFieldMetadata.Key + ".city",
                                                null,
                                                null,
                                                null,
                                                null,
                                                null,
                                                null
                                            );
                                            AddUniqueField(
                                                owner,
                                                executionOptions,
                                                sqlExecutionStep,
                                                vtd,
                                                normalizedFieldName + "_state",
                                                "string",
                                                true,
                                                null,
                                                $"{knackFieldMetadata.Key}_raw.state",
                                                knackFieldMetadata.Key + ".state",
                                                null,
                                                null,
                                                null,
                                                null,
                                                null,
                                                null
                                            );
                                            AddUniqueField(
                                                owner,
                                                executionOptions,
                                                sqlExecutionStep,
                                                vtd,
                                                normalizedFieldName + "_zip",
                                                "string",
                                                true,
                                                null,
                                                $"{knackFieldMetadata.Key}_raw.zip",
                                                knackFieldMetadata.Key + ".zip",
                                                null,
                                                null,
                                                null,
                                                null,
                                                null,
                                                null
                                            );

                                            // Geocoding allowed.
                                            if (knackFieldMetadata.Format.EnableGeoCoding)
                                            {
                                                // Same geocoding rule as the US format: two decimal
                                                // columns only when EnableGeoCoding is true.
                                                AddUniqueField(
                                                    owner,
                                                    executionOptions,
                                                    sqlExecutionStep,
                                                    vtd,
                                                    normalizedFieldName + "_latitude",
                                                    "decimal",
                                                    true,
                                                    null,
                                                    $"{knackFieldMetadata.Key}_raw.latitude",
                                                    knackFieldMetadata.Key + ".latitude",
                                                    null,
                                                    null,
                                                    null,
                                                    null,
                                                    null,
                                                    null
                                                );
                                                AddUniqueField(
                                                    owner,
                                                    executionOptions,
                                                    sqlExecutionStep,
                                                    vtd,
                                                    normalizedFieldName + "_longitude",
                                                    "decimal",
                                                    true,
                                                    null,
                                                    $"{knackFieldMetadata.Key}_raw.longitude",
                                                    knackFieldMetadata.Key + ".longitude",
                                                    null,
                                                    null,
                                                    null,
                                                    null,
                                                    null,
                                                    null
                                                );
                                            }

                                            break;

                                        // international_country yields street, street2, city,
                                        // state, zip and country. With geocoding it also yields
                                        // latitude and longitude, for up to eight columns.
                                        case "international_country":
                                            targetType = null;

                                            isUpdatable = false;
                                            defineColumn = false;
                                            useRawValue = false;

                                            // The first five calls match the international layout,
                                            // so existing column names stay the same when a field
                                            // switches between the two formats.
                                            AddUniqueField(
                                                owner,
                                                executionOptions,
                                                sqlExecutionStep,
                                                vtd,
                                                normalizedFieldName + "_street",
                                                "string",
                                                true,
                                                null,
                                                $"{knackFieldMetadata.Key}_raw.street",
                                                knackFieldMetadata.Key + ".street",
                                                null,
                                                null,
                                                null,
                                                null,
                                                null,
                                                null
                                            );
                                            AddUniqueField(
                                                owner,
                                                executionOptions,
                                                sqlExecutionStep,
                                                vtd,
                                                normalizedFieldName + "_street2",
                                                "string",
                                                true,
                                                null,
                                                $"{knackFieldMetadata.Key}_raw.street2",
                                                knackFieldMetadata.Key + ".street2",
                                                null,
                                                null,
                                                null,
                                                null,
                                                null,
                                                null
                                            );
                                            AddUniqueField(
                                                owner,
                                                executionOptions,
                                                sqlExecutionStep,
                                                vtd,
                                                normalizedFieldName + "_city",
                                                "string",
                                                true,
                                                null,
                                                $"{knackFieldMetadata.Key}_raw.city",
                                                knackFieldMetadata.Key + ".city",
                                                null,
                                                null,
                                                null,
                                                null,
                                                null,
                                                null
                                            );
                                            AddUniqueField(
                                                owner,
                                                executionOptions,
                                                sqlExecutionStep,
                                                vtd,
                                                normalizedFieldName + "_state",
                                                "string",
                                                true,
                                                null,
                                                $"{knackFieldMetadata.Key}_raw.state",
                                                knackFieldMetadata.Key + ".state",
                                                null,
                                                null,
                                                null,
                                                null,
                                                null,
                                                null
                                            );
                                            AddUniqueField(
                                                owner,
                                                executionOptions,
                                                sqlExecutionStep,
                                                vtd,
                                                normalizedFieldName + "_zip",
                                                "string",
                                                true,
                                                null,
                                                $"{knackFieldMetadata.Key}_raw.zip",
                                                knackFieldMetadata.Key + ".zip",
                                                null,
                                                null,
                                                null,
                                                null,
                                                null,
                                                null
                                            );
                                            // _country is the only column that
                                            // international_country adds beyond the international
                                            // layout.
                                            AddUniqueField(
                                                owner,
                                                executionOptions,
                                                sqlExecutionStep,
                                                vtd,
                                                normalizedFieldName + "_country",
                                                "string",
                                                true,
                                                null,
                                                $"{knackFieldMetadata.Key}_raw.country",
                                                knackFieldMetadata.Key + ".country",
                                                null,
                                                null,
                                                null,
                                                null,
                                                null,
                                                null
                                            );

                                            // Geocoding allowed.
                                            if (knackFieldMetadata.Format.EnableGeoCoding)
                                            {
                                                // Same geocoding rule: two decimal columns only when
                                                // EnableGeoCoding is true.
                                                AddUniqueField(
                                                    owner,
                                                    executionOptions,
                                                    sqlExecutionStep,
                                                    vtd,
                                                    normalizedFieldName + "_latitude",
                                                    "decimal",
                                                    true,
                                                    null,
                                                    $"{knackFieldMetadata.Key}_raw.latitude",
                                                    knackFieldMetadata.Key + ".latitude",
                                                    null,
                                                    null,
                                                    null,
                                                    null,
                                                    null,
                                                    null
                                                );
                                                AddUniqueField(
                                                    owner,
                                                    executionOptions,
                                                    sqlExecutionStep,
                                                    vtd,
                                                    normalizedFieldName + "_longitude",
                                                    "decimal",
                                                    true,
                                                    null,
                                                    $"{knackFieldMetadata.Key}_raw.longitude",
                                                    knackFieldMetadata.Key + ".longitude",
                                                    null,
                                                    null,
                                                    null,
                                                    null,
                                                    null,
                                                    null
                                                );
                                            }

                                            break;

                                        // An unknown address format falls back to one updatable
                                        // string column read from the plain key field_X, with
                                        // warning itgenknk054.
                                        default:
                                            // The address fallbacks are the only ones in this
                                            // method whose main column reads field_X. The other
                                            // fallbacks read field_X_raw.
                                            targetType = "string";

                                            isUpdatable = true;
                                            defineColumn = true;
                                            useRawValue = false;

                                            DraritixTrace.WriteLine(
                                                owner,
                                                executionOptions,
                                                $"The Knack field format '{knackFieldMetadata.Format.Format}' is not supported.",
                                                "itgenknk054",
                                                LoggingLevel.Warning
                                            );

                                            break;
                                    }

                                    break;

                                // lat_long input yields only the two decimal coordinate columns,
                                // with no EnableGeoCoding check and no street parts.
                                case "lat_long":
                                    // For example, base name site with key field_8 gives
                                    // site_latitude and site_longitude, read from
                                    // field_8_raw.latitude and field_8_raw.longitude.
                                    targetType = null;

                                    isUpdatable = false;
                                    defineColumn = false;
                                    useRawValue = false;

                                    // Both coordinate columns are typed decimal, as in the
                                    // geocoded street layouts, so the coordinate columns share a
                                    // type across input modes.
                                    AddUniqueField(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        vtd,
                                        normalizedFieldName + "_latitude",
                                        "decimal",
                                        true,
                                        null,
                                        $"{knackFieldMetadata.Key}_raw.latitude",
                                        $"{knackFieldMetadata.Key}.latitude",
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null
                                    );
                                    AddUniqueField(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        vtd,
                                        normalizedFieldName + "_longitude",
                                        "decimal",
                                        true,
                                        null,
                                        $"{knackFieldMetadata.Key}_raw.longitude",
                                        $"{knackFieldMetadata.Key}.longitude",
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null
                                    );

                                    break;

                                // An unknown input falls back like an unknown address format: a
                                // string column from the plain key and warning itgenknk055.
                                default:
                                    // This fallback keeps the field as a single string column even
                                    // when its input mode is unrecognized, so the field still
                                    // appears in the schema.
                                    targetType = "string";

                                    isUpdatable = true;
                                    defineColumn = true;
                                    useRawValue = false;

                                    DraritixTrace.WriteLine(
                                        owner,
                                        executionOptions,
                                        $"The Knack field format input '{knackFieldMetadata.Format.Input}' is not supported.",
                                        "itgenknk055",
                                        LoggingLevel.Warning
                                    );

                                    break;
                            }
                        }
                        else
                        {
                            // Same column as the two address fallbacks, but no warning is written,
                            // because a missing Format is not reported as unsupported.
                            targetType = "string";

                            isUpdatable = true;
                            defineColumn = true;
                            useRawValue = false;
                        }
                        break;
                    }

                // The column suffixes differ from the JSON member names: first becomes _firstname,
                // middle becomes _middlename and last becomes _lastname, while title stays _title.
                // For example, base name person with key field_3 gives person_firstname, read from
                // field_3_raw.first.
                case "name":
                    // A name field always yields exactly four columns. None of them holds the
                    // whole name as one value.
                    targetType = null;

                    isUpdatable = false;
                    defineColumn = false;
                    useRawValue = false;

                    // title reads field_X_raw.title and passes field_X.title as the second path.
                    // The other three parts follow the same two-path pattern.
                    AddUniqueField(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        vtd,
                        normalizedFieldName + "_title",
                        "string",
                        true,
                        null,
                        $"{knackFieldMetadata.Key}_raw.title",
                        $"{knackFieldMetadata.Key}.title",
                        null,
                        null,
                        null,
                        null,
                        null,
                        null
                    );

                    AddUniqueField(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        vtd,
                        normalizedFieldName + "_firstname",
                        "string",
                        true,
                        null,
                        $"{knackFieldMetadata.Key}_raw.first",
                        $"{knackFieldMetadata.Key}.first",
                        null,
                        null,
                        null,
                        null,
                        null,
                        null
                    );

                    AddUniqueField(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        vtd,
                        normalizedFieldName + "_middlename",
                        "string",
                        true,
                        null,
                        $"{knackFieldMetadata.Key}_raw.middle",
                        $"{knackFieldMetadata.Key}.middle",
                        null,
                        null,
                        null,
                        null,
                        null,
                        null
                    );

                    AddUniqueField(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        vtd,
                        normalizedFieldName + "_lastname",
                        "string",
                        true,
                        null,
                        $"{knackFieldMetadata.Key}_raw.last",
                        $"{knackFieldMetadata.Key}.last",
                        null,
                        null,
                        null,
                        null,
                        null,
                        null
                    );

                    break;

                // A link becomes _url and _label. Both read field_X_raw and use field_X.url or
                // field_X.label as the second path.
                case "link":
                    // For example, base name site with key field_4 gives site_url and site_label.
                    targetType = null;

                    isUpdatable = false;
                    defineColumn = false;
                    useRawValue = false;

                    // The link's url is exposed only as text. No download delegate is attached
                    // here, unlike the _data column of image and file fields.
                    AddUniqueField(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        vtd,
                        normalizedFieldName + "_url",
                        "string",
                        true,
                        null,
                        $"{knackFieldMetadata.Key}_raw.url",
                        $"{knackFieldMetadata.Key}.url",
                        null,
                        null,
                        null,
                        null,
                        null,
                        null
                    );

                    AddUniqueField(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        vtd,
                        normalizedFieldName + "_label",
                        "string",
                        true,
                        null,
                        $"{knackFieldMetadata.Key}_raw.label",
                        $"{knackFieldMetadata.Key}.label",
                        null,
                        null,
                        null,
                        null,
                        null,
                        null
                    );

                    break;

                // An email becomes _email and _label, for example contact_email read from
                // field_9_raw.email. No column keeps the bare name.
                case "email":
                    // For example, base name contact with key field_9 gives contact_email and
                    // contact_label.
                    targetType = null;

                    isUpdatable = false;
                    defineColumn = false;
                    useRawValue = false;

                    // The second path is field_X.email, so both the raw and the plain form of the
                    // field are referenced for this column.
                    AddUniqueField(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        vtd,
                        normalizedFieldName + "_email",
                        "string",
                        true,
                        null,
                        $"{knackFieldMetadata.Key}_raw.email",
                        $"{knackFieldMetadata.Key}.email",
                        null,
                        null,
                        null,
                        null,
                        null,
                        null
                    );
                    AddUniqueField(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        vtd,
                        normalizedFieldName + "_label",
                        "string",
                        true,
                        null,
                        $"{knackFieldMetadata.Key}_raw.label",
                        $"{knackFieldMetadata.Key}.label",
                        null,
                        null,
                        null,
                        null,
                        null,
                        null
                    );

                    break;

                case "phone":
                    // Phone takes the plain normalized name through the call below. defineColumn
                    // is false so the final block does not add that name a second time.
                    targetType = null;

                    // The slot where the main-column call passes isUpdatable holds null in the
                    // phone call below, so this local has no effect on the phone column.
                    isUpdatable = false;
                    defineColumn = false;
                    useRawValue = false;

                    // Only the full number, read from field_X_raw.full, is kept for a phone field.
                    AddUniqueField(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        vtd,
                        normalizedFieldName,
                        "string",
                        true,
                        null,
                        $"{knackFieldMetadata.Key}_raw.full",
                        knackFieldMetadata.Key,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null
                    );

                    // The phone column's second path is the bare key field_X, not a member path
                    // like the field_X.part paths used by name, link and email.
                    break;

                // https://support.knack.com/hc/en-us/articles/360037006292-Rich-Text-formatting
                case "rich_text":
                    // rich_text gets the same updatable raw string column as short_text. No
                    // conversion of the value happens in this method.
                    targetType = "string";

                    isUpdatable = true;
                    defineColumn = true;
                    useRawValue = true;

                    break;

                case "currency":
                    // Same column settings as number: an updatable decimal main column read from
                    // field_X_raw.
                    targetType = "decimal";

                    isUpdatable = true;

                    defineColumn = true;
                    useRawValue = true;
                    break;

                // The auto number is still defined as a column, but isUpdatable is false.
                case "auto_increment":
                    // The column is typed decimal, like number, rather than an integer type.
                    targetType = "decimal";

                    isUpdatable = false;
                    defineColumn = true;
                    useRawValue = true;

                    break;

                case "timer":
                    {
                        // targetType is null because none of the four timer columns uses it. Each
                        // timer call passes its own type or goes through ProcessFieldWithType.
                        targetType = null;

                        // defineColumn is false for timers, so the final block adds no column
                        // under the bare normalized name.
                        isUpdatable = false; // Cannot be updated since it is a time record.
                        defineColumn = false;
                        useRawValue = false;

                        // Timer columns have no source path. Each value is computed per row by a
                        // delegate from field_X_raw.times. A timer field therefore produces four
                        // columns: _from_min, _to_max, _stop_count and _total_time. For example,
                        // the normalized name work gives work_from_min up to work_total_time.
                        ProcessFieldWithType(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            vtd,
                            knackFieldMetadata,
                            normalizedFieldName + "_from_min",
                            true,
                            null,
                            null,
                            false,
                            (_owner, _executionOptions, _sqlExecutionStep, _vtd, dataRow, columnName, additionalResultInformation, namedArray, columns, _field) =>
                            {
                                // Each timer delegate rebuilds the raw key from the captured
                                // metadata every time it runs.
                                string sourceFieldName = $"{knackFieldMetadata.Key}_raw";
                                // The null-conditional chain yields null when the row, the raw
                                // value or its times member is missing, instead of throwing.
                                JsonValueRef times = dataRow?[sourceFieldName]?["times"];

                                if (times == null || !times.IsArray)
                                {
                                    // A times value that exists but is not an array, such as a
                                    // single object, also yields a null cell.
                                    return null;
                                }

                                // LINQ Min over long? skips null elements and returns null when
                                // the array is empty or no entry has from.unix_timestamp. The
                                // check below turns that case into a null column. Example: entries
                                // with from values 1000 and 5000 give 1000.
                                long? fromMin = times.Children.Select(child => child["from"]?["unix_timestamp"]?.ToObject<long>()).Min();

                                if (!fromMin.HasValue)
                                {
                                    // A null minimum stays null rather than being converted, so an
                                    // empty timer does not show as the epoch.
                                    return null;
                                }

                                // The timestamp is handed over as milliseconds since the Unix
                                // epoch, not seconds.
                                return DataUtility.ConvertUnixEpochMilliToDateTime(_owner, _executionOptions, fromMin);
                            }
                        );

                        ProcessFieldWithType(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            vtd,
                            knackFieldMetadata,
                            normalizedFieldName + "_to_max",
                            true,
                            null,
                            null,
                            false,
                            (_owner, _executionOptions, _sqlExecutionStep, _vtd, dataRow, columnName, additionalResultInformation, namedArray, columns, _field) =>
                            {
                                // This delegate mirrors the _from_min delegate, but reads the to
                                // member of each entry.
                                string sourceFieldName = $"{knackFieldMetadata.Key}_raw";
                                JsonValueRef times = dataRow?[sourceFieldName]?["times"];

                                if (times == null || !times.IsArray)
                                {
                                    // The same missing-array rule as _from_min applies: no times
                                    // array means a null cell.
                                    return null;
                                }

                                // Max follows the same null rules as Min above. Example: to values
                                // 3000 and one missing value give 3000; an empty times array gives
                                // null.
                                long? toMax = times.Children.Select(child => child["to"]?["unix_timestamp"]?.ToObject<long>()).Max();

                                if (!toMax.HasValue)
                                {
                                    return null;
                                }

                                // The latest to timestamp is converted with the same helper as
                                // _from_min, so both columns share one time base.
                                return DataUtility.ConvertUnixEpochMilliToDateTime(_owner, _executionOptions, toMax);
                            }
                        );

                        // _stop_count and _total_time use AddUniqueField with a delegate, while
                        // _from_min and _to_max go through ProcessFieldWithType. All four pass
                        // null as their source path.
                        AddUniqueField(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            vtd,
                            normalizedFieldName + "_stop_count",
                            "int32",
                            true,
                            (_owner, _executionOptions, _sqlExecutionStep, _vtd, dataRow, columnName, additionalResultInformation, namedArray, columns, _field) =>
                            {
                                // The raw key is built per row from the captured metadata, as in
                                // the other timer delegates.
                                string sourceFieldName = $"{knackFieldMetadata.Key}_raw";
                                JsonValueRef jvrPath = dataRow?[sourceFieldName]?["times"];

                                if (jvrPath == null || !jvrPath.IsArray)
                                {
                                    // For example, a times array with three entries gives 3.
                                    return null;
                                }

                                // An empty times array yields 0. A missing or non-array times
                                // value yields null, so the two cases stay distinguishable.
                                return jvrPath.Children.Count;
                            },
                            null,
                            null,
                            null,
                            null,
                            false,
                            null,
                            null,
                            null
                        );

                        AddUniqueField(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            vtd,
                            normalizedFieldName + "_total_time",
                            "int64",
                            true,
                            (_owner, _executionOptions, _sqlExecutionStep, _vtd, dataRow, columnName, additionalResultInformation, namedArray, columns, _field) =>
                            {
                                string sourceFieldName = $"{knackFieldMetadata.Key}_raw";
                                // total_time is read as a sibling of times inside field_X_raw. It
                                // is not computed from the time entries.
                                JsonValueRef jvrPath = dataRow?[sourceFieldName]?["total_time"];

                                if (jvrPath == null)
                                {
                                    // A missing total_time gives null. A present value goes
                                    // straight to ToObject<long>.
                                    return null;
                                }

                                // total_time is passed through as read, with no unit conversion,
                                // into an int64 column.
                                return jvrPath.ToObject<long>();
                            },
                            null,
                            null,
                            null,
                            null,
                            false,
                            null,
                            null,
                            null
                        );
                        // A timer field ends with exactly four columns and never a main column.
                        break;
                    }

                case "rating":
                    // Same settings as number: an updatable decimal read from field_X_raw.
                    targetType = "decimal";

                    isUpdatable = true;
                    defineColumn = true;
                    useRawValue = true;

                    break;

                // Formula results are read-only string columns read from field_X_raw.
                case "text_formula":
                    // Unlike short_text, the column is read-only, which fits a value derived from
                    // other fields.
                    targetType = "string";

                    isUpdatable = false;
                    defineColumn = true;
                    useRawValue = true;

                    break;

                // useRawValue has no effect here because defineColumn is false. The signature is
                // exposed only as _svg and _base30, both read from field_X_raw with no second
                // path.
                case "signature":
                    // For example, base name sig with key field_11 gives sig_svg and sig_base30.
                    targetType = "string";

                    isUpdatable = false;
                    defineColumn = false;
                    useRawValue = true;

                    // Underlying values included.
                    AddUniqueField(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        vtd,
                        normalizedFieldName + "_svg",
                        "string",
                        true,
                        null,
                        $"{knackFieldMetadata.Key}_raw.svg",
                        null,
                        null,
                        null,
                        false,
                        null,
                        null,
                        null
                    );
                    // Both signature parts are typed string. Neither call passes a delegate or a
                    // second path.
                    AddUniqueField(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        vtd,
                        normalizedFieldName + "_base30",
                        "string",
                        true,
                        null,
                        $"{knackFieldMetadata.Key}_raw.base30",
                        null,
                        null,
                        null,
                        false,
                        null,
                        null,
                        null
                    );

                    break;

                case "user_roles":
                    // Same settings as short_text: the raw value becomes an updatable string
                    // column.
                    targetType = "string";

                    isUpdatable = true;
                    defineColumn = true;
                    useRawValue = true;

                    break;

                case "password":
                    // Same settings as short_text. This method gives password fields no separate
                    // handling.
                    targetType = "string";

                    isUpdatable = true;
                    defineColumn = true;
                    useRawValue = true;

                    break;

                // Concatenations are read-only string columns read from field_X_raw, like text
                // formulas.
                case "concatenation":
                    // Same settings as text_formula: a read-only string column read from
                    // field_X_raw.
                    targetType = "string";

                    isUpdatable = false;
                    defineColumn = true;
                    useRawValue = true;

                    break;

                case "equation":
                    {
                        // The null-conditional means a missing Format reaches default, and the
                        // warning then shows an empty equation type.
                        switch (knackFieldMetadata.Format?.EquationType)
                        {
                            // targetType is null here, while date_time sets "datetime". Neither
                            // value is read, because defineColumn is false in both cases.
                            case "date":
                                targetType = null;

                                isUpdatable = false;
                                defineColumn = false;
                                useRawValue = false;

                                // A date equation is handled like date_time: one column under the
                                // plain name, read from field_X_raw.iso_timestamp.
                                ProcessFieldWithType(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    vtd,
                                    knackFieldMetadata,
                                    normalizedFieldName,
                                    true,
                                    $"{knackFieldMetadata.Key}_raw.iso_timestamp",
                                    knackFieldMetadata.Key,
                                    null,
                                    null
                                );
                                break;

                            // A numeric equation goes through ProcessDecimalField with the whole
                            // raw value as its path. The date case goes through
                            // ProcessFieldWithType with the iso_timestamp member.
                            case "numeric":
                                targetType = null;

                                isUpdatable = false;
                                defineColumn = false;
                                useRawValue = false;

                                // A numeric equation reads the whole field_X_raw value through
                                // ProcessDecimalField, under the plain normalized name.
                                ProcessDecimalField(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    vtd,
                                    knackFieldMetadata,
                                    normalizedFieldName,
                                    true,
                                    $"{knackFieldMetadata.Key}_raw",
                                    knackFieldMetadata.Key,
                                    null,
                                    null
                                );

                                break;


                            // Other equation types become read-only raw string columns, with
                            // warning itgenknk056.
                            default:
                                // Unlike the top-level default, this fallback is read-only, as
                                // formulas and concatenations are.
                                targetType = "string";

                                isUpdatable = false;
                                defineColumn = true;
                                useRawValue = true;

                                DraritixTrace.WriteLine(owner, executionOptions, $"The Knack field format equation type '{knackFieldMetadata.Format?.EquationType}' is not supported.", "itgenknk056", LoggingLevel.Warning);
                                break;
                        }

                        break;
                    }
                case "connection":
                    {
                        // All four locals are set before the Has check. The early break below then
                        // still leaves every local that is read after the switch assigned.
                        targetType = null;
                        isUpdatable = false;
                        defineColumn = false;
                        useRawValue = false;

                        // Only a relationship whose Has is exactly "one" (ordinal, case-sensitive)
                        // gets columns. A missing Relationship gives null, which is not equal
                        // either. In every other case the field produces no column at all, because
                        // defineColumn is already false when this break leaves the switch.
                        if (!string.Equals(knackFieldMetadata.Relationship?.Has, "one"))
                        {
                            // For example, a Has value of "many" or "One" breaks here, and the
                            // field gets no column.
                            break;
                        }

                        // Only the first element of the connection array is read, which fits the
                        // "one" restriction above. For key field_20 the columns read
                        // field_20_raw[0].id and field_20_raw[0].identifier. The _id column passes
                        // true in the position where the main column passes isUpdatable;
                        // _identifier passes false there.
                        AddUniqueField(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            vtd,
                            normalizedFieldName + "_id",
                            "string",
                            true,
                            null,
                            $"{knackFieldMetadata.Key}_raw[0].id",
                            $"{knackFieldMetadata.Key}[0]",
                            null,
                            null,
                            true,
                            null,
                            null,
                            null
                        );
                        // The _identifier column has no second path. It passes null where _id
                        // passes field_X[0].
                        AddUniqueField(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            vtd,
                            normalizedFieldName + "_identifier",
                            "string",
                            true,
                            null,
                            $"{knackFieldMetadata.Key}_raw[0].identifier",
                            null,
                            null,
                            null,
                            false,
                            null,
                            null,
                            null
                        );

                        // A connection with Has exactly "one" ends with two columns, _id and
                        // _identifier, and no main column.
                        break;
                    }
                // count maps to int64, while the aggregates below map to decimal. All of them read
                // field_X_raw and are marked updatable.
                case "count":
                    // count is the only type mapped to int64 for its main column. All other
                    // numeric aggregates use decimal.
                    targetType = "int64";

                    isUpdatable = true;
                    defineColumn = true;
                    useRawValue = true;
                    break;

                case "average":
                case "sum":
                case "min":
                case "max":
                    // These four labels share one body, so an average, sum, min or max field gives
                    // an updatable decimal read from field_X_raw.
                    targetType = "decimal";

                    isUpdatable = true;
                    defineColumn = true;
                    useRawValue = true;
                    break;

                // An unknown type still produces an updatable raw string column so the field is
                // not lost, and warning itgenknk048 names the type.
                default:
                    // This fallback matches the short_text column, so an unknown type still shows
                    // up as text in the schema.
                    targetType = "string";

                    isUpdatable = true;
                    defineColumn = true;
                    useRawValue = true;

                    DraritixTrace.WriteLine(owner, executionOptions, $"The Knack type '{knackDataType}' is not supported.", "itgenknk048", LoggingLevel.Warning);

                    break;
            }

            // Every branch that currently sets defineColumn to true also sets a type. This guard
            // catches a branch that does not, and reports the Knack field name instead of building
            // a column without a type.
            if (defineColumn)
            {
                // An empty string counts as missing too, so a branch setting targetType to ""
                // would also fail here.
                if (string.IsNullOrEmpty(targetType))
                {
                    // This throw is inside the try, so after the field Name passed here, the catch
                    // below still adds the table and field context keys.
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenknk044",
                        "EDM data type missing.",
                        null,
                        null,
                        knackFieldMetadata.Name
                    );
                }

                // The source path depends on useRawValue: true reads field_12_raw, false reads
                // field_12. Only this main column carries the serialized Knack field metadata;
                // every sub-column added above passes null there. isNullable is never changed in
                // this method, so the main column is always nullable.
                AddUniqueField(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    vtd,
                    normalizedFieldName,
                    targetType,
                    isNullable,
                    getValueDelegate,
                    useRawValue ? knackFieldMetadata.Key + "_raw" : knackFieldMetadata.Key,
                    knackFieldMetadata.Key,
                    JsonConvert.SerializeObject(knackFieldMetadata),
                    null,
                    isUpdatable,
                    null,
                    null,
                    null
                );
            }
        }
        catch (Exception ex)
        {
            // This block dereferences vtd and knackFieldMetadata, so the three null checks above
            // must stay outside the try. Inside it, a null there would raise a
            // NullReferenceException in this handler and hide the exception that was actually
            // thrown. Errors from those three checks carry none of the context keys added here.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key", vtd.TableName, false);
            // Key is the value every source path above is built from, while Name is the second
            // input to the column naming.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-knack-field-key", knackFieldMetadata.Key, false);
            // Id is read only here, for the error context. It plays no part in column naming or in
            // any path.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-knack-field-id", knackFieldMetadata.Id, false);
            // Name is recorded even when the column name came from the suggestion or from Key
            // instead.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-knack-field-name", knackFieldMetadata.Name, false);
            // Type is recorded as given, including null for a field without a type.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-knack-field-type", knackFieldMetadata.Type, false);
            // ObjectKey also appears only in this error context, not in any column definition.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-knack-field-object-key", knackFieldMetadata.ObjectKey, false);

            // A bare throw rethrows the same exception object with its original stack trace, now
            // carrying the table and field context added above. Writing throw ex would restart the
            // trace at this line.
            throw;
        }
    }
}
