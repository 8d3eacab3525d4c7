/*
 * Turns an int into spoken words in Finnish, Japanese, Korean, Norwegian Bokmål, Polish,
 * Portuguese or Swedish, and converts SQL values to arrays, bytes, booleans, GUIDs, hex text and
 * shifted dates. Most speech methods share one pattern. They widen the int to long, cut it into
 * digit groups from the low end, and push those groups on a stack so that popping yields the
 * highest group first. They skip zero groups and add scale words, while local functions spell each
 * group using static word tables indexed by digit. The conversion helpers mostly pass a null input
 * through as null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1
{
    internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
    {
        /// <summary>
        /// Builds Finnish words for number; zero gets its own word, and thousands and units are
        /// fused into one word with no spaces, while millions and billions stay separate words.
        /// </summary>
        private static string NumberToFinnishSpeech(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, int number, string language)
        {
            if (number == 0)
            {
                return "nolla";
            }

            // Widening to long lets int.MinValue (-2147483648) be negated without overflow.
            long remaining = number;
            bool negative = remaining < 0L;
            if (negative)
            {
                remaining = -remaining;
            }

            // Groups of three digits are pushed low to high, so 1234567 pushes (567,0), (234,1),
            // (1,2) and pops them as 1 million, 234 thousand, 567.
            Stack<(int Value, int Scale)> groups = new Stack<(int Value, int Scale)>();
            int scale = 0;
            do
            {
                groups.Push(((int)(remaining % 1000L), scale));
                remaining /= 1000L;
                scale++;
            }
            while (remaining > 0L);

            List<string> words = new List<string>();
            if (negative)
            {
                words.Add("miinus");
            }

            // Collects the thousands and units parts as a single compound. It is added to words
            // only after the loop, so it always follows any million or billion words.
            StringBuilder tail = new StringBuilder(128);
            while (groups.Count > 0)
            {
                (int Value, int Scale) group = groups.Pop();
                // A zero group adds nothing; for 1000005 the thousands group is 0 and only the
                // million and unit parts are spoken.
                if (group.Value == 0)
                {
                    continue;
                }

                switch (group.Scale)
                {
                    case 0:
                        tail.Append(GroupToFinnishSpeech(group.Value));
                        break;
                    case 1:
                        // Exactly one thousand uses the bare word. Otherwise the group is prefixed
                        // directly, so 2500 becomes GroupToFinnishSpeech(2) + "tuhatta" +
                        // GroupToFinnishSpeech(500) with no space between them.
                        tail.Append(group.Value == 1 ? "tuhat" : GroupToFinnishSpeech(group.Value) + "tuhatta");
                        break;
                    case 2:
                        words.Add(group.Value == 1 ? "miljoona" : GroupToFinnishSpeech(group.Value) + " miljoonaa");
                        break;
                    case 3:
                        words.Add(group.Value == 1 ? "miljardi" : GroupToFinnishSpeech(group.Value) + " miljardia");
                        break;
                    default:
                        // A scale above billions has no Finnish word here, so the method throws.
                        throw new DraritixSystemException(owner, executionOptions, "itgenttn406", "Invalid path.", null, null, null, null, false, null, false, null, null, null, null, null, null, null, null, null);
                }
            }

            if (tail.Length > 0)
            {
                words.Add(tail.ToString());
            }

            return string.Join(" ", words);

            // Handles 0–99. Below ten it indexes the units table, 11–19 take the unit word plus a
            // suffix, and 20–99 join the tens digit, "kymmentä" and the units word; for a round
            // ten such as 40 that last word is finnishSpeechUnits[0].
            string TensToFinnishSpeech(int n)
            {
                if (n < 10)
                {
                    return finnishSpeechUnits[n];
                }

                if (n == 10)
                {
                    return "kymmenen";
                }

                if (n <= 19)
                {
                    return finnishSpeechUnits[n - 10] + "toista";
                }

                return finnishSpeechUnits[n / 10] + "kymmentä" + finnishSpeechUnits[n % 10];
            }

            // Spells a group from 0 to 999 by splitting off the hundreds digit and passing the
            // remainder to TensToFinnishSpeech.
            string GroupToFinnishSpeech(int n)
            {
                int hundreds = n / 100;
                int rest = n % 100;
                if (hundreds == 0)
                {
                    return TensToFinnishSpeech(rest);
                }

                // One hundred uses the bare word; other hundreds put the digit word in front, and
                // any remainder is appended without a space.
                string hundredsText = hundreds == 1 ? "sata" : finnishSpeechUnits[hundreds] + "sataa";
                if (rest != 0)
                {
                    return hundredsText + TensToFinnishSpeech(rest);
                }

                return hundredsText;
            }
        }

        /// <summary>
        /// Builds Japanese text for number from groups of four digits, with 万 for the second group
        /// and 億 for the third. No spaces are used anywhere.
        /// </summary>
        private static string NumberToJapaneseSpeech(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, int number, string language)
        {
            if (number == 0)
            {
                return "零";
            }

            long remaining = number;
            bool negative = remaining < 0L;
            if (negative)
            {
                remaining = -remaining;
            }

            Stack<(int Value, int Scale)> groups = new Stack<(int Value, int Scale)>();
            int scale = 0;
            do
            {
                // Grouping by 10000 turns 123456789 into (6789,0), (2345,1), (1,2), which pop as
                // 1億, 2345万 and then 6789.
                groups.Push(((int)(remaining % 10000L), scale));
                remaining /= 10000L;
                scale++;
            }
            while (remaining > 0L);

            StringBuilder result = new StringBuilder(32);
            if (negative)
            {
                result.Append("マイナス");
            }

            while (groups.Count > 0)
            {
                (int Value, int Scale) group = groups.Pop();
                if (group.Value == 0)
                {
                    continue;
                }

                // The group's digits come first and its scale character after them; a units group
                // (scale 0) gets no suffix.
                result.Append(GroupToJapaneseSpeech(group.Value));
                switch (group.Scale)
                {
                    case 0:
                        break;
                    case 1:
                        result.Append('万');
                        break;
                    case 2:
                        result.Append('億');
                        break;
                    default:
                        throw new DraritixSystemException(owner, executionOptions, "itgenttn407", "Invalid path.", null, null, null, null, false, null, false, null, null, null, null, null, null, null, null, null);
                }
            }

            return result.ToString();

            // Spells 0–9999 place by place. A thousands, hundreds or tens digit of 1 writes only
            // the place character, and a larger digit writes the digit first. So 2345 gives
            // japaneseSpeechDigits[2]千 japaneseSpeechDigits[3]百 japaneseSpeechDigits[4]十
            // japaneseSpeechDigits[5].
            string GroupToJapaneseSpeech(int n)
            {
                StringBuilder text = new StringBuilder(16);
                int thousands = n / 1000;
                if (thousands > 0)
                {
                    if (thousands > 1)
                    {
                        text.Append(japaneseSpeechDigits[thousands]);
                    }

                    text.Append('千');
                }

                n %= 1000;
                int hundreds = n / 100;
                if (hundreds > 0)
                {
                    if (hundreds > 1)
                    {
                        text.Append(japaneseSpeechDigits[hundreds]);
                    }

                    text.Append('百');
                }

                n %= 100;
                int tens = n / 10;
                if (tens > 0)
                {
                    if (tens > 1)
                    {
                        text.Append(japaneseSpeechDigits[tens]);
                    }

                    text.Append('十');
                }

                // The ones position always appends japaneseSpeechDigits[n % 10], including index 0
                // when that digit is zero.
                text.Append(japaneseSpeechDigits[n % 10]);
                return text.ToString();
            }
        }

        /// <summary>
        /// Builds Korean text for number with the same four-digit grouping as the Japanese version,
        /// but the negative prefix is followed by a space.
        /// </summary>
        private static string NumberToKoreanSpeech(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, int number, string language)
        {
            if (number == 0)
            {
                return "영";
            }

            long remaining = number;
            bool negative = remaining < 0L;
            if (negative)
            {
                remaining = -remaining;
            }

            Stack<(int Value, int Scale)> groups = new Stack<(int Value, int Scale)>();
            int scale = 0;
            do
            {
                groups.Push(((int)(remaining % 10000L), scale));
                remaining /= 10000L;
                scale++;
            }
            while (remaining > 0L);

            StringBuilder result = new StringBuilder(32);
            if (negative)
            {
                result.Append("마이너스 ");
            }

            while (groups.Count > 0)
            {
                (int Value, int Scale) group = groups.Pop();
                if (group.Value == 0)
                {
                    continue;
                }

                switch (group.Scale)
                {
                    case 0:
                        result.Append(GroupToKoreanSpeech(group.Value));
                        break;
                    case 1:
                        // A ten-thousands group of exactly 1 is written as bare 만, so 12345 gives
                        // 만 followed by the spelled 2345. The 억 group, by contrast, always writes
                        // its digits before the character.
                        if (group.Value > 1)
                        {
                            result.Append(GroupToKoreanSpeech(group.Value));
                        }

                        result.Append('만');
                        break;
                    case 2:
                        result.Append(GroupToKoreanSpeech(group.Value));
                        result.Append('억');
                        break;
                    default:
                        throw new DraritixSystemException(owner, executionOptions, "itgenttn444", "Invalid path in ToSpeech.", null, null, null, null, false, null, false, null, null, null, null, null, null, null, null, null);
                }
            }

            return result.ToString();

            // Spells 0–9999 the same way as GroupToJapaneseSpeech, using the Korean place
            // characters and koreanSpeechDigits; the ones digit is always taken from the table.
            string GroupToKoreanSpeech(int n)
            {
                StringBuilder text = new StringBuilder(16);
                int thousands = n / 1000;
                if (thousands > 0)
                {
                    if (thousands > 1)
                    {
                        text.Append(koreanSpeechDigits[thousands]);
                    }

                    text.Append('천');
                }

                n %= 1000;
                int hundreds = n / 100;
                if (hundreds > 0)
                {
                    if (hundreds > 1)
                    {
                        text.Append(koreanSpeechDigits[hundreds]);
                    }

                    text.Append('백');
                }

                n %= 100;
                int tens = n / 10;
                if (tens > 0)
                {
                    if (tens > 1)
                    {
                        text.Append(koreanSpeechDigits[tens]);
                    }

                    text.Append('십');
                }

                text.Append(koreanSpeechDigits[n % 10]);
                return text.ToString();
            }
        }

        /// <summary>
        /// Builds Bokmål words for number from three-digit groups, each group a separate
        /// space-joined word, with "og" linking the final small part.
        /// </summary>
        private static string NumberToBokmalSpeech(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, int number, string language)
        {
            if (number == 0)
            {
                return "null";
            }

            long remaining = number;
            bool negative = remaining < 0L;
            if (negative)
            {
                remaining = -remaining;
            }

            Stack<(int Value, int Scale)> groups = new Stack<(int Value, int Scale)>();
            int scale = 0;
            do
            {
                groups.Push(((int)(remaining % 1000L), scale));
                remaining /= 1000L;
                scale++;
            }
            while (remaining > 0L);

            List<string> words = new List<string>();
            if (negative)
            {
                words.Add("minus");
            }

            // first stays true until a nonzero group has been emitted. "og" goes before a final
            // units group under 100 only if a larger group came earlier, so 2005 puts "og" between
            // the thousands and the 5, but 2300 does not.
            bool first = true;
            while (groups.Count > 0)
            {
                (int Value, int Scale) group = groups.Pop();
                if (group.Value == 0)
                {
                    continue;
                }

                if (!first && group.Scale == 0 && group.Value < 100)
                {
                    words.Add("og");
                }

                switch (group.Scale)
                {
                    case 0:
                        words.Add(GroupToBokmalSpeech(group.Value));
                        break;
                    case 1:
                        words.Add(group.Value == 1 ? "tusen" : GroupToBokmalSpeech(group.Value) + " tusen");
                        break;
                    case 2:
                        // One million and one billion get "en" with the singular noun; every other
                        // count takes the plural noun after the spelled group.
                        words.Add(group.Value == 1 ? "en million" : GroupToBokmalSpeech(group.Value) + " millioner");
                        break;
                    case 3:
                        words.Add(group.Value == 1 ? "en milliard" : GroupToBokmalSpeech(group.Value) + " milliarder");
                        break;
                    default:
                        throw new DraritixSystemException(owner, executionOptions, "itgenttn445", "Invalid path in ToSpeech.", null, null, null, null, false, null, false, null, null, null, null, null, null, null, null, null);
                }

                first = false;
            }

            return string.Join(" ", words);

            // Handles 0–99: units table below ten, teens table indexed by n - 10 for 10–19,
            // otherwise the tens word joined directly to the units word.
            string TensToBokmalSpeech(int n)
            {
                if (n < 10)
                {
                    return bokmalSpeechUnits[n];
                }

                if (n <= 19)
                {
                    return bokmalSpeechTeens[n - 10];
                }

                return bokmalSpeechTens[n / 10] + bokmalSpeechUnits[n % 10];
            }

            string GroupToBokmalSpeech(int n)
            {
                int hundreds = n / 100;
                int rest = n % 100;
                if (hundreds == 0)
                {
                    return TensToBokmalSpeech(rest);
                }

                // Hundreds are joined to a nonzero rest with " og ", so 105 gives "hundre og "
                // plus the word for 5.
                string hundredsText = hundreds == 1 ? "hundre" : bokmalSpeechUnits[hundreds] + " hundre";
                if (rest != 0)
                {
                    return hundredsText + " og " + TensToBokmalSpeech(rest);
                }

                return hundredsText;
            }
        }

        /// <summary>
        /// Builds Polish words for number from three-digit groups. Each scale noun takes the form
        /// that the count's last digits call for.
        /// </summary>
        private static string NumberToPolishSpeech(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, int number, string language)
        {
            if (number == 0)
            {
                return "zero";
            }

            long remaining = number;
            bool negative = remaining < 0L;
            if (negative)
            {
                remaining = -remaining;
            }

            Stack<(int Value, int Scale)> groups = new Stack<(int Value, int Scale)>();
            int scale = 0;
            do
            {
                groups.Push(((int)(remaining % 1000L), scale));
                remaining /= 1000L;
                scale++;
            }
            while (remaining > 0L);

            List<string> words = new List<string>();
            if (negative)
            {
                words.Add("minus");
            }

            while (groups.Count > 0)
            {
                (int Value, int Scale) group = groups.Pop();
                if (group.Value == 0)
                {
                    continue;
                }

                // Each group becomes one space-separated entry, and ScaleToPolishSpeech picks the
                // noun form for thousands, millions and billions.
                switch (group.Scale)
                {
                    case 0:
                        words.Add(GroupToPolishSpeech(group.Value));
                        break;
                    case 1:
                        words.Add(ScaleToPolishSpeech(group.Value, "tysiąc", "tysiące", "tysięcy"));
                        break;
                    case 2:
                        words.Add(ScaleToPolishSpeech(group.Value, "milion", "miliony", "milionów"));
                        break;
                    case 3:
                        words.Add(ScaleToPolishSpeech(group.Value, "miliard", "miliardy", "miliardów"));
                        break;
                    default:
                        throw new DraritixSystemException(owner, executionOptions, "itgenttn446", "Invalid path in ToSpeech.", null, null, null, null, false, null, false, null, null, null, null, null, null, null, null, null);
                }
            }

            return string.Join(" ", words);

            // Covers 0–99. Tens and units are separated by a space, and a round ten such as 30
            // returns only the tens word.
            string TensToPolishSpeech(int n)
            {
                if (n < 10)
                {
                    return polishSpeechUnits[n];
                }

                if (n <= 19)
                {
                    return polishSpeechTeens[n - 10];
                }

                string tensText = polishSpeechTens[n / 10];
                int units = n % 10;
                if (units != 0)
                {
                    return tensText + " " + polishSpeechUnits[units];
                }

                return tensText;
            }

            // Spells 0–999; the hundreds table is indexed by the hundreds digit itself, and a
            // nonzero rest follows after a space.
            string GroupToPolishSpeech(int n)
            {
                int hundreds = n / 100;
                int rest = n % 100;
                if (hundreds == 0)
                {
                    return TensToPolishSpeech(rest);
                }

                if (rest == 0)
                {
                    return polishSpeechHundreds[hundreds];
                }

                return polishSpeechHundreds[hundreds] + " " + TensToPolishSpeech(rest);
            }

            // A count of 1 returns only the singular noun with no numeral. Otherwise the paucal
            // form is used when the last digit is 2–4 and the last two digits are not 12–14, and
            // the genitive form in all other cases. So 3 and 22 give paucal, while 13, 25 and 112
            // give genitive.
            string ScaleToPolishSpeech(int n, string singular, string paucal, string genitive)
            {
                if (n == 1)
                {
                    return singular;
                }

                bool usePaucal = n % 10 >= 2 && n % 10 <= 4 && (n % 100 < 12 || n % 100 > 14);
                return GroupToPolishSpeech(n) + " " + (usePaucal ? paucal : genitive);
            }
        }

        /// <summary>
        /// Builds Portuguese words for number by splitting it into a million count and a rest below
        /// one million, instead of using the group stack.
        /// </summary>
        private static string NumberToPortugueseSpeech(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, int number, string language)
        {
            if (number == 0)
            {
                return "zero";
            }

            long value = number;
            bool negative = value < 0L;
            if (value < 0L)
            {
                value = -value;
            }

            List<string> words = new List<string>();
            if (negative)
            {
                words.Add("menos");
            }

            // For 2500100 this gives millions = 2 and rest = 500100.
            long millions = value / 1000000L;
            long rest = value % 1000000L;
            if (millions == 1L)
            {
                words.Add("um milhão");
            }
            else if (millions > 1L)
            {
                words.Add(ThousandsToPortugueseSpeech(millions) + " milhões");
            }

            if (rest > 0L)
            {
                if (millions > 0L)
                {
                    // "e" links the million part to the rest only when the rest is under 100 or a
                    // multiple of 100. So 1000050 and 1000200 get it, but 1000150 does not.
                    if (rest < 100L || rest % 100L == 0L)
                    {
                        words.Add("e");
                    }
                }

                words.Add(ThousandsToPortugueseSpeech(rest));
            }

            return string.Join(" ", words);

            // Handles 0–99, with tens and units joined by " e " and round tens returning just the
            // tens word.
            string TensToPortugueseSpeech(int n)
            {
                if (n < 10)
                {
                    return portugueseSpeechUnits[n];
                }

                if (n <= 19)
                {
                    return portugueseSpeechTeens[n - 10];
                }

                string tensText = portugueseSpeechTens[n / 10];
                int units = n % 10;
                if (units != 0)
                {
                    return tensText + " e " + portugueseSpeechUnits[units];
                }

                return tensText;
            }

            string GroupToPortugueseSpeech(int n)
            {
                int hundreds = n / 100;
                int remainder = n % 100;
                if (hundreds == 0)
                {
                    return TensToPortugueseSpeech(remainder);
                }

                // Exactly 100 has its own word; 101–199 use the hundreds table at index 1 followed
                // by " e " and the rest.
                if (hundreds == 1 && remainder == 0)
                {
                    return "cem";
                }

                if (remainder == 0)
                {
                    return portugueseSpeechHundreds[hundreds];
                }

                return portugueseSpeechHundreds[hundreds] + " e " + TensToPortugueseSpeech(remainder);
            }

            // Serves both the rest below a million and the million count itself, which for an int
            // is at most 2147, so thousands always stays below 1000 and fits
            // GroupToPortugueseSpeech.
            string ThousandsToPortugueseSpeech(long n)
            {
                int thousands = (int)(n / 1000L);
                int remainder = (int)(n % 1000L);
                if (thousands == 0)
                {
                    return GroupToPortugueseSpeech(remainder);
                }

                string thousandsText;
                if (thousands == 1)
                {
                    thousandsText = "mil";
                }
                else
                {
                    thousandsText = GroupToPortugueseSpeech(thousands) + " mil";
                }

                if (remainder == 0)
                {
                    return thousandsText;
                }

                // Applies the same rule as for millions: 1050 and 1200 get " e " after "mil",
                // while 1150 gets only a space.
                string separator = remainder < 100 || remainder % 100 == 0 ? " e " : " ";
                return thousandsText + separator + GroupToPortugueseSpeech(remainder);
            }
        }

        /// <summary>
        /// Builds Swedish words for number like the Finnish version: thousands and units fuse into
        /// one word, and millions and billions are separate words.
        /// </summary>
        private static string NumberToSwedishSpeech(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, int number, string language)
        {
            if (number == 0)
            {
                return "noll";
            }

            long remaining = number;
            bool negative = remaining < 0L;
            if (negative)
            {
                remaining = -remaining;
            }

            Stack<(int Value, int Scale)> groups = new Stack<(int Value, int Scale)>();
            int scale = 0;
            do
            {
                groups.Push(((int)(remaining % 1000L), scale));
                remaining /= 1000L;
                scale++;
            }
            while (remaining > 0L);

            List<string> words = new List<string>();
            if (negative)
            {
                words.Add("minus");
            }

            StringBuilder tail = new StringBuilder(128);
            while (groups.Count > 0)
            {
                (int Value, int Scale) group = groups.Pop();
                if (group.Value == 0)
                {
                    continue;
                }

                switch (group.Scale)
                {
                    case 0:
                        tail.Append(GroupToSwedishSpeech(group.Value));
                        break;
                    case 1:
                        // Exactly one thousand is the bare "tusen". Any other count is prefixed
                        // directly, and the units group is then appended to the same tail with no
                        // space.
                        tail.Append(group.Value == 1 ? "tusen" : GroupToSwedishSpeech(group.Value) + "tusen");
                        break;
                    case 2:
                        // One million and one billion use "en" with the singular; other counts
                        // take the plural after the spelled group.
                        words.Add(group.Value == 1 ? "en miljon" : GroupToSwedishSpeech(group.Value) + " miljoner");
                        break;
                    case 3:
                        words.Add(group.Value == 1 ? "en miljard" : GroupToSwedishSpeech(group.Value) + " miljarder");
                        break;
                    default:
                        throw new DraritixSystemException(owner, executionOptions, "itgenttn447", "Invalid path in ToSpeech.", null, null, null, null, false, null, false, null, null, null, null, null, null, null, null, null);
                }
            }

            if (tail.Length > 0)
            {
                words.Add(tail.ToString());
            }

            return string.Join(" ", words);

            string TensToSwedishSpeech(int n)
            {
                if (n < 10)
                {
                    return swedishSpeechUnits[n];
                }

                if (n <= 19)
                {
                    return swedishSpeechTeens[n - 10];
                }

                // Joins the tens word directly to the units word, so a round ten appends
                // swedishSpeechUnits[0].
                return swedishSpeechTens[n / 10] + swedishSpeechUnits[n % 10];
            }

            string GroupToSwedishSpeech(int n)
            {
                int hundreds = n / 100;
                int rest = n % 100;
                if (hundreds == 0)
                {
                    return TensToSwedishSpeech(rest);
                }

                // One hundred is "hundra" with an empty prefix; other hundreds put the unit word
                // directly in front, and the rest is appended with no space.
                string hundredsText = (hundreds == 1 ? "" : swedishSpeechUnits[hundreds]) + "hundra";
                if (rest != 0)
                {
                    return hundredsText + TensToSwedishSpeech(rest);
                }

                return hundredsText;
            }
        }

        /// <summary>
        /// Splits value on a literal separator string. Null or empty input returns null rather than
        /// an empty array, and a null or empty separator falls back to a comma.
        /// </summary>
        public static string[] ToArray(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string value, string separator)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            if (string.IsNullOrEmpty(separator))
            {
                separator = ",";
            }

            // StringSplitOptions.None keeps empty entries, so "a,,b" yields three elements with an
            // empty middle one.
            return value.Split(new string[] { separator }, StringSplitOptions.None);
        }

        /// <summary>
        /// Returns the bytes of value. A byte array is returned as the same instance, and anything
        /// else is converted to text and then encoded.
        /// </summary>
        public static byte[] ToBinary(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, object value)
        {
            if (value == null)
            {
                return null;
            }

            if (value is byte[] bytes)
            {
                return bytes;
            }

            // A value whose text form is null or empty returns null instead of a zero-length
            // array.
            string text = DataBasicUtility.ConvertToString(owner, executionOptions, value);
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }

            return EncodingUtility.Utf8NoBom.GetBytes(text);
        }

        /// <summary>
        /// Maps SQL values to a nullable boolean. Numeric types are true when nonzero, DateTime is
        /// always false, a fixed set of string tokens is matched exactly, and everything else goes
        /// to DataUtility.ConvertToBoolean.
        /// </summary>
        public static bool? SqlToBoolean(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, object value)
        {
            if (value == null)
            {
                return null;
            }

            if (value is short shortValue)
            {
                return shortValue != 0;
            }

            if (value is ushort ushortValue)
            {
                return ushortValue != 0;
            }

            if (value is int intValue)
            {
                return intValue != 0;
            }

            if (value is uint uintValue)
            {
                return uintValue != 0u;
            }

            if (value is long longValue)
            {
                return longValue != 0L;
            }

            if (value is ulong ulongValue)
            {
                return ulongValue != 0ul;
            }

            if (value is decimal decimalValue)
            {
                return decimalValue != decimal.Zero;
            }

            if (value is float floatValue)
            {
                return floatValue != 0f;
            }

            if (value is double doubleValue)
            {
                return doubleValue != 0d;
            }

            if (value is DateTime)
            {
                return false;
            }

            if (value is string text)
            {
                // The tokens are compared case-sensitively with no trimming, so "Yes" or " true"
                // skip this switch and reach the general converter.
                switch (text)
                {
                    case "on":
                    case "ON":
                    case "true":
                    case "True":
                    case "TRUE":
                    case "yes":
                    case "YES":
                    case "1":
                    case "T":
                    case "Y":
                    case "t":
                    case "y":
                        return true;
                    case "NO":
                    case "no":
                    case "OFF":
                    case "off":
                    case "FALSE":
                    case "False":
                    case "false":
                    case "0":
                    case "F":
                    case "N":
                    case "f":
                    case "n":
                        return false;
                }
            }

            return DataUtility.ConvertToBoolean(owner, executionOptions, value);
        }

        /// <summary>
        /// Passes null through; every other value is converted by DataUtility.ConvertToGuid.
        /// </summary>
        public static Guid? SqlToGuid(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, object value)
        {
            if (value == null)
            {
                return null;
            }

            return DataUtility.ConvertToGuid(owner, executionOptions, value);
        }

        /// <summary>
        /// Formats a value as uppercase hex text; any type not listed here throws a
        /// DraritixSqlException.
        /// </summary>
        public static string SqlToHex(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, object value)
        {
            if (value == null)
            {
                return null;
            }

            if (value is Guid guidValue)
            {
                // The "N" format gives 32 hex digits without hyphens.
                return guidValue.ToString("N");
            }

            // The X-format digit count is only a minimum, so 255 gives "00FF", while -1 gives
            // "FFFFFFFF" because negative integers format as their two's-complement bits.
            if (value is int intValue)
            {
                return intValue.ToString("X4");
            }

            if (value is uint uintValue)
            {
                return uintValue.ToString("X4");
            }

            if (value is short shortValue)
            {
                return shortValue.ToString("X2");
            }

            if (value is ushort ushortValue)
            {
                return ushortValue.ToString("X2");
            }

            if (value is long longValue)
            {
                return longValue.ToString("X8");
            }

            if (value is ulong ulongValue)
            {
                return ulongValue.ToString("X8");
            }

            if (value is string text)
            {
                // Cancellation is checked once before the loop, not for each character.
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                StringBuilder hex = new StringBuilder(text.Length * 2);
                foreach (char character in text)
                {
                    // Each char becomes exactly two hex digits, so "A" (65) yields "41".
                    // Convert.ToByte throws an OverflowException for any char above 255.
                    byte characterByte = Convert.ToByte(character);
                    hex.Append("0123456789ABCDEF"[characterByte >> 4]).Append("0123456789ABCDEF"[characterByte & 15]);
                }

                return hex.ToString();
            }

            if (value is byte byteValue)
            {
                return byteValue.ToString("X2");
            }

            if (value is byte[] bytes)
            {
                return Encryption.ByteArrayToHex(owner, executionOptions, bytes);
            }

            // The error message comes from a translation key, formatted with the unsupported
            // value.
            throw new DraritixSqlException(owner, executionOptions, "itgenttn362", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn362_msg"), value), null, null, null, null, false, null, false, null, null, null, null, null, null, null, null, null);
        }

        /// <summary>
        /// Repeats a syllable after a word's first syllable. It returns null for input of two or
        /// fewer characters and whenever a step below finds no match.
        /// </summary>
        public static string Covfefify(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string txt)
        {
            if (string.IsNullOrEmpty(txt))
            {
                return null;
            }

            if (txt.Length <= 2)
            {
                return null;
            }

            // Captures leading consonants, one or more vowels and then one consonant. Matching is
            // case-sensitive, and when nothing matches, Regex.Replace returns the whole input
            // unchanged as prefix.
            string prefixPattern = "(^[bcdfghjklmnpqrstvwxz]*([aeiouy])+[bcdfghjklmnpqrstvwxz]).*";
            string prefix = Regex.Replace(txt, prefixPattern, "$1");
            if (string.IsNullOrEmpty(prefix))
            {
                return null;
            }

            char lastConsonant = prefix[prefix.Length - 1];
            // If the input did not match, its last character may not be a lowercase consonant, in
            // which case the method returns null.
            int consonantIndex = "bcdfghjklmnpqrstvwxz".IndexOf(lastConsonant);
            if (consonantIndex == -1)
            {
                return null;
            }

            // The replacement letter sits at the same index in the second string. For "coffee",
            // prefix is "cof", 'f' is at index 3, and index 3 of the second string is 'v'.
            char replacementConsonant = "pgtvkhjglmnbqrzdfwxs"[consonantIndex];
            // Skips the consonants after the prefix and keeps the first vowel; for "coffee" the
            // remainder "fee" yields "e". If the remainder has no vowel, the Replace leaves it
            // unchanged and all of it is used, so only an empty remainder returns null.
            string vowel = Regex.Replace(txt.Substring(prefix.Length), "^[bcdfghjklmnpqrstvwxz]*([aeiouy]).*", "$1");
            if (string.IsNullOrEmpty(vowel))
            {
                return null;
            }

            // For "coffee" the syllable is "ve", and the result is "cofveve".
            string syllable = replacementConsonant + vowel;
            return prefix + syllable + syllable;
        }

        /// <summary>
        /// Adds number units of interval to date. If any of the three inputs is missing, the result
        /// is null.
        /// </summary>
        public static DateTime? SqlDateAdd(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, string interval, int? number, DateTime? date)
        {
            if (string.IsNullOrEmpty(interval) || !number.HasValue || !date.HasValue)
            {
                return null;
            }

            int amount = number.Value;
            DateTime start = date.Value;
            DateTime result;

            // Interval names are matched exactly and case-sensitively, so "Day" or "YEAR" reach
            // the default branch and throw.
            switch (interval)
            {
                case "year":
                case "yyyy":
                case "yy":
                    result = start.AddYears(amount);
                    break;
                case "qq":
                case "quarter":
                case "q":
                    // Quarters are counted as three months each. AddMonths clamps the day to the
                    // end of the target month, so Jan 31 plus one quarter gives Apr 30.
                    result = start.AddMonths(amount * 3);
                    break;
                case "mm":
                case "month":
                case "m":
                    result = start.AddMonths(amount);
                    break;
                case "dy":
                case "day":
                // Here "y" adds days, while "yy" and "yyyy" add years; likewise "m" adds months
                // and "n" adds minutes.
                case "y":
                case "dd":
                case "d":
                    result = start.AddDays(amount);
                    break;
                case "week":
                case "ww":
                case "wk":
                    // Weeks are converted to days by multiplying the amount by seven.
                    result = start.AddDays(amount * 7);
                    break;
                case "hour":
                case "hh":
                    result = start.AddHours(amount);
                    break;
                case "mi":
                case "minute":
                case "n":
                    result = start.AddMinutes(amount);
                    break;
                case "ss":
                case "second":
                case "s":
                    result = start.AddSeconds(amount);
                    break;
                case "ms":
                case "millisecond":
                    result = start.AddMilliseconds(amount);
                    break;
                default:
                    // An unknown interval raises a ValidationException whose translated message
                    // includes the interval as given.
                    throw new ValidationException(owner, executionOptions, "itgenttn204", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn204_user_message_par1"), interval), null, null, null, null, false, null, null, null, null, null, null, null, null, null, null, null, null);
            }

            return result;
        }
    }
}
