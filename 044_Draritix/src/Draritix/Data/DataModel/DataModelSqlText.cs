/*
 * Tokenises SQL expression text and rewrites it into portable, comparable or literal forms.
 * ToPortable, Normalise and TryGetLiteral all start from Tokenize, where a null result means the
 * text could not be tokenised. They then pass the tokens through StripCasts, which removes "::"
 * casts in strict or lenient mode, and ToPortable and Normalise also pass them through
 * RewriteAnyArray. ToPortable checks each token against the keyword, operator and column sets and
 * tidies parentheses before Join rebuilds the text. Normalise and TryGetLiteral reduce the tokens
 * to a flat comparison string or a single constant. NormaliseSource works on raw characters
 * instead of tokens, folding case and whitespace outside quotes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Draritix.Data.DataModel;

public static class DataModelSqlText
{
    /// <summary>
    /// Text keeps the source spelling, so String tokens still carry their outer single quotes and
    /// doubled inner quotes, and QuotedIdentifier tokens keep their double quotes.
    /// </summary>
    private readonly record struct Token(TokenKind Type, string Text);

    /// <summary>
    /// The comparer is ordinal, so callers lowercase a word before looking it up.
    /// </summary>
    private static readonly HashSet<string> Keywords = new HashSet<string>(StringComparer.Ordinal)
    {
        "and",
        "or",
        "not",
        "in",
        "between",
        "like",
        "is",
        "null",
        "true",
        "false"
    };

    /// <summary>
    /// Apart from ~~ and !~~, which ToPortable rewrites, any operator outside this set makes
    /// ToPortable return null.
    /// </summary>
    private static readonly HashSet<string> PortableOperators = new HashSet<string>(StringComparer.Ordinal)
    {
        "=",
        "<>",
        "!=",
        "<",
        ">",
        "<=",
        ">=",
        "+",
        "-",
        "*",
        "/",
        "%"
    };

    /// <summary>
    /// Strict StripCasts drops casts to these types without looking at the value being cast.
    /// </summary>
    private static readonly HashSet<string> TextTypes = new HashSet<string>(StringComparer.Ordinal)
    {
        "text",
        "character varying",
        "varchar",
        "character",
        "bpchar",
        "char",
        "name"
    };

    /// <summary>
    /// Strict StripCasts drops casts to these types only for a non-array cast of a number, a ")" or
    /// a string that parses as a decimal.
    /// </summary>
    private static readonly HashSet<string> NumericTypes = new HashSet<string>(StringComparer.Ordinal)
    {
        "numeric",
        "integer",
        "bigint",
        "smallint",
        "double precision",
        "real",
        "int",
        "int2",
        "int4",
        "int8",
        "decimal"
    };

    /// <summary>
    /// Words that continue a type name and are joined to it with a space, so "::double precision"
    /// and "::timestamp without time zone" each read as one name.
    /// </summary>
    private static readonly HashSet<string> TypeNameWords = new HashSet<string>(StringComparer.Ordinal)
    {
        "varying",
        "precision",
        "without",
        "with",
        "time",
        "zone"
    };

    /// <summary>
    /// Tokenize takes the first entry that matches at the current position, so longer spellings
    /// must stay ahead of their prefixes; with "&lt;" listed first, "a &lt;&gt; b" would split into
    /// "&lt;" and "&gt;".
    /// </summary>
    private static readonly string[] Operators = new string[28]
    {
        "!~~*",
        "!~~",
        "~~*",
        "::",
        "<>",
        "<=",
        ">=",
        "!=",
        "~~",
        "||",
        "!~",
        "~*",
        "=",
        "<",
        ">",
        "+",
        "-",
        "*",
        "/",
        "%",
        "~",
        "^",
        "|",
        "&",
        "#",
        "@",
        "!",
        "."
    };

    /// <summary>
    /// Identifier also holds keywords, type names and the "like" and "not like" replacements;
    /// brackets get their own kinds so the array handling can find them.
    /// </summary>
    private enum TokenKind
    {
        String,
        Number,
        Identifier,
        QuotedIdentifier,
        Operator,
        OpenParen,
        CloseParen,
        OpenBracket,
        CloseBracket,
        Comma
    }

    /// <summary>
    /// Returns null unless the text can be written with string and number literals, the listed
    /// keywords and operators, parentheses, commas and the given column names. Example:
    /// "(status)::text = 'a'::text" with columns {status} loses both text casts, "(status)" is
    /// unwrapped, and the result is "status = 'a'". A null columns set rejects every identifier
    /// that is not a keyword.
    /// </summary>
    public static string? ToPortable(string text, ICollection<string>? columns)
    {
        List<Token> list = Tokenize(text);
        if (list == null || list.Count == 0)
        {
            // Whitespace-only text tokenises to an empty list and is treated like untokenisable
            // text.
            return null;
        }

        // Strict mode fails on any cast other than the allowed text and numeric ones, so such an
        // expression has no portable form.
        list = StripCasts(list, lenient: false);
        if (list == null)
        {
            return null;
        }

        // Runs before the token check so that ANY/ARRAY forms become in lists instead of failing
        // on their identifiers and bracket tokens.
        list = RewriteAnyArray(list);
        for (int i = 0; i < list.Count; i++)
        {
            Token item = list[i];
            switch (item.Type)
            {
                case TokenKind.String:
                case TokenKind.Number:
                case TokenKind.OpenParen:
                case TokenKind.CloseParen:
                case TokenKind.Comma:
                    break;
                case TokenKind.Identifier:
                    {
                        string word = item.Text.ToLowerInvariant();
                        if (Keywords.Contains(word))
                        {
                            list[i] = new Token(TokenKind.Identifier, word);
                            break;
                        }

                        // A column name is accepted only when "(" does not directly follow it, so
                        // a call whose name matches a column is still rejected. The lookup uses
                        // the collection's own Contains with the original spelling.
                        if (columns != null && columns.Contains(item.Text) && (i + 1 >= list.Count || list[i + 1].Type != TokenKind.OpenParen))
                        {
                            break;
                        }

                        return null;
                    }
                case TokenKind.Operator:
                    if (item.Text == "~~")
                    {
                        // Emitted as an Identifier so that Join prints it as a word; "not like" is
                        // one token that contains a space.
                        list[i] = new Token(TokenKind.Identifier, "like");
                        break;
                    }

                    if (item.Text == "!~~")
                    {
                        list[i] = new Token(TokenKind.Identifier, "not like");
                        break;
                    }

                    if (!PortableOperators.Contains(item.Text))
                    {
                        return null;
                    }

                    break;
                // QuotedIdentifier and bracket tokens end up here, so quoted names and arrays left
                // after RewriteAnyArray make the text non-portable.
                default:
                    return null;
            }
        }

        // First drops parentheses around a single literal or name, then drops parentheses that
        // wrap the whole expression.
        list = UnwrapSimpleParens(list);
        list = StripOuterParens(list);
        return Join(list);
    }

    /// <summary>
    /// Builds a comparison form, not runnable SQL, and joins the tokens with single spaces.
    /// Example: "(A)::text != 'X'" becomes "a &lt;&gt; 'X'" because the cast and the parentheses
    /// go, A is lowercased and != becomes &lt;&gt;.
    /// </summary>
    public static string Normalise(string? text)
    {
        List<Token> list = Tokenize(text);
        if (list == null)
        {
            // Untokenisable text is compared as its trimmed original, and null gives an empty
            // string.
            return (text ?? "").Trim();
        }

        // Strict stripping is tried first because it turns numeric-looking strings into numbers.
        // If it fails, lenient stripping drops every cast, and a "::" with no type name also
        // discards every token after it.
        list = RewriteAnyArray(StripCasts(list, lenient: false) ?? StripCasts(list, lenient: true));
        StringBuilder stringBuilder = new StringBuilder();
        foreach (Token item in list)
        {
            if (item.Type == TokenKind.OpenParen || item.Type == TokenKind.CloseParen)
            {
                continue;
            }

            string word = ((item.Type != TokenKind.String && item.Type != TokenKind.QuotedIdentifier) ? ((item.Type == TokenKind.Operator && item.Text == "~~") ? "like" : ((item.Type == TokenKind.Operator && item.Text == "!~~") ? "not like" : ((item.Type != TokenKind.Operator || !(item.Text == "!=")) ? item.Text.ToLowerInvariant() : "<>"))) : item.Text);
            if (stringBuilder.Length > 0)
            {
                stringBuilder.Append(' ');
            }

            stringBuilder.Append(word);
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Example: "  SELECT  'A  B' ;" becomes "select 'A  B'": the text is trimmed, one trailing
    /// semicolon is removed, and outside quotes it is lowercased and each whitespace run becomes
    /// one space.
    /// </summary>
    public static string NormaliseSource(string? text)
    {
        string source = (text ?? "").Trim();
        if (source.EndsWith(";", StringComparison.Ordinal))
        {
            source = source.Substring(0, source.Length - 1).TrimEnd();
        }

        StringBuilder stringBuilder = new StringBuilder(source.Length);
        char? quote = null;
        // A space is written only before the next character outside quotes, and only once output
        // exists. Runs of whitespace therefore collapse and nothing is added at the end.
        bool pendingSpace = false;
        string chars = source;
        for (int i = 0; i < chars.Length; i++)
        {
            char ch = chars[i];
            // Inside quotes characters are copied unchanged. The next matching quote ends the run,
            // and a doubled quote ends the run and reopens it, which gives the same output.
            if (quote.HasValue)
            {
                stringBuilder.Append(ch);
                int? quoteCode = quote;
                if (ch == quoteCode.GetValueOrDefault() && quoteCode.HasValue)
                {
                    quote = null;
                }
            }
            else if (char.IsWhiteSpace(ch))
            {
                pendingSpace = stringBuilder.Length > 0;
            }
            else
            {
                if (pendingSpace)
                {
                    stringBuilder.Append(' ');
                    pendingSpace = false;
                }

                // The quote is recorded here and appended below, so the quoted branch applies from
                // the next character on.
                if (ch == '\'' || ch == '"')
                {
                    quote = ch;
                }

                stringBuilder.Append(char.ToLowerInvariant(ch));
            }
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Succeeds only when the expression reduces to one constant: a string with its quotes removed
    /// and '' turned into ', a decimal, or true/false in any case. Parentheses are ignored, so
    /// "('-5'::numeric)" gives decimal -5 and "-(3)" gives -3. On failure, value stays null.
    /// </summary>
    public static bool TryGetLiteral(string? text, out object? value)
    {
        value = null;
        List<Token> list = Tokenize(text);
        if (list == null)
        {
            return false;
        }

        // The order matters: strict stripping turns "'5'::numeric" into decimal 5, while lenient
        // stripping alone would return the string "5".
        list = StripCasts(list, lenient: false) ?? StripCasts(list, lenient: true);
        list = list.Where((Token t) => t.Type != TokenKind.OpenParen && t.Type != TokenKind.CloseParen).ToList();
        // Tokenize reads a leading minus as a separate operator, so it is merged back into the
        // number here.
        if (list.Count == 2 && list[0].Type == TokenKind.Operator && list[0].Text == "-" && list[1].Type == TokenKind.Number)
        {
            list = new List<Token> {
            new Token(TokenKind.Number, "-" + list[1].Text)
        };
        }

        if (list.Count != 1)
        {
            return false;
        }

        Token token = list[0];
        switch (token.Type)
        {
            case TokenKind.String:
                value = token.Text.Substring(1, token.Text.Length - 2).Replace("''", "'");
                return true;
            case TokenKind.Number:
                // NumberStyles.Float accepts exponent forms such as "1e5". A token such as "1.2.3"
                // fails to parse, and the method returns false.
                if (decimal.TryParse(token.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out var result))
                {
                    value = result;
                    return true;
                }

                break;
            case TokenKind.Identifier:
                if (token.Text.Equals("true", StringComparison.OrdinalIgnoreCase))
                {
                    value = true;
                    return true;
                }

                if (token.Text.Equals("false", StringComparison.OrdinalIgnoreCase))
                {
                    value = false;
                    return true;
                }

                break;
        }

        return false;
    }

    /// <summary>
    /// Returns null for null text, an unterminated string or quoted name, letters directly followed
    /// by a single quote, or a character that starts no known token. Whitespace only separates
    /// tokens and is not kept.
    /// </summary>
    private static List<Token>? Tokenize(string? source)
    {
        string text = source;
        if (text == null)
        {
            return null;
        }

        List<Token> list = new List<Token>();
        int i = 0;
        while (i < text.Length)
        {
            char ch = text[i];
            if (char.IsWhiteSpace(ch))
            {
                i++;
                continue;
            }

            // A doubled quote is skipped as part of the literal, so "'it''s'" is a single String
            // token.
            if (ch == '\'')
            {
                int start = i;
                bool closed = false;
                for (i++; i < text.Length; i++)
                {
                    if (text[i] != '\'')
                    {
                        continue;
                    }

                    if (i + 1 < text.Length && text[i + 1] == '\'')
                    {
                        i++;
                        continue;
                    }

                    i++;
                    closed = true;
                    break;
                }

                if (!closed)
                {
                    return null;
                }

                list.Add(new Token(TokenKind.String, text.Substring(start, i - start)));
                continue;
            }

            // A name ends at the next double quote, so "a""b" written in double quotes becomes two
            // QuotedIdentifier tokens.
            if (ch == '"')
            {
                int end = text.IndexOf('"', i + 1);
                if (end < 0)
                {
                    return null;
                }

                list.Add(new Token(TokenKind.QuotedIdentifier, text.Substring(i, end - i + 1)));
                i = end + 1;
                continue;
            }

            // A number starts only at a digit, so ".5" reads as the operator "." then 5, and "-5"
            // as "-" then 5. Dots are accepted anywhere in the run.
            if (char.IsDigit(ch))
            {
                int start = i;
                while (i < text.Length && (char.IsDigit(text[i]) || text[i] == '.'))
                {
                    i++;
                }

                // The exponent is read only if e is followed by a digit or sign; i += 2 steps past
                // both characters. So "2e" stays the number 2 followed by the identifier e.
                if (i < text.Length && (text[i] == 'e' || text[i] == 'E') && i + 1 < text.Length && (char.IsDigit(text[i + 1]) || text[i + 1] == '-' || text[i + 1] == '+'))
                {
                    i += 2;
                    while (i < text.Length && char.IsDigit(text[i]))
                    {
                        i++;
                    }
                }

                list.Add(new Token(TokenKind.Number, text.Substring(start, i - start)));
                continue;
            }

            if (char.IsLetter(ch) || ch == '_')
            {
                int start = i;
                while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || text[i] == '$'))
                {
                    i++;
                }

                // Letters directly followed by a single quote make the whole text untokenisable
                // instead of yielding an identifier and a separate string.
                if (i < text.Length && text[i] == '\'')
                {
                    return null;
                }

                list.Add(new Token(TokenKind.Identifier, text.Substring(start, i - start)));
                continue;
            }

            switch (ch)
            {
                case '(':
                    list.Add(new Token(TokenKind.OpenParen, "("));
                    i++;
                    continue;
                case ')':
                    list.Add(new Token(TokenKind.CloseParen, ")"));
                    i++;
                    continue;
                case ',':
                    list.Add(new Token(TokenKind.Comma, ","));
                    i++;
                    continue;
                case '[':
                    list.Add(new Token(TokenKind.OpenBracket, "["));
                    i++;
                    continue;
                case ']':
                    list.Add(new Token(TokenKind.CloseBracket, "]"));
                    i++;
                    continue;
            }

            // The first listed operator that matches ordinally at position i is taken.
            string op = Operators.FirstOrDefault((string m) => string.CompareOrdinal(text, i, m, 0, m.Length) == 0);
            if (op == null)
            {
                return null;
            }

            list.Add(new Token(TokenKind.Operator, op));
            i += op.Length;
        }

        return list;
    }

    /// <summary>
    /// Each "::" consumes its type name, any following TypeNameWords, a parenthesised modifier and
    /// a "[]" suffix. Lenient mode drops every cast. Strict mode drops only the allowed casts and
    /// returns null for any other.
    /// </summary>
    private static List<Token>? StripCasts(List<Token> tokens, bool lenient)
    {
        List<Token> list = new List<Token>(tokens.Count);
        int i = 0;
        while (i < tokens.Count)
        {
            Token token = tokens[i];

            if (token.Type != TokenKind.Operator || !(token.Text == "::"))
            {
                list.Add(token);
                i++;
                continue;
            }

            i++;
            if (i >= tokens.Count || tokens[i].Type != TokenKind.Identifier)
            {
                if (!lenient)
                {
                    return null;
                }

                return list;
            }

            StringBuilder stringBuilder = new StringBuilder(tokens[i].Text.ToLowerInvariant());

            i++;
            while (i < tokens.Count && tokens[i].Type == TokenKind.Identifier && TypeNameWords.Contains(tokens[i].Text.ToLowerInvariant()))
            {
                stringBuilder.Append(' ').Append(tokens[i].Text.ToLowerInvariant());
                i++;
            }

            // A modifier such as "(10,2)" is skipped up to and including the first ")".
            if (i < tokens.Count && tokens[i].Type == TokenKind.OpenParen)
            {
                while (i < tokens.Count && tokens[i].Type != TokenKind.CloseParen)
                {
                    i++;
                }

                i++;
            }

            // In strict mode an array cast to a numeric type is rejected, but an array cast to a
            // text type is still dropped, because TextTypes is checked first.
            bool isArray = false;
            if (i + 1 < tokens.Count && tokens[i].Type == TokenKind.OpenBracket && tokens[i + 1].Type == TokenKind.CloseBracket)
            {
                isArray = true;
                i += 2;
            }

            if (!lenient)
            {
                string typeName = stringBuilder.ToString();
                // When the operand is parenthesised, the last kept token is its ")", and a numeric
                // cast of it is accepted without looking inside.
                Token? previous = ((list.Count > 0) ? new Token?(list[list.Count - 1]) : null);
                if (TextTypes.Contains(typeName))
                {
                    continue;
                }

                if (NumericTypes.Contains(typeName) && !isArray && previous.HasValue)
                {
                    if (previous.Value.Type == TokenKind.Number || previous.Value.Type == TokenKind.CloseParen)
                    {
                        continue;
                    }

                    // The string becomes a Number token only if it parses with just a sign and a
                    // decimal point. For example, "'1e3'::numeric" does not parse, and strict mode
                    // returns null.
                    if (previous.Value.Type == TokenKind.String)
                    {
                        string text = previous.Value.Text.Substring(1, previous.Value.Text.Length - 2);
                        if (decimal.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var result))
                        {
                            list[^1] = new Token(TokenKind.Number, text);
                            continue;
                        }
                    }
                }

                return null;
            }
        }

        return list;
    }

    /// <summary>
    /// Rewrites "= ANY (ARRAY[a, b])" as "in (a, b)" and "&lt;&gt; ALL (ARRAY[a, b])" as "not in
    /// (a, b)", matching any, all and array in any case. The ")" count after the first "]" must
    /// equal the "(" count before ARRAY; otherwise the tokens are copied unchanged.
    /// </summary>
    private static List<Token> RewriteAnyArray(List<Token> tokens)
    {
        List<Token> list = new List<Token>(tokens.Count);
        int i = 0;
        while (i < tokens.Count)
        {
            Token token = tokens[i];
            if (token.Type == TokenKind.Operator && (token.Text == "=" || token.Text == "<>") && i + 1 < tokens.Count && tokens[i + 1].Type == TokenKind.Identifier)
            {
                string text = tokens[i + 1].Text.ToLowerInvariant();
                if ((token.Text == "=" && text == "any") || (token.Text == "<>" && text == "all"))
                {
                    int start = i + 2;
                    int openCount = 0;
                    while (start < tokens.Count && tokens[start].Type == TokenKind.OpenParen)
                    {
                        openCount++;
                        start++;
                    }

                    if (openCount > 0 && start + 1 < tokens.Count && tokens[start].Type == TokenKind.Identifier && tokens[start].Text.Equals("array", StringComparison.OrdinalIgnoreCase) && tokens[start + 1].Type == TokenKind.OpenBracket)
                    {
                        // FindIndex returns -1 when no "]" follows, and the closeIndex > 0 checks
                        // keep that from counting as a match.
                        int closeIndex = tokens.FindIndex(start + 2, (Token n) => n.Type == TokenKind.CloseBracket);
                        int j = closeIndex + 1;
                        int closeCount = 0;
                        while (closeIndex > 0 && j < tokens.Count && closeCount < openCount && tokens[j].Type == TokenKind.CloseParen)
                        {
                            closeCount++;
                            j++;
                        }

                        if (closeIndex > 0 && closeCount == openCount)
                        {
                            if (token.Text == "<>")
                            {
                                list.Add(new Token(TokenKind.Identifier, "not"));
                            }

                            list.Add(new Token(TokenKind.Identifier, "in"));
                            list.Add(new Token(TokenKind.OpenParen, "("));
                            list.AddRange(tokens.GetRange(start + 2, closeIndex - start - 2));
                            list.Add(new Token(TokenKind.CloseParen, ")"));
                            // Resumes after the last matched ")", so ANY, ARRAY and the brackets
                            // never reach the output.
                            i = j;
                            continue;
                        }
                    }
                }
            }

            list.Add(token);
            i++;
        }

        return list;
    }

    /// <summary>
    /// Replaces "( x )" with x when x is a single string, number or identifier, so "not (flag)"
    /// becomes "not flag". After the lowercase identifier in the parentheses stay, so "in ('a')" is
    /// still a list.
    /// </summary>
    private static List<Token> UnwrapSimpleParens(List<Token> tokens)
    {
        List<Token> list = new List<Token>(tokens.Count);
        for (int i = 0; i < tokens.Count; i++)
        {
            if (tokens[i].Type == TokenKind.OpenParen && i + 2 < tokens.Count && tokens[i + 2].Type == TokenKind.CloseParen)
            {
                TokenKind inner = tokens[i + 1].Type;
                if ((inner == TokenKind.String || inner == TokenKind.Number || inner == TokenKind.Identifier) && (i <= 0 || tokens[i - 1].Type != TokenKind.Identifier || !(tokens[i - 1].Text == "in")))
                {
                    list.Add(tokens[i + 1]);
                    i += 2;
                    continue;
                }
            }

            list.Add(tokens[i]);
        }

        return list;
    }

    /// <summary>
    /// Removes an outer pair only when the depth stays above zero over every token before the last.
    /// So "((a = 1))" becomes "a = 1", but "(a) = (b)" is left as it is.
    /// </summary>
    private static List<Token> StripOuterParens(List<Token> tokens)
    {
        while (tokens.Count > 2 && tokens[0].Type == TokenKind.OpenParen && tokens[tokens.Count - 1].Type == TokenKind.CloseParen)
        {
            int depth = 0;
            bool enclosesAll = true;
            for (int i = 0; i < tokens.Count - 1; i++)
            {
                depth += ((tokens[i].Type == TokenKind.OpenParen) ? 1 : ((tokens[i].Type == TokenKind.CloseParen) ? (-1) : 0));
                if (depth == 0)
                {
                    enclosesAll = false;
                    break;
                }
            }

            if (!enclosesAll)
            {
                break;
            }

            tokens = tokens.GetRange(1, tokens.Count - 2);
        }

        return tokens;
    }

    /// <summary>
    /// Puts no space after "(" or before ")" and ",", so the tokens of a list join as "in ('a',
    /// 'b')".
    /// </summary>
    private static string Join(List<Token> tokens)
    {
        StringBuilder stringBuilder = new StringBuilder();
        for (int i = 0; i < tokens.Count; i++)
        {
            Token token = tokens[i];
            if (i > 0 && tokens[i - 1].Type != TokenKind.OpenParen && token.Type != TokenKind.CloseParen && token.Type != TokenKind.Comma)
            {
                stringBuilder.Append(' ');
            }

            stringBuilder.Append(token.Text);
        }

        return stringBuilder.ToString();
    }
}
