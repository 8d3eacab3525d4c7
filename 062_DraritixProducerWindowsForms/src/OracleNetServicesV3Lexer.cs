namespace Draritix.Producer.Windows.Forms
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("ANTLR", "3.4")]
	[System.CLSCompliant(false)]
	public class OracleNetServicesV3Lexer : Antlr.Runtime.Lexer
	{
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
        public OracleNetServicesV3Lexer() 
		{
		}
		
		public OracleNetServicesV3Lexer(Antlr.Runtime.ICharStream input)
			: this(input, new Antlr.Runtime.RecognizerSharedState())
		{
		}
		
		public OracleNetServicesV3Lexer(Antlr.Runtime.ICharStream input, Antlr.Runtime.RecognizerSharedState state)
			: base(input, state)
		{
		}

		public override string GrammarFileName
		{
			get { return Lookups.EmbeddedStringReader.ReadString(10471); }
		}

        // $ANTLR start "QUOTED_STRING"
        [Antlr.Runtime.GrammarRule("QUOTED_STRING")]
        private void mQUOTED_STRING()
    	{
    		try
    		{
    			int _type = Lookups.EmbeddedDataReader.ReadInt32(5048);
    			int _channel = Lookups.EmbeddedDataReader.ReadInt32(5052);
    			int alt2 = Lookups.EmbeddedDataReader.ReadInt32(5056);
    			int LA2_0 = input.LA(Lookups.EmbeddedDataReader.ReadInt32(5060));
    			
    			if (LA2_0 == Lookups.EmbeddedDataReader.ReadInt32(5064))
    			{
    				alt2 = Lookups.EmbeddedDataReader.ReadInt32(5068);
    			}
    			else if (LA2_0 == Lookups.EmbeddedDataReader.ReadInt32(5072))
    			{
    				alt2 = Lookups.EmbeddedDataReader.ReadInt32(5076);
    			}

    			else
    			{
    				Antlr.Runtime.NoViableAltException nvae = new Antlr.Runtime.NoViableAltException("", Lookups.EmbeddedDataReader.ReadInt32(5080), Lookups.EmbeddedDataReader.ReadInt32(5084), input);
    				
    				throw nvae;
    			}

    			switch (alt2 - Lookups.EmbeddedDataReader.ReadInt32(5088)) 
    			{
    			    case 0 :
    			        {
    			        	mSINGLE_QUOTE(); 
    			        	
    			        	while (true) 
    			        	{
    			        	    int alt1 = Lookups.EmbeddedDataReader.ReadInt32(5092);
    			        	    int LA1_0 = input.LA(Lookups.EmbeddedDataReader.ReadInt32(5096));
    			        	    
    			        	    if ((LA1_0 >= Lookups.EmbeddedDataReader.ReadInt32(5100) && LA1_0 <= Lookups.EmbeddedDataReader.ReadInt32(5104)) || (LA1_0 >= Lookups.EmbeddedDataReader.ReadInt32(5108) && LA1_0 <= Lookups.EmbeddedDataReader.ReadInt32(5112)))
    			        	    {
    			        	        alt1 = Lookups.EmbeddedDataReader.ReadInt32(5116);
    			        	    }

    			        	    if (alt1 != Lookups.EmbeddedDataReader.ReadInt32(5120))
    			        	    {
    			        	        break;
    			        	    }

    			        	    input.Consume();
    			        	}

    			        	mSINGLE_QUOTE(); 
    			        }
    			        break;
    			    case 1 :
    			        {
    			        	mDOUBLE_QUOTE(); 
    			        	
    			        	while (true) 
    			        	{
    			        	    int alt3 = Lookups.EmbeddedDataReader.ReadInt32(5124);
    			        	    int LA3_0 = input.LA(Lookups.EmbeddedDataReader.ReadInt32(5128));
    			        	    
    			        	    if ((LA3_0 >= Lookups.EmbeddedDataReader.ReadInt32(5132) && LA3_0 <= Lookups.EmbeddedDataReader.ReadInt32(5136)) || (LA3_0 >= Lookups.EmbeddedDataReader.ReadInt32(5140) && LA3_0 <= Lookups.EmbeddedDataReader.ReadInt32(5144)))
    			        	    {
    			        	        alt3 = Lookups.EmbeddedDataReader.ReadInt32(5148);
    			        	    }

    			        	    if (alt3 != Lookups.EmbeddedDataReader.ReadInt32(5152))
    			        	    {
    			        	        break;
    			        	    }

    			        	    input.Consume();
    			        	}

    			        	mDOUBLE_QUOTE(); 
    			        }
    			        break;
    			
    			}
    			state.type = _type;
    			state.channel = _channel;
    		}
    		finally 
    		{
            }
        }
        // $ANTLR end "QUOTED_STRING"
        
        // $ANTLR start "WORD"
        [Antlr.Runtime.GrammarRule("WORD")]
        private void mWORD()
    	{
    		try
    		{
    			int _type = Lookups.EmbeddedDataReader.ReadInt32(5156);
    			int _channel = Lookups.EmbeddedDataReader.ReadInt32(5160);
    			{
    				int cnt4 = Lookups.EmbeddedDataReader.ReadInt32(5164);
    				while (true) 
    				{
    				    int alt4 = Lookups.EmbeddedDataReader.ReadInt32(5168);
    				    int LA4_0 = input.LA(Lookups.EmbeddedDataReader.ReadInt32(5172));
    				    
    				    switch (LA4_0 - Lookups.EmbeddedDataReader.ReadInt32(5176))
    				    {
    				        case 32: case 33: case 34: case 35: case 36: case 37: case 38:
    				        case 39: case 40: case 41: case 42: case 43: case 44: case 45:
    				        case 46: case 47: case 48: case 49: case 50: case 51: case 52:
    				        case 53: case 54: case 55: case 56: case 57:
    				            alt4 = Lookups.EmbeddedDataReader.ReadInt32(5180);
    				            break;
    				        case 64: case 65: case 66: case 67: case 68: case 69: case 70:
    				        case 71: case 72: case 73: case 74: case 75: case 76: case 77:
    				        case 78: case 79: case 80: case 81: case 82: case 83: case 84:
    				        case 85: case 86: case 87: case 88: case 89:
    				            alt4 = Lookups.EmbeddedDataReader.ReadInt32(5184);
    				            break;
    				        case 15: case 16: case 17: case 18: case 19:
    				        case 20: case 21: case 22: case 23: case 24:
    				            alt4 = Lookups.EmbeddedDataReader.ReadInt32(5188);
    				            break;
    				        case 27:
    				            alt4 = Lookups.EmbeddedDataReader.ReadInt32(5192);
    				            break;
    				        case 29:
    				            alt4 = Lookups.EmbeddedDataReader.ReadInt32(5196);
    				            break;
    				        case 14:
    				            alt4 = Lookups.EmbeddedDataReader.ReadInt32(5200);
    				            break;
    				        case 13:
    				            alt4 = Lookups.EmbeddedDataReader.ReadInt32(5204);
    				            break;
    				        case 25:
    				            alt4 = Lookups.EmbeddedDataReader.ReadInt32(5208);
    				            break;
    				        case 26:
    				            alt4 = Lookups.EmbeddedDataReader.ReadInt32(5212);
    				            break;
    				        case 12:
    				            alt4 = Lookups.EmbeddedDataReader.ReadInt32(5216);
    				            break;
    				        case 62:
    				            alt4 = Lookups.EmbeddedDataReader.ReadInt32(5220);
    				            break;
    				        case 3:
    				            alt4 = Lookups.EmbeddedDataReader.ReadInt32(5224);
    				            break;
    				        case 10:
    				            alt4 = Lookups.EmbeddedDataReader.ReadInt32(5228);
    				            break;
    				        case 9:
    				            alt4 = Lookups.EmbeddedDataReader.ReadInt32(5232);
    				            break;
    				        case 5:
    				            alt4 = Lookups.EmbeddedDataReader.ReadInt32(5236);
    				            break;
    				        case 0:
    				            alt4 = Lookups.EmbeddedDataReader.ReadInt32(5240);
    				            break;
    				        case 4:
    				            alt4 = Lookups.EmbeddedDataReader.ReadInt32(5244);
    				            break;
    				        case 30:
    				            alt4 = Lookups.EmbeddedDataReader.ReadInt32(5248);
    				            break;
    				        case 31:
    				            alt4 = Lookups.EmbeddedDataReader.ReadInt32(5252);
    				            break;
    				        case 59:
    				            alt4 = Lookups.EmbeddedDataReader.ReadInt32(5256);
    				            break;
    				    }

    				    bool matched = true;
    				    switch (alt4 - Lookups.EmbeddedDataReader.ReadInt32(5260)) 
    					{
    						case 0 :
    						    MatchRange(Lookups.EmbeddedDataReader.ReadInt32(5264), Lookups.EmbeddedDataReader.ReadInt32(5268));
    						    break;
    						case 1 :
    						    MatchRange(Lookups.EmbeddedDataReader.ReadInt32(5272), Lookups.EmbeddedDataReader.ReadInt32(5276));
    						    break;
    						case 2 :
    						    MatchRange(Lookups.EmbeddedDataReader.ReadInt32(5280), Lookups.EmbeddedDataReader.ReadInt32(5284));
    						    break;
    						case 3 :
    						    Match(Lookups.EmbeddedDataReader.ReadInt32(5288));
    						    break;
    						case 4 :
    						    Match(Lookups.EmbeddedDataReader.ReadInt32(5292));
    						    break;
    						case 5 :
    						    Match(Lookups.EmbeddedDataReader.ReadInt32(5296));
    						    break;
    						case 6 :
    						    Match(Lookups.EmbeddedDataReader.ReadInt32(5300));
    						    break;
    						case 7 :
    						    Match(Lookups.EmbeddedDataReader.ReadInt32(5304));
    						    break;
    						case 8 :
    						    Match(Lookups.EmbeddedDataReader.ReadInt32(5308));
    						    break;
    						case 9 :
    						    Match(Lookups.EmbeddedDataReader.ReadInt32(5312));
    						    break;
    						case 10 :
    						    Match(Lookups.EmbeddedDataReader.ReadInt32(5316));
    						    break;
    						case 11 :
    						    Match(Lookups.EmbeddedDataReader.ReadInt32(5320));
    						    break;
    						case 12 :
    						    Match(Lookups.EmbeddedDataReader.ReadInt32(5324));
    						    break;
    						case 13 :
    						    Match(Lookups.EmbeddedDataReader.ReadInt32(5328));
    						    break;
    						case 14 :
    						    Match(Lookups.EmbeddedDataReader.ReadInt32(5332));
    						    break;
    						case 15 :
    						    Match(Lookups.EmbeddedDataReader.ReadInt32(5336));
    						    break;
    						case 16 :
    						    Match(Lookups.EmbeddedDataReader.ReadInt32(5340));
    						    break;
    						case 17 :
    						    Match(Lookups.EmbeddedDataReader.ReadInt32(5344));
    						    break;
    						case 18 :
    						    Match(Lookups.EmbeddedDataReader.ReadInt32(5348));
    						    break;
    						case 19 :
    						    Match(Lookups.EmbeddedDataReader.ReadInt32(5352));
    						    MatchAny();
    						    break;

    						default:
    						    if (cnt4 >= Lookups.EmbeddedDataReader.ReadInt32(5356))
    						    {
    						    	matched = false;
    						    	break;
    						    }
    							
    					            Antlr.Runtime.EarlyExitException eee = new Antlr.Runtime.EarlyExitException(Lookups.EmbeddedDataReader.ReadInt32(5360), input);
    					            throw eee;
    				    }

    				    if (!matched)
    				    {
    				        break;
    				    }

    				    cnt4 += Lookups.EmbeddedDataReader.ReadInt32(5364);
    				}
    			}
    			state.type = _type;
    			state.channel = _channel;
    		}
    		finally 
    		{
            }
        }
        // $ANTLR end "WORD"
        
        // $ANTLR start "LEFT_PAREN"
        [Antlr.Runtime.GrammarRule("LEFT_PAREN")]
        private void mLEFT_PAREN()
    	{
    		try
    		{
    			int _type = Lookups.EmbeddedDataReader.ReadInt32(5368);
    			int _channel = Lookups.EmbeddedDataReader.ReadInt32(5372);
    			{
    				Match(Lookups.EmbeddedDataReader.ReadInt32(5376)); 
    			}
    			state.type = _type;
    			state.channel = _channel;
    		}
    		finally 
    		{
            }
        }
        // $ANTLR end "LEFT_PAREN"
        
        // $ANTLR start "RIGHT_PAREN"
        [Antlr.Runtime.GrammarRule("RIGHT_PAREN")]
        private void mRIGHT_PAREN()
    	{
    		try
    		{
    			int _type = Lookups.EmbeddedDataReader.ReadInt32(5380);
    			int _channel = Lookups.EmbeddedDataReader.ReadInt32(5384);
    			{
    				Match(Lookups.EmbeddedDataReader.ReadInt32(5388)); 
    			}
    			state.type = _type;
    			state.channel = _channel;
    		}
    		finally 
    		{
            }
        }
        // $ANTLR end "RIGHT_PAREN"
        
        // $ANTLR start "EQUALS"
        [Antlr.Runtime.GrammarRule("EQUALS")]
        private void mEQUALS()
    	{
    		try
    		{
    			int _type = Lookups.EmbeddedDataReader.ReadInt32(5392);
    			int _channel = Lookups.EmbeddedDataReader.ReadInt32(5396);
    			{
    				Match(Lookups.EmbeddedDataReader.ReadInt32(5400)); 
    			}
    			state.type = _type;
    			state.channel = _channel;
    		}
    		finally 
    		{
            }
        }
        // $ANTLR end "EQUALS"
        
        // $ANTLR start "COMMA"
        [Antlr.Runtime.GrammarRule("COMMA")]
        private void mCOMMA()
    	{
    		try
    		{
    			int _type = Lookups.EmbeddedDataReader.ReadInt32(5404);
    			int _channel = Lookups.EmbeddedDataReader.ReadInt32(5408);
    			{
    				Match(Lookups.EmbeddedDataReader.ReadInt32(5412)); 
    			}
    			state.type = _type;
    			state.channel = _channel;
    		}
    		finally 
    		{
            }
        }
        // $ANTLR end "COMMA"
        
        // $ANTLR start "SINGLE_QUOTE"
        [Antlr.Runtime.GrammarRule("SINGLE_QUOTE")]
        private void mSINGLE_QUOTE()
    	{
    		try
    		{
    			int _type = Lookups.EmbeddedDataReader.ReadInt32(5416);
    			int _channel = Lookups.EmbeddedDataReader.ReadInt32(5420);
    			{
    				Match(Lookups.EmbeddedDataReader.ReadInt32(5424)); 
    			}
    			state.type = _type;
    			state.channel = _channel;
    		}
    		finally 
    		{
            }
        }
        // $ANTLR end "SINGLE_QUOTE"
        
        // $ANTLR start "DOUBLE_QUOTE"
        [Antlr.Runtime.GrammarRule("DOUBLE_QUOTE")]
        private void mDOUBLE_QUOTE()
    	{
    		try
    		{
    			int _type = Lookups.EmbeddedDataReader.ReadInt32(5428);
    			int _channel = Lookups.EmbeddedDataReader.ReadInt32(5432);
    			{
    				Match(Lookups.EmbeddedDataReader.ReadInt32(5436)); 
    			}
    			state.type = _type;
    			state.channel = _channel;
    		}
    		finally 
    		{
            }
        }
        // $ANTLR end "DOUBLE_QUOTE"
        
        // $ANTLR start "COMMENT"
        [Antlr.Runtime.GrammarRule("COMMENT")]
        private void mCOMMENT()
    	{
    		try
    		{
    			int _type = Lookups.EmbeddedDataReader.ReadInt32(5440);
    			int _channel = Lookups.EmbeddedDataReader.ReadInt32(5444);
    			{
    				Match(Lookups.EmbeddedDataReader.ReadInt32(5448)); 
    				while (true) 
    				{
    				    int alt5 = Lookups.EmbeddedDataReader.ReadInt32(5452);
    				    int LA5_0 = input.LA(Lookups.EmbeddedDataReader.ReadInt32(5456));
    				    
    				    if ((LA5_0 >= Lookups.EmbeddedDataReader.ReadInt32(5460) && LA5_0 <= Lookups.EmbeddedDataReader.ReadInt32(5464)) || (LA5_0 >= Lookups.EmbeddedDataReader.ReadInt32(5468) && LA5_0 <= Lookups.EmbeddedDataReader.ReadInt32(5472)))
    				    {
    				        alt5 = Lookups.EmbeddedDataReader.ReadInt32(5476);
    				    }

    				    if (alt5 != Lookups.EmbeddedDataReader.ReadInt32(5480))
    				    {
    				        break;
    				    }

    				    input.Consume();
    				}

    				Skip();

    			}
    			state.type = _type;
    			state.channel = _channel;
    		}
    		finally 
    		{
            }
        }
        // $ANTLR end "COMMENT"
        
        // $ANTLR start "WHITESPACE"
        [Antlr.Runtime.GrammarRule("WHITESPACE")]
        private void mWHITESPACE()
    	{
    		try
    		{
    			int _type = Lookups.EmbeddedDataReader.ReadInt32(5484);
    			int _channel = Lookups.EmbeddedDataReader.ReadInt32(5488);
    			{
    				if (input.LA(Lookups.EmbeddedDataReader.ReadInt32(5492)) == Lookups.EmbeddedDataReader.ReadInt32(5496) || input.LA(Lookups.EmbeddedDataReader.ReadInt32(5500)) == Lookups.EmbeddedDataReader.ReadInt32(5504)) 
    				{
    				    input.Consume();

    				}
    				else 
    				{
    				    Antlr.Runtime.MismatchedSetException mse = new Antlr.Runtime.MismatchedSetException(null, input);
    				    Recover(mse);
    				    throw mse;
    				}


    				Skip();

    			}

    			state.type = _type;
    			state.channel = _channel;
    		}
    		finally 
    		{
            }
        }
        // $ANTLR end "WHITESPACE"
        
        // $ANTLR start "NEWLINE"
        [Antlr.Runtime.GrammarRule("NEWLINE")]
        private void mNEWLINE()
    	{
    		try
    		{
    			int _type = Lookups.EmbeddedDataReader.ReadInt32(5508);
    			int _channel = Lookups.EmbeddedDataReader.ReadInt32(5512);
    			{
    				int alt6 = Lookups.EmbeddedDataReader.ReadInt32(5516);
    				int LA6_0 = input.LA(Lookups.EmbeddedDataReader.ReadInt32(5520));
    				
    				if (LA6_0 == Lookups.EmbeddedDataReader.ReadInt32(5524))
    				{
    				    alt6 = Lookups.EmbeddedDataReader.ReadInt32(5528);
    				}
    				if (alt6 == Lookups.EmbeddedDataReader.ReadInt32(5532)) 
    				{
    				    Match(Lookups.EmbeddedDataReader.ReadInt32(5536)); 
    				}

    				Match(Lookups.EmbeddedDataReader.ReadInt32(5540)); 
    				Skip();

    			}

    			state.type = _type;
    			state.channel = _channel;
    		}
    		finally 
    		{
            }
        }
        // $ANTLR end "NEWLINE"
        
        override public void mTokens() // throws RecognitionException 
    	{
    		int alt7 = Lookups.EmbeddedDataReader.ReadInt32(5544);
    		int LA7_0 = input.LA(Lookups.EmbeddedDataReader.ReadInt32(5548));
    		
    		switch (LA7_0 - Lookups.EmbeddedDataReader.ReadInt32(5552))
    		{
    		    case 30:
    		    	{
    		        int LA7_1 = input.LA(Lookups.EmbeddedDataReader.ReadInt32(5556));
    		        
    		        if (LA7_1 >= Lookups.EmbeddedDataReader.ReadInt32(5560) && LA7_1 <= Lookups.EmbeddedDataReader.ReadInt32(5564))
    		        {
    		            alt7 = Lookups.EmbeddedDataReader.ReadInt32(5568);
    		        }
    		        else 
    		        {
    		            alt7 = Lookups.EmbeddedDataReader.ReadInt32(5572);
    		        }
    		        }
    		        break;
    		    case 25:
    		    	{
    		        int LA7_2 = input.LA(Lookups.EmbeddedDataReader.ReadInt32(5576));
    		        
    		        if (LA7_2 >= Lookups.EmbeddedDataReader.ReadInt32(5580) && LA7_2 <= Lookups.EmbeddedDataReader.ReadInt32(5584))
    		        {
    		            alt7 = Lookups.EmbeddedDataReader.ReadInt32(5588);
    		        }
    		        else 
    		        {
    		            alt7 = Lookups.EmbeddedDataReader.ReadInt32(5592);
    		        }
    		        }
    		        break;
    		    case 24: case 27: case 28: case 29: case 33: case 34:
    		    case 36: case 37: case 38: case 39: case 40: case 41: case 42: case 43:
    		    case 44: case 45: case 46: case 47: case 48: case 49: case 50: case 51:
    		    case 53: case 54: case 55: case 56: case 57: case 58: case 59: case 60:
    		    case 61: case 62: case 63: case 64: case 65: case 66: case 67: case 68:
    		    case 69: case 70: case 71: case 72: case 73: case 74: case 75: case 76:
    		    case 77: case 78: case 79: case 80: case 81: case 83: case 86:
    		    case 88: case 89: case 90: case 91: case 92: case 93: case 94: case 95:
    		    case 96: case 97: case 98: case 99: case 100: case 101: case 102: case 103:
    		    case 104: case 105: case 106: case 107: case 108: case 109: case 110: case 111:
    		    case 112: case 113:
    		        alt7 = Lookups.EmbeddedDataReader.ReadInt32(5596);
    		        break;
    		    case 31:
    		        alt7 = Lookups.EmbeddedDataReader.ReadInt32(5600);
    		        break;
    		    case 32:
    		        alt7 = Lookups.EmbeddedDataReader.ReadInt32(5604);
    		        break;
    		    case 52:
    		        alt7 = Lookups.EmbeddedDataReader.ReadInt32(5608);
    		        break;
    		    case 35:
    		        alt7 = Lookups.EmbeddedDataReader.ReadInt32(5612);
    		        break;
    		    case 26:
    		        alt7 = Lookups.EmbeddedDataReader.ReadInt32(5616);
    		        break;
    		    case 0:
    		    case 23:
    		        alt7 = Lookups.EmbeddedDataReader.ReadInt32(5620);
    		        break;
    		    case 1:
    		    case 4:
    		        alt7 = Lookups.EmbeddedDataReader.ReadInt32(5624);
    		        break;
    		    default:
    		    	{
    		        Antlr.Runtime.NoViableAltException nvae = new Antlr.Runtime.NoViableAltException("", Lookups.EmbeddedDataReader.ReadInt32(5628), Lookups.EmbeddedDataReader.ReadInt32(5632), input);
    		        
    		        throw nvae;
    		        }
    		}
    		switch (alt7 - Lookups.EmbeddedDataReader.ReadInt32(5636)) 
    		{
    		    case 0 :
    		        {
    		        	mQUOTED_STRING(); 
    		        }
    		        break;
    		    case 1 :
    		        {
    		        	mWORD(); 
    		        }
    		        break;
    		    case 2 :
    		        {
    		        	mLEFT_PAREN(); 
    		        }
    		        break;
    		    case 3 :
    		        {
    		        	mRIGHT_PAREN(); 
    		        }
    		        break;
    		    case 4 :
    		        {
    		        	mEQUALS(); 
    		        }
    		        break;
    		    case 5 :
    		        {
    		        	mCOMMA(); 
    		        }
    		        break;
    		    case 6 :
    		        {
    		        	mSINGLE_QUOTE(); 
    		        }
    		        break;
    		    case 7 :
    		        {
    		        	mDOUBLE_QUOTE(); 
    		        }
    		        break;
    		    case 8 :
    		        {
    		        	mCOMMENT(); 
    		        }
    		        break;
    		    case 9 :
    		        {
    		        	mWHITESPACE(); 
    		        }
    		        break;
    		    case 10 :
    		        {
    		        	mNEWLINE(); 
    		        }
    		        break;
    		
    		}
    	}
    
    	protected override void InitDFAs()
    	{
    		base.InitDFAs();
    	}
   

    }
}
