using System;

namespace Draritix.Data
{
    /// <summary>
    /// Finds the qualified name under a text position, so it can be tested without an editor.
    /// </summary>
    public static class PSqlDebugNames
    {
        /// <summary>
        /// The qualified name at an offset, with the offset of its first character, or <c>null</c> when
        /// there is no name there. Letters, digits, underscores, dollars, number signs and dots before the
        /// offset are part of the name; after the offset the name ends at the first dot. Dots at either end
        /// are trimmed.
        /// </summary>
        /// <param name="text">Text</param>
        /// <param name="offset">Offset</param>
        /// <param name="start">Start</param>
        public static string NameAt(string text, int offset, out int start)
        {
            start = 0;

            // An offset equal to the length is allowed, meaning the end of the text.
            if (string.IsNullOrEmpty(text) || offset < 0 || offset > text.Length)
            {
                return null;
            }

            int before = offset;

            while (before > 0 && IsNamePart(text[before - 1]))
            {
                before--;
            }

            int after = offset;

            // A dot after the offset stops the scan, so in a.b.c with the cursor on b the result
            // is a.b.
            while (after < text.Length && IsNamePart(text[after]) && text[after] != '.')
            {
                after++;
            }

            // Dots at either end are trimmed, but start stays at the first character scanned, so
            // it can point to a leading dot.
            string candidate = text.Substring(before, after - before).Trim('.');

            // Text starting with a digit is a number rather than a name, so it gives null.
            if (candidate.Length == 0 || char.IsDigit(candidate[0]))
            {
                return null;
            }

            start = before;
            return candidate;
        }

        internal static bool IsNamePart(char c)
        {
            // A dot counts as part of a name so qualified names are scanned whole on the left
            // side.
            return char.IsLetterOrDigit(c) || c == '_' || c == '$' || c == '#' || c == '.';
        }
    }
}
