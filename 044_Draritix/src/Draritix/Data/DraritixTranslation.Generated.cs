namespace Draritix.Data
{
    using System;
    using System.Linq;
    using Antlr4.Runtime;
    using Antlr4.Runtime.Atn;
    using Antlr4.Runtime.Misc;
    using IParseTreeListener = Antlr4.Runtime.Tree.IParseTreeListener;
    using ITerminalNode = Antlr4.Runtime.Tree.ITerminalNode;
    using IToken = Antlr4.Runtime.IToken;
    /// <summary>Generated from DraritixTranslation.g4 by ANTLR 4.6.6</summary>
    [System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.6.6")]
    [System.CLSCompliant(false)]
    public class DraritixTranslation : Parser
    {
        public const int RES_START = 1, RES_END = 2, RES_PARAMETERS_START = 3, RES_PARAMETERS_NEXT = 4, PLAIN_TEXT = 5;
        public const int RULE_text = 0, RULE_segment = 1, RULE_translation = 2, RULE_translationParameters = 3,
            RULE_plainText = 4, RULE_identifier = 5, RULE_translationParameterValue = 6;
        public static readonly string[] ruleNames = {
		"text", "segment", "translation", "translationParameters", "plainText", 
		"identifier", "translationParameterValue"
	};

        private static readonly string[] _LiteralNames = {
	};
        private static readonly string[] _SymbolicNames = {
		null, "RES_START", "RES_END", "RES_PARAMETERS_START", "RES_PARAMETERS_NEXT", 
		"PLAIN_TEXT"
	};
        public static readonly IVocabulary DefaultVocabulary = new Vocabulary(_LiteralNames, _SymbolicNames);

        [System.Obsolete("Use Vocabulary instead.")]
        public static readonly string[] tokenNames = GenerateTokenNames(DefaultVocabulary, _SymbolicNames.Length);

        private static string[] GenerateTokenNames(IVocabulary vocabulary, int length)
        {
            string[] tokenNames = new string[length];
            for (int i = 0; i < tokenNames.Length; i++)
            {
                tokenNames[i] = vocabulary.GetLiteralName(i);
                if (tokenNames[i] == null)
                {
                    tokenNames[i] = vocabulary.GetSymbolicName(i);
                }

                if (tokenNames[i] == null)
                {
                    tokenNames[i] = "<INVALID>";
                }
            }

            return tokenNames;
        }

        [System.Obsolete("Use IRecognizer.Vocabulary instead.")]
        public override string[] TokenNames
        {
            get
            {
                return tokenNames;
            }
        }
        [NotNull]
        public override IVocabulary Vocabulary
        {
            get
            {
                return DefaultVocabulary;
            }
        }

        public override string GrammarFileName { get { return "DraritixTranslation.g4"; } }

        public override string[] RuleNames { get { return ruleNames; } }

        public override string SerializedAtn { get { return _serializedATN; } }

        public DraritixTranslation(ITokenStream input)
            : base(input)
        {
            _interp = new ParserATNSimulator(this, _ATN);
        }
        public class TextContext : ParserRuleContext
        {
            public ITerminalNode Eof()
            {
                return GetToken(DraritixTranslation.Eof, 0);
            }
            public SegmentContext[] segment()
            {
                return GetRuleContexts<SegmentContext>();
            }
            public SegmentContext segment(int i)
            {
                return GetRuleContext<SegmentContext>(i);
            }
            public TextContext(ParserRuleContext parent, int invokingState)
                : base(parent, invokingState)
            {
            }
            public override int RuleIndex { get { return RULE_text; } }
            public override void EnterRule(IParseTreeListener listener)
            {
                IDraritixTranslationListener typedListener = listener as IDraritixTranslationListener;
                if (typedListener != null) typedListener.EnterText(this);
            }
            public override void ExitRule(IParseTreeListener listener)
            {
                IDraritixTranslationListener typedListener = listener as IDraritixTranslationListener;
                if (typedListener != null) typedListener.ExitText(this);
            }
            public override TResult Accept<TResult>(Antlr4.Runtime.Tree.IParseTreeVisitor<TResult> visitor)
            {
                IDraritixTranslationVisitor<TResult> typedVisitor = visitor as IDraritixTranslationVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitText(this);
                else return visitor.VisitChildren(this);
            }
        }

        [RuleVersion(0)]
        public TextContext text()
        {
            TextContext _localctx = new TextContext(_ctx, State);
            EnterRule(_localctx, 0, RULE_text);
            int _la;
            try
            {
                EnterOuterAlt(_localctx, 1);
                {
                    State = 15;
                    _errHandler.Sync(this);
                    _la = _input.La(1);
                    do
                    {
                        {
                            {
                                State = 14; segment();
                            }
                        }
                        State = 17;
                        _errHandler.Sync(this);
                        _la = _input.La(1);
                    } while ((((_la) & ~0x3f) == 0 && ((1L << _la) & ((1L << RES_START) | (1L << RES_END) | (1L << RES_PARAMETERS_START) | (1L << RES_PARAMETERS_NEXT) | (1L << PLAIN_TEXT))) != 0));
                    State = 19; Match(Eof);
                }
            }
            catch (RecognitionException re)
            {
                _localctx.exception = re;
                _errHandler.ReportError(this, re);
                _errHandler.Recover(this, re);
            }
            finally
            {
                ExitRule();
            }
            return _localctx;
        }

        public class SegmentContext : ParserRuleContext
        {
            public TranslationContext translation()
            {
                return GetRuleContext<TranslationContext>(0);
            }
            public PlainTextContext plainText()
            {
                return GetRuleContext<PlainTextContext>(0);
            }
            public ITerminalNode RES_START() { return GetToken(DraritixTranslation.RES_START, 0); }
            public ITerminalNode RES_END() { return GetToken(DraritixTranslation.RES_END, 0); }
            public ITerminalNode RES_PARAMETERS_START() { return GetToken(DraritixTranslation.RES_PARAMETERS_START, 0); }
            public ITerminalNode RES_PARAMETERS_NEXT() { return GetToken(DraritixTranslation.RES_PARAMETERS_NEXT, 0); }
            public SegmentContext(ParserRuleContext parent, int invokingState)
                : base(parent, invokingState)
            {
            }
            public override int RuleIndex { get { return RULE_segment; } }
            public override void EnterRule(IParseTreeListener listener)
            {
                IDraritixTranslationListener typedListener = listener as IDraritixTranslationListener;
                if (typedListener != null) typedListener.EnterSegment(this);
            }
            public override void ExitRule(IParseTreeListener listener)
            {
                IDraritixTranslationListener typedListener = listener as IDraritixTranslationListener;
                if (typedListener != null) typedListener.ExitSegment(this);
            }
            public override TResult Accept<TResult>(Antlr4.Runtime.Tree.IParseTreeVisitor<TResult> visitor)
            {
                IDraritixTranslationVisitor<TResult> typedVisitor = visitor as IDraritixTranslationVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitSegment(this);
                else return visitor.VisitChildren(this);
            }
        }

        [RuleVersion(0)]
        public SegmentContext segment()
        {
            SegmentContext _localctx = new SegmentContext(_ctx, State);
            EnterRule(_localctx, 2, RULE_segment);
            try
            {
                State = 27;
                _errHandler.Sync(this);
                switch (Interpreter.AdaptivePredict(_input, 1, _ctx))
                {
                    case 1:
                        EnterOuterAlt(_localctx, 1);
                        {
                            State = 21; translation();
                        }
                        break;
                    case 2:
                        EnterOuterAlt(_localctx, 2);
                        {
                            State = 22; plainText();
                        }
                        break;
                    case 3:
                        EnterOuterAlt(_localctx, 3);
                        {
                            State = 23; Match(RES_START);
                        }
                        break;
                    case 4:
                        EnterOuterAlt(_localctx, 4);
                        {
                            State = 24; Match(RES_END);
                        }
                        break;
                    case 5:
                        EnterOuterAlt(_localctx, 5);
                        {
                            State = 25; Match(RES_PARAMETERS_START);
                        }
                        break;
                    case 6:
                        EnterOuterAlt(_localctx, 6);
                        {
                            State = 26; Match(RES_PARAMETERS_NEXT);
                        }
                        break;
                }
            }
            catch (RecognitionException re)
            {
                _localctx.exception = re;
                _errHandler.ReportError(this, re);
                _errHandler.Recover(this, re);
            }
            finally
            {
                ExitRule();
            }
            return _localctx;
        }

        public class TranslationContext : ParserRuleContext
        {
            public IdentifierContext key;
            public ITerminalNode RES_START() { return GetToken(DraritixTranslation.RES_START, 0); }
            public ITerminalNode RES_END() { return GetToken(DraritixTranslation.RES_END, 0); }
            public IdentifierContext identifier()
            {
                return GetRuleContext<IdentifierContext>(0);
            }
            public TranslationParametersContext translationParameters()
            {
                return GetRuleContext<TranslationParametersContext>(0);
            }
            public TranslationContext(ParserRuleContext parent, int invokingState)
                : base(parent, invokingState)
            {
            }
            public override int RuleIndex { get { return RULE_translation; } }
            public override void EnterRule(IParseTreeListener listener)
            {
                IDraritixTranslationListener typedListener = listener as IDraritixTranslationListener;
                if (typedListener != null) typedListener.EnterTranslation(this);
            }
            public override void ExitRule(IParseTreeListener listener)
            {
                IDraritixTranslationListener typedListener = listener as IDraritixTranslationListener;
                if (typedListener != null) typedListener.ExitTranslation(this);
            }
            public override TResult Accept<TResult>(Antlr4.Runtime.Tree.IParseTreeVisitor<TResult> visitor)
            {
                IDraritixTranslationVisitor<TResult> typedVisitor = visitor as IDraritixTranslationVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitTranslation(this);
                else return visitor.VisitChildren(this);
            }
        }

        [RuleVersion(0)]
        public TranslationContext translation()
        {
            TranslationContext _localctx = new TranslationContext(_ctx, State);
            EnterRule(_localctx, 4, RULE_translation);
            int _la;
            try
            {
                EnterOuterAlt(_localctx, 1);
                {
                    State = 29; Match(RES_START);
                    State = 30; ((TranslationContext)_localctx).key = identifier();
                    State = 32;
                    _errHandler.Sync(this);
                    _la = _input.La(1);
                    if (_la == RES_PARAMETERS_START)
                    {
                        {
                            State = 31; translationParameters();
                        }
                    }

                    State = 34; Match(RES_END);
                }
            }
            catch (RecognitionException re)
            {
                _localctx.exception = re;
                _errHandler.ReportError(this, re);
                _errHandler.Recover(this, re);
            }
            finally
            {
                ExitRule();
            }
            return _localctx;
        }

        public class TranslationParametersContext : ParserRuleContext
        {
            public ITerminalNode RES_PARAMETERS_START() { return GetToken(DraritixTranslation.RES_PARAMETERS_START, 0); }
            public TranslationParameterValueContext[] translationParameterValue()
            {
                return GetRuleContexts<TranslationParameterValueContext>();
            }
            public TranslationParameterValueContext translationParameterValue(int i)
            {
                return GetRuleContext<TranslationParameterValueContext>(i);
            }
            public ITerminalNode[] RES_PARAMETERS_NEXT() { return GetTokens(DraritixTranslation.RES_PARAMETERS_NEXT); }
            public ITerminalNode RES_PARAMETERS_NEXT(int i)
            {
                return GetToken(DraritixTranslation.RES_PARAMETERS_NEXT, i);
            }
            public TranslationParametersContext(ParserRuleContext parent, int invokingState)
                : base(parent, invokingState)
            {
            }
            public override int RuleIndex { get { return RULE_translationParameters; } }
            public override void EnterRule(IParseTreeListener listener)
            {
                IDraritixTranslationListener typedListener = listener as IDraritixTranslationListener;
                if (typedListener != null) typedListener.EnterTranslationParameters(this);
            }
            public override void ExitRule(IParseTreeListener listener)
            {
                IDraritixTranslationListener typedListener = listener as IDraritixTranslationListener;
                if (typedListener != null) typedListener.ExitTranslationParameters(this);
            }
            public override TResult Accept<TResult>(Antlr4.Runtime.Tree.IParseTreeVisitor<TResult> visitor)
            {
                IDraritixTranslationVisitor<TResult> typedVisitor = visitor as IDraritixTranslationVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitTranslationParameters(this);
                else return visitor.VisitChildren(this);
            }
        }

        [RuleVersion(0)]
        public TranslationParametersContext translationParameters()
        {
            TranslationParametersContext _localctx = new TranslationParametersContext(_ctx, State);
            EnterRule(_localctx, 6, RULE_translationParameters);
            int _la;
            try
            {
                EnterOuterAlt(_localctx, 1);
                {
                    State = 36; Match(RES_PARAMETERS_START);
                    State = 37; translationParameterValue();
                    State = 42;
                    _errHandler.Sync(this);
                    _la = _input.La(1);
                    while (_la == RES_PARAMETERS_NEXT)
                    {
                        {
                            {
                                State = 38; Match(RES_PARAMETERS_NEXT);
                                State = 39; translationParameterValue();
                            }
                        }
                        State = 44;
                        _errHandler.Sync(this);
                        _la = _input.La(1);
                    }
                }
            }
            catch (RecognitionException re)
            {
                _localctx.exception = re;
                _errHandler.ReportError(this, re);
                _errHandler.Recover(this, re);
            }
            finally
            {
                ExitRule();
            }
            return _localctx;
        }

        public class PlainTextContext : ParserRuleContext
        {
            public ITerminalNode[] PLAIN_TEXT() { return GetTokens(DraritixTranslation.PLAIN_TEXT); }
            public ITerminalNode PLAIN_TEXT(int i)
            {
                return GetToken(DraritixTranslation.PLAIN_TEXT, i);
            }
            public PlainTextContext(ParserRuleContext parent, int invokingState)
                : base(parent, invokingState)
            {
            }
            public override int RuleIndex { get { return RULE_plainText; } }
            public override void EnterRule(IParseTreeListener listener)
            {
                IDraritixTranslationListener typedListener = listener as IDraritixTranslationListener;
                if (typedListener != null) typedListener.EnterPlainText(this);
            }
            public override void ExitRule(IParseTreeListener listener)
            {
                IDraritixTranslationListener typedListener = listener as IDraritixTranslationListener;
                if (typedListener != null) typedListener.ExitPlainText(this);
            }
            public override TResult Accept<TResult>(Antlr4.Runtime.Tree.IParseTreeVisitor<TResult> visitor)
            {
                IDraritixTranslationVisitor<TResult> typedVisitor = visitor as IDraritixTranslationVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitPlainText(this);
                else return visitor.VisitChildren(this);
            }
        }

        [RuleVersion(0)]
        public PlainTextContext plainText()
        {
            PlainTextContext _localctx = new PlainTextContext(_ctx, State);
            EnterRule(_localctx, 8, RULE_plainText);
            try
            {
                int _alt;
                EnterOuterAlt(_localctx, 1);
                {
                    State = 46;
                    _errHandler.Sync(this);
                    _alt = 1;
                    do
                    {
                        switch (_alt)
                        {
                            case 1:
                                {
                                    State = 45; Match(PLAIN_TEXT);
                                }
                                break;
                            default:
                                throw new NoViableAltException(this);
                        }
                        State = 48;
                        _errHandler.Sync(this);
                        _alt = Interpreter.AdaptivePredict(_input, 4, _ctx);
                    } while (_alt != 2 && _alt != global::Antlr4.Runtime.Atn.ATN.InvalidAltNumber);
                }
            }
            catch (RecognitionException re)
            {
                _localctx.exception = re;
                _errHandler.ReportError(this, re);
                _errHandler.Recover(this, re);
            }
            finally
            {
                ExitRule();
            }
            return _localctx;
        }

        public class IdentifierContext : ParserRuleContext
        {
            public PlainTextContext plainText()
            {
                return GetRuleContext<PlainTextContext>(0);
            }
            public IdentifierContext(ParserRuleContext parent, int invokingState)
                : base(parent, invokingState)
            {
            }
            public override int RuleIndex { get { return RULE_identifier; } }
            public override void EnterRule(IParseTreeListener listener)
            {
                IDraritixTranslationListener typedListener = listener as IDraritixTranslationListener;
                if (typedListener != null) typedListener.EnterIdentifier(this);
            }
            public override void ExitRule(IParseTreeListener listener)
            {
                IDraritixTranslationListener typedListener = listener as IDraritixTranslationListener;
                if (typedListener != null) typedListener.ExitIdentifier(this);
            }
            public override TResult Accept<TResult>(Antlr4.Runtime.Tree.IParseTreeVisitor<TResult> visitor)
            {
                IDraritixTranslationVisitor<TResult> typedVisitor = visitor as IDraritixTranslationVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitIdentifier(this);
                else return visitor.VisitChildren(this);
            }
        }

        [RuleVersion(0)]
        public IdentifierContext identifier()
        {
            IdentifierContext _localctx = new IdentifierContext(_ctx, State);
            EnterRule(_localctx, 10, RULE_identifier);
            try
            {
                EnterOuterAlt(_localctx, 1);
                {
                    State = 50; plainText();
                }
            }
            catch (RecognitionException re)
            {
                _localctx.exception = re;
                _errHandler.ReportError(this, re);
                _errHandler.Recover(this, re);
            }
            finally
            {
                ExitRule();
            }
            return _localctx;
        }

        public class TranslationParameterValueContext : ParserRuleContext
        {
            public IToken failover;
            public TranslationContext translation()
            {
                return GetRuleContext<TranslationContext>(0);
            }
            public ITerminalNode[] RES_PARAMETERS_NEXT() { return GetTokens(DraritixTranslation.RES_PARAMETERS_NEXT); }
            public ITerminalNode RES_PARAMETERS_NEXT(int i)
            {
                return GetToken(DraritixTranslation.RES_PARAMETERS_NEXT, i);
            }
            public ITerminalNode[] RES_END() { return GetTokens(DraritixTranslation.RES_END); }
            public ITerminalNode RES_END(int i)
            {
                return GetToken(DraritixTranslation.RES_END, i);
            }
            public TranslationParameterValueContext(ParserRuleContext parent, int invokingState)
                : base(parent, invokingState)
            {
            }
            public override int RuleIndex { get { return RULE_translationParameterValue; } }
            public override void EnterRule(IParseTreeListener listener)
            {
                IDraritixTranslationListener typedListener = listener as IDraritixTranslationListener;
                if (typedListener != null) typedListener.EnterTranslationParameterValue(this);
            }
            public override void ExitRule(IParseTreeListener listener)
            {
                IDraritixTranslationListener typedListener = listener as IDraritixTranslationListener;
                if (typedListener != null) typedListener.ExitTranslationParameterValue(this);
            }
            public override TResult Accept<TResult>(Antlr4.Runtime.Tree.IParseTreeVisitor<TResult> visitor)
            {
                IDraritixTranslationVisitor<TResult> typedVisitor = visitor as IDraritixTranslationVisitor<TResult>;
                if (typedVisitor != null) return typedVisitor.VisitTranslationParameterValue(this);
                else return visitor.VisitChildren(this);
            }
        }

        [RuleVersion(0)]
        public TranslationParameterValueContext translationParameterValue()
        {
            TranslationParameterValueContext _localctx = new TranslationParameterValueContext(_ctx, State);
            EnterRule(_localctx, 12, RULE_translationParameterValue);
            int _la;
            try
            {
                State = 59;
                _errHandler.Sync(this);
                switch (Interpreter.AdaptivePredict(_input, 6, _ctx))
                {
                    case 1:
                        EnterOuterAlt(_localctx, 1);
                        {
                            State = 52; translation();
                        }
                        break;
                    case 2:
                        EnterOuterAlt(_localctx, 2);
                        {
                            State = 56;
                            _errHandler.Sync(this);
                            _la = _input.La(1);
                            while ((((_la) & ~0x3f) == 0 && ((1L << _la) & ((1L << RES_START) | (1L << RES_PARAMETERS_START) | (1L << PLAIN_TEXT))) != 0))
                            {
                                {
                                    {
                                        State = 53;
                                        _localctx.failover = _input.Lt(1);
                                        _la = _input.La(1);
                                        if (_la <= 0 || (_la == RES_END || _la == RES_PARAMETERS_NEXT))
                                        {
                                            _localctx.failover = _errHandler.RecoverInline(this);
                                        }
                                        else
                                        {
                                            if (_input.La(1) == TokenConstants.Eof) matchedEOF = true;
                                            _errHandler.ReportMatch(this);
                                            Consume();
                                        }
                                    }
                                }
                                State = 58;
                                _errHandler.Sync(this);
                                _la = _input.La(1);
                            }
                        }
                        break;
                }
            }
            catch (RecognitionException re)
            {
                _localctx.exception = re;
                _errHandler.ReportError(this, re);
                _errHandler.Recover(this, re);
            }
            finally
            {
                ExitRule();
            }
            return _localctx;
        }

        public static readonly string _serializedATN = "";
        public static readonly ATN _ATN =
            new ATNDeserializer().Deserialize(_serializedATN.ToCharArray());
    }
} // namespace Draritix.Data
