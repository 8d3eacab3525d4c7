using Draritix.Basics;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

#if NET9_0_OR_GREATER
#else
using Draritix.Data.Utility;
#endif

namespace Draritix.Data;

#pragma warning disable 1591

/// <summary>
/// Data provider for the data dictionary.
/// </summary>
public partial class DataDictionaryProvider : GenericServiceDataProvider
{
    #region Private methods

    private IEnumerable<ISparseArray> GetRandomBlobSlices(
        GlobalState                    owner,
        ExecutionOptions               executionOptions,
        ObjectDefinition               objectDefinition,
        SqlExecutionStep               sqlExecutionStep,
        SparseArrayPool                sparseArrayPool,
        ParameterList?                 parameters)
    {
        long                count    = parameters?.GetValueOrDefault<int?>(owner, executionOptions, "count") ?? 0;

        long                first    = parameters?.GetValueOrDefault<int?>(owner, executionOptions, "first") ?? 1;
        long                stepSize = parameters?.GetValueOrDefault<int?>(owner, executionOptions, "stepSize") ?? 1;
        long                interval = parameters?.GetValueOrDefault<int?>(owner, executionOptions, "intervalMs") ?? 0;
        long                preDelay = parameters?.GetValueOrDefault<int?>(owner, executionOptions, "preDelayMs") ?? 0;
        long                postDelay = parameters?.GetValueOrDefault<int?>(owner, executionOptions, "postDelayMs") ?? 0;
        int?                length   = parameters?.GetValueOrDefault<int?>(owner, executionOptions, "randomBlobSize");

        string              fullyQualifiedName = objectDefinition?.GetFullQualifiedName(
                                                     owner,
                                                     executionOptions,
                                                     sqlExecutionStep
                                                 );

        if (preDelay > 0)
        {
            ThreadUtility.Sleep(
                owner,
                executionOptions,
                sqlExecutionStep,
                preDelay,
                "itgenddr034",
                "pre fetch sleep range",
                null,
                fullyQualifiedName,
                0,
                executionOptions.CancellationToken
            );
        }

        long nextIdValue = first;

        for (long i = 0; i < count; i++)
        {
            byte[]? buf          = length is > 0 ? DataUtility.RandomBlob(owner, executionOptions, length) : null;

            ISparseArray result =
                SparseArray.CreateWithPooling(
                    owner,
                    executionOptions,
                    3,
                    sparseArrayPool,
                    nextIdValue, DateTime.UtcNow, buf!
                );

            yield return result;

            if (interval > 0)
            {
                ThreadUtility.Sleep(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    interval,
                    "itgenddr035",
                    "post fetch sleep range",
                    null,
                    fullyQualifiedName,
                    0
                );
            }

            nextIdValue += stepSize;
        }

        if (postDelay > 0)
        {
            ThreadUtility.Sleep(
                owner,
                executionOptions,
                sqlExecutionStep,
                postDelay,
                "itgenddr036",
                "post fetch sleep range",
                null,
                fullyQualifiedName
            );
        }
    }

    private IEnumerable<ISparseArray> GetTrace(
        GlobalState                    owner
       ,ExecutionOptions               executionOptions
       ,IProviderManager               manager
       ,SparseArrayPool                sparseArrayPool)
    {
        bool allowOsProperties = LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);

        foreach (LoggedSessionIO session in manager.SessionGalvoDor.GetHistory())
        {
            if (!allowOsProperties
                && !string.IsNullOrEmpty(session.ProviderName)
                && KnownProviders.IsOsLevelProvider(owner, executionOptions, session.ProviderName))
            {
                continue;
            }

            ISparseArray current =
                SparseArray.CreateWithPooling(
                    owner,
                    executionOptions,
                    58,
                    sparseArrayPool,
                    session.DataContainerAlias,
                    session.Id,
                    session.Action,
                    session.ExecutionDateUtc,
                    session.DurationOnClockMs is { } clockMs
                        ? session.ExecutionDateUtc.AddMilliseconds(clockMs)
                        : null,
                    session.DurationOnClockMs,
                    session.DurationOnCpuMs,
                    session.DurationOnIoMs,
                    session.DurationOnSleepMs,
                    session.Successful,
                    session.Partition,
                    session.BytesReceived,
                    session.BytesSent,
                    session.RoundTrips,
                    session.RowCount,
                    session.ErrorMessage,
                    session.ErrorMessageCode,
                    session.Url,
                    session.RecursionLevel,
                    session.CallSafeName,
                    session.DataContainerId,
                    session.ProviderObjectId,
                    allowOsProperties == false? null : session.LicenseContractCode,
                    allowOsProperties == false? null : session.LicenseKeyIdentifier,
                    session.ProviderName,
                    session.ManagedThreadId,
                    session.TaskId,
                    session.RequestId,
                    session.TraceId,
                    session.ForwardedToCustomerService,
                    session.ParameterListText,
                    session.PublicQueryParameters,
                    session.Uid,
                    session.SqlExecutionId,
                    session.SqlExecutionStepId,
                    session.SqlStatementId,
                    session.FromCache,
                    session.FromMemoryCache,
                    session.FromDiskCache,
                    session.FromApplicationCache,
                    allowOsProperties == false? null : session.ProcessId,
                    allowOsProperties == false? null : session.Draretro,
                    allowOsProperties == false? null : session.Iuid,

                    session.SessionId,
                    session.BillingId,
                    session.BillingPoolIdentityId,
                    session.BillingReference,
                    session.PoolIdentity,
                    session.ClientId,
                    session.GuiModuleName,
                    session.GuiModuleVersion,
                    session.GuiAction,
                    session.CacheId,
                    session.RemoteCorrelationIds,
                    session.Origin.ToString(),
                    session.ProtocolKind.ToString(),
                    session.ProtocolForm.ToString(),
                    session.RemoteHostName
                );

            yield return current;
        }
    }

    private IEnumerable<ISparseArray> GetActiveDataContainers(
        GlobalState                    owner
       ,ExecutionOptions               executionOptions
       ,IProviderManager               manager
       ,SparseArrayPool                sparseArrayPool
       ,ObjectDefinition               objectDefinition
       ,SqlExecutionStep               sqlExecutionStep
       ,QueryObject?                   queryObject)
    {
        DatabaseColumnDefinitionCollection? fields = objectDefinition?.GetFields(
            owner, executionOptions, sqlExecutionStep
        );

        foreach (KeyValuePair<string, IDataProvider> dataContainer in
                 manager
                     .GetActiveDataContainersWithAliasSortedByPreference(
                         owner, executionOptions, sqlExecutionStep
                     )
                     .TryWhere(
                         owner, executionOptions, queryObject,
                         fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                             owner, executionOptions, "PROVIDER_NAME",
                             true
                         ),
                         ar => ((IBasicProviderInfo)ar.Value).Name
                     )
                     .TryWhere(
                         owner, executionOptions, queryObject,
                         fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                             owner, executionOptions,
                             "PROVIDER_DESCRIPTION", true
                         ),
                         ar => ((IBasicProviderInfo)ar.Value).Description
                     )
                     .TryWhere(
                         owner, executionOptions, queryObject,
                         fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                             owner, executionOptions,
                             "PROVIDER_SHORT_NAME", true
                         ),
                         ar => ((IBasicProviderInfo)ar.Value).ShortName
                     )
                     .TryWhere(
                         owner, executionOptions, queryObject,
                         fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                             owner, executionOptions,
                             "PROVIDER_DATA_CONTAINER_ALIAS", true
                         ),
                         ar => ((IBasicProviderInfo)ar.Value).DataContainerAlias
                     )
                     .TryWhere(
                         owner, executionOptions, queryObject,
                         fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                             owner, executionOptions, "PROVIDER_DATA_CONTAINER_ID",
                             true
                         ),
                         ar => ((IBasicProviderInfo)ar.Value).DataContainerId
                     )
                     .TryWhere(
                         owner, executionOptions, queryObject,
                         fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                             owner, executionOptions, "PROVIDER_INSTANCE_UID",
                             true
                         ),
                         ar => ((IBasicProviderInfo)ar.Value).ObjectId
                     )
                )

        {
            IDataProvider dataProvider = dataContainer.Value;

            SessionChangedRow[] changes;

            lock (dataProvider.SessionChangedRows)
            {
                changes = dataProvider.SessionChangedRows.ToArray();
            }

            for (int i = changes.Length - 1; i >= 0; i--)
            {
                SessionChangedRow change = changes[i];

                ISparseArray current =
                    SparseArray.CreateWithPooling(
                        owner,
                        executionOptions,
                        24,
                        sparseArrayPool,
                        dataProvider.Name,
                        dataProvider.Description,
                        dataProvider.ShortName,
                        dataProvider.DataContainerAlias,
                        dataProvider.DataContainerId,
                        dataProvider.ObjectId,
                        change.Id,
                        change.TransactionId,
                        change.TableName,
                        change.Partition,
                        change.ExecutionDateUtc,
                        change.DurationMs,
                        change.Successful,
                        change.UniqueKey1,
                        change.UniqueKey2,
                        change.UniqueKey3,
                        change.UniqueKey4,
                        change.UniqueKey5,
                        change.UniqueKey6,
                        change.Column1,
                        change.OldValueText1,
                        change.NewValueText1,
                        change.SqlRevert,
                        change.ErrorMessage
                    )!;

                yield return current;
            }
        }
    }

    private IEnumerable<ISparseArray> GetAnonymizationMap(
        GlobalState                    owner
       ,ExecutionOptions               executionOptions
       ,SparseArrayPool                sparseArrayPool)
    {
        foreach (KeyValuePair<System.Type, ConcurrentDictionary<string, IAnonymizationMapGeneric>>
                 sessionsForType in Draritix.Sql.V1.SqlEngine.AnonymizationMaps)
        {
            foreach (KeyValuePair<string, IAnonymizationMapGeneric> idAndMap in sessionsForType.Value)
            {
                foreach (KeyValuePair<string, string> keyValuePair in idAndMap.Value.StringMappings)
                {
                    ISparseArray current =
                        SparseArray.CreateWithPooling(
                            owner,
                            executionOptions,
                            3,
                            sparseArrayPool,
                            sessionsForType.Key.Name,
                            idAndMap.Key,
                            keyValuePair.Value
                        );

                    yield return current;
                }
            }
        }
    }
    #endregion

}
