/*
 * Builds table and package-function metadata from an NSwag-parsed OpenAPI document. Operations are
 * grouped by the key that GetSchema() returns, and include flags decide which HTTP methods count
 * for tables and which for package functions. For each table group, one GET-like operation is
 * picked for reading, and the presence of POST, PUT/PATCH or DELETE sets the write capabilities.
 * Operations with no path parameter that are not already used for a table are grouped again as
 * package functions, and GetOperationGroupName derives their names from the operation id or from
 * method and path. AddSwaggerEntity creates and registers a SwaggerObjectDefinition, and
 * FromSchemaAddFields walks a JSON schema recursively, adding one field per distinct JSON path
 * through a path set shared by the whole walk.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

using NJsonSchema;
using NSwag;

using static Draritix.Data.Providers.Swagger.schema.Gs1TokenResponse;

namespace Draritix.Data.Providers.Swagger;

/// <summary>
/// Provider for the Swagger implementation of the SOA interface standard ODATA.
/// </summary>
public abstract partial class SwaggerProvider : JsonProviderFromHttpWithOAuthBase
{
    #region OData retrieval
    /// <summary>
    /// Adds a table defined in Swagger to the internal description.
    /// </summary>
    protected SwaggerObjectDefinition AddSwaggerEntity(
        GlobalState                          owner
      , ExecutionOptions                     executionOptions
      , SqlExecutionStep?                    sqlExecutionStep
      , DataContainerMetadata                dataContainerMetadata
      , string?                              catalogName
      , string?                              schemaName
      , string                               tableName
      , string                               tableType
      , string?                              labelPlural
      , string                               serviceUrl
      , string?                              metadataUrl
      , ServerSideFilters                    serverSideFields
      , bool                                 isPartitionSpecific
      , string?                              primaryKeyField
      , ODataFieldSelectionMethod            fieldSelectionMethod
      , Dictionary<string, string>           defaultFilters
      , long?                                staticAverageAccessLatencyMs
      , int?                                 staticAverageFullScanRowsPerMinute
      , int?                                 staticAveragePointQueryRowsPerMinute
      , int?                                 staticAverageWriteRowsPerMinute
      , OpenApiOperationDescription?         selectOperation
      , OpenApiOperationDescription?         insertOperation
      , OpenApiOperationDescription?         updateOperation
      , OpenApiOperationDescription?         deleteOperation
      , JsonSchema?                          responseSchema
      , string?                              responseContentType
      ,          string? basePath                     = null
      ,          TableFunctionParameterList? tableFunctionParameters = null
      ,          string? serviceUrlForInsert         = null
      ,          string? serviceUrlForUpdate         = null
      ,          string? serviceUrlForDelete         = null
      ,          bool    canSelect                   = true
      ,          bool    canInsert                   = false
      ,          bool    canUpdate                   = false
      ,          bool    canDelete                   = false
      ,          string? documentation               = null
      ,          string? example                     = null
      ,          string? webhookTopic                = null
      ,          string? description                 = null
      ,          bool    clientSideCacheable         = true
      ,          string? preMappingTableName         = null
      )
    {
      // Version label, validity window, correction and total count levels and the record id field
      // are not derived from Swagger here, so they go in as null. The value is marked valid, and
      // the pre-optimisation table name is simply the incoming tableName.
      var versionLabel   = (string?)null;
      var validFrom      = (DateTime?)null;
      var validTill      = (DateTime?)null;
      var correctionLevel = (long  ?)null;
      var totalCountLevel = (long  ?)null;
      var recordIdField  = (string?)null;
      var valueValid     = true;
      var preOptimisedTableName = tableName;

      // The qualified name is computed once from catalog, schema and table name and handed to the
      // constructor; registration further down asks the definition for its name rather than
      // reusing this local.
      var fullQualifiedName =
        ObjectDefinition.Qualify
        (
          owner,
          executionOptions,
          sqlExecutionStep,
          catalogName,
          schemaName,
          tableName,
          this,
          true
        );

      // Insert, update and delete URLs fall back to serviceUrl through IfNullOrEmpty, so a table
      // declared with a single endpoint still has a URL for every write kind. The description is
      // translated only when it has text; a null or empty description becomes null without a
      // lookup.
      SwaggerObjectDefinition objectDefinition =
        new SwaggerObjectDefinition
        (
          owner,
          executionOptions,
          serviceUrl,
          serviceUrlForInsert.IfNullOrEmpty(serviceUrl),
          serviceUrlForUpdate.IfNullOrEmpty(serviceUrl),
          serviceUrlForDelete.IfNullOrEmpty(serviceUrl),
          metadataUrl,
          serverSideFields,
          defaultFilters,
          fieldSelectionMethod,
          basePath,
          catalogName,
          schemaName,
          tableName,
          tableType,
          description.IsNotNullOrEmpty()
            ? Translations.GetTranslation(owner, executionOptions, description)!
            : null,
          fullQualifiedName,
          primaryKeyField,
          documentation,
          versionLabel,
          labelPlural,
          validFrom,
          validTill,
          correctionLevel,
          totalCountLevel,
          canSelect,
          canInsert,
          canUpdate,
          canDelete,
          recordIdField,
          example,
          valueValid,
          isPartitionSpecific,
          preOptimisedTableName,
          staticAverageAccessLatencyMs,
          staticAverageFullScanRowsPerMinute,
          staticAveragePointQueryRowsPerMinute,
          staticAverageWriteRowsPerMinute,
          tableFunctionParameters,
          webhookTopic,
          clientSideCacheable,
          selectOperation,
          insertOperation,
          updateOperation,
          deleteOperation,
          responseSchema,
          responseContentType,
          preMappingTableName,
          null
        );

      // Registers the definition under the full name the definition itself reports, so a later
      // lookup by that name finds this instance.
      dataContainerMetadata.Add
      (
        owner,
        executionOptions,
        sqlExecutionStep,
        objectDefinition.GetFullQualifiedName
        (
          owner,
          executionOptions,
          sqlExecutionStep
        ),
        objectDefinition
      );

      // The caller gets back the same instance that was just registered, so changes made to it
      // afterwards are visible through the metadata.
      return objectDefinition;
    }

  /// <summary>
    /// Indicates this operation/path combination can cause multiple rows, i.e. is partition sensitive.
    /// </summary>
    /// <param name="operation">The operation to test for partitions.</param>
    /// <returns>Indicator whether the operation is partition sensitive.</returns>
    protected virtual bool IsPartitionSpecific(OpenApiOperationDescription operation)
    {
      // The base rule treats every operation as partition specific whatever its method or path;
      // derived providers can override it.
      return true;
    }

    /// <summary>
    /// Groups the operations for this provider to tables.
    /// </summary>
    protected virtual IEnumerable<IGrouping<string, OpenApiOperationDescription>> GroupOperationsPerSchemaForTable(
      GlobalState owner, ExecutionOptions executionOptions, SwaggerSpecification swaggerSpecification)
    {
      // Every operation in the document lands in exactly one group keyed by GetSchema(). No
      // include flags are applied at this stage, so filtering happens later.
      return swaggerSpecification.
                            SwaggerDocument.
                            Operations.
                            GroupBy(x => x.GetSchema());
    }

    /// <summary>
    /// Groups the operations for this provider to entities.
    /// </summary>
    protected virtual IEnumerable<SwaggerOperationGroup>
      GroupOperationsPerEntity(
        GlobalState                        owner,
        ExecutionOptions executionOptions,
        IEnumerable<OpenApiOperationDescription>? operations)
    {
      // Delegates with GetSchema() as the key, so per-entity groups line up with the per-schema
      // grouping used for tables.
      return
        GroupOperationsPerEntity(
          owner, executionOptions, operations,
          x => x.GetSchema());
    }

    /// <summary>
    /// Groups the operations per entity and returns an enumerable of groups.
    /// </summary>
    /// <param name="owner">The owner of resources.</param>
    /// <param name="operations">The operations to group.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="groupFunction">The function to use for grouping.</param>
    protected virtual IEnumerable<SwaggerOperationGroup>
      GroupOperationsPerEntity(
        GlobalState                        owner,
        ExecutionOptions executionOptions,
        IEnumerable<OpenApiOperationDescription>? operations,
        Func<OpenApiOperationDescription, string> groupFunction)
    {
      // This is an iterator, so nothing runs until the caller enumerates. A null operation list
      // yields an empty sequence instead of throwing.
      if (operations is null) yield break;

      // Each key becomes one SwaggerOperationGroup, and groups come out in the order in which each
      // key first appears.
      var opsPerEntity =
        operations.
          GroupBy(groupFunction);

      foreach (var entGroup in opsPerEntity)
      {
        // Select candidate: the first operation allowed by the select-group flags, preferring the
        // shortest path. Example: with GET /pets/{id} and GET /pets in one group, /pets (length 5)
        // beats /pets/{id} (length 10). Equal lengths keep group order because OrderBy is stable.
        var get =
          entGroup.
            Where
            (
              op =>
              {
                return
                  GetIncludeOperationForTable(
                    owner,
                    executionOptions,
                    op,
                    true);
              }
            ).
            OrderBy(x => x.Path.Length).
            FirstOrDefault();

        // List candidate: the first operation in group order that the single-table flags allow.
        // Unlike the select candidate, no length ordering is applied. GET uses the same
        // IncludeHttpGetEndpoints flag in both checks.
        var list =
          entGroup.
            Where
            (
              op =>
              {
                return
                  GetIncludeOperationForTable(
                    owner,
                    executionOptions,
                    op,
                    false);
              }
            ).
            FirstOrDefault();

        // Every group is selectable, whatever operations it holds.
        const bool canSelect = true;

        // Write capabilities look at every operation in the group, not only those the include
        // flags let through, and compare methods case-insensitively. Any POST marks the group
        // insertable.
        var canInsert = entGroup.
                          Where
                          (
                            op =>
                              string.Equals(
                                op.Method,
                                "post",
                                StringComparison.InvariantCultureIgnoreCase)
                          ).
                          Any();

        // Either a PUT or a PATCH in the group is enough to allow updates.
        var canUpdate = entGroup.
                          Where
                          (
                            op =>
                              string.Equals(
                                op.Method,
                                "put",
                                StringComparison.InvariantCultureIgnoreCase) ||
                              string.Equals(
                                op.Method,
                                "patch",
                                StringComparison.InvariantCultureIgnoreCase)
                          ).
                          Any();

        // Any DELETE in the group allows deletes.
        var canDelete = entGroup.
                          Where
                          (
                            op =>
                              string.Equals(
                                op.Method,
                                "delete",
                                StringComparison.InvariantCultureIgnoreCase)
                          ).
                          Any();

        // The operation that describes the group falls back from the select candidate to the list
        // candidate to the group's first operation. GroupBy never produces an empty group, so
        // First() always finds an element.
        var digestOp = get ?? list! ?? entGroup.First();

        // Insert, update and delete operations are passed as null; only the capability flags
        // record them. Every group is marked partition specific here.
        yield return (new SwaggerOperationGroup(digestOp, get, list, null, null, null, isPartitionSpecific: true, canSelect, canInsert, canUpdate, canDelete));
      }
    }

    /// <summary>
    /// Determines whether to include the operation. Implementation can choose whether a method is ignored or used as Select, Insert, Update or Delete.
    /// </summary>
    /// <param name="owner">The owner of resources.</param>
    /// <param name="operation">The operation to test for inclusion.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="isPartOfSelectGroup">Indicator whether the operation is part of an operation group for the select.</param>
    /// <returns>Indication whether the path/method should be included.</returns>
    protected bool GetIncludeOperationForTable(
      GlobalState                        owner,
      ExecutionOptions                   executionOptions,
      [NotNullWhen(true)]
      OpenApiOperationDescription?       operation,
      bool                               isPartOfSelectGroup)
    {
      // Null returns false, which together with NotNullWhen(true) lets callers treat the operation
      // as non-null after a true result.
      if (operation is null) return false;

      // The switch matches exact lowercase method strings; any other value uses the
      // exotic-endpoints flag. For POST, PUT, PATCH and DELETE, the select-group case reads the
      // plain Include flag and the single-table case reads its AsSingleTable counterpart. GET
      // reads IncludeHttpGetEndpoints in both cases.
      return
        operation.Method switch
        {
          "get"    =>
            IncludeHttpGetEndpoints,
          "post"   when
            !isPartOfSelectGroup      =>
            IncludeHttpPostEndpointsAsSingleTable,
          "post"   => IncludeHttpPostEndpoints,
          "put"    when
            isPartOfSelectGroup      =>
            IncludeHttpPutEndpoints,
          "put"    =>
            IncludeHttpPutEndpointsAsSingleTable,
          "patch"  when
            isPartOfSelectGroup      =>
            IncludeHttpPatchEndpoints,
          "patch"  =>
            IncludeHttpPatchEndpointsAsSingleTable,
          "delete" when
            isPartOfSelectGroup      =>
            IncludeHttpDeleteEndpoints,
          "delete" =>
            IncludeHttpDeleteEndpointsAsSingleTable,
          _        =>
            IncludeExoticHttpEndpoints
        };
    }

    /// <summary>
    /// Groups the operations for this provider to schemas for package functions.
    /// </summary>
    protected virtual IEnumerable<IGrouping<string, OpenApiOperationDescription>>
      GroupOperationsPerSchemaForPackageFunction(
        GlobalState                        owner,
        ExecutionOptions executionOptions,
        SwaggerSpecification               swaggerSpecification,
        List<OpenApiOperationDescription>  operationsAlreadyAdded)
    {
      // Keys are (path, method) pairs compared with ordinal, case-sensitive string equality. The
      // set is filled eagerly, before the lazy query below, so later changes to
      // operationsAlreadyAdded do not affect the returned sequence.
      var operationIdsAdded = new HashSet<(string path, string method)>();

      foreach (var addedOp in operationsAlreadyAdded)
      {
        operationIdsAdded.Add(
          new(addedOp.Path, addedOp.Method));
      }

      // Filtering and grouping are deferred until the result is enumerated. An operation becomes a
      // package function only if its path holds no '{', it was not already used for a table, and
      // its method's package-function flag is set.
      return swaggerSpecification.
               SwaggerDocument.
               Operations.
               Where
               (
                 op =>
                 {
                   // Exclude: GET/POST/PUT/PATCH/DELETE .../by/{id}
                   if (op.Path.Contains("{"))
                   {
                     return false;
                   }

                   if
                   (
                     operationIdsAdded.Contains(
                       new(op.Path, op.Method))
                   )
                   {
                     // An exact path and method match with an operation already used for a table
                     // excludes it, so one endpoint is not exposed twice.
                     return false;
                   }

                   // Whatever is left is decided by the package-function flags alone.
                   return
                     GetIncludeOperationForPackageFunction(
                       owner, executionOptions, op);
                 }
               ).
               GroupBy(x => x.GetSchema());
    }

    /// <summary>
    /// Determines whether to include the operation. Implementation can choose whether a method is ignored or used as Select, Insert, Update or Delete.
    /// </summary>
    /// <param name="owner">The owner of resources.</param>
    /// <param name="operation">The operation to test for inclusion.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <returns>Indication whether the path/method should be included.</returns>
    protected bool GetIncludeOperationForPackageFunction(
      GlobalState                        owner,
      ExecutionOptions                   executionOptions,
      OpenApiOperationDescription        operation)
    {
      // Unlike the table check, the mapping has no select or single-table context. Any method
      // other than the five lowercase names uses the exotic package-function flag.
      return
        operation.Method switch
        {
          "get"    =>
            IncludeHttpGetEndpointsAsPackageFunction,
          "post"   =>
            IncludeHttpPostEndpointsAsPackageFunction,
          "put"    =>
            IncludeHttpPutEndpointsAsPackageFunction,
          "patch"  =>
            IncludeHttpPatchEndpointsAsPackageFunction,
          "delete" =>
            IncludeHttpDeleteEndpointsAsPackageFunction,
          _        =>
            IncludeExoticHttpEndpointsAsPackageFunction
        };
    }

    /// <summary>
    /// Determines the operation name.
    /// </summary>
    /// <param name="owner">The owner of resources.</param>
    /// <param name="operation">The operation to name.</param>
    /// <param name="path">The path.</param>
    protected string GetOperationGroupName(
      GlobalState                        owner,
      ExecutionOptions                   executionOptions,
      OpenApiOperationDescription        operation,
      string?                            path,
      bool                               useOperationIdWhenPossible,
      string?                            apiUrlPrefixTrim = null)
    {
      // The parameter is declared non-nullable; a null that gets through anyway raises a system
      // exception with a fixed code rather than a null dereference further down.
      if (operation is null)
      {
        throw
          new DraritixSystemException(
            owner,
            executionOptions,
            "itgensgr131",
            "Missing operation.");
      }

      string operationGroupName;

      // Holds the camel-cased suffix derived from the JSON path; it stays null when no path is
      // given.
      string? pathPartOperationGroupName;

      // A JSON path, when given, becomes a name suffix: array markers are removed by replacing
      // them with null, then the rest is camel-cased with '.' as separator.
      if (!string.IsNullOrEmpty(path))
      {
        // supporting multiple JSON paths to array
        path = path.Replace(JSON_PATH_ARRAY, null);

        pathPartOperationGroupName =
          path.
            GetCamelCaseName(
              owner, executionOptions, '.');
      }
      else
      {
        pathPartOperationGroupName = null;
      }

      // The operation id wins when requested and present, with the path suffix joined by '_'.
      // Example: id listPets with suffix S gives listPets_S, and without a suffix just listPets.
      if
      (
        useOperationIdWhenPossible    &&
        operation.Operation != null   &&
        !string.IsNullOrEmpty(operation.Operation.OperationId)
      )
      {
        if (string.IsNullOrEmpty(pathPartOperationGroupName))
        {
          operationGroupName = operation.Operation.OperationId;
        }
        else
        {
          operationGroupName =
            operation.Operation.OperationId + "_" +
            pathPartOperationGroupName;
        }
      }
      else
      {
        // Otherwise the name is built from method and path. The API prefix is cut only when the
        // path starts with it, then leading slashes are trimmed.
        var opPath = operation.Path;

        if
        (
          !string.IsNullOrEmpty(apiUrlPrefixTrim) &&
          opPath.StartsWith(apiUrlPrefixTrim)
        )
        {
          opPath = opPath.Substring(
                           apiUrlPrefixTrim.Length);
        }

        opPath = opPath.TrimStart('/');

        var indexQuestionMark = opPath.IndexOf('?');

        // The query string is dropped only when '?' sits after the first character; a '?' at index
        // 0 is left in place.
        if (indexQuestionMark > 0)
        {
          opPath = opPath.Substring(
            0,
            indexQuestionMark);
        }

        // The method is lowercased and starts the name. A null method adds nothing, because string
        // concatenation and StringBuilder.Append both ignore null.
        var opMethod = operation.Method?.ToLower();

        // The last slash splits the path into a prefix and a final segment. A path with no inner
        // slash after trimming, such as "pets", goes to the outer else branch.
        var byIndex = opPath.LastIndexOf('/');

        if (byIndex > 0)
        {
          var partToEnableUs =
            opPath.Substring(byIndex + 1);
          
          opPath = opPath.Substring(0, byIndex);

          var allPathParts =
            partToEnableUs.
              Split('/');

          if (allPathParts.Length >= 1)
          {
            // The name is assembled as method, then each prefix segment, then the final segment.
            // Example: GET /pets/{petId}/toys gives "get" + camel(pets) + "By" + camel(petId) +
            // camel(toys).
            var sbn = new StringBuilder(256);

            sbn.Append(opMethod);

            var byAdded = false;

            if (!string.IsNullOrEmpty(opPath))
            {
              foreach (var p in opPath.Split('/'))
              {
                // Braces are stripped so {petId} contributes petId. The first segment shortened
                // this way triggers a single "By" for the whole name.
                var cp = p.Trim('{', '}');

                if (!byAdded && cp.Length != p.Length)
                {
                  byAdded = true;
                  sbn.Append("By");
                }

                cp =
                  cp.GetCamelCaseName(
                    owner,
                    executionOptions,
                    OperationGroupNameCamelCaseSeparators);

                sbn.Append(cp);
              }

              // The path suffix is appended after the prefix segments but before the final
              // segment. With suffix S, the example above becomes get + camel(pets) + By +
              // camel(petId) + _S + camel(toys).
              if (!string.IsNullOrEmpty(pathPartOperationGroupName))
              {
                sbn.Append("_");
                sbn.Append(pathPartOperationGroupName);
              }
            }

            // For the final segment, text from the first '.' onward is dropped when the dot is not
            // the first character (items.json gives items), then braces are trimmed. "By" is added
            // here only if no earlier segment added it and the result is shorter than the raw
            // segment.
            foreach (var p1 in allPathParts)
            {
              var indexDot = p1.IndexOf('.');

              string opGroupName;

              if (indexDot > 0)
              {
                opGroupName = p1.Substring(0, indexDot);
              }
              else
              {
                opGroupName = p1;
              }

              opGroupName = opGroupName.Trim('{', '}');

              if (!byAdded && opGroupName.Length != p1.Length)
              {
                byAdded = true;
                sbn.Append("By");
              }

              opGroupName =
                opGroupName.
                  GetCamelCaseName(
                    owner,
                    executionOptions,
                    OperationGroupNameCamelCaseSeparators);

              sbn.Append(opGroupName);
            }

            operationGroupName = sbn.ToString();
          }
          else
          {
            // Method, camel-cased prefix path and, when present, '_' plus the path suffix.
            if (!string.IsNullOrEmpty(pathPartOperationGroupName))
            {
              operationGroupName =
                opMethod +
                opPath.GetCamelCaseName
                  (owner, executionOptions, OperationGroupNameCamelCaseSeparators) +
                "_" +
                pathPartOperationGroupName;
            }
            else
            {
              operationGroupName =
                opMethod +
                opPath.GetCamelCaseName
                  (owner, executionOptions, OperationGroupNameCamelCaseSeparators);
            }
          }
        }
        else
        {
          // Single-segment path: method plus camel-cased path, with '_' and the suffix when
          // present. Example: GET /pets with no suffix gives "get" + camel(pets).
          if (!string.IsNullOrEmpty(pathPartOperationGroupName))
          {
            operationGroupName =
              opMethod +
              opPath.GetCamelCaseName
                (owner, executionOptions, OperationGroupNameCamelCaseSeparators) +
              "_" +
              pathPartOperationGroupName;
          }
          else
          {
            operationGroupName =
              opMethod +
              opPath.GetCamelCaseName
                (owner, executionOptions, OperationGroupNameCamelCaseSeparators);
          }
        }
      }

      return operationGroupName;
    }

    /// <summary>
    /// Adds fields based on the retrieved schema.
    /// </summary>
    private void FromSchemaAddFields(
      GlobalState                                      owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep?                                sqlExecutionStep,
      ObjectDefinition                                 objectDefinition,
      string? fullQualifiedName,
      JsonSchema                                       schema,
      string? objectBaseJsonPath,
      string? basePath,
      int                                              maxDepth,
      bool                                             valueCanBeNull,
      bool                                             treatArrayAsObject,
      HashSet<string> pathsAlreadyAdded)
    {
      // strip '][' from object base path so an array can be followed by a property of which the name can start with a number
      // - example base path from offerup api MobileSchemas.results[item][100100008].price.[[item]]

      string[]? objectBaseJsonPathParts;

      // Entry point for the schema walk: turns both dotted paths into part arrays and starts the
      // recursion at level 0 with no field path or prefix. Example: a[x][y].b becomes a[x].[y].b
      // and splits into a[x], [y], b.
      if (!string.IsNullOrEmpty(objectBaseJsonPath))
      {
        if
        (
          objectBaseJsonPath.Contains("][")
        )
        {
          objectBaseJsonPath = objectBaseJsonPath.Replace("][", "].[");
        }

        objectBaseJsonPathParts = objectBaseJsonPath.Split('.');
      }
      else
      {
        objectBaseJsonPathParts = null;
      }

      string[]? basePathParts;

      if (!string.IsNullOrEmpty(basePath))
      {
        // basePath splits on both '][' and '.', so a[x][y].b gives a[x, y], b. That is 3 parts,
        // the same count as the object base path's, and the stub check later compares only these
        // counts.
        if
        (
          basePath.Contains("][")
        )
        {
          basePathParts =
            basePath.Split(new[] { "][", "." }, StringSplitOptions.None);
        }
        else
        { 
          basePathParts =
            basePath.Split('.');
        }
      }
      else
      {
        basePathParts = null;
      }

      // Nullability starts as the caller's flag or the root schema's. An unspecified IsNullableRaw
      // (null) counts as nullable, because only an explicit false is excluded; the same rule is
      // applied at every recursive step below.
      FromSchemaAddFields
      (
        owner,
        executionOptions,
        sqlExecutionStep,
        objectDefinition,
        fullQualifiedName,
        schema,
        null,
        null,
        objectBaseJsonPathParts,				
        basePathParts,
        0,
        maxDepth,
        valueCanBeNull
         || schema.IsNullableRaw != false,
        treatArrayAsObject,
        basePath,
        null,
        null,
        pathsAlreadyAdded
        );
    }

    /// <summary>
    /// Recursive worker. In this method, level rises only when an array is entered, and the walk
    /// stops once level reaches maxDepth. fieldNamePrefix and parentFullPathParts carry the name
    /// and JSON path built so far, and pathsAlreadyAdded is shared by every call so each path
    /// yields at most one field.
    /// </summary>
    private void FromSchemaAddFields(
      GlobalState                                      owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep?                                sqlExecutionStep,
      ObjectDefinition                                 objectDefinition,
      string? fullQualifiedName,
      JsonSchema                                       schema,
      string? fieldPath,
      string? fieldNamePrefix,
      string[]? objectBaseJsonPathParts,
      string[]? basePathParts,
      int                                              level,
      int                                              maxDepth,
      bool                                             valueCanBeNull,
      bool                                             treatArrayAsObject,
      string? backupBasePath, /* temporarily for diagnostics */
      string? parentFieldNamePrefix,
      string?[]? parentFullPathParts,
      HashSet<string> pathsAlreadyAdded)
    {
      // Any failure below is annotated with table and position details in the catch and then
      // rethrown.
      try
      {
        // allow scraping to maximum depth.
        if (level >= maxDepth)
        {
          // With maxDepth 0 nothing is added. With maxDepth 1 an array's items are never visited,
          // because entering the array raises level to 1 before the item schema is walked.
          return;
        }

        // References are resolved to the schema they point to before any type checks, so the
        // checks below see the real schema.
        if (schema.ActualSchema != null)
        {
          schema = schema.ActualSchema;
        }

        // Entering an array appends JSON_PATH_ARRAY to the parent name and path parts. If either
        // one is missing, both restart as just the marker. Each array entered costs one level of
        // depth.
        if (schema.IsArray)
        {
          if
          (
            !string.IsNullOrEmpty(parentFieldNamePrefix) &&
            parentFullPathParts != null
          )
          {
            parentFieldNamePrefix += JSON_PATH_ARRAY;

            parentFullPathParts =
              parentFullPathParts.Append(JSON_PATH_ARRAY).ToArray();
          }
          else
          {
            parentFieldNamePrefix = JSON_PATH_ARRAY;

            parentFullPathParts =
              new string?[] { parentFieldNamePrefix };
          }

          level++;
        }

        // Composition and item schemas are followed while level is within the object base path's
        // part count, or at any level for non-array schemas. IsJsonPathToBeDescended can still
        // refuse per field path. Only the first present of allOf, oneOf, reference and item is
        // followed, at the same level.
        if
        (
          level <=
          (objectBaseJsonPathParts?.Length ?? 0) ||
          schema.Type != JsonObjectType.Array
        )
        {
          if
          (
            IsJsonPathToBeDescended(
              owner,
              executionOptions,
              fullQualifiedName,
              fieldPath)
          )

            if
            (
              schema.AllOf != null && schema.AllOf.Count > 0)
            {
              foreach (var subSchema in schema.AllOf)
              {
                // Each allOf member is walked with the same prefix and path, so its fields merge
                // into this object; repeated paths are skipped through the shared set.
                FromSchemaAddFields(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  objectDefinition,
                  fullQualifiedName,
                  subSchema,
                  fieldPath,
                  fieldNamePrefix,
                  objectBaseJsonPathParts,
                  basePathParts,
                  level,
                  maxDepth,
                  valueCanBeNull || subSchema.IsNullableRaw !=
                  false,
                  treatArrayAsObject,
                  backupBasePath,
                  parentFieldNamePrefix,
                  parentFullPathParts,
                  pathsAlreadyAdded);
              }
            }
            else if
            (schema.OneOf != null && schema.OneOf.Count > 0)
            {
              foreach (var subSchema in schema.OneOf)
              {
                // Every oneOf alternative is walked, so the table receives the union of the
                // alternatives' fields. The first alternative to reach a path defines that field.
                FromSchemaAddFields(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  objectDefinition,
                  fullQualifiedName,
                  subSchema,
                  fieldPath,
                  fieldNamePrefix,
                  objectBaseJsonPathParts,
                  basePathParts,
                  level,
                  maxDepth,
                  valueCanBeNull ||
                  subSchema.IsNullableRaw !=
                  false,
                  treatArrayAsObject,
                  backupBasePath,
                  parentFieldNamePrefix,
                  parentFullPathParts,
                  pathsAlreadyAdded);
              }
            }
            else if
            (schema.Reference != null)
            {
              // The reference is followed with nullability widened by the referenced schema's own
              // flag.
              FromSchemaAddFields(
                owner,
                executionOptions,
                sqlExecutionStep,
                objectDefinition,
                fullQualifiedName,
                schema.Reference, fieldPath,
                fieldNamePrefix,
                objectBaseJsonPathParts,
                basePathParts,
                level,
                maxDepth,
                valueCanBeNull ||
                schema.Reference.IsNullableRaw !=
                false,
                treatArrayAsObject,
                backupBasePath,
                parentFieldNamePrefix,
                parentFullPathParts,
                pathsAlreadyAdded);
            }
            else if
            (schema.Item != null)
            {
              // Array items are walked with the level already raised and the array marker already
              // in the path parts.
              FromSchemaAddFields(
                owner,
                executionOptions,
                sqlExecutionStep,
                objectDefinition,
                fullQualifiedName,
                schema.Item, fieldPath,
                fieldNamePrefix,
                objectBaseJsonPathParts,
                basePathParts,
                level,
                maxDepth,
                valueCanBeNull ||
                schema.Item.IsNullableRaw !=
                false,
                treatArrayAsObject,
                backupBasePath,
                parentFieldNamePrefix,
                parentFullPathParts,
                pathsAlreadyAdded);
            }
        }
             
        {
          // This block runs whatever the branch above did. Every schema reached gets either its
          // properties or one leaf field, and its additional properties in both cases.
          var properties = schema.GetActualPropertiesSafe();

          if (properties != null && properties.Count > 0)
          {
            // Property schemas go to the overload that takes a collection, with nullability
            // widened by this schema's own flag.
            FromSchemaAddFields(
              owner,
              executionOptions,
              sqlExecutionStep,
              objectDefinition,
              fullQualifiedName,
              properties.Values,
              fieldPath,
              fieldNamePrefix,
              objectBaseJsonPathParts,
              basePathParts,
              level,
              maxDepth,
              valueCanBeNull ||
              schema.IsNullableRaw != false,
              treatArrayAsObject,
              backupBasePath,
              parentFieldNamePrefix,
              parentFullPathParts,
              pathsAlreadyAdded);
          }
          else
          {
            // No properties means a leaf. Its type is resolved with JSON converters taken into
            // account, and a Null flag is cleared, so Integer|Null is handled as Integer.
            var (newSchemaType, typeName) =
              GetJsonTypeNameIncludingJsonConvertors(
                owner,
                executionOptions,
                schema);

            if ((newSchemaType & JsonObjectType.Null) ==
                JsonObjectType.Null)
            {
              newSchemaType &= ~JsonObjectType.Null;
            }

            switch (newSchemaType)
            {
              case JsonObjectType.Integer:
              case JsonObjectType.String:
              case JsonObjectType.Boolean:
              case JsonObjectType.Number:
              case JsonObjectType.File:
                {
                  // The field is nullable unless the schema is a required property and no ancestor
                  // made it nullable.
                  var nullable =
                    valueCanBeNull ||
                    schema is not JsonSchemaProperty jsp ||
                    !jsp.IsRequired;

                  var fnp =
                    fieldNamePrefix;
                  var fp =
                    parentFullPathParts;

                  // Without a prefix, as for a bare scalar response, a name is chosen: the
                  // object's first field is DOCUMENT for binary data or TEXT otherwise, and any
                  // later one is value.
                  if (string.IsNullOrEmpty(fnp))
                  {
                    if (objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep).Count == 0)
                    {
                      if (schema.IsBinary)
                      {
                        fnp = "DOCUMENT";
                      }
                      else
                      {
                        fnp = "TEXT";
                      }
                    }
                    else
                    {
                      fnp = "value";
                    }
                  }

                  // The name is then adjusted for depth and length and cased according to the
                  // resolved type; these helpers produce the final column name.
                  fnp =
                    FromSchemaAdjustFieldNameToDepthAndLength
                    (
                      owner,
                      executionOptions,
                      sqlExecutionStep,
                      objectDefinition,
                      fnp
                    );

                  var nameForField =
                    FromSchemaAdjustFieldNameCasing(
                      owner,
                      executionOptions,
                      newSchemaType,
                      typeName,
                      "itgensgr196",
                      fullQualifiedName,
                      fnp);

                  // The JSON path is built from the object base parts and the parent path parts,
                  // with a count returned alongside it that the stub check uses.
                  var (pathNoIndex, indexCount) =

                    GetJsonPathWithoutIndex(
                      owner,
                      executionOptions,
                      objectBaseJsonPathParts,
                      fp);

                  // An empty path is stored as ::self, so it still gives a key for deduplication
                  // and a path for the field.
                  if (string.IsNullOrEmpty(pathNoIndex))
                  {
                    pathNoIndex = "::self";
                  }

                  // Only the first schema to reach a path adds a field; later ones, such as other
                  // oneOf alternatives or allOf members, are ignored.
                  if (!pathsAlreadyAdded.Contains(pathNoIndex))
                  {
                    // Stub when the object base parts minus the base parts minus indexCount come
                    // to zero. Example: 3 - 2 - 1 = 0 is a stub; with no index the result is 1,
                    // not a stub. A null array counts as 0.
                    var isStub =

                      (objectBaseJsonPathParts?.Length ?? 0) -
                      (basePathParts?.Length ?? 0) -
                        indexCount ==
                        0;

                    // A max length is passed only when IsMaxLengthApplicable accepts the final
                    // name. The schema description is carried over to the field.
                    AddField
                    (
                      owner,
                      executionOptions,
                      sqlExecutionStep,
                      objectDefinition,
                      fnp,
                      nameForField,
                      nullable,
                      null,
                      null,
                      null,
                      pathNoIndex,
                      null,
                      null,
                      null,
                      null,
                      isStub,
                      IsMaxLengthApplicable(nameForField)
                        ? schema.MaxLength
                        : null,
                      schema.Description,
                      null,
                      null,
                      null,
                      null,
                      null,
                      null,
                      null,
                      null,
                      null,
                      null,
                      null,
                      null,
                      null,
                      null,
                      null,
                      false);

                    // The path is recorded right after the field is added, so the set always
                    // matches the fields already created.
                    pathsAlreadyAdded.Add(pathNoIndex);
                  }
                  break;
                }
              // Object, array or untyped leaves get no field. An error is traced with the table
              // name and the walk continues with additional properties.
              default:
                {
                  string message =
                    $"Unknown path '{fieldPath}' to retrieve fields from schema on '{fullQualifiedName}'.";

                  DraritixTrace
                    .WriteLine(
                        owner,
                        executionOptions,
                        message,
                        "itgensgr096",
                        null,
                        null,
                        null,
                        null,
                        LoggingLevel.Error,
                        null,
                        null,
                        fullQualifiedName);

                  break;
                }
            }
            ;
          }

          {
            // An additional-properties schema is resolved and walked with the same prefix and
            // path, so its fields land at this level.
            if
            (
              schema.AdditionalPropertiesSchema is not null
            )
            {
              var expanded =
                schema.AdditionalPropertiesSchema.ActualSchema;

              FromSchemaAddFields(
                owner,
                executionOptions,
                sqlExecutionStep,
                objectDefinition,
                fullQualifiedName,
                expanded, fieldPath,
                fieldNamePrefix,
                objectBaseJsonPathParts,
                basePathParts,
                level,
                maxDepth,
                valueCanBeNull ||
                expanded.IsNullableRaw !=
                false,
                treatArrayAsObject,
                backupBasePath,
                parentFieldNamePrefix,
                parentFullPathParts,
                pathsAlreadyAdded);
            }
          }
        }
        ;
      }
      catch (Exception ex)
      {
        // Catalog, schema, table, prefix, field path, level and max depth are attached to the
        // exception data. Because every recursive call has this catch, each frame the exception
        // passes through adds its own values under the same keys.
        ex.Data.AddOrKeepUntyped
        (
          owner,
          executionOptions,
          "draritix-swagger-get-fields-catalog",
          objectDefinition.CatalogName,
          false
        );

        ex.Data.AddOrKeepUntyped
        (
          owner,
          executionOptions,
          "draritix-swagger-get-fields-schema",
          objectDefinition.SchemaName,
          false
        );

        ex.Data.AddOrKeepUntyped
        (
          owner,
          executionOptions,
          "draritix-swagger-get-fields-table",
          objectDefinition.TableName,
          false
        );

        ex.Data.AddOrKeepUntyped
        (
          owner,
          executionOptions,
          "draritix-swagger-get-fields-name-prefix",
          fieldNamePrefix,
          false
        );

        ex.Data.AddOrKeepUntyped
        (
          owner,
          executionOptions,
          "draritix-swagger-get-fields-field-path",
          fieldPath,
          false
        );

        ex.Data.AddOrKeepUntyped
        (
          owner,
          executionOptions,
          "draritix-swagger-get-fields-level",
          level,
          false
        );

        ex.Data.AddOrKeepUntyped
        (
          owner,
          executionOptions,
          "draritix-swagger-get-fields-max-depth",
          maxDepth,
          false
        );

      // A plain throw rethrows the same exception with its original stack trace.
      throw;
      }
    }
    #endregion OData retrieval

    /// <summary>
    /// JSON paths to not be descended when encountered while populating the
    /// metadata.
    /// </summary>
    protected virtual IgnoreRuleForType[] JsonPathsNotToBeDescended
    {
      get
      {
        // Virtual, so a provider can supply its own rules in place of the base value returned
        // here.
        return
          dus;
      }
    }
  }
