namespace Draritix.Web.Core.Lists;

/// <summary>
/// Column data types.
/// </summary>
public static class ListDataTypes
{
    /// <summary>
    /// A boolean value.
    /// </summary>
    public const string Boolean = "boolean";

    /// <summary>
    /// A string.
    /// </summary>
    public const string String = "string";

    /// <summary>
    /// A string in a monospaced typeface.
    /// </summary>
    public const string StringMonoType = "string-monotype";

    /// <summary>
    /// A date.
    /// </summary>
    public const string Date = "date";

    /// <summary>
    /// A date and time, in roundtrip format.
    /// </summary>
    public const string DateTime = "datetime";

    /// <summary>
    /// A date and time with fractional seconds, in roundtrip format.
    /// </summary>
    public const string DateTimeHighPrecision = "datetimehp";

    /// <summary>
    /// A time.
    /// </summary>
    public const string Time = "time";

    /// <summary>
    /// A number.
    /// </summary>
    public const string Number = "number";

    /// <summary>
    /// An integer.
    /// </summary>
    public const string Integer = "integer";

    /// <summary>
    /// POST action value as plain text.
    /// </summary>
    public const string PostAction = "post-action";

    /// <summary>
    /// A select box value.
    /// </summary>
    public const string Select = "select";
}
