/*
 * Parses the row and column parts of a cell reference, plus three rules that each take a single
 * token, and builds a tree for each rule. Row2 and Column2 peek at the next token to pick an
 * alternative, run that sub-rule, and write the row or column that Utility.Current resolves into
 * the shared expressionCache. Each then optionally reads a signed integer into the matching offset
 * field. Every rule returns a scope holding its start and stop tokens and its tree, and on a
 * RecognitionException it reports, recovers and returns an error node instead.
 */
namespace Draritix.Producer.Control
{
	#region Using Directives

	using ArgumentException = System.ArgumentException;
	using ArgumentNullException = System.ArgumentNullException;
	using CLSCompliantAttribute = System.CLSCompliantAttribute;
	using ConditionalAttribute = System.Diagnostics.ConditionalAttribute;
	using Console = System.Console;
	using Convert = System.Convert;
	using Debug = System.Diagnostics.Debug;
	using GeneratedCodeAttribute = System.CodeDom.Compiler.GeneratedCodeAttribute;
	using GrammarRuleAttribute = Antlr.Runtime.GrammarRuleAttribute;
	using IToken = Antlr.Runtime.IToken;
	using ITreeNodeStream = Antlr.Runtime.Tree.ITreeNodeStream;
	using NoViableAltException = Antlr.Runtime.NoViableAltException;
	using RecognitionException = Antlr.Runtime.RecognitionException;
	using ResourceBlob = global::Lookups.ResourceBlob;
	using ResultSet = Draritix.Data.ResultSet;
	using StringHolder = global::Lookups.StringHolder;
	using System;
	using String = System.String;
	using StringBuilder = System.Text.StringBuilder;

	#endregion Using Directives

	public partial class eca_column_expressionsParser : global::Antlr.Runtime.Parser
	{
		// $ANTLR start "row2"
		[GrammarRule("row2")]
		private global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> Row2()
		{
		    global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> retval = new global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken>();
		    // Records the first token of the rule before anything is consumed, so both the normal
		    // path and the error node can span from here to the last token read.
		    retval.Start = input.LT(ResourceBlob.ReadInt32(4928));
		    object root_0 = null;
		    global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> here1 = null;
		    global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> firstCell2 = null;
		    global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> lastCell3 = null;
		    global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> signedInteger4 = null;

		    try 
		    {
		    	// Children hang off an empty nil root; RulePostProcessing later collapses it when
		    	// only one child was added.
		    	root_0 = (object)treeAdaptor.Nil();

		    	int alt3 = ResourceBlob.ReadInt32(4932);
		    	// Only one token of lookahead is needed: each of the three alternatives starts
		    	// with a distinct token type, compared below against values read from
		    	// ResourceBlob.
		    	int LA3_0 = input.LA(ResourceBlob.ReadInt32(4936));

		    	if ((LA3_0 == ResourceBlob.ReadInt32(4940)))
		    	{
		    		alt3 = ResourceBlob.ReadInt32(4956);
		    	}
		    	else if ((LA3_0 == ResourceBlob.ReadInt32(4944)))
		    	{
		    		alt3 = ResourceBlob.ReadInt32(4960);
		    	}
		    	else if ((LA3_0 == ResourceBlob.ReadInt32(4948)))
		    	{
		    		alt3 = ResourceBlob.ReadInt32(4952);
		    	}
		    	else 
		    	{
		    	    // No alternative matches the lookahead, so the rule fails here; the catch
		    	    // block below turns this into a reported error and an error node.
		    	    NoViableAltException nvae_d3s0 =
		    	        new NoViableAltException("", ResourceBlob.ReadInt32(4964), ResourceBlob.ReadInt32(4968), input);

		    	    throw nvae_d3s0;
		    	}
		    	// The chosen alternative is rebased by the value at offset 4972 so that cases 0, 1
		    	// and 2 select the here, first-cell and last-cell branches; any other difference
		    	// runs no branch and leaves Row2 unchanged.
		    	switch (alt3 - ResourceBlob.ReadInt32(4972)) 
		    	{
		    	    case 0 :
		    	        {
		    	        	// The follow set is pushed around each sub-rule call so that error
		    	        	// recovery inside it knows which tokens may legally come next;
		    	        	// PopFollow must pair with every PushFollow.
		    	        	PushFollow(FollowSets.Follow27);
		    	        	here1 = ParseHere();
		    	        	PopFollow();

		    	        	treeAdaptor.AddChild(root_0, here1.Tree);
		    	        	// Row2 is written only after the sub-rule returns, so a failure inside
		    	        	// ParseHere leaves the previous Row2 in expressionCache. This branch
		    	        	// passes currentRow, while the first- and last-cell branches resolve
		    	        	// without it.
		    	        	expressionCache.Row2 = Utility.Current.GetCurrentRowOfBlock(GetCurrentBlock(),expressionCache,GetCurrentBlockCube(),currentRow);
		    	        }
		    	        break;
		    	    case 1 :
		    	        {
		    	        	PushFollow(FollowSets.Follow28);
		    	        	firstCell2 = ParseFirstCell();
		    	        	PopFollow();

		    	        	treeAdaptor.AddChild(root_0, firstCell2.Tree);
		    	        	// Resolves the block's first row from the current block and its cube
		    	        	// and stores it as Row2.
		    	        	expressionCache.Row2 = Utility.Current.GetFirstRowOfBlock(GetCurrentBlock(),expressionCache,GetCurrentBlockCube());
		    	        }
		    	        break;
		    	    case 2 :
		    	        {
		    	        	PushFollow(FollowSets.Follow29);
		    	        	lastCell3 = ParseLastCell();
		    	        	PopFollow();

		    	        	treeAdaptor.AddChild(root_0, lastCell3.Tree);
		    	        	// Resolves the block's last row from the current block and its cube
		    	        	// and stores it as Row2.
		    	        	expressionCache.Row2 = Utility.Current.GetLastRowOfBlock(GetCurrentBlock(),expressionCache,GetCurrentBlockCube());
		    	        }
		    	        break;
		    	}

		    	// The trailing signed integer is optional: alt4 starts at a default and changes
		    	// only when the next token type matches the value read at offset 4984.
		    	int alt4 = ResourceBlob.ReadInt32(4976);
		    	int LA4_0 = input.LA(ResourceBlob.ReadInt32(4980));

		    	if ((LA4_0 == ResourceBlob.ReadInt32(4984)))
		    	{
		    		alt4 = ResourceBlob.ReadInt32(4988);
		    	}
		    	// When no offset is present, Row2Offset is not touched and keeps whatever value
		    	// expressionCache already held.
		    	if (alt4 == ResourceBlob.ReadInt32(4992))
		    	{
		    		PushFollow(FollowSets.Follow30);
		    		signedInteger4 = ParseSignedInteger();
		    		PopFollow();

		    		treeAdaptor.AddChild(root_0, signedInteger4.Tree);
		    		// The matched token text becomes a long; for example "-3" yields -3.
		    		// Convert.ToInt64 throws FormatException or OverflowException on text it
		    		// cannot parse or that is out of range, and the catch below does not handle
		    		// these.
		    		expressionCache.Row2Offset = Convert.ToInt64((signedInteger4!=null) ? input.ToString(signedInteger4.Start,signedInteger4.Stop) : StringHolder.Text);
		    	}

		    	// The stop token is taken after all optional parts, so the tree's token boundaries
		    	// cover the offset as well.
		    	retval.Stop = input.LT(ResourceBlob.ReadInt32(4996));

		    	// Collapses the nil root: with a single child that child becomes the tree, so
		    	// callers receive a plain node rather than a list.
		    	retval.Tree = (object)treeAdaptor.RulePostProcessing(root_0);
		    	treeAdaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
		    }
		    catch (RecognitionException e) 
		    {
		        // ReportError logs the problem and Recover skips tokens until resynchronising. Any
		        // expressionCache fields already assigned before the exception stay set.
		        ReportError(e);
		        Recover(input,e);
		    	// The error node spans from the rule's start token to the current lookahead, so a
		    	// later tree walk still sees a node covering the failed range.
		    	retval.Tree = (object)treeAdaptor.ErrorNode(input, (IToken) retval.Start, input.LT(ResourceBlob.ReadInt32(5000)), e);
		    }
		    return retval;
		}

		/// <summary>
		/// Calls to these empty tracing hooks are dropped at compile time unless ANTLR_TRACE is
		/// defined where they are called; subclasses can override them.
		/// </summary>
		[Conditional("ANTLR_TRACE")]
		protected virtual void EnterRule_column2() {}
		
		[Conditional("ANTLR_TRACE")]
		protected virtual void LeaveRule_column2() {}

		// $ANTLR start "column2"
		[GrammarRule("column2")]
		private global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> Column2()
		{
		    global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> retval = new global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken>();
		    retval.Start = input.LT(ResourceBlob.ReadInt32(5004));
		    object root_0 = null;
		    global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> here5 = null;
		    global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> firstCell6 = null;
		    global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> lastCell7 = null;
		    global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> querycolumnspec8 = null;
		    global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> signedInteger9 = null;

		    try 
		    {
		    	root_0 = (object)treeAdaptor.Nil();

		    	// Same selection scheme as Row2, but with four alternatives, the last one
		    	// resolving a column by name.
		    	int alt5 = ResourceBlob.ReadInt32(5008);
		    	int LA5_0 = input.LA(ResourceBlob.ReadInt32(5012));

		    	if ((LA5_0 == ResourceBlob.ReadInt32(5016)))
		    	{
		    		alt5 = ResourceBlob.ReadInt32(5032);
		    	}
		    	else if ((LA5_0 == ResourceBlob.ReadInt32(5020)))
		    	{
		    		alt5 = ResourceBlob.ReadInt32(5036);
		    	}
		    	else if ((LA5_0 == ResourceBlob.ReadInt32(5024)))
		    	{
		    		alt5 = ResourceBlob.ReadInt32(5028);
		    	}
		    	else if ((LA5_0 == ResourceBlob.ReadInt32(5024) + 2))
		    	{
		    		alt5 = ResourceBlob.ReadInt32(5040);
		    	}
		    	else 
		    	{
		    	    // No alternative matches the lookahead, so the rule fails here and the catch
		    	    // block reports the error and builds an error node.
		    	    NoViableAltException nvae_d5s0 =
		    	        new NoViableAltException("", ResourceBlob.ReadInt32(5044), ResourceBlob.ReadInt32(5048), input);

		    	    throw nvae_d5s0;
		    	}

		    	// Rebasing by the value at offset 5052 maps the alternatives onto cases 0 to 3;
		    	// any other difference runs no branch and leaves Column2 unchanged.
		    	switch (alt5 - ResourceBlob.ReadInt32(5052)) 
		    	{
		    	    case 0 :
		    	        {
		    	        	PushFollow(FollowSets.Follow31);
		    	        	here5 = ParseHere();
		    	        	PopFollow();

		    	        	treeAdaptor.AddChild(root_0, here5.Tree);
		    	        	// Mirrors Row2: the here branch passes currentColumn, while the first-
		    	        	// and last-cell branches resolve from the block and cube alone.
		    	        	expressionCache.Column2 = Utility.Current.GetCurrentColumnOfBlock(GetCurrentBlock(),expressionCache,GetCurrentBlockCube(),currentColumn);
		    	        }
		    	        break;
		    	    case 1 :
		    	        {
		    	        	PushFollow(FollowSets.Follow32);
		    	        	firstCell6 = ParseFirstCell();
		    	        	PopFollow();

		    	        	treeAdaptor.AddChild(root_0, firstCell6.Tree);
		    	        	expressionCache.Column2 = Utility.Current.GetFirstColumnOfBlock(GetCurrentBlock(),expressionCache,GetCurrentBlockCube());
		    	        }
		    	        break;
		    	    case 2 :
		    	        {
		    	        	PushFollow(FollowSets.Follow33);
		    	        	lastCell7 = ParseLastCell();
		    	        	PopFollow();

		    	        	treeAdaptor.AddChild(root_0, lastCell7.Tree);
		    	        	expressionCache.Column2 = Utility.Current.GetLastColumnOfBlock(GetCurrentBlock(),expressionCache,GetCurrentBlockCube());
		    	        }
		    	        break;
		    	    case 3 :
		    	        {
		    	        	PushFollow(FollowSets.Follow34);
		    	        	querycolumnspec8 = ParseQuerycolumnspec();
		    	        	PopFollow();

		    	        	treeAdaptor.AddChild(root_0, querycolumnspec8.Tree);
		    	        	// The column spec's source text is cut with Substring, starting at the
		    	        	// offset read at 5056 with length reduced by the value at 5060. The
		    	        	// trimmed name is then looked up against fieldList and resultSet
		    	        	// within the current block. Substring throws
		    	        	// ArgumentOutOfRangeException if the text is shorter than those values
		    	        	// allow.
		    	        	expressionCache.Column2 = Utility.Current.GetIdOfColumnWithinBlockFromName(expressionCache,GetCurrentBlock(),fieldList,resultSet,((querycolumnspec8!=null) ? input.ToString(querycolumnspec8.Start,querycolumnspec8.Stop) : null).Substring(ResourceBlob.ReadInt32(5056),((querycolumnspec8!=null) ? input.ToString(querycolumnspec8.Start,querycolumnspec8.Stop) : null).Length-ResourceBlob.ReadInt32(5060)),GetCurrentBlockCube());
		    	        }
		    	        break;
		    	}

		    	// Optional column offset, chosen the same way as the row offset in Row2.
		    	int alt6 = ResourceBlob.ReadInt32(5064);
		    	int LA6_0 = input.LA(ResourceBlob.ReadInt32(5068));

		    	if ((LA6_0 == ResourceBlob.ReadInt32(5072)))
		    	{
		    		alt6 = ResourceBlob.ReadInt32(5076);
		    	}
		    	if (alt6 == ResourceBlob.ReadInt32(5080))
		    	{
		    		PushFollow(FollowSets.Follow35);
		    		signedInteger9 = ParseSignedInteger();
		    		PopFollow();

		    		treeAdaptor.AddChild(root_0, signedInteger9.Tree);
		    		// Parses the offset text into a long, for example "+5" gives 5. Without a
		    		// match, Column2Offset keeps its earlier value.
		    		expressionCache.Column2Offset = Convert.ToInt64((signedInteger9!=null) ? input.ToString(signedInteger9.Start,signedInteger9.Stop) : StringHolder.Text);
		    	}

		    	retval.Stop = input.LT(ResourceBlob.ReadInt32(5084));

		    	retval.Tree = (object)treeAdaptor.RulePostProcessing(root_0);
		    	treeAdaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
		    }
		    catch (RecognitionException e) 
		    {
		        ReportError(e);
		        Recover(input,e);
		    	// The error node covers the tokens from the rule's start to the current lookahead.
		    	retval.Tree = (object)treeAdaptor.ErrorNode(input, (IToken) retval.Start, input.LT(ResourceBlob.ReadInt32(5088)), e);
		    }
		    return retval;
		}

		[Conditional("ANTLR_TRACE")]
		protected virtual void EnterRule_draaimethodeD() {}
		
		[Conditional("ANTLR_TRACE")]
		protected virtual void LeaveRule_draaimethodeD() {}

		// $ANTLR start "draaimethodeD"
		[GrammarRule("draaimethodeD")]
		private global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> DraaimethodeD()
		{
		    global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> retval = new global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken>();
		    retval.Start = input.LT(ResourceBlob.ReadInt32(5092));
		    object root_0 = null;
		    global::Antlr.Runtime.IToken string_literal11 = null;
		    object string_literal11_tree=null;

		    try 
		    {
		    	root_0 = (object)treeAdaptor.Nil();

		    	// Match consumes exactly one token of the type read from offset 5096. A mismatch
		    	// ends in a RecognitionException that is handled by the catch below.
		    	string_literal11=(global::Antlr.Runtime.IToken)Match(input,ResourceBlob.ReadInt32(5096),FollowSets.Follow36); 
		    	string_literal11_tree = (object)treeAdaptor.Create(string_literal11);
		    	treeAdaptor.AddChild(root_0, string_literal11_tree);

		    	// With only one token consumed, the stop token is the token just matched.
		    	retval.Stop = input.LT(ResourceBlob.ReadInt32(5100));

		    	retval.Tree = (object)treeAdaptor.RulePostProcessing(root_0);
		    	treeAdaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
		    }
		    catch (RecognitionException e) 
		    {
		        ReportError(e);
		        Recover(input,e);
		    	retval.Tree = (object)treeAdaptor.ErrorNode(input, (IToken) retval.Start, input.LT(ResourceBlob.ReadInt32(5104)), e);
		    }
		    return retval;
		}

		[Conditional("ANTLR_TRACE")]
		protected virtual void EnterRule_draaimethodeE() {}
		
		[Conditional("ANTLR_TRACE")]
		protected virtual void LeaveRule_draaimethodeE() {}

		// $ANTLR start "draaimethodeE"
		[GrammarRule("draaimethodeE")]
		private global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> DraaimethodeE()
		{
		    global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> retval = new global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken>();
		    retval.Start = input.LT(ResourceBlob.ReadInt32(5108));
		    object root_0 = null;
		    global::Antlr.Runtime.IToken string_literal12 = null;
		    object string_literal12_tree=null;

		    try 
		    {
		    	root_0 = (object)treeAdaptor.Nil();

		    	// Same single-token shape as DraaimethodeD, but with the token type read from
		    	// offset 5112 and its own follow set.
		    	string_literal12=(global::Antlr.Runtime.IToken)Match(input,ResourceBlob.ReadInt32(5112),FollowSets.Follow37); 
		    	string_literal12_tree = (object)treeAdaptor.Create(string_literal12);
		    	treeAdaptor.AddChild(root_0, string_literal12_tree);

		    	retval.Stop = input.LT(ResourceBlob.ReadInt32(5116));

		    	retval.Tree = (object)treeAdaptor.RulePostProcessing(root_0);
		    	treeAdaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
		    }
		    catch (RecognitionException e) 
		    {
		        ReportError(e);
		        Recover(input,e);
		    	retval.Tree = (object)treeAdaptor.ErrorNode(input, (IToken) retval.Start, input.LT(ResourceBlob.ReadInt32(5120)), e);
		    }
		    return retval;
		}

		[Conditional("ANTLR_TRACE")]
		protected virtual void EnterRule_kolom_expressie_prefix() {}
		
		[Conditional("ANTLR_TRACE")]
		protected virtual void LeaveRule_kolom_expressie_prefix() {}

		// $ANTLR start "kolom_expressie_prefix"
		[GrammarRule("kolom_expressie_prefix")]
		private global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> KolomExpressiePrefix()
		{
		    global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> retval = new global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken>();
		    retval.Start = input.LT(ResourceBlob.ReadInt32(5124));
		    object root_0 = null;
		    global::Antlr.Runtime.IToken char_literal13 = null;
		    object char_literal13_tree=null;

		    try 
		    {
		    	root_0 = (object)treeAdaptor.Nil();

		    	// Matches the single prefix token whose type is read from offset 5128 and turns it
		    	// into a leaf node under the nil root.
		    	char_literal13=(global::Antlr.Runtime.IToken)Match(input,ResourceBlob.ReadInt32(5128),FollowSets.Follow38); 
		    	char_literal13_tree = (object)treeAdaptor.Create(char_literal13);
		    	treeAdaptor.AddChild(root_0, char_literal13_tree);

		    	retval.Stop = input.LT(ResourceBlob.ReadInt32(5132));

		    	retval.Tree = (object)treeAdaptor.RulePostProcessing(root_0);
		    	treeAdaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
		    }
		    catch (RecognitionException e) 
		    {
		        ReportError(e);
		        Recover(input,e);
		    	// The error node covers the tokens from the rule's start to the current lookahead.
		    	retval.Tree = (object)treeAdaptor.ErrorNode(input, (IToken) retval.Start, input.LT(ResourceBlob.ReadInt32(5136)), e);
		    }
		    return retval;
		}

		/// <summary>
		/// Tracing hooks for the postfix rule follow the same compile-time removal rule as the
		/// other hook pairs.
		/// </summary>
		[Conditional("ANTLR_TRACE")]
		protected virtual void EnterRule_kolom_expressie_postfix() {}
		
		[Conditional("ANTLR_TRACE")]
		protected virtual void LeaveRule_kolom_expressie_postfix() {}
	}
}
