/*
 * Turns parsed IN, NOT IN, BETWEEN, NOT BETWEEN and EXISTS predicates into expression trees, each
 * paired in an ExpressionAndFilter with an optional SimpleFilter that can be pushed down to a
 * column. Each parser first tries a text/date simplification or folds all-constant operands at
 * parse time. Otherwise it emits a call to a runtime helper, passing the owner, execution-options
 * and step parameter expressions plus boxed operands. ParseIn shares pendingInSubqueryConditions
 * with ParseSelectStatement: it sets the field just before parsing the inner SELECT and clears it
 * right after. Every result carries the fields it uses, merged through ConcatUsedFields.
 */
#region usings

using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using Draritix.Basics;
using Draritix.Data;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using static Draritix.Sql.DraritixSQL;
#endregion

namespace Draritix.Sql.V1;

internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
{
	/// <summary>
	/// Handles an explicit value list (inExpressions), a subquery (inSelectStatement), or neither.
	/// The last case has no comparison values and no condition, so it ends in the itgensql057
	/// exception below.
	/// </summary>
	private ExpressionAndFilter ParseIn(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExpressionAndFilter testValueExpression, ExpressionContext[] inExpressions, SelectStatementContext inSelectStatement, bool isNotIn)
	{
		bool neededProcessingOfTestValueExpression;
		Expression resultCondition;
		List<ExpressionAndFilter> cachedComparisonValues;
		bool mayHaveBeenRewrittenTestValue;
		SimpleFilter sequelFilters;

		// pre-check for constant null
		if (inExpressions!=null&&inExpressions.Any())
		{
			// construct as constant
			if (testValueExpression.Expression is ConstantExpression constantExpression)
			{
				// A constant NULL, DBNull or NullDataType test value against a non-empty list
				// gives an unknown result, so the whole predicate becomes a null bool? with no
				// filter.
				if (constantExpression.Value==null||constantExpression.Value is DBNull||constantExpression.Type==typeof(NullDataType))
				{
					return(new ExpressionAndFilter(owner, executionOptions, Expression.Constant(null,typeof(bool?)),null,false,true,true,null,null));
				}
			}
		}

		if (inExpressions != null && inExpressions.Any())
		{
			// Each list item is visited once here, and the cached results are reused by every
			// later step.
			cachedComparisonValues = inExpressions.Select(VisitExpression).ToList();
			// Try to simplify a text/date IN list first.
			if (TrySimplifyTextDateInList(owner, executionOptions, sqlExecutionStep, testValueExpression,
				    cachedComparisonValues, isNotIn, inExpressions[0].Parent as ParserRuleContext,
				    out var inSimplified))
			{
				// The text/date simplifier fully handled the list, so none of the generic
				// processing runs.
				return(inSimplified);
			}
			neededProcessingOfTestValueExpression = false;
			resultCondition = null;
			sequelFilters = null;
			mayHaveBeenRewrittenTestValue = false;
		}
		else if (inSelectStatement!=null)
		{
			// A subquery result is treated as possibly rewriting the test value.
			mayHaveBeenRewrittenTestValue = true;
			sequelFilters = null;

			// Publish the conditions for this IN subquery before parsing the inner SELECT.
			pendingInSubqueryConditions = null;
			if (!isNotIn
				&& inSubqueryConditions != null
				&& inSubqueryConditions.TryGetValue(inSelectStatement, out var innerConditions))
			{
				// Published only for a positive IN that has recorded conditions for this exact
				// SELECT, together with the test value's CLR type.
				pendingInSubqueryConditions = (inSelectStatement, innerConditions, testValueExpression.Expression.Type);
			}
			var inSubSql = ParseSelectStatement(owner, executionOptions, sqlExecutionStep, inSelectStatement, false);
			// Cleared at once so later or sibling SELECTs do not pick up these conditions.
			pendingInSubqueryConditions = null;

			resultCondition = Expression.Call(equalsWithInExtendedMethod,
				OwnerParameterExpression,
				ExecutionOptionsParameterExpression,
				SqlExecutionStepParameterExpression,
				Expression.Constant(queryState.Manager),
				Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, testValueExpression.Expression, typeof(object)),
				Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, inSubSql.Expression, typeof(object)),
				Expression.Constant(isNotIn, typeof(bool))
			);

			if (inSubSql.Data is ResultSet resultSet)
			{
				// A single-column result set can be unpacked into its values; a wider result is
				// compared as a whole.
				if (resultSet.Fields.Count==1)
				{
					// if numeric type cannot hold numbers in a result set, add only the values that hold them, eq for smallint in a filter with values outside smallint range
					if(isNotIn && resultSet.Data.Count > 10000)
					{
						// Use a hash set to keep only the distinct values to not miss duplicates which can be cast upon the first addition.
						var testValueType = InListTargetType(owner, executionOptions, testValueExpression);
						// Converter to the IN target type of the test value; when it is null,
						// values are stored unconverted.
						var coerceInt = Draritix.Data.TypeUtility.GetTypeConverter(owner, executionOptions, null, testValueType, null, null, null);
						// Use SqlValueComparer (not CaseInsensitiveEqualityComparer):
						// distinct-ifying values must not merge by case.
						var uniqueConvertedValues = new HashSet<object>(resultSet.Data.Count, Draritix.Data.SqlUtility.ValueComparer);
						foreach (var row in resultSet.Data)
						{
							// Only the first column of each row is compared.
							var v = row[0];
							var isNull = v==null || v is DBNull;
							// Keep null; drop only non-null value the column type cannot hold.
							if (!isNull && IsNumberTheTypeCannotHold(v, testValueType))
							{
								// A number the target type cannot hold can never equal the test
								// value, so dropping it does not change which rows NOT IN
								// excludes.
								continue;
							}
							// Null stays unconverted so the runtime helper still sees it; other
							// values are converted before deduplication.
							uniqueConvertedValues.Add(isNull || coerceInt == null ? v : coerceInt(v));
						}

						// Returns at once with the prebuilt set as a constant and no pushdown
						// filter, skipping the generic list handling below.
						return(new ExpressionAndFilter(
							owner,
							executionOptions,
							Expression.Call(equalsWithInExtendedMethod,
								OwnerParameterExpression,
								ExecutionOptionsParameterExpression,
								SqlExecutionStepParameterExpression,
								Expression.Constant(queryState.Manager),
								Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, testValueExpression.Expression, typeof(object)),
								Expression.Constant(uniqueConvertedValues, typeof(object)),
								Expression.Constant(isNotIn, typeof(bool))
							),
							null,
							testValueExpression.UsesField,
							false,
							null, null, null,
							ConcatUsedFields(owner, executionOptions, testValueExpression.FieldsUsed)
						));
					}

					// With several rows each first-column value becomes a constant comparison
					// value. With zero rows the result is the constant isNotIn, so IN is false and
					// NOT IN is true.
					if (resultSet.Data.Count > 1)
					{
						var values = resultSet.Data.Select(row => row[0]).ToArray();
						cachedComparisonValues = new List<ExpressionAndFilter>(
							values.Select(v =>
								new ExpressionAndFilter(owner, executionOptions, Expression.Constant(v), v, false, true)
							)
						);
					}
					else if (resultSet.Data.Count == 1)
					{
						// The only check is for a CLR null; a DBNull value goes on as an ordinary
						// constant.
						var value = resultSet.Data[0][0];

						// a single null value yields null.
						if (value == null)
						{
							return(new ExpressionAndFilter(owner, executionOptions, Expression.Constant(null,typeof(bool?)),null,false,true,true,null,null));
						}
						else
						{
							cachedComparisonValues = new List<ExpressionAndFilter>()
							{
								new ExpressionAndFilter(owner, executionOptions, Expression.Constant(value), value, false, true)
							};
						}
					}
					else
					{
						// no rows at all
						return(new ExpressionAndFilter(owner, executionOptions, Expression.Constant(isNotIn), isNotIn, false, true));
					}

					neededProcessingOfTestValueExpression = false;
				}
				else
				{
					// For a multi-column result, the subquery expression itself is the single
					// comparison value.
					cachedComparisonValues = new List<ExpressionAndFilter>()
					{
						inSubSql
					};
					neededProcessingOfTestValueExpression = false;
				}
			}
			else if (inSubSql.Data is HashSet<object> hashSet)
			{
				// A precomputed set is unpacked like a result set; an empty set returns isNotIn as
				// a constant.
				if (hashSet.Count > 1)
				{
					var values = hashSet;
					cachedComparisonValues = new List<ExpressionAndFilter>(
						values.Select(v =>
							new ExpressionAndFilter(owner, executionOptions, Expression.Constant(v), v, false, true)
						)
					);
				}
				else if (hashSet.Count == 1)
				{
					var value = hashSet.First();
					cachedComparisonValues = new List<ExpressionAndFilter>()
					{
						new ExpressionAndFilter(owner, executionOptions, Expression.Constant(value), value, false, true)
					};
				}
				else
				{
					// no values at all
					return(new ExpressionAndFilter(owner, executionOptions, Expression.Constant(isNotIn), isNotIn, false, true));
				}

				neededProcessingOfTestValueExpression = false;
			}
			else
			{
				// Data not known at parse time: the subquery expression is compared at runtime as
				// one value.
				cachedComparisonValues = new List<ExpressionAndFilter>()
				{
					inSubSql
				};
				neededProcessingOfTestValueExpression = false;
			}
		}
		else
		{
			// Neither list nor subquery: everything is cleared, which leads to the exception
			// further down.
			sequelFilters = null;
			neededProcessingOfTestValueExpression = false;
			resultCondition  = null;
			cachedComparisonValues = null;
			mayHaveBeenRewrittenTestValue = false;
		}

		// Simplify: an IN list of only null values yields null.
		if (inSelectStatement==null && cachedComparisonValues!=null && cachedComparisonValues.Count>0 && SimplificationEnabled("in-list"))
		{
			// Only for explicit lists with the "in-list" simplification enabled: e.g. x IN (NULL,
			// NULL) becomes a null bool?.
			if (cachedComparisonValues.All(c => c.Expression is ConstantExpression ce
				              && (ce.Value == null || ce.Value is DBNull)))
			{
				return (Simplified("in-list", new ExpressionAndFilter(owner, executionOptions,
					Expression.Constant(null, typeof(bool?)), null, false, true, true)));
			}
		}

		if (cachedComparisonValues!=null && cachedComparisonValues.Any())
		{
			// True only when every comparison value is a parse-time constant; this selects
			// constant folding, a pushdown filter and a prebuilt set.
			bool isConstant = cachedComparisonValues.All(c => c.Expression is ConstantExpression);

			// Test value and all list values are constant, so the whole IN is evaluated now
			// through SqlEqualsWithInExtended and embedded as a bool? constant.
			if (testValueExpression.Expression is ConstantExpression testValueConstantExpression&&isConstant)
			{
				// Immediately indicate the expression for this 'in' has been processed; no need to invoke a method.
				mayHaveBeenRewrittenTestValue = false;

				var testValueObj = testValueConstantExpression.Value;
				// Deduplicated without a target type (null), so values keep their own types for
				// this comparison.
				var uniqueConstantValues = GetUniqueConstantValues(owner, executionOptions, sqlExecutionStep, cachedComparisonValues, null);

				if (uniqueConstantValues.Count > 0)
				{
					resultCondition =
						Expression.Constant(
							SqlEqualsWithInExtended(
								owner, executionOptions, sqlExecutionStep, queryState.Manager,
								testValueObj,
								uniqueConstantValues,
								isNotIn),
							typeof(bool?));
					sequelFilters = null; // reset subfilers per condition
				}
				else
				{
					resultCondition = Expression.Constant(isNotIn, typeof(bool)); // no values: IN is false, NOT IN is true
					sequelFilters = null; // reset subfilers per condition
				}
			}
			else
			{
				// The test value may be rewritten when either side reads a field.
				mayHaveBeenRewrittenTestValue = testValueExpression.UsesField || cachedComparisonValues.Any(c=>c.UsesField);

				if (isConstant)
				{
					// A pushdown filter is built only when the test value is a database column and
					// every list value is constant.
					if (testValueExpression.Data is DatabaseColumn testValueDatabaseColumns)
					{
						var testValues = GetUniqueConstantValues(
							owner,
							executionOptions,
							sqlExecutionStep,
							cachedComparisonValues,
							null);

						// IN with numeric literals on a smaller column type: drop the
						// out-of-range literals instead of wrapping values, which would
						// collapse every literal into the column boundary.
						var inListTargetType = InListTargetType(owner, executionOptions, testValueExpression);
						// If IsNumberTheTypeCannotHold reports that a literal does not fit the
						// column's target type, that literal is filtered out. With x IN (1,
						// 70000), for example, 70000 is dropped and only 1 remains, which gives an
						// Equals filter.
						var hasOutOfRangeLiteral = testValues.Any(v => IsNumberTheTypeCannotHold(v, inListTargetType));
						if (hasOutOfRangeLiteral)
						{
							// SqlValueComparer: in-range literal set must stay by value.
							testValues = new HashSet<object>(
								testValues.Where(v => !IsNumberTheTypeCannotHold(v, inListTargetType)),
								Draritix.Data.SqlUtility.ValueComparer);
						}

						// Every literal was dropped, so no filter is built; the runtime call still
						// decides each row.
						if (testValues.Count == 0 && hasOutOfRangeLiteral)
						{
							// every literal outside the column type: no matching rows
							sequelFilters = null;
						}
						else if (testValues.Count == 0)
						{
							// An empty set with no dropped literals: NOT IN gets no filter, and IN
							// gets a Contains filter with the value false.
							if (isNotIn)
							{
								sequelFilters = null;
							}
							else
							{
								sequelFilters = new SimpleFilter(owner, executionOptions, testValueDatabaseColumns, CompareOperator.Contains, false);
							}
						}
						else if (testValues.Count == 1)
						{
							var value = testValues.FirstOrDefault();
							// A single null value gives no filter, because equality with null
							// cannot be pushed down.
							if (value != null)
							{
								sequelFilters = new SimpleFilter(owner, executionOptions, testValueDatabaseColumns, isNotIn ? CompareOperator.NotEqual : CompareOperator.Equals, value);
							}
							else
							{
								sequelFilters = null;
							}
						}
						else
						{
							// Two or more values give an In or NotIn filter over the whole set.
							sequelFilters = new SimpleFilter(owner, executionOptions, testValueDatabaseColumns, isNotIn ? CompareOperator.NotIn : CompareOperator.In, testValues);
						}
					}
					else
					{
						// The test value is not a plain column, so there is nothing to push down.
						sequelFilters = null;
					}
				}
				else
				{
					// Non-constant list values are known only at runtime, so no filter is built.
					sequelFilters = null;
				}

				// x IN (NULL) or x NOT IN (NULL) gives null directly without calling any helper.
				if (cachedComparisonValues.Count == 1 && !neededProcessingOfTestValueExpression && cachedComparisonValues[0].Expression is ConstantExpression inValueConstantExpression && (inValueConstantExpression.Value == null || inValueConstantExpression.Value is DBNull))
				{
					// Intentionally null; no further processing necessary.

					resultCondition = Expression.Constant(null, typeof(bool?));
				}
				else if (cachedComparisonValues.Count == 1)
				{
					if (neededProcessingOfTestValueExpression)
					{
						resultCondition = Expression.Call(equalsExtendedMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, Expression.Constant(queryState.Manager), Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, testValueExpression.Expression, typeof(object)), Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, cachedComparisonValues[0].Expression, typeof(object)));
					}
					else
					{
						// For one value the constant is first converted to the IN target type of
						// the test value, then boxed, and compared by the single-member helper,
						// which also gets the NOT flag.
						resultCondition = Expression.Call(equalsWithInOneMemberMethod, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, Expression.Constant(queryState.Manager), Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, testValueExpression.Expression, typeof(object)),

							Expression.Convert(ConvertInListConstant(owner, executionOptions, cachedComparisonValues[0].Expression, InListTargetType(owner, executionOptions, testValueExpression)), typeof(object)),

							Expression.Constant(isNotIn, typeof(bool))
							);
					}
				}
				else
				{
					// For several values a block declares a local HashSet variable, fills it, and
					// ends with the helper call, so the block's value is that call's result.
					var blockExpressionsElements = new List<Expression>();

					var variableHashSet = Expression.Variable(typeof(HashSet<object>));

					var testValueExpressionType = testValueExpression.Expression.Type;

					if (isConstant)
					{
						// A constant list is deduplicated and converted once at parse time; the
						// finished set is embedded, so evaluation does not rebuild it.
						var uniqueValues = 
							GetUniqueConstantValues(owner, executionOptions, sqlExecutionStep, cachedComparisonValues, InListTargetType(owner, executionOptions, testValueExpression));

						blockExpressionsElements.Add(Expression.Assign(variableHashSet, Expression.Constant(uniqueValues)));
					}
					else
					{
						// A non-constant list builds a fresh set on each evaluation: every value
						// is converted to the test value's type, boxed, and added in list order.
						blockExpressionsElements.Add(Expression.Assign(variableHashSet, Expression.New(hashSetOfObjectConstructorInfo)));

						for (int i = 0; i < cachedComparisonValues.Count; i++)
						{
							var cv = cachedComparisonValues[i];

							blockExpressionsElements.Add(Expression.Call(variableHashSet,hashSetOfObjectAddMethodInfo,Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep, Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, cv.Expression, testValueExpressionType))));
						}
					}

					blockExpressionsElements.Add(Expression.Call(equalsWithInExtendedMethod, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, Expression.Constant(queryState.Manager), Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, testValueExpression.Expression, typeof(object)), Expression.Convert(variableHashSet, typeof(object)), Expression.Constant(isNotIn, typeof(bool))));

					resultCondition = Expression.Block(
						new[] { variableHashSet },
						blockExpressionsElements);
				}
			}
		}
		else
		{
			if (resultCondition==null)
			{
				// Reached only when there was neither a value list nor a SELECT.
				throw new DraritixSystemException(owner, executionOptions, "itgensql057", "No list of values or select statement present in IN statement. Should have given an exception parsing the SQL statement.");
			}
		}

		// The filter flag is true only when a pushdown filter exists. Used fields combine the test
		// value with every comparison value, and a null FieldsUsed counts as empty.
		return(
			new ExpressionAndFilter(
				owner,
				executionOptions,
				resultCondition,
				sequelFilters,
				mayHaveBeenRewrittenTestValue,
				sequelFilters!=null,
				null, null, null,
				ConcatUsedFields(
					owner,
					executionOptions,
					testValueExpression.FieldsUsed,
					cachedComparisonValues!=null?cachedComparisonValues.SelectMany((cv)=>cv.FieldsUsed??Enumerable.Empty<DatabaseColumn>()):null)
				)
			);
	}

	/// <summary>
	/// Tries the text/date split first. For all-constant operands it then folds the result through
	/// BetweenExtended or NotBetweenExtended. Otherwise it emits a runtime call with boxed operands
	/// plus a pushdown filter from GetBetweenFilter or GetNotBetweenFilter.
	/// </summary>
	private ExpressionAndFilter ParseBetween(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExpressionAndFilter testValue, ExpressionAndFilter lowBound, ExpressionAndFilter highBound, bool isNot, ParserRuleContext context = null)
	{
		// Simplify: text/Date BETWEEN to two one-sided filters before the method call.
		if (TrySimplifyTextDateBetween(owner, executionOptions, sqlExecutionStep, testValue, lowBound, highBound,
			    isNot, context, out var betSimplified))
		{
			return (betSimplified);
		}

		if (isNot)
		{
			if (testValue.Expression is ConstantExpression testValueConstantExpression && lowBound.Expression is ConstantExpression lowBoundConstantExpression && highBound.Expression is ConstantExpression highBoundConstantExpression)
			{
				// All three operands are constant, so NOT BETWEEN is evaluated now, and the value
				// is kept both as a constant expression and as the data.
				var resultConstant = NotBetweenExtended(owner, executionOptions, sqlExecutionStep, testValueConstantExpression.Value, lowBoundConstantExpression.Value, highBoundConstantExpression.Value);

				return new ExpressionAndFilter(owner, executionOptions, Expression.Constant(resultConstant, typeof(bool?)), resultConstant, false, true, false);
			}

			// ExpressionAndFilter need to be non-recursive - the filters are the SimpleFilters of subsets - don't tell we're probably a SimpleFilter or composed filter of only simple filters

			return
				new ExpressionAndFilter(owner, executionOptions, Expression.Call(notBetweenMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, testValue.Expression, typeof(object)), Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, lowBound.Expression, typeof(object)), Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, highBound.Expression, typeof(object))),
					GetNotBetweenFilter(
						owner,
						executionOptions,
						sqlExecutionStep,
						testValue,
						lowBound,
						highBound,
						out var mayHaveBeenRewrittenTestValue),
					mayHaveBeenRewrittenTestValue,
					testValue.SimpleFiltersOnly && lowBound.SimpleFiltersOnly && highBound.SimpleFiltersOnly,
					null,
					null,
					null,
					ConcatUsedFields(owner, executionOptions, testValue.FieldsUsed, lowBound.FieldsUsed, highBound.FieldsUsed));
		}
		else
		{
			// Same constant folding for the positive BETWEEN.
			if (testValue.Expression is ConstantExpression testValueConstantExpression && lowBound.Expression is ConstantExpression lowBoundConstantExpression && highBound.Expression is ConstantExpression highBoundConstantExpression)
			{
				var resultConstant = BetweenExtended(owner, executionOptions, sqlExecutionStep, testValueConstantExpression.Value, lowBoundConstantExpression.Value, highBoundConstantExpression.Value);

				return
					new ExpressionAndFilter(owner, executionOptions, Expression.Constant(resultConstant, typeof(bool?)), resultConstant, false, true, false);
			}

			// ExpressionAndFilter need to be non-recursive - the filters are the SimpleFilters of subsets - don't tell we're probably a SimpleFilter or composed filter of only simple filters
			var (sqlFilter, mayHaveBeenRewrittenTestValue, boundsClassification) =
				GetBetweenFilter(owner, executionOptions, sqlExecutionStep, testValue, lowBound, highBound);

			// A BETWEEN whose outcome is already known from its bounds collapses
			// to a constant when used in a filter position.
			if (boundsClassification.HasValue && IsInFilterPosition(context))
			{
				// When the bounds already decide the outcome and IsInFilterPosition accepts the
				// context (which may be null by default), the predicate becomes a plain bool
				// constant.
				return(new ExpressionAndFilter(owner, executionOptions, Expression.Constant(boundsClassification.Value, typeof(bool)),boundsClassification.Value,false, true, false));
			}

			// Simple-filters-only holds just when it holds for the test value and both bounds.
			return
				new ExpressionAndFilter(owner, executionOptions, Expression.Call(betweenMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, testValue.Expression, typeof(object)), Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, lowBound.Expression, typeof(object)), Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, highBound.Expression, typeof(object))),
					sqlFilter, mayHaveBeenRewrittenTestValue,
					testValue.SimpleFiltersOnly && lowBound.SimpleFiltersOnly && highBound.SimpleFiltersOnly,
					null,
					null,
					null,
					ConcatUsedFields(owner, executionOptions, testValue.FieldsUsed, lowBound.FieldsUsed, highBound.FieldsUsed));
		}
	}

	private ExpressionAndFilter ParseExistsExpression(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ParserRuleContext context, SelectStatementContext selectStatement, bool isNot)
	{
		// The inner SELECT is visited in EXISTS mode; its expression is either a constant row
		// sequence or a runtime-evaluated source.
		var fromExpressionAndFilter =
			VisitSelectStatementForExists(
				owner,
				executionOptions,
				sqlExecutionStep,
				selectStatement);

		// Rows already known at parse time let EXISTS be decided now.
		if (fromExpressionAndFilter.Expression is ConstantExpression constantExpression && constantExpression.Value is IEnumerable<ISparseArray> fromEnumerable)
		{
			// XOR with isNot flips the result for NOT EXISTS, e.g. rows present (true) with isNot
			// true gives false.
			var existsResult = Exists(
				owner,
				executionOptions,
				sqlExecutionStep,
				fromEnumerable) ^ isNot;
			var constantExprAndFilter =
				new ExpressionAndFilter(
					owner,
					executionOptions,
					Expression.Constant(existsResult),
					null,
					true, // mayHaveBeenRewriteTestValue since never changes the query.
					true);

			// Debug information is attached in both branches under this method's name.
			AddDebugInfo(owner, executionOptions, sqlExecutionStep, context, constantExprAndFilter, nameof(ParseExistsExpression));

			return(constantExprAndFilter);
		}
		else
		{
			// Otherwise the check runs at evaluation time on the source expression, with NOT
			// applied by wrapping the call in a logical not.
			Expression methodCallExpression =
				Expression.Call(
					existsMethodInfo,
					OwnerParameterExpression,
					ExecutionOptionsParameterExpression,
					SqlExecutionStepParameterExpression,
					fromExpressionAndFilter.Expression);

			if (isNot)
			{
				methodCallExpression = Expression.Not(methodCallExpression);
			}

			var exprAndFilter =
				new ExpressionAndFilter(
					owner,
					executionOptions,
					methodCallExpression,
					null,
					true, // mayHaveBeenRewriteTestValue since never changes the query.
					false);

			AddDebugInfo(owner, executionOptions, sqlExecutionStep, context, exprAndFilter, nameof(ParseExistsExpression));

			return(exprAndFilter);
		}
	}

	/// <summary>
	/// Creates an expression for a path expression that is about fields (columns).
	/// </summary>
	/// <param name="context">SQL context.</param>
	/// <returns>An expression that yields the value of the expression.</returns>
	public override ExpressionAndFilter VisitPassingSourceOrPathExpression([NotNull] PassingSourceOrPathExpressionContext context)
	{
		// The resulting expression must not be reused from the expression node cache.
		ExpressionNodeCache.Recorder.Current?.MarkNotReusable();

		// Owner, options and execution step come from the shared query state, then parsing is
		// delegated with both flags false.
		GlobalState owner = queryState.Owner;
		ExecutionOptions executionOptions = queryState.ExecutionOptions;
		SqlExecutionStep sqlExecutionStep = queryState.ExecutionEnvironment.SqlExecutionStep;

		return ParsePassingSourceOrPathExpression(owner, executionOptions, sqlExecutionStep, context, false, false);
	}

}
