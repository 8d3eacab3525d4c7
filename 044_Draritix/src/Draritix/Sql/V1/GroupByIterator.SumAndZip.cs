/*
 * Registers per-group aggregate evaluators for a group-by result set. Sum and Zip first resolve
 * the .NET type name and column name of the aggregated field, then choose a lambda for that type
 * and store it with its metadata in aggregationEvaluations under the field index. Nothing is
 * computed during registration: each lambda runs later with a group's rows and reads every row's
 * value at the captured index. Sum converts those values to a numeric type and totals them, with
 * an optional distinct step. Zip pairs each row's bytes with a name from a single projection
 * argument and packs the pairs into an in-memory archive through ZipFiles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1
{
    /// <summary>
    /// Data enumerator which holds the added data.
    /// </summary>
    public partial class GroupByIterator : FirehoseResultSet
    {
        /// <summary>
        /// Adds the sum operation for the designed field.
        /// </summary>
        /// <param name="owner">Context.</param>
        /// <param name="executionOptions">Context for execution.</param>
        /// <param name="sqlExecutionStep">Step to execute for execution plans.</param>
        /// <param name="aggregationMetadata">Metadata of the aggregation.</param>
        /// <param name="index">Field index to sum.</param>
        /// <param name="distinct">Should the aggregated column values be unique or not?</param>
        /// <param name="backupColumnName">Column name to produce for the aggregation when the index can not be resolved.</param>
        /// <param name="backupDataType">Data type to produce for the aggregation when the index can not be resolved.</param>
        public void Sum(
            GlobalState? owner,
            ExecutionOptions? executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            AggregationMetadata? aggregationMetadata,
            int index,
            bool distinct,
            Type backupDataType,
            string? backupColumnName)
        {
            DatabaseColumn fieldInformation;
            string dotNetDataType;
            string columnName;

            // When the index points at an existing field, the type and name come from that field's
            // checked metadata. Otherwise the caller's backup type and name are used; for example,
            // with FieldCount 3 and index 5 the backup path is taken.
            if (index < FieldCount) {
                fieldInformation = GetFieldByIndex(owner, executionOptions, index);
                var backupInformation = GetDataTypeChecked(owner, executionOptions, fieldInformation);

                dotNetDataType = backupInformation.DotnetDataTypeChecked;
                columnName = backupInformation.Name;
            }
            else {
                dotNetDataType = GetDataTypeChecked(owner, executionOptions, backupDataType);
                // columnName may be null here; it is only used in the unsupported-type message and
                // in the exception data.
                columnName = backupColumnName;
            }

            // Only the evaluator selection and registration are inside this try, so failures while
            // resolving the type above do not get the extra exception data.
            try
            {
                ConstantProjectionFunction sumAggregateFunction;

                // Cases match the resolved type name exactly, so any name not listed falls through
                // to the default branch and throws.
                switch (dotNetDataType)
                {
                    case "decimal":
                        // The lambdas ignore their own _owner and _executionOptions parameters and
                        // use owner and executionOptions captured from this call. With distinct
                        // set, duplicates are removed after conversion, so row values 2, 2, 3
                        // total 5 instead of 7.
                        if (distinct)
                            sumAggregateFunction =
                                (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, _, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow) =>
                                    Sum(owner, executionOptions, group.Select(v => DataUtility.ConvertToDecimal(owner, executionOptions, v[index])).Distinct());
                        else
                            sumAggregateFunction =
                                (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, _, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow) =>
                                    Sum(owner, executionOptions, group.Select(v => DataUtility.ConvertToDecimal(owner, executionOptions, v[index])));
                        break;

                    case "double":
                        if (distinct)
                            sumAggregateFunction =
                                (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, _, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow) =>
                                    Sum(owner, executionOptions, group.Select(v => DataUtility.ConvertToDouble(owner, executionOptions, v[index])).Distinct());
                        else
                            sumAggregateFunction =
                                (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, _, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow) =>
                                    Sum(owner, executionOptions, group.Select(v => DataUtility.ConvertToDouble(owner, executionOptions, v[index])));
                        break;

                    case "float":
                        if (distinct)
                            sumAggregateFunction =
                                (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, _, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow) =>
                                    Sum(owner, executionOptions, group.Select(v => DataUtility.ConvertToFloat(owner, executionOptions, v[index])).Distinct());
                        else
                            sumAggregateFunction =
                                (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, _, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow) =>
                                    Sum(owner, executionOptions, group.Select(v => DataUtility.ConvertToFloat(owner, executionOptions, v[index])));
                        break;

                    // All integer types of 32 bits or fewer are converted to long before summing,
                    // so the total is computed over long values rather than over the narrower
                    // source type.
                    case "byte":
                    case "sbyte":
                    case "int16":
                    case "uint16":
                    case "int32":
                    case "uint32":
                        if (distinct)
                            sumAggregateFunction =
                                (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, _, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow) =>
                                    Sum(owner, executionOptions, group.Select(v => DataUtility.ConvertToLong(owner, executionOptions, v[index])).Distinct());
                        else
                            sumAggregateFunction =
                                (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, _, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow) =>
                                    Sum(owner, executionOptions, group.Select(v => DataUtility.ConvertToLong(owner, executionOptions, v[index])));
                        break;

                    // int64 uses the same long conversion as the narrower integer types.
                    case "int64":
                        if (distinct)
                            sumAggregateFunction =
                                (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, _, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow) =>
                                    Sum(owner, executionOptions, group.Select(v => DataUtility.ConvertToLong(owner, executionOptions, v[index])).Distinct());
                        else
                            sumAggregateFunction =
                                (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, _, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow) =>
                                    Sum(owner, executionOptions, group.Select(v => DataUtility.ConvertToLong(owner, executionOptions, v[index])));
                        break;

                    // uint64 is converted to ulong so that values above long.MaxValue are not
                    // passed through a signed conversion.
                    case "uint64":
                        if (distinct)
                            sumAggregateFunction =
                                (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, _, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow) =>
                                    Sum(owner, executionOptions, group.Select(v => DataUtility.ConvertToULong(owner, executionOptions, v[index])).Distinct());
                        else
                            sumAggregateFunction =
                                (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, _, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow) =>
                                    Sum(owner, executionOptions, group.Select(v => DataUtility.ConvertToULong(owner, executionOptions, v[index])));
                        break;

                    // For a field whose type resolves to null, the evaluator returns null for
                    // every group whatever the rows contain.
                    case "null":
                        sumAggregateFunction =
                            (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, _, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow) =>
                                null;
                        break;

                    // Any other type name is rejected with code itgensql008, and the translated
                    // message is formatted with the type name and the column name.
                    default:
                        throw
                            new ValidationException(
                                owner,
                                executionOptions,
                                "itgensql008",
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql008_user_message_par2").FormatSafe(dotNetDataType, columnName));
                }

                // The evaluator is stored under the field index together with its aggregation
                // metadata; it first runs when the group-by evaluation invokes it for a group.
                aggregationEvaluations.AddSafe(
                    owner,
                    executionOptions,
                    index,
                    (sumAggregateFunction,
                        aggregationMetadata));
            }
            catch (Exception ex)
            {
                // Each call passes false and records the registration inputs and resolved type in
                // the exception's Data dictionary so the failing column can be diagnosed.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-sum-index", index, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-sum-distinct", distinct, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-sum-backup-data-type", backupDataType?.GetReadableName(), false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-sum-backup-column-name", backupColumnName, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-sum-dotnet-data-type", dotNetDataType, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-sum-column-name", columnName, false);

                // A bare throw rethrows the same exception with its original stack trace, now
                // carrying the added data.
                throw;
            }

        }

        /// <summary>
        /// Add the creation of a ZIP-file.
        /// </summary>
        /// <param name="owner">Context.</param>
        /// <param name="executionOptions">Context for execution.</param>
        /// <param name="sqlExecutionStep">Step to execute for execution plans.</param>
        /// <param name="queryStatePerExecution">State for a query execution.</param>
        /// <param name="aggregationMetadata">Metadata of the aggregation.</param>
        /// <param name="index">Field index to sum.</param>
        /// <param name="backupColumnName">Column name to produce for the aggregation when the index can not be resolved.</param>
        /// <param name="backupDataType">Data type to produce for the aggregation when the index can not be resolved.</param>
        /// <param name="arguments">Arguments for the Zip iteration.</param>
        public void Zip(
            GlobalState? owner,
            ExecutionOptions? executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            IQueryStatePerExecution? queryStatePerExecution,
            AggregationMetadata? aggregationMetadata,
            int index,
            Type backupDataType,
            string? backupColumnName,
            ProjectionMeta[]? arguments)
        {
            DatabaseColumn fieldInformation;
            string dotNetDataType;
            string columnName;

            // Same field-or-backup resolution as in Sum: an index within FieldCount uses the
            // field's metadata, otherwise the backup type and name.
            if (index < FieldCount)
            {
                fieldInformation = GetFieldByIndex(owner, executionOptions, index);
                var backupInformation = GetDataTypeChecked(owner, executionOptions, fieldInformation);

                dotNetDataType = backupInformation.DotnetDataTypeChecked;
                columnName = backupInformation.Name;
            }
            else
            {
                dotNetDataType = GetDataTypeChecked(owner, executionOptions, backupDataType);
                columnName = backupColumnName;
            }

            // A null argument array is treated as empty, so the count check below reports a
            // missing argument instead of failing on a null reference.
            arguments ??= [];

            // Exactly one argument is accepted: none raises itgensql214 and two or more raise
            // itgensql215.
            if (arguments.Length < 1)
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgensql214",
                    ((ITranslator) Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql214_user_message"));
            }

            if (arguments.Length > 1)
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgensql215",
                    ((ITranslator) Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql215_user_message"));
            }

            // The single argument's projection is evaluated once per row to produce that row's
            // entry name inside the archive.
            var nameProjection = arguments[0];

            // The argument validation above is outside this try, so its errors carry none of the
            // zip context data.
            try
            {

                ConstantProjectionFunction zipAggregateFunction;

                switch (dotNetDataType)
                {
                    // Only byte[] fields can be zipped. The content conversion uses the captured
                    // owner and executionOptions, while the name projection receives this lambda's
                    // own call arguments plus the captured queryStatePerExecution and the current
                    // row.
                    case "byte[]":
                        zipAggregateFunction =
                            (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, _, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow) =>
                            {
                                // The Select is lazy, so content conversion and name projection
                                // for each row run only when ZipFiles enumerates the pairs while
                                // writing the archive.
                                return
                                    ZipFiles(
                                        owner,
                                        executionOptions,
                                        group.Select(v =>
                                            (
                                                DataUtility.ConvertToByteArr(owner, executionOptions, v[index]),
                                                DataBasicUtility.ConvertToString(owner, executionOptions, nameProjection.Projection.Invoke(_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, queryStatePerExecution, v, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow))
                                            )));
                            };
                        break;

                    // A field whose type resolves to null yields a null archive for every group.
                    case "null":
                        zipAggregateFunction =
                            (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, _, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow) =>
                                null;
                        break;

                    // Any type other than byte[] or null is rejected with code itgensql213, naming
                    // the type and the column.
                    default:
                        throw
                            new ValidationException(
                                owner,
                                executionOptions,
                                "itgensql213",
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql213_user_message_par2").FormatSafe(dotNetDataType, columnName));
                }

                aggregationEvaluations.AddSafe(
                    owner,
                    executionOptions,
                    index,
                    (zipAggregateFunction,
                        aggregationMetadata));
            }
            catch (Exception ex)
            {
                // Unlike the Sum handler, there is no distinct flag here; the remaining
                // registration inputs and the resolved type are recorded the same way before the
                // rethrow.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-zip-index", index, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-zip-backup-data-type", backupDataType?.GetReadableName(), false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-zip-backup-column-name", backupColumnName, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-zip-dotnet-data-type", dotNetDataType, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-zip-column-name", columnName, false);

                throw;
            }

        }

        #region Functions.

        /// <summary>
        /// Builds archive bytes from (content, name) pairs, one entry per pair with non-null
        /// content, in enumeration order. Returns null when no pair had content, so a group whose
        /// values are all null produces null rather than an empty archive.
        /// </summary>
        private byte[]? ZipFiles(GlobalState? owner, ExecutionOptions? executionOptions, IEnumerable<(byte[]? content, string? name)> files)
        {
            bool anyContent = false;
            
            using(MemoryStream memoryStream = new MemoryStream())
            {
                // The third argument (leaveOpen true) keeps memoryStream usable after the archive
                // is disposed. Disposing the archive first is what writes its closing directory,
                // and only then are the stream's bytes complete for ToArray.
                using(ZipArchive zip = new ZipArchive(memoryStream, ZipArchiveMode.Create, true)) 
                {
                    foreach(var file in files)
                    {
                        var content = file.content;
                        var name = file.name;

                        // Cancellation is checked before each pair, so a large group can stop
                        // between entries; it also stops the lazy per-row conversions in the
                        // caller's Select.
                        executionOptions.CancellationToken.ThrowIfCancellationRequested();
                        
                        // Pairs with null content are skipped entirely, and their name is not
                        // checked.
                        if(content != null)
                        {
                            // Content without a name cannot become an entry, so a null or empty
                            // name raises itgensql850 with a translated message and hint.
                            if(name is null || name.Length == 0) {
                                throw
                                    new DraritixSqlException(owner, executionOptions, "itgensql850", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql850_msg"), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql850_hint"));
                            }

                            // Each entry stream is disposed before the next entry is created,
                            // because an archive in create mode permits only one open entry stream
                            // at a time.
                            using(Stream fileStream = zip.CreateEntry(name, CompressionLevel.Fastest).Open()) {
                                fileStream.Write(content, 0, content.Length);
                            }
                            
                            // A zero-length byte array still counts as content; it produces an
                            // empty entry and makes the result non-null.
                            anyContent = true;
                        }
                    }
                }

                // For example, pairs (null, "x") and ([1, 2], "a.bin") give an archive with the
                // single entry a.bin, while pairs that are all null return null.
                return anyContent ? memoryStream.ToArray() : null;
            }
        }

        #endregion Functions.
    }
}
