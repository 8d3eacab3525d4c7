using System;
using System.Collections.Generic;
using Antlr.Runtime;
using Stack = System.Collections.Generic.Stack<object>;
using List = System.Collections.IList;
using ArrayList = System.Collections.Generic.List<object>;

#pragma warning disable 168, 219
#pragma warning disable 162

namespace  Draritix.Producer.Composition 
{

using System;
using System.Collections;
using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;


[System.CodeDom.Compiler.GeneratedCode("ANTLR", "3.4")]
[System.CLSCompliant(false)]
public partial class icn_documentLexer : Lexer {
    public const int EOF=-1;
    public const int EQUALS=4;
    public const int FOREACH_END=5;
    public const int FOREACH_START=6;
    public const int FREE_CHARACTER=7;
    public const int F_ESC_SEQ=8;
    public const int F_HEX_DIGIT=9;
    public const int F_DRARITIX_START=10;
    public const int F_OCTAL_ESC=11;
    public const int F_TAG_OPEN=12;
    public const int F_UNICODE_ESC=13;
    public const int ID=14;
    public const int QUOTE=15;
    public const int STRING=16;
    public const int TAG_CLOSE_FULL=17;
    public const int TAG_CLOSE_SOFT=18;
    public const int VALUEOF_START=19;
    public const int WHITESPACE=20;

    
    
    private bool inForeach;

    private void SetInForeach(bool value) { inForeach = value; }
    private bool GetInForeach() { return inForeach; }



    public icn_documentLexer() 
    {
        inForeach = BRIBETRA.IB.B(25756) != 0;

    }
    public icn_documentLexer(ICharStream input)
		: this(input, new RecognizerSharedState())
    {
    }
    public icn_documentLexer(ICharStream input, RecognizerSharedState state)
		: base(input, state)
    {
        inForeach = BRIBETRA.IB.B(25760) != 0;

    }
    
    public override string GrammarFileName
    {
    	get { return BRIBETRA.HB.B(42358); }
    }

    // $ANTLR start "F_HEX_DIGIT"
    [GrammarRule("F_HEX_DIGIT")]
    private void mF_HEX_DIGIT()
    {
    		try
    		{
    			if ( ((input.LA(BRIBETRA.IB.B(24428)) >= BRIBETRA.IB.B(24432) && input.LA(BRIBETRA.IB.B(24436)) <= BRIBETRA.IB.B(24440)) ||
				  (input.LA(BRIBETRA.IB.B(24444)) >= BRIBETRA.IB.B(24448) && input.LA(BRIBETRA.IB.B(24452)) <= BRIBETRA.IB.B(24456)) ||
				  (input.LA(BRIBETRA.IB.B(24460)) >= BRIBETRA.IB.B(24464) && input.LA(BRIBETRA.IB.B(24468)) <= BRIBETRA.IB.B(24472))) )
    			{
    				input.Consume();
    			}
    			else 
    			{
    				MismatchedSetException mse = new MismatchedSetException(null,input);
    				Recover(mse);
    				throw mse;
    			}
    		}
    		finally 
    		{
    		}
    }
    // $ANTLR end "F_HEX_DIGIT"

    // $ANTLR start "F_ESC_SEQ"
    [GrammarRule("F_ESC_SEQ")]
    private void mF_ESC_SEQ()
    {
    		try
    		{
    			int alt2=BRIBETRA.IB.B(24484);
    			int LA2_1 = input.LA(BRIBETRA.IB.B(24488));
    			if ( ((LA2_1 == BRIBETRA.IB.B(24492)))) {
    				int LA2_2 = input.LA(BRIBETRA.IB.B(24500));
    				bool viable = true;
    				if ( LA2_2 <= BRIBETRA.IB.B(24504) ) {
    					int offset = LA2_2 - BRIBETRA.IB.B(24512);
    					if ( LA2_2 == BRIBETRA.IB.B(24508) || offset == 0 ) {
    						alt2 = BRIBETRA.IB.B(24540);
    					}
    					else if ( offset >= 9 && offset <= 16 ) {
    						alt2 = BRIBETRA.IB.B(24548);
    					}
    					else if ( (offset < 0 || offset > 16) && LA2_2 == BRIBETRA.IB.B(24516) ) {
    						alt2 = BRIBETRA.IB.B(24540);
    					}
    					else {
    						viable = false;
    					}
    				}
    				else if ( LA2_2 <= BRIBETRA.IB.B(24520) ) {
    					if ( LA2_2 == BRIBETRA.IB.B(24524) || LA2_2 == BRIBETRA.IB.B(24528) ) {
    						alt2 = BRIBETRA.IB.B(24540);
    					}
    					else {
    						viable = false;
    					}
    				}
    				else if ( LA2_2 == BRIBETRA.IB.B(24532) ) {
    					alt2 = BRIBETRA.IB.B(24540);
    				}
    				else {
    					int offset = LA2_2 - BRIBETRA.IB.B(24536);
    					if ( offset == 0 || offset == 2 ) {
    						alt2 = BRIBETRA.IB.B(24540);
    					}
    					else if ( offset == 3 ) {
    						alt2 = BRIBETRA.IB.B(24544);
    					}
    					else {
    						viable = false;
    					}
    				}

    				if ( !viable ) {
    					NoViableAltException nvae_d2s1 =
    						new NoViableAltException("", BRIBETRA.IB.B(24552), BRIBETRA.IB.B(24556), input);

    					throw nvae_d2s1;
    				}
    			}
    			else {
    				NoViableAltException nvae_d2s0 =
    					new NoViableAltException("", BRIBETRA.IB.B(24560), BRIBETRA.IB.B(24564), input);
    
    				throw nvae_d2s0;
    			}

    			switch (alt2 - BRIBETRA.IB.B(24568)) 
    			{
    				case 0 :
    					{
    					Match(BRIBETRA.IB.B(24572)); 
    					input.Consume();

    					}
    					break;
    				case 1 :
    					{
    					mF_UNICODE_ESC(); 

    					}
    					break;
    				case 2 :
    					{
    					mF_OCTAL_ESC(); 

    					}
    					break;

    			}
    		}
    		finally 
    		{
    		}
    }
    // $ANTLR end "F_ESC_SEQ"

    // $ANTLR start "F_OCTAL_ESC"
    [GrammarRule("F_OCTAL_ESC")]
    private void mF_OCTAL_ESC()
    {
    		try
    		{
    			int alt3=BRIBETRA.IB.B(24576);
    			int LA3_1 = input.LA(BRIBETRA.IB.B(24580));
    			if ( ((LA3_1 == BRIBETRA.IB.B(24584)))) {
    				int LA3_2 = input.LA(BRIBETRA.IB.B(24592));
    				if ( ((LA3_2 >= BRIBETRA.IB.B(24596) && LA3_2 <= BRIBETRA.IB.B(24600)))) {
    					int LA3_4 = input.LA(BRIBETRA.IB.B(24608));
    					if ( ((LA3_4 >= BRIBETRA.IB.B(24612) && LA3_4 <= BRIBETRA.IB.B(24616)))) {
    						int LA3_7 = input.LA(BRIBETRA.IB.B(24624));
    						if ( ((LA3_7 >= BRIBETRA.IB.B(24628) && LA3_7 <= BRIBETRA.IB.B(24632)))) {
    							alt3 = BRIBETRA.IB.B(24640);
    						}
    						else {
    							alt3 = BRIBETRA.IB.B(24644);
    						}
    					}
    					else {
    						alt3 = BRIBETRA.IB.B(24648);
    					}
    				}
    				else {
    					if ( ((LA3_2 >= BRIBETRA.IB.B(24652) && LA3_2 <= BRIBETRA.IB.B(24656)))) {
    						int LA3_5 = input.LA(BRIBETRA.IB.B(24664));
    						if ( ((LA3_5 >= BRIBETRA.IB.B(24668) && LA3_5 <= BRIBETRA.IB.B(24672)))) {
    							alt3 = BRIBETRA.IB.B(24680);
    						}
    						else {
    							alt3 = BRIBETRA.IB.B(24684);
    						}
    					}
    					else {
    						NoViableAltException nvae_d3s2 =
    							new NoViableAltException("", BRIBETRA.IB.B(24688), BRIBETRA.IB.B(24692), input);
    
    						throw nvae_d3s2;
    					}
    				}
    			}
    			else {
    				NoViableAltException nvae_d3s1 =
    					new NoViableAltException("", BRIBETRA.IB.B(24696), BRIBETRA.IB.B(24700), input);

    				throw nvae_d3s1;
    			}

    			switch (alt3 - BRIBETRA.IB.B(24704)) 
    			{
    				case 0 :
    					{
    					Match(BRIBETRA.IB.B(24708)); 
    					input.Consume();

    					input.Consume();

    					input.Consume();


    					}
    					break;
    				case 1 :
    					{
    					Match(BRIBETRA.IB.B(24712)); 
    					input.Consume();

    					input.Consume();


    					}
    					break;
    				case 2 :
    					{
    					Match(BRIBETRA.IB.B(24716)); 
    					input.Consume();


    					}
    					break;

    			}
    		}
    		finally 
    		{
    		}
    }
    // $ANTLR end "F_OCTAL_ESC"

    // $ANTLR start "F_UNICODE_ESC"
    [GrammarRule("F_UNICODE_ESC")]
    private void mF_UNICODE_ESC()
    {
    		try
    		{
    			Match(BRIBETRA.IB.B(24720)); 

    			Match(BRIBETRA.IB.B(24724)); 

    			mF_HEX_DIGIT(); 

    			mF_HEX_DIGIT(); 

    			mF_HEX_DIGIT(); 

    			mF_HEX_DIGIT(); 


    		}
    		finally 
    		{
    		}
    }
    // $ANTLR end "F_UNICODE_ESC"

    // $ANTLR start "F_TAG_OPEN"
    [GrammarRule("F_TAG_OPEN")]
    private void mF_TAG_OPEN()
    {
    		try
    		{
    			Match(BRIBETRA.IB.B(24728)); 


    		}
    		finally 
    		{
    		}
    }
    // $ANTLR end "F_TAG_OPEN"

    // $ANTLR start "F_DRARITIX_START"
    [GrammarRule("F_DRARITIX_START")]
    private void mF_DRARITIX_START()
    {
    		try
    		{
    			mF_TAG_OPEN(); 
    			Match(BRIBETRA.HB.B(42568)); 

    		}
    		finally 
    		{
    		}
    }
    // $ANTLR end "F_DRARITIX_START"

    // $ANTLR start "QUOTE"
    [GrammarRule("QUOTE")]
    private void mQUOTE()
    {
    		try
    		{
    			if ( input.LA(BRIBETRA.IB.B(24732)) == BRIBETRA.IB.B(24736) ||
				  (input.LA(BRIBETRA.IB.B(24740)) >= BRIBETRA.IB.B(24744) && input.LA(BRIBETRA.IB.B(24748)) <= BRIBETRA.IB.B(24752)) )
    			{
    				input.Consume();
    			}
    			else 
    			{
    				MismatchedSetException mse = new MismatchedSetException(null,input);
    				Recover(mse);
    				throw mse;
    			}
    		}
    		finally 
    		{
    		}
    }
    // $ANTLR end "QUOTE"

    // $ANTLR start "ID"
    [GrammarRule("ID")]
    private void mID()
    {
    		try
    		{
    			int _type = BRIBETRA.IB.B(24764);
    			int _channel = BRIBETRA.IB.B(24768);
    			if ( !((GetInForeach())) ) 
    			{
    				throw new FailedPredicateException(input, BRIBETRA.HB.B(42589), BRIBETRA.HB.B(42594));
    			}
    			if ( ((input.LA(BRIBETRA.IB.B(24772)) >= BRIBETRA.IB.B(24776) && input.LA(BRIBETRA.IB.B(24780)) <= BRIBETRA.IB.B(24784)) || input.LA(BRIBETRA.IB.B(24788)) == BRIBETRA.IB.B(24792) || (input.LA(BRIBETRA.IB.B(24796)) >= BRIBETRA.IB.B(24800) && input.LA(BRIBETRA.IB.B(24804)) <= BRIBETRA.IB.B(24808))) ) 
    			{
    				input.Consume();
    			}
    			else 
    			{
    				MismatchedSetException mse = new MismatchedSetException(null,input);
    				Recover(mse);
    				throw mse;
    			}

    			try 
    			{
    				while (true) 
    				{
    					int alt5=BRIBETRA.IB.B(24820);
    					try 
    					{
    					int LA5_1 = input.LA(BRIBETRA.IB.B(24824));
    					if ( (((LA5_1 >= BRIBETRA.IB.B(24828) && LA5_1 <= BRIBETRA.IB.B(24832)) || (LA5_1 >= BRIBETRA.IB.B(24836) && LA5_1 <= BRIBETRA.IB.B(24840)) || LA5_1 == BRIBETRA.IB.B(24844) || (LA5_1 >= BRIBETRA.IB.B(24848) && LA5_1 <= BRIBETRA.IB.B(24852)))) ) {
    						alt5 = BRIBETRA.IB.B(24864);
    					}


    					}
    					finally 
    					{
    					}
    					if (alt5 != BRIBETRA.IB.B(24868)) 
    					{
    						break;
    					}

    					input.Consume();
    				}

    			}
    			finally 
    			{
    			}


    			this.state.type = _type;
    			this.state.channel = _channel;
    		}
    		finally 
    		{
    		}
    }
    // $ANTLR end "ID"

    // $ANTLR start "WHITESPACE"
    [GrammarRule("WHITESPACE")]
    private void mWHITESPACE()
    {
    		try
    		{
    			int _type = BRIBETRA.IB.B(24876);
    			int _channel = BRIBETRA.IB.B(24880);
    			if ( !((GetInForeach())) ) 
    			{
    				throw new FailedPredicateException(input, BRIBETRA.HB.B(42631), BRIBETRA.HB.B(42594));
    			}
    			if ( (input.LA(BRIBETRA.IB.B(24884)) >= BRIBETRA.IB.B(24888) && input.LA(BRIBETRA.IB.B(24892)) <= BRIBETRA.IB.B(24896)) || input.LA(BRIBETRA.IB.B(24900)) == BRIBETRA.IB.B(24904) || input.LA(BRIBETRA.IB.B(24908)) == BRIBETRA.IB.B(24912) ) 
    			{
    				input.Consume();
    			}
    			else 
    			{
    				MismatchedSetException mse = new MismatchedSetException(null,input);
    				Recover(mse);
    				throw mse;
    			}


    			this.state.type = _type;
    			this.state.channel = _channel;
    		}
    		finally 
    		{
    		}
    }
    // $ANTLR end "WHITESPACE"

    // $ANTLR start "STRING"
    [GrammarRule("STRING")]
    private void mSTRING()
    {
    		try
    		{
    			int _type = BRIBETRA.IB.B(24924);
    			int _channel = BRIBETRA.IB.B(24928);
    			if ( !((GetInForeach())) ) 
    			{
    				throw new FailedPredicateException(input, BRIBETRA.HB.B(42652), BRIBETRA.HB.B(42594));
    			}
    			mQUOTE(); 

    			try 
    			{
    				while (true) 
    				{
    					int alt6=BRIBETRA.IB.B(24932);
    					try 
    					{
    					int LA6_1 = input.LA(BRIBETRA.IB.B(24936));
    					if ( (((LA6_1 == BRIBETRA.IB.B(24940)))) ) 
    					{
    						alt6 = BRIBETRA.IB.B(24948);
    					}
    					else if ( (((LA6_1 >= BRIBETRA.IB.B(24952) && LA6_1 <= BRIBETRA.IB.B(24956)) || (LA6_1 >= BRIBETRA.IB.B(24960) && LA6_1 <= BRIBETRA.IB.B(24964)) || (LA6_1 >= BRIBETRA.IB.B(24968) && LA6_1 <= BRIBETRA.IB.B(24972)) || (LA6_1 >= BRIBETRA.IB.B(24976) && LA6_1 <= BRIBETRA.IB.B(24980)))) ) 
    					{
    						alt6 = BRIBETRA.IB.B(24992);
    					}


    					}
    					finally 
    					{
    					}
    					int choice6 = alt6 - BRIBETRA.IB.B(24996);
    					if (choice6 == 0) 
    					{
    						mF_ESC_SEQ(); 
    					}
    					else if (choice6 == 1) 
    					{
    						input.Consume();
    					}
    					else 
    					{
    						break;
    					}
    				}

    			}
    			finally 
    			{
    			}

    			mQUOTE(); 


    			this.state.type = _type;
    			this.state.channel = _channel;
    		}
    		finally 
    		{
    		}
    }
    // $ANTLR end "STRING"

    // $ANTLR start "EQUALS"
    [GrammarRule("EQUALS")]
    private void mEQUALS()
    {
    		try
    		{
    			int _type = BRIBETRA.IB.B(25004);
    			int _channel = BRIBETRA.IB.B(25008);
    			{
    			if ( !((GetInForeach())) ) 
    			{
    				throw new FailedPredicateException(input, BRIBETRA.HB.B(42665), BRIBETRA.HB.B(42594));
    			}
    			Match(BRIBETRA.IB.B(25012)); 

    			this.state.type = _type;
    			this.state.channel = _channel;
    			}

    		}
    		finally 
    		{
    		}
    }
    // $ANTLR end "EQUALS"

    // $ANTLR start "VALUEOF_START"
    [GrammarRule("VALUEOF_START")]
    private void mVALUEOF_START()
    {
    		try
    		{
    			int _type = BRIBETRA.IB.B(25016);
    			int _channel = BRIBETRA.IB.B(25020);
    			{
    			if ( !((!GetInForeach())) ) 
    			{
    				throw new FailedPredicateException(input, BRIBETRA.HB.B(42678), BRIBETRA.HB.B(42705));
    			}
    			{
    			mF_DRARITIX_START(); 

    			Match(BRIBETRA.HB.B(42744)); 

    			}


    			SetInForeach(BRIBETRA.IB.B(25028) != 0);

    			this.state.type = _type;
    			this.state.channel = _channel;
    			}

    		}
    		finally 
    		{
    		}
    }
    // $ANTLR end "VALUEOF_START"

    // $ANTLR start "FOREACH_START"
    [GrammarRule("FOREACH_START")]
    private void mFOREACH_START()
    {
    		try
    		{
    			int _type = BRIBETRA.IB.B(25032);
    			int _channel = BRIBETRA.IB.B(25036);
    			{
    			if ( !((!GetInForeach())) ) 
    			{
    				throw new FailedPredicateException(input, BRIBETRA.HB.B(42761), BRIBETRA.HB.B(42705));
    			}
    			{
    			mF_DRARITIX_START(); 

    			Match(BRIBETRA.HB.B(42788)); 

    			}


    			SetInForeach(BRIBETRA.IB.B(25044) != 0);

    			this.state.type = _type;
    			this.state.channel = _channel;
    			}

    		}
    		finally 
    		{
    		}
    }
    // $ANTLR end "FOREACH_START"

    // $ANTLR start "TAG_CLOSE_SOFT"
    [GrammarRule("TAG_CLOSE_SOFT")]
    private void mTAG_CLOSE_SOFT()
    {
    		try
    		{
    			int _type = BRIBETRA.IB.B(25048);
    			int _channel = BRIBETRA.IB.B(25052);
    			{
    			if ( !((GetInForeach())) ) 
    			{
    				throw new FailedPredicateException(input, BRIBETRA.HB.B(42803), BRIBETRA.HB.B(42594));
    			}
    			{
    			Match(BRIBETRA.IB.B(25056)); 

    			}


    			SetInForeach(BRIBETRA.IB.B(25060) != 0);

    			this.state.type = _type;
    			this.state.channel = _channel;
    			}

    		}
    		finally 
    		{
    		}
    }
    // $ANTLR end "TAG_CLOSE_SOFT"

    // $ANTLR start "TAG_CLOSE_FULL"
    [GrammarRule("TAG_CLOSE_FULL")]
    private void mTAG_CLOSE_FULL()
    {
    		try
    		{
    			int _type = BRIBETRA.IB.B(25064);
    			int _channel = BRIBETRA.IB.B(25068);
    			{
    			if ( !((GetInForeach())) ) 
    			{
    				throw new FailedPredicateException(input, BRIBETRA.HB.B(42832), BRIBETRA.HB.B(42594));
    			}
    			{
    			Match(BRIBETRA.HB.B(38203)); 

    			}


    			SetInForeach(BRIBETRA.IB.B(25072) != 0);

    			this.state.type = _type;
    			this.state.channel = _channel;
    			}

    		}
    		finally 
    		{
    		}
    }
    // $ANTLR end "TAG_CLOSE_FULL"

    // $ANTLR start "FOREACH_END"
    [GrammarRule("FOREACH_END")]
    private void mFOREACH_END()
    {
    		try
    		{
    			int _type = BRIBETRA.IB.B(25076);
    			int _channel = BRIBETRA.IB.B(25080);
    			{
    			if ( !((!GetInForeach())) ) 
    			{
    				throw new FailedPredicateException(input, BRIBETRA.HB.B(42861), BRIBETRA.HB.B(42705));
    			}
    			Match(BRIBETRA.HB.B(1770)); 

    			this.state.type = _type;
    			this.state.channel = _channel;
    			}

    		}
    		finally 
    		{
    		}
    }
    // $ANTLR end "FOREACH_END"

    // $ANTLR start "FREE_CHARACTER"
    [GrammarRule("FREE_CHARACTER")]
    private void mFREE_CHARACTER()
    {
    		try
    		{
    			int _type = BRIBETRA.IB.B(25088);
    			int _channel = BRIBETRA.IB.B(25092);
    			{
    			if ( !((!GetInForeach())) ) 
    			{
    				throw new FailedPredicateException(input, BRIBETRA.HB.B(42884), BRIBETRA.HB.B(42705));
    			}
    			MatchAny(); 

    			this.state.type = _type;
    			this.state.channel = _channel;
    			}

    		}
    		finally 
    		{
    		}
    }
    // $ANTLR end "FREE_CHARACTER"

    protected override void InitDFAs()
    {
        base.InitDFAs();
    }


}
}
