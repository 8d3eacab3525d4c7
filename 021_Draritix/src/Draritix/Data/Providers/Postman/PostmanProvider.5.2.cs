/*
 * Turns the loaded Postman collections into rows of sparse arrays, one method per table:
 * collection descriptions, collection-level events and their script lines, and item-level events
 * and their script lines. Every method first calls EnsurePostmanCollectionsLoaded with its global
 * state, options and step. It then walks the shared postmanCollections dictionary and appends the
 * dictionary key as the last column of every row. All methods are iterators, so loading and
 * walking happen only when a caller enumerates the result, and rows stream out one at a time. The
 * item-level methods flatten the collection's tree through ItemsAndGroups, which pairs each item
 * with a group name.
 */
using System.Collections.Generic;
using System.Net.Http.Headers;

using Draritix.Basics;
using Draritix.Cqf;
using Draritix.Data.Providers.Http;
using Draritix.Endpoint.Postman;
using Draritix.Execution;
using Draritix.Models.Exceptions;
using Draritix.Rewrite;
using Draritix.Scanners;
using Draritix.Types;
using Draritix.Variables;

using Newtonsoft.Json;

using NJsonSchema;

using NSwag;
using NSwag.Collections;

namespace Draritix.Data.Providers.Postman;

/// <summary>
/// Postman Collection based on HTTP/HTTPS.
/// </summary>
public partial class PostmanProvider
    : HttpBasedProvider
{
    /// <summary>
    /// Returns all descriptions of Postman Collections as ISparseArray.
    /// </summary>
    public IEnumerable<ISparseArray>
    PostmanCollectionsDescriptionGet(
        GlobalState gs,
        ExecutionOptions options,
        SqlExecutionStep ses)
    {
        // In an iterator this load runs on the first MoveNext, not at the call. It has to come
        // before the loop, which reads postmanCollections.
        EnsurePostmanCollectionsLoaded(gs, options, ses);

        foreach (
            KeyValuePair<string, (PostmanCollection? pc, string fileName, string fileContents)> collectionInfo
            in
            postmanCollections)
        {
            // The null-conditional chain still yields a row when an entry's collection is null.
            // The fourteen columns keep their order: the collection fields come out null, while
            // file name, file contents and key still fill the last three.
            yield return
                new SparseArray
                {
                    collectionInfo.Value.pc?.Info?.Name,
                    collectionInfo.Value.pc?.Info?.Id,
                    collectionInfo.Value.pc?.Info?.Description?.Content,
                    collectionInfo.Value.pc?.Info?.Description?.Version,
                    collectionInfo.Value.pc?.Info?.Description?.Type,
                    collectionInfo.Value.pc?.Info?.Version?.Major,
                    collectionInfo.Value.pc?.Info?.Version?.Minor,
                    collectionInfo.Value.pc?.Info?.Version?.Patch,
                    collectionInfo.Value.pc?.Info?.Version?.Identifier,
                    collectionInfo.Value.pc?.Info?.Schema,
                    collectionInfo.Value.pc?.Authentications?.Type,
                    collectionInfo.Value.fileName,
                    collectionInfo.Value.fileContents,
                    collectionInfo.Key
                };
        }
    }

    /// <summary>
    /// Returns all scripts of Postman Collections as ISparseArray.
    /// </summary>
    public IEnumerable<ISparseArray>
    PostmanCollectionsScriptsGet(
        GlobalState gs,
        ExecutionOptions options,
        SqlExecutionStep ses)
    {
        EnsurePostmanCollectionsLoaded(gs, options, ses);

        foreach (
            KeyValuePair<string, (PostmanCollection? pc, string fileName, string fileContents)> c
            in
            postmanCollections)
        {
            (
                PostmanCollection? collection,
                _,
                _
            ) = c.Value;

            // A null collection or one without events yields no rows here, unlike the description
            // table, which emits a row even for a null collection.
            if (collection?.Events == null)
            {
                continue;
            }

            foreach (Event @event in collection.Events)
            {
                // Events with no script or no Exec lines add nothing to this table, though they
                // still appear in the events table.
                if (@event.Script?.Exec == null)
                {
                    continue;
                }

                // This is the zero-based position of the line within its script and restarts for
                // every event. The post-increment stores the current value before advancing, so a
                // three-line script yields 0, 1, 2. Event Id, this index and the key locate a
                // line.
                int exec = 0;
                foreach (string line in @event.Script.Exec)
                {
                    yield return
                        new SparseArray
                        {
                            @event.Id,
                            exec++,
                            line,
                            c.Key
                        };
                }
            }
        }
    }

    /// <summary>
    /// Returns all events of Postman Collections as ISparseArray.
    /// </summary>
    public IEnumerable<ISparseArray>
    PostmanCollectionsEventsGet(
        GlobalState gs,
        ExecutionOptions options,
        SqlExecutionStep ses)
    {
        EnsurePostmanCollectionsLoaded(gs, options, ses);

        foreach (
            KeyValuePair<string, (PostmanCollection? pc, string fileName, string fileContents)> c
            in
            postmanCollections)
        {
            (
                PostmanCollection? collection,
                _,
                _
            ) = c.Value;

            // Collection-level events only. Item events come from the item methods below.
            if (collection?.Events == null)
            {
                continue;
            }

            foreach (Event @event in collection.Events)
            {
                // One row per event, whether or not it has a script. Script columns are null when
                // Script is missing, and Src is rendered through ToString.
                yield return
                    new SparseArray
                    {
                        @event.Id,
                        @event.Listen,
                        @event.Script?.Id,
                        @event.Script?.Type,
                        @event.Script?.Src?.ToString(),
                        @event.Disabled,
                        c.Key
                    };
            }
        }
    }

    /// <summary>
    /// Returns all scripts of the items of Postman Collections as ISparseArray.
    /// </summary>
    public IEnumerable<ISparseArray>
    PostmanCollectionItemScriptsGet(
        GlobalState gs,
        ExecutionOptions options,
        SqlExecutionStep ses)
    {
        EnsurePostmanCollectionsLoaded(gs, options, ses);

        foreach (
            KeyValuePair<string, (PostmanCollection? pc, string fileName, string fileContents)> collectionInfo
            in
            postmanCollections)
        {
            (
                PostmanCollection? collection,
                _,
                _
            ) = collectionInfo.Value;

            // Null collections are skipped here, so ItemsAndGroups is never asked to read from a
            // null collection.
            if (collection == null)
            {
                continue;
            }

            // Each yielded pair gives the group name written as the first column and the item
            // whose events are read. The starting group passed in is null.
            foreach ((string group, Item? item) in
                     ItemsAndGroups(gs, options, collection.ItemsAndGroups, null))
            {
                // Items without events contribute no script rows.
                if (item.Events == null)
                {
                    continue;
                }

                foreach (Event @event in item.Events)
                {
                    if (@event.Script?.Exec == null)
                    {
                        continue;
                    }

                    // The counter restarts per event, as in the collection-level script table, so
                    // the index is unique only within one event of one item.
                    int exec = 0;
                    foreach (string line in @event.Script.Exec)
                    {
                        yield return
                            new SparseArray
                            {
                                group,
                                item.Name,
                                @event.Id,
                                exec++,
                                line,
                                collectionInfo.Key
                            };
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns all events of the items of Postman Collections as ISparseArray.
    /// </summary>
    public IEnumerable<ISparseArray>
    PostmanCollectionItemEventsGet(
        GlobalState gs,
        ExecutionOptions options,
        SqlExecutionStep ses)
    {
        // As in the other tables, the load must happen before postmanCollections is read.
        EnsurePostmanCollectionsLoaded(gs, options, ses);

        foreach (
            KeyValuePair<string, (PostmanCollection? pc, string fileName, string fileContents)> c
            in
            postmanCollections)
        {
            (
                PostmanCollection? collection,
                _,
                _
            ) = c.Value;

            if (collection == null)
            {
                continue;
            }

            // Items are reached through the same flattening as the item scripts table, so both
            // tables list items in the same order.
            foreach ((string group, Item? item) in
                     ItemsAndGroups(gs, options, collection.ItemsAndGroups, null))
            {
                // An item with a null Events list yields nothing. An empty list gives the same
                // result through the inner loop.
                if (item.Events == null)
                {
                    continue;
                }

                foreach (Event @event in item.Events)
                {
                    // Rows mirror the collection-level events table, with group and item name
                    // added in front, so events can be matched to their item.
                    yield return
                        new SparseArray
                        {
                            group,
                            item.Name,
                            @event.Id,
                            @event.Listen,
                            @event.Script?.Id,
                            @event.Script?.Type,
                            @event.Script?.Src?.ToString(),
                            @event.Disabled,
                            c.Key
                        };
                }
            }
        }
    }
}
