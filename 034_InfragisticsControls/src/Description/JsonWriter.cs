using System.ComponentModel;
using System.Text;

namespace Infragistics.Controls.Description
{
    /// <summary>
    /// helper utility class for writing JSON
    /// </summary>
    [EditorBrowsableAttribute( EditorBrowsableState.Never )]
    [DesignTimeVisibleAttribute(false)]
    public class JsonWriter
    {
        private StringBuilder _builder = new StringBuilder();
        /// <summary>
        /// Indentation is applied lazily, only when the first text on a line is written, so
        /// DecreaseIndent before the closing bracket takes effect for that bracket.
        /// </summary>
        private int _indentLevel;
        /// <summary>
        /// Indicates whether the appending is positioned at the start of a line
        /// </summary>
        public bool _isNewLine = true;


        /// <summary>
        /// Increases the indent level used for output
        /// </summary>
        public void IncreaseIndent()
        {
            this._indentLevel++;
        }

        /// <summary>
        /// Decreases the indent level used for output
        /// </summary>
        public void DecreaseIndent()
        {
            // No lower bound is kept; an unmatched call makes the level negative, and EnsureIndent
            // then writes no tabs.
            this._indentLevel--;
        }

        /// <summary>
        /// Appends content to the output without a newline
        /// </summary>
        /// <param name="content"></param>
        public void Write(string content)
        {
            this.EnsureIndent();
            this._builder.Append(content);
        }

        private void EnsureIndent()
        {
            if (this._isNewLine)
            {
                this._isNewLine = false;
                for (int i = 0; i < this._indentLevel; i++)
                {
                    this._builder.Append("\t");
                }

            }
        }

        /// <summary>
        /// Appends content to the otuput ensuring there is a new line after the content
        /// </summary>
        /// <param name="content"></param>
        public void WriteLine(string content)
        {
            this.EnsureIndent();
            this._builder.AppendLine(content);
            this._isNewLine = true;
        }

        /// <summary>
        /// Ensures there is a new line if appending is not positioned at the start of a line
        /// </summary>
        public void NewLine()
        {
            // Despite its description, this always appends a line break, even when already at the
            // start of a line.
            this.EnsureIndent();
            this._builder.AppendLine("");
            this._isNewLine = true;
        }

        /// <summary>
        /// returns the current content as a string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return this._builder.ToString();
        }
    }
}
