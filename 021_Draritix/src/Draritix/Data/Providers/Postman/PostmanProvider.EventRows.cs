using Draritix.Basics;
using Draritix.Data.Providers.Http;
using NJsonSchema;
using NSwag;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Text.Json.Nodes;

namespace Draritix.Data.Providers.Postman;

public partial class PostmanProvider
    : HttpBasedProvider
{
    /// <summary>
    /// Retrieves the script lines of the request group events.
    /// </summary>
    /// <param name="owner">    The owning process. </param>
    /// <param name="executionOptions">   Options to use for execution. </param>
    /// <param name="sqlExecutionStep"> The SQL execution step. </param>
    /// <param name="requestedColumns">   List of identifiers for the requested.</param>
    /// <param name="queryObject">        The query object. </param>
    /// <param name="parameters">         Options for controlling the operation.</param>
    /// <returns>
    /// An enumerator that allows for each loop.
    /// </returns>
    private IEnumerable<ISparseArray> EnumerateScriptExecutions(
        GlobalState             owner,
        ExecutionOptions        executionOptions,
        SqlExecutionStep        sqlExecutionStep,
        EntityFieldCollection   requestedColumns,
        QueryObject             queryObject,
        ParameterList           parameters
    )
    {
        // This is an iterator, so LoadCollections runs only when enumeration starts, not when the
        // method is called.
        LoadCollections(owner, executionOptions, sqlExecutionStep);

        var objectPool = executionOptions.GetSparseArrayObjectPool();

        long count = 0;

        foreach (var name in collectionCache)
        {
            var postmanCollection = name.Value.Item1;

            // Cache entries without a loaded collection are skipped and contribute no rows.
            if (postmanCollection == null)
            {
                continue;
            }

            // Each pair holds a group path and its group. The path is repeated on every row so
            // rows can be traced back to their group.
            foreach (var itemGroup in GetItemGroupPaths(owner, executionOptions, postmanCollection.ItemsAndGroups, null))
            {
                var groupPath = itemGroup.Item1;

                var group = itemGroup.Item2;

                // Groups without events produce no rows.
                if (group.Events != null)
                {
                    foreach (var groupEvent in group.Events)
                    {
                        // Events with no script, or with no exec lines, produce no rows here. An
                        // empty exec list produces none either.
                        var scriptLines = groupEvent.Script?.Exec;

                        if (scriptLines != null)
                        {
                            // Line numbers start at 0 and restart for each event. An event with
                            // three script lines yields rows numbered 0, 1 and 2.
                            var line = 0;

                            foreach (var scriptLine in groupEvent.Script.Exec)
                            {
                                // The postfix increment stores the current number in this row
                                // before advancing. The row ends with the collection name (the
                                // cache key), so rows from different collections stay
                                // distinguishable.
                                yield return SparseArray.CreateWithPooling(
                                    owner,
                                    executionOptions,
                                    objectPool,
                                    [
                                        groupPath,
                                        group.Name,
                                        groupEvent.Id,
                                        line++,
                                        scriptLine,
                                        name.Key
                                    ]);

                                // The count is incremented before the check, so the first row
                                // passes 1. It keeps growing across all collections and groups
                                // within one enumeration.
                                CheckCancellationOnRowsRead(owner, executionOptions, ++count);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Retrieves the request group events.
    /// </summary>
    /// <param name="owner">    The owning process. </param>
    /// <param name="executionOptions">   Options to use for execution. </param>
    /// <param name="sqlExecutionStep"> The SQL execution step. </param>
    /// <param name="requestedColumns">   List of identifiers for the requested.</param>
    /// <param name="queryObject">        The query object. </param>
    /// <param name="parameters">         Options for controlling the operation.</param>
    /// <returns>
    /// An enumerator that allows for each loop.
    /// </returns>
    private IEnumerable<ISparseArray> EnumerateItemGroupEvents(
        GlobalState             owner,
        ExecutionOptions        executionOptions,
        SqlExecutionStep        sqlExecutionStep,
        EntityFieldCollection   requestedColumns,
        QueryObject             queryObject,
        ParameterList           parameters
    )
    {
        // This is an iterator, so loading is deferred until the first MoveNext.
        LoadCollections(owner, executionOptions, sqlExecutionStep);

        var objectPool = executionOptions.GetSparseArrayObjectPool();

        long count = 0;

        foreach (var name in collectionCache)
        {
            var postmanCollection = name.Value.Item1;

            if (postmanCollection == null)
            {
                continue;
            }

            foreach (var itemGroup in GetItemGroupPaths(owner, executionOptions, postmanCollection.ItemsAndGroups, null))
            {
                var groupPath = itemGroup.Item1;

                var group = itemGroup.Item2;

                if (group.Events != null)
                {
                    foreach (var groupEvent in group.Events)
                    {
                        // One row is produced per event even when it has no script; the script id,
                        // type and source columns are then null.
                        yield return SparseArray.CreateWithPooling(
                            owner,
                            executionOptions,
                            objectPool,
                            [
                                groupPath,
                                group.Name,
                                groupEvent.Id,
                                groupEvent.Listen,
                                groupEvent.Script?.Id,
                                groupEvent.Script?.Type,
                                groupEvent.Script?.Src?.ToString(),
                                groupEvent.Disabled,
                                name.Key
                            ]);

                        // The count covers every event row of this enumeration across all
                        // collections.
                        CheckCancellationOnRowsRead(owner, executionOptions, ++count);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Retrieves the protocol profile behaviors of the request groups.
    /// </summary>
    /// <param name="owner">    The owning process. </param>
    /// <param name="executionOptions">   Options to use for execution. </param>
    /// <param name="sqlExecutionStep"> The SQL execution step. </param>
    /// <param name="requestedColumns">   List of identifiers for the requested.</param>
    /// <param name="queryObject">        The query object. </param>
    /// <param name="parameters">         Options for controlling the operation.</param>
    /// <returns>
    /// An enumerator that allows for each loop.
    /// </returns>
    private IEnumerable<ISparseArray> EnumerateProtocolBehaviors(
        GlobalState             owner,
        ExecutionOptions        executionOptions,
        SqlExecutionStep        sqlExecutionStep,
        EntityFieldCollection   requestedColumns,
        QueryObject             queryObject,
        ParameterList           parameters
    )
    {
        // This is an iterator, so loading is deferred until the first MoveNext.
        LoadCollections(owner, executionOptions, sqlExecutionStep);

        var objectPool = executionOptions.GetSparseArrayObjectPool();

        long count = 0;

        foreach (var name in collectionCache)
        {
            var postmanCollection = name.Value.Item1;

            if (postmanCollection == null)
            {
                continue;
            }

            foreach (var itemGroup in GetItemGroupPaths(owner, executionOptions, postmanCollection.ItemsAndGroups, null))
            {
                var groupPath = itemGroup.Item1;

                var group = itemGroup.Item2;

                // Groups without protocol profile behaviour settings produce no rows.
                if (group.ProtocolProfileBehavior != null)
                {
                    foreach (var variable in group.ProtocolProfileBehavior.AdditionalProperties)
                    {
                        // One row is produced per setting. The value is turned into text, and a
                        // null value stays null.
                        yield return SparseArray.CreateWithPooling(
                            owner,
                            executionOptions,
                            objectPool,
                            [
                                groupPath,
                                group.Name,
                                variable.Key,
                                variable.Value?.ToString(),
                                name.Key
                            ]);

                        // The count covers every setting row of this enumeration across all
                        // collections.
                        CheckCancellationOnRowsRead(owner, executionOptions, ++count);
                    }
                }
            }
        }
    }
}
