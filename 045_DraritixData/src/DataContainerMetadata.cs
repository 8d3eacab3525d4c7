/*
 * Keeps the object definitions of one data container in several concurrent indexes and resolves
 * fully or partly qualified names against them. Add stores each definition under the caller's key,
 * in a catalog-to-schema-to-table tree, and in a case-insensitive reverse index from table name to
 * definitions. The constructor derives a display label and a TDS database name from the
 * originating provider. Lookups try the exact key, then a cache of earlier partial-name hits, then
 * the tree (where an omitted catalog or schema resolves only when exactly one exists), and finally
 * the reverse index or a full scan. GetObjectDefinitionByName throws when a partial name is
 * ambiguous, the GetObjectDefinitionsByName overloads return every match, and the error helpers
 * turn an unknown name into messages with similar-name hints.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using Draritix.Basics;

namespace Draritix.Data
{
  /// <summary>
  /// Holds the table definitions of a data container. 
  /// Is dynamic for scalability in table count.
  /// </summary>
  public class
    DataContainerMetadata : IEnumerable<KeyValuePair<string, ObjectDefinition>>
  {
    /// <summary>
    /// Primary store, keyed by the fully qualified name exactly as passed to Add. The default
    /// string comparer makes this key case-sensitive, so names that differ only in case miss here
    /// and reach the other indexes instead. ObjectCount, Count, Values and enumeration all read
    /// from this dictionary.
    /// </summary>
    readonly ConcurrentDictionary<string, ObjectDefinition> _objectDefinitions =
      new();

    /// <summary>
    /// Tree of catalog, then schema, then table name, filled by Add with the SqlUtility column name
    /// comparer at every level. A null catalog or schema is stored under a placeholder key. Such
    /// entries are reached through the tree only when a lookup omits that part and the placeholder
    /// is the single entry at its level.
    /// </summary>
    readonly ConcurrentDictionary<string,
      ConcurrentDictionary<string,
        ConcurrentDictionary<string, ObjectDefinition>>> _objectDefinitionsByCatalogSchemaAndTable =
      new(SqlUtility.ColumnNameComparer);

    /// <summary>
    /// Dictionary which could be used as a cache for objects by name.
    ///
    /// Cannot be mixed with object FQNs.
    /// </summary>
    readonly ConcurrentDictionary<string, ObjectDefinition>
      _objectDefinitionsByNameCache =
        new();

    /// <summary>
    /// Dictionary which could be used as a reverse index from table name to FQNs.
    ///
    /// Not to be mixed with caches for fast object names.
    /// </summary>
    readonly ConcurrentDictionary<string, ObjectDefinition[]>
      _objectDefinitionsByNameAsReverseIndexInCatalogsAndSchemas =
        new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Shared by every case-insensitive comparison of catalog, schema and table names: the scan
    /// filters, the reverse index walk and the checks after a lookup.
    /// </summary>
    StringComparer
      _stringComparerCaseInsensitive = StringComparer.OrdinalIgnoreCase;

    /// <summary>
    /// The Provider which generated me.
    /// </summary>
    public IDataProvider OriginatingProvider {
      get => _originatingProvider;
    }

    private readonly IDataProvider _originatingProvider;

    /// <summary>
    /// Label of the metadata for display purposes.
    /// </summary>
    public string Label {
      get => _label;
    }

    /// <summary>
    /// For TDS only: the database name as returned to a Microsoft SSMS client.
    /// </summary>
    public string TdsDatabaseName {
      get => _tdsDatabaseName;
    }

    /// <summary>
    /// Construct a container of table definitions.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="originatingProvider">The provider which is the origin of the data of these definitions.</param>
    public DataContainerMetadata(
      GlobalState owner,
      ExecutionOptions executionOptions,
      IDataProvider originatingProvider
    ) : this(owner, executionOptions, originatingProvider, 0)
    {
    }

    /// <summary>
    /// Only read and written through Visible; none of the lookups in this class consults it.
    /// </summary>
    bool _visible = true;
    private readonly string _label;
    private readonly string _tdsDatabaseName;

    /// <summary>
    /// Construct a container of table definitions.
    ///
    /// Allocates the specified capacity in case the caller knows how detailed the tables should be.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="originatingProvider">The provider which is the origin of the data of these definitions.</param>
    /// <param name="capacity"></param>
    public DataContainerMetadata(
      GlobalState owner,
      ExecutionOptions executionOptions,
      IDataProvider originatingProvider,
      int capacity
    )
    {
      _originatingProvider = originatingProvider;

      // Label and TdsDatabaseName are fixed here. With a connection provider whose container alias
      // is sales and a translated display name of Files, the label becomes "sales (Files)" and the
      // TDS name "sales". Without an alias, the label is the translated display name and the TDS
      // name is the provider's Name. Without a provider, both become "generic".
      if (originatingProvider != null)
      {
        string providerName = Helpers.Translations.GetTranslation
        (
          owner,
          executionOptions,
          originatingProvider.DisplayName
        );

        string databaseName;
        // The property pattern matches only when DataContainer and its Alias are non-null; the
        // empty-string test then rules out an empty alias.
        if (originatingProvider is IConnectionDataProvider
            {
               DataContainer.Alias: { } connectionName
            }
            && !string.IsNullOrEmpty(connectionName) 
           )
        {
          _label         = $"{connectionName} ({providerName})";
          databaseName = connectionName;
        }
        else
        {
          databaseName = originatingProvider.Name;
          _label       = providerName;
        }

        _tdsDatabaseName = databaseName;
      }
      else
      {
        _label = _tdsDatabaseName = "generic";
      }
    }

    /// <summary>
    /// The number of objects.
    /// </summary>
    public int ObjectCount
    {
      get => _objectDefinitions.Count;
    }

    /// <summary>
    /// The number of catalogs.
    /// </summary>
    public int CatalogCount
    {
      // Counts distinct catalog keys, including the placeholder used for definitions without a
      // catalog.
      get => _objectDefinitionsByCatalogSchemaAndTable.Count;
    }

    /// <summary>
    /// The number of schemas in all catalogs together, including the schemas in unknown catalog.
    /// </summary>
    public int SchemaCount
    {
      // Sums the schema keys of each catalog, so the same schema name under two catalogs counts
      // twice.
      get =>
        _objectDefinitionsByCatalogSchemaAndTable.Values.Sum
        (
          b => b.Values.Count
        );
    }

    /// <summary>
    /// Packs the three parts into an ObjectSpecification, so the result goes through the same
    /// qualification and part-by-part mismatch checks.
    /// </summary>
    public ObjectDefinition
      GetObjectDefinitionByName(GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep, string catalogName,
        string schemaName,
        string tableName) =>
        GetObjectDefinitionByObjectSpecification
        (
          owner,
          executionOptions,
          sqlExecutionStep,
          new(catalogName, schemaName, tableName)
        );

    /// <summary>
    /// Qualifies the specification against the originating provider, resolves it with the string
    /// lookup, and then checks that every part the caller gave agrees with the found definition,
    /// ignoring case. The string lookup can land on a definition through a partial name, a cache
    /// entry or the reverse index. Without these checks, a request naming one catalog could return
    /// an object from another. Returns null when nothing is found, and parts that are empty on
    /// either side are not compared.
    /// </summary>
    public ObjectDefinition GetObjectDefinitionByObjectSpecification(GlobalState
      owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      ObjectSpecification objectSpecification
    )
    {
      string fullyQualifiedName;

      // The qualified string serves only as the lookup key and as a parameter of any mismatch
      // error below.
      fullyQualifiedName = objectSpecification.Qualify
      (
        owner,
        executionOptions,
        sqlExecutionStep,
        OriginatingProvider,
        true
      );

      ObjectDefinition foundObjectDefinition = GetObjectDefinitionByName
      (
        owner,
        executionOptions,
        sqlExecutionStep,
        fullyQualifiedName
      );

      if (foundObjectDefinition != null)
      {
        // Example: if catalog sales is requested and the found definition reports hr, itgendca009
        // is raised. An empty catalog on either side passes.
        if (!string.IsNullOrEmpty(objectSpecification.CatalogName)
            && !string.IsNullOrEmpty(foundObjectDefinition.CatalogName)
            && !_stringComparerCaseInsensitive.Equals
            (
              objectSpecification.CatalogName,
              foundObjectDefinition.CatalogName
            )
           )
        {
          throw new DraritixSqlException
          (
            owner,
            executionOptions,
            "itgendca009",
            StringifyFormat.FormatSafe
            (
              TranslationsManual.GetTranslationOfKey
                (
                  owner,
                  executionOptions,
                  "fenladex_sql_dca009_user_message_par2"
                ),
              objectSpecification.CatalogName,
              foundObjectDefinition.CatalogName
            ),
            TranslationsManual.GetTranslationOfKey
              (
                owner,
                executionOptions,
                "fenladex_sql_dca009_hint"
              ),
            null,
            fullyQualifiedName
          );
        }

        // Same rule for the schema part, raising itgendca010.
        if (!string.IsNullOrEmpty(objectSpecification.SchemaName)
            && !string.IsNullOrEmpty(foundObjectDefinition.SchemaName)
            && !_stringComparerCaseInsensitive.Equals
            (
              objectSpecification.SchemaName,
              foundObjectDefinition.SchemaName
            )
           )
        {
          throw new DraritixSqlException
          (
            owner,
            executionOptions,
            "itgendca010",
            StringifyFormat.FormatSafe
            (
              TranslationsManual.GetTranslationOfKey
                (
                  owner,
                  executionOptions,
                  "fenladex_sql_dca010_user_message_par2"
                ),
              objectSpecification.SchemaName,
              foundObjectDefinition.SchemaName
            ),
            TranslationsManual.GetTranslationOfKey
              (
                owner,
                executionOptions,
                "fenladex_sql_dca010_hint"
              ),
            null,
            fullyQualifiedName
          );
        }

        // Same rule for the object name against TableName, raising itgendca011.
        if (
          !string.IsNullOrEmpty(objectSpecification.ObjectName)
          && !string.IsNullOrEmpty(foundObjectDefinition.TableName)
          && !_stringComparerCaseInsensitive.Equals
             (
               objectSpecification.ObjectName,
               foundObjectDefinition.TableName
             )
        )
        {
          throw new DraritixSqlException
          (
            owner,
            executionOptions,
            "itgendca011",
            StringifyFormat.FormatSafe
            (
              TranslationsManual.GetTranslationOfKey
                (
                  owner,
                  executionOptions,
                  "fenladex_sql_dca011_user_message_par2"
                ),
              objectSpecification.ObjectName,
              foundObjectDefinition.TableName
            ),
            TranslationsManual.GetTranslationOfKey
              (
                owner,
                executionOptions,
                "fenladex_sql_dca011_hint"
              ),
            null,
            fullyQualifiedName
          );
        }
      }

      return foundObjectDefinition;
    }

    /// <summary>
    /// Resolves one definition from a fully or partly qualified name and throws rather than
    /// guessing when a partial name is ambiguous. The exact-key and cache paths run without a lock.
    /// The slow search is serialised on the cache, so concurrent misses for one name do the work
    /// once. Returns null when nothing matches.
    /// </summary>
    public ObjectDefinition GetObjectDefinitionByName(GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep, string possiblyFullQualifiedName)
    {
      // An empty name is treated as a caller error rather than a miss, hence a system exception
      // instead of null.
      if (string.IsNullOrEmpty(possiblyFullQualifiedName))
      {
        throw new DraritixSystemException
        (
          owner,
          executionOptions,
          "itgendca001",
          "The fully qualified name is missing of the object to retrieve the definition for."
        );
      }

      // With nothing registered, every search would miss. The method therefore logs at info level
      // and returns before splitting the name, so even a malformed name gives null here rather
      // than itgendca008.
      if (_objectDefinitions is { IsEmpty: true })
      {
        owner.LogConditionally
        (
          executionOptions,
          possiblyFullQualifiedName,
          null,
          $"No objects registered to search for table '{possiblyFullQualifiedName}' regarding originating provider '{Label}'.",
          "itgendca012",
          LoggingLevel.Info,
          possiblyFullQualifiedName
        );

        return null;
      }

      ObjectDefinition result;

      // Exact, case-sensitive hit on the key used by Add.
      if (_objectDefinitions.TryGetValue
          (
            possiblyFullQualifiedName,
            out result
          )
        )
      {
        return result;
      }

      // The cache holds only names that earlier resolved to exactly one definition through the
      // slow search below.
      if (!_objectDefinitionsByNameCache.TryGetValue
          (
            possiblyFullQualifiedName,
            out result
          )
        )
      {
        // Locks on the cache object itself; the TryAdd into the cache further down also runs
        // inside this lock.
        lock (_objectDefinitionsByNameCache)
        {
          // Maybe it was updated in the meantime.
          if (!_objectDefinitionsByNameCache.TryGetValue
              (
                possiblyFullQualifiedName,
                out result
              )
            )
          {
            // Start time for the durations reported in the trace messages at the end of the
            // search.
            DateTime dtStart = DateTime.UtcNow;

            string catalogName;
            string schemaName;
            string tableName;

            // A name that cannot be split is reported as a SQL error with similar-name hints, and
            // the split failure is kept as the inner exception.
            try
            {
              ObjectDefinition.SplitFullyQualifiedName
              (
                owner,
                executionOptions,
                possiblyFullQualifiedName,
                out catalogName,
                out schemaName,
                out tableName
              );
            }
            catch (Exception ex)
            {
              string hints = GetHintsForTable
              (
                owner,
                executionOptions,
                sqlExecutionStep,
                possiblyFullQualifiedName
              );

              throw new DraritixSqlException
              (
                owner,
                executionOptions,
                "itgendca008",
                StringifyFormat.FormatSafe
                (
                  TranslationsManual.GetTranslationOfKey
                    (
                      owner,
                      executionOptions,
                      "fenladex_sql_dca008_user_message_par1"
                    ),
                  possiblyFullQualifiedName
                ),
                StringifyFormat.FormatSafe
                (
                  TranslationsManual.GetTranslationOfKey
                    (
                      owner,
                      executionOptions,
                      "fenladex_sql_dca008_hint_par1"
                    ),
                  hints
                ),
                null,
                null,
                ex
              );
            }

            // Narrows to one catalog. With no catalog in the name, only a container holding
            // exactly one catalog gives a scope. With a named catalog that is absent, the search
            // ends with null and no scan.
            ConcurrentDictionary<string,
                ConcurrentDictionary<string,
                  ObjectDefinition>>
              possiblyInScope = null;

            if (string.IsNullOrEmpty(catalogName))
            {
              possiblyInScope = SingleValueOrDefault
              (
                _objectDefinitionsByCatalogSchemaAndTable
              );
            }
            else if (!_objectDefinitionsByCatalogSchemaAndTable.TryGetValue
                     (
                       catalogName,
                       out possiblyInScope
                     )
                    )
            {
              DraritixTrace.WriteLine
              (
                owner,
                executionOptions,
                $"No matching catalog '{catalogName}'.",
                "itgendca013",
                LoggingLevel.Debug
              );

              return null;
            }

            // A null scope (several catalogs, none named) skips the tree and falls through to the
            // name-based search.
            if (possiblyInScope != null)
            {
              ConcurrentDictionary<string, ObjectDefinition>
                schemaInCatalog = null;

              // A named schema that is absent from the chosen catalog ends with null. An omitted
              // schema resolves only when the catalog has exactly one schema.
              if (!string.IsNullOrEmpty(schemaName))
              {
                if (!possiblyInScope.TryGetValue
                    (
                      schemaName,
                      out schemaInCatalog
                    )
                   )
                {
                  return null;
                }
              }
              else
              {
                schemaInCatalog = SingleValueOrDefault(possiblyInScope);
              }

              // Once a single schema is known and a table is named, the tree answers for good: a
              // hit or null, with no scan. These returns skip the cache, so the same partial name
              // repeats this walk on each call.
              if (schemaInCatalog != null)
              {
                if (!string.IsNullOrEmpty(tableName))
                {
                  if (!schemaInCatalog.TryGetValue
                      (
                        tableName,
                        out ObjectDefinition objectDefinition
                      )
                     )
                  {
                    return null;
                  }

                  return objectDefinition;
                }
              }
            }

            // Reached when the tree could not settle on one schema. The reverse index returns null
            // when it is switched off or saw several candidates, and only then does a full scan
            // run; Take(2) stops the scan once ambiguity is proven. Example: a name with only
            // table orders, in a container with two catalogs each holding dbo.orders, gets null
            // from the index and two rows from the scan, then throws itgendca002.
            List<ObjectDefinition>
              objectDefinitionsByNameFromReverseIndex =
                GetObjectDefinitionsByNameFromReverseIndex(catalogName,
                  schemaName, tableName
                );

            if (objectDefinitionsByNameFromReverseIndex == null)
            {
              objectDefinitionsByNameFromReverseIndex =
                _objectDefinitions.Values
                  .Where
                  (
                    b =>
                      (
                        string.IsNullOrEmpty(catalogName)
                        || _stringComparerCaseInsensitive.Equals
                          (b.CatalogName, catalogName))
                      && (
                        string.IsNullOrEmpty(schemaName)
                        || _stringComparerCaseInsensitive.Equals
                          (b.SchemaName, schemaName)
                      )
                      && _stringComparerCaseInsensitive.Equals(b.TableName
                        , tableName)
                  )
                  .Take(2)
                  .ToList();
            }

            // End time for the trace durations; taken before any branch so all three outcomes
            // report the same span.
            DateTime dtEnd = DateTime.UtcNow;

            // Exactly one match: it is returned and cached under the requested name, so the next
            // call takes the lock-free cache path.
            if (objectDefinitionsByNameFromReverseIndex.Count == 1)
            {
              double totalMsecs = (dtEnd - dtStart).TotalMilliseconds;

              DraritixTrace.WriteLine
              (
                owner,
                executionOptions,
                $"Did not find object by its FQN '{possiblyFullQualifiedName}'. Used slow search mode to find one match ({totalMsecs:N0} ms).",
                "itgendca014",
                LoggingLevel.Debug,
                null,
                null,
                totalMsecs
              );

              result = objectDefinitionsByNameFromReverseIndex[0];

              _objectDefinitionsByNameCache.TryAdd
                (possiblyFullQualifiedName, result);
            }
            else if (objectDefinitionsByNameFromReverseIndex.Count > 1)
            {
              // More than one match: the error lists each candidate's fully qualified name so the
              // user can qualify the request.
              double totalMsecs = (dtEnd - dtStart).TotalMilliseconds;

              DraritixTrace.WriteLine
              (
                owner,
                executionOptions,
                $"Did not find object by its FQN '{possiblyFullQualifiedName}'. Used slow search mode to find multiple matches ({totalMsecs:N0} ms).",
                "itgendca015",
                LoggingLevel.Debug,
                null,
                null,
                totalMsecs
              );

              string matchesAsString = StringifyFormat.JoinNull
              (
                ", ",
                objectDefinitionsByNameFromReverseIndex.Select
                (
                  b =>
                    b.GetFullQualifiedName
                    (
                      owner,
                      executionOptions,
                      sqlExecutionStep
                    )
                )
              );

              throw new DraritixSqlException
              (
                owner,
                executionOptions,
                "itgendca002",
                StringifyFormat.FormatSafe
                (
                  TranslationsManual
                    .GetTranslationOfKey
                    (
                      owner,
                      executionOptions,
                      "fenladex_sql_dca002_user_message_par2"
                    ),
                  possiblyFullQualifiedName,
                  matchesAsString
                ),
                TranslationsManual.GetTranslationOfKey
                  (
                    owner,
                    executionOptions,
                    "fenladex_sql_dca002_hint"
                  )
              );
            }
            else
            {
              double totalMsecs = (dtEnd - dtStart).TotalMilliseconds;

              DraritixTrace.WriteLine
              (
                owner,
                executionOptions,
                $"Did not find object by its FQN '{possiblyFullQualifiedName}'. Used slow search mode to discover no current match ({totalMsecs:N0} ms).",
                "itgendca016",
                LoggingLevel.Debug,
                null,
                null,
                totalMsecs
              );

              // A miss is not cached, so a later request for the same name searches again and can
              // see objects added since.
              result = null;
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Lists every definition matching a fully or partly qualified name instead of throwing on
    /// ambiguity. Returns null, not an empty list, when nothing matches. Unlike the single-result
    /// lookup, it takes no lock and lets a split failure propagate unchanged.
    /// </summary>
    public IEnumerable<ObjectDefinition> GetObjectDefinitionsByName(
      GlobalState owner,
      ExecutionOptions executionOptions, string fullyQualifiedName)
    {
      ObjectDefinition result;

      // First try an exact match.
      if (_objectDefinitions.TryGetValue
          (
            fullyQualifiedName,
            out result
          )
        )
      {
        return
          new List<ObjectDefinition>()
          {
            result
          };
      }

      // Cache entries written by either lookup are honoured here too.
      if (_objectDefinitionsByNameCache.TryGetValue
          (
            fullyQualifiedName,
            out result
          )
        )
      {
        return
          new List<ObjectDefinition>()
          {
            result
          };
      }

      // Retrieve all name components.
      ObjectDefinition.SplitFullyQualifiedName
      (
        owner,
        executionOptions,
        fullyQualifiedName,
        out string catalogName,
        out string schemaName,
        out string tableName
      );

      // Same catalog and schema narrowing as the single-result lookup, with the same early null
      // returns when a named part is absent.
      ConcurrentDictionary<string,
          ConcurrentDictionary<string,
            ObjectDefinition>>
        possiblyInScope = null;

      if (!string.IsNullOrEmpty(catalogName))
      {
        if (!_objectDefinitionsByCatalogSchemaAndTable.TryGetValue
            (
              catalogName,
              out possiblyInScope
            )
           )
        {
          return null;
        }
      }
      else
      {
        possiblyInScope = SingleValueOrDefault
        (
          _objectDefinitionsByCatalogSchemaAndTable
        );
      }

      if (possiblyInScope != null)
      {
        ConcurrentDictionary<string, ObjectDefinition> schemaInCatalog = null;

        if (!string.IsNullOrEmpty(schemaName))
        {
          if (!possiblyInScope.TryGetValue
              (
                schemaName,
                out schemaInCatalog
              )
             )
          {
            return null;
          }
        }
        else
        {
          schemaInCatalog = SingleValueOrDefault(possiblyInScope);
        }

        // With one schema and a named table, the tree's answer is final and is returned as a
        // one-element array.
        if (schemaInCatalog != null && !string.IsNullOrEmpty(tableName))
        {
          ObjectDefinition objectDefinition;

          if (schemaInCatalog.TryGetValue
              (tableName, out objectDefinition)
            )
          {
            return
              new ObjectDefinition[]
              {
                objectDefinition
              };
          }
          else
          {
            return null;
          }
        }
      }

      // First pass keeps the catalog and schema filters. Unlike the single-result lookup, the scan
      // has no Take limit, so every match comes back; only a single match is cached. An empty list
      // from the index leaves this pass empty and moves on to the second pass.
      List<ObjectDefinition>
        objectDefinitionsByNameFromReverseIndex =
          GetObjectDefinitionsByNameFromReverseIndex(catalogName, schemaName,
            tableName
          );

      if (objectDefinitionsByNameFromReverseIndex == null)
      {
        objectDefinitionsByNameFromReverseIndex = _objectDefinitions
          .Values
          .Where
          (
            b =>
              (string.IsNullOrEmpty(catalogName)
               || _stringComparerCaseInsensitive.Equals(b.CatalogName,
                 catalogName
               ))
              && (string.IsNullOrEmpty(schemaName)
                  || _stringComparerCaseInsensitive.Equals
                    (b.SchemaName, schemaName)
                 )
              && _stringComparerCaseInsensitive.Equals(b.TableName, tableName)
          )
          .ToList();
      }

      if (objectDefinitionsByNameFromReverseIndex.Any())
      {
        if (objectDefinitionsByNameFromReverseIndex.Count == 1)
        {
          result = objectDefinitionsByNameFromReverseIndex[0];
          _objectDefinitionsByNameCache.TryAdd(fullyQualifiedName, result);
        }

        return objectDefinitionsByNameFromReverseIndex;
      }

      // Second pass drops catalog and schema and matches on table name alone. Example: with two
      // catalogs, a request for schema old and table orders, none named catalog, misses in the
      // first pass when orders exists only in dbo; here it finds dbo.orders and caches it under
      // the requested name.
      objectDefinitionsByNameFromReverseIndex =
        GetObjectDefinitionsByNameFromReverseIndex(null, null, tableName) ??
        _objectDefinitions
          .Select(b => b.Value)
          .Where(b => _stringComparerCaseInsensitive.Equals(b.TableName,
            tableName
          ))
          .ToList();

      if (objectDefinitionsByNameFromReverseIndex.Any())
      {
        if (objectDefinitionsByNameFromReverseIndex.Count == 1)
        {
          result = objectDefinitionsByNameFromReverseIndex[0];
          _objectDefinitionsByNameCache.TryAdd(fullyQualifiedName, result);
        }

        return objectDefinitionsByNameFromReverseIndex;
      }

      return null;
    }

    /// <summary>
    /// Component-based variant of the list lookup, with the same narrowing and two passes. It does
    /// no key or cache lookup and caches nothing. It allows an empty table name, in which case the
    /// first pass lists everything in the given catalog and schema.
    /// </summary>
    public IEnumerable<ObjectDefinition> GetObjectDefinitionsByName(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string catalogName,
      string schemaName,
      string tableName)
    {
      ConcurrentDictionary<string,
          ConcurrentDictionary<string,
            ObjectDefinition>>
        possiblyInScope = null;

      if (!string.IsNullOrEmpty(catalogName))
      {
        if (!_objectDefinitionsByCatalogSchemaAndTable.TryGetValue
            (
              catalogName,
              out possiblyInScope
            )
           )
        {
          return null;
        }
      }
      else
      {
        possiblyInScope = SingleValueOrDefault
        (
          _objectDefinitionsByCatalogSchemaAndTable
        );
      }

      if (possiblyInScope != null)
      {
        ConcurrentDictionary<string, ObjectDefinition> schemaInCatalog = null;

        if (!string.IsNullOrEmpty(schemaName))
        {
          if (!possiblyInScope.TryGetValue
              (
                schemaName,
                out schemaInCatalog
              )
             )
          {
            return null;
          }
        }
        else
        {
          schemaInCatalog = SingleValueOrDefault(possiblyInScope);
        }

        if (schemaInCatalog != null && !string.IsNullOrEmpty(tableName))
        {
          if (schemaInCatalog.TryGetValue
              (tableName, out ObjectDefinition objectDefinition)
            )
          {
            return
              new ObjectDefinition[]
              {
                objectDefinition
              };
          }

          return null;
        }
      }

      // The reverse index is bypassed for an empty table name, since it is keyed by table name.
      // The scan then treats each empty part as a wildcard.
      List<ObjectDefinition> matchingObjectDefinitions =
        (
          string.IsNullOrEmpty(tableName)
            ? null
            : GetObjectDefinitionsByNameFromReverseIndex(catalogName,
              schemaName, tableName
            )
        )
        ?? _objectDefinitions
          .Values
          .Where
          (
            b =>
              (string.IsNullOrEmpty(catalogName)
               || _stringComparerCaseInsensitive.Equals(b.CatalogName,
                 catalogName
               ))
              && (string.IsNullOrEmpty(schemaName)
                  || _stringComparerCaseInsensitive.Equals
                    (b.SchemaName, schemaName)
                 )
              && (string.IsNullOrEmpty(tableName)
                  || _stringComparerCaseInsensitive.Equals
                    (b.TableName, tableName)
                 )
          )
          .ToList();

      if (matchingObjectDefinitions.Any())
      {
        return matchingObjectDefinitions;
      }

      // Table-name-only retry, as in the string overload.
      matchingObjectDefinitions =
        (
          string.IsNullOrEmpty(tableName)
            ? null
            : GetObjectDefinitionsByNameFromReverseIndex(null, null, tableName)
        )
        ?? _objectDefinitions
          .Select(b => b.Value)
          .Where(b => _stringComparerCaseInsensitive.Equals(b.TableName,
            tableName
          ))
          .ToList();

      if (matchingObjectDefinitions.Any())
      {
        return matchingObjectDefinitions;
      }

      return null;
    }

    /// <summary>
    /// Retrieves matches for the requested name through a reverse index as we have compatible behavior with a reverse index.
    ///
    /// I.e. finding no match does not exclude a match and finding 1 or more is equal or better than scanning all.
    /// </summary>
    /// <param name="catalogName"></param>
    /// <param name="schemaName"></param>
    /// <param name="tableName"></param>
    /// <returns>null iff not found any in the index, otherwise one or more matches.</returns>
    List<ObjectDefinition>
      GetObjectDefinitionsByNameFromReverseIndex(string catalogName,
        string schemaName, string tableName)
    {
      // Null means "scan instead": no table name, the index switched off, or two or more entries
      // surviving the filters. Otherwise the list holds zero or one definition, and callers take
      // it as final for that pass without scanning, so an empty list is a definite miss.
      if (tableName == null || StatementFixedCostControl.DisableNameIndex)
      {
        return null;
      }

      ObjectDefinition result = null;

      if (_objectDefinitionsByNameAsReverseIndexInCatalogsAndSchemas
          .TryGetValue
          (
            tableName,
            out ObjectDefinition[] tableObjectDefinitions
          )
         )
      {
        // Entries are grouped by table name ignoring case. Catalog and schema filters apply only
        // when given, and the explicit comparison checks the table name again.
        foreach (ObjectDefinition od in tableObjectDefinitions)
        {
          if (!string.IsNullOrEmpty(catalogName)
              && !_stringComparerCaseInsensitive.Equals(od.CatalogName,
                catalogName
              )
             )
          {
            continue;
          }

          if (!string.IsNullOrEmpty(schemaName)
              && !_stringComparerCaseInsensitive.Equals(od.SchemaName,
                schemaName
              )
             )
          {
            continue;
          }

          if (_stringComparerCaseInsensitive.Equals
              (
                od.TableName,
                tableName
              )
             )
          {
            // A second survivor means ambiguity. The fallback is counted, and the caller's full
            // scan decides and reports it.
            if (result != null)
            {
              StatementFixedCostControl.CountNameIndexScan();

              // We already found one; deter and have the caller scan all.
              return null;
            }

            result = od;
          }
        }
      }

      // Counted as answered by the index whether or not a match was found.
      StatementFixedCostControl.CountNameIndexAnswer();

      // Either not a match in index or singular or multiple matches.
      return result != null
        ? new List<ObjectDefinition>(1)
        {
          result
        }
        : new List<ObjectDefinition>(0);
    }

    /// <summary>
    /// Returns the only value of the dictionary, or null when it is empty or holds more than one.
    /// The default path enumerates and stops at the second entry, while the switched-off path uses
    /// Count instead. Used wherever a lookup omits a catalog or schema.
    /// </summary>
    private static TValue SingleValueOrDefault<TValue>(
      ConcurrentDictionary<string, TValue> dictionary) where TValue : class
    {
      if (StatementFixedCostControl.DisableNameIndex)
      {
        // Just search all; slower but that's the intent of the disable.
        return
          dictionary.Count == 1
            ? dictionary.Values.FirstOrDefault()
            : null;
      }

      TValue result = default;

      foreach (KeyValuePair<string, TValue> keyValuePair in dictionary)
      {
        if (result != null)
        {
          return null;
        }

        result = keyValuePair.Value;
      }

      return result;
    }

    /// <summary>
    /// Calculates a set of hints based on the requests object name and the available names.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="tableName">The table name to find similar candidates for.</param>
    /// <param name="maxLengthHints">Maximum length of the message.</param>
    /// <returns></returns>
    public string GetHintsForTable(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      string tableName,
      int maxLengthHints = 128
    )
    {
      // Candidates are each definition's fully qualified name plus its bare table name,
      // deduplicated by Union, so a suggestion can match either form.
      string[] allNames = _objectDefinitions.Values
        .Select
        (
          b => b.GetFullQualifiedName
          (
            owner,
            executionOptions,
            sqlExecutionStep
          )
        )
        .Union
        (
          _objectDefinitions.Values
            .Select(b => b.TableName)
        )
        .ToArray();

      // Ranking and trimming come from the string extension. maxLengthHints caps the result, and
      // the fixed numeric arguments tune the similarity matching.
      return tableName.GetSimilarAlternatives
      (
        owner,
        executionOptions,
        allNames,
        maxLengthHints,
        8,
        true,
        minAllowedKeepPeriod: 0,
        maxAllowedKeepPeriod: 8,
        maxAllowedKeepPercentage: 75
      );
    }

    /// <summary>
    /// DoesNotReturn lets nullable flow analysis treat code after a call as unreachable. The method
    /// always throws a ValidationException built from GetErrorMessageForUnknownTable, with the
    /// requested name as its parameter.
    /// </summary>
    [DoesNotReturn]
    public void ThrowErrorForUnknownTable(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IProviderManager manager,
      string fullyQualifiedName
    )
    {
      (
        string errorId,
        string errorMessage,
        string errorHint) = GetErrorMessageForUnknownTable
      (
        owner,
        executionOptions,
        sqlExecutionStep,
        manager,
        fullyQualifiedName
      );

      throw new ValidationException
      (
        owner,
        executionOptions,
        errorId,
        errorMessage,
        errorHint,
        parameter1: fullyQualifiedName
      );
    }

    /// <summary>
    /// Returns the error id, a translated message naming the table, and a translated tip that wraps
    /// similar names.
    /// </summary>
    public (string, string, string) GetErrorMessageForUnknownTable(GlobalState
        owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IProviderManager manager,
      string fullyQualifiedName,
      bool includeHints = true
    )
    {
      string hints = includeHints
        ? GetHintsForTable
        (
          owner,
          executionOptions,
          sqlExecutionStep,
          fullyQualifiedName
        )
        : null;

      // The tip is null when includeHints is false or no similar names were found, so callers can
      // leave it out.
      string hintsSuffix = string.IsNullOrEmpty(hints)
        ? null
        : StringifyFormat.FormatSafe
        (
          Helpers.Translations.GetTranslationOfKey
            (owner, executionOptions, "fenladex_unknown_table_tip_par1"),
          hints
        );

      return
      (
        "itgengpr015",
        StringifyFormat.FormatSafe
        (
          Helpers.Translations.GetTranslationOfKey
            (owner, executionOptions, "fenladex_unknown_table_with_tip_par1"),
          fullyQualifiedName
        ),
        hintsSuffix
      );
    }

    /// <summary>
    /// Returns the definitions of the objects in this container.
    /// </summary>
    public IEnumerable<ObjectDefinition> ObjectDefinitions
    {
      get => _objectDefinitions.Values;
    }

    /// <summary>
    /// Contains whether the table definitions of this container are visible to the end-user.
    /// </summary>
    public bool Visible
    {
      get => _visible;
      set => _visible = value;
    }

    /// <summary>
    /// Registers a definition under the caller's key and then in the tree and the reverse index. A
    /// duplicate key throws before the tree or the reverse index is touched.
    /// </summary>
    public void Add(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      string fullQualifiedName,
      ObjectDefinition objectDefinition
    )
    {
      if (string.IsNullOrEmpty(fullQualifiedName))
      {
        throw new DraritixSystemException
        (
          owner,
          executionOptions,
          "itgendca006",
          "Missing full qualified name."
        );
      }

      if (objectDefinition == null)
      {
        throw new DraritixSystemException
        (
          owner,
          executionOptions,
          "itgendca007",
          "Missing object definition."
        );
      }

      // Throughput defaults come from the originating provider only when it is a GenericProvider;
      // otherwise null is passed.
      objectDefinition.ApplyStaticThroughputDefaults
      (
        (OriginatingProvider as GenericProvider)?.StaticThroughput
      );

      // TryAdd makes the duplicate check and the insert one atomic step, so two concurrent adds of
      // one key cannot both succeed.
      if (!_objectDefinitions.TryAdd
          (
            fullQualifiedName,
            objectDefinition
          ))
      {
        try
        {
          // The duplicate error is thrown inside the try, so the catch below adds the incoming
          // object's details too. The error then carries the properties of both the existing and
          // the new definition. If the existing entry cannot be read, the shorter itgendca003 is
          // raised instead.
          if (_objectDefinitions.TryGetValue
              (
                fullQualifiedName,
                out ObjectDefinition existingMatch
              )
             )
          {
            DraritixSystemException ex = new
            (
              owner,
              executionOptions,
              "itgendca005",
              $"There is already a table registered with the fully qualified name '{fullQualifiedName}'."
              ,
              $"Please register the name only once; the previous registration took place at '{existingMatch.InstanceCreationDateUtc}'."
            );

            // Details of the definition already registered. Dates use the yyyyMMddHHmmssfff
            // format, and a missing CreationDateUtc gives null.
            ex.Data.AddOrKeepUntyped
            (
              owner,
              executionOptions,
              "draritix-datacontainer-add-object-existing-full-qualified-name",
              existingMatch
                .GetFullQualifiedName(owner, executionOptions,
                  sqlExecutionStep
                )
            );
            ex.Data.AddOrKeepUntyped
            (
              owner,
              executionOptions,
              "draritix-datacontainer-add-object-existing-catalog-name",
              existingMatch.CatalogName
            );
            ex.Data.AddOrKeepUntyped
            (
              owner,
              executionOptions,
              "draritix-datacontainer-add-object-existing-schema-name",
              existingMatch.SchemaName
            );
            ex.Data.AddOrKeepUntyped
            (
              owner,
              executionOptions,
              "draritix-datacontainer-add-object-existing-table-name",
              existingMatch.TableName
            );
            ex.Data.AddOrKeepUntyped
            (
              owner,
              executionOptions,
              "draritix-datacontainer-add-object-existing-creation-date-utc",
              existingMatch.CreationDateUtc?.ToString("yyyyMMddHHmmssfff")
            );
            ex.Data.AddOrKeepUntyped
            (
              owner,
              executionOptions,
              "draritix-datacontainer-add-object-existing-instance-creation-date-utc",
              existingMatch.InstanceCreationDateUtc.ToString("yyyyMMddHHmmssfff")
            );
            ex.Data.AddOrKeepUntyped
            (
              owner,
              executionOptions,
              "draritix-datacontainer-add-object-existing-estimated-rows-count"
              ,
              existingMatch.EstimatedNumberOfRows
            );
            ex.Data.AddOrKeepUntyped
            (
              owner,
              executionOptions,
              "draritix-datacontainer-add-object-existing-estimated-short-name"
              ,
              existingMatch.ShortName
            );
            ex.Data.AddOrKeepUntyped
            (
              owner,
              executionOptions,
              "draritix-datacontainer-add-object-existing-estimated-table-type"
              ,
              existingMatch.TableType
            );

            throw ex;
          }

          throw new DraritixSystemException
          (
            owner,
            executionOptions,
            "itgendca003",
            $"The object '{fullQualifiedName}' already exists."
          );
        }
        catch (Exception ex)
        {
          // Adds the incoming definition's details to whichever exception was thrown above.
          ex.Data.AddOrKeepUntyped
            (owner,
              executionOptions,
              "draritix-datacontainer-add-full-qualified-name",
              fullQualifiedName
            );
          ex.Data.AddOrKeepUntyped
          (
            owner,
            executionOptions,
            "draritix-datacontainer-add-object-full-qualified-name",
            objectDefinition
              .GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
          );
          ex.Data.AddOrKeepUntyped
            (owner,
              executionOptions,
              "draritix-datacontainer-add-object-catalog-name",
              objectDefinition.CatalogName
            );
          ex.Data.AddOrKeepUntyped
            (owner,
              executionOptions,
              "draritix-datacontainer-add-object-schema-name",
              objectDefinition.SchemaName
            );
          ex.Data.AddOrKeepUntyped
            (owner,
              executionOptions,
              "draritix-datacontainer-add-object-table-name",
              objectDefinition.TableName
            );
          ex.Data.AddOrKeepUntyped
          (
            owner,
            executionOptions,
            "draritix-datacontainer-add-object-creation-date-utc",
            objectDefinition.CreationDateUtc?.ToString("yyyyMMddHHmmssfff")
          );
          ex.Data.AddOrKeepUntyped
          (
            owner,
            executionOptions,
            "draritix-datacontainer-add-object-estimated-rows-count"
            , objectDefinition.EstimatedNumberOfRows
          );
          ex.Data.AddOrKeepUntyped
          (
            owner,
            executionOptions,
            "draritix-datacontainer-add-object-estimated-short-name",
            objectDefinition.ShortName
          );
          ex.Data.AddOrKeepUntyped
          (
            owner,
            executionOptions,
            "draritix-datacontainer-add-object-estimated-table-type",
            objectDefinition.TableType
          );

          // A bare throw keeps the original stack trace.
          throw;
        }
      }

      // A null catalog or schema cannot be a ConcurrentDictionary key, so a placeholder name takes
      // its place. It is a real key and counts in CatalogCount and SchemaCount.
      string tableCatalog = objectDefinition.CatalogName ??
                            "[NOT NULL DUMMY CATALOG NAME]";

      ConcurrentDictionary<string,
          ConcurrentDictionary<string,
            ObjectDefinition>>
        definitionsPerSchemaInCatalog = _objectDefinitionsByCatalogSchemaAndTable
          .GetOrAdd
          (
            tableCatalog,
            _ => new(SqlUtility.ColumnNameComparer)
          );

      string tableSchema = objectDefinition.SchemaName
                           ?? "[NOT NULL DUMMY SCHEMA NAME]";

      // Within one schema, the first definition for a table name wins. A later one with the same
      // catalog, schema and table under a different key is not added to the tree, though it still
      // enters the reverse index.
      definitionsPerSchemaInCatalog.GetOrAdd
      (
        tableSchema,
        _ => new(SqlUtility.ColumnNameComparer)
      ).TryAdd(objectDefinition.TableName, objectDefinition);

      // Add to reverse index.
      _objectDefinitionsByNameAsReverseIndexInCatalogsAndSchemas.AddOrUpdate
      (
        objectDefinition.TableName,
        _ => new[] { objectDefinition },
        (_, previous) =>
        {
          // Copy-on-write append: readers keep a consistent old array while a new one replaces it.
          // The update delegate may run more than once under contention, which is harmless because
          // it only builds a new array. Example: two earlier definitions of orders give a
          // three-element array.
          ObjectDefinition[] newArray = new ObjectDefinition[previous.Length + 1];
          System.Array.Copy(previous, newArray, previous.Length);
          newArray[previous.Length] = objectDefinition;

          return newArray;
        }
      );
    }

    /// <summary>
    /// Exact, case-sensitive test on the primary key; partial names are not resolved.
    /// </summary>
    public bool ContainsKey(string key)
    {
      return _objectDefinitions.ContainsKey(key);
    }

    /// <summary>
    /// Copies the other container's entries one by one under their original keys. A duplicate key
    /// throws from Add and leaves the entries copied so far in place. A null source is ignored.
    /// </summary>
    public void AddRange
    (
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      DataContainerMetadata dataContainerDerivedMetadata
    )
    {
      if (dataContainerDerivedMetadata != null)
      {
        foreach (
          KeyValuePair<string, ObjectDefinition> pair in dataContainerDerivedMetadata
            ._objectDefinitions)
        {
          Add
          (
            owner,
            executionOptions,
            sqlExecutionStep,
            pair.Key,
            pair.Value
          );
        }
      }
    }

    /// <summary>
    /// Same value as ObjectCount.
    /// </summary>
    public int Count
    {
      get => _objectDefinitions.Count;
    }

    public ICollection<ObjectDefinition> Values
    {
      get => _objectDefinitions.Values;
    }

    /// <summary>
    /// Yields the Add keys with their definitions; the tree and the reverse index are not
    /// enumerated.
    /// </summary>
    public IEnumerator<KeyValuePair<string, ObjectDefinition>> GetEnumerator()
    {
      return _objectDefinitions.GetEnumerator();
    }

    System.Collections.IEnumerator
      System.Collections.IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
  }
}
