using System.ComponentModel;
using System.Globalization;

namespace Infragistics.Controls.Description
{
    /// <summary>
    /// POCO for a JSON value
    /// </summary>
    [EditorBrowsableAttribute( EditorBrowsableState.Never )]
    [DesignTimeVisibleAttribute(false)]
    public class JsonDictionaryValue : JsonDictionaryItem
    {
        /// <summary>
        /// Gets or sets the value item as an object
        /// </summary>
        [System.Runtime.CompilerServices.DontObfuscate()]
        public object Value { get; set; }

        /// <summary>
        /// Gets or sets the JsonDictionaryValueType of this value
        /// </summary>
        public JsonDictionaryValueType Type { get; set; }
        
        /// <summary>
        /// Recursively converts the JSON POCO to a string
        /// </summary>
        /// <param name="writer"></param>
        protected internal override void ToJsonHelper(JsonWriter writer)
        {
            switch (this.Type)
            {
                case JsonDictionaryValueType.BooleanValue:

                    if ((bool)this.Value)
                    {
                        writer.Write("true");
                    }
                    else
                    {
                        writer.Write("false");
                    }
                    return;
                case JsonDictionaryValueType.NullValue:
                    writer.Write("null");
                    return;
                case JsonDictionaryValueType.NumberValue:
                    object num = this.Value;
                    // A boxed int is widened first, since unboxing it straight to double would
                    // throw InvalidCastException.
                    if (num is int)
                    {
                        num = (double)(int)num;
                    }
                    // Invariant culture keeps the dot as decimal separator. NaN is written as NaN,
                    // which the lexer reads back, and infinities as culture symbols the lexer
                    // rejects.
                    writer.Write(((double)num).ToString(CultureInfo.InvariantCulture));
                    return;
                case JsonDictionaryValueType.StringValue:
                    // A null string value is written as an empty string "" rather than null.
                    string val = this.Value != null ? this.Escape((string)this.Value) : "";
                    writer.Write("\"" + val + "\"");
                    return;
            }

        }
    }
}
