using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// UdfUtilities' members that the worksheet functions call and that no file of the add-in declares, written from
    /// their callers.
    /// </summary>
    public static partial class UdfUtilities
    {
        /// <summary>
        /// Handles an external access by a formula that measures no duration of its own (the untimed form of the
        /// worksheet functions' trace): the duration runs from the start of the call up to now.
        /// </summary>
        internal static void HandleExternalAccess(
            GlobalState owner, ExecutionOptions executionOptions,
            string udfName, string alias, string fieldOrColumnName, string partitionName,
            DateTime startTimestamp, Object returnValue,
            String field01Value = null, Object field02Value = null, Object field03Value = null, Object field04Value = null,
            Object field05Value = null, Object field06Value = null, Object field07Value = null,
            Object field08Value = null,
            Object field09Value = null,
            Object field10Value = null,
            Object field11Value = null)
        {
            HandleExternalAccess(
                owner, executionOptions,
                udfName, alias, fieldOrColumnName, partitionName,
                startTimestamp,
                false, IsExcelError(returnValue), DateTime.UtcNow - startTimestamp, returnValue, field01Value, field02Value, field03Value,
                field04Value, field05Value, field06Value, field07Value, field08Value, field09Value,
                field10Value, field11Value);
        }

        /// <summary>
        /// The fields of a table of the connection, from the definition of the table in the connection's metadata; null
        /// when no data container of the connection knows the table. The table name may be qualified with catalog,
        /// schema and data container alias; a data container alias given apart qualifies it.
        /// </summary>
        public static EntityFieldCollection GetEntityFieldsOfTable(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            ConnectionManager connectionManager, string tableName, string dataContainerAlias = null)
        {
            string fullQualifiedName = string.IsNullOrEmpty(dataContainerAlias) ? tableName : tableName + "@" + dataContainerAlias;

            ObjectDefinition objectDefinition =
                connectionManager
                    ?.GetDatabaseMetadata(owner, executionOptions, sqlExecutionStep)
                    ?.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fullQualifiedName);

            return objectDefinition == null ? null : new DynamicEntityFieldCollection(owner, executionOptions, sqlExecutionStep, objectDefinition);
        }

        /// <summary>
        /// Whether a text is a whole number within the range of a long, such as an account code.
        /// </summary>
        public static bool IsLong(GlobalState owner, ExecutionOptions executionOptions, string value)
        {
            return long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out _);
        }

        /// <summary>
        /// Writes an element with a value, nothing when there is no value (as the uploads' XML leaves out what is not
        /// given).
        /// </summary>
        internal static void WriteElementWithValue(this XmlWriter writer, string elementName, object value)
        {
            if (value != null)
            {
                writer.WriteStartElement(elementName);
                writer.WriteValue(value);
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes an attribute with a value, nothing when there is no value.
        /// </summary>
        internal static void WriteAttributeWithValue(this XmlWriter writer, string attributeName, object value)
        {
            if (value != null)
            {
                writer.WriteStartAttribute(attributeName);
                writer.WriteValue(value);
                writer.WriteEndAttribute();
            }
        }

        /// <summary>
        /// Sorts the rows of a result set by the sortings, first sorting first; the sortings' fields are found by name
        /// among the result set's fields, and the values compared with the given comparer.
        /// </summary>
        internal static void Sort(this ResultSet resultSet, GlobalState owner, ExecutionOptions executionOptions, SortExpressions sortExpressions, IComparer<object> comparer)
        {
            var keys = sortExpressions
                .Select(sortExpression => (Position: resultSet.Fields.GetPositionByColumnNameUnchecked(owner, executionOptions, sortExpression.Field.Name), Sign: sortExpression.SortDirection == SortDirection.Descending ? -1 : 1))
                .Where(key => key.Position >= 0)
                .ToArray();

            resultSet.Data.Sort((left, right) =>
            {
                foreach (var key in keys)
                {
                    int comparison = comparer.Compare(left[key.Position], right[key.Position]);

                    if (comparison != 0)
                    {
                        return key.Sign * comparison;
                    }
                }

                return 0;
            });
        }

        /// <summary>
        /// The audit information of a result set (its statement, user and connection) as XML, for a comment of the XML
        /// that an upload sends; empty without audit information. A comment holds no "--", so such a pair is split.
        /// </summary>
        internal static string GetAuditInformationXmlOutput(this ResultSet resultSet, GlobalState owner, ExecutionOptions executionOptions)
        {
            if (resultSet.AuditInformation == null)
            {
                return string.Empty;
            }

            using (var writer = new System.IO.StringWriter(CultureInfo.InvariantCulture))
            {
                new System.Xml.Serialization.XmlSerializer(typeof(ResultSetAuditInformation)).Serialize(writer, resultSet.AuditInformation);

                return writer.ToString().Replace("--", "- -");
            }
        }

        /// <summary>
        /// The moment rounded to the nearest whole interval (a day, for the exchange rates' calendar date).
        /// </summary>
        internal static DateTime Round(this DateTime value, TimeSpan interval)
        {
            return new DateTime((value.Ticks + interval.Ticks / 2) / interval.Ticks * interval.Ticks, value.Kind);
        }

        /// <summary>
        /// The value of a worksheet function as the worksheet gets it (as <see cref="UnwrapUS"/>), with an empty text as
        /// no value.
        /// </summary>
        public static object ConvertEmptyStringToNoValue(this object value)
        {
            return value is string text && text.Length == 0 ? null : UnwrapUS(value);
        }

        /// <summary>
        /// The first and last moments (UTC) at which a connection was opened and closed, as its status changes report
        /// them (<see cref="OnConnectionStatusChange"/>).
        /// </summary>
        private sealed class ConnectionMoments
        {
            public DateTime? FirstOpenedUtc;
            public DateTime? LastOpenedUtc;
            public DateTime? FirstClosedUtc;
            public DateTime? LastClosedUtc;
        }

        private static readonly ConditionalWeakTable<ConnectionManager, ConnectionMoments> connectionMoments = new ConditionalWeakTable<ConnectionManager, ConnectionMoments>();

        /// <summary>
        /// Notes the moment of an opening or closing of the connection.
        /// </summary>
        private static void RecordConnectionMoment(ConnectionManager connectionManager, EventType eventType)
        {
            if (connectionManager == null || (eventType != EventType.Opened && eventType != EventType.Disconnected))
            {
                return;
            }

            DateTime now = DateTime.UtcNow;
            ConnectionMoments moments = connectionMoments.GetValue(connectionManager, _ => new ConnectionMoments());

            lock (moments)
            {
                if (eventType == EventType.Opened)
                {
                    moments.FirstOpenedUtc ??= now;
                    moments.LastOpenedUtc = now;
                }
                else
                {
                    moments.FirstClosedUtc ??= now;
                    moments.LastClosedUtc = now;
                }
            }
        }

        private static ConnectionMoments GetConnectionMoments(ConnectionManager connectionManager)
        {
            return connectionMoments.TryGetValue(connectionManager, out ConnectionMoments moments) ? moments : new ConnectionMoments();
        }

        /// <summary>
        /// The moments at which the connection was opened and closed, as the worksheet functions of the log-on and
        /// log-off read them; null while it was not.
        /// </summary>
        extension(ConnectionManager connectionManager)
        {
            public DateTime? FirstOpenedUtc => GetConnectionMoments(connectionManager).FirstOpenedUtc;

            public DateTime? LastOpenedUtc => GetConnectionMoments(connectionManager).LastOpenedUtc;

            public DateTime? FirstClosedUtc => GetConnectionMoments(connectionManager).FirstClosedUtc;

            public DateTime? LastClosedUtc => GetConnectionMoments(connectionManager).LastClosedUtc;
        }
    }

    /// <summary>
    /// The measurement of one call of a worksheet function, as HandleExternalAccess records it and the Control provider
    /// reads it (its table UDFMeasurements); written from those callers. The latest <see cref="Capacity"/> measurements
    /// of this process are kept.
    /// </summary>
    internal sealed class UdfMeasurement
    {
        private const int Capacity = 10000;

        private static readonly ConcurrentQueue<UdfMeasurement> measurements = new ConcurrentQueue<UdfMeasurement>();

        private static long lastId;

        /// <param name="isFromUdfCache">Whether the value came from the worksheet functions' cache (the callers pass that in
        /// HandleExternalAccess's isExceedingTimeLimit).</param>
        /// <param name="isLowResMeasurement">Whether the duration was measured from the moments alone (a calculation that was
        /// ended, which forces the measurement).</param>
        public UdfMeasurement(
            GlobalState owner, ExecutionOptions executionOptions,
            string udfName, string alias, string fieldOrColumnName, string partitionName,
            DateTime startTimestamp, DateTime endTimestamp, bool isFromUdfCache, bool isError,
            TimeSpan durationTotal, bool isLowResMeasurement, object returnValue,
            string field01Value, object field02Value, object field03Value, object field04Value,
            object field05Value, object field06Value, object field07Value, object field08Value,
            object field09Value, object field10Value, object field11Value,
            string udfContext)
        {
            Id = Interlocked.Increment(ref lastId);
            UdfMethodName = udfName;
            TableName = alias;
            ColumnName = fieldOrColumnName;
            PartitionCode = partitionName;
            Started = startTimestamp;
            Ended = endTimestamp;
            Duration = durationTotal;
            ExecutionHint = field01Value;
            IsError = isError;
            IsFromUdfCache = isFromUdfCache;
            IsLowResMeasurement = isLowResMeasurement;
            ProblemCategory = (returnValue as UdfCheckAnswer)?.Category;
            ProblemText = (returnValue as UdfCheckAnswer)?.Text;
            Result = returnValue is UdfCheckAnswer ? null : returnValue;
            Parameter1Value = field02Value;
            Parameter2Value = field03Value;
            Parameter3Value = field04Value;
            Parameter4Value = field05Value;
            Parameter5Value = field06Value;
            Parameter6Value = field07Value;
            Parameter7Value = field08Value;
            Parameter8Value = field09Value;
            Parameter9Value = field10Value;
            Parameter10Value = field11Value;
            ExcelContext = udfContext;
        }

        public long Id { get; }
        public string UdfMethodName { get; }
        public string TableName { get; }
        public string ColumnName { get; }
        public string PartitionCode { get; }
        public DateTime Started { get; }
        public DateTime Ended { get; }
        public TimeSpan Duration { get; }
        public string ExecutionHint { get; }
        public bool IsError { get; }
        public bool IsFromUdfCache { get; }
        public bool IsLowResMeasurement { get; }
        public string ProblemCategory { get; }
        public string ProblemText { get; }
        public object Result { get; }
        public object Parameter1Value { get; }
        public object Parameter2Value { get; }
        public object Parameter3Value { get; }
        public object Parameter4Value { get; }
        public object Parameter5Value { get; }
        public object Parameter6Value { get; }
        public object Parameter7Value { get; }
        public object Parameter8Value { get; }
        public object Parameter9Value { get; }
        public object Parameter10Value { get; }
        public string ExcelContext { get; }

        public static void Add(UdfMeasurement measurement)
        {
            measurements.Enqueue(measurement);

            while (measurements.Count > Capacity && measurements.TryDequeue(out _))
            {
            }
        }

        public static UdfMeasurement[] GetMeasurements()
        {
            return measurements.ToArray();
        }
    }

    /// <summary>
    /// The Excel that the worksheet functions run in, as the Control provider reads its workbooks (written from that
    /// caller): the add-in's application.
    /// </summary>
    internal static class UdfDataPerThreadModel
    {
        internal static Microsoft.Office.Interop.Excel.Application Application => Globals.ThisAddIn.Application;
    }
}
