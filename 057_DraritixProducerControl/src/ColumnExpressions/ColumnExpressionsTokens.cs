using System;
using System.Diagnostics;
using ConditionalAttribute = System.Diagnostics.ConditionalAttribute;
using Console = System.Console;

namespace Draritix.Producer.Control.ColumnExpressions
{
using Antlr4.Runtime;
using Antlr4.Runtime.Atn;
using Antlr4.Runtime.Misc;
using DFA = Antlr4.Runtime.Dfa.DFA;

[System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.6.6")]
[System.CLSCompliant(false)]
public class ColumnExpressionsTokens : Lexer {
	public const int
		TURNING_METHOD_DATABASE=1, TURNING_METHOD_EXCEL=2, COLUMN_EXPRESSION_PREFIX=3, 
		COLUMN_EXPRESSION_POSTFIX=4, DIGIT=5, EQUALSIGN=6, COMMA=7, SIGN=8, DOLLAR=9, 
		CARET=10, PERIOD=11, QUOTED_STRING=12, WS=13, PLAIN_TEXT=14;
	public static string[] modeNames = {
		"DEFAULT_MODE"
	};

	public static readonly string[] ruleNames = {
		"TURNING_METHOD_DATABASE", "TURNING_METHOD_EXCEL", "COLUMN_EXPRESSION_PREFIX", 
		"COLUMN_EXPRESSION_POSTFIX", "DIGIT", "EQUALSIGN", "COMMA", "SIGN", "DOLLAR", 
		"CARET", "PERIOD", "QUOTED_STRING", "WS", "PLAIN_TEXT"
	};


	public ColumnExpressionsTokens(ICharStream input)
		: base(input)
	{
		_interp = new LexerATNSimulator(this,_ATN);
	}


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

	[Obsolete("Use Vocabulary instead.")]
	public static readonly string[] tokenNames = new string[_SymbolicNames.Length];
	static ColumnExpressionsTokens() {
		for (int i = 0; i < tokenNames.Length; i++) {
			tokenNames[i] = DefaultVocabulary.GetLiteralName(i);
			if (tokenNames[i] == null) {
				tokenNames[i] = DefaultVocabulary.GetSymbolicName(i);
			}

			if (tokenNames[i] == null) {
				tokenNames[i] = "<INVALID>";
			}
		}
	}

	[Obsolete("Use IRecognizer.Vocabulary instead.")]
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

	public override string GrammarFileName { get { return "ColumnExpressionsTokens.g4"; } }

	public override string[] RuleNames { get { return ruleNames; } }

	public override string[] ModeNames { get { return modeNames; } }

	public override string SerializedAtn { get { return _serializedATN; } }

	public static readonly string _serializedATN = "";
	public static readonly ATN _ATN =
		new ATNDeserializer().Deserialize(_serializedATN.ToCharArray());
}
} // namespace Draritix.Producer.Control.ColumnExpressions
