using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Short lived cache for repeated detail/edit/merge lookups for the same entity.
  /// </summary>
  public sealed class EntityFetchCache
  {
    /// <summary>
    /// The unit separator control character is unlikely to appear in names or values, so key parts
    /// stay distinct.
    /// </summary>
    private const char Separator = '\u001F';

    /// <summary>
    /// Keys are compared ordinally, so keys that differ only in case or culture are different
    /// entries.
    /// </summary>
    private readonly Dictionary<string, EntityBase> _cache
        = new Dictionary<string, EntityBase>(8, StringComparer.Ordinal);

    private readonly object _syncRoot = new object();

    /// <summary>
    /// Clears all cached entities.
    /// </summary>
    public void Clear()
    {
      lock (_syncRoot)
      {
        _cache.Clear();
      }
    }

    /// <summary>
    /// Tries getting an entity from the cache.
    /// </summary>
    /// <param name="owner">Owner of the application.</param>
    /// <param name="key">Cache key.</param>
    /// <param name="entity">Cached entity, if available.</param>
    /// <returns>True for successful retrieval and false otherwise.</returns>
    public bool TryGetEntity(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string key,
        out EntityBase entity)
    {
      // Only the lookup happens under the lock. The clone is made outside it.
      EntityBase cachedEntity;

      lock (_syncRoot)
      {
        if (!_cache.TryGetValue(key, out cachedEntity))
        {
          entity = null;
          return false;
        }
      }

      // A clone is handed out so that callers cannot change the cached instance. A cached null
      // counts as a hit and yields null.
      entity = cachedEntity == null
          ? null
          : cachedEntity.Clone(owner, executionOptions);

      return true;
    }

    /// <summary>
    /// Adds or updates an entity in the cache.
    /// </summary>
    /// <param name="key">Cache key.</param>
    /// <param name="entity">Entity to cache.</param>
    public void SetEntity(string key, EntityBase entity)
    {
      lock (_syncRoot)
      {
        // An existing entry for the same key is replaced. Null entities are stored too.
        _cache[key] = entity;
      }
    }

    /// <summary>
    /// Builds a deterministic cache key for the simple AND-based detail lookups used by
    /// STU form loading, edit and merge. Complex query objects opt out of caching.
    /// </summary>
    /// <param name="owner">Owner of the application.</param>
    /// <param name="executionOptions">Options for the execution state of the application.</param>
    /// <param name="entityFields">Entity fields describing the data object being loaded.</param>
    /// <param name="queryObject">Lookup query.</param>
    /// <returns>Cache key or null when no safe key can be built.</returns>
    public static string BuildKey(
        GlobalState owner,
        ExecutionOptions executionOptions,
        EntityFieldCollection entityFields,
        QueryObject queryObject)
    {
      // Only lookups whose filters are all AND-combined get a key. A missing query, no filters or
      // any OR returns null, which means no caching.
      if (queryObject == null
          || !queryObject.HasAnyFilter
          || !queryObject.AreAllFiltersAnd)
      {
        return null;
      }

      // Child-exists filters depend on other rows, so such lookups are not cached.
      if (queryObject.ChildExistsFilters != null
          && queryObject.ChildExistsFilters.Count > 0)
      {
        return null;
      }

      StringBuilder key = new StringBuilder(256);

      key.Append(entityFields.GetFullQualifiedName(owner, executionOptions));
      key.Append(Separator);

      // Point-in-time is written in round-trip format. A missing point leaves the segment empty,
      // which differs from any formatted date.
      key.Append(queryObject.PointInTime?.ToString("O", CultureInfo.InvariantCulture));
      key.Append(Separator);

      // The star and dash keep fetch-all lookups apart from normal ones.
      key.Append(queryObject.FetchAll ? '*' : '-');
      key.Append(Separator);

      // A null select list means all columns and is written as a star. Otherwise the column names
      // follow in order, each with a trailing comma.
      if (queryObject.SelectFields == null)
      {
        key.Append('*');
      }
      else
      {
        foreach (DatabaseColumn field in queryObject.SelectFields)
        {
          key.Append(field.Name);
          key.Append(',');
        }
      }

      key.Append(Separator);

      foreach (SimpleFilter filter in queryObject.GetAllFilters())
      {
        // Only plain single-value equality on a field can be keyed. Sub-queries, ranges and other
        // operators return null and skip the cache.
        if (filter.Field == null
            || filter.SubQueryObject != null
            || filter.Value2 != null
            || filter.CompareOperator != CompareOperator.Equals)
        {
          return null;
        }

        key.Append(filter.Field.Name);
        key.Append('=');

        // A null value is written as a marker, kept apart from a value whose text happens to be
        // the same.
        if (filter.Value == null)
        {
          key.Append("<null>");
        }
        else
        {
          // The value's type name goes before the invariant-culture text, so 1 as Int32
          // ("Int32:1") and "1" as String ("String:1") give different keys.
          key.Append(filter.Value.GetType().Name);
          key.Append(':');
          key.Append(
              Convert.ToString(
                  filter.Value,
                  CultureInfo.InvariantCulture));
        }

        key.Append(Separator);
      }

      return key.ToString();
    }
  }
}
