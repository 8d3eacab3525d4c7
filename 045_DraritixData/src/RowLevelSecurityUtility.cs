/*
 * Applies row-level security to table reads by checking whether the table name starts with the
 * configured prefix and, if so, restricting rows through an ACL column. The sync and async
 * enforcement methods run the same checks: a null manager throws, a null RLS configuration returns
 * the source unchanged, and on a protected table non-empty active roles and the ACL column (the
 * configured name, or "acl$" when none is set) are required. Otherwise they throw.
 * DetermineQueryObject instead pushes the restriction into the backend query as one LIKE filter
 * per role. DetermineAggregateQueryObject reuses it and refuses aggregate pushdown when any role
 * contains a LIKE wildcard. Exceptions get diagnostic entries in their Data dictionary and are
 * then rethrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data;
/// <summary>
/// Functionality surrounding Row-Level Security.
/// </summary>
public static class RowLevelSecurityUtility
{
    /// <summary>
    /// Determines and enforces row level security afterwards.
    /// </summary>
    /// <param name="owner">Owner of state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="manager">Manager for PIM and provider information.</param>
    /// <param name="tableName">Table name.</param>
    /// <param name="fields">Field definitions.</param>
    /// <param name="sourceEnumerable">Original source.</param>
    /// <returns>Enumerable restricted to the rows the active roles may access.</returns>
    public static IEnumerable<ISparseArray> EnforceRowLevelSecurity(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager? manager,
        string tableName,
        IColumnDefinitionCollection? fields,
        IEnumerable<ISparseArray> sourceEnumerable)
    {
        // The outer try tags every exception raised below, including those rethrown by the inner
        // catch, with the table name.
        try
        {
            // A null manager is an error, unlike a null RlsConfiguration, which means row-level
            // security is off.
            if (manager is null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgensql363",
                    "Missing connection manager.");
            }

            // This pass-through happens before fields and source are checked, so with no
            // configuration a null fields collection is accepted and a null source is returned as
            // is.
            if (manager.RlsConfiguration is null)
            {
                // No restrictions due to no configuration retrievable.
                return sourceEnumerable;
            }

            // Fields are needed only to find the ACL column, but they are required here even for
            // tables outside the RLS prefix.
            if (fields is null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgensql364",
                    "Missing fields.");
            }

            // Checking the source for null after the configuration check means a missing source is
            // only an error when RLS is configured.
            if (sourceEnumerable is null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgensql365",
                    "Missing source.");
            }

            // The configuration is read once into a local so the prefix test and the catch block
            // below use the same object.
            var rlsConfiguration =
                manager.RlsConfiguration;

            // Only tables whose name starts with the prefix, compared case-insensitively with the
            // invariant culture, are restricted; with prefix "rls_", "RLS_Orders" is filtered but
            // "Orders" is returned untouched. An empty prefix disables RLS for every table, and an
            // empty table name is never restricted.
            if (!string.IsNullOrEmpty(
                    rlsConfiguration.RlsRequiredTablePrefix)
                &&
                !string.IsNullOrEmpty(tableName)
                &&
                tableName.StartsWith(
                    rlsConfiguration.RlsRequiredTablePrefix,
                    StringComparison.InvariantCultureIgnoreCase
                ))
            {
                // The inner try exists to attach the RLS configuration values to any failure on a
                // protected table before the outer catch adds the table name.
                try
                {
                    // A null role list is rejected instead of yielding no rows, so a caller
                    // without roles gets an error and not an empty result.
                    if (executionOptions.ActiveRoles is null)
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgensql366",
                            "Missing active roles.");
                    }

                    // An empty role list has its own error code but the same message as a null
                    // one, which lets the two cases be told apart in logs.
                    if (!executionOptions.ActiveRoles.Any())
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgensql367",
                            "Missing active roles.");
                    }

                    // A null or empty configured name falls back to "acl$", so the column lookup
                    // always has a name to search for.
                    var aclColumnName =
                        !string.IsNullOrEmpty(
                            rlsConfiguration.AclColumnName)
                            ? rlsConfiguration.AclColumnName
                            : "acl$";

                    // The lookup returns null when the column is absent; that null drives the
                    // error branch below instead of throwing from here.
                    var aclColumnDefinition =
                        fields
                            .GetDatabaseColumnDefinitionByColumnNameUnsafe(
                                owner,
                                executionOptions,
                                aclColumnName,
                                false);

                    // A source that already implements IRlsSecurityEnumerable is not wrapped
                    // again, so nested calls do not filter the same rows twice.
                    var alreadyEnforced =
                        sourceEnumerable is IRlsSecurityEnumerable;
                    var dataHasAclColumn =
                        aclColumnDefinition != null;

                    // A protected table without its ACL column is treated as an error rather than
                    // as unrestricted, so rows are never returned unchecked.
                    if (dataHasAclColumn)
                    {
                        if (!alreadyEnforced)
                        {
                            // The column's Position becomes the index at which the row filter
                            // reads the ACL value in each sparse-array row.
                            var aclColumnIndex =
                                aclColumnDefinition!.Position;

                            var rlsEnumerableConfiguration =
                                new RlsEnumerableConfiguration
                                    {
                                        AclColumnIndex = aclColumnIndex,
                                        AclRoles = executionOptions.ActiveRoles
                                    };

                            // The wrapped enumerable replaces the local source, so the return at
                            // the end hands back the filtered sequence.
                            sourceEnumerable =
                                sourceEnumerable
                                    .EnforceRowLevelSecurity(
                                        owner,
                                        executionOptions,
                                        rlsEnumerableConfiguration,
                                        tableName
                                    );
                        }
                    }
                    else
                    {
                        // The resolved ACL column name, which may be the "acl$" fallback, is
                        // passed as parameter1 so the message can name the column that was sought.
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgensql318",
                            $"Table '{tableName}' uses RLS, but the required ACL column is missing.",
                            parameter1: aclColumnName);
                    }
                }
                catch (Exception exceptionFunction)
                {
                    // The raw configured AclColumnName is recorded, not the "acl$" fallback, so an
                    // empty value here shows that the default was used.
                    exceptionFunction
                        .Data
                        .AddOrKeepUntyped(
                            owner,
                            executionOptions,
                            "draritix-rls-enforce-acl-column-name",
                            rlsConfiguration
                                .AclColumnName,
                            false);

                    // Recording the prefix shows why the table was treated as protected.
                    exceptionFunction
                        .Data
                        .AddOrKeepUntyped(
                            owner,
                            executionOptions,
                            "draritix-rls-enforce-acl-table-prefix",
                            rlsConfiguration
                                .RlsRequiredTablePrefix,
                            false);

                    // A bare throw keeps the original stack trace; the outer catch then adds the
                    // table name.
                    throw;
                }
            }

            // The result is the wrapped source when filtering was added, or the original one when
            // the table is unprotected or already enforced.
            return sourceEnumerable;
        }
        catch (Exception exception)
        {
            // The table name is added for every failure path, including the missing-manager and
            // missing-fields errors raised before the prefix test.
            exception
                .Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-rls-enforce-table-name",
                    tableName,
                    false);

            // Rethrown unchanged apart from the added Data entries.
            throw;
        }
    }

    /// <summary>
    /// Asynchronously determines and enforces row level security afterwards.
    /// </summary>
    /// <param name="owner">Owner of state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="manager">Manager for PIM and provider information.</param>
    /// <param name="tableName">Table name.</param>
    /// <param name="fields">Field definitions.</param>
    /// <param name="sourceAsyncEnumerable">Original source.</param>
    /// <returns>Enumerable restricted to the rows the active roles may access.</returns>
    public static IAsyncEnumerable<ISparseArray> EnforceRowLevelSecurityAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager? manager,
        string tableName,
        IColumnDefinitionCollection? fields,
        IAsyncEnumerable<ISparseArray> sourceAsyncEnumerable)
    {
        // Async counterpart of EnforceRowLevelSecurity with the same checks and order but its own
        // error codes; the method itself is not async and only decides whether to wrap the async
        // sequence.
        try
        {
            // As in the sync method, a missing manager is the only check that runs before the
            // configuration test.
            if (manager is null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgensql833",
                    "Missing connection manager.");
            }

            // With no configuration, a null source is returned as is, exactly as in the sync
            // version.
            if (manager.RlsConfiguration is null)
            {
                // No restrictions due to no configuration retrievable.
                return sourceAsyncEnumerable;
            }

            // Fields are required once a configuration exists, even for unprotected tables.
            if (fields is null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgensql834",
                    "Missing fields.");
            }

            // The source is checked only after the configuration test, matching the sync order.
            if (sourceAsyncEnumerable is null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgensql835",
                    "Missing source.");
            }

            // The configuration is read once into a local so the prefix test and the catch block
            // below use the same object.
            var rlsConfiguration =
                manager.RlsConfiguration;

            // Same case-insensitive prefix rule as the sync method; an empty prefix or an empty
            // table name leaves the sequence unrestricted.
            if (!string.IsNullOrEmpty(
                    rlsConfiguration.RlsRequiredTablePrefix)
                && !string.IsNullOrEmpty(tableName)
                && tableName.StartsWith(
                    rlsConfiguration.RlsRequiredTablePrefix,
                    StringComparison.InvariantCultureIgnoreCase
                ))
            {
                // The inner try attaches the configuration values to any failure on a protected
                // table.
                try
                {
                    // Null roles are rejected rather than producing an empty sequence.
                    if (executionOptions.ActiveRoles is null)
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgensql836",
                            "Missing active roles.");
                    }

                    // Empty roles get a separate code from null roles, with the same message.
                    if (!executionOptions.ActiveRoles.Any())
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgensql837",
                            "Missing active roles.");
                    }

                    // The "acl$" fallback applies when the configured name is null or empty.
                    var aclColumnName =
                        !string.IsNullOrEmpty(
                            rlsConfiguration.AclColumnName)
                            ? rlsConfiguration.AclColumnName
                            : "acl$";

                    // A null result means the column is absent and leads to the error branch
                    // below.
                    var aclColumnDefinition =
                        fields
                            .GetDatabaseColumnDefinitionByColumnNameUnsafe(
                                owner,
                                executionOptions,
                                aclColumnName,
                                false);

                    // The marker interface for async sources is IAsyncRlsSecurityEnumerable, so a
                    // sync-wrapped source is not recognised here.
                    var alreadyEnforced =
                        sourceAsyncEnumerable is IAsyncRlsSecurityEnumerable;
                    var dataHasAclColumn =
                        aclColumnDefinition != null;

                    // A protected table without its ACL column is an error, never an unrestricted
                    // read.
                    if (dataHasAclColumn)
                    {
                        if (!alreadyEnforced)
                        {
                            // The column position tells the async row filter where the ACL value
                            // sits in each row.
                            var aclColumnIndex =
                                aclColumnDefinition!.Position;

                            var rlsEnumerableConfiguration =
                                new RlsEnumerableConfiguration
                                    {
                                        AclColumnIndex = aclColumnIndex,
                                        AclRoles = executionOptions.ActiveRoles
                                    };

                            // The wrapped async sequence replaces the local one and is what gets
                            // returned.
                            sourceAsyncEnumerable =
                                sourceAsyncEnumerable
                                    .EnforceRowLevelSecurityAsync(
                                        owner,
                                        executionOptions,
                                        rlsEnumerableConfiguration,
                                        tableName
                                    );
                        }
                    }
                    else
                    {
                        // The resolved column name, which may be the fallback, goes into
                        // parameter1.
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgensql838",
                            $"Table '{tableName}' uses RLS, but the required ACL column is missing.",
                            parameter1: aclColumnName);
                    }
                }
                catch (Exception exceptionFunction)
                {
                    // The raw configured name is recorded, so an empty value shows the fallback
                    // was used.
                    exceptionFunction
                        .Data
                        .AddOrKeepUntyped(
                            owner,
                            executionOptions,
                            "draritix-rls-enforce-acl-column-name",
                            rlsConfiguration
                                .AclColumnName,
                            false);

                    // Records the prefix that marked the table as protected.
                    exceptionFunction
                        .Data
                        .AddOrKeepUntyped(
                            owner,
                            executionOptions,
                            "draritix-rls-enforce-acl-table-prefix",
                            rlsConfiguration
                                .RlsRequiredTablePrefix,
                            false);

                    // Rethrows with the original stack trace for the outer catch.
                    throw;
                }
            }

            // Either the wrapped sequence or the original when no filtering was added.
            return sourceAsyncEnumerable;
        }
        catch (Exception exception)
        {
            // Adds the table name to every failure from this method.
            exception
                .Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-rls-enforce-table-name",
                    tableName,
                    false);

            // Rethrown unchanged apart from the Data entries.
            throw;
        }
    }

    /// <summary>
    /// Determines for a table reader if additional query parameters have to be placed to ensure row level security.
    /// </summary>
    /// <param name="owner">Owner of state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="manager">Manager for PIM and provider information.</param>
    /// <param name="tableName">Table name.</param>
    /// <param name="fields">Field definitions.</param>
    /// <param name="queryObject">Original query object.</param>
    /// <returns>Query object with corrections for row level security.</returns>
    [return: NotNullIfNotNull(nameof(queryObject))]
    public static QueryObject? DetermineQueryObject(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager,
        string tableName,
        DatabaseColumnDefinitionCollection fields,
        QueryObject? queryObject)
    {
        // Unlike the enforcement methods, the manager is not null-checked and a null configuration
        // simply leaves the query object as passed in.
        var rlsConfiguration =
            manager.RlsConfiguration;

        // The same case-insensitive prefix rule decides whether the backend query must carry role
        // filters; otherwise the input, even null, is returned.
        if (rlsConfiguration != null
            &&
            !string.IsNullOrEmpty(
                rlsConfiguration.RlsRequiredTablePrefix)
            &&
            !string.IsNullOrEmpty(tableName)
            &&
            tableName.StartsWith(
                rlsConfiguration.RlsRequiredTablePrefix,
                StringComparison.InvariantCultureIgnoreCase
            ))
        {
            // Falls back to "acl$" when no column name is configured.
            var aclColumnName =
                !string.IsNullOrEmpty(
                    rlsConfiguration.AclColumnName)
                    ? rlsConfiguration.AclColumnName
                    : "acl$";

            // A null result means the ACL column is missing, which throws itgensql319 below.
            var aclColumnDefinition =
                fields
                    .GetDatabaseColumnDefinitionByColumnNameUnsafe(
                        owner,
                        executionOptions,
                        aclColumnName,
                        false);

            // Within the protected-table path, a missing column and null roles both throw; there
            // is no unrestricted fallback.
            if (aclColumnDefinition is not null)
            {
                var activeRoles =
                    executionOptions.ActiveRoles;

                // Null roles throw itgensql847 in the else branch, while an empty list throws
                // itgensql848 just below.
                if (activeRoles is not null)
                {
                    if (!activeRoles.Any())
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgensql848",
                            "Missing active roles.");
                    }

                    // Offloaded to backend.
                    var outerOrFilterGroup =
                        new FilterGroup(
                            owner,
                            executionOptions);

                    // Each role adds a LIKE filter with the pattern "%;role;%", which needs the
                    // ACL value to hold role names each enclosed by semicolons; role "sales"
                    // matches ";admin;sales;" but not ";presales;".
                    foreach (var activeRole
                             in activeRoles)
                    {
                        outerOrFilterGroup
                            .Add(
                                owner,
                                executionOptions,
                                aclColumnDefinition,
                                CompareOperator.Like,
                                $"%;{activeRole};%");
                    }

                    // With no query object, a new one holding only the role group is created; this
                    // is why the result is non-null on a protected table even for null input.
                    if (queryObject is null)
                    {
                        queryObject =
                            new QueryObject
                            {
                                FilterGroups =
                                    new FilterGroups
                                    {
                                        outerOrFilterGroup
                                    }
                            };
                    }
                    else if (queryObject.FilterGroups is null)
                    {
                        // Avoid rewriting the shared original query object.
                        queryObject =
                            queryObject
                                .Clone(
                                    owner,
                                    executionOptions);

                        // The clone gets a fresh collection holding just the role group.
                        queryObject.FilterGroups =
                            new FilterGroups
                            {
                                outerOrFilterGroup
                            };
                    }
                    else if (queryObject.FilterGroups.Count == 0)
                    {
                        // Avoid rewriting the shared original query object.
                        queryObject =
                            queryObject
                                .Clone(
                                    owner,
                                    executionOptions);

                        // Guards the case where the clone carries no FilterGroups collection, so
                        // the Add below cannot hit null.
                        if (queryObject.FilterGroups is null)
                        {
                            queryObject.FilterGroups =
                                new FilterGroups();
                        }

                        // An empty user filter list becomes a list holding only the role group.
                        queryObject.FilterGroups
                            .Add(
                                outerOrFilterGroup);
                    }
                    else
                    {
                        // Pay attention; operator pushdown is required.

                        // The user filter is surrounded by brackets.
                        var innerAndFilterGroup =
                            new FilterGroup(
                                owner,
                                executionOptions);

                        // Only groups with at least one filter or subgroup are moved into one
                        // inner group, each keeping its own LogicalOperator; empty groups are
                        // dropped. The inner group is built from the original object's groups,
                        // before cloning.
                        foreach (var origFilterGroup in queryObject.FilterGroups)
                        {
                            if (origFilterGroup
                                .AnyGroupOrFilter())
                            {
                                innerAndFilterGroup
                                    .AddFilterGroup(
                                        origFilterGroup,
                                        origFilterGroup.LogicalOperator);
                            }
                        }

                        // Avoid rewriting the shared original query object.
                        queryObject =
                            queryObject
                                .Clone(
                                    owner,
                                    executionOptions);

                        // The final query has exactly two top-level groups, the role group first
                        // and then the wrapped user filters.
                        queryObject
                            .FilterGroups =
                                new FilterGroups
                                {
                                    outerOrFilterGroup,
                                    innerAndFilterGroup
                                };
                    }
                }
                else
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgensql847",
                        "Missing active roles.");
                }
            }
            else
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgensql319",
                    $"Table '{tableName}' uses RLS, but the required ACL column is missing.");
            }
        }

        // Returns the input reference when the table is unprotected, otherwise a new or cloned
        // object; the attribute states it is non-null whenever the input is.
        return queryObject;
    }

    /// <summary>
    /// '%' and '_' are the LIKE wildcards; a role containing either would, inside "%;role;%", also
    /// match other roles' ACL entries.
    /// </summary>
    private static readonly char[] AclRoleWildcardChars =
        ['%', '_'];

    /// <summary>
    /// Determines whether an aggregate may be pushed down to the backend and, if so, which filters the backend query must carry.
    /// </summary>
    /// <param name="owner">Owner of state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="manager">Manager for PIM and provider information.</param>
    /// <param name="entityFields">Complete collection of entity fields.</param>
    /// <param name="queryObject">Original query object.</param>
    /// <returns>Whether the aggregate may be pushed down and the query object then to be used.</returns>
    public static (bool pushdownPermitted, QueryObject? queryObject) DetermineAggregateQueryObject(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager,
        EntityFieldCollection entityFields,
        QueryObject? queryObject)
    {
        // Reads the configuration once; the prefix test below uses the fully qualified entity name
        // instead of a passed table name.
        var rlsConfiguration =
            manager.RlsConfiguration;

        // No configuration or an empty prefix means no restriction, so pushdown is allowed with
        // the query unchanged.
        if (rlsConfiguration is null
            || string.IsNullOrEmpty(
                rlsConfiguration.RlsRequiredTablePrefix))
        {
            return (true, queryObject);
        }

        // The prefix is compared against this full name, so it must match the qualified form that
        // GetFullQualifiedName returns.
        var tableName =
            entityFields
                .GetFullQualifiedName(
                    owner,
                    executionOptions);

        // Tables outside the prefix permit pushdown with the original query.
        if (!tableName.StartsWith(
                rlsConfiguration.RlsRequiredTablePrefix,
                StringComparison.InvariantCultureIgnoreCase))
        {
            return (true, queryObject);
        }

        // Build the ACL query object as the object reader does.
        var rlsQueryObject =
            DetermineQueryObject(
                owner,
                executionOptions,
                manager,
                tableName,
                new DatabaseColumnDefinitionCollection
                    (owner, executionOptions, entityFields.GetDatabaseColumnList()),
                queryObject);

        // A wildcard in a role widens the like filter beyond the rows the role may see,
        // so no aggregate is pushed.
        var wildcardRole =
            executionOptions.ActiveRoles?
                .FirstOrDefault(
                    role => role.IndexOfAny(AclRoleWildcardChars)
                        >= 0);

        // DetermineQueryObject has already run, so a missing ACL column or missing roles throws
        // before this test; e.g. role "sales_eu" contains '_', so its pattern would also match
        // ";salesXeu;" and pushdown is refused.
        if (wildcardRole is not null)
        {
            // Logged at Debug level under code itgenagg007 with the table name, naming the
            // offending role.
            DraritixTrace.WriteLine
                (owner, executionOptions,
                    $"No aggregate pushed to '{tableName}':"
                    + $" the active role '{wildcardRole}' holds a wildcard of like,"
                    + " so the role filter would select more rows"
                    + " than the role may see.",
                    "itgenagg007",
                    LoggingLevel.Debug,
                tableName: tableName);

            // A refusal returns the caller's original query object, not the role-filtered one.
            return (false, queryObject);
        }

        // Pushdown is allowed only with the role-filtered query, so the aggregate sees just rows
        // matching the active roles.
        return (true, rlsQueryObject);
    }
}
