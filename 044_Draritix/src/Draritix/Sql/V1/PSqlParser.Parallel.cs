/*
 * Turns the PSQL parallel constructs into expression trees that call PSqlParallel runtime methods:
 * the parallel block statement, the parallel numeric FOR loop and the parallel record FOR loop.
 * Each entry point first checks the license and parses the optional degree and SAVE flag. It then
 * parses every branch or loop body in a child scope that shares one PSqlParallelParseAnalysis, and
 * compiles each into a standalone Projection delegate over the same twelve runtime parameters. The
 * analysis is validated only after all units are parsed. The compiled delegates, a
 * PSqlParallelSpec and any loop inputs are then passed as constants to the runtime call. EXIT and
 * CONTINUE are also resolved here against the scope's label-target stacks.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Draritix.Basics;
using Draritix.Data;
using static System.Linq.Expressions.Expression;
using static Draritix.Sql.V1.PSqlRuntimeParameters;

namespace Draritix.Sql.V1;

internal static partial class PSqlParser
{
	/// <summary>
	/// Throws a DraritixLicenceException, with translated message and hint, when the
	/// "DraritixSqlParallel" module is not licensed. Each of the three parallel entry points calls
	/// this before doing any parsing.
	/// </summary>
	private static void CheckParallelLicensed(
		GlobalState owner,
		ExecutionOptions executionOptions)
	{
		if (!
				LicenseUtility.IsModuleLicensed(
					owner,
					executionOptions,
					"DraritixSqlParallel"))
			throw
				new
					DraritixLicenceException(
						owner,
						executionOptions,
						"itgenpsp004",
						Helpers
							.Translations
							.GetTranslationOfKey(
								owner,
								executionOptions,
								"fenladex_sql_psp004_msg"),
						Helpers
							.Translations
							.GetTranslationOfKey(
								owner,
								executionOptions,
								"fenladex_sql_psp004_hint"));
	}

	/// <summary>
	/// Returns null when the statement has no max-degree clause, so PSqlParallelSpec receives no
	/// explicit degree. Otherwise the text must parse as a whole number from 1 to int.MaxValue. For
	/// example, "4" and "4.0" both give 4, and "1,000" gives 1000 because NumberStyles.Number
	/// allows the invariant thousands separator. "0", "2.5" and "-3" throw itgenpsp030.
	/// </summary>
	private static int? ParseParallelDegree(
		GlobalState owner,
		ExecutionOptions executionOptions,
		DraritixSQL.NumericConstantContext maxDegree)
	{
		if (maxDegree == null)
			return null;

		string maxDegreeText =
			maxDegree.GetText();

		// The || chain short-circuits, so when parsing fails the range and truncation tests never
		// run. The Truncate comparison rejects any fractional part.
		if (!
				decimal
					.TryParse(
						maxDegreeText,
						NumberStyles.Number,
						CultureInfo.InvariantCulture,
						out var maxDegreeParsed) ||
			maxDegreeParsed < decimal.One ||
			maxDegreeParsed > int.MaxValue ||
			maxDegreeParsed !=
				decimal
					.Truncate(maxDegreeParsed))
			throw
				new
					ValidationException(
						owner,
						executionOptions,
						"itgenpsp030",
						(Helpers
							.Translations
							.GetTranslationOfKey(
								owner,
								executionOptions,
								"fenladex_sql_psp006_msg_par1_2"))
						.FormatSafe(
							maxDegreeText),
						Helpers
							.Translations
							.GetTranslationOfKey(
								owner,
								executionOptions,
								"fenladex_sql_psp006_hint_3"));

		// The range checks above guarantee that this cast neither overflows nor drops a fraction.
		return
			(int)
				maxDegreeParsed;
	}

	/// <summary>
	/// Wraps a parsed body in a Projection delegate and compiles it immediately. The parameter list
	/// is the same twelve expressions, in the same order, that GetParallelRuntimeArguments returns.
	/// Any references inside the body to these ParameterExpression objects are therefore bound by
	/// this lambda.
	/// </summary>
	private static Projection CompileParallelUnit(
		GlobalState owner,
		ExecutionOptions executionOptions,
		Expression body,
		string name)
	{
		// Ending the block with a null object constant gives it an object result. This lets a void
		// body satisfy the Projection return type.
		Expression unitBody =
			Expression
				.Block(
					typeof(object),
					body,
					Expression
						.Constant(
							null,
							typeof(object)));

		return
			Expression
				.Lambda<Projection>(
					unitBody,
					name,
					[
						TransformToExpression.OwnerParameterExpression,
						TransformToExpression.ExecutionOptionsParameterExpression,
						TransformToExpression.SqlExecutionStepParameterExpression,
						TransformToExpression.SparseArrayPoolParameterExpression,
						TransformToExpression.QueryStateParameterExpression,
						TransformToExpression.RowParameterExpression,
						SparseArrayParameter,
						JsonSchemasParameter,
						ObjectArraysParameter,
						AwsS3ClientParameter,
						BufferPoolParameter,
						CsvShimQueryStateParameter
					])
				.Compile();

	}

	/// <summary>
	/// Returns a new list on each call, so each caller can append its own trailing arguments. The
	/// shared prefix makes the outer Execute* call pass its own parameters through in the order the
	/// compiled units declare them.
	/// </summary>
	private static List<Expression> GetParallelRuntimeArguments()
	{
		return
			[
				TransformToExpression.OwnerParameterExpression,
				TransformToExpression.ExecutionOptionsParameterExpression,
				TransformToExpression.SqlExecutionStepParameterExpression,
				TransformToExpression.SparseArrayPoolParameterExpression,
				TransformToExpression.QueryStateParameterExpression,
				TransformToExpression.RowParameterExpression,
				SparseArrayParameter,
				JsonSchemasParameter,
				ObjectArraysParameter,
				AwsS3ClientParameter,
				BufferPoolParameter,
				CsvShimQueryStateParameter
			];
	}

	/// <summary>
	/// Builds the call for a parallel block: each branch becomes its own compiled Projection,
	/// labelled or numbered. Every branch's copy-back slots come from one shared analysis that
	/// starts from the parent scope's variable index snapshot.
	/// </summary>
	internal static Expression ParseParallelStatement(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep sqlExecutionStep,
		DraritixSQL.PSqlParallelStatementContext ctx,
		PSqlScope parentScope,
		QueryPlanState queryPlanState)
	{
		CheckParallelLicensed(
			owner,
			executionOptions);

		int? degree =
			ParseParallelDegree(
				owner,
				executionOptions,
				ctx.maxDegree);

		// SAVE is a flag on the spec, true only when the keyword is present.
		bool save =
			ctx.SAVE() != null;

		var branchContexts =
			ctx.pSqlParallelBranch();

		var analysis =
			new PSqlParallelParseAnalysis(
				parentScope.VariableIndexSnapshot,
				isLoopBody: false,
				sourceDescription: "the parallel statement");

		var branchProjections =
			new Projection[branchContexts.Length];

		var branchLabels =
			new string[branchContexts.Length];

		// Branch labels must be unique under the column-name comparer. Unlabelled branches are not
		// added here, so any number of them may coexist.
		var definedDescriptions =
			new HashSet<string>(SqlUtility.ColumnNameComparer);

		for (var branchIndex = 0;
		     branchIndex < branchContexts.Length;
		     branchIndex++)
		{
			DraritixSQL.PSqlParallelBranchContext branchContext =
				branchContexts[branchIndex];

			string label = null;

			if (branchContext.pSqlLabelStatement() != null)
			{
				label =
					TransformToExpression
						.ParseVariableName(
							owner,
							executionOptions,
							sqlExecutionStep,
							branchContext.pSqlLabelStatement().labelName);

				// ParseVariableName may yield null, and a null label is then treated like a
				// missing one.
				if (label != null)
					if (!
							definedDescriptions
								.Add(
									label))
						throw
							new
								ValidationException(
									owner,
									executionOptions,
									"itgenpsp019",
									Helpers
										.Translations
										.GetTranslationOfKey(
											owner,
											executionOptions,
											"fenladex_sql_psp019_msg_par1")
										.FormatSafe(
											label),
									Helpers
										.Translations
										.GetTranslationOfKey(
											owner,
											executionOptions,
											"fenladex_sql_psp019_hint"));
			}

			branchLabels[branchIndex] = label;

			// Each branch gets its own SQL context string, built from the "ParallelBranch" kind
			// and the label.
			string sqlContext =
				DataUtility
					.GetSqlContext(
						owner,
						executionOptions,
						"ParallelBranch",
						label);

			// The scope is disposed at the end of each iteration, after the branch has been parsed
			// and compiled.
			using var branchScope =
				new PSqlScope(
					owner,
					executionOptions,
					sqlExecutionStep,
					parentScope,
					null,
					null,
					null,
					sqlContext,
					resetTargets: true);

			// All branches record into the same analysis, and the ordinal tells it which branch
			// the variable use belongs to.
			branchScope.ParallelAnalysis = analysis;
			branchScope.ParallelBranchOrdinal = branchIndex;

			DraritixSQL.PSqlBlockNoBatchSeparatorContext blockContext =
				branchContext.pSqlBlockNoBatchSeparator();

			Expression branchBody =
				ParsePSqlBlock(
					owner,
					executionOptions,
					sqlExecutionStep,
					blockContext.pSqlDeclareSection(),
					blockContext.pSqlBodyNoBatchSeparator(),
					branchScope,
					queryPlanState);

			// Delegate names are one-based, so the third branch compiles as LambdaParallelBranch3.
			branchProjections[branchIndex] =
				CompileParallelUnit(
					owner,
					executionOptions,
					branchBody,
					$"LambdaParallelBranch{branchIndex + 1}");
		}

		var branchDescriptions =
			new string[branchContexts.Length];

		// Descriptions feed the analysis error messages. An unlabelled branch at index 2 is
		// described as "branch #3". The N0 format adds group separators in the current culture
		// once the count passes 999.
		for (var branchIndex = 0;
		     branchIndex < branchContexts.Length;
		     branchIndex++)
			branchDescriptions[branchIndex] =
				branchLabels[branchIndex] ?? $"branch #{branchIndex + 1:N0}";

		// This validation can only run once every branch has been parsed into the shared analysis.
		// The result holds one int array per branch, indexed by branch ordinal.
		int[][] copyBackSlots =
			analysis
				.ValidateAndGetCopyBackSlots(
					owner,
					executionOptions,
					branchContexts.Length,
					branchDescriptions);

		// Each spec bundles a branch's delegate, label, ordinal and copy-back slots for the
		// runtime.
		var branchSpecs =
			new PSqlParallelBranchSpec[branchContexts.Length];

		for (var branchIndex = 0;
		     branchIndex < branchContexts.Length;
		     branchIndex++)
			branchSpecs[branchIndex] =
				new
					PSqlParallelBranchSpec(
						branchProjections[branchIndex],
						branchLabels[branchIndex],
						branchIndex,
						copyBackSlots[branchIndex]);

		// The spec carries the parent scope's Manager together with the parsed degree and SAVE
		// flag.
		var parallelSpec =
			new
				PSqlParallelSpec(
					parentScope.Manager,
					degree,
					save,
					sourceDescription: "the parallel statement");

		// The spec and the branch array follow the twelve shared arguments, in the order
		// ExecuteCompoundMethodInfo declares.
		List<Expression> executeCompoundArguments =
			GetParallelRuntimeArguments();

		executeCompoundArguments
			.Add(
				Constant(
					parallelSpec));

		executeCompoundArguments
			.Add(
				Constant(
					branchSpecs));

		return
			Call(
				PSqlParallel.ExecuteCompoundMethodInfo,
				executeCompoundArguments);
	}

	/// <summary>
	/// Builds the call for a parallel numeric FOR loop. REVERSE is rejected with itgenpsp005. The
	/// index variable is declared as a decimal in the enclosing scope before the body is parsed, so
	/// the body can refer to it. Bounds and step are converted to decimal and passed along with the
	/// index variable's slot.
	/// </summary>
	private static Expression ParseParallelForNumberLoop(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep sqlExecutionStep,
		DraritixSQL.PSqlForNumberLoopStatementContext ctx,
		PSqlScope scope,
		QueryPlanState queryPlanState,
		int startVariableIndex,
		Expression lowerBound,
		Expression upperBound,
		Expression step)
	{
		CheckParallelLicensed(
			owner,
			executionOptions);

		if (ctx.REVERSE() != null)
			throw
				new
					ValidationException(
						owner,
						executionOptions,
						"itgenpsp005",
						Helpers
							.Translations
							.GetTranslationOfKey(
								owner,
								executionOptions,
								"fenladex_sql_psp005_msg"),
						Helpers
							.Translations
							.GetTranslationOfKey(
								owner,
								executionOptions,
								"fenladex_sql_psp005_hint"));

		int? degree =
			ParseParallelDegree(
				owner,
				executionOptions,
				ctx.maxDegree);

		bool save =
			ctx.SAVE() != null;

		// Loop-body analysis starts from the variable index that the caller captured before the
		// loop's own declarations.
		var analysis =
			new PSqlParallelParseAnalysis(
				startVariableIndex,
				isLoopBody: true,
				sourceDescription: "the parallel numeric loop");

		string intendedIndexVariableName =
			TransformToExpression
				.ParseVariableName(
					owner,
					executionOptions,
					sqlExecutionStep,
					ctx.index);

		// The index variable must exist in the scope before ParseParallelLoopBody runs, or
		// references to it in the body would not resolve.
		var indexVariable =
			AddVariable(
				owner,
				executionOptions,
				sqlExecutionStep,
				ctx,
				scope,
				null,
				intendedIndexVariableName,
				"decimal",
				"number",
				typeof(decimal));

		Projection loopBody =
			ParseParallelLoopBody(
				owner,
				executionOptions,
				sqlExecutionStep,
				ctx.pSqlBlockOrStatements(),
				scope,
				queryPlanState,
				analysis,
				"LambdaParallelNumberLoopBody");

		// The slots returned here are not kept. The call is made for its validation, with the
		// whole body counted as one unit.
		analysis
			.ValidateAndGetCopyBackSlots(
				owner,
				executionOptions,
				1,
				["the loop body"]);

		var parallelSpec =
			new
				PSqlParallelSpec(
					scope.Manager,
					degree,
					save,
					sourceDescription: "the parallel numeric loop");

		List<Expression> executeArguments =
			GetParallelRuntimeArguments();

		// These six trailing arguments follow the shared prefix in the order
		// ExecuteForNumberLoopMethodInfo expects: lower bound, upper bound, step, index slot, spec
		// and body.
		executeArguments
			.Add(
				Convert(
					lowerBound,
					typeof(decimal)));

		executeArguments
			.Add(
				Convert(
					upperBound,
					typeof(decimal)));

		executeArguments
			.Add(
				Convert(
					step,
					typeof(decimal)));

		// Only the slot number of the index variable is passed, as a constant.
		executeArguments
			.Add(
				Constant(
					indexVariable.Index));

		executeArguments
			.Add(
				Constant(
					parallelSpec));

		executeArguments
			.Add(
				Constant(
					loopBody));

		return
			Call(
				PSqlParallel.ExecuteForNumberLoopMethodInfo,
				executeArguments);
	}

	/// <summary>
	/// Builds the call for a parallel record FOR loop. The data set expression is evaluated when
	/// the generated call runs. The field-to-variable map is embedded as a constant for the runtime
	/// to use per record.
	/// </summary>
	private static Expression ParseParallelForRecordLoop(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep sqlExecutionStep,
		DraritixSQL.PSqlForRecordLoopStatementContext ctx,
		PSqlScope scope,
		QueryPlanState queryPlanState,
		int startVariableIndex,
		Expression getDataSetExpression,
		Dictionary<int, PSqlVariable> fieldsToVariables)
	{
		CheckParallelLicensed(
			owner,
			executionOptions);

		int? degree =
			ParseParallelDegree(
				owner,
				executionOptions,
				ctx.maxDegree);

		bool save =
			ctx.SAVE() != null;

		var analysis =
			new PSqlParallelParseAnalysis(
				startVariableIndex,
				isLoopBody: true,
				sourceDescription: "the parallel record loop");

		// The record loop skips the REVERSE check and declares no index variable here. Its field
		// variables arrive already mapped in fieldsToVariables.
		Projection loopBody =
			ParseParallelLoopBody(
				owner,
				executionOptions,
				sqlExecutionStep,
				ctx.pSqlBlockOrStatements(),
				scope,
				queryPlanState,
				analysis,
				"LambdaParallelRecordLoopBody");

		analysis
			.ValidateAndGetCopyBackSlots(
				owner,
				executionOptions,
				1,
				["the loop body"]);

		var parallelSpec =
			new
				PSqlParallelSpec(
					scope.Manager,
					degree,
					save,
					sourceDescription: "the parallel record loop");

		List<Expression> executeArguments =
			GetParallelRuntimeArguments();

		// The argument order after the shared prefix is data set, field map, spec and body,
		// matching ExecuteForRecordLoopMethodInfo.
		executeArguments
			.Add(
				getDataSetExpression);

		executeArguments
			.Add(
				Constant(
					fieldsToVariables));

		executeArguments
			.Add(
				Constant(
					parallelSpec));

		executeArguments
			.Add(
				Constant(
					loopBody));

		return
			Call(
				PSqlParallel.ExecuteForRecordLoopMethodInfo,
				executeArguments);
	}

	/// <summary>
	/// Compiles one loop iteration as a standalone delegate. A normal finish, or a CONTINUE, jumps
	/// to the end label and returns. An EXIT instead lands on the exit label, calls RequestLoopExit
	/// with the owner and execution options, and then falls through to the end.
	/// </summary>
	private static Projection ParseParallelLoopBody(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep sqlExecutionStep,
		DraritixSQL.PSqlBlockOrStatementsContext bodyContext,
		PSqlScope scope,
		QueryPlanState queryPlanState,
		PSqlParallelParseAnalysis analysis,
		string lambdaName)
	{
		string sqlContext =
			DataUtility
				.GetSqlContext(
					owner,
					executionOptions,
					"ParallelLoopBody",
					null);

		string sqlContextEnd =
			DataUtility
				.GetSqlContext(
					owner,
					executionOptions,
					"ParallelLoopBodyEnd",
					null);

		// The continue target is named by the "ParallelLoopBodyEnd" context, and the exit target
		// by the "ParallelLoopBodyExit" context.
		LabelTarget continueTarget =
			Label(
				typeof(void),
				sqlContextEnd);

		string sqlContextExit =
			DataUtility
				.GetSqlContext(
					owner,
					executionOptions,
					"ParallelLoopBodyExit",
					null);

		LabelTarget exitTarget =
			Label(
				typeof(void),
				sqlContextExit);

		using var bodyScope =
			new PSqlScope(
				owner,
				executionOptions,
				sqlExecutionStep,
				scope,
				null,
				null,
				null,
				sqlContext,
				resetTargets: true);

		bodyScope.ParallelAnalysis = analysis;
		// A loop body is a single unit for the analysis, so its ordinal is always 0.
		bodyScope.ParallelBranchOrdinal = 0;
		// Pushing these targets makes ParseExit and ParseContinue inside the body jump to the
		// labels defined below.
		bodyScope.ExitLoopLabelTargets.Push(exitTarget);
		bodyScope.ContinueLoopLabelTargets.Push(continueTarget);

		// The explicit Goto skips the exit label and the RequestLoopExit call, so they run only
		// when an EXIT breaks out of the body.
		var unitBody =
			Block(
				ParseLoopBodyWithMemoResets(
					owner,
					executionOptions,
					sqlExecutionStep,
					bodyContext,
					bodyScope,
					queryPlanState),
				Goto(
					continueTarget),
				Label(
					exitTarget),
				Call(
					PSqlParallel.RequestLoopExitMethodInfo,
					TransformToExpression.OwnerParameterExpression,
					TransformToExpression.ExecutionOptionsParameterExpression),
				Label(
					continueTarget));

		return CompileParallelUnit(owner, executionOptions, unitBody, lambdaName);
	}

	/// <summary>
	/// Builds a query tree and plan for a SELECT in PSQL mode, then returns the plan's output
	/// fields. The plan's parameters are every variable in scope, by qualified name and .NET type
	/// with a null value, followed by the scope's own parameters when these are not null.
	/// </summary>
	private static IEnumerable<DatabaseColumn> GetFieldsForSelectStatement(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep sqlExecutionStep,
		PSqlScope scope,
		DraritixSQL.SelectStatementContext ctx,
		QueryPlanState queryPlanState)
	{
		var queryTree =
			QueryTree
				.CreateFrom(
					owner,
					executionOptions,
					sqlExecutionStep,
					scope.Manager,
					ctx,
					new
						ExecutionEnvironment(
							owner,
							executionOptions,
							sqlExecutionStep,
							QueryMode.PSQL,
							scope),
					queryPlanState);

		var queryPlan =
			QueryPlan
				.CreateFrom(
					owner,
					executionOptions,
					sqlExecutionStep,
					queryTree,
					scope.Manager,
					new
						ParameterList(
							owner,
							executionOptions,
							scope
								.VariablesInScope
								.Select(
									v =>
										new
											Parameter(
												owner,
												executionOptions,
												v.QualifiedName,
												v.FieldDefinition.DotnetDataType,
												null)

								)
								.Concat(
									scope.Parameters ??
									Enumerable.Empty<Parameter>())),
					null,
					queryPlanState,
					null);

		return queryPlan.GetFields(
			owner,
			executionOptions,
			sqlExecutionStep);
	}

	/// <summary>
	/// Compiles EXIT as a break to the innermost loop exit target. Outside any loop the stack is
	/// empty, and itgenpse011 is thrown with a position prefix for the statement. An optional
	/// condition makes the break conditional.
	/// </summary>
	internal static Expression ParseExit(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep sqlExecutionStep,
		DraritixSQL.PSqlExitStatementContext ctx,
		PSqlScope scope,
		QueryPlanState queryPlanState)
	{
		var exitTarget =
			scope.ExitLoopLabelTargets.PeekOrDefault();

		if (exitTarget == null)
			throw
				new
					ValidationException(
						owner,
						executionOptions,
						"itgenpse011",
						(Helpers
								.Translations
								.GetTranslationOfKey(
									owner,
									executionOptions,
									"fenladex_sql_pse011_user_message_par2"))
							.FormatSafe(
								ExpressionUtility.GetPrefixForErrorMessage(
									owner,
									executionOptions,
									ctx)));

		Expression exitExpression =
			Break(
				exitTarget);

		Expression exitWithOptionalContext;

		if (ctx.condition != null)
		{
			var sqlToLinqTransformer =
				scope
					.ExpressionParser
					.Transform;

			Expression conditionExpression =
				sqlToLinqTransformer
					.VisitExpression(
						ctx.condition)
					.Expression;

			// The condition is coerced to bool?, and a null result counts as false. An EXIT WHEN
			// whose condition evaluates to null therefore does not exit.
			conditionExpression =
				Coalesce(
					Coerce
						.Convert(
							owner,
							executionOptions,
							sqlExecutionStep,
							scope.Manager,
							conditionExpression,
							typeof(bool?)),
					Constant(
						false,
						typeof(bool)));

			exitWithOptionalContext =
				IfThen(
					conditionExpression,
					exitExpression);
		}
		else
		{
			exitWithOptionalContext =
				exitExpression;
		}

		return
			exitWithOptionalContext;
	}

	/// <summary>
	/// Compiles CONTINUE as a jump to the innermost continue target, or throws itgenpse027 when
	/// there is none. Inside a parallel loop body that target is the end label, which ends the
	/// current iteration.
	/// </summary>
	internal static Expression ParseContinue(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep sqlExecutionStep,
		DraritixSQL.PSqlContinueStatementContext ctx,
		PSqlScope scope,
		QueryPlanState queryPlanState)
	{
		var continueTarget =
			scope.ContinueLoopLabelTargets.PeekOrDefault();

		if (continueTarget == null)
			throw
				new
					ValidationException(
						owner,
						executionOptions,
						"itgenpse027",
						(Helpers
								.Translations
								.GetTranslationOfKey(
									owner,
									executionOptions,
									"fenladex_sql_pse027_user_message_par1"))
							.FormatSafe(
								ExpressionUtility.GetPrefixForErrorMessage(
									owner,
									executionOptions,
									ctx)));

		Expression continueExpression =
			Continue(
				continueTarget);

		Expression continueWithOptionalContext;

		if (ctx.condition != null)
		{
			var sqlToLinqTransformer =
				scope
					.ExpressionParser
					.Transform;

			Expression conditionExpression =
				sqlToLinqTransformer
					.VisitExpression(
						ctx.condition)
					.Expression;

			// As with EXIT, a null condition is coalesced to false, so the continue is skipped.
			conditionExpression =
				Coalesce(
					Coerce
						.Convert(
							owner,
							executionOptions,
							sqlExecutionStep,
							scope.Manager,
							conditionExpression,
							typeof(bool?)),
					Constant(
						false,
						typeof(bool)));

			continueWithOptionalContext =
				IfThen(
					conditionExpression,
					continueExpression);
		}
		else
		{
			continueWithOptionalContext =
				continueExpression;
		}

		return
			continueWithOptionalContext;
	}

	/// <summary>
	/// Returns the kind of the statement when it is forbidden on a parallel worker; otherwise null.
	/// </summary>
	internal static string GetForbiddenWorkerStatementKind(
		DraritixSQL.SqlStatementContext ctx)
	{
		// Checks run in this fixed order, and the first match wins.
		if (ctx.setStatement() != null)
			return "set";

		if (ctx.useStatement() != null)
			return "use";

		if (ctx.transactionStatement() != null)
			return "transaction statement";

		if (ctx.executeFileStatement() != null)
			return "execute file";

		if (ctx.createOrReplaceViewStatement() != null)
			return "create or replace view";

		if (ctx.dropViewStatement() != null)
			return "drop view";

		// ddlStatement() may be null. The null-conditional then yields null, and the check falls
		// through to the next one.
		if (ctx.ddlStatement()?.alterSessionStatement() != null)
			return "alter session";

		if (ctx.ddlStatement()?.alterDataDictionaryStatement() != null)
			return "alter data dictionary";

		return
			null;
	}
}
