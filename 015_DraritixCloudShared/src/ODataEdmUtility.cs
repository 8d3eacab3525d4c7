/*
 * Builds OData EDM models for database tables and rebuilds them from a cache.
 * FillEdmModelEntitiesParallel checks one table against partition settings and function support.
 * It derives an EDM-safe entity name through ToEdmSimpleIdentifier, reads the columns, and appends
 * an EdmModelCacheEntity to a shared EdmModelCache, counting each outcome.
 * ConstructDatabaseEdmModelFromStorage later turns that cache into an EdmModel with one entity
 * type and entity set per cache entity. It also returns a dictionary from entity set name to the
 * table and column name mappings. Errors are wrapped in DraritixSystemException with message
 * codes, and the catch blocks attach context to exception Data before rethrowing.
 */
using System.ComponentModel;
using System.Globalization;
using System.Text;

using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Draritix.Data;

using Microsoft.OData.Edm;
using Microsoft.OData.Edm.Vocabularies;

namespace Draritix.Cloud.Shared;

/// <summary>
/// OData utilities.
/// </summary>
public static partial class ODataEdmUtility
{
  private const string CategoryDefault = "DEFAULT";
  /// <summary>
  /// Replaces the empty schema part of a ".." qualified name. For example, "sales..orders" becomes
  /// "sales.DEFAULT.orders" before the name is turned into an EDM identifier.
  /// </summary>
  public const string DefaultSchemaNameInfix = ".DEFAULT.";

  /// <summary>
  /// The entity container and every entity type created in this class use this namespace, both when
  /// filling the cache and when rebuilding from it.
  /// </summary>
  private const string DraritixEdmNamespace = "Draritix";

  private const byte CacheProtocolVersion = 90;
  private const bool GenerateOnKeyNameOfType = false;
  private const int MessageCodeVariablesCnt = 4;

  private const string ObfuscatedExclamationMark = "!";

  public const string SupportedFilterFunctionNames = "contains, startswith, endswith, concat, tolower and toupper";

  /// <summary>
  /// Lazily creates the NamedAsyncReadLock with double-checked locking. The unlocked null test
  /// keeps later calls cheap. The second test inside the lock stops two threads that both saw null
  /// from each creating an instance. Only the owner and options of the creating call are used;
  /// later callers get the same instance whatever they pass.
  /// </summary>
  private static NamedAsyncReadLock GetEdmModelCreation(
    GlobalState                    owner,
    ExecutionOptions               executionOptions)
  {
    if (wv == null)
    {
      lock (ww)
      {
        if (wv == null)
        {
          wv =
            new NamedAsyncReadLock(
              owner,
              executionOptions,
              "itgenedm001",
              "EDMModelBuilder");
        }
      }
    }

    return wv;
  }

  /// <summary>
  /// Removes the EDM cache metadata and data files, skipping a null or empty name. Each delete is
  /// tried on its own, with three tries, 100 ms before the first and 250 ms between. A failure on
  /// the first file therefore does not stop the second, and failures are collected and thrown
  /// together afterwards.
  /// </summary>
  private static void DeleteEdmMetadataCache(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    string?          edmCacheMetaFileName,
    string?          edmCacheDataFileName)
  {
    try
    {
      // Capacity two matches the at most two deletes that can fail.
      var suppressedExceptions = new List<Exception>(2);

      if (!string.IsNullOrEmpty(edmCacheMetaFileName))
      {
        try
        {
          FileBasicUtility.EnsureFileDeleted(owner, executionOptions, edmCacheMetaFileName, deleteReadOnly: false, tryCount: 3, retrySleepMs: 250, initialSleepMs: 100);
        }
        catch (Exception e)
        {
          suppressedExceptions.Add(
            new DraritixSystemException(
              owner,
              executionOptions,
              "itgenedm040",
              "Can't delete EDM metadata cache metadata.",
              innerException: e));
        }
      }

      if (!string.IsNullOrEmpty(edmCacheDataFileName))
      {
        try
        {
          FileBasicUtility.EnsureFileDeleted(owner, executionOptions, edmCacheDataFileName, deleteReadOnly: false, tryCount: 3, retrySleepMs: 250, initialSleepMs: 100);
        }
        catch (Exception e)
        {
          suppressedExceptions.Add(
            new DraritixSystemException(
              owner,
              executionOptions,
              "itgenedm041",
              "Can't delete EDM metadata cache data.",
              innerException: e));
        }
      }

      if (suppressedExceptions.Any())
      {
        ErrorConstants.ThrowOneOrMoreExceptions(owner, executionOptions, suppressedExceptions);
      }
    }
    catch (Exception e)
    {
      // This catch also receives the combined exception thrown above. Both file names are attached
      // to whatever leaves the method, and throw; keeps the original stack trace.
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-delete-edm-metadata-file-name", edmCacheMetaFileName);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-delete-edm-cache-file-name", edmCacheDataFileName);

      throw;
    }
  }

  /// <summary>
  /// Rebuilds an EdmModel from an EdmModelCache without reading database metadata again. It returns
  /// the model and a dictionary keyed by entity set name. Each EdmModelMappings holds the table's
  /// full qualified name and the original-to-normalized name of each column.
  /// </summary>
  private static (EdmModel DatabaseEdmModel,
                  Dictionary<string, EdmModelMappings> ODataNameMapping)
    ConstructDatabaseEdmModelFromStorage(GlobalState     owner,
                                         ExecutionOptions executionOptions,
                                         EdmModelCache    storage)
  {
    var mapping =
      new Dictionary<string, EdmModelMappings>();

    var edmModel =
      new EdmModel();

    var container =
      new EdmEntityContainer(DraritixEdmNamespace, "Container");

    foreach (var cacheEntity in storage.Entities)
    {
      // Each required field is checked before anything for this entity is built, each with its own
      // message code, so a damaged cache fails with a code naming the missing field.
      if (string.IsNullOrEmpty(cacheEntity.Name))
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenedm044",
          "Missing name.");
      }

      if (string.IsNullOrEmpty(cacheEntity.TableFullQualifiedName))
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenedm042",
          "Missing table full qualified name.");
      }

      if (string.IsNullOrEmpty(cacheEntity.EntitySetName))
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenedm043",
          "Missing entity set name.");
      }

      if (string.IsNullOrEmpty(cacheEntity.EntitySetPath))
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenedm052",
          "Missing entity set path.");
      }

      // The null-forgiving operators rely on the emptiness checks above.
      var entityName = cacheEntity.Name!;
      var entitySetName = cacheEntity.EntitySetName!;
      var entitySetPath = cacheEntity.EntitySetPath!;

      var value =
        new EdmModelMappings(cacheEntity.TableFullQualifiedName!);

      // The mapping is registered before the properties are built.
      // ConstructDatabaseEdmPropertyFromStorage then fills its field mappings through this same
      // value instance.
      mapping.AddSafe(
        owner,
        executionOptions,
        entitySetName,
        value);

      var entityType =
        new DraritixEdmEntityType(owner, executionOptions, DraritixEdmNamespace, entityName);

      if (cacheEntity.Properties != null)
      {
        foreach (var cacheEntityProperty in cacheEntity.Properties)
        {
          ConstructDatabaseEdmPropertyFromStorage(owner, executionOptions, edmModel, cacheEntityProperty, entityType, value);
        }
      }

      // The entity type is added to the model even when the cache entity has a null properties
      // list.
      edmModel.AddElement(entityType);

      // The entity set carries the cached path separately from its name.
      var entitySet =
        new DraritixEdmEntitySet(
          container,
          entitySetName,
          entityType,
          includeInServiceDocument: true,
          path: entitySetPath);

      container.AddElement(entitySet);
    }

    // The container is added only after all its entity sets exist. It is then annotated with a
    // constant false, with wu passed as the term.
    edmModel.AddElement(container);

    var annotation =
      new EdmVocabularyAnnotation(
        container,
        wu,
        new EdmBooleanConstant(false));

    edmModel.SetVocabularyAnnotation(annotation);

    return
      (edmModel,
       mapping);
  }

  /// <summary>
  /// Adds one structural property to entityType for a cached column and records the column in
  /// mapping. The property is declared under the normalized Name. OriginalName only appears in the
  /// mapping, paired with that Name.
  /// </summary>
  private static void ConstructDatabaseEdmPropertyFromStorage(
    GlobalState                owner,
    ExecutionOptions           executionOptions,
    EdmModel                   edmModel,
    EdmModelCacheProperty      edmModelCacheProperty,
    DraritixEdmEntityType     entityType,
    EdmModelMappings           mapping)
  {
    var name =
      edmModelCacheProperty.OriginalName;

    var propertyNameNormalized =
      edmModelCacheProperty.Name;

    // Both names are required, and the type switch is never reached without them.
    if (string.IsNullOrEmpty(name))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenedm046",
        "Missing property name.");
    }

    if (string.IsNullOrEmpty(propertyNameNormalized))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenedm047",
        "Missing normalized property name.");
    }

    EdmStructuralProperty property;

    // Kinds without a case here, such as Date or TimeOfDay, reach the default and throw
    // itgenedm048 naming the kind.
    switch (edmModelCacheProperty.Type)
    {
      case EdmPrimitiveTypeKind.Boolean:
        property = entityType.AddStructuralProperty(propertyNameNormalized, EdmPrimitiveTypeKind.Boolean,
                                                    edmModelCacheProperty.Nullable);

        break;

      case EdmPrimitiveTypeKind.Byte:
        property = entityType.AddStructuralProperty(propertyNameNormalized, EdmPrimitiveTypeKind.Byte,
                                                    edmModelCacheProperty.Nullable);

        break;

      case EdmPrimitiveTypeKind.Binary:
        property = entityType.AddStructuralProperty(propertyNameNormalized, EdmPrimitiveTypeKind.Binary,
                                                    edmModelCacheProperty.Nullable);

        break;

      case EdmPrimitiveTypeKind.DateTimeOffset:
        property =
          entityType.AddStructuralProperty(propertyNameNormalized, EdmPrimitiveTypeKind.DateTimeOffset,
                                           edmModelCacheProperty.Nullable);

        break;

      // Decimal columns keep the cached precision and scale.
      case EdmPrimitiveTypeKind.Decimal:
        property = entityType.AddStructuralProperty(
          propertyNameNormalized,
          new EdmDecimalTypeReference(
            wz,
            isNullable: edmModelCacheProperty.Nullable,
            precision: edmModelCacheProperty.Precision,
            scale: edmModelCacheProperty.Scale));

        break;

      case EdmPrimitiveTypeKind.Double:
        property = entityType.AddStructuralProperty(propertyNameNormalized, EdmPrimitiveTypeKind.Double);
        break;

      case EdmPrimitiveTypeKind.Single:
        property = entityType.AddStructuralProperty(propertyNameNormalized, EdmPrimitiveTypeKind.Single,
                                                    edmModelCacheProperty.Nullable);

        break;

      case EdmPrimitiveTypeKind.Guid:
        property = entityType.AddStructuralProperty(propertyNameNormalized, EdmPrimitiveTypeKind.Guid,
                                                    edmModelCacheProperty.Nullable);

        break;

      case EdmPrimitiveTypeKind.Int16:
        property = entityType.AddStructuralProperty(propertyNameNormalized, EdmPrimitiveTypeKind.Int16,
                                                    edmModelCacheProperty.Nullable);

        break;

      case EdmPrimitiveTypeKind.Int32:
        property = entityType.AddStructuralProperty(propertyNameNormalized, EdmPrimitiveTypeKind.Int32,
                                                    edmModelCacheProperty.Nullable);

        break;

      case EdmPrimitiveTypeKind.Int64:
        property = entityType.AddStructuralProperty(propertyNameNormalized, EdmPrimitiveTypeKind.Int64,
                                                    edmModelCacheProperty.Nullable);

        break;

      case EdmPrimitiveTypeKind.SByte:
        property = entityType.AddStructuralProperty(propertyNameNormalized, EdmPrimitiveTypeKind.SByte,
                                                    edmModelCacheProperty.Nullable);

        break;

      // Strings are declared bounded and Unicode, with the cached MaxLength.
      case EdmPrimitiveTypeKind.String:
        property = entityType.AddStructuralProperty(
          propertyNameNormalized,
          new EdmStringTypeReference(
            wy,
            isNullable: edmModelCacheProperty.Nullable,
            isUnbounded: false,
            maxLength: edmModelCacheProperty.MaxLength,
            isUnicode: true));

        break;

      default:
        throw new DraritixSystemException(owner, executionOptions, "itgenedm048", $"Unexpected EDM data type {edmModelCacheProperty.Type}.");
    }

    // Documentation becomes a long-description annotation on the property only when it is
    // non-empty.
    if (!string.IsNullOrEmpty(edmModelCacheProperty.Documentation))
    {
      edmModel.SetLongDescriptionAnnotation(property, edmModelCacheProperty.Documentation);
    }

    // The field mapping is recorded last, so a column whose type throws leaves no mapping behind.
    mapping.AddFieldMapping(owner, executionOptions, name, propertyNameNormalized);
  }

  /// <summary>
  /// Builds "db-{DatabaseId}-seg-{DatabaseUrlSegment}". For example, id 42 and segment "sales" give
  /// "db-42-seg-sales". Localizable(false) marks the literals as not for translation.
  /// </summary>
  [Localizable(false)]
  private static string GetDatabaseFingerprint(GlobalState owner, ExecutionOptions executionOptions, DatabaseConnectionInfo databaseConnectionInfo)
  {
    var result = new StringBuilder(64);
    result.Append("db-");
    result.Append(databaseConnectionInfo.DatabaseId);
    result.Append("-seg-");
    result.Append(databaseConnectionInfo.DatabaseUrlSegment);

    return result.ToString();
  }

  /// <summary>
  /// Processes one table definition t. If it passes the partition and function checks and yields
  /// column metadata, an EdmModelCacheEntity is appended to storage. Several threads may share
  /// storage and the ref counters, so counters change only through Interlocked and the entity list
  /// only under lock(storage).
  /// </summary>
  private static void FillEdmModelEntitiesParallel(
    GlobalState               owner,
    ExecutionOptions          executionOptions,
    SqlExecutionStep?         sqlExecutionStep,
    IProviderManager          providerManager,
    DataContainerMetadata     connection,
    PartitionInfo?            partitionInfo,
    ObjectDefinition          t,
    EdmModelCache             storage,
    DataContainerConnectionInfo? dataContainerConnectionInfo,
    string?                   userName,
    int                       maxColumnCount,
    bool                      allowNonStandardEdmTypeNames,
    ref int                   countAdded,
    ref int                   countSkippedPartitioned,
    ref int                   countSkippedNonPartitioned,
    ref int                   countSkippedNocolumns)
  {
    try
    {
      bool includeByPartitionStatus;

      // Partition settings only matter with a partition-aware provider. Without partitionInfo, or
      // when SupportsPartitions is false, the table is included.
      if (
        partitionInfo == null
        ||
        !partitionInfo.Provider.SupportsPartitions)
      {
        includeByPartitionStatus = true;
      }
      else
      {
        // With partitions supported but no data container connection info, the table is skipped
        // either way and counted by whether it is partition specific.
        if (dataContainerConnectionInfo == null)
        {
          includeByPartitionStatus = false;

          if (t.IsPartitionSpecific)
          {
            Interlocked.Increment(ref countSkippedPartitioned);
          }
          else
          {
            Interlocked.Increment(ref countSkippedNonPartitioned);
          }
        }
        else
        if (t.IsPartitionSpecific && !dataContainerConnectionInfo.IncludePartitionedTables)
        {
          includeByPartitionStatus = false;

          Interlocked.Increment(ref countSkippedPartitioned);
        }
        else if (!t.IsPartitionSpecific && !dataContainerConnectionInfo.IncludeNonPartitionedTables)
        {
          includeByPartitionStatus = false;

          Interlocked.Increment(ref countSkippedNonPartitioned);
        }
        else
        {
          includeByPartitionStatus = true;
        }
      }

      if (includeByPartitionStatus)
      {
        var entityNameBuilder =
          new StringBuilder(128);

        var tableFullQualifiedName = t.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

        // Example: "sales..orders" from a provider that is not an IServiceDataProvider, with
        // DataContainerAlias "crm", becomes "sales.DEFAULT.orders@crm" here. After
        // ToEdmSimpleIdentifier it is "sales_DEFAULT_orders_crm".
        if (tableFullQualifiedName.Contains(".."))
        {
          tableFullQualifiedName = tableFullQualifiedName.Replace("..", DefaultSchemaNameInfix);
        }

        entityNameBuilder.Append(tableFullQualifiedName);

        // An IServiceDataProvider adds its Name as the suffix; any other provider adds a non-empty
        // DataContainerAlias. With neither, the table name stands alone. The suffix keeps the same
        // table name from different providers apart.
        if (connection.OriginatingProvider
            is IServiceDataProvider)
        {
          entityNameBuilder.Append('@');
          entityNameBuilder.Append(connection.OriginatingProvider.Name);
        }
        else if (!string.IsNullOrEmpty(connection.OriginatingProvider?.DataContainerAlias))
        {
          entityNameBuilder.Append('@');
          entityNameBuilder.Append(connection.OriginatingProvider.DataContainerAlias);
        }

        var tableFullQualifiedUniqueName = entityNameBuilder.ToString();

        var entityName =
          ToEdmSimpleIdentifier(
            owner,
            executionOptions,
            tableFullQualifiedUniqueName,
            allowNonStandardEdmTypeNames);

        var entityPathNameBuilder =
          new StringBuilder(128);

        // The entity set path is built by the same steps as the entity name above.
        var tableFullQualifiedNameForPath = t.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

        if (tableFullQualifiedNameForPath.Contains(".."))
        {
          tableFullQualifiedNameForPath = tableFullQualifiedNameForPath.Replace("..", DefaultSchemaNameInfix);
        }

        entityPathNameBuilder.Append(tableFullQualifiedNameForPath);

        if (connection.OriginatingProvider
            is IServiceDataProvider)
        {
          entityPathNameBuilder.Append('@');
          entityPathNameBuilder.Append(connection.OriginatingProvider.Name);
        }
        else if (!string.IsNullOrEmpty(connection.OriginatingProvider?.DataContainerAlias))
        {
          entityPathNameBuilder.Append('@');
          entityPathNameBuilder.Append(connection.OriginatingProvider.DataContainerAlias);
        }

        var tableFullQualifiedPathName = entityPathNameBuilder.ToString();

        var entityPathName =
          ToEdmSimpleIdentifier(
            owner,
            executionOptions,
            tableFullQualifiedPathName,
            allowNonStandardEdmTypeNames);

        var entitySetName = entityPathName;

        var documentation = t.Documentation;

        try
        {
          // Functions and table functions that IsFunctionMetadataSupported rejects are counted in
          // countSkippedNocolumns and get no entity.
          if (t.TableType == "function" && !IsFunctionMetadataSupported(t))
          {
            Interlocked.Increment(ref countSkippedNocolumns);
          }
          else if (t.TableType == "tablefunction" && !IsFunctionMetadataSupported(t))
          {
            Interlocked.Increment(ref countSkippedNocolumns);
          }
          else
          {
            {
              // A DraritixEdmEntityType is created here only to take its Name for the cache
              // entity; the type itself is not kept.
              var cacheEntity =
                new DraritixEdmEntityType(owner, executionOptions, DraritixEdmNamespace, entityName);

              var entity =
                new EdmModelCacheEntity
                {
                  EntitySetName = entityPathName,
                  EntitySetPath = entitySetName,
                  Name = cacheEntity.Name,
                  Documentation = documentation,
                  TableFullQualifiedName = tableFullQualifiedPathName,
                };

              bool addedProperties;

              // A ValidationException with code itgenedm071 means the table has no column
              // metadata. It is traced at Info level and the table is dropped; unlike the other
              // skips, it increments no counter. Any other exception propagates.
              try
              {
                AddPropertiesToCacheEntity(owner, executionOptions, sqlExecutionStep, providerManager, entity, t, connection, maxColumnCount, allowNonStandardEdmTypeNames);
                addedProperties = true;
              }
              catch (ValidationException e) when(e.MessageCode == "itgenedm071")
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"Table '{e.NaturalKey}' left out of the EDM model since it has no column metadata.", "itgenedm210", LoggingLevel.Info, naturalKey: e.NaturalKey, relatedNaturalKey: e.NaturalKey);

                addedProperties = false;
              }

              if (addedProperties)
              {
                // storage.Entities is shared by parallel callers, so the add is locked on storage
                // itself.
                lock (storage)
                {
                  storage.Entities.Add(entity);
                }

                Interlocked.Increment(ref countAdded);
              }
            }
          }
        }
        catch (Exception ex)
        {
          // This handler tags the failing entity name. The outer handler then adds the table name,
          // user, counters and data container label and origin before rethrowing.
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-edm-process-entity-name", entityName);

          throw;
        }
      }
    }
    catch (Exception ex)
    {
      // The counters are shared through ref, so the values recorded here include progress made by
      // other callers so far.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-edm-process-full-name", t?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-edm-process-user-name", userName);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-edm-process-tables-added-cnt", countAdded);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-edm-process-tables-skipped-partitioned-cnt", countSkippedPartitioned);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-edm-process-tables-skipped-npartitioned-cnt", countSkippedNonPartitioned);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-edm-process-tables-skipped-cnt", countSkippedNocolumns);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-edm-process-data-container-label", dataContainerConnectionInfo?.Label);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-edm-process-data-container-origin", dataContainerConnectionInfo?.Origin);
      throw;
    }
  }

  /// <summary>
  /// Converts a name to an EDM compliant identifier.
  /// </summary>
  /// <param name="owner">Machine executing the request.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="nameBeforeReplace">Name based on .. notation.</param>
  /// <param name="allowNonStandardEdmTypeNames">Skip the standard name conversion for the name to become EDM identifier compliant.</param>
  /// <returns>EDM identifier.</returns>
  public static string ToEdmSimpleIdentifier(GlobalState owner, ExecutionOptions executionOptions,
                                             string nameBeforeReplace,
                                             bool allowNonStandardEdmTypeNames)
  {
    // With allowNonStandardEdmTypeNames, the name is returned unchanged, even when empty, and no
    // checks run.
    if (allowNonStandardEdmTypeNames)
    {
      return nameBeforeReplace;
    }

    if (string.IsNullOrEmpty(nameBeforeReplace))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenedm207",
        "Cannot derive an EDM identifier from an empty name.");
    }

    var builder =
      new StringBuilder(nameBeforeReplace.Length);

    // An upper or lower case first letter is kept as is. Any other first character, including a
    // title-case letter, makes the method prepend 'c' and convert the whole name. For example,
    // "1st..Order Line" gives "c1st__Order_Line".
    var first = nameBeforeReplace[0];
    bool sufficientCharacters;

    switch (char.GetUnicodeCategory(first))
    {
      case UnicodeCategory.UppercaseLetter:
      case UnicodeCategory.LowercaseLetter:
        builder.Append(first);
        sufficientCharacters = true;
        break;

      default:
        builder.Append('c');
        sufficientCharacters = false;

        break;
    }

    IEnumerable<char> charactersRemaining;

    if (sufficientCharacters)
    {
      charactersRemaining = nameBeforeReplace.Skip(1);
    }
    else
    {
      charactersRemaining = nameBeforeReplace;
    }

    // Letters, marks, digits, letter numbers, format and connector characters are kept. Anything
    // else, such as '.', '@' or a space, becomes '_', so "a.b" gives "a_b" and inner runs stay, as
    // in "a__b" from "a..b".
    foreach (var c in charactersRemaining)
    {
      // '_' is connector punctuation and would be kept by the switch as well; this branch only
      // skips the category lookup for it.
      if (c == '_')
      {
        builder.Append(c);
      }
      else
      {
        switch (char.GetUnicodeCategory(c))
        {
          case UnicodeCategory.UppercaseLetter:
          case UnicodeCategory.LowercaseLetter:
          case UnicodeCategory.TitlecaseLetter:
          case UnicodeCategory.ModifierLetter:
          case UnicodeCategory.OtherLetter:
          case UnicodeCategory.NonSpacingMark:
          case UnicodeCategory.SpacingCombiningMark:
          case UnicodeCategory.DecimalDigitNumber:
          case UnicodeCategory.LetterNumber:
          case UnicodeCategory.Format:
          case UnicodeCategory.ConnectorPunctuation:
            builder.Append(c);
            break;

          default:
            builder.Append('_');
            break;
        }
      }
    }

    // Only leading and trailing underscores are trimmed, so "abc!" becomes "abc". The result
    // always starts with a letter or 'c', so trimming can never leave it empty.
    return builder.ToString().Trim('_');
  }

  /// <summary>
  /// Applies the optional table filter: a null filter includes every object. A false result is
  /// counted in countSkippedFilter through Interlocked, like the other counters shared across
  /// parallel callers.
  /// </summary>
  private static bool IsObjectIncluded(
    Func<ObjectDefinition, bool>? isObjectIncluded,
    ObjectDefinition              t,
    ref int                       countSkippedFilter)
  {
    if (
      (isObjectIncluded == null)
      ||
      (isObjectIncluded(t))
    )
    {
      return true;
    }

    Interlocked.Increment(ref countSkippedFilter);
    return false;
  }
}
