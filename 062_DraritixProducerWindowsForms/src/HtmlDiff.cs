using System;
using System.Web;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// A single differencing block.
    /// </summary>
    public class EditBlock
    {
        public readonly int beginLeft;
        public readonly int deleteCount;
        public readonly string deletedValues;
        public readonly int beginRight;
        public readonly int insertCount;
        public readonly string insertedValues;

        /// <summary>
        /// Constructs a differencing block.
        /// </summary>
        /// <param name="beginLeft">Start position on the left side.</param>
        /// <param name="deleteCount">Number of deleted elements.</param>
        /// <param name="deletedValues">Deleted values.</param>
        /// <param name="beginRight">Start position on the right side.</param>
        /// <param name="insertCount">Number of inserted elements.</param>
        /// <param name="insertedValues">Inserted values.</param>
        public EditBlock(int beginLeft, int deleteCount, string deletedValues, int beginRight, int insertCount, string insertedValues)
        {
            // Positions and counts are stored as given without any check, so a block can describe
            // a pure deletion, a pure insertion, or both.
            this.beginLeft = beginLeft;
            this.deleteCount = deleteCount;
            this.deletedValues = deletedValues;

            this.beginRight = beginRight;
            this.insertCount = insertCount;
            this.insertedValues = insertedValues;
        }

        /// <summary>
        /// Override the to string method for debug purposes.
        /// </summary>
        /// <returns>String concatenation of elements</returns>
        public override string ToString()
        {
            // Ends are shown as begin plus count, so a block starting at 3 with 2 deletions prints
            // as "3-5"; inserted values go on a separate line.
            return string.Format("{0}-{1} (del {2}: {3}) {4}-{5} (ins {6})\n{7}", beginLeft, beginLeft + deleteCount, deleteCount, deletedValues, beginRight, beginRight + insertCount, insertCount, insertedValues);
        }
    }

    /// <summary>
    /// Result of an edit length calculation.
    /// </summary>
    public class EditLengthResult
    {
        #region Public Properties

        /// <summary>
        /// Gets EditLength.
        /// </summary>
        public int EditLength
        {
            get;
            set;
        }

        /// <summary>
        /// Gets EndLeft.
        /// </summary>
        public int EndLeft
        {
            get;
            set;
        }

        /// <summary>
        /// Gets EndRight.
        /// </summary>
        public int EndRight
        {
            get;
            set;
        }

        /// <summary>
        /// Gets LastEdit.
        /// </summary>
        public Edit LastEdit
        {
            get;
            set;
        }

        /// <summary>
        /// Gets StartLeft.
        /// </summary>
        public int StartLeft
        {
            get;
            set;
        }

        /// <summary>
        /// Gets StartRight.
        /// </summary>
        public int StartRight
        {
            get;
            set;
        }

        #endregion
    }
}
