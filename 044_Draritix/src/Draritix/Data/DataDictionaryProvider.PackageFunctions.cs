/*
 * Two static iterators produce the rows of data dictionary views that list PSQL package functions
 * and their parameters. Each one first checks a module license. It then narrows the active data
 * containers using the query's conditions on the provider name, alias and instance id columns.
 * Next it emits rows for the built-in packages, with the provider columns left null, followed by
 * rows for the packages of each remaining provider. OS-level providers are skipped unless access
 * to OS properties is allowed. Rows come from the caller's sparse array pool, with 10 values per
 * function and 15 per parameter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Principal;
using System.Xml.Serialization;
using Draritix.Basics;
using Draritix.Sql.V1;
using Newtonsoft.Json;
using Draritix.Sql;
using System.Runtime.CompilerServices;



namespace Draritix.Data;

public partial class DataDictionaryProvider
{

    /// <summary>
    /// Gets a row per function of the built-in packages and of the packages of the active data containers.
    /// </summary>
    /// <param name="owner">The global owner.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="objectDefinition">The object definition.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="manager">The provider manager.</param>
    /// <param name="queryObject">The query object.</param>
    /// <param name="sparseArrayPool">The sparse array pool.</param>
    public static IEnumerable<ISparseArray> GetPackageFunctionsWithNullDomainClass(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ObjectDefinition objectDefinition,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        QueryObject queryObject,
        SparseArrayPool sparseArrayPool
        )
    {
        // Since this is an iterator, the license check runs on the first MoveNext and not at the
        // call; an unlicensed module yields an empty sequence.
        if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlPackages"))
        {
            yield break;
        }

        // A null objectDefinition gives a null collection, so each column lookup below passes null
        // to TryWhere instead of throwing.
        DatabaseColumnDefinitionCollection databaseColumnDefinitionCollection =
            objectDefinition?.GetFields(owner, executionOptions, sqlExecutionStep);

        // Each TryWhere call receives the query object, one provider column of the view and the
        // matching property of the provider. Conditions on PROVIDER_NAME,
        // PROVIDER_DATA_CONTAINER_ALIAS or PROVIDER_INSTANCE_UID can therefore apply to the
        // container list before any package is read.
        IEnumerable<KeyValuePair<string, IDataProvider>> dataContainers =
            manager.
                GetActiveDataContainersWithAliasSortedByPreference(
                    owner, executionOptions, sqlExecutionStep).
                TryWhere(owner, executionOptions, queryObject, 
                    databaseColumnDefinitionCollection?.
                        GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_NAME", true),
                    ar => ar.Value.Name).
                TryWhere(owner, executionOptions, queryObject,
                    databaseColumnDefinitionCollection?.
                        GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DATA_CONTAINER_ALIAS", true),
                    ar => ar.Value.DataContainerAlias).
                TryWhere<KeyValuePair<string, IDataProvider>>(owner, executionOptions, queryObject,
                    databaseColumnDefinitionCollection?.
                        GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_INSTANCE_UID", true),
                    ar => ar.Value.ObjectId);

        // Built-in packages are not tied to a container, so they do not pass through the provider
        // filters above. They are emitted even when the query restricts the provider columns.
        PredefinedPackages builtinpackages =
            DefaultPSqlPackages.GetDefaultPsqlPackages(owner, executionOptions);

        if (builtinpackages is not null)
        {
            foreach (PredefinedPackage package in builtinpackages.Values)
            {
                // Functions holds key/value pairs, so the values are copied into a list that can
                // be sorted. The sort uses Comparer<string>.Default on Name, which is
                // culture-sensitive and puts null names first.
                List<PredefinedPackageFunction> list = package.Functions.Select(ar => ar.Value).ToList();

                list.Sort((ar, @as) => Comparer<string>.Default.Compare(ar.Name, @as.Name));

                foreach (PredefinedPackageFunction function in list)
                {
                    // The size 10 matches the ten values that follow: three null provider columns,
                    // then three package values, then three function values, then AvailableSince.
                    SparseArray sparseArray =
                        SparseArray.CreateWithPooling(owner, executionOptions,
                            10,
                            sparseArrayPool,
                            null,
                            null,
                            null,
                            package.Name,
                            package.Description,
                            package.Documentation,
                            function.Name,
                            function.Description,
                            function.Documentation,
                            function.AvailableSince);

                    // Rows are handed out one at a time, so the pooled arrays reach the consumer
                    // as they are built and not as one complete list.
                    yield return sparseArray;
                }
            }
        }

        // This is read once, before the provider loop, so every container is judged against the
        // same setting.
        bool includeOsProperties =
            LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);

        foreach (KeyValuePair<string, IDataProvider> kvp in dataContainers)
        {
            IDataProvider           dataProvider    = kvp.Value;

            // When OS property access is not allowed, providers that KnownProviders reports as
            // OS-level contribute no rows.
            if (!includeOsProperties && KnownProviders.IsOsLevelProvider(owner, executionOptions, dataProvider.Name))
            {
                continue;
            }

            // A provider that returns null here adds nothing and the loop moves on to the next
            // container.
            PredefinedPackages providerpackages =
                dataProvider.GetPsqlPackages(owner, executionOptions, sqlExecutionStep);

            if (providerpackages is not null)
            {
                foreach (PredefinedPackage package in providerpackages.Values)
                {
                    List<PredefinedPackageFunction> list = package.Functions.Select(ar => ar.Value).ToList();

                    list.Sort((ar, @as) => Comparer<string>.Default.Compare(ar.Name, @as.Name));

                    foreach (PredefinedPackageFunction function in list)
                    {
                        // This has the same ten-value layout as the built-in rows, but the first
                        // three values identify the provider: its name, its data container alias
                        // and its ObjectId.
                        SparseArray sparseArray =
                            SparseArray.CreateWithPooling(owner, executionOptions,
                                10,
                                sparseArrayPool,
                                dataProvider.Name,
                                dataProvider.DataContainerAlias,
                                dataProvider.ObjectId,
                                package.Name,
                                package.Description,
                                package.Documentation,
                                function.Name,
                                function.Description,
                                function.Documentation,
                                function.AvailableSince);

                        yield return sparseArray;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Gets a row per function parameter of the built-in packages and of the packages of the active data containers.
    /// </summary>
    /// <param name="owner">The global owner.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="objectDefinition">The object definition.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="manager">The provider manager.</param>
    /// <param name="queryObject">The query object.</param>
    /// <param name="sparseArrayPool">The sparse array pool.</param>
    public static IEnumerable<ISparseArray> GetPackageFunctionParametersWithNullDomainClass(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ObjectDefinition objectDefinition,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        QueryObject queryObject,
        SparseArrayPool sparseArrayPool
        )
    {
        // The license check is the same as for the function rows; it happens on first enumeration
        // and an unlicensed module gives an empty sequence.
        if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlPackages"))
        {
            yield break;
        }

        // As in the function view, a null objectDefinition makes every column lookup in the chain
        // below pass null.
        DatabaseColumnDefinitionCollection databaseColumnDefinitionCollection =
            objectDefinition?.GetFields(owner, executionOptions, sqlExecutionStep);

        // The provider filter chain is identical to the function view's, so both views narrow
        // containers by the same three provider columns.
        IEnumerable<KeyValuePair<string, IDataProvider>> dataContainers =
            manager.
                GetActiveDataContainersWithAliasSortedByPreference(
                    owner, executionOptions, sqlExecutionStep).
                TryWhere(owner, executionOptions, queryObject, 
                    databaseColumnDefinitionCollection?.
                        GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_NAME", true),
                    ar => ar.Value.Name).
                TryWhere(owner, executionOptions, queryObject,
                    databaseColumnDefinitionCollection?.
                        GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DATA_CONTAINER_ALIAS", true),
                    ar => ar.Value.DataContainerAlias).
                TryWhere<KeyValuePair<string, IDataProvider>>(owner, executionOptions, queryObject,
                    databaseColumnDefinitionCollection?.
                        GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_INSTANCE_UID", true),
                    ar => ar.Value.ObjectId);

        // Built-in parameters are emitted regardless of the provider filters, in the same way as
        // built-in function rows.
        PredefinedPackages builtinpackages =
            DefaultPSqlPackages.GetDefaultPsqlPackages(owner, executionOptions);

        if (builtinpackages is not null)
        {
            foreach (PredefinedPackage package in builtinpackages.Values)
            {
                List<PredefinedPackageFunction> list = package.Functions.Select(ar => ar.Value).ToList();

                list.Sort((ar, @as) => Comparer<string>.Default.Compare(ar.Name, @as.Name));

                foreach (PredefinedPackageFunction function in list)
                {
                    // A function with null Parameters yields no rows, and so does a function with
                    // an empty parameter list. Such functions appear only in the function view.
                    if (function.Parameters is not null)
                    {
                        // The counter restarts for each function and is passed with a postfix
                        // increment. For parameters a and b this gives sequence numbers 1 and 2,
                        // in the order function.Parameters lists them, since parameters are not
                        // sorted.
                        int sequenceNumber = 1;

                        foreach (TableFunctionParameter parameter in function.Parameters)
                        {
                            // The size 15 is the nine package and function values followed by six
                            // parameter values. The default value is turned into a string and
                            // stays null when the parameter has no default.
                            SparseArray sparseArray =
                                SparseArray.CreateWithPooling(owner, executionOptions,
                                    15,
                                    sparseArrayPool,
                                    null,
                                    null,
                                    null,
                                    package.Name,
                                    package.Description,
                                    package.Documentation,
                                    function.Name,
                                    function.Description,
                                    function.Documentation,
                                    sequenceNumber++,
                                    parameter.Name,
                                    parameter.DotnetDataType,
                                    parameter.IsPresenceRequired,
                                    parameter.DefaultValue?.ToString(),
                                    parameter.Documentation);

                            // Each parameter becomes its own row, so a package function with three
                            // parameters yields three rows that share the first nine values.
                            yield return sparseArray;
                        }
                    }
                }
            }
        }

        // This setting is read once for all containers, as in the function view.
        bool includeOsProperties =
            LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);

        foreach (KeyValuePair<string, IDataProvider> kvp in dataContainers)
        {
            IDataProvider           dataProvider    = kvp.Value;

            // OS-level providers are skipped under the same rule as in the function view.
            if (!includeOsProperties && KnownProviders.IsOsLevelProvider(owner, executionOptions, dataProvider.Name))
            {
                continue;
            }

            // A null package set from a provider contributes no parameter rows.
            PredefinedPackages providerpackages =
                dataProvider.GetPsqlPackages(owner, executionOptions, sqlExecutionStep);

            if (providerpackages is not null)
            {
                foreach (PredefinedPackage package in providerpackages.Values)
                {
                    List<PredefinedPackageFunction> list = package.Functions.Select(ar => ar.Value).ToList();

                    list.Sort((ar, @as) => Comparer<string>.Default.Compare(ar.Name, @as.Name));

                    foreach (PredefinedPackageFunction function in list)
                    {
                        // Provider functions without a parameter list are skipped, as built-in
                        // ones are.
                        if (function.Parameters is not null)
                        {
                            // Numbering restarts at 1 for each provider function, independent of
                            // any other function or provider.
                            int sequenceNumber = 1;

                            foreach (TableFunctionParameter parameter in function.Parameters)
                            {
                                // The fifteen-value layout matches the built-in rows, except that
                                // the first three values carry the provider's name, alias and
                                // ObjectId.
                                SparseArray sparseArray =
                                    SparseArray.CreateWithPooling(owner, executionOptions,
                                        15,
                                        sparseArrayPool,
                                        dataProvider.Name,
                                        dataProvider.DataContainerAlias,
                                        dataProvider.ObjectId,
                                        package.Name,
                                        package.Description,
                                        package.Documentation,
                                        function.Name,
                                        function.Description,
                                        function.Documentation,
                                        sequenceNumber++,
                                        parameter.Name,
                                        parameter.DotnetDataType,
                                        parameter.IsPresenceRequired,
                                        parameter.DefaultValue?.ToString(),
                                        parameter.Documentation);

                                // Provider rows follow all built-in rows, with containers in the
                                // order the manager sorted them by preference.
                                yield return sparseArray;
                            }
                        }
                    }
                }
            }
        }
    }

}
