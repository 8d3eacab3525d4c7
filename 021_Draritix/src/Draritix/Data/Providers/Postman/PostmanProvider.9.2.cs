/*
 * Turns the Postman collections held in loadedCollections into flat rows, one row per request
 * header, saved response, response cookie, response header or collection variable. Each method
 * first calls GetCollections, then walks every entry of loadedCollections and skips entries whose
 * main collection is null. For item-level data it walks the items that GetItemsWithPaths yields
 * together with their paths. The methods are iterators, so no work happens until the result is
 * enumerated, and GetCollections runs again on each new enumeration. Every row ends with the
 * collection's relative path, the dictionary key, so each row records which collection it came
 * from.
 */
using Draritix.Data.Providers.Http;

using Draritix.Basics;

using Draritix.Data.Providers.Postman.Items;

namespace Draritix.Data.Providers.Postman;

/// <summary>
/// Database provider for Postman
/// </summary>
public partial class PostmanProvider : HttpBasedProvider
{
    /// <summary>
    /// Yields one row per header on each item's request: item path, item name, key, value, the
    /// three description fields, the disabled flag and the relative path. Items with no request, or
    /// with a request that has no headers, give no rows.
    /// </summary>
    private IEnumerable<ISparseArray> GetRequestHeaders(
                GlobalState         globalState,
                ExecutionOptions    executeOptions,
                SqlExecutionStep    executionStep)
    {
        // Runs before loadedCollections is read. Because of deferred execution it runs at first
        // enumeration, not when the method is called.
        GetCollections(globalState, executeOptions, executionStep);

        foreach (var kvp in loadedCollections)
        {
            var relativePath = kvp.Key;
            // Only the first element of the stored tuple is used here; the other two are
            // discarded.
            var (mainCollection, _, _) = kvp.Value;

            if (mainCollection is null)
            {
                continue;
            }

            // Each pair carries the item and its path, and the path becomes the first value of the
            // row.
            foreach (var t in GetItemsWithPaths(globalState, executeOptions, mainCollection.ItemsAndGroups))
            {
                var (itemPath, item) = t;

                var headers = item.Request?.Headers;
                
                if (headers is null)
                {
                    continue;
                }

                // The null check above guarantees that Request and Headers are set here, which the
                // null-forgiving operators rely on.
                foreach (var header in item.Request!.Headers!)
                {
                    // Values are positional, so adding or reordering entries shifts every later
                    // slot of the row. A missing description leaves its three slots null.
                    yield return new SparseArray
                                 {
                                    itemPath,
                                    item.Name,
                                    header.Key,
                                    header.Value,
                                    header.Description?.Content,
                                    header.Description?.Version,
                                    header.Description?.Type,
                                    header.Disabled,
                                    relativePath,
                                };
                }
            }
        }
    }

    /// <summary>
    /// Yields one row per saved response of each item, carrying the response id, time, body, status
    /// and code between the item name and the relative path.
    /// </summary>
    private IEnumerable<ISparseArray> GetResponses(
        GlobalState         globalState,
        ExecutionOptions    executeOptions,
        SqlExecutionStep    executionStep)
    {
        GetCollections(globalState, executeOptions, executionStep);

        foreach (var kvp in loadedCollections)
        {
            var relativePath = kvp.Key;
            var (mainCollection, _, _) = kvp.Value;

            if (mainCollection is null)
            {
                continue;
            }

            foreach (var t in GetItemsWithPaths(globalState, executeOptions, mainCollection.ItemsAndGroups))
            {
                var (itemPath, item) = t;

                // An item without saved responses contributes nothing, and no empty row is emitted
                // for it.
                if (item.Response is null)
                {
                    continue;
                }

                foreach (var response in item.Response)
                {
                    yield return new SparseArray
                                 {
                                    itemPath,
                                    item.Name,
                                    response.Id,
                                    response.ResponseTime,
                                    response.Body,
                                    response.Status,
                                    response.Code,
                                    relativePath,
                                 };
                }
            }
        }
    }

    /// <summary>
    /// Nests three levels, item then response then cookie. For example, one response with three
    /// cookies yields three rows that share the same item path, item name and response id.
    /// </summary>
    private IEnumerable<ISparseArray> GetResponseCookies(
        GlobalState         globalState,
        ExecutionOptions    executeOptions,
        SqlExecutionStep    executionStep)
    {
        GetCollections(globalState, executeOptions, executionStep);

        foreach (var kvp in loadedCollections)
        {
            var relativePath = kvp.Key;
            var (mainCollection, _, _) = kvp.Value;

            if (mainCollection is null)
            {
                continue;
            }

            foreach (var t in GetItemsWithPaths(globalState, executeOptions, mainCollection.ItemsAndGroups))
            {
                var (itemPath, item) = t;

                if (item.Response is null)
                {
                    continue;
                }

                foreach (var response in item.Response)
                {
                    // A response lacking a cookie list is skipped, while the remaining responses
                    // of the same item are still read.
                    if (response.Cookies is null)
                    {
                        continue;
                    }

                    foreach (var cookie in response.Cookies)
                    {
                        yield return new SparseArray
                              {
                                  itemPath,
                                  item.Name,
                                  response.Id,
                                  cookie.Domain,
                                  cookie.Expires,
                                  cookie.MaxAge,
                                  cookie.HostOnly,
                                  cookie.HttpOnly,
                                  cookie.Name,
                                  cookie.Path,
                                  cookie.Secure,
                                  cookie.Session,
                                  cookie.Value,
                                  relativePath,
                              };
                    }
                }
            }
        }
    }

    /// <summary>
    /// Works like GetRequestHeaders but reads headers from each saved response and inserts the
    /// response id after the item name, so the header values sit one slot later in the row.
    /// </summary>
    private IEnumerable<ISparseArray> GetResponseHeaders(
        GlobalState         globalState,
        ExecutionOptions    executeOptions,
        SqlExecutionStep    executionStep)
    {
        GetCollections(globalState, executeOptions, executionStep);

        foreach (var kvp in loadedCollections)
        {
            var relativePath = kvp.Key;
            var (mainCollection, _, _) = kvp.Value;

            if (mainCollection is null)
            {
                continue;
            }

            foreach (var t in GetItemsWithPaths(globalState, executeOptions, mainCollection.ItemsAndGroups))
            {
                var (itemPath, item) = t;

                if (item.Response is null)
                {
                    continue;
                }

                foreach (var response in item.Response)
                {
                    // A null header list on one response skips only that response.
                    if (response.Headers is null)
                    {
                        continue;
                    }

                    foreach (var header in response.Headers)
                    {
                        yield return new SparseArray
                                     {
                                        itemPath,
                                        item.Name,
                                        response.Id,
                                        header.Key,
                                        header.Value,
                                        header.Description?.Content,
                                        header.Description?.Version,
                                        header.Description?.Type,
                                        header.Disabled,
                                        relativePath,
                                     };
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads variables defined on the collection itself rather than on its items, so these rows
    /// carry no item path or item name.
    /// </summary>
    private IEnumerable<ISparseArray> GetVariables(
        GlobalState         globalState,
        ExecutionOptions    executeOptions,
        SqlExecutionStep    executionStep)
    {
        GetCollections(globalState, executeOptions, executionStep);

        foreach (var kvp in loadedCollections)
        {
            var relativePath = kvp.Key;
            var (mainCollection, _, _) = kvp.Value;

            // The null-conditional check covers both a missing collection and a collection without
            // variables in one test.
            if (mainCollection?.Variables is null)
            {
                continue;
            }

            foreach (var variable in mainCollection.Variables)
            {
                // The variable's value is turned into text with ToString. A null value stays null
                // instead of becoming an empty string, and the relative path again closes the row.
                yield return new SparseArray
                    {
                        variable.Id,
                        variable.Key,
                        variable.Value?.ToString(),
                        variable.Type,
                        variable.Name,
                        variable.Description?.Content,
                        variable.Description?.Version,
                        variable.Description?.Type, 
                        variable.System,
                        variable.Disabled,
                        relativePath,
                     };
            }
        }
    }

}
