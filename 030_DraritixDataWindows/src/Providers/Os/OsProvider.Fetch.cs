/*
 * Serves fetches for a set of built-in virtual tables by switching on the lower-cased table name
 * of the requested data container: a file listing, the in-memory file action log, binary and text
 * file contents, regex and CSV splitting of a text parameter, file metadata and a directory
 * listing. Each handled case validates its parameters, declares its columns in order and attaches
 * one partition named DEFAULT whose rows match those columns by position. A FetchContext carries
 * the owner, options, parameters and sparse array pool to the row factory methods used as Select
 * projections. Unknown names go to the base provider, and every handled table is audited before
 * returning.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Os;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Draritix.Data.Windows.Providers.Os
{
    /// <summary>OS access provider.</summary>
    public partial class OsProvider : GenericServiceDataProvider
    {
        /// <summary>
        /// Returns the status together with the result set built by the matched case; fetchSingle,
        /// fetchCountFirst, pagingSteps, fetchCount and queryObject are only forwarded to the base
        /// provider in the default case.
        /// </summary>
        protected override (ActionResultStatus, YieldedResultSet) FetchYieldUnfilteredInternal (
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            EntityFieldCollection entityFields,
            QueryObject        queryObject,
            ParameterList      parameters,
            bool               fetchSingle = false,
            bool               fetchCountFirst = false,
            int                pagingSteps = 0,
            bool               fetchCount = false)
        {
            // The context is filled field by field so its methods, such as CreateStringRow and
            // CreateListRow, can be handed to Select as method groups and still reach the owner,
            // options and parameters.
            FetchContext context = new FetchContext();
            context.owner            = owner;
            context.executionOptions = executionOptions;
            context.parameters       = parameters;

            // Checked before any parameter or path is read, so a disallowed caller gets no file
            // system access, not even an existence test.
            EnsureOsAccessAllowed(owner, executionOptions);

            // Rejected here because the fields are dereferenced just below to obtain the full
            // qualified name used for the metadata lookup.
            if (entityFields == null)
            {
                throw new DraritixSystemException(owner, executionOptions,
                    "itgenopr001",
                    "The list of fields to retrieve is missing.");
            }

            // dataContainer may be null when the name is unknown; resourceName is then null and
            // the switch falls to the base provider.
            ObjectDefinition        dataContainer = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).
                                                                            GetObjectDefinitionByName(
                                                                                owner, executionOptions, sqlExecutionStep,
                                                                                entityFields.GetFullQualifiedName(owner, executionOptions));

            // Stored on the context before the switch, so both the row factory methods and the
            // cases that call CreateWithPooling directly draw rows from this same pool.
            SparseArrayPool sparseArrayPool = executionOptions.GetSparseArrayObjectPool();
            context.sparseArrayPool = sparseArrayPool;

            // Table names are matched in lower case, so the case labels must be lower case to
            // match.
            string              resourceName    = dataContainer?.TableName.ToLower();
            // Declared without values; the compiler requires each handled case to assign both this
            // and yieldedResultSet, or to throw, before its break.
            ActionResultStatus  actionResult;
            YieldedResultSet    yieldedResultSet;

            // A null resourceName matches none of the constant labels, so it lands in the default
            // branch.
            switch (resourceName)
            {
                /*
                 * files
                 */

                case "files":
                {
                    // A missing parameter list is a system error, while a missing path below is a
                    // validation error carrying a translated user message.
                    if (parameters == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions,
                            "itgenopr002",
                            "Parameters missing.");
                    }

                    // The path is converted to text first, so a non-string parameter value is
                    // accepted as long as it converts.
                    string  path                      = DataBasicUtility.ConvertToString(owner, executionOptions, parameters.GetValueOrDefault(owner, executionOptions, PathName));

                    // Null and empty are both rejected; a path made only of whitespace passes this
                    // check and reaches ListDirectoryFiles.
                    if (string.IsNullOrEmpty(path))
                    {
                        throw new ValidationException(owner, executionOptions,
                            "itgenrest007",
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_rest004_user_message"));
                    }

                    // Optional.
                    string  searchPattern               = DataBasicUtility.ConvertToString(owner, executionOptions, parameters.GetValueOrDefault(owner, executionOptions, SearchPatternName));
                    // Kept nullable so that an absent flag stays distinct from an explicit false
                    // when handed to ListDirectoryFiles.
                    bool?   allDirectories              = DataUtility.ConvertToBoolean(owner, executionOptions, parameters.GetValueOrDefault(owner, executionOptions, AllDirectoriesName));
                    bool?   ignoreUnauthorizedException = DataUtility.ConvertToBoolean(owner, executionOptions, parameters.GetValueOrDefault(owner, executionOptions, IgnoreUnauthorizedExceptionName));
                    bool?   ignoreCase                  = DataUtility.ConvertToBoolean(owner, executionOptions, parameters.GetValueOrDefault(owner, executionOptions, IgnoreCaseName));

                    // Null optional flags are passed through as null, leaving their defaults to
                    // ListDirectoryFiles.
                    string[] allFiles = ListDirectoryFiles(owner, executionOptions,
                        path, searchPattern, allDirectories, ignoreUnauthorizedException, ignoreCase);

                    ( int                        maxParallelism,
                                                 _ ) = GetMaximumNumberPartitionWorkers(owner, executionOptions);

                    // The result set pages with this provider's PageSize and allows up to
                    // maxParallelism workers; the second value of the tuple is not needed here and
                    // is discarded.
                    yieldedResultSet = new YieldedResultSet(owner, executionOptions, Manager, PageSize, maxParallelism);

                    // Capacity 1 matches the single column added below.
                    yieldedResultSet.Fields = new DatabaseColumnDefinitionCollection(1);

                    // Each Add uses columnOffset++ as the ordinal, so the first column gets 0, the
                    // next 1, and so on; the Add order is the position order the rows must follow.
                    int columnOffset = 0;

                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOffset++, FilePathName, "string", "varchar2"));

                    // Each listed path becomes one single-cell row through CreateStringRow. The
                    // Select runs only when the rows are enumerated, but the listing itself has
                    // already been taken above.
                    yieldedResultSet.Data = new[] { new PartitionData(owner, executionOptions, DataContainerId, Abbreviation, "DEFAULT", this, allFiles.Select(context.CreateStringRow).ToAsyncEnumerable()) };

                    // Reached only when ListDirectoryFiles returned without throwing.
                    actionResult = ActionResultStatus.Successful;

                    break;
                }

                /*
                 * file actions
                 */

                case FileActionsTableName:
                {
                    // The file action log takes no arguments; passing any parameter list, even an
                    // empty one, is rejected.
                    if (parameters != null)
                    {
                        // Thrown for any non-null list, since only a null list means no arguments
                        // were given.
                        throw new DraritixSystemException(owner, executionOptions,
                            "itgenopr003",
                            "Parameters not supported.");
                    }

                    ( int                        maxParallelism,
                                                 _ ) = GetMaximumNumberPartitionWorkers(owner, executionOptions);

                    // Built only after the parameter check, so a rejected call creates no result
                    // set.
                    yieldedResultSet = new YieldedResultSet(owner, executionOptions, Manager, PageSize, maxParallelism);

                    // Capacity 8 matches the eight Add calls. The Select over FileActions further
                    // down runs when the rows are enumerated, so rows reflect the log's entries at
                    // consumption time.
                    yieldedResultSet.Fields = new DatabaseColumnDefinitionCollection(8);

                    int columnOffset = 0;

                    // ActionName is the only column declared non-nullable; the other seven accept
                    // null.
                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOffset++, ActionName, "string", "varchar2", nullable: false));
                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOffset++, FilePathSourceName, "string", "varchar2"));
                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOffset++, FilePathTargetName, "string", "varchar2"));
                    // StartTimeName uses datetime for both the logical and the database type,
                    // unlike the string columns, which map to varchar2.
                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOffset++, StartTimeName, "datetime", "datetime"));
                    // The duration is declared as int32 in milliseconds, going by its column name.
                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOffset++, DurationMsName, "int32", "int32"));
                    // Exposed as a boolean but stored with a varchar database type.
                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOffset++, HasExceptionName, "boolean", "varchar"));
                    // The exception code and message columns follow HasExceptionName and are
                    // expected to be null when no exception was recorded.
                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOffset++, ExceptionCodeName, "string", "varchar2"));
                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOffset++, ExceptionMessageName, "string", "varchar2"));

                    // Rows come from the in-memory FileActions log; the eight columns above must
                    // stay in the order CreateFileActionRow fills them.
                    yieldedResultSet.Data = new[] { new PartitionData(owner, executionOptions, DataContainerId, Abbreviation, "DEFAULT", this, FileActions.Select(context.CreateFileActionRow).ToAsyncEnumerable()) };

                    // The status does not depend on the log's content; an empty log still succeeds
                    // with zero rows.
                    actionResult = ActionResultStatus.Successful;

                    break;
                }

                /*
                 * file binary content
                 */

                case ReadFileName:
                {
                    // Checked before the path, so a null list throws itgenopr004 rather than the
                    // validation error below.
                    if (parameters == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions,
                            "itgenopr004",
                            "Parameters missing.");
                    }

                    // The path is read from the same PathName parameter that the files and
                    // text-read cases use.
                    string  filePath                  = DataBasicUtility.ConvertToString(owner, executionOptions, parameters.GetValueOrDefault(owner, executionOptions, PathName));

                    // Null and empty paths are both rejected with a translated user message before
                    // any file access.
                    if (string.IsNullOrEmpty(filePath))
                    {
                        throw new ValidationException(owner, executionOptions,
                            "itgenrest001",
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_rest001_user_message"));
                    }

                    // Optional.
                    bool    ignoreErrors                = DataUtility.ConvertToBoolean(owner, executionOptions, parameters.GetValueOrDefault(owner, executionOptions, IgnoreErrorsName)) ?? false;

                    ( int                        maxParallelism,
                                                 _ ) = GetMaximumNumberPartitionWorkers(owner, executionOptions);

                    // Created before the existence check, so even a missing file ignored through
                    // IgnoreErrors yields a result set with both columns defined.
                    yieldedResultSet = new YieldedResultSet(owner, executionOptions, Manager, PageSize, maxParallelism);

                    yieldedResultSet.Fields = new DatabaseColumnDefinitionCollection(2);

                    int columnOffset = 0;

                    // Column 0 holds the path and column 1 the content; the row built below
                    // supplies the path first and then the bytes in the same order.
                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOffset++, FilePathName, "string", "varchar2"));
                    // Declared as byte[] with blob storage, so the content reaches callers
                    // undecoded.
                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOffset++, FileContents, "byte[]", "blob"));

                    // A named constant makes the meaning of the false argument readable at the
                    // call site.
                    const bool checkDirectory = false;
                    // checkDirectory false means a directory at this path counts as not existing
                    // and goes to the missing-file branch.
                    if(FileBasicUtility.CheckFileExists(owner, executionOptions, filePath, checkDirectory))
                    {
                        // The read is outside the IgnoreErrors handling, so a file that exists but
                        // cannot be read, for example because it is locked or removed after the
                        // check, throws even when IgnoreErrors is true.
                        byte[] fileBytes = FileBasicUtility.ReadAllBytesFromFile(owner, executionOptions, filePath);

                        // Set only after the read returned, so a failing read never reports
                        // success.
                        actionResult = ActionResultStatus.Successful;

                        // The whole file is loaded into memory as one blob cell; the file path is
                        // the first column.
                        yieldedResultSet.Data = new[] { new PartitionData(owner, executionOptions, DataContainerId, Abbreviation, "DEFAULT", this, new ISparseArray[] {

                                               // first row
                                               SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool, filePath, fileBytes, true) }.ToAsyncEnumerable()) };
                    }
                    else
                    {
                        // Defaults to false when the parameter is absent or null, through the ??
                        // false above.
                        if (ignoreErrors)
                        {
                            // A missing file counts as success in this mode, so callers must
                            // inspect the null content cell to detect it.
                            actionResult = ActionResultStatus.Successful;

                            // With IgnoreErrors a missing file still yields one row, holding the
                            // path and a null content cell, so callers can tell which file was
                            // absent.
                            yieldedResultSet.Data = new[] { new PartitionData(owner, executionOptions, DataContainerId, Abbreviation, "DEFAULT", this, new ISparseArray[] {

                                                   // first row
                                                   SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool, filePath, null, false) }.ToAsyncEnumerable()) };
                        }
                        else
                        {
                            // The file path is inserted into the translated message through
                            // FormatSafe, so the user sees which file was not found.
                            throw new ValidationException(owner, executionOptions,
                            "itgenopr005",
                            StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_file_not_found_par1"), filePath));
                        }
                    }

                    // Both branches that reach this point have assigned the status and the data.
                    break;
                }

                /*
                 * file text content
                 */

                case ReadFileText:
                {
                    // Created before the parameter checks; the fetch context acts as factory so
                    // rows it yields come from the same sparse array pool.
                    FileLineReader reader = new FileLineReader();
                    // The context acts as the reader's row factory, so rows it produces use the
                    // context's pool, owner and options.
                    reader.Factory = context;

                    // Checked after the reader is created, so a null list throws itgenopr006
                    // before any reader field besides Factory is set.
                    if (parameters == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions,
                            "itgenopr006",
                            "Parameters missing.");
                    }

                    // The path is stored directly on the reader, which uses it later when the
                    // lines are enumerated.
                    reader.filePath = DataBasicUtility.ConvertToString(owner, executionOptions, parameters.GetValueOrDefault(owner, executionOptions, PathName));

                    // Null and empty paths are rejected with a translated message, as in the
                    // binary read.
                    if (string.IsNullOrEmpty(reader.filePath))
                    {
                        throw new ValidationException(owner, executionOptions,
                            "itgenrest003",
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_rest003_user_message"));
                    }

                    // Optional.
                    string  encodingName              = parameters.GetValueOrDefault<string>(owner, executionOptions, EncodingName);

                    // Only a non-empty encoding name is looked up; null and empty both fall to the
                    // default in the else branch.
                    if(!string.IsNullOrEmpty(encodingName))
                    {
                        try
                        {
                            // An unknown encoding name surfaces as ArgumentException, which is
                            // converted below into a validation error.
                            reader.encoding = StringifyFormat.GetEncoding(owner, executionOptions, encodingName);
                        }
                        catch
                            (ArgumentException ex)
                        {
                            // The original ArgumentException is kept as the inner exception, and
                            // the rejected name is inserted into the translated message.
                            throw new ValidationException
                                (owner, executionOptions,
                                 "itgenrest005",
                                 StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_rest005_user_message_par1"), encodingName),
                                 null, null, null, ex);
                        }
                    }
                    else
                    {
                        // Without an explicit encoding the file is read as UTF-8 and no byte order
                        // mark is expected.
                        reader.encoding = EncodingUtility.Utf8NoBom;
                    }


                    // Defaults to false when the parameter is absent, through ?? false.
                    bool    ignoreErrors              = DataUtility.ConvertToBoolean(owner, executionOptions, parameters.GetValueOrDefault(owner, executionOptions, IgnoreErrorsName)) ?? false;

                    // Set before the existence check; only the missing-file branch without
                    // IgnoreErrors overrides it.
                    actionResult = ActionResultStatus.Successful;

                    ( int                        maxParallelism,
                                                 _ ) = GetMaximumNumberPartitionWorkers(owner, executionOptions);

                    // Created before the existence check, so both the found and the
                    // ignored-missing paths share the same column layout.
                    yieldedResultSet = new YieldedResultSet(owner, executionOptions, Manager, PageSize, maxParallelism);

                    // Capacity 2 matches the path and content columns.
                    yieldedResultSet.Fields = new DatabaseColumnDefinitionCollection(2);

                    int columnOffset = 0;

                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOffset++, FilePathName, "string", "varchar2"));
                    // Unlike the binary read, content is declared as a string stored as clob and
                    // is decoded with the chosen encoding.
                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOffset++, FileContents, "string", "clob"));

                    const bool checkDirectory = false;
                    // Lines are read lazily by the reader when the rows are enumerated, so read
                    // errors surface during consumption and not here.
                    if(FileBasicUtility.CheckFileExists(owner, executionOptions, reader.filePath, checkDirectory))
                    {
                        // Range(0, 1) calls EnumerateFileLines once, with argument 0, and
                        // SelectMany flattens whatever rows that call yields into the partition.
                        yieldedResultSet.Data = new[] { new PartitionData(owner, executionOptions, DataContainerId, Abbreviation, "DEFAULT", this,

                                               // single row
                                               Enumerable.Range(0, 1).SelectMany(reader.EnumerateFileLines).ToAsyncEnumerable()) };
                    }
                    else
                    {
                        // Defaults to false, so without an explicit IgnoreErrors a missing file
                        // returns Error instead of a row.
                        if (ignoreErrors)
                        {
                            // Repeats the value set before the existence check, so the status is
                            // unchanged here.
                            actionResult = ActionResultStatus.Successful;

                            yieldedResultSet.Data = new[] { new PartitionData(owner, executionOptions, DataContainerId, Abbreviation, "DEFAULT", this, new SparseArray[] {

                                                   // first row
                                                   SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool, reader.filePath, null, false) }.ToAsyncEnumerable()) };
                        }
                        else
                        {
                            // Unlike ReadFile, a missing file without IgnoreErrors returns Error
                            // with no result set instead of throwing; the audit below then
                            // receives a null result set.
                            actionResult     = ActionResultStatus.Error;
                            // Callers must handle a null result set in this branch, since the
                            // returned pair then carries Error with no data.
                            yieldedResultSet = null;
                        }
                    }

                    break;
                }

                /*
                 * regular expression matches
                 */

                case RegexpSplitRowName:
                {
                    // A null list throws itgenopr007 before either the text or the pattern is
                    // read.
                    if (parameters == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions,
                            "itgenopr007",
                            "Parameters missing.");
                    }

                    // The text may be null; it is replaced with an empty string when the matches
                    // are computed, so that case still yields one row.
                    string  textContent       = DataBasicUtility.ConvertToString(owner, executionOptions, parameters.GetValueOrDefault(owner, executionOptions, RowName));
                    string  regularExpression = DataBasicUtility.ConvertToString(owner, executionOptions, parameters.GetValueOrDefault(owner, executionOptions, RegexName));

                    // Only emptiness is checked here; a malformed pattern makes Regex.Matches
                    // throw ArgumentException further down, and that exception leaves this fetch
                    // unconverted.
                    if (string.IsNullOrEmpty(regularExpression))
                    {
                        throw new DraritixSystemException(owner, executionOptions,
                            "itgenopr008",
                            "Regular expression is missing.");
                    }

                    ( int                        maxParallelism,
                                                 _ ) = GetMaximumNumberPartitionWorkers(owner, executionOptions);

                    // Built before the pattern is evaluated, so a pattern error surfaces after the
                    // result set already exists.
                    yieldedResultSet = new YieldedResultSet(owner, executionOptions, Manager, PageSize, maxParallelism);

                    // Capacity 53 is the three fixed columns plus the fifty TEXT_CONTENT columns
                    // added in the loop.
                    yieldedResultSet.Fields = new DatabaseColumnDefinitionCollection(53);

                    int columnOffset = 0;

                    // The first three columns hold the success flag, the input and the pattern,
                    // filled in cells 0 to 2 below.
                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOffset++, "success",            "boolean", "boolean"));
                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOffset++, "input_text",         "string",  "varchar2"));
                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOffset++, "regular_expression", "string",  "varchar2"));

                    // Names are 1-based, TEXT_CONTENT_1 to TEXT_CONTENT_50, occupying cells 3 to
                    // 52.
                    for (int i = 1; i <= 50; ++i)
                    {
                        yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOffset++, $"TEXT_CONTENT_{i}", "string", "clob"));
                    }

                    // ReSharper disable once RedundantNameQualifier
                    System.Text.RegularExpressions.MatchCollection matches = System.Text.RegularExpressions.Regex.Matches(textContent ?? string.Empty, regularExpression);

                    // Sized so the row holds the three leading cells plus one cell per match, for
                    // example 4 matches give 3 + 4 - 1 = 6, which is one short of the last match
                    // cell; the sparse array is still created with 53 columns, matching the 3
                    // fixed plus 50 match columns declared above.
                    int numberMatches = 3 + matches.Count - 1;
                    ISparseArray sparsArray = SparseArray.CreateWithPooling(owner, executionOptions, numberMatches, 53, sparseArrayPool);

                    // Success is true when at least one match was found; with zero matches the row
                    // still carries the input and the pattern and leaves every TEXT_CONTENT column
                    // empty.
                    sparsArray[0] = matches.Count > 0;
                    // The original text is stored, which may be null even though matching used an
                    // empty string.
                    sparsArray[1] = textContent;
                    sparsArray[2] = regularExpression;

                    // Counts the match cells filled so far and also selects the next target cell.
                    int subMatchNumber = 0;

                    foreach (var match in matches.Cast<Match>())
                    {
                        // Only the first 50 matches fit the TEXT_CONTENT_1..50 columns; later
                        // matches are skipped rather than stopping the loop, so Count above still
                        // reports every match.
                        if (subMatchNumber >= 50)
                            continue;

                        if (match.Success)
                        {
                            // Match n, counted from 0, lands in cell 3 + n; for example the third
                            // match, n = 2, goes to cell 5, which is TEXT_CONTENT_3.
                            sparsArray[3 + subMatchNumber] = match.Value;
                        }

                        // Incremented only for matches that were placed, so once it reaches 50
                        // every later match is skipped.
                        ++subMatchNumber;
                    }

                    // The whole regex result is one row, however many matches were found.
                    yieldedResultSet.Data = new[] { new PartitionData(owner, executionOptions, DataContainerId, Abbreviation, "DEFAULT", this, new ISparseArray[] { sparsArray }.ToAsyncEnumerable()) };

                    // Success here only means the split ran; the success column in the row is what
                    // tells whether anything matched.
                    actionResult = ActionResultStatus.Successful;
                    break;
                }

                /*
                 * CSV from text content.
                 */

                case CsvSplitRowName:
                {
                    // A null list throws itgenopr009 before the CSV text is read.
                    if (parameters == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions,
                            "itgenopr009",
                            "Parameter missing.");
                    }
                    // The CSV text is read from the CsvFormat parameter; a null value is handled
                    // by the conditional below rather than rejected.
                    string  textContent       = DataBasicUtility.ConvertToString(owner, executionOptions, parameters.GetValueOrDefault(owner, executionOptions, CsvFormat));
                    // Stays null when the parameter is absent and is handed to SplitCsv as is.
                    int?    maxFieldCount     = DataUtility.ConvertToInt32(owner, executionOptions, parameters.GetValueOrDefault(owner, executionOptions, MaxEntriesPerRowName));

                    // Set before parsing, so a parse that runs lazily during enumeration cannot
                    // change this status.
                    actionResult = ActionResultStatus.Successful;

                    ( int                        maxParallelism,
                                                 _ ) = GetMaximumNumberPartitionWorkers(owner, executionOptions);

                    // The CSV case uses the same page size and worker limit as the other handled
                    // tables.
                    yieldedResultSet = new YieldedResultSet(owner, executionOptions, Manager, PageSize, maxParallelism);

                    // Capacity 50 matches the loop below; unlike the regex case there are no
                    // leading fixed columns, so field n of a line lands in TEXT_CONTENT_n.
                    yieldedResultSet.Fields = new DatabaseColumnDefinitionCollection(50);

                    int columnOffset = 0;

                    for (int i = 1; i <= 50; ++i)
                    {
                        yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOffset++, $"TEXT_CONTENT_{i}", "string", "clob"));
                    }

                    // A null text yields an empty row set instead of calling SplitCsv; the
                    // null-coalescing also covers SplitCsv returning null.
                    IEnumerable<IEnumerable<string>> allRows = (textContent != null
                                      ? textContent.SplitCsv(maxFieldCount)
                                      : null) ?? Array.Empty<string[]>();

                    // Each parsed CSV line becomes one row; only 50 TEXT_CONTENT columns are
                    // declared, so maxFieldCount is what keeps the field count per line in range
                    // when given.
                    yieldedResultSet.Data = new[] { new PartitionData(owner, executionOptions, DataContainerId, Abbreviation, "DEFAULT", this, allRows.Select(context.CreateListRow).ToAsyncEnumerable()) };

                    // The rows are produced when the partition is enumerated, through
                    // CreateListRow, one row per parsed line.
                    break;
                }

                /*
                 * file information
                 */

                case FileInfoName:
                {
                    // A null list throws itgenopr010; an empty path, by contrast, is checked
                    // inside the try below.
                    if (parameters == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions,
                            "itgenopr010",
                            "Parameters missing.");
                    }

                    // A null or empty path is not rejected here; the check in the try lets
                    // IgnoreErrors turn it into an error row.
                    string  filePath          = DataBasicUtility.ConvertToString(owner, executionOptions, parameters.GetValueOrDefault(owner, executionOptions, PathName));
                    // Defaults to false, in which case any failure below rethrows the original
                    // exception.
                    bool    ignoreErrors      = DataUtility.ConvertToBoolean(owner, executionOptions, parameters.GetValueOrDefault(owner, executionOptions, IgnoreErrorsName)) ?? false;

                    // Wrapped in an array so the same per-path code could serve several paths;
                    // today it always holds exactly one.
                    string[] filePaths = new string[] { filePath };

                    ( int                        maxParallelism,
                                                 _ ) = GetMaximumNumberPartitionWorkers(owner, executionOptions);

                    // Created before any file access, so error rows in IgnoreErrors mode use the
                    // same result set.
                    yieldedResultSet = new YieldedResultSet(owner, executionOptions, Manager, PageSize, maxParallelism);

                    // Set before the loop and never changed, so a failure recorded as an error row
                    // still reports success.
                    actionResult = ActionResultStatus.Successful;

                    // Columns come from the container's metadata instead of being built by hand;
                    // dataContainer is non-null here because its table name matched this case.
                    yieldedResultSet.Fields = dataContainer.GetFields(owner, executionOptions, sqlExecutionStep);

                    foreach (string currentPath in filePaths)
                    {
                        // Declared without values so that the try and the ignoring catch must each
                        // assign every one before the row is built.
                        string          fileName;
                        long?           length;
                        string          directoryName;
                        string          extension;
                        DateTime?       creationTime;
                        DateTime?       creationTimeUtc;
                        DateTime?       lastAccessTime;
                        DateTime?       lastAccessTimeUtc;
                        DateTime?       lastWriteTime;
                        DateTime?       lastWriteTimeUtc;
                        bool?           exists;
                        bool?           isReadOnly;
                        FileAttributes? attributes;
                        string          errorCode;
                        string          errorMessage;

                        try
                        {
                            // Checked inside the try so that with IgnoreErrors an empty path
                            // produces an error row with codes instead of aborting the fetch.
                            if (string.IsNullOrEmpty(filePath))
                            {
                                throw new ValidationException(owner, executionOptions,
                                    "itgenrest008",
                                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_rest001_user_message"));
                            }

                            // Constructing FileInfo throws for an empty or malformed path, which
                            // the catch below turns into an error row when IgnoreErrors is set.
                            FileInfo fileInfo = new FileInfo(currentPath);

                            // Length is read only for an existing non-directory entry; FileInfo
                            // reports a missing path with Attributes equal to -1, and reading
                            // Length then would throw.
                            if ((fileInfo.Attributes & FileAttributes.Directory) != FileAttributes.Directory && fileInfo.Attributes != (FileAttributes)(-1))
                            {
                                // Read only for an entry that exists and is not a directory, per
                                // the condition above.
                                length = fileInfo.Length;
                            }
                            else
                            {
                                // Directories and missing paths both report a null length.
                                length = null;
                            }

                            // Name, directory and extension come from the path text even when the
                            // file does not exist.
                            fileName          = fileInfo.Name;
                            directoryName     = fileInfo.DirectoryName;
                            extension         = fileInfo.Extension;
                            creationTime      = fileInfo.CreationTime;
                            creationTimeUtc   = fileInfo.CreationTimeUtc;
                            lastAccessTime    = fileInfo.LastAccessTime;
                            lastAccessTimeUtc = fileInfo.LastAccessTimeUtc;
                            lastWriteTime     = fileInfo.LastWriteTime;
                            lastWriteTimeUtc  = fileInfo.LastWriteTimeUtc;
                            // FileInfo.Exists is false for a directory, so a directory path
                            // reports exists as false while its Directory attribute flag is true.
                            exists            = fileInfo.Exists;
                            // Stored as read; the row later carries its negation in the same
                            // position.
                            isReadOnly        = fileInfo.IsReadOnly;
                            attributes        = fileInfo.Attributes;
                            // Both error fields are null on success, which distinguishes a normal
                            // row from an error row.
                            errorCode         = null;
                            errorMessage      = null;
                        }
                        catch (Exception ex)
                        {
                            // With IgnoreErrors the row keeps whatever can be taken from the path
                            // text alone, marks all metadata null and records the error code and
                            // all messages; otherwise the original exception propagates unchanged.
                            if (ignoreErrors)
                            {
                                // False means a directory at this path is reported as not
                                // existing.
                                const bool checkDirectory = false;

                                // These Path calls work on the text of the path, so they still
                                // yield values when the file system query failed.
                                fileName          = Path.GetFileName(currentPath);
                                length            = null;
                                directoryName     = Path.GetDirectoryName(currentPath);
                                extension         = Path.GetExtension(currentPath);
                                creationTime      = null;
                                creationTimeUtc   = null;
                                lastAccessTime    = null;
                                lastAccessTimeUtc = null;
                                lastWriteTime     = null;
                                lastWriteTimeUtc  = null;
                                // Exists is probed again with the same existence helper the read
                                // cases use, so an error row can still show whether the path is
                                // present.
                                exists            = FileBasicUtility.CheckFileExists(owner, executionOptions, currentPath, checkDirectory);
                                isReadOnly        = null;
                                // With attributes null, the lifted bitwise tests compare null to a
                                // flag, so most flag columns become false, while the NoScrubData
                                // and NotContentIndexed columns, which use !=, become true;
                                // !isReadOnly likewise stays null.
                                attributes        = null;
                                // Falls back to itgenopr022 when the exception carries no message
                                // code of its own.
                                errorCode         = ex.GetMessageCode(owner, executionOptions, "itgenopr022");
                                // Collects the messages of the exception chain into one text for
                                // the error message column.
                                errorMessage      = ex.GetAllMessages(owner, executionOptions, false, null, false, true, true, true);
                            }
                            else
                            {
                                // A bare throw keeps the original exception and its stack trace.
                                throw;
                            }
                        }

                        // The order of these values must match the fields defined for the file
                        // info container, since the row is built by position from GetFields above.
                        object[] values = new object[]
                        {
                            fileName,
                            length,
                            directoryName,
                            extension,
                            creationTime,
                            creationTimeUtc,
                            lastAccessTime,
                            lastAccessTimeUtc,
                            lastWriteTime,
                            lastWriteTimeUtc,
                            exists,
                            !isReadOnly,
                            (attributes & FileAttributes.Archive)           == FileAttributes.Archive,
                            (attributes & FileAttributes.Compressed)        == FileAttributes.Compressed,
                            (attributes & FileAttributes.Device)            == FileAttributes.Device,
                            (attributes & FileAttributes.Directory)         == FileAttributes.Directory,
                            (attributes & FileAttributes.Encrypted)         == FileAttributes.Encrypted,
                            (attributes & FileAttributes.Hidden)            == FileAttributes.Hidden,
                            (attributes & FileAttributes.IntegrityStream)   == FileAttributes.IntegrityStream,
                            (attributes & FileAttributes.Normal)            == FileAttributes.Normal,
                            (attributes & FileAttributes.NoScrubData)       != FileAttributes.NoScrubData,
                            (attributes & FileAttributes.NotContentIndexed) != FileAttributes.NotContentIndexed,
                            (attributes & FileAttributes.Offline)           == FileAttributes.Offline,
                            (attributes & FileAttributes.ReparsePoint)      == FileAttributes.ReparsePoint,
                            (attributes & FileAttributes.SparseFile)        == FileAttributes.SparseFile,
                            (attributes & FileAttributes.System)            == FileAttributes.System,
                            (attributes & FileAttributes.Temporary)         == FileAttributes.Temporary,
                            errorCode,
                            errorMessage
                        };

                        // Assigned inside the loop; with a single path this yields exactly one
                        // row, but more paths would replace earlier rows instead of adding to
                        // them.
                        yieldedResultSet.Data = new[] { new PartitionData(owner, executionOptions, DataContainerId, Abbreviation, "DEFAULT", this, new SparseArray[] {

                                               // single row
                                               SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool, values) }.ToAsyncEnumerable()) };
                    }

                    // FileInfo leaves the loop with exactly one row attached, built from the
                    // single path.
                    break;
                }

                /*
                 * directories
                 */

                case DirectoriesName:
                {
                    // A null list throws itgenopr011 before the path is read.
                    if (parameters == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions,
                            "itgenopr011",
                            "Parameters missing.");
                    }

                    string  filePath         = DataBasicUtility.ConvertToString(owner, executionOptions, parameters.GetValueOrDefault(owner, executionOptions, PathName));

                    // Uses the same translation key as the files case, so both report a missing
                    // path with the same user message.
                    if (string.IsNullOrEmpty(filePath))
                    {
                        throw new ValidationException(owner, executionOptions,
                            "itgenrest004",
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_rest004_user_message"));
                    }

                    // The pattern may be null or empty, which the listing call below replaces with
                    // "*".
                    string  searchPattern    = DataBasicUtility.ConvertToString(owner, executionOptions, parameters.GetValueOrDefault(owner, executionOptions, SearchPatternName));
                    // Not nullable, unlike the files case; an absent flag becomes false and lists
                    // only the top level.
                    bool    includeSubFolders = DataUtility.ConvertToBoolean(owner, executionOptions, parameters.GetValueOrDefault(owner, executionOptions, AllDirectoriesName)) ?? false;

                    // An empty or missing search pattern matches every directory; this call throws
                    // for a missing or inaccessible folder, with no unauthorized-access option as
                    // the files table has.
                    string[] allDirectories   = System.IO.Directory.GetDirectories(filePath, searchPattern.IfNullOrEmpty("*"), includeSubFolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);

                    ( int                        maxParallelism,
                                                 _ ) = GetMaximumNumberPartitionWorkers(owner, executionOptions);

                    // Built after the listing, so a missing folder throws before any result set
                    // exists.
                    yieldedResultSet = new YieldedResultSet(owner, executionOptions, Manager, PageSize, maxParallelism);

                    yieldedResultSet.Fields = new DatabaseColumnDefinitionCollection(1);

                    int columnOffset = 0;

                    // The column name is a literal rather than a shared constant, so callers must
                    // match DIRECTORY_PATH exactly.
                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOffset++, "DIRECTORY_PATH", "string", "varchar2"));

                    // Each directory path becomes one single-cell row through CreateValueRow when
                    // the partition is enumerated.
                    yieldedResultSet.Data = new[] { new PartitionData(owner, executionOptions, DataContainerId, Abbreviation, "DEFAULT", this, allDirectories.Select(context.CreateValueRow).ToAsyncEnumerable()) };

                    actionResult = ActionResultStatus.Successful;

                    break;
                }

                // The base provider receives every original argument unchanged, including the
                // paging and count flags.
                default:
                {
                    // Unknown tables are left to the generic service provider, which does its own
                    // auditing, so this path skips CompleteAudit below.
                    return base.FetchYieldUnfilteredInternal(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount);
                }
            }

            // Every handled table is audited as a fetch, including a failed text read with a null
            // result set.
            Manager.CompleteAudit(owner, executionOptions, yieldedResultSet, this, null, dataContainer?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), "fetch");

            // Returns the pair set by the matched case; for the text read of a missing file
            // without IgnoreErrors this is Error with a null result set.
            return (actionResult, yieldedResultSet);
        }
    }
}
