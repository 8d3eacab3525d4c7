/*
 * String constants for column data types; FromRowsApplyFilteringAndSorting searches only columns
 * typed String or StringMonoType.
 */
namespace Draritix.Web.Core.Lists;

public static class DataTablesDataTypes
{
    public const string Boolean = "boolean";
    public const string String = "string";
    public const string StringMonoType = "string-monotype";
    public const string Date = "date";
    public const string DateTime = "datetime";
    public const string DateTimeHighPrecision = "datetimehp";
    public const string Time = "time";
    public const string Number = "number";
    public const string Integer = "integer";
    public const string PostAction = "post-action";
    public const string Select = "select";
}
