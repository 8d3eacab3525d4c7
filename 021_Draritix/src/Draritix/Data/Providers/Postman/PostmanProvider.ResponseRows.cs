using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data.Providers.Http;

namespace Draritix.Data.Providers.Postman;

public partial class PostmanProvider
    : HttpBasedProvider
{
    /// <summary>
    /// Returns the enumerable containing the cookies of all responses in the available collections.
    /// </summary>
    /// <param name="owner">Owner running the query.</param>
    /// <param name="executionOptions">Options controlling which tables to open and what output to display.</param>
    /// <param name="sqlExecutionStep">Query execution step.</param>
    /// <param name="entityFieldCollection">Columns requested.</param>
    /// <param name="queryObject">Query part interpretable by the provider.</param>
    /// <param name="parameters">Parameters provided to a stored procedure.</param>
    /// <returns>Projection through which data can be fetched (using foreach).</returns>
    private IEnumerable<ISparseArray> GetCookieRows(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFieldCollection, QueryObject queryObject, ParameterList parameters)
    {
        // 1. Ensure data is fetched.

        LoadCollections(owner, executionOptions, sqlExecutionStep);

        // Because this method is an iterator, the load above and this pool lookup run only when
        // enumeration begins, not when the method is called, and each new enumeration calls
        // LoadCollections again.
        SparseArrayPool sparseArrayPool = executionOptions.GetSparseArrayObjectPool();
        // Counts rows handed out across all collections, so the cancellation check sees a running
        // total rather than a per-collection count.
        long rowCounter = 0;

        // 2. Look at collections.

        foreach (
            var (collectionName, (collection, _, _)) in
            collectionCache
        )
        {
            // A cache entry without a collection produces no rows instead of failing.
            if (collection == null) continue;

            foreach (
                var (itemName, item) in
                GetItemPaths(owner, executionOptions, collection.ItemsAndGroups, null)
            )
            {
                // Items without saved responses contribute nothing.
                if (item.Response == null) continue;

                foreach (Response response in item.Response)
                {
                    // A response without cookies yields no row here, though it still appears among
                    // the response rows.
                    if (response.Cookies == null) continue;

                    foreach (Cookie cookie in response.Cookies)
                    {
                        // The values are positional, and the trailing comments name the columns
                        // they fill. Item path, request name and response id lead and the
                        // collection name comes last, as in the other two row sources, so
                        // reordering shifts data into other columns.
                        yield return
                            SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool,
                                itemName,
                                item.Name,
                                response.Id,
                                cookie.Domain, // cookie_domain
                                cookie.Expires, // cookie_expires
                                cookie.MaxAge, // cookie_max_age
                                cookie.HostOnly, // cookie_host_only
                                cookie.HttpOnly, // cookie_http_only
                                cookie.Name, // cookie_name
                                cookie.Path, // cookie_path
                                cookie.Secure, // cookie_secure
                                cookie.Session, // cookie_session
                                cookie.Value, // cookie_value
                                collectionName);

                        // This runs only when the consumer asks for the next row, so it checks the
                        // count that includes the row just yielded; a consumer that stops after a
                        // row never triggers a check for it.
                        CheckCancellationOnRowsRead(owner, executionOptions, ++rowCounter);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the enumerable containing the headers of all responses in the available collections.
    /// </summary>
    /// <param name="owner">Owner running the query.</param>
    /// <param name="executionOptions">Options controlling which tables to open and what output to display.</param>
    /// <param name="sqlExecutionStep">Query execution step.</param>
    /// <param name="entityFieldCollection">Columns requested.</param>
    /// <param name="queryObject">Query part interpretable by the provider.</param>
    /// <param name="parameters">Parameters provided to a stored procedure.</param>
    /// <returns>Projection through which data can be fetched (using foreach).</returns>
    private IEnumerable<ISparseArray> GetHeaderRows(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFieldCollection, QueryObject queryObject, ParameterList parameters)
    {
        // 1. Ensure data is fetched.

        LoadCollections(owner, executionOptions, sqlExecutionStep);

        // Like the cookie rows, this runs only once enumeration starts.
        SparseArrayPool sparseArrayPool = executionOptions.GetSparseArrayObjectPool();
        long rowCounter = 0;

        // 2. Look at collections.

        foreach (
            var (collectionName, (collection, _, _)) in
            collectionCache
        )
        {
            if (collection == null) continue;

            foreach (
                var (itemName, item) in
                GetItemPaths(owner, executionOptions, collection.ItemsAndGroups, null)
            )
            {
                if (item.Response == null) continue;

                foreach (Response response in item.Response)
                {
                    // A response without headers yields no row here, though it still appears among
                    // the response rows.
                    if (response.Headers == null) continue;

                    foreach (Header header in response.Headers)
                    {
                        // When a header has no description, all three description columns are null
                        // rather than the row being skipped.
                        yield return
                            SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool,
                                itemName,
                                item.Name,
                                response.Id, // response_id
                                header.Key, // header_key
                                header.Value, // header_value
                                header.Description?.Content, // header_description_content
                                header.Description?.Version, // header_description_version
                                header.Description?.Type, // header_description_type
                                header.Disabled, // header_disabled
                                collectionName);

                        // As with cookies, this check happens only after the consumer resumes,
                        // with the count including the row just yielded.
                        CheckCancellationOnRowsRead(owner, executionOptions, ++rowCounter);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the enumerable containing all responses in the available collections.
    /// </summary>
    /// <param name="owner">Owner running the query.</param>
    /// <param name="executionOptions">Options controlling which tables to open and what output to display.</param>
    /// <param name="sqlExecutionStep">Query execution step.</param>
    /// <param name="entityFieldCollection">Columns requested.</param>
    /// <param name="queryObject">Query part interpretable by the provider.</param>
    /// <param name="parameters">Parameters provided to a stored procedure.</param>
    /// <returns>Projection through which data can be fetched (using foreach).</returns>
    private IEnumerable<ISparseArray> GetResponseRows(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFieldCollection, QueryObject queryObject, ParameterList parameters)
    {
        // 1. Ensure data is fetched.

        LoadCollections(owner, executionOptions, sqlExecutionStep);

        // Like the other row sources, this runs only once enumeration starts.
        SparseArrayPool sparseArrayPool = executionOptions.GetSparseArrayObjectPool();
        long rowCounter = 0;

        // 2. Look at collections.

        foreach (var (collectionName, (collection, _, _)) in
                 collectionCache
                )
        {
            if (collection == null) continue;

            foreach (
                var (itemName, item) in
                GetItemPaths(owner, executionOptions, collection.ItemsAndGroups, null)
            )
            {
                if (item.Response == null) continue;

                foreach (Response response in item.Response)
                {
                    // Exactly one row per saved response, with no filter on its time, body, status
                    // or code.
                    yield return
                        SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool,
                            itemName,
                            item.Name,
                            response.Id,
                            response.ResponseTime, // response_time
                            response.Body, // response_body
                            response.Status, // response_status
                            response.Code, // response_code
                            collectionName
                        );

                    CheckCancellationOnRowsRead(owner, executionOptions, ++rowCounter);
                }
            }
        }
    }
}
