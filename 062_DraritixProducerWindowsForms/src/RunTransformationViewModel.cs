/*
 * Runs one transformation from a source to a target and reports its progress. The constructor
 * starts a background run that reads the source rows and pushes them into a bounded in-memory
 * queue. A second task drains that queue, moves each row's values to the target column positions
 * the transformation defines, and bulk-inserts the rows in pages. Both tasks share the queue
 * field, the cloned execution options and one cancellation token source, which the Stop command
 * and Dispose cancel. Progress and error messages go into Logging on the dispatcher thread, and
 * IsRunning decides whether Stop can run.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

public class RunTransformationViewModel : DataLoaderViewModelBase
{
    public static readonly DependencyProperty SourceLabelProperty =
        DependencyProperty.Register(nameof(SourceLabel), typeof(string), typeof(RunTransformationViewModel));

    public static readonly DependencyProperty SourceProperty =
        DependencyProperty.Register(nameof(Source), typeof(DataSourceInfo), typeof(RunTransformationViewModel));

    public static readonly DependencyProperty TransformationProperty =
        DependencyProperty.Register(nameof(Transformation), typeof(TransformationInfo), typeof(RunTransformationViewModel));

    public static readonly DependencyProperty TransformationLabelProperty =
        DependencyProperty.Register(nameof(TransformationLabel), typeof(string), typeof(RunTransformationViewModel));

    public static readonly DependencyProperty TargetLabelProperty =
        DependencyProperty.Register(nameof(TargetLabel), typeof(string), typeof(RunTransformationViewModel));

    public static readonly DependencyProperty TargetProperty =
        DependencyProperty.Register(nameof(Target), typeof(DataSourceInfo), typeof(RunTransformationViewModel));

    public static readonly DependencyProperty StopCommandProperty =
        DependencyProperty.Register(nameof(StopCommand), typeof(RelayCommand), typeof(RunTransformationViewModel));
    public static readonly DependencyProperty LoggingProperty = DependencyProperty.Register(
        nameof(Logging), typeof(AsyncObservableCollection<LoggingMessage>), typeof(RunTransformationViewModel));
    /// <summary>
    /// Defaults to false; the change callback lets bound Stop buttons enable or disable as the run
    /// starts and ends.
    /// </summary>
    public static readonly DependencyProperty IsRunningProperty = DependencyProperty.Register(
        nameof(IsRunning), typeof(bool), typeof(RunTransformationViewModel), new PropertyMetadata(false, IsRunning_PropertyChanged));

    // Extraction queue --------------------------------------------------------------------
    private BlockingCollection<ISparseArray> extractionInsertQueue;

    /// <summary>
    /// Task running ExecuteAsync, the producer side of the queue; Dispose waits on it before
    /// releasing shared resources.
    /// </summary>
    private Task consumeTask;

    /// <summary>
    /// Consumer task that drains the queue and inserts into the target; it stays null until
    /// ExecuteAsync has created the queue.
    /// </summary>
    private Task insertTask;
    /// <summary>
    /// Shared by both tasks, the Stop command and Dispose; cancelling it ends extraction, insertion
    /// and any blocked queue Add.
    /// </summary>
    private CancellationTokenSource cancellationTokenSource;
    /// <summary>
    /// Options used by every step of the run; they carry this view model's cancellation token, and
    /// InsertPending also sets Partitions on them.
    /// </summary>
    private readonly ExecutionOptions _executionOptions;
    private bool _disposed = false;

    //*** Observers **************************************************************

    private static void IsRunning_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // StopCommand's can-execute predicate reads IsRunning, so its state is refreshed whenever
        // IsRunning changes.
        var vm = d as RunTransformationViewModel;
        vm?.StopCommand.UpdateCanExecuteState();
    }

    //*** Constructors ***********************************************************

    public RunTransformationViewModel(
        GlobalState owner,
        ExecutionOptions executionOptions,
        DataSourceInfo source,
        string sourceLabel,
        TransformationInfo transformation,
        string transformationLabel,
        DataSourceInfo target,
        string targetLabel)
        : base(owner, executionOptions)
    {
        ApplicationIcon = WindowsUIHelper.GetApplicationIconSource(owner, executionOptions);

        Source = source;
        SourceLabel = sourceLabel;
        Transformation = transformation;
        TransformationLabel = transformationLabel;
        Target = target;
        TargetLabel = targetLabel;

        Logging = new AsyncObservableCollection<LoggingMessage>();
        // Stop is only enabled while IsRunning is true.
        StopCommand = new RelayCommand(OnStop, _ => IsRunning);

        cancellationTokenSource = new CancellationTokenSource();

        // The token is attached to the options returned by Clone rather than to the caller's
        // options, and every later call of the run receives these options.
        _executionOptions = executionOptions.Clone(owner, executionOptions, ".ctor");
        _executionOptions.CancellationToken = cancellationTokenSource.Token;

// Kick off the load.
        _ = consumeTask = Task.Run(ExecuteAsync, cancellationTokenSource.Token);
    }

    protected override void Dispose(bool disposing)
    {
        // A finalizer call or a repeated Dispose skips the cleanup below and only forwards to the
        // base class.
        if (!disposing || _disposed)
        {
            base.Dispose(disposing);

            return;
        }

        _disposed = true;

        // Captured locally so the continuation disposes this same source even after the field is
        // no longer read.
        var cts = cancellationTokenSource;

        try { cts.Cancel(); }
        catch (ObjectDisposedException) { }

        // Only tasks that were started are awaited; insertTask is null if the run failed before
        // the queue was created.
        var tasks = new[] {
                consumeTask,
                insertTask
            }
            .Where(c => c != null)
            .Select(c => c)
            .ToArray();

        (tasks.Length != 0 ? Task.WhenAll(tasks) : Task.CompletedTask)
        .ContinueWith(c =>
        {
            // Reading Exception marks a faulted or cancelled run as observed, so its exception is
            // not raised later as an unobserved task exception.
            _ = c.Exception;

            // The queue and token source are released only after both tasks have finished, so
            // neither task touches a disposed object; Dispose itself returns without waiting.
            extractionInsertQueue?.Dispose();
            extractionInsertQueue = null;

            cts.Dispose();
        }, CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.Default);

        base.Dispose(disposing);
    }

    //*** Properties *********************************************************

    public DataSourceInfo Source
    {
        get => GetValue<DataSourceInfo>(SourceProperty);
        set => SetValue(SourceProperty, value);
    }

    public string SourceLabel
    {
        get => GetValue<string>(SourceLabelProperty);
        set => SetValue(SourceLabelProperty, value);
    }

    public TransformationInfo Transformation
    {
        get => GetValue<TransformationInfo>(TransformationProperty);
        set => SetValue(TransformationProperty, value);
    }

    public string TransformationLabel
    {
        get => GetValue<string>(TransformationLabelProperty);
        set => SetValue(TransformationLabelProperty, value);
    }

    public DataSourceInfo Target
    {
        get => GetValue<DataSourceInfo>(TargetProperty);
        set => SetValue(TargetProperty, value);
    }

    public string TargetLabel
    {
        get => GetValue<string>(TargetLabelProperty);
        set => SetValue(TargetLabelProperty, value);
    }

    public RelayCommand StopCommand
    {
        get => GetValue<RelayCommand>(StopCommandProperty);
        set => SetValue(StopCommandProperty, value);
    }

    /// <summary>
    /// Cancels the shared token; the finally block resets IsRunning even if Cancel throws, so the
    /// Stop button is disabled again in any case.
    /// </summary>
    private void OnStop(object? _)
    {
        try
        {
            var cts = cancellationTokenSource;
            cts?.Cancel();
        }
        finally
        {
            IsRunning = false;
        }
    }

    public AsyncObservableCollection<LoggingMessage> Logging
    {
        get => GetValue<AsyncObservableCollection<LoggingMessage>>(LoggingProperty);
        set => SetValue(LoggingProperty, value);
    }

    public bool IsRunning
    {
        get => GetValue<bool>(IsRunningProperty);
        // Only the run itself and OnStop change this flag.
        private set => SetValue(IsRunningProperty, value);
    }

    /// <summary>
    /// One timestamped line in the Logging list; times are taken in UTC by LogMessage.
    /// </summary>
    public class LoggingMessage
    {
        public LoggingMessage(DateTime time, string message)
        {
            Time = time;
            Message = message;
        }

        public DateTime Time { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// Links a transformation column's source and target names to the database columns they resolve
    /// to, so both positions are known when rows are copied.
    /// </summary>
    private class ColumnMappingTriple
    {
        public string? FromAlias { get; set; }
        public string? ToAlias { get; set; }
        public DatabaseColumn? FromColumn { get; set; }
        public DatabaseColumn? ToColumn { get; set; }
    }

    /// <summary>
    /// Producer side of the pipeline, run on the thread pool. It starts the consumer task, streams
    /// source rows into the queue and then marks the queue complete. Exceptions other than
    /// cancellation are reported and logged here. Cancellation propagates and leaves consumeTask
    /// cancelled or faulted, which Dispose observes.
    /// </summary>
    private async Task ExecuteAsync()
    {
        ExecutionOptions executionOptions = _executionOptions;

        try
        {
            IsRunning = true;

            LogMessage(owner, executionOptions, Producer.Data.DataContext.Current.Translations.fenladex_starting_dot);

            // In-memory queue on Producer level.
            BlockingCollection<ISparseArray> insertQueue;

            // Stops before any source access when the run was cancelled right after construction.
            cancellationTokenSource.Token.ThrowIfCancellationRequested();

            YieldedResultSet extractionResult = DataLoaderHelper.GetDataForSource(owner, executionOptions, Source);

            int pageSize = 100;

            // With pageSize 100 the queue holds at most 50,000 rows; once it is full, Add blocks,
            // so extraction cannot run further ahead of insertion.
            insertQueue = new BlockingCollection<ISparseArray>(pageSize * 500);

            // Published to the field so the finally block and Dispose can complete or dispose the
            // queue.
            this.extractionInsertQueue = insertQueue;

            insertTask = Task.Run(() =>
                    {
                        DateTime insertStarts = DateTime.UtcNow;

                        // Rows gathered for the next InsertPending call; a new list is started
                        // after each flush, not cleared, because InsertPending has just used the
                        // old one.
                        List<ISparseArray> pendingForInsert = new List<ISparseArray>(pageSize);

                        long rowCounter = 0;

                        // Counts consecutive empty polls of the queue; any row taken resets it to
                        // zero.
                        int failedRetry = 0;

                        try
                        {
                            // Column lookups by name use SqlUtility.ColumnNameComparer, so the
                            // transformation's names are matched by that comparer's rules and not
                            // by exact string equality.
                            Dictionary<string, DatabaseColumn> allSourceFields =
                                DataLoaderHelper
                                .GetColumns(owner, executionOptions, Source)
                                .ToDictionary(
                                    c => c.Name,
                                    c => c,
                                    SqlUtility.ColumnNameComparer);

                            Dictionary<string, DatabaseColumn> allTargetFields =
                                DataLoaderHelper
                                .GetColumns(owner, executionOptions, Target)
                                .ToDictionary(
                                    c => c.Name,
                                    c => c,
                                    SqlUtility.ColumnNameComparer);

                            // Transformation columns with an empty From are skipped. The element
                            // index d is passed to Clone of the target column, so each mapping
                            // gets its own target column object.
                            ColumnMappingTriple[] columnMappingTriples =

                            Transformation.Columns
                            .Where(c => !string.IsNullOrEmpty(c.From))
                            .Select((c, d) =>
                            {
                            return new ColumnMappingTriple
                            {
                                FromAlias = c.From,
                                ToAlias = c.To,
                                FromColumn = allSourceFields.TryGetValueOrDefault(c.From),
                                ToColumn = allTargetFields.TryGetValueOrDefault(c.To)?.Clone(owner, executionOptions, d)
                            };
                            }).ToArray();

                            // Any mapping whose source or target name did not resolve stops the
                            // insert task with an exception before any row is taken.
                            foreach (var processed in columnMappingTriples)
                            {
                                if (processed.FromColumn is null)
                                {
                                throw new DraritixSystemException(
                                                owner,
                                                executionOptions,
                                                "itgenrtl001",
                                                $"Can't find source information in column transformation '{processed.FromAlias}' to '{processed.ToAlias}'.");
                                }

                                if (processed.ToColumn is null)
                                {
                                throw new DraritixSystemException(
                                                owner,
                                                executionOptions,
                                                "itgenrtl002",
                                                $"Can't find target information in column transformation '{processed.FromAlias}' to '{processed.ToAlias}'.");
                                }
                            }

                            // Groups mappings by source position, so one source column can feed
                            // several targets. For example, A at 0 to X at 2, A at 0 to Y at 3 and
                            // B at 1 to Z at 0 give {0: [2, 3], 1: [0]}.
                            Dictionary<int, int[]> transformedPositions =
                            columnMappingTriples
                            .GroupBy(c => c.FromColumn.Position)
                            .ToDictionarySafe(
                                owner,
                                executionOptions,
                                c => c.Key,
                                c => c.Select(d => d.ToColumn.Position).ToArray());

                            // True only when every target column is filled from the same position
                            // in the source. For example, a three-column target with mappings 0 to
                            // 0, 1 to 1 and 2 to 2 qualifies, and rows are then copied without
                            // remapping.
                            bool columnMappingSuitsInPlace =
                            allTargetFields.Count == transformedPositions.Count &&
                            transformedPositions.All(c => c.Value.Length == 1 && c.Key == c.Value[0]);

                            // IsCompleted becomes true only after CompleteAdding has been called
                            // and the queue is empty, so rows still queued after extraction ends
                            // are processed.
                            while (!insertQueue.IsCompleted)
                            {
                                bool insert;

                                cancellationTokenSource.Token.ThrowIfCancellationRequested();

                                // The 50 ms timeout keeps the loop checking cancellation and
                                // flushing partial pages while the source is slow.
                                if (insertQueue.TryTake(out ISparseArray? sparseArray, 50))
                                {
                                    // Logs before the increment at rows 0, 100, 200 and so on,
                                    // shown as 1, 101, 201 in the message.
                                    if (rowCounter % 100 == 0)
                                    {
                                        LogMessage(owner, executionOptions, Producer.Data.DataContext.Current.Translations.fenladex_processing_dot_par1.FormatSafe(rowCounter + 1));
                                    }

                                    pendingForInsert.Add(sparseArray);

                                    insert = pendingForInsert.Count >= pageSize;

                                    ++rowCounter;

                                    failedRetry = 0;
                                }
                                else
                                {
                                    // About every 10 empty polls, which is roughly half a second
                                    // without data, tells the user the insert side is waiting.
                                    if (failedRetry > 0 && failedRetry % 10 == 0)
                                    {
                                        LogMessage(owner, executionOptions, Producer.Data.DataContext.Current.Translations.fenladex_awaiting_source_data_dot);
                                    }

                                    // While idle, a page that is at least half full (50 rows) is
                                    // written early instead of waiting for 100 rows.
                                    insert = pendingForInsert.Count >= pageSize / 2;

                                    ++failedRetry;
                                }

                                if (insert)
                                {
                                    InsertPending(pendingForInsert, columnMappingTriples, transformedPositions, columnMappingSuitsInPlace);

                                    pendingForInsert = new List<ISparseArray>(pageSize);
                                }
                            }

                            // Writes the last partial page, for example the final 30 rows of a
                            // 1,030-row run.
                            if (pendingForInsert.Count > 0)
                            {
                                InsertPending(pendingForInsert, columnMappingTriples, transformedPositions, columnMappingSuitsInPlace);
                            }

                            DateTime insertEnds = DateTime.UtcNow;

                            LogMessage(owner, executionOptions, Producer.Data.DataContext.Current.Translations.fenladex_loaded_rows_target_dot.FormatSafe(rowCounter, (insertEnds - insertStarts).TotalSeconds));
                        }
                        catch (Exception dataLoaderException) when (dataLoaderException is not OperationCanceledException)
                        {
                            // An insert failure is reported and logged, and this task ends without
                            // taking more rows; cancellation is excluded and ends the task as
                            // cancelled.
                            ApplicationErrorHelper.HandleUnexpectedException(
                                Owner, executionOptions, null, askContinue: false, customErrorMessage: null, exceptionRaised: dataLoaderException);

                            LogMessage(owner, executionOptions, dataLoaderException.Message);
                        }
                        finally
                        {
                            // Logged on success, failure or cancellation of the insert task.
                            LogMessage(owner, executionOptions, Producer.Data.DataContext.Current.Translations.fenladex_completed_upload_dot);
                        }

                    }

                    , cancellationTokenSource.Token);

            DateTime starts = DateTime.UtcNow;

            long index = 0;

            // Each row streamed from the source is queued in arrival order; the same 100-row
            // cadence as the consumer drives the received-row messages.
            await foreach (ISparseArray sparseArray in
                extractionResult.SelectManyParallelAsync(owner, executionOptions, null, false, cancellationTokenSource.Token, "Run"))
            {
                if (index % 100 == 0)
                {
                    LogMessage(owner, executionOptions, Producer.Data.DataContext.Current.Translations.fenladex_received_row_dot_par1.FormatSafe(index + 1));
                }

                // Passing the token lets a cancel release an Add that is blocked on a full queue.
                insertQueue.Add(sparseArray, cancellationTokenSource.Token);

                ++index;
            }

            // Signals the consumer that no more rows will come, so its loop can finish after the
            // queue drains.
            insertQueue.CompleteAdding();

            DateTime ends = DateTime.UtcNow;

            LogMessage(owner, executionOptions, Producer.Data.DataContext.Current.Translations.fenladex_received_row_sec_dot_par2.FormatSafe(index, (ends - starts).TotalSeconds));
        }
        catch (Exception dataLoaderException) when (dataLoaderException is not OperationCanceledException)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                Owner, executionOptions, null, askContinue: false, customErrorMessage: null, exceptionRaised: dataLoaderException);

            LogMessage(owner, executionOptions, dataLoaderException.Message);
        }
        finally
        {
            // Completing here too ends the consumer loop when extraction fails or is cancelled;
            // the queue is null if the failure happened before it was created.
            if (extractionInsertQueue is not null)
            {
                extractionInsertQueue.CompleteAdding();
            }

            // Set when extraction ends, which can be before the insert task has written its last
            // pages.
            IsRunning = false;

            LogMessage(owner, executionOptions, Producer.Data.DataContext.Current.Translations.fenladex_completed_download_dot);
        }
    }
    /// <summary>
    /// Converts one page of source rows into the target layout and bulk-inserts it. Fields follow
    /// the mapping order, and each value is placed at its target column's position. Any failure
    /// throws, which ends the insert task's loop.
    /// </summary>
    private void InsertPending(
        List<ISparseArray> pendingForInsert,
        ColumnMappingTriple[] columnMappingTriples,
        Dictionary<int, int[]> transformedPositions,
        bool columnMappingSuitsInPlace)
    {
        ExecutionOptions executionOptions = _executionOptions;

        ResultSet resultSet = new ResultSet(
            owner,
            executionOptions,
            DataContext.Current.GetConnectionManager(owner, executionOptions),
            "itgenrtl005")
        {
            Fields = new DatabaseColumnDefinitionCollection(
                owner,
                executionOptions,
                columnMappingTriples.Select(m => m.ToColumn))
        };

        long? totalRows = null; // no estimate.

        // An empty mapping list would leave nothing to insert and would make the width calculation
        // below fail, so it is rejected with a validation error.
        if (columnMappingTriples.Length == 0)
        {
            throw new ValidationException(
                         owner,
                         executionOptions,
                         "itgenrtl004",
                         Producer.Data.DataContext.Current.Translations.fenladex_rtl004_msg,
                         Producer.Data.DataContext.Current.Translations.fenladex_rtl004_hint);
        }

        // Width is the highest target position plus one. For example, target positions 0, 2 and 5
        // give a width of 6, and positions without a mapped column stay unset.
        int targetArrayWidth =
        columnMappingTriples
        .Select(c => c.ToColumn.Position)
        .Max() + 1;

        SparseArrayPool objectsPool = executionOptions.GetSparseArrayObjectPool();

        foreach (ISparseArray sparseArraySource in pendingForInsert)
        {
            // Result rows come from the sparse-array pool of the options; the in-place case sizes
            // the row by the source row's used count, otherwise by the full target width.
            ISparseArray result = SparseArray.CreateWithPooling(
                owner,
                executionOptions,
                columnMappingSuitsInPlace ? sparseArraySource.UsedIndexesCount : targetArrayWidth,
                targetArrayWidth,
                objectsPool);

            // Only positions that hold values are copied. When remapping, a source position
            // missing from transformedPositions is dropped, and one that maps to several targets
            // is written to each.
            foreach (int positionInUse in sparseArraySource.GetUsedPositions())
            {
                object? value = sparseArraySource[positionInUse];

                if (columnMappingSuitsInPlace)
                {
                    result[positionInUse] = value;
                }
                else
                {
                    if (transformedPositions.TryGetValue(positionInUse, out int[] matchingTargetPositions))
                    {
                        foreach (int matchingTargetPosition in matchingTargetPositions)
                        {
                            result[matchingTargetPosition] = value;
                        }
                    }
                }
            }

            // Each converted row is added to the result set in the same order as the page.
            resultSet.Data.Add(result);
        }

        DynamicEntityFieldCollection entityFieldCollection =
        new DynamicEntityFieldCollection(
            owner,
            executionOptions,
            Target.TableName,
            resultSet.Fields,
            null);

        // The target's partitions are set on the shared options object, so later calls that use
        // these options see them too.
        executionOptions.Partitions = Target.Partitions;

        // A target with a data container alias is written through the provider registered for that
        // alias; otherwise the default connection manager performs the bulk insert.
        if (!string.IsNullOrEmpty(Target.DataContainerAlias))
        {
            IProviderManager connectionManager = DataContext.Current.GetConnectionManager(owner, executionOptions);

            IDmlProvider targetProvider =
            (IDmlProvider)connectionManager.GetActiveProviderByConnectionAlias(owner, executionOptions, null, Target.DataContainerAlias, true);

            // Item1 of the provider's result must be a success state; any other state is turned
            // into a validation error, which stops the insert task.
            if (!targetProvider.InsertBulk(
                owner,
                executionOptions,
                null,
                entityFieldCollection,
                resultSet,
                totalRows,
                null,
                0, 0, 0)
                .Item1
                .IsSuccessState())
            {
                throw new ValidationException(
                             owner,
                             executionOptions,
                             "itgenrtl003",
                             Producer.Data.DataContext.Current.Translations.fenladex_rtl003_user_message);
            }
        }
        else
        {
            DataContext.Current.GetConnectionManager(owner, executionOptions)
                .InsertBulk(
                owner,
                executionOptions,
                null,
                entityFieldCollection,
                resultSet,
                totalRows,
                null,
                0, 0, 0);
        }
    }

    /// <summary>
    /// Dispatcher.Invoke runs the add on the dispatcher thread and blocks the calling worker until
    /// it is done, so messages from both tasks appear in the order they were logged.
    /// </summary>
    private void LogMessage(GlobalState owner, ExecutionOptions executionOptions, string message)
    {
        Dispatcher.Invoke(() =>
        {
            Logging.Add(new LoggingMessage(time: DateTime.UtcNow, message));
        });
    }
}
