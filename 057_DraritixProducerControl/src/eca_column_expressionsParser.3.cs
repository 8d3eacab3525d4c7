/*
 * Parses the sheet, row and column parts of a cell reference and resolves each to a number in the
 * shared expressionCache. It also reads an optional signed integer offset after each part. Each
 * rule looks at one token to choose a branch and calls the matching sub-rule. It then adds that
 * sub-rule's tree to a nil root and writes the resolved coordinate into expressionCache. The
 * values come from workbook, the current block and its cube, and, for columns, fieldList and
 * resultSet. A RecognitionException is reported and recovered, and the rule returns an error node
 * instead of throwing.
 */
#pragma warning disable 168, 219
#pragma warning disable 162

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Resources;
using Antlr.Runtime;
using Antlr.Runtime.Tree;
using DictionaryDictionary = System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string,object>>;
using StringList = System.Collections.Generic.List<string>;

namespace  Draritix.Producer.Control 
{
  public partial class eca_column_expressionsParser : Parser
  {
      // $ANTLR start "sheet"
      [GrammarRule("sheet")]
      private AstParserRuleReturnScope<object, IToken> ParseSheet()
      {
      	// Start is set before anything is consumed so that both the normal exit and the error node
      	// can span the tokens this rule read.
      	AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
      	retval.Start = input.LT(1);
      	object root_0 = null;
      	AstParserRuleReturnScope<object, IToken> sheet_absolute31 = default(AstParserRuleReturnScope<object, IToken>);
      	AstParserRuleReturnScope<object, IToken> sheet_first32 = default(AstParserRuleReturnScope<object, IToken>);
      	AstParserRuleReturnScope<object, IToken> sheet_last33 = default(AstParserRuleReturnScope<object, IToken>);
      	AstParserRuleReturnScope<object, IToken> sheet_named34 = default(AstParserRuleReturnScope<object, IToken>);
      	AstParserRuleReturnScope<object, IToken> l_arithmetic35 = default(AstParserRuleReturnScope<object, IToken>);

      	try 
      	{
      	    {
      	    	root_0 = (object)treeAdaptor.Nil();

      	    	// The value 4 is only a placeholder: every known token sets alt10 and any other
      	    	// token throws, so the second switch always runs exactly one branch.
      	    	int alt10 = 4;
      	    	switch (input.LA(1)) 
      	    	{
      	    	case ABSOLUTE_SHEET:
      	    		{
      	    	    alt10 = 1;
      	    	    }
      	    	    break;
      	    	case FIRST_SHEET:
      	    		{
      	    	    alt10 = 2;
      	    	    }
      	    	    break;
      	    	case LAST_SHEET:
      	    		{
      	    	    alt10 = 3;
      	    	    }
      	    	    break;
      	    	case LITERAL:
      	    		{
      	    	    alt10 = 4;
      	    	    }
      	    	    break;
      		// A token outside the four sheet forms raises NoViableAltException, which the catch
      		// below turns into a reported error and an error node.
      		default:
      		    NoViableAltException nvae_d10s0 =
      		        new NoViableAltException("", 10, 0, input);

      		    throw nvae_d10s0;
      	    	}

      	    	switch (alt10) 
      	    	{
      	    	    case 1 :
      	    	        {
      	    	        	// Each sub-rule call is wrapped in PushFollow/PopFollow so the
      	    	        	// recovery code knows which tokens may follow the sub-rule; the push
      	    	        	// and pop must stay paired.
      	    	        	PushFollow(FollowSets.Follow13);
      	    	        	sheet_absolute31 = ParseHere();
      	    	        	PopFollow();

      	    	        	treeAdaptor.AddChild(root_0, sheet_absolute31.Tree);
      	    	        	// The sheet is taken from the Z coordinate of the current block cube's
      	    	        	// minimum point.
      	    	        	expressionCache.Sheet = GetCurrentBlockCube().MinPoint.Z;

      	    	        }
      	    	        break;
      	    	    case 2 :
      	    	        {
      	    	        	PushFollow(FollowSets.Follow14);
      	    	        	sheet_first32 = ParseFirstCell();
      	    	        	PopFollow();

      	    	        	treeAdaptor.AddChild(root_0, sheet_first32.Tree);
      	    	        	// The first sheet is stored as the fixed index 1, with no lookup in
      	    	        	// the workbook.
      	    	        	expressionCache.Sheet = 1;

      	    	        }
      	    	        break;
      	    	    case 3 :
      	    	        {
      	    	        	PushFollow(FollowSets.Follow15);
      	    	        	sheet_last33 = ParseLastCell();
      	    	        	PopFollow();

      	    	        	treeAdaptor.AddChild(root_0, sheet_last33.Tree);
      	    	        	// The last sheet excludes system worksheets from the count; for
      	    	        	// example, 10 sheets with 2 system worksheets give sheet 8.
      	    	        	expressionCache.Sheet = workbook.Sheets.Count - Utility.Current.NumberOfSystemWorksheets;

      	    	        }
      	    	        break;
      	    	    case 4 :
      	    	        {
      	    	        	PushFollow(FollowSets.Follow16);
      	    	        	sheet_named34 = ParseSheetspec();
      	    	        	PopFollow();

      	    	        	treeAdaptor.AddChild(root_0, sheet_named34.Tree);
      	    	        	// The matched text loses its first and last character before the
      	    	        	// lookup, so a 7-character match passes its inner 5 characters. A
      	    	        	// match shorter than 2 characters makes Substring throw
      	    	        	// ArgumentOutOfRangeException, which the RecognitionException handler
      	    	        	// does not catch.
      	    	        	expressionCache.Sheet = Utility.Current.GetExcelWorksheetExcludeHidden(workbook, (sheet_named34 != null ? input.ToString(sheet_named34.Start, sheet_named34.Stop) : null).Substring(1, (sheet_named34 != null ? input.ToString(sheet_named34.Start, sheet_named34.Stop) : null).Length - 2));

      	    	        }
      	    	        break;

      	    	}

      	    	// The offset is optional: alt11 stays 2, and nothing is parsed, unless the next
      	    	// token is PARAMETER.
      	    	int alt11 = 2;
      	    	int LA11_0 = input.LA(1);

      	    	if ( (LA11_0 == PARAMETER) )
      	    	{
      	    	    alt11 = 1;
      	    	}
      	    	switch (alt11) 
      	    	{
      	    	    case 1 :
      	    	        {
      	    	        	PushFollow(FollowSets.Follow17);
      	    	        	l_arithmetic35 = ParseSignedInteger();
      	    	        	PopFollow();

      	    	        	treeAdaptor.AddChild(root_0, l_arithmetic35.Tree);
      	    	        	// The offset is the parsed text converted with Convert.ToInt64, so
      	    	        	// text such as "-3" gives -3. Non-numeric text throws FormatException
      	    	        	// and values beyond the long range throw OverflowException; neither is
      	    	        	// caught here.
      	    	        	expressionCache.SheetOffset = Convert.ToInt64((l_arithmetic35 != null ? input.ToString(l_arithmetic35.Start, l_arithmetic35.Stop) : null));

      	    	        }
      	    	        break;

      	    	}


      	    }

      	    // LT(-1) is the last token consumed, which marks where this rule's text ends.
      	    retval.Stop = input.LT(-1);

      		// RulePostProcessing turns the nil root into the rule's final tree, and the token
      		// boundaries then record the source range it covers.
      		retval.Tree = (object)treeAdaptor.RulePostProcessing(root_0);
      		treeAdaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

      	}

      		catch (RecognitionException e) 
      			{
      				// After the error is reported, Recover skips input so parsing can resume, and
      				// the returned tree becomes an error node covering Start to the last consumed
      				// token.
      				ReportError(e);
      				Recover(input, e);
      		retval.Tree = (object)treeAdaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
      		
      	}
      	finally 
      	{
      	}
      	return retval;

      }

      /// <summary>
      /// The trace hooks for the row rule have empty bodies, and because of the Conditional
      /// attribute, calls to them compile away unless ANTLR_TRACE is defined.
      /// </summary>
      [Conditional("ANTLR_TRACE")]
      protected virtual void EnterRule_row() {}
      [Conditional("ANTLR_TRACE")]
      protected virtual void LeaveRule_row() {}

      // $ANTLR start "row"
      [GrammarRule("row")]
      private AstParserRuleReturnScope<object, IToken> ParseRow()
      {
      	// Only the row rule calls its trace hooks; the matching leave call sits in finally so it
      	// runs on both the normal exit and the error exit.
      	EnterRule_row();
      	AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
      	retval.Start = input.LT(1);

      	object root_0 = null;

      	AstParserRuleReturnScope<object, IToken> row_current36 = default(AstParserRuleReturnScope<object, IToken>);
      	AstParserRuleReturnScope<object, IToken> row_first37 = default(AstParserRuleReturnScope<object, IToken>);
      	AstParserRuleReturnScope<object, IToken> row_last38 = default(AstParserRuleReturnScope<object, IToken>);
      	AstParserRuleReturnScope<object, IToken> l_arithmetic39 = default(AstParserRuleReturnScope<object, IToken>);


      	try 
      	{
      	    {
      	    	root_0 = (object)treeAdaptor.Nil();

      	    	// The row rule has no named form: only the current, first and last row tokens are
      	    	// accepted, so a literal here fails as no viable alternative.
      	    	int alt12 = 3;
      	    	switch (input.LA(1)) 
      	    	{
      	    	case CURRENT_ROW:
      	    		{
      	    	    alt12 = 1;
      	    	    }
      	    	    break;
      	    	case FIRST_ROW:
      	    		{
      	    	    alt12 = 2;
      	    	    }
      	    	    break;
      	    	case LAST_ROW:
      	    		{
      	    	    alt12 = 3;
      	    	    }
      	    	    break;
      		default:
      		    NoViableAltException nvae_d12s0 =
      		        new NoViableAltException("", 12, 0, input);

      		    throw nvae_d12s0;
      	    	}

      	    	switch (alt12) 
      	    	{
      	    	    case 1 :
      	    	        {
      	    	        	PushFollow(FollowSets.Follow18);
      	    	        	row_current36 = ParseHere();
      	    	        	PopFollow();

      	    	        	treeAdaptor.AddChild(root_0, row_current36.Tree);
      	    	        	// The current row is resolved from the block, its cube, the cache and
      	    	        	// the currentRow field, so the result depends on currentRow being set
      	    	        	// before parsing.
      	    	        	expressionCache.Row = Utility.Current.GetCurrentRowOfBlock(GetCurrentBlock(), expressionCache, GetCurrentBlockCube(), currentRow);

      	    	        }
      	    	        break;
      	    	    case 2 :
      	    	        {
      	    	        	PushFollow(FollowSets.Follow19);
      	    	        	row_first37 = ParseFirstCell();
      	    	        	PopFollow();

      	    	        	treeAdaptor.AddChild(root_0, row_first37.Tree);
      	    	        	// The first and last rows are resolved from the current block and its
      	    	        	// cube through Utility.Current. The cache is passed in, so earlier
      	    	        	// parts of the reference may affect the result.
      	    	        	expressionCache.Row = Utility.Current.GetFirstRowOfBlock(GetCurrentBlock(), expressionCache, GetCurrentBlockCube());

      	    	        }
      	    	        break;
      	    	    case 3 :
      	    	        {
      	    	        	PushFollow(FollowSets.Follow20);
      	    	        	row_last38 = ParseLastCell();
      	    	        	PopFollow();

      	    	        	treeAdaptor.AddChild(root_0, row_last38.Tree);
      	    	        	expressionCache.Row = Utility.Current.GetLastRowOfBlock(GetCurrentBlock(), expressionCache, GetCurrentBlockCube());

      	    	        }
      	    	        break;

      	    	}

      	    	// This is the same optional PARAMETER-led offset as for sheets, stored as
      	    	// RowOffset and applied separately from Row.
      	    	int alt13 = 2;
      	    	int LA13_0 = input.LA(1);

      	    	if ( (LA13_0 == PARAMETER) )
      	    	{
      	    	    alt13 = 1;
      	    	}
      	    	switch (alt13) 
      	    	{
      	    	    case 1 :
      	    	        {
      	    	        	PushFollow(FollowSets.Follow21);
      	    	        	l_arithmetic39 = ParseSignedInteger();
      	    	        	PopFollow();

      	    	        	treeAdaptor.AddChild(root_0, l_arithmetic39.Tree);
      	    	        	// The conversion throws for non-numeric or out-of-range text, just
      	    	        	// like the sheet offset.
      	    	        	expressionCache.RowOffset = Convert.ToInt64((l_arithmetic39 != null ? input.ToString(l_arithmetic39.Start, l_arithmetic39.Stop) : null));

      	    	        }
      	    	        break;

      	    	}


      	    }

      	    retval.Stop = input.LT(-1);

      		retval.Tree = (object)treeAdaptor.RulePostProcessing(root_0);
      		treeAdaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

      	}

      		catch (RecognitionException e) 
      			{
      				ReportError(e);
      				Recover(input, e);
      		retval.Tree = (object)treeAdaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
      		
      	}
      	finally 
      	{
          // This runs whether the rule succeeds or fails, so traced enter and leave calls stay
          // balanced.
          LeaveRule_row();
      	}
      	return retval;

      }

      /// <summary>
      /// These column trace hooks are declared with the same Conditional attribute as the row
      /// hooks.
      /// </summary>
      [Conditional("ANTLR_TRACE")]
      protected virtual void EnterRule_column() {}
      [Conditional("ANTLR_TRACE")]
      protected virtual void LeaveRule_column() {}

      // $ANTLR start "column"
      [GrammarRule("column")]
      private AstParserRuleReturnScope<object, IToken> ParseColumn()
      {
      	AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
      	retval.Start = input.LT(1);
      	object root_0 = null;
      	AstParserRuleReturnScope<object, IToken> column_current40 = default(AstParserRuleReturnScope<object, IToken>);
      	AstParserRuleReturnScope<object, IToken> column_first41 = default(AstParserRuleReturnScope<object, IToken>);
      	AstParserRuleReturnScope<object, IToken> column_last42 = default(AstParserRuleReturnScope<object, IToken>);
      	AstParserRuleReturnScope<object, IToken> column_named43 = default(AstParserRuleReturnScope<object, IToken>);
      	AstParserRuleReturnScope<object, IToken> l_arithmetic44 = default(AstParserRuleReturnScope<object, IToken>);

      	try 
      	{
      	    {
      	    	root_0 = (object)treeAdaptor.Nil();

      	    	// Unlike rows, columns accept a LITERAL token as a named column, which is handled
      	    	// by ParseQuerycolumnspec.
      	    	int alt14 = 4;
      	    	switch (input.LA(1)) 
      	    	{
      	    	case CURRENT_COLUMN:
      	    		{
      	    	    alt14 = 1;
      	    	    }
      	    	    break;
      	    	case FIRST_COLUMN:
      	    		{
      	    	    alt14 = 2;
      	    	    }
      	    	    break;
      	    	case LAST_COLUMN:
      	    		{
      	    	    alt14 = 3;
      	    	    }
      	    	    break;
      	    	case LITERAL:
      	    		{
      	    	    alt14 = 4;
      	    	    }
      	    	    break;
      		default:
      		    NoViableAltException nvae_d14s0 =
      		        new NoViableAltException("", 14, 0, input);

      		    throw nvae_d14s0;
      	    	}

      	    	switch (alt14) 
      	    	{
      	    	    case 1 :
      	    	        {
      	    	        	PushFollow(FollowSets.Follow22);
      	    	        	column_current40 = ParseHere();
      	    	        	PopFollow();

      	    	        	treeAdaptor.AddChild(root_0, column_current40.Tree);
      	    	        	// The current column comes from the currentColumn field together with
      	    	        	// the block and cube, in the same way as the current row.
      	    	        	expressionCache.Column = Utility.Current.GetCurrentColumnOfBlock(GetCurrentBlock(), expressionCache, GetCurrentBlockCube(), currentColumn);

      	    	        }
      	    	        break;
      	    	    case 2 :
      	    	        {
      	    	        	PushFollow(FollowSets.Follow23);
      	    	        	column_first41 = ParseFirstCell();
      	    	        	PopFollow();

      	    	        	treeAdaptor.AddChild(root_0, column_first41.Tree);
      	    	        	expressionCache.Column = Utility.Current.GetFirstColumnOfBlock(GetCurrentBlock(), expressionCache, GetCurrentBlockCube());

      	    	        }
      	    	        break;
      	    	    case 3 :
      	    	        {
      	    	        	PushFollow(FollowSets.Follow24);
      	    	        	column_last42 = ParseLastCell();
      	    	        	PopFollow();

      	    	        	treeAdaptor.AddChild(root_0, column_last42.Tree);
      	    	        	expressionCache.Column = Utility.Current.GetLastColumnOfBlock(GetCurrentBlock(), expressionCache, GetCurrentBlockCube());

      	    	        }
      	    	        break;
      	    	    case 4 :
      	    	        {
      	    	        	PushFollow(FollowSets.Follow25);
      	    	        	column_named43 = ParseQuerycolumnspec();
      	    	        	PopFollow();

      	    	        	treeAdaptor.AddChild(root_0, column_named43.Tree);
      	    	        	// The named column is looked up by name within the current block using
      	    	        	// fieldList and resultSet. The name has its first and last character
      	    	        	// removed first, so it needs the same minimum length of 2 as a named
      	    	        	// sheet.
      	    	        	expressionCache.Column = Utility.Current.GetIdOfColumnWithinBlockFromName(
      						expressionCache,
      						GetCurrentBlock(), fieldList, resultSet,
      						(column_named43 != null ? input.ToString(column_named43.Start, column_named43.Stop) : null).Substring(1, (column_named43 != null ? input.ToString(column_named43.Start, column_named43.Stop) : null).Length - 2),
      						GetCurrentBlockCube());

      	    	        }
      	    	        break;

      	    	}

      	    	// The optional column offset follows the same PARAMETER check and is stored as
      	    	// ColumnOffset.
      	    	int alt15 = 2;
      	    	int LA15_0 = input.LA(1);

      	    	if ( (LA15_0 == PARAMETER) )
      	    	{
      	    	    alt15 = 1;
      	    	}
      	    	switch (alt15) 
      	    	{
      	    	    case 1 :
      	    	        {
      	    	        	PushFollow(FollowSets.Follow26);
      	    	        	l_arithmetic44 = ParseSignedInteger();
      	    	        	PopFollow();

      	    	        	treeAdaptor.AddChild(root_0, l_arithmetic44.Tree);
      	    	        	// A non-numeric or out-of-range offset throws from Convert.ToInt64
      	    	        	// rather than through the recognition handler.
      	    	        	expressionCache.ColumnOffset = Convert.ToInt64((l_arithmetic44 != null ? input.ToString(l_arithmetic44.Start, l_arithmetic44.Stop) : null));

      	    	        }
      	    	        break;

      	    	}


      	    }

      	    // The stop token, tree post-processing and token boundaries follow the same order as
      	    // in the sheet and row rules.
      	    retval.Stop = input.LT(-1);

      		retval.Tree = (object)treeAdaptor.RulePostProcessing(root_0);
      		treeAdaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

      	}

      		catch (RecognitionException e) 
      			{
      				ReportError(e);
      				Recover(input, e);
      		retval.Tree = (object)treeAdaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
      		
      	}
      	finally 
      	{
      	}
      	return retval;

      }

      /// <summary>
      /// These are the trace hooks for the row2 rule; calls to them compile away unless ANTLR_TRACE
      /// is defined.
      /// </summary>
      [Conditional("ANTLR_TRACE")]
      protected virtual void EnterRule_row2() {}
      [Conditional("ANTLR_TRACE")]
      protected virtual void LeaveRule_row2() {}
  }
}
