using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Draritix.Basics;

/// <summary>
/// The quality checks an LLM translator runs on the results it returns.
/// </summary>
/// <remarks>
/// <para>
/// A check reports <em>the translation cannot be correct</em>. It works on two strings
/// and on a context that is assembled once for the run: the glossary, the other
/// translations of the same source text, and the terms that should stay English.
/// Language specific rules are conditioned by the target language code, so a check
/// never holds a hard coded list of languages.
/// </para>
/// </remarks>
public static class TranslationQualityChecks
{
    /// <summary>
    /// The characters that end the detail of a finding.
    /// </summary>
    private const string SentenceEndingChars = ".!?…";

    /// <summary>
    /// The characters a sentence might end on, ASCII and full width, colon included.
    /// </summary>
    private const string SentenceEndingCharsIncludingColon = ".:?!…。？！";

    /// <summary>
    /// Targets longer than this are reported before the ratio test runs, so a 2 001 character
    /// target gets the length finding and never the ratio one.
    /// </summary>
    private const int _maximumProductTranslationLength = 2000;
    /// <summary>
    /// Below 12 source characters the ratio is not tested, since short labels legitimately vary:
    /// "OK" becoming "Okay" would be a ratio of 2.0.
    /// </summary>
    private const int _minimumSourceLengthForRatio = 12;

    /// <summary>All checks, in code order.</summary>
    public static IReadOnlyList<TranslationQualityCheck> All
    {
        get { return _all; }
    }

    /// <summary>The check with the given code.</summary>
    public static TranslationQualityCheck ByCode(string code)
    {
        // First throws InvalidOperationException when no check has the code. The match is ordinal,
        // so "q-1" does not find "Q-1".
        return All.First(f => String.Equals(f.Code, code, StringComparison.Ordinal));
    }

    /// <summary>
    /// Runs the enabled checks on one source/target pair.
    /// </summary>
    /// <param name="owner">Global state, for the normalisation of the context.</param>
    /// <param name="executionOptions">Execution options, for the culture.</param>
    /// <param name="resourceCode">The resource code for the findings.</param>
    /// <param name="source">The source text, possibly empty.</param>
    /// <param name="target">The target text, possibly empty.</param>
    /// <param name="context">The run wide context.</param>
    /// <param name="enabledCodes">The codes that run. <c>null</c> runs the on-by-default checks.</param>
    /// <param name="isLanguageIndependent">
    /// <c>true</c> if the resource is language independent, so that the target may
    /// equal the source.
    /// </param>
    public static IReadOnlyList<TranslationQualityFinding> Run(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string resourceCode,
        string source,
        string target,
        TranslationQualityContext context,
        ISet<string> enabledCodes = null,
        bool isLanguageIndependent = false)
    {

        List<TranslationQualityFinding> result = new List<TranslationQualityFinding>();

        // Findings come out in the order of All, so Q-1 is always reported before Q-2.
        foreach (TranslationQualityCheck check in All)
            if (enabledCodes == null ? check.IsOnByDefault : enabledCodes.Contains(check.Code))
            {
                string detail = RunCheck(
                    owner,
                    executionOptions,
                    check,
                    source,
                    target,
                    context,
                    isLanguageIndependent);

                // Only null means "no finding". An empty detail still adds a finding, and it stays
                // empty.
                if (detail != null)
                    result.Add(
                        new TranslationQualityFinding(
                            check,
                            resourceCode,
                            _CapitaliseAndEndWithFullStop(detail),
                            source));
            }

        return result;
    }

    /// <summary>
    /// The detail with a capital first letter and a sentence ending.
    /// </summary>
    private static string _CapitaliseAndEndWithFullStop(string detail)
    {
        // An empty detail is returned as is, because the indexing below needs at least one
        // character.
        if (detail.Length == 0)
            return detail;

        // Only a lower case first character is changed. The invariant upper casing keeps the
        // current culture out of it.
        string result = Char.IsLower(detail[0])
            ? Char.ToUpperInvariant(detail[0]) + detail.Substring(1)
            : detail;

        // This uses the list without the colon, so a detail ending in ":" still gets a full stop:
        // "the target has a space before \":\"" becomes "... \":\"\"." with the full stop added.
        return SentenceEndingChars.IndexOf(result[result.Length - 1]) < 0
            ? result + "."
            : result;
    }

    #region Dispatch

    private static string RunCheck(
        GlobalState owner,
        ExecutionOptions executionOptions,
        TranslationQualityCheck check,
        string source,
        string target,
        TranslationQualityContext context,
        bool isLanguageIndependent)
    {
        // Codes are matched ordinally. A code with no case here yields no finding, without an
        // error.
        switch (check.Code)
        {
            case "Q-1":  return CheckPlaceholders(source, target);
            case "Q-2":  return CheckTranslatumUnchanged(source, target, isLanguageIndependent);
            case "Q-3":  return CheckTargetEmpty(source, target);
            case "Q-4":  return CheckSentenceEnding(source, target);
            case "Q-5":  return CheckSpacing(source, target, context.TargetLanguageCode);
            case "Q-6":  return CheckCapitalisation(source, target, context.TargetLanguageCode);
            case "Q-7":  return CheckSourceRetentionRule(source, target);
            case "Q-8":  return CheckLanguageIndependentTerms(source, target, context);
            case "Q-9":  return CheckGlossaryTerms(source, target, context);
            case "Q-10": return CheckNumericFacts(source, target);
            case "Q-11": return CheckAccelerators(source, target);
            case "Q-12": return CheckMarkupTags(source, target);
            case "Q-13": return CheckQuotes(source, target);
            case "Q-14": return CheckLineBreaks(source, target);
            case "Q-15": return CheckSameTranslationForDifferentSources(owner, executionOptions, source, target, context);
            case "Q-16": return CheckSameSourceForDifferentTranslations(owner, executionOptions, source, target, context);
            case "Q-17": return CheckDoubledWord(target);
            case "Q-18": return CheckReferenceTokens(source, target);
            default:     return null;
        }
    }

    #endregion

    #region Shared

    /// <summary>The tokens of the source that the target lost or gained.</summary>
    private static string CheckPlaceholders(string source, string target)
    {
        // An empty target is left to Q-3, so an empty translation is not also reported as losing
        // every token.
        if (String.IsNullOrEmpty(target))
            return null;

        PlaceholderSkeleton sourceSkeleton = PlaceholderSkeleton.Parse(source);
        PlaceholderSkeleton targetSkeleton = PlaceholderSkeleton.Parse(target);

        // Both directions are computed, so the detail can name lost tokens and added tokens
        // together, separated by "; ".
        IReadOnlyList<string> missingInTarget = sourceSkeleton.GetTokensMissingFrom(targetSkeleton);
        IReadOnlyList<string> missingInSource = targetSkeleton.GetTokensMissingFrom(sourceSkeleton);

        if (missingInTarget.Count == 0 && missingInSource.Count == 0)
            return null;

        StringBuilder stringBuilder = new StringBuilder();

        if (missingInTarget.Count > 0)
            stringBuilder
                .Append(String.Join(" ", missingInTarget))
                .Append(" missing in the target");

        if (missingInSource.Count > 0)
        {
            if (stringBuilder.Length > 0)
                stringBuilder.Append("; ");

            stringBuilder
                .Append(String.Join(" ", missingInSource))
                .Append(" not in the source");
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// A translation that is not one, unless the resource is language independent.
    /// </summary>
    private static string CheckTranslatumUnchanged(
        string source,
        string target,
        bool isLanguageIndependent)
    {
        if (isLanguageIndependent || String.IsNullOrEmpty(source) || String.IsNullOrEmpty(target))
            return null;

        // Both sides are trimmed, so a target that differs from the source only in surrounding
        // whitespace still counts as unchanged.
        if (!String.Equals(source.Trim(), target.Trim(), StringComparison.Ordinal))
            return null;

        return "the target is the source text, unchanged";
    }

    /// <summary>A source that holds text, a target that does not.</summary>
    private static string CheckTargetEmpty(string source, string target)
    {
        // A null target is skipped, but an empty or whitespace-only target is reported.
        if (String.IsNullOrEmpty(source) || target == null)
            return null;

        if (target.Trim().Length > 0)
            return null;

        return "the target is empty while the source is not";
    }

    /// <summary>
    /// A sentence ending that the source has and the target has not, or the other way
    /// round.
    /// </summary>
    private static string CheckSentenceEnding(string source, string target)
    {
        if (String.IsNullOrEmpty(source) || String.IsNullOrEmpty(target))
            return null;

        char? sourceEnding = GetSentenceEnding(source);
        char? targetEnding = GetSentenceEnding(target);

        // Only the presence of an ending is compared, not which one it is. A source ending in "."
        // and a target ending in "!" pass.
        if (sourceEnding != null && targetEnding == null)
            return "the source ends in \"" + sourceEnding + "\", the target does not";

        if (sourceEnding == null && targetEnding != null)
            return "the target ends in \"" + targetEnding + "\", the source does not";

        return null;
    }

    /// <summary>The character a sentence ends on, or none.</summary>
    private static char? GetSentenceEnding(string text)
    {
        // Trailing whitespace is ignored, so "Done. " ends on ".".
        string trimmed = text.TrimEnd();

        if (trimmed.Length == 0)
            return null;

        char candidate = trimmed[trimmed.Length - 1];

        // The colon and the full width endings count here, so a target ending in "。" matches a
        // source ending in ".".
        return SentenceEndingCharsIncludingColon.IndexOf(candidate) < 0
            ? (char?)null
            : candidate;
    }

    /// <summary>
    /// The invisible defects: surrounding whitespace, a double space, and &ndash; except
    /// with a French target, which writes one &ndash; a space before a punctuation
    /// character.
    /// </summary>
    private static string CheckSpacing(string source, string target, string targetLanguageCode)
    {
        if (String.IsNullOrEmpty(target))
            return null;

        // A null source is treated as empty, so any surrounding whitespace or double space in the
        // target is then reported.
        string s = source ?? String.Empty;

        // The target is reported only when the source has no such whitespace itself. Whitespace
        // copied from the source is accepted.
        if (target.Length != target.Trim().Length && s.Length == s.Trim().Length)
            return "the target has leading or trailing whitespace";

        if (target.Contains("  ") && !s.Contains("  "))
            return "the target has a double space";

        // Only the exact code "fr" (in any case) is exempt; a regional code such as "fr-CA" is
        // not. The two checks above still apply to French.
        if (String.Equals(targetLanguageCode, "fr", StringComparison.OrdinalIgnoreCase))
            return null;

        // Only the first character in the array order that shows the defect is reported.
        foreach (char closingChar in ClosingCharsBeforeWhichSpaceIsWritten)
            if (target.Contains(" " + closingChar) &&
                !s.Contains(" " + closingChar))
                return "the target has a space before \"" + closingChar + "\"";

        return null;
    }

    /// <summary>
    /// The capital of the first letter, and for a source that is a label, a capital for
    /// every word of the target.
    /// </summary>
    private static string CheckCapitalisation(string source, string target, string targetLanguageCode)
    {
        if (String.IsNullOrEmpty(source) || String.IsNullOrEmpty(target))
            return null;

        char sourceFirst = _GetFirstLetter(source);
        char targetFirst = _GetFirstLetter(target);

        // default(char) stands for "no letter", so a text such as "123" skips the comparison.
        if (sourceFirst != default(char) && targetFirst != default(char) &&
            (Char.IsUpper(targetFirst) || Char.IsLower(targetFirst)) &&
            Char.IsUpper(sourceFirst) != Char.IsUpper(targetFirst))
            return Char.IsUpper(sourceFirst)
                ? "the source starts with a capital, the target does not"
                : "the target starts with a capital, the source does not";

        // Every word is tested only when the source itself looks like a label.
        if (!_IsLabel(source))
            return null;

        // The text is split on single spaces only. The empty pieces that a double space produces
        // have no letter and pass.
        foreach (string word in target.Split(' '))
        {
            char firstLetter = _GetFirstLetter(word);

            if (firstLetter != default(char) && Char.IsLower(firstLetter) && word.Length > 0)
                return "a label: every loose word of the target is capitalised (I18N-20), \"" + word + "\" is not";
        }

        return null;
    }

    /// <summary>2 to 6 words, each starting with a capital, no sentence ending.</summary>
    private static bool _IsLabel(string text)
    {
        string trimmed = text.Trim();

        if (trimmed.Length == 0 || GetSentenceEnding(trimmed) != null)
            return false;

        string[] words = trimmed.Split(' ');

        // "Save File" is a label, while "Save" alone or a seven word text is not.
        if (words.Length < 2 || words.Length > 6)
            return false;

        foreach (string word in words)
        {
            char firstLetter = _GetFirstLetter(word);

            // One lower case word disqualifies the text: "Save As Copy" is a label, "Save as Copy"
            // is not.
            if (firstLetter == default(char) || !Char.IsUpper(firstLetter))
                return false;
        }

        return true;
    }

    /// <summary>
    /// The first letter anywhere in the text, skipping digits and punctuation: "(a) x" gives 'a'.
    /// The result is default(char) when the text has no letter.
    /// </summary>
    private static char _GetFirstLetter(string text)
    {
        foreach (char candidate in text)
            if (Char.IsLetter(candidate))
                return candidate;

        return default(char);
    }

    /// <summary>
    /// The length rule: a target that fits the products and is roughly the length of
    /// the source.
    /// </summary>
    private static string CheckSourceRetentionRule(string source, string target)
    {
        if (String.IsNullOrEmpty(source) || String.IsNullOrEmpty(target))
            return null;

        if (target.Length > _maximumProductTranslationLength)
            return "the target is " + target.Length.ToString(CultureInfo.InvariantCulture) +
                " characters; only the first 2 000 reach the products";

        if (source.Length < _minimumSourceLengthForRatio)
            return null;

        // Example: a 20 character source with a 45 character target gives 2.25, reported as "2.3
        // times the source".
        double ratio = (double)target.Length / (double)source.Length;

        // The bounds themselves pass: ratios of exactly 0.5 and 2.0 give no finding.
        if (ratio < 0.5)
            return "the target is " + ratio.ToString("0.0", CultureInfo.InvariantCulture) + " times the source";

        if (ratio > 2.0)
            return "the target is " + ratio.ToString("0.0", CultureInfo.InvariantCulture) + " times the source";

        return null;
    }

    #endregion

    #region Terminology

    /// <summary>
    /// A term that stays English, where the translation removed it.
    /// </summary>
    private static string CheckLanguageIndependentTerms(string source, string target, TranslationQualityContext context)
    {
        if (String.IsNullOrEmpty(source) || String.IsNullOrEmpty(target))
            return null;

        // The set is case insensitive, but the match below decides the case rule. Only the first
        // missing term is reported.
        foreach (string term in context.LanguageIndependentTerms)
            if (ContainsWholeWord(source, term) && !ContainsWholeWord(target, term))
                return "\"" + term + "\" is language independent and not in the target";

        return null;
    }

    /// <summary>A glossary term whose glossary translation is not in the target.</summary>
    private static string CheckGlossaryTerms(
        string source,
        string target,
        TranslationQualityContext context)
    {
        if (String.IsNullOrEmpty(source) || String.IsNullOrEmpty(target))
            return null;

        // Only the first mismatch in dictionary enumeration order is reported.
        foreach (KeyValuePair<string, string> term in context.GlossaryTranslations)
            if (ContainsWholeWord(source, term.Key) &&
                !ContainsWholeWord(target, term.Value))
                return "\"" + term.Key + "\" is translated as \"" + term.Value + "\" elsewhere and is not in the target";

        return null;
    }

    /// <summary>Word-bounded, so "TR" does not match inside another word.</summary>
    public static bool ContainsWholeWord(string text, string term)
    {
        if (String.IsNullOrEmpty(text) || String.IsNullOrEmpty(term))
            return false;

        // Terms of up to 3 characters match in any case, longer terms only in exact case. So "tr"
        // finds "TR", but "Glossary" does not find "glossary".
        StringComparison comparison = term.Length <= 3
            ? StringComparison.OrdinalIgnoreCase
            : StringComparison.Ordinal;

        int startIndex = 0;

        while (startIndex <= text.Length - term.Length)
        {
            int index = text.IndexOf(term, startIndex, comparison);

            if (index < 0)
                return false;

            // A letter or digit on either side breaks the match: "TR-1" contains "TR", while "TRX"
            // and "TR2" do not.
            bool boundedLeft = index == 0 || !Char.IsLetterOrDigit(text[index - 1]);

            bool boundedRight = index + term.Length >= text.Length ||
                !Char.IsLetterOrDigit(text[index + term.Length]);

            if (boundedLeft && boundedRight)
                return true;

            // The search advances by one character, so a bounded occurrence after an unbounded one
            // is still found.
            startIndex = index + 1;
        }

        return false;
    }

    /// <summary>A number or a decimal that the source holds and the target does not.</summary>
    private static string CheckNumericFacts(string source, string target)
    {
        if (String.IsNullOrEmpty(source) || String.IsNullOrEmpty(target))
            return null;

        HashSet<string> sourceNumbers = _ExtractSignificantNumbers(source);
        HashSet<string> targetNumbers = _ExtractSignificantNumbers(target);

        // The numbers are compared as sets, so counts do not matter: "2 of 2" against "2" passes.
        foreach (string number in sourceNumbers)
            if (!targetNumbers.Contains(number))
                return "the source has " + number + " and the target has not";

        foreach (string number in targetNumbers)
            if (!sourceNumbers.Contains(number))
                return "the target has " + number + " and the source has not";

        return null;
    }

    private static HashSet<string> _ExtractSignificantNumbers(string text)
    {
        HashSet<string> result = new HashSet<string>(StringComparer.Ordinal);

        // Value placeholders stand for a number; that number need not show in the
        // other language.
        StringBuilder skeleton = new StringBuilder();

        // Nesting depth of braces. Digits inside "{0}" or "{0:N2}" are ignored. A "}" at depth
        // zero is treated as ordinary text.
        int bracedDepth = 0;

        for (int index = 0; index < text.Length; index++)
        {
            char c = text[index];

            if (c == '{')
                bracedDepth++;
            else if (c == '}' && bracedDepth > 0)
            {
                bracedDepth--;
                continue;
            }

            if (bracedDepth > 0)
                continue;

            if (Char.IsDigit(c))
                skeleton.Append(c);
            else
            {
                // A separator between digits belongs to the number, but is not kept.
                bool isSeparatorInNumber = (c == ',' || c == '.' || c == ' ') && skeleton.Length > 0 &&
                    index + 1 < text.Length && Char.IsDigit(text[index + 1]);

                if (!isSeparatorInNumber && skeleton.Length > 0)
                {
                    result.Add(skeleton.ToString());
                    skeleton.Clear();
                }
            }
        }

        // This flushes a number that ends the text.
        if (skeleton.Length > 0)
            result.Add(skeleton.ToString());

        return result;
    }

    /// <summary>
    /// An accelerator the source has and the target does not: the target breaks the
    /// shortcut.
    /// </summary>
    private static string CheckAccelerators(string source, string target)
    {
        if (String.IsNullOrEmpty(source) || String.IsNullOrEmpty(target))
            return null;

        int sourceCount = _CountAccelerators(source);
        int targetCount = _CountAccelerators(target);

        // Only a source with exactly one accelerator is tested. Sources with none, or with two or
        // more, never yield a finding.
        if (sourceCount == 1 && targetCount == 0)
            return "the source has an accelerator, the target none";

        if (sourceCount == 1 && targetCount > 1)
            return "the target has " + targetCount.ToString(CultureInfo.InvariantCulture) + " accelerators";

        return null;
    }

    private static int _CountAccelerators(string text)
    {
        int result = 0;

        // The loop stops before the last character, so a trailing "&" is not counted. Only "&"
        // followed by a letter counts, and "&&" is skipped as an escaped ampersand.
        for (int index = 0; index < text.Length - 1; index++)
            if (text[index] == '&')
            {
                if (text[index + 1] == '&')
                    index++; // an escaped ampersand
                else if (Char.IsLetter(text[index + 1]))
                    result++;
            }

        return result;
    }

    /// <summary>Markup tags the source has and the target does not.</summary>
    private static string CheckMarkupTags(string source, string target)
    {
        if (String.IsNullOrEmpty(source) || String.IsNullOrEmpty(target))
            return null;

        List<string> sourceTags = _ExtractTags(source);
        List<string> targetTags = _ExtractTags(target);

        if (sourceTags.Count == 0 && targetTags.Count == 0)
            return null;

        // Tags compare case insensitively on their whole content, attributes included. "b" and
        // "/b" are counted as separate tags.
        foreach (string tag in sourceTags.Distinct(StringComparer.OrdinalIgnoreCase))
        {
            int inSource = sourceTags.Count(f => String.Equals(f, tag, StringComparison.OrdinalIgnoreCase));
            int inTarget = targetTags.Count(f => String.Equals(f, tag, StringComparison.OrdinalIgnoreCase));

            if (inSource != inTarget)
                return "the source has " + inSource.ToString(CultureInfo.InvariantCulture) +
                    " times <" + tag + "> and the target " + inTarget.ToString(CultureInfo.InvariantCulture);
        }

        foreach (string tag in targetTags.Distinct(StringComparer.OrdinalIgnoreCase))
            if (!sourceTags.Contains(tag, StringComparer.OrdinalIgnoreCase))
                return "the target has <" + tag + "> and the source has not";

        return null;
    }

    /// <summary>The markup tags of a text, without their angle brackets.</summary>
    private static List<string> _ExtractTags(string text)
    {
        List<string> result = new List<string>();

        int index = 0;

        while (index < text.Length)
        {
            int open = text.IndexOf('<', index);

            if (open < 0)
                break;

            int close = text.IndexOf('>', open);

            if (close < 0)
                break;

            string content = text.Substring(open + 1, close - open - 1).Trim();

            if (content.Length > 0)
            {
                // Content that starts with neither a letter nor "/" is not a tag, so in "a < 3 >
                // 2" the "3" is skipped.
                if (Char.IsLetter(content[0]) || content[0] == '/')
                    result.Add(content);
            }

            // Scanning resumes after the ">". A "<" with no later ">" ends the scan.
            index = close + 1;
        }

        return result;
    }

    /// <summary>Bracket pairs the target leaves unbalanced, and quotes it lost or gained.</summary>
    private static string CheckQuotes(string source, string target)
    {
        if (String.IsNullOrEmpty(source) || String.IsNullOrEmpty(target))
            return null;

        foreach (char[] pair in _BracketPairs)
        {
            // Only the target's balance is tested, so a target that keeps an unbalanced bracket of
            // the source is still reported.
            int targetOpen = target.Count(f => f == pair[0]);
            int targetClose = target.Count(f => f == pair[1]);

            if (targetOpen != targetClose)
                return "the target has " + targetOpen.ToString(CultureInfo.InvariantCulture) + " times \"" + pair[0] +
                    "\" and " + targetClose.ToString(CultureInfo.InvariantCulture) + " times \"" + pair[1] + "\"";
        }

        // Apostrophes count as quotes, so "don't" in the target against a source without one is
        // reported.
        int sourceQuotes = source.Count(f => f == '\'');
        int targetQuotes = target.Count(f => f == '\'');

        if (sourceQuotes != targetQuotes)
            return "the source has " + sourceQuotes.ToString(CultureInfo.InvariantCulture) +
                " quotes and the target " + targetQuotes.ToString(CultureInfo.InvariantCulture);

        return null;
    }

    /// <summary>A line break the target holds and the source does not.</summary>
    private static string CheckLineBreaks(string source, string target)
    {
        if (String.IsNullOrEmpty(source) || String.IsNullOrEmpty(target))
            return null;

        bool sourceHasBreak = source.IndexOf('\n') >= 0;
        bool targetHasBreak = target.IndexOf('\n') >= 0;

        // Only an added line break is reported. A break that the target drops passes.
        if (!targetHasBreak || sourceHasBreak)
            return null;

        return "the target holds a line break where the source has none";
    }

    #endregion

    #region Batch checks

    /// <summary>
    /// The same source text translated two ways.
    /// </summary>
    private static string CheckSameTranslationForDifferentSources(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string source,
        string target,
        TranslationQualityContext context)
    {
        if (String.IsNullOrEmpty(source) || String.IsNullOrEmpty(target))
            return null;

        // The key must be normalised the same way the context was filled, or the lookup misses.
        string key = TextSimilarity.Normalise(owner, executionOptions, source);

        if (!context.TranslationsByNormalisedSource.TryGetValue(key, out ICollection<string> otherTargets))
            return null;

        foreach (string otherTarget in otherTargets)
            if (!String.Equals(otherTarget.Trim(), target.Trim(), StringComparison.Ordinal))
                return "the same source text is also translated as \"" + _Trim(otherTarget) + "\"";

        return null;
    }

    /// <summary>
    /// The other way round: the same translation for two different source texts.
    /// </summary>
    private static string CheckSameSourceForDifferentTranslations(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string source,
        string target,
        TranslationQualityContext context)
    {
        if (String.IsNullOrEmpty(source) || String.IsNullOrEmpty(target))
            return null;

        // The lookup key is the trimmed target, so the dictionary keys must be trimmed
        // translations, matched ordinally.
        if (!context.NormalisedSourcesByTranslation.TryGetValue(target.Trim(), out ICollection<string> otherSources))
            return null;

        string key = TextSimilarity.Normalise(owner, executionOptions, source);

        foreach (string otherSource in otherSources)
            if (!String.Equals(otherSource, key, StringComparison.Ordinal))
                return "the same translation is used for the source text \"" + _Trim(otherSource) + "\"";

        return null;
    }

    /// <summary>A word twice in a row: the typical residue of a model's repetition.</summary>
    private static string CheckDoubledWord(string target)
    {
        if (String.IsNullOrEmpty(target))
            return null;

        string[] words = target.Split(new[]
        {
            ' ', '\t', '\r', '\n'
        }, StringSplitOptions.RemoveEmptyEntries);

        for (int index = 1; index < words.Length; index++)
        {
            // Surrounding punctuation is removed, so "the the." is caught. Quotes and brackets are
            // kept, so "\"the\" the" is not caught.
            string previous = words[index - 1].Trim('.',
                    ',',
                    ':',
                    ';',
                    '!',
                    '?');

            string word = words[index].Trim('.', ',', ':', ';', '!', '?');

            // Single character words are never reported.
            if (word.Length > 1 &&
                String.Equals(previous, word, StringComparison.OrdinalIgnoreCase))
                return "the word \"" + word + "\" stands twice in a row";
        }

        return null;
    }

    /// <summary>
    /// The source and the target must reference the same texts in the same order.
    /// </summary>
    private static string CheckReferenceTokens(string source, string target)
    {
        if (String.IsNullOrEmpty(source) || String.IsNullOrEmpty(target))
            return null;

        PlaceholderSkeleton sourceSkeleton = PlaceholderSkeleton.Parse(source);
        PlaceholderSkeleton targetSkeleton = PlaceholderSkeleton.Parse(target);

        // Order matters: the same references in another sequence fail this test.
        if (sourceSkeleton.HasSameResourceTokenSequenceAs(targetSkeleton))
            return null;

        // With equal counts the sequences differ either in order or in the tokens themselves. Both
        // cases give the "another order" message.
        if (sourceSkeleton.ResourceTokensInOrder.Count == targetSkeleton.ResourceTokensInOrder.Count)
            return "the same references in another order: " +
                String.Join(" ", targetSkeleton.ResourceTokensInOrder);

        return "the source references " + sourceSkeleton.ResourceTokensInOrder.Count.ToString(
                CultureInfo.InvariantCulture) +
            " texts and the target " + targetSkeleton.ResourceTokensInOrder.Count.ToString(
                CultureInfo.InvariantCulture);
    }

    private static string _Trim(string text)
    {
        // Example: a 50 character text becomes its first 40 characters plus "…".
        return text.Length > 40
            ? text.Substring(0, 40) + "…"
            : text;
    }

    #endregion

    #region Data

    /// <summary>
    /// The checks, with their severity and whether they run by default.
    /// </summary>
    private static readonly IReadOnlyList<TranslationQualityCheck> _all =
        new List<TranslationQualityCheck>
        {
            new TranslationQualityCheck("Q-1", TranslationQualityCheckSeverity.Error, true, blocksSave: true),
            new TranslationQualityCheck("Q-2", TranslationQualityCheckSeverity.Warning, true),
            new TranslationQualityCheck("Q-3", TranslationQualityCheckSeverity.Warning, true),
            new TranslationQualityCheck("Q-4", TranslationQualityCheckSeverity.Warning, true),
            new TranslationQualityCheck("Q-5", TranslationQualityCheckSeverity.Warning, true),
            new TranslationQualityCheck("Q-6", TranslationQualityCheckSeverity.Warning, true),
            new TranslationQualityCheck("Q-7", TranslationQualityCheckSeverity.Warning, true),
            new TranslationQualityCheck("Q-8", TranslationQualityCheckSeverity.Warning, true, needsGlossary: true),
            new TranslationQualityCheck("Q-9", TranslationQualityCheckSeverity.Warning, true, needsGlossary: true),
            new TranslationQualityCheck("Q-10", TranslationQualityCheckSeverity.Warning, true),
            new TranslationQualityCheck("Q-11", TranslationQualityCheckSeverity.Warning, true),
            new TranslationQualityCheck("Q-12", TranslationQualityCheckSeverity.Warning, true),
            new TranslationQualityCheck("Q-13", TranslationQualityCheckSeverity.Warning, true),
            new TranslationQualityCheck("Q-14", TranslationQualityCheckSeverity.Warning, true),
            new TranslationQualityCheck("Q-15", TranslationQualityCheckSeverity.Warning, true, needsCorpus: true),
            new TranslationQualityCheck("Q-16", TranslationQualityCheckSeverity.Information, false, needsCorpus: true),
            new TranslationQualityCheck("Q-17", TranslationQualityCheckSeverity.Information, true),
            new TranslationQualityCheck("Q-18", TranslationQualityCheckSeverity.Warning, true)
        };

    /// <summary>
    /// Each is tested as a space followed by the character, for example " ,".
    /// </summary>
    private static readonly char[] ClosingCharsBeforeWhichSpaceIsWritten = ['.', ',', ':', ';'];

    private static readonly char[][] _BracketPairs = new[] {new[] {'(', ')'}, new[] {'[', ']'}};

    #endregion
}

/// <summary>
/// The run wide context of the checks, assembled once per run.
/// </summary>
public sealed class TranslationQualityContext
{
    /// <summary>
    /// The code may be null; then the French exemption does not apply.
    /// </summary>
    public TranslationQualityContext(string targetLanguageCode)
    {
        TargetLanguageCode = targetLanguageCode;
    }

    /// <summary>The language code the rules are conditioned by.</summary>
    public string TargetLanguageCode { get; }

    /// <summary>Terms that stay English in the target.</summary>
    public ISet<string> LanguageIndependentTerms { get; } =
        new HashSet<string>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// English term to glossary translation.
    /// </summary>
    public IDictionary<string, string> GlossaryTranslations { get; } =
        new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    /// <summary>Normalised source text to the target translations it was given.</summary>
    public IDictionary<string, ICollection<string>> TranslationsByNormalisedSource { get; } =
        new Dictionary<string, ICollection<string>>(StringComparer.Ordinal);

    /// <summary>Target translation to the normalised source texts it was given to.</summary>
    public IDictionary<string, ICollection<string>> NormalisedSourcesByTranslation { get; } =
        new Dictionary<string, ICollection<string>>(StringComparer.Ordinal);
}

/// <summary>
/// One check the LLM translator runs on the results it returns.
/// </summary>
public sealed class TranslationQualityCheck
{
    public TranslationQualityCheck(
        string code,
        TranslationQualityCheckSeverity severity,
        bool isOnByDefault,
        bool blocksSave = false,
        bool needsGlossary = false,
        bool needsCorpus = false)
    {
        Code = code;
        Severity = severity;
        IsOnByDefault = isOnByDefault;
        BlocksSave = blocksSave;
        NeedsGlossary = needsGlossary;
        NeedsCorpus = needsCorpus;
    }

    public string Code { get; }
    public TranslationQualityCheckSeverity Severity { get; }
    public bool IsOnByDefault { get; }

    /// <summary>Whether a finding of this check keeps a translation from being saved.</summary>
    public bool BlocksSave { get; }

    public bool NeedsGlossary { get; }
    public bool NeedsCorpus { get; }
}

/// <summary>
/// One problem found by a check.
/// </summary>
public sealed class TranslationQualityFinding
{
    public TranslationQualityFinding(
        TranslationQualityCheck check,
        string resourceCode,
        string detail,
        string sourceText = null)
    {
        Check = check;
        ResourceCode = resourceCode;
        Detail = detail;
        SourceText = sourceText;
    }

    public TranslationQualityCheck Check { get; }
    public string ResourceCode { get; }
    public string Detail { get; }
    public string SourceText { get; }

    public override string ToString()
    {
        return Check.Code + " " + ResourceCode + ": " + Detail;
    }
}
