/*
 * Produces data-dictionary rows that describe the parameters of table functions across the
 * manager's active data containers. Both methods take the containers in preference order and pass
 * them through TryWhere calls, each pairing one column definition with the property it is compared
 * against. Both skip OS-level providers unless the license allows access to OS properties. The
 * unpooled method asks each provider for its own rows and chains them together, logging and
 * skipping any provider whose call fails for a reason other than cancellation. The pooled method
 * builds each row itself from the provider's table function definitions, ordered by catalog,
 * schema and table name, then by parameter name.
 */
using Draritix.Basics;

using System;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Data;

public partial class DataDictionaryProvider:
    GenericServiceDataProvider
{
    protected override IEnumerable<ISparseArray>
        GetSystemTableFunctionParametersLiveRowsUnpooled(
            GlobalState               owner,
            ExecutionOptions          executionOptions,
            SqlExecutionStep?         sqlExecutionStep,
            ObjectDefinition?         objectDefinition,
            IProviderManager          manager,
            QueryObject?              queryObject,
            AbortSignals              abortSignals)
    {
        // When objectDefinition is null, fields is null, so every column lookup below hands null
        // to TryWhere.
        var fields           = objectDefinition?.GetFields(owner, executionOptions, sqlExecutionStep);

        // This path filters on only two columns, DATA_CONTAINER_ALIAS and PROVIDER_INSTANCE_UID.
        // The pooled method checks more provider columns.
        var dataProviders =
                 manager
                   .GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep)
                   .TryWhere(owner, executionOptions, queryObject, fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "DATA_CONTAINER_ALIAS"), el => el.Value.DataContainerAlias)
                   .TryWhere(owner, executionOptions, queryObject, fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_INSTANCE_UID"), el => el.Value.ObjectId);

        // The license check runs once, before the loop, rather than once for each provider.
        var allowAccessToOsProperties = Draritix.Basics.LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);

        foreach ((_, var dataProvider) in dataProviders)
        {
            List<ISparseArray> TableFunctionsSparseArrays;

            // OS-level providers produce no rows at all when the license flag is false.
            if (!allowAccessToOsProperties
                && Draritix.Basics.KnownProviders.IsOsLevelProvider(owner, executionOptions, dataProvider.Name)
               )
            {
                continue;
            }

            try
            {
                // ToList runs the provider's enumeration inside the try, so errors raised while
                // the rows are lazily produced are caught here. C# does not allow yield return
                // inside a try that has a catch clause, so the rows are buffered first and yielded
                // after the try.
                TableFunctionsSparseArrays =
                    dataProvider
                        .GetSystemTableFunctionParametersLiveRows(
                            owner,
                            executionOptions,
                            sqlExecutionStep)
                        .ToList();
            }
            catch (System.Exception exception) when (exception is not OperationCanceledException)
            {
                // The when filter lets OperationCanceledException propagate, so an abort stops the
                // whole enumeration. Any other failure is logged under this label, and the loop
                // moves on to the next provider, so one failing provider does not hide the rows of
                // the others.
                LogException(
                    owner,
                    executionOptions,
                    dataProvider,
                    "live table function parameters",
                    exception);

                continue;
            }

            foreach (var sparseArrayInterfaceType in TableFunctionsSparseArrays)
            {
                yield return sparseArrayInterfaceType;
            }
        }
    }

    protected override IEnumerable<ISparseArray> GetSystemTableFunctionParametersLiveRows(
        GlobalState               owner,
        ExecutionOptions          executionOptions,
        SqlExecutionStep?         sqlExecutionStep,
        ObjectDefinition?         objectDefinition,
        IProviderManager          manager,
        SparseArrayPool           sparseArrayPool,
        QueryObject?              queryObject,
        AbortSignals              abortSignals)
    {
        var fields           = objectDefinition?.GetFields(owner, executionOptions, sqlExecutionStep);
        // rowCounter is shared across all providers and functions, so the numbers run in one
        // sequence in yield order. The parameter ordinal, by contrast, restarts for each function.
        var rowCounter       = 0;

        var dataProviders =
                 manager
                     .GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep)
                     .TryWhere(owner, executionOptions, queryObject, fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_NAME"                  ), el => el.Value.Name)
                     .TryWhere(owner, executionOptions, queryObject, fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DESCRIPTION"           ), el => el.Value.Description)
                     .TryWhere(owner, executionOptions, queryObject, fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_SHORT_NAME"            ), el => el.Value.ShortName)
                     .TryWhere(owner, executionOptions, queryObject, fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DATA_CONTAINER_ALIAS"  ), el => el.Value.DataContainerAlias)
                     .TryWhere(owner, executionOptions, queryObject, fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DATA_CONTAINER_ID"     ), el => el.Value.DataContainerId)
                     .TryWhere(owner, executionOptions, queryObject, fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_INSTANCE_UID"        ), el => el.Value.ObjectId);

        var allowAccessToOsProperties = Draritix.Basics.LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);

        foreach ((_, var dataProvider) in dataProviders)
        {
            if (!allowAccessToOsProperties
                && Draritix.Basics.KnownProviders.IsOsLevelProvider(owner, executionOptions, dataProvider.Name)
               )
            {
                continue;
            }

            // A null dictionary becomes null here and is replaced by an empty sequence in the loop
            // header, so that provider yields nothing.
            var objectDefinitions = GetTableFunctionDefinitions(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataProvider)?.Values;

            // Ordering is applied after the filters, using the default comparer on catalog, schema
            // and table name in turn.
            foreach (var tableFunction in
                     (objectDefinitions ?? Enumerable.Empty<ObjectDefinition>())
                     .TryWhere(owner, executionOptions, queryObject, fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "TABLE_NAME"            ), ar => ar.TableName)
                     .TryWhere(owner, executionOptions, queryObject, fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "TABLE_TYPE"            ), ar => ar.TableType)
                     .TryWhere(owner, executionOptions, queryObject, fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "TABLE_FULL_QUALIFIED_NAME"), ar => ar.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep))
                     .TryWhere(owner, executionOptions, queryObject, fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "TABLE_CATALOG_NAME"      ), ar => ar.CatalogName)
                     .TryWhere(owner, executionOptions, queryObject, fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "TABLE_SCHEMA_NAME"       ), ar => ar.SchemaName)
                     .OrderBy (ar => ar.CatalogName)
                     .ThenBy  (ar => ar.SchemaName)
                     .ThenBy  (ar => ar.TableName))
            {
                var tableFunctionParameters = tableFunction.TableFunctionParameters;

                // The pattern matches both a null collection and an empty one, so functions
                // without parameters produce no rows.
                if (tableFunctionParameters is not { Count: > 0 })
                {
                    continue;
                }

                // The ordinal is the position after the name sort, not the declared position. For
                // example, parameters declared as "b" then "a" get a = 0 and b = 1.
                var tableFunctionOrdinal = 0;

                // Sorting a copy leaves the definition's own parameter collection in its original
                // order.
                var tableFunctionParametersSorted = tableFunctionParameters.ToList();

                // Comparer<string>.Default compares with the current culture, so the parameter
                // order, and therefore the ordinals, can differ between cultures.
                tableFunctionParametersSorted.Sort((
                    (
                        ar,
                        ro) =>
                        Comparer<string>.Default.Compare(
                            ar.Name,
                            ro.Name)));

                foreach (var tableFunctionParameter in tableFunctionParametersSorted)
                {
                    // The 20 equals the number of values passed after rowCounter's pool argument,
                    // from rowCounter through SchemaName. The default value and data format are
                    // converted to strings, while the other values are passed as they are.
                    yield return
                        SparseArray.CreateWithPooling(
                            owner,
                            executionOptions,
                            20,
                            sparseArrayPool,
                            rowCounter,
                            dataProvider.Name,
                            dataProvider.Description,
                            dataProvider.ShortName,
                            dataProvider.DataContainerAlias,
                            dataProvider.DataContainerId,
                            dataProvider.ObjectId,
                            tableFunctionParameter.Name,
                            tableFunctionOrdinal,
                            tableFunctionParameter.DotnetDataType,
                            tableFunctionParameter.DatabaseDataType,
                            tableFunctionParameter.IsPresenceRequired,
                            DataBasicUtility.ConvertToString(owner, executionOptions, tableFunctionParameter.DefaultValue),
                            DataBasicUtility.ConvertToString(owner, executionOptions, tableFunctionParameter.DataFormat),
                            tableFunctionParameter.Documentation,
                            tableFunction.TableName,
                            tableFunction.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                            tableFunction.TableType,
                            tableFunction.CatalogName,
                            tableFunction.SchemaName
                        );

                    // Both counters advance only after the consumer resumes the iterator following
                    // a yield, so the next row receives the next numbers.
                    rowCounter++;
                    tableFunctionOrdinal++;
                }
            }
        }
    }
}
