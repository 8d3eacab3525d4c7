/*
 * Holds one compared cell's original and actual text with its DifferenceResult, plus a ToString
 * summary.
 */
using System.ComponentModel;

namespace Draritix.Producer.Windows.Forms.Model
{
    [TypeConverter(typeof(DataConverter))]
    public class DifferenceCell
    {
        public bool HasDifference;
        public bool IsHeader;
        public string original;
        public string actual;
        public DifferenceResult difference;

        public DifferenceCell()
        {
        }

        /// <summary>
        /// Reads difference.edits.Count, so difference must be set first; the bool prints as "True"
        /// or "False".
        /// </summary>
        public override string ToString()
        {
            string result = string.Format(
                "HasDifference: {0}, Original: {1}, Difference.Edits.Count: {2}",
                (this.HasDifference == true).ToString(),
                this.original,
                this.difference.edits.Count);

            return result;
        }
    }
}
