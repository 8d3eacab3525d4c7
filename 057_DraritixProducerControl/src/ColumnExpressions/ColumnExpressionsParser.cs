#pragma warning disable 0162
#pragma warning disable 1591
using System;
using Antlr4.Runtime;
using Antlr4.Runtime.Atn;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using DFA = Antlr4.Runtime.Dfa.DFA;

namespace Draritix.Producer.Control.ColumnExpressions {
[System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.6.6")]
[System.CLSCompliant(false)]
public class ColumnExpressionsParser : Parser {
	public const int
		TURNING_METHOD_DATABASE=1, TURNING_METHOD_EXCEL=2, COLUMN_EXPRESSION_PREFIX=3, 
		COLUMN_EXPRESSION_POSTFIX=4, DIGIT=5, EQUALSIGN=6, COMMA=7, SIGN=8, DOLLAR=9, 
		CARET=10, PERIOD=11, QUOTED_STRING=12, WS=13, PLAIN_TEXT=14;
	public const int
		RULE_unsigned_integer = 0, RULE_signed_integer = 1, RULE_firstCell = 2, 
		RULE_lastCell = 3, RULE_here = 4, RULE_separator = 5, RULE_identifier = 6, 
		RULE_plainText = 7, RULE_ws = 8, RULE_turningMethodDatabase = 9, RULE_turningMethodExcel = 10, 
		RULE_columnExpressionPrefix = 11, RULE_columnExpressionPostfix = 12, RULE_location = 13, 
		RULE_turningMethod = 14, RULE_point = 15, RULE_columnExpression = 16, 
		RULE_excelFragment = 17, RULE_start = 18;
	public static readonly string[] ruleNames = {
		"unsigned_integer", "signed_integer", "firstCell", "lastCell", "here", 
		"separator", "identifier", "plainText", "ws", "turningMethodDatabase", 
		"turningMethodExcel", "columnExpressionPrefix", "columnExpressionPostfix", 
		"location", "turningMethod", "point", "columnExpression", "excelFragment", 
		"start"
	};

	private static readonly string[] _LiteralNames = {
		null, "'D'", "'E'", "'$C{'", "'}'", null, "'='", "','", null, "'$'", "'^'", 
		"'.'"
	};
	private static readonly string[] _SymbolicNames = {
		null, "TURNING_METHOD_DATABASE", "TURNING_METHOD_EXCEL", "COLUMN_EXPRESSION_PREFIX", 
		"COLUMN_EXPRESSION_POSTFIX", "DIGIT", "EQUALSIGN", "COMMA", "SIGN", "DOLLAR", 
		"CARET", "PERIOD", "QUOTED_STRING", "WS", "PLAIN_TEXT"
	};
	public static readonly IVocabulary DefaultVocabulary = new Vocabulary(_LiteralNames, _SymbolicNames);

	[System.ObsoleteAttribute("Use Vocabulary instead.")]
	public static readonly string[] tokenNames = GenerateTokenNames(DefaultVocabulary, _SymbolicNames.Length);

	private static string[] GenerateTokenNames(IVocabulary vocabulary, int length) {
		string[] tokenNames = new string[length];
		for (int i = 0; i < tokenNames.Length; i++) {
			tokenNames[i] = vocabulary.GetLiteralName(i);
			if (tokenNames[i] == null) {
				tokenNames[i] = vocabulary.GetSymbolicName(i);
			}

			if (tokenNames[i] == null) {
				tokenNames[i] = "<INVALID>";
			}
		}

		return tokenNames;
	}

	[System.ObsoleteAttribute("Use IRecognizer.Vocabulary instead.")]
	public override string[] TokenNames {
		get {
			return tokenNames;
		}
	}

	[NotNull]
	public override IVocabulary Vocabulary
	{
		get {
			return DefaultVocabulary;
		}
	}

	public override string GrammarFileName { get { return "ColumnExpressions.g4"; } }

	public override string[] RuleNames { get { return ruleNames; } }

	public override string SerializedAtn { get { return _serializedATN; } }

	public ColumnExpressionsParser(ITokenStream input) : base(input) {
		_interp = new ParserATNSimulator(this,_ATN);
	}
	[RuleVersion(0)]
	public Unsigned_integerContext unsigned_integer() {
		Unsigned_integerContext _localctx = new Unsigned_integerContext(_ctx, State);
		EnterRule(_localctx, 0, RULE_unsigned_integer);
		int _la;
		try {
			EnterOuterAlt(_localctx, 1);
			{
			State = 39;
			ErrorHandler.Sync(this);
			_la = TokenStream.La(1);
			do {
				{
				{
				State = 38;
				Match(DIGIT);
				}
				}
				State = 41;
				ErrorHandler.Sync(this);
				_la = TokenStream.La(1);
			} while ( _la==DIGIT );
			}
		}
		catch (RecognitionException re) {
			_localctx.exception = re;
			ErrorHandler.ReportError(this, re);
			ErrorHandler.Recover(this, re);
		}
		finally {
			ExitRule();
		}
		return _localctx;
	}

	[RuleVersion(0)]
	public Signed_integerContext signed_integer() {
		Signed_integerContext _localctx = new Signed_integerContext(_ctx, State);
		EnterRule(_localctx, 2, RULE_signed_integer);
		int _la;
		try {
			EnterOuterAlt(_localctx, 1);
			{
			State = 43;
			Match(SIGN);
			State = 45;
			ErrorHandler.Sync(this);
			_la = TokenStream.La(1);
			do {
				{
				{
				State = 44;
				Match(DIGIT);
				}
				}
				State = 47;
				ErrorHandler.Sync(this);
				_la = TokenStream.La(1);
			} while ( _la==DIGIT );
			}
		}
		catch (RecognitionException re) {
			_localctx.exception = re;
			ErrorHandler.ReportError(this, re);
			ErrorHandler.Recover(this, re);
		}
		finally {
			ExitRule();
		}
		return _localctx;
	}

	[RuleVersion(0)]
	public FirstCellContext firstCell() {
		FirstCellContext _localctx = new FirstCellContext(_ctx, State);
		EnterRule(_localctx, 4, RULE_firstCell);
		try {
			EnterOuterAlt(_localctx, 1);
			{
			State = 49;
			Match(CARET);
			}
		}
		catch (RecognitionException re) {
			_localctx.exception = re;
			ErrorHandler.ReportError(this, re);
			ErrorHandler.Recover(this, re);
		}
		finally {
			ExitRule();
		}
		return _localctx;
	}

	[RuleVersion(0)]
	public LastCellContext lastCell() {
		LastCellContext _localctx = new LastCellContext(_ctx, State);
		EnterRule(_localctx, 6, RULE_lastCell);
		try {
			EnterOuterAlt(_localctx, 1);
			{
			State = 51;
			Match(DOLLAR);
			}
		}
		catch (RecognitionException re) {
			_localctx.exception = re;
			ErrorHandler.ReportError(this, re);
			ErrorHandler.Recover(this, re);
		}
		finally {
			ExitRule();
		}
		return _localctx;
	}

	[RuleVersion(0)]
	public HereContext here() {
		HereContext _localctx = new HereContext(_ctx, State);
		EnterRule(_localctx, 8, RULE_here);
		try {
			EnterOuterAlt(_localctx, 1);
			{
			State = 53;
			Match(PERIOD);
			}
		}
		catch (RecognitionException re) {
			_localctx.exception = re;
			ErrorHandler.ReportError(this, re);
			ErrorHandler.Recover(this, re);
		}
		finally {
			ExitRule();
		}
		return _localctx;
	}

	[RuleVersion(0)]
	public SeparatorContext separator() {
		SeparatorContext _localctx = new SeparatorContext(_ctx, State);
		EnterRule(_localctx, 10, RULE_separator);
		try {
			EnterOuterAlt(_localctx, 1);
			{
			State = 55;
			Match(COMMA);
			}
		}
		catch (RecognitionException re) {
			_localctx.exception = re;
			ErrorHandler.ReportError(this, re);
			ErrorHandler.Recover(this, re);
		}
		finally {
			ExitRule();
		}
		return _localctx;
	}

	[RuleVersion(0)]
	public IdentifierContext identifier() {
		IdentifierContext _localctx = new IdentifierContext(_ctx, State);
		EnterRule(_localctx, 12, RULE_identifier);
		try {
			EnterOuterAlt(_localctx, 1);
			{
			State = 57;
			Match(QUOTED_STRING);
			}
		}
		catch (RecognitionException re) {
			_localctx.exception = re;
			ErrorHandler.ReportError(this, re);
			ErrorHandler.Recover(this, re);
		}
		finally {
			ExitRule();
		}
		return _localctx;
	}

	[RuleVersion(0)]
	public PlainTextContext plainText() {
		PlainTextContext _localctx = new PlainTextContext(_ctx, State);
		EnterRule(_localctx, 14, RULE_plainText);
		try {
			EnterOuterAlt(_localctx, 1);
			{
			State = 59;
			Match(PLAIN_TEXT);
			}
		}
		catch (RecognitionException re) {
			_localctx.exception = re;
			ErrorHandler.ReportError(this, re);
			ErrorHandler.Recover(this, re);
		}
		finally {
			ExitRule();
		}
		return _localctx;
	}

	[RuleVersion(0)]
	public WsContext ws() {
		WsContext _localctx = new WsContext(_ctx, State);
		EnterRule(_localctx, 16, RULE_ws);
		try {
			EnterOuterAlt(_localctx, 1);
			{
			State = 61;
			Match(WS);
			}
		}
		catch (RecognitionException re) {
			_localctx.exception = re;
			ErrorHandler.ReportError(this, re);
			ErrorHandler.Recover(this, re);
		}
		finally {
			ExitRule();
		}
		return _localctx;
	}

	[RuleVersion(0)]
	public TurningMethodDatabaseContext turningMethodDatabase() {
		TurningMethodDatabaseContext _localctx = new TurningMethodDatabaseContext(_ctx, State);
		EnterRule(_localctx, 18, RULE_turningMethodDatabase);
		try {
			EnterOuterAlt(_localctx, 1);
			{
			State = 63;
			Match(TURNING_METHOD_DATABASE);
			}
		}
		catch (RecognitionException re) {
			_localctx.exception = re;
			ErrorHandler.ReportError(this, re);
			ErrorHandler.Recover(this, re);
		}
		finally {
			ExitRule();
		}
		return _localctx;
	}

	[RuleVersion(0)]
	public TurningMethodExcelContext turningMethodExcel() {
		TurningMethodExcelContext _localctx = new TurningMethodExcelContext(_ctx, State);
		EnterRule(_localctx, 20, RULE_turningMethodExcel);
		try {
			EnterOuterAlt(_localctx, 1);
			{
			State = 65;
			Match(TURNING_METHOD_EXCEL);
			}
		}
		catch (RecognitionException re) {
			_localctx.exception = re;
			ErrorHandler.ReportError(this, re);
			ErrorHandler.Recover(this, re);
		}
		finally {
			ExitRule();
		}
		return _localctx;
	}

	[RuleVersion(0)]
	public ColumnExpressionPrefixContext columnExpressionPrefix() {
		ColumnExpressionPrefixContext _localctx = new ColumnExpressionPrefixContext(_ctx, State);
		EnterRule(_localctx, 22, RULE_columnExpressionPrefix);
		try {
			EnterOuterAlt(_localctx, 1);
			{
			State = 67;
			Match(COLUMN_EXPRESSION_PREFIX);
			}
		}
		catch (RecognitionException re) {
			_localctx.exception = re;
			ErrorHandler.ReportError(this, re);
			ErrorHandler.Recover(this, re);
		}
		finally {
			ExitRule();
		}
		return _localctx;
	}

	[RuleVersion(0)]
	public ColumnExpressionPostfixContext columnExpressionPostfix() {
		ColumnExpressionPostfixContext _localctx = new ColumnExpressionPostfixContext(_ctx, State);
		EnterRule(_localctx, 24, RULE_columnExpressionPostfix);
		try {
			EnterOuterAlt(_localctx, 1);
			{
			State = 69;
			Match(COLUMN_EXPRESSION_POSTFIX);
			}
		}
		catch (RecognitionException re) {
			_localctx.exception = re;
			ErrorHandler.ReportError(this, re);
			ErrorHandler.Recover(this, re);
		}
		finally {
			ExitRule();
		}
		return _localctx;
	}

	[RuleVersion(0)]
	public LocationContext location() {
		LocationContext _localctx = new LocationContext(_ctx, State);
		EnterRule(_localctx, 26, RULE_location);
		int _la;
		try {
			EnterOuterAlt(_localctx, 1);
			{
			State = 75;
			ErrorHandler.Sync(this);
			switch (TokenStream.La(1)) {
			case PERIOD:
				{
				State = 71;
				here();
				}
				break;
			case CARET:
				{
				State = 72;
				firstCell();
				}
				break;
			case DOLLAR:
				{
				State = 73;
				lastCell();
				}
				break;
			case QUOTED_STRING:
				{
				State = 74;
				identifier();
				}
				break;
			default:
				throw new NoViableAltException(this);
			}
			State = 78;
			ErrorHandler.Sync(this);
			_la = TokenStream.La(1);
			if (_la==SIGN) {
				{
				State = 77;
				signed_integer();
				}
			}

			}
		}
		catch (RecognitionException re) {
			_localctx.exception = re;
			ErrorHandler.ReportError(this, re);
			ErrorHandler.Recover(this, re);
		}
		finally {
			ExitRule();
		}
		return _localctx;
	}

	[RuleVersion(0)]
	public TurningMethodContext turningMethod() {
		TurningMethodContext _localctx = new TurningMethodContext(_ctx, State);
		EnterRule(_localctx, 28, RULE_turningMethod);
		try {
			State = 82;
			ErrorHandler.Sync(this);
			switch (TokenStream.La(1)) {
			case TURNING_METHOD_DATABASE:
				EnterOuterAlt(_localctx, 1);
				{
				State = 80;
				turningMethodDatabase();
				}
				break;
			case TURNING_METHOD_EXCEL:
				EnterOuterAlt(_localctx, 2);
				{
				State = 81;
				turningMethodExcel();
				}
				break;
			default:
				throw new NoViableAltException(this);
			}
		}
		catch (RecognitionException re) {
			_localctx.exception = re;
			ErrorHandler.ReportError(this, re);
			ErrorHandler.Recover(this, re);
		}
		finally {
			ExitRule();
		}
		return _localctx;
	}

	[RuleVersion(0)]
	public PointContext point() {
		PointContext _localctx = new PointContext(_ctx, State);
		EnterRule(_localctx, 30, RULE_point);
		int _la;
		try {
			EnterOuterAlt(_localctx, 1);
			{
			State = 84;
			separator();
			State = 88;
			ErrorHandler.Sync(this);
			_la = TokenStream.La(1);
			while (_la==WS) {
				{
				{
				State = 85;
				ws();
				}
				}
				State = 90;
				ErrorHandler.Sync(this);
				_la = TokenStream.La(1);
			}
			State = 91;
			_localctx.column = location();
			State = 95;
			ErrorHandler.Sync(this);
			_la = TokenStream.La(1);
			while (_la==WS) {
				{
				{
				State = 92;
				ws();
				}
				}
				State = 97;
				ErrorHandler.Sync(this);
				_la = TokenStream.La(1);
			}
			State = 98;
			separator();
			State = 102;
			ErrorHandler.Sync(this);
			_la = TokenStream.La(1);
			while (_la==WS) {
				{
				{
				State = 99;
				ws();
				}
				}
				State = 104;
				ErrorHandler.Sync(this);
				_la = TokenStream.La(1);
			}
			State = 105;
			_localctx.row = location();
			}
		}
		catch (RecognitionException re) {
			_localctx.exception = re;
			ErrorHandler.ReportError(this, re);
			ErrorHandler.Recover(this, re);
		}
		finally {
			ExitRule();
		}
		return _localctx;
	}

	[RuleVersion(0)]
	public ColumnExpressionContext columnExpression() {
		ColumnExpressionContext _localctx = new ColumnExpressionContext(_ctx, State);
		EnterRule(_localctx, 32, RULE_columnExpression);
		int _la;
		try {
			EnterOuterAlt(_localctx, 1);
			{
			State = 107;
			columnExpressionPrefix();
			State = 111;
			ErrorHandler.Sync(this);
			_la = TokenStream.La(1);
			while (_la==WS) {
				{
				{
				State = 108;
				ws();
				}
				}
				State = 113;
				ErrorHandler.Sync(this);
				_la = TokenStream.La(1);
			}
			State = 114;
			turningMethod();
			State = 118;
			ErrorHandler.Sync(this);
			_la = TokenStream.La(1);
			while (_la==WS) {
				{
				{
				State = 115;
				ws();
				}
				}
				State = 120;
				ErrorHandler.Sync(this);
				_la = TokenStream.La(1);
			}
			State = 121;
			separator();
			State = 125;
			ErrorHandler.Sync(this);
			_la = TokenStream.La(1);
			while (_la==WS) {
				{
				{
				State = 122;
				ws();
				}
				}
				State = 127;
				ErrorHandler.Sync(this);
				_la = TokenStream.La(1);
			}
			State = 128;
			_localctx.block = location();
			State = 132;
			ErrorHandler.Sync(this);
			_la = TokenStream.La(1);
			while (_la==WS) {
				{
				{
				State = 129;
				ws();
				}
				}
				State = 134;
				ErrorHandler.Sync(this);
				_la = TokenStream.La(1);
			}
			State = 135;
			separator();
			State = 139;
			ErrorHandler.Sync(this);
			_la = TokenStream.La(1);
			while (_la==WS) {
				{
				{
				State = 136;
				ws();
				}
				}
				State = 141;
				ErrorHandler.Sync(this);
				_la = TokenStream.La(1);
			}
			State = 142;
			_localctx.sheet = location();
			State = 146;
			ErrorHandler.Sync(this);
			_la = TokenStream.La(1);
			while (_la==WS) {
				{
				{
				State = 143;
				ws();
				}
				}
				State = 148;
				ErrorHandler.Sync(this);
				_la = TokenStream.La(1);
			}
			State = 149;
			_localctx.begin = point();
			State = 153;
			ErrorHandler.Sync(this);
			var interpreter = Interpreter.AdaptivePredict(TokenStream, 14, Context);
			while (interpreter != 2 && interpreter != global::Antlr4.Runtime.Atn.ATN.INVALID_ALT_NUMBER) {
				if (interpreter == 1) {
					{
					{
					State = 150;
					ws();
					}
					} 
				}
				State = 155;
				ErrorHandler.Sync(this);
				interpreter = Interpreter.AdaptivePredict(TokenStream, 14, Context);
			}
			State = 157;
			ErrorHandler.Sync(this);
			_la = TokenStream.La(1);
			if (_la==COMMA) {
				{
				State = 156;
				_localctx.end = point();
				}
			}

			State = 162;
			ErrorHandler.Sync(this);
			_la = TokenStream.La(1);
			while (_la==WS) {
				{
				{
				State = 159;
				ws();
				}
				}
				State = 164;
				ErrorHandler.Sync(this);
				_la = TokenStream.La(1);
			}
			State = 165;
			columnExpressionPostfix();
			}
		}
		catch (RecognitionException re) {
			_localctx.exception = re;
			ErrorHandler.ReportError(this, re);
			ErrorHandler.Recover(this, re);
		}
		finally {
			ExitRule();
		}
		return _localctx;
	}

	[RuleVersion(0)]
	public ExcelFragmentContext excelFragment() {
		ExcelFragmentContext _localctx = new ExcelFragmentContext(_ctx, State);
		EnterRule(_localctx, 34, RULE_excelFragment);
		try {
			EnterOuterAlt(_localctx, 1);
			{
			State = 169;
			ErrorHandler.Sync(this);
			switch ( Interpreter.AdaptivePredict(TokenStream,17,Context) ) {
			case 1:
				{
				State = 167;
				plainText();
				}
				break;
			case 2:
				{
				State = 168;
				_localctx.failover = MatchWildcard();
				}
				break;
			}
			}
		}
		catch (RecognitionException re) {
			_localctx.exception = re;
			ErrorHandler.ReportError(this, re);
			ErrorHandler.Recover(this, re);
		}
		finally {
			ExitRule();
		}
		return _localctx;
	}

	[RuleVersion(0)]
	public StartContext start() {
		StartContext _localctx = new StartContext(_ctx, State);
		EnterRule(_localctx, 36, RULE_start);
		int _la;
		try {
			EnterOuterAlt(_localctx, 1);
			{
			State = 175;
			ErrorHandler.Sync(this);
			_la = TokenStream.La(1);
			while ((((_la) & ~0x3f) == 0 && ((1L << _la) & ((1L << TURNING_METHOD_DATABASE) | (1L << TURNING_METHOD_EXCEL) | (1L << COLUMN_EXPRESSION_PREFIX) | (1L << COLUMN_EXPRESSION_POSTFIX) | (1L << DIGIT) | (1L << EQUALSIGN) | (1L << COMMA) | (1L << SIGN) | (1L << DOLLAR) | (1L << CARET) | (1L << PERIOD) | (1L << QUOTED_STRING) | (1L << WS) | (1L << PLAIN_TEXT))) != 0)) {
				{
				State = 173;
				ErrorHandler.Sync(this);
				switch ( Interpreter.AdaptivePredict(TokenStream,18,Context) ) {
				case 1:
					{
					State = 171;
					columnExpression();
					}
					break;
				case 2:
					{
					State = 172;
					excelFragment();
					}
					break;
				}
				}
				State = 177;
				ErrorHandler.Sync(this);
				_la = TokenStream.La(1);
			}
			}
		}
		catch (RecognitionException re) {
			_localctx.exception = re;
			ErrorHandler.ReportError(this, re);
			ErrorHandler.Recover(this, re);
		}
		finally {
			ExitRule();
		}
		return _localctx;
	}

	public static readonly string _serializedATN = "";
	public static readonly ATN _ATN =
		new ATNDeserializer().Deserialize(_serializedATN.ToCharArray());

	public class Unsigned_integerContext : ParserRuleContext {
		public Unsigned_integerContext(ParserRuleContext parent, int invokingState)
			: base(parent, invokingState)
		{
		}
		public override int RuleIndex { get { return RULE_unsigned_integer; } }
		public override void EnterRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.EnterUnsigned_integer(this);
		}
		public override void ExitRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.ExitUnsigned_integer(this);
		}
		public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
			IColumnExpressionsVisitor<TResult> typedVisitor = visitor as IColumnExpressionsVisitor<TResult>;
			if (typedVisitor != null) return typedVisitor.VisitUnsigned_integer(this);
			else return visitor.VisitChildren(this);
		}
		public ITerminalNode[] DIGIT() { return GetTokens(ColumnExpressionsParser.DIGIT); }
		public ITerminalNode DIGIT(int i) {
			return GetToken(ColumnExpressionsParser.DIGIT, i);
		}
	}

	public class Signed_integerContext : ParserRuleContext {
		public Signed_integerContext(ParserRuleContext parent, int invokingState)
			: base(parent, invokingState)
		{
		}
		public override int RuleIndex { get { return RULE_signed_integer; } }
		public override void EnterRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.EnterSigned_integer(this);
		}
		public override void ExitRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.ExitSigned_integer(this);
		}
		public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
			IColumnExpressionsVisitor<TResult> typedVisitor = visitor as IColumnExpressionsVisitor<TResult>;
			if (typedVisitor != null) return typedVisitor.VisitSigned_integer(this);
			else return visitor.VisitChildren(this);
		}
		public ITerminalNode SIGN() { return GetToken(ColumnExpressionsParser.SIGN, 0); }
		public ITerminalNode[] DIGIT() { return GetTokens(ColumnExpressionsParser.DIGIT); }
		public ITerminalNode DIGIT(int i) {
			return GetToken(ColumnExpressionsParser.DIGIT, i);
		}
	}

	public class FirstCellContext : ParserRuleContext {
		public FirstCellContext(ParserRuleContext parent, int invokingState)
			: base(parent, invokingState)
		{
		}
		public override int RuleIndex { get { return RULE_firstCell; } }
		public override void EnterRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.EnterFirstCell(this);
		}
		public override void ExitRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.ExitFirstCell(this);
		}
		public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
			IColumnExpressionsVisitor<TResult> typedVisitor = visitor as IColumnExpressionsVisitor<TResult>;
			if (typedVisitor != null) return typedVisitor.VisitFirstCell(this);
			else return visitor.VisitChildren(this);
		}
		public ITerminalNode CARET() { return GetToken(ColumnExpressionsParser.CARET, 0); }
	}

	public class LastCellContext : ParserRuleContext {
		public LastCellContext(ParserRuleContext parent, int invokingState)
			: base(parent, invokingState)
		{
		}
		public override int RuleIndex { get { return RULE_lastCell; } }
		public override void EnterRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.EnterLastCell(this);
		}
		public override void ExitRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.ExitLastCell(this);
		}
		public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
			IColumnExpressionsVisitor<TResult> typedVisitor = visitor as IColumnExpressionsVisitor<TResult>;
			if (typedVisitor != null) return typedVisitor.VisitLastCell(this);
			else return visitor.VisitChildren(this);
		}
		public ITerminalNode DOLLAR() { return GetToken(ColumnExpressionsParser.DOLLAR, 0); }
	}

	public class HereContext : ParserRuleContext {
		public HereContext(ParserRuleContext parent, int invokingState)
			: base(parent, invokingState)
		{
		}
		public override int RuleIndex { get { return RULE_here; } }
		public override void EnterRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.EnterHere(this);
		}
		public override void ExitRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.ExitHere(this);
		}
		public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
			IColumnExpressionsVisitor<TResult> typedVisitor = visitor as IColumnExpressionsVisitor<TResult>;
			if (typedVisitor != null) return typedVisitor.VisitHere(this);
			else return visitor.VisitChildren(this);
		}
		public ITerminalNode PERIOD() { return GetToken(ColumnExpressionsParser.PERIOD, 0); }
	}

	public class SeparatorContext : ParserRuleContext {
		public SeparatorContext(ParserRuleContext parent, int invokingState)
			: base(parent, invokingState)
		{
		}
		public override int RuleIndex { get { return RULE_separator; } }
		public override void EnterRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.EnterSeparator(this);
		}
		public override void ExitRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.ExitSeparator(this);
		}
		public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
			IColumnExpressionsVisitor<TResult> typedVisitor = visitor as IColumnExpressionsVisitor<TResult>;
			if (typedVisitor != null) return typedVisitor.VisitSeparator(this);
			else return visitor.VisitChildren(this);
		}
		public ITerminalNode COMMA() { return GetToken(ColumnExpressionsParser.COMMA, 0); }
	}

	public class IdentifierContext : ParserRuleContext {
		public IdentifierContext(ParserRuleContext parent, int invokingState)
			: base(parent, invokingState)
		{
		}
		public override int RuleIndex { get { return RULE_identifier; } }
		public override void EnterRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.EnterIdentifier(this);
		}
		public override void ExitRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.ExitIdentifier(this);
		}
		public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
			IColumnExpressionsVisitor<TResult> typedVisitor = visitor as IColumnExpressionsVisitor<TResult>;
			if (typedVisitor != null) return typedVisitor.VisitIdentifier(this);
			else return visitor.VisitChildren(this);
		}
		public ITerminalNode QUOTED_STRING() { return GetToken(ColumnExpressionsParser.QUOTED_STRING, 0); }
	}

	public class PlainTextContext : ParserRuleContext {
		public PlainTextContext(ParserRuleContext parent, int invokingState)
			: base(parent, invokingState)
		{
		}
		public override int RuleIndex { get { return RULE_plainText; } }
		public override void EnterRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.EnterPlainText(this);
		}
		public override void ExitRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.ExitPlainText(this);
		}
		public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
			IColumnExpressionsVisitor<TResult> typedVisitor = visitor as IColumnExpressionsVisitor<TResult>;
			if (typedVisitor != null) return typedVisitor.VisitPlainText(this);
			else return visitor.VisitChildren(this);
		}
		public ITerminalNode PLAIN_TEXT() { return GetToken(ColumnExpressionsParser.PLAIN_TEXT, 0); }
	}

	public class WsContext : ParserRuleContext {
		public WsContext(ParserRuleContext parent, int invokingState)
			: base(parent, invokingState)
		{
		}
		public override int RuleIndex { get { return RULE_ws; } }
		public override void EnterRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.EnterWs(this);
		}
		public override void ExitRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.ExitWs(this);
		}
		public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
			IColumnExpressionsVisitor<TResult> typedVisitor = visitor as IColumnExpressionsVisitor<TResult>;
			if (typedVisitor != null) return typedVisitor.VisitWs(this);
			else return visitor.VisitChildren(this);
		}
		public ITerminalNode WS() { return GetToken(ColumnExpressionsParser.WS, 0); }
	}

	public class TurningMethodDatabaseContext : ParserRuleContext {
		public TurningMethodDatabaseContext(ParserRuleContext parent, int invokingState)
			: base(parent, invokingState)
		{
		}
		public override int RuleIndex { get { return RULE_turningMethodDatabase; } }
		public override void EnterRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.EnterTurningMethodDatabase(this);
		}
		public override void ExitRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.ExitTurningMethodDatabase(this);
		}
		public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
			IColumnExpressionsVisitor<TResult> typedVisitor = visitor as IColumnExpressionsVisitor<TResult>;
			if (typedVisitor != null) return typedVisitor.VisitTurningMethodDatabase(this);
			else return visitor.VisitChildren(this);
		}
		public ITerminalNode TURNING_METHOD_DATABASE() { return GetToken(ColumnExpressionsParser.TURNING_METHOD_DATABASE, 0); }
	}

	public class TurningMethodExcelContext : ParserRuleContext {
		public TurningMethodExcelContext(ParserRuleContext parent, int invokingState)
			: base(parent, invokingState)
		{
		}
		public override int RuleIndex { get { return RULE_turningMethodExcel; } }
		public override void EnterRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.EnterTurningMethodExcel(this);
		}
		public override void ExitRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.ExitTurningMethodExcel(this);
		}
		public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
			IColumnExpressionsVisitor<TResult> typedVisitor = visitor as IColumnExpressionsVisitor<TResult>;
			if (typedVisitor != null) return typedVisitor.VisitTurningMethodExcel(this);
			else return visitor.VisitChildren(this);
		}
		public ITerminalNode TURNING_METHOD_EXCEL() { return GetToken(ColumnExpressionsParser.TURNING_METHOD_EXCEL, 0); }
	}

	public class ColumnExpressionPrefixContext : ParserRuleContext {
		public ColumnExpressionPrefixContext(ParserRuleContext parent, int invokingState)
			: base(parent, invokingState)
		{
		}
		public override int RuleIndex { get { return RULE_columnExpressionPrefix; } }
		public override void EnterRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.EnterColumnExpressionPrefix(this);
		}
		public override void ExitRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.ExitColumnExpressionPrefix(this);
		}
		public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
			IColumnExpressionsVisitor<TResult> typedVisitor = visitor as IColumnExpressionsVisitor<TResult>;
			if (typedVisitor != null) return typedVisitor.VisitColumnExpressionPrefix(this);
			else return visitor.VisitChildren(this);
		}
		public ITerminalNode COLUMN_EXPRESSION_PREFIX() { return GetToken(ColumnExpressionsParser.COLUMN_EXPRESSION_PREFIX, 0); }
	}

	public class ColumnExpressionPostfixContext : ParserRuleContext {
		public ColumnExpressionPostfixContext(ParserRuleContext parent, int invokingState)
			: base(parent, invokingState)
		{
		}
		public override int RuleIndex { get { return RULE_columnExpressionPostfix; } }
		public override void EnterRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.EnterColumnExpressionPostfix(this);
		}
		public override void ExitRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.ExitColumnExpressionPostfix(this);
		}
		public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
			IColumnExpressionsVisitor<TResult> typedVisitor = visitor as IColumnExpressionsVisitor<TResult>;
			if (typedVisitor != null) return typedVisitor.VisitColumnExpressionPostfix(this);
			else return visitor.VisitChildren(this);
		}
		public ITerminalNode COLUMN_EXPRESSION_POSTFIX() { return GetToken(ColumnExpressionsParser.COLUMN_EXPRESSION_POSTFIX, 0); }
	}

	public class LocationContext : ParserRuleContext {
		public LocationContext(ParserRuleContext parent, int invokingState)
			: base(parent, invokingState)
		{
		}
		public override int RuleIndex { get { return RULE_location; } }
		public override void EnterRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.EnterLocation(this);
		}
		public override void ExitRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.ExitLocation(this);
		}
		public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
			IColumnExpressionsVisitor<TResult> typedVisitor = visitor as IColumnExpressionsVisitor<TResult>;
			if (typedVisitor != null) return typedVisitor.VisitLocation(this);
			else return visitor.VisitChildren(this);
		}
		public HereContext here() {
			return GetRuleContext<HereContext>(0);
		}
		public FirstCellContext firstCell() {
			return GetRuleContext<FirstCellContext>(0);
		}
		public LastCellContext lastCell() {
			return GetRuleContext<LastCellContext>(0);
		}
		public IdentifierContext identifier() {
			return GetRuleContext<IdentifierContext>(0);
		}
		public Signed_integerContext signed_integer() {
			return GetRuleContext<Signed_integerContext>(0);
		}
	}

	public class TurningMethodContext : ParserRuleContext {
		public TurningMethodContext(ParserRuleContext parent, int invokingState)
			: base(parent, invokingState)
		{
		}
		public override int RuleIndex { get { return RULE_turningMethod; } }
		public override void EnterRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.EnterTurningMethod(this);
		}
		public override void ExitRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.ExitTurningMethod(this);
		}
		public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
			IColumnExpressionsVisitor<TResult> typedVisitor = visitor as IColumnExpressionsVisitor<TResult>;
			if (typedVisitor != null) return typedVisitor.VisitTurningMethod(this);
			else return visitor.VisitChildren(this);
		}
		public TurningMethodDatabaseContext turningMethodDatabase() {
			return GetRuleContext<TurningMethodDatabaseContext>(0);
		}
		public TurningMethodExcelContext turningMethodExcel() {
			return GetRuleContext<TurningMethodExcelContext>(0);
		}
	}

	public class PointContext : ParserRuleContext {
		public LocationContext column;
		public LocationContext row;
		public PointContext(ParserRuleContext parent, int invokingState)
			: base(parent, invokingState)
		{
		}
		public override int RuleIndex { get { return RULE_point; } }
		public override void EnterRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.EnterPoint(this);
		}
		public override void ExitRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.ExitPoint(this);
		}
		public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
			IColumnExpressionsVisitor<TResult> typedVisitor = visitor as IColumnExpressionsVisitor<TResult>;
			if (typedVisitor != null) return typedVisitor.VisitPoint(this);
			else return visitor.VisitChildren(this);
		}
		public SeparatorContext[] separator() {
			return GetRuleContexts<SeparatorContext>();
		}
		public SeparatorContext separator(int i) {
			return GetRuleContext<SeparatorContext>(i);
		}
		public LocationContext[] location() {
			return GetRuleContexts<LocationContext>();
		}
		public LocationContext location(int i) {
			return GetRuleContext<LocationContext>(i);
		}
		public WsContext[] ws() {
			return GetRuleContexts<WsContext>();
		}
		public WsContext ws(int i) {
			return GetRuleContext<WsContext>(i);
		}
	}

	public class ColumnExpressionContext : ParserRuleContext {
		public LocationContext block;
		public LocationContext sheet;
		public PointContext begin;
		public PointContext end;
		public ColumnExpressionContext(ParserRuleContext parent, int invokingState)
			: base(parent, invokingState)
		{
		}
		public override int RuleIndex { get { return RULE_columnExpression; } }
		public override void EnterRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.EnterColumnExpression(this);
		}
		public override void ExitRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.ExitColumnExpression(this);
		}
		public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
			IColumnExpressionsVisitor<TResult> typedVisitor = visitor as IColumnExpressionsVisitor<TResult>;
			if (typedVisitor != null) return typedVisitor.VisitColumnExpression(this);
			else return visitor.VisitChildren(this);
		}
		public ColumnExpressionPrefixContext columnExpressionPrefix() {
			return GetRuleContext<ColumnExpressionPrefixContext>(0);
		}
		public TurningMethodContext turningMethod() {
			return GetRuleContext<TurningMethodContext>(0);
		}
		public SeparatorContext[] separator() {
			return GetRuleContexts<SeparatorContext>();
		}
		public SeparatorContext separator(int i) {
			return GetRuleContext<SeparatorContext>(i);
		}
		public ColumnExpressionPostfixContext columnExpressionPostfix() {
			return GetRuleContext<ColumnExpressionPostfixContext>(0);
		}
		public LocationContext[] location() {
			return GetRuleContexts<LocationContext>();
		}
		public LocationContext location(int i) {
			return GetRuleContext<LocationContext>(i);
		}
		public PointContext[] point() {
			return GetRuleContexts<PointContext>();
		}
		public PointContext point(int i) {
			return GetRuleContext<PointContext>(i);
		}
		public WsContext[] ws() {
			return GetRuleContexts<WsContext>();
		}
		public WsContext ws(int i) {
			return GetRuleContext<WsContext>(i);
		}
	}

	public class ExcelFragmentContext : ParserRuleContext {
		public IToken failover;
		public ExcelFragmentContext(ParserRuleContext parent, int invokingState)
			: base(parent, invokingState)
		{
		}
		public override int RuleIndex { get { return RULE_excelFragment; } }
		public override void EnterRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.EnterExcelFragment(this);
		}
		public override void ExitRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.ExitExcelFragment(this);
		}
		public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
			IColumnExpressionsVisitor<TResult> typedVisitor = visitor as IColumnExpressionsVisitor<TResult>;
			if (typedVisitor != null) return typedVisitor.VisitExcelFragment(this);
			else return visitor.VisitChildren(this);
		}
		public PlainTextContext plainText() {
			return GetRuleContext<PlainTextContext>(0);
		}
	}

	public class StartContext : ParserRuleContext {
		public StartContext(ParserRuleContext parent, int invokingState)
			: base(parent, invokingState)
		{
		}
		public override int RuleIndex { get { return RULE_start; } }
		public override void EnterRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.EnterStart(this);
		}
		public override void ExitRule(IParseTreeListener listener) {
			IColumnExpressionsListener typedListener = listener as IColumnExpressionsListener;
			if (typedListener != null) typedListener.ExitStart(this);
		}
		public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
			IColumnExpressionsVisitor<TResult> typedVisitor = visitor as IColumnExpressionsVisitor<TResult>;
			if (typedVisitor != null) return typedVisitor.VisitStart(this);
			else return visitor.VisitChildren(this);
		}
		public ColumnExpressionContext[] columnExpression() {
			return GetRuleContexts<ColumnExpressionContext>();
		}
		public ColumnExpressionContext columnExpression(int i) {
			return GetRuleContext<ColumnExpressionContext>(i);
		}
		public ExcelFragmentContext[] excelFragment() {
			return GetRuleContexts<ExcelFragmentContext>();
		}
		public ExcelFragmentContext excelFragment(int i) {
			return GetRuleContext<ExcelFragmentContext>(i);
		}
	}
}
} // namespace Draritix.Producer.Control.ColumnExpressions
