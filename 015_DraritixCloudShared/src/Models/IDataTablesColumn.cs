/*
 * One table column's key, title, data type code and sort direction code, all as strings.
 */
namespace Draritix.Cloud.Shared.Models
{
    public interface IDataTablesColumn
    {
        string Key { get; set; }

        string Title { get; set; }

        string DataType { get; set; }

        string Sort { get; set; }
    }
}
