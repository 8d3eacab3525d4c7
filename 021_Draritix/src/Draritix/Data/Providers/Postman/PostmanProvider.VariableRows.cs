/*
 * Lazily flattens the cached collections into pooled sparse-array rows in three shapes: one row
 * per variable of each item group, one per item group, and one per additional protocol-behavior
 * property of each item. Each method calls LoadCollections, then walks every collectionCache entry
 * and skips entries whose collection is null. Each row ends with the cache key entity. After each
 * row, the count goes to CheckCancellationOnRowsRead, so cancellation is checked only when the
 * consumer asks for the next row.
 */
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Http;

namespace Draritix.Data.Providers.Postman
{
  public partial class PostmanProvider
    : HttpBasedProvider
  {
    /// <summary>
    /// A group whose Variables is null adds no rows.
    /// </summary>
    private IEnumerable<ISparseArray> GetVariableRows(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection fields, QueryObject queryObject, ParameterList parameters)
    {
      // This is an iterator, so LoadCollections runs when enumeration starts, not when the method
      // is called.
      LoadCollections(owner, executionOptions, sqlExecutionStep);

      var sparseArrayPool = executionOptions.GetSparseArrayObjectPool();

      long rowNumber = 0;

      foreach (var kvp in collectionCache)
      {
        var keyEntity = kvp.Key;
        var collection = kvp.Value.Item1;

        if (collection is not null)
        {
          foreach (var (groupKeyPath, groupEntity) in GetItemGroupPaths(owner, executionOptions, collection.ItemsAndGroups, null))
          {
            if (groupEntity.Variables != null)
            {
              foreach (var variable in groupEntity.Variables)
              {
                // Column order is path, group name, id, key, value as text, type, name,
                // description content, version and type, system, disabled, then key entity. A null
                // Value or Description gives null columns instead of throwing.
                yield return SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool, groupKeyPath, groupEntity.Name, variable.Id, variable.Key, variable.Value?.ToString(), variable.Type, variable.Name, variable.Description?.Content, variable.Description?.Version, variable.Description?.Type, variable.System, variable.Disabled, keyEntity);

                // The count runs across all cache entries: 3 variables in the first collection and
                // 2 in the second bring it to 5.
                rowNumber++;

                CheckCancellationOnRowsRead(owner, executionOptions, rowNumber);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Yields one row per item group with its description fields and auth type. A group without
    /// Auth gets a null auth column.
    /// </summary>
    private IEnumerable<ISparseArray> GetItemGroupRows(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection fields, QueryObject queryObject, ParameterList parameters)
    {
      LoadCollections(owner, executionOptions, sqlExecutionStep);

      var sparseArrayPool = executionOptions.GetSparseArrayObjectPool();

      long rowNumber = 0;

      foreach (var kvp in collectionCache)
      {
        var keyEntity = kvp.Key;
        var collection = kvp.Value.Item1;

        if (collection is not null)
        {
          foreach (var (groupKeyPath, groupEntity) in GetItemGroupPaths(owner, executionOptions, collection.ItemsAndGroups, null))
          {
            yield return SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool, groupKeyPath, groupEntity.Name, groupEntity.Description?.Content, groupEntity.Description?.Version, groupEntity.Description?.Type, groupEntity.Auth?.Type, keyEntity);

            rowNumber++;

            CheckCancellationOnRowsRead(owner, executionOptions, rowNumber);
          }
        }
      }
    }

    private IEnumerable<ISparseArray> GetProtocolBehaviorRows(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection fields, QueryObject queryObject, ParameterList parameters)
    {
      LoadCollections(owner, executionOptions, sqlExecutionStep);

      var sparseArrayPool = executionOptions.GetSparseArrayObjectPool();

      long rowNumber = 0;

      foreach (var kvp in collectionCache)
      {
        var keyEntity = kvp.Key;
        var collection = kvp.Value.Item1;

        if (collection is not null)
        {
          // GetItemPaths is used here rather than GetItemGroupPaths.
          foreach (var (itemGroupKeyPath, itemGroupEntity) in GetItemPaths(owner, executionOptions, collection.ItemsAndGroups, null))
          {
            if (itemGroupEntity.ProtocolProfileBehavior != null)
            {
              // Each additional property becomes one key/value row, and a null value becomes a
              // null column.
              foreach (var property in itemGroupEntity.ProtocolProfileBehavior.AdditionalProperties)
              {
                yield return SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool, itemGroupKeyPath, itemGroupEntity.Name, property.Key, property.Value?.ToString(), keyEntity);

                rowNumber++;

                CheckCancellationOnRowsRead(owner, executionOptions, rowNumber);
              }
            }
          }
        }
      }
    }
  }
}
