/*
 * Extends the dummy provider with sample data features. It reads an object's columns from its
 * metadata and registers a PSQL package with two hello-world functions. It serves files and
 * documents from a named in-memory file system and sorts and pages row lists. It also registers
 * NDJSON reference tables found below configured folders and reloads them when the file's last
 * write time changes. Shared state lives in `psqlPackages` under `metadataLock`, and in
 * `readPlanCache`, `replicaTables` and `generatedTables`, whose `CachedPartition` wrappers each
 * have their own lock. `LoadReferenceTables` must fill `readPlanCache` before `GetReplicaTable`
 * can resolve any reference table.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Discretion2;
using Draritix.Basics;

namespace Draritix.Data.Providers.Dummy;

/// <summary>
///  Dummy provider returning (sample) data.
/// </summary>
public partial class DummyProvider
  : GenericConnectionDataProvider
    , IFileManagementProvider
    , IDmlProvider
    , IDocumentManagement
    , IDummyReplicaDataProvider
{
  /// <summary>
  ///  Catalog of the reference tables.
  /// </summary>
  private const string DummyReferenceCatalog = "Reference";

  /// <summary>
  ///  Columns of an object.
  /// </summary>
  private DatabaseColumnDefinitionCollection? GetObjectColumns(Draritix.Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, Basics.SqlExecutionStep sqlExecutionStep, string objectName)
  {
    // A null or empty name fails at once with a system exception rather than returning null.
    if (string.IsNullOrEmpty(objectName))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgengpr321", "Base object is undefined.");
    }

    // Only the status and the metadata dictionary are used; the other three tuple members are
    // discarded.
    var (status, metadata, _, _, _) = GetObjectMetadata(owner, executionOptions, sqlExecutionStep, objectName, true);

    if (status.IsSuccessState() && metadata != null && metadata.Count > 0)
    {
      // When the metadata holds several definitions, only the first one yielded by the dictionary
      // supplies the columns.
      var objectDefinition = metadata.Values.FirstOrDefault();

      if (objectDefinition != null)
      {
        return new DatabaseColumnDefinitionCollection(owner, executionOptions, objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep));
      }
    }

    // Null covers a failed status, no metadata, an empty dictionary and a null first definition
    // alike.
    return null;
  }

  #region PSQL functions

  /// <summary>
  ///  Registered stored procedures like PSQL.
  /// </summary>
  public override PredefinedPackages GetPsqlPackages(Draritix.Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, Basics.SqlExecutionStep sqlExecutionStep)
  {
    // Double-checked locking: the outer test skips the lock once the packages exist, and the inner
    // test stops a second thread from building them again after waiting on the lock.
    if (psqlPackages == null)
    {
      lock (metadataLock)
      {
        if (psqlPackages == null)
        {
          var predefinedPackageFunctions = new PredefinedPackageFunctions();

          // The one `txt` parameter list is shared by both functions below.
          var procedureParameters = new TableFunctionParameterList(1)
          {
            new TableFunctionParameter(owner, executionOptions, "txt", "string", "varchar2"),
          };

          // The pipelined function projects a single string column `COL`.
          var pipelinedTableProjections
            = new SqlColumnDefinitionCollection()
            {
              new DatabaseColumn(owner, executionOptions, 0, "COL", "string", "varchar2"),
            };

          predefinedPackageFunctions.AddFunction(owner, 
            executionOptions, 
            "hello_world"
            , "Hello world package function"
            , "Returns 'hello world' sample, post-fixed by a comma-separated list of the parameters provided."
            , HelloWorld
            , procedureParameters
            , "varchar2");

          predefinedPackageFunctions.AddPipelinedTableFunction(owner, 
            executionOptions, 
            "hello_world_tab"
            , "Hello world pipelined table package function"
            , "Returns 'hello world' sample, post-fixed by a comma-separated list of the parameters provided."
            , HelloWorldTable
            , procedureParameters
            , pipelinedTableProjections);

          // The base packages are extended rather than replaced, so the dummy package appears next
          // to whatever the base class offers.
          var packages = base.GetPsqlPackages(owner, executionOptions, sqlExecutionStep);

          packages.AddSafe(owner, executionOptions, "fenladex_dummy", new PredefinedPackage(owner, executionOptions, "fenladex_dummy", "Draritix Dummy Package", "Samples of procedure calls.", predefinedPackageFunctions));

          // The field is assigned only after the dummy package has been added, so the unlocked
          // outer check never sees a half-filled collection.
          psqlPackages = packages;
        }
      }
    }

    return psqlPackages;
  }

  /// <summary>
  /// Returns "Hello World! " followed by the `txt` argument when one is passed, else plain "Hello
  /// World!". For example, `txt` = "abc" gives "Hello World! abc", and a null `txt` value gives
  /// "Hello World! " with a trailing space. Any other argument is ignored.
  /// </summary>
  private static object? HelloWorld(Draritix.Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, Basics.SqlExecutionStep _sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStateForStatement, Dictionary<string, object?>? arguments, IDataProvider dataProvider, object? resultDestination)
  {
    if (arguments != null && arguments.TryGetValue("txt", out var txt))
    {
      return $"Hello World! {txt}";
    }

    return "Hello World!";
  }

  /// <summary>
  /// The arguments and pools are captured in a `HelloWorldExecution`, and whatever its
  /// `EnumerateRows` yields becomes the table result.
  /// </summary>
  private static object? HelloWorldTable(Draritix.Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, Basics.SqlExecutionStep _sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStateForStatement, Dictionary<string, object?>? arguments, IDataProvider dataProvider, object? resultDestination)
  {
    var helloWorldExecution = new HelloWorldExecution
    {
      arguments = arguments,
      owner = owner,
      executionOptions = executionOptions,
      sparseArrayPool = sparseArrayPool
    };

    return helloWorldExecution.EnumerateRows();
  }

  #endregion PSQL functions

  #region In-memory file management

  /// <summary>
  ///  The mutable in-memory file system; connections naming the same store share it.
  /// </summary>
  private InMemoryFileSystem FileStore => InMemoryFileSystem.GetInstance(fileStoreName ?? "default");

  /// <summary>
  ///  Adds the provider attribute naming the in-memory file store.
  /// </summary>
  /// <param name="owner">Connection owner controlling timeouts, cancellations, etc.</param>
  /// <param name="executionOptions">Execution options in scope.</param>
  /// <param name="sqlExecutionStep">Step in the execution plan reflecting this processing step. Should accumulate all processing metrics.</param>
  /// <param name="providerAttributes">Attributes to add actual attributes to.</param>
  private void AddFileStoreAttribute(Draritix.Basics.GlobalState owner, 
    Basics.ExecutionOptions executionOptions,
    Basics.SqlExecutionStep sqlExecutionStep,
    ProviderAttributes providerAttributes)
  {
    // Registers the string attribute "dummy-file-store" with the positional flags and callbacks as
    // they stand; its value producer always returns null.
    providerAttributes.Add(owner, 
      executionOptions, 
      new ProviderAttribute<string>(
        owner,
        executionOptions,
        sqlExecutionStep,
        typeof(DummyProvider),
        "dummy-file-store",
        null,
        "Name of the in-memory file system offered through file management; connections naming the same store share it.",
        null,
        (_, _, _) => null,
        GetSchemaName,
        SetSchemaName,
        true,
        true,
        true,
        false,
        default(ProviderAttributeValueDisplaySecurityLevel),
        null,
        null,
        null,
        true,
        false,
        false,
        false,
        false,
        default(ProviderAttributeValueKind),
        null,
        false
      ));
  }

  /// <summary>
  ///  Lists the direct items of a folder.
  /// </summary>
  public IReadOnlyList<FileManagementEntry> ListFolder(Draritix.Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, string folderPath)
  {
    // `FileStore` is resolved on every call, so a changed store name takes effect on the next
    // operation, and a null store name maps to "default".
    return FileStore.ListFolder(folderPath);
  }

  /// <summary>
  ///  Reads data of a file.
  /// </summary>
  public byte[] ReadFile(Draritix.Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, string filePath, string? version, long offset, int length)
  {
    return FileStore.ReadBytes(filePath, version, offset, length);
  }

  /// <summary>
  ///  Writes data of a file.
  /// </summary>
  public FileManagementEntry WriteFile(Draritix.Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, string filePath, long offset, long size, byte[] data, bool newVersion)
  {
    // The store signals failure with null; this is turned into the system exception itgendmy058 so
    // callers always get an entry back.
    var result = FileStore.WriteFile(filePath, offset, size, data, newVersion);

    if (result == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendmy058", $"The folder of '{filePath}' does not exist or the name is a folder.");
    }

    return result;
  }

  /// <summary>
  ///  Creates a folder.
  /// </summary>
  public FileManagementEntry CreateFolder(Draritix.Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, string folderPath)
  {
    // A null result from the store becomes the exception itgendmy059, whose text names the cases
    // of a missing parent or a taken name.
    var result = FileStore.CreateFolder(folderPath);

    if (result == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendmy059", $"The folder '{folderPath}' cannot be created: its parent does not exist or the name is taken.");
    }

    return result;
  }

  /// <summary>
  ///  Deletes a file or folder.
  /// </summary>
  public void Delete(Draritix.Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, string path)
  {
    // `DeleteTree` reports failure by returning false, which is raised as itgendmy060.
    if (!FileStore.DeleteTree(path))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendmy060", $"'{path}' does not exist or is the root.");
    }
  }

  /// <summary>
  ///  Moves a file or folder.
  /// </summary>
  public FileManagementEntry Move(Draritix.Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, string sourcePath, string targetPath)
  {
    // A null result from `MoveTree` is raised as itgendmy061 naming both paths.
    var result = FileStore.MoveTree(sourcePath, targetPath);

    if (result == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendmy061", $"'{sourcePath}' cannot be moved to '{targetPath}'.");
    }

    return result;
  }

  /// <summary>
  ///  Gets the changes since a cursor.
  /// </summary>
  public FileManagementChanges GetChanges(Draritix.Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, string? cursor)
  {
    // A null cursor is passed to the store unchanged.
    return FileStore.GetChanges(cursor);
  }

  /// <summary>
  ///  Whether the file store is read only.
  /// </summary>
  /// <param name="owner">Connection owner controlling timeouts, cancellations, etc.</param>
  /// <param name="executionOptions">Execution options in scope.</param>
  public bool IsReadOnly(Draritix.Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
  {
    // The store is always writable, which makes `CanSaveDocuments` always true.
    return false;
  }

  #endregion In-Memory file management.

  #region Documents

  public bool CanOpenDocuments(Draritix.Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
  {
    return true;
  }

  public bool CanSaveDocuments(Draritix.Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
  {
    // Saving is tied to `IsReadOnly`, so both answers change together.
    return !IsReadOnly(owner, executionOptions);
  }

  /// <summary>
  ///  Retrieves the available (not templates) documents.
  /// </summary>
  /// <param name="owner">Connection owner controlling timeouts, cancellations, etc.</param>
  /// <param name="executionOptions">Execution options in scope.</param>
  /// <param name="sqlExecutionStep">Step in the execution plan reflecting this processing step. Should accumulate all processing metrics.</param>
  public IEnumerable<IDmsDocument> GetDocuments(Draritix.Basics.GlobalState owner, 
    Basics.ExecutionOptions executionOptions,
    Basics.SqlExecutionStep sqlExecutionStep)
  {
    // Walks the store depth-first with an explicit stack, starting at the root, which is addressed
    // by the empty path.
    var documents = new List<IDmsDocument>();
    var folders = new Stack<string>();

    folders.Push(string.Empty);

    while (folders.Count > 0)
    {
      // A null listing is treated as an empty folder instead of failing the walk.
      foreach (var entry in FileStore.ListFolder(folders.Pop()) ?? new List<FileManagementEntry>())
      {
        if (entry.IsFolder)
        {
          // A folder whose `Path` equals "Samples", ignoring case, is not descended into, so its
          // files are not listed as documents.
          if (!string.Equals(entry.Path, "Samples", StringComparison.OrdinalIgnoreCase))
          {
            folders.Push(entry.Path);
          }
        }
        else
        {
          // Every non-folder entry becomes a document identified by its path.
          documents.Add(new DocumentIdentity(entry.Path));
        }
      }
    }

    // The stack order of the walk is discarded: the result is sorted by name, ignoring case, and
    // copied to a list.
    return documents.OrderBy(d => d.Name, StringComparer.OrdinalIgnoreCase).ToList();
  }

  /// <summary>
  ///  Whether the selected entries can be read for templates.
  /// </summary>
  /// <param name="owner">Connection owner controlling timeouts, cancellations, etc.</param>
  /// <param name="executionOptions">Execution options in scope.</param>
  public bool CanOpenTemplates(Draritix.Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
  {
    // Templates are not offered; `GetTemplates` accordingly returns an empty array.
    return false;
  }

  /// <summary>
  ///  Retrieves the available templates (not documents).
  /// </summary>
  /// <param name="owner">Connection owner controlling timeouts, cancellations, etc.</param>
  /// <param name="executionOptions">Execution options in scope.</param>
  /// <param name="sqlExecutionStep">Step in the execution plan reflecting this processing step. Should accumulate all processing metrics.</param>
  /// <returns>List of found templates.</returns>
  public IEnumerable<IDmsTemplate> GetTemplates(Draritix.Basics.GlobalState owner,
    Basics.ExecutionOptions executionOptions,
    Basics.SqlExecutionStep sqlExecutionStep)
  {
    return Array.Empty<IDmsTemplate>();
  }

  #endregion Documents

  public override ProviderGlossary GetGlossary(Draritix.Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
  {
    return DummyProviderGlossary;
  }

  #region Sorting and paging

  /// <summary>
  ///  Whether the query asks for a part of the rows only.
  /// </summary>
  private static bool HasRowLimit(QueryObject? queryObject)
  {
    // Zero for both the start and the count means "all rows". Either one being positive limits the
    // rows, and a null query never limits them.
    return queryObject != null && (queryObject.StartIndex > 0L || queryObject.NumberOfRows > 0L);
  }

  /// <summary>
  ///  Sorts the rows on the sort expressions or else on the primary key, and returns the requested page.
  /// </summary>
  private static List<ISparseArray> SortAndPage(Draritix.Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, List<ISparseArray> rows, DatabaseColumnDefinitionCollection fields, QueryObject? queryObject, string? primaryKey)
  {
    // The sort state carries the rows and fields so that `CompareRows` can compare rows by their
    // index.
    var sortState = new RowSortState
    {
      fields = fields,
      owner = owner,
      executionOptions = executionOptions,
      rows = rows
    };

    var rowCount = sortState.rows.Count;
    // A null query means start 0 with no row count, which yields all rows.
    var startIndex = queryObject?.StartIndex ?? 0L;
    var numberOfRows = queryObject?.NumberOfRows ?? 0L;

    // A start at or past the end yields an empty list before any sorting, e.g. start 50 with 40
    // rows.
    if (startIndex >= rowCount)
    {
      return new List<ISparseArray>(0);
    }

    // The exclusive end of the page. For example, 100 rows with start 10 and count 20 give 30,
    // while count 0 gives 100. `Math.Min` keeps the value within the row count before the cast to
    // int.
    var endIndex = numberOfRows > 0L ? (int)Math.Min(rowCount, startIndex + numberOfRows) : rowCount;

    sortState.positions = new List<int>();
    sortState.descending = new List<bool>();

    // Explicit sort expressions take precedence; the primary key is the fallback sort only when
    // there are none.
    if (queryObject?.SortExpressions != null && queryObject.SortExpressions.Count != 0)
    {
      foreach (var sortExpression in queryObject.SortExpressions)
      {
        sortState.AddSortColumn(sortExpression.Field.Name, sortExpression.SortDirection == SortDirection.Descending);
      }
    }
    else
    {
      sortState.AddSortColumn(primaryKey, false);
    }

    // When no sort column was resolved, the page is cut from the rows in their stored order.
    if (sortState.positions.Count == 0)
    {
      return sortState.rows.GetRange((int)startIndex, endIndex - (int)startIndex);
    }

    // Arrays are taken from the lists for use by `CompareRows`.
    sortState.sortPositions = sortState.positions.ToArray();
    sortState.sortDescending = sortState.descending.ToArray();
    sortState.comparer = SqlUtility.ValueComparer;

    int[] order;

    // Uses a partial selection when the page ends within the first eighth of the rows. For
    // example, 1000 rows with end 30 gives 240 < 1000. The 8L makes the product a long, so it
    // cannot overflow int.
    if (endIndex * 8L < rowCount)
    {
      // Only the first rows are needed: keep a sorted selection of them.
      var selection = new List<int>(endIndex + 1);

      for (var rowIndex = 0; rowIndex < rowCount; rowIndex++)
      {
        // A row is considered only while the selection is not yet full or when it sorts before the
        // current last selected row; other rows are skipped without a search.
        if (selection.Count != endIndex || sortState.CompareRows(rowIndex, selection[endIndex - 1]) < 0)
        {
          var low = 0;
          var high = selection.Count;

          // The binary search finds the first selected row that does not compare below the new
          // row, so a new row goes before any equal ones already selected.
          while (low < high)
          {
            var middle = (low + high) >> 1;

            if (sortState.CompareRows(selection[middle], rowIndex) < 0)
            {
              low = middle + 1;
            }
            else
            {
              high = middle;
            }
          }

          selection.Insert(low, rowIndex);

          // The selection never keeps more than `endIndex` rows; the row pushed past the end is
          // dropped.
          if (selection.Count > endIndex)
          {
            selection.RemoveAt(endIndex);
          }
        }
      }

      // `order` holds the sorted first `endIndex` row indices, enough for the page loop below,
      // which starts at `startIndex`.
      order = selection.ToArray();
    }
    else
    {
      order = new int[rowCount];

      for (var rowIndex = 0; rowIndex < rowCount; rowIndex++)
      {
        order[rowIndex] = rowIndex;
      }

      // Sorts row indices rather than the rows themselves; `Array.Sort` does not keep equal rows
      // in their original order.
      Array.Sort(order, new Comparison<int>(sortState.CompareRows));
    }

    // Copies just the page from the sorted order; the input list itself is not reordered.
    var result = new List<ISparseArray>(endIndex - (int)startIndex);

    for (var index = (int)startIndex; index < endIndex; index++)
    {
      result.Add(sortState.rows[order[index]]);
    }

    return result;
  }

  #endregion Sorting and paging

  #region Replica data access

  #region Dummy based tables read from direct developer folders

  /// <summary>
  /// Recomputed from `folderPath` on each access, so a changed attribute is seen at the next scan.
  /// </summary>
  internal IReadOnlyList<string> ReferenceFolders => DummyReplicaSettings.GetReferenceFolders(folderPath);

  /// <summary>
  ///  Composite key of schema and table name.
  /// </summary>
  private static string CreateTableKey(string schemaName, string tableName)
  {
    // For example, schema "sales" and table "orders" give "sales.orders"; the caches are keyed
    // this way.
    return schemaName + "." + tableName;
  }

  private bool IsReferenceTable(ObjectDefinition objectDefinition)
  {
    // A table counts as a reference table only when its catalog is "Reference", ignoring case, and
    // its key was registered in `readPlanCache` by `LoadReferenceTables`.
    return objectDefinition != null
           && string.Equals(objectDefinition.CatalogName, DummyReferenceCatalog, StringComparison.OrdinalIgnoreCase)
           && readPlanCache.ContainsKey(CreateTableKey(objectDefinition.SchemaName, objectDefinition.TableName));
  }

  /// <summary>
  ///  Whether this is a development workstation.
  /// </summary>
  private static bool IsDevelopmentWorkstation(Draritix.Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
  {
    // Always false, so files marked `developmentOnly` are always withheld by
    // `LoadReferenceTables`.
    return false;
  }

  /// <summary>
  ///  Provider attribute with the reference folders scanned for dummy files.
  /// </summary>
  private void AddReferenceFoldersAttribute(Draritix.Basics.GlobalState owner, 
    Basics.ExecutionOptions executionOptions,
    Basics.SqlExecutionStep sqlExecutionStep,
    ProviderAttributes providerAttributes)
  {
    // Registers "dummy-reference-folders" as a directory-list attribute in the connection
    // category, read and written through `GetFolderPath` and `SetFolderPath`.
    providerAttributes.Add(owner, 
      executionOptions, 
      new ProviderAttribute<string>(
        owner,
        executionOptions,
        sqlExecutionStep,
        typeof(DummyProvider),
        "dummy-reference-folders",
        null,
        "{res:fenladex_pae_dummy_reference_folders_desc}",
        null,
        (_, _, _) => null,
        GetFolderPath,
        SetFolderPath,
        false,
        true,
        true,
        false,
        default(ProviderAttributeValueDisplaySecurityLevel),
        null,
        120,
        ProviderAttributeCategories.Connection,
        true,
        false,
        true,
        false,
        false,
        ProviderAttributeValueKind.DirectoryList,
        null,
        false
      )
    );
  }

  /// <summary>
  ///  Scans the reference folders for tables in NDJSON.
  /// </summary>
  private void LoadReferenceTables(Draritix.Basics.GlobalState owner, 
    Basics.ExecutionOptions executionOptions,
    Basics.SqlExecutionStep sqlExecutionStep,
    DataContainerMetadata dataContainerMetadata)
  {
    // Takes one snapshot of the folders so the whole scan uses the same list.
    var referenceFolders = ReferenceFolders;

    // Missing folders are only traced as warnings; the scan continues with the folders that exist.
    foreach (var missingFolder in DummyReplicaSettings.GetMissingFolders(folderPath))
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"The folder '{missingFolder}' of the attribute 'dummy-reference-folders' does not exist and is left out.", "itgendmy091", LoggingLevel.Warning, null, missingFolder);
    }

    // With no folders left, every reference table is dropped from `readPlanCache` and nothing is
    // registered.
    if (referenceFolders.Count == 0)
    {
      readPlanCache.Clear();
      return;
    }

    var developmentAllowed = IsDevelopmentWorkstation(owner, executionOptions);
    // Keys ignore case. A later file with the same schema and table key overwrites an earlier one,
    // so the last file in sorted path order, or the one in a later folder, wins.
    var tables = new Dictionary<string, DummyNdjsonTables.ReplicaTable>(StringComparer.OrdinalIgnoreCase);
    var withheld = 0;

    foreach (var referenceFolder in referenceFolders)
    {
      // Files are enumerated recursively and sorted by path, ignoring case, so which file wins on
      // duplicate keys does not depend on enumeration order.
      foreach (var filePath in Directory.EnumerateFiles(referenceFolder, "*.ndjson", SearchOption.AllDirectories).OrderBy(p => p, StringComparer.OrdinalIgnoreCase))
      {
        // Files whose name starts with an underscore are skipped.
        if (Path.GetFileName(filePath).StartsWith("_", StringComparison.Ordinal))
        {
          continue;
        }

        DummyNdjsonTables.ReplicaTable file;
        Newtonsoft.Json.Linq.JObject? metadata;

        // A header that cannot be read or parsed skips just that file with a warning; cancellation
        // is not caught and ends the scan.
        try
        {
          file = DummyNdjsonTables.LoadHeader(owner, executionOptions, filePath, false);
          metadata = Newtonsoft.Json.Linq.JObject.Parse(file.HeaderLine)["@table"] as Newtonsoft.Json.Linq.JObject;
        }
        catch (Exception exception) when (exception is not OperationCanceledException)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Reference file '{filePath}' left out, since its header cannot be read: {exception.Message}", "itgendmy088", LoggingLevel.Warning, null, filePath);
          continue;
        }

        // A header flagged `developmentOnly` is counted as withheld and skipped unless development
        // is allowed.
        if (((bool?)metadata?["developmentOnly"]).GetValueOrDefault() && !developmentAllowed)
        {
          withheld++;

          continue;
        }

        // Without a schema in the metadata, the folder of the file names the schema.
        var schemaName = metadata?["schema"] == null ? new DirectoryInfo(Path.GetDirectoryName(filePath)!).Name : file.Schema;

        // The file's own table object is reused when the schema matches exactly. Otherwise a copy
        // is built under the folder-derived schema. For example, ".../sales/orders.ndjson" without
        // a schema in its header is keyed "sales.orders".
        tables[CreateTableKey(schemaName, file.Name)] = string.Equals(schemaName, file.Schema, StringComparison.Ordinal)
          ? file
          : new DummyNdjsonTables.ReplicaTable(file.FilePath, file.FileLastWriteTimeUtc, schemaName, file.Name, file.PrimaryKey, file.Description, file.ResultSet, file.HeaderLine, false, false, file.EstimatedNumberOfRows, null);
      }
    }

    // Registration happens in a second pass, after duplicates have been resolved, so each key is
    // registered once.
    foreach (var entry in tables)
    {
      var file = entry.Value;
      var wrapper = new CachedPartition(file);

      // Existing entries are replaced with fresh wrappers, so tables reloaded earlier start over
      // from their header.
      readPlanCache[entry.Key] = wrapper;

      // Only a single-column primary key is registered.
      var primaryKey = file.PrimaryKey != null && file.PrimaryKey.IndexOf(',') < 0 ? file.PrimaryKey : null;

      // Each table is added as a "table" entity in the "Reference" catalog, with static latency
      // and throughput estimates and the file's estimated row count.
      var newEntity = base.AddGenericEntity(
        owner
        , executionOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , DummyReferenceCatalog
        , file.Schema
        , file.Name
        , "table"
        , file.Name
        , null
        , null
        , null
        , false
        , false
        , null
        , STATIC_AVG_LATENCY_MS
        , STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
        , STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
        , STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
        , primaryKey
        , null
        , false
        , true
        , false
        , false
        , false
        , file.Description
        , null
        , null
        , null
        , null
        , false
        , file.EstimatedNumberOfRows
      );

      // Column definitions come from the header's result set, so the entity has fields before any
      // rows are read.
      newEntity.SetFields(owner, executionOptions, file.ResultSet.Fields);

      newEntity.AppliesRowCapAfterExactFilters = true;
    }

    // Tables which are not below the reference folders any more, are left out.
    foreach (var tableName in readPlanCache.Keys.Where(s => !tables.ContainsKey(s)).ToList())
    {
      readPlanCache.TryRemove(tableName, out _);
    }

    // Traces the number of tables registered and folders scanned, and the number of withheld
    // tables.
    DraritixTrace.WriteLine(owner, executionOptions, $"{tables.Count:N0} reference tables registered from {referenceFolders.Count:N0} folders; {withheld:N0} tables of sets which are not in the public domain left out, since this is no Draritix development workstation.", "itgendmy083", withheld == 0 ? LoggingLevel.Info : LoggingLevel.Info);
  }

  /// <summary>
  ///  Resolves a dummy reference table from a provider table definition; reloaded on change, null when not found.
  /// </summary>
  private DummyNdjsonTables.ReplicaTable? GetReplicaTable(Draritix.Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, ObjectDefinition objectDefinition)
  {
    // Null when the catalog is not "Reference" or the table was not registered by the last scan.
    if (!string.Equals(objectDefinition.CatalogName, DummyReferenceCatalog, StringComparison.OrdinalIgnoreCase) || !readPlanCache.TryGetValue(CreateTableKey(objectDefinition.SchemaName, objectDefinition.TableName), out var wrapper))
    {
      return null;
    }

    var cached = wrapper.table;

    // Fast path without locking: rows already read and unchanged on disk are returned directly.
    if (cached.IsLoaded && !IsStale(cached))
    {
      return cached;
    }

    var loadMessage = default(LoadMessage);

    try
    {
      // The per-wrapper lock lets only one thread reload a table; `LoadReplicaTable` checks the
      // file time again inside the lock.
      lock (wrapper.syncRoot)
      {
        return LoadReplicaTable(owner, executionOptions, wrapper, ref loadMessage);
      }
    }
    finally
    {
      // The message is written after the lock is released, and also when loading throws; a default
      // message is presumably written as nothing.
      loadMessage.Write(owner, executionOptions);
    }
  }
  #endregion Dummy based tables read from direct developer folders

  /// <summary>
  ///  Whether a replica table of the provider is addressed.
  /// </summary>
  private bool HasReplicaTable(string? tableName)
  {
    // True for a name in either the read replica tables or the generated tables; null is never a
    // replica table.
    return tableName != null && (replicaTables.ContainsKey(tableName) || generatedTables.ContainsKey(tableName));
  }

  /// <summary>
  ///  Primary key of a replica table.
  /// </summary>
  private string? GetPrimaryKey(string? tableName)
  {
    if (tableName == null)
    {
      return null;
    }

    if (replicaTables.TryGetValue(tableName, out var wrapper))
    {
      return wrapper.table.PrimaryKey;
    }

    // Generated tables take their key from the view definition; unknown names give null.
    return !generatedTables.TryGetValue(tableName, out var viewDefinition) ? null : viewDefinition.PrimaryKey;
  }

  /// <summary>
  ///  Direct access to a replica table as read last; null for other tables.
  /// </summary>
  private DummyNdjsonTables.ReplicaTable? FindReplicaTable(string? tableName)
  {
    // Returns the table as last read, without any staleness check or reload, unlike
    // `GetReplicaTableByName`.
    return tableName != null && replicaTables.TryGetValue(tableName, out var wrapper) ? wrapper.table : null;
  }

  /// <summary>
  ///  Context for replica access.
  /// </summary>
  private DummyReplicaContext CreateReplicaContext(Draritix.Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, bool skipTranslation = false)
  {
    // The context receives a reloading lookup, a non-reloading lookup and a live view of the
    // replica table names, so handlers can choose whether to check files on disk.
    return new DummyReplicaContext(
      owner
      , executionOptions
      , tableName =>
      {
        return GetReplicaTableByName(owner, executionOptions, tableName);
      }
      , FindReplicaTable
      , () => replicaTables.Keys)
    {
      UserLogOnCode = GetUserLogOnCode(owner, executionOptions)
      ,
      
      DataFolders = EffectiveDataFolders
      ,
      
      SkipTranslation = skipTranslation
    };
  }

  /// <summary>
  ///  Reads rows of a replica table by name; reloaded on change, null when not found.
  /// </summary>
  private DummyNdjsonTables.ReplicaTable? GetReplicaTableByName(Draritix.Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, string tableName)
  {
    // Same cache, lock and message pattern as `GetReplicaTable`, but keyed by the plain name in
    // `replicaTables`.
    if (tableName == null || !replicaTables.TryGetValue(tableName, out var wrapper))
    {
      return null;
    }

    var cached = wrapper.table;

    // Rows that are read and unchanged on disk are returned without taking the lock.
    if (cached.IsLoaded && !IsStale(cached))
    {
      return cached;
    }

    var loadMessage = default(LoadMessage);

    try
    {
      // Serialises reloads of this one table; other tables load in parallel.
      lock (wrapper.syncRoot)
      {
        return LoadReplicaTable(owner, executionOptions, wrapper, ref loadMessage);
      }
    }
    finally
    {
      loadMessage.Write(owner, executionOptions);
    }
  }

  /// <summary>
  ///  Whether the file changed since it was read.
  /// </summary>
  private static bool IsStale(DummyNdjsonTables.ReplicaTable table)
  {
    try
    {
      // Any difference in last write time counts as stale, including a file time that moved
      // backwards.
      return DummyNdjsonTables.GetFileLastWriteTimeUtc(table.FilePath) != table.FileLastWriteTimeUtc;
    }
    catch (Exception)
    {
      // Unreadable right now, the rows read before remain usable.
      return false;
    }
  }

  /// <summary>
  ///  Reads a table again after a change; a broken file keeps the previous rows, and a refused file is remembered until it changes.
  /// </summary>
  private DummyNdjsonTables.ReplicaTable LoadReplicaTable(Draritix.Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, CachedPartition wrapper, ref LoadMessage loadMessage)
  {
    var cached = wrapper.table;

    DateTime fileLastWriteTimeUtc;

    try
    {
      // A failure reading the file time keeps the rows already read; a table never loaded lets the
      // error propagate.
      fileLastWriteTimeUtc = DummyNdjsonTables.GetFileLastWriteTimeUtc(cached.FilePath);
    }
    catch (Exception)
    {
      // Unreadable meanwhile; the rows read before stay in use.
      if (cached.IsLoaded)
      {
        return cached;
      }

      throw;
    }

    // Another thread may have reloaded the table while this one waited on the lock, so the file
    // time is checked again here.
    if (cached.IsLoaded && fileLastWriteTimeUtc == cached.FileLastWriteTimeUtc)
    {
      return cached;
    }

    // The same refused file is only read again after it changes.
    if (!cached.IsLoaded && wrapper.sourcePath != null && wrapper.loadedAt == fileLastWriteTimeUtc)
    {
      throw DummyNdjsonTables.CreateValidationException(owner, executionOptions, wrapper.sourcePath);
    }

    DummyNdjsonTables.ReplicaTable loaded;

    try
    {
      // The whole file is read, and tables are writable when `AllTablesWritable` is set.
      loaded = DummyNdjsonTables.LoadShared(owner, executionOptions, cached.FilePath, AllTablesWritable);

      // The column count must stay the same. The exception is caught below, so a loaded table
      // keeps its previous rows and a table never loaded fails.
      if (loaded.ResultSet.Fields.Count != cached.ResultSet.Fields.Count)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgendmy073", "The columns of a replica table cannot change while the driver runs.");
      }

      // The new rows are installed and any remembered failure is cleared.
      wrapper.table = loaded;
      wrapper.sourcePath = null;

      loadMessage = new LoadMessage
      {
        Text = cached.IsLoaded
          ? $"Replica table '{cached.Name}' read again from '{cached.FilePath}': {loaded.ResultSet.Data.Count:N0} rows."
          : $"Replica table '{cached.Name}' read from '{cached.FilePath}': {loaded.ResultSet.Data.Count:N0} rows.",
        Category = "itgendmy044",
        Level = cached.IsLoaded ? LoggingLevel.Info : LoggingLevel.Info
      };

      return loaded;
    }
    catch (Exception exception)
    {
      // A table that was never loaded has no rows to fall back on, so the failure propagates to
      // the caller.
      if (!cached.IsLoaded)
      {
        // A missing file or folder becomes a validation exception, remembered with its file time
        // so later calls fail fast.
        if (exception is FileNotFoundException or DirectoryNotFoundException)
        {
          var failure = new ValidationException(owner, executionOptions, "itgendmy089", $"The file '{cached.FilePath}' of replica table '{cached.Name}' no longer exists.");

          wrapper.sourcePath = failure.Message;
          wrapper.loadedAt = fileLastWriteTimeUtc;

          throw failure;
        }

        // Validation failures are remembered the same way; other exceptions propagate without
        // being remembered and are retried on the next call.
        if (exception is ValidationException)
        {
          wrapper.sourcePath = exception.Message;
          wrapper.loadedAt = fileLastWriteTimeUtc;
        }

        throw;
      }

      // For a table already loaded, the failure is only traced as a warning and the previous rows
      // stay in use.
      loadMessage = new LoadMessage
      {
        Text = $"Replica table '{cached.Name}' not read again from '{cached.FilePath}', the previous rows stay in use: {exception.Message}",
        Category = "itgendmy045",
        Level = LoggingLevel.Warning
      };

      // The old rows are stamped with the new file time, so `IsStale` returns false and the broken
      // file is not read again until it changes.
      var stale = cached.WithLastWriteTimeUtc(fileLastWriteTimeUtc);

      wrapper.table = stale;

      return stale;
    }
  }

  /// <summary>
  ///  Executes a generated replica table.
  /// </summary>
  private ResultSet? ExecuteGeneratedTable(Draritix.Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, string tableName)
  {
    // Null for a null name or one that is not a generated table.
    if (tableName == null || !generatedTables.TryGetValue(tableName, out var viewDefinition))
    {
      return null;
    }

    // The handler builds the rows anew on each call, from a context that does apply translation.
    var resultSet = viewDefinition.Handler(CreateReplicaContext(owner, executionOptions, false));

    foreach (var generatedRow in resultSet.Data)
    {
      // `Borrow` is called on every row before the result set is returned.
      generatedRow.Borrow();
    }

    return resultSet;
  }

  /// <summary>
  ///  Executes a table; replica actions are handled by this provider.
  /// </summary>
  public override System.ValueTuple<ActionResultStatus, ResultSet> ExecuteTable(
    Draritix.Basics.GlobalState owner, 
    Basics.ExecutionOptions executionOptions,
    Basics.SqlExecutionStep sqlExecutionStep, 
    string action,
    ParameterList? parameters,
    string? fullQualifiedNameOverrule = null
  )
  {
    // Registered replica actions are handled here only while replica access is enabled; every
    // other action goes to the base provider.
    if (DummyReplicaRegistry.ActionHandlers.TryGetValue(action, out var actionHandler) && IsReplicaEnabled)
    {
      // Called first with its result discarded, so whatever it prepares is in place before the
      // handler runs.
      GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

      // The status is always `Successful`; exceptions from the handler propagate to the caller.
      return new System.ValueTuple<ActionResultStatus, ResultSet>(ActionResultStatus.Successful, actionHandler(CreateReplicaContext(owner, executionOptions, false), parameters));
    }

    return base.ExecuteTable(owner, executionOptions, sqlExecutionStep, action, parameters, fullQualifiedNameOverrule);
  }

  #endregion Replica data access
}
