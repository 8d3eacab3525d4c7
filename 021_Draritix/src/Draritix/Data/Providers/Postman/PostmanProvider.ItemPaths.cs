/*
 * Turns cached Postman collections into rows and walks their nested folder tree. GetSparseArrays
 * loads collections, then yields one pooled row per collection variable, tagged with its cache key
 * as the table name, and checks for cancellation after each row. GetItemGroupPaths and
 * GetItemPaths recurse through item groups, building slash-joined folder paths; a group with a
 * null or empty name is skipped along with everything beneath it.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Draritix.Data.Providers.Postman;

/// <summary>
/// Implementation of database provider for a Postman Collection.
/// </summary>
public partial class PostmanProvider
  : HttpBasedProvider
{
  private IEnumerable<ISparseArray> GetSparseArrays(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection fields, QueryObject queryObject, ParameterList parameters)
  {
    // Runs before the loop below reads collectionCache.
    LoadCollections(
      owner,
      executionOptions,
      sqlExecutionStep
    );

    var sparseArrayObjectPool = executionOptions.GetSparseArrayObjectPool();

    long rowsRead = 0;

    foreach (KeyValuePair<string, (PostmanCollection postmanCollection, string, string)> keyValuePair in collectionCache)
    {
      string tableName = keyValuePair.Key;

      var collection = keyValuePair.Value.postmanCollection;

      // A null collection, or one with no variables, yields no rows.
      if (collection?.Variables is not null)
      {
        foreach (var variable in collection.Variables)
        {
          // Each row has eleven columns; the last is the cache key, which is used as the table
          // name.
          yield return SparseArray.CreateWithPooling(
            owner,
            executionOptions,
            sparseArrayObjectPool,
            [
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
              tableName
            ]
          );

          rowsRead++;

          // rowsRead keeps counting across all collections, so the cancellation check sees the
          // running total.
          CheckCancellationOnRowsRead(owner, executionOptions, rowsRead);
        }
      }
    }
  }

  private IEnumerable<(string folder, ItemGroup group)> GetItemGroupPaths(GlobalState owner, ExecutionOptions executionOptions, ItemsAndGroups itemsAndGroups, string basePath)
  {
    foreach (ItemGroup itemGroup in itemsAndGroups.ItemGroups)
    {
      var itemFolder = itemGroup.Name;

      if (string.IsNullOrEmpty(itemFolder))
      {
        continue;
      }

      var newPath = "/" + itemFolder;

      // For example, basePath "/api" with group "users" gives "/api/users", while an empty
      // basePath gives "/users".
      var myPath = !string.IsNullOrEmpty(basePath)
        ? basePath + newPath
        : newPath;

      // Each group is yielded before its descendants, so parents precede children.
      yield return (myPath, itemGroup);

      foreach (var innerItemGroup in GetItemGroupPaths(owner, executionOptions, itemGroup.ItemsAndGroups, myPath))
      {
        yield return innerItemGroup;
      }
    }
  }

  private IEnumerable<(string Folder, Item Item)> GetItemPaths(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ItemsAndGroups itemsAndGroups,
    string basePath)
  {
    foreach (var itemGroup in itemsAndGroups.ItemGroups)
    {
      var itemFolder = itemGroup.Name;

      if (string.IsNullOrEmpty(itemFolder))
      {
        continue;
      }

      var newPath = "/" + itemFolder;

      var myPath = !string.IsNullOrEmpty(basePath)
        ? basePath + newPath
        : newPath;

      // Items in subgroups are yielded before the items at this level.
      foreach (var innerItem in GetItemPaths(owner, executionOptions, itemGroup.ItemsAndGroups, myPath))
      {
        yield return innerItem;
      }
    }

    foreach (var item in itemsAndGroups.Items)
    {
      // Each item is paired with the path of its containing folder; top-level items get the
      // caller's basePath unchanged.
      yield return (basePath, item);
    }
  }
}
