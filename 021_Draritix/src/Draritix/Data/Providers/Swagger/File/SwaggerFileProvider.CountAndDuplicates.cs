/*
 * Provides two deferred row filters for the Swagger file provider. One passes rows through
 * unchanged while counting each and recording it as logical session I/O. The other drops the rows
 * that IsDuplicateRow flags, unless the handling mode is Keep. Because both are iterators, their
 * work happens only as the caller enumerates.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Draritix.Data.Text;

namespace Draritix.Data.Providers.Swagger.File;

public abstract partial class SwaggerFileProvider
    : TextProviderFromFileBase, ISwaggerProvider, IJsonConsumingProvider
{
    /// <summary>
    /// Counts the rows handed on and registers them as logical session I/O.
    /// </summary>
    private IEnumerable<ISparseArray> CountRows(
        GlobalState                     owner
    ,   ExecutionOptions           executionOptions
    ,   SqlExecutionStep           sqlExecutionStep
    ,   IEnumerable<ISparseArray>  rows
    ,   ExecutionStatisticsHolder  rowsHandedOn
    )
    {
        foreach (var row in rows)
        {
            // The count and the I/O are recorded one row at a time before yielding, so a consumer
            // that stops early leaves only the rows actually handed on counted.
            rowsHandedOn.Count += 1L;
            IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, rowsHandedOn.Statistics, 1L);

            yield return row;
        }
    }

    /// <summary>
    /// Remove duplicates if duplicates are not allowed.
    /// </summary>
    private IEnumerable<NamedArray> RemoveDuplicateRows(
        GlobalState             owner
    ,   ExecutionOptions        executionOptions
    ,   List<NamedArray>        rows
    ,   string                  tableName
    ,   string?                    primaryKeyColumnName
    ,   DuplicateRowHandlingMode duplicateRowHandlingMode
    )
    {
        // Direct return for performance.
        if (duplicateRowHandlingMode == DuplicateRowHandlingMode.Keep)
        {
            foreach (var currentRow in rows)
            {
                yield return currentRow;
            }

            yield break;
        }

        // The set is presized to twice the row count (50 rows give a capacity of 100), and this
        // one set is passed to every IsDuplicateRow call of the enumeration.
        int totalRows = rows.Count * 2;
        var seenKeys  = new HashSet<string>(totalRows);

        Int64 rowIndex = 0L;

        foreach (var currentRow in rows)
        {
            if (!IsDuplicateRow(
                    owner              
                ,   executionOptions   
                ,   currentRow         
                ,   rowIndex      
                ,   tableName          
                ,   primaryKeyColumnName         
                ,   duplicateRowHandlingMode       
                ,   seenKeys   
                ))
            {
                yield return currentRow;
            }

            // This runs for every row, kept or dropped, so rowIndex stays the zero-based position
            // in the input list.
            rowIndex++;
        }
    }
}
