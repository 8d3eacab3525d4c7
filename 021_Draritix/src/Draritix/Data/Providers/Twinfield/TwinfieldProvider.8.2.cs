/*
 * Turns the compressed XML replies of a Twinfield browse request into a lazy stream of result
 * rows. SubmitRequestWithJustInTimeShaping gets a sequence of byte chunks from SubmitRequest,
 * inflates each one with zlib, passes the text through a LogTextStream and walks it with a
 * forward-only XmlReader. A small state machine decides which text nodes become column values,
 * keyed on the field codes of the supplied column definitions. Its state is the BrowseReaderTd
 * value, the current field name and the open row. Each finished row goes through SubmitRow and
 * SharedResultSetObjects.CompressISparseArray before it is yielded. A browse element with msgtype
 * error ends the enumeration with a DraritixSqlException.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Draritix.Basics;
using Draritix.Data.Exceptions;
using Draritix.Data.Providers.Sql;
using Draritix.Data.Providers.Twinfield.ProcessXml.Browse;
using Draritix.Data.Providers.Twinfield.ProcessXml.Company;
using Draritix.Data.Providers.Twinfield.ProcessXml.CustomerCreditContract;
using Draritix.Data.Providers.Twinfield.ProcessXml.Process;
using Draritix.Data.Providers.Twinfield.ProcessXml.Touch.GetLinks;
using Draritix.Data.Providers.Twinfield.ProcessXml.Unload;
using Draritix.Data.Providers.Twinfield.ProcessXml.Read;
using Draritix.Data.Providers.Twinfield.ProcessXml.Touch.GetTransactionsByQuery;
using Draritix.Data.Providers.Twinfield.ProcessXml.Touch.ReadDocuments;
using Draritix.Data.Providers.Twinfield.ProcessXml.Touch.UploadDocuments;
using Draritix.Data.Providers.Twinfield.ProcessXml.Transaction;
using Draritix.Data.SourceSchema;
using Draritix.Data.Storage;
using Draritix.Data.Storage.Query;
using Draritix.Data.Types;
using Newtonsoft.Json;
using Draritix.Data.Remote;
using Draritix.Data.Providers.WebService;
using Draritix.Data.Tunneling;
using Draritix.Data.Providers.Soap;
using Ionic.Zlib;

namespace Draritix.Data.Providers.Twinfield;

/// <summary>
/// Connector for Twinfield Online.
/// </summary>
public partial class TwinfieldProvider : SoapWithOAuthProvider
    {
        /// <summary>
        /// Iterator method: nothing below runs, not even the null checks, until the caller first
        /// calls MoveNext. The streams opened below stay open across yields until enumeration ends
        /// or the enumerator is disposed. Rows are produced one at a time as the XML is read, so
        /// only one open row is held rather than the whole reply. partitionCode is used only in the
        /// trace for ignored browse messages; the other trace uses serviceRequest.PartitionCode.
        /// </summary>
        private IEnumerable<ISparseArray> SubmitRequestWithJustInTimeShaping(
            GlobalState                      glbseclctx,
            ExecutionOptions                       executionOptions,
            SqlExecutionStep                 sqlProcessingStep,
            ServiceRequest                   serviceRequest,
            CacheSettings                    cache,
            XmlObjectDefinition              xmlObjectDefinition,
            string                           partitionCode,
            XmlDatabaseColumnDefinitionCollection fields,
            QueryObject                      queryObject,
            ParameterList                    additionalFilters,
            SharedResultSetObjects           sharedResultSetObjects)
        {
            // Because execution is deferred, these exceptions surface on the first iteration, not
            // at the call site.
            if (serviceRequest == null)
            {
                throw new DraritixSystemException(glbseclctx, executionOptions, "itgentfr028", "Missing service request.");

            }

            if (xmlObjectDefinition == null)
            {
                throw new DraritixSystemException(glbseclctx, executionOptions, "itgentfr029", "Missing object definition.");

            }

            if (fields == null)
            {
                throw new DraritixSystemException(glbseclctx, executionOptions, "itgentfr030", "Missing fields.");

            }

            // Computed once and used only as the sqlText of the trace lines below.
            string
                tableFullQualifiedName = xmlObjectDefinition.GetFullQualifiedName(glbseclctx, executionOptions, sqlProcessingStep);

            // Each element of this sequence is handled below as one separate zlib-compressed XML
            // document.
            IEnumerable<byte[]>
                byteSource =
                    SubmitRequest(
                        glbseclctx,
                        executionOptions,
                        sqlProcessingStep,
                        serviceRequest,
                        cache,
                        xmlObjectDefinition,
                        queryObject,
                        additionalFilters);

            // Lookup from field code to column definition, used whenever a text node is reached;
            // null entries in fields.Fields are dropped first. The row width below comes from
            // fields.Count, not from the size of this dictionary.
            Dictionary<string, XmlDatabaseColumnDefinition>
                fieldDefinitions =
                    fields.
                        Fields.
                        Where(
                            v =>
                                v != null).
                        ToDictionarySafe(
                            glbseclctx,
                            executionOptions,
                            v => v.FieldCode,
                            v => v);

            // Null chunks are skipped. Every other chunk gets its own stream stack and fresh
            // parser state, so a row never spans two chunks.
            foreach (byte[] current in byteSource)
            {
                if (current == null)
                {
                    continue;
                }

                using
                    (MemoryStream
                        compressedMemoryStream =
                             new MemoryStream(current)
                        )
                {
                    using
                        (ZlibStream
                            uncompressingStream =
                                 new ZlibStream(
                                     compressedMemoryStream,
                                     CompressionMode.Decompress
                                     )
                            )
                    {
                        // Default reader settings; nothing is configured here. The XmlReader reads
                        // through LogTextStream, which wraps the inflated stream together with the
                        // logging flags, provider name, table name and partition code, so it sits
                        // between decompression and parsing.
                        XmlReaderSettings
                            xmlReaderSettings =
                                new XmlReaderSettings();

                        using
                            (LogTextStream
                                loggingDataStream =
                                     new LogTextStream(
                                         uncompressingStream,
                                         LogXmlIncomingData,
                                         LogXmlPartial,
                                         Name,
                                         xmlObjectDefinition?.TableName,
                                         serviceRequest.PartitionCode
                                         )
                                )
                        {
                            using
                                (XmlReader
                                    reader =
                                         XmlReader.Create(
                                             loggingDataStream,
                                             xmlReaderSettings
                                             )
                                    )
                            {
                                // Field code that the next text node is written to. It is only
                                // replaced, never cleared, so a td without a field attribute
                                // reuses the previous field name, even one from an earlier row.
                                string
                                    currentAttribute = null;

                                // Parser state: None outside a row, KeyTd after a td, KeyKey after
                                // a key element, and KeyTh inside a header whose contents are
                                // ignored.
                                BrowseReaderTd
                                    s
                                    = BrowseReaderTd.None;

                                // Row being filled; null between an end tr and the next start tr.
                                ISparseArray
                                    currentRow = null;

                                // The continue statements inside the switches below go straight to
                                // the next node.
                                while (reader.Read())
                                {
                                    XmlNodeType
                                        nType
                                            = reader.NodeType;

                                    switch (nType)
                                    {
                                        case XmlNodeType.Element:
                                            switch (reader.Name)
                                            {
                                                // Start of a new row. If the previous tr was never
                                                // closed, that row is finished here first so it is
                                                // not lost. A fresh SparseArray is then opened.
                                                case "tr":
                                                    if (currentRow != null)
                                                    {
                                                        // Every emitted row goes through the same three
                                                        // steps in this order: SubmitRow,
                                                        // CompressISparseArray, then yield. The same steps
                                                        // repeat at end tr and after the last node.
                                                        SubmitRow(
                                                            glbseclctx,
                                                            executionOptions,
                                                            sqlProcessingStep,
                                                            serviceRequest,
                                                            xmlObjectDefinition,
                                                            fields,
                                                            currentRow);

                                                        SharedResultSetObjects.CompressISparseArray(
                                                            glbseclctx,
                                                            executionOptions,
                                                            sharedResultSetObjects,
                                                            currentRow);

                                                        yield return currentRow;
                                                    }

                                                    // Sized by fields.Count; values go to the slot given
                                                    // by each definition's Position.
                                                    currentRow =
                                                        new SparseArray(
                                                            glbseclctx,
                                                            executionOptions,
                                                            0,
                                                            fields.Count
                                                            );

                                                    break;

                                                // Inside a header (state KeyTh) cells are skipped
                                                // entirely. Otherwise the field attribute, when
                                                // present and non-empty, names the column for the
                                                // text that follows. Example: <td
                                                // field="code">ABC</td> sets currentAttribute to
                                                // code and the state to KeyTd. The text ABC is then
                                                // converted and stored at the Position of the code
                                                // definition.
                                                case "td":
                                                    if (s == BrowseReaderTd.KeyTh)
                                                    {
                                                        continue;
                                                    }

                                                    string
                                                        fieldAttributeValue =
                                                            reader.
                                                                GetAttribute("field");

                                                    if (!string.IsNullOrEmpty(fieldAttributeValue))
                                                    {
                                                        currentAttribute = fieldAttributeValue;
                                                    }

                                                    // The state becomes KeyTd even when the td has no
                                                    // field attribute, so its text still goes to the
                                                    // last known field.
                                                    s = BrowseReaderTd.KeyTd;

                                                    break;

                                                // Within a key element, each child element name
                                                // becomes the field code (see the default branch).
                                                case "key":
                                                    s = BrowseReaderTd.KeyKey;

                                                    break;

                                                // Header cells are labels, not data; the state stays
                                                // KeyTh until the matching end th.
                                                case "th":
                                                    s = BrowseReaderTd.KeyTh;

                                                    break;

                                                // The browse element carries the status of the reply
                                                // in its msgtype, msg and result attributes.
                                                case "browse":
                                                    string
                                                        msgtype = reader.GetAttribute("msgtype");

                                                    string
                                                        msg = reader.GetAttribute("msg");

                                                    string
                                                        result = reader.GetAttribute("result");

                                                    // Only msgtype error stops reading. It throws from
                                                    // inside the iterator, so rows already yielded stay
                                                    // with the caller and no further rows follow.
                                                    if (msgtype == "error")
                                                    {
                                                        string
                                                            errorCode;

                                                        // An empty message gets a translated fallback text
                                                        // and its own error code.
                                                        if (string.IsNullOrEmpty(msg))
                                                        {
// Assists in localization of messages when Twinfield does not specify an error message.
                                                            msg = Helpers.Translations.GetTranslationOfKey(glbseclctx, executionOptions, "fenladex_tpr061_msg");
                                                            // This code is used only for the empty-message case.
                                                            errorCode = "itgentpr062";
                                                        }
                                                        else
                                                        {
                                                            // Known messages are matched on their exact full
                                                            // text, so any change in wording falls through to
                                                            // the default branch.
                                                            switch (msg)
                                                            {
                                                                case "De volgende fouten zijn opgetreden bij de kolommen: regime moet worden geselecteerd.":
                                                                    errorCode = "itgentpr064";
                                                                    break;

                                                                case "De volgende fouten zijn opgetreden bij de kolommen: Het datum-/tijdveld heeft een ongeldig formaat.//Het datum-/tijdveld heeft een ongeldig formaat.":
                                                                    errorCode = "itgentpr065";
                                                                    break;

                                                                case "De volgende fouten zijn opgetreden bij de kolommen: De datum heeft het verkeerde formaat.//De datum heeft het verkeerde formaat.":
                                                                    errorCode = "itgentpr066";
                                                                    break;

                                                                case "De volgende fouten zijn opgetreden bij de kolommen: De waarde van het 'regime' attribuut mag alleen 'generic', 'commercial', 'economic', 'fiscal' zijn.":
                                                                    errorCode = "itgentpr067";
                                                                    break;

                                                                default:
                                                                    // This one message is matched by prefix, so any text
                                                                    // after the fixed part is accepted. Any other text
                                                                    // gets the generic code itgentpr061.
                                                                    if (msg.StartsWith("U heeft geen toegang tot opvraagcode"))
                                                                    {
                                                                        errorCode = "itgentpr100";
                                                                    }
                                                                    else
                                                                    {
                                                                        errorCode = "itgentpr061";
                                                                    }


                                                                    break;
                                                            }
                                                        }

                                                        // A result of 0 is passed on as null. Any other
                                                        // result string goes to the exception unchanged,
                                                        // including null when the attribute is absent.
                                                        if (result == "0")
                                                        {
                                                            result = null;
                                                        }

                                                        throw
                                                            new DraritixSqlException(
                                                                glbseclctx,
                                                                executionOptions,
                                                                errorCode,
                                                                msg,
                                                                null,
                                                                null,
                                                                result
                                                            );
                                                    }

                                                    // Any msgtype other than error, including a missing
                                                    // one, is only traced, and reading continues.
                                                    DraritixTrace
                                                        .WriteLine(
                                                            glbseclctx,
                                                            executionOptions,
                                                            $"Ignore Twinfield message of type '{msgtype}': {msg} (result '{result}').",
                                                            "itgentpr063",
                                                            sqlText: tableFullQualifiedName,
                                                            partitionCode: partitionCode);

                                                    break;

                                                // Other element names matter only in state KeyKey,
                                                // where the element name itself is the field code.
                                                // Example: <key><code>ABC</code></key> sets the
                                                // state to KeyKey, then currentAttribute to code,
                                                // then stores ABC under code.
                                                default:
                                                    if (s != BrowseReaderTd.KeyKey)
                                                    {
                                                        continue;
                                                    }

                                                    currentAttribute = reader.Name;

                                                    break;
                                            }

                                            break;
                                        // Text is kept only in states KeyKey and KeyTd. Text in
                                        // state None has no case and is dropped, and text inside a
                                        // header is skipped.
                                        case XmlNodeType.Text:
                                            switch (s)
                                            {
                                                case BrowseReaderTd.KeyTh:
                                                    continue;
                                                case BrowseReaderTd.KeyKey:
                                                case BrowseReaderTd.KeyTd:
                                                    string
                                                        value =
                                                            reader.Value;

                                                    // Empty text leaves the slot unset rather than
                                                    // storing an empty value.
                                                    if (string.IsNullOrEmpty(value))
                                                    {
                                                        continue;
                                                    }

                                                    try
                                                    {
                                                        // A field code with no matching definition, or no
                                                        // field code at all, is traced and the text is
                                                        // dropped instead of failing the read.
                                                        if (!string.IsNullOrEmpty(currentAttribute) && fieldDefinitions.TryGetValue(currentAttribute, out XmlDatabaseColumnDefinition xmlFieldDefinition))
                                                        {
                                                            // Text in a data state without an open row, for
                                                            // example after a td outside any tr, is an error
                                                            // rather than being dropped.
                                                            if (currentRow == null)
                                                            {
                                                                throw new DraritixSystemException(glbseclctx, executionOptions, "itgentfr267", "Row is missing.");
                                                            }

                                                            // ConvertToCorrectDataType turns the raw text into a
                                                            // value for this column. If the same field appears
                                                            // twice in a row, the later text overwrites the
                                                            // earlier value.
                                                            currentRow[xmlFieldDefinition.Position] = ConvertToCorrectDataType(glbseclctx, executionOptions, xmlFieldDefinition, value);
                                                        }
                                                        else
                                                        {
                                                            DraritixTrace
                                                                .WriteLine(
                                                                    glbseclctx,
                                                                    executionOptions,
                                                                    $"Missing definition for field '{currentAttribute}' in key data set.",
                                                                    "itgentfr104",
                                                                    sqlText: tableFullQualifiedName,
                                                                    partitionCode: serviceRequest.PartitionCode);
                                                        }
                                                    }
                                                    catch (Exception e)
                                                    {
                                                        // Any failure here, such as a conversion error, is
                                                        // tagged with the field code being read before it is
                                                        // rethrown.
                                                        e.
                                                            Data.
                                                            AddOrKeepUntyped(
                                                                glbseclctx,
                                                                executionOptions,
                                                                "draritix-twinfield-get-field-code",
                                                                currentAttribute,
                                                                false);

                                                        // A bare throw keeps the original exception and its
                                                        // stack trace.
                                                        throw;
                                                    }

                                                    break;
                                            }

                                            break;
                                        case XmlNodeType.EndElement:
                                            switch (reader.Name)
                                            {
                                                // Closing a row emits it the same way as a start tr
                                                // does.
                                                case "tr":
                                                    if (currentRow != null)
                                                    {
                                                        SubmitRow(
                                                            glbseclctx,
                                                            executionOptions,
                                                            sqlProcessingStep,
                                                            serviceRequest,
                                                            xmlObjectDefinition,
                                                            fields,
                                                            currentRow);

                                                        SharedResultSetObjects.CompressISparseArray(
                                                            glbseclctx,
                                                            executionOptions,
                                                            sharedResultSetObjects,
                                                            currentRow);

                                                        yield return currentRow;
                                                    }

                                                    // Resetting both the row and the state means text
                                                    // between rows is ignored.
                                                    currentRow = null;
                                                    s = BrowseReaderTd.None;

                                                    break;

                                                // Leaving a header returns to state None. An end td
                                                // does not change the state, so text after a td and
                                                // before the next element still goes to the same
                                                // field.
                                                case "th":
                                                    s = BrowseReaderTd.None;

                                                    break;
                                            }

                                            break;
                                        // Whitespace between elements is reported as a whitespace
                                        // node type, not as Text, so it lands here with
                                        // declarations, comments and other nodes and is skipped.
                                        default:
                                            // not interested in declarations
                                            //  <?xml version="1.0" encoding="iso-8859-1"?>
                                            continue;
                                    }
                                }

                                // A row still open when the document ends, because its tr was
                                // never closed, is emitted here so the last row is not lost.
                                if (currentRow != null)
                                {
                                    SubmitRow(
                                        glbseclctx,
                                        executionOptions,
                                        sqlProcessingStep,
                                        serviceRequest,
                                        xmlObjectDefinition,
                                        fields,
                                        currentRow);

                                    SharedResultSetObjects.CompressISparseArray(
                                        glbseclctx,
                                        executionOptions,
                                        sharedResultSetObjects,
                                        currentRow);

                                    yield return currentRow;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
