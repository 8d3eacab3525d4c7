/*
 * Implements the data provider contract by recording each data call instead of running it: each
 * call queues a text entry and returns Successful with null or zero outputs. Initialize reads the
 * log path from its attributes. The first time a path is known, it truncates the file, hooks the
 * debug trace listener so Debug output is queued too, and starts a background worker. The worker
 * drains the shared queue under a lock, appends the batch to the file, then restarts itself after
 * half a second. Queue, worker, listener, path and the started flag are static, so all instances
 * share one file and one writer loop.
 */
namespace Draritix.Data
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Text;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Threading;

    using Draritix.Configuration;

    /// <summary>
    /// Data provider for writing queries executed to a file.
    /// </summary>

    public class LoggingProvider : IDataProvider
    {
        /// <summary>
        /// Pending log text shared by all instances; it is also the lock object that both producers
        /// and the writer take.
        /// </summary>
        private static Queue<string> textQueue = new Queue<string>();
        private static BackgroundWorker writerBackgroundWorker;
        /// <summary>
        /// Set only after a path was found and the writer started, so an Initialize without a path
        /// leaves setup to a later call.
        /// </summary>
        private static bool isInitialized;
        private static DebugTraceListener listener;

        /// <summary>
        /// Per-instance sequence number for entries written with parameters; each instance counts
        /// from zero on its own.
        /// </summary>
        private int i;

        /// <summary>
        /// Constructor of the logging provider.
        /// </summary>
        public LoggingProvider()
        {
            // Passes the assembly that defines the runtime type to the build validator before
            // anything else is set up.
            BuildValidator.ValidateAssemblyBuildStatus(this.GetType().Assembly);
        }

        /// <summary>
        /// Provider manager passed on initialization.
        /// </summary>
        private IProviderManager Manager { get; set; }

        /// <summary>
        /// Attributes as passed by the user.
        /// </summary>
        private Dictionary<string, object> Attributes { get; set; }

        /// <summary>
        /// Static, so a later Initialize with a new path redirects the running writer without
        /// creating or clearing the new file.
        /// </summary>
        private static string LogFileLocation { get; set; }
        /// <summary>
        /// Initializes the provider.
        /// </summary>
        public void Initialize(IProviderManager manager, Dictionary<string, object> attributes)
        {
            Manager = manager;

            Attributes = attributes;

            if (Attributes != null)
            {
                foreach (var attribute in attributes)
                {
                    if (!string.IsNullOrEmpty(attribute.Key))
                    {
                        // Keys are lower-cased before matching, so LogFileLocation and
                        // logfilelocation both work; other keys are ignored.
                        switch (attribute.Key.ToLower())
                        {
                            case @"logfilelocation":
                                // A null value here throws, since ToString is called on it; if
                                // several keys match, the last one enumerated wins.
                                LogFileLocation = attribute.Value.ToString();
                                break;
                        }
                    }
                }
            }

            if (!isInitialized)
            {
                if (!string.IsNullOrEmpty(LogFileLocation) )
                {
                    // File.Create truncates an existing file to zero length, so the first
                    // successful Initialize in a process starts from an empty log.
                    CreateOrClearLog();

                    #region Debugging
                    if ( listener == null ) listener = new DebugTraceListener();
                    // Registering the listener routes Debug.Write and Debug.WriteLine output into
                    // TraceWritten; the returned index goes into a local that is separate from the
                    // sequence field.
                    int i = Debug.Listeners.Add(listener);
                    // Only this instance's handler is attached, so Debug messages are logged
                    // through the first instance that found a path.
                    DebugTraceListener.TraceWritten += DebugTraceListerner_TraceWritten;
                    #endregion
                    writerBackgroundWorker = new BackgroundWorker();
                    writerBackgroundWorker.DoWork += writerBackgroundWorker_DoWork;
                    writerBackgroundWorker.RunWorkerCompleted += writerBackgroundWorker_RunWorkerCompleted;
                    // The worker is started once here; the completion handler keeps it cycling.
                    writerBackgroundWorker.RunWorkerAsync();
                    isInitialized = true;
                }
            }

        }

        /// <summary>
        /// Restarts the drain after a 500 ms pause, forming a polling loop; e.Error is not checked,
        /// so an I/O failure in one pass does not end the loop, and Uninitialize leaves it running.
        /// </summary>
        void writerBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Thread.Sleep(500);
            writerBackgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Drains every queued entry into one string and appends it while holding the queue lock
        /// throughout, so producers wait until the file write finishes and entries keep their
        /// enqueue order.
        /// </summary>
        void writerBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            lock (textQueue)
            {
                StringBuilder sb = new StringBuilder();
                try
                {
                    while (textQueue.Count > 0)
                    {
                        sb.Append(textQueue.Dequeue());
                    }
                }
                catch (Exception ex)
                {
                }
                // Skips the file entirely when nothing was queued since the last pass.
                if (sb.Length > 0)
                {
                    WriteToLogInternal(sb.ToString());
                }
            }
        }

        /// <summary>
        /// Swallows any failure so a Debug write elsewhere never throws because of logging.
        /// </summary>
        void DebugTraceListerner_TraceWritten(object sender, Data.TraceWrittenEventArgs e)
        {
            try
            {
                WriteToLog(e.Message);
            }
            catch (Exception e2)
            {
            }
        }

        /// <summary>
        /// Removes any outside references.
        /// </summary>
        public void Uninitialize()
        {
            // Removes only this instance's handler; the listener stays in the Debug listener
            // collection and the writer loop continues.
            DebugTraceListener.TraceWritten -= DebugTraceListerner_TraceWritten;
            this.Manager = null;
        }

        /// <summary>
        /// Gets the name of the provider.
        /// </summary>
        public string Name
        {
            get
            {
                return @"Logging";
            }
        }

        /// <summary>
        /// Open, Close and ReInitializeConnection only log their names; no connection is opened or
        /// closed.
        /// </summary>
        public void Open()
        {
            WriteToLog(@"Open");
        }

        public void Close()
        {
            WriteToLog(@"Close");
        }

        public void ReInitializeConnection()
        {
            WriteToLog(@"ReInitializeConnection");
        }

        #region Data functions

        /// <summary>
        /// Logs the call name only; no transaction is started, and success is always reported.
        /// </summary>
        public ActionResultStatus BeginTransaction()
        {
            WriteToLog(@"BeginTransaction");
            return ActionResultStatus.Successful;
        }

        public ActionResultStatus EndTransaction(TransactionCompletion transactionCompletion)
        {
            WriteToLog(@"EndTransaction",
                new Dictionary<string, object>() {
                { @"transactionCompletion", transactionCompletion }});
            return ActionResultStatus.Successful;
        }

        /// <summary>
        /// The action string itself becomes the entry's second line; result is fixed at 0 whatever
        /// the action.
        /// </summary>
        public ActionResultStatus ExecuteAction(string action, ParameterList parameters, out int result)
        {
            WriteToLog(action,
                new Dictionary<string, object>() {
                {@"parameters",parameters}});
            result = 0;
            return ActionResultStatus.Successful;
        }

        public ActionResultStatus ExecuteScalar(string action, ParameterList parameters, out object result)
        {
            WriteToLog(action,
                new Dictionary<string, object>() {
                {@"parameters",parameters}});
            result = null;
            return ActionResultStatus.Successful;
        }

        public ActionResultStatus ExecuteTable(string action, ParameterList parameters, out ResultSet result)
        {
            WriteToLog(action,
                new Dictionary<string, object>() {
                {@"parameters",parameters}});
            result = null;
            return ActionResultStatus.Successful;
        }

        /// <summary>
        /// All six arguments are logged through their ToString output; result is null and the row
        /// count is 0.
        /// </summary>
        public ActionResultStatus Fetch(EntityFieldCollection entityFields, FilterObject filterObject, bool fetchSingle,
          bool fetchCountFirst, int pagingSteps, bool fetchCount, out ResultSet result, out int totalNumberOfRows)
        {
            WriteToLog(@"Fetch",
                new Dictionary<string, object>() {
                {@"entityFields",entityFields},
                {@"filterObject", filterObject} ,
                {@"fetchSingle", fetchSingle} ,
                {@"fetchCountFirst", fetchCountFirst} ,
                {@"pagingSteps", pagingSteps} ,
                {@"fetchCount", fetchCount}});

            result = null;
            totalNumberOfRows = 0;
            return ActionResultStatus.Successful;
        }

        /// <summary>
        /// No row is written, so the returned identity is always null.
        /// </summary>
        public ActionResultStatus Insert(EntityFieldCollection entityFields, ParameterList values, out decimal? result)
        {
            WriteToLog(@"Insert",
                new Dictionary<string, object>() {
                {@"entityFields",entityFields},
                {@"values",values}});
            result = null;
            return ActionResultStatus.Successful;
        }

        public ActionResultStatus InsertReturnAffectedCount(EntityFieldCollection entityFields, ParameterList values,
            out int result)
        {
            WriteToLog(@"InsertReturnAffectedCount",
                new Dictionary<string, object>() {
                {@"entityFields",entityFields},
                {@"values",values}});
            result = 0;
            return ActionResultStatus.Successful;
        }

        public ActionResultStatus Update(EntityFieldCollection entityFields, FilterObject filterObject, ParameterList values,
            out int result)
        {
            WriteToLog(@"Update",
                new Dictionary<string, object>() {
                {@"entityFields",entityFields},
                {@"filterObject", filterObject} ,
                {@"values",values}});
            result = 0;
            return ActionResultStatus.Successful;
        }

        public ActionResultStatus Delete(EntityFieldCollection entityFields, FilterObject filterObject, out int result)
        {
            WriteToLog(@"Delete",
                new Dictionary<string, object>() {
                {@"entityFields",entityFields},
                {@"filterObject", filterObject} });
            result = 0;
            return ActionResultStatus.Successful;
        }

        /// <summary>
        /// The SQL text is recorded as given but never run.
        /// </summary>
        public ActionResultStatus PassthroughSqlAction(string actionSql, ParameterList parameters, out int result)
        {
            WriteToLog(@"PassthroughSqlAction",
                new Dictionary<string, object>() {
                {@"actionSql", actionSql} ,
                {@"parameters",parameters}});
            result = 0;
            return ActionResultStatus.Successful;
        }

        public ActionResultStatus PassthroughSqlActionScalar(string actionSql, ParameterList parameters, out object result)
        {
            WriteToLog(@"PassthroughSqlActionScalar",
                new Dictionary<string, object>() {
                {@"actionSql", actionSql} ,
                {@"parameters",parameters}});
            result = null;
            return ActionResultStatus.Successful;
        }

        public ActionResultStatus PassthroughSqlActionTable(string actionSql, ParameterList parameters, out ResultSet result)
        {
            WriteToLog(@"PassthroughSqlActionTable",
                new Dictionary<string, object>() {
                {@"actionSql", actionSql} ,
                {@"parameters",parameters}});
            result = null;
            return ActionResultStatus.Successful;
        }

        /// <summary>
        /// No metadata is produced; callers receive a null field list.
        /// </summary>
        public ActionResultStatus GetQueryMetadata(string baseObject, string actionSql, ParameterList parameters, out List<FieldDefinition> result)
        {
            WriteToLog(@"GetQueryMetadata",
                new Dictionary<string, object>() {
                {@"baseObject", baseObject} ,
                {@"actionSql", actionSql} ,
                {@"parameters",parameters}});
            result = null;
            return ActionResultStatus.Successful;
        }

        #endregion Data functions

        #region Internal Functions

        /// <summary>
        /// creates the log file or clears an existing one.
        /// </summary>
        private void CreateOrClearLog()
        {
            if (!string.IsNullOrEmpty(LogFileLocation))
            {
                // Dispose releases the handle that File.Create opens, so later appends are not
                // blocked by it.
                File.Create(LogFileLocation).Dispose();
            }
         
        }
        
        /// <summary>
        /// writes a text to the log file.
        /// </summary>
        private void WriteToLog(string txt)
        {
            // Text is queued as given, with no sequence number and no line break added here.
            AddToQueue(txt);
        }

        /// <summary>
        /// writes an action with its parameters to the log file
        /// </summary>
        /// <param name="action">action (method) called.</param>
        private void WriteToLog(string action, Dictionary<string, object> attributes)
        {
            // Entry layout: the sequence number on its own line, the action on the next, then one
            // key=value line per attribute.
            StringBuilder sb = new StringBuilder();
            // PadRight appends zeros rather than prefixing them: counter values 0, 7 and 12 give
            // 000, 700 and 120, while 1234 stays 1234.
            sb.Append((i++).ToString().PadRight(3, '0'));
            sb.AppendLine( );
            sb.AppendFormat(@"{0}", action);
            sb.AppendLine();
            if (attributes != null)
            {
                foreach (KeyValuePair<string, object> attribute in attributes)
                {
                    // Values are formatted through their ToString; a null value prints as empty,
                    // giving key=.
                    sb.AppendFormat(@"{0}={1}", attribute.Key, attribute.Value);
                    sb.AppendLine();
                }
            }

            AddToQueue(sb.ToString());
        }

        /// <summary>
        /// Adds a text to the queue to be written to the log file.
        /// </summary>
        private void AddToQueue(string txt)
        {
            // Locks the same queue object as the writer, so an enqueue waits while a batch is
            // being drained and written.
            lock (textQueue)
            {
                textQueue.Enqueue(txt);
            }
        }

        /// <summary>
        /// method that appends a text to the log file.
        /// </summary>
        private void WriteToLogInternal(string txt)
        {
            // Appends only when the file already exists; if it is deleted after startup, drained
            // text is discarded and the file is not recreated.
            if (!string.IsNullOrEmpty(LogFileLocation))
            {
                if (File.Exists(LogFileLocation))
                {
                    // AppendAllText opens and closes the file for each batch; an exception here
                    // escapes DoWork and reaches only the worker's completion arguments, which go
                    // unread.
                    File.AppendAllText(LogFileLocation, txt);
                }
            }
        }

        #endregion
    }
}
