/*
 * Turns the cached Postman collections into flat, pooled rows for three views: one row per script
 * line, one per event, and one per auth attribute. Each enumerator loads the collections into
 * collectionCache, then walks every cached entry whose collection is non-null. It reads item or
 * item-group paths from the collection's tree and yields one SparseArray per leaf value, with the
 * cache key as the last column. A running row count, shared across all collections, is passed to
 * CheckCancellationOnRowsRead after each row.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Postman;

/// <summary>
/// Provider for Postman collections (JSON).
/// </summary>
public partial class PostmanProvider: HttpBasedProvider
{
    /// <summary>
    /// Yields one row per line of each event script: path, item name, event id, line index, line
    /// text and cache key.
    /// </summary>
    private IEnumerable<ISparseArray> EnumerateScriptRows(Basics.GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection fields, QueryObject queryObject, ParameterList parameters)
    {
      // Being an iterator, this load runs on the first MoveNext rather than when the method is
      // called, so the cache is filled before it is read.
      LoadCollections(owner, executionOptions, sqlExecutionStep);
      SparseArrayPool sparseArrayPool = executionOptions.GetSparseArrayObjectPool();
      // Counts rows across every collection and is never reset, so the cancellation check sees the
      // total for the whole query.
      long num = 0L;
      foreach (var keyValuePair1 in collectionCache)
      {
        string text = keyValuePair1.Key;
        ValueTuple<PostmanCollection, string, string> valueTuple = keyValuePair1.Value;
        // Cache entries with a null collection are skipped and produce no rows.
        if (valueTuple.Item1 != null)
        {
          foreach (ValueTuple<string, Item> valueTuple2 in GetItemPaths(owner, executionOptions, valueTuple.Item1.ItemsAndGroups, null))
          {
            string item = valueTuple2.Item1;
            Item item2 = valueTuple2.Item2;
            if (item2.Events != null)
            {
              foreach (Event @event in item2.Events)
              {
                Script script = @event.Script;
                if (((script != null) ? script.Exec : null) != null)
                {
                  // The line index restarts at zero for each event. For example, a script with
                  // three lines gives indexes 0, 1 and 2.
                  int num2 = 0;
                  string[] exec = @event.Script.Exec;
                  for (int index = 0; index < exec.Length; index++)
                  {
                    string exec2 = exec[index];
                    yield return SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool, item, item2.Name, @event.Id, num2++, exec2, text);
                    num++;
                    // This runs only after the consumer asks for the next row, so cancellation is
                    // checked between rows rather than before the first one.
                    CheckCancellationOnRowsRead(owner, executionOptions, num);
                  }
                }
              }
            }
          }
        }
      }
    }
    
    /// <summary>
    /// Yields one row per event on each item, whether or not the event has a script.
    /// </summary>
    private IEnumerable<ISparseArray> EnumerateEventRows(Basics.GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection fields, QueryObject queryObject, ParameterList parameters)
    {
      LoadCollections(owner, executionOptions, sqlExecutionStep);
      SparseArrayPool sparseArrayPool = executionOptions.GetSparseArrayObjectPool();
      long num = 0L;
      foreach (KeyValuePair<string, ValueTuple<PostmanCollection, string, string>> keyValuePair1 in collectionCache)
      {
        string text = keyValuePair1.Key;
        ValueTuple<PostmanCollection, string, string> valueTuple = keyValuePair1.Value;
        if (valueTuple.Item1 != null)
        {
          foreach (ValueTuple<string, Item> valueTuple2 in GetItemPaths(owner, executionOptions, valueTuple.Item1.ItemsAndGroups, null))
          {
            string item = valueTuple2.Item1;
            Item item2 = valueTuple2.Item2;
            if (item2.Events != null)
            {
              foreach (Event @event in item2.Events)
              {
                // Null-conditional access turns a missing script or source into null columns
                // instead of an exception.
                yield return SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool, item, item2.Name, @event.Id, @event.Listen, @event.Script?.Id, @event.Script?.Type, @event.Script?.Src?.ToString(), @event.Disabled, text);
                num++;
                CheckCancellationOnRowsRead(owner, executionOptions, num);
              }
            }
          }
        }
      }
    }
    
    /// <summary>
    /// Walks item groups rather than items and yields one row per attribute in each group's auth
    /// entries.
    /// </summary>
    private IEnumerable<ISparseArray> EnumerateAuthRows(Basics.GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection fields, QueryObject queryObject, ParameterList parameters)
    {
      LoadCollections(owner, executionOptions, sqlExecutionStep);
      SparseArrayPool sparseArrayPool = executionOptions.GetSparseArrayObjectPool();

      long num = 0L;
      foreach (var keyValuePair1 in collectionCache)
      {
        ValueTuple<PostmanCollection, string, string> valueTuple = keyValuePair1.Value;
        if (valueTuple.Item1 != null)
        {
          foreach (ValueTuple<string, ItemGroup> valueTuple2 in GetItemGroupPaths(owner, executionOptions, valueTuple.Item1.ItemsAndGroups, null))
          {
            string item = valueTuple2.Item1;
            ItemGroup item2 = valueTuple2.Item2;
            if (item2.Auth != null)
            {
              foreach (ValueTuple<string, AuthAttributeList> valueTuple3 in PostmanProvider.GetAuthAttributeEntries(owner, executionOptions, item2.Auth))
              {
                string item3 = valueTuple3.Item1;
                AuthAttributeList item4 = valueTuple3.Item2;
                // An auth entry whose attribute list is null yields nothing, but the other entries
                // of that group still produce rows.
                if (item4 != null)
                {
                  foreach (AuthAttribute authAttribute in item4)
                  {
                    // The third column is the entry name returned by GetAuthAttributeEntries.
                    // Values are turned into strings, and a null value stays null.
                    yield return SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool, item, item2.Name, item3, authAttribute.Key, authAttribute.Value?.ToString(), keyValuePair1.Key);
                    num++;
                    CheckCancellationOnRowsRead(owner, executionOptions, num);
                  }
                }
              }
            }
          }
        }
      }
    }
}
