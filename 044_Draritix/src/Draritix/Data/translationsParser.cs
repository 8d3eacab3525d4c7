namespace Draritix.Data
{

using System;
using System.Collections.Generic;
using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;


[System.CodeDom.Compiler.GeneratedCode("ANTLR", "3.4")]
[System.CLSCompliant(false)]
public class translationsParser : Parser
{
    internal static readonly string[] tokenNames = new string[] {
        "<invalid>", "<EOR>", "<DOWN>", "<UP>", "ANY_CHAR", "LITERAL", "TRANSLATION_RESOURCE_START", "','", "'{'", "'}'"
    };
    public const int EOF = -1;
    public const int T__7 = 7;
    public const int T__8 = 8;
    public const int T__9 = 9;
    public const int ANY_CHAR = 4;
    public const int LITERAL = 5;
    public const int TRANSLATION_RESOURCE_START = 6;

    public translationsParser(ITokenStream input)
    	: this(input, new RecognizerSharedState()) {
    }

    public translationsParser(ITokenStream input, RecognizerSharedState state)
    	: base(input, state) {
    }


    public override string[] TokenNames {
		get { return translationsParser.tokenNames; }
    }

    public override string GrammarFileName {
		get { return "Data/Translations/translations.g"; }
    }

    

     protected override object RecoverFromMismatchedToken(IIntStream input, int ttype, BitSet follow) 
	 {
	    throw new MismatchedTokenException(ttype, input);
	 }

	public override object RecoverFromMismatchedSet(IIntStream input,
	                                                RecognitionException e,
	                                                BitSet follow)
	{
	    throw e;
	}



	private string Translate(string key,
	                         List<string> parameters)
	{
	    string translated = Translator.Translate(key);
        
        if (!String.IsNullOrEmpty(translated))
        {
	       for (int i = 0 ; i < parameters.Count; i++)
	       {
	           translated = translated.Replace( string.Format( "{{{0}}}", i), parameters[i] );    
	       }
        }
	   
        return translated;
	}
	
	
	private ITranslator Translator
	{
	  get;
	  set;
	}

	public string Process(ITranslator translator)
	{
	  Translator = translator;

	  return start();
	}
	


	// $ANTLR start "translation"
	// Data/Translations/translations.g:82:1: translation returns [string translation] : (test= translation_part | test= others );
	[GrammarRule("translation")]
	private string translation()
	{
		string translation = default(string);


		string test = default(string);

		string others1 = default(string);

		try 
    	{
    	    // Data/Translations/translations.g:82:41: (test= translation_part | test= others )
    	    int alt1 = 2;
    	    int LA1_0 = input.LA(1);

    	    if ( (LA1_0 == TRANSLATION_RESOURCE_START) )
    	    {
    	        alt1 = 1;
    	    }
    	    else if ( ((LA1_0 >= ANY_CHAR && LA1_0 <= LITERAL)) )
    	    {
    	        alt1 = 2;
    	    }
    	    else 
    	    {
    	        NoViableAltException nvae_d1s0 =
    	            new NoViableAltException("", 1, 0, input);

    	        throw nvae_d1s0;
    	    }
    	    switch (alt1) 
    	    {
    	        case 1 :
    	            // Data/Translations/translations.g:82:82: test= translation_part
    	            {
    	            	PushFollow(Follow._translation_part_in_translation171);
    	            	test = translation_part();
    	            	PopFollow();

    	            	translation = test;

    	            }
    	            break;
    	        case 2 :
    	            // Data/Translations/translations.g:83:3: test= others
    	            {
    	            	PushFollow(Follow._others_in_translation182);
    	            	others1 = others();
    	            	PopFollow();

    	            	translation = others1;

    	            }
    	            break;

    	    }
        }
        catch (RecognitionException ex) 
    	{
    	    throw new Exception(
                String.Format("Syntax error at position {0} in line {1}: characters remaining {2}.", 
                               ex.Character, 
                               ex.Line, 
                               ex.CharPositionInLine, 
                               ex.Token.Text)
                               , ex);
    		
    	}
        return translation;
    }
    // $ANTLR end "translation"


    // $ANTLR start "others"
    // Data/Translations/translations.g:85:1: others returns [string value] : (t= LITERAL | t= ANY_CHAR );
    [GrammarRule("others")]
    private string others()
    {
    	string value = default(string);

    	IToken t = default(IToken);

    	try 
    	{
    	    // Data/Translations/translations.g:85:30: (t= LITERAL | t= ANY_CHAR )
    	    int alt2 = 2;
    	    int LA2_0 = input.LA(1);

    	    if ( (LA2_0 == LITERAL) )
    	    {
    	        alt2 = 1;
    	    }
    	    else if ( (LA2_0 == ANY_CHAR) )
    	    {
    	        alt2 = 2;
    	    }
    	    else 
    	    {
    	        NoViableAltException nvae_d2s0 =
    	            new NoViableAltException("", 2, 0, input);

    	        throw nvae_d2s0;
    	    }
    	    switch (alt2) 
    	    {
    	        case 1 :
    	            // Data/Translations/translations.g:85:32: t= LITERAL
    	            {
    	            	t=(IToken)Match(input,LITERAL,Follow._LITERAL_in_others206); 
    	            	value = (t != null ? t.Text : default(string)); 

    	            }
    	            break;
    	        case 2 :
    	            // Data/Translations/translations.g:86:3: t= ANY_CHAR
    	            {
    	            	t=(IToken)Match(input,ANY_CHAR,Follow._ANY_CHAR_in_others218); 
    	            	value = (t != null ? t.Text : default(string)); 

    	            }
    	            break;

    	    }
        }
        catch (RecognitionException ex) 
    	{
    	    throw new Exception(
                String.Format("Syntax error at position {0} in line {1}: characters remaining {2}.", 
                               ex.Character, 
                               ex.Line, 
                               ex.CharPositionInLine, 
                               ex.Token.Text)
                               , ex);
    		
    	}
        return value;
    }
    // $ANTLR end "others"


    // $ANTLR start "translation_part"
    // Data/Translations/translations.g:89:1: translation_part returns [string translation] : TRANSLATION_RESOURCE_START t= LITERAL ( '{' PARAMSTART1= translation ( ',' PARAMSTART2= translation )* '}' )? ;
    [GrammarRule("translation_part")]
    private string translation_part()
    {
    	string translation = default(string);

    	IToken t = default(IToken);

    	string PARAMSTART1 = default(string);

    	string PARAMSTART2 = default(string);



    	    List<string> parameters = new List<string>();

    	try 
    	{
    	    // Data/Translations/translations.g:91:4: ( TRANSLATION_RESOURCE_START t= LITERAL ( '{' PARAMSTART1= translation ( ',' PARAMSTART2= translation )* '}' )? )
    	    // Data/Translations/translations.g:91:6: TRANSLATION_RESOURCE_START t= LITERAL ( '{' PARAMSTART1= translation ( ',' PARAMSTART2= translation )* '}' )?
    	    {
    	    	Match(input,TRANSLATION_RESOURCE_START,Follow._TRANSLATION_RESOURCE_START_in_translation_part238); 
    	    	t=(IToken)Match(input,LITERAL,Follow._LITERAL_in_translation_part246); 
    	    	// Data/Translations/translations.g:91:44: ( '{' PARAMSTART1= translation ( ',' PARAMSTART2= translation )* '}' )?
    	    	int alt4 = 2;
    	    	int LA4_0 = input.LA(1);

    	    	if ( (LA4_0 == 8) )
    	    	{
    	    	    alt4 = 1;
    	    	}
    	    	switch (alt4) 
    	    	{
    	    	    case 1 :
    	    	        // Data/Translations/translations.g:91:46: '{' PARAMSTART1= translation ( ',' PARAMSTART2= translation )* '}'
    	    	        {
    	    	        	Match(input,8,Follow._8_in_translation_part260); 
    	    	        	PushFollow(Follow._translation_in_translation_part269);
    	    	        	PARAMSTART1 = this.translation();
    	    	        	PopFollow();

    	    	        	parameters.Add(PARAMSTART1);
    	    	        	// Data/Translations/translations.g:92:22: ( ',' PARAMSTART2= translation )*
    	    	        	do 
    	    	        	{
    	    	        	    int alt3 = 2;
    	    	        	    int LA3_0 = input.LA(1);

    	    	        	    if ( (LA3_0 == 7) )
    	    	        	    {
    	    	        	        alt3 = 1;
    	    	        	    }


    	    	        	    if (alt3 != 1)
    	    	        	    {
    	    	        	        break;
    	    	        	    }

    	    	        	    // Data/Translations/translations.g:92:24: ',' PARAMSTART2= translation
    	    	        	    {
    	    	        	    	Match(input,7,Follow._7_in_translation_part281); 
    	    	        	    	PushFollow(Follow._translation_in_translation_part291);
    	    	        	    	PARAMSTART2 = this.translation();
    	    	        	    	PopFollow();

    	    	        	    	parameters.Add(PARAMSTART2);

    	    	        	    }
    	    	        	} while (true);

    	    	        	Match(input,9,Follow._9_in_translation_part312); 

    	    	        }
    	    	        break;

    	    	}

    	    	translation = Translate((t != null ? t.Text : default(string)), parameters);

    	    }

        }
        catch (RecognitionException ex) 
    	{
    	    throw new Exception(
                String.Format("Syntax error at position {0} in line {1}: characters remaining {2}.", 
                               ex.Character, 
                               ex.Line, 
                               ex.CharPositionInLine, 
                               ex.Token.Text)
                               , ex);
    		
    	}
        return translation;
    }
    // $ANTLR end "translation_part"


    // $ANTLR start "start"
    // Data/Translations/translations.g:99:1: start returns [string translation] : ( translation )* ;
    [GrammarRule("start")]
    private string start()
    {
    	string translation = default(string);

    	string test = default(string);

    	try 
    	{
    	    // Data/Translations/translations.g:99:35: ( ( translation )* )
    	    // Data/Translations/translations.g:99:37: ( translation )*
    	    {
    	    	    System.Text.StringBuilder resultBuilder = new System.Text.StringBuilder();

    	    	// Data/Translations/translations.g:103:5: ( translation )*
    	    	do 
    	    	{
    	    	    int alt5 = 2;
    	    	    int LA5_0 = input.LA(1);

    	    	    if ( ((LA5_0 >= ANY_CHAR && LA5_0 <= TRANSLATION_RESOURCE_START)) )
    	    	    {
    	    	        alt5 = 1;
    	    	    }


    	    	    if (alt5 != 1)
    	    	    {
    	    	        break;
    	    	    }

    	    	    // Data/Translations/translations.g:103:7: test= translation
    	    	    {
    	    	    	PushFollow(Follow._translation_in_start337);
    	    	    	test = this.translation();
    	    	    	PopFollow();

    	    	    	resultBuilder.Append(test);

    	    	    }
    	    	} while (true);

    	        translation = resultBuilder.ToString();

    	    }

        }
        catch (RecognitionException ex) 
    	{
    	    throw new Exception(
                String.Format("Syntax error at position {0} in line {1}: characters remaining {2}.", 
                               ex.Character, 
                               ex.Line, 
                               ex.CharPositionInLine, 
                               ex.Token.Text)
                               , ex);
    		
    	}
        return translation;
    }
    // $ANTLR end "start"


	private static class Follow
	{
		public static readonly BitSet _translation_part_in_translation171 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _others_in_translation182 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _LITERAL_in_others206 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _ANY_CHAR_in_others218 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _TRANSLATION_RESOURCE_START_in_translation_part238 = new BitSet(new ulong[]{0x0000000000000020UL});
		public static readonly BitSet _LITERAL_in_translation_part246 = new BitSet(new ulong[]{0x0000000000000102UL});
		public static readonly BitSet _8_in_translation_part260 = new BitSet(new ulong[]{0x0000000000000070UL});
		public static readonly BitSet _translation_in_translation_part269 = new BitSet(new ulong[]{0x0000000000000280UL});
		public static readonly BitSet _7_in_translation_part281 = new BitSet(new ulong[]{0x0000000000000070UL});
		public static readonly BitSet _translation_in_translation_part291 = new BitSet(new ulong[]{0x0000000000000280UL});
		public static readonly BitSet _9_in_translation_part312 = new BitSet(new ulong[]{0x0000000000000002UL});
		public static readonly BitSet _translation_in_start337 = new BitSet(new ulong[]{0x0000000000000072UL});
	}
}
}
