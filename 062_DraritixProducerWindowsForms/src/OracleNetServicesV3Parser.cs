namespace Draritix.Producer.Windows.Forms {
using Antlr.Runtime;


using System;
using Draritix.Data;


[System.CodeDom.Compiler.GeneratedCode("ANTLR", "3.4")]
[System.CLSCompliant(false)]
public class OracleNetServicesV3Parser : Parser {
    internal static readonly string[] tokenNames = new string[] {
        "<invalid>", "<EOR>", "<DOWN>", "<UP>", "COMMA", "COMMENT", "DOUBLE_QUOTE", "EQUALS", "LEFT_PAREN", "NEWLINE", "QUOTED_STRING", "RIGHT_PAREN", "SINGLE_QUOTE", "WHITESPACE", "WORD"
    };
    public const int EOF=-1;
    public const int COMMA=4;
    public const int COMMENT=5;
    public const int DOUBLE_QUOTE=6;
    public const int EQUALS=7;
    public const int LEFT_PAREN=8;
    public const int NEWLINE=9;
    public const int QUOTED_STRING=10;
    public const int RIGHT_PAREN=11;
    public const int SINGLE_QUOTE=12;
    public const int WHITESPACE=13;
    public const int WORD=14;

    public OracleNetServicesV3Parser(ITokenStream input)
    	: this(input, new RecognizerSharedState()) {
    }
    public OracleNetServicesV3Parser(ITokenStream input, RecognizerSharedState state)
    	: base(input, state) {
    }
        

    public override string[] TokenNames {
		get { return OracleNetServicesV3Parser.tokenNames; }
    }

    public override string GrammarFileName {
		get { return "Oracle Net Services Version 3.g"; }
    }



    public NonUniqueTree<string, string> Process()
    {
    	return configuration_file();
    }

    protected override object RecoverFromMismatchedToken(IIntStream input, int ttype, BitSet follow)
    {
    	throw new MismatchedTokenException(ttype, input);
    }

    public override object RecoverFromMismatchedSet(IIntStream input, RecognitionException e, BitSet follow)
    {
    	throw e;
    }



    // $ANTLR start "configuration_file"
    // Oracle Net Services Version 3.g:11:1: configuration_file returns [NonUniqueTree<string, string> tree] : ( parameter )* ;
    [GrammarRule("configuration_file")]
    private NonUniqueTree<string, string> configuration_file() {

    	NonUniqueTree<string, string> tree = default(NonUniqueTree<string, string>);
    	OracleNetServicesV3Parser.parameter_return parameter1 = default(OracleNetServicesV3Parser.parameter_return);

    	try {
    	    tree = new NonUniqueTree<string, string>();
    	        	
    	        	while ( true )
    	        	{
    	        	    int alt1=2;
    	        	    int LA1_0 = input.LA(1);
    	        	    
    	        	    if ( (LA1_0 == WORD) )
    	        	    {
    	        	        alt1 = 1;
    	        	    }
    	        	    
    	        	    if ( alt1 != 1 )
    	        	    {
    	        	        break;
    	        	    }
    	        
    	        	    // Oracle Net Services Version 3.g:17:5: parameter
    	        	    PushFollow(Follow._parameter_in_configuration_file111);
    	        	    parameter1 = parameter();
    	        	    state._fsp--;
    	        
    	        
    	        	    tree.Add((parameter1 != null ? parameter1.keyword : default(string)), (parameter1 != null ? parameter1.value : default(string)), (parameter1 != null ? parameter1.tree : default(NonUniqueTree<string, string>)));
    	        	}

    	}
        catch (RecognitionException ex) {
            throw new Exception(string.Format("Unexpected token '{2}' on line {1} position {0} parsing file '{3}'", ex.Character, ex.Line, ex.CharPositionInLine, ex.Token.Text), ex);
        }
        return tree;
    }
    // $ANTLR end "configuration_file"

    private sealed class parameter_return : ParserRuleReturnScope<IToken> {
    	

    	public string keyword;
    	public string value;
    	public NonUniqueTree<string, string> tree;
    	public parameter_return(OracleNetServicesV3Parser grammar)
    	{
    	}
    }
    // $ANTLR start "parameter"
    // Oracle Net Services Version 3.g:25:1: parameter returns [string keyword, string value, NonUniqueTree<string, string> tree] : keyword EQUALS ( value | ( LEFT_PAREN value_list RIGHT_PAREN ) | ( LEFT_PAREN parameter RIGHT_PAREN )+ ) ;
    [GrammarRule("parameter")]
    private OracleNetServicesV3Parser.parameter_return parameter() {
    	OracleNetServicesV3Parser.parameter_return retval = new OracleNetServicesV3Parser.parameter_return(this);
        retval.Start = input.LT(1);

    	ParserRuleReturnScope<IToken> keyword2 = default(ParserRuleReturnScope<IToken>);
    	ParserRuleReturnScope<IToken> value3 = default(ParserRuleReturnScope<IToken>);
    	OracleNetServicesV3Parser.parameter_return parameter4 = default(OracleNetServicesV3Parser.parameter_return);

    	try {
    	    // Oracle Net Services Version 3.g:27:4: keyword EQUALS ( value | ( LEFT_PAREN value_list RIGHT_PAREN ) | ( LEFT_PAREN parameter RIGHT_PAREN )+ )
    	    {
    	    	PushFollow(Follow._keyword_in_parameter144);
    	    	keyword2 = keyword();
    	    	state._fsp--;
    	    	Match(input,EQUALS,Follow._EQUALS_in_parameter151); 
    	    	// Oracle Net Services Version 3.g:29:3: ( value | ( LEFT_PAREN value_list RIGHT_PAREN ) | ( LEFT_PAREN parameter RIGHT_PAREN )+ )
    	    	int alt2=4;
    	    	switch ( input.LA(1) ) 
    	    	{
    	    	case WORD:
    	    	case QUOTED_STRING:
    	    		{
    	    	    alt2 = 1;
    	    	    }
    	    	    break;
    	    	case LEFT_PAREN:
    	    		{
    	    	    int LA2_2 = input.LA(2);
    	    	    
    	    	    if ( (LA2_2 == WORD) )
    	    	    {
    	    	        int LA2_3 = input.LA(3);
    	    	        
    	    	        if ( (LA2_3 == COMMA || LA2_3 == RIGHT_PAREN) )
    	    	        {
    	    	            alt2 = 2;
    	    	        }
    	    	        else if ( (LA2_3 == EQUALS) )
    	    	        {
    	    	            alt2 = 3;
    	    	        }
    	    	        else 
    	    	        {
    	    	            NoViableAltException nvae3 = new NoViableAltException("", 2, 3, input);
    	    	        
    	    	            throw nvae3;
    	    	        }
    	    	    }
    	    	    else if ( (LA2_2 == QUOTED_STRING) )
    	    	    {
    	    	        alt2 = 2;
    	    	    }
    	    	    else 
    	    	    {
    	    	        NoViableAltException nvae = new NoViableAltException("", 2, 2, input);
    	    	    
    	    	        throw nvae;
    	    	    }
    	    	    }
    	    	    break;
    	    	default:
    	    		{
    	    	    NoViableAltException nvae0 = new NoViableAltException("", 2, 0, input);
    	    	    
    	    	    throw nvae0;
    	    	    }
    	    	}
    	    	
    	    	switch (alt2) 
    	    	{
    	    		case 1 :
    	    		    // Oracle Net Services Version 3.g:30:4: value
    	    		    {
    	    		    	PushFollow(Follow._value_in_parameter164);
    	    		    	value3 = value();
    	    		    	state._fsp--;
    	    		    
    	    		    }
    	    		    break;
    	    		case 2 :
    	    		    // Oracle Net Services Version 3.g:31:5: ( LEFT_PAREN value_list RIGHT_PAREN )
    	    		    {
    	    		    	Match(input,LEFT_PAREN,Follow._LEFT_PAREN_in_parameter185); 
    	    		    	value3 = new ParserRuleReturnScope<IToken>();
    	    		    	value3.Start = input.LT(1);
    	    		    	PushFollow(Follow._value_list_in_parameter208);
    	    		    	value_list();
    	    		    	state._fsp--;
    	    		    	value3.Stop = input.LT(-1);
    	    		    	Match(input,RIGHT_PAREN,Follow._RIGHT_PAREN_in_parameter227); 
    	    		    
    	    		    }
    	    		    break;
    	    		case 3 :
    	    		    // Oracle Net Services Version 3.g:32:4: ( LEFT_PAREN parameter RIGHT_PAREN )+
    	    		    {
    	    		    	
    	    		    	retval.tree = new NonUniqueTree<string, string>();
    	    		    	int cnt1=0;
    	    		    	do 
    	    		    	{
    	    		    	    int alt1=2;
    	    		    	    int LA1_0 = input.LA(1);
    	    		    	    
    	    		    	    if ( (LA1_0 == LEFT_PAREN) )
    	    		    	    {
    	    		    	        alt1 = 1;
    	    		    	    }
    	    		    	    
    	    		    	    if ( alt1 != 1 )
    	    		    	    {
    	    		    	        if (cnt1 >= 1) break;
    	    		    	    
    	    		    	        EarlyExitException eee = new EarlyExitException(1, input);
    	    		    	        throw eee;
    	    		    	    }
    	    		    	
    	    		    	    // Oracle Net Services Version 3.g:33:6: LEFT_PAREN parameter RIGHT_PAREN
    	    		    	    Match(input,LEFT_PAREN,Follow._LEFT_PAREN_in_parameter268); 
    	    		    	    PushFollow(Follow._parameter_in_parameter292);
    	    		    	    parameter4 = parameter();
    	    		    	    state._fsp--;
    	    		    	    Match(input,RIGHT_PAREN,Follow._RIGHT_PAREN_in_parameter312); 
    	    		    	    
    	    		    	    retval.tree.Add(parameter4.keyword, parameter4.value, parameter4.tree);
    	    		    	    
    	    		    	    cnt1++;
    	    		    	} while (true);

    	    		    }
    	    		    break;
    	    	}

    	    
    	    	
    	    	retval.keyword = keyword2 != null ? input.ToString(keyword2.Start, keyword2.Stop) : default(string);
    	    	retval.value = value3 != null ? input.ToString(value3.Start, value3.Stop) : default(string);
    	    
    	    }
    	    retval.Stop = input.LT(-1);

    	}
        catch (RecognitionException ex) {
            throw new Exception(string.Format("Unexpected token '{2}' on line {1} position {0} parsing file '{3}'", ex.Character, ex.Line, ex.CharPositionInLine, ex.Token.Text), ex);
        }
        return retval;
    }
    // $ANTLR end "parameter"

    // $ANTLR start "keyword"
    // Oracle Net Services Version 3.g:42:1: keyword : WORD ;
    [GrammarRule("keyword")]
    private ParserRuleReturnScope<IToken> keyword() {
    	var retval = new ParserRuleReturnScope<IToken>();
        retval.Start = input.LT(1);

    	try {
    	    // Oracle Net Services Version 3.g:43:4: WORD
    	    {
    	    	Match(input,WORD,Follow._WORD_in_keyword383); 
    	    
    	    }
    	    retval.Stop = input.LT(-1);

    	}
        catch (RecognitionException ex) {
            throw new Exception(string.Format("Unexpected token '{2}' on line {1} position {0} parsing file '{3}'", ex.Character, ex.Line, ex.CharPositionInLine, ex.Token.Text), ex);
        }
        return retval;
    }
    // $ANTLR end "keyword"

    // $ANTLR start "value"
    // Oracle Net Services Version 3.g:46:1: value : ( QUOTED_STRING | WORD );
    [GrammarRule("value")]
    private ParserRuleReturnScope<IToken> value() {
    	var retval = new ParserRuleReturnScope<IToken>();
        retval.Start = input.LT(1);


    	try {
    	    {
    	    	if ( input.LA(1) == QUOTED_STRING || input.LA(1) == WORD ) 
    	    	{
    	    	    input.Consume();
    	    	    state.errorRecovery=false;
    	    	}
    	    	else 
    	    	{
    	    	    MismatchedSetException mse = new MismatchedSetException(null,input);
    	    	    throw mse;
    	    	}
    	    
    		
    	    }
    	    retval.Stop = input.LT(-1);

    	}
        catch (RecognitionException ex) {
            throw new Exception(string.Format("Unexpected token '{2}' on line {1} position {0} parsing file '{3}'", ex.Character, ex.Line, ex.CharPositionInLine, ex.Token.Text), ex);
        }
        return retval;
    }
    // $ANTLR end "value"

    // $ANTLR start "value_list"
    // Oracle Net Services Version 3.g:51:1: value_list : value ( COMMA value )* ;
    [GrammarRule("value_list")]
    private void value_list() {

    	ParserRuleReturnScope<IToken> value5 = default(ParserRuleReturnScope<IToken>);
    	ParserRuleReturnScope<IToken> value6 = default(ParserRuleReturnScope<IToken>);

    	try {
    	    // Oracle Net Services Version 3.g:55:4: value ( COMMA value )*
    	    {
    	    	PushFollow(Follow._value_in_value_list425);
    	    	value5 = value();
    	    	state._fsp--;
    	    	// Oracle Net Services Version 3.g:55:9: ( COMMA value )*
    	    	do 
    	    	{
    	    	    int alt3=2;
    	    	    int LA3_0 = input.LA(1);
    	    	    
    	    	    if ( (LA3_0 == COMMA) )
    	    	    {
    	    	        alt3 = 1;
    	    	    }
    	    	    
    	    	    if ( alt3 != 1 )
    	    	    {
    	    	        break;
    	    	    }
    	    	
    	    	    // Oracle Net Services Version 3.g:55:11: COMMA value
    	    	    Match(input,COMMA,Follow._COMMA_in_value_list429); 
    	    	    PushFollow(Follow._value_in_value_list431);
    	    	    value6 = value();
    	    	    state._fsp--;
    	    	} while (true);

    	    
    	    }
    	    
        }
        catch (RecognitionException ex) {
            throw new Exception(string.Format("Unexpected token '{2}' on line {1} position {0} parsing file '{3}'", ex.Character, ex.Line, ex.CharPositionInLine, ex.Token.Text), ex);
        }
        return ;
    }
    // $ANTLR end "value_list"

	#region Follow sets
	private static class Follow {
		public static readonly BitSet _parameter_in_configuration_file111 = new BitSet(new ulong[]{0x4002UL});
		public static readonly BitSet _keyword_in_parameter144 = new BitSet(new ulong[]{0x80UL});
		public static readonly BitSet _EQUALS_in_parameter151 = new BitSet(new ulong[]{0x4500UL});
		public static readonly BitSet _value_in_parameter164 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _LEFT_PAREN_in_parameter185 = new BitSet(new ulong[]{0x4400UL});
		public static readonly BitSet _value_list_in_parameter208 = new BitSet(new ulong[]{0x800UL});
		public static readonly BitSet _RIGHT_PAREN_in_parameter227 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _LEFT_PAREN_in_parameter268 = new BitSet(new ulong[]{0x4000UL});
		public static readonly BitSet _parameter_in_parameter292 = new BitSet(new ulong[]{0x800UL});
		public static readonly BitSet _RIGHT_PAREN_in_parameter312 = new BitSet(new ulong[]{0x102UL});
		public static readonly BitSet _WORD_in_keyword383 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _value_in_value_list425 = new BitSet(new ulong[]{0x12UL});
		public static readonly BitSet _COMMA_in_value_list429 = new BitSet(new ulong[]{0x4400UL});
		public static readonly BitSet _value_in_value_list431 = new BitSet(new ulong[]{0x12UL});
	}
	#endregion Follow sets
}
}
