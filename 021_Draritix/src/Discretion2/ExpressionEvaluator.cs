/*
 * Parses SQL query text into a QueryDefinition tree by recursive descent over a Tokenizer, and
 * also provides static helpers for ISO weeks, clamped date arithmetic, value normalization,
 * comparison and LIKE matching. Parse calls ParseQuery, which handles WITH, set operators and
 * ORDER BY around ParseSelect blocks; each block reads columns, sources, WHERE, hierarchy clauses,
 * GROUP BY and HAVING in a fixed order. Expressions go down a precedence chain from OR to unary
 * minus. ParseSelect sets the instance field currentPart to the block being built and restores the
 * previous value when the block ends, so nested subqueries do not replace the enclosing block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Draritix.Basics;

namespace Discretion2
{
	/// <summary>
	/// A simple SQL parser.
	/// </summary>
	internal sealed partial class ExpressionEvaluator
	{
		private static long lastExecutionTicks;
		private static ExecutionOptions executionOptions;

		/// <summary>
		/// Returns the ISO week number. It shifts the date to the Thursday of its Monday-based week
		/// (Monday offset 0, Sunday offset 6) and counts sevens in that Thursday's day of year. For
		/// example, a Sunday moves back three days.
		/// </summary>
		private static int WeekOfYear(DateTime value)
		{
			int dayOffset = ((int)value.DayOfWeek + 6) % 7;
			DateTime thursday = value.Date.AddDays(3 - dayOffset);
			return (thursday.DayOfYear - 1) / 7 + 1;
		}

		/// <summary>
		/// Returns the year that owns the ISO week, using the same Thursday shift as WeekOfYear.
		/// Near New Year this can differ from value.Year.
		/// </summary>
		private static int IsoWeekYear(DateTime value)
		{
			int dayOffset = ((int)value.DayOfWeek + 6) % 7;
			DateTime thursday = value.Date.AddDays(3 - dayOffset);
			return thursday.Year;
		}

		/// <summary>
		/// Maps Oracle-style format tokens to .NET ones, so "YYYY-MM-DD HH24:MI:SS" becomes
		/// "yyyy-MM-dd HH:mm:ss". "MM" is left as is because it already means month in both.
		/// </summary>
		private static string ConvertDateFormat(string format)
		{
			return format.Replace("YYYY", "yyyy").Replace("DD", "dd").Replace("HH24", "HH").Replace("MI", "mm").Replace("SS", "ss");
		}

		/// <summary>
		/// Adds fractional days, saturating at DateTime.MinValue or MaxValue instead of throwing.
		/// The check is done in double ticks (8.64e11 ticks per day) before AddDays runs. The Kind
		/// of the input is kept on the clamped result.
		/// </summary>
		private static DateTime AddDaysClamped(DateTime value, double days)
		{
			double ticks = days * 8.64e+11;
			if (value.Ticks + ticks <= DateTime.MinValue.Ticks)
			{
				return DateTime.SpecifyKind(DateTime.MinValue, value.Kind);
			}
			if (value.Ticks + ticks >= DateTime.MaxValue.Ticks)
			{
				return DateTime.SpecifyKind(DateTime.MaxValue, value.Kind);
			}
			return value.AddDays(days);
		}

		/// <summary>
		/// Adds months, saturating at the DateTime bounds. The target is counted as total months
		/// since year zero, so totalMonths &lt; 12 means a year before 1, and &gt;= 119988 (9999 *
		/// 12) means year 9999 or later. Any fraction of months is dropped by the int cast. The
		/// Kind of the input is kept.
		/// </summary>
		private static DateTime AddMonthsClamped(DateTime value, decimal months)
		{
			decimal totalMonths = (decimal)value.Year * 12m + value.Month - 1m + months;
			if (totalMonths < 12m)
			{
				return DateTime.SpecifyKind(DateTime.MinValue, value.Kind);
			}
			if (totalMonths >= 119988m)
			{
				return DateTime.SpecifyKind(DateTime.MaxValue, value.Kind);
			}
			return value.AddMonths((int)months);
		}

		/// <summary>
		/// Converts values to a few canonical types: booleans become "Y"/"N", and int, long and
		/// double become decimal. A double that is NaN, infinite or outside the decimal range makes
		/// the cast throw OverflowException.
		/// </summary>
		private static object NormalizeValue(object value)
		{
			switch (value)
			{
			case null:
				return null;
			case bool flag:
				return flag ? "Y" : "N";
			case int intValue:
				return (decimal)intValue;
			case long longValue:
				return (decimal)longValue;
			case double doubleValue:
				return (decimal)doubleValue;
			default:
				return value;
			}
		}

		/// <summary>
		/// Renders a value with the invariant culture. Null gives an empty string, and dates use
		/// the fixed day-month-year pattern. CompareValues falls back to these strings.
		/// </summary>
		private static string FormatValue(object value)
		{
			switch (value)
			{
			case null:
				return string.Empty;
			case decimal decimalValue:
				return decimalValue.ToString(CultureInfo.InvariantCulture);
			case DateTime dateValue:
				return dateValue.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture);
			default:
				return Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
			}
		}

		/// <summary>
		/// Unlike FormatValue, returns a fixed non-empty marker for null, so null stays distinct
		/// from values that format as empty.
		/// </summary>
		private static string ToDisplayString(object value)
		{
			if (value != null)
			{
				return FormatValue(value);
			}
			return "\u0002";
		}

		/// <summary>
		/// Compares two values, returning -1, 0 or 1, or null when either side is null. Null means
		/// an unknown result. Two decimals or two dates compare natively. A decimal against a
		/// string that parses as a number compares numerically. Every other mix compares the
		/// FormatValue texts ordinally; for example, a date against a string compares as
		/// "dd-MM-yyyy" text.
		/// </summary>
		private static int? CompareValues(object left, object right)
		{
			if (left == null || right == null)
			{
				return null;
			}
			if (left is decimal leftDecimal && right is decimal rightDecimal)
			{
				return leftDecimal.CompareTo(rightDecimal);
			}
			if (left is DateTime leftDate && right is DateTime rightDate)
			{
				return leftDate.CompareTo(rightDate);
			}
			if (left is decimal leftNumber && right is string rightText && decimal.TryParse(rightText, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal rightParsed))
			{
				return leftNumber.CompareTo(rightParsed);
			}
			if (right is decimal rightNumber && left is string leftText && decimal.TryParse(leftText, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal leftParsed))
			{
				return leftParsed.CompareTo(rightNumber);
			}
			return Math.Sign(string.CompareOrdinal(FormatValue(left), FormatValue(right)));
		}

		/// <summary>
		/// Translates an SQL LIKE pattern into an anchored regex: % becomes .*, _ becomes a single
		/// character, and everything else is escaped literally. A non-null escape must be
		/// non-empty, because only its first char is used. The escape makes the next character
		/// literal, so with escape "\" the pattern "a\_%" becomes ^a_.*$. An escape char at the
		/// very end of the pattern is taken literally. Singleline lets % and _ match newlines.
		/// </summary>
		private static bool LikeMatch(string text, string pattern, string escape)
		{
			StringBuilder regex = new StringBuilder("^");
			for (int i = 0; i < pattern.Length; i++)
			{
				char c = pattern[i];
				if (escape != null && c == escape[0] && i + 1 < pattern.Length)
				{
					i++;
					regex.Append(Regex.Escape(pattern[i].ToString()));
				}
				else if (c == '%')
				{
					regex.Append(".*");
				}
				else if (c == '_')
				{
					regex.Append('.');
				}
				else
				{
					regex.Append(Regex.Escape(c.ToString()));
				}
			}
			return Regex.IsMatch(text, regex.Append('$').ToString(), RegexOptions.Singleline | RegexOptions.CultureInvariant);
		}

		/// <summary>
		/// Entry point. It parses one query and then allows only the end of the text or a ";" as
		/// the next token. Any other leftover token throws.
		/// </summary>
		internal static ExpressionEvaluator Parse(string text)
		{
			ExpressionEvaluator sqlParser = new ExpressionEvaluator()
			{
				tokenizer = new Tokenizer(text)
			};
			sqlParser.Definition = sqlParser.ParseQuery(true);
			string text2 = sqlParser.tokenizer.PeekToken();
			if (text2 != null && text2 != ";")
			{
				throw new EvaluationException("Not supported: '" + text2 + "'.");
			}
			return sqlParser;
		}

		/// <summary>
		/// Consumes the next token only when it equals str, ignoring case. It returns whether it
		/// did, which makes optional syntax a single call.
		/// </summary>
		private bool ConsumeKeyword(string str)
		{
			string text = tokenizer.PeekToken();
			if (text != null && string.Equals(text, str, StringComparison.OrdinalIgnoreCase))
			{
				tokenizer.NextToken();
				return true;
			}
			return false;
		}

		private void ExpectKeyword(string str)
		{
			if (!ConsumeKeyword(str))
			{
				throw new EvaluationException($"Expected '{str}' but found '{tokenizer.PeekToken()}'.");
			}
		}

		/// <summary>
		/// Unlike ConsumeKeyword, takes any token at all, and fails only at the end of the text.
		/// </summary>
		private string ReadRequiredToken(string expected)
		{
			return tokenizer.NextToken() ?? throw new EvaluationException("Expected " + expected + " but found the end of the text.");
		}

		private bool PeekKeyword(string str)
		{
			return string.Equals(tokenizer.PeekToken(), str, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// The topLevel argument is not read here. WITH entries are stored in CommonTables by name,
		/// so a repeated name overwrites the earlier one. SetOperators always holds one fewer entry
		/// than Blocks: SetOperators[i] joins Blocks[i] and Blocks[i + 1].
		/// </summary>
		private QueryDefinition ParseQuery(bool topLevel)
		{
			QueryDefinition query = new QueryDefinition();
			if (ConsumeKeyword("with"))
			{
				do
				{
					string text = ReadRequiredToken("a name");
					ExpectKeyword("as");
					ExpectKeyword("(");
					query.CommonTables[text] = ParseQuery(false);
					ExpectKeyword(")");
				}
				while (ConsumeKeyword(","));
			}
			while (true)
			{
				query.Blocks.Add(ParseSelect());
				if (ConsumeKeyword("union"))
				{
					// The mapping is: UNION to First, UNION ALL to FirstAlternate, MINUS to
					// Second, and INTERSECT to SecondAlternate.
					query.SetOperators.Add(ConsumeKeyword("all") ? MatchMode.FirstAlternate : MatchMode.First);
				}
				else if (ConsumeKeyword("minus"))
				{
					query.SetOperators.Add(MatchMode.Second);
				}
				else
				{
					if (!ConsumeKeyword("intersect"))
					{
						break;
					}
					query.SetOperators.Add(MatchMode.SecondAlternate);
				}
			}
			if (ConsumeKeyword("order"))
			{
				// ORDER SIBLINGS BY attaches to the first block, which holds the hierarchy
				// clauses. A plain ORDER BY applies to the whole combined query.
				bool flag = ConsumeKeyword("siblings");
				ExpectKeyword("by");
				List<(Expression2 A, bool B)> list = ParseOrderByItems();
				if (flag)
				{
					query.Blocks[0].OrderBy.AddRange(list);
				}
				else
				{
					query.OrderBy.AddRange(list);
				}
			}
			return query;
		}

		/// <summary>
		/// Each item is its expression plus a descending flag. ASC is the default. NULLS FIRST/LAST
		/// is consumed but not stored.
		/// </summary>
		private List<(Expression2, bool)> ParseOrderByItems()
		{
			List<(Expression2, bool)> list = new List<(Expression2, bool)>();
			do
			{
				Expression2 expression = ParseExpression();
				bool flag = ConsumeKeyword("desc");
				if (!flag)
				{
					ConsumeKeyword("asc");
				}
				if (ConsumeKeyword("nulls") && !ConsumeKeyword("first"))
				{
					ExpectKeyword("last");
				}
				list.Add((expression, flag));
			}
			while (ConsumeKeyword(","));
			return list;
		}

		private QueryPart ParseSelect()
		{
			bool flag = ConsumeKeyword("(");
			// Saves the enclosing block's currentPart so it can be restored at the end. Subqueries
			// parsed inside this block's expressions set their own part in the meantime.
			QueryPart result = currentPart;
			QueryPart part = new QueryPart();
			currentPart = part;
			ExpectKeyword("select");
			string text = tokenizer.PeekToken();
			// A comment token right after SELECT is treated as an optimizer hint and rejected.
			if (text != null && text.StartsWith("/*", StringComparison.Ordinal))
			{
				throw new EvaluationException("hint");
			}
			part.Distinct = ConsumeKeyword("distinct") || ConsumeKeyword("unique");
			ConsumeKeyword("all");
			do
			{
				string text2 = tokenizer.PeekToken();
				// Handles "*" and "t.*". The qualifier ("t") becomes the Label, and a bare star
				// has a null Label.
				if (text2 == "*" || (text2 != null && text2.EndsWith(".*", StringComparison.Ordinal)))
				{
					tokenizer.NextToken();
					part.Columns.Add(new SelectColumn
					{
						IsWildcard = true,
						Label = ((text2 == "*") ? null : text2.Substring(0, text2.Length - 2))
					});
					continue;
				}
				Expression2 expression = ParseExpression();
				string text3 = tokenizer.PeekToken();
				string text4;
				// The label comes from, in order: an AS alias, then a bare identifier that is not
				// a reserved word, then the referenced column's name, and finally "COLUMNn"
				// numbered by position. The position count includes wildcard entries already
				// added.
				if (ConsumeKeyword("as"))
				{
					text4 = ReadRequiredToken("a column name").Trim('"');
				}
				else if (text3 != null && text3 != "," && text3 != ")" && !reservedWords.Contains(text3) && (char.IsLetter(text3[0]) || text3[0] == '_' || text3[0] == '"'))
				{
					text4 = ReadRequiredToken("a column name").Trim('"');
				}
				else if (expression is ColumnReference reference)
				{
					text4 = reference.ColumnName;
				}
				else
				{
					text4 = "COLUMN" + (part.Columns.Count + 1).ToString(CultureInfo.InvariantCulture);
				}
				// Keeps only the part after the last dot, so a label "t.x" is stored as "x".
				int num = text4.LastIndexOf('.');
				part.Columns.Add(new SelectColumn
				{
					Source = expression,
					Label = ((num >= 0) ? text4.Substring(num + 1) : text4)
				});
			}
			while (ConsumeKeyword(","));
			ExpectKeyword("from");
			ParseJoins(part);
			if (ConsumeKeyword("where"))
			{
				part.Where = ParseExpression();
			}
			// This must run after WHERE and the sources are parsed, because it moves conjuncts
			// from Where into the join conditions of the sources.
			MoveOuterJoinPredicates(part);
			// START WITH and CONNECT BY may appear in either order. A repeated clause overwrites
			// the earlier one. NOCYCLE is recorded in IsCorrelated.
			while (PeekKeyword("connect") || PeekKeyword("start"))
			{
				if (ConsumeKeyword("start"))
				{
					ExpectKeyword("with");
					part.LeftSide = ParseExpression();
				}
				else
				{
					ExpectKeyword("connect");
					ExpectKeyword("by");
					part.IsCorrelated = ConsumeKeyword("nocycle");
					part.RightSide = ParseExpression();
				}
			}
			if (ConsumeKeyword("group"))
			{
				ExpectKeyword("by");
				ParseGroupBy(part);
			}
			if (ConsumeKeyword("having"))
			{
				// The HAVING condition is stored in Offset.
				part.Offset = ParseExpression();
			}
			if (flag)
			{
				ExpectKeyword(")");
			}
			currentPart = result;
			return part;
		}

		/// <summary>
		/// Builds the grouping sets as a cross product of the comma-separated elements. For GROUP
		/// BY a, ROLLUP(b, c), the list starts as [[]], becomes [[a]], and the rollup yields
		/// [[b,c],[b],[]], giving [[a,b,c],[a,b],[a]]. GroupBy collects each distinct expression by
		/// Key. GroupingSets is set only when GROUPING SETS, ROLLUP or CUBE appeared.
		/// </summary>
		private void ParseGroupBy(QueryPart sq)
		{
			List<List<Expression2>> list = new List<List<Expression2>>
			{
				new List<Expression2>()
			};
			bool flag = false;
			do
			{
				List<List<Expression2>> list2;
				if (ConsumeKeyword("grouping"))
				{
					ExpectKeyword("sets");
					ExpectKeyword("(");
					list2 = new List<List<Expression2>>();
					do
					{
						list2.AddRange(ParseGroupingSets());
					}
					while (ConsumeKeyword(","));
					ExpectKeyword(")");
					flag = true;
				}
				else if (PeekKeyword("rollup") || PeekKeyword("cube"))
				{
					list2 = ParseGroupingSets();
					flag = true;
				}
				else
				{
					list2 = new List<List<Expression2>>
					{
						new List<Expression2>
						{
							ParseExpression()
						}
					};
				}
				List<List<Expression2>> list3 = new List<List<Expression2>>();
				foreach (List<Expression2> L in list)
				{
					foreach (List<Expression2> L2 in list2)
					{
						list3.Add(L.Concat(L2).ToList());
					}
				}
				list = list3;
			}
			while (ConsumeKeyword(","));
			foreach (Expression2 expression in list.SelectMany((List<Expression2> y) => y))
			{
				if (!sq.GroupBy.Any((Expression2 x) => x.Key == expression.Key))
				{
					sq.GroupBy.Add(expression);
				}
			}
			if (flag)
			{
				sq.GroupingSets = list;
			}
		}

		/// <summary>
		/// For CUBE, masks run from all ones down to zero, and item aa is tested at bit
		/// (count-1-aa), so the first item is the highest bit. CUBE(a, b) gives [a,b], [a], [b],
		/// []. ROLLUP gives the prefixes, longest first: [a,b], [a], []. Anything else is a single
		/// set.
		/// </summary>
		private List<List<Expression2>> ParseGroupingSets()
		{
			if (PeekKeyword("rollup") || PeekKeyword("cube"))
			{
				bool flag = PeekKeyword("cube");
				tokenizer.NextToken();
				ExpectKeyword("(");
				List<List<Expression2>> list = new List<List<Expression2>>();
				do
				{
					list.Add(ParseGroupingItems());
				}
				while (ConsumeKeyword(","));
				ExpectKeyword(")");
				List<List<Expression2>> list2 = new List<List<Expression2>>();
				if (flag)
				{
					for (int num = (1 << list.Count) - 1; num >= 0; num--)
					{
						int bits = num;
						list2.Add(Enumerable.Range(0, list.Count).Where((int aa) => (bits & (1 << list.Count - 1 - aa)) != 0).SelectMany((int aa) => list[aa])
							.ToList());
					}
				}
				else
				{
					for (int num2 = list.Count; num2 >= 0; num2--)
					{
						list2.Add(list.Take(num2).SelectMany((List<Expression2> aa) => aa).ToList());
					}
				}
				return list2;
			}
			return new List<List<Expression2>>
			{
				ParseGroupingItems()
			};
		}

		/// <summary>
		/// An item may be a parenthesized list, and "()" gives an empty set, which means the grand
		/// total.
		/// </summary>
		private List<Expression2> ParseGroupingItems()
		{
			List<Expression2> list = new List<Expression2>();
			if (tokenizer.PeekToken() == "(")
			{
				tokenizer.NextToken();
				if (!ConsumeKeyword(")"))
				{
					do
					{
						list.Add(ParseExpression());
					}
					while (ConsumeKeyword(","));
					ExpectKeyword(")");
				}
				return list;
			}
			list.Add(ParseExpression());
			return list;
		}

		/// <summary>
		/// Flattens a tree of ANDs into its separate conjuncts. An OR, or any other node, is kept
		/// whole.
		/// </summary>
		private static void CollectColumnReferences(Expression2 e, List<Expression2> es)
		{
			if (e is BinaryExpression o && o.IsAnd)
			{
				CollectColumnReferences(o.Left, es);
				CollectColumnReferences(o.Right, es);
			}
			else
			{
				es.Add(e);
			}
		}

		/// <summary>
		/// Gathers column references through binary, unary and function-call nodes. Other node
		/// kinds contribute none.
		/// </summary>
		private static IEnumerable<ColumnReference> CollectColumnReferences(Expression2 e)
		{
			if (e is ColumnReference item)
			{
				return new ColumnReference[1] { item };
			}
			if (e is BinaryExpression o)
			{
				return CollectColumnReferences(o.Left).Concat(CollectColumnReferences(o.Right));
			}
			if (e is UnaryExpression o2)
			{
				return CollectColumnReferences(o2.Operand);
			}
			if (e is FunctionCall k)
			{
				return k.Arguments.SelectMany<Expression2, ColumnReference>(CollectColumnReferences);
			}
			return Enumerable.Empty<ColumnReference>();
		}

		/// <summary>
		/// Each WHERE conjunct that holds a column reference with IsResolved set moves to the join
		/// condition of the source whose Schema matches that reference's TableAlias (ignoring
		/// case). That source becomes a Left join, and the moved conjunct is ANDed onto its
		/// JoinExpression. The remaining conjuncts are rebuilt into a left-nested AND. When no
		/// conjunct qualifies, nothing changes at all, including the order of the sources.
		/// </summary>
		private void MoveOuterJoinPredicates(QueryPart sq)
		{
			if (sq.Where == null)
			{
				return;
			}
			List<Expression2> es = new List<Expression2>();
			CollectColumnReferences(sq.Where, es);
			if (!es.Any(delegate(Expression2 ai)
			{
				IEnumerable<ColumnReference> obj = CollectColumnReferences(ai);
				Func<ColumnReference, bool> predicate = delegate(ColumnReference ab)
				{
					return ab.IsResolved;
				};
				return obj.Any(predicate);
			}))
			{
				return;
			}
			List<Expression2> list = new List<Expression2>();
			foreach (Expression2 e in es)
			{
				ColumnReference outer = CollectColumnReferences(e).FirstOrDefault(delegate(ColumnReference aj)
				{
					return aj.IsResolved;
				});
				if (outer == null)
				{
					list.Add(e);
					continue;
				}
				ColumnSource fr = sq.Sources.FirstOrDefault(delegate(ColumnSource ak)
				{
					return string.Equals(ak.Schema, outer.TableAlias, StringComparison.OrdinalIgnoreCase);
				});
				if (fr == null)
				{
					throw new EvaluationException("An outer join on an unknown source.");
				}
				fr.JoinType = JoinKind.Left;
				fr.JoinExpression = ((fr.JoinExpression == null) ? e : new BinaryExpression("and", fr.JoinExpression, e, null));
			}
			sq.Where = ((list.Count == 0) ? null : list.Aggregate((Expression2 al, Expression2 ab) => new BinaryExpression("and", al, ab, null)));
			// Moves Left-joined sources after all the others, keeping the relative order within
			// each group. Sources is never empty here, because ParseJoins always adds a first
			// source.
			List<ColumnSource> list2 = sq.Sources.Where((ColumnSource am) => am.JoinType != JoinKind.Left).Concat(sq.Sources.Where((ColumnSource an) => an.JoinType == JoinKind.Left)).ToList();
			if (list2[0].JoinType == JoinKind.Left)
			{
				throw new EvaluationException("Only outer joined sources.");
			}
			sq.Sources.Clear();
			sq.Sources.AddRange(list2);
		}

		/// <summary>
		/// The first source and comma-separated sources are Inner and take no ON. INNER JOIN and
		/// bare JOIN map to InnerAlternate, and CROSS JOIN maps to FullAlternate, which also takes
		/// no ON. LEFT, RIGHT and FULL joins require ON.
		/// </summary>
		private void ParseJoins(QueryPart sq)
		{
			ParseSource(sq, JoinKind.Inner);
			while (true)
			{
				if (ConsumeKeyword(","))
				{
					ParseSource(sq, JoinKind.Inner);
				}
				else if (ConsumeKeyword("left"))
				{
					ConsumeKeyword("outer");
					ExpectKeyword("join");
					ParseSource(sq, JoinKind.Left);
				}
				else if (PeekKeyword("inner") || PeekKeyword("join"))
				{
					ConsumeKeyword("inner");
					ExpectKeyword("join");
					ParseSource(sq, JoinKind.InnerAlternate);
				}
				else if (ConsumeKeyword("right"))
				{
					ConsumeKeyword("outer");
					ExpectKeyword("join");
					ParseSource(sq, JoinKind.Right);
				}
				else if (ConsumeKeyword("full"))
				{
					ConsumeKeyword("outer");
					ExpectKeyword("join");
					ParseSource(sq, JoinKind.Full);
				}
				else
				{
					if (!ConsumeKeyword("cross"))
					{
						break;
					}
					ExpectKeyword("join");
					ParseSource(sq, JoinKind.FullAlternate);
				}
			}
		}

		/// <summary>
		/// A source is a parenthesized subquery (Scope), a TABLE(function(args)) call (Name plus
		/// Expressions), or a table name stored lowercased in Alias.
		/// </summary>
		private void ParseSource(QueryPart sq, JoinKind jt)
		{
			ColumnSource fr = new ColumnSource
			{
				JoinType = jt
			};
			if (tokenizer.PeekToken() == "(")
			{
				tokenizer.NextToken();
				fr.Scope = ParseQuery(false);
				ExpectKeyword(")");
			}
			else
			{
				string text = tokenizer.NextToken();
				if (text == null || reservedWords.Contains(text))
				{
					throw new EvaluationException("A source which is not a table.");
				}
				if (string.Equals(text, "table", StringComparison.OrdinalIgnoreCase) && tokenizer.PeekToken() == "(")
				{
					tokenizer.NextToken();
					fr.Name = ReadRequiredToken("a function name").ToLowerInvariant();
					if (ConsumeKeyword("("))
					{
						if (tokenizer.PeekToken() != ")")
						{
							do
							{
								fr.Expressions.Add(ParseExpression());
							}
							while (ConsumeKeyword(","));
						}
						ExpectKeyword(")");
					}
					ExpectKeyword(")");
				}
				else
				{
					fr.Alias = text.ToLowerInvariant();
				}
			}
			// Schema holds the correlation name: the alias token as written, otherwise the
			// lowercased table name, otherwise "sub" for subqueries and table functions.
			string text2 = fr.Alias ?? "sub";
			string text3 = tokenizer.PeekToken();
			if (text3 != null && !reservedWords.Contains(text3) && text3 != "," && text3 != ";" && text3 != ")" && (char.IsLetter(text3[0]) || text3[0] == '_'))
			{
				text2 = ReadRequiredToken("an alias");
			}
			fr.Schema = text2;
			switch (jt)
			{
			case JoinKind.Inner:
			case JoinKind.FullAlternate:
				break;
			default:
				ExpectKeyword("on");
				fr.JoinExpression = ParseExpression();
				break;
			}
			sq.Sources.Add(fr);
		}

		private Expression2 ParseExpression()
		{
			return ParseOrExpression();
		}

		/// <summary>
		/// Precedence from loosest to tightest is OR, AND, NOT, predicate, ||, + and -, * and /,
		/// then unary. Binary levels build left-nested trees, so "a or b or c" becomes
		/// or(or(a,b),c).
		/// </summary>
		private Expression2 ParseOrExpression()
		{
			Expression2 cay = ParseAndExpression();
			while (ConsumeKeyword("or"))
			{
				cay = new BinaryExpression("or", cay, ParseAndExpression(), null);
			}
			return cay;
		}

		private Expression2 ParseAndExpression()
		{
			Expression2 cay = ParseNotExpression();
			while (ConsumeKeyword("and"))
			{
				cay = new BinaryExpression("and", cay, ParseNotExpression(), null);
			}
			return cay;
		}

		private Expression2 ParseNotExpression()
		{
			if (!ConsumeKeyword("not"))
			{
				return ParsePredicate();
			}
			return new UnaryExpression("not", ParseNotExpression());
		}

		/// <summary>
		/// Allows at most one comparison per predicate, so "a &lt; b &lt; c" leaves the second
		/// "&lt;" unparsed.
		/// </summary>
		private Expression2 ParsePredicate()
		{
			Expression2 cay = ParseConcatenation();
			string text = tokenizer.PeekToken();
			bool flag;
			switch (text)
			{
			case "<>":
			case "<=":
			case "!=":
			case ">=":
			case "<":
			case "=":
			case ">":
				flag = true;
				break;
			default:
				flag = false;
				break;
			}
			if (flag)
			{
				tokenizer.NextToken();
				return new BinaryExpression(text, cay, ParseConcatenation(), null);
			}
			if (ConsumeKeyword("is"))
			{
				bool flag2 = ConsumeKeyword("not");
				ExpectKeyword("null");
				return new UnaryExpression(flag2 ? "isnotnull" : "isnull", cay);
			}
			// A NOT at this point must be followed by LIKE, IN or BETWEEN, and it wraps the result
			// in a negation. A NOT before anything else throws.
			bool flag3 = false;
			if (PeekKeyword("not"))
			{
				tokenizer.NextToken();
				flag3 = true;
			}
			if (ConsumeKeyword("like"))
			{
				Expression2 exp = ParseConcatenation();
				string escape = null;
				if (ConsumeKeyword("escape"))
				{
					string text2 = ReadRequiredToken("an escape literal");
					// Removes the first and last characters of the escape token, which are
					// expected to be the surrounding quotes.
					escape = text2.Substring(1, text2.Length - 2);
				}
				Expression2 cay2 = new BinaryExpression("like", cay, exp, escape);
				if (!flag3)
				{
					return cay2;
				}
				return new UnaryExpression("not", cay2);
			}
			if (ConsumeKeyword("in"))
			{
				ExpectKeyword("(");
				// IN with a subquery becomes a LookupExpression carrying the negation flag. A
				// value list becomes an InExpression.
				if (PeekKeyword("select") || PeekKeyword("with"))
				{
					QueryDefinition query = ParseQuery(false);
					ExpectKeyword(")");
					return new LookupExpression(ExecutionPhase.Final, query, cay, flag3);
				}
				List<Expression2> list = new List<Expression2>();
				do
				{
					list.Add(ParseExpression());
				}
				while (ConsumeKeyword(","));
				ExpectKeyword(")");
				return new InExpression(cay, list, flag3);
			}
			if (ConsumeKeyword("between"))
			{
				Expression2 cay3 = ParseConcatenation();
				ExpectKeyword("and");
				Expression2 cay4 = new BetweenExpression(cay, cay3, ParseConcatenation());
				if (!flag3)
				{
					return cay4;
				}
				return new UnaryExpression("not", cay4);
			}
			if (flag3)
			{
				throw new EvaluationException("not");
			}
			return cay;
		}

		private Expression2 ParseConcatenation()
		{
			Expression2 cay = ParseAdditive();
			while (tokenizer.PeekToken() == "||")
			{
				tokenizer.NextToken();
				cay = new BinaryExpression("||", cay, ParseAdditive(), null);
			}
			return cay;
		}

		private Expression2 ParseAdditive()
		{
			Expression2 cay = ParseMultiplicative();
			string text;
			while ((text = tokenizer.PeekToken()) == "+" || text == "-")
			{
				cay = new BinaryExpression(ReadRequiredToken("an operator"), cay, ParseMultiplicative(), null);
			}
			return cay;
		}

		private Expression2 ParseMultiplicative()
		{
			Expression2 cay = ParseUnary();
			string text;
			while ((text = tokenizer.PeekToken()) == "*" || text == "/")
			{
				cay = new BinaryExpression(ReadRequiredToken("an operator"), cay, ParseUnary(), null);
			}
			return cay;
		}

		/// <summary>
		/// Unary minus nests, so "- -x" becomes two negations. Unary plus is dropped.
		/// </summary>
		private Expression2 ParseUnary()
		{
			if (tokenizer.PeekToken() == "-")
			{
				tokenizer.NextToken();
				return new UnaryExpression("-", ParseUnary());
			}
			if (tokenizer.PeekToken() == "+")
			{
				tokenizer.NextToken();
				return ParseUnary();
			}
			return ParsePrimary();
		}
	}
}
