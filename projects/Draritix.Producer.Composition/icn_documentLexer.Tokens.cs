// The template lexer's token rule (mTokens), in no file of 054: ANTLR generates it from the grammar, which is not part of
// the source. Written from the rules that the lexer holds: of its token rules (the fragments F_* aside, in the order of
// their token numbers' grammar), the one that matches the longest text from the current position is taken, the first on a
// tie, as ANTLR's prediction chooses; each rule's gate (inForeach) and action apply as they stand, and a trial leaves the
// input and inForeach as they were.
using System;
using Antlr.Runtime;

namespace Draritix.Producer.Composition
{
  public partial class icn_documentLexer
  {
    public override void mTokens()
    {
      Action[] rules = { mQUOTE, mID, mWHITESPACE, mSTRING, mEQUALS, mVALUEOF_START, mFOREACH_START, mTAG_CLOSE_SOFT, mTAG_CLOSE_FULL, mFOREACH_END, mFREE_CHARACTER };
      bool inForeachBefore = inForeach;
      int best = -1;
      int bestEnd = input.Index;

      for (int i = 0; i < rules.Length; i++)
      {
        int marker = input.Mark();
        try
        {
          rules[i]();
          if (input.Index > bestEnd)
          {
            best = i;
            bestEnd = input.Index;
          }
        }
        catch (RecognitionException)
        {
        }
        finally
        {
          input.Rewind(marker);
          inForeach = inForeachBefore;
        }
      }

      if (best < 0)
      {
        throw new NoViableAltException(string.Empty, 0, 0, input);
      }

      rules[best]();
    }
  }
}
