using System;
using System.Collections.Generic;
using Antlr.Runtime;
namespace  Draritix.Data 
{
	using IDictionary		= System.Collections.IDictionary;
	using Hashtable			= System.Collections.Hashtable;
	using StringBuilder		= System.Text.StringBuilder;
	using Regex				= System.Text.RegularExpressions.Regex;
	using Array				= System.Array;
	using CLSCompliant = System.CLSCompliantAttribute;

[@CLSCompliant(false)]
[System.CodeDom.Compiler.GeneratedCode("ANTLR", "3.4")]
public class translationsLexer : Antlr.Runtime.Lexer 
{
	public const int TokenLiteralSeven=7;
	public const int TokenLiteralNine=9;
	public const int TokenLiteralEight=8;
	public const int EOF=-1;
	public const int ANY_CHAR=4;
	public const int LITERAL=5;
	public const int TRANSLATION_RESOURCE_START=6;
	public override string GrammarFileName { get { return Metadata.StringResources.ReadString(16066); } }


	public translationsLexer() {}
	public translationsLexer(ICharStream input )
		: this(input, new RecognizerSharedState()) {}
	public translationsLexer(ICharStream input, RecognizerSharedState state)
		: base(input,state) {		
	}
	
	// $ANTLR start "T__7"
	[GrammarRule("T__7")]
	private void mTokenLiteralSeven() {
			int _type = Metadata.ResourceReader.ReadInt32(1988);
		int _channel = Metadata.ResourceReader.ReadInt32(1992);
		{
		Match(Metadata.ResourceReader.ReadInt32(1996)); 

		}

		state.type = _type;
		state.channel = _channel;
	}
	// $ANTLR end "T__7"

	// $ANTLR start "T__8"
	[GrammarRule("T__8")]
	private void mTokenLiteralEight() {
			int _type = Metadata.ResourceReader.ReadInt32(2000);
		int _channel = Metadata.ResourceReader.ReadInt32(2004);
		{
		Match(Metadata.ResourceReader.ReadInt32(2008)); 

		}

		state.type = _type;
		state.channel = _channel;
	}
	// $ANTLR end "T__8"

	// $ANTLR start "T__9"
	[GrammarRule("T__9")]
	private void mTokenLiteralNine() {
			int _type = Metadata.ResourceReader.ReadInt32(2012);
		int _channel = Metadata.ResourceReader.ReadInt32(2016);
		{
		Match(Metadata.ResourceReader.ReadInt32(2020)); 

		}

		state.type = _type;
		state.channel = _channel;
	}
	// $ANTLR end "T__9"

	// $ANTLR start "TRANSLATION_RESOURCE_START"
	[GrammarRule("TRANSLATION_RESOURCE_START")]
	private void mTRANSLATION_RESOURCE_START() {
			int _type = Metadata.ResourceReader.ReadInt32(2024);
		int _channel = Metadata.ResourceReader.ReadInt32(2028);
		{
		Match(Metadata.StringResources.ReadString(16198)); 

		}

		state.type = _type;
		state.channel = _channel;
	}
	// $ANTLR end "TRANSLATION_RESOURCE_START"

	// $ANTLR start "LITERAL"
	[GrammarRule("LITERAL")]
	private void mLITERAL() {
			int _type = Metadata.ResourceReader.ReadInt32(2032);
		int _channel = Metadata.ResourceReader.ReadInt32(2036);
		{
		int cnt1=Metadata.ResourceReader.ReadInt32(2040);
		while (true)
		{
			int alt1=Metadata.ResourceReader.ReadInt32(2044);
			int LA1_0 = input.LA(Metadata.ResourceReader.ReadInt32(2048));
			if ( (LA1_0==Metadata.ResourceReader.ReadInt32(2052)||(LA1_0>=Metadata.ResourceReader.ReadInt32(2056) && LA1_0<=Metadata.ResourceReader.ReadInt32(2060))||(LA1_0>=Metadata.ResourceReader.ReadInt32(2064) && LA1_0<=Metadata.ResourceReader.ReadInt32(2068))||LA1_0==Metadata.ResourceReader.ReadInt32(2072)||(LA1_0>=Metadata.ResourceReader.ReadInt32(2076) && LA1_0<=Metadata.ResourceReader.ReadInt32(2080))) )
			{
				alt1 = Metadata.ResourceReader.ReadInt32(2084);
			}
		
			if (alt1 == Metadata.ResourceReader.ReadInt32(2088))
			{
				input.Consume();
			}
			else
			{
				if (cnt1 >= Metadata.ResourceReader.ReadInt32(2092) )
					break;

				EarlyExitException eee = new EarlyExitException(Metadata.ResourceReader.ReadInt32(2096), input);
				throw eee;
			}
			cnt1 += Metadata.ResourceReader.ReadInt32(2100);
		}

		}

		state.type = _type;
		state.channel = _channel;
	}
	// $ANTLR end "LITERAL"

	// $ANTLR start "ANY_CHAR"
	[GrammarRule("ANY_CHAR")]
	private void mANY_CHAR() {
			int _type = Metadata.ResourceReader.ReadInt32(2104);
		int _channel = Metadata.ResourceReader.ReadInt32(2108);
		{
		if ( (input.LA(Metadata.ResourceReader.ReadInt32(2112))>=Metadata.ResourceReader.ReadInt32(2116) && input.LA(Metadata.ResourceReader.ReadInt32(2120))<=Metadata.ResourceReader.ReadInt32(2124)) || (input.LA(Metadata.ResourceReader.ReadInt32(2128))>=Metadata.ResourceReader.ReadInt32(2132) && input.LA(Metadata.ResourceReader.ReadInt32(2136))<=Metadata.ResourceReader.ReadInt32(2140)) ) {
			input.Consume();
		}
		else {
			MismatchedSetException mse = new MismatchedSetException(null,input);
			Recover(mse);
			throw mse;
		}
		}

		state.type = _type;
		state.channel = _channel;
	}
	// $ANTLR end "ANY_CHAR"

	public override void mTokens() {
		int alt2=Metadata.ResourceReader.ReadInt32(2144);
		int LA2_0 = input.LA(Metadata.ResourceReader.ReadInt32(2148));
		if ( (LA2_0==Metadata.ResourceReader.ReadInt32(2152)) ) {
			alt2 = Metadata.ResourceReader.ReadInt32(2156);
		}
		else if ( (LA2_0==Metadata.ResourceReader.ReadInt32(2160)) ) {
			alt2 = Metadata.ResourceReader.ReadInt32(2164);
		}
		else if ( (LA2_0==Metadata.ResourceReader.ReadInt32(2168)) ) {
			alt2 = Metadata.ResourceReader.ReadInt32(2172);
		}
		else if ( (LA2_0==Metadata.ResourceReader.ReadInt32(2176)) ) {
			alt2 = Metadata.ResourceReader.ReadInt32(2180);
		}
		else if ( (LA2_0==Metadata.ResourceReader.ReadInt32(2184)||(LA2_0>=Metadata.ResourceReader.ReadInt32(2188) && LA2_0<=Metadata.ResourceReader.ReadInt32(2192))||(LA2_0>=Metadata.ResourceReader.ReadInt32(2196) && LA2_0<=Metadata.ResourceReader.ReadInt32(2200))||LA2_0==Metadata.ResourceReader.ReadInt32(2204)||(LA2_0>=Metadata.ResourceReader.ReadInt32(2208) && LA2_0<=Metadata.ResourceReader.ReadInt32(2212))) ) {
			alt2 = Metadata.ResourceReader.ReadInt32(2216);
		}
		else if ( ((LA2_0>=Metadata.ResourceReader.ReadInt32(2220) && LA2_0<=Metadata.ResourceReader.ReadInt32(2224))||(LA2_0>=Metadata.ResourceReader.ReadInt32(2228) && LA2_0<=Metadata.ResourceReader.ReadInt32(2232))||(LA2_0>=Metadata.ResourceReader.ReadInt32(2236) && LA2_0<=Metadata.ResourceReader.ReadInt32(2240))||(LA2_0>=Metadata.ResourceReader.ReadInt32(2244) && LA2_0<=Metadata.ResourceReader.ReadInt32(2248))||LA2_0==Metadata.ResourceReader.ReadInt32(2252)||(LA2_0>=Metadata.ResourceReader.ReadInt32(2256) && LA2_0<=Metadata.ResourceReader.ReadInt32(2260))||LA2_0==Metadata.ResourceReader.ReadInt32(2264)||LA2_0==Metadata.ResourceReader.ReadInt32(2268)||(LA2_0>=Metadata.ResourceReader.ReadInt32(2272) && LA2_0<=Metadata.ResourceReader.ReadInt32(2276))) ) {
			alt2 = Metadata.ResourceReader.ReadInt32(2280);
		}

		else {
			NoViableAltException nvae_d2s0 =
				new NoViableAltException("", Metadata.ResourceReader.ReadInt32(2284), Metadata.ResourceReader.ReadInt32(2288), input);

			throw nvae_d2s0;
		}
		switch (alt2 - Metadata.ResourceReader.ReadInt32(2292)) {
		case 0:
			{
			mTokenLiteralSeven(); 

			}
			break;
		case 1:
			{
			mTokenLiteralEight(); 

			}
			break;
		case 2:
			{
			mTokenLiteralNine(); 

			}
			break;
		case 3:
			{
			mTRANSLATION_RESOURCE_START(); 

			}
			break;
		case 4:
			{
			mLITERAL(); 

			}
			break;
		case 5:
			{
			mANY_CHAR(); 

			}
			break;

		}
	}
	protected override void InitDFAs()
	{
		base.InitDFAs();
	}


}

} // namespace  Draritix.Data 
