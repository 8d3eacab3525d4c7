/*
 * Builds the OData request URLs for reading one table. It picks a $select list from the query's
 * selected, filtered or in-use columns and the object's field selection method. It puts parameters
 * into {Name} placeholders of the base URL, appends the remaining ones as a query string, adds a
 * row cap, and then appends a $filter built from the query's filter groups plus the mandatory and
 * always-applied hook filters. When the filter text is too long for the URL length budget,
 * ConstructUrlsForFilters splits or truncates it into several URLs that all share the prefix
 * captured before filtering. A dictionary passed to PrepareODataFilters gathers the filters left
 * for client-side evaluation, and allFiltersSent reports whether the URLs carry every filter.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using Draritix.Basics;

namespace Draritix.Data.Providers.OData
{
    /// <summary>
    /// Base provider for OData providers.
    /// </summary>
    public abstract partial class JsonProviderFromHttpBase : Providers.Http.HttpBasedProvider, IJsonConsumingProvider
    {
        /// <summary>
        /// Overload without the allFiltersSent output: it runs the full overload and keeps that
        /// flag in the field threadLocalLicenseState instead of returning it.
        /// </summary>
        protected void GetServerSideFiltersForOData(

          GlobalState                                owner
        , ExecutionOptions                           executionOptions
        , SqlExecutionStep                           sqlExecutionStep
        , string                                     dataObject
        , string                                     requestedObject
        , ODataObjectDefinition                      objectDefinition
        , JsonDatabaseColumnDefinitionCollection     fields
        , QueryObject?                               queryObject
        , ParameterList?                             parameters
        , string                                     baseServiceUrl
        , out Dictionary<string, List<SimpleFilter>> clientSideFilters
        , out string[]                               serviceUrls

      )
        {
            // All work is delegated; clientSideFilters and serviceUrls are passed straight through
            // to the caller.
            this.GetServerSideFiltersForOData(owner, executionOptions, sqlExecutionStep, dataObject, requestedObject, objectDefinition, fields, queryObject, parameters, baseServiceUrl, out clientSideFilters, out serviceUrls, out bool allFiltersSent);
            // The flag lives only in this field, so a later reader sees the value from the most
            // recent call made through this overload.
            threadLocalLicenseState = allFiltersSent;
        }

#pragma warning disable SA1312 // Variable names should begin with lower-case letter
        /// <summary>
        /// Fills serviceUrls with one or more request URLs and clientSideFilters with filters to
        /// evaluate locally. The select list, parameters, row cap and filters are appended in that
        /// order. allFiltersSent is true only when the server URLs carry every filter.
        /// </summary>
        protected void GetServerSideFiltersForOData(
#pragma warning restore SA1312 // Variable names should begin with lower-case letter


          GlobalState                                      owner
        , ExecutionOptions                                 executionOptions
        , SqlExecutionStep                                 sqlExecutionStep
        , string                                           dataObject
        , string                                           requestedObject
        , ODataObjectDefinition                            objectDefinition
        , JsonDatabaseColumnDefinitionCollection           fields
        , QueryObject?                                     queryObject
        , ParameterList?                                   parameters
        , string                                           baseServiceUrl
        , out Dictionary<string, List<SimpleFilter>>?      clientSideFilters
        , out string[]                                     serviceUrls
        , out bool                                         allFiltersSent  // can be sent through service URL.

        )
        {
            // These are declared outside the try so that the catch block can attach whatever was
            // built before a failure.
            string? selectClause = null;
            string? parametersClause = null;
            ODataFilterCollection? oDataFilters = null;

            // Defaults that stay in place if nothing below changes them: no URLs, and all filters
            // counted as sent.
            serviceUrls = Array.Empty<string>();
            allFiltersSent = true;

            try
            {
                /*
                 * Filters can be separated in two categories: those send to the OData service and those applied on client side.
                 *
                 * The client side is defined by the columns not supported to be filtered on by the OData service.
                 */
                clientSideFilters = new Dictionary<string, List<SimpleFilter>>(1, StringComparer.OrdinalIgnoreCase);

                // Stays null when no $select column list should be built from individual columns.
                List<DatabaseColumn>? distinctColumnsInUse;

                // True only when the select clause must come from the object definition itself
                // ('*' or its expanded list) rather than from columns.
                bool   levelHadSelectedFields;

                // First branch: the query names explicit select fields, so those fields plus every
                // column used in a filter are sent, so that filtering on the client still has its
                // data.
                if (queryObject?.SelectFields != null && queryObject.SelectFields.Count > 0)
                {
                    distinctColumnsInUse = new List<DatabaseColumn>();

                    levelHadSelectedFields = true;

                    /*
                     * Original select list.
                     */
                    if (queryObject.SelectFields != null
                        && queryObject.SelectFields.Count > 0
                       )
                    {
                        // The message is traced at Warning level so that the chosen $select
                        // strategy shows up in diagnostics.
                        DraritixTrace.WriteLine(owner
                        , executionOptions
                        , $"OData filter: add {queryObject.SelectFields.Count:N0} selected fields to URL for table '{requestedObject}'."
                        , "itgenoda666"
                        , LoggingLevel.Warning
                        , procedureName: Name
                        , numberOfRows: queryObject.SelectFields.Count);

                        // The outer condition already guarantees at least one select field, so
                        // this block always runs and the flag always ends up false.
                        distinctColumnsInUse
                            .AddRange(queryObject.SelectFields);

                        levelHadSelectedFields = false;
                    }

                    /*
                     * Filter columns.
                     */
                    DatabaseColumn[] filterColumns =
                        queryObject
                            .GetAllFilters()
                            .SelectMany(i => i
                                               .Field
                                               .Yield()
                                               .Append(i
                                                        .Value as DatabaseColumn
                                                     )
                                               .Append(i
                                                        .Value2 as DatabaseColumn
                                                    )
                                               .WhereNotNull()
                                       )
                            .ToArray();

                    // Each filter adds its Field, plus Value and Value2 when those are columns
                    // themselves (column-to-column comparisons); WhereNotNull drops any that are
                    // missing.
                    if (filterColumns.Length > 0)
                    {
                        distinctColumnsInUse
                            .AddRange(filterColumns);

                        // After this, duplicates are removed by Name with GroupBy's default
                        // ordinal, case-sensitive comparison; the first column seen keeps its
                        // place. For example, select fields A and B plus a filter on B give A, B.
                        levelHadSelectedFields = false;
                    }

                    /*
                     * Unique columns by name.
                     */
                    distinctColumnsInUse = distinctColumnsInUse
                        .GroupBy(i => i.Name)
                        .Select(i => i.First())
                        .ToList()
                        ;
                }
                else if (   (   objectDefinition.FieldSelectionMethod == ODataFieldSelectionMethod.Supported
                             || objectDefinition.FieldSelectionMethod == ODataFieldSelectionMethod.Required
                             || (   objectDefinition.FieldSelectionMethod == ODataFieldSelectionMethod.RequiredExpanded
                                 && CanNarrowRequiredExpandedSelection(owner, executionOptions, sqlExecutionStep, objectDefinition)
                                )
                            )
                         && queryObject?.FieldsInUse != null
                         && queryObject.FieldsInUse.Count > 0
                        )
                {
                    // Second branch: there are no explicit select fields, but the definition
                    // allows or demands a column list (RequiredExpanded only when it can be
                    // narrowed) and the query reports the columns it uses.
                    DraritixTrace.WriteLine(owner
                    , executionOptions
                    , $"OData filter: add {queryObject.FieldsInUse.Count:N0} columns in use to URL for table '{requestedObject}'."
                    , "itgenoda866"
                    , LoggingLevel.Warning
                    , procedureName: Name
                    , numberOfRows: queryObject.FieldsInUse.Count);

                    distinctColumnsInUse = new List<DatabaseColumn>(queryObject.FieldsInUse);

                    levelHadSelectedFields = false;
                }
                else if (   objectDefinition.FieldSelectionMethod == ODataFieldSelectionMethod.NotRequired
                         || objectDefinition.FieldSelectionMethod == ODataFieldSelectionMethod.Supported
                        )
                {
                    // Third branch: NotRequired, or Supported with no columns in use. No $select
                    // is sent, so the server returns its default set of fields.
                    DraritixTrace.WriteLine(owner
                    , executionOptions
                    , $"OData filter: add no fields to URL since presence is not required when all are selected for table '{requestedObject}'."
                    , "itgenoda667"
                    , LoggingLevel.Warning
                    , procedureName: Name);

                    distinctColumnsInUse = null;

                    levelHadSelectedFields = false;
                }
                else
                {
                    // Last branch: for example Required, or RequiredExpanded that cannot be
                    // narrowed, with no usable column list. The clause then comes from the
                    // definition.
                    DraritixTrace.WriteLine(owner
                    , executionOptions
                    , $"OData filter: add all fields to URL since presence is required for table '{requestedObject}'."
                    , "itgenoda668"
                    , LoggingLevel.Warning
                    , procedureName: Name);

                    distinctColumnsInUse = null;

                    levelHadSelectedFields = true;
                }

                // Only the last branch above leaves this flag true.
                if (levelHadSelectedFields)
                {
                    // Required sends '*', and RequiredExpanded asks the definition for its
                    // expanded field list. NotRequired and Supported send no $select at all.
                    switch (objectDefinition.FieldSelectionMethod)
                    {
                        case ODataFieldSelectionMethod.Required:
                            selectClause = "*";
                            break;
                        case ODataFieldSelectionMethod.RequiredExpanded:
                            selectClause = objectDefinition.GetFieldsAsRequiredExpanded(owner, executionOptions, sqlExecutionStep);
                            break;
                        case ODataFieldSelectionMethod.NotRequired:
                        case ODataFieldSelectionMethod.Supported:
                            selectClause = null;
                            break;
                    }
                }
                else
                {
                    // A null column list means no $select parameter is added to the URL.
                    if (distinctColumnsInUse == null)
                    {
                        selectClause = null;
                    }
                    else
                    {
                        // NotRequired has no case here, so selectClause stays null for it even
                        // when explicit select fields were given.
                        switch (objectDefinition.FieldSelectionMethod)
                        {
                            case ODataFieldSelectionMethod.Required:
                            case ODataFieldSelectionMethod.RequiredExpanded:
                            case ODataFieldSelectionMethod.Supported:

                                StringBuilder selectClauseBuilder = new StringBuilder(256);
                                // This set holds the base paths already written, compared without
                                // regard to case, so each path appears once in the $select.
                                HashSet<string> resolvedPathsSeen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                                foreach (DatabaseColumn field in distinctColumnsInUse)
                                {
                                    // Each query column is matched case-insensitively by name to
                                    // the provider's column definitions; the first match wins.
                                    JsonDatabaseColumnDefinition? resolvedColumn = fields
                                        .Fields
                                        .FirstOrDefault(i => string.Equals(i.Name, field.Name, StringComparison.OrdinalIgnoreCase))
                                        ;
                                    if (resolvedColumn != null)
                                    {
                                        // The source path takes precedence over the column name
                                        // when the definition has one.
                                        string resolvedPath = resolvedColumn.SourcePath ?? resolvedColumn.Name;

                                        /*
                                         * Nested paths are retrieved whole, so select the base path alone. E.g.
                                         * 'nominated_by_person_details.id' selects the whole 'nominated_by_person_details'.
                                         */
                                        int firstSeparator = resolvedPath.IndexOf('.');
                                        // A separator at position 0 is not treated as nesting, so
                                        // a path starting with '.' is kept whole.
                                        if (firstSeparator > 0)
                                        {
                                            resolvedPath = resolvedPath.Substring(0, firstSeparator);
                                        }

                                        // For example, source paths 'x.id', 'x.name' and 'y'
                                        // produce the clause 'x,y'.
                                        if (resolvedPathsSeen.Add(resolvedPath))
                                        {
                                            if (selectClauseBuilder.Length > 0)
                                            {
                                                selectClauseBuilder.Append(',');
                                            }

                                            selectClauseBuilder.Append(resolvedPath);
                                        }
                                    }
                                    else
                                    {
                                        // A column missing from the definitions stops the whole
                                        // request with a validation error. The message names the
                                        // column and the table, and adds a translated tip when
                                        // hints exist for that name.
                                        string hintsForColumn = GetHintsForColumn(owner, executionOptions, fields, field.Name);
                                        string tip = string.IsNullOrEmpty(hintsForColumn)
                                              ? string.Empty
                                              : " " + ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_tip_par1").FormatSafe(hintsForColumn);

                                        string unknownColumnWithTip = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_with_tip_par3");

                                        throw new ValidationException(owner, executionOptions,
                                                                      "itgenoda297",
                                                                      unknownColumnWithTip.FormatSafe(field.Name, objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), tip));
                                    }
                                }

                                selectClause = selectClauseBuilder.ToString();

                                break;
                        }
                    }
                }

                /*
                 * Parameters.
                 */
                ParameterList parametersLeft = new ParameterList();
                // This collects the names of parameters already placed into the base URL. They are
                // handed to GetParametersAsQueryString, and only the remaining parameters go into
                // parametersLeft.
                List<string>  baseUrlParameterSet = new List<string>();

                if (parameters != null)
                {
                    foreach (Parameter parameter in parameters)
                    {
                        // The placeholder is the parameter name in braces. The Contains test is
                        // ordinal and case-sensitive, so '{ID}' does not match a parameter named
                        // 'id'.
                        string positionalParameterName = "{" + parameter.Name + "}";

                        if (baseServiceUrl != null && baseServiceUrl.Contains(positionalParameterName))
                        {
                            // The value is URL-encoded before it is inserted. For example, base
                            // '…/Orders({id})' with id = 5 becomes '…/Orders(5)'.
                            string parameterUrlEncoded = HttpHelper.UrlEncode(
                                owner,
                                executionOptions,
                                parameter.Value?.ToString(),
                                false);

                            // Replace substitutes every occurrence of the placeholder, not only
                            // the first.
                            baseServiceUrl = baseServiceUrl.Replace(positionalParameterName, parameterUrlEncoded);

                            baseUrlParameterSet.Add(parameter.Name);
                        }
                        else
                        {
                            // Parameters without a placeholder in the base URL are left for the
                            // query string built below.
                            parametersLeft.Add(owner, executionOptions, parameter);
                        }
                    }
                }

                // This receives the parameters that were not substituted, together with the names
                // that were, and returns the query-string fragment for them.
                parametersClause = GetParametersAsQueryString(owner, executionOptions, objectDefinition, parametersLeft, baseUrlParameterSet.ToArray());

                if (!string.IsNullOrEmpty(parametersClause))
                {
                    // A clause made up only of brackets, such as '()', carries no parameter
                    // content and is dropped.
                    if (parametersClause.Count(i => i is '(' or ')') == parametersClause.Length)
                    {
                        parametersClause = null;
                    }
                }

                // The extra 200 characters of capacity leave room for the clauses appended after
                // the base URL.
                StringBuilder operationalServiceUrlBuilder = new StringBuilder((baseServiceUrl == null ? 0 : baseServiceUrl.Length) + 200);

                operationalServiceUrlBuilder.Append(baseServiceUrl);

                // The first appended clause needs '?' only when the base URL has none yet; each
                // later clause is joined with '&'.
                bool questionMark = baseServiceUrl is not null && !baseServiceUrl.Contains('?');

                /*
                 * Actual select clause.
                 */
                if (!string.IsNullOrEmpty(selectClause))
                {
                    // Once '?' has been written the flag is cleared, so that the parameters, row
                    // cap and filters that follow use '&'.
                    if (questionMark == true)
                    {
                        operationalServiceUrlBuilder.Append('?');
                        questionMark = false;
                    }
                    else
                    {
                        operationalServiceUrlBuilder.Append('&');
                    }

                    operationalServiceUrlBuilder.Append("$select=");
                    operationalServiceUrlBuilder.Append(selectClause);
                }

                // Parameters come after $select, using the same rule for choosing between '?' and
                // '&'.
                if (!string.IsNullOrEmpty(parametersClause))
                {
                    if (questionMark == true)
                    {
                        operationalServiceUrlBuilder.Append('?');
                        questionMark = false;
                    }
                    else
                    {
                        operationalServiceUrlBuilder.Append('&');
                    }

                    operationalServiceUrlBuilder.Append(parametersClause);
                }

                /*
                 * Cap on rows to be retrieved.
                 */
                string? rowCapDefinition = queryObject?.MaximumNumberOfRows is > 0 ?
                                                       GetUrlParameterRowCap(objectDefinition, queryObject.MaximumNumberOfRows.Value)
                                                      : null;

                string? urlParameterRowCap = rowCapDefinition;

                // The row cap is appended only when MaximumNumberOfRows is positive and
                // GetUrlParameterRowCap returned a non-empty fragment for this object definition.
                if (!string.IsNullOrEmpty(urlParameterRowCap) && queryObject?.MaximumNumberOfRows is > 0)
                {
                    if (queryObject != null)
                    {
                        if (questionMark == true)
                        {
                            operationalServiceUrlBuilder.Append('?');
                            questionMark = false;
                        }
                        else
                        {
                            operationalServiceUrlBuilder.Append('&');
                        }

                        operationalServiceUrlBuilder.Append(urlParameterRowCap);

                        DraritixTrace.WriteLine(owner
                                                , executionOptions
                                                , $"Asked '{Name}' for at most {queryObject?.MaximumNumberOfRows:N0} rows through '{urlParameterRowCap}'.",
                                                  "itgenoda864"
                                                , LoggingLevel.Warning
                                                , numberOfRows: queryObject?.MaximumNumberOfRows);
                    }
                }

                // This snapshot (base URL plus select, parameters and row cap) is the common
                // prefix of every filter URL, and the fallback URL when no filter can be sent.
                string urlBeforeFilters = operationalServiceUrlBuilder.ToString();

                // Objects that do not support filtering get no $filter at all; their filters are
                // then applied only on the client.
                if (objectDefinition.SupportsFiltering)
                {
                    if (queryObject?.FilterGroups != null)
                    {
                        // PrepareODataFilters turns the query's filter groups into OData filters.
                        // It receives clientSideFilters so that filters the server cannot handle
                        // can be collected there.
                        oDataFilters = PrepareODataFilters(
                            owner,
                            executionOptions,
                            queryObject,
                            fields,
                            dataObject,
                            clientSideFilters);
                    }
                    else
                    {
                        oDataFilters = null;
                    }

                    // The mandatory-filter hook runs before the always-applied hook, so an
                    // override of the latter already sees any mandatory filters.
                    if (CheckMandatoryFilters)
                    {
                        oDataFilters
                            = CheckMandatoryODataFilters(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                objectDefinition,
                                oDataFilters
                            );
                    }

                    oDataFilters = GetAlwaysAppliedODataFilters(owner, executionOptions, sqlExecutionStep, objectDefinition, oDataFilters);

                    // Flattening, deduplication and simplification run only when there is more
                    // than one top-level filter.
                    if (oDataFilters?.Count > 1)
                    {
                        oDataFilters.FlattenAndDeduplicateODataFilters(owner, executionOptions);
                        oDataFilters.SimplifyODataFilters(owner, executionOptions);
                    }

                    // A missing collection, or one without filter text, gives a single URL that
                    // has no $filter.
                    if (oDataFilters == null
                        || oDataFilters.TotalFilterLength == 0
                       )
                    {
                        serviceUrls = new[] { urlBeforeFilters };
                    }
                    else
                    {
                        // Split too long filters.
                        serviceUrls = ConstructUrlsForFilters(owner, executionOptions, oDataFilters, urlBeforeFilters, questionMark == true, out allFiltersSent);

                        // A filter collection that has text but produces no URL is treated as a
                        // system error rather than falling back to the unfiltered prefix.
                        if (serviceUrls == null
                            || serviceUrls.Length == 0
                           )
                        {
                            throw new DraritixSystemException(owner, executionOptions
                                                              , "itgenoda462"
                                                              , $"No URLs generated for filters on table '{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}'.");
                        }

                        /*
                         * It is possible serviceUrls include the URL without filters. Let's fix this up and see whether removal of certain
                         * filters leads to a too long URL.
                         */
                        if (serviceUrls.All(i => i == urlBeforeFilters))
                        {
                            // Every URL equals the unfiltered prefix, so the query's filters did
                            // not fit. The URLs are rebuilt from only the mandatory and
                            // always-applied filters, which are run again here with no input so
                            // that no query filter is included.
                            allFiltersSent = false;

                            ODataFilterCollection? onlyAlwaysAppliedODataFilters
                                        = CheckMandatoryFilters
                                        ? CheckMandatoryODataFilters(
                                                                     owner,
                                                                     executionOptions,
                                                                     sqlExecutionStep,
                                                                     objectDefinition,
                                                                     null
                                                                    )
                                        : null;

                            onlyAlwaysAppliedODataFilters = GetAlwaysAppliedODataFilters(owner, executionOptions, sqlExecutionStep, objectDefinition, onlyAlwaysAppliedODataFilters);

                            // When neither hook returns any filter, serviceUrls stays the
                            // unfiltered prefix and allFiltersSent stays false.
                            if (onlyAlwaysAppliedODataFilters != null && onlyAlwaysAppliedODataFilters.Any())
                            {
                                // Whether these hook filters fit is not reported further;
                                // allFiltersSent is already false at this point.
                                serviceUrls = ConstructUrlsForFilters(owner, executionOptions, onlyAlwaysAppliedODataFilters, urlBeforeFilters, questionMark == true, out bool onlyAlwaysAppliedFiltersFit);

                                if (serviceUrls == null
                                    || serviceUrls.Length == 0
                                   )
                                {
                                    throw new DraritixSystemException(owner, executionOptions
                                                                      , "itgenoda746"
                                                                      , $"No URLs generated for filters on table '{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}'.");
                                }
                            }
                        }
                    }
                }
                else
                {
                    // This message is written when the object does not support filtering.
                    DraritixTrace.WriteLine(owner, executionOptions
                                            , $"No server-side filter can be constructed to speed up retrieval for table '{requestedObject}': no filter groups"
                                            , "itgenoda669"
                                            , LoggingLevel.Warning
                                            , procedureName: Name
                                            );
                    serviceUrls         = new[] { urlBeforeFilters };
                    // Without server-side filtering, everything counts as sent only when there are
                    // no filters to apply at all.
                    allFiltersSent      = queryObject == null || !queryObject.GetAllFilters().Any();
                }
            }
            catch (Exception x)
            {
                // Context is attached to the exception's Data under fixed keys, and 'throw;' then
                // rethrows it with its original stack trace.
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-filters-data-object", (object?)dataObject);

                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-filters-requested-object", (object?)requestedObject);

                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-filters-base-service-url", (object?)baseServiceUrl);

                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-filters-parameters", (object?)parameters?.ToString());

                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-filters-query-object", queryObject?.ToString());

                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-filters-table-name", objectDefinition?.TableName);

                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-filters-select-clause", selectClause);

                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-filters-parameters-clause", parametersClause);

                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-filters-odata-filters", (object?)oDataFilters?.ToString());

                // serviceUrls may still hold its default, or URLs from a step that completed
                // before the failure.
                if (serviceUrls != null)
                {
                    string serviceUrlsGlued = StringifyFormat.JoinNull(", ", serviceUrls);

                    x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-filters-service-urls", (object?)serviceUrlsGlued);
                }

                throw;
            }
        }

        /// <summary>
        /// Hook for filters that every request must carry. The default returns its input unchanged,
        /// and the attribute tells nullable analysis that the result is non-null when the input is.
        /// </summary>
        [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(currentODataFilters))]
        protected virtual ODataFilterCollection CheckMandatoryODataFilters(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ODataObjectDefinition objectDefinition, ODataFilterCollection? currentODataFilters) => currentODataFilters;

        /**
         * <summary>
         * Hook to to add table/URL-level OData filters that must be applied on every request even
         * when the provider has limited server-side filter support. Override in sub-providers.
         * </summary>
         * <remarks>
         * Default implementation returns the filters unchanged.
         * </remarks>
         */
        [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(currentODataFilters))]
        protected virtual ODataFilterCollection GetAlwaysAppliedODataFilters(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ODataObjectDefinition objectDefinition, ODataFilterCollection? currentODataFilters) => currentODataFilters;

        /// <summary>
        /// Constructs one or more URLs with filters applicable to the OData server.
        /// Split in more URLs is needed when the URL in too long for the OData server.
        /// Excess filters are just truncated: these are evaluated also on the client side.
        /// </summary>
        /// <summary>
        /// Writes the OData filter text of the filters, each joined to the one before by its own logical operator, and
        /// the children of a filter without text between brackets.
        /// </summary>
        private static void WriteODataFilters(GlobalState owner, ExecutionOptions executionOptions, ODataFilterCollection oDataFilters, StringBuilder builder)
        {
            // The first filter's own logical operator is never written; each later filter is
            // joined to the one before it. For example, A, B(or) and C(and) give 'A or B and C'.
            var isFirst = true;

            foreach (var filter in oDataFilters)
            {
                if (!isFirst)
                {
                    builder.Append(filter.LogicalOperator == LogicalOperator.And ? " and " : " or ");
                }

                isFirst = false;

                // When a filter has its own text, that text is written instead of its children.
                if (!string.IsNullOrEmpty(filter.FilterText))
                {
                    builder.Append(filter.FilterText);
                }
                else if (filter.ChildFilters != null)
                {
                    builder.Append('(');
                    WriteODataFilters(owner, executionOptions, filter.ChildFilters, builder);
                    builder.Append(')');
                }
            }
        }

        /// <summary>
        /// Returns the URLs that carry the filters, each made of the prefix, '?' or '&amp;',
        /// '$filter=' and a filter text. It splits or truncates the filters when they exceed the
        /// length budget, and reports in allFiltersSent whether a single URL carries them all.
        /// </summary>
        private string[] ConstructUrlsForFilters(
            GlobalState owner, ExecutionOptions executionOptions,
            ODataFilterCollection oDataFilters,
            string urlBeforeFilters,
            bool needsQuestionMark,
            out bool allFiltersSent)
        {
            // Every path that does not explicitly set this to true reports that the filters were
            // not all sent.
            allFiltersSent = false;

            try
            {
                // A null or textless collection means there is nothing to send, so everything
                // counts as sent and the prefix is returned unchanged.
                if (oDataFilters == null)
                {
                    allFiltersSent = true;

                    return new[] { urlBeforeFilters };
                }

                if (oDataFilters.TotalFilterLength == 0)
                {
                    allFiltersSent = true;

                    return new[] { urlBeforeFilters };
                }

                // Calculate space needed outside the filter.
                int minimumNumberOfCharactersForReuse
                    = HttpWorkerConfig.MaxDesiredUrlLengthDefaulted
                    - (ApiBaseUrl?.Length ?? 0)
                    - urlBeforeFilters.Length
                    - 1
                    - "$filter=".Length
                    - 54
                    - 50
                    ;

                // When the filters fit the budget and none exceeds the rewrite count limit, a
                // single URL carries them all. Otherwise control continues to splitting.
                if (oDataFilters.TotalFilterLength <= minimumNumberOfCharactersForReuse)
                {
                    if (!AnyExceedsMaxRewriteInCount(oDataFilters))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions
                                                 , $"All {oDataFilters.Count:N0} top-level OData filters fit into {minimumNumberOfCharactersForReuse:N0} characters.",
                                                   "itgenoda817",
                                                   LoggingLevel.Warning,
                                                   procedureName: Name,
                                                   numberOfRows: oDataFilters.Count
                                                  );

                        StringBuilder oDataFiltersDescribedBuilder = new StringBuilder(256);

                        WriteODataFilters(owner, executionOptions, oDataFilters, oDataFiltersDescribedBuilder);

                        string oDataFiltersDescribed = oDataFiltersDescribedBuilder.ToString();

                        if (!string.IsNullOrEmpty(oDataFiltersDescribed))
                        {
                            StringBuilder url = new StringBuilder(urlBeforeFilters);

                            if (needsQuestionMark)
                            {
                                url.Append('?');
                            }
                            else
                            {
                                url.Append('&');
                            }

                            url.Append("$filter=");
                            url.Append(oDataFiltersDescribed);

                            string newUrl = url.ToString();

                            allFiltersSent = true;

                            return new[] { newUrl };
                        }
                        else
                        {
                            // Filters that render to empty text leave the prefix alone, and
                            // allFiltersSent stays false.
                            return new[] { urlBeforeFilters };
                        }
                    }
                }

                // This receives the same length budget and MaxCountODataFilters, and returns
                // groups of filters that each fit into one URL; it may return none.
                ODataFilterCollection[] oDataFilterGroupsSplittedForUrl = SplitOrTruncateODataFiltersForUrlLength(
                    owner, executionOptions,
                    oDataFilters,
                    minimumNumberOfCharactersForReuse,
                    MaxCountODataFilters);

                if (oDataFilterGroupsSplittedForUrl.Length != 0)
                {
                    DraritixTrace.WriteLine(owner, executionOptions
                                            , $"Split of OData filters into {minimumNumberOfCharactersForReuse:N0} characters led to {oDataFilterGroupsSplittedForUrl.Length:N0} new filters.",
                                              "itgenoda670",
                                              LoggingLevel.Warning,
                                              procedureName: Name,
                                              numberOfRows: oDataFilterGroupsSplittedForUrl.Length
                                             );

                    List<string> newUrls = new List<string>(oDataFilterGroupsSplittedForUrl.Length);

                    StringBuilder oDataFiltersDescribedBuilderTemplate = new StringBuilder(64);

                    foreach (ODataFilterCollection oDataFiltersTemplate in oDataFilterGroupsSplittedForUrl)
                    {
                        // A single builder is reused, and it is cleared before each group is
                        // written.
                        oDataFiltersDescribedBuilderTemplate.Clear();

                        WriteODataFilters(owner, executionOptions, oDataFiltersTemplate, oDataFiltersDescribedBuilderTemplate);

                        string oDataFiltersTemplateDescribed = oDataFiltersDescribedBuilderTemplate.ToString();

                        if (!string.IsNullOrEmpty(oDataFiltersTemplateDescribed))
                        {
                            StringBuilder url = new StringBuilder(urlBeforeFilters);

                            if (needsQuestionMark)
                            {
                                url.Append('?');
                            }
                            else
                            {
                                url.Append('&');
                            }

                            url.Append("$filter=");
                            url.Append(oDataFiltersTemplateDescribed);

                            string newUrl = url.ToString();

                            newUrls.Add(newUrl);
                        }
                    }

                    // This is true only when splitting returned the original collection itself as
                    // its only group and one URL was built from it. It is judged before duplicates
                    // are removed.
                    allFiltersSent = oDataFilterGroupsSplittedForUrl.Length == 1
                                     && ReferenceEquals(oDataFilterGroupsSplittedForUrl[0], oDataFilters)
                                     && newUrls.Count == 1
                        ;

                    // Groups that render to the same text give identical URLs, and Distinct keeps
                    // only one of them.
                    return newUrls.Distinct().ToArray();
                }
                else
                {
                    // When splitting yields no groups, only the unfiltered prefix is requested,
                    // and allFiltersSent stays false.
                    return new[]
                    {
                        urlBeforeFilters
                    };
                }
            }
            catch (Exception x)
            {
                // The prefix and separator choice are attached to the exception's Data for
                // diagnosis, and the exception is rethrown with its original stack trace.
                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-construct-url-filters-url-before", urlBeforeFilters);

                x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-construct-url-filters-needs-question-mark", needsQuestionMark);

                throw;
            }
        }
    }
}
