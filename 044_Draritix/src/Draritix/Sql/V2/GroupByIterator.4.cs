/*
 * Registers per-group aggregates for a grouped result set, keyed in aggregatesByIndex by
 * projection index. Sum and Zip first resolve the .NET type name and column name for the index,
 * using the field's column metadata when the index lies inside Fields and the backup type and name
 * otherwise. Each then adds a GroupAggregator delegate that runs later over a group's rows. Sum
 * converts each row's value at that index to the resolved numeric type before handing it to a Sum
 * overload. Zip pairs each row's byte array with a name from its single argument projection and
 * packs them with CreateZipArchive. Unsupported types raise a ValidationException, and any
 * exception raised while registering gets the inputs attached to its Data before it is rethrown.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Draritix.Sql.V2;

/// <summary>
/// Group by handling.
/// </summary>
public partial class GroupByIterator
    : FirehoseResultSet
{
    /// <summary>
    /// Sum values.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="index">Projection field index to use.</param>
    /// <param name="distinct">Unique values?</param>
    /// <param name="backupDataType">Backup type if no projection exists at the index.</param>
    /// <param name="backupColumnName">Backup name if no projection exists at the index.</param>
    public void Sum(GlobalState owner, ExecutionOptions executionOptions, int index, bool distinct, Type backupDataType, string backupColumnName)
    {
        // Both values are set before the try block so the catch handler can attach them to the
        // exception.
        string dataTypeDotnet;
        string columnName;

        // An index equal to or beyond Fields.Count, such as 3 with three fields, falls back to the
        // backup type and column name.
        if (index < Fields.Count)
        {
            var column = ColumnMetadata(Fields[index].Name);

            // Lowering the metadata type name lets it match the lower-case case labels below
            // whatever casing the metadata uses.
            dataTypeDotnet = column.DotnetDataType.ToLower();
            columnName = column.Name;
        } else {
            // This result is not lowered, so it must already match the case labels exactly to
            // avoid the default branch.
            dataTypeDotnet = DotnetDataType.GetDotnetDataTypeFromType(owner, executionOptions, backupDataType);
            columnName = backupColumnName;
        }

        try
        {
            // Each numeric case uses the converter for its own type, so the Sum overload bound at
            // compile time follows that element type.
            switch (dataTypeDotnet)
            {
                case "decimal":
                    // With distinct, duplicates are removed after conversion: group values 2, 2
                    // and 3 sum to 5 rather than 7.
                    if (distinct)
                    {
                        // The delegate ignores its own owner and options parameters and uses the
                        // captured owner, executionOptions and index, reading position index of
                        // every row in the group.
                        aggregatesByIndex.AddSafe<int, GroupAggregator>(owner, executionOptions, index, (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _)
                                => Sum(group.Select(k => DataUtility
                                                .ConvertToDecimal(owner, executionOptions, k[index]))
                                            .Distinct()));
                    }
                    else
                    {
                        aggregatesByIndex.AddSafe<int, GroupAggregator>(owner, executionOptions, index, (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _)
                                => Sum(group.Select(k => DataUtility
                                                .ConvertToDecimal(owner, executionOptions, k[index]))));
                    }

                    break;
                case "double":
                    if (distinct)
                    {
                        aggregatesByIndex.AddSafe<int, GroupAggregator>(owner, executionOptions, index, (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _)
                                => Sum(group.Select(k => DataUtility
                                                .ConvertToDouble(owner, executionOptions, k[index]))
                                            .Distinct()));
                    }
                    else
                    {
                        aggregatesByIndex.AddSafe<int, GroupAggregator>(owner, executionOptions, index, (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _)
                                => Sum(group.Select(k => DataUtility
                                                .ConvertToDouble(owner, executionOptions, k[index]))));
                    }

                    break;
                case "float":
                    if (distinct)
                    {
                        aggregatesByIndex.AddSafe<int, GroupAggregator>(owner, executionOptions, index, (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _)
                                => Sum(group.Select(k => DataUtility
                                                .ConvertToFloat(owner, executionOptions, k[index]))
                                            .Distinct()));
                    }
                    else
                    {
                        aggregatesByIndex.AddSafe<int, GroupAggregator>(owner, executionOptions, index, (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _)
                                => Sum(group.Select(k => DataUtility
                                                .ConvertToFloat(owner, executionOptions, k[index]))));
                    }

                    break;
                // The int16 type name is served by ConvertToShort.
                case "int16":
                    if (distinct)
                    {
                        aggregatesByIndex.AddSafe<int, GroupAggregator>(owner, executionOptions, index, (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _)
                                => Sum(group.Select(k => DataUtility
                                                .ConvertToShort(owner, executionOptions, k[index]))
                                            .Distinct()));
                    }
                    else
                    {
                        aggregatesByIndex.AddSafe<int, GroupAggregator>(owner, executionOptions, index, (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _)
                                => Sum(group.Select(k => DataUtility
                                                .ConvertToShort(owner, executionOptions, k[index]))));
                    }

                    break;
                case "int32":
                    if (distinct)
                    {
                        aggregatesByIndex.AddSafe<int, GroupAggregator>(owner, executionOptions, index, (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _)
                                => Sum(group.Select(k => DataUtility
                                                .ConvertToInt32(owner, executionOptions, k[index]))
                                            .Distinct()));
                    }
                    else
                    {
                        aggregatesByIndex.AddSafe<int, GroupAggregator>(owner, executionOptions, index, (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _)
                                => Sum(group.Select(k => DataUtility
                                                .ConvertToInt32(owner, executionOptions, k[index]))));
                    }

                    break;
                case "int64":
                    if (distinct)
                    {
                        aggregatesByIndex.AddSafe<int, GroupAggregator>(owner, executionOptions, index, (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _)
                                => Sum(group.Select(k => DataUtility
                                                .ConvertToLong(owner, executionOptions, k[index]))
                                            .Distinct()));
                    }
                    else
                    {
                        aggregatesByIndex.AddSafe<int, GroupAggregator>(owner, executionOptions, index, (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _)
                                => Sum(group.Select(k => DataUtility
                                                .ConvertToLong(owner, executionOptions, k[index]))));
                    }

                    break;
                // A column of type null yields a null aggregate for every group, whatever rows it
                // holds.
                case "null":
                    aggregatesByIndex.AddSafe<int, GroupAggregator>(owner, executionOptions, index, (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) => null);

                    break;
                // Any other type, such as a string column, is rejected here when the aggregate is
                // registered, not when groups are evaluated.
                default:
                    throw new ValidationException(owner, executionOptions, "itgensql008",
                        StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql008_user_message_par2"), dataTypeDotnet, columnName));
            }
        }
        catch (Exception e)
        {
            // Context is added under keys prefixed for the sum aggregate, so the rethrown
            // exception shows which call failed.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-sum-index", index, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-sum-distinct", distinct, false);
            // The backup type may be null, so only its name is stored, and only when present.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-sum-backup-data-type", backupDataType is null
                                        ? null
                                        : backupDataType.Name, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-sum-backup-column-name", backupColumnName, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-sum-dotnet-data-type", dataTypeDotnet, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-sum-column-name", columnName, false);
            // A bare throw rethrows the same exception and keeps its original stack trace.
            throw;
        }
    }

    /// <summary>
    /// Combine to ZIP file.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="queryStatePerExecution"></param>
    /// <param name="index">Projection field index to use for binary array contained the zip file.</param>
    /// <param name="backupDataType">Backup type if no projection exists at the index.</param>
    /// <param name="backupColumnName">Backup name if no projection exists at the index.</param>
    /// <param name="arguments"></param>
    public void Zip(GlobalState owner
        , ExecutionOptions executionOptions
        , SqlExecutionStep sqlExecutionStep
        , IQueryStatePerExecution queryStatePerExecution
        , int index
        , Type backupDataType
        , string backupColumnName
        , ProjectionMeta[] arguments)
    {
        string dataTypeDotnet;
        string columnName;

        if (index < Fields.Count)
        {
            var column = ColumnMetadata(Fields[index].Name);

            dataTypeDotnet = column.DotnetDataType.ToLower();
            columnName = column?.Name;
        }
        else
        {
            dataTypeDotnet = DotnetDataType.GetDotnetDataTypeFromType(owner, executionOptions, backupDataType);
            columnName = backupColumnName;
        }

        // Exactly one argument is required. Zero arguments raise sql214 and more than one raise
        // sql215. Both checks run outside the try, so these errors carry no zip context.
        if (arguments.Length < 1)
        {
            throw new ValidationException(owner, executionOptions, "itgensql214",
                                          ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql214_user_message"));
        }

        if (arguments.Length > 1)
        {
            throw new ValidationException(owner, executionOptions, "itgensql215",
                                          ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql215_user_message"));
        }

        // The single argument is evaluated once per row to give that row's file name inside the
        // archive.
        var nameProjection = arguments[0];

        try
        {
            switch (dataTypeDotnet)
            {
                case "byte[]":
                    // For each row, the bytes at position index are paired with the name
                    // projection evaluated on that row. The variable and trigger rows come from
                    // the aggregator call, while queryStatePerExecution is captured from the Zip
                    // call. Select is lazy, so the conversions and projections only run as
                    // CreateZipArchive enumerates them.
                    aggregatesByIndex.AddSafe<int, GroupAggregator>(owner, executionOptions, index, (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, _, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow) =>
                                                                    CreateZipArchive(group.Select(k => (DataUtility.ConvertToByteArr(owner, executionOptions, k[index]), DataBasicUtility.ConvertToString(owner, executionOptions, nameProjection.Projection(_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, queryStatePerExecution, k, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow))))));

                    break;
                // As with Sum, a null-typed column gives every group a null result.
                case "null":
                    aggregatesByIndex.AddSafe<int, GroupAggregator>(owner, executionOptions, index, (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) => null);

                    break;
                // Only byte[] columns can be zipped; any other type fails at registration with
                // sql213.
                default:
                    throw new ValidationException(owner, executionOptions, "itgensql213",
                        StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql213_user_message_par2"), dataTypeDotnet, columnName));
            }
        }
        catch (Exception e)
        {
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-zip-index", index, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-zip-backup-data-type", backupDataType is null
                                        ? null
                                        : backupDataType.Name, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-zip-backup-column-name", backupColumnName, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-zip-dotnet-data-type", dataTypeDotnet, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-zip-column-name", columnName, false);
            throw;
        }
    }

    /// <summary>
    /// Builds an in-memory ZIP with one entry per file whose content is not null, compressed at the
    /// fastest level. It returns null instead of an empty archive when no entry was written, for
    /// example when all three rows of a group hold null bytes.
    /// </summary>
    private byte[] CreateZipArchive(IEnumerable<(byte[] bytes, string fileName)> files)
    {
        bool anyContentAdded = false;

        using (var outStream = new MemoryStream())
        {
            // The final true leaves outStream open when the archive is disposed. Disposing the
            // archive writes the ZIP's closing directory, which is why ToArray is called only
            // after this using block ends.
            using (var archive = new ZipArchive(outStream, ZipArchiveMode.Create, true))
            {
                foreach (var file in files)
                {
                    byte[] fileContentAsByteArr = file.bytes;
                    var fileName = file.fileName;

                    // Rows with null content are skipped entirely, so their names are never used.
                    if (!(fileContentAsByteArr is null))
                    {
                        // ZipArchive.CreateEntry throws on a null entry name, so a row whose name
                        // projection converts to null fails the whole aggregate.
                        var fileInArchive = archive.CreateEntry(fileName, CompressionLevel.Fastest);

                        // In Create mode only one entry may be open for writing at a time, so each
                        // entry stream is disposed before the next entry is created.
                        using (var entryStream = fileInArchive.Open())
                        {
                            entryStream.Write(fileContentAsByteArr, 0, fileContentAsByteArr.Length);
                        }

                        // A zero-length array still counts as content, since only null is skipped,
                        // and yields an empty entry.
                        anyContentAdded = true;
                    }
                }
            }

            if (anyContentAdded)
            {
                return outStream.ToArray();
            }
            else
            {
                return null;
            }
        }
    }
}
