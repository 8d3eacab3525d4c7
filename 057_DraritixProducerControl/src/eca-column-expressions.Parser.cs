/*
 * Parses one column expression into an ANTLR abstract syntax tree, recording the parsed choices in
 * the shared expressionCache as it goes. eca_kolom_expressie drives the work: it runs the prefix
 * rule, then draaimethode, then separators alternating with block definition, sheet, column and
 * row, then an optional second column and row, and finally kolom_expressie_postfix. Each rule
 * records its start token, pushes a follow set before each sub-rule and pops it afterwards, and
 * attaches child trees to a nil root. When a RecognitionException occurs, the rule reports it,
 * recovers and returns an error node instead of a normal tree.
 */
using System.Diagnostics;
using Antlr.Runtime;
using Antlr.Runtime.Tree;

namespace Draritix.Producer.Control
{
	public partial class eca_column_expressionsParser : Parser
	{
		/// <summary>
		/// Matches exactly one token of the type read from the resource blob and returns it as the
		/// only child of a nil root. A token of another type makes Match raise a
		/// RecognitionException, so the method returns an error node instead.
		/// </summary>
		[GrammarRuleAttribute("kolom_expressie_postfix")]
		private AstParserRuleReturnScope<object, IToken> kolom_expressie_postfix() {
			AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
			retval.Start = input.LT(Lookups.ResourceBlob.ReadInt32(5140));
			object root_0 = Lookups.ObjectHolder.Value;
			IToken char_seq56 = Lookups.TokenHolder.Token;
			object char_seq56_tree = Lookups.ObjectHolder.Value;
			try {
				root_0 = treeAdaptor.Nil();
				// Match consumes the token only when its type matches. Follow39 tells recovery
				// which tokens may legally come next.
				char_seq56 = Lookups.AntlrTokenCast.ToAntlrToken(Match(input, Lookups.ResourceBlob.ReadInt32(5144), FollowSets.Follow39));
				char_seq56_tree = (object)treeAdaptor.Create(char_seq56);
				treeAdaptor.AddChild(root_0, char_seq56_tree);
				retval.Stop = input.LT(Lookups.ResourceBlob.ReadInt32(5148));
				retval.Tree = (object)treeAdaptor.RulePostProcessing(root_0);
				// Records the token range the tree covers, from the first lookahead at entry to
				// the last token consumed.
				treeAdaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
			} catch (RecognitionException re) {
				ReportError(re);
				Recover(input, re);
				// The error node spans from the rule's start token to the current lookahead after
				// recovery, so callers still get a tree to attach.
				retval.Tree = (object)treeAdaptor.ErrorNode(input, (IToken)retval.Start, input.LT(Lookups.ResourceBlob.ReadInt32(5152)), re);
			}
			return retval;
		}
		/// <summary>
		/// Calls to this empty hook remain only in builds that define ANTLR_TRACE, and a subclass
		/// may override it for tracing.
		/// </summary>
		[Conditional("ANTLR_TRACE")]
		protected virtual void EnterRule_draaimethode() {
		}
		[Conditional("ANTLR_TRACE")]
		protected virtual void LeaveRule_draaimethode() {
		}
		/// <summary>
		/// Chooses between two sub-rules from a single token of lookahead and stores the matching
		/// TurningMethod in expressionCache.DraaiMethode.
		/// </summary>
		[GrammarRuleAttribute("draaimethode")]
		private AstParserRuleReturnScope<object, IToken> draaimethode() {
			AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
			retval.Start = input.LT(Lookups.ResourceBlob.ReadInt32(5156));
			object root_0 = Lookups.ObjectHolder.Value;
			AstParserRuleReturnScope<object, IToken> draaimethode_behoudGetal57 = Lookups.AstRuleResultHolder.Result;
			AstParserRuleReturnScope<object, IToken> draaimethode_omzettenTekst58 = Lookups.AstRuleResultHolder.Result;
			try {
				root_0 = treeAdaptor.Nil();
				{
					int alt9 = Lookups.ResourceBlob.ReadInt32(5160);
					// LA looks at the next token's type without consuming it, so the chosen
					// sub-rule still sees that token.
					int LA9_0 = input.LA(Lookups.ResourceBlob.ReadInt32(5164));
					if ((LA9_0 == Lookups.ResourceBlob.ReadInt32(5168))) {
						alt9 = Lookups.ResourceBlob.ReadInt32(5172);
					}
					else if ((LA9_0 == Lookups.ResourceBlob.ReadInt32(5176))) {
						alt9 = Lookups.ResourceBlob.ReadInt32(5180);
					}
					else {
						// A token that fits neither alternative ends the rule through the catch
						// below, and DraaiMethode is left unchanged.
						NoViableAltException nvae_d9s0 = new NoViableAltException("", Lookups.ResourceBlob.ReadInt32(5184), Lookups.ResourceBlob.ReadInt32(5188), input);
						throw nvae_d9s0;
					}
					// Subtracting the base read from the blob turns the alternative number into a
					// case index. A result other than 0 or 1 runs neither case.
					switch (alt9 - Lookups.ResourceBlob.ReadInt32(5192)) {
					case 0:
						// The follow set is pushed for the duration of the sub-rule so that its
						// error recovery knows what may follow, and it is popped as soon as the
						// sub-rule returns.
						PushFollow(FollowSets.Follow40);
						draaimethode_behoudGetal57 = DraaimethodeD();
						PopFollow();
						treeAdaptor.AddChild(root_0, draaimethode_behoudGetal57.Tree);
						// The cache is written only after the subtree has been attached. A failure
						// inside DraaimethodeD that is recovered there still reaches this
						// assignment.
						expressionCache.DraaiMethode = TurningMethod.Behoud_Getal;
						break;
					case 1:
						PushFollow(FollowSets.Follow41);
						draaimethode_omzettenTekst58 = DraaimethodeE();
						PopFollow();
						treeAdaptor.AddChild(root_0, draaimethode_omzettenTekst58.Tree);
						expressionCache.DraaiMethode = TurningMethod.Omzetten_Naar_Tekst;
						break;
					}
					retval.Stop = input.LT(Lookups.ResourceBlob.ReadInt32(5204));
					retval.Tree = (object)treeAdaptor.RulePostProcessing(root_0);
					treeAdaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
				}
			} catch (RecognitionException re) {
				ReportError(re);
				Recover(input, re);
				retval.Tree = (object)treeAdaptor.ErrorNode(input, (IToken)retval.Start, input.LT(Lookups.ResourceBlob.ReadInt32(5208)), re);
			}
			return retval;
		}
		[Conditional("ANTLR_TRACE")]
		protected virtual void EnterRule_eca_kolom_expressie() {
		}
		[Conditional("ANTLR_TRACE")]
		protected virtual void LeaveRule_eca_kolom_expressie() {
		}
		/// <summary>
		/// Top-level rule for a column expression. Its sub-rules must run in this fixed order
		/// because each one consumes tokens from the shared input stream.
		/// </summary>
		[GrammarRuleAttribute("eca_kolom_expressie")]
		private AstParserRuleReturnScope<object, IToken> eca_kolom_expressie() {
			AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
			retval.Start = input.LT(Lookups.ResourceBlob.ReadInt32(5212));
			object root_0 = Lookups.ObjectHolder.Value;
			AstParserRuleReturnScope<object, IToken> kolom_expressie_prefix59 = Lookups.AstRuleResultHolder.Result;
			AstParserRuleReturnScope<object, IToken> draaimethode60 = Lookups.AstRuleResultHolder.Result;
			AstParserRuleReturnScope<object, IToken> separator61 = Lookups.AstRuleResultHolder.Result;
			AstParserRuleReturnScope<object, IToken> blockdef62 = Lookups.AstRuleResultHolder.Result;
			AstParserRuleReturnScope<object, IToken> separator63 = Lookups.AstRuleResultHolder.Result;
			AstParserRuleReturnScope<object, IToken> sheet64 = Lookups.AstRuleResultHolder.Result;
			AstParserRuleReturnScope<object, IToken> separator65 = Lookups.AstRuleResultHolder.Result;
			AstParserRuleReturnScope<object, IToken> column66 = Lookups.AstRuleResultHolder.Result;
			AstParserRuleReturnScope<object, IToken> separator67 = Lookups.AstRuleResultHolder.Result;
			AstParserRuleReturnScope<object, IToken> row68 = Lookups.AstRuleResultHolder.Result;
			AstParserRuleReturnScope<object, IToken> separator69 = Lookups.AstRuleResultHolder.Result;
			AstParserRuleReturnScope<object, IToken> column2_70 = Lookups.AstRuleResultHolder.Result;
			AstParserRuleReturnScope<object, IToken> separator71 = Lookups.AstRuleResultHolder.Result;
			AstParserRuleReturnScope<object, IToken> row2_72 = Lookups.AstRuleResultHolder.Result;
			AstParserRuleReturnScope<object, IToken> kolom_expressie_postfix73 = Lookups.AstRuleResultHolder.Result;
			try {
				root_0 = treeAdaptor.Nil();
				// Each sub-rule gets its own follow set, pushed just before the call and popped
				// just after, so recovery context matches the position in the sequence.
				PushFollow(FollowSets.Follow42);
				kolom_expressie_prefix59 = KolomExpressiePrefix();
				PopFollow();
				treeAdaptor.AddChild(root_0, kolom_expressie_prefix59.Tree);
				PushFollow(FollowSets.Follow43);
				draaimethode60 = draaimethode();
				PopFollow();
				treeAdaptor.AddChild(root_0, draaimethode60.Tree);
				PushFollow(FollowSets.Follow44);
				separator61 = ParseSeparator();
				PopFollow();
				treeAdaptor.AddChild(root_0, separator61.Tree);
				PushFollow(FollowSets.Follow45);
				blockdef62 = ParseBlockdef();
				PopFollow();
				treeAdaptor.AddChild(root_0, blockdef62.Tree);
				PushFollow(FollowSets.Follow46);
				separator63 = ParseSeparator();
				PopFollow();
				treeAdaptor.AddChild(root_0, separator63.Tree);
				PushFollow(FollowSets.Follow47);
				sheet64 = ParseSheet();
				PopFollow();
				treeAdaptor.AddChild(root_0, sheet64.Tree);
				PushFollow(FollowSets.Follow48);
				separator65 = ParseSeparator();
				PopFollow();
				treeAdaptor.AddChild(root_0, separator65.Tree);
				PushFollow(FollowSets.Follow49);
				column66 = ParseColumn();
				PopFollow();
				treeAdaptor.AddChild(root_0, column66.Tree);
				PushFollow(FollowSets.Follow50);
				separator67 = ParseSeparator();
				PopFollow();
				treeAdaptor.AddChild(root_0, separator67.Tree);
				PushFollow(FollowSets.Follow51);
				row68 = ParseRow();
				PopFollow();
				treeAdaptor.AddChild(root_0, row68.Tree);
				// One token of lookahead decides whether a second column and row follow. If that
				// token is not the expected type, the optional block is skipped and parsing moves
				// straight to the postfix.
				int alt10 = Lookups.ResourceBlob.ReadInt32(5216);
				int LA10_0 = input.LA(Lookups.ResourceBlob.ReadInt32(5220));
				if ((LA10_0 == Lookups.ResourceBlob.ReadInt32(5224))) {
					alt10 = Lookups.ResourceBlob.ReadInt32(5228);
				}
				if (alt10 == Lookups.ResourceBlob.ReadInt32(5232)) {
					PushFollow(FollowSets.Follow52);
					separator69 = ParseSeparator();
					PopFollow();
					treeAdaptor.AddChild(root_0, separator69.Tree);
					PushFollow(FollowSets.Follow53);
					column2_70 = Column2();
					PopFollow();
					treeAdaptor.AddChild(root_0, column2_70.Tree);
					PushFollow(FollowSets.Follow54);
					separator71 = ParseSeparator();
					PopFollow();
					treeAdaptor.AddChild(root_0, separator71.Tree);
					PushFollow(FollowSets.Follow55);
					row2_72 = Row2();
					PopFollow();
					treeAdaptor.AddChild(root_0, row2_72.Tree);
					// IsRange is assigned only when the second column and row are present.
					// Otherwise it keeps whatever value the cache already held.
					expressionCache.IsRange = Lookups.ResourceBlob.ReadInt32(5236) != 0;
				}
				PushFollow(FollowSets.Follow56);
				// The postfix is parsed in both cases, with or without the optional range part.
				kolom_expressie_postfix73 = kolom_expressie_postfix();
				PopFollow();
				treeAdaptor.AddChild(root_0, kolom_expressie_postfix73.Tree);
				retval.Stop = input.LT(Lookups.ResourceBlob.ReadInt32(5240));
				retval.Tree = (object)treeAdaptor.RulePostProcessing(root_0);
				treeAdaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
			} catch (RecognitionException re) {
				ReportError(re);
				Recover(input, re);
				// A failure in any sub-rule that propagates here replaces the whole expression
				// tree with one error node, although cache fields set earlier in the rule stay
				// set.
				retval.Tree = (object)treeAdaptor.ErrorNode(input, (IToken)retval.Start, input.LT(Lookups.ResourceBlob.ReadInt32(5244)), re);
			}
			return retval;
		}
		/// <summary>
		/// Tracing hooks for the excel_fragment rule. Like the hooks above, they are empty and take
		/// effect only when ANTLR_TRACE is defined.
		/// </summary>
		[Conditional("ANTLR_TRACE")]
		protected virtual void EnterRule_excel_fragment()
		{
		}
		[Conditional("ANTLR_TRACE")]
		protected virtual void LeaveRule_excel_fragment()
		{
		}
	}
}
