/*
 * Derives names for the parts of a parsed select list: a qualified projection name, a column alias
 * limited to letters, digits and underscores, and a label looked up in nameToLabelMapping. Alias
 * and label share one path: take the field name when the part's expression is a plain field
 * reference, else the part's original text, then strip square brackets before use. Aggregate
 * helpers gather the argument expressions from an expression list, a single expression or the
 * part's own expression.
 */
using Antlr4.Runtime.Tree;
using Draritix.Basics;
using Draritix.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Sql.V1;

/// <summary>
/// Draritix SQL select statement tree.
/// </summary>
internal partial class SelectStatementTree : StatementTree<DraritixSQL.SelectStatementContext>
{
	private String? GetProjectionFullName(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep? sqlExecutionStep,
		DraritixSQL.PartContext part
	)
	{
		if (part == null)
		{
			return null;
		}

		// The null-conditional leaves fieldIdentifier null when the part has no expression,
		// sending it to the text fallback.
		var fieldIdentifier = part.expression()?.fieldIdentifier();

		if (fieldIdentifier != null)
		{
			var alias = TransformToExpression.GetNameFromIdentifier(owner, executionOptions,
				sqlExecutionStep, TransformToExpression.GetQualifierOfFieldIdentifier(
					fieldIdentifier), true);
			var fieldName = TransformToExpression.GetNameFromIdentifier(owner,
				executionOptions, sqlExecutionStep, fieldIdentifier.field, true);

			// The field name is qualified with the identifier's qualifier, such as a table alias.
			return fieldName.MakeQualified(owner, executionOptions, alias);
		}

		// Parts that are not a plain field reference fall back to their concatenated token text.
		var text = part.GetText();

		return text;
	}

	/// <summary>
	/// Takes the arguments from the first source present, in order: the list, the single
	/// expression, the part's expression; returns null when none is present or aggregateFunction is
	/// null.
	/// </summary>
	private IParseTree[] GetArgumentsForAggregate(
		DraritixSQL.AggregateFunctionContext aggregateFunction,
		bool isListAgg,
		DraritixSQL.ExpressionListContext? arithmeticExpressionList,
		DraritixSQL.ExpressionContext? arithmeticExpression,
		DraritixSQL.PartContext? part
	)
	{
		if (aggregateFunction != null)
		{
			if (arithmeticExpressionList != null)
			{
				// For list aggregation the first expression of the list is dropped, so a list of
				// three expressions yields two arguments.
				return isListAgg
					? GetAllExpressions(arithmeticExpressionList)
						.Skip(1)
						.ToArray()
					: GetAllExpressions(arithmeticExpressionList);
			}
			else if (arithmeticExpression != null)
			{
				return [arithmeticExpression];
			}
			else if (part?.expression() != null)
			{
				return [part.expression()];
			}
		}

		return null;
	}

	/// <summary>
	/// Generate a safe alias.
	/// </summary>
	private string? GenerateSafeAlias(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep? sqlExecutionStep,
		DraritixSQL.PartContext part,
		Boolean toUpper
	)
	{
		var fieldIdentifier = part.expression()?.fieldIdentifier();

		var baseName =
			fieldIdentifier != null
				? TransformToExpression.GetNameFromIdentifier(owner, executionOptions,
					sqlExecutionStep, fieldIdentifier.field, true)
				: part.GetOriginalText();

		if (String.IsNullOrEmpty(baseName))
		{
			return baseName;
		}

		// Objects in Tenant E+ may have prefixed periods with TABLE_NAME.COLUMN_NAME for example.

		baseName = GetColumnNameWithoutBrackets(owner, executionOptions, baseName);

		// Char.IsLetterOrDigit also accepts non-ASCII letters, so those are kept unchanged.
		if (baseName.Any(c => !IsIdentifierChar(c)))
		{
			var originalName = baseName;

			// Each disallowed character becomes '_', with toUpper applied to the rest; "Unit
			// Price" with toUpper gives "UNIT_PRICE".
			baseName = new String(
				baseName.Select(c => IsIdentifierChar(c) ? toUpper ? Char.ToUpper(c) : c : '_')
					.ToArray()
			);

			DraritixTrace.WriteLine(owner, executionOptions,
				$"Rewrote column alias '{originalName}' to '{baseName}'.",
				"itgensql829",
				LoggingLevel.Debug,
				null,
				originalName
			);

			return baseName;
		}

		// Names that need no rewriting are returned without a trace entry.
		return toUpper ? baseName.ToUpper() : baseName;
	}

	/// <summary>
	/// Whether the character may stand in a column name without quoting: a letter, a digit or '_'.
	/// </summary>
	private static bool IsIdentifierChar(char c)
		=> Char.IsLetterOrDigit(c) || c == '_';

	/// <summary>
	/// Generate a label.
	/// </summary>
	private string? GenerateLabel(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep? sqlExecutionStep,
		DraritixSQL.PartContext part
	)
	{
		var fieldIdentifier = part.expression()?.fieldIdentifier();

		var baseName =
			fieldIdentifier != null
				? TransformToExpression.GetNameFromIdentifier(owner, executionOptions,
					sqlExecutionStep, fieldIdentifier.field, true)
				: part.GetOriginalText();

		if (String.IsNullOrEmpty(baseName))
		{
			return baseName;
		}

		// Objects in Tenant E+ may have prefixed periods with TABLE_NAME.COLUMN_NAME for example.

		baseName = GetColumnNameWithoutBrackets(owner, executionOptions, baseName);

		// On a hit the mapped label is returned; on a miss the search is traced and null is
		// returned.
		if (nameToLabelMapping.TryGetValue(baseName, out var label))
		{
			DraritixTrace.WriteLine(owner, executionOptions,
				$"Found label for '{baseName}'.",
				"itgensql831",
				LoggingLevel.Debug,
				null,
				baseName
			);

			return label;
		}

		DraritixTrace.WriteLine(owner, executionOptions,
			$"Searched label for '{baseName}'.",
			"itgensql830",
			LoggingLevel.Debug,
			null,
			baseName
		);

		return null;
	}

	/// <summary>
	/// Examples: "[Amount]" gives "Amount", "ORDERS.[Amount]" gives "Amount", and "ORDERS.Amount"
	/// is returned unchanged.
	/// </summary>
	private string GetColumnNameWithoutBrackets(
		GlobalState owner,
		ExecutionOptions executionOptions,
		string columnName
	)
	{
		if (columnName.StartsWith("[") && columnName.EndsWith("]"))
		{
			columnName = columnName.Substring(1, columnName.Length - 2);
		} else
		{
			// Check if column name has a prefix such as TABLE.[COLUMN]. If so, keep only the part between the brackets: COLUMN
			var firstPeriod = columnName.IndexOf('.');
			var openBracket = columnName.IndexOf('[');
			var closeBracket = columnName.IndexOf(']');

			// For "ORDERS.[Amount]" the period is at 6, the brackets at 7 and 14; a name without a
			// period before the bracket, or with brackets out of order, is left as it is.
			if (firstPeriod > 0 &&
			    openBracket > firstPeriod &&
			    closeBracket > openBracket)
			{
				// Keeps only the characters between the first '[' and the first ']', so anything
				// after the closing bracket is dropped.
				columnName = columnName.Substring(openBracket + 1, closeBracket - openBracket - 1);
			}
		}

		return columnName;
	}

	/// <summary>
	/// Copies every expression of the list in source order; a null list yields an empty array.
	/// </summary>
	private IParseTree[] GetAllExpressions(
		DraritixSQL.ExpressionListContext? arithmeticExpressionList
	)
	{
		var list = new List<DraritixSQL.ExpressionContext>();

		if (arithmeticExpressionList != null)
		{
			foreach (var arithmeticExpression in arithmeticExpressionList.expression())
			{
				list.Add(arithmeticExpression);
			}
		}

		return list.ToArray();
	}
}
