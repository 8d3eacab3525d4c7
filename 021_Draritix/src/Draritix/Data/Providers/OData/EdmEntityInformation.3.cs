/*
 * Holds what is known about one EDM entity type: its name, URL, primary key, object type, column
 * definitions, table function parameters, and whether filtering, insert, update and delete are
 * allowed.
 */
namespace Draritix.Data.Providers.OData
{
    /// <summary>
    /// Information on an Entity Data Model (EDM) entity type.
    /// </summary>
    public class EdmEntityInformation
    {
        public string Name { get; set; }
        public string Url { get; set; }
        public string PrimaryKey { get; set; }
        public string ObjectType { get; set; }
        public DatabaseColumnDefinitionCollection Fields { get; set; }
        public TableFunctionParameterList Parameters { get; set; }
        public bool CanFilter { get; set; }
        public bool CanInsert { get; set; }
        public bool CanUpdate { get; set; }
        public bool CanDelete { get; set; }

        /// <summary>
        /// Copies each argument straight into the settable properties without checks, so null
        /// fields or parameters stay null.
        /// </summary>
        public EdmEntityInformation(string name, string url, string primaryKey, string objectType, DatabaseColumnDefinitionCollection fields, TableFunctionParameterList parameters, bool canFilter, bool canInsert, bool canUpdate, bool canDelete)
        {
            Name = name;
            Url = url;
            PrimaryKey = primaryKey;
            ObjectType = objectType;
            Fields = fields;
            Parameters = parameters;

            CanFilter = canFilter;
            CanInsert = canInsert;
            CanUpdate = canUpdate;
            CanDelete = canDelete;
        }
    }
}
