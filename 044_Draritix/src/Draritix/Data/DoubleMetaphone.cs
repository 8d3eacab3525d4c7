/*
 * Builds a phonetic key for a word. The word is upper-cased and walked left to right, and
 * `DeterminePhonic` passes each character to a per-letter handler that appends sound codes to two
 * builders: a primary spelling and an alternative spelling. Handlers take the index by `ref` and
 * move it forward past letters they have coded together, and the loop then adds one more.
 * `DoubleMetaphoneText` returns the primary builder and `DoubleMetaphoneAlternativeText` the
 * secondary, each passed through `SubstringAtMost` with a limit of four. Both run the same walk
 * and fill both builders. Any exception raised while coding a character is rethrown as a
 * `ValidationException` that names the character and a few letters around it.
 */
using Draritix.Basics;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Draritix.Data;

/// <summary>
/// Holds no instance state. Every member is static, and the sets and regexes are created once and
/// only read afterwards.
/// </summary>
public class DoubleMetaphone
{
    /// <summary>
    /// Letters treated as vowels by the position tests in the C, G, H, J, S and W handlers. Y is
    /// included.
    /// </summary>
    private static readonly HashSet<char> Vowels = new HashSet<char> { 'A', 'E', 'I', 'O', 'U', 'Y' };

    /// <summary>
    /// Letters that `HandleG` checks three places before a GH that follows a U. A match codes the
    /// GH as F.
    /// </summary>
    private static readonly HashSet<char> NxChars = new HashSet<char> { 'C', 'G', 'L', 'R', 'T' };
    
    /// <summary>
    /// Letters that stop a J inside a word from being coded: `HandleJ` appends nothing when the J
    /// is followed by one of these.
    /// </summary>
    private static readonly HashSet<char> RearNumberAndLetter = new HashSet<char> { 'L', 'T', 'K', 'S', 'N', 'M', 'B', 'Z' };

    /// <summary>
    /// Applied only to the first two letters of the word. Each alternative is two letters long, so
    /// only an exact leading pair matches. For "KNIGHT" the walk starts at the N, and the K is
    /// never coded.
    /// </summary>
    private static readonly Regex StartTest = new Regex("GN|KN|PN|WR|PS", RegexOptions.Compiled);
    /// <summary>
    /// Applied mostly to one-character strings, where only W or K can match. In `HandleG` it is
    /// applied to the whole word, so a W, K or CZ anywhere in the word changes the result.
    /// </summary>
    private static readonly Regex WaseTest = new Regex("W|K|CZ|WITZ", RegexOptions.Compiled);
    private static readonly Regex ChTest = new Regex("VAN|VON|SCH", RegexOptions.Compiled);

    private static readonly Regex
        GeTest = new Regex("Y[\\s\\S]|E[BILPRSY]|I[BELN]", RegexOptions.Compiled); //ge,gi,gy are soft; ages,guage is hard
    private static readonly Regex
        HardGe = new Regex("[^[DMR]|ANGER]", RegexOptions.Compiled); //DANGER, RANGER, MANGER

    /// <summary>
    /// Checked by `HandleL` against the word's last two letters, so it matches words that end in AS
    /// or OS.
    /// </summary>
    private static readonly Regex ChyTest = new Regex("AS|OS", RegexOptions.Compiled);

    /// <summary>
    /// Checked by `HandleS` against the five letters that start at the H of an SH. The match is
    /// unanchored, so any of these triples anywhere in those five letters counts.
    /// </summary>
    private static readonly Regex MbTest = new Regex("EIM|OEK|OLM|OLZ", RegexOptions.Compiled);

    /// <summary>
    /// Checked by `HandleS` against the two letters right after SCH. For example, ER, EN, UY and OO
    /// match.
    /// </summary>
    private static readonly Regex IseyTest = new Regex("E[DMNR]|UY|OO", RegexOptions.Compiled);

    /// <summary>
    /// Returns the part of `[begin, begin + length)` that lies inside the word and never throws for
    /// out-of-range bounds. For "CAT": begin 2, length 5 clamps to "T", and begin -1, length 3
    /// gives "CA", because the end stays at begin + length. `word` must not be null.
    /// </summary>
    private static string SafeSubstring(string word, int begin, int length)
    {
    	var start = Math.Max(0, Math.Min(begin, word.Length));
    	var finish = Math.Max(start, Math.Min(word.Length, begin + length));

    	return word.Substring(start, finish - start);
    }

    /// <summary>
    ///     Calculates the primary double metaphone of a word.
    /// </summary>
    /// <returns>
    ///     Double metaphone of the word.
    /// </returns>
    /// <param name="word">Word to evaluate.</param>
    public static string DoubleMetaphoneText(GlobalState owner, ExecutionOptions executionOptions, string word, IProviderManager manager = null)
    {
        // Only this entry point rejects null or empty input. It throws before any coding is done.
        if (word == null || word.Length <= 0)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendme001", "The word cannot be empty or null.");
        }

        // `ToUpper()` follows the current culture. The handlers compare only upper-case letters,
        // so this conversion must happen before the walk.
        var word2 = word.ToUpper();
        var wordLength = word2.Length;

        // Both builders are filled even though only the primary one is returned, because every
        // handler writes to both.
        var primaryBuilder = new StringBuilder(wordLength);
        var secondaryBuilder = new StringBuilder(wordLength);

        // The returned key is cut to this many characters after the whole word has been coded.
        var maxLength = 4;

        // loop through each char in the word
        for (var i = 0; i < wordLength; i++)
        {
            // When the word starts with a silent pair such as KN or PS, `i` moves to 1 before
            // `currentChar` is read, so the first letter is dropped.
            if (i == 0 && StartTest.IsMatch(SafeSubstring(word2, 0, 2)))
            {
                i++;
            }

            int back;
            int remainingLength;
            var currentChar = word2[i];

            // Chooses a window of letters for the error message. Away from the ends it takes two
            // letters on each side (five in total), and at the last letter it takes that letter
            // and the two before it. Otherwise it takes three letters from the start. For a
            // one-letter word, back is -2 and `SafeSubstring` clamps the window to that single
            // letter.
            if (i > 1 && i + 2 < wordLength)
            {
                back = i - 2;
                remainingLength = 5;
            }
            else if (i == wordLength - 1)
            {
                back = i - 2;
                remainingLength = 3;
            }
            else
            {
                back = 0;
                remainingLength = 3;
            }

            // The window and `currentChar` are captured before the handler runs, because the
            // handler may advance `i`. The message then describes the letter where coding started.
            var remainingChars = SafeSubstring(word2, back, remainingLength);
            try
            {
                // `i` is passed by `ref` so the handler can consume the letters that follow. The
                // loop's own increment then moves past the last consumed letter.
                DeterminePhonic(owner, executionOptions, currentChar, ref i, wordLength, word2, primaryBuilder, secondaryBuilder);
            }
            catch (Exception ex)
            {
                // Any failure is wrapped here, including the `DraritixSystemException` that
                // `DeterminePhonic` throws for a lower-case letter. The translated text is
                // formatted with the character and its window, and the original exception is kept
                // as the inner exception.
                throw new ValidationException(
			        owner, executionOptions,
			        "itgendme003",
			        StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dme003_user_message_par2"), currentChar, remainingChars),
			        innerException: ex);
            }
        }

        // The full primary code is built first and only then shortened. "ACCIDENT" builds AKSTNT
        // before the cut.
        return primaryBuilder.ToString().SubstringAtMost(0, maxLength);
    }

    /// <summary>
    ///     Calculates the alternative double metaphone of a word.
    /// </summary>
    /// <returns>
    ///     Alternative double metaphone of the word.
    /// </returns>
    /// <param name="word">String be evaluated.</param>
    public static string DoubleMetaphoneAlternativeText(GlobalState owner, ExecutionOptions executionOptions, string word, IProviderManager manager = null)
    {
        // There is no empty check here: an empty word runs no iterations and yields an empty
        // string.
        var word2 = word.ToUpper();
        var wordLength = word2.Length;

        var primaryBuilder = new StringBuilder(wordLength);
        var secondaryBuilder = new StringBuilder(wordLength);

        var maxLength = 4;

        // loop through each char in the word
        for (var i = 0; i < wordLength; i++)
        {
            // Same walk as `DoubleMetaphoneText`. Only the error code, the message key and the
            // returned builder differ.
            if (i == 0 && StartTest.IsMatch(SafeSubstring(word2, 0, 2)))
            {
                i++;
            }

            int back;
            int remainingLength;
            var currentChar = word2[i];

            if (i > 1 && i + 2 < wordLength)
            {
                back = i - 2;
                remainingLength = 5;
            }
            else if (i == wordLength - 1)
            {
                back = i - 2;
                remainingLength = 3;
            }
            else
            {
                back = 0;
                remainingLength = 3;
            }

            var remainingChars = SafeSubstring(word2, back, remainingLength);
            try
            {
                DeterminePhonic(
			        owner, executionOptions, currentChar, ref i, wordLength,
			        word2, primaryBuilder, secondaryBuilder);
            }
            catch (Exception ex)
            {
                throw new ValidationException(
			        owner, executionOptions,
			        "itgendme004",
					StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dme004_user_message_par2"), currentChar, remainingChars),
                    innerException: ex);
            }
        }

        // Returns the alternative spelling, which differs from the primary wherever a handler
        // appended different codes to the two builders.
        return secondaryBuilder.ToString().SubstringAtMost(0, maxLength);
    }

    /// <summary>
    /// Dispatches one upper-case character to its handler. Letters with a fixed code (Ç, F, K, N,
    /// Ñ, Q, V) are appended directly. Every other letter goes through a handler that may look
    /// ahead or behind in `word` and advance `i`.
    /// </summary>
    private static void DeterminePhonic(GlobalState owner, ExecutionOptions executionOptions, char currentChar, ref int i, int wordLength, string word, StringBuilder primaryBuilder, StringBuilder secondaryBuilder)
    {
        switch (currentChar)
        {
            // Handle Vowels
            case 'A':
            case 'E':
            case 'I':
            case 'O':
            case 'U':
            case 'Y':
                // Vowels produce a code only at the first position, and every vowel there becomes
                // A.
                HandleVowels(ref i, primaryBuilder, secondaryBuilder);
                break;

            // Handle B
            case 'B':
                primaryBuilder.Append("P");
                secondaryBuilder.Append("P");

                // A doubled B is coded once. i moves one here and the loop adds one more, so both
                // Bs are consumed.
                if (i + 1 < wordLength && word[i + 1] == currentChar)
                {
                    i = i + 1;
                }
                break;

            // Handle Ç
            case 'Ç':
                // Ç always sounds as S, so it needs no context check.
                primaryBuilder.Append("S");
                secondaryBuilder.Append("S");
                break;

            // Handle C
            case 'C':
                HandleC(ref i, wordLength, word, primaryBuilder, secondaryBuilder);
                break;

            // Handle D
            case 'D':
                HandleD(ref i, wordLength, word, primaryBuilder, secondaryBuilder);
                break;

            // Handle F
            case 'F':
                // F, K and N code as themselves. Each occurrence is appended, because these cases
                // do not skip a following duplicate.
                primaryBuilder.Append(currentChar);
                secondaryBuilder.Append(currentChar);
                break;

            // Handle G
            case 'G':
                HandleG(ref i, wordLength, word, primaryBuilder, secondaryBuilder);
                break;

            // H
            case 'H':
                HandleH(ref i, word, primaryBuilder, secondaryBuilder);
                break;

            // J
            case 'J':
                HandleJ(ref i, wordLength, word, primaryBuilder, secondaryBuilder);
                break;

            // K
            case 'K':
                primaryBuilder.Append(currentChar);
                secondaryBuilder.Append(currentChar);
                break;

            // L
            case 'L':
                HandleL(ref i, wordLength, word, primaryBuilder, secondaryBuilder);
                break;

            // M
            case 'M':
                HandleM(ref i, wordLength, word, primaryBuilder, secondaryBuilder);
                break;

            // N
            case 'N':
                primaryBuilder.Append(currentChar);
                secondaryBuilder.Append(currentChar);
                break;

            // Ñ
            case 'Ñ':
                primaryBuilder.Append("N");
                secondaryBuilder.Append("N");
                break;

            // P
            case 'P':
                HandleP(ref i, wordLength, word, primaryBuilder, secondaryBuilder);
                break;

            // Q
            case 'Q':
                // Q is coded as K in both spellings.
                primaryBuilder.Append("K");
                secondaryBuilder.Append("K");
                break;

            // R
            case 'R':
                HandleR(ref i, wordLength, word, primaryBuilder, secondaryBuilder);
                break;

            // S
            case 'S':
                HandleS(ref i, wordLength, word, primaryBuilder, secondaryBuilder);
                break;

            // T
            case 'T':
                HandleT(ref i, wordLength, word, primaryBuilder, secondaryBuilder);
                break;

            // V
            case 'V':
                // V is coded as F in both spellings.
                primaryBuilder.Append("F");
                secondaryBuilder.Append("F");
                break;

            // W
            case 'W':
                HandleW(ref i, wordLength, word, primaryBuilder, secondaryBuilder);
                break;

            // X
            case 'X':
                HandleX(ref i, wordLength, word, primaryBuilder, secondaryBuilder);
                break;

            // Z
            case 'Z':
                HandleZ(ref i, wordLength, word, primaryBuilder, secondaryBuilder);
                break;

            // Characters outside the listed cases, such as digits, spaces and other accented
            // letters, produce no code and are skipped.
            default:
                // Lower-case ASCII here means the word was not upper-cased before coding. This
                // exception is caught by the public method and rethrown as a
                // `ValidationException`.
                if (currentChar >= 'a' && currentChar <= 'z')
                {
                    throw new DraritixSystemException(
				        owner, executionOptions,
				        "itgendme002",
				        $"Something went wrong. Expected only upper case characters, but found '{currentChar}'."
			        );
                }

                break;
        }
    }

    /// <summary>
    /// `i` is not changed. A vowel after the first position only affects the codes chosen for
    /// neighbouring consonants.
    /// </summary>
    private static void HandleVowels(ref int i, StringBuilder primaryBuilder, StringBuilder secondaryBuilder)
    {
        if (i == 0)
        {
            primaryBuilder.Append("A");
            secondaryBuilder.Append("A");
        }
    }

    /// <summary>
    /// Tests C against its context in a fixed order. The first matching rule appends the code,
    /// advances `i` past the letters it covered, and returns. A C that matches no rule codes K.
    /// </summary>
    private static void HandleC(ref int i, int wordLength, string word, StringBuilder primaryBuilder, StringBuilder secondaryBuilder)
    {
        if (i > 1 && !Vowels.Contains(word[i - 2]) && i > 0 && i + 1 < wordLength && word.Substring(i - 1, 3) == "ACH" &&
            i + 2 < wordLength && word[i + 2] != 'I')
        {
            if ((i + 2 < wordLength && word[i + 2] != 'E') ||
                (i > 1 && i + 3 < wordLength && (word.Substring(i - 2, 6) == "BACHER" || word.Substring(i - 2, 6) == "MACHER")))
            {
                primaryBuilder.Append("K");
                secondaryBuilder.Append("K");
                i = i + 1;
                return;
            }
        }

        // SafeSubstring gives a shorter string for words under six characters, so they do not
        // match here.
        if (i == 0 && SafeSubstring(word, i, 6) == "CEASAR")
        {
            primaryBuilder.Append("K");
            secondaryBuilder.Append("K");
            i = i + 1;
            return;
        }
    
        // "chianti"
        if (i + 4 < wordLength && word.Substring(i, 4) == "CHIA")
        {
            // The bound needs at least one letter after CHIA, so a word that is exactly "CHIA"
            // falls through to the CH rules.
            primaryBuilder.Append("K");
            secondaryBuilder.Append("K");
            i = i + 1;
            return;
        }
    
        // The CH rules below are tested in order, and each ends by consuming the H. For "CHURCH",
        // the first CH matches none of the named cases and, being at the start, codes X/X. The
        // second CH, after a vowel and not in an MC word, codes X/K. The result is XRX primary and
        // XRK secondary.
        if (i + 1 < wordLength && word[i + 1] == 'H')
        {
            // The extra step of two, plus the step of one after the chain, moves `i` three places,
            // so C, H, A and E are all consumed.
            if (i + 4 < wordLength && word.Substring(i, 4) == "CHAE")
            {
                primaryBuilder.Append("K");
                secondaryBuilder.Append("X");
                i = i + 2;
            }
            // Greek roots at the start, but not "chore"
            else if (i + 1 < wordLength && i == 0 &&
                     (SafeSubstring(word, i + 1, 5) == "HARAC" ||
                      SafeSubstring(word, i + 1, 5) == "HARIS" ||
                      SafeSubstring(word, i + 1, 3) == "HOR" ||
                      SafeSubstring(word, i + 1, 3) == "HYM" ||
                      SafeSubstring(word, i + 1, 3) == "HIA" ||
                      SafeSubstring(word, i + 1, 3) == "HEM") &&
                     !word.StartsWith("CHORE"))
            {
                primaryBuilder.Append("K");
                secondaryBuilder.Append("K");
                i = i + 2;
            }
            else if (word.StartsWith("VAN ") || word.StartsWith("VON "))
            {
                primaryBuilder.Append("K");
                secondaryBuilder.Append("K");
            }
            // Germanic
            else if (word.StartsWith("SCH"))
            {
                primaryBuilder.Append("K");
                secondaryBuilder.Append("K");
            }
            // Greek, such as "orchestra", "architect" and "orchid"
            else if (i > 1 && i - 2 + 6 < wordLength &&
                     (word.Substring(i - 2, 6) == "ORCHES" ||
                      word.Substring(i - 2, 6) == "ARCHIT" ||
                      word.Substring(i - 2, 6) == "ORCHID"))
            {
                primaryBuilder.Append("K");
                secondaryBuilder.Append("K");
            }
            else if (i + 2 < wordLength && (word[i + 2] == 'T' || word[i + 2] == 'S'))
            {
                primaryBuilder.Append("K");
                secondaryBuilder.Append("K");
            }
            else if (i + 2 < wordLength &&
                     (i == 0 ||
                      word[i - 1] == 'A' ||
                      word[i - 1] == 'O' ||
                      word[i - 1] == 'U' ||
                      word[i - 1] == 'E') &&
                     (word[i + 2] == 'L' ||
                      word[i + 2] == 'R' ||
                      word[i + 2] == 'N' ||
                      word[i + 2] == 'M' ||
                      word[i + 2] == 'B' ||
                      word[i + 2] == 'H' ||
                      word[i + 2] == 'F' ||
                      word[i + 2] == 'V' ||
                      word[i + 2] == 'W' ||
                      word[i + 2] == ' '))
            {
                primaryBuilder.Append("K");
                secondaryBuilder.Append("K");
            }
            else if (i > 0)
            {
                // "McHugh"
                if (word.StartsWith("MC"))
                {
                    primaryBuilder.Append("K");
                    secondaryBuilder.Append("K");
                }
                else
                {
                    primaryBuilder.Append("X");
                    secondaryBuilder.Append("K");
                }
            }
            else
            {
                primaryBuilder.Append("X");
                secondaryBuilder.Append("X");
            }
        
            // Shared by every CH branch, so the H is never coded on its own.
            i = i + 1;
            return;
        }
        
        // "Czerny"
        if (i + 2 < wordLength && word.Substring(i, 2) == "CZ" && i > 1 && i + 1 < wordLength &&
            word.Substring(i - 2, 4) != "WICZ")
        {
            // Needs at least two letters before the C, so a CZ at the start of the word is not
            // coded here.
            primaryBuilder.Append("S");
            secondaryBuilder.Append("X");
            i = i + 1;
            return;
        }
    
        // "focaccia"
        if (i + 3 < wordLength && word.Substring(i + 1, 3) == "CIA")
        {
            primaryBuilder.Append("X");
            secondaryBuilder.Append("X");
            i = i + 2;
            return;
        }
    
        // "bellocchio" but not "bacchus"
        if (i + 2 < wordLength)
        {
            // A double C, except in a word starting MCC. When the CC is followed by I, E or H (but
            // not HU) and at least one more letter, the CC becomes KS or X and three letters are
            // consumed. Otherwise the CC becomes K and both Cs are consumed.
            if (word.Substring(i, 2) == "CC" && !(i == 1 && word[0] == 'M'))
            {
                // "accident"
                if (i + 2 < wordLength)
                {
                    if (word[i + 2] == 'I' || word[i + 2] == 'E' || word[i + 2] == 'H')
                    {
                        if (i + 3 < wordLength && word.Substring(i + 2, 2) != "HU")
                        {
                            // "accede", "succeed", "success"
                            if ((i == 1 && word[i - 1] == 'A') ||
                                (i > 0 && i + 3 < wordLength && (word.Substring(i - 1, 5) == "UCCEE" || word.Substring(i - 1, 5) == "UCCES")))
                            {
                                // For "ACCIDENT", the C at 1 has A at 0, so it codes KS and `i`
                                // moves to 3. The walk resumes at the D.
                                primaryBuilder.Append("KS");
                                secondaryBuilder.Append("KS");
                            }
                            else
                            {
                                primaryBuilder.Append("X");
                                secondaryBuilder.Append("X");
                            }
                        
                            i = i + 2;
                            return;
                        }
                    }
                }
            
                primaryBuilder.Append("K");
                secondaryBuilder.Append("K");
                i = i + 1;
                return;
            }
        }
    
        // CK, CG and CQ give one K, and the second letter is consumed.
        if (i + 1 < wordLength && (word.Substring(i, 2) == "CK" || word.Substring(i, 2) == "CG" || word.Substring(i, 2) == "CQ"))
        {
            primaryBuilder.Append("K");
            secondaryBuilder.Append("K");
            i = i + 1;
            return;
        }
    
        // A soft C. The following vowel is consumed, which changes nothing because vowels after
        // the start code nothing.
        if (i + 1 < wordLength && (word.Substring(i, 2) == "CI" || word.Substring(i, 2) == "CE" || word.Substring(i, 2) == "CY"))
        {
            // Italian, such as "ciao"
            if (i + 3 < wordLength && (word.Substring(i, 3) == "CIO" || word.Substring(i, 3) == "CIE" || word.Substring(i, 3) == "CIA"))
            {
                primaryBuilder.Append("S");
                secondaryBuilder.Append("X");
            }
            else
            {
                primaryBuilder.Append("S");
                secondaryBuilder.Append("S");
            }

            i = i + 1;
            return;
        }
    
        // A C that matches none of the rules above codes K and consumes nothing extra.
        primaryBuilder.Append("K");
        secondaryBuilder.Append("K");
    }

    /// <summary>
    /// D codes as J before GE, GI or GY, and as TK before G otherwise. Before a T it codes a single
    /// T that also covers the T. Anywhere else it codes T.
    /// </summary>
    private static void HandleD(ref int i, int wordLength, string word, StringBuilder primaryBuilder, StringBuilder secondaryBuilder)
    {
        //"edge"
        if (i + 1 < wordLength && word[i + 1] == 'G')
        {
            //"edgy"
            if (i + 2 < wordLength && word[i + 2] == 'E' || (word[i + 2] == 'I' || word[i + 2] == 'Y'))
            {
                primaryBuilder.Append("J");
                secondaryBuilder.Append("J");
                i = i + 3;
            }
            else
            {
                primaryBuilder.Append("TK");
                secondaryBuilder.Append("TK");
                i = i + 2;
            }

            return;
        }

        // DT codes a single T, and `i` moves past the T.
        if (i + 1 < wordLength && word[i + 1] == 'T')
        {
            primaryBuilder.Append("T");
            secondaryBuilder.Append("T");
            i = i + 2;
            return;
        }

        primaryBuilder.Append("T");
        secondaryBuilder.Append("T");
    }

    private static void HandleG(ref int i, int wordLength, string word, StringBuilder primaryBuilder, StringBuilder secondaryBuilder)
    {
        // GH.
        if (i + 1 < wordLength && word[i + 1] == 'H')
        {
            // A GH after a consonant codes K and consumes the H.
            if (i > 0 && !Vowels.Contains(word[i - 1]))
            {
                primaryBuilder.Append("K");
                secondaryBuilder.Append("K");
                i = i + 1;
                return;
            }

            if (i == 0)
            {
                if (word[i + 2] == 'I')
                {
                    primaryBuilder.Append("J");
                    secondaryBuilder.Append("J");
                }
                else
                {
                    primaryBuilder.Append("K");
                    secondaryBuilder.Append("K");
                }

                i = i + 1;
                return;
            }

            //"Hugh"
            if (i > 1 && (word[i - 2] == 'B' || word[i - 2] == 'H' || word[i - 2] == 'D') ||
                (i > 2 && (word[i - 3] == 'B' || word[i - 3] == 'H' || word[i - 3] == 'D') ||
                 (i > 3 && (word[i - 4] == 'B' || word[i - 4] == 'H'))))
            {
                // The GH is silent when B, H or D stands two or three letters back, or B or H four
                // back. For "HUGH", the H two places before the G makes it silent, so the word
                // codes as just H.
                i = i + 1;
                return;
            }

            //"laugh"
            if (i > 2 && word[i - 1] == 'U' && NxChars.Contains(word[i - 3]))
            {
                // For "LAUGH", the G at 3 has U before it and L three places back, so the GH codes
                // F. The word becomes LF.
                primaryBuilder.Append("F");
                secondaryBuilder.Append("F");
            }
            else
            {
                // For "NIGHT", the G follows an I, so nothing is appended and the H is consumed.
                // The word codes as NT.
                if (i > 0 && word[i - 1] != 'I')
                {
                    primaryBuilder.Append("K");
                    secondaryBuilder.Append("K");
                }
            }

            i = i + 1;
            return;
        }

        // The N after the G is always consumed. For "AGNES", the G at 1 follows a vowel and the
        // word has no W, K or CZ, so the primary gets KN and the secondary N.
        if (i + 1 < wordLength && word[i + 1] == 'N')
        {
            // Applied to the whole word, so a W, K or CZ anywhere in it moves the word into the
            // other branch.
            if (i == 1 && Vowels.Contains(word[0]) && !WaseTest.IsMatch(word))
            {
                primaryBuilder.Append("KN");
                secondaryBuilder.Append("N");
            }
            else
            {
                // not e.g. Cagney
                if (SafeSubstring(word, i + 2, 2) != "EY" && word[i + 1] != 'Y' && !WaseTest.IsMatch(word[0].ToString()))
                {
                    primaryBuilder.Append("N");
                    secondaryBuilder.Append("KN");
                }
                else
                {
                    primaryBuilder.Append("KN");
                    secondaryBuilder.Append("KN");
                }
            }

            i = i + 1;
            return;
        }

        //"tagliaro"
        if (i + 2 < wordLength && word.Substring(i + 1, 2) == "LI" && !WaseTest.IsMatch(word[0].ToString()))
        {
            // For "TAGLIARO", the G before LI codes KL in the primary and L in the secondary, and
            // the L is consumed.
            primaryBuilder.Append("KL");
            secondaryBuilder.Append("L");
            i = i + 1;
            return;
        }

        // "-ges-" "-gep-" "-gel-" "-gie-" etc
        if (i == 0)
        {
            // A G at the start followed by Y or one of these vowel pairs codes K in the primary
            // and J in the secondary. "GERMAN" takes this branch through ER.
            if (i + 1 < wordLength && word[i + 1] == 'Y' ||
                (i + 2 < wordLength && (
                    word.Substring(i + 1, 2) == "ES" ||
                    word.Substring(i + 1, 2) == "EP" ||
                    word.Substring(i + 1, 2) == "EB" ||
                    word.Substring(i + 1, 2) == "EL" ||
                    word.Substring(i + 1, 2) == "EY" ||
                    word.Substring(i + 1, 2) == "IB" ||
                    word.Substring(i + 1, 2) == "IL" ||
                    word.Substring(i + 1, 2) == "IN" ||
                    word.Substring(i + 1, 2) == "IE" ||
                    word.Substring(i + 1, 2) == "EI" ||
                    word.Substring(i + 1, 2) == "ER")
                )
            )
            {
                primaryBuilder.Append("K");
                secondaryBuilder.Append("J");
                i = i + 1;
                return;
            }
        }

        // "-ges-"  "-gy-"
        if (SafeSubstring(word, i + 1, 2) == "ES" || (i + 1 < wordLength && word[i + 1] == 'Y'))
        {
            if (!word.StartsWith("DANGER") || !word.StartsWith("RANGER") || !word.StartsWith("MANGER"))
            {
                if (word[i - 1] != 'E' || word[i - 1] != 'I')
                {
                    if (word.Substring(i - 1, 3) != "RGY" || word.Substring(i - 1, 3) != "OGY")
                    {
                        primaryBuilder.Append("K");
                        secondaryBuilder.Append("J");
                        i = i + 1;
                        return;
                    }
                }
            }
        }

        // Italian "biaggi"
        if ((i + 1 < wordLength && (word[i + 1] == 'E' || word[i + 1] == 'I' || word[i + 1] == 'Y')) ||
            (i > 0 && i + 2 < wordLength && (word.Substring(i - 1, 4) == "AGGI" || word.Substring(i - 1, 4) == "OGGI")))
        {
            //"Germanic"
            if (word.StartsWith("VAN ") || word.StartsWith("VON ") || word.StartsWith("SCH") || SafeSubstring(word, i + 1, 2) == "ET")
            {
                primaryBuilder.Append("K");
                secondaryBuilder.Append("K");
            }
            else
            {
                // IER followed by a space codes J in both spellings. Other soft cases code J in
                // the primary and K in the secondary.
                if (SafeSubstring(word, i + 1, 4) == "IER ")
                {
                    primaryBuilder.Append("J");
                    secondaryBuilder.Append("J");
                }
                else
                {
                    primaryBuilder.Append("J");
                    secondaryBuilder.Append("K");
                }
            }

            // The letter after the G is consumed in both the Germanic and the soft case.
            i = i + 1;
        }
        else if (i + 1 < wordLength && word[i + 1] == 'G')
        {
            // Moves `i` onto the second G, and the loop's increment then passes it.
            i = i + 1;
        }
        else
        {
            // A G that matches none of the rules above codes K.
            primaryBuilder.Append("K");
            secondaryBuilder.Append("K");
        }
    }

    /// <summary>
    /// H is coded only before a vowel at the start, or between two vowels. Otherwise it is silent,
    /// and `i` is never moved.
    /// </summary>
    private static void HandleH(ref int i, string word, StringBuilder primaryBuilder, StringBuilder secondaryBuilder)
    {
        if (i == 0 && Vowels.Contains(word[i + 1]))
        {
            primaryBuilder.Append("H");
            secondaryBuilder.Append("H");
        }
        else
        {
            if (i > 0 && Vowels.Contains(word[i - 1]) && i + 1 < word.Length && Vowels.Contains(word[i + 1]))
            {
                primaryBuilder.Append("H");
                secondaryBuilder.Append("H");
            }
        }
    }

    /// <summary>
    /// Handles J from the most specific case to the least specific. JOSE and SAN prefixes come
    /// first, then a J at the start, a J between a vowel and A or O, a final J, and finally a J
    /// inside the word.
    /// </summary>
    private static void HandleJ(ref int i, int wordLength, string word, StringBuilder primaryBuilder, StringBuilder secondaryBuilder)
    {
        // "-jose"
        if ((i + 4 < wordLength && word.Substring(i, 4) == "JOSE") || word.StartsWith("SAN "))
        {
            // For "SAN JOSE", the J at 4 is reached through the SAN prefix and codes H in both
            // spellings. The word "JOSE" alone has no letter after JOSE, so it skips this rule and
            // codes J/A as a leading J.
            if ((word[0] == 'S' && word[1] == 'A' && word[2] == 'N' && word[3] == ' ') ||
                (i == 0 && i + 4 < wordLength && word[i + 4] == ' '))
            {
                primaryBuilder.Append("H");
                secondaryBuilder.Append("H");
            }
            else
            {
                primaryBuilder.Append("J");
                secondaryBuilder.Append("H");
            }
            return;
        }

        // A leading J gives J in the primary and A in the secondary.
        if (i == 0)
        {
            primaryBuilder.Append("J");
            secondaryBuilder.Append("A");
            return;
        }

        if (i > 0)
        {
            if (!WaseTest.IsMatch(word[i].ToString(CultureInfo.InvariantCulture)) && i + 1 < wordLength)
            {
                if (word[i + 1] == 'A' || word[i + 1] == 'O')
                {
                    if (Vowels.Contains(word[i - 1]))
                    {
                        primaryBuilder.Append("J");
                        secondaryBuilder.Append("H");
                        return;
                    }
                }
            }
        }

        // A final J that reached this point is added to the primary only.
        if (i == wordLength - 1)
        {
            primaryBuilder.Append("J");
            return;
        }

        // The J is coded unless S, K or L comes before it or a letter from `RearNumberAndLetter`
        // follows it.
        if (i > 0 && i + 1 < wordLength && word[i - 1] != 'S' && word[i - 1] != 'K' && word[i - 1] != 'L' &&
            !RearNumberAndLetter.Contains(word[i + 1]))
        {
            primaryBuilder.Append("J");
            secondaryBuilder.Append("J");
        }
    }

    /// <summary>
    /// A single L codes L. For a double L, the first L codes nothing unless a Spanish pattern
    /// applies, and the second L then codes itself on the next iteration. For "BELL", the L at 2 is
    /// skipped and the L at 3 codes, giving PL.
    /// </summary>
    private static void HandleL(ref int i, int wordLength, string word, StringBuilder primaryBuilder, StringBuilder secondaryBuilder)
    {
        if (CompareAndMake(word, i + 1, "L"))
        {
            // Spanish
            if (
                (i == wordLength - 3 && (
                     (word[i - 1] == 'A' && word[i + 1] == 'E') ||
                     (word[i - 1] == 'I' && (word[i + 2] == 'O' || word[i + 2] == 'A'))
                 )
                ) ||
                (i > 0 && i + 2 < wordLength && word[i - 1] == 'A' && word[i + 2] == 'E' && (wordLength - 1 == 79 || ChyTest.IsMatch(word.Substring(wordLength - 2))))
            )
            {
                primaryBuilder.Append("L");
                i = i + 2;
                return;
            }
        }
        else
        {
            primaryBuilder.Append("L");
            secondaryBuilder.Append("L");
        }
    }

    /// <summary>
    /// The first M of a double M codes nothing when at least three letters follow it, and the
    /// second M codes instead. An M in UMB at the end, or in UMBER, is silent.
    /// </summary>
    private static void HandleM(ref int i, int wordLength, string word, StringBuilder primaryBuilder, StringBuilder secondaryBuilder)
    {
        if (!(i + 3 < wordLength && word[i + 1] == 'M'))
        {
            // silent in "dumb" and "thumber"
            if (!(i > 0 && word[i - 1] == 'U' && i + 1 < wordLength && word[i + 1] == 'B' && (i + 1 == wordLength - 1 || (word[i + 2] == 'E' && word[i + 3] == 'R'))))
            {
                primaryBuilder.Append("M");
                secondaryBuilder.Append("M");
            }
        }
    }

    private static void HandleP(ref int i, int wordLength, string word, StringBuilder primaryBuilder, StringBuilder secondaryBuilder)
    {
        // "Phillip"
        if (CompareAndMake(word, i + 1, "H"))
        {
            // PH codes F. `i` moves two places, so the H and the letter after it are passed.
            primaryBuilder.Append("F");
            secondaryBuilder.Append("F");
            i = i + 2;
            return;
        }

        // also account for "Campbell" and "raspberry"
        if (!CompareAndMake(word, i + 1, "B") && !CompareAndMake(word, i + 1, "P"))
        {
            // A P before B or P codes nothing, and the following letter does the coding. For
            // "APPLE", the first P is skipped and the second codes P.
            primaryBuilder.Append('P');
            secondaryBuilder.Append('P');
        }
    }

    /// <summary>
    /// A final R in a word of at least six letters ending in IER, with no M four letters back, goes
    /// to the secondary only. "ROGIER" gives no R in the primary.
    /// </summary>
    private static void HandleR(ref int i, int wordLength, string word, StringBuilder primaryBuilder, StringBuilder secondaryBuilder)
    {
        if (i == wordLength - 1 && i > 4)
        {
            // French, such as "Rogier"
            if (!WaseTest.IsMatch(word[i].ToString(CultureInfo.InvariantCulture)) && word[i - 1] == 'E' && word[i - 2] == 'I' &&
                word[i - 4] != 'M' && (word[i - 3] != 'E' || word[i - 3] != 'A'))
            {
                secondaryBuilder.Append("R");
                return;
            }
        }

        // The first R of RR codes nothing, so a double R yields a single R.
        if (!CompareAndMake(word, i + 1, "R"))
        {
            primaryBuilder.Append('R');
            secondaryBuilder.Append('R');
        }
    }

    private static void HandleS(ref int i, int wordLength, string word, StringBuilder primaryBuilder, StringBuilder secondaryBuilder)
    {
        // silent in "isl" and "ysl"
        if (!(i + 1 < wordLength && word[i + 1] == 'L' && i > 0 && 
            (word[i - 1] == 'I' || word[i - 1] == 'Y')))
        {
            // "sugar"
            if (i == 0 && (word[i + 1] == 'U' && word[i + 2] == 'G' && word[i + 3] == 'A' && word[i + 4] == 'R'))
            {
                primaryBuilder.Append('X');
                secondaryBuilder.Append('S');
                return;
            }

            // "Sh" 
            if (CompareAndMake(word, i + 1, "H"))
            {
                // Germanic
                if (i + 5 < wordLength && MbTest.IsMatch(word.Substring(i + 1, 5)))
                {
                    // Five letters containing EIM, OEK, OLM or OLZ make SH code S. Any other SH
                    // codes X. Either way the H is consumed.
                    primaryBuilder.Append('S');
                    secondaryBuilder.Append('S');
                }
                else
                {
                    primaryBuilder.Append('X');
                    secondaryBuilder.Append('X');
                }

                i = i + 1;
                return;
            }

            //"sio" "sia"
            if (CompareAndMake(word, i + 1, "IA") || CompareAndMake(word, i + 1, "IO"))
            {
                if (WaseTest.IsMatch(word[i].ToString(CultureInfo.InvariantCulture)))
                {
                    primaryBuilder.Append('S');
                    secondaryBuilder.Append('S');
                }
                else
                {
                    primaryBuilder.Append('S');
                    secondaryBuilder.Append('X');
                }

                i = i + 3;
                return;
            }

            // German & Slavic
            if ((i + 1 < wordLength && word[i + 1] == 'Z') || (i == 0 && (word[i + 1] == 'L' || word[i + 1] == 'M' || word[i + 1] == 'N' || word[i + 1] == 'W')))
            {
                // The following letter is not consumed and is coded on its own. For "SMITH", the S
                // gives S/X, and the whole word codes as SM0 primary and XMT secondary.
                primaryBuilder.Append('S');
                secondaryBuilder.Append('X');
                return;
            }

            // SC is split into SCH, a soft SC before I, E or Y, and a hard SC that codes SK.
            if (i + 1 < wordLength && word[i + 1] == 'C')
            {
                // "sch"
                if (i + 2 < wordLength && word[i + 2] == 'H')
                {
                    // Tests the two letters that follow SCH.
                    if (i + 5 < wordLength && IseyTest.IsMatch(word.Substring(i + 3, 2)))
                    {
                        // "schoener"
                        if (i + 4 < wordLength && word[i + 3] == 'E' && (word[i + 4] == 'R' || word[i + 4] == 'N'))
                        {
                            // An SCH followed by ER or EN codes X in the primary and SK in the
                            // secondary. Other `IseyTest` matches code SK in both.
                            primaryBuilder.Append('X');
                            secondaryBuilder.Append("SK");
                        }
                        else
                        {
                            primaryBuilder.Append("SK");
                            secondaryBuilder.Append("SK");
                        }

                        i = i + 3;
                    }
                    else if (i + 3 < wordLength && i == 0 && !Vowels.Contains(word[i + 3]) && word[i + 3] != 'W')
                    {
                        // An SCH at the start followed by a consonant other than W codes X in the
                        // primary and S in the secondary.
                        primaryBuilder.Append("X");
                        secondaryBuilder.Append("S");
                    }
                    else
                    {
                        primaryBuilder.Append("X");
                        secondaryBuilder.Append("X");
                    }

                    i = i + 3;
                    return;
                }

                if (i + 2 < wordLength && (word[i + 2] == 'I' || word[i + 2] == 'E' || word[i + 2] == 'Y'))
                {
                    // Only the S is coded here. The C is left for `HandleC` to code on the next
                    // iteration.
                    primaryBuilder.Append("S");
                    secondaryBuilder.Append("S");
                    return;
                }

                primaryBuilder.Append("SK");
                secondaryBuilder.Append("SK");
                i = i + 3;
                return;
            }

            if (i == wordLength - 1 && i > 1)
            {
                // French, silent at the end
                if ((word[i - 2] == 'A' || word[i - 2] == 'A') && word[i - 1] == 'I')
                {
                    // A final S after AI, in a word of at least three letters, goes to the
                    // secondary only.
                    secondaryBuilder.Append("S");
                    return;
                }
            }

            // The first S of SS or SZ codes nothing, so the following letter carries the sound.
            if (!(i + 1 < wordLength && (word[i + 1] == 'S' || word[i + 1] == 'Z')))
            {
                primaryBuilder.Append("S");
                secondaryBuilder.Append("S");
            }
        }
    }

    /// <summary>
    /// Compares `target` character by character, with ordinal comparison, against `source` starting
    /// at `start`. It returns false when the target would run past the end, so callers can look
    /// ahead without checking bounds. `CompareAndMake("PHIL", 1, "H")` is true, and
    /// `CompareAndMake("SH", 2, "H")` is false.
    /// </summary>
    private static bool CompareAndMake(string source, int start, string target)
    {
        if (start + target.Length > source.Length)
            return false;

        for (var i = 0; i < target.Length; i++)
        {
            if (source[start + i] != target[i])
                return false;
        }

        return true;
    }

    /// <summary>
    /// Checks TION, TIA and TCH first, then TH and TTH, then TD. Any other T codes T.
    /// </summary>
    private static void HandleT(ref int i, int wordLength, string word, StringBuilder primaryBuilder, StringBuilder secondaryBuilder)
    {
        // "-tion", "-tia", "-tch"
        if (CompareAndMake(word, i + 1, "ION") || CompareAndMake(word, i + 1, "IA") || CompareAndMake(word, i + 1, "CH"))
        {
            primaryBuilder.Append("X");
            secondaryBuilder.Append("X");
            i = i + 2;
            return;
        }

        // "th", "tth"
        if (CompareAndMake(word, i + 1, "H") || CompareAndMake(word, i + 1, "TH"))
        {
            // A TH followed by OM or AM codes T in both spellings. For "THOMAS", the TH codes T,
            // and the word becomes TMS.
            if (ChTest.IsMatch(word[i].ToString(CultureInfo.InvariantCulture)) || 
                (i + 3 < wordLength && (word[i + 2] == 'O' || word[i + 2] == 'A') && word[i + 3] == 'M'))
            {
                // germanic 
                primaryBuilder.Append("T");
                secondaryBuilder.Append("T");
            }
            else
            {
                // The digit 0 stands for the TH sound in the primary. The secondary gets T.
                primaryBuilder.Append("0");
                secondaryBuilder.Append("T");
            }

            i = i + 2;
            return;
        }

        // The T of TD codes nothing, and the D then codes T.
        if (!CompareAndMake(word, i + 1, "D"))
        {
            primaryBuilder.Append("T");
            secondaryBuilder.Append("T");
        }
    }

    /// <summary>
    /// WR codes R. At the start, W before a vowel or H codes A in the primary. Inside the word,
    /// some endings add F to the secondary only, and WICZ or WITZ codes TS and FX. Any other W
    /// codes nothing.
    /// </summary>
    private static void HandleW(ref int i, int wordLength, string word, StringBuilder primaryBuilder, StringBuilder secondaryBuilder)
    {
        // "wr"
        if (CompareAndMake(word, i + 1, "R"))
        {
            // The R is consumed, so RR rules in `HandleR` never see it.
            primaryBuilder.Append("R");
            secondaryBuilder.Append("R");
            i = i + 1;

            return;
        }

        if (i == 0)
        {
            // "Walnut"
            if (i + 1 < wordLength && Vowels.Contains(word[i + 1]))
            {
                // For "WALNUT", the leading W codes A in the primary and F in the secondary.
                primaryBuilder.Append("A");
                secondaryBuilder.Append("F");
                return;
            }

            // "Whatnot"
            if (i + 1 < wordLength && word[i + 1] == 'H')
            {
                primaryBuilder.Append("A");
                secondaryBuilder.Append("A");
                return;
            }
        }
        else
        {
            // "-ewski", "-owsky", "-wsch" and at the end after a vowel
            if ((i > 0 && i + 3 < wordLength &&
                 (word[i - 1] == 'E' || word[i - 1] == 'O') && (i + 1 < wordLength && word[i + 1] == 'S') && (i + 2 < wordLength && word[i + 2] == 'K') &&
                 (i + 3 < wordLength && (word[i + 3] == 'I' || word[i + 3] == 'Y'))) ||
                (i + 3 < wordLength && i + 1 < wordLength && word[i + 1] == 'S' && word[i + 2] == 'C' && word[i + 3] == 'H') || (i == wordLength - 1 && Vowels.Contains(word[i - 1]))
            )
            {
                // Covers EWSKI, OWSKY, a WSCH, or a final W after a vowel. These give F in the
                // secondary only.
                secondaryBuilder.Append("F");
                return;
            }

            // "-wicz", "-witz"
            if (CompareAndMake(word, i + 1, "ICZ") || CompareAndMake(word, i + 1, "ITZ"))
            {
                primaryBuilder.Append("TS");
                secondaryBuilder.Append("FX");
                i = i + 2;
            }
        }
    }

    private static void HandleX(ref int i, int wordLength, string word, StringBuilder primaryBuilder, StringBuilder secondaryBuilder)
    {
        if (i == 0)
        {
            // A leading X codes S.
            primaryBuilder.Append("S");
            secondaryBuilder.Append("S");
        }
        else
        {
            // not for French endings such as "breaux"
            if (i != wordLength - 1 || i <= 2 || word[i - 1] != 'U' || (word[i - 2] != 'A' && word[i - 2] != 'O'))
            {
                // Codes KS unless the X is the last letter, stands past index 2, has U before it
                // and has A or O before that. "BREAUX" therefore codes no X.
                primaryBuilder.Append("KS");
                secondaryBuilder.Append("KS");
            }
        }
    }

    /// <summary>
    /// ZH codes J. Z codes S before ZA, ZI or ZO, and also in a word starting with W or K when the
    /// Z does not follow a T. In any other position the Z appends nothing.
    /// </summary>
    private static void HandleZ(ref int i, int wordLength, string word, StringBuilder primaryBuilder, StringBuilder secondaryBuilder)
    {
        // Chinese
        if (CompareAndMake(word, i + 1, "H"))
        {
            // The H and the letter after it are passed because `i` moves two places.
            primaryBuilder.Append("J");
            secondaryBuilder.Append("J");
            i = i + 2;
            return;
        }

        // Reads word[i + 2] only when it lies inside the word, so a word ending in "ZZ" does not
        // match this first test.
        if ((i + 2 < wordLength && word[i + 1] == 'Z' && (word[i + 2] == 'A' || word[i + 2] == 'I' || word[i + 2] == 'O')) ||
            (WaseTest.IsMatch(word[0].ToString(CultureInfo.InvariantCulture)) && i > 0 && word[i - 1] != 'T')
        )
        {
            primaryBuilder.Append("S");
            secondaryBuilder.Append("S");
        }
    }
}
