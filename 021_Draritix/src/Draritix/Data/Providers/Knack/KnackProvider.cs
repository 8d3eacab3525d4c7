/*
 * Registers a Knack application's data as SQL-style entities in dataContainerMetadata. It first
 * loads the application's objects by key and collects all their fields into one lookup keyed by
 * field key. It then registers a table per object (plus an "Expanded" variant when the object has
 * file or image fields), a view or table function per scene view, and a fixed DataDictionary
 * schema that maps the application's configuration JSON, once for the configured application and
 * once parametrised by id. Object and scene registration share per-schema name sets so that names
 * are built against what is already taken. The object-key-to-table-name map filled while
 * registering objects is read at the end to name the count columns, and AddODataMetadata runs only
 * after every entity is registered.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.Knack.Applications;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Knack;

/// <summary>
/// Data provider for Knack.
/// </summary>
public partial class KnackProvider : JsonProviderFromHttpBase, IFileManagementProvider
{
  private const string CATALOG_APPLICATIONS = "Knack";

  /// <summary>
  /// Schema name under which every DataDictionary entity below is registered, for both the
  /// fixed-application target and the ById target.
  /// </summary>
  private const string SCHEMA_CONFIGURATION = "DataDictionary";

  /// <summary>
  /// Column name of the record id. Object entities use it as their primary key, and both object and
  /// view entities add it as their first column, mapped to the JSON property "id" of each record.
  /// Each per-entity columnNameSeen set is seeded with it before the Knack fields are added.
  /// </summary>
  private const string COLUMN_RECORD_ID = "record_id";

  private Dictionary<string, Applications.Object> _objectMetadataById;

  private string _viewKey;
  private string _objectKey;

  // Knack application to read.
  private Application _application;

  private string _sceneKey;

  #region ((IFileManagementProvider implementation))

  private const string HTTP_RESPONSE_HEADER_APPLICATION_ID = "X-Knack-Application-Id";
  private const string HTTP_RESPONSE_HEADER_API = "X-Knack-REST-API-Key";
  private const string HTTP_RESPONSE_HEADER_HTTPLIMITlimit = "X-PlanLimit-Limit";
  private const string HTTP_RESPONSE_HEADER_HTTPLIMITremaining = "X-PlanLimit-Remaining";
  private const string HTTP_RESPONSE_HEADER_HTTPLIMITreset = "X-PlanLimit-Reset";
  private const string HTTP_RESPONSE_HEADER_REQUEST_ID = "X-Request-ID";

  private FileManagementTree knackFileManagementTree;

  #endregion ((IFileManagementProvider implementation))

  #region ((OData metadata))

  /// <summary>
  /// Fills dataContainerMetadata in four ordered stages: base registration, one table per Knack
  /// object, one view per scene view, and the DataDictionary schema. The order matters because
  /// objectNameById is filled during the object stage and read by RegisterCounts at the very end.
  /// Missing object names, scene names, view names, views lists, referenced objects or referenced
  /// fields throw DraritixSystemException with a distinct code. An unknown view type is only traced
  /// and still registered as read-only.
  /// </summary>
  protected override void RegisterDataContainerMetadata(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IConnection connection,
    DataContainerMetadata dataContainerMetadata)
  {
    // The base registration runs before any Knack entity is added, so the entities below are
    // appended after whatever the base class registers.
    base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

    // These merged settings request a permanent cache and carry IsPublicDataSource. They are
    // passed only to the field-based AddColumn overload used for object and view columns, not to
    // the fixed-path columns of the DataDictionary entities.
    var cacheSettings =
      GetMetadataCacheSettings(owner, executionOptions)
        .CloneAndMerge(owner, executionOptions, CacheType.Permanent, IsPublicDataSource);

    // Read once and reused as the catalog of every entity this method registers: object tables,
    // scene views, multi-choice sub-entities and dictionary tables.
    var mainCatalog = MainCatalog;
    // Case-insensitive set of schema names already in use. "Objects" is added before any scene
    // schema name is normalized against this set, so scene names are built with the object schema
    // already taken.
    var schemaSeen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
    // Maps a schema name to the case-insensitive set of table names already used in that schema.
    // The dictionary keys themselves use the default comparer, so lookups by schema name are
    // case-sensitive. Scenes that end up with the same schema name find and reuse one set here.
    var schemaAndNameSeen = new Dictionary<string, HashSet<string>>();
    // Objects keyed by object key. It drives the object loop below and resolves view.Source.Object
    // in the scene loop.
    var objectMetadata = LoadObjectsByKey(owner, executionOptions);
    // Every field of every object, keyed by field key. Objects with null Fields contribute
    // nothing, and fields with an empty key are filtered out before the dictionary is built. The
    // scene loop looks fields up here without regard to which object owns them.
    var fieldById = objectMetadata
        .Values
        .SelectMany(i => i.Fields ?? Enumerable.Empty<Applications.Field>())
        .Where(i => !string.IsNullOrEmpty(i.Key))
        .ToDictionarySafe(
          owner,
          executionOptions,
          i => i.Key
            ?? throw new DraritixSystemException(owner, executionOptions, "itgenknk057", "Missing key of field."),
          i => i);

    // Object key to registered table name. It is filled in the object loop and read only by
    // RegisterCounts, which runs at the end of each DataDictionary target. The object stage must
    // therefore complete before the dictionary stage.
    var objectNameById = new Dictionary<string, string>();

    #region Objects
    {
      // Claims "Objects" in schemaSeen before the scene loop normalizes scene names against this
      // set.
      schemaSeen.Add("Objects");

      // One name set for the whole "Objects" schema. BuildObjectName and AddObjectRecordEntity
      // both receive it, so object tables, their Expanded variants and the multi-choice
      // sub-entities are all named against the same set.
      var tableNameCaseSeen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

      // Storing the set under its schema name means any later TryGetValue for "Objects" in
      // schemaAndNameSeen returns this same instance instead of creating a new one.
      schemaAndNameSeen.AddSafe(owner, executionOptions, "Objects", tableNameCaseSeen);

      // Knack field types whose presence makes an object get an additional "Expanded" table.
      var typesWithBinaryData = new[] { "file", "image" };

      foreach (var @object in objectMetadata.Values)
      {
        // A Knack object without a name cannot produce a table name, so registration stops with
        // itgenknk040. The object key is passed along to identify the culprit.
        if (string.IsNullOrEmpty(@object.Name))
        {
          throw new DraritixSystemException(
            owner, executionOptions,
            "itgenknk040", "Name missing.",
            null, null, @object.Key);
        }

        // True when at least one field has type "file" or "image". An object whose Fields is null
        // gets false and takes the single-pass branch.
        var mustExpandArtificialOption = @object.Fields != null && @object.Fields.Any(i => typesWithBinaryData.Contains(i.Type));

        // Lists the passes to run for this object. For an object with an image field there are
        // two: first suffix "Expanded" with expansion on, then no suffix with expansion off. For
        // an object with only text fields there is a single pass with no suffix and expansion off.
        var artificialExpandOptions =
          mustExpandArtificialOption
            ? new[] {
              (Suffix: "Expanded", MustExpandArtificialOption: true),
              (Suffix: (string?)null, MustExpandArtificialOption: false)
            }
            : new[] {
              (Suffix: (string?)null, MustExpandArtificialOption: false)
            };

        // Each pass registers a complete entity with its own name, record_id column and field
        // columns. A binary-data object therefore yields two tables over the same records.
        foreach ((var suffix, var mustExpandArtificialOption2) in artificialExpandOptions)
        {
          // The suffix is null in the plain pass. Because the shared tableNameCaseSeen is passed
          // in, the name for the second pass is built with the first pass's name already recorded.
          var newTableName = BuildObjectName(owner, executionOptions, tableNameCaseSeen, @object.Name, suffix);
          var objectKey = @object.Key;

          // Only a pass with both a key and a non-empty name is recorded. For a binary-data object
          // the Expanded pass runs first, so its name is the first one offered to AddOrKeep for
          // that key.
          if (!string.IsNullOrEmpty(objectKey) && !string.IsNullOrEmpty(newTableName))
          {
            objectNameById.AddOrKeep(owner, executionOptions, objectKey, newTableName);
          }

          // The plural inflection becomes the entity label. It stays null when the object has no
          // Inflections.
          var plural = @object.Inflections?.Plural;

          // Both passes of an object use the same records endpoint. For example, object key k1
          // gives "/objects/k1/records".
          var endpointUrl = $"/objects/{objectKey}/records";

          // Registers the object entity in schema "Objects" with type "table", the plural as label
          // and the endpoint as url, which is also passed again further down. record_id is the
          // primary key and rows come from "records[*]". The four consecutive true values sit in
          // the positions that the scene-view call fills from isSummary, isCreatable, isUpdatable
          // and isDeletable, and the object key is the final argument.
          var dataObject =
            AddODataEntity(
              owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
              mainCatalog, "Objects", newTableName, "table",
              plural, endpointUrl,
              null, null,
              false, COLUMN_RECORD_ID,
              ODataFieldSelectionMethod.NotRequired, null,
              GenericProvider.STATIC_AVG_LATENCY_MS,
              GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
              GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
              GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
              "records[*]",
              null,
              endpointUrl,
              null,
              null,
              true,
              true,
              true,
              true,
              null, null, null, null, null,
              true, true, true,
              null,
              objectKey);

          // Counts the Knack fields added for this pass. It decides whether the placeholder DUMMY
          // column is needed.
          var encounteredColumnCount = 0;

          // When Fields is null or empty, not even record_id is added. The entity then gets only
          // the DUMMY column below.
          if (@object.Fields != null && @object.Fields.Count > 0)
          {
            // Per-entity, case-insensitive set of column names, sized to the field count. It is
            // separate for each pass, so the Expanded and plain tables check their column names
            // independently.
            var columnNameSeen = new HashSet<string>(@object.Fields.Count, StringComparer.OrdinalIgnoreCase);

            // record_id comes first as a string column read from each record's "id". It is added
            // before any Knack field so the primary key column always exists once the object has
            // fields.
            AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, COLUMN_RECORD_ID, "string", false, null, "id", null, null, null, null, null, null, null);

            // Seeding the set means a Knack field whose column name would equal record_id, in any
            // letter case, is checked against the id column already present.
            columnNameSeen.Add(COLUMN_RECORD_ID);

            foreach (var field in @object.Fields)
            {
              // The field-based overload receives the cache settings, the shared column-name set
              // and the expansion flag of the current pass. Object columns have no view header,
              // hence the final null.
              AddColumn(
                owner,
                executionOptions,
                sqlExecutionStep,
                cacheSettings,
                dataObject,
                field,
                columnNameSeen,
                mustExpandArtificialOption2,
                null
              );

              // Incremented for every field regardless of its type, so an object with at least one
              // field never gets the DUMMY column.
              encounteredColumnCount++;

              // The multi-choice sub-entity is created only in the non-expanded pass. A
              // binary-data object therefore still registers it once, not once per pass.
              if (!mustExpandArtificialOption2 && field.Type == "multiple_choice")
              {
                if (field.Format?.Type == "multi")
                {
                  // A multiple_choice field with format type "multi" gets an additional entity in
                  // the "Objects" schema, named against the same tableNameCaseSeen set as the
                  // object tables.
                  AddObjectRecordEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog, "Objects", tableNameCaseSeen, @object, field);
                }
              }
            }
          }

          // True only when the object had no fields. In that case neither record_id nor any field
          // column was added.
          if (encounteredColumnCount == 0)
          {
            // Adds a non-key string column whose value function ignores its ten arguments and
            // always returns "X". This guarantees the entity still has at least one column when
            // Knack reports no fields.
            AddColumn(
              owner,
              executionOptions,
              sqlExecutionStep,
              dataObject,
              "DUMMY",
              "string",
              false,
              (_, _, _, _, _, _, _, _, _, _) => "X",
              null,
              null,
              "Default column added since the specification specifies that no data is returned.",
              null, null, null, null, null
            );
          }
        }
      }
    }

    #endregion

    #region Scenes

    // Every scene becomes a schema and each of its views a table. Scenes are processed after
    // objects, so object names and the "Objects" schema are already taken.
    foreach (var scene in GetScenes(owner, executionOptions))
    {
      // Name may occur multiple times.

      var schemaName =
        scene.Name != "*"
          ? DataUtility.NormalizeObjectName(owner, executionOptions, scene.Name, schemaSeen, "c")
          : "Default";

      // Normalization may yield an empty name, and a schema needs a name, so registration stops
      // with itgenknk041.
      if(string.IsNullOrEmpty(schemaName))
      {
        throw new DraritixSystemException(
          owner, executionOptions,
          "itgenknk041", $"Schema name missing for scene '{scene.Name}'.",
          null, null, scene.Name);
      }

      // A scene without a views list aborts registration with itgenknk042, unlike views without
      // columns, which only get the DUMMY column.
      if (scene.Views == null)
      {
        throw new DraritixSystemException(
          owner, executionOptions,
          "itgenknk042", $"Views missing for scene '{scene.Name}'.",
          null, null, scene.Name);

      }

      // Several scenes can end up with the same schema name; for example, every scene named "*"
      // maps to "Default" without normalization. Reusing the stored set keeps table names in that
      // schema from colliding across those scenes.
      if(!schemaAndNameSeen.TryGetValue(schemaName, out var tableNameCaseSeen))
      {
        tableNameCaseSeen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        // The new set is stored so the next scene with the same schema name reuses it through the
        // TryGetValue above.
        schemaAndNameSeen.AddSafe(owner, executionOptions, schemaName, tableNameCaseSeen);
      }

      foreach (var view in scene.Views)
      {
        // A view name is needed to build the table name, so registration stops with itgenknk043.
        // The message embeds the name, which is empty here.
        if(string.IsNullOrEmpty(view.Name))
        {
          throw new DraritixSystemException(
            owner, executionOptions,
            "itgenknk043", $"View name missing for view '{view.Name}' in scene '{scene.Name}'.",
            null, null, null);
        }

        // The table name is normalized against the schema's shared set, so two views with the same
        // name in one schema get names built with the earlier one already taken.
        var newName = DataUtility.NormalizeObjectName(owner, executionOptions, view.Name, tableNameCaseSeen, "c");

        // The view key goes into the endpoint path, while the label, not the name, becomes the
        // entity label.
        var viewKey = view.Key;
        var viewName = view.Label;

        // Rows are read through the scene and view keys. For example, scene key s1 and view key v2
        // give "/pages/s1/views/v2/records". The details branch appends "/{id}".
        var endpointUrl = $"/pages/{scene.Key}/views/{viewKey}/records";

        // Default JSON path to the row array. Only the details branch clears it, together with
        // switching the entity to a table function.
        var jsonTableName = "records[*]";
        TableFunctionParameterList? sqlTableFunctionParameters = null;

        // Every branch of the switch below assigns all four flags, so the compiler's
        // definite-assignment check passes without initial values.
        bool isSummary, isCreatable, isUpdatable, isDeletable;

        // The action is checked before the type. A view whose action is "update" takes the update
        // branch whatever its type, and the type switch runs only for other actions.
        switch(view.Action)
        {
          // "create" and "insert" share one branch and mark the view as creatable only, not
          // readable.
          case "create":
          case "insert":

            isSummary = false;
            isCreatable = true;
            isUpdatable = false;
            isDeletable = false;
            break;

          // An update view is marked updatable only, not readable.
          case "update":
            isSummary = false;
            isCreatable = false;
            isUpdatable = true;
            isDeletable = false;
            break;

          default:
            // Reached for every action other than create, insert and update, including a missing
            // action. The view's type then decides.
            switch (view.Type)
            {
              // A details view reads a single record by id, so besides being readable it changes
              // name, endpoint, row path and parameters.
              case "details":

                isSummary = true;
                isCreatable = false;
                isUpdatable = false;
                isDeletable = false;
                // The suffix is appended after normalization. For example, a normalized name
                // "Customer" becomes "CustomerById", and this suffixed name is not run through
                // NormalizeObjectName.
                newName += "ById";
                // The literal "{id}" placeholder in the url pairs with the "id" parameter defined
                // just below.
                endpointUrl += "/{id}";
                // No "records[*]" row path is given for the single-record endpoint.
                jsonTableName = null;
                // One string parameter named "id". Its presence switches sqlDataType from "view"
                // to "tablefunction".
                sqlTableFunctionParameters = new TableFunctionParameterList(1)
                {
                  new TableFunctionParameter(
                    owner, executionOptions,
                    "id", "string", "varchar2", true
                  )
                };
                break;

              // A report view gets all four flags false, so it falls into the exclusion branch
              // below.
              case "report":
                isSummary = false;
                isCreatable = false;
                isUpdatable = false;
                isDeletable = false;
                break;

              // These view types are exposed as read-only views of their records.
              case "search":
              case "calendar":
              case "list":
              case "menu":
              case "login":
              case "table":
              case "map":
              case "rich_text":
                isSummary = true;
                isCreatable = false;
                isUpdatable = false;
                isDeletable = false;
                break;

              // An unrecognised type is still registered as a read-only view. It only writes trace
              // message itgenknk052 instead of throwing, so new Knack view types do not stop
              // metadata loading.
              default:

                isSummary = true;
                isCreatable = false;
                isUpdatable = false;
                isDeletable = false;

                DraritixTrace.WriteLine(owner, executionOptions, $"The Knack view type '{view.Type}' is not supported.", "itgenknk052");
                break;
            }

            break;
        }

        // Trigger a table function when a parameter is required.
        var sqlDataType = sqlTableFunctionParameters != null ? "tablefunction" : "view";

        // Temporary disabled: write support.
        isCreatable = false;
        // Because the write flags are always cleared here, create, insert and update views end up
        // with all four flags false.
        isUpdatable = false;
        isDeletable = false;

        // With the write flags cleared, this test reduces to !isSummary. Create, insert, update
        // and report views are logged at debug level and skipped, and every other type is
        // registered read-only.
        if (!isSummary && !isCreatable && !isUpdatable && !isDeletable)
        {
          // The fully qualified name is built only so the debug trace can name the skipped table.
          var fullQualifiedTableNameNew = new ObjectSpecification(mainCatalog, schemaName, newName).GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

          DraritixTrace.WriteLine(owner, executionOptions, $"Excluding table '{fullQualifiedTableNameNew}' since no select, insert, update or delete is supported.", "itgenknk027", LoggingLevel.Debug);
        }
        else
        {
          // Registers the view entity under the scene schema with the view label and endpoint.
          // Unlike object entities it passes null as primary key and as the final argument.
          // jsonTableName and the parameter list come from the switch, and the four flags take the
          // values computed above.
          var dataObject =
          AddODataEntity(
            owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
            mainCatalog, schemaName, newName, sqlDataType,
            viewName, endpointUrl,
            null, null,
            false, null,
            ODataFieldSelectionMethod.NotRequired, null,
            GenericProvider.STATIC_AVG_LATENCY_MS,
            GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
            GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
            GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
            jsonTableName,
            sqlTableFunctionParameters,
            null,
            null,
            null,
            isSummary,
            isCreatable,
            isUpdatable,
            isDeletable,
            null, null, null, null, null,
            true, true, true,
            null,
            null);

          // Counts only columns of type "field". A view whose columns are all of other types gets
          // DUMMY even though record_id was added.
          var encounteredColumnCount = 0;

          // A null or empty column list skips record_id as well, so such a view gets the DUMMY
          // column only.
          if (view.Columns != null && view.Columns.Count > 0)
          {
            // Per-view, case-insensitive column-name set, sized to the number of view columns.
            var columnNameSeen = new HashSet<string>(view.Columns.Count, StringComparer.OrdinalIgnoreCase);

            // record_id is added first, read from each record's "id", exactly as for object
            // entities. View entities, however, do not declare it as their primary key.
            AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, COLUMN_RECORD_ID, "string", false, null, "id", null, null, null, null, null, null, null);

            // Seeding the set means a view field whose column name would equal record_id is
            // checked against the id column already present.
            columnNameSeen.Add(COLUMN_RECORD_ID);

            // Set only when the view names a source object. It acts purely as a gate for swapping
            // in detailed field metadata below.
            Applications.Object? sourceObject;

            if (!string.IsNullOrEmpty(view.Source?.Object))
            {
              // A source object that is not among the loaded objects aborts registration with
              // itgenknk049.
              if (!objectMetadata.TryGetValue(view.Source.Object, out sourceObject))
              {
                throw new DraritixSystemException(
                  owner, executionOptions,
                  "itgenknk049", $"Referenced object '{view.Source.Object}' can not be found for view '{view.Name}'.",
                  null, null, view.Source.Object);

              }
            }
            else
            {
              // Without a source object the fields are used exactly as the view supplies them,
              // with no lookup in fieldById.
              sourceObject = null;
            }

            // Columns of any type other than "field", or without a Field, are skipped entirely and
            // are not counted.
            foreach (var viewColumn in view.Columns)
            {
              // Only data columns become SQL columns. The field may later be replaced by its
              // object-level definition.
              if (viewColumn.Type == "field" && viewColumn.Field != null)
              {
                var field = viewColumn.Field;

                // Swap in the object field; contains more details.
                if (sourceObject?.Fields != null && !string.IsNullOrEmpty(field.Key))
                {
                  // The lookup goes to the global fieldById, not to sourceObject's own fields. A
                  // key defined on any object resolves, and the source object only has to have
                  // non-null Fields for the swap to happen.
                  if (!fieldById.TryGetValue(field.Key, out var detailedField))
                  {
                    // A key absent from fieldById may be a compound key. Everything before the
                    // first colon is tried as the parent field key.
                    var colonPos = field.Key.IndexOf(":", StringComparison.OrdinalIgnoreCase);

                    // A colon at position 0 leaves an empty prefix, so it is handled like a key
                    // without a colon and fails with itgenknk050.
                    if (colonPos > 0)
                    {
                      // For example, view field key "f:part" yields parent key "f", and the
                      // parent's object-level definition is used for the column.
                      var parentFieldkey = field.Key.Substring(0, colonPos);

                      if (!fieldById.TryGetValue(parentFieldkey, out detailedField))
                      {
                        // The compound key's parent is also unknown, so registration stops with
                        // itgenknk051.
                        throw new DraritixSystemException(
                          owner, executionOptions,
                          "itgenknk051", $"Referenced field '{field.Key}' can not be found for view '{view.Name}'.",
                          null, null, field.Key);
                      }
                    }
                    else
                    {
                      // A plain key that does not resolve and has no usable colon aborts
                      // registration with itgenknk050.
                      throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgenknk050", $"Referenced field '{field.Key}' can not be found for view '{view.Name}'.",
                        null, null, field.Key);
                    }
                  }

                  // From here on, type, format and other metadata come from the object-level
                  // definition, while the column header still comes from the view column.
                  field = detailedField;
                }

                // View columns always pass false for expansion, so views never take the expanded
                // handling used by the Expanded object tables. The view column header is passed as
                // the final argument.
                AddColumn(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  cacheSettings,
                  dataObject,
                  field,
                  columnNameSeen,
                  false,
                  viewColumn.Header
                );

                // The type is tested on the swapped-in field when a swap happened, so the
                // object-level format decides whether a sub-entity is needed.
                if (field.Type == "multiple_choice")
                {
                  if (field.Format?.Type == "multi")
                  {
                    // Adds the multi-choice sub-entity in the scene's schema, named against that
                    // schema's shared set. It receives both the scene and the view.
                    AddViewRecordEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog, schemaName, tableNameCaseSeen, scene, view, field);
                  }
                }

                // Counted after AddColumn and any sub-entity, once per field column.
                encounteredColumnCount++;
              }
            }
          }

          // True when the view had no columns at all or none of type "field".
          if (encounteredColumnCount == 0)
          {
            // Adds the same constant "X" placeholder column as for fieldless objects, so every
            // registered view has at least one column even without field columns.
            AddColumn(
              owner,
              executionOptions,
              sqlExecutionStep,
              dataObject,
              "DUMMY",
              "string",
              false,
              (_, _, _, _, _, _, _, _, _, _) => "X",
              null,
              null,
              "Default column added since the specification specifies that no data is returned.",
              null, null, null, null, null
            );
          }
        }
      }
    }

    #endregion

    #region Data Dictionary

    {
      // All dictionary entities use this fixed schema rather than a normalized name.
      var schemaName = SCHEMA_CONFIGURATION;

      // Marks the dictionary schema as taken in schemaSeen.
      schemaSeen.Add(schemaName);

      {

        #region Common table function parameters

        // One parameter list instance is shared by every ByApplicationId entity through the second
        // tuple.
        var idTableFunctionParameters =
            new TableFunctionParameterList(1)
            {
              new TableFunctionParameter(owner, executionOptions, "id", "string", "varchar2", true)
            };

        // Two targets with identical shapes. The first reads the configured application at
        // "/applications/" + ApplicationId as plain tables; for example, ApplicationId a1 gives
        // "/applications/a1". The second reads "/applications/{id}" as table functions with the id
        // parameter. The res: strings are labels passed through as they are.
        var targets = new[] {
          (ApplicationsTableName: "Applications", ApplicationsLabelPlural: "{res:fenladex_knack_applications}", ObjectsTableName: "Objects", ObjectsLabelPlural: "{res:fenladex_knack_objects}", ObjectFieldsTableName: "ObjectFields", ObjectFieldsLabelPlural: "{res:fenladex_knack_object_fields}", ObjectRulesTableName: "ObjectRules", ObjectRulesLabelPlural: "{res:fenladex_knack_object_rules}", ObjectRuleValuesTableName: "ObjectRuleValues", ObjectRuleValuesLabelPlural: "{res:fenladex_knack_object_rule_values}", ObjectRuleCriteriaTableName: "ObjectRuleCriteria", ObjectRuleCriteriaLabelPlural: "{res:fenladex_knack_object_rule_criteria}", ObjectFieldValidationsTableName: "ObjectFieldValidations", ObjectFieldValidationsLabelPlural: "{res:fenladex_knack_field_validations}", ObjectInboundConnectionsTableName: "ObjectInboundConnections", ObjectInboundConnectionsLabelPlural: "{res:fenladex_knack_object_inbound_connections}", ObjectOutboundConnectionsTableName: "ObjectOutboundConnections", ObjectOutboundConnectionsLabelPlural: "{res:fenladex_knack_object_outbound_connections}", ScenesTableName: "Scenes", ScenesLabelPlural: "{res:fenladex_knack_scenes}", SceneViewsTableName: "SceneViews", SceneViewsLabelPlural: "{res:fenladex_knack_scene_views}", Url: "/applications/" + ApplicationId, TableFunctionParameters: (TableFunctionParameterList)null),
          (ApplicationsTableName: "ApplicationById", ApplicationsLabelPlural: "{res:fenladex_knack_application_by_id}", ObjectsTableName: "ObjectsByApplicationId", ObjectsLabelPlural: "{res:fenladex_knack_objects_by_application_id}", ObjectFieldsTableName: "ObjectFieldsByApplicationId", ObjectFieldsLabelPlural: "{res:fenladex_knack_object_fields_by_application_id}", ObjectRulesTableName: "ObjectRulesByApplicationId", ObjectRulesLabelPlural: "{res:fenladex_knack_object_rules_by_application_id}", ObjectRuleValuesTableName: "ObjectRuleValuesByApplicationId", ObjectRuleValuesLabelPlural: "{res:fenladex_knack_object_rule_values_by_application_id}", ObjectRuleCriteriaTableName: "ObjectRuleCriteriaByApplicationId", ObjectRuleCriteriaLabelPlural: "{res:fenladex_knack_object_rule_criteria_by_application_id}", ObjectFieldValidationsTableName: "ObjectFieldValidationsByApplicationId", ObjectFieldValidationsLabelPlural: "{res:fenladex_knack_field_validations_by_application_id}", ObjectInboundConnectionsTableName: "ObjectInboundConnectionsByApplicationId", ObjectInboundConnectionsLabelPlural: "{res:fenladex_knack_object_inbound_connections_by_application_id}", ObjectOutboundConnectionsTableName: "ObjectOutboundConnectionsByApplicationId", ObjectOutboundConnectionsLabelPlural: "{res:fenladex_knack_object_outbound_connections_by_application_id}", ScenesTableName: "ScenesByApplicationId", ScenesLabelPlural: "{res:fenladex_knack_scenes_by_application_id}", SceneViewsTableName: "SceneViewsByApplicationId", SceneViewsLabelPlural: "{res:fenladex_knack_scene_views_by_application_id}", Url: "/applications/{id}", TableFunctionParameters: idTableFunctionParameters)
        };

        #endregion

        // Deconstructs the 24 tuple elements: eleven name/label pairs, then url and parameters.
        // Adding a dictionary table means extending both tuples and this list in the same order.
        foreach ((var applicationsTableName, var applicationsLabelPlural, var objectsTableName, var objectsLabelPlural, var objectFieldsTableName, var objectFieldsLabelPlural, var objectRulesTableName, var objectRulesLabelPlural, var objectRuleValuesTableName, var objectRuleValuesLabelPlural, var objectRuleCriteriaTableName, var objectRuleCriteriaLabelPlural, var objectFieldValidationsTableName, var objectFieldValidationsLabelPlural, var objectInboundConnectionsTableName, var objectInboundConnectionsLabelPlural, var objectOutboundConnectionsTableName, var objectOutboundConnectionsLabelPlural, var scenesTableName, var scenesLabelPlural, var sceneViewsTableName, var sceneViewsLabelPlural, var url, var tableFunctionParameters) in targets)
        {
          // The choice applies to every entity of the target. The first target registers tables,
          // and the ById target registers table functions because it carries parameters.
          var sqlDataType = tableFunctionParameters != null ? "tablefunction" : "table";

          // The application entity reads the single "application" object of the response, with no
          // array path, so it yields one row per call. Its primary key is "id", and the flags
          // true, false, false, false mark it read-only.
          var dataObject =
            AddODataEntity(
              owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
              mainCatalog, schemaName, applicationsTableName, sqlDataType,
              applicationsLabelPlural, url,
              null, null,
              false, "id",
              ODataFieldSelectionMethod.NotRequired, null,
              GenericProvider.STATIC_AVG_LATENCY_MS,
              GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
              GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
              GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
              "application",
              tableFunctionParameters,
              null, null, null,
              true,
              false,
              false,
              false,
              null, null, null, null, null,
              true, true, true,
              null,
              null);

          // "id", "name" and "slug" are registered without an explicit JSON path, unlike the
          // dotted columns that follow. "id" and "name" pass false where the optional columns pass
          // true.
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "id", "string", false, null, null, null, "Unique ID.", null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "name", "string", false, null, null, null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "slug", "string", true, null, null, null, null, null, null, null, null, null);
          // Nested properties are flattened by joining the path with underscores. For example,
          // "account.beta_deadline" becomes column account_beta_deadline.
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_beta_deadline", "string", true, null, "account.beta_deadline", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_billing_customer_id", "string", true, null, "account.billing.customer_id", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_billing_notice_date", "string", true, null, "account.billing.notice_date", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_billing_status", "string", true, null, "account.billing.status", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_clientid", "string", true, null, "account.clientid", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_gclid", "string", true, null, "account.gclid", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_id", "string", true, null, "account.id", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_name", "string", true, null, "account.name", null, null, null, null, null, null, null);
          // Plan limits and similar counters are declared int64, so large values fit the column
          // type.
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_plan_limits_storage", "int64", true, null, "account.plan_limits.storage", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_plan_limits_transactions", "int64", true, null, "account.plan_limits.transactions", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_product_plan_ai_credit_limit_monthly", "int64", true, null, "account.product_plan.ai_credit_limit.monthly", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_product_plan_api_limit", "int64", true, null, "account.product_plan.api_limit", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_product_plan_apps", "int64", true, null, "account.product_plan.apps", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_product_plan_babu_unit", "string", true, null, "account.product_plan.babu.unit", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_product_plan_freeze_cost", "int64", true, null, "account.product_plan.freeze_cost", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_product_plan_frequency", "string", true, null, "account.product_plan.frequency", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_product_plan_id", "string", true, null, "account.product_plan.id", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_product_plan_name", "string", true, null, "account.product_plan.name", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_product_plan_price", "int64", true, null, "account.product_plan.price", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_product_plan_records", "int64", true, null, "account.product_plan.records", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_product_plan_storage", "string", true, null, "account.product_plan.storage", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_product_plan_subscription_id", "string", true, null, "account.product_plan.subscription_id", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_product_plan_transactions_amount", "int64", true, null, "account.product_plan.transactions.amount", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_product_plan_transactions_plan_id_prod", "int64", true, null, "account.product_plan.transactions.planId.prod", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_product_plan_transactions_plan_id_test", "int64", true, null, "account.product_plan.transactions.planId.test", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_product_plan_type", "string", true, null, "account.product_plan.type", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_referral", "string", true, null, "account.referral", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_session_user_account_id", "string", true, null, "account.session.user.account_id", null, null, null, null, null, null, null);
          // The only datetime column of the application entity; the other date-like values such as
          // account_beta_deadline and settings_last_update stay strings.
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_session_user_created_on", "datetime", true, null, "account.session.user.created_on", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_session_user_email", "string", true, null, "account.session.user.email", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_session_user_first_name", "string", true, null, "account.session.user.first_name", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_session_user_id", "string", true, null, "account.session.user.id", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_session_user_last_name", "string", true, null, "account.session.user.last_name", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_session_user_utility_key", "string", true, null, "account.session.user.utility_key", null, null, null, null, null, null, null);
          // Camel-case path segments are converted in the column name, so "defaultVersion" becomes
          // default_version.
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_settings_builder_default_version", "string", true, null, "account.settings.builder.defaultVersion", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_settings_flows_language", "string", true, null, "account.settings.flows.language", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_settings_flows_timezone", "string", true, null, "account.settings.flows.timezone", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_settings_region", "string", true, null, "account.settings.region", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_slug", "string", true, null, "account.slug", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "account_user_id", "string", true, null, "account.user_id", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "description", "string", true, null, "description", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_general_buttons_bg_color", "string", true, null, "design.general.buttons.bg_color", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_general_buttons_color", "string", true, null, "design.general.buttons.color", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_general_font", "string", true, null, "design.general.font", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_general_links_color", "string", true, null, "design.general.links.color", null, null, null, null, null, null, null);
          // Here the camel-case segment "borderThickness" is kept as it is in the column name, so
          // column names do not follow one mechanical rule; go by the literal strings when adding
          // columns.
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_general_menus_links_buttons_borderThickness", "string", true, null, "design.general.menus.links.buttons.borderThickness", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_general_menus_links_buttons_colors_fill_border_color", "string", true, null, "design.general.menus.links.buttons.colors.fill.border.color", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_general_menus_links_buttons_colors_outline_text_color", "string", true, null, "design.general.menus.links.buttons.colors.outline.text.color", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_general_menus_links_buttons_format", "string", true, null, "design.general.menus.links.buttons.format", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_general_tables_spacing", "string", true, null, "design.general.tables.spacing", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_general_tables_style", "string", true, null, "design.general.tables.style", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_general_views_links_delete_colors_button_color", "string", true, null, "design.general.views.links.delete.colors.button.color", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_general_views_links_delete_colors_text_color", "string", true, null, "design.general.views.links.delete.colors.text.color", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_general_views_links_page_icon_align", "string", true, null, "design.general.views.links.page.icon.align", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_regions_header_layout_menuPosition", "string", true, null, "design.regions.header.layout.menuPosition", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_regions_header_legacy_settings_title_logo_filename", "string", true, null, "design.regions.header.legacySettings.title.logo.filename", null, null, null, null, null, null, null);
          // Logo dimensions are int16, so only values from -32768 to 32767 fit these columns.
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_regions_header_legacy_settings_title_logo_height", "int16", true, null, "design.regions.header.legacySettings.title.logo.height", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_regions_header_legacy_settings_title_logo_size", "int64", true, null, "design.regions.header.legacySettings.title.logo.size", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_regions_header_legacy_settings_title_logo_url", "string", true, null, "design.regions.header.legacySettings.title.logo.url", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_regions_header_legacy_settings_title_logo_width", "int16", true, null, "design.regions.header.legacySettings.title.logo.width", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_regions_header_logo_icon_icon", "string", true, null, "design.regions.header.logo.icon.icon", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_regions_header_logo_image_height", "int16", true, null, "design.regions.header.logo.image.height", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_regions_header_logo_image_size", "int64", true, null, "design.regions.header.logo.image.size", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_regions_header_logo_image_url", "string", true, null, "design.regions.header.logo.image.url", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_regions_header_logo_image_width", "int16", true, null, "design.regions.header.logo.image.width", null, null, null, null, null, null, null);
          // The column name abbreviates the path segment "imageWidthPercentage" to width_pct
          // rather than deriving it.
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_regions_header_logo_image_width_pct", "int64", true, null, "design.regions.header.logo.imageWidthPercentage", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_regions_header_menu_dropdown_menu_links_background_active_color", "string", true, null, "design.regions.header.menu.dropdownMenu.links.background.active.color", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_regions_header_menu_dropdown_menu_links_background_active_color_style", "string", true, null, "design.regions.header.menu.dropdownMenu.links.background.active.colorStyle", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_regions_header_menu_dropdown_menu_links_background_color", "string", true, null, "design.regions.header.menu.dropdownMenu.links.background.color", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_regions_header_menu_dropdown_menu_links_text_active_colorStyle", "string", true, null, "design.regions.header.menu.dropdownMenu.links.text.active.colorStyle", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_regions_header_menu_dropdown_menu_links_text_color", "string", true, null, "design.regions.header.menu.dropdownMenu.links.text.color", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_regions_header_menu_format", "string", true, null, "design.regions.header.menu.format", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_regions_header_menu_links_buttons_size", "string", true, null, "design.regions.header.menu.links.buttons.size", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_regions_header_menu_links_tabs_colors_background_active_color", "string", true, null, "design.regions.header.menu.links.tabs.colors.background.active.color", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_regions_header_menu_links_text_activeStyle", "string", true, null, "design.regions.header.menu.links.text.activeStyle", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_regions_header_menu_links_text_colors_color", "string", true, null, "design.regions.header.menu.links.text.colors.color", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_regions_header_menu_mobile_menu_links_background_active_colorStyle", "string", true, null, "design.regions.header.menu.mobileMenu.links.background.active.colorStyle", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_regions_header_menu_mobile_menu_links_background_color", "string", true, null, "design.regions.header.menu.mobileMenu.links.background.color", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "design_regions_header_title_text", "string", true, null, "design.regions.header.title.text", null, null, null, null, null, null, null);
          // Boolean flags such as ecommerce.enabled are declared with type "boolean".
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "ecommerce_enabled", "boolean", true, null, "ecommerce.enabled", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "HERE_appCode", "string", true, null, "HERE.appCode", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "HERE_appId", "string", true, null, "HERE.appId", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "home_scene_key", "string", true, null, "home_scene.key", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "home_scene_slug", "string", true, null, "home_scene.slug", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "layout_app_fullwidth", "boolean", true, null, "layout.app_fullwidth", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "layout_app_menu_auth", "boolean", true, null, "layout.app_menu_auth", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "layout_entry_scene_menu", "boolean", true, null, "layout.entry_scene_menu", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "layout_page_menu_style", "string", true, null, "layout.page_menu_style", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "layout_theme", "string", true, null, "layout.theme", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "logo_url", "string", true, null, "logo_url", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "s3_application_cdn_domain", "string", true, null, "s3_application_cdn_domain", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "s3_bucket", "string", true, null, "s3.bucket", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "s3_domain", "string", true, null, "s3.domain", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "s3_secure_bucket", "string", true, null, "s3_secure.bucket", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "s3_secure_domain", "string", true, null, "s3_secure.domain", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "settings_babu_preseed_status", "string", true, null, "settings.babu_preseed_status", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "settings_embed_login_method", "string", true, null, "settings.embed_login_method", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "settings_from_email", "string", true, null, "settings.from_email", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "settings_inactivity_timeout", "int64", true, null, "settings.inactivity_timeout", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "settings_last_update", "string", true, null, "settings.last_update", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "settings_logo", "string", true, null, "settings.logo", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "settings_runner", "string", true, null, "settings.runner", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "settings_sql", "string", true, null, "settings.sql", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "settings_technical_contact", "string", true, null, "settings.technical_contact", null, null, null, null, null, null, null);
          // Time zone settings are declared int64 here, not strings.
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "settings_timezone_dst", "int64", true, null, "settings.timezone_dst", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "settings_timezone_offset", "int64", true, null, "settings.timezone_offset", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "status", "string", true, null, "status", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "subdomain", "string", true, null, "subdomain", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "users_enabled", "boolean", true, null, "users.enabled", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "users_registration", "string", true, null, "users.registration", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "users_scope", "string", true, null, "users.scope", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "users_templates_all_users_info", "string", true, null, "users.templates.all_users.info", null, null, null, null, null, null, null);
          AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, "users_templates_profile_15_info", "string", true, null, "users.templates.profile_15.info", null, null, null, null, null, null, null);

          // Local function capturing this target's application dataObject and objectNameById. It
          // is defined here but called only after all other dictionary entities of the target, so
          // the count columns come last on the application entity.
          void RegisterCounts()
          {
            // Without counts on the current application no count columns are added. The ById
            // target also takes its counts from CurrentApplication, not from the requested id.
            if (CurrentApplication?.Counts == null)
            {
              return;
            }

            // Each count key becomes one int64 column read from "counts.<key>".
            foreach (var count in CurrentApplication.Counts)
            {
              // A key that is an object key is named after the object's table. For example, key k1
              // registered as table Customers gives column count_Customers read from "counts.k1".
              if (objectNameById.TryGetValue(count.Key, out var columnName))
              {
                AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, $"count_{columnName}", "int64", true, null, $"counts.{count.Key}", null, null, null, null, null, null, null);
              }
              else
              {
                // Keys that are not object keys keep their name when they are total_entries or
                // asset_size and otherwise get the prefix. For example, "total_entries" stays
                // total_entries, while an unknown key x becomes count_x.
                var columnNameResult =
                  count.Key == "total_entries" || count.Key == "asset_size"
                    ? count.Key
                    : $"count_{count.Key}";

                AddColumn(owner, executionOptions, sqlExecutionStep, dataObject, columnNameResult, "int64", true, null, $"counts.{count.Key}", null, null, null, null, null, null, null);
              }
            }
          }

          #region Objects (e.g. schemaName.tableName)

          {
            // The object-related dictionary tables all read the same url as the application entity
            // and differ only in the JSON path they flatten.
            var tableName = objectsTableName;
            var label = objectsLabelPlural;

            #region Table

            {
              // Rows come from "application.objects[*]", one row per object, with primary key
              // "id". The target's sqlDataType and parameters apply here too.
              var dataObject2 =
                AddODataEntity(
                  owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                  mainCatalog, SCHEMA_CONFIGURATION, tableName, sqlDataType,
                  label, url,
                  null, null,
                  false, "id",
                  ODataFieldSelectionMethod.NotRequired, null,
                  GenericProvider.STATIC_AVG_LATENCY_MS,
                  GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                  GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                  GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                  "application.objects[*]",
                  tableFunctionParameters,
                  null, null, null,
                  true,
                  false,
                  false,
                  false,
                  null, null, null, null, null,
                  true, true, true,
                  null,
                  null);

              // "::ancestor" steps one level up from the object to the enclosing application, so
              // each object row carries its application's id and name.
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "application_id", "string", false, null, "::ancestor.id", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "application_name", "string", false, null, "::ancestor.name", null, null, null, null, null, null, null);
              // Object ids come from "_id", while the application entity reads "id".
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "id", "string", false, null, "_id", null, "Unique ID.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "key", "string", false, null, "key", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "name", "string", false, null, "name", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "status", "string", true, null, "status", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "type", "string", true, null, "type", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "identifier", "string", true, null, "identifier", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "inflections_plural", "string", true, null, "inflections.plural", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "inflections_singular", "string", true, null, "inflections.singular", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "profile_key", "string", true, null, "profile_key", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "schema_change_in_progress", "boolean", true, null, "schemaChangeInProgress", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "sort_field", "string", true, null, "sort.field", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "sort_order", "string", true, null, "sort.order", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "template", "string", true, null, "template", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "user", "boolean", true, null, "user", null, null, null, null, null, null, null);
              // uuid is the only column in this entity declared as guid.
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "uuid", "guid", true, null, "uuid", null, null, null, null, null, null, null);
            }

            #endregion

            #region Table Object Fields

            {
              var tableName2 = objectFieldsTableName;
              var label2 = objectFieldsLabelPlural;

              // One row per field of every object, read from "application.objects[*].fields[*]",
              // with primary key "id".
              var dataObject2 =
                AddODataEntity(
                  owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                  mainCatalog, SCHEMA_CONFIGURATION, tableName2, sqlDataType,
                  label2, url,
                  null, null,
                  false, "id",
                  ODataFieldSelectionMethod.NotRequired, null,
                  GenericProvider.STATIC_AVG_LATENCY_MS,
                  GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                  GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                  GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                  "application.objects[*].fields[*]",
                  tableFunctionParameters,
                  null, null, null,
                  true,
                  false,
                  false,
                  false,
                  null, null, null, null, null,
                  true, true, true,
                  null,
                  null);

              // Two ancestor steps reach the application: field to object, then object to
              // application.
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "application_id", "string", false, null, "::ancestor.::ancestor.id", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "application_name", "string", false, null, "::ancestor.::ancestor.name", null, null, null, null, null, null, null);
              // One ancestor step reaches the owning object, whose id comes from "_id".
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "object_id", "string", false, null, "::ancestor._id", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "object_key", "string", false, null, "::ancestor.key", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "object_name", "string", false, null, "::ancestor.name", null, null, null, null, null, null, null);
              // Here id passes true where the Objects entity passes false for its id.
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "id", "string", true, null, "_id", null, "Unique ID.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "key", "string", true, null, "key", null, "Key.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "code", "string", true, null, "code", null, "Code.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "name", "string", true, null, "name", null, "Name.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "type", "string", true, null, "type", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "required", "boolean", true, null, "required", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "unique", "boolean", true, null, "unique", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "user", "boolean", true, null, "user", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "conditional", "boolean", true, null, "conditional", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "immutable", "boolean", true, null, "immutable", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "default", "string", true, null, "default", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "relationship_object", "string", true, null, "relationship.object", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "relationship_has", "string", true, null, "relationship.has", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "relationship_belongs_to", "string", true, null, "relationship.belongs_to", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "meta_description", "string", true, null, "meta.description", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "is_system_field", "boolean", true, null, "isSystemField", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_type", "string", true, null, "format.type", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_time_type", "string", true, null, "format.time_type", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_time_format", "string", true, null, "format.time_format", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_text_format", "string", true, null, "format.text_format", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_text", "string", true, null, "format.text", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_target", "string", true, null, "format.target", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_source", "string", true, null, "format.source", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_sorting", "string", true, null, "format.sorting", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_separator", "string", true, null, "format.separator", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_rounding", "string", true, null, "format.rounding", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_resize_type", "string", true, null, "format.resize.type", null, null, null, null, null, null, null);
              // Resize width and precision are int16, so values outside -32768 to 32767 do not fit
              // these columns.
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_resize_max_width", "int16", true, null, "format.resize.maxWidth", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_precision", "int16", true, null, "format.precision", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_pre", "string", true, null, "format.pre", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_post", "string", true, null, "format.post", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_min", "string", true, null, "format.min", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_method", "string", true, null, "format.method", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_max", "string", true, null, "format.max", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_mark_thousands", "string", true, null, "format.mark_thousands", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_mark_decimal", "string", true, null, "format.mark_decimal", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_label", "string", true, null, "format.label", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_input", "string", true, null, "format.input", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_formula_field", "string", true, null, "format.formula_field", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_format", "string", true, null, "format.format", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_field_key", "string", true, null, "format.field.key", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_equation_type", "string", true, null, "format.equation_type", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_equation", "string", true, null, "format.equation", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_enable_geocoding", "string", true, null, "format.enable_geocoding", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_default_type", "string", true, null, "format.default_type", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_default_time", "string", true, null, "format.default_time", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_default_date", "string", true, null, "format.default_date", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_default", "string", true, null, "format.default", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_date_type", "string", true, null, "format.date_type", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_date_result", "string", true, null, "format.date_result", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_date_format", "string", true, null, "format.date_format", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_count_field", "string", true, null, "format.count_field", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_connection_key", "string", true, null, "format.connection.key", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_connection", "string", true, null, "format.connection", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_conn_default", "string", true, null, "format.conn_default", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_calendar", "string", true, null, "format.calendar", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format_blank", "string", true, null, "format.blank", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "conn_default", "string", true, null, "conn_default", null, null, null, null, null, null, null);
            }

            #endregion

            #region Table Object Field Rules

            {
              var tableName3 = objectRulesTableName;
              var label3 = objectRulesLabelPlural;

              // Rules have no primary key, hence null where other dictionary entities pass "id".
              var dataObject3 =
                AddODataEntity(
                  owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                  mainCatalog, SCHEMA_CONFIGURATION, tableName3, sqlDataType,
                  label3, url,
                  null, null,
                  false, null,
                  ODataFieldSelectionMethod.NotRequired, null,
                  GenericProvider.STATIC_AVG_LATENCY_MS,
                  GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                  GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                  GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                  "application.objects[*].fields[*].rules[*]",
                  tableFunctionParameters,
                  null, null, null,
                  true,
                  false,
                  false,
                  false,
                  null, null, null, null, null,
                  true, true, true,
                  null,
                  null);

              // Three ancestor steps lead from the rule to the application: rule to field, field
              // to object, object to application.
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "application_id", "string", false, null, "::ancestor.::ancestor.::ancestor.id", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "application_name", "string", false, null, "::ancestor.::ancestor.::ancestor.name", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "object_id", "string", false, null, "::ancestor.::ancestor._id", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "object_key", "string", false, null, "::ancestor.::ancestor.key", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "object_name", "string", false, null, "::ancestor.::ancestor.name", null, null, null, null, null, null, null);
              // The owning field is one step up; its id, key, code and name are copied onto every
              // rule row.
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "field_id", "string", true, null, "::ancestor._id", null, "Field unique ID.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "field_key", "string", true, null, "::ancestor.key", null, "Field key.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "field_code", "string", true, null, "::ancestor.code", null, "Field code.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "field_name", "string", true, null, "::ancestor.name", null, "Field name.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "key", "string", true, null, "key", null, "Key.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "action", "string", true, null, "action", null, "Action.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "connection", "string", true, null, "connection", null, "Connection.", null, null, null, null, null);
            }

            #endregion

            #region Table Object Field Rule Values

            {
              var tableName4 = objectRuleValuesTableName;
              var label4 = objectRuleValuesLabelPlural;

              // One row per rule value, four levels below the application, again without a primary
              // key.
              var dataObject4 =
                AddODataEntity(
                  owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                  mainCatalog, SCHEMA_CONFIGURATION, tableName4, sqlDataType,
                  label4, url,
                  null, null,
                  false, null,
                  ODataFieldSelectionMethod.NotRequired, null,
                  GenericProvider.STATIC_AVG_LATENCY_MS,
                  GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                  GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                  GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                  "application.objects[*].fields[*].rules[*].values[*]",
                  tableFunctionParameters,
                  null, null, null,
                  true,
                  false,
                  false,
                  false,
                  null, null, null, null, null,
                  true, true, true,
                  null,
                  null);

              // Four ancestor steps: value to rule, rule to field, field to object, object to
              // application.
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject4, "application_id", "string", false, null, "::ancestor.::ancestor.::ancestor.::ancestor.id", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject4, "application_name", "string", false, null, "::ancestor.::ancestor.::ancestor.::ancestor.name", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject4, "object_id", "string", false, null, "::ancestor.::ancestor.::ancestor._id", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject4, "object_key", "string", false, null, "::ancestor.::ancestor.::ancestor.key", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject4, "object_name", "string", false, null, "::ancestor.::ancestor.::ancestor.name", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject4, "field_id", "string", true, null, "::ancestor.::ancestor._id", null, "Field unique ID.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject4, "field_key", "string", true, null, "::ancestor.::ancestor.key", null, "Field key.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject4, "field_code", "string", true, null, "::ancestor.::ancestor.code", null, "Field code.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject4, "field_name", "string", true, null, "::ancestor.::ancestor.name", null, "Field name.", null, null, null, null, null);
              // The rule is one step up, so only its key is carried.
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject4, "rule_key", "string", true, null, "::ancestor.key", null, "Rule key.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject4, "type", "string", true, null, "type", null, "Type.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject4, "field", "string", true, null, "field", null, "Field.", null, null, null, null, null);
              // "value" is mapped as a whole here and through its time, minutes, hours, date,
              // am_pm and all_day sub-properties on the following lines.
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject4, "value", "string", true, null, "value", null, "Value.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject4, "value_time", "string", true, null, "value.time", null, "Value time.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject4, "value_minutes", "string", true, null, "value.minutes", null, "Value minutes.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject4, "value_hours", "string", true, null, "value.hours", null, "Value hours.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject4, "value_date", "string", true, null, "value.date", null, "Value date.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject4, "value_am_pm", "string", true, null, "value.am_pm", null, "Value AM/PM.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject4, "value_all_day", "boolean", true, null, "value.all_day", null, "Value all day.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject4, "input", "string", true, null, "input", null, "Input.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject4, "connection_field", "string", true, null, "connection_field", null, "Connection field.", null, null, null, null, null);
            }

            #endregion

            #region Table Object Field Rule Criteria

            {
              var tableName5 = objectRuleCriteriaTableName;
              var label5 = objectRuleCriteriaLabelPlural;

              // Criteria sit at the same depth as rule values, so the ancestor counts below match
              // those of the rule values entity.
              var dataObject5 =
                AddODataEntity(
                  owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                  mainCatalog, SCHEMA_CONFIGURATION, tableName5, sqlDataType,
                  label5, url,
                  null, null,
                  false, null,
                  ODataFieldSelectionMethod.NotRequired, null,
                  GenericProvider.STATIC_AVG_LATENCY_MS,
                  GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                  GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                  GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                  "application.objects[*].fields[*].rules[*].criteria[*]",
                  tableFunctionParameters,
                  null, null, null,
                  true,
                  false,
                  false,
                  false,
                  null, null, null, null, null,
                  true, true, true,
                  null,
                  null);

              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject5, "application_id", "string", false, null, "::ancestor.::ancestor.::ancestor.::ancestor.id", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject5, "application_name", "string", false, null, "::ancestor.::ancestor.::ancestor.::ancestor.name", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject5, "object_id", "string", false, null, "::ancestor.::ancestor.::ancestor._id", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject5, "object_key", "string", false, null, "::ancestor.::ancestor.::ancestor.key", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject5, "object_name", "string", false, null, "::ancestor.::ancestor.::ancestor.name", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject5, "field_id", "string", true, null, "::ancestor.::ancestor._id", null, "Field unique ID.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject5, "field_key", "string", true, null, "::ancestor.::ancestor.key", null, "Field key.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject5, "field_code", "string", true, null, "::ancestor.::ancestor.code", null, "Field code.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject5, "field_name", "string", true, null, "::ancestor.::ancestor.name", null, "Field name.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject5, "rule_key", "string", true, null, "::ancestor.key", null, "Rule key.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject5, "field", "string", true, null, "field", null, "Field.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject5, "operator", "string", true, null, "operator", null, "operator.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject5, "value", "string", true, null, "value", null, "Value.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject5, "value_all_day", "boolean", true, null, "value.all_day", null, "Value all day.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject5, "value_am_pm", "string", true, null, "value.am_pm", null, "Value AM/PM.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject5, "value_date", "string", true, null, "value.date", null, "Value date.", null, null, null, null, null);
              // value_field is read from the top-level "value_field" property, unlike the dotted
              // value.* columns around it.
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject5, "value_field", "string", true, null, "value_field", null, "Value field.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject5, "value_hours", "string", true, null, "value.hours", null, "Value hours.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject5, "value_minutes", "string", true, null, "value.minutes", null, "Value minutes.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject5, "value_time", "string", true, null, "value.time", null, "Value time.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject5, "value_type", "string", true, null, "value_type", null, "Value type.", null, null, null, null, null);
            }

            #endregion

            #region Table Object Field Validations

            {
              var tableName3 = objectFieldValidationsTableName;
              var label3 = objectFieldValidationsLabelPlural;

              // The validation array is named "validation" in the path, and its rows sit at the
              // same depth as rules.
              var dataObject3 =
                AddODataEntity(
                  owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                  mainCatalog, SCHEMA_CONFIGURATION, tableName3, sqlDataType,
                  label3, url,
                  null, null,
                  false, null,
                  ODataFieldSelectionMethod.NotRequired, null,
                  GenericProvider.STATIC_AVG_LATENCY_MS,
                  GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                  GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                  GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                  "application.objects[*].fields[*].validation[*]",
                  tableFunctionParameters,
                  null, null, null,
                  true,
                  false,
                  false,
                  false,
                  null, null, null, null, null,
                  true, true, true,
                  null,
                  null);

              // Three ancestor steps: validation to field, field to object, object to application.
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "application_id", "string", false, null, "::ancestor.::ancestor.::ancestor.id", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "application_name", "string", false, null, "::ancestor.::ancestor.::ancestor.name", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "object_id", "string", false, null, "::ancestor.::ancestor._id", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "object_key", "string", false, null, "::ancestor.::ancestor.key", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "object_name", "string", false, null, "::ancestor.::ancestor.name", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "field_id", "string", true, null, "::ancestor._id", null, "Field unique ID.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "field_key", "string", true, null, "::ancestor.key", null, "Field key.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "field_code", "string", true, null, "::ancestor.code", null, "Field code.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "field_name", "string", true, null, "::ancestor.name", null, "Field name.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "key", "string", true, null, "key", null, "Key.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "message", "string", true, null, "message", null, "Message.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "value", "string", true, null, "value", null, "Value.", null, null, null, null, null);
            }

            #endregion

            #region Table Object Inbound Connections

            {
              var tableName3 = objectInboundConnectionsTableName;
              var label3 = objectInboundConnectionsLabelPlural;

              // Inbound connections sit under the intermediate "connections" object, which adds
              // one level. This is why the object is two steps up and the application three.
              var dataObject3 =
                AddODataEntity(
                  owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                  mainCatalog, SCHEMA_CONFIGURATION, tableName3, sqlDataType,
                  label3, url,
                  null, null,
                  false, null,
                  ODataFieldSelectionMethod.NotRequired, null,
                  GenericProvider.STATIC_AVG_LATENCY_MS,
                  GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                  GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                  GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                  "application.objects[*].connections.inbound[*]",
                  tableFunctionParameters,
                  null, null, null,
                  true,
                  false,
                  false,
                  false,
                  null, null, null, null, null,
                  true, true, true,
                  null,
                  null);

              // Three steps up: connections object, owning object, application.
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "application_id", "string", false, null, "::ancestor.::ancestor.::ancestor.id", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "application_name", "string", false, null, "::ancestor.::ancestor.::ancestor.name", null, null, null, null, null, null, null);
              // key and name come from the connection entry itself, not from an ancestor.
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "key", "string", false, null, "key", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "name", "string", false, null, "name", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "object_id", "string", false, null, "::ancestor.::ancestor._id", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "object_key", "string", false, null, "::ancestor.::ancestor.key", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "object_name", "string", false, null, "::ancestor.::ancestor.name", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "belongs_to", "string", false, null, "belongs_to", null, null, null, null, null, null, null);
              // The connection's field inflections are flattened from the nested
              // "field.inflections" object.
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "field_inflections_plural", "string", false, null, "field.inflections.plural", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "field_inflections_singular", "string", false, null, "field.inflections.singular", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "field_name", "string", false, null, "field.name", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "has", "string", false, null, "has", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "object", "string", false, null, "object", null, null, null, null, null, null, null);
            }

            #endregion

            #region Table Object Outbound Connections

            {
              var tableName3 = objectOutboundConnectionsTableName;
              var label3 = objectOutboundConnectionsLabelPlural;

              // Outbound connections mirror the inbound entity column for column; only the JSON
              // path differs.
              var dataObject3 =
                AddODataEntity(
                  owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                  mainCatalog, SCHEMA_CONFIGURATION, tableName3, sqlDataType,
                  label3, url,
                  null, null,
                  false, null,
                  ODataFieldSelectionMethod.NotRequired, null,
                  GenericProvider.STATIC_AVG_LATENCY_MS,
                  GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                  GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                  GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                  "application.objects[*].connections.outbound[*]",
                  tableFunctionParameters,
                  null, null, null,
                  true,
                  false,
                  false,
                  false,
                  null, null, null, null, null,
                  true, true, true,
                  null,
                  null);

              // Same ancestor depth as inbound connections, because of the shared "connections"
              // level.
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "application_id", "string", false, null, "::ancestor.::ancestor.::ancestor.id", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "application_name", "string", false, null, "::ancestor.::ancestor.::ancestor.name", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "key", "string", false, null, "key", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "name", "string", false, null, "name", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "object_id", "string", false, null, "::ancestor.::ancestor._id", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "object_key", "string", false, null, "::ancestor.::ancestor.key", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "object_name", "string", false, null, "::ancestor.::ancestor.name", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "belongs_to", "string", false, null, "belongs_to", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "field_inflections_plural", "string", false, null, "field.inflections.plural", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "field_inflections_singular", "string", false, null, "field.inflections.singular", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "field_name", "string", false, null, "field.name", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "has", "string", false, null, "has", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject3, "object", "string", false, null, "object", null, null, null, null, null, null, null);
            }

            #endregion
          }

          #endregion

          #region Scenes (e.g. schemaName.tableName)

          {
            // Scene tables follow the object tables and read the same url, flattening the scenes
            // array instead.
            var tableName = scenesTableName;
            var label = scenesLabelPlural;

            #region Table

            {
              // One row per scene from "application.scenes[*]", with primary key "id".
              var dataObject2 =
                AddODataEntity(
                  owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                  mainCatalog, SCHEMA_CONFIGURATION, tableName, sqlDataType,
                  label, url,
                  null, null,
                  false, "id",
                  ODataFieldSelectionMethod.NotRequired, null,
                  GenericProvider.STATIC_AVG_LATENCY_MS,
                  GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                  GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                  GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                  "application.scenes[*]",
                  tableFunctionParameters,
                  null, null, null,
                  true,
                  false,
                  false,
                  false,
                  null, null, null, null, null,
                  true, true, true,
                  null,
                  null);

              // One ancestor step reaches the application from a scene.
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "application_id", "string", false, null, "::ancestor.id", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "application_name", "string", false, null, "::ancestor.name", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "id", "string", false, null, "_id", null, "Unique ID.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "key", "string", false, null, "key", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "type", "string", true, null, "type", null, null, null, null, null, null, null);
              // The scene's "object" property is exposed under the clearer column name object_key.
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "object_key", "string", true, null, "object", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "name", "string", true, null, "name", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "authenticated", "boolean", true, null, "authenticated", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "icon_align", "string", true, null, "icon.align", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "icon_icon", "string", true, null, "icon.icon", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "ignore_entry_scene_menu", "boolean", true, null, "ignore_entry_scene_menu", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "limit_profile_access", "string", true, null, "limit_profile_access", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "menu", "string", true, null, "menu", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "modal", "boolean", true, null, "modal", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "modal_prevent_background_click_close", "boolean", true, null, "modal_prevent_background_click_close", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "modal_prevent_background_click_closename", "string", true, null, "modal_prevent_background_click_closename", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "page_menu_display", "string", true, null, "page_menu_display", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "parent", "string", true, null, "parent", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "print", "boolean", true, null, "print", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "slug", "string", true, null, "slug", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "source_view", "string", true, null, "source.view", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "uuid", "guid", true, null, "uuid", null, null, null, null, null, null, null);
            }

            #endregion

            #region Table Scene Views

            {
              // Scene views read the views nested in every scene.
              var tableName2 = sceneViewsTableName;
              var label2 = sceneViewsLabelPlural;

              // One row per view from "application.scenes[*].views[*]", with primary key "id".
              var dataObject2 =
                AddODataEntity(
                  owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                  mainCatalog, SCHEMA_CONFIGURATION, tableName2, sqlDataType,
                  label2, url,
                  null, null,
                  false, "id",
                  ODataFieldSelectionMethod.NotRequired, null,
                  GenericProvider.STATIC_AVG_LATENCY_MS,
                  GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                  GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                  GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                  "application.scenes[*].views[*]",
                  tableFunctionParameters,
                  null, null, null,
                  true,
                  false,
                  false,
                  false,
                  null, null, null, null, null,
                  true, true, true,
                  null,
                  null);

              // Two ancestor steps reach the application, through the owning scene.
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "application_id", "string", false, null, "::ancestor.::ancestor.id", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "application_name", "string", false, null, "::ancestor.::ancestor.name", null, null, null, null, null, null, null);
              // The owning scene is one step up; its id comes from "_id".
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "scene_id", "string", false, null, "::ancestor._id", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "scene_key", "string", false, null, "::ancestor.key", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "scene_name", "string", false, null, "::ancestor.name", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "id", "string", false, null, "_id", null, "Unique ID.", null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "key", "string", false, null, "key", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "type", "string", true, null, "type", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "description", "string", true, null, "description", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "action", "string", true, null, "action", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "address_field_key", "string", true, null, "address_field.key", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "alert", "string", true, null, "alert", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "allow_exporting", "boolean", true, null, "allow_exporting", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "allow_limit", "string", true, null, "allow_limit", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "allow_preset_filters", "boolean", true, null, "allow_preset_filters", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "cell_editor", "string", true, null, "cell_editor", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "confirmation_confirmation_scene", "string", true, null, "confirmation.confirmation_scene", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "confirmation_confirmation_text", "string", true, null, "confirmation.confirmation_text", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "confirmation_send_alert", "string", true, null, "confirmation.send_alert", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "confirmation_type", "string", true, null, "confirmation.type", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "content", "string", true, null, "content", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "default_range", "string", true, null, "default_range", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "details_filter_fields", "string", true, null, "details.filter_fields", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "details_filter_type", "string", true, null, "details.filter_type", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "details_label_format", "string", true, null, "details.label_format", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "details_layout", "string", true, null, "details.layout", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "details_list_layout", "string", true, null, "details.list_layout", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "details_title", "string", true, null, "details.title", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "display_pagination_below", "boolean", true, null, "display_pagination_below", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "ecommerce", "string", true, null, "ecommerce", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "events_allow_add", "string", true, null, "events.allow_add", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "events_display_type", "string", true, null, "events.display_type", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "events_event_color_default", "string", true, null, "events.event_color_default", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "events_event_field_key", "string", true, null, "events.event_field.key", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "events_ical", "string", true, null, "events.ical", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "events_label_field_key", "string", true, null, "events.label_field.key", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "events_show_details", "string", true, null, "events.show_details", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "events_time_max", "string", true, null, "events.time_max", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "events_time_min", "string", true, null, "events.time_min", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "events_view", "string", true, null, "events.view", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "events_week_start", "string", true, null, "events.week_start", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "filter_connection_sources_field_240_source_connection_key", "string", true, null, "filter_connection_sources.field_240.source.connection_key", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "filter_connection_sources_field_240_source_remote_key", "string", true, null, "filter_connection_sources.field_240.source.remote_key", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "filter_connection_sources_field_240_source_type", "string", true, null, "filter_connection_sources.field_240.source.type", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "filter_connection_sources_field_4780_source_connection_key", "string", true, null, "filter_connection_sources.field_4780.source.connection_key", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "filter_connection_sources_field_4780_source_remote_key", "string", true, null, "filter_connection_sources.field_4780.source.remote_key", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "filter_connection_sources_field_4780_source_type", "string", true, null, "filter_connection_sources.field_4780.source.type", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "filter_fields", "string", true, null, "filter_fields", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "filter_type", "string", true, null, "filter_type", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "form_title", "string", true, null, "form.title", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "format", "string", true, null, "format", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "hide_empty", "string", true, null, "hide_empty", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "hide_fields", "string", true, null, "hide_fields", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "ignore_reload", "boolean", true, null, "ignore_reload", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "keyword_search", "boolean", true, null, "keyword_search", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "keyword_search_fields", "string", true, null, "keyword_search_fields", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "label", "string", true, null, "label", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "label_format", "string", true, null, "label_format", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "layout", "string", true, null, "layout", null, null, null, null, null, null, null);
              // limit_profile_access is boolean here, whereas the Scenes entity declares a column
              // of the same name as string.
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "limit_profile_access", "boolean", true, null, "limit_profile_access", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "list_layout", "string", true, null, "list_layout", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "list_width", "int16", true, null, "list_width", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "map_height", "int16", true, null, "map_height", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "map_width", "int16", true, null, "map_width", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "menu_links_design_active", "string", true, null, "menu_links_design_active", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "menu_links_design_buttons_colors_fill_background_color", "string", true, null, "menu_links_design.buttons.colors.fill.background.color", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "menu_links_design_buttons_colors_fill_text_color", "string", true, null, "menu_links_design.buttons.colors.fill.text.color", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "menu_links_design_tabs.border_thickness", "string", true, null, "menu_links_design.tabs.borderThickness", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "menu_links_design_tabs_border_thickness", "string", true, null, "menu_links_design.tabs.border_thickness", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "menu_links_design_tabs_colors_fill_background_color", "string", true, null, "menu_links_design.tabs.colors.fill.background.color", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "menu_links_design_tabs_colors_fill_border_color", "string", true, null, "menu_links_design.tabs.colors.fill.border.color", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "menu_links_design_tabs_colors_fill_border_custom", "string", true, null, "menu_links_design.tabs.colors.fill.border.custom", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "menu_links_design_tabs_colors_fill_text_color", "string", true, null, "menu_links_design.tabs.colors.fill.text.color", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "menu_links_design_tabs_colors_fill_text_custom", "string", true, null, "menu_links_design.tabs.colors.fill.text.custom", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "menu_links_design_tabs_colors_outline_text_color", "string", true, null, "menu_links_design.tabs.colors.outline.text.color", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "menu_links_design_tabs_format", "string", true, null, "menu_links_design.tabs.format", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "menu_links_design_tabs_size", "string", true, null, "menu_links_design.tabs.size", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "name", "string", true, null, "name", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "no_data_text", "string", true, null, "no_data_text", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "options_cell_editor", "string", true, null, "options.cell_editor", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "parent", "string", true, null, "parent", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "pin_color_default", "string", true, null, "pin_color_default", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "registration_type", "string", true, null, "registration_type", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "reload_form_text", "string", true, null, "reload_form_text", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "results_label_format", "string", true, null, "results.label_format", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "results_source_type", "string", true, null, "results.source.type", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "results_type", "string", true, null, "results.type", null, null, null, null, null, null, null);
              // The only int32 column in the dictionary; other dictionary counters use int64.
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "rows_per_page", "int32", true, null, "rows_per_page", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "source_authenticated_user", "string", true, null, "source.authenticated_user", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "source_connection_key", "string", true, null, "source.connection_key", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "source_criteria_match", "string", true, null, "source.criteria.match", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "source_limit", "string", true, null, "source.limit", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "source_object", "string", true, null, "source.object", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "source_parent_source_connection", "string", true, null, "source.parent_source.connection", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "source_parent_source_object", "string", true, null, "source.parent_source.object", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "source_relationship_type", "string", true, null, "source.relationship_type", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "source_type", "string", true, null, "source.type", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "starting_address", "string", true, null, "starting_address", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "starting_point", "string", true, null, "starting_point", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "submit_button_text", "string", true, null, "submit_button_text", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "table_design_active", "boolean", true, null, "table_design_active", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "table_design_spacing", "string", true, null, "table_design.spacing", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "table_design_striped", "boolean", true, null, "table_design.striped", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "table_design_style", "string", true, null, "table_design.style", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "title", "string", true, null, "title", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "title_field_key", "string", true, null, "title_field.key", null, null, null, null, null, null, null);
              AddColumn(owner, executionOptions, sqlExecutionStep, dataObject2, "units", "string", true, null, "units", null, null, null, null, null, null, null);
            }

            #endregion
          }

          #endregion

          // Runs last for the target, so count columns are appended to that target's application
          // entity after all its other columns and after all other dictionary entities are
          // registered.
          RegisterCounts();
        }

        // Runs once, after both targets and all object and scene entities have been registered.
        AddODataMetadata(owner, executionOptions, dataContainerMetadata);
      }
    }

    #endregion
  }

  #endregion
}
