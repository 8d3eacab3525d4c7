/*
 * Provides static spreadsheet functions for translations, system variables, logon and logoff times
 * of the current connection, and SQL pass-through returning a scalar or a table. Most follow one
 * shape: check the model, data context and connection through UdfUtilities, make a single call
 * against Translations, Utility or the connection manager, and convert exceptions into logged
 * error wrappers. Each SQL call is gated by its own process argument. GetSqlSelectScalar caches
 * results in UdfFunctionCache under a fingerprint of its arguments. Both select functions report
 * every access with its timing to HandleExternalAccess in a finally block, and the table function
 * pads its output to the requested size.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Control.Integration;
using Draritix.Producer.Data;

namespace Draritix.Producer.Control;

/// <summary>
/// User-defined functions for Generic.
/// </summary>
public class UdfGeneric
    : UdfBase
{
    /// <summary>
    /// Read once when the type is initialised, so later changes to DisableSql are not seen; of the
    /// functions here, only GetSqlScalar consults it.
    /// </summary>
    private static readonly bool IsSqlEnabled = !Draritix.Producer.SessionProperties.DisableSql.Value;
    
    /// <summary>
    /// Gets the provider for which the UDFs are useful.
    /// </summary>
    public override string Provider
    {
        get
        {
            // Provider name reported for this whole family of functions.
            return "ExactOnlineAll";
        }
    }
    
    /// <summary>
    /// Gets text as translated by the default translator.
    /// </summary>
    public static object GetDraritixTranslation(GlobalState owner, ExecutionOptions executionOptions, string text, ExecutionHints executionHints)
    {
        try
        {
            {
                // A translation needs model, data context and connection; if any is missing, the
                // NA carries the check result instead of the text.
                var haveModelAndContext = UdfUtilities.HasModelDataContextAndConnected(owner, executionOptions);

                if (!haveModelAndContext.IsSuccess)
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingModelAndDataContext, executionHints, haveModelAndContext);
                }
            }
            
            return Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, text);
        }
        catch (Exception ex)
        {
            UdfUtilities.HandleUdfException(owner, executionOptions, ex);
            
            return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, new UdfCheckAnswer(false, "itgenuck076", "Error occurred."), string.Format("{0}", ex));
        }
    }
    
    /// <summary>
    /// Gets the translation of the specific key as translated by the default translator.
    /// </summary>
    public static object GetDraritixTranslationOfKey(GlobalState owner, ExecutionOptions executionOptions, string key, ExecutionHints executionHints)
    {
        try
        {
            // Unlike GetDraritixTranslation, no model or connection check runs first; only an
            // exception from the lookup turns into a value error.
            return Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, key);
        }
        catch (Exception ex)
        {
            UdfUtilities.HandleUdfException(owner, executionOptions, ex);
            
            return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, new UdfCheckAnswer(false, "itgenuck077", "Error occurred."), string.Format("{0}", ex));
        }
    }
    
    /// <summary>
    /// Gets the login code of the currently accessed database.
    /// </summary>
    public static object GetUserLogonCode(GlobalState owner, ExecutionOptions executionOptions, ExecutionHints executionHints)
    {
        try
        {
            
            {
                var haveModelAndContext = UdfUtilities.HasModelDataContextAndConnected(owner, executionOptions);

                if (!haveModelAndContext.IsSuccess)
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingModelDataContextAndConnected, executionHints, haveModelAndContext);
                }
            }

            (object valueEvaluated, bool hasFunction, bool hasDataObject) = Utility.Current.EvaluateSystemVariable(owner, executionOptions,  "database:userlogincode");var result = valueEvaluated;



            // The value comes from evaluating the system variable database:userlogincode; the
            // hasFunction and hasDataObject flags from that evaluation are discarded.
            return result;
        }
        catch (Exception ex)
        {
            UdfUtilities.HandleUdfException(owner, executionOptions, ex);
    
            return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, new UdfCheckAnswer(false, "itgenuck078", "Error occurred."), string.Format("{0}", ex));
        }
    }
  
    /// <summary>
    /// Gets the first(!) login time in UTC of the currently accessed database.
    /// </summary>
    public static object GetFirstLogOn(GlobalState owner, ExecutionOptions executionOptions, ExecutionHints executionHints)
    {
        try
        {
            // Fetched before the check, so if this call throws, the caller gets the value error
            // from the catch rather than the NA below.
            var cm = DataContext.Current.GetConnectionManager(owner, executionOptions);
            
            {
                var haveModelAndContext = UdfUtilities.HasModelDataContextAndConnected(owner, executionOptions);

                if (!haveModelAndContext.IsSuccess)
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingModelDataContextAndConnected, executionHints, haveModelAndContext);
                }
            }
    
            // Returns the manager's first opened UTC time unconverted, boxed as object.
            return cm.FirstOpenedUtc;
        }
        catch (Exception ex)
        {
            UdfUtilities.HandleUdfException(owner, executionOptions, ex);
    
            return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, new UdfCheckAnswer(false, "itgenuck079", "Error occurred."), string.Format("{0}", ex));
        }
    }
  
    /// <summary>
    /// Gets the last login time in UTC of the currently accessed database.
    /// </summary>
    public static object GetLastLogOn(GlobalState owner, ExecutionOptions executionOptions, ExecutionHints executionHints)
    {
        try
        {
            var cm = DataContext.Current.GetConnectionManager(owner, executionOptions);
            
            {
                var haveModelAndContext = UdfUtilities.HasModelDataContextAndConnected(owner, executionOptions);

                if (!haveModelAndContext.IsSuccess)
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingModelDataContextAndConnected, executionHints, haveModelAndContext);
                }
            }
    
            // Same flow as GetFirstLogOn, but returns the most recent opened time.
            return cm.LastOpenedUtc;
        }
        catch (Exception ex)
        {
            UdfUtilities.HandleUdfException(owner, executionOptions, ex);
    
            return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, new UdfCheckAnswer(false, "itgenuck080", "Error occurred."), string.Format("{0}", ex));
        }
    }

    /// <summary>
    /// Gets the first(!) logoff time in UTC of the currently accessed database.
    /// </summary>
    public static object GetFirstLogOff(GlobalState owner, ExecutionOptions executionOptions, ExecutionHints executionHints)
    {
        try
        {
            var cm = DataContext.Current.GetConnectionManager(owner, executionOptions);
            
            {
                var haveModelAndContext = UdfUtilities.HasModelDataContextAndConnected(owner, executionOptions);

                if (!haveModelAndContext.IsSuccess)
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingModelDataContextAndConnected, executionHints, haveModelAndContext);
                }
            }
    
            // Same flow again, returning the earliest closed time.
            return cm.FirstClosedUtc;
        }
        catch (Exception ex)
        {
            UdfUtilities.HandleUdfException(owner, executionOptions, ex);
    
            return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, new UdfCheckAnswer(false, "itgenuck081", "Error occurred."), string.Format("{0}", ex));
        }
    }
  
    /// <summary>
    /// Gets the last logoff time in UTC of the currently accessed database.
    /// </summary>
    public static object GetLastLogOff(GlobalState owner, ExecutionOptions executionOptions, ExecutionHints executionHints)
    {
        try
        {
            var cm = DataContext.Current.GetConnectionManager(owner, executionOptions);
            
            {
                var haveModelAndContext = UdfUtilities.HasModelDataContextAndConnected(owner, executionOptions);

                if (!haveModelAndContext.IsSuccess)
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingModelDataContextAndConnected, executionHints, haveModelAndContext);
                }
            }
    
            // Same flow again, returning the most recent closed time.
            return cm.LastClosedUtc;
        }
        catch (Exception ex)
        {
            UdfUtilities.HandleUdfException(owner, executionOptions, ex);
    
            return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, new UdfCheckAnswer(false, "itgenuck082", "Error occurred."), string.Format("{0}", ex));
        }
    }
    
    /// <summary>
    /// Gets the generic system variable value.
    /// </summary>
    public static object GetSystemVariable(GlobalState owner, ExecutionOptions executionOptions, string variableName, ExecutionHints executionHints)
    {
        try
        {
            {
                // Only a loaded model is required here, so this function does not return NA merely
                // because no connection is open.
                var haveModel = UdfUtilities.HasModelLoaded(owner, executionOptions);

                if (!haveModel.IsSuccess)
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingModel, executionHints, haveModel);
                }
            }

            (object valueEvaluated, bool hasFunction, bool hasDataObject) = Utility.Current.EvaluateSystemVariable(owner, executionOptions,  variableName);var result = valueEvaluated;

            // Only the evaluated value is returned; the evaluation flags are ignored.
            return result;
        }
        catch (Exception ex)
        {
            UdfUtilities.HandleUdfException(owner, executionOptions, ex);
    
            return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, new UdfCheckAnswer(false, "itgenuck083", "Error occurred."), string.Format("{0}", ex));
        }
    }
    
    /// <summary>
    /// Gets a scalar value for the provided SQL statement.
    /// </summary>
    public static object GetSqlScalar(GlobalState owner, ExecutionOptions executionOptions, bool process, string sqlStatement, ExecutionHints executionHints)
    {
        try
        {
            {
                var haveModelAndContext = UdfUtilities.HasModelDataContextAndConnected(owner, executionOptions);

                if (!haveModelAndContext.IsSuccess)
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingModelDataContextAndConnected, executionHints, haveModelAndContext);
                }
            }
    
            // With process off, control skips to the NA below; for example, process false gives
            // the detail "process:False".
            if (process)
            {
                if (IsSqlEnabled)
                {
                    // Runs inside RunAbortable, which hands its own execution options to the
                    // fetch; a cancellation arrives as OperationCanceledException and is caught
                    // below.
                    return CalculationAbort.RunAbortable(owner, executionOptions, executionOptionsFetch => (object)DataContext.Current.GetConnectionManager(owner, executionOptionsFetch).PassthroughSqlActionScalar(owner, executionOptionsFetch, sqlStatement, null, null, null));
                }
                else
                {
                    // When SQL is disabled for the session, the result is an Unsupported value
                    // error, even though process is on and the connection checks passed.
                    return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Unsupported, executionHints, new UdfCheckAnswer(false, "itgenuck251", "SQL execution is disabled."), null);
                }
            }
            
            return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidParameterValue, executionHints, new UdfCheckAnswer(false, "itgenuck012", "Process is off."), string.Format("{0}:{1}", "process", process));
        }
        catch (OperationCanceledException)
        {
            // Caught before the general handler, so an aborted calculation yields a
            // CalculationAborted NA and is not logged as a failure.
            return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.CalculationAborted, executionHints);
        }
        catch (Exception ex)
        {
            UdfUtilities.HandleUdfException(owner, executionOptions, ex);
            
            return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, new UdfCheckAnswer(false, "itgenuck013", "Error on execution."), string.Format("{0}", ex));
        }
    }
    
    /// <summary>
    /// Gets a scalar value for the provided SQL SELECT, WHERE clause and identifier.
    /// </summary>
    public static object GetSqlSelectScalar(GlobalState owner, ExecutionOptions executionOptions, string fieldName, string tableNameEscaped, ExecutionHints executionHints, string whereClause = null, string orderByClause = null, string postfix = null, object valueNoValue = null, object valueTooManyValues = null, bool process = true)
    {
        // These locals are declared outside the try so that the finally block can report them on
        // every exit path.
        string sqlSelectStatement = null;
        bool cacheHit = false;
        bool shouldStore = true;
        object result = null;
        // The start time and stopwatch cover the whole call, including the checks and the cache
        // lookup.
        DateTime startUtc = DateTime.UtcNow;
        Stopwatch stopwatch = new Stopwatch();
        stopwatch.Start();
        
        try
        {
            // With process off, the checks, cache and query are all skipped, and the NA assigned
            // in the else branch is returned.
            if (process)
            {
                {
                    var haveModelAndContext = UdfUtilities.HasModelDataContextAndConnected(owner, executionOptions);

                    if (!haveModelAndContext.IsSuccess)
                    {
                        return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingModelDataContextAndConnected, executionHints, haveModelAndContext);
                    }
                }
    
                // The fingerprint covers the function name, field, table, where clause, order-by
                // clause and postfix; the fallback values and process are not part of it.
                var fingerprint = UdfUtilities.GetFingerprint(owner, executionOptions, "GetSqlSelectScalar", fieldName, tableNameEscaped, whereClause, orderByClause, postfix);

                {
                    // It counts as a hit only when both the entry and its Value are non-null; the
                    // stored ReturnValue is then returned without running a query.
                    var cacheEntry = UdfFunctionCache.Current.LookupEntry(fingerprint);

                    if (cacheEntry is not null)
                    {
                        var value = cacheEntry.Value;

                        if (value is not null)
                        {
                            cacheHit = true;
                            shouldStore = false;
                            
                            return value.ReturnValue;
                        }
                    }
                }

                // Builds the SELECT from the table, field, where clause and order-by clause
                // through Utility; postfix is not passed here.
                sqlSelectStatement= Utility.Current.GetQueryForBusinessObject(owner, executionOptions, tableNameEscaped, fieldName, whereClause, orderByClause, true);

                try
                {
                    // Runs through DataContext.ActionProcedures rather than the connection
                    // manager, wrapped so that the calculation can be aborted.
                    var resultSet = CalculationAbort.RunAbortable(owner, executionOptions, executionOptionsFetch => DataContext.Current.ActionProcedures.PassthroughSqlActionTable(owner, executionOptionsFetch, sqlSelectStatement, null));

                    // Maps the shape of the result to a value: zero rows gives valueNoValue, two
                    // rows gives valueTooManyValues, one row with no cells gives valueNoValue, one
                    // row with three cells gives valueTooManyValues, and exactly one cell is
                    // returned itself; both fallbacks default to null.
                    if (resultSet is null || resultSet.Data is null || resultSet.Data.Count == 0)
                    {
                        result = valueNoValue;
                    }
                    else if (resultSet.Data.Count > 1)
                    {
                        result = valueTooManyValues;
                    }
                    else if (resultSet.Data[0].Count() == 0)
                    {
                        result = valueNoValue;
                    }
                    else if (resultSet.Data[0].Count() > 1)
                    {
                        result = valueTooManyValues;
                    }
                    else
                    {
                        result = resultSet.Data[0][0];
                    }
                    
                    // shouldStore is reported to HandleExternalAccess: false after a successful
                    // query or a cache hit, and true when the query fails or is aborted.
                    shouldStore = false;
                }
                catch (OperationCanceledException)
                {
                    shouldStore = true;
                    // The abort NA carries the table name as its detail.
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.CalculationAborted, executionHints, null, tableNameEscaped);
                }
                catch (Exception ex)
                {
                    // A query failure is logged at Info level and returned directly, so it skips
                    // the outer HandleUdfException path and nothing is cached.
                    DraritixTrace.WriteLine(owner, executionOptions, "Translation exception in Excel error: " + ex, "itgenuck246", level: LoggingLevel.Info);
                    shouldStore = true;
                    return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, new UdfCheckAnswer(false, "itgenuck084", "Error occurred."), string.Format("{0}", ex));
                }
          
                // Fallback values are cached too, so a later call with the same fingerprint gets
                // the cached fallback without querying; error results return earlier and are never
                // stored.
                var cacheValue = new UdfFunctionCacheEntryValue(fingerprint, result);

                StorageEntry<UdfFunctionCacheEntryValue> entry = new StorageEntry<UdfFunctionCacheEntryValue>(cacheValue, null, estimatedSizeBytes: cacheValue.GetEstimatedSizeBytes());
                UdfFunctionCache.Current.Store(owner, executionOptions, fingerprint, entry);                
            }
            else
            {
                // Assigned rather than returned, so the process-off NA also leaves through the
                // single return below.
                result = UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidParameterValue, executionHints, null, string.Format("{0}:{1}", "process", process));
            }
        
            return result;
        }
        catch (Exception ex)
        {
            // This catch handles failures outside the query itself, such as in the checks,
            // fingerprinting or storing in the cache.
            UdfUtilities.HandleUdfException(owner, executionOptions, ex);
            
            return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, new UdfCheckAnswer(false, "itgenuck220", "Error on execution."), string.Format("{0}", ex));
        }
        finally
        {
            // Runs on every exit, including early NA returns and cache hits, and reports the
            // table, field, start time, cache flags, elapsed time and result.
            stopwatch.Stop();
            UdfUtilities.HandleExternalAccess(owner, executionOptions, "GetSqlSelectScalar", tableNameEscaped, fieldName, null, startUtc, cacheHit, shouldStore, stopwatch.Elapsed, result);
        } 
    }
    
    /// <summary>
    /// Returns an Excel table with the results with the provided SQL statement.
    /// </summary>
    public static object[,] GetSqlSelectTable(GlobalState owner, ExecutionOptions executionOptions, string sqlStatement, long expectedRowCount, int expectedColumnCount, bool errorOnMoreRows, bool errorOnMoreColumns, bool addHeader, bool process)
    {
        // Assigned only inside the process branch; the fetch lambda captures it.
        ConnectionManager? cm;
        // Both stay 0 until the output size is decided, so a failure before that point records 0
        // in the exception data.
        long rows = 0;
        int columns = 0;
        // No cache is consulted by this function, so cacheHit stays false.
        bool cacheHit = false;
        bool shouldStore = true;
        DateTime startUtc = DateTime.UtcNow;
        Stopwatch stopwatch = new Stopwatch();
        stopwatch.Start();

        try
        {
            if (process)
            {
                cm = DataContext.Current.GetConnectionManager(owner, executionOptions);

                var haveModelAndContext = UdfUtilities.HasModelDataContextAndConnected(owner, executionOptions);

                if (!haveModelAndContext.IsSuccess)
                {
                    // A missing model or connection yields null rather than an error wrapper.
                    return null;
                }

                // The caller's statement runs unchanged through the connection manager; a
                // cancellation is not caught separately, so it goes to the general catch, which
                // returns null.
                ResultSet resultSet = CalculationAbort.RunAbortable(owner, executionOptions, executionOptionsFetch => cm.PassthroughSqlActionTable(owner, executionOptionsFetch, sqlStatement, null) );

                // A result without data or field metadata yields null.
                if (resultSet is null || resultSet?.Data is null || resultSet?.Fields is null)
                {
                    return null;
                }
                
                long loadedRows = resultSet.Data.Count;
                int loadedColumns = resultSet.Fields.Count;

                // -1 means no expectation; for example, expected 10 rows with errorOnMoreRows set
                // and 12 loaded raises a validation error citing 12 and 10, while without the flag
                // the extra rows are cut off.
                if (expectedRowCount != -1 && errorOnMoreRows && loadedRows > expectedRowCount)
                {
                    throw new ValidationException(owner, executionOptions, "itgenugc001", DataContext.Current.Translations.fenladex_ugc001_user_message_par2.FormatSafe( /* actual */ resultSet.Data.Count, /* expected */ expectedRowCount), null, null, null, null, false, null, null, null, null, null, null, null, null, null, null, null, null);
                }

                if (expectedColumnCount != -1 && errorOnMoreColumns && loadedColumns > expectedColumnCount)
                {
                    throw new ValidationException(owner, executionOptions, "itgenugc002", DataContext.Current.Translations.fenladex_ugc002_user_message_par2.FormatSafe( /* actual */ resultSet.Fields.Count, /* expected */ expectedColumnCount), null, null, null, null, false, null, null, null, null, null, null, null, null, null, null, null, null);
                }

                // The output height is the expected count when one is given; the header row, if
                // any, takes one of those rows, so expected 5 with a header holds the header plus
                // 4 data rows.
                if (expectedRowCount == -1)
                {
                    rows = loadedRows;
                }
                else
                {
                    rows = expectedRowCount;
                }

                if (expectedColumnCount == -1)
                {
                    columns = loadedColumns;
                }
                else
                {
                    columns = expectedColumnCount;
                }

                // Sized rows by columns; an expected count of 0, or -1 with nothing loaded, gives
                // an empty array.
                object[,] resultRaTable = new object[rows, columns];

                long rowNr = 0;

                if (addHeader)
                {
                    // Header cells beyond the loaded columns are blank, a null field gives null,
                    // and otherwise the singular label is used, or the field name when the label
                    // is empty.
                    for (int columnNr = 0; columnNr < columns; columnNr++)
                    {
                        string s;

                        if (columnNr >= loadedColumns)
                        {
                            s = String.Empty;
                        }
                        else
                        {
                            var field = resultSet.Fields[columnNr];

                            if (field is not null)
                            {
                                s = field.LabelSingular;

                                if (!string.IsNullOrEmpty(s))
                                {
                                    // Strings may contain translation tokens.

                                    if (s.Contains("{res:"))
                                    {
                                        s = Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, s);
                                    }
                                }
                                else
                                {
                                    s = field.Name;
                                }
                            }
                            else
                            {
                                s = null;
                            }
                        }

                        resultRaTable[rowNr, columnNr] = s;
                    }

                    // After a header, data rows are written one row lower.
                    rowNr++;
                }

                // The inner test keeps the header-shifted target row inside the array, so loaded
                // rows that would fall past the last row are dropped.
                for (long fetchedRow = 0; fetchedRow < Math.Min(loadedRows, rows); fetchedRow++)
                {
                    if (loadedRows > fetchedRow && (fetchedRow + rowNr) < rows)
                    {
                        var rowDataSourceSet = resultSet.Data[(int)fetchedRow];

                        // Copy actual data.

                        foreach (int colNr in rowDataSourceSet.GetUsedPositions())
                        {
                            // Stops at the first used position beyond the output width, so any
                            // positions after it are skipped as well.
                            if (colNr >= columns)
                            {
                                break;
                            }

                            var item = rowDataSourceSet[colNr];

                            // Strings are cut to 255 characters with an ellipsis, Guids become
                            // their text form, and other values are copied as they are.
                            if (item is string)
                            {
                                resultRaTable[fetchedRow + rowNr, colNr] = ((string)item).TruncateWithEllipsis(255);
                            }
                            else if (item is Guid)
                            {
                                Guid g = (Guid)item;

                                resultRaTable[fetchedRow + rowNr, colNr] = string.Format("{0}", item);
                            }
                            else
                            {
                                resultRaTable[fetchedRow + rowNr, colNr] = item;
                            }
                        }

                        // Fill blanks.

                        foreach (int nullColNr in Enumerable.Except(Enumerable.Range(0, columns), rowDataSourceSet.GetUsedPositions()))
                        {
                            // Positions with no value, including padding columns beyond the loaded
                            // width, become empty strings rather than null.
                            resultRaTable[fetchedRow + rowNr, nullColNr] = String.Empty;
                        }
                    }
                }

                // Pads the rows after the data; for example, 5 rows with a header and 2 loaded
                // rows blank out rows 3 and 4.
                for (long fillEmptyRowNr = loadedRows + rowNr; fillEmptyRowNr < rows; fillEmptyRowNr++)
                {
                    for (int nullColNr = 0; nullColNr < columns; nullColNr++)
                    {
                        resultRaTable[fillEmptyRowNr, nullColNr] = String.Empty;
                    }
                }

                // Marks the access as successful for HandleExternalAccess.
                shouldStore = false;
                
                return resultRaTable;
            }
            else
            {
                return null;
            }
        }
        catch (Exception ex)
        {
            // Attaches the expected and actual sizes and the SQL to the exception before logging
            // it; validation errors raised above also end here, so the caller receives null.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-sql-select-table-expected-rows", expectedRowCount);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-sql-select-table-expected-columns", expectedColumnCount);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-sql-select-table-result-rows", rows);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-sql-select-table-result-columns", columns);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-sql-select-table-sql", sqlStatement);

            // Dupe along.
            ex.Data.AddOrKeepUntyped(owner, executionOptions,  "draritix-exception-sql-statement", sqlStatement);
            
            UdfUtilities.HandleUdfException(owner, executionOptions, ex);
            
            return null;
        }
        finally
        {
            stopwatch.Stop();
            // Reports the statement and timing with no table or field, and always with a null
            // result.
            UdfUtilities.HandleExternalAccess(owner, executionOptions, "GetSqlSelectScalar", null, null, null, startUtc, cacheHit, shouldStore, stopwatch.Elapsed, null, null, sqlStatement);
        } 
    }
}
