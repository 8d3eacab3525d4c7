/*
 * Supplies a do-nothing receiver for every parse-tree event of the DraritixSQL grammar, so ANTLR's
 * ParseTreeWalker can drive any subclass through a parsed statement. On reaching a rule node the
 * walker calls EnterEveryRule and then that rule's own Enter method. It then visits the node's
 * children in source order, and finally calls the rule's Exit method followed by ExitEveryRule.
 * Token leaves go to VisitTerminal and error-recovery nodes to VisitErrorNode. Each Enter/Exit
 * pair therefore brackets exactly the callbacks for that node's subtree, which lets a subclass
 * keep stacks that follow nesting.
 */
namespace Draritix.Sql
{
    using Antlr4.Runtime.Misc;
    using System;
    using System.CodeDom.Compiler;

    /// <summary>
    /// Implements every IDraritixSQLListener callback with an empty body, so a subclass overrides
    /// only the rules it needs and the rest do nothing. Because every body is empty, an override
    /// need not call the base method. No callback returns a value or can stop the walker from
    /// descending, so every node under the starting context is visited whatever the overrides do.
    /// Results therefore have to be kept in the subclass's own fields. An exception thrown from an
    /// override ends the walk at once, and the Exit callbacks of all enclosing rules never run, so
    /// state pushed in an Enter method can be left behind. The GeneratedCode attribute marks the
    /// class as tool output; behaviour belongs in subclasses so this class stays a plain set of
    /// no-ops matching the interface. CLSCompliant(false) exempts the type from CLS checks when the
    /// assembly claims compliance.
    /// </summary>
    [CLSCompliant(false), GeneratedCode("ANTLR", "4.6.6")]
    public class DraritixSQLBaseListener : IDraritixSQLListener
    {
        /// <summary>
        /// When a walk starts at a batch context, this is the first rule-specific callback it
        /// makes, with only EnterEveryRule before it. That makes it a natural place to clear
        /// subclass fields left over from an earlier walk by the same listener instance. Nothing in
        /// this class holds or resets state, so stale lists or counters would otherwise carry over
        /// into the second tree.
        /// </summary>
        public virtual void EnterSqlBatch([NotNull] DraritixSQL.SqlBatchContext context)
        {
        }

        /// <summary>
        /// Runs only after the Exit callbacks of every node in the batch's subtree have returned,
        /// so anything a subclass gathered from statements, expressions or tokens below is complete
        /// by the time this runs. Summaries such as a statement count or a list of referenced
        /// tables are best finalized here rather than in any child's Exit.
        /// </summary>
        public virtual void ExitSqlBatch([NotNull] DraritixSQL.SqlBatchContext context)
        {
        }

        /// <summary>
        /// Statement nodes are entered in source order, so a counter incremented here numbers them
        /// by position. Starting at 0 and incrementing on each Enter, the first statement sees 1
        /// and the third sees 3. A subclass that records per-statement results can use that number
        /// as a key and read it back in ExitSqlOrPSqlStatement.
        /// </summary>
        public virtual void EnterSqlOrPSqlStatement([NotNull] DraritixSQL.SqlOrPSqlStatementContext context)
        {
        }

        public virtual void ExitSqlOrPSqlStatement([NotNull] DraritixSQL.SqlOrPSqlStatementContext context)
        {
        }

        /// <summary>
        /// Fires for an empty-statement node just as for a real one. A subclass that counts
        /// statements at a wider rule must decide whether nodes of this kind count, or the
        /// positions it reports will include them.
        /// </summary>
        public virtual void EnterSqlEmptyStatement([NotNull] DraritixSQL.SqlEmptyStatementContext context)
        {
        }

        public virtual void ExitSqlEmptyStatement([NotNull] DraritixSQL.SqlEmptyStatementContext context)
        {
        }

        /// <summary>
        /// The walker calls this before any callback for the statement's children, so an override
        /// can only see the context's structure, not results that child callbacks will compute.
        /// Anything that depends on those results belongs in ExitSqlStatement.
        /// </summary>
        public virtual void EnterSqlStatement([NotNull] DraritixSQL.SqlStatementContext context)
        {
        }

        public virtual void ExitSqlStatement([NotNull] DraritixSQL.SqlStatementContext context)
        {
        }

        /// <summary>
        /// A flag set here and cleared in ExitExplainStatement tells every callback in between that
        /// it is running inside this statement's subtree. If rules of this kind can occur inside
        /// one another, a plain bool is cleared by the inner Exit while the outer is still open. An
        /// integer depth, incremented here and decremented on exit, stays correct in that case.
        /// </summary>
        public virtual void EnterExplainStatement([NotNull] DraritixSQL.ExplainStatementContext context)
        {
        }

        public virtual void ExitExplainStatement([NotNull] DraritixSQL.ExplainStatementContext context)
        {
        }

        /// <summary>
        /// Same bracketing as the other statement callbacks: every callback for the describe
        /// statement's children runs after this and before ExitDescribeStatement. Any per-statement
        /// state set here should be cleared there so the next statement starts fresh.
        /// </summary>
        public virtual void EnterDescribeStatement([NotNull] DraritixSQL.DescribeStatementContext context)
        {
        }

        public virtual void ExitDescribeStatement([NotNull] DraritixSQL.DescribeStatementContext context)
        {
        }

        /// <summary>
        /// If one select statement can appear within another's subtree, per-select state belongs on
        /// a stack pushed here and popped in ExitSelectStatement. With a single field, the inner
        /// select would overwrite the outer's data, and the outer's Exit would then read the
        /// inner's values.
        /// </summary>
        public virtual void EnterSelectStatement([NotNull] DraritixSQL.SelectStatementContext context)
        {
        }

        /// <summary>
        /// Pops whatever EnterSelectStatement pushed. Because a child's Exit always runs before its
        /// parent's, an inner select has already been popped by the time the outer one reaches this
        /// point, so the top of the stack is again the outer select's entry.
        /// </summary>
        public virtual void ExitSelectStatement([NotNull] DraritixSQL.SelectStatementContext context)
        {
        }

        /// <summary>
        /// The operand selects are children of this node, so all of their Enter and Exit callbacks
        /// run between this pair. An override that needs both operands' results cannot get them
        /// here and must wait for ExitSetOperatorSelectStatement.
        /// </summary>
        public virtual void EnterSetOperatorSelectStatement(
            [NotNull] DraritixSQL.SetOperatorSelectStatementContext context)
        {
        }

        /// <summary>
        /// By now both operands' subtrees have finished. A subclass that pushes one result per
        /// operand can pop two entries here, the right operand's first because it was pushed last,
        /// and combine them in source order.
        /// </summary>
        public virtual void ExitSetOperatorSelectStatement(
            [NotNull] DraritixSQL.SetOperatorSelectStatementContext context)
        {
        }

        /// <summary>
        /// Brackets a single select; any source, filter or list callbacks it contains fire inside
        /// this pair. A subclass that builds one model object per select can create it here and
        /// complete it on exit.
        /// </summary>
        public virtual void EnterUniqueSelectStatement([NotNull] DraritixSQL.UniqueSelectStatementContext context)
        {
        }

        public virtual void ExitUniqueSelectStatement([NotNull] DraritixSQL.UniqueSelectStatementContext context)
        {
        }

        /// <summary>
        /// The data source's own children, such as a table name, a function call or a nested
        /// select, are visited after this call. So an Enter override can record that a source
        /// starts, but it cannot yet know which kind of source it is unless it inspects the
        /// context's children directly.
        /// </summary>
        public virtual void EnterDataSource([NotNull] DraritixSQL.DataSourceContext context)
        {
        }

        /// <summary>
        /// Runs after the source's children are done, so a subclass that stored the source's name
        /// or kind while walking them can attach that information to the enclosing select here.
        /// </summary>
        public virtual void ExitDataSource([NotNull] DraritixSQL.DataSourceContext context)
        {
        }

        /// <summary>
        /// Any parenthesis tokens inside this node reach VisitTerminal between this pair, after
        /// this Enter and before the matching Exit. A subclass tracking join grouping can push a
        /// group marker here and close it on exit.
        /// </summary>
        public virtual void EnterJoinedTableInParentheses(
            [NotNull] DraritixSQL.JoinedTableInParenthesesContext context)
        {
        }

        /// <summary>
        /// The joins inside the parentheses have all been exited by now, so a group marker pushed
        /// by the Enter callback can be popped here and treated as one unit by the surrounding join
        /// handling.
        /// </summary>
        public virtual void ExitJoinedTableInParentheses(
            [NotNull] DraritixSQL.JoinedTableInParenthesesContext context)
        {
        }

        /// <summary>
        /// A natural point to reset a row counter. Rows arrive in source order, so a counter reset
        /// here and incremented in EnterValuesTableRow reads 1, 2 and 3 for a three-row list.
        /// </summary>
        public virtual void EnterValuesTableSpec([NotNull] DraritixSQL.ValuesTableSpecContext context)
        {
        }

        public virtual void ExitValuesTableSpec([NotNull] DraritixSQL.ValuesTableSpecContext context)
        {
        }

        /// <summary>
        /// Each row's value expressions are children of this node, so their callbacks finish before
        /// ExitValuesTableRow. Comparing each row's value count there against the first row's count
        /// catches rows of unequal width.
        /// </summary>
        public virtual void EnterValuesTableRow([NotNull] DraritixSQL.ValuesTableRowContext context)
        {
        }

        public virtual void ExitValuesTableRow([NotNull] DraritixSQL.ValuesTableRowContext context)
        {
        }

        /// <summary>
        /// Aliases may be written in the text after the rows but stored by a subclass before them,
        /// or the reverse. A subclass that pairs aliases with columns should do the pairing at the
        /// enclosing spec's Exit, when both are known.
        /// </summary>
        public virtual void EnterValuesColumnAliases([NotNull] DraritixSQL.ValuesColumnAliasesContext context)
        {
        }

        public virtual void ExitValuesColumnAliases([NotNull] DraritixSQL.ValuesColumnAliasesContext context)
        {
        }

        /// <summary>
        /// Children of the select node are visited in the order they appear in the text. A subclass
        /// must not assume that a later clause, for example one that filters or sorts, has been
        /// seen when an earlier clause's callback runs.
        /// </summary>
        public virtual void EnterSelect([NotNull] DraritixSQL.SelectContext context)
        {
        }

        /// <summary>
        /// Everything below the select has been visited by this point, so validations that span
        /// clauses, such as checking sort columns against the select list, can run here with all
        /// the collected data.
        /// </summary>
        public virtual void ExitSelect([NotNull] DraritixSQL.SelectContext context)
        {
        }

        /// <summary>
        /// Hint nodes are visited only when the text contains them; a missing hint produces no
        /// callback at all. A subclass should therefore set hint defaults before the walk or in
        /// this Enter, rather than wait for a "not present" event that never comes.
        /// </summary>
        public virtual void EnterExecutionHints([NotNull] DraritixSQL.ExecutionHintsContext context)
        {
        }

        public virtual void ExitExecutionHints([NotNull] DraritixSQL.ExecutionHintsContext context)
        {
        }

        /// <summary>
        /// Fires only when this hint is written. A subclass records its presence here; absence has
        /// to be inferred at ExitExecutionHints from the flag never having been set.
        /// </summary>
        public virtual void EnterHttpDiskCache([NotNull] DraritixSQL.HttpDiskCacheContext context)
        {
        }

        public virtual void ExitHttpDiskCache([NotNull] DraritixSQL.HttpDiskCacheContext context)
        {
        }

        /// <summary>
        /// Same presence-only pattern as the disk-cache hint. If both hints can be written in one
        /// statement, their callbacks arrive in the order the text gives them, so which one wins is
        /// up to the subclass.
        /// </summary>
        public virtual void EnterHttpMemoryCache([NotNull] DraritixSQL.HttpMemoryCacheContext context)
        {
        }

        public virtual void ExitHttpMemoryCache([NotNull] DraritixSQL.HttpMemoryCacheContext context)
        {
        }

        /// <summary>
        /// A presence flag set here is visible to every later callback in the walk. It should be
        /// stored against the current select, for example on the select stack's top entry, so that
        /// the flag does not leak into a sibling statement.
        /// </summary>
        public virtual void EnterMaterializeResultSet([NotNull] DraritixSQL.MaterializeResultSetContext context)
        {
        }

        public virtual void ExitMaterializeResultSet([NotNull] DraritixSQL.MaterializeResultSetContext context)
        {
        }

        /// <summary>
        /// Callback for the context named Ods. A subclass handles it in the same presence-only way
        /// as the other hints.
        /// </summary>
        public virtual void EnterOds([NotNull] DraritixSQL.OdsContext context)
        {
        }

        public virtual void ExitOds([NotNull] DraritixSQL.OdsContext context)
        {
        }

        /// <summary>
        /// The name's text is available through the context once this is called, since the parser
        /// has already built the whole subtree before the walk begins. A subclass can therefore
        /// read it directly here rather than waiting for the child token callbacks.
        /// </summary>
        public virtual void EnterResultSetName([NotNull] DraritixSQL.ResultSetNameContext context)
        {
        }

        public virtual void ExitResultSetName([NotNull] DraritixSQL.ResultSetNameContext context)
        {
        }

        /// <summary>
        /// Presence-only flag; a result set without this node simply never triggers it, so the
        /// default behaviour for the result set must be chosen elsewhere.
        /// </summary>
        public virtual void EnterResultSetOmitWhenEmpty([NotNull] DraritixSQL.ResultSetOmitWhenEmptyContext context)
        {
        }

        public virtual void ExitResultSetOmitWhenEmpty([NotNull] DraritixSQL.ResultSetOmitWhenEmptyContext context)
        {
        }

        /// <summary>
        /// If several serialization options can be listed, each produces its own callback in source
        /// order. A subclass that keeps only the last one it sees lets a later option silently
        /// override an earlier one.
        /// </summary>
        public virtual void EnterResultSetSerialization([NotNull] DraritixSQL.ResultSetSerializationContext context)
        {
        }

        public virtual void ExitResultSetSerialization([NotNull] DraritixSQL.ResultSetSerializationContext context)
        {
        }

        /// <summary>
        /// JoinSet and NoJoinSet look like a mutually exclusive choice, so at most one of the two
        /// is expected per hint list. A subclass that stores both as separate booleans should check
        /// at exit that they are not both true.
        /// </summary>
        public virtual void EnterJoinSet([NotNull] DraritixSQL.JoinSetContext context)
        {
        }

        public virtual void ExitJoinSet([NotNull] DraritixSQL.JoinSetContext context)
        {
        }

        /// <summary>
        /// See EnterJoinSet; the same presence-only handling applies to this alternative.
        /// </summary>
        public virtual void EnterNoJoinSet([NotNull] DraritixSQL.NoJoinSetContext context)
        {
        }

        public virtual void ExitNoJoinSet([NotNull] DraritixSQL.NoJoinSetContext context)
        {
        }

        /// <summary>
        /// Any number inside this hint arrives as a child token or subrule after this call. A
        /// subclass parsing the number should do so at Exit, or read it from the context's children
        /// here.
        /// </summary>
        public virtual void EnterJoinParallelization([NotNull] DraritixSQL.JoinParallelizationContext context)
        {
        }

        public virtual void ExitJoinParallelization([NotNull] DraritixSQL.JoinParallelizationContext context)
        {
        }

        /// <summary>
        /// Presence-only hint; record it on the enclosing statement's state so that it is not
        /// applied to sibling statements.
        /// </summary>
        public virtual void EnterLowCost([NotNull] DraritixSQL.LowCostContext context)
        {
        }

        public virtual void ExitLowCost([NotNull] DraritixSQL.LowCostContext context)
        {
        }

        /// <summary>
        /// Fires only when the keyword is present. A subclass defaulting to "not distinct" at
        /// EnterSelect and setting the flag here gets the right value for both forms.
        /// </summary>
        public virtual void EnterDistinct([NotNull] DraritixSQL.DistinctContext context)
        {
        }

        public virtual void ExitDistinct([NotNull] DraritixSQL.DistinctContext context)
        {
        }

        /// <summary>
        /// context.GetText() joins the texts of the tokens in the subtree. Provided whitespace is
        /// not part of the tree, input such as top 10 yields the keyword and the number run
        /// together, so a subclass should read the number from its own child node rather than slice
        /// that string.
        /// </summary>
        public virtual void EnterTopClause([NotNull] DraritixSQL.TopClauseContext context)
        {
        }

        public virtual void ExitTopClause([NotNull] DraritixSQL.TopClauseContext context)
        {
        }

        /// <summary>
        /// The same caution as for the top clause applies. If both top and limit can be written in
        /// one select, the subclass decides which one takes effect, because both callbacks will
        /// fire in text order.
        /// </summary>
        public virtual void EnterLimitClause([NotNull] DraritixSQL.LimitClauseContext context)
        {
        }

        public virtual void ExitLimitClause([NotNull] DraritixSQL.LimitClauseContext context)
        {
        }

        /// <summary>
        /// The output-format subclauses below are children of this node. Exactly which one was
        /// chosen is known once the walker reaches one of them, or by inspecting the context's
        /// children here.
        /// </summary>
        public virtual void EnterForClause([NotNull] DraritixSQL.ForClauseContext context)
        {
        }

        public virtual void ExitForClause([NotNull] DraritixSQL.ForClauseContext context)
        {
        }

        /// <summary>
        /// Fires only for the CSV form. A subclass switching output format on these callbacks
        /// should reset the format at EnterForClause so that a previous statement's choice does not
        /// carry over.
        /// </summary>
        public virtual void EnterForCsvClause([NotNull] DraritixSQL.ForCsvClauseContext context)
        {
        }

        public virtual void ExitForCsvClause([NotNull] DraritixSQL.ForCsvClauseContext context)
        {
        }

        /// <summary>
        /// Fires only for the Excel form; handle it the same way as the CSV form.
        /// </summary>
        public virtual void EnterForExcelClause([NotNull] DraritixSQL.ForExcelClauseContext context)
        {
        }

        public virtual void ExitForExcelClause([NotNull] DraritixSQL.ForExcelClauseContext context)
        {
        }

        /// <summary>
        /// Fires only for the JSON form; handle it the same way as the CSV form.
        /// </summary>
        public virtual void EnterForJsonClause([NotNull] DraritixSQL.ForJsonClauseContext context)
        {
        }

        public virtual void ExitForJsonClause([NotNull] DraritixSQL.ForJsonClauseContext context)
        {
        }

        /// <summary>
        /// The shared directives below arrive as their own node nested inside this pair, so options
        /// gathered there are already complete when ExitForXmlClause runs.
        /// </summary>
        public virtual void EnterForXmlClause([NotNull] DraritixSQL.ForXmlClauseContext context)
        {
        }

        public virtual void ExitForXmlClause([NotNull] DraritixSQL.ForXmlClauseContext context)
        {
        }

        /// <summary>
        /// Directive nodes can sit under more than one output clause. An override should check the
        /// enclosing clause, for example with a clause kind the subclass stored earlier, before
        /// applying them.
        /// </summary>
        public virtual void EnterForXmlClauseCommonDirectives(
            [NotNull] DraritixSQL.ForXmlClauseCommonDirectivesContext context)
        {
        }

        public virtual void ExitForXmlClauseCommonDirectives(
            [NotNull] DraritixSQL.ForXmlClauseCommonDirectivesContext context)
        {
        }

        /// <summary>
        /// An embedded select opens a new select scope inside an expression or source. Pushing a
        /// scope here, and popping it in ExitEmbeddedSelect, keeps column references inside it from
        /// being attributed to the outer select.
        /// </summary>
        public virtual void EnterEmbeddedSelect([NotNull] DraritixSQL.EmbeddedSelectContext context)
        {
        }

        /// <summary>
        /// Pops the scope opened in EnterEmbeddedSelect. The inner select's Exit callbacks have all
        /// run by now, so its collected result can be handed to the enclosing expression.
        /// </summary>
        public virtual void ExitEmbeddedSelect([NotNull] DraritixSQL.EmbeddedSelectContext context)
        {
        }

        /// <summary>
        /// Function arguments are children of this node and are visited after this call, in order.
        /// A subclass that binds arguments by position can number them as they exit.
        /// </summary>
        public virtual void EnterPipelinedTableFunctionSpec(
            [NotNull] DraritixSQL.PipelinedTableFunctionSpecContext context)
        {
        }

        public virtual void ExitPipelinedTableFunctionSpec(
            [NotNull] DraritixSQL.PipelinedTableFunctionSpecContext context)
        {
        }

        /// <summary>
        /// The table name's identifier nodes fire inside this pair. A subclass that needs the full
        /// dotted name should collect the parts during the walk and assemble them on exit.
        /// </summary>
        public virtual void EnterTableSpec([NotNull] DraritixSQL.TableSpecContext context)
        {
        }

        public virtual void ExitTableSpec([NotNull] DraritixSQL.TableSpecContext context)
        {
        }

        /// <summary>
        /// If a rotator directive is attached, its callbacks run inside this pair, after the table
        /// part. A subclass can therefore apply the directive to the table it already recorded.
        /// </summary>
        public virtual void EnterTableSpecWithRotator([NotNull] DraritixSQL.TableSpecWithRotatorContext context)
        {
        }

        public virtual void ExitTableSpecWithRotator([NotNull] DraritixSQL.TableSpecWithRotatorContext context)
        {
        }

        /// <summary>
        /// The node covers either a table or a function form. Which one was parsed shows up as
        /// which child callbacks fire next, so the kind should be decided at Exit.
        /// </summary>
        public virtual void EnterTableOrFunctionSpecWithRotator(
            [NotNull] DraritixSQL.TableOrFunctionSpecWithRotatorContext context)
        {
        }

        public virtual void ExitTableOrFunctionSpecWithRotator(
            [NotNull] DraritixSQL.TableOrFunctionSpecWithRotatorContext context)
        {
        }

        /// <summary>
        /// Brackets one table function call. As with other function nodes, the argument subtrees
        /// finish before ExitTableFunctionSpec, which is where all arguments are known.
        /// </summary>
        public virtual void EnterTableFunctionSpec([NotNull] DraritixSQL.TableFunctionSpecContext context)
        {
        }

        public virtual void ExitTableFunctionSpec([NotNull] DraritixSQL.TableFunctionSpecContext context)
        {
        }

        /// <summary>
        /// Numbered and named items may be mixed in the text, depending on the grammar. A subclass
        /// should count positions over all the item callbacks in source order rather than assume
        /// one style throughout.
        /// </summary>
        public virtual void EnterNumberedOrNamedExpressionList(
            [NotNull] DraritixSQL.NumberedOrNamedExpressionListContext context)
        {
        }

        public virtual void ExitNumberedOrNamedExpressionList(
            [NotNull] DraritixSQL.NumberedOrNamedExpressionListContext context)
        {
        }

        /// <summary>
        /// Entered before its first item and exited after its last. For a list of three
        /// expressions, three item subtrees complete between the two calls, so the Exit override
        /// can pop exactly three results from a stack that the items pushed.
        /// </summary>
        public virtual void EnterExpressionList([NotNull] DraritixSQL.ExpressionListContext context)
        {
        }

        /// <summary>
        /// An empty list, if the grammar allows one, reaches here with nothing pushed. Popping a
        /// fixed count on exit would then take entries that belong to an enclosing node, so the
        /// count should come from the context's children.
        /// </summary>
        public virtual void ExitExpressionList([NotNull] DraritixSQL.ExpressionListContext context)
        {
        }

        public virtual void EnterNamedExpressionList([NotNull] DraritixSQL.NamedExpressionListContext context)
        {
        }

        public virtual void ExitNamedExpressionList([NotNull] DraritixSQL.NamedExpressionListContext context)
        {
        }

        /// <summary>
        /// The name and the value expression are both children. Storing the name when its
        /// identifier node fires, and pairing it with the value at ExitNamedExpression, keeps each
        /// name with its own value.
        /// </summary>
        public virtual void EnterNamedExpression([NotNull] DraritixSQL.NamedExpressionContext context)
        {
        }

        public virtual void ExitNamedExpression([NotNull] DraritixSQL.NamedExpressionContext context)
        {
        }

        /// <summary>
        /// Either a distributed alias or a rotator directive follows, as its own child node. The
        /// specific callbacks fire inside this pair, so the choice is known by
        /// ExitDistributedAliasOrRotatorDirective.
        /// </summary>
        public virtual void EnterDistributedAliasOrRotatorDirective(
            [NotNull] DraritixSQL.DistributedAliasOrRotatorDirectiveContext context)
        {
        }

        public virtual void ExitDistributedAliasOrRotatorDirective(
            [NotNull] DraritixSQL.DistributedAliasOrRotatorDirectiveContext context)
        {
        }

        /// <summary>
        /// Brackets the rotator directive; its parts fire in text order between this pair.
        /// </summary>
        public virtual void EnterRotatorDirective([NotNull] DraritixSQL.RotatorDirectiveContext context)
        {
        }

        public virtual void ExitRotatorDirective([NotNull] DraritixSQL.RotatorDirectiveContext context)
        {
        }

        /// <summary>
        /// Brackets the alias directive; the alias identifier arrives through child callbacks.
        /// </summary>
        public virtual void EnterDistributedAliasDirective(
            [NotNull] DraritixSQL.DistributedAliasDirectiveContext context)
        {
        }

        public virtual void ExitDistributedAliasDirective([NotNull] DraritixSQL.DistributedAliasDirectiveContext context)
        {
        }

        /// <summary>
        /// Alias nodes appear under several parents. An override should attach the alias to
        /// whatever object the subclass currently has open, typically the top of its stack.
        /// </summary>
        public virtual void EnterDataContainerAlias([NotNull] DraritixSQL.DataContainerAliasContext context)
        {
        }

        public virtual void ExitDataContainerAlias([NotNull] DraritixSQL.DataContainerAliasContext context)
        {
        }

        /// <summary>
        /// Either a passing source or a path expression is parsed here. Child callbacks reveal
        /// which one, so handling is best deferred to the Exit.
        /// </summary>
        public virtual void EnterPassingSourceOrPathExpression(
            [NotNull] DraritixSQL.PassingSourceOrPathExpressionContext context)
        {
        }

        public virtual void ExitPassingSourceOrPathExpression(
            [NotNull] DraritixSQL.PassingSourceOrPathExpressionContext context)
        {
        }

        /// <summary>
        /// Brackets one XML table source. Its passing or literal input, path and column specs
        /// arrive as child nodes in text order before ExitXmlTableSpec.
        /// </summary>
        public virtual void EnterXmlTableSpec([NotNull] DraritixSQL.XmlTableSpecContext context)
        {
        }

        public virtual void ExitXmlTableSpec([NotNull] DraritixSQL.XmlTableSpecContext context)
        {
        }

        /// <summary>
        /// The passed expression's subtree runs inside this pair; its result, if a subclass
        /// computes one, is ready at ExitXmlTablePassing.
        /// </summary>
        public virtual void EnterXmlTablePassing([NotNull] DraritixSQL.XmlTablePassingContext context)
        {
        }

        public virtual void ExitXmlTablePassing([NotNull] DraritixSQL.XmlTablePassingContext context)
        {
        }

        /// <summary>
        /// Alternative to the passing form. A subclass storing the input source should expect
        /// exactly one of the two callbacks per spec.
        /// </summary>
        public virtual void EnterXmlTableLiteral([NotNull] DraritixSQL.XmlTableLiteralContext context)
        {
        }

        public virtual void ExitXmlTableLiteral([NotNull] DraritixSQL.XmlTableLiteralContext context)
        {
        }

        /// <summary>
        /// Column specs follow as children. Resetting a column list here and appending in
        /// ExitXmlTableColumnSpec gives the columns in declaration order.
        /// </summary>
        public virtual void EnterXmlTableColumns([NotNull] DraritixSQL.XmlTableColumnsContext context)
        {
        }

        public virtual void ExitXmlTableColumns([NotNull] DraritixSQL.XmlTableColumnsContext context)
        {
        }

        /// <summary>
        /// Each column's name, type and path are children of this node. Appending to the list at
        /// Exit, rather than here, means all three have already been seen.
        /// </summary>
        public virtual void EnterXmlTableColumnSpec([NotNull] DraritixSQL.XmlTableColumnSpecContext context)
        {
        }

        public virtual void ExitXmlTableColumnSpec([NotNull] DraritixSQL.XmlTableColumnSpecContext context)
        {
        }

        /// <summary>
        /// Structured like the XML table spec, with JSON-named child nodes; the same ordering and
        /// column-list handling applies.
        /// </summary>
        public virtual void EnterJsonTableSpec([NotNull] DraritixSQL.JsonTableSpecContext context)
        {
        }

        public virtual void ExitJsonTableSpec([NotNull] DraritixSQL.JsonTableSpecContext context)
        {
        }

        /// <summary>
        /// A sibling form of the JSON table spec. A subclass that supports both can share its
        /// column handling, because the column nodes keep the same names.
        /// </summary>
        public virtual void EnterNdjsonTableSpec([NotNull] DraritixSQL.NdjsonTableSpecContext context)
        {
        }

        public virtual void ExitNdjsonTableSpec([NotNull] DraritixSQL.NdjsonTableSpecContext context)
        {
        }

        /// <summary>
        /// The passed expression's subtree completes before ExitJsonTablePassing.
        /// </summary>
        public virtual void EnterJsonTablePassing([NotNull] DraritixSQL.JsonTablePassingContext context)
        {
        }

        public virtual void ExitJsonTablePassing([NotNull] DraritixSQL.JsonTablePassingContext context)
        {
        }

        /// <summary>
        /// Alternative to the passing form; expect one of the two per spec.
        /// </summary>
        public virtual void EnterJsonTableLiteral([NotNull] DraritixSQL.JsonTableLiteralContext context)
        {
        }

        public virtual void ExitJsonTableLiteral([NotNull] DraritixSQL.JsonTableLiteralContext context)
        {
        }

        /// <summary>
        /// Reset the column list here, as for the XML form.
        /// </summary>
        public virtual void EnterJsonTableColumns([NotNull] DraritixSQL.JsonTableColumnsContext context)
        {
        }

        public virtual void ExitJsonTableColumns([NotNull] DraritixSQL.JsonTableColumnsContext context)
        {
        }

        /// <summary>
        /// Append the finished column at Exit, as for the XML form.
        /// </summary>
        public virtual void EnterJsonTableColumnSpec([NotNull] DraritixSQL.JsonTableColumnSpecContext context)
        {
        }

        public virtual void ExitJsonTableColumnSpec([NotNull] DraritixSQL.JsonTableColumnSpecContext context)
        {
        }

        /// <summary>
        /// Brackets one CSV table source. Its options, input and columns all fire inside this pair.
        /// </summary>
        public virtual void EnterCsvTableSpec([NotNull] DraritixSQL.CsvTableSpecContext context)
        {
        }

        public virtual void ExitCsvTableSpec([NotNull] DraritixSQL.CsvTableSpecContext context)
        {
        }

        /// <summary>
        /// Options are visited in text order. If the same option is written twice, both callbacks
        /// fire, and whether the first or the last value wins is up to the subclass.
        /// </summary>
        public virtual void EnterCsvTableOptions([NotNull] DraritixSQL.CsvTableOptionsContext context)
        {
        }

        public virtual void ExitCsvTableOptions([NotNull] DraritixSQL.CsvTableOptionsContext context)
        {
        }

        /// <summary>
        /// Literal input, an alternative to the passing form.
        /// </summary>
        public virtual void EnterCsvTableLiteral([NotNull] DraritixSQL.CsvTableLiteralContext context)
        {
        }

        public virtual void ExitCsvTableLiteral([NotNull] DraritixSQL.CsvTableLiteralContext context)
        {
        }

        /// <summary>
        /// Passing input, an alternative to the literal form.
        /// </summary>
        public virtual void EnterCsvTablePassing([NotNull] DraritixSQL.CsvTablePassingContext context)
        {
        }

        public virtual void ExitCsvTablePassing([NotNull] DraritixSQL.CsvTablePassingContext context)
        {
        }

        /// <summary>
        /// Reset the column list here.
        /// </summary>
        public virtual void EnterCsvTableColumns([NotNull] DraritixSQL.CsvTableColumnsContext context)
        {
        }

        public virtual void ExitCsvTableColumns([NotNull] DraritixSQL.CsvTableColumnsContext context)
        {
        }

        /// <summary>
        /// Append the finished column at Exit.
        /// </summary>
        public virtual void EnterCsvTableColumnSpec([NotNull] DraritixSQL.CsvTableColumnSpecContext context)
        {
        }

        public virtual void ExitCsvTableColumnSpec([NotNull] DraritixSQL.CsvTableColumnSpecContext context)
        {
        }

        /// <summary>
        /// Brackets one Excel table source. The data-rectangle, options, input and column nodes
        /// fire inside this pair.
        /// </summary>
        public virtual void EnterExcelTableSpec([NotNull] DraritixSQL.ExcelTableSpecContext context)
        {
        }

        public virtual void ExitExcelTableSpec([NotNull] DraritixSQL.ExcelTableSpecContext context)
        {
        }

        /// <summary>
        /// Any bounds in the rectangle arrive as child tokens or subrules. Parse them at Exit, once
        /// they have all been seen.
        /// </summary>
        public virtual void EnterExcelDataRectangle([NotNull] DraritixSQL.ExcelDataRectangleContext context)
        {
        }

        public virtual void ExitExcelDataRectangle([NotNull] DraritixSQL.ExcelDataRectangleContext context)
        {
        }

        /// <summary>
        /// The passed expression's subtree completes before this node's Exit.
        /// </summary>
        public virtual void EnterExcelTablePassing([NotNull] DraritixSQL.ExcelTablePassingContext context)
        {
        }

        public virtual void ExitExcelTablePassing([NotNull] DraritixSQL.ExcelTablePassingContext context)
        {
        }

        /// <summary>
        /// Options are visited in text order; a repeated option fires twice.
        /// </summary>
        public virtual void EnterExcelTableOptions([NotNull] DraritixSQL.ExcelTableOptionsContext context)
        {
        }

        public virtual void ExitExcelTableOptions([NotNull] DraritixSQL.ExcelTableOptionsContext context)
        {
        }

        /// <summary>
        /// Reset the column list here.
        /// </summary>
        public virtual void EnterExcelTableColumns([NotNull] DraritixSQL.ExcelTableColumnsContext context)
        {
        }

        public virtual void ExitExcelTableColumns([NotNull] DraritixSQL.ExcelTableColumnsContext context)
        {
        }

        /// <summary>
        /// Append the finished column at Exit.
        /// </summary>
        public virtual void EnterExcelTableColumnSpec([NotNull] DraritixSQL.ExcelTableColumnSpecContext context)
        {
        }

        public virtual void ExitExcelTableColumnSpec([NotNull] DraritixSQL.ExcelTableColumnSpecContext context)
        {
        }

        /// <summary>
        /// Brackets one HTML table source, with the same column and input pattern as the other
        /// file-format sources.
        /// </summary>
        public virtual void EnterHtmlTableSpec([NotNull] DraritixSQL.HtmlTableSpecContext context)
        {
        }

        public virtual void ExitHtmlTableSpec([NotNull] DraritixSQL.HtmlTableSpecContext context)
        {
        }

        /// <summary>
        /// Literal input, an alternative to the passing form.
        /// </summary>
        public virtual void EnterHtmlTableLiteral([NotNull] DraritixSQL.HtmlTableLiteralContext context)
        {
        }

        public virtual void ExitHtmlTableLiteral([NotNull] DraritixSQL.HtmlTableLiteralContext context)
        {
        }

        /// <summary>
        /// Passing input, an alternative to the literal form.
        /// </summary>
        public virtual void EnterHtmlTablePassing([NotNull] DraritixSQL.HtmlTablePassingContext context)
        {
        }

        public virtual void ExitHtmlTablePassing([NotNull] DraritixSQL.HtmlTablePassingContext context)
        {
        }

        /// <summary>
        /// The expression child fires in its place in the text; its result is available at
        /// ExitHtmlTableExpression.
        /// </summary>
        public virtual void EnterHtmlTableExpression([NotNull] DraritixSQL.HtmlTableExpressionContext context)
        {
        }

        public virtual void ExitHtmlTableExpression([NotNull] DraritixSQL.HtmlTableExpressionContext context)
        {
        }

        /// <summary>
        /// Reset the column list here.
        /// </summary>
        public virtual void EnterHtmlTableColumns([NotNull] DraritixSQL.HtmlTableColumnsContext context)
        {
        }

        public virtual void ExitHtmlTableColumns([NotNull] DraritixSQL.HtmlTableColumnsContext context)
        {
        }

        /// <summary>
        /// Append the finished column at Exit.
        /// </summary>
        public virtual void EnterHtmlTableColumnSpec([NotNull] DraritixSQL.HtmlTableColumnSpecContext context)
        {
        }

        public virtual void ExitHtmlTableColumnSpec([NotNull] DraritixSQL.HtmlTableColumnSpecContext context)
        {
        }

        /// <summary>
        /// Brackets the split source. Its argument subtrees complete before ExitStringSplitSpec.
        /// </summary>
        public virtual void EnterStringSplitSpec([NotNull] DraritixSQL.StringSplitSpecContext context)
        {
        }

        public virtual void ExitStringSplitSpec([NotNull] DraritixSQL.StringSplitSpecContext context)
        {
        }

        /// <summary>
        /// Brackets the n-gram source; the arguments arrive as children in text order.
        /// </summary>
        public virtual void EnterNgramTableSpec([NotNull] DraritixSQL.NgramTableSpecContext context)
        {
        }

        public virtual void ExitNgramTableSpec([NotNull] DraritixSQL.NgramTableSpecContext context)
        {
        }

        /// <summary>
        /// The start, sitemap, exclude and option nodes below fire inside this pair. Any of them
        /// that are not written produce no callback, so defaults must be set here.
        /// </summary>
        public virtual void EnterInternetTableSpec([NotNull] DraritixSQL.InternetTableSpecContext context)
        {
        }

        public virtual void ExitInternetTableSpec([NotNull] DraritixSQL.InternetTableSpecContext context)
        {
        }

        /// <summary>
        /// Presence-only, like the other optional parts of the internet table spec.
        /// </summary>
        public virtual void EnterStartAtExpression([NotNull] DraritixSQL.StartAtExpressionContext context)
        {
        }

        public virtual void ExitStartAtExpression([NotNull] DraritixSQL.StartAtExpressionContext context)
        {
        }

        /// <summary>
        /// Presence-only; the expression inside completes before the Exit.
        /// </summary>
        public virtual void EnterSitemapExpression([NotNull] DraritixSQL.SitemapExpressionContext context)
        {
        }

        public virtual void ExitSitemapExpression([NotNull] DraritixSQL.SitemapExpressionContext context)
        {
        }

        /// <summary>
        /// If several exclude expressions can be written, each produces its own pair, so a subclass
        /// should collect them into a list rather than keep a single field.
        /// </summary>
        public virtual void EnterExcludeExpression([NotNull] DraritixSQL.ExcludeExpressionContext context)
        {
        }

        public virtual void ExitExcludeExpression([NotNull] DraritixSQL.ExcludeExpressionContext context)
        {
        }

        /// <summary>
        /// Options are visited in text order; a repeated option fires twice.
        /// </summary>
        public virtual void EnterInternetTableOptions([NotNull] DraritixSQL.InternetTableOptionsContext context)
        {
        }

        public virtual void ExitInternetTableOptions([NotNull] DraritixSQL.InternetTableOptionsContext context)
        {
        }

        /// <summary>
        /// If this node wraps a plain SqlDataType node, both pairs fire for one type, with the
        /// inner pair nested inside this one. A subclass should record the type at only one of the
        /// two levels, or it will record it twice.
        /// </summary>
        public virtual void EnterSqlDataTypeExtended([NotNull] DraritixSQL.SqlDataTypeExtendedContext context)
        {
        }

        public virtual void ExitSqlDataTypeExtended([NotNull] DraritixSQL.SqlDataTypeExtendedContext context)
        {
        }

        /// <summary>
        /// Any length or precision numbers arrive as child tokens. Parse them in invariant culture
        /// at Exit, once they have all been seen.
        /// </summary>
        public virtual void EnterSqlDataType([NotNull] DraritixSQL.SqlDataTypeContext context)
        {
        }

        public virtual void ExitSqlDataType([NotNull] DraritixSQL.SqlDataTypeContext context)
        {
        }

        /// <summary>
        /// The grouping expressions follow as children. Collecting them between this pair, and
        /// checking the select list against them in ExitSelect, keeps the two clauses independent
        /// of their order in the text.
        /// </summary>
        public virtual void EnterGroupBy([NotNull] DraritixSQL.GroupByContext context)
        {
        }

        public virtual void ExitGroupBy([NotNull] DraritixSQL.GroupByContext context)
        {
        }

        /// <summary>
        /// The having condition's expression subtree runs inside this pair. A flag set here lets
        /// aggregate callbacks below know they are inside the having clause rather than the select
        /// list.
        /// </summary>
        public virtual void EnterHavingClause([NotNull] DraritixSQL.HavingClauseContext context)
        {
        }

        public virtual void ExitHavingClause([NotNull] DraritixSQL.HavingClauseContext context)
        {
        }

        /// <summary>
        /// Sorted columns arrive in text order, which is also their sort priority; the first entry
        /// added is the primary key.
        /// </summary>
        public virtual void EnterOrderBy([NotNull] DraritixSQL.OrderByContext context)
        {
        }

        public virtual void ExitOrderBy([NotNull] DraritixSQL.OrderByContext context)
        {
        }

        /// <summary>
        /// The pivot clause's aggregate and column children fire inside this pair; a flag set here
        /// scopes them to the pivot.
        /// </summary>
        public virtual void EnterPivotClause([NotNull] DraritixSQL.PivotClauseContext context)
        {
        }

        public virtual void ExitPivotClause([NotNull] DraritixSQL.PivotClauseContext context)
        {
        }

        /// <summary>
        /// Wraps Asc or Desc. Both this pair and the inner keyword pair fire for one direction, so
        /// handle the direction at one level only.
        /// </summary>
        public virtual void EnterSortDirection([NotNull] DraritixSQL.SortDirectionContext context)
        {
        }

        public virtual void ExitSortDirection([NotNull] DraritixSQL.SortDirectionContext context)
        {
        }

        /// <summary>
        /// Items arrive in text order. Reset the list here so that a second list in the same
        /// statement does not append to the first.
        /// </summary>
        public virtual void EnterColumnList([NotNull] DraritixSQL.ColumnListContext context)
        {
        }

        public virtual void ExitColumnList([NotNull] DraritixSQL.ColumnListContext context)
        {
        }

        /// <summary>
        /// Sort items arrive in priority order; see EnterOrderBy.
        /// </summary>
        public virtual void EnterSortedColumnList([NotNull] DraritixSQL.SortedColumnListContext context)
        {
        }

        public virtual void ExitSortedColumnList([NotNull] DraritixSQL.SortedColumnListContext context)
        {
        }

        /// <summary>
        /// A sort column without a direction node produces no direction callback. The subclass's
        /// default direction applies unless EnterAsc or EnterDesc sets one for this item.
        /// </summary>
        public virtual void EnterSortedColumn([NotNull] DraritixSQL.SortedColumnContext context)
        {
        }

        public virtual void ExitSortedColumn([NotNull] DraritixSQL.SortedColumnContext context)
        {
        }

        /// <summary>
        /// Both a column's expression and its optional alias are children; pair them at ExitColumn,
        /// when both have been seen.
        /// </summary>
        public virtual void EnterColumn([NotNull] DraritixSQL.ColumnContext context)
        {
        }

        public virtual void ExitColumn([NotNull] DraritixSQL.ColumnContext context)
        {
        }

        /// <summary>
        /// As with ColumnList, reset any list state here.
        /// </summary>
        public virtual void EnterColumnNoAliasList([NotNull] DraritixSQL.ColumnNoAliasListContext context)
        {
        }

        public virtual void ExitColumnNoAliasList([NotNull] DraritixSQL.ColumnNoAliasListContext context)
        {
        }

        /// <summary>
        /// Brackets a single column reference that carries no alias.
        /// </summary>
        public virtual void EnterColumnNoAlias([NotNull] DraritixSQL.ColumnNoAliasContext context)
        {
        }

        public virtual void ExitColumnNoAlias([NotNull] DraritixSQL.ColumnNoAliasContext context)
        {
        }

        /// <summary>
        /// The condition's expression subtree fires inside this pair. A flag set here and cleared
        /// on exit lets expression callbacks know they are inside the filter.
        /// </summary>
        public virtual void EnterWhereClause([NotNull] DraritixSQL.WhereClauseContext context)
        {
        }

        public virtual void ExitWhereClause([NotNull] DraritixSQL.WhereClauseContext context)
        {
        }

        /// <summary>
        /// Joins arrive in text order, which is the order they chain onto the first source.
        /// </summary>
        public virtual void EnterJoinStatements([NotNull] DraritixSQL.JoinStatementsContext context)
        {
        }

        public virtual void ExitJoinStatements([NotNull] DraritixSQL.JoinStatementsContext context)
        {
        }

        /// <summary>
        /// One join; its category, source and condition children fire inside this pair, in text
        /// order.
        /// </summary>
        public virtual void EnterJoinStatement([NotNull] DraritixSQL.JoinStatementContext context)
        {
        }

        public virtual void ExitJoinStatement([NotNull] DraritixSQL.JoinStatementContext context)
        {
        }

        /// <summary>
        /// Wraps the join-kind keywords. Store the kind on the current join entry rather than in a
        /// single field, so that consecutive joins do not overwrite each other.
        /// </summary>
        public virtual void EnterJoinCategory([NotNull] DraritixSQL.JoinCategoryContext context)
        {
        }

        public virtual void ExitJoinCategory([NotNull] DraritixSQL.JoinCategoryContext context)
        {
        }

        /// <summary>
        /// Nested inside the category pair; the same caution about handling at one level applies.
        /// </summary>
        public virtual void EnterJoinSubCategory([NotNull] DraritixSQL.JoinSubCategoryContext context)
        {
        }

        public virtual void ExitJoinSubCategory([NotNull] DraritixSQL.JoinSubCategoryContext context)
        {
        }

        /// <summary>
        /// Keyword nodes such as this one and the Inner to Cross nodes below are rule nodes in
        /// their own right. Where one sits under a larger rule, its pair fires nested inside that
        /// rule's pair, so a subclass should act at one level only to avoid counting a join twice.
        /// </summary>
        public virtual void EnterJoin([NotNull] DraritixSQL.JoinContext context)
        {
        }

        public virtual void ExitJoin([NotNull] DraritixSQL.JoinContext context)
        {
        }

        /// <summary>
        /// Presence-only keyword node.
        /// </summary>
        public virtual void EnterInner([NotNull] DraritixSQL.InnerContext context)
        {
        }

        public virtual void ExitInner([NotNull] DraritixSQL.InnerContext context)
        {
        }

        /// <summary>
        /// Presence-only keyword node; it may occur together with Left, Right or Full, in which
        /// case both callbacks fire in text order.
        /// </summary>
        public virtual void EnterOuter([NotNull] DraritixSQL.OuterContext context)
        {
        }

        public virtual void ExitOuter([NotNull] DraritixSQL.OuterContext context)
        {
        }

        /// <summary>
        /// Presence-only keyword node.
        /// </summary>
        public virtual void EnterLeft([NotNull] DraritixSQL.LeftContext context)
        {
        }

        public virtual void ExitLeft([NotNull] DraritixSQL.LeftContext context)
        {
        }

        /// <summary>
        /// Presence-only keyword node.
        /// </summary>
        public virtual void EnterRight([NotNull] DraritixSQL.RightContext context)
        {
        }

        public virtual void ExitRight([NotNull] DraritixSQL.RightContext context)
        {
        }

        /// <summary>
        /// Presence-only keyword node.
        /// </summary>
        public virtual void EnterFull([NotNull] DraritixSQL.FullContext context)
        {
        }

        public virtual void ExitFull([NotNull] DraritixSQL.FullContext context)
        {
        }

        /// <summary>
        /// Presence-only keyword node.
        /// </summary>
        public virtual void EnterCross([NotNull] DraritixSQL.CrossContext context)
        {
        }

        public virtual void ExitCross([NotNull] DraritixSQL.CrossContext context)
        {
        }

        /// <summary>
        /// Keyword nodes for aggregate names, from here through Listagg. If one sits inside the
        /// matching aggregate-function node, both pairs fire for one call, with this one nested
        /// inside. A subclass should count aggregates at one level only.
        /// </summary>
        public virtual void EnterSum([NotNull] DraritixSQL.SumContext context)
        {
        }

        public virtual void ExitSum([NotNull] DraritixSQL.SumContext context)
        {
        }

        /// <summary>
        /// See EnterSum.
        /// </summary>
        public virtual void EnterProduct([NotNull] DraritixSQL.ProductContext context)
        {
        }

        public virtual void ExitProduct([NotNull] DraritixSQL.ProductContext context)
        {
        }

        /// <summary>
        /// See EnterSum.
        /// </summary>
        public virtual void EnterMin([NotNull] DraritixSQL.MinContext context)
        {
        }

        public virtual void ExitMin([NotNull] DraritixSQL.MinContext context)
        {
        }

        /// <summary>
        /// See EnterSum.
        /// </summary>
        public virtual void EnterMax([NotNull] DraritixSQL.MaxContext context)
        {
        }

        public virtual void ExitMax([NotNull] DraritixSQL.MaxContext context)
        {
        }

        /// <summary>
        /// See EnterSum.
        /// </summary>
        public virtual void EnterAvg([NotNull] DraritixSQL.AvgContext context)
        {
        }

        public virtual void ExitAvg([NotNull] DraritixSQL.AvgContext context)
        {
        }

        /// <summary>
        /// See EnterSum.
        /// </summary>
        public virtual void EnterFirst([NotNull] DraritixSQL.FirstContext context)
        {
        }

        public virtual void ExitFirst([NotNull] DraritixSQL.FirstContext context)
        {
        }

        /// <summary>
        /// See EnterSum.
        /// </summary>
        public virtual void EnterLast([NotNull] DraritixSQL.LastContext context)
        {
        }

        public virtual void ExitLast([NotNull] DraritixSQL.LastContext context)
        {
        }

        /// <summary>
        /// See EnterSum.
        /// </summary>
        public virtual void EnterStddev([NotNull] DraritixSQL.StddevContext context)
        {
        }

        public virtual void ExitStddev([NotNull] DraritixSQL.StddevContext context)
        {
        }

        /// <summary>
        /// See EnterSum.
        /// </summary>
        public virtual void EnterCount([NotNull] DraritixSQL.CountContext context)
        {
        }

        public virtual void ExitCount([NotNull] DraritixSQL.CountContext context)
        {
        }

        /// <summary>
        /// See EnterSum.
        /// </summary>
        public virtual void EnterListagg([NotNull] DraritixSQL.ListaggContext context)
        {
        }

        public virtual void ExitListagg([NotNull] DraritixSQL.ListaggContext context)
        {
        }

        /// <summary>
        /// Fires only when the keyword is written. Without it, no direction callback fires at all,
        /// so the default direction must come from elsewhere.
        /// </summary>
        public virtual void EnterAsc([NotNull] DraritixSQL.AscContext context)
        {
        }

        public virtual void ExitAsc([NotNull] DraritixSQL.AscContext context)
        {
        }

        /// <summary>
        /// Fires only when the keyword is written; set the direction on the current sorted-column
        /// entry.
        /// </summary>
        public virtual void EnterDesc([NotNull] DraritixSQL.DescContext context)
        {
        }

        public virtual void ExitDesc([NotNull] DraritixSQL.DescContext context)
        {
        }

        /// <summary>
        /// The condition expressions fire inside this pair and belong to the most recently opened
        /// join.
        /// </summary>
        public virtual void EnterJoinConditions([NotNull] DraritixSQL.JoinConditionsContext context)
        {
        }

        public virtual void ExitJoinConditions([NotNull] DraritixSQL.JoinConditionsContext context)
        {
        }

        /// <summary>
        /// Items arrive in text order, and that order is the output column order a subclass should
        /// keep.
        /// </summary>
        public virtual void EnterSelectList([NotNull] DraritixSQL.SelectListContext context)
        {
        }

        public virtual void ExitSelectList([NotNull] DraritixSQL.SelectListContext context)
        {
        }

        /// <summary>
        /// One entry of the list. Its aliasing or labeling, if written, arrives as a child node
        /// after the expression part.
        /// </summary>
        public virtual void EnterSelectPart([NotNull] DraritixSQL.SelectPartContext context)
        {
        }

        public virtual void ExitSelectPart([NotNull] DraritixSQL.SelectPartContext context)
        {
        }

        /// <summary>
        /// Presence-only: an item without an alias never reaches here, so the subclass needs a
        /// fallback name for unaliased items.
        /// </summary>
        public virtual void EnterAliased([NotNull] DraritixSQL.AliasedContext context)
        {
        }

        public virtual void ExitAliased([NotNull] DraritixSQL.AliasedContext context)
        {
        }

        /// <summary>
        /// Presence-only, like the alias callback.
        /// </summary>
        public virtual void EnterLabeled([NotNull] DraritixSQL.LabeledContext context)
        {
        }

        public virtual void ExitLabeled([NotNull] DraritixSQL.LabeledContext context)
        {
        }

        /// <summary>
        /// Brackets the expression part of a select item; its whole subtree completes before
        /// ExitPart.
        /// </summary>
        public virtual void EnterPart([NotNull] DraritixSQL.PartContext context)
        {
        }

        public virtual void ExitPart([NotNull] DraritixSQL.PartContext context)
        {
        }

        /// <summary>
        /// A general aggregate node. If a specific node such as SumAggregateFunction sits inside
        /// it, both pairs fire, with the specific pair nested inside this one.
        /// </summary>
        public virtual void EnterAggregateFunction([NotNull] DraritixSQL.AggregateFunctionContext context)
        {
        }

        public virtual void ExitAggregateFunction([NotNull] DraritixSQL.AggregateFunctionContext context)
        {
        }

        /// <summary>
        /// Brackets one aggregate call. Its argument expression's subtree, including any nested
        /// functions, completes before the Exit.
        /// </summary>
        public virtual void EnterSumAggregateFunction([NotNull] DraritixSQL.SumAggregateFunctionContext context)
        {
        }

        public virtual void ExitSumAggregateFunction([NotNull] DraritixSQL.SumAggregateFunctionContext context)
        {
        }

        /// <summary>
        /// Same bracketing as the sum aggregate.
        /// </summary>
        public virtual void EnterProductAggregateFunction([NotNull] DraritixSQL.ProductAggregateFunctionContext context)
        {
        }

        public virtual void ExitProductAggregateFunction([NotNull] DraritixSQL.ProductAggregateFunctionContext context)
        {
        }

        /// <summary>
        /// Same bracketing as the sum aggregate.
        /// </summary>
        public virtual void EnterMinAggregateFunction([NotNull] DraritixSQL.MinAggregateFunctionContext context)
        {
        }

        public virtual void ExitMinAggregateFunction([NotNull] DraritixSQL.MinAggregateFunctionContext context)
        {
        }

        /// <summary>
        /// Same bracketing as the sum aggregate.
        /// </summary>
        public virtual void EnterMaxAggregateFunction([NotNull] DraritixSQL.MaxAggregateFunctionContext context)
        {
        }

        public virtual void ExitMaxAggregateFunction([NotNull] DraritixSQL.MaxAggregateFunctionContext context)
        {
        }

        /// <summary>
        /// Same bracketing as the sum aggregate.
        /// </summary>
        public virtual void EnterFirstAggregateFunction([NotNull] DraritixSQL.FirstAggregateFunctionContext context)
        {
        }

        public virtual void ExitFirstAggregateFunction([NotNull] DraritixSQL.FirstAggregateFunctionContext context)
        {
        }

        /// <summary>
        /// Same bracketing as the sum aggregate.
        /// </summary>
        public virtual void EnterLastAggregateFunction([NotNull] DraritixSQL.LastAggregateFunctionContext context)
        {
        }

        public virtual void ExitLastAggregateFunction([NotNull] DraritixSQL.LastAggregateFunctionContext context)
        {
        }

        /// <summary>
        /// Same bracketing as the sum aggregate.
        /// </summary>
        public virtual void EnterAvgAggregateFunction([NotNull] DraritixSQL.AvgAggregateFunctionContext context)
        {
        }

        public virtual void ExitAvgAggregateFunction([NotNull] DraritixSQL.AvgAggregateFunctionContext context)
        {
        }

        /// <summary>
        /// Same bracketing as the sum aggregate.
        /// </summary>
        public virtual void EnterStdDevAggregateFunction([NotNull] DraritixSQL.StdDevAggregateFunctionContext context)
        {
        }

        public virtual void ExitStdDevAggregateFunction([NotNull] DraritixSQL.StdDevAggregateFunctionContext context)
        {
        }

        /// <summary>
        /// Any separator argument arrives as a child after the value expression. A subclass should
        /// read both of them at Exit.
        /// </summary>
        public virtual void EnterListAggAggregateFunction([NotNull] DraritixSQL.ListAggAggregateFunctionContext context)
        {
        }

        public virtual void ExitListAggAggregateFunction([NotNull] DraritixSQL.ListAggAggregateFunctionContext context)
        {
        }

        /// <summary>
        /// Same bracketing as the sum aggregate; a star argument, if written, reaches VisitTerminal
        /// as a token.
        /// </summary>
        public virtual void EnterCountAggregateFunction([NotNull] DraritixSQL.CountAggregateFunctionContext context)
        {
        }

        public virtual void ExitCountAggregateFunction([NotNull] DraritixSQL.CountAggregateFunctionContext context)
        {
        }

        /// <summary>
        /// Same bracketing as the sum aggregate.
        /// </summary>
        public virtual void EnterZipAggregateFunction([NotNull] DraritixSQL.ZipAggregateFunctionContext context)
        {
        }

        public virtual void ExitZipAggregateFunction([NotNull] DraritixSQL.ZipAggregateFunctionContext context)
        {
        }

        /// <summary>
        /// Brackets a star-style column selection. The optional qualifier, prefix and postfix nodes
        /// that follow fire only when they are written.
        /// </summary>
        public virtual void EnterAllColumnsSpec([NotNull] DraritixSQL.AllColumnsSpecContext context)
        {
        }

        public virtual void ExitAllColumnsSpec([NotNull] DraritixSQL.AllColumnsSpecContext context)
        {
        }

        /// <summary>
        /// Presence-only, like the other optional parts of the all-columns spec.
        /// </summary>
        public virtual void EnterAllColumnsSpecId([NotNull] DraritixSQL.AllColumnsSpecIdContext context)
        {
        }

        public virtual void ExitAllColumnsSpecId([NotNull] DraritixSQL.AllColumnsSpecIdContext context)
        {
        }

        /// <summary>
        /// Presence-only; a subclass should apply the prefix to every column that the spec expands
        /// into.
        /// </summary>
        public virtual void EnterAllColumnsSpecColumnNamePrefix(
            [NotNull] DraritixSQL.AllColumnsSpecColumnNamePrefixContext context)
        {
        }

        public virtual void ExitAllColumnsSpecColumnNamePrefix(
            [NotNull] DraritixSQL.AllColumnsSpecColumnNamePrefixContext context)
        {
        }

        /// <summary>
        /// Presence-only; the same handling as the prefix.
        /// </summary>
        public virtual void EnterAllColumnsSpecColumnNamePostfix(
            [NotNull] DraritixSQL.AllColumnsSpecColumnNamePostfixContext context)
        {
        }

        public virtual void ExitAllColumnsSpecColumnNamePostfix(
            [NotNull] DraritixSQL.AllColumnsSpecColumnNamePostfixContext context)
        {
        }

        /// <summary>
        /// Presence-only; the same handling as the column-name prefix.
        /// </summary>
        public virtual void EnterAllColumnsSpecLabelPrefix(
            [NotNull] DraritixSQL.AllColumnsSpecLabelPrefixContext context)
        {
        }

        public virtual void ExitAllColumnsSpecLabelPrefix([NotNull] DraritixSQL.AllColumnsSpecLabelPrefixContext context)
        {
        }

        /// <summary>
        /// Presence-only; the same handling as the column-name postfix.
        /// </summary>
        public virtual void EnterAllColumnsSpecLabelPostfix(
            [NotNull] DraritixSQL.AllColumnsSpecLabelPostfixContext context)
        {
        }

        public virtual void ExitAllColumnsSpecLabelPostfix(
            [NotNull] DraritixSQL.AllColumnsSpecLabelPostfixContext context)
        {
        }

        /// <summary>
        /// Brackets any DDL statement; the specific statement node fires nested inside this pair.
        /// </summary>
        public virtual void EnterDdlStatement([NotNull] DraritixSQL.DdlStatementContext context)
        {
        }

        public virtual void ExitDdlStatement([NotNull] DraritixSQL.DdlStatementContext context)
        {
        }

        /// <summary>
        /// The specific cache operation fires as a nested node. A subclass can record which one it
        /// was by which nested Enter arrives.
        /// </summary>
        public virtual void EnterAlterPersistentCacheStatement(
            [NotNull] DraritixSQL.AlterPersistentCacheStatementContext context)
        {
        }

        public virtual void ExitAlterPersistentCacheStatement(
            [NotNull] DraritixSQL.AlterPersistentCacheStatementContext context)
        {
        }

        /// <summary>
        /// Nested inside the cache-statement pair; any partition or table identifiers arrive as
        /// children.
        /// </summary>
        public virtual void EnterAlterPersistentCachePurgeStatement(
            [NotNull] DraritixSQL.AlterPersistentCachePurgeStatementContext context)
        {
        }

        public virtual void ExitAlterPersistentCachePurgeStatement(
            [NotNull] DraritixSQL.AlterPersistentCachePurgeStatementContext context)
        {
        }

        /// <summary>
        /// Nested inside the cache-statement pair.
        /// </summary>
        public virtual void EnterAlterPersistentCacheDownloadStatement(
            [NotNull] DraritixSQL.AlterPersistentCacheDownloadStatementContext context)
        {
        }

        public virtual void ExitAlterPersistentCacheDownloadStatement(
            [NotNull] DraritixSQL.AlterPersistentCacheDownloadStatementContext context)
        {
        }

        /// <summary>
        /// Nested inside the cache-statement pair.
        /// </summary>
        public virtual void EnterAlterPersistentCacheConfigureWebhooksStatement(
            [NotNull] DraritixSQL.AlterPersistentCacheConfigureWebhooksStatementContext context)
        {
        }

        public virtual void ExitAlterPersistentCacheConfigureWebhooksStatement(
            [NotNull] DraritixSQL.AlterPersistentCacheConfigureWebhooksStatementContext context)
        {
        }

        /// <summary>
        /// Nested inside the cache-statement pair; the table and partition refresh variants below
        /// are separate nodes of their own.
        /// </summary>
        public virtual void EnterAlterPersistentCacheRefreshStatement(
            [NotNull] DraritixSQL.AlterPersistentCacheRefreshStatementContext context)
        {
        }

        public virtual void ExitAlterPersistentCacheRefreshStatement(
            [NotNull] DraritixSQL.AlterPersistentCacheRefreshStatementContext context)
        {
        }

        /// <summary>
        /// Nested inside the cache-statement pair.
        /// </summary>
        public virtual void EnterAlterPersistentCacheLoadStatement(
            [NotNull] DraritixSQL.AlterPersistentCacheLoadStatementContext context)
        {
        }

        public virtual void ExitAlterPersistentCacheLoadStatement(
            [NotNull] DraritixSQL.AlterPersistentCacheLoadStatementContext context)
        {
        }

        /// <summary>
        /// Nested inside the cache-statement pair.
        /// </summary>
        public virtual void EnterAlterPersistentCacheTableRefreshStatement(
            [NotNull] DraritixSQL.AlterPersistentCacheTableRefreshStatementContext context)
        {
        }

        public virtual void ExitAlterPersistentCacheTableRefreshStatement(
            [NotNull] DraritixSQL.AlterPersistentCacheTableRefreshStatementContext context)
        {
        }

        /// <summary>
        /// Partition identifiers fire as children in text order.
        /// </summary>
        public virtual void EnterAlterPersistentCachePartitionRefreshStatement(
            [NotNull] DraritixSQL.AlterPersistentCachePartitionRefreshStatementContext context)
        {
        }

        public virtual void ExitAlterPersistentCachePartitionRefreshStatement(
            [NotNull] DraritixSQL.AlterPersistentCachePartitionRefreshStatementContext context)
        {
        }

        /// <summary>
        /// Nested inside the cache-statement pair.
        /// </summary>
        public virtual void EnterAlterPersistentCacheDropStatement(
            [NotNull] DraritixSQL.AlterPersistentCacheDropStatementContext context)
        {
        }

        public virtual void ExitAlterPersistentCacheDropStatement(
            [NotNull] DraritixSQL.AlterPersistentCacheDropStatementContext context)
        {
        }

        /// <summary>
        /// The specific setting fires as a nested node; see the three callbacks below.
        /// </summary>
        public virtual void EnterAlterPersistentCacheSetStatement(
            [NotNull] DraritixSQL.AlterPersistentCacheSetStatementContext context)
        {
        }

        public virtual void ExitAlterPersistentCacheSetStatement(
            [NotNull] DraritixSQL.AlterPersistentCacheSetStatementContext context)
        {
        }

        /// <summary>
        /// The value arrives as a string-constant child. Unquoting it, if needed, is the subclass's
        /// job, because the token text is passed on as the lexer matched it.
        /// </summary>
        public virtual void EnterAlterPersistentCacheSetBackingConnectionString(
            [NotNull] DraritixSQL.AlterPersistentCacheSetBackingConnectionStringContext context)
        {
        }

        public virtual void ExitAlterPersistentCacheSetBackingConnectionString(
            [NotNull] DraritixSQL.AlterPersistentCacheSetBackingConnectionStringContext context)
        {
        }

        /// <summary>
        /// Options arrive in text order; a repeated option fires twice.
        /// </summary>
        public virtual void EnterAlterPersistentCacheSetDataContainerOptions(
            [NotNull] DraritixSQL.AlterPersistentCacheSetDataContainerOptionsContext context)
        {
        }

        public virtual void ExitAlterPersistentCacheSetDataContainerOptions(
            [NotNull] DraritixSQL.AlterPersistentCacheSetDataContainerOptionsContext context)
        {
        }

        /// <summary>
        /// Options arrive in text order; a repeated option fires twice.
        /// </summary>
        public virtual void EnterAlterPersistentCacheSetTableOptions(
            [NotNull] DraritixSQL.AlterPersistentCacheSetTableOptionsContext context)
        {
        }

        public virtual void ExitAlterPersistentCacheSetTableOptions(
            [NotNull] DraritixSQL.AlterPersistentCacheSetTableOptionsContext context)
        {
        }

        /// <summary>
        /// The specific operation fires as a nested node inside this pair.
        /// </summary>
        public virtual void EnterAlterDataDictionaryStatement(
            [NotNull] DraritixSQL.AlterDataDictionaryStatementContext context)
        {
        }

        public virtual void ExitAlterDataDictionaryStatement(
            [NotNull] DraritixSQL.AlterDataDictionaryStatementContext context)
        {
        }

        /// <summary>
        /// The specific operation fires as a nested node inside this pair.
        /// </summary>
        public virtual void EnterAlterSessionStatement([NotNull] DraritixSQL.AlterSessionStatementContext context)
        {
        }

        public virtual void ExitAlterSessionStatement([NotNull] DraritixSQL.AlterSessionStatementContext context)
        {
        }

        /// <summary>
        /// One of the setting nodes below fires nested inside this pair.
        /// </summary>
        public virtual void EnterAlterSessionSetStatement(
            [NotNull] DraritixSQL.AlterSessionSetStatementContext context)
        {
        }

        public virtual void ExitAlterSessionSetStatement([NotNull] DraritixSQL.AlterSessionSetStatementContext context)
        {
        }

        /// <summary>
        /// One setting node fires nested inside this pair.
        /// </summary>
        public virtual void EnterAlterDataDictionarySetStatement(
            [NotNull] DraritixSQL.AlterDataDictionarySetStatementContext context)
        {
        }

        public virtual void ExitAlterDataDictionarySetStatement(
            [NotNull] DraritixSQL.AlterDataDictionarySetStatementContext context)
        {
        }

        /// <summary>
        /// The same string-constant handling as the cache backing connection string.
        /// </summary>
        public virtual void EnterAlterDataDictionarySetBackingConnectionString(
            [NotNull] DraritixSQL.AlterDataDictionarySetBackingConnectionStringContext context)
        {
        }

        public virtual void ExitAlterDataDictionarySetBackingConnectionString(
            [NotNull] DraritixSQL.AlterDataDictionarySetBackingConnectionStringContext context)
        {
        }

        /// <summary>
        /// Nested setting; its value arrives as a child.
        /// </summary>
        public virtual void EnterAlterSessionSetBillingId([NotNull] DraritixSQL.AlterSessionSetBillingIdContext context)
        {
        }

        public virtual void ExitAlterSessionSetBillingId([NotNull] DraritixSQL.AlterSessionSetBillingIdContext context)
        {
        }

        /// <summary>
        /// Nested setting; its value arrives as a child.
        /// </summary>
        public virtual void EnterAlterSessionSetPoolIdentityId(
            [NotNull] DraritixSQL.AlterSessionSetPoolIdentityIdContext context)
        {
        }

        public virtual void ExitAlterSessionSetPoolIdentityId(
            [NotNull] DraritixSQL.AlterSessionSetPoolIdentityIdContext context)
        {
        }

        /// <summary>
        /// Nested setting; its value arrives as a child.
        /// </summary>
        public virtual void EnterAlterSessionSetBillingReference(
            [NotNull] DraritixSQL.AlterSessionSetBillingReferenceContext context)
        {
        }

        public virtual void ExitAlterSessionSetBillingReference(
            [NotNull] DraritixSQL.AlterSessionSetBillingReferenceContext context)
        {
        }

        /// <summary>
        /// Nested setting; its value arrives as a child.
        /// </summary>
        public virtual void EnterAlterSessionSetIuidSourceAlias(
            [NotNull] DraritixSQL.AlterSessionSetIuidSourceAliasContext context)
        {
        }

        public virtual void ExitAlterSessionSetIuidSourceAlias(
            [NotNull] DraritixSQL.AlterSessionSetIuidSourceAliasContext context)
        {
        }

        /// <summary>
        /// Role identifiers arrive as children in text order. Collect them into a list rather than
        /// keeping only the last one.
        /// </summary>
        public virtual void EnterAlterSessionSetRoles([NotNull] DraritixSQL.AlterSessionSetRolesContext context)
        {
        }

        public virtual void ExitAlterSessionSetRoles([NotNull] DraritixSQL.AlterSessionSetRolesContext context)
        {
        }

        /// <summary>
        /// Presence-only. A subclass should default to plain create at the enclosing statement's
        /// Enter and switch here.
        /// </summary>
        public virtual void EnterCreateOrReplace([NotNull] DraritixSQL.CreateOrReplaceContext context)
        {
        }

        public virtual void ExitCreateOrReplace([NotNull] DraritixSQL.CreateOrReplaceContext context)
        {
        }

        /// <summary>
        /// Presence-only, like the other optional clauses; default the flag to false at the
        /// enclosing statement's Enter.
        /// </summary>
        public virtual void EnterIfNotExists([NotNull] DraritixSQL.IfNotExistsContext context)
        {
        }

        public virtual void ExitIfNotExists([NotNull] DraritixSQL.IfNotExistsContext context)
        {
        }

        /// <summary>
        /// Presence-only; default the flag to false at the enclosing statement's Enter.
        /// </summary>
        public virtual void EnterIfExists([NotNull] DraritixSQL.IfExistsContext context)
        {
        }

        public virtual void ExitIfExists([NotNull] DraritixSQL.IfExistsContext context)
        {
        }

        /// <summary>
        /// Arguments and constraints arrive as children in text order. Column definitions and table
        /// constraints may interleave, so a subclass should collect them separately.
        /// </summary>
        public virtual void EnterCreateTableStatement([NotNull] DraritixSQL.CreateTableStatementContext context)
        {
        }

        public virtual void ExitCreateTableStatement([NotNull] DraritixSQL.CreateTableStatementContext context)
        {
        }

        /// <summary>
        /// One column or constraint argument. Its pieces arrive as children before
        /// ExitCreateTableArgument.
        /// </summary>
        public virtual void EnterCreateTableArgument([NotNull] DraritixSQL.CreateTableArgumentContext context)
        {
        }

        public virtual void ExitCreateTableArgument([NotNull] DraritixSQL.CreateTableArgumentContext context)
        {
        }

        /// <summary>
        /// Belongs to the column being defined at that moment; attach it to the current argument
        /// entry.
        /// </summary>
        public virtual void EnterColumnConstraint([NotNull] DraritixSQL.ColumnConstraintContext context)
        {
        }

        public virtual void ExitColumnConstraint([NotNull] DraritixSQL.ColumnConstraintContext context)
        {
        }

        /// <summary>
        /// Applies to the table as a whole rather than to a single column.
        /// </summary>
        public virtual void EnterTableConstraint([NotNull] DraritixSQL.TableConstraintContext context)
        {
        }

        public virtual void ExitTableConstraint([NotNull] DraritixSQL.TableConstraintContext context)
        {
        }

        /// <summary>
        /// Brackets the whole argument list; reset the argument collection here.
        /// </summary>
        public virtual void EnterCreateTableArgumentList(
            [NotNull] DraritixSQL.CreateTableArgumentListContext context)
        {
        }

        public virtual void ExitCreateTableArgumentList([NotNull] DraritixSQL.CreateTableArgumentListContext context)
        {
        }

        /// <summary>
        /// Brackets the drop-table statement; the table identifier arrives as a child.
        /// </summary>
        public virtual void EnterDropTableStatement([NotNull] DraritixSQL.DropTableStatementContext context)
        {
        }

        public virtual void ExitDropTableStatement([NotNull] DraritixSQL.DropTableStatementContext context)
        {
        }

        /// <summary>
        /// The index column list fires nested inside this pair, after the table identifier.
        /// </summary>
        public virtual void EnterCreateIndexStatement([NotNull] DraritixSQL.CreateIndexStatementContext context)
        {
        }

        public virtual void ExitCreateIndexStatement([NotNull] DraritixSQL.CreateIndexStatementContext context)
        {
        }

        /// <summary>
        /// Index columns arrive in text order, which is their key order.
        /// </summary>
        public virtual void EnterIndexColumnList([NotNull] DraritixSQL.IndexColumnListContext context)
        {
        }

        public virtual void ExitIndexColumnList([NotNull] DraritixSQL.IndexColumnListContext context)
        {
        }

        /// <summary>
        /// One index column entry.
        /// </summary>
        public virtual void EnterIndexColumn([NotNull] DraritixSQL.IndexColumnContext context)
        {
        }

        public virtual void ExitIndexColumn([NotNull] DraritixSQL.IndexColumnContext context)
        {
        }

        /// <summary>
        /// Brackets the drop-index statement.
        /// </summary>
        public virtual void EnterDropIndexStatement([NotNull] DraritixSQL.DropIndexStatementContext context)
        {
        }

        public virtual void ExitDropIndexStatement([NotNull] DraritixSQL.DropIndexStatementContext context)
        {
        }

        /// <summary>
        /// The identifier and the value fire as children. Pair them at Exit, when both are known.
        /// </summary>
        public virtual void EnterSetStatement([NotNull] DraritixSQL.SetStatementContext context)
        {
        }

        public virtual void ExitSetStatement([NotNull] DraritixSQL.SetStatementContext context)
        {
        }

        /// <summary>
        /// Brackets the identifier being set.
        /// </summary>
        public virtual void EnterSetIdentifier([NotNull] DraritixSQL.SetIdentifierContext context)
        {
        }

        public virtual void ExitSetIdentifier([NotNull] DraritixSQL.SetIdentifierContext context)
        {
        }

        /// <summary>
        /// The specific transaction node fires nested inside this pair.
        /// </summary>
        public virtual void EnterTransactionStatement([NotNull] DraritixSQL.TransactionStatementContext context)
        {
        }

        public virtual void ExitTransactionStatement([NotNull] DraritixSQL.TransactionStatementContext context)
        {
        }

        /// <summary>
        /// Any file reference arrives as a string-constant child.
        /// </summary>
        public virtual void EnterExecuteFileStatement([NotNull] DraritixSQL.ExecuteFileStatementContext context)
        {
        }

        public virtual void ExitExecuteFileStatement([NotNull] DraritixSQL.ExecuteFileStatementContext context)
        {
        }

        /// <summary>
        /// Nested inside the transaction pair.
        /// </summary>
        public virtual void EnterBeginTransactionStatement(
            [NotNull] DraritixSQL.BeginTransactionStatementContext context)
        {
        }

        public virtual void ExitBeginTransactionStatement([NotNull] DraritixSQL.BeginTransactionStatementContext context)
        {
        }

        /// <summary>
        /// Nested inside the transaction pair.
        /// </summary>
        public virtual void EnterRollbackTransactionStatement(
            [NotNull] DraritixSQL.RollbackTransactionStatementContext context)
        {
        }

        public virtual void ExitRollbackTransactionStatement(
            [NotNull] DraritixSQL.RollbackTransactionStatementContext context)
        {
        }

        /// <summary>
        /// Nested inside the transaction pair.
        /// </summary>
        public virtual void EnterCommitTransactionStatement(
            [NotNull] DraritixSQL.CommitTransactionStatementContext context)
        {
        }

        public virtual void ExitCommitTransactionStatement(
            [NotNull] DraritixSQL.CommitTransactionStatementContext context)
        {
        }

        /// <summary>
        /// Brackets the use statement; the target identifier arrives as a child.
        /// </summary>
        public virtual void EnterUseStatement([NotNull] DraritixSQL.UseStatementContext context)
        {
        }

        public virtual void ExitUseStatement([NotNull] DraritixSQL.UseStatementContext context)
        {
        }

        /// <summary>
        /// Partition identifiers arrive in text order.
        /// </summary>
        public virtual void EnterPartitionIdentifiersList([NotNull] DraritixSQL.PartitionIdentifiersListContext context)
        {
        }

        public virtual void ExitPartitionIdentifiersList([NotNull] DraritixSQL.PartitionIdentifiersListContext context)
        {
        }

        /// <summary>
        /// Either the aliased or the simple form fires nested inside this pair.
        /// </summary>
        public virtual void EnterPartitionIdentifier([NotNull] DraritixSQL.PartitionIdentifierContext context)
        {
        }

        public virtual void ExitPartitionIdentifier([NotNull] DraritixSQL.PartitionIdentifierContext context)
        {
        }

        /// <summary>
        /// The alias arrives after the identifier itself.
        /// </summary>
        public virtual void EnterPartitionIdentifierWithAlias(
            [NotNull] DraritixSQL.PartitionIdentifierWithAliasContext context)
        {
        }

        public virtual void ExitPartitionIdentifierWithAlias(
            [NotNull] DraritixSQL.PartitionIdentifierWithAliasContext context)
        {
        }

        /// <summary>
        /// The identifier without an alias.
        /// </summary>
        public virtual void EnterPartitionSimpleIdentifier(
            [NotNull] DraritixSQL.PartitionSimpleIdentifierContext context)
        {
        }

        public virtual void ExitPartitionSimpleIdentifier(
            [NotNull] DraritixSQL.PartitionSimpleIdentifierContext context)
        {
        }

        /// <summary>
        /// The target, field list and values or select source all fire as children in text order.
        /// The field-to-value pairing is best done at ExitInsertStatement.
        /// </summary>
        public virtual void EnterInsertStatement([NotNull] DraritixSQL.InsertStatementContext context)
        {
        }

        public virtual void ExitInsertStatement([NotNull] DraritixSQL.InsertStatementContext context)
        {
        }

        /// <summary>
        /// Presence-only clause; default the flag to false at EnterInsertStatement.
        /// </summary>
        public virtual void EnterContinueOnErrorsClause(
            [NotNull] DraritixSQL.ContinueOnErrorsClauseContext context)
        {
        }

        public virtual void ExitContinueOnErrorsClause(
            [NotNull] DraritixSQL.ContinueOnErrorsClauseContext context)
        {
        }

        /// <summary>
        /// The value rows or expressions fire as children in text order.
        /// </summary>
        public virtual void EnterValuesExpression([NotNull] DraritixSQL.ValuesExpressionContext context)
        {
        }

        public virtual void ExitValuesExpression([NotNull] DraritixSQL.ValuesExpressionContext context)
        {
        }

        /// <summary>
        /// Keyword node, presence-only; see the note on keyword nodes at EnterJoin.
        /// </summary>
        public virtual void EnterBulk([NotNull] DraritixSQL.BulkContext context)
        {
        }

        public virtual void ExitBulk([NotNull] DraritixSQL.BulkContext context)
        {
        }

        /// <summary>
        /// Keyword node, presence-only.
        /// </summary>
        public virtual void EnterInto([NotNull] DraritixSQL.IntoContext context)
        {
        }

        public virtual void ExitInto([NotNull] DraritixSQL.IntoContext context)
        {
        }

        /// <summary>
        /// Keyword node, presence-only.
        /// </summary>
        public virtual void EnterInsert([NotNull] DraritixSQL.InsertContext context)
        {
        }

        public virtual void ExitInsert([NotNull] DraritixSQL.InsertContext context)
        {
        }

        /// <summary>
        /// Callback for the context named Values_, kept under that name. Presence-only keyword
        /// node.
        /// </summary>
        public virtual void EnterValues_([NotNull] DraritixSQL.Values_Context context)
        {
        }

        public virtual void ExitValues_([NotNull] DraritixSQL.Values_Context context)
        {
        }

        /// <summary>
        /// Field names arrive in text order; their count should match the value count checked at
        /// ExitInsertValues.
        /// </summary>
        public virtual void EnterInsertFieldList([NotNull] DraritixSQL.InsertFieldListContext context)
        {
        }

        public virtual void ExitInsertFieldList([NotNull] DraritixSQL.InsertFieldListContext context)
        {
        }

        /// <summary>
        /// The bulk variant of the values list.
        /// </summary>
        public virtual void EnterInsertValuesBulk([NotNull] DraritixSQL.InsertValuesBulkContext context)
        {
        }

        public virtual void ExitInsertValuesBulk([NotNull] DraritixSQL.InsertValuesBulkContext context)
        {
        }

        /// <summary>
        /// For a field list of three names, this node's value subtrees should also number three.
        /// Comparing the counts here catches a mismatch before the statement is used.
        /// </summary>
        public virtual void EnterInsertValues([NotNull] DraritixSQL.InsertValuesContext context)
        {
        }

        public virtual void ExitInsertValues([NotNull] DraritixSQL.InsertValuesContext context)
        {
        }

        /// <summary>
        /// Rows arrive in text order; count them here for row-numbered messages.
        /// </summary>
        public virtual void EnterInsertValuesList([NotNull] DraritixSQL.InsertValuesListContext context)
        {
        }

        public virtual void ExitInsertValuesList([NotNull] DraritixSQL.InsertValuesListContext context)
        {
        }

        /// <summary>
        /// Presence-only clause.
        /// </summary>
        public virtual void EnterIdentifiedByClause([NotNull] DraritixSQL.IdentifiedByClauseContext context)
        {
        }

        public virtual void ExitIdentifiedByClause([NotNull] DraritixSQL.IdentifiedByClauseContext context)
        {
        }

        /// <summary>
        /// Presence-only clause whose multiple identifiers arrive in text order.
        /// </summary>
        public virtual void EnterIdentifiedByMultipleClause(
            [NotNull] DraritixSQL.IdentifiedByMultipleClauseContext context)
        {
        }

        public virtual void ExitIdentifiedByMultipleClause(
            [NotNull] DraritixSQL.IdentifiedByMultipleClauseContext context)
        {
        }

        /// <summary>
        /// Presence-only clause.
        /// </summary>
        public virtual void EnterAttachToClause([NotNull] DraritixSQL.AttachToClauseContext context)
        {
        }

        public virtual void ExitAttachToClause([NotNull] DraritixSQL.AttachToClauseContext context)
        {
        }

        /// <summary>
        /// The target, the assignments and any filter fire as children in text order.
        /// </summary>
        public virtual void EnterUpdateStatement([NotNull] DraritixSQL.UpdateStatementContext context)
        {
        }

        public virtual void ExitUpdateStatement([NotNull] DraritixSQL.UpdateStatementContext context)
        {
        }

        /// <summary>
        /// Assignments arrive in text order. If the same column is assigned twice, both callbacks
        /// fire, and the subclass decides which assignment wins.
        /// </summary>
        public virtual void EnterUpdateValuesList([NotNull] DraritixSQL.UpdateValuesListContext context)
        {
        }

        public virtual void ExitUpdateValuesList([NotNull] DraritixSQL.UpdateValuesListContext context)
        {
        }

        /// <summary>
        /// The column and its value expression are children; pair them at Exit.
        /// </summary>
        public virtual void EnterUpdateValue([NotNull] DraritixSQL.UpdateValueContext context)
        {
        }

        public virtual void ExitUpdateValue([NotNull] DraritixSQL.UpdateValueContext context)
        {
        }

        /// <summary>
        /// The target and any filter fire as children.
        /// </summary>
        public virtual void EnterDeleteStatement([NotNull] DraritixSQL.DeleteStatementContext context)
        {
        }

        public virtual void ExitDeleteStatement([NotNull] DraritixSQL.DeleteStatementContext context)
        {
        }

        /// <summary>
        /// Keyword node, presence-only.
        /// </summary>
        public virtual void EnterDelete([NotNull] DraritixSQL.DeleteContext context)
        {
        }

        public virtual void ExitDelete([NotNull] DraritixSQL.DeleteContext context)
        {
        }

        /// <summary>
        /// The specific synchronize node fires nested inside this pair.
        /// </summary>
        public virtual void EnterSynchronizeStatement([NotNull] DraritixSQL.SynchronizeStatementContext context)
        {
        }

        public virtual void ExitSynchronizeStatement([NotNull] DraritixSQL.SynchronizeStatementContext context)
        {
        }

        /// <summary>
        /// The insert, update and delete parts fire as nested nodes, each only if it is written.
        /// </summary>
        public virtual void EnterSynchronizeIudStatement([NotNull] DraritixSQL.SynchronizeIudStatementContext context)
        {
        }

        public virtual void ExitSynchronizeIudStatement([NotNull] DraritixSQL.SynchronizeIudStatementContext context)
        {
        }

        /// <summary>
        /// Presence-only part of the synchronize statement.
        /// </summary>
        public virtual void EnterSynchronizeInsertStatement(
            [NotNull] DraritixSQL.SynchronizeInsertStatementContext context)
        {
        }

        /// <summary>
        /// Anything collected from this part's children is complete here.
        /// </summary>
        public virtual void ExitSynchronizeInsertStatement(
            [NotNull] DraritixSQL.SynchronizeInsertStatementContext context)
        {
        }

        /// <summary>
        /// Presence-only part of the synchronize statement.
        /// </summary>
        public virtual void EnterSynchronizeUpdateStatement(
            [NotNull] DraritixSQL.SynchronizeUpdateStatementContext context)
        {
        }

        public virtual void ExitSynchronizeUpdateStatement(
            [NotNull] DraritixSQL.SynchronizeUpdateStatementContext context)
        {
        }

        /// <summary>
        /// Presence-only part of the synchronize statement.
        /// </summary>
        public virtual void EnterSynchronizeDeleteStatement(
            [NotNull] DraritixSQL.SynchronizeDeleteStatementContext context)
        {
        }

        public virtual void ExitSynchronizeDeleteStatement(
            [NotNull] DraritixSQL.SynchronizeDeleteStatementContext context)
        {
        }

        /// <summary>
        /// Any numeric limit arrives as a child token; parse it in invariant culture at Exit.
        /// </summary>
        public virtual void EnterSynchronizeMaxRowsStatement(
            [NotNull] DraritixSQL.SynchronizeMaxRowsStatementContext context)
        {
        }

        public virtual void ExitSynchronizeMaxRowsStatement(
            [NotNull] DraritixSQL.SynchronizeMaxRowsStatementContext context)
        {
        }

        /// <summary>
        /// The procedural block's whole statement subtree runs inside this pair, so PSql callbacks
        /// that fire here belong to the synchronize statement.
        /// </summary>
        public virtual void EnterSynchronizeUsingPSqlBlock(
            [NotNull] DraritixSQL.SynchronizeUsingPSqlBlockContext context)
        {
        }

        public virtual void ExitSynchronizeUsingPSqlBlock([NotNull] DraritixSQL.SynchronizeUsingPSqlBlockContext context)
        {
        }

        /// <summary>
        /// Triggers arrive in text order; collect them into a list.
        /// </summary>
        public virtual void EnterSynchronizeTriggers([NotNull] DraritixSQL.SynchronizeTriggersContext context)
        {
        }

        public virtual void ExitSynchronizeTriggers([NotNull] DraritixSQL.SynchronizeTriggersContext context)
        {
        }

        /// <summary>
        /// One trigger; its parts arrive as children.
        /// </summary>
        public virtual void EnterSynchronizeTrigger([NotNull] DraritixSQL.SynchronizeTriggerContext context)
        {
        }

        public virtual void ExitSynchronizeTrigger([NotNull] DraritixSQL.SynchronizeTriggerContext context)
        {
        }

        /// <summary>
        /// The view body's select subtree fires nested inside this pair. A flag set here lets
        /// select callbacks know they are defining a view.
        /// </summary>
        public virtual void EnterCreateOrReplaceViewStatement(
            [NotNull] DraritixSQL.CreateOrReplaceViewStatementContext context)
        {
        }

        public virtual void ExitCreateOrReplaceViewStatement(
            [NotNull] DraritixSQL.CreateOrReplaceViewStatementContext context)
        {
        }

        /// <summary>
        /// Brackets the drop-view statement.
        /// </summary>
        public virtual void EnterDropViewStatement([NotNull] DraritixSQL.DropViewStatementContext context)
        {
        }

        public virtual void ExitDropViewStatement([NotNull] DraritixSQL.DropViewStatementContext context)
        {
        }

        /// <summary>
        /// Keyword node, presence-only.
        /// </summary>
        public virtual void EnterSynchronize([NotNull] DraritixSQL.SynchronizeContext context)
        {
        }

        public virtual void ExitSynchronize([NotNull] DraritixSQL.SynchronizeContext context)
        {
        }

        /// <summary>
        /// Presence-only clause.
        /// </summary>
        public virtual void EnterSynchronizeIgnoreNullsClause(
            [NotNull] DraritixSQL.SynchronizeIgnoreNullsClauseContext context)
        {
        }

        public virtual void ExitSynchronizeIgnoreNullsClause(
            [NotNull] DraritixSQL.SynchronizeIgnoreNullsClauseContext context)
        {
        }

        /// <summary>
        /// Presence-only clause.
        /// </summary>
        public virtual void EnterResolveByClause([NotNull] DraritixSQL.ResolveByClauseContext context)
        {
        }

        public virtual void ExitResolveByClause([NotNull] DraritixSQL.ResolveByClauseContext context)
        {
        }

        /// <summary>
        /// Presence-only clause.
        /// </summary>
        public virtual void EnterApplyToClause([NotNull] DraritixSQL.ApplyToClauseContext context)
        {
        }

        public virtual void ExitApplyToClause([NotNull] DraritixSQL.ApplyToClauseContext context)
        {
        }

        /// <summary>
        /// The when/then branches and any else branch fire as children in text order. For a case
        /// with two when branches and an else, two branch pairs and then one else pair complete
        /// before the Exit.
        /// </summary>
        public virtual void EnterCaseExpression([NotNull] DraritixSQL.CaseExpressionContext context)
        {
        }

        /// <summary>
        /// All branch results are known by now. A subclass that pushed one result per branch can
        /// pop them here, in reverse order of pushing.
        /// </summary>
        public virtual void ExitCaseExpression([NotNull] DraritixSQL.CaseExpressionContext context)
        {
        }

        /// <summary>
        /// The condition and the result are both children; pair them at Exit.
        /// </summary>
        public virtual void EnterCaseWhenThenExpression([NotNull] DraritixSQL.CaseWhenThenExpressionContext context)
        {
        }

        public virtual void ExitCaseWhenThenExpression([NotNull] DraritixSQL.CaseWhenThenExpressionContext context)
        {
        }

        /// <summary>
        /// Presence-only: a case with no else never reaches here, so the subclass must supply its
        /// own default result.
        /// </summary>
        public virtual void EnterCaseElseExpression([NotNull] DraritixSQL.CaseElseExpressionContext context)
        {
        }

        public virtual void ExitCaseElseExpression([NotNull] DraritixSQL.CaseElseExpressionContext context)
        {
        }

        /// <summary>
        /// The operand's subtree and the target type node both complete before the Exit.
        /// </summary>
        public virtual void EnterCastExpression([NotNull] DraritixSQL.CastExpressionContext context)
        {
        }

        public virtual void ExitCastExpression([NotNull] DraritixSQL.CastExpressionContext context)
        {
        }

        /// <summary>
        /// If this rule wraps a single opening parenthesis, a depth counter incremented here and
        /// decremented in EnterParenthesisClose tracks nesting: for ((a)) the depth goes 1, 2, then
        /// back to 1 and 0.
        /// </summary>
        public virtual void EnterParenthesisOpen([NotNull] DraritixSQL.ParenthesisOpenContext context)
        {
        }

        public virtual void ExitParenthesisOpen([NotNull] DraritixSQL.ParenthesisOpenContext context)
        {
        }

        /// <summary>
        /// The matching decrement for EnterParenthesisOpen. A counter that ends the walk above zero
        /// means the callbacks did not pair up as expected.
        /// </summary>
        public virtual void EnterParenthesisClose([NotNull] DraritixSQL.ParenthesisCloseContext context)
        {
        }

        public virtual void ExitParenthesisClose([NotNull] DraritixSQL.ParenthesisCloseContext context)
        {
        }

        /// <summary>
        /// Keyword nodes of the case expression, from here through End, fire nested inside the
        /// enclosing case pair. They are useful only for positional tracking.
        /// </summary>
        public virtual void EnterCase([NotNull] DraritixSQL.CaseContext context)
        {
        }

        public virtual void ExitCase([NotNull] DraritixSQL.CaseContext context)
        {
        }

        /// <summary>
        /// Keyword node.
        /// </summary>
        public virtual void EnterWhen([NotNull] DraritixSQL.WhenContext context)
        {
        }

        public virtual void ExitWhen([NotNull] DraritixSQL.WhenContext context)
        {
        }

        /// <summary>
        /// Keyword node.
        /// </summary>
        public virtual void EnterThen([NotNull] DraritixSQL.ThenContext context)
        {
        }

        public virtual void ExitThen([NotNull] DraritixSQL.ThenContext context)
        {
        }

        /// <summary>
        /// Keyword node.
        /// </summary>
        public virtual void EnterElse([NotNull] DraritixSQL.ElseContext context)
        {
        }

        public virtual void ExitElse([NotNull] DraritixSQL.ElseContext context)
        {
        }

        /// <summary>
        /// Keyword node; its Exit is the last callback inside the case expression's subtree.
        /// </summary>
        public virtual void EnterEnd([NotNull] DraritixSQL.EndContext context)
        {
        }

        public virtual void ExitEnd([NotNull] DraritixSQL.EndContext context)
        {
        }

        /// <summary>
        /// Keyword node. A subclass should apply the negation to the predicate it modifies, which
        /// may complete after this callback.
        /// </summary>
        public virtual void EnterNot([NotNull] DraritixSQL.NotContext context)
        {
        }

        public virtual void ExitNot([NotNull] DraritixSQL.NotContext context)
        {
        }

        /// <summary>
        /// Keyword node.
        /// </summary>
        public virtual void EnterIs([NotNull] DraritixSQL.IsContext context)
        {
        }

        public virtual void ExitIs([NotNull] DraritixSQL.IsContext context)
        {
        }

        /// <summary>
        /// Keyword node.
        /// </summary>
        public virtual void EnterAre([NotNull] DraritixSQL.AreContext context)
        {
        }

        public virtual void ExitAre([NotNull] DraritixSQL.AreContext context)
        {
        }

        /// <summary>
        /// Keyword node placed between operands. In a stack-based evaluator the operator should be
        /// applied at the enclosing expression's Exit, once both operands have been pushed.
        /// </summary>
        public virtual void EnterAnd([NotNull] DraritixSQL.AndContext context)
        {
        }

        public virtual void ExitAnd([NotNull] DraritixSQL.AndContext context)
        {
        }

        /// <summary>
        /// Keyword node; see EnterAnd.
        /// </summary>
        public virtual void EnterOr([NotNull] DraritixSQL.OrContext context)
        {
        }

        public virtual void ExitOr([NotNull] DraritixSQL.OrContext context)
        {
        }

        /// <summary>
        /// Keyword node for a literal value.
        /// </summary>
        public virtual void EnterTrue([NotNull] DraritixSQL.TrueContext context)
        {
        }

        public virtual void ExitTrue([NotNull] DraritixSQL.TrueContext context)
        {
        }

        /// <summary>
        /// Keyword node for a literal value.
        /// </summary>
        public virtual void EnterFalse([NotNull] DraritixSQL.FalseContext context)
        {
        }

        public virtual void ExitFalse([NotNull] DraritixSQL.FalseContext context)
        {
        }

        /// <summary>
        /// Parameter references can repeat. A subclass collecting them should use a set if it needs
        /// each one only once.
        /// </summary>
        public virtual void EnterParameterExpression([NotNull] DraritixSQL.ParameterExpressionContext context)
        {
        }

        public virtual void ExitParameterExpression([NotNull] DraritixSQL.ParameterExpressionContext context)
        {
        }

        /// <summary>
        /// Brackets a trigger-record name reference.
        /// </summary>
        public virtual void EnterTriggerRecordNameExpression(
            [NotNull] DraritixSQL.TriggerRecordNameExpressionContext context)
        {
        }

        public virtual void ExitTriggerRecordNameExpression(
            [NotNull] DraritixSQL.TriggerRecordNameExpressionContext context)
        {
        }

        /// <summary>
        /// Brackets a trigger-record variable reference.
        /// </summary>
        public virtual void EnterTriggerRecordVariableExpression(
            [NotNull] DraritixSQL.TriggerRecordVariableExpressionContext context)
        {
        }

        public virtual void ExitTriggerRecordVariableExpression(
            [NotNull] DraritixSQL.TriggerRecordVariableExpressionContext context)
        {
        }

        /// <summary>
        /// Comparison keyword nodes, from here through Neq, fire between the operands' subtrees.
        /// The left operand is complete, but the right one has not been visited yet.
        /// </summary>
        public virtual void EnterGt([NotNull] DraritixSQL.GtContext context)
        {
        }

        public virtual void ExitGt([NotNull] DraritixSQL.GtContext context)
        {
        }

        /// <summary>
        /// See EnterGt.
        /// </summary>
        public virtual void EnterGe([NotNull] DraritixSQL.GeContext context)
        {
        }

        public virtual void ExitGe([NotNull] DraritixSQL.GeContext context)
        {
        }

        /// <summary>
        /// See EnterGt.
        /// </summary>
        public virtual void EnterLt([NotNull] DraritixSQL.LtContext context)
        {
        }

        public virtual void ExitLt([NotNull] DraritixSQL.LtContext context)
        {
        }

        /// <summary>
        /// See EnterGt.
        /// </summary>
        public virtual void EnterLe([NotNull] DraritixSQL.LeContext context)
        {
        }

        public virtual void ExitLe([NotNull] DraritixSQL.LeContext context)
        {
        }

        /// <summary>
        /// See EnterGt.
        /// </summary>
        public virtual void EnterEq([NotNull] DraritixSQL.EqContext context)
        {
        }

        public virtual void ExitEq([NotNull] DraritixSQL.EqContext context)
        {
        }

        /// <summary>
        /// See EnterGt.
        /// </summary>
        public virtual void EnterNeq([NotNull] DraritixSQL.NeqContext context)
        {
        }

        public virtual void ExitNeq([NotNull] DraritixSQL.NeqContext context)
        {
        }

        /// <summary>
        /// Keyword node. Any escape clause fires later, so the pattern should be interpreted at the
        /// enclosing expression's Exit.
        /// </summary>
        public virtual void EnterLike([NotNull] DraritixSQL.LikeContext context)
        {
        }

        public virtual void ExitLike([NotNull] DraritixSQL.LikeContext context)
        {
        }

        /// <summary>
        /// Keyword node.
        /// </summary>
        public virtual void EnterEscape([NotNull] DraritixSQL.EscapeContext context)
        {
        }

        public virtual void ExitEscape([NotNull] DraritixSQL.EscapeContext context)
        {
        }

        /// <summary>
        /// Presence-only clause; without it, no escape character is set for the pattern.
        /// </summary>
        public virtual void EnterLikeEscapeClause([NotNull] DraritixSQL.LikeEscapeClauseContext context)
        {
        }

        public virtual void ExitLikeEscapeClause([NotNull] DraritixSQL.LikeEscapeClauseContext context)
        {
        }

        /// <summary>
        /// Keyword node. Both bounds fire later as BetweenBound nodes.
        /// </summary>
        public virtual void EnterBetween([NotNull] DraritixSQL.BetweenContext context)
        {
        }

        public virtual void ExitBetween([NotNull] DraritixSQL.BetweenContext context)
        {
        }

        /// <summary>
        /// Callback for the context named In_. Keyword node.
        /// </summary>
        public virtual void EnterIn_([NotNull] DraritixSQL.In_Context context)
        {
        }

        public virtual void ExitIn_([NotNull] DraritixSQL.In_Context context)
        {
        }

        /// <summary>
        /// If expression nodes nest, evaluation fits the Exit callbacks: each Exit pops its
        /// operands' results and pushes its own. For a binary form, two results are pushed before
        /// the parent Exit pops both, the right operand first.
        /// </summary>
        public virtual void EnterExpression([NotNull] DraritixSQL.ExpressionContext context)
        {
        }

        /// <summary>
        /// Runs after the expression's whole subtree, including nested functions and subqueries, so
        /// every operand result is ready here.
        /// </summary>
        public virtual void ExitExpression([NotNull] DraritixSQL.ExpressionContext context)
        {
        }

        /// <summary>
        /// The two bounds arrive in text order, lower then upper.
        /// </summary>
        public virtual void EnterBetweenBound([NotNull] DraritixSQL.BetweenBoundContext context)
        {
        }

        public virtual void ExitBetweenBound([NotNull] DraritixSQL.BetweenBoundContext context)
        {
        }

        /// <summary>
        /// Bind variables can repeat; collect them into a set if duplicates do not matter.
        /// </summary>
        public virtual void EnterBindVariable([NotNull] DraritixSQL.BindVariableContext context)
        {
        }

        public virtual void ExitBindVariable([NotNull] DraritixSQL.BindVariableContext context)
        {
        }

        /// <summary>
        /// Array elements arrive as children in text order.
        /// </summary>
        public virtual void EnterArrayExpression([NotNull] DraritixSQL.ArrayExpressionContext context)
        {
        }

        public virtual void ExitArrayExpression([NotNull] DraritixSQL.ArrayExpressionContext context)
        {
        }

        /// <summary>
        /// Wraps the specific function node that fires nested inside this pair. Handle a call here
        /// or at the specific callback, not both, or it will be counted twice.
        /// </summary>
        public virtual void EnterFunctionExpression([NotNull] DraritixSQL.FunctionExpressionContext context)
        {
        }

        public virtual void ExitFunctionExpression([NotNull] DraritixSQL.FunctionExpressionContext context)
        {
        }

        /// <summary>
        /// Specific function nodes, from here to the date and time keyword nodes further down, each
        /// bracket one call. Their argument subtrees complete before the Exit, which is where all
        /// arguments are known.
        /// </summary>
        public virtual void EnterAbs([NotNull] DraritixSQL.AbsContext context)
        {
        }

        public virtual void ExitAbs([NotNull] DraritixSQL.AbsContext context)
        {
        }

        public virtual void EnterAcos([NotNull] DraritixSQL.AcosContext context)
        {
        }

        public virtual void ExitAcos([NotNull] DraritixSQL.AcosContext context)
        {
        }

        public virtual void EnterAnonymize([NotNull] DraritixSQL.AnonymizeContext context)
        {
        }

        public virtual void ExitAnonymize([NotNull] DraritixSQL.AnonymizeContext context)
        {
        }

        public virtual void EnterAscii([NotNull] DraritixSQL.AsciiContext context)
        {
        }

        public virtual void ExitAscii([NotNull] DraritixSQL.AsciiContext context)
        {
        }

        public virtual void EnterAscii_to_blob([NotNull] DraritixSQL.Ascii_to_blobContext context)
        {
        }

        public virtual void ExitAscii_to_blob([NotNull] DraritixSQL.Ascii_to_blobContext context)
        {
        }

        public virtual void EnterAsin([NotNull] DraritixSQL.AsinContext context)
        {
        }

        public virtual void ExitAsin([NotNull] DraritixSQL.AsinContext context)
        {
        }

        public virtual void EnterAtan([NotNull] DraritixSQL.AtanContext context)
        {
        }

        public virtual void ExitAtan([NotNull] DraritixSQL.AtanContext context)
        {
        }

        /// <summary>
        /// Two-argument form: the arguments arrive in text order, so the first pushed is the first
        /// argument.
        /// </summary>
        public virtual void EnterAtan2([NotNull] DraritixSQL.Atan2Context context)
        {
        }

        public virtual void ExitAtan2([NotNull] DraritixSQL.Atan2Context context)
        {
        }

        /// <summary>
        /// Two arguments, in text order.
        /// </summary>
        public virtual void EnterAdd_months([NotNull] DraritixSQL.Add_monthsContext context)
        {
        }

        public virtual void ExitAdd_months([NotNull] DraritixSQL.Add_monthsContext context)
        {
        }

        /// <summary>
        /// Two arguments, in text order.
        /// </summary>
        public virtual void EnterMonths_between([NotNull] DraritixSQL.Months_betweenContext context)
        {
        }

        public virtual void ExitMonths_between([NotNull] DraritixSQL.Months_betweenContext context)
        {
        }

        public virtual void EnterBase64_decode([NotNull] DraritixSQL.Base64_decodeContext context)
        {
        }

        public virtual void ExitBase64_decode([NotNull] DraritixSQL.Base64_decodeContext context)
        {
        }

        public virtual void EnterBase64_encode([NotNull] DraritixSQL.Base64_encodeContext context)
        {
        }

        public virtual void ExitBase64_encode([NotNull] DraritixSQL.Base64_encodeContext context)
        {
        }

        public virtual void EnterBasename([NotNull] DraritixSQL.BasenameContext context)
        {
        }

        public virtual void ExitBasename([NotNull] DraritixSQL.BasenameContext context)
        {
        }

        public virtual void EnterCamel([NotNull] DraritixSQL.CamelContext context)
        {
        }

        public virtual void ExitCamel([NotNull] DraritixSQL.CamelContext context)
        {
        }

        public virtual void EnterCeil([NotNull] DraritixSQL.CeilContext context)
        {
        }

        public virtual void ExitCeil([NotNull] DraritixSQL.CeilContext context)
        {
        }

        public virtual void EnterChr([NotNull] DraritixSQL.ChrContext context)
        {
        }

        public virtual void ExitChr([NotNull] DraritixSQL.ChrContext context)
        {
        }

        public virtual void EnterCharindex([NotNull] DraritixSQL.CharindexContext context)
        {
        }

        public virtual void ExitCharindex([NotNull] DraritixSQL.CharindexContext context)
        {
        }

        public virtual void EnterBit_length([NotNull] DraritixSQL.Bit_lengthContext context)
        {
        }

        public virtual void ExitBit_length([NotNull] DraritixSQL.Bit_lengthContext context)
        {
        }

        public virtual void EnterOctet_length([NotNull] DraritixSQL.Octet_lengthContext context)
        {
        }

        public virtual void ExitOctet_length([NotNull] DraritixSQL.Octet_lengthContext context)
        {
        }

        /// <summary>
        /// Argument order follows the text.
        /// </summary>
        public virtual void EnterRepeat([NotNull] DraritixSQL.RepeatContext context)
        {
        }

        public virtual void ExitRepeat([NotNull] DraritixSQL.RepeatContext context)
        {
        }

        public virtual void EnterRaise_error([NotNull] DraritixSQL.Raise_errorContext context)
        {
        }

        public virtual void ExitRaise_error([NotNull] DraritixSQL.Raise_errorContext context)
        {
        }

        public virtual void EnterClock_offset_avg([NotNull] DraritixSQL.Clock_offset_avgContext context)
        {
        }

        public virtual void ExitClock_offset_avg([NotNull] DraritixSQL.Clock_offset_avgContext context)
        {
        }

        public virtual void EnterClock_offset_last([NotNull] DraritixSQL.Clock_offset_lastContext context)
        {
        }

        public virtual void ExitClock_offset_last([NotNull] DraritixSQL.Clock_offset_lastContext context)
        {
        }

        /// <summary>
        /// Takes a variable number of arguments. Count them from the context's children rather than
        /// assuming a fixed arity.
        /// </summary>
        public virtual void EnterCoalesce([NotNull] DraritixSQL.CoalesceContext context)
        {
        }

        public virtual void ExitCoalesce([NotNull] DraritixSQL.CoalesceContext context)
        {
        }

        /// <summary>
        /// If this is an operator node rather than a call, it fires between operand subtrees, like
        /// the comparison keywords.
        /// </summary>
        public virtual void EnterConcat([NotNull] DraritixSQL.ConcatContext context)
        {
        }

        public virtual void ExitConcat([NotNull] DraritixSQL.ConcatContext context)
        {
        }

        /// <summary>
        /// Callback for the context named Concat_func. Its arguments arrive in text order.
        /// </summary>
        public virtual void EnterConcat_func([NotNull] DraritixSQL.Concat_funcContext context)
        {
        }

        public virtual void ExitConcat_func([NotNull] DraritixSQL.Concat_funcContext context)
        {
        }

        public virtual void EnterCos([NotNull] DraritixSQL.CosContext context)
        {
        }

        public virtual void ExitCos([NotNull] DraritixSQL.CosContext context)
        {
        }

        /// <summary>
        /// Callback for the context named Covfefify, kept under that name.
        /// </summary>
        public virtual void EnterCovfefify([NotNull] DraritixSQL.CovfefifyContext context)
        {
        }

        public virtual void ExitCovfefify([NotNull] DraritixSQL.CovfefifyContext context)
        {
        }

        public virtual void EnterCompress([NotNull] DraritixSQL.CompressContext context)
        {
        }

        public virtual void ExitCompress([NotNull] DraritixSQL.CompressContext context)
        {
        }

        public virtual void EnterConvertnumerictotime([NotNull] DraritixSQL.ConvertnumerictotimeContext context)
        {
        }

        public virtual void ExitConvertnumerictotime([NotNull] DraritixSQL.ConvertnumerictotimeContext context)
        {
        }

        public virtual void EnterCsvdecode([NotNull] DraritixSQL.CsvdecodeContext context)
        {
        }

        public virtual void ExitCsvdecode([NotNull] DraritixSQL.CsvdecodeContext context)
        {
        }

        public virtual void EnterCsvencode([NotNull] DraritixSQL.CsvencodeContext context)
        {
        }

        public virtual void ExitCsvencode([NotNull] DraritixSQL.CsvencodeContext context)
        {
        }

        public virtual void EnterUncompress([NotNull] DraritixSQL.UncompressContext context)
        {
        }

        public virtual void ExitUncompress([NotNull] DraritixSQL.UncompressContext context)
        {
        }

        /// <summary>
        /// Argument order follows the text; the first argument completes before the second is
        /// entered.
        /// </summary>
        public virtual void EnterDateadd([NotNull] DraritixSQL.DateaddContext context)
        {
        }

        public virtual void ExitDateadd([NotNull] DraritixSQL.DateaddContext context)
        {
        }

        public virtual void EnterDatepart([NotNull] DraritixSQL.DatepartContext context)
        {
        }

        public virtual void ExitDatepart([NotNull] DraritixSQL.DatepartContext context)
        {
        }

        public virtual void EnterDate_ceil([NotNull] DraritixSQL.Date_ceilContext context)
        {
        }

        public virtual void ExitDate_ceil([NotNull] DraritixSQL.Date_ceilContext context)
        {
        }

        public virtual void EnterDate_floor([NotNull] DraritixSQL.Date_floorContext context)
        {
        }

        public virtual void ExitDate_floor([NotNull] DraritixSQL.Date_floorContext context)
        {
        }

        public virtual void EnterDate_round([NotNull] DraritixSQL.Date_roundContext context)
        {
        }

        public virtual void ExitDate_round([NotNull] DraritixSQL.Date_roundContext context)
        {
        }

        public virtual void EnterDate_trunc([NotNull] DraritixSQL.Date_truncContext context)
        {
        }

        public virtual void ExitDate_trunc([NotNull] DraritixSQL.Date_truncContext context)
        {
        }

        public virtual void EnterDay([NotNull] DraritixSQL.DayContext context)
        {
        }

        public virtual void ExitDay([NotNull] DraritixSQL.DayContext context)
        {
        }

        public virtual void EnterDayofweek([NotNull] DraritixSQL.DayofweekContext context)
        {
        }

        public virtual void ExitDayofweek([NotNull] DraritixSQL.DayofweekContext context)
        {
        }

        public virtual void EnterDayofyear([NotNull] DraritixSQL.DayofyearContext context)
        {
        }

        public virtual void ExitDayofyear([NotNull] DraritixSQL.DayofyearContext context)
        {
        }

        /// <summary>
        /// Takes a variable number of arguments; count them from the children.
        /// </summary>
        public virtual void EnterDecode([NotNull] DraritixSQL.DecodeContext context)
        {
        }

        public virtual void ExitDecode([NotNull] DraritixSQL.DecodeContext context)
        {
        }

        public virtual void EnterDense_rank([NotNull] DraritixSQL.Dense_rankContext context)
        {
        }

        public virtual void ExitDense_rank([NotNull] DraritixSQL.Dense_rankContext context)
        {
        }

        public virtual void EnterDouble_metaphone([NotNull] DraritixSQL.Double_metaphoneContext context)
        {
        }

        public virtual void ExitDouble_metaphone([NotNull] DraritixSQL.Double_metaphoneContext context)
        {
        }

        public virtual void EnterDouble_metaphone_alt([NotNull] DraritixSQL.Double_metaphone_altContext context)
        {
        }

        public virtual void ExitDouble_metaphone_alt([NotNull] DraritixSQL.Double_metaphone_altContext context)
        {
        }

        /// <summary>
        /// If this is an operator node, it fires between operand subtrees.
        /// </summary>
        public virtual void EnterDivide([NotNull] DraritixSQL.DivideContext context)
        {
        }

        public virtual void ExitDivide([NotNull] DraritixSQL.DivideContext context)
        {
        }

        /// <summary>
        /// A subquery argument opens a select scope inside this pair.
        /// </summary>
        public virtual void EnterExists([NotNull] DraritixSQL.ExistsContext context)
        {
        }

        public virtual void ExitExists([NotNull] DraritixSQL.ExistsContext context)
        {
        }

        public virtual void EnterExp_func([NotNull] DraritixSQL.Exp_funcContext context)
        {
        }

        public virtual void ExitExp_func([NotNull] DraritixSQL.Exp_funcContext context)
        {
        }

        public virtual void EnterExcel_day([NotNull] DraritixSQL.Excel_dayContext context)
        {
        }

        public virtual void ExitExcel_day([NotNull] DraritixSQL.Excel_dayContext context)
        {
        }

        public virtual void EnterFloor([NotNull] DraritixSQL.FloorContext context)
        {
        }

        public virtual void ExitFloor([NotNull] DraritixSQL.FloorContext context)
        {
        }

        public virtual void EnterFrom_unixtime([NotNull] DraritixSQL.From_unixtimeContext context)
        {
        }

        public virtual void ExitFrom_unixtime([NotNull] DraritixSQL.From_unixtimeContext context)
        {
        }

        public virtual void EnterGzip([NotNull] DraritixSQL.GzipContext context)
        {
        }

        public virtual void ExitGzip([NotNull] DraritixSQL.GzipContext context)
        {
        }

        public virtual void EnterHex_to_blob([NotNull] DraritixSQL.Hex_to_blobContext context)
        {
        }

        public virtual void ExitHex_to_blob([NotNull] DraritixSQL.Hex_to_blobContext context)
        {
        }

        public virtual void EnterHour([NotNull] DraritixSQL.HourContext context)
        {
        }

        public virtual void ExitHour([NotNull] DraritixSQL.HourContext context)
        {
        }

        public virtual void EnterHtmldecode([NotNull] DraritixSQL.HtmldecodeContext context)
        {
        }

        public virtual void ExitHtmldecode([NotNull] DraritixSQL.HtmldecodeContext context)
        {
        }

        public virtual void EnterHtmlencode([NotNull] DraritixSQL.HtmlencodeContext context)
        {
        }

        public virtual void ExitHtmlencode([NotNull] DraritixSQL.HtmlencodeContext context)
        {
        }

        public virtual void EnterInitcap([NotNull] DraritixSQL.InitcapContext context)
        {
        }

        public virtual void ExitInitcap([NotNull] DraritixSQL.InitcapContext context)
        {
        }

        public virtual void EnterInstr([NotNull] DraritixSQL.InstrContext context)
        {
        }

        public virtual void ExitInstr([NotNull] DraritixSQL.InstrContext context)
        {
        }

        /// <summary>
        /// Argument subtrees complete before the Exit.
        /// </summary>
        public virtual void EnterIs_vies_eu_vat([NotNull] DraritixSQL.Is_vies_eu_vatContext context)
        {
        }

        public virtual void ExitIs_vies_eu_vat([NotNull] DraritixSQL.Is_vies_eu_vatContext context)
        {
        }

        public virtual void EnterVies_eu_vat_address([NotNull] DraritixSQL.Vies_eu_vat_addressContext context)
        {
        }

        public virtual void ExitVies_eu_vat_address([NotNull] DraritixSQL.Vies_eu_vat_addressContext context)
        {
        }

        public virtual void EnterVies_eu_vat_country([NotNull] DraritixSQL.Vies_eu_vat_countryContext context)
        {
        }

        public virtual void ExitVies_eu_vat_country([NotNull] DraritixSQL.Vies_eu_vat_countryContext context)
        {
        }

        public virtual void EnterVies_eu_vat_name([NotNull] DraritixSQL.Vies_eu_vat_nameContext context)
        {
        }

        public virtual void ExitVies_eu_vat_name([NotNull] DraritixSQL.Vies_eu_vat_nameContext context)
        {
        }

        public virtual void EnterIs_boolean([NotNull] DraritixSQL.Is_booleanContext context)
        {
        }

        public virtual void ExitIs_boolean([NotNull] DraritixSQL.Is_booleanContext context)
        {
        }

        public virtual void EnterIs_date([NotNull] DraritixSQL.Is_dateContext context)
        {
        }

        public virtual void ExitIs_date([NotNull] DraritixSQL.Is_dateContext context)
        {
        }

        public virtual void EnterIs_email([NotNull] DraritixSQL.Is_emailContext context)
        {
        }

        public virtual void ExitIs_email([NotNull] DraritixSQL.Is_emailContext context)
        {
        }

        public virtual void EnterIs_eu_vat([NotNull] DraritixSQL.Is_eu_vatContext context)
        {
        }

        public virtual void ExitIs_eu_vat([NotNull] DraritixSQL.Is_eu_vatContext context)
        {
        }

        public virtual void EnterIs_eu_vat_reason([NotNull] DraritixSQL.Is_eu_vat_reasonContext context)
        {
        }

        public virtual void ExitIs_eu_vat_reason([NotNull] DraritixSQL.Is_eu_vat_reasonContext context)
        {
        }

        public virtual void EnterIs_guid([NotNull] DraritixSQL.Is_guidContext context)
        {
        }

        public virtual void ExitIs_guid([NotNull] DraritixSQL.Is_guidContext context)
        {
        }

        public virtual void EnterIs_iban([NotNull] DraritixSQL.Is_ibanContext context)
        {
        }

        public virtual void ExitIs_iban([NotNull] DraritixSQL.Is_ibanContext context)
        {
        }

        public virtual void EnterIs_number([NotNull] DraritixSQL.Is_numberContext context)
        {
        }

        public virtual void ExitIs_number([NotNull] DraritixSQL.Is_numberContext context)
        {
        }

        public virtual void EnterIs_phone_number([NotNull] DraritixSQL.Is_phone_numberContext context)
        {
        }

        public virtual void ExitIs_phone_number([NotNull] DraritixSQL.Is_phone_numberContext context)
        {
        }

        public virtual void EnterIs_uri([NotNull] DraritixSQL.Is_uriContext context)
        {
        }

        public virtual void ExitIs_uri([NotNull] DraritixSQL.Is_uriContext context)
        {
        }

        public virtual void EnterJsondecode([NotNull] DraritixSQL.JsondecodeContext context)
        {
        }

        public virtual void ExitJsondecode([NotNull] DraritixSQL.JsondecodeContext context)
        {
        }

        public virtual void EnterJsonelement([NotNull] DraritixSQL.JsonelementContext context)
        {
        }

        public virtual void ExitJsonelement([NotNull] DraritixSQL.JsonelementContext context)
        {
        }

        public virtual void EnterJsonencode([NotNull] DraritixSQL.JsonencodeContext context)
        {
        }

        public virtual void ExitJsonencode([NotNull] DraritixSQL.JsonencodeContext context)
        {
        }

        public virtual void EnterJsonformat([NotNull] DraritixSQL.JsonformatContext context)
        {
        }

        public virtual void ExitJsonformat([NotNull] DraritixSQL.JsonformatContext context)
        {
        }

        public virtual void EnterLength([NotNull] DraritixSQL.LengthContext context)
        {
        }

        public virtual void ExitLength([NotNull] DraritixSQL.LengthContext context)
        {
        }

        /// <summary>
        /// Two arguments, in text order.
        /// </summary>
        public virtual void EnterLevenshtein([NotNull] DraritixSQL.LevenshteinContext context)
        {
        }

        public virtual void ExitLevenshtein([NotNull] DraritixSQL.LevenshteinContext context)
        {
        }

        public virtual void EnterLevenshtein_ratio([NotNull] DraritixSQL.Levenshtein_ratioContext context)
        {
        }

        public virtual void ExitLevenshtein_ratio([NotNull] DraritixSQL.Levenshtein_ratioContext context)
        {
        }

        public virtual void EnterTrigram_dice([NotNull] DraritixSQL.Trigram_diceContext context)
        {
        }

        public virtual void ExitTrigram_dice([NotNull] DraritixSQL.Trigram_diceContext context)
        {
        }

        public virtual void EnterNgram_dice([NotNull] DraritixSQL.Ngram_diceContext context)
        {
        }

        public virtual void ExitNgram_dice([NotNull] DraritixSQL.Ngram_diceContext context)
        {
        }

        public virtual void EnterLn([NotNull] DraritixSQL.LnContext context)
        {
        }

        public virtual void ExitLn([NotNull] DraritixSQL.LnContext context)
        {
        }

        public virtual void EnterLog([NotNull] DraritixSQL.LogContext context)
        {
        }

        public virtual void ExitLog([NotNull] DraritixSQL.LogContext context)
        {
        }

        public virtual void EnterLower([NotNull] DraritixSQL.LowerContext context)
        {
        }

        public virtual void ExitLower([NotNull] DraritixSQL.LowerContext context)
        {
        }

        public virtual void EnterLpad([NotNull] DraritixSQL.LpadContext context)
        {
        }

        public virtual void ExitLpad([NotNull] DraritixSQL.LpadContext context)
        {
        }

        public virtual void EnterLtrim([NotNull] DraritixSQL.LtrimContext context)
        {
        }

        public virtual void ExitLtrim([NotNull] DraritixSQL.LtrimContext context)
        {
        }

        public virtual void EnterLtrimtext([NotNull] DraritixSQL.LtrimtextContext context)
        {
        }

        public virtual void ExitLtrimtext([NotNull] DraritixSQL.LtrimtextContext context)
        {
        }

        public virtual void EnterMd5([NotNull] DraritixSQL.Md5Context context)
        {
        }

        public virtual void ExitMd5([NotNull] DraritixSQL.Md5Context context)
        {
        }

        public virtual void EnterMetaphone([NotNull] DraritixSQL.MetaphoneContext context)
        {
        }

        public virtual void ExitMetaphone([NotNull] DraritixSQL.MetaphoneContext context)
        {
        }

        public virtual void EnterMetaphone3([NotNull] DraritixSQL.Metaphone3Context context)
        {
        }

        public virtual void ExitMetaphone3([NotNull] DraritixSQL.Metaphone3Context context)
        {
        }

        public virtual void EnterMetaphone3_alt([NotNull] DraritixSQL.Metaphone3_altContext context)
        {
        }

        public virtual void ExitMetaphone3_alt([NotNull] DraritixSQL.Metaphone3_altContext context)
        {
        }

        /// <summary>
        /// If this is an operator node, it fires between operand subtrees.
        /// </summary>
        public virtual void EnterMod([NotNull] DraritixSQL.ModContext context)
        {
        }

        public virtual void ExitMod([NotNull] DraritixSQL.ModContext context)
        {
        }

        /// <summary>
        /// If this is an operator node, it fires between operand subtrees.
        /// </summary>
        public virtual void EnterMinus([NotNull] DraritixSQL.MinusContext context)
        {
        }

        public virtual void ExitMinus([NotNull] DraritixSQL.MinusContext context)
        {
        }

        public virtual void EnterMinute([NotNull] DraritixSQL.MinuteContext context)
        {
        }

        public virtual void ExitMinute([NotNull] DraritixSQL.MinuteContext context)
        {
        }

        public virtual void EnterMonth([NotNull] DraritixSQL.MonthContext context)
        {
        }

        public virtual void ExitMonth([NotNull] DraritixSQL.MonthContext context)
        {
        }

        public virtual void EnterNew_time([NotNull] DraritixSQL.New_timeContext context)
        {
        }

        public virtual void ExitNew_time([NotNull] DraritixSQL.New_timeContext context)
        {
        }

        public virtual void EnterNewid([NotNull] DraritixSQL.NewidContext context)
        {
        }

        public virtual void ExitNewid([NotNull] DraritixSQL.NewidContext context)
        {
        }

        public virtual void EnterNullif([NotNull] DraritixSQL.NullifContext context)
        {
        }

        public virtual void ExitNullif([NotNull] DraritixSQL.NullifContext context)
        {
        }

        public virtual void EnterNvl([NotNull] DraritixSQL.NvlContext context)
        {
        }

        public virtual void ExitNvl([NotNull] DraritixSQL.NvlContext context)
        {
        }

        /// <summary>
        /// If this is an operator node, it fires between operand subtrees.
        /// </summary>
        public virtual void EnterPlus([NotNull] DraritixSQL.PlusContext context)
        {
        }

        public virtual void ExitPlus([NotNull] DraritixSQL.PlusContext context)
        {
        }

        public virtual void EnterPower([NotNull] DraritixSQL.PowerContext context)
        {
        }

        public virtual void ExitPower([NotNull] DraritixSQL.PowerContext context)
        {
        }

        public virtual void EnterObject_exists([NotNull] DraritixSQL.Object_existsContext context)
        {
        }

        public virtual void ExitObject_exists([NotNull] DraritixSQL.Object_existsContext context)
        {
        }

        public virtual void EnterPhone_number_to_e164([NotNull] DraritixSQL.Phone_number_to_e164Context context)
        {
        }

        public virtual void ExitPhone_number_to_e164([NotNull] DraritixSQL.Phone_number_to_e164Context context)
        {
        }

        public virtual void EnterPhone_number_to_national([NotNull] DraritixSQL.Phone_number_to_nationalContext context)
        {
        }

        public virtual void ExitPhone_number_to_national([NotNull] DraritixSQL.Phone_number_to_nationalContext context)
        {
        }

        public virtual void EnterPhone_number_to_international(
            [NotNull] DraritixSQL.Phone_number_to_internationalContext context)
        {
        }

        public virtual void ExitPhone_number_to_international(
            [NotNull] DraritixSQL.Phone_number_to_internationalContext context)
        {
        }

        public virtual void EnterPhone_number_type([NotNull] DraritixSQL.Phone_number_typeContext context)
        {
        }

        public virtual void ExitPhone_number_type([NotNull] DraritixSQL.Phone_number_typeContext context)
        {
        }

        public virtual void EnterBarcode_qr([NotNull] DraritixSQL.Barcode_qrContext context)
        {
        }

        public virtual void ExitBarcode_qr([NotNull] DraritixSQL.Barcode_qrContext context)
        {
        }

        public virtual void EnterBarcode_qr_epc([NotNull] DraritixSQL.Barcode_qr_epcContext context)
        {
        }

        public virtual void ExitBarcode_qr_epc([NotNull] DraritixSQL.Barcode_qr_epcContext context)
        {
        }

        public virtual void EnterRandom([NotNull] DraritixSQL.RandomContext context)
        {
        }

        public virtual void ExitRandom([NotNull] DraritixSQL.RandomContext context)
        {
        }

        public virtual void EnterRandom_blob([NotNull] DraritixSQL.Random_blobContext context)
        {
        }

        public virtual void ExitRandom_blob([NotNull] DraritixSQL.Random_blobContext context)
        {
        }

        public virtual void EnterRandom_text([NotNull] DraritixSQL.Random_textContext context)
        {
        }

        public virtual void ExitRandom_text([NotNull] DraritixSQL.Random_textContext context)
        {
        }

        public virtual void EnterRand([NotNull] DraritixSQL.RandContext context)
        {
        }

        public virtual void ExitRand([NotNull] DraritixSQL.RandContext context)
        {
        }

        public virtual void EnterRank([NotNull] DraritixSQL.RankContext context)
        {
        }

        public virtual void ExitRank([NotNull] DraritixSQL.RankContext context)
        {
        }

        /// <summary>
        /// The pattern and the source arrive as separate children in text order.
        /// </summary>
        public virtual void EnterRegexp_substr([NotNull] DraritixSQL.Regexp_substrContext context)
        {
        }

        public virtual void ExitRegexp_substr([NotNull] DraritixSQL.Regexp_substrContext context)
        {
        }

        public virtual void EnterRegexp_instr([NotNull] DraritixSQL.Regexp_instrContext context)
        {
        }

        public virtual void ExitRegexp_instr([NotNull] DraritixSQL.Regexp_instrContext context)
        {
        }

        public virtual void EnterRegexp_count([NotNull] DraritixSQL.Regexp_countContext context)
        {
        }

        public virtual void ExitRegexp_count([NotNull] DraritixSQL.Regexp_countContext context)
        {
        }

        public virtual void EnterRegexp_like([NotNull] DraritixSQL.Regexp_likeContext context)
        {
        }

        public virtual void ExitRegexp_like([NotNull] DraritixSQL.Regexp_likeContext context)
        {
        }

        /// <summary>
        /// Three or more arguments, in text order.
        /// </summary>
        public virtual void EnterRegexp_replace([NotNull] DraritixSQL.Regexp_replaceContext context)
        {
        }

        public virtual void ExitRegexp_replace([NotNull] DraritixSQL.Regexp_replaceContext context)
        {
        }

        public virtual void EnterRemainder([NotNull] DraritixSQL.RemainderContext context)
        {
        }

        public virtual void ExitRemainder([NotNull] DraritixSQL.RemainderContext context)
        {
        }

        public virtual void EnterReplace([NotNull] DraritixSQL.ReplaceContext context)
        {
        }

        public virtual void ExitReplace([NotNull] DraritixSQL.ReplaceContext context)
        {
        }

        public virtual void EnterReverse([NotNull] DraritixSQL.ReverseContext context)
        {
        }

        public virtual void ExitReverse([NotNull] DraritixSQL.ReverseContext context)
        {
        }

        public virtual void EnterRound([NotNull] DraritixSQL.RoundContext context)
        {
        }

        public virtual void ExitRound([NotNull] DraritixSQL.RoundContext context)
        {
        }

        public virtual void EnterRow_number([NotNull] DraritixSQL.Row_numberContext context)
        {
        }

        public virtual void ExitRow_number([NotNull] DraritixSQL.Row_numberContext context)
        {
        }

        public virtual void EnterRpad([NotNull] DraritixSQL.RpadContext context)
        {
        }

        public virtual void ExitRpad([NotNull] DraritixSQL.RpadContext context)
        {
        }

        public virtual void EnterRtrim([NotNull] DraritixSQL.RtrimContext context)
        {
        }

        public virtual void ExitRtrim([NotNull] DraritixSQL.RtrimContext context)
        {
        }

        public virtual void EnterRtrimtext([NotNull] DraritixSQL.RtrimtextContext context)
        {
        }

        public virtual void ExitRtrimtext([NotNull] DraritixSQL.RtrimtextContext context)
        {
        }

        public virtual void EnterMicrosecond([NotNull] DraritixSQL.MicrosecondContext context)
        {
        }

        public virtual void ExitMicrosecond([NotNull] DraritixSQL.MicrosecondContext context)
        {
        }

        public virtual void EnterMillisecond([NotNull] DraritixSQL.MillisecondContext context)
        {
        }

        public virtual void ExitMillisecond([NotNull] DraritixSQL.MillisecondContext context)
        {
        }

        public virtual void EnterNumber_to_speech([NotNull] DraritixSQL.Number_to_speechContext context)
        {
        }

        public virtual void ExitNumber_to_speech([NotNull] DraritixSQL.Number_to_speechContext context)
        {
        }

        public virtual void EnterNormalize([NotNull] DraritixSQL.NormalizeContext context)
        {
        }

        public virtual void ExitNormalize([NotNull] DraritixSQL.NormalizeContext context)
        {
        }

        public virtual void EnterSecond([NotNull] DraritixSQL.SecondContext context)
        {
        }

        public virtual void ExitSecond([NotNull] DraritixSQL.SecondContext context)
        {
        }

        public virtual void EnterSha1([NotNull] DraritixSQL.Sha1Context context)
        {
        }

        public virtual void ExitSha1([NotNull] DraritixSQL.Sha1Context context)
        {
        }

        public virtual void EnterSha256([NotNull] DraritixSQL.Sha256Context context)
        {
        }

        public virtual void ExitSha256([NotNull] DraritixSQL.Sha256Context context)
        {
        }

        public virtual void EnterSha384([NotNull] DraritixSQL.Sha384Context context)
        {
        }

        public virtual void ExitSha384([NotNull] DraritixSQL.Sha384Context context)
        {
        }

        public virtual void EnterSha512([NotNull] DraritixSQL.Sha512Context context)
        {
        }

        public virtual void ExitSha512([NotNull] DraritixSQL.Sha512Context context)
        {
        }

        public virtual void EnterShorten([NotNull] DraritixSQL.ShortenContext context)
        {
        }

        public virtual void ExitShorten([NotNull] DraritixSQL.ShortenContext context)
        {
        }

        public virtual void EnterSoundex([NotNull] DraritixSQL.SoundexContext context)
        {
        }

        public virtual void ExitSoundex([NotNull] DraritixSQL.SoundexContext context)
        {
        }

        public virtual void EnterSign([NotNull] DraritixSQL.SignContext context)
        {
        }

        public virtual void ExitSign([NotNull] DraritixSQL.SignContext context)
        {
        }

        public virtual void EnterSin([NotNull] DraritixSQL.SinContext context)
        {
        }

        public virtual void ExitSin([NotNull] DraritixSQL.SinContext context)
        {
        }

        /// <summary>
        /// Three arguments, in text order.
        /// </summary>
        public virtual void EnterSplit_part([NotNull] DraritixSQL.Split_partContext context)
        {
        }

        public virtual void ExitSplit_part([NotNull] DraritixSQL.Split_partContext context)
        {
        }

        public virtual void EnterSql_variant([NotNull] DraritixSQL.Sql_variantContext context)
        {
        }

        public virtual void ExitSql_variant([NotNull] DraritixSQL.Sql_variantContext context)
        {
        }

        public virtual void EnterSqlrowcount([NotNull] DraritixSQL.SqlrowcountContext context)
        {
        }

        public virtual void ExitSqlrowcount([NotNull] DraritixSQL.SqlrowcountContext context)
        {
        }

        public virtual void EnterSqlerrm([NotNull] DraritixSQL.SqlerrmContext context)
        {
        }

        public virtual void ExitSqlerrm([NotNull] DraritixSQL.SqlerrmContext context)
        {
        }

        public virtual void EnterSqlcode([NotNull] DraritixSQL.SqlcodeContext context)
        {
        }

        public virtual void ExitSqlcode([NotNull] DraritixSQL.SqlcodeContext context)
        {
        }

        public virtual void EnterSqrt([NotNull] DraritixSQL.SqrtContext context)
        {
        }

        public virtual void ExitSqrt([NotNull] DraritixSQL.SqrtContext context)
        {
        }

        public virtual void EnterSubstr([NotNull] DraritixSQL.SubstrContext context)
        {
        }

        public virtual void ExitSubstr([NotNull] DraritixSQL.SubstrContext context)
        {
        }

        public virtual void EnterSys_context([NotNull] DraritixSQL.Sys_contextContext context)
        {
        }

        public virtual void ExitSys_context([NotNull] DraritixSQL.Sys_contextContext context)
        {
        }

        public virtual void EnterTan([NotNull] DraritixSQL.TanContext context)
        {
        }

        public virtual void ExitTan([NotNull] DraritixSQL.TanContext context)
        {
        }

        /// <summary>
        /// If this is an operator node, it fires between operand subtrees.
        /// </summary>
        public virtual void EnterTimes([NotNull] DraritixSQL.TimesContext context)
        {
        }

        public virtual void ExitTimes([NotNull] DraritixSQL.TimesContext context)
        {
        }

        public virtual void EnterTranslate([NotNull] DraritixSQL.TranslateContext context)
        {
        }

        public virtual void ExitTranslate([NotNull] DraritixSQL.TranslateContext context)
        {
        }

        public virtual void EnterTranslate_resources([NotNull] DraritixSQL.Translate_resourcesContext context)
        {
        }

        public virtual void ExitTranslate_resources([NotNull] DraritixSQL.Translate_resourcesContext context)
        {
        }

        public virtual void EnterTrim([NotNull] DraritixSQL.TrimContext context)
        {
        }

        public virtual void ExitTrim([NotNull] DraritixSQL.TrimContext context)
        {
        }

        public virtual void EnterTrunc([NotNull] DraritixSQL.TruncContext context)
        {
        }

        public virtual void ExitTrunc([NotNull] DraritixSQL.TruncContext context)
        {
        }

        public virtual void EnterTo_hex([NotNull] DraritixSQL.To_hexContext context)
        {
        }

        public virtual void ExitTo_hex([NotNull] DraritixSQL.To_hexContext context)
        {
        }

        public virtual void EnterUnicode_to_blob([NotNull] DraritixSQL.Unicode_to_blobContext context)
        {
        }

        public virtual void ExitUnicode_to_blob([NotNull] DraritixSQL.Unicode_to_blobContext context)
        {
        }

        public virtual void EnterUnistr([NotNull] DraritixSQL.UnistrContext context)
        {
        }

        public virtual void ExitUnistr([NotNull] DraritixSQL.UnistrContext context)
        {
        }

        public virtual void EnterUpper([NotNull] DraritixSQL.UpperContext context)
        {
        }

        public virtual void ExitUpper([NotNull] DraritixSQL.UpperContext context)
        {
        }

        public virtual void EnterUrldecode([NotNull] DraritixSQL.UrldecodeContext context)
        {
        }

        public virtual void ExitUrldecode([NotNull] DraritixSQL.UrldecodeContext context)
        {
        }

        public virtual void EnterUrlencode([NotNull] DraritixSQL.UrlencodeContext context)
        {
        }

        public virtual void ExitUrlencode([NotNull] DraritixSQL.UrlencodeContext context)
        {
        }

        public virtual void EnterUnix_timestamp([NotNull] DraritixSQL.Unix_timestampContext context)
        {
        }

        public virtual void ExitUnix_timestamp([NotNull] DraritixSQL.Unix_timestampContext context)
        {
        }

        public virtual void EnterUngzip([NotNull] DraritixSQL.UngzipContext context)
        {
        }

        public virtual void ExitUngzip([NotNull] DraritixSQL.UngzipContext context)
        {
        }

        public virtual void EnterZip([NotNull] DraritixSQL.ZipContext context)
        {
        }

        public virtual void ExitZip([NotNull] DraritixSQL.ZipContext context)
        {
        }

        public virtual void EnterXmlcomment([NotNull] DraritixSQL.XmlcommentContext context)
        {
        }

        public virtual void ExitXmlcomment([NotNull] DraritixSQL.XmlcommentContext context)
        {
        }

        public virtual void EnterXmldecode([NotNull] DraritixSQL.XmldecodeContext context)
        {
        }

        public virtual void ExitXmldecode([NotNull] DraritixSQL.XmldecodeContext context)
        {
        }

        public virtual void EnterXmlencode([NotNull] DraritixSQL.XmlencodeContext context)
        {
        }

        public virtual void ExitXmlencode([NotNull] DraritixSQL.XmlencodeContext context)
        {
        }

        public virtual void EnterXmlelement([NotNull] DraritixSQL.XmlelementContext context)
        {
        }

        public virtual void ExitXmlelement([NotNull] DraritixSQL.XmlelementContext context)
        {
        }

        public virtual void EnterXmltransform([NotNull] DraritixSQL.XmltransformContext context)
        {
        }

        public virtual void ExitXmltransform([NotNull] DraritixSQL.XmltransformContext context)
        {
        }

        public virtual void EnterXmlformat([NotNull] DraritixSQL.XmlformatContext context)
        {
        }

        public virtual void ExitXmlformat([NotNull] DraritixSQL.XmlformatContext context)
        {
        }

        /// <summary>
        /// Argument subtrees complete before the Exit.
        /// </summary>
        public virtual void EnterHttpget([NotNull] DraritixSQL.HttpgetContext context)
        {
        }

        public virtual void ExitHttpget([NotNull] DraritixSQL.HttpgetContext context)
        {
        }

        public virtual void EnterHttpget_text([NotNull] DraritixSQL.Httpget_textContext context)
        {
        }

        public virtual void ExitHttpget_text([NotNull] DraritixSQL.Httpget_textContext context)
        {
        }

        /// <summary>
        /// Argument subtrees complete before the Exit.
        /// </summary>
        public virtual void EnterHttppost([NotNull] DraritixSQL.HttppostContext context)
        {
        }

        public virtual void ExitHttppost([NotNull] DraritixSQL.HttppostContext context)
        {
        }

        public virtual void EnterQuarter([NotNull] DraritixSQL.QuarterContext context)
        {
        }

        public virtual void ExitQuarter([NotNull] DraritixSQL.QuarterContext context)
        {
        }

        public virtual void EnterQuote_ident([NotNull] DraritixSQL.Quote_identContext context)
        {
        }

        public virtual void ExitQuote_ident([NotNull] DraritixSQL.Quote_identContext context)
        {
        }

        public virtual void EnterQuote_literal([NotNull] DraritixSQL.Quote_literalContext context)
        {
        }

        public virtual void ExitQuote_literal([NotNull] DraritixSQL.Quote_literalContext context)
        {
        }

        public virtual void EnterQuote_nullable([NotNull] DraritixSQL.Quote_nullableContext context)
        {
        }

        public virtual void ExitQuote_nullable([NotNull] DraritixSQL.Quote_nullableContext context)
        {
        }

        public virtual void EnterUser([NotNull] DraritixSQL.UserContext context)
        {
        }

        public virtual void ExitUser([NotNull] DraritixSQL.UserContext context)
        {
        }

        public virtual void EnterUtcoffset([NotNull] DraritixSQL.UtcoffsetContext context)
        {
        }

        public virtual void ExitUtcoffset([NotNull] DraritixSQL.UtcoffsetContext context)
        {
        }

        public virtual void EnterYear([NotNull] DraritixSQL.YearContext context)
        {
        }

        public virtual void ExitYear([NotNull] DraritixSQL.YearContext context)
        {
        }

        public virtual void EnterTo_array([NotNull] DraritixSQL.To_arrayContext context)
        {
        }

        public virtual void ExitTo_array([NotNull] DraritixSQL.To_arrayContext context)
        {
        }

        public virtual void EnterTo_binary([NotNull] DraritixSQL.To_binaryContext context)
        {
        }

        public virtual void ExitTo_binary([NotNull] DraritixSQL.To_binaryContext context)
        {
        }

        public virtual void EnterTo_boolean([NotNull] DraritixSQL.To_booleanContext context)
        {
        }

        public virtual void ExitTo_boolean([NotNull] DraritixSQL.To_booleanContext context)
        {
        }

        public virtual void EnterTo_char([NotNull] DraritixSQL.To_charContext context)
        {
        }

        public virtual void ExitTo_char([NotNull] DraritixSQL.To_charContext context)
        {
        }

        public virtual void EnterTo_date([NotNull] DraritixSQL.To_dateContext context)
        {
        }

        public virtual void ExitTo_date([NotNull] DraritixSQL.To_dateContext context)
        {
        }

        public virtual void EnterTo_guid([NotNull] DraritixSQL.To_guidContext context)
        {
        }

        public virtual void ExitTo_guid([NotNull] DraritixSQL.To_guidContext context)
        {
        }

        public virtual void EnterTo_number([NotNull] DraritixSQL.To_numberContext context)
        {
        }

        public virtual void ExitTo_number([NotNull] DraritixSQL.To_numberContext context)
        {
        }

        public virtual void EnterZero_blob([NotNull] DraritixSQL.Zero_blobContext context)
        {
        }

        public virtual void ExitZero_blob([NotNull] DraritixSQL.Zero_blobContext context)
        {
        }

        public virtual void EnterZlib_compress([NotNull] DraritixSQL.Zlib_compressContext context)
        {
        }

        public virtual void ExitZlib_compress([NotNull] DraritixSQL.Zlib_compressContext context)
        {
        }

        public virtual void EnterZlib_decompress([NotNull] DraritixSQL.Zlib_decompressContext context)
        {
        }

        public virtual void ExitZlib_decompress([NotNull] DraritixSQL.Zlib_decompressContext context)
        {
        }

        /// <summary>
        /// Date and time keyword nodes, from here through Localtimestamp; they have no argument
        /// subtrees.
        /// </summary>
        public virtual void EnterNow([NotNull] DraritixSQL.NowContext context)
        {
        }

        public virtual void ExitNow([NotNull] DraritixSQL.NowContext context)
        {
        }

        public virtual void EnterUtc([NotNull] DraritixSQL.UtcContext context)
        {
        }

        public virtual void ExitUtc([NotNull] DraritixSQL.UtcContext context)
        {
        }

        public virtual void EnterCurrent_date([NotNull] DraritixSQL.Current_dateContext context)
        {
        }

        public virtual void ExitCurrent_date([NotNull] DraritixSQL.Current_dateContext context)
        {
        }

        public virtual void EnterLocaltime([NotNull] DraritixSQL.LocaltimeContext context)
        {
        }

        public virtual void ExitLocaltime([NotNull] DraritixSQL.LocaltimeContext context)
        {
        }

        public virtual void EnterLocaltimestamp([NotNull] DraritixSQL.LocaltimestampContext context)
        {
        }

        public virtual void ExitLocaltimestamp([NotNull] DraritixSQL.LocaltimestampContext context)
        {
        }

        /// <summary>
        /// If the catalog, schema and table parts are children of this node, their callbacks fire
        /// in that text order inside this pair. The full dotted name should be assembled at Exit.
        /// </summary>
        public virtual void EnterFullTableIdentifier([NotNull] DraritixSQL.FullTableIdentifierContext context)
        {
        }

        public virtual void ExitFullTableIdentifier([NotNull] DraritixSQL.FullTableIdentifierContext context)
        {
        }

        /// <summary>
        /// An optional part; an unqualified name never reaches here.
        /// </summary>
        public virtual void EnterCatalogIdentifier([NotNull] DraritixSQL.CatalogIdentifierContext context)
        {
        }

        public virtual void ExitCatalogIdentifier([NotNull] DraritixSQL.CatalogIdentifierContext context)
        {
        }

        /// <summary>
        /// An optional part; an unqualified name never reaches here.
        /// </summary>
        public virtual void EnterSchemaIdentifier([NotNull] DraritixSQL.SchemaIdentifierContext context)
        {
        }

        public virtual void ExitSchemaIdentifier([NotNull] DraritixSQL.SchemaIdentifierContext context)
        {
        }

        /// <summary>
        /// The table part, which is present in every full identifier.
        /// </summary>
        public virtual void EnterTableIdentifier([NotNull] DraritixSQL.TableIdentifierContext context)
        {
        }

        public virtual void ExitTableIdentifier([NotNull] DraritixSQL.TableIdentifierContext context)
        {
        }

        /// <summary>
        /// Brackets a field reference. Attribute parts, if written, fire as children.
        /// </summary>
        public virtual void EnterFieldIdentifier([NotNull] DraritixSQL.FieldIdentifierContext context)
        {
        }

        public virtual void ExitFieldIdentifier([NotNull] DraritixSQL.FieldIdentifierContext context)
        {
        }

        public virtual void EnterAttributeIdentifier([NotNull] DraritixSQL.AttributeIdentifierContext context)
        {
        }

        public virtual void ExitAttributeIdentifier([NotNull] DraritixSQL.AttributeIdentifierContext context)
        {
        }

        /// <summary>
        /// Brackets an identifier whose text contains a minus sign.
        /// </summary>
        public virtual void EnterIdentifierWithMinus([NotNull] DraritixSQL.IdentifierWithMinusContext context)
        {
        }

        public virtual void ExitIdentifierWithMinus([NotNull] DraritixSQL.IdentifierWithMinusContext context)
        {
        }

        /// <summary>
        /// Identifiers occur under many parents. An override should attach the name to whatever
        /// object the subclass has open at the moment, usually the top of its stack.
        /// </summary>
        public virtual void EnterIdentifier([NotNull] DraritixSQL.IdentifierContext context)
        {
        }

        public virtual void ExitIdentifier([NotNull] DraritixSQL.IdentifierContext context)
        {
        }

        public virtual void EnterRoleIdentifier([NotNull] DraritixSQL.RoleIdentifierContext context)
        {
        }

        public virtual void ExitRoleIdentifier([NotNull] DraritixSQL.RoleIdentifierContext context)
        {
        }

        /// <summary>
        /// A keyword used as a name fires here rather than at EnterIdentifier, so a subclass
        /// collecting names must handle both callbacks.
        /// </summary>
        public virtual void EnterKeywordsAsIdentifierOrAlias(
            [NotNull] DraritixSQL.KeywordsAsIdentifierOrAliasContext context)
        {
        }

        public virtual void ExitKeywordsAsIdentifierOrAlias(
            [NotNull] DraritixSQL.KeywordsAsIdentifierOrAliasContext context)
        {
        }

        /// <summary>
        /// Wraps one of the specific constant nodes below, so both pairs fire for one literal.
        /// </summary>
        public virtual void EnterConstantExpression([NotNull] DraritixSQL.ConstantExpressionContext context)
        {
        }

        public virtual void ExitConstantExpression([NotNull] DraritixSQL.ConstantExpressionContext context)
        {
        }

        /// <summary>
        /// The token text is whatever the lexer matched. Any quote stripping or unescaping is the
        /// subclass's job.
        /// </summary>
        public virtual void EnterStringConstant([NotNull] DraritixSQL.StringConstantContext context)
        {
        }

        public virtual void ExitStringConstant([NotNull] DraritixSQL.StringConstantContext context)
        {
        }

        public virtual void EnterStringLiteral([NotNull] DraritixSQL.StringLiteralContext context)
        {
        }

        public virtual void ExitStringLiteral([NotNull] DraritixSQL.StringLiteralContext context)
        {
        }

        /// <summary>
        /// Brackets a string or character literal; the text is as the lexer matched it.
        /// </summary>
        public virtual void EnterStringOrChar([NotNull] DraritixSQL.StringOrCharContext context)
        {
        }

        public virtual void ExitStringOrChar([NotNull] DraritixSQL.StringOrCharContext context)
        {
        }

        /// <summary>
        /// The amount and the unit arrive as children in text order.
        /// </summary>
        public virtual void EnterIntervalConstant([NotNull] DraritixSQL.IntervalConstantContext context)
        {
        }

        public virtual void ExitIntervalConstant([NotNull] DraritixSQL.IntervalConstantContext context)
        {
        }

        /// <summary>
        /// Parse the text with an explicit format. Culture-dependent parsing can read the same
        /// literal differently on different machines.
        /// </summary>
        public virtual void EnterDatetimeLiteral([NotNull] DraritixSQL.DatetimeLiteralContext context)
        {
        }

        public virtual void ExitDatetimeLiteral([NotNull] DraritixSQL.DatetimeLiteralContext context)
        {
        }

        /// <summary>
        /// Parse the text with CultureInfo.InvariantCulture. Under a culture that uses a comma as
        /// the decimal separator, 1.5 would otherwise fail to parse or be misread.
        /// </summary>
        public virtual void EnterNumericConstant([NotNull] DraritixSQL.NumericConstantContext context)
        {
        }

        public virtual void ExitNumericConstant([NotNull] DraritixSQL.NumericConstantContext context)
        {
        }

        /// <summary>
        /// Wraps True or False, so both pairs fire for one literal.
        /// </summary>
        public virtual void EnterBooleanConstant([NotNull] DraritixSQL.BooleanConstantContext context)
        {
        }

        public virtual void ExitBooleanConstant([NotNull] DraritixSQL.BooleanConstantContext context)
        {
        }

        /// <summary>
        /// A null literal. A subclass pushing values must push a distinct null marker here so that
        /// operand counts stay right.
        /// </summary>
        public virtual void EnterNull([NotNull] DraritixSQL.NullContext context)
        {
        }

        public virtual void ExitNull([NotNull] DraritixSQL.NullContext context)
        {
        }

        /// <summary>
        /// The function spec, arguments and body fire nested inside this pair.
        /// </summary>
        public virtual void EnterPSqlCreateFunction([NotNull] DraritixSQL.PSqlCreateFunctionContext context)
        {
        }

        public virtual void ExitPSqlCreateFunction([NotNull] DraritixSQL.PSqlCreateFunctionContext context)
        {
        }

        /// <summary>
        /// Same structure as the create form.
        /// </summary>
        public virtual void EnterPSqlAlterFunction([NotNull] DraritixSQL.PSqlAlterFunctionContext context)
        {
        }

        public virtual void ExitPSqlAlterFunction([NotNull] DraritixSQL.PSqlAlterFunctionContext context)
        {
        }

        /// <summary>
        /// The name arrives as a child.
        /// </summary>
        public virtual void EnterPSqlDropFunction([NotNull] DraritixSQL.PSqlDropFunctionContext context)
        {
        }

        public virtual void ExitPSqlDropFunction([NotNull] DraritixSQL.PSqlDropFunctionContext context)
        {
        }

        /// <summary>
        /// Arguments arrive in text order, followed by the body.
        /// </summary>
        public virtual void EnterPSqlFunctionSpec([NotNull] DraritixSQL.PSqlFunctionSpecContext context)
        {
        }

        public virtual void ExitPSqlFunctionSpec([NotNull] DraritixSQL.PSqlFunctionSpecContext context)
        {
        }

        /// <summary>
        /// The procedure spec and body fire nested inside this pair.
        /// </summary>
        public virtual void EnterPSqlCreateProcedure([NotNull] DraritixSQL.PSqlCreateProcedureContext context)
        {
        }

        public virtual void ExitPSqlCreateProcedure([NotNull] DraritixSQL.PSqlCreateProcedureContext context)
        {
        }

        /// <summary>
        /// Same structure as the create form.
        /// </summary>
        public virtual void EnterPSqlAlterProcedure([NotNull] DraritixSQL.PSqlAlterProcedureContext context)
        {
        }

        public virtual void ExitPSqlAlterProcedure([NotNull] DraritixSQL.PSqlAlterProcedureContext context)
        {
        }

        /// <summary>
        /// The name arrives as a child.
        /// </summary>
        public virtual void EnterPSqlDropProcedure([NotNull] DraritixSQL.PSqlDropProcedureContext context)
        {
        }

        public virtual void ExitPSqlDropProcedure([NotNull] DraritixSQL.PSqlDropProcedureContext context)
        {
        }

        /// <summary>
        /// Arguments arrive in text order, followed by the body.
        /// </summary>
        public virtual void EnterPSqlProcedureSpec([NotNull] DraritixSQL.PSqlProcedureSpecContext context)
        {
        }

        public virtual void ExitPSqlProcedureSpec([NotNull] DraritixSQL.PSqlProcedureSpecContext context)
        {
        }

        /// <summary>
        /// One argument; its name and type arrive as children.
        /// </summary>
        public virtual void EnterPSqlArgument([NotNull] DraritixSQL.PSqlArgumentContext context)
        {
        }

        public virtual void ExitPSqlArgument([NotNull] DraritixSQL.PSqlArgumentContext context)
        {
        }

        /// <summary>
        /// Reset the argument list here; arguments follow in order.
        /// </summary>
        public virtual void EnterPSqlArgumentList([NotNull] DraritixSQL.PSqlArgumentListContext context)
        {
        }

        public virtual void ExitPSqlArgumentList([NotNull] DraritixSQL.PSqlArgumentListContext context)
        {
        }

        /// <summary>
        /// Variables arrive in text order.
        /// </summary>
        public virtual void EnterPSqlVariableList([NotNull] DraritixSQL.PSqlVariableListContext context)
        {
        }

        public virtual void ExitPSqlVariableList([NotNull] DraritixSQL.PSqlVariableListContext context)
        {
        }

        /// <summary>
        /// A block opens a variable scope. Push a scope here and pop it in ExitPSqlBlock so that
        /// inner declarations do not leak outward.
        /// </summary>
        public virtual void EnterPSqlBlock([NotNull] DraritixSQL.PSqlBlockContext context)
        {
        }

        /// <summary>
        /// Pops the scope pushed in EnterPSqlBlock. Every inner block has already popped its own
        /// scope by now.
        /// </summary>
        public virtual void ExitPSqlBlock([NotNull] DraritixSQL.PSqlBlockContext context)
        {
        }

        /// <summary>
        /// A block variant; scope it the same way as PSqlBlock.
        /// </summary>
        public virtual void EnterPSqlBlockNoBatchSeparator(
            [NotNull] DraritixSQL.PSqlBlockNoBatchSeparatorContext context)
        {
        }

        public virtual void ExitPSqlBlockNoBatchSeparator(
            [NotNull] DraritixSQL.PSqlBlockNoBatchSeparatorContext context)
        {
        }

        /// <summary>
        /// A block variant whose declare section may be absent, in which case no declare callbacks
        /// fire.
        /// </summary>
        public virtual void EnterPSqlBlockOptionalDeclare([NotNull] DraritixSQL.PSqlBlockOptionalDeclareContext context)
        {
        }

        public virtual void ExitPSqlBlockOptionalDeclare([NotNull] DraritixSQL.PSqlBlockOptionalDeclareContext context)
        {
        }

        /// <summary>
        /// Declarations arrive in text order. A later one can refer to an earlier one, but not the
        /// reverse, so they should be added to the current scope as each one exits.
        /// </summary>
        public virtual void EnterPSqlDeclareSection([NotNull] DraritixSQL.PSqlDeclareSectionContext context)
        {
        }

        public virtual void ExitPSqlDeclareSection([NotNull] DraritixSQL.PSqlDeclareSectionContext context)
        {
        }

        /// <summary>
        /// One declaration; its specific kind fires nested inside this pair.
        /// </summary>
        public virtual void EnterPSqlDeclaration([NotNull] DraritixSQL.PSqlDeclarationContext context)
        {
        }

        public virtual void ExitPSqlDeclaration([NotNull] DraritixSQL.PSqlDeclarationContext context)
        {
        }

        /// <summary>
        /// Name and type arrive as children.
        /// </summary>
        public virtual void EnterPSqlItemDeclaration([NotNull] DraritixSQL.PSqlItemDeclarationContext context)
        {
        }

        public virtual void ExitPSqlItemDeclaration([NotNull] DraritixSQL.PSqlItemDeclarationContext context)
        {
        }

        /// <summary>
        /// Statements arrive in text order.
        /// </summary>
        public virtual void EnterPSqlBodyNoBatchSeparator([NotNull] DraritixSQL.PSqlBodyNoBatchSeparatorContext context)
        {
        }

        public virtual void ExitPSqlBodyNoBatchSeparator([NotNull] DraritixSQL.PSqlBodyNoBatchSeparatorContext context)
        {
        }

        /// <summary>
        /// Statements arrive in text order; the exception block, if written, fires after them.
        /// </summary>
        public virtual void EnterPSqlBody([NotNull] DraritixSQL.PSqlBodyContext context)
        {
        }

        public virtual void ExitPSqlBody([NotNull] DraritixSQL.PSqlBodyContext context)
        {
        }

        /// <summary>
        /// Handlers arrive in text order, which is the order they are tried.
        /// </summary>
        public virtual void EnterPSqlExceptionBlock([NotNull] DraritixSQL.PSqlExceptionBlockContext context)
        {
        }

        public virtual void ExitPSqlExceptionBlock([NotNull] DraritixSQL.PSqlExceptionBlockContext context)
        {
        }

        /// <summary>
        /// One named handler; its statements fire inside this pair.
        /// </summary>
        public virtual void EnterPSqlExceptionWhenName([NotNull] DraritixSQL.PSqlExceptionWhenNameContext context)
        {
        }

        public virtual void ExitPSqlExceptionWhenName([NotNull] DraritixSQL.PSqlExceptionWhenNameContext context)
        {
        }

        /// <summary>
        /// The catch-all handler.
        /// </summary>
        public virtual void EnterPSqlExceptionWhenOthers(
            [NotNull] DraritixSQL.PSqlExceptionWhenOthersContext context)
        {
        }

        public virtual void ExitPSqlExceptionWhenOthers(
            [NotNull] DraritixSQL.PSqlExceptionWhenOthersContext context)
        {
        }

        /// <summary>
        /// The specific statement kind fires nested inside this pair.
        /// </summary>
        public virtual void EnterPSqlStatement([NotNull] DraritixSQL.PSqlStatementContext context)
        {
        }

        public virtual void ExitPSqlStatement([NotNull] DraritixSQL.PSqlStatementContext context)
        {
        }

        /// <summary>
        /// A nested block opens a new scope before its statements.
        /// </summary>
        public virtual void EnterPSqlBlockOrStatement([NotNull] DraritixSQL.PSqlBlockOrStatementContext context)
        {
        }

        public virtual void ExitPSqlBlockOrStatement([NotNull] DraritixSQL.PSqlBlockOrStatementContext context)
        {
        }

        /// <summary>
        /// Statements arrive in text order.
        /// </summary>
        public virtual void EnterPSqlBlockOrStatements([NotNull] DraritixSQL.PSqlBlockOrStatementsContext context)
        {
        }

        public virtual void ExitPSqlBlockOrStatements([NotNull] DraritixSQL.PSqlBlockOrStatementsContext context)
        {
        }

        /// <summary>
        /// Brackets an empty procedural statement; it has no children.
        /// </summary>
        public virtual void EnterPSqlNullStatement([NotNull] DraritixSQL.PSqlNullStatementContext context)
        {
        }

        public virtual void ExitPSqlNullStatement([NotNull] DraritixSQL.PSqlNullStatementContext context)
        {
        }

        /// <summary>
        /// Any return expression completes before the Exit.
        /// </summary>
        public virtual void EnterPSqlReturnStatement([NotNull] DraritixSQL.PSqlReturnStatementContext context)
        {
        }

        public virtual void ExitPSqlReturnStatement([NotNull] DraritixSQL.PSqlReturnStatementContext context)
        {
        }

        /// <summary>
        /// The target and the value expression are children; pair them at Exit.
        /// </summary>
        public virtual void EnterPSqlAssignmentStatement(
            [NotNull] DraritixSQL.PSqlAssignmentStatementContext context)
        {
        }

        public virtual void ExitPSqlAssignmentStatement([NotNull] DraritixSQL.PSqlAssignmentStatementContext context)
        {
        }

        /// <summary>
        /// Brackets a continue statement.
        /// </summary>
        public virtual void EnterPSqlContinueStatement([NotNull] DraritixSQL.PSqlContinueStatementContext context)
        {
        }

        public virtual void ExitPSqlContinueStatement([NotNull] DraritixSQL.PSqlContinueStatementContext context)
        {
        }

        /// <summary>
        /// The statement text and any using clause fire as children.
        /// </summary>
        public virtual void EnterPSqlExecuteImmediateStatement(
            [NotNull] DraritixSQL.PSqlExecuteImmediateStatementContext context)
        {
        }

        public virtual void ExitPSqlExecuteImmediateStatement(
            [NotNull] DraritixSQL.PSqlExecuteImmediateStatementContext context)
        {
        }

        /// <summary>
        /// The variant without the statement separator; handle it the same way.
        /// </summary>
        public virtual void EnterPSqlExecuteImmediateStatementNS(
            [NotNull] DraritixSQL.PSqlExecuteImmediateStatementNSContext context)
        {
        }

        public virtual void ExitPSqlExecuteImmediateStatementNS(
            [NotNull] DraritixSQL.PSqlExecuteImmediateStatementNSContext context)
        {
        }

        /// <summary>
        /// Using items arrive in text order, which is their binding order.
        /// </summary>
        public virtual void EnterPSqlExecuteImmediateUsingClause(
            [NotNull] DraritixSQL.PSqlExecuteImmediateUsingClauseContext context)
        {
        }

        public virtual void ExitPSqlExecuteImmediateUsingClause(
            [NotNull] DraritixSQL.PSqlExecuteImmediateUsingClauseContext context)
        {
        }

        /// <summary>
        /// One bound item.
        /// </summary>
        public virtual void EnterPSqlExecuteImmediateUsingItem(
            [NotNull] DraritixSQL.PSqlExecuteImmediateUsingItemContext context)
        {
        }

        public virtual void ExitPSqlExecuteImmediateUsingItem(
            [NotNull] DraritixSQL.PSqlExecuteImmediateUsingItemContext context)
        {
        }

        /// <summary>
        /// The native statement text arrives as a child.
        /// </summary>
        public virtual void EnterPSqlExecuteNativeStatement(
            [NotNull] DraritixSQL.PSqlExecuteNativeStatementContext context)
        {
        }

        public virtual void ExitPSqlExecuteNativeStatement(
            [NotNull] DraritixSQL.PSqlExecuteNativeStatementContext context)
        {
        }

        /// <summary>
        /// The variant without the statement separator.
        /// </summary>
        public virtual void EnterPSqlExecuteNativeStatementNS(
            [NotNull] DraritixSQL.PSqlExecuteNativeStatementNSContext context)
        {
        }

        public virtual void ExitPSqlExecuteNativeStatementNS(
            [NotNull] DraritixSQL.PSqlExecuteNativeStatementNSContext context)
        {
        }

        /// <summary>
        /// Brackets an exit statement.
        /// </summary>
        public virtual void EnterPSqlExitStatement([NotNull] DraritixSQL.PSqlExitStatementContext context)
        {
        }

        public virtual void ExitPSqlExitStatement([NotNull] DraritixSQL.PSqlExitStatementContext context)
        {
        }

        /// <summary>
        /// The label arrives as a child. The target label may appear later in the text, so goto
        /// targets should be resolved at the end of the walk.
        /// </summary>
        public virtual void EnterPSqlGotoStatement([NotNull] DraritixSQL.PSqlGotoStatementContext context)
        {
        }

        public virtual void ExitPSqlGotoStatement([NotNull] DraritixSQL.PSqlGotoStatementContext context)
        {
        }

        /// <summary>
        /// Labels arrive in text order; see the goto statement.
        /// </summary>
        public virtual void EnterPSqlLabelStatement([NotNull] DraritixSQL.PSqlLabelStatementContext context)
        {
        }

        public virtual void ExitPSqlLabelStatement([NotNull] DraritixSQL.PSqlLabelStatementContext context)
        {
        }

        /// <summary>
        /// The condition, the then statements, any elsif branches and any else branch arrive in
        /// text order.
        /// </summary>
        public virtual void EnterPSqlIfStatement([NotNull] DraritixSQL.PSqlIfStatementContext context)
        {
        }

        public virtual void ExitPSqlIfStatement([NotNull] DraritixSQL.PSqlIfStatementContext context)
        {
        }

        /// <summary>
        /// One elsif branch, nested inside the if pair.
        /// </summary>
        public virtual void EnterPSqlElsIfExpression([NotNull] DraritixSQL.PSqlElsIfExpressionContext context)
        {
        }

        public virtual void ExitPSqlElsIfExpression([NotNull] DraritixSQL.PSqlElsIfExpressionContext context)
        {
        }

        /// <summary>
        /// Loop nodes open a scope for loop variables; push one here and pop it on exit.
        /// </summary>
        public virtual void EnterPSqlLoopStatement([NotNull] DraritixSQL.PSqlLoopStatementContext context)
        {
        }

        public virtual void ExitPSqlLoopStatement([NotNull] DraritixSQL.PSqlLoopStatementContext context)
        {
        }

        /// <summary>
        /// The loop variable and its bounds arrive before the body.
        /// </summary>
        public virtual void EnterPSqlForNumberLoopStatement(
            [NotNull] DraritixSQL.PSqlForNumberLoopStatementContext context)
        {
        }

        public virtual void ExitPSqlForNumberLoopStatement(
            [NotNull] DraritixSQL.PSqlForNumberLoopStatementContext context)
        {
        }

        /// <summary>
        /// The record variable and its source arrive before the body.
        /// </summary>
        public virtual void EnterPSqlForRecordLoopStatement(
            [NotNull] DraritixSQL.PSqlForRecordLoopStatementContext context)
        {
        }

        public virtual void ExitPSqlForRecordLoopStatement(
            [NotNull] DraritixSQL.PSqlForRecordLoopStatementContext context)
        {
        }

        /// <summary>
        /// The body arrives before the until condition.
        /// </summary>
        public virtual void EnterPSqlRepeatUntilLoopStatement(
            [NotNull] DraritixSQL.PSqlRepeatUntilLoopStatementContext context)
        {
        }

        public virtual void ExitPSqlRepeatUntilLoopStatement(
            [NotNull] DraritixSQL.PSqlRepeatUntilLoopStatementContext context)
        {
        }

        /// <summary>
        /// Branches arrive in text order, even though they may be meant to run at the same time.
        /// </summary>
        public virtual void EnterPSqlParallelStatement([NotNull] DraritixSQL.PSqlParallelStatementContext context)
        {
        }

        public virtual void ExitPSqlParallelStatement([NotNull] DraritixSQL.PSqlParallelStatementContext context)
        {
        }

        /// <summary>
        /// One branch; its statements fire inside this pair.
        /// </summary>
        public virtual void EnterPSqlParallelBranch([NotNull] DraritixSQL.PSqlParallelBranchContext context)
        {
        }

        public virtual void ExitPSqlParallelBranch([NotNull] DraritixSQL.PSqlParallelBranchContext context)
        {
        }

        /// <summary>
        /// The condition arrives before the body.
        /// </summary>
        public virtual void EnterPSqlWhileLoopStatement([NotNull] DraritixSQL.PSqlWhileLoopStatementContext context)
        {
        }

        public virtual void ExitPSqlWhileLoopStatement([NotNull] DraritixSQL.PSqlWhileLoopStatementContext context)
        {
        }

        /// <summary>
        /// Any raised name or message arrives as a child.
        /// </summary>
        public virtual void EnterPSqlRaiseStatement([NotNull] DraritixSQL.PSqlRaiseStatementContext context)
        {
        }

        public virtual void ExitPSqlRaiseStatement([NotNull] DraritixSQL.PSqlRaiseStatementContext context)
        {
        }

        /// <summary>
        /// Arguments arrive in text order.
        /// </summary>
        public virtual void EnterPSqlFunctionOrProcedureStatement(
            [NotNull] DraritixSQL.PSqlFunctionOrProcedureStatementContext context)
        {
        }

        public virtual void ExitPSqlFunctionOrProcedureStatement(
            [NotNull] DraritixSQL.PSqlFunctionOrProcedureStatementContext context)
        {
        }

        /// <summary>
        /// The variant without the statement separator.
        /// </summary>
        public virtual void EnterPSqlFunctionOrProcedureStatementNS(
            [NotNull] DraritixSQL.PSqlFunctionOrProcedureStatementNSContext context)
        {
        }

        public virtual void ExitPSqlFunctionOrProcedureStatementNS(
            [NotNull] DraritixSQL.PSqlFunctionOrProcedureStatementNSContext context)
        {
        }

        /// <summary>
        /// Arguments arrive in text order.
        /// </summary>
        public virtual void EnterPSqlPackageProcedureStatement(
            [NotNull] DraritixSQL.PSqlPackageProcedureStatementContext context)
        {
        }

        public virtual void ExitPSqlPackageProcedureStatement(
            [NotNull] DraritixSQL.PSqlPackageProcedureStatementContext context)
        {
        }

        /// <summary>
        /// The variant without the statement separator.
        /// </summary>
        public virtual void EnterPSqlPackageProcedureStatementNS(
            [NotNull] DraritixSQL.PSqlPackageProcedureStatementNSContext context)
        {
        }

        public virtual void ExitPSqlPackageProcedureStatementNS(
            [NotNull] DraritixSQL.PSqlPackageProcedureStatementNSContext context)
        {
        }

        /// <summary>
        /// Variable references can be resolved against the scope stack here, innermost scope first.
        /// </summary>
        public virtual void EnterPSqlVariableName([NotNull] DraritixSQL.PSqlVariableNameContext context)
        {
        }

        public virtual void ExitPSqlVariableName([NotNull] DraritixSQL.PSqlVariableNameContext context)
        {
        }

        /// <summary>
        /// Brackets a procedural data type.
        /// </summary>
        public virtual void EnterPSqlDataType([NotNull] DraritixSQL.PSqlDataTypeContext context)
        {
        }

        public virtual void ExitPSqlDataType([NotNull] DraritixSQL.PSqlDataTypeContext context)
        {
        }

        /// <summary>
        /// Runs for every rule node just before that rule's own Enter, so an override here sees all
        /// rules uniformly. A depth counter incremented here gives the starting context 1 and its
        /// children 2. Overrides in a subclass must use override rather than new: with new, the
        /// walker's interface call still reaches this empty method.
        /// </summary>
        public virtual void EnterEveryRule([NotNull] Antlr4.Runtime.ParserRuleContext context)
        {
        }

        /// <summary>
        /// Runs after each rule's own Exit. Decrementing a depth counter here returns it to 0 once
        /// the starting context exits.
        /// </summary>
        public virtual void ExitEveryRule([NotNull] Antlr4.Runtime.ParserRuleContext context)
        {
        }

        /// <summary>
        /// Called for each token leaf, between its parent rule's Enter and Exit and in source
        /// order. node.Symbol gives the token with its type, line and column, and node.GetText()
        /// gives its text.
        /// </summary>
        public virtual void VisitTerminal([NotNull] Antlr4.Runtime.Tree.ITerminalNode node)
        {
        }

        /// <summary>
        /// Called for nodes that the parser's error recovery put into the tree, such as tokens it
        /// skipped or ones it inserted for missing input. Reaching here means the input had syntax
        /// errors, so a subclass can record that and treat its results with care.
        /// </summary>
        public virtual void VisitErrorNode([NotNull] Antlr4.Runtime.Tree.IErrorNode node)
        {
        }
    }
}
