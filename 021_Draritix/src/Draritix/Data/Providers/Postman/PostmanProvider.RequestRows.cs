#pragma warning disable CS1591
#pragma warning disable CS8669 // Annotation for nullable reference types should only be used in code within a '#nullable' annotations context.

using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Data.Providers.Postman
{
  /// <summary>
  /// Provider for Postman static data access.
  /// </summary>
  public partial class PostmanProvider : HttpBasedProvider
  {
    /// <summary>
    /// Load the variables defined in the collections.
    /// </summary>
    /// <param name="owner">Owning execution context.</param>
    /// <param name="executionOptions">Options for execution.</param>
    /// <param name="sqlExecutionStep">Step currently being executed.</param>
    /// <param name="fields">Fields requested from the table.</param>
    /// <param name="queryObject"><see cref="QueryObject" /> about the query being executed.</param>
    /// <param name="parameters">Parameters for the query.</param>
    /// <returns>Rows with the variables of each item in the collections.</returns>
    private IEnumerable<ISparseArray> GetItemVariableRows(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      EntityFieldCollection fields,
      QueryObject queryObject,
      ParameterList parameters
    )
    {
      // Because this method is an iterator, the collections are only loaded once the caller starts
      // enumerating, not when the method is called.
      LoadCollections(
        owner,
        executionOptions,
        sqlExecutionStep
      );

      // The pool is fetched once per enumeration and every row is created from it.
      SparseArrayPool sparseArrayObjectPool = executionOptions.GetSparseArrayObjectPool();

      long cancelRecordCounter = 0L;

      foreach (KeyValuePair<string, (PostmanCollection postmanCollection, string fileName, string content)> kvpCollection in collectionCache)
      {
        string collectionName = kvpCollection.Key;
        PostmanCollection postmanCollection = kvpCollection.Value.postmanCollection;

        // A cache entry without a collection produces no rows instead of failing.
        if (postmanCollection == null)
        {
          continue;
        }

        foreach ((string Key, Item item) in GetItemPaths(owner, executionOptions, postmanCollection.ItemsAndGroups, null))
        { 
          // Items without variables are skipped; an empty list also yields nothing.
          if (item.Variables == null) {
            continue;
          }

          foreach (Variable value in item.Variables)
          {
            // Values are positional, so inserting or reordering one shifts every later column; the
            // collection name always comes last. A null variable value stays null rather than
            // becoming an empty string.
            yield return SparseArray.CreateWithPooling(
              owner,
              executionOptions,
              sparseArrayObjectPool,
              [
                Key,
                item.Name,
                value.Id,
                value.Key,
                value.Value?.ToString(),
                value.Type,
                value.Name,
                value.Description?.Content,
                value.Description?.Version,
                value.Description?.Type,
                value.System,
                value.Disabled,

                collectionName
              ]);

            // The counter runs across all collections of this enumeration. It is only incremented
            // once the consumer asks for the next row, so the cancellation check follows each row
            // handed out.
            cancelRecordCounter++;

            CheckCancellationOnRowsRead(
               owner,
               executionOptions,
               cancelRecordCounter
            );
          }
        } 
      } 
    }


    /// <summary>
    /// Load the requests defined in the collections.
    /// </summary>
    /// <param name="owner">Owning execution context.</param>
    /// <param name="executionOptions">Options for execution.</param>
    /// <param name="sqlExecutionStep">Step currently being executed.</param>
    /// <param name="fields">Fields requested from the table.</param>
    /// <param name="queryObject"><see cref="QueryObject" /> about the query being executed.</param>
    /// <param name="parameters">Parameters for the query.</param>
    /// <returns>Rows with the items and their requests in the collections.</returns>
    private IEnumerable<ISparseArray> GetRequestRows(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      EntityFieldCollection fields,
      QueryObject queryObject,
      ParameterList parameters
    )
    {
      // Because this method is an iterator, the collections are only loaded once the caller starts
      // enumerating, not when the method is called.
      LoadCollections(
        owner,
        executionOptions,
        sqlExecutionStep
      );

      SparseArrayPool sparseArrayObjectPool = executionOptions.GetSparseArrayObjectPool();

      long cancelRecordCounter = 0L;

      foreach (KeyValuePair<string, (PostmanCollection postmanCollection, string fileName, string content)> kvpCollection in collectionCache)
      {
        string collectionName = kvpCollection.Key;
        PostmanCollection postmanCollection = kvpCollection.Value.postmanCollection;

        if (postmanCollection == null)
        {
          continue;
        }

        foreach ((string Key, Item item) in GetItemPaths(owner, executionOptions, postmanCollection.ItemsAndGroups, null))
        {
          // Every item yields a row, even one without a request, in which case all request, proxy
          // and certificate columns are null. Values are positional with the collection name last.
          yield return SparseArray.CreateWithPooling(
              owner,
              executionOptions,
              sparseArrayObjectPool,
              [
                Key,

                item.Id,

                item.Name,
                item.Description?.Content,
                item.Description?.Version,
                item.Description?.Type,

                item.Request?.Url?.ToString(),
                item.Request?.Auth?.Type,
                item.Request?.Method,

                item.Request?.Description?.Content,
                item.Request?.Description?.Version,
                item.Request?.Description?.Type,

                item.Request?.Proxy?.Match,
                item.Request?.Proxy?.Host,
                item.Request?.Proxy?.Port,
                item.Request?.Proxy?.Tunnel,
                item.Request?.Proxy?.Disabled,

                item.Request?.Certificate?.Name,
                item.Request?.Certificate?.Key?.Src,
                item.Request?.Certificate?.Cert?.Src,
                item.Request?.Certificate?.Passphrase,

                collectionName
              ]);

          // The counter runs across all collections of this enumeration and is checked after each
          // row handed out.
          cancelRecordCounter++;

          CheckCancellationOnRowsRead(
             owner,
             executionOptions,
             cancelRecordCounter
          );
        }
      }
    }


    /// <summary>
    /// Load the additional properties of the collections.
    /// </summary>
    /// <param name="owner">Owning execution context.</param>
    /// <param name="executionOptions">Options for execution.</param>
    /// <param name="sqlExecutionStep">Step currently being executed.</param>
    /// <param name="fields">Fields requested from the table.</param>
    /// <param name="queryObject"><see cref="QueryObject" /> about the query being executed.</param>
    /// <param name="parameters">Parameters for the query.</param>
    /// <returns>Rows with the additional protocol profile behavior properties of the collections.</returns>
    private IEnumerable<ISparseArray> GetProtocolProperties(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      EntityFieldCollection fields,
      QueryObject queryObject,
      ParameterList parameters
    )
    {
      // Because this method is an iterator, the collections are only loaded once the caller starts
      // enumerating, not when the method is called.
      LoadCollections(
        owner,
        executionOptions,
        sqlExecutionStep
      );

      SparseArrayPool sparseArrayObjectPool = executionOptions.GetSparseArrayObjectPool();

      long cancelRecordCounter = 0L;

      foreach (KeyValuePair<string, (PostmanCollection postmanCollection, string fileName, string content)> kvpCollection in collectionCache)
      {
        string collectionName = kvpCollection.Key;
        PostmanCollection postmanCollection = kvpCollection.Value.postmanCollection;

        // This skips both a cache entry without a collection and a collection without protocol
        // profile behavior.
        if (postmanCollection?.ProtocolProfileBehavior == null)
        {
          continue;
        }

        foreach (KeyValuePair<string, object> additionalProperty in postmanCollection.ProtocolProfileBehavior.AdditionalProperties)
        { 
          // Each additional protocol property becomes its own row; a null value stays null.
          yield return SparseArray.CreateWithPooling(
              owner,
              executionOptions,
              sparseArrayObjectPool,
              [
                additionalProperty.Key,
                additionalProperty.Value?.ToString(),
                collectionName
              ]);

          cancelRecordCounter++;

          CheckCancellationOnRowsRead(
             owner,
             executionOptions,
             cancelRecordCounter
          );
        }
      }
    }
  }
}
