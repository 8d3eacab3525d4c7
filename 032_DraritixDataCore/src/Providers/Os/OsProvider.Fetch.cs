/*
 * Serves this provider's operating-system tables: listing files and directories, reading a file as
 * bytes or text, describing one file, splitting a string by regular expression or as CSV, and
 * replaying the recorded file actions. FetchYieldUnfilteredInternal first checks file access. It
 * then resolves the table definition from the qualified name of the entity fields and switches on
 * its lower-cased table name. Each branch validates its parameters, declares columns on a
 * YieldedResultSet in the same order as the values in its rows, and wraps those rows as pooled
 * SparseArrays in one "DEFAULT" partition. Unknown tables go to the base class, and all others are
 * audited as a fetch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;

using Draritix.Data.Providers.Os;
using Draritix.Basics;
using System.ComponentModel;
using System.IO;
using System.Text;

namespace Draritix.Data.Core.Providers.Os
{
    /// <summary>
    /// OS provider.
    /// </summary>
    public partial class OsProvider : GenericServiceDataProvider
    {
        /// <summary>
        /// Main method to provide queries.
        /// </summary>
        /// <param name="owner">Container of global invocation scope.</param>
        /// <param name="executionOptions">Execution options which, next to owner, guide the invocation scope.</param>
        /// <param name="sqlExecutionStep">SQL execution step for timing.</param>
        /// <param name="entityFields">Entity fields.</param>
        /// <param name="queryObject">Query object.</param>
        /// <param name="parameters">Query parameters. Can be <c>null</c> if none.</param>
        /// <param name="fetchSingle">If a single row must be returned, else <c>false</c>.</param>
        /// <param name="fetchCountFirst">Fetch count first to use to plan parallel intervals.</param>
        /// <param name="pagingSteps">Count and increment for paging.</param>
        /// <param name="fetchCount">Whether to retrieve the number of results without yielding them.</param>
        /// <returns>Action result status and result set.</returns>
        protected override
            ( ActionResultStatus status
            , YieldedResultSet result
            )
            FetchYieldUnfilteredInternal(GlobalState owner,
                ExecutionOptions executionOptions,
                SqlExecutionStep sqlExecutionStep,
                EntityFieldCollection                            entityFields,
                QueryObject                                      queryObject,
                ParameterList                                    parameters,
                bool                                             fetchSingle,
                bool                                             fetchCountFirst,
                Int32                                            pagingSteps,
                Boolean                                          fetchCount)
        {
            // Runs before any argument check and before the table is known. Every request is
            // therefore refused when file access is not allowed, including the splitting tables
            // that never touch the disk and the tables passed on to the base class.
            EnsureFileAccessAllowed(owner, executionOptions);

            // Checked before the metadata lookup, because the lookup key is built from
            // entityFields. The message is fixed English rather than translated, like the other
            // system errors here and unlike the user-facing validation errors.
            if (entityFields == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgencor001", "The list of fields to retrieve is missing."
                    );
            }            

            // Both locals are assigned by every case that reaches the audit call, or that case
            // throws. The default case returns directly, so definite assignment holds at the
            // return.
            ActionResultStatus actionResultStatus;

            YieldedResultSet yieldedResultSet;

            // Looks up the table definition whose name matches the fully qualified name of the
            // requested fields. If the lookup gives null, the switch expression below is null and
            // control falls to the default case.
            var container
                = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
                    .GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep
                        , entityFields.GetFullQualifiedName(owner, executionOptions)
                      )
                    ;

            // One pool serves every row created in this call. The lambdas below capture it, so
            // deferred row builders still draw from it when the partition is enumerated later.
            var sparseArrayPool
                = executionOptions.GetSparseArrayObjectPool();

            // The table name is lower-cased before it is compared with the key constants, so the
            // casing stored in the metadata does not affect which case runs.
            switch (container?.TableName.ToLower())
            {
                // Lists file paths found by ListDirectoryFiles, with one row and one FilePath
                // column per path.
                case FilesKey:
                {
                    // A missing parameter list is a system error, while a null or empty path below
                    // is a user validation error with a translated message.
                    if (parameters == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgencor002", "Parameters missing.");
                    }

                    var path       = parameters.GetValueOrDefault(owner, executionOptions, PathKey).ConvertToString(owner, executionOptions);
                    
                    if (String.IsNullOrEmpty(path))
                    {
                        throw new ValidationException(owner, executionOptions, "itgenrest007",
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_rest004_user_message"));
                    }

                    // The search pattern and the three flags are optional here. They are converted
                    // and handed unchanged to ListDirectoryFiles, which decides how nulls are
                    // treated.
                    var searchPattern               = parameters.GetValueOrDefault(owner, executionOptions, SearchPatternKey).ConvertToString(owner, executionOptions);
                    var allDirectories              = DataUtility.ConvertToBoolean(owner, executionOptions, parameters.GetValueOrDefault(owner, executionOptions, AllDirectoriesKey));
                    var ignoreUnauthorizedException = DataUtility.ConvertToBoolean(owner, executionOptions, parameters.GetValueOrDefault(owner, executionOptions, IgnoreUnauthorizedExceptionKey));
                    var ignoreCase                  = DataUtility.ConvertToBoolean(owner, executionOptions, parameters.GetValueOrDefault(owner, executionOptions, IgnoreCaseKey));
                    // Only a Select is applied to rawResults below, so each path's SparseArray is
                    // created when the partition is enumerated, not here.
                    var rawResults = ListDirectoryFiles(owner, executionOptions, path, searchPattern, allDirectories, ignoreUnauthorizedException, ignoreCase);

                    // Only the first tuple element, the worker count, is used; it sets the result
                    // set's degree of parallelism.
                    var maxNumberOfWorkers = GetMaximumNumberPartitionWorkers(owner, executionOptions).Item1;

                    // The capacity of 1 matches the single FilePath column added next.
                    yieldedResultSet
                        = new YieldedResultSet(owner, executionOptions, this.Manager, this.PageSize, maxNumberOfWorkers)
                        {
                            Fields
                                = new DatabaseColumnDefinitionCollection(1)
                        }
                        ;

                    // columnIndex++ hands out ordinals 0, 1, 2… in the order the columns are
                    // added. That order must equal each value's position in the row arrays.
                    var columnIndex = 0;

                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnIndex++, FilePath, "string", "varchar2"));

                    yieldedResultSet.Data
                        = new[]
                        {
                            new PartitionData(owner, executionOptions, this.DataContainerId, Abbreviation, "DEFAULT",
                                this, rawResults.Select(
                                        rawResult =>
                                        {
                                            return
                                                SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool,
                                                    new object[] { rawResult } //  0 = file_path
                                                );
                                        }
                                    )
                                .ToAsyncEnumerable()
                            )
                        }
                        ;

                    actionResultStatus = ActionResultStatus.Successful;
                }
                    break;
                
                // Exposes the class's fileActions collection as a table with one row per recorded
                // action. The query takes no parameters and rejects any that are supplied.
                case FileActionsKey:
                {
                    if (parameters != null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgencor003", "Parameters not supported.");
                    }

                    var maxNumberOfWorkers = GetMaximumNumberPartitionWorkers(owner, executionOptions).Item1;

                    // Eight columns, matching the eight values per row below: action, source path,
                    // target path, UTC start, duration in milliseconds, exception flag, code and
                    // message.
                    yieldedResultSet
                        = new YieldedResultSet(owner, executionOptions, this.Manager, this.PageSize, maxNumberOfWorkers)
                        {
                            Fields
                                = new DatabaseColumnDefinitionCollection(8)
                        }
                        ;

                    var columnIndex = 0;

                    // Only the action column is declared non-nullable. The path and exception
                    // columns take whatever each file action holds, including null.
                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnIndex++, ActionKey, "string", "varchar2", nullable: false));
                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnIndex++, FilePathSource, "string", "varchar2"));
                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnIndex++, FilePathTarget, "string", "varchar2"));
                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnIndex++, StartTimeKey, "datetime", "datetime"));
                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnIndex++, DurationMsKey, "double", "double"));
                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnIndex++, HasExceptionKey, "boolean", "varchar"));
                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnIndex++, ExceptionCodeKey, "string", "varchar2"));
                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnIndex++, ExceptionMessageKey, "string", "varchar2"));

                    // Select is deferred, so the rows reflect the contents of fileActions when the
                    // partition is enumerated, not when this method returns.
                    yieldedResultSet.Data
                        = new[]
                        {
                            new PartitionData(owner, executionOptions, this.DataContainerId, Abbreviation, "DEFAULT",
                                this, fileActions
                                .Select(
                                    fileAction =>
                                    {
                                        return
                                            SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool,
                                                new object[]
                                                {
                                                    fileAction.Action,                                              //  0 = Action
                                                    fileAction.SourceFilePath,                                      //  1 = FilePathSource
                                                    fileAction.TargetFilePath,                                      //  2 = FilePathTarget
                                                    fileAction.StartUtc,                                            //  3 = StartTime
                                                    fileAction.DurationMs,                                          //  4 = DurationMs
                                                    fileAction.HasException,                                        //  5 = HasException
                                                    fileAction.ExceptionCode,                                       //  6 = ExceptionCode
                                                    fileAction.ExceptionMessage                                     //  7 = ExceptionMessage
                                                }
                                           )
                                           ;
                                    }
                                )
                                .ToAsyncEnumerable()
                            )
                        }
                        ;

                    actionResultStatus = ActionResultStatus.Successful;
                }
                    break;

                // Returns one row with the file path and its whole content as bytes. When
                // IgnoreErrors is true, a missing file gives the path with null content instead of
                // an error.
                case ReadFileKey:
                {
                    if (parameters == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgencor004", "Parameters missing.");
                    }

                    var filePath = parameters.GetValueOrDefault(owner, executionOptions, PathKey).ConvertToString(owner, executionOptions);

                    if (String.IsNullOrEmpty(filePath))
                    {
                        throw new ValidationException(owner, executionOptions, "itgencor022",
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_rest001_user_message"));
                    }

                    // ConvertToBoolean can give null. The comparison with true below treats null
                    // and false alike, so only an explicit true makes the read optional.
                    var optional = DataUtility.ConvertToBoolean(owner, executionOptions, parameters.GetValueOrDefault(owner, executionOptions, IgnoreErrorsKey));

                    var isOptional = optional == true;

                    var maxNumberOfWorkers = GetMaximumNumberPartitionWorkers(owner, executionOptions).Item1;

                    yieldedResultSet
                        = new YieldedResultSet(owner, executionOptions, this.Manager, this.PageSize, maxNumberOfWorkers)
                        {
                            Fields 
                                = new DatabaseColumnDefinitionCollection(2)
                        };

                    var columnIndex = 0;

                    // The FileContents column has client type byte[] and database type blob,
                    // matching the byte array placed in the row.
                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnIndex++, FilePath, "string", "varchar2"));
                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnIndex++, FileContents, "byte[]", "blob"));

                    // The existence check separates the optional case from a real read. Failures
                    // during the read itself are not caught here, so IgnoreErrors does not cover
                    // them.
                    if (FileBasicUtility.CheckFileExists(owner, executionOptions, filePath))
                    {
                        // The bytes are read here, before the result is returned, so the whole
                        // content is held in memory with the row. The remaining arguments are
                        // passed to the helper as they stand.
                        byte[] content
                            = FileBasicUtility.ReadAllBytesFromFile(owner, executionOptions, filePath, FileShare.Read, false, 3, 250L, 100L, false, true)
                            ;

                        actionResultStatus = ActionResultStatus.Successful;

                        yieldedResultSet.Data
                            = new[]
                            {
                                new PartitionData(owner, executionOptions, this.DataContainerId, Abbreviation, "DEFAULT",
                                    this,
                                    new ISparseArray[]
                                    {
                                        SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool,
                                            new object[]
                                                {
                                                    /* FilePath                         */ filePath,

                                                    /* FileContents                     */ content
                                                    ,
                                                    /* Binary content                   */ true
                                                    ,
                                                }
                                            )
                                    }
                                    .ToAsyncEnumerable()
                                )
                            }
                            ;
                    }
                    else if (isOptional)
                    {
                        // Still successful, and the row keeps the requested path so the caller can
                        // see which file was absent.
                        actionResultStatus = ActionResultStatus.Successful;

                        yieldedResultSet.Data
                            = new[]
                            {
                                new PartitionData(owner, executionOptions, this.DataContainerId, Abbreviation, "DEFAULT",
                                    this,
                                    new ISparseArray[]
                                    {
                                        SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool,
                                            new object[]
                                                {
                                                    /* FilePath                         */ filePath,

                                                    /* FileContents                     */ null
                                                    ,
                                                    /* Binary content                   */ false
                                                    ,
                                                }
                                            )
                                    }
                                    .ToAsyncEnumerable()
                                )
                            }
                            ;
                    }
                    else
                    {
                        // The file is neither present nor optional, so a translated not-found
                        // message with the path inserted is raised as a validation error.
                        throw new ValidationException(owner, executionOptions, "itgencor038",
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_file_not_found_par1")
                                .FormatSafe(filePath));
                    }
                }
                    break;

                // Works like the binary read, but decodes the file into a string stored in a clob
                // column. The encoding comes from a parameter and defaults to UTF-8 without a byte
                // order mark.
                case ReadFileTextKey:
                {
                    if (parameters == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgencor005", "Parameters missing.");
                    }

                    var filePath = parameters.GetValueOrDefault(owner, executionOptions, PathKey).ConvertToString(owner, executionOptions);

                    // Null and empty paths are both rejected before any disk access.
                    if (String.IsNullOrEmpty(filePath))
                    {
                        throw new ValidationException(owner, executionOptions, "itgencor024",
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_rest003_user_message"));
                    }

                    // Read directly as a string, so a missing or empty encoding parameter falls
                    // through to the UTF-8 default.
                    var characterSet = parameters.GetValueOrDefault<string>(owner, executionOptions, EncodingKey);

                    Encoding encoding;

                    if (!string.IsNullOrEmpty(characterSet))
                    {
                        try
                        {
                            encoding = StringifyFormat.GetEncoding(owner, executionOptions, characterSet);
                        }
                        catch (ArgumentException argumentException)
                        {
                            // An unknown encoding name raises ArgumentException from the lookup.
                            // It is turned into a translated validation error that names the given
                            // character set and keeps the original as its inner exception.
                            throw new ValidationException(owner, executionOptions, "itgencor025",
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions,
                                        "fenladex_sql_rest005_user_message_par1")
                                    .FormatSafe(characterSet), innerException: argumentException);
                        }
                    }
                    else
                    {
                        encoding = EncodingUtility.Utf8NoBom;
                    }

                    var optional = DataUtility.ConvertToBoolean(owner, executionOptions, parameters.GetValueOrDefault(owner, executionOptions, IgnoreErrorsKey));

                    var isOptional = optional == true;

                    // Set before the existence check. The optional branch sets it again, and the
                    // throwing branch never reaches the return.
                    actionResultStatus = ActionResultStatus.Successful;

                    var maxNumberOfWorkers = GetMaximumNumberPartitionWorkers(owner, executionOptions).Item1;

                    yieldedResultSet
                        = new YieldedResultSet(owner, executionOptions, this.Manager, this.PageSize, maxNumberOfWorkers)
                        {
                            Fields 
                                = new DatabaseColumnDefinitionCollection(2)
                        };

                    var columnIndex = 0;

                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnIndex++, FilePath, "string", "varchar2"));
                    // Here the column is string/clob, whereas the binary read declares
                    // byte[]/blob.
                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnIndex++, FileContents, "string", "clob"));

                    // Unlike the binary read, the content is read lazily: File.ReadAllText runs
                    // inside the SelectMany over Range(0, 1), which yields one row when the
                    // partition is enumerated. Read and decoding errors surface during
                    // enumeration. A file removed after this check fails at that point rather than
                    // here.
                    if (FileBasicUtility.CheckFileExists(owner, executionOptions, filePath))
                    {
                        yieldedResultSet.Data
                            = new[]
                            {
                                new PartitionData(owner, executionOptions, this.DataContainerId, Abbreviation, "DEFAULT",
                                    this,
                                     Enumerable.Range(0, 1)
                                        .SelectMany(
                                            rowId =>
                                                new[]
                                                {
                                                    SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool,
                                                        new object[]
                                                            {
                                                                /* FilePath                         */ filePath,

                                                                /* FileContents                     */ File.ReadAllText(filePath, encoding)
                                                                ,
                                                                /* Binary content                   */ false
                                                                ,
                                                            }
                                                    )
                                                }
                                        )
                                    .ToAsyncEnumerable()
                                )
                            }
                            ;
                    }
                    else if (isOptional)
                    {
                        actionResultStatus = ActionResultStatus.Successful;

                        yieldedResultSet.Data
                            = new[]
                            {
                                new PartitionData(owner, executionOptions, this.DataContainerId, Abbreviation, "DEFAULT",
                                    this,
                                    new SparseArray[]
                                    {
                                        SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool,
                                            new object[]
                                                {
                                                    /* FilePath                         */ filePath,

                                                    /* FileContents                     */ null
                                                    ,
                                                    /* Binary content                   */ false
                                                    ,
                                                }
                                        )
                                    }
                                    .ToAsyncEnumerable()
                                )
                            }
                            ;
                    }
                    else
                    {
                        throw new ValidationException(owner, executionOptions, "itgencor006",
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_file_not_found_par1")
                                .FormatSafe(filePath));
                    }
                }
                    break;

                // Matches a regular expression against one input string and spreads the matched
                // pieces over up to 50 text columns of a single row.
                case RegexpSplitRowKey:
                {
                    if (parameters == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgencor007", "Parameters missing.");
                    }

                    // A null input is allowed at this point and rejected only after the columns
                    // are declared. An empty string passes and yields matches only if the pattern
                    // can match empty text.
                    var inputText
                        = parameters.GetValueOrDefault(owner, executionOptions, RowKey).ConvertToString(owner, executionOptions);

                    var regularExpression
                        = parameters.GetValueOrDefault(owner, executionOptions, RegexKey).ConvertToString(owner, executionOptions);

                    // An empty pattern is rejected here. A malformed pattern is not checked, and
                    // the ArgumentException that Regex.Matches throws when parsing it propagates.
                    if (String.IsNullOrEmpty(regularExpression))
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgencor008", "Regular expression is missing.");
                    }

                    // Three fixed columns come first: success, input text and pattern. They are
                    // followed by TEXT_CONTENT_1 to TEXT_CONTENT_50, giving 53 in all. Row slot 3
                    // + n holds TEXT_CONTENT_(n + 1).
                    const int textContentCount                = 50;
                    const int fieldCount                      = 3 + textContentCount;

                    var maxNumberOfWorkers = GetMaximumNumberPartitionWorkers(owner, executionOptions).Item1;

                    yieldedResultSet
                        = new YieldedResultSet(owner, executionOptions, this.Manager, this.PageSize, maxNumberOfWorkers)
                        {
                            Fields
                                = new DatabaseColumnDefinitionCollection(fieldCount)
                        };

                    var columnIndex = 0;

                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnIndex++, "success", "boolean", "boolean"));
                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnIndex++, "input_text", "string", "varchar2"));
                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnIndex++, "regular_expression", "string", "varchar2"));

                    {
                        // Column names are numbered from 1, while their ordinals continue from 3,
                        // the value columnIndex has after the three fixed columns.
                        for (var tableColumn = 1; tableColumn <= textContentCount; tableColumn++)
                        {
                            yieldedResultSet.Fields.Add(owner, executionOptions,
                                new DatabaseColumn(owner, executionOptions, columnIndex++, $"TEXT_CONTENT_{tableColumn}", "string", "clob"));
                        }
                    }

                    // Checked after the column definitions are built but before any match is
                    // attempted.
                    if (inputText == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgencor035", "Missing input text.");
                    }

                    // MatchCollection is filled lazily; reading matches.Count below forces every
                    // match to be found before the row is built.
                    var matches
                        = Regex.Matches(inputText, regularExpression);

                    // The array is sized for all 53 fields but filled with only the three fixed
                    // values. The TEXT_CONTENT slots start empty and are set by index below.
                    // Success is true when at least one match exists, even if every capture group
                    // failed and no text slot is filled.
                    ISparseArray result
                        = SparseArray.CreateWithPooling(owner, executionOptions, fieldCount, sparseArrayPool,
                            new object[]
                            {
                                matches.Count != 0
                                , inputText
                                , regularExpression
                            }
                        );

                    // matchId counts output slots, not matches. It advances once per match when
                    // the pattern has no capture groups, and otherwise once per capture group of
                    // every match.
                    var matchId = 0;
                    foreach (Match match in matches)
                    {
                        var groups = match.Groups;

                        // Groups always include the whole match as group 0, so a count of 1 means
                        // there are no capture groups and the whole match is stored. For example,
                        // pattern \d+ on "a12b3" fills TEXT_CONTENT_1 with "12" and TEXT_CONTENT_2
                        // with "3".
                        if (groups.Count == 1)
                        {
                            // Pieces past the 50th are still counted but are dropped.
                            if (matchId < textContentCount)
                            {
                                result[3 + matchId] = match.Value;
                            }

                            matchId++;

                            continue;
                        }

                        // Group 0 is skipped so that only captured parts are stored. For "x=1;y=2"
                        // with (\w)=(\d), TEXT_CONTENT_1 to TEXT_CONTENT_4 become x, 1, y and 2.
                        for (var groupId = 1; groupId < groups.Count; groupId++)
                        {
                            var group = groups[groupId];

                            // A group that did not take part in the match still uses up its slot
                            // and leaves that column empty, so each group keeps a fixed position
                            // relative to its match.
                            if (matchId < textContentCount && group.Success)
                            {
                                result[3 + matchId] = group.Value;
                            }

                            matchId++;
                        }
                    }

                    yieldedResultSet.Data
                        = new[]
                        {
                            new PartitionData(owner, executionOptions, this.DataContainerId, Abbreviation, "DEFAULT",
                                this,
                                (new ISparseArray[] { result })
                                .ToAsyncEnumerable()
                            )
                        }
                        ;

                    actionResultStatus = ActionResultStatus.Successful;
                }
                    break;

                // Splits a CSV-formatted string into records, with one row per record and its
                // fields in TEXT_CONTENT_1 to TEXT_CONTENT_50.
                case CsvSplitRowKey:
                {
                    if (parameters == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgencor009", "Parameter missing.");
                    }

                    var inputString
                        = parameters.GetValueOrDefault(owner, executionOptions, CsvFormatKey).ConvertToString(owner, executionOptions);

                    // The limit is passed to SplitCsv as it stands; its meaning is decided there.
                    var maximumFields
                        = DataUtility.ConvertToInt32(owner, executionOptions, parameters.GetValueOrDefault(owner, executionOptions, MaxEntriesPerRow));

                    const int textContentCount = 50;

                    // Nothing below throws on purpose, so success is fixed before the result is
                    // built.
                    actionResultStatus = ActionResultStatus.Successful;

                    var maxNumberOfWorkers = GetMaximumNumberPartitionWorkers(owner, executionOptions).Item1;

                    yieldedResultSet
                        = new YieldedResultSet(owner, executionOptions, this.Manager, this.PageSize, maxNumberOfWorkers)
                        {
                            Fields
                                = new DatabaseColumnDefinitionCollection(textContentCount)
                        };

                    var fieldIndex = 0;

                    // All 50 columns are declared regardless of how many fields the input holds.
                    for (var fieldId = 1; fieldId <= textContentCount; fieldId++)
                    {
                        yieldedResultSet.Fields.Add(owner, executionOptions,
                            new DatabaseColumn(owner, executionOptions, fieldIndex++, $"TEXT_CONTENT_{fieldId}", "string", "clob"));
                    }

                    // A null input string becomes an empty sequence, giving zero rows rather than
                    // an error. Each record's fields become one row's values in order. The number
                    // of values per row is the record's length as SplitCsv returns it.
                    yieldedResultSet.Data
                        = new[]
                        {
                            new PartitionData(owner, executionOptions, this.DataContainerId, Abbreviation, "DEFAULT",
                                this,
                                (inputString
                                    ?.SplitCsv(maximumFields)??Enumerable.Empty<IEnumerable<string>>()
                                )
                                .Select(
                                    record => SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool, record.ToArray<object>()
                                    ))
                                .ToAsyncEnumerable()
                            )
                        }
                        ;
                }
                    break;

                // Describes one file or directory: name, size, timestamps, flags taken from its
                // attributes and, when errors are ignored, the error code and message instead of a
                // failure.
                case FileInfoKey:
                {
                    if (parameters == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgencor010", "Parameters missing.");
                    }

                    var filePath = parameters.GetValueOrDefault(owner, executionOptions, PathKey).ConvertToString(owner, executionOptions);

                    // As with the file reads, only an explicit true enables error suppression.
                    var ignoreErrors = DataUtility.ConvertToBoolean(owner, executionOptions, parameters.GetValueOrDefault(owner, executionOptions, IgnoreErrorsKey)) == true;

                    // A null path becomes the empty string so the loop always has one entry. That
                    // entry then reaches the empty-path check inside the try.
                    var filePaths = new string[] { filePath ?? string.Empty };

                    var maxNumberOfWorkers = GetMaximumNumberPartitionWorkers(owner, executionOptions).Item1;

                    yieldedResultSet
                        = new YieldedResultSet(owner, executionOptions, this.Manager, this.PageSize, maxNumberOfWorkers)
                        {
                            Fields
                                = new DatabaseColumnDefinitionCollection(30)
                        };

                    actionResultStatus = ActionResultStatus.Successful;

                    // The 30-column collection created above is replaced by the table's own field
                    // definitions. The row values below must follow that definition's order
                    // exactly. container cannot be null here, because its table name selected this
                    // case.
                    yieldedResultSet.Fields = container.GetFields(owner, executionOptions, sqlExecutionStep);

                    foreach (var fileInfoPath in filePaths)
                    {
                        string fileName;
                        long? length;
                        string directoryName;
                        string extension;
                        DateTime? createdAt;
                        DateTime? createdAtUtc;
                        DateTime? lastAccessedAt;
                        DateTime? lastAccessedAtUtc;
                        DateTime? lastWrittenAt;
                        DateTime? lastWrittenAtUtc;
                        bool exists;
                        bool? isReadOnly;
                        FileAttributes? attributes;
                        string exceptionCode;
                        string exceptionMessage;

                        try
                        {
                            // Because this check sits inside the try, an empty path is handled
                            // like any other failure. With IgnoreErrors it produces a row carrying
                            // the exception's code and message; otherwise it is rethrown.
                            if (string.IsNullOrEmpty(filePath))
                            {
                                throw new ValidationException(owner, executionOptions, "itgenrest008",
                                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_rest001_user_message"));
                            }

                            var fileInfo = new FileInfo(fileInfoPath);

                            // FileInfo.Length throws for directories and for paths that do not
                            // exist. Size is therefore read only when the attributes show neither
                            // the directory flag nor the all-bits value -1 checked as the
                            // missing-entry marker; otherwise length stays null.
                            if ((fileInfo.Attributes & FileAttributes.Directory) != FileAttributes.Directory && fileInfo.Attributes != (FileAttributes)(-1))
                            {
                                length = fileInfo.Length;
                            }
                            else
                            {
                                length = null;
                            }

                            fileName          = fileInfo.Name;
                            directoryName     = fileInfo.DirectoryName;
                            extension         = fileInfo.Extension;
                            createdAt         = fileInfo.CreationTimeUtc;
                            createdAtUtc      = fileInfo.CreationTimeUtc;
                            lastAccessedAt    = fileInfo.LastAccessTimeUtc;
                            lastAccessedAtUtc = fileInfo.LastAccessTimeUtc;
                            lastWrittenAt     = fileInfo.LastWriteTimeUtc;
                            lastWrittenAtUtc  = fileInfo.LastWriteTimeUtc;
                            // FileInfo.Exists reports only files, so a directory path gives false
                            // here even though its attributes carry the directory flag.
                            exists            = fileInfo.Exists;
                            isReadOnly        = fileInfo.IsReadOnly;
                            attributes        = fileInfo.Attributes;
                            exceptionCode     = null;
                            exceptionMessage  = null;
                        }
                        catch (Exception exception)
                        {
                            // With errors ignored, only values derivable from the path string are
                            // filled. Times, size, read-only state and attributes stay null, and
                            // existence is checked again through the helper.
                            if (ignoreErrors)
                            {
                                fileName          = Path.GetFileName(fileInfoPath);
                                length            = null;
                                directoryName     = string.IsNullOrEmpty(fileInfoPath) ? null : Path.GetDirectoryName(fileInfoPath);
                                extension         = Path.GetExtension(fileInfoPath);
                                createdAt         = null;
                                createdAtUtc      = null;
                                lastAccessedAt    = null;
                                lastAccessedAtUtc = null;
                                lastWrittenAt     = null;
                                lastWrittenAtUtc  = null;
                                exists            = FileBasicUtility.CheckFileExists(owner, executionOptions, fileInfoPath);
                                isReadOnly        = null;
                                attributes        = null;
                                exceptionCode     = exception.GetMessageCode(owner, executionOptions, "itgencor027");
                                exceptionMessage  = exception.GetAllMessages(owner, executionOptions, false, null, false, true, true, true);
                            }
                            else
                            {
                                // Rethrows the original exception with its stack trace, including
                                // the empty-path validation error.
                                throw;
                            }
                        }

                        // Assigned inside the loop, so the single path gives exactly one row. The
                        // flags use lifted operators on nullables: !isReadOnly is true for
                        // writable entries, and each attribute test is true when its flag is set,
                        // except NoScrubData and NotContentIndexed, which are true when absent.
                        // When attributes is null, every == test gives false, both != tests give
                        // true, and !isReadOnly stays null.
                        yieldedResultSet.Data
                            = new[]
                            {
                                new PartitionData(owner, executionOptions, this.DataContainerId, Abbreviation, "DEFAULT",
                                    this,
                                    new SparseArray[]
                                    {
                                        SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool,
                                            new object[]
                                                {
                                                    fileName,
                                                    length,
                                                    directoryName,
                                                    extension,
                                                    createdAt,
                                                    createdAtUtc,
                                                    lastAccessedAt,
                                                    lastAccessedAtUtc,
                                                    lastWrittenAt,
                                                    lastWrittenAtUtc,
                                                    exists,
                                                    !isReadOnly,
                                                    (attributes & FileAttributes.Archive) == FileAttributes.Archive,
                                                    (attributes & FileAttributes.Compressed) == FileAttributes.Compressed,
                                                    (attributes & FileAttributes.Device) == FileAttributes.Device,
                                                    (attributes & FileAttributes.Directory) == FileAttributes.Directory,
                                                    (attributes & FileAttributes.Encrypted) == FileAttributes.Encrypted,
                                                    (attributes & FileAttributes.Hidden) == FileAttributes.Hidden,
                                                    (attributes & FileAttributes.IntegrityStream) == FileAttributes.IntegrityStream,
                                                    (attributes & FileAttributes.Normal) == FileAttributes.Normal,
                                                    (attributes & FileAttributes.NoScrubData) != FileAttributes.NoScrubData,
                                                    (attributes & FileAttributes.NotContentIndexed) != FileAttributes.NotContentIndexed,
                                                    (attributes & FileAttributes.Offline) == FileAttributes.Offline,
                                                    (attributes & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint,
                                                    (attributes & FileAttributes.SparseFile) == FileAttributes.SparseFile,
                                                    (attributes & FileAttributes.System) == FileAttributes.System,
                                                    (attributes & FileAttributes.Temporary) == FileAttributes.Temporary,
                                                    exceptionCode,
                                                    exceptionMessage,
                                                }
                                        )
                                    }
                                    .ToAsyncEnumerable()
                                )
                            }
                            ;
                    }
                }
                    break;

                // Lists directory paths under a path, with one row per directory.
                case DirectoriesKey:
                {
                    if (parameters == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgencor011", "Parameters missing.");
                    }

                    var path = parameters.GetValueOrDefault(owner, executionOptions, PathKey).ConvertToString(owner, executionOptions);

                    // Uses the same translated message key as the file listing's empty-path error,
                    // but its own error code.
                    if (String.IsNullOrEmpty(path))
                    {
                        throw new ValidationException(owner, executionOptions, "itgencor026",
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_rest004_user_message"));
                    }

                    var searchPattern  = parameters.GetValueOrDefault(owner, executionOptions, SearchPatternKey).ConvertToString(owner, executionOptions);
                    // A missing or null flag counts as false, so only the top directory is
                    // searched unless recursion is requested.
                    var allDirectories = DataUtility.ConvertToBoolean(owner, executionOptions, parameters.GetValueOrDefault(owner, executionOptions, AllDirectoriesKey)).GetValueOrDefault(false);

                    // A null or empty search pattern becomes "*", which matches every directory.
                    // The enumeration yields lazily, so subdirectories are walked as the partition
                    // is consumed, and access errors inside the tree surface at that point.
                    var directories
                        = Directory.EnumerateDirectories(path, searchPattern.IfNullOrEmpty("*"), allDirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);

                    var maxNumberOfWorkers = GetMaximumNumberPartitionWorkers(owner, executionOptions).Item1;

                    yieldedResultSet
                        = new YieldedResultSet(owner, executionOptions, this.Manager, this.PageSize, maxNumberOfWorkers)
                        {
                            Fields
                                = new DatabaseColumnDefinitionCollection(1)
                        };

                    var columnIndex = 0;

                    yieldedResultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnIndex++, "DIRECTORY_PATH", "string", "varchar2"));

                    yieldedResultSet.Data
                        = new[]
                        {
                            new PartitionData(owner, executionOptions, this.DataContainerId, Abbreviation, "DEFAULT",
                                this, directories.Select(
                                        directory =>
                                        {
                                            return
                                                SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool,
                                                    new object[] { directory } //  0 = directory_path
                                                );
                                        }
                                    )
                                .ToAsyncEnumerable()
                            )
                        }
                        ;

                    actionResultStatus = ActionResultStatus.Successful;
                }
                    break;

                default:
                    // Tables not handled here go to the base provider, and its result is returned
                    // as is. This method skips the audit call below for them.
                    return base.FetchYieldUnfilteredInternal(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, fetchSingle,
                        fetchCountFirst, pagingSteps, fetchCount);
            }


            // Audits every handled table as a fetch. It runs as soon as the result set is built,
            // before lazily produced rows such as directory listings or text contents have been
            // read.
            Manager.CompleteAudit(owner, executionOptions, yieldedResultSet, this, null,
                container?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), "fetch");

            return ( actionResultStatus
                , yieldedResultSet
                );
        }
    }
}
