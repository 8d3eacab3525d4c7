/*
 * Turns the cached Postman collections into table rows through three lazy iterators. One yields a
 * row per collection, one a row per collection-level event, and one a row per line of each event's
 * script. Each iterator calls LoadCollections before it reads collectionCache, then walks the
 * cache, whose key is the provider instance name. Rows are pooled sparse arrays filled in a fixed
 * positional order. A running row count goes to CheckCancellationOnRowsRead after every row, so a
 * long read can stop between rows.
 */
using System.Collections.Concurrent;

using Draritix.Basics;
using Draritix.Data.Providers.Http;

namespace Draritix.Data.Providers.Postman;

/// <summary>
/// Read collection, request and request header information from Postman.
/// </summary>
public partial class PostmanProvider
  : HttpBasedProvider
{
  /// <summary>
  /// Yields exactly one row per cache entry. It is an iterator, so nothing here, LoadCollections
  /// included, runs until the caller starts enumerating. If an entry holds a null collection, it
  /// still yields a row: every collection field is null, and only the request body, the response
  /// content and the instance name are set.
  /// </summary>
  private IEnumerable<ISparseArray> EnumerateCollections(
    GlobalState                    owner,
    ExecutionOptions               executionOptions,
    SqlExecutionStep               sqlExecutionStep,
    EntityFieldCollection          entityFields,
    QueryObject?                   queryObject,
    ParameterList                  parameters)
  {
    // Must come before the loop, because the loop reads collectionCache directly.
    LoadCollections(
      owner,
      executionOptions,
      sqlExecutionStep
    );

    // Fetched once and shared by every row this enumeration creates.
    SparseArrayPool memoryPool =
      executionOptions.GetSparseArrayObjectPool();

    long indexRead = 0;

    foreach(
      KeyValuePair<string, (PostmanCollection? Collection, string? RequestBody, string? RequestResponseContent)> keyValuePair in collectionCache
    )
    {
      string           providerInstanceName  = keyValuePair.Key;

      (
          PostmanCollection? Collection,
          string? RequestBody,
          string? RequestResponseContent
      ) dictionaryValue = keyValuePair.Value;

      PostmanCollection? postmanCollection     = dictionaryValue.Collection;

      string? requestBody         = dictionaryValue.RequestBody;
      string? requestResponseContent  = dictionaryValue.RequestResponseContent;

      // Values are positional, so reordering or inserting an argument shifts every later column.
      // The null-conditional chain turns any missing part of the info, description, version or
      // authentication into a null cell instead of throwing.
      yield return SparseArray.CreateWithPooling(
        owner,
        executionOptions,
        memoryPool,
        postmanCollection?.Info?.Name,
        postmanCollection?.Info?.Id,
        postmanCollection?.Info?.Description?.Content,
        postmanCollection?.Info?.Description?.Version,
        postmanCollection?.Info?.Description?.Type,
        postmanCollection?.Info?.Version?.Major,
        postmanCollection?.Info?.Version?.Minor,
        postmanCollection?.Info?.Version?.Patch,
        postmanCollection?.Info?.Version?.Identifier,
        postmanCollection?.Info?.Schema,
        postmanCollection?.Authentications?.Type,
        requestBody,
        requestResponseContent,
        providerInstanceName
      );

      // Incremented before the check, so the first check sees a count of 1.
      indexRead++;
      CheckCancellationOnRowsRead(
        owner,
        executionOptions,
        indexRead
      );
    } // of foreach.
  } // of method EnumerateCollections(...)

  /// <summary>
  /// Events whose Script or Exec is null yield nothing. The line index i restarts at 0 for each
  /// event, so an event with a three-line script yields rows numbered 0, 1 and 2.
  /// </summary>
  private IEnumerable<ISparseArray> EnumerateScriptExecLines(
    GlobalState                    owner,
    ExecutionOptions               executionOptions,
    SqlExecutionStep               sqlExecutionStep,
    EntityFieldCollection          entityFields,
    QueryObject?                   queryObject,
    ParameterList                  parameters)
  {
    LoadCollections(
      owner,
      executionOptions,
      sqlExecutionStep
    );

    SparseArrayPool memoryPool =
      executionOptions.GetSparseArrayObjectPool();

    long indexRead = 0;

    foreach(
      KeyValuePair<string, (PostmanCollection? Collection, string? RequestBody, string? RequestResponseContent)> keyValuePair in collectionCache
    )
    {
      string providerInstanceName = keyValuePair.Key;
      PostmanCollection? postmanCollection = keyValuePair.Value.Collection;

      // A null collection, or a collection without events, contributes no rows for that cache
      // entry.
      if (postmanCollection?.Events != null)
      {
        foreach (Event requestEvent in postmanCollection.Events)
        {
          if (requestEvent.Script?.Exec != null)
          {
            int i = 0;

            foreach (string scriptLine in requestEvent.Script.Exec)
            {
              yield return SparseArray.CreateWithPooling(
                owner,
                executionOptions,
                memoryPool,
                requestEvent.Id,
                i,
                scriptLine,
                providerInstanceName
              );
              // Runs only when the caller asks for the next row, because the iterator resumes
              // after the yield.
              i++;

              // Unlike i, this count keeps growing across all collections and events, so
              // cancellation checks see the total number of rows read.
              indexRead++;
              CheckCancellationOnRowsRead(
                owner,
                executionOptions,
                indexRead
              );
            } // of foreach
          } // of if
        } // of foreach
      } // of if
    } // of foreach.
  } // of method EnumerateScriptExecLines(...)

  /// <summary>
  /// Yields one row per collection-level event. The script's Src is converted to text with
  /// ToString, and that cell is null when Script or Src is missing.
  /// </summary>
  private IEnumerable<ISparseArray> EnumerateEvents(
    GlobalState                    owner,
    ExecutionOptions               executionOptions,
    SqlExecutionStep               sqlExecutionStep,
    EntityFieldCollection          entityFields,
    QueryObject?                   queryObject,
    ParameterList                  parameters)
  {
    LoadCollections(
      owner,
      executionOptions,
      sqlExecutionStep
    );

    SparseArrayPool memoryPool =
      executionOptions.GetSparseArrayObjectPool();

    long indexRead = 0;

    foreach(
      KeyValuePair<string, (PostmanCollection? Collection, string? RequestBody, string? RequestResponseContent)> keyValuePair in collectionCache
    )
    {
      string providerInstanceName = keyValuePair.Key;
      PostmanCollection? postmanCollection = keyValuePair.Value.Collection;

      // Same guard as for script lines: entries without events produce no rows.
      if (postmanCollection?.Events != null)
      {
        foreach (Event requestEvent in postmanCollection.Events)
        {
          yield return SparseArray.CreateWithPooling(
            owner,
            executionOptions,
            memoryPool,
            requestEvent.Id,
            requestEvent.Listen,
            requestEvent.Script?.Id,
            requestEvent.Script?.Type,
            requestEvent.Script?.Src?.ToString(),
            requestEvent.Disabled,
            providerInstanceName
          );

          // The count covers every event of every collection read so far.
          indexRead++;
          CheckCancellationOnRowsRead(
            owner,
            executionOptions,
            indexRead
          );
        } // of foreach
      } // of if
    } // of foreach.
  } // of method EnumerateEvents(...)
} // of class PostmanProvider
