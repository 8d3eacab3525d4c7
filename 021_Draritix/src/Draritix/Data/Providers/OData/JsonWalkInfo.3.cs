using System;

namespace Draritix.Data.Providers.OData
{
    /// <summary>
    /// Information on about the walking into a JSON result set.
    /// </summary>
    public class JsonWalkInfo
    {
        /// <summary>
        /// Null means the nullability is unknown. It is kept apart from false so NullableDefaulted
        /// can choose the default.
        /// </summary>
        private bool? nullable;

        /// <summary>Initializes the information used while walking into JSON results.
        /// </summary>
        /// <param name="name">Name.</param>
        /// <param name="path">The path.</param>
        /// <param name="dotnetDataType">The .NET data type.</param>
        /// <param name="dataFormat">The data format.</param>
        /// <param name="type">The type.</param>
        /// <param name="nullable">if set to <c>true</c> [nullable].</param>
        /// <param name="converter">Optional converter.</param>
        /// <param name="field">Originating database column.</param>
        public JsonWalkInfo(string name, string path, string dotnetDataType, DataFormat? dataFormat, Type type, bool? nullable, Func<object, object> converter, JsonDatabaseColumnDefinition field)
        {
            this.Name = name;
            this.Path = path;

            this.DotnetDataType = dotnetDataType;
            this.DataFormat = dataFormat;
            this.Type = type;
            this.Nullable = nullable;
            this.Converter = converter;
            this.BackingField = field;
        }

        /// <summary>
        /// This is the only settable member. Everything else is fixed at construction.
        /// </summary>
        public bool? Nullable
        {
            get
            {
                return this.nullable;
            }

            set
            {
                this.nullable = value;
            }
        }

        /// <summary>
        /// Unknown nullability counts as nullable, so null or missing JSON values are accepted.
        /// </summary>
        public bool NullableDefaulted => Nullable ?? true;
        public string Name { get; }
        public string DotnetDataType { get; }
        public string Path { get; }
        public DataFormat? DataFormat { get; }
        public Type Type { get; }
        public Func<object, object> Converter { get; }
        public JsonDatabaseColumnDefinition BackingField { get; }

        public override string ToString()
        {
            // Gives name, path and CLR type for tracing and debugging.
            return $"{Name} (Path '{Path}', Type '{Type}')";
        }
    }
}
