/*
 * Builds the catalog this provider adds on top of its base registrations. It declares table
 * functions that list files and directories, return one file's metadata, bytes or text, and split
 * a row of text into columns. It also declares a query-only table of file actions and insert-only
 * tables for delete, move, rename, copy and write requests. Each object follows one sequence: a
 * TableFunctionParameterList is filled where the object takes arguments, an ObjectDefinition is
 * built with it, that definition is added to dataContainerMetadata under its TableName, and its
 * columns are then attached in order. One local counter, ordinalPosition, numbers the columns of
 * most objects and is set back to zero before each of those objects' first column; the
 * comma-separated splitter numbers its columns from its loop index instead.
 */
using System;

using Draritix.Basics;

namespace Draritix.Data.Windows.Providers.Os
{
    public partial class OsProvider : GenericServiceDataProvider
    {
        /// <summary>
        /// Returns nothing; every result lands in dataContainerMetadata. The connection argument is
        /// only handed to the base implementation. owner and executionOptions are passed through to
        /// every parameter, definition and column constructor, and sqlExecutionStep goes to each
        /// registration call on dataContainerMetadata. The objects are registered one after another
        /// in a fixed order, and each object is registered before its columns are attached.
        /// </summary>
        protected override void RegisterDataContainerMetadata(
            Draritix.Basics.GlobalState owner,
            ExecutionOptions executionOptions,
            Draritix.Basics.SqlExecutionStep sqlExecutionStep,
            IConnection connection,
            DataContainerMetadata dataContainerMetadata)
        {
            // The base implementation runs first, so whatever it registers is already in
            // dataContainerMetadata before any of the objects below are added. Moving this call to
            // the end would change the order in which entries arrive in the container.
            base.RegisterDataContainerMetadata(
                owner,
                executionOptions,
                sqlExecutionStep,
                connection,
                dataContainerMetadata);

            // Collects the parameters of the "files" table function declared further down. Five
            // entries follow, in this order: path, search pattern, recursion flag,
            // unauthorized-exception flag and case flag. The list is handed to that
            // ObjectDefinition and is not touched again in this method after that point.
            TableFunctionParameterList parameterList = new TableFunctionParameterList(3);

            // Root folder parameter. Its name comes from the PathName constant, which the
            // file-info, directories, read-file and read-text parameter lists also use. As a
            // result, all five table functions that take a path expose a parameter with the same
            // name.
            parameterList.Add(
                owner,
                executionOptions,
                PathName,
                "string",
                "varchar2",
                true,
                null,
                null,
                "Root of folder structure to search.",
                null);
            // Pattern parameter. Its description says '*' stands for any run of characters and '?'
            // for exactly one character. By that rule a value such as "*.log" describes every name
            // ending in .log. This code only declares the parameter; it does no matching itself.
            parameterList.Add(
                owner,
                executionOptions,
                SearchPatternName,
                "string",
                "varchar2",
                true,
                null,
                null,
                "File name match pattern. Use '*' to signal text of arbitrary length and '?' as any single character.",
                null);
            // Recursion flag. It and the two flags after it pair the type "boolean" with "char".
            // Boolean parameters in the later lists pair "boolean" with "varchar2" instead, except
            // for the directories list, which repeats the "char" pairing.
            parameterList.Add(
                owner,
                executionOptions,
                AllDirectoriesName,
                "boolean",
                "char",
                true,
                null,
                null,
                "Whether to recurse into folders. Defaults to false.",
                null);
            // Flag for ignoring unauthorized exceptions. The directories function declared later
            // copies the first three parameters of this list but not this one, so only the files
            // function accepts it.
            parameterList.Add(
                owner,
                executionOptions,
                IgnoreUnauthorizedExceptionName,
                "boolean",
                "char",
                true,
                null,
                null,
                "Whether to ignore unauthorized exceptions.",
                null);
            // Case flag, the last of the five parameters. Together with the unauthorized-exception
            // flag before it, it is what sets this list apart from the three-entry directories
            // list.
            parameterList.Add(
                owner,
                executionOptions,
                IgnoreCaseName,
                "boolean",
                "char",
                true,
                null,
                null,
                "Ignore case.",
                null);
            
            // Definition of the "files" table function. Its name is passed as the literal "files"
            // at both name positions rather than through a constant, as every other object in this
            // method does, so renaming it means changing both literals. The inline flags make it
            // query-only. parameterList sits at the position where the other table functions pass
            // their own lists. The "table" objects pass null at that position.
            ObjectDefinition dataContainerMetadataFiles =
                new ObjectDefinition(
                    owner,
                    executionOptions,
                    MainCatalog,
                    null,
                    "files",
                    "tablefunction",
                    null,
                    "files",
                    null,
                    "Scan file system for files matching the specifications.",
                    null,
                    "{res:fenladex_file_system_files}",
                    null,       // lastRefreshTimestamp
                    null,       // lastChangeTimestamp
                    null,       // rowCount
                    null,       // approximateRowCountMaximum 
                    true,       // canQuery
                    false,      // canInsert
                    false,      // canUpdate
                    false,      // canDelete
                    null,       // freshnessType
                    null,       // synonymName
                    true,       // ORM caching default
                    false,      // Row counting always a full table scan
                    null,
                    GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                    parameterList,
                    null,
                    null,
                    true,
                    null,
                    null,
                    null,
                    null,
                    null);

            // Registers the definition under its own TableName, so the key and the definition's
            // name always match. Columns are attached only after this call, and each one takes the
            // next ordinal.
            dataContainerMetadata.Add(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadataFiles.TableName,
                dataContainerMetadataFiles);

            // A single column counter shared by every object in this method except the
            // comma-separated splitter. Each column constructor uses ordinalPosition++, which
            // hands out the current value and then advances it. So the first column gets ordinal
            // 0, the second 1, and so on. The counter is set back to 0 before each later object.
            int ordinalPosition = 0;

            // The files function returns one column, the path, at ordinal 0. Its final constructor
            // argument is false. Several later path columns that lead their object also pass false
            // there, while most descriptive columns pass true.
            dataContainerMetadataFiles.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    FilePathName,
                    "string",
                    "varchar2",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_file_name_path}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    false));

            // Definition of the file actions table. It is a "table" rather than a "tablefunction"
            // and passes null where table functions pass their parameter list, so it takes no
            // arguments. Its flags make it query-only. That is the reverse of the delete, move,
            // rename, copy and write tables below, which accept inserts but cannot be queried.
            ObjectDefinition dataContainerMetadataFileActions =
                new ObjectDefinition(
                    owner,
                    executionOptions,
                    MainCatalog,
                    null,
                    FileActionsTableName,
                    "table",
                    null,
                    FileActionsTableName,
                    null,
                    "File actions executed.",
                    null,
                    "{res:fenladex_file_actions}",
                    null,       // lastRefreshTimestamp
                    null,       // lastChangeTimestamp
                    null,       // rowCount
                    null,       // approximateRowCountMaximum 
                    true,       // canQuery
                    false,      // canInsert
                    false,      // canUpdate
                    false,      // canDelete
                    null,       // freshnessType
                    null,       // synonymName
                    true,       // ORM caching default
                    false,      // Row counting always a full table scan
                    null,
                    GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                    null,
                    null,
                    null,
                    true,
                    null,
                    null,
                    null,
                    null,
                    null);

            // Registered under FileActionsTableName, the same value passed at both name positions
            // above. Its eight columns are attached only after this, the same order used for the
            // files function.
            dataContainerMetadata.Add(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadataFileActions.TableName,
                dataContainerMetadataFileActions);

            // Set back to 0 so this table's columns are numbered from the start. Without this,
            // numbering would continue from 1, where the single files column left the counter.
            ordinalPosition = 0;

            // Action type column at ordinal 0. Its final argument is false, while all seven
            // columns after it in this table pass true.
            dataContainerMetadataFileActions.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    ActionName,
                    "string",
                    "varchar2",
                    null,
                    false,
                    "Type of action.",
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_action}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    false));
            // Start time at ordinal 1, declared with "datetime" for both type names, the pairing
            // every timestamp column in this method uses.
            dataContainerMetadataFileActions.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    StartTimeName,
                    "datetime",
                    "datetime",
                    null,
                    false,
                    "Start time of action.",
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_start_time}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Duration at ordinal 2, declared as int32 for both type names. Its description gives
            // the unit as milliseconds, so the largest value the column can hold is 2,147,483,647
            // ms. That is about 2,147,484 seconds, a little under 25 days.
            dataContainerMetadataFileActions.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    DurationMsName,
                    "int32",
                    "int32",
                    null,
                    false,
                    "Duration of action in milliseconds.",
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_duration_ms}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Source path at ordinal 3. It uses the same FilePathSourceName constant and resource
            // key as the source columns of the move, rename and copy tables, so all four expose
            // the source under one column name.
            dataContainerMetadataFileActions.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    FilePathSourceName,
                    "string",
                    "varchar2",
                    null,
                    false,
                    "File path of source for action.",
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_file_path_source}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Target path at ordinal 4. It shares FilePathTargetName and its resource key with the
            // target columns of the move, rename and copy tables.
            dataContainerMetadataFileActions.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    FilePathTargetName,
                    "string",
                    "varchar2",
                    null,
                    false,
                    "File path of targt for action.",
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_file_path_target}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Exception flag at ordinal 5. It pairs "boolean" with "varchar2", the pairing most
            // boolean columns in this method use. This differs from the "char" pairing of the
            // files and directories parameters.
            dataContainerMetadataFileActions.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    HasExceptionName,
                    "boolean",
                    "varchar2",
                    null,
                    false,
                    "Whether an exception occurred during execution.",
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_has_exception}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Error code at ordinal 6. The same ExceptionCodeName column, with the same
            // description and resource key, reappears near the end of the file-info function.
            dataContainerMetadataFileActions.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    ExceptionCodeName,
                    "string",
                    "varchar2",
                    null,
                    false,
                    "The message code of the error.",
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_exception_code}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Error text at ordinal 7, the last of this table's eight columns. After it the
            // counter stands at 8. The file-info function ends with the same pair of exception
            // columns.
            dataContainerMetadataFileActions.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    ExceptionMessageName,
                    "string",
                    "varchar2",
                    null,
                    false,
                    "The text of the error.",
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_exception_message}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));

            // Definition of the delete requests table. Its flags allow inserts only, so rows can
            // be written to it but not read back through it. It passes null for its parameter list
            // and, like every definition here, a resource key for its label.
            ObjectDefinition dataContainerMetadataFileDeleteActions =
                new ObjectDefinition(
                    owner,
                    executionOptions,
                    MainCatalog,
                    null,
                    FileDeleteActions,
                    "table",
                    null,
                    FileDeleteActions,
                    null,
                    "Deletes specific files on file system.",
                    null,
                    "{res:fenladex_file_delete_actions}",
                    null,       // lastRefreshTimestamp
                    null,       // lastChangeTimestamp
                    null,       // rowCount
                    null,       // approximateRowCountMaximum 
                    false,      // canQuery
                    true,       // canInsert
                    false,      // canUpdate
                    false,      // canDelete
                    null,       // freshnessType
                    null,       // synonymName
                    true,       // ORM caching default
                    false,      // Row counting always a full table scan
                    null,
                    GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                    null,
                    null,
                    null,
                    true,
                    null,
                    null,
                    null,
                    null,
                    null);

            // Registered under FileDeleteActions, the value passed at both name positions of the
            // definition.
            dataContainerMetadata.Add(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadataFileDeleteActions.TableName,
                dataContainerMetadataFileDeleteActions);

            // Restarts numbering for this table's single column. The file actions table left the
            // counter at 8.
            ordinalPosition = 0;

            // Path column at ordinal 0. It reuses FilePathName and the resource key of the files
            // function's path column, but carries its own description.
            dataContainerMetadataFileDeleteActions.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    FilePathName,
                    "string",
                    "varchar2",
                    null,
                    false,
                    "Path of file to delete.",
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_file_name_path}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    false));

            // Definition of the move requests table, insert-only like the delete table. It has two
            // columns, source and then target, and no parameters.
            ObjectDefinition dataContainerMetadataFileMoveActions =
                new ObjectDefinition(
                    owner,
                    executionOptions,
                    MainCatalog,
                    null,
                    FileMoveActions,
                    "table",
                    null,
                    FileMoveActions,
                    null,
                    "Moves specific files on file system.",
                    null,
                    "{res:fenladex_file_move_actions}",
                    null,       // lastRefreshTimestamp
                    null,       // lastChangeTimestamp
                    null,       // rowCount
                    null,       // approximateRowCountMaximum 
                    false,      // canQuery
                    true,       // canInsert
                    false,      // canUpdate
                    false,      // canDelete
                    null,       // freshnessType
                    null,       // synonymName
                    true,       // ORM caching default
                    false,      // Row counting always a full table scan
                    null,
                    GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                    null,
                    null,
                    null,
                    true,
                    null,
                    null,
                    null,
                    null,
                    null);

            // Registered under FileMoveActions before its two columns are attached.
            dataContainerMetadata.Add(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadataFileMoveActions.TableName,
                dataContainerMetadataFileMoveActions);

            // Reset from 1, where the delete table's single column left the counter.
            ordinalPosition = 0;

            // Source path at ordinal 0. It ends with false, like the target column after it, so
            // neither column in this table passes the true that most descriptive columns carry.
            dataContainerMetadataFileMoveActions.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    FilePathSourceName,
                    "string",
                    "varchar2",
                    null,
                    false,
                    "Path of source file to move.",
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_file_path_source}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    false));
            // Target path at ordinal 1. Move, rename and copy all declare source before target, so
            // their first two ordinals line up: 0 for source and 1 for target.
            dataContainerMetadataFileMoveActions.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    FilePathTargetName,
                    "string",
                    "varchar2",
                    null,
                    false,
                    "Path of target file.",
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_file_path_target}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    false));

            // Definition of the rename requests table. It has the same shape as the move table: a
            // "table", insert-only, no parameter list, and source then target.
            ObjectDefinition dataContainerMetadataFileRenameActions =
                new ObjectDefinition(
                    owner,
                    executionOptions,
                    MainCatalog,
                    null,
                    FileRenameActions,
                    "table",
                    null,
                    FileRenameActions,
                    null,
                    "Renames specific files on file system.",
                    null,
                    "{res:fenladex_file_rename_actions}",
                    null,       // lastRefreshTimestamp
                    null,       // lastChangeTimestamp
                    null,       // rowCount
                    null,       // approximateRowCountMaximum 
                    false,      // canQuery
                    true,       // canInsert
                    false,      // canUpdate
                    false,      // canDelete
                    null,       // freshnessType
                    null,       // synonymName
                    true,       // ORM caching default
                    false,      // Row counting always a full table scan
                    null,
                    GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                    null,
                    null,
                    null,
                    true,
                    null,
                    null,
                    null,
                    null,
                    null);

            // Registered under FileRenameActions before its columns are attached.
            dataContainerMetadata.Add(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadataFileRenameActions.TableName,
                dataContainerMetadataFileRenameActions);

            // Reset from 2, the value left after the move table's two columns.
            ordinalPosition = 0;

            // Source path at ordinal 0. Only the description differs from the move table's source
            // column; the name, types, resource key and final flag are the same.
            dataContainerMetadataFileRenameActions.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    FilePathSourceName,
                    "string",
                    "varchar2",
                    null,
                    false,
                    "Path of file to rename.",
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_file_path_source}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    false));
            // Target at ordinal 1. Its description calls it the path the file has after the
            // rename.
            dataContainerMetadataFileRenameActions.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    FilePathTargetName,
                    "string",
                    "varchar2",
                    null,
                    false,
                    "Path of file after rename.",
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_file_path_target}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    false));

            // Definition of the copy requests table, also insert-only with no parameters. It
            // repeats the move table's source and target columns and adds three boolean columns
            // after them, for five in all.
            ObjectDefinition dataContainerMetadataFileCopyActions =
                new ObjectDefinition(
                    owner,
                    executionOptions,
                    MainCatalog,
                    null,
                    FileCopyActions,
                    "table",
                    null,
                    FileCopyActions,
                    null,
                    "Copies a file on file system.",
                    null,
                    "{res:fenladex_file_copy_actions}",
                    null,       // lastRefreshTimestamp
                    null,       // lastChangeTimestamp
                    null,       // rowCount
                    null,       // approximateRowCountMaximum 
                    false,      // canQuery
                    true,       // canInsert
                    false,      // canUpdate
                    false,      // canDelete
                    null,       // freshnessType
                    null,       // synonymName
                    true,       // ORM caching default
                    false,      // Row counting always a full table scan
                    null,
                    GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                    null,
                    null,
                    null,
                    true,
                    null,
                    null,
                    null,
                    null,
                    null);

            // Registered under FileCopyActions before its five columns are attached.
            dataContainerMetadata.Add(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadataFileCopyActions.TableName,
                dataContainerMetadataFileCopyActions);

            // Reset from 2, left by the rename table's two columns.
            ordinalPosition = 0;

            // Source at ordinal 0, declared like the move and rename source columns apart from its
            // description.
            dataContainerMetadataFileCopyActions.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    FilePathSourceName,
                    "string",
                    "varchar2",
                    null,
                    false,
                    "Path of file to copy.",
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_file_path_source}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    false));
            // Target at ordinal 1. Like the source column it passes false as the final argument,
            // while the three flag columns after it pass true.
            dataContainerMetadataFileCopyActions.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    FilePathTargetName,
                    "string",
                    "varchar2",
                    null,
                    false,
                    "Path of new file.",
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_file_path_target}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    false));
            // Overwrite flag at ordinal 2. It is declared with the "boolean" and "varchar2" pair
            // used by the boolean columns of these request tables.
            dataContainerMetadataFileCopyActions.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    OverwriteExisting,
                    "boolean",
                    "varchar2",
                    null,
                    false,
                    "Whether to overwrite an existing file.",
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_overwrite_existing}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Error flag at ordinal 3. Here it is a per-row column. The file-info, read-file and
            // read-text functions instead take their error flag as an IgnoreErrorsName parameter,
            // set once per call.
            dataContainerMetadataFileCopyActions.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    IgnoreError,
                    "boolean",
                    "varchar2",
                    null,
                    false,
                    "Whether to ignore an error.",
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_ignore_error}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Directory-creation flag at ordinal 4, the last of the copy table's five columns. It
            // leaves the counter at 5.
            dataContainerMetadataFileCopyActions.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    CreateDirectory,
                    "boolean",
                    "varchar2",
                    null,
                    false,
                    "Whether to create the directory when non-existing.",
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_create_directory}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));

            // Function specificiation
            TableFunctionParameterList parameterListFileInfo =
                new TableFunctionParameterList(2);

            // First of the two file-info parameters, the path. It has the same PathName and
            // description as the read-file and read-text path parameters, so the three functions
            // accept their path the same way.
            parameterListFileInfo.Add(
                owner,
                executionOptions,
                PathName,
                "string",
                "varchar2",
                true,
                null,
                null,
                "Relative or absolute path to the file.",
                null);
            // Error flag parameter. Its sixth argument is false, while the path parameter before
            // it passes true. Every IgnoreErrorsName entry in this method passes false at that
            // position.
            parameterListFileInfo.Add(
                owner,
                executionOptions,
                IgnoreErrorsName,
                "boolean",
                "varchar2",
                false,
                null,
                null,
                "Whether to ignore errors when accessing the file. Defaults to false.",
                null);

            // Definition of the file-info table function. It passes null where the files function
            // passes a description string, so only the resource key carries a label for it. The
            // flags make it query-only, and parameterListFileInfo supplies its two arguments.
            ObjectDefinition dataContainerMetadataFileInfo =
                new ObjectDefinition(
                    owner,
                    executionOptions,
                    MainCatalog,
                    null,
                    FileInfoName,
                    "tablefunction",
                    null,
                    FileInfoName,
                    null,
                    null,
                    null,
                    "{res:fenladex_file_metadata_properties}",
                    null,       // lastRefreshTimestamp
                    null,       // lastChangeTimestamp
                    null,       // rowCount
                    null,       // approximateRowCountMaximum 
                    true,       // canQuery
                    false,      // canInsert
                    false,      // canUpdate
                    false,      // canDelete
                    null,       // freshnessType
                    null,       // synonymName
                    true,       // ORM caching default
                    false,      // Row counting always a full table scan
                    null,
                    GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                    parameterListFileInfo,
                    null,
                    null,
                    true,
                    null,
                    null,
                    null,
                    null,
                    null);

            // Registered under FileInfoName before its twenty-nine columns are attached.
            dataContainerMetadata.Add(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadataFileInfo.TableName,
                dataContainerMetadataFileInfo);

            // Reset from 5, where the copy table's columns left the counter.
            ordinalPosition = 0;

            // Name column at ordinal 0. From here on, the file-info columns use literal column
            // names instead of constants, up to the two exception columns at the end, which return
            // to constants.
            dataContainerMetadataFileInfo.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "name",
                    "string",
                    "varchar2",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_name}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Length at ordinal 1. It is the only int64 column in this method and is paired with
            // "number". Its resource key labels it as a size in bytes.
            dataContainerMetadataFileInfo.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "length",
                    "int64",
                    "number",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_file_size_bytes}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Directory name at ordinal 2, a plain string column like the name before it.
            dataContainerMetadataFileInfo.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "directory_name",
                    "string",
                    "varchar2",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_directory_name}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Extension at ordinal 3, the last of the four string columns that open this function.
            dataContainerMetadataFileInfo.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "extension",
                    "string",
                    "varchar2",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_extension}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Creation time at ordinal 4. The timestamps come in pairs, a plain column followed by
            // a _utc column. So created and created_utc sit at ordinals 4 and 5.
            dataContainerMetadataFileInfo.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "created",
                    "datetime",
                    "datetime",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_created}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // UTC creation time at ordinal 5, the second half of the first timestamp pair.
            dataContainerMetadataFileInfo.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "created_utc",
                    "datetime",
                    "datetime",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_created_utc}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Last access at ordinal 6, paired with last_access_utc at ordinal 7.
            dataContainerMetadataFileInfo.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "last_access",
                    "datetime",
                    "datetime",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_last_access}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // UTC last access at ordinal 7.
            dataContainerMetadataFileInfo.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "last_access_utc",
                    "datetime",
                    "datetime",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_last_access_utc}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Last write at ordinal 8, paired with last_write_utc at ordinal 9.
            dataContainerMetadataFileInfo.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "last_write",
                    "datetime",
                    "datetime",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_last_write}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // UTC last write at ordinal 9, the last of the ten descriptive columns before the
            // boolean flags begin.
            dataContainerMetadataFileInfo.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "last_write_utc",
                    "datetime",
                    "datetime",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_last_write_utc}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Existence flag at ordinal 10. The read-file and read-text functions end with the
            // same is_existing column and resource key. There the final argument is false, while
            // here it is true.
            dataContainerMetadataFileInfo.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "is_existing",
                    "boolean",
                    "varchar2",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_is_existing}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // The flags from is_writable through is_temporary are each a separate boolean column.
            // Each has its own resource key of the form fenladex_is_..._file.
            dataContainerMetadataFileInfo.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "is_writable",
                    "boolean",
                    "varchar2",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_is_writable_file}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Archive flag at ordinal 12. The is_writable column just above takes ordinal 11, so
            // the flags run from 10 with no gap.
            dataContainerMetadataFileInfo.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "is_archive",
                    "boolean",
                    "varchar2",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_is_archive_file}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Compressed flag at ordinal 13, declared with the same "boolean" and "varchar2" pair
            // as its neighbours.
            dataContainerMetadataFileInfo.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "is_compressed",
                    "boolean",
                    "varchar2",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_is_compressed_file}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Device flag at ordinal 14.
            dataContainerMetadataFileInfo.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "is_device",
                    "boolean",
                    "varchar2",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_is_device_file}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Directory flag at ordinal 15. Its resource key is fenladex_is_directory, without the
            // _file ending that the neighbouring flag keys carry.
            dataContainerMetadataFileInfo.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "is_directory",
                    "boolean",
                    "varchar2",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_is_directory}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Encrypted flag at ordinal 16.
            dataContainerMetadataFileInfo.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "is_encrypted",
                    "boolean",
                    "varchar2",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_is_encrypted_file}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Hidden flag at ordinal 17.
            dataContainerMetadataFileInfo.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "is_hidden",
                    "boolean",
                    "varchar2",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_is_hidden_file}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Integrity-stream flag at ordinal 18.
            dataContainerMetadataFileInfo.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "is_integrity_stream",
                    "boolean",
                    "varchar2",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_is_integrity_stream_file}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Normal flag at ordinal 19.
            dataContainerMetadataFileInfo.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "is_normal",
                    "boolean",
                    "varchar2",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_is_normal_file}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Scrub-data flag at ordinal 20.
            dataContainerMetadataFileInfo.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "is_scrub_data",
                    "boolean",
                    "varchar2",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_is_scrub_data_file}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Content-indexed flag at ordinal 21.
            dataContainerMetadataFileInfo.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "is_content_indexed",
                    "boolean",
                    "varchar2",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_is_content_indexed_file}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Offline flag at ordinal 22.
            dataContainerMetadataFileInfo.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "is_offline",
                    "boolean",
                    "varchar2",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_is_offline_file}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Reparse-point flag at ordinal 23.
            dataContainerMetadataFileInfo.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "is_reparse_point",
                    "boolean",
                    "varchar2",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_is_reparse_point_file}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Sparse flag at ordinal 24.
            dataContainerMetadataFileInfo.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "is_sparse",
                    "boolean",
                    "varchar2",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_is_sparse_file}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // System flag at ordinal 25.
            dataContainerMetadataFileInfo.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "is_system",
                    "boolean",
                    "varchar2",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_is_system_file}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Temporary flag at ordinal 26. It is the last of the sixteen flags from is_writable
            // onward, or seventeen counting is_existing.
            dataContainerMetadataFileInfo.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "is_temporary",
                    "boolean",
                    "varchar2",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_is_temporary_file}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Error code at ordinal 27. It uses the same constant, description and resource key as
            // the file actions table's error code column.
            dataContainerMetadataFileInfo.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    ExceptionCodeName,
                    "string",
                    "varchar2",
                    null,
                    false,
                    "The message code of the error.",
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_exception_code}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Error text at ordinal 28, the last column. It brings the file-info function to
            // twenty-nine columns and leaves the counter at 29.
            dataContainerMetadataFileInfo.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    ExceptionMessageName,
                    "string",
                    "varchar2",
                    null,
                    false,
                    "The text of the error.",
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_exception_message}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));

            // Function specificiation
            TableFunctionParameterList parameterListDirectories =
                new TableFunctionParameterList(3);

            // Path parameter of the directories function, declared exactly as the files function's
            // path parameter, description included.
            parameterListDirectories.Add(
                owner,
                executionOptions,
                PathName,
                "string",
                "varchar2",
                true,
                null,
                null,
                "Root of folder structure to search.",
                null);
            // Pattern parameter. Its description applies the same '*' and '?' rules to directory
            // names rather than to file names.
            parameterListDirectories.Add(
                owner,
                executionOptions,
                SearchPatternName,
                "string",
                "varchar2",
                true,
                null,
                null,
                "Directory name match pattern. Use '*' to signal text of arbitrary length and '?' as any single character.",
                null);
            // Recursion flag, again paired "boolean" with "char". The list ends here, so the
            // directories function takes no unauthorized-exception or case parameter.
            parameterListDirectories.Add(
                owner,
                executionOptions,
                AllDirectoriesName,
                "boolean",
                "char",
                true,
                null,
                null,
                "Whether to recurse into folders. Defaults to false.",
                null);

            // Definition of the directories table function. It is query-only, has a null
            // description slot, and has parameterListDirectories attached.
            ObjectDefinition dataContainerMetadataDirectories =
                new ObjectDefinition(
                    owner,
                    executionOptions,
                    MainCatalog,
                    null,
                    DirectoriesName,
                    "tablefunction",
                    null,
                    DirectoriesName,
                    null,
                    null,
                    null,
                    "{res:fenladex_file_system_directories}",
                    null,       // lastRefreshTimestamp
                    null,       // lastChangeTimestamp
                    null,       // rowCount
                    null,       // approximateRowCountMaximum 
                    true,       // canQuery
                    false,      // canInsert
                    false,      // canUpdate
                    false,      // canDelete
                    null,       // freshnessType
                    null,       // synonymName
                    true,       // ORM caching default
                    false,      // Row counting always a full table scan
                    null,
                    GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                    parameterListDirectories,
                    null,
                    null,
                    true,
                    null,
                    null,
                    null,
                    null,
                    null);

            // Registered under DirectoriesName before its column is attached.
            dataContainerMetadata.Add(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadataDirectories.TableName,
                dataContainerMetadataDirectories);

            // Reset from 29, left by the file-info columns.
            ordinalPosition = 0;

            // The single output column, at ordinal 0. It uses a literal name rather than a
            // constant, unlike the files function's path column, which uses FilePathName.
            dataContainerMetadataDirectories.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "directory_path",
                    "string",
                    "varchar2",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_directory_path}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    false));
            
            // Function specificiation
            TableFunctionParameterList parameterListFile =
                new TableFunctionParameterList(1);

            // Path parameter for the binary read function, with the same description as the
            // file-info path. A second parameter, the error flag, follows.
            parameterListFile.Add(
                owner,
                executionOptions,
                PathName,
                "string",
                "varchar2",
                true,
                null,
                null,
                "Relative or absolute path to the file.",
                null);
            // Error flag parameter, declared exactly as the file-info one, with false as its sixth
            // argument.
            parameterListFile.Add(
                owner,
                executionOptions,
                IgnoreErrorsName,
                "boolean",
                "varchar2",
                false,
                null,
                null,
                "Whether to ignore errors when accessing the file. Defaults to false.",
                null);

            // Definition of the binary read function under ReadFileName. It is query-only and
            // takes parameterListFile; like the other table functions after the first, it leaves
            // the description slot null.
            ObjectDefinition dataContainerMetadataFileBinaryContents =
                new ObjectDefinition(
                    owner,
                    executionOptions,
                    MainCatalog,
                    null,
                    ReadFileName,
                    "tablefunction",
                    null,
                    ReadFileName,
                    null,
                    null,
                    null,
                    "{res:fenladex_file_binary_contents}",
                    null,       // lastRefreshTimestamp
                    null,       // lastChangeTimestamp
                    null,       // rowCount
                    null,       // approximateRowCountMaximum 
                    true,       // canQuery
                    false,      // canInsert
                    false,      // canUpdate
                    false,      // canDelete
                    null,       // freshnessType
                    null,       // synonymName
                    true,       // ORM caching default
                    false,      // Row counting always a full table scan
                    null,
                    GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                    parameterListFile,
                    null,
                    null,
                    true,
                    null,
                    null,
                    null,
                    null,
                    null);

            // Registered under ReadFileName before its three columns are attached.
            dataContainerMetadata.Add(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadataFileBinaryContents.TableName,
                dataContainerMetadataFileBinaryContents);

            // Reset from 1, left by the directories column.
            ordinalPosition = 0;

            // Path at ordinal 0, declared like the path column of the files function.
            dataContainerMetadataFileBinaryContents.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    FilePathName,
                    "string",
                    "varchar2",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_file_name_path}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    false));
            // Contents at ordinal 1, declared as "byte[]" and "blob". The text read function uses
            // the same FileContents name and resource key but declares "string" and "clob". So the
            // two functions share a column name with different types.
            dataContainerMetadataFileBinaryContents.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    FileContents,
                    "byte[]",
                    "blob",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_file_contents}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Existence flag at ordinal 2, the last of three columns. It ends with false, unlike
            // the file-info is_existing column.
            dataContainerMetadataFileBinaryContents.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "is_existing",
                    "boolean",
                    "varchar2",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_is_existing}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    false));

            // Definition of the write-file table. It is a "table", insert-only, with no
            // parameters, so everything a request needs is carried in the columns of the inserted
            // row.
            ObjectDefinition dataContainerMetadataWriteFile =
                new ObjectDefinition(
                    owner,
                    executionOptions,
                    MainCatalog,
                    null,
                    WriteFile,
                    "table",
                    null,
                    WriteFile,
                    null,
                    null,
                    null,
                    "{res:fenladex_write_file}",
                    null,       // lastRefreshTimestamp
                    null,       // lastChangeTimestamp
                    null,       // rowCount
                    null,       // approximateRowCountMaximum 
                    false,      // canQuery
                    true,       // canInsert
                    false,      // canUpdate
                    false,      // canDelete
                    null,       // freshnessType
                    null,       // synonymName
                    true,       // ORM caching default
                    false,      // Row counting always a full table scan
                    null,
                    GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                    null,
                    null,
                    null,
                    true,
                    null,
                    null,
                    null,
                    null,
                    null);

            // Registered under WriteFile before its four columns are attached.
            dataContainerMetadata.Add(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadataWriteFile.TableName,
                dataContainerMetadataWriteFile);

            // Reset from 3, left by the binary read function.
            ordinalPosition = 0;

            // Contents at ordinal 0. This column is built with the short DatabaseColumn form that
            // takes only the name and the type pair, so it passes none of the description,
            // resource key or trailing flag the other columns supply. Unlike in the read function,
            // contents come before the path here.
            dataContainerMetadataWriteFile.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    FileContents,
                    "byte[]",
                    "blob"));
            // Path at ordinal 1, declared like the read functions' path columns, with false as the
            // final argument.
            dataContainerMetadataWriteFile.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    FilePathName,
                    "string",
                    "varchar2",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_file_name_path}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    false));
            // Requested creation time at ordinal 2, a UTC timestamp according to its name and
            // resource key.
            dataContainerMetadataWriteFile.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    CreationDateTimeUtc,
                    "datetime",
                    "datetime",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_file_requested_creation_date_time_utc}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Requested modification time at ordinal 3. Both timestamp columns end with true,
            // while the path column ends with false. The counter is left at 4.
            dataContainerMetadataWriteFile.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    ModifiedDateTimeUtc,
                    "datetime",
                    "datetime",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_file_requested_modified_date_time_utc}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));

            // Function specificiation
            TableFunctionParameterList parameterListFileTextContents =
                new TableFunctionParameterList(5);

            // Path parameter, the first of five for the text read function.
            parameterListFileTextContents.Add(
                owner,
                executionOptions,
                PathName,
                "string",
                "varchar2",
                true,
                null,
                null,
                "Relative or absolute path to the file.",
                null);
            // Encoding parameter. Its description gives UTF-8 as the default and refers to the
            // .NET Encoding documentation for accepted names. Unlike the separator parameter
            // below, it passes null at the seventh position.
            parameterListFileTextContents.Add(
                owner,
                executionOptions,
                EncodingName,
                "string",
                "varchar2",
                false,
                null,
                null,
                "Character encoding, defaults to UTF8, alternative names listed in code page table on https://docs.microsoft.com/en-us/dotnet/api/system.text.encoding?view=netframework-4.8.",
                null);
            // Flag that, per its description, chooses between one row per record and one row
            // holding the whole file. It pairs "boolean" with "varchar2".
            parameterListFileTextContents.Add(
                owner,
                executionOptions,
                SeparateOnRecordName,
                "boolean",
                "varchar2",
                false,
                null,
                null,
                "Separates file contents into records based upon the record separator when true. Returns full file contents as one large text when false. Defaults to false.",
                null);
            // Separator parameter. It is the only parameter in this method with a non-null seventh
            // argument: Environment.NewLine. That value is "\r\n" on Windows and "\n" on Unix-like
            // systems, so what gets declared depends on the machine running this code.
            parameterListFileTextContents.Add(
                owner,
                executionOptions,
                RecordSeparatorName,
                "string",
                "varchar2",
                false,
                Environment.NewLine,
                null,
                "Record separator is a text signaling the start of a new record. Defaults to platform-specific new line.",
                null);
            // Error flag, the fifth and last parameter, declared like the other IgnoreErrorsName
            // entries.
            parameterListFileTextContents.Add(
                owner,
                executionOptions,
                IgnoreErrorsName,
                "boolean",
                "varchar2",
                false,
                null,
                null,
                "Whether to ignore errors when accessing the file. Defaults to false.",
                null);

            // Definition of the text read function under ReadFileText. It is the only definition
            // here that passes a string, "files", at the position just before the latency
            // constants; every other definition passes null there.
            ObjectDefinition dataContainerMetadataFileTextContents =
                new ObjectDefinition(
                    owner,
                    executionOptions,
                    MainCatalog,
                    null,
                    ReadFileText,
                    "tablefunction",
                    null,
                    ReadFileText,
                    null,
                    null,
                    null,
                    "{res:fenladex_file_text_contents}",
                    null,       // lastRefreshTimestamp
                    null,       // lastChangeTimestamp
                    null,       // rowCount
                    null,       // approximateRowCountMaximum 
                    true,       // canQuery
                    false,      // canInsert
                    false,      // canUpdate
                    false,      // canDelete
                    null,       // freshnessType
                    null,       // synonymName
                    true,       // ORM caching default
                    false,      // Row counting always a full table scan
                    "files",
                    GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                    parameterListFileTextContents,
                    null,
                    null,
                    true,
                    null,
                    null,
                    null,
                    null,
                    null);

            // Registered under ReadFileText before its three columns are attached.
            dataContainerMetadata.Add(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadataFileTextContents.TableName,
                dataContainerMetadataFileTextContents);

            // Reset from 4, left by the write-file table.
            ordinalPosition = 0;

            // Path at ordinal 0.
            dataContainerMetadataFileTextContents.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    FilePathName,
                    "string",
                    "varchar2",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_file_name_path}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    false));
            // Text contents at ordinal 1, declared as "string" and "clob", in contrast to the byte
            // array of the binary read function.
            dataContainerMetadataFileTextContents.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    FileContents,
                    "string",
                    "clob",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_file_contents}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Existence flag at ordinal 2. It ends with false, like the binary read function's,
            // and leaves the counter at 3.
            dataContainerMetadataFileTextContents.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "is_existing",
                    "boolean",
                    "varchar2",
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_is_existing}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    false));

            // Function specificiation
            TableFunctionParameterList parameterListSplitCommaSeparatedValuesRow =
                new TableFunctionParameterList(2);

            // Input text parameter for the comma-separated splitter, taken under the CsvFormat
            // name.
            parameterListSplitCommaSeparatedValuesRow.Add(
                owner,
                executionOptions,
                CsvFormat,
                "string",
                "varchar2",
                true,
                null,
                null,
                "Text in comma-separated format to split into individual columns.",
                null);
            // Limit parameter, int32. Its description says null means no limit and that content
            // beyond the limit stays in the last column. With a limit of 3, for example, it
            // describes the text "a,b,c,d" as yielding a, b and "c,d".
            parameterListSplitCommaSeparatedValuesRow.Add(
                owner,
                executionOptions,
                MaxEntriesPerRowName,
                "int32",
                "int32",
                false,
                null,
                null,
                "Maximum number of individual columns to return from the text. Remaining content is included in the last columns. Defaults to null (no limit).",
                null);

            // Definition of the comma-separated splitter table function. It is query-only and
            // takes parameterListSplitCommaSeparatedValuesRow.
            ObjectDefinition dataContainerMetadataSplitCommaSeparatedValuesRow =
                new ObjectDefinition(
                    owner,
                    executionOptions,
                    MainCatalog,
                    null,
                    CsvSplitRowName,
                    "tablefunction",
                    null,
                    CsvSplitRowName,
                    null,
                    null,
                    null,
                    "{res:fenladex_csv_split_row}",
                    null,       // lastRefreshTimestamp
                    null,       // lastChangeTimestamp
                    null,       // rowCount
                    null,       // approximateRowCountMaximum 
                    true,       // canQuery
                    false,      // canInsert
                    false,      // canUpdate
                    false,      // canDelete
                    null,       // freshnessType
                    null,       // synonymName
                    true,       // ORM caching default
                    false,      // Row counting always a full table scan
                    null,
                    GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                    parameterListSplitCommaSeparatedValuesRow,
                    null,
                    null,
                    true,
                    null,
                    null,
                    null,
                    null,
                    null);

            // Registered before the loop below attaches its fifty columns.
            dataContainerMetadata.Add(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadataSplitCommaSeparatedValuesRow.TableName,
                dataContainerMetadataSplitCommaSeparatedValuesRow);

            // Adds fifty text columns. The ordinal is the loop index itself, not ordinalPosition,
            // which is neither reset nor advanced here and still holds 3 from the text read
            // columns. So i = 0 gives text_content_1 at ordinal 0, and i = 49 gives
            // text_content_50 at ordinal 49.
            for (int i = 0; i < 50; i++)
            {
                // The doubled braces give literal braces in the interpolated string. For i = 0 the
                // key is "{res:fenladex_csv_text_content_1}".
                string resourceNameTextContent = $"{{res:fenladex_csv_text_content_{i+1}}}";

                // Uses the longer DatabaseColumn form. Its final argument is i * 10, giving 0 for
                // the first column, 10 for the second and 490 for the fiftieth.
                dataContainerMetadataSplitCommaSeparatedValuesRow.AddField(
                    owner,
                    executionOptions,
                    new DatabaseColumn(
                        owner,
                        executionOptions,
                        i,
                        $"text_content_{i+1}",
                        "string",
                        "varchar2",
                        null,
                        false,
                        null,
                        null,
                        null,
                        null,
                        null,
                        resourceNameTextContent,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        false,
                        false,
                        false,
                        null,
                        i * 10));
            }

            // Function specificiation
            TableFunctionParameterList parameterListRegexpSplitRow =
                new TableFunctionParameterList(2);

            // Row text parameter. Both parameters of this list pair "string" with "varchar", not
            // the "varchar2" that every other string parameter in this method uses.
            parameterListRegexpSplitRow.Add(
                owner,
                executionOptions,
                RowName,
                "string",
                "varchar",
                true,
                null,
                null,
                "Text to split into individual columns using a regular expression.",
                null);
            // Regular expression parameter, the second and last in this list.
            parameterListRegexpSplitRow.Add(
                owner,
                executionOptions,
                RegexName,
                "string",
                "varchar",
                true,
                null,
                null,
                "Regular expression to use.",
                null);

            // Definition of the regular-expression splitter. It is query-only and takes
            // parameterListRegexpSplitRow.
            ObjectDefinition dataContainerMetadataRegexpSplitRow =
                new ObjectDefinition(
                    owner,
                    executionOptions,
                    MainCatalog,
                    null,
                    RegexpSplitRowName,
                    "tablefunction",
                    null,
                    RegexpSplitRowName,
                    null,
                    null,
                    null,
                    "{res:fenladex_regexp_split_row}",
                    null,       // lastRefreshTimestamp
                    null,       // lastChangeTimestamp
                    null,       // rowCount
                    null,       // approximateRowCountMaximum 
                    true,       // canQuery
                    false,      // canInsert
                    false,      // canUpdate
                    false,      // canDelete
                    null,       // freshnessType
                    null,       // synonymName
                    true,       // ORM caching default
                    false,      // Row counting always a full table scan
                    null,
                    GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                    parameterListRegexpSplitRow,
                    null,
                    null,
                    true,
                    null,
                    null,
                    null,
                    null,
                    null);

            // Registered under RegexpSplitRowName before its fixed and looped columns are
            // attached.
            dataContainerMetadata.Add(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadataRegexpSplitRow.TableName,
                dataContainerMetadataRegexpSplitRow);

            // Reset here because this object numbers its three fixed columns and its fifty loop
            // columns from one counter, unlike the comma-separated splitter.
            ordinalPosition = 0;

            // Success flag at ordinal 0, declared as "boolean" for both type names. Every column
            // of this object passes true as the sixth argument, where the earlier objects pass
            // false. This one passes null as its last argument.
            dataContainerMetadataRegexpSplitRow.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "success",
                    "boolean",
                    "boolean",
                    null,
                    true,
                    "Could content be split.",
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_success_flag}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    null));
            // Input text at ordinal 1. This constructor call takes one more trailing argument than
            // the success column, and passes true for it.
            dataContainerMetadataRegexpSplitRow.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "input_text",
                    "string",
                    "varchar2",
                    null,
                    true,
                    "Original input.",
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_original_input}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));
            // Expression at ordinal 2, built with the same form as the input column. It leaves the
            // counter at 3 for the loop.
            dataContainerMetadataRegexpSplitRow.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    ordinalPosition++,
                    "regular_expression",
                    "string",
                    "varchar2",
                    null,
                    true,
                    "Regular expression used to split.",
                    null,
                    null,
                    null,
                    null,
                    "{res:fenladex_regular_expression}",
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    true));

            // Fifty more columns, numbered from ordinalPosition and so continuing at 3. i = 0
            // gives text_content_1 at ordinal 3, and i = 49 gives text_content_50 at ordinal 52.
            // The names match the comma-separated splitter's, but here the ordinals are shifted by
            // 3.
            for (int i = 0; i < 50; i++)
            {
                // For i = 0 the key is "{res:fenladex_regex_text_content_1}". It is a separate
                // resource family from the comma-separated columns.
                string resourceNameTextContent = $"{{res:fenladex_regex_text_content_{i+1}}}";

                // The final argument i * 10 again runs from 0 to 490. It follows the loop index,
                // not the ordinal, so text_content_1 gets 0 here even though its ordinal is 3.
                dataContainerMetadataRegexpSplitRow.AddField(
                    owner,
                    executionOptions,
                    new DatabaseColumn(
                        owner,
                        executionOptions,
                        ordinalPosition++,
                        $"text_content_{i+1}",
                        "string",
                        "varchar2",
                        null,
                        true,
                        "Split content of the text file.",
                        null,
                        null,
                        null,
                        null,
                        resourceNameTextContent,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        false,
                        false,
                        false,
                        null,
                        i * 10));
            }
        }
    }
}
