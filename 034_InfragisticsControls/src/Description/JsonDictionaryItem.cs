/*
 * Base of a small JSON object tree whose subclasses write themselves out as text. ToJson makes a
 * new JsonWriter and hands it to the virtual ToJsonHelper, which each subclass overrides and calls
 * recursively on its children. Escape serves that writing path, while the static Unescape is
 * called by the parser when it turns string tokens into values.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace Infragistics.Controls.Description
{
    /// <summary>
    /// base class for json items
    /// </summary>
    [EditorBrowsableAttribute( EditorBrowsableState.Never )]
    [DesignTimeVisibleAttribute(false)]
    public class JsonDictionaryItem
    {
        /// <summary>
        /// Converts a JSON POCO back to a JSON string
        /// </summary>
        /// <returns></returns>
        public string ToJson()
        {
            // A new writer per call starts with an empty buffer and zero indentation, so repeated
            // calls give the same text.
            JsonWriter writer = new JsonWriter();
            // Dispatches to the subclass override; the base implementation writes nothing, so a
            // bare JsonDictionaryItem yields an empty string.
            this.ToJsonHelper(writer);
            return writer.ToString();
        }

        /// <summary>
        /// Recursively converts the JSON POCO to a string
        /// </summary>
        /// <param name="writer"></param>
        protected internal virtual void ToJsonHelper(JsonWriter writer)
        {
            
        }

        #region Protected Members
        /// <summary>
        /// escapes the string for output
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        protected string Escape(string val)
        {
            if (val == null)
            {
                return null;
            }

            // Backslashes must be doubled first: if that were done later, the backslash added for
            // a tab would be doubled too, and a tab would end up as two backslashes and t instead
            // of backslash and t.
            return val.Replace("\\", "\\\\").
                        Replace("\t", "\\t").
                        Replace("\"", "\\\"").
                        Replace("\r", "\\r").
                        Replace("\n", "\\n");

        }

        /// <summary>
        /// unescapes the string for parsing
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        protected internal static string Unescape(string val)
        {
            if (val == null)
            {
                return null;
            }

            // -1 means no escape is pending; otherwise it holds the index of the backslash just
            // read, and the next character decides what is appended.
            int lastIdx = -1;
            StringBuilder str = new StringBuilder();
            for (int i = 0; i < val.Length; i++)
            {
                if (val[i] == '\\' && lastIdx == -1)
                {
                    lastIdx = i;
                    continue;
                }
                else if (lastIdx == -1)
                {
                    str.Append(val[i]);
                    continue;
                }

                // The characters n, r, t, quote and backslash are exactly the five escapes Escape
                // produces, so Unescape(Escape(s)) returns s.
                if (val[i] == 'n')
                {
                    str.Append("\n");
                    lastIdx = -1;
                    continue;
                }

                if (val[i] == 'r')
                {
                    str.Append("\r");
                    lastIdx = -1;
                    continue;
                }

                if (val[i] == 't')
                {
                    str.Append("\t");
                    lastIdx = -1;
                    continue;
                }

                if (val[i] == '\"')
                {
                    str.Append("\"");
                    lastIdx = -1;
                    continue;
                }

                if (val[i] == '\\')
                {
                    str.Append("\\");
                    lastIdx = -1;
                    continue;
                }

                // Any other escaped character is kept as written, backslash included, so \/ stays
                // as backslash and slash.
                str.Append("\\" + val[i]);
                lastIdx = -1;
            }

            return str.ToString();
        }
        #endregion
    }
}
