/*
 * Adds two table-function readers and a row-stream wrapper to the Exact Online REST provider.
 * ReadBackupDivisions checks its parameters, downloads one division backup and yields it as a
 * single row, after validating the partition and filling pseudo columns. ReadCategoryRows merges
 * customer names and division descriptions from two provider lists into two sorted groups of rows,
 * flagging which list each name came from. CreateRowStream passes rows through, but when the
 * consumer stops early it can drain the rest of the source so that the underlying read still
 * finishes and its image is written.
 */
using Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.ExactOnline;

public partial class ExactOnlineRestProvider
    : ODataV2WithOAuthProviderBase
    , IDocumentManagement
{
    /// <summary>
    /// This is an iterator, so nothing runs until enumeration starts, and the finally block runs
    /// when the outer enumerator is disposed. For example, if the consumer takes 10 of 25 rows and
    /// then disposes, the remaining 15 are read, discarded and reported as the quantity in the
    /// trace.
    /// </summary>
    private static IEnumerable<T> CreateRowStream<T>(
        Basics.GlobalState owner,
        Basics.ExecutionOptions executionOptions,
        IEnumerable<T> rows,
        Func<bool> isWrittenAfterLastRow,
        CancellationToken cancellationToken,
        string tableName,
        string partitionCode)
    {
        // The enumerator is held by hand rather than through foreach, so the finally block can
        // continue the same enumerator after the consumer stops.
        var rowEnumerator = rows.GetEnumerator();
        var finished = false;

        try
        {
            while (rowEnumerator.MoveNext())
            {
                yield return rowEnumerator.Current;
            }

            // Set only when MoveNext returns false; an early Dispose by the consumer or an
            // exception from the source leaves it false.
            finished = true;
        }
        finally
        {
            try
            {
                // Draining is skipped when cancellation was requested; the isWrittenAfterLastRow
                // callback is evaluated only at this point, after the consumer has stopped.
                if (!finished && !cancellationToken.IsCancellationRequested && isWrittenAfterLastRow())
                {
                    var rowCount = 0L;
                    while (rowEnumerator.MoveNext())
                    {
                        rowCount++;
                    }

                    Basics.DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Finished the read of '{tableName}' on partition '{partitionCode}' after its reader stopped, passing {rowCount:N0} rows, so that the image is written.",
                        "itgeneor916",
                        tableName: tableName,
                        partitionCode: partitionCode,
                        quantity: rowCount
                    );
                }
            }
            catch (Exception ex)
            {
                // Failures while draining or tracing are logged at error level and swallowed, so
                // disposing the outer iterator does not throw.
                Basics.DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Could not finish the read of '{tableName}' on partition '{partitionCode}' after its reader stopped, so the image is not written: {ex}",
                    "itgeneor917",
                    Basics.LoggingLevel.Error,
                    tableName: tableName,
                    partitionCode: partitionCode
                );
            }
            finally
            {
                // Runs on every path, including when draining fails.
                rowEnumerator.Dispose();
            }
        }
    }

    /// <summary>
    /// An iterator that yields exactly one row; the parameter checks and the download only happen
    /// on the first MoveNext, not when the method is called.
    /// </summary>
    private IEnumerable<NamedArray> ReadBackupDivisions(
        Basics.GlobalState owner,
        Basics.ExecutionOptions executionOptions,
        Basics.SqlExecutionStep sqlExecutionStep,
        ObjectDefinition objectDefinition,
        QueryObject queryObject,
        JsonDatabaseColumnDefinitionCollection columns,
        string partitionCode,
        ParameterList parameters,
        HashSet<string>? selectFields,
        NamedArrayPool? namedArrayPool)
    {

        if (parameters is null)
        {
            throw new Basics.DraritixSystemException(
                owner,
                executionOptions,
                "itgeneor120",
                $"Missing parameters given to table function '{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}'."
            );
        }

        // SlotNumber is required; its absence is rejected below.
        var slotNumber = parameters.GetValueOrDefault<short?>(
            owner,
            executionOptions,
            "SlotNumber"
        );

        // The division comes from the DivisionColumnName parameter and is combined with
        // partitionCode through IfNullOrEmpty; the result is checked for null below.
        var divisionCode = parameters.GetValueOrDefault<string>(
            owner,
            executionOptions,
            DivisionColumnName
        ).IfNullOrEmpty(partitionCode);

        // Optional; a missing value becomes 0 when passed to the download.
        var minutesQuiet = parameters.GetValueOrDefault<int?>(
            owner,
            executionOptions,
            "MinutesQuiet"
        );

        if (!slotNumber.HasValue)
        {
            throw new Basics.DraritixSystemException(
                owner,
                executionOptions,
                "itgeneor121",
                $"Backup slot number is missing (division {divisionCode})."
            );
        }

        if (divisionCode is null)
        {
            throw new Basics.DraritixSystemException(
                owner,
                executionOptions,
                "itgeneor122",
                $"Division is missing (slot {slotNumber})."
            );
        }

        // The backup is downloaded before the division code is parsed and before the partition is
        // validated, so those failures surface only after the download.
        var contents = DownloadDivisionBackup(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            divisionCode,
            slotNumber.Value,
            "D",
            minutesQuiet.GetValueOrDefault(),
            false
        );

        // For division "123456" and slot 2 this gives "exact-online-backup-division-123456-2.mdf".
        var fileName = $"exact-online-backup-division-{divisionCode}-{slotNumber}.mdf";

        // Capacity 4, one slot for each of the four columns added below.
        var row = NamedArray.CreateWithPooling(
            owner,
            executionOptions,
            namedArrayPool,
            4
        );

        int? divisionNumber;

        try
        {
            // The division code must convert to an integer; a conversion error is wrapped in the
            // exception below.
            divisionNumber = DataUtility.ConvertToInt32(
                owner,
                executionOptions,
                divisionCode
            );
        }
        catch (Exception ex)
        {
            // Fill the data with meta-information.
            var parseException = new Basics.DraritixSystemException(
                owner,
                executionOptions,
                "itgeneor630",
                $"Could not parse the division code '{divisionCode}'.",
                innerException: ex
            );
            // Keeps the unparsed code in the exception data so that callers can read it.
            parseException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-division-number", divisionCode);
            throw parseException;
        }

        row.AddSafe(
            owner,
            executionOptions,
            DivisionColumnName,
            divisionNumber
        );
        // slotNumber is a short? here, so it is passed through ConvertToShort before it is stored.
        row.AddSafe(
            owner,
            executionOptions,
            "SlotNumber",
            DataUtility.ConvertToShort(owner, executionOptions, slotNumber)
        );
        row.AddSafe(
            owner,
            executionOptions,
            "Contents",
            contents
        );
        row.AddSafe(
            owner,
            executionOptions,
            "Filename",
            fileName
        );

        // The partition is validated only after the row has been built; the row is yielded only if
        // both checks below pass.
        var partition = ValidatePartitionUse(
            owner,
            executionOptions,
            sqlExecutionStep,
            partitionCode,
            objectDefinition,
            queryObject,
            parameters,
            true
        );

        if (partition is null)
        {
            throw new Basics.DraritixSystemException(
                owner,
                executionOptions,
                "itgeneor735",
                "Missing partition."
            );
        }

        if (string.IsNullOrEmpty(partition.Code))
        {
            throw new Basics.DraritixSystemException(
                owner,
                executionOptions,
                "itgeneor391",
                "Missing partition code."
            );
        }

        // Division info built from the validated partition feeds the pseudo-column fill.
        var divisionInfo = CreateDivisionInfo(
            owner,
            executionOptions,
            null,
            partition
        );

        // The column collection is built from the object definition's fields rather than from the
        // columns argument.
        ParameterTreeBuilder.FillInPseudoColumnsDuringProcess(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            null,
            row,
            new JsonDatabaseColumnDefinitionCollection(
                owner,
                executionOptions,
                objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep)
            ),
            divisionInfo,
            selectFields,
            null
        );

        yield return row;
    }

    /// <summary>
    /// Yields category "A" rows for customer names and then category "B" rows for division
    /// descriptions, each group sorted by name and carrying one flag per source list.
    /// </summary>
    private IEnumerable<NamedArray> ReadCategoryRows
    (
        Basics.GlobalState owner,
        Basics.ExecutionOptions executionOptions,
        Basics.SqlExecutionStep sqlExecutionStep,
        ObjectDefinition objectDefinition,
        QueryObject queryObject,
        JsonDatabaseColumnDefinitionCollection columns,
        string partitionCode,
        ParameterList parameters,
        HashSet<string>? selectFields,
        NamedArrayPool? namedArrayPool)
    {
        executionOptions.GetSparseArrayObjectPool();

        // Null provider lists are treated as empty, so both groups can be empty and the method
        // then yields no rows.
        var divisionRows = exactOnlineProvider.SystemDivisions ?? new List<Exact.Web.Api.Models.SystemDivision.Row>();

        // Duplicates collapse in the sets; null or empty names are filtered out of the division
        // list by WhereNotNullOrEmpty, while the own list is taken as it stands.
        var namesInOwnList = (exactOnlineProvider.OriginCcCustomerNames ?? new List<string>()).ToHashSet();
        var namesInDivisions = divisionRows
                 .Select(
                     division => division.CustomerName
                 )
                 .WhereNotNullOrEmpty()
                 .ToHashSet();

        // A name present in both sources appears once. For example, own list {"Acme","Beta"} and
        // divisions {"Beta","Core"} give Acme (true,false), Beta (true,true) and Core
        // (false,true).
        var customerNames = namesInOwnList
            .Union(namesInDivisions)
            .ToList();
        // List.Sort with no comparer uses the default culture-sensitive string comparison.
        customerNames.Sort();

        foreach (var name in customerNames)
        {
            var row = NamedArray.CreateWithPooling(
                owner,
                executionOptions,
                namedArrayPool,
                13
            );

            row.AddSafe(
                owner,
                executionOptions,
                "Category",
                "A"
            );
            row.AddSafe(
                owner,
                executionOptions,
                "Name",
                name
            );
            // The flags are looked up in the same sets that built the union, so each row has at
            // least one of the two flags true.
            row.AddSafe(
                owner,
                executionOptions,
                "OriginCcFlag",
                namesInOwnList.Contains(name)
            );
            row.AddSafe(
                owner,
                executionOptions,
                "OriginSysDivFlag",
                namesInDivisions.Contains(name)
            );

            yield return row;
        }

        // Key = Exact.Web.Api.Models.SystemDivision.Row.Description.
        namesInOwnList = (exactOnlineProvider.OriginCcDivisionDescriptions ?? new List<string>()).ToHashSet();
        // Repeats the same merge for division descriptions, reusing both set variables; the
        // category "A" rows have all been yielded by this point.
        namesInDivisions = divisionRows
             .Select(
                 division => division.Description
             )
             .WhereNotNullOrEmpty()
             .ToHashSet();

        var descriptions = namesInOwnList.Union(namesInDivisions)
            .ToList();
        // Sorted the same way as the customer names, so category "B" rows also come out in name
        // order.
        descriptions.Sort();

        foreach (var name in descriptions)
        {
            var row = NamedArray.CreateWithPooling(
                owner,
                executionOptions,
                namedArrayPool,
                13
            );

            row.AddSafe(
                owner,
                executionOptions,
                "Category",
                "B"
            );
            row.AddSafe(
                owner,
                executionOptions,
                "Name",
                name
            );
            row.AddSafe(
                owner,
                executionOptions,
                "OriginCcFlag",
                namesInOwnList.Contains(name)
            );
            row.AddSafe(
                owner,
                executionOptions,
                "OriginSysDivFlag",
                namesInDivisions.Contains(name)
            );

            yield return row;
        }
    }
}
