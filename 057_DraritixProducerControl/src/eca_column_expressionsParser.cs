namespace	Draritix.Producer.Control
{
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using Antlr.Runtime;
using Hashtable = System.Collections.Hashtable;
using Draritix.Control;
using Draritix.Producer.Windows.Integration;

using Antlr.Runtime.Tree;

[System.CLSCompliant(false)]
[GeneratedCodeAttribute("ANTLR", "3.4")]
public partial class eca_column_expressionsParser : Parser
{
    public const int EOF=-1;
    public const int T__20=20;
    public const int T__21=21;
    public const int T__22=22;
    public const int T__23=23;
    public const int T__24=24;
    public const int AMPERSAND=4;
    public const int CARET=5;
    public const int COMMA=6;
    public const int DIGIT=7;
    public const int DOLLAR=8;
    public const int EQUALSIGN=9;
    public const int LACCOLADE=10;
    public const int LETTER=11;
    public const int PERIOD=12;
    public const int QUOTE=13;
    public const int QUOTED_STRING=14;
    public const int RACCOLADE=15;
    public const int SEMICOLON=16;
    public const int SIGN=17;
    public const int SPACE=18;
    public const int UNDERSCORE=19;

    internal static readonly string[] TokenNameTable = new string[]
    {
		Lookups.ResourceStrings.ReadInternedString(9248),
		Lookups.ResourceStrings.ReadInternedString(9267),
		Lookups.ResourceStrings.ReadInternedString(9278),
		Lookups.ResourceStrings.ReadInternedString(9291),
		Lookups.ResourceStrings.ReadInternedString(9300),
		Lookups.ResourceStrings.ReadInternedString(9319),
		Lookups.ResourceStrings.ReadInternedString(9330),
		Lookups.ResourceStrings.ReadInternedString(9341),
		Lookups.ResourceStrings.ReadInternedString(9352),
		Lookups.ResourceStrings.ReadInternedString(9365),
		Lookups.ResourceStrings.ReadInternedString(9384),
		Lookups.ResourceStrings.ReadInternedString(9403),
		Lookups.ResourceStrings.ReadInternedString(9416),
		Lookups.ResourceStrings.ReadInternedString(9429),
		Lookups.ResourceStrings.ReadInternedString(9440),
		Lookups.ResourceStrings.ReadInternedString(9467),
		Lookups.ResourceStrings.ReadInternedString(9486),
		Lookups.ResourceStrings.ReadInternedString(9505),
		Lookups.ResourceStrings.ReadInternedString(9514),
		Lookups.ResourceStrings.ReadInternedString(9525),
		Lookups.ResourceStrings.ReadInternedString(9546),
		Lookups.ResourceStrings.ReadInternedString(9557),
		Lookups.ResourceStrings.ReadInternedString(9564),
		Lookups.ResourceStrings.ReadInternedString(9571),
		Lookups.ResourceStrings.ReadInternedString(9578)
    };

    private static readonly bool[] followFlags = new bool[] 
    {
		false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false
    };

        public eca_column_expressionsParser(ITokenStream input)
    		: this(input, new RecognizerSharedState()) {
        }
        public eca_column_expressionsParser(ITokenStream input, RecognizerSharedState state)
    		: base(input, state) {
        }

    private ITreeAdaptor treeAdaptor;

    public ITreeAdaptor TreeAdaptor
    {
        get { return this.treeAdaptor; }
        set {
    	this.treeAdaptor = value;
    	}
    }

    public override string[] TokenNames {
    	get { return eca_column_expressionsParser.TokenNameTable; }
    }

    public override string GrammarFileName {
    	get { return "C:/Projecten/Draritix/Producers/DotNet/Producer/Draritix.Producer.Control/eca_column_expression.g"; }
    }



    eca_column_expressionCache expressionCache;
    
    Dictionary<string, iea_blocks_v> blockLookup = null;
    List<iea_fields_v> fieldList = null;
    iea_blocks_v currentBlock = null;
    Dictionary<string, Cube> blockDimensionMap = null;
    iea_fields_v currentField = null;

    int currentColumn = 0;
    int currentRow = 0;
    
    Draritix.Data.ResultSet resultSet = null;
    Microsoft.Office.Interop.Excel.Workbook workbook = null;
    ModelCache modelCache = null;

    private StringBuilder output = new StringBuilder();

    private PredictionDfa expressionDfa;

    public string GetColumnExpression(Dictionary<string, iea_blocks_v> blocks, List<iea_fields_v> fields, iea_blocks_v block, 
    				Dictionary<string, Cube> blockDimensions,
    				Draritix.Data.ResultSet resultTable, ModelCache modelCache,
    				Microsoft.Office.Interop.Excel.Workbook workbook,
    				iea_fields_v field, int currentColumn, int currentRow)
    {
        blockLookup = blocks;
        fieldList = fields;
        currentBlock = block;
        resultSet = resultTable;
        this.workbook = workbook;
        this.modelCache = modelCache;
        currentField = field;
        blockDimensionMap = blockDimensions;
        this.currentColumn = currentColumn;
        this.currentRow = currentRow;
    
        AstParserRuleReturnScope<object, IToken> retval = ParseStart();
    
        return output.ToString();
    }
    
    private iea_blocks_v GetCurrentBlock()
    {
    	if (String.IsNullOrEmpty(expressionCache.Block))
    	{
    		return currentBlock;
    	}
    	else
    	{
    		iea_blocks_v result;
    	
    		if (blockLookup.TryGetValue(expressionCache.Block, out result))
    		{
    			return result;
    		}
    		else
    		{
    			throw new Exception(
    				String.Format(
    				    Draritix.Producer.Data.DataContext.Current.Translations.fenladex_cannot_determine_block_in_expression,
    				    expressionCache.Block)
    				    );
    		}
    	}
    }

    private Cube GetCurrentBlockCube()
    {
        string block_code = GetCurrentBlock().blk_code;
        
        return GetBlockCube(block_code);
    }
    
    private Cube GetBlockCube(String blk_code)
    {
    	Cube result;
    	
    	if (blockDimensionMap.TryGetValue(blk_code, out result))
    	{
    		return result;
    	}
    	else
    	{
    		throw new Exception(String.Format(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_cannot_determine_block_dimensions_in_expression,
    				blk_code));
    	}
    }

    [Conditional("ANTLR_TRACE")]
    protected virtual void OnCreated() {}

   	[Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule(string ruleName, int ruleIndex) {}

   	[Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule(string ruleName, int ruleIndex) {}

        [Conditional("ANTLR_TRACE")]
        protected virtual void EnterRule_unsigned_integer() {}
        [Conditional("ANTLR_TRACE")]
        protected virtual void LeaveRule_unsigned_integer() {}

        // $ANTLR start "unsigned_integer"
        // C:/Projecten/Draritix/Producers/DotNet/Producer/Draritix.Producer.Control/eca_column_expression.g:269:1: unsigned_integer : ( DIGIT )+ ;
        [GrammarRule("unsigned_integer")]
        private AstParserRuleReturnScope<object, IToken> ParseUnsignedInteger()
        {
            EnterRule_unsigned_integer();
            EnterRule("unsigned_integer", 4);
            TraceIn("unsigned_integer", 4);
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
    
            object root_0 = null;
    
            IToken DIGIT5=null;
            object DIGIT5_tree=null;

            try 
            {
            	DebugEnterRule(GrammarFileName, "unsigned_integer");
            	DebugLocation(272, 2);
            	try
            	{
            	// C:/Projecten/Draritix/Producers/DotNet/Producer/Draritix.Producer.Control/eca_column_expression.g:272:4: ( ( DIGIT )+ )
            	DebugEnterAlt(1);
            	// C:/Projecten/Draritix/Producers/DotNet/Producer/Draritix.Producer.Control/eca_column_expression.g:272:6: ( DIGIT )+
            	{
            	root_0 = (object)treeAdaptor.Nil();

            	DebugLocation(272, 6);
            	// C:/Projecten/Draritix/Producers/DotNet/Producer/Draritix.Producer.Control/eca_column_expression.g:272:6: ( DIGIT )+
            	int cnt4 = 0;
            	try { DebugEnterSubRule(4);
            	while (true)
            	{
            	    int alt4 = 2;

            	    try
            	    {
            	    	DebugEnterDecision(4, false);
            	        int LA4_0 = input.LA(1);

            	        if ( (LA4_0 == DIGIT) )
            	        {
            	            alt4 = 1;
            	        }


            	    }
            	    finally { DebugExitDecision(4); }
            	    if (alt4 == 1)
            		{
            			    DebugEnterAlt(1);
            			    // C:/Projecten/Draritix/Producers/DotNet/Producer/Draritix.Producer.Control/eca_column_expression.g:272:7: DIGIT
            			    {
            			    DebugLocation(272, 7);
            			    DIGIT5=(IToken)Match(input,DIGIT,FollowSets.Follow1); 
            			    DIGIT5_tree = (object)treeAdaptor.Create(DIGIT5);
            			    treeAdaptor.AddChild(root_0, DIGIT5_tree);


            			    }
            		}
            		else
            		{
            			    if (cnt4 >= 1)
            			        break;

            			    EarlyExitException eee4 = new EarlyExitException( 4, input );
            			    DebugRecognitionException(eee4);
            			    throw eee4;
            	    }
            	    cnt4++;
            	}

            	}
            	finally { DebugExitSubRule(4); }


            	}

            	retval.Stop = input.LT(-1);

            	retval.Tree = (object)treeAdaptor.RulePostProcessing(root_0);
            	treeAdaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
            	DebugLocation(273, 3);

            	}
            	catch (RecognitionException e) 
            	{
            		ReportError(e);
            		  Recover(input, e);
            		retval.Tree = (object)treeAdaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
            	}
            	finally
            	{
            	    TraceOut("unsigned_integer", 4);
            	    LeaveRule("unsigned_integer", 4);
            	    LeaveRule_unsigned_integer();
            	}
            	DebugLocation(273, 3);
            } finally { DebugExitRule(GrammarFileName, "unsigned_integer"); }
            return retval;

        }
        // $ANTLR end "unsigned_integer"

        [Conditional("ANTLR_TRACE")]
        protected virtual void EnterRule_signed_integer() {}
        [Conditional("ANTLR_TRACE")]
        protected virtual void LeaveRule_signed_integer() {}

        // $ANTLR start "signed_integer"
        // C:/Projecten/Draritix/Producers/DotNet/Producer/Draritix.Producer.Control/eca_column_expression.g:276:1: signed_integer : SIGN ( DIGIT )+ ;
        [GrammarRule("signed_integer")]
        private AstParserRuleReturnScope<object, IToken> ParseSignedInteger()
        {
            EnterRule_signed_integer();
            EnterRule("signed_integer", 5);
            TraceIn("signed_integer", 5);
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
    
            object root_0 = null;
    
            IToken SIGN6=null;
            IToken DIGIT7=null;
            object SIGN6_tree=null;
            object DIGIT7_tree=null;

            try 
            {
            	DebugEnterRule(GrammarFileName, "signed_integer");
            	DebugLocation(278, 2);
            	try
            	{
            	// C:/Projecten/Draritix/Producers/DotNet/Producer/Draritix.Producer.Control/eca_column_expression.g:278:4: ( SIGN ( DIGIT )+ )
            	DebugEnterAlt(1);
            	// C:/Projecten/Draritix/Producers/DotNet/Producer/Draritix.Producer.Control/eca_column_expression.g:278:6: SIGN ( DIGIT )+
            	{
            	root_0 = (object)treeAdaptor.Nil();

            	DebugLocation(278, 6);
            	SIGN6=(IToken)Match(input,SIGN,FollowSets.Follow2); 
            	SIGN6_tree = (object)treeAdaptor.Create(SIGN6);
            	treeAdaptor.AddChild(root_0, SIGN6_tree);

            	DebugLocation(278, 11);
            	// C:/Projecten/Draritix/Producers/DotNet/Producer/Draritix.Producer.Control/eca_column_expression.g:278:11: ( DIGIT )+
            	int cnt5 = 0;
            	try { DebugEnterSubRule(5);
            	while (true)
            	{
            	    int alt5 = 2;

            	    try
            	    {
            	    	DebugEnterDecision(5, false);
            	        int LA5_0 = input.LA(1);

            	        if ( (LA5_0 == DIGIT) )
            	        {
            	            alt5 = 1;
            	        }


            	    }
            	    finally { DebugExitDecision(5); }
            	    if (alt5 == 1)
            		{
            			    DebugEnterAlt(1);
            			    // C:/Projecten/Draritix/Producers/DotNet/Producer/Draritix.Producer.Control/eca_column_expression.g:278:12: DIGIT
            			    {
            			    DebugLocation(278, 12);
            			    DIGIT7=(IToken)Match(input,DIGIT,FollowSets.Follow3); 
            			    DIGIT7_tree = (object)treeAdaptor.Create(DIGIT7);
            			    treeAdaptor.AddChild(root_0, DIGIT7_tree);


            			    }
            		}
            		else
            		{
            			    if (cnt5 >= 1)
            			        break;

            			    EarlyExitException eee5 = new EarlyExitException( 5, input );
            			    DebugRecognitionException(eee5);
            			    throw eee5;
            	    }
            	    cnt5++;
            	}

            	}
            	finally { DebugExitSubRule(5); }


            	}

            	retval.Stop = input.LT(-1);

            	retval.Tree = (object)treeAdaptor.RulePostProcessing(root_0);
            	treeAdaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
            	DebugLocation(279, 3);

            	}
            	catch (RecognitionException e) 
            	{
            		ReportError(e);
            		  Recover(input, e);
            		retval.Tree = (object)treeAdaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
            	}
            	finally
            	{
            	    TraceOut("signed_integer", 5);
            	    LeaveRule("signed_integer", 5);
            	    LeaveRule_signed_integer();
            	}
            	DebugLocation(279, 3);
            } finally { DebugExitRule(GrammarFileName, "signed_integer"); }
            return retval;

        }
        // $ANTLR end "signed_integer"

        [Conditional("ANTLR_TRACE")]
        protected virtual void EnterRule_firstcell() {}
        [Conditional("ANTLR_TRACE")]
        protected virtual void LeaveRule_firstcell() {}

        // $ANTLR start "firstcell"
        // C:/Projecten/Draritix/Producers/DotNet/Producer/Draritix.Producer.Control/eca_column_expression.g:282:1: firstcell : DOLLAR ;
        [GrammarRule("firstcell")]
        private AstParserRuleReturnScope<object, IToken> ParseFirstCell()
        {
            EnterRule_firstcell();
            EnterRule("firstcell", 6);
            TraceIn("firstcell", 6);
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
    
            object root_0 = null;
    
            IToken DOLLAR8=null;
            object DOLLAR8_tree=null;

            try 
            {
            	DebugEnterRule(GrammarFileName, "firstcell");
            	DebugLocation(284, 2);
            	try
            	{
            	// C:/Projecten/Draritix/Producers/DotNet/Producer/Draritix.Producer.Control/eca_column_expression.g:284:4: ( DOLLAR )
            	DebugEnterAlt(1);
            	// C:/Projecten/Draritix/Producers/DotNet/Producer/Draritix.Producer.Control/eca_column_expression.g:284:6: DOLLAR
            	{
            	root_0 = (object)treeAdaptor.Nil();

            	DebugLocation(284, 6);
            	DOLLAR8=(IToken)Match(input,DOLLAR,FollowSets.Follow4); 
            	DOLLAR8_tree = (object)treeAdaptor.Create(DOLLAR8);
            	treeAdaptor.AddChild(root_0, DOLLAR8_tree);


            	}

            	retval.Stop = input.LT(-1);

            	retval.Tree = (object)treeAdaptor.RulePostProcessing(root_0);
            	treeAdaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
            	DebugLocation(285, 3);

            	}
            	catch (RecognitionException e) 
            	{
            		ReportError(e);
            		  Recover(input, e);
            		retval.Tree = (object)treeAdaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
            	}
            	finally
            	{
            	    TraceOut("firstcell", 6);
            	    LeaveRule("firstcell", 6);
            	    LeaveRule_firstcell();
            	}
            	DebugLocation(285, 3);
            } finally { DebugExitRule(GrammarFileName, "firstcell"); }
            return retval;

        }
        // $ANTLR end "firstcell"

        [Conditional("ANTLR_TRACE")]
        protected virtual void EnterRule_lastcell() {}
        [Conditional("ANTLR_TRACE")]
        protected virtual void LeaveRule_lastcell() {}

        // $ANTLR start "lastcell"
        [GrammarRule("lastcell")]
        private AstParserRuleReturnScope<object, IToken> ParseLastCell()
        {
            EnterRule_lastcell();
            EnterRule("lastcell", 7);
            TraceIn("lastcell", 7);
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
    
            object root_0 = null;
    
            IToken ASTERISK9=null;
            object ASTERISK9_tree=null;

            try 
            {
            	DebugEnterRule(GrammarFileName, "lastcell");
            	DebugLocation(290, 2);
            	try
            	{
            	DebugEnterAlt(1);
            	{
            	root_0 = (object)treeAdaptor.Nil();

            	DebugLocation(290, 6);
            	ASTERISK9=(IToken)Match(input,Lookups.ResourceBlob.ReadInt32(4524),FollowSets.Follow5); 
            	ASTERISK9_tree = (object)treeAdaptor.Create(ASTERISK9);
            	treeAdaptor.AddChild(root_0, ASTERISK9_tree);


            	}

            	retval.Stop = input.LT(-1);

            	retval.Tree = (object)treeAdaptor.RulePostProcessing(root_0);
            	treeAdaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
            	DebugLocation(291, 3);

            	}
            	catch (RecognitionException e) 
            	{
            		ReportError(e);
            		  Recover(input, e);
            		retval.Tree = (object)treeAdaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
            	}
            	finally
            	{
            	    TraceOut("lastcell", 7);
            	    LeaveRule("lastcell", 7);
            	    LeaveRule_lastcell();
            	}
            	DebugLocation(291, 3);
            } finally { DebugExitRule(GrammarFileName, "lastcell"); }
            return retval;

        }
        // $ANTLR end "lastcell"

        [Conditional("ANTLR_TRACE")]
        protected virtual void EnterRule_here() {}
        [Conditional("ANTLR_TRACE")]
        protected virtual void LeaveRule_here() {}
}
}
