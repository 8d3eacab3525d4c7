using System;
using System.Collections.Generic;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms;

public class PatchMatcher
{
    
    public PatchMatcher()
    {
    }
    /*
     * Locate the best instance of 'pattern' in 'text' near 'loc' using the
     * Bitap algorithm.  Returns -1 if no match found.
     * @param {string} text The text to search.
     * @param {string} pattern The pattern to search for.
     * @param {number} loc The location to search around.
     * @return {number} Best match index or -1.
     */
    public static int Match(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, string text, string pattern, int loc)
    {
        System.Diagnostics.Trace.Assert(text != null, "text cannot be null!");
        System.Diagnostics.Trace.Assert(pattern != null, "pattern cannot be null!");


        loc = Math.Max(0, Math.Min(loc, text.Length));

        if (text == pattern)
        {
            // Shortcut (potentially not guaranteed by the algorithm)
            return 0;
        }
        else if (text.Length == 0)
        {
            // Nothing to match.
            return -1;
        }
        else if (loc + pattern.Length <= text.Length && text.Substring(loc, pattern.Length) == pattern)
        {
            // Perfect match at the perfect spot!  (Includes case of null pattern)
            return loc;
        }
        else
        {
            // Do a fuzzy compare.
            return match_bitap(owner, executionOptions, text, pattern, loc);
        }
    }

    /*
     * Locate the best instance of 'pattern' in 'text' near 'loc' using the
     * Bitap algorithm.  Returns -1 if no match found.
     * @param {string} text The text to search.
     * @param {string} pattern The pattern to search for.
     * @param {number} loc The location to search around.
     * @return {number} Best match index or -1.
     */
    private static int match_bitap(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, string text, string pattern, int loc)
    {
        System.Diagnostics.Trace.Assert(text != null, "text cannot be null!");
        System.Diagnostics.Trace.Assert(pattern != null, "pattern cannot be null!");

        // Initialise the alphabet.
        Dictionary<char, int> charactermatch = match_alphabet(owner, executionOptions, pattern);

        double threshold = 0.5;

        // Is there a match exactly at this point?


        int bestLoc = text.IndexOf(pattern, loc, System.StringComparison.Ordinal);

        if (bestLoc != -1)
        {
            threshold = Math.Min(score(0, bestLoc, loc, pattern), threshold);

            // What about in the other direction? (speedup)
            bestLoc = text.LastIndexOf(pattern, Math.Min(loc + pattern.Length, text.Length), System.StringComparison.Ordinal);

            if (bestLoc != -1)
            {
                threshold = Math.Min(score(0, bestLoc, loc, pattern), threshold);
            }
        }



        // Initialise the bit arrays.
        int matchmask = 1 << (pattern.Length - 1);
        bestLoc = -1;

        int binMin, binMid;
        int binMax = pattern.Length + text.Length;
        int[] lastRd = new int[] { };

        for (int i = 0; i < pattern.Length; i++)
        {
            // Scan for the best match; each iteration allows for one more error.
            // Run a binary search to determine how far from 'loc' we can stray at
            // this error level.
            binMin = 0;
            binMid = binMax;

            while (binMin < binMid)
            {
                if (score(i, loc + binMid, loc, pattern) <= threshold)
                {
                    binMin = binMid;
                }
                else
                {
                    binMax = binMid;
                }
                binMid = (binMax - binMin) / 2 + binMin;
            }
            // Use the result from this iteration as the maximum for the next.
            binMax = binMid;
            int start = Math.Max(1, loc - binMid + 1);
            int finish = Math.Min(loc + binMid, text.Length) + pattern.Length;

            // Initialize the bit array.
            int[] rd = new int[finish + 2];
            rd[finish + 1] = (1 << i) - 1;

            for (int j = finish; j >= start; j--)
            {
                int charMatch;
                if (text.Length <= j - 1 || !charactermatch.ContainsKey(text[j - 1]))
                {
                    // Out of range.
                    charMatch = 0;
                }
                else
                {
                    charMatch = charactermatch[text[j - 1]];
                }
                if (i == 0)
                {
                    // First pass: exact match.
                    rd[j] = ((rd[j + 1] << 1) | 1) & charMatch;
                }
                else
                {
                    // Subsequent passes: fuzzy match.
                    rd[j] = ((rd[j + 1] << 1) | 1) & charMatch | (((lastRd[j + 1] | lastRd[j]) << 1) | 1) |
                             lastRd[j + 1];
                }
                if ((rd[j] & matchmask) != 0)
                {
                    var matchscore = score(i, j - 1, loc, pattern);
                    // This match will almost certainly be better than any existing
                    // match. But check anyway.
                    if (matchscore <= threshold)
                    {
                        // Indeed it is
                        threshold = matchscore;
                        bestLoc = j - 1;

                        if (bestLoc > loc)
                        {
                            // When passing loc, dont exceed our current distance from loc.
                            start = Math.Max(1, 2 * loc - bestLoc);
                        }
                        else
                        {
                            // Already passed loc, downhill from here on in.
                            break;
                        }
                    }
                }
            }
            if (score(i + 1, loc, loc, pattern) > threshold)
            {
                // No hope for a (better) match at greater error levels.
                break;
            }
            lastRd = rd;
        }
        return bestLoc;
    }

    /*
     * Compute and return the score for a match with e errors and x location.
     * @param {number} e Number of errors in match.
     * @param {number} d Location of match.
     * @return {number} Overall score for match (0.0 = good, 1.0 = bad).
     */
    private static double score(int BeingMatchedPatternErrors, int MaybeMatchingWithTextAtThisPatternLocation, int loc, string pattern)
    {
        System.Diagnostics.Trace.Assert(pattern != null, "pattern cannot be null!");

        float accuracy = (float) BeingMatchedPatternErrors / pattern.Length;
        int proximity = Math.Abs(loc - MaybeMatchingWithTextAtThisPatternLocation);

        if (Match_Distance == 0)
        {
            // Dodge divide by zero error.
            return proximity == 0 ? accuracy : 1;
        }

        return accuracy + proximity / (float) Match_Distance;
    }

    /*
     * Initialise the alphabet for the Bitap algorithm.
     * @param {string} pattern The text to encode.
     * @return {Object} Hash of character locations.
     */
    protected static Dictionary<char, int> match_alphabet(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, string pattern)
    {
        System.Diagnostics.Trace.Assert(pattern != null, "pattern cannot be null!");

        var s = new Dictionary<char, int>();

        var chars = pattern.ToCharArray();

        foreach (char c in chars)
        {
            s.AddOrKeep(owner, executionOptions, c, 0);
        }

        int i = 0;
        foreach (char c in chars)
        {
            int po2 = 1 << (pattern.Length - i - 1);

            var nieuw = s[c] | po2;

            s[c] = nieuw;

            i++;
        }

        return s;
    }

    private const float threshold = 0.5f;

    // How far to search for a match (0 = exact location, 1000+ = broad match).
    // A match this many characters away from the expected location will add
    // 1.0 to the score (0.0 is a perfect match).
    private static readonly int Match_Distance = 1000;

    public const float Patch_DeleteThreshold = 0.2f;


    public static int diffLevenshtein(IList<EditBlock> leb)
    {
        System.Diagnostics.Trace.Assert(leb != null, "List of edit blocks cannot be null!");

        var levenshtein = 0;

        foreach (var eb in leb)
        {
            levenshtein += Math.Max(eb.deleteCount, eb.insertCount);
        }

        return levenshtein;
    }
}
