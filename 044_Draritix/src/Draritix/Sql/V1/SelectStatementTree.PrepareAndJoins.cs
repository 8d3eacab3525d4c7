/*
 * Turns a parsed SELECT statement into select-expression records plus statement-level settings.
 * Prepare stores the parse tree and extra expressions, then OnPrepare runs ExtractSelectStatement
 * once for the first select and once for each set-operator branch, in source order. It then reads
 * ORDER BY, LIMIT and an optional FOR CSV/EXCEL/JSON/XML clause into the statement's settings.
 * ExtractSelectStatement appends a new SelectExpression and fills it with data sources, joins,
 * filters, decorrelated EXISTS and scalar subqueries, projection, grouping and HAVING. Join
 * clauses first pass a licence limit on their count; each is then visited and appended to
 * ActiveSelectExpression, while joinCount and evaluatingJoinCounter track join numbering and
 * nesting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Antlr4.Runtime.Misc;
using Draritix.Basics;
using Draritix.Data;
using static Draritix.Sql.DraritixSQL;

namespace Draritix.Sql.V1;

internal partial class SelectStatementTree
    : StatementTree<SelectStatementContext>
{
    /// <summary>
    /// Gives a field a name not yet in fieldNames and then records that name. A taken name gets 2,
    /// 3, … appended until the candidate is free, and the field is renamed through SetName with its
    /// SourceAlias kept. Example: with {"ID", "ID2"} already present, a field "ID" tries "ID2"
    /// (taken) and then "ID3" (free), so it becomes ID3 and ID3 joins the set. Whether names match
    /// ignoring case depends on the comparer the caller built the set with.
    /// </summary>
    private static void MakeFieldNameUnique(Draritix.Basics.GlobalState owner,
      ExecutionOptions executionOptions,
      HashSet<string>  fieldNames,
      DatabaseColumn   field)
    {
        if (fieldNames.Contains(field.Name))
        {
            string candidateName  = field.Name;
            // Starts at 2, so the first alternative tried is the bare name with "2" appended; the
            // post-increment in the loop moves on to 3, 4 and so on.
            int    base_name_int2 = 2;

            // Find a usable name.
            //
            do
            {
                candidateName = $"{field.Name}{base_name_int2++}";
            } while (fieldNames.Contains(candidateName));

            // Renaming happens only after the loop has found a free candidate, so the field is
            // renamed at most once per call.
            field.SetName(owner, executionOptions, candidateName, field.SourceAlias);
        }

        // Runs on both paths, so a name that was already unique is also recorded and later fields
        // with the same name are forced to change.
        fieldNames.Add(field.Name);
    }

    /// <summary>
    /// Builds one JoinDefinition from a single join clause and attaches it to
    /// ActiveSelectExpression. The joined data source is visited first, a connection alias is
    /// derived only for table or function sources, and the join keyword is mapped to a JoinType.
    /// The visit returns this tree, as the other visit methods here do.
    /// </summary>
    public override QueryTree VisitJoinStatement(JoinStatementContext context)
    {
        var executionEnvironmentLocal            = ExecutionEnvironment;
        var ownerVisitJoinStatementLocal         = executionEnvironmentLocal.Owner;
        var executionOptionsVisitJoinStatementLocal = executionEnvironmentLocal.ExecutionOptions;
        var sqlExecutionStepLocal                = executionEnvironmentLocal.SqlExecutionStep;

        JoinStatementContext? joinStatementContext = context;

        // A null context cannot reach the grammar accessors below, so it is reported as a system
        // error with code itgensst024 instead of failing on the first accessor call.
        if (joinStatementContext == null)
        {
            throw new Draritix.Basics.DraritixSystemException(ownerVisitJoinStatementLocal,
                                              executionOptionsVisitJoinStatementLocal,
                                              "itgensst024",
                                              "The parent join statement can't be extracted from the join conditions.");
        }

        var joinCategoryContext  = joinStatementContext.joinCategory();
        var dataSourceContext    = joinStatementContext.dataSource();
        // The data source is visited even when ActiveSelectExpression is null and the definition
        // is later discarded.
        var dataSource           = VisitDataSource(ownerVisitJoinStatementLocal, executionOptionsVisitJoinStatementLocal, sqlExecutionStepLocal, dataSourceContext);
        var pivotContext         = context.pivotClause();

        string? connectionAlias = null;

        var isSimpleLeftJoin = false;

        // Only table or function specifications yield an alias, taken from the fourth item of the
        // parsed full table identifier; subqueries and other sources leave connectionAlias null.
        if (dataSourceContext.tableOrFunctionSpecWithRotator() is { } tableOrFunctionSpecWithRotator)
        {
            // Determine the connection alias.
            //
            connectionAlias = TransformToExpression.ParseFullTableIdentifier(ownerVisitJoinStatementLocal, executionOptionsVisitJoinStatementLocal, sqlExecutionStepLocal, Manager, tableOrFunctionSpecWithRotator.fullTableIdentifier(), null).Item4;
        }
        
        // Mapping from the join keyword: no category gives Inner, and CROSS also gives Inner
        // because it differs only in having no predicate. A sub-category with RIGHT gives
        // RightOuter, with LEFT gives LeftOuter, and with neither gives FullOuter. A category that
        // has neither CROSS nor a sub-category gives Inner. Example: "LEFT OUTER JOIN" reaches the
        // sub-category branch and, lacking RIGHT, maps to LeftOuter.
        var joinCategoryType = joinCategoryContext == null
            ? JoinType.Inner
            : joinCategoryContext.cross() != null
                ? JoinType.Inner
                : joinCategoryContext.joinSubCategory() is { } joinSubCategoryContext
                    ? joinSubCategoryContext.right() != null
                        ? JoinType.RightOuter
                        : joinSubCategoryContext.left() != null
                            ? JoinType.LeftOuter
                            : JoinType.FullOuter
                    : JoinType.Inner;
        
        // Null when the clause has no ON conditions, as for a cross join; the trace then shows
        // "(no predicate)" and the definition carries a null condition.
        var expressionContext = context.joinConditions()?.expression();

        // The counter is never reset in this method, so join numbers in the trace keep rising
        // across every select branch visited by this tree.
        joinCount++;

        DraritixTrace.WriteLine(ownerVisitJoinStatementLocal,
                          executionOptionsVisitJoinStatementLocal,
                          $"Registered join condition #{joinCount}: {expressionContext?.GetOriginalText() ?? "(no predicate)"}.",
                          "itgensse007",
                          LoggingLevel.Debug);

        // CheckPredicateRowwiseAfterLoad is true for inner, left and right joins. For a full outer
        // join it is true only when the joined source is a rotated materialized source, so the
        // predicate check after loading is limited to that case.
        var joinElement = new JoinDefinition(connectionAlias,
                                                dataSource,
                                                expressionContext,
                                                joinCategoryType,
                                                isSimpleLeftJoin,
                                                pivotContext)
                      {
                          CheckPredicateRowwiseAfterLoad = joinCategoryType != JoinType.FullOuter ||
                                                           PredominantlyMaterializedSourceUtil.IsMaterializedSourceRotated(ownerVisitJoinStatementLocal, executionOptionsVisitJoinStatementLocal, sqlExecutionStepLocal, dataSourceContext),
                      };

        // With no active select expression the definition is not stored anywhere, although
        // joinCount has already advanced.
        ActiveSelectExpression?.Joins.Add(joinElement);

        return this;
    }

    /// <summary>
    /// Checks the licensed maximum number of joins, then visits all children.
    /// </summary>
    public override QueryTree VisitJoinStatements([NotNull] JoinStatementsContext context)
    {
        var executionOptions = ExecutionEnvironment.ExecutionOptions;
        var ownerVisitJoinStatements = ExecutionEnvironment.Owner;
        var licenseMaximumNumberOfJoins = SqlEngine.LicenseMaximumNumberOfJoins;

        // A licence maximum of zero means no joins are allowed at all. It gets its own code,
        // itgenlic127, and message, and it is raised whatever the number of join clauses.
        if (licenseMaximumNumberOfJoins == 0)
        {
            var billingId =
                Manager.GetBillingIdNotNull(ownerVisitJoinStatements, executionOptions);

            var exception =
                new DraritixLicenceException(ownerVisitJoinStatements,
                                       executionOptions,
                                  "itgenlic127",
                                       Helpers.Translations.GetTranslationOfKey(ownerVisitJoinStatements,
                                                                        executionOptions,
                                                                        "fenladex_lic127_msg"),
                                       Helpers.Translations.GetTranslationOfKey(ownerVisitJoinStatements,
                                                                        executionOptions,
                                                                        "fenladex_lic127_hint"));

            // The billing id is attached to the exception data under "draritix-billing-id" before
            // the licence properties are added, so both travel with the thrown exception.
            exception.Data.AddOrKeepUntyped(ownerVisitJoinStatements, executionOptions, "draritix-billing-id", billingId);

            LicenseUtility.AddLicensePropertiesToException(ownerVisitJoinStatements, executionOptions, exception);

            throw exception;
        }

        // Counts only the join clauses of this one FROM part. The limit therefore applies per
        // select branch, and the joins of different UNION branches are not added together.
        var nrJoinStatements = context.joinStatement().Length;
        
        // Example: with a maximum of 3, four join clauses fail here with itgenlic002 and the
        // number 3 formatted into the message, while exactly three pass.
        if (licenseMaximumNumberOfJoins < nrJoinStatements)
        {
            var billingId =
                Manager.GetBillingIdNotNull(ownerVisitJoinStatements, executionOptions);
            
            var exception =
                new DraritixLicenceException(ownerVisitJoinStatements,
                                       executionOptions,
                                       "itgenlic002",
                                       StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(ownerVisitJoinStatements,
                                                                   executionOptions,
                                                      "fenladex_lic002_msg_par1"), licenseMaximumNumberOfJoins),
                                       Helpers.Translations.GetTranslationOfKey(ownerVisitJoinStatements,
                                                                        executionOptions,
                                                                        "fenladex_lic002_hint"));
            
            exception.Data.AddOrKeepUntyped(ownerVisitJoinStatements, executionOptions, "draritix-billing-id", billingId);
            
            LicenseUtility.AddLicensePropertiesToException(ownerVisitJoinStatements, executionOptions, exception);

            throw exception;
        }

        // Because this method is internal, it can also be called on its own, which skips both
        // licence checks above.
        return VisitJoinStatementsAfterLicenceCheck(context);
    }

    /// <summary>
    /// The steps of <see cref="VisitJoinStatements"/> after its licence checks: visits all children.
    /// </summary>
    internal QueryTree VisitJoinStatementsAfterLicenceCheck(JoinStatementsContext context)
    {
        // The counter rather than a flag keeps nested join visits correct. Each level raises it
        // and lowers it again in the finally block, so it returns to its earlier value even when a
        // child visit throws.
        evaluatingJoinCounter++;
        
        try
        {
            // The base visitor walks the child join statements in order, dispatching each one to
            // VisitJoinStatement.
            return base.VisitJoinStatements(context);
        }
        finally
        {
            evaluatingJoinCounter--;
        }
    }

    /// <summary>
    /// Prepares the select statement tree for later processing.
    /// </summary>
    internal new StatementTree<SelectStatementContext> Prepare(Draritix.Basics.GlobalState owner,
                       ExecutionOptions     executionOptions,
                             SqlExecutionStep     sqlExecutionStep,
                             SelectStatementContext parseTree,
                             AdditionalExpression[] additionalExpressions)
    {
        // ReSharper disable once InconsistentNaming
        Context = parseTree;

        // The additional expressions are stored on the tree before OnPrepare runs; OnPrepare
        // itself does not read them.
        this.additionalExpressions = additionalExpressions;
        
        // Prepare hides the base method with new, so only calls made through this type reach this
        // body. It returns whatever OnPrepare returns, which is this tree.
        return OnPrepare(owner, executionOptions, sqlExecutionStep, parseTree);
    }

    /// <summary>
    /// Prepares the select statement tree for later processing.
    /// </summary>
    protected override StatementTree<SelectStatementContext> OnPrepare(Draritix.Basics.GlobalState owner,
                                     ExecutionOptions     executionOptions,
                                     SqlExecutionStep     sqlExecutionStep,
                                     SelectStatementContext context)
    {
        if (context == null)
        {
            throw new Draritix.Basics.DraritixSystemException(owner: owner, executionOptions: executionOptions, validationCode: "itgendid077", errorMessage: "No context.");
        }

        // The first select has no predecessor, so it gets CombineMethod.None. Later branches
        // follow in source order, so each CombineWithPrevious refers to the select expression just
        // before it in selectExpressions.
        ExtractSelectStatement(owner, executionOptions, sqlExecutionStep, context.uniqueSelectStatement(), CombineMethod.None, null);

        if (context.setOperatorSelectStatement() is { } setOperatorContextList)
        {
            foreach (var setOperatorContext in setOperatorContextList)
            {
                CombineMethod   combineMethod;
                AliasedColumn[] distinctColumns;

                // UNION ALL is checked before DISTINCT ON, so ALL wins if both were present. UNION
                // with distinct-on columns wraps each column in an AliasedColumn, and a plain
                // UNION gives Union. INTERSECT gives Intersect, while MINUS and EXCEPT both give
                // Minus. Any other operator is a system error carrying the branch text.
                if (setOperatorContext.UNION() != null)
                {
                    if (setOperatorContext.ALL() != null)
                    {
                        combineMethod   = CombineMethod.UnionAll;
                        distinctColumns = null;
                    }
                    else if (setOperatorContext.distinctOnColumns is { } distinctOnColumns)
                    {
                        combineMethod = CombineMethod.UnionDistinctOn;

                        // The distinct-on columns are resolved once here and stored on the
                        // branch's select expression by ExtractSelectStatement.
                        distinctColumns = TransformToExpression
                                          .GetColumns(owner, executionOptions, sqlExecutionStep, distinctOnColumns)
                                          .Select(column => new AliasedColumn(column))
                                          .ToArray();
                    }
                    else
                    {
                        combineMethod   = CombineMethod.Union;
                        distinctColumns = null;
                    }
                }
                else if (setOperatorContext.INTERSECT() != null)
                {
                    combineMethod   = CombineMethod.Intersect;
                    distinctColumns = null;
                }
                else if (setOperatorContext.MINUS_C() != null ||
                         setOperatorContext.EXCEPT() != null)
                {
                    combineMethod   = CombineMethod.Minus;
                    distinctColumns = null;
                }
                else
                {
                    throw new Draritix.Basics.DraritixSystemException(owner: owner, executionOptions: executionOptions, validationCode: "itgensql107", errorMessage: $"Unexpected combine method on '{setOperatorContext.GetOriginalText()}'.");
                }

                ExtractSelectStatement(owner, executionOptions, sqlExecutionStep, setOperatorContext.uniqueSelectStatement(), combineMethod, distinctColumns);
            }
        }

        // The last argument tells the sorting rules whether set operators are present, meaning the
        // order applies to a combined result. Without ORDER BY, OrderByColumns is set to null.
        OrderByColumns =
            context.orderBy() is { } orderContext
                ? GetStatementSortingRules(owner, executionOptions, sqlExecutionStep, orderContext.sortedColumnList(), (context.setOperatorSelectStatement()?.Length ?? 0) > 0)
                : null;

        // LIMIT becomes MaximumNumberOfRows. Without a limit clause, a null context is handed to
        // the conversion.
        MaximumNumberOfRows =
            Coerce.ConvertToInt64(owner, executionOptions, sqlExecutionStep, Manager, context.limitClause()?.numberOfRows);

        DraritixSQL.ForClauseContext? forClause = context.forClause();

        // Without a FOR clause, ForSettings is not assigned here and keeps its prior value. With
        // one, exactly one of the four branches below builds the settings, or an error is raised.
        if (forClause != null)
        {
            var forCsvClauseContext  = forClause.forCsvClause();
            var forExcelClauseContext  = forClause.forExcelClause();
            var forJsonClauseContext = forClause.forJsonClause();
            var forXmlClauseContext  = forClause.forXmlClause();

            ForClauseSettings forSettings;

            if (forCsvClauseContext != null)
            {
                var rowDelimiterContext = forCsvClauseContext.rowDelimiter;

                // Each optional CSV value is paired with a Set flag that records only whether the
                // clause was written, independent of what the conversion returns.
                string? rowDelimiter =
                    rowDelimiterContext != null
                        ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, rowDelimiterContext)
                        : null;

                bool rowDelimiterSet = rowDelimiterContext != null;

                var columnDelimiterContext = forCsvClauseContext.columnDelimiter;

                string? columnDelimiter =
                    columnDelimiterContext != null
                        ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, columnDelimiterContext)
                        : null;

                bool columnDelimiterSet = columnDelimiterContext != null;

                // Headers are tri-state: INCLUDE gives true, EXCLUDE gives false, and neither
                // leaves null.
                bool? includeHeaders = forCsvClauseContext.includeHeaders != null
                                           ? true
                                           : forCsvClauseContext.excludeHeaders != null
                                               ? false
                                               : (bool?)null;

                // Technical and repeated headers can only be switched on; when absent they are
                // null, never false.
                bool? includeTechnicalHeaders = forCsvClauseContext.includeTechnicalHeaders != null
                                           ? true
                                           : null;

                bool? repeatHeaders = forCsvClauseContext.repeatHeaders != null
                                           ? true
                                           : null;

                var quotingCharacterContext = forCsvClauseContext.quotingCharacter;

                string? quotingCharacter =
                    quotingCharacterContext != null
                        ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, quotingCharacterContext)
                        : null;

                bool quotingCharacterSet = quotingCharacterContext != null;

                var escapedQuotingCharacterContext = forCsvClauseContext.escapedQuotingCharacter;

                string? escapedQuotingCharacter =
                    escapedQuotingCharacterContext != null
                        ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, escapedQuotingCharacterContext)
                        : null;

                bool escapedQuotingCharacterSet = escapedQuotingCharacterContext != null;
                
                var rowsPerLine =
                    Coerce.ConvertToInt64(owner, executionOptions, sqlExecutionStep, Manager, forCsvClauseContext.rowsPerLine);

                // A null or zero rows-per-line value passes, while any negative value is rejected
                // with itgensql486. Example: -1 throws with -1 formatted into the hint.
                if (rowsPerLine != null)
                {
                    if (rowsPerLine < 0)
                    {
                        throw new DraritixSqlException(owner,
                                                        executionOptions,
                                                        "itgensql486",
                                                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql486_msg"),
                                                        StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql486_hint_par1"), rowsPerLine));
                    }
                }

                forSettings = new ForCsvSettings
                                  {
                                      RowDelimiter         = rowDelimiter,
                                      RowDelimiterSet = rowDelimiterSet,
                                      ColumnDelimiter      = columnDelimiter,
                                      ColumnDelimiterSet = columnDelimiterSet,
                                      IncludeHeaders        = includeHeaders,
                                      IncludeTechnicalHeaders        = includeTechnicalHeaders,
                                      RepeatHeaders        = repeatHeaders,
                                      RowsPerLine  = rowsPerLine,
                                      QuotingCharacter  = quotingCharacter,
                                      QuotingCharacterSet = quotingCharacterSet,
                                      EscapedQuotingCharacter  = escapedQuotingCharacter,
                                      EscapedQuotingCharacterSet = escapedQuotingCharacterSet,
                                  };
            }
            else if (forExcelClauseContext != null)
            {
                // The same tri-state header rule as for CSV applies to Excel, which takes no
                // delimiter or quoting options.
                bool? includeHeaders = forExcelClauseContext.includeHeaders != null
                                           ? true
                                           : forExcelClauseContext.excludeHeaders != null
                                               ? false
                                               : (bool?)null;
                
                bool? includeTechnicalHeaders = forExcelClauseContext.includeTechnicalHeaders != null
                                           ? true
                                           : null;
                
                forSettings = new ForExcelSettings
                                  {
                                      IncludeHeaders        = includeHeaders,
                                      IncludeTechnicalHeaders        = includeTechnicalHeaders,
                                  };
            }
            else if (forJsonClauseContext != null)
            {
                // Only a ROOT that carries an explicit name conflicts with WITHOUT_ARRAY_WRAPPER.
                // A bare ROOT combined with WITHOUT_ARRAY_WRAPPER passes this check.
                if (forJsonClauseContext.rootName != null &&
                    forJsonClauseContext.WITHOUT_ARRAY_WRAPPER() != null)
                {
                    throw new DraritixSqlException(owner: owner, executionOptions: executionOptions, validationCode: "itgensst020", errorMessage: Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sst020_user_message"));
                }

                // A root name is read only when the ROOT keyword is present. If ROOT has no name,
                // or its name converts to null or an empty string, the name "root" is used
                // instead.
                string? rootName = forJsonClauseContext.ROOT() != null
                                       ? forJsonClauseContext.rootName != null
                                           ? Coerce.ConvertToString(owner,
                                                                   executionOptions,
                                                                   sqlExecutionStep,
                                                                   forJsonClauseContext.rootName)
                                           : null
                                       : null;

                if (forJsonClauseContext.ROOT() != null && string.IsNullOrEmpty(rootName))
                {
                    rootName = "root";
                }

                var rowsPerLine =
                    Coerce.ConvertToInt64(owner, executionOptions, sqlExecutionStep, Manager, forJsonClauseContext.rowsPerLine);

                // JSON uses its own code, itgensql483, for a negative rows-per-line value; null
                // and zero pass.
                if (rowsPerLine != null)
                {
                    if (rowsPerLine < 0)
                    {
                        throw new DraritixSqlException(owner,
                                                        executionOptions,
                                                        "itgensql483",
                                                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql483_msg"),
                                                        StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql483_hint_par1"), rowsPerLine));
                    }
                }

                // AUTO and PATH receive the same four values and differ only in the settings type.
                // A JSON clause with neither mode is a system error.
                forSettings =
                    forJsonClauseContext.AUTO() is { }
                        ? new ForJsonModeAutoSettings
                              {
                                  RootName            = rootName,
                                  IncludeNullValues = forJsonClauseContext.INCLUDE_NULL_VALUES() != null,
                                  OmitArrayWrapper  = forJsonClauseContext.WITHOUT_ARRAY_WRAPPER() != null,
                                  RowsPerLine       = rowsPerLine,
                              }
                        : forJsonClauseContext.PATH() is { }
                            ? new ForJsonModePathSettings
                                  {
                                      RootName            = rootName,
                                      IncludeNullValues = forJsonClauseContext.INCLUDE_NULL_VALUES() != null,
                                      OmitArrayWrapper  = forJsonClauseContext.WITHOUT_ARRAY_WRAPPER() != null,
                                      RowsPerLine       = rowsPerLine,
                                  }
                            : throw new Draritix.Basics.DraritixSystemException(owner: owner, executionOptions: executionOptions, validationCode: "itgensst016", errorMessage: "Unexpected JSON mode.");
            }
            else if (forXmlClauseContext != null)
            {
                var commonDirectivesContext = forXmlClauseContext.forXmlClauseCommonDirectives();

                bool binary, typeDirective;
                string rootName;

                // BINARY, TYPE and ROOT are shared by every XML mode and are read once here.
                // Without common directives, all three flags are false and the root name is null.
                // ROOT follows the same "root" default as in JSON.
                if (commonDirectivesContext != null)
                {
                    binary        = commonDirectivesContext.BINARY() != null;
                    typeDirective = commonDirectivesContext.TYPE() != null;
                    rootName      = commonDirectivesContext.ROOT() is { } rootContext
                                        ? commonDirectivesContext.rootName is { } rootNameContext
                                              ? Coerce.ConvertToString(owner,
                                                                              executionOptions,
                                                                              sqlExecutionStep,
                                                                              rootNameContext)
                                              : null
                                        : null;

                    if (commonDirectivesContext.ROOT() != null && string.IsNullOrEmpty(rootName))
                    {
                        rootName = "root";
                    }
                }
                else
                {
                    binary        = false;
                    typeDirective = false;
                    rootName      = null;
                }

                // In RAW mode the element name defaults to "row". XSINIL sets UseXmlSchemaInstance
                // and clears OmitNullsInElements, so the two flags are always opposite. The target
                // namespace is converted even when no URI was written.
                if (forXmlClauseContext.RAW() != null)
                {
                    string elementName = 
                        forXmlClauseContext.elementName != null
                            ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, forXmlClauseContext.elementName)
                            : "row";

                    bool emitElementsNaturally =
                        forXmlClauseContext.ELEMENTS() != null;
                    
                    bool explicitlySetNullsToXsiNil =
                        forXmlClauseContext.XSINIL() != null;
                    
                    bool emitInferredXdrSchema =
                        forXmlClauseContext.XMLDATA() != null;

                    bool emitXsdSchema =
                        forXmlClauseContext.XMLSCHEMA() != null;

                    string targetNameSpace =
                        Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, forXmlClauseContext.targetNameSpaceURI);
                    
                    forSettings =
                        new ForXmlModeRawSettings
                            { 
                                OmitNullsInElements = !explicitlySetNullsToXsiNil,
                                UseXmlSchemaInstance = explicitlySetNullsToXsiNil,
                                EmitBinary          = binary,
                                EmitElementsNaturally  = emitElementsNaturally,
                                ElementName     = elementName,
                                RootName            = rootName,
                                EmitTypeDirective   = typeDirective,
                                EmitInferredXdrSchema        = emitInferredXdrSchema,
                                EmitXsdSchema              = emitXsdSchema,
                                TargetNameSpace     = targetNameSpace,
                            };
                }
                else if (forXmlClauseContext.AUTO() is { })
                {
                    // AUTO mode reads no element name, so DefaultElementNameForNullValues is
                    // always null here. The null, schema and namespace options are handled as in
                    // RAW.
                    string? elementName = null;

                    bool emitElementsNaturally =
                        forXmlClauseContext.ELEMENTS() != null;

                    bool explicitlySetNullsToXsiNil =
                        forXmlClauseContext.XSINIL() != null;
                    
                    bool emitInferredXdrSchema =
                        forXmlClauseContext.XMLDATA() != null;

                    bool emitXsdSchema =
                        forXmlClauseContext.XMLSCHEMA() != null;

                    string targetNameSpace =
                        Coerce.ConvertToString(
                                                      owner,
                                  executionOptions,
                                  sqlExecutionStep,
                                                      forXmlClauseContext.targetNameSpaceURI);
                    
                    forSettings =
                        new ForXmlModeAutoSettings
                            { 
                                OmitNullsInElements = !explicitlySetNullsToXsiNil,
                                UseXmlSchemaInstance = explicitlySetNullsToXsiNil,
                                EmitBinary          = binary,
                                EmitElementsNaturally = emitElementsNaturally,
                                DefaultElementNameForNullValues  = elementName,
                                RootName            = rootName,
                                EmitTypeDirective   = typeDirective,
                                EmitInferredXdrSchema        = emitInferredXdrSchema,
                                EmitXsdSchema              = emitXsdSchema,
                                TargetNameSpace     = targetNameSpace,
                            };
                }
                else if (forXmlClauseContext.EXPLICIT() is { })
                {
                    // EXPLICIT mode takes only XMLDATA besides the common directives; ELEMENTS,
                    // XSINIL and the schema and namespace options are not read.
                    bool emitInferredXdrSchema = forXmlClauseContext.XMLDATA() != null;
                    
                    forSettings =
                        new ForXmlModeExplicitSettings
                            {
                                EmitBinary          = binary,
                                RootName            = rootName,
                                EmitTypeDirective   = typeDirective,
                                EmitInferredXdrSchema        = emitInferredXdrSchema,
                            };
                }
                else if (forXmlClauseContext.PATH() is { } )
                {
                    // In PATH mode the element name also defaults to "row", but it is stored as
                    // DefaultElementNameForNullValues. XSINIL drives the same pair of opposite
                    // null flags as RAW.
                    bool includeNullElements =
                        forXmlClauseContext.XSINIL() != null;

                    string elementName = 
                        forXmlClauseContext.elementName != null
                            ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, forXmlClauseContext.elementName)
                            : "row";

                    bool emitElementsNaturally =
                        forXmlClauseContext.ELEMENTS() != null;

                    forSettings =
                        new ForXmlModePathSettings
                            { 
                                OmitNullsInElements = !includeNullElements,
                                UseXmlSchemaInstance = includeNullElements,
                                EmitBinary          = binary,
                                EmitElementsNaturally = emitElementsNaturally,
                                DefaultElementNameForNullValues  = elementName,
                                RootName            = rootName,
                                EmitTypeDirective   = typeDirective,
                            };
                }
                else
                {
                    // An XML clause without RAW, AUTO, EXPLICIT or PATH is a user-facing SQL
                    // error, itgensst017, not a system error.
                    throw new DraritixSqlException(owner: owner, executionOptions: executionOptions, validationCode: "itgensst017", errorMessage: Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sst017_user_message"));
                }
            }
            else
            {
                // A FOR clause matching none of CSV, EXCEL, JSON or XML is a user-facing SQL
                // error, itgensst018.
                throw new DraritixSqlException(owner: owner, executionOptions: executionOptions, validationCode: "itgensst018", errorMessage: Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sst018_user_message"));
            }

            // All four branches either assign forSettings or throw, so a value always exists when
            // this line is reached.
            ForSettings = forSettings;
        }

        return this;
    }

    /// <summary>
    /// Builds one SelectExpression for a single select branch. It is appended to selectExpressions
    /// before any part is filled, so it is already listed while its joins and subqueries are
    /// visited. The steps run in this order: data source with a dual fallback, TOP, DISTINCT,
    /// joins, WHERE, EXISTS and scalar decorrelation, ON-clause scalars, select list, GROUP BY (an
    /// empty array when absent) and HAVING.
    /// </summary>
    private void ExtractSelectStatement(Draritix.Basics.GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, UniqueSelectStatementContext context, CombineMethod combineMethod, AliasedColumn[] distinctOnColumns)
    {
        var selectExpression = new SelectExpression();
        selectExpressions.Add(selectExpression);

        selectExpression.CombineWithPrevious = combineMethod;
        
        selectExpression.DistinctColumnsOn = distinctOnColumns;
        
        // INTO variables are refused only in the formatting mode without field expansion; other
        // modes accept them here.
        if (ExecutionEnvironment.Mode == QueryMode.QueryFormattingWithoutFieldExpansion &&
            context.intoVariableList != null &&
            context.intoVariableList.ChildCount > 0)
        {
            throw new DraritixSqlException(owner: owner,
                                      executionOptions: executionOptions,
                                      validationCode: "itgensst021",
                                      errorMessage: Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sst021_msg"),
                                      kindRequest: Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sst021_hint"));
        }

        if (context.executionHints() is { } executionHintsContext)
        {
            // Execution hints require the DraritixSqlHints module licence; the check runs only
            // when hints are written.
            if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlHints"))
            {
                throw new DraritixLicenceException(owner: owner,
                                             executionOptions: executionOptions,
                                             messageCode: "itgenlic375",
                                             errorMessage: Helpers.Translations.GetTranslationOfKey(owner,
                                          executionOptions,
                                         "fenladex_sql_lic375_user_message"));
            }

            // The first and last children of the hints context are skipped, and every child
            // between them becomes an execution hint. Example: with 4 children, only indices 1 and
            // 2 are converted.
            for (int i = 1; i < executionHintsContext.ChildCount - 1; i++)
            {
                var hintContext = executionHintsContext.GetChild(i);

                selectExpression.ExecutionHints.Add(ExpressionUtility.GetExpression(
                                                        owner,
                                                        executionOptions,
                                                        sqlExecutionStep,
                                                        Manager,
                                                        hintContext));
            }
        }

        if (context.dataSource() is { } dataSourceContext)
        {
            selectExpression.PrimaryDataSource =
                VisitDataSource(owner, executionOptions, sqlExecutionStep, dataSourceContext);
            
            // A pivot is stored only together with a data source; a pivot clause without a FROM
            // source is ignored.
            if (context.pivotClause()  is {} pivotContext)
            {
                selectExpression.Pivot = pivotContext;
            }
        }

        // With no FROM clause, or if the visitor returned null, a dual data source is used, so
        // PrimaryDataSource is never null after this step.
        if (selectExpression.PrimaryDataSource == null)
        {
            selectExpression.PrimaryDataSource =
                new SelectExpression.DataSource(new DualDataSourceTree(owner, executionOptions, sqlExecutionStep, Manager, ExecutionEnvironment, QueryPlanState), null);
        }
        
        // Extract top.
        //
        selectExpression.MaximumNumberOfRows = context.topClause()?.numberOfRows;

        // Extract distinct.
        //
        selectExpression.IsDistinct = context.distinct() != null;

        // Joins are visited after the primary source and before WHERE, so the aliases they add are
        // known to the subquery searches below. The licence checks in VisitJoinStatements run for
        // each branch that has joins.
        if (context.joinStatements() is { } joinStatements)
        {
            VisitJoinStatements(joinStatements);
        }
        
        if (context.whereClause() is { } whereClause)
        {
            // The WHERE clause is kept as its parse context; it is not converted into an
            // expression here.
            selectExpression.WhereExpr = whereClause.expression();
        }

        // Decorrelate WHERE-clause EXISTS subqueries into data sources.
        //
        var whereExistsCandidates = CorrelatedSubqueryRewrite.FindCandidates(
            owner, executionOptions, sqlExecutionStep, selectExpression.WhereExpr,
            selectExpression.AllUsedAliases);

        // Each EXISTS candidate is searched for using the aliases known after the joins. A
        // candidate without joins is always decorrelated, while one with joins is skipped and left
        // correlated when MayRegisterSources refuses it.
        foreach (var candidate in whereExistsCandidates)
        {
            // A subquery with joins must be allowed to register its sources; otherwise leave it correlated.
            //
            if (candidate.JoinStatements.Count > 0 &&
                !MayRegisterSources(owner, executionOptions, sqlExecutionStep, selectExpression, candidate))
            {
                continue;
            }

            // The candidate's own source and each of its join sources are visited here, in the
            // candidate's join order, so they become data sources of this select expression.
            var decorrelatedExists =
                new DecorrelatedExists(candidate, VisitDataSource(owner, executionOptions, sqlExecutionStep, candidate.DataSource))
                    {
                        JoinDataSources = candidate.JoinStatements.Select(
                            joinStatement => VisitDataSource(owner, executionOptions, sqlExecutionStep, joinStatement.dataSource())).ToList(),
                    };

            selectExpression.DecorrelatedExists.Add(decorrelatedExists);
        }

        // Runs after the WHERE EXISTS pass, so the marked EXISTS found here are added on top of
        // those decorrelated above.
        CollectMarkedExists(owner, executionOptions, sqlExecutionStep, selectExpression, context);

        // Decorrelate correlated scalar subqueries in the where clause,
        // projection list and order-by clause.
        //
        var scalarCandidates = new List<CorrelatedSubqueryRewrite.ScalarCandidate>();
        // Scalar candidates from WHERE and from the select list go into one list, with WHERE
        // first, which sets the order of DecorrelatedScalars.
        CorrelatedSubqueryRewrite.CollectScalarCandidates(owner, executionOptions, sqlExecutionStep,
            selectExpression.WhereExpr, selectExpression.AllUsedAliases, scalarCandidates);
        CorrelatedSubqueryRewrite.CollectScalarCandidates(owner, executionOptions, sqlExecutionStep,
            context.selectList(), selectExpression.AllUsedAliases, scalarCandidates);

        // A set-operator branch has its own parent context, so only the first select can match
        // here. Even the first select skips the ORDER BY search as soon as any set operator is
        // present.
        if (context.Parent is SelectStatementContext surroundingSelect &&
            (surroundingSelect.setOperatorSelectStatement()?.Length ?? 0) == 0)
        {
            // Without set operators, the surrounding select's order-by clause
            // belongs to this statement.
            //
            var orderByScalarCandidates = new List<CorrelatedSubqueryRewrite.ScalarCandidate>();
            CorrelatedSubqueryRewrite.CollectScalarCandidates(owner, executionOptions, sqlExecutionStep,
                surroundingSelect.orderBy(), selectExpression.AllUsedAliases, orderByScalarCandidates);
            // Widened order-by candidates are skipped.
            //
            scalarCandidates.AddRange(orderByScalarCandidates.Where(candidate => !candidate.IsWidenedShape));
        }

        foreach (var candidate in scalarCandidates)
        {
            // A null result leaves the candidate correlated; only successful rewrites are stored.
            var decorrelatedScalar = TryVisitDecorrelatedScalar(
                owner, executionOptions, sqlExecutionStep, selectExpression, candidate);

            if (decorrelatedScalar != null)
            {
                // The ON-clause scalars, select list, GROUP BY and HAVING are processed after this
                // loop, so every decorrelated scalar is registered before the projection is
                // visited.
                selectExpression.DecorrelatedScalars.Add(decorrelatedScalar);
            }
        }
        
        // Decorrelate scalar subqueries in the on clauses.
        // 
        CollectOnClauseScalars(owner, executionOptions, sqlExecutionStep, selectExpression);

        // Extract select fields.
        //
        VisitSelectList(context.selectList());

        // Extract group by fields.
        //
        selectExpression.GroupByColumns =
            context.groupBy() is { } groupByContext
                ? TransformToExpression.GetColumns(owner, executionOptions, sqlExecutionStep, groupByContext.columnList()).ToArray()
                : [];

        // Extract having expression.
        //
        selectExpression.HavingExpr = context.havingClause()?.expression();
    }

}
