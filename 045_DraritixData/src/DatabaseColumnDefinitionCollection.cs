using Draritix.Basics;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;

using IndexOutOfRangeException = System.IndexOutOfRangeException;

namespace Draritix.Data;

/// <summary>
/// Collection of database columns whose order represents the order of retrieval from the DBMS.
/// </summary>
public sealed class DatabaseColumnDefinitionCollection : IColumnDefinitionCollection, IList<DatabaseColumn>
{
    private static readonly StringComparer keyNameComparer = StringComparer.OrdinalIgnoreCase;

    private Dictionary<string, DatabaseColumn> fields;
    private List<DatabaseColumn> fieldsList;

    private string fullQualifiedName;

    IReadOnlyList<DatabaseColumn> cachedFieldsReadOnly;

    /// <summary>
    /// Returns the final column definitions.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Features and capabilities related to the statement execution .</param>
    /// <returns>Ordered list of final column definitions,</returns>
    public List<ColumnSpecification> GetColumnSpecifications(
      GlobalState owner,
      ExecutionOptions executionOptions)
    {
      return
        fieldsList.Select(
          c =>
            c.GetColumnSpecification(
              owner,
              executionOptions))
            .ToList();
    }

    /// <summary>
    /// Sequence containing the database columns.
    /// </summary>
    public IReadOnlyList<DatabaseColumn> Fields =>
      cachedFieldsReadOnly ??= fieldsList.AsReadOnly();

    /// <summary>
    /// Initializes an empty database column definition collection.
    /// </summary>
    public DatabaseColumnDefinitionCollection() : this(0)
    {
    }

    /// <summary>
    /// Initializes a database column definition collection with the specified initial capacity.
    /// </summary>
    public DatabaseColumnDefinitionCollection(int capacity)
    {
      this.Clear(capacity);
    }

    /// <summary>
    /// Initializes a database column definition collection with specified columns.
    /// </summary>
    public DatabaseColumnDefinitionCollection(
      GlobalState owner,
      ExecutionOptions executionOptions,
      IEnumerable<DatabaseColumn> collection)
      : this(0)
    {
      if (collection != null)
        this.AddRange(owner, executionOptions, collection);
    }

    private static readonly GlobalState stAdd = GlobalState.ForMethod("Add");
    private static ExecutionOptions instance_ = null;

    private static ExecutionOptions ExecutionOptionsAdd
    {
      get
      {
        // The options are created once and stored in the static field through the ref, then reused
        // by the parameterless Add.
        return ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(
          stAdd,
          ref instance_,
          nameof(ExecutionOptionsAdd)
        );
      }
    }

    /// <summary>
    /// Adds the specified column definition to the collection.
    /// </summary>
    public void Add(DatabaseColumn item)
    {
      // The interface overload has no context of its own, so it uses the shared "Add" state and
      // default options.
      this.Add(stAdd, ExecutionOptionsAdd, item);
    }

    /// <summary>
    /// Adds the specified column definition to the collection.
    /// </summary>
    public void Add(
      GlobalState owner,
      ExecutionOptions executionOptions,
      DatabaseColumn item)
    {
      if (item == null)
        throw
          new DraritixSystemException(
            owner,
            executionOptions,
            "itgendcr022",
            "Database column missing.");

      var itemNameWithSourceAlias = item.NameWithSourceAlias;

      if (string.IsNullOrEmpty(itemNameWithSourceAlias))
        throw
          new DraritixSystemException(
            owner,
            executionOptions,
            "itgendcr019",
            "Column name missing.");

      // Keys are NameWithSourceAlias compared with OrdinalIgnoreCase, so "Foo" and "FOO" under the
      // same alias count as the same column and the second one is rejected here.
      if (fields.ContainsKey(itemNameWithSourceAlias))
      {
        // All existing names are joined into the exception data so the error report shows what the
        // collection already held.
        string otherColumnNames =
          StringifyFormat.JoinNull(", ", fields);

        string hint;

        // The hint text names the table only when SetFullQualifiedName has given it a non-empty
        // value; otherwise the one-parameter translation is used.
        if (!string.IsNullOrEmpty(fullQualifiedName))
        {
          hint = TranslationsManual.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_sql_dcn004_hint_par2").FormatSafe(
              itemNameWithSourceAlias,
              fullQualifiedName);
        }
        else
        {
          hint = TranslationsManual.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_sql_dcn004_hint_par1").FormatSafe(
              itemNameWithSourceAlias);
        }

        DraritixSqlException e =
          new DraritixSqlException(
            owner,
            executionOptions,
            "itgendcr004",
            errorMessage:
              TranslationsManual.GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_sql_dcn004_user_message"),
            kindRequest:
              hint,
            parameter1: itemNameWithSourceAlias
          );

        e.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-data-column-definition-collection-add-other-names",
          otherColumnNames);

        throw e;
      }

      // The list keeps the retrieval order and the dictionary gives name lookup. Both must always
      // hold the same columns, so every mutation has to update both.
      fieldsList.Add(item);
      fields[itemNameWithSourceAlias] = item;
      // This flag starts true and is only ever AND-ed with each column's NullableDefaulted, so a
      // single column that is not defaulted to nullable clears it for good. Nothing in this class
      // sets it back to true, not even Remove or Clear.
      CanHaveAllNullValues = CanHaveAllNullValues && item.NullableDefaulted;
    }

    /// <summary>
    /// Adds a column definition from simple values.
    /// </summary>
    public void Add(
      GlobalState owner,
      ExecutionOptions executionOptions,
      int position,
      string columnName,
      string dotnetDataType,
      string databaseDataType,
      int? maximumLengthCharacters = null,
      bool fetchByDefault = false,
      string documentation = null,
      string example = null,
      string displayControl = null,
      short? precision = null,
      short? scale = null,
      string labelSingular = null,
      string labelPlural = null,
      string labelSingularPrefix = null,
      string labelSingularPostfix = null,
      string labelPluralPrefix = null,
      string labelPluralPostfix = null,
      bool? nullable = null,
      bool derivedValue = false,
      bool influencesInsert = false,
      bool userChangeable = false,
      string labelHeading = null,
      int? displayOrder = null,
      int? displayLengthAverage = null,
      int? displayLengthSD = null,
      bool displayInFilter = false,
      bool displayInLOV = false,
      bool displayInRecord = false,
      bool displayInResults = false,
      bool checkSpelling = false,
      bool canFilterServerSide = false,
      int minimumLengthCharacters = 0,
      TextPadding minimumLengthPadding = TextPadding.Left,
      string sourcePath = null,
      string origin = null,
      string filterName = null
    )
    {
      Add(
        owner,
        executionOptions,
        new DatabaseColumn(
          owner,
          executionOptions,
          position,
          columnName,
          dotnetDataType,
          databaseDataType,
          maximumLengthCharacters,
          fetchByDefault,
          documentation,
          example,
          displayControl,
          precision,
          scale,
          labelSingular,
          labelPlural,
          labelSingularPrefix,
          labelSingularPostfix,
          labelPluralPrefix,
          labelPluralPostfix,
          nullable,
          derivedValue,
          influencesInsert,
          userChangeable,
          labelHeading,
          displayOrder,
          displayLengthAverage,
          displayLengthSD,
          displayInFilter,
          displayInLOV,
          displayInRecord,
          displayInResults,
          checkSpelling,
          canFilterServerSide,
          minimumLengthCharacters,
          minimumLengthPadding,
          sourcePath,
          origin,
          filterName
        )
      );
    }

    /// <summary>
    ///            Adds or completes the specified column definition to the collection.
    /// </summary>
    public void AddOrComplete(
      GlobalState owner,
      ExecutionOptions executionOptions,
      DatabaseColumn item)
    {
      // A null item is ignored here, unlike Add, which throws for it.
      if (item != null)
      {
        DatabaseColumn existingItem;

        // The lookup is case-insensitive, so an item that differs only in letter case completes
        // the existing column instead of being added as a new one.
        if (fields.TryGetValue(
          item.NameWithSourceAlias,
          out existingItem
        ))
        {
          // The name and alias always take the incoming item's values. The dictionary key stays
          // the string it was first added under, which still matches because comparison ignores
          // case.
          existingItem.SetName(
            owner,
            executionOptions,
            item.Name,
            item.SourceAlias
          );

          // From here on the existing definition wins: the incoming item only fills properties
          // that are still null. For example, an existing Precision 10 stays 10, while a null
          // Scale takes the item's 2.
          existingItem.SetDatabaseDataType(
            owner,
            executionOptions,
            existingItem.DatabaseDataType ?? item.DatabaseDataType
          );

          existingItem.OriginalDatabaseDataType = existingItem.OriginalDatabaseDataType ?? item.OriginalDatabaseDataType;
          existingItem.DisplayControl = existingItem.DisplayControl ?? item.DisplayControl;

          existingItem.DisplayLengthAverage = existingItem.DisplayLengthAverage ?? item.DisplayLengthAverage;
          existingItem.DisplayLengthSD = existingItem.DisplayLengthSD ?? item.DisplayLengthSD;
          existingItem.DisplayOrder = existingItem.DisplayOrder ?? item.DisplayOrder;
          existingItem.SetDocumentation(owner, executionOptions, existingItem.Documentation ?? item.Documentation);
          existingItem.DotnetDataType = existingItem.DotnetDataType ?? item.DotnetDataType;
          existingItem.SetExample(owner, executionOptions, existingItem.Example ?? item.Example);

          existingItem.LabelHeading = existingItem.LabelHeading ?? item.LabelHeading;
          existingItem.LabelPlural = existingItem.LabelPlural ?? item.LabelPlural;
          existingItem.LabelPluralPrefix = existingItem.LabelPluralPrefix ?? item.LabelPluralPrefix;
          existingItem.LabelPluralPostfix = existingItem.LabelPluralPostfix ?? item.LabelPluralPostfix;
          existingItem.LabelSingular = existingItem.LabelSingular ?? item.LabelSingular;
          existingItem.LabelSingularPrefix = existingItem.LabelSingularPrefix ?? item.LabelSingularPrefix;
          existingItem.LabelSingularPostfix = existingItem.LabelSingularPostfix ?? item.LabelSingularPostfix;

          existingItem.MaximumLengthCharacters = existingItem.MaximumLengthCharacters ?? item.MaximumLengthCharacters;
          existingItem.Nullable = existingItem.Nullable ?? item.Nullable;
          existingItem.Precision = existingItem.Precision ?? item.Precision;
          existingItem.Scale = existingItem.Scale ?? item.Scale;
          existingItem.SourcePath = existingItem.SourcePath ?? item.SourcePath;
          // The flag is recomputed from the merged column, because Nullable may just have been
          // filled in from the item.
          CanHaveAllNullValues = CanHaveAllNullValues && existingItem.NullableDefaulted;
        }
        else
        {
          this.Add(owner, executionOptions, item);
        }
      }
    }

    /// <summary>
    /// Adds the elements of the specified collection to the end of the collection.
    /// </summary>
    public void AddRange(
      GlobalState owner,
      ExecutionOptions executionOptions,
      IEnumerable<DatabaseColumn> collection)
    {
      if (collection == null)
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgendcr005",
          "The collection to be added must be specified.");

      // A non-empty collection goes through Add one item at a time, so duplicates against existing
      // columns are caught and a failure leaves the earlier items added.
      if (this.Any())
      {
        foreach(DatabaseColumn column in collection)
        {
          this.Add(owner, executionOptions, column);
        }
      }
      else
      {
        // The input is materialized once because it is enumerated several more times below. A lazy
        // sequence could otherwise run again or yield different items.
        var collectionArray = collection.ToArray();
        collection = collectionArray;
        var newFields = new Dictionary<string, DatabaseColumn>(collectionArray.Length, keyNameComparer);

        // Every item is validated and indexed into a separate dictionary before anything is
        // stored, so a failure leaves this collection empty.
        foreach (var item in collectionArray)
        {
          if (item == null)
            throw
              new DraritixSystemException(
                owner,
                executionOptions,
                "itgendcr020",
                "Column is missing.");
          if (string.IsNullOrEmpty(item.Name))
            throw
              new DraritixSystemException(
                owner,
                executionOptions,
                "itgendcr021",
                "Column name is missing.");

          // The indexer assignment lets duplicates overwrite each other instead of throwing. They
          // are then detected by comparing counts: for example, 5 items that yield 4 keys means at
          // least one name repeats.
          newFields[item.NameWithSourceAlias] = item;
        }
        if (newFields.Count != collectionArray.Length)
        {
          // Grouping uses the same case-insensitive comparer as the dictionary, so the reported
          // names match exactly what collided.
          var duplicateNames =
            collection
              .GroupBy(c => c.NameWithSourceAlias, keyNameComparer)
              .Where(c => c.Count() > 1)
              .Select(c => c.Key)
              .ToArray();

          var ve =
            new ValidationException(
              owner,
              executionOptions,
              "itgendcn001",
              TranslationsManual.GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_sql_dcn001_user_message_par1").FormatSafe(
                  StringifyFormat.JoinNull(", ", duplicateNames)
                ),
              kindRequest:
                TranslationsManual.GetTranslationOfKey(
                  owner,
                  executionOptions,
                  "fenladex_sql_dcn001_hint")
            );

          // Only the first 10 columns carrying a duplicate name are described in the exception
          // data, which keeps the report bounded for wide tables.
          var firstDuplicateCollection =
            collection
              .Where(c => duplicateNames.Contains(c.NameWithSourceAlias, keyNameComparer))
              .Take(10)
              .ToArray();

          ve.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-database-column-collection-count",
            collection.Count()
          );

          ve.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-database-column-collection-duplicate-names-count",
            duplicateNames.Length
          );

          ve.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-database-column-collection-duplicate-origins",
            StringifyFormat.JoinNull(
              ", ",
              firstDuplicateCollection
                .Select(c => $"{c.Position}:{c.Origin}")));

          ve.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-database-column-collection-duplicate-source-paths",
            StringifyFormat.JoinNull(
              ", ",
              firstDuplicateCollection
                .Select(c => $"{c.Position}:{c.SourcePath}")));

          throw ve;
        }

        // The new dictionary replaces the empty one wholesale. This is valid only because this
        // branch runs when the collection has no items.
        this.fieldsList.AddRange(collectionArray);
        this.fields = newFields;

        CanHaveAllNullValues = CanHaveAllNullValues && collection.All(c => c.NullableDefaulted);
      }
    }

    /// <summary>
    /// Gets the number of elements actually contained in the collection.
    /// </summary>
    public int Count => fieldsList.Count;

    /// <summary>
    /// Full qualified name of the object the columns belong to; null when not known.
    /// </summary>
    public string FullyQualifiedName { get; private set; }

    /// <summary>
    /// Sets the full qualified name of the object the columns belong to.
    /// </summary>
    public void SetFullyQualifiedName(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string fullyQualifiedName)
    {
      FullyQualifiedName = fullyQualifiedName;
    }

    private bool canHaveAllNullValues_ = true;

    /// <summary>
    /// Read-only to callers: the value is derived from the columns added and cannot be set from
    /// outside.
    /// </summary>
    public bool CanHaveAllNullValues
    {
      get => canHaveAllNullValues_;
      // Do not inline.
      private set => canHaveAllNullValues_ = value;
    }

    /// <summary>
    /// Retrieves the position of the database column with the specified name.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Features and capabilities related to the statement execution .</param>
    /// <param name="columnName">Name of the column whose position is requested.</param>
    public int GetPositionByColumnNameSafe(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string columnName)
    {
      // Any exception raised here, including the not-found ValidationException thrown below, gets
      // the requested column name attached before it is rethrown.
      try
      {
        DatabaseColumn databaseColumn;

        if (fields.TryGetValue(
          columnName,
          out databaseColumn
        ))
          return databaseColumn.Position;

        // Suggestions are computed only on a miss, from the current keys, so a typo in the name
        // produces a hint listing close matches.
        var similarAlternatives
          = columnName
              .GetSimilarAlternatives(
                owner,
                executionOptions,
                fields
                  .Keys
                  .ToArray());

        throw
          new ValidationException(
            owner,
            executionOptions,
            "itgendcr007",
            TranslationsManual.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_dcr007_user_message_par1").FormatSafe(
                columnName),
            kindRequest:
              !string.IsNullOrEmpty(similarAlternatives) ?
                $"Possible alternative column names: {similarAlternatives}" :
                null
          );

      }
      catch (Exception e)
      {
        e.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-data-column-definition-collection-get-index-column-name",
          columnName);

        // A plain throw keeps the original stack trace.
        throw;
      }
    }

    /// <summary>
    /// Retrieves the position of the database column with the specified name without raising
    /// exceptions.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Features and capabilities related to the statement execution .</param>
    /// <param name="columnName">Name of the column whose position is requested.</param>
    public int GetPositionByColumnNameUnchecked(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string columnName)
    {
      // Returns -1 when the name is absent. HasColumnName depends on this value, so a real column
      // must never have Position -1.
      DatabaseColumn databaseColumn;

      if (fields.TryGetValue(
        columnName,
        out databaseColumn
      ))
        return databaseColumn.Position;

      return -1;
    }

    /// <summary>
    /// Enquires whether the definition is having a column with the specified name.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Features and capabilities related to the statement execution .</param>
    /// <param name="columnName">Name of the column to enquire.</param>
    public bool HasColumnName(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string columnName)
    {
      // This tests whether the name is present, not whether the position is valid; it uses the
      // same case-insensitive lookup.
      return GetPositionByColumnNameUnchecked(owner, executionOptions, columnName) != -1;
    }

    /// <summary>
    /// Retrieves the database column definition with the specified name.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Features and capabilities related to the statement execution .</param>
    /// <param name="columnName">Name of the column whose database column definition is requested.</param>
    /// <param name="aliasMustMatch">Whether the database column definition alias much match; set to false to return database column definition independent of the alias.</param>
    /// <returns>Database column definition or null if none found.</returns>
    public DatabaseColumn GetDatabaseColumnDefinitionByColumnNameUnsafe(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string columnName,
      bool aliasMustMatch = true)
    {
      if (string.IsNullOrEmpty(columnName))
        throw
          new DraritixSystemException(
            owner,
            executionOptions,
            "itgendcr017",
            "Missing column name to retrieve definition for.");

      DatabaseColumn databaseColumn;

      // The exact, case-insensitive match on NameWithSourceAlias is tried first. The scan below
      // runs only when that lookup misses.
      if (fields.TryGetValue(
        columnName,
        out databaseColumn
      ))
        return databaseColumn;

      // The fallback scans every column, comparing the bare Name with
      // SqlUtility.ColumnNameComparer, and returns the first match. With two aliases sharing a
      // name, which one comes back depends on the dictionary's enumeration order.
      if (!aliasMustMatch)
      {
        // Either SQL_UT_30_SPEC_elements (no alias), hr_documents.hybrid_peroid_code (alias), other kind of definitions.
        return
          fields
            .Select(c => new {Field = c.Value, NameWithoutAlias = c.Value.Name})
            .Where(c => SqlUtility.ColumnNameComparer.Equals(c.NameWithoutAlias, columnName))
            .FirstOrDefault()
           ?.Field;
      }

      // When the lookup missed and aliasMustMatch is true, databaseColumn is null here, so the
      // caller gets null rather than an exception.
      return databaseColumn;
    }

    /// <summary>
    /// Retrieves the database column definition with the specified name; a column that is not found raises an
    /// exception only when <paramref name="throwIfNotExists"/> is set.
    /// </summary>
    public DatabaseColumn GetDatabaseColumnDefinitionByColumnNameUnsafe(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string columnName,
      bool throwIfNotExists,
      bool aliasMustMatch = true)
    {
      return throwIfNotExists
        ? GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, columnName, aliasMustMatch)
        : GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, columnName, aliasMustMatch);
    }

    /// <summary>
    /// Retrieves the database column definition with the specified name.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Features and capabilities related to the statement execution .</param>
    /// <param name="columnName">Name of the column whose database column definition is requested.</param>
    /// <param name="aliasMustMatch">Whether the database column definition alias much match; set to false to return database column definition independent of the alias.</param>
    /// <returns>Database column definition; raises exception if not found.</returns>
    public DatabaseColumn GetDatabaseColumnDefinitionByColumnNameSafe(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string columnName,
      bool aliasMustMatch = true)
    {
      if (string.IsNullOrEmpty(columnName))
        throw
          new DraritixSystemException(
            owner,
            executionOptions,
            "itgendcr018",
            "Missing column name to retrieve definition for.");

      DatabaseColumn databaseColumn;

      if (fields.TryGetValue(
        columnName,
        out databaseColumn
      ))
        return databaseColumn;

      // The same alias-free fallback as in the unsafe variant, but a miss continues to the
      // exception below instead of returning null.
      if (!aliasMustMatch)
      {
        // Either SQL_UT_30_SPEC_elements (no alias), hr_documents.hybrid_peroid_code (alias), other kind of definitions.
        databaseColumn =
          fields
            .Select(c => new {Field = c.Value, NameWithoutAlias = c.Value.Name})
            .Where(c => SqlUtility.ColumnNameComparer.Equals(c.NameWithoutAlias, columnName))
            .FirstOrDefault()
           ?.Field;
      }

      if (databaseColumn == null)
      {
        var alternativeColumnNames =
          this.fields.Keys.ToArray();
        // The column count goes into the message so the user can tell an empty definition apart
        // from a misspelled name.
        var totalColumns = alternativeColumnNames.Length;

        var similarAlternatives
          = columnName
              .GetSimilarAlternatives(
                owner,
                executionOptions,
                alternativeColumnNames);

        throw
          new ValidationException(
            owner,
            executionOptions,
            "itgendcr011",
            TranslationsManual.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_dcr011_user_message_par2").FormatSafe(
              columnName,
              totalColumns),
            kindRequest:
              !string.IsNullOrEmpty(similarAlternatives)
                ? $"Possible alternative column names: {similarAlternatives}"
                : null
          );
      }

      return databaseColumn;
    }

    /// <summary>
    /// Retrieves the database column definition for the requested column names.
    /// </summary>
    /// <remarks>
    /// At the moment, the definitions returned are clones of the definition in this class but with position adjusted to make the requested names appear at the beginning.
    /// </remarks>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Features and capabilities related to the statement execution .</param>
    /// <param name="columnNames">Names of the columns whose database column definition is requested.</param>
    /// <param name="caseSensitive">Whether to use case sensitive comparison.</param>
    /// <returns>Database column definition; raises exception if not found.</returns>
    public DatabaseColumnDefinitionCollection GetDatabaseColumnDefinitionByColumnNames(
      GlobalState owner,
      ExecutionOptions executionOptions,
      IEnumerable<string> columnNames,
      bool caseSensitive)
    {
      // A null list returns this very instance, not a copy, so changes the caller makes through
      // the result affect this collection.
      if (columnNames == null)
        return this;

      // Each requested name is cloned with its index in the request as its position. For example,
      // requesting ["b","a"] gives b position 0 and a position 1. A missing name throws, and a
      // name requested twice fails the duplicate check of the new collection.
      return
        new DatabaseColumnDefinitionCollection(
          owner,
          executionOptions,
          columnNames
            .Select(
              (c,d) =>
                this.GetDatabaseColumnDefinitionByColumnNameSafe(
                  owner,
                  executionOptions,
                  c,
                  aliasMustMatch: true)
                  .Clone(
                    owner,
                    executionOptions,
                    d)
            )
       );
    }

    /// <summary>
    /// Returns a string that represents the database column collection.
    /// </summary>
    public override string ToString()
    {
      StringBuilder sb = new StringBuilder(512);
      bool first = true;

      foreach ( var fff in fieldsList)
      {
        if (first)
        {
          first = false;
        }
        else
        {
          sb.Append(", ");
        }

        // The output has the format "Name (DotnetDataType, Nullable)", comma-separated; it is used
        // as exception data by the indexer.
        sb.AppendFormat("{0} ({1}, {2})", fff.Name, fff.DotnetDataType, fff.Nullable);
      }

      return sb.ToString();
    }

    private static readonly GlobalState stThisIndex = GlobalState.ForProperty("this");
    private static ExecutionOptions instanceThisIndex_ = null;

    private static ExecutionOptions ExecutionOptionsThisIndex
    {
      get
      {
        return ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(
          stThisIndex,
          ref instanceThisIndex_,
          nameof(ExecutionOptionsThisIndex)
        );
      }
    }

    /// <summary>
    /// Gets or sets the DatabaseColumn object stored at the specified index.
    /// </summary>
    public DatabaseColumn this[int index]
    {
      // Out-of-range access rethrows the list's ArgumentOutOfRangeException after attaching the
      // index, the count and a dump of the columns.
      get
      {
        try
        {
          return fieldsList[index];
        }
        catch (ArgumentOutOfRangeException e)
        {
          e.Data.AddOrKeepUntyped(
            stThisIndex,
            ExecutionOptionsThisIndex,
            "draritix-data-column-definition-collection-get-this-index",
            index);

          e.Data.AddOrKeepUntyped(
            stThisIndex,
            ExecutionOptionsThisIndex,
            "draritix-data-column-definition-collection-get-this-fields",
            fieldsList.Count);

          e.Data.AddOrKeepUntyped(
            stThisIndex,
            ExecutionOptionsThisIndex,
            "draritix-data-column-definition-collection-get-this-string",
            this.ToString());

          throw;
        }
      }

      // Setting replaces the list entry and updates the name dictionary to match.
      set
      {
        try
        {
          DatabaseColumn oldItem = fieldsList[index];
          fieldsList[index] = value;
          fields.Remove(oldItem.NameWithSourceAlias);
          fields[value.NameWithSourceAlias] = value;
        }
        catch (ArgumentOutOfRangeException e)
        {
          e.Data.AddOrKeepUntyped(
            stThisIndex,
            ExecutionOptionsThisIndex,
            "draritix-data-column-definition-collection-set-this-index",
            index);

          e.Data.AddOrKeepUntyped(
            stThisIndex,
            ExecutionOptionsThisIndex,
            "draritix-data-column-definition-collection-set-this-fields",
            fieldsList.Count);

          e.Data.AddOrKeepUntyped(
            stThisIndex,
            ExecutionOptionsThisIndex,
            "draritix-data-column-definition-collection-get-this-string",
            this.ToString());

          throw;
        }
      }
    }

    /// <summary>
    /// Gets or sets the number of elements that the collection can hold.
    /// </summary>
    public int Capacity
    {
      get
      {
        return fieldsList.Capacity;
      }

      set
      {
        fieldsList.Capacity = value;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the collection is read only.
    /// </summary>
    public bool IsReadOnly => false;

    /// <summary>
    /// Renumbers the positions of the columns.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Features and capabilities related to the statement execution .</param>
    public void RenumberPositions(
      GlobalState owner,
      ExecutionOptions executionOptions)
    {
      // Positions become 0-based and follow the current list order, for example after removals or
      // inserts have left gaps.
      int next = 0;

      foreach (var item in fieldsList)
      {
        item.Position = next++;
      }
    }

    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <returns></returns>
    public IEnumerator<DatabaseColumn> GetEnumerator()
    {
      return fieldsList.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return fieldsList.GetEnumerator();
    }

    /// <summary>
    /// Removes all items from the collection.
    /// </summary>
    public void Clear()
    {
      this.Clear(0);
    }

    /// <summary>
    /// This tells the compiler that both fields are non-null afterwards, which is what lets the
    /// constructor delegate initialization here.
    /// </summary>
    [MemberNotNull(nameof(fieldsList), nameof(fields))]
    private void Clear(int capacity)
    {
      this.fieldsList = new List<DatabaseColumn>(capacity);
      // Any new dictionary must use keyNameComparer, otherwise lookups would become case-sensitive
      // and disagree with the duplicate checks.
      this.fields = new Dictionary<string, DatabaseColumn>(capacity, keyNameComparer);
    }

    private static readonly GlobalState stContains = GlobalState.ForMethod("Contains");
    private static ExecutionOptions instanceContains_ = null;

    private static ExecutionOptions ExecutionOptionsContains
    {
      get
      {
        return ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(
          stContains,
          ref instanceContains_,
          nameof(ExecutionOptionsContains)
        );
      }
    }

    /// <summary>
    /// Determines whether the collection contains a specific value.
    /// </summary>
    public bool Contains(DatabaseColumn item)
    {
      if (item == null)
        throw
          new DraritixSystemException(
            stContains,
            ExecutionOptionsContains,
            "itgendcr023",
            "Missing item.");
      // Membership is decided by name and alias, not by reference, so a different instance with an
      // equal name counts as contained.
      if (item.Name == null)
        throw
          new DraritixSystemException(
            stContains,
            ExecutionOptionsContains,
            "itgendcr031",
            "Missing item name.");

      return fields.ContainsKey(item.NameWithSourceAlias);
    }

    /// <summary>
    /// Copies the collection elements to an existing one-dimensional Array, starting at the
    /// specified array index.
    /// </summary>
    public void CopyTo(DatabaseColumn[] array, int arrayIndex)
    {
      // Nothing is checked up front; a too-short array fails partway, with earlier slots already
      // written.
      int currentIndex = arrayIndex;
      foreach (DatabaseColumn fff in fieldsList)
      {
        array[currentIndex] = fff;
        currentIndex++;
      }
    }

    private static readonly GlobalState stRemove = GlobalState.ForMethod("Remove");
    private static ExecutionOptions instanceRemove_ = null;

    private static ExecutionOptions ExecutionOptionsRemove
    {
      get
      {
        return ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(
          stRemove,
          ref instanceRemove_,
          nameof(ExecutionOptionsRemove)
        );
      }
    }

    /// <summary>
    /// Removes the first occurrence of a specific object from the collection.
    /// </summary>
    public bool Remove(DatabaseColumn item)
    {
      if (item == null)
        throw
          new DraritixSystemException(
            stRemove,
            ExecutionOptionsRemove,
            "itgendcr024",
            "Missing item.");
      if (string.IsNullOrEmpty(item.Name))
        throw
          new DraritixSystemException(
            stRemove,
            ExecutionOptionsRemove,
            "itgendcr030",
            "Missing item name.");

      DatabaseColumn databaseColumn;

      // The item is matched by name, and the stored instance is what gets removed from the list,
      // which may differ from the object passed in.
      if (!fields.TryGetValue(
        item.NameWithSourceAlias,
        out databaseColumn
      ))
        return false;

      fields.Remove(item.NameWithSourceAlias);
      fieldsList.Remove(databaseColumn);

      return true;
    }

    /// <summary>
    /// Determines the index of a specific item in the collection.
    /// </summary>
    public int IndexOf(DatabaseColumn item)
    {
      return fieldsList.IndexOf(item);
    }

    private static readonly GlobalState stInsert = GlobalState.ForMethod("Insert");
    private static ExecutionOptions instanceInsert_ = null;

    private static ExecutionOptions ExecutionOptionsInsert
    {
      get
      {
        return ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(
          stInsert,
          ref instanceInsert_,
          nameof(ExecutionOptionsInsert)
        );
      }
    }

    /// <summary>
    /// Inserts an item to the collection at the specified index.
    /// </summary>
    public void Insert(int index, DatabaseColumn item)
    {
      // The list insert happens first. If AddSafe then rejects the name, the item remains in the
      // list without a dictionary entry.
      fieldsList.Insert(index, item);

      fields.AddSafe(
        stInsert,
        ExecutionOptionsInsert,
        item.NameWithSourceAlias,
        item);
    }

    /// <summary>
    /// Removes the item at the specified index from the collection.
    /// </summary>
    public void RemoveAt(int index)
    {
      // Read before removal so the dictionary key is still known. An invalid index throws here,
      // before either structure changes.
      DatabaseColumn removedItem = fieldsList[index];
      fieldsList.RemoveAt(index);
      fields.Remove(removedItem.NameWithSourceAlias);
    }

    internal void SetFullQualifiedName(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string fullQualifiedName)
    {
      // Used only to make the duplicate-column hint in Add name the table.
      this.fullQualifiedName = fullQualifiedName;
    }
}
