/*
 * Splits JSON text into a flat list of typed tokens for the parser. Lex calls LexHelper
 * repeatedly; each call skips whitespace, appends at most one token and returns the position just
 * past it, so the only state shared between calls is the token list and that position. Strings are
 * kept raw between their quotes, numbers become boxed doubles, and true, false and null are
 * matched in any letter case. A bare word directly followed by a colon becomes a string token, so
 * unquoted object keys are accepted. Any other character throws InvalidOperationException with its
 * character position.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
    /// <summary>
    /// internal class - not part of public API
    /// </summary>
    internal class JsonDictionaryLexer
    {
        #region Public Methods
        /// <summary>
        /// Lexes the input json content to output individual tokens with types. 
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public List<JsonDictionaryToken> Lex(string input)
        {
            // Every LexHelper call either advances past at least one character or throws, so this
            // loop ends; an empty string gives an empty list.
            int currPosition = 0;
            int fullLen = input.Length;
            List<JsonDictionaryToken> tokens = new List<JsonDictionaryToken>();
            while (currPosition < fullLen)
            {
                currPosition = this.LexHelper(tokens, currPosition, fullLen, input);
            }
            return tokens;
        }
        #endregion

        #region Implementation
        private int LexHelper(List<JsonDictionaryToken> tokens, int currPosition, int fullLen, string input)
        {
            // Skips only space, tab, CR and LF; if that reaches the end, the position returned
            // ends the caller's loop with no token added.
            while (currPosition < fullLen && IsWhitespace(input[currPosition]))
            {
                currPosition++;
            }
            if (currPosition > fullLen - 1)
            {
                return currPosition;
            }
            char curr = input[currPosition];
            // Each punctuation character becomes a token with no Value and consumes exactly one
            // character.
            if (curr == '{')
            {
                tokens.Add(new JsonDictionaryToken() { Type = JsonDictionaryTokenType.LeftCurlyBracket });
                return currPosition + 1;
            }
            else if (curr == '}')
            {
                tokens.Add(new JsonDictionaryToken() { Type = JsonDictionaryTokenType.RightCurlyBracket });
                return currPosition + 1;
            }
            else if (curr == '[')
            {
                tokens.Add(new JsonDictionaryToken() { Type = JsonDictionaryTokenType.LeftSquareBracket });
                return currPosition + 1;
            }
            else if (curr == ']')
            {
                tokens.Add(new JsonDictionaryToken() { Type = JsonDictionaryTokenType.RightSquareBracket });
                return currPosition + 1;
            }
            else if (curr == ':')
            {
                tokens.Add(new JsonDictionaryToken() { Type = JsonDictionaryTokenType.Colon });
                return currPosition + 1;
            }
            else if (curr == ',')
            {
                tokens.Add(new JsonDictionaryToken() { Type = JsonDictionaryTokenType.Comma });
                return currPosition + 1;
            }
            else if (curr == '"')
            {
                // The scan only has to find the closing quote; a backslash skips a following quote
                // or backslash, so \" stays inside the string and \\ does not escape the quote after
                // it; other escapes are left for Unescape.
                string str = "";
                int nextQuotePosition = currPosition;
                bool foundNextQuote = false;
                nextQuotePosition = currPosition + 1;
                while (nextQuotePosition < fullLen)
                {
                    if (input[nextQuotePosition] == '\\')
                    {
                        if (nextQuotePosition + 1 < fullLen)
                        {
                            if (input[nextQuotePosition + 1] == '"' || input[nextQuotePosition + 1] == '\\')
                            {
                                nextQuotePosition++;
                            }
                        }
                        nextQuotePosition++;
                        continue;
                    }

                    if (input[nextQuotePosition] == '"')
                    {
                        foundNextQuote = true;
                        break;
                    }

                    nextQuotePosition++;
                }

                // Reaching the end without an unescaped closing quote throws with the position of
                // the opening quote.
                if (!foundNextQuote)
                {
                    throw new System.InvalidOperationException("missing end quote for string starting at position: " + currPosition);
                }
                // Takes the raw text between the quotes with escape sequences still in place; the
                // parser unescapes it later. For "ab" starting at 0 the closing quote is at 3, so
                // the length 3 - 1 - 0 is 2, the text is ab, and lexing resumes at 4.
                str = input.Substring(currPosition + 1, nextQuotePosition - 1 - currPosition);
                currPosition = nextQuotePosition + 1;
                tokens.Add(new JsonDictionaryToken() { Type = JsonDictionaryTokenType.StringValue, Value = str });
                return currPosition;
            }

            // Keywords are compared case-insensitively after a length check, so TRUE or False are
            // accepted, and a short tail such as tru at the end of input does not read past the
            // string.
            if (curr == 't' || curr == 'T')
            {
                if (currPosition + "true".Length <= fullLen && input.Substring(currPosition, "true".Length).ToLower() == "true")
                {
                    currPosition = currPosition + "true".Length;
                    tokens.Add(new JsonDictionaryToken() { Type = JsonDictionaryTokenType.TrueValue, Value = true });
                    return currPosition;
                }
            }
            if (curr == 'f' || curr == 'F')
            {
                if (currPosition + "false".Length <= fullLen && input.Substring(currPosition, "false".Length).ToLower() == "false")
                {
                    currPosition = currPosition + "false".Length;
                    tokens.Add(new JsonDictionaryToken() { Type = JsonDictionaryTokenType.FalseValue, Value = false });
                    return currPosition;
                }
            }
            // The null token carries no Value; the parser copies that null into its value item.
            if (curr == 'n' || curr == 'N')
            {
                if (currPosition + "null".Length <= fullLen && input.Substring(currPosition, "null".Length).ToLower() == "null")
                {
                    currPosition = currPosition + "null".Length;
                    tokens.Add(new JsonDictionaryToken() { Type = JsonDictionaryTokenType.NullValue });
                    return currPosition;
                }
            }
            // A number is read by a small state machine: integer digits, then an optional '.' with
            // fraction digits, then an optional e or E with an optional sign and digits; an
            // exponent may also follow the integer part directly. The first character that fits
            // none of these ends the number and is left for the next call. For -12.5e+3 the
            // collected text is -12.5e+3, which parses to -12500.
            if (curr == '-' || this.IsDigit(curr))
            {
                int nextNumberPosition = currPosition;
                bool foundStart = true;
                // Set after the '.'; from then on only digits or an exponent marker are taken, so
                // a second '.' ends the number.
                bool foundExponent = false;
                // Set after e or E; from then on only a sign and digits are taken, and any further
                // e or '.' ends the number.
                bool foundExponentStart = false;
                string str = "";
                bool foundNextNonNumber = false;
                if (curr == '-')
                {
                    str += curr;
                    nextNumberPosition++;
                }
                while (nextNumberPosition < fullLen)
                {
                    char currNumChar = input[nextNumberPosition];
                    // This state is checked first, so once the exponent has started the other two
                    // states are no longer consulted.
                    if (foundExponentStart)
                    {
                        if (currNumChar == '-')
                        {
                            str += currNumChar;
                            nextNumberPosition++;
                        }
                        if (currNumChar == '+')
                        {
                            str += currNumChar;
                            nextNumberPosition++;
                        }
                        // After a sign the character at the cursor has changed, so it is read
                        // again before the digit check.
                        if (nextNumberPosition < fullLen)
                        {
                            currNumChar = input[nextNumberPosition];
                        }
                        if (this.IsDigit(currNumChar))
                        {
                            str += currNumChar;
                            nextNumberPosition++;
                        }
                        else
                        {
                            foundNextNonNumber = true;
                            break;
                        }
                        continue;
                    }
                    if (foundExponent)
                    {
                        if (currNumChar == 'e' || currNumChar == 'E')
                        {
                            str += currNumChar;
                            nextNumberPosition++;
                            foundExponentStart = true;
                            continue;
                        }
                        else if (this.IsDigit(currNumChar))
                        {
                            str += currNumChar;
                            nextNumberPosition++;
                            continue;
                        }
                        else
                        {
                            foundNextNonNumber = true;
                            break;
                        }
                    }
                    if (foundStart)
                    {
                        if (currNumChar == '.')
                        {
                            str += currNumChar;
                            nextNumberPosition++;
                            foundStart = false;
                            foundExponent = true;
                            continue;
                        }
                        else if (currNumChar == 'e' || currNumChar == 'E')
                        {
                            str += currNumChar;
                            nextNumberPosition++;
                            foundExponentStart = true;
                            continue;
                        }
                        else if (this.IsDigit(currNumChar))
                        {
                            str += currNumChar;
                            nextNumberPosition++;
                            continue;
                        }
                        else
                        {
                            foundNextNonNumber = true;
                            break;
                        }
                    }
                }

                // This end check runs only when the number reached the end of the input; a number
                // cut off there after '.', e or E throws instead of being parsed.
                if (!foundNextNonNumber)
                {
                    char lastChar = str[str.Length - 1];
                    // number ends at end of file
                    if (lastChar == 'E' || lastChar == 'e' || lastChar == '.')
                    {
                        throw new System.InvalidOperationException("expected end of number starting at: " + currPosition);
                    }
                }
                currPosition = nextNumberPosition;
                // This text is double.MaxValue rounded to 15 significant digits, which lies just
                // above the largest double, so it and its negative are mapped straight to
                // double.MaxValue and double.MinValue instead of going through double.Parse.
                if (str == "1.79769313486232E+308")
                {
                    tokens.Add(new JsonDictionaryToken() { Type = JsonDictionaryTokenType.NumberValue, Value = double.MaxValue }); 
                }
                else if (str == "-1.79769313486232E+308")
                {
                    tokens.Add(new JsonDictionaryToken() { Type = JsonDictionaryTokenType.NumberValue, Value = double.MinValue });
                }
                else
                {
                    // Invariant culture keeps '.' as the decimal separator whatever the current
                    // culture, and NumberStyles.Float accepts the sign, point and exponent
                    // collected above.
                    tokens.Add(new JsonDictionaryToken() { Type = JsonDictionaryTokenType.NumberValue, Value = double.Parse(str, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture) });
                }
                return currPosition;
            }
            else if (this.IsAlpha(curr))
            {
                // A bare word is read up to a colon, CR or LF, or the first character that is
                // neither letter, digit nor whitespace; spaces and tabs inside it are dropped, so
                // my key: yields the string mykey.
                string str = "";
                int nextAlphaPosition = currPosition;
                bool endedWithColon = false;
                nextAlphaPosition = currPosition;
                while (nextAlphaPosition < fullLen)
                {
                    if (input[nextAlphaPosition] == '\r' || input[nextAlphaPosition] == '\n')
                    {
                        break;
                    }
                    if (!this.IsWhitespace(input[nextAlphaPosition]))
                    {
                        // The colon itself is not consumed here; the next call emits it as a Colon
                        // token.
                        if (input[nextAlphaPosition] == ':')
                        {
                            endedWithColon = true;
                            break;
                        }
                        if (!this.IsAlphaNumeric(input[nextAlphaPosition]))
                        {
                            break;
                        }
                        str += input[nextAlphaPosition];
                    }
                    nextAlphaPosition++;
                }
                if (!endedWithColon)
                {
                    // Without a following colon, the only bare word accepted is NaN, cased exactly
                    // so, and it becomes a NaN number token.
                    if (str == "NaN")
                    {
                        currPosition = nextAlphaPosition;
                        tokens.Add(new JsonDictionaryToken() { Type = JsonDictionaryTokenType.NumberValue, Value = Double.NaN });
                    }
                    else
                    {
                        throw new System.InvalidOperationException("invalidly formed name starting at position: " + currPosition);
                    }
                }
                else
                {
                    // The word becomes an ordinary string token, so the parser treats it like a
                    // quoted key.
                    currPosition = nextAlphaPosition;
                    tokens.Add(new JsonDictionaryToken() { Type = JsonDictionaryTokenType.StringValue, Value = str });
                }
                return currPosition;
            }

            // Anything else, such as a lone + or other symbol, ends lexing with an exception.
            throw new System.InvalidOperationException("unexpected character: " + curr + " at position: " + currPosition);
        }

        private bool IsAlphaNumeric(char curr)
        {
            return Char.IsLetterOrDigit(curr);
        }

        private bool IsAlpha(char curr)
        {
            // Char.IsLetter accepts non-ASCII letters as well, so those can also start a bare
            // word.
            return Char.IsLetter(curr);
        }

        private bool IsDigit(char curr)
        {
            // Only ASCII 0 to 9 count here, unlike Char.IsDigit, which also accepts other Unicode
            // decimal digits.
            return (curr == '0' ||
                    curr == '1' ||
                    curr == '2' ||
                    curr == '3' ||
                    curr == '4' ||
                    curr == '5' ||
                    curr == '6' ||
                    curr == '7' ||
                    curr == '8' ||
                    curr == '9');
        }

        private bool IsWhitespace(char v)
        {
            return (v == '\r' || v == '\n' || v == ' ' || v == '\t');
        }
        #endregion
    }

    /// <summary>
    /// internal class - not part of public API
    /// </summary>
    internal class JsonDictionaryToken
    {
        /// <summary>
        /// Gets or sets the JsonDictionaryTokenType
        /// </summary>
        public JsonDictionaryTokenType Type { get; set; }

        /// <summary>
        /// Gets or sets the Value
        /// </summary>
        public object Value { get; set; }
    }
}
