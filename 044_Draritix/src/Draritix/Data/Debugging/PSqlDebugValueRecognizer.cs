using Draritix.Data.Debugging;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Xml;
using System.Xml.Linq;


namespace Draritix.Data.Debugging
{
    /// <summary>
    /// Rough classification of the content of a pSQL debug value.
    /// 
    /// This is not parsing, but first guesses from the form; false positives will
    /// certainly occur.
    /// </summary>
    public static class PSqlDebugValueRecognizer
    {
        /// <summary>
        /// The largest number of ZIP entries that is listed at most.
        /// </summary>
        private const int MaximumZipEntries = 2_000;

        /// <summary>
        /// Recognizes a byte sequence from its bytes.
        /// </summary>
        /// <param name="value">The bytes of the debug value.</param>
        /// <returns>The recognition.</returns>
        public static PSqlDebugRecognition Recognize(byte[] value)
        {
            // The signature table is tried in its declared order and the first match wins, so a
            // longer or more specific signature must stand before any shorter one it begins with.
            foreach (var signature in BinarySignatures)
            {
                if (!signature.Match(value))
                {
                    continue;
                }

                // Only the WebP entry has offset eight; its four bytes alone would also match
                // unrelated data, so the RIFF tag at the start is required as well.
                if (signature.Offset == 8 && !(
                        value.Length >= 4 && value[0] == 'R' && value[1] == 'I' && value[2] == 'F' && value[3] == 'F'))
                {
                    // a signature at offset eight only counts within a RIFF container
                    continue;
                }

                // The copy offers are appended to every binary signature and Distinct keeps them
                // from appearing twice if a signature already lists one.
                var recognition = new PSqlDebugRecognition
                {
                    Viewer = "binary",
                    Name = signature.Name,
                    Signature = ToHex(value, signature.Offset, signature.Bytes.Length),
                    CanDecompress = signature.CanDecompress,
                    Offers = signature.Offers.Concat(new[] { "Copy as Base64", "Copy as Hex" }).Distinct().ToList()
                };

                return recognition;
            }

            // A DER-encoded ASN.1 sequence with a two-byte length begins 30 82. That is
            // a certificate, a CMS signature or a PKCS#12 store.
            if (value.Length >= 2 && value[0] == 0x30 && value[1] == 0x82)
            {
                // Parsing is attempted as a certificate first; a 30 82 start that does not load as
                // a certificate is treated as key material and marked secret.
                if (DescribeCertificate(value) == null)
                {
                    // a PKCS#7 container (signature) or a PKCS#12 store - in both cases a key
                    return new PSqlDebugRecognition
                    {
                        Viewer = "binary",
                        Name = "DER (PKCS#7 signature or PKCS#12 store)",
                        Signature = ToHex(value, 0, 2),
                        IsSecret = true,
                        Offers = { "Save As" }
                    };
                }

                // A certificate holds no private key, so IsSecret stays false here.
                return new PSqlDebugRecognition
                {
                    Viewer = "binary",
                    Name = "X.509 certificate (DER)",
                    Signature = ToHex(value, 0, 2),
                    Offers = { "Show Certificate", "Copy as Base64", "Save As" }
                };
            }

            // Bytes that matched no signature and are not DER are only treated as text if they
            // decode without control characters; otherwise they fall through to the plain binary
            // result.
            var text = TryDecodeText(value);

            if (text != null)
            {
                // The text path can call Recognize again through Base64, so recognition of text
                // inside Base64 inside text nests as deep as the content allows.
                return RecognizeText(text);
            }

            // The fallback for bytes that are neither a known format nor readable text.
            return new PSqlDebugRecognition
                   {
                       Viewer = "binary",
                       Name = "binary",
                       Offers = { "Copy as Base64", "Copy as Hex", "Save As" }
                   };
        }

        /// <summary>
        /// Recognizes a text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>The recognition.</returns>
        public static PSqlDebugRecognition RecognizeText(string text)
        {
            // a BOM and white space before the form belong to no form
            var trimmed = text.TrimStart('\uFEFF', ' ', '\t', '\r', '\n');

            // A leading brace or bracket is only a hint; the text must also parse, so "{not json"
            // falls on to the later checks.
            if (trimmed.StartsWith("{", StringComparison.Ordinal) || trimmed.StartsWith("[", StringComparison.Ordinal))
            {
                if (TryParseJson(trimmed) != null)
                {
                    return new PSqlDebugRecognition
                           {
                               Viewer = "json",
                               Name = "JSON",
                               Offers = { "Tree", "Text", "Copy Path" }
                           };
                }
            }

            // Likewise a leading angle bracket only counts as XML if the whole text parses; HTML
            // fragments and partial XML fall through.
            if (trimmed.StartsWith("<", StringComparison.Ordinal))
            {
                var document = TryParseXml(trimmed);

                if (document != null)
                {
                    return new PSqlDebugRecognition
                           {
                               Viewer = "xml",
                               Name = NameXmlDocument(document) ?? "XML",
                               Offers = { "Outline", "Text", "Copy XPath" }
                           };
                }
            }

            // The PEM type is read from anywhere in the text, so a bundle holding a certificate
            // and a private key is classed as a key and marked secret.
            if (trimmed.StartsWith("-----BEGIN", StringComparison.Ordinal))
            {
                // Matches "RSA PRIVATE KEY", "EC PRIVATE KEY", "ENCRYPTED PRIVATE KEY" and plain
                // "PRIVATE KEY" alike.
                var isKey = trimmed.IndexOf("PRIVATE KEY", StringComparison.Ordinal) >= 0;

                return new PSqlDebugRecognition
                       {
                           Viewer = "text",
                           Name = isKey ? "PEM private key" : "PEM certificate or request",
                           IsSecret = isKey,
                           Offers = { isKey ? "Name only" : "Show Certificate" }
                       };
            }

            // An EDIFACT interchange starts with either the service string advice UNA or directly
            // with the interchange header UNB.
            if (trimmed.StartsWith("UNA", StringComparison.Ordinal) || trimmed.StartsWith("UNB", StringComparison.Ordinal))
            {
                return new PSqlDebugRecognition
                       {
                           Viewer = "text",
                           Name = "EDIFACT interchange",
                           Offers = { "Show Segments" }
                       };
            }

            // The check only looks at the first field tag, so a statement that begins with another
            // field is not recognized here.
            if (trimmed.StartsWith(":20:", StringComparison.Ordinal))
            {
                return new PSqlDebugRecognition
                       {
                           Viewer = "text",
                           Name = "SWIFT MT940 or MT942 bank statement",
                           Offers = { "Show Statement Lines" }
                       };
            }

            if (trimmed.StartsWith("#FLAGGA", StringComparison.Ordinal))
            {
                return new PSqlDebugRecognition
                       {
                           Viewer = "text",
                           Name = "SIE accounting file"
                       };
            }

            // Case is ignored because e-mail header names are case-insensitive.
            if (trimmed.StartsWith("MIME-Version", StringComparison.OrdinalIgnoreCase)
                || trimmed.StartsWith("Received:", StringComparison.OrdinalIgnoreCase))
            {
                return new PSqlDebugRecognition
                       {
                           Viewer = "text",
                           Name = "e-mail (EML)",
                           Offers = { "Show Headers", "List Parts" }
                       };
            }

            // Checked before Base64 because a token with its dots would never pass the strict
            // Base64 test, and its parts are Base64url.
            if (DecodeJwt(trimmed) != null)
            {
                return new PSqlDebugRecognition
                       {
                           Viewer = "text",
                           Name = "JWT",
                           Offers = { "Decode JWT" }
                       };
            }

            // The sixteen-character minimum keeps short words of letters and digits, whose length
            // happens to be a multiple of four, from being taken as Base64.
            if (trimmed.Length >= 16)
            {
                var bytes = DecodeBase64(trimmed);

                if (bytes != null && bytes.Length > 0)
                {
                    // The inner name is reported, e.g. "Base64 of PDF", but its offers are not
                    // carried over; only decoding is offered at this level.
                    var inner = Recognize(bytes);

                    return new PSqlDebugRecognition
                           {
                               Viewer = "text",
                               Name = "Base64 of " + inner.Name,
                               Offers = { "Decode Base64" }
                           };
                }
            }

            // Plain text is the last resort for anything no earlier check claimed.
            return new PSqlDebugRecognition
                   {
                       Viewer = "text",
                       Name = "text",
                       Offers = { "Decode" }
                   };
        }

        /// <summary>
        /// Names an XML document after its root element.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <returns>The name; <code>null</code> if unknown.</returns>
        public static string? NameXmlDocument(XDocument document)
        {
            var root = document.Root;

            // A parsed XDocument normally has a root; the check keeps the method usable with
            // documents built in code.
            if (root == null)
            {
                return null;
            }

            var ns = root.Name.NamespaceName;
            var local = root.Name.LocalName;

            // UBL documents; whether the customisation is NLCIUS or the Peppol BIS is
            // shown by the customisation identifier.
            if (ns.StartsWith("urn:oasis:names:specification:ubl:schema:xsd:", StringComparison.Ordinal))
            {
                // Only direct children of the root are searched, matching by local name so any
                // namespace prefix works; an absent element gives an empty string and no flavour.
                var customization =
                    root.Elements().FirstOrDefault(e => e.Name.LocalName == "CustomizationID")?.Value ?? string.Empty;

                // NLCIUS is tested first, so an identifier that names both results in NLCIUS.
                var flavour = customization.IndexOf("nlcius", StringComparison.OrdinalIgnoreCase) >= 0
                                  ? " (NLCIUS)"
                                  : customization.IndexOf("peppol", StringComparison.OrdinalIgnoreCase) >= 0
                                      ? " (Peppol BIS)"
                                      : string.Empty;

                return local switch
                       {
                           "Invoice" => "UBL invoice" + flavour,
                           "CreditNote" => "UBL credit note" + flavour,
                           _ => "UBL " + local
                       };
            }

            // the ISO 20022 business messages: the namespace shows the type and version.
            if (ns.StartsWith("urn:iso:std:iso:20022:tech:xsd:", StringComparison.Ordinal))
            {
                // The remainder is the message identifier with version, e.g. "camt.053.001.02",
                // which is shown in the name.
                var message = ns.Substring("urn:iso:std:iso:20022:tech:xsd:".Length);

                // bank statement, debit and credit notification, credit transfer and
                // direct debit
                return message.StartsWith("camt.053", StringComparison.Ordinal)
                           ? "ISO 20022 bank statement (" + message + ")"
                           : message.StartsWith("camt.054", StringComparison.Ordinal)
                               ? "ISO 20022 debit and credit notification (" + message + ")"
                               : message.StartsWith("pain.001", StringComparison.Ordinal)
                                   ? "ISO 20022 credit transfer (" + message + ")"
                                   : message.StartsWith("pain.008", StringComparison.Ordinal)
                                       ? "ISO 20022 direct debit (" + message + ")"
                                       : "ISO 20022 " + message;
            }

            // XBRL requires both the local name and the exact namespace; the later checks go by
            // local name alone.
            if (local == "xbrl" && ns == "http://www.xbrl.org/2003/instance")
            {
                return "XBRL instance";
            }

            if (local == "auditfile")
            {
                return "XML Audit File (XAF)";
            }

            if (local == "eExact")
            {
                return "XML of Exact Online";
            }

            // Null lets the caller fall back to the generic name "XML".
            return null;
        }

        /// <summary>
        /// Decompresses a gzip or zlib set of bytes.
        /// </summary>
        /// <param name="value">The bytes, which begin with an encoded magic number.</param>
        /// <param name="reason">The explanation if it failed.</param>
        /// <returns>The decompressed bytes; or <code>null</code>.</returns>
        public static byte[]? Decompress(byte[] value, out string? reason)
        {
            // Reason stays null on success, so callers can test it alone.
            reason = null;

            try
            {
                using var input = new MemoryStream(value);
                using var output = new MemoryStream();

                // gzip starts with 1F 8B; GZipStream reads its own header.
                if (value.Length >= 2 && value[0] == 0x1F && value[1] == 0x8B)
                {
                    using (var stream = new GZipStream(input, CompressionMode.Decompress))
                    {
                        stream.CopyTo(output);
                    }
                }
                else if (value.Length >= 2 && value[0] == 0x78)
                {
                    // zlib has a two-byte header before the DEFLATE that .NET's DeflateStream
                    // does not interpret.
                    input.Position = 2;

                    // DeflateStream stops at the end of the DEFLATE data and so never reads the
                    // trailing Adler-32 checksum; corruption that only shows there goes unnoticed.
                    using (var stream = new DeflateStream(input, CompressionMode.Decompress))
                    {
                        stream.CopyTo(output);
                    }
                }
                else
                {
                    // Any first byte other than 1F or 78 ends here without an exception.
                    reason = "Only gzip and zlib can be decompressed here.";
                    return null;
                }

                // Output has no size limit, so a small input can unpack to a very large array.
                return output.ToArray();
            }
            catch (Exception e) when (e is InvalidDataException || e is IOException)
            {
                reason = e.Message;
                return null;
            }
        }

        /// <summary>
        /// Decodes a text that exclusively obeys the standard Base64 alphabet, whether with
        /// padding or not; strict, so that letters of natural language are not taken as
        /// Base64.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>The bytes; <code>null</code> if no text was obtained.</returns>
        public static byte[]? DecodeBase64(string text)
        {
            // White space is dropped first so that Base64 broken into lines, as in e-mail or PEM,
            // still decodes.
            var compact = new string(text.Where(c => !char.IsWhiteSpace(c)).ToArray());

            // The length must be a multiple of four; "abc" (3) fails, "abcd" (4) passes the shape
            // test but may still fail decoding.
            if (compact.Length == 0 || compact.Length % 4 != 0 || compact.Any(c => !char.IsLetterOrDigit(c) && c != '+' && c != '/' && c != '='))
            {
                return null;
            }

            try
            {
                // Padding in the middle or a wrong count of = signs throws here and gives null.
                return Convert.FromBase64String(compact);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// Decodes percent-encoded text; <code>+</code> too is a space.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>The text.</returns>
        public static string DecodeUrl(string text)
        {
            // The + signs are turned into spaces before unescaping so that an encoded %2B still
            // comes out as a literal +.
            return Uri.UnescapeDataString(text.Replace('+', ' '));
        }

        /// <summary>
        /// Decodes quoted-printable text: <code>=</code> followed by two hexadecimal
        /// characters and a soft line break of <code>=</code> before the ends of lines;
        /// common in e-mail - MIME.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>The text.</returns>
        public static string DecodeQuotedPrintable(string text)
        {
            var bytes = new List<byte>();
            // Soft line breaks are removed before decoding so that an escape split across them, as
            // "=3\n" is not possible, but an escape just before one stays whole.
            var rest = text.Replace("=\r\n", string.Empty).Replace("=\n", string.Empty);

            for (var i = 0; i < rest.Length; i++)
            {
                // The two hex digits must both be before the end; "=4" at the end of the text is
                // kept as literal characters.
                if (rest[i] == '=' && i + 2 < rest.Length
                    && byte.TryParse(rest.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var value))
                {
                    // Decoded bytes are collected and turned into text only at the end, so a
                    // multi-byte UTF-8 character written as "=C3=A9" gives "é".
                    bytes.Add(value);
                    i += 2;
                }
                else
                {
                    // Other characters are re-encoded as UTF-8 so they combine with the decoded
                    // bytes in one byte list.
                    bytes.AddRange(Encoding.UTF8.GetBytes(rest[i].ToString()));
                }
            }

            return Encoding.UTF8.GetString(bytes.ToArray());
        }

        /// <summary>
        /// Decodes text of digit pairs; an optional <code>0x</code> prefix is skipped. Null
        /// if the text does not consist of pairs of hexadecimal digits.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>The bytes; <code>null</code> if no text was obtained.</returns>
        public static byte[]? DecodeHex(string text)
        {
            var compact = new string(text.Where(c => !char.IsWhiteSpace(c)).ToArray());

            // A prefix is removed before the checks, so "0x" alone leaves an empty string and
            // gives null.
            if (compact.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                compact = compact.Substring(2);
            }

            // An odd count is rejected rather than padded; "ABC" gives null, "0ABC" gives 0A BC.
            if (compact.Length == 0 || compact.Length % 2 != 0 || compact.Any(c => !Uri.IsHexDigit(c)))
            {
                return null;
            }

            return Enumerable.Range(0, compact.Length / 2).Select(i => Convert.ToByte(compact.Substring(i * 2, 2), 16)).ToArray();
        }

        /// <summary>
        /// Pulls a web token - JSON Web Token (JWT) apart into its header and payload. Its
        /// signature is not checked, so this says nothing about the authenticity.
        /// </summary>
        /// <param name="text">The text; trims.</param>
        /// <returns>The explanation; <code>null</code> if it is not a web token.</returns>
        public static string? DecodeJwt(string text)
        {
            // Exactly three dot-separated parts are required; the signature part may be empty, as
            // in an unsigned token.
            var parts = text.Trim().Split('.');

            if (parts.Length != 3 || parts[0].Length == 0 || parts[1].Length == 0)
            {
                return null;
            }

            var header = Base64UrlAsString(parts[0]);
            var payload = Base64UrlAsString(parts[1]);

            // Both header and payload must be valid JSON, which keeps dotted names such as "a.b.c"
            // from counting as tokens.
            if (header is null || payload is null || TryParseJson(header) is null || TryParseJson(payload) is null)
            {
                return null;
            }

            return "header: " + FormatJson(header) + "\npayload: " + FormatJson(payload)
                   + "\n(the signature is not checked)";
        }

        private static string? Base64UrlAsString(string part)
        {
            // Base64url uses - and _ in place of + and / and usually drops padding; restoring both
            // lets the strict Base64 decoder be reused.
            var base64 = part.Replace('-', '+').Replace('_', '/');
            // Pads to a multiple of four, e.g. length 10 gets two = signs and length 12 gets none.
            base64 += new string('=', (4 - base64.Length % 4) % 4);

            var bytes = DecodeBase64(base64);

            // Invalid UTF-8 becomes replacement characters here, not null; the JSON check
            // afterwards decides.
            return bytes == null ? null : Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        /// Writes JSON correctly indented for reading; left as-is if it is not JSON.
        /// </summary>
        /// <param name="json">The JSON.</param>
        /// <returns>The indented text.</returns>
        public static string FormatJson(string json)
        {
            var node = TryParseJson(json);

            // A fresh options object is created on each call.
            return node == null ? json : node.ToJsonString(new JsonSerializerOptions { WriteIndented = true });
        }

        /// <summary>
        /// Parses JSON.
        /// </summary>
        /// <param name="json">The JSON.</param>
        /// <returns>The root; <code>null</code> if not JSON.</returns>
        public static JsonNode? TryParseJson(string json)
        {
            try
            {
                // JsonNode.Parse of the literal "null" yields null, so that text is treated as not
                // JSON.
                return JsonNode.Parse(json);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        /// <summary>
        /// Parses XML.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <returns>The document; <code>null</code> if not XML.</returns>
        public static XDocument? TryParseXml(string xml)
        {
            try
            {
                // XmlException is the only failure caught; an empty root or DTD problem that
                // throws otherwise is not handled.
                return XDocument.Parse(xml);
            }
            catch (XmlException)
            {
                return null;
            }
        }

        /// <summary>
        /// A hexadecimal overview of a set of bytes, sixteen to a line with an offset and an
        /// indication of the characters.
        /// </summary>
        /// <param name="value">The bytes.</param>
        /// <param name="maximumBytes">The most that are shown.</param>
        /// <returns>The overview.</returns>
        public static string HexDump(byte[] value, int maximumBytes)
        {
            var result = new System.Text.StringBuilder();

            // A negative maximum gives a count below zero and so an empty dump.
            var count = Math.Min(value.Length, maximumBytes);

            for (var offset = 0; offset < count; offset += 16)
            {
                var row = Math.Min(16, count - offset);

                // Each line starts with the eight-digit offset, e.g. 00000010 for the second row.
                result.Append(offset.ToString("X8", CultureInfo.InvariantCulture)).Append("  ");

                for (var i = 0; i < 16; i++)
                {
                    // Short last rows are padded with three spaces per missing byte so the
                    // character column stays aligned.
                    result.Append(i < row ? value[offset + i].ToString("X2", CultureInfo.InvariantCulture) + " " : "   ");
                }

                result.Append(' ');

                for (var i = 0; i < row; i++)
                {
                    var b = value[offset + i];
                    // Only printable ASCII 32 to 126 is shown; everything else, including UTF-8
                    // bytes, appears as a dot.
                    result.Append(b >= 32 && b < 127 ? (char)b : '.');
                }

                result.Append('\n');
            }

            return result.ToString();
        }

        /// <summary>
        /// Displays bytes as pairs of hexadecimal characters.
        /// </summary>
        /// <param name="value">The bytes.</param>
        /// <param name="offset">The first byte to display.</param>
        /// <param name="count">The number of bytes to display.</param>
        /// <returns>The displayed text; possibly empty.</returns>
        public static string ToHex(byte[] value, int offset, int count)
        {
            // Skip and Take clip at the end, so an offset or count beyond the array gives a
            // shorter or empty string rather than an exception.
            return string.Concat(value.Skip(offset).Take(count).Select(c => c.ToString("X2", CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Decodes as text using UTF-8.
        /// </summary>
        /// <param name="value">The bytes.</param>
        /// <returns>The text; <code>null</code> if the bytes do not form valid UTF-8.</returns>
        public static string? TryDecodeText(byte[] value)
        {
            // The byte order marks are tried first, and these branches return text without the
            // control-character test below.
            if (value.Length >= 3 && value[0] == 0xEF && value[1] == 0xBB && value[2] == 0xBF)
            {
                return Encoding.UTF8.GetString(value, 3, value.Length - 3);
            }

            if (value.Length >= 2 && value[0] == 0xFF && value[1] == 0xFE)
            {
                // FF FE is UTF-16 little endian and FE FF big endian; an odd length leaves a
                // trailing byte decoded as a replacement character.
                return Encoding.Unicode.GetString(value, 2, value.Length - 2);
            }

            if (value.Length >= 2 && value[0] == 0xFE && value[1] == 0xFF)
            {
                return Encoding.BigEndianUnicode.GetString(value, 2, value.Length - 2);
            }

            try
            {
                // The throwing decoder is what makes invalid UTF-8 return null instead of text
                // with replacement characters.
                var text = new UTF8Encoding(false, throwOnInvalidBytes: true).GetString(value);

                // Control characters other than tab and line breaks suggest that the bytes
                // are not text.
                return text.Any(c => char.IsControl(c) && c != '\r' && c != '\n' && c != '\t') ? null : text;
            }
            catch (DecoderFallbackException)
            {
                return null;
            }
        }

        /// <summary>
        /// What is inside a ZIP.
        /// </summary>
        /// <param name="value">The bytes of the ZIP.</param>
        /// <param name="reason">The explanation if it failed.</param>
        /// <returns>The contents at most 2 000 entries; <code>null</code> if no content was produced.</returns>
        public static List<PSqlDebugZipEntry>? ListZipEntries(byte[] value, out string? reason)
        {
            reason = null;

            try
            {
                // The stream is read-only so the archive cannot be written through it.
                using var input = new MemoryStream(value, false);
                using var archive = new ZipArchive(input, ZipArchiveMode.Read);

                // Entries beyond the limit are silently left out; the caller cannot tell the list
                // was cut.
                return archive.Entries.Take(MaximumZipEntries).Select(
                    e => new PSqlDebugZipEntry
                         {
                             Name = e.FullName,
                             Length = e.Length,
                             CompressedLength = e.CompressedLength,
                             LastWriteTime = e.LastWriteTime
                         }).ToList();
            }
            catch (Exception e) when (e is InvalidDataException || e is IOException || e is NotSupportedException)
            {
                // The reason keeps the library's own message after a fixed prefix.
                reason = "The ZIP cannot be read: " + e.Message;
                return null;
            }
        }

        /// <summary>
        /// Unpacks one entry of a ZIP.
        /// </summary>
        /// <param name="value">The bytes of the ZIP.</param>
        /// <param name="name">The name of the entry.</param>
        /// <param name="maximumLength">The largest unpacked length; protection against ZIP
        /// bombs.</param>
        /// <param name="reason">The explanation if it failed.</param>
        /// <returns>The unpacked bytes; <code>null</code> if unsuccessful.</returns>
        public static byte[]? ReadZipEntry(byte[] value, string name, long maximumLength, out string? reason)
        {
            reason = null;

            try
            {
                using var input = new MemoryStream(value, false);
                using var archive = new ZipArchive(input, ZipArchiveMode.Read);

                // GetEntry matches the full path exactly, including case.
                var entry = archive.GetEntry(name);

                if (entry == null)
                {
                    reason = FormattableString.Invariant($"The ZIP has no entry {name}.");
                    return null;
                }

                using var stream = entry.Open();
                using var output = new MemoryStream();

                // Reads in chunks so the size limit is checked before each chunk is kept.
                var buffer = new byte[81920];
                int read;

                while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    // The check is made before writing, so the output never exceeds the maximum;
                    // an entry exactly at the maximum is accepted.
                    if (output.Length + read > maximumLength)
                    {
                        // The megabytes are rounded down, e.g. a maximum of 1 500 000 bytes is
                        // reported as 1 MB.
                        reason = FormattableString.Invariant($"The entry {name} unpacks to more than {maximumLength / 1_048_576} MB.");
                        return null;
                    }

                    output.Write(buffer, 0, read);
                }

                return output.ToArray();
            }
            catch (Exception e) when (e is InvalidDataException || e is IOException || e is NotSupportedException)
            {
                reason = "The entry cannot be read: " + e.Message;
                return null;
            }
        }

        /// <summary>
        /// The individual segments of an EDIFACT interchange; separators and escape
        /// character follow the service string advice if present.
        /// </summary>
        /// <param name="text">The interchange.</param>
        /// <returns>The non-empty segments, without the separator.</returns>
        public static List<string> SplitEdifactSegments(string text)
        {
            // These defaults apply when no UNA is present.
            char separator = '\'';
            char escape = '?';
            var content = text;

            // a service string advice specifies the separators: "UNA:+.? '"
            if (text.StartsWith("UNA", StringComparison.Ordinal) && text.Length >= 9)
            {
                // UNA is followed by six fixed characters: component and data separators, decimal
                // mark, escape, reserved, and segment terminator; positions 6 and 8 are the escape
                // and the terminator.
                escape = text[6];
                separator = text[8];
                // The UNA itself is dropped, so it never appears among the segments.
                content = text.Substring(9);
            }

            var segments = new List<string>();
            var current = new StringBuilder();

            for (var i = 0; i < content.Length; i++)
            {
                var c = content[i];

                // An escaped character is kept together with its escape, so "?'" stays inside the
                // segment instead of ending it; an escape as the last character is kept as
                // ordinary text.
                if (c == escape && i + 1 < content.Length)
                {
                    current.Append(c).Append(content[i + 1]);
                    i++;
                    continue;
                }

                if (c == separator)
                {
                    // Line breaks and spaces around segments are trimmed, since interchanges are
                    // often written one segment per line.
                    var segment = current.ToString().Trim('\r', '\n', ' ');

                    if (segment.Length > 0)
                    {
                        segments.Add(segment);
                    }

                    current.Clear();
                }
                else
                {
                    current.Append(c);
                }
            }

            // Text after the last terminator still counts as a segment.
            var rest = current.ToString().Trim('\r', '\n', ' ');

            if (rest.Length > 0)
            {
                segments.Add(rest);
            }

            return segments;
        }

        /// <summary>
        /// SWIFT's MT940/942 statement format consists of fields that begin with a tag enclosed
        /// in colons, such as <code>:61:</code>; a field can also continue on subsequent lines.
        /// </summary>
        /// <param name="text">The statement.</param>
        /// <returns>The fields in the order they appear.</returns>
        public static List<(string Tag, string Content)> SplitMt940Fields(string text)
        {
            var fields = new List<(string Tag, string Content)>();

            foreach (var rawLine in text.Replace("\r\n", "\n").Split('\n'))
            {
                var line = rawLine.TrimEnd();

                if (line.Length > 1 && line[0] == ':')
                {
                    // The second colon must come after at least one tag character; "::" gives no
                    // field and is treated as a continuation.
                    var end = line.IndexOf(':', 1);

                    if (end > 1)
                    {
                        // For ":61:2301..." the tag is "61" and the content "2301...".
                        fields.Add((line.Substring(1, end - 1), line.Substring(end + 1)));
                        continue;
                    }
                }

                // Other non-empty lines continue the previous field, as in the information
                // to the transaction on sub-lines of field 86. Separating hyphens are no
                // field content themselves.
                if (fields.Count > 0 && line.Length > 0 && line != "-")
                {
                    // Continuation lines before any field are dropped.
                    var previous = fields[fields.Count - 1];
                    fields[fields.Count - 1] = (previous.Tag, previous.Content + "\n" + line);
                }
            }

            return fields;
        }

        /// <summary>
        /// An overview of an encoded X.509 certificate: the issuer, the holder, the
        /// duration of its validity and what it may be used for.
        /// </summary>
        /// <param name="der">The certificate encoded according to Distinguished Encoding Rules, as ASN.1.</param>
        /// <returns>The overview, in lines; <code>null</code> if the bytes are not a certificate.</returns>
        public static string? DescribeCertificate(byte[] der)
        {
            try
            {
                // X509CertificateLoader only accepts a single certificate, which is why a PKCS#7
                // or PKCS#12 blob makes this return null.
                using var certificate = X509CertificateLoader.LoadCertificate(der);

                var result = new StringBuilder();

                result.AppendLine("Subject       " + certificate.Subject);
                result.AppendLine("Issuer        " + certificate.Issuer);
                // Dates are shown in UTC with an invariant format so the text does not depend on
                // the machine's zone or culture.
                result.AppendLine("Valid from    " + certificate.NotBefore.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss 'UTC'", CultureInfo.InvariantCulture));
                // NotAfter is local time, so it is compared with DateTime.Now, not UtcNow.
                result.AppendLine("Valid until   " + certificate.NotAfter.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss 'UTC'", CultureInfo.InvariantCulture)
                                  + (certificate.NotAfter < DateTime.Now ? "  (expired)" : string.Empty));
                result.AppendLine("Serial        " + certificate.SerialNumber);
                result.AppendLine("Thumbprint    " + certificate.Thumbprint);
                result.AppendLine("Algorithm     " + certificate.SignatureAlgorithm.FriendlyName);

                foreach (var extension in certificate.Extensions)
                {
                    if (extension is X509KeyUsageExtension keyUsage)
                    {
                        result.AppendLine("Key usage     " + keyUsage.KeyUsages);
                    }
                    else if (extension is X509EnhancedKeyUsageExtension enhanced)
                    {
                        // The friendly name is used where known, otherwise the dotted OID value.
                        result.AppendLine("Purposes      " + string.Join(", ", enhanced.EnhancedKeyUsages.Cast<System.Security.Cryptography.Oid>().Select(c => c.FriendlyName ?? c.Value)));
                    }
                    else if (extension is X509BasicConstraintsExtension basicConstraints)
                    {
                        result.AppendLine("Authority     " + (basicConstraints.CertificateAuthority ? "certificate authority" : "end entity"));
                    }
                }

                return result.ToString();
            }
            catch (System.Security.Cryptography.CryptographicException)
            {
                return null;
            }
        }

        /// <summary>
        /// The headers of an e-mail; a heading may continue on subsequent lines by a space or
        /// a horizontal tab.
        /// </summary>
        /// <param name="text">The e-mail.</param>
        /// <returns>The headers in the order they appear.</returns>
        public static List<(string Name, string Value)> SplitEmailHeaders(string text)
        {
            var headers = new List<(string Name, string Value)>();

            foreach (var line in text.Replace("\r\n", "\n").Split('\n'))
            {
                // The first empty line ends the header section.
                if (line.Length == 0)
                {
                    break;
                }

                // A folded line is joined to the previous header with a single space; a folded
                // line before any header is read as a header of its own.
                if ((line[0] == ' ' || line[0] == '\t') && headers.Count > 0)
                {
                    var previous = headers[headers.Count - 1];
                    headers[headers.Count - 1] = (previous.Name, previous.Value + " " + line.Trim());
                    continue;
                }

                var colon = line.IndexOf(':');

                // Lines without a colon, or starting with one, are skipped.
                if (colon > 0)
                {
                    headers.Add((line.Substring(0, colon).Trim(), line.Substring(colon + 1).Trim()));
                }
            }

            return headers;
        }

        /// <summary>
        /// The parts of an e-mail; multipart messages are sometimes nested, such as a body
        /// alongside an attachment.
        /// </summary>
        /// <param name="text">The e-mail.</param>
        /// <returns>The parts in the order they appear.</returns>
        public static List<PSqlDebugEmailPart> ListEmailParts(string text)
        {
            var result = new List<PSqlDebugEmailPart>();

            // Line endings are unified once here so that the blank line and boundary searches only
            // look for \n.
            Walk(text.Replace("\r\n", "\n"), result, 0);

            return result;
        }

        private static void Walk(string part, List<PSqlDebugEmailPart> result, int depth)
        {
            // Headers and body are separated by the first empty line; without one, the whole part
            // is headers and the content is empty.
            var separator = part.IndexOf("\n\n", StringComparison.Ordinal);
            var headerText = separator < 0 ? part : part.Substring(0, separator);
            var content = separator < 0 ? string.Empty : part.Substring(separator + 2);

            var headers = SplitEmailHeaders(headerText);

            var contentType = HeaderValue(headers, "Content-Type") ?? "text/plain";
            var boundary = Parameter(contentType, "boundary");

            // Nesting is followed at most two levels deep; deeper multipart parts are returned as
            // one part with their raw content.
            if (boundary != null && contentType.StartsWith("multipart/", StringComparison.OrdinalIgnoreCase) && depth < 2)
            {
                // The text before the first boundary is the preamble, so sections start at index
                // one.
                var sections = content.Split(new[] { "--" + boundary }, StringSplitOptions.None);

                for (var i = 1; i < sections.Length; i++)
                {
                    var section = sections[i];

                    // A section starting with "--" follows the closing boundary "--boundary--" and
                    // ends the parts.
                    if (section.StartsWith("--", StringComparison.Ordinal))
                    {
                        break;
                    }

                    Walk(section.TrimStart('\n'), result, depth + 1);
                }

                return;
            }

            var encoding = (HeaderValue(headers, "Content-Transfer-Encoding") ?? string.Empty).Trim().ToLowerInvariant();

            // Base64 that fails to decode is kept as its raw text rather than dropping the part.
            byte[] bytes = encoding switch
            {
                "base64" => DecodeBase64(content.Replace("\n", string.Empty)) ?? Encoding.UTF8.GetBytes(content),
                "quoted-printable" => Encoding.UTF8.GetBytes(DecodeQuotedPrintable(content)),
                _ => Encoding.UTF8.GetBytes(content.TrimEnd('\n'))
            };

            var disposition = HeaderValue(headers, "Content-Disposition") ?? string.Empty;
            // The disposition filename is preferred to the name parameter of the content type.
            var fileName = Parameter(disposition, "filename") ?? Parameter(contentType, "name");

            result.Add(new PSqlDebugEmailPart
                       {
                           ContentType = contentType.Split(';')[0].Trim(),
                           Name = fileName,
                           Content = bytes
                       });
        }

        private static string? HeaderValue(List<(string Name, string Value)> headers, string name)
        {
            // The first header of a given name wins when it appears more than once.
            foreach (var (headerName, headerValue) in headers)
            {
                if (string.Equals(headerName, name, StringComparison.OrdinalIgnoreCase))
                {
                    return headerValue;
                }
            }

            return null;
        }

        private static string? Parameter(string header, string parameter)
        {
            // Splitting on semicolons breaks quoted values that contain one.
            foreach (var part in header.Split(';').Skip(1))
            {
                var equals = part.IndexOf('=');

                if (equals > 0 && string.Equals(part.Substring(0, equals).Trim(), parameter, StringComparison.OrdinalIgnoreCase))
                {
                    // Surrounding quotes are removed, so filename="a.pdf" gives a.pdf.
                    return part.Substring(equals + 1).Trim().Trim('"');
                }
            }

            return null;
        }

        /// <summary>
        /// The certificate bytes of a PEM block, which consists of lines between start and
        /// end markers.
        /// </summary>
        /// <param name="text">The PEM block.</param>
        /// <returns>The bytes; <code>null</code> if not a certificate.</returns>
        public static byte[]? PemCertificateBytes(string text)
        {
            const string starter = "-----BEGIN CERTIFICATE-----";
            const string ender = "-----END CERTIFICATE-----";

            var start = text.IndexOf(starter, StringComparison.Ordinal);
            // The end marker is searched from the start marker on, so only the first certificate
            // of a bundle is returned.
            var end = start < 0 ? -1 : text.IndexOf(ender, start, StringComparison.Ordinal);

            if (start < 0 || end < 0)
            {
                return null;
            }

            // Only CR and LF are removed; other white space inside the block makes the decoding
            // fail.
            var base64 = text.Substring(start + starter.Length, end - start - starter.Length).Replace("\r", string.Empty).Replace("\n", string.Empty);

            try
            {
                return Convert.FromBase64String(base64.Trim());
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// Recognized starts of binary values.
        /// </summary>
        private static readonly BinarySignature[] BinarySignatures =
            [
                new BinarySignature("255044462D", 0, "PDF", false, "Display as PDF", "Extract Text", "Save As"),
                new BinarySignature("504B0304", 0, "ZIP (also XLSX, DOCX, ODS)", false, "List Entries", "Open Entry", "Save As"),
                new BinarySignature("1F8B", 0, "gzip", true, "Decompress"),
                new BinarySignature("28B52FFD", 0, "Zstandard", false, "Save As"),
                new BinarySignature("7801", 0, "zlib (deflate)", true, "Decompress"),
                new BinarySignature("785E", 0, "zlib (deflate)", true, "Decompress"),
                new BinarySignature("789C", 0, "zlib (deflate)", true, "Decompress"),
                new BinarySignature("78DA", 0, "zlib (deflate)", true, "Decompress"),
                new BinarySignature("425A68", 0, "bzip2", false, "Save As"),
                new BinarySignature("FD377A585A00", 0, "xz", false, "Save As"),
                new BinarySignature("377ABCAF271C", 0, "7-Zip", false, "List Entries", "Save As"),
                new BinarySignature("526172211A07", 0, "RAR", false, "Save As"),
                new BinarySignature("D0CF11E0A1B11AE1", 0, "OLE compound file (XLS, DOC, MSG)", false, "Save As"),
                new BinarySignature("89504E470D0A1A0A", 0, "PNG", false, "Display as Image", "Save As"),
                new BinarySignature("FFD8FF", 0, "JPEG", false, "Display as Image", "Save As"),
                new BinarySignature("47494638", 0, "GIF", false, "Display as Image", "Save As"),
                new BinarySignature("49492A00", 0, "TIFF", false, "Display as Image", "Save As"),
                new BinarySignature("4D4D002A", 0, "TIFF", false, "Display as Image", "Save As"),
                new BinarySignature("57454250", 8, "WebP", false, "Display as Image", "Save As"),
                new BinarySignature("6674797068656963", 4, "HEIC", false, "Save As"),
                new BinarySignature("4D534346", 0, "CAB", false, "Save As"),
                new BinarySignature("424D", 0, "BMP", false, "Display as Image", "Save As")
            ];

        private sealed class BinarySignature
        {
            private readonly byte[] _bytes;

            public BinarySignature(string hex, int offset, string name, bool canDecompress, params string[] offers)
            {
                // The hex strings are fixed literals in this class, so no validation is done.
                _bytes = Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
                Offset = offset;
                Name = name;
                CanDecompress = canDecompress;
                Offers = offers;
            }

            public byte[] Bytes => _bytes;

            public int Offset { get; }

            public string Name { get; }

            public bool CanDecompress { get; }

            public string[] Offers { get; }

            public bool Match(byte[] value)
            {
                // Values shorter than offset plus signature never match, so short arrays cannot go
                // out of range.
                return value.Length >= Offset + _bytes.Length && Enumerable.Range(0, _bytes.Length).All(i => value[Offset + i] == _bytes[i]);
            }
        }
    }
}
