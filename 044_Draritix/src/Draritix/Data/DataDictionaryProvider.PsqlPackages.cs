/*
 * Lists PSQL packages as data dictionary rows, but only when the "DraritixSqlPackages" module is
 * licensed. Built-in default packages come first, with their three provider columns left null.
 * After them come the packages of each active data container, taken in preference order. The
 * container list is first narrowed by TryWhere against the query's conditions on provider name,
 * data container alias and instance uid. Rows are yielded lazily as six-value pooled sparse
 * arrays.
 */
using Draritix.Basics;
using System.Collections.Generic;

namespace Draritix.Data
{
    public partial class DataDictionaryProvider : GenericServiceDataProvider
    {
        /// <summary>
        /// Because this is an iterator, the license check and all lookups run only when the caller
        /// enumerates the result. They run again on each fresh enumeration.
        /// </summary>
        public IEnumerable<ISparseArray> GetPsqlPackageRows
        (
            Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions,
            Draritix.Basics.SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            SparseArrayPool sparseArrayPool,
            ObjectDefinition objectDefinition,
            QueryObject queryObject
        )
        {
            // When the module is not licensed, the method yields an empty sequence rather than
            // throwing.
            if
            (
                LicenseUtility.IsModuleLicensed
                (
                    owner,
                    executionOptions,
                    "DraritixSqlPackages"
                )
            )
            {
                // A null objectDefinition leaves fields null, so each column lookup below passes
                // null into TryWhere.
                var fields =
                    objectDefinition
                        ?.GetFields
                        (
                            owner,
                            executionOptions,
                            sqlExecutionStep
                        );

                var rowCount = 0;

                // The three TryWhere calls are chained, so a container must pass all three
                // filters. Each filter pairs a column definition with the container property
                // compared against it. The names are matched to provider name, the aliases to
                // DataContainerAlias and the uids to ObjectId. The preference sorting fixes the
                // order in which provider rows are emitted.
                var providers =
                    manager
                        .GetActiveDataContainersWithAliasSortedByPreference
                        (
                            owner,
                            executionOptions,
                            sqlExecutionStep
                        )
                        .TryWhere
                        (
                            owner,
                            executionOptions,
                            queryObject,
                            fields
                                ?.GetDatabaseColumnDefinitionByColumnNameUnsafe
                                (
                                    owner,
                                    executionOptions,
                                    // ReSharper disable once StringLiteralTypo
                                    "PROVIDER_NAME",
                                    true
                                ),
                            kvp => kvp.Value.Name
                        )
                        .TryWhere
                        (
                            owner,
                            executionOptions,
                            queryObject,
                            fields
                                ?.GetDatabaseColumnDefinitionByColumnNameUnsafe
                                (
                                    owner,
                                    executionOptions,
                                    // ReSharper disable once StringLiteralTypo
                                    "PROVIDER_DATA_CONTAINER_ALIAS",
                                    true
                                ),
                            kvp => kvp.Value.DataContainerAlias
                        )
                        .TryWhere
                        (
                            owner,
                            executionOptions,
                            queryObject,
                            fields
                                ?.GetDatabaseColumnDefinitionByColumnNameUnsafe
                                (
                                    owner,
                                    executionOptions,
                                    // ReSharper disable once StringLiteralTypo
                                    "PROVIDER_INSTANCE_UID",
                                    true
                                ),
                            kvp => kvp.Value.ObjectId
                        );

                // Default packages do not depend on the provider filters above. A query that
                // filters on provider columns still receives these rows.
                var defaultPackages =
                    Draritix.Sql.V1.DefaultPSqlPackages.GetDefaultPsqlPackages
                    (
                        owner,
                        executionOptions
                    );

                // A null result from GetDefaultPsqlPackages skips the default rows, and provider
                // rows are still produced.
                if (defaultPackages != null)
                {
                    foreach (var package in defaultPackages.Values)
                    {
                        // The six values are provider name, data container alias, provider
                        // instance uid, package name, description and documentation. The first
                        // three are null here because no provider owns a default package. This
                        // order must match the provider rows below.
                        var r =
                            SparseArray.CreateWithPooling
                            (
                                owner,
                                executionOptions,
                                6,
                                sparseArrayPool,
                                null,
                                null,
                                null,
                                package.Name,
                                package.Description,
                                package.Documentation
                            );

                        rowCount++;

                        // Yielding each row as soon as it is built means the caller can stop early
                        // without the remaining providers being queried.
                        yield return r;
                    }
                }

                // OS-property permission is read once and reused for every provider in the loop.
                var allowOsProperties =
                    LicenseUtility
                        .AllowAccessToOsProperties
                        (
                            owner,
                            executionOptions
                        );

                foreach (var entry in providers)
                {
                    var provider = entry.Value;

                    // The permission check depends only on the provider's Name. If access is
                    // allowed, OS-level providers are listed like any other.
                    if
                    (
                        !allowOsProperties
                        && KnownProviders
                            .IsOsLevelProvider
                            (
                                owner,
                                executionOptions,
                                provider.Name
                            )
                    )
                    {
                        // Not allowed for security reasons.
                        continue;
                    }

                    // Each provider is asked for its packages within the same execution step. A
                    // null result means that provider contributes no rows.
                    var packages =
                        provider
                            .GetPsqlPackages
                            (
                                owner,
                                executionOptions,
                                sqlExecutionStep
                            );

                    if (packages != null)
                    {
                        foreach (var package in packages.Values)
                        {
                            // The same six-value layout is used as for default packages, with the
                            // provider identity now filled in. A package offered by two providers
                            // therefore produces two rows that differ only in the first three
                            // values.
                            var r =
                                SparseArray.CreateWithPooling
                                (
                                    owner,
                                    executionOptions,
                                    6,
                                    sparseArrayPool,
                                    provider.Name,
                                    provider.DataContainerAlias,
                                    provider.ObjectId,
                                    package.Name,
                                    package.Description,
                                    package.Documentation
                                );

                            rowCount++;

                            // The counter is incremented before each yield, so it always equals
                            // the number of rows handed out so far.
                            yield return r;
                        }
                    }
                }
            }
        }
    }
}
