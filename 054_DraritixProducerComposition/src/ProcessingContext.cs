namespace Draritix.Producer.Composition
{
    /// <summary>
    /// Characters used to mark expressions during processing.
    /// </summary>
    public class ProcessingContext
    {
        public const char EXPRESSION_SYSTEM_CHAR = 'E';
        public const char EXPRESSION_FIELD_CHAR = 'F';
        public const char EXPRESSION_PARAMETER_CHAR = 'P';
        public const char EXPRESSION_RESOURCE_CHAR = 'R';
        public const char EXPRESSION_PREFIX_CHAR = '$';
    }
}
