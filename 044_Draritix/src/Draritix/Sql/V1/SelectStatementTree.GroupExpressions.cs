/*
 * Turns the data sources of a FROM clause into query trees with unique aliases, and prepares the
 * stage that runs after grouping. VisitDataSource builds one tree per source and calls
 * GenerateAndCheckDataSourceAlias, which reads and extends the select expression's AllUsedAliases
 * set, so each alias reflects the sources resolved before it. AddHavingOnlyAggregates scans
 * select-list expressions and the HAVING clause for aggregate calls. It appends, as hidden select
 * parts, those that are not already standalone in the select list, so they get computed too.
 * AddGroupExpressions then validates and parses each select-list expression built over aggregates
 * against the grouped result set. Aggregate calls in those expressions resolve to the positions
 * that GetPositionsOfGroupFunctions records, keyed by source text.
 */
using System.Linq.Expressions;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;
using static Draritix.Basics.ExtensionMethods;
using static Draritix.Basics.Helpers;
using static Draritix.Data.AntlrExtensionMethods;
using static Draritix.Data.SqlExtensions;
using static Draritix.Data.SqlUtility;
using static System.StringComparer;

namespace Draritix.Sql.V1;

partial class SelectStatementTree : StatementTree<DraritixSQL.SelectStatementContext>
{
    /// <summary>
    /// Picks the tree builder from whichever alternative of the data source node is set, testing
    /// them in a fixed else-if order, so the first non-null alternative wins. Unknown alternatives
    /// raise a system error. After that the alias is generated and, for trees that implement
    /// IDataSourceTree, copied onto the tree together with the execution hints.
    /// </summary>
    SelectExpression.DataSource VisitDataSource(
            GlobalState                       owner
          , ExecutionOptions                  executionOptions
          , SqlExecutionStep                  sqlExecutionStep
          , DraritixSQL.DataSourceContext    context
    )
    {
        // A column alias list is only valid after a values list; an embedded select or a table
        // reference that carries one is rejected before any tree is built.
        if ( context.valuesColumnAliases() != null && context.valuesTableSpec() == null )
        {
            throw new DraritixSqlException(
                  owner
                , executionOptions
                , "itgensql948"
                , "A list of column names behind the alias is only possible behind a values list."
            );
        }

        QueryTree returnTree;
        if ( context.embeddedSelect() != null
          || context.valuesTableSpec() != null
        )
        {
            // Inline selects and values lists share one module licence, and it is checked before
            // any tree is built, so an unlicensed query fails without doing work.
            if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlInlineSelectFrom"))
            {
                throw new DraritixLicenceException(
                      owner
                    , executionOptions
                    , "itgenlic334"
                        , Helpers.Translations.GetTranslationOfKey(
                              owner
                            , executionOptions
                            , "fenladex_cloud_lic334_user_message"
                        )
                    , Helpers.Translations.GetTranslationOfKey(
                                owner
                            , executionOptions
                            , "fenladex_cloud_lic334_hint"
                        )
                );
            }

            // The outer condition ensures that one of the two nodes is set; if the embedded select
            // is present it is used, otherwise the values list is.
            returnTree
                = context.embeddedSelect() != null
                  ? CreateFrom(
                          owner
                        , executionOptions
                        , sqlExecutionStep
                        , Manager
                        , context
                            .embeddedSelect()
                            .selectStatement()
                        , ExecutionEnvironment
                        , QueryPlanState
                    )
                  : CreateFrom(
                          owner
                        , executionOptions
                        , sqlExecutionStep
                        , Manager
                        , context.valuesTableSpec()
                        , ExecutionEnvironment
                        , QueryPlanState
                    );
        }
        else if ( context.tableOrFunctionSpecWithRotator() != null )
        {
            // Tables and table functions, with their optional rotator, go through the same
            // CreateFrom pattern as every other alternative, with only the node type differing.
            returnTree = CreateFrom(
                      owner
                    , executionOptions
                    , sqlExecutionStep
                    , Manager
                    , context.tableOrFunctionSpecWithRotator()
                    , ExecutionEnvironment
                    , QueryPlanState
                );
        }
        else if ( context.xmlTableSpec()  != null )
        {
            returnTree = CreateFrom(
                      owner
                    , executionOptions
                    , sqlExecutionStep
                    , Manager
                    , context.xmlTableSpec()
                    , ExecutionEnvironment
                    , QueryPlanState
                );
        }
        else if ( context.csvTableSpec()  != null )
        {
            returnTree = CreateFrom(
                      owner
                    , executionOptions
                    , sqlExecutionStep
                    , Manager
                    , context.csvTableSpec()
                    , ExecutionEnvironment
                    , QueryPlanState
                );
        }
        else if ( context.jsonTableSpec()  != null )
        {
            returnTree = CreateFrom(
                      owner
                    , executionOptions
                    , sqlExecutionStep
                    , Manager
                    , context.jsonTableSpec()
                    , ExecutionEnvironment
                    , QueryPlanState
                );
        }
        else if ( context.ndjsonTableSpec() != null )
        {
            returnTree = CreateFrom(
                      owner
                    , executionOptions
                    , sqlExecutionStep
                    , Manager
                    , context.ndjsonTableSpec()
                    , ExecutionEnvironment
                    , QueryPlanState
                );
        }
        else if ( context.excelTableSpec()  != null )
        {
            returnTree = CreateFrom(
                      owner
                    , executionOptions
                    , sqlExecutionStep
                    , Manager
                    , context.excelTableSpec()
                    , ExecutionEnvironment
                    , QueryPlanState
                );
        }
        else if ( context.htmlTableSpec()   != null )
        {
            returnTree = CreateFrom(
                      owner
                    , executionOptions
                    , sqlExecutionStep
                    , Manager
                    , context.htmlTableSpec()
                    , ExecutionEnvironment
                    , QueryPlanState
                );
        }
        else if ( context.stringSplitSpec() != null )
        {
            returnTree = CreateFrom(
                      owner
                    , executionOptions
                    , sqlExecutionStep
                    , Manager
                    , context.stringSplitSpec()
                    , ExecutionEnvironment
                    , QueryPlanState
                );
        }
        else if ( context.ngramTableSpec() != null )
        {
            returnTree = CreateFrom(
                      owner
                    , executionOptions
                    , sqlExecutionStep
                    , Manager
                    , context.ngramTableSpec()
                    , ExecutionEnvironment
                    , QueryPlanState
                );
        }
        else if ( context.internetTableSpec() != null )
        {
            returnTree = CreateFrom(
                      owner
                    , executionOptions
                    , sqlExecutionStep
                    , Manager
                    , context.internetTableSpec()
                    , ExecutionEnvironment
                    , QueryPlanState
                );
        }
        else if ( context.pipelinedTableFunctionSpec() != null )
        {
            returnTree = CreateFrom(
                    owner
                  , executionOptions
                  , sqlExecutionStep
                  , Manager
                  , context.pipelinedTableFunctionSpec()
                  , ExecutionEnvironment
                  , QueryPlanState
              );
        }
        else
        {
            // Reached when the node has none of the alternatives tested above.
            throw new DraritixSystemException(
                  owner
                , executionOptions
                , "itgensql138"
                , "Could not parse tree to data source."
            );
        }

        // The active select expression is only needed from here on, because the alias helper uses
        // its AllUsedAliases and the hints are copied from it.
        if ( ActiveSelectExpression == null )
        {
            throw new DraritixSystemException(
                  owner
                , executionOptions
                , "itgensql700"
                , "Invalid parse state."
            );
        }

        // Trees that are not IDataSourceTree provide no data source name, so their alias can only
        // come from an explicit alias, and they receive neither hints nor alias.
        var  returnDataSourceTree = returnTree as IDataSourceTree;

        string dataSourceAlias
            = GenerateAndCheckDataSourceAlias(
                owner
              , executionOptions
              , sqlExecutionStep
              , Manager
              , context.aliased()
              , returnDataSourceTree?.DataSourceName
              , ActiveSelectExpression
            );

        // Hints and alias are written only after the alias has been made unique, so the tree
        // carries the same alias that was registered.
        if ( returnDataSourceTree != null )
        {
            returnDataSourceTree.ExecutionHints = ActiveSelectExpression.ExecutionHints;
            returnDataSourceTree.Alias = dataSourceAlias;
        }

        // The alias may be null when there is neither an explicit alias nor a data source name.
        return new SelectExpression.DataSource(returnTree, dataSourceAlias);
    }

    /// <summary>
    /// Prefers the explicit alias and falls back to the data source name, then appends a counter
    /// until the alias is unused and registers it. A repeated explicit alias is an error, whereas a
    /// repeated implicit name is renamed.
    /// </summary>
    private static string GenerateAndCheckDataSourceAlias(
        GlobalState                     owner
      , ExecutionOptions                executionOptions
      , SqlExecutionStep                sqlExecutionStep
      , IProviderManager                manager
      , DraritixSQL.AliasedContext     context
      , string                          dataSourceName
      , SelectExpression                selectExpression
    )
    {

        string GetDataSourceAlias()
        {
            // With no alias clause, context is null and fromCode stays null, so the data source
            // name decides.
            string fromCode =
                context == null
                    ? null
                    : TransformToExpression.GetNameFromIdentifier(
                          owner
                        , executionOptions
                        , sqlExecutionStep
                        , context.identifier()
                    );

            if (!string.IsNullOrEmpty(fromCode))
            {
                // Explicit aliases must be unique: "from a x, b x" fails here on the second x
                // instead of being renamed below.
                if (selectExpression.AllUsedAliases.Contains(fromCode))
                {
                    throw new DraritixSqlException(
                          owner
                        , executionOptions
                        , "itgensst015"
                        , Helpers.Translations.GetTranslationOfKey(
                                    owner
                                , executionOptions
                                , "fenladex_sql_sst015_user_message_par1"
                          ).FormatSafe(
                              fromCode
                          )
                    );
                }

                return fromCode;
            }

            // Fallback to the name the tree reports, such as a table name.
            if (!string.IsNullOrEmpty(dataSourceName))
            {
                return dataSourceName;
            }

            return null;
        }

        string resultAlias
            = GetDataSourceAlias();

        // A source with no alias is neither registered nor renamed.
        if (resultAlias == null)
        {
            return null;
        }

        // Example: the name orders is used three times. The first gets orders. The second finds
        // orders taken and becomes orders2. The third tries orders2 as well, finds it taken too,
        // and becomes orders3, because the counter restarts at 2 on each call.
        string oldResultAlias = resultAlias;
        int    oldResultAliasI = 2;

        // An explicit alias that passed the check above is not in the set, so this loop only
        // renames fallback names.
        while (selectExpression.AllUsedAliases.Contains(resultAlias))
        {
            resultAlias = $"{oldResultAlias}{oldResultAliasI++}";
        }

        // Registering here makes later data sources of the same select see this alias as taken.
        selectExpression.AllUsedAliases.Add(resultAlias);

        return resultAlias;
    }

    /// <summary>
    /// While evaluatingJoinCounter is above zero, nested select statements produce no tree;
    /// otherwise the base visitor handles them.
    /// </summary>
    public override QueryTree VisitSelectStatement([NotNull] DraritixSQL.SelectStatementContext context)
    {
        if (evaluatingJoinCounter > 0)
        {
            return null;
        }

        return base.VisitSelectStatement(context);
    }

    /// <summary>
    /// Creates a placeholder projection that yields a mask value ("***385***" for strings, else null)
    /// instead of computing the real value.
    /// </summary>
    private static ProjectionMeta CreateMaskedProjection(Type expressionType)
    {
        // Only string expressions get the mask text; every other type is masked with null.
        string maskValue = expressionType == typeof(string) ? "***385***" : null;
        // Value types that are not already nullable are widened so that a null constant is valid:
        // int becomes int?, while int? and string keep their type.
        Type safeType = expressionType.IsValueType && Nullable.GetUnderlyingType(expressionType) == null
            ? typeof(Nullable<>).MakeGenericType(expressionType)
            : expressionType;

        // The delegate ignores all twelve arguments and always returns the same mask value.
        Projection proj = (_, _, _, _, _, _, _, _, _, _, _, _) => maskValue;

        // The sixth argument, which the placeholder below passes by name as isNullable, is true
        // exactly when the mask value is null.
        return new ProjectionMeta(
            proj,
            Expression.Lambda(Expression.Constant(maskValue, safeType), Array.Empty<ParameterExpression>()),
            safeType,
            false, null, maskValue == null, false, null
        );
    }

    /// <summary>
    /// Creates a placeholder projection for group by expressions.
    /// The actual value is never computed; it serves only as a typed placeholder.
    /// </summary>
    private static ProjectionMeta CreatePlaceholderOfGroupExpression()
    {
        // Typed as object and always null, so the group expression has a slot without a value
        // being produced.
        Projection proj = (_, _, _, _, _, _, _, _, _, _, _, _) => null;

        return new ProjectionMeta(
              proj
            , Expression.Lambda(Expression.Constant(null, typeof(object)), Array.Empty<ParameterExpression>())
            , typeof(object)
            , false
            , null
            , isNullable: true
            , false
            , null
        );
    }

    /// <summary>
    /// Maps user aliases in the select list to the source/table alias of their column, so HAVING can resolve them.
    /// Returns null if no mapping could be determined (e.g. expression alias).
    /// </summary>
    private static Dictionary<string, string> GetColumnQualifiersOverAliases(
          List<ProjectionMetadata>        projMetadata
        , SqlColumnDefinitionCollection   rawMetadata
    )
    {
        // Stays null until the first mapping is found, so a caller gets null rather than an empty
        // dictionary when nothing maps.
        Dictionary<string, string> columnQualifiersOverAliases = null;

        foreach (ProjectionMetadata meta in projMetadata)
        {
            // Having-only parts have no user-visible alias, and select-all entries stand for many
            // columns, so neither can be mapped.
            if (meta.IsHavingOnly || meta.IsSelectAll)
            {
                continue;
            }

            // Both the generated and the user alias are tried; either may be empty and is then
            // skipped.
            foreach (string alias in new[] { meta.Alias, meta.UserSpecifiedAlias })
            {
                if (string.IsNullOrEmpty(alias))
                {
                    continue;
                }

                // A plain field whose alias equals its own column name already resolves directly
                // and needs no mapping.
                if (meta is { IsField: true, Name: not null }
                 && ColumnNameComparer.Equals(meta.Name, alias))
                {
                    continue;
                }

                // Taking two rows is enough to tell a unique match from an ambiguous one without
                // scanning every column.
                DatabaseColumn[] matchingCols = rawMetadata
                    .Where(f => ColumnNameComparer.Equals(f.Name, alias))
                    .Take(2)
                    .ToArray();

                // Only a single match that carries a source alias is mapped, so ambiguous aliases
                // stay unmapped. Example: one raw column named ident with SourceAlias o yields
                // ident mapped to o.
                if (matchingCols.Length == 1 && !string.IsNullOrEmpty(matchingCols[0].SourceAlias))
                {
                    columnQualifiersOverAliases ??= new Dictionary<string, string>(ColumnNameComparer);
                    columnQualifiersOverAliases[alias] = matchingCols[0].SourceAlias;
                }
            }
        }

        return columnQualifiersOverAliases;
    }

    /// <summary>
    /// Maps aggregates to their positions and result types.
    /// <c>byText</c> is keyed on the aggregate's source text so identical expressions (regardless
    /// of user qualifier or replicated select) resolve to the same computed value.
    /// </summary>
    private static void GetPositionsOfGroupFunctions(
          GlobalState                                                         owner
        , ExecutionOptions                                                    executionOptions
        , FirehoseResultSet                                                   dataToReturn
        , AggregationMetadata[]                                               aggMetadataAfterGroupBy
        , out Dictionary<string, (int, Type, bool)>                           byText
        , out Dictionary<string, (int, Type, bool)>                           byAlias
    )
    {
        // Text keys use ordinal comparison, so only exactly identical source text matches, while
        // alias keys follow the column name comparer.
        byText  = new Dictionary<string, (int Position, Type ResultType, bool IsCountAggregate)>(StringComparer.Ordinal);
        byAlias = new Dictionary<string, (int Position, Type ResultType, bool IsCountAggregate)>(ColumnNameComparer);

        foreach (AggregationMetadata aggMeta in aggMetadataAfterGroupBy)
        {
            ProjectionMetadata meta = aggMeta.Meta;

            // Only aggregate entries with a parse context can be found again by their source text.
            if (!meta.IsAggregate || meta.AggregateFunctionContext == null)
            {
                continue;
            }

            // Count results are always typed as long, whatever the stored field reports.
            bool isCountAggregate = ColumnNameComparer.Equals(meta.Aggregate, SqlGroupFunction.CountAggregateName);

            Type resultType;

            if (isCountAggregate)
            {
                resultType = typeof(long);
            }
            else if (aggMeta.Position < dataToReturn.FieldCount)
            {
                // When the position lies within the result set, its declared .NET type wins. The
                // type falls back to object when the type name cannot be resolved, and to the
                // expression type when the field has no type name.
                string sqlDataType = dataToReturn.GetFieldByIndex(owner, executionOptions, aggMeta.Position).DotnetDataType;

                resultType = sqlDataType != null
                    ? TypeUtility.GetType(owner, executionOptions, sqlDataType) ?? typeof(object)
                    : meta.ExprType ?? typeof(object);
            }
            else
            {
                // For positions past the field count, only the expression type is left, or object
                // if none is known.
                resultType = meta.ExprType ?? typeof(object);
            }

            (int, Type, bool) info = (aggMeta.Position, resultType, isCountAggregate);

            // Every aggregate is reachable by its source text, so the same call written in HAVING
            // or in a select-list expression resolves to this position.
            AddOnce(byText, GetAggregateKey(meta.AggregateFunctionContext), info);

            // Having-only aggregates are added only by text, because they have no alias of their
            // own.
            if (!meta.IsHavingOnly && !string.IsNullOrEmpty(meta.Alias))
            {
                AddOnce(byAlias, meta.Alias, info);

                if (!string.IsNullOrEmpty(meta.UserSpecifiedAlias))
                {
                    AddOnce(byAlias, meta.UserSpecifiedAlias, info);
                }
            }
        }
    }

    /// <summary>
    /// Handles group functions
    /// </summary>
    private FirehoseResultSet AddGroupExpressions(
          GlobalState                           owner
        , ExecutionOptions                      executionOptions
        , SqlExecutionStep                      sqlExecutionStep
        , ParameterList                         parameters
        , SelectExpression                      select
        , FirehoseResultSet                     dataToReturn
        , List<ProjectionMetadata>              projMetadata
        , AggregationMetadata[]                 aggMetadataAfterGroupBy
        , SqlColumnDefinitionCollection         rawMetadata
        , ExpressionParser                      expressionParser
        , out List<(ProjectionMetadata meta, int position, Type resultType)>
                                                groupExpressions
    )
    {
        // Receives one entry for each select-list metadata that carries a group expression, in
        // select-list order.
        groupExpressions =
            [];

        GetPositionsOfGroupFunctions(
              owner
            , executionOptions
            , dataToReturn
            , aggMetadataAfterGroupBy
            , out Dictionary<string, (int dataFieldIndex, Type resultType, bool isCountAggregate)>
                byText
            , out Dictionary<string, (int dataFieldIndex, Type resultType, bool isCountAggregate)>
                byAlias
        );

        // The parser works on the grouped result's symbol table, and creates one from the result
        // set when it has none.
        var groupExpressionParser
            = ExpressionParser.CreateExpressionParser(
                      owner
                    , executionOptions
                    , sqlExecutionStep
                    , Manager
                    , dataToReturn.SymbolTable ?? SymbolTableFactory.Create(dataToReturn, owner, executionOptions, null, null, EnclosingSymbolTable, 0)
                    , parameters
                    , ExecutionEnvironment
                    , QueryPlanState
                );

        // Giving the parser the text-keyed positions makes aggregate calls inside expressions read
        // the already computed values instead of aggregating again.
        groupExpressionParser.HavingAggregates = byText;
        groupExpressionParser.HavingAliases = new Dictionary<string, (int position, Type resultType, bool isCountAggregate)>(ColumnNameComparer);
        // May be null when no alias maps to a source qualifier.
        groupExpressionParser.HavingColumnQualifiers = GetColumnQualifiersOverAliases(projMetadata, rawMetadata);

        // False both when GroupByColumns is null and when it is empty; in that case every column
        // outside an aggregate fails validation.
        bool hasGroupBy = select.GroupByColumns is { Length: > 0 };

        var groupSet
            = new List<(int position, ProjectionMeta meta)>();

        List<string> groupKeys
            = [];

        foreach ( ProjectionMetadata meta
          in projMetadata
        )
        {
            DraritixSQL.ExpressionContext context = meta.GroupExpressionContext;

            // Only entries marked as group expressions are handled; plain columns and standalone
            // aggregates are skipped.
            if ( context == null )
            {
                continue;
            }

            // Validation runs before parsing, so references to ungrouped columns are reported with
            // their own message.
            ValidateGroupExpressionColumns(
                  owner
                , executionOptions
                , sqlExecutionStep
                , select
                , context
                , hasGroupBy
                , groupExpressionParser
            );

            // Matching compares the metadata by reference, so the aggregation metadata must hold
            // the same instances as projMetadata.
            AggregationMetadata aggMeta
                = aggMetadataAfterGroupBy.FirstOrDefault( a => a.Meta == meta );

            if ( aggMeta == null )
            {
                throw new DraritixSystemException(
                      owner
                    , executionOptions
                    , "itgensse275"
                    , "No position for the expression '"
                        + context.GetOriginalText()
                        + "' of the select list."
                );
            }

            ProjectionMeta expression
                = groupExpressionParser.ParseExpression(
                      owner
                    , executionOptions
                    , sqlExecutionStep
                    , Manager
                    , SqlEngine
                    , context
                );

            // The parsed type is written back onto the shared metadata, so code that reads
            // meta.ExprType later sees the real type.
            meta.ExprType = expression.ExpressionType;

            // The position is where the computed value is stored in the grouped row.
            groupSet.Add((aggMeta.Position, expression));

            groupExpressions.Add((
                meta,
                aggMeta.Position,
                expression.ExpressionType
            ));

            // Keys are cleaned to 7-bit text and joined with commas when passed to the result set
            // below.
            groupKeys.Add( context.GetOriginalText()
                .CleanString(owner, executionOptions, removeNon7Bit: true) );

            DraritixTrace.WriteLine(
                  owner
                , executionOptions
                , "The expression '"
                  + context.GetOriginalText()
                  + "' of the select list is computed over the row of each group."
                , "itgensse275"
                , LoggingLevel.Debug
            );
        }

        // Wraps the grouped data with the parsed expressions; when no entry has a group
        // expression, the array is empty.
        return new FirehoseResultSet(
            owner
            , executionOptions
            , Manager
            , dataToReturn
            , groupSet.ToArray()
            , string.Join(",", groupKeys)
        );
    }

    /// <summary>
    /// Walks the expression and collects every column reference that is not a variable, a parameter
    /// or a grouping column, then throws one validation error that lists all of them.
    /// </summary>
    private void ValidateGroupExpressionColumns(
          GlobalState                 owner
        , ExecutionOptions            executionOptions
        , SqlExecutionStep            sqlExecutionStep
        , SelectExpression            select
        , DraritixSQL.ExpressionContext groupExpression
        , bool                        hasGroupBy
        , ExpressionParser            expressionParser
    )
    {
        var missing = new List<string>();

        void Visit(IParseTree tree)
        {
            // Columns inside aggregates or subqueries are allowed to be ungrouped, so the walk
            // does not descend into them.
            if (tree is DraritixSQL.SelectStatementContext or DraritixSQL.AggregateFunctionContext)
            {
                return;
            }

            // A field identifier is checked as a whole; its qualifier and name parts are not
            // visited separately.
            if (tree is DraritixSQL.FieldIdentifierContext fieldIdentifier)
            {
                Check(fieldIdentifier);

                return;
            }

            for (int i = 0; i < tree.ChildCount; i++)
            {
                Visit(tree.GetChild(i));
            }
        }

        void Check(
            DraritixSQL.FieldIdentifierContext fieldIdentifier
        )
        {
            string qualifier = TransformToExpression.GetNameFromIdentifier(
                  owner
                , executionOptions
                , sqlExecutionStep
                , TransformToExpression.GetQualifierOfFieldIdentifier(fieldIdentifier)
            );

            string name = TransformToExpression.GetNameFromIdentifier(
                  owner
                , executionOptions
                , sqlExecutionStep
                , fieldIdentifier.@field
            );

            // Identifiers without a resolvable name are ignored.
            if (name == null)
            {
                return;
            }

            // Procedural variables and query parameters look like fields but are not columns, so
            // they never need grouping.
            if (expressionParser.IsPSqlVariable(
                    owner
                  , executionOptions
                  , sqlExecutionStep
                  , qualifier
                  , name
                )
              || expressionParser.GetParameterByName(
                      owner
                    , executionOptions
                    , sqlExecutionStep
                    , qualifier
                    , name
                    , false
                ) != null
            )
            {
                return;
            }

            // Without a GROUP BY, every remaining column reference is reported.
            if (hasGroupBy)
            {
                // The name must match, and the qualifier must match too unless one side has none.
                // With group by o.id, both id and o.id pass, but c.id fails.
                bool groupedBy
                    = select.GroupByColumns.Any( gc =>
                        ColumnNameComparer.Equals(gc.Column, name)
                        && ( string.IsNullOrEmpty( qualifier )
                          || string.IsNullOrEmpty( gc.Alias )
                          || ColumnNameComparer.Equals( gc.Alias, qualifier )
                        )
                    );

                if (groupedBy)
                {
                    return;
                }
            }

            // The qualified form is used for the message, so x.a and a are reported separately.
            missing.Add(name.MakeQualified(owner, executionOptions, qualifier));
        }

        Visit(groupExpression);

        // Duplicates are removed with the column comparer, so a column used twice appears once in
        // the message.
        if (missing.Count > 0)
        {
            throw new ValidationException(
                  owner
                , executionOptions
                , "itgensql037"
                , Helpers.Translations.GetTranslationOfKey(
                              owner
                        , executionOptions
                        , "fenladex_sql_sql037_user_message_par1"
                  ).FormatSafe(
                      StringifyFormat.JoinNull(", ", missing.Distinct(ColumnNameComparer))
                  )
            );
        }
    }

    /// <summary>
    /// Collects all aggregate functions in the HAVING expression, not descending into subqueries
    /// (inner subqueries are evaluated independently with no outer context).
    /// </summary>
    private static List<DraritixSQL.AggregateFunctionContext> CollectHavingAggregates(
        DraritixSQL.ExpressionContext having
    )
    {
        // Aggregates are collected in pre-order, and an aggregate nested inside another aggregate
        // is not collected on its own.
        var aggregates = new List<DraritixSQL.AggregateFunctionContext>();

        void Collect(IParseTree tree)
        {
            if (tree is DraritixSQL.SelectStatementContext)
            {
                return;
            }

            if (tree is DraritixSQL.AggregateFunctionContext aggregate)
            {
                aggregates.Add(aggregate);

                return;
            }

            for (int i = 0; i < tree.ChildCount; i++)
            {
                Collect(tree.GetChild(i));
            }
        }

        Collect(having);

        return aggregates;
    }

    /// <summary>
    /// Returns the source text of an aggregate, including its 'filter(...)' clause, for matching
    /// identical aggregate expressions anywhere in the query.
    /// </summary>
    private static string GetAggregateKey(DraritixSQL.AggregateFunctionContext aggregate)
    {
        // The key is compared ordinally in both the select list and the HAVING clause, so callers
        // get one identity per aggregate text.
        return TransformToExpression.GetTextOfTokens(aggregate);
    }

    /// <summary>
    /// Adds aggregate functions from the HAVING expression that are not already in the select list
    /// as hidden parts, so they are computed as part of the group expressions. Returns the extended
    /// select list; identical to the original list when no hidden aggregates need to be added.
    /// </summary>
    private static List<DraritixSQL.SelectPartContext> AddHavingOnlyAggregates(
          GlobalState                            owner
        , ExecutionOptions                       executionOptions
        , SelectExpression                       select
        , out HashSet<DraritixSQL.PartContext>  havingOnlyParts
        , out HashSet<DraritixSQL.PartContext>  groupExpressionParts
    )
    {
        // Both sets stay null when nothing is found, so callers must treat null as empty.
        havingOnlyParts = null;
        groupExpressionParts = null;

        List<DraritixSQL.AggregateFunctionContext> groupFunctionHavingRefs
            = [];

        foreach ( DraritixSQL.SelectPartContext part
                      in select.SelectList ?? new List<DraritixSQL.SelectPartContext>() )
        {
            DraritixSQL.PartContext partContext = part.part();

            // Only computed expressions are searched, so standalone aggregates and parts without
            // an expression are skipped.
            if ( partContext == null
              || partContext.aggregateFunction() != null
              || partContext.expression () == null )
            {
                continue;
            }

            // The same collector is reused for select-list expressions: in "sum(x) + 1", sum(x) is
            // found and the part is marked as a group expression part.
            var havingReferencedAggregates
                = CollectHavingAggregates( partContext.expression() );

            if ( havingReferencedAggregates != null && havingReferencedAggregates.Count > 0 )
            {
                groupExpressionParts ??= [];
                groupExpressionParts.Add( partContext );

                groupFunctionHavingRefs.AddRange( havingReferencedAggregates );
            }
        }

        // With no HAVING clause and no aggregate embedded in any expression, the original list
        // instance is returned and both sets remain null.
        if ( select.HavingExpr == null
          && groupExpressionParts == null
        )
        {
            return select.SelectList;
        }

        // dedupe on the aggregate's source text: an identical aggregate in the select list (even
        // with a different user qualifier) computes the same value, so no hidden part is needed.
        var existingAggregateKeys
            = new HashSet<string>( StringComparer.Ordinal );

        // Standalone aggregates already computed by the select list are recorded so they are not
        // added again.
        foreach ( DraritixSQL.SelectPartContext part
                      in select.SelectList ?? new List<DraritixSQL.SelectPartContext>() )
        {
            DraritixSQL.AggregateFunctionContext aggregate
                = part.part()?.aggregateFunction();

            if ( aggregate != null )
            {
                existingAggregateKeys.Add( GetAggregateKey( aggregate ) );
            }
        }

        // A copy is extended so that select.SelectList itself is never changed.
        var selectList
            = new List<DraritixSQL.SelectPartContext>(
                select.SelectList ?? new List<DraritixSQL.SelectPartContext>()
            );

        // Embedded aggregates come first, then the HAVING aggregates, and this order sets the
        // order in which hidden parts are appended.
        var allAggregateCandidates
            = select.HavingExpr == null
                ? groupFunctionHavingRefs
                : groupFunctionHavingRefs.Concat(
                    CollectHavingAggregates( select.HavingExpr )
                );

        foreach ( DraritixSQL.AggregateFunctionContext aggregate
                      in allAggregateCandidates
                )
        {
            // Add returns false for a known key, which also removes duplicates among the
            // candidates: sum(x) used in an expression and in HAVING yields one hidden part.
            if (!existingAggregateKeys.Add(GetAggregateKey(aggregate)))
            {
                continue;
            }

            // wrap the aggregate in a (hidden) part and a select part without an alias
            var selectPart
                = new DraritixSQL.SelectPartContext(null, 0);

            var partContext
                = new DraritixSQL.PartContext(selectPart, 0);

            partContext.AddChild(aggregate);

            selectPart.AddChild(partContext);

            selectList.Add(selectPart);

            // Created on first use, so the set is non-null only when at least one hidden part was
            // appended.
            havingOnlyParts ??= [];

            havingOnlyParts.Add(partContext);
        }

        // The hidden parts come after all original parts, so the original select-list positions
        // are unchanged.
        return selectList;
    }
}
