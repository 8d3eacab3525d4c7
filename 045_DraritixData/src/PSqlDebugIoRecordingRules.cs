using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace Draritix.Data
{
    /// <summary>
    /// What the recording may keep from a client answer and what it has to leave out, in pure code so it
    /// can be checked without a socket.
    /// </summary>
    public static class PSqlDebugIoRecordingRules
    {
        /// <summary>
        /// Matches one name=value pair that follows a question mark or ampersand; the fragment
        /// after a number sign is never part of a value, so it is left as it stands.
        /// </summary>
        private static readonly Regex QueryPartPattern = new Regex(
            "(?<=[?&])(?<name>[^=&#]+)=(?<value>[^&#]*)",
            RegexOptions.Compiled | RegexOptions.CultureInvariant);

        /// <summary>
        /// Matches a JSON string field whose name contains a secret word; the value allows escaped
        /// characters, so an escaped quote does not end it early.
        /// </summary>
        private static readonly Regex SecretFieldPattern = new Regex(
            "\"(?<name>[A-Za-z0-9_\\-]*(token|secret|password|passwd|pwd|api_?key|apikey|credential|cookie|session_?id)[A-Za-z0-9_\\-]*)\"\\s*:\\s*\"(?<value>(\\\\.|[^\"\\\\])*)\"",
            RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

        /// <summary>
        /// These are dropped by name whatever their value, because their names contain no secret
        /// word that IsSecretName would catch.
        /// </summary>
        private static readonly System.Collections.Generic.HashSet<string> DroppedHeaders =
            new System.Collections.Generic.HashSet<string>(System.StringComparer.OrdinalIgnoreCase)
        {
            "Authorization",
            "Proxy-Authorization",
            "Cookie",
            "Set-Cookie",
            "Set-Cookie2",
            "WWW-Authenticate",
            "Proxy-Authenticate"
        };

        public const string LeftOut = "[left out of the recording]";

        /// <summary>
        /// Replaces the values of every part of a query string that names a secret, so a password in the
        /// address is not written down. The names are kept.
        /// </summary>
        /// <param name="url">Url</param>
        public static string MaskUrl(string url)
        {
            if (url == null || url.IndexOf('?') < 0)
            {
                return url;
            }

            return QueryPartPattern.Replace(
                url,
                delegate(Match match)
                {
                    // Hyphens become underscores so a name like api-key meets the api_?key part of
                    // the secret name pattern, as api_key does.
                    string name = System.Uri.UnescapeDataString(match.Groups["name"].Value).Replace('-', '_');

                    // A parameter named code is masked as well, compared on the raw name, since
                    // its name holds no secret word.
                    if (PSqlDebugMask.IsSecretName(name) || string.Equals(
                            match.Groups["name"].Value,
                            "code",
                            StringComparison.OrdinalIgnoreCase))
                    {
                        // The mask is escaped so the address stays valid; the raw name is kept, so
                        // a pair a=1 with a secret name becomes a= followed by the escaped mask.
                        return match.Groups["name"].Value + "=" + System.Uri.EscapeDataString(LeftOut);
                    }
                    return match.Value;
                });
        }

        /// <summary>
        /// Drops the authentication headers and every header whose name names a secret.
        /// </summary>
        /// <param name="headers">Headers</param>
        public static System.Collections.Generic.Dictionary<string, string> FilterHeaders(
            System.Collections.Generic.IDictionary<string, string> headers)
        {
            if (headers == null)
            {
                return null;
            }

            // Keys are case-insensitive, so two headers differing only in case keep the later
            // value.
            var result = new System.Collections.Generic.Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);

            foreach (var pair in headers)
            {
                if (DroppedHeaders.Contains(pair.Key)
                    ||
                    PSqlDebugMask.IsSecretName(pair.Key.Replace('-', '_')))
                {
                    continue;
                }
                // The indexer overwrites, so a duplicate key never throws.
                result[pair.Key] = pair.Value;
            }
            return result;
        }

        /// <summary>
        /// Masks the value of every kept field that names a secret.
        /// </summary>
        /// <param name="text">Text</param>
        /// <param name="leftOut">Whether something was taken out</param>
        public static string MaskAnswer(string text, out bool leftOut)
        {
            leftOut = false;

            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            bool any = false;

            string result = SecretFieldPattern.Replace(
                text,
                delegate(Match match)
                {
                    any = true;
                    // The field is rewritten in a fixed form with one space after the colon, so
                    // the original spacing around the colon is not kept.
                    return "\"" + match.Groups["name"].Value + "\": \"" + LeftOut + "\"";
                });

            leftOut = any;
            return result;
        }

        /// <summary>
        /// The body as text, with the value of every field that names a secret masked.
        /// </summary>
        /// <param name="body">Body</param>
        public static string MaskBody(object body)
        {
            // Bytes are read as UTF-8; any other object falls back to ToString, and null stays
            // null.
            string text = body is byte[] bytes ? System.Text.Encoding.UTF8.GetString(bytes) : body is string s ? s : body?.ToString();

            bool ignored;
            return MaskAnswer(text, out ignored);
        }

        /// <summary>
        /// SHA-256 of the body as lowercase hexadecimal; null when there are no bytes to hash.
        /// </summary>
        /// <param name="body">Body</param>
        public static string HashBody(object body)
        {
            // A null body hashes as empty text and so returns null rather than the hash of zero
            // bytes.
            byte[] bytes = body is byte[] raw ? raw : body is string text ? System.Text.Encoding.UTF8.GetBytes(text) : System.Text.Encoding.UTF8.GetBytes(body?.ToString() ?? string.Empty);

            if (bytes == null || bytes.Length == 0)
            {
                return null;
            }

            using (var sha = SHA256.Create())
            {
                // Each byte becomes two lowercase hex digits, so the result is always 64
                // characters long.
                return string.Concat(sha.ComputeHash(bytes).Select(b => b.ToString("x2", System.Globalization.CultureInfo.InvariantCulture)));
            }
        }
    }
}
