/*
 * Adds the OS provider's file-system containers to the data container metadata, after the base
 * provider has added its own. Each container is an ObjectDefinition, either a table function or a
 * table. It is added to the metadata under its TableName and then given its columns one at a time
 * through AddField. A single counter, reset to 0 for each container, supplies the column ids.
 * Table functions get a TableFunctionParameterList of input parameters, passed into the
 * definition; the action tables pass null there. The containers cover listing files and
 * directories, file info, binary and text reads, the delete, move, rename, copy and write actions,
 * an action log, and splitting rows by CSV or by regular expression.
 */
using System;
using System.IO;
using System.Linq;

using Draritix.Basics;
using Draritix.Data.Core;
using Exception = System.Exception;

namespace Draritix.Data.Core.Providers.Os;

public partial class OsProvider
    :
    GenericServiceDataProvider
{
    /// <inheritdoc />
    protected override void RegisterDataContainerMetadata(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        IConnection connection,
        DataContainerMetadata dataContainerMetadata
    )
    {
        // The base registrations are added first, and the file-system containers are then added to
        // the same metadata collection.
        base.RegisterDataContainerMetadata(
            owner,
            executionOptions,
            sqlExecutionStep,
            connection,
            dataContainerMetadata
        );

        // These are the parameters of the files table function. Only path and search pattern are
        // required; the three flags are optional and default to false.
        TableFunctionParameterList lstFiles =
            new TableFunctionParameterList(3);

        // Path is declared with the type pair string/varchar2, while the three flags below use
        // boolean/char. The flag parameters of the file info and read functions use
        // boolean/varchar2 instead, so a type change here does not carry over to them.
        lstFiles.Add(owner, executionOptions, PathKey, "string", "varchar2", true, null, null, "Root of folder structure to search.");
        // The wildcard rules in this description mean that *.txt matches report.txt, and a?c
        // matches abc but not abbc. The pattern is the second required parameter, directly after
        // the path.
        lstFiles.Add(owner, executionOptions, SearchPatternKey, "string", "varchar2", true, null, null, "File name match pattern. Use '*' to signal text of arbitrary length and '?' as any single character.");
        // The directories function below reuses AllDirectoriesKey with the same boolean/char types
        // and the same description, so the recursion flag looks the same on both listing
        // functions.
        lstFiles.Add(owner, executionOptions, AllDirectoriesKey, "boolean", "char", false, null, null, "Whether to recurse into folders. Defaults to false.");
        // IgnoreUnauthorizedExceptionKey appears only on the files function. The directories
        // function registered further down has no counterpart, so a directory listing cannot be
        // asked to skip unreadable folders through a parameter.
        lstFiles.Add(owner, executionOptions, IgnoreUnauthorizedExceptionKey, "boolean", "char", false, null, null, "Whether to skip folders that cannot be read for lack of authorization. Defaults to false.");
        // IgnoreCaseKey is the last of the five files parameters. Like the other two flags, it
        // passes null in both slots after the required flag. The text read function's record
        // separator uses the first of those slots to give a default value.
        lstFiles.Add(owner, executionOptions, IgnoreCaseKey, "boolean", "char", false, null, null, "Whether to ignore case when matching the search pattern. Defaults to false.");

        // The files table function has a single output column, the path of each matching file.
        ObjectDefinition objFiles =
            new ObjectDefinition(
                owner,
                executionOptions,
                MainCatalog,
                null,
                FilesKey,
                "tablefunction",
                null,
                FilesKey,
                null,
                @"Scan file system for files matching the specifications.",
                null,
                "{res:fenladex_file_system_files}",
                null,
                null,
                null,
                null,
                true,
                false,
                false,
                false,
                null,
                null,
                true,
                false,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                lstFiles,
                null,
                null,
                true
            );

        // The definition is added to the container metadata before its fields are added, so the
        // fields go onto the same instance that was registered.
        dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, objFiles.TableName, objFiles);

        // Column ids start at 0 for each table and are handed out by post-increment, so the first
        // field gets 0, the next 1, and so on in declaration order.
        int intColumndId = 0;

        // FilePath takes id 0 and is this function's only output column. After this call
        // intColumndId is 1, and it is reset before the actions table gets its columns. The final
        // argument is false, as it is for the path columns of the action and read tables. The file
        // name resource is reused by the FilePath columns of the delete, read, write and text
        // tables.
        objFiles.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                FilePath,
                "string",
                "varchar2",
                (int?)null,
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
                false
            )
        );

        // This table records the outcome of file actions: action type, timing, source and target
        // paths, and any error.
        ObjectDefinition objOsActions =
            new ObjectDefinition(
                owner,
                executionOptions,
                MainCatalog,
                null,
                FileActionsKey,
                "table",
                null,
                FileActionsKey,
                null,
                @"File actions executed.",
                null,
                "{res:fenladex_file_actions}",
                null,
                null,
                null,
                null,
                true,
                false,
                false,
                false,
                null,
                null,
                true,
                false,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                null,
                null,
                null,
                true
            );

        // The actions table is added before its eight columns are filled. In the four booleans
        // after the resource name's four nulls, it passes true, false, false, false, the same
        // values the table functions pass. The delete, move, rename, copy and write tables pass
        // false, true, false, false there.
        dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, objOsActions.TableName, objOsActions);

        // The counter resets so the action log columns are numbered from 0, independent of the
        // files table.
        intColumndId = 0;

        // ActionKey takes id 0. It is the only column of this table that passes false as the final
        // argument; the other seven columns, ids 1 to 7, pass true.
        objOsActions.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                ActionKey,
                "string",
                "varchar2",
                (int?)null,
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
                false
            )
        );

        // Start time and duration are stored as datetime and double milliseconds. For example, a
        // 1.5 second copy is recorded as 1500.
        objOsActions.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                StartTimeKey,
                "datetime",
                "datetime",
                (int?)null,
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
                true
            )
        );

        // DurationMsKey takes id 2, after StartTimeKey at id 1. It is declared as double in both
        // type slots rather than as an integer, so a fractional value such as 12.75 milliseconds
        // fits.
        objOsActions.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                DurationMsKey,
                "double",
                "double",
                (int?)null,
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
                true
            )
        );

        // FilePathSource is id 3 here but id 0 in the move, rename and copy tables, so code that
        // looks up columns by id must use the id for the right table. It shares its resource name
        // with those tables' source columns.
        objOsActions.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                FilePathSource,
                "string",
                "varchar2",
                (int?)null,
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
                true
            )
        );

        // FilePathTarget takes id 4, directly after the source column. This keeps the
        // source-then-target order that the move, rename and copy tables use at ids 0 and 1.
        objOsActions.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                FilePathTarget,
                "string",
                "varchar2",
                (int?)null,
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
                true
            )
        );

        // The boolean is stored as varchar2 here, as are the other boolean columns registered in
        // this method.
        objOsActions.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                HasExceptionKey,
                "boolean",
                "varchar2",
                (int?)null,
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
                true
            )
        );

        // ExceptionCodeKey is id 6 here and id 27 in the file info table. Both use the same name,
        // types, description and resource name, so the two error column pairs read alike across
        // the two containers.
        objOsActions.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                ExceptionCodeKey,
                "string",
                "varchar2",
                (int?)null,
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
                true
            )
        );

        // ExceptionMessageKey closes the actions table at id 7, giving it eight columns, ids 0 to
        // 7. Any column added after it would take id 8 from the counter without further changes.
        objOsActions.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                ExceptionMessageKey,
                "string",
                "varchar2",
                (int?)null,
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
                true
            )
        );

        // The delete, move, rename, copy and write tables share the same definition flags. Each
        // row written to them describes one file action, identified by its path columns.
        ObjectDefinition objOsDeleteActions =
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
                @"Deletes specific files on file system.",
                null,
                "{res:fenladex_file_delete_actions}",
                null,
                null,
                null,
                null,
                false,
                true,
                false,
                false,
                null,
                null,
                true,
                false,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                null,
                null,
                null,
                true
            );

        // The delete table and the move, rename, copy and write tables after it pass false, true,
        // false, false in the four booleans where the files function and the actions table pass
        // true, false, false, false. None of these five tables has a parameter list.
        dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, objOsDeleteActions.TableName, objOsDeleteActions);

        // The counter resets so the delete table has file path as column 0.
        intColumndId = 0;

        // FilePath is the delete table's only column, at id 0, with false as the final argument.
        // It reuses the resource name of the files function's output column, so a listed path and
        // a path to delete share their column name.
        objOsDeleteActions.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                FilePath,
                "string",
                "varchar2",
                (int?)null,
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
                false
            )
        );

        // The move table is built with the same arguments as the delete table except for its key,
        // which fills both name slots, and its description and resource name.
        ObjectDefinition objOsMoveActions =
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
                @"Moves specific files on file system.",
                null,
                "{res:fenladex_file_move_actions}",
                null,
                null,
                null,
                null,
                false,
                true,
                false,
                false,
                null,
                null,
                true,
                false,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                null,
                null,
                null,
                true
            );

        // The move table is registered before its two columns are added, following the same
        // add-then-fill order as the other containers.
        dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, objOsMoveActions.TableName, objOsMoveActions);

        // Source is column 0 and target is column 1; the rename and copy tables follow the same
        // order.
        intColumndId = 0;

        // FilePathSource is id 0. Only the column description sets it apart from the rename and
        // copy source columns, which share its name, types and resource name.
        objOsMoveActions.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                FilePathSource,
                "string",
                "varchar2",
                (int?)null,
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
                false
            )
        );

        // FilePathTarget is id 1 and ends the move table at two columns. Both move columns pass
        // false as the final argument.
        objOsMoveActions.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                FilePathTarget,
                "string",
                "varchar2",
                (int?)null,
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
                false
            )
        );

        // The rename table matches the move table argument for argument apart from its key,
        // description and resource name, so a row in either one holds a source path and a target
        // path.
        ObjectDefinition objOsRenameActions =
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
                @"Renames specific files on file system.",
                null,
                "{res:fenladex_file_rename_actions}",
                null,
                null,
                null,
                null,
                false,
                true,
                false,
                false,
                null,
                null,
                true,
                false,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                null,
                null,
                null,
                true
            );

        // The rename table is registered before the counter reset and its columns, the same order
        // used for move.
        dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, objOsRenameActions.TableName, objOsRenameActions);

        // Without this reset the rename source column would take id 2, continuing after the two
        // move columns.
        intColumndId = 0;

        // The rename source is id 0 and the target below is id 1. These two columns differ from
        // the move columns only in their descriptions.
        objOsRenameActions.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                FilePathSource,
                "string",
                "varchar2",
                (int?)null,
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
                false
            )
        );

        // The description calls this the path after the rename, so a rename row carries both the
        // old path at id 0 and the new path at id 1.
        objOsRenameActions.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                FilePathTarget,
                "string",
                "varchar2",
                (int?)null,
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
                false
            )
        );

        // The copy table uses the same definition arguments as move and rename. It alone gets
        // three option columns after its two path columns, five columns in all.
        ObjectDefinition objOsCopyActions =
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
                @"Copies a file on file system.",
                null,
                "{res:fenladex_file_copy_actions}",
                null,
                null,
                null,
                null,
                false,
                true,
                false,
                false,
                null,
                null,
                true,
                false,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                null,
                null,
                null,
                true
            );

        // The copy table is registered before its five columns are added, so AddField works on the
        // instance already in the metadata.
        dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, objOsCopyActions.TableName, objOsCopyActions);

        // This reset puts the copy source at id 0 instead of id 2, which would follow on from the
        // rename target.
        intColumndId = 0;

        // The source path is id 0. Like every path column of the action tables, it passes false as
        // the final argument.
        objOsCopyActions.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                FilePathSource,
                "string",
                "varchar2",
                (int?)null,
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
                false
            )
        );

        // The target path is id 1 and is described as the new file. The counter stands at 2 after
        // this call and carries on into the option columns.
        objOsCopyActions.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                FilePathTarget,
                "string",
                "varchar2",
                (int?)null,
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
                false
            )
        );

        // Columns 2 to 4 of the copy table are the per-row options: overwrite, ignore error and
        // create directory. Only the copy table has these options.
        objOsCopyActions.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                OverwriteExisting,
                "boolean",
                "varchar2",
                (int?)null,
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
                true
            )
        );

        // IgnoreError, id 3, is a per-row column. This sets it apart from the IgnoreErrorsKey
        // parameter of the file info and read functions, which is given once per call.
        objOsCopyActions.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                IgnoreError,
                "boolean",
                "varchar2",
                (int?)null,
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
                true
            )
        );

        // CreateDirectory is id 4, the last copy column. A copy option added after it would take
        // id 5 from the counter without further changes.
        objOsCopyActions.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                CreateDirectory,
                "boolean",
                "varchar2",
                (int?)null,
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
                true
            )
        );

        // The file info table function takes a required path and an optional flag to ignore
        // errors.
        TableFunctionParameterList lstProp = new TableFunctionParameterList(2);

        // According to its description, the path may be relative or absolute. The binary and text
        // read functions reuse the same description text for their path parameter.
        lstProp.Add(owner, executionOptions, PathKey, "string", "varchar2", true, null, null, "Relative or absolute path to the file.");
        // IgnoreErrorsKey is the optional second parameter. It is typed boolean/varchar2, whereas
        // the files function's flags are boolean/char, and it appears again on the binary and text
        // read functions.
        lstProp.Add(owner, executionOptions, IgnoreErrorsKey, "boolean", "varchar2", false, null, null, "Whether to ignore errors when accessing the file. Defaults to false.");

        // The file info table function returns one row of properties for the given path. Besides
        // the properties, it has exception code and message columns that hold the error when
        // access fails.
        ObjectDefinition objProp =
            new ObjectDefinition(
                owner,
                executionOptions,
                MainCatalog,
                null,
                FileInfoKey,
                "tablefunction",
                null,
                FileInfoKey,
                null,
                null,
                null,
                "{res:fenladex_file_metadata_properties}",
                null,
                null,
                null,
                null,
                true,
                false,
                false,
                false,
                null,
                null,
                true,
                false,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                lstProp,
                null,
                null,
                true
            );

        dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, objProp.TableName, objProp);

        intColumndId = 0;

        // Where the files function and the action tables give a plain description, the file info
        // definition passes null and has only its resource name. name takes id 0, and the ids rise
        // by one per AddField up to 28 for the last error column, 29 columns in all.
        objProp.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "name",
                "string",
                "varchar2",
                (int?)null,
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
                true
            )
        );

        // length is id 1. It is the only int64/number column registered in this method, so a size
        // above 2147483647 bytes, the int32 limit of about 2 GB, still fits.
        objProp.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "length",
                "int64",
                "number",
                (int?)null,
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
                true
            )
        );

        // directory_name takes id 2. It is a plain string/varchar2 column, like name at id 0 and
        // extension at id 3.
        objProp.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "directory_name",
                "string",
                "varchar2",
                (int?)null,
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
                true
            )
        );

        // extension is id 3, the last of the four name and size columns. The time columns start at
        // id 4 right after it.
        objProp.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "extension",
                "string",
                "varchar2",
                (int?)null,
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
                true
            )
        );

        // The plain and the _utc time columns are registered as separate columns, although the
        // descriptions state they carry the same UTC value.
        objProp.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "created",
                "datetime",
                "datetime",
                (int?)null,
                false,
                "Moment the file was created, in UTC; the same as created_utc.",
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
                true
            )
        );

        // created_utc is id 5, directly after created at id 4. Each plain time column has a
        // description, while its _utc twin passes null in that slot.
        objProp.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "created_utc",
                "datetime",
                "datetime",
                (int?)null,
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
                true
            )
        );

        // last_access is id 6. The time columns alternate between plain and _utc, so the plain
        // columns sit at the even ids 4, 6 and 8 and each _utc twin at the next odd id.
        objProp.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "last_access",
                "datetime",
                "datetime",
                (int?)null,
                false,
                "Moment the file was last read, in UTC; the same as last_access_utc.",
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
                true
            )
        );

        // last_access_utc is id 7. Removing any of the six time columns would shift every later
        // id, including the attribute flags and the error columns at the end.
        objProp.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "last_access_utc",
                "datetime",
                "datetime",
                (int?)null,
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
                true
            )
        );

        // last_write is id 8. Its description carries the same UTC note as the descriptions of
        // created and last_access.
        objProp.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "last_write",
                "datetime",
                "datetime",
                (int?)null,
                false,
                "Moment the file was last written, in UTC; the same as last_write_utc.",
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
                true
            )
        );

        // last_write_utc is id 9, the last time column. The counter stands at 10 when the
        // attribute flags begin.
        objProp.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "last_write_utc",
                "datetime",
                "datetime",
                (int?)null,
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
                true
            )
        );

        // The attribute flags from is_existing to is_temporary are consecutive columns, numbered
        // in the order added here.
        objProp.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "is_existing",
                "boolean",
                "varchar2",
                (int?)null,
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
                true
            )
        );

        // is_writable is id 11, directly after is_existing at id 10. Its resource name ends in
        // _file, which the resource names of is_existing and is_directory do not.
        objProp.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "is_writable",
                "boolean",
                "varchar2",
                (int?)null,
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
                true
            )
        );

        // is_archive is id 12. Like every attribute flag, it is typed boolean/varchar2 and passes
        // true as the final argument.
        objProp.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "is_archive",
                "boolean",
                "varchar2",
                (int?)null,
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
                true
            )
        );

        // is_compressed is id 13 and follows the same pattern as the other flags, with only its
        // name and resource changing.
        objProp.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "is_compressed",
                "boolean",
                "varchar2",
                (int?)null,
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
                true
            )
        );

        // is_device is id 14. Its resource name keeps the _file suffix used by most flags.
        objProp.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "is_device",
                "boolean",
                "varchar2",
                (int?)null,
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
                true
            )
        );

        // is_directory is id 15. It is one of only two flags whose resource name has no _file
        // suffix; is_existing is the other.
        objProp.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "is_directory",
                "boolean",
                "varchar2",
                (int?)null,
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
                true
            )
        );

        // is_encrypted is id 16, the next flag in the counter sequence after is_directory.
        objProp.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "is_encrypted",
                "boolean",
                "varchar2",
                (int?)null,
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
                true
            )
        );

        // is_hidden is id 17. Inserting a flag before it would move this column and every later
        // one up by one id.
        objProp.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "is_hidden",
                "boolean",
                "varchar2",
                (int?)null,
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
                true
            )
        );

        // is_integrity_stream is id 18, and its resource name mirrors the column name with the
        // _file suffix added.
        objProp.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "is_integrity_stream",
                "boolean",
                "varchar2",
                (int?)null,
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
                true
            )
        );

        // is_normal is id 19, the tenth of the seventeen attribute flags that run from id 10 to id
        // 26.
        objProp.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "is_normal",
                "boolean",
                "varchar2",
                (int?)null,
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
                true
            )
        );

        // is_scrub_data is id 20. Like the other flags, it passes null in every optional slot
        // except the resource name and the final true.
        objProp.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "is_scrub_data",
                "boolean",
                "varchar2",
                (int?)null,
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
                true
            )
        );

        // is_content_indexed is id 21, and its resource name follows the same _file pattern.
        objProp.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "is_content_indexed",
                "boolean",
                "varchar2",
                (int?)null,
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
                true
            )
        );

        // is_offline is id 22, the thirteenth attribute flag.
        objProp.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "is_offline",
                "boolean",
                "varchar2",
                (int?)null,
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
                true
            )
        );

        // is_reparse_point is id 23. Its position in this sequence alone fixes its id, since the
        // counter supplies every id.
        objProp.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "is_reparse_point",
                "boolean",
                "varchar2",
                (int?)null,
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
                true
            )
        );

        // is_sparse is id 24, three flags before the end of the attribute block.
        objProp.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "is_sparse",
                "boolean",
                "varchar2",
                (int?)null,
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
                true
            )
        );

        // is_system is id 25, the second-to-last attribute flag.
        objProp.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "is_system",
                "boolean",
                "varchar2",
                (int?)null,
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
                true
            )
        );

        // is_temporary is id 26 and closes the attribute block. The counter stands at 27 for the
        // error code column that follows.
        objProp.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "is_temporary",
                "boolean",
                "varchar2",
                (int?)null,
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
                true
            )
        );

        // The error columns come last in the file info table, after all attribute flags.
        objProp.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                ExceptionCodeKey,
                "string",
                "varchar2",
                (int?)null,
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
                true
            )
        );

        // ExceptionMessageKey is id 28 and the last file info column, so the table has 29 columns,
        // ids 0 to 28. The same code and message pair closes the actions table at ids 6 and 7.
        objProp.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                ExceptionMessageKey,
                "string",
                "varchar2",
                (int?)null,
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
                true
            )
        );

        // The directories table function takes the same path, pattern and recursion parameters as
        // the files function. It does not take the ignore-unauthorized or ignore-case flags.
        TableFunctionParameterList lstDirectories =
            new TableFunctionParameterList(3);

        // Path and pattern are both required here, as on the files function, and the path
        // parameter shares the files function's description word for word.
        lstDirectories.Add(owner, executionOptions, PathKey, "string", "varchar2", true, null, null, "Root of folder structure to search.");
        // Only the first word of this description differs from the files pattern, and the same
        // wildcards apply. For example, *logs matches applogs and logs but not logs2.
        lstDirectories.Add(owner, executionOptions, SearchPatternKey, "string", "varchar2", true, null, null, "Directory name match pattern. Use '*' to signal text of arbitrary length and '?' as any single character.");
        // The recursion flag keeps the files function's boolean/char types and description, so
        // both listing functions take the same kind of value for it.
        lstDirectories.Add(owner, executionOptions, AllDirectoriesKey, "boolean", "char", false, null, null, "Whether to recurse into folders. Defaults to false.");

        // Like file info, this definition leaves the description slot null and relies on its
        // resource name. Its parameter list goes into the same slot that takes lstFiles on the
        // files function.
        ObjectDefinition objOsDirectories =
            new ObjectDefinition(
                owner,
                executionOptions,
                MainCatalog,
                null,
                DirectoriesKey,
                "tablefunction",
                null,
                DirectoriesKey,
                null,
                null,
                null,
                "{res:fenladex_file_system_directories}",
                null,
                null,
                null,
                null,
                true,
                false,
                false,
                false,
                null,
                null,
                true,
                false,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                lstDirectories,
                null,
                null,
                true
            );

        // The directories function is registered before its single column is added, following the
        // same order as the other containers.
        dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, objOsDirectories.TableName, objOsDirectories);

        // This reset follows the 29 file info columns, so directory_path takes id 0 rather than
        // 29.
        intColumndId = 0;

        // directory_path is this function's only output column and is named by a literal string,
        // whereas the files function's output uses the FilePath constant. Renaming one of them
        // does not rename the other.
        objOsDirectories.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "directory_path",
                "string",
                "varchar2",
                (int?)null,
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
                false
            )
        );

        // These are the parameters of the binary read function: a required path and an optional
        // flag to ignore errors.
        TableFunctionParameterList lstPropD =
            new TableFunctionParameterList(1);
        // The binary read function has the same two parameters as file info, with identical names,
        // types and descriptions.
        lstPropD.Add(owner, executionOptions, PathKey, "string", "varchar2", true, null, null, "Relative or absolute path to the file.");
        // As on file info, this flag passes null in the slot where the text function's record
        // separator passes its default. The description gives false as the default.
        lstPropD.Add(owner, executionOptions, IgnoreErrorsKey, "boolean", "varchar2", false, null, null, "Whether to ignore errors when accessing the file. Defaults to false.");

        // This function returns path, binary contents as a blob, and whether the file exists.
        ObjectDefinition objOsFile =
            new ObjectDefinition(
                owner,
                executionOptions,
                MainCatalog,
                null,
                ReadFileKey,
                "tablefunction",
                null,
                ReadFileKey,
                null,
                null,
                null,
                "{res:fenladex_file_binary_contents}",
                null,
                null,
                null,
                null,
                true,
                false,
                false,
                false,
                null,
                null,
                true,
                false,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                lstPropD,
                null,
                null,
                true
            );

        // Every definition in this method passes its key in both name slots, and each is
        // registered under its TableName in the same way.
        dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, objOsFile.TableName, objOsFile);

        // Without the reset, this function's FilePath would take id 1, continuing after
        // directory_path.
        intColumndId = 0;

        // FilePath is id 0, the same position it has on the files function, and it passes false as
        // the final argument.
        objOsFile.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                FilePath,
                "string",
                "varchar2",
                (int?)null,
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
                false
            )
        );

        // FileContents is id 1 and typed byte[]/blob. It is the only column here that passes true
        // as the final argument; the path and is_existing columns pass false.
        objOsFile.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                FileContents,
                "byte[]",
                "blob",
                (int?)null,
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
                true
            )
        );

        // is_existing is id 2 here but id 10 on file info. Both use the same name and resource
        // name, but this one passes false as the final argument where file info passes true.
        objOsFile.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "is_existing",
                "boolean",
                "varchar2",
                (int?)null,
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
                false
            )
        );

        // The write table takes contents, path and the requested creation and modification times,
        // all in UTC.
        ObjectDefinition objOsWriteFile =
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
                null,
                null,
                null,
                null,
                false,
                true,
                false,
                false,
                null,
                null,
                true,
                false,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                null,
                null,
                null,
                true
            );

        // The write table is added with a null description, unlike the delete, move, rename and
        // copy tables, which pass one. Its four booleans match theirs.
        dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, objOsWriteFile.TableName, objOsWriteFile);

        // This reset follows the three read function columns, so FileContents takes id 0 in the
        // write table.
        intColumndId = 0;

        // Contents is column 0 and path is column 1 in this table, the reverse of the read tables.
        // It uses the short column constructor with no further column settings.
        objOsWriteFile.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                FileContents,
                "byte[]",
                "blob"
            )
        );

        // FilePath is id 1. It uses the full constructor with the shared file name resource and
        // passes false as the final argument, like the other path columns.
        objOsWriteFile.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                FilePath,
                "string",
                "varchar2",
                (int?)null,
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
                false
            )
        );

        // The creation time takes id 2 and the modification time below takes id 3. Both pass true
        // as the final argument, where the path column passes false.
        objOsWriteFile.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                CreationDateTimeUtc,
                "datetime",
                "datetime",
                (int?)null,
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
                true
            )
        );

        // ModifiedDateTimeUtc is id 3 and the last column, so the write table has four columns,
        // ids 0 to 3.
        objOsWriteFile.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                ModifiedDateTimeUtc,
                "datetime",
                "datetime",
                (int?)null,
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
                true
            )
        );

        // These are the parameters of the text read function. Only path is required, and the
        // record separator is the only parameter given a default value here.
        TableFunctionParameterList lstTexts =
            new TableFunctionParameterList(5);
        // Path is the first of the five text parameters and the only one passed true in the
        // required slot. It repeats the file info description.
        lstTexts.Add(owner, executionOptions, PathKey, "string", "varchar2", true, null, null, "Relative or absolute path to the file.");
        // The encoding is given by name as text. The default stated in the description, UTF-8
        // without a byte order mark, is not set through the default slot here, which stays null.
        lstTexts.Add(owner, executionOptions, EncodingKey, "string", "varchar2", false, null, null, "Character encoding by name, such as 'utf-8', 'utf-16' or 'iso-8859-1'. Defaults to UTF-8 without byte order mark. The names are listed in the column Name of the list of encodings on https://learn.microsoft.com/en-us/dotnet/api/system.text.encoding.");
        // The record separator splits the text into records. For contents a, newline, b with a
        // newline separator, passing true gives the two records a and b, and passing false gives
        // the whole text as one value.
        lstTexts.Add(owner, executionOptions, SeparateOnRecordKey, "boolean", "varchar2", false, null, null, "Separates file contents into records based upon the record separator when true. Returns full file contents as one large text when false. Defaults to false.");
        // The default separator is Environment.NewLine, so it depends on the host platform: "\r\n"
        // on Windows and "\n" on Linux and macOS. A file written on another platform may therefore
        // not split as expected unless the separator is given explicitly.
        lstTexts.Add(owner, executionOptions, RecordSeparatorKey, "string", "varchar2", false, Environment.NewLine, null, "Record separator is a text signaling the start of a new record. Defaults to platform-specific new line.");
        // IgnoreErrorsKey is the fifth and last text parameter, with the same types and
        // description it has on file info and the binary read function.
        lstTexts.Add(owner, executionOptions, IgnoreErrorsKey, "boolean", "varchar2", false, null, null, "Whether to ignore errors when accessing the file. Defaults to false.");

        // This definition passes FilesKey in the argument slot that every other definition in this
        // method leaves null.
        ObjectDefinition objOsFileText =
            new ObjectDefinition(
                owner,
                executionOptions,
                MainCatalog,
                null,
                ReadFileTextKey,
                "tablefunction",
                null,
                ReadFileTextKey,
                null,
                null,
                null,
                "{res:fenladex_file_text_contents}",
                null,
                null,
                null,
                null,
                true,
                false,
                false,
                false,
                null,
                null,
                true,
                false,
                FilesKey,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                lstTexts,
                null,
                null,
                true
            );

        // The text read function is added before its columns. Its layout matches the binary read:
        // path at id 0, contents at id 1 and is_existing at id 2.
        dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, objOsFileText.TableName, objOsFileText);

        // This reset follows the write table, whose last column left the counter at 4.
        intColumndId = 0;

        // FilePath at id 0 passes false as the final argument, as it does on the binary read, so
        // both read functions share the same path column settings.
        objOsFileText.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                FilePath,
                "string",
                "varchar2",
                (int?)null,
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
                false
            )
        );

        // Text contents use clob where binary contents use blob, and both share the resource name
        // for file contents.
        objOsFileText.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                FileContents,
                "string",
                "clob",
                (int?)null,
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
                true
            )
        );

        // is_existing at id 2 closes the text read's three columns. It passes false as the final
        // argument, as on the binary read.
        objOsFileText.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "is_existing",
                "boolean",
                "varchar2",
                (int?)null,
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
                false
            )
        );

        // The CSV split function takes the text and an optional cap on the number of columns.
        TableFunctionParameterList lstSplit =
            new TableFunctionParameterList(2);

        // CsvFormatKey is the only required parameter. Its value is the comma-separated text
        // itself, not a file path.
        lstSplit.Add(owner, executionOptions, CsvFormatKey, "string", "varchar2", true, null, null, "Text in comma-separated format to split into individual columns.");
        // With a cap, content beyond it stays in the last column. For example, a cap of 2 on
        // "a,b,c" would give "a" and "b,c".
        lstSplit.Add(owner, executionOptions, MaxEntriesPerRow, "int32", "int32", false, null, null, "Maximum number of individual columns to return from the text. Remaining content is included in the last columns. Defaults to null (no limit).");

        // The CSV split definition has a null description and a parameter list of two entries. Its
        // output columns are the 50 added by the loop below.
        ObjectDefinition objSplitRow =
            new ObjectDefinition(
                owner,
                executionOptions,
                MainCatalog,
                null,
                CsvSplitRowKey,
                "tablefunction",
                null,
                CsvSplitRowKey,
                null,
                null,
                null,
                "{res:fenladex_csv_split_row}",
                null,
                null,
                null,
                null,
                true,
                false,
                false,
                false,
                null,
                null,
                true,
                false,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                lstSplit,
                null,
                null,
                true
            );

        // The definition is registered before the loop so the 50 columns go onto it. No counter
        // reset is needed because the loop supplies the ids itself.
        dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, objSplitRow.TableName, objSplitRow);

        // Each CSV split column takes its id straight from the loop index, so text_content_1 has
        // id 0 and text_content_50 has id 49. These 50 columns are the only ones on this table.
        for (int intSplitColumn = 0; intSplitColumn < 50; intSplitColumn++)
        {
            // The doubled braces escape in the interpolated string. For intSplitColumn 0 this
            // yields "{res:fenladex_csv_text_content_1}", so the names run from 1 to 50 while the ids
            // run from 0 to 49.
            string strResource = $"{{res:fenladex_csv_text_content_{intSplitColumn + 1}}}";

            // After the resource, the call passes six nulls, three falses, a null and
            // intSplitColumn * 10, which runs 0, 10, 20 and so on up to 490 for text_content_50.
            // The boolean after the size slot is false here and true on the regex split columns.
            objSplitRow.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    intSplitColumn,
                    $"text_content_{intSplitColumn + 1}",
                    "string",
                    "varchar2",
                    (int?)null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    strResource,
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
                    intSplitColumn * 10
                )
            );
        }

        // The regex split function requires both the text and the expression. Here the parameter
        // type names are given as "varchar", not "varchar2".
        TableFunctionParameterList lstSplitReg =
            new TableFunctionParameterList(2);

        // RowKey holds the text to split. Both regex parameters are required, unlike the CSV
        // function, whose column cap is optional.
        lstSplitReg.Add(owner, executionOptions, RowKey, "string", "varchar", true, null, null, "Text to split into individual columns using a regular expression.");
        // Without groups, the pattern "\d+" on "a1b22" fills text_content_1 with "1" and
        // text_content_2 with "22". With groups, each group of each match takes the next column in
        // turn.
        lstSplitReg.Add(owner, executionOptions, RegexKey, "string", "varchar", true, null, null, "Regular expression to use. Without capturing groups each match fills the next column; with capturing groups each group of each match does.");

        // The regex split definition matches the CSV split definition argument for argument except
        // for its key, resource name and parameter list.
        ObjectDefinition objSplitRegExp =
            new ObjectDefinition(
                owner,
                executionOptions,
                MainCatalog,
                null,
                RegexpSplitRowKey,
                "tablefunction",
                null,
                RegexpSplitRowKey,
                null,
                null,
                null,
                "{res:fenladex_regexp_split_row}",
                null,
                null,
                null,
                null,
                true,
                false,
                false,
                false,
                null,
                null,
                true,
                false,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                lstSplitReg,
                null,
                null,
                true
            );

        // The regex split function is registered before its three fixed columns and its 50 split
        // columns are added.
        dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, objSplitRegExp.TableName, objSplitRegExp);

        // This reset starts the fixed columns at 0. The counter then keeps running through the
        // loop and is not reset again, which is why the split ids here start at 3.
        intColumndId = 0;

        // The success, input_text and regular_expression columns take ids 0 to 2 ahead of the
        // split columns.
        objSplitRegExp.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "success",
                "boolean",
                "boolean",
                (int?)null,
                true,
                "Could content be split.",
                null,
                null,
                null,
                null,
                "{res:fenladex_success_flag}"
            )
        );

        // input_text is id 1. Like regular_expression, it passes six nulls and then true after its
        // resource name, while success at id 0 stops at the resource name.
        objSplitRegExp.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "input_text",
                "string",
                "varchar2",
                (int?)null,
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
                true
            )
        );

        // regular_expression is id 2 and, per its description, holds the expression used, so each
        // result carries its input and its pattern alongside the split columns. The counter is 3
        // after this call.
        objSplitRegExp.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
                owner,
                executionOptions,
                intColumndId++,
                "regular_expression",
                "string",
                "varchar2",
                (int?)null,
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
                true
            )
        );

        // Ids here continue from intColumndId after success, input_text and regular_expression.
        // That makes text_content_1 id 3 and text_content_50 id 52, unlike the CSV split table.
        // Any fixed column added above these shifts every text_content id by one.
        for (int intSplitColumn = 0; intSplitColumn < 50; intSplitColumn++)
        {
            // This builds "{res:fenladex_regex_text_content_N}" with N from 1 to 50, matching the
            // column name suffix.
            string strResource = $"{{res:fenladex_regex_text_content_{intSplitColumn + 1}}}";

            // The id comes from intColumndId++, so text_content_1 is id 3, while the last argument
            // uses the loop index: 0, 10 and so on up to 490, the same values as on the CSV split
            // columns. After the loop the counter ends at 53.
            objSplitRegExp.AddField(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    intColumndId++,
                    $"text_content_{intSplitColumn + 1}",
                    "string",
                    "varchar2",
                    (int?)null,
                    true,
                    @"Split content of the text file.",
                    null,
                    null,
                    null,
                    null,
                    strResource,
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
                    intSplitColumn * 10
                )
            );
        }
    }
}
