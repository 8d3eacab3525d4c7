namespace Draritix.Data {
    /// <summary>
    /// Data types of Unified Data Access.
    /// </summary>
    public static class DataType {
        /// <summary>
        /// Value is expected or returned as a string.
        /// </summary>
        public const string String = "string";
        /// <summary>
        /// Value is expected or returned as a decimal.
        /// </summary>
        public const string Decimal = "decimal";
        /// <summary>
        /// Value is expected or returned as a DateTime.
        /// </summary>
        public const string DateTime = "datetime";
        /// <summary>
        /// Value is expected or returned as a bool.
        /// </summary>
        public const string Boolean = "boolean";
        /// <summary>
        /// Value is expected or returned as an array.
        /// </summary>
        public const string ByteArray = "byte[]";
        /// <summary>
        /// Value is expected or returned as an object.
        /// </summary>
        public const string Object = "object";
    }
}
