/*
 * Executes a USE statement by resolving partition selections and pushing them to data providers.
 * OnPrepare turns the parsed statement into one of two things: a list of UseSpecification entries
 * with optional exclusions, or a prepared inline SelectStatementTree whose rows name partitions.
 * OnExecute runs that select, checks that it returns one or two columns, and wraps Fetch in a
 * result set. Because Fetch is an async iterator, provider calls happen only when that result set
 * is enumerated. Fetch groups specifications by data container alias, turns each group into an
 * explicit partition list, calls SetSelectedPartitions per provider, and yields one row with the
 * total count. OnPrepare must run first, since the fields it fills are read by every later method.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;

using static Draritix.Basics.Helpers;

#endregion Using directives

namespace Draritix.Sql.V1;

/// <summary>
/// Query tree for the USE statement. The parse context type fixes which grammar node OnPrepare
/// receives, and the three private fields carry state from OnPrepare to OnExecute and Fetch.
/// </summary>
class UseStatementTree : QueryTree<DraritixSQL.UseStatementContext>
{
    /// <summary>
    /// Set only when the statement takes its partitions from an inline select. When it is non-null,
    /// the rows of that select become SpecificList specifications inside Fetch.
    /// </summary>
    private SelectStatementTree selectStatementTree;

    /// <summary>
    /// Specifications taken from an explicit partition list, in statement order. OnPrepare replaces
    /// it with a new list on every call, and Fetch copies it rather than changing it.
    /// </summary>
    private List<UseSpecification> useSpecifications;

    /// <summary>
    /// Pairs of (data container alias, partition code) to remove from the selection. Fetch applies
    /// them only while expanding an All specification for the same alias, using ordinal string
    /// equality on the alias.
    /// </summary>
    private List<(string, string)> excludedPartitionSpecifications;
    
    /// <summary>
    /// Adds no state of its own; all dependencies go to the base query tree. Manager,
    /// ExecutionEnvironment and QueryPlanState are later read from the base.
    /// </summary>
    public UseStatementTree(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ExecutionEnvironment executionEnvironment,
        QueryPlanState queryPlanState)
        : base(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
    {
    }
    
    /// <summary>
    /// Validates and runs the optional inline select right away. It then returns a result set whose
    /// row source is a closure over Fetch, and the partition selection itself happens only when
    /// that closure's enumerable is consumed.
    /// </summary>
    protected override FirehoseResultSet OnExecute(GlobalState owner,
                                                   ExecutionOptions executionOptions,
                                                   SqlExecutionStep sqlExecutionStep,
                                                   SparseArrayPool sparseArrayPool,
                                                   ParameterList parameters,
                                                   QueryObject additionalFilters,
                                                   ExpressionParser expressionParser,
                                                   IQueryStatePerExecution queryStatePerExecution)
    {
        // Guards against OnExecute running on an instance whose OnPrepare did not assign the list,
        // so Fetch and the plan helpers never see null here.
        useSpecifications = 
            useSpecifications 
            ?? new List<UseSpecification>();

        // Inline select?
        FirehoseResultSet results;
        
        // The inline select branch. OnPrepare fills selectStatementTree only when the statement
        // has no explicit partition list.
        if (selectStatementTree != null)
        {
            // Uses a module check on the named feature. When it fails, a licence exception with
            // translated message and hint is thrown before any select runs.
            if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlInlineSelectUse"))
            {
                throw new DraritixLicenceException(owner,
                                                    executionOptions,
                                                    "itgenlic333",
                                                    Helpers.Translations.GetTranslationOfKey(owner,
                                                                                     executionOptions,
                                                                                     "fenladex_cloud_lic333_user_message"),
                                                    Helpers.Translations.GetTranslationOfKey(owner,
                                                                                     executionOptions,
                                                                                     "fenladex_cloud_lic333_hint"),
                                                    null);
            }

            // Passes null for additional filters, so filters given to the USE statement are not
            // forwarded to the inline select. Only the result set is created here; its rows are
            // read later in Fetch.
            results = 
                selectStatementTree.Execute(owner,
                                            executionOptions,
                                            sqlExecutionStep,
                                            parameters,
                                            null,
                                            expressionParser,
                                            queryStatePerExecution);
            
            // A missing result set or field list is treated as an internal failure, not a user
            // error, which is why the message is not translated.
            if (results == null
                || results.Fields == null)
            {
                throw new DraritixSystemException(owner,
                                                   executionOptions,
                                                   "itgensql083",
                                                   "No data returned when selecting data for USE statement.");
            }

            // Column 0 must exist because Fetch reads the partition code from it.
            if (results.FieldCount < 1)
            {
                throw new ValidationException(owner,
                                              executionOptions,
                                              "itgenuse003",
                                              Helpers.Translations.GetTranslationOfKey(owner,
                                                                               executionOptions,
                                                                               "fenladex_sql_use003_user_message"),
                                              Helpers.Translations.GetTranslationOfKey(owner,
                                                                               executionOptions,
                                                                               "fenladex_sql_use003_hint_par1").FormatSafe(results
                                                  .FieldCount));
            }

            // A third column would be ignored by Fetch, so it is rejected. The accepted shapes are
            // (partition code) or (partition code, data container alias).
            if (results.FieldCount > 2)
            {
                throw new ValidationException(owner,
                                              executionOptions,
                                              "itgenuse004",
                                              Helpers.Translations.GetTranslationOfKey(owner,
                                                                               executionOptions,
                                                                               "fenladex_sql_use004_user_message"),
                                              Helpers.Translations.GetTranslationOfKey(owner,
                                                                               executionOptions,
                                                                               "fenladex_sql_use004_hint_par1").FormatSafe(results
                                                  .FieldCount));
            }
        }
        else
        {
            // A null results value tells Fetch to use only the explicit specifications.
            results =
                null;
        }
        
        // Need to defer execution of the data source function.
        return
            CreateResultSet(owner,
                          executionOptions,
                          "use",
                          (_owner,
                           _executionOptions,
                           _sqlExecutionStep,
                           _sparseArrayPool,
                           _queryStatePerExecution,
                           // outer data
                           _outerRow,
                           // local sql variables
                           _pSqlVariableRow,
                           // trigger
                           _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow,
                           // source trigger
                           _sourceTriggerFields, _sourceTriggerRow) =>
                    {
                        // The closure captures parameters and results from this call. The trigger
                        // and variable arguments are passed on so that the inline select can be
                        // enumerated in the same context as the outer statement.
                        return
                            Fetch(_owner,
                                  _executionOptions,
                                  _sqlExecutionStep,
                                  _queryStatePerExecution,
                                  _sparseArrayPool,
                                  parameters,
                                  results,
                                  _pSqlVariableRow,
                                  _oldNewTriggerFields,
                                  _oldTriggerRow,
                                  _newTriggerRow,
                                  _sourceTriggerFields,
                                  _sourceTriggerRow);
                    },
                          GetPlanDescriptionOfUse(owner, executionOptions),
                          SqlExecutionStepKind.Unspecified,
                          GetDataContainerAliasesOfUse(owner, executionOptions));
    }

    /// <summary>
    /// Performs the partition selection and yields exactly one row with the number of partitions
    /// selected. It builds the full specification list, groups it per data container, resolves each
    /// group against its provider's known partitions, and calls SetSelectedPartitions once per
    /// group. A failure in any group stops the loop, so providers in earlier groups keep their new
    /// selection.
    /// </summary>
    private async IAsyncEnumerable<ISparseArray> Fetch(GlobalState owner,
                                                       ExecutionOptions executionOptions,
                                                       SqlExecutionStep sqlExecutionStep,
                                                       IQueryStatePerExecution queryStatePerExecution,
                                                       SparseArrayPool sparseArrayPool,
                                                       ParameterList parameters,
                                                       FirehoseResultSet results,
                                                       ISparseArray pSqlVariableRow,
                                                       SqlColumnDefinitionCollection oldNewTriggerFields, ISparseArray oldTriggerRow, ISparseArray newTriggerRow,
                                                       SqlColumnDefinitionCollection sourceTriggerFields, ISparseArray sourceTriggerRow)
    {
        // Rows from an inline select are appended to a copy of this list as SelectOne
        // specifications. Grouping below therefore treats them exactly like an explicit list that
        // names partition codes.
        useSpecifications = 
            useSpecifications 
            ?? new List<UseSpecification>();

        // Works on a copy so that rows added from an inline select do not build up in the shared
        // field when the result set is enumerated more than once.
        List<UseSpecification> fetchSpecifications =
            new List<UseSpecification>(useSpecifications);

        // Non-null only on the inline select path set up in OnExecute.
        if (results != null)
        {
            // Reads every row into memory before any provider is touched, honouring the
            // cancellation token. An empty result can therefore be rejected before any partition
            // is changed.
            List<ISparseArray> rowsPartitionInfo =
                await results
                      .GetDataEnumerator(owner,
                                         executionOptions,
                                         queryStatePerExecution,
                                         sqlExecutionStep,
                                         sparseArrayPool,
                                         pSqlVariableRow,
                                         oldNewTriggerFields,
                                         oldTriggerRow,
                                         newTriggerRow,
                                         sourceTriggerFields,
                                         sourceTriggerRow)
                      .ToListAsync(executionOptions.CancellationToken)
                      .ConfigureAwait(false);

            // Zero rows is a user-facing SQL error rather than a selection of no partitions.
            if (rowsPartitionInfo.Count == 0)
            {
                throw new DraritixSqlException(owner,
                                                executionOptions,
                                                "itgensql104",
                                                Helpers.Translations.GetTranslationOfKey(owner,
                                                                                 executionOptions,
                                                                                 "fenladex_sql_sql104_user_message"),
                                                Helpers.Translations.GetTranslationOfKey(owner,
                                                                                 executionOptions,
                                                                                 "fenladex_sql_sql104_hint"));
            }

            DraritixTrace.WriteLine(owner,
                                     executionOptions,
                                     $"Result on use statement returned {rowsPartitionInfo.Count:N0} rows.",
                                     "itgendid270",
                                     LoggingLevel.Debug,
                                     rows: rowsPartitionInfo.Count);
            
            // Each row becomes one SpecificList specification. A row with a null or empty first
            // column makes the UseSpecification constructor throw, because it then has neither a
            // code nor a parameter name.
            foreach (ISparseArray partitionInfoRow in rowsPartitionInfo)
            {
                // The null-conditional index means a null row passes null to ConvertToString
                // instead of throwing here.
                string partitionCode =
                    DataBasicUtility.ConvertToString(owner,
                                                     executionOptions,
                                                     partitionInfoRow?[0]);

                // The alias is read only when the row has a second column. Otherwise it stays
                // null, and the row is grouped with other alias-less specifications and sent to
                // the active connection provider.
                string dataContainerAlias =
                    (partitionInfoRow?.Length ?? 0) > 1
                        ? DataBasicUtility.ConvertToString(owner,
                                                           executionOptions,
                                                           partitionInfoRow[1])
                        : null;

                // Add specification.
                fetchSpecifications
                    .Add(new UseSpecification(owner,
                                              executionOptions,
                                              SetPartitionMode.SpecificList,
                                              dataContainerAlias,
                                              partitionCode,
                                              null));
            }
        }

        // Accumulated over all groups. totalPartitionCount sums the final list lengths; for
        // example, two groups selecting 3 and 2 partitions give 5.
        long totalPartitionCount =
            0;
        
        // Counts providers whose group ran through the specification loop. GroupBy never produces
        // an empty group, so every group that completes without throwing is counted.
        int numberOfDataProvidersAffected =
            0;
        
        // SET PARTITION applications are pushed back to the underlying data.
        (string, UseSpecification[])[] specificsPerContainer =
            fetchSpecifications
                .GroupBy(u => u.DataContainerAlias)
                .Select(g => (g.Key, g.ToArray()))
                .ToArray();

        (string, string[])[] excludedSpecificsPerContainer =
            excludedPartitionSpecifications != null
                ?  excludedPartitionSpecifications
                    .GroupBy(u => u.Item1)
                    .Select(g => (g.Key, g.Select(i => i.Item2).ToArray()))
                    .ToArray()
                : null;
        
        // Groups come from GroupBy on the alias with the default comparer, so a null alias forms
        // its own group. Exclusions are grouped by alias the same way, or left null when OnPrepare
        // recorded none.
        foreach ((string dataContainerAlias, UseSpecification[] specification)
                 in specificsPerContainer)
        {
            IDataProvider provider;

            // A named alias must resolve to an active provider; the trailing true argument is
            // passed through as is.
            if (!string.IsNullOrEmpty(dataContainerAlias))
            {
                provider =
                    Manager.GetActiveProviderByConnectionAlias(owner,
                                                               executionOptions,
                                                               sqlExecutionStep,
                                                               dataContainerAlias,
                                                               true);

                if (provider == null)
                {
                    throw new DraritixSystemException(owner,
                                                       executionOptions,
                                                       "itgenuse009",
                                                       "Missing provider.");
                }
            }
            else
            {
                // Specifications without an alias, including inline select rows with a single
                // column, apply to the active connection's provider.
                provider =
                    Manager.ActiveConnectionProvider;

                if (provider == null)
                {
                    throw new DraritixSystemException(owner,
                                                       executionOptions,
                                                       "itgenuse012",
                                                       "Missing active connection provider.");
                }
            }
            
            // Reset for each group and set inside the loop, so it stays false only if the group
            // has no specifications.
            bool astSetPartitionHasEffectOnProvider =
                false;
            
            // Everything that talks to the provider is inside this try block, so any failure gets
            // the provider's details attached by the catch below.
            try
            {
                (ActionResultStatus status, PartitionInfo partitions) =
                    provider.GetPartitionsCached(owner,
                                                 executionOptions,
                                                 sqlExecutionStep,
                                                 true,
                                                 true);

                // A non-success status ends the whole statement; the alias is quoted in the
                // message and shows as empty for the active connection.
                if (!status.IsSuccessState())
                {
                    throw new DraritixSystemException(owner,
                                                       executionOptions,
                                                       "itgenuse002",
                                                       "List of partitions could not be determined for alias '"
                                                       + dataContainerAlias
                                                       + "'.");
                }

                // Both checks are needed because a success status can still come with a null
                // partition object.
                if (partitions == null)
                {
                    throw new DraritixSystemException(owner,
                                                       executionOptions,
                                                       "itgenuse013",
                                                       "Missing partition information for alias '"
                                                       + dataContainerAlias
                                                       + "'.");
                }
                
                // Built up in specification order. Each mode adds codes only when they are not
                // already present, so the array sent to the provider has no duplicates.
                List<string> partitionSelection =
                    [];

                // Several specifications for one alias are merged. For example, DEFAULT plus a
                // named partition gives the default partitions followed by that partition.
                foreach (UseSpecification useSpecification in specification)
                {
                    astSetPartitionHasEffectOnProvider =
                        true;

                    // Every mode is reduced to a concrete list of codes, which is why the provider
                    // call below always uses SpecificList.
                    switch (useSpecification.SetPartitionMode)
                    {
                        // All adds every partition the provider reports, minus this alias's
                        // exclusions.
                        case SetPartitionMode.All:
                        {
                            // A provider that cannot run with no selected partitions and reports
                            // none is rejected, because the union would select nothing.
                            if (!provider.SupportsNoSelectedPartitions
                                && !partitions
                                        .PartitionCodes
                                        .Any())
                            {
                                throw new DraritixSqlException(owner,
                                                                executionOptions,
                                                                "itgenuse010",
                                                                Helpers.Translations.GetTranslationOfKey(owner,
                                                                                                 executionOptions,
                                                                                                 "fenladex_sql_use010_user_message"),
                                                                Helpers.Translations.GetTranslationOfKey(owner,
                                                                                                 executionOptions,
                                                                                                 "fenladex_sql_use010_hint"));
                            }

                            // Exclusions are matched to the current alias with ordinal equality,
                            // and several exclusion entries for one alias are flattened into one
                            // array.
                            if(excludedSpecificsPerContainer != null)
                            {
                                string[] excludes =
                                    excludedSpecificsPerContainer
                                        .Where(pd => pd.Item1 == dataContainerAlias)
                                        .SelectMany(pd => pd.Item2)
                                        .ToArray();
                                
                                // Union keeps existing entries and appends new codes once, then
                                // Except removes the excluded ones. With partitions A, B, C and
                                // exclusion B, an empty selection becomes A, C. Except also
                                // removes anything already in the list, so an excluded code named
                                // earlier in the same group is dropped too.
                                partitionSelection =
                                    partitionSelection
                                        .Union(partitions
                                                   .PartitionCodes)
                                        .Except(excludes)
                                        .ToList();
                            }
                            else
                            {
                                // Without exclusions, every reported partition is appended to what
                                // is already selected, without duplicates.
                                partitionSelection =
                                    partitionSelection
                                        .Union(partitions
                                                   .PartitionCodes)
                                        .ToList();
                            }
                            
                            break;
                        }

                        // Default adds the provider's default partitions.
                        case SetPartitionMode.Default:
                        {
                            // Same guard as for All, with its own error code and messages.
                            if (!provider.SupportsNoSelectedPartitions
                                && !partitions
                                        .PartitionCodes
                                        .Any())
                            {
                                throw new DraritixSqlException(owner,
                                                                executionOptions,
                                                                "itgenuse011",
                                                                Helpers.Translations.GetTranslationOfKey(owner,
                                                                                                 executionOptions,
                                                                                                 "fenladex_sql_use011_user_message"),
                                                                Helpers.Translations.GetTranslationOfKey(owner,
                                                                                                 executionOptions,
                                                                                                 "fenladex_sql_use011_hint"));
                            }

                            // A null default list adds nothing, so DEFAULT alone can leave the
                            // selection empty for a provider that allows that.
                            if (partitions
                                .DefaultPartitions !=
                                null)
                            {
                                partitionSelection =
                                    partitionSelection
                                        .Union(partitions
                                                   .DefaultPartitions)
                                        .ToList();
                            }

                            break;
                        }

                        // One partition, named either by literal code or by parameter name; the
                        // UseSpecification constructor ensures exactly one of the two is set.
                        case SetPartitionMode.SpecificList:
                        {
                            string partitionCodeToSelect;

                            // The parameter path uses the value's ToString as the code without
                            // checking it against the provider's partitions or their spelling.
                            if (!string.IsNullOrEmpty(useSpecification.ParameterName))
                            {
                                if (parameters == null)
                                {
                                    throw
                                        new ValidationException(owner,
                                                                executionOptions,
                                                                "itgenuse005",
                                                                Helpers.Translations.GetTranslationOfKey(owner,
                                                                                                 executionOptions,
                                                                                                 "fenladex_sql_use005_user_message"));
                                }

                                // Lookup goes through GetValueOrDefault, so a missing parameter
                                // leads to the empty check below rather than an exception here.
                                partitionCodeToSelect =
                                    parameters.GetValueOrDefault(owner, executionOptions, useSpecification.ParameterName)?.ToString();

                                // Both a missing parameter and a value that converts to an empty
                                // string are rejected, with the parameter name in the message.
                                if (string.IsNullOrEmpty(partitionCodeToSelect))
                                {
                                    throw new ValidationException(owner,
                                                                  executionOptions,
                                                                  "itgenuse006",
                                                                  Helpers.Translations.GetTranslationOfKey(owner,
                                                                                                   executionOptions,
                                                                                                   "fenladex_sql_use006_user_message_par1").FormatSafe(useSpecification.ParameterName));
                                }
                            }
                            else
                            {
                                // On a case-sensitive provider the literal is used exactly as
                                // written, even if no partition has that name.
                                if (provider.IdentifierNameComparisonIsCaseSensitive)
                                {
                                    partitionCodeToSelect =
                                        useSpecification.PartitionCode;
                                }
                                else
                                {
                                    // Finds every reported code that equals the literal, ignoring
                                    // case, so that the provider's own spelling can be used.
                                    string[] validOptions =
                                        partitions
                                            .PartitionCodes
                                            .Where(x => string.Equals(x,
                                                                      useSpecification.PartitionCode,
                                                                      StringComparison.OrdinalIgnoreCase))
                                            .ToArray();

                                    // The provider's spelling is used only for exactly one match.
                                    // With codes Sales and HR, the literal sales becomes Sales.
                                    // With Sales and SALES there are two matches, and with no
                                    // match there are none, so the literal is kept as written.
                                    if (validOptions.Length != 1)
                                    {
                                        partitionCodeToSelect =
                                            useSpecification.PartitionCode;
                                    }
                                    else
                                    {
                                        partitionCodeToSelect =
                                            validOptions[0];
                                    }
                                }
                            }

                            // Reached only if a literal specification carried a null code; the
                            // parameter path has already rejected null and empty values.
                            if (partitionCodeToSelect == null)
                            {
                                throw
                                    new DraritixSystemException(owner,
                                                                 executionOptions,
                                                                 "itgenuse014",
                                                                 "Missing partition name.");
                            }

                            // Contains uses ordinal comparison, so codes that differ only in case
                            // can both end up in the list.
                            if (!partitionSelection
                                    .Contains(partitionCodeToSelect))
                            {
                                partitionSelection
                                    .Add(partitionCodeToSelect);
                            }
                            
                            break;
                        }

                        // Any other mode value ends the statement and names the value in the
                        // message.
                        default:
                            throw new DraritixSystemException(owner,
                                                               executionOptions,
                                                               "itgenuse001",
                                                               $"Unsupported set partition mode '{useSpecification.SetPartitionMode}'.");
                    }
                }

                // Snapshot of the merged list; its length feeds the total and the array goes to
                // the provider.
                string[] selectedPartitions =
                    partitionSelection
                        .ToArray();
                
                // Only partitions actually passed to providers are counted, after duplicates and
                // exclusions have been removed.
                totalPartitionCount +=
                    selectedPartitions.Length;
                
                // Always uses SpecificList, because All and Default have already been expanded
                // into codes above. This replaces the provider's selection with the array, which
                // may be empty.
                provider
                    .SetSelectedPartitions(owner,
                                           executionOptions,
                                           sqlExecutionStep,
                                           SetPartitionMode.SpecificList,
                                           selectedPartitions);

                // Counted only after SetSelectedPartitions returns; a throwing provider is never
                // counted.
                if (astSetPartitionHasEffectOnProvider)
                {
                    numberOfDataProvidersAffected++;
                }
            }
            catch (Exception e)
            {
                // Adds the provider's properties to whatever exception occurred, including the
                // errors thrown inside this try block.
                provider
                    .AddProviderPropertiesToException(owner,
                                                      executionOptions,
                                                      sqlExecutionStep,
                                                      null,
                                                      e);

                // A bare throw rethrows the same exception with its original stack trace.
                throw;
            }
        }

        // Both gauges receive the same total because the whole selection happens in one pass with
        // no partial progress.
        sqlExecutionStep.Gauges.PartitionsTotal =
        sqlExecutionStep.Gauges.PartitionsDone =
            totalPartitionCount;

        DraritixTrace.WriteLine(owner,
                                 executionOptions,
                                 $"Selected {totalPartitionCount:N0} partitions across {numberOfDataProvidersAffected:N0} data containers.",
                                 "itgendid269",
                                 LoggingLevel.Debug,
                                 rows: totalPartitionCount);

        // The partition total is reported as the statement's rows affected.
        queryStatePerExecution
            .SetLastRowsAffected(owner,
                                 executionOptions,
                                 totalPartitionCount);
        
        // The only row produced: a pooled sparse array built with 1 and the total partition count.
        yield
            return
                SparseArray
                    .CreateWithPooling(owner,
                                       executionOptions,
                                       1,
                                       sparseArrayPool,
                                       totalPartitionCount);
    }

    /// <summary>
    /// Builds the plan text. It names the aliases found in the explicit specifications and falls
    /// back to a generic text when there are none, which is always the case on the inline select
    /// path.
    /// </summary>
    private string GetPlanDescriptionOfUse(GlobalState owner,
                                           ExecutionOptions executionOptions)
    {
        string dataContainerAliasesOfUse =
            GetDataContainerAliasesOfUse(owner, executionOptions);
        
        return 
            !string.IsNullOrEmpty(dataContainerAliasesOfUse)
                ? $"Select partitions on '{dataContainerAliasesOfUse}'"
                : "Select partitions of every data container";
    }

    /// <summary>
    /// Returns the distinct, non-empty aliases from the explicit specifications joined with a comma
    /// and space, or null when there are none. Inline select rows are not included because they are
    /// added only inside Fetch.
    /// </summary>
    private string GetDataContainerAliasesOfUse(GlobalState owner,
                                                ExecutionOptions executionOptions)
    {
        if (useSpecifications == null)
        {
            return
                null;
        }

        // Distinct ignores case and keeps the first spelling. For aliases a, A, b and null, the
        // result is a, b.
        string useDataContainerAliasesDescription =
            StringifyFormat.JoinNull(", ",
                                     useSpecifications
                                         .Select(specification => specification.DataContainerAlias)
                                         .Where(alias => !string.IsNullOrEmpty(alias))
                                         .Distinct(StringComparer.OrdinalIgnoreCase));

        // Turns an empty join result into null, so callers only need a single null-or-empty check.
        if (!string.IsNullOrEmpty(useDataContainerAliasesDescription))
        {
            return
                useDataContainerAliasesDescription;
        }

        return
            null;
    }

    /// <summary>
    /// Reads the parse tree into state for execution. An explicit included partition list wins, and
    /// only within it is an excluded list read. Without an included list, the select statement is
    /// prepared as the partition source. Having neither is an internal error. The method returns
    /// this so the caller can chain it.
    /// </summary>
    protected override QueryTree<DraritixSQL.UseStatementContext>
        OnPrepare(GlobalState owner,
                  ExecutionOptions executionOptions,
                  SqlExecutionStep sqlExecutionStep,
                  DraritixSQL.UseStatementContext input)
    {
        // Add partition specification to list of partition specifications to be performed on tables.
        DraritixSQL.PartitionIdentifiersListContext includeContext =
            input?.includedPartitions;

        DraritixSQL.PartitionIdentifiersListContext excludeContext =
            input?.excludedPartitions;
        
        // Defined in subquery?
        DraritixSQL.SelectStatementContext selectStatementContext =
            input?.selectStatement();
        
        // Reset on every preparation so that specifications from an earlier call are not kept.
        useSpecifications =
            new List<UseSpecification>();

        // Explicit list branch; each entry is an optional container alias directive followed by a
        // partition identifier.
        if (includeContext != null)
        {
            foreach (DraritixSQL.PartitionIdentifierWithAliasContext specification
                     in includeContext
                        .partitionIdentifierWithAlias())
            {
                // The alias comes from the optional directive; without one it is passed as null
                // and the result may be empty.
                string dataContainerAlias =
                    TransformToExpression
                        .ParseDataContainerAlias(owner,
                                                 executionOptions,
                                                 sqlExecutionStep,
                                                 specification.distributedAliasDirective()?.dataContainerAlias());

                DraritixSQL.PartitionIdentifierContext identifierContext =
                    specification
                        .partitionIdentifier();

                SetPartitionMode setPartitionMode;
                string partitionCode;
                string parameterName;

                // In a distributed database a missing alias is ambiguous, so it is rejected. The
                // message lists the non-empty aliases of the active data containers in the
                // manager's order of preference.
                if (string.IsNullOrEmpty(dataContainerAlias)
                    && Manager.GetIsDistributedDatabase(owner, executionOptions))
                {
                    string availableContainers =
                        StringifyFormat.JoinNull(", ",
                                                 Manager.GetActiveDataContainersWithAliasSortedByPreference(owner,
                                                                                                            executionOptions,
                                                                                                            sqlExecutionStep)
                                                     .Select(x => x.Key)
                                                     .Where(x => !string.IsNullOrEmpty(x)));
                    
                    throw new ValidationException(owner,
                                                  executionOptions,
                                                  "itgendid190",
                                                  Helpers.Translations.GetTranslationOfKey(owner,
                                                                                   executionOptions,
                                                                                   "fenladex_sql_did190_user_message"),
                                                  Helpers.Translations.GetTranslationOfKey(owner,
                                                                                   executionOptions,
                                                                                   "fenladex_sql_did190_hint_par2").FormatSafe(identifierContext.GetOriginalText(),
                                                                                                                            availableContainers));
                }

                // Decides whether the identifier means all, default, a literal code or a
                // parameter, and fills the three locals through out parameters.
                TransformToExpression
                    .VisitPartitionIdentifier(owner,
                                              executionOptions,
                                              sqlExecutionStep,
                                              identifierContext,
                                              out setPartitionMode,
                                              out partitionCode,
                                              out parameterName);

                // Provider not known yet at this stage for alias.
                useSpecifications
                    .Add(new UseSpecification(owner,
                                              executionOptions,
                                              setPartitionMode,
                                              dataContainerAlias,
                                              partitionCode,
                                              parameterName));
            }

            // Exclusions are read only inside the included list branch, so an inline select
            // statement never uses them.
            if (excludeContext != null)
            {
                // A fresh list is created only when an excluded list is present.
                excludedPartitionSpecifications =
                    [];
                
                foreach (DraritixSQL.PartitionIdentifierWithAliasContext specification
                         in excludeContext
                            .partitionIdentifierWithAlias())
                {
                    string dataContainerAlias =
                        TransformToExpression
                            .ParseDataContainerAlias(owner,
                                                     executionOptions,
                                                     sqlExecutionStep,
                                                     specification.distributedAliasDirective()?.dataContainerAlias());

                    DraritixSQL.PartitionIdentifierContext identifierContext =
                        specification
                            .partitionIdentifier();

                    if (string.IsNullOrEmpty(dataContainerAlias)
                        && Manager.GetIsDistributedDatabase(owner, executionOptions))
                    {
                        string availableContainers =
                            StringifyFormat.JoinNull(", ",
                                                     Manager.GetActiveDataContainersWithAliasSortedByPreference(owner,
                                                                                                                executionOptions,
                                                                                                                sqlExecutionStep)
                                                         .Select(x => x.Key)
                                                         .Where(x => !string.IsNullOrEmpty(x)));
                        
                        throw new ValidationException(owner,
                                                      executionOptions,
                                                      "itgendid279",
                                                      Helpers.Translations.GetTranslationOfKey(owner,
                                                                                       executionOptions,
                                                                                       "fenladex_sql_did190_user_message"),
                                                      Helpers.Translations.GetTranslationOfKey(owner,
                                                                                       executionOptions,
                                                                                       "fenladex_sql_did190_hint_par2").FormatSafe(identifierContext.GetOriginalText(),
                                                                                                                                availableContainers));
                    }

                    TransformToExpression
                        .VisitPartitionIdentifier(owner,
                                                  executionOptions,
                                                  sqlExecutionStep,
                                                  identifierContext,
                                                  out SetPartitionMode setPartitionMode,
                                                  out string partitionCode,
                                                  out string parameterName);

                    // Only literal single partitions can be excluded; ALL or DEFAULT in the
                    // excluded list is rejected.
                    if (setPartitionMode != SetPartitionMode.SpecificList)
                    {
                        throw new DraritixSystemException(owner,
                                                           executionOptions,
                                                           "itgendid280",
                                                           "Only excluding specific partitions allowed.");
                    }

                    // A parameter name cannot stand in for a code here, so an excluded parameter
                    // lands in this error.
                    if (string.IsNullOrEmpty(partitionCode))
                    {
                        throw new DraritixSystemException(owner,
                                                           executionOptions,
                                                           "itgendid281",
                                                           "Partition code not set.");
                    }
                    
                    // Provider not known yet at this stage for alias.
                    excludedPartitionSpecifications
                        .Add((dataContainerAlias, partitionCode));
                }
            }
        }
        else if (selectStatementContext != null)
        {
            // The nested tree shares this tree's manager, environment and plan state. OnExecute
            // runs it later.
            selectStatementTree =
                new SelectStatementTree(owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        Manager,
                                        ExecutionEnvironment,
                                        QueryPlanState);

            selectStatementTree
                .Prepare(owner,
                         executionOptions,
                         sqlExecutionStep,
                         selectStatementContext);
        }
        else
        {
            // Reached when the parse tree has neither a partition list nor a select, including
            // when input is null.
            throw new DraritixSystemException(owner,
                                               executionOptions,
                                               "itgensql084",
                                               "No partition list nor select statement.");
        }
        
        // The same instance is returned, now holding the prepared fields.
        return this;
    }

    /// <summary>
    /// One requested partition selection for a container alias. Its values are fixed at
    /// construction, and for SpecificList the constructor enforces that exactly one of the
    /// partition code and the parameter name is given.
    /// </summary>
    class UseSpecification
    {
        public UseSpecification(GlobalState owner,
                                ExecutionOptions executionOptions,
                                SetPartitionMode setPartitionMode,
                                string dataContainerAlias,
                                string partitionCode,
                                string parameterName)
        {
            SetPartitionMode =
                setPartitionMode;

            DataContainerAlias =
                dataContainerAlias;

            // Only SpecificList is validated. All and Default keep whatever code or parameter name
            // they receive, and Fetch ignores both for those modes.
            if (setPartitionMode == SetPartitionMode.SpecificList)
            {
                if (string.IsNullOrEmpty(partitionCode)
                    && string.IsNullOrEmpty(parameterName))
                {
                    throw
                        new DraritixSqlException(owner,
                                                   executionOptions,
                                                   "itgenuse007",
                                                   Helpers.Translations.GetTranslationOfKey(owner,
                                                                                    executionOptions,
                                                                                    "fenladex_use007_msg"),
                                                   Helpers.Translations.GetTranslationOfKey(owner,
                                                                                    executionOptions,
                                                                                    "fenladex_use007_hint"));
                }

                // Both values at once is rejected, because Fetch would otherwise have to choose
                // between the parameter and the literal.
                if (!string.IsNullOrEmpty(partitionCode)
                    && !string.IsNullOrEmpty(parameterName))
                {
                    // AST also contains parameter name; caller made a communication flaw.
                    throw
                        new DraritixSqlException(owner,
                                                  executionOptions,
                                                  "itgenuse008",
                                                  Helpers.Translations.GetTranslationOfKey(owner,
                                                                                   executionOptions,
                                                                                   "fenladex_use008_msg"),
                                                  Helpers.Translations.GetTranslationOfKey(owner,
                                                                                   executionOptions,
                                                                                   "fenladex_use008_hint"));
                }
            }

            PartitionCode =
                partitionCode;

            ParameterName =
                parameterName;
        }

        /// <summary>
        /// Null or empty selects the active connection's provider in Fetch; any other value is
        /// resolved through the manager by connection alias.
        /// </summary>
        public string DataContainerAlias
        {
            private set;
            get;
        }

        public string PartitionCode
        {
            private set;
            get;
        }

        public string ParameterName
        {
            private set;
            get;
        }

        public SetPartitionMode SetPartitionMode
        {
            private set;
            get;
        }
    }
}
