using System.ComponentModel;

namespace Infragistics.Controls.Description
{
    /// <summary>
    /// POCO for a JSON array
    /// </summary>
    [EditorBrowsableAttribute( EditorBrowsableState.Never )]
    [DesignTimeVisibleAttribute(false)]
    public class JsonDictionaryArray : JsonDictionaryItem
    {
        /// <summary>
        /// Gets or sets the array of items
        /// </summary>
        [System.Runtime.CompilerServices.DontObfuscate()]
        public JsonDictionaryItem[] Items { get; set; }

        /// <summary>
        /// Recursively converts the JSON POCO to a string
        /// </summary>
        /// <param name="writer"></param>
        protected internal override void ToJsonHelper(JsonWriter writer)
        {
            writer.Write("[");
            writer.NewLine();

            // Every item goes on its own line, one indent deeper. An empty or null array still
            // writes "[", a blank line and "]".
            writer.IncreaseIndent();
            if (this.Items != null)
            {
                for (int i = 0; i < this.Items.Length; i++)
                {
                    if (i > 0)
                    {
                        writer.WriteLine(",");
                    }
                    JsonDictionaryItem item = this.Items[i];
                    // A null entry in Items is written as the literal null, same as a
                    // JsonDictionaryValue of NullValue.
                    if (item == null)
                    {
                        writer.Write("null");
                        continue;
                    }
                    item.ToJsonHelper(writer);
                }
            }
            writer.NewLine();
            writer.DecreaseIndent();

            writer.Write("]");
        }
    }
}
