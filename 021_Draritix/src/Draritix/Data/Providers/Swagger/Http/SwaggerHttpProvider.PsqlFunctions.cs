/*
 * Part of the Swagger HTTP provider that sets a fixed JSON path depth, registers container
 * metadata from Swagger specifications, and names and dispatches PSQL functions built from
 * operations. Metadata registration fetches the specifications using the data container's
 * connection attributes, then hands them to the schema importer. The static dispatcher checks the
 * call's tag and provider, then runs the operation on that provider instance.
 */
using System.Collections.Generic;

using Microsoft.Extensions.ObjectPool;


using NSwag;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Swagger.Http
{
  /// <summary>
  /// Provides access as a source or destination using the Swagger/OpenAPI protocol based on an HTTP(S) connection.
  /// </summary>
  public abstract partial class SwaggerHttpProvider : JsonProviderFromHttpWithOAuthBase, ISwaggerProvider
  {
    /// <inheritdoc cref="JsonProviderBase.GetMaxJsonPathLevelFields"/>
    protected virtual int GetMaxJsonPathLevelFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SwaggerObjectDefinition objectDefinition)
    {
      // The limit is always 7 here; overrides can vary it per object definition.
      return 7;
    }

    private void RegisterDataContainerMetadataSwagger(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata)
    {
      // If DataContainer is null, null connection attributes are passed to the specification
      // lookup.
      SwaggerSpecification[] swaggerSpecifications =
        GetSwaggerSpecification(
          owner, executionOptions, sqlExecutionStep,
          DataContainer?.GetConnectionAttributes(owner, executionOptions, true, out var shouldReconnect));

      // The importer gets this provider and every specification and fills dataContainerMetadata.
      App.Discretion.SwaggerSchemaImporter
        .RegisterDataContainerMetadataSwagger(
          owner, executionOptions, sqlExecutionStep, this, swaggerSpecifications, dataContainerMetadata);
    }

    /// <inheritdoc cref="SwaggerProvider.GetPSqlFunctionName"/>
    protected virtual (string psqlFunctionName, bool isFunction, string originalOperationId) GetPSqlFunctionName(GlobalState owner, ExecutionOptions executionOptions, OpenApiOperationDescription operationDescription, string defaultPackageName)
    {
      var swaggerDerivedFunctionName =
        operationDescription.Operation.OperationId;

      // isFunction is always true, and the third element keeps the raw OperationId beside the
      // normalized identifier.
      return (SqlUtility.NormalizeNameAsIdentifier(owner, executionOptions, swaggerDerivedFunctionName), true, swaggerDerivedFunctionName);
    }

    private static object CallSwaggerOperationPSqlFunction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object> arguments, IDataProvider callingProvider, object tag)
    {
      // A null or differently typed tag fails with itgensgr172.
      if (tag is not SwaggerOperationTag swaggerOperationDescription)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgensgr172", "Invalid tag.");
      }

      // The call runs on this instance, so it must be a SwaggerHttpProvider.
      if (callingProvider is not SwaggerHttpProvider swaggerNativeProvider)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgensgr173", "Invalid calling provider.");
      }

      return swaggerNativeProvider.CallSwaggerOperationPSql(owner, executionOptions, sqlExecutionStep, queryStatePerExecution, arguments, callingProvider, swaggerOperationDescription);
    }
  }
}
