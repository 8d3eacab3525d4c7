/*
 * Parses a handful of grammar rules for column expressions into ANTLR trees and records which
 * block a blockdef names. Each single-token rule marks its start token, matches one token whose
 * type is read from Lookups.ResourceBlob, and wraps it in a nil-rooted tree. It then sets the stop
 * token and the tree's token boundaries. On a RecognitionException a rule reports the error,
 * resynchronises and returns an error node in place of the tree. ParseBlockdef looks one token
 * ahead to choose between ParseHere and ParseBlockspec, and writes the chosen block text into the
 * shared expressionCache.
 */
using System.Diagnostics;
using Antlr.Runtime;
namespace  Draritix.Producer.Control 
{
using Antlr.Runtime.Tree;
public partial class eca_column_expressionsParser : Parser {

    // $ANTLR start "here"
    [GrammarRule("here")]
    private AstParserRuleReturnScope<object, IToken> ParseHere() {
        // The return scope carries the rule's start token, stop token and tree back to the caller,
        // which attaches the Tree as a child of its own root.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        // The start token is captured before anything is consumed, so both the success path and
        // the error node can span from it.
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken char_literal20 = null;

        object char_literal20_tree = null;

        try {
            {
            	// A nil root acts as a list holder; RulePostProcessing later reduces a nil root
            	// with a single child to that child.
            	root_0 = (object)treeAdaptor.Nil();

            	// Match consumes the current token only if its type equals the value read at this
            	// blob offset; otherwise it raises a RecognitionException that the catch below
            	// handles. The follow set feeds error recovery.
            	char_literal20=(IToken)Match(input,Lookups.ResourceBlob.ReadInt32(4540),FollowSets.Follow6); 
            		char_literal20_tree = (object)treeAdaptor.Create(char_literal20);
            		treeAdaptor.AddChild(root_0, char_literal20_tree);


            }

            // LT(-1) is the last token consumed, which marks where the rule ended.
            retval.Stop = input.LT(-1);

            			// Setting token boundaries lets later code map the tree back to the exact
            			// range of input tokens.
            			retval.Tree = (object)treeAdaptor.RulePostProcessing(root_0);
            			treeAdaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

        }

		catch (RecognitionException re) {
			// Error handling reports first, then Recover skips input toward a token in the follow
			// sets, so parsing can continue after a bad token.
			ReportError(re);
			Recover(input,re);
		// The error node spans from the rule's start token to whatever was consumed before
		// failing, so callers still receive a non-null Tree.
		retval.Tree = (object)treeAdaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
		}
        finally {
        }
        return retval;
    }

    /// <summary>
    /// Because of the Conditional attribute, calls to these hooks are compiled away unless
    /// ANTLR_TRACE is defined where they are called, so they cost nothing in normal builds.
    /// </summary>
    [Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_separator() {}

    [Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_separator() {}

    // $ANTLR start "separator"
    [GrammarRule("separator")]
    private AstParserRuleReturnScope<object, IToken> ParseSeparator() {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken char_literal21 = null;

        object char_literal21_tree = null;


            // The enter hook runs before the try, and the leave hook runs in finally, so a traced
            // rule is paired even when matching fails.
            EnterRule_separator();
        try {
            {
            	root_0 = (object)treeAdaptor.Nil();

            	char_literal21=(IToken)Match(input,Lookups.ResourceBlob.ReadInt32(4556),FollowSets.Follow7); 
            		char_literal21_tree = (object)treeAdaptor.Create(char_literal21);
            		treeAdaptor.AddChild(root_0, char_literal21_tree);


            }

            retval.Stop = input.LT(-1);

            			retval.Tree = (object)treeAdaptor.RulePostProcessing(root_0);
            			treeAdaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

        }

		catch (RecognitionException re) {
			ReportError(re);
			Recover(input,re);
		retval.Tree = (object)treeAdaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
		}
        finally {
            LeaveRule_separator();
        }
        return retval;
    }
    // $ANTLR end "separator"

    [Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_blockspec() {}

    [Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_blockspec() {}

    // $ANTLR start "blockspec"
    [GrammarRule("blockspec")]
    private AstParserRuleReturnScope<object, IToken> ParseBlockspec() {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken char_literal23 = null;

        object char_literal23_tree = null;


            EnterRule_blockspec();
        try {
            {
            	root_0 = (object)treeAdaptor.Nil();

            	// Like the other single-token rules, this one differs only in the blob offset of
            	// the expected token type and its follow set.
            	char_literal23=(IToken)Match(input,Lookups.ResourceBlob.ReadInt32(4572),FollowSets.Follow8); 
            		char_literal23_tree = (object)treeAdaptor.Create(char_literal23);
            		treeAdaptor.AddChild(root_0, char_literal23_tree);


            }

            retval.Stop = input.LT(-1);

            			retval.Tree = (object)treeAdaptor.RulePostProcessing(root_0);
            			treeAdaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

        }

		catch (RecognitionException re) {
			ReportError(re);
			Recover(input,re);
		retval.Tree = (object)treeAdaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
		}
        finally {
            LeaveRule_blockspec();
        }
        return retval;
    }
    // $ANTLR end "blockspec"

    [Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_sheetspec() {}

    [Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_sheetspec() {}

    // $ANTLR start "sheetspec"
    [GrammarRule("sheetspec")]
    private AstParserRuleReturnScope<object, IToken> ParseSheetspec() {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken char_literal24 = null;

        object char_literal24_tree = null;


            EnterRule_sheetspec();
        try {
            {
            	root_0 = (object)treeAdaptor.Nil();

            	char_literal24=(IToken)Match(input,Lookups.ResourceBlob.ReadInt32(4588),FollowSets.Follow9); 
            		char_literal24_tree = (object)treeAdaptor.Create(char_literal24);
            		treeAdaptor.AddChild(root_0, char_literal24_tree);


            }

            retval.Stop = input.LT(-1);

            			retval.Tree = (object)treeAdaptor.RulePostProcessing(root_0);
            			treeAdaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

        }

		catch (RecognitionException re) {
			ReportError(re);
			Recover(input,re);
		retval.Tree = (object)treeAdaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
		}
        finally {
            LeaveRule_sheetspec();
        }
        return retval;
    }
    // $ANTLR end "sheetspec"

    [Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_querycolumnspec() {}

    [Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_querycolumnspec() {}

    // $ANTLR start "querycolumnspec"
    [GrammarRule("querycolumnspec")]
    private AstParserRuleReturnScope<object, IToken> ParseQuerycolumnspec() {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken char_literal25 = null;

        object char_literal25_tree = null;


            EnterRule_querycolumnspec();
        try {
            {
            	root_0 = (object)treeAdaptor.Nil();

            	// A mismatch here is reported and recovered from inside this method, so the caller
            	// sees an error node rather than an exception.
            	char_literal25=(IToken)Match(input,Lookups.ResourceBlob.ReadInt32(4604),FollowSets.Follow10); 
            		char_literal25_tree = (object)treeAdaptor.Create(char_literal25);
            		treeAdaptor.AddChild(root_0, char_literal25_tree);


            }

            retval.Stop = input.LT(-1);

            			retval.Tree = (object)treeAdaptor.RulePostProcessing(root_0);
            			treeAdaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

        }

		catch (RecognitionException re) {
			ReportError(re);
			Recover(input,re);
		retval.Tree = (object)treeAdaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
		}
        finally {
            LeaveRule_querycolumnspec();
        }
        return retval;
    }
    // $ANTLR end "querycolumnspec"

    [Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_blockdef() {}

    [Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_blockdef() {}

    // $ANTLR start "blockdef"
    [GrammarRule("blockdef")]
    private AstParserRuleReturnScope<object, IToken> ParseBlockdef() {
        // This rule both builds a tree and has a side effect: it stores the chosen block in
        // expressionCache.Block.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        AstParserRuleReturnScope<object, IToken> here26 = null;

        AstParserRuleReturnScope<object, IToken> blockspec27 = null;


        try {
            root_0 = (object)treeAdaptor.Nil();

            // The alternative number starts at 2 but is overwritten on each successful branch; the
            // else branch throws before it is used.
            int alt1 = 2;
            int LA1_0 = input.LA(1);

            // One token of lookahead decides the branch: one token type selects the here rule,
            // another selects the blockspec rule.
            if ( ( LA1_0 == Lookups.ResourceBlob.ReadInt32(4628) ) )
            {
                alt1 = 1;
            }
            else if ( ( LA1_0 == Lookups.ResourceBlob.ReadInt32(4636) ) )
            {
                alt1 = 2;
            }
            else
            {
                // Any other lookahead token has no viable alternative. Being a
                // RecognitionException, this is caught by the handler below, so
                // expressionCache.Block is left unchanged.
                NoViableAltException nvae_d1s0 =
                    new NoViableAltException("", 1, 0, input);

                throw nvae_d1s0;
            }
            switch (alt1)
            {
                case 1 :
                    {
                    	// PushFollow and PopFollow must stay paired around the sub-rule call so
                    	// the follow-set stack used for recovery stays balanced.
                    	PushFollow(FollowSets.Follow11);
                    	here26 = ParseHere();
                    	PopFollow();

                    	treeAdaptor.AddChild(root_0, here26.Tree);
                    	// The here branch ignores the matched text and stores the fixed
                    	// Lookups.StringHolder.Text value as the block.
                    	expressionCache.Block = Lookups.StringHolder.Text; 

                    }
                    break;
                case 2 :
                    {
                    	PushFollow(FollowSets.Follow12);
                    	blockspec27 = ParseBlockspec();
                    	PopFollow();

                    	treeAdaptor.AddChild(root_0, blockspec27.Tree);
                    	// The block name is the sub-rule's input text with its first character
                    	// dropped. For example, matched text "xAB" of length 3 gives Substring(1,
                    	// 2), which is "AB". The text must be at least one character long, or the
                    	// Substring call throws.
                    	expressionCache.Block = (input.ToString(((ParserRuleReturnScope<IToken>)blockspec27).Start,((ParserRuleReturnScope<IToken>)blockspec27).Stop)).Substring(1, (input.ToString(((ParserRuleReturnScope<IToken>)blockspec27).Start,((ParserRuleReturnScope<IToken>)blockspec27).Stop)).Length-1);

                    }
                    break;

            }
            // The stop token is taken after whichever branch ran, so the tree boundaries cover the
            // full blockdef.
            retval.Stop = input.LT(-1);

            			retval.Tree = (object)treeAdaptor.RulePostProcessing(root_0);
            			treeAdaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

        }

		catch (RecognitionException re) {
			// This handler also catches the NoViableAltException thrown above, so an unexpected
			// lookahead yields an error node rather than an exception escaping the rule.
			ReportError(re);
			Recover(input,re);
		retval.Tree = (object)treeAdaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
		}
        finally {
        }
        return retval;
    }
    // $ANTLR end "blockdef"

    [Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_sheet() {}

    /// <summary>
    /// This trace hook, like the matching enter hook, is compiled away unless ANTLR_TRACE is
    /// defined.
    /// </summary>
    [Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_sheet() {}
}
}
