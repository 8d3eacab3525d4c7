/*
 * Turns paged XML browse results into sparse-array rows and hands them to the caller lazily, one
 * at a time. GetRowsProcessXml pulls pages from GetRows and walks each page with a forward-only
 * XmlReader driven by a small state machine. Header cells collect column codes, while data cells
 * and key elements choose a field code; text is then converted and stored at the matching column
 * position. Each finished row goes through ApplyPostProcessFields, shared-object compression and
 * IO row counting before it is yielded. Enumeration stops across all pages once the query's row
 * limit is reached, and error messages in browse elements become exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

using Draritix.Basics;
using Draritix.Data.Providers.Soap;


namespace Draritix.Data.Providers.Twinfield;

/// <summary>
/// Data provider for accounting system Twinfield by Wolters Kluwer.
/// </summary>
public partial class TwinfieldProvider : SoapWithOAuthProvider
{
    /// <summary>
    /// This is an iterator because it uses yield, so none of the checks or requests below run until
    /// the caller first calls MoveNext. A null argument therefore surfaces as an exception during
    /// enumeration, not at the call itself.
    /// </summary>
    private IEnumerable<ISparseArray> GetRowsProcessXml(GlobalState owner,
                                                               ExecutionOptions executionOptions,
                                                               SqlExecutionStep sqlExecutionStep,
                                                               SparseArrayPool sparseArrayPool,
                                                               ServiceRequest? serviceRequest,
                                                               XmlObjectDefinition? objectDefinition,
                                                               string partitionCode,
                                                               XmlDatabaseColumnDefinitionCollection? allFields,
                                                               QueryObject? queryObject,
                                                               ParameterList? parameterList,
                                                               SharedResultSetObjects? sharedObjects,
                                                               CacheSettings cacheSettings)
    {
        // All three inputs are required, and each missing one raises a system exception with its
        // own key.
        if (serviceRequest is null)
        {
            throw
                new DraritixSystemException
                (
                    owner
                    , executionOptions
                    , "itgentfr028"
                    , "Missing service request."
                );
        }

        if (objectDefinition is null)
        {
            throw
                new DraritixSystemException
                (
                    owner
                    , executionOptions
                    , "itgentfr029"
                    , "Missing object definition."
                );
        }

        if (allFields is null)
        {
            throw
                new DraritixSystemException
                (
                    owner
                    , executionOptions
                    , "itgentfr030"
                    , "Missing fields."
                );
        }

        // The qualified table name is computed once and reused in traces, in the field validator
        // and in value conversion.
        var tablename =
            objectDefinition.GetFullQualifiedName
            (
                owner,
                executionOptions,
                sqlExecutionStep
            );

        // Pages arrive as pairs of raw XML text and a statistics object; that object is passed to
        // IncreaseLogicalSessionIORows for each row emitted from the page.
        var xmlRows =
            this.GetRows
            (
                owner,
                executionOptions,
                sqlExecutionStep,
                sparseArrayPool,
                serviceRequest,
                cacheSettings,
                objectDefinition,
                queryObject,
                parameterList,
                false,
                null
            );

        // Maps source path to column definition. Fields without a source path can never match a
        // code found in the XML and are left out. The keys are compared with codes taken from
        // field attributes, header texts or the names of elements inside key.
        var fieldDefinitionsByName =
            allFields.Fields
                .Where(f => !String.IsNullOrEmpty(f.SourcePath))
                .ToDictionarySafe
                (
                    owner,
                    executionOptions,
                    f => f.SourcePath,
                    f => f
                );

        // Lives for the whole enumeration, across pages. Its ReportIfFirst result decides whether
        // an unmatched field code is traced in the Text branch below.
        using var invocationRecurrer =
            new FieldValidator
            (
                owner,
                executionOptions,
                tablename,
                serviceRequest.PartitionCode,
                "itgentfr533"
            );

        // This is null when there is no query object or no effective limit, and then every row of
        // every page is returned.
        var maximumNumberOfRows =
            queryObject?.EffectiveMaximumNumberOfRows;

        // Counts emitted rows over all pages, not per page, so the limit applies to the whole
        // result.
        var numberOfRoundtripRows = 0L;

        foreach (var (pageResultAsDataSet, executionStatistics) in xmlRows)
        {
            if
            (
                String.IsNullOrEmpty(pageResultAsDataSet)
            )
            {
                // Empty pages hold no rows and are skipped before any tracing or parsing.
                continue;
            }

            // Raw page XML is written to the trace only when dimensions or the SOAP cache are in
            // use.
            if (this.HasDimensions
                || this.UseSoapCache)
            {
                DraritixTrace.WriteLine
                (
                    owner,
                    executionOptions,
                    pageResultAsDataSet,
                    "itgentfr298",
                    LoggingLevel.Info,
                    null,
                    null,
                    null,
                    null,
                    null,
                    this.Name,
                    objectDefinition?.TableName,
                    serviceRequest.PartitionCode
                );
            }

            // Each page is parsed on its own: the reader, header list, cell counter, state and
            // current row all start fresh here, so a row never spans two pages.
            var readerSettings = new XmlReaderSettings();
            using var sr = new StringReader(pageResultAsDataSet);
            using var xmlReader = XmlReader.Create(sr, readerSettings);

            // This is only the starting capacity of the header list; more headers just grow it.
            const int maximumElements = 32;

            string? currentFieldCode = null;

            // Primary means outside headers and cells. Secondary means inside th, where text is
            // collected as column codes. Tertiary means inside a data cell, where text is a value.
            // Quaternary means inside key, where child element names choose the field code.
            // Tertiary and Quaternary are not reset at the end of a cell, only at the end of a tr.
            var state = ParseState.Primary;

            var elementStack = new List<string>(maximumElements);
            // Zero-based index of the next td in the current row, used to look up its column code
            // in the header list.
            var currentElement = 0;

            SparseArray? row = default;

            // Only Element, EndElement and Text nodes are handled; whitespace, comments and CDATA
            // sections fall through the switch unread.
            while (xmlReader.Read())
            {
                switch (xmlReader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (xmlReader.Name)
                        {
                            case "tr":
                            {
                                // A row still open when a new tr starts is finished and emitted
                                // first, so it is not replaced unseen. The steps match those at
                                // the end of a tr.
                                if (row is not null)
                                {
                                    this.ApplyPostProcessFields
                                    (
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        serviceRequest,
                                        objectDefinition,
                                        allFields,
                                        row
                                    );

                                    SharedResultSetObjects.CompressISparseArray
                                    (
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        sharedObjects,

                                        row
                                    );

                                    // The row is counted before yielding, so the limit check below
                                    // includes it.
                                    numberOfRoundtripRows++;
                                    this.IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1L);

                                    yield return row;

                                    // The check runs after the yield. With a limit of 2, the
                                    // caller receives exactly two rows, and then the iterator ends
                                    // at once; no further pages are taken from xmlRows and the
                                    // reader is disposed.
                                    if (maximumNumberOfRows.HasValue && numberOfRoundtripRows >= maximumNumberOfRows.Value)
                                    {
                                        yield break;
                                    }
                                }

                                // A fresh pooled row is sized for every defined field, and cells
                                // are later written by column Position.
                                row = SparseArray.CreateWithPooling
                                (
                                    owner,
                                    executionOptions,
                                    0,
                                    allFields.Count
                                    , sparseArrayPool
                                );

                                // Restarting the cell counter makes the first td of each row map
                                // to the first header code again.
                                currentElement = 0;
                                break;
                            }
                            case "td":
                            {
                                // Cells inside a header are not data; their text is gathered by
                                // the Secondary branch for text.
                                if (state == ParseState.Secondary)
                                {
                                    break;
                                }

                                var fieldAttribute =
                                    xmlReader.GetAttribute("field");

                                // An explicit field attribute wins. Otherwise the cell's position
                                // picks the header code: with headers [A, B, C], a third td
                                // without an attribute gets C. A cell past the last header gets no
                                // code, and its text is then reported as unmatched.
                                if (!String.IsNullOrEmpty(fieldAttribute))
                                {
                                    currentFieldCode = fieldAttribute!;
                                }
                                else 
                                {
                                    if (currentElement < elementStack.Count)
                                    {
                                        currentFieldCode = elementStack[currentElement];
                                    }
                                    else 
                                    {
                                        currentFieldCode = null;
                                    }
                                }

                                // The counter advances even when an attribute supplies the code,
                                // so later cells without one stay aligned with the headers.
                                currentElement++;
                                state = ParseState.Tertiary;
                                break;
                            }
                            case "key":
                            {
                                // From here on, each nested element name sets the field code
                                // through the default branch below.
                                state = ParseState.Quaternary;
                                break;
                            }
                            case "th":
                            {
                                // Each th start clears the collected codes, so only texts gathered
                                // since the latest th are used for positional lookup.
                                state = ParseState.Secondary;
                                elementStack.Clear();
                                break;
                            }
                            case "browse":
                            {
                                // These are status attributes of a browse element. An error type
                                // ends the whole enumeration; any other type is only traced.
                                var msgtype =
                                    xmlReader.GetAttribute("msgtype");

                                var msg =
                                    xmlReader.GetAttribute("msg");

                                var result =
                                    xmlReader.GetAttribute("result");

                                if (msgtype == "error")
                                {
                                    string? errorKey;

                                    // When there is no message text, a translated generic message
                                    // is used with its own key.
                                    if (String.IsNullOrEmpty(msg))
                                    {
                                        msg = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_tpr061_msg");
                                        errorKey = "itgentpr062";
                                    }
                                    else switch (msg)
                                    {
                                        // Known messages are matched by exact full text, so any
                                        // change in wording falls through to the default key.
                                        case "De volgende fouten zijn opgetreden bij de kolommen: regime moet worden geselecteerd.":
                                        {
                                            errorKey = "itgentpr064";
                                            break;
                                        }
                                        case "De volgende fouten zijn opgetreden bij de kolommen: Het datum-/tijdveld heeft een ongeldig formaat.//Het datum-/tijdveld heeft een ongeldig formaat.":
                                        {
                                            errorKey = "itgentpr065";
                                            break;
                                        }
                                        case "De volgende fouten zijn opgetreden bij de kolommen: De datum heeft het verkeerde formaat.//De datum heeft het verkeerde formaat.":
                                        {
                                            errorKey = "itgentpr066";
                                            break;
                                        }
                                        case "De volgende fouten zijn opgetreden bij de kolommen: De waarde van het 'regime' attribuut mag alleen 'generic', 'commercial', 'economic', 'fiscal' zijn.":
                                        {
                                            errorKey = "itgentpr067";
                                            break;
                                        }
                                        default:
                                        {
                                            // Unlisted messages get a general key, except those
                                            // starting with the fixed prefix, which get a separate
                                            // key.
                                            errorKey =
                                                msg.StartsWith("U heeft geen toegang tot opvraagcode")
                                                    ? "itgentpr100"
                                                    : "itgentpr061";

                                            break;
                                        }
                                    }

                                    // Jammer, maar code heeft soms 0 terwijl dit niets te maken heeft met de achterliggende SQL.
                                    //
                                    if (result == "0")
                                    {
                                        result = null;
                                    }

                                    // The exception is thrown from inside the iterator. Rows
                                    // already yielded from earlier pages stay with the caller, but
                                    // enumeration ends here.
                                    throw new
                                        DraritixSqlException
                                        (
                                            owner, executionOptions,
                                            errorKey,
                                            msg,
                                            null,
                                            null,
                                            result
                                        );
                                }

                                // Messages that are not errors do not stop parsing. They are only
                                // traced, with separate keys for a missing type and a given type.
                                if (String.IsNullOrEmpty(msgtype))
                                {
                                    DraritixTrace.WriteLine
                                    (
                                        owner,
                                        executionOptions,
                                        $"Ignore Twinfield message of unspecified type: {msg} (result '{result}').",
                                        "itgentpr113",
                                        LoggingLevel.Info,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        tablename,
                                        partitionCode
                                    );
                                }
                                else
                                {
                                    DraritixTrace.WriteLine
                                    (
                                        owner,
                                        executionOptions,
                                        $"Ignore Twinfield message of type '{msgtype}': {msg} (result '{result}').",
                                        "itgentpr063",
                                        LoggingLevel.Info,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        tablename,
                                        partitionCode
                                    );
                                }

                                break;
                            }
                            default:
                            {
                                // Any other element matters only inside key, where its name
                                // becomes the field code. For example, an element X inside key
                                // sends its text to the column whose source path is X. Elsewhere
                                // it is ignored.
                                if (state == ParseState.Quaternary)
                                {
                                    currentFieldCode = xmlReader.Name;
                                }

                                break;
                            }
                        }

                        break;
                    case XmlNodeType.EndElement:
                        switch (xmlReader.Name)
                        {
                            case "tr":
                            {
                                // This is the normal end of a row, using the same emit sequence as
                                // at the start of a tr. Keep the sequences identical so that every
                                // row is post-processed, compressed and counted exactly once.
                                if (row is not null)
                                {
                                    this.ApplyPostProcessFields
                                    (
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        serviceRequest,
                                        objectDefinition,
                                        allFields,
                                        row
                                    );

                                    SharedResultSetObjects.CompressISparseArray
                                    (
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        sharedObjects,

                                        row
                                    );

                                    numberOfRoundtripRows++;
                                    this.IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1L);

                                    yield return row;

                                    if (maximumNumberOfRows.HasValue && numberOfRoundtripRows >= maximumNumberOfRows.Value)
                                    {
                                        yield break;
                                    }
                                }

                                // Clearing the row stops the next tr start, or the end of the
                                // page, from emitting it a second time.
                                row = null;

                                // Leaving the row also leaves Tertiary or Quaternary, so text
                                // between rows is ignored.
                                state = ParseState.Primary;
                                break;
                            }
                            case "th":
                                // The header is done, so later text outside cells is no longer
                                // taken as column codes.
                                state = ParseState.Primary;
                                break;
                        }

                        break;
                    case XmlNodeType.Text:
                        switch (state)
                        {
                            case ParseState.Tertiary:
                            case ParseState.Quaternary:
                            {
                                var value = xmlReader.Value;
                                // Empty text leaves that cell unset in the sparse row.
                                if (String.IsNullOrEmpty(value))
                                {
                                    break;
                                }

                                try 
                                {
                                    // A missing or unknown field code skips the value instead of
                                    // failing the query.
                                    if
                                    (
                                        String.IsNullOrEmpty(currentFieldCode)
                                        || !fieldDefinitionsByName.TryGetValue(currentFieldCode!, out var xfd)
                                    )
                                    {
                                        if (invocationRecurrer.ReportIfFirst(currentFieldCode))
                                        {
                                            DraritixTrace.WriteLine
                                            (
                                                owner,
                                                executionOptions,
                                                $"Missing definition for field '{currentFieldCode}' in key data set.",
                                                "itgentfr104",
                                                LoggingLevel.Info,
                                                null,
                                                null,
                                                null,
                                                null,
                                                null,
                                                null,
                                                tablename,
                                                serviceRequest.PartitionCode
                                            );
                                        }

                                        break;
                                    }

                                    // Text in a cell that is not inside any tr has no row to write
                                    // to.
                                    if (row is null)
                                    {
                                        throw
                                            new DraritixSystemException
                                            (
                                                owner
                                                , executionOptions
                                                , "itgentfr267"
                                                , "Row is missing."
                                            );
                                    }

                                    // The text is converted to the column's data type and stored
                                    // at the column's position in the row.
                                    row[((DatabaseColumn)xfd).Position] =
                                        this.ConvertToCorrectDataType
                                        (
                                            owner,
                                            executionOptions,

                                            xfd,

                                            value,
                                            tablename
                                        );
                                }
                                catch (Exception ex)
                                {
                                    // The failing field code is attached to the exception's Data
                                    // before rethrowing. Rethrowing with a bare throw keeps the
                                    // original stack trace.
                                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-get-field-code", currentFieldCode);

                                    throw;
                                }

                                break;
                            }
                            case ParseState.Secondary:
                            {
                                // Each non-empty header text is appended in order, building the
                                // positional list used for td cells without a field attribute.
                                var codeId = xmlReader.Value;

                                if (!String.IsNullOrEmpty(codeId))
                                {
                                    elementStack.Add(codeId);
                                }

                                break;
                            }
                        }
                        break;
                }
            }

            // A row left open at the end of the page, with no closing tr, is still emitted with
            // the same steps, so nothing parsed is dropped.
            if (row is not null)
            {
                this.ApplyPostProcessFields
                (
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    serviceRequest,
                    objectDefinition,
                    allFields,
                    row
                );

                SharedResultSetObjects.CompressISparseArray
                (
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    sharedObjects,

                    row
                );

                numberOfRoundtripRows++;
                this.IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1L);

                yield return row;

                if (maximumNumberOfRows.HasValue && numberOfRoundtripRows >= maximumNumberOfRows.Value)
                {
                    // This stops all paging, just like the limit checks inside the reader loop.
                    yield break;
                }
            }
        }
    }
}
