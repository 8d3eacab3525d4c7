using Draritix.Basics;
using Draritix.Data;
using Microsoft.Office.Interop.Excel;

namespace Draritix.Producer.Control.Provider
{
    /// <summary>
    /// The Control provider's members that it calls and that no file declares, written from its callers.
    /// </summary>
    public partial class DraritixControlProvider
    {
        /// <summary>
        /// Metadata derived from a database, added after the workbooks' objects: the provider serves the open workbooks
        /// and has no database, and no file holds such metadata, so none (AddRange skips it).
        /// </summary>
        private DataContainerMetadata GetDatabaseDerivedMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => null;
    }

    /// <summary>
    /// What a workbook object of the Control provider is: a table (a list object, in the TABLES schema) or a name (in the
    /// WORKBOOK_NAMES schema), read as one cell or as a range whose first row holds the column headers.
    /// </summary>
    public enum DraritixControlObjectType
    {
        Table,
        Single
    }

    /// <summary>
    /// A table or name of an open workbook as the Control provider registers it (RegisterDataContainerMetadata): its
    /// workbook is the catalog, its table or name the object; it can be selected only. The fields are inferred from Excel
    /// on the first lookup of its metadata.
    /// </summary>
    public class DraritixControlObjectDefinition : ObjectDefinition
    {
        public DraritixControlObjectDefinition(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string catalogName,
            string schemaName,
            string tableName,
            string tableType,
            Workbook workbook,
            DraritixControlObjectType objectType,
            string description,
            string callSafeName,
            string primaryKeyField,
            string documentation,
            long? estimatedNumberOfRows,
            long? estimatedSizeBytes,
            string technicalDocumentation)
            : base(owner, executionOptions, catalogName, schemaName, tableName, tableType, description, callSafeName ?? tableName, primaryKeyField, documentation,
                   null, null, null, null, estimatedNumberOfRows, estimatedSizeBytes, true, false, false, false, null, null, true, false, null, null, null, null, null, null,
                   null, technicalDocumentation)
        {
            Workbook = workbook;
            ObjectType = objectType;
        }

        /// <summary>
        /// The open workbook that holds the object.
        /// </summary>
        public Workbook Workbook { get; }

        public DraritixControlObjectType ObjectType { get; }
    }
}
