/*
 * String codes for the kinds of data a DataTables column can hold, meant for the DataType property
 * of IDataTablesColumn.
 */
namespace Draritix.Cloud.Shared.Models
{
    public static class DataTablesDataTypes
    {
        public const string Boolean = "boolean";
        public const string String = "string";
        public const string StringMonoType = "string-monotype";
        public const string Date = "date";
        public const string DateTime = "datetime";
        public const string Time = "time";
        public const string Number = "number";
        public const string Integer = "integer";
    }
}
