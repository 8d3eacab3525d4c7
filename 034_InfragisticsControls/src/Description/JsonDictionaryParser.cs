/*
 * Turns JSON text into a tree of JsonDictionaryObject, JsonDictionaryArray and JsonDictionaryValue
 * items. Parse lexes the whole string first, then recursive descent walks the token list: each
 * Parse method takes the index of its first token and returns the built item together with the
 * index just past its last token, and the caller continues from there. Each Matches method checks,
 * behind a bounds guard, only the type of the token at an index, and the Parse methods choose
 * their branch from those checks. Parse errors throw InvalidOperationException carrying a token
 * index, while lexer errors carry character positions.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Infragistics.Controls.Description
{
    /// <summary>
    /// internal class - not part of public API
    /// </summary>
    [EditorBrowsableAttribute( EditorBrowsableState.Never )]
    [DesignTimeVisibleAttribute(false)]
    public class JsonDictionaryParser
    {
        #region Public Methods
        /// <summary>
        /// Parses a JSON section into a POCO
        /// </summary>
        /// <param name="json_"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.DontObfuscate()]
        public JsonDictionaryItem Parse(string json_)
        {
            // A new lexer per call tokenizes the whole input before parsing starts, so a lexing
            // error throws before any tree is built.
            JsonDictionaryLexer lexer = new JsonDictionaryLexer();
            List<JsonDictionaryToken> tokens = lexer.Lex(json_);
            JsonDictionaryParseResult result = this.ParseTokens(tokens);

            // The top-level value must use up every token; for {} 1 the object ends at index 2 of
            // 3 tokens, so this throws.
            if (result.CurrPosition != tokens.Count)
            {
                throw new System.InvalidOperationException("content past expected end at: " + result.CurrPosition);
            }

            return result.Result;
        }

        #endregion

        #region Implementation
        private JsonDictionaryParseResult ParseTokens(List<JsonDictionaryToken> tokens)
        {
            // The first token picks the root kind, so the root may be an object, an array or a
            // single scalar such as 5 or "text".
            if (this.MatchesObject(tokens, 0, tokens.Count))
            {
                return this.ParseObject(tokens, 0, tokens.Count);
            }
            if (this.MatchesArray(tokens, 0, tokens.Count))
            {
                return this.ParseArray(tokens, 0, tokens.Count);
            }
            // With no tokens at all, every Matches check fails its bounds guard and ParseValue
            // throws expected json value at: 0.
            return this.ParseValue(tokens, 0, tokens.Count);
        }

        /// <summary>
        /// Handles scalars only; callers dispatch objects and arrays themselves before falling back
        /// to this.
        /// </summary>
        private JsonDictionaryParseResult ParseValue(List<JsonDictionaryToken> tokens, int currPosition, int fullLen)
        {
            if (this.MatchesString(tokens, currPosition, fullLen))
            {
                return this.ParseString(tokens, currPosition, fullLen);
            }
            if (this.MatchesNumber(tokens, currPosition, fullLen))
            {
                return this.ParseNumber(tokens, currPosition, fullLen);
            }
            if (this.MatchesBoolean(tokens, currPosition, fullLen))
            {
                return this.ParseBoolean(tokens, currPosition, fullLen);
            }
            if (this.MatchesNull(tokens, currPosition, fullLen))
            {
                return this.ParseNull(tokens, currPosition, fullLen);
            }

            throw new System.InvalidOperationException("expected json value at: " + currPosition);
        }

        private JsonDictionaryParseResult ParseNull(List<JsonDictionaryToken> tokens, int currPosition, int fullLen)
        {
            JsonDictionaryToken token = tokens[currPosition];
            currPosition++;

            if (token.Type != JsonDictionaryTokenType.NullValue)
            {
                throw new System.InvalidOperationException("expected null value at: " + currPosition);
            }

            // The lexer leaves a null token's Value unset, so the copied Value is null.
            JsonDictionaryValue val;
            val = new JsonDictionaryValue()
            {
                Value = token.Value,
                Type = JsonDictionaryValueType.NullValue
            };
            // CurrPosition now points at the token after the null, the same contract every Parse
            // method keeps.
            JsonDictionaryParseResult result;
            result = new JsonDictionaryParseResult()
            {
                Result = val,
                CurrPosition = currPosition
            };
            return result;
        }

        /// <summary>
        /// Like every Matches method, this returns false instead of indexing past the end, which
        /// lets callers probe at the end of the list.
        /// </summary>
        private bool MatchesNull(List<JsonDictionaryToken> tokens, int currPosition, int fullLen)
        {
            if (currPosition > fullLen - 1)
            {
                return false;
            }
            if (tokens[currPosition].Type == JsonDictionaryTokenType.NullValue)
            {
                return true;
            }

            return false;
        }

        private JsonDictionaryParseResult ParseBoolean(List<JsonDictionaryToken> tokens, int currPosition, int fullLen)
        {
            JsonDictionaryToken token = tokens[currPosition];
            currPosition++;

            if (token.Type != JsonDictionaryTokenType.TrueValue && token.Type != JsonDictionaryTokenType.FalseValue)
            {
                throw new System.InvalidOperationException("expected boolean at: " + currPosition);
            }

            // Value is the boxed bool the lexer stored.
            JsonDictionaryValue val;
            val = new JsonDictionaryValue()
            {
                Value = token.Value,
                Type = JsonDictionaryValueType.BooleanValue
            };
            JsonDictionaryParseResult result;
            result = new JsonDictionaryParseResult()
            {
                Result = val,
                CurrPosition = currPosition
            };
            return result;
        }

        /// <summary>
        /// True and false share one check, since both become BooleanValue items.
        /// </summary>
        private bool MatchesBoolean(List<JsonDictionaryToken> tokens, int currPosition, int fullLen)
        {
            if (currPosition > fullLen - 1)
            {
                return false;
            }
            if (tokens[currPosition].Type == JsonDictionaryTokenType.TrueValue || 
                tokens[currPosition].Type == JsonDictionaryTokenType.FalseValue)
            {
                return true;
            }

            return false;
        }

        private JsonDictionaryParseResult ParseNumber(List<JsonDictionaryToken> tokens, int currPosition, int fullLen)
        {
            JsonDictionaryToken token = tokens[currPosition];
            currPosition++;

            if (token.Type != JsonDictionaryTokenType.NumberValue)
            {
                throw new System.InvalidOperationException("expected number at: " + currPosition);
            }

            // Value is the boxed double from the lexer, which is NaN for a bare NaN word.
            JsonDictionaryValue val;
            val = new JsonDictionaryValue()
            {
                Value = token.Value,
                Type = JsonDictionaryValueType.NumberValue
            };
            JsonDictionaryParseResult result;
            result = new JsonDictionaryParseResult()
            {
                Result = val,
                CurrPosition = currPosition
            };
            return result;
        }

        private bool MatchesNumber(List<JsonDictionaryToken> tokens, int currPosition, int fullLen)
        {
            if (currPosition > fullLen - 1)
            {
                return false;
            }
            if (tokens[currPosition].Type == JsonDictionaryTokenType.NumberValue)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Elements are collected in a list and copied to Items at the end; the loop stops at the
        /// matching ] or at the end of the tokens.
        /// </summary>
        private JsonDictionaryParseResult ParseArray(List<JsonDictionaryToken> tokens, int currPosition, int fullLen)
        {
            JsonDictionaryArray obj = new JsonDictionaryArray();

            if (tokens[currPosition].Type == JsonDictionaryTokenType.LeftSquareBracket)
            {
                currPosition++;
            }
            else
            {
                throw new System.InvalidOperationException("expected left square bracket at: " + currPosition);
            }

            List<JsonDictionaryItem> values = new List<JsonDictionaryItem>();
            while (currPosition < fullLen)
            {
                if (tokens[currPosition].Type == JsonDictionaryTokenType.RightSquareBracket)
                {
                    break;
                }

                // Commas are skipped wherever they occur instead of being required between
                // elements, so [1 2] and [1,,2] both give two items.
                if (this.MatchesComma(tokens, currPosition, fullLen))
                {
                    currPosition++;
                    continue;
                }

                JsonDictionaryParseResult item;
                // Nested arrays and objects recurse, and their returned position resumes this loop
                // past the whole nested structure: for [[1],2] the outer call starts at 0, the
                // inner call at 1 returns 4, the comma at 4 is skipped, 2 is read at 5 and the
                // loop stops at ] at 6.
                if (this.MatchesArray(tokens, currPosition, fullLen))
                {
                    item = this.ParseArray(tokens, currPosition, fullLen);
                }
                else if (this.MatchesObject(tokens, currPosition, fullLen))
                {
                    item = this.ParseObject(tokens, currPosition, fullLen);
                }
                else
                {
                    item = this.ParseValue(tokens, currPosition, fullLen);
                }
                values.Add(item.Result);
                currPosition = item.CurrPosition;
            }

            // The token at the stop position must be ], which is consumed so the caller continues
            // after the array.
            if (tokens[currPosition].Type == JsonDictionaryTokenType.RightSquareBracket)
            {
                currPosition++;
            }
            else
            {
                throw new System.InvalidOperationException("expected right curly brace at: " + currPosition);
            }

            obj.Items = values.ToArray();
            JsonDictionaryParseResult result;
            result = new JsonDictionaryParseResult()
            {
                Result = obj,
                CurrPosition = currPosition
            };
            return result;
        }

        private bool MatchesComma(List<JsonDictionaryToken> tokens, int currPosition, int fullLen)
        {
            if (currPosition > fullLen - 1)
            {
                return false;
            }
            if (tokens[currPosition].Type == JsonDictionaryTokenType.Comma)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Members are stored through the indexer, which records each new key in first-seen order.
        /// </summary>
        private JsonDictionaryParseResult ParseObject(List<JsonDictionaryToken> tokens, int currPosition, int fullLen)
        {
            JsonDictionaryObject obj = new JsonDictionaryObject();

            if (JsonDictionaryTokenType.LeftCurlyBracket == tokens[currPosition].Type)
            {
                currPosition++;
            }
            else
            {
                throw new System.InvalidOperationException("expected left curly brace at: " + currPosition);
            }

            // Each pass consumes either a comma or one whole name, colon and value member; the
            // closing } breaks out without being consumed.
            while (currPosition < fullLen)
            {
                if (tokens[currPosition].Type == JsonDictionaryTokenType.RightCurlyBracket)
                {
                    break;
                }

                // As in arrays, commas between members are skipped instead of required.
                if (this.MatchesComma(tokens, currPosition, fullLen))
                {
                    currPosition++;
                    continue;
                }
                // A member name is any string token, whether quoted or a bare word the lexer
                // turned into a string, and it is unescaped like any string value.
                if (this.MatchesString(tokens, currPosition, fullLen))
                {
                    JsonDictionaryParseResult result = this.ParseString(tokens, currPosition, fullLen);
                    // ParseString always returns a JsonDictionaryValue, so this cast holds; its
                    // Value is the unescaped name.
                    JsonDictionaryValue name = (JsonDictionaryValue)result.Result;
                    currPosition = result.CurrPosition;

                    // A name must be followed directly by a colon, or this throws with the index
                    // of the token after the name.
                    if (this.MatchesColon(tokens, currPosition, fullLen))
                    {
                        currPosition++;

                        JsonDictionaryParseResult item;
                        if (this.MatchesObject(tokens, currPosition, fullLen))
                        {
                            item = this.ParseObject(tokens, currPosition, fullLen);
                        }
                        else if (this.MatchesArray(tokens, currPosition, fullLen))
                        {
                            item = this.ParseArray(tokens, currPosition, fullLen);
                        }
                        else
                        {
                            item = this.ParseValue(tokens, currPosition, fullLen);
                        }
                        currPosition = item.CurrPosition;
                        // Assigning through the indexer means a repeated key keeps its first place
                        // in key order but takes the last value: {"a":1,"b":2,"a":3} gives keys a
                        // and b, with a equal to 3.
                        obj[(string)name.Value] = item.Result;
                    }
                    else
                    {
                        throw new System.InvalidOperationException("expected colon after name in object at: " + currPosition);
                    }
                }
                else
                {
                    // Any other token where a name is expected, such as a number or a bracket,
                    // throws here.
                    throw new System.InvalidOperationException("expected name or end of object at: " + currPosition);
                }
            }

            // The closing } is consumed so the returned position points past the object.
            if (tokens[currPosition].Type == JsonDictionaryTokenType.RightCurlyBracket)
            {
                currPosition++;
            }
            else
            {
                throw new System.InvalidOperationException("expected right curly brace at: " + currPosition);
            }
            JsonDictionaryParseResult result_;
            result_ = new JsonDictionaryParseResult()
            {
                Result = obj,
                CurrPosition = currPosition
            };
            return result_;
            
        }

        private bool MatchesColon(List<JsonDictionaryToken> tokens, int currPosition, int fullLen)
        {
            if (currPosition > fullLen - 1)
            {
                return false;
            }
            if (tokens[currPosition].Type == JsonDictionaryTokenType.Colon)
            {
                return true;
            }

            return false;
        }

        private JsonDictionaryParseResult ParseString(List<JsonDictionaryToken> tokens, int currPosition, int fullLen)
        {
            JsonDictionaryToken token = tokens[currPosition];
            currPosition++;

            if (token.Type != JsonDictionaryTokenType.StringValue)
            {
                throw new System.InvalidOperationException("expected string at: " + currPosition);
            }

            JsonDictionaryValue val;
            // String values are unescaped here, once, from the raw text the lexer kept between the
            // quotes.
            val = new JsonDictionaryValue()
            {
                Value = JsonDictionaryItem.Unescape((string)token.Value),
                Type = JsonDictionaryValueType.StringValue
            };
            JsonDictionaryParseResult result;
            result = new JsonDictionaryParseResult()
            {
                Result = val,
                CurrPosition = currPosition
            };
            return result;
        }

        private bool MatchesString(List<JsonDictionaryToken> tokens, int currPosition, int fullLen)
        {
            if (currPosition > fullLen - 1)
            {
                return false;
            }
            if (tokens[currPosition].Type == JsonDictionaryTokenType.StringValue)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// MatchesArray and MatchesObject look only at the opening bracket; whether the bracket is
        /// closed is checked later in ParseArray or ParseObject.
        /// </summary>
        private bool MatchesArray(List<JsonDictionaryToken> tokens, int currPosition, int fullLen)
        {
            if (currPosition > fullLen - 1)
            {
                return false;
            }
            if (tokens[currPosition].Type == JsonDictionaryTokenType.LeftSquareBracket)
            {
                return true;
            }

            return false;
        }

        private bool MatchesObject(List<JsonDictionaryToken> tokens, int currPosition, int fullLen)
        {
            if (currPosition > fullLen - 1)
            {
                return false;
            }
            if (JsonDictionaryTokenType.LeftCurlyBracket == tokens[currPosition].Type)
            {
                return true;
            }

            return false;
        }
        #endregion
    }

    /// <summary>
    /// internal class - not part of public API
    /// </summary>
    internal class JsonDictionaryParseResult 
    {
        /// <summary>
        /// Gets or sets the Result
        /// </summary>
        public JsonDictionaryItem Result { get; set; }

        /// <summary>
        /// Gets or sets the CurrPosition
        /// </summary>
        public int CurrPosition { get; set; }
    }
}
