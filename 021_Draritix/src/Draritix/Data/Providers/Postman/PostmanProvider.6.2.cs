/*
 * Flattens the item groups of each entry in fef into rows. Every method here calls F first, walks
 * each non-null collection's item groups through A as (path, group) pairs, and emits one
 * SparseArray per auth attribute, protocol setting, event, script line or variable. Each row
 * starts with the group's path and name and ends with the entry's key, so rows from different
 * collections can be told apart. Because the methods are iterators, nothing runs, not even F,
 * until the caller starts enumerating.
 */
using Draritix.Data.Providers.Http;
using System.Collections.Generic;
using Draritix.Basics;

namespace Draritix.Data.Providers.Postman;

public partial class PostmanProvider : HttpBasedProvider
{
  private IEnumerable<ISparseArray> GetItemGroupAuthAttributes(GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep executionStep)
  {
    // F runs before fef is read, so fef is iterated only after F has been called with this owner,
    // these options and this step.
    F(owner, executionOptions, executionStep);

    foreach (var item in fef)
    {
      string collectionKey = item.Key;
      // Item1 of the tuple value holds the collection. Entries whose collection is null yield no
      // rows.
      var collection = item.Value.Item1;

      if (collection == null)
        continue;

      // The collection's items and groups go to A together with a null argument. Each result pairs
      // a path with the group found there.
      foreach (var itemGroupEntry in A(owner, executionOptions, collection.ItemsAndGroups, null))
      {
        string path = itemGroupEntry.Item1;
        ItemGroup itemGroup = itemGroupEntry.Item2;

        if (itemGroup.Auth == null)
          continue;

        // This A overload splits a group's auth into pairs of auth type and attribute list. A type
        // whose list is null is skipped below.
        foreach (var authEntry in A(owner, executionOptions, itemGroup.Auth))
        {
          string authType = authEntry.Item1;
          AuthAttributeList authAttributes = authEntry.Item2;

          if (authAttributes == null)
            continue;

          // Row shape: path, group name, auth type, attribute key, attribute value as text or
          // null, collection key.
          foreach (var attribute in authAttributes)
            yield return new SparseArray
            {
              path,
              itemGroup.Name,
              authType,
              attribute.Key,
              attribute.Value?.ToString(),
              collectionKey
            };
        }
      }
    }
  }

  private IEnumerable<ISparseArray> GetItemGroupProtocolProfileBehaviors(GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep executionStep)
  {
    F(owner, executionOptions, executionStep);

    foreach (var item in fef)
    {
      string collectionKey = item.Key;
      var collection = item.Value.Item1;

      if (collection == null)
        continue;

      foreach (var itemGroupEntry in A(owner, executionOptions, collection.ItemsAndGroups, null))
      {
        string path = itemGroupEntry.Item1;
        ItemGroup itemGroup = itemGroupEntry.Item2;

        if (itemGroup.ProtocolProfileBehavior == null)
          continue;

        // Each additional property gives one row, with its value converted by ToString or left
        // null.
        foreach (var property in itemGroup.ProtocolProfileBehavior.AdditionalProperties)
          yield return new SparseArray
          {
            path,
            itemGroup.Name,
            property.Key,
            property.Value?.ToString(),
            collectionKey
          };
      }
    }
  }

  private IEnumerable<ISparseArray> GetItemGroupEvents(GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep executionStep)
  {
    F(owner, executionOptions, executionStep);

    foreach (var item in fef)
    {
      string collectionKey = item.Key;
      var collection = item.Value.Item1;

      if (collection == null)
        continue;

      foreach (var itemGroupEntry in A(owner, executionOptions, collection.ItemsAndGroups, null))
      {
        string path = itemGroupEntry.Item1;
        ItemGroup itemGroup = itemGroupEntry.Item2;

        if (itemGroup.Events == null)
          continue;

        // Disabled is passed through as is, and the script fields become null when Script is
        // absent, so an event without a script still produces a row.
        foreach (var itemEvent in itemGroup.Events)
          yield return new SparseArray
          {
            path,
            itemGroup.Name,
            itemEvent.Id,
            itemEvent.Listen,
            itemEvent.Script?.Id,
            itemEvent.Script?.Type,
            itemEvent.Script?.Src?.ToString(),
            itemEvent.Disabled,
            collectionKey
          };
      }
    }
  }

  private IEnumerable<ISparseArray> GetItemGroupEventScriptLines(GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep executionStep)
  {
    F(owner, executionOptions, executionStep);

    foreach (var item in fef)
    {
      string collectionKey = item.Key;
      var collection = item.Value.Item1;

      if (collection == null)
        continue;

      foreach (var itemGroupEntry in A(owner, executionOptions, collection.ItemsAndGroups, null))
      {
        string path = itemGroupEntry.Item1;
        ItemGroup itemGroup = itemGroupEntry.Item2;

        if (itemGroup.Events == null)
          continue;

        foreach (var itemEvent in itemGroup.Events)
          if (itemEvent.Script?.Exec is not null)
          {
            // The sequence restarts for each event. An event with three lines yields 0, 1, 2, and
            // the next event starts again at 0, so the numbers keep line order within one event.
            int sequence = 0;
          
            foreach (var line in itemEvent.Script.Exec)
              yield return new SparseArray
              {
                path,
                itemGroup.Name,
                itemEvent.Id,
                sequence++,
                line,
                collectionKey
              };
          }
      }
    }
  }

  private IEnumerable<ISparseArray> GetItemGroupVariables(GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep executionStep)
  {
    F(owner, executionOptions, executionStep);

    foreach (var item in fef)
    {
      string collectionKey = item.Key;
      var collection = item.Value.Item1;

      if (collection == null)
        continue;

      foreach (var itemGroupEntry in A(owner, executionOptions, collection.ItemsAndGroups, null))
      {
        string path = itemGroupEntry.Item1;
        ItemGroup itemGroup = itemGroupEntry.Item2;

        if (itemGroup.Variable == null)
          continue;

        // Each variable's key and text value becomes one row, in the same shape as the protocol
        // rows.
        foreach (var variable in itemGroup.Variable)
          yield return new SparseArray
          {
            path,
            itemGroup.Name,
            variable.Key,
            variable.Value?.ToString(),
            collectionKey
          };
      }
    }
  }
}
