namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// A translation's text over the four text columns of the repository (tln_text to tln_text_4): joined when it is read,
    /// and split into the four when it is saved.
    /// </summary>
    public sealed class TranslationTextParts
    {
        /// <summary>
        /// The characters that each text column holds (the largest text column of the repository's database).
        /// </summary>
        public const int PartLength = 4000;

        private TranslationTextParts(string part1, string part2, string part3, string part4, bool fits)
        {
            Part1 = part1;
            Part2 = part2;
            Part3 = part3;
            Part4 = part4;
            Fits  = fits;
        }

        public string Part1 { get; }

        public string Part2 { get; }

        public string Part3 { get; }

        public string Part4 { get; }

        /// <summary>
        /// Whether the whole text fits in the four columns.
        /// </summary>
        public bool Fits { get; }

        /// <summary>
        /// The text of the four columns joined; null when all four are empty.
        /// </summary>
        public static string Join(string part1, string part2, string part3, string part4)
        {
            string text = string.Concat(part1, part2, part3, part4);

            return text.Length == 0 ? null : text;
        }

        /// <summary>
        /// The text split into the four columns, each full before the next is used; a column that the text does not reach
        /// is null.
        /// </summary>
        public static TranslationTextParts Split(string text)
        {
            text = text ?? string.Empty;

            return new TranslationTextParts(Part(text, 0), Part(text, 1), Part(text, 2), Part(text, 3), text.Length <= 4 * PartLength);
        }

        private static string Part(string text, int index)
        {
            int start = index * PartLength;

            return start >= text.Length ? null : text.Substring(start, System.Math.Min(PartLength, text.Length - start));
        }
    }
}
