/*
 * Turns newline-delimited JSON text into table rows, one pooled sparse array per top-level object,
 * with slots in the column order of the given table definition. A case-insensitive name-to-index
 * map and a per-column type array are built first, and each property then uses them to pick its
 * slot and its conversion. Line numbers from the JSON reader are shifted by a base line, so every
 * data error names the file and the line of the failing record. A record must begin on a line of
 * its own, and a nested value must end on the record's line. Parse failures, unknown properties
 * and values that do not fit their column type are all raised through CreateDataError.
 */
using Draritix.Basics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace Draritix.Data.Providers.Dummy
{
    /// <summary>
    /// Reads dummy demo tables from embedded or file newline delimited JSON resources and reports data errors
    /// with file name plus line number, so a wrong source points at the failing spot.
    /// </summary>
    public static partial class DummyNdjsonTables
    {
        /// <summary>
        /// Extension of a demo table file.
        /// </summary>
        public const string FileExtension = ".ndjson";

        /// <summary>
        /// Name of the header property of a demo table file.
        /// </summary>
        public const string HeaderProperty = "@table";

        const int defaultCount = 100;

        /// <summary>
        /// Prefix of a path which refers to an embedded table resource.
        /// </summary>
        public const string EmbeddedPathPrefix = "embedded:";

        /// <summary>
        /// Prefix of the embedded demo table resources.
        /// </summary>
        const string resourcePrefix = "Draritix.Data.Providers.DummyDemo.";

        /// <summary>
        /// Reads records from a text reader and adds them to the rows.
        /// </summary>
        /// <param name="pGlobalState">Global state for exceptions.</param>
        /// <param name="pExecutionOptions">Execution options for exceptions.</param>
        /// <param name="psFileName">Resource name or path of the file.</param>
        /// <param name="pTableColumnDefinitions">Definition of the target table.</param>
        /// <param name="pTextReader">Text reader for the file.</param>
        /// <param name="piBaseLineNumber">Base line number for messages.</param>
        /// <param name="psaRows">Target list of sparse arrays.</param>
        private static void ReadDummyRecordsInto(
            Draritix.Basics.GlobalState pGlobalState,
            Draritix.Basics.ExecutionOptions pExecutionOptions,
            string psFileName,
            DatabaseColumnDefinitionCollection pTableColumnDefinitions,
            TextReader pTextReader,
            int piBaseLineNumber,
            List<ISparseArray> psaRows)
        {
            // Index per name, ordinal case-insensitive.
            Dictionary<string, int> psaNameIndexMap = new Dictionary<string, int>(
                pTableColumnDefinitions.Count,
                StringComparer.OrdinalIgnoreCase);
            // Expected Dotnet data type per column.
            string[] psaDotnetTypes = new string[pTableColumnDefinitions.Count];

            for (int i = 0; i < pTableColumnDefinitions.Count; i++)
            {
                // When two column definitions share a name, even one differing only in case, the
                // first index is kept, so a property can never address the later column, although
                // it still gets a type entry below.
                if (!psaNameIndexMap.ContainsKey(pTableColumnDefinitions[i].Name))
                {
                    psaNameIndexMap[pTableColumnDefinitions[i].Name] = i;
                }

                // The type strings stored here are compared below against "string" and "decimal"
                // to choose the conversion path.
                psaDotnetTypes[i] = pTableColumnDefinitions[i].DotnetDataTypeChecked;
            }

            // SupportMultipleContent lets the reader go past the first top-level object.
            // DateParseHandling.None keeps date-like text as a plain string so the column type
            // decides its conversion. CloseInput false leaves pTextReader open for the caller.
            using (JsonTextReader jsonReader = new JsonTextReader(pTextReader)
            {
                SupportMultipleContent = true,
                DateParseHandling = DateParseHandling.None,
                CloseInput = false
            })
            {
                // Zero stands for "no record read yet". The catch below uses the same value on
                // currentLine to fall back to the parser's own line number.
                int iLastRecordLine = 0;
                int currentLine = 0;

                // The try wraps the whole read loop, so a JsonReaderException thrown at any depth,
                // including inside ReadToken or JToken.ReadFrom, becomes a data error.
                try
                {
                    while (jsonReader.Read())
                    {
                        // Comments are skipped before the line number is taken, so a comment
                        // between records neither moves currentLine nor counts as a record.
                        if (jsonReader.TokenType == JsonToken.Comment)
                        {
                            continue;
                        }

                        currentLine = (piBaseLineNumber + jsonReader.LineNumber);

                        // Any other top-level token, such as a bare number, string or array, is
                        // rejected here.
                        if (jsonReader.TokenType != JsonToken.StartObject)
                        {
                            throw CreateDataError(
                                pGlobalState,
                                pExecutionOptions,
                                psFileName,
                                currentLine,
                                "A record is a JSON object.");
                        }

                        if (currentLine == iLastRecordLine)
                        {
                            throw CreateDataError(
                                pGlobalState,
                                pExecutionOptions,
                                psFileName,
                                currentLine,
                                "A line holds one record only.");
                        }

                        iLastRecordLine = currentLine;

                        // The array is sized to the full column count, so every column index from
                        // the name map is a valid slot.
                        SparseArray sparseArray = SparseArray.CreateWithPooling(
                            pGlobalState,
                            pExecutionOptions,
                            pTableColumnDefinitions.Count);

                        // Each pass reads one property name token and then its value, and the
                        // closing brace of the record ends the loop.
                        while (ReadToken(pGlobalState, pExecutionOptions, psFileName, jsonReader, piBaseLineNumber, currentLine) != JsonToken.EndObject)
                        {
                            string? psaPropertyName = jsonReader.Value as string;

                            // A property token without a string value is treated as a system
                            // fault, not as a data error with a line number.
                            if (psaPropertyName == null)
                            {
                                throw new DraritixSystemException(pGlobalState, pExecutionOptions, "itgendmy055", "Missing property name.");
                            }

                            string psName = psaPropertyName;

                            // Property names match column names case-insensitively through the
                            // map, so "Name" and "name" reach the same column.
                            if (!psaNameIndexMap.TryGetValue(psName, out int iColumnIndex))
                            {
                                throw CreateDataError(
                                    pGlobalState,
                                    pExecutionOptions,
                                    psFileName,
                                    currentLine,
                                    "Property '" + psName + "' is no column of the table.");
                            }

                            JsonToken jsonToken = ReadToken(
                                pGlobalState,
                                pExecutionOptions,
                                psFileName,
                                jsonReader,
                                piBaseLineNumber,
                                currentLine);

                            // Only format, overflow and cast failures from conversion are
                            // rewrapped with the column name and type, and other exceptions pass
                            // through unchanged.
                            try
                            {
                                switch (jsonToken)
                                {
                                    // JSON null and undefined are both stored as an explicit null
                                    // in the slot. Each continue in this switch moves on to the
                                    // next property, not the next record.
                                    case JsonToken.Null:
                                    case JsonToken.Undefined:
                                        sparseArray[iColumnIndex] = null;
                                        continue;

                                    case JsonToken.String:
                                        string? psaString = jsonReader.Value as string;

                                        if (psaString == null)
                                        {
                                            throw new DraritixSystemException(pGlobalState, pExecutionOptions, "itgendmy056", "Missing text value.");
                                        }

                                        string psStringValue = psaString;

                                        // Text for a string column is stored unchanged. For any
                                        // other column type the text is wrapped in a JValue and
                                        // handed to ConvertValue, for example "42" for an int
                                        // column.
                                        sparseArray[iColumnIndex] = psaDotnetTypes[iColumnIndex] == "string"
                                            ? psStringValue
                                            : ConvertValue(new JValue(psStringValue), psaDotnetTypes[iColumnIndex]);
                                        continue;

                                    // An integer for a decimal column is converted directly.
                                    case JsonToken.Integer when psaDotnetTypes[iColumnIndex] == "decimal" &&
                                                                jsonReader.Value is long liValue:
                                        sparseArray[iColumnIndex] = (decimal)liValue;
                                        continue;

                                    // Integers that missed the decimal case above, because the
                                    // column is not decimal or the reader value is not a long, go
                                    // through ConvertValue together with floats and booleans.
                                    case JsonToken.Integer:
                                    case JsonToken.Float:
                                    case JsonToken.Boolean:
                                        sparseArray[iColumnIndex] = ConvertValue(
                                            new JValue(jsonReader.Value),
                                            psaDotnetTypes[iColumnIndex]);
                                        continue;

                                    // JToken.ReadFrom consumes the whole nested array or object
                                    // and leaves the reader on its closing token, which the next
                                    // ReadToken call moves past.
                                    case JsonToken.StartArray:
                                    case JsonToken.StartObject:
                                        sparseArray[iColumnIndex] = ConvertValue(
                                            JToken.ReadFrom(jsonReader),
                                            psaDotnetTypes[iColumnIndex]);

                                        if ((piBaseLineNumber + jsonReader.LineNumber) != currentLine)
                                        {
                                            throw CreateDataError(
                                                pGlobalState,
                                                pExecutionOptions,
                                                psFileName,
                                                currentLine,
                                                "The record is not complete on its line: a record is one JSON object on one line.");
                                        }

                                        continue;

                                    // Any other token kind in value position ends the read with
                                    // the token kind named in the message.
                                    default:
                                        throw CreateDataError(
                                            pGlobalState,
                                            pExecutionOptions,
                                            psFileName,
                                            currentLine,
                                            $"Value of column '{psName}' cannot be read: {jsonToken}");
                                }
                            }
                            catch (Exception exception)
                            when (exception is FormatException
                                    or OverflowException
                                    or InvalidCastException)
                            {
                                // The message carries the column's expected type and the
                                // conversion message, so the failing value can be found on the
                                // reported line.
                                throw CreateDataError(
                                    pGlobalState,
                                    pExecutionOptions,
                                    psFileName,
                                    currentLine,
                                    $"Value of column '{psName}' does not fit type '{psaDotnetTypes[iColumnIndex]}': {exception.Message}");
                            }
                        }

                        // Defaults are applied only after every property of the record has been
                        // stored. A record that threw earlier is never added to psaRows.
                        SetDefaultValues(pGlobalState, pExecutionOptions, sparseArray);
                        psaRows.Add(sparseArray);
                    }
                }
                catch (JsonReaderException exception)
                {
                    // A document which fails to parse is reported against the source itself with the numbers
                    // the parser had at that moment.
                    throw CreateDataError(
                        pGlobalState,
                        pExecutionOptions,
                        psFileName,
                        currentLine != 0 ? currentLine : (piBaseLineNumber + exception.LineNumber),
                        exception.Message);
                }
            }
        }
    }
}
