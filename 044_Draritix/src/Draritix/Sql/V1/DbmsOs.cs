using System.Diagnostics;
using System.Globalization;
using System.Security.Cryptography;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Implementation of package dbms_os.
///
/// <para>
/// Gives a query access to the operating system of the device the product runs on: a program can be
/// started and read back, files can be read and written, and files and directories can be inspected.
/// </para>
///
/// <para>
/// Three rules hold for the environment variables set through the parameter <c>environment</c> of
/// <c>run</c>. Nothing is expanded: <c>%path%</c> or <c>$home</c> in a value stays the text it is, just
/// as a wildcard in an argument stays the text it is. A name is compared the way the operating system
/// compares it, which is without regard to case on Windows and with regard to case on Linux and macOS.
/// And a value is never written to the log or to any other record of the command, since an environment
/// variable is where a token or a key tends to live: at most the name of a variable is reported. The
/// names of the variables set are attached to the error raised when a command cannot be run.
/// </para>
/// </summary>
public static class DbmsOs
{
    /// <summary>
    /// Name of this package in the SQL compiler.
    /// </summary>
    private const string PackageName = "dbms_os";

    /// <summary>
    /// These names must match both the parameters registered below and the names used to read the
    /// arguments. A change to one has to be made in both places.
    /// </summary>
    private const string ParameterNameExecutable = "executable";
    private const string ParameterNameWorkingDirectory = "working_dir";
    private const string ParameterNameTimeoutMs = "timeout_ms";
    private const string ParameterNameStdinText = "stdin_text";
    private const string ParameterNameRaiseOnError = "raise_on_error";
    private const string ParameterNameArguments = "arguments";
    private const string ParameterNameArgument = "argument";
    private const string ParameterNameEnvironment = "environment";
    private const string ParameterNameEnvironmentMode = "environment_mode";

    // There are only two modes and they are spelled out rather than numbered, so the query which carries
    // the call reads as what it orders.
    private const string ENVIRONMENT_MODE_ADD = "add";
    private const string ENVIRONMENT_MODE_REPLACE = "replace";
    private const string ParameterNameFilePath = "file_path";
    private const string ParameterNameDirectoryPath = "directory_path";
    private const string ParameterNameContents = "contents";
    private const string ParameterNameEncoding = "encoding";
    private const string ParameterNameWriteBom = "write_bom";
    private const string ParameterNameCreateDirectory = "create_directory";
    private const string ParameterNameAppend = "append";
    private const string ParameterNameIgnoreMissing = "ignore_missing";
    private const string ParameterNameSourcePath = "source_path";
    private const string ParameterNameTargetPath = "target_path";
    private const string ParameterNameOverwrite = "overwrite";
    private const string ParameterNameSearchPattern = "search_pattern";
    private const string ParameterNameRecursive = "recursive";
    private const string ParameterNameName = "name";
    private const string ParameterNameAlgorithm = "algorithm";
    private const string ParameterNamePath = "path";
    private const string ParameterNamePath1 = "path1";
    private const string ParameterNamePath2 = "path2";
    private const string ParameterNamePath3 = "path3";
    private const string ParameterNamePath4 = "path4";
    private const string ParameterNameUrl = "url";

    /// <summary>
    /// Number of <c>argument</c> parameters of run, each handed over as a single argument.
    /// </summary>
    private const int MAX_INDIVIDUAL_ARGUMENTS = 30;

    /// <summary>
    /// Upper limit on whatever the command writes down and is kept for the caller, in characters:
    /// the first 100 megabytes of what was written to the output, and the first 100 megabytes of what
    /// was written to the error output. Whatever the command writes past this is not processed any
    /// further for the caller, so an unbounded program does not exhaust the memory of the product.
    /// </summary>
    private const int MAX_OUTPUT_CHARACTERS = 100 * 1024 * 1024;

    /// <summary>
    /// How long to wait for a process which could not be brought to an end, before carrying on
    /// without it.
    /// </summary>
    private const int MAX_WAIT_AFTER_KILL_MS = 15000;

    /// <summary>
    /// Hash algorithm used when none was specified.
    /// </summary>
    private const string DEFAULT_HASH_ALGORITHM = "SHA-256";

    /// <summary>
    /// Encoding of standard input.
    ///
    /// <para>
    /// The products read what a command writes in UTF-8, so the text is handed over in UTF-8 as well.
    /// A BOM is not written, so that a command which reads standard input without taking its encoding
    /// into account does not receive three stray characters in front of the text.
    /// </para>
    /// </summary>
    private static readonly System.Text.Encoding standardInputEncoding
        = new System.Text.UTF8Encoding(encoderShouldEmitUTF8Identifier: false);

    /// <summary>
    /// Line separators accepted in an environment definition.
    /// </summary>
    private static readonly string[] environmentLineSeparators = new[] {"\r\n", "\n", "\r"};

    /// <summary>
    /// Characters which cannot appear in an argument without quotes placed around it.
    /// </summary>
    private static readonly char[] argumentCharactersNeedingQuotes = new[] {' ', '\t', '\n', '\v', '"'};

    /// <summary>
    /// Begin execution of package.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Options for the current execution, such as debugging and timeouts.</param>
    /// <param name="packages">Package manager.</param>
    public static void RegisterPackage (GlobalState owner, ExecutionOptions executionOptions, PredefinedPackages packages)
    {
        PredefinedPackage package
            = packages.Add (owner
                          , executionOptions
                          , PackageName
                          , "Operating system access"
                          , "The dbms_os package provides access to the operating system of the device "
                          + "the product runs on: running a command, reading and writing files, and "
                          + "inspecting files and directories. The package is available solely on "
                          + "products which run for a single user in that user's own context, such as "
                          + "Draritix Query Tool and Draritix Data Hub. It is absent on "
                          + "web-based products such as Draritix Cloud and Draritix Data Access Point. "
                          + "The table functions run, list_files and list_directories are used in a "
                          + "select through table(...); every other function of the package is called "
                          + "from PSQL, so its outcome is assigned to a variable of the block before "
                          + "it is used in a statement.");

        // The capacity of 38 is the 8 named parameters plus the MAX_INDIVIDUAL_ARGUMENTS numbered
        // ones.
        TableFunctionParameterList parametersRun
            = new TableFunctionParameterList (38);

        parametersRun.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameExecutable, "string", "varchar2"
                                                      , true, null
                                                      , "File name and path of the program to run. No shell is involved, "
                                                      + "so pipes, redirection and wildcards are not interpreted."
                                                      , null, null, null, false));
        parametersRun.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameWorkingDirectory, "string", "varchar2"
                                                      , false, null
                                                      , "Directory to run the program in. It must exist. Defaults to the "
                                                      + "working directory of the product."
                                                      , null, null, null, false));
        parametersRun.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameTimeoutMs, "int32", "int32"
                                                      , false, null
                                                      , "Maximum duration of the command (ms). The command and all "
                                                      + "programs it started are ended by force when it is exceeded. "
                                                      + "Defaults to unlimited.", null, null, null, false));
        parametersRun.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameStdinText, "string", "varchar2"
                                                      , false, null
                                                      , "Text handed to the standard input of the program, after "
                                                      + "which the input is closed. Defaults to no input at all."
                                                      , null, null, null, false));
        parametersRun.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameRaiseOnError, "boolean", "boolean"
                                                      , false, null
                                                      , "Whether to raise an error when the command times out or "
                                                      + "ends on a non-zero exit code. Defaults to false, which reports "
                                                      + "both through the columns returned."
                                                      , null, null, null, false));
        parametersRun.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameEnvironment, "string", "clob"
                                                      , false, null
                                                      , "Zero or more lines 'NAME=VALUE', separated by a line break, "
                                                      + "setting the environment variables of the program. The name is "
                                                      + "everything before the first '=' with surrounding spaces removed; "
                                                      + "the value is everything after it, taken literally, so a value may "
                                                      + "itself hold '='. A line 'NAME=' without a value removes that "
                                                      + "variable for this call, which is how something the product itself "
                                                      + "has is switched off. A line without '=' is an error rather than a "
                                                      + "line silently ignored. Values are never expanded and never "
                                                      + "written to the log."
                                                      , null, null, null, false));
        parametersRun.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameEnvironmentMode, "string", "varchar2"
                                                      , false, null
                                                      , "How to treat the environment of the product: 'add' lays the "
                                                      + "variables supplied on top of the inherited environment, 'replace' "
                                                      + "starts from an empty environment and sets only what is supplied. "
                                                      + "Defaults to 'add'. Use 'replace' for reproducibility, when a "
                                                      + "variable which happens to be set on the machine must not "
                                                      + "influence the outcome."
                                                      , null, null, null, false));
        parametersRun.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameArguments, "string", "varchar2"
                                                      , false, null
                                                      , "Arguments added to the command line as they stand, without quoting. "
                                                      + "Suitable for a command line assembled elsewhere.", null, null, null, false));

        // Numbering starts at 1 and ends at MAX_INDIVIDUAL_ARGUMENTS, matching the loop in
        // BuildCommandArguments. Parameter names and the command line stay in step only while both
        // use the same range.
        for (int argumentIdx = 1; argumentIdx <= MAX_INDIVIDUAL_ARGUMENTS; argumentIdx++)
        {
            parametersRun.Add (new TableFunctionParameter (owner, executionOptions
                                                          , GetIndividualArgumentName (argumentIdx), "string", "varchar2"
                                                          , false, null
                                                          , $"Argument number {argumentIdx} of the program, handed over as "
                                                          + "exactly one argument and quoted where needed. The numbers used "
                                                          + "must run on without a gap: a number which carries a value while a "
                                                          + "lower one does not is an error, since it would otherwise be "
                                                          + "handed to the program in the place of the one left out.", null, null, null, false));
        }

        SqlColumnDefinitionCollection columnsRun
            = new SqlColumnDefinitionCollection (9);
        int columnSequenceRun = 0;

        columnsRun.Add (new DatabaseColumn (owner, executionOptions
                                           , columnSequenceRun++
                                           , "EXIT_CODE", "int32", "int32"
                                           , null, false
                                           , "Exit code of the command. Empty when the command was ended by force "
                                           + "after exceeding its maximum duration."));
        columnsRun.Add (new DatabaseColumn (owner, executionOptions
                                           , columnSequenceRun++
                                           , "TIMED_OUT", "boolean", "boolean"
                                           , null, false
                                           , "Whether the command exceeded its maximum duration and was ended by "
                                           + "force, together with all programs it started."));
        columnsRun.Add (new DatabaseColumn (owner, executionOptions
                                           , columnSequenceRun++
                                           , "STDOUT", "string", "clob"
                                           , null, false
                                           , "Everything the command wrote to its standard output, decoded as UTF-8."));
        columnsRun.Add (new DatabaseColumn (owner, executionOptions
                                           , columnSequenceRun++
                                           , "STDERR", "string", "clob"
                                           , null, false
                                           , "Everything the command wrote to its standard error, decoded as UTF-8."));
        columnsRun.Add (new DatabaseColumn (owner, executionOptions
                                           , columnSequenceRun++
                                           , "STDOUT_TRUNCATED", "boolean", "boolean"
                                           , null, false
                                           , "Whether the standard output was cut off after reaching the maximum "
                                           + "volume kept."));
        columnsRun.Add (new DatabaseColumn (owner, executionOptions
                                           , columnSequenceRun++
                                           , "STDERR_TRUNCATED", "boolean", "boolean"
                                           , null, false
                                           , "Whether the standard error was cut off after reaching the maximum "
                                           + "volume kept."));
        columnsRun.Add (new DatabaseColumn (owner, executionOptions
                                           , columnSequenceRun++
                                           , "DURATION_MS", "int64", "number"
                                           , null, false
                                           , "Wall-clock time between starting the command and its end (ms)."));
        columnsRun.Add (new DatabaseColumn (owner, executionOptions
                                           , columnSequenceRun++
                                           , "CPU_MS", "int64", "number"
                                           , null, false
                                           , "Processor time used by the command (ms). Empty on platforms which "
                                           + "do not report it."));
        columnsRun.Add (new DatabaseColumn (owner, executionOptions
                                           , columnSequenceRun++
                                           , "PROCESS_ID", "int32", "int32"
                                           , null, false
                                           , "Process ID the command ran under."));

        package.Functions.AddPipelinedTableFunction (owner
                                                    , executionOptions
                                                    , "run"
                                                    , "Run an operating-system command."
                                                    , "Run a program and return its outcome as a single row holding the columns "
                                                    + "EXIT_CODE, TIMED_OUT, STDOUT, STDERR, STDOUT_TRUNCATED, STDERR_TRUNCATED, "
                                                    + "DURATION_MS, CPU_MS and PROCESS_ID. The program is started directly rather "
                                                    + "than through a shell, so pipes, redirection and wildcards are not "
                                                    + "interpreted. An exit code other than zero is reported rather than raised, "
                                                    + "unless raise_on_error says otherwise. Three rules hold for the environment "
                                                    + "variables set through environment: nothing is expanded, so '%PATH%' or "
                                                    + "'$HOME' in a value stays the text it is, exactly as a wildcard in an "
                                                    + "argument stays the text it is; a name is compared as the operating system "
                                                    + "compares it, which is without regard to case on Windows and with regard to "
                                                    + "case on Linux and macOS; and a value is never written to the log or to any "
                                                    + "other record of the command, since an environment variable is where a "
                                                    + "token or a key tends to live - at most the name of a variable is reported."
                                                    , Run
                                                    , parametersRun
                                                    , columnsRun
                                                    , null);

        TableFunctionParameterList parametersReadFile
            = new TableFunctionParameterList (1);

        parametersReadFile.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameFilePath, "string", "varchar2"
                                                           , true, null, "File name and path to read."));

        package.Functions.AddFunction (owner
                                      , executionOptions
                                      , "read_file"
                                      , "Read a file as binary value."
                                      , "Read the whole contents of a file and return it as a BLOB. A file "
                                      + "larger than one BLOB can hold raises value_error."
                                      , ReadFile
                                      , parametersReadFile
                                      , "blob"
                                      , null);

        TableFunctionParameterList parametersReadFileText
            = new TableFunctionParameterList (2);

        parametersReadFileText.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameFilePath, "string", "varchar2"
                                                               , true, null, "File name and path to read."));
        parametersReadFileText.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameEncoding, "string", "varchar2"
                                                               , false, null
                                                               , "Name of the character encoding of the file, such as 'UTF-8' "
                                                               + "or 'Windows-1252'. Defaults to UTF-8.", null, null, null, false));

        package.Functions.AddFunction (owner
                                      , executionOptions
                                      , "read_file_text"
                                      , "Read a file as text value."
                                      , "Read the whole contents of a file and return it as text, decoded using the encoding "
                                      + "specified.", ReadFileText
                                      , parametersReadFileText
                                      , "clob"
                                      , null);

        TableFunctionParameterList parametersWriteFile
            = new TableFunctionParameterList (3);

        parametersWriteFile.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameFilePath, "string", "varchar2"
                                                            , true, null, "File name and path to write. An existing file is replaced.", null, null, null, false));
        parametersWriteFile.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameContents, "byte[]", "blob"
                                                            , true, null, "Contents of the file.", null, null, null, false));
        parametersWriteFile.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameCreateDirectory, "boolean", "boolean"
                                                            , false, null
                                                            , "Whether to create the directory of the file when it does not "
                                                            + "exist yet. Defaults to false.", null, null, null, false));

        package.Functions.AddProcedure (owner
                                       , executionOptions
                                       , "write_file"
                                       , "Write a binary value to a file."
                                       , "Replace the contents of a file by the BLOB supplied."
                                       , WriteFile
                                       , parametersWriteFile);

        TableFunctionParameterList parametersWriteFileText
            = new TableFunctionParameterList (6);

        parametersWriteFileText.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameFilePath, "string", "varchar2"
                                                                , true, null
                                                                , "File name and path to write. An existing file is replaced unless "
                                                                + "the contents are appended.", null, null, null, false));
        parametersWriteFileText.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameContents, "string", "clob"
                                                                , true, null, "Contents of the file.", null, null, null, false));
        parametersWriteFileText.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameEncoding, "string", "varchar2"
                                                                , false, null
                                                                , "Name of the character encoding to write in, such as 'UTF-8' "
                                                                + "or 'Windows-1252'. Defaults to UTF-8.", null, null, null, false));
        parametersWriteFileText.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameWriteBom, "boolean", "boolean"
                                                                , false, null
                                                                , "Whether to start the file with a byte-order mark. Defaults to "
                                                                + "false, since a mark shows up as stray characters in a batch "
                                                                + "file or a CSV file read by another program.", null, null, null, false));
        parametersWriteFileText.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameCreateDirectory, "boolean", "boolean"
                                                                , false, null
                                                                , "Whether to create the directory of the file when it does not "
                                                                + "exist yet. Defaults to false.", null, null, null, false));
        parametersWriteFileText.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameAppend, "boolean", "boolean"
                                                                , false, null
                                                                , "Whether to add the contents to the end of an existing file "
                                                                + "instead of replacing it. Defaults to false.", null, null, null, false));

        package.Functions.AddProcedure (owner
                                       , executionOptions
                                       , "write_file_text"
                                       , "Write a text value to a file."
                                       , "Replace the contents of a file by the text supplied, or add the text "
                                       + "to the end of the file."
                                       , WriteFileText
                                       , parametersWriteFileText);

        TableFunctionParameterList parametersFileExists
            = new TableFunctionParameterList (1);

        parametersFileExists.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameFilePath, "string", "varchar2"
                                                             , true, null, "File name and path to check."));

        package.Functions.AddFunction (owner
                                      , executionOptions
                                      , "file_exists"
                                      , "Whether a file exists."
                                      , "Report whether a file exists. A directory of that name is not a file."
                                      , FileExists
                                      , parametersFileExists
                                      , "boolean"
                                      , null);

        TableFunctionParameterList parametersDirectoryExists
            = new TableFunctionParameterList (1);

        parametersDirectoryExists.Add (new TableFunctionParameter (owner, executionOptions
                                                                  , ParameterNameDirectoryPath, "string", "varchar2"
                                                                  , true, null, "Directory to check."));

        package.Functions.AddFunction (owner
                                      , executionOptions
                                      , "directory_exists"
                                      , "Whether a directory exists."
                                      , "Report whether a directory exists."
                                      , DirectoryExists
                                      , parametersDirectoryExists
                                      , "boolean"
                                      , null);

        TableFunctionParameterList parametersCreateDirectory
            = new TableFunctionParameterList (1);

        parametersCreateDirectory.Add (new TableFunctionParameter (owner, executionOptions
                                                                  , ParameterNameDirectoryPath, "string", "varchar2"
                                                                  , true, null
                                                                  , "Directory to create, together with all directories above it."));

        package.Functions.AddProcedure (owner
                                       , executionOptions
                                       , ParameterNameCreateDirectory
                                       , "Create a directory."
                                       , "Create a directory and every directory above it which does not exist yet. "
                                       + "An existing directory is left as it is."
                                       , CreateDirectory
                                       , parametersCreateDirectory);

        TableFunctionParameterList parametersDeleteFile
            = new TableFunctionParameterList (2);

        parametersDeleteFile.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameFilePath, "string", "varchar2"
                                                             , true, null, "File name and path to delete."));
        parametersDeleteFile.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameIgnoreMissing, "boolean", "boolean"
                                                             , false, null
                                                             , "Whether a file which does not exist is acceptable. Defaults to true."));

        package.Functions.AddFunction (owner
                                      , executionOptions
                                      , "delete_file"
                                      , "Delete a file."
                                      , "Delete a file and report whether it was there to begin with."
                                      , DeleteFile
                                      , parametersDeleteFile
                                      , "boolean"
                                      , null);

        TableFunctionParameterList parametersMoveFile
            = new TableFunctionParameterList (3);

        parametersMoveFile.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameSourcePath, "string", "varchar2"
                                                           , true, null, "File name and path to move."));
        parametersMoveFile.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameTargetPath, "string", "varchar2"
                                                           , true, null, "File name and path to move the file to."));
        parametersMoveFile.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameOverwrite, "boolean", "boolean"
                                                           , false, null
                                                           , "Whether to replace the target when it exists. Defaults to false."));

        package.Functions.AddProcedure (owner
                                       , executionOptions
                                       , "move_file"
                                       , "Move a file."
                                       , "Move or rename a file."
                                       , MoveFile
                                       , parametersMoveFile);

        TableFunctionParameterList parametersCopyFile
            = new TableFunctionParameterList (3);

        parametersCopyFile.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameSourcePath, "string", "varchar2"
                                                           , true, null, "File name and path to copy."));
        parametersCopyFile.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameTargetPath, "string", "varchar2"
                                                           , true, null, "File name and path to copy the file to."));
        parametersCopyFile.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameOverwrite, "boolean", "boolean"
                                                           , false, null
                                                           , "Whether to replace the target when it exists. Defaults to false."));

        package.Functions.AddProcedure (owner
                                       , executionOptions
                                       , "copy_file"
                                       , "Copy a file."
                                       , "Copy a file."
                                       , CopyFile
                                       , parametersCopyFile);

        TableFunctionParameterList parametersListFiles
            = new TableFunctionParameterList (3);

        parametersListFiles.Add (new TableFunctionParameter (owner, executionOptions
                                                            , ParameterNameDirectoryPath, "string", "varchar2"
                                                            , true, null, "Directory to list the files of."));
        parametersListFiles.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameSearchPattern, "string", "varchar2"
                                                            , false, null
                                                            , "Pattern the file name must match, such as '*.log'. Defaults to all files."));
        parametersListFiles.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameRecursive, "boolean", "boolean"
                                                            , false, null
                                                            , "Whether to descend into the directories below. Defaults to false."));

        SqlColumnDefinitionCollection columnsListFiles
            = new SqlColumnDefinitionCollection (6);
        int columnSequenceListFiles = 0;

        columnsListFiles.Add (new DatabaseColumn (owner, executionOptions
                                                 , columnSequenceListFiles++
                                                 , "FILE_PATH", "string", "varchar2"
                                                 , null, false, "File name and path of the file."));
        columnsListFiles.Add (new DatabaseColumn (owner, executionOptions
                                                 , columnSequenceListFiles++
                                                 , "FILE_NAME", "string", "varchar2"
                                                 , null, false, "File name of the file, without the directory."));
        columnsListFiles.Add (new DatabaseColumn (owner, executionOptions
                                                 , columnSequenceListFiles++
                                                 , "SIZE", "int64", "number"
                                                 , null, false, "Size of the file in bytes."));
        columnsListFiles.Add (new DatabaseColumn (owner, executionOptions
                                                 , columnSequenceListFiles++
                                                 , "CREATION_DATE_TIME_UTC", "datetime", "date"
                                                 , null, false, "Date and time (UTC) the file was created."));
        columnsListFiles.Add (new DatabaseColumn (owner, executionOptions
                                                 , columnSequenceListFiles++
                                                 , "MODIFIED_DATE_TIME_UTC", "datetime", "date"
                                                 , null, false, "Date and time (UTC) the file was last changed."));
        columnsListFiles.Add (new DatabaseColumn (owner, executionOptions
                                                 , columnSequenceListFiles++
                                                 , "IS_READ_ONLY", "boolean", "boolean"
                                                 , null, false, "Whether the file is marked read-only."));

        package.Functions.AddPipelinedTableFunction (owner
                                                    , executionOptions
                                                    , "list_files"
                                                    , "List the files in a directory."
                                                    , "List the files in a directory, optionally descending into the "
                                                    + "directories below. Each row holds the columns FILE_PATH, "
                                                    + "FILE_NAME, SIZE, CREATION_DATE_TIME_UTC, MODIFIED_DATE_TIME_UTC "
                                                    + "and IS_READ_ONLY."
                                                    , ListFiles
                                                    , parametersListFiles
                                                    , columnsListFiles
                                                    , null);

        TableFunctionParameterList parametersListDirectories
            = new TableFunctionParameterList (3);

        parametersListDirectories.Add (new TableFunctionParameter (owner, executionOptions
                                                                  , ParameterNameDirectoryPath, "string", "varchar2"
                                                                  , true, null, "Directory to list the directories of."));
        parametersListDirectories.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameSearchPattern, "string", "varchar2"
                                                                  , false, null
                                                                  , "Pattern the directory name must match. Defaults to all directories."));
        parametersListDirectories.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameRecursive, "boolean", "boolean"
                                                                  , false, null
                                                                  , "Whether to descend into the directories below. Defaults to false."));

        SqlColumnDefinitionCollection columnsListDirectories
            = new SqlColumnDefinitionCollection (4);
        int columnSequenceListDirectories = 0;

        columnsListDirectories.Add (new DatabaseColumn (owner, executionOptions
                                                      , columnSequenceListDirectories++
                                                      , "DIRECTORY_PATH", "string", "varchar2"
                                                      , null, false, "Path of the directory."));
        columnsListDirectories.Add (new DatabaseColumn (owner, executionOptions
                                                      , columnSequenceListDirectories++
                                                      , "DIRECTORY_NAME", "string", "varchar2"
                                                      , null, false
                                                      , "Name of the directory, without the directories above it."));
        columnsListDirectories.Add (new DatabaseColumn (owner, executionOptions
                                                      , columnSequenceListDirectories++
                                                      , "CREATION_DATE_TIME_UTC", "datetime", "date"
                                                      , null, false, "Date and time (UTC) the directory was created."));
        columnsListDirectories.Add (new DatabaseColumn (owner, executionOptions
                                                      , columnSequenceListDirectories++
                                                      , "MODIFIED_DATE_TIME_UTC", "datetime", "date"
                                                      , null, false, "Date and time (UTC) the directory was last changed."));

        package.Functions.AddPipelinedTableFunction (owner
                                                    , executionOptions
                                                    , "list_directories"
                                                    , "List the directories in a directory."
                                                    , "List the directories in a directory, optionally descending into the "
                                                    + "directories below. Each row holds the columns DIRECTORY_PATH, "
                                                    + "DIRECTORY_NAME, CREATION_DATE_TIME_UTC and MODIFIED_DATE_TIME_UTC."
                                                    , ListDirectories
                                                    , parametersListDirectories
                                                    , columnsListDirectories
                                                    , null);

        TableFunctionParameterList parametersFileSize
            = new TableFunctionParameterList (1);

        parametersFileSize.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameFilePath, "string", "varchar2"
                                                           , true, null, "File name and path to report the size of."));

        package.Functions.AddFunction (owner
                                      , executionOptions
                                      , "file_size"
                                      , "Size of a file."
                                      , "Report the size of a file in bytes. Empty when the file does not exist."
                                      , FileSize
                                      , parametersFileSize
                                      , "number"
                                      , null);

        TableFunctionParameterList parametersFileModified
            = new TableFunctionParameterList (1);

        parametersFileModified.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameFilePath, "string", "varchar2"
                                                               , true, null
                                                               , "File name and path to report the moment of last change of."));

        package.Functions.AddFunction (owner
                                      , executionOptions
                                      , "file_modified_utc"
                                      , "Moment a file was last changed."
                                      , "Report the date and time (UTC) a file was last changed. Empty when "
                                      + "the file does not exist."
                                      , FileModifiedUtc
                                      , parametersFileModified
                                      , "date"
                                      , null);

        TableFunctionParameterList parametersFileHash
            = new TableFunctionParameterList (2);

        parametersFileHash.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameFilePath, "string", "varchar2"
                                                           , true, null, "File name and path to hash."));
        parametersFileHash.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameAlgorithm, "string", "varchar2"
                                                           , false, null
                                                           , "Name of the algorithm: 'SHA-256', 'SHA-1', 'SHA-512' or 'MD5'. "
                                                           + "Defaults to SHA-256."));

        package.Functions.AddFunction (owner
                                      , executionOptions
                                      , "file_hash"
                                      , "Hash of the contents of a file."
                                      , "Return the hash of the contents of a file as lower-case hexadecimal text, "
                                      + "for instance to establish whether a build artefact changed."
                                      , FileHash
                                      , parametersFileHash
                                      , "varchar2"
                                      , null);

        TableFunctionParameterList parametersGetEnv
            = new TableFunctionParameterList (1);

        parametersGetEnv.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameName, "string", "varchar2"
                                                         , true, null, "Name of the environment variable."));

        package.Functions.AddFunction (owner
                                      , executionOptions
                                      , "get_env"
                                      , "Value of an environment variable."
                                      , "Return the value of an environment variable of the process. Empty when "
                                      + "the variable is not set."
                                      , GetEnv
                                      , parametersGetEnv
                                      , "varchar2"
                                      , null);

        TableFunctionParameterList parametersQuoteArgument
            = new TableFunctionParameterList (1);

        parametersQuoteArgument.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameArgument, "string", "varchar2"
                                                                , true, null, "Argument to quote."));

        package.Functions.AddFunction (owner
                                      , executionOptions
                                      , "quote_argument"
                                      , "Quote one argument of a command line."
                                      , "Return one argument encoded such that the program started reads it back as "
                                      + "the single argument it was meant to be. Needed when the command line is assembled "
                                      + "by hand in the parameter 'arguments' of run, for instance because the number of "
                                      + "arguments varies; the parameters 'argument1' and its successors already quote "
                                      + "themselves."
                                      , QuoteArgumentFunction
                                      , parametersQuoteArgument
                                      , "varchar2"
                                      , null);

        TableFunctionParameterList parametersWhich
            = new TableFunctionParameterList (1);

        parametersWhich.Add (new TableFunctionParameter (owner, executionOptions
                                                        , ParameterNameExecutable, "string", "varchar2"
                                                        , true, null
                                                        , "Name of the program to look for, with or without extension."));

        package.Functions.AddFunction (owner
                                      , executionOptions
                                      , "which"
                                      , "Locate a program."
                                      , "Return the full file name and path of a program as it would be found along "
                                      + "the search path, or empty when it is not there. Saves scanning a series of "
                                      + "candidate directories."
                                      , Which
                                      , parametersWhich
                                      , "varchar2"
                                      , null);

        TableFunctionParameterList parametersPathCombine
            = new TableFunctionParameterList (4);

        parametersPathCombine.Add (new TableFunctionParameter (owner, executionOptions, ParameterNamePath1, "string", "varchar2"
                                                              , true, null, "First part of the path."));
        parametersPathCombine.Add (new TableFunctionParameter (owner, executionOptions, ParameterNamePath2, "string", "varchar2"
                                                              , false, null, "Second part of the path."));
        parametersPathCombine.Add (new TableFunctionParameter (owner, executionOptions, ParameterNamePath3, "string", "varchar2"
                                                              , false, null, "Third part of the path."));
        parametersPathCombine.Add (new TableFunctionParameter (owner, executionOptions, ParameterNamePath4, "string", "varchar2"
                                                              , false, null, "Fourth part of the path."));

        package.Functions.AddFunction (owner
                                      , executionOptions
                                      , "path_combine"
                                      , "Join the parts of a path."
                                      , "Join up to four parts into one path, using the directory separator of the "
                                      + "platform. Avoids hard-coding a backslash in a query."
                                      , PathCombine
                                      , parametersPathCombine
                                      , "varchar2"
                                      , null);

        TableFunctionParameterList parametersPathFull
            = new TableFunctionParameterList (1);

        parametersPathFull.Add (new TableFunctionParameter (owner, executionOptions, ParameterNamePath, "string", "varchar2"
                                                           , true, null, "Path to resolve."));

        package.Functions.AddFunction (owner
                                      , executionOptions
                                      , "path_full"
                                      , "Absolute form of a path."
                                      , "Return the absolute path of the path supplied, resolving a relative path "
                                      + "against the working directory of the product."
                                      , PathFull
                                      , parametersPathFull
                                      , "varchar2"
                                      , null);

        TableFunctionParameterList parametersOpenFile
            = new TableFunctionParameterList (1);

        parametersOpenFile.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameFilePath, "string", "varchar2"
                                                           , true, null, "File name and path to open."));

        package.Functions.AddProcedure (owner
                                       , executionOptions
                                       , "open_file"
                                       , "Open a file in its associated program."
                                       , "Hand a file to the program associated with it, as double-clicking it would. "
                                       + "Only meaningful on a device with a desktop."
                                       , OpenFile
                                       , parametersOpenFile);

        TableFunctionParameterList parametersOpenUrl
            = new TableFunctionParameterList (1);

        parametersOpenUrl.Add (new TableFunctionParameter (owner, executionOptions, ParameterNameUrl, "string", "varchar2"
                                                          , true, null, "URL to open."));

        package.Functions.AddProcedure (owner
                                       , executionOptions
                                       , "open_url"
                                       , "Open a URL in the browser."
                                       , "Hand a URL to the default browser. Only meaningful on a device with a desktop."
                                       , OpenUrl
                                       , parametersOpenUrl);
    }

    /// <summary>
    /// Name of the parameter holding argument number <paramref name="argumentIdx"/>.
    /// </summary>
    private static string GetIndividualArgumentName (int argumentIdx)
    {
        // The invariant culture keeps the name as plain digits, for example argument7, whatever
        // culture the product runs under. Otherwise the names registered and the names read could
        // differ.
        return ParameterNameArgument + argumentIdx.ToString (CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Check whether access through the operating system is covered by the license.
    ///
    /// <para>
    /// Only the products which run for a single user in that user's own context may: on a cloud product
    /// the device is a shared one, where handing a program to the operating system would hand it to
    /// everyone at once.
    /// </para>
    /// </summary>
    private static void CheckOsAccessAllowed (GlobalState owner
                                           , ExecutionOptions executionOptions
                                           , string naturalKey)
    {
        // Every public function of the package makes this check before it touches the device.
        if (!LicenseUtility.AllowAccessToOsCommands (owner, executionOptions))
        {
            throw new ValidationException (owner, executionOptions
                                          , "itgenpse278"
                                          , Helpers.Translations.GetTranslationOfKey (owner
                                                                            , executionOptions
                                                                            , "fenladex_pse278_msg")
                                          , Helpers.Translations.GetTranslationOfKey (owner
                                                                            , executionOptions
                                                                            , "fenladex_pse278_hint")
                                          , naturalKey: naturalKey);
        }
    }

    /// <summary>
    /// Encoding to use when reading or writing text.
    ///
    /// <para>
    /// When no encoding was specified UTF-8 is used. A byte-order mark is applied only when so
    /// requested, because it shows up as stray characters in a batch file or a CSV file read by
    /// another program.
    /// </para>
    /// </summary>
    private static System.Text.Encoding GetTextEncoding (GlobalState owner
                                                       , ExecutionOptions executionOptions
                                                       , string encodingName
                                                       , bool writeBom)
    {
        // A null or empty name means UTF-8. Any other name is resolved by
        // StringifyFormat.GetEncoding.
        System.Text.Encoding encoding = String.IsNullOrEmpty (encodingName)
                                            ? System.Text.Encoding.UTF8
                                            : StringifyFormat.GetEncoding (owner, executionOptions
                                                                          , encodingName);

        // Both the default UTF-8 and a UTF-8 encoding named by the caller are replaced by one
        // without a mark, unless a mark was asked for. Other encodings are returned unchanged.
        if (!writeBom && encoding is System.Text.UTF8Encoding)
        {
            return new System.Text.UTF8Encoding (encoderShouldEmitUTF8Identifier: false);
        }

        return encoding;
    }

    /// <summary>
    /// Raise a validation error saying that there is no file at a path.
    ///
    /// <para>
    /// The operating system's own message names a native code and says nothing about which file was
    /// in question, so the error names the file itself and says what to do about it.
    /// </para>
    /// </summary>
    private static void ThrowFileDoesNotExist (GlobalState owner
                                             , ExecutionOptions executionOptions
                                             , string messageCode
                                             , string filePath)
    {
        // This always throws. Callers depend on that and do not return after calling it.
        throw new ValidationException (owner, executionOptions
                                      , messageCode
                                      , StringifyFormat.FormatSafe (Helpers.Translations.GetTranslationOfKey (owner
                                                                                                    , executionOptions
                                                                                                    , "fenladex_pse304_msg_par1"), filePath)
                                      , Helpers.Translations.GetTranslationOfKey (owner
                                                                        , executionOptions
                                                                        , "fenladex_pse304_hint")
                                      , naturalKey: filePath);
    }

    /// <summary>
    /// Run an operating-system command.
    /// </summary>
    public static object Run (GlobalState owner
                            , ExecutionOptions executionOptions
                            , SqlExecutionStep sqlExecutionStep
                            , SparseArrayPool sparseArrayPool
                            , IQueryStatePerExecution queryStatePerExecution
                            , System.Collections.Generic.Dictionary<string, object> arguments
                            , IDataProvider callingProvider
                            , object tag)
    {
        IProviderManager providerManager
            = DefaultPSqlPackages.GetProviderManager_RemoteDb (owner, executionOptions, sqlExecutionStep
                                                     , queryStatePerExecution);

        // The maximum of 38 is the 8 named parameters plus MAX_INDIVIDUAL_ARGUMENTS, which is 30.
        // It has to change together with either of them.
        ExpressionUtility.CheckParametersMinMaxForFunction (owner, executionOptions
                                                           , providerManager, "itgenpse277", arguments, 1, 38, "Run");

        string executable = ExpressionUtility.GetStringValue (owner
                                                             , executionOptions
                                                             , arguments
                                                             , ParameterNameExecutable);

        // The license is checked before any further parameter is read and before anything on the
        // device is touched. The executable is attached as the natural key of the error.
        CheckOsAccessAllowed (owner, executionOptions, executable);

        string workingDirectory  = ExpressionUtility.GetValue<string> (owner
                                                                     , executionOptions
                                                                     , arguments
                                                                     , ParameterNameWorkingDirectory
                                                                     , false);

        int? timeoutMs = ExpressionUtility.GetValue<int?> (owner
                                                          , executionOptions
                                                          , arguments
                                                          , ParameterNameTimeoutMs
                                                          , false);

        string stdinText = ExpressionUtility.GetValue<string> (owner
                                                              , executionOptions
                                                              , arguments
                                                              , ParameterNameStdinText
                                                              , false);

        bool raiseOnError = ExpressionUtility.GetValue<bool?> (owner
                                                              , executionOptions
                                                              , arguments
                                                              , ParameterNameRaiseOnError
                                                              , false) ?? false;

        string environmentText = ExpressionUtility.GetValue<string> (owner
                                                                    , executionOptions
                                                                    , arguments
                                                                    , ParameterNameEnvironment
                                                                    , false);

        string environmentMode = ExpressionUtility.GetValue<string> (owner
                                                                    , executionOptions
                                                                    , arguments
                                                                    , ParameterNameEnvironmentMode
                                                                    , false);

        string commandArguments = BuildCommandArguments (owner, executionOptions, arguments);

        // The directory is checked in advance, so the error names the directory. Otherwise the
        // start itself fails with a message from the operating system.
        if (!String.IsNullOrEmpty (workingDirectory)
            && !FileBasicUtility.CheckDirectoryExists (owner, executionOptions
                                                      , workingDirectory))
        {
            throw new ValidationException (owner, executionOptions
                                          , "itgenpse279"
                                          , StringifyFormat.FormatSafe (Helpers.Translations.GetTranslationOfKey (owner
                                                                                                        , executionOptions
                                                                                                        , "fenladex_pse279_msg_par1"), workingDirectory)
                                          , Helpers.Translations.GetTranslationOfKey (owner
                                                                            , executionOptions
                                                                            , "fenladex_pse279_hint")
                                          , naturalKey: workingDirectory);
        }

        // UseShellExecute must stay false. Redirecting the standard streams and setting the
        // environment both require that the program is started directly rather than through the
        // shell.
        ProcessStartInfo startInfo = new ProcessStartInfo (executable, commandArguments)
                                     {
#if !NETFRAMEWORK
                                         StandardInputEncoding = standardInputEncoding,
#endif
                                         RedirectStandardInput = true,
                                         RedirectStandardOutput = true,
                                         RedirectStandardError = true,
                                         UseShellExecute = false,
                                         CreateNoWindow = true,
                                         ErrorDialog = false,
                                         StandardOutputEncoding = EncodingUtility.Utf8NoBom,
                                         StandardErrorEncoding = EncodingUtility.Utf8NoBom
                                     };

        // An empty working directory leaves the property at its default, so the program starts in
        // the working directory of the product.
        if (!String.IsNullOrEmpty (workingDirectory))
        {
            startInfo.WorkingDirectory = workingDirectory;
        }

        // This must run after startInfo exists and before the process starts. The returned text
        // holds only variable names, which is what the trace and the error data below rely on.
        string environmentNames = ApplyEnvironment (owner
                                                   , executionOptions
                                                   , startInfo
                                                   , environmentText
                                                   , environmentMode);

        // Only the executable, the arguments, the directory and the variable names are written
        // here, never an environment value.
        DraritixTrace.WriteLine (owner
                                , executionOptions
                                , $"Run the OS-command '{executable}' with arguments '{commandArguments}' " +
                                  $"in working directory '{workingDirectory}', environment variables " +
                                  $"set: {environmentNames}."
                                , "itgenpse311"
                                , LoggingLevel.Debug);

        // Filled by the event handlers and the waits below, and read when the result is returned.
        int? exitCode = null;
        bool timedOut = false;
        int processId = 0;
        long cpuMs = 0L;
        bool cpuMsKnown = false;
        var stdoutBuilder = new System.Text.StringBuilder (1024);
        var stderrBuilder = new System.Text.StringBuilder (1024);
        bool stdoutTruncated = false;
        bool stderrTruncated = false;

        DateTime started = DateTime.UtcNow;

        // Declared before the try block, so that the finally below can deregister it.
        System.Diagnostics.Process? process = null;

        try
        {
            using System.Diagnostics.Process? startedProcess = process = System.Diagnostics.Process.Start (startInfo);

            if (process == null)
            {
                throw new ValidationException (owner, executionOptions
                                              , "itgenpse347"
                                              , StringifyFormat.FormatSafe (Helpers.Translations.GetTranslationOfKey (owner
                                                                                                            , executionOptions
                                                                                                            , "fenladex_pse282_msg_par1"), executable)
                                              , Helpers.Translations.GetTranslationOfKey (owner
                                                                                , executionOptions
                                                                                , "fenladex_pse282_hint")
                                              , naturalKey: executable);
            }

            // The ID is read straight after the start, so it is reported even for a command which
            // later times out or is ended by force.
            processId = process.Id;

            // Registration happens only once a process exists, and the finally below deregisters
            // on every path out of the block.
            BaseSystemHelper.RegisterChildProcess (owner, executionOptions, process);

            // The output of a process is drained as it is produced, so that its buffer is never
            // waited on to fill up and the process never blocks on it.
            process.OutputDataReceived += (sender, args) => AppendOutputLine (stdoutBuilder
                                                                             , args.Data
                                                                             , ref stdoutTruncated);
            process.ErrorDataReceived += (sender, args) => AppendOutputLine (stderrBuilder
                                                                            , args.Data
                                                                            , ref stderrTruncated);
            // Reading starts before the standard input is written. A program which writes a lot
            // before it reads its input then cannot block the write below.
            process.BeginOutputReadLine ();
            process.BeginErrorReadLine ();

            try
            {
                // Only non-empty text is written. An empty or missing value means no input.
                if (!String.IsNullOrEmpty (stdinText))
                {
                    process.StandardInput.Write (stdinText);
                }

                // The input is closed even when nothing was written. A program which reads its
                // standard input then sees the end of it, instead of waiting for more.
                process.StandardInput.Close ();
            }
            catch (System.IO.IOException ioe)
            {
                // Raised when the process had already finished before it could be handed its input:
                // the output is gathered all the same and the outcome is still reported, since
                // raising an error would hide an outcome which was there to be had.
                if (!String.IsNullOrEmpty (stdinText)
                    && !process.HasExited)
                {
                    // This is rethrown only when text had to be handed over and the process is
                    // still running. In that case the failure is a real one and not a program that
                    // ended early.
                    throw;
                }

                DraritixTrace.WriteLine (owner
                                        , executionOptions
                                        , $"Standard input of '{executable}' could not be closed since the program had already finished: {ioe.Message}"
                                        , "itgenpse348"
                                        , LoggingLevel.Debug);
            }

            if (timeoutMs.HasValue)
            {
                // WaitForExit with a limit returns false when the limit passed first. A timed-out
                // command keeps a null exit code and an unknown processor time.
                timedOut = !process.WaitForExit (timeoutMs.Value);
            }
            else
            {
                // Polled rather than waited on without limit, so that a cancellation of the execution
                // also ends the process.
                while (!process.WaitForExit (250))
                {
                    if (executionOptions.CancellationToken.IsCancellationRequested)
                    {
                        // The whole process tree is ended before cancellation is raised, so no
                        // program started by the command outlives the query.
                        BaseSystemHelper.KillProcessTree (owner, executionOptions, process
                                                         , MAX_WAIT_AFTER_KILL_MS);

                        executionOptions.CancellationToken.ThrowIfCancellationRequested ();
                    }
                }
            }

            if (timedOut)
            {
                DraritixTrace.WriteLine (owner
                                        , executionOptions
                                        , $"The OS-command '{executable}' exceeded the maximum duration of {timeoutMs:N0} ms and is being ended."
                                        , "itgenpse312"
                                        , LoggingLevel.Warning
                                        , timeoutMs: timeoutMs == null
                                                    ? (double?) null
                                                    : (double) timeoutMs.GetValueOrDefault ());

                // The tree is ended rather than just the process, because the time-out promises
                // that every program the command started is ended too.
                BaseSystemHelper.KillProcessTree (owner, executionOptions, process, MAX_WAIT_AFTER_KILL_MS);
            }
            else
            {
                // Waiting without a time limit once more ensures that all output read asynchronously
                // has been processed.
                process.WaitForExit ();

                exitCode = process.ExitCode;

                // Captured before the process is disposed of, because Process.TotalProcessorTime
                // raises an exception from then on.
                TimeSpan? processorTime = BaseSystemHelper.GetProcessTotalProcessorTime (owner, executionOptions, process);

                if (processorTime != null)
                {
                    // Fractions of a millisecond are cut off, not rounded. For example, 12.9 ms
                    // becomes 12.
                    cpuMs = (long) processorTime.Value.TotalMilliseconds;
                    cpuMsKnown = true;
                }
            }

            // Reading is cancelled before the block ends, so that no handler appends to the
            // builders after they have been read below.
            process.CancelOutputRead ();
            process.CancelErrorRead ();
        }
        catch (System.Exception exce)
            when (exce is not ValidationException)
        {
            ValidationException wrapper
                = new ValidationException (owner, executionOptions
                                          , "itgenpse282"
                                          , StringifyFormat.FormatSafe (Helpers.Translations.GetTranslationOfKey (owner
                                                                                                        , executionOptions
                                                                                                        , "fenladex_pse282_msg_par1"), executable)
                                          , Helpers.Translations.GetTranslationOfKey (owner
                                                                            , executionOptions
                                                                            , "fenladex_pse282_hint")
                                          , naturalKey: executable
                                          , innerException: exce);

            // The context goes onto both the original exception and its wrapper, so it is found
            // whichever of them ends up inspected. Only variable names are included, never values.
            foreach (System.Exception exceInspected in new[] { exce, wrapper })
            {
                exceInspected.Data.AddOrKeepUntyped (owner, executionOptions
                                                    , "draritix-dbms-os-executable", executable);
                exceInspected.Data.AddOrKeepUntyped (owner, executionOptions
                                                    , "draritix-dbms-os-arguments", commandArguments);
                exceInspected.Data.AddOrKeepUntyped (owner, executionOptions
                                                    , "draritix-dbms-os-working-directory", workingDirectory);
                exceInspected.Data.AddOrKeepUntyped (owner, executionOptions
                                                    , "draritix-dbms-os-environment-names", environmentNames);
            }

            // Every failure other than a validation error reaches the caller as the same
            // itgenpse282 error, with the original attached as the inner exception.
            throw wrapper;
        }
        finally
        {
            BaseSystemHelper.DeregisterChildProcess (owner, executionOptions, process);
        }

        // The duration is measured up to this point, so it includes any time spent ending the
        // process tree after a time-out.
        long durationMs = (long) (DateTime.UtcNow - started).TotalMilliseconds;

        string stderr = stderrBuilder.ToString ();
        string stdout = stdoutBuilder.ToString ();

        // Both checks come only after the process has ended and the output has been gathered. That
        // way a raised error can carry the output, and a command which is not raised on is still
        // reported in full.
        if (raiseOnError)
        {
            if (timedOut)
            {
                throw new ValidationException (owner, executionOptions
                                              , "itgenpse280"
                                              , StringifyFormat.FormatSafe (Helpers.Translations.GetTranslationOfKey (owner
                                                                                                            , executionOptions
                                                                                                            , "fenladex_pse280_msg_par2"), executable, timeoutMs)
                                              , Helpers.Translations.GetTranslationOfKey (owner
                                                                                , executionOptions
                                                                                , "fenladex_pse280_hint")
                                              , naturalKey: executable);
            }

            // The time-out is tested first on purpose. After a time-out the exit code stays null,
            // and null != 0 is true in C#, so a timed-out command would otherwise be reported as a
            // failed exit code. Past the time-out test, exitCode always holds the real code.
            if (exitCode != 0)
            {
                ValidationException requestResponse
                    = new ValidationException (owner, executionOptions
                                              , "itgenpse281"
                                              , StringifyFormat.FormatSafe (Helpers.Translations.GetTranslationOfKey (owner
                                                                                                            , executionOptions
                                                                                                            , "fenladex_pse281_msg_par2"), executable, exitCode)
                                              , Helpers.Translations.GetTranslationOfKey (owner
                                                                                , executionOptions
                                                                                , "fenladex_pse281_hint")
                                              , naturalKey: executable);

                requestResponse.Data.AddOrKeepUntyped (owner, executionOptions
                                                      , "draritix-os-command-exit-code", exitCode);
                // The output attached to the error is cut to 1,024 characters with an ellipsis, so
                // the error stays small however much the command wrote.
                requestResponse.Data.AddOrKeepUntyped (owner, executionOptions
                                                      , "draritix-dbms-os-stdout"
                                                      , stdout.CutOutWithEllipsis (1024));
                requestResponse.Data.AddOrKeepUntyped (owner, executionOptions
                                                      , "draritix-dbms-os-stderr"
                                                      , stderr.CutOutWithEllipsis (1024));

                throw requestResponse;
            }
        }

        // The row is produced by a local iterator over values that are already final, so the table
        // function returns exactly one row.
        return YieldResult ();

        System.Collections.Generic.IEnumerable<ISparseArray> YieldResult ()
        {
            // The order must match the order of the columns registered for run: exit code,
            // time-out, output, error output, both truncation flags, duration, processor time and
            // process ID.
            object[] result = new object[]
                              {
                                  exitCode,
                                  timedOut,
                                  stdout,
                                  stderr,
                                  stdoutTruncated,
                                  stderrTruncated,
                                  durationMs,
                                  cpuMsKnown
                                      ? (long?) cpuMs
                                      : null,
                                  processId
                              };

            yield return SparseArray.CreateWithPooling (owner, executionOptions
                                                       , result.Length
                                                       , sparseArrayPool, result);
        }
    }

    /// <summary>
    /// Turn the environment definition supplied into the environment of a process being started,
    /// returning the names of what was supplied for descriptive content purposes.
    ///
    /// <para>
    /// The definition is processed here and not at the operating system so that a line without an equals
    /// sign or without a name is regarded as an error rather than as an entry such operating system
    /// deduces something from. Substitution of variables is deliberately not done: a value containing a
    /// percent or a dollar sign stays that character.
    /// </para>
    /// </summary>
    private static string ApplyEnvironment (GlobalState owner
                                          , ExecutionOptions executionOptions
                                          , ProcessStartInfo startInfo
                                          , string environmentText
                                          , string environmentMode)
    {
        // Add (the default) lays the variables supplied on top of the environment the product itself was
        // started with. Replace starts from an empty environment and sets only what was supplied, for runs
        // which must not be influenced by what happens to be set on the machine.
        bool replaceEnvironment;

        // A missing or empty mode means add. The two mode names are compared without regard to
        // case, so 'Replace' is accepted as well.
        if (String.IsNullOrEmpty (environmentMode)
            || String.Equals (environmentMode, ENVIRONMENT_MODE_ADD, StringComparison.OrdinalIgnoreCase))
        {
            replaceEnvironment = false;
        }
        else if (String.Equals (environmentMode, ENVIRONMENT_MODE_REPLACE, StringComparison.OrdinalIgnoreCase))
        {
            replaceEnvironment = true;
        }
        else
        {
            throw new ValidationException (owner, executionOptions
                                          , "itgenpse316"
                                          , StringifyFormat.FormatSafe (Helpers.Translations.GetTranslationOfKey (owner
                                                                                                        , executionOptions
                                                                                                        , "fenladex_pse316_msg_par1"), environmentMode)
                                          , StringifyFormat.FormatSafe (Helpers.Translations.GetTranslationOfKey (owner
                                                                                                        , executionOptions
                                                                                                        , "fenladex_pse316_hint_par2"), ENVIRONMENT_MODE_ADD, ENVIRONMENT_MODE_REPLACE)
                                          , naturalKey: environmentMode);
        }

        // In add mode with nothing supplied, startInfo.Environment is never touched and the
        // program simply inherits the environment of the product.
        if (!replaceEnvironment
            && String.IsNullOrEmpty (environmentText))
        {
            return string.Empty;
        }

        // Cleared before the variables supplied are set, so that only those remain.
        if (replaceEnvironment)
        {
            // ProcessStartInfo.Environment starts as a copy of the environment of the product.
            // Clearing it first is what makes replace start from nothing.
            startInfo.Environment.Clear ();
        }

        var names = new System.Collections.Generic.List<string> ();

        if (!String.IsNullOrEmpty (environmentText))
        {
            // "\r\n" is listed first so that a Windows line break counts as one separator and not
            // as two empty lines.
            string[] lines = environmentText.Split (environmentLineSeparators, StringSplitOptions.None);

            for (int lineIdx = 0; lineIdx < lines.Length; lineIdx++)
            {
                string line = lines[lineIdx];

                // Blank lines are skipped, but they still count for the line number in the error.
                // The number reported therefore matches the text as the caller wrote it.
                if (String.IsNullOrWhiteSpace (line))
                {
                    continue;
                }

                // Only the first '=' separates name from value. For example, A=b=c sets A to b=c.
                int separatorIdx = line.IndexOf ('=');

                // The name is trimmed but the value is not. For example, ' A = b' sets A to ' b'.
                string nameRaw = separatorIdx < 0
                                     ? string.Empty
                                     : line.Substring (0, separatorIdx).Trim ();

                if (separatorIdx < 0
                    || nameRaw.Length == 0)
                {
                    throw new ValidationException (owner, executionOptions
                                                  , "itgenpse315"
                                                  , StringifyFormat.FormatSafe (Helpers.Translations.GetTranslationOfKey (owner
                                                                                                                , executionOptions
                                                                                                                , "fenladex_pse315_msg_par1"), lineIdx + 1)
                                                  , Helpers.Translations.GetTranslationOfKey (owner
                                                                                    , executionOptions
                                                                                    , "fenladex_pse315_hint"));
                }

                // Everything after the '=' is taken as it stands. A percent or dollar sign is not
                // expanded here.
                string value = line.Substring (separatorIdx + 1);

                // An empty value removes the variable from the environment, since setting a variable to
                // nothing would leave it defined.
                if (value.Length == 0)
                {
                    // Removing a name which is not present is accepted. In replace mode this just
                    // leaves the name absent.
                    startInfo.Environment.Remove (nameRaw);
                }
                else
                {
                    // When a name appears more than once, the last line wins. The name is then
                    // listed once for each line.
                    startInfo.Environment[nameRaw] = value;
                }

                // Names are gathered for both set and removed variables, so the error data shows
                // every variable this call changed.
                names.Add (nameRaw);
            }
        }

        // Values are deliberately left out: an environment variable is exactly where a token or a key
        // tends to live.
        return string.Join (", ", names);
    }

    /// <summary>
    /// Append one line of output of a process, unless the volume kept has reached its upper limit.
    /// </summary>
    private static void AppendOutputLine (System.Text.StringBuilder builder
                                        , string line
                                        , ref bool truncated)
    {
        // A null line is how the asynchronous reader signals that the stream has ended. There is
        // nothing to append for it.
        if (line == null)
        {
            return;
        }

        // The output and the error output are drained by separate handlers which can run at the
        // same time. Each builder is locked on its own, so the length check and the append happen
        // as one step for that stream.
        lock (builder)
        {
            // The limit counts the line break that AppendLine adds as well as the line. For
            // example, with 104,857,590 characters kept, a 5-character line and a 2-character
            // break on Windows come to 104,857,597, which is kept. A 10-character line would come
            // to 104,857,602 and is dropped whole. A line that does not fit is never cut in part,
            // and a later, shorter line can still be kept. So the flag means that at least one
            // line was left out, not that everything after some point was lost.
            if (builder.Length + line.Length + System.Environment.NewLine.Length
                > MAX_OUTPUT_CHARACTERS)
            {
                truncated = true;
                return;
            }

            builder.AppendLine (line);
        }
    }

    /// <summary>
    /// Build the command line of a run from its arguments: the literal line of the parameter
    /// <c>arguments</c>, followed by one quoted argument for each parameter <c>argument1</c> and
    /// its successors as far as they carry a value.
    /// </summary>
    /// <remarks>
    /// The numbers used must run on without a gap: a number which carries a value while a lower one
    /// does not is an error, since it would otherwise be handed to the program in the place of the
    /// one left out.
    /// </remarks>
    private static string BuildCommandArguments (GlobalState owner
                                              , ExecutionOptions executionOptions
                                              , System.Collections.Generic.Dictionary<string, object> arguments)
    {
        var builder = new System.Text.StringBuilder (128);

        string literal = ExpressionUtility.GetValue<string> (owner
                                                            , executionOptions
                                                            , arguments
                                                            , ParameterNameArguments
                                                            , false);

        if (!String.IsNullOrEmpty (literal))
        {
            // The literal text goes in first and unchanged. Quoting, splitting and validity are
            // left entirely to the caller, for instance through quote_argument.
            builder.Append (literal);
        }

        // Zero means that no gap has been seen yet. It can serve as that mark because argument
        // numbers start at 1. For example, with argument1 and argument3 set but not argument2, the
        // error names argument3 and argument2.
        int firstGapIdx = 0;

        for (int argumentIdx = 1; argumentIdx <= MAX_INDIVIDUAL_ARGUMENTS; argumentIdx++)
        {
            string? value = ExpressionUtility.GetValue<string> (owner
                                                              , executionOptions
                                                              , arguments
                                                              , GetIndividualArgumentName (argumentIdx)
                                                              , false);

            // Only null counts as absent. An empty string is a value and is passed on as "".
            if (value == null)
            {
                if (firstGapIdx == 0)
                {
                    firstGapIdx = argumentIdx;
                }

                continue;
            }

            if (firstGapIdx != 0)
            {
                throw new ValidationException (owner, executionOptions
                                              , "itgenpse317"
                                              , StringifyFormat.FormatSafe (Helpers.Translations.GetTranslationOfKey (owner
                                                                                                            , executionOptions
                                                                                                            , "fenladex_pse317_msg_par2"), GetIndividualArgumentName (argumentIdx), GetIndividualArgumentName (firstGapIdx))
                                              , StringifyFormat.FormatSafe (Helpers.Translations.GetTranslationOfKey (owner
                                                                                                            , executionOptions
                                                                                                            , "fenladex_pse317_hint_par1"), GetIndividualArgumentName (argumentIdx))
                                              , naturalKey: GetIndividualArgumentName (firstGapIdx));
            }

            // A space is added only between pieces. The line then neither starts with a space nor
            // runs the literal text straight into the first quoted argument.
            if (builder.Length > 0)
            {
                builder.Append (' ');
            }

            builder.Append (QuoteArgument (value));
        }

        return builder.ToString ();
    }

    /// <summary>
    /// Encode one argument such that the command line starting it reads it back as the single argument
    /// it is, when such an argument is assembled by hand in the literal line of <c>run</c>.
    ///
    /// <para>
    /// An argument which holds no space, tab, line break or quotation mark is returned as it was.
    /// </para>
    /// </summary>
    public static object? QuoteArgumentFunction (GlobalState owner
                                               , ExecutionOptions executionOptions
                                               , SqlExecutionStep sqlExecutionStep
                                               , SparseArrayPool sparseArrayPool
                                               , IQueryStatePerExecution queryStatePerExecution
                                               , System.Collections.Generic.Dictionary<string, object> arguments
                                               , IDataProvider callingProvider
                                               , object tag)
    {
        IProviderManager providerManager
            = DefaultPSqlPackages.GetProviderManager_RemoteDb (owner, executionOptions, sqlExecutionStep
                                                     , queryStatePerExecution);

        ExpressionUtility.CheckParametersMinMaxForFunction (owner, executionOptions
                                                           , providerManager, "itgenpse314", arguments, 1, 1, "QuoteArgumentFunction");

        string? argument = ExpressionUtility.GetValue<string> (owner, executionOptions, arguments
                                                              , ParameterNameArgument, false);

        // The license applies even though nothing on the device is touched, so the whole package
        // answers to the same rule.
        CheckOsAccessAllowed (owner, executionOptions, argument);

        // A null argument is treated as an empty one and so comes back as "".
        return QuoteArgument (argument ?? string.Empty);
    }

    /// <summary>
    /// Return an argument quoted such that a program splitting its command line the usual way reads it
    /// back as the single argument it is.
    ///
    /// <para>
    /// A run of backslashes which precedes a quotation mark is itself escaped, or the quotation mark
    /// would not be escaped but end the quotes.
    /// </para>
    /// </summary>
    private static string QuoteArgument (string argument)
    {
        // An empty argument is quoted too, as "". Left bare, it would add nothing to the command
        // line and the program would see one argument fewer.
        if (argument.Length > 0
            && argument.IndexOfAny (argumentCharactersNeedingQuotes) < 0)
        {
            return argument;
        }

        var builder = new System.Text.StringBuilder (argument.Length + 8);

        builder.Append ('"');

        for (int charIdx = 0; charIdx < argument.Length; charIdx++)
        {
            // Backslashes are counted as a run, because their meaning depends on what follows
            // them. Before a quotation mark, each one is doubled and one more escapes the mark.
            // Before any other character they stay as they are. For example, a\"b becomes
            // "a\\\"b", and C:\dir x becomes "C:\dir x".
            int backslashCount = 0;

            while (charIdx < argument.Length
                   && argument[charIdx] == '\\')
            {
                backslashCount++;
                // The index is advanced inside the inner loop. On leaving it, charIdx points at
                // the first character after the run, which the code below handles. The outer
                // loop's increment then steps past that character.
                charIdx++;
            }

            if (charIdx == argument.Length)
            {
                // Backslashes at the end precede the closing quotation mark, so they are escaped as
                // well; this is the reason to treat them apart from the rest.
                builder.Append ('\\', backslashCount * 2);
                break;
            }

            if (argument[charIdx] == '"')
            {
                // For example, two backslashes followed by a quotation mark become five
                // backslashes and the mark. Four of them stand for the two literal backslashes,
                // and the fifth escapes the mark.
                builder.Append ('\\', backslashCount * 2 + 1);
                builder.Append ('"');
            }
            else
            {
                builder.Append ('\\', backslashCount);
                builder.Append (argument[charIdx]);
            }
        }

        builder.Append ('"');

        return builder.ToString ();
    }

    /// <summary>
    /// Read a file as a binary value.
    /// </summary>
    public static object? ReadFile (GlobalState owner
                                   , ExecutionOptions executionOptions
                                   , SqlExecutionStep sqlExecutionStep
                                   , SparseArrayPool sparseArrayPool
                                   , IQueryStatePerExecution queryStatePerExecution
                                   , System.Collections.Generic.Dictionary<string, object> arguments
                                   , IDataProvider callingProvider
                                   , object tag)
    {
        IProviderManager providerManager
            = DefaultPSqlPackages.GetProviderManager_RemoteDb (owner, executionOptions, sqlExecutionStep
                                                     , queryStatePerExecution);

        ExpressionUtility.CheckParametersMinMaxForFunction (owner, executionOptions
                                                           , providerManager, "itgenpse283", arguments, 1, 1, "ReadFile");

        string filePath = ExpressionUtility.GetStringValue (owner, executionOptions
                                                           , arguments, ParameterNameFilePath);

        CheckOsAccessAllowed (owner, executionOptions, filePath);

        if (!FileBasicUtility.CheckFileExists (owner, executionOptions
                                              , filePath))
        {
            ThrowFileDoesNotExist (owner, executionOptions, "itgenpse304"
                                  , filePath);
        }

        // The length is read after the existence check, so a missing file raises the error naming
        // the file, not a failure from FileInfo.
        long fileLength = new System.IO.FileInfo (filePath).Length;

        // A byte array cannot hold more than Array.MaxLength elements. A larger file is therefore
        // refused by size before any of it is read.
        if (fileLength > (long) System.Array.MaxLength)
        {
            throw new ValidationException (owner, executionOptions
                                          , "itgenpse581"
                                          ,
                                          StringifyFormat.FormatSafe (Helpers.Translations.GetTranslationOfKey (owner
                                                                                                        , executionOptions
                                                                                                        , "fenladex_sql_pse581_msg_par3")
                                                                     , filePath, fileLength
                                                                     , (long) System.Array.MaxLength)
                                          , Helpers.Translations.GetTranslationOfKey (owner
                                                                            , executionOptions
                                                                            , "fenladex_sql_pse581_hint")
                                          , naturalKey: filePath);
        }

        // FileShare.ReadWrite lets the file be read while another program still has it open for
        // writing.
        return FileBasicUtility.ReadAllBytesFromFile (owner, executionOptions
                                                     , filePath, System.IO.FileShare.ReadWrite
                                                     , false, 3, 250, 100, false, true);
    }

    /// <summary>
    /// Read a file as a text value.
    /// </summary>
    public static object? ReadFileText (GlobalState owner
                                       , ExecutionOptions executionOptions
                                       , SqlExecutionStep sqlExecutionStep
                                       , SparseArrayPool sparseArrayPool
                                       , IQueryStatePerExecution queryStatePerExecution
                                       , System.Collections.Generic.Dictionary<string, object> arguments
                                       , IDataProvider callingProvider
                                       , object tag)
    {
        IProviderManager providerManager
            = DefaultPSqlPackages.GetProviderManager_RemoteDb (owner, executionOptions, sqlExecutionStep
                                                     , queryStatePerExecution);

        ExpressionUtility.CheckParametersMinMaxForFunction (owner, executionOptions
                                                           , providerManager, "itgenpse284", arguments, 1, 2, "ReadFileText");

        string filePath = ExpressionUtility.GetStringValue (owner, executionOptions
                                                           , arguments, ParameterNameFilePath);

        CheckOsAccessAllowed (owner, executionOptions, filePath);

        string encodingName = ExpressionUtility.GetValue<string> (owner, executionOptions
                                                                 , arguments, ParameterNameEncoding, false);

        if (!FileBasicUtility.CheckFileExists (owner, executionOptions
                                              , filePath))
        {
            ThrowFileDoesNotExist (owner, executionOptions, "itgenpse349"
                                  , filePath);
        }

        // Reading never asks for a mark, so a missing encoding name always gives UTF-8.
        System.Text.Encoding encoding = GetTextEncoding (owner, executionOptions, encodingName
                                                        , writeBom: false);

        return FileBasicUtility.ReadAllTextFromFile (owner, executionOptions
                                                    , filePath, System.IO.FileShare.ReadWrite, encoding
                                                    , false, 3, 250, 100, false, true);
    }

    /// <summary>
    /// Write a binary value to a file.
    /// </summary>
    public static void WriteFile (GlobalState owner
                                 , ExecutionOptions executionOptions
                                 , SqlExecutionStep sqlExecutionStep
                                 , SparseArrayPool sparseArrayPool
                                 , IQueryStatePerExecution queryStatePerExecution
                                 , System.Collections.Generic.Dictionary<string, object> arguments
                                 , IDataProvider callingProvider
                                 , object tag)
    {
        IProviderManager providerManager
            = DefaultPSqlPackages.GetProviderManager_RemoteDb (owner, executionOptions, sqlExecutionStep
                                                     , queryStatePerExecution);

        ExpressionUtility.CheckParametersMinMaxForFunction (owner, executionOptions
                                                           , providerManager, "itgenpse285", arguments, 2, 3, "WriteFile");

        string filePath = ExpressionUtility.GetStringValue (owner, executionOptions
                                                           , arguments, ParameterNameFilePath);

        CheckOsAccessAllowed (owner, executionOptions, filePath);

        byte[]? contents = ExpressionUtility.GetValue<byte[]> (owner, executionOptions
                                                              , arguments, ParameterNameContents
                                                              , false);

        bool createDirectory = ExpressionUtility.GetValue<bool?> (owner, executionOptions
                                                                 , arguments, ParameterNameCreateDirectory
                                                                 , false) ?? false;

        // The directory is dealt with before anything is written. A missing directory is then
        // reported by name, unless create_directory is set.
        EnsureDirectoryOfFile (owner, executionOptions, filePath, createDirectory);

        // Null contents are written as an empty file.
        FileBasicUtility.WriteAllBytesToFile (owner, executionOptions
                                             , filePath, contents ?? System.Array.Empty<byte> ()
                                             , false, false, 3, 250, 100, null, null, true);
    }

    /// <summary>
    /// Write a text value to a file.
    /// </summary>
    public static void WriteFileText (GlobalState owner
                                     , ExecutionOptions executionOptions
                                     , SqlExecutionStep sqlExecutionStep
                                     , SparseArrayPool sparseArrayPool
                                     , IQueryStatePerExecution queryStatePerExecution
                                     , System.Collections.Generic.Dictionary<string, object> arguments
                                     , IDataProvider callingProvider
                                     , object tag)
    {
        IProviderManager providerManager
            = DefaultPSqlPackages.GetProviderManager_RemoteDb (owner, executionOptions, sqlExecutionStep
                                                     , queryStatePerExecution);

        ExpressionUtility.CheckParametersMinMaxForFunction (owner, executionOptions
                                                           , providerManager, "itgenpse286", arguments, 2, 6, "WriteFileText");

        string filePath = ExpressionUtility.GetStringValue (owner, executionOptions
                                                           , arguments, ParameterNameFilePath);

        CheckOsAccessAllowed (owner, executionOptions, filePath);

        string? contents = ExpressionUtility.GetValue<string> (owner, executionOptions
                                                              , arguments, ParameterNameContents, false);

        string encodingName = ExpressionUtility.GetValue<string> (owner, executionOptions
                                                                 , arguments, ParameterNameEncoding, false);

        bool writeBom = ExpressionUtility.GetValue<bool?> (owner, executionOptions
                                                          , arguments, ParameterNameWriteBom
                                                          , false) ?? false;

        bool createDirectory = ExpressionUtility.GetValue<bool?> (owner, executionOptions
                                                                 , arguments, ParameterNameCreateDirectory
                                                                 , false) ?? false;

        bool append = ExpressionUtility.GetValue<bool?> (owner, executionOptions
                                                        , arguments, ParameterNameAppend
                                                        , false) ?? false;

        // The directory is checked or created before the encoding is resolved, so a missing
        // directory is reported even when the encoding name is also invalid.
        EnsureDirectoryOfFile (owner, executionOptions, filePath, createDirectory);

        System.Text.Encoding encoding = GetTextEncoding (owner, executionOptions, encodingName, writeBom);

        if (append)
        {
            FileBasicUtility.AppendAllTextToFile (owner, executionOptions
                                                 , filePath, contents ?? string.Empty, false
                                                 , encoding, false, 3, 250, 100, null, null, true);
        }
        else
        {
            // Null contents write an empty file. When appending, null contents leave the file as
            // it was.
            FileBasicUtility.WriteAllTextToFile (owner, executionOptions
                                                , filePath, contents ?? string.Empty, false
                                                , encoding, false, 3, 250, 100, null, null, true);
        }
    }

    /// <summary>
    /// Create the directory of a file when it does not exist yet and so was asked to.
    /// </summary>
    private static void EnsureDirectoryOfFile (GlobalState owner
                                             , ExecutionOptions executionOptions
                                             , string filePath
                                             , bool createDirectory)
    {
        string directory = System.IO.Path.GetDirectoryName (filePath);

        // A bare file name has no directory part, and neither does a root. Both are left to the
        // write itself.
        if (string.IsNullOrEmpty (directory))
        {
            return;
        }

        if (createDirectory)
        {
            // With create_directory set, every missing directory above the file is created too.
            FileBasicUtility.EnsureDirectoryExists (owner, executionOptions
                                                   , directory);

            return;
        }

        if (!FileBasicUtility.CheckDirectoryExists (owner, executionOptions
                                                   , directory))
        {
            throw new ValidationException (owner, executionOptions
                                          , "itgenpse313"
                                          ,
                                          StringifyFormat.FormatSafe (Helpers.Translations.GetTranslationOfKey (owner
                                                                                                        , executionOptions
                                                                                                        , "fenladex_pse313_msg_par1")
                                                                     , directory)
                                          , Helpers.Translations.GetTranslationOfKey (owner
                                                                            , executionOptions
                                                                            , "fenladex_pse313_hint")
                                          , naturalKey: directory);
        }
    }

    /// <summary>
    /// Whether a file exists.
    /// </summary>
    public static object FileExists (GlobalState owner
                                    , ExecutionOptions executionOptions
                                    , SqlExecutionStep sqlExecutionStep
                                    , SparseArrayPool sparseArrayPool
                                    , IQueryStatePerExecution queryStatePerExecution
                                    , System.Collections.Generic.Dictionary<string, object> arguments
                                    , IDataProvider callingProvider
                                    , object tag)
    {
        IProviderManager providerManager
            = DefaultPSqlPackages.GetProviderManager_RemoteDb (owner, executionOptions, sqlExecutionStep
                                                     , queryStatePerExecution);

        ExpressionUtility.CheckParametersMinMaxForFunction (owner, executionOptions
                                                           , providerManager, "itgenpse287", arguments, 1, 1, "FileExists");

        string filePath = ExpressionUtility.GetStringValue (owner, executionOptions
                                                           , arguments, ParameterNameFilePath);

        CheckOsAccessAllowed (owner, executionOptions, filePath);

        return FileBasicUtility.CheckFileExists (owner, executionOptions, filePath);
    }

    /// <summary>
    /// Whether a directory exists.
    /// </summary>
    public static object DirectoryExists (GlobalState owner
                                         , ExecutionOptions executionOptions
                                         , SqlExecutionStep sqlExecutionStep
                                         , SparseArrayPool sparseArrayPool
                                         , IQueryStatePerExecution queryStatePerExecution
                                         , System.Collections.Generic.Dictionary<string, object> arguments
                                         , IDataProvider callingProvider
                                         , object tag)
    {
        IProviderManager providerManager
            = DefaultPSqlPackages.GetProviderManager_RemoteDb (owner, executionOptions, sqlExecutionStep
                                                     , queryStatePerExecution);

        ExpressionUtility.CheckParametersMinMaxForFunction (owner, executionOptions
                                                           , providerManager, "itgenpse288", arguments, 1, 1, "DirectoryExists");

        string directoryPath = ExpressionUtility.GetStringValue (owner, executionOptions
                                                                , arguments, ParameterNameDirectoryPath);

        CheckOsAccessAllowed (owner, executionOptions, directoryPath);

        return FileBasicUtility.CheckDirectoryExists (owner, executionOptions, directoryPath);
    }

    /// <summary>
    /// Create a directory and every directory above it which does not exist yet.
    /// </summary>
    public static void CreateDirectory (GlobalState owner
                                       , ExecutionOptions executionOptions
                                       , SqlExecutionStep sqlExecutionStep
                                       , SparseArrayPool sparseArrayPool
                                       , IQueryStatePerExecution queryStatePerExecution
                                       , System.Collections.Generic.Dictionary<string, object> arguments
                                       , IDataProvider callingProvider
                                       , object tag)
    {
        IProviderManager providerManager
            = DefaultPSqlPackages.GetProviderManager_RemoteDb (owner, executionOptions, sqlExecutionStep
                                                     , queryStatePerExecution);

        ExpressionUtility.CheckParametersMinMaxForFunction (owner, executionOptions
                                                           , providerManager, "itgenpse289", arguments, 1, 1, "CreateDirectory");

        string directoryPath = ExpressionUtility.GetStringValue (owner, executionOptions
                                                                , arguments, ParameterNameDirectoryPath);

        CheckOsAccessAllowed (owner, executionOptions, directoryPath);

        // Existence is confirmed afterwards, so the procedure fails with an error naming the
        // directory whenever the directory is still not there.
        FileBasicUtility.EnsureDirectoryExists (owner, executionOptions, directoryPath);

        if (!FileBasicUtility.CheckDirectoryExists (owner, executionOptions
                                                   , directoryPath))
        {
            throw new ValidationException (owner, executionOptions
                                          , "itgenpse307"
                                          ,
                                          StringifyFormat.FormatSafe (Helpers.Translations.GetTranslationOfKey (owner
                                                                                                        , executionOptions
                                                                                                        , "fenladex_pse307_msg_par1")
                                                                     , directoryPath)
                                          , Helpers.Translations.GetTranslationOfKey (owner
                                                                            , executionOptions
                                                                            , "fenladex_pse307_hint")
                                          , naturalKey: directoryPath);
        }
    }

    /// <summary>
    /// Delete a file and report whether it was there to delete.
    /// </summary>
    public static object DeleteFile (GlobalState owner
                                    , ExecutionOptions executionOptions
                                    , SqlExecutionStep sqlExecutionStep
                                    , SparseArrayPool sparseArrayPool
                                    , IQueryStatePerExecution queryStatePerExecution
                                    , System.Collections.Generic.Dictionary<string, object> arguments
                                    , IDataProvider callingProvider
                                    , object tag)
    {
        IProviderManager providerManager
            = DefaultPSqlPackages.GetProviderManager_RemoteDb (owner, executionOptions, sqlExecutionStep
                                                     , queryStatePerExecution);

        ExpressionUtility.CheckParametersMinMaxForFunction (owner, executionOptions
                                                           , providerManager, "itgenpse290", arguments, 1, 2, "DeleteFile");

        string filePath = ExpressionUtility.GetStringValue (owner, executionOptions
                                                           , arguments, ParameterNameFilePath);

        CheckOsAccessAllowed (owner, executionOptions, filePath);

        // A missing ignore_missing means true. Deleting a file which is not there is then simply
        // reported as false.
        bool ignoreMissing = ExpressionUtility.GetValue<bool?> (owner, executionOptions
                                                               , arguments, ParameterNameIgnoreMissing
                                                               , false) ?? true;

        if (!FileBasicUtility.CheckFileExists (owner, executionOptions
                                              , filePath))
        {
            if (!ignoreMissing)
            {
                ThrowFileDoesNotExist (owner, executionOptions, "itgenpse350"
                                      , filePath);
            }

            // False means the file was not there. True, below, means it was there and has been
            // deleted.
            return false;
        }

        // A failed deletion raises an error rather than returning false, so false always means the
        // file was missing.
        if (!FileBasicUtility.EnsureFileDeleted (owner, executionOptions
                                                , filePath, false, 3, 250, 100, null, true))
        {
            throw new ValidationException (owner, executionOptions
                                          , "itgenpse308"
                                          ,
                                          StringifyFormat.FormatSafe (Helpers.Translations.GetTranslationOfKey (owner
                                                                                                        , executionOptions
                                                                                                        , "fenladex_pse308_msg_par1")
                                                                     , filePath)
                                          , Helpers.Translations.GetTranslationOfKey (owner
                                                                            , executionOptions
                                                                            , "fenladex_pse308_hint")
                                          , naturalKey: filePath);
        }

        return true;
    }

    /// <summary>
    /// Move a file.
    /// </summary>
    public static void MoveFile (GlobalState owner
                                , ExecutionOptions executionOptions
                                , SqlExecutionStep sqlExecutionStep
                                , SparseArrayPool sparseArrayPool
                                , IQueryStatePerExecution queryStatePerExecution
                                , System.Collections.Generic.Dictionary<string, object> arguments
                                , IDataProvider callingProvider
                                , object tag)
    {
        IProviderManager providerManager
            = DefaultPSqlPackages.GetProviderManager_RemoteDb (owner, executionOptions, sqlExecutionStep
                                                     , queryStatePerExecution);

        ExpressionUtility.CheckParametersMinMaxForFunction (owner, executionOptions
                                                           , providerManager, "itgenpse291", arguments, 2, 3, "MoveFile");

        // Checks before the effect, so that the registration after it is complete for a completed move.
        (string sourceFilePath, string targetFilePath)
            = GetAndCheckSourceAndTarget (owner, executionOptions, arguments);

        Exception? move = null;

        try
        {
            // When overwriting was asked for, any existing target has already been deleted. The
            // move therefore never has to replace a file itself.
            File.Move (sourceFilePath, targetFilePath);
        }
        catch (Exception exce)
        {
            move = exce;
            throw;
        }
        finally
        {
            // The move is registered whether it succeeded or failed. The exception is passed on
            // when it failed and null when it succeeded.
            ManagedFilesUtility.RegisterFileMove (owner
                                                 , executionOptions
                                                 , ManagedFileTypes.Other
                                                 , "itgenpse583"
                                                 , sourceFilePath, targetFilePath
                                                 , move);
        }
    }

    /// <summary>
    /// Copy a file.
    /// </summary>
    public static void CopyFile (GlobalState owner
                                , ExecutionOptions executionOptions
                                , SqlExecutionStep sqlExecutionStep
                                , SparseArrayPool sparseArrayPool
                                , IQueryStatePerExecution queryStatePerExecution
                                , System.Collections.Generic.Dictionary<string, object> arguments
                                , IDataProvider callingProvider
                                , object tag)
    {
        IProviderManager providerManager
            = DefaultPSqlPackages.GetProviderManager_RemoteDb (owner, executionOptions, sqlExecutionStep
                                                     , queryStatePerExecution);

        ExpressionUtility.CheckParametersMinMaxForFunction (owner, executionOptions
                                                           , providerManager, "itgenpse292", arguments, 2, 3, "CopyFile");

        // Checks before the effect, so that the registration after it is complete for a completed copy.
        (string sourceFilePath, string targetFilePath)
            = GetAndCheckSourceAndTarget (owner, executionOptions, arguments);

        Exception? copy = null;

        try
        {
            // Any existing target has already been refused or deleted by
            // GetAndCheckSourceAndTarget.
            File.Copy (sourceFilePath, targetFilePath, overwrite: true);
        }
        catch (Exception exce)
        {
            copy = exce;
            throw;
        }
        finally
        {
            // The copy is registered whether it succeeded or failed, with the exception passed on
            // when it failed.
            ManagedFilesUtility.RegisterFileCopy (owner
                                                 , executionOptions
                                                 , ManagedFileTypes.Other
                                                 , "itgenpse584"
                                                 , sourceFilePath, targetFilePath
                                                 , null, false
                                                 , copy);
        }
    }

    /// <summary>
    /// Source file and target file of a move or a copy, checked: the source must exist, and an existing
    /// target is an error unless overwriting was asked for, in which case it is deleted first.
    /// </summary>
    private static (string sourceFilePath, string targetFilePath) GetAndCheckSourceAndTarget
        (GlobalState owner
       , ExecutionOptions executionOptions
       , System.Collections.Generic.Dictionary<string, object> arguments)
    {
        string sourceFilePath = ExpressionUtility.GetStringValue (owner, executionOptions
                                                                 , arguments, ParameterNameSourcePath);

        // The license is checked once, on the source, before either path is used.
        CheckOsAccessAllowed (owner, executionOptions, sourceFilePath);

        string targetFilePath = ExpressionUtility.GetStringValue (owner, executionOptions
                                                                 , arguments, ParameterNameTargetPath);

        bool overwrite = ExpressionUtility.GetValue<bool?> (owner, executionOptions
                                                           , arguments, ParameterNameOverwrite
                                                           , false) ?? false;

        if (!FileBasicUtility.CheckFileExists (owner, executionOptions
                                              , sourceFilePath))
        {
            ThrowFileDoesNotExist (owner, executionOptions, "itgenpse310"
                                  , sourceFilePath);
        }

        // The target is checked only after the source is known to exist. A missing source is
        // therefore reported first.
        if (FileBasicUtility.CheckFileExists (owner, executionOptions
                                             , targetFilePath))
        {
            if (!overwrite)
            {
                throw new ValidationException (owner, executionOptions
                                              , "itgenpse306"
                                              ,
                                              StringifyFormat.FormatSafe (Helpers.Translations.GetTranslationOfKey (owner
                                                                                                            , executionOptions
                                                                                                            , "fenladex_pse306_msg_par1")
                                                                         , targetFilePath)
                                              , Helpers.Translations.GetTranslationOfKey (owner
                                                                                , executionOptions
                                                                                , "fenladex_pse306_hint")
                                              , naturalKey: targetFilePath);
            }

            // The target is deleted before the move or copy. When that later step fails, the old
            // target is already gone.
            FileBasicUtility.EnsureFileDeleted (owner, executionOptions
                                               , targetFilePath, false, 3, 250, 100, null, true);
        }

        return (sourceFilePath, targetFilePath);
    }

    /// <summary>
    /// List the files in a directory.
    /// </summary>
    public static object ListFiles (GlobalState owner
                                   , ExecutionOptions executionOptions
                                   , SqlExecutionStep sqlExecutionStep
                                   , SparseArrayPool sparseArrayPool
                                   , IQueryStatePerExecution queryStatePerExecution
                                   , System.Collections.Generic.Dictionary<string, object> arguments
                                   , IDataProvider callingProvider
                                   , object tag)
    {
        IProviderManager providerManager
            = DefaultPSqlPackages.GetProviderManager_RemoteDb (owner, executionOptions, sqlExecutionStep
                                                     , queryStatePerExecution);

        ExpressionUtility.CheckParametersMinMaxForFunction (owner, executionOptions
                                                           , providerManager, "itgenpse293", arguments, 1, 3, "ListFiles");

        (string directoryPath, string searchPattern, System.IO.SearchOption searchOption)
            = GetAndCheckListParameters (owner, executionOptions, arguments);

        // The options skip directories which cannot be accessed instead of failing on them.
        System.Collections.Generic.IEnumerable<string> filePaths
            = FileBasicUtility.GetDirectoryFiles (owner, executionOptions
                                                 , directoryPath, searchPattern, searchOption
                                                 , omitAccessDenied: true, omitOutOfTree: false);

        // Rows are produced only as the query reads them.
        return YieldFiles ();

        System.Collections.Generic.IEnumerable<ISparseArray> YieldFiles ()
        {
            foreach (string filePath in filePaths)
            {
                System.IO.FileInfo fileInfo;

                try
                {
                    fileInfo = new System.IO.FileInfo (filePath);

                    // A file can vanish between the listing and this point. Such a file is skipped
                    // rather than reported with stale values.
                    if (!fileInfo.Exists)
                    {
                        continue;
                    }
                }
                catch (Exception)
                {
                    // A file which could not be inspected in any manner, for instance because what is named
                    // at the place concerned is not one.
                    continue;
                }

                // The order must match the columns registered for list_files.
                object[] result = new object[]
                                  {
                                      fileInfo.FullName,
                                      fileInfo.Name,
                                      fileInfo.Length,
                                      fileInfo.CreationTimeUtc,
                                      fileInfo.LastWriteTimeUtc,
                                      fileInfo.IsReadOnly
                                  };

                yield return SparseArray.CreateWithPooling (owner, executionOptions
                                                           , result.Length
                                                           , sparseArrayPool, result);
            }
        }
    }

    /// <summary>
    /// List the directories in a directory.
    /// </summary>
    public static object ListDirectories (GlobalState owner
                                         , ExecutionOptions executionOptions
                                         , SqlExecutionStep sqlExecutionStep
                                         , SparseArrayPool sparseArrayPool
                                         , IQueryStatePerExecution queryStatePerExecution
                                         , System.Collections.Generic.Dictionary<string, object> arguments
                                         , IDataProvider callingProvider
                                         , object tag)
    {
        IProviderManager providerManager
            = DefaultPSqlPackages.GetProviderManager_RemoteDb (owner, executionOptions, sqlExecutionStep
                                                     , queryStatePerExecution);

        ExpressionUtility.CheckParametersMinMaxForFunction (owner, executionOptions
                                                           , providerManager, "itgenpse294", arguments, 1, 3, "ListDirectories");

        (string directoryPath, string searchPattern, System.IO.SearchOption searchOption)
            = GetAndCheckListParameters (owner, executionOptions, arguments);

        System.Collections.Generic.IEnumerable<string> directoryPaths
            = FileBasicUtility.GetDirectoryDirectories (owner, executionOptions
                                                       , directoryPath, searchPattern, searchOption
                                                       , omitAccessDenied: true, omitOutOfTree: false);

        return YieldDirectories ();

        System.Collections.Generic.IEnumerable<ISparseArray> YieldDirectories ()
        {
            foreach (string directoryPathOne in directoryPaths)
            {
                System.IO.DirectoryInfo directoryInfo;

                try
                {
                    directoryInfo = new System.IO.DirectoryInfo (directoryPathOne);

                    // A directory removed since it was listed is skipped.
                    if (!directoryInfo.Exists)
                    {
                        continue;
                    }
                }
                catch (Exception)
                {
                    // A directory which cannot be inspected is skipped, just like a file in
                    // list_files.
                    continue;
                }

                // The order must match the columns registered for list_directories.
                object[] result = new object[]
                                  {
                                      directoryInfo.FullName,
                                      directoryInfo.Name,
                                      directoryInfo.CreationTimeUtc,
                                      directoryInfo.LastWriteTimeUtc
                                  };

                yield return SparseArray.CreateWithPooling (owner, executionOptions
                                                           , result.Length
                                                           , sparseArrayPool, result);
            }
        }
    }

    /// <summary>
    /// Check and read the arguments of a table function listing files and directories together.
    /// </summary>
    private static (string directoryPath, string searchPattern, System.IO.SearchOption searchOption)
        GetAndCheckListParameters (GlobalState owner
                                , ExecutionOptions executionOptions
                                , System.Collections.Generic.Dictionary<string, object> arguments)
    {
        string directoryPath = ExpressionUtility.GetStringValue (owner, executionOptions
                                                                , arguments, ParameterNameDirectoryPath);

        CheckOsAccessAllowed (owner, executionOptions, directoryPath);

        string searchPattern = ExpressionUtility.GetValue<string> (owner, executionOptions
                                                                  , arguments, ParameterNameSearchPattern
                                                                  , false);

        bool recursive = ExpressionUtility.GetValue<bool?> (owner, executionOptions
                                                           , arguments, ParameterNameRecursive
                                                           , false) ?? false;

        // An empty or missing pattern means '*', so every entry is listed.
        return (directoryPath
              , String.IsNullOrEmpty (searchPattern)
                    ? "*"
                    : searchPattern
              , recursive
                    ? SearchOption.AllDirectories
                    : SearchOption.TopDirectoryOnly);
    }

    /// <summary>
    /// Size of a file, in bytes, or nothing when the file does not exist.
    /// </summary>
    public static object FileSize (GlobalState owner
                                 , ExecutionOptions executionOptions
                                 , SqlExecutionStep sqlExecutionStep
                                 , SparseArrayPool sparseArrayPool
                                 , IQueryStatePerExecution queryStatePerExecution
                                 , System.Collections.Generic.Dictionary<string, object> arguments
                                 , IDataProvider callingProvider
                                 , object tag)
    {
        IProviderManager providerManager
            = DefaultPSqlPackages.GetProviderManager_RemoteDb (owner, executionOptions, sqlExecutionStep
                                                     , queryStatePerExecution);

        ExpressionUtility.CheckParametersMinMaxForFunction (owner, executionOptions
                                                           , providerManager, "itgenpse295", arguments, 1, 1, "FileSize");

        // A missing file gives null, which the query sees as empty.
        return GetFileInfoWhenExists (owner, executionOptions, arguments)
                   ?.Length;
    }

    /// <summary>
    /// Moment a file was last changed, in UTC, or nothing when the file does not exist.
    /// </summary>
    public static object FileModifiedUtc (GlobalState owner
                                        , ExecutionOptions executionOptions
                                        , SqlExecutionStep sqlExecutionStep
                                        , SparseArrayPool sparseArrayPool
                                        , IQueryStatePerExecution queryStatePerExecution
                                        , System.Collections.Generic.Dictionary<string, object> arguments
                                        , IDataProvider callingProvider
                                        , object tag)
    {
        IProviderManager providerManager
            = DefaultPSqlPackages.GetProviderManager_RemoteDb (owner, executionOptions, sqlExecutionStep
                                                     , queryStatePerExecution);

        ExpressionUtility.CheckParametersMinMaxForFunction (owner, executionOptions
                                                           , providerManager, "itgenpse296", arguments, 1, 1, "FileModifiedUtc");

        // A missing file gives null, which the query sees as empty.
        return GetFileInfoWhenExists (owner, executionOptions, arguments)
                   ?.LastWriteTimeUtc;
    }

    /// <summary>
    /// File information of the file named, or nothing when there is none.
    /// </summary>
    private static System.IO.FileInfo? GetFileInfoWhenExists (GlobalState owner
                                                            , ExecutionOptions executionOptions
                                                            , System.Collections.Generic.Dictionary<string, object> arguments)
    {
        string filePath = ExpressionUtility.GetStringValue (owner, executionOptions
                                                           , arguments, ParameterNameFilePath);

        CheckOsAccessAllowed (owner, executionOptions, filePath);

        var fileInfo = new System.IO.FileInfo (filePath);

        // A missing file is not an error here. The callers report it as an empty value.
        if (!fileInfo.Exists)
        {
            return null;
        }

        return fileInfo;
    }

    /// <summary>
    /// Hash of the contents of a file, as lower-case hexadecimal text.
    /// </summary>
    public static object FileHash (GlobalState owner
                                 , ExecutionOptions executionOptions
                                 , SqlExecutionStep sqlExecutionStep
                                 , SparseArrayPool sparseArrayPool
                                 , IQueryStatePerExecution queryStatePerExecution
                                 , System.Collections.Generic.Dictionary<string, object> arguments
                                 , IDataProvider callingProvider
                                 , object tag)
    {
        IProviderManager providerManager
            = DefaultPSqlPackages.GetProviderManager_RemoteDb (owner, executionOptions, sqlExecutionStep
                                                     , queryStatePerExecution);

        ExpressionUtility.CheckParametersMinMaxForFunction (owner, executionOptions
                                                           , providerManager, "itgenpse297", arguments, 1, 2, "FileHash");

        string filePath = ExpressionUtility.GetStringValue (owner, executionOptions
                                                           , arguments, ParameterNameFilePath);

        CheckOsAccessAllowed (owner, executionOptions, filePath);

        string? algorithmName = ExpressionUtility.GetValue<string> (owner, executionOptions
                                                                   , arguments, ParameterNameAlgorithm
                                                                   , false);

        // A missing or empty name falls back to SHA-256.
        if (String.IsNullOrEmpty (algorithmName))
        {
            algorithmName = DEFAULT_HASH_ALGORITHM;
        }

        // The algorithm name is checked only after the file is known to exist.
        if (!FileBasicUtility.CheckFileExists (owner, executionOptions
                                              , filePath))
        {
            ThrowFileDoesNotExist (owner, executionOptions, "itgenpse351"
                                  , filePath);
        }

        byte[] hash;

        Exception? reading = null;
        long?      sizeMoved = null;

        try
        {
            using HashAlgorithm algorithm = CreateHashAlgorithm (owner, executionOptions
                                                               , algorithmName);

            using System.IO.FileStream fileStream
                = new System.IO.FileStream (filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read
                                          , System.IO.FileShare.ReadWrite);

            hash        = algorithm.ComputeHash (fileStream);
            // The position after hashing is the number of bytes read. It is registered with the
            // read, and stays null when the read failed.
            sizeMoved   = fileStream.Position;
        }
        catch (Exception exce)
        {
            reading = exce;
            throw;
        }
        finally
        {
            // The read is registered whether it succeeded or failed.
            ManagedFilesUtility.RegisterFileAction (owner
                                                   , executionOptions
                                                   , ManagedFileStoreAction.Read
                                                   , ManagedFileTypes.Other
                                                   , "itgenpse585"
                                                   , filePath
                                                   , sizeMoved
                                                   , null
                                                   , false
                                                   , reading);
        }

        // Each byte becomes two characters. For example, SHA-256 gives 32 bytes and 64 characters.
        var textBuilder = new System.Text.StringBuilder (hash.Length * 2);

        foreach (byte hashByte in hash)
        {
            // "x2" writes lower case and keeps a leading zero. For example, byte 10 becomes "0a".
            textBuilder.Append (hashByte.ToString ("x2", CultureInfo.InvariantCulture));
        }

        return textBuilder.ToString ();
    }

    /// <summary>
    /// Hash algorithm with the name supplied.
    /// </summary>
    private static HashAlgorithm CreateHashAlgorithm (GlobalState owner
                                                    , ExecutionOptions executionOptions
                                                    , string algorithmName)
    {
        // Hyphens are removed and the name is upper-cased. 'sha-256', 'SHA256' and 'Sha-256'
        // therefore all select SHA-256, while other spellings are refused.
        switch (algorithmName.Replace ("-", String.Empty).ToUpperInvariant ())
        {
            case "SHA256":
                return SHA256.Create ();

            case "SHA1":
                return SHA1.Create ();

            case "SHA512":
                return SHA512.Create ();

            case "MD5":
                return MD5.Create ();

            default:
                throw new ValidationException (owner, executionOptions
                                              , "itgenpse305"
                                              ,
                                              StringifyFormat.FormatSafe (Helpers.Translations.GetTranslationOfKey (owner
                                                                                                            , executionOptions
                                                                                                            , "fenladex_pse305_msg_par1")
                                                                         , algorithmName)
                                              , Helpers.Translations.GetTranslationOfKey (owner
                                                                                , executionOptions
                                                                                , "fenladex_pse305_hint")
                                              , naturalKey: algorithmName);
        }
    }

    /// <summary>
    /// Value of an environment variable, or nothing when it is not set.
    /// </summary>
    public static object GetEnv (GlobalState owner
                               , ExecutionOptions executionOptions
                               , SqlExecutionStep sqlExecutionStep
                               , SparseArrayPool sparseArrayPool
                               , IQueryStatePerExecution queryStatePerExecution
                               , System.Collections.Generic.Dictionary<string, object> arguments
                               , IDataProvider callingProvider
                               , object tag)
    {
        IProviderManager providerManager
            = DefaultPSqlPackages.GetProviderManager_RemoteDb (owner, executionOptions, sqlExecutionStep
                                                     , queryStatePerExecution);

        ExpressionUtility.CheckParametersMinMaxForFunction (owner, executionOptions
                                                           , providerManager, "itgenpse298", arguments, 1, 1, "GetEnv");

        string name = ExpressionUtility.GetStringValue (owner, executionOptions
                                                       , arguments, ParameterNameName);

        CheckOsAccessAllowed (owner, executionOptions, name);

        // The lookup reads the environment of the product itself, not one set for run. An unset
        // variable gives null.
        return System.Environment.GetEnvironmentVariable (name);
    }

    /// <summary>
    /// Full file name and path of a program as it would be found along the search path, or nothing when
    /// it is not there.
    /// </summary>
    public static object Which (GlobalState owner
                              , ExecutionOptions executionOptions
                              , SqlExecutionStep sqlExecutionStep
                              , SparseArrayPool sparseArrayPool
                              , IQueryStatePerExecution queryStatePerExecution
                              , System.Collections.Generic.Dictionary<string, object> arguments
                              , IDataProvider callingProvider
                              , object tag)
    {
        IProviderManager providerManager
            = DefaultPSqlPackages.GetProviderManager_RemoteDb (owner, executionOptions, sqlExecutionStep
                                                     , queryStatePerExecution);

        ExpressionUtility.CheckParametersMinMaxForFunction (owner, executionOptions
                                                           , providerManager, "itgenpse299", arguments, 1, 1, "Which");

        string executable = ExpressionUtility.GetStringValue (owner, executionOptions
                                                             , arguments, ParameterNameExecutable);

        CheckOsAccessAllowed (owner, executionOptions, executable);

        // A name which holds a directory separator is taken as a path and checked directly,
        // without searching.
        if (executable.IndexOfAny (new[]
                                   {
                                       System.IO.Path.DirectorySeparatorChar,
                                       System.IO.Path.AltDirectorySeparatorChar
                                   }) >= 0)
        {
            // When part of a path was supplied, no search is made along the path: the file either exists
            // or it does not.
            return FileBasicUtility.CheckFileExists (owner, executionOptions
                                                    , executable)
                       ? System.IO.Path.GetFullPath (executable)
                       : null;
        }

        // Extensions are gathered once, before the search. Each directory then tries them all
        // before the next directory is tried.
        string[] extensions = GetExecutableExtensions (owner, executionOptions, executable);

        string? pathValue = System.Environment.GetEnvironmentVariable ("PATH");

        var directories = new System.Collections.Generic.List<string> ();

        // The current directory is searched first, followed by the directories of the search path.
        directories.Add (System.Environment.CurrentDirectory);

        if (!String.IsNullOrEmpty (pathValue))
        {
            // Empty entries, for example from a trailing separator, are dropped so they are not
            // searched as the current directory a second time.
            directories.AddRange (pathValue.Split (System.IO.Path.PathSeparator
                                                 , StringSplitOptions.RemoveEmptyEntries));
        }

        foreach (string directory in directories)
        {
            foreach (string extension in extensions)
            {
                string candidate;

                try
                {
                    // Quotation marks around a directory on the search path are removed before the
                    // file name is joined to it.
                    candidate = System.IO.Path.Combine (directory.Trim ('"'), executable + extension);
                }
                catch (ArgumentException)
                {
                    // A directory on the search path which is not a valid path at all.
                    continue;
                }

                if (FileBasicUtility.CheckFileExists (owner, executionOptions
                                                     , candidate))
                {
                    return candidate;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Extensions to try for a program name: the empty extension, followed by those of the environment
    /// variable PATHEXT when the name has no extension of its own.
    /// </summary>
    private static string[] GetExecutableExtensions (GlobalState owner
                                                   , ExecutionOptions executionOptions
                                                   , string executable)
    {
        // The empty extension comes first, so an exact match wins. For example, for 'git' with
        // PATHEXT '.COM;.EXE', each directory tries git, git.COM and git.EXE in that order.
        var extensions = new System.Collections.Generic.List<string> { string.Empty };

        // A name which already has an extension is tried only as it stands.
        if (!String.IsNullOrEmpty (System.IO.Path.GetExtension (executable)))
        {
            return extensions.ToArray ();
        }

        string? pathExtensions = System.Environment.GetEnvironmentVariable ("PATHEXT");

        if (!String.IsNullOrEmpty (pathExtensions))
        {
            extensions.AddRange (pathExtensions.Split (System.IO.Path.PathSeparator
                                                     , StringSplitOptions.RemoveEmptyEntries));
        }

        return extensions.ToArray ();
    }

    /// <summary>
    /// Join up to four parts into one path, with the directory separator of the platform.
    /// </summary>
    public static object PathCombine (GlobalState owner
                                    , ExecutionOptions executionOptions
                                    , SqlExecutionStep sqlExecutionStep
                                    , SparseArrayPool sparseArrayPool
                                    , IQueryStatePerExecution queryStatePerExecution
                                    , System.Collections.Generic.Dictionary<string, object> arguments
                                    , IDataProvider callingProvider
                                    , object tag)
    {
        IProviderManager providerManager
            = DefaultPSqlPackages.GetProviderManager_RemoteDb (owner, executionOptions, sqlExecutionStep
                                                     , queryStatePerExecution);

        ExpressionUtility.CheckParametersMinMaxForFunction (owner, executionOptions
                                                           , providerManager, "itgenpse300", arguments, 1, 4, "PathCombine");

        string first = ExpressionUtility.GetStringValue (owner, executionOptions
                                                        , arguments, ParameterNamePath1);

        CheckOsAccessAllowed (owner, executionOptions, first);

        string result = first;

        foreach (string name in new[]
                                 {
                                     ParameterNamePath2,
                                     ParameterNamePath3,
                                     ParameterNamePath4
                                 })
        {
            string? part = ExpressionUtility.GetValue<string> (owner, executionOptions
                                                              , arguments, name, false);

            // Empty parts are skipped, so leaving out path2 while giving path3 still joins path1
            // and path3.
            if (!String.IsNullOrEmpty (part))
            {
                // Path.Combine drops what came before when a later part is rooted. For example,
                // combining a with /b gives /b.
                result = System.IO.Path.Combine (result, part);
            }
        }

        return result;
    }

    /// <summary>
    /// Absolute path of the path supplied, resolving a relative path against the working directory
    /// of the product.
    /// </summary>
    public static object PathFull (GlobalState owner
                                 , ExecutionOptions executionOptions
                                 , SqlExecutionStep sqlExecutionStep
                                 , SparseArrayPool sparseArrayPool
                                 , IQueryStatePerExecution queryStatePerExecution
                                 , System.Collections.Generic.Dictionary<string, object> arguments
                                 , IDataProvider callingProvider
                                 , object tag)
    {
        IProviderManager providerManager
            = DefaultPSqlPackages.GetProviderManager_RemoteDb (owner, executionOptions, sqlExecutionStep
                                                     , queryStatePerExecution);

        ExpressionUtility.CheckParametersMinMaxForFunction (owner, executionOptions
                                                           , providerManager, "itgenpse301", arguments, 1, 1, "PathFull");

        string path = ExpressionUtility.GetStringValue (owner, executionOptions
                                                       , arguments, ParameterNamePath);

        CheckOsAccessAllowed (owner, executionOptions, path);

        // A relative path is resolved against the current directory of the product.
        return System.IO.Path.GetFullPath (path);
    }

    /// <summary>
    /// Hand a file to the program associated with it, as double-clicking it would.
    /// </summary>
    public static void OpenFile (GlobalState owner
                               , ExecutionOptions executionOptions
                               , SqlExecutionStep sqlExecutionStep
                               , SparseArrayPool sparseArrayPool
                               , IQueryStatePerExecution queryStatePerExecution
                               , System.Collections.Generic.Dictionary<string, object> arguments
                               , IDataProvider callingProvider
                               , object tag)
    {
        IProviderManager providerManager
            = DefaultPSqlPackages.GetProviderManager_RemoteDb (owner, executionOptions, sqlExecutionStep
                                                     , queryStatePerExecution);

        ExpressionUtility.CheckParametersMinMaxForFunction (owner, executionOptions
                                                           , providerManager, "itgenpse302", arguments, 1, 1, "OpenFile");

        string filePath = ExpressionUtility.GetStringValue (owner, executionOptions
                                                           , arguments, ParameterNameFilePath);

        CheckOsAccessAllowed (owner, executionOptions, filePath);

        if (!FileBasicUtility.CheckFileExists (owner, executionOptions
                                              , filePath))
        {
            // The file is checked first, so a missing file is reported by name instead of through
            // the shell.
            ThrowFileDoesNotExist (owner, executionOptions, "itgenpse352"
                                  , filePath);
        }

        StartThroughShell (owner, executionOptions, filePath);
    }

    /// <summary>
    /// Hand a URL to the default browser.
    /// </summary>
    public static void OpenUrl (GlobalState owner
                              , ExecutionOptions executionOptions
                              , SqlExecutionStep sqlExecutionStep
                              , SparseArrayPool sparseArrayPool
                              , IQueryStatePerExecution queryStatePerExecution
                              , System.Collections.Generic.Dictionary<string, object> arguments
                              , IDataProvider callingProvider
                              , object tag)
    {
        IProviderManager providerManager
            = DefaultPSqlPackages.GetProviderManager_RemoteDb (owner, executionOptions, sqlExecutionStep
                                                     , queryStatePerExecution);

        ExpressionUtility.CheckParametersMinMaxForFunction (owner, executionOptions
                                                           , providerManager, "itgenpse303", arguments, 1, 1, "OpenUrl");

        string url = ExpressionUtility.GetStringValue (owner, executionOptions
                                                      , arguments, ParameterNameUrl);

        CheckOsAccessAllowed (owner, executionOptions, url);

        // The URL is not checked here. It goes to the shell as it stands.
        StartThroughShell (owner, executionOptions, url);
    }

    /// <summary>
    /// Hand a program or a document to the operating system, such that the association decides how
    /// to deal with it.
    /// </summary>
    private static void StartThroughShell (GlobalState owner
                                         , ExecutionOptions executionOptions
                                         , string target)
    {
        try
        {
            ProcessStartInfo startInfo = new ProcessStartInfo (target)
                                         {
                                             UseShellExecute = true,
                                             ErrorDialog = false
                                         };

            using System.Diagnostics.Process? process = System.Diagnostics.Process.Start (startInfo);
        }
        catch (Exception exce)
        {
            // Any failure of the shell start becomes one validation error naming the target, with
            // the original attached as the inner exception.
            throw new ValidationException (owner, executionOptions
                                          , "itgenpse309"
                                          ,
                                          StringifyFormat.FormatSafe (Helpers.Translations.GetTranslationOfKey (owner
                                                                                                        , executionOptions
                                                                                                        , "fenladex_pse309_msg_par1")
                                                                     , target)
                                          , Helpers.Translations.GetTranslationOfKey (owner
                                                                            , executionOptions
                                                                            , "fenladex_pse309_hint")
                                          , naturalKey: target
                                          , innerException: exce);
        }
    }
}
