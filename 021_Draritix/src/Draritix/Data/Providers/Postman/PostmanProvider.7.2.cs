/*
 * Exposes loaded Postman collections as flat rows for queries. Each public method calls
 * EnsureInitialized and then walks the postmanCollections entries. For each entry it takes the
 * collection from Item1 and flattens its items or item groups into SparseArray rows. The
 * dictionary key of that entry is always the last cell, so callers can tell which collection a row
 * came from. All four methods are lazy iterators, so no work happens until the caller starts
 * enumerating.
 */
using System.Collections.Immutable;
using System.Security.Cryptography;

using Draritix.Basics;
using Draritix.Data.ADO.clients;
using Draritix.Data.Interfaces.Excel;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.Linq;
using Draritix.Data.Providers.Sql.Grammar;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Draritix.Data.Providers.Postman;

public partial class PostmanProvider :
  HttpBasedProvider
{
  /// <summary>
  /// Yields one row per item group found by EnumerateItemGroups. The seven cells are, in order:
  /// identifier, name, description content, description version, description type, auth type and
  /// collection key. A missing description or auth gives null cells instead of an exception.
  /// </summary>
  public IEnumerable<ISparseArray> GetPostmanCollections(
    GlobalState          pgs,
    ExecutionOptions     peo,
    SqlExecutionStep     peq
  )
  {
    // Because this is an iterator, this call runs on the first MoveNext, not when the method is
    // called. It runs again on every new enumeration.
    this.EnsureInitialized(pgs, peo, peq);

    foreach (var ilPair in postmanCollections)
    {
      var ilKey = ilPair.Key;
      var ilDescription = ilPair.Value;
      var ilPostmanCollection = ilDescription.Item1;

      // A key whose collection is null adds no rows but does not stop the remaining collections
      // from being read.
      if (ilPostmanCollection is null)
      {
        continue;
      }

      foreach (var (ilIdentifier, ilItemOrGroup)
               in this.EnumerateItemGroups(pgs,
                 peo,
                 ilPostmanCollection.ItemsAndGroups,
                 null))
      {
        var ilSparseArray = new SparseArray
                            {
                              ilIdentifier,
                              ilItemOrGroup.Name,
                              ilItemOrGroup.Description?.Content,
                              ilItemOrGroup.Description?.Version,
                              ilItemOrGroup.Description?.Type,
                              ilItemOrGroup.Auth?.Type,
                              ilKey
                            };
        yield return ilSparseArray;
      }
    }
  }

  /// <summary>
  /// Yields one row for each entry in an item's protocol profile behavior extra properties. The
  /// cells are group identifier, item name, property key, property value as a string, and
  /// collection key.
  /// </summary>
  public IEnumerable<ISparseArray> GetPostmanCollectionItems(
    GlobalState          pgs,
    ExecutionOptions     peo,
    SqlExecutionStep     peq
  )
  {
    this.EnsureInitialized(pgs, peo, peq);

    foreach (var ilPair in postmanCollections)
    {
      var ilKey = ilPair.Key;
      var ilDescription = ilPair.Value;
      var ilPostmanCollection = ilDescription.Item1;

      if (ilPostmanCollection is null)
      {
        continue;
      }

      foreach (var (ilItemGroupIdentifier, ilItem)
               in this.EnumerateItems(pgs,
                 peo,
                 ilPostmanCollection.ItemsAndGroups,
                 null))
      {
        // Items without protocol profile behavior settings add nothing. An item with an empty
        // property set also adds nothing, because the inner loop never runs.
        if (ilItem.ProtocolProfileBehavior is null)
        {
          continue;
        }

        foreach (var ilPair2 in ilItem.ProtocolProfileBehavior.AdditionalProperties)
        {
          // If the property value is null, its cell is null and not an empty string, because
          // ToString is skipped by the null-conditional call.
          var ilSparseArray = new SparseArray()
                              {
                                ilItemGroupIdentifier,
                                ilItem.Name,
                                ilPair2.Key,
                                ilPair2.Value?.ToString()
                                , ilKey
                              };
          yield return ilSparseArray;
        }
      }
    }
  }

  /// <summary>
  /// Yields one 13-cell row per variable declared on an item. The column layout matches
  /// GetPostmanCollectionItemGroupVariables, so both results can be read the same way.
  /// </summary>
  public IEnumerable<ISparseArray> GetPostmanCollectionItemVariables(
    GlobalState          pgs,
    ExecutionOptions     peo,
    SqlExecutionStep     peq
  )
  {
    this.EnsureInitialized(pgs, peo, peq);

    foreach (var ilPair in postmanCollections)
    {
      var ilKey = ilPair.Key;
      var ilDescription = ilPair.Value;
      var ilPostmanCollection = ilDescription.Item1;

      if (ilPostmanCollection is null)
      {
        continue;
      }

      foreach (var (ilItemGroupIdentifier, ilItem)
               in this.EnumerateItems(pgs,
                 peo,
                 ilPostmanCollection.ItemsAndGroups,
                 null))
      {
        // A null variable list is skipped the same way as an empty one.
        if (ilItem.Variables is null)
        {
          continue;
        }

        foreach (var ilVariable in ilItem.Variables)
        {
          var ilSparseArray = new SparseArray()
                              {
                                ilItemGroupIdentifier,
                                ilItem.Name,
                                ilVariable.Id,
                                ilVariable.Key,
                                ilVariable.Value?.ToString(),
                                ilVariable.Type,
                                ilVariable.Name,
                                ilVariable.Description?.Content,
                                ilVariable.Description?.Version,
                                ilVariable.Description?.Type,
                                ilVariable.System,
                                ilVariable.Disabled,
                                ilKey
                              };
          yield return ilSparseArray;
        }
      }
    }
  }

  /// <summary>
  /// Works like GetPostmanCollectionItemVariables, but reads variables declared on item groups
  /// instead of items. The second cell holds the group's name.
  /// </summary>
  public IEnumerable<ISparseArray> GetPostmanCollectionItemGroupVariables(
    GlobalState          pgs,
    ExecutionOptions     peo,
    SqlExecutionStep     peq
  )
  {
    this.EnsureInitialized(pgs, peo, peq);

    foreach (var ilPair in postmanCollections)
    {
      var ilKey = ilPair.Key;
      var ilDescription = ilPair.Value;
      var ilPostmanCollection = ilDescription.Item1;

      if (ilPostmanCollection is null)
      {
        continue;
      }

      foreach (var (ilItemGroupIdentifier, ilItemGroup)
               in this.EnumerateItemGroups(pgs,
                 peo,
                 ilPostmanCollection.ItemsAndGroups,
                 null))
      {
        // Groups with no variable list are skipped rather than producing a row of nulls.
        if (ilItemGroup.Variables is null)
        {
          continue;
        }

        foreach (var ilVariable in ilItemGroup.Variables)
        {
          var ilSparseArray = new SparseArray()
                              {
                                ilItemGroupIdentifier,
                                ilItemGroup.Name,
                                ilVariable.Id,
                                ilVariable.Key,
                                ilVariable.Value?.ToString(),
                                ilVariable.Type,
                                ilVariable.Name,
                                ilVariable.Description?.Content,
                                ilVariable.Description?.Version,
                                ilVariable.Description?.Type,
                                ilVariable.System,
                                ilVariable.Disabled,
                                ilKey
                              };
          yield return ilSparseArray;
        }
      }
    }
  }
}
