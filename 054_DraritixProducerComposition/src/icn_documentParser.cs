namespace  Draritix.Producer.Composition 
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using Antlr.Runtime;

#pragma warning disable 168, 219
#pragma warning disable 162

[System.CodeDom.Compiler.GeneratedCode("ANTLR", "3.4")]
[CLSCompliant(false)]
public class icn_documentParser : Parser 
{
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
	internal static readonly string[] tokenNames = new string[] {
		"<invalid>", "<EOR>", "<DOWN>", "<UP>", "EQUALS", "FOREACH_END", "FOREACH_START", "FREE_CHARACTER", "F_ESC_SEQ", "F_HEX_DIGIT", "F_DRARITIX_START", "F_OCTAL_ESC", "F_TAG_OPEN", "F_UNICODE_ESC", "ID", "QUOTE", "STRING", "TAG_CLOSE_FULL", "TAG_CLOSE_SOFT", "VALUEOF_START", "WHITESPACE"
	};

        public icn_documentParser(ITokenStream input)
    		: this(input, new RecognizerSharedState()) 
		{
        }
        
        ParserHelperBase _helper;

	public icn_documentParser(ITokenStream input, RecognizerSharedState state)
		: base(input, state) 
	{
	}
	
	public override string[] TokenNames {
		get { return icn_documentParser.tokenNames; }
	}

	public override string GrammarFileName {
		get { return "DraritixCompositionNotation.g.cs"; }
	}

	public void Process(ParserHelperBase helper) 
	{
		_helper = helper;
		
		Debug.Assert(_helper != null);
		start();
	}
	
	    protected override object RecoverFromMismatchedToken(IIntStream input, int ttype, BitSet follow) 
        {
            throw new MismatchedTokenException(ttype, input);
        }

        public override object RecoverFromMismatchedSet(IIntStream input, RecognitionException e, BitSet follow)
        {
            throw e;
        }	

	// $ANTLR start "start"
	// Grammar, line 78:1: public start[ParserHelperBase helper] : document EOF ;
	[GrammarRule("start")]
	private void start()
	{
		try 
    	{
    		{
    			PushFollow(Follow._document_in_start465);
    			document();
    			PopFollow();

    			Match(input,EOF,Follow._EOF_in_start467);
    		}
    	}

    catch (RecognitionException e) {
        string Icn_ParserErrorTemplate = "Icn Parser error; return value Icn_startReturn <return>; errorcode {0} at line {1}, position {2}; token '{3}'";
        throw new Exception(String.Format(Icn_ParserErrorTemplate, e.Character, e.Line, e.CharPositionInLine, e.Token.Text), e);
	    }

    	finally 
    	{
        }
		return ;
	}
	// $ANTLR end "start"



	// $ANTLR start "document"
	// Grammar, line 82:1: document : (part+= documentpart )+ ;
	[GrammarRule("document")]
	private void document()
	{
		try 
    	{
    		{
    			int cnt1=0;
    			int alt1;
    			do 
    			{
    				alt1=2;
    				int LA1_0 = input.LA(1);
    				if ( ((LA1_0>=FOREACH_START && LA1_0<=FREE_CHARACTER)||LA1_0==VALUEOF_START) )
    				{
    					alt1=1;
    				}


    				switch (alt1) 
    				{
    				case 1 :
    					{
    						PushFollow(Follow._documentpart_in_document474);
    						documentpart();
    						PopFollow();
    						cnt1++;
    					}
    					break;

    				default:
    					if ( cnt1 < 1 )
    					{
    						EarlyExitException eee1 =
    							new EarlyExitException(1, input);
    						throw eee1;
    					}
    					break;
    				}
    			} while (alt1 == 1);
    		}
    	}

    catch (RecognitionException e) {
        string Icn_ParserErrorTemplate = "Icn Parser error; return value Icn_startReturn <return>; errorcode {0} at line {1}, position {2}; token '{3}'";
        throw new Exception(String.Format(Icn_ParserErrorTemplate, e.Character, e.Line, e.CharPositionInLine, e.Token.Text), e);
	    }
		
    	finally 
    	{
        }
		return ;
	}
	// $ANTLR end "document"



	// $ANTLR start "documentpart"
	// Grammar, line 85:1: fragment documentpart : ( statement | free_text );
	[GrammarRule("documentpart")]
	private void documentpart()
	{
		try 
    	{
    		// Grammar, line 85:22: ( statement | free_text )
    		int alt2=2;
    		int LA2_0 = input.LA(1);
    		if ( (LA2_0==FOREACH_START||LA2_0==VALUEOF_START) )
    		{
    			alt2=1;
    		}
    		else if ( (LA2_0==FREE_CHARACTER) )
    		{
    			alt2=2;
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
    			// Grammar, line 85:24: statement
    			{
    				PushFollow(Follow._statement_in_documentpart483);
    				statement();
    				PopFollow();
    			}
    			break;
    		case 2 :
    			// Grammar, line 86:2: free_text
    			{
    				PushFollow(Follow._free_text_in_documentpart486);
    				free_text();
    				PopFollow();
    			}
    			break;

    		}
    	}

    catch (RecognitionException e) {
        string Icn_ParserErrorTemplate = "Icn Parser error; return value Icn_startReturn <return>; errorcode {0} at line {1}, position {2}; token '{3}'";
        throw new Exception(String.Format(Icn_ParserErrorTemplate, e.Character, e.Line, e.CharPositionInLine, e.Token.Text), e);
	    }

    	finally 
    	{
        }
		return ;
	}
	// $ANTLR end "documentpart"



	// $ANTLR start "free_text"
	// Grammar, line 90:1: fragment free_text : (nt+= FREE_CHARACTER )+ ;
	[GrammarRule("free_text")]
	private void free_text()
	{
		try 
    	{
    		{
    			int cnt3=0;
    			int alt3;
    			do 
    			{
    				alt3=2;
    				int LA3_0 = input.LA(1);
    				if ( (LA3_0==FREE_CHARACTER) )
    				{
    					alt3=1;
    				}


    				switch (alt3) 
    				{
    				case 1 :
    					{
    						Match(input,FREE_CHARACTER,Follow._FREE_CHARACTER_in_free_text496);
    						cnt3++;
    					}
    					break;

    				default:
    					if ( cnt3 < 1 )
    					{
    						EarlyExitException eee3 =
    							new EarlyExitException(3, input);
    						throw eee3;
    					}
    					break;
    				}
    			} while (alt3 == 1);
    		}
    	}

    catch (RecognitionException e) {
        string Icn_ParserErrorTemplate = "Icn Parser error; return value Icn_startReturn <return>; errorcode {0} at line {1}, position {2}; token '{3}'";
        throw new Exception(String.Format(Icn_ParserErrorTemplate, e.Character, e.Line, e.CharPositionInLine, e.Token.Text), e);
	    }

    	finally 
    	{
        }
		return ;
	}
	// $ANTLR end "free_text"


	private sealed class full_value_of_return : ParserRuleReturnScope<IToken>
	{
		public string result;

		public full_value_of_return(icn_documentParser grammar)
		{
		}
	};

	// $ANTLR start "full_value_of"
	// Grammar, line 104:1: fragment full_value_of returns [string result] : valueof_start ( WHITESPACE pa+= parameter_assignment )+ tag_close_full ;
	[GrammarRule("full_value_of")]
	private icn_documentParser.full_value_of_return full_value_of()
	{
		icn_documentParser.full_value_of_return retval = new icn_documentParser.full_value_of_return(this);
		retval.Start = input.LT(1);

		icn_documentParser.parameter_assignment_return pa = default(icn_documentParser.parameter_assignment_return);

		try 
    	{
    		{
    			Dictionary<string, string> keyValues = new Dictionary<string, string>();
    			PushFollow(Follow._valueof_start_in_full_value_of587);
    			valueof_start();
    			PopFollow();
    			int cnt4=0;
    			int alt4;
    			do 
    			{
    				alt4=2;
    				int LA4_0 = input.LA(1);
    				if ( (LA4_0==WHITESPACE) )
    				{
    					int LA4_1 = input.LA(2);
    					if ( (LA4_1==ID) )
    					{
    						alt4=1;
    					}
    				}


    				switch (alt4) 
    				{
    				case 1 :
    					{
    						Match(input,WHITESPACE,Follow._WHITESPACE_in_full_value_of592);
    						PushFollow(Follow._parameter_assignment_in_full_value_of596);
    						pa = parameter_assignment();
    						PopFollow();
    						keyValues.Add((pa != null ? pa.key : default(string)), (pa != null ? pa.value : default(string)));
    						cnt4++;
    					}
    					break;

    				default:
    					if ( cnt4 < 1 )
    					{
    						EarlyExitException eee4 =
    							new EarlyExitException(4, input);
    						throw eee4;
    					}
    					break;
    				}
    			} while (alt4 == 1);

    			PushFollow(Follow._tag_close_full_in_full_value_of602);
    			tag_close_full();
    			PopFollow();
    			if ( !_helper.SkipProcessing )
    			{
    				    string type;
    				    keyValues.TryGetValue(Icn_Properties.m_strTypeParameterName, out type);
    				    ValueOfCasing valueOfCasing;
    				    if (string.IsNullOrEmpty(type))
    				        valueOfCasing = ValueOfCasing.String;
    				    else if (!Enum.TryParse(type, true, out valueOfCasing))
    				        Debug.Assert(false, "Unknown type option: " + type);
    	   				
    				    string valueOfDictionaryKey;
    				    if (keyValues.TryGetValue(Icn_Properties.m_strValueOfParameterName, out valueOfDictionaryKey))
    				    {
    					    // Retrieve value from the application.
    					    retval.result = _helper.EvaluateExpression(valueOfDictionaryKey, valueOfCasing);
    				    }
    			}
    			retval.Stop = input.LT(-1);
    		}
    	}

    catch (RecognitionException e) {
        string Icn_ParserErrorTemplate = "Icn Parser error; return value Icn_startReturn <return>; errorcode {0} at line {1}, position {2}; token '{3}'";
        throw new Exception(String.Format(Icn_ParserErrorTemplate, e.Character, e.Line, e.CharPositionInLine, e.Token.Text), e);
	    }

    	finally 
    	{
        }
		return retval;
	}
	// $ANTLR end "full_value_of"



	// $ANTLR start "statement"
	// Grammar, line 112:1: statement : ( full_value_of | full_foreach );
	[GrammarRule("statement")]
	private void statement()
	{
		icn_documentParser.full_value_of_return full_value_of1 = default(icn_documentParser.full_value_of_return);

		try 
    	{
    		// Grammar, line 112:11: ( full_value_of | full_foreach )
    		int alt5=2;
    		int LA5_0 = input.LA(1);
    		if ( (LA5_0==VALUEOF_START) )
    		{
    			alt5=1;
    		}
    		else if ( (LA5_0==FOREACH_START) )
    		{
    			alt5=2;
    		}
    		else 
    		{
    			NoViableAltException nvae_d5s0 =
    				new NoViableAltException("", 5, 0, input);

    			throw nvae_d5s0;
    		}
    		switch (alt5) 
    		{
    		case 1 :
    			// Grammar, line 112:13: full_value_of
    			{
    				PushFollow(Follow._full_value_of_in_statement613);
    				full_value_of1 = full_value_of();
    				PopFollow();

    				if ( !_helper.SkipProcessing )
    				    _helper.ReplacePlainTextInDestination(((full_value_of1 != null) ? (((IToken)full_value_of1.Start)) : default(IToken)).StartIndex, ((full_value_of1 != null) ? (((IToken)full_value_of1.Stop)) : default(IToken)).StopIndex, (full_value_of1 != null ? full_value_of1.result : default(string)));
    			}
    			break;
    		case 2 :
    			// Grammar, line 119:7: full_foreach
    			{
    				PushFollow(Follow._full_foreach_in_statement630);
    				full_foreach();
    				PopFollow();
    			}
    			break;

    		}
    	}

    catch (RecognitionException e) {
        string Icn_ParserErrorTemplate = "Icn Parser error; return value Icn_startReturn <return>; errorcode {0} at line {1}, position {2}; token '{3}'";
        throw new Exception(String.Format(Icn_ParserErrorTemplate, e.Character, e.Line, e.CharPositionInLine, e.Token.Text), e);
	    }

    	finally 
    	{
        }
		return ;
	}
	// $ANTLR end "statement"



	// $ANTLR start "document_or_empty"
	// Grammar, line 121:1: fragment document_or_empty : ( document )? ;
	[GrammarRule("document_or_empty")]
	private void document_or_empty()
	{
		try 
    	{
    		{
    			int alt6=2;
    			int LA6_0 = input.LA(1);
    			if ( ((LA6_0>=FOREACH_START && LA6_0<=FREE_CHARACTER)||LA6_0==VALUEOF_START) )
    			{
    				alt6=1;
    			}
    			switch (alt6) 
    			{
    			case 1 :
    				// Grammar, line 121:28: document
    				{
    					PushFollow(Follow._document_in_document_or_empty637);
    					document();
    					PopFollow();
    				}
    				break;

    			}

    		}
    	}

    catch (RecognitionException e) {
        string Icn_ParserErrorTemplate = "Icn Parser error; return value Icn_startReturn <return>; errorcode {0} at line {1}, position {2}; token '{3}'";
        throw new Exception(String.Format(Icn_ParserErrorTemplate, e.Character, e.Line, e.CharPositionInLine, e.Token.Text), e);
	    }

    	finally 
    	{
        }
		return ;
	}
	// $ANTLR end "document_or_empty"


	private sealed class foreach_start_return : ParserRuleReturnScope<IToken>
	{
		public string key;
		public string method;
		public string query;
		public Draritix.Data.ParameterList parameterList;

		public foreach_start_return(icn_documentParser grammar)
		{
		}
	};

	// $ANTLR start "full_foreach"
	// Grammar, line 124:1: fragment full_foreach : fs= foreach_start document_or_empty f= foreach_end ;
	[GrammarRule("full_foreach")]
	private void full_foreach()
	{
		System.Nullable<long> listSize = default(System.Nullable<long>);

		icn_documentParser.foreach_start_return fs = default(icn_documentParser.foreach_start_return);
		ParserRuleReturnScope<IToken> f = default(ParserRuleReturnScope<IToken>);

		try 
    	{
    		{
    			PushFollow(Follow._foreach_start_in_full_foreach659);
    			fs = foreach_start();
    			PopFollow();

    			if (!_helper.SkipProcessing)
    			    _helper.ReplacePlainTextInDestination(((fs != null) ? (((IToken)fs.Start)) : default(IToken)).StartIndex, ((fs != null) ? (((IToken)fs.Stop)) : default(IToken)).StopIndex, "");

    			int	mark   = -1;
    			string	scopeTitle = (fs != null ? fs.key : default(string));
    			Draritix.Data.ResultSet list = null;
    			bool wasSkipping = _helper.SkipProcessing;

    			if (!_helper.SkipProcessing)
    			{
    			    // Use a query for obtaining the list.
    			    mark   = input.Mark();

    			    scopeTitle = (fs != null ? fs.key : default(string));

    			    string method;
    			    Draritix.Data.ParameterList parameterList;

    			    if (!string.IsNullOrEmpty((fs != null ? fs.query : default(string))))
    			    {
    			        string userScopeTitle;

    			        _helper.GetQueryFromBlock((fs != null ? fs.query : default(string)), out method, out parameterList, out userScopeTitle, out listSize);

    			        if (string.IsNullOrEmpty(scopeTitle)) 
    			        {
    			            scopeTitle = userScopeTitle;
    			        }
    			    } 
    			    else 
    			    {
    			        parameterList = (fs != null ? fs.parameterList : default(Draritix.Data.ParameterList));
    			        method = (fs != null ? fs.method : default(string));
    			    }

    			    list = Draritix.Producer.Data.DataContext.Current.ActionProcedures.PassthroughSqlActionTable(method, parameterList);

    			    _helper.AppendToDebug("\n\n--Start foreach. See the following lines for the list generated for the foreach.--");
    			}

    			// Don't append the list itself.			
    			_helper.SkipProcessing = true;

    			PushFollow(Follow._document_or_empty_in_full_foreach677);
    			document_or_empty();
    			PopFollow();
    			PushFollow(Follow._foreach_end_in_full_foreach689);
    			f = foreach_end();
    			PopFollow();

    			_helper.SkipProcessing = wasSkipping;

    			if (!_helper.SkipProcessing)
    			{
    			    _helper.ReplacePlainTextInDestination(((f != null) ? (((IToken)f.Start)) : default(IToken)).StartIndex, ((f != null) ? (((IToken)f.Stop)) : default(IToken)).StopIndex, "");

    			    int postFirstCharPosition = input.Index;

    			    _helper.ForeachStart(((fs != null) ? (((IToken)fs.Stop)) : default(IToken)).StopIndex, ((f != null) ? (((IToken)f.Start)) : default(IToken)).StartIndex, list.Result.Count);

    			    for (int rowIndex = 0; rowIndex < list.Result.Count; rowIndex++)
    			    {
    			        _helper.AppendToDebug("--Start foreach row: " + (rowIndex + 1) + "--");

    			        _helper.IncreaseScopeDepth(scopeTitle);

    			        input.Rewind(mark);

    			        _helper.ForeachRowStart(((fs != null) ? (((IToken)fs.Stop)) : default(IToken)).StopIndex, ((f != null) ? (((IToken)f.Start)) : default(IToken)).StartIndex);

    			        _helper.SetValuesOfVariables(listSize, list, rowIndex);

    			        document_or_empty();

    			        input.Rewind(postFirstCharPosition);

    			        _helper.DecreaseScopeDepth();

    			        _helper.ForeachRowEnd(((fs != null) ? (((IToken)fs.Stop)) : default(IToken)).StopIndex, ((f != null) ? (((IToken)f.Start)) : default(IToken)).StartIndex);

    			        _helper.AppendToDebug("--End foreach row: " + (rowIndex + 1) + "--");
    			    }

    			    _helper.AppendToDebug("--End foreach, total " + list.Result.Count + " row(s)--");

    			    _helper.ForeachEnd(((fs != null) ? (((IToken)fs.Stop)) : default(IToken)).StopIndex, ((f != null) ? (((IToken)f.Start)) : default(IToken)).StartIndex,  list.Result.Count);
    			}
    		}
    	}

    catch (RecognitionException e) {
        string Icn_ParserErrorTemplate = "Icn Parser error; return value Icn_startReturn <return>; errorcode {0} at line {1}, position {2}; token '{3}'";
        throw new Exception(String.Format(Icn_ParserErrorTemplate, e.Character, e.Line, e.CharPositionInLine, e.Token.Text), e);
	    }

    	finally 
    	{
        }
		return ;
	}
	// $ANTLR end "full_foreach"



	// $ANTLR start "foreach_start"
	// Grammar, line 197:1: fragment foreach_start returns [string key, string method, string query, ParameterList parameterList] : FOREACH_START ( WHITESPACE pa+= parameter_assignment )* tag_close_soft ;
	[GrammarRule("foreach_start")]
	private icn_documentParser.foreach_start_return foreach_start()
	{
		icn_documentParser.foreach_start_return retval = new icn_documentParser.foreach_start_return(this);
		retval.Start = input.LT(1);

		icn_documentParser.parameter_assignment_return pa = default(icn_documentParser.parameter_assignment_return);

		try 
    	{
    		{
    			Dictionary<string, string> keyValues = new Dictionary<string, string>();
    			Match(input,FOREACH_START,Follow._FOREACH_START_in_foreach_start1316);
    			int alt7;
    			do 
    			{
    				alt7=2;
    				int LA7_0 = input.LA(1);
    				if ( (LA7_0==WHITESPACE) )
    				{
    					int LA7_1 = input.LA(2);
    					if ( (LA7_1==ID) )
    					{
    						alt7=1;
    					}
    				}


    				switch (alt7) 
    				{
    				case 1 :
    					{
    						Match(input,WHITESPACE,Follow._WHITESPACE_in_foreach_start1320);
    						PushFollow(Follow._parameter_assignment_in_foreach_start1324);
    						pa = parameter_assignment();
    						PopFollow();
    						keyValues.Add((pa != null ? pa.key : default(string)), (pa != null ? pa.value : default(string)));
    					}
    					break;
    				}
    			} while (alt7 == 1);

    			PushFollow(Follow._tag_close_soft_in_foreach_start1330);
    			tag_close_soft();
    			PopFollow();

    			keyValues.TryGetValue(Icn_Properties.m_strKeyParameterName, out retval.key);

    			keyValues.TryGetValue(Icn_Properties.m_strQueryParameterName, out retval.query);

    			if (keyValues.TryGetValue(Icn_Properties.m_strMethodParameterName, out retval.method))
    			{
    				if (!_helper.SkipProcessing)
    				{
    					retval.parameterList = new Draritix.Data.ParameterList();
    					retval.method = _helper.ExtractParametersFromQuery(retval.method, retval.parameterList);
    				}
    			} 

    			retval.Stop = input.LT(-1);
    		}
    	}

    catch (RecognitionException e) {
        string Icn_ParserErrorTemplate = "Icn Parser error; return value Icn_startReturn <return>; errorcode {0} at line {1}, position {2}; token '{3}'";
        throw new Exception(String.Format(Icn_ParserErrorTemplate, e.Character, e.Line, e.CharPositionInLine, e.Token.Text), e);
	    }

    	finally 
    	{
        }
		return retval;
	}
	// $ANTLR end "foreach_start"



	// $ANTLR start "valueof_start"
	// Grammar, line 220:1: fragment valueof_start : VALUEOF_START ;
	[GrammarRule("valueof_start")]
	private void valueof_start()
	{
		try 
    	{
    		{
    			Match(input,VALUEOF_START,Follow._VALUEOF_START_in_valueof_start1454);
    		}
    	}

    catch (RecognitionException e) {
        string Icn_ParserErrorTemplate = "Icn Parser error; return value Icn_startReturn <return>; errorcode {0} at line {1}, position {2}; token '{3}'";
        throw new Exception(String.Format(Icn_ParserErrorTemplate, e.Character, e.Line, e.CharPositionInLine, e.Token.Text), e);
	    }

    	finally 
    	{
        }
		return ;
	}
	// $ANTLR end "valueof_start"



	// $ANTLR start "foreach_end"
	// Grammar, line 221:1: fragment foreach_end : FOREACH_END ;
	[GrammarRule("foreach_end")]
	private ParserRuleReturnScope<IToken> foreach_end()
	{
		ParserRuleReturnScope<IToken> retval = new ParserRuleReturnScope<IToken>();
		retval.Start = input.LT(1);

		try 
    	{
    		{
    			Match(input,FOREACH_END,Follow._FOREACH_END_in_foreach_end1464);
    			retval.Stop = input.LT(-1);
    		}

    	}

    catch (RecognitionException e) {
        string Icn_ParserErrorTemplate = "Icn Parser error; return value Icn_startReturn <return>; errorcode {0} at line {1}, position {2}; token '{3}'";
        throw new Exception(String.Format(Icn_ParserErrorTemplate, e.Character, e.Line, e.CharPositionInLine, e.Token.Text), e);
	    }

    	finally 
    	{
        }
		return retval;
	}
	// $ANTLR end "foreach_end"


	private sealed class parameter_assignment_return : ParserRuleReturnScope<IToken>
	{
		public string key;
		public string value;

		public parameter_assignment_return(icn_documentParser grammar)
		{
		}
	};

	// $ANTLR start "parameter_assignment"
	// Grammar, line 222:1: fragment parameter_assignment returns [string key, string value] : (k= parameter_name EQUALS v= parameter_value ) ;
	[GrammarRule("parameter_assignment")]
	private icn_documentParser.parameter_assignment_return parameter_assignment()
	{
		icn_documentParser.parameter_assignment_return retval = new icn_documentParser.parameter_assignment_return(this);
		retval.Start = input.LT(1);

		string k = default(string);
		string v = default(string);

		try 
    	{
    		{
    			{
    				PushFollow(Follow._parameter_name_in_parameter_assignment1473);
    				k = parameter_name();
    				PopFollow();
    				Match(input,EQUALS,Follow._EQUALS_in_parameter_assignment1475);
    				PushFollow(Follow._parameter_value_in_parameter_assignment1479);
    				v = parameter_value();
    				PopFollow();
    			}

    			retval.key = k; retval.value = v; 
    			retval.Stop = input.LT(-1);

    		}

    	}

    catch (RecognitionException e) {
        string Icn_ParserErrorTemplate = "Icn Parser error; return value Icn_startReturn <return>; errorcode {0} at line {1}, position {2}; token '{3}'";
        throw new Exception(String.Format(Icn_ParserErrorTemplate, e.Character, e.Line, e.CharPositionInLine, e.Token.Text), e);
	    }

    	finally 
    	{
        }
		return retval;
	}
	// $ANTLR end "parameter_assignment"



	// $ANTLR start "parameter_name"
	// Grammar, line 223:1: parameter_name returns [string result] : ID ;
	[GrammarRule("parameter_name")]
	private string parameter_name()
	{
		string result = default(string);
		IToken ID2 = default(IToken);

		try 
    	{
    		{
    			ID2 = (IToken)Match(input,ID,Follow._ID_in_parameter_name1493);
    			result = (ID2 != null ? ID2.Text : default(string));
    		}

    	}

    catch (RecognitionException e) {
        string Icn_ParserErrorTemplate = "Icn Parser error; return value Icn_startReturn <return>; errorcode {0} at line {1}, position {2}; token '{3}'";
        throw new Exception(String.Format(Icn_ParserErrorTemplate, e.Character, e.Line, e.CharPositionInLine, e.Token.Text), e);
	    }

    	finally 
    	{
        }
		return result;
	}
	// $ANTLR end "parameter_name"



	// $ANTLR start "string_expression"
	// Grammar, line 224:1: string_expression returns [string result] : STRING ;
	[GrammarRule("string_expression")]
	private string string_expression()
	{
		string result = default(string);
		IToken STRING3 = default(IToken);

		try 
    	{
    		{
    			STRING3 = (IToken)Match(input,STRING,Follow._STRING_in_string_expression1508);
    			result = ((STRING3 != null) ? STRING3.Text : default(string)).Substring(1, ((STRING3 != null ? STRING3.Text : default(string)) ?? string.Empty).Length-2);
    		}

    	}

    catch (RecognitionException e) {
        string Icn_ParserErrorTemplate = "Icn Parser error; return value Icn_startReturn <return>; errorcode {0} at line {1}, position {2}; token '{3}'";
        throw new Exception(String.Format(Icn_ParserErrorTemplate, e.Character, e.Line, e.CharPositionInLine, e.Token.Text), e);
	    }

    	finally 
    	{
        }
		return result;
	}
	// $ANTLR end "string_expression"



	// $ANTLR start "parameter_value"
	// Grammar, line 225:1: parameter_value returns [string result] : string_expression ;
	[GrammarRule("parameter_value")]
	private string parameter_value()
	{
		string result = default(string);
		string string_expression4 = default(string);

		try 
    	{
    		{
    			PushFollow(Follow._string_expression_in_parameter_value1525);
    			string_expression4 = string_expression();
    			PopFollow();
    			result = string_expression4;
    		}

    	}

    catch (RecognitionException e) {
        string Icn_ParserErrorTemplate = "Icn Parser error; return value Icn_startReturn <return>; errorcode {0} at line {1}, position {2}; token '{3}'";
        throw new Exception(String.Format(Icn_ParserErrorTemplate, e.Character, e.Line, e.CharPositionInLine, e.Token.Text), e);
	    }

    	finally 
    	{
        }
		return result;
	}
	// $ANTLR end "parameter_value"



	// $ANTLR start "tag_close_full"
	// Grammar, line 227:1: fragment tag_close_full : ( TAG_CLOSE_SOFT )? TAG_CLOSE_FULL ;
	[GrammarRule("tag_close_full")]
	private void tag_close_full()
	{
		try 
    	{
    		{
    			int alt8=2;
    			int LA8_0 = input.LA(1);
    			if ( (LA8_0==TAG_CLOSE_SOFT) )
    			{
    				alt8=1;
    			}
    			switch (alt8) 
    			{
    			case 1 :
    				{
    					Match(input,TAG_CLOSE_SOFT,Follow._TAG_CLOSE_SOFT_in_tag_close_full1540);
    				}
    				break;

    			}

    			Match(input,TAG_CLOSE_FULL,Follow._TAG_CLOSE_FULL_in_tag_close_full1543);
    		}

    	}

    catch (RecognitionException e) {
        string Icn_ParserErrorTemplate = "Icn Parser error; return value Icn_startReturn <return>; errorcode {0} at line {1}, position {2}; token '{3}'";
        throw new Exception(String.Format(Icn_ParserErrorTemplate, e.Character, e.Line, e.CharPositionInLine, e.Token.Text), e);
	    }

    	finally 
    	{
        }
		return ;
	}
	// $ANTLR end "tag_close_full"



	// $ANTLR start "tag_close_soft"
	// Grammar, line 228:1: fragment tag_close_soft : ( TAG_CLOSE_FULL )? TAG_CLOSE_SOFT ;
	[GrammarRule("tag_close_soft")]
	private void tag_close_soft()
	{
		try 
    	{
    		{
    			int alt9=2;
    			int LA9_0 = input.LA(1);
    			if ( (LA9_0==TAG_CLOSE_FULL) )
    			{
    				alt9=1;
    			}
    			switch (alt9) 
    			{
    			case 1 :
    				{
    					Match(input,TAG_CLOSE_FULL,Follow._TAG_CLOSE_FULL_in_tag_close_soft1552);
    				}
    				break;

    			}

    			Match(input,TAG_CLOSE_SOFT,Follow._TAG_CLOSE_SOFT_in_tag_close_soft1555);
    		}

    	}

    catch (RecognitionException e) {
        string Icn_ParserErrorTemplate = "Icn Parser error; return value Icn_startReturn <return>; errorcode {0} at line {1}, position {2}; token '{3}'";
        throw new Exception(String.Format(Icn_ParserErrorTemplate, e.Character, e.Line, e.CharPositionInLine, e.Token.Text), e);
	    }

    	finally 
    	{
        }
		return ;
	}
	// $ANTLR end "tag_close_soft"


	private static class Follow
	{
		public static readonly BitSet _document_in_start465 = new BitSet(new ulong[]{0x0UL});
		public static readonly BitSet _EOF_in_start467 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _documentpart_in_document474 = new BitSet(new ulong[]{0x800C2UL});
		public static readonly BitSet _statement_in_documentpart483 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _free_text_in_documentpart486 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _FREE_CHARACTER_in_free_text496 = new BitSet(new ulong[]{0x82UL});
		public static readonly BitSet _valueof_start_in_full_value_of587 = new BitSet(new ulong[]{0x100000UL});
		public static readonly BitSet _WHITESPACE_in_full_value_of592 = new BitSet(new ulong[]{0x4000UL});
		public static readonly BitSet _parameter_assignment_in_full_value_of596 = new BitSet(new ulong[]{0x160000UL});
		public static readonly BitSet _tag_close_full_in_full_value_of602 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _full_value_of_in_statement613 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _full_foreach_in_statement630 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _document_in_document_or_empty637 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _foreach_start_in_full_foreach659 = new BitSet(new ulong[]{0x800E0UL});
		public static readonly BitSet _document_or_empty_in_full_foreach677 = new BitSet(new ulong[]{0x20UL});
		public static readonly BitSet _foreach_end_in_full_foreach689 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _FOREACH_START_in_foreach_start1316 = new BitSet(new ulong[]{0x160000UL});
		public static readonly BitSet _WHITESPACE_in_foreach_start1320 = new BitSet(new ulong[]{0x4000UL});
		public static readonly BitSet _parameter_assignment_in_foreach_start1324 = new BitSet(new ulong[]{0x160000UL});
		public static readonly BitSet _tag_close_soft_in_foreach_start1330 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _VALUEOF_START_in_valueof_start1454 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _FOREACH_END_in_foreach_end1464 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _parameter_name_in_parameter_assignment1473 = new BitSet(new ulong[]{0x10UL});
		public static readonly BitSet _EQUALS_in_parameter_assignment1475 = new BitSet(new ulong[]{0x10000UL});
		public static readonly BitSet _parameter_value_in_parameter_assignment1479 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _ID_in_parameter_name1493 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _STRING_in_string_expression1508 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _string_expression_in_parameter_value1525 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _TAG_CLOSE_SOFT_in_tag_close_full1540 = new BitSet(new ulong[]{0x20000UL});
		public static readonly BitSet _TAG_CLOSE_FULL_in_tag_close_full1543 = new BitSet(new ulong[]{0x2UL});
		public static readonly BitSet _TAG_CLOSE_FULL_in_tag_close_soft1552 = new BitSet(new ulong[]{0x40000UL});
		public static readonly BitSet _TAG_CLOSE_SOFT_in_tag_close_soft1555 = new BitSet(new ulong[]{0x2UL});
	}
}
}
