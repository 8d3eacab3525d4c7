/*
 * Lists SQL Server–style catalog objects for TDS clients: database users, databases and function
 * parameters. Each method awaits GetDataContext for the execution step and asks that context's
 * connection manager for user information or database metadata. It then yields TdsServer objects
 * whose URNs are built from ServerHostName. When the needed information or metadata is null, the
 * sequence ends empty instead of failing.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Draritix.Sql;

using Draritix.Basics;
using Draritix.Cloud.Shared;
using Draritix.Data;
using Draritix.Data.Providers;
using Draritix.UniversalSQL.Server.DataModel;

using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

namespace Draritix.UniversalSQL.Server.Integration;

public abstract partial class TdsServerHelper : ITdsServerHelper
{
    /// <summary>
    /// Yields at most one user, built from the current connection's user information, or nothing
    /// when that information is null.
    /// </summary>
    public async IAsyncEnumerable<TdsServerDatabaseUser> GetDatabaseUsers(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string databaseName)
    {
        var dataContext =
            await GetDataContext(owner, executionOptions, sqlExecutionStep).ConfigureAwait(false);

        var connectionManager =
            dataContext.DataContext.GetConnectionManager(owner, executionOptions);

        var userInformation =
            connectionManager.GetUserInformation(owner, executionOptions);

        if (userInformation == null)
        {
            yield break;
        }

        // Creation and modification times get the same UTC timestamp, taken once here.
        var createDateTime = DateTime.UtcNow;
        // The single user receives id 5; the post-increment passes 5 to the constructor before
        // incrementing.
        var userId = 5;

        // A null log-on code falls back to "user", and a null full name falls back to that user
        // name.
        var userName = userInformation.LogOnCode ?? "user";
        var userType = "S"; // Internal Database User

        yield return
            new TdsServerDatabaseUser(
                owner,
                executionOptions,
                userName,
                userInformation.FullName ?? userName,
                userType,
                userId++,
                TdsServerDatabaseUser.GetUrn(owner, executionOptions, ServerHostName, databaseName, userName),
                createDateTime,
                createDateTime);
    }

    public async IAsyncEnumerable<TdsServerDatabase> GetDatabases(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        var dataContext =
            await GetDataContext(owner, executionOptions, sqlExecutionStep).ConfigureAwait(false);

        var connectionManager =
            dataContext.DataContext.GetConnectionManager(owner, executionOptions);

        // The version is read once before the loop, so every yielded database shares the same
        // MetadataVersion and the same data context as MetadataSource.
        var metadataVersion = dataContext.MetadataVersion;

        var databaseMetadata =
            connectionManager.GetDatabaseMetadata(owner, executionOptions);

        if (databaseMetadata == null)
        {
            yield break;
        }

        foreach (var databaseDescription in databaseMetadata.Values)
        {
            // Databases without an originating provider are skipped, since the object id and
            // service-provider flag are read from that provider.
            if (databaseDescription.OriginatingProvider == null)
            {
                continue;
            }

            var databaseName = databaseDescription.TdsDatabaseName;

            var result = new TdsServerDatabase(
                owner,
                executionOptions,
                ServerHostName,
                ((IBasicProviderInfo)databaseDescription.OriginatingProvider).ObjectId,
                databaseName,
                TdsServerDatabase.GetUrn(owner, executionOptions, ServerHostName, databaseName),
                databaseDescription.OriginatingProvider.IsServiceProvider,
                DateTime.UtcNow)
            {
                MetadataSource = dataContext,
                MetadataVersion = metadataVersion
            };

            yield return result;
        }
    }

    public async IAsyncEnumerable<TdsServerFunctionParameter> GetFunctionParameters(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string databaseName, string schemaName, string functionName)
    {
        // Item2 of the mapped name is the object kind and Item3 the function name; an empty name
        // throws before any data context is fetched.
        var mappedName =
            ObjectNameMapper.GetDraritixObjectNameFromMappedObjectName(owner, executionOptions, sqlExecutionStep, null, schemaName, functionName, null);

        var objectKind = mappedName.Item2;
        var functionNameN = mappedName.Item3;

        if (string.IsNullOrEmpty(functionNameN))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgentsr042", "Could not map function name.", null, null, databaseName, null, false, null, false, null, null, null, null, null, null, null, null, null);
        }

        // The TDS version is fetched once and passed to CreateColumn for every parameter.
        var tdsVersion =
            ServerConnectionStatistics.GetTdsVersion(owner, executionOptions);

        var dataContext =
            await GetDataContext(owner, executionOptions, sqlExecutionStep).ConfigureAwait(false);

        var databaseMetadata =
            dataContext.DataContext.GetConnectionManager(owner, executionOptions).GetDatabaseMetadata(owner, executionOptions);

        // The ordinal increases only when a parameter is yielded, so skipped parameters leave no
        // gaps: with three parameters where the second gives no column, the ordinals are 0 and 1.
        var parameterOrdinal = 0;

        if (databaseMetadata == null)
        {
            yield break;
        }

        // Databases are matched to the requested name by TDS database name, ignoring case.
        foreach (var databaseDescription in databaseMetadata.Values.Where(d => string.Equals(d.TdsDatabaseName, databaseName, StringComparison.OrdinalIgnoreCase)))
        {
            var objectDefinition =
                databaseDescription.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, null, objectKind, functionNameN);

            IDmlObjectSpec customFunction;

            // Routines are searched only when the kind is "Custom" and no object definition was
            // found; the name match ignores case.
            if (objectDefinition == null && string.Equals(objectKind, "Custom", StringComparison.OrdinalIgnoreCase))
            {
                customFunction =
                    GetRoutines(owner, executionOptions, sqlExecutionStep, databaseDescription, false)
                    .FirstOrDefault(d => string.Equals(d.Name, functionNameN, StringComparison.OrdinalIgnoreCase));
            }
            else
            {
                customFunction = null;
            }

            if (objectDefinition == null && customFunction == null)
            {
                continue;
            }

            // A found object definition supplies its table-function parameters; otherwise the
            // custom routine's input parameters are used.
            var parameters =
                objectDefinition != null
                ? objectDefinition.TableFunctionParameters
                : customFunction?.GetInputParameters(owner, executionOptions);

            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    var columnDataInfo = CreateColumn(owner, executionOptions, tdsVersion, parameter);

                    // Parameters for which CreateColumn returns null are left out of the result.
                    if (columnDataInfo == null)
                    {
                        continue;
                    }

                    yield return
                        new TdsServerFunctionParameter(
                            owner,
                            executionOptions,
                            TdsServerFunctionParameter.GetUrn(owner, executionOptions, ServerHostName, databaseName, schemaName, functionName, parameter.Name),
                            parameterOrdinal++,
                            columnDataInfo,
                            false);
                }
            }

            // The enumeration stops after the first matching database that defines the function,
            // even if that function has no parameters.
            yield break;
        }
    }
}
