/*
 * Enumerates catalog metadata for TDS clients: function entries across service-provider
 * containers, and the input parameters of one stored procedure. Both methods first await a data
 * context, then read database metadata from its connection manager, and yield nothing when that
 * metadata is null. Functions come from two sources per container: object definitions typed as
 * functions, and routines returned by GetRoutines, which are listed under a fixed "Custom" schema.
 * Parameters are found by mapping the requested schema and name back to a package and routine
 * name, then searching "Custom" routines first and the provider's predefined PSQL packages second.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Antlr4.Runtime;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql;
using Draritix.UniversalSQL.Server.DataModel;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;
using static Draritix.Basics.Helpers;
using static Draritix.Basics.StringifyFormat;


namespace Draritix.UniversalSQL.Server.Integration;

public abstract partial class TdsServerHelper: ITdsServerHelper
{
    /// <summary>
    /// Asynchronuously builds the TdsServerFunctions for all supported table functions.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="databaseName">Database name.</param>
    /// <returns>Functions to the schema.</returns>
    public async IAsyncEnumerable<TdsServerFunction> GetFunctionsAsync
        (GlobalState         owner
        ,ExecutionOptions    executionOptions
        ,SqlExecutionStep    sqlExecutionStep
        ,string              databaseName
		) 
    {
        // Holds only the item currently being yielded; each one is a newly constructed instance,
        // so earlier yielded items are not overwritten.
        TdsServerFunction result = null;

        // ConfigureAwait(false) lets the rest of the iterator continue without returning to the
        // caller's synchronization context.
        var dataContext =
              (await GetDataContext(owner, executionOptions, sqlExecutionStep).ConfigureAwait(false)).DataContext;

        // When this is null the whole enumeration ends empty without error.
        var databaseMetadata =
            dataContext.GetConnectionManager(owner, executionOptions).GetDatabaseMetadata(owner, executionOptions, null);

        // Captured once so every entry without stored dates gets the same timestamp; IL routines
        // use it for both creation and modification.
        var startTimeUtc = DateTime.UtcNow;

        // One counter is shared by both sources and all containers, so numbering is continuous:
        // two definitions in the first container followed by one routine get 0, 1 and 2.
        var ordinal = 0;

        if (databaseMetadata != null)
        {
            //
            // Native Draritix table functions.
            //

            foreach(var currentContainer in databaseMetadata.Values.Where(m => m.OriginatingProvider?.IsServiceProvider??false))
            {
                // Definitions whose table type starts with "function", and table and pipelined table
                // functions, are taken; the switch below rejects any such type it does not map
                // instead of silently skipping it.
                foreach (var objectDefinition in currentContainer.ObjectDefinitions.Where(m => (m.TableType?.StartsWith("function")??false) || m.TableType == "tablefunction" || m.TableType == "piplinedtablefunction"))
                {
                    string objectType;

                    // Maps the internal table type to a SQL Server object type code: "function"
                    // becomes FN, "tablefunction" becomes TF, and "piplinedtablefunction" becomes
                    // IF.
                    switch (objectDefinition.TableType)
                    {
                        case "function":
                            objectType = "FN";
                            break;

                        case "tablefunction":
                            objectType = "TF";
                            break;

                        case "piplinedtablefunction":
                            objectType = "IF";
                            break;

                        default:
                            // The unmapped type is passed both into the translated message and as
                            // the last argument; throwing ends the enumeration after any functions
                            // already yielded.
                            throw new DraritixTdsException
                            (owner, executionOptions, "itgentsr046", FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "fenladex_uss_tsr046_msg_par1"), objectDefinition.TableType), null, null, objectDefinition.TableType.ToString());
                    }

                    // A null or empty schema falls back to "dbo", and that same name is used when
                    // building the URN.
                    var schemaName = !string.IsNullOrEmpty(objectDefinition.SchemaName) ? objectDefinition.SchemaName : "dbo";

                    // The outer filter already keeps only service-provider containers, so here
                    // this comes down to whether the public source definition is blank.
                    var disabled = currentContainer.OriginatingProvider?.IsServiceProvider == true && string.IsNullOrWhiteSpace(objectDefinition.PublicSourceDefinition);

                    // Missing creation or update dates fall back to the enumeration's start time.
                    result =
                        new TdsServerFunction
                            (owner
                            ,executionOptions
                            ,objectDefinition.TableName
                            ,schemaName
                            ,TdsServerFunction.GetUrn(owner, executionOptions, ServerHostName, databaseName, schemaName, objectDefinition.TableName)
                            ,ordinal++
                            ,objectType
                            ,disabled
                            ,false
                            ,objectDefinition.CreationDateUtc ?? startTimeUtc
                            ,objectDefinition.LastUpdateDateUtc ?? startTimeUtc
                            ,objectDefinition.Description
                        );

                    yield return result;
                }

                //
                // Draritix IL functions as table-functions.
                //

                {
                    // All IL routines are reported under this schema, which is also the package
                    // name GetStoredProcedureParametersAsync checks when it looks up their
                    // parameters.
                    const string schemaName = "Custom";

                    var dmlObjectSpecs =
                        GetRoutines(owner, executionOptions, sqlExecutionStep, currentContainer, false);

                    foreach(var dmlObjectSpec in dmlObjectSpecs)
                    {
                        // Pipelined routines are reported as IF and every other routine as FN; TF
                        // is never produced here.
                        result =
                            new TdsServerFunction
                                (owner
                                ,executionOptions
                                ,dmlObjectSpec.Name
                                ,schemaName
                                ,TdsServerFunction.GetUrn(owner, executionOptions, ServerHostName, databaseName, schemaName, dmlObjectSpec.Name)
                                ,ordinal++
                                ,dmlObjectSpec.ObjectType == "piplinedtablefunction" ? "IF" : "FN"
                                ,false
                                ,false
                                ,startTimeUtc // No creation date.
                                ,startTimeUtc // No modification date.
                                ,null
                            )
                        {
                            SourceDefinition = TdsServerFunction.CreateFunctionScript(dmlObjectSpec.PublicSourceDefinition)
                        };

                        yield return result;
                    }
                }
            }
        }
	}

    /// <summary>
    /// Asynchronuously builds the TdsServerStoredProcedures for all supported table functions.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="databaseName">Database name.</param>
    /// <param name="schemaName">Schema name.</param>
    /// <param name="storedProcedureName">StoredProcedure name.</param>
    /// <returns>TdsServerStoredProcedures to the schema.</returns>
    public async IAsyncEnumerable<TdsServerStoredProcedureParameter> GetStoredProcedureParametersAsync
        (GlobalState      owner
        ,ExecutionOptions executionOptions
        ,SqlExecutionStep sqlExecutionStep
        ,string           databaseName
        ,string           schemaName
        ,string           storedProcedureName
        ) 
    {
        var result = default(TdsServerStoredProcedureParameter);

        // The mapper returns a four-part tuple; only the package name and the routine name are
        // used.
        var (
            _, 
            packageName,
            storedProcedureNameN,
            _
            ) =
            ObjectNameMapper.GetDraritixObjectNameFromMappedObjectName
                (owner
                ,executionOptions
                ,sqlExecutionStep
                ,null
                ,schemaName
                ,storedProcedureName
                ,null
                );

        // An unmappable name fails on the first MoveNextAsync, before a data context is obtained
        // and before anything is yielded.
        if (string.IsNullOrEmpty(storedProcedureNameN))
        {
            throw new DraritixSystemException
                (owner
                ,executionOptions
                ,"itgentsr054"
                ,"Could not map storedProcedure name."
                ); 
        }

        // Passed to CreateColumn so each parameter's column header is built for the negotiated TDS
        // version.
        var tdsVersion = 
            ServerConnectionStatistics.GetTdsVersion(owner, executionOptions);

        var dataContext =
              (await GetDataContext(owner, executionOptions, sqlExecutionStep).ConfigureAwait(false)).DataContext;

        var connectionManager = dataContext.GetConnectionManager(owner, executionOptions);
        
        var databaseMetadata =
            connectionManager.GetDatabaseMetadata(owner, executionOptions, null);

        // Counts only the parameters actually yielded; skipped parameters do not consume a number.
        var ordinal = 0;

        // Parameters are only reported when the connection requires the Draritix SQL engine;
        // otherwise the enumeration is empty.
        if (databaseMetadata != null && connectionManager.RequireDraritixSqlEngine)
        {
            //
            // Draritix PSQL functions as table-functions.
            //

            foreach (var dataContainerMetadata in databaseMetadata.Values)
            {
                // Containers without a provider are skipped for both lookups, including the
                // "Custom" routine search.
                if (dataContainerMetadata.OriginatingProvider == null)
                {
                    continue;
                }

                // Proper namespace.
                {
                    // Only the "Custom" package, compared case-insensitively, is searched among
                    // routines; the name also matches case-insensitively, and the first match wins
                    // if several routines share it.
                    var dmlObjectSpec =
                        string.Equals(packageName, "Custom", StringComparison.OrdinalIgnoreCase)
                            ? GetRoutines(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, true)
                                .FirstOrDefault(t => string.Equals(t.Name, storedProcedureNameN, StringComparison.OrdinalIgnoreCase))
                            : null;

                    if (dmlObjectSpec != null)
                    {
                        var tableFunctionParameters =
                            dmlObjectSpec.GetInputParameters(owner, executionOptions);

                        // A null parameter list is treated as empty, so the routine then yields no
                        // parameters.
                        foreach(var tableFunctionParameter in tableFunctionParameters??new TableFunctionParameterList())
                        {
                            var columnHeaderInfo =
                                CreateColumn(owner, executionOptions, tdsVersion, tableFunctionParameter);

                            // Parameters that CreateColumn cannot turn into a column header are
                            // left out, so the ordinals stay contiguous: of three parameters with
                            // the middle one skipped, the others get 0 and 1.
                            if (columnHeaderInfo == null)
                            {
                                continue;
                            }

                            result =
                                new
                                TdsServerStoredProcedureParameter
                                    (owner
                                    ,executionOptions
                                    ,TdsServerStoredProcedureParameter.GetUrn(owner, executionOptions, ServerHostName, databaseName, schemaName, storedProcedureName, tableFunctionParameter.Name)
                                    ,ordinal++
                                    ,columnHeaderInfo
                                    ,false
                                    );

                            yield return result;
                        }

                        // Ends the enumeration at the first container holding the routine, even if
                        // it has no parameters; later containers are not searched.
                        yield break;
                    }
                    else
                    {
                        // Otherwise the routine is looked up in the provider's PSQL packages,
                        // first by package name and then by function name within that package.
                        if (
                            !string.IsNullOrEmpty(packageName) &&
                            dataContainerMetadata.OriginatingProvider.GetPsqlPackages(owner, executionOptions, sqlExecutionStep).TryGetValue(packageName, out var psqlPackage) &&
                             psqlPackage.Functions.TryGetValue(storedProcedureNameN, out var predefinedFunction)
                           )
                        {
                            //
                            // PSQL function defined in Draritix SQL with PREDEFINED PACKAGE header.
                            //

                            if (predefinedFunction.Parameters != null)
                            {
                                // Same conversion and skipping rule as for "Custom" routines,
                                // using the function's declared parameters.
                                foreach (var tableFunctionParameter in predefinedFunction.Parameters)
                                {
                                    var columnHeaderInfo =
                                        CreateColumn(owner, executionOptions, tdsVersion, tableFunctionParameter);

                                    if (columnHeaderInfo == null)
                                    {
                                        continue;
                                    }

                                    result =
                                        new
                                        TdsServerStoredProcedureParameter
                                            (owner
                                            , executionOptions
                                            , TdsServerStoredProcedureParameter.GetUrn(owner, executionOptions, ServerHostName, databaseName, schemaName, storedProcedureName, tableFunctionParameter.Name)
                                            , ordinal++
                                            , columnHeaderInfo
                                            , false
                                            );

                                    yield return result;
                                }
                            }

                            // A match ends the search even when Parameters is null, giving an
                            // empty result; if no container matches at all, the enumeration also
                            // ends empty without raising an error.
                            yield break;
                        }
                    }
                }
            }
        }
	}
}
