/*
 * Parses a token stream into a tree and at the same time builds translated text in an output
 * buffer. ParseStart loops, asking expressionDfa whether the next input begins an expression or a
 * single fragment token. After an expression, the position fields of expressionCache plus their
 * offsets are passed to Utility.Current.ConvertXyzToExcelRange and the returned string is
 * appended. A fragment comes from ParseExcelFragment and is appended as its tree text. InitDFAs
 * must build expressionDfa before ParseStart runs, and recognition errors become error nodes in
 * the tree instead of escaping either rule.
 */
#pragma warning disable 168, 219
#pragma warning disable 162
namespace Draritix.Producer.Control
{
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using Antlr.Runtime.Tree;
using ITree 	= Antlr.Runtime.Tree.ITree;

using Microsoft.Office.Interop.Excel;

public partial class eca_column_expressionsParser : Parser {

	#region Rules
	// $ANTLR start "excel_fragment"
	// excel_fragment : ( SUBSTITUTE | EXCELREF | MATH_FORMULA | OPEN_PARENTHESE | CLOSE_PARENTHESE | OPERATOR | METHOD | NONREF_REFERENCE | COMMA_WITH_MATH_FORMULA | BOOLEAN_TYPE | NUMBER | STRING | ANY );
	[GrammarRule("excel_fragment")]
	private AstParserRuleReturnScope<object, IToken> ParseExcelFragment() // throws RecognitionException [1]
	{   
	    // Start is the first lookahead token, taken before anything is consumed, so the tree can
	    // later be bounded from it to the last consumed token.
	    AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
	    retval.Start = input.LT(1);

		// Each alternative sets root_0 to a nil node with one child; RulePostProcessing at the end
		// reduces it to the tree returned in retval.
		object root_0 = null;

		// Only one of these token and node pairs is filled on any call, the one for the chosen
		// alternative; the rest stay null.
		IToken SUBSTITUTE26=null;
		IToken EXCELREF27=null;
		IToken MATH_FORMULA28=null;
		IToken OPEN_PARENTHESE29=null;
		IToken CLOSE_PARENTHESE30=null;
		IToken OPERATOR31=null;
		IToken METHOD32=null;
		IToken NONREF_REFERENCE33=null;
		IToken COMMA_WITH_MATH_FORMULA34=null;
		IToken BOOLEAN_TYPE35=null;
		IToken NUMBER36=null;
		IToken STRING37=null;
		IToken ANY40=null;

		object SUBSTITUTE26_tree=null;
		object EXCELREF27_tree=null;
		object MATH_FORMULA28_tree=null;
		object OPEN_PARENTHESE29_tree=null;
		object CLOSE_PARENTHESE30_tree=null;
		object OPERATOR31_tree=null;
		object METHOD32_tree=null;
		object NONREF_REFERENCE33_tree=null;
		object COMMA_WITH_MATH_FORMULA34_tree=null;
		object BOOLEAN_TYPE35_tree=null;
		object NUMBER36_tree=null;
		object STRING37_tree=null;
		object ANY40_tree=null;

		try 
    	{
			// ( SUBSTITUTE | EXCELREF | MATH_FORMULA | OPEN_PARENTHESE | CLOSE_PARENTHESE | OPERATOR | METHOD | NONREF_REFERENCE | COMMA_WITH_MATH_FORMULA | BOOLEAN_TYPE | NUMBER | STRING | ANY )
			int alt1 = 19;
			// Picks the alternative from one token of lookahead; each listed token type maps to
			// exactly one alternative.
			switch ( input.LA(1) ) 
			{
			case SUBSTITUTE:
				{
				alt1 = 1;
				}
				break;
			case EXCELREF:
				{
				alt1 = 2;
				}
				break;
			case MATH_FORMULA:
				{
				alt1 = 3;
				}
				break;
			case OPEN_PARENTHESE:
				{
				alt1 = 4;
				}
				break;
			case CLOSE_PARENTHESE:
				{
				alt1 = 5;
				}
				break;
			case OPERATOR:
				{
				alt1 = 6;
				}
				break;
			case METHOD:
				{
				alt1 = 7;
				}
				break;
			case NONREF_REFERENCE:
				{
				alt1 = 8;
				}
				break;
			case COMMA_WITH_MATH_FORMULA:
				{
				alt1 = 9;
				}
				break;
			case BOOLEAN_TYPE:
				{
				alt1 = 10;
				}
				break;
			case NUMBER:
				{
				alt1 = 11;
				}
				break;
			case STRING:
				{
				alt1 = 12;
				}
				break;
			// Nine token types, including USER_DATA_START, UNKNOWN and ANY, all share alternative
			// 13, so each of them passes through as a plain fragment.
			case USER_DATA_START:
			case USER_DATA_END:
			case ACCESS_KEY:
			case TABLE_NAME:
			case SCHEMA_NAME:
			case ICON:
			case USER_DATANAME:
			case UNKNOWN:
			case ANY:
				{
				alt1 = 13;
				}
				break;
			// Any other token type, including end of input, has no alternative here and raises
			// NoViableAltException, which the catch below reports.
			default:
				{
					NoViableAltException nvae_d1s0 =
						new NoViableAltException("", 1, 0, input);

					throw nvae_d1s0;
				}
			}

			switch (alt1) 
			{
			case 1:
				// SUBSTITUTE
				{
					root_0 = (object)treeAdaptor.Nil();

					// Match checks that the current token has the expected type and consumes it;
					// the follow set is used when recovering from a mismatch.
					SUBSTITUTE26=(IToken)Match(input,SUBSTITUTE,FollowSets.Follow57);
					SUBSTITUTE26_tree = (object) treeAdaptor.Create(SUBSTITUTE26);
					treeAdaptor.AddChild(root_0, SUBSTITUTE26_tree);

				}
				break;
			case 2:
				// EXCELREF
				{
					root_0 = (object)treeAdaptor.Nil();

					EXCELREF27=(IToken)Match(input,EXCELREF,FollowSets.Follow58);
					EXCELREF27_tree = (object) treeAdaptor.Create(EXCELREF27);
					treeAdaptor.AddChild(root_0, EXCELREF27_tree);

				}
				break;
			case 3:
				// MATH_FORMULA
				{
					root_0 = (object)treeAdaptor.Nil();

					MATH_FORMULA28=(IToken)Match(input,MATH_FORMULA,FollowSets.Follow59);
					MATH_FORMULA28_tree = (object) treeAdaptor.Create(MATH_FORMULA28);
					treeAdaptor.AddChild(root_0, MATH_FORMULA28_tree);

				}
				break;
			case 4:
				// OPEN_PARENTHESE
				{
					root_0 = (object)treeAdaptor.Nil();

					OPEN_PARENTHESE29=(IToken)Match(input,OPEN_PARENTHESE,FollowSets.Follow60);
					OPEN_PARENTHESE29_tree = (object) treeAdaptor.Create(OPEN_PARENTHESE29);
					treeAdaptor.AddChild(root_0, OPEN_PARENTHESE29_tree);

				}
				break;
			case 5:
				// CLOSE_PARENTHESE
				{
					root_0 = (object)treeAdaptor.Nil();

					CLOSE_PARENTHESE30=(IToken)Match(input,CLOSE_PARENTHESE,FollowSets.Follow61);
					CLOSE_PARENTHESE30_tree = (object) treeAdaptor.Create(CLOSE_PARENTHESE30);
					treeAdaptor.AddChild(root_0, CLOSE_PARENTHESE30_tree);

				}
				break;
			case 6:
				// OPERATOR
				{
					root_0 = (object)treeAdaptor.Nil();

					OPERATOR31=(IToken)Match(input,OPERATOR,FollowSets.Follow62);
					OPERATOR31_tree = (object) treeAdaptor.Create(OPERATOR31);
					treeAdaptor.AddChild(root_0, OPERATOR31_tree);

				}
				break;
			case 7:
				// METHOD
				{
					root_0 = (object)treeAdaptor.Nil();

					METHOD32=(IToken)Match(input,METHOD,FollowSets.Follow63);
					METHOD32_tree = (object) treeAdaptor.Create(METHOD32);
					treeAdaptor.AddChild(root_0, METHOD32_tree);

				}
				break;
			case 8:
				// NONREF_REFERENCE
				{
					root_0 = (object)treeAdaptor.Nil();

					NONREF_REFERENCE33=(IToken)Match(input,NONREF_REFERENCE,FollowSets.Follow64);
					NONREF_REFERENCE33_tree = (object) treeAdaptor.Create(NONREF_REFERENCE33);
					treeAdaptor.AddChild(root_0, NONREF_REFERENCE33_tree);

				}
				break;
			case 9:
				// COMMA_WITH_MATH_FORMULA
				{
					root_0 = (object)treeAdaptor.Nil();

					COMMA_WITH_MATH_FORMULA34=(IToken)Match(input,COMMA_WITH_MATH_FORMULA,FollowSets.Follow65);
					COMMA_WITH_MATH_FORMULA34_tree = (object) treeAdaptor.Create(COMMA_WITH_MATH_FORMULA34);
					treeAdaptor.AddChild(root_0, COMMA_WITH_MATH_FORMULA34_tree);

				}
				break;
			case 10:
				// BOOLEAN_TYPE
				{
					root_0 = (object)treeAdaptor.Nil();

					BOOLEAN_TYPE35=(IToken)Match(input,BOOLEAN_TYPE,FollowSets.Follow66);
					BOOLEAN_TYPE35_tree = (object) treeAdaptor.Create(BOOLEAN_TYPE35);
					treeAdaptor.AddChild(root_0, BOOLEAN_TYPE35_tree);

				}
				break;
			case 11:
				// NUMBER
				{
					root_0 = (object)treeAdaptor.Nil();

					NUMBER36=(IToken)Match(input,NUMBER,FollowSets.Follow67);
					NUMBER36_tree = (object) treeAdaptor.Create(NUMBER36);
					treeAdaptor.AddChild(root_0, NUMBER36_tree);

				}
				break;
			case 12:
				// STRING
				{
					root_0 = (object)treeAdaptor.Nil();

					STRING37=(IToken)Match(input,STRING,FollowSets.Follow68);
					STRING37_tree = (object) treeAdaptor.Create(STRING37);
					treeAdaptor.AddChild(root_0, STRING37_tree);

				}
				break;
			case 13:
				// ANY
				{
					root_0 = (object)treeAdaptor.Nil();

					// The token is read before MatchAny consumes it, because after consuming LT(1)
					// would already point at the next token.
					ANY40 =(IToken)input.LT(1);
					MatchAny(input); 
					ANY40_tree = (object)treeAdaptor.Create(ANY40);
					treeAdaptor.AddChild(root_0, ANY40_tree);

				}
				break;

			}
			// LT(-1) is the last token consumed, so Start and Stop span exactly the tokens this
			// rule used.
			retval.Stop = input.LT(-1);

			retval.Tree = (object)treeAdaptor.RulePostProcessing(root_0);
			treeAdaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

		}
		catch (RecognitionException e) 
		{
			// The error is reported, tokens are skipped to resynchronise, and an error node
			// covering the tokens passed over is returned, so the caller keeps going rather than
			// failing.
			ReportError(e);
			Recover(input,e);
			retval.Tree = (object)treeAdaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);

		}
		finally 
    	{
		}
		return retval;
	}

	/// <summary>
	/// With the Conditional attribute, calls to these hooks are left out of the build unless
	/// ANTLR_TRACE is defined.
	/// </summary>
	[Conditional("ANTLR_TRACE")]
	protected virtual void	 EnterRule_start()   { }
	[Conditional("ANTLR_TRACE")]
	protected virtual void	 LeaveRule_start()   { }

	// $ANTLR start "start"
	// start : ( expression | excel_fragment )* ;
	[GrammarRule("start")]
	private AstParserRuleReturnScope<object, IToken> ParseStart() // throws RecognitionException [1]
	{   
	    // Paired with LeaveRule_start in the finally block, so traces stay balanced even when an
	    // error occurs.
	    EnterRule_start();
	    AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
	    retval.Start = input.LT(1);
		object root_0 = null;

		AstParserRuleReturnScope<object, IToken> expression41 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> excel_fragment42 = default(AstParserRuleReturnScope<object, IToken>);


		try 
		{
			// ( ( expression | excel_fragment )* )
			{
				root_0 = (object)treeAdaptor.Nil();

				// ( expression | excel_fragment )*
				bool looping = true;
				// Each pass handles one expression or one fragment; the loop runs until the
				// prediction returns anything other than 1 or 2, so empty input produces an empty
				// root.
				do 
				{
					int alt2 = 3;
					try 
					{
						// The rethrow passes NoViableAltException on unchanged; because it is a
						// RecognitionException, the outer catch reports it and ends the loop.
						alt2 = expressionDfa.Predict(input);
					}
					catch (NoViableAltException)
					{
						throw;
					}
					switch (alt2) 
					{
					case 1:
						// expression
						{
							{
							// A new cache is made before each expression so that values read from
							// it after ParseExpression returns cannot come from an earlier
							// expression.
							expressionCache = new eca_column_expressionCache();
							}
							PushFollow(FollowSets.Follow69);
							expression41 = ParseExpression();
							PopFollow();

							// The subtree goes into the tree first, and the translated text is
							// appended afterwards, so the tree and the output come from the same
							// parse.
							treeAdaptor.AddChild(root_0, expression41.Tree);
							if (expressionCache.IsRange) {
								{
								string theExpression;

								// Each coordinate is a base value plus its offset, for example
								// Column 3 with ColumnOffset 2 gives 5. Both corners of the range
								// are given the same Sheet plus SheetOffset, and the final true
								// selects the range form.
								theExpression = Utility.Current.ConvertXyzToExcelRange(
									modelCache,
									workbook,
									expressionCache.Column + expressionCache.ColumnOffset,
									expressionCache.Row + expressionCache.RowOffset,
									expressionCache.Sheet + expressionCache.SheetOffset,
									expressionCache.Column2 + expressionCache.Column2Offset,
									expressionCache.Row2 + expressionCache.Row2Offset,
									expressionCache.Sheet + expressionCache.SheetOffset,
									true);
								output.Append(theExpression);
								
								}

							} else {
								{
								string theExpression;

								// Single cell form: only the first column, row and sheet, each
								// plus its offset, are passed, with false as the last argument.
								theExpression = Utility.Current.ConvertXyzToExcelRange(
									modelCache,
									workbook,
									expressionCache.Column + expressionCache.ColumnOffset,
									expressionCache.Row + expressionCache.RowOffset,
									expressionCache.Sheet + expressionCache.SheetOffset,
									false);
								output.Append(theExpression);
								
								}

							}
						}
						break;
					case 2:
						// excel_fragment
						{
							PushFollow(FollowSets.Follow70);
							excel_fragment42 = ParseExcelFragment();
							PopFollow();

							treeAdaptor.AddChild(root_0, excel_fragment42.Tree);
							// Text is appended only when the fragment returned a tree;
							// ToStringTree turns the single token node into its text.
							if (((object)excel_fragment42 != null ? excel_fragment42.Tree : null) != null) {
								{
								output.Append(((BaseTree)((object)excel_fragment42 != null ? excel_fragment42.Tree : null)).ToStringTree());
								}

							}

						}
						break;

					default:
						looping = false;
						break;
					}
				} while (looping);

				// Stop is set after the loop, so the start tree spans every token the loop
				// consumed.
				retval.Stop = input.LT(-1);

				retval.Tree = (object)treeAdaptor.RulePostProcessing(root_0);
				treeAdaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

			}
		}
		catch (RecognitionException e) 
		{
			ReportError(e);
			Recover(input,e);
			retval.Tree = (object)treeAdaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);

		}
		finally 
    	{
        	LeaveRule_start();
    	}
    	return retval;
    }
	// $ANTLR end "start"

	#endregion Rules


	#region DFA

	protected override void InitDFAs()
	{
		// The base set-up runs first; the prediction DFA built here is the one ParseStart uses, so
		// it has to exist before parsing begins.
		base.InitDFAs();
		expressionDfa = new PredictionDfa(this);
	}

	private partial class PredictionDfa : DFA
	{
		/// <summary>
		/// These constants are packed table encodings, and the static readonly arrays below are
		/// shared by every instance of the DFA.
		/// </summary>
		private const string eotSpec = "+\uFFFF";
		private const string eofSpec = "";
		private const string minSpec = "";
		private const string maxSpec = "";
		private const string acceptSpec = "";
		private const string specialSpec = "+\uFFFF}>";
		private static readonly string[] transitionSpec;
		private static readonly short[] eot;
		private static readonly short[] eof;
		private static readonly char[] min;
		private static readonly char[] max;
		private static readonly short[] accept;
		private static readonly short[] special;
		private static readonly short[][] transition;
	}

	#endregion

}
}
#pragma warning restore 168, 219
#pragma warning restore 162
